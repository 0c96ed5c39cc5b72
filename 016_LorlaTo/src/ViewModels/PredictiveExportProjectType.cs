namespace LorlaTo.ViewModels
{
   /// <summary>
   /// Тип экспорта проекта хранения для предиктивной карты
   /// </summary>
   public enum PredictiveExportProjectType
   {
      /// <summary>
      ///  Расширенный
      /// </summary>
      Advanced = 0,

      /// <summary>
      ///  Быстрый
      /// </summary>
      Quick = 1,

      /// <summary>
      ///  Только тепловые карты
      /// </summary>
      OnlyHeatmap = 2
   }
}
