using LorlaTo.Controls;
using LorlaTo.Localization;

namespace LorlaTo.Discover
{
    partial class ExportSelectorForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel m_InnerLayout;
        private System.Windows.Forms.Label m_HeaderLabel;
        private System.Windows.Forms.FlowLayoutPanel m_CommandPanel;
        private System.Windows.Forms.Label m_SubLabel;
        private LorlaTo.Controls.Separator m_CommandPanelSeparator;
        private LorlaTo.Controls.Button m_ExportBtn;
        private LorlaTo.Controls.Button m_CancelBtn;
        public LorlaTo.Controls.ListBox m_ItemListBox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_InnerLayout = new System.Windows.Forms.TableLayoutPanel();
            this.m_HeaderLabel = new System.Windows.Forms.Label();
            this.m_CommandPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_ExportBtn = new LorlaTo.Controls.Button();
            this.m_CancelBtn = new LorlaTo.Controls.Button();
            this.m_SubLabel = new System.Windows.Forms.Label();
            this.m_CommandPanelSeparator = new LorlaTo.Controls.Separator();
            this.m_ItemListBox = new LorlaTo.Controls.ListBox();
            this.m_InnerLayout.SuspendLayout();
            this.m_CommandPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_InnerLayout
            // 
            this.m_InnerLayout.ColumnCount = 1;
            this.m_InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100));
            this.m_InnerLayout.Controls.Add(this.m_HeaderLabel, 0, 0);
            this.m_InnerLayout.Controls.Add(this.m_CommandPanel, 0, 4);
            this.m_InnerLayout.Controls.Add(this.m_SubLabel, 0, 2);
            this.m_InnerLayout.Controls.Add(this.m_CommandPanelSeparator, 0, 3);
            this.m_InnerLayout.Controls.Add(this.m_ItemListBox, 0, 1);
            this.m_InnerLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_InnerLayout.Location = new System.Drawing.Point(0, 0);
            this.m_InnerLayout.Margin = new System.Windows.Forms.Padding(0);
            this.m_InnerLayout.Name = "m_InnerLayout";
            this.m_InnerLayout.RowCount = 5;
            this.m_InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout.Size = new System.Drawing.Size(584, 361);
            this.m_InnerLayout.TabIndex = 0;
            // 
            // m_HeaderLabel
            // 
            this.m_HeaderLabel.AutoSize = true;
            this.m_HeaderLabel.Location = new System.Drawing.Point(10, 5);
            this.m_HeaderLabel.Margin = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.m_HeaderLabel.Name = "m_HeaderLabel";
            this.m_HeaderLabel.Size = new System.Drawing.Size(100, 15);
            this.m_HeaderLabel.TabIndex = 0;
            this.m_HeaderLabel.Text = "Choose networks:";
            // 
            // m_CommandPanel
            // 
            this.m_CommandPanel.AutoSize = true;
            this.m_CommandPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_CommandPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.m_CommandPanel.Controls.Add(this.m_ExportBtn);
            this.m_CommandPanel.Controls.Add(this.m_CancelBtn);
            this.m_CommandPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_CommandPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.m_CommandPanel.Location = new System.Drawing.Point(0, 321);
            this.m_CommandPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_CommandPanel.Name = "m_CommandPanel";
            this.m_CommandPanel.Size = new System.Drawing.Size(584, 40);
            this.m_CommandPanel.TabIndex = 1;
            this.m_CommandPanel.WrapContents = false;
            // 
            // m_ExportBtn
            // 
            this.m_ExportBtn.AutoSize = true;
            this.m_ExportBtn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_ExportBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.m_ExportBtn.BackColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.m_ExportBtn.BackColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(220)))), ((int)(((byte)(235)))));
            this.m_ExportBtn.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(230)))), ((int)(((byte)(255)))));
            this.m_ExportBtn.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(210)))), ((int)(((byte)(235)))));
            this.m_ExportBtn.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.m_ExportBtn.BorderColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.m_ExportBtn.BorderColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(200)))), ((int)(((byte)(215)))));
            this.m_ExportBtn.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_ExportBtn.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(225)))), ((int)(((byte)(250)))));
            this.m_ExportBtn.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(205)))), ((int)(((byte)(230)))));
            this.m_ExportBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_ExportBtn.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.m_ExportBtn.ForeColor = System.Drawing.Color.Black;
            this.m_ExportBtn.ForeColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.m_ExportBtn.ForeColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_ExportBtn.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_ExportBtn.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_ExportBtn.Location = new System.Drawing.Point(489, 5);
            this.m_ExportBtn.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.m_ExportBtn.Menu = null;
            this.m_ExportBtn.MinimumSize = new System.Drawing.Size(90, 30);
            this.m_ExportBtn.Name = "m_ExportBtn";
            this.m_ExportBtn.Padding = new System.Windows.Forms.Padding(2, 3, 2, 2);
            this.m_ExportBtn.PictureTextSpace = 2;
            this.m_ExportBtn.Size = new System.Drawing.Size(90, 30);
            this.m_ExportBtn.TabIndex = 1;
            this.m_ExportBtn.Text = "&Export";
            // 
            // m_CancelBtn
            // 
            this.m_CancelBtn.AutoSize = true;
            this.m_CancelBtn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_CancelBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.m_CancelBtn.BackColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.m_CancelBtn.BackColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(220)))), ((int)(((byte)(235)))));
            this.m_CancelBtn.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(230)))), ((int)(((byte)(255)))));
            this.m_CancelBtn.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(210)))), ((int)(((byte)(235)))));
            this.m_CancelBtn.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.m_CancelBtn.BorderColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.m_CancelBtn.BorderColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(200)))), ((int)(((byte)(215)))));
            this.m_CancelBtn.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_CancelBtn.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(225)))), ((int)(((byte)(250)))));
            this.m_CancelBtn.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(205)))), ((int)(((byte)(230)))));
            this.m_CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelBtn.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.m_CancelBtn.ForeColor = System.Drawing.Color.Black;
            this.m_CancelBtn.ForeColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            this.m_CancelBtn.ForeColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_CancelBtn.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_CancelBtn.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_CancelBtn.Location = new System.Drawing.Point(394, 5);
            this.m_CancelBtn.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.m_CancelBtn.Menu = null;
            this.m_CancelBtn.MinimumSize = new System.Drawing.Size(90, 30);
            this.m_CancelBtn.Name = "m_CancelBtn";
            this.m_CancelBtn.Padding = new System.Windows.Forms.Padding(2, 3, 2, 2);
            this.m_CancelBtn.PictureTextSpace = 2;
            this.m_CancelBtn.Size = new System.Drawing.Size(90, 30);
            this.m_CancelBtn.TabIndex = 2;
            this.m_CancelBtn.Text = "&Cancel";
            // 
            // m_SubLabel
            // 
            this.m_SubLabel.AutoSize = true;
            this.m_SubLabel.Location = new System.Drawing.Point(10, 300);
            this.m_SubLabel.Margin = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.m_SubLabel.Name = "m_SubLabel";
            this.m_SubLabel.Size = new System.Drawing.Size(0, 15);
            this.m_SubLabel.TabIndex = 2;
            // 
            // m_CommandPanelSeparator
            // 
            this.m_CommandPanelSeparator.DashPattern = new float[] { 3F, 1F };
            this.m_CommandPanelSeparator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_CommandPanelSeparator.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.m_CommandPanelSeparator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.m_CommandPanelSeparator.Location = new System.Drawing.Point(0, 320);
            this.m_CommandPanelSeparator.Margin = new System.Windows.Forms.Padding(0);
            this.m_CommandPanelSeparator.Name = "m_CommandPanelSeparator";
            this.m_CommandPanelSeparator.Size = new System.Drawing.Size(584, 1);
            this.m_CommandPanelSeparator.TabIndex = 3;
            // 
            // m_ItemListBox
            // 
            this.m_ItemListBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_ItemListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ItemListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_ItemListBox.FormattingEnabled = true;
            this.m_ItemListBox.ItemHeight = 24;
            this.m_ItemListBox.Items.AddRange(new object[] {
            "one",
            "two"});
            this.m_ItemListBox.Location = new System.Drawing.Point(10, 35);
            this.m_ItemListBox.Margin = new System.Windows.Forms.Padding(10);
            this.m_ItemListBox.Name = "m_ItemListBox";
            this.m_ItemListBox.ScrollAlwaysVisible = true;
            this.m_ItemListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.m_ItemListBox.Size = new System.Drawing.Size(564, 250);
            this.m_ItemListBox.Sorted = true;
            this.m_ItemListBox.TabIndex = 4;
            this.m_ItemListBox.SelectedIndexChanged += new System.EventHandler(this.ItemListBox_SelectedIndexChanged);
            // 
            // ExportSelectorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(584, 361);
            this.Controls.Add(this.m_InnerLayout);
            this.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.ForeColor = System.Drawing.Color.Black;
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "ExportSelectorForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export";
            this.m_InnerLayout.ResumeLayout(false);
            this.m_InnerLayout.PerformLayout();
            this.m_CommandPanel.ResumeLayout(false);
            this.m_CommandPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
