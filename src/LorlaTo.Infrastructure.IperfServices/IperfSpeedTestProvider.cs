using System;
using System.Threading;
using LorlaTo.Core.Scan;

namespace LorlaTo.Infrastructure.IperfServices
{
    /// <summary>
    /// Runs the iperf3 speed tests of an active scan through <see cref="IperfManagement"/>, in the
    /// given directory, and gives the speeds in Mbit/s.
    /// </summary>
    public class IperfSpeedTestProvider : IIperfSpeedTestProvider
    {
        private readonly IperfManagement m_Iperf;

        public IperfSpeedTestProvider(string directory)
        {
            m_Iperf = new IperfManagement(null, directory);
        }

        /// <summary>
        /// The window is rounded to 128 KB chunks (128 KB when null or smaller); one stream when
        /// parallel is null.
        /// </summary>
        internal static string GetParameters(int? window, int? parallel)
        {
            var chunks = Math.Max(1, (int)Math.Round(window.GetValueOrDefault(128 * 1024) / (128 * 1024d)));

            return $"--window {chunks * 128}K --parallel {parallel.GetValueOrDefault(1)}";
        }

        /// <summary>
        /// iperf3's --bandwidth holds for each stream, so each UDP stream gets its share of the
        /// whole test's limit (in Kbit/s; 0 leaves it unlimited), given after IperfManagement's
        /// --bandwidth, which it replaces.
        /// </summary>
        internal static string GetUdpParameters(int? window, int? parallel, double limit)
        {
            return GetParameters(window, parallel) + $" --bandwidth {(long)Math.Round(limit * 1000 / parallel.GetValueOrDefault(1))}K";
        }

        public double RunTcpDownloadSpeedTest(string host, ushort port, TimeSpan duration, int? window, int? parallel, CancellationToken cancel)
        {
            cancel.ThrowIfCancellationRequested();

            return m_Iperf.RunTcpDownloadSpeedTest(host, port, duration, GetParameters(window, parallel)) / 1e6;
        }

        public double RunTcpUploadSpeedTest(string host, ushort port, TimeSpan duration, int? window, int? parallel, CancellationToken cancel)
        {
            cancel.ThrowIfCancellationRequested();

            return m_Iperf.RunTcpUploadSpeedTest(host, port, duration, GetParameters(window, parallel)) / 1e6;
        }

        /// <summary>
        /// A limit of 0 leaves the rate unlimited; the jitter is in milliseconds.
        /// </summary>
        public (double SpeedMBits, double Jitter) RunUdpDownloadSpeedTest(string host, ushort port, TimeSpan duration, int? window, int? parallel, double limit, CancellationToken cancel)
        {
            cancel.ThrowIfCancellationRequested();

            var (speed, jitter) = m_Iperf.RunUdpDownloadSpeedTest(host, port, duration, (uint)limit, GetUdpParameters(window, parallel, limit));
            return (speed / 1e6, jitter);
        }

        public (double SpeedMBits, double Jitter) RunUdpUploadSpeedTest(string host, ushort port, TimeSpan duration, int? window, int? parallel, double limit, CancellationToken cancel)
        {
            cancel.ThrowIfCancellationRequested();

            var (speed, jitter) = m_Iperf.RunUdpUploadSpeedTest(host, port, duration, (uint)limit, GetUdpParameters(window, parallel, limit));
            return (speed / 1e6, jitter);
        }
    }
}
