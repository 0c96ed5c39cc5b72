namespace LorlaTo.Preferences
{
    public partial class ActiveScanTabControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_InnerLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_Http_GroupBox = new System.Windows.Forms.GroupBox();
            this.m_Http_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_Reset_Button = new LorlaTo.Controls.Button();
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
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Reset_Button, 0, 2);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Http_GroupBox, 0, 0);
            this.m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(20, 20);
            this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
            this.m_InnerLayout_TableLayoutPanel.RowCount = 3;
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(560, 310);
            this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;
            // 
            // m_Http_GroupBox
            // 
            this.m_Http_GroupBox.AutoSize = true;
            this.m_Http_GroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_Http_GroupBox.Controls.Add(this.m_Http_TableLayoutPanel);
            this.m_Http_GroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Http_GroupBox.Location = new System.Drawing.Point(5, 5);
            this.m_Http_GroupBox.Margin = new System.Windows.Forms.Padding(5);
            this.m_Http_GroupBox.Name = "m_Http_GroupBox";
            this.m_Http_GroupBox.Size = new System.Drawing.Size(550, 244);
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
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpUploadPackageUnits_Label, 2, 5);
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpUploadPackage_NumericUpDown, 1, 5);
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpUploadPackage_Label, 0, 5);
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpUploadScript_TextBox, 0, 4);
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpUploadScript_Label, 0, 3);
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpDownloadPackageUnits_Label, 2, 2);
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpDownloadPackage_NumericUpDown, 1, 2);
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpDownloadPackage_Label, 0, 2);
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpDownloadScript_TextBox, 0, 1);
            this.m_Http_TableLayoutPanel.Controls.Add(this.m_HttpDownloadScript_Label, 0, 0);
            this.m_Http_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Http_TableLayoutPanel.Location = new System.Drawing.Point(3, 19);
            this.m_Http_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_Http_TableLayoutPanel.Name = "m_Http_TableLayoutPanel";
            this.m_Http_TableLayoutPanel.RowCount = 6;
            this.m_Http_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Http_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Http_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Http_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Http_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Http_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Http_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_Http_TableLayoutPanel.Size = new System.Drawing.Size(544, 222);
            this.m_Http_TableLayoutPanel.TabIndex = 0;
            // 
            // m_Reset_Button
            // 
            this.m_Reset_Button.AutoEllipsis = true;
            this.m_Reset_Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.m_Reset_Button.BackColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.m_Reset_Button.BackColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(220)))), ((int)(((byte)(235)))));
            this.m_Reset_Button.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(230)))), ((int)(((byte)(255)))));
            this.m_Reset_Button.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(210)))), ((int)(((byte)(235)))));
            this.m_Reset_Button.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.m_Reset_Button.BorderColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.m_Reset_Button.BorderColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(200)))), ((int)(((byte)(215)))));
            this.m_Reset_Button.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_Reset_Button.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(225)))), ((int)(((byte)(250)))));
            this.m_Reset_Button.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(205)))), ((int)(((byte)(230)))));
            this.m_Reset_Button.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.m_Reset_Button.ForeColor = System.Drawing.Color.Black;
            this.m_Reset_Button.ForeColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.m_Reset_Button.ForeColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_Reset_Button.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_Reset_Button.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_Reset_Button.Location = new System.Drawing.Point(5, 282);
            this.m_Reset_Button.Margin = new System.Windows.Forms.Padding(5);
            this.m_Reset_Button.Menu = null;
            this.m_Reset_Button.Name = "m_Reset_Button";
            this.m_Reset_Button.PictureTextSpace = 2;
            this.m_Reset_Button.Size = new System.Drawing.Size(180, 23);
            this.m_Reset_Button.TabIndex = 1;
            this.m_Reset_Button.Text = "Reset to defaults";
            this.m_Reset_Button.Click += new System.EventHandler(this.Reset_Button_Click);
            // 
            // m_HttpUploadPackageUnits_Label
            // 
            this.m_HttpUploadPackageUnits_Label.AutoSize = true;
            this.m_HttpUploadPackageUnits_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HttpUploadPackageUnits_Label.Location = new System.Drawing.Point(306, 194);
            this.m_HttpUploadPackageUnits_Label.Margin = new System.Windows.Forms.Padding(5, 5, 15, 5);
            this.m_HttpUploadPackageUnits_Label.Name = "m_HttpUploadPackageUnits_Label";
            this.m_HttpUploadPackageUnits_Label.Size = new System.Drawing.Size(223, 23);
            this.m_HttpUploadPackageUnits_Label.TabIndex = 10;
            this.m_HttpUploadPackageUnits_Label.Text = "KB";
            this.m_HttpUploadPackageUnits_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_HttpUploadPackage_NumericUpDown
            // 
            this.m_HttpUploadPackage_NumericUpDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HttpUploadPackage_NumericUpDown.Location = new System.Drawing.Point(196, 194);
            this.m_HttpUploadPackage_NumericUpDown.Margin = new System.Windows.Forms.Padding(15, 5, 5, 5);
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
            this.m_HttpUploadPackage_NumericUpDown.Size = new System.Drawing.Size(100, 23);
            this.m_HttpUploadPackage_NumericUpDown.TabIndex = 9;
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
            this.m_HttpUploadPackage_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HttpUploadPackage_Label.Location = new System.Drawing.Point(15, 194);
            this.m_HttpUploadPackage_Label.Margin = new System.Windows.Forms.Padding(15, 5, 15, 5);
            this.m_HttpUploadPackage_Label.Name = "m_HttpUploadPackage_Label";
            this.m_HttpUploadPackage_Label.Size = new System.Drawing.Size(151, 23);
            this.m_HttpUploadPackage_Label.TabIndex = 8;
            this.m_HttpUploadPackage_Label.Text = "Test speed by uploading";
            this.m_HttpUploadPackage_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_HttpUploadScript_TextBox
            // 
            this.m_Http_TableLayoutPanel.SetColumnSpan(this.m_HttpUploadScript_TextBox, 3);
            this.m_HttpUploadScript_TextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HttpUploadScript_TextBox.Location = new System.Drawing.Point(15, 151);
            this.m_HttpUploadScript_TextBox.Margin = new System.Windows.Forms.Padding(15, 5, 15, 15);
            this.m_HttpUploadScript_TextBox.MaxLength = 256;
            this.m_HttpUploadScript_TextBox.Name = "m_HttpUploadScript_TextBox";
            this.m_HttpUploadScript_TextBox.Size = new System.Drawing.Size(514, 23);
            this.m_HttpUploadScript_TextBox.TabIndex = 7;
            this.m_HttpUploadScript_TextBox.Text = AppSettings.Default.HttpsUploadTestUri?.ToString();
            this.m_HttpUploadScript_TextBox.TextChanged += new System.EventHandler(this.HttpUploadScript_TextBox_TextChanged);
            // 
            // m_HttpUploadScript_Label
            // 
            this.m_HttpUploadScript_Label.AutoSize = true;
            this.m_Http_TableLayoutPanel.SetColumnSpan(this.m_HttpUploadScript_Label, 3);
            this.m_HttpUploadScript_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HttpUploadScript_Label.Location = new System.Drawing.Point(15, 126);
            this.m_HttpUploadScript_Label.Margin = new System.Windows.Forms.Padding(15, 25, 15, 5);
            this.m_HttpUploadScript_Label.Name = "m_HttpUploadScript_Label";
            this.m_HttpUploadScript_Label.Size = new System.Drawing.Size(514, 15);
            this.m_HttpUploadScript_Label.TabIndex = 6;
            this.m_HttpUploadScript_Label.Text = "Upload speed test PHP script (URL):";
            // 
            // m_HttpDownloadPackageUnits_Label
            // 
            this.m_HttpDownloadPackageUnits_Label.AutoSize = true;
            this.m_HttpDownloadPackageUnits_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HttpDownloadPackageUnits_Label.Location = new System.Drawing.Point(306, 73);
            this.m_HttpDownloadPackageUnits_Label.Margin = new System.Windows.Forms.Padding(5, 5, 15, 5);
            this.m_HttpDownloadPackageUnits_Label.Name = "m_HttpDownloadPackageUnits_Label";
            this.m_HttpDownloadPackageUnits_Label.Size = new System.Drawing.Size(223, 23);
            this.m_HttpDownloadPackageUnits_Label.TabIndex = 5;
            this.m_HttpDownloadPackageUnits_Label.Text = "KB";
            this.m_HttpDownloadPackageUnits_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_HttpDownloadPackage_NumericUpDown
            // 
            this.m_HttpDownloadPackage_NumericUpDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HttpDownloadPackage_NumericUpDown.Location = new System.Drawing.Point(196, 73);
            this.m_HttpDownloadPackage_NumericUpDown.Margin = new System.Windows.Forms.Padding(15, 5, 5, 5);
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
            this.m_HttpDownloadPackage_NumericUpDown.Size = new System.Drawing.Size(100, 23);
            this.m_HttpDownloadPackage_NumericUpDown.TabIndex = 4;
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
            this.m_HttpDownloadPackage_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HttpDownloadPackage_Label.Location = new System.Drawing.Point(15, 73);
            this.m_HttpDownloadPackage_Label.Margin = new System.Windows.Forms.Padding(15, 5, 15, 5);
            this.m_HttpDownloadPackage_Label.Name = "m_HttpDownloadPackage_Label";
            this.m_HttpDownloadPackage_Label.Size = new System.Drawing.Size(151, 23);
            this.m_HttpDownloadPackage_Label.TabIndex = 3;
            this.m_HttpDownloadPackage_Label.Text = "Test speed by downloading";
            this.m_HttpDownloadPackage_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_HttpDownloadScript_TextBox
            // 
            this.m_Http_TableLayoutPanel.SetColumnSpan(this.m_HttpDownloadScript_TextBox, 3);
            this.m_HttpDownloadScript_TextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HttpDownloadScript_TextBox.Location = new System.Drawing.Point(15, 30);
            this.m_HttpDownloadScript_TextBox.Margin = new System.Windows.Forms.Padding(15, 5, 15, 15);
            this.m_HttpDownloadScript_TextBox.MaxLength = 256;
            this.m_HttpDownloadScript_TextBox.Name = "m_HttpDownloadScript_TextBox";
            this.m_HttpDownloadScript_TextBox.Size = new System.Drawing.Size(514, 23);
            this.m_HttpDownloadScript_TextBox.TabIndex = 2;
            this.m_HttpDownloadScript_TextBox.Text = AppSettings.Default.HttpsDownloadTestUri?.ToString();
            this.m_HttpDownloadScript_TextBox.TextChanged += new System.EventHandler(this.HttpDownloadScript_TextBox_TextChanged);
            // 
            // m_HttpDownloadScript_Label
            // 
            this.m_HttpDownloadScript_Label.AutoSize = true;
            this.m_Http_TableLayoutPanel.SetColumnSpan(this.m_HttpDownloadScript_Label, 3);
            this.m_HttpDownloadScript_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HttpDownloadScript_Label.Location = new System.Drawing.Point(15, 5);
            this.m_HttpDownloadScript_Label.Margin = new System.Windows.Forms.Padding(15, 5, 15, 5);
            this.m_HttpDownloadScript_Label.Name = "m_HttpDownloadScript_Label";
            this.m_HttpDownloadScript_Label.Size = new System.Drawing.Size(514, 15);
            this.m_HttpDownloadScript_Label.TabIndex = 1;
            this.m_HttpDownloadScript_Label.Text = "Download speed test PHP script (URL):";
            // 
            // ActiveScanTabControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ForeColor = System.Drawing.Color.Black;
            this.MinimumSize = new System.Drawing.Size(450, 350);
            this.Name = "ActiveScanTabControl";
            this.Padding = new System.Windows.Forms.Padding(20);
            this.Size = new System.Drawing.Size(600, 350);
            this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_InnerLayout_TableLayoutPanel.PerformLayout();
            this.m_Http_GroupBox.ResumeLayout(false);
            this.m_Http_GroupBox.PerformLayout();
            this.m_Http_TableLayoutPanel.ResumeLayout(false);
            this.m_Http_TableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_HttpUploadPackage_NumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_HttpDownloadPackage_NumericUpDown)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel m_InnerLayout_TableLayoutPanel;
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
        private Controls.Button m_Reset_Button;
        private System.Windows.Forms.GroupBox m_Http_GroupBox;
        private System.Windows.Forms.TableLayoutPanel m_Http_TableLayoutPanel;
    }
}
