/*
 * Observable settings contract with one switch for turning analytics on or off.
 */
using System.ComponentModel;

namespace LorlaTo.Configuration
{
	public interface IPrivacySettings : INotifyPropertyChanged
	{
		#region Public Properties

		bool IsAnalyticsEnabled { get; set; }

		#endregion
	}
}
