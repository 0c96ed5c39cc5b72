/*
 * A preferences panel for the Wi-Fi scan interval, which is limited to 5, 10, 30 or 60 seconds.
 * The current value shows as the text of a button that opens a menu. The constructor localizes the
 * texts, gives each menu item its seconds as Tag, and calls Reload to show
 * Settings.Default.DiscoverScanTimeSpan. Clicking a menu item updates the button and saves the new
 * TimeSpan.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using LorlaTo.Core.Exceptions;
using LorlaTo.Localization;
using LorlaTo.Properties;

namespace LorlaTo.Preferences
{
    public class DiscoverUserControl : UserControl
    {
        /// <summary>
        /// The context menu strip is created with this container, so disposing the container in
        /// Dispose also releases the menu.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private TableLayoutPanel m_InnerLayout_TableLayoutPanel;

        private Controls.Label m_ScanTimeSpan_Label;

        private GroupBox m_Common_GroupBox;
        private TableLayoutPanel m_Common_TableLayoutPanel;
        private Controls.Button m_ScanTimeSpan_Button;

        #region Designer stuff

        private ContextMenuStrip m_ScanTimeSpan_ContextMenuStrip;
        private Controls.MenuItem m_TinyScanTimeSpan_MenuItem;
        private Controls.MenuItem m_SmallScanTimeSpan_MenuItem;
        private Controls.MenuItem m_RegularScanTimeSpan_MenuItem;
        private Controls.MenuItem m_LargeScanTimeSpan_MenuItem;

        #endregion

        /// <summary>
        ///   Constructor
        /// </summary>
        public DiscoverUserControl()
        {
            InitializeComponent();

            // These replace the designer's string tags ("5000" and so on) with the seconds as
            // boxed ints. The click handler unboxes Tag as int, so a string tag there would throw.
            m_TinyScanTimeSpan_MenuItem.Tag    = 5;
            m_SmallScanTimeSpan_MenuItem.Tag   = 10;
            m_RegularScanTimeSpan_MenuItem.Tag = 30;
            m_LargeScanTimeSpan_MenuItem.Tag   = 60;

            // Default text of group box
            m_Common_GroupBox.Text = Lang.PREF_HM_COMMON_SETTINGS;

            // Default text of labels
            m_ScanTimeSpan_Label.Text = Lang.PREF_DSCV_SCAN_INTERVAL;

            // Default text of menu items
            m_TinyScanTimeSpan_MenuItem.Text    = GetScanTimeSpanOptionName(5);
            m_SmallScanTimeSpan_MenuItem.Text   = GetScanTimeSpanOptionName(10);
            m_RegularScanTimeSpan_MenuItem.Text = GetScanTimeSpanOptionName(30);
            m_LargeScanTimeSpan_MenuItem.Text   = GetScanTimeSpanOptionName(60);

            // This is a fallback text; Reload below replaces it with the stored interval.
            m_ScanTimeSpan_Button.Text = m_TinyScanTimeSpan_MenuItem.Text;

            Reload();
        }

        /// <summary>
        ///   Refreshes all controls on the tab
        /// </summary>
        public void Reload()
        {
            // The stored span is cut to whole seconds. A stored value other than 5, 10, 30 or 60,
            // such as 45 seconds, makes the formatter throw.
            m_ScanTimeSpan_Button.Text =
                GetScanTimeSpanOptionName((int) Settings.Default.DiscoverScanTimeSpan.TotalSeconds);
        }

        /// <summary>
        ///   Returns a text displayed for the certain scan time span value
        /// </summary>
        private string GetScanTimeSpanOptionName(int value)
        {
            string option;
            switch (value)
            {
                case 5:
                    option = string.Format(Lang.PREF_DSCV_CMB_SCAN_INTERVAL, 5, Lang.GLOB_SEC);
                    break;
                case 10:
                    option = string.Format(Lang.PREF_DSCV_CMB_SCAN_INTERVAL, 10, Lang.GLOB_SEC);
                    break;
                case 30:
                    option = string.Format(Lang.PREF_DSCV_CMB_SCAN_INTERVAL, 30, Lang.GLOB_SEC);
                    break;
                // Sixty seconds is shown as 1 with the minute unit; the other choices are shown in
                // seconds.
                case 60:
                    option = string.Format(Lang.PREF_DSCV_CMB_SCAN_INTERVAL, 1, Lang.GLOB_MIN);
                    break;

                default:
                    // Any value outside the four menu choices is rejected instead of being
                    // formatted.
                    throw new ParameterException("value", value, null);
            }

            return option;
        }

        #region Event handlers

        private void ScanTimeSpan_ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs args)
        {
            var value = (int) args.ClickedItem.Tag;
            m_ScanTimeSpan_Button.Text = GetScanTimeSpanOptionName(value);
            var timeSpan = TimeSpan.FromSeconds(value);
            // The write and Save are skipped when the chosen interval equals the stored one, for
            // example when 30 seconds is picked again.
            if (Settings.Default.DiscoverScanTimeSpan != timeSpan)
            {
                Settings.Default.DiscoverScanTimeSpan = timeSpan;
                Settings.Default.Save();
            }
        }

        #endregion

        #region Designer code

        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout, attaches the menu to the button and wires ItemClicked to the handler
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_InnerLayout_TableLayoutPanel = new TableLayoutPanel();
            this.m_Common_GroupBox = new GroupBox();
            this.m_Common_TableLayoutPanel = new TableLayoutPanel();
            this.m_ScanTimeSpan_ContextMenuStrip = new ContextMenuStrip(this.components);
            this.m_ScanTimeSpan_Label = new Controls.Label();
            this.m_ScanTimeSpan_Button = new Controls.Button();
            this.m_TinyScanTimeSpan_MenuItem = new Controls.MenuItem();
            this.m_SmallScanTimeSpan_MenuItem = new Controls.MenuItem();
            this.m_RegularScanTimeSpan_MenuItem = new Controls.MenuItem();
            this.m_LargeScanTimeSpan_MenuItem = new Controls.MenuItem();
            this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
            this.m_Common_GroupBox.SuspendLayout();
            this.m_Common_TableLayoutPanel.SuspendLayout();
            this.m_ScanTimeSpan_ContextMenuStrip.SuspendLayout();
            this.SuspendLayout();

            // 
            // m_InnerLayout_TableLayoutPanel
            // 
            this.m_InnerLayout_TableLayoutPanel.ColumnCount = 1;
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(
                new ColumnStyle(SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Common_GroupBox, 0, 0);
            this.m_InnerLayout_TableLayoutPanel.Dock = DockStyle.Fill;
            this.m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
            this.m_InnerLayout_TableLayoutPanel.RowCount = 1;
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(
                new RowStyle(SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(
                new RowStyle(SizeType.Absolute, 470F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(
                new RowStyle(SizeType.Absolute, 470F));
            this.m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(770, 470);
            this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;

            // 
            // m_Common_GroupBox
            // 
            this.m_Common_GroupBox.Controls.Add(this.m_Common_TableLayoutPanel);
            this.m_Common_GroupBox.Dock = DockStyle.Fill;
            this.m_Common_GroupBox.Location = new System.Drawing.Point(0, 0);
            this.m_Common_GroupBox.Margin = new Padding(0);
            this.m_Common_GroupBox.Name = "m_Common_GroupBox";
            this.m_Common_GroupBox.Padding = new Padding(5);
            this.m_Common_GroupBox.Size = new System.Drawing.Size(770, 470);
            this.m_Common_GroupBox.TabIndex = 2;
            this.m_Common_GroupBox.TabStop = false;
            this.m_Common_GroupBox.Text = "Common settings";

            // 
            // m_Common_TableLayoutPanel
            // 
            this.m_Common_TableLayoutPanel.ColumnCount = 1;
            this.m_Common_TableLayoutPanel.ColumnStyles.Add(
                new ColumnStyle(SizeType.Percent, 100F));
            this.m_Common_TableLayoutPanel.Controls.Add(this.m_ScanTimeSpan_Label, 0, 0);
            this.m_Common_TableLayoutPanel.Controls.Add(this.m_ScanTimeSpan_Button, 0, 1);
            this.m_Common_TableLayoutPanel.Dock = DockStyle.Fill;
            this.m_Common_TableLayoutPanel.Location = new System.Drawing.Point(5, 21);
            this.m_Common_TableLayoutPanel.Margin = new Padding(0);
            this.m_Common_TableLayoutPanel.Name = "m_Common_TableLayoutPanel";
            this.m_Common_TableLayoutPanel.RowCount = 3;
            this.m_Common_TableLayoutPanel.RowStyles.Add(
                new RowStyle());
            this.m_Common_TableLayoutPanel.RowStyles.Add(
                new RowStyle());
            this.m_Common_TableLayoutPanel.RowStyles.Add(
                new RowStyle(SizeType.Percent, 100F));
            this.m_Common_TableLayoutPanel.RowStyles.Add(
                new RowStyle(SizeType.Absolute, 20F));
            this.m_Common_TableLayoutPanel.Size = new System.Drawing.Size(760, 444);
            this.m_Common_TableLayoutPanel.TabIndex = 0;

            // 
            // m_ScanTimeSpan_ContextMenuStrip
            // 
            this.m_ScanTimeSpan_ContextMenuStrip.BackColor = System.Drawing.Color.White;
            this.m_ScanTimeSpan_ContextMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                this.m_TinyScanTimeSpan_MenuItem,
                this.m_SmallScanTimeSpan_MenuItem,
                this.m_RegularScanTimeSpan_MenuItem,
                this.m_LargeScanTimeSpan_MenuItem,
            });
            this.m_ScanTimeSpan_ContextMenuStrip.MinimumSize = new System.Drawing.Size(200, 0);
            this.m_ScanTimeSpan_ContextMenuStrip.Name = "IntervalMenuStrip";
            this.m_ScanTimeSpan_ContextMenuStrip.ShowImageMargin = false;
            this.m_ScanTimeSpan_ContextMenuStrip.Size = new System.Drawing.Size(200, 124);
            this.m_ScanTimeSpan_ContextMenuStrip.ItemClicked +=
                ScanTimeSpan_ContextMenuStrip_ItemClicked;

            // 
            // m_ScanTimeSpan_Label
            // 
            this.m_ScanTimeSpan_Label.AutoSize = true;
            this.m_ScanTimeSpan_Label.Dock = DockStyle.Fill;
            this.m_ScanTimeSpan_Label.Location = new System.Drawing.Point(10, 10);
            this.m_ScanTimeSpan_Label.Margin = new Padding(10, 10, 10, 5);
            this.m_ScanTimeSpan_Label.Name = "m_ScanTimeSpan_Label";
            this.m_ScanTimeSpan_Label.Size = new System.Drawing.Size(740, 15);
            this.m_ScanTimeSpan_Label.TabIndex = 0;
            this.m_ScanTimeSpan_Label.Text = "Wi-Fi scaning interval:";

            // 
            // m_ScanTimeSpan_Button
            // 
            this.m_ScanTimeSpan_Button.AutoEllipsis = true;
            this.m_ScanTimeSpan_Button.BackColor = System.Drawing.Color.FromArgb(
                235,
                235,
                235);
            this.m_ScanTimeSpan_Button.BackColorOnDisabled = System.Drawing.Color.FromArgb(
                250,
                250,
                250);
            this.m_ScanTimeSpan_Button.BackColorOnFocus = System.Drawing.Color.FromArgb(
                235,
                235,
                235);
            this.m_ScanTimeSpan_Button.BackColorOnMouseDown = System.Drawing.Color.FromArgb(
                225,
                225,
                225);
            this.m_ScanTimeSpan_Button.BackColorOnMouseHover = System.Drawing.Color.FromArgb(
                230,
                230,
                230);
            this.m_ScanTimeSpan_Button.BorderColor = System.Drawing.Color.FromArgb(
                205,
                205,
                205);
            this.m_ScanTimeSpan_Button.BorderColorOnDisabled = System.Drawing.Color.FromArgb(
                250,
                250,
                250);
            this.m_ScanTimeSpan_Button.BorderColorOnFocus = System.Drawing.Color.FromArgb(
                205,
                205,
                205);
            this.m_ScanTimeSpan_Button.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(
                0,
                50,
                180);
            this.m_ScanTimeSpan_Button.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(
                205,
                205,
                205);
            this.m_ScanTimeSpan_Button.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(
                205,
                205,
                205);
            this.m_ScanTimeSpan_Button.Dock = DockStyle.Left;
            this.m_ScanTimeSpan_Button.ForeColorOnDisabled = System.Drawing.Color.FromArgb(
                60,
                60,
                60);
            this.m_ScanTimeSpan_Button.ForeColorOnFocus = System.Drawing.Color.FromArgb(
                0,
                0,
                0);
            this.m_ScanTimeSpan_Button.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(
                0,
                0,
                0);
            this.m_ScanTimeSpan_Button.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(
                0,
                0,
                0);
            this.m_ScanTimeSpan_Button.IsMenuShowingOnClick = true;
            this.m_ScanTimeSpan_Button.Location = new System.Drawing.Point(10, 35);
            this.m_ScanTimeSpan_Button.Margin = new Padding(10, 5, 10, 10);
            this.m_ScanTimeSpan_Button.Name = "m_ScanTimeSpan_Button";
            this.m_ScanTimeSpan_Button.Padding = new Padding(5, 0, 5, 0);
            this.m_ScanTimeSpan_Button.PictureTextSpace = 2;
            this.m_ScanTimeSpan_Button.Menu = m_ScanTimeSpan_ContextMenuStrip;
            this.m_ScanTimeSpan_Button.Size = new System.Drawing.Size(200, 35);
            this.m_ScanTimeSpan_Button.TabIndex = 2;
            this.m_ScanTimeSpan_Button.Text = "5 sec";
            this.m_ScanTimeSpan_Button.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // 
            // m_TinyScanTimeSpan_MenuItem
            // 
            this.m_TinyScanTimeSpan_MenuItem.ForeColor = System.Drawing.Color.FromArgb(
                60,
                60,
                60);
            this.m_TinyScanTimeSpan_MenuItem.Name = "m_TinyScanTimeSpan_MenuItem";
            this.m_TinyScanTimeSpan_MenuItem.Padding = new Padding(10, 6, 10, 6);
            this.m_TinyScanTimeSpan_MenuItem.Size = new System.Drawing.Size(200, 30);
            this.m_TinyScanTimeSpan_MenuItem.Tag = "5000";
            this.m_TinyScanTimeSpan_MenuItem.Text = "5 sec";

            // 
            // m_SmallScanTimeSpan_MenuItem
            // 
            this.m_SmallScanTimeSpan_MenuItem.ForeColor = System.Drawing.Color.FromArgb(
                60,
                60,
                60);
            this.m_SmallScanTimeSpan_MenuItem.Name = "m_SmallScanTimeSpan_MenuItem";
            this.m_SmallScanTimeSpan_MenuItem.Padding = new Padding(10, 6, 10, 6);
            this.m_SmallScanTimeSpan_MenuItem.Size = new System.Drawing.Size(200, 30);
            this.m_SmallScanTimeSpan_MenuItem.Tag = "10000";
            this.m_SmallScanTimeSpan_MenuItem.Text = "10 sec";

            // 
            // m_RegularScanTimeSpan_MenuItem
            // 
            this.m_RegularScanTimeSpan_MenuItem.ForeColor = System.Drawing.Color.FromArgb(
                60,
                60,
                60);
            this.m_RegularScanTimeSpan_MenuItem.Name = "m_RegularScanTimeSpan_MenuItem";
            this.m_RegularScanTimeSpan_MenuItem.Padding = new Padding(10, 6, 10, 6);
            this.m_RegularScanTimeSpan_MenuItem.Size = new System.Drawing.Size(200, 30);
            this.m_RegularScanTimeSpan_MenuItem.Tag = "30000";
            this.m_RegularScanTimeSpan_MenuItem.Text = "30 sec";

            // 
            // m_LargeScanTimeSpan_MenuItem
            // 
            this.m_LargeScanTimeSpan_MenuItem.ForeColor = System.Drawing.Color.FromArgb(
                60,
                60,
                60);
            this.m_LargeScanTimeSpan_MenuItem.Name = "m_LargeScanTimeSpan_MenuItem";
            this.m_LargeScanTimeSpan_MenuItem.Padding = new Padding(10, 6, 10, 6);
            this.m_LargeScanTimeSpan_MenuItem.Size = new System.Drawing.Size(200, 30);
            this.m_LargeScanTimeSpan_MenuItem.Tag = "60000";
            this.m_LargeScanTimeSpan_MenuItem.Text = "1 min";

            // 
            // DiscoverUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font(
                "Segoe UI",
                9F,
                System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point,
                ((byte) (204)));
            this.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.Margin = new Padding(0);
            this.Name = "DiscoverUserControl";
            this.Padding = new Padding(5);
            this.Size = new System.Drawing.Size(780, 480);
            this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_Common_GroupBox.ResumeLayout(false);
            this.m_Common_TableLayoutPanel.ResumeLayout(false);
            this.m_Common_TableLayoutPanel.PerformLayout();
            this.m_ScanTimeSpan_ContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
