/*
 * Selects which zones and visualizations go into a report, plus boolean switches for its sections.
 * Because this is a struct holding List references, a copy shares the same zone and visualization
 * lists as the original. In the default value both lists are null, so code must assign them before
 * use.
 */
namespace LorlaTo.Survey.Export.PDF;
using System.Collections.Generic;

public struct ReportOptions {
    public List<ZoneOption> Zones {
        get;
        set;
    }

    public List<VisualizationOption> Visualizations {
        get;
        set;
    }

    public bool IsSamplingPointsIncluded {
        get;
        set;
    }

    public bool IsAccessPointListIncluded {
        get;
        set;
    }

    public bool IsAccessPointIndicatorsIncluded {
        get;
        set;
    }

    public bool IsAccessPointNamesIncluded {
        get;
        set;
    }

    public bool IsTitlePageIncluded {
        get;
        set;
    }

    public bool IsContentsIncluded {
        get;
        set;
    }

    public bool IsGeneralInfoIncluded {
        get;
        set;
    }

    public bool IsSurveyPathIncluded {
        get;
        set;
    }
}
