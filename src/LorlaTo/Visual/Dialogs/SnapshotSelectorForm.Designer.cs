namespace LorlaTo.Visual.Dialogs
{
	partial class SnapshotSelectorForm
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
			this.m_InnerLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_Cmds_Separator = new LorlaTo.Controls.Separator();
			this.m_Cmds_FlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.m_MergeCmd_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
			this.m_CancelCmd_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
			this.m_Items_CheckList = new LorlaTo.Visual.Controls.CheckList();
			this.m_Header_Label = new LorlaTo.Controls.Label();
			this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
			this.m_Cmds_FlowLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_InnerLayout_TableLayoutPanel
			// 
			this.m_InnerLayout_TableLayoutPanel.ColumnCount = 1;
			this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Cmds_Separator, 0, 2);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Cmds_FlowLayoutPanel, 0, 3);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Items_CheckList, 0, 1);
			this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Header_Label, 0, 0);
			this.m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.m_InnerLayout_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
			this.m_InnerLayout_TableLayoutPanel.RowCount = 4;
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(584, 361);
			this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;
			// 
			// m_Cmds_Separator
			// 
			this.m_Cmds_Separator.DashPattern = new float[] { 3F, 1F };
			this.m_Cmds_Separator.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Cmds_Separator.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
			this.m_Cmds_Separator.ForeColor = System.Drawing.Color.FromArgb(235, 235, 235);
			this.m_Cmds_Separator.Location = new System.Drawing.Point(0, 320);
			this.m_Cmds_Separator.Margin = new System.Windows.Forms.Padding(0);
			this.m_Cmds_Separator.Name = "m_Cmds_Separator";
			this.m_Cmds_Separator.Size = new System.Drawing.Size(584, 1);
			this.m_Cmds_Separator.TabIndex = 4;
			// 
			// m_Cmds_FlowLayoutPanel
			// 
			this.m_Cmds_FlowLayoutPanel.AutoSize = true;
			this.m_Cmds_FlowLayoutPanel.BackColor = System.Drawing.Color.WhiteSmoke;
			this.m_Cmds_FlowLayoutPanel.Controls.Add(this.m_MergeCmd_ImageButton);
			this.m_Cmds_FlowLayoutPanel.Controls.Add(this.m_CancelCmd_ImageButton);
			this.m_Cmds_FlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Cmds_FlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.m_Cmds_FlowLayoutPanel.Location = new System.Drawing.Point(0, 321);
			this.m_Cmds_FlowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.m_Cmds_FlowLayoutPanel.Name = "m_Cmds_FlowLayoutPanel";
			this.m_Cmds_FlowLayoutPanel.Size = new System.Drawing.Size(584, 40);
			this.m_Cmds_FlowLayoutPanel.TabIndex = 0;
			// 
			// m_MergeCmd_ImageButton
			// 
			this.m_MergeCmd_ImageButton.AutoSize = true;
			this.m_MergeCmd_ImageButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_MergeCmd_ImageButton.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.m_MergeCmd_ImageButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
			this.m_MergeCmd_ImageButton.Location = new System.Drawing.Point(489, 5);
			this.m_MergeCmd_ImageButton.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
			this.m_MergeCmd_ImageButton.MinimumSize = new System.Drawing.Size(90, 30);
			this.m_MergeCmd_ImageButton.Name = "m_MergeCmd_ImageButton";
			this.m_MergeCmd_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.m_MergeCmd_ImageButton.Size = new System.Drawing.Size(90, 30);
			this.m_MergeCmd_ImageButton.TabIndex = 0;
			this.m_MergeCmd_ImageButton.Text = "&Merge";
			// 
			// m_CancelCmd_ImageButton
			// 
			this.m_CancelCmd_ImageButton.AutoSize = true;
			this.m_CancelCmd_ImageButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_CancelCmd_ImageButton.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.m_CancelCmd_ImageButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
			this.m_CancelCmd_ImageButton.Location = new System.Drawing.Point(394, 5);
			this.m_CancelCmd_ImageButton.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
			this.m_CancelCmd_ImageButton.MinimumSize = new System.Drawing.Size(90, 30);
			this.m_CancelCmd_ImageButton.Name = "m_CancelCmd_ImageButton";
			this.m_CancelCmd_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			this.m_CancelCmd_ImageButton.Size = new System.Drawing.Size(90, 30);
			this.m_CancelCmd_ImageButton.TabIndex = 1;
			this.m_CancelCmd_ImageButton.Text = "&Cancel";
			// 
			// m_Items_CheckList
			// 
			this.m_Items_CheckList.AutoScroll = true;
			this.m_Items_CheckList.AutoScrollMinSize = new System.Drawing.Size(2, 1);
			this.m_Items_CheckList.BackColor = System.Drawing.Color.White;
			this.m_Items_CheckList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_Items_CheckList.CheckBoxPlaceLength = 22;
			this.m_Items_CheckList.DisabledForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
			this.m_Items_CheckList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Items_CheckList.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
			this.m_Items_CheckList.ForeColor = System.Drawing.Color.Black;
			this.m_Items_CheckList.IconPlaceLength = 22;
			this.m_Items_CheckList.ItemHeight = 24;
			this.m_Items_CheckList.Location = new System.Drawing.Point(5, 45);
			this.m_Items_CheckList.Margin = new System.Windows.Forms.Padding(5);
			this.m_Items_CheckList.MouseOverBackColor = System.Drawing.Color.FromArgb(235, 235, 235);
			this.m_Items_CheckList.Name = "m_Items_CheckList";
			this.m_Items_CheckList.Size = new System.Drawing.Size(574, 270);
			this.m_Items_CheckList.TabIndex = 1;
			this.m_Items_CheckList.ItemChecked += new LorlaTo.Visual.Controls.CheckList.ItemEventHandler(this.Items_CheckList_ItemChecked);
			// 
			// m_Header_Label
			// 
			this.m_Header_Label.AutoSize = true;
			this.m_Header_Label.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.m_Header_Label.ForeColor = System.Drawing.Color.Black;
			this.m_Header_Label.Location = new System.Drawing.Point(5, 20);
			this.m_Header_Label.Margin = new System.Windows.Forms.Padding(5, 20, 5, 5);
			this.m_Header_Label.Name = "m_Header_Label";
			this.m_Header_Label.Size = new System.Drawing.Size(289, 15);
			this.m_Header_Label.TabIndex = 2;
			this.m_Header_Label.Text = "Select at least two snapshots to merge them into one:";
			// 
			// SnapshotSelectorForm
			// 
			this.AcceptButton = this.m_MergeCmd_ImageButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.m_CancelCmd_ImageButton;
			this.ClientSize = new System.Drawing.Size(584, 361);
			this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
			this.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(500, 300);
			this.Name = "SnapshotSelectorForm";
			this.ShowIcon = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Merging snapshots";
			this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
			this.m_InnerLayout_TableLayoutPanel.PerformLayout();
			this.m_Cmds_FlowLayoutPanel.ResumeLayout(false);
			this.m_Cmds_FlowLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.TableLayoutPanel m_InnerLayout_TableLayoutPanel;
		private LorlaTo.Controls.Label m_Header_Label;
		private LorlaTo.Visual.Controls.CheckList m_Items_CheckList;
		private LorlaTo.Controls.Separator m_Cmds_Separator;
		private System.Windows.Forms.FlowLayoutPanel m_Cmds_FlowLayoutPanel;
		private LorlaTo.Visual.Controls.ImageButton m_CancelCmd_ImageButton;
		private LorlaTo.Visual.Controls.ImageButton m_MergeCmd_ImageButton;
	}
}
