/*
 * Drives the predictive planning screen for a project's wireless access points. A view model wraps
 * each zone of the project model and tracks which map panel is shown: wall layout, access point
 * snapshot, heatmap or heatmap cutting. User commands become edits of walls and routers, and those
 * edits go through each zone's or snapshot's action history. The same key or menu item does
 * different work per panel, because commands read the current panel, the current zone and the
 * element captured when a context menu opened. Router edits, settings changes, snapshot switches
 * and access point selection changes all lead to BuildHeatmap, which cancels any running build and
 * runs a staged background pipeline (signal calculation, Delaunay triangulation, visualization)
 * that reports into one shared progress value. Subscriptions made in the constructor and in
 * ChangingZoneCurrentPostscript are undone in Dispose and ChangingZoneCurrentPreamble.
 */
namespace LorlaTo.ViewModels
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using LorlaTo;
    using LorlaTo.Core.Data;
    using LorlaTo.Core.Data.Predictive;
    using LorlaTo.Core.Data.Projects;
    using LorlaTo.Core.Fonts;
    using LorlaTo.Core.Heatmaps;
    using LorlaTo.Core.Heatmaps.Render;
    using LorlaTo.Core.Maps;
    using LorlaTo.Resources.Helpers;
    using LorlaTo.Resources.Just;
    using LorlaTo.Resources.Strings;
    using LorlaTo.Run;
    using LorlaTo.Views;
    using LorlaTo.Views.Controls;
    using BaseFramework;
    using BaseFramework.Controls;
    using BaseFramework.Core;
    using BaseFramework.Core.Modeling;
    using BaseFramework.Core.Modeling.Hierarchical;
    using BaseFramework.ViewModels;
    using static BaseFramework.ViewModels.Cmd;
    using Condition = BaseFramework.ViewModels.Cmd.Condition;
    using Point = System.Windows.Point;
    using HeatmapPoint = LorlaTo.Core.Heatmaps.Point;

    /// <summary>
    /// Each public command property builds a new command on every read, pairing an operation with a
    /// condition that is checked against m_IsDisposed and the current panel. Panel transitions
    /// belong to the MapPanelType setter, which first tears down the panel being left and then
    /// prepares the one being entered. For that reason, code here changes panels by assigning the
    /// property, never the field.
    /// </summary>
    public class ProjectViewModel : ProjectBaseViewModel
    {
        /// <summary>
        /// Occurs when previous is requested.
        /// </summary>
        public event EventHandler Previous;

        /// <summary>
        /// Occurs when add new zone is requested.
        /// </summary>
        public event EventHandler AddNewZone;

        /// <summary>
        /// Set by Dispose. Afterwards the guarded getters throw ObjectDisposedException and the
        /// command conditions report false.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Wrappers for the project's zones, kept in the same order as Prototype.Zones. Model
        /// additions and removals arrive through Zones_Changed, and moves made on this collection
        /// are copied back to the model by UiZones_CollectionChanged.
        /// </summary>
        private readonly ObservableCollection<ZoneViewModel> m_Zones;

        /// <summary>
        /// Panel currently shown, read directly by command bodies and conditions. Change it only
        /// through the MapPanelType property so that the leave and enter steps run.
        /// </summary>
        private MapPanelType m_MapPanelType;
        /// <summary>
        /// Panel that was active just before Layout was entered. ContinueDrawWallCmd returns to it
        /// when the zone being edited is not newly created.
        /// </summary>
        private MapPanelType m_OldMapPanelType;
        /// <summary>
        /// Token source of the heatmap build in flight. BuildHeatmap cancels and replaces it; a
        /// build that finishes uncancelled cancels and clears it. ProjectManagement_ProgressChanged
        /// forwards progress only while it is non-null.
        /// </summary>
        private CancellationTokenSource m_CancelTokenSource;

        /// <summary>
        /// Held while the signal calculation runs inside a worker task. A cancelled build that is
        /// still inside CalculationHeatmap therefore finishes before the next build's calculation
        /// starts.
        /// </summary>
        private readonly object m_HeatmapCalculationLock;
        /// <summary>
        /// Serializes the visualization stage of overlapping builds in the same way.
        /// </summary>
        private readonly object m_HeatmapVisualLock;

        /// <summary>
        /// Backing value for ProgressBuildHeatmap, from 0 to 100, written from the UI side and from
        /// worker tasks.
        /// </summary>
        private double m_ProgressBuildHeatmap;
        /// <summary>
        /// Backing value for IsProgressBuildHeatmap; hiding the bar also resets the progress to
        /// zero.
        /// </summary>
        private bool m_IsProgressBuildHeatmap;
        /// <summary>
        /// Fraction of the bar already covered by finished stages of the current build. It is 0 at
        /// the start and 1/3 after the calculation stage. After triangulation it is 2/3, or 0.5
        /// when calculation was skipped because weights were cached.
        /// </summary>
        private double m_StepProgressHeatmap;

        /// <summary>
        /// Debounce token for BuildHeatmapWithDelay. Each settings change cancels the pending
        /// delayed rebuild and replaces this source.
        /// </summary>
        private CancellationTokenSource m_ChangingSettingsHeatmapCancelTokenSource;

        private PredictiveVisualizationParameters m_VisualizationParameters;
        private PredictiveAccessPointListViewModel m_AccessPointListViewModel;

        private readonly AppHintsViewModel m_Hints;

        /// <summary>
        /// Popup with the value of each access point at a clicked heatmap position; filled by
        /// OpenPopupHeatmapPosition.
        /// </summary>
        private PopupViewModel m_PopupHeatmapPosition;
        /// <summary>
        /// Popup listing the checked bands of the routers under a click; filled by
        /// MapViewVisualizationTool_OpenPopup.
        /// </summary>
        private PopupViewModel m_PopupHeatmapAccessPoints;

        /// <summary>
        /// Settings tab last left open in the router management dialog; both the add and the edit
        /// dialogs reopen on it. It starts as AccessPoint.
        /// </summary>
        private PredictiveRouterSettingsType m_LastPredictiveRouterSettingsType;

        /// <summary>
        /// Gets the prototype operand.
        /// </summary>
        public new Project Prototype
            => base.Prototype as Project;

        /// <inheritdoc/>
        public override AppearanceType AppearanceTypeCurrent
            => AppearanceType.Predictive;

        /// <summary>
        /// Gets or sets the current zone.
        /// </summary>
        public new ZoneViewModel ZoneCurrent
        {
            // The base stores a ZoneBaseViewModel, so a value of any other type reads back as null
            // through this property.
            get => base.ZoneCurrent as ZoneViewModel;
            set => base.ZoneCurrent = value;
        }

        /// <summary>
        /// Gets the view models based on the zones available.
        /// </summary>
        public override IEnumerable<ViewModel> ZoneSelectorItems
        {
            get
            {
                // A new list is built on each read: the zones in order, then a separator and two
                // menu entries, so three zones give six items. Views see changes only when
                // ZoneSelectorItems is raised, which Zones_Changed and UiZones_CollectionChanged
                // do.
                var items = new List<ViewModel>();

                items.AddRange(m_Zones);

                items.Add(new MenuSeparatorViewModel());

                items.Add(new MenuItemViewModel(Doc.MenuItem_CreateZone, CreateZoneCommand));

                items.Add(new MenuItemViewModel(Doc.App_MenuItem_ManageZones, ManageZonesCommand));

                return items;
            }
        }

        /// <summary>
        /// Gets the zones collection.
        /// </summary>
        public ObservableCollection<ZoneViewModel> Zones
            => m_Zones;

        /// <summary>
        /// Gets a value indicating whether the element is hovered on the map
        /// and map context menu should be visible.
        /// </summary>
        public bool IsHoveredMapViewElement
        {
            get
            {
                // The context menu element comes from the OpenContextMenu handlers. In Layout it
                // is a (walls, joint) tuple when walls were hovered, otherwise a Point. In
                // Snapshot and Heatmap it is a MapViewRouterElement or a Point. A Point means
                // empty space, so the result is false.
                switch (m_MapPanelType)
                {
                    case MapPanelType.Layout:
                        return base.MapViewContextMenuElement is ValueTuple<List<MapViewWallElement>, JointType> tuple && tuple.Item1 != null;
                    case MapPanelType.Snapshot:
                    case MapPanelType.Heatmap:
                        return base.MapViewContextMenuElement is MapViewRouterElement;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the only one part of Joint that will be unlinked.
        /// </summary>
        public bool IsUnjoinOnlyOnePointWallElement
        {
            get
            {
                // True only when the menu opened on the start or end of a single wall. The wall
                // handler leaves JointType.None when several walls or a wall's body were hovered.
                if (base.MapViewContextMenuElement is ValueTuple<List<MapViewWallElement>, JointType> tuple && tuple.Item1 != null && tuple.Item2 is JointType type)
                {
                    return type == JointType.Start || type == JointType.End;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the heatmap visualization parameters.
        /// </summary>
        public PredictiveVisualizationParameters VisualizationParameters
        {
            get
            {
                // Dispose clears the backing field, so reads after disposal throw here instead of
                // returning null; the three getters below work the same way.
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_VisualizationParameters;
            }
        }

        /// <summary>
        /// Gets access point list view model.
        /// </summary>
        public PredictiveAccessPointListViewModel AccessPointListViewModel
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_AccessPointListViewModel;
            }
        }

        public PopupViewModel PopupHeatmapPosition
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_PopupHeatmapPosition;
            }
        }

        public PopupViewModel PopupHeatmapAccessPoints
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_PopupHeatmapAccessPoints;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the project layout is visible.
        /// </summary>
        public bool IsCheckedProjectLayout
        {
            get => AppSettings.Default.IsProjectLayoutChecked;
            set
            {
                // Only a true assignment has any effect, so the two layout flags behave like a
                // pair of radio buttons: turning project layout on turns networks layout off.
                // Assigning false is ignored. The other flag's notification reaches views through
                // AppSettings_PropertyChanged.
                if (value && AppSettings.Default.IsProjectLayoutChecked != value)
                {
                    AppSettings.Default.IsProjectLayoutChecked = value;
                    AppSettings.Default.IsNetworksLayoutChecked = false;
                    RaisePropertyChangedEvent(nameof(IsCheckedProjectLayout));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the networks layout is visible.
        /// </summary>
        public bool IsCheckedNetworksLayout
        {
            get => AppSettings.Default.IsNetworksLayoutChecked;
            set
            {
                // Mirror of IsCheckedProjectLayout: turning networks layout on turns project
                // layout off.
                if (value && AppSettings.Default.IsNetworksLayoutChecked != value)
                {
                    AppSettings.Default.IsNetworksLayoutChecked = value;
                    AppSettings.Default.IsProjectLayoutChecked = false;
                    RaisePropertyChangedEvent(nameof(IsCheckedNetworksLayout));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the add access point button is visible.
        /// </summary>
        public bool ShowAddAccessPointButton
        {
            get => AppSettings.Default.ShowAddAccessPointButton;
            set
            {
                // The menu header and the button visibility are derived from this setting, so both
                // are raised with it.
                if (AppSettings.Default.ShowAddAccessPointButton != value)
                {
                    AppSettings.Default.ShowAddAccessPointButton = value;

                    RaisePropertyChangedEvent(nameof(ShowAddAccessPointButton));
                    RaisePropertyChangedEvent(nameof(AddAccessPointMenuHeader));
                    RaisePropertyChangedEvent(nameof(IsAddRouterButtonVisible));
                }
            }
        }

        /// <summary>
        /// Gets the header title for the add access point context menu item.
        /// </summary>
        public string AddAccessPointMenuHeader
        {
            get
            {
                // The header names the action a click would take, so it says Show while the button
                // is hidden.
                if (!ShowAddAccessPointButton)
                {
                    return Doc.App_MenuItem_ShowAddAccessPoint;
                }

                return Doc.App_MenuItem_HideAddAccessPoint;
            }
        }

        /// <summary>
        /// Gets a command to toggle the add access point button.
        /// </summary>
        public ICommand ToggleAddAccessPointCommand
        {
            get
            {
                // Flips the setting through the property so that the dependent notifications fire.
                return Cmd.Create(
                    new Operation(() => { ShowAddAccessPointButton = !ShowAddAccessPointButton; }),
                    new Condition(() => { return !m_IsDisposed; }));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the add access point button is visible.
        /// </summary>
        public bool IsAddRouterButtonVisible
        {
            // The add button appears only on the Snapshot panel, and only when the setting allows
            // it.
            get { return ShowAddAccessPointButton && MapPanelType == MapPanelType.Snapshot; }
        }

        /// <summary>
        /// Gets a value indicating whether the add access point item menu is visible.
        /// </summary>
        public bool IsAddRouterItemMenuVisible
        {
            get
            {
                return MapPanelType == MapPanelType.Snapshot;
            }
        }

        /// <summary>
        /// Gets the command to step back prev stage.
        /// </summary>
        public ICommand PreviousCmd
        {
            get
            {
                // Enabled only while the current zone reports IsAvailableCalibrating; the
                // operation itself does not check disposal.
                return Cmd.Create(
                    new Operation(() =>
                    {
                        // Listeners of Previous run first, and only then does the wall tool go
                        // back to Move mode.
                        this.OnPrevious(EventArgs.Empty);
                        if (ZoneCurrent != null)
                        {
                            ZoneCurrent.MapViewWallToolModeType = MapViewWallToolModeType.Move;
                        }
                    }),
                    new Condition(() => { return !m_IsDisposed && (ZoneCurrent?.IsAvailableCalibrating ?? false); }));
            }
        }

        /// <summary>
        /// Gets the command to export the project.
        /// </summary>
        public ICommand ExportCmd
        {
            get
            {
                // Available only on the Heatmap panel. The exporter is given this view model and
                // opened as a dialog window.
                return Cmd.Create(
                    new Operation(() =>
                    {
                        if (!m_IsDisposed)
                        {
                            var viewModel = new PredictiveProjectExporter(this);
                            Root.Default.Router.OpenDialogWindow<PredictiveExportProjectWindow>(viewModel);
                        }
                    }),
                    new Condition(() => { return !m_IsDisposed && m_MapPanelType == MapPanelType.Heatmap; }));
            }
        }

        /// <summary>
        /// Gets the command to go to draw a map state.
        /// </summary>
        public ICommand ContinueDrawWallCmd
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                    {
                        // Finishes wall drawing and leaves Layout. Cmd.Create receives no
                        // condition object here, so the operation does its own checks.
                        if (!m_IsDisposed)
                        {
                            // A pending saving flag on the current wall edit is cleared first,
                            // whatever happens next.
                            if (ZoneCurrent?.WallsCurrent?.IsSavingIsChangeValue ?? false)
                            {
                                ZoneCurrent.WallsCurrent.IsSavingIsChangeValue = false;
                            }

                            // If a wall value was still being edited, this press only ends that
                            // edit and the panel stays on Layout; a second press moves on.
                            // Otherwise the command proceeds when the zone has walls, or in dev
                            // mode with the no-walls notice switched off, or when the no-walls
                            // dialog returns something other than the default button result.
                            if (ZoneCurrent?.WallsCurrent?.IsChangingValue ?? false)
                            {
                                ZoneCurrent.WallsCurrent.IsChangingValue = false;
                            }
                            else if (ZoneCurrent.Walls.Count != 0 || ((Root.Default.IsDev && !AppSettings.Default.IsNoWallsNotificationEnabled) || Root.Default.Router.OpenDgBox(DgBox.GetNoWallsInfoViewModel()) != default(DgBoxButtonResult)))
                            {
                                // Duplicate removal and the corner pass run only when there are at
                                // least two walls.
                                if (ZoneCurrent.Walls.Count > 1)
                                {
                                    // Walls are visited from the end, and a wall is dropped
                                    // whenever more than one wall has all eight compared fields
                                    // equal to it. The count falls with each removal, so a group
                                    // of identical walls ends with one copy. For example, with A,
                                    // B, A' where A' equals A, the pass first drops one of the
                                    // pair and then finds a count of 1 for the remaining one.
                                    foreach (var wall in Enumerable.Reverse(this.ZoneCurrent.Prototype.Walls))
                                    {
                                        var matches = this.ZoneCurrent.Prototype.Walls.Where(o => o.Bend == wall.Bend && o.End == wall.End && o.HorizontalOrientation == wall.HorizontalOrientation && o.Material == wall.Material && o.Begin == wall.Begin && o.Type == wall.Type && o.VerticalOrientation == wall.VerticalOrientation && o.Width == wall.Width).Count();

                                        if (matches > 1)
                                        {
                                            this.ZoneCurrent.Prototype.Walls.Remove(wall);
                                        }
                                    }

                                    // Corners are recomputed from the wall tool's elements and
                                    // joints once duplicates are gone.
                                    MapViewWallJoints.SetWallsCorners(ZoneCurrent.MapViewWallTool.Elements.ToList(), ZoneCurrent.MapViewWallTool.Joints.WallJoints);
                                }

                                // A newly created zone moves on to the Snapshot panel. Entering
                                // Snapshot clears IsCreatedZone, so later trips through Layout
                                // take the else branch and return to the panel they came from.
                                if (ZoneCurrent.IsCreatedZone)
                                {
                                    MapPanelType = MapPanelType.Snapshot;

                                    this.ZoneCurrent.UpdatedParametrVisualization();
                                }
                                else
                                {
                                    // Changed walls make every snapshot's cached data points,
                                    // triangulation and weights stale, so all three are dropped
                                    // for each snapshot. BuildHeatmapAsync recalculates them the
                                    // next time a heatmap is built.
                                    if (ZoneCurrent.WallsCurrent.HasChanges)
                                    {
                                        foreach (Snapshot s in ZoneCurrent.Prototype.Snapshots)
                                        {
                                            s.HeatmapDataPoints = null;
                                            s.Triangulation = null;
                                            s.HeatmapPointWeights = null;
                                        }

                                        this.ZoneCurrent.UpdatedParametrVisualization();
                                    }

                                    // Returns to the panel recorded on entering Layout. When that
                                    // panel is Heatmap, the setter starts a rebuild.
                                    MapPanelType = m_OldMapPanelType;
                                }

                                // Sample projects are not reported. The area is rounded to the
                                // nearest integer, so 42.6 is sent as 43.
                                if (!Prototype.IsSample)
                                {
                                    Root.Default.Analytics.ZoneCreationEnd(ZoneCurrent.Walls.Count, (int)Math.Round(ZoneCurrent.Prototype.Square));
                                }
                            }
                        }
                    }),
                    null);
            }
        }

        /// <summary>
        /// Gets the command to go to reset draw a map state.
        /// </summary>
        public ICommand ResetDrawCmd
        {
            get
            {
                // Reloads the zone's walls, then clears the wall history so undo cannot step back
                // into discarded edits. Clearing HasChanges also disables this command.
                return Cmd.Create(
                    new Operation(() =>
                    {
                        if (!m_IsDisposed)
                        {
                            ZoneCurrent.UpdatedWalls();
                            ZoneCurrent.Prototype.ActionHistory.Clear();
                            ZoneCurrent.WallsCurrent.HasChanges = false;
                        }
                    }),
                    new Condition(() => { return !m_IsDisposed && (ZoneCurrent?.WallsCurrent.HasChanges ?? false); }));
            }
        }

        /// <summary>
        /// Gets a command to undo changing.
        /// </summary>
        public ICommand UndoCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                    {
                        if (!m_IsDisposed)
                        {
                            // Each panel undoes on its own history: Layout on the zone's wall
                            // history, Snapshot and Heatmap on the current snapshot's router
                            // history, CuttingHeatmap through the cutting view model. Undo is
                            // skipped while the matching tool is dragging, so a drag in progress
                            // is not rewound.
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Layout:
                                    if (ZoneCurrent != null && !ZoneCurrent.MapViewWallTool.IsDrag)
                                    {
                                        ZoneCurrent.Prototype.ActionHistory.Undo();
                                        // Undo marks the walls as changed, which ResetDrawCmd
                                        // reads and which ContinueDrawWallCmd uses to drop heatmap
                                        // caches.
                                        ZoneCurrent.WallsCurrent.HasChanges = true;
                                    }

                                    break;
                                case MapPanelType.Snapshot:
                                    if (ZoneCurrent != null && !ZoneCurrent.MapViewRouterTool.IsDrag)
                                    {
                                        ZoneCurrent.SnapshotCurrent?.Prototype.ActionHistory.Undo();
                                    }

                                    break;
                                case MapPanelType.Heatmap:
                                    if (ZoneCurrent != null && !ZoneCurrent.MapViewVisualizationTool.IsDrag)
                                    {
                                        var undo = ZoneCurrent?.SnapshotCurrent?.Prototype.ActionHistory.Undo();

                                        // If the undo removed the last router there is nothing to
                                        // draw, so the panel falls back to Snapshot. Otherwise the
                                        // heatmap is rebuilt when the snapshot's weights are null,
                                        // or when Undo returned true while FlexPhy is shown. Any
                                        // other undone edit leaves the current visual in place.
                                        if (ZoneCurrent?.SnapshotCurrent?.Routers.Count == 0)
                                        {
                                            MapPanelType = MapPanelType.Snapshot;
                                        }
                                        else if (ZoneCurrent?.SnapshotCurrent?.Prototype.HeatmapPointWeights == null || ((undo ?? false) && AppSettings.Default.PredictiveVisualizationTypeCurrent == VisualizationType.FlexPhy))
                                        {
                                            BuildHeatmap();
                                        }
                                    }

                                    break;
                                case MapPanelType.CuttingHeatmap:
                                    if (ZoneCurrent != null)
                                    {
                                        ZoneCurrent.CuttingViewModel.UndoCommand.Execute(null);
                                    }

                                    break;
                            }
                        }
                    }),
                    new Condition(() =>
                    {
                        // Enablement uses the same history as the operation for each panel but
                        // ignores drag state. Panels not listed disable the command.
                        bool result = !m_IsDisposed;
                        if (result)
                        {
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Layout:
                                    result = ZoneCurrent?.Prototype.ActionHistory.CanUndo ?? false;
                                    break;
                                case MapPanelType.Snapshot:
                                case MapPanelType.Heatmap:
                                    result = ZoneCurrent?.SnapshotCurrent?.Prototype.ActionHistory.CanUndo ?? false;
                                    break;
                                case MapPanelType.CuttingHeatmap:
                                    result = ZoneCurrent?.CuttingViewModel.UndoCommand.CanExecute(null) ?? false;
                                    break;
                                default:
                                    result = false;
                                    break;
                            }
                        }

                        return result;
                    }));
            }
        }

        /// <summary>
        /// Gets a command to redo change.
        /// </summary>
        public ICommand RedoCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                    {
                        if (!m_IsDisposed)
                        {
                            // Mirrors UndoCommand, calling Redo on the same histories with the
                            // same drag checks and the same rebuild rules after a Heatmap redo.
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Layout:
                                    if (ZoneCurrent != null && !ZoneCurrent.MapViewWallTool.IsDrag)
                                    {
                                        ZoneCurrent.Prototype.ActionHistory.Redo();
                                        ZoneCurrent.WallsCurrent.HasChanges = true;
                                    }

                                    break;
                                case MapPanelType.Snapshot:
                                    if (ZoneCurrent != null && !ZoneCurrent.MapViewRouterTool.IsDrag)
                                    {
                                        ZoneCurrent.SnapshotCurrent?.Prototype.ActionHistory.Redo();
                                    }

                                    break;
                                case MapPanelType.Heatmap:
                                    if (ZoneCurrent != null && !ZoneCurrent.MapViewVisualizationTool.IsDrag)
                                    {
                                        var redo = ZoneCurrent?.SnapshotCurrent?.Prototype.ActionHistory.Redo();

                                        // As in undo, having no routers left sends the panel back
                                        // to Snapshot instead of rebuilding.
                                        if (ZoneCurrent?.SnapshotCurrent?.Routers.Count == 0)
                                        {
                                            MapPanelType = MapPanelType.Snapshot;
                                        }
                                        else if (ZoneCurrent?.SnapshotCurrent?.Prototype.HeatmapPointWeights == null || ((redo ?? false) && AppSettings.Default.PredictiveVisualizationTypeCurrent == VisualizationType.FlexPhy))
                                        {
                                            BuildHeatmap();
                                        }
                                    }

                                    break;
                                case MapPanelType.CuttingHeatmap:
                                    if (ZoneCurrent != null)
                                    {
                                        ZoneCurrent.CuttingViewModel.RedoCommand.Execute(null);
                                    }

                                    break;
                            }
                        }
                    }),
                    new Condition(() =>
                    {
                        bool result = !m_IsDisposed;
                        if (result)
                        {
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Layout:
                                    result = ZoneCurrent?.Prototype.ActionHistory.CanRedo ?? false;
                                    break;
                                case MapPanelType.Snapshot:
                                case MapPanelType.Heatmap:
                                    result = ZoneCurrent?.SnapshotCurrent?.Prototype.ActionHistory.CanRedo ?? false;
                                    break;
                                case MapPanelType.CuttingHeatmap:
                                    result = ZoneCurrent?.CuttingViewModel.RedoCommand.CanExecute(null) ?? false;
                                    break;
                                default:
                                    result = false;
                                    break;
                            }
                        }

                        return result;
                    }));
            }
        }

        /// <summary>
        /// Gets a command to press on the Escape button.
        /// </summary>
        public ICommand EscapeCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                    {
                        if (!m_IsDisposed)
                        {
                            // Does work only in Layout, where it returns the wall tool to Move
                            // mode.
                            if (m_MapPanelType == MapPanelType.Layout && ZoneCurrent != null)
                            {
                                ZoneCurrent.MapViewWallToolModeType = MapViewWallToolModeType.Move;
                            }
                        }
                    }),
                    new Condition(() =>
                    {
                        // Disabled outside Layout and when Move mode is already active.
                        return !m_IsDisposed && (m_MapPanelType == MapPanelType.Layout && ZoneCurrent?.MapViewWallToolModeType != MapViewWallToolModeType.Move);
                    }));
            }
        }

        /// <summary>
        /// Gets a command to copy selected walls or a Router to the copy buffer.
        /// </summary>
        public ICommand CopyCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                        {
                            if (!m_IsDisposed)
                            {
                                // Copies the current selection, not the context menu element: the
                                // selected walls in Layout, the current router on Snapshot and
                                // Heatmap. The paste commands later tell walls from routers by the
                                // type they find in
                                // PredictiveConfiguration.ProjectManagement.ObjectBuffer.
                                switch (m_MapPanelType)
                                {
                                    case MapPanelType.Layout:
                                        if (ZoneCurrent?.WallsCurrent?.Walls?.Count > 0)
                                        {
                                            ZoneCurrent.CopyWallsCurrent();
                                        }
                                        break;
                                    case MapPanelType.Snapshot:
                                    case MapPanelType.Heatmap:
                                        if (ZoneCurrent?.SnapshotCurrent?.RouterCurrent != null)
                                        {
                                            ZoneCurrent.SnapshotCurrent.CopyRouterCurrent();
                                        }
                                        break;
                                }
                            }
                        }),
                    new Condition(() =>
                    {
                        bool result = !m_IsDisposed;
                        if (result)
                        {
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Layout:
                                    result = ZoneCurrent?.WallsCurrent?.Walls?.Count > 0;
                                    break;
                                case MapPanelType.Snapshot:
                                case MapPanelType.Heatmap:
                                    result = ZoneCurrent?.SnapshotCurrent?.RouterCurrent != null;
                                    break;
                                default:
                                    result = false;
                                    break;
                            }
                        }

                        return result;
                    })
                );
            }
        }

        /// <summary>
        /// Gets a command to remove selected elements.
        /// </summary>
        public ICommand RemoveCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                    {
                        if (!m_IsDisposed)
                        {
                            // Unlike the menu variant, this acts on the selection: in Layout it is
                            // the wall tool's group selection, on Snapshot and Heatmap it is the
                            // current router.
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Layout:
                                    // The condition allows this only when the group selection is
                                    // non-empty and the wall tool is in Move mode.
                                    ZoneCurrent.MapViewWallTool.Elements.RemoveRange(ZoneCurrent.MapViewWallTool.GroupSelectedElement.Elements);

                                    break;
                                case MapPanelType.Snapshot:
                                case MapPanelType.Heatmap:
                                    // Router removal is recorded in the snapshot's action history,
                                    // the same history UndoCommand rewinds. IsRouterCreation is
                                    // set true after every router change made by this class.
                                    ZoneCurrent.SnapshotCurrent.Prototype.ActionHistory.RemoveRouter(ZoneCurrent.SnapshotCurrent.RouterCurrent.Data);
                                    ZoneCurrent.MapViewRouterTool.IsRouterCreation = true;

                                    // On Heatmap, removing the last router leaves nothing to draw,
                                    // so the panel drops to Snapshot; otherwise the heatmap is
                                    // rebuilt to match.
                                    if (m_MapPanelType == MapPanelType.Heatmap)
                                    {
                                        if (ZoneCurrent.SnapshotCurrent.Routers.Count == 0)
                                        {
                                            MapPanelType = MapPanelType.Snapshot;
                                        }
                                        else
                                        {
                                            BuildHeatmap();
                                        }
                                    }
                                    break;
                            }
                        }
                    }),
                    new Condition(() =>
                    {
                        bool result = !m_IsDisposed;
                        if (result)
                        {
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Layout:
                                    // The selection must be non-empty and the tool in Move mode;
                                    // the Snapshot and Heatmap cases only need a current router.
                                    result = ZoneCurrent?.MapViewWallTool?.GroupSelectedElement.Elements.Count > 0 && ZoneCurrent.MapViewWallTool.WallToolModeType == MapViewWallToolModeType.Move;
                                    break;
                                case MapPanelType.Snapshot:
                                case MapPanelType.Heatmap:
                                    result = ZoneCurrent?.SnapshotCurrent?.RouterCurrent != null;
                                    break;
                                default:
                                    result = false;
                                    break;
                            }
                        }

                        return result;
                    })
                );
            }
        }

        /// <summary>
        /// Gets a command to copy a context menu element.
        /// </summary>
        public ICommand CopyMenuCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                        {
                            if (!m_IsDisposed)
                            {
                                // Menu variants act on the element captured when the context menu
                                // opened, not on the selection: the hovered wall list in Layout,
                                // or the hovered router element elsewhere.
                                switch (m_MapPanelType)
                                {
                                    case MapPanelType.Layout:
                                        if (base.MapViewContextMenuElement is ValueTuple<List<MapViewWallElement>, JointType> tuple && tuple.Item1 is List<MapViewWallElement> list && tuple.Item2 is JointType)
                                        {
                                            ZoneCurrent.CopyWalls(list);
                                        }

                                        break;
                                    case MapPanelType.Snapshot:
                                    case MapPanelType.Heatmap:
                                        if (base.MapViewContextMenuElement is MapViewRouterElement element)
                                        {
                                            ZoneCurrent.SnapshotCurrent.CopyRouterElement(element);
                                            ZoneCurrent.MapViewRouterTool.IsRouterCreation = true;
                                        }

                                        break;
                                }
                            }
                        }),
                    new Condition(() =>
                    {
                        bool result = !m_IsDisposed;
                        if (result)
                        {
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Layout:
                                    // A Point element, meaning the menu opened on empty space,
                                    // fails both tests, so copy stays disabled there. An empty
                                    // wall list is rejected as well.
                                    result = base.MapViewContextMenuElement is ValueTuple<List<MapViewWallElement>, JointType> tuple && tuple.Item1 is List<MapViewWallElement> list && tuple.Item2 is JointType && list.Count > 0;
                                    break;
                                case MapPanelType.Snapshot:
                                case MapPanelType.Heatmap:
                                    result = base.MapViewContextMenuElement is MapViewRouterElement;
                                    break;
                                default:
                                    result = false;
                                    break;
                            }
                        }

                        return result;
                    })
                );
            }
        }

        /// <summary>
        /// Gets a command to paste a context menu element.
        /// </summary>
        public ICommand PasteMenuCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                    {
                        if (!m_IsDisposed)
                        {
                            object e = base.MapViewContextMenuElement;

                            // Pasting needs the menu to have been opened on empty space, which the
                            // handlers record as a Point.
                            if (e is Point point)
                            {
                                switch (m_MapPanelType)
                                {
                                    case MapPanelType.Layout:
                                        if (PredictiveConfiguration.ProjectManagement.ObjectBuffer is ValueTuple<WallCopier[], List<Dictionary<WallCopier, int>>> tuple && tuple.Item1 is WallCopier[] walls && tuple.Item2 is List<Dictionary<WallCopier, int>> map)
                                        {
                                            ZoneCurrent.PasteWalls(walls, map, point);
                                        }
                                        break;
                                    case MapPanelType.Snapshot:
                                    case MapPanelType.Heatmap:
                                        // Router creation is gated by
                                        // Root.Default.Features.RouterCreation for this project's
                                        // sample state. When it returns false, nothing is pasted.
                                        if (Root.Default.Features.RouterCreation(true, Prototype.IsSample))
                                        {
                                            if (PredictiveConfiguration.ProjectManagement.ObjectBuffer is RouterCopier routerCopier)
                                            {
                                                // The click point first passes through
                                                // GetPointForCopiedRouter and is then divided by the
                                                // map scale to give heatmap coordinates. With
                                                // MapScale 50, (300, 150) becomes (6, 3).
                                                point = ZoneCurrent.MapViewRouterTool.GetPointForCopiedRouter(ZoneCurrent.SnapshotCurrent.ZoomSelectorViewModel.Navigator, point);

                                                double stepMap = ZoneCurrent.Prototype.MapScale;

                                                HeatmapPoint routerCenter = new HeatmapPoint(point.X / stepMap, point.Y / stepMap);

                                                ZoneCurrent.SnapshotCurrent.PasteRouter(routerCopier, routerCenter);
                                                ZoneCurrent.MapViewRouterTool.IsRouterCreation = true;

                                                if (m_MapPanelType == MapPanelType.Heatmap)
                                                {
                                                    BuildHeatmap();
                                                }
                                            }
                                        }

                                        break;
                                }
                            }
                        }
                    }),
                    new Condition(() =>
                    {
                        bool result = !m_IsDisposed;
                        if (result)
                        {
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Layout:
                                    // Wall paste only needs a wall tuple in the buffer. Router
                                    // paste also needs the menu to have been opened on a Point.
                                    result = PredictiveConfiguration.ProjectManagement.ObjectBuffer is ValueTuple<WallCopier[], List<Dictionary<WallCopier, int>>> tuple && tuple.Item1 is WallCopier[] walls && tuple.Item2 is List<Dictionary<WallCopier, int>> map;
                                    break;
                                case MapPanelType.Snapshot:
                                case MapPanelType.Heatmap:
                                    // The pattern variables only serve as type tests; the
                                    // operation reads the buffer again.
                                    result = PredictiveConfiguration.ProjectManagement.ObjectBuffer is RouterCopier cpMenu && base.MapViewContextMenuElement is Point pnt;
                                    break;
                                default:
                                    result = false;
                                    break;
                            }
                        }

                        return result;
                    })
                );
            }
        }

        /// <summary>
        /// Gets a command to duplicate a context menu element.
        /// </summary>
        public ICommand DuplicateMenuCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                    {
                        if (!m_IsDisposed)
                        {
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Layout:
                                    if (base.MapViewContextMenuElement is ValueTuple<List<MapViewWallElement>, JointType> tuple && tuple.Item1 is List<MapViewWallElement> list && tuple.Item2 is JointType)
                                    {
                                        ZoneCurrent.DuplicateWalls(list);
                                    }

                                    break;
                                case MapPanelType.Snapshot:
                                case MapPanelType.Heatmap:
                                    if (base.MapViewContextMenuElement is MapViewRouterElement element)
                                    {
                                        // The hovered element must still belong to a router of the
                                        // current snapshot. The first router whose map element
                                        // matches is the one used.
                                        if (ZoneCurrent?.SnapshotCurrent?.Routers.Any(o => o.MapViewElement == element) == true)
                                        {
                                            if (Root.Default.Features.RouterCreation(true, this.Prototype.IsSample))
                                            {
                                                // The router's data is duplicated using the zone's
                                                // heatmap step, and the heatmap is rebuilt
                                                // afterwards only when the Heatmap panel is shown.
                                                ZoneCurrent.SnapshotCurrent.DuplicateRouter(ZoneCurrent.SnapshotCurrent.Routers.FirstOrDefault(o => o.MapViewElement == element).Data, ZoneCurrent.StepHeatmap);

                                                ZoneCurrent.MapViewRouterTool.IsRouterCreation = true;

                                                if (m_MapPanelType == MapPanelType.Heatmap)
                                                {
                                                    BuildHeatmap();
                                                }
                                            }
                                        }
                                    }

                                    break;
                            }
                        }
                    }),
                    new Condition(() =>
                    {
                        bool result = !m_IsDisposed;
                        if (result)
                        {
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Layout:
                                    result = base.MapViewContextMenuElement is ValueTuple<List<MapViewWallElement>, JointType> tuple && tuple.Item1 is List<MapViewWallElement> list && tuple.Item2 is JointType && list.Count > 0;
                                    break;
                                case MapPanelType.Snapshot:
                                case MapPanelType.Heatmap:
                                    result = base.MapViewContextMenuElement is MapViewRouterElement;
                                    break;
                                default:
                                    result = false;
                                    break;
                            }
                        }

                        return result;
                    })
                );
            }
        }

        /// <summary>
        /// Gets a command to remove a context menu element.
        /// </summary>
        public ICommand RemoveMenuCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                    {
                        if (!m_IsDisposed)
                        {
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Layout:
                                    if (base.MapViewContextMenuElement is ValueTuple<List<MapViewWallElement>, JointType> tuple && tuple.Item1 is List<MapViewWallElement> list && tuple.Item2 is JointType)
                                    {
                                        // Removes exactly the hovered walls, which may differ from
                                        // the current selection.
                                        ZoneCurrent.MapViewWallTool.Elements.RemoveRange(list);
                                    }

                                    break;
                                case MapPanelType.Snapshot:
                                case MapPanelType.Heatmap:
                                    if (base.MapViewContextMenuElement is MapViewRouterElement element)
                                    {
                                        if (ZoneCurrent?.SnapshotCurrent?.Routers.Any(o => o.MapViewElement == element) == true)
                                        {
                                            // Recorded in the snapshot history like RemoveCommand,
                                            // with the same fallback to Snapshot when the last
                                            // router is gone.
                                            ZoneCurrent.SnapshotCurrent.Prototype.ActionHistory.RemoveRouter(ZoneCurrent.SnapshotCurrent.Routers.FirstOrDefault(o => o.MapViewElement == element).Data);

                                            ZoneCurrent.MapViewRouterTool.IsRouterCreation = true;

                                            if (m_MapPanelType == MapPanelType.Heatmap)
                                            {
                                                if (ZoneCurrent.SnapshotCurrent.Routers.Count == 0)
                                                {
                                                    MapPanelType = MapPanelType.Snapshot;
                                                }
                                                else
                                                {
                                                    BuildHeatmap();
                                                }
                                            }
                                        }
                                    }

                                    break;
                            }
                        }
                    }),
                    new Condition(() =>
                    {
                        bool result = !m_IsDisposed;
                        if (result)
                        {
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Layout:
                                    result = base.MapViewContextMenuElement is ValueTuple<List<MapViewWallElement>, JointType> tuple && tuple.Item1 is List<MapViewWallElement> list && tuple.Item2 is JointType && list.Count > 0;
                                    break;
                                case MapPanelType.Snapshot:
                                case MapPanelType.Heatmap:
                                    result = base.MapViewContextMenuElement is MapViewRouterElement;
                                    break;
                                default:
                                    result = false;
                                    break;
                            }
                        }

                        return result;
                    })
                );
            }
        }

        /// <summary>
        /// Gets a command to unjoin a context menu element.
        /// </summary>
        public ICommand UnjoinMenuCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                    {
                        if (!m_IsDisposed && MapPanelType == MapPanelType.Layout)
                        {
                            if (base.MapViewContextMenuElement is ValueTuple<List<MapViewWallElement>, JointType> tuple && tuple.Item1 is List<MapViewWallElement> list && tuple.Item2 is JointType type)
                            {
                                // JointType.None detaches all joints among the hovered walls.
                                // Start or End detaches only that end of a single wall and passes
                                // the enum's integer value. Start or End with more than one wall
                                // does nothing.
                                switch (type)
                                {
                                    case JointType.None:
                                        ZoneCurrent.RemoveJoints(list);
                                        break;
                                    case JointType.Start:
                                    case JointType.End:
                                        if (list.Count == 1)
                                        {
                                            ZoneCurrent.RemoveJoints(list.FirstOrDefault(), (int)type);
                                        }

                                        break;
                                }
                            }
                        }
                    }),
                    new Condition(() =>
                    {
                        bool result = !m_IsDisposed && MapPanelType == MapPanelType.Layout;
                        if (result)
                        {
                            // Nested conditional. For None, the zone decides through
                            // IsRemovedJoints. For Start or End there must be exactly one wall and
                            // a joint at that end. Anything else, including an empty list, gives
                            // false.
                            result = MapViewContextMenuElement is ValueTuple<List<MapViewWallElement>, JointType> tuple && tuple.Item1 is List<MapViewWallElement> list && list.Count > 0 && tuple.Item2 is JointType type ? type == JointType.None ? ZoneCurrent.IsRemovedJoints(list) : (type == JointType.Start || type == JointType.End) && list.Count == 1 && ZoneCurrent.MapViewWallTool.Joints.ContainsJoint(list.FirstOrDefault(), type) : false;
                        }

                        return result;
                    })
                );
            }
        }

        /// <summary>
        /// Gets a command to change settings for AP under context menu.
        /// </summary>
        public ICommand ChangeSettingMenuCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                        {
                            // Router settings can be changed on Snapshot and Heatmap, for the
                            // router element under the context menu.
                            if (!m_IsDisposed && (MapPanelType == MapPanelType.Snapshot || MapPanelType == MapPanelType.Heatmap))
                            {
                                if (base.MapViewContextMenuElement is MapViewRouterElement element)
                                {
                                    if (ZoneCurrent?.SnapshotCurrent != null && ZoneCurrent.SnapshotCurrent.TryGetValueRouterViewModel(element, out RouterViewModel viewModel))
                                    {
                                        // The router is made current before the dialog opens. The
                                        // dialog edits a copy, so cancelling leaves the original
                                        // router unchanged.
                                        ZoneCurrent.SnapshotCurrent.Prototype.RouterCurrent = viewModel.Data;
                                        Router copy = new Router(viewModel.Data.Parent, viewModel.Data);

                                        // The dialog reopens on the access point last chosen for
                                        // this router, or on the first one when none is stored.
                                        if (!ZoneCurrent.SnapshotCurrent.RouterAccessPointSelectedIndices.TryGetValue(viewModel.Data.Id, out int ap))
                                        {
                                            ap = 0;
                                        }

                                        PredictiveRouterManagementViewModel vm = new PredictiveRouterManagementViewModel(this.Prototype, copy, false, ap);

                                        vm.ManagementType = PredictiveRouterManagementType.Settings;
                                        vm.SettingsViewModel.SettingsType = m_LastPredictiveRouterSettingsType;
                                        vm.SettingsViewModel.IsDefaultNameChanged = true;
                                        // Everything below runs only when the dialog reports
                                        // success.
                                        if (Root.Default.Router.OpenDialogWindow<PredictiveRouterManagementWindow>(vm))
                                        {
                                            // IndexOf returns -1 when the current access point is
                                            // not in the list; that case is stored as 0.
                                            int index = vm.SettingsViewModel.AccessPoints.IndexOf(vm.SettingsViewModel.AccessPointCurrent);
                                            ZoneCurrent.SnapshotCurrent.RouterAccessPointSelectedIndices[vm.SettingsViewModel.Prototype.Id] = index < 0 ? 0 : index;

                                            m_LastPredictiveRouterSettingsType = vm.SettingsViewModel.SettingsType;

                                            // Non-default antennas used by the edited bands are
                                            // registered with the project through TryAddRevised.
                                            foreach (var antenna in copy.Bands.Select(o => o.Antenna).Where(o => !o.IsDefault))
                                            {
                                                Prototype.TryAddRevised(antenna);
                                            }

                                            // The edit becomes history actions by comparing the
                                            // original with the edited copy: 3 router properties,
                                            // 15 properties for each band present in both, a
                                            // delete for each band found only in the original, and
                                            // an add for each band found only in the copy.
                                            // Changing one band's channel and removing another
                                            // band therefore gives two actions.
                                            List<SnapshotActionDescription> actions = new List<SnapshotActionDescription>();

                                            actions.AddRange(ChangeRouterProperty(viewModel.Data.Id, nameof(RouterViewModel.Model), viewModel.Data, copy, SnapshotActionChangeElementType.Router));
                                            actions.AddRange(ChangeRouterProperty(viewModel.Data.Id, nameof(RouterViewModel.Alias), viewModel.Data, copy, SnapshotActionChangeElementType.Router));
                                            actions.AddRange(ChangeRouterProperty(viewModel.Data.Id, nameof(RouterViewModel.Height), viewModel.Data, copy, SnapshotActionChangeElementType.Router));

                                            foreach (RouterBand band in viewModel.Data.Bands)
                                            {
                                                if (copy.Bands.Any(o => o.Id == band.Id))
                                                {
                                                    RouterBand newObject = copy.Bands.FirstOrDefault(o => o.Id == band.Id);
                                                    actions.AddRange(ChangeRouterProperty(band.Id, nameof(RouterBandViewModel.Is24ChannelSideUpper), band, newObject, SnapshotActionChangeElementType.RouterBand));
                                                    actions.AddRange(ChangeRouterProperty(band.Id, nameof(RouterBandViewModel.IsChecked), band, newObject, SnapshotActionChangeElementType.RouterBand));
                                                    actions.AddRange(ChangeRouterProperty(band.Id, nameof(RouterBandViewModel.Mode), band, newObject, SnapshotActionChangeElementType.RouterBand));
                                                    actions.AddRange(ChangeRouterProperty(band.Id, nameof(RouterBandViewModel.Model), band, newObject, SnapshotActionChangeElementType.RouterBand));
                                                    actions.AddRange(ChangeRouterProperty(band.Id, nameof(RouterBandViewModel.Security), band, newObject, SnapshotActionChangeElementType.RouterBand));
                                                    actions.AddRange(ChangeRouterProperty(band.Id, nameof(RouterBandViewModel.Ssid), band, newObject, SnapshotActionChangeElementType.RouterBand));
                                                    actions.AddRange(ChangeRouterProperty(band.Id, nameof(RouterBandViewModel.Vendor), band, newObject, SnapshotActionChangeElementType.RouterBand));
                                                    actions.AddRange(ChangeRouterProperty(band.Id, nameof(RouterBandViewModel.Bssid), band, newObject, SnapshotActionChangeElementType.RouterBand));
                                                    actions.AddRange(ChangeRouterProperty(band.Id, nameof(RouterBandViewModel.Channel), band, newObject, SnapshotActionChangeElementType.RouterBand));
                                                    actions.AddRange(ChangeRouterProperty(band.Id, nameof(RouterBandViewModel.ChannelWidth), band, newObject, SnapshotActionChangeElementType.RouterBand));
                                                    actions.AddRange(ChangeRouterProperty(band.Id, nameof(RouterBandViewModel.DefaultSsid), band, newObject, SnapshotActionChangeElementType.RouterBand));
                                                    actions.AddRange(ChangeRouterProperty(band.Id, nameof(RouterBandViewModel.TransmitPower), band, newObject, SnapshotActionChangeElementType.RouterBand));
                                                    actions.AddRange(ChangeRouterProperty(band.Id, nameof(RouterBandViewModel.Antenna), band, newObject, SnapshotActionChangeElementType.RouterBand));
                                                    actions.AddRange(ChangeRouterProperty(band.Id, nameof(RouterBandViewModel.VerticalAngle), band, newObject, SnapshotActionChangeElementType.RouterBand));
                                                    actions.AddRange(ChangeRouterProperty(band.Id, nameof(RouterBandViewModel.HorizontalAngle), band, newObject, SnapshotActionChangeElementType.RouterBand));
                                                }
                                                else
                                                {
                                                    // A band whose id is missing from the copy was
                                                    // removed in the dialog, so it becomes a
                                                    // DeleteRouterBand action for the original band.
                                                    SnapshotActionDescription action = new SnapshotActionDescription(SnapshotActionType.DeleteRouterBand, band);
                                                    actions.Add(action);
                                                }
                                            }

                                            foreach (RouterBand band in copy.Bands)
                                            {
                                                if (!viewModel.Data.Bands.Any(o => o.Id == band.Id))
                                                {
                                                    // An added band is rebuilt with the original router
                                                    // as its parent and keeps the copy's band id.
                                                    RouterBand addOject = new RouterBand(viewModel.Data, band, band.Id);
                                                    SnapshotActionDescription action = new SnapshotActionDescription(SnapshotActionType.AddRouterBand, addOject);
                                                    actions.Add(action);
                                                }
                                            }

                                            // Reported whether or not the project is a sample,
                                            // unlike the add path, which skips samples.
                                            Root.Default.Analytics.AccessPointCreationEnd(copy.Model, copy.Bands.Any(o => o.Antenna.IsDefault && o.Antenna.DirectionType == 1), copy.Bands.Any(o => !o.Antenna.IsDefault));

                                            // An empty comparison records nothing, so a dialog
                                            // confirmed without changes adds no history entry and
                                            // triggers no rebuild.
                                            if (actions.Count > 0)
                                            {
                                                // The recent-model list is updated when the model
                                                // changed, or when a custom preset was kept with its
                                                // band count unchanged.
                                                if (viewModel.Data.Model != copy.Model || (vm.SettingsViewModel.Model.IsCustom && vm.SettingsViewModel.Model.IsPreset && !vm.SettingsViewModel.IsChangedBandsCount))
                                                {
                                                    this.UpdatedRecentRouterModel(vm.SettingsViewModel.Model);
                                                }

                                                // All actions are handed to the history in one
                                                // AddActions call.
                                                ZoneCurrent.SnapshotCurrent.Prototype.ActionHistory.AddActions(actions);
                                                if (m_MapPanelType == MapPanelType.Heatmap)
                                                {
                                                    BuildHeatmap();
                                                }
                                            }
                                        }
                                        // Runs whether the dialog was confirmed or cancelled.
                                        if (ZoneCurrent != null)
                                        {
                                            ZoneCurrent.MapViewRouterTool.IsRouterCreation = true;
                                        }
                                    }
                                }
                            }
                        }),
                    new Condition(() =>
                    {
                        bool result = !m_IsDisposed;
                        if (result)
                        {
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Snapshot:
                                case MapPanelType.Heatmap:
                                    result = base.MapViewContextMenuElement is MapViewRouterElement;
                                    break;
                                default:
                                    result = false;
                                    break;
                            }
                        }

                        return result;
                    }));
            }
        }

        /// <summary>
        /// Compares one property by reflection. The name is looked up on the old object's runtime
        /// type, and the same PropertyInfo is read from the new object, so both objects must share
        /// that property. The names come from view model types through nameof, so the data types
        /// need public properties with the same names. The result is an empty list or a list with
        /// one ChangeProperty action, which lets callers AddRange every result.
        /// </summary>
        private List<SnapshotActionDescription> ChangeRouterProperty(int id, string propertyName, object oldObject, object newObject, SnapshotActionChangeElementType typeElement)
        {
            List<SnapshotActionDescription> actions = new List<SnapshotActionDescription>();

            // When the name is missing on the type, GetProperty yields null and the next line
            // throws.
            var info = oldObject.GetType().GetProperty(propertyName);
            var oldValue = info.GetValue(oldObject);
            var newValue = info.GetValue(newObject);
            // Object.Equals compares boxed values by value, so an unchanged int or string produces
            // nothing. The old value must be non-null for this call.
            if (!oldValue.Equals(newValue))
            {
                SnapshotActionChangeProperty action = new SnapshotActionChangeProperty(id, propertyName, oldValue, newValue, typeElement);
                SnapshotActionDescription snapshotAction = new SnapshotActionDescription(SnapshotActionType.ChangeProperty, action);
                actions.Add(snapshotAction);
            }
            return actions;
        }

        /// <summary>
        /// Gets a command to add new AP.
        /// </summary>
        public ICommand AddedNewRouterMenuCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                    {
                        if (!m_IsDisposed && (MapPanelType == MapPanelType.Snapshot || MapPanelType == MapPanelType.Heatmap))
                        {
                            // Adds a router at the clicked empty point, converting it to heatmap
                            // coordinates the same way the paste does.
                            if (base.MapViewContextMenuElement is Point point)
                            {
                                if (ZoneCurrent?.SnapshotCurrent != null)
                                {
                                    if (Root.Default.Features.RouterCreation(true, Prototype.IsSample))
                                    {
                                        if (!this.Prototype.IsSample)
                                        {
                                            // Sample projects are not reported;
                                            // OpenRouterManagementWindowForAdding applies the same
                                            // rule to the matching end report.
                                            Root.Default.Analytics.AccessPointCreationBegin();
                                        }

                                        point = ZoneCurrent.MapViewRouterTool.GetPointForCopiedRouter(ZoneCurrent.SnapshotCurrent.ZoomSelectorViewModel.Navigator, point);

                                        // Divides by MapScale as the paste commands do: a scale of
                                        // 25 turns (100, 50) into (4, 2).
                                        HeatmapPoint routerCenter = new HeatmapPoint(point.X / ZoneCurrent.Prototype.MapScale, point.Y / ZoneCurrent.Prototype.MapScale);

                                        this.OpenRouterManagementWindowForAdding(routerCenter);
                                    }
                                }
                            }
                        }
                    }),
                    new Condition(() =>
                    {
                        bool result = !m_IsDisposed;
                        if (result)
                        {
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Snapshot:
                                case MapPanelType.Heatmap:
                                    result = base.MapViewContextMenuElement is Point;
                                    break;
                                default:
                                    result = false;
                                    break;
                            }
                        }

                        return result;
                    })
                );
            }
        }

        /// <summary>
        /// Gets a command to add new AP.
        /// </summary>
        public ICommand AddedNewRouterCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                    {
                        if (!m_IsDisposed && (MapPanelType == MapPanelType.Snapshot || MapPanelType == MapPanelType.Heatmap))
                        {
                            if (ZoneCurrent?.SnapshotCurrent != null)
                            {
                                if (Root.Default.Features.RouterCreation(true, Prototype.IsSample))
                                {
                                    if (!this.Prototype.IsSample)
                                    {
                                        Root.Default.Analytics.AccessPointCreationBegin();
                                    }

                                    // With no click point, GetPointForCopiedRouter picks the
                                    // position from the navigator alone.
                                    Point point = ZoneCurrent.MapViewRouterTool.GetPointForCopiedRouter(ZoneCurrent.SnapshotCurrent.ZoomSelectorViewModel.Navigator);

                                    HeatmapPoint routerCenter = new HeatmapPoint(point.X / ZoneCurrent.Prototype.MapScale, point.Y / ZoneCurrent.Prototype.MapScale);

                                    this.OpenRouterManagementWindowForAdding(routerCenter);
                                }
                            }
                        }
                    }),
                    new Condition(() =>
                    {
                        bool result = !m_IsDisposed;
                        if (result)
                        {
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Snapshot:
                                case MapPanelType.Heatmap:
                                    result = true;
                                    break;
                                default:
                                    result = false;
                                    break;
                            }
                        }

                        return result;
                    }));
            }
        }

        /// <summary>
        /// Creates a router at the given heatmap position and lets the dialog complete it. Nothing
        /// enters the snapshot unless the dialog is confirmed. On confirmation the router is added
        /// through the action history and made current, whichever panel is shown.
        /// </summary>
        private void OpenRouterManagementWindowForAdding(HeatmapPoint routerCenter)
        {
            Snapshot snapshot = ZoneCurrent.SnapshotCurrent.Prototype;
            // The new id is one past the highest existing id, or 1 for an empty snapshot: ids 1, 3
            // and 7 give 8. Gaps are not reused.
            Router router = new Router(snapshot, snapshot.Routers.Count == 0 ? 1 : snapshot.Routers.Max(o => o.Id) + 1);
            router.Position = routerCenter;
            // The height starts from the default stored in settings.
            router.Height = AppSettings.Default.RouterHeight;

            // Only finds an entry when an index was stored for this id earlier, for example for a
            // router that had this id before.
            if (!ZoneCurrent.SnapshotCurrent.RouterAccessPointSelectedIndices.TryGetValue(router.Id, out int ap))
            {
                ap = 0;
            }

            PredictiveRouterManagementViewModel vm = new PredictiveRouterManagementViewModel(Prototype, router, true, ap);

            vm.ManagementType = PredictiveRouterManagementType.ModelList;
            vm.SettingsViewModel.SettingsType = m_LastPredictiveRouterSettingsType;

            vm.SettingsViewModel.HasChanges = true;

            // On confirmation the chosen access point index is stored, with -1 stored as 0, and
            // the settings tab is remembered for next time.
            if (Root.Default.Router.OpenDialogWindow<PredictiveRouterManagementWindow>(vm))
            {
                int index = vm.SettingsViewModel.AccessPoints.IndexOf(vm.SettingsViewModel.AccessPointCurrent);
                ZoneCurrent.SnapshotCurrent.RouterAccessPointSelectedIndices[vm.SettingsViewModel.Prototype.Id] = index < 0 ? 0 : index;

                m_LastPredictiveRouterSettingsType = vm.SettingsViewModel.SettingsType;

                // The dialog's prototype is taken as the result, so what is added below is the
                // router the dialog ended with.
                router = vm.SettingsViewModel.Prototype;

                foreach (Antenna antenna in router.Bands.Select(o => o.Antenna).Where(o => !o.IsDefault))
                {
                    Prototype.TryAddRevised(antenna);
                }

                // Goes through the snapshot history so that UndoCommand can remove the new router
                // again.
                Prototype.ZoneCurrent.SnapshotCurrent.ActionHistory.AddRouter(router);
                Prototype.ZoneCurrent.SnapshotCurrent.RouterCurrent = router;

                if (!this.Prototype.IsSample)
                {
                    Root.Default.Analytics.AccessPointCreationEnd(router.Model, router.Bands.Any(o => o.Antenna.IsDefault && o.Antenna.DirectionType == 1), router.Bands.Any(o => !o.Antenna.IsDefault));
                }

                // Here the recent list is updated unless a preset was chosen and its band count
                // was then changed.
                if (!vm.SettingsViewModel.Model.IsPreset || !vm.SettingsViewModel.IsChangedBandsCount)
                {
                    this.UpdatedRecentRouterModel(vm.SettingsViewModel.Model);
                }

                if (m_MapPanelType == MapPanelType.Heatmap)
                {
                    BuildHeatmap();
                }
            }

            // Runs whether the dialog was confirmed or cancelled.
            if (ZoneCurrent != null)
            {
                ZoneCurrent.MapViewRouterTool.IsRouterCreation = true;
            }
        }

        /// <summary>
        /// Keeps two most-recent lists in settings, presets by name and other models by id text,
        /// each capped at ten with the newest last. An entry already present is moved to the end;
        /// adding a new entry to a full list drops index 0. Adding K to A..J gives B..J, K; adding
        /// C to A..J gives the same ten entries with C last.
        /// </summary>
        private void UpdatedRecentRouterModel(RouterModel model)
        {
            AppSettings.Default.BeginTransaction();

            // Presets and other models are kept apart because presets are keyed by name and models
            // by id.
            if (model.IsPreset)
            {
                if (AppSettings.Default.RecentRouterPresets.Contains(model.Name))
                {
                    AppSettings.Default.RecentRouterPresets.Remove(model.Name);
                }

                // The count is checked after any duplicate is removed, so moving an existing entry
                // never drops another one.
                if (AppSettings.Default.RecentRouterPresets.Count >= 10)
                {
                    AppSettings.Default.RecentRouterPresets.RemoveAt(0);
                }

                AppSettings.Default.RecentRouterPresets.Add(model.Name);
            }
            else
            {
                // Model ids are stored as text, so they are compared through ToString.
                if (AppSettings.Default.RecentRouterModels.Contains(model.Id.ToString()))
                {
                    AppSettings.Default.RecentRouterModels.Remove(model.Id.ToString());
                }

                if (AppSettings.Default.RecentRouterModels.Count >= 10)
                {
                    AppSettings.Default.RecentRouterModels.RemoveAt(0);
                }

                AppSettings.Default.RecentRouterModels.Add(model.Id.ToString());
            }

            AppSettings.Default.Commit();
        }

        /// <summary>
        /// Gets a command to paste selected elements from buffer.
        /// </summary>
        public ICommand PasteCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                        {
                            if (!m_IsDisposed)
                            {
                                switch (m_MapPanelType)
                                {
                                    case MapPanelType.Layout:
                                        // Keyboard paste in Layout places walls through PasteWalls
                                        // without a point and is skipped while a wall is being
                                        // dragged.
                                        if (ZoneCurrent != null && !ZoneCurrent.MapViewWallTool.IsDrag)
                                        {
                                            if (PredictiveConfiguration.ProjectManagement.ObjectBuffer is ValueTuple<WallCopier[], List<Dictionary<WallCopier, int>>> tuple && tuple.Item1 is WallCopier[] walls && tuple.Item2 is List<Dictionary<WallCopier, int>> map)
                                            {
                                                ZoneCurrent.PasteWalls(walls, map);
                                            }
                                        }
                                        break;
                                    case MapPanelType.Snapshot:
                                    case MapPanelType.Heatmap:
                                        // Router paste needs creation to be allowed and neither
                                        // map tool to be dragging.
                                        if (ZoneCurrent != null && !ZoneCurrent.MapViewRouterTool.IsDrag && !ZoneCurrent.MapViewVisualizationTool.IsDrag && Root.Default.Features.RouterCreation(true, Prototype.IsSample))
                                        {
                                            if (PredictiveConfiguration.ProjectManagement.ObjectBuffer is RouterCopier routerCopier)
                                            {
                                                Point point;
                                                double stepMap = ZoneCurrent.Prototype.MapScale;
                                                // On Heatmap the anchor is the visualization tool's
                                                // last origin position; on Snapshot,
                                                // GetPointForCopiedRouter picks it from the
                                                // navigator alone.
                                                switch (m_MapPanelType)
                                                {
                                                    case MapPanelType.Snapshot:
                                                        point = ZoneCurrent.MapViewRouterTool.GetPointForCopiedRouter(ZoneCurrent.SnapshotCurrent.ZoomSelectorViewModel.Navigator);
                                                        break;
                                                    case MapPanelType.Heatmap:
                                                        point = ZoneCurrent.MapViewRouterTool.GetPointForCopiedRouter(ZoneCurrent.SnapshotCurrent.ZoomSelectorViewModel.Navigator, ZoneCurrent.MapViewVisualizationTool.OriginPosition);
                                                        break;
                                                    default:
                                                        // The enclosing case admits only Snapshot and
                                                        // Heatmap, so this branch is not reached.
                                                        throw new InvalidOperationException();
                                                }

                                                // Converted to heatmap coordinates by dividing by
                                                // MapScale, as in the menu paste.
                                                HeatmapPoint routerCenter = new HeatmapPoint(point.X / stepMap, point.Y / stepMap);

                                                ZoneCurrent.SnapshotCurrent.PasteRouter(routerCopier, routerCenter);

                                                if (m_MapPanelType == MapPanelType.Heatmap)
                                                {
                                                    BuildHeatmap();
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                        }),
                    new Condition(() =>
                    {
                        bool result = !m_IsDisposed;
                        if (result)
                        {
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Layout:
                                    result = PredictiveConfiguration.ProjectManagement.ObjectBuffer is ValueTuple<WallCopier[], List<Dictionary<WallCopier, int>>> tuple && tuple.Item1 is WallCopier[] walls && tuple.Item2 is List<Dictionary<WallCopier, int>> map;
                                    break;
                                case MapPanelType.Snapshot:
                                case MapPanelType.Heatmap:
                                    result = PredictiveConfiguration.ProjectManagement.ObjectBuffer is RouterCopier;
                                    break;
                                default:
                                    result = false;
                                    break;
                            }
                        }

                        return result;
                    })
                );
            }
        }

        /// <summary>
        /// Gets a command to duplicate selected elements.
        /// </summary>
        public ICommand DuplicateRouterCmd
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                    {
                        if (!m_IsDisposed)
                        {
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Layout:
                                    // In Layout, duplicates the selected walls, passing a list
                                    // copied from the selection; the duplicate is skipped while a
                                    // wall is being dragged.
                                    if (ZoneCurrent?.WallsCurrent?.Walls.Count > 0 && !ZoneCurrent.MapViewWallTool.IsDrag)
                                    {
                                        ZoneCurrent.DuplicateWalls(ZoneCurrent.WallsCurrent.Walls.ToList());
                                    }

                                    break;
                                case MapPanelType.Snapshot:
                                case MapPanelType.Heatmap:
                                    // On Snapshot and Heatmap, duplicates the current router at
                                    // the zone's heatmap step and rebuilds when Heatmap is shown.
                                    if (ZoneCurrent?.SnapshotCurrent?.RouterCurrent != null && !ZoneCurrent.MapViewRouterTool.IsDrag && !ZoneCurrent.MapViewVisualizationTool.IsDrag && Root.Default.Features.RouterCreation(true, Prototype.IsSample))
                                    {
                                        ZoneCurrent.SnapshotCurrent.DuplicateRouter(ZoneCurrent.SnapshotCurrent.RouterCurrent.Data, ZoneCurrent.StepHeatmap);

                                        if (m_MapPanelType == MapPanelType.Heatmap)
                                        {
                                            BuildHeatmap();
                                        }
                                    }

                                    break;
                            }
                        }
                    }),
                    new Condition(() =>
                    {
                        bool result = !m_IsDisposed;
                        if (result)
                        {
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.Layout:
                                    result = ZoneCurrent?.WallsCurrent?.Walls?.Count > 0;
                                    break;
                                case MapPanelType.Snapshot:
                                case MapPanelType.Heatmap:
                                    result = ZoneCurrent?.SnapshotCurrent?.RouterCurrent != null;
                                    break;
                                default:
                                    result = false;
                                    break;
                            }
                        }

                        return result;
                    })
                );
            }
        }

        /// <summary>
        /// Gets a command to build the heat map.
        /// </summary>
        public ICommand BuildHeatmapCmd
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                    {
                        if (!m_IsDisposed)
                        {
                            // The command stays enabled whenever a current snapshot exists, so the
                            // router count is checked here instead.
                            if (Prototype?.ZoneCurrent?.SnapshotCurrent != null)
                            {
                                Snapshot snapshot = Prototype.ZoneCurrent.SnapshotCurrent;
                                // With at least one router, the layout flags switch to networks
                                // and the panel moves to Heatmap, whose setter starts the build.
                                // When Heatmap is already shown, the setter sees no change and no
                                // rebuild happens.
                                if (0 < snapshot.Routers.Count)
                                {
                                    ZoneCurrent.MapViewRouterTool.IsRouterCreation = true;

                                    // Set directly in settings; the matching notifications return
                                    // through AppSettings_PropertyChanged.
                                    AppSettings.Default.IsProjectLayoutChecked = false;
                                    AppSettings.Default.IsNetworksLayoutChecked = true;

                                    if (!this.Prototype.IsSample)
                                    {
                                        Root.Default.Analytics.HeatmapView(Prototype.ZoneCurrent.SnapshotCurrent.Routers.Count);
                                    }

                                    MapPanelType = MapPanelType.Heatmap;
                                }
                                else
                                {
                                    // A snapshot with no routers gets an information dialog
                                    // instead of a heatmap.
                                    Root.Default.Router.OpenDgBox(DgBox.GetPredictiveHeatmapsBlockedInfoViewModel());
                                }
                            }
                        }
                    }),
                    new Condition(() => { return !m_IsDisposed && Prototype?.ZoneCurrent?.SnapshotCurrent != null; }));
            }
        }

        /// <summary>
        /// Build heatmap.
        /// </summary>
        private void BuildHeatmap()
        {
            // Entry point for every rebuild; it needs a current zone with a current snapshot. The
            // old visual is removed at once. The previous build is cancelled so it stops at its
            // next token check. Router centers are aligned to the heatmap step, and a new token
            // source is created before the async build starts.
            ZoneCurrent.RemoveVisualizationFromCollection();

            // Cancelling the old source also ends its progress animation task, which checks the
            // same token.
            m_CancelTokenSource?.Cancel();

            // Alignment happens before the build reads the snapshot, so the calculation sees the
            // adjusted router positions.
            ZoneCurrent.SnapshotCurrent.SetRoutersCenterDependingOnStep(ZoneCurrent.StepHeatmap);

            m_CancelTokenSource = new CancellationTokenSource();

            BuildHeatmapAsync(m_CancelTokenSource.Token, ZoneCurrent.SnapshotCurrent.Prototype, ZoneCurrent.StepHeatmap, ZoneCurrent.MaxBoxOptimize, ZoneCurrent.CallSetWallOptimaze);
        }

        /// <summary>
        /// Runs three stages, each reusing snapshot caches when present: point values and weights,
        /// then Delaunay triangulation, then the visual element. Between stages it stops when its
        /// token is cancelled or the current snapshot has changed; that is how a newer BuildHeatmap
        /// call supersedes it. Being async void, it runs synchronously up to its first await, so
        /// the progress flags are already set when BuildHeatmap returns.
        /// </summary>
        private async void BuildHeatmapAsync(CancellationToken token, Snapshot snapshot, float step, float maxBoxOptimize, bool callSetWallOptimaze)
        {
            Zone zone = snapshot.Parent;

            // Progress starts at zero for every run, including runs that only redraw from cached
            // weights.
            m_StepProgressHeatmap = 0;
            this.ProgressBuildHeatmap = 0;

            Dictionary<HeatmapPoint, WgPack> heatmapPointWeights = null;

            this.IsProgressBuildHeatmap = true;

            if (token.IsCancellationRequested || this.ZoneCurrent.SnapshotCurrent.Prototype != snapshot)
            {
                return;
            }

            // Null weights mean the cache was dropped or never built, so values are calculated
            // again.
            if (snapshot.HeatmapPointWeights == null)
            {
                Dictionary<HeatmapPoint, Dictionary<Mac, double>> calcHeatmap;
                // Calculation runs only when some access point is checked; otherwise the cached
                // data points are reused as they are.
                if (snapshot.IsAnyChecked)
                {
                    calcHeatmap = await this.CalculationHeatmapTask(snapshot, step, maxBoxOptimize, callSetWallOptimaze, token);
                    // After the await, the view model may have been disposed, or the zone or
                    // snapshot removed from the project. The result is then discarded and nothing
                    // else in this run happens.
                    if (m_IsDisposed || !this.Prototype.Zones.Contains(zone) || !zone.Snapshots.Contains(snapshot))
                    {
                        return;
                    }
                    else if (calcHeatmap != null && calcHeatmap.Count != 0)
                    {
                        // Merging into existing data points only adds access points missing at
                        // points that are already cached; existing values win, and new points are
                        // not added. The fresh result replaces the cache only when there was none.
                        if (snapshot.HeatmapDataPoints != null)
                        {
                            foreach (var calcHeatPoint in calcHeatmap)
                            {
                                Dictionary<Mac, double> routerPower;
                                if (snapshot.HeatmapDataPoints.TryGetValue(calcHeatPoint.Key, out routerPower))
                                {
                                    foreach (var newPoint in calcHeatPoint.Value)
                                    {
                                        if (!routerPower.ContainsKey(newPoint.Key))
                                        {
                                            routerPower.Add(newPoint.Key, newPoint.Value);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The snapshot now owns the calculated dictionary, and later merges
                            // write into it.
                            snapshot.HeatmapDataPoints = calcHeatmap;
                        }
                    }
                }

                // Weights are always derived from the snapshot's cache, which may include values
                // from earlier runs.
                calcHeatmap = snapshot.HeatmapDataPoints;

                if (calcHeatmap != null)
                {
                    // Weights are cached on the snapshot next to the data points, so later builds
                    // skip this stage until something sets them to null.
                    heatmapPointWeights = snapshot.HeatmapPointWeights = Painter.GetHeatmapPointWeights(snapshot, calcHeatmap);
                }

                // The calculation stage counts as one third of the bar only when it was not
                // cancelled.
                if (!token.IsCancellationRequested)
                {
                    m_StepProgressHeatmap = 1d / 3;
                }
            }
            else
            {
                // Cached weights skip the calculation stage, so m_StepProgressHeatmap stays at 0.
                heatmapPointWeights = snapshot.HeatmapPointWeights;
            }

            // Checked again after the calculation await: a newer build or a snapshot switch stops
            // this run before triangulation.
            if (token.IsCancellationRequested || this.ZoneCurrent.SnapshotCurrent.Prototype != snapshot)
            {
                return;
            }

            ITriangulation triangulation;
            // Triangulation is rebuilt only when none is cached and there are weighted points. A
            // progress task animates the bar meanwhile, and both tasks must finish before the
            // result is used.
            if (snapshot.Triangulation == null && heatmapPointWeights != null && heatmapPointWeights.Count > 0)
            {
                var delaunay = this.DelaunayTriangulationTask(heatmapPointWeights.Keys.ToList(), token);
                var progressDelaunay = this.ProgressDelaunayTriangulationTask(snapshot.HeatmapPointWeights.Count, token);
                await Task.WhenAll(delaunay, progressDelaunay);
                triangulation = await delaunay;
                if (!token.IsCancellationRequested)
                {
                    // After the calculation stage this goes from 1/3 to 2/3; when calculation was
                    // skipped it goes from 0 to 0.5.
                    m_StepProgressHeatmap = m_StepProgressHeatmap != 0 ? m_StepProgressHeatmap + 1d / 3 : 0.5;
                }
            }
            else
            {
                triangulation = snapshot.Triangulation;
            }

            if (token.IsCancellationRequested)
            {
                return;
            }

            // The triangulation is cached on the snapshot so later builds skip this stage until
            // the walls change.
            snapshot.Triangulation = triangulation;

            // Shows the completed stages as a percentage, for example 66.67 after two stages,
            // before the visual stage reports its own progress.
            this.ProgressBuildHeatmap = m_StepProgressHeatmap * 100;

            // Runs on a worker task; a null result means the painting was cancelled.
            var visualization = await BuildHeatmapVisualizationTask(snapshot, triangulation, heatmapPointWeights, token);

            // A debug overlay of triangles is built only in dev mode with the setting on.
            // Otherwise null is assigned below, which clears any earlier overlay.
            MapViewTriangulationElement triangulationElement = Root.Default.IsDev && AppSettings.Default.IsTriangulationVisible ? Painter.GetTriangulationElement(triangulation) : null;

            if (token.IsCancellationRequested || visualization == null)
            {
                return;
            }

            // The snapshot's surface is rebuilt from the same weights and triangulation before the
            // new visual is shown.
            snapshot.RecreateRectangularSurface(heatmapPointWeights, triangulation);

            if (token.IsCancellationRequested || visualization == null)
            {
                return;
            }

            // Any visual present is removed before the new one is added, so the zone holds a
            // single heatmap visual.
            ZoneCurrent.RemoveVisualizationFromCollection();

            // Isoline borders are shown only in dev mode with the setting on, the same rule
            // AppSettings_PropertyChanged applies to existing visuals.
            visualization.IsIsolineBordersVisible = Root.Default.IsDev && AppSettings.Default.IsIsolinesVisible;
            ZoneCurrent.AddVisualizationToCollection(visualization);
            ZoneCurrent.MapViewVisualizationTool.TriangulationElement = triangulationElement;

            // Only a run that was not cancelled fills the bar, hides it, and cancels and clears
            // its own token source; clearing it also stops calculation progress from being
            // forwarded.
            if (!token.IsCancellationRequested)
            {
                if (m_ProgressBuildHeatmap != 100)
                {
                    this.ProgressBuildHeatmap = 100;
                }

                this.IsProgressBuildHeatmap = false;

                m_CancelTokenSource?.Cancel();
                m_CancelTokenSource = null;
            }
        }

        /// <summary>
        /// Starts the signal calculation with Task.Factory.StartNew, passing the arguments through
        /// a state tuple. It returns null when the snapshot is no longer current, when the state
        /// does not match, or when the token was cancelled by the time the lock was taken.
        /// </summary>
        private Task<Dictionary<HeatmapPoint, Dictionary<Mac, double>>> CalculationHeatmapTask(Snapshot snapshot, float step, float maxBoxOptimized, bool callSetWallOptimaze, CancellationToken token)
        {
            return Task.Factory.StartNew(state =>
            {
                if (state is ValueTuple<Snapshot, float, float, bool, CancellationToken> parameters)
                {
                    if (parameters.Item1 is Snapshot snapshot && parameters.Item2 is float currentStep && parameters.Item3 is float maxBoxOptimize && parameters.Item4 is bool callWallOptimaze && parameters.Item5 is CancellationToken cancelToken)
                    {
                        // Compares with the current zone's snapshot from inside the task, so work
                        // for a snapshot that is no longer shown is dropped before the lock is
                        // taken.
                        if (snapshot == this.ZoneCurrent.SnapshotCurrent.Prototype)
                        {
                            try
                            {
                                // Waits here while an earlier build's calculation is still
                                // running.
                                Monitor.Enter(m_HeatmapCalculationLock);
                                return cancelToken.IsCancellationRequested ? (Dictionary<HeatmapPoint, Dictionary<Mac, double>>)null : PredictiveConfiguration.ProjectManagement.CalculationHeatmap(snapshot, currentStep, PredictiveConfiguration.ParametersProvider.WallMaterials, maxBoxOptimize, callWallOptimaze, cancelToken, 3, 4, 1, 2);
                            }
                            finally
                            {
                                Monitor.Exit(m_HeatmapCalculationLock);
                            }
                        }
                    }
                }

                return null;
            }, new ValueTuple<Snapshot, float, float, bool, CancellationToken>(snapshot, step, maxBoxOptimized, callSetWallOptimaze, token));
        }

        /// <summary>
        /// Triangulates the weighted points in a StartNew task and hands the token to Painter. It
        /// returns null only when the state tuple does not match.
        /// </summary>
        private Task<ITriangulation> DelaunayTriangulationTask(List<HeatmapPoint> points, CancellationToken token)
        {
            ITriangulation doTask(object state)
            {
                if (state is ValueTuple<List<HeatmapPoint>, CancellationToken> parameters)
                {
                    if (parameters.Item1 is List<HeatmapPoint> points && parameters.Item2 is CancellationToken cancelToken)
                    {
                        return Painter.GetDelaunayTriangulation(points, cancelToken);
                    }
                }

                return null;
            }

            return Task.Factory.StartNew(doTask, new ValueTuple<List<HeatmapPoint>, CancellationToken>(points, token));
        }

        /// <summary>
        /// Moves the progress bar in steps of 0.1 while triangulation runs. It stops on
        /// cancellation, after totalStep steps, or when the next step would pass the end value.
        /// </summary>
        private Task ProgressDelaunayTriangulationTask(int countPoints, CancellationToken token)
        {
            return Task.Factory.StartNew((state) =>
            {
                if (state is ValueTuple<int, CancellationToken> parameters)
                {
                    if (parameters.Item1 is int cp && parameters.Item2 is CancellationToken cancelToken)
                    {
                        double step = 0.1;

                        double end;
                        int totalStep;
                        if (m_StepProgressHeatmap != 0)
                        {
                            // With the bar at 1/3, the end is 66.67 and there are 333 steps;
                            // starting from 0, the fallback below aims at 50 over 500 steps.
                            end = m_StepProgressHeatmap * 100 * 2;
                            totalStep = (int)(m_StepProgressHeatmap * 100 / step);
                        }
                        else
                        {
                            end = 50;
                            totalStep = (int)(50 / step);
                        }

                        // Each step sleeps cp squared / 1600 / totalStep milliseconds: 400 points
                        // over 333 steps give about 0.3 ms, and 2000 points give about 7.5 ms.
                        TimeSpan sleepTime = TimeSpan.FromMilliseconds(Math.Pow(cp, 2) / 1600 / totalStep);

                        // Reads the shared progress value on every step, so updates made by other
                        // code also move the stopping point.
                        for (int i = 0; !cancelToken.IsCancellationRequested && i < totalStep && this.m_ProgressBuildHeatmap + step < end; i++)
                        {
                            this.ProgressBuildHeatmap += step;
                            Thread.Sleep(sleepTime);
                        }
                    }
                }
            }, new ValueTuple<int, CancellationToken>(countPoints, token));
        }

        /// <summary>
        /// Builds the visual element in a StartNew task under m_HeatmapVisualLock, using the
        /// visualization type read from settings when the task runs. An OperationCanceledException,
        /// from the token check or from painting, is caught and gives null, which the caller treats
        /// as cancelled.
        /// </summary>
        private Task<MapViewVisualizationElement> BuildHeatmapVisualizationTask(Snapshot snapshot, ITriangulation triangulation, Dictionary<HeatmapPoint, WgPack> heatmapPointWeights, CancellationToken token)
        {
            return Task.Factory.StartNew((state) =>
            {
                MapViewVisualizationElement visualization = null;

                if (state is ValueTuple<Snapshot, ITriangulation, Dictionary<HeatmapPoint, WgPack>> parameters)
                {
                    Snapshot s = parameters.Item1;
                    ITriangulation t = parameters.Item2;
                    Dictionary<HeatmapPoint, WgPack> w = parameters.Item3;

                    try
                    {
                        Monitor.Enter(m_HeatmapVisualLock);
                        // A build cancelled while it waited for the lock stops here without
                        // painting.
                        token.ThrowIfCancellationRequested();
                        visualization = Painter.GetVisualizationElement(s, t, w, AppSettings.Default.PredictiveVisualizationTypeCurrent, null, new Progress(UpdateProgressBuildHeatmapVisualization, token));
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    finally
                    {
                        Monitor.Exit(m_HeatmapVisualLock);
                    }
                }

                return visualization;
            }, new ValueTuple<Snapshot, ITriangulation, Dictionary<HeatmapPoint, WgPack>>(snapshot, triangulation, heatmapPointWeights));
        }

        /// <summary>
        /// Maps the painter's 0 to 100 percentage onto the part of the bar left by earlier stages.
        /// With 2/3 done, 50 percent reads as 66.67 + 33.33 × 0.5 ≈ 83.3; with nothing done, the
        /// percentage passes through unchanged.
        /// </summary>
        private void UpdateProgressBuildHeatmapVisualization(object sender, ProgressEventArgs args)
        {
            this.ProgressBuildHeatmap = m_StepProgressHeatmap * 100 + (1 - m_StepProgressHeatmap) * args.Percentage;
        }

        /// <summary>
        /// Bound to the progress bar and written by the build stages, the progress task and the
        /// project management progress event.
        /// </summary>
        public double ProgressBuildHeatmap
        {
            get => m_ProgressBuildHeatmap;
            set
            {
                if (m_ProgressBuildHeatmap != value)
                {
                    // Values above 100 are clamped. The comparison uses the unclamped value, so
                    // assigning 120 while at 100 still raises the event; negative values are
                    // stored as given.
                    m_ProgressBuildHeatmap = value > 100 ? 100 : value;
                    RaisePropertyChangedEvent(nameof(this.ProgressBuildHeatmap));
                }
            }
        }

        public bool IsProgressBuildHeatmap
        {
            get => m_IsProgressBuildHeatmap;
            set
            {
                if (m_IsProgressBuildHeatmap != value)
                {
                    m_IsProgressBuildHeatmap = value;

                    // Hiding the bar resets the value to zero, so the next build starts from an
                    // empty bar.
                    if (!value)
                    {
                        this.ProgressBuildHeatmap = 0;
                    }

                    RaisePropertyChangedEvent(nameof(this.IsProgressBuildHeatmap));
                }
            }
        }

        /// <summary>
        /// Gets the command to create a zone.
        /// </summary>
        public ICommand CreateZoneCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                    {
                        if (!m_IsDisposed)
                        {
                            // Raises AddNewZone when there is no current zone, or when the current
                            // zone's cutting view model returns true from InterruptIfEnabled; a
                            // false return adds no zone.
                            if (ZoneCurrent == null || ZoneCurrent.CuttingViewModel.InterruptIfEnabled())
                            {
                                OnAddNewZone(EventArgs.Empty);
                            }
                        }
                    }),
                    new Condition(() => { return !m_IsDisposed; }));
            }
        }

        /// <summary>
        /// Gets the command to open a window with project details.
        /// </summary>
        public ICommand OpenProjectDetailsCommand
        {
            get
            {
                // The ZoneViewModel parameter is ignored; the details window opens on the Info tab
                // for the whole project.
                return Cmd.Create<ZoneViewModel>(
                    new Operation<ZoneViewModel>((a) =>
                    {
                        if (!m_IsDisposed)
                        {
                            PredictiveProjectDetailsHelper.OpenWindowFor(
                                this.Prototype,
                                ProjectDetailsTabType.Info,
                                null);
                        }
                    }),
                    new Condition<ZoneViewModel>((a) => { return !m_IsDisposed; }));
            }
        }

        /// <summary>
        /// Gets the command to manage zones.
        /// </summary>
        public ICommand ManageZonesCommand
        {
            get
            {
                return Cmd.Create(
                    new Operation(() =>
                    {
                        if (!m_IsDisposed)
                        {
                            // Opens the Zones tab with the current zone's name, so
                            // Prototype.ZoneCurrent must be set.
                            PredictiveProjectDetailsHelper.OpenWindowFor(
                                this.Prototype,
                                ProjectDetailsTabType.Zones,
                                Prototype.ZoneCurrent.Name);
                        }
                    }),
                    new Condition(() => { return !m_IsDisposed; }));
            }
        }

        /// <summary>
        /// Gets or sets a map panel type.
        /// </summary>
        public MapPanelType MapPanelType
        {
            get => m_MapPanelType;
            set
            {
                // Assigning the value already held does nothing.
                if (m_MapPanelType != value)
                {
                    // With no current zone the field keeps its old value, so the panel cannot
                    // change before a zone exists.
                    if (ZoneCurrent != null)
                    {
                        // First the panel being left is undone. Layout drops its unsaved-change
                        // flag and, when a drawing mode is active, returns to Move mode and
                        // recomputes the wall corners. Heatmap removes its visual, cancels the
                        // build and hides progress, except when moving into CuttingHeatmap, which
                        // keeps the visual.
                        switch (m_MapPanelType)
                        {
                            case MapPanelType.Layout:
                                ZoneCurrent.WallsCurrent.HasChanges = false;

                                if (ZoneCurrent.MapViewWallTool.WallToolModeType != MapViewWallToolModeType.Move)
                                {
                                    ZoneCurrent.MapViewWallToolModeType = MapViewWallToolModeType.Move;
                                    MapViewWallJoints.SetWallsCorners(ZoneCurrent.MapViewWallTool.Elements.ToList(), ZoneCurrent.MapViewWallTool.Joints.WallJoints);
                                }
                                break;
                            case MapPanelType.Heatmap:
                                // Moving into CuttingHeatmap skips this teardown, so the visual
                                // and any running build are kept.
                                if (value != MapPanelType.CuttingHeatmap)
                                {
                                    ZoneCurrent.RemoveVisualizationFromCollection();
                                    m_CancelTokenSource?.Cancel();
                                    IsProgressBuildHeatmap = false;
                                }
                                break;
                        }

                        switch (value)
                        {
                            case MapPanelType.Layout:
                                // Records where Layout was entered from, so that
                                // ContinueDrawWallCmd can return there.
                                m_OldMapPanelType = m_MapPanelType;
                                ZoneCurrent.MapViewWallToolModeType = MapViewWallToolModeType.Move;
                                break;
                            case MapPanelType.Snapshot:
                                // Entering Snapshot ends calibration and marks the zone as no
                                // longer newly created; ContinueDrawWallCmd and IsCreatedProject
                                // read that flag.
                                ZoneCurrent.IsAvailableCalibrating = false;
                                ZoneCurrent.IsCreatedZone = false;
                                break;
                            case MapPanelType.Heatmap:
                                // Coming back from CuttingHeatmap keeps the visual that was never
                                // removed; any other entry into Heatmap rebuilds. BuildHeatmap
                                // runs while the field still holds the old panel.
                                if (m_MapPanelType != MapPanelType.CuttingHeatmap)
                                {
                                    BuildHeatmap();
                                }
                                break;
                        }

                        // The field changes only after the enter step; the dependent properties
                        // and the hint are refreshed afterwards.
                        m_MapPanelType = value;
                        RaisePropertyChangedEvent(nameof(this.MapPanelType));
                        RaisePropertyChangedEvent(nameof(this.IsOpenZonesAndSnapshotsExplorer));
                        RaisePropertyChangedEvent(nameof(this.IsAddRouterItemMenuVisible));
                        RaisePropertyChangedEvent(nameof(this.IsAddRouterButtonVisible));

                        UpdateHintParameters();
                    }
                }
            }
        }

        public MapPanelType OldMapPanelType
        {
            get => m_OldMapPanelType;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the zone and snapshot explorer panel is visible.
        /// </summary>
        public bool IsOpenZonesAndSnapshotsExplorer
        {
            get
            {
                // Layout always hides the explorer, whatever the setting; the other panels follow
                // IsSidePanelVisible.
                switch (m_MapPanelType)
                {
                    case MapPanelType.Layout:
                        return false;
                    case MapPanelType.Snapshot:
                    case MapPanelType.Heatmap:
                    case MapPanelType.CuttingHeatmap:
                        return AppSettings.Default.IsSidePanelVisible;
                    default:
                        return false;
                }
            }
            // Only writes the setting; the notification comes back through
            // AppSettings_PropertyChanged.
            set => AppSettings.Default.IsSidePanelVisible = value;
        }

        /// <summary>
        /// Holds a version value set by other code; Dispose resets it to null.
        /// </summary>
        public Version WallMaterialInfoSkipped { get; set; }

        /// <summary>
        /// Gets a value indicating whether a project has no zones yet.
        /// </summary>
        public bool IsFirstZone
            => Prototype.Zones.Count == 0;

        /// <summary>
        /// Gets a value indicating whether project is created.
        /// </summary>
        public bool IsCreatedProject
            => Prototype.Zones.Count == 0
                ? true
                : Prototype.Zones.Count == 1
                    ? (ZoneCurrent?.IsCreatedZone ?? false)
                    : false;

        /// <summary>
        /// The hint key is updated by UpdateHintParameters on panel changes, visualization type
        /// changes and selection changes.
        /// </summary>
        public AppHintsViewModel Hints => m_Hints;

        /// <summary>
        /// Wraps each model zone in order and selects the wrapper of the model's current zone,
        /// falling back to the first; with no zones, ZoneCurrent stays null. The layout flags start
        /// from the current snapshot: networks layout when any access point is checked, project
        /// layout otherwise.
        /// </summary>
        public ProjectViewModel(Project prototype)
            : base(prototype)
        {
            m_IsDisposed = false;

            m_IsProgressBuildHeatmap = false;
            m_ProgressBuildHeatmap = 0;

            m_CancelTokenSource = null;

            m_HeatmapCalculationLock = new object();
            m_HeatmapVisualLock = new object();

            m_MapPanelType = default(MapPanelType);
            // The panel starts at the enum's default value, and the recorded panel starts at
            // Snapshot. A return from Layout that had no earlier panel therefore lands on
            // Snapshot.
            m_OldMapPanelType = MapPanelType.Snapshot;

            m_VisualizationParameters = new PredictiveVisualizationParameters();

            m_AccessPointListViewModel = new PredictiveAccessPointListViewModel();

            m_Hints = new AppHintsViewModel();

            m_ChangingSettingsHeatmapCancelTokenSource = null;

            m_PopupHeatmapPosition = new PopupViewModel();
            m_PopupHeatmapAccessPoints = new PopupViewModel();

            m_LastPredictiveRouterSettingsType = PredictiveRouterSettingsType.AccessPoint;

            m_Zones = new ObservableCollection<ZoneViewModel>();

            ZoneViewModel t;
            // The wrapper matching the model's current zone is made current as soon as it is
            // created.
            foreach (Zone o in Prototype.Zones)
            {
                t = new ZoneViewModel(this, o);
                m_Zones.Add(t);
                if (Prototype.ZoneCurrent == o)
                {
                    ZoneCurrent = t;
                }

                t.PropertyChanged += ZoneViewModel_PropertyChanged;
            }

            // Used when the model's current zone had no match among the wrappers.
            if (m_Zones.Count > 0 && ZoneCurrent == null)
            {
                ZoneCurrent = m_Zones[0];
            }

            // The two flags are set directly, so they are exclusive from the start.
            AppSettings.Default.IsNetworksLayoutChecked = ZoneCurrent?.SnapshotCurrent?.Prototype.IsAnyChecked ?? false;

            AppSettings.Default.IsProjectLayoutChecked = !AppSettings.Default.IsNetworksLayoutChecked;

            // These subscriptions attach this instance to longer-lived objects: the shared project
            // management, the settings object and the project model. They stay attached until
            // Dispose removes them.
            PredictiveConfiguration.ProjectManagement.ProgressChanged += this.ProjectManagement_ProgressChanged;

            m_AccessPointListViewModel.SelectionChanged += AccessPointListViewModel_SelectionChanged;

            AppSettings.Default.PropertyChanged += this.AppSettings_PropertyChanged;

            Prototype.PropertyChanged += this.Data_PropertyChanged;

            Prototype.Zones.Changed += this.Zones_Changed;
            m_Zones.CollectionChanged += this.UiZones_CollectionChanged;
            UpdateHintParameters();
        }

        /// <summary>
        /// Teardown runs only on the first call; base.Dispose is called on every call.
        /// </summary>
        public override void Dispose()
        {
            if (!m_IsDisposed)
            {
                PredictiveConfiguration.ProjectManagement.ProgressChanged -= this.ProjectManagement_ProgressChanged;

                // Both pending builds are cancelled so that their async continuations stop at
                // their next token check.
                m_CancelTokenSource?.Cancel();
                m_CancelTokenSource?.Dispose();
                m_CancelTokenSource = null;

                m_ChangingSettingsHeatmapCancelTokenSource?.Cancel();
                m_ChangingSettingsHeatmapCancelTokenSource?.Dispose();
                m_ChangingSettingsHeatmapCancelTokenSource = null;

                // The popup getters throw after disposal anyway, so the references are simply
                // dropped.
                m_PopupHeatmapPosition = null;
                m_PopupHeatmapAccessPoints = null;

                if (m_AccessPointListViewModel != null)
                {
                    m_AccessPointListViewModel.SelectionChanged -= AccessPointListViewModel_SelectionChanged;
                    m_AccessPointListViewModel.Dispose();
                    m_AccessPointListViewModel = null;
                }

                AppSettings.Default.PropertyChanged -= this.AppSettings_PropertyChanged;

                // Detaches the current zone's tool handlers that were attached in
                // ChangingZoneCurrentPostscript.
                if (ZoneCurrent != null)
                {
                    ZoneCurrent.MapViewWallTool.OpenContextMenu -= this.MapViewWallTool_OpenContextMenu;
                    ZoneCurrent.MapViewRouterTool.OpenContextMenu -= this.MapViewRouterTool_OpenContextMenu;
                    ZoneCurrent.MapViewVisualizationTool.OriginPositionChanged -= this.MapViewTool_OriginPositionChanged;
                    ZoneCurrent.MapViewVisualizationTool.OpenPopup -= this.MapViewVisualizationTool_OpenPopup;
                    ZoneCurrent.MapViewVisualizationTool.SelectedRouterChanged -= this.MapViewVisualizationTool_SelectedRouterChanged;
                    ZoneCurrent.MapViewVisualizationTool.MoveRouterCompleted -= this.MapViewVisualizationTool_MoveRouterCompleted;
                    ZoneCurrent.MapViewVisualizationTool.OpenContextMenu -= this.MapViewVisualizationTool_OpenContextMenu;
                }

                foreach (ZoneViewModel zoneViewModel in m_Zones)
                {
                    zoneViewModel.PropertyChanged -= this.ZoneViewModel_PropertyChanged;
                    zoneViewModel.Dispose();
                }

                // The wall materials and vendors of the shared parameters provider are disposed
                // and emptied too, so every other reader of that provider sees them empty
                // afterwards.
                foreach (var wm in PredictiveConfiguration.ParametersProvider.WallMaterials)
                {
                    wm.Value.Dispose();
                }

                PredictiveConfiguration.ParametersProvider.WallMaterials.Clear();

                foreach (var v in PredictiveConfiguration.ParametersProvider.Vendors)
                {
                    v.Dispose();
                }

                PredictiveConfiguration.ParametersProvider.Vendors.Clear();

                m_Zones.Clear();

                Prototype.PropertyChanged -= this.Data_PropertyChanged;

                Prototype.Zones.Changed -= this.Zones_Changed;

                m_VisualizationParameters?.Dispose();
                m_VisualizationParameters = null;

                this.WallMaterialInfoSkipped = null;
                m_IsDisposed = true;
            }

            // Called outside the guard, so a second Dispose still reaches the base.
            base.Dispose();
        }

        /// <summary>
        /// Detaches this view model from a zone's tools and cutting events, removes the zone's
        /// visual and cancels the running build. The handlers match those attached in
        /// ChangingZoneCurrentPostscript, so after a zone switch each handler is attached to one
        /// zone only.
        /// </summary>
        public override void ChangingZoneCurrentPreamble(ZoneBaseViewModel instance)
        {
            if (instance is ZoneViewModel zone)
            {
                zone.RemoveVisualizationFromCollection();
                zone.MapViewWallTool.OpenContextMenu -= this.MapViewWallTool_OpenContextMenu;
                zone.MapViewRouterTool.OpenContextMenu -= this.MapViewRouterTool_OpenContextMenu;
                zone.MapViewVisualizationTool.OriginPositionChanged -= this.MapViewTool_OriginPositionChanged;
                zone.MapViewVisualizationTool.OpenPopup -= this.MapViewVisualizationTool_OpenPopup;
                zone.MapViewVisualizationTool.SelectedRouterChanged -= this.MapViewVisualizationTool_SelectedRouterChanged;
                zone.MapViewVisualizationTool.MoveRouterCompleted -= this.MapViewVisualizationTool_MoveRouterCompleted;
                zone.MapViewVisualizationTool.OpenContextMenu -= this.MapViewVisualizationTool_OpenContextMenu;
                zone.CuttingViewModel.Applied -= this.CuttingViewModel_Applied;
                zone.CuttingViewModel.Cancelled -= this.CuttingViewModel_Cancelled;
            }

            // Cancelled even when the instance is not a ZoneViewModel.
            m_CancelTokenSource?.Cancel();
        }

        /// <summary>
        /// Attaches to the given zone's tools and cutting events and points the access point list
        /// at the project's current snapshot.
        /// </summary>
        public override void ChangingZoneCurrentPostscript(ZoneBaseViewModel instance)
        {
            if (instance is ZoneViewModel zone)
            {
                zone.MapViewWallTool.OpenContextMenu += this.MapViewWallTool_OpenContextMenu;
                zone.MapViewRouterTool.OpenContextMenu += this.MapViewRouterTool_OpenContextMenu;
                zone.MapViewVisualizationTool.OriginPositionChanged += this.MapViewTool_OriginPositionChanged;
                zone.MapViewVisualizationTool.OpenPopup += this.MapViewVisualizationTool_OpenPopup;
                zone.MapViewVisualizationTool.SelectedRouterChanged += this.MapViewVisualizationTool_SelectedRouterChanged;
                zone.MapViewVisualizationTool.MoveRouterCompleted += this.MapViewVisualizationTool_MoveRouterCompleted;
                zone.MapViewVisualizationTool.OpenContextMenu += this.MapViewVisualizationTool_OpenContextMenu;
                zone.CuttingViewModel.Applied += this.CuttingViewModel_Applied;
                zone.CuttingViewModel.Cancelled += this.CuttingViewModel_Cancelled;

                // The access point list keeps its previous snapshot when the zone has none.
                if (zone.SnapshotCurrent != null)
                {
                    m_AccessPointListViewModel.Snapshot = Prototype.ZoneCurrent.SnapshotCurrent;
                }
            }

            // Reads ZoneCurrent, which must be non-null here. For a zone that is not newly created
            // and is shown on Snapshot or Heatmap, the panel follows the new snapshot: with
            // routers, Snapshot moves to Heatmap (the setter builds) and Heatmap rebuilds; without
            // routers, Heatmap falls back to Snapshot. A newly created zone keeps its panel.
            if (!ZoneCurrent.IsCreatedZone)
            {
                if (MapPanelType == MapPanelType.Heatmap || MapPanelType == MapPanelType.Snapshot)
                {
                    if (Prototype.ZoneCurrent?.SnapshotCurrent?.Routers.Count > 0)
                    {
                        if (MapPanelType == MapPanelType.Snapshot)
                        {
                            this.MapPanelType = MapPanelType.Heatmap;
                        }
                        else
                        {
                            BuildHeatmap();
                        }
                    }
                    else
                    {
                        if (MapPanelType == MapPanelType.Heatmap)
                        {
                            this.IsProgressBuildHeatmap = false;
                            this.MapPanelType = MapPanelType.Snapshot;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the map context menu closes, the wall tool is told to refresh its hovered element;
        /// ZoneCurrent must exist at that point.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            if (args.PropertyName == nameof(this.IsMapViewContextMenuVisible) && !this.IsMapViewContextMenuVisible)
            {
                ZoneCurrent.MapViewWallTool.IsUpdatedHoveredElement = true;
            }
        }

        /// <summary>
        /// Follows changes of the current zone made on the model. A zone with no wrapper yet is
        /// ignored; Zones_Changed sets ZoneCurrent itself when it adds that wrapper.
        /// </summary>
        private void Data_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (sender is Project project)
            {
                if (args.PropertyName == nameof(project.ZoneCurrent))
                {
                    if (m_Zones.Any(o => o.Prototype == project.ZoneCurrent))
                    {
                        ZoneCurrent = m_Zones.FirstOrDefault(o => o.Prototype == project.ZoneCurrent);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the wrappers in step with the model. Only the first element of each change is
        /// handled, so a change that adds or removes several zones at once updates one wrapper.
        /// </summary>
        private void Zones_Changed(object sender, NotifyingCollectionChangedEventArgs<int, ZoneBase> args)
        {
            if (sender is NotifyingList<ZoneBase, ProjectBase>)
            {
                ZoneViewModel viewModel;
                switch (args.Type)
                {
                    case NotifyingCollectionChangeType.Add:
                        // A zone that already has a wrapper is skipped, so a repeated notification
                        // does not create a duplicate.
                        if (!m_Zones.Any(o => o.Prototype == args.NewElements[0].Element))
                        {
                            // An open cutting session on the current zone is applied first, when
                            // it can be.
                            if (m_MapPanelType == MapPanelType.CuttingHeatmap)
                            {
                                if (ZoneCurrent.CuttingViewModel.ApplyCommand.CanExecute(null))
                                {
                                    ZoneCurrent.CuttingViewModel.ApplyCommand.Execute(null);
                                }
                            }

                            // Adding or removing a zone stamps the project as changed with the
                            // current UTC time.
                            Prototype.MarkAsChanged(DateTime.UtcNow);

                            viewModel = new ZoneViewModel(this, args.NewElements[0].Element as Zone);
                            viewModel.PropertyChanged += this.ZoneViewModel_PropertyChanged;

                            // Inserted at the model's index, clamped to the end: index 5 with
                            // three wrappers appends at position 3.
                            m_Zones.Insert(Math.Min(args.NewElements[0].Index, m_Zones.Count), viewModel);
                            if (args.NewElements[0].Element == Prototype.ZoneCurrent)
                            {
                                ZoneCurrent = viewModel;
                            }

                            RaisePropertyChangedEvent(nameof(IsCreatedProject));
                            RaisePropertyChangedEvent(nameof(ZoneSelectorItems));
                        }

                        break;
                    case NotifyingCollectionChangeType.Remove:
                        // Handled only when a wrapper exists for the removed zone.
                        if (m_Zones.Any(o => o.Prototype == args.OldElements[0].Element))
                        {
                            Prototype.MarkAsChanged(DateTime.UtcNow);

                            viewModel = m_Zones.FirstOrDefault(o => o.Prototype == args.OldElements[0].Element);
                            viewModel.PropertyChanged -= this.ZoneViewModel_PropertyChanged;
                            m_Zones.Remove(viewModel);
                            // If the removed wrapper was current and others remain, the first one
                            // becomes current. Removing the last zone leaves ZoneCurrent
                            // unchanged.
                            if (m_Zones.Count > 0 && ZoneCurrent == viewModel)
                            {
                                ZoneCurrent = m_Zones[0];
                            }

                            RaisePropertyChangedEvent(nameof(this.ZoneSelectorItems));
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Only Move is copied back to the model, which lets the UI reorder zones. Adds and removes
        /// reach this collection from the model through Zones_Changed instead.
        /// </summary>
        private void UiZones_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (sender is ObservableCollection<ZoneViewModel>)
            {
                if (args.Action == NotifyCollectionChangedAction.Move)
                {
                    Prototype.Zones.Move(args.OldStartingIndex, args.NewStartingIndex);
                    Prototype.MarkAsChanged(DateTime.UtcNow);
                    RaisePropertyChangedEvent(nameof(this.ZoneSelectorItems));
                }
            }
        }

        /// <summary>
        /// Captures what the Layout context menu acts on, and needs a current snapshot for its
        /// navigator. With nothing hovered, the element is the raw origin Point, which paste
        /// commands use; otherwise it is a tuple of the hovered walls and a joint type.
        /// </summary>
        private void MapViewWallTool_OpenContextMenu(object sender, EventArgs args)
        {
            if (sender is MapViewWallTool tool)
            {
                if (tool != null)
                {
                    if (tool.OriginPosition.HasValue)
                    {
                        if (ZoneCurrent?.SnapshotCurrent != null)
                        {
                            base.MapViewContextMenuPosition = ZoneCurrent.SnapshotCurrent.ZoomSelectorViewModel.Navigator.GetTargetCoords(tool.OriginPosition.Value);

                            // An empty or missing hover list means the menu opened on empty space.
                            if (tool.HoveredWallElements == null || tool.HoveredWallElements.Count == 0)
                            {
                                base.MapViewContextMenuElement = tool.OriginPosition;
                            }
                            else
                            {
                                var type = JointType.None;

                                // Start or End is chosen only for a single wall whose end contains
                                // the click point after navigator conversion. Several walls, or a
                                // click on a wall's body, give None.
                                if (tool.HoveredWallElements.Count == 1)
                                {
                                    var element = tool.HoveredWallElements.FirstOrDefault();

                                    var point = ZoneCurrent.SnapshotCurrent.ZoomSelectorViewModel.Navigator.GetTargetCoords(tool.OriginPosition.Value);

                                    if (element.ContainsStartPoint(point))
                                    {
                                        type = JointType.Start;
                                    }
                                    else if (element.ContainsEndPoint(point))
                                    {
                                        type = JointType.End;
                                    }
                                }

                                base.MapViewContextMenuElement = (tool.HoveredWallElements, type);
                            }

                            // The menu opens only after its position and element are set, and the
                            // two derived properties are raised so the menu items refresh.
                            base.IsMapViewContextMenuVisible = true;
                            RaisePropertyChangedEvent(nameof(this.IsHoveredMapViewElement));
                            RaisePropertyChangedEvent(nameof(this.IsUnjoinOnlyOnePointWallElement));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same capture for Snapshot: a hovered router element or the click Point, boxed as object
        /// so that either one passes the pattern checks in the commands.
        /// </summary>
        private void MapViewRouterTool_OpenContextMenu(object sender, EventArgs args)
        {
            if (sender is MapViewRouterTool tool)
            {
                if (tool != null)
                {
                    if (tool.OriginPosition.HasValue)
                    {
                        if (ZoneCurrent?.SnapshotCurrent?.ZoomSelectorViewModel?.Navigator != null)
                        {
                            base.MapViewContextMenuPosition = ZoneCurrent.SnapshotCurrent.ZoomSelectorViewModel.Navigator.GetTargetCoords(tool.OriginPosition.Value);
                            // A Point here enables AddedNewRouterMenuCommand and PasteMenuCommand;
                            // a router element enables the copy, duplicate, remove and settings
                            // items.
                            base.MapViewContextMenuElement = (tool.HoveredRouterElement != null) ? tool.HoveredRouterElement : (object)tool.OriginPosition.Value;
                            base.IsMapViewContextMenuVisible = true;
                            RaisePropertyChangedEvent(nameof(this.IsHoveredMapViewElement));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Heatmap variant of the same capture. Unlike the router handler it does not test for a
        /// navigator, so it needs a current snapshot.
        /// </summary>
        private void MapViewVisualizationTool_OpenContextMenu(object sender, EventArgs args)
        {
            if (sender is MapViewVisualizationTool tool)
            {
                if (tool != null)
                {
                    if (tool.OriginPosition.HasValue)
                    {
                        base.MapViewContextMenuElement = (tool.HoveredRouterElement != null) ? tool.HoveredRouterElement : (object)tool.OriginPosition.Value;
                        base.MapViewContextMenuPosition = ZoneCurrent.SnapshotCurrent.ZoomSelectorViewModel.Navigator.GetTargetCoords(tool.OriginPosition.Value);
                        base.IsMapViewContextMenuVisible = true;
                        RaisePropertyChangedEvent(nameof(this.IsHoveredMapViewElement));
                    }
                }
            }
        }

        /// <summary>
        /// A change in access point selection rebuilds the heatmap and refreshes the hint on
        /// Heatmap and CuttingHeatmap; with no routers left, the panel falls back to Snapshot. On
        /// the other panels nothing happens.
        /// </summary>
        private void AccessPointListViewModel_SelectionChanged(object sender, EventArgs args)
        {
            if (sender is PredictiveAccessPointListViewModel)
            {
                if (m_MapPanelType == MapPanelType.Heatmap || m_MapPanelType == MapPanelType.CuttingHeatmap)
                {
                    if (ZoneCurrent.SnapshotCurrent.Routers.Count > 0)
                    {
                        this.BuildHeatmap();

                        UpdateHintParameters();
                    }
                    else
                    {
                        this.MapPanelType = MapPanelType.Snapshot;
                    }
                }
            }
        }

        /// <summary>
        /// Ending a cutting session, applied or cancelled, returns to Heatmap. Because the panel is
        /// coming from CuttingHeatmap, the setter keeps the current visual instead of rebuilding.
        /// </summary>
        private void CuttingViewModel_Applied(object sender, EventArgs args)
        {
            this.MapPanelType = MapPanelType.Heatmap;
        }

        private void CuttingViewModel_Cancelled(object sender, EventArgs args)
        {
            this.MapPanelType = MapPanelType.Heatmap;
        }

        /// <summary>
        /// On a click, the routers whose markers hit the point supply their checked bands for the
        /// access point popup.
        /// </summary>
        private void MapViewVisualizationTool_OpenPopup(object sender, EventArgs args)
        {
            if (sender is MapViewVisualizationTool tool)
            {
                if (tool != null)
                {
                    if (tool.OriginPosition.HasValue)
                    {
                        List<RouterBandViewModel> aps = new List<RouterBandViewModel>();

                        Point point = ZoneCurrent.SnapshotCurrent.Bundle.Navigator.GetTargetCoords(tool.OriginPosition.Value);

                        // HitTest runs on coordinates converted by the snapshot bundle's
                        // navigator, and the popup is placed at the same point.
                        foreach (MapViewRouterElement element in ZoneCurrent.MapViewVisualizationTool.MarkersElement.HitTest(point))
                        {
                            if (ZoneCurrent.SnapshotCurrent.TryGetValueRouterViewModel(element, out RouterViewModel actvm))
                            {
                                foreach (RouterBandViewModel apvm in actvm.Bands)
                                {
                                    if (apvm.IsChecked)
                                    {
                                        aps.Add(apvm);
                                    }
                                }
                            }
                        }

                        // When no marker was hit, the position popup opens instead, but only when
                        // a heatmap visual is on the tool.
                        if (aps.Count > 0)
                        {
                            m_PopupHeatmapAccessPoints.ContentViewModel = new PredictiveAccessPointPopupViewModel(aps);
                            m_PopupHeatmapAccessPoints.Location = point;
                            m_PopupHeatmapAccessPoints.IsOpen = true;
                        }
                        else
                        {
                            if (tool.OriginPosition.HasValue)
                            {
                                if (tool.Elements.Any(el => el is MapViewVisualizationElement))
                                {
                                    this.OpenPopupHeatmapPosition(tool, AppSettings.Default.PredictiveVisualizationTypeCurrent);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists the value of the current visualization's parameter at the clicked point for every
        /// checked band of every router. Nothing opens when no access point is checked or the point
        /// has no weight data.
        /// </summary>
        private void OpenPopupHeatmapPosition(MapViewVisualizationTool tool, VisualizationType type)
        {
            Snapshot snapshot = this.Prototype.ZoneCurrent.SnapshotCurrent;
            HeatmapPoint point = new HeatmapPoint(tool.OriginPosition.Value.X, tool.OriginPosition.Value.Y);

            // The weight lookup uses the raw origin position as a heatmap point.
            if (snapshot.IsAnyChecked && snapshot.TryGetWeightDescriptionForPoint(point, out WgPack weight))
            {
                AccessPointParameterType parameter = type.GetParameterType();

                double order;
                string value;
                PopupHeatmapPositionElementViewModel element;
                List<PopupHeatmapPositionElementViewModel> aps = new List<PopupHeatmapPositionElementViewModel>();

                // Lower bound set in settings for this visualization type; values under it are
                // greyed out below.
                double boundaryValue = type.GetAppSettingsMinValueFor();

                foreach (Router router in snapshot.Routers)
                {
                    foreach (RouterBand ap in router.Bands)
                    {
                        if (ap.IsChecked)
                        {
                            if (weight[ap.Bssid].TryGetParameterValue(parameter, out double values))
                            {
                                // The text shown is the band and channel for FlexBand, the mode
                                // for FlexPhy, and the formatted parameter value otherwise.
                                switch (type)
                                {
                                    case VisualizationType.FlexBand:
                                       value = $"{ap.Type.Format(Doc.App_GHz)}{" ("}{ap.ChannelStruct.GetChannelFormatted()}{")"}";
                                        break;
                                    case VisualizationType.FlexPhy:
                                        value = ap.Mode;
                                        break;
                                    default:
                                        value = AccessPointParameters.GetFormattedParameterValue(parameter, values, true);
                                        break;
                                }

                                // The sort key is the band type for FlexBand, a constant for
                                // FlexPhy, and the parameter value otherwise.
                                switch (type)
                                {
                                    case VisualizationType.FlexBand:
                                        order = (int)ap.Type;
                                        break;
                                    case VisualizationType.FlexPhy:
                                        order = 1;
                                        break;
                                    default:
                                        order = values;
                                        break;
                                }

                                element = new PopupHeatmapPositionElementViewModel();
                                element.Name = ap.Ssid;
                                element.Value = value;
                                element.Order = order;
                                // Greyed when the value is below the lower bound for this type,
                                // whatever text is shown.
                                element.IsGrayedOut = values < boundaryValue;
                                aps.Add(element);
                            }
                        }
                    }
                }

                // Sorted in descending order: values -45, -60 and -70 list with -45 first.
                // List.Sort is not stable, so FlexPhy rows, which all have order 1, come in no
                // guaranteed order.
                aps.Sort((x, y) => y.Order.CompareTo(x.Order));

                // For the two secondary RSSI types, the top row is greyed as well.
                if (aps.Count != 0 && (type == VisualizationType.SecondaryRssi || type == VisualizationType.LowSecondaryRssi))
                {
                    aps[0].IsGrayedOut = true;
                }

                // The popup opens at the click, converted by the bundle's navigator.
                m_PopupHeatmapPosition.ContentViewModel = new PopupHeatmapPositionViewModel(VisualizationTypeUtils.Format(type), aps);
                m_PopupHeatmapPosition.Location = ZoneCurrent.SnapshotCurrent.Bundle.Navigator.GetTargetCoords(tool.OriginPosition.Value);
                m_PopupHeatmapPosition.IsOpen = true;
            }
        }

        /// <summary>
        /// Writes the hovered point's value into each checked access point row, rounded to a whole
        /// number (-63.6 shows as -64). Rows get the no-value text when there is no weight or no
        /// value for that BSSID.
        /// </summary>
        private void UpdateTreeViewValues(WgPack weight)
        {
            AccessPointParameterType parameter = AppSettings.Default.PredictiveVisualizationTypeCurrent.GetParameterType();

            foreach (PredictiveAccessPointGroupElementViewModel viewModel in m_AccessPointListViewModel.GetCheckedAccessPointGroupElements())
            {
                // A null weight, passed when the pointer is off the heatmap, resets every row.
                if (weight != null && weight[viewModel.Prototype.Bssid].TryGetParameterValue(parameter, out double value))
                {
                    viewModel.Value = AccessPointParameters.GetFormattedParameterValue(parameter, Math.Round(value), false);
                }
                else
                {
                    viewModel.Value = Doc.NoValue;
                }
            }
        }

        /// <summary>
        /// Reflects the hovered point in the legend, with one strategy per visualization type;
        /// other types leave the legend unchanged.
        /// </summary>
        private void UpdateMapLegendParameters(WgPack weight, MapViewVisualizationElement visualization, Point? origin)
        {
            switch (AppSettings.Default.PredictiveVisualizationTypeCurrent)
            {
                case VisualizationType.RssiPredictive:
                case VisualizationType.SirPredictive:
                case VisualizationType.SecondaryRssi:
                    {
                        List<PredictiveAccessPointGroupElementViewModel> aps = m_AccessPointListViewModel.GetCheckedAccessPointGroupElements();
                        // Range types show a single current value: the maximum over the checked
                        // BSSIDs, or whatever BasePainter returns when there is none.
                        m_VisualizationParameters.Legend.Current = BasePainter.GetMaxOrDefault(weight, aps.Select(o => o.Prototype.Bssid), AppSettings.Default.PredictiveVisualizationTypeCurrent);
                        break;
                    }
                case VisualizationType.FlexQuantity:
                    {
                        // Counts the layers whose fill contains the point, capped at 5, and
                        // highlights the segment whose tag prints as that count: seven covering
                        // layers highlight tag 5. Without a point or a checked access point the
                        // count stays -1.
                        int position = -1;

                        if (origin.HasValue && ZoneCurrent?.SnapshotCurrent?.Prototype.IsAnyChecked == true)
                        {
                            position = 0;

                            foreach (Layer layer in visualization.Layers)
                            {
                                if (layer.Geometry.FillContains(origin.Value))
                                {
                                    position++;
                                }
                            }

                            if (position > 5)
                            {
                                position = 5;
                            }
                        }

                        foreach (LegendSegmentViewModel segment in m_VisualizationParameters.Legend.Segments)
                        {
                            // Tags are compared as text, so an int tag 3 matches a count of 3.
                            segment.IsHighlighted = segment.Tag.ToString() == position.ToString();
                        }

                        break;
                    }
                case VisualizationType.FlexBand:
                case VisualizationType.FlexPhy:
                    {
                        // Highlights every segment whose tag matches a layer under the point, so
                        // several segments may light up at once.
                        List<LegendSegmentViewModel> segments = new List<LegendSegmentViewModel>();

                        if (origin.HasValue && ZoneCurrent?.SnapshotCurrent?.Prototype.IsAnyChecked == true)
                        {
                            foreach (Layer layer in visualization.Layers)
                            {
                                if (layer.Geometry.FillContains(origin.Value))
                                {
                                    var current = m_VisualizationParameters.Legend.Segments.Where(s => s.Tag.ToString() == layer.Tag.ToString());
                                    if (current.Any())
                                    {
                                        segments.Add(current.FirstOrDefault());
                                    }
                                }
                            }
                        }

                        foreach (LegendSegmentViewModel segment in m_VisualizationParameters.Legend.Segments)
                        {
                            segment.IsHighlighted = segments.Contains(segment);
                        }

                        break;
                    }
                case VisualizationType.LowRssi:
                case VisualizationType.LowSir:
                case VisualizationType.LowSecondaryRssi:
                    {
                        LegendSegmentViewModel highlightedSegment = null;

                        if (origin.HasValue && ZoneCurrent?.SnapshotCurrent?.Prototype.IsAnyChecked == true)
                        {
                            // Walks the layers from last to first and highlights only the first
                            // match; every other segment is cleared.
                            foreach (Layer layer in Enumerable.Reverse(visualization.Layers))
                            {
                                if (layer.Geometry.FillContains(origin.Value))
                                {
                                    var current = m_VisualizationParameters.Legend.Segments.Where(s => Equals(s.Tag, layer.Tag));
                                    if (current.Any())
                                    {
                                        highlightedSegment = m_VisualizationParameters.Legend.Segments.Where(s => s.Tag.ToString() == layer.Tag.ToString()).FirstOrDefault();
                                        highlightedSegment.IsHighlighted = true;
                                        break;
                                    }
                                }
                            }
                        }

                        foreach (LegendSegmentViewModel segment in m_VisualizationParameters.Legend.Segments)
                        {
                            if (segment != highlightedSegment)
                            {
                                segment.IsHighlighted = false;
                            }
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Runs as the pointer moves over the heatmap and refreshes the row values and the legend
        /// together.
        /// </summary>
        private void MapViewTool_OriginPositionChanged(object sender, EventArgs args)
        {
            if (sender is MapViewVisualizationTool tool)
            {
                MapViewVisualizationElement visualization = tool.Elements.OfType<MapViewVisualizationElement>().FirstOrDefault();

                if (visualization != null)
                {
                    Point? position = tool.OriginPosition;

                    // Outside the heatmap region, without a position, or where no weights exist,
                    // the weight is null; rows then show no value and the legend clears or takes
                    // its default.
                    if (!position.HasValue || !visualization.HeatmapRegion.FillContains(position.Value) || !ZoneCurrent.SnapshotCurrent.Prototype.TryGetWeightDescriptionForPoint(new HeatmapPoint(position.Value.X, position.Value.Y), out WgPack weight))
                    {
                        weight = null;
                    }

                    this.UpdateTreeViewValues(weight);
                    this.UpdateMapLegendParameters(weight, visualization, position);
                }
            }
        }

        /// <summary>
        /// Selecting a router on the heatmap clears its current band first, so the router as a
        /// whole becomes current.
        /// </summary>
        private void MapViewVisualizationTool_SelectedRouterChanged(object sender, MapViewElementEventArgs args)
        {
            if (args.Element is MapViewRouterElement element && ZoneCurrent.SnapshotCurrent.TryGetValueRouterViewModel(element, out RouterViewModel viewModel))
            {
                viewModel.Data.BandCurrent = null;
                ZoneCurrent.SnapshotCurrent.RouterCurrent = viewModel;
            }
        }

        /// <summary>
        /// A finished drag changes router positions, so the heatmap is rebuilt.
        /// </summary>
        private void MapViewVisualizationTool_MoveRouterCompleted(object sender, EventArgs args)
        {
            BuildHeatmap();
        }

        /// <summary>
        /// Applies settings changes. A change of visualization type rebuilds at once. Threshold and
        /// gradient changes rebuild through the 500 ms debounce, and only when they belong to the
        /// type shown. Display toggles update existing elements without rebuilding.
        /// </summary>
        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is AppSettings settings)
            {
                switch (args.PropertyName)
                {
                    case nameof(AppSettings.IsWallsVisible):
                        {
                            foreach (ZoneViewModel viewModel in m_Zones)
                            {
                                viewModel.MapViewVisualizationTool.IsWallsVisible = settings.IsWallsVisible;
                                viewModel.MapViewRouterTool.IsWallsVisible = settings.IsWallsVisible;
                            }
                        }
                        break;
                    case nameof(AppSettings.PredictiveVisualizationTypeCurrent):
                        {
                            // A rebuild is needed because the visual element is painted for one
                            // type.
                            this.BuildHeatmap();
                            UpdateHintParameters();
                        }

                        break;
                    case nameof(AppSettings.HeatmapRssiMin):
                    case nameof(AppSettings.HeatmapRssiMax):
                        {
                            // Range limits matter only for their own type, so changing RSSI limits
                            // while SIR is shown does nothing.
                            if (settings.PredictiveVisualizationTypeCurrent == VisualizationType.RssiPredictive)
                            {
                                BuildHeatmapWithDelay();
                            }
                        }

                        break;
                    case nameof(AppSettings.HeatmapSirMin):
                    case nameof(AppSettings.HeatmapSirMax):
                        {
                            if (settings.PredictiveVisualizationTypeCurrent == VisualizationType.SirPredictive)
                            {
                                BuildHeatmapWithDelay();
                            }
                        }

                        break;
                    case nameof(AppSettings.HeatmapSecondaryRssiMin):
                    case nameof(AppSettings.HeatmapSecondaryRssiMax):
                        {
                            if (settings.PredictiveVisualizationTypeCurrent == VisualizationType.SecondaryRssi)
                            {
                                BuildHeatmapWithDelay();
                            }
                        }

                        break;
                    case nameof(AppSettings.HeatmapAccessPointQuantityMin):
                        {
                            if (settings.PredictiveVisualizationTypeCurrent == VisualizationType.FlexQuantity)
                            {
                                BuildHeatmapWithDelay();
                            }
                        }

                        break;
                    case nameof(AppSettings.HeatmapBandMin):
                        {
                            if (settings.PredictiveVisualizationTypeCurrent == VisualizationType.FlexBand)
                            {
                                BuildHeatmapWithDelay();
                            }
                        }

                        break;
                    case nameof(AppSettings.HeatmapPhyMin):
                        {
                            if (settings.PredictiveVisualizationTypeCurrent == VisualizationType.FlexPhy)
                            {
                                BuildHeatmapWithDelay();
                            }
                        }

                        break;
                    case nameof(AppSettings.HeatmapLowRssiCritical):
                    case nameof(AppSettings.HeatmapLowRssiAcceptable):
                        {
                            if (settings.PredictiveVisualizationTypeCurrent == VisualizationType.LowRssi)
                            {
                                BuildHeatmapWithDelay();
                            }
                        }

                        break;
                    case nameof(AppSettings.HeatmapLowSirAcceptable):
                    case nameof(AppSettings.HeatmapLowSirCritical):
                        {
                            if (settings.PredictiveVisualizationTypeCurrent == VisualizationType.LowSir)
                            {
                                BuildHeatmapWithDelay();
                            }
                        }

                        break;
                    case nameof(AppSettings.HeatmapLowSecondaryRssiCritical):
                    case nameof(AppSettings.HeatmapLowSecondaryRssiAcceptable):
                        {
                            if (settings.PredictiveVisualizationTypeCurrent == VisualizationType.LowSecondaryRssi)
                            {
                                BuildHeatmapWithDelay();
                            }
                        }

                        break;
                    case nameof(AppSettings.IsProjectLayoutChecked):
                        {
                            RaisePropertyChangedEvent(nameof(this.IsCheckedProjectLayout));
                        }

                        break;
                    case nameof(AppSettings.IsNetworksLayoutChecked):
                        {
                            RaisePropertyChangedEvent(nameof(this.IsCheckedNetworksLayout));
                        }

                        break;
                    case nameof(AppSettings.IsSidePanelVisible):
                        {
                            RaisePropertyChangedEvent(nameof(this.IsOpenZonesAndSnapshotsExplorer));
                        }

                        break;
                    case nameof(AppSettings.HeatmapGradientTypeCurrent):
                        {
                            // Gradient changes affect only the types that use a range gradient.
                            if (settings.PredictiveVisualizationTypeCurrent.IsVisualizationTypeForRangeVisualizationGradient())
                            {
                                BuildHeatmapWithDelay();
                            }
                        }

                        break;
                    case nameof(AppSettings.IsTriangulationVisible):
                        {
                            // The triangle overlay is created only during a build, so toggling it
                            // needs a rebuild.
                            BuildHeatmapWithDelay();
                        }

                        break;
                    case nameof(AppSettings.IsIsolinesVisible):
                        {
                            foreach (ZoneViewModel viewModel in m_Zones)
                            {
                                foreach (MapViewElement element in viewModel.MapViewVisualizationTool.Elements)
                                {
                                    if (element is MapViewVisualizationElement visualizationElement)
                                    {
                                        // Isoline borders show only in dev mode, the same rule
                                        // BuildHeatmapAsync applies to new visuals.
                                        visualizationElement.IsIsolineBordersVisible = Root.Default.IsDev && settings.IsIsolinesVisible;
                                    }
                                }
                            }
                        }

                        break;
                    case nameof(AppSettings.ShowAddAccessPointButton):
                        {
                            RaisePropertyChangedEvent(nameof(this.ShowAddAccessPointButton));
                        }

                        break;
                    case nameof(AppSettings.AccessPointMarkerTypeCurrent):
                        {
                            this.UpdatedAccessPointMarkerType(settings.AccessPointMarkerTypeCurrent);
                        }

                        break;
                    case nameof(AppSettings.IsAccessPointMarkerTitleVisible):
                        {
                            foreach (ZoneViewModel viewModel in m_Zones)
                            {
                                viewModel.MapViewVisualizationTool.MarkersElement.IsLabelsVisible = settings.IsAccessPointMarkerTitleVisible;
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Debounces rebuilds caused by settings changes. Each call cancels the pending one, so
        /// three slider moves 100 ms apart produce one rebuild, 500 ms after the last move.
        /// </summary>
        private void BuildHeatmapWithDelay()
        {
            m_ChangingSettingsHeatmapCancelTokenSource?.Cancel();
            m_ChangingSettingsHeatmapCancelTokenSource = new CancellationTokenSource();
            BuildHeatmapWithDelayAsync(m_ChangingSettingsHeatmapCancelTokenSource.Token);
        }

        private async void BuildHeatmapWithDelayAsync(CancellationToken token)
        {
            // Task.Delay is not given the token, so a superseded call still wakes after 500 ms and
            // only then sees that its token was cancelled. A call that goes ahead clears the field
            // before building.
            await Task.Delay(500);
            if (!token.IsCancellationRequested)
            {
                m_ChangingSettingsHeatmapCancelTokenSource = null;
                this.BuildHeatmap();
            }
        }

        /// <summary>
        /// Refreshes the marker icons of checked bands in every zone and snapshot, not only the
        /// shown one.
        /// </summary>
        private void UpdatedAccessPointMarkerType(AccessPointMarkerType type)
        {
            foreach (var zone in this.Zones)
            {
                foreach (SnapshotViewModel snapshotViewModel in zone.Snapshots)
                {
                    foreach (RouterViewModel routerViewModel in snapshotViewModel.Routers)
                    {
                        foreach (RouterBand ap in routerViewModel.Data.Bands)
                        {
                            if (ap.IsChecked)
                            {
                                if (routerViewModel.MapViewElement.TryGetAccessPointElement(ap.Id, out MapViewAccessPointElement apElement))
                                {
                                    // An icon is drawn as selected when its router element is
                                    // selected and either no band or this band is current.
                                    apElement.Marker = BasePainter.GetAccessPointMarkerIcon(type, ap.Type, routerViewModel.MapViewElement.IsSelected && (routerViewModel.Data.BandCurrent == null || routerViewModel.Data.BandCurrent == ap));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cancels a build heatmap.
        /// </summary>
        public void CancelBuildHeatmap()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            // Stops the running build at its next token check; with no build running, nothing
            // happens.
            m_CancelTokenSource?.Cancel();
        }

        /// <summary>
        /// Reacts when the current zone switches snapshots outside Layout. The access point list
        /// then follows the new snapshot, which must not be null here.
        /// </summary>
        private void ZoneViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is ZoneViewModel zone)
            {
                switch (args.PropertyName)
                {
                    case nameof(zone.SnapshotCurrent):
                        if (zone == ZoneCurrent)
                        {
                            if (this.MapPanelType != MapPanelType.Layout)
                            {
                                // The running build belongs to the previous snapshot, so it is
                                // cancelled first.
                                m_CancelTokenSource?.Cancel();
                                if (zone.Prototype.SnapshotCurrent?.Routers.Count > 0)
                                {
                                    if (MapPanelType == MapPanelType.Snapshot)
                                    {
                                        this.MapPanelType = MapPanelType.Heatmap;
                                    }
                                    else
                                    {
                                        this.BuildHeatmap();
                                    }
                                }
                                else
                                {
                                    // A snapshot without routers switches the layout flag to
                                    // project layout, and Heatmap drops back to Snapshot.
                                    this.IsCheckedProjectLayout = true;

                                    if (MapPanelType == MapPanelType.Heatmap)
                                    {
                                        zone.RemoveVisualizationFromCollection();
                                        this.IsProgressBuildHeatmap = false;
                                        this.MapPanelType = MapPanelType.Snapshot;
                                    }
                                }

                                // Runs after the panel change so that the list shows the new
                                // snapshot's access points.
                                m_AccessPointListViewModel.Snapshot = zone.SnapshotCurrent.Prototype;
                            }
                        }

                        break;
                    case nameof(zone.IsCreatedZone):
                        // IsCreatedProject depends on the current zone's IsCreatedZone when the
                        // project has exactly one zone: no zones gives true, two or more give
                        // false.
                        RaisePropertyChangedEvent(nameof(this.IsCreatedProject));
                        break;
                }
            }
        }

        /// <summary>
        /// Raised by PreviousCmd before the wall tool is reset.
        /// </summary>
        private void OnPrevious(EventArgs args)
        {
            this.Previous?.Invoke(this, args);
        }

        private void OnAddNewZone(EventArgs args)
        {
            this.AddNewZone?.Invoke(this, args);
        }

        /// <summary>
        /// Panels ordered before Snapshot get no hint, and Snapshot asks for routers. Later panels
        /// show the no-selection hint when nothing is checked, and otherwise the hint for the type
        /// held by m_VisualizationParameters. Past Snapshot, the project's current zone and
        /// snapshot must exist.
        /// </summary>
        private void UpdateHintParameters()
        {
            m_Hints.HintKeyCurrent =
                MapPanelType < MapPanelType.Snapshot
                ? (string)null
                : MapPanelType == MapPanelType.Snapshot
                    ? nameof(Doc.HintAddRouters)
                    : !this.Prototype.ZoneCurrent.SnapshotCurrent.IsAnyChecked
                        ? nameof(Doc.HintNoSelection)
                        : m_VisualizationParameters.VisualizationTypeCurrent switch
                        {
                            VisualizationType.RssiPredictive => nameof(Doc.HintRssiPredictive),
                            VisualizationType.SirPredictive => nameof(Doc.HintSirPredictive),
                            VisualizationType.SecondaryRssi => nameof(Doc.HintSecondaryRssi),
                            VisualizationType.FlexQuantity => nameof(Doc.HintAccessPointQuantity),
                            VisualizationType.FlexBand => nameof(Doc.HintBand),
                            VisualizationType.FlexPhy => nameof(Doc.HintPhy),
                            VisualizationType.LowRssi => nameof(Doc.HintLowRssi),
                            VisualizationType.LowSir => nameof(Doc.HintLowSir),
                            VisualizationType.LowSecondaryRssi => nameof(Doc.HintLowSecondaryRssi),
                            _ => (string)null,
                        };
        }

        /// <summary>
        /// The calculation stage fills the first third of the bar: 60 percent reported gives 20.
        /// Reports are forwarded only while a build's token source exists.
        /// </summary>
        private void ProjectManagement_ProgressChanged(object sender, OperationProgressChangedEventArgs<object> args)
        {
            if (sender is ProjectManagement && m_CancelTokenSource != null)
            {
                this.ProgressBuildHeatmap = args.ProgressPercentage / 3d;
            }
        }
    }
}
