namespace LorlaTo.Visual.Dialogs
{
	partial class InlineStringForm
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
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
			this.InnerLayout.ColumnCount = 4;
			this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.InnerLayout.Controls.Add(this.BottomLayoutSeparator, 0, 3);
			this.InnerLayout.Controls.Add(this.HeaderLabel, 1, 1);
			this.InnerLayout.Controls.Add(this.ValueTextBox, 2, 1);
			this.InnerLayout.Controls.Add(this.BottomLayout, 0, 4);
			this.InnerLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.InnerLayout.Location = new System.Drawing.Point(0, 0);
			this.InnerLayout.Margin = new System.Windows.Forms.Padding(0);
			this.InnerLayout.Name = "InnerLayout";
			this.InnerLayout.RowCount = 5;
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.InnerLayout.Size = new System.Drawing.Size(434, 121);
			this.InnerLayout.TabIndex = 0;
			// 
			// BottomLayoutSeparator
			// 
			this.BottomLayoutSeparator.AutoSize = true;
			this.BottomLayoutSeparator.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.InnerLayout.SetColumnSpan(this.BottomLayoutSeparator, 4);
			this.BottomLayoutSeparator.DashPattern = new float[] { 3F, 1F };
			this.BottomLayoutSeparator.Dock = System.Windows.Forms.DockStyle.Fill;
			this.BottomLayoutSeparator.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
			this.BottomLayoutSeparator.ForeColor = System.Drawing.Color.FromArgb(235, 235, 235);
			this.BottomLayoutSeparator.Location = new System.Drawing.Point(0, 79);
			this.BottomLayoutSeparator.Margin = new System.Windows.Forms.Padding(0);
			this.BottomLayoutSeparator.MinimumSize = new System.Drawing.Size(1, 1);
			this.BottomLayoutSeparator.Name = "BottomLayoutSeparator";
			this.BottomLayoutSeparator.Size = new System.Drawing.Size(434, 1);
			this.BottomLayoutSeparator.TabIndex = 4;
			// 
			// HeaderLabel
			// 
			this.HeaderLabel.AutoSize = true;
			this.HeaderLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.HeaderLabel.Location = new System.Drawing.Point(56, 28);
			this.HeaderLabel.Margin = new System.Windows.Forms.Padding(5);
			this.HeaderLabel.Name = "HeaderLabel";
			this.HeaderLabel.Size = new System.Drawing.Size(62, 23);
			this.HeaderLabel.TabIndex = 0;
			this.HeaderLabel.Text = "_HEADER_";
			this.HeaderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ValueTextBox
			// 
			this.ValueTextBox.BackColor = System.Drawing.Color.White;
			this.ValueTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ValueTextBox.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
			this.ValueTextBox.ForeColor = System.Drawing.Color.Black;
			this.ValueTextBox.Location = new System.Drawing.Point(128, 28);
			this.ValueTextBox.Margin = new System.Windows.Forms.Padding(5);
			this.ValueTextBox.MaxLength = 255;
			this.ValueTextBox.Name = "ValueTextBox";
			this.ValueTextBox.Size = new System.Drawing.Size(250, 23);
			this.ValueTextBox.TabIndex = 1;
			this.ValueTextBox.Text = "_VALUE_";
			this.ValueTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValueTextBox_Validating);
			// 
			// BottomLayout
			// 
			this.BottomLayout.AutoSize = true;
			this.BottomLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BottomLayout.BackColor = System.Drawing.Color.WhiteSmoke;
			this.InnerLayout.SetColumnSpan(this.BottomLayout, 4);
			this.BottomLayout.Controls.Add(this.CancelBtn);
			this.BottomLayout.Controls.Add(this.OkBtn);
			this.BottomLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.BottomLayout.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.BottomLayout.Location = new System.Drawing.Point(0, 80);
			this.BottomLayout.Margin = new System.Windows.Forms.Padding(0);
			this.BottomLayout.Name = "BottomLayout";
			this.BottomLayout.Size = new System.Drawing.Size(434, 41);
			this.BottomLayout.TabIndex = 2;
			// 
			// CancelBtn
			// 
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.CancelBtn.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
			this.CancelBtn.Location = new System.Drawing.Point(339, 5);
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
			this.OkBtn.Location = new System.Drawing.Point(244, 5);
			this.OkBtn.Margin = new System.Windows.Forms.Padding(5, 5, 0, 5);
			this.OkBtn.Name = "OkBtn";
			this.OkBtn.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.OkBtn.Size = new System.Drawing.Size(90, 30);
			this.OkBtn.TabIndex = 1;
			this.OkBtn.Text = "OK";
			// 
			// InlineStringForm
			// 
			this.AcceptButton = this.OkBtn;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(434, 121);
			this.Controls.Add(this.InnerLayout);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
			this.ForeColor = System.Drawing.Color.Black;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InlineStringForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "_CAPTION_";
			this.InnerLayout.ResumeLayout(false);
			this.InnerLayout.PerformLayout();
			this.BottomLayout.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.TableLayoutPanel InnerLayout;
		private LorlaTo.Controls.Label HeaderLabel;
		private LorlaTo.Controls.TextBox ValueTextBox;
		private System.Windows.Forms.FlowLayoutPanel BottomLayout;
		private LorlaTo.Controls.Separator BottomLayoutSeparator;
		private LorlaTo.Visual.Controls.ImageButton CancelBtn;
		private LorlaTo.Visual.Controls.ImageButton OkBtn;
	}
}
