/*
 * Contract for running iperf network tests against a host and port for a given duration with extra
 * parameter text, and for starting and stopping an iperf server. The TCP tests return one number
 * each. The UDP tests also take a limit and return a bytes-per-second rate together with a
 * packet-loss percentage.
 */
using System;

namespace LorlaTo.Core.Data.Survey.Scan
{
  public interface IIperfManagement
  {
    bool IsIperfServerEnabled { get; }

    string RunConnectionTest(string host, ushort port, TimeSpan duration, string parameters);

    double RunTcpDownloadSpeedTest(string host, ushort port, TimeSpan duration, string parameters);

    double RunTcpUploadSpeedTest(string host, ushort port, TimeSpan duration, string parameters);

    (double bytesPerSecond, double packetsLossPercentage) RunUdpDownloadSpeedTest(
      string host,
      ushort port,
      TimeSpan duration,
      uint limit,
      string parameters);

    (double bytesPerSecond, double packetsLossPercentage) RunUdpUploadSpeedTest(
      string host,
      ushort port,
      TimeSpan duration,
      uint limit,
      string parameters);

    string StartIperfServer();

    void StopIperfServer();
  }
}
