/*
 * Carries only the target file path for a quick export.
 */
namespace LorlaTo.Survey.Export.PDF;

public struct QuickExportParameters {
    public string FilePath {
        get;
        set;
    }
}
