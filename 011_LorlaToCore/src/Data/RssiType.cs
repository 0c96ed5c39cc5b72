namespace LorlaTo.Core.Data
{
   /// <summary>
   /// Quality of WLAN based on received signal strength.
   /// </summary>
   public enum RssiType
   {
      /// <summary>
      /// Weak.
      /// </summary>
      Weak,

      /// <summary>
      /// Poor.
      /// </summary>
      Poor,

      /// <summary>
      /// Average.
      /// </summary>
      Average,

      /// <summary>
      /// Good.
      /// </summary>
      Good,

      /// <summary>
      /// Strong.
      /// </summary>
      Strong,
   }
}
