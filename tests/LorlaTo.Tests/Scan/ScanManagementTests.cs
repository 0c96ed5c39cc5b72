/*
 * Drives ScanManagement through DoScan over simulated Wi-Fi providers, checking the frozen result,
 * the progress events, how probes are merged per access point, and the ScanInterrupted dialogue.
 * The failing cases use a management whose adapter was found before its provider was disposed, so
 * each probe fails and raises ScanInterrupted. The handler's UserDecision, or a Cancel() call,
 * then decides whether the probe is retried, skipped, or the scan ends with ScanCanceled. Every
 * test blocks on DoScan's task with GetAwaiter().GetResult().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Modeling.Scenarios;
using LorlaTo.Core.Scan;
using LorlaTo.Core.Scan.Debugs;
using Xunit;

namespace LorlaTo.Tests.Scan
{
    public class ScanManagementTests
    {
        // As Inspector's Scheduler asks for a scan.
        private static ScanOptions Options(int probes) =>
            new ScanOptions { OperationTimeOut = TimeSpan.FromMinutes(5), AttemptCount = 3, Base = { ProbeCount = probes }, Context = "Inspector" };

        /// <summary>
        /// Only the Wi-Fi provider varies between tests; both speed-test providers are the debug
        /// ones.
        /// </summary>
        private static ScanManagement Management(IWlanServiceProvider provider) =>
            new ScanManagement(new WlanServiceManagement(provider), new HttpSpeedTestProviderDebug(), new IperfSpeedTestProviderDebug());

        // The adapter is known, then the provider is gone: every probe fails.
        private static ScanManagement WithProviderGone()
        {
            var provider = new WlanServiceProviderDebug(1);
            var wlan = new WlanServiceManagement(provider);
            // Adapters are read while the provider still works, so the scan has an adapter to
            // probe; disposing it afterwards makes each probe on that adapter fail.
            wlan.UpdateAdapterServiceManagements();
            provider.Dispose();
            return new ScanManagement(wlan, new HttpSpeedTestProviderDebug(), new IperfSpeedTestProviderDebug());
        }

        [Fact]
        public void ScanOverTheSimulatedProviderGivesAccessPoints()
        {
            var scan = Management(new WlanServiceProviderDebug(7));
            var progress = new List<int>();
            scan.ScanProgressChanged += (s, e) => progress.Add(e.Done);

            var result = scan.DoScan(Options(1)).GetAwaiter().GetResult();

            Assert.True(result.IsFrozen);
            Assert.NotEmpty(result.Registry);
            Assert.All(result.Registry.Values, ap => Assert.False(string.IsNullOrEmpty(ap.Ssid)));
            // With one probe, Done is reported as 0, 1 and 2, and IsBusy is false once the task
            // has finished.
            Assert.Equal(new[] { 0, 1, 2 }, progress);
            Assert.False(scan.IsBusy);
        }

        [Fact]
        public void ProbesAreMergedPerAccessPointAveragingTheSignal()
        {
            var probes = new WlanServiceProviderDebug(3);
            var adapter = probes.GetAdapterDescriptions().Single();
            // A second provider built with the same argument is expected to give the same three
            // probes the scan will see, so the expected values are computed from it.
            var seen = Enumerable.Range(0, 3).Select(i => probes.GetScanResult(adapter, false)).ToList();

            var result = Management(new WlanServiceProviderDebug(3)).DoScan(Options(3)).GetAwaiter().GetResult();

            var macs = seen.SelectMany(r => r.Registry.Keys).Distinct().ToList();
            Assert.Equal(macs.Count, result.Registry.Count);
            foreach (var mac in macs)
                Assert.Equal(seen.Where(r => r.Registry.ContainsKey(mac)).Average(r => r.Registry[mac].Rssi), result.Registry[mac].Rssi, 6);
        }

        // A probe that fails every attempt is put to the user; Confirm tries it again, Ignore skips it.
        [Fact]
        public void FailedProbeIsRetriedOnConfirmAndSkippedOnIgnore()
        {
            var scan = WithProviderGone();
            // Dequeue would throw on a third question, so the queue also bounds how often the user
            // is asked.
            var answers = new Queue<UserDecisionType>(new[] { UserDecisionType.Confirm, UserDecisionType.Ignore });
            var errors = new List<ScanErrorType>();
            var canceled = false;
            scan.ScanInterrupted += (s, e) => { errors.Add(e.Details.Error); e.UserDecision = answers.Dequeue(); };
            scan.ScanCanceled += (s, e) => canceled = true;

            // With its only probe ignored, the scan returns null, and Ignore does not raise
            // ScanCanceled.
            Assert.Null(scan.DoScan(Options(1)).GetAwaiter().GetResult());
            Assert.Equal(new[] { ScanErrorType.Unknown, ScanErrorType.Unknown }, errors.ToArray());
            Assert.False(canceled);
        }

        // Abort, or Cancel() while the user is asked, ends the scan as canceled without another try.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AbortOrCancelEndsTheScanAsCanceled(bool abort)
        {
            var scan = WithProviderGone();
            var asked = 0;
            var canceled = 0;
            scan.ScanInterrupted += (s, e) =>
            {
                asked++;
                // The Cancel() branch sets no UserDecision, so the cancel alone must stop the
                // retry.
                if (abort)
                    e.UserDecision = UserDecisionType.Abort;
                else
                    scan.Cancel();
            };
            scan.ScanCanceled += (s, e) => canceled++;

            Assert.Null(scan.DoScan(Options(1)).GetAwaiter().GetResult());
            Assert.Equal(1, asked);
            Assert.Equal(1, canceled);
        }
    }
}
