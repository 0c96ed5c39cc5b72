using System.Linq;
using LorlaTo.Base.Enums;
using LorlaTo.Core;
using LorlaTo.WLAN;
using Xunit;

namespace LorlaTo.Tests.WinForms
{
    /// <summary>
    /// The Windows Forms version's Wi-Fi scan: its provider lists the adapters of the native WLAN
    /// API (here its stand-in, stubs/native/wlanapi.c) and an adapter's scan gives the access points
    /// with channel, width, PHY and security read from the native entries and information elements.
    /// </summary>
    public class WlanScanTests
    {
        [Fact]
        public void AnAdaptersScanGivesTheAccessPointsItSees()
        {
            using (var provider = new WlanServiceProvider())
            {
                AdapterDescription adapter = provider.GetAdapterDescriptions().Single();

                var result = new WlanScanResult(adapter.Scan(false));

                AccessPointSnapshot home = result.Networks.Single(o => o.Ssid == "Home");
                Assert.Equal("02:00:5E:10:00:01", home.Bssid);
                Assert.Equal((6, 20, 0, BandType.Band24), (home.Channel.Number, home.Channel.PrimaryWidth, home.Channel.SecondaryWidth, home.Channel.Band));
                Assert.Equal((PhyType.N_Ht, SecurityType.Wpa2Personal, -48.0), (home.PhyTypeMax, home.Security, home.Rssi));
                AccessPointSnapshot office = result.Networks.Single(o => o.Ssid == "Office");
                Assert.Equal((36, 80, BandType.Band5), (office.Channel.Number, office.Channel.PrimaryWidth, office.Channel.Band));
                Assert.Equal((PhyType.Ac_Vht, SecurityType.Wpa3Personal, -67.0), (office.PhyTypeMax, office.Security, office.Rssi));
                Assert.Null(adapter.ConnectionTarget);
            }
        }

        [Fact]
        public void ABondedNetworkMeetsTheNeighbourOnItsSecondarySide()
        {
            // Channel 6 with its secondary below spans 2407-2447 MHz and so meets channel 1.
            AccessPointSnapshot bonded = DiscoverDashboardTests.Snapshot("02:00:00:00:06:0D", "Bonded", 6, true, -50);
            AccessPointSnapshot below = DiscoverDashboardTests.Snapshot("02:00:00:00:01:0D", "Below", 1, null, -60);

            new WlanScanResult(new[] { bonded, below });

            Assert.Equal((-60.0, -50.0), (bonded.MaxInteferenceRssi, below.MaxInteferenceRssi));
        }
    }
}
