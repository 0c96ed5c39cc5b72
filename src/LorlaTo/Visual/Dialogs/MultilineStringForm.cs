/*
 * Shows a modal dialog for editing a single multiline string. A caller sets the caption and label
 * through the two-argument constructor or the properties, can also set MaxLength and CanBeEmpty,
 * shows the form, and reads Value afterwards. OK and Cancel close the form with DialogResult.OK or
 * DialogResult.Cancel. The Validating handler keeps focus in the text box while it is empty,
 * unless CanBeEmpty is true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LorlaTo.Localization;

namespace LorlaTo.Visual.Dialogs
{
	public class MultilineStringForm : DialogForm
	{
		private bool m_CanBeEmpty;

		private IContainer components;

		private TableLayoutPanel InnerLayout;
		private LorlaTo.Controls.Separator BottomLayoutSeparator;
		private LorlaTo.Controls.Label HeaderLabel;
		private LorlaTo.Controls.TextBox ValueTextBox;
		private FlowLayoutPanel BottomLayout;
		private LorlaTo.Visual.Controls.ImageButton CancelBtn;
		private LorlaTo.Visual.Controls.ImageButton OkBtn;

		[Browsable(false)]
		public string Parameter
		{
			get
			{
				return HeaderLabel.Text;
			}
			set
			{
				// Blank input falls back to the localized default. Otherwise one colon is added,
				// so "Name" becomes "Name:" and "Name:" stays as it is.
				if (string.IsNullOrWhiteSpace(value))
					value = Lang.TB_DEFAULT_VALUE;
				else if (value.EndsWith(":") == false)
					value = value + ":";
				HeaderLabel.Text = value;
			}
		}
		[Browsable(false)]
		public string Value
		{
			get
			{
				return this.ValueTextBox.Text;
			}
			set
			{
				this.ValueTextBox.Text = value;
			}
		}
		[Browsable(false)]
		public bool CanBeEmpty
		{
			get
			{
				return this.m_CanBeEmpty;
			}
			set
			{
				this.m_CanBeEmpty = value;
			}
		}
		[Browsable(false)]
		public int MaxLength
		{
			get
			{
				return ValueTextBox.MaxLength;
			}
			set
			{
				ValueTextBox.MaxLength = value;
			}
		}
		public MultilineStringForm()
		{
			// Empty values are rejected until a caller sets CanBeEmpty.
			this.m_CanBeEmpty = false;
			this.InitializeComponent();

			// The localized captions replace the designer's literal button text.
			this.OkBtn.Text = Lang.TB_BTN_OK;
			this.CancelBtn.Text = Lang.TB_BTN_CANCEL;
		}
		public MultilineStringForm(string caption, string parameter) : this()
		{
			this.Text = caption;
			this.Parameter = parameter;
		}
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			this.ValueTextBox.Focus();
			// The caret goes to the end so typing continues after any preset Value.
			this.ValueTextBox.SelectionStart = this.ValueTextBox.Text.Length;
		}

		private void ValueTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only an exactly empty string is rejected; whitespace or newlines pass. Cancelling
			// the event keeps focus in the text box.
			if (((TextBox)sender).Text.Equals(string.Empty) && this.m_CanBeEmpty == false)
			{
				e.Cancel = true;
			}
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
			this.InnerLayout = new System.Windows.Forms.TableLayoutPanel();
			this.BottomLayoutSeparator = new LorlaTo.Controls.Separator();
			this.HeaderLabel = new LorlaTo.Controls.Label();
			this.ValueTextBox = new LorlaTo.Controls.TextBox();
			this.BottomLayout = new System.Windows.Forms.FlowLayoutPanel();
			this.CancelBtn = new LorlaTo.Visual.Controls.ImageButton();
			this.OkBtn = new LorlaTo.Visual.Controls.ImageButton();
			this.InnerLayout.SuspendLayout();
			this.BottomLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// InnerLayout
			// 
			this.InnerLayout.ColumnCount = 3;
			this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.InnerLayout.Controls.Add(this.BottomLayoutSeparator, 0, 4);
			this.InnerLayout.Controls.Add(this.HeaderLabel, 1, 1);
			this.InnerLayout.Controls.Add(this.ValueTextBox, 1, 2);
			this.InnerLayout.Controls.Add(this.BottomLayout, 0, 5);
			this.InnerLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.InnerLayout.Location = new System.Drawing.Point(0, 0);
			this.InnerLayout.Margin = new System.Windows.Forms.Padding(0);
			this.InnerLayout.Name = "InnerLayout";
			this.InnerLayout.RowCount = 6;
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.InnerLayout.Size = new System.Drawing.Size(484, 191);
			this.InnerLayout.TabIndex = 1;
			// 
			// BottomLayoutSeparator
			// 
			this.BottomLayoutSeparator.AutoSize = true;
			this.BottomLayoutSeparator.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.InnerLayout.SetColumnSpan(this.BottomLayoutSeparator, 3);
			this.BottomLayoutSeparator.DashPattern = new float[] {
        3F,
        1F};
			this.BottomLayoutSeparator.Dock = System.Windows.Forms.DockStyle.Fill;
			this.BottomLayoutSeparator.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
			this.BottomLayoutSeparator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
			this.BottomLayoutSeparator.Location = new System.Drawing.Point(0, 150);
			this.BottomLayoutSeparator.Margin = new System.Windows.Forms.Padding(0);
			this.BottomLayoutSeparator.MinimumSize = new System.Drawing.Size(1, 1);
			this.BottomLayoutSeparator.Name = "BottomLayoutSeparator";
			this.BottomLayoutSeparator.Size = new System.Drawing.Size(484, 1);
			this.BottomLayoutSeparator.TabIndex = 4;
			// 
			// HeaderLabel
			// 
			this.HeaderLabel.AutoSize = true;
			this.HeaderLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.HeaderLabel.Location = new System.Drawing.Point(17, 25);
			this.HeaderLabel.Margin = new System.Windows.Forms.Padding(5, 15, 5, 5);
			this.HeaderLabel.Name = "HeaderLabel";
			this.HeaderLabel.Size = new System.Drawing.Size(450, 15);
			this.HeaderLabel.TabIndex = 0;
			this.HeaderLabel.Text = "_HEADER_";
			this.HeaderLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// ValueTextBox
			// 
			this.ValueTextBox.AcceptsReturn = true;
			this.ValueTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ValueTextBox.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
			this.ValueTextBox.Location = new System.Drawing.Point(17, 50);
			this.ValueTextBox.Margin = new System.Windows.Forms.Padding(5);
			this.ValueTextBox.MaxLength = 2048;
			this.ValueTextBox.Multiline = true;
			this.ValueTextBox.Name = "ValueTextBox";
			this.ValueTextBox.Size = new System.Drawing.Size(450, 85);
			this.ValueTextBox.TabIndex = 1;
			this.ValueTextBox.Text = "_VALUE_";
			this.ValueTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValueTextBox_Validating);
			// 
			// BottomLayout
			// 
			this.BottomLayout.AutoSize = true;
			this.BottomLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BottomLayout.BackColor = System.Drawing.Color.WhiteSmoke;
			this.InnerLayout.SetColumnSpan(this.BottomLayout, 3);
			this.BottomLayout.Controls.Add(this.CancelBtn);
			this.BottomLayout.Controls.Add(this.OkBtn);
			this.BottomLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.BottomLayout.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.BottomLayout.Location = new System.Drawing.Point(0, 151);
			this.BottomLayout.Margin = new System.Windows.Forms.Padding(0);
			this.BottomLayout.Name = "BottomLayout";
			this.BottomLayout.Size = new System.Drawing.Size(484, 40);
			this.BottomLayout.TabIndex = 2;
			// 
			// CancelBtn
			// 
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.CancelBtn.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
			this.CancelBtn.Location = new System.Drawing.Point(389, 5);
			this.CancelBtn.Margin = new System.Windows.Forms.Padding(5);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.CancelBtn.Size = new System.Drawing.Size(90, 30);
			this.CancelBtn.TabIndex = 0;
			this.CancelBtn.Text = "Cancel";
			// 
			// OkBtn
			// 
			this.OkBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.OkBtn.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
			this.OkBtn.Location = new System.Drawing.Point(294, 5);
			this.OkBtn.Margin = new System.Windows.Forms.Padding(5, 5, 0, 5);
			this.OkBtn.Name = "OkBtn";
			this.OkBtn.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.OkBtn.Size = new System.Drawing.Size(90, 30);
			this.OkBtn.TabIndex = 1;
			this.OkBtn.Text = "OK";
			// 
			// MultilineStringForm
			// 
			this.AcceptButton = this.OkBtn;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(484, 191);
			this.Controls.Add(this.InnerLayout);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
			this.ForeColor = System.Drawing.Color.Black;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MultilineStringForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "_CAPTION_";
			this.InnerLayout.ResumeLayout(false);
			this.InnerLayout.PerformLayout();
			this.BottomLayout.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
