namespace LorlaTo.Preferences
{
    partial class TroubleshootingsUserControl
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
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_InnerLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_Reset_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_Troubleshootings_GroupBox = new System.Windows.Forms.GroupBox();
            this.m_Troubleshootings_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_Troubleshootings_Button = new LorlaTo.Controls.Button();
            this.m_Troubleshootings_ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_LowSignal_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_OverlappingChannels_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_LowDownloadRate_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_LowUploadRate_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_Troubleshootings_Label = new LorlaTo.Controls.Label();
            this.m_FirstParam_Label = new LorlaTo.Controls.Label();
            this.m_FirstParam_TrackBar = new LorlaTo.Controls.TrackBar();
            this.m_SecondParam_TrackBar = new LorlaTo.Controls.TrackBar();
            this.m_SecondParamValue_Label = new LorlaTo.Controls.Label();
            this.m_SecondParam_Label = new LorlaTo.Controls.Label();
            this.m_FirstParamValue_Label = new LorlaTo.Controls.Label();
            this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
            this.m_Troubleshootings_GroupBox.SuspendLayout();
            this.m_Troubleshootings_TableLayoutPanel.SuspendLayout();
            this.m_Troubleshootings_ContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_FirstParam_TrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_SecondParam_TrackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // m_InnerLayout_TableLayoutPanel
            // 
            this.m_InnerLayout_TableLayoutPanel.ColumnCount = 1;
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Reset_Button, 0, 1);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Troubleshootings_GroupBox, 0, 0);
            this.m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
            this.m_InnerLayout_TableLayoutPanel.RowCount = 2;
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(770, 470);
            this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;
            // 
            // m_Reset_Button
            // 
            this.m_Reset_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_Reset_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            this.m_Reset_Button.Location = new System.Drawing.Point(0, 435);
            this.m_Reset_Button.Margin = new System.Windows.Forms.Padding(0, 10, 5, 0);
            this.m_Reset_Button.Name = "m_Reset_Button";
            this.m_Reset_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_Reset_Button.Size = new System.Drawing.Size(250, 35);
            this.m_Reset_Button.TabIndex = 3;
            this.m_Reset_Button.Text = "Reset all heatmap defaults settings";
            this.m_Reset_Button.Click += new System.EventHandler(this.Reset_Button_Click);
            // 
            // m_Troubleshootings_GroupBox
            // 
            this.m_Troubleshootings_GroupBox.Controls.Add(this.m_Troubleshootings_TableLayoutPanel);
            this.m_Troubleshootings_GroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Troubleshootings_GroupBox.Location = new System.Drawing.Point(0, 0);
            this.m_Troubleshootings_GroupBox.Margin = new System.Windows.Forms.Padding(0);
            this.m_Troubleshootings_GroupBox.Name = "m_Troubleshootings_GroupBox";
            this.m_Troubleshootings_GroupBox.Padding = new System.Windows.Forms.Padding(5);
            this.m_Troubleshootings_GroupBox.Size = new System.Drawing.Size(770, 425);
            this.m_Troubleshootings_GroupBox.TabIndex = 2;
            this.m_Troubleshootings_GroupBox.TabStop = false;
            this.m_Troubleshootings_GroupBox.Text = "Critical presets";
            // 
            // m_Troubleshootings_TableLayoutPanel
            // 
            this.m_Troubleshootings_TableLayoutPanel.ColumnCount = 2;
            this.m_Troubleshootings_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_Troubleshootings_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_Troubleshootings_TableLayoutPanel.Controls.Add(this.m_Troubleshootings_Button, 0, 1);
            this.m_Troubleshootings_TableLayoutPanel.Controls.Add(this.m_Troubleshootings_Label, 0, 0);
            this.m_Troubleshootings_TableLayoutPanel.Controls.Add(this.m_FirstParam_Label, 0, 2);
            this.m_Troubleshootings_TableLayoutPanel.Controls.Add(this.m_FirstParam_TrackBar, 0, 3);
            this.m_Troubleshootings_TableLayoutPanel.Controls.Add(this.m_SecondParam_TrackBar, 0, 5);
            this.m_Troubleshootings_TableLayoutPanel.Controls.Add(this.m_SecondParamValue_Label, 1, 5);
            this.m_Troubleshootings_TableLayoutPanel.Controls.Add(this.m_SecondParam_Label, 0, 4);
            this.m_Troubleshootings_TableLayoutPanel.Controls.Add(this.m_FirstParamValue_Label, 1, 3);
            this.m_Troubleshootings_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Troubleshootings_TableLayoutPanel.Location = new System.Drawing.Point(5, 21);
            this.m_Troubleshootings_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_Troubleshootings_TableLayoutPanel.Name = "m_Troubleshootings_TableLayoutPanel";
            this.m_Troubleshootings_TableLayoutPanel.RowCount = 7;
            this.m_Troubleshootings_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Troubleshootings_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Troubleshootings_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Troubleshootings_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Troubleshootings_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Troubleshootings_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Troubleshootings_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_Troubleshootings_TableLayoutPanel.Size = new System.Drawing.Size(760, 399);
            this.m_Troubleshootings_TableLayoutPanel.TabIndex = 0;
            // 
            // m_Troubleshootings_Button
            // 
            this.m_Troubleshootings_Button.AutoEllipsis = true;
            this.m_Troubleshootings_Button.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
            this.m_Troubleshootings_Button.BackColorOnDisabled = System.Drawing.Color.FromArgb(250, 250, 250);
            this.m_Troubleshootings_Button.BackColorOnFocus = System.Drawing.Color.FromArgb(235, 235, 235);
            this.m_Troubleshootings_Button.BackColorOnMouseDown = System.Drawing.Color.FromArgb(225, 225, 225);
            this.m_Troubleshootings_Button.BackColorOnMouseHover = System.Drawing.Color.FromArgb(230, 230, 230);
            this.m_Troubleshootings_Button.BorderColor = System.Drawing.Color.FromArgb(205, 205, 205);
            this.m_Troubleshootings_Button.BorderColorOnDisabled = System.Drawing.Color.FromArgb(250, 250, 250);
            this.m_Troubleshootings_Button.BorderColorOnFocus = System.Drawing.Color.FromArgb(205, 205, 205);
            this.m_Troubleshootings_Button.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(0, 50, 180);
            this.m_Troubleshootings_Button.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(205, 205, 205);
            this.m_Troubleshootings_Button.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(205, 205, 205);
            this.m_Troubleshootings_TableLayoutPanel.SetColumnSpan(this.m_Troubleshootings_Button, 2);
            this.m_Troubleshootings_Button.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_Troubleshootings_Button.ForeColorOnDisabled = System.Drawing.Color.FromArgb(60, 60, 60);
            this.m_Troubleshootings_Button.ForeColorOnFocus = System.Drawing.Color.FromArgb(0, 0, 0);
            this.m_Troubleshootings_Button.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(0, 0, 0);
            this.m_Troubleshootings_Button.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(0, 0, 0);
            this.m_Troubleshootings_Button.IsMenuShowingOnClick = true;
            this.m_Troubleshootings_Button.Location = new System.Drawing.Point(10, 35);
            this.m_Troubleshootings_Button.Margin = new System.Windows.Forms.Padding(10, 5, 10, 10);
            this.m_Troubleshootings_Button.Menu = this.m_Troubleshootings_ContextMenuStrip;
            this.m_Troubleshootings_Button.Name = "m_Troubleshootings_Button";
            this.m_Troubleshootings_Button.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.m_Troubleshootings_Button.PictureTextSpace = 2;
            this.m_Troubleshootings_Button.Size = new System.Drawing.Size(200, 35);
            this.m_Troubleshootings_Button.TabIndex = 9;
            this.m_Troubleshootings_Button.Text = "Signal";
            this.m_Troubleshootings_Button.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_Troubleshootings_ContextMenuStrip
            // 
            this.m_Troubleshootings_ContextMenuStrip.BackColor = System.Drawing.Color.White;
            this.m_Troubleshootings_ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_LowSignal_MenuItem,
            this.m_OverlappingChannels_MenuItem,
            this.m_LowDownloadRate_MenuItem,
            this.m_LowUploadRate_MenuItem});
            this.m_Troubleshootings_ContextMenuStrip.MinimumSize = new System.Drawing.Size(200, 0);
            this.m_Troubleshootings_ContextMenuStrip.Name = "IntervalMenuStrip";
            this.m_Troubleshootings_ContextMenuStrip.ShowImageMargin = false;
            this.m_Troubleshootings_ContextMenuStrip.Size = new System.Drawing.Size(200, 146);
            this.m_Troubleshootings_ContextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.Troubleshootings_ContextMenuStrip_ItemClicked);
            // 
            // m_LowSignal_MenuItem
            // 
            this.m_LowSignal_MenuItem.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.m_LowSignal_MenuItem.Name = "m_LowSignal_MenuItem";
            this.m_LowSignal_MenuItem.Padding = new System.Windows.Forms.Padding(10, 6, 10, 6);
            this.m_LowSignal_MenuItem.Size = new System.Drawing.Size(200, 30);
            this.m_LowSignal_MenuItem.Text = "Low signal level";
            // 
            // m_OverlappingChannels_MenuItem
            // 
            this.m_OverlappingChannels_MenuItem.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.m_OverlappingChannels_MenuItem.Name = "m_OverlappingChannels_MenuItem";
            this.m_OverlappingChannels_MenuItem.Padding = new System.Windows.Forms.Padding(10, 6, 10, 6);
            this.m_OverlappingChannels_MenuItem.Size = new System.Drawing.Size(200, 30);
            this.m_OverlappingChannels_MenuItem.Text = "Overlapping channels (SIR)";
            // 
            // m_LowDownloadRate_MenuItem
            // 
            this.m_LowDownloadRate_MenuItem.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.m_LowDownloadRate_MenuItem.Name = "m_LowDownloadRate_MenuItem";
            this.m_LowDownloadRate_MenuItem.Padding = new System.Windows.Forms.Padding(10, 6, 10, 6);
            this.m_LowDownloadRate_MenuItem.Size = new System.Drawing.Size(200, 30);
            this.m_LowDownloadRate_MenuItem.Text = "Low download rate";
            // 
            // m_LowUploadRate_MenuItem
            // 
            this.m_LowUploadRate_MenuItem.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.m_LowUploadRate_MenuItem.Name = "m_LowUploadRate_MenuItem";
            this.m_LowUploadRate_MenuItem.Padding = new System.Windows.Forms.Padding(10, 6, 10, 6);
            this.m_LowUploadRate_MenuItem.Size = new System.Drawing.Size(200, 30);
            this.m_LowUploadRate_MenuItem.Text = "Low upload rate";
            // 
            // m_Troubleshootings_Label
            // 
            this.m_Troubleshootings_Label.AutoSize = true;
            this.m_Troubleshootings_TableLayoutPanel.SetColumnSpan(this.m_Troubleshootings_Label, 2);
            this.m_Troubleshootings_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Troubleshootings_Label.Location = new System.Drawing.Point(10, 10);
            this.m_Troubleshootings_Label.Margin = new System.Windows.Forms.Padding(10, 10, 10, 5);
            this.m_Troubleshootings_Label.Name = "m_Troubleshootings_Label";
            this.m_Troubleshootings_Label.Size = new System.Drawing.Size(740, 15);
            this.m_Troubleshootings_Label.TabIndex = 0;
            this.m_Troubleshootings_Label.Text = "Critical presets for:";
            // 
            // m_FirstParam_Label
            // 
            this.m_FirstParam_Label.AutoSize = true;
            this.m_Troubleshootings_TableLayoutPanel.SetColumnSpan(this.m_FirstParam_Label, 2);
            this.m_FirstParam_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_FirstParam_Label.Location = new System.Drawing.Point(10, 90);
            this.m_FirstParam_Label.Margin = new System.Windows.Forms.Padding(10, 10, 10, 5);
            this.m_FirstParam_Label.Name = "m_FirstParam_Label";
            this.m_FirstParam_Label.Size = new System.Drawing.Size(740, 15);
            this.m_FirstParam_Label.TabIndex = 0;
            this.m_FirstParam_Label.Text = "Min:";
            // 
            // m_FirstParam_TrackBar
            // 
            this.m_FirstParam_TrackBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_FirstParam_TrackBar.Location = new System.Drawing.Point(5, 115);
            this.m_FirstParam_TrackBar.Margin = new System.Windows.Forms.Padding(5);
            this.m_FirstParam_TrackBar.Maximum = 100;
            this.m_FirstParam_TrackBar.Name = "m_FirstParam_TrackBar";
            this.m_FirstParam_TrackBar.Size = new System.Drawing.Size(640, 45);
            this.m_FirstParam_TrackBar.TabIndex = 1;
            this.m_FirstParam_TrackBar.TickFrequency = 10;
            this.m_FirstParam_TrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.m_FirstParam_TrackBar.ValueFixed += new System.EventHandler(this.FirstParam_TrackBar_ValueFixed);
            this.m_FirstParam_TrackBar.ValueChanged += new System.EventHandler(this.FirstParam_TrackBar_ValueChanged);
            // 
            // m_SecondParam_TrackBar
            // 
            this.m_SecondParam_TrackBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SecondParam_TrackBar.Location = new System.Drawing.Point(5, 200);
            this.m_SecondParam_TrackBar.Margin = new System.Windows.Forms.Padding(5);
            this.m_SecondParam_TrackBar.Maximum = 100;
            this.m_SecondParam_TrackBar.Name = "m_SecondParam_TrackBar";
            this.m_SecondParam_TrackBar.Size = new System.Drawing.Size(640, 45);
            this.m_SecondParam_TrackBar.TabIndex = 4;
            this.m_SecondParam_TrackBar.TickFrequency = 10;
            this.m_SecondParam_TrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.m_SecondParam_TrackBar.Value = 100;
            this.m_SecondParam_TrackBar.ValueFixed += new System.EventHandler(this.SecondParam_TrackBar_ValueFixed);
            this.m_SecondParam_TrackBar.ValueChanged += new System.EventHandler(this.SecondParam_TrackBar_ValueChanged);
            // 
            // m_SecondParamValue_Label
            // 
            this.m_SecondParamValue_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SecondParamValue_Label.Location = new System.Drawing.Point(655, 200);
            this.m_SecondParamValue_Label.Margin = new System.Windows.Forms.Padding(5);
            this.m_SecondParamValue_Label.Name = "m_SecondParamValue_Label";
            this.m_SecondParamValue_Label.Size = new System.Drawing.Size(100, 45);
            this.m_SecondParamValue_Label.TabIndex = 5;
            this.m_SecondParamValue_Label.Text = "0 dBm";
            this.m_SecondParamValue_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_SecondParam_Label
            // 
            this.m_SecondParam_Label.AutoSize = true;
            this.m_Troubleshootings_TableLayoutPanel.SetColumnSpan(this.m_SecondParam_Label, 2);
            this.m_SecondParam_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SecondParam_Label.Location = new System.Drawing.Point(10, 175);
            this.m_SecondParam_Label.Margin = new System.Windows.Forms.Padding(10, 10, 10, 5);
            this.m_SecondParam_Label.Name = "m_SecondParam_Label";
            this.m_SecondParam_Label.Size = new System.Drawing.Size(740, 15);
            this.m_SecondParam_Label.TabIndex = 3;
            this.m_SecondParam_Label.Text = "Max:";
            // 
            // m_FirstParamValue_Label
            // 
            this.m_FirstParamValue_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_FirstParamValue_Label.Location = new System.Drawing.Point(655, 115);
            this.m_FirstParamValue_Label.Margin = new System.Windows.Forms.Padding(5);
            this.m_FirstParamValue_Label.Name = "m_FirstParamValue_Label";
            this.m_FirstParamValue_Label.Size = new System.Drawing.Size(100, 45);
            this.m_FirstParamValue_Label.TabIndex = 2;
            this.m_FirstParamValue_Label.Text = "0 dBm";
            this.m_FirstParamValue_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TroubleshootingsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "TroubleshootingsUserControl";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(780, 480);
            this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_Troubleshootings_GroupBox.ResumeLayout(false);
            this.m_Troubleshootings_TableLayoutPanel.ResumeLayout(false);
            this.m_Troubleshootings_TableLayoutPanel.PerformLayout();
            this.m_Troubleshootings_ContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_FirstParam_TrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_SecondParam_TrackBar)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel m_InnerLayout_TableLayoutPanel;
        private Controls.Label m_Troubleshootings_Label;
        private Controls.Label m_FirstParam_Label;
        private Controls.TrackBar m_FirstParam_TrackBar;
        private Controls.Label m_SecondParam_Label;
        private Controls.TrackBar m_SecondParam_TrackBar;
        private Visual.Controls.ImageButton m_Reset_Button;
        private Controls.Label m_FirstParamValue_Label;
        private Controls.Label m_SecondParamValue_Label;
        private System.Windows.Forms.GroupBox m_Troubleshootings_GroupBox;
        private System.Windows.Forms.TableLayoutPanel m_Troubleshootings_TableLayoutPanel;
        private Controls.Button m_Troubleshootings_Button;
        private System.Windows.Forms.ContextMenuStrip m_Troubleshootings_ContextMenuStrip;
        private Controls.MenuItem m_LowSignal_MenuItem;
        private Controls.MenuItem m_OverlappingChannels_MenuItem;
        private Controls.MenuItem m_LowDownloadRate_MenuItem;
        private Controls.MenuItem m_LowUploadRate_MenuItem;
    }
}
