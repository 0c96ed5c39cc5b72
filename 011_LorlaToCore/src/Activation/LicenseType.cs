using System;

namespace LorlaTo.Core.Activation
{
   /// <summary>
   /// Product's activated license type.
   /// </summary>
   public enum LicenseType
   {
      /// <summary>
      /// Free/trial license, all features are blocked.
      /// </summary>
      Free,

      /// <summary>
      /// Home license version, some features are blocked.
      /// </summary>
      Home,

      /// <summary>
      /// Pro license version, some features are blocked
      /// </summary>
      Pro,

      /// <summary>
      /// Pro Technician license version, some features are blocked. Obsolete.
      /// Pro and ProTechnician are included as one license level.
      /// QA: may be used for adapters count calc.
      /// Only for activation server.
      /// </summary>
      ProTechnician,

      /// <summary>
      /// Enterprise license version with some features that are always blocked.
      /// </summary>
      Enterprise,

      /// <summary>
      /// Enterprise Technician license version with some features that are always blocked.
      /// QA: may be used for adapters count calc.
      /// Only for activation server. No need in AS for TE nowdays.
      /// Upper usage only.
      /// </summary>
      EnterpriseTechnician,
   }
}
