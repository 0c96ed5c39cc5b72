/*
 * Parses raw information elements with IeDataParserClient, checking the SSID, channel and width
 * read from a whole set and the null returned for a set cut short.
 */
using System.Linq;
using LorlaTo.Infrastructure.IeDataParser;
using Xunit;

namespace LorlaTo.Tests.Stubs
{
    // over the IE parser's replacement (stubs/native/IeDataParser.c)
    public class IeDataParserTests
    {
        /// <summary>
        /// Every parse in this class passes this same BSSID.
        /// </summary>
        private static readonly byte[] s_Bssid = { 0x02, 0x00, 0x5E, 0x00, 0x00, 0x09 };

        [Fact]
        public void BeaconElementsGiveTheSsidChannelAndWidth()
        {
            // SSID "Lab", Supported Rates, HT Operation (primary 44, secondary below), VHT Operation (160 MHz around 50)
            var ie = new byte[] { 0, 3, (byte)'L', (byte)'a', (byte)'b', 1, 4, 0x8C, 0x12, 0x98, 0x24, 61, 22, 44, 0x07 }
                .Concat(new byte[20])
                .Concat(new byte[] { 192, 5, 1, 42, 50, 0xFC, 0xFF }).ToArray();

            using (var parser = new IeDataParserClient())
            {
                var info = parser.Parse(ie, s_Bssid, 5220);

                Assert.Equal("Lab", info.Ssid);
                Assert.Equal(44, info.Channel.BaseNumber);
                Assert.Equal(160, info.Channel.Width);
            }
        }

        [Fact]
        public void ElementsWithoutAWholeSsidGiveNothing()
        {
            // An SSID element whose bytes stop short yields null for the whole parse rather than a
            // partial name.
            using (var parser = new IeDataParserClient())
                Assert.Null(parser.Parse(new byte[] { 0, 8, (byte)'L', (byte)'a' }, s_Bssid, 2412));
        }
    }
}
