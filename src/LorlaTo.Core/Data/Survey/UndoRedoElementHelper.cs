/*
 * Builds undo/redo elements for survey edits: data point list changes, BSSID aliases, BSSID check
 * states and manual access point positions. Each factory stores the target object, the key and the
 * values needed for both directions. Its undo and redo delegates then write one value or the
 * other. Previous values are read when the factory is called, so the element must be built before
 * the change is applied, or undo would restore the new value.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BaseFramework.Modeling.Restoration;
using BaseFramework.Modeling.Restoration.Specials;
using LorlaTo.Base.Entities;

namespace LorlaTo.Core.Data.Survey;

[PublicAPI]
[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "UnusedMember.Global")]
[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "UnusedType.Global")]
public static class UndoRedoElementHelper
{
    public static IUndoRedoElement AddingDataPoint([NotNull] Snapshot snapshot, [NotNull] DataPoint datapoint)
    {
        // Count is read now, so with three points the element targets index 3, the slot the
        // appended point will take.
        return new ListUndoRedoElement<DataPoint>(snapshot.DataPoints, false, true, snapshot.DataPoints.Count, datapoint);
    }

    public static IUndoRedoElement ReplacingDataPoint([NotNull] Snapshot snapshot, [NotNull] DataPoint oldDataPoint, [NotNull] DataPoint newDataPoint)
    {
        // IndexOf runs at creation, so oldDataPoint must still be in the list; otherwise the index
        // is -1.
        return new ListUndoRedoElement<DataPoint>(snapshot.DataPoints, true, true, snapshot.DataPoints.IndexOf(oldDataPoint), newDataPoint);
    }

    public static IUndoRedoElement RemovingDataPoint([NotNull] Snapshot snapshot, [NotNull] DataPoint datapoint)
    {
        // The index is captured before removal and no replacement item is passed, hence null.
        return new ListUndoRedoElement<DataPoint>(snapshot.DataPoints, true, false, snapshot.DataPoints.IndexOf(datapoint), null);
    }

    public static IUndoRedoElement SettingAliases([NotNull] [ItemCanBeNull] System.Collections.Generic.IEnumerable<(Project project, Mac bssid, string alias)> aliases)
    {
        // ToArray evaluates the sequence at once, so every previous alias is captured in this call
        // rather than later.
        return new AggregateUndoRedoElement(aliases.Select(o => SettingAlias(o.project, o.bssid, o.alias)).ToArray());
    }

    public static IUndoRedoElement SettingAlias([NotNull] Project project, [NotNull] Mac bssid, [CanBeNull] string alias)
    {
        // The pair holds the alias currently stored for the BSSID as the undo value and the
        // requested alias as the redo value; both directions write through Set.
        return new GenericUndoRedoElement<Action<Project, Mac, UndoRedoPair<string>>>((o, a, x) => o.AliasStorageDefault.Set(a, x.Undo), (o, b, x) => o.AliasStorageDefault.Set(b, x.Redo), project, bssid, new UndoRedoPair<string>(project.AliasStorageDefault.Get(bssid), alias));
    }

    public static IUndoRedoElement CheckingBssids([NotNull] [ItemCanBeNull] System.Collections.Generic.IEnumerable<(Snapshot snapshot, Mac bssid, bool state)> states)
    {
        return new AggregateUndoRedoElement(states.Select(o => CheckingBssid(o.snapshot, o.bssid, o.state)).ToArray());
    }

    public static IUndoRedoElement CheckingBssid([NotNull] Snapshot snapshot, [NotNull] Mac bssid, bool state)
    {
        // The current check state, or its default when none is stored, becomes the undo value and
        // the requested state the redo value.
        return new GenericUndoRedoElement<Action<Snapshot, Mac, UndoRedoPair<bool>>>((o, a, x) => o.SetOrRemoveCheckState(a, x.Undo), (o, b, x) => o.SetOrRemoveCheckState(b, x.Redo), snapshot, bssid, new UndoRedoPair<bool>(snapshot.GetCheckStateOrDefault(bssid), state));
    }

    public static IUndoRedoElement SetRouterAsManuallyPositioned(Snapshot snapshot, Mac bssid, Heatmaps.Shapes.Point position)
    {
        return new GenericUndoRedoElement<Action<Snapshot, Mac, Heatmaps.Shapes.Point>>(
            (s, mac, p) =>
            {
                // Each direction touches CustomPositions only while the snapshot still describes
                // this BSSID.
                if (s.AccessPointDescriptions.ContainsKey(mac))
                {
                    s.CustomPositions.Remove(mac);
                }
            }, (s, mac, p) =>
            {
                if (s.AccessPointDescriptions.ContainsKey(mac))
                {
                    s.CustomPositions.Add(mac, p);
                }
            }, snapshot, bssid, position);
    }

    /// <summary>
    /// Mirror of SetRouterAsManuallyPositioned: undo adds the position and redo removes it.
    /// </summary>
    public static IUndoRedoElement UnSetRouterAsManuallyPositioned(Snapshot snapshot, Mac bssid, Heatmaps.Shapes.Point position)
    {
        return new GenericUndoRedoElement<Action<Snapshot, Mac, Heatmaps.Shapes.Point>>(
            (s, mac, p) =>
            {
                if (s.AccessPointDescriptions.ContainsKey(mac))
                {
                    s.CustomPositions.Add(mac, p);
                }
            }, (s, mac, p) =>
            {
                if (s.AccessPointDescriptions.ContainsKey(mac))
                {
                    s.CustomPositions.Remove(mac);
                }
            }, snapshot, bssid, position);
    }

    public static IUndoRedoElement ChangeRouterManualPosition(Snapshot snapshot, Mac bssid, Heatmaps.Shapes.Point newPosition, Heatmaps.Shapes.Point currentPosition)
    {
        return new GenericUndoRedoElement<Action<Snapshot, Mac, Heatmaps.Shapes.Point, Heatmaps.Shapes.Point>>(
            (s, mac, np, cp) =>
            {
                if (s.AccessPointDescriptions.ContainsKey(mac))
                {
                    // Undo restores the position from before the move; moving from (1,2) to (3,4)
                    // passes currentPosition (1,2) here and newPosition (3,4) for redo.
                    s.CustomPositions[mac] = cp;
                }
            }, (s, mac, np, cp) =>
            {
                if (s.AccessPointDescriptions.ContainsKey(mac))
                {
                    s.CustomPositions[mac] = np;
                }
            }, snapshot, bssid, newPosition, currentPosition);
    }
}
