/*
 * Holds the details of one Wi-Fi network, with static helpers that turn PHY, security and channel
 * data into display text or channel descriptions. Identity, type, channel, PHY and security are
 * fixed in the constructor. SSID, signal, rates, interference and found count stay writable so a
 * caller can update them. IE bytes are copied on every read, and Clone copies them along with the
 * PHY list, so a clone does not share those with the source. Both GetChannelDescriptionFrom
 * overloads build a ChannelDescription, one from parsed IE data and one from primary and center
 * channel numbers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LorlaToWiFi;
using LorlaTo.Localization;

namespace LorlaTo.Core
{
    /// <summary>
    /// Represents a Wi-Fi network information.
    ///  
    /// If you want to create a clone of this class instance using
    /// MemberwiseClone method, you must manually create a clone
    /// for mutable members(for example, reference type members like arrays and others) 
    /// after copying all the members to new instance by calling MemberwiseClone itself.
    /// This class implements ICloneable interface, for this reason,
    /// you can use WlanNetwork.Clone() method instead of that method.
    /// Make sure members of the class are synchronized.
    /// </summary>
    public class WlanNetwork : ICloneable
    {
        /// <summary>
        /// Signal range in dBm. DBM_MIN is also the floor that Sir returns and the starting
        /// interference level.
        /// </summary>
        public const double DBM_MIN = -96;
        public const double DBM_MAX = -10;

        /// <summary>
        /// Bounds for dB values, symmetric around zero.
        /// </summary>
        public const double DB_MIN = -96;
        public const double DB_MAX = 96;

        /// <summary>
        /// Bounds for bits-per-second values, from zero to one billion.
        /// </summary>
        public const double BPS_MIN = 0;
        public const double BPS_MAX = 1000000000;

        private readonly string m_Bssid;
        private string m_Ssid;
        private double m_Rssi;

        private readonly ChannelDescription m_Channel;

        private readonly PhyType m_PhyTypeMax;
        /// <summary>
        /// Reassigned by Clone with a copy. It is the list passed to the constructor, not a copy,
        /// and is exposed read-only through PhyTypes.
        /// </summary>
        private List<PhyType> m_PhyTypes;

        private readonly SecurityType m_Security;

        private readonly NetworkType m_Type;

        /// <summary>
        /// Raw information-element bytes, or null when none were given. They are read back only as
        /// copies through IeData.
        /// </summary>
        private byte[] m_IeData;

        private double m_HttpDownloadBitsPerSec;
        private double m_HttpUploadBitsPerSec;
        private double m_TransmitRateBitsPerSec;

        /// <summary>
        /// Strongest interfering signal in dBm. It starts at DBM_MIN, and Sir subtracts it from
        /// Rssi.
        /// </summary>
        private double m_MaxInteferenceRssi;

        private int m_FoundCount;

        public string Bssid => m_Bssid;

        public string Ssid
        {
            get
            {
                return m_Ssid;
            }
            set
            {
                m_Ssid = value;
            }
        }

        public double Rssi
        {
            get
            {
                return m_Rssi;
            }
            set
            {
                m_Rssi = value;
            }
        }

        public ChannelDescription Channel => m_Channel;

        /// <summary>
        /// Signal-to-interference ratio in dB, computed as Rssi minus the strongest interference,
        /// with DBM_MIN returned when Rssi is at or below DBM_MIN. For example, Rssi -60 with
        /// interference -80 gives 20, and with interference left at -96 it gives 36.
        /// </summary>
        public double Sir
        {
            get
            {
                if (m_Rssi <= DBM_MIN) return DBM_MIN;
                return m_Rssi - m_MaxInteferenceRssi;
            }
        }

        /// <summary>
        /// The view is the stored list itself, so it is null when the constructor received null.
        /// </summary>
        public IReadOnlyList<PhyType> PhyTypes => m_PhyTypes;

        public PhyType PhyTypeMax => m_PhyTypeMax;

        public SecurityType Security => m_Security;

        public NetworkType Type => m_Type;

        public double HttpDownloadBitsPerSec
        {
            get
            {
                return m_HttpDownloadBitsPerSec;
            }
            set
            {
                m_HttpDownloadBitsPerSec = value;
            }
        }

        public double HttpUploadBitsPerSec
        {
            get
            {
                return m_HttpUploadBitsPerSec;
            }
            set
            {
                m_HttpUploadBitsPerSec = value;
            }
        }

        public double TransmitRateBitsPerSec
        {
            get
            {
                return m_TransmitRateBitsPerSec;
            }
            set
            {
                m_TransmitRateBitsPerSec = value;
            }
        }

        /// <summary>
        /// Returns a fresh copy on every read, or null when no bytes were given, so changing the
        /// returned array never affects this instance.
        /// </summary>
        public byte[] IeData
        {
            get
            {
                if (m_IeData == null)
                    return null;

                byte[] copy = new byte[m_IeData.Length];
                Array.Copy(m_IeData, 0, copy, 0, copy.Length);
                return copy;
            }
        }

        public double MaxInteferenceRssi
        {
            get
            {
                return m_MaxInteferenceRssi;
            }
            set
            {
                m_MaxInteferenceRssi = value;
            }
        }

        public int FoundCount
        {
            get
            {
                return m_FoundCount;
            }
            set
            {
                m_FoundCount = value;
            }
        }

        /// <summary>
        /// Stores the PHY list and IE array as given, without copying. Rates and found count start
        /// at zero and interference at DBM_MIN, so Sir starts as Rssi plus 96 until interference is
        /// set.
        /// </summary>
        public WlanNetwork(string bssid, string ssid, NetworkType type,
            ChannelDescription channel,
            PhyType phyTypeMax, List<PhyType> phyTypes, SecurityType security,
            double rssi, byte[] ieData)
        {
            m_Bssid = bssid;
            m_Ssid = ssid;
            m_Type = type;
            m_Channel = channel;
            m_PhyTypeMax = phyTypeMax;
            m_PhyTypes = phyTypes;
            m_Security = security;
            m_Rssi = rssi;
            m_IeData = ieData;

            m_HttpDownloadBitsPerSec = 0;
            m_HttpUploadBitsPerSec = 0;
            m_TransmitRateBitsPerSec = 0;

            m_MaxInteferenceRssi = DBM_MIN;

            m_FoundCount = 0;
        }

        /// <summary>
        /// MemberwiseClone leaves reference members shared, so the PHY list and IE array are copied
        /// to give the clone its own instances.
        /// </summary>
        public object Clone()
        {
            WlanNetwork clone = MemberwiseClone() as WlanNetwork;

            // deep copying mutable members
            if (m_PhyTypes != null)
                clone.m_PhyTypes = new List<PhyType>(m_PhyTypes);

            if (m_IeData != null)
            {
                clone.m_IeData = new byte[m_IeData.Length];
                Array.Copy(m_IeData, 0, clone.m_IeData, 0, m_IeData.Length);
            }

            return clone;
        }

        public override string ToString()
        {
            // The #0.0 format keeps one decimal and at least one integer digit. For example, an
            // RSSI of -61.27 ends the text with ":: -61.3 dBm".
            return $"{m_Bssid} :: {m_Ssid} :: {m_Rssi:#0.0} dBm";
        }

        /// <summary>
        /// Falls back to the localized hidden-SSID label when the SSID is null or empty, so a
        /// nameless network still shows a label.
        /// </summary>
        public static string GetRevisedSsid(string origin)
        {
            if (!string.IsNullOrEmpty(origin))
                return origin;
            return Lang.GLOB_HIDDEN_SSID;
        }

        /// <summary>
        /// Undefined values throw before the switch, so the default branch is reached only by
        /// defined members not listed, which give "Unknown".
        /// </summary>
        public static string ConvertPhyTypeToString(PhyType type)
        {
            if (!Enum.IsDefined(typeof(PhyType), type))
                throw new ArgumentOutOfRangeException("type", type, "The parameter value is out of range.");

            string result;

            switch (type)
            {
                case PhyType.Unknown:
                    result = "Unknown";
                    break;
                case PhyType.Ofdm_Ieee80211a:
                    result = "a";
                    break;
                case PhyType.HrDsss_Ieee80211b:
                    result = "b";
                    break;
                case PhyType.Erp_Ieee80211g:
                    result = "g";
                    break;
                case PhyType.Ht_Ieee80211n:
                    result = "n";
                    break;
                case PhyType.Vht_Ieee80211ac:
                    result = "ac";
                    break;
                case PhyType.Ofdma_Ieee80211ax:
                    result = "ax";
                    break;
                default:
                    result = "Unknown";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Joins the short names of defined, non-Unknown types with "/", keeping input order and
        /// duplicates. For example, g, n, Unknown and ac give "g/n/ac". An empty input, or one
        /// where every entry is skipped, gives "-".
        /// </summary>
        public static string ConvertPhyTypesToString(IEnumerable<PhyType> types)
        {
            if (types == null)
                throw new ArgumentNullException("types", "The value of the parameter is null.");

            StringBuilder sb = new StringBuilder();

            foreach (var type in types)
            {
                if (!Enum.IsDefined(typeof(PhyType), type) || type == PhyType.Unknown)
                    continue;

                if (0 < sb.Length)
                    sb.Append("/");

                string typeStr = WlanNetwork.ConvertPhyTypeToString(type);
                sb.Append(typeStr);
            }

            if (sb.Length == 0)
                sb.Append("-");

            return sb.ToString();
        }

        /// <summary>
        /// Undefined values throw as in ConvertPhyTypeToString. Wpa and Wpa2 are shown as the
        /// Enterprise variants, distinct from the Personal members.
        /// </summary>
        public static string ConvertSecurityTypeToString(SecurityType type)
        {
            if (!Enum.IsDefined(typeof(SecurityType), type))
                throw new ArgumentOutOfRangeException("type", type, "The parameter value is out of range.");

            string result;

            switch (type)
            {
                case SecurityType.Unknown:
                    result = "Unknown";
                    break;
                case SecurityType.Open:
                    result = "Open";
                    break;
                case SecurityType.Wep:
                    result = "WEP";
                    break;
                case SecurityType.Wpa_Personal:
                    result = "WPA Personal";
                    break;
                case SecurityType.Wpa2_Personal:
                    result = "WPA2 Personal";
                    break;
                case SecurityType.Wpa:
                    result = "WPA Enterprise";
                    break;
                case SecurityType.Wpa2:
                    result = "WPA2 Enterprise";
                    break;
                case SecurityType.Wpa3:
                    result = "WPA3";
                    break;
                default:
                    result = "Unknown";
                    break;
            }

            return result;

        }

        /// <summary>
        /// Derives channel widths from parsed IE data. For an ac PHY with a known VHT width, the
        /// width comes from the VHT field, and 80+80 adds a second 80 MHz part with its side from
        /// the IE. Otherwise, a 40 MHz flag gives two 20 MHz halves, while a null parse result or
        /// no flag gives plain 20 MHz. For example, an n network with Is40MHz set gives (num, 20,
        /// 20, IsSecondaryChannelLower).
        /// </summary>
        public static ChannelDescription GetChannelDescriptionFrom(PhyType phy, int num,
            byte[] ieData)
        {
            IeParser.Information ieInfo = IeParser.Parse(ieData);

            int primary;
            int second;
            bool? lower;

            if (phy == PhyType.Vht_Ieee80211ac && ieInfo != null &&
                ieInfo.VhtChannelWidth != IeParser.VhtChannelWidthType.Unknown)
            {
                switch (ieInfo.VhtChannelWidth)
                {
                    case IeParser.VhtChannelWidthType.TwentyOrForty:
                        // The VHT field covers 20 and 40 together, so the 40 MHz flag decides
                        // between them.
                        primary = ieInfo.Is40MHz ? 40 : 20;
                        second = 0;
                        lower = null;
                        break;
                    case IeParser.VhtChannelWidthType.Eighty:
                        primary = 80;
                        second = 0;
                        lower = null;
                        break;
                    case IeParser.VhtChannelWidthType.OneSixty:
                        primary = 160;
                        second = 0;
                        lower = null;
                        break;
                    case IeParser.VhtChannelWidthType.EightyPlusEighty:
                        primary = 80;
                        second = 80;
                        lower = ieInfo.IsSecondaryChannelLower;
                        break;
                    default:
                        primary = 20;
                        second = 0;
                        lower = null;
                        break;
                }
            }
            else
            {
                if (ieInfo != null && ieInfo.Is40MHz)
                {
                    primary = 20;
                    second = 20;
                    lower = ieInfo.IsSecondaryChannelLower;
                }
                else
                {
                    primary = 20;
                    second = 0;
                    lower = null;
                }
            }

            return new ChannelDescription(num, primary, second, lower);
        }

        /// <summary>
        /// Builds a description from channel numbers and total width. When primary differs from
        /// center, the width is split into two halves by integer division, and lower is true when
        /// primary lies above center. For example, primary 36, center 38 and width 40 give (36, 20,
        /// 20, false). When they match, the whole width is primary with no secondary.
        /// </summary>
        public static ChannelDescription GetChannelDescriptionFrom(int primary,
            int center, int width)
        {
            int primaryWidth;
            int secondWidth;
            bool? lower;

            if (primary != center)
            {
                lower = primary > center;
                primaryWidth = secondWidth = width / 2;
            }
            else
            {
                lower = null;
                primaryWidth = width;
                secondWidth = 0;
            }

            return new ChannelDescription(primary, primaryWidth, secondWidth, lower);
        }
    }
}
