using System;
using System.Threading;

namespace LorlaTo.Core.Scan
{
    /// <summary>
    /// The window argument is rounded to 128 KB chunks, and null means 128 KB; a null parallel
    /// means one stream.
    /// </summary>
    public interface IIperfServiceProvider
    {
        /// <summary>
        /// Returns iPerf version
        /// </summary>
        /// <returns>Iperf version</returns>
        string GetIperfVersion();

        /// <summary>
        /// Checks connection to host, port
        /// </summary>
        /// <param name="host">Host, IP</param>
        /// <param name="port">Port</param>
        /// <param name="duration">Test speed duration</param>
        /// <param name="window">TCP Window size, will be rounded to 128KB chunk; if NULL specified than 128KB will be default window size</param>
        /// <param name="parallel">Threads count, if NULL specified than 1 will be default</param>
        /// <param name="cancel">Cancellation token</param>
        /// <returns>Result</returns>
        string RunTestConnection(string host, UInt16 port, TimeSpan duration, int? window, int? parallel, CancellationToken cancel);
    }
}
