namespace LorlaTo.Survey
{
  partial class DoubleTrackBarUserControl
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TableLayoutPanel m_InnerLayout_TableLayoutPanel;
    private LorlaTo.Controls.Label m_MinValue_Label;
    private LorlaTo.Controls.TrackBar m_MinValue_TrackBar;
    private LorlaTo.Controls.Label m_MaxValue_Label;
    private LorlaTo.Controls.TrackBar m_MaxValue_TrackBar;

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.m_InnerLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.m_MaxValue_TrackBar = new LorlaTo.Controls.TrackBar();
      this.m_MinValue_Label = new LorlaTo.Controls.Label();
      this.m_MinValue_TrackBar = new LorlaTo.Controls.TrackBar();
      this.m_MaxValue_Label = new LorlaTo.Controls.Label();
      this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_MaxValue_TrackBar)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_MinValue_TrackBar)).BeginInit();
      this.SuspendLayout();
      // 
      // m_InnerLayout_TableLayoutPanel
      // 
      this.m_InnerLayout_TableLayoutPanel.CausesValidation = false;
      this.m_InnerLayout_TableLayoutPanel.ColumnCount = 1;
      this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_MaxValue_TrackBar, 0, 3);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_MinValue_Label, 0, 0);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_MinValue_TrackBar, 0, 1);
      this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_MaxValue_Label, 0, 2);
      this.m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
      this.m_InnerLayout_TableLayoutPanel.RowCount = 5;
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(350, 130);
      this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;
      // 
      // m_MaxValue_TrackBar
      // 
      this.m_MaxValue_TrackBar.AutoSize = false;
      this.m_MaxValue_TrackBar.CausesValidation = false;
      this.m_MaxValue_TrackBar.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_MaxValue_TrackBar.LargeChange = 1;
      this.m_MaxValue_TrackBar.Location = new System.Drawing.Point(0, 80);
      this.m_MaxValue_TrackBar.Margin = new System.Windows.Forms.Padding(0);
      this.m_MaxValue_TrackBar.Maximum = 100;
      this.m_MaxValue_TrackBar.Name = "m_MaxValue_TrackBar";
      this.m_MaxValue_TrackBar.Size = new System.Drawing.Size(350, 40);
      this.m_MaxValue_TrackBar.TabIndex = 3;
      this.m_MaxValue_TrackBar.TickFrequency = 50;
      this.m_MaxValue_TrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
      this.m_MaxValue_TrackBar.Value = 100;
      this.m_MaxValue_TrackBar.ValueFixed += new System.EventHandler(this.MaxTrackBar_ValueFixed);
      this.m_MaxValue_TrackBar.ValueChanged += new System.EventHandler(this.MaxTrackBar_ValueChanged);
      this.m_MaxValue_TrackBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TrackBar_MouseUp);
      // 
      // m_MinValue_Label
      // 
      this.m_MinValue_Label.AutoSize = true;
      this.m_MinValue_Label.CausesValidation = false;
      this.m_MinValue_Label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_MinValue_Label.Location = new System.Drawing.Point(2, 5);
      this.m_MinValue_Label.Margin = new System.Windows.Forms.Padding(2, 5, 2, 0);
      this.m_MinValue_Label.Name = "m_MinValue_Label";
      this.m_MinValue_Label.Size = new System.Drawing.Size(346, 15);
      this.m_MinValue_Label.TabIndex = 0;
      this.m_MinValue_Label.Text = "_MINIMUM_LABEL_PATTERN_";
      // 
      // m_MinValue_TrackBar
      // 
      this.m_MinValue_TrackBar.AutoSize = false;
      this.m_MinValue_TrackBar.CausesValidation = false;
      this.m_MinValue_TrackBar.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_MinValue_TrackBar.LargeChange = 1;
      this.m_MinValue_TrackBar.Location = new System.Drawing.Point(0, 20);
      this.m_MinValue_TrackBar.Margin = new System.Windows.Forms.Padding(0);
      this.m_MinValue_TrackBar.Maximum = 100;
      this.m_MinValue_TrackBar.Name = "m_MinValue_TrackBar";
      this.m_MinValue_TrackBar.Size = new System.Drawing.Size(350, 40);
      this.m_MinValue_TrackBar.TabIndex = 1;
      this.m_MinValue_TrackBar.TickFrequency = 50;
      this.m_MinValue_TrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
      this.m_MinValue_TrackBar.ValueFixed += new System.EventHandler(this.MinTrackBar_ValueFixed);
      this.m_MinValue_TrackBar.ValueChanged += new System.EventHandler(this.MinTrackBar_ValueChanged);
      this.m_MinValue_TrackBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TrackBar_MouseUp);
      // 
      // m_MaxValue_Label
      // 
      this.m_MaxValue_Label.AutoSize = true;
      this.m_MaxValue_Label.CausesValidation = false;
      this.m_MaxValue_Label.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_MaxValue_Label.Location = new System.Drawing.Point(2, 65);
      this.m_MaxValue_Label.Margin = new System.Windows.Forms.Padding(2, 5, 2, 0);
      this.m_MaxValue_Label.Name = "m_MaxValue_Label";
      this.m_MaxValue_Label.Size = new System.Drawing.Size(346, 15);
      this.m_MaxValue_Label.TabIndex = 2;
      this.m_MaxValue_Label.Text = "_MAXIMUM_LABEL_PATTERN_";
      // 
      // DoubleTrackBarUserControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.White;
      this.CausesValidation = false;
      this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
      this.Font = new System.Drawing.Font("Segoe UI", 9F);
      this.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
      this.MinimumSize = new System.Drawing.Size(350, 130);
      this.Name = "DoubleTrackBarUserControl";
      this.Size = new System.Drawing.Size(350, 130);
      this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
      this.m_InnerLayout_TableLayoutPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_MaxValue_TrackBar)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_MinValue_TrackBar)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
