using System;

namespace LorlaTo.Core.Data
{
   /// <summary>
   /// WLAN bands.
   /// </summary>
   [Flags]
   public enum BandType
   {
      /// <summary>
      /// Unknown band.
      /// </summary>
      Unknown = 0,

      /// <summary>
      /// 2.4GHz band.
      /// </summary>
      Band24 = 1,

      /// <summary>
      /// 5GHz band.
      /// </summary>
      Band5 = 2,

      /// <summary>
      /// 6GHz band.
      /// </summary>
      Band6 = 4,
   }
}
