/*
 * Defines the contract a WLAN backend meets: listing adapters and their state, scans, stored
 * profiles, connecting and disconnecting, plus adapter activation events.
 */
using System.Collections.Generic;

namespace LorlaTo.Core.Data
{
	public delegate void AdapterDescriptionEventHandler(object sender, AdapterDescriptionEventArgs args);

	public interface IWlanServiceProvider
	{
		/// <summary>
		/// WlanServiceManagement forwards these events unchanged and also reselects its current
		/// adapter on each one.
		/// </summary>
		event AdapterDescriptionEventHandler AdapterActivated;

		event AdapterDescriptionEventHandler AdapterDeactivated;

		string Description { get; }

		IEnumerable<AdapterDescription> GetAdapterDescriptions();

		AdapterStateType GetAdapterStateType(AdapterDescription description);

		AdapterConnectionStateDescription GetAdapterConnectionStateDescription(AdapterDescription description);

		ScanResult GetScanResult(AdapterDescription description, bool hidden = true);

		IEnumerable<string> GetProfiles(AdapterDescription description);

		string GetProfile(AdapterDescription description, string profile);

		void SetProfile(AdapterDescription description, string ssid, string password, SecurityType security, bool hidden);

		bool ConnectByProfile(AdapterDescription description, string profile);

		bool ConnectBySsid(AdapterDescription description, string ssid);

		bool Disconnect(AdapterDescription description);
	}

	/// <summary>
	/// Coarse adapter state returned by GetAdapterStateType. Unknown is the first member, so it is
	/// the default value.
	/// </summary>
	public enum AdapterStateType
	{
		Unknown,
		Ready,
		Connected,
		Busy
	}
}
