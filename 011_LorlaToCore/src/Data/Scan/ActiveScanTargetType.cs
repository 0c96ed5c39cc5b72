namespace LorlaTo.Core.Data.Scan
{
   /// <summary>
   /// The network under test for the active scan.
   /// </summary>
   public enum ActiveScanTargetType
   {
      /// <summary>
      /// Active scan disabled.
      /// </summary>
      Disabled,

      /// <summary>
      /// Active scan for the associated network.
      /// </summary>
      ForCurrent,

      /// <summary>
      /// Active scan for the selected network or the own if nothing is selected.
      /// </summary>
      ForSelected,
   }
}
