/*
 * Event data that carries one ExportMode. The constructor rejects any value not declared in the
 * enum with InvalidEnumArgumentException, so Mode is always a named member.
 */
namespace LorlaTo.Survey.Export.PDF;
using System;
using System.ComponentModel;

public class ExportModeEventArgs : EventArgs {
    public ExportMode Mode {
        get;
    }

    public ExportModeEventArgs(ExportMode mode) {
        if (!Enum.IsDefined(typeof(ExportMode), mode)) {
            throw new InvalidEnumArgumentException("mode", (int)mode, typeof(ExportMode));
        }
        Mode = mode;
    }
}
