/*
 * Holds two flags: whether the map part is requested and whether to open the report afterwards.
 */
namespace LorlaTo.Survey.Export.PDF;

public struct CommonExportParameters {
    public bool IsMapPartRequested {
        get;
        set;
    }

    public bool IsOpenReportRequested {
        get;
        set;
    }
}
