/*
 * Groups report text information, report options and a target directory path into one value-type
 * parameter set.
 */
namespace LorlaTo.Survey.Export.PDF;

public struct AdvancedExportParameters {
    public ReportInformation ReportInformation {
        get;
        set;
    }

    public ReportOptions ReportOptions {
        get;
        set;
    }

    public string DirPath {
        get;
        set;
    }
}
