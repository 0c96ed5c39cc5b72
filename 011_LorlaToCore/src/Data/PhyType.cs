using System;

namespace LorlaTo.Core.Data
{
   /// <summary>
   /// Possible Wi-Fi standards.
   /// </summary>
   [Flags]
   public enum PhyType
   {
      /// <summary>
      /// Unknown type.
      /// </summary>
      Unknown,

      /// <summary>
      /// 802.11a (54 Mbps max).
      /// </summary>
      Ofdm_Ieee80211a = 1,

      /// <summary>
      /// 802.11b (11 Mbps max).
      /// </summary>
      HrDsss_Ieee80211b = 2,

      /// <summary>
      /// 802.11g (54 Mbps max).
      /// </summary>
      Erp_Ieee80211g = 4,

      /// <summary>
      /// 802.11n (500 Mbps max).
      /// </summary>
      Ht_Ieee80211n = 8,

      /// <summary>
      /// 802.11ac (6.9 Gbps max).
      /// </summary>
      Vht_Ieee80211ac = 16,

      /// <summary>
      /// 802.11ax (11 Gbps max).
      /// </summary>
      He_Ieee80211ax = 32,

      /// <summary>
      /// 802.11be (46 Gbps max).
      /// </summary>
      Eht_Ieee80211be = 64,
   }
}
