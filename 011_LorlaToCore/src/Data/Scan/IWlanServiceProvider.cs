using System;
using System.Collections.Generic;

namespace LorlaTo.Core.Data.Scan
{
   /// <summary>
   /// Interface to implement service provider that will provide inspector with data.
   /// </summary>
   public interface IWlanServiceProvider : IDisposable
   {
      /// <summary>
      /// Event of an adapter activation.
      /// </summary>
      event AdapterDescriptionEventHandler AdapterActivated;

      /// <summary>
      /// Event of an adapter deactivation.
      /// </summary>
      event AdapterDescriptionEventHandler AdapterDeactivated;

      /// <summary>
      /// Gets a description of wlan provider.
      /// </summary>
      string Description { get; }

      /// <summary>
      /// Gets collection of wlan adapters.
      /// </summary>
      /// <returns>Collection of adapters.</returns>
      IEnumerable<AdapterDescription> GetAdapterDescriptions();

      /// <summary>
      /// Returns wlan adapter state.
      /// </summary>
      /// <param name="description">Adapter description.</param>
      /// <returns>Adapter state at the request moment.</returns>
      AdapterStateType GetAdapterStateType(AdapterDescription description);

      /// <summary>
      /// Returns an adapter connection state.
      /// </summary>
      /// <param name="description">Adapter description.</param>
      /// <returns>Connection state.</returns>
      AdapterConnectionStateDescription GetAdapterConnectionStateDescription(AdapterDescription description);

      /// <summary>
      /// Returns scan result of the specified adapter.
      /// </summary>
      /// <param name="description">Adapter description.</param>
      /// <param name="isHiddenIncluded">Include access points with hidden SSID into the result or not.</param>
      /// <returns>The result of scan.</returns>
      ScanResult GetScanResult(AdapterDescription description, bool isHiddenIncluded);

      /// <summary>
      /// Returns list of profile names for a specified adapter.
      /// </summary>
      /// <param name="description">Adapter description.</param>
      /// <returns>A list of adapter profiles.</returns>
      IEnumerable<string> GetProfiles(AdapterDescription description);

      /// <summary>
      /// Gets XML document of requested network profile.
      /// </summary>
      /// <param name="description">Adapter description.</param>
      /// <param name="profile">Profile name.</param>
      /// <returns>Profile XML, null if no such profile was detected.</returns>
      string GetProfile(AdapterDescription description, string profile);

      /// <summary>
      /// Sets profile to a specified adapter.
      /// </summary>
      /// <param name="description">Adapter description.</param>
      /// <param name="ssid">SSID of requested network.</param>
      /// <param name="password">Password to be applied to the profile.</param>
      /// <param name="security">Security mechanism to use.</param>
      /// <param name="hidden">True if network is hidden, false otherwise.</param>
      void SetProfile(AdapterDescription description, string ssid, string password, SecurityType security, bool hidden);

      /// <summary>
      /// Connects an adapter using a pre-defined profile.
      /// </summary>
      /// <param name="description">Adapter description.</param>
      /// <param name="profile">Profile name.</param>
      /// <returns>True if the operation was run successfully.</returns>
      bool ConnectByProfile(AdapterDescription description, string profile);

      /// <summary>
      /// Connects to network by SSID.
      /// </summary>
      /// <param name="description">Adapter description.</param>
      /// <param name="ssid">Network name.</param>
      /// <returns>True if the operation was run successfully.</returns>
      bool ConnectBySsid(AdapterDescription description, string ssid);

      /// <summary>
      /// Disconnects adapter.
      /// </summary>
      /// <param name="description">Adapter description.</param>
      /// <returns>True if the operation was run successfully.</returns>
      bool Disconnect(AdapterDescription description);
   }
}
