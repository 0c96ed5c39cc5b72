/*
 * Export choices: heatmap only, quick, advanced, or CSV export.
 */
namespace LorlaTo.Survey.Export.PDF
{
    public enum ExportMode
    {
        OnlyHeatmapExport,
        QuickExport,
        AdvancedExport,
        CsvExport
    }
}
