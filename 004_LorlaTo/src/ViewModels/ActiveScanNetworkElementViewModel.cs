using System;

using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
	/// <summary>
	///   <para>Provides data, which describes a header and selection state of an active network,
	///   which may be used in system tray icon.</para>
	/// </summary>
	/// <seealso cref="T:BaseFramework.ViewModels.ViewModel" />
	public class ActiveScanNetworkElementViewModel : ViewModel
	{
		private readonly String m_Header;
		private Boolean m_IsSelected;

		/// <summary>
		///   <para>Gets the textual header of a network described by current <see cref="T:LorlaTo.ViewModels.ActiveScanNetworkElementViewModel" />.</para>
		/// </summary>
		/// <value>
		///   <para>The textual header of a network described by current <see cref="T:LorlaTo.ViewModels.ActiveScanNetworkElementViewModel" />.</para>
		/// </value>
		public String Header {
			get { return this.m_Header; }
		}

		/// <summary>
		///   <para>Gets or sets a value indicating whether current network described by current <see cref="T:LorlaTo.ViewModels.ActiveScanNetworkElementViewModel" /> are selected.</para>
		/// </summary>
		/// <value>
		///   <para>Returns <c>true</c> if network described by current <see cref="T:LorlaTo.ViewModels.ActiveScanNetworkElementViewModel" /> are selected; otherwise, <c>false</c>.</para>
		///   <para>The default value is <c>false</c>.</para>
		/// </value>
		public Boolean IsSelected {
			get { return this.m_IsSelected; }
			set {
				// The change event is raised only on a real change, so a bound tray menu item is
				// not refreshed when the same value is set again.
				if (this.m_IsSelected != value) {
					this.m_IsSelected = value;

					this.RaisePropertyChangedEvent("IsSelected");
				}
			}
		}

		/// <summary>
		///   <para>Initializes a new instance of the <see cref="T:ActiveScanNetworkElementViewModel" /> class.</para>
		/// </summary>
		/// <param name="header">
		///   <para>The textual header of a network described by current <see cref="T:LorlaTo.ViewModels.ActiveScanNetworkElementViewModel" />.</para>
		/// </param>
		/// <param name="selected">
		///   <para>The value indicating whether current network described by current <see cref="T:LorlaTo.ViewModels.ActiveScanNetworkElementViewModel" /> are selected.</para>
		/// </param>
		/// <exception cref = "ParameterException">
		///   <para>Argument <paramref name="header" /> was <c>null</c>.</para>
		/// </exception>
		public ActiveScanNetworkElementViewModel(String header, Boolean selected)
		{
			// Only null is rejected; an empty header is accepted.
			if (header == null) {
				throw new ParameterException(nameof(header), header);
			}

			this.m_Header = header;
			// The initial selection is stored directly, so construction raises no change event.
			this.m_IsSelected = selected;
		}
	}
}
