namespace LorlaTo.Survey
{
	partial class SingleTrackBarUserControl
	{
		private System.ComponentModel.IContainer components;
		private LorlaTo.Controls.TrackBar m_Value_TrackBar;
		private LorlaTo.Controls.Label m_Value_Label;
		private System.Windows.Forms.TableLayoutPanel m_InnerLayout_TableLayoutPanel;

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.m_Value_Label = new LorlaTo.Controls.Label();
			this.m_InnerLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_Value_TrackBar = new LorlaTo.Controls.TrackBar();
			this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_Value_TrackBar)).BeginInit();
			this.SuspendLayout();
			// 
			// m_Value_Label
			// 
			this.m_Value_Label.AutoSize = true;
			this.m_Value_Label.CausesValidation = false;
			this.m_Value_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Value_Label.Location = new System.Drawing.Point(2, 5);
			this.m_Value_Label.Margin = new System.Windows.Forms.Padding(2, 5, 2, 0);
			this.m_Value_Label.Name = "m_Value_Label";
			this.m_Value_Label.Size = new System.Drawing.Size(346, 15);
			this.m_Value_Label.TabIndex = 0;
			this.m_Value_Label.Text = "_VALUE_LABEL_PATTERN_";
			// 
			// m_InnerLayout_TableLayoutPanel
			// 
			this.m_InnerLayout_TableLayoutPanel.CausesValidation = false;
			this.m_InnerLayout_TableLayoutPanel.ColumnCount = 1;
			this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Value_TrackBar, 0, 1);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Value_Label, 0, 0);
			this.m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
			this.m_InnerLayout_TableLayoutPanel.RowCount = 3;
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(350, 70);
			this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;
			// 
			// m_Value_TrackBar
			// 
			this.m_Value_TrackBar.AutoSize = false;
			this.m_Value_TrackBar.CausesValidation = false;
			this.m_Value_TrackBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Value_TrackBar.LargeChange = 1;
			this.m_Value_TrackBar.Location = new System.Drawing.Point(0, 20);
			this.m_Value_TrackBar.Margin = new System.Windows.Forms.Padding(0);
			this.m_Value_TrackBar.Maximum = 100;
			this.m_Value_TrackBar.Name = "m_Value_TrackBar";
			this.m_Value_TrackBar.Size = new System.Drawing.Size(350, 40);
			this.m_Value_TrackBar.TabIndex = 1;
			this.m_Value_TrackBar.TickFrequency = 50;
			this.m_Value_TrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.m_Value_TrackBar.ValueFixed += new System.EventHandler(this.ValueTrackBar_ValueFixed);
			this.m_Value_TrackBar.ValueChanged += new System.EventHandler(this.ValueTrackBar_ValueChanged);
			this.m_Value_TrackBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ValueTrackBar_MouseUp);
			// 
			// SingleTrackBarUserControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.CausesValidation = false;
			this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
			this.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
			this.MinimumSize = new System.Drawing.Size(350, 70);
			this.Name = "SingleTrackBarUserControl";
			this.Size = new System.Drawing.Size(350, 70);
			this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
			this.m_InnerLayout_TableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_Value_TrackBar)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
