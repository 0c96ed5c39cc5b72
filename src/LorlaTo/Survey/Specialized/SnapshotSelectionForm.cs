namespace LorlaTo.Survey.Specialized
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Localization;

    /// <summary>
    /// Represents a form that contains a list of snapshots of an opened survey to display and allows to select at least two
    /// snapshots to merge them into one.
    /// </summary>
    public class SnapshotSelectionForm : Form
    {
        /// <summary>
        /// Running count of ticked items, updated by the list event handlers instead of rescanning
        /// the list.
        /// </summary>
        private int m_CheckedItemsCount;

        /// <summary>
        /// Gets snapshot descriptors of the passed-in survey.
        /// </summary>
        public IList<ListControl.Item> SnapshotDescriptors
        {
            get
            {
                // This is the live list, so adding or removing through it raises the events that
                // keep the count right.
                return this.m_SnapshotsList_ListControl.Items;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SnapshotSelectionForm"/> class.
        /// </summary>
        public SnapshotSelectionForm()
        {
            this.m_CheckedItemsCount = 0;
            this.InitializeComponent();

            // These must follow InitializeComponent, which sets the default English texts.
            this.Text = Lang.SRV_MRG_CAPT_NORMAL;
            this.m_SnapshotsListHeader_Label.Text = Lang.SRV_MRG_SNAPSHOT_LIST_HEADER;
            this.m_Cancel_Button.Text = Lang.SRV_MRG_BTN_CANCEL;
            this.m_Accept_Button.Text = Lang.SRV_MRG_BTN_MERGE;

            // Counting starts only here. Items present before these subscriptions would not be
            // counted.
            this.m_SnapshotsList_ListControl.ItemAdded += this.SnapshotsList_ListControl_ItemAdded;
            this.m_SnapshotsList_ListControl.ItemRemoved += this.SnapshotsList_ListControl_ItemRemoved;
            this.m_SnapshotsList_ListControl.ItemCheckedChanged += this.SnapshotsList_ListControl_ItemCheckedChanged;
        }

        /// <summary>
        /// Sets the state of the Accept button so that it can be enabled only if at least two snapshot descriptors are selected.
        /// </summary>
        private void AdjustAcceptButton()
        {
            // Merging needs two or more ticked snapshots, so the button is disabled at 0 or 1 and
            // enabled at 2 or more.
            this.m_Accept_Button.Enabled = 2 <= this.m_CheckedItemsCount;
        }

        /// <summary>
        /// Adjusts accept button's state when form is shown and focuses the cancel button.
        /// </summary>
        /// <param name="args">The default <see cref="EventArgs"/>.</param>
        protected override void OnShown(EventArgs args)
        {
            base.OnShown(args);

            // Until a checked item is added or toggled, nothing else calls AdjustAcceptButton, so
            // without this call the button would be enabled for a list with nothing ticked.
            this.AdjustAcceptButton();
            // Focus starts on Cancel rather than Merge.
            this.m_Cancel_Button.Focus();
        }

        /// <summary>
        /// If Escape key is pressed, the form will be closed with result <see cref="DialogResult.Cancel" />.
        /// </summary>
        /// <param name="args">A <see cref="KeyEventArgs" /> object with event info.</param>
        protected override void OnKeyDown(KeyEventArgs args)
        {
            base.OnKeyDown(args);

            // KeyPreview is set in InitializeComponent, so the form sees Escape before the focused
            // child control does.
            if (args.KeyCode == Keys.Escape)
            {
                // Setting DialogResult closes a form shown modally.
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Handles the ItemAdded event that is raised by m_SnapshotsList_ListControl inner list of snapshots.
        /// </summary>
        /// <param name="sender">The <see cref="object"/> event sender.</param>
        /// <param name="args">A <see cref="ItemEventArgs{ListControl.Item}"/> object with event info.</param>
        private void SnapshotsList_ListControl_ItemAdded(object sender, ItemEventArgs<ListControl.Item> args)
        {
            // Only ticked items change the count, so adding an unticked item leaves the button
            // state alone.
            if (args.Item.IsChecked)
            {
                this.m_CheckedItemsCount += 1;
                this.AdjustAcceptButton();
            }
        }

        /// <summary>
        /// Handles the ItemRemoved event that is raised by m_SnapshotsList_ListControl inner list of snapshots.
        /// </summary>
        /// <param name="sender">The <see cref="object"/> event sender.</param>
        /// <param name="args">A <see cref="ItemEventArgs{ListControl.Item}"/> object with event info.</param>
        private void SnapshotsList_ListControl_ItemRemoved(object sender, ItemEventArgs<ListControl.Item> args)
        {
            // Removing an unticked item leaves the count unchanged.
            if (args.Item.IsChecked)
            {
                this.m_CheckedItemsCount -= 1;
                this.AdjustAcceptButton();
            }
        }

        /// <summary>
        /// Handles the ItemCheckedChanged event that is raised by m_SnapshotsList_ListControl inner list of snapshots.
        /// </summary>
        /// <param name="sender">The <see cref="object"/> event sender.</param>
        /// <param name="args">A <see cref="ItemEventArgs{ListControl.Item}"/> object with event info.</param>
        private void SnapshotsList_ListControl_ItemCheckedChanged(object sender, ItemEventArgs<ListControl.Item> args)
        {
            // IsChecked holds the new state here. True means one more ticked item and false means
            // one fewer.
            if (args.Item.IsChecked)
            {
                this.m_CheckedItemsCount += 1;
            }
            else
            {
                this.m_CheckedItemsCount -= 1;
            }

            this.AdjustAcceptButton();
        }

        /// <summary>
        /// Clean up all used resources.
        /// </summary>
        /// <param name="disposing">If disposing equals <see langword="true" />, managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never creates components, so it can be null.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_InnerLayout_TableLayoutPanel = new TableLayoutPanel();
            this.m_Buttons_FlowLayoutPanel = new FlowLayoutPanel();
            this.m_Accept_Button = new Button();
            this.m_Cancel_Button = new Button();
            this.m_SnapshotsList_ListControl = new ListControl();
            this.m_SnapshotsListHeader_Label = new Controls.Label();

            this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
            this.m_Buttons_FlowLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            // 
            // m_InnerLayout_TableLayoutPanel
            // 
            this.m_InnerLayout_TableLayoutPanel.ColumnCount = 1;
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Buttons_FlowLayoutPanel, 0, 2);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_SnapshotsList_ListControl, 0, 1);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_SnapshotsListHeader_Label, 0, 0);
            this.m_InnerLayout_TableLayoutPanel.Dock = DockStyle.Fill;
            this.m_InnerLayout_TableLayoutPanel.Location = new Point(10, 10);
            this.m_InnerLayout_TableLayoutPanel.Margin = new Padding(0);
            this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
            this.m_InnerLayout_TableLayoutPanel.RowCount = 3;
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_InnerLayout_TableLayoutPanel.Size = new Size(564, 341);
            this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;

            // 
            // m_Buttons_FlowLayoutPanel
            // 
            this.m_Buttons_FlowLayoutPanel.AutoSize = true;
            this.m_Buttons_FlowLayoutPanel.Controls.Add(this.m_Accept_Button);
            this.m_Buttons_FlowLayoutPanel.Controls.Add(this.m_Cancel_Button);
            this.m_Buttons_FlowLayoutPanel.Dock = DockStyle.Fill;
            this.m_Buttons_FlowLayoutPanel.FlowDirection = FlowDirection.RightToLeft;
            this.m_Buttons_FlowLayoutPanel.Location = new Point(0, 304);
            this.m_Buttons_FlowLayoutPanel.Margin = new Padding(0);
            this.m_Buttons_FlowLayoutPanel.Name = "m_Buttons_FlowLayoutPanel";
            this.m_Buttons_FlowLayoutPanel.Size = new Size(564, 37);
            this.m_Buttons_FlowLayoutPanel.TabIndex = 0;

            // 
            // m_Accept_Button
            // 
            this.m_Accept_Button.BackColor = Color.FromArgb(225, 230, 235);
            this.m_Accept_Button.DisabledColor = Color.FromArgb(235, 240, 245);
            this.m_Accept_Button.FocusedColor = Color.FromArgb(60, 0, 100, 255);
            this.m_Accept_Button.FormDialogResult = DialogResult.OK;
            this.m_Accept_Button.Location = new Point(449, 5);
            this.m_Accept_Button.Margin = new Padding(5);
            this.m_Accept_Button.MinimumSize = new Size(49, 17);
            this.m_Accept_Button.MouseOverColor = Color.FromArgb(205, 210, 215);
            this.m_Accept_Button.Name = "m_Accept_Button";
            this.m_Accept_Button.PressedColor = Color.FromArgb(185, 190, 195);
            this.m_Accept_Button.Size = new Size(110, 27);
            this.m_Accept_Button.TabIndex = 0;
            this.m_Accept_Button.Text = "&Merge";

            // 
            // m_Cancel_Button
            // 
            this.m_Cancel_Button.BackColor = Color.FromArgb(225, 230, 235);
            this.m_Cancel_Button.DisabledColor = Color.FromArgb(235, 240, 245);
            this.m_Cancel_Button.FocusedColor = Color.FromArgb(60, 0, 100, 255);
            this.m_Cancel_Button.FormDialogResult = DialogResult.Cancel;
            this.m_Cancel_Button.Location = new Point(354, 5);
            this.m_Cancel_Button.Margin = new Padding(5, 5, 0, 5);
            this.m_Cancel_Button.MinimumSize = new Size(49, 17);
            this.m_Cancel_Button.MouseOverColor = Color.FromArgb(205, 210, 215);
            this.m_Cancel_Button.Name = "m_Cancel_Button";
            this.m_Cancel_Button.PressedColor = Color.FromArgb(185, 190, 195);
            this.m_Cancel_Button.Size = new Size(90, 27);
            this.m_Cancel_Button.TabIndex = 1;
            this.m_Cancel_Button.Text = "&Cancel";

            // 
            // m_SnapshotsList_ListControl
            // 
            this.m_SnapshotsList_ListControl.AutoScroll = true;
            this.m_SnapshotsList_ListControl.AutoScrollMinSize = new Size(2, 1);
            this.m_SnapshotsList_ListControl.BackColor = Color.White;
            this.m_SnapshotsList_ListControl.BorderStyle = BorderStyle.FixedSingle;
            this.m_SnapshotsList_ListControl.Dock = DockStyle.Fill;
            this.m_SnapshotsList_ListControl.Location = new Point(5, 50);
            this.m_SnapshotsList_ListControl.Margin = new Padding(5);
            this.m_SnapshotsList_ListControl.MouseOverItemColor = Color.FromArgb(205, 210, 215);
            this.m_SnapshotsList_ListControl.Name = "m_SnapshotsList_ListControl";
            this.m_SnapshotsList_ListControl.Size = new Size(554, 249);
            this.m_SnapshotsList_ListControl.TabIndex = 1;

            // 
            // m_SnapshotsListHeader_Label
            // 
            this.m_SnapshotsListHeader_Label.AutoSize = true;
            this.m_SnapshotsListHeader_Label.Dock = DockStyle.Fill;
            this.m_SnapshotsListHeader_Label.Location = new Point(5, 25);
            this.m_SnapshotsListHeader_Label.Margin = new Padding(5, 25, 5, 5);
            this.m_SnapshotsListHeader_Label.Name = "m_SnapshotsListHeader_Label";
            this.m_SnapshotsListHeader_Label.Size = new Size(554, 15);
            this.m_SnapshotsListHeader_Label.TabIndex = 2;
            this.m_SnapshotsListHeader_Label.Text = "Select at least two snapshots to merge them into one:";

            // 
            // SnapshotSelectionForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(250, 250, 250);
            this.ClientSize = new Size(584, 361);
            this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new Font("Segoe UI Semibold", 9F);
            this.ForeColor = Color.FromArgb(60, 60, 60);
            this.KeyPreview = true;
            this.MinimumSize = new Size(500, 300);
            this.Name = "SnapshotSelectionForm";
            this.Padding = new Padding(10);
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Merging snapshots";
            this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_InnerLayout_TableLayoutPanel.PerformLayout();
            this.m_Buttons_FlowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Main layout panel.
        /// </summary>
        private TableLayoutPanel m_InnerLayout_TableLayoutPanel;

        /// <summary>
        /// Layout panel for bottom dialog buttons.
        /// </summary>
        private FlowLayoutPanel m_Buttons_FlowLayoutPanel;

        /// <summary>
        /// Cancel button.
        /// </summary>
        private Button m_Cancel_Button;

        /// <summary>
        /// Accept (Merge) button.
        /// </summary>
        private Button m_Accept_Button;

        /// <summary>
        /// List using which user can select snapshots to merge.
        /// </summary>
        private ListControl m_SnapshotsList_ListControl;

        /// <summary>
        /// Label that destcribes the snapshots list.
        /// </summary>
        private Controls.Label m_SnapshotsListHeader_Label;

        /// <summary>
        /// Container for components.
        /// </summary>
        private System.ComponentModel.IContainer components;
    }
}
