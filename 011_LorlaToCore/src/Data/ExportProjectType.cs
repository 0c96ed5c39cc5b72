namespace LorlaTo.Core.Data
{
   /// <summary>
   /// The type of project export.
   /// </summary>
   public enum ExportProjectType
   {
      /// <summary>
      /// Export job with custom settings.
      /// </summary>
      Advanced,

      /// <summary>
      /// Export job with default settings, hide all dialogs.
      /// </summary>
      Quick,

      /// <summary>
      /// Export only heatmap to image format.
      /// </summary>
      OnlyHeatmap,

      /// <summary>
      /// Export data in raw format for active survey.
      /// </summary>
      RawData,
   }
}
