/*
 * Runs the scan preferences page against in-memory settings and checks what reaches the survey
 * scan options and the connection tests. Page builds the page with a context whose delegates
 * answer for the wait dialog, the iperf and HTTPS testers and the message box. The iperf delegate
 * records its arguments and returns m_IperfAnswer; the HTTPS one always throws. The same
 * m_Settings object goes to SurveyScanOptionsFactory, so the options it creates show what the page
 * wrote. xUnit makes a new instance for each test, so these fields start fresh every time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using BaseFramework.Exceptions;
using LorlaTo.Configuration;
using LorlaTo.Core.Scan;
using LorlaTo.Resources.Strings;
using LorlaTo.ViewModels;
using Xunit;

namespace LorlaTo.Tests.ViewModels
{
    public class PrefsScanTests
    {
        // the program keeps them in AppSettings (WPF types); here in memory
        private sealed class Settings : ISurveyScanSettings
        {
            /// <summary>
            /// Subscriptions are dropped, so nothing is told of changes.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
            public bool IsHttpsTestsEnabled { get; set; }
            public Uri HttpsDownloadTestUri { get; set; } = new Uri("http://127.0.0.1/down");
            public Uri HttpsUploadTestUri { get; set; } = new Uri("http://127.0.0.1/up");
            public int HttpsDownloadTestPackageSize { get; set; }
            public int HttpsUploadTestPackageSize { get; set; }
            public bool IsIperfTcpTestsEnabled { get; set; }
            public bool IsIperfUdpTestsEnabled { get; set; }
            public bool UseIperfTcpSpeedForIperfUdpTests { get; set; }
            public int IperfUdpTestsSpeedLimit { get; set; }
            public string IperfHost { get; set; } = "127.0.0.1";
            public ushort IperfPort { get; set; } = 5201;
            public TimeSpan IperfTestDuration { get; set; }
            public bool IsIperfWindowSizeEnabled { get; set; }
            public int IperfWindowSize { get; set; }
            public bool IsIperfParallelStreamCountEnabled { get; set; }
            public int IperfParallelStreamCount { get; set; }
            public int ScanSampleCount { get; set; }
            public TimeSpan ActiveScanDelay { get; set; }
            public void RestoreActiveScanDefaults() { }
        }

        private readonly Settings m_Settings = new Settings();
        private readonly List<string> m_Alerts = new List<string>();
        private string m_IperfAnswer = string.Empty;
        /// <summary>
        /// Holds the host, port, window size and stream count of the last iperf test; the duration
        /// and token are not kept.
        /// </summary>
        private object[] m_IperfArguments;

        // as CompositionRoot joins it: the wait dialog runs the test and hands back its outcome
        private PrefsScanViewModel Page() => new PrefsScanViewModel(new PrefsScanViewModelContext(
            (caption, message, description, indeterminate, cts, test, arguments) =>
            {
                // DynamicInvoke wraps whatever the test throws in TargetInvocationException. The
                // handler unwraps it into the result's exception, so the page sees the failure as
                // the test's outcome.
                try { return new WaitResult(test.DynamicInvoke(arguments), false, false); }
                catch (TargetInvocationException e) { return new WaitResult(null, false, true, e.InnerException); }
            },
            (host, port, duration, window, streams, token) => { m_IperfArguments = new object[] { host, port, window, streams }; return m_IperfAnswer; },
            (uri, size, token) => throw new IOException("no route"),
            box => { m_Alerts.Add(box.Message); return default; }), m_Settings);

        [Fact]
        public void SurveyScansWithThePreferencesKeptInRange()
        {
            var page = Page();
            page.ScanSampleCount = 3;
            // Zero samples is refused with an exception, while the assertions show the other
            // out-of-range values below being brought into range.
            Assert.Throws<PropertyAssignmentException>(() => page.ScanSampleCount = 0);
            page.ActiveScanDelay = 50000;
            page.HttpsDownloadTestPackageSize = 0;
            page.IperfTestDuration = 20;
            page.IperfWindowSize = 0;
            page.IperfParallelStreamCount = 500;
            page.IsIperfUdpTestsEnabled = true;
            Assert.Throws<LorlaTo.Core.Exceptions.ValidationException>(() => page.HttpsDownloadTestUri = "not an address");

            var options = new SurveyScanOptionsFactory(m_Settings).Create(ActiveScanTarget.ForCurrent, true);

            Assert.Equal(3, options.Base.ProbeCount);
            // The delay set to 50000 comes out as 10 seconds, a package size of 0 as 1024 bytes, a
            // window of 0 as 1 and 500 streams as 127.
            Assert.Equal(TimeSpan.FromSeconds(10), options.Active.Delay);
            Assert.Equal("http://127.0.0.1/down", options.Active.HttpDownload.Host);
            Assert.Equal(1024, options.Active.HttpDownload.ByteCount);
            // Only UDP was enabled, so the TCP download stays off.
            Assert.False(options.Active.IperfTcpDownload.IsEnabled);
            var udp = options.Active.IperfUdpUpload;
            Assert.Equal(new object[] { true, 20.0, 1, 127 }, new object[] { udp.IsEnabled, udp.Duration.TotalSeconds, udp.WindowSize, udp.ParallelStreamCount });
        }

        [Fact]
        public void ConnectionTestsRunWithTheEnabledOptionsAndTellTheOutcome()
        {
            var page = Page();
            page.IperfPort = 5202;
            page.IperfWindowSize = 64;
            page.IsIperfParallelStreamCountEnabled = true;
            page.IperfParallelStreamCount = 4;

            page.IperfConnectionTestCommand.Execute(null);
            // A window size of 64 was set but its switch was left off, so null is passed. The
            // stream count's switch is on, so 4 goes through.
            Assert.Equal(new object[] { "127.0.0.1", (ushort)5202, null, 4 }, m_IperfArguments);

            m_IperfAnswer = "refused";
            page.IperfConnectionTestCommand.Execute(null);
            // The HTTPS test's IOException reaches the page through the wait result, and its
            // message appears in the same failure alert as the iperf one. The first, empty iperf
            // answer counted as success.
            page.HttpConnectionTestCommand.Execute(null);
            Assert.Equal(new[] { Doc.Alert_IperfTestSucceed, string.Format(Doc.Alert_IperfTestFailed, "refused"),
                string.Format(Doc.Alert_IperfTestFailed, "no route") }, m_Alerts);
        }
    }
}
