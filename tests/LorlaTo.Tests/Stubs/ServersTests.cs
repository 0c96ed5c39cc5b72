using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using BaseFramework.Composition;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Core.Installation;
using LorlaTo.Core.Scan;
using LorlaTo.Infrastructure.JsonServices;
using LorlaTo.Infrastructure.Reporting;
using LorlaTo.Resources.Strings;
using LorlaTo.Servers;
using Xunit;

namespace LorlaTo.Tests.Stubs
{
    using Reporter = LorlaTo.UseCases.Diagnostics.Reporter;

    /// <summary>
    /// The report, update, HTTP speed test and planning parameters addresses Refs and the settings
    /// name, answered by the servers' stand-in on a free port of this machine.
    /// </summary>
    public sealed class ServersTests : IDisposable
    {
        private readonly string m_Directory = Path.Combine(Path.GetTempPath(), "servers-" + Guid.NewGuid().ToString("N"));
        private readonly int m_Port;
        private readonly ReplacementServer m_Server;

        public ServersTests()
        {
            m_Port = FreePort();
            m_Server = new ReplacementServer($"http://127.0.0.1:{m_Port}/", Path.Combine(m_Directory, "reports"), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update"), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "planning"));
        }

        public void Dispose()
        {
            m_Server.Dispose();
            Directory.Delete(m_Directory, true);
        }

        private static int FreePort()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }

        /// <summary>
        /// The address as Refs has it, on the stand-in's port.
        /// </summary>
        private Uri Local(string address, int? port = null)
        {
            var uri = new Uri(address);
            Assert.True(uri.IsLoopback);
            return new UriBuilder(uri) { Port = port ?? m_Port }.Uri;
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

        [Fact]
        public void UpdateDownloadsTheNewerPackageAndRefusesItUnsigned()
        {
            // a stand-in whose update folder offers a newer version of the program, with a package
            // that is not signed
            var program = typeof(UpdateManagement).Assembly.GetName();
            var port = FreePort();
            var update = Path.Combine(m_Directory, "update");
            var package = new byte[200000];
            Directory.CreateDirectory(update);
            File.WriteAllBytes(Path.Combine(update, "LorlaTo.package"), package);
            Formatter.SaveManifest(Path.Combine(update, "manifest.xml"), new Manifest(new[]
            {
                new Package(program.Name, 0, program.Version, new Version(program.Version.Major + 1, 0, 0, 0), new Uri($"http://127.0.0.1:{port}/update/LorlaTo.package"), new Uri($"http://127.0.0.1:{port}/update/changelog.html"), "00", string.Empty)
            }));
            var updates = Path.Combine(m_Directory, "Updates");
            long downloaded = 0, total = 0;

            using (new ReplacementServer($"http://127.0.0.1:{port}/", Path.Combine(m_Directory, "reports"), update, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "planning")))
            using (var management = new UpdateManagement(Local(Refs.UpdateManifest, port), program.Name, program.Version, 0, updates, "-"))
            {
                management.ProgressChanged += (sender, args) => total = args.BytesTotal;
                management.Completed += (sender, args) => downloaded = new FileInfo(Directory.GetFiles(updates).Single()).Length;
                var status = management.CheckForUpdates();
                Assert.True(status.IsPackageAvailable);

                management.Download(status, CancellationToken.None);

                Assert.Equal(package.Length, downloaded);
                Assert.Equal(package.Length, total);
                Assert.False(status.IsPackageDownloaded);
                Assert.Empty(Directory.GetFiles(updates));
            }
        }

        [Fact]
        public void UpdateDownloadOfAMissingPackageFailsAndKeepsNoFile()
        {
            var program = typeof(UpdateManagement).Assembly.GetName();
            var updates = Path.Combine(m_Directory, "Updates");
            var completed = false;
            var status = new UpdateStatus(new Package(program.Name, 0, program.Version, new Version(program.Version.Major + 1, 0, 0, 0), Local("http://127.0.0.1/update/missing.package"), Local("http://127.0.0.1/update/changelog.html"), "00", string.Empty));

            using (var management = new UpdateManagement(Local(Refs.UpdateManifest), program.Name, program.Version, 0, updates, "-"))
            {
                management.Completed += (sender, args) => completed = true;

                Assert.Throws<WebException>(() => management.Download(status, CancellationToken.None));

                Assert.False(completed);
                Assert.False(status.IsPackageDownloaded);
                Assert.Empty(Directory.GetFiles(updates));
            }
        }

        [Fact]
        public void HttpSpeedTestMeasuresADownloadAndAnUpload()
        {
            // as CompositionRoot joins them, to the settings' default addresses (the program's
            // Settings is internal: its defaults are read from their attributes)
            var ioc = new Composer();
            ioc.RegisterTypeSupplierFor<HttpSpeedTestProvider, IHttpSpeedTestProvider>(true);
            ioc.RegisterTypeSupplierFor<HttpSpeedTestManagement, HttpSpeedTestManagement>(true);
            var management = ioc.GetOne<HttpSpeedTestManagement>();
            var settings = typeof(HttpSpeedTestProvider).Assembly.GetType("LorlaTo.Properties.Settings");
            string Address(string name) => Local(settings.GetProperty(name).GetCustomAttribute<DefaultSettingValueAttribute>().Value).ToString();

            // no bytes, no speed: a measure above zero is one of bytes that went through
            Assert.True(management.DoRunDownloadSpeedTest(Address("HttpsDownloadTestUri"), 1 << 20, CancellationToken.None) > 0);
            Assert.True(management.DoRunUploadSpeedTest(Address("HttpsUploadTestUri"), 1 << 20, CancellationToken.None) > 0);
        }

        // An upload is timed until the server has the body and answers: 1 MiB to a server that
        // answers a second after the request is under 1 MiB per half second (16.8 Mb/s).
        [Fact]
        public void HttpUploadSpeedCountsTheTimeUntilTheServerAnswers()
        {
            var port = FreePort();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                var server = Task.Run(() =>
                {
                    var context = listener.GetContext();
                    Thread.Sleep(1000);
                    context.Request.InputStream.CopyTo(Stream.Null);
                    context.Response.Close();
                });

                var speed = new HttpSpeedTestProvider().RunUploadSpeedTest($"http://127.0.0.1:{port}/speed/upload", 1 << 20, CancellationToken.None);

                server.Wait();
                Assert.InRange(speed, 0, 8.0 * (1 << 20) / 0.5 / 1000000.0);
            }
        }

        [Fact]
        public void PlanningParametersUpdateCheckFindsNothingNewer()
        {
            // PredictiveViewModel's check (a WPF view model, which does not run here) with the
            // provider and formatter CompositionRoot gives it, on the program's version: the
            // catalogue from Refs' address, the same as the program's own, so nothing is downloaded;
            // each file it lists is served at the version listed, no newer than the program's own
            var version = typeof(ParametersProvider).Assembly.GetName().Version;
            var parameters = new ParametersProvider(version);
            using (var client = new WebClient())
            {
                var catalogue = client.DownloadData(Local(Refs.PredictiveJsonVersions));
                Assert.True(parameters.DeserializeParameters(catalogue));
                Assert.Equal(parameters.GetDefaultParameters(), catalogue);

                foreach (var (address, name, own) in new[]
                {
                    (Refs.PredictiveWallMaterials, "WallMaterials.json", new JsonMaterialFormatter(version).ReadDefaultMaterialsBytes()),
                    (Refs.PredictiveRouterModels, "RouterModels.json", parameters.GetDefaultRouterModels())
                })
                {
                    Assert.True(parameters.TryGetVersionFileFromParameters(catalogue, name, out var listed));
                    Assert.Equal(listed, parameters.GetVersionFile(client.DownloadData(Local(address))));
                    Assert.False(listed > parameters.GetVersionFile(own));
                }
            }
        }
    }
}
