/*
 * Simulates a Wi-Fi service provider with one fixed adapter, a fixed profile list and a synthetic
 * set of twelve access points whose signal strength is rolled on every scan. The first
 * GetScanResult call builds the access point templates. Each later call returns fresh copies with
 * a new random RSSI, while a per-access-point skip counter hides some of them for several scans in
 * a row. Connect and disconnect calls only swap a stored connection-state description, which
 * GetAdapterConnectionStateDescription returns. After Dispose, every query and connect method
 * throws ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Diagnostics;

namespace LorlaTo.Core.Data.Scan
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class WlanServiceProviderDebug : IWlanServiceProvider
    {
        #region Fields
        private bool m_IsDisposed = false;
        private readonly IDebug m_Debug;
        /// <summary>
        /// Drives the random BSSIDs, RSSI values and skip rolls. Seeding it through the second
        /// constructor makes the sequence repeat for the same seed and the same order of calls.
        /// </summary>
        private readonly Random m_Random;
        /// <summary>
        /// Template access points, built once on the first scan; the templates themselves never get
        /// an RSSI.
        /// </summary>
        private readonly List<AccessPointScanResult> m_AccessPoints;
        /// <summary>
        /// Parallel to m_AccessPoints by index: 0 means the access point takes part in the next
        /// scan, and a positive value counts the scans it still sits out.
        /// </summary>
        private readonly List<int> m_SkipList;
        /// <summary>
        /// Replaced by ConnectByProfile and ConnectBySsid, and reset to Default by Disconnect.
        /// </summary>
        private AdapterConnectionStateDescription m_AdapterConnectionStateDescriptionCurrent;
        #endregion

        public string Description
        {
            get
            {
                return "WlanService.Debug";
            }
        }

        public event AdapterDescriptionEventHandler AdapterActivated;
        public event AdapterDescriptionEventHandler AdapterDeactivated;

        public WlanServiceProviderDebug(IDebug debug = null)
        {
            m_IsDisposed = false;
            m_Debug = debug;
            m_Random = new Random();
            m_AccessPoints = new List<AccessPointScanResult>();
            m_SkipList = new List<int>();
            m_AdapterConnectionStateDescriptionCurrent = AdapterConnectionStateDescription.Default;
        }
        public WlanServiceProviderDebug(int seed, IDebug debug = null)
        {
            m_IsDisposed = false;
            m_Debug = debug;
            m_Random = new Random(seed);
            m_AccessPoints = new List<AccessPointScanResult>();
            m_SkipList = new List<int>();
            m_AdapterConnectionStateDescriptionCurrent = AdapterConnectionStateDescription.Default;
        }

        public void Dispose()
        {
            // Only sets the flag; nothing is released, and repeated calls have no further effect.
            if(!m_IsDisposed)
            {
                m_IsDisposed = true;
            }
        }

        public IEnumerable<AdapterDescription> GetAdapterDescriptions()
        {
            if(m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }

            // A new list is built on every call, but it always holds the same single adapter with
            // the same Guid and name.
            return new List<AdapterDescription>()
            {
                new AdapterDescription(Guid.Parse("CA805382-32BE-4FBB-B3AF-A2A856F81BEC"), "Debug Wi-Fi Adapter"),
            };
        }

        public AdapterStateType GetAdapterStateType(AdapterDescription description)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }

            // Reports Ready for any description passed in, including one this provider never
            // listed.
            return AdapterStateType.Ready;
        }

        public AdapterConnectionStateDescription GetAdapterConnectionStateDescription(AdapterDescription description)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }

            return m_AdapterConnectionStateDescriptionCurrent;
        }

        public ScanResult GetScanResult(AdapterDescription description, bool isHiddenIncluded)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }

            // The templates are built only on the first scan, so later scans reuse the same
            // BSSIDs, names and channels.
            if (m_AccessPoints.Count == 0)
            {
                var networkNames = this.GetNetworkNames();
                var channels = this.GetChannels();

                for (var i = 0; i < 12; i++)
                {
                    var accessPoint = new AccessPointScanResult(Mac.GetRandom(m_Random));

                    // Both lists hold twelve entries and i runs from 0 to 11, so each access point
                    // gets the name and channel at its own index and the modulo never wraps.
                    accessPoint.Ssid = networkNames[i % networkNames.Count];
                    accessPoint.Type = AccessPointType.Infrastructure;
                    accessPoint.Channel = channels[i % channels.Count];
                    accessPoint.PhyTypes = PhyType.Ht_Ieee80211n;
                    accessPoint.SecurityTypes = SecurityType.Wpa2Personal;

                    m_AccessPoints.Add(accessPoint);

                    // Adds the matching skip counter, so both lists keep the same length and
                    // order.
                    m_SkipList.Add(0);
                }
            }

            var scanResult = new ScanResult(m_AccessPoints.Count);

            var rssiMin = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi);
            // The upper bound lies 40 percent of the way from the parameter's minimum to its
            // maximum. For example, with a range of -100 to 0 the rolled values fall between -100
            // and -60.
            var rssiMax = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi) + 0.4 * (AccessPointParameters.GetMaxValue(AccessPointParameterType.Rssi) - AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi));

            for (var i = 0; i < m_AccessPoints.Count; i++)
            {
                if (m_SkipList[i] == 0)
                {
                    // The random offset is rounded to a whole number before it is added to the
                    // minimum, so each reading is an integer step above it.
                    var rssi = rssiMin + Math.Round(m_Random.NextDouble() * (rssiMax - rssiMin));

                    // A reading that lands exactly on the minimum counts as not heard and is left
                    // out of this result, but the skip roll below still happens.
                    if (rssi != AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi))
                    {
                        // A fresh copy is stored, so the caller's result never shares objects with
                        // the templates.
                        var accessPoint = new AccessPointScanResult(m_AccessPoints[i].Bssid);
                        accessPoint.Ssid = m_AccessPoints[i].Ssid;
                        accessPoint.Type = m_AccessPoints[i].Type;
                        accessPoint.Channel = m_AccessPoints[i].Channel;
                        accessPoint.PhyTypes = m_AccessPoints[i].PhyTypes;
                        accessPoint.SecurityTypes = m_AccessPoints[i].SecurityTypes;
                        accessPoint.Rssi = rssi;

                        scanResult.Registry.Set(accessPoint.Bssid, accessPoint);
                    }

                    // About one in eight access points per scan starts a skip streak; Next(3, 9)
                    // yields a value from 3 to 8.
                    if(m_Random.Next() % 8 == 0)
                    {
                        m_SkipList[i] = m_Random.Next(3, 9);
                    }
                }
                else
                {
                    // Example: a counter of 3 hides the access point for the next three scans as
                    // it drops from 3 to 0, and it is rolled again on the fourth.
                    m_SkipList[i]--;
                }
            }

            return scanResult;
        }
        /// <summary>
        /// Twelve names, matched one to one with the access point indexes by GetScanResult.
        /// </summary>
        private List<string> GetNetworkNames()
        {
            return new List<string>()
            {
                "Home 24", "Home 5", "MyNeighbour0", "TP-Link_7E34", "Microtik_67", "67_0988_Network"
                , "Coffee_Time", "Devil_666", "Roll", "Asus_1", "StationB", "BG_09_I"
            };
        }
        /// <summary>
        /// Twelve channels, in the same index order as the names.
        /// </summary>
        private List<Channel> GetChannels()
        {
            return new List<Channel>()
            {
                new Channel(2412.0), new Channel(2462.0) //20
                , new Channel(2437.0, center: 2427.0, width: 0) //40
                , new Channel(2412.0, center: 2422, width: 0) //40-
                , new Channel(2422.0), new Channel(2437.0), new Channel(2417.0) //20
                , new Channel(2447.0, center: 2437.0, width: 0) //40
                , new Channel(2427.0), new Channel(2432.0), new Channel(2442.0) //20
                , new Channel(2412.0, center: 2422, width: 0) //40-
            };
        }

        public IEnumerable<string> GetProfiles(AdapterDescription description)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }

            return new List<string>()
            {
                "Wi-Fi Network 1", "Wi-Fi Network 2", "Wi-Fi Network 3"
            };
        }
        public string GetProfile(AdapterDescription description, string profile)
        {
            // The argument check runs before the disposal check, so a null profile throws
            // ParameterException even after Dispose.
            if(profile == null)
            {
                throw new ParameterException("profile", profile);
            }

            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }

            // Returns an empty string for any profile name, listed or not.
            return string.Empty;
        }
        public void SetProfile(AdapterDescription description, string ssid, string password, SecurityType security, bool hidden)
        {
            if (ssid == null)
            {
                throw new ParameterException("ssid", ssid);
            }

            // A password shorter than eight characters is rejected, as is a SecurityType value
            // that is not defined. Nothing is stored when all the checks pass.
            if(password == null || password.Length < 8)
            {
                throw new ParameterException("password", password);
            }

            if(!Enum.IsDefined(typeof(SecurityType), security))
            {
                throw new ParameterException("security", security);
            }

            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }
        }
        public bool ConnectByProfile(AdapterDescription description, string profile)
        {
            if (profile == null)
            {
                throw new ParameterException("profile", profile);
            }

            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }

            // The stored state uses the given profile name with a fixed Mac and number, and the
            // method always reports success.
            m_AdapterConnectionStateDescriptionCurrent = new AdapterConnectionStateDescription(profile, (Mac)"00:11:22:33:44:55", 300.0d);

            return true;
        }
        public bool ConnectBySsid(AdapterDescription description, string ssid)
        {
            if (ssid == null)
            {
                throw new ParameterException("ssid", ssid);
            }

            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }

            m_AdapterConnectionStateDescriptionCurrent = new AdapterConnectionStateDescription(ssid, (Mac)"00:11:22:33:44:55", 300.0d);

            return true;
        }
        public bool Disconnect(AdapterDescription description)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }

            // Resetting to Default makes GetAdapterConnectionStateDescription report the initial
            // state again.
            m_AdapterConnectionStateDescriptionCurrent = AdapterConnectionStateDescription.Default;

            return true;
        }

        private void RaiseAdapterActivatedEvent(AdapterDescription description)
        {
            // Wraps the description and hands it to OnAdapterActivated, which invokes the event
            // only when a handler is attached.
            var eventArgs = new AdapterDescriptionEventArgs(description);
            OnAdapterActivated(eventArgs);
        }
        private void OnAdapterActivated(AdapterDescriptionEventArgs args)
        {
            AdapterActivated?.Invoke(this, args);
        }
        private void RaiseAdapterDeactivatedEvent(AdapterDescription description)
        {
            // Follows the same pattern as the activation path, for AdapterDeactivated.
            var eventArgs = new AdapterDescriptionEventArgs(description);
            OnAdapterDeactivated(eventArgs);
        }
        private void OnAdapterDeactivated(AdapterDescriptionEventArgs args)
        {
            AdapterDeactivated?.Invoke(this, args);
        }

        private string GetDebuggerDisplay()
        {
            return "WlanServiceProviderDebug";
        }
    }
}
