using System;
using System.IO;
using System.Threading;
using LorlaTo.Infrastructure.IperfServices;
using Xunit;

namespace LorlaTo.Tests.Stubs
{
    /// <summary>
    /// Debian's iperf3, which the build puts where the program looks for it (x64/ and x86/ beside
    /// the program), run from the program's folder as the current directory; the program's own
    /// IperfManagement starts the local server (127.0.0.1, port 5201).
    /// </summary>
    [Collection(nameof(LorlaTo.Tests.Infrastructure.IperfTests))]
    public sealed class Iperf3Tests : IDisposable
    {
        private readonly string m_Previous = Environment.CurrentDirectory;
        private readonly string m_Temporary = Path.Combine(Path.GetTempPath(), "iperf3-" + Guid.NewGuid().ToString("N"));

        public Iperf3Tests()
        {
            Directory.CreateDirectory(m_Temporary);
            Environment.CurrentDirectory = Path.GetDirectoryName(typeof(IperfManagement).Assembly.Location);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = m_Previous;
            Directory.Delete(m_Temporary, true);
        }

        [Fact]
        public void SpeedTestRunsAgainstTheLocalServer()
        {
            using (var server = new IperfManagement(null, m_Temporary))
            {
                Assert.Equal(string.Empty, server.StartIperfServer());

                var service = new IperfServiceProvider(m_Temporary);
                Assert.StartsWith("iperf 3", service.GetIperfVersion());
                Assert.Equal(string.Empty, service.RunTestConnection("127.0.0.1", 5201, TimeSpan.FromSeconds(1), null, null, CancellationToken.None));

                var speed = new IperfSpeedTestProvider(m_Temporary).RunTcpDownloadSpeedTest("127.0.0.1", 5201, TimeSpan.FromSeconds(1), null, null, CancellationToken.None);
                Assert.True(speed > 0);
            }
        }

        [Fact]
        public void UdpTestKeepsItsLimitOverAllItsStreams()
        {
            using (var server = new IperfManagement(null, m_Temporary))
            {
                Assert.Equal(string.Empty, server.StartIperfServer());

                // 20 Mb/s for the whole test, over 3 streams
                var (speed, _) = new IperfSpeedTestProvider(m_Temporary).RunUdpUploadSpeedTest("127.0.0.1", 5201, TimeSpan.FromSeconds(2), null, 3, 20, CancellationToken.None);

                Assert.InRange(speed, 17, 23);
            }
        }
    }
}
