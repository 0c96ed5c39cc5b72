/*
 * Static Wi-Fi helpers that map between channel numbers, frequencies in MHz and band codes, derive
 * channel width and PHY mode from already decoded operation elements, and split a raw
 * information-element buffer. Parse runs the buffer through ParseInformationElements and hands the
 * resulting array, with the BSSID and frequency, to a NetworkDetail. The band predicates underpin
 * the conversion, band and PHY helpers, and the conversions return UNSPECIFIED instead of throwing
 * on out-of-range input. LogHelpers writes through a settable static IDebug and does nothing while
 * it is null.
 */
using BaseFramework.Core.Diagnostics;
using LorlaTo.Core.Data.Networking.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using static BaseFramework.Core.Utilities.Guard.Guard;

namespace LorlaTo.Core.Data.Scan.Raw
{
    public static class WiFi
    {
        /// <summary>
        /// Returned by the conversions for unsupported input; GetChannelInfo also uses it as its
        /// "width not decided yet" marker between stages.
        /// </summary>
        public const int UNSPECIFIED = -1;

        public const int BAND_24_GHZ = 1;
        public const int BAND_5_GHZ = 2;
        public const int BAND_6_GHZ = 3;
        public const int BAND_60_GHZ = 4;

        public const int CHANNEL_WIDTH_20_MHZ = 0;
        public const int CHANNEL_WIDTH_40_MHZ = 1;
        public const int CHANNEL_WIDTH_80_MHZ = 2;
        public const int CHANNEL_WIDTH_160_MHZ = 3;
        public const int CHANNEL_WIDTH_80_MHZ_PLUS_80_MHZ = 4;
        public const int CHANNEL_WIDTH_320_MHZ = 5;

        public const int BAND_24_GHZ_FIRST_CH_NUM = 1;
        public const int BAND_24_GHZ_LAST_CH_NUM = 14;
        public const int BAND_24_GHZ_START_FREQ_MHZ = 2412;
        public const int BAND_24_GHZ_END_FREQ_MHZ = 2484;

        public const int BAND_5_GHZ_FIRST_CH_NUM = 32;
        public const int BAND_5_GHZ_LAST_CH_NUM = 177;
        public const int BAND_5_GHZ_START_FREQ_MHZ = 5160;
        public const int BAND_5_GHZ_END_FREQ_MHZ = 5885;

        public const int BAND_6_GHZ_FIRST_CH_NUM = 1;
        public const int BAND_6_GHZ_LAST_CH_NUM = 233;
        public const int BAND_6_GHZ_START_FREQ_MHZ = 5955;
        public const int BAND_6_GHZ_END_FREQ_MHZ = 7115;
        /// <summary>
        /// Lies 20 MHz below BAND_6_GHZ_START_FREQ_MHZ, so Is6GHz and both conversions handle it,
        /// and channel 2, as a special case.
        /// </summary>
        public const int BAND_6_GHZ_OP_CLASS_136_CH_2_FREQ_MHZ = 5935;

        public const int BAND_60_GHZ_FIRST_CH_NUM = 1;
        public const int BAND_60_GHZ_LAST_CH_NUM = 6;
        public const int BAND_60_GHZ_START_FREQ_MHZ = 58320;
        public const int BAND_60_GHZ_END_FREQ_MHZ = 70200;

        // Modes supported by a network detail.
        // The order is meaningful! Devices are suppossed to support up to a defined value of WLAN Mode,
        // whenever it's b, g, a, n, ac, ax or be.
        public const int PHY_UNDEFINED = 0;
        public const int PHY_11A = 1;
        public const int PHY_11B = 2;
        public const int PHY_11G = 3;
        public const int PHY_11N = 4;
        public const int PHY_11AC = 5;
        public const int PHY_11AX = 6;
        public const int PHY_11BE = 7;

        public static bool Is24GHz(int freqMhz)
        {
            return BAND_24_GHZ_START_FREQ_MHZ <= freqMhz && freqMhz <= BAND_24_GHZ_END_FREQ_MHZ;
        }

        public static bool Is5GHz(int freqMhz)
        {
            return BAND_5_GHZ_START_FREQ_MHZ <= freqMhz && freqMhz <= BAND_5_GHZ_END_FREQ_MHZ;
        }

        public static bool Is6GHz(int freqMhz)
        {
            return freqMhz == BAND_6_GHZ_OP_CLASS_136_CH_2_FREQ_MHZ
                   || (BAND_6_GHZ_START_FREQ_MHZ <= freqMhz && freqMhz <= BAND_6_GHZ_END_FREQ_MHZ);
        }

        public static bool Is60GHz(int freqMhz)
        {
            return BAND_60_GHZ_START_FREQ_MHZ <= freqMhz && freqMhz <= BAND_60_GHZ_END_FREQ_MHZ;
        }

        /// <summary>
        /// Returns radio frequency of the specified Wi-Fi channel in MHz if it's supported;
        /// otherwise, -1. -1 is also returned if the channel's band is not supported.
        /// </summary>
        /// <param name="channel">Wi-Fi channel.</param>
        /// <param name="band">Wi-Fi band.</param>
        /// <returns>Radio frequency of the channel in MHz.</returns>
        public static int ConvertChannelToFrequencyMhzIfSupported(int channel, int band)
        {
            int freqMhz = UNSPECIFIED;
            if (band == BAND_24_GHZ)
            {
                // Channel 14 is checked first because it is off the 5 MHz grid: 2412 + 5 * 13
                // would give 2477, not 2484.
                if (channel == BAND_24_GHZ_LAST_CH_NUM)
                {
                    freqMhz = BAND_24_GHZ_END_FREQ_MHZ;
                }
                else if (BAND_24_GHZ_FIRST_CH_NUM <= channel && channel <= BAND_24_GHZ_LAST_CH_NUM)
                {
                    // e.g. channel 6 gives 2412 + 5 * 5 = 2437.
                    freqMhz = BAND_24_GHZ_START_FREQ_MHZ + 5 * (channel - 1);
                }
            }
            else if (band == BAND_5_GHZ)
            {
                if (BAND_5_GHZ_FIRST_CH_NUM <= channel && channel <= BAND_5_GHZ_LAST_CH_NUM)
                {
                    // e.g. channel 36 gives 5160 + 5 * 4 = 5180.
                    freqMhz = BAND_5_GHZ_START_FREQ_MHZ + 5 * (channel - BAND_5_GHZ_FIRST_CH_NUM);
                }
            }
            else if (band == BAND_6_GHZ)
            {
                if (BAND_6_GHZ_FIRST_CH_NUM <= channel && channel <= BAND_6_GHZ_LAST_CH_NUM)
                {
                    // e.g. channel 5 gives 5955 + 5 * 4 = 5975, while channel 2 maps to 5935
                    // instead of the grid value 5960.
                    if (channel == 2)
                    {
                        freqMhz = BAND_6_GHZ_OP_CLASS_136_CH_2_FREQ_MHZ;
                    }
                    else
                    {
                        freqMhz = BAND_6_GHZ_START_FREQ_MHZ + 5 * (channel - BAND_6_GHZ_FIRST_CH_NUM);
                    }
                }
            }
            else if (band == BAND_60_GHZ)
            {
                if (BAND_60_GHZ_FIRST_CH_NUM <= channel && channel <= BAND_60_GHZ_LAST_CH_NUM)
                {
                    // 60 GHz channels are 2160 MHz apart, e.g. channel 2 gives 60480.
                    freqMhz = BAND_60_GHZ_START_FREQ_MHZ + 2160 * (channel - BAND_60_GHZ_FIRST_CH_NUM);
                }
            }

            return (freqMhz);
        }

        /// <summary>
        /// Returns the channel of the specified Wi-Fi frequency in MHz if it's supported;
        /// otherwise, -1.
        /// </summary>
        /// <param name="freqMhz">Wi-Fi radio frequency in MHz.</param>
        /// <returns>Wi-Fi channel.</returns>
        public static int ConvertFrequencyMhzToChannelIfSupported(int freqMhz)
        {
            int channel;
            // 2484 is matched before the range test because the grid formula would give (2484 -
            // 2412) / 5 + 1 = 15; integer division truncates off-grid input, e.g. 2414 still
            // yields channel 1.
            if (freqMhz == BAND_24_GHZ_END_FREQ_MHZ)
            {
                channel = BAND_24_GHZ_LAST_CH_NUM;
            }
            else if (Is24GHz(freqMhz))
            {
                channel = (freqMhz - BAND_24_GHZ_START_FREQ_MHZ) / 5 + BAND_24_GHZ_FIRST_CH_NUM;
            }
            else if (Is5GHz(freqMhz))
            {
                channel = (freqMhz - BAND_5_GHZ_START_FREQ_MHZ) / 5 + BAND_5_GHZ_FIRST_CH_NUM;
            }
            else if (Is6GHz(freqMhz))
            {
                if (freqMhz == BAND_6_GHZ_OP_CLASS_136_CH_2_FREQ_MHZ)
                {
                    channel = 2;
                }
                else
                {
                    channel = (freqMhz - BAND_6_GHZ_START_FREQ_MHZ) / 5 + BAND_6_GHZ_FIRST_CH_NUM;
                }
            }
            else if (Is60GHz(freqMhz))
            {
                // e.g. 60480 gives 2160 / 2160 + 1 = 2.
                channel = (freqMhz - BAND_60_GHZ_START_FREQ_MHZ) / 2160 + BAND_60_GHZ_FIRST_CH_NUM;
            }
            else
            {
                channel = UNSPECIFIED;
            }

            return (channel);
        }

        public static int ToBand(int freqMhz)
        {
            int band;
            // The ranges checked here do not overlap, so at most one branch matches; a frequency
            // between them, e.g. 5900, gives UNSPECIFIED.
            if (Is24GHz(freqMhz))
            {
                band = BAND_24_GHZ;
            }
            else if (Is5GHz(freqMhz))
            {
                band = BAND_5_GHZ;
            }
            else if (Is6GHz(freqMhz))
            {
                band = BAND_6_GHZ;
            }
            else if (Is60GHz(freqMhz))
            {
                band = BAND_60_GHZ;
            }
            else
            {
                band = UNSPECIFIED;
            }

            return (band);
        }

        /// <summary>
        /// Only operating classes 81-84, 115-130 and 131-137 are recognised, and the channel must
        /// also lie in that band's channel range; e.g. class 81 with channel 6 gives BAND_24_GHZ,
        /// but class 81 with channel 20 gives UNSPECIFIED.
        /// </summary>
        public static int GetBandFromOpClass(int opClass, int channel)
        {
            if (81 <= opClass && opClass <= 84) // 2.4GHz 802.11
            {
                if (BAND_24_GHZ_FIRST_CH_NUM <= channel && channel <= BAND_24_GHZ_LAST_CH_NUM)
                {
                    return (BAND_24_GHZ);
                }
            }
            else if (115 <= opClass && opClass <= 130) // 5GHz 802.11
            {
                if (BAND_5_GHZ_FIRST_CH_NUM <= channel && channel <= BAND_5_GHZ_LAST_CH_NUM)
                {
                    return (BAND_5_GHZ);
                }
            }
            else if (131 <= opClass && opClass <= 137) // 6GHz 802.11
            {
                if (BAND_6_GHZ_FIRST_CH_NUM <= channel && channel <= BAND_6_GHZ_LAST_CH_NUM)
                {
                    return (BAND_6_GHZ);
                }
            }

            return (UNSPECIFIED);
        }

        /// <summary>
        /// Picks the width and center frequencies from the richest element available, in the order
        /// EHT, HE 6 GHz info, VHT, HT, then a plain 20 MHz fallback; each stage runs only while
        /// channelWidth is still UNSPECIFIED. Center channel numbers are turned into MHz through
        /// ConvertChannelToFrequencyMhzIfSupported, and a returned frequency may be UNSPECIFIED or
        /// 0 when a segment is absent.
        /// </summary>
        public static (int chWidth, int chFreq0Mhz, int chFreq1Mhz) GetChannelInfo(
            int freq,
            EhtOperation eht,
            HeOperation he,
            VhtOperation vht,
            HtOperation ht)
        {
            int channelWidth = UNSPECIFIED;
            int channelFreq0Mhz = UNSPECIFIED;
            int channelFreq1Mhz = UNSPECIFIED;

            if (eht.IsEhtOperationInfoPresent)
            {
                // A width code outside the five mapped values leaves channelWidth UNSPECIFIED, so
                // the HE, VHT and HT stages can still decide.
                channelWidth = eht.ChannelWidth switch
                {
                    EhtOperationInfo.CH_WIDTH_20 => CHANNEL_WIDTH_20_MHZ,
                    EhtOperationInfo.CH_WIDTH_40 => CHANNEL_WIDTH_40_MHZ,
                    EhtOperationInfo.CH_WIDTH_80 => CHANNEL_WIDTH_80_MHZ,
                    EhtOperationInfo.CH_WIDTH_160 => CHANNEL_WIDTH_160_MHZ,
                    EhtOperationInfo.CH_WIDTH_320 => CHANNEL_WIDTH_320_MHZ,
                    _ => UNSPECIFIED
                };
                int band = ToBand(freq);
                // EHT segments are converted within the band of the primary frequency; a zero
                // segment or an unknown band gives UNSPECIFIED.
                channelFreq0Mhz = eht.CenterFreqSeg0 != 0 && band != UNSPECIFIED
                    ? ConvertChannelToFrequencyMhzIfSupported(eht.CenterFreqSeg0, band)
                    : UNSPECIFIED;
                channelFreq1Mhz = eht.CenterFreqSeg1 != 0 && band != UNSPECIFIED
                    ? ConvertChannelToFrequencyMhzIfSupported(eht.CenterFreqSeg1, band)
                    : UNSPECIFIED;
            }

            if (channelWidth == UNSPECIFIED && he.IsPresent)
            {
                if (he.Is6GhzInfoPresent)
                {
                    // Wider HE codes are told apart by segment spacing: centers 8 channels apart,
                    // e.g. 7 and 15, mean a contiguous 160 MHz channel, and any other spacing
                    // means 80+80 MHz; in BAND_6_GHZ, channel 7 becomes 5985 MHz and channel 15
                    // becomes 6025 MHz.
                    if (he.ChannelWidth == HeOperation.CHANNEL_WIDTH_20_MHZ)
                    {
                        channelWidth = CHANNEL_WIDTH_20_MHZ;
                    }
                    else if (he.ChannelWidth == HeOperation.CHANNEL_WIDTH_40_MHZ)
                    {
                        channelWidth = CHANNEL_WIDTH_40_MHZ;
                    }
                    else if (he.ChannelWidth == HeOperation.CHANNEL_WIDTH_80_MHZ)
                    {
                        channelWidth = CHANNEL_WIDTH_80_MHZ;
                    }
                    else if (Math.Abs(he.CenterFreqSeg1 - he.CenterFreqSeg0) == 8)
                    {
                        channelWidth = CHANNEL_WIDTH_160_MHZ;
                    }
                    else
                    {
                        channelWidth = CHANNEL_WIDTH_80_MHZ_PLUS_80_MHZ;
                    }

                    channelFreq0Mhz = he.CenterFreqSeg0 != 0
                        ? ConvertChannelToFrequencyMhzIfSupported(he.CenterFreqSeg0, BAND_6_GHZ)
                        : UNSPECIFIED;
                    channelFreq1Mhz = he.CenterFreqSeg1 != 0
                        ? ConvertChannelToFrequencyMhzIfSupported(he.CenterFreqSeg1, BAND_6_GHZ)
                        : UNSPECIFIED;
                }
                else if (he.IsVhtInfoPresent)
                {
                    // The argument is replaced by the VHT info embedded in HE, so the VHT stage
                    // below works on that instead of the caller's element.
                    vht = he.VhtOperation;
                }
            }
            if (channelWidth == UNSPECIFIED && vht.IsPresent)
            {
                // Channel mode 0 leaves the width undecided, so HT or the 20 MHz fallback decides
                // it.
                if (vht.ChannelMode == 0)
                {
                    channelWidth = UNSPECIFIED;
                }
                else if (vht.CenterFreqSeg1 == 0)
                {
                    // A zero second segment means a single 80 MHz channel, e.g. center channel 42
                    // gives 5160 + 5 * 10 = 5210 MHz; frequency 1 is set to 0 here, not
                    // UNSPECIFIED.
                    channelWidth = CHANNEL_WIDTH_80_MHZ;
                    channelFreq0Mhz = ConvertChannelToFrequencyMhzIfSupported(vht.CenterFreqSeg0, BAND_5_GHZ);
                    channelFreq1Mhz = 0;
                }
                else if (Math.Abs(vht.CenterFreqSeg1 - vht.CenterFreqSeg0) == 8)
                {
                    // Centers 8 channels apart, e.g. 42 and 50, mean contiguous 160 MHz, giving
                    // 5210 and 5250 MHz.
                    channelWidth = CHANNEL_WIDTH_160_MHZ;
                    channelFreq0Mhz = ConvertChannelToFrequencyMhzIfSupported(vht.CenterFreqSeg0, BAND_5_GHZ);
                    channelFreq1Mhz = ConvertChannelToFrequencyMhzIfSupported(vht.CenterFreqSeg1, BAND_5_GHZ);
                }
                else
                {
                    // Any other spacing is treated as two separate 80 MHz segments.
                    channelWidth = CHANNEL_WIDTH_80_MHZ_PLUS_80_MHZ;
                    channelFreq0Mhz = ConvertChannelToFrequencyMhzIfSupported(vht.CenterFreqSeg0, BAND_5_GHZ);
                    channelFreq1Mhz = ConvertChannelToFrequencyMhzIfSupported(vht.CenterFreqSeg1, BAND_5_GHZ);
                }
            }
            if (channelWidth == UNSPECIFIED && ht.IsPresent)
            {
                // HT gives 40 MHz when a secondary channel exists, centered 10 MHz toward it, e.g.
                // primary 2437 with the secondary below gives 2427; without one the result is 20
                // MHz at freq.
                channelWidth = ht.HasSecondChannel ? CHANNEL_WIDTH_40_MHZ : CHANNEL_WIDTH_20_MHZ;
                channelFreq0Mhz = ht.HasSecondChannel ?
                    (ht.IsSecondChannelLowFreq ? freq - 10 : freq + 10) :
                    freq;
            }
            // With no usable element the result is 20 MHz centered on the primary frequency, with
            // frequency 1 set to 0.
            if (channelWidth == UNSPECIFIED)
            {
                channelWidth = CHANNEL_WIDTH_20_MHZ;
                channelFreq0Mhz = freq;
                channelFreq1Mhz = 0;
            }

            return (channelWidth, channelFreq0Mhz, channelFreq1Mhz);
        }

        public static int GetPhyMode(int frequency, int maxRate, bool eht, bool he, bool vht, bool ht, bool erp)
        {
            int mode;
            // Returns the single highest mode, checked from EHT downward; VHT counts only outside
            // 2.4 GHz, and a bare 2.4 GHz network is 11b when maxRate is below 24000000 and 11g
            // otherwise, e.g. 2437 MHz with 11000000 gives PHY_11B; a bare network outside 2.4 GHz
            // is 11a.
            if (eht)
                mode = PHY_11BE;
            else if (he)
                mode = PHY_11AX;
            else if (!Is24GHz(frequency) && vht)
                mode = PHY_11AC;
            else if (ht)
                mode = PHY_11N;
            else if (erp)
                mode = PHY_11G;
            else if (Is24GHz(frequency))
            {
                mode = maxRate < 24000000 ? PHY_11B : PHY_11G;
            }
            else
                mode = PHY_11A;
            return mode;
        }

        public static PhyType GetPhyModes(int frequency, int maxRate, bool eht, bool he, bool vht, bool ht, bool erp)
        {
            // Builds a flag set instead of one mode: HE, VHT outside 2.4 GHz and HT add their
            // flags independently, ERP or a 2.4 GHz rate of at least 24000000 adds both g and b,
            // and a lower 2.4 GHz rate adds b alone; e.g. 2437 MHz, 54000000 and ht true give Ht,
            // Erp and HrDsss.
            PhyType result = PhyType.Unknown;
            if (he)
            {
                result |= PhyType.He_Ieee80211ax;
            }
            if (vht && !Is24GHz(frequency))
            {
                result |= PhyType.Vht_Ieee80211ac;
            }
            if (ht)
            {
                result |= PhyType.Ht_Ieee80211n;
            }
            if (erp || (Is24GHz(frequency) && maxRate >= 24000000))
            {
                result |= PhyType.Erp_Ieee80211g;
                result |= PhyType.HrDsss_Ieee80211b;
            }
            if (Is24GHz(frequency) && maxRate < 24000000)
            {
                result |= PhyType.HrDsss_Ieee80211b;
            }
            // When result is still zero, e.g. a 5 GHz network with no capability flags, it falls
            // back to 11a.
            if (result == 0)
            {
                result |= PhyType.Ofdm_Ieee80211a;
            }

            return result;
        }

        public static int ParseMaxNumberSpatialStreamsFromMcsMap(int mcsMap)
        {
            int maxSpatialStreams = 1;
            // The map packs eight 2-bit fields with stream 1 in the lowest bits; the scan runs
            // from stream 8 down and stops at the first field not equal to 3, e.g. 0xFFFA has
            // fields 8 to 3 equal to 3 and field 2 equal to 2, giving 2; if every field is 3 the
            // result stays 1.
            for (int i = 8; 1 <= i; i--)
            {
                int maxRateAtNSS = (mcsMap >> (((i - 1) * 2)) & 3);
                if (maxRateAtNSS != 3)
                {
                    maxSpatialStreams = i;
                    break;
                }
            }
            return maxSpatialStreams;
        }

        /// <summary>
        /// Parses information elements data into a network detail.
        /// </summary>
        /// <param name="bssid">BSSID of the network.</param>
        /// <param name="ieData">Information elements data.</param>
        /// <param name="freq">Wi-Fi radio frequency in MHz.</param>
        /// <returns>The network detail parsed from the specified information elements.</returns>
        public static NetworkDetail Parse(Mac bssid, byte[] ieData, int freq)
        {
            InformationElement[] elements = ParseInformationElements(ieData);
            NetworkDetail nd = new NetworkDetail(bssid, elements, freq);
            return (nd);
        }

        /// <summary>
        /// Parses an array of bytes into an array of information elements.
        /// </summary>
        /// <param name="bytes">The array to parse.</param>
        /// <returns>A list of parsed information elements.</returns>
        private static InformationElement[] ParseInformationElements(byte[] bytes)
        {
            bytes.Guard("bytes");

            List<InformationElement> elements = new List<InformationElement>();

            InformationElement ie;
            bool hasError = false;
            int idx = 0;
            // Each element needs at least its id and length bytes, so a single trailing byte is
            // left unread.
            while (idx + 1 < bytes.Length)
            {
                int offset = idx;
                int id = bytes[idx++];
                int idExt = 0;
                int ieLen = bytes[idx++];

                // try to defragment the element
                DefragmentElement defrag = null;
                // Parsing stops, keeping the elements read so far, when a declared length runs
                // past the buffer or when a second id 0 element appears; the first id 0 only sets
                // hasError.
                if (bytes.Length < idx + ieLen || ((id == 0) && hasError))
                {
                    break;
                }
                else if (id == 0)
                {
                    hasError = true;
                }
                else if (id == 255)
                {
                    // An extension element with length 0 has no room for its extension id, so
                    // parsing stops.
                    if (ieLen == 0)
                    {
                        break;
                    }

                    // The extension id is the first body byte; it is consumed here and ieLen is
                    // decremented below so the stored body excludes it, e.g. 255, 4, 35, a, b, c
                    // gives IdExt 35 with body a, b, c.
                    idExt = bytes[idx++];

                    // Only id 255 with extension id 107 and the full 255-byte length goes through
                    // DefragmentElement, which rereads from the element's start offset.
                    if (IsFragmentable(id, idExt) && ieLen == 255)
                    {
                        idx = offset;
                        defrag = new DefragmentElement(bytes, idx, id, 242);
                    }

                    ieLen--;
                }

                // use the defragmented data if present; otherwise, read the element as is
                if (defrag != null)
                {
                    // BytesRead of 0 ends parsing; otherwise the first three bytes of defrag.Bytes
                    // are skipped, and idx, reset to the element's start above, moves past
                    // everything the reassembly consumed.
                    if (defrag.BytesRead == 0)
                    {
                        break;
                    }

                    ie = new InformationElement(id, idExt);
                    ie.SetBytes(defrag.Bytes, 3, defrag.Bytes.Length - 3);
                    idx += defrag.BytesRead;
                }
                else
                {
                    // e.g. the buffer 0, 3, x, y, z, 1, 1, 0x82 yields an id 0 element with body
                    // x, y, z and an id 1 element with body 0x82.
                    ie = new InformationElement(id, idExt);
                    ie.SetBytes(bytes, idx, ieLen);
                    idx += ieLen;
                }

                elements.Add(ie);
            }

            return (elements.ToArray());
        }

        /// <summary>
        /// Checks if an Information Element can be fragmented.
        /// </summary>
        /// <param name="id">Id of IE</param>
        /// <param name="idExt">IdEx of IE</param>
        /// <returns>true if the element can be fragmented</returns>
        private static bool IsFragmentable(int id, int idExt)
        {
            return (id == 255) && (idExt == 107);
        }

        /// <summary>
        /// A class for debugging purposes.
        /// </summary>
        public static class LogHelpers
        {
            /// <summary>
            /// Null unless assigned; every logging method below does nothing until it is set.
            /// </summary>
            public static IDebug Debug;

            public static void Log(string message)
            {
                Debug?.Log(ImportanceType.Benchmarking, message);
            }

            public static void LogIE(InformationElement element)
            {
                // The extension id is appended after "|" only when non-zero, e.g. "IE: 255|35 ::
                // [...]".
                Debug?.Log(ImportanceType.Benchmarking,
                    "IE: " + element.Id + ((element.IdExt != 0 ? "|" + element.IdExt : string.Empty)) + " :: " + BytesToString(element.GetBytes()));
            }

            public static void LogValue(string name, object value)
            {
                Debug?.Log(ImportanceType.Benchmarking, string.Format("{0} = {1}", name, value));
            }

            public static string BytesToString(byte[] bytes)
            {
                // Each byte is padded to three decimal digits, e.g. {1, 42} gives "[001, 042]".
                return "[" + string.Join(", ", bytes.Select(o => o.ToString("D3"))) + "]";
            }
        }
    }
}
