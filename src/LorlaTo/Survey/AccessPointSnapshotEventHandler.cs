using System;

using LorlaTo.Core;

namespace LorlaTo.Survey
{
    /// <summary>
    /// A delegate that specifies a handler to handle "AccessPointSnapshotsAdded", "AccessPointSnapshotsChanged" and "AccessPointSnapshotsRemoved" events.
    /// </summary>
    /// <param name="sender">Reference to the object that invokes the event.</param>
    /// <param name="args">A structure that contains event arguments.</param>
    public delegate void AccessPointSnapshotEventHandler(Object sender, AccessPointSnapshotEventArgs args);
}
