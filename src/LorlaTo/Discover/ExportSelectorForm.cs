/*
 * Dialog view that lists network names for multiple selection, hands out the lists as string
 * copies and raises SelectedItemsChanged whenever the list box selection changes. The Export
 * button is enabled only while at least one item is selected, whether the selection is set in code
 * or by the user. Escape cancels the dialog.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

namespace LorlaTo.Discover
{
    public partial class ExportSelectorForm : Form, IExportSelectorView
    {
        public event EventHandler SelectedItemsChanged;

        public IList<string> Items
        {
            get
            {
                var result = new List<string>(this.m_ItemListBox.Items.Count);
                // Each item is cast to string, so a non-string item makes the getter throw
                // InvalidCastException; the returned list is a new copy.
                foreach (string item in this.m_ItemListBox.Items)
                {
                    result.Add(item);
                }

                return result;
            }

            set
            {
                this.m_ItemListBox.Items.Clear();
                if (value != null)
                {
                    // The list box is sorted, so items appear in sorted order rather than in the
                    // given order; a null value leaves the list empty.
                    this.m_ItemListBox.Items.AddRange(value.ToArray());
                }
            }
        }

        public IReadOnlyList<string> SelectedItems
        {
            get
            {
                var result = new List<string>(this.m_ItemListBox.SelectedItems.Count);
                foreach (string item in this.m_ItemListBox.SelectedItems)
                {
                    result.Add(item);
                }

                return result;
            }

            set
            {
                // Selects exactly the items found in value, matched by string equality; a null
                // value deselects every item.
                for (int index = 0; index < this.m_ItemListBox.Items.Count; ++index)
                {
							this.m_ItemListBox.SetSelected(
									 index, 
									 value?.Contains(this.m_ItemListBox.Items[index] as string) == true);
                }

                this.m_ExportBtn.Enabled = this.m_ItemListBox.SelectedItems.Count != 0;
            }
        }

        public ExportSelectorForm()
        {
            InitializeComponent();

            Text = Localization.Lang.DSCV_EXP_CAPT_NORMAL;
            this.m_HeaderLabel.Text = Localization.Lang.DSCV_EXP_LIST_HEADER;
            this.m_SubLabel.Text = string.Empty;
            this.m_CancelBtn.Text = Localization.Lang.DSCV_EXP_BTN_CANCEL;
            this.m_ExportBtn.Text = Localization.Lang.DSCV_EXP_BTN_EXPORT;
        }

        protected override void OnKeyDown(KeyEventArgs args)
        {
            base.OnKeyDown(args);

            if (args.KeyCode == Keys.Escape)
            {
                // Setting DialogResult closes a modally shown form with Cancel.
                DialogResult = DialogResult.Cancel;
            }
        }

        private void OnSelectedItemsChanged(EventArgs args)
        {
            this.SelectedItemsChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Keeps the Export button in step with the selection, then notifies subscribers.
        /// </summary>
        private void ItemListBox_SelectedIndexChanged(object sender, EventArgs args)
        {
            this.m_ExportBtn.Enabled = this.m_ItemListBox.SelectedItems.Count != 0;
            OnSelectedItemsChanged(EventArgs.Empty);
        }
    }
}
