/*
 * Declares enumerations shared by the view models: explorer element selection kinds, survey export
 * project kinds, access point sort keys, map source kinds, active scan modes and paint text
 * alignment. No explicit values are given, so each member's underlying value is its position
 * starting at zero, and reordering the members changes those values.
 */
namespace LorlaTo.ViewModels
{
   #region Enumerations

   public enum ExplorerElementSelectionType
   {
      None,
      Single,
      Multiple,
      SingleNotImported,
      MultipleWithNotImported
   }

   public enum SurveyExportProjectType
   {
      /// <summary>
      /// Сложный проект
      /// </summary>
      Advanced,

      /// <summary>
      /// Быстрый проект
      /// </summary>
      Quick,

      /// <summary>
      /// Только тепловая карта
      /// </summary>
      OnlyHeatmap,

      /// <summary>
      /// Только сырые данные
      /// </summary>
      RawData
   }

   public enum SurveyAccessPointSortType
   {
      BySsid,
      ByBssid,
      ByVendor,
      ByChannel,
      ByChannelWidth,
      ByBand,
      ByPhySupport,
      BySecurity,
      ByRssi,
      ByNoise,
      BySnr,
      ByTime
   }

   public enum SurveyMapSourceType
   {
      File,
      Sample,
      Paint
   }

   public enum ActiveScanType
   {
      Disabled,
      ForCurrent,
      ForSelected
   }

   public enum SurveyPaintTextAlignmentType
   {
      Left,
      Center,
      Right
   }

   #endregion
}
