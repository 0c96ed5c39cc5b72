using LorlaTo.Controls;

namespace LorlaTo.Preferences
{
    partial class HeatmapTabControl
    {
        /// <summary> 
        /// Приватная переменная-конструктор элементов формы (не обязательна для понимания)
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
			this.m_InnerLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_VisualizationType_ComboBox = new System.Windows.Forms.ComboBox();
			this.m_VisualizationType_Label = new LorlaTo.Controls.Label();
			this.m_Reset_Button = new LorlaTo.Controls.Button();
			this.m_Common_GroupBox = new System.Windows.Forms.GroupBox();
			this.m_Common_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_AccessPointsDetection_Label = new LorlaTo.Controls.Label();
			this.m_AccessPointsDetectionValue_Label = new LorlaTo.Controls.Label();
			this.m_AccessPointsDetection_TrackBar = new LorlaTo.Controls.TrackBar();
			this.m_Visualization_GroupBox = new System.Windows.Forms.GroupBox();
			this.m_Visualization_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_FirstParam_Label = new LorlaTo.Controls.Label();
			this.m_FirstParamValue_Label = new LorlaTo.Controls.Label();
			this.m_SecondParam_TrackBar = new LorlaTo.Controls.TrackBar();
			this.m_SecondParamValue_Label = new LorlaTo.Controls.Label();
			this.m_FirstParam_TrackBar = new LorlaTo.Controls.TrackBar();
			this.m_SecondParam_Label = new LorlaTo.Controls.Label();
			this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
			this.m_Common_GroupBox.SuspendLayout();
			this.m_Common_TableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_AccessPointsDetection_TrackBar)).BeginInit();
			this.m_Visualization_GroupBox.SuspendLayout();
			this.m_Visualization_TableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_SecondParam_TrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_FirstParam_TrackBar)).BeginInit();
			this.SuspendLayout();
			// 
			// m_InnerLayout_TableLayoutPanel
			// 
			this.m_InnerLayout_TableLayoutPanel.ColumnCount = 1;
			this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_VisualizationType_ComboBox, 0, 2);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_VisualizationType_Label, 0, 1);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Reset_Button, 0, 5);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Common_GroupBox, 0, 0);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Visualization_GroupBox, 0, 3);
			this.m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(20, 20);
			this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
			this.m_InnerLayout_TableLayoutPanel.RowCount = 6;
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(560, 440);
			this.m_InnerLayout_TableLayoutPanel.TabIndex = 2;
			// 
			// m_VisualizationType_ComboBox
			// 
			this.m_VisualizationType_ComboBox.BackColor = System.Drawing.Color.White;
			this.m_VisualizationType_ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_VisualizationType_ComboBox.ForeColor = System.Drawing.Color.Black;
			this.m_VisualizationType_ComboBox.FormattingEnabled = true;
			this.m_VisualizationType_ComboBox.Items.AddRange(new object[] {
            "Signal level",
            "Signal-to-interference ratio",
            "Quantity of access points",
            "Frequency band coverage",
            "Phy mode coverage",
            "Download speed",
            "Upload speed",
            "Wireless transmit rate"});
			this.m_VisualizationType_ComboBox.Location = new System.Drawing.Point(5, 140);
			this.m_VisualizationType_ComboBox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 15);
			this.m_VisualizationType_ComboBox.Name = "m_VisualizationType_ComboBox";
			this.m_VisualizationType_ComboBox.Size = new System.Drawing.Size(300, 23);
			this.m_VisualizationType_ComboBox.TabIndex = 2;
			this.m_VisualizationType_ComboBox.SelectedIndexChanged += new System.EventHandler(this.VisualizationType_ComboBox_SelectedIndexChanged);
			// 
			// m_VisualizationType_Label
			// 
			this.m_VisualizationType_Label.AutoSize = true;
			this.m_VisualizationType_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_VisualizationType_Label.Location = new System.Drawing.Point(5, 115);
			this.m_VisualizationType_Label.Margin = new System.Windows.Forms.Padding(5, 15, 5, 5);
			this.m_VisualizationType_Label.Name = "m_VisualizationType_Label";
			this.m_VisualizationType_Label.Size = new System.Drawing.Size(550, 15);
			this.m_VisualizationType_Label.TabIndex = 1;
			this.m_VisualizationType_Label.Text = "Heatmap settings for:";
			// 
			// m_Reset_Button
			// 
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
			this.m_Reset_Button.Location = new System.Drawing.Point(5, 412);
			this.m_Reset_Button.Margin = new System.Windows.Forms.Padding(5);
			this.m_Reset_Button.Menu = null;
			this.m_Reset_Button.Name = "m_Reset_Button";
			this.m_Reset_Button.PictureTextSpace = 2;
			this.m_Reset_Button.Size = new System.Drawing.Size(240, 23);
			this.m_Reset_Button.TabIndex = 4;
			this.m_Reset_Button.Text = "Reset all heatmap defaults settings";
			this.m_Reset_Button.Click += new System.EventHandler(this.Reset_Button_Click);
			// 
			// m_Common_GroupBox
			// 
			this.m_Common_GroupBox.AutoSize = true;
			this.m_Common_GroupBox.Controls.Add(this.m_Common_TableLayoutPanel);
			this.m_Common_GroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Common_GroupBox.Location = new System.Drawing.Point(0, 0);
			this.m_Common_GroupBox.Margin = new System.Windows.Forms.Padding(0);
			this.m_Common_GroupBox.Name = "m_Common_GroupBox";
			this.m_Common_GroupBox.Size = new System.Drawing.Size(560, 100);
			this.m_Common_GroupBox.TabIndex = 0;
			this.m_Common_GroupBox.TabStop = false;
			this.m_Common_GroupBox.Text = "Common settings";
			// 
			// m_Common_TableLayoutPanel
			// 
			this.m_Common_TableLayoutPanel.AutoSize = true;
			this.m_Common_TableLayoutPanel.ColumnCount = 2;
			this.m_Common_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_Common_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_Common_TableLayoutPanel.Controls.Add(this.m_AccessPointsDetection_Label, 0, 0);
			this.m_Common_TableLayoutPanel.Controls.Add(this.m_AccessPointsDetectionValue_Label, 1, 1);
			this.m_Common_TableLayoutPanel.Controls.Add(this.m_AccessPointsDetection_TrackBar, 0, 1);
			this.m_Common_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Common_TableLayoutPanel.Location = new System.Drawing.Point(3, 19);
			this.m_Common_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.m_Common_TableLayoutPanel.Name = "m_Common_TableLayoutPanel";
			this.m_Common_TableLayoutPanel.RowCount = 2;
			this.m_Common_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_Common_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_Common_TableLayoutPanel.Size = new System.Drawing.Size(554, 78);
			this.m_Common_TableLayoutPanel.TabIndex = 0;
			// 
			// m_AccessPointsDetection_Label
			// 
			this.m_AccessPointsDetection_Label.AutoSize = true;
			this.m_Common_TableLayoutPanel.SetColumnSpan(this.m_AccessPointsDetection_Label, 2);
			this.m_AccessPointsDetection_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_AccessPointsDetection_Label.Location = new System.Drawing.Point(15, 5);
			this.m_AccessPointsDetection_Label.Margin = new System.Windows.Forms.Padding(15, 5, 15, 5);
			this.m_AccessPointsDetection_Label.Name = "m_AccessPointsDetection_Label";
			this.m_AccessPointsDetection_Label.Size = new System.Drawing.Size(524, 15);
			this.m_AccessPointsDetection_Label.TabIndex = 0;
			this.m_AccessPointsDetection_Label.Text = "AP detection proximity:";
			// 
			// m_AccessPointsDetectionValue_Label
			// 
			this.m_AccessPointsDetectionValue_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_AccessPointsDetectionValue_Label.Location = new System.Drawing.Point(439, 28);
			this.m_AccessPointsDetectionValue_Label.Margin = new System.Windows.Forms.Padding(5, 3, 15, 5);
			this.m_AccessPointsDetectionValue_Label.Name = "m_AccessPointsDetectionValue_Label";
			this.m_AccessPointsDetectionValue_Label.Size = new System.Drawing.Size(100, 45);
			this.m_AccessPointsDetectionValue_Label.TabIndex = 2;
			this.m_AccessPointsDetectionValue_Label.Text = "0 dBm";
			this.m_AccessPointsDetectionValue_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_AccessPointsDetection_TrackBar
			// 
			this.m_AccessPointsDetection_TrackBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_AccessPointsDetection_TrackBar.Location = new System.Drawing.Point(15, 30);
			this.m_AccessPointsDetection_TrackBar.Margin = new System.Windows.Forms.Padding(15, 5, 5, 3);
			this.m_AccessPointsDetection_TrackBar.Maximum = 100;
			this.m_AccessPointsDetection_TrackBar.Name = "m_AccessPointsDetection_TrackBar";
			this.m_AccessPointsDetection_TrackBar.Size = new System.Drawing.Size(414, 45);
			this.m_AccessPointsDetection_TrackBar.TabIndex = 1;
			this.m_AccessPointsDetection_TrackBar.TickFrequency = 25;
			this.m_AccessPointsDetection_TrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.m_AccessPointsDetection_TrackBar.ValueFixed += new System.EventHandler(this.AccessPointsDetection_TrackBar_ValueFixed);
			this.m_AccessPointsDetection_TrackBar.ValueChanged += new System.EventHandler(this.AccessPointsDetection_TrackBar_ValueChanged);
			// 
			// m_Visualization_GroupBox
			// 
			this.m_Visualization_GroupBox.AutoSize = true;
			this.m_Visualization_GroupBox.Controls.Add(this.m_Visualization_TableLayoutPanel);
			this.m_Visualization_GroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Visualization_GroupBox.Location = new System.Drawing.Point(3, 181);
			this.m_Visualization_GroupBox.Name = "m_Visualization_GroupBox";
			this.m_Visualization_GroupBox.Size = new System.Drawing.Size(554, 178);
			this.m_Visualization_GroupBox.TabIndex = 3;
			this.m_Visualization_GroupBox.TabStop = false;
			this.m_Visualization_GroupBox.Text = "Heatmap settings";
			// 
			// m_Visualization_TableLayoutPanel
			// 
			this.m_Visualization_TableLayoutPanel.AutoSize = true;
			this.m_Visualization_TableLayoutPanel.ColumnCount = 2;
			this.m_Visualization_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_Visualization_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_Visualization_TableLayoutPanel.Controls.Add(this.m_FirstParam_Label, 0, 0);
			this.m_Visualization_TableLayoutPanel.Controls.Add(this.m_FirstParamValue_Label, 1, 1);
			this.m_Visualization_TableLayoutPanel.Controls.Add(this.m_SecondParam_TrackBar, 0, 3);
			this.m_Visualization_TableLayoutPanel.Controls.Add(this.m_SecondParamValue_Label, 1, 3);
			this.m_Visualization_TableLayoutPanel.Controls.Add(this.m_FirstParam_TrackBar, 0, 1);
			this.m_Visualization_TableLayoutPanel.Controls.Add(this.m_SecondParam_Label, 0, 2);
			this.m_Visualization_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Visualization_TableLayoutPanel.Location = new System.Drawing.Point(3, 19);
			this.m_Visualization_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.m_Visualization_TableLayoutPanel.Name = "m_Visualization_TableLayoutPanel";
			this.m_Visualization_TableLayoutPanel.RowCount = 4;
			this.m_Visualization_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_Visualization_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_Visualization_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_Visualization_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_Visualization_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.m_Visualization_TableLayoutPanel.Size = new System.Drawing.Size(548, 156);
			this.m_Visualization_TableLayoutPanel.TabIndex = 0;
			// 
			// m_FirstParam_Label
			// 
			this.m_FirstParam_Label.AutoSize = true;
			this.m_Visualization_TableLayoutPanel.SetColumnSpan(this.m_FirstParam_Label, 2);
			this.m_FirstParam_Label.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_FirstParam_Label.Location = new System.Drawing.Point(15, 5);
			this.m_FirstParam_Label.Margin = new System.Windows.Forms.Padding(15, 5, 15, 5);
			this.m_FirstParam_Label.Name = "m_FirstParam_Label";
			this.m_FirstParam_Label.Size = new System.Drawing.Size(518, 15);
			this.m_FirstParam_Label.TabIndex = 0;
			this.m_FirstParam_Label.Text = "Min:";
			// 
			// m_FirstParamValue_Label
			// 
			this.m_FirstParamValue_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_FirstParamValue_Label.Location = new System.Drawing.Point(433, 28);
			this.m_FirstParamValue_Label.Margin = new System.Windows.Forms.Padding(5, 3, 15, 5);
			this.m_FirstParamValue_Label.Name = "m_FirstParamValue_Label";
			this.m_FirstParamValue_Label.Size = new System.Drawing.Size(100, 45);
			this.m_FirstParamValue_Label.TabIndex = 2;
			this.m_FirstParamValue_Label.Text = "0 dBm";
			this.m_FirstParamValue_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_SecondParam_TrackBar
			// 
			this.m_SecondParam_TrackBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_SecondParam_TrackBar.Location = new System.Drawing.Point(15, 108);
			this.m_SecondParam_TrackBar.Margin = new System.Windows.Forms.Padding(15, 5, 5, 3);
			this.m_SecondParam_TrackBar.Maximum = 100;
			this.m_SecondParam_TrackBar.Name = "m_SecondParam_TrackBar";
			this.m_SecondParam_TrackBar.Size = new System.Drawing.Size(408, 45);
			this.m_SecondParam_TrackBar.TabIndex = 4;
			this.m_SecondParam_TrackBar.TickFrequency = 25;
			this.m_SecondParam_TrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.m_SecondParam_TrackBar.Value = 100;
			this.m_SecondParam_TrackBar.ValueFixed += new System.EventHandler(this.SecondParam_TrackBar_ValueFixed);
			this.m_SecondParam_TrackBar.ValueChanged += new System.EventHandler(this.SecondParam_TrackBar_ValueChanged);
			// 
			// m_SecondParamValue_Label
			// 
			this.m_SecondParamValue_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_SecondParamValue_Label.Location = new System.Drawing.Point(433, 106);
			this.m_SecondParamValue_Label.Margin = new System.Windows.Forms.Padding(5, 3, 15, 5);
			this.m_SecondParamValue_Label.Name = "m_SecondParamValue_Label";
			this.m_SecondParamValue_Label.Size = new System.Drawing.Size(100, 45);
			this.m_SecondParamValue_Label.TabIndex = 5;
			this.m_SecondParamValue_Label.Text = "0 dBm";
			this.m_SecondParamValue_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_FirstParam_TrackBar
			// 
			this.m_FirstParam_TrackBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_FirstParam_TrackBar.Location = new System.Drawing.Point(15, 30);
			this.m_FirstParam_TrackBar.Margin = new System.Windows.Forms.Padding(15, 5, 5, 3);
			this.m_FirstParam_TrackBar.Maximum = 100;
			this.m_FirstParam_TrackBar.Name = "m_FirstParam_TrackBar";
			this.m_FirstParam_TrackBar.Size = new System.Drawing.Size(408, 45);
			this.m_FirstParam_TrackBar.TabIndex = 1;
			this.m_FirstParam_TrackBar.TickFrequency = 25;
			this.m_FirstParam_TrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.m_FirstParam_TrackBar.ValueFixed += new System.EventHandler(this.FirstParam_TrackBar_ValueFixed);
			this.m_FirstParam_TrackBar.ValueChanged += new System.EventHandler(this.FirstParam_TrackBar_ValueChanged);
			// 
			// m_SecondParam_Label
			// 
			this.m_SecondParam_Label.AutoSize = true;
			this.m_Visualization_TableLayoutPanel.SetColumnSpan(this.m_SecondParam_Label, 2);
			this.m_SecondParam_Label.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_SecondParam_Label.Location = new System.Drawing.Point(15, 83);
			this.m_SecondParam_Label.Margin = new System.Windows.Forms.Padding(15, 5, 15, 5);
			this.m_SecondParam_Label.Name = "m_SecondParam_Label";
			this.m_SecondParam_Label.Size = new System.Drawing.Size(518, 15);
			this.m_SecondParam_Label.TabIndex = 3;
			this.m_SecondParam_Label.Text = "Max:";
			// 
			// HeatmapTabControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.ForeColor = System.Drawing.Color.Black;
			this.MinimumSize = new System.Drawing.Size(400, 480);
			this.Name = "HeatmapTabControl";
			this.Padding = new System.Windows.Forms.Padding(20);
			this.Size = new System.Drawing.Size(600, 480);
			this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
			this.m_InnerLayout_TableLayoutPanel.PerformLayout();
			this.m_Common_GroupBox.ResumeLayout(false);
			this.m_Common_GroupBox.PerformLayout();
			this.m_Common_TableLayoutPanel.ResumeLayout(false);
			this.m_Common_TableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_AccessPointsDetection_TrackBar)).EndInit();
			this.m_Visualization_GroupBox.ResumeLayout(false);
			this.m_Visualization_GroupBox.PerformLayout();
			this.m_Visualization_TableLayoutPanel.ResumeLayout(false);
			this.m_Visualization_TableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_SecondParam_TrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_FirstParam_TrackBar)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel m_InnerLayout_TableLayoutPanel;
        private Label m_AccessPointsDetection_Label;
        private System.Windows.Forms.ComboBox m_VisualizationType_ComboBox;
        private TrackBar m_AccessPointsDetection_TrackBar;
        private Label m_AccessPointsDetectionValue_Label;
        private Label m_VisualizationType_Label;
        private Label m_FirstParam_Label;
        private TrackBar m_FirstParam_TrackBar;
        private Label m_SecondParam_Label;
        private TrackBar m_SecondParam_TrackBar;
        private Button m_Reset_Button;
        private Label m_FirstParamValue_Label;
        private Label m_SecondParamValue_Label;
        private System.Windows.Forms.GroupBox m_Common_GroupBox;
        private System.Windows.Forms.TableLayoutPanel m_Common_TableLayoutPanel;
        private System.Windows.Forms.GroupBox m_Visualization_GroupBox;
        private System.Windows.Forms.TableLayoutPanel m_Visualization_TableLayoutPanel;
    }
}
