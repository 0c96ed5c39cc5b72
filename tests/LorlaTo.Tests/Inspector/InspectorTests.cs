/*
 * Drives the scan Scheduler, its Registry of records and the exporters with debug WLAN and
 * speed-test providers. CreateScheduler wires a WlanServiceManagement, a ScanManagement and a
 * Scheduler around a given provider. The scheduler tests enable scanning and await an event
 * through a TaskCompletionSource, which WaitFor limits to 30 seconds. They then read the registry
 * while holding registry.SyncRoot, since the scheduler may keep writing records. The last two
 * tests use a bare Registry and the Formatter without a scheduler.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BaseFramework.Core.Exceptions;
using BaseFramework.Diagnostics;
using BaseFramework.Formats.Csv;
using BaseFramework.Modeling.Scenarios;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Data.DataParserFormat;
using LorlaTo.Core.Data.Inspector;
using LorlaTo.Core.Scan;
using LorlaTo.Core.Scan.Debugs;
using Xunit;

namespace LorlaTo.Tests.Inspector
{
    public class InspectorTests
    {
        [Fact]
        public async Task ScheduledScanIsKeptByTheRegistryAndExported()
        {
            using (var scheduler = CreateScheduler(new WlanServiceProviderDebug(5)))
            {
                // RunContinuationsAsynchronously keeps the test's continuation from running inline
                // on the thread that raises ScanSucceed.
                var scanned = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                scheduler.ScanSucceed += (sender, args) => scanned.TrySetResult(true);
                scheduler.IsScanEnabled = true;
                await WaitFor(scanned.Task);

                var registry = scheduler.Registry;
                lock (registry.SyncRoot)
                {
                    // Turning scanning on writes a ResumedRecord first, and the first scan's
                    // result follows it.
                    Assert.IsType<ResumedRecord>(registry.Records[0]);
                    var ap = Assert.IsType<ScanResultRecord>(registry.Records[1]).Result.Registry.Values.First();
                    // The registry's description for each BSSID carries the RSSI taken from the
                    // scan.
                    Assert.Equal(ap.Rssi, registry.AccessPointDescriptions[ap.Bssid].Rssi);

                    // The Vendor column is passed with false and is missing from the expected
                    // table, so that flag leaves a column out. The final true adds the header row,
                    // which the false export in the next test lacks.
                    var csv = Exporter.GetExportableDataForRegistry(registry, new[] { ap.Bssid }, new[]
                    {
                        new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Bssid, "BSSID"),
                        new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Ssid, "SSID"),
                        new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Vendor, "Vendor", false),
                        new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Rssi, "Signal")
                    }, true);
                    // RSSI is written with "#0.#", so -55.0 becomes "-55" and at most one decimal
                    // is kept.
                    Assert.Equal(new[,] { { "BSSID", "SSID", "Signal" }, { (string)ap.Bssid, ap.Ssid, ap.Rssi.ToString("#0.#") } }, CsvFormatter.Parse(csv));
                }
            }
        }

        [Fact]
        public async Task AbortedScanIsAnErrorRecordThatStopsScanning()
        {
            // Kept in a variable so the first ScanSucceed handler can dispose it and make every
            // later scan fail.
            var provider = new WlanServiceProviderDebug(5);
            using (var scheduler = CreateScheduler(provider))
            {
                var paused = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                // The first scan succeeds; from then on the adapter fails and the user aborts.
                scheduler.ScanSucceed += (sender, args) => provider.Dispose();
                // Answering Abort makes the scheduler turn scanning off and write the PausedRecord
                // that the test waits for.
                scheduler.ScanInterrupted += (sender, args) => args.UserDecision = UserDecisionType.Abort;
                scheduler.Registry.RecordInserted += (sender, args) => { if (args.Record is PausedRecord) paused.TrySetResult(true); };
                // A one-second interval makes the second, failing scan follow the first one soon.
                scheduler.ScanInterval = TimeSpan.FromSeconds(1);
                scheduler.IsScanEnabled = true;
                await WaitFor(paused.Task);

                Assert.False(scheduler.IsScanEnabled);
                var registry = scheduler.Registry;
                lock (registry.SyncRoot)
                {
                    // Order expected: start, the one successful result, the error, then the pause.
                    Assert.Equal(new[] { typeof(ResumedRecord), typeof(ScanResultRecord), typeof(ScanErrorRecord), typeof(PausedRecord) },
                        registry.Records.Select(o => o.GetType()));
                    var ap = ((ScanResultRecord)registry.Records[1]).Result.Registry.Values.First();
                    // The signal line falls to the minimum at the error.
                    var diagram = registry.AccessPointDescriptions[ap.Bssid].RssiTimeDiagram;
                    Assert.Equal(AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi), diagram[diagram.Count - 1].Value);

                    var csv = Exporter.GetExportableDataForAccessPointDescriptionRecords(registry, ap.Bssid, new[]
                    {
                        new DataTypeDescription<RecordDataType>(RecordDataType.Rssi, "Signal")
                    }, false);
                    // Without a header row, each record is one row: the result gives its RSSI, and
                    // the other records give a label.
                    Assert.Equal(new[,] { { "start" }, { ap.Rssi.ToString("#0.#") }, { "error" }, { "pause" } }, CsvFormatter.Parse(csv));
                }
            }
        }

        [Fact]
        public void ResumeWithoutScanLeavesNoRecordAndAClosedRegistryTakesNoResult()
        {
            var registry = new Registry();
            // On a registry that has never had a scan, a resume followed by a pause leaves no
            // record.
            registry.WriteResumed(default(AdapterDescription), TimeSpan.FromSeconds(10));
            registry.WritePaused();

            Assert.Empty(registry.Records);
            // A result written while the registry is paused throws StateException.
            Assert.Throws<StateException>(() => registry.WriteScanResult(new ScanResult()));
        }

        [Fact]
        public void DebugExportKeepsItsCreationTimeInAThaiCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            // th-TH uses the Thai Buddhist calendar, whose year number is 543 higher than the
            // Gregorian one. A date written and read through the current culture would therefore
            // not come back as the same DateTime.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                var time = new DateTime(2024, 2, 1, 10, 0, 0, DateTimeKind.Utc);
                var stream = new MemoryStream();
                Formatter.Export(stream, new Database { Version = 1, CreationTime = time }, false);

                Assert.True(Formatter.TryImport(new MemoryStream(stream.ToArray()), out var database, false));
                // The creation time must round-trip exactly through export and import.
                Assert.Equal(time, database.CreationTime);
            }
            finally
            {
                // Restored in finally so a failed assert doesn't leave the Thai culture for later
                // tests.
                CultureInfo.CurrentCulture = culture;
            }
        }

        private static Scheduler CreateScheduler(IWlanServiceProvider provider)
        {
            var wlan = new WlanServiceManagement(provider);
            // Loads the adapters from the provider before the scan management and scheduler are
            // built on top of it.
            wlan.UpdateAdapterServiceManagements();
            var scans = new ScanManagement(wlan, new HttpSpeedTestProviderDebug(), new IperfSpeedTestProviderDebug());
            return new Scheduler(scans, wlan, new Debugger(ImportanceType.Info));
        }

        private static async Task WaitFor(Task task)
        {
            // Task.WhenAny returns whichever task finishes first. If the 30-second delay wins,
            // Assert.Same fails instead of the test hanging.
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(TimeSpan.FromSeconds(30))));
        }
    }
}
