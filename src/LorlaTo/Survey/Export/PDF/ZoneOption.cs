/*
 * One named zone choice with an inclusion flag, an untyped Tag and a list of snapshot choices
 * under it.
 */
namespace LorlaTo.Survey.Export.PDF;
using System.Collections.Generic;

public struct ZoneOption {
    public bool IsIncluded {
        get;
        set;
    }

    public string Name {
        get;
        set;
    }

    public object Tag {
        get;
        set;
    }

    public List<SnapshotOption> Snapshots {
        get;
        set;
    }
}
