/*
 * Checks how IeDataParserClient turns the native parser's JSON result into an IeDataInfo. The test
 * calls the client's private CreateFromJson step through reflection. A successful result yields
 * the BSSID, SSID, channel, PHY and security flags, WPS flag and rates, while a failed, data-less
 * or non-JSON result yields null.
 */
using System;
using System.Reflection;
using System.Text;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Scan;
using LorlaTo.Infrastructure.IeDataParser;
using Xunit;

namespace LorlaTo.Tests.Infrastructure
{
    public class IeDataParserClientTests
    {
        // The native parser's JSON is read by a private step of Parse (Stubs/IeDataParserTests parse
        // through the native replacement).
        private static IeDataInfo FromJson(string json)
        {
            // The client is disposed as soon as the call returns, and only the returned object is
            // used afterwards.
            var method = typeof(IeDataParserClient).GetMethod("CreateFromJson", BindingFlags.Instance | BindingFlags.NonPublic);
            using (var client = new IeDataParserClient())
                return (IeDataInfo)method.Invoke(client, new object[] { json });
        }

        [Fact]
        public void ReadsTheParsedBeaconOfTheNativeLibrary()
        {
            // Bssid and Ssid arrive base64-encoded; the SSID here is built from UTF-8 text, so its
            // non-ASCII character must survive decoding.
            var info = FromJson("{\"Success\":true,\"Data\":{\"Bssid\":\"ABEiM0RV\",\"Ssid\":\"" + Convert.ToBase64String(Encoding.UTF8.GetBytes("Café")) + "\","
                + "\"IsHidden\":false,\"ChannelFreqMHz\":2437,\"ChannelSeg1CenterFreqMHz\":2437,\"ChannelSeg2CenterFreqMhz\":0,"
                + "\"PhyModes\":\"[ERP_802_11_G]|[HT_802_11_N]||[NEW]\",\"HighestPhyMode\":\"[HT_802_11_N]\","
                + "\"SecurityModes\":\"[WPA2_PSK]|[WPA3_PSK]\",\"IsWps\":true,\"Rates\":[6,54,144],\"HighestRate\":144}}");

            Assert.Equal("00:11:22:33:44:55", info.Bssid.ToString());
            Assert.Equal("Café", info.Ssid);
            // A centre frequency of 2437 MHz maps to primary channel 6.
            Assert.Equal(6, info.Channel.PrimaryNumber);
            // The empty entry between the two bars and the unknown [NEW] add no flags, leaving
            // only G and N.
            Assert.Equal(PhyType.G_Erp | PhyType.N_Ht, info.PhyTypes);
            Assert.Equal(PhyType.N_Ht, info.HighestPhyType);
            Assert.Equal(SecurityType.Wpa2Personal | SecurityType.Wpa3Personal, info.SecurityTypes);
            Assert.True(info.IsWps);
            Assert.Equal(new[] { 6, 54, 144 }, info.Rates);
        }

        [Fact]
        public void GivesNothingForAFailedOrBrokenResult()
        {
            Assert.Null(FromJson("{\"Success\":false}"));
            Assert.Null(FromJson("{\"Success\":true}"));
            Assert.Null(FromJson("not json"));
        }
    }
}
