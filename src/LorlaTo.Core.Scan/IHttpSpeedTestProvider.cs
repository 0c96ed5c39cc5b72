using System;
using System.Threading;

namespace LorlaTo.Core.Scan
{
    /// <summary>
    /// Implementations return speed in megabits per second, not megabytes.
    /// </summary>
    public interface IHttpSpeedTestProvider
    {
        /// <summary>
        /// Runs Download speed test, host can be specified as IP / DNS name.
        /// </summary>
        /// <param name="host">Server host</param>
        /// <param name="bytes">File size, in bytes</param>
        /// <param name="cancel">Cancellation token</param>
        /// <returns>Speed in Mbits / sec</returns>
        Double RunDownloadSpeedTest(String host, Int32 bytes, CancellationToken cancel);

        /// <summary>
        /// Runs Upload speed test, host can be specified as IP / DNS name.
        /// </summary>
        /// <param name="host">Server host</param>
        /// <param name="bytes">File size, in bytes</param>
        /// <param name="cancel">Cancellation token</param>
        /// <returns>Speed in Mbits / sec</returns>
        Double RunUploadSpeedTest(String host, Int32 bytes, CancellationToken cancel);
    }
}
