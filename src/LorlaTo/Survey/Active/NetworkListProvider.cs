/*
 * Keeps two lists of network names, available and potential, filled from the current WLAN scanner.
 * UpdateData first adds the adapter's profile names to the available list, then scans and sorts
 * each named access point by its security type. The lists persist across calls and only grow,
 * except that a name seen open is removed from the potential list.
 */
using System;
using System.Collections.Generic;
using BaseFramework.Diagnostics;
using LorlaTo.Core;
using LorlaTo.Base.Enums;
using LorlaTo.WLAN;

namespace LorlaTo.Survey.Active
{
    /// <summary>
    /// Network list provider.
    /// </summary>
    public class NetworkListProvider
    {
        /// <summary>
        /// Debug.
        /// </summary>
        private readonly IDebug m_Debug;

        /// <summary>
        /// List of available networks.
        /// </summary>
        private readonly List<string> m_AvailableNetworks;

        /// <summary>
        /// List of potential networks.
        /// </summary>
        private readonly List<string> m_PotentialNetworks;

        /// <summary>
        /// List of available networks.
        /// </summary>
        public IEnumerable<string> AvailableNetworks => m_AvailableNetworks;

        /// <summary>
        /// List of potential networks.
        /// </summary>
        public IEnumerable<string> PotentialNetworks => m_PotentialNetworks;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="debug">Debug.</param>
        public NetworkListProvider(IDebug debug = null)
        {
            m_Debug = debug;
            m_AvailableNetworks = new List<string>();
            m_PotentialNetworks = new List<string>();
        }

        /// <summary>
        /// Updates data of networks.
        /// </summary>
        public void UpdateData()
        {
            // Profiled networks
            try
            {
                // Contains keeps both lists free of duplicates across repeated calls. When no
                // scanner is current, this step and the scan both do nothing.
                if (WlanScanner.Current != null)
                {
                    foreach (string profileName in WlanScanner.Current.AdapterDescription.GetAdapterProfileNames())
                    {
                        if (!m_AvailableNetworks.Contains(profileName))
                        {
                            m_AvailableNetworks.Add(profileName);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                m_Debug?.Log(ImportanceType.Warning, exception, "Unable to get the profile list.");
            }
            // Opened networks
            try
            {
                // The scan has its own try, so a failure reading profiles does not stop it.
                List<AccessPointSnapshot> snapshots = WlanScanner.Current?.Scan(3000);
                if (snapshots != null)
                {
                    foreach (AccessPointSnapshot snapshot in snapshots)
                    {
                        // Secured networks go to the potential list, even when the same name is
                        // already available as a profile.
                        if (snapshot.Security != SecurityType.Open)
                        {
                            if (!snapshot.Ssid.Equals(string.Empty) && !m_PotentialNetworks.Contains(snapshot.Ssid))
                            {
                                m_PotentialNetworks.Add(snapshot.Ssid);
                            }
                        }
                        else
                        {
                            // Open networks go to the available list and are dropped from the
                            // potential list, so a name seen secured and later open ends up only
                            // as available.
                            if (!snapshot.Ssid.Equals(string.Empty) && !m_AvailableNetworks.Contains(snapshot.Ssid))
                            {
                                m_AvailableNetworks.Add(snapshot.Ssid);
                            }
                            if (m_PotentialNetworks.Contains(snapshot.Ssid))
                            {
                                m_PotentialNetworks.Remove(snapshot.Ssid);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // A failure part way through the scan keeps the names added before it.
                m_Debug?.Log(ImportanceType.Warning, exception, "Unable to get the open network list.");
            }
        }
    }
}
