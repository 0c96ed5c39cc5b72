using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Core;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Discover
{
    /// <summary>
    /// A network found by the discover scans: its last state and the history of every scan since
    /// it was first found (a <see cref="Dashboard"/> row, the details charts and the export).
    /// </summary>
    public class Network
    {
        /// <summary>One scan of the network.</summary>
        public class HistoryEntry
        {
            /// <summary>How the entry stands in the history.</summary>
            [Flags]
            public enum FlagTypes
            {
                None = 0,
                /// <summary>The first entry of the network.</summary>
                Begin = 1,
                /// <summary>The first entry after a pause of the scans.</summary>
                Resume = 2,
                /// <summary>The scan did not find the network; the values are the last known ones.</summary>
                Absent = 4,
                /// <summary>The scans paused after this entry.</summary>
                Pause = 8
            }

            /// <summary>Gets the time point of the scan (see <see cref="Clock"/>).</summary>
            public TimeSpan Time { get; }
            /// <summary>Gets how the entry stands in the history.</summary>
            public FlagTypes Flags { get; internal set; }
            /// <summary>Gets the signal in dBm.</summary>
            public double Signal { get; }
            /// <summary>Gets the primary channel number.</summary>
            public int Channel { get; }
            /// <summary>Gets the side of the secondary channel: -1 below, +1 above, 0 none.</summary>
            public int SecondaryChannel { get; }
            /// <summary>Gets the security type.</summary>
            public SecurityType Security { get; }
            /// <summary>Gets the highest PHY type.</summary>
            public PhyType Mode { get; }

            /// <summary>Initializes a new instance of the <see cref="HistoryEntry"/> class.</summary>
            public HistoryEntry(TimeSpan time, FlagTypes flags, double signal, int channel, int secondaryChannel, SecurityType security, PhyType mode)
            {
                Time = time;
                Flags = flags;
                Signal = signal;
                Channel = channel;
                SecondaryChannel = secondaryChannel;
                Security = security;
                Mode = mode;
            }
        }

        private static readonly Color[] s_Tones =
        {
            Color.FromArgb(31, 119, 180), Color.FromArgb(255, 127, 14), Color.FromArgb(44, 160, 44), Color.FromArgb(214, 39, 40),
            Color.FromArgb(148, 103, 189), Color.FromArgb(140, 86, 75), Color.FromArgb(227, 119, 194), Color.FromArgb(127, 127, 127),
            Color.FromArgb(188, 189, 34), Color.FromArgb(23, 190, 207)
        };

        private readonly Mac m_Bssid;
        private readonly List<HistoryEntry> m_History;
        private string m_Ssid;
        private ChannelDescription m_Channel;
        private SecurityType m_Security;
        private PhyType m_Mode;
        private double m_Signal;
        private bool m_IsChecked;

        /// <summary>Gets the MAC address.</summary>
        public Mac Bssid => m_Bssid;
        /// <summary>Gets the SSID of the last scan that found the network.</summary>
        public string Ssid => m_Ssid;
        /// <summary>Gets the band of the channel.</summary>
        public BandType Band => m_Channel.Band;
        /// <summary>Gets the primary channel number.</summary>
        public int Channel => m_Channel.Number;
        /// <summary>Gets the side of the secondary channel: -1 below, +1 above, 0 none.</summary>
        public int SecondaryChannel => m_Channel.IsSecondaryLower.HasValue ? (m_Channel.IsSecondaryLower.Value ? -1 : 1) : 0;
        /// <summary>Gets the width of the primary channel in MHz.</summary>
        public int Width => m_Channel.PrimaryWidth;
        /// <summary>Gets the width of the secondary channel in MHz.</summary>
        public int SecondaryWidth => m_Channel.SecondaryWidth;
        /// <summary>Gets the security type.</summary>
        public SecurityType Security => m_Security;
        /// <summary>Gets the highest PHY type.</summary>
        public PhyType Mode => m_Mode;
        /// <summary>Gets the signal of the last scan that found the network, in dBm.</summary>
        public double Signal => m_Signal;
        /// <summary>Gets the signal as a share of the range from DBM_MIN (0 %) to DBM_MAX (100 %).</summary>
        public double SignalPercentage => 100 * (m_Signal - AccessPointSnapshot.DBM_MIN) / (AccessPointSnapshot.DBM_MAX - AccessPointSnapshot.DBM_MIN);
        /// <summary>Gets the weakest signal the scans found.</summary>
        public double MinSignal => Present.Min(o => o.Signal);
        /// <summary>Gets the strongest signal the scans found.</summary>
        public double MaxSignal => Present.Max(o => o.Signal);
        /// <summary>Gets the average signal the scans found.</summary>
        public double AverageSignal => Present.Average(o => o.Signal);
        /// <summary>Gets the time point of the last scan that found the network.</summary>
        public TimeSpan LastTime => Present.Last().Time;
        /// <summary>Gets a value indicating whether the last scan did not find the network.</summary>
        public bool IsAbsent => m_History[m_History.Count - 1].Flags.HasFlag(HistoryEntry.FlagTypes.Absent);
        /// <summary>Gets or sets a value indicating whether the network is chosen (for the export).</summary>
        public bool IsChecked
        {
            get => m_IsChecked;
            set => m_IsChecked = value;
        }
        /// <summary>Gets the scans of the network, oldest first.</summary>
        public IReadOnlyList<HistoryEntry> History => m_History;

        private IEnumerable<HistoryEntry> Present => m_History.Where(o => !o.Flags.HasFlag(HistoryEntry.FlagTypes.Absent));

        private bool IsPaused => m_History[m_History.Count - 1].Flags.HasFlag(HistoryEntry.FlagTypes.Pause);

        /// <summary>Initializes a new instance of the <see cref="Network"/> class from the scan that found it first.</summary>
        /// <param name="snapshot">The access point the scan found.</param>
        /// <param name="time">The time point of the scan.</param>
        public Network(AccessPointSnapshot snapshot, TimeSpan time)
        {
            if (snapshot == null)
            {
                throw new ParameterException("snapshot", snapshot);
            }

            m_Bssid = new Mac(snapshot.Bssid);
            m_History = new List<HistoryEntry>();
            m_IsChecked = false;

            Add(snapshot, time, HistoryEntry.FlagTypes.Begin);
        }

        /// <summary>Gets the tone of the network shown at the specified index.</summary>
        public static Color ColorForIndex(int index)
        {
            return s_Tones[Math.Abs(index) % s_Tones.Length];
        }

        /// <summary>Adds a scan that found the network.</summary>
        public void Update(AccessPointSnapshot snapshot, TimeSpan time)
        {
            if (snapshot == null)
            {
                throw new ParameterException("snapshot", snapshot);
            }

            Add(snapshot, time, IsPaused ? HistoryEntry.FlagTypes.Resume : HistoryEntry.FlagTypes.None);
        }

        /// <summary>Adds a scan that did not find the network; the entry keeps the last known values.</summary>
        public void UpdateAsAbsent(TimeSpan time)
        {
            HistoryEntry.FlagTypes flags = HistoryEntry.FlagTypes.Absent | (IsPaused ? HistoryEntry.FlagTypes.Resume : HistoryEntry.FlagTypes.None);

            m_History.Add(new HistoryEntry(time, flags, m_Signal, Channel, SecondaryChannel, m_Security, m_Mode));
        }

        /// <summary>Marks that the scans paused after the last entry.</summary>
        public void SetPause()
        {
            m_History[m_History.Count - 1].Flags |= HistoryEntry.FlagTypes.Pause;
        }

        /// <summary>Returns a string that represents the current object.</summary>
        public override string ToString()
        {
            return string.Format("{0} :: {1} :: {2:#0.#} dBm", m_Bssid, m_Ssid, m_Signal);
        }

        private void Add(AccessPointSnapshot snapshot, TimeSpan time, HistoryEntry.FlagTypes flags)
        {
            m_Ssid = snapshot.Ssid;
            m_Channel = snapshot.Channel;
            m_Security = snapshot.Security;
            m_Mode = snapshot.PhyTypeMax;
            m_Signal = snapshot.Rssi;

            m_History.Add(new HistoryEntry(time, flags, m_Signal, Channel, SecondaryChannel, m_Security, m_Mode));
        }
    }
}
