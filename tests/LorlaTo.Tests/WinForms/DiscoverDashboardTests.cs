using System;
using System.Collections.Generic;
using System.Linq;
using LorlaTo.Base.Enums;
using LorlaTo.Core;
using LorlaTo.Discover;
using Xunit;

namespace LorlaTo.Tests.WinForms
{
    /// <summary>
    /// The discover dashboard keeps a row per network the scans found: a scan adds rows for new
    /// networks and records an absence for those it missed; no result records a pause.
    /// </summary>
    [Collection("WinForms")]
    public class DiscoverDashboardTests
    {
        internal static AccessPointSnapshot Snapshot(string bssid, string ssid, int channel, bool? isSecondaryLower, double rssi)
        {
            return new AccessPointSnapshot(bssid, ssid, AccessPointType.Infrastructure, new ChannelDescription(channel, 20, isSecondaryLower.HasValue ? 20 : 0, isSecondaryLower),
                PhyType.N_Ht, new List<PhyType> { PhyType.N_Ht }, SecurityType.Wpa2Personal, rssi, new byte[0]);
        }

        [Fact]
        public void KeepsARowPerNetworkAndRecordsAbsencesAndPauses()
        {
            var time = new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc);
            AccessPointSnapshot first = Snapshot("02:00:00:00:01:0D", "First", 1, null, -40);
            AccessPointSnapshot second = Snapshot("02:00:00:00:02:0D", "Second", 3, null, -70);

            Dashboard.Default.Update(new WlanScanResult(new[] { first, second }, time));
            Dashboard.Default.Update(new WlanScanResult(new[] { Snapshot("02:00:00:00:01:0D", "First", 1, null, -45) }, time.AddSeconds(5)));
            Dashboard.Default.Update();

            Assert.Equal(Clock.FromUtcDateTime(time.AddSeconds(5)), Dashboard.Default.UpdateTimePoint);
            Network found = Dashboard.Default.Single(o => o.Network.Ssid == "First").Network;
            Network missed = Dashboard.Default.Single(o => o.Network.Ssid == "Second").Network;
            Assert.Equal(new[] { "Begin", "Pause" }, found.History.Select(o => o.Flags.ToString()));
            Assert.Equal(-45, found.Signal);
            Assert.True(missed.IsAbsent);
            Assert.Equal(new[] { "Begin", "Absent, Pause" }, missed.History.Select(o => o.Flags.ToString()));
            // channels 1 and 3 overlap, and the addresses differ in more than their last byte (other devices): each is the other's interference
            Assert.Equal(-40, second.MaxInteferenceRssi);
        }
    }
}
