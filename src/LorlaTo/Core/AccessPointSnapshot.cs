using System;
using System.Collections.Generic;
using System.Text;
using LorlaTo.Core.Exceptions;
using LorlaTo.Base.Enums;
using LorlaTo.Localization;
using LorlaTo.WLAN;

using IeInformation = LorlaTo.WLAN.IeParser.Information;

namespace LorlaTo.Core
{
    /// <summary>
    /// Represents a wireless access point (AP) snapshot.
    /// </summary>
    public sealed class AccessPointSnapshot
    {
        /// <summary>
        /// DBM_MIN doubles as the value for "not heard" in interpolation and interference.
        /// </summary>
        public const double DBM_MIN  = -96.0;
        public const double DBM_MAX  = -10.0;

        public const double DB_MIN   = -96.0;
        /// <summary>
        /// The dB range is symmetric: -96 to 96.
        /// </summary>
        public const double DB_MAX   = -(DB_MIN);

        public const double BPS_MIN  = 0.0;
        public const double BPS_MAX  = 1_000_000_000;

        private readonly string m_Bssid;
        
        private string m_Ssid;
        private readonly AccessPointType m_Type;
        private double m_Rssi;
        private readonly ChannelDescription m_Channel;
        private readonly PhyType m_PhyTypeMax;
        private List<PhyType> m_PhyTypes;
        private readonly SecurityType m_Security;
        private byte[] m_IeData;

        /// <summary>
        /// Gets the MAC address.
        /// </summary>
        public string Bssid { get { return m_Bssid; } }

        /// <summary>
        /// Gets the SSID.
        /// </summary>
        public string Ssid
        {
            get => m_Ssid;
            set =>m_Ssid = value;
        }

        /// <summary>
        /// Gets the AP type (managed or ad hoc).
        /// </summary>
        public AccessPointType Type { get { return m_Type; } }

        /// <summary>
        /// Gets the RSSI (in dBm).
        /// </summary>
        public double Rssi
        {
            get => m_Rssi;
            set=> m_Rssi = value;
        }

        /// <summary>
        /// Gets the Channel.
        /// </summary>
        public ChannelDescription Channel { get { return m_Channel; } }

        /// <summary>
        /// Gets the SIR (in dB).
        /// </summary>
        public double Sir
        {
            get
            {
                // At or below the floor there is no usable signal, so the floor is returned
                // instead of a difference.
                if (m_Rssi <= DBM_MIN)
                    return DBM_MIN;
                return m_Rssi - m_MaxInteferenceRssi;
            }
        }

        /// <summary>
        /// Gets the PHY types list.
        /// </summary>
        public IReadOnlyList<PhyType> PhyTypes { get { return m_PhyTypes; } }

        /// <summary>
        /// Gets the PHY type max.
        /// </summary>
        public PhyType PhyTypeMax { get { return m_PhyTypeMax; } }

        /// <summary>
        /// Gets the security type.
        /// </summary>
        public SecurityType Security { get { return m_Security; } }
        private double m_HttpDownloadBitsPerSec;
        public double HttpDownloadBitsPerSec
        {
            get => m_HttpDownloadBitsPerSec;
            set => m_HttpDownloadBitsPerSec = value;
        }

        private double m_HttpUploadBitsPerSec;
        public double HttpUploadBitsPerSec
        {
            get => m_HttpUploadBitsPerSec;
            set => m_HttpUploadBitsPerSec = value;
        }

        private double m_TransmitRateBitsPerSec;
        public double TransmitRateBitsPerSec
        {
            get => m_TransmitRateBitsPerSec;
            set => m_TransmitRateBitsPerSec = value;
        }

        public byte[] IeData
        {
            get
            {
                // Returns a copy, so callers cannot change the stored IE bytes.
                var result = new byte[m_IeData.Length];
                Array.Copy(m_IeData, 0, result, 0, result.Length);
                return result;
            }
        }

        private double m_MaxInteferenceRssi;
        public double MaxInteferenceRssi
        {
            get=>m_MaxInteferenceRssi;
            set=> m_MaxInteferenceRssi = value;
        }

        private int m_FoundCount;
        public int FoundCount
        {
            get=>m_FoundCount;
            set=> m_FoundCount = value;
        }

        /// <summary>
        /// Initializes the new instance of <see cref="AccessPointSnapshot"/>.
        /// </summary>
        /// <param name="bssid">The MAC address.</param>
        /// <param name="ssid">The SSID.</param>
        /// <param name="type">The AP type.</param>
        /// <param name="channel">The Channel.</param>
        /// <param name="phyTypeMax">The max PHY type.</param>
        /// <param name="phyTypes">The PHY types list.</param>
        /// <param name="security">The security type.</param>
        /// <param name="rssi">The RSSI in dBm.</param>
        /// <param name="ieData">The IE raw data.</param>
        public AccessPointSnapshot(string bssid, string ssid, AccessPointType type, ChannelDescription channel, PhyType phyTypeMax, List<PhyType> phyTypes, SecurityType security, double rssi, byte[] ieData)
        {
            if (bssid == null)
                throw new ParameterException("bssid", bssid);

            m_Bssid = bssid;
            m_Ssid  = ssid;
            m_Type  = type;

            m_Channel    = channel;
            m_PhyTypeMax = phyTypeMax;
            m_PhyTypes   = phyTypes;
            m_Security   = security;
            m_Rssi       = rssi;
            m_IeData     = ieData;

            m_HttpDownloadBitsPerSec = 0;
            m_HttpUploadBitsPerSec = 0;
            m_TransmitRateBitsPerSec = 0;

            // Starts as "no interferer". WlanScanResult recalculates it.
            m_MaxInteferenceRssi = DBM_MIN;

            m_FoundCount = 0;
        }

        public static AccessPointSnapshot Duplicate(AccessPointSnapshot snapshot)
        {
            if (snapshot == null)
                throw new ParameterException("snapshot",snapshot);

            // A shallow clone, then separate copies of the list and the byte array so the
            // duplicate can be edited independently. The Channel object stays shared.
            AccessPointSnapshot result = (AccessPointSnapshot)snapshot.MemberwiseClone();
            if (snapshot.m_PhyTypes != null)
                result.m_PhyTypes = new List<PhyType>(snapshot.m_PhyTypes);
            if (snapshot.m_IeData != null)
            {
                result.m_IeData = new byte[snapshot.m_IeData.Length];
                snapshot.m_IeData.CopyTo(result.m_IeData, 0);
            }

            return result;
        }

        /// <summary>
        /// Returns a string that represents the current <see cref="AccessPointSnapshot"/>.
        /// </summary>
        /// <returns>A string that represents the current <see cref="AccessPointSnapshot"/>.</returns>
        public override string ToString()
        {
            return $"{nameof(AccessPointSnapshot)}: {m_Bssid} :: {m_Ssid} :: {m_Rssi:#0.#} dBm";
        }


        /// <summary>
        /// Gets the revised SSID.
        /// Replaces with "hiddden" placeholder for empty SSIDs.
        /// </summary>
        /// <param name="origin">The origin.</param>
        /// <returns>The revised SSID.</returns>
        public static string GetRevisedSsid(string origin)
        {
            // Null and empty SSIDs both map to the localized hidden label.
            return string.IsNullOrEmpty(origin) ? Lang.GLOB_HIDDEN_SSID : origin;
        }

        /// <summary>
        /// Converts the specified IEEE 802.11 PHY type enumeration value to its equivalent string representation.
        /// </summary>
        /// <param name="type">The IEEE 802.11 PHY type.</param>
        /// <returns>The string representation of specified IEEE 802.11 PHY type.</returns>
        /// <exception cref="ParameterException"><paramref name="type"/> is undefined.</exception>
        public static string ConvertPhyTypeToString(PhyType type)
        {
            // Undefined values are rejected before the switch. Unknown falls through to "Unknown".
            if (!Enum.IsDefined(typeof(PhyType), type))
                throw new ParameterException("type", type);

            string result;
            switch (type)
            {
                case PhyType.A_Ofdm: result = "a"; break;
                case PhyType.B_HrDsss: result = "b"; break;
                case PhyType.G_Erp: result = "g"; break;
                case PhyType.N_Ht: result = "n"; break;
                case PhyType.Ac_Vht: result = "ac"; break;
                case PhyType.Ax_He: result = "ax"; break;
                case PhyType.Unknown:
                default: result = "Unknown"; break;
            }

            return result;
        }

        /// <summary>
        /// Converts the specified sequence of IEEE 802.11 PHY type enumeration values to its equivalent string representation.
        /// </summary>
        /// <param name="types">The sequence of IEEE 802.11 PHY types.</param>
        /// <returns>The string representation of specified sequence of IEEE 802.11 PHY types.</returns>
        /// <exception cref="ParameterException"><paramref name="types"/> is <c>null</c>.</exception>
        public static string ConvertPhyTypesToString(IEnumerable<PhyType> types)
        {
            if (types == null)
                throw new ParameterException("types", types);

            StringBuilder builder = new StringBuilder();
            foreach (PhyType type in types)
            {
                // Unknown and undefined entries are skipped. Others are joined with "/", for
                // example "b/g/n", and an empty result becomes "-".
                if (Enum.IsDefined(typeof(PhyType), type) && (type != PhyType.Unknown))
                {
                    if (0 < builder.Length)
                        builder.Append("/");
                    builder.Append(ConvertPhyTypeToString(type));
                }
            }
            if (builder.Length == 0)
                builder.Append("-");

            return builder.ToString();
        }

        /// <summary>
        /// Converts the specified IEEE 802.11 security type enumeration value to its equivalent localized string representation.
        /// </summary>
        /// <param name="type">The IEEE 802.11 security type.</param>
        /// <returns>The localized string representation of specified IEEE 802.11 security type.</returns>
        /// <exception cref="ParameterException"><paramref name="type"/> is undefined.</exception>
        public static string ConvertSecurityTypeToString(SecurityType type)
        {
            if (!Enum.IsDefined(typeof(SecurityType), type))
                throw new ParameterException("type", type);

            string result;
            switch (type)
            {
                case SecurityType.Open: result = "Open"; break;
                case SecurityType.Wep: result = "WEP"; break;
                case SecurityType.WpaPersonal: result = "WPA Personal"; break;
                case SecurityType.Wpa2Personal: result = "WPA2 Personal"; break;
                case SecurityType.WpaEnterprise: result = "WPA Enterprise"; break;
                case SecurityType.Wpa2Enterprise: result = "WPA2 Enterprise"; break;
                case SecurityType.Wpa3Personal: result = "WPA3"; break;
                case SecurityType.Unknown:
                default: result = "Unknown"; break;
            }

            return result;
        }

        /// <summary>
        /// Gets the channel description.
        /// </summary>
        /// <param name="phy">The physical layer type.</param>
        /// <param name="num">The (primary) channel number.</param>
        /// <param name="ieData">The IE raw data.</param>
        /// <returns>
        /// The channel description.<br/>
        /// The description is <c>null</c> if <paramref name="num"/> is <c>zero</c>.
        /// </returns>
        public static ChannelDescription GetChannelDescriptionFrom(PhyType phy, int num, byte[] ieData)
        {
            // Parses the IE bytes once. The channel shape depends on the PHY type and on what the
            // elements report.
            IeInformation ieInfo = IeParser.Parse(ieData);
            int width, offset;
            bool? lower;

            // For 802.11ac, the VHT width takes priority over the HT 40 MHz flag.
            if ((phy == PhyType.Ac_Vht) && (ieInfo.VhtChannelWidth != IeParser.VhtChannelWidthType.Unknown))
            {
                switch (ieInfo.VhtChannelWidth)
                {
                    case IeParser.VhtChannelWidthType.TwentyOrForty: width = (ieInfo.Is40MHz ? 40 : 20); offset = 00; lower = null; break;
                    case IeParser.VhtChannelWidthType.Eighty: width = 80; offset = 00; lower = null; break;
                    case IeParser.VhtChannelWidthType.OneHundredSixty: width = 160; offset = 00; lower = null; break;
                    // 80+80 is modelled as an 80 MHz primary plus an 80 MHz secondary on the
                    // reported side.
                    case IeParser.VhtChannelWidthType.EightyPlusEighty: width = 80; offset = 80; lower = ieInfo.IsSecondaryChannelLower; break;
                    default: width = 20; offset = 00; lower = null; break;
                }
            }
            else if ((ieInfo != null) && ieInfo.Is40MHz)
            {
                // HT 40 MHz is modelled as a 20 MHz primary plus a 20 MHz secondary.
                width = 20; offset  = 20; lower = ieInfo.IsSecondaryChannelLower;
            }
            else
            {
                width = 20; offset = 00; lower = null;
            }

            return new ChannelDescription(num, width, offset, lower);
        }

        /// <summary>
        /// Gets the channel description.
        /// </summary>
        /// <param name="primary">The primary channel number.</param>
        /// <param name="center">The center channel number.</param>
        /// <param name="width">The width based on primary and center channel numbers.</param>
        /// <returns>The channel description.</returns>
        public static ChannelDescription GetChannelDescriptionFrom(int primary, int center, int width)
        {
            int prim, sec;

            bool? isSecondaryLower;
            // Example: primary 36, center 38, width 40 gives 20 + 20 with the secondary not lower.
            // The secondary lies on the center's side of the primary.
            if (primary != center)
            {
                isSecondaryLower = (primary < center) ? false : true;
                prim = sec = (width / 2);
            }
            else
            {
                isSecondaryLower = null;
                // When primary equals center, the whole width is primary with no secondary.
                prim = width;
                sec = 0;
            }

            return new ChannelDescription(primary, prim, sec, isSecondaryLower);
        }
    }
}
