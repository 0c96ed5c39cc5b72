namespace LorlaTo.Core.Data
{
   /// <summary>
   /// Parameter type that is used in a AP details.
   /// </summary>
   public enum AccessPointParameterType
   {
      /// <summary>
      /// The received signal strength.
      /// </summary>
      Rssi,

      /// <summary>
      /// Interference parameter.
      /// </summary>
      Interference,

      /// <summary>
      /// Signal to interference ratio.
      /// </summary>
      Sir,

      /// <summary>
      /// Noise parameter (mW).
      /// </summary>
      Noise,

      /// <summary>
      /// SNR = RSSI - Noise (dBm)
      /// </summary>
      Snr,

      /// <summary>
      /// Access point transmit rate (Mbps)
      /// </summary>
      Transmit,

      /// <summary>
      /// Download speed (Mbps)
      /// </summary>
      Download,

      /// <summary>
      /// Upload speed (Mbps)
      /// </summary>
      Upload,

      /// <summary>
      /// Iperf3 TCP download (Mb/s)
      /// </summary>
      IperfTcpDownload,

      /// <summary>
      /// Iperf3 TCP upload (Mb/s)
      /// </summary>
      IperfTcpUpload,

      /// <summary>
      /// Iperf3 UDP download (Mb/s)
      /// </summary>
      IperfUdpDownload,

      /// <summary>
      /// Iperf3 UDP upload (Mb/s)
      /// </summary>
      IperfUdpUpload,

      /// <summary>
      /// Iperf3 UDP jitter (ms)
      /// </summary>
      IperfUdpJitter,
   }
}
