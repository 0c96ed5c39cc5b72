using System;

namespace LorlaTo.Core.Data
{
   /// <summary>
   /// Types of network security.
   /// </summary>
   [Flags]
   public enum SecurityType
   {
      /// <summary>
      /// Unknown security.
      /// </summary>
      Unknown = 0,

      /// <summary>
      /// No security.
      /// </summary>
      Open = 1,

      /// <summary>
      /// WEP security.
      /// </summary>
      Wep = 2,

      /// <summary>
      /// Wi-Fi Protected Access - Personal Network security.
      /// </summary>
      WpaPersonal = 4,

      /// <summary>
      /// Wi-Fi Protected Access - Enterprise Network security.
      /// </summary>
      WpaEnterprise = 8,

      /// <summary>
      /// Wi-Fi Protected Access 2 - Personal Network security.
      /// </summary>
      Wpa2Personal = 16,

      /// <summary>
      /// Wi-Fi Protected Access 2 - Enterprise Network security.
      /// </summary>
      Wpa2Enterprise = 32,

      /// <summary>
      /// Wi-Fi Protected Access 3 - Personal Network security.
      /// </summary>
      Wpa3Personal = 64,

      /// <summary>
      /// Wi-Fi Protected Access 3 - Enterprise Network security.
      /// </summary>
      Wpa3Enterprise = 128,
   }
}
