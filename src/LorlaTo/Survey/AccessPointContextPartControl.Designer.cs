namespace LorlaTo.Survey
{
  partial class AccessPointContextPartControl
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
      this.m_AliasValue_Label = new LorlaTo.Controls.Label();
      this.m_AliasKey_Label = new LorlaTo.Controls.Label();
      this.m_SsidValue_Label = new LorlaTo.Controls.Label();
      this.m_BssidValue_Label = new LorlaTo.Controls.Label();
      this.m_ChannelValue_Label = new LorlaTo.Controls.Label();
      this.m_SecurityValue_Label = new LorlaTo.Controls.Label();
      this.m_PhyModeValue_Label = new LorlaTo.Controls.Label();
      this.m_VendorValue_Label = new LorlaTo.Controls.Label();
      this.m_SsidKey_Label = new LorlaTo.Controls.Label();
      this.m_BssidKey_Label = new LorlaTo.Controls.Label();
      this.m_ChannelKey_Label = new LorlaTo.Controls.Label();
      this.m_SecurityKey_Label = new LorlaTo.Controls.Label();
      this.m_PhyModeKey_Label = new LorlaTo.Controls.Label();
      this.m_ManualPositionEnabled_Label = new LorlaTo.Controls.Label();
      this.m_VendorKey_Label = new LorlaTo.Controls.Label();
      this.m_ManualPosition_CheckBox = new System.Windows.Forms.CheckBox();
      this.m_ShowInList_Button = new LorlaTo.Visual.Controls.ImageButton();
      this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_InnerLayout_TableLayoutPanel
      // 
      this.m_InnerLayout_TableLayoutPanel.AutoSize = true;
      this.m_InnerLayout_TableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.m_InnerLayout_TableLayoutPanel.ColumnCount = 3;
      this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_AliasValue_Label, 1, 2);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_AliasKey_Label, 0, 2);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_SsidValue_Label, 1, 1);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_BssidValue_Label, 1, 0);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_ChannelValue_Label, 1, 4);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_SecurityValue_Label, 1, 6);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_PhyModeValue_Label, 1, 5);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_VendorValue_Label, 1, 3);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_SsidKey_Label, 0, 1);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_BssidKey_Label, 0, 0);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_ChannelKey_Label, 0, 4);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_SecurityKey_Label, 0, 6);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_PhyModeKey_Label, 0, 5);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_ManualPositionEnabled_Label, 2, 8);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_VendorKey_Label, 0, 3);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_ManualPosition_CheckBox, 0, 8);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_ShowInList_Button, 0, 9);
      this.m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
      this.m_InnerLayout_TableLayoutPanel.RowCount = 11;
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(240, 190);
      this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;
      // 
      // m_AliasValue_Label
      // 
      this.m_AliasValue_Label.AutoEllipsis = true;
      this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_AliasValue_Label, 2);
      this.m_AliasValue_Label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_AliasValue_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 7F);
      this.m_AliasValue_Label.Location = new System.Drawing.Point(99, 34);
      this.m_AliasValue_Label.Margin = new System.Windows.Forms.Padding(2, 2, 5, 2);
      this.m_AliasValue_Label.Name = "m_AliasValue_Label";
      this.m_AliasValue_Label.Size = new System.Drawing.Size(136, 12);
      this.m_AliasValue_Label.TabIndex = 18;
      this.m_AliasValue_Label.Text = "-";
      this.m_AliasValue_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_AliasKey_Label
      // 
      this.m_AliasKey_Label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_AliasKey_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 7F);
      this.m_AliasKey_Label.Location = new System.Drawing.Point(5, 34);
      this.m_AliasKey_Label.Margin = new System.Windows.Forms.Padding(5, 2, 2, 2);
      this.m_AliasKey_Label.Name = "m_AliasKey_Label";
      this.m_AliasKey_Label.Size = new System.Drawing.Size(90, 12);
      this.m_AliasKey_Label.TabIndex = 17;
      this.m_AliasKey_Label.Text = "Alias:";
      this.m_AliasKey_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_SsidValue_Label
      // 
      this.m_SsidValue_Label.AutoEllipsis = true;
      this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_SsidValue_Label, 2);
      this.m_SsidValue_Label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_SsidValue_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 7F);
      this.m_SsidValue_Label.Location = new System.Drawing.Point(99, 18);
      this.m_SsidValue_Label.Margin = new System.Windows.Forms.Padding(2, 2, 5, 2);
      this.m_SsidValue_Label.Name = "m_SsidValue_Label";
      this.m_SsidValue_Label.Size = new System.Drawing.Size(136, 12);
      this.m_SsidValue_Label.TabIndex = 16;
      this.m_SsidValue_Label.Text = "-";
      this.m_SsidValue_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_BssidValue_Label
      // 
      this.m_BssidValue_Label.AutoEllipsis = true;
      this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_BssidValue_Label, 2);
      this.m_BssidValue_Label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_BssidValue_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 7F);
      this.m_BssidValue_Label.Location = new System.Drawing.Point(99, 2);
      this.m_BssidValue_Label.Margin = new System.Windows.Forms.Padding(2, 2, 5, 2);
      this.m_BssidValue_Label.Name = "m_BssidValue_Label";
      this.m_BssidValue_Label.Size = new System.Drawing.Size(136, 12);
      this.m_BssidValue_Label.TabIndex = 15;
      this.m_BssidValue_Label.Text = "-";
      this.m_BssidValue_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_ChannelValue_Label
      // 
      this.m_ChannelValue_Label.AutoEllipsis = true;
      this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_ChannelValue_Label, 2);
      this.m_ChannelValue_Label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_ChannelValue_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 7F);
      this.m_ChannelValue_Label.Location = new System.Drawing.Point(99, 66);
      this.m_ChannelValue_Label.Margin = new System.Windows.Forms.Padding(2, 2, 5, 2);
      this.m_ChannelValue_Label.Name = "m_ChannelValue_Label";
      this.m_ChannelValue_Label.Size = new System.Drawing.Size(136, 12);
      this.m_ChannelValue_Label.TabIndex = 14;
      this.m_ChannelValue_Label.Text = "-";
      this.m_ChannelValue_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_SecurityValue_Label
      // 
      this.m_SecurityValue_Label.AutoEllipsis = true;
      this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_SecurityValue_Label, 2);
      this.m_SecurityValue_Label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_SecurityValue_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 7F);
      this.m_SecurityValue_Label.Location = new System.Drawing.Point(99, 98);
      this.m_SecurityValue_Label.Margin = new System.Windows.Forms.Padding(2, 2, 5, 2);
      this.m_SecurityValue_Label.Name = "m_SecurityValue_Label";
      this.m_SecurityValue_Label.Size = new System.Drawing.Size(136, 12);
      this.m_SecurityValue_Label.TabIndex = 13;
      this.m_SecurityValue_Label.Text = "-";
      this.m_SecurityValue_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_PhyModeValue_Label
      // 
      this.m_PhyModeValue_Label.AutoEllipsis = true;
      this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_PhyModeValue_Label, 2);
      this.m_PhyModeValue_Label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_PhyModeValue_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 7F);
      this.m_PhyModeValue_Label.Location = new System.Drawing.Point(99, 82);
      this.m_PhyModeValue_Label.Margin = new System.Windows.Forms.Padding(2, 2, 5, 2);
      this.m_PhyModeValue_Label.Name = "m_PhyModeValue_Label";
      this.m_PhyModeValue_Label.Size = new System.Drawing.Size(136, 12);
      this.m_PhyModeValue_Label.TabIndex = 12;
      this.m_PhyModeValue_Label.Text = "-";
      this.m_PhyModeValue_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_VendorValue_Label
      // 
      this.m_VendorValue_Label.AutoEllipsis = true;
      this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_VendorValue_Label, 2);
      this.m_VendorValue_Label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_VendorValue_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 7F);
      this.m_VendorValue_Label.Location = new System.Drawing.Point(99, 50);
      this.m_VendorValue_Label.Margin = new System.Windows.Forms.Padding(2, 2, 5, 2);
      this.m_VendorValue_Label.Name = "m_VendorValue_Label";
      this.m_VendorValue_Label.Size = new System.Drawing.Size(136, 12);
      this.m_VendorValue_Label.TabIndex = 11;
      this.m_VendorValue_Label.Text = "-";
      this.m_VendorValue_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_SsidKey_Label
      // 
      this.m_SsidKey_Label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_SsidKey_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 7F);
      this.m_SsidKey_Label.Location = new System.Drawing.Point(5, 18);
      this.m_SsidKey_Label.Margin = new System.Windows.Forms.Padding(5, 2, 2, 2);
      this.m_SsidKey_Label.Name = "m_SsidKey_Label";
      this.m_SsidKey_Label.Size = new System.Drawing.Size(90, 12);
      this.m_SsidKey_Label.TabIndex = 10;
      this.m_SsidKey_Label.Text = "SSID:";
      this.m_SsidKey_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_BssidKey_Label
      // 
      this.m_BssidKey_Label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_BssidKey_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 7F);
      this.m_BssidKey_Label.Location = new System.Drawing.Point(5, 2);
      this.m_BssidKey_Label.Margin = new System.Windows.Forms.Padding(5, 2, 2, 2);
      this.m_BssidKey_Label.Name = "m_BssidKey_Label";
      this.m_BssidKey_Label.Size = new System.Drawing.Size(90, 12);
      this.m_BssidKey_Label.TabIndex = 9;
      this.m_BssidKey_Label.Text = "BSSID:";
      this.m_BssidKey_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_ChannelKey_Label
      // 
      this.m_ChannelKey_Label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_ChannelKey_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 7F);
      this.m_ChannelKey_Label.Location = new System.Drawing.Point(5, 66);
      this.m_ChannelKey_Label.Margin = new System.Windows.Forms.Padding(5, 2, 2, 2);
      this.m_ChannelKey_Label.Name = "m_ChannelKey_Label";
      this.m_ChannelKey_Label.Size = new System.Drawing.Size(90, 12);
      this.m_ChannelKey_Label.TabIndex = 8;
      this.m_ChannelKey_Label.Text = "Channel:";
      this.m_ChannelKey_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_SecurityKey_Label
      // 
      this.m_SecurityKey_Label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_SecurityKey_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 7F);
      this.m_SecurityKey_Label.Location = new System.Drawing.Point(5, 98);
      this.m_SecurityKey_Label.Margin = new System.Windows.Forms.Padding(5, 2, 2, 2);
      this.m_SecurityKey_Label.Name = "m_SecurityKey_Label";
      this.m_SecurityKey_Label.Size = new System.Drawing.Size(90, 12);
      this.m_SecurityKey_Label.TabIndex = 7;
      this.m_SecurityKey_Label.Text = "Security mode:";
      this.m_SecurityKey_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_PhyModeKey_Label
      // 
      this.m_PhyModeKey_Label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_PhyModeKey_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 7F);
      this.m_PhyModeKey_Label.Location = new System.Drawing.Point(5, 82);
      this.m_PhyModeKey_Label.Margin = new System.Windows.Forms.Padding(5, 2, 2, 2);
      this.m_PhyModeKey_Label.Name = "m_PhyModeKey_Label";
      this.m_PhyModeKey_Label.Size = new System.Drawing.Size(90, 12);
      this.m_PhyModeKey_Label.TabIndex = 6;
      this.m_PhyModeKey_Label.Text = "PHY mode:";
      this.m_PhyModeKey_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_ManualPositionEnabled_Label
      // 
      this.m_ManualPositionEnabled_Label.AutoSize = true;
      this.m_ManualPositionEnabled_Label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_ManualPositionEnabled_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 7F);
      this.m_ManualPositionEnabled_Label.Location = new System.Drawing.Point(158, 130);
      this.m_ManualPositionEnabled_Label.Margin = new System.Windows.Forms.Padding(5, 8, 5, 5);
      this.m_ManualPositionEnabled_Label.Name = "m_ManualPositionEnabled_Label";
      this.m_ManualPositionEnabled_Label.Size = new System.Drawing.Size(77, 16);
      this.m_ManualPositionEnabled_Label.TabIndex = 4;
      this.m_ManualPositionEnabled_Label.Text = "(drag AP now...)";
      this.m_ManualPositionEnabled_Label.Visible = false;
      // 
      // m_VendorKey_Label
      // 
      this.m_VendorKey_Label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_VendorKey_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 7F);
      this.m_VendorKey_Label.Location = new System.Drawing.Point(5, 50);
      this.m_VendorKey_Label.Margin = new System.Windows.Forms.Padding(5, 2, 2, 2);
      this.m_VendorKey_Label.Name = "m_VendorKey_Label";
      this.m_VendorKey_Label.Size = new System.Drawing.Size(90, 12);
      this.m_VendorKey_Label.TabIndex = 5;
      this.m_VendorKey_Label.Text = "Vendor:";
      this.m_VendorKey_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_ManualPosition_CheckBox
      // 
      this.m_ManualPosition_CheckBox.AutoSize = true;
      this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_ManualPosition_CheckBox, 2);
      this.m_ManualPosition_CheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_ManualPosition_CheckBox.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
      this.m_ManualPosition_CheckBox.Location = new System.Drawing.Point(5, 127);
      this.m_ManualPosition_CheckBox.Margin = new System.Windows.Forms.Padding(5);
      this.m_ManualPosition_CheckBox.Name = "m_ManualPosition_CheckBox";
      this.m_ManualPosition_CheckBox.Size = new System.Drawing.Size(143, 19);
      this.m_ManualPosition_CheckBox.TabIndex = 3;
      this.m_ManualPosition_CheckBox.Text = "Position manually";
      this.m_ManualPosition_CheckBox.UseVisualStyleBackColor = true;
      this.m_ManualPosition_CheckBox.CheckedChanged += new System.EventHandler(this.ManualPosition_CheckBox_CheckedChanged);
      // 
      // m_ShowInList_Button
      // 
      this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_ShowInList_Button, 3);
      this.m_ShowInList_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
      this.m_ShowInList_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
      this.m_ShowInList_Button.Location = new System.Drawing.Point(5, 156);
      this.m_ShowInList_Button.Margin = new System.Windows.Forms.Padding(5);
      this.m_ShowInList_Button.Name = "m_ShowInList_Button";
      this.m_ShowInList_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
      this.m_ShowInList_Button.Size = new System.Drawing.Size(70, 22);
      this.m_ShowInList_Button.TabIndex = 2;
      this.m_ShowInList_Button.Text = "Show";
      this.m_ShowInList_Button.Click += new System.EventHandler(this.ShowInList_Button_Click);
      // 
      // AccessPointContextPartControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
      this.ForeColor = System.Drawing.Color.Black;
      this.Name = "AccessPointContextPartControl";
      this.Size = new System.Drawing.Size(240, 190);
      this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
      this.m_InnerLayout_TableLayoutPanel.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel m_InnerLayout_TableLayoutPanel;
    private LorlaTo.Visual.Controls.ImageButton m_ShowInList_Button;
    private System.Windows.Forms.CheckBox m_ManualPosition_CheckBox;
    private LorlaTo.Controls.Label m_ManualPositionEnabled_Label;
    private LorlaTo.Controls.Label m_SsidValue_Label;
    private LorlaTo.Controls.Label m_BssidValue_Label;
    private LorlaTo.Controls.Label m_ChannelValue_Label;
    private LorlaTo.Controls.Label m_SecurityValue_Label;
    private LorlaTo.Controls.Label m_PhyModeValue_Label;
    private LorlaTo.Controls.Label m_VendorValue_Label;
    private LorlaTo.Controls.Label m_SsidKey_Label;
    private LorlaTo.Controls.Label m_BssidKey_Label;
    private LorlaTo.Controls.Label m_ChannelKey_Label;
    private LorlaTo.Controls.Label m_SecurityKey_Label;
    private LorlaTo.Controls.Label m_PhyModeKey_Label;
    private LorlaTo.Controls.Label m_VendorKey_Label;
    private LorlaTo.Controls.Label m_AliasValue_Label;
    private LorlaTo.Controls.Label m_AliasKey_Label;
  }
}
