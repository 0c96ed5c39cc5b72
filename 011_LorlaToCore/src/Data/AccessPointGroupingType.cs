namespace LorlaTo.Core.Data
{
   /// <summary>
   /// The type of access point grouping supported by application.
   /// </summary>
   public enum AccessPointGroupingType
   {
      /// <summary>
      /// Any custom (user-defined) grouping.
      /// </summary>
      Custom,

      /// <summary>
      /// Group by same SSID.
      /// </summary>
      BySsid,

      /// <summary>
      /// Group by vendor of manufacturer.
      /// </summary>
      ByVendor,

      /// <summary>
      /// Group by same channel.
      /// </summary>
      ByChannel,

      /// <summary>
      /// Group by a common band.
      /// </summary>
      ByBand,

      /// <summary>
      /// Group by Phy type.
      /// </summary>
      ByPhyTypes,

      /// <summary>
      /// Group by security type.
      /// </summary>
      BySecurityTypes,

      /// <summary>
      /// Group by device name.
      /// </summary>
      ByDevice,
   }
}
