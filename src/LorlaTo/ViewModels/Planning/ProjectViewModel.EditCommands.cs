/*
 * Sends the editor's redo, escape, select-all, copy and remove actions, plus the map context
 * menu's copy, paste and duplicate items, to whichever map panel `m_MapPanelType` selects. Each
 * command pairs an action with a can-execute check that mostly repeats the action's guards, and
 * both return early once the view model is disposed. The panels share one clipboard,
 * `App.PlanningProjectManagement.ObjectBuffer`, whose runtime type selects what a paste does. It
 * holds a wall tuple for Layout, a `RouterCopier` for Snapshot and Heatmap, or a list of points
 * for FloorCutouts. Floor cutout points are stored divided by the map scale and multiplied back on
 * paste. The context-menu commands also use the runtime type of `MapViewContextMenuElement` to
 * decide what they act on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Composition;
using BaseFramework.Diagnostics;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Heatmaps.Shapes;
using LorlaTo.Infrastructure.Analytics;
using LorlaTo.Core.Data.Projects;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Controls;
using LorlaTo.Controls.Planning;
using Point = System.Windows.Point;

namespace LorlaTo.ViewModels.Planning
{
    public partial class ProjectViewModel : ProjectBaseViewModel
    {
        #region Commands

        /// <summary>
        /// Redo for the active panel. Layout redoes the zone prototype's history and Snapshot and
        /// Heatmap redo the current snapshot's history. Cutting, floor cutout and level alignment
        /// hand off to their own view models. The can-execute check asks `CanRedo` of the same
        /// history the action picks. Because this is an expression-bodied property, each read calls
        /// `Cmd.Create` again and returns a new command.
        /// </summary>
        public ICommand RedoCommand =>
            Cmd.Create(
                new Operation(
                    () =>
                    {
                        // Every panel needs a current zone and a current snapshot, including
                        // Layout and AlignLevels. With no snapshot selected, nothing is redone on
                        // any panel.
                        if (m_IsDisposed || ZoneCurrent == null || ZoneCurrent.SnapshotCurrent == null)
                            return;
                        switch (m_MapPanelType)
                        {
                            case MapPanelType.Layout:
                                // A redo is skipped while the wall tool is mid-drag. The
                                // can-execute check does not test `IsDrag`, so the command can
                                // report enabled and still do nothing here.
                                if (ZoneCurrent.MapViewWallTool.IsDrag)
                                    return;
                                ZoneCurrent.Prototype.History.Redo();
                                // After a layout redo, the current walls are marked as changed so
                                // the change is seen as unsaved.
                                ZoneCurrent.WallsCurrent.HasChanges = true;
                                break;
                            case MapPanelType.Snapshot:
                                if (ZoneCurrent.MapViewRouterTool.IsDrag)
                                    return;
                                ZoneCurrent.SnapshotCurrent.Prototype.History.Redo();
                                // Redo can add or remove routers, so these notifications let
                                // bindings that depend on router presence re-read their values.
                                RaisePropertyChangedEvent(nameof(CanBuildPreviewHeatmap));
                                RaisePropertyChangedEvent(nameof(IsFastHeatmapVisible));
                                // In preview mode the heatmap is rebuilt at once so it matches the
                                // state after the redo.
                                if (IsInPreviewHeatmapMode)
                                    BuildHeatmap();
                                break;
                            case MapPanelType.Heatmap:
                                if (ZoneCurrent.MapViewVisualizationTool.IsDrag)
                                    return;
                                ZoneCurrent.SnapshotCurrent.Prototype.History.Redo();
                                // If redo leaves no routers, there is nothing to visualise, so the
                                // view drops back to Snapshot mode. Otherwise the heatmap is
                                // rebuilt only when weights are missing. Any other case keeps the
                                // existing heatmap.
                                if (!ZoneCurrent.SnapshotCurrent.Prototype.IsExistsRouters)
                                    TryChangeMapPanelType(MapPanelType.Snapshot, false);
                                else if (ZoneCurrent.SnapshotCurrent.Prototype.Weights == null)
                                    BuildHeatmap();
                                break;
                            case MapPanelType.CuttingHeatmap:
                                // Hands off to the cutting view model's own command. The
                                // can-execute check below calls that command's `CanExecute`.
                                ZoneCurrent.CuttingViewModel.RedoCommand.Execute(null);
                                break;
                            case MapPanelType.FloorCutouts:
                                // When no floor cutout view model exists, the null-conditional
                                // call does nothing. The can-execute check compares with `true`,
                                // so a null result counts as disabled.
                                m_BuildingOverlapCuttingViewModel?.RedoCommand.Execute(null);
                                break;
                            case MapPanelType.AlignLevels:
                                // Level alignment checks its own drag state inline and exposes
                                // `Redo`/`CanRedo` directly instead of a command.
                                if (!m_BuildingAlignLevelsViewModel.MapViewTool.IsDrag)
                                    m_BuildingAlignLevelsViewModel.Redo();
                                break;
                        }
                    }),
                    () =>
                        !m_IsDisposed && ZoneCurrent != null && ZoneCurrent.SnapshotCurrent != null &&
                        ((m_MapPanelType == MapPanelType.Layout && ZoneCurrent.Prototype.History.CanRedo) ||
                        ((m_MapPanelType == MapPanelType.Snapshot || m_MapPanelType == MapPanelType.Heatmap) &&
                         ZoneCurrent.SnapshotCurrent.Prototype.History.CanRedo) ||
                        (m_MapPanelType == MapPanelType.CuttingHeatmap &&
                         ZoneCurrent.CuttingViewModel.RedoCommand.CanExecute(null)) ||
                        (m_MapPanelType == MapPanelType.FloorCutouts &&
                         m_BuildingOverlapCuttingViewModel?.RedoCommand.CanExecute(null) ==
                         true) ||
                        (m_MapPanelType == MapPanelType.AlignLevels &&
                         m_BuildingAlignLevelsViewModel.CanRedo)));

        /// <summary>
        /// Escape works on only two panels. In Layout it switches the wall tool back to Move mode.
        /// In AlignLevels it leaves alignment mode, asking first when there are unsaved changes.
        /// Can-execute is true only in Layout when the tool is not already in Move mode, or in
        /// AlignLevels when no drag is in progress.
        /// </summary>
        public ICommand EscapeCommand =>
            Cmd.Create(
                new Operation(
                    () =>
                    {
                        if (m_IsDisposed || ZoneCurrent == null)
                            return;
                        switch (m_MapPanelType)
                        {
                            case MapPanelType.Layout:
                                ZoneCurrent.MapViewWallToolModeType = MapViewWallToolModeType.Move;
                                break;
                            case MapPanelType.AlignLevels:
                                if (m_BuildingAlignLevelsViewModel.MapViewTool.IsDrag)
                                    return;
                                // The alert's Yes applies the alignment and No discards it. Any
                                // other result matches neither case, so nothing runs and alignment
                                // mode stays active.
                                if (m_BuildingAlignLevelsViewModel.HasChanges)
                                    switch (
                                        App.Navigator.Alert(
                                            DgBox.GetPredictiveExitFloorAlignViewModel()))
                                    {
                                        case DgBoxButtonResult.Yes:
                                            ApplyFloorAlignCommand.Execute(null);
                                            break;
                                        case DgBoxButtonResult.No:
                                            CancelFloorAlignCommand.Execute(null);
                                            break;
                                    }
                                else
                                    CancelFloorAlignCommand.Execute(null);

                                break;
                        }
                    }),
                    () =>
                        !m_IsDisposed && ZoneCurrent != null &&
                        ((m_MapPanelType == MapPanelType.Layout && 
                         ZoneCurrent.MapViewWallToolModeType != MapViewWallToolModeType.Move) ||
                        (m_MapPanelType == MapPanelType.AlignLevels &&
                         !m_BuildingAlignLevelsViewModel.MapViewTool.IsDrag)));

        /// <summary>
        /// Select-all works only in Layout, with the wall tool in Move mode and no drag running.
        /// The execute and can-execute checks are identical.
        /// </summary>
        public ICommand SelectAllCommand =>
            Cmd.Create(
                new Operation(
                    () =>
                    {
                        if (m_IsDisposed || m_MapPanelType != MapPanelType.Layout)
                            return;
                        // When `ZoneCurrent` is null, the lifted comparison gives false, and `&&`
                        // stops before `ZoneCurrent.MapViewWallTool` is read.
                        if (ZoneCurrent?.MapViewWallToolModeType == MapViewWallToolModeType.Move &&
                            !ZoneCurrent.MapViewWallTool.IsDrag)
                            ZoneCurrent.MapViewWallTool.SelectAllWallElements();
                    }),
                    () =>
                    {
                        if (m_IsDisposed || m_MapPanelType != MapPanelType.Layout)
                            return false;
                        return ZoneCurrent?.MapViewWallToolModeType ==
                               MapViewWallToolModeType.Move && !ZoneCurrent.MapViewWallTool.IsDrag;
                    });

        /// <summary>
        /// Copy for the toolbar or shortcut. Layout copies the zone's current walls and
        /// Snapshot/Heatmap copy the current router. FloorCutouts writes the selected cutout area's
        /// points to the shared buffer. Any other panel does nothing.
        /// </summary>
        public ICommand CopyCommand =>
            Cmd.Create(
                new Operation(
                    () =>
                    {
                        if (m_IsDisposed) return;
                        switch (m_MapPanelType)
                        {
                            case MapPanelType.Layout:
                                // The `?? 0` treats a missing zone, wall set or wall list as zero
                                // walls, so the copy is skipped instead of throwing.
                                if ((ZoneCurrent?.WallsCurrent?.Walls?.Count ?? 0) == 0) return;
                                ZoneCurrent.CopyWallsCurrent();
                                break;
                            case MapPanelType.Snapshot:
                            case MapPanelType.Heatmap:
                                // The check is on the router list's highlighted element, while the
                                // copy goes through `CopyRouterCurrent`. The can-execute check
                                // uses the same highlighted-element test.
                                if (ZoneCurrent?.SnapshotCurrent?.RouterListViewModel.HighlightedElement == null)
                                    return;
                                ZoneCurrent.SnapshotCurrent.CopyRouterCurrent();
                                break;
                            case MapPanelType.FloorCutouts:
                                if (m_BuildingOverlapCuttingViewModel?.CuttingTool.SelectedArea == null)
                                    return;
                                // Points are stored divided by the map scale, so they no longer
                                // depend on the current scale. For example, (300, 150) with
                                // MapScale 50 becomes (6, 3), and the paste below multiplies it
                                // back to (300, 150). `ToList` runs the projection now, so the
                                // buffer holds the points as they are at copy time.
                                App.PlanningProjectManagement.ObjectBuffer =
                                    m_BuildingOverlapCuttingViewModel.CuttingTool.SelectedArea.Points.Select(o =>
                                            new Point(o.X /
                                                      m_BuildingOverlapCuttingViewModel.Parent.Prototype.MapScale,
                                                o.Y / m_BuildingOverlapCuttingViewModel.Parent.Prototype.MapScale)).ToList();

                                break;
                        }
                    }),
                    () =>
                    {
                        if (m_IsDisposed) return false;
                        switch (m_MapPanelType)
                        {
                            case MapPanelType.Layout:
                                // The comparison is on an `int?`, so a null anywhere in the chain
                                // gives false rather than an exception.
                                return ZoneCurrent?.WallsCurrent?.Walls?.Count > 0;
                            case MapPanelType.Snapshot:
                            case MapPanelType.Heatmap:
                                return ZoneCurrent?.SnapshotCurrent?.RouterListViewModel.HighlightedElement != null;
                            case MapPanelType.FloorCutouts:
                                return m_BuildingOverlapCuttingViewModel?.CuttingTool.SelectedArea != null;
                        }

                        // Panels not listed, such as AlignLevels or CuttingHeatmap, never allow
                        // copy.
                        return false;
                    });

        /// <summary>
        /// Remove for the active selection. In Layout it removes the group-selected wall elements.
        /// In FloorCutouts it removes the selected area. In Snapshot and Heatmap it removes the
        /// selected router through the undo history, then refreshes the heatmap state.
        /// </summary>
        public ICommand RemoveCommand =>
            Cmd.Create(
                new Operation(
                    () =>
                    {
                        if (m_IsDisposed) return;
                        switch (m_MapPanelType)
                        {
                            case MapPanelType.Layout:
                                // Removal needs a non-empty group selection and Move mode. All
                                // aggregated elements are removed from the wall collection in one
                                // `RemoveRange` call.
                                if (ZoneCurrent?.MapViewWallTool?.GroupSelectedElement.Count > 0 &&
                                    ZoneCurrent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.Move)
                                    ZoneCurrent.MapViewPlanningElement.Walls.Elements.RemoveRange(
                                        ZoneCurrent.MapViewWallTool.GroupSelectedElement.Aggregation
                                            .Elements);

                                break;
                            case MapPanelType.FloorCutouts:
                                if (m_BuildingOverlapCuttingViewModel?.CuttingTool.SelectedArea == null)
                                    return;
                                // The null check just above has already ruled out a missing view
                                // model or selection, so the `?.` operators here never
                                // short-circuit.
                                m_BuildingOverlapCuttingViewModel?.CuttingTool.RemoveArea(
                                    m_BuildingOverlapCuttingViewModel?.CuttingTool.SelectedArea);
                                break;
                            case MapPanelType.Snapshot:
                            case MapPanelType.Heatmap:
                                // The property pattern `{ }` tests for null and binds the router
                                // in one step. Without a selected router, the removal block is
                                // skipped but the notifications below still fire.
                                if (ZoneCurrent?.SnapshotCurrent?.SelectedRouter is { } selectedRouter)
                                {
                                    // The removal goes through `History.Do` with a helper-built
                                    // entry rather than a direct delete, so it is recorded in the
                                    // same history that RedoCommand replays.
                                    ZoneCurrent.SnapshotCurrent.Prototype.History.Do(
                                        UndoRedoElementHelper.RemovingRouter(
                                            ZoneCurrent.SnapshotCurrent.Prototype, selectedRouter.Data));
                                    ZoneCurrent.MapViewRouterTool.IsRouterCreation = true;

                                    // In preview mode the heatmap is rebuilt whatever the panel.
                                    // Outside preview, only the Heatmap panel reacts: with no
                                    // routers left it falls back to Snapshot, and otherwise it
                                    // rebuilds. A Snapshot panel outside preview is not rebuilt.
                                    if (IsInPreviewHeatmapMode)
                                        BuildHeatmap();
                                    else if (m_MapPanelType == MapPanelType.Heatmap)
                                    {
                                        if (!ZoneCurrent.SnapshotCurrent.Prototype.IsExistsRouters)
                                            TryChangeMapPanelType(MapPanelType.Snapshot, false);
                                        else BuildHeatmap();
                                    }
                                }

                                // These run after every Snapshot/Heatmap remove, including when no
                                // router was selected.
                                RaisePropertyChangedEvent(nameof(CanBuildPreviewHeatmap));
                                RaisePropertyChangedEvent(nameof(IsFastHeatmapVisible));
                                RaisePropertyChangedEvent(nameof(IsInPreviewHeatmapMode));
                                break;
                        }
                    }),
                    () =>
                    {
                        if (m_IsDisposed) return false;
                        switch (m_MapPanelType)
                        {
                            case MapPanelType.Layout:
                                return ZoneCurrent?.MapViewWallTool?.GroupSelectedElement.Count > 0 &&
                                       ZoneCurrent.MapViewWallTool.WallToolModeType ==
                                       MapViewWallToolModeType.Move;
                            case MapPanelType.Snapshot:
                            case MapPanelType.Heatmap:
                                return ZoneCurrent?.SnapshotCurrent?.SelectedRouter != null;
                            case MapPanelType.FloorCutouts:
                                return m_BuildingOverlapCuttingViewModel?.CuttingTool.SelectedArea != null;
                            default:
                                return false;
                        }
                    });

        #endregion


        #region Context Menu

        /// <summary>
        /// Copy from the map's context menu, acting on the element the menu was opened on rather
        /// than the current selection. Layout expects a (wall list, `JointType`) tuple and
        /// Snapshot/Heatmap expect a router element. Only FloorCutouts leaves the switch and goes
        /// on to the index handling below.
        /// </summary>
        public ICommand CopyMenuCommand =>
            Cmd.Create(
                new Operation(
                    () =>
                    {
                        if (m_IsDisposed || ZoneCurrent == null)
                            return;
                        switch (m_MapPanelType)
                        {
                            case MapPanelType.Layout:
                                if (MapViewContextMenuElement is ITuple { Length: 2 } wallTuple &&
                                    wallTuple[0] is List<MapViewWallElement> wallElements &&
                                    wallTuple[1] is JointType)
                                    ZoneCurrent.CopyWalls(wallElements);
                                return;
                            case MapPanelType.Snapshot:
                            case MapPanelType.Heatmap:
                                if (MapViewContextMenuElement is MapViewRouterElement routerElement)
                                {
                                    ZoneCurrent.SnapshotCurrent.CopyRouterElement(routerElement);
                                    ZoneCurrent.MapViewRouterTool.IsRouterCreation = true;
                                }

                                return;
                            case MapPanelType.FloorCutouts:
                                // This `break` is the only way out of the switch other than
                                // `return`, so the index code below runs for FloorCutouts only.
                                break;
                            default:
                                return;
                        }

                        // The menu element gives an area index, either as a plain int or as the
                        // first item of an (int, int) tuple. For example, 4 gives 4 and (2, 7)
                        // gives 2. Anything else, such as a Point, gives -1, which fails the range
                        // check below.
                        int? index = MapViewContextMenuElement switch
                        {
                            int value => value,
                            ITuple und => und.Length == 2 && und[0] is int first && und[1] is int ? first : -1,
                            _ => -1
                        };
                        // When the cutting view model is null, the comparison with a null count is
                        // false, so nothing is copied. The buffer uses the same divide-by-scale
                        // as CopyCommand.
                        if (0 <= index && index < m_BuildingOverlapCuttingViewModel?.CuttingTool.Areas.Count)
                            App.PlanningProjectManagement.ObjectBuffer = m_BuildingOverlapCuttingViewModel
                                .CuttingTool.Areas[(int)index].Points.Select(o => new Point(
                                    o.X / m_BuildingOverlapCuttingViewModel.Parent.Prototype.MapScale,
                                    o.Y / m_BuildingOverlapCuttingViewModel.Parent.Prototype.MapScale)).ToList();
                    }),
                    () =>
                    {
                        if (m_IsDisposed || ZoneCurrent == null)
                            return false;
                        switch (m_MapPanelType)
                        {
                            case MapPanelType.Layout:
                                // The can-execute check also needs a non-empty wall list. The
                                // action itself does not test the count.
                                return MapViewContextMenuElement is ITuple { Length: 2 } wallTuple &&
                                       wallTuple[0] is List<MapViewWallElement> wallElements &&
                                       wallTuple[1] is JointType && wallElements.Count > 0;
                            case MapPanelType.Snapshot:
                            case MapPanelType.Heatmap:
                                return MapViewContextMenuElement is MapViewRouterElement;
                            case MapPanelType.FloorCutouts:
                                // Unlike the action, this branch checks the cutting view model for
                                // null before reading `Areas`.
                                if (m_BuildingOverlapCuttingViewModel == null)
                                    return false;
                                int? index = MapViewContextMenuElement switch
                                {
                                    int value => value,
                                    ITuple und => und.Length == 2 && und[0] is int first && und[1] is int
                                        ? first
                                        : -1,
                                    _ => -1
                                };
                                // An index of -1 from an unmatched element fails the lower bound,
                                // so the item is disabled.
                                return 0 <= index && index < m_BuildingOverlapCuttingViewModel.CuttingTool.Areas.Count;
                            default:
                                return false;
                        }
                    });

        /// <summary>
        /// Paste from the context menu. The menu element must be a Point, the place where the menu
        /// was opened, and the buffer's runtime type must match what the active panel can paste.
        /// When either check fails, the action does nothing.
        /// </summary>
        public ICommand PasteMenuCommand =>
            Cmd.Create(
                new Operation(
                    () =>
                    {
                        if (m_IsDisposed || ZoneCurrent == null)
                            return;
                        switch (m_MapPanelType)
                        {
                            case MapPanelType.Layout:
                                // A Layout paste expects the buffer to be a two-item tuple of a
                                // `WallCopier` array and a list of `WallCopier`-to-int
                                // dictionaries. The walls are placed at the menu location.
                                if (MapViewContextMenuElement is Point layoutLocation &&
                                    App.PlanningProjectManagement.ObjectBuffer is ITuple { Length: 2 } wallTuple &&
                                    wallTuple[0] is WallCopier[] wallCopiers &&
                                    wallTuple[1] is List<Dictionary<WallCopier, int>> dictionaries)
                                    ZoneCurrent.PasteWalls(wallCopiers, dictionaries, layoutLocation);
                                break;
                            case MapPanelType.Snapshot:
                            case MapPanelType.Heatmap:
                                // A router paste also needs a Point location, a buffered
                                // `RouterCopier`, and a pass from
                                // `App.Features.RouterCreation(true, Prototype.IsSample)`.
                                if (MapViewContextMenuElement is Point snapshotLocation &&
                                    App.Features.RouterCreation(true, Prototype.IsSample) &&
                                    App.PlanningProjectManagement.ObjectBuffer is RouterCopier routerCopier)
                                {
                                    // The menu location is first adjusted by the router tool using
                                    // the snapshot's navigator. It is then divided by the zone's
                                    // map scale to get a heatmap-shape Point. For example, an
                                    // adjusted (400, 200) with MapScale 20 becomes (20, 10).
                                    snapshotLocation =
                                        ZoneCurrent.MapViewRouterTool
                                                   .GetPointForCopiedRouter(ZoneCurrent.SnapshotCurrent
                                                       .ZoomSelectorViewModel.Navigator,
                                                       snapshotLocation);
                                    var mapScale = ZoneCurrent.Prototype.MapScale;
                                    var pasteLocation = new Core.Heatmaps.Shapes.Point(snapshotLocation.X / mapScale,
                                        snapshotLocation.Y / mapScale);
                                    ZoneCurrent.SnapshotCurrent.PasteRouter(routerCopier, pasteLocation);
                                    ZoneCurrent.MapViewRouterTool.IsRouterCreation = true;

                                    RaisePropertyChangedEvent(nameof(CanBuildPreviewHeatmap));
                                    RaisePropertyChangedEvent(nameof(IsFastHeatmapVisible));
                                    // Only the Heatmap panel rebuilds after a paste. A Snapshot
                                    // panel relies on the two notifications above.
                                    if (m_MapPanelType == MapPanelType.Heatmap)
                                        BuildHeatmap();
                                }

                                break;
                            case MapPanelType.FloorCutouts:
                                // This reverses the divide-by-scale from the copy commands. For
                                // example, buffered (6, 3) with MapScale 50 becomes (300, 150)
                                // before `AddArea` places it at the menu location.
                                if (MapViewContextMenuElement is Point cuttingLocation &&
                                    m_BuildingOverlapCuttingViewModel != null &&
                                    App.PlanningProjectManagement.ObjectBuffer is IEnumerable<Point> enumerable)
                                    m_BuildingOverlapCuttingViewModel.CuttingTool.AddArea(
                                        m_BuildingOverlapCuttingViewModel.Parent.SnapshotCurrent.ZoomSelectorViewModel
                                            .Navigator,
                                        enumerable.Select(o => new Point(
                                            o.X * m_BuildingOverlapCuttingViewModel.Parent.Prototype.MapScale,
                                            o.Y * m_BuildingOverlapCuttingViewModel.Parent.Prototype.MapScale)),
                                        cuttingLocation);
                                break;
                        }
                    }),
                    () =>
                    {
                        // The Point check is done once for all panels. The Snapshot/Heatmap arm
                        // repeats it, which cannot change the result.
                        if (m_IsDisposed || ZoneCurrent == null || MapViewContextMenuElement is not Point)
                            return false;
                        return m_MapPanelType switch
                        {
                            MapPanelType.Layout => App.PlanningProjectManagement.ObjectBuffer is ITuple
                            {
                                Length: 2
                            } wallTuple &&
                                                   wallTuple[0] is WallCopier[] &&
                                                   wallTuple[1] is List<Dictionary<WallCopier, int>>,
                            MapPanelType.Snapshot or MapPanelType.Heatmap => App.PlanningProjectManagement
                                .ObjectBuffer is RouterCopier routerCopier &&
                                                                             MapViewContextMenuElement is Point,
                            MapPanelType.FloorCutouts => m_BuildingOverlapCuttingViewModel != null &&
                                                         App.PlanningProjectManagement
                                                             .ObjectBuffer is IEnumerable<Point>,
                            _ => false
                        };
                    });

        /// <summary>
        /// Duplicate makes the same calls per panel as CopyMenuCommand. Walls go to `CopyWalls`,
        /// routers to `CopyRouterElement` (with router creation turned on), and a floor cutout
        /// area's scaled-down points go to the shared buffer. Its can-execute check applies the
        /// same conditions.
        /// </summary>
        public ICommand DuplicateMenuCommand =>
            Cmd.Create(
                new Operation(() =>
                    {
                        if (m_IsDisposed || ZoneCurrent == null)
                            return;
                        switch (m_MapPanelType)
                        {
                            case MapPanelType.Layout:
                                if (MapViewContextMenuElement is ITuple { Length: 2 } wallTuple &&
                                    wallTuple[0] is List<MapViewWallElement> wallElements &&
                                    wallTuple[1] is JointType)
                                    ZoneCurrent.CopyWalls(wallElements);
                                break;
                            case MapPanelType.Snapshot:
                            case MapPanelType.Heatmap:
                                if (MapViewContextMenuElement is MapViewRouterElement routerElement)
                                {
                                    ZoneCurrent.SnapshotCurrent.CopyRouterElement(routerElement);
                                    ZoneCurrent.MapViewRouterTool.IsRouterCreation = true;
                                }

                                break;
                            case MapPanelType.FloorCutouts:
                                // Same index decoding as CopyMenuCommand: a plain int, the first
                                // item of an (int, int) tuple, or -1.
                                int? index = MapViewContextMenuElement switch
                                {
                                    int value => value,
                                    ITuple und => und.Length == 2 && und[0] is int first && und[1] is int ? first : -1,
                                    _ => -1
                                };
                                // If the cutting view model is null, the upper-bound comparison is
                                // against a null count and gives false, so nothing is written to
                                // the buffer.
                                if (0 <= index && index < m_BuildingOverlapCuttingViewModel?.CuttingTool.Areas.Count)
                                    App.PlanningProjectManagement.ObjectBuffer = m_BuildingOverlapCuttingViewModel.CuttingTool
                                                                                                                 .Areas[(int)index]
                                                                                                                 .Points.Select(o => new Point(o.X /
                                            m_BuildingOverlapCuttingViewModel.Parent.Prototype.MapScale,
                                            o.Y / m_BuildingOverlapCuttingViewModel.Parent.Prototype.MapScale)).ToList();
                                break;
                        }
                    }),
                    () =>
                    {
                        if (m_IsDisposed || ZoneCurrent == null)
                            return false;
                        // In the FloorCutouts arm, `is var index` binds the decoded int inside the
                        // expression so it can be tested against both bounds. The null check comes
                        // first, so `CuttingTool` is read only on an existing view model.
                        return m_MapPanelType switch
                        {
                            MapPanelType.Layout => MapViewContextMenuElement is ITuple and { Length: 2 } wallTuple &&
                                                   wallTuple[0] is List<MapViewWallElement> wallElements &&
                                                   wallTuple[1] is JointType &&
                                                   wallElements.Count > 0,
                            MapPanelType.Snapshot or MapPanelType.Heatmap => MapViewContextMenuElement is MapViewRouterElement,
                            MapPanelType.FloorCutouts => m_BuildingOverlapCuttingViewModel != null &&
                                                         (MapViewContextMenuElement switch
                                                         {
                                                             int value => value,
                                                             ITuple und => und.Length == 2 && und[0] is int first && und[1] is int
                                                                 ? first
                                                                 : -1,
                                                             _ => -1
                                                         }) is var index &&
                                                         0 <= index &&
                                                         index < m_BuildingOverlapCuttingViewModel
                                                             .CuttingTool.Areas.Count,
                            _ => false
                        };
                    });
        #endregion
    }
}
