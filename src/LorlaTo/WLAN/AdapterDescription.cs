using System;
using System.Collections.Generic;

using LorlaTo.Core;
using LorlaTo.Core.Exceptions;
using LorlaTo.WLAN.Zeroconf;


namespace LorlaTo.WLAN
{

  /// <summary>
  /// Wifi adapter wrapper.
  /// </summary>
  public class AdapterDescription
  {

    #region Fields
    /// <summary>
    /// Every property and operation is delegated to this provider, so the adapter holds no state of
    /// its own beyond its GUID and description.
    /// </summary>
    private readonly WlanServiceProvider m_Provider;
    #endregion // Fields

    #region Properties
    /// <summary>
    /// Gets the GUID of the adapter.
    /// </summary>
    public Guid Guid
    {
      get
      {
        return m_Guid;
      }
    }
    private readonly Guid m_Guid;

    /// <summary>
    /// Gets the description text of the adapter.
    /// </summary>
    public string Description
    {
      get
      {
        return m_Description;
      }
    }
    private readonly string m_Description;

    /// <summary>
    /// Gets the BSS type of the adapter.
    /// </summary>
    internal Dot11BssType BssType
    {
      get
      {
        // This is queried from the provider on every read and is not cached, so consecutive reads
        // can differ.
        return m_Provider.GetAdapterBssType(this);
      }
    }
    /// <summary>
    /// Gets the operational state of the adapter.
    /// </summary>
    internal WlanInterfaceState State
    {
      get
      {
        return m_Provider.GetAdapterState(this);
      }
    }
    /// <summary>
    /// Gets current connection attributes of the adapter.
    /// </summary>
    internal WlanConnectionAttributes ConnectionAttributes
    {
      get
      {
        return m_Provider.GetAdapterConnectionAttributes(this);
      }
    }
    
    /// <summary>
    /// Gets current connection target of the adapter.
    /// </summary>
    public ConnectionTarget ConnectionTarget
    {
      get
      {
        // The target is looked up live on each access and is not stored on the adapter.
        return m_Provider.GetAdapterConnectionTarget(this);
      }
    }

    #endregion // Properties

    #region Constructors
    /// <summary>
    /// Initializes new instance of AdapterDescription class.
    /// </summary>
    /// <param name="provider">
    /// Parent <see cref="WlanServiceProvider"/> instance.
    /// </param>
    /// <param name="guid">
    /// The GUID of the adapter.
    /// </param>
    /// <param name="description">
    /// The description string of the adapter.
    /// </param>
    public AdapterDescription(WlanServiceProvider provider, Guid guid, string description)
      : base()
    {
      // A provider is required because every member calls into it.
      if (provider == null) { throw new ParameterException("provider", provider); }

      m_Provider = provider;
      m_Guid = guid;
      // The description may be null, because it is not checked.
      m_Description = description;
    }
    #endregion // Constructors

    #region Methods
    /// <summary>
    /// Performs a scan via WLAN API.
    /// </summary>
    /// <param name="hidden">
    /// Indicates if the scan should search hidden networks.
    /// </param>
    /// <returns>
    /// Returns the access points detected by the scanner.
    /// </returns>
    public List<AccessPointSnapshot> Scan(bool hidden)
    {
      // Scanning runs through the owning provider, which identifies the adapter by passing this
      // instance.
      return m_Provider.Scan(this, hidden);
    }

    /// <summary>
    /// Gets the list of network profile names of the adapter.
    /// </summary>
    /// <returns>
    /// List of the network profile names of the adapter.
    /// </returns>
    public string[] GetAdapterProfileNames()
    {
      return m_Provider.GetAdapterProfileNames(this);
    }

    /// <summary>
    /// Connects to a network by SSID.
    /// </summary>
    /// <param name="ssid">
    /// A SSID of the network. 
    /// </param>
    /// <returns>
    /// Returns TRUE if the connection succeeded; otherwise FALSE.
    /// </returns>
    public bool ConnectBySsid(string ssid)
    {
      return m_Provider.ConnectBySsid(this, ssid);
    }
    /// <summary>
    /// Connects to a network by profile name.
    /// </summary>
    /// <param name="profile">
    /// A profile name of the network. 
    /// </param>
    /// <returns>
    /// Returns TRUE if the connection succeeded; otherwise FALSE.
    /// </returns>
    public bool ConnectByProfile(string profile)
    {
      return m_Provider.ConnectByProfile(this, profile);
    }

    /// <summary>
    /// Disconnects the adapter from any network.
    /// </summary>
    public bool Disconnect()
    {
      return m_Provider.Disconnect(this);
    }
    #endregion // Methods

  }  // Of AdapterDescription

}  // Of LorlaTo
