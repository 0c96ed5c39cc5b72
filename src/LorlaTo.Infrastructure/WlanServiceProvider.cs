using System;
using System.Collections.Generic;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Infrastructure.Zeroconf;

namespace LorlaTo.Infrastructure
{
	/// <summary>
	/// IWlanServiceProvider interface implementation.
	/// </summary>
	public class WlanServiceProvider : IWlanServiceProvider, IDisposable
	{
		#region IWlanService members
		/// <summary>
		/// Occurs when adapter was detected.
		/// </summary>
		public event GuidEventHandler AdapterDetected;

		/// <summary>
		/// Occurs when adapter was removed.
		/// </summary>
		public event GuidEventHandler AdapterRemoved;

		/// <summary>
		/// Occurs when adapter was connected to a network.
		/// </summary>
		public event GuidEventHandler AdapterConnected;

		/// <summary>
		/// Occurs when adapter was disconnected.
		/// </summary>
		public event GuidEventHandler AdapterDisconnected;
		#endregion

		#region Private members
		private IDebug m_Debug;
		private bool m_IsDisposed;
		private IntPtr m_Handle;
		private readonly WlanNotificationHandler m_WlanNotificationHandler;
		private readonly SyncBox<string> m_SyncBox;
		private readonly Dictionary<Guid, AdapterDescription> m_AdapterDescriptions;
		#endregion

		/// <summary>
		/// Constructor. Initializes WLAN API (opens handle).
		/// </summary>
		/// <param name="debug">IDebug for debug logging.</param>
		public WlanServiceProvider(IDebug debug = null)
		{
			m_Debug = debug;
			m_IsDisposed = false;

			//handlers
			m_WlanNotificationHandler = WlanServiceProvider_WlanNotificationReceived;

			//helper
			m_SyncBox = new SyncBox<string>();
			m_AdapterDescriptions = new Dictionary<Guid, AdapterDescription>(5);

			//run
			m_Handle = Wlan.OpenHandle(WlanApiVersion.LongHorn);
			// If registration fails, the handle opened above is closed before rethrowing, so a
			// failed constructor leaves no open handle.
			try {
				Wlan.RegisterNotification(m_Handle, WlanNotificationSource.All, m_WlanNotificationHandler);
			}
			catch (Exception) {
				Dispose();
				throw;
			}
		}

		/// <summary>
		/// Destructor calls Dispose(false).
		/// </summary>
		~WlanServiceProvider()
		{
			Dispose(false);
		}

		/// <summary>
		/// Standard disposable pattern implementation.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// The handle is already closed here, so finalization would only repeat the work.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes wlan api (closes handle).
		/// </summary>
		/// <param name="managed">true if both managed and unmanaged resources should be disposed;
		/// otherwise false if unmanaged resources only</param>
		private void Dispose(bool managed)
		{
			if (!m_IsDisposed) {
				// Dispose can run more than once, from Dispose() and from the finalizer. The
				// handle is zeroed in finally even when CloseHandle throws. Exceptions are
				// swallowed so the finalizer never throws.
				if (m_Handle != IntPtr.Zero) {
					try {
						Wlan.CloseHandle(m_Handle);
					}
					catch (Exception) {
					}
					finally {
						m_Handle = IntPtr.Zero;
					}
				}
				m_IsDisposed = true;
			}
		}

		/// <summary>
		/// Enumerates adapter descriptions.
		/// </summary>
		/// <returns>List of AdapterDescription objects.</returns>
		public List<AdapterDescription> GetAdapterDescriptions()
		{
			var descriptions = Wlan.EnumInterfaces(m_Handle);
			var result = new List<AdapterDescription>(descriptions.Length);
			foreach (var description in descriptions) {
				AdapterDescription adapterDescription;
				// Descriptions are cached by Guid, so repeated calls return the same instances.
				// Entries are never removed here, so an adapter that returns gets its earlier
				// instance back.
				if (!m_AdapterDescriptions.TryGetValue(description.Guid, out adapterDescription)) {
					adapterDescription = new AdapterDescription(this, description.Guid, description.Description);
					m_AdapterDescriptions.Add(description.Guid, adapterDescription);
				}
				result.Add(adapterDescription);
			}
			return result;
		}

		internal Dot11BssType GetAdapterBssType(AdapterDescription description)
		{
			return (Dot11BssType)Wlan.QueryInterface(m_Handle, description.Guid, WlanInterfaceOpCode.BssType);
		}

		/// <summary>
		/// Returns adapter state.
		/// </summary>
		/// <param name="description">AdapterDescription object for which to return state.</param>
		/// <returns>AdapterState value.</returns>
		public AdapterStateType GetAdapterState(AdapterDescription description)
		{
			var state = (WlanInterfaceState)Wlan.QueryInterface(m_Handle, description.Guid, WlanInterfaceOpCode.InterfaceState);
			// Only Connected and Disconnected are mapped. Intermediate states such as associating
			// or authenticating give Undefined.
			switch (state) {
				case WlanInterfaceState.Connected: return AdapterStateType.Enabled;
				case WlanInterfaceState.Disconnected: return AdapterStateType.Disabled;
			}
			return AdapterStateType.Undefined;
		}

		internal WlanConnectionAttributes GetAdapterConnectionAttributes(AdapterDescription description)
		{
			return (WlanConnectionAttributes)Wlan.QueryInterface(m_Handle, description.Guid, WlanInterfaceOpCode.CurrentConnection);
		}

		/// <summary>
		/// Returns adapter connection target.
		/// </summary>
		/// <param name="description">AdapterDescription object for which to return connection target.</param>
		/// <returns>ConnectionTarget connection target.</returns>
		public ConnectionTarget GetAdapterConnectionTarget(AdapterDescription description)
		{
			// Any failure, a null description or a state other than connected gives null.
			try {
				if (description != null && GetAdapterState(description) == AdapterStateType.Enabled) {
					var attributes = GetAdapterConnectionAttributes(description);
					return new ConnectionTarget(new Mac(attributes.AssociationAttributes.Bssid),
						attributes.ProfileName, attributes.AssociationAttributes.TransmittingRate);
				}
			}
			catch (Exception) {
			}
			return null;
		}

		/// <summary>
		/// Performs scan for specified adapter.
		/// </summary>
		/// <param name="description">AdapterDescription object for which to enumerate APs.</param>
		/// <param name="hidden">bool true - include hidden, false - do not include.</param>
		/// <returns>List<AccessPointSnapshot> object.</returns>
		public List<AccessPointSnapshot> Scan(AdapterDescription description, bool hidden)
		{
			// Blocks for up to 20 seconds until the notification handler pulses the "{guid} ::
			// scan" key. ScanComplete pulses true and ScanFail pulses false. A timeout yields
			// null, which GetValueOrDefault turns into false, so both failure and timeout reach
			// the TimeoutException below.
			if (((bool?)m_SyncBox.WaitForOperation($"{description.Guid} :: scan", TimeSpan.FromSeconds(20), new Action<IntPtr, Guid>(Wlan.Scan), m_Handle, description.Guid)).GetValueOrDefault()) {
				var networks = Wlan.GetNetworkBssList(m_Handle, description.Guid);
				var availableNetworks = Wlan.GetAvailableNetworkList(m_Handle, description.Guid,
					WlanGetAvailableNetworksFlags.IncludeAdhocNetworks | WlanGetAvailableNetworksFlags.IncludeManualHiddenNetworks);

				var result = new List<AccessPointSnapshot>(networks.Length);

				for (var i = 0; i < networks.Length; i++) {
					var network = networks[i];
					WlanAvailableNetwork? availableNetwork = null;
					// Matching is by SSID text and takes the first hit. Every BSS that shares an
					// SSID uses the same available-network entry for its PHY and security data.
					foreach (var net in availableNetworks) {
						if (net.Ssid.Value.Equals(network.BssEntry.Ssid.Value)) {
							availableNetwork = net;
							break;
						}
					}

					#region filter
					// Unless hidden is true, BSS entries with no SSID match in the available list
					// are dropped.
					if (availableNetwork.HasValue == true || hidden == true)
						#endregion
					{
						var ie = IeParser.Parse(network.IeData);
						var bssid = new Mac(network.BssEntry.Bssid);
						var ssid = network.BssEntry.Ssid.Value;
						// An SSID that starts with a NUL character is reported as empty, the same
						// as a null SSID.
						if (ssid == null || (ssid.Length > 0 && ssid[0].Equals('\0')))
							ssid = string.Empty;
						var networkType = GetNetworkType(network.BssEntry.BssType);
						var networkChannel = ChannelDescription.GetNumber((int)network.BssEntry.CenterFrequency);

						//phy types
						var phys = new List<PhyType>();
						if (availableNetwork != null) {
							foreach (var phytype in availableNetwork.Value.PhyTypes) {
								var phy = GetPhyType(phytype);
								if (phy != PhyType.None)
									phys.Add(phy);
							}
						}
						// Falls back to the BSS entry's own PHY type, which may be None, so the
						// list is never empty and the index below is always valid.
						if (phys.Count == 0) {
							var phy = GetPhyType(network.BssEntry.PhyType);
							phys.Add(phy);
						}
						phys.Sort();
						// After sorting, the last element is the highest PHY by enum order, and it
						// drives the channel width description.
						var maxPhyTypeForChannel = phys[phys.Count - 1];

						//security type:
						//1) try native wifi
						//2) try to parse ie element
						var securityType = availableNetwork.HasValue ? GetSecurityType(availableNetwork.Value.DefaultAuthAlgorithm) : SecurityType.Undefined;
						// Parsed IE data overrides the native value only for WPA3 or WPA2
						// Personal. WPA3 is checked first, so a network that advertises both is
						// reported as WPA3.
						if (ie.IsSecurityParsed == true) {
							if (ie.IsWpa3Personal == true) {
								securityType = SecurityType.WPA3Personal;
							} else if (ie.IsWpa2Personal == true) {
								securityType = SecurityType.WPA2Personal;

							}
						}

						//get rssi
						var rssi = Math.Max(-96d, Math.Min(-10d, network.BssEntry.Rssi));

						//channel bandwidth support (hardcode)
						var channel = Utils.GetChannelDescriptionFrom(maxPhyTypeForChannel, networkChannel, ie);

						var apInfo = new AccessPointSnapshot(bssid, ssid, networkType, channel,
							                        maxPhyTypeForChannel, phys, securityType, rssi, network.IeData);
						result.Add(apInfo);
					}
				}

				return result;
			}
			throw new TimeoutException("Scan failed or operation timed out.");
		}

		private AccessPointType GetNetworkType(Dot11BssType type)
		{
			switch (type) {
				case Dot11BssType.Independent:
					return AccessPointType.Ibss;
				case Dot11BssType.Any:
					return AccessPointType.Any;
			}
			// Every BSS type not listed here, including infrastructure, maps to Bss.
			return AccessPointType.Bss;
		}

		private PhyType GetPhyType(Dot11PhyType type)
		{
			switch (type) {
				case Dot11PhyType.Ofdm: return PhyType.Ofdm;
				case Dot11PhyType.HrDsss: return PhyType.Dsss;
				case Dot11PhyType.Erp: return PhyType.Erp;
				case Dot11PhyType.Ht: return PhyType.Ht;
				case Dot11PhyType.Vht: return PhyType.Vht;
				case Dot11PhyType.Ofdma: return PhyType.Ofdma;
			}
			// Unmapped PHY types become None, which the scan loop skips when it builds the list.
			return PhyType.None;
		}

		private SecurityType GetSecurityType(Dot11AuthAlgorithm algorithm)
		{
			switch (algorithm) {
				case Dot11AuthAlgorithm.Open: return SecurityType.Open;
				case Dot11AuthAlgorithm.SharedKey: return SecurityType.WEP;
				case Dot11AuthAlgorithm.Wpa: return SecurityType.WPAEnterprise;
				case Dot11AuthAlgorithm.WpaPsk: return SecurityType.WPAPersonal;
				case Dot11AuthAlgorithm.Rsna: return SecurityType.WPA2Enterprise;
				case Dot11AuthAlgorithm.RsnaPsk: return SecurityType.WPA2Personal;
				case Dot11AuthAlgorithm.Sae: return SecurityType.WPA3Personal;
			}
			return SecurityType.Undefined;
		}

		/// <summary>
		/// Gets adapter profile names.
		/// </summary>
		/// <param name="description">AdapterDescription object for which to return profile names.</param>
		/// <returns>string[] profiles.</returns>
		public string[] GetAdapterProfileNames(AdapterDescription description)
		{
			try {
				var info = Wlan.GetProfileList(m_Handle, description.Guid);
				var profiles = new string[info.Length];
				for (int i = 0; i < info.Length; i++) {
					profiles[i] = info[i].ProfileName;
				}
				return profiles;
			}
			catch (Exception) {
				// Any failure, such as an unknown adapter, gives an empty array rather than an
				// exception.
				return new string[0];
			}
		}

		/// <summary>
		/// Connects to wireless network via SSID name.
		/// </summary>
		/// <param name="description">AdapterDescription object on which scan is performed.</param>
		/// <param name="ssid">string SSID name char array.</param>
		/// <returns>bool True if connection operation was successfull, false otherwise.</returns>
		public bool ConnectBySsid(AdapterDescription description, string ssid)
		{
			// The result of this scan is ignored, and the connect below runs even when the scan
			// failed or timed out.
			m_SyncBox.WaitForOperation($"{description.Guid} :: scan",
				TimeSpan.FromSeconds(20), new Action<IntPtr, Guid>(Wlan.Scan), m_Handle, description.Guid);
			// The wait ends early only when a ConnectionComplete or ConnectionAttemptFail
			// notification carries a ProfileName equal to the ssid passed here. Otherwise it runs
			// the full 20 seconds and returns false.
			return ((bool?)m_SyncBox.WaitForOperation($"{description.Guid} :: {ssid} :: connection", TimeSpan.FromSeconds(20), new Action<IntPtr, Guid, string>(Wlan.ConnectBySsid), m_Handle, description.Guid, ssid)).GetValueOrDefault();
		}

		/// <summary>
		/// Connects to wireless network via existing profile name.
		/// </summary>
		/// <param name="description">AdapterDescription object on which scan is performed.</param>
		/// <param name="profile">string profile name.</param>
		/// <returns>bool True if connection operation was successfull, false otherwise.</returns>
		public bool ConnectByProfile(AdapterDescription description, string profile)
		{
			// The result of this scan is ignored, and the connect below runs even when the scan
			// failed or timed out.
			m_SyncBox.WaitForOperation($"{description.Guid} :: scan",
				TimeSpan.FromSeconds(20), new Action<IntPtr, Guid>(Wlan.Scan), m_Handle, description.Guid);
			// The key must match the one the handler builds from the notification's ProfileName,
			// so the profile string has to be given exactly as the system reports it.
			return ((bool?)m_SyncBox.WaitForOperation($"{description.Guid} :: {profile} :: connection", TimeSpan.FromSeconds(20), new Action<IntPtr, Guid, string>(Wlan.ConnectByProfile), m_Handle, description.Guid, profile)).GetValueOrDefault();
		}

		/// <summary>
		/// Disconnects from network.
		/// </summary>
		/// <param name="description">AdapterDescription object to perform disconnection.</param>
		/// <returns>bool True if disconnection operation was successfull, false otherwise.</returns>
		public bool Disconnect(AdapterDescription description)
		{
			WlanInterfaceState state = (WlanInterfaceState)Wlan.QueryInterface(m_Handle, description.Guid, WlanInterfaceOpCode.InterfaceState);
			// Waits only when connected. Otherwise no disconnect is issued and true is returned.
			// The wait key is pulsed when a Disconnected notification arrives.
			if (state == WlanInterfaceState.Connected)
				return ((bool?)m_SyncBox.WaitForOperation($"{description.Guid} :: disconnection", TimeSpan.FromSeconds(10), new Action<IntPtr, Guid>(Wlan.Disconnect), m_Handle, description.Guid)).GetValueOrDefault();
			return true;
		}

		/// <summary>
		/// Raises AdapterDetected event.
		/// </summary>
		/// <param name="args">GuidEventArgs object.</param>
		private void OnAdapterDetected(GuidEventArgs args)
		{
			// The null-conditional invoke reads the delegate once, so a subscriber removed on
			// another thread causes no null dereference.
			AdapterDetected?.Invoke(this, args);
		}

		/// <summary>
		/// Raises AdapterRemoved event.
		/// </summary>
		/// <param name="args">GuidEventArgs object.</param>
		private void OnAdapterRemoved(GuidEventArgs args)
		{
			AdapterRemoved?.Invoke(this, args);
		}

		/// <summary>
		/// Raises AdapterConnected event.
		/// </summary>
		/// <param name="args">GuidEventArgs object.</param>
		private void OnAdapterConnected(GuidEventArgs args)
		{
			AdapterConnected?.Invoke(this, args);
		}

		/// <summary>
		/// Raises AdapterDisconnected event.
		/// </summary>
		/// <param name="args">GuidEventArgs object.</param>
		private void OnAdapterDisconnected(GuidEventArgs args)
		{
			AdapterDisconnected?.Invoke(this, args);
		}

		/// <summary>
		/// Handler for WlanNotificationReceived event.
		/// </summary>
		/// <param name="guid"> Guid of an adapter.</param>
		/// <param name="source">Notification source.</param>
		/// <param name="code">Notification code.</param>
		/// <param name="data">Extra data (WlanConnectionNotification).</param>
		private void WlanServiceProvider_WlanNotificationReceived(Guid guid, WlanNotificationSource source, uint code, object data)
		{
			// Values outside the enum are logged with a placeholder name, while their numeric code
			// is still shown.
			var sourceName = Enum.IsDefined(typeof(WlanNotificationSource), source) ? source.ToString() : "…";
			string codeName;
			var sourceCode = (int)source;

			switch (source) {
				case WlanNotificationSource.Acm: {
						var acmCode = (WlanNotificationCodeAcm)code;
						codeName = Enum.IsDefined(typeof(WlanNotificationCodeAcm), acmCode) ? acmCode.ToString() : "…";
						switch (acmCode) {
							case WlanNotificationCodeAcm.ScanComplete:
								m_SyncBox.PulseForOperation($"{guid} :: scan", true);
								break;

							case WlanNotificationCodeAcm.ScanFail:
								m_SyncBox.PulseForOperation($"{guid} :: scan", false);
								break;

							case WlanNotificationCodeAcm.ConnectionComplete: {
									// For these codes, data must be a WlanConnectionNotification,
									// or the cast throws inside the callback.
									var connectionData = (WlanConnectionNotification)data;
									m_SyncBox.PulseForOperation($"{guid} :: {connectionData.ProfileName} :: connection", true);
									// The pulse comes before the event, so a waiting connect is
									// released even if a subscriber throws.
									OnAdapterConnected(new GuidEventArgs(guid));
									break;
								}

							case WlanNotificationCodeAcm.ConnectionAttemptFail: {
									var connectionData = (WlanConnectionNotification)data;
									m_SyncBox.PulseForOperation($"{guid} :: {connectionData.ProfileName} :: connection", false);
									break;
								}

							case WlanNotificationCodeAcm.InterfaceArrival: {
									var args = new GuidEventArgs(guid);
									OnAdapterDetected(args);
									break;
								}

							case WlanNotificationCodeAcm.InterfaceRemoval: {
									var args = new GuidEventArgs(guid);
									OnAdapterRemoved(args);
									break;
								}

							case WlanNotificationCodeAcm.Disconnecting: {
									var connectionData = (WlanConnectionNotification)data;
									m_SyncBox.PulseForOperation($"{guid} :: {connectionData.ProfileName} :: disconnecting", false);
									break;
								}

							case WlanNotificationCodeAcm.Disconnected: {
									m_SyncBox.PulseForOperation($"{guid} :: disconnection", true);
									OnAdapterDisconnected(new GuidEventArgs(guid));
									break;
								}
						}
					}
					break;

				// MSM notifications are only logged and never pulse a waiter.
				case WlanNotificationSource.Msm: {
						var msmCode = (WlanNotificationCodeMsm)code;
						codeName = Enum.IsDefined(typeof(WlanNotificationCodeMsm), msmCode) ? msmCode.ToString() : "…";
					}
					break;

				default:
					codeName = "…";
					break;
			}

			m_Debug?.Log(ImportanceType.Info, $"WLAN: {sourceName} ({sourceCode}) - {codeName} ({code})");
		}
	}
}
