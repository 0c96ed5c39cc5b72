namespace LorlaTo.Core.Data
{
   /// <summary>
   /// Network visualization type.
   /// </summary>
   public enum VisualizationType
   {
      //     * Warning *
      //
      // DO NOT CHANGE the enum values as those are stored in xml documents
      //
      // ***********

      /// <summary>
      /// Received signal strength intensity.
      /// </summary>
      Rssi = 0,

      /// <summary>
      /// Noise intensity.
      /// </summary>
      Noise = 1,

      /// <summary>
      /// SNR intensity.
      /// </summary>
      Snr = 2,

      /// <summary>
      /// SIR intensity.
      /// </summary>
      Sir,

      /// <summary>
      /// Secondary RSSI for ad-hoc networking type.
      /// </summary>
      SecondaryRssi,

      /// <summary>
      /// Intensity of the highest RSSI.
      /// </summary>
      AccessPointQuantityCoverage,

      /// <summary>
      /// Intensity of the highest band.
      /// </summary>
      BandCoverage,

      /// <summary>
      /// Intensity of the highest phy type.
      /// </summary>
      PhyCoverage,

      /// <summary>
      /// Download speed intensity
      /// </summary>
      Download,

      /// <summary>
      /// Upload speed intensity
      /// </summary>
      Upload,

      /// <summary>
      /// Transmit speed intensity
      /// </summary>
      Transmit,

      /// <summary>
      /// Iperf3 TCP download speed intensity
      /// </summary>
      IperfTcpDownload,

      /// <summary>
      /// Iperf3 TCP upload speed intensity
      /// </summary>
      IperfTcpUpload,

      /// <summary>
      /// Iperf3 UDP download speed intensity
      /// </summary>
      IperfUdpDownload,

      /// <summary>
      /// Iperf3 UDP upload speed intensity
      /// </summary>
      IperfUdpUpload,

      /// <summary>
      /// Iperf3 UDP jitter intensity
      /// </summary>
      IperfUdpJitter,

      /// <summary>
      /// Low SNR
      /// </summary>
      LowSnr,

      /// <summary>
      /// Low RSSI
      /// </summary>
      LowRssi,

      /// <summary>
      /// High noise
      /// </summary>
      HighNoise,

      /// <summary>
      /// Low SIR (Interference)
      /// </summary>
      LowSir,

      /// <summary>
      /// Low secondary RSSI
      /// </summary>
      LowSecondaryRssi,

      /// <summary>
      /// Low download speed
      /// </summary>
      LowDownload,

      /// <summary>
      /// Low upload speed
      /// </summary>
      LowUpload,
   }
}
