/*
 * Carries only the directory path to use for a CSV export.
 */
namespace LorlaTo.Survey.Export.PDF;

public struct CsvExportParameters {
    public string DirPath {
        get;
        set;
    }
}
