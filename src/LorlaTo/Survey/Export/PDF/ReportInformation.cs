/*
 * Text fields that describe a report, plus an optional logo image. Logo is the only member
 * declared nullable, yet in default(ReportInformation) every string is null as well.
 */
namespace LorlaTo.Survey.Export.PDF;
using System.Drawing;

public struct ReportInformation {
    public string Name {
        get;
        set;
    }

    public string Description {
        get;
        set;
    }

    public string Date {
        get;
        set;
    }

    public string Location {
        get;
        set;
    }

    public Image? Logo {
        get;
        set;
    }

    public string Company {
        get;
        set;
    }

    public string Customer {
        get;
        set;
    }

    public string Surveyor {
        get;
        set;
    }
}
