/*
 * Simulates a Wi-Fi service with one fixed adapter, a pool of twelve synthetic access points and
 * an in-memory connection state, without calling any real hardware. The first GetScanResult call
 * builds the pool with random MACs. Each later call reports those access points with fresh random
 * RSSI values and hides some for a few scans, using a per-entry counter kept in m_SkipList.
 * ConnectByProfile and ConnectBySsid overwrite the state that GetAdapterConnectionStateDescription
 * returns, and Disconnect resets it to Default. Every public method except Dispose throws
 * ObjectDisposedException once disposed, but argument checks run first in the methods that have
 * them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;

namespace LorlaTo.Core.Scan.Debugs
{
    /// <summary>
    /// The debugger shows the string from GetDebuggerDisplay, and nq drops the surrounding quotes.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class WlanServiceProviderDebug : IWlanServiceProvider
    {
        #region Fields

        /// <summary>
        /// Set once by Dispose, never cleared, and checked by every public method.
        /// </summary>
        private         bool       m_IsDisposed;
        private readonly IDebug    m_Debug;

        private readonly Random                      m_Random;
        /// <summary>
        /// Built lazily on the first scan. Its entries keep BSSID, SSID, channel and types but
        /// never get an Rssi, because each scan assigns RSSI on a copy.
        /// </summary>
        private readonly List<AccessPointScanResult> m_AccessPoints;
        /// <summary>
        /// Matches m_AccessPoints index for index and holds how many upcoming scans skip that
        /// access point; 0 means it is reported normally.
        /// </summary>
        private readonly List<Int32>                 m_SkipList;
        /// <summary>
        /// Starts as Default, is replaced by the Connect methods and is reset by Disconnect.
        /// </summary>
        private          AdapterConnectionStateDescription m_AdapterConnectionStateDescriptionCurrent;

        #endregion


        #region Constructor and destructor

        public WlanServiceProviderDebug(IDebug debug = null)
        {
            this.m_IsDisposed = false;
            this.m_Debug      = debug;

            this.m_Random                             = new Random();
            this.m_AccessPoints                       = new List<AccessPointScanResult>();
            this.m_SkipList                           = new List<Int32>();
            this.m_AdapterConnectionStateDescriptionCurrent = AdapterConnectionStateDescription.Default;
        }

        /// <summary>
        /// Seeding the generator makes every draw from m_Random repeat in the same order for
        /// instances built with the same seed.
        /// </summary>
        public WlanServiceProviderDebug(Int32 seed, IDebug debug = null)
        {
            this.m_IsDisposed = false;
            this.m_Debug      = debug;

            this.m_Random                             = new Random(seed);
            this.m_AccessPoints                       = new List<AccessPointScanResult>();
            this.m_SkipList                           = new List<Int32>();
            this.m_AdapterConnectionStateDescriptionCurrent = AdapterConnectionStateDescription.Default;
        }

        /// <summary>
        /// Only marks the instance as disposed; there is nothing to release, and repeat calls do
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (!this.m_IsDisposed)
            {
                this.m_IsDisposed = true;
            }
        }

        #endregion


        #region Base members

        public string Description => "WlanService.Debug";

        public event AdapterDescriptionEventHandler AdapterActivated;
        public event AdapterDescriptionEventHandler AdapterDeactivated;

        public IEnumerable<AdapterDescription> GetAdapterDescriptions()
        {
            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }

            // Builds a new single-entry list on each call, with the same fixed GUID, so callers
            // always see one adapter with a stable identity.
            return new List<AdapterDescription>
                {
                    new AdapterDescription(Guid.Parse("CA805382-32BE-4FBB-B3AF-A2A856F81BEC"), "Debug Wi-Fi Adapter")
                };
        }

        public AdapterStateType GetAdapterStateType(AdapterDescription description)
        {
            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }

            // Reports Ready whatever adapter is passed and whatever the connection state is.
            return AdapterStateType.Ready;
        }

        public AdapterConnectionStateDescription GetAdapterConnectionStateDescription(AdapterDescription description)
        {
            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }

            return this.m_AdapterConnectionStateDescriptionCurrent;
        }

        public ScanResult GetScanResult(AdapterDescription description, Boolean isHiddenIncluded)
        {
            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }

            // Create dynamic list
            if (this.m_AccessPoints.Count == 0)
            {
                var networkNameList = GetNetworkNames();
                var channelList     = GetChannels();

                // The name list and the channel list both hold twelve entries, so i % Count gives
                // each access point its own name and channel. A shorter list would make the modulo
                // reuse entries.
                for (var i = 0; i < 12; ++i)
                {
                    var ap = new AccessPointScanResult(Mac.GetRandom(this.m_Random))
                    {
                        Ssid          = networkNameList[i % networkNameList.Count],
                        Type          = AccessPointType.Infrastructure,
                        Channel       = channelList[i % channelList.Count],
                        PhyTypes      = PhyType.Unknown,
                        SecurityTypes = SecurityType.Unknown
                    };

                    this.m_AccessPoints.Add(ap);
                    this.m_SkipList.Add(0);
                }
            }

            var result = new ScanResult(this.m_AccessPoints.Count);

            var minRssi = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi);
            // Scans report RSSI only in the lowest 40% of the parameter's range. For a
            // hypothetical range of -100 to 0, maxRssi would be -100 + 100 * 0.4 = -60.
            var maxRssi = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi) + (AccessPointParameters.GetMaxValue(AccessPointParameterType.Rssi) - AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi)) * 0.4;

            for (var i = 0; i < this.m_AccessPoints.Count; ++i)
            {
                if (this.m_SkipList[i] == 0)
                {
                    // Rounds a uniform draw to whole steps above minRssi. Under Math.Round's
                    // default half-to-even rule, any scaled draw of 0.5 or less lands exactly on
                    // minRssi.
                    var rssi = minRssi + Math.Round(m_Random.NextDouble() * (maxRssi - minRssi));
                    // A reading at the floor counts as not heard, so the access point is missing
                    // from this scan only; its skip counter is not changed by this check.
                    if (rssi != AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi))
                    {
                        // Registers a fresh object, so the pooled entry keeps no Rssi and the
                        // result shares no object with the pool.
                        var ap = new AccessPointScanResult(this.m_AccessPoints[i].Bssid)
                        {
                            Ssid          = this.m_AccessPoints[i].Ssid,
                            Type          = this.m_AccessPoints[i].Type,
                            Channel       = this.m_AccessPoints[i].Channel,
                            PhyTypes      = this.m_AccessPoints[i].PhyTypes,
                            SecurityTypes = this.m_AccessPoints[i].SecurityTypes,
                            Rssi          = rssi
                        };

                        result.Registry.Set(ap.Bssid, ap);
                    }

                    // Each reported access point has roughly a one-in-eight chance per scan
                    // (Next() being a multiple of 8) of being scheduled to vanish. It has already
                    // been handled above for the current scan.
                    if (this.m_Random.Next() % 8 == 0)
                    {
                        // Next(3, 9) excludes 9, so the counter is 3 to 8. For example, 3 hides
                        // the access point for the next three scans, and it returns on the fourth.
                        this.m_SkipList[i] = this.m_Random.Next(3, 9);
                    }
                }
                else
                {
                    // Counts down once per scan. A hidden entry draws no RSSI and no skip value,
                    // which changes which random numbers later entries receive.
                    this.m_SkipList[i]--;
                }
            }

            return result;
        }

        private List<String> GetNetworkNames()
        {
            return new List<String>
            {
                "Home 24", "Home 5", "MyNeighbour0", "TP-Link_7E34", "Microtik_67",
                "67_0988_Network", "Coffee_Time", "Devil_666", "Roll", "Asus_1",
                "StationB", "BG_09_I"
            };
        }

        private List<Channel> GetChannels()
        {
            return new List<Channel>
            {
                new Channel(2412), new Channel(2462), new Channel(2437, 2427), new Channel(2412, 2422), new Channel(2422),
                new Channel(2437), new Channel(2417), new Channel(2447, 2437), new Channel(2427), new Channel(2432),
                new Channel(2442), new Channel(2412, 2422)
            };
        }

        #endregion


        #region IWlanService members

        /// <summary>
        /// These names are fixed and have no link to SetProfile, so profiles passed there never
        /// appear here.
        /// </summary>
        public IEnumerable<String> GetProfiles(AdapterDescription description)
        {
            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }

            return new List<String>
                {
                    "Wi-Fi Network 1",
                    "Wi-Fi Network 2",
                    "Wi-Fi Network 3"
                };
        }

        public String GetProfile(AdapterDescription description, String profile)
        {
            // Argument checks run before the disposal check, so a null profile raises
            // ParameterException even on a disposed instance.
            if (profile == null)
            {
                throw new ParameterException("profile", profile);
            }

            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }

            // Returns an empty string for any non-null name, listed or not.
            return string.Empty;
        }

        /// <summary>
        /// Only validates its arguments and stores nothing; ssid, password and security are checked
        /// before the disposal check.
        /// </summary>
        public void SetProfile(AdapterDescription description, String ssid, String password, SecurityType security, Boolean hidden)
        {
            if (ssid == null)
            {
                throw new ParameterException("ssid", ssid);
            }

            // Rejects a null password or one shorter than 8 characters: "1234567" fails and
            // "12345678" passes.
            if (password == null || password.Length < 8)
            {
                throw new ParameterException("password", password);
            }

            // Rejects any value that is not a named member of SecurityType, such as an arbitrary
            // integer cast to it.
            if (!Enum.IsDefined(typeof (SecurityType), security))
            {
                throw new ParameterException("security", security);
            }

            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }
        }

        public Boolean ConnectByProfile(AdapterDescription description, String profile)
        {
            if (profile == null)
            {
                throw new ParameterException("profile", profile);
            }

            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }

            // Accepts any non-null name, including an empty one. It stores the name with a fixed
            // MAC and 300, then returns true.
            this.m_AdapterConnectionStateDescriptionCurrent = new AdapterConnectionStateDescription(profile, (Mac)"00:11:22:33:44:55", 300);

            return true;
        }

        public Boolean ConnectBySsid(AdapterDescription description, String ssid)
        {
            if (ssid == null)
            {
                throw new ParameterException("ssid", ssid);
            }

            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }

            // Works like ConnectByProfile but stores the SSID in place of a profile name.
            this.m_AdapterConnectionStateDescriptionCurrent = new AdapterConnectionStateDescription(ssid, (Mac)"00:11:22:33:44:55", 300);

            return true;
        }

        public Boolean Disconnect(AdapterDescription description)
        {
            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException("WlanServiceProviderDebug");
            }

            // Returns true even when nothing was connected.
            this.m_AdapterConnectionStateDescriptionCurrent = AdapterConnectionStateDescription.Default;

            return true;
        }

        #endregion


        #region Events processing

        private void RaiseAdapterActivatedEvent(AdapterDescription description)
        {
            // Produce event
            var eventArgs = new AdapterDescriptionEventArgs(description);
            OnAdapterActivated(eventArgs);
        }

        [DebuggerStepThrough]
        private void OnAdapterActivated(AdapterDescriptionEventArgs args)
        {
            // The null-conditional call makes this a no-op when there are no subscribers.
            AdapterActivated?.Invoke(this, args);
        }

        private void RaiseAdapterDeactivatedEvent(AdapterDescription description)
        {
            // Produce event
            var eventArgs = new AdapterDescriptionEventArgs(description);
            OnAdapterDeactivated(eventArgs);
        }

        [DebuggerStepThrough]
        private void OnAdapterDeactivated(AdapterDescriptionEventArgs args)
        {
            AdapterDeactivated?.Invoke(this, args);
        }

        #endregion


        #region Debug helpers

        [DebuggerStepThrough]
        private String GetDebuggerDisplay()
        {
            return DebuggerDisplayHelper.GetDebugName(this);
        }

        #endregion
    }
}
