namespace LorlaTo.Preferences
{
    partial class SurveyTabControl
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
			this.m_AutosaveTimeSpan_Label = new LorlaTo.Controls.Label();
			this.m_AutosaveTimeSpan_ComboBox = new System.Windows.Forms.ComboBox();
			this.m_ScanCount_Label = new LorlaTo.Controls.Label();
			this.m_ScanCount_TrackBar = new LorlaTo.Controls.TrackBar();
			this.m_ScanCountValue_Label = new LorlaTo.Controls.Label();
			this.m_SamplePointMarker_Label = new LorlaTo.Controls.Label();
			this.m_SamplePointMarker_ComboBox = new System.Windows.Forms.ComboBox();
			this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_ScanCount_TrackBar)).BeginInit();
			this.SuspendLayout();
			// 
			// m_InnerLayout_TableLayoutPanel
			// 
			this.m_InnerLayout_TableLayoutPanel.ColumnCount = 2;
			this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_AutosaveTimeSpan_Label, 0, 0);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_AutosaveTimeSpan_ComboBox, 0, 1);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_ScanCount_Label, 0, 2);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_ScanCount_TrackBar, 0, 3);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_ScanCountValue_Label, 1, 3);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_SamplePointMarker_Label, 0, 4);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_SamplePointMarker_ComboBox, 0, 5);
			this.m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(20, 20);
			this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
			this.m_InnerLayout_TableLayoutPanel.RowCount = 7;
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(560, 230);
			this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;
			// 
			// m_AutosaveTimeSpan_Label
			// 
			this.m_AutosaveTimeSpan_Label.AutoSize = true;
			this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_AutosaveTimeSpan_Label, 2);
			this.m_AutosaveTimeSpan_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_AutosaveTimeSpan_Label.Location = new System.Drawing.Point(5, 5);
			this.m_AutosaveTimeSpan_Label.Margin = new System.Windows.Forms.Padding(5);
			this.m_AutosaveTimeSpan_Label.Name = "m_AutosaveTimeSpan_Label";
			this.m_AutosaveTimeSpan_Label.Size = new System.Drawing.Size(550, 15);
			this.m_AutosaveTimeSpan_Label.TabIndex = 0;
			this.m_AutosaveTimeSpan_Label.Text = "Autosave the survey project:";
			// 
			// m_AutosaveTimeSpan_ComboBox
			// 
			this.m_AutosaveTimeSpan_ComboBox.BackColor = System.Drawing.Color.White;
			this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_AutosaveTimeSpan_ComboBox, 2);
			this.m_AutosaveTimeSpan_ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_AutosaveTimeSpan_ComboBox.ForeColor = System.Drawing.Color.Black;
			this.m_AutosaveTimeSpan_ComboBox.FormattingEnabled = true;
			this.m_AutosaveTimeSpan_ComboBox.Items.AddRange(new object[] {
            "No",
            "Every minute",
            "Every 5 minutes",
            "Every 30 minutes"});
			this.m_AutosaveTimeSpan_ComboBox.Location = new System.Drawing.Point(5, 30);
			this.m_AutosaveTimeSpan_ComboBox.Margin = new System.Windows.Forms.Padding(5);
			this.m_AutosaveTimeSpan_ComboBox.Name = "m_AutosaveTimeSpan_ComboBox";
			this.m_AutosaveTimeSpan_ComboBox.Size = new System.Drawing.Size(300, 23);
			this.m_AutosaveTimeSpan_ComboBox.TabIndex = 1;
			this.m_AutosaveTimeSpan_ComboBox.SelectedIndexChanged += new System.EventHandler(this.AutosaveTimeSpan_ComboBox_SelectedIndexChanged);
			// 
			// m_ScanCount_Label
			// 
			this.m_ScanCount_Label.AutoSize = true;
			this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_ScanCount_Label, 2);
			this.m_ScanCount_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ScanCount_Label.Location = new System.Drawing.Point(5, 73);
			this.m_ScanCount_Label.Margin = new System.Windows.Forms.Padding(5, 15, 5, 5);
			this.m_ScanCount_Label.Name = "m_ScanCount_Label";
			this.m_ScanCount_Label.Size = new System.Drawing.Size(550, 15);
			this.m_ScanCount_Label.TabIndex = 2;
			this.m_ScanCount_Label.Text = "# of scan count:";
			// 
			// m_ScanCount_TrackBar
			// 
			this.m_ScanCount_TrackBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ScanCount_TrackBar.LargeChange = 1;
			this.m_ScanCount_TrackBar.Location = new System.Drawing.Point(5, 98);
			this.m_ScanCount_TrackBar.Margin = new System.Windows.Forms.Padding(5, 5, 5, 3);
			this.m_ScanCount_TrackBar.Maximum = 5;
			this.m_ScanCount_TrackBar.Minimum = 1;
			this.m_ScanCount_TrackBar.Name = "m_ScanCount_TrackBar";
			this.m_ScanCount_TrackBar.Size = new System.Drawing.Size(150, 45);
			this.m_ScanCount_TrackBar.TabIndex = 3;
			this.m_ScanCount_TrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.m_ScanCount_TrackBar.Value = 3;
			this.m_ScanCount_TrackBar.ValueFixed += new System.EventHandler(this.ScanCount_TrackBar_ValueFixed);
			this.m_ScanCount_TrackBar.ValueChanged += new System.EventHandler(this.ScanCount_TrackBar_ValueChanged);
			// 
			// m_ScanCountValue_Label
			// 
			this.m_ScanCountValue_Label.AutoSize = true;
			this.m_ScanCountValue_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ScanCountValue_Label.Location = new System.Drawing.Point(165, 96);
			this.m_ScanCountValue_Label.Margin = new System.Windows.Forms.Padding(5, 3, 5, 5);
			this.m_ScanCountValue_Label.Name = "m_ScanCountValue_Label";
			this.m_ScanCountValue_Label.Size = new System.Drawing.Size(390, 45);
			this.m_ScanCountValue_Label.TabIndex = 4;
			this.m_ScanCountValue_Label.Text = "3";
			this.m_ScanCountValue_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_SamplePointMarker_Label
			// 
			this.m_SamplePointMarker_Label.AutoSize = true;
			this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_SamplePointMarker_Label, 2);
			this.m_SamplePointMarker_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_SamplePointMarker_Label.Location = new System.Drawing.Point(5, 161);
			this.m_SamplePointMarker_Label.Margin = new System.Windows.Forms.Padding(5, 15, 5, 5);
			this.m_SamplePointMarker_Label.Name = "m_SamplePointMarker_Label";
			this.m_SamplePointMarker_Label.Size = new System.Drawing.Size(550, 15);
			this.m_SamplePointMarker_Label.TabIndex = 5;
			this.m_SamplePointMarker_Label.Text = "Sample point marker:";
			// 
			// m_SamplePointMarker_ComboBox
			// 
			this.m_SamplePointMarker_ComboBox.BackColor = System.Drawing.Color.White;
			this.m_SamplePointMarker_ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_SamplePointMarker_ComboBox.ForeColor = System.Drawing.Color.Black;
			this.m_SamplePointMarker_ComboBox.FormattingEnabled = true;
			this.m_SamplePointMarker_ComboBox.Location = new System.Drawing.Point(5, 186);
			this.m_SamplePointMarker_ComboBox.Margin = new System.Windows.Forms.Padding(5);
			this.m_SamplePointMarker_ComboBox.Name = "m_SamplePointMarker_ComboBox";
			this.m_SamplePointMarker_ComboBox.Size = new System.Drawing.Size(150, 23);
			this.m_SamplePointMarker_ComboBox.TabIndex = 6;
			this.m_SamplePointMarker_ComboBox.SelectedIndexChanged += new System.EventHandler(this.SamplePointMarker_ComboBox_SelectedIndexChanged);
			// 
			// SurveyTabControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96, 96);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.ForeColor = System.Drawing.Color.Black;
			this.MinimumSize = new System.Drawing.Size(400, 270);
			this.Name = "SurveyTabControl";
			this.Padding = new System.Windows.Forms.Padding(20);
			this.Size = new System.Drawing.Size(600, 270);
			this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
			this.m_InnerLayout_TableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_ScanCount_TrackBar)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion

		private System.Windows.Forms.TableLayoutPanel m_InnerLayout_TableLayoutPanel;
		private LorlaTo.Controls.Label m_AutosaveTimeSpan_Label;
		private System.Windows.Forms.ComboBox m_AutosaveTimeSpan_ComboBox;
		private LorlaTo.Controls.Label m_ScanCount_Label;
		private LorlaTo.Controls.TrackBar m_ScanCount_TrackBar;
		private LorlaTo.Controls.Label m_ScanCountValue_Label;
		private LorlaTo.Controls.Label m_SamplePointMarker_Label;
		private System.Windows.Forms.ComboBox m_SamplePointMarker_ComboBox;
    }
}
