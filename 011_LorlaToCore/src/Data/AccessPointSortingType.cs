namespace LorlaTo.Core.Data
{
   /// <summary>
   /// The type of access point sorting supported by application.
   /// </summary>
   public enum AccessPointSortingType
   {
      /// <summary>
      /// Sort by network SSID.
      /// </summary>
      BySsid,

      /// <summary>
      /// Sort by access point BSSID.
      /// </summary>
      ByBssid,

      /// <summary>
      /// Sort by manufacturer name.
      /// </summary>
      ByVendor,

      /// <summary>
      /// Sort by Wi-Fi channel number.
      /// </summary>
      ByChannel,

      /// <summary>
      /// Sort by Wi-Fi channel width.
      /// </summary>
      ByChannelWidth,

      /// <summary>
      /// Sort by Wi-Fi band.
      /// </summary>
      ByBand,

      /// <summary>
      /// Sort by Wi-Fi Phy type.
      /// </summary>
      ByPhyTypes,

      /// <summary>
      /// Sort by Wi-Fi security type.
      /// </summary>
      BySecurityTypes,

      /// <summary>
      /// Sort by RSSI received signal strength.
      /// </summary>
      ByRssi,

      /// <summary>
      /// Sort by noise parameter (mW).
      /// </summary>
      ByNoise,

      /// <summary>
      /// Sort by SNR (dB).
      /// </summary>
      BySnr,

      /// <summary>
      /// Sort by time of scanning.
      /// </summary>
      ByTime,
   }
}
