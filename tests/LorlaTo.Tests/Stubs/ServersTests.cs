using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Core.Installation;
using LorlaTo.Infrastructure.Reporting;
using LorlaTo.Resources.Strings;
using LorlaTo.Servers;
using Xunit;

namespace LorlaTo.Tests.Stubs
{
    using Reporter = LorlaTo.UseCases.Diagnostics.Reporter;

    /// <summary>
    /// The report and update addresses Refs names, answered by the servers' stand-in on a free port
    /// of this machine.
    /// </summary>
    public sealed class ServersTests : IDisposable
    {
        private readonly string m_Directory = Path.Combine(Path.GetTempPath(), "servers-" + Guid.NewGuid().ToString("N"));
        private readonly int m_Port;
        private readonly ReplacementServer m_Server;

        public ServersTests()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            m_Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            m_Server = new ReplacementServer($"http://127.0.0.1:{m_Port}/", Path.Combine(m_Directory, "reports"), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "manifest.xml"));
        }

        public void Dispose()
        {
            m_Server.Dispose();
            Directory.Delete(m_Directory, true);
        }

        /// <summary>
        /// The address as Refs has it, on the stand-in's port.
        /// </summary>
        private Uri Local(string address)
        {
            var uri = new Uri(address);
            Assert.True(uri.IsLoopback);
            return new UriBuilder(uri) { Port = m_Port }.Uri;
        }

        [Fact]
        public async Task CrashReportIsReceivedAndKept()
        {
            var report = Report.CreateCrashReport(new Version(1, 2, 3, 4), new InvalidOperationException("heatmap & zone"));
            // as CompositionRoot joins them: the Reporter over the HTTP transport, to Refs' address
            var reporter = new Reporter(new HttpReportTransport(), Local(Refs.FeedbackReportSubmit));

            Assert.True(await reporter.PostAsync(report));

            var kept = File.ReadAllText(Directory.GetFiles(Path.Combine(m_Directory, "reports")).Single());
            Assert.Contains("version=1.2.3.4", kept);
            Assert.Contains("exception=" + Uri.EscapeDataString(report.Exception), kept);
        }

        [Fact]
        public void UpdateCheckReadsTheManifestAndFindsNoNewerVersion()
        {
            // the program's own name and version, as App hands them to CompositionRoot
            var program = typeof(UpdateManagement).Assembly.GetName();

            using (var management = new UpdateManagement(Local(Refs.UpdateManifest), program.Name, program.Version, 0, m_Directory, "-"))
                Assert.False(management.CheckForUpdates().IsPackageAvailable);
        }
    }
}
