namespace LorlaTo.Core.Data.Scan
{
   /// <summary>
   /// Speed test type to run speed test during active scan at stationary data points.
   /// </summary>
   public enum ActiveScanSpeedTestType
   {
      /// <summary>
      /// HTTP download speed test.
      /// </summary>
      HttpDownload,

      /// <summary>
      /// HTTP upload speed test.
      /// </summary>
      HttpUpload,

      /// <summary>
      /// Iperf3 TCP download speed test.
      /// </summary>
      IperfTcpDownload,

      /// <summary>
      /// Iperf3 TCP upload speed test.
      /// </summary>
      IperfTcpUpload,

      /// <summary>
      /// Iperf3 UDP download speed test.
      /// </summary>
      IperfUdpDownload,

      /// <summary>
      /// Iperf3 UDP upload speed test.
      /// </summary>
      IperfUdpUpload,
   }
}
