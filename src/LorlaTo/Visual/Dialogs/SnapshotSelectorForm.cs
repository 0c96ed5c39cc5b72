using System;
using System.Linq;
using System.Windows.Forms;
using LorlaTo.Controls;
using LorlaTo.Localization;
using LorlaTo.Visual.Controls;

namespace LorlaTo.Visual.Dialogs
{
	/// <summary>
	/// Provides tool to interactively select snapshots to merge.
	/// </summary>
	public partial class SnapshotSelectorForm : DialogForm
	{
		#region Properties
		/// <summary>
		/// Gets <see cref="CheckList.ItemCollection"/>.
		/// </summary>
		public CheckList.ItemCollection Items
		{ get { return m_Items_CheckList.Items; } }
		#endregion
		#region Constructor
		/// <summary>
		/// Creates instance of window.
		/// </summary>
		public SnapshotSelectorForm()
		{
			// Must run before the lines below, which use the controls it creates.
			InitializeComponent();
			this.Text							= Lang.SRV_MRG_CAPT_NORMAL;
			m_Header_Label.Text					= Lang.SRV_MRG_SNAPSHOT_LIST_HEADER;
			m_CancelCmd_ImageButton.Text		= Lang.SRV_MRG_BTN_CANCEL;
			m_MergeCmd_ImageButton.Text			= Lang.SRV_MRG_BTN_MERGE;
			// Adding or removing items can change the checked count, so both re-evaluate the
			// button. Check toggles are wired in the designer.
			m_Items_CheckList.Items.Added		+= new CheckList.ItemEventHandler( Items_Added );
			m_Items_CheckList.Items.Removed		+= new CheckList.ItemEventHandler( Items_Removed );
		}
		#endregion
		#region Private Functions
		/// <summary>
		/// Enables or disabled merge button depending on number of checked snapshot items.
		/// </summary>
		private void AdjustMergeCmdButton()
		{
			// Merging needs two or more checked snapshots. With none or one checked, the button is
			// disabled.
			m_MergeCmd_ImageButton.Enabled = 2 <= m_Items_CheckList.Items.Count( o => o.IsChecked );
		}
		/// <summary>
		/// Adjusts merge button once item added.
		/// </summary>
		private void Items_Added(object sender, CheckList.ItemEventArgs args)
		{
			AdjustMergeCmdButton();
		}
		/// <summary>
		/// Adjusts merge button once item removed.
		/// </summary>
		private void Items_Removed(object sender, CheckList.ItemEventArgs args)
		{
			AdjustMergeCmdButton();
		}
		/// <summary>
		/// Adjusts merge button once item checked or unchecked.
		/// </summary>
		private void Items_CheckList_ItemChecked(object sender, CheckList.ItemEventArgs args)
		{
			AdjustMergeCmdButton();
		}
		#endregion
	}
}
