namespace LorlaTo.Core.Data
{
   /// <summary>
   /// The environment to enable/disable appearance setting.
   /// </summary>
   public enum AppearanceType
   {
      /// <summary>
      /// Inspector module.
      /// </summary>
      Inspector,

      /// <summary>
      /// Survey module.
      /// </summary>
      Survey,

      /// <summary>
      /// Plannig module.
      /// </summary>
      Planning,
   }
}
