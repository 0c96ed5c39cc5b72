/*
 * Runs a whole ScanManagement scan over the real WlanServiceProvider and IeDataParserClient,
 * checking the two simulated networks it reports.
 */
using System;
using System.Linq;
using LorlaTo.Core.Scan;
using LorlaTo.Core.Scan.Debugs;
using LorlaTo.Infrastructure.IeDataParser;
using LorlaTo.Infrastructure.WiFi;
using Xunit;

namespace LorlaTo.Tests.Stubs
{
    // over the Wi-Fi API's stand-in (stubs/native/wlanapi.c) and the IE parser's replacement
    public class WlanServiceProviderTests
    {
        [Fact]
        public void ScanGivesTheSimulatedNetworks()
        {
            using (var parser = new IeDataParserClient())
            using (var provider = new WlanServiceProvider(parser))
            {
                var scan = new ScanManagement(new WlanServiceManagement(provider), new HttpSpeedTestProviderDebug(), new IperfSpeedTestProviderDebug());
                // One attempt and one probe, so each network comes from a single scan with no
                // averaging.
                var options = new ScanOptions { OperationTimeOut = TimeSpan.FromMinutes(1), AttemptCount = 1, Base = { ProbeCount = 1 }, Context = "Inspector" };

                // Ordering by SSID fixes the order of the registry's values, so the later arrays
                // line up by network: Home first, then Office.
                var aps = scan.DoScan(options).GetAwaiter().GetResult().Registry.Values.OrderBy(ap => ap.Ssid).ToList();

                Assert.Equal(new[] { "Home", "Office" }, aps.Select(ap => ap.Ssid));
                Assert.Equal(new[] { 6, 36 }, aps.Select(ap => ap.Channel.BaseNumber));
                Assert.Equal(new[] { 20.0, 80.0 }, aps.Select(ap => ap.Channel.Width));
            }
        }
    }
}
