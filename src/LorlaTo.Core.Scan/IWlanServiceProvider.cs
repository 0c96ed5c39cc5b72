using System;
using System.Collections.Generic;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;

namespace LorlaTo.Core.Scan
{
    /// <summary>
    /// WlanService provider
    /// </summary>
    public interface IWlanServiceProvider : IDisposable
    {
        /// <summary>
        /// Adapter has been turned on
        /// </summary>
        event AdapterDescriptionEventHandler AdapterActivated;

        /// <summary>
        /// Adapter has been turned off
        /// </summary>
        event AdapterDescriptionEventHandler AdapterDeactivated;

        /// <summary>
        /// Gets provider description as a human language phrase
        /// </summary>
        String Description { get; }

        /// <summary>
        /// Gets all network adapter descriptions
        /// </summary>
        /// <returns>Network adapter descriptions</returns>
        IEnumerable<AdapterDescription> GetAdapterDescriptions();

        /// <summary>
        /// Gets network adapter state types
        /// </summary>
        /// <returns>Network adapter state types</returns>
        AdapterStateType GetAdapterStateType(AdapterDescription description);

        /// <summary>
        /// Gets network connection state
        /// </summary>
        /// <param name="description">Network adapter description</param>
        /// <returns>Network adapter connection state description</returns>
        AdapterConnectionStateDescription GetAdapterConnectionStateDescription(AdapterDescription description);

        /// <summary>
        /// Gets scan result
        /// </summary>
        /// <param name="description">Network adapter description</param>
        /// <returns>Scan result</returns>
        ScanResult GetScanResult(AdapterDescription description, Boolean isHiddenIncluded);

        /// <summary>
        /// Gets the collection with all profile names
        /// </summary>
        /// <param name="description">Network adapter description</param>
        /// <returns>All profile names stored in the system</returns>
        IEnumerable<String> GetProfiles(AdapterDescription description);

        /// <summary>
        /// Gets the string contains specific profile as an XML document
        /// </summary>
        /// <param name="description">Network adapter description</param>
        /// <param name="profile">Profile name</param>
        /// <returns>Specific profile as a String</returns>
        String GetProfile(AdapterDescription description, String profile);

        /// <summary>
        /// Sets the specific profile
        /// </summary>
        /// <param name="description">Network adapter description</param>
        /// <param name="ssid">SSID</param>
        /// <param name="password">Network password</param>
        /// <param name="security">Security profile</param>
        /// <param name="hidden">Hidden SSID</param>
        void SetProfile(AdapterDescription description, String ssid, String password, SecurityType security, Boolean hidden);

        /// <summary>
        /// Sets specific WLAN network profile
        /// </summary>
        /// <param name="description">Network adapter description</param>
        /// <param name="profile">Profile name</param>
        /// <returns>Connection result</returns>
        Boolean ConnectByProfile(AdapterDescription description, String profile);

        /// <summary>
        /// Connects to specific SSID, password is not required
        /// </summary>
        /// <param name="description">Network adapter description</param>
        /// <param name="ssid">SSID</param>
        /// <returns>Connection result</returns>
        Boolean ConnectBySsid(AdapterDescription description, String ssid);

        /// <summary>
        /// Disconnect from current network
        /// </summary>
        /// <param name="description">Network adapter description</param>
        /// <returns>Connection result</returns>
        Boolean Disconnect(AdapterDescription description);
    }
}
