using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace LorlaTo.ViewModels
{
	/// <summary>
	/// Represents channel options control.
	/// </summary>
	/// <seealso cref="OptionsViewModel{T}" />
	public class ChannelsViewModel: OptionsViewModel<DiscoverAccessPoint>
	{
		#region Constructors

		/// <summary>
		/// Initializes the new instance of the <see cref="ChannelsViewModel" />.
		/// </summary>
		/// <param name="collection">Collection of channels available for user selection.</param>
		public ChannelsViewModel(IEnumerable<DiscoverAccessPoint> collection) : base(collection)
		{
		}

		#endregion

		#region Collection Manipulation

		/// <summary>
		/// Gets the option text for the <see cref="DiscoverAccessPoint" />.
		/// </summary>
		/// <param name="element">Channel instance.</param>
		/// <returns>Option text for the channel.</returns>
		protected override String GetOptionForElement(DiscoverAccessPoint element)
		{
			if (element == null)
			{
				return null;
			}
			else
			{
				// The option text is the channel base number, so several access points on the same
				// channel give the same text.
				return element.AccessPointDescription.Channel.BaseNumber.ToString();
			}
		}

		/// <summary>
		/// Gets channel check box isChecked state.
		/// </summary>
		/// <param name="element">Element instance.</param>
		/// <returns> <b>true</b> if the check box is checked, else <b>false</b>; <b>false</b> for a null element. </returns>
		protected override Boolean GetCheckStateForElement(DiscoverAccessPoint element)
		{
			// A null element counts as unchecked.
			return (element != null && element.IsChecked == true);
		}

		/// <summary>
		/// Sets channel check box isChecked state.
		/// </summary>
		/// <param name="element">Element instance.</param>
		/// <param name="state">
		/// <b>true</b> if check box is checked, <b>false</b> if check box is unchecked.
		/// </param>
		protected override void SetCheckStateForElement(DiscoverAccessPoint element, Boolean state)
		{
			// A null element is ignored instead of throwing, matching the null handling of the
			// other overrides.
			if (element != null)
			{
				element.IsChecked = state;
			}
		}
		#endregion
	}
}
