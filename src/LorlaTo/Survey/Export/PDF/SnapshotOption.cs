/*
 * Marks one named snapshot as included or excluded, with an untyped Tag attached.
 */
namespace LorlaTo.Survey.Export.PDF;

public struct SnapshotOption {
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
}
