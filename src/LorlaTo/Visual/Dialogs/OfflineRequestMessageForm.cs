/*
 * Dialog that shows localized text and turns its buttons into events: the link and save buttons
 * raise VisitSiteRequested and SaveRequested, and the load button raises the cancelable
 * LoadRequested, then closes unless a handler set Cancel. The cancel button closes the dialog
 * through the DialogResult set in the designer.
 */
using System;
using System.ComponentModel;
using LorlaTo.Core.Exceptions;
using LorlaTo.Localization;

namespace LorlaTo.Visual.Dialogs
{
	public partial class OfflineRequestMessageForm : DialogForm
	{
#region Public events...
		public event EventHandler VisitSiteRequested;
		public event EventHandler SaveRequested;
		public event CancelEventHandler LoadRequested;
#endregion

#region Ctors...
		public OfflineRequestMessageForm()
		{
			InitializeComponent();
			
			// Replaces the designer placeholder texts; the format arguments are the product name
			// and the load button's caption, so the messages name that button.
			Text = Lang.ACT_OFF_CAPT_NORMAL;
			m_TopText_Label.Text = string.Format(Lang.ACT_OFF_MESSAGE_FIRST, Lang.GLOB_PRODUCT_NAME, Lang.ACT_OFF_BTN_LOAD_RESPONSE);
			m_VisitSiteCmd_ImageButton.Text = Lang.ACT_OFF_MESSAGE_LINK;
			m_BottomText_Label.Text = string.Format(Lang.ACT_OFF_MESSAGE_SECOND, Lang.ACT_OFF_BTN_LOAD_RESPONSE);
			m_CancelCmd_ImageButton.Text = Lang.ACT_OFF_BTN_CANCEL;
			m_SaveCmd_ImageButton.Text = Lang.ACT_OFF_BTN_SAVE_REQUEST;
			m_LoadCmd_ImageButton.Text = Lang.ACT_OFF_BTN_LOAD_RESPONSE;
		}
#endregion

#region Protected event methods...
		protected virtual void OnVisitSiteRequested(EventArgs args)
		{
			// Null args throw ParameterException; with no subscribers the call does nothing.
			if (args == null)
				throw new ParameterException("args", args);
			if (VisitSiteRequested != null)
				VisitSiteRequested(this, args);
		}

		protected virtual void OnSaveRequested(EventArgs args)
		{
			if (args == null)
				throw new ParameterException("args", args);
			if (SaveRequested != null)
				SaveRequested(this, args);
		}

		protected virtual void OnLoadRequested(CancelEventArgs args)
		{
			if (args == null)
				throw new ParameterException("args", args);
			if (LoadRequested != null)
				LoadRequested(this, args);
		}
#endregion

#region UI event handlings...
		private void VisitSiteCmd_ImageButton_Click(object sender, EventArgs args)
		{
			OnVisitSiteRequested(EventArgs.Empty);
		}

		private void SaveCmd_ImageButton_Click(object sender, EventArgs args)
		{
			OnSaveRequested(EventArgs.Empty);
		}

		private void LoadCmd_ImageButton_Click(object sender, EventArgs args)
		{
			// Cancel starts false, so with no subscriber, or no handler objecting, the dialog
			// closes; a handler keeps it open by setting Cancel.
			CancelEventArgs cancelArgs = new CancelEventArgs(false);
			OnLoadRequested(cancelArgs);
			if (!cancelArgs.Cancel)
				Close();
		}
#endregion
	}
}
