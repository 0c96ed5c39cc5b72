/*
 * Newtonsoft.Json fills these classes from the JSON text that the native parser returns.
 * ParsingResult carries a success flag plus a ParsingData body, which the client maps onto
 * IeDataInfo.
 */
namespace LorlaTo.Infrastructure.IeDataParser
{
    class ParsingData
    {
        /// <summary>
        /// Json.NET reads a byte[] from a base64 JSON string; the client decodes Ssid as UTF-8.
        /// </summary>
        public byte[] Bssid { get; set; }
        public byte[] Ssid { get; set; }
        public bool IsHidden { get; set; }

        public int ChannelFreqMHz { get; set; }
        public int ChannelNum { get; set; }
        public int ChannelSeg1CenterFreqMHz { get; set; }
        public int ChannelSeg1Num { get; set; }
        public int ChannelSeg1WidthMHz { get; set; }
        public int ChannelSeg2CenterFreqMhz { get; set; }
        public int ChannelSeg2Num { get; set; }
        public int ChannelSeg2WidthMhz { get; set; }
        public int ChannelWidthMHz { get; set; }

        /// <summary>
        /// Holds '|'-separated bracketed tokens such as "[HT_802_11_N]|[VHT_802_11_AC]", which the
        /// client OR-combines into flags.
        /// </summary>
        public string PhyModes { get; set; }
        public string HighestPhyMode { get; set; }

        public string SecurityCapabilities { get; set; }
        public string SecurityModes { get; set; }

        public bool IsWps { get; set; }

        public int[] Rates { get; set; }
        public int HighestRate { get; set; }
    }

    class ParsingResult
    {
        /// <summary>
        /// When false, the client returns null without reading Data.
        /// </summary>
        public bool Success { get; set; }
        public ParsingData Data { get; set; }
    }
}
