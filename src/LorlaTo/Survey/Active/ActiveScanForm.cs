/*
 * Lets the user choose which networks to include in active scanning, either every network that can
 * be selected or only the ones they tick. The choice is stored in a static list that outlives each
 * form instance. The constructor first seeds the list control from the previous choice. It then
 * merges in the networks reported by App.Components.NetworkListProvider, and a 15-second timer
 * repeats that merge while the form is open. The main page and the edit page share one dialog, and
 * the buttons switch between them. The Enable and Accept handlers each rebuild the stored list
 * before the OK result closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;

using LorlaTo.Core.Exceptions;
using LorlaTo.Localization;
using LorlaTo.Visual.Controls;
using LorlaTo.Visual.Dialogs;

using static LorlaTo.Visual.Controls.CheckList;

using Resources = LorlaTo.Properties.Resources;

namespace LorlaTo.Survey.Active
{
    /// <summary>
    /// Active scan form.
    /// </summary>
    public class ActiveScanForm : Form, IComparer<Item>
    {
        /// <summary>
        /// Static, so the last choice survives closing the form and seeds the next instance. Each
        /// new form reads from it and the Enable and Accept handlers overwrite it.
        /// </summary>
        private static readonly List<string> s_LastCheckedNetworks = new List<string>();

        private IContainer components;
        private CheckList ItemsListControl;
        private System.Windows.Forms.TableLayoutPanel EditPageLayout;
        private System.Windows.Forms.Panel EditPage;
        private System.Windows.Forms.FlowLayoutPanel EditPageButtonLayout;
        private ImageButton AcceptBtn;
        private ImageButton BackBtn;
        private System.Windows.Forms.Panel MainPage;
        private System.Windows.Forms.TableLayoutPanel MainPageLayout;
        public LorlaTo.Controls.Label MainPageCaptionLabel;
        public ImageButton CancelBtn;
        public ImageButton EditBtn;
        public ImageButton EnableBtn;
        public LorlaTo.Controls.Label MainPageDescriptionLabel;
        private System.Windows.Forms.Timer ItemsUpdateTimer;

        /// <summary>
        /// Returns the shared static list itself, so a caller that changes it also changes what the
        /// next form starts with.
        /// </summary>
        public List<string> CheckedNetworks
        {
            get { return s_LastCheckedNetworks; }
        }

        #region Overrides

        /// <summary>
        /// See <see cref="Form.OnKeyDown(KeyEventArgs)" /> documentation for more information.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs args)
        {
            base.OnKeyDown(args);

            // KeyPreview is set in InitializeComponent, so Escape reaches the form even when a
            // child control has focus. Setting DialogResult closes a modal dialog.
            if (args.KeyCode == Keys.Escape)
                DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Clears immediately all resources occupied by the current instance.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #endregion // Overrides

        #region Private methods

        /// <summary>
        /// Default constructor.
        /// Initializes an instance of the <see cref="ActiveScanForm" /> object.
        /// </summary>
        public ActiveScanForm()
        {
            InitializeComponent();

            Text = Lang.SRV_ACS_CAPT_NORMAL;

            MainPageCaptionLabel.Text = Lang.SRV_ACS_HEADER;
            MainPageDescriptionLabel.Text = Lang.SRV_ACS_SUBHEADER;
            EnableBtn.Text = Lang.SRV_ACS_BTN_FULL_ENABLE;
            EditBtn.Text = Lang.SRV_ACS_BTN_PARTIAL_ENABLE;
            CancelBtn.Text = Lang.SRV_ACS_BTN_DISABLE;
            BackBtn.Text = Lang.SRV_ACS_BTN_BACK;
            AcceptBtn.Text = Lang.SRV_ACS_BTN_ACCEPT_CHOICE;

            ItemsListControl.Items.Clear();

            // Networks from the previous choice are added as available and checked. If one is no
            // longer reported, it still keeps its checkbox.
            Item item;
            foreach (string spid in s_LastCheckedNetworks)
            {
                item = CreateItem(spid, true, true);
                ItemsListControl.Items.Add(item);
            }

            // Accept stays disabled until at least one checked network exists.
            // ItemsListControl_ItemChecked keeps this rule up to date afterwards.
            AcceptBtn.Enabled = s_LastCheckedNetworks.Count != 0;

            MainPage.BringToFront();
            EditPage.Hide();

            // Merges whatever the provider currently holds right away, before the background
            // refresh finishes.
            AdjustItemsListControl();

#pragma warning disable 4014
            UpdateItemsAsync();
#pragma warning restore 4014
        }

        /// <summary>
        /// This is async void, so exceptions are not observed by any caller. When it is started
        /// from the UI thread, the continuation resumes there, which makes touching the list
        /// control afterwards valid.
        /// </summary>
        private async void UpdateItemsAsync()
        {
            await Task.Factory.StartNew(App.Components.NetworkListProvider.UpdateData);

            // The form may be closed and disposed while UpdateData is still running, so the merge
            // is skipped in that case.
            if (!IsDisposed)
                AdjustItemsListControl();
        }

        /// <summary>
        /// Sorts items that have a checkbox before items without one, then orders by description.
        /// For example, a potential network "A" and an available network "B" sort as B, then A.
        /// </summary>
        public int Compare(Item x, Item y)
        {
            if (x == null)
                throw new ParameterException("x", x);
            if (y == null)
                throw new ParameterException("y", y);

            if (x.UseCheckBox ^ y.UseCheckBox) {
                if (x.UseCheckBox)
                    return -1;
                return 1;
            }

            return String.Compare(x.Description, y.Description);
        }

        /// <summary>
        /// Only adds items or upgrades them; nothing is ever removed or downgraded. Items are
        /// matched by exact description, and Find returns the first match.
        /// </summary>
        private void AdjustItemsListControl()
        {
            Item item;
            foreach (string spid in App.Components.NetworkListProvider.AvailableNetworks)
            {
                item = ItemsListControl.Items.Find(o => o.Description == spid);
                if (item == null)
                {
                    item = CreateItem(spid, true, false);
                    ItemsListControl.Items.Add(item);
                } else if (!item.UseCheckBox) {
                    item.UseCheckBox = true;
                    item.UseIcon = false;
                }
            }

            foreach (string spid in App.Components.NetworkListProvider.PotentialNetworks) {
                item = ItemsListControl.Items.Find(o => o.Description == spid);
                if (item == null) {
                    item = CreateItem(spid, false, false);
                    ItemsListControl.Items.Add(item);
                }
            }

            // Re-sorts with Compare after every merge, so new and upgraded items land in their
            // ordered position.
            ItemsListControl.Items.Sort(this);
        }

        /// <summary>
        /// An available network gets a checkbox and no icon, while an unavailable one gets an icon
        /// and no checkbox. The four icon variants cover display scaling of 100, 125, 150 and 200
        /// percent.
        /// </summary>
        private Item CreateItem(string description, bool available, bool state)
        {
            Item item = new Item(description, null) {
                                IsEnabled = true,
                                UseIcon = !available,
                                UseCheckBox = available,
                                IsChecked = state
                                              };

            item.Icon.Variants.Add(new ImageVariant(Resources.SrvAs_Network_Secured_16x16, ImageScalePreset.ScaleBase, 1.0F));
            item.Icon.Variants.Add(new ImageVariant(Resources.SrvAs_Network_Secured_20x20, ImageScalePreset.ScalePercentage125, 1.0F));
            item.Icon.Variants.Add(new ImageVariant(Resources.SrvAs_Network_Secured_24x24, ImageScalePreset.ScalePercentage150, 1.0F));
            item.Icon.Variants.Add(new ImageVariant(Resources.SrvAs_Network_Secured_32x32, ImageScalePreset.ScalePercentage200, 1.0F));

            return item;
        }

        #endregion // Private methods

        #region Event handlers

        private void EditBtn_Click(object sender, EventArgs args)
        {
            Text = Lang.SRV_ACS_CAPT_CHOICE_SUGGESTION;

            EditPage.Show();
            EditPage.BringToFront();

            MainPage.Hide();
        }

        private void BackBtn_Click(object sender, EventArgs args)
        {
            Text = Lang.SRV_ACS_CAPT_NORMAL;

            MainPage.Show();
            MainPage.BringToFront();

            EditPage.Hide();
        }

        private void EnableBtn_Click(object sender, EventArgs args)
        {
            // Stores every selectable network, whether or not it is ticked. The button's OK
            // DialogResult then closes the form.
            s_LastCheckedNetworks.Clear();

            foreach (Item item in ItemsListControl.Items)
            {
                if (!item.UseCheckBox)
                    continue;

                s_LastCheckedNetworks.Add(item.Description);
            }
        }

        private void AcceptBtn_Click(object sender, EventArgs args)
        {
            // Unlike EnableBtn_Click, only selectable networks that are also ticked are stored.
            s_LastCheckedNetworks.Clear();

            foreach (Item item in ItemsListControl.Items)
            {
                if (!item.UseCheckBox)
                    continue;
                if (!item.IsChecked)
                    continue;

                s_LastCheckedNetworks.Add(item.Description);
            }
        }

        private void ItemsUpdateTimer_Tick(object sender, EventArgs args)
        {
#pragma warning disable 4014
            UpdateItemsAsync();
#pragma warning restore 4014
        }

        private void ItemsListControl_ItemChecking(object sender, ItemCancelEventArgs args)
        {
            // Items without a checkbox cannot be ticked. The change is cancelled and a warning is
            // shown.
            if (args.Item.UseCheckBox)
                return;

            args.Cancel = true;
            MsgForm.ShowDialog(this, MsgForm.IconType.Warning, Lang.SRV_ACS_MB_CAPT_NETWORK_UNAVAILABLE, Lang.SRV_ACS_MB_NETWORK_SECURED, MsgForm.ButtonsType.Ok);
        }

        private void ItemsListControl_ItemChecked(object sender, ItemEventArgs args)
        {
            // Re-evaluates after every check change, so unticking the last network disables
            // Accept.
            AcceptBtn.Enabled = ItemsListControl.Items.Find(o => o.UseCheckBox && o.IsChecked) != null;
        }

        #endregion // Event handlers

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            EditPageLayout = new System.Windows.Forms.TableLayoutPanel();
            ItemsListControl = new CheckList();
            EditPageButtonLayout = new System.Windows.Forms.FlowLayoutPanel();
            AcceptBtn = new ImageButton();
            BackBtn = new ImageButton();
            EditPage = new System.Windows.Forms.Panel();
            MainPage = new System.Windows.Forms.Panel();
            MainPageLayout = new System.Windows.Forms.TableLayoutPanel();
            MainPageCaptionLabel = new LorlaTo.Controls.Label();
            CancelBtn = new ImageButton();
            EditBtn = new ImageButton();
            EnableBtn = new ImageButton();
            MainPageDescriptionLabel = new LorlaTo.Controls.Label();
            ItemsUpdateTimer = new System.Windows.Forms.Timer(components);
            EditPageLayout.SuspendLayout();
            EditPageButtonLayout.SuspendLayout();
            EditPage.SuspendLayout();
            MainPage.SuspendLayout();
            MainPageLayout.SuspendLayout();
            SuspendLayout();
            // 
            // EditPageLayout
            // 
            EditPageLayout.CausesValidation = false;
            EditPageLayout.ColumnCount = 1;
            EditPageLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            EditPageLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            EditPageLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            EditPageLayout.Controls.Add(ItemsListControl, 0, 0);
            EditPageLayout.Controls.Add(EditPageButtonLayout, 0, 1);
            EditPageLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            EditPageLayout.Location = new System.Drawing.Point(10, 10);
            EditPageLayout.Margin = new System.Windows.Forms.Padding(0);
            EditPageLayout.Name = "EditPageLayout";
            EditPageLayout.RowCount = 2;
            EditPageLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            EditPageLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            EditPageLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            EditPageLayout.Size = new System.Drawing.Size(414, 391);
            EditPageLayout.TabIndex = 0;
            // 
            // ItemsListControl
            // 
            ItemsListControl.AutoScroll = true;
            ItemsListControl.AutoScrollMinSize = new System.Drawing.Size(2, 1);
            ItemsListControl.BackColor = System.Drawing.Color.White;
            ItemsListControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            ItemsListControl.CheckBoxPlaceLength = 22;
            ItemsListControl.DisabledForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            ItemsListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            ItemsListControl.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            ItemsListControl.ForeColor = System.Drawing.Color.Black;
            ItemsListControl.IconPlaceLength = 22;
            ItemsListControl.ItemHeight = 24;
            ItemsListControl.Location = new System.Drawing.Point(10, 10);
            ItemsListControl.Margin = new System.Windows.Forms.Padding(10);
            ItemsListControl.MouseOverBackColor = System.Drawing.Color.FromArgb(185, 200, 215);
            ItemsListControl.Name = "ItemsListControl";
            ItemsListControl.Size = new System.Drawing.Size(394, 321);
            ItemsListControl.TabIndex = 0;
            ItemsListControl.ItemChecking += new CheckList.ItemCancelEventHandler(ItemsListControl_ItemChecking);
            ItemsListControl.ItemChecked += new CheckList.ItemEventHandler(ItemsListControl_ItemChecked);
            // 
            // EditPageButtonLayout
            // 
            EditPageButtonLayout.AutoSize = true;
            EditPageButtonLayout.Controls.Add(AcceptBtn);
            EditPageButtonLayout.Controls.Add(BackBtn);
            EditPageButtonLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            EditPageButtonLayout.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            EditPageButtonLayout.Location = new System.Drawing.Point(5, 346);
            EditPageButtonLayout.Margin = new System.Windows.Forms.Padding(5);
            EditPageButtonLayout.Name = "EditPageButtonLayout";
            EditPageButtonLayout.Size = new System.Drawing.Size(404, 40);
            EditPageButtonLayout.TabIndex = 1;
            // 
            // AcceptBtn
            // 
            AcceptBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            AcceptBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
            AcceptBtn.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            AcceptBtn.Location = new System.Drawing.Point(259, 5);
            AcceptBtn.Margin = new System.Windows.Forms.Padding(5);
            AcceptBtn.Name = "AcceptBtn";
            AcceptBtn.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            AcceptBtn.Size = new System.Drawing.Size(140, 30);
            AcceptBtn.TabIndex = 0;
            AcceptBtn.Text = "Start scaning";
            AcceptBtn.Click += new System.EventHandler(AcceptBtn_Click);
            // 
            // BackBtn
            // 
            BackBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
            BackBtn.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            BackBtn.Location = new System.Drawing.Point(159, 5);
            BackBtn.Margin = new System.Windows.Forms.Padding(5);
            BackBtn.Name = "BackBtn";
            BackBtn.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            BackBtn.Size = new System.Drawing.Size(90, 30);
            BackBtn.TabIndex = 1;
            BackBtn.Text = "Back";
            BackBtn.Click += new System.EventHandler(BackBtn_Click);
            // 
            // EditPage
            // 
            EditPage.BackColor = System.Drawing.Color.White;
            EditPage.CausesValidation = false;
            EditPage.Controls.Add(EditPageLayout);
            EditPage.Dock = System.Windows.Forms.DockStyle.Fill;
            EditPage.Location = new System.Drawing.Point(0, 0);
            EditPage.Margin = new System.Windows.Forms.Padding(0);
            EditPage.Name = "EditPage";
            EditPage.Padding = new System.Windows.Forms.Padding(10);
            EditPage.Size = new System.Drawing.Size(434, 411);
            EditPage.TabIndex = 1;
            // 
            // MainPage
            // 
            MainPage.CausesValidation = false;
            MainPage.Controls.Add(MainPageLayout);
            MainPage.Dock = System.Windows.Forms.DockStyle.Fill;
            MainPage.Location = new System.Drawing.Point(0, 0);
            MainPage.Margin = new System.Windows.Forms.Padding(0);
            MainPage.Name = "MainPage";
            MainPage.Padding = new System.Windows.Forms.Padding(10);
            MainPage.Size = new System.Drawing.Size(434, 411);
            MainPage.TabIndex = 0;
            // 
            // MainPageLayout
            // 
            MainPageLayout.CausesValidation = false;
            MainPageLayout.ColumnCount = 3;
            MainPageLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            MainPageLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            MainPageLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            MainPageLayout.Controls.Add(MainPageCaptionLabel, 0, 0);
            MainPageLayout.Controls.Add(CancelBtn, 1, 4);
            MainPageLayout.Controls.Add(EditBtn, 1, 3);
            MainPageLayout.Controls.Add(EnableBtn, 1, 2);
            MainPageLayout.Controls.Add(MainPageDescriptionLabel, 0, 1);
            MainPageLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            MainPageLayout.Location = new System.Drawing.Point(10, 10);
            MainPageLayout.Margin = new System.Windows.Forms.Padding(0);
            MainPageLayout.Name = "MainPageLayout";
            MainPageLayout.RowCount = 5;
            MainPageLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            MainPageLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            MainPageLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            MainPageLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            MainPageLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            MainPageLayout.Size = new System.Drawing.Size(414, 391);
            MainPageLayout.TabIndex = 0;
            // 
            // MainPageCaptionLabel
            // 
            MainPageCaptionLabel.AutoSize = true;
            MainPageCaptionLabel.CausesValidation = false;
            MainPageLayout.SetColumnSpan(MainPageCaptionLabel, 3);
            MainPageCaptionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            MainPageCaptionLabel.Font = new System.Drawing.Font("Segoe UI Semibold", 18F);
            MainPageCaptionLabel.Location = new System.Drawing.Point(10, 40);
            MainPageCaptionLabel.Margin = new System.Windows.Forms.Padding(10, 40, 10, 10);
            MainPageCaptionLabel.Name = "MainPageCaptionLabel";
            MainPageCaptionLabel.Size = new System.Drawing.Size(394, 32);
            MainPageCaptionLabel.TabIndex = 0;
            MainPageCaptionLabel.Text = "Active Scanning";
            MainPageCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CancelBtn
            // 
            CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            CancelBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
            CancelBtn.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            CancelBtn.Location = new System.Drawing.Point(117, 311);
            CancelBtn.Margin = new System.Windows.Forms.Padding(10, 35, 10, 50);
            CancelBtn.Name = "CancelBtn";
            CancelBtn.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            CancelBtn.Size = new System.Drawing.Size(180, 30);
            CancelBtn.TabIndex = 4;
            CancelBtn.Text = "No, thank you";
            // 
            // EditBtn
            // 
            EditBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
            EditBtn.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            EditBtn.Location = new System.Drawing.Point(117, 236);
            EditBtn.Margin = new System.Windows.Forms.Padding(10);
            EditBtn.Name = "EditBtn";
            EditBtn.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            EditBtn.Size = new System.Drawing.Size(180, 30);
            EditBtn.TabIndex = 3;
            EditBtn.Text = "Enable for selected only";
            EditBtn.Click += new System.EventHandler(EditBtn_Click);
            // 
            // EnableBtn
            // 
            EnableBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            EnableBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
            EnableBtn.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            EnableBtn.Location = new System.Drawing.Point(117, 186);
            EnableBtn.Margin = new System.Windows.Forms.Padding(10);
            EnableBtn.Name = "EnableBtn";
            EnableBtn.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            EnableBtn.Size = new System.Drawing.Size(180, 30);
            EnableBtn.TabIndex = 2;
            EnableBtn.Text = "Enable for all networks";
            EnableBtn.Click += new System.EventHandler(EnableBtn_Click);
            // 
            // MainPageDescriptionLabel
            // 
            MainPageDescriptionLabel.AutoSize = true;
            MainPageDescriptionLabel.CausesValidation = false;
            MainPageLayout.SetColumnSpan(MainPageDescriptionLabel, 3);
            MainPageDescriptionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            MainPageDescriptionLabel.Location = new System.Drawing.Point(10, 92);
            MainPageDescriptionLabel.Margin = new System.Windows.Forms.Padding(10);
            MainPageDescriptionLabel.Name = "MainPageDescriptionLabel";
            MainPageDescriptionLabel.Size = new System.Drawing.Size(394, 74);
            MainPageDescriptionLabel.TabIndex = 1;
            MainPageDescriptionLabel.Text = "Internet download and upload speed tests. Custom speed\r\nservers and Iperf3 support.";
            MainPageDescriptionLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // ItemsUpdateTimer
            // 
            ItemsUpdateTimer.Enabled = true;
            ItemsUpdateTimer.Interval = 15000;
            ItemsUpdateTimer.Tick += new System.EventHandler(ItemsUpdateTimer_Tick);
            // 
            // ActiveScanForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            BackColor = System.Drawing.Color.White;
            CausesValidation = false;
            ClientSize = new System.Drawing.Size(434, 411);
            Controls.Add(MainPage);
            Controls.Add(EditPage);
            Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            ForeColor = System.Drawing.Color.Black;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ActiveScanForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "TestForm";
            EditPageLayout.ResumeLayout(false);
            EditPageLayout.PerformLayout();
            EditPageButtonLayout.ResumeLayout(false);
            EditPage.ResumeLayout(false);
            MainPage.ResumeLayout(false);
            MainPageLayout.ResumeLayout(false);
            MainPageLayout.PerformLayout();
            ResumeLayout(false);
        }

        #endregion // Windows Form Designer generated code
    }
}
