/*
 * Defines the planning project's command and state surface and wires up the project view model
 * when it is built. Each ICommand property calls Cmd.Create with an operation and a condition, and
 * both lambdas switch on the current m_MapPanelType, so one Paste or Duplicate command acts on
 * walls, routers or cutout areas depending on the active panel. Several flows, such as heatmap
 * building and the floor-align commands, end by calling TryChangeMapPanelType, and the
 * MapPanelType setter then closes panels and raises change events for the properties derived from
 * it. The constructor sets every backing field, builds one ZoneViewModel per project zone, picks
 * the current zone and subscribes to project, settings and collection events.
 */
using BaseFramework;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Properties;
using LorlaTo.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LorlaTo.ViewModels.Planning
{
    public partial class ProjectViewModel : ProjectBaseViewModel
    {
        #region Properties

        /// <summary>
        /// Pastes the object buffer held by App.PlanningProjectManagement into whatever the active
        /// panel edits; the buffer's runtime type decides whether anything happens, since each
        /// panel accepts only its own kind of copied object.
        /// </summary>
        public ICommand PasteCommand
        {
            get
            {
                // Cmd.Create is called on every read of this property, with the operation below
                // and a condition that repeats its checks.
                return Cmd.Create(
                    operation: () => {
                        // Every command here returns early once the view model is disposed, so
                        // late UI invocations do nothing.
                        if (m_IsDisposed)
                        {
                            return;
                        }
                        switch (m_MapPanelType)
                        {
                            case MapPanelType.AlignLevels:
                                break;
                            case MapPanelType.Layout:
                                // The positional pattern only matches when the buffer holds both
                                // the copied walls and their per-wall point maps; a wall drag in
                                // progress blocks pasting.
                                if (ZoneCurrent is not null &&
                                     !ZoneCurrent.MapViewWallTool.IsDrag &&
                                     App.PlanningProjectManagement.ObjectBuffer
                                         is (WallCopier[] walls, List<Dictionary<WallCopier, int>> wallsPoints))
                                {
                                    ZoneCurrent.PasteWalls(walls, wallsPoints);
                                }
                                break;

                            case MapPanelType.Snapshot:
                            case MapPanelType.Heatmap:
                                // Router pasting requires no router or visualization drag and that
                                // the RouterCreation feature allows creation for this project,
                                // with sample projects passed in separately.
                                if (ZoneCurrent is not null &&
                                     !ZoneCurrent.MapViewRouterTool.IsDrag &&
                                     !ZoneCurrent.MapViewVisualizationTool.IsDrag &&
                                     App.Features.RouterCreation(
                                         usage: true,
                                         sample: Prototype.IsSample) &&
                                     App.PlanningProjectManagement.ObjectBuffer is RouterCopier routerCopier)
                                {
                                    double mapScale = ZoneCurrent.Prototype.MapScale;
                                    // Heatmap mode also passes the visualization tool's
                                    // OriginPosition when computing where the copied router lands;
                                    // any other panel would give a default point, though only
                                    // Snapshot and Heatmap reach this code.
                                    var visualizationPoint = m_MapPanelType switch
                                    {
                                        MapPanelType.Snapshot =>
                                            ZoneCurrent.MapViewRouterTool.GetPointForCopiedRouter(ZoneCurrent.SnapshotCurrent.ZoomSelectorViewModel.Navigator),
                                        MapPanelType.Heatmap =>
                                            ZoneCurrent.MapViewRouterTool.GetPointForCopiedRouter(ZoneCurrent.SnapshotCurrent.ZoomSelectorViewModel.Navigator, ZoneCurrent.MapViewVisualizationTool.OriginPosition),
                                        _ => default
                                    };
                                    // The point from the map view is divided by MapScale to get
                                    // world coordinates, for example (300, 150) at MapScale 50
                                    // becomes (6, 3).
                                    LorlaTo.Core.Heatmaps.Shapes.Point pointInWorld = new LorlaTo.Core.Heatmaps.Shapes.Point(
                                        visualizationPoint.X / mapScale,
                                        visualizationPoint.Y / mapScale);
                                    ZoneCurrent.SnapshotCurrent.PasteRouter(routerCopier, pointInWorld);
                                    // Only the Heatmap panel shows a built heatmap, so the new
                                    // router is followed by a rebuild there and not in Snapshot
                                    // mode.
                                    if (m_MapPanelType == MapPanelType.Heatmap)
                                    {
                                        BuildHeatmap();
                                    }
                                }
                                break;

                            case MapPanelType.FloorCutouts:
                                if (m_BuildingOverlapCuttingViewModel is not null &&
                                    App.PlanningProjectManagement.ObjectBuffer is IEnumerable<Point> clipboardPointsData &&
                                    !(m_BuildingOverlapCuttingViewModel is null))
                                {
                                    // Cutout points in the buffer are multiplied by the parent
                                    // zone's MapScale before AddArea, the reverse of the router
                                    // conversion: (2, 4) at scale 25 becomes (50, 100).
                                    m_BuildingOverlapCuttingViewModel.CuttingTool.AddArea(
                                        m_BuildingOverlapCuttingViewModel.Parent.SnapshotCurrent.ZoomSelectorViewModel.Navigator,
                                        clipboardPointsData.Select(
                                            o => new Point(
                                                o.X * m_BuildingOverlapCuttingViewModel.Parent.Prototype.MapScale,
                                                o.Y * m_BuildingOverlapCuttingViewModel.Parent.Prototype.MapScale)),
                                        m_BuildingOverlapCuttingViewModel.CuttingTool.OriginPosition);
                                }
                                break;
                        }
                    },
                    condition: () => {
                        // The condition mirrors the paste operation per panel; AlignLevels and
                        // unknown panel types never allow pasting.
                        if (m_IsDisposed)
                        {
                            return false;
                        }
                        switch (m_MapPanelType)
                        {
                            case MapPanelType.AlignLevels:
                                return false;
                            case MapPanelType.Layout:
                                return ZoneCurrent is not null &&
                                       !ZoneCurrent.MapViewWallTool.IsDrag &&
                                       App.PlanningProjectManagement.ObjectBuffer
                                           is (WallCopier[] walls, List<Dictionary<WallCopier, int>> wallsPoints);
                            case MapPanelType.Snapshot:
                            case MapPanelType.Heatmap:
                                return ZoneCurrent is not null &&
                                       !ZoneCurrent.MapViewRouterTool.IsDrag &&
                                       !ZoneCurrent.MapViewVisualizationTool.IsDrag &&
                                       App.PlanningProjectManagement.ObjectBuffer is RouterCopier;
                            case MapPanelType.FloorCutouts:
                                return m_BuildingOverlapCuttingViewModel is not null &&
                                       App.PlanningProjectManagement.ObjectBuffer is IEnumerable<Point>;
                            default:
                                return false;
                        }
                    });
            }
        }

        /// <summary>
        /// Duplicates the current selection in place for the active panel without touching the
        /// paste buffer.
        /// </summary>
        public ICommand DuplicateCommand
        {
            get
            {
                return Cmd.Create(
                    operation: () => {
                        if (m_IsDisposed)
                        {
                            return;
                        }
                        switch (m_MapPanelType)
                        {
                            case MapPanelType.AlignLevels:
                                break;
                            case MapPanelType.Layout:
                                // A missing zone or wall set counts as zero walls, so the
                                // null-conditional chain can only reach the drag check when
                                // ZoneCurrent exists.
                                if ((ZoneCurrent?.WallsCurrent?.Walls.Count ?? 0) > 0 && !ZoneCurrent.MapViewWallTool.IsDrag)
                                {
                                    // ToList copies the wall collection first, so DuplicateWalls
                                    // receives its own list and not the live Walls collection it
                                    // may add to.
                                    ZoneCurrent.DuplicateWalls(ZoneCurrent.WallsCurrent.Walls.ToList());
                                }
                                break;
                            case MapPanelType.Snapshot:
                            case MapPanelType.Heatmap:
                                // The selected router's data is duplicated only when no drag is
                                // running and router creation is allowed; ZoneCurrent.StepHeatmap
                                // is passed along with it.
                                if (ZoneCurrent?.SnapshotCurrent?.SelectedRouter is RouterViewModel router && !ZoneCurrent.MapViewRouterTool.IsDrag &&
                                    !ZoneCurrent.MapViewVisualizationTool.IsDrag && App.Features.RouterCreation(true, Prototype.IsSample))
                                {
                                    ZoneCurrent.SnapshotCurrent.DuplicateRouter(router.Data, ZoneCurrent.StepHeatmap);
                                    if (m_MapPanelType == MapPanelType.Heatmap)
                                    {
                                        BuildHeatmap();
                                    }
                                }
                                break;
                            case MapPanelType.FloorCutouts:
                                // Floor cutouts duplicate only the cutting tool's selected area,
                                // using the parent snapshot's navigator.
                                if (m_BuildingOverlapCuttingViewModel?.CuttingTool.SelectedArea is not null)
                                {
                                    m_BuildingOverlapCuttingViewModel?.CuttingTool.DuplicateArea(
                                navigator: m_BuildingOverlapCuttingViewModel.Parent.SnapshotCurrent.ZoomSelectorViewModel.Navigator,
                                m_BuildingOverlapCuttingViewModel.CuttingTool.SelectedArea);
                                }
                                break;
                        }
                    },
                    condition: () => {
                        // Same gating as the operation, per panel, so the UI disables Duplicate
                        // when nothing is selected or a drag is active.
                        if (m_IsDisposed)
                        {
                            return false;
                        }
                        switch (m_MapPanelType)
                        {
                            case MapPanelType.AlignLevels:
                                return false;
                            case MapPanelType.Layout:
                                return (ZoneCurrent?.WallsCurrent?.Walls.Count ?? 0) > 0 && !ZoneCurrent.MapViewWallTool.IsDrag;
                            case MapPanelType.Snapshot:
                            case MapPanelType.Heatmap:
                                return ZoneCurrent?.SnapshotCurrent?.SelectedRouter is not null && !ZoneCurrent.MapViewRouterTool.IsDrag &&
                                        !ZoneCurrent.MapViewVisualizationTool.IsDrag;
                            case MapPanelType.FloorCutouts:
                                return m_BuildingOverlapCuttingViewModel?.CuttingTool.SelectedArea is not null;
                            default:
                                return false;
                        }
                    });
            }
        }

        /// <summary>
        /// Switches to the Heatmap panel when the current snapshot can be built, or else explains
        /// why not and, for unaligned buildings, guides the user into floor alignment.
        /// </summary>
        public ICommand BuildHeatmapCmd
        {
            get
            {
                return Cmd.Create(
                    operation: () => {
                        if (m_IsDisposed)
                        {
                            return;
                        }
                        // Without a current snapshot the command does nothing at all.
                        if (Prototype?.ZoneCurrent?.SnapshotCurrent is Snapshot snapshot)
                        {
                            // A snapshot with no routers cannot produce a predictive heatmap; the
                            // user gets an informational alert and the panel stays as it is.
                            if (!snapshot.IsExistsRouters)
                            {
                                App.Navigator.Alert(DgBox.GetPredictiveHeatmapsBlockedInfoViewModel());
                                return;
                            }
                            // Multi-floor buildings must be aligned first; a zone without a
                            // building skips this and goes to the else branch.
                            if (snapshot.Parent.Building is not null && !snapshot.Parent.Building.IsAligned)
                            {

                                if (BuildingAndZoneListViewModel.TryGetBuildingExplorerElementViewModel(snapshot.Parent.Building,
                                        out BuildingExplorerElementViewModel bVM))
                                {
                                    // Setting IsBlinkRequested to false and then true forces a
                                    // fresh false-to-true transition on each unaligned zone in the
                                    // building explorer, even if it was already true.
                                    foreach (ZoneExplorerElementViewModel zVM in bVM.Items.Where(z => !z.IsAligned))
                                    {
                                        zVM.IsBlinkRequested = false;
                                        zVM.IsBlinkRequested = true;
                                    }
                                }

                                // The user is moved to alignment only after confirming the alert
                                // with Ok; any other result leaves the panel unchanged.
                                if (App.Navigator.Alert(
                              DgBox.GetPredictiveHeatmapsForBuildingBlockedInfoViewModel()) == DgBoxButtonResult.Ok)
                                {
                                    if (ZoneCurrent?.Prototype.Building is not null)
                                    {
                                        Zone z = ZoneCurrent.Prototype;
                                        // From an aligned zone or floor 1 the next target is the
                                        // floor above; from an unaligned floor above 1 the current
                                        // zone is kept and aligned directly.
                                        if (z.IsAligned || z.Floor == 1)
                                        {
                                            ZoneBase zUpper = z.GetUpperOrDefault();
                                            // When the upper floor exists, is unaligned and has a
                                            // view model, both zones are handed to the
                                            // align-levels view model as the pair to align.
                                            if (zUpper is not null && !zUpper.IsAligned &&
                                                TryGetZoneViewModel(zUpper, out ZoneViewModel zVMUpper))
                                            {
                                                BuildingAlignLevelsViewModel.UpdateZones(ZoneCurrent, zVMUpper);
                                            }
                                            else
                                            {
                                                // Otherwise the current zone becomes the
                                                // lowest-numbered unaligned floor above floor 1,
                                                // chosen by ordering on Floor and taking the first.
                                                Prototype.ZoneCurrent = (Zone)z.Building.Floors
                                                    .Where(o => o.Floor > 1 && !o.IsAligned)
                                                    .OrderBy(o => o.Floor).First();
                                            }
                                        }
                                        // The switch is not silent, so TryChangeMapPanelType is
                                        // told it may involve the user.
                                        TryChangeMapPanelType(MapPanelType.AlignLevels, silent: false);
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                // Reached when the zone has no building or the building is
                                // aligned; router creation is enabled before the panel change.
                                ZoneCurrent.MapViewRouterTool.IsRouterCreation = true;
                                if (!Prototype.IsSample)
                                {
                                    // Analytics records the router count only for non-sample
                                    // projects.
                                    App.Analytics.HeatmapView(Prototype.ZoneCurrent.SnapshotCurrent.Routers.Count);
                                }
                                TryChangeMapPanelType(MapPanelType.Heatmap, silent: false);
                            }
                        }
                    },
                    condition: () => {
                        if (m_IsDisposed)
                        {
                            return false;
                        }
                        // The condition does not check routers or alignment, so the command stays
                        // enabled and the operation reports those cases with alerts; only
                        // AlignLevels and FloorCutouts disable it.
                        if (Prototype?.ZoneCurrent?.SnapshotCurrent is Snapshot)
                        {
                            switch (m_MapPanelType)
                            {
                                case MapPanelType.AlignLevels:
                                case MapPanelType.FloorCutouts:
                                    return false;
                                default:
                                    return true;
                            }
                        }
                        return false;
                    });
            }
        }

        /// <summary>
        /// Heatmap build progress in percent, clamped only at the top: setting 150 while 100 is
        /// stored stores 100 and raises the change event again.
        /// </summary>
        public double ProgressBuildHeatmap
        {
            get => m_ProgressBuildHeatmap;
            set
            {
                // The equality test uses the raw value before clamping, so repeated over-range
                // values still count as changes.
                if (m_ProgressBuildHeatmap != value)
                {
                    m_ProgressBuildHeatmap = value > 100 ? 100 : value;
                    RaisePropertyChangedEvent(nameof(ProgressBuildHeatmap));
                }
            }
        }

        /// <summary>
        /// Turning progress display off also resets ProgressBuildHeatmap to 0, which raises its own
        /// change event before this property's.
        /// </summary>
        public bool IsProgressBuildHeatmap
        {
            get => m_IsProgressBuildHeatmap;
            set
            {
                if (m_IsProgressBuildHeatmap != value)
                {
                    m_IsProgressBuildHeatmap = value;
                    if (!m_IsProgressBuildHeatmap)
                    {
                        ProgressBuildHeatmap = 0;
                    }
                    RaisePropertyChangedEvent(nameof(IsProgressBuildHeatmap));
                }
            }
        }

        /// <summary>
        /// Opens the project details dialog for the planning project; the command parameter is
        /// ignored.
        /// </summary>
        public ICommand OpenProjectDetailsCommand
        {
            get
            {
                return Cmd.Create<ZoneViewModel>(
                    operation: (a) => {
                        if (m_IsDisposed)
                        {
                            return;
                        }
                        App.Navigator.Dialog<DetailsWindow>(new DetailsViewModel(AppearanceType.Planning, Prototype));
                    },
                    condition: (a) => { return !m_IsDisposed; });
            }
        }

        /// <summary>
        /// Opens the same details dialog, but also passes the project's current zone.
        /// </summary>
        public ICommand ManageZonesCommand => Cmd.Create(
            operation: () => {
                if (!m_IsDisposed)
                {
                    App.Navigator.Dialog<DetailsWindow>(new DetailsViewModel(AppearanceType.Planning, Prototype, Prototype.ZoneCurrent));
                }
            },
            condition: () => !m_IsDisposed);

        /// <summary>
        /// Gets current MapPanelType.
        /// </summary>
        public MapPanelType MapPanelType
        {
            get => m_MapPanelType;
            // The setter is private, so panel changes from outside go through the command and
            // TryChangeMapPanelType paths.
            private set
            {
                if (m_MapPanelType != value)
                {
                    m_MapPanelType = value;

                    //Close panels that do not belong to the current phase
                    if (m_MapPanelType != MapPanelType.Heatmap)
                    {
                        // The settings panel is only kept open while the Heatmap panel is active,
                        // and the preview heatmap settings panel only while Snapshot is active.
                        IsSettingsPanelOpen = false;
                    }
                    if (m_MapPanelType != MapPanelType.Snapshot)
                    {
                        IsPreviewHeatmapSettingsPanelOpen = false;
                    }

                    // Properties computed from the panel type are raised here, and the
                    // align-levels connection state and focus request follow every real change.
                    RaisePropertyChangedEvent(nameof(MapPanelType));
                    RaisePropertyChangedEvent(nameof(IsAlignmentOrCutoutType));
                    RaisePropertyChangedEvent(nameof(IsFastHeatmapVisible));
                    RaisePropertyChangedEvent(nameof(CanBuildPreviewHeatmap));
                    RaisePropertyChangedEvent(nameof(EnableApMarkersParametersChange));
                    m_BuildingAndZoneListViewModel.RefreshAlignLevelsConnectionState();
                    OnRequestFocus(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// True only when the current snapshot has routers and the zone has no building or an
        /// aligned one; a missing zone or snapshot gives false.
        /// </summary>
        public bool IsEnabledBuildHeatmap => Prototype.ZoneCurrent?.SnapshotCurrent?.IsExistsRouters == true &&
                                             (Prototype.ZoneCurrent.Building is null || Prototype.ZoneCurrent.Building.IsAligned);

        /// <summary>
        /// The panel to return to when leaving alignment; the floor-align commands read it to
        /// choose between Snapshot and Heatmap.
        /// </summary>
        public MapPanelType OldMapPanelType => m_OldMapPanelType;

        public bool IsOpenZonesAndSnapshotsExplorer
        {
            // The Layout panel always reports the explorer as closed, while other known panels
            // read the shared side-panel setting.
            get =>
                MapPanelType switch
                {
                    MapPanelType.Layout => false,
                    MapPanelType.Snapshot => AppSettings.Default.IsSidePanelVisible,
                    MapPanelType.Heatmap => AppSettings.Default.IsSidePanelVisible,
                    MapPanelType.FloorCutouts => AppSettings.Default.IsSidePanelVisible,
                    MapPanelType.CuttingHeatmap => AppSettings.Default.IsSidePanelVisible,
                    MapPanelType.AlignLevels => AppSettings.Default.IsSidePanelVisible,
                    _ => false,
                };
            // The setter writes the setting in every panel, so a write while in Layout is stored
            // but the getter still reports false there.
            set => AppSettings.Default.IsSidePanelVisible = value;
        }

        /// <summary>
        /// Forwards directly to the project data, so the value is stored with the project and not
        /// in the view model.
        /// </summary>
        public Version WallMaterialInfoSkipped
        {
            get => Prototype.WallMaterialInfoSkipped;
            set => Prototype.WallMaterialInfoSkipped = value;
        }

        /// <summary>
        /// Empty means no zones and no buildings at all.
        /// </summary>
        public bool IsProjectEmpty => Prototype.Zones.Count == 0 && Prototype.Buildings.Count == 0;

        public bool HasZoneCurrent => ZoneCurrent != null;
        public bool IsFirstZone => Prototype.Zones.Count == 0;

        /// <summary>
        /// True for a project with no zones, or with exactly one zone whose view model reports it
        /// as created; a null ZoneCurrent counts as not created.
        /// </summary>
        public bool IsCreatedProject => (Prototype.Zones.Count == 0) || (Prototype.Zones.Count == 1 && (ZoneCurrent?.IsCreatedZone ?? false));

        public AppHintsViewModel Hints => m_Hints;

        /// <summary>
        /// Adds a building after leaving any mode that must be closed first; if leaving is refused,
        /// no dialog is shown.
        /// </summary>
        public ICommand AddBuildingCommand
        {
            get
            {
                return Cmd.Create(
                    operation: () => {
                        if (m_IsDisposed)
                        {
                            return;
                        }
                        bool result;
                        if (MapPanelType == MapPanelType.AlignLevels)
                        {
                            // Leaving alignment targets Layout and is silent; its result decides
                            // whether the building dialog opens.
                            result = TryExitAlignLevelsMode(MapPanelType.Layout, isSilentExit: true);
                        }
                        else if (MapPanelType == MapPanelType.FloorCutouts)
                        {
                            // With no cutting view model there is nothing to interrupt, so the
                            // result defaults to true.
                            result = m_BuildingOverlapCuttingViewModel?.InterruptIfEnabled() ?? true;
                        }
                        else if (MapPanelType == MapPanelType.CuttingHeatmap)
                        {
                            // The heatmap cutting mode is interrupted on the current zone; without
                            // a current zone the add can proceed.
                            result = ZoneCurrent == null || ZoneCurrent.CuttingViewModel.InterruptIfEnabled();
                        }
                        else
                        {
                            result = true;
                        }


                        if (result)
                        {
                            // The dialog gets the existing building names along with the Building
                            // subject type.
                            NewProjectViewModel dvm = new NewProjectViewModel(
                                    NewProjectDialogSubjectType.Building, Prototype.Buildings.Select(o => o.Name).ToList());
                            if (App.Navigator.Dialog<NewProjectWindow>(dvm))
                            {
                                // The explorer is opened when the project had no buildings yet,
                                // before the new one is added.
                                if ((Prototype.Buildings.Count) == 0)
                                {
                                    IsOpenZonesAndSnapshotsExplorer = true;
                                }

                                // The new building takes its name and description from the dialog
                                // and is added to the project's Buildings collection, whose
                                // Changed event the constructor subscribes to.
                                Building bld = new Building(Prototype, dvm.Name);
                                bld.Description = dvm.Description;
                                Prototype.Buildings.Add(bld);

                                // After adding, the project layout view is checked.
                                IsCheckedProjectLayout = true;
                            }
                        }
                    },
                    condition: () => !m_IsDisposed);
            }
        }

        /// <summary>
        /// Commits pending floor alignment and leaves the AlignLevels panel; it is only enabled
        /// while that panel is active.
        /// </summary>
        public ICommand ApplyFloorAlignCommand
        {
            get
            {
                return Cmd.Create(
                    operation: () => {
                        if (m_IsDisposed)
                        {
                            return;
                        }
                        // Saving happens only if the alignment view model reports changes; the
                        // other floors' markers are then refreshed and the current zone's heatmap
                        // values cleared.
                        if (m_BuildingAlignLevelsViewModel.HasChanges)
                        {
                            m_BuildingAlignLevelsViewModel.SaveAlignLevelToData();
                            UpdatedOtherFloorsMarkersElement();
                            ZoneCurrent?.Prototype.ClearAllHeatmapValues();
                        }
                        MapPanelType changeTo;
                        // Returns to Snapshot when alignment was entered from Snapshot or a
                        // heatmap still cannot be built; for example, coming from Heatmap with an
                        // aligned building that has routers gives Heatmap.
                        if (m_OldMapPanelType is MapPanelType.Snapshot || !IsEnabledBuildHeatmap)
                        {
                            changeTo = MapPanelType.Snapshot;
                        }
                        else
                        {
                            changeTo = MapPanelType.Heatmap;
                        }
                        TryChangeMapPanelType(changeTo, silent: true);
                    },
                    condition: () => !m_IsDisposed && m_MapPanelType == MapPanelType.AlignLevels);
            }
        }

        /// <summary>
        /// Leaves alignment without saving, using the same rule as Apply for the panel to return
        /// to.
        /// </summary>
        public ICommand CancelFloorAlignCommand
        {
            get
            {
                return Cmd.Create(
                    operation: () => {
                        if (m_IsDisposed)
                        {
                            return;
                        }
                        MapPanelType changeTo;
                        if (m_OldMapPanelType is MapPanelType.Snapshot || !IsEnabledBuildHeatmap)
                        {
                            changeTo = MapPanelType.Snapshot;
                        }
                        else
                        {
                            changeTo = MapPanelType.Heatmap;
                        }
                        TryChangeMapPanelType(changeTo, silent: true);
                    },
                    condition: () => !m_IsDisposed && m_MapPanelType == MapPanelType.AlignLevels);
            }
        }

        /// <summary>
        /// Preview mode requires the Snapshot panel and the rays method setting to be on.
        /// </summary>
        public bool IsInPreviewHeatmapMode => MapPanelType == MapPanelType.Snapshot && AppSettings.Default.IsRaysMethodEnabled;

        public bool IsFastHeatmapVisible => CanBuildPreviewHeatmap && AppSettings.Default.IsRaysMethodEnabled;
        
        

        #endregion Properties

        #region Constructor

        //
        // Constructor
        //

        public ProjectViewModel(Project prototype)
            : base(prototype)
        {
            // All state fields are set explicitly before any zone view model or event subscription
            // exists.
            m_IsDisposed = false;
            m_IsProgressBuildHeatmap = false;
            m_ProgressBuildHeatmap = 0;
            m_HeatmapCts = null;
            m_IsHeatmapProcessing = false;
            m_IsHeatmapDirty = false;
            m_MapPanelType = MapPanelType.Layout;
            // Snapshot is the initial return panel, so leaving alignment before any other panel
            // has been recorded falls back to Snapshot.
            m_OldMapPanelType = MapPanelType.Snapshot;
            m_VisualizationParameters = new PredictiveVisualizationParameters(this);
            m_Hints = new AppHintsViewModel();
            m_ChangingSettingsHeatmapCancelTokenSource = null;
            m_PopupHeatmapPosition = new PopupViewModel();
            m_PopupHeatmapAccessPoints = new PopupViewModel();
            m_LastPredictiveRouterSettingsType = PredictiveRouterSettingsType.AccessPoint;
            m_PopupRouterHeightAlert = new PopupViewModel();
            // The data scale type is taken from the current predictive visualization setting at
            // construction time.
            m_OldHeatmapDataScaleType = VisualizationTypeUtils.GetDataScaleType(AppSettings.Default.PredictiveVisualizationTypeCurrent);

            m_Zones = [];
            ZoneViewModel zvm;
            // One ZoneViewModel is created per project zone, in the project's order, and each
            // one's PropertyChanged is observed.
            foreach (Zone z in Prototype.Zones)
            {
                zvm = new ZoneViewModel(this, z);
                m_Zones.Add(zvm);
                zvm.PropertyChanged += ZoneViewModel_PropertyChanged;
            }
            // The current zone is the view model whose data matches the project's current zone,
            // else the first zone, else null when the project has no zones.
            ZoneCurrent = m_Zones.FirstOrDefault(o => o.Prototype == Prototype.ZoneCurrent) ?? m_Zones.FirstOrDefault();
            m_BuildingAndZoneListViewModel = new BuildingAndZoneListViewModel(this);
            m_BuildingAlignLevelsViewModel = new BuildingAlignLevelsViewModel();

            m_BuildingOverlapCuttingViewModel = null;

            // The networks layout is checked when the current snapshot has any checked item; the
            // project layout setting is always its opposite, so exactly one of the two is on.
            AppSettings.Default.IsNetworksLayoutChecked = ZoneCurrent?.SnapshotCurrent?.Prototype.IsAnyChecked == true;
            AppSettings.Default.IsProjectLayoutChecked = !AppSettings.Default.IsNetworksLayoutChecked;

            // Progress reports from project management are routed to
            // ProjectManagement_ProgressChanged.
            App.PlanningProjectManagement.ProgressChanged += new BaseFramework.Modeling.Scenarios.ScenarioProgressChangedEventHandler<object>(ProjectManagement_ProgressChanged);

            m_BuildingAndZoneListViewModel.PropertyChanged += BuildingAndZoneListViewModel_PropertyChanged;
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;

            AppVisualState.Default.DpiChanged += UI_DpiChanged;
            // Subscriptions to project data, its Buildings and Zones collections and the local
            // zone list keep the view model in step with later changes.
            Prototype.PropertyChanged += Data_PropertyChanged;
            Prototype.Buildings.Changed += Buildings_Changed;
            Prototype.Zones.Changed += Zones_Changed;
            m_Zones.CollectionChanged += UiZones_CollectionChanged;
            // Hint parameters are updated last, after zones, the current zone and all
            // subscriptions are in place.
            UpdateHintParameters();
        }
        #endregion Constructor
    }
}
