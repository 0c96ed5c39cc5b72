/*
 * A modal dialog that shows a checklist of items and closes with OK through Export or with Cancel.
 * The Export button is enabled only while at least one item is ticked, and that state is
 * recomputed whenever an item is added, removed or ticked. Callers fill Items before showing the
 * dialog and read the ticked items back after it returns OK.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LorlaTo.Localization;
using LorlaTo.Properties;
using LorlaTo.Visual.Controls;
using CheckList = LorlaTo.Visual.Controls.CheckList;
using LorlaTo.Controls;
namespace LorlaTo.Visual.Dialogs
{
    public class NetworkSelectorForm : DialogForm
    {
        #region Cagegory: Design support
        /// <summary>
        /// Nothing in InitializeComponent adds to this container, so it can stay null, and the null
        /// check in Dispose covers that.
        /// </summary>
        private global::System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Category: Constructors
        public NetworkSelectorForm()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            // Set after InitializeComponent so the localized strings replace the designer's
            // default texts.
            Text = Lang.DSCV_EXP_CAPT_NORMAL;
            m_Header_Label.Text = Lang.DSCV_EXP_LIST_HEADER;
            m_CancelCmd_ImageButton.Text = Lang.DSCV_EXP_BTN_CANCEL;
            m_ExportCmd_ImageButton.Text = Lang.DSCV_EXP_BTN_EXPORT;
            // Adding or removing items can change whether any item is ticked, for example when the
            // last ticked one is removed, so both events re-check the Export button.
            m_Items_CheckList.Items.Added += Items_Added; 
            m_Items_CheckList.Items.Removed += Items_Removed;
        }
        #endregion
        #region Category: Private helpers
        /// <summary>
        /// Export stays enabled only while at least one item is ticked. An empty list leaves it
        /// disabled, which matches the designer's initial Enabled = false.
        /// </summary>
        private void AdjustExportCmdButton()
            => m_ExportCmd_ImageButton.Enabled = m_Items_CheckList.Items.Any(o => o.IsChecked);
        #endregion
        #region Category: Event handlers
        /// <summary>
        /// The event arguments are ignored, and the whole list is rescanned each time.
        /// </summary>
        private void Items_Added(object sender, CheckList.ItemEventArgs args)
            => AdjustExportCmdButton();
        private void Items_Removed(object sender, CheckList.ItemEventArgs args)
            => AdjustExportCmdButton();
        /// <summary>
        /// This handler is attached in InitializeComponent, while Added and Removed are attached in
        /// the constructor.
        /// </summary>
        private void Items_CheckList_ItemChecked(object sender, CheckList.ItemEventArgs args)
            => AdjustExportCmdButton();
        #endregion
        #region Category: Properties
        /// <summary>
        /// Callers fill and read the checklist through this property. Its Added and Removed events
        /// keep Export in sync.
        /// </summary>
        public CheckList.ItemCollection Items
            => m_Items_CheckList.Items;
        #endregion
        #region Category: Design support
        private global::System.Windows.Forms.TableLayoutPanel m_InnerLayout_TableLayoutPanel;
        private global::LorlaTo.Controls.Label m_Header_Label;
        private global::LorlaTo.Visual.Controls.CheckList m_Items_CheckList;
        private global::LorlaTo.Controls.Separator m_Cmds_Separator;
        private global::System.Windows.Forms.FlowLayoutPanel m_Cmds_FlowLayoutPanel;
        private global::LorlaTo.Visual.Controls.ImageButton m_CancelCmd_ImageButton;
        /// <summary>
        /// Export is the AcceptButton with DialogResult OK, and it starts disabled until an item is
        /// ticked.
        /// </summary>
        private global::LorlaTo.Visual.Controls.ImageButton m_ExportCmd_ImageButton;

        /// <summary>
        /// Builds a one-column table: the header, then the checklist in the 100% row that takes the
        /// spare height, then the separator and the button strip. The strip flows right to left, so
        /// Export, added first, sits rightmost: 584 - 5 margin - 90 width gives x 489, and Cancel
        /// lands at 489 - 5 - 90 = 394.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_InnerLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_Header_Label = new global::LorlaTo.Controls.Label();
            this.m_Cmds_FlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_ExportCmd_ImageButton = new global::LorlaTo.Visual.Controls.ImageButton();
            this.m_CancelCmd_ImageButton = new global::LorlaTo.Visual.Controls.ImageButton();
            this.m_Cmds_Separator = new global::LorlaTo.Controls.Separator();
            this.m_Items_CheckList = new global::LorlaTo.Visual.Controls.CheckList();
            this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
            this.m_Cmds_FlowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // m_InnerLayout_TableLayoutPanel
            this.m_InnerLayout_TableLayoutPanel.ColumnCount = 1;
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Header_Label, 0, 0);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Cmds_FlowLayoutPanel, 0, 3);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Cmds_Separator, 0, 2);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Items_CheckList, 0, 1);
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
            // m_Header_Label
            this.m_Header_Label.AutoSize = true;
            this.m_Header_Label.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_Header_Label.Location = new System.Drawing.Point(5, 20);
            this.m_Header_Label.Margin = new System.Windows.Forms.Padding(5, 20, 5, 5);
            this.m_Header_Label.Name = "m_Header_Label";
            this.m_Header_Label.Size = new System.Drawing.Size(101, 15);
            this.m_Header_Label.TabIndex = 0;
            this.m_Header_Label.Text = "Choose networks:";
            // m_Cmds_FlowLayoutPanel
            this.m_Cmds_FlowLayoutPanel.AutoSize = true;
            this.m_Cmds_FlowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_Cmds_FlowLayoutPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.m_Cmds_FlowLayoutPanel.Controls.Add(this.m_ExportCmd_ImageButton);
            this.m_Cmds_FlowLayoutPanel.Controls.Add(this.m_CancelCmd_ImageButton);
            this.m_Cmds_FlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Cmds_FlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.m_Cmds_FlowLayoutPanel.Location = new System.Drawing.Point(0, 321);
            this.m_Cmds_FlowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_Cmds_FlowLayoutPanel.Name = "m_Cmds_FlowLayoutPanel";
            this.m_Cmds_FlowLayoutPanel.Size = new System.Drawing.Size(584, 40);
            this.m_Cmds_FlowLayoutPanel.TabIndex = 1;
            this.m_Cmds_FlowLayoutPanel.WrapContents = false;
            // m_ExportCmd_ImageButton
            this.m_ExportCmd_ImageButton.AutoSize = true;
            this.m_ExportCmd_ImageButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_ExportCmd_ImageButton.Enabled = false;
            this.m_ExportCmd_ImageButton.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_ExportCmd_ImageButton.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            this.m_ExportCmd_ImageButton.Location = new System.Drawing.Point(489, 5);
            this.m_ExportCmd_ImageButton.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.m_ExportCmd_ImageButton.MinimumSize = new System.Drawing.Size(90, 30);
            this.m_ExportCmd_ImageButton.Name = "m_ExportCmd_ImageButton";
            this.m_ExportCmd_ImageButton.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_ExportCmd_ImageButton.Size = new System.Drawing.Size(90, 30);
            this.m_ExportCmd_ImageButton.TabIndex = 1;
            this.m_ExportCmd_ImageButton.Text = "&Export";
            // m_CancelCmd_ImageButton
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
            this.m_CancelCmd_ImageButton.TabIndex = 2;
            this.m_CancelCmd_ImageButton.Text = "&Cancel";
            // m_Cmds_Separator
            this.m_Cmds_Separator.DashPattern = new float[] {
        3F,
        1F};
            this.m_Cmds_Separator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Cmds_Separator.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.m_Cmds_Separator.ForeColor = System.Drawing.Color.FromArgb(235, 235, 235);
            this.m_Cmds_Separator.Location = new System.Drawing.Point(0, 320);
            this.m_Cmds_Separator.Margin = new System.Windows.Forms.Padding(0);
            this.m_Cmds_Separator.Name = "m_Cmds_Separator";
            this.m_Cmds_Separator.Size = new System.Drawing.Size(584, 1);
            this.m_Cmds_Separator.TabIndex = 3;
            // m_Items_CheckList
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
            this.m_Items_CheckList.TabIndex = 4;
            this.m_Items_CheckList.ItemChecked += Items_CheckList_ItemChecked;
            // NetworkSelectorForm
            this.AcceptButton = this.m_ExportCmd_ImageButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.m_CancelCmd_ImageButton;
            this.ClientSize = new System.Drawing.Size(584, 361);
            this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
            this.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.ForeColor = System.Drawing.Color.Black;
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "NetworkSelectorForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export";
            this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_InnerLayout_TableLayoutPanel.PerformLayout();
            this.m_Cmds_FlowLayoutPanel.ResumeLayout(false);
            this.m_Cmds_FlowLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
