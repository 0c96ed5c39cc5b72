namespace LorlaTo.Visual.Dialogs
{
    using System.Windows.Forms;
    using System.Drawing;

    using LorlaTo.Survey.Export.PDF;
    using LorlaTo.Visual.Controls;
    using LorlaTo.Controls;

    using System;

    public partial class ImportSurveyProjectForm
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel m_InnerLayout_TableLayoutPanel;
        private FlowLayoutPanel m_BottomLayout_TableLayoutPanel;
        private TableLayoutPanel m_TopLayout_TableLayoutPanel;
        private ImageButton m_Browse_ImageButton;
        private LorlaTo.Controls.Label m_Filepath_Label;
        private SpecialTreeView m_Project_SpecialTreeView;
        private ImageButton m_Import_ImageButton;
        private ImageButton m_Cancel_ImageButton;
        private Separator m_BottomLayout_Separator;
        private OpenFileDialog m_Project_OpenFileDialog;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.TreeNode treeNode16 = new System.Windows.Forms.TreeNode("SnapshotName");
            System.Windows.Forms.TreeNode treeNode17 = new System.Windows.Forms.TreeNode("ZoneName", new System.Windows.Forms.TreeNode[] {
            treeNode16});
            System.Windows.Forms.TreeNode treeNode18 = new System.Windows.Forms.TreeNode("ProjectName", new System.Windows.Forms.TreeNode[] {
            treeNode17});
            this.m_InnerLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_BottomLayout_TableLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_Import_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
            this.m_Cancel_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
            this.m_TopLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_Browse_ImageButton = new LorlaTo.Visual.Controls.ImageButton();
            this.m_Filepath_Label = new LorlaTo.Controls.Label();
            this.m_Project_SpecialTreeView = new LorlaTo.Survey.Export.PDF.SpecialTreeView();
            this.m_BottomLayout_Separator = new LorlaTo.Controls.Separator();
            this.m_Project_OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
            this.m_BottomLayout_TableLayoutPanel.SuspendLayout();
            this.m_TopLayout_TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_InnerLayout_TableLayoutPanel
            // 
            this.m_InnerLayout_TableLayoutPanel.ColumnCount = 1;
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_BottomLayout_TableLayoutPanel, 0, 3);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_TopLayout_TableLayoutPanel, 0, 0);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Project_SpecialTreeView, 0, 1);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_BottomLayout_Separator, 0, 2);
            this.m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_InnerLayout_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
            this.m_InnerLayout_TableLayoutPanel.RowCount = 4;
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(484, 361);
            this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;
            // 
            // m_BottomLayout_TableLayoutPanel
            // 
            this.m_BottomLayout_TableLayoutPanel.AutoSize = true;
            this.m_BottomLayout_TableLayoutPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.m_BottomLayout_TableLayoutPanel.Controls.Add(this.m_Import_ImageButton);
            this.m_BottomLayout_TableLayoutPanel.Controls.Add(this.m_Cancel_ImageButton);
            this.m_BottomLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_BottomLayout_TableLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.m_BottomLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 321);
            this.m_BottomLayout_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_BottomLayout_TableLayoutPanel.Name = "m_BottomLayout_TableLayoutPanel";
            this.m_BottomLayout_TableLayoutPanel.Size = new System.Drawing.Size(484, 40);
            this.m_BottomLayout_TableLayoutPanel.TabIndex = 0;
            // 
            // m_Import_ImageButton
            // 
            this.m_Import_ImageButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_Import_ImageButton.Enabled = false;
            this.m_Import_ImageButton.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_Import_ImageButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            this.m_Import_ImageButton.Location = new System.Drawing.Point(389, 5);
            this.m_Import_ImageButton.Margin = new System.Windows.Forms.Padding(5);
            this.m_Import_ImageButton.Name = "m_Import_ImageButton";
            this.m_Import_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_Import_ImageButton.Size = new System.Drawing.Size(90, 30);
            this.m_Import_ImageButton.TabIndex = 0;
            this.m_Import_ImageButton.Text = "Import";
            this.m_Import_ImageButton.Click += new System.EventHandler(this.Import_ImageButton_Click);
            // 
            // m_Cancel_ImageButton
            // 
            this.m_Cancel_ImageButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Cancel_ImageButton.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_Cancel_ImageButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            this.m_Cancel_ImageButton.Location = new System.Drawing.Point(289, 5);
            this.m_Cancel_ImageButton.Margin = new System.Windows.Forms.Padding(5);
            this.m_Cancel_ImageButton.Name = "m_Cancel_ImageButton";
            this.m_Cancel_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_Cancel_ImageButton.Size = new System.Drawing.Size(90, 30);
            this.m_Cancel_ImageButton.TabIndex = 1;
            this.m_Cancel_ImageButton.Text = "Cancel";
            // 
            // m_TopLayout_TableLayoutPanel
            // 
            this.m_TopLayout_TableLayoutPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.m_TopLayout_TableLayoutPanel.ColumnCount = 4;
            this.m_TopLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_TopLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_TopLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_TopLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_TopLayout_TableLayoutPanel.Controls.Add(this.m_Browse_ImageButton, 1, 1);
            this.m_TopLayout_TableLayoutPanel.Controls.Add(this.m_Filepath_Label, 2, 0);
            this.m_TopLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TopLayout_TableLayoutPanel.Location = new System.Drawing.Point(10, 10);
            this.m_TopLayout_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(10);
            this.m_TopLayout_TableLayoutPanel.Name = "m_TopLayout_TableLayoutPanel";
            this.m_TopLayout_TableLayoutPanel.RowCount = 3;
            this.m_TopLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_TopLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_TopLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_TopLayout_TableLayoutPanel.Size = new System.Drawing.Size(464, 60);
            this.m_TopLayout_TableLayoutPanel.TabIndex = 1;
            // 
            // m_Browse_ImageButton
            // 
            this.m_Browse_ImageButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Browse_ImageButton.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_Browse_ImageButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            this.m_Browse_ImageButton.Location = new System.Drawing.Point(32, 15);
            this.m_Browse_ImageButton.Margin = new System.Windows.Forms.Padding(5);
            this.m_Browse_ImageButton.Name = "m_Browse_ImageButton";
            this.m_Browse_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_Browse_ImageButton.Size = new System.Drawing.Size(90, 30);
            this.m_Browse_ImageButton.TabIndex = 0;
            this.m_Browse_ImageButton.Text = "Browse";
            this.m_Browse_ImageButton.Click += new System.EventHandler(this.Browse_ImageButton_Click);
            // 
            // m_Filepath_Label
            // 
            this.m_Filepath_Label.AutoEllipsis = true;
            this.m_Filepath_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Filepath_Label.Location = new System.Drawing.Point(132, 5);
            this.m_Filepath_Label.Margin = new System.Windows.Forms.Padding(5);
            this.m_Filepath_Label.Name = "m_Filepath_Label";
            this.m_TopLayout_TableLayoutPanel.SetRowSpan(this.m_Filepath_Label, 3);
            this.m_Filepath_Label.Size = new System.Drawing.Size(300, 50);
            this.m_Filepath_Label.TabIndex = 1;
            this.m_Filepath_Label.Text = "(no file choosed)";
            this.m_Filepath_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_Project_SpecialTreeView
            // 
            this.m_Project_SpecialTreeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_Project_SpecialTreeView.CheckBoxes = true;
            this.m_Project_SpecialTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Project_SpecialTreeView.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.m_Project_SpecialTreeView.ItemHeight = 21;
            this.m_Project_SpecialTreeView.LabelEdit = true;
            this.m_Project_SpecialTreeView.Location = new System.Drawing.Point(10, 85);
            this.m_Project_SpecialTreeView.Margin = new System.Windows.Forms.Padding(10, 5, 10, 15);
            this.m_Project_SpecialTreeView.Name = "m_Project_SpecialTreeView";
            treeNode16.Name = "SubSubNode0";
            treeNode16.Text = "SnapshotName";
            treeNode17.Name = "SubNode0";
            treeNode17.Text = "ZoneName";
            treeNode18.Name = "Root0";
            treeNode18.Text = "ProjectName";
            this.m_Project_SpecialTreeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode18});
            this.m_Project_SpecialTreeView.Size = new System.Drawing.Size(464, 220);
            this.m_Project_SpecialTreeView.TabIndex = 2;
            this.m_Project_SpecialTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.Project_SpecialTreeView_AfterCheck);
            // 
            // m_BottomLayout_Separator
            // 
            this.m_BottomLayout_Separator.BackColor = System.Drawing.Color.WhiteSmoke;
            this.m_BottomLayout_Separator.DashPattern = new float[] { 3F, 1F };
            this.m_BottomLayout_Separator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_BottomLayout_Separator.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.m_BottomLayout_Separator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.m_BottomLayout_Separator.Location = new System.Drawing.Point(0, 320);
            this.m_BottomLayout_Separator.Margin = new System.Windows.Forms.Padding(0);
            this.m_BottomLayout_Separator.Name = "m_BottomLayout_Separator";
            this.m_BottomLayout_Separator.Size = new System.Drawing.Size(484, 1);
            this.m_BottomLayout_Separator.TabIndex = 3;
            // 
            // m_Project_OpenFileDialog
            // 
            this.m_Project_OpenFileDialog.Filter = "Project files|*.netspw;*.netspu|All files|*.*";
            this.m_Project_OpenFileDialog.Title = "Open project";
            // 
            // ImportSurveyProjectForm
            // 
            this.AcceptButton = this.m_Import_ImageButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(484, 361);
            this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportMasterForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import project";
            this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_InnerLayout_TableLayoutPanel.PerformLayout();
            this.m_BottomLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_TopLayout_TableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
