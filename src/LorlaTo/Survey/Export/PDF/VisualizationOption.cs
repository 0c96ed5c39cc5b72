/*
 * Describes one visualization choice: its type, a display name, an inclusion flag, and
 * per-access-point and per-frequency-band switches. Type is internal, so only code in this
 * assembly can read or set it.
 */
namespace LorlaTo.Survey.Export.PDF;
using LorlaTo.Base.Enums;

public struct VisualizationOption {
    internal VisualizationType Type {
        get;
        set;
    }

    public bool IsIncluded {
        get;
        set;
    }

    public string Name {
        get;
        set;
    }

    public bool IsIncludedPerAccessPoints {
        get;
        set;
    }

    public bool IsIncludedPerFrequencyBand {
        get;
        set;
    }
}
