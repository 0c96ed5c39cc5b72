using System;
using System.ComponentModel.Design;

namespace LorlaTo.Core.Data.Concept {
    /// <summary>
    /// Iperf management
    /// </summary>
    public interface IIperfManagement {
        /// <summary>
        /// If true than server has been started through <see cref="StartIperfServer"/> method
        /// </summary>
        bool IsIperfServerEnabled { get; }

        /// <summary>
        /// Run TCP upload speed test with iperf 
        /// </summary>
        /// <param name="host">Iperf host</param>
        /// <param name="port">Iperf port</param>
        /// <param name="duration">Test duration time</param>
        /// <param name="parameters">Additional parameters for iperf tool run</param>
        /// <returns></returns>
        double RunTcpUploadSpeedTest(string host, ushort port, TimeSpan duration, string parameters);

        /// <summary>
        /// Run UDP upload speed test with iperf 
        /// </summary>
        /// <param name="host">Iperf host</param>
        /// <param name="port">Iperf port</param>
        /// <param name="duration">Test duration time</param>
        /// <param name="limit">Download speed limit</param>
        /// <param name="parameters">Additional parameters for iperf tool</param>
        /// <returns></returns>
        (double, double) RunUdpUploadSpeedTest
            (string host,ushort port, TimeSpan duration,uint limit, string parameters);
        /// <summary>
        /// Run TCP download speed test with iperf 
        /// </summary>
        /// <param name="host">Iperf host</param>
        /// <param name="port">Iperf port</param>
        /// <param name="duration">Test duration time</param>
        /// <param name="parameters">Additional parameters that can be passed through to application</param>
        /// <returns></returns>
        double RunTcpDownloadSpeedTest(string host, ushort port, TimeSpan duration, string parameters);

        /// <summary>
        /// Run UDP download speed test with iperf 
        /// </summary>
        /// <param name="host">Iperf host</param>
        /// <param name="port">Iperf port</param>
        /// <param name="duration">Test duration time</param>
        /// <param name="limit">Download speed limit</param>
        /// <param name="parameters">Additional parameters for iperf tool</param>
        /// <returns></returns>
        (double, double) RunUdpDownloadSpeedTest
            (string host, ushort port, TimeSpan duration, uint limit, string parameters);

        /// <summary>
        /// Run full connection test with iperf 
        /// </summary>
        /// <param name="host">Iperf host</param>
        /// <param name="port">Iperf port</param>
        /// <param name="duration">Test duration time</param>
        /// <param name="parameters">Additional parameters for iperf tool run</param>
        /// <returns>Error string if exception is raised, otherwise string.Empty</returns>
        string RunConnectionTest(string host, ushort port, TimeSpan duration, string parameters);

        /// <summary>
        /// Start iperf server on current machine
        /// </summary>
        string StartIperfServer();

        /// <summary>
        /// Stops iperf server on current machine, if any
        /// </summary>
        void StopIperfServer();
    }

}
