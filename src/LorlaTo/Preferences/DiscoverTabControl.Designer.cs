namespace LorlaTo.Preferences
{
  partial class DiscoverTabControl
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
      this.m_ScanTimeSpan_Label = new LorlaTo.Controls.Label();
      this.m_ScanTimeSpan_ComboBox = new System.Windows.Forms.ComboBox();
      this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_InnerLayout_TableLayoutPanel
      // 
      this.m_InnerLayout_TableLayoutPanel.ColumnCount = 1;
      this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_ScanTimeSpan_Label, 0, 0);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_ScanTimeSpan_ComboBox, 0, 1);
      this.m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(20, 20);
      this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
      this.m_InnerLayout_TableLayoutPanel.RowCount = 3;
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(560, 80);
      this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;
      // 
      // m_ScanTimeSpan_Label
      // 
      this.m_ScanTimeSpan_Label.AutoSize = true;
      this.m_ScanTimeSpan_Label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_ScanTimeSpan_Label.Location = new System.Drawing.Point(5, 5);
      this.m_ScanTimeSpan_Label.Margin = new System.Windows.Forms.Padding(5);
      this.m_ScanTimeSpan_Label.Name = "m_ScanTimeSpan_Label";
      this.m_ScanTimeSpan_Label.Size = new System.Drawing.Size(550, 15);
      this.m_ScanTimeSpan_Label.TabIndex = 0;
      this.m_ScanTimeSpan_Label.Text = "Wi-Fi scaning interval:";
      // 
      // m_ScanTimeSpan_ComboBox
      // 
      this.m_ScanTimeSpan_ComboBox.BackColor = System.Drawing.Color.White;
      this.m_ScanTimeSpan_ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_ScanTimeSpan_ComboBox.ForeColor = System.Drawing.Color.Black;
      this.m_ScanTimeSpan_ComboBox.FormattingEnabled = true;
      this.m_ScanTimeSpan_ComboBox.Items.AddRange(new object[] {
            "5 sec",
            "10 sec",
            "30 sec",
            "1 min"});
      this.m_ScanTimeSpan_ComboBox.Location = new System.Drawing.Point(5, 30);
      this.m_ScanTimeSpan_ComboBox.Margin = new System.Windows.Forms.Padding(5);
      this.m_ScanTimeSpan_ComboBox.Name = "m_ScanTimeSpan_ComboBox";
      this.m_ScanTimeSpan_ComboBox.Size = new System.Drawing.Size(300, 23);
      this.m_ScanTimeSpan_ComboBox.TabIndex = 1;
      this.m_ScanTimeSpan_ComboBox.SelectedIndexChanged += new System.EventHandler(this.ScanTimeSpan_ComboBox_SelectedIndexChanged);
      // 
      // DiscoverTabControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.ForeColor = System.Drawing.Color.Black;
      this.MinimumSize = new System.Drawing.Size(400, 120);
      this.Name = "DiscoverTabControl";
      this.Padding = new System.Windows.Forms.Padding(20);
      this.Size = new System.Drawing.Size(600, 120);
      this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
      this.m_InnerLayout_TableLayoutPanel.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel m_InnerLayout_TableLayoutPanel;
    private LorlaTo.Controls.Label m_ScanTimeSpan_Label;
    private System.Windows.Forms.ComboBox m_ScanTimeSpan_ComboBox;
  }
}
