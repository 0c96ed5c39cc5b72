/*
 * Checks that Reporter hands the report, its URI and a 45-second timeout to an IReportTransport
 * and turns the outcome into a bool: true when the send task completes, false when it faults or
 * when the reporter was given no URI. The Transport fake records its arguments and returns a
 * completed or faulted task depending on Error.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using LorlaTo.Core.Diagnostics;
using LorlaTo.UseCases.Diagnostics;
using Xunit;

namespace LorlaTo.Tests.UseCases
{
    using Reporter = LorlaTo.UseCases.Diagnostics.Reporter;

    public class ReporterTests
    {
        private static readonly Uri s_Uri = new Uri("http://localhost/feedback");

        [Fact]
        public async Task ReportIsPostedThroughTheTransport()
        {
            var transport = new Transport();
            var report = Report.CreateFeedbackReport(new Version(1, 2, 3, 4));

            Assert.True(await new Reporter(transport, s_Uri).PostAsync(report));
            Assert.Same(report, transport.Report);
            Assert.Equal(s_Uri, transport.Uri);
            Assert.Equal(TimeSpan.FromSeconds(45), transport.Timeout);
        }

        [Fact]
        public async Task FailedOrAddresslessPostGivesFalse()
        {
            var report = Report.CreateFeedbackReport(new Version(1, 2, 3, 4));
            var transport = new Transport { Error = new IOException("refused") };

            Assert.False(await new Reporter(transport, s_Uri).PostAsync(report));
            // With a null URI PostAsync gives false, even though this transport would succeed.
            Assert.False(await new Reporter(new Transport(), null).PostAsync(report));
        }

        private sealed class Transport : IReportTransport
        {
            public Exception Error;
            public Uri Uri;
            public Report Report;
            public TimeSpan Timeout;

            public Task SendAsync(Uri uri, Report report, TimeSpan timeout, CancellationToken cancellationToken)
            {
                Uri = uri;
                Report = report;
                Timeout = timeout;
                // Task.FromException returns a faulted task instead of throwing at once, so the
                // failure reaches the Reporter when it awaits.
                return Error == null ? Task.CompletedTask : Task.FromException(Error);
            }
        }
    }
}
