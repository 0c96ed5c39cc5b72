/*
 * WgBox stores one access point's measurements: signal strength, interference, noise, transmit,
 * throughput and several iperf figures. SIR and SNR are derived from these, using Rssi clamped up
 * to its minimum minus interference or noise clamped up to theirs. Each value can be reached by
 * property or through the parameter-type indexer. A value counts as present only when it is
 * strictly above that parameter's minimum. WgPack maps BSSIDs to boxes and keeps either a
 * dictionary or a pair of parallel index arrays. The dictionary is built lazily from the arrays,
 * and writing through the indexer drops the arrays again.
 */
using System;
using System.Diagnostics;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;

namespace LorlaTo.Core.Heatmaps
{
    #region WgBox

    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class WgBox
    {
        /// <summary>
        /// Every field starts at its parameter's default value, and a value at or below the
        /// parameter's minimum reads as absent in HasParameterValue.
        /// </summary>
        private double m_Rssi;
        private double m_Interference;
        private double m_Noise;
        private double m_Transmit;
        private double m_Download;
        private double m_Upload;
        private double m_IperfTcpDownload;
        private double m_IperfTcpUpload;
        private double m_IperfUdpDownload;
        private double m_IperfUdpUpload;
        private double m_IperfUdpJitter;

        public double Rssi { get => m_Rssi; set => m_Rssi = value; }

        public double Interference { get => m_Interference; set => m_Interference = value; }

        /// <summary>
        /// Both operands are raised to their minimums before subtracting. This keeps a value below
        /// the floor from inflating or shrinking the difference: an Rssi under its minimum is
        /// treated as exactly the minimum.
        /// </summary>
        public double Sir
        {
            get
            {
                double rssi = Math.Max(m_Rssi, AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi));
                double interference = Math.Max(m_Interference,
                                               AccessPointParameters.GetMinValue(AccessPointParameterType.Interference));
                return rssi - interference;
            }
        }

        public double Noise { get => m_Noise; set => m_Noise = value; }

        /// <summary>
        /// Same clamping as Sir, using noise in place of interference.
        /// </summary>
        public double Snr
        {
            get
            {
                double rssi = Math.Max(m_Rssi, AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi));
                double noise = Math.Max(m_Noise, AccessPointParameters.GetMinValue(AccessPointParameterType.Noise));
                return rssi - noise;
            }
        }

        public double Transmit { get => m_Transmit; set => m_Transmit = value; }

        public double Download { get => m_Download; set => m_Download = value; }

        public double Upload { get => m_Upload; set => m_Upload = value; }

        public double IperfTcpDownload { get => m_IperfTcpDownload; set => m_IperfTcpDownload = value; }

        public double IperfTcpUpload { get => m_IperfTcpUpload; set => m_IperfTcpUpload = value; }

        public double IperfUdpDownload { get => m_IperfUdpDownload; set => m_IperfUdpDownload = value; }

        public double IperfUdpUpload { get => m_IperfUdpUpload; set => m_IperfUdpUpload = value; }

        public double IperfUdpJitter { get => m_IperfUdpJitter; set => m_IperfUdpJitter = value; }

        /// <summary>
        /// The getter repeats the Sir and Snr formulas rather than calling the properties; a change
        /// to one copy must be made in the other. Unknown types throw ParameterException.
        /// </summary>
        public double this[AccessPointParameterType type]
        {
            get
            {
                switch (type)
                {
                    case AccessPointParameterType.Rssi:
                        return m_Rssi;
                    case AccessPointParameterType.Interference:
                        return m_Interference;
                    case AccessPointParameterType.Sir:
                        return Math.Max(m_Rssi, AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi)) -
                               Math.Max(m_Interference,
                                        AccessPointParameters.GetMinValue(AccessPointParameterType.Interference));
                    case AccessPointParameterType.Noise:
                        return m_Noise;
                    case AccessPointParameterType.Snr:
                        return Math.Max(m_Rssi, AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi)) -
                               Math.Max(m_Noise,
                                        AccessPointParameters.GetMinValue(AccessPointParameterType.Noise));
                    case AccessPointParameterType.Transmit:
                        return m_Transmit;
                    case AccessPointParameterType.Download:
                        return m_Download;
                    case AccessPointParameterType.Upload:
                        return m_Upload;
                    case AccessPointParameterType.IperfTcpDownload:
                        return m_IperfTcpDownload;
                    case AccessPointParameterType.IperfTcpUpload:
                        return m_IperfTcpUpload;
                    case AccessPointParameterType.IperfUdpDownload:
                        return m_IperfUdpDownload;
                    case AccessPointParameterType.IperfUdpUpload:
                        return m_IperfUdpUpload;
                    case AccessPointParameterType.IperfUdpJitter:
                        return m_IperfUdpJitter;
                    default:
                        throw new ParameterException(nameof(type), type);
                }
            }
            set
            {
                // Sir and Snr have no case here because they are derived. Setting them falls to
                // the default branch and throws ParameterException.
                switch (type)
                {
                    case AccessPointParameterType.Rssi:
                        m_Rssi = value;
                        break;
                    case AccessPointParameterType.Interference:
                        m_Interference = value;
                        break;
                    case AccessPointParameterType.Noise:
                        m_Noise = value;
                        break;
                    case AccessPointParameterType.Transmit:
                        m_Transmit = value;
                        break;
                    case AccessPointParameterType.Download:
                        m_Download = value;
                        break;
                    case AccessPointParameterType.Upload:
                        m_Upload = value;
                        break;
                    case AccessPointParameterType.IperfTcpDownload:
                        m_IperfTcpDownload = value;
                        break;
                    case AccessPointParameterType.IperfTcpUpload:
                        m_IperfTcpUpload = value;
                        break;
                    case AccessPointParameterType.IperfUdpDownload:
                        m_IperfUdpDownload = value;
                        break;
                    case AccessPointParameterType.IperfUdpUpload:
                        m_IperfUdpUpload = value;
                        break;
                    case AccessPointParameterType.IperfUdpJitter:
                        m_IperfUdpJitter = value;
                        break;
                    default:
                        throw new ParameterException(nameof(type), type);
                }
            }
        }

        public static readonly WgBox Default = new WgBox();

        /// <summary>
        /// Defaults come per parameter from AccessPointParameters, so a fresh box matches whatever
        /// that table defines.
        /// </summary>
        public WgBox()
        {
            m_Rssi = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Rssi);
            m_Interference = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Interference);
            m_Noise = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Noise);
            m_Transmit = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Transmit);
            m_Download = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Download);
            m_Upload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.Upload);
            m_IperfTcpDownload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfTcpDownload);
            m_IperfTcpUpload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfTcpUpload);
            m_IperfUdpDownload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpDownload);
            m_IperfUdpUpload = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpUpload);
            m_IperfUdpJitter = AccessPointParameters.GetDefaultValue(AccessPointParameterType.IperfUdpJitter);
        }

        /// <summary>
        /// The comparison is strict, so a value equal to the minimum counts as absent. Unknown
        /// types throw.
        /// </summary>
        public bool HasParameterValue(AccessPointParameterType type)
        {
            switch (type)
            {
                case AccessPointParameterType.Rssi:
                    return AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi) < m_Rssi;
                case AccessPointParameterType.Interference:
                    return AccessPointParameters.GetMinValue(AccessPointParameterType.Interference) < m_Interference;
                // Sir and Snr count as present whenever Rssi is present; their other operand is
                // not checked, because the getter clamps it to its minimum anyway.
                case AccessPointParameterType.Sir:
                    return AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi) < m_Rssi;
                case AccessPointParameterType.Noise:
                    return AccessPointParameters.GetMinValue(AccessPointParameterType.Noise) < m_Noise;
                case AccessPointParameterType.Snr:
                    return AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi) < m_Rssi;
                case AccessPointParameterType.Transmit:
                    return AccessPointParameters.GetMinValue(AccessPointParameterType.Transmit) < m_Transmit;
                case AccessPointParameterType.Download:
                    return AccessPointParameters.GetMinValue(AccessPointParameterType.Download) < m_Download;
                case AccessPointParameterType.Upload:
                    return AccessPointParameters.GetMinValue(AccessPointParameterType.Upload) < m_Upload;
                case AccessPointParameterType.IperfTcpDownload:
                    return AccessPointParameters.GetMinValue(AccessPointParameterType.IperfTcpDownload) <
                           m_IperfTcpDownload;
                case AccessPointParameterType.IperfTcpUpload:
                    return AccessPointParameters.GetMinValue(AccessPointParameterType.IperfTcpUpload) <
                           m_IperfTcpUpload;
                case AccessPointParameterType.IperfUdpDownload:
                    return AccessPointParameters.GetMinValue(AccessPointParameterType.IperfUdpDownload) <
                           m_IperfUdpDownload;
                case AccessPointParameterType.IperfUdpUpload:
                    return AccessPointParameters.GetMinValue(AccessPointParameterType.IperfUdpUpload) <
                           m_IperfUdpUpload;
                case AccessPointParameterType.IperfUdpJitter:
                    return AccessPointParameters.GetMinValue(AccessPointParameterType.IperfUdpJitter) <
                           m_IperfUdpJitter;
                default:
                    throw new ParameterException(nameof(type), type);
            }
        }

        /// <summary>
        /// value is always assigned, even when false is returned, so out may hold a default or
        /// floor value. An unknown type throws from the indexer before the presence check runs.
        /// </summary>
        public bool TryGetParameterValue(AccessPointParameterType type, out double value)
        {
            value = this[type];
            return HasParameterValue(type);
        }

        private string GetDebuggerDisplay()
            => "WgBox";
    }

    #endregion

    #region WgPack

    /// <summary>
    /// Keeps its entries in one of two forms. The first is a dictionary keyed by BSSID. The second
    /// is a pair of parallel arrays filled by position through InitializeIndexed and SetIndexed.
    /// Reads through the indexer build the dictionary from the arrays on first use, and writes
    /// through the indexer clear the arrays.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class WgPack
    {
        /// <summary>
        /// Used only as the initial dictionary size when no indexed arrays exist.
        /// </summary>
        private readonly int m_Capacity;
        /// <summary>
        /// Null until first needed. It is set back to null by InitializeIndexed so that it can be
        /// rebuilt from the new arrays.
        /// </summary>
        private System.Collections.Generic.Dictionary<Mac, WgBox> m_WgBoxes;

        /// <summary>
        /// Parallel to m_IndexedBoxes: slot i of each describes the same entry. Both are null after
        /// any write through the indexer.
        /// </summary>
        private Mac[] m_IndexedKeys;
        private WgBox[] m_IndexedBoxes;

        public Mac[] IndexedKeys => m_IndexedKeys;
        public WgBox[] IndexedBoxes => m_IndexedBoxes;

        public static readonly WgPack Default = new WgPack();

        public WgBox this[Mac bssid]
        {
            get
            {
                EnsureDictionary();
                // A missing BSSID returns the shared WgBox.Default rather than null, so the result
                // is never null for an unknown key.
                return m_WgBoxes.TryGetValue(bssid, out WgBox value) ? value : WgBox.Default;
            }
            set
            {
                // The dictionary is built first so that entries held in the arrays are carried
                // over before the arrays are dropped.
                EnsureDictionary();
                m_WgBoxes[bssid] = value;
                m_IndexedBoxes = null;
                m_IndexedKeys = null;
            }
        }

        /// <summary>
        /// Zero is accepted and only negatives are rejected; the value is just a size hint.
        /// </summary>
        public WgPack(int capacity = 10)
        {
            if (capacity < 0)
                throw new ParameterException(nameof(capacity), capacity);

            m_Capacity = capacity;
            m_WgBoxes = null;
        }

        /// <summary>
        /// Allocates both arrays at length count, with every slot null or default until SetIndexed
        /// fills it. The dictionary is discarded so it will be rebuilt from these arrays.
        /// </summary>
        public void InitializeIndexed(int count)
        {
            m_IndexedBoxes = new WgBox[count];
            m_IndexedKeys = new Mac[count];
            m_WgBoxes = null;
        }

        /// <summary>
        /// Requires InitializeIndexed first, or the arrays are null; index must be below its count.
        /// Once the dictionary has been built, later calls here do not reach it, so fill every slot
        /// before any indexer access.
        /// </summary>
        public void SetIndexed(int index, Mac bssid, WgBox box)
        {
            m_IndexedKeys[index] = bssid;
            m_IndexedBoxes[index] = box;
        }

        public System.Collections.Generic.List<Mac> GetBssids()
        {
            // While the arrays exist, keys come from them in slot order, including duplicates or
            // unfilled default slots.
            if (m_IndexedKeys != null)
                return new System.Collections.Generic.List<Mac>(m_IndexedKeys);

            EnsureDictionary();
            return System.Linq.Enumerable.ToList(m_WgBoxes.Keys);
        }

        /// <summary>
        /// Does nothing once the dictionary exists. Otherwise it copies the arrays if present, or
        /// starts empty at m_Capacity.
        /// </summary>
        private void EnsureDictionary()
        {
            if (m_WgBoxes != null)
                return;

            if (m_IndexedBoxes != null)
            {
                int length = m_IndexedBoxes.Length;
                m_WgBoxes = new System.Collections.Generic.Dictionary<Mac, WgBox>(length);
                for (int i = 0; i < length; i++)
                {
                    // Assigning by key means a BSSID that appears twice keeps the box from its
                    // later slot.
                    m_WgBoxes[m_IndexedKeys[i]] = m_IndexedBoxes[i];
                }
            }
            else
            {
                m_WgBoxes = new System.Collections.Generic.Dictionary<Mac, WgBox>(m_Capacity);
            }
        }

        private string GetDebuggerDisplay()
        {
            // The arrays are counted first when present. With neither form built, the count is 0.
            int count = m_IndexedBoxes != null ? m_IndexedBoxes.Length
                      : (m_WgBoxes != null ? m_WgBoxes.Count : 0);
            return this.GetDebugName().And($"has {count} element(s)");
        }
    }

    #endregion
}
