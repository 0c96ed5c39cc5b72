/*
 * Asks whether a loaded map should be rotated and reports the choice only through DialogResult.
 * Cancel keeps the orientation, Yes is the clockwise button and OK is the counterclockwise button.
 * The constructor replaces the designer's English caption, message and cancel text with localized
 * strings.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LorlaTo.Localization;

namespace LorlaTo.Visual.Dialogs
{
	public class RotateQuestionForm : DialogForm
	{
		private IContainer components;

		private System.Windows.Forms.TableLayoutPanel InnerLayout;
		private System.Windows.Forms.FlowLayoutPanel CommandPanel;
		private LorlaTo.Controls.Separator CommandPanelSeparator;
		private LorlaTo.Visual.Controls.ImageButton CounterclockwiseBtn;
		private LorlaTo.Visual.Controls.ImageButton CancelBtn;
		private LorlaTo.Visual.Controls.ImageButton ClockwiseBtn;
		private System.Windows.Forms.Label MessageLabel;
		private LorlaTo.Visual.Controls.ImageBox m_Icon_ImageBox;

		public RotateQuestionForm()
		{
			this.InitializeComponent();
			this.Text = Lang.SRV_ROT_CAPT_NORMAL;
			this.MessageLabel.Text = Lang.SRV_ROT_QUESTION;
			this.CancelBtn.Text = Lang.SRV_ROT_BTN_KEEP_ORIENTATION;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			LorlaTo.Visual.Controls.ImageVariant imageVariant = new LorlaTo.Visual.Controls.ImageVariant();
			LorlaTo.Visual.Controls.ImageVariant imageVariant2 = new LorlaTo.Visual.Controls.ImageVariant();
			LorlaTo.Visual.Controls.ImageVariant imageVariant3 = new LorlaTo.Visual.Controls.ImageVariant();
			LorlaTo.Visual.Controls.ImageVariant imageVariant4 = new LorlaTo.Visual.Controls.ImageVariant();
			LorlaTo.Visual.Controls.ImageVariant imageVariant5 = new LorlaTo.Visual.Controls.ImageVariant();
			LorlaTo.Visual.Controls.ImageVariant imageVariant6 = new LorlaTo.Visual.Controls.ImageVariant();
			LorlaTo.Visual.Controls.ImageVariant imageVariant7 = new LorlaTo.Visual.Controls.ImageVariant();
			LorlaTo.Visual.Controls.ImageVariant imageVariant8 = new LorlaTo.Visual.Controls.ImageVariant();
			this.InnerLayout = new System.Windows.Forms.TableLayoutPanel();
			this.MessageLabel = new System.Windows.Forms.Label();
			this.CommandPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.CancelBtn = new LorlaTo.Visual.Controls.ImageButton();
			this.ClockwiseBtn = new LorlaTo.Visual.Controls.ImageButton();
			this.CounterclockwiseBtn = new LorlaTo.Visual.Controls.ImageButton();
			this.CommandPanelSeparator = new LorlaTo.Controls.Separator();
			this.m_Icon_ImageBox = new LorlaTo.Visual.Controls.ImageBox();
			this.InnerLayout.SuspendLayout();
			this.CommandPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// InnerLayout
			// 
			this.InnerLayout.ColumnCount = 2;
			this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.InnerLayout.Controls.Add(this.MessageLabel, 1, 0);
			this.InnerLayout.Controls.Add(this.CommandPanel, 0, 2);
			this.InnerLayout.Controls.Add(this.CommandPanelSeparator, 0, 1);
			this.InnerLayout.Controls.Add(this.m_Icon_ImageBox, 0, 0);
			this.InnerLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.InnerLayout.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.InnerLayout.Location = new System.Drawing.Point(0, 0);
			this.InnerLayout.Margin = new System.Windows.Forms.Padding(0);
			this.InnerLayout.Name = "InnerLayout";
			this.InnerLayout.RowCount = 3;
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.InnerLayout.Size = new System.Drawing.Size(622, 136);
			this.InnerLayout.TabIndex = 0;
			// 
			// MessageLabel
			// 
			this.MessageLabel.AutoEllipsis = true;
			this.MessageLabel.AutoSize = true;
			this.MessageLabel.CausesValidation = false;
			this.MessageLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MessageLabel.ForeColor = System.Drawing.Color.Black;
			this.MessageLabel.Location = new System.Drawing.Point(89, 15);
			this.MessageLabel.Margin = new System.Windows.Forms.Padding(5, 15, 35, 15);
			this.MessageLabel.MaximumSize = new System.Drawing.Size(500, 400);
			this.MessageLabel.Name = "MessageLabel";
			this.MessageLabel.Size = new System.Drawing.Size(498, 65);
			this.MessageLabel.TabIndex = 1;
			this.MessageLabel.Text = "It seem that the map you loaded is not correctly aligned. For optimized use of the" +
    " workspace we recommend using horizontal maps.";
			this.MessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CommandPanel
			// 
			this.CommandPanel.BackColor = System.Drawing.Color.WhiteSmoke;
			this.InnerLayout.SetColumnSpan(this.CommandPanel, 2);
			this.CommandPanel.Controls.Add(this.CancelBtn);
			this.CommandPanel.Controls.Add(this.ClockwiseBtn);
			this.CommandPanel.Controls.Add(this.CounterclockwiseBtn);
			this.CommandPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.CommandPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.CommandPanel.Location = new System.Drawing.Point(0, 96);
			this.CommandPanel.Margin = new System.Windows.Forms.Padding(0);
			this.CommandPanel.Name = "CommandPanel";
			this.CommandPanel.Size = new System.Drawing.Size(622, 40);
			this.CommandPanel.TabIndex = 0;
			this.CommandPanel.WrapContents = false;
			// 
			// CancelBtn
			// 
			this.CancelBtn.AutoSize = true;
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.CancelBtn.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
			this.CancelBtn.Location = new System.Drawing.Point(492, 5);
			this.CancelBtn.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
			this.CancelBtn.MinimumSize = new System.Drawing.Size(120, 30);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.CancelBtn.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.CancelBtn.Size = new System.Drawing.Size(125, 30);
			this.CancelBtn.TabIndex = 0;
			this.CancelBtn.Text = "Keep it, don\'t rotate";
			// 
			// ClockwiseBtn
			// 
			this.ClockwiseBtn.AutoSize = true;
			this.ClockwiseBtn.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.ClockwiseBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.ClockwiseBtn.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
			imageVariant.Image = LorlaTo.Properties.Resources.Btn_Rotate_Clockwise_16x18;
			imageVariant2.Image = LorlaTo.Properties.Resources.Btn_Rotate_Clockwise_32x36;
			imageVariant2.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
			this.ClockwiseBtn.Image.Variants.Add(imageVariant);
			this.ClockwiseBtn.Image.Variants.Add(imageVariant2);
			this.ClockwiseBtn.Location = new System.Drawing.Point(457, 5);
			this.ClockwiseBtn.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
			this.ClockwiseBtn.MinimumSize = new System.Drawing.Size(30, 30);
			this.ClockwiseBtn.Name = "ClockwiseBtn";
			this.ClockwiseBtn.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.ClockwiseBtn.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.ClockwiseBtn.Size = new System.Drawing.Size(30, 30);
			this.ClockwiseBtn.TabIndex = 1;
			this.ClockwiseBtn.Text = "";
			this.ClockwiseBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
			// 
			// CounterclockwiseBtn
			// 
			this.CounterclockwiseBtn.AutoSize = true;
			this.CounterclockwiseBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.CounterclockwiseBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.CounterclockwiseBtn.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
			imageVariant3.Image = LorlaTo.Properties.Resources.Btn_Rotate_Counterclockwise_16x18;
			imageVariant4.Image = LorlaTo.Properties.Resources.Btn_Rotate_Counterclockwise_32x36;
			imageVariant4.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
			this.CounterclockwiseBtn.Image.Variants.Add(imageVariant3);
			this.CounterclockwiseBtn.Image.Variants.Add(imageVariant4);
			this.CounterclockwiseBtn.Location = new System.Drawing.Point(422, 5);
			this.CounterclockwiseBtn.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
			this.CounterclockwiseBtn.MinimumSize = new System.Drawing.Size(30, 30);
			this.CounterclockwiseBtn.Name = "CounterclockwiseBtn";
			this.CounterclockwiseBtn.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.CounterclockwiseBtn.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.CounterclockwiseBtn.Size = new System.Drawing.Size(30, 30);
			this.CounterclockwiseBtn.TabIndex = 2;
			this.CounterclockwiseBtn.Text = "";
			this.CounterclockwiseBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
			// 
			// CommandPanelSeparator
			// 
			this.InnerLayout.SetColumnSpan(this.CommandPanelSeparator, 2);
			this.CommandPanelSeparator.DashPattern = new float[] {
        3F,
        1F};
			this.CommandPanelSeparator.Dock = System.Windows.Forms.DockStyle.Fill;
			this.CommandPanelSeparator.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
			this.CommandPanelSeparator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
			this.CommandPanelSeparator.Location = new System.Drawing.Point(0, 95);
			this.CommandPanelSeparator.Margin = new System.Windows.Forms.Padding(0);
			this.CommandPanelSeparator.MinimumSize = new System.Drawing.Size(1, 1);
			this.CommandPanelSeparator.Name = "CommandPanelSeparator";
			this.CommandPanelSeparator.Size = new System.Drawing.Size(622, 1);
			this.CommandPanelSeparator.TabIndex = 4;
			// 
			// m_Icon_ImageBox
			// 
			imageVariant5.Image = LorlaTo.Properties.Resources.Ms_Question_64x64;
			imageVariant6.Image = LorlaTo.Properties.Resources.Ms_Question_80x80;
			imageVariant6.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125;
			imageVariant7.Image = LorlaTo.Properties.Resources.Ms_Question_96x96;
			imageVariant7.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
			imageVariant8.Image = LorlaTo.Properties.Resources.Ms_Question_128x128;
			imageVariant8.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
			this.m_Icon_ImageBox.Image.Variants.Add(imageVariant5);
			this.m_Icon_ImageBox.Image.Variants.Add(imageVariant6);
			this.m_Icon_ImageBox.Image.Variants.Add(imageVariant7);
			this.m_Icon_ImageBox.Image.Variants.Add(imageVariant8);
			this.m_Icon_ImageBox.Location = new System.Drawing.Point(15, 15);
			this.m_Icon_ImageBox.Margin = new System.Windows.Forms.Padding(15, 15, 5, 15);
			this.m_Icon_ImageBox.Name = "m_Icon_ImageBox";
			this.m_Icon_ImageBox.Size = new System.Drawing.Size(64, 64);
			this.m_Icon_ImageBox.TabIndex = 5;
			// 
			// RotateQuestionForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.CancelBtn;
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(622, 136);
			this.Controls.Add(this.InnerLayout);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
			this.ForeColor = System.Drawing.Color.Black;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RotateQuestionForm";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Change orientation or keep it?";
			this.InnerLayout.ResumeLayout(false);
			this.InnerLayout.PerformLayout();
			this.CommandPanel.ResumeLayout(false);
			this.CommandPanel.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
