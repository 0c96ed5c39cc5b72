/*
 * Builds the predictive heatmap for a snapshot and switches the planning map between its panels.
 * BuildHeatmapAsync runs in three stages: signal data, point weights, then a Delaunay
 * triangulation. Each stage reuses what is cached on the snapshot or computes it on a background
 * task and stores it there, then a visualization element is rendered and attached to the current
 * zone's planning element. TryChangeMapPanelType tears down the panel being left, remembers the
 * previous panel when an editing panel opens, sets up the new panel and then sets heatmap, marker
 * and floor cutout visibility. Helpers map data objects (zones, snapshots, routers) back to their
 * view models, and event handlers keep the current zone and bound properties in step with the
 * project data.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using BaseFramework.Diagnostics;
using BaseFramework.ViewModels;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Controls;
using LorlaTo.Controls.Planning;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Models;
using LorlaTo.Core.Heatmaps.Render;
using LorlaTo.Core.Heatmaps.Shapes;
using LorlaTo.Properties;
using static LorlaTo.ViewModels.DgBox;
using static LorlaTo.ViewModels.Planning.MapPanelType;
using static LorlaTo.ViewModels.Planning.PredictiveInfoPanelType;

namespace LorlaTo.ViewModels.Planning
{
    public partial class ProjectViewModel : ProjectBaseViewModel
    {
        #region Build Predictive Heatmap

        /// <summary>
        /// Predictive Heatmap Building.
        /// </summary>
        private async Task BuildHeatmapAsync(Snapshot snapshot, double step, double maxBoxOptimize, CancellationToken token)
        {
            // Router centres are set from the current zone's heatmap step before any stage runs.
            // This happens even if the method returns early because the build is stale.
            ZoneCurrent.SnapshotCurrent.SetRoutersCenterDependingOnStep(ZoneCurrent.StepHeatmap);

            // The zone is captured now so that, after the long signal calculation, the code can
            // check whether it was removed from the project.
            var zone = snapshot.Parent;
            // Progress is measured in three stages (weights, triangulation, rendering).
            // m_BuildingHeatmapStep counts the finished stages and is read later to work out the
            // progress percentage.
            m_BuildingHeatmapStepCount = 3.0;
            m_BuildingHeatmapStep = 0;

            // Return if we build heatmap for another snapshot
            if (token.IsCancellationRequested || ZoneCurrent.SnapshotCurrent.Prototype != snapshot)
                return;

            // A build that starts while another is still shown keeps its current progress value
            // instead of dropping back to the minimum.
            if (!IsProgressBuildHeatmap)
                ProgressBuildHeatmap = MINIMUM_PROGRESS_VALUE;

            // Weights stay null when the snapshot has no cached weights and no signal data. In
            // that case triangulation is skipped and rendering gets null weights.
            ReadOnlyDictionary<Point, WgPack> weights = null;

            IsProgressBuildHeatmap = true;

            // Return if we build heatmap for another snapshot
            if (token.IsCancellationRequested || ZoneCurrent.SnapshotCurrent.Prototype != snapshot)
                return;

            // Cached weights mean the signal data and weight stages are skipped entirely. The
            // stage counter then stays at 0 for this part.
            if (snapshot.Weights == null)
            {
                // Holds the newly calculated signal data first, then the snapshot's stored signal
                // data.
                ClassicHeatmap heat;

                // Get heatmap data from Heatmap Engine if any access point in the building is checked.
                if (snapshot.IsAnyAccessPointInBuildingChecked)
                {
                    // The signal calculation runs on a pool thread. Its inputs go in as a named
                    // tuple state object rather than being captured by the lambda, and the lambda
                    // unpacks them.
                    heat = await Task.Factory.StartNew(x =>
                                                            {
                                                                var state = ((Snapshot Snapshot, double Step, double MaxBoxOptimize, CancellationToken Token))x;
                                                                Snapshot s = state.Snapshot;
                                                                double stp = state.Step;
                                                                double boxOptimize = state.MaxBoxOptimize;
                                                                var tkn = state.Token;
                                                                return App.PlanningProjectManagement.CalculationHeatmap(
                                                                                            s,
                                                                                            stp,
                                                                                            boxOptimize,
                                                                                            tkn);
                                                            },
                                                       (
                                                           Snapshot: snapshot,
                                                           Step: step,
                                                           MaxBoxOptimize: maxBoxOptimize,
                                                           Token: token
                                                       ));

                    // Stop if the view model was disposed or the zone or snapshot was removed during heatmap generation.
                    if (m_IsDisposed || !Prototype.Zones.Contains(zone) || !zone.Snapshots.Contains(snapshot))
                        return;

                    // Add new heatmap data point to snapshot HeatmapDataPoint
                    if (heat is { Count: > 0 })
                    {
                        // Add generated points to other points 
                        if (snapshot.HeatmapDataPoints is not null)
                        {
                            // Merges the new signal data into the stored data point by point. For
                            // a point already stored, only MACs not yet recorded are added, so an
                            // existing value for a MAC is kept rather than overwritten.
                            foreach (KeyValuePair<Point, Dictionary<Mac, double>> pointGenerated in heat)
                            {
                                if (snapshot.HeatmapDataPoints.TryGetValue(pointGenerated.Key, out var macs))
                                {
                                    foreach (KeyValuePair<Mac, double> mac in pointGenerated.Value)
                                    {
                                        if (!macs.ContainsKey(mac.Key))
                                            macs.Add(mac.Key, mac.Value);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With no stored data yet, the newly calculated dictionary becomes the
                            // snapshot's data as is.
                            snapshot.HeatmapDataPoints = heat;
                        }
                    }
                }

                // Re-reads the stored data so that weights are built from the merged set. When no
                // access point is checked, this is whatever the snapshot already held.
                heat = snapshot.HeatmapDataPoints;

                // Calculate heatmap (painting strength) if snapshot.WightPack is empty
                if (heat is not null)
                {
                    // Weights are cached on the snapshot, so the next build takes the else branch
                    // and skips both the signal and weight stages.
                    weights = snapshot.Weights = Painter.GetHeatmapPointWeights(snapshot, heat);
                }

                // The first stage counts as done only if the build was not cancelled.
                if (!token.IsCancellationRequested)
                {
                    m_BuildingHeatmapStep = 1.0;
                }
            }
            else
            {
                // Get Heat weight data from snapshot if snapshot.WightPack is not empty
                weights = snapshot.Weights;
            }

            // Return if we build heatmap for another snapshot
            if (token.IsCancellationRequested || ZoneCurrent.SnapshotCurrent.Prototype != snapshot)
                return;

            // The triangulation is computed only when none is cached and there is at least one
            // weighted point. Otherwise the cached value is used, which can be null.
            ITriangulation triangulation;
            if (snapshot.Triangulation == null && (weights != null && 0 < weights.Count))
            {
                // The Delaunay triangulation runs on a pool thread over a copy of the weight keys.
                // It reports progress through DelaunayTriangulation_ProgressChanged and stops on
                // the token.
                triangulation = await Task.Factory.StartNew(arg =>
                {
                    var state = ((List<Point> Weights, CancellationToken Token, DelaunayTriangulation.ProgressHandler Handler))arg;
                    var lst = state.Weights;
                    var tkn = state.Token;
                    var hnd = state.Handler;

                    return Painter.GetDelaunayTriangulation(lst, tkn, hnd);
                },
                (
                    Weights: weights.Keys.ToList(),
                    Token: token,
                    Handler: (DelaunayTriangulation.ProgressHandler)DelaunayTriangulation_ProgressChanged
                ));

                // The second stage counts as done only if triangulation ran and was not cancelled.
                // A cached triangulation leaves the counter where it was.
                if (!token.IsCancellationRequested)
                    m_BuildingHeatmapStep = 2.0;
            }
            else
            {
                // Reusing the cached triangulation avoids recomputing it when only the rendering
                // has to be redone.
                triangulation = snapshot.Triangulation;
            }

            // Return if we build heatmap for another snapshot
            if (token.IsCancellationRequested)
                return;

            // Stores the triangulation on the snapshot so that later builds can reuse it.
            snapshot.Triangulation = triangulation;

            // Progress is finished stages over three, never below the minimum. For example, with
            // freshly computed weights and triangulation: 100 × 2 / 3 ≈ 66.7. With both cached the
            // counter is 0, so the minimum value is shown.
            ProgressBuildHeatmap = Math.Max(MINIMUM_PROGRESS_VALUE, 100.0 * m_BuildingHeatmapStep / m_BuildingHeatmapStepCount);

            // Rendered off the UI thread; the result can be null, in which case nothing is
            // applied.
            MapViewVisualizationElement predictiveHeatmapElement;

            // Renders the element in the visualization type chosen in the settings. The Progress
            // object receives UpdateProgressBuildHeatmapVisualization and the token, which lets
            // rendering report progress and see cancellation.
            predictiveHeatmapElement = await Task.Factory.StartNew(arg =>
                                            {
                                                var state = ((Snapshot Snapshot, ITriangulation Triangulation, ReadOnlyDictionary<Point, WgPack> Weights, VisualizationType HeatmapType, Progress Progress))arg;
                                                Snapshot snap = state.Snapshot;
                                                var trgls = state.Triangulation;
                                                var wgts = state.Weights;
                                                VisualizationType heatmapType = state.HeatmapType;
                                                Progress progress = state.Progress;

                                                MapViewVisualizationElement element = Painter.GetVisualizationElement(snap, trgls, wgts, heatmapType, progress: progress);

                                                return element;
                                            },
                                            (
                                                Snapshot: snapshot,
                                                Triangulation: triangulation,
                                                Weights: weights,
                                                HeatmapType: AppSettings.Default.PredictiveVisualizationTypeCurrent,
                                                Progress: new Progress(UpdateProgressBuildHeatmapVisualization, token, null)
                                            ));

            // The triangulation overlay is created only in dev builds with the triangulation
            // setting on. Otherwise null is assigned, which clears any earlier overlay.
            MapViewTriangulationElement triangulationElement = App.IsDev && AppSettings.Default.IsTriangulationVisible ? Painter.GetTriangulationElement(triangulation) : null;

            // Checked after rendering, because the user may have switched snapshot, panel or
            // cancelled while the render task ran.
            if (IsHeatmapVisualizationApplySuppressed(token) || predictiveHeatmapElement is null)
                return;

            // Re-create rectangular surface
            snapshot.RecreateRectangularSurface(weights, triangulation);

            // Checked again because rebuilding the rectangular surface happens between the two
            // checks.
            if (IsHeatmapVisualizationApplySuppressed(token) || predictiveHeatmapElement is null)
                return;

            predictiveHeatmapElement.IsIsolineBordersVisible = App.IsDev && AppSettings.Default.IsIsolinesVisible;

            // The element goes to ZoneCurrent's planning element, and the suppression checks above
            // guard that it still belongs to this build.
            ZoneCurrent.MapViewPlanningElement.VisualizationElement = predictiveHeatmapElement;
            ZoneCurrent.MapViewPlanningElement.TriangulationElement = triangulationElement;

            // The legend is refreshed after the new element is in place so it reflects the
            // rendered data.
            VisualizationParameters?.Legend.Refresh();

            // Local wrapper around the same suppression check, used for the last exit before
            // progress is reset.
            bool CancellationEnabled()
            {
                return IsHeatmapVisualizationApplySuppressed(token);
            }

            if (CancellationEnabled())
                return;

            // Setting 100 only when it is not already 100 avoids raising one more progress
            // notification that would go straight back to 0.
            if (m_ProgressBuildHeatmap != 100.0)
            {
                // Sync setting ProgressBuildHeatmap only once for minimize progress events loop
                ProgressBuildHeatmap = 100.0;
            }

            // Hides the progress indicator and resets its value so the next build starts from the
            // minimum.
            IsProgressBuildHeatmap = false;
            ProgressBuildHeatmap = 0;
        }

        /// <summary>
        /// Predictive Rays Heatmap Building.
        /// </summary>
        public async Task BuildRaysHeatmapAsync(CancellationToken token)
        {
            // The rays heatmap has one rendering stage only, so the stage counter is reset to 1.
            m_BuildingHeatmapStepCount = 1.0;
            m_BuildingHeatmapStep = 0;

            ZoneCurrent.SnapshotCurrent.SetRoutersCenterDependingOnStep(ZoneCurrent.StepHeatmap);

            MapViewVisualizationElement predictiveHeatmapElement;

            // Always renders RSSI for the current snapshot with the zone's heatmap step, whatever
            // visualization type is set. The token is passed to StartNew as well, so a token
            // already cancelled gives a cancelled task and the await throws an
            // OperationCanceledException.
            predictiveHeatmapElement = await Task.Factory.StartNew(
                                                                   arg =>
                                                                   {
                                                                       var state = ((Snapshot Snapshot, VisualizationType HeatmapType, double Step, CancellationToken Cancel))arg;
                                                                       Snapshot snapshot = state.Snapshot;
                                                                       VisualizationType heatmapType = state.HeatmapType;
                                                                       var step = state.Step;
                                                                       CancellationToken tk = state.Cancel;

                                                                       MapViewVisualizationElement element = Painter.GetVisualizationElement(snapshot, heatmapType, step, tk);

                                                                       return element;
                                                                   },
                                                                   (
                                                                       Snapshot: ZoneCurrent.SnapshotCurrent.Prototype,
                                                                       HeatmapType: VisualizationType.Rssi,
                                                                       Step: ZoneCurrent.StepHeatmap,
                                                                       Cancel: token
                                                                   ), token);

            // The element is applied only when it exists, the current zone and its planning
            // element are still there, and the build is not suppressed. Otherwise the previous
            // visualization stays.
            if (predictiveHeatmapElement is not null && ZoneCurrent is not null && ZoneCurrent.MapViewPlanningElement is not null && !IsHeatmapVisualizationApplySuppressed(token))
            {
                ZoneCurrent.MapViewPlanningElement.VisualizationElement = predictiveHeatmapElement;
            }
        }


        #endregion

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // When the map view context menu closes, the wall tool is flagged to refresh its
            // hovered element.
            if (args.PropertyName == nameof(IsMapViewContextMenuVisible) && !IsMapViewContextMenuVisible && ZoneCurrent is not null)
            {
                ZoneCurrent.MapViewWallTool.IsUpdatedHoveredElement = true;
            }
        }

        /// <summary>
        /// Switches the map panel. With silent set, the unsaved floor alignment prompt is skipped.
        /// The switch also needs any running floor cutout task to be interrupted and the panel to
        /// actually change; otherwise nothing happens.
        /// </summary>
        public void TryChangeMapPanelType(MapPanelType type, bool silent = false)
        {
            if (silent || TryExitAlignLevelsMode(type))
            {
                // A null cutting view model counts as ended, so the switch goes ahead.
                var roomSurfacesTaskIsEnded = m_BuildingOverlapCuttingViewModel?.InterruptIfEnabled() ?? true;
                if (roomSurfacesTaskIsEnded && m_MapPanelType != type)
                {
                    // Sync to storage data Walls if it changed
                    switch (m_MapPanelType)
                    {
                        // The first switch tears down the panel being left. m_OldMapPanelType
                        // records the panel that was active when one of the editing panels
                        // (Layout, AlignLevels, FloorCutouts) is entered. For example, Heatmap to
                        // Layout records Heatmap and Layout to AlignLevels records Layout, but
                        // AlignLevels to Layout records nothing.
                        case Layout:
                            if (ZoneCurrent is not null)
                            {
                                ZoneCurrent.WallsCurrent.HasChanges = false;

                                // Leaving Layout puts the wall tool back into Move mode and
                                // recomputes wall corners from the tool's joints, so walls changed
                                // while editing keep joined corners.
                                if (ZoneCurrent.MapViewWallTool.WallToolModeType != MapViewWallToolModeType.Move)
                                {
                                    ZoneCurrent.MapViewWallToolModeType = MapViewWallToolModeType.Move;

                                    var wallElements = ZoneCurrent.MapViewPlanningElement.Walls.Elements.ToList();
                                    MapViewWallJoints.SetWallsCorners(wallElements,
                                                                      ZoneCurrent.MapViewWallTool.Joints.WallJoints);
                                }
                            }

                            if (type == AlignLevels || type == FloorCutouts)
                            {
                                m_OldMapPanelType = m_MapPanelType;
                            }

                            break;

                        case AlignLevels:
                            if (ZoneCurrent is not null)
                            {
                                // The navigator is read before UpdateZones(null, null) clears the
                                // aligned zone, because afterwards it can no longer be reached.
                                var alignedMapViewNavigator = m_BuildingAlignLevelsViewModel.AlignedZone?.SnapshotCurrent
                                    ?.ZoomSelectorViewModel.Navigator;
                                m_BuildingAlignLevelsViewModel.UpdateZones(null, null);

                                if (alignedMapViewNavigator is not null)
                                {
                                    // Resets the aligned zone's view to its original rectangle so
                                    // no alignment zoom stays behind.
                                    alignedMapViewNavigator.FitRectangle = alignedMapViewNavigator.OriginRectangle;
                                    alignedMapViewNavigator.Update();
                                }
                            }

                            if (type == FloorCutouts)
                            {
                                m_OldMapPanelType = m_MapPanelType;
                            }

                            break;

                        case FloorCutouts:
                            if (type == Layout || type == AlignLevels)
                            {
                                m_OldMapPanelType = m_MapPanelType;
                            }
                            // Leaving floor cutouts drops the cutting view model. This also means
                            // the interruption check above has no cutting task to wait on next
                            // time.
                            BuildingOverlapCuttingViewModel = null;
                            break;

                        // Moving from Heatmap to CuttingHeatmap keeps the rendered heatmap and any
                        // running build. Every other target clears the visualization, cancels the
                        // build and resets progress.
                        case Heatmap:
                            if (type != LorlaTo.ViewModels.Planning.MapPanelType.CuttingHeatmap)
                            {
                                if (ZoneCurrent is not null)
                                {
                                    ZoneCurrent.MapViewPlanningElement.VisualizationElement = null;
                                }

                                CancelBuildHeatmap();
                                IsProgressBuildHeatmap = false;
                                ProgressBuildHeatmap = 0.0;

                                if (type == Layout || type == AlignLevels || type == FloorCutouts)
                                {
                                    m_OldMapPanelType = m_MapPanelType;
                                }
                            }
                            else
                            {
                                if (type == Layout || type == AlignLevels || type == FloorCutouts)
                                {
                                    m_OldMapPanelType = m_MapPanelType;
                                }
                            }

                            break;

                        default:
                            if (type == Layout || type == AlignLevels || type == FloorCutouts)
                            {
                                m_OldMapPanelType = m_MapPanelType;
                            }

                            break;
                    }

                    // The previous panel is captured before the property changes, so the Heatmap
                    // case below can tell whether it came from CuttingHeatmap.
                    MapPanelType lastType = MapPanelType;
                    MapPanelType = type;

                    // The second switch sets up the panel being entered.
                    switch (type)
                    {
                        case Layout:
                            if (ZoneCurrent is not null)
                            {
                                ZoneCurrent.MapViewWallToolModeType = MapViewWallToolModeType.Move;
                            }
                            IsSettingsPanelOpen = false;
                            IsPreviewHeatmapSettingsPanelOpen = false;
                            break;

                        case MapPanelType.Snapshot:
                            if (ZoneCurrent is not null)
                            {
                                ZoneCurrent.IsAvailableCalibrating = false;
                                ZoneCurrent.IsCreatedZone = false;

                                // The snapshot panel redraws the heatmap only in preview heatmap
                                // mode.
                                if (IsInPreviewHeatmapMode)
                                    BuildHeatmap();
                            }
                            IsSettingsPanelOpen = false;
                            break;

                        case AlignLevels:
                            // Picks the reference and aligned floors first, so the checks below
                            // see the current pair.
                            UpdateFloorsAlignLevels();

                            // If the reference zone exists and is not the current zone, its
                            // heatmap and markers are hidden. Otherwise the aligned zone's are
                            // hidden, when set. Floor cutouts are shown only if the panel rules
                            // allow them.
                            if (m_BuildingAlignLevelsViewModel.ReferenceZone is not null &&
                                m_BuildingAlignLevelsViewModel.ReferenceZone != ZoneCurrent)
                            {
                                m_BuildingAlignLevelsViewModel.ReferenceZone.MapViewPlanningElement.IsHeatmapVisible =
                                    false;

                                m_BuildingAlignLevelsViewModel.ReferenceZone.MapViewPlanningElement.IsMarkersVisible =
                                    false;

                                m_BuildingAlignLevelsViewModel.ReferenceZone.MapViewPlanningElement.OverlapCutting.
                                    IsVisible =
                                        IsFloorCutoutsVisibleInMapView(type);
                            }
                            else if (m_BuildingAlignLevelsViewModel.AlignedZone is not null)
                            {
                                m_BuildingAlignLevelsViewModel.AlignedZone.MapViewPlanningElement.IsHeatmapVisible =
                                    false;

                                m_BuildingAlignLevelsViewModel.AlignedZone.MapViewPlanningElement.IsMarkersVisible =
                                    false;

                                m_BuildingAlignLevelsViewModel.AlignedZone.MapViewPlanningElement.OverlapCutting.
                                    IsVisible =
                                        IsFloorCutoutsVisibleInMapView(type);
                            }
                            m_BuildingAndZoneListViewModel.RemoveMultiHighlight(false);
                            IsSettingsPanelOpen = false;
                            IsPreviewHeatmapSettingsPanelOpen = false;
                            break;

                        case FloorCutouts:
                            BuildingOverlapCuttingViewModel = new CuttingViewModel(ZoneCurrent, CuttingViewModel.CuttingType.Overlap);
                            // Starts with the hand tool when the building overlap already has a
                            // non-empty cutting, and with the polyline tool when there is none to
                            // edit yet.
                            m_BuildingOverlapCuttingViewModel.CuttingToolTypeCurrent = ZoneCurrent.Prototype.Overlap.Cuttings.Any(o => !o.IsEmpty()) ?
                                                                                        CuttingToolType.Hand :
                                                                                        CuttingToolType.Polyline;
                            // Points the cutting tool at the current zone's planning element and
                            // its overlap layer so new cuttings are drawn there.
                            m_BuildingOverlapCuttingViewModel.CuttingTool.TargetElement = ZoneCurrent.MapViewPlanningElement;
                            m_BuildingOverlapCuttingViewModel.CuttingTool.CuttingLayer = ZoneCurrent.MapViewPlanningElement.OverlapCutting;
                            IsSettingsPanelOpen = false;
                            IsPreviewHeatmapSettingsPanelOpen = false;
                            break;

                        case Heatmap:
                            // Coming back from CuttingHeatmap, the heatmap was kept, so it is not
                            // rebuilt.
                            if (lastType != LorlaTo.ViewModels.Planning.MapPanelType.CuttingHeatmap)
                            {
                                IsPreviewHeatmapSettingsPanelOpen = false;
                                BuildHeatmap();
                            }
                            else
                            {
                                IsPreviewHeatmapSettingsPanelOpen = false;
                            }
                            break;
                        default:
                            IsSettingsPanelOpen = false;
                            IsPreviewHeatmapSettingsPanelOpen = false;
                            break;
                    }

                    if (ZoneCurrent is not null)
                    {
                        // The heatmap is visible on the Heatmap and CuttingHeatmap panels and in
                        // preview heatmap mode. Markers are visible only on the first two.
                        ZoneCurrent.MapViewPlanningElement.IsHeatmapVisible = type == Heatmap ||
                                                                              type ==
                                                                              LorlaTo.ViewModels.Planning.
                                                                                  MapPanelType.CuttingHeatmap ||
                                                                              IsInPreviewHeatmapMode;
                        ZoneCurrent.MapViewPlanningElement.IsMarkersVisible = type == Heatmap || type ==
                                                                              LorlaTo.ViewModels.Planning.
                                                                                  MapPanelType.CuttingHeatmap;
                        ZoneCurrent.MapViewPlanningElement.OverlapCutting.IsVisible = IsFloorCutoutsVisibleInMapView(type);
                    }

                    // These dependent properties are read from the panel type, so they are raised
                    // after it changes.
                    RaisePropertyChangedEvent(nameof(IsOpenZonesAndSnapshotsExplorer));
                    RaisePropertyChangedEvent(nameof(CanBuildPreviewHeatmap));
                    RaisePropertyChangedEvent(nameof(IsFastHeatmapVisible));
                    RaisePropertyChangedEvent(nameof(IsAddRouterItemMenuVisible));
                    RaisePropertyChangedEvent(nameof(IsAddRouterButtonVisible));
                    UpdateHintParameters();
                }
            }
        }

        /// <summary>
        /// Returns false only when the user picks the right hand button of the unsaved alignment
        /// dialog, which keeps align levels mode open. Leaving any other panel, or a dialog result
        /// with no case here, returns true.
        /// </summary>
        public bool TryExitAlignLevelsMode(MapPanelType type, bool isSilentExit = false)
        {
            var result = true;

            if (m_MapPanelType == AlignLevels && type != AlignLevels)
            {
                // With unsaved changes the user picks: the left button applies the alignment, the
                // middle button discards it.
                if (m_BuildingAlignLevelsViewModel.IsAlignLevelsChanged)
                {
                    var alert = App.Navigator.Alert(GetPredictiveExitFloorAlignViewModel());
                    switch (alert)
                    {
                        case DgBoxButtonResult.Left:
                            ApplyFloorAlignCommand.Execute(null);
                            break;
                        case DgBoxButtonResult.Middle:
                            CancelFloorAlignCommand.Execute(null);
                            break;
                        case DgBoxButtonResult.Right:
                            result = false;
                            break;
                    }
                }
                else if (isSilentExit)
                {
                    // With no changes, a silent exit still runs the cancel command.
                    // TryChangeMapPanelType calls this without isSilentExit, so there the cancel
                    // is not run.
                    CancelFloorAlignCommand.Execute(null);
                }
            }

            return result;
        }

        #region Analytics BuildingAndZoneListViewModel Management

        private void BuildingAndZoneListViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            switch (sender)
            {
                // When the info panel type changes, floor cutout visibility is recomputed for the
                // panel that is currently shown.
                case BuildingAndZoneListViewModel _ when args.PropertyName == nameof(BuildingAndZoneListViewModel.InfoPanelTypeCurrent):
                    if (ZoneCurrent is not null)
                    {
                        ZoneCurrent.MapViewPlanningElement.OverlapCutting.IsVisible = IsFloorCutoutsVisibleInMapView();
                    }
                    break;
            }
        }

        #endregion

        #region Floor upper-lower methods

        /// <summary>
        /// Chooses the floor pair for alignment. It re-pairs only when the pair is incomplete or
        /// the current zone is in neither slot, and in all cases refreshes the connection state at
        /// the end.
        /// </summary>
        private void UpdateFloorsAlignLevels()
        {
            if (m_BuildingAlignLevelsViewModel.ReferenceZone is null ||
                m_BuildingAlignLevelsViewModel.AlignedZone is null ||
                m_BuildingAlignLevelsViewModel.ReferenceZone != ZoneCurrent &&
                m_BuildingAlignLevelsViewModel.AlignedZone != ZoneCurrent)
            {
                // The aligned floor element is dropped before re-pairing so nothing from the old
                // pair stays drawn.
                m_BuildingAlignLevelsViewModel.MapViewTool.AlignedFloorPlanningElement = null;

                ZoneBase referenceZone = null;
                ZoneBase alignedZone = null;

                if (ZoneCurrent?.Prototype.Building is not null)
                {
                    // On floor 1 the current zone is the reference and the floor from
                    // GetUpperOrDefault is aligned to it. On any other floor the zone from
                    // GetLowerOrDefault is the reference and the current zone is aligned. A zone
                    // without a building leaves both null.
                    if (ZoneCurrent.Prototype.Floor == 1)
                    {
                        referenceZone = ZoneCurrent.Prototype;
                        alignedZone = ZoneCurrent.Prototype.GetUpperOrDefault();
                    }
                    else
                    {
                        referenceZone = ZoneCurrent.Prototype.GetLowerOrDefault();
                        alignedZone = ZoneCurrent.Prototype;
                    }
                }

                // Both zones must exist and have view models. Otherwise the pair is cleared with
                // nulls.
                if (referenceZone is not null &&
                    alignedZone is not null &&
                    TryGetZoneViewModel(referenceZone, out ZoneViewModel referenceZoneViewModel) &&
                    TryGetZoneViewModel(alignedZone, out ZoneViewModel alignedZoneViewModel))
                {
                    m_BuildingAlignLevelsViewModel.UpdateZones(referenceZoneViewModel, alignedZoneViewModel);
                }
                else
                {
                    m_BuildingAlignLevelsViewModel.UpdateZones(null, null);
                }
            }

            m_BuildingAndZoneListViewModel.RefreshAlignLevelsConnectionState();
        }

        #endregion

        #region Utilites Methods

        /// <summary>
        /// Gets zone view model by its zone data.
        /// </summary>
        /// <returns>True when the zone view model was found.</returns>
        public bool TryGetZoneViewModel(ZoneBase data, out ZoneViewModel viewModel)
        {
            // Throws once the view model is disposed, because m_Zones can no longer be relied on.
            if (m_IsDisposed)
                throw new ObjectDisposedException("Object was disposed.");

            viewModel = null;

            // Linear search that returns the first zone view model whose Prototype matches the
            // data. The out value is null when there is none.
            foreach (var zoneViewModel in m_Zones)
            {
                if (zoneViewModel.Prototype != data)
                    continue;

                viewModel = zoneViewModel;
                break;
            }

            return viewModel != null;
        }

        /// <summary>
        /// Returns null when the snapshot, its parent zone or the zone view model is missing.
        /// </summary>
        private SnapshotViewModel GetSnapshotViewModel(Snapshot snapshot)
        {
            SnapshotViewModel result = null;

            if (snapshot is not null && snapshot.Parent is not null && TryGetZoneViewModel(snapshot.Parent, out ZoneViewModel zoneViewModel))
            {
                result = zoneViewModel.Snapshots.FirstOrDefault(o => o.Prototype == snapshot);

                // Falls back to the zone's current snapshot view model, so the result may wrap a
                // different snapshot than the one asked for.
                if (result is null)
                {
                    result = zoneViewModel.SnapshotCurrent;
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves a map marker to its router view model through the router data the marker holds.
        /// A null marker gives false.
        /// </summary>
        private bool TryGetRouterViewModel(MapViewRouterElement routerElement, out RouterViewModel router)
        {
            var result = false;
            router = null;

            if (routerElement is not null)
            {
                result = TryGetRouterViewModel(routerElement.Router, out router);
            }

            return result;
        }

        /// <summary>
        /// Finds the snapshot view model of the router's parent, then the router view model whose
        /// Data is this router. Because of the snapshot fallback, the search can run over the
        /// zone's current snapshot.
        /// </summary>
        private bool TryGetRouterViewModel(Router data, out RouterViewModel router)
        {
            var result = false;
            router = null;

            if (data is not null)
            {
                var snapshotViewModel = GetSnapshotViewModel(data.Parent);

                if (snapshotViewModel is not null)
                {
                    router = snapshotViewModel.Routers.FirstOrDefault(o => o.Data == data);
                    result = router is not null;
                }
            }

            return result;
        }

        /// <summary>
        /// Updates a state of markers markers that belong to another floor.
        /// </summary>
        public void UpdatedOtherFloorsMarkersElement()
        {
            // Throws after disposal, then works on the current zone.
            if (m_IsDisposed)
                throw new ObjectDisposedException("Object was disposed.");

            UpdatedOtherFloorsMarkersElement(this.ZoneCurrent);
        }

        /// <summary>
        /// A null zone is ignored. A zone outside a building gets no markers from other floors.
        /// </summary>
        private void UpdatedOtherFloorsMarkersElement(ZoneViewModel zoneCurrent)
        {
            if (zoneCurrent is not null)
            {
                if (zoneCurrent.Prototype.Building is not null)
                {
                    // Markers of routers on other floors are built with the marker type chosen in
                    // the settings.
                    var otherFloorsMarkers = Painter.GetMapViewRouterElementsOtherFloor(zoneCurrent.Prototype,
                        AppSettings.Default.AccessPointMarkerTypeCurrent);

                    zoneCurrent.MapViewPlanningElement.MarkersElement.OtherFloorsMarkers = otherFloorsMarkers;
                }
                else
                {
                    zoneCurrent.MapViewPlanningElement.MarkersElement.OtherFloorsMarkers =
                        null;
                }
            }
        }

        #endregion

        /// <summary>
        /// Uses the panel that is currently active.
        /// </summary>
        private bool IsFloorCutoutsVisibleInMapView()
        {
            return IsFloorCutoutsVisibleInMapView(m_MapPanelType);
        }

        /// <summary>
        /// Floor cutouts show only on the Snapshot, FloorCutouts and Heatmap panels, and only while
        /// the info panel shows floor overlap. A null list view model gives false.
        /// </summary>
        private bool IsFloorCutoutsVisibleInMapView(MapPanelType type)
        {
            switch (type)
            {
                case MapPanelType.Snapshot:
                case FloorCutouts:
                case Heatmap:
                    return m_BuildingAndZoneListViewModel?.InfoPanelTypeCurrent ==
                           FloorOverlapInfo;
            }

            return false;
        }

        /// <summary>
        /// Preview mode always rebuilds. On the Heatmap panel it rebuilds when building is enabled
        /// and otherwise falls back to the Snapshot panel. On other panels nothing happens.
        /// </summary>
        public void UpdateHeatmap()
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException("Object was disposed.");

            if (IsInPreviewHeatmapMode)
            {
                BuildHeatmap();
            }
            else
            {
                if (m_MapPanelType == Heatmap)
                {
                    if (IsEnabledBuildHeatmap)
                    {
                        BuildHeatmap();
                        UpdateHintParameters();
                    }
                    else
                    {
                        TryChangeMapPanelType(MapPanelType.Snapshot);
                    }
                }
            }
        }

        #region Events

        private void Data_PropertyChanged(object sender, BaseFramework.Modeling.NotifyingPropertyChangedEventArgs args)
        {
            switch (sender)
            {
                // Mirrors the project's current zone into ZoneCurrent. If no view model matches,
                // ZoneCurrent is kept, but the AP marker property is raised either way.
                case Project _ when args.PropertyName == nameof(Project.ZoneCurrent):
                    {
                        var data = (Project)sender;
                        var zone = m_Zones.FirstOrDefault(o => o.Prototype == data.ZoneCurrent);
                        if (zone is not null)
                            ZoneCurrent = zone;
                        RaisePropertyChangedEvent(nameof(EnableApMarkersParametersChange));
                    }
                    break;
            }
        }

        private void Buildings_Changed(object sender,
                                       BaseFramework.Modeling.NotifyingCollectionChangedEventArgs<int, Building> eventArg)
        {
            // Bound building lists and flags are refreshed only for changes raised by a
            // NotifyingList of buildings.
            if (sender is BaseFramework.Modeling.NotifyingList<Building>)
            {
                RaisePropertyChangedEvent(nameof(BuildingSelectorItems));
                RaisePropertyChangedEvent(nameof(IsProjectEmpty));
                RaisePropertyChangedEvent(nameof(EnableApMarkersParametersChange));
            }
        }
        #endregion
    }
}
