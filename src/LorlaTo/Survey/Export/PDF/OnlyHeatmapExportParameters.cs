/*
 * Holds the target file path and whether a legend is included with the heatmap.
 */
namespace LorlaTo.Survey.Export.PDF;

public struct OnlyHeatmapExportParameters {
    public string FilePath {
        get;
        set;
    }

    public bool IsLegendIncluded {
        get;
        set;
    }
}
