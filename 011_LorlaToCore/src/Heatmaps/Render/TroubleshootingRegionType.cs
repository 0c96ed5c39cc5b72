namespace LorlaTo.Core.Heatmaps.Render
{
   /// <summary>
   /// Regions of troubleshooting heatmap.
   /// </summary>
   public enum TroubleshootingRegionType
   {
      /// <summary>
      /// Strong signal.
      /// </summary>
      Good,

      /// <summary>
      /// Weak spot (mainly a wall is in behind).
      /// </summary>
      Acceptable,

      /// <summary>
      /// Dead zone.
      /// </summary>
      Critical,
   }
}
