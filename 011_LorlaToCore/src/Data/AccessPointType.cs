namespace LorlaTo.Core.Data
{
   /// <summary>
   /// AP type.
   /// </summary>
   public enum AccessPointType
   {
      /// <summary>
      /// Don't take AP type in calculations.
      /// </summary>
      Any,

      /// <summary>
      /// Networks with a wireless access point.
      /// </summary>
      Infrastructure,

      /// <summary>
      /// Networks without a wireless access point.
      /// </summary>
      AdHoc,
   }
}
