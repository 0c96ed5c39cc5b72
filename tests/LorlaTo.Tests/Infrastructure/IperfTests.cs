/*
 * Checks the iperf3 speed-test and connection providers against a shell script written under the
 * name iperf3.exe. Each test instance makes a fresh temp directory the current directory. Iperf
 * then writes the script and the output it prints, and the providers run against that directory.
 * The script saves its command line to a file that Arguments reads back, so a test can check both
 * the parsed rate and the arguments passed. Dispose puts the previous current directory back
 * before deleting the scratch one.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using BaseFramework.Core.Exceptions;
using LorlaTo.Infrastructure.IperfServices;
using Xunit;

namespace LorlaTo.Tests.Infrastructure
{
    /// <summary>
    /// Parallel runs are turned off for this collection because every test changes
    /// Environment.CurrentDirectory, which the whole process shares.
    /// </summary>
    [CollectionDefinition(nameof(IperfTests), DisableParallelization = true)]
    public class IperfCollection
    {
    }

    /// <summary>
    /// The providers run x64/iperf3.exe (x86/ in a 32-bit process) from the current directory and
    /// read its JSON output (iperf3 --json); here a script in a scratch current directory prints a
    /// trimmed sample of that output and keeps the arguments it got.
    /// </summary>
    [Collection(nameof(IperfTests))]
    public sealed class IperfTests : IDisposable
    {
        /// <summary>
        /// Saved at construction so Dispose can make it current again.
        /// </summary>
        private readonly string m_Previous = Environment.CurrentDirectory;
        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so each test instance gets its own
        /// scratch folder under the temp path.
        /// </summary>
        private readonly string m_Directory = Path.Combine(Path.GetTempPath(), "iperf-" + Guid.NewGuid().ToString("N"));

        public IperfTests()
        {
            Directory.CreateDirectory(m_Directory);
            // The scratch directory becomes current, which is where the providers look for the
            // iperf3 executable.
            Environment.CurrentDirectory = m_Directory;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = m_Previous;
            // The recursive delete also removes the script and its output and arguments files. It
            // runs after the old directory is restored, so the folder being deleted is no longer
            // current.
            Directory.Delete(m_Directory, true);
        }

        /// <summary>
        /// Calling this again overwrites both the output file and the script, which lets one test
        /// change the answer between runs. The script goes under x64 when IntPtr.Size is 8, and
        /// under x86 otherwise.
        /// </summary>
        private void Iperf(string output)
        {
            File.WriteAllText(Path.Combine(m_Directory, "output"), output);
            var script = Path.Combine(m_Directory, IntPtr.Size == 8 ? "x64" : "x86", "iperf3.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(script));
            File.WriteAllText(script, "#!/bin/sh\necho \"$*\" > arguments\ncat output\n");
            // The script needs the execute bit. Waiting for chmod to exit makes sure the bit is
            // set before a provider starts the script; this needs a Unix shell and chmod.
            Process.Start("chmod", "+x " + script).WaitForExit();
        }

        /// <summary>
        /// Holds the command line of the last run, with the trailing newline that echo wrote.
        /// </summary>
        private string Arguments => File.ReadAllText(Path.Combine(m_Directory, "arguments"));

        [Fact]
        public void TcpDownloadGivesTheReceivedRateInMbits()
        {
            // For a download, the rate comes from sum_received: 94250000 bit/s divided by 1e6
            // gives 94.25 Mbit/s, while the sum_sent value differs.
            Iperf("{\"start\":{\"version\":\"iperf 3.12\"},\"intervals\":[],\"end\":{\"sum_sent\":{\"bits_per_second\":95500000.5},\"sum_received\":{\"bits_per_second\":94250000.0}}}");

            // A 300 * 1024 = 307200 byte window is 2.34 chunks of 128 KB, so the expected --window
            // is 256K.
            var speed = new IperfSpeedTestProvider(m_Directory).RunTcpDownloadSpeedTest("localhost", 5201, TimeSpan.FromSeconds(2), 300 * 1024, null, CancellationToken.None);

            // Compared to 6 decimal places.
            Assert.Equal(94.25, speed, 6);
            // The server sends (--reverse); the window is rounded to 128 KB chunks.
            Assert.Equal("-c localhost --port 5201 --time 2 --interval 1 --json --reverse --window 256K --parallel 1", Arguments.Trim());
        }

        [Fact]
        public void UdpUploadGivesTheSumRateAndJitter()
        {
            // For UDP, both the rate and jitter_ms come from end.sum; 49000000 bit/s reads as 49
            // Mbit/s.
            Iperf("{\"end\":{\"sum\":{\"bits_per_second\":49000000,\"jitter_ms\":0.75,\"lost_percent\":0}}}");

            // With a null window the command carries --window 128K, and the 2 and 50 appear as
            // --parallel 2 and --bandwidth 50M.
            var (speed, jitter) = new IperfSpeedTestProvider(m_Directory).RunUdpUploadSpeedTest("localhost", 5201, TimeSpan.FromSeconds(1), null, 2, 50, CancellationToken.None);

            Assert.Equal((49d, 0.75), (speed, jitter));
            Assert.Contains("--udp --bandwidth 50M --window 128K --parallel 2", Arguments);
        }

        [Theory]
        [InlineData("{\"error\":\"unable to connect to server: Connection refused\"}", "unable to connect to server: Connection refused")]
        [InlineData("iperf3: error - unable to connect to server", "Can't execute test.")]
        [InlineData("{\"end\":{}}", "Can't execute test.")]
        public void SpeedTestFailsOnAnErrorOrOutputWithoutItsRate(string output, string message)
        {
            // A JSON error field becomes the exception message. Non-JSON text, or JSON whose end
            // has no rate, gives the generic message instead.
            Iperf(output);

            var error = Assert.Throws<RuntimeException>(() => new IperfSpeedTestProvider(m_Directory).RunTcpUploadSpeedTest("localhost", 5201, TimeSpan.FromSeconds(1), null, null, CancellationToken.None));
            Assert.Equal(message, error.Message);
        }

        [Fact]
        public void ConnectionTestTellsTheErrorOrNothing()
        {
            var provider = new IperfServiceProvider(m_Directory);
            // Without iperf3 the version is left to be asked again.
            Assert.Equal(string.Empty, provider.GetIperfVersion());
            // With no script written yet the process can't start, and RunTestConnection returns a
            // message rather than throwing.
            Assert.Equal("Can't execute Iperf process.", provider.RunTestConnection("localhost", 5201, TimeSpan.FromSeconds(1), null, null, CancellationToken.None));

            Iperf("{\"error\":\"the server is busy running a test. try again later\"}");
            // The same provider instance now finds the script, and the error text from the JSON is
            // returned as it stands.
            Assert.Equal("the server is busy running a test. try again later", provider.RunTestConnection("localhost", 5201, TimeSpan.FromSeconds(1), null, null, CancellationToken.None));

            Iperf("{\"end\":{\"sum_sent\":{\"bits_per_second\":1e6}}}");
            // A run with an end rate and no error returns an empty string.
            Assert.Equal(string.Empty, provider.RunTestConnection("localhost", 5201, TimeSpan.FromSeconds(1), null, null, CancellationToken.None));
        }
    }
}
