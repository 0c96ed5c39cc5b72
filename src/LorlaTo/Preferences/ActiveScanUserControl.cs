/*
 * Shows two speed-test script addresses and two package sizes from AppSettings.Default, and stores
 * each edit back into those settings as it happens. The constructor builds the controls, sets
 * localized captions, then calls Reload to copy the settings into the controls. The change
 * handlers store only absolute addresses and whole-KB sizes, and each handler calls
 * Settings.Default.Save. The reset button restores the four settings to their defaults and calls
 * Reload to show them.
 */
using LorlaTo.Localization;
using LorlaTo.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LorlaTo.Preferences
{
    /// <summary>
    /// Preferences page for the speed-test script addresses and package sizes, saving each change
    /// at once.
    /// </summary>
    public class ActiveScanUserControl : UserControl
    {
        /// <summary>
        /// The localized captions replace the English texts set in InitializeComponent.
        /// </summary>
        public ActiveScanUserControl()
        {
            InitializeComponent();
            m_Http_GroupBox.Text              = Lang.PREF_ACS_HTTP_SETTINGS;
            m_HttpDownloadScript_Label.Text   = Lang.PREF_ACS_DOWNLOAD_TEST_SCRIPT_URI;
            m_HttpDownloadPackage_Label.Text  = Lang.PREF_ACS_DOWNLOAD_PACKAGE_SIZE;
            m_HttpDownloadPackageUnits_Label.Text = Lang.GLOB_KB;
            m_HttpUploadScript_Label.Text     = Lang.PREF_ACS_UPLOAD_TEST_SCRIPT_URI;
            m_HttpUploadPackage_Label.Text    = Lang.PREF_ACS_UPLOAD_PACKAGE_SIZE;
            m_HttpUploadPackageUnits_Label.Text = Lang.GLOB_KB;
            m_Reset_Button.Text               = Lang.PREF_ACS_BTN_RESET;
            // This must run after InitializeComponent, because the controls are created there. The
            // change handlers are already attached, so loading values writes them straight back
            // and saves.
            this.Reload();
        }

        public void Reload()
        {
            // A null setting gives null here, so the box shows empty text. The handler then fails
            // to parse it and leaves the setting null.
            m_HttpDownloadScript_TextBox.Text = AppSettings.Default.HttpsDownloadTestUri?.ToString();
            // Setting Value outside 32..32768 throws, so the stored size in KB must stay in that
            // range.
            m_HttpDownloadPackage_NumericUpDown.Value = AppSettings.Default.HttpsDownloadTestPackageSize;
            // Same as the download address above, for the upload address.
            m_HttpUploadScript_TextBox.Text = AppSettings.Default.HttpsUploadTestUri?.ToString();
            m_HttpUploadPackage_NumericUpDown.Value = AppSettings.Default.HttpsUploadTestPackageSize;
        }

        /// <summary>
        /// Text that is not absolute, such as a relative path, leaves the stored address at its
        /// last valid value.
        /// </summary>
        private void HttpDownloadScript_TextBox_TextChanged(object sender, EventArgs args)
        {
            TextBox T = sender as TextBox;
            // Saves on every keystroke that leaves a whole address (the setting holds a Uri), so
            // partly typed ones are not stored.
            if (T != null && Uri.TryCreate(T.Text, UriKind.Absolute, out Uri uri))
            {
                AppSettings.Default.HttpsDownloadTestUri = uri;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// The spinner moves in steps of 8 between 32 and 32768, as set in InitializeComponent.
        /// </summary>
        private void HttpDownloadPackage_NumericUpDown_ValueChanged(object sender, EventArgs args)
        {
            NumericUpDown K = sender as NumericUpDown;
            if (K != null)
            {
                // The setting is in KB, as the spinner shows it.
                AppSettings.Default.HttpsDownloadTestPackageSize = (int)K.Value;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Mirrors the download address handler for the upload setting.
        /// </summary>
        private void HttpUploadScript_TextBox_TextChanged(object sender, EventArgs args)
        {
            TextBox T = sender as TextBox;
            if (T != null && Uri.TryCreate(T.Text, UriKind.Absolute, out Uri uri))
            {
                AppSettings.Default.HttpsUploadTestUri = uri;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Mirrors the download size handler for the upload setting.
        /// </summary>
        private void HttpUploadPackage_NumericUpDown_ValueChanged(object sender, EventArgs args)
        {
            NumericUpDown K = sender as NumericUpDown;
            if (K != null)
            {
                AppSettings.Default.HttpsUploadTestPackageSize = (int)K.Value;
                Settings.Default.Save();
            }
        }

        private void Reset_Button_Click(object sender, EventArgs args)
        {
            // The settings' own defaults: the test addresses and 8192 KB and 2048 KB.
            AppSettings.Default.ResetPropertyValue(nameof(AppSettings.HttpsDownloadTestUri));
            AppSettings.Default.ResetPropertyValue(nameof(AppSettings.HttpsDownloadTestPackageSize));
            AppSettings.Default.ResetPropertyValue(nameof(AppSettings.HttpsUploadTestUri));
            AppSettings.Default.ResetPropertyValue(nameof(AppSettings.HttpsUploadTestPackageSize));
            Settings.Default.Save();
            // Reload shows the defaults. Its Text and Value changes can fire the handlers, which
            // store the same values again.
            this.Reload();
        }

        /// <summary>
        /// Disposes the container only on an explicit Dispose, not during finalization. The base
        /// call then disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;

        /// <summary>
        /// The outer table puts the group box in row 0 and the reset button in row 1.
        /// </summary>
        private TableLayoutPanel m_InnerLayout_TableLayoutPanel;
        private Controls.Label m_HttpDownloadScript_Label;
        private Controls.TextBox m_HttpDownloadScript_TextBox;
        private Controls.Label m_HttpDownloadPackage_Label;
        private Controls.NumericUpDown m_HttpDownloadPackage_NumericUpDown;
        private Controls.Label m_HttpDownloadPackageUnits_Label;
        private Controls.Label m_HttpUploadScript_Label;
        private Controls.TextBox m_HttpUploadScript_TextBox;
        private Controls.Label m_HttpUploadPackage_Label;
        private Controls.NumericUpDown m_HttpUploadPackage_NumericUpDown;
        private Controls.Label m_HttpUploadPackageUnits_Label;
        private Visual.Controls.ImageButton m_Reset_Button;
        private GroupBox m_Http_GroupBox;
        private TableLayoutPanel m_Http_TableLayoutPanel;

        /// <summary>
        /// Each spinner gets its starting Value, and each box gets its "_" text, before the change
        /// handler is attached. So these starting values never reach the settings. In the inner
        /// table, rows 0–3 hold the download fields and the 30-pixel row 4 separates them from the
        /// upload fields in rows 5–8. The last row takes the remaining height.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_InnerLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_Reset_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_Http_GroupBox = new System.Windows.Forms.GroupBox();
            this.m_Http_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_HttpUploadPackageUnits_Label = new LorlaTo.Controls.Label();
            this.m_HttpUploadPackage_NumericUpDown = new LorlaTo.Controls.NumericUpDown();
            this.m_HttpUploadPackage_Label = new LorlaTo.Controls.Label();
            this.m_HttpUploadScript_TextBox = new LorlaTo.Controls.TextBox();
            this.m_HttpUploadScript_Label = new LorlaTo.Controls.Label();
            this.m_HttpDownloadPackageUnits_Label = new LorlaTo.Controls.Label();
            this.m_HttpDownloadPackage_NumericUpDown = new LorlaTo.Controls.NumericUpDown();
            this.m_HttpDownloadPackage_Label = new LorlaTo.Controls.Label();
            this.m_HttpDownloadScript_TextBox = new LorlaTo.Controls.TextBox();
            this.m_HttpDownloadScript_Label = new LorlaTo.Controls.Label();
            this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
            this.m_Http_GroupBox.SuspendLayout();
            this.m_Http_TableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_HttpUploadPackage_NumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_HttpDownloadPackage_NumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // m_InnerLayout_TableLayoutPanel
            // 
            this.m_InnerLayout_TableLayoutPanel.ColumnCount = 1;
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Reset_Button, 0, 1);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Http_GroupBox, 0, 0);
            this.m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
            this.m_InnerLayout_TableLayoutPanel.RowCount = 2;
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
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
            this.m_Reset_Button.Size = new System.Drawing.Size(180, 35);
            this.m_Reset_Button.TabIndex = 1;
            this.m_Reset_Button.Text = "Reset to defaults";
            this.m_Reset_Button.Click += new System.EventHandler(this.Reset_Button_Click);
            // 
            // m_Http_GroupBox
            // 
            this.m_Http_GroupBox.Controls.Add(this.m_Http_TableLayoutPanel);
            this.m_Http_GroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Http_GroupBox.Location = new System.Drawing.Point(0, 0);
            this.m_Http_GroupBox.Margin = new System.Windows.Forms.Padding(0);
            this.m_Http_GroupBox.Name = "m_Http_GroupBox";
            this.m_Http_GroupBox.Padding = new System.Windows.Forms.Padding(5);
            this.m_Http_GroupBox.Size = new System.Drawing.Size(770, 425);
            this.m_Http_GroupBox.TabIndex = 0;
            this.m_Http_GroupBox.TabStop = false;
            this.m_Http_GroupBox.Text = "Active scanning via HTTP, using hosted PHP scripts";
            // 
            // m_Http_TableLayoutPanel
            // 
            this.m_Http_TableLayoutPanel.AutoSize = true;
            this.m_Http_TableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_Http_TableLayoutPanel.ColumnCount = 3;
            this.m_Http_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_Http_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_Http_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpUploadPackage_Label, 0, 7);
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpUploadScript_TextBox, 0, 6);
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpUploadScript_Label, 0, 5);
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpDownloadPackage_Label, 0, 2);
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpDownloadScript_TextBox, 0, 1);
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpDownloadScript_Label, 0, 0);
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpDownloadPackage_NumericUpDown, 0, 3);
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpDownloadPackageUnits_Label, 1, 3);
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpUploadPackage_NumericUpDown, 0, 8);
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpUploadPackageUnits_Label, 1, 8);
            this.m_Http_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Http_TableLayoutPanel.Location = new System.Drawing.Point(5, 21);
            this.m_Http_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_Http_TableLayoutPanel.Name = "m_Http_TableLayoutPanel";
            this.m_Http_TableLayoutPanel.RowCount = 10;
            this.m_Http_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Http_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Http_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Http_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Http_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.m_Http_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Http_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Http_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Http_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Http_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_Http_TableLayoutPanel.Size = new System.Drawing.Size(760, 399);
            this.m_Http_TableLayoutPanel.TabIndex = 0;
            // 
            // m_HttpUploadPackageUnits_Label
            // 
            this.m_HttpUploadPackageUnits_Label.AutoSize = true;
            this.m_HttpUploadPackageUnits_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HttpUploadPackageUnits_Label.Location = new System.Drawing.Point(100, 259);
            this.m_HttpUploadPackageUnits_Label.Margin = new System.Windows.Forms.Padding(5, 5, 5, 10);
            this.m_HttpUploadPackageUnits_Label.Name = "m_HttpUploadPackageUnits_Label";
            this.m_HttpUploadPackageUnits_Label.Size = new System.Drawing.Size(21, 23);
            this.m_HttpUploadPackageUnits_Label.TabIndex = 10;
            this.m_HttpUploadPackageUnits_Label.Text = "KB";
            this.m_HttpUploadPackageUnits_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_HttpUploadPackage_NumericUpDown
            // 
            this.m_HttpUploadPackage_NumericUpDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HttpUploadPackage_NumericUpDown.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.m_HttpUploadPackage_NumericUpDown.Increment = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.m_HttpUploadPackage_NumericUpDown.Location = new System.Drawing.Point(10, 259);
            this.m_HttpUploadPackage_NumericUpDown.Margin = new System.Windows.Forms.Padding(10, 5, 5, 10);
            this.m_HttpUploadPackage_NumericUpDown.Maximum = new decimal(new int[] {
            32768,
            0,
            0,
            0});
            this.m_HttpUploadPackage_NumericUpDown.Minimum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.m_HttpUploadPackage_NumericUpDown.Name = "m_HttpUploadPackage_NumericUpDown";
            this.m_HttpUploadPackage_NumericUpDown.Size = new System.Drawing.Size(80, 23);
            this.m_HttpUploadPackage_NumericUpDown.TabIndex = 9;
            this.m_HttpUploadPackage_NumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_HttpUploadPackage_NumericUpDown.Value = new decimal(new int[] {
            2048,
            0,
            0,
            0});
            this.m_HttpUploadPackage_NumericUpDown.ValueChanged += new System.EventHandler(this.HttpUploadPackage_NumericUpDown_ValueChanged);
            // 
            // m_HttpUploadPackage_Label
            // 
            this.m_HttpUploadPackage_Label.AutoSize = true;
            this.m_Http_TableLayoutPanel.SetColumnSpan(this.m_HttpUploadPackage_Label, 3);
            this.m_HttpUploadPackage_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HttpUploadPackage_Label.Location = new System.Drawing.Point(10, 234);
            this.m_HttpUploadPackage_Label.Margin = new System.Windows.Forms.Padding(10, 5, 5, 5);
            this.m_HttpUploadPackage_Label.Name = "m_HttpUploadPackage_Label";
            this.m_HttpUploadPackage_Label.Size = new System.Drawing.Size(745, 15);
            this.m_HttpUploadPackage_Label.TabIndex = 8;
            this.m_HttpUploadPackage_Label.Text = "Test speed by uploading";
            this.m_HttpUploadPackage_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_HttpUploadScript_TextBox
            // 
            this.m_Http_TableLayoutPanel.SetColumnSpan(this.m_HttpUploadScript_TextBox, 3);
            this.m_HttpUploadScript_TextBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_HttpUploadScript_TextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.m_HttpUploadScript_TextBox.Location = new System.Drawing.Point(10, 196);
            this.m_HttpUploadScript_TextBox.Margin = new System.Windows.Forms.Padding(10, 5, 10, 10);
            this.m_HttpUploadScript_TextBox.MaxLength = 256;
            this.m_HttpUploadScript_TextBox.Name = "m_HttpUploadScript_TextBox";
            this.m_HttpUploadScript_TextBox.Size = new System.Drawing.Size(500, 23);
            this.m_HttpUploadScript_TextBox.TabIndex = 7;
            this.m_HttpUploadScript_TextBox.Text = "_";
            this.m_HttpUploadScript_TextBox.TextChanged += new System.EventHandler(this.HttpUploadScript_TextBox_TextChanged);
            // 
            // m_HttpUploadScript_Label
            // 
            this.m_HttpUploadScript_Label.AutoSize = true;
            this.m_Http_TableLayoutPanel.SetColumnSpan(this.m_HttpUploadScript_Label, 3);
            this.m_HttpUploadScript_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HttpUploadScript_Label.Location = new System.Drawing.Point(10, 171);
            this.m_HttpUploadScript_Label.Margin = new System.Windows.Forms.Padding(10, 10, 10, 5);
            this.m_HttpUploadScript_Label.Name = "m_HttpUploadScript_Label";
            this.m_HttpUploadScript_Label.Size = new System.Drawing.Size(740, 15);
            this.m_HttpUploadScript_Label.TabIndex = 6;
            this.m_HttpUploadScript_Label.Text = "Upload speed test PHP script (URL):";
            // 
            // m_HttpDownloadPackageUnits_Label
            // 
            this.m_HttpDownloadPackageUnits_Label.AutoSize = true;
            this.m_HttpDownloadPackageUnits_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HttpDownloadPackageUnits_Label.Location = new System.Drawing.Point(100, 98);
            this.m_HttpDownloadPackageUnits_Label.Margin = new System.Windows.Forms.Padding(5, 5, 5, 10);
            this.m_HttpDownloadPackageUnits_Label.Name = "m_HttpDownloadPackageUnits_Label";
            this.m_HttpDownloadPackageUnits_Label.Size = new System.Drawing.Size(21, 23);
            this.m_HttpDownloadPackageUnits_Label.TabIndex = 5;
            this.m_HttpDownloadPackageUnits_Label.Text = "KB";
            this.m_HttpDownloadPackageUnits_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_HttpDownloadPackage_NumericUpDown
            // 
            this.m_HttpDownloadPackage_NumericUpDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HttpDownloadPackage_NumericUpDown.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.m_HttpDownloadPackage_NumericUpDown.Increment = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.m_HttpDownloadPackage_NumericUpDown.Location = new System.Drawing.Point(10, 98);
            this.m_HttpDownloadPackage_NumericUpDown.Margin = new System.Windows.Forms.Padding(10, 5, 5, 10);
            this.m_HttpDownloadPackage_NumericUpDown.Maximum = new decimal(new int[] {
            32768,
            0,
            0,
            0});
            this.m_HttpDownloadPackage_NumericUpDown.Minimum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.m_HttpDownloadPackage_NumericUpDown.Name = "m_HttpDownloadPackage_NumericUpDown";
            this.m_HttpDownloadPackage_NumericUpDown.Size = new System.Drawing.Size(80, 23);
            this.m_HttpDownloadPackage_NumericUpDown.TabIndex = 4;
            this.m_HttpDownloadPackage_NumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_HttpDownloadPackage_NumericUpDown.Value = new decimal(new int[] {
            8192,
            0,
            0,
            0});
            this.m_HttpDownloadPackage_NumericUpDown.ValueChanged += new System.EventHandler(this.HttpDownloadPackage_NumericUpDown_ValueChanged);
            // 
            // m_HttpDownloadPackage_Label
            // 
            this.m_HttpDownloadPackage_Label.AutoSize = true;
            this.m_Http_TableLayoutPanel.SetColumnSpan(this.m_HttpDownloadPackage_Label, 3);
            this.m_HttpDownloadPackage_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HttpDownloadPackage_Label.Location = new System.Drawing.Point(10, 73);
            this.m_HttpDownloadPackage_Label.Margin = new System.Windows.Forms.Padding(10, 5, 5, 5);
            this.m_HttpDownloadPackage_Label.Name = "m_HttpDownloadPackage_Label";
            this.m_HttpDownloadPackage_Label.Size = new System.Drawing.Size(745, 15);
            this.m_HttpDownloadPackage_Label.TabIndex = 3;
            this.m_HttpDownloadPackage_Label.Text = "Test speed by downloading";
            this.m_HttpDownloadPackage_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_HttpDownloadScript_TextBox
            // 
            this.m_Http_TableLayoutPanel.SetColumnSpan(this.m_HttpDownloadScript_TextBox, 3);
            this.m_HttpDownloadScript_TextBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_HttpDownloadScript_TextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.m_HttpDownloadScript_TextBox.Location = new System.Drawing.Point(10, 35);
            this.m_HttpDownloadScript_TextBox.Margin = new System.Windows.Forms.Padding(10, 5, 10, 10);
            this.m_HttpDownloadScript_TextBox.MaxLength = 256;
            this.m_HttpDownloadScript_TextBox.Name = "m_HttpDownloadScript_TextBox";
            this.m_HttpDownloadScript_TextBox.Size = new System.Drawing.Size(500, 23);
            this.m_HttpDownloadScript_TextBox.TabIndex = 2;
            this.m_HttpDownloadScript_TextBox.Text = "_";
            this.m_HttpDownloadScript_TextBox.TextChanged += new System.EventHandler(this.HttpDownloadScript_TextBox_TextChanged);
            // 
            // m_HttpDownloadScript_Label
            // 
            this.m_HttpDownloadScript_Label.AutoSize = true;
            this.m_Http_TableLayoutPanel.SetColumnSpan(this.m_HttpDownloadScript_Label, 3);
            this.m_HttpDownloadScript_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HttpDownloadScript_Label.Location = new System.Drawing.Point(10, 10);
            this.m_HttpDownloadScript_Label.Margin = new System.Windows.Forms.Padding(10, 10, 10, 5);
            this.m_HttpDownloadScript_Label.Name = "m_HttpDownloadScript_Label";
            this.m_HttpDownloadScript_Label.Size = new System.Drawing.Size(740, 15);
            this.m_HttpDownloadScript_Label.TabIndex = 1;
            this.m_HttpDownloadScript_Label.Text = "Download speed test PHP script (URL):";
            // 
            // ActiveScanUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ActiveScanUserControl";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(780, 480);
            this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_Http_GroupBox.ResumeLayout(false);
            this.m_Http_GroupBox.PerformLayout();
            this.m_Http_TableLayoutPanel.ResumeLayout(false);
            this.m_Http_TableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_HttpUploadPackage_NumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_HttpDownloadPackage_NumericUpDown)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
