using System.ComponentModel;
using System.Windows.Forms;
using LorlaTo.Visual.Controls;

namespace LorlaTo.Visual.Dialogs
{
	partial class OfflineRequestMessageForm
	{

		private IContainer components;
		private TableLayoutPanel m_InnerLayout_TableLayoutPanel;
		private FlowLayoutPanel m_MessageLayout_FlowLayoutPanel;
		private FlowLayoutPanel m_RightBottomButtons_FlowLayoutPanel;
		private ImageBox m_Icon_ImageBox;
		private ImageButton m_CancelCmd_ImageButton;
		private ImageButton m_LoadCmd_ImageButton;
		private ImageButton m_SaveCmd_ImageButton;
		private LorlaTo.Controls.Separator m_BottomLayout_Separator;
		private LorlaTo.Controls.Label m_TopText_Label;
		private ImageButton m_VisitSiteCmd_ImageButton;
		private LorlaTo.Controls.Label m_BottomText_Label;
		private FlowLayoutPanel m_IconLayout_FlowLayoutPanel;

		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.m_InnerLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_MessageLayout_FlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.m_TopText_Label = new LorlaTo.Controls.Label();
			this.m_VisitSiteCmd_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
			this.m_BottomText_Label = new LorlaTo.Controls.Label();
			this.m_RightBottomButtons_FlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.m_LoadCmd_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
			this.m_SaveCmd_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
			this.m_CancelCmd_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
			this.m_BottomLayout_Separator = new LorlaTo.Controls.Separator();
			this.m_IconLayout_FlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.m_Icon_ImageBox = new LorlaTo.Visual.Controls.ImageBox();
			this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
			this.m_MessageLayout_FlowLayoutPanel.SuspendLayout();
			this.m_RightBottomButtons_FlowLayoutPanel.SuspendLayout();
			this.m_IconLayout_FlowLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			//
			//m_InnerLayout_TableLayoutPanel
			//
			this.m_InnerLayout_TableLayoutPanel.ColumnCount = 2;
			this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_MessageLayout_FlowLayoutPanel, 1, 1);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_RightBottomButtons_FlowLayoutPanel, 0, 4);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_BottomLayout_Separator, 0, 3);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_IconLayout_FlowLayoutPanel, 0, 1);
			this.m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.m_InnerLayout_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
			this.m_InnerLayout_TableLayoutPanel.RowCount = 5;
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50.0f));
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50.0f));
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20.0f));
			this.m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(664, 301);
			this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;
			//
			//m_MessageLayout_FlowLayoutPanel
			//
			this.m_MessageLayout_FlowLayoutPanel.AutoSize = true;
			this.m_MessageLayout_FlowLayoutPanel.Controls.Add(this.m_TopText_Label);
			this.m_MessageLayout_FlowLayoutPanel.Controls.Add(this.m_VisitSiteCmd_ImageButton);
			this.m_MessageLayout_FlowLayoutPanel.Controls.Add(this.m_BottomText_Label);
			this.m_MessageLayout_FlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_MessageLayout_FlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.m_MessageLayout_FlowLayoutPanel.Location = new System.Drawing.Point(104, 86);
			this.m_MessageLayout_FlowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.m_MessageLayout_FlowLayoutPanel.Name = "m_MessageLayout_FlowLayoutPanel";
			this.m_MessageLayout_FlowLayoutPanel.Size = new System.Drawing.Size(560, 77);
			this.m_MessageLayout_FlowLayoutPanel.TabIndex = 1;
			//
			//m_TopText_Label
			//
			this.m_TopText_Label.AutoSize = true;
			this.m_TopText_Label.Location = new System.Drawing.Point(5, 5);
			this.m_TopText_Label.Margin = new System.Windows.Forms.Padding(5, 5, 25, 0);
			this.m_TopText_Label.Name = "m_TopText_Label";
			this.m_TopText_Label.Size = new System.Drawing.Size(94, 15);
			this.m_TopText_Label.TabIndex = 0;
			this.m_TopText_Label.Text = "_TOP_MESSAGE_";
			this.m_TopText_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//m_VisitSiteCmd_ImageButton
			//
			this.m_VisitSiteCmd_ImageButton.AutoSize = true;
			this.m_VisitSiteCmd_ImageButton.BackColor = System.Drawing.Color.Transparent;
			this.m_VisitSiteCmd_ImageButton.BackColor_Disabled = System.Drawing.Color.Transparent;
			this.m_VisitSiteCmd_ImageButton.BackColor_Focused = System.Drawing.Color.Transparent;
			this.m_VisitSiteCmd_ImageButton.BackColor_Hovered = System.Drawing.Color.Transparent;
			this.m_VisitSiteCmd_ImageButton.BackColor_Pressed = System.Drawing.Color.Transparent;
			this.m_VisitSiteCmd_ImageButton.BorderColor = System.Drawing.Color.Transparent;
			this.m_VisitSiteCmd_ImageButton.BorderColor_Disabled = System.Drawing.Color.Transparent;
			this.m_VisitSiteCmd_ImageButton.BorderColor_Focused = System.Drawing.Color.Transparent;
			this.m_VisitSiteCmd_ImageButton.BorderColor_Hovered = System.Drawing.Color.Transparent;
			this.m_VisitSiteCmd_ImageButton.BorderColor_Pressed = System.Drawing.Color.Transparent;
			this.m_VisitSiteCmd_ImageButton.Bordered = false;
			this.m_VisitSiteCmd_ImageButton.FocusCuesColor = System.Drawing.Color.FromArgb(60, 140, 255);
			this.m_VisitSiteCmd_ImageButton.Font = new System.Drawing.Font("Segoe UI", 9.0f);
			this.m_VisitSiteCmd_ImageButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9.0f, System.Drawing.FontStyle.Underline);
			this.m_VisitSiteCmd_ImageButton.ForeColor = System.Drawing.Color.FromArgb(60, 140, 255);
			this.m_VisitSiteCmd_ImageButton.ForeColor_Disabled = System.Drawing.Color.FromArgb(60, 60, 60);
			this.m_VisitSiteCmd_ImageButton.Location = new System.Drawing.Point(5, 20);
			this.m_VisitSiteCmd_ImageButton.Margin = new System.Windows.Forms.Padding(5, 0, 25, 15);
			this.m_VisitSiteCmd_ImageButton.Name = "m_VisitSiteCmd_ImageButton";
			this.m_VisitSiteCmd_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.m_VisitSiteCmd_ImageButton.Size = new System.Drawing.Size(34, 17);
			this.m_VisitSiteCmd_ImageButton.TabIndex = 1;
			this.m_VisitSiteCmd_ImageButton.Text = "_URI_";
			this.m_VisitSiteCmd_ImageButton.Click += VisitSiteCmd_ImageButton_Click;
			//
			//m_BottomText_Label
			//
			this.m_BottomText_Label.AutoSize = true;
			this.m_BottomText_Label.Location = new System.Drawing.Point(5, 57);
			this.m_BottomText_Label.Margin = new System.Windows.Forms.Padding(5, 5, 25, 5);
			this.m_BottomText_Label.Name = "m_BottomText_Label";
			this.m_BottomText_Label.Size = new System.Drawing.Size(119, 15);
			this.m_BottomText_Label.TabIndex = 2;
			this.m_BottomText_Label.Text = "_BOTTOM_MESSAGE_";
			this.m_BottomText_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//m_RightBottomButtons_FlowLayoutPanel
			//
			this.m_RightBottomButtons_FlowLayoutPanel.AutoSize = true;
			this.m_RightBottomButtons_FlowLayoutPanel.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
			this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_RightBottomButtons_FlowLayoutPanel, 2);
			this.m_RightBottomButtons_FlowLayoutPanel.Controls.Add(this.m_LoadCmd_ImageButton);
			this.m_RightBottomButtons_FlowLayoutPanel.Controls.Add(this.m_SaveCmd_ImageButton);
			this.m_RightBottomButtons_FlowLayoutPanel.Controls.Add(this.m_CancelCmd_ImageButton);
			this.m_RightBottomButtons_FlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_RightBottomButtons_FlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.m_RightBottomButtons_FlowLayoutPanel.Location = new System.Drawing.Point(0, 250);
			this.m_RightBottomButtons_FlowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.m_RightBottomButtons_FlowLayoutPanel.Name = "m_RightBottomButtons_FlowLayoutPanel";
			this.m_RightBottomButtons_FlowLayoutPanel.Size = new System.Drawing.Size(664, 51);
			this.m_RightBottomButtons_FlowLayoutPanel.TabIndex = 0;
			//
			//m_LoadCmd_ImageButton
			//
			this.m_LoadCmd_ImageButton.AutoSize = true;
			this.m_LoadCmd_ImageButton.Font = new System.Drawing.Font("Segoe UI", 9.0f);
			this.m_LoadCmd_ImageButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9.0f);
			this.m_LoadCmd_ImageButton.Location = new System.Drawing.Point(564, 10);
			this.m_LoadCmd_ImageButton.Margin = new System.Windows.Forms.Padding(5, 10, 10, 10);
			this.m_LoadCmd_ImageButton.MinimumSize = new System.Drawing.Size(90, 30);
			this.m_LoadCmd_ImageButton.Name = "m_LoadCmd_ImageButton";
			this.m_LoadCmd_ImageButton.Padding = new System.Windows.Forms.Padding(5);
			this.m_LoadCmd_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.m_LoadCmd_ImageButton.Size = new System.Drawing.Size(90, 30);
			this.m_LoadCmd_ImageButton.TabIndex = 0;
			this.m_LoadCmd_ImageButton.Text = "_LOAD_";
			this.m_LoadCmd_ImageButton.Click += LoadCmd_ImageButton_Click;
			//
			//m_SaveCmd_ImageButton
			//
			this.m_SaveCmd_ImageButton.AutoSize = true;
			this.m_SaveCmd_ImageButton.Font = new System.Drawing.Font("Segoe UI", 9.0f);
			this.m_SaveCmd_ImageButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9.0f);
			this.m_SaveCmd_ImageButton.Location = new System.Drawing.Point(464, 10);
			this.m_SaveCmd_ImageButton.Margin = new System.Windows.Forms.Padding(5, 10, 5, 10);
			this.m_SaveCmd_ImageButton.MinimumSize = new System.Drawing.Size(90, 30);
			this.m_SaveCmd_ImageButton.Name = "m_SaveCmd_ImageButton";
			this.m_SaveCmd_ImageButton.Padding = new System.Windows.Forms.Padding(5);
			this.m_SaveCmd_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.m_SaveCmd_ImageButton.Size = new System.Drawing.Size(90, 30);
			this.m_SaveCmd_ImageButton.TabIndex = 1;
			this.m_SaveCmd_ImageButton.Text = "_SAVE_";
			this.m_SaveCmd_ImageButton.Click += SaveCmd_ImageButton_Click;
			//
			//m_CancelCmd_ImageButton
			//
			this.m_CancelCmd_ImageButton.AutoSize = true;
			this.m_CancelCmd_ImageButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_CancelCmd_ImageButton.Font = new System.Drawing.Font("Segoe UI", 9.0f);
			this.m_CancelCmd_ImageButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9.0f);
			this.m_CancelCmd_ImageButton.Location = new System.Drawing.Point(364, 10);
			this.m_CancelCmd_ImageButton.Margin = new System.Windows.Forms.Padding(10, 10, 5, 10);
			this.m_CancelCmd_ImageButton.MinimumSize = new System.Drawing.Size(90, 30);
			this.m_CancelCmd_ImageButton.Name = "m_CancelCmd_ImageButton";
			this.m_CancelCmd_ImageButton.Padding = new System.Windows.Forms.Padding(5);
			this.m_CancelCmd_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.m_CancelCmd_ImageButton.Size = new System.Drawing.Size(90, 30);
			this.m_CancelCmd_ImageButton.TabIndex = 2;
			this.m_CancelCmd_ImageButton.Text = "_CANCEL_";
			//
			//m_BottomLayout_Separator
			//
			this.m_InnerLayout_TableLayoutPanel.SetColumnSpan(this.m_BottomLayout_Separator, 2);
			this.m_BottomLayout_Separator.DashPattern = new float[] {
				3.0f,
				1.0f
			};
			this.m_BottomLayout_Separator.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_BottomLayout_Separator.Font = new System.Drawing.Font("Segoe UI Semibold", 9.0f);
			this.m_BottomLayout_Separator.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
			this.m_BottomLayout_Separator.Location = new System.Drawing.Point(0, 249);
			this.m_BottomLayout_Separator.Margin = new System.Windows.Forms.Padding(0);
			this.m_BottomLayout_Separator.Name = "m_BottomLayout_Separator";
			this.m_BottomLayout_Separator.Size = new System.Drawing.Size(664, 1);
			this.m_BottomLayout_Separator.TabIndex = 0;
			//
			//m_IconLayout_FlowLayoutPanel
			//
			this.m_IconLayout_FlowLayoutPanel.AutoSize = true;
			this.m_IconLayout_FlowLayoutPanel.Controls.Add(this.m_Icon_ImageBox);
			this.m_IconLayout_FlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_IconLayout_FlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.m_IconLayout_FlowLayoutPanel.Location = new System.Drawing.Point(0, 86);
			this.m_IconLayout_FlowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.m_IconLayout_FlowLayoutPanel.Name = "m_IconLayout_FlowLayoutPanel";
			this.m_IconLayout_FlowLayoutPanel.Size = new System.Drawing.Size(104, 77);
			this.m_IconLayout_FlowLayoutPanel.TabIndex = 2;
			//
			//m_Icon_ImageBox
			//
			this.m_Icon_ImageBox.Image.Variants.Add(new LorlaTo.Visual.Controls.ImageVariant() {
				Image = LorlaTo.Properties.Resources.Ms_Information_64x64
			});
			this.m_Icon_ImageBox.Image.Variants.Add(new LorlaTo.Visual.Controls.ImageVariant() {
				Image = LorlaTo.Properties.Resources.Ms_Information_80x80,
				ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125
			});
			this.m_Icon_ImageBox.Image.Variants.Add(new LorlaTo.Visual.Controls.ImageVariant() {
				Image = LorlaTo.Properties.Resources.Ms_Information_96x96,
				ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150
			});
			this.m_Icon_ImageBox.Image.Variants.Add(new LorlaTo.Visual.Controls.ImageVariant() {
				Image = LorlaTo.Properties.Resources.Ms_Information_128x128,
				ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200
			});
			this.m_Icon_ImageBox.Location = new System.Drawing.Point(30, 5);
			this.m_Icon_ImageBox.Margin = new System.Windows.Forms.Padding(30, 5, 10, 5);
			this.m_Icon_ImageBox.Name = "m_Icon_ImageBox";
			this.m_Icon_ImageBox.Size = new System.Drawing.Size(64, 64);
			this.m_Icon_ImageBox.TabIndex = 0;
			//
			//OfflineRequestMessageForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96.0f, 96.0f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = m_CancelCmd_ImageButton;
			this.ClientSize = new System.Drawing.Size(664, 301);
			this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Segoe UI", 9.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(204));
			this.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "OfflineRequestMessageForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "_CAPTION_";
			this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
			this.m_InnerLayout_TableLayoutPanel.PerformLayout();
			this.m_MessageLayout_FlowLayoutPanel.ResumeLayout(false);
			this.m_MessageLayout_FlowLayoutPanel.PerformLayout();
			this.m_RightBottomButtons_FlowLayoutPanel.ResumeLayout(false);
			this.m_RightBottomButtons_FlowLayoutPanel.PerformLayout();
			this.m_IconLayout_FlowLayoutPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
