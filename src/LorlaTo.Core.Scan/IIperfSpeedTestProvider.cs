using System;
using System.Threading;

namespace LorlaTo.Core.Scan
{
    /// <summary>
    /// Contract for iperf3 tests; the server must already be listening on the given port, because
    /// implementations act only as the client.
    /// </summary>
    public interface IIperfSpeedTestProvider
    {
        /// <summary>
        /// TCP Download speed test. iPerf3 must be installed on both server and client sides.
        /// </summary>
        /// <param name="host">iPerf3 server IP or host name. Server mode must be active: `iperf3.exe -s -p portNumber`</param>
        /// <param name="port">Server (Listener) port, on which iperf is ready</param>
        /// <param name="duration">Test duration, if NULL specified than 3 seconds will be default value</param>
        /// <param name="window">TCP Window size, in bytes, will be rounded to 128K chunk; if NULL specified than 128KB will be default window size</param>
        /// <param name="parallel">Number of Parallel (simultaneously) threads; if NULL specified than 1 will be default value</param>
        /// <param name="cancel">Cancellation token</param>
        /// <returns>Result speed, in Mbits/sec</returns>
        Double RunTcpDownloadSpeedTest(String host, UInt16 port, TimeSpan duration, Int32? window, Int32? parallel, CancellationToken cancel);

        /// <summary>
        /// TCP Upload speed test. iPerf3 must be installed on both server and client sides.
        /// </summary>
        /// <param name="host">iPerf3 server IP or host name. Server mode must be active: `iperf3.exe -s -p portNumber`</param>
        /// <param name="port">Server (Listener) port, on which iperf is ready</param>
        /// <param name="duration">Test duration, if NULL specified than 3 seconds will be default value</param>
        /// <param name="window">TCP Window size, in bytes, will be rounded to 128K chunk; if NULL specified than 128KB will be default window size</param>
        /// <param name="parallel">Number of Parallel (simultaneously) threads; if NULL specified than 1 will be default value</param>
        /// <param name="cancel">Cancellation token</param>
        /// <returns>Result speed, in Mbits/sec</returns>
        Double RunTcpUploadSpeedTest(String host, UInt16 port, TimeSpan duration, Int32? window, Int32? parallel, CancellationToken cancel);

        /// <summary>
        /// UDP Download speed test. iPerf3 must be installed on both server and client sides.
        /// </summary>
        /// <param name="host">iPerf3 server IP or host name. Server mode must be active: `iperf3.exe -s -p portNumber`</param>
        /// <param name="port">Server (Listener) port, on which iperf is ready</param>
        /// <param name="duration">Test duration, if NULL specified than 3 seconds will be default value</param>
        /// <param name="window">UDP Window size, in bytes, will be rounded to 128K chunk; if NULL specified than 128KB will be default window size</param>
        /// <param name="parallel">Number of Parallel (simultaneously) threads; if NULL specified than 1 will be default value</param>
        /// <param name="limit">UDP Speed limit value on client side, in Mbits/s; if 0 specified, then speed is unlimited</param>
        /// <param name="cancel">Cancellation token</param>
        /// <returns>Tuple of two values: Result download speed and jitter</returns>
        (Double SpeedMBits, Double Jitter) RunUdpDownloadSpeedTest(String host, UInt16 port, TimeSpan duration, Int32? window, Int32? parallel, Double limit, CancellationToken cancel);

        /// <summary>
        /// UDP Upload speed test. iPerf3 must be installed on both server and client sides.
        /// </summary>
        /// <param name="host">iPerf3 server IP or host name. Server mode must be active: `iperf3.exe -s -p portNumber`</param>
        /// <param name="port">Server (Listener) port, on which iperf is ready</param>
        /// <param name="duration">Test duration, if NULL specified than 3 seconds will be default value</param>
        /// <param name="window">UDP Window size, in bytes, will be rounded to 128K chunk; if NULL specified than 128KB will be default window size</param>
        /// <param name="parallel">Number of Parallel (simultaneously) threads; if NULL specified than 1 will be default value</param>
        /// <param name="limit">UDP Speed limit value on client side, in Mbits/s; if 0 specified, then speed is unlimited</param>
        /// <param name="cancel">Cancellation token</param>
        /// <returns>Tuple of two values: Result upload speed and jitter</returns>
        (Double SpeedMBits, Double Jitter) RunUdpUploadSpeedTest(String host, UInt16 port, TimeSpan duration, Int32? window, Int32? parallel, Double limit, CancellationToken cancel);
    }
}
