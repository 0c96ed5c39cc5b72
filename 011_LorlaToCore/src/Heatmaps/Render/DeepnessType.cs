namespace LorlaTo.Core.Heatmaps.Render
{
   /// <summary>
   /// Value called A_ij in source material.
   /// </summary>
   public enum DeepnessType
   {
      /// <summary>
      /// Zero to three levels of deepness are checked
      /// </summary>
      Primary,

      /// <summary>
      /// Zero to one levels of deepness are checked
      /// </summary>
      Secondary,

      /// <summary>
      /// Zero to two levels of deepness are checked
      /// </summary>
      Tertiary,

      /// <summary>
      /// Only the actual execution level considered
      /// </summary>
      Quaternary,
   }
}
