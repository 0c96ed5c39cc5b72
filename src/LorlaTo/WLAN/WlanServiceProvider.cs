/*
 * Wraps the native WLAN API in Zeroconf.Wlan behind one handle and turns its asynchronous scan,
 * connect and disconnect requests into blocking calls. Each request starts the native call through
 * SyncBox.WaitForOperation under a string key built from the adapter Guid, plus the SSID or
 * profile for connections. The notification callback completes it with PulseForOperation using the
 * same key and true or false, so both key formats must stay identical. Scan joins the BSS list
 * with the available-network list into AccessPointSnapshot objects. Adapter events are raised from
 * inside the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using BaseFramework.Diagnostics;
using LorlaTo.Base.Enums;
using LorlaTo.Infrastructure.WiFi;

namespace LorlaTo.WLAN
{
    public class WlanServiceProvider : IDisposable
    {
        /// <summary>
        /// Makes Dispose idempotent, so the native handle is closed at most once.
        /// </summary>
        private bool m_IsDisposed;
        private IntPtr m_Handle;

        /// <summary>
        /// Held in a field so the delegate registered with the native side stays reachable as long
        /// as this instance.
        /// </summary>
        private readonly Zeroconf.WlanNotificationHandler m_WlanNotificationHandler;
        /// <summary>
        /// Matches waiting calls to notification results by string key; the formats are built in
        /// the request methods and in the notification callback.
        /// </summary>
        private readonly SyncBox<String> m_SyncBox;
        /// <summary>
        /// Entries are added in GetAdapterDescriptions and never removed, so the same adapter Guid
        /// keeps the same AdapterDescription object.
        /// </summary>
        private readonly Dictionary<Guid, AdapterDescription> m_AdapterDescriptions;

        public event GuidEventHandler AdapterDetected;
        public event GuidEventHandler AdapterRemoved;
        public event GuidEventHandler AdapterConnected;
        public event GuidEventHandler AdapterDisconnected;

        public WlanServiceProvider()
        {
            m_IsDisposed = false;
            m_WlanNotificationHandler = WlanServiceProvider_WlanNotificationReceived;
            m_SyncBox = new SyncBox<String>();
            m_AdapterDescriptions = new Dictionary<Guid, AdapterDescription>(5);

            // Registration follows opening. If registration throws, Dispose closes the handle
            // before the exception is rethrown, so a failed constructor leaves no open handle. If
            // OpenHandle itself throws, there is nothing to close.
            m_Handle = Zeroconf.Wlan.OpenHandle(Zeroconf.WlanApiVersion.LongHorn);
            try
            {
                Zeroconf.Wlan.RegisterNotification(m_Handle, Zeroconf.WlanNotificationSource.All, m_WlanNotificationHandler);
            }
            catch (Exception)
            {
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// Closes the native handle when Dispose was never called.
        /// </summary>
        ~WlanServiceProvider()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Errors from CloseHandle are swallowed and the handle is zeroed regardless, so later
        /// calls skip the close.
        /// </summary>
        private void Dispose(bool managed)
        {
            if (!m_IsDisposed)
            {
                if (m_Handle != IntPtr.Zero)
                {
                    try
                    {
                        Zeroconf.Wlan.CloseHandle(m_Handle);
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        m_Handle = IntPtr.Zero;
                    }
                }
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Returns adapters in the order the native enumeration gives them, reusing cached
        /// descriptions. Each new description gets a reference back to this provider. WlanScanner
        /// takes element 0 of this list.
        /// </summary>
        public List<AdapterDescription> GetAdapterDescriptions()
        {
            Zeroconf.WlanInterfaceInfo[] interfaces = Zeroconf.Wlan.EnumInterfaces(m_Handle);
            List<AdapterDescription> result = new List<AdapterDescription>(interfaces.Length);

            foreach (Zeroconf.WlanInterfaceInfo interfaceInfo in interfaces)
            {
                AdapterDescription description;
                if (!m_AdapterDescriptions.TryGetValue(interfaceInfo.Guid, out description))
                {
                    description = new AdapterDescription(this, interfaceInfo.Guid, interfaceInfo.Description);
                    m_AdapterDescriptions.Add(interfaceInfo.Guid, description);
                }
                result.Add(description);
            }
            return result;
        }
        /// <summary>
        /// QueryInterface returns an object whose runtime type depends on the op code; each cast in
        /// these three methods must match the op code it asks for.
        /// </summary>
        internal Zeroconf.Dot11BssType GetAdapterBssType(AdapterDescription description)
        {
            return (Zeroconf.Dot11BssType)Zeroconf.Wlan.QueryInterface(m_Handle, description.Guid, Zeroconf.WlanInterfaceOpCode.BssType);
        }
        internal Zeroconf.WlanInterfaceState GetAdapterState(AdapterDescription description)
        {
            return (Zeroconf.WlanInterfaceState)Zeroconf.Wlan.QueryInterface(m_Handle, description.Guid, Zeroconf.WlanInterfaceOpCode.InterfaceState);
        }
        internal Zeroconf.WlanConnectionAttributes GetAdapterConnectionAttributes(AdapterDescription description)
        {
            return (Zeroconf.WlanConnectionAttributes)Zeroconf.Wlan.QueryInterface(m_Handle, description.Guid, Zeroconf.WlanInterfaceOpCode.CurrentConnection);
        }
        /// <summary>
        /// Returns null when description is null, when the adapter is not Connected, or when any
        /// query or BSSID conversion throws; failures are logged. The target pairs the connected
        /// BSSID, formatted by GetBssidFromBytes, with the profile name.
        /// </summary>
        public ConnectionTarget GetAdapterConnectionTarget(AdapterDescription description)
        {
            ConnectionTarget target;
            try
            {
                if ((description != null) && (GetAdapterState(description) == Zeroconf.WlanInterfaceState.Connected))
                {
                    Zeroconf.WlanConnectionAttributes connectionAttributes = GetAdapterConnectionAttributes(description);
                    target = new ConnectionTarget(GetBssidFromBytes(connectionAttributes.AssociationAttributes.Bssid), connectionAttributes.ProfileName);
                }
                else
                {
                    target = null;
                }
            }
            catch (Exception exception)
            {
                Program.Debugger.Log(ImportanceType.Warning, exception);
                target = null;
            }
            return target;
        }

        /// <summary>
        /// Blocks for up to 10 seconds until the callback pulses "{guid} :: scan". Only a true
        /// result, sent on ScanComplete, goes on to read results.
        /// </summary>
        public List<Core.AccessPointSnapshot> Scan(AdapterDescription description, bool hidden)
        {
            Action<IntPtr, Guid> scanFunc = Zeroconf.Wlan.Scan;
            Boolean? scanned = (Boolean?)m_SyncBox.WaitForOperation(string.Format("{0} :: scan", description.Guid), TimeSpan.FromSeconds(10), scanFunc, m_Handle, description.Guid);
            if (scanned == true)
            {
                // Both lists are read only after the scan completed. BSS entries give per-radio
                // data, and available networks give the PHY types and auth algorithm for each
                // SSID.
                Zeroconf.WlanBssEntryExtended[] BssListEx = Zeroconf.Wlan.GetNetworkBssList(m_Handle, description.Guid);
                Zeroconf.WlanAvailableNetwork[] AvailableNetworks = Zeroconf.Wlan.GetAvailableNetworkList(m_Handle, description.Guid, Zeroconf.WlanGetAvailableNetworksFlags.IncludeAdhocNetworks | Zeroconf.WlanGetAvailableNetworksFlags.IncludeManualHiddenNetworks);
                List<Core.AccessPointSnapshot> result = new List<Core.AccessPointSnapshot>(BssListEx.Length);

                for (int i = 0; i < BssListEx.Length; i++)
                {
                    Zeroconf.WlanBssEntryExtended bss = BssListEx[i];
                    Zeroconf.WlanAvailableNetwork? possibleAvailableNetwork = null;
                    // Matching is by SSID text only and the first hit wins, so BSS entries sharing
                    // an SSID all take the same network's data.
                    foreach (Zeroconf.WlanAvailableNetwork availableNetwork in AvailableNetworks)
                    {
                        if (availableNetwork.Ssid.Value.Equals(bss.BssEntry.Ssid.Value))
                        {
                            possibleAvailableNetwork = availableNetwork;
                            break;
                        }
                    }

                    // Entries with no matching available network are kept only when hidden is
                    // true. They then get their PHY type from the BSS entry and Unknown security.
                    if (possibleAvailableNetwork.HasValue | hidden)
                    {
                        string BSSID = GetBssidFromBytes(bss.BssEntry.Bssid);

                        string SSID = bss.BssEntry.Ssid.Value;
                        // Null, empty, or NUL-led SSIDs are all reported as string.Empty.
                        if (SSID == null || SSID.Length == 0 || SSID[0].Equals('\0'))
                        {
                            SSID = string.Empty;
                        }

                        AccessPointType networkType = GetNetworkType(bss.BssEntry.BssType);
                        // The BSS centre frequency is turned into a channel number by
                        // ChannelDescription.GetNumber.
                        int channel = Core.ChannelDescription.GetNumber((int)bss.BssEntry.CenterFrequency);
                        List<PhyType> phyTypes = new List<PhyType>();
                        if (possibleAvailableNetwork.HasValue)
                        {
                            foreach (Zeroconf.Dot11PhyType phyType in possibleAvailableNetwork.Value.PhyTypes)
                            {
                                PhyType type = GetPhyType(phyType);
                                if (type != PhyType.Unknown)
                                {
                                    phyTypes.Add(type);
                                }
                            }
                        }
                        // Fallback when there was no match or the network gave no known PHY type.
                        // This type may itself be Unknown, but the list is never empty, so the
                        // index below is valid.
                        if (phyTypes.Count == 0)
                        {
                            PhyType type = GetPhyType(bss.BssEntry.PhyType);
                            phyTypes.Add(type);
                        }
                        // After the ascending sort, the last element is the greatest PhyType
                        // value, and that one is reported as the primary PHY.
                        phyTypes.Sort();
                        PhyType primaryPhyType = phyTypes[phyTypes.Count - 1];
                        SecurityType securityType = possibleAvailableNetwork.HasValue ? GetSecurityType(possibleAvailableNetwork.Value.DefaultAuthAlgorithm) : SecurityType.Unknown;
                        // RSSI is clamped into [DBM_MIN, DBM_MAX]; a reading below DBM_MIN becomes
                        // DBM_MIN, one above DBM_MAX becomes DBM_MAX.
                        double signalStrength = Math.Max(Core.AccessPointSnapshot.DBM_MIN, Math.Min(bss.BssEntry.Rssi, Core.AccessPointSnapshot.DBM_MAX));
                        // Channel width is derived from the primary PHY, the channel number and
                        // the raw information elements.
                        Core.ChannelDescription channelBandwidth = Core.AccessPointSnapshot.GetChannelDescriptionFrom(primaryPhyType, channel, bss.IeData);
                        Core.AccessPointSnapshot snapshot = new Core.AccessPointSnapshot(BSSID, SSID, networkType, channelBandwidth, primaryPhyType, phyTypes, securityType, signalStrength, bss.IeData);
                        result.Add(snapshot);
                    }
                }
                return result;
            }
            // Reached for any wait result other than true, including ScanFail's false.
            throw new TimeoutException("Scan failed or operation timed out.");
        }
        private AccessPointType GetNetworkType(Zeroconf.Dot11BssType type)
        {
            switch (type)
            {
                case Zeroconf.Dot11BssType.Infrastructure: return AccessPointType.Infrastructure;
                case Zeroconf.Dot11BssType.Independent: return AccessPointType.AdHoc;
                case Zeroconf.Dot11BssType.Any: return AccessPointType.Any;
                // Unlisted BSS types fall back to Infrastructure rather than failing.
                default: return AccessPointType.Infrastructure;
            }
        }
        /// <summary>
        /// Any native PHY identifier not listed maps to Unknown, which Scan leaves out of an
        /// available network's PHY list.
        /// </summary>
        private PhyType GetPhyType(Zeroconf.Dot11PhyType type)
        {
            switch (type)
            {
                case Zeroconf.Dot11PhyType.Ofdm: return PhyType.A_Ofdm;
                case Zeroconf.Dot11PhyType.HrDsss: return PhyType.B_HrDsss;
                case Zeroconf.Dot11PhyType.Erp: return PhyType.G_Erp;
                case Zeroconf.Dot11PhyType.Ht: return PhyType.N_Ht;
                case Zeroconf.Dot11PhyType.Vht: return PhyType.Ac_Vht;
                case Zeroconf.Dot11PhyType.Ofdma: return PhyType.Ax_He;
                default: return PhyType.Unknown;
            }
        }
        /// <summary>
        /// Only the listed algorithms are recognized; any other value gives SecurityType.Unknown.
        /// </summary>
        private SecurityType GetSecurityType(Zeroconf.Dot11AuthAlgorithm algorithm)
        {
            switch (algorithm)
            {
                case Zeroconf.Dot11AuthAlgorithm.Open: return SecurityType.Open;
                case Zeroconf.Dot11AuthAlgorithm.SharedKey: return SecurityType.Wep;
                case Zeroconf.Dot11AuthAlgorithm.Wpa: return SecurityType.WpaEnterprise;
                case Zeroconf.Dot11AuthAlgorithm.WpaPsk: return SecurityType.WpaPersonal;
                case Zeroconf.Dot11AuthAlgorithm.Rsna: return SecurityType.Wpa2Enterprise;
                case Zeroconf.Dot11AuthAlgorithm.RsnaPsk: return SecurityType.Wpa2Personal;
                case Zeroconf.Dot11AuthAlgorithm.Sae: return SecurityType.Wpa3Personal;
                default: return SecurityType.Unknown;
            }
        }
        /// <summary>
        /// Returns an empty array, never null, when the profile list cannot be read; the failure is
        /// logged.
        /// </summary>
        public string[] GetAdapterProfileNames(AdapterDescription description)
        {
            Zeroconf.WlanProfileInfo[] profileInfos;
            string[] result;
            try
            {
                profileInfos = Zeroconf.Wlan.GetProfileList(m_Handle, description.Guid);
                result = new string[profileInfos.Length];
                for (int i = 0; i < profileInfos.Length; i++)
                {
                    result[i] = profileInfos[i].ProfileName;
                }
            }
            catch (Exception exception)
            {
                Program.Debugger.Log(ImportanceType.Warning, exception);
                result = new string[0];
            }
            return result;
        }
        /// <summary>
        /// Runs a scan and then the connection, each as a blocking wait. The connection wait, up to
        /// 20 seconds, ends on the key built from the notification's profile name, so it completes
        /// only when that name equals ssid. Returns true only after ConnectionComplete.
        /// </summary>
        public Boolean ConnectBySsid(AdapterDescription description, String ssid)
        {
            Action<IntPtr, Guid> scanFunc = Zeroconf.Wlan.Scan;
            Boolean? scanned = (Boolean?)m_SyncBox.WaitForOperation(string.Format("{0} :: scan", description.Guid), TimeSpan.FromSeconds(10), scanFunc, m_Handle, description.Guid);
            Action<IntPtr, Guid, String> connectFunc = Zeroconf.Wlan.ConnectBySsid;
            Boolean? connected = (Boolean?)m_SyncBox.WaitForOperation(string.Format("{0} :: {1} :: connection", description.Guid, ssid), TimeSpan.FromSeconds(20), connectFunc, m_Handle, description.Guid, ssid);
            return connected == true;
        }
        /// <summary>
        /// Same sequence as ConnectBySsid, but the key carries the profile name, which is what
        /// connection notifications report.
        /// </summary>
        public Boolean ConnectByProfile(AdapterDescription description, String profile)
        {
            Action<IntPtr, Guid> scanFunc = Zeroconf.Wlan.Scan;
            Boolean? scanned = (Boolean?)m_SyncBox.WaitForOperation(string.Format("{0} :: scan", description.Guid), TimeSpan.FromSeconds(10), scanFunc, m_Handle, description.Guid);
            Action<IntPtr, Guid, String> connectFunc = Zeroconf.Wlan.ConnectByProfile;
            Boolean? connected = (Boolean?)m_SyncBox.WaitForOperation(string.Format("{0} :: {1} :: connection", description.Guid, profile), TimeSpan.FromSeconds(20), connectFunc, m_Handle, description.Guid, profile);
            return connected == true;
        }
        /// <summary>
        /// Returns true at once when the adapter is not Connected. Otherwise it waits up to 10
        /// seconds for the Disconnected notification, which pulses true.
        /// </summary>
        public Boolean Disconnect(AdapterDescription description)
        {
            if ((Zeroconf.WlanInterfaceState)Zeroconf.Wlan.QueryInterface(m_Handle, description.Guid, Zeroconf.WlanInterfaceOpCode.InterfaceState) == Zeroconf.WlanInterfaceState.Connected)
            {
                Action<IntPtr, Guid> disconnectFunc = Zeroconf.Wlan.Disconnect;
                Boolean? disconnected = (Boolean?)m_SyncBox.WaitForOperation(string.Format("{0} :: disconnection", description.Guid), TimeSpan.FromSeconds(10), disconnectFunc, m_Handle, description.Guid);
                return disconnected == true;
            }
            return true;
        }

        /// <summary>
        /// Formats bytes as colon-separated uppercase hex pairs. For example,
        /// {0x00,0x1A,0x2B,0x3C,0x4D,0x5E} gives "00:1A:2B:3C:4D:5E". The capacity 3n-1 is exactly
        /// that length: 17 for six bytes.
        /// </summary>
        private static String GetBssidFromBytes(Byte[] bytes)
        {
            if (bytes == null)
            {
                throw new Core.Exceptions.ParameterException("bytes", bytes);
            }

            StringBuilder stringBuilder = new StringBuilder(3 * bytes.Length - 1);
            for (int i = 0; i < bytes.Length; i++)
            {
                if (i != 0)
                {
                    stringBuilder.Append(":");
                }
                string byteString = bytes[i].ToString("X2");
                stringBuilder.Append(byteString);
            }
            return stringBuilder.ToString();
        }

        private void OnAdapterDetected(GuidEventArgs args)
        {
            AdapterDetected?.Invoke(this, args);
        }
        private void OnAdapterRemoved(GuidEventArgs args)
        {
            AdapterRemoved?.Invoke(this, args);
        }
        private void OnAdapterConnected(GuidEventArgs args)
        {
            AdapterConnected?.Invoke(this, args);
        }
        private void OnAdapterDisconnected(GuidEventArgs args)
        {
            AdapterDisconnected?.Invoke(this, args);
        }

        /// <summary>
        /// Only ACM notifications are handled; other sources and unlisted ACM codes are ignored.
        /// Pulses and events are issued from inside this callback.
        /// </summary>
        private void WlanServiceProvider_WlanNotificationReceived(Guid guid, Zeroconf.WlanNotificationSource source, UInt32 code, Object data)
        {
            if (source != Zeroconf.WlanNotificationSource.Acm) return;

            Zeroconf.WlanNotificationCodeAcm acmEventCode = (Zeroconf.WlanNotificationCodeAcm)code;

            switch (acmEventCode)
            {
                case Zeroconf.WlanNotificationCodeAcm.ScanComplete:
                    {
                        m_SyncBox.PulseForOperation(String.Format("{0} :: scan", guid), true);
                        break;
                    }
                case Zeroconf.WlanNotificationCodeAcm.ScanFail:
                    {
                        m_SyncBox.PulseForOperation(String.Format("{0} :: scan", guid), false);
                        break;
                    }
                case Zeroconf.WlanNotificationCodeAcm.ConnectionComplete:
                    {
                        // For connection codes, data carries a WlanConnectionNotification. Its
                        // profile name forms the key that ConnectBySsid and ConnectByProfile wait
                        // on.
                        Zeroconf.WlanConnectionNotification wlanConnectionNotification = (Zeroconf.WlanConnectionNotification)data;
                        m_SyncBox.PulseForOperation(String.Format("{0} :: {1} :: connection", guid, wlanConnectionNotification.ProfileName), true);
                        OnAdapterConnected(new GuidEventArgs(guid));
                        break;
                    }
                case Zeroconf.WlanNotificationCodeAcm.ConnectionAttemptFail:
                    {
                        Zeroconf.WlanConnectionNotification wlanConnectionNotification = (Zeroconf.WlanConnectionNotification)data;
                        m_SyncBox.PulseForOperation(String.Format("{0} :: {1} :: connection", guid, wlanConnectionNotification.ProfileName), false);
                        break;
                    }
                case Zeroconf.WlanNotificationCodeAcm.InterfaceArrival:
                    {
                        GuidEventArgs args = new GuidEventArgs(guid);
                        OnAdapterDetected(args);
                        break;
                    }
                case Zeroconf.WlanNotificationCodeAcm.InterfaceRemoval:
                    {
                        // WlanScanner listens for this event to drop its cached adapter.
                        GuidEventArgs args = new GuidEventArgs(guid);
                        OnAdapterRemoved(args);
                        break;
                    }
                case Zeroconf.WlanNotificationCodeAcm.Disconnecting:
                    {
                        Zeroconf.WlanConnectionNotification wlanConnectionNotification = (Zeroconf.WlanConnectionNotification)data;
                        // Pulses a separate "disconnecting" key with false. Disconnect waits on
                        // the "{guid} :: disconnection" key, which only the Disconnected case
                        // completes.
                        m_SyncBox.PulseForOperation(String.Format("{0} :: {1} :: disconnecting", guid, wlanConnectionNotification.ProfileName), false);
                        break;
                    }
                case Zeroconf.WlanNotificationCodeAcm.Disconnected:
                    {
                        // Completes the wait in Disconnect with true before raising
                        // AdapterDisconnected.
                        m_SyncBox.PulseForOperation(String.Format("{0} :: disconnection", guid), true);
                        OnAdapterDisconnected(new GuidEventArgs(guid));
                        break;
                    }
            }
        }
    }
}
