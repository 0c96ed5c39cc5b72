namespace LorlaTo.Preferences
{
    partial class PreferencesForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private static void SetupTabButton(LorlaTo.Controls.RadioButton button)
        {
            button.AutoSize = true;
            button.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
            button.BackColorOnDisabled = System.Drawing.Color.Transparent;
            button.BackColorOnFocus = System.Drawing.Color.Transparent;
            button.BackColorOnMouseDown = System.Drawing.Color.White;
            button.BackColorOnMouseHover = System.Drawing.Color.WhiteSmoke;
            button.BackColorOnToggled = System.Drawing.Color.White;
            button.BorderColor = System.Drawing.Color.FromArgb(205, 205, 205);
            button.BorderColorOnDisabled = System.Drawing.Color.Transparent;
            button.BorderColorOnFocus = System.Drawing.Color.Transparent;
            button.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(0, 50, 180);
            button.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(205, 205, 205);
            button.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(205, 205, 205);
            button.BorderColorOnToggled = System.Drawing.Color.White;
            button.Dock = System.Windows.Forms.DockStyle.Fill;
            button.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            button.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            button.ForeColorOnDisabled = System.Drawing.Color.FromArgb(60, 60, 60);
            button.ForeColorOnFocus = System.Drawing.Color.FromArgb(0, 0, 0);
            button.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(0, 0, 0);
            button.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(0, 0, 0);
            button.ForeColorOnToggled = System.Drawing.Color.FromArgb(0, 0, 0);
            button.MaximumSize = new System.Drawing.Size(150, 40);
            button.Menu = null;
            button.Padding = new System.Windows.Forms.Padding(10, 4, 10, 2);
            button.PictureTextSpace = 2;
        }

        private static void SetupTabPage(System.Windows.Forms.Control page)
        {
            page.BackColor = System.Drawing.Color.White;
            page.Dock = System.Windows.Forms.DockStyle.Fill;
            page.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            page.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            page.Location = new System.Drawing.Point(10, 10);
            page.Margin = new System.Windows.Forms.Padding(0);
            page.Padding = new System.Windows.Forms.Padding(5);
            page.Size = new System.Drawing.Size(780, 480);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_InnerLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_DiscoverTab_Button = new LorlaTo.Controls.RadioButton();
            this.m_SurveyTab_Button = new LorlaTo.Controls.RadioButton();
            this.m_HeatmapTab_Button = new LorlaTo.Controls.RadioButton();
            this.m_TroubleshootingsTab_Button = new LorlaTo.Controls.RadioButton();
            this.m_AliasesTab_Button = new LorlaTo.Controls.RadioButton();
            this.m_ActiveScanTab_Button = new LorlaTo.Controls.RadioButton();
            this.m_SharedSettingsTab_Button = new LorlaTo.Controls.RadioButton();
            this.m_Tabs_Panel = new System.Windows.Forms.Panel();
            this.m_Discover_DiscoverUserControl = new DiscoverUserControl();
            this.m_Survey_SurveyUserControl = new SurveyUserControl();
            this.m_Heatmap_HeatmapUserControl = new HeatmapUserControl();
            this.m_Troubleshootings_TroubleshootingsUserControl = new TroubleshootingsUserControl();
            this.m_Aliases_AliasesUserControl = new AliasesUserControl();
            this.m_ActiveScan_ActiveScanUserControl = new ActiveScanUserControl();
            this.m_SharedSettings_SharedSettingsUserControl = new SharedSettingsUserControl();
            this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
            this.m_Tabs_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_InnerLayout_TableLayoutPanel
            // 
            this.m_InnerLayout_TableLayoutPanel.BackColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.m_InnerLayout_TableLayoutPanel.ColumnCount = 8;
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_DiscoverTab_Button, 0, 0);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_SurveyTab_Button, 1, 0);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_HeatmapTab_Button, 2, 0);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_TroubleshootingsTab_Button, 3, 0);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_AliasesTab_Button, 4, 0);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_ActiveScanTab_Button, 5, 0);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_SharedSettingsTab_Button, 6, 0);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Tabs_Panel, 0, 1);
            this.m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_InnerLayout_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
            this.m_InnerLayout_TableLayoutPanel.RowCount = 2;
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(800, 544);
            this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;
            // 
            // m_DiscoverTab_Button
            // 
            SetupTabButton(this.m_DiscoverTab_Button);
            this.m_DiscoverTab_Button.Enabled = false;
            this.m_DiscoverTab_Button.IsToggled = true;
            this.m_DiscoverTab_Button.Location = new System.Drawing.Point(8, 4);
            this.m_DiscoverTab_Button.Margin = new System.Windows.Forms.Padding(8, 4, 1, 0);
            this.m_DiscoverTab_Button.Name = "m_DiscoverTab_Button";
            this.m_DiscoverTab_Button.Size = new System.Drawing.Size(75, 40);
            this.m_DiscoverTab_Button.TabIndex = 0;
            this.m_DiscoverTab_Button.Text = "Discover";
            this.m_DiscoverTab_Button.IsToggledChanged += new System.EventHandler(this.DiscoverTabBtn_ToggledChanged);
            // 
            // m_SurveyTab_Button
            // 
            SetupTabButton(this.m_SurveyTab_Button);
            this.m_SurveyTab_Button.IsToggled = false;
            this.m_SurveyTab_Button.Location = new System.Drawing.Point(85, 4);
            this.m_SurveyTab_Button.Margin = new System.Windows.Forms.Padding(1, 4, 1, 0);
            this.m_SurveyTab_Button.Name = "m_SurveyTab_Button";
            this.m_SurveyTab_Button.Size = new System.Drawing.Size(75, 40);
            this.m_SurveyTab_Button.TabIndex = 1;
            this.m_SurveyTab_Button.Text = "Survey";
            this.m_SurveyTab_Button.IsToggledChanged += new System.EventHandler(this.SurveyTabBtn_ToggledChanged);
            // 
            // m_HeatmapTab_Button
            // 
            SetupTabButton(this.m_HeatmapTab_Button);
            this.m_HeatmapTab_Button.IsToggled = false;
            this.m_HeatmapTab_Button.Location = new System.Drawing.Point(162, 4);
            this.m_HeatmapTab_Button.Margin = new System.Windows.Forms.Padding(1, 4, 1, 0);
            this.m_HeatmapTab_Button.Name = "m_HeatmapTab_Button";
            this.m_HeatmapTab_Button.Size = new System.Drawing.Size(78, 40);
            this.m_HeatmapTab_Button.TabIndex = 2;
            this.m_HeatmapTab_Button.Text = "Heatmap";
            this.m_HeatmapTab_Button.IsToggledChanged += new System.EventHandler(this.HeatmapTabBtn_ToggledChanged);
            // 
            // m_TroubleshootingsTab_Button
            // 
            SetupTabButton(this.m_TroubleshootingsTab_Button);
            this.m_TroubleshootingsTab_Button.IsToggled = false;
            this.m_TroubleshootingsTab_Button.Location = new System.Drawing.Point(242, 4);
            this.m_TroubleshootingsTab_Button.Margin = new System.Windows.Forms.Padding(1, 4, 1, 0);
            this.m_TroubleshootingsTab_Button.Name = "m_TroubleshootingsTab_Button";
            this.m_TroubleshootingsTab_Button.Size = new System.Drawing.Size(125, 40);
            this.m_TroubleshootingsTab_Button.TabIndex = 3;
            this.m_TroubleshootingsTab_Button.Text = "Troubleshootings";
            this.m_TroubleshootingsTab_Button.IsToggledChanging += new System.ComponentModel.CancelEventHandler(this.TroubleshootingsTab_Button_ToggledChanging);
            this.m_TroubleshootingsTab_Button.IsToggledChanged += new System.EventHandler(this.TroubleshootingsTabBtn_ToggledChanged);
            // 
            // m_AliasesTab_Button
            // 
            SetupTabButton(this.m_AliasesTab_Button);
            this.m_AliasesTab_Button.IsToggled = false;
            this.m_AliasesTab_Button.Location = new System.Drawing.Point(369, 4);
            this.m_AliasesTab_Button.Margin = new System.Windows.Forms.Padding(1, 4, 1, 0);
            this.m_AliasesTab_Button.Name = "m_AliasesTab_Button";
            this.m_AliasesTab_Button.Size = new System.Drawing.Size(75, 40);
            this.m_AliasesTab_Button.TabIndex = 4;
            this.m_AliasesTab_Button.Text = "Aliases";
            this.m_AliasesTab_Button.IsToggledChanging += new System.ComponentModel.CancelEventHandler(this.AliasesTab_Button_ToggledChanging);
            this.m_AliasesTab_Button.IsToggledChanged += new System.EventHandler(this.AliasesTabBtn_ToggledChanged);
            // 
            // m_ActiveScanTab_Button
            // 
            SetupTabButton(this.m_ActiveScanTab_Button);
            this.m_ActiveScanTab_Button.IsToggled = false;
            this.m_ActiveScanTab_Button.Location = new System.Drawing.Point(446, 4);
            this.m_ActiveScanTab_Button.Margin = new System.Windows.Forms.Padding(1, 4, 1, 0);
            this.m_ActiveScanTab_Button.Name = "m_ActiveScanTab_Button";
            this.m_ActiveScanTab_Button.Size = new System.Drawing.Size(89, 40);
            this.m_ActiveScanTab_Button.TabIndex = 5;
            this.m_ActiveScanTab_Button.Text = "Active scan";
            this.m_ActiveScanTab_Button.IsToggledChanging += new System.ComponentModel.CancelEventHandler(this.ActiveScanTab_Button_ToggledChanging);
            this.m_ActiveScanTab_Button.IsToggledChanged += new System.EventHandler(this.ActiveScanTabBtn_ToggledChanged);
            // 
            // m_SharedSettingsTab_Button
            // 
            SetupTabButton(this.m_SharedSettingsTab_Button);
            this.m_SharedSettingsTab_Button.IsToggled = false;
            this.m_SharedSettingsTab_Button.Location = new System.Drawing.Point(537, 4);
            this.m_SharedSettingsTab_Button.Margin = new System.Windows.Forms.Padding(1, 4, 8, 0);
            this.m_SharedSettingsTab_Button.Name = "m_SharedSettingsTab_Button";
            this.m_SharedSettingsTab_Button.Size = new System.Drawing.Size(113, 40);
            this.m_SharedSettingsTab_Button.TabIndex = 6;
            this.m_SharedSettingsTab_Button.Text = "Shared settings";
            this.m_SharedSettingsTab_Button.IsToggledChanging += new System.ComponentModel.CancelEventHandler(this.SharedSettingsTab_Button_ToggledChanging);
            this.m_SharedSettingsTab_Button.IsToggledChanged += new System.EventHandler(this.SharedSettingsTabBtn_ToggledChanged);
            // 
            // m_Tabs_Panel
            // 
            this.m_Tabs_Panel.BackColor = System.Drawing.Color.White;
            this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_Tabs_Panel, 8);
            this.m_Tabs_Panel.Controls.Add(this.m_Discover_DiscoverUserControl);
            this.m_Tabs_Panel.Controls.Add(this.m_Survey_SurveyUserControl);
            this.m_Tabs_Panel.Controls.Add(this.m_Heatmap_HeatmapUserControl);
            this.m_Tabs_Panel.Controls.Add(this.m_Troubleshootings_TroubleshootingsUserControl);
            this.m_Tabs_Panel.Controls.Add(this.m_Aliases_AliasesUserControl);
            this.m_Tabs_Panel.Controls.Add(this.m_ActiveScan_ActiveScanUserControl);
            this.m_Tabs_Panel.Controls.Add(this.m_SharedSettings_SharedSettingsUserControl);
            this.m_Tabs_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Tabs_Panel.Location = new System.Drawing.Point(0, 44);
            this.m_Tabs_Panel.Margin = new System.Windows.Forms.Padding(0);
            this.m_Tabs_Panel.Name = "m_Tabs_Panel";
            this.m_Tabs_Panel.Padding = new System.Windows.Forms.Padding(10);
            this.m_Tabs_Panel.Size = new System.Drawing.Size(800, 500);
            this.m_Tabs_Panel.TabIndex = 7;
            // 
            // m_Discover_DiscoverUserControl
            // 
            SetupTabPage(this.m_Discover_DiscoverUserControl);
            this.m_Discover_DiscoverUserControl.Name = "m_Discover_DiscoverUserControl";
            this.m_Discover_DiscoverUserControl.TabIndex = 0;
            // 
            // m_Survey_SurveyUserControl
            // 
            SetupTabPage(this.m_Survey_SurveyUserControl);
            this.m_Survey_SurveyUserControl.Name = "m_Survey_SurveyUserControl";
            this.m_Survey_SurveyUserControl.TabIndex = 1;
            this.m_Survey_SurveyUserControl.Visible = false;
            // 
            // m_Heatmap_HeatmapUserControl
            // 
            SetupTabPage(this.m_Heatmap_HeatmapUserControl);
            this.m_Heatmap_HeatmapUserControl.Name = "m_Heatmap_HeatmapUserControl";
            this.m_Heatmap_HeatmapUserControl.TabIndex = 2;
            this.m_Heatmap_HeatmapUserControl.Visible = false;
            // 
            // m_Troubleshootings_TroubleshootingsUserControl
            // 
            SetupTabPage(this.m_Troubleshootings_TroubleshootingsUserControl);
            this.m_Troubleshootings_TroubleshootingsUserControl.Name = "m_Troubleshootings_TroubleshootingsUserControl";
            this.m_Troubleshootings_TroubleshootingsUserControl.TabIndex = 3;
            this.m_Troubleshootings_TroubleshootingsUserControl.Visible = false;
            // 
            // m_Aliases_AliasesUserControl
            // 
            SetupTabPage(this.m_Aliases_AliasesUserControl);
            this.m_Aliases_AliasesUserControl.Name = "m_Aliases_AliasesUserControl";
            this.m_Aliases_AliasesUserControl.TabIndex = 4;
            this.m_Aliases_AliasesUserControl.Visible = false;
            // 
            // m_ActiveScan_ActiveScanUserControl
            // 
            SetupTabPage(this.m_ActiveScan_ActiveScanUserControl);
            this.m_ActiveScan_ActiveScanUserControl.Name = "m_ActiveScan_ActiveScanUserControl";
            this.m_ActiveScan_ActiveScanUserControl.TabIndex = 5;
            this.m_ActiveScan_ActiveScanUserControl.Visible = false;
            // 
            // m_SharedSettings_SharedSettingsUserControl
            // 
            SetupTabPage(this.m_SharedSettings_SharedSettingsUserControl);
            this.m_SharedSettings_SharedSettingsUserControl.Name = "m_SharedSettings_SharedSettingsUserControl";
            this.m_SharedSettings_SharedSettingsUserControl.TabIndex = 6;
            this.m_SharedSettings_SharedSettingsUserControl.Visible = false;
            // 
            // PreferencesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 544);
            this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PreferencesForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Preferences";
            this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_InnerLayout_TableLayoutPanel.PerformLayout();
            this.m_Tabs_Panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel m_InnerLayout_TableLayoutPanel;
        private LorlaTo.Controls.RadioButton m_DiscoverTab_Button;
        private LorlaTo.Controls.RadioButton m_SurveyTab_Button;
        private LorlaTo.Controls.RadioButton m_HeatmapTab_Button;
        private LorlaTo.Controls.RadioButton m_TroubleshootingsTab_Button;
        private LorlaTo.Controls.RadioButton m_AliasesTab_Button;
        private LorlaTo.Controls.RadioButton m_ActiveScanTab_Button;
        private LorlaTo.Controls.RadioButton m_SharedSettingsTab_Button;
        private System.Windows.Forms.Panel m_Tabs_Panel;
        private DiscoverUserControl m_Discover_DiscoverUserControl;
        private SurveyUserControl m_Survey_SurveyUserControl;
        private HeatmapUserControl m_Heatmap_HeatmapUserControl;
        private TroubleshootingsUserControl m_Troubleshootings_TroubleshootingsUserControl;
        private AliasesUserControl m_Aliases_AliasesUserControl;
        private ActiveScanUserControl m_ActiveScan_ActiveScanUserControl;
        private SharedSettingsUserControl m_SharedSettings_SharedSettingsUserControl;
    }
}
