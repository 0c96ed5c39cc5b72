using System;
using System.ComponentModel;
using System.Windows.Forms;
using LorlaTo.Controls;
using LorlaTo.Localization;

namespace LorlaTo.Visual.Dialogs
{
	/// <summary>
	/// Window intended for changing single string value.
	/// </summary>
	public partial class InlineStringForm : DialogForm
	{
		#region Fields
		private Boolean m_CanBeEmpty;
		#endregion
		#region Properties
		/// <summary>
		/// Parameter description.
		/// </summary>
		[Browsable(false)]
		public String Parameter
		{
			get { return HeaderLabel.Text; }
			set
			{
				// A null or blank name falls back to the localized default; any other name gets
				// one trailing colon, so "Name" shows as "Name:" and "Name:" stays as is.
				if (String.IsNullOrWhiteSpace(value))
					value = Lang.TB_DEFAULT_VALUE;
				else if (!value.EndsWith(":"))
					value += ":";

				HeaderLabel.Text = value;
			}
		}
		/// <summary>
		/// Parameter value.
		/// </summary>
		[Browsable(false)]
		public new String Value
		{
			get { return ValueTextBox.Text; }
			set { ValueTextBox.Text = value; }
		}
		/// <summary>
		/// Allows to set value can be empty or cannot be empty.
		/// </summary>
		[Browsable(false)]
		public Boolean CanBeEmpty
		{
			get { return m_CanBeEmpty; }
			set { m_CanBeEmpty = value; }
		}
		/// <summary>
		/// Maximum number of characters in value that can be entered.
		/// </summary>
		[Browsable(false)]
		public Int32 MaxLength
		{
			get { return ValueTextBox.MaxLength; }
			set { ValueTextBox.MaxLength = value; }
		}
		#endregion

		/// <summary>
		/// Creates new instance of custom string value form.
		/// </summary>
		public InlineStringForm()
		{
			// Empty values are refused unless a caller turns this on.
			m_CanBeEmpty = false;
			InitializeComponent();
			OkBtn.Text		= Lang.TB_BTN_OK;
			CancelBtn.Text	= Lang.TB_BTN_CANCEL;
		}
		/// <summary>
		/// Creates new instance of custom string value form with specified caption and parameter.
		/// </summary>
		/// <param name="caption">Form caption.</param>
		/// <param name="parameter">Header label caption.</param>
		public InlineStringForm(String caption, String parameter)
			: this()
		{
			this.Text = caption;
			Parameter = parameter;
		}

		#region Private functions
		/// <summary>
		/// OnShown override. Sets focus to value TextBox.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			ValueTextBox.Focus();
			// Puts the caret after any preset text, so typing extends the text.
			ValueTextBox.SelectionStart = ValueTextBox.Text.Length;
		}
		/// <summary>
		/// Validates typed value, can cancel becoming unfocused by losing focus.
		/// </summary>
		private void ValueTextBox_Validating(Object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only an exactly empty string is refused; whitespace alone passes. Cancelling keeps
			// focus in the text box.
			if (((System.Windows.Forms.TextBox)sender).Text.Equals(String.Empty) && !m_CanBeEmpty)
				e.Cancel = true;
		}
		#endregion
	}
}
