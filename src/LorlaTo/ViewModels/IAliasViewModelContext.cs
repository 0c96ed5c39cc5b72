/*
 * Context callback an alias view model uses to report an invalid BSSID.
 */
using System.Windows;
using LorlaTo.Properties;

namespace LorlaTo.ViewModels
{
	public interface IAliasViewModelContext
	{
		void ShowInvalidBssid ();
	}
}
