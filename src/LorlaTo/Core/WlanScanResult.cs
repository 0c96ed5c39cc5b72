using System;
using System.Collections.Generic;
using System.Linq;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core
{
    /// <summary>
    /// Immutable model of wireless networks scan result.
    /// Instance is still immutable even if <c>ICollection</c> do not.
    /// </summary>
    public class WlanScanResult // Immutable model
    {
        private readonly DateTime m_Time;
        private readonly List<AccessPointSnapshot> m_Networks;
        /// <summary>
        /// Gets the time when the networks were scanned.
        /// </summary>
        public DateTime Time { get { return m_Time; } }

        /// <summary>
        /// Gets the detected access points.
        /// </summary>
        public IReadOnlyCollection<AccessPointSnapshot> Networks { get { return m_Networks.AsReadOnly(); } }

        /// <summary>
        /// Initializes the new instance of <see cref="WlanScanResult"/>.
        /// </summary>
        /// <param name="networks">The detected access points.</param>
        /// <param name="time">The time when the networks were scanned in UTC.</param>
        /// <exception cref="ParameterException"><paramref name="networks"/> is <c>null</c> or<br/><paramref name="time"/> is not in UTC.</exception>
        /// <remarks>For Testing Purposes (time != default(DateTime)).</remarks>
        public WlanScanResult(IEnumerable<AccessPointSnapshot> networks, DateTime time = default)
        {
            if (networks == null)
                throw new ParameterException("networks", networks);
            // The default time means "scan now". Any other time must be UTC, so stored times never
            // mix kinds.
            if (time != default && time.Kind != DateTimeKind.Utc)
                throw new ParameterException(nameof(time), time);

            m_Time = time != default ? time : DateTime.UtcNow;
            // Copies the list so later changes to the caller's collection do not show here. The
            // snapshots themselves are shared, and the next call writes their MaxInteferenceRssi.
            m_Networks = new List<AccessPointSnapshot>(networks);
            CalculateInterfarenceValues(m_Networks);
        }

        private static void CalculateInterfarenceValues(IEnumerable<AccessPointSnapshot> networks)
        {
            foreach (AccessPointSnapshot network in networks)
            {
                // Starts at the floor, so a network with no overlapping neighbour reports DBM_MIN.
                double interference = AccessPointSnapshot.DBM_MIN;

                GetFrequencyRange(network, out var minbFrequencyRange, out var maxbFrequencyRange);

                foreach (AccessPointSnapshot compared in networks)
                    if (!object.Equals(network.Bssid, compared.Bssid) && !IsSameDevice(network.Bssid, compared.Bssid))
                    {
                        GetFrequencyRange(compared, out var minFrequencyRange, out var maxFrequencyRange);
                        // The closed frequency intervals overlap; the strongest overlapping RSSI
                        // wins.
                        if (minFrequencyRange <= maxbFrequencyRange && minbFrequencyRange <= maxFrequencyRange && interference < compared.Rssi)
                            interference = compared.Rssi;
                    }

                network.MaxInteferenceRssi = interference;
            }
        }

        /// <summary>
        /// Gets the frequency range occupied by the network's channel.
        /// </summary>
        /// <param name="network">The network.</param>
        /// <param name="min">The from frequency.</param>
        /// <param name="max">The to frequency.</param>
        private static void GetFrequencyRange(AccessPointSnapshot network, out int min, out int max)
        {
            // An unknown channel gives the range 0..0.
            if (network.Channel.Number == 0)
            {
                min = 00;
                max = 00;
            }
            else
            {
                int center = ChannelDescription.GetFrequency(network.Channel.Number);
                // Example: channel 36 is 5180 MHz, so a width of 20 gives 5170..5190. A secondary
                // width of 20 with the secondary not lower then moves max to 5210.
                min = center - (network.Channel.PrimaryWidth / 2);
                max = center + (network.Channel.PrimaryWidth / 2);

                // True extends the range downward. False and null extend it upward, and a
                // secondary width of zero leaves it unchanged.
                if (network.Channel.IsSecondaryLower.HasValue && network.Channel.IsSecondaryLower.Value)
                    min = min - network.Channel.SecondaryWidth;
                else
                    max = max + network.Channel.SecondaryWidth;
            }
        }
        private static bool IsSameDevice(string origin, string target)
        {
            // Fields are compared case-insensitively, stopping at the first mismatch. Addresses
            // differing only in the sixth field count as one device.
            string[] originItems = origin.Split(':');
            string[] targetItems = target.Split(':');
            if (originItems.Length != targetItems.Length)
                return false;

            int sameCount = 0;
            for (int i = 0; i < originItems.Length; i++)
            {
                if (0 != string.Compare(originItems[i], targetItems[i], true))
                    break;

                sameCount++;
            }

            return 5 <= sameCount;
        }

        /// <summary>
        /// Merges the networks by MAC address and calculates average RSSI values.
        /// </summary>
        /// <param name="networks">The networks.</param>
        /// <returns>The merged networks.</returns>
        public static List<AccessPointSnapshot> MergeNetworks(IReadOnlyCollection<AccessPointSnapshot> networks)
        {
            List<AccessPointSnapshot> result = new List<AccessPointSnapshot>(networks.Count);
            // The first snapshot of each BSSID group is changed in place and returned. Only Rssi
            // is averaged; every other field comes from that first item.
            foreach (IGrouping<string, AccessPointSnapshot> group in networks.GroupBy(item => item.Bssid))
            {
                AccessPointSnapshot target = group.First();
                target.Rssi = group.Average(o => o.Rssi);
                result.Add(target);
            }
            result.TrimExcess();

            return result;
        }
    }
}
