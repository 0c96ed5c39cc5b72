/*
 * Tears down and rewires the project view model when it is disposed or the current zone changes,
 * and drives asynchronous heatmap building for the current zone's snapshot. Zone switching runs in
 * two halves: the preamble detaches map-tool and cutting handlers from the outgoing zone and
 * cancels pending builds, and the postscript attaches the same handlers to the incoming zone, sets
 * layer visibility from the map panel type, and may switch panel or start a build. BuildHeatmap is
 * the single build entry point; it serialises passes through m_IsHeatmapProcessing,
 * m_IsHeatmapDirty and m_HeatmapCts and picks the rays, raster or step-based calculation. The
 * raster path computes grids and SIR on thread-pool tasks, optionally with a rough first pass,
 * then paints a visualization element and assigns it to the zone's map element. After every await
 * it re-checks that disposal, cancellation, the zone and the snapshot still allow the result to be
 * applied.
 */
using BaseFramework.Diagnostics;
using BaseFramework.Modeling;
using BaseFramework.Modeling.Scenarios;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Controls;
using LorlaTo.Controls.Planning;
using LorlaTo.Core;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Render;
using LorlaTo.Resources;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using Size = System.Windows.Size;

namespace LorlaTo.ViewModels.Planning
{
    public partial class ProjectViewModel : ProjectBaseViewModel
    {
        #region Methods

        /// <summary>Disposes all resources accociated with this instance.</summary>
        public override void Dispose()
        {
            // The guard makes this class's own teardown run once, while base.Dispose still runs on
            // every call.
            if (!m_IsDisposed)
            {
                App.PlanningProjectManagement.ProgressChanged -= ProjectManagement_ProgressChanged;

                // Both builds are cancelled before handlers and zones are torn down. m_IsDisposed
                // is still false here, so CancelBuildHeatmap does not throw its
                // ObjectDisposedException.
                CancelRouterMoveHeatmapBuild();
                CancelBuildHeatmap();
                // The settings-change token source is cancelled, then disposed and cleared, so a
                // second Dispose finds nothing left to cancel.
                m_ChangingSettingsHeatmapCancelTokenSource?.Cancel();
                m_ChangingSettingsHeatmapCancelTokenSource?.Dispose();
                m_ChangingSettingsHeatmapCancelTokenSource = null;

                m_PopupHeatmapPosition = null;
                m_PopupHeatmapAccessPoints = null;
                m_PopupRouterHeightAlert = null;

                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
                AppVisualState.Default.DpiChanged -= UI_DpiChanged;

                // ChangingZoneCurrentPostscript attaches these tool handlers to the current zone,
                // so they are detached from it here.
                if (ZoneCurrent != null)
                {
                    ZoneCurrent.MapViewWallTool.OpenContextMenu -= MapViewWallTool_OpenContextMenu;
                    ZoneCurrent.MapViewRouterTool.OpenContextMenu -= MapViewRouterTool_OpenContextMenu;
                    ZoneCurrent.MapViewRouterTool.OriginPositionChanged -= MapViewRouterTool_OriginPositionChanged;
                    ZoneCurrent.MapViewRouterTool.RouterMoved -= MapViewTool_RouterMoved;
                    ZoneCurrent.MapViewVisualizationTool.OriginPositionChanged -= MapViewVisualizationTool_OriginPositionChanged;
                    ZoneCurrent.MapViewVisualizationTool.OpenPopup -= MapViewVisualizationTool_OpenPopup;
                    ZoneCurrent.MapViewVisualizationTool.SelectedRouterChanged -= MapViewVisualizationTool_SelectedRouterChanged;
                    ZoneCurrent.MapViewVisualizationTool.RouterMoved -= MapViewTool_RouterMoved;
                    ZoneCurrent.MapViewVisualizationTool.OpenContextMenu -= MapViewVisualizationTool_OpenContextMenu;
                    ZoneCurrent.CuttingViewModel.CuttingTool.OriginPositionChanged -= MapCuttingTool_OriginPositionChanged;
                }

                Prototype.PropertyChanged -= Data_PropertyChanged;
                Prototype.Buildings.Changed -= Buildings_Changed;
                Prototype.Zones.Changed -= Zones_Changed;

                // Iterating backwards keeps RemoveAt from shifting indexes that are still to be
                // visited. Each zone view model is unhooked before it is disposed.
                for (int zIndex = m_Zones.Count - 1; 0 <= zIndex; zIndex--)
                {
                    m_Zones[zIndex].PropertyChanged -= ZoneViewModel_PropertyChanged;
                    m_Zones[zIndex].Dispose();
                    m_Zones.RemoveAt(zIndex);
                }

                if (m_BuildingAndZoneListViewModel != null)
                {
                    m_BuildingAndZoneListViewModel.PropertyChanged -= BuildingAndZoneListViewModel_PropertyChanged;
                    m_BuildingAndZoneListViewModel.Dispose();
                    m_BuildingAndZoneListViewModel = null;
                }

                if (m_BuildingAlignLevelsViewModel != null)
                {
                    m_BuildingAlignLevelsViewModel.Dispose();
                    m_BuildingAlignLevelsViewModel = null;
                }

                if (m_BuildingOverlapCuttingViewModel != null)
                {
                    m_BuildingOverlapCuttingViewModel.Applied -= BuildingOverlapCuttingViewModel_Applied;
                    m_BuildingOverlapCuttingViewModel.Cancelled -= BuildingOverlapCuttingViewModel_Cancelled;
                    m_BuildingOverlapCuttingViewModel.Dispose();
                    m_BuildingOverlapCuttingViewModel = null;
                }

                m_VisualizationParameters?.Dispose();
                m_VisualizationParameters = null;

                // These collections live on App rather than on this instance, so every other
                // reader of them sees them emptied.
                App.PlanningMaterialManagement.Materials.Clear();
                App.ParametersProvider.Vendors.Clear();

                // Set only after all teardown, so the cancel calls above still pass their disposal
                // checks.
                m_IsDisposed = true;
            }
            base.Dispose();
        }

        /// <summary>
        /// Runs with the outgoing zone before the current zone changes. It removes each handler
        /// that the postscript adds, so repeated switches never stack subscriptions. For an
        /// instance that is not a ZoneViewModel, the unhooking is skipped but both builds are still
        /// cancelled.
        /// </summary>
        public override void ChangingZoneCurrentPreamble(ZoneBaseViewModel instance)
        {
            if(instance is ZoneViewModel viewModel)
            {
                // Drops the painted heatmap from the outgoing zone's map element.
                viewModel.MapViewPlanningElement.VisualizationElement = null;
                viewModel.MapViewWallTool.OpenContextMenu -= MapViewWallTool_OpenContextMenu;
                viewModel.MapViewRouterTool.OpenContextMenu -= MapViewRouterTool_OpenContextMenu;
                viewModel.MapViewRouterTool.OriginPositionChanged -= MapViewRouterTool_OriginPositionChanged;
                viewModel.MapViewRouterTool.RouterMoved -= MapViewTool_RouterMoved;
                viewModel.MapViewVisualizationTool.OriginPositionChanged -= MapViewVisualizationTool_OriginPositionChanged;
                viewModel.MapViewVisualizationTool.OpenPopup -= MapViewVisualizationTool_OpenPopup;
                viewModel.MapViewVisualizationTool.SelectedRouterChanged -= MapViewVisualizationTool_SelectedRouterChanged;
                viewModel.MapViewVisualizationTool.RouterMoved -= MapViewTool_RouterMoved;
                viewModel.MapViewVisualizationTool.OpenContextMenu -= MapViewVisualizationTool_OpenContextMenu;
                viewModel.CuttingViewModel.Applied -= CuttingViewModel_Applied;
                viewModel.CuttingViewModel.Cancelled -= CuttingViewModel_Cancelled;
                viewModel.CuttingViewModel.CuttingTool.OriginPositionChanged -= MapCuttingTool_OriginPositionChanged;
            }
            // A build in flight checks its token after each await and returns, instead of writing
            // a result into the incoming zone's map element.
            CancelRouterMoveHeatmapBuild();
            CancelBuildHeatmap();
        }

        /// <summary>
        /// Runs with the incoming zone after the switch. It mirrors the preamble's unhooking, then
        /// decides from m_MapPanelType whether to change panel or rebuild the heatmap.
        /// </summary>
        public override void ChangingZoneCurrentPostscript(ZoneBaseViewModel instance)
        {
            if (instance is ZoneViewModel viewModel)
            {
                viewModel.MapViewWallTool.OpenContextMenu += MapViewWallTool_OpenContextMenu;
                viewModel.MapViewRouterTool.OpenContextMenu += MapViewRouterTool_OpenContextMenu;
                viewModel.MapViewRouterTool.OriginPositionChanged += MapViewRouterTool_OriginPositionChanged;
                viewModel.MapViewRouterTool.RouterMoved += MapViewTool_RouterMoved;
                viewModel.MapViewVisualizationTool.OriginPositionChanged += MapViewVisualizationTool_OriginPositionChanged;
                viewModel.MapViewVisualizationTool.OpenPopup += MapViewVisualizationTool_OpenPopup;
                viewModel.MapViewVisualizationTool.SelectedRouterChanged += MapViewVisualizationTool_SelectedRouterChanged;
                viewModel.MapViewVisualizationTool.RouterMoved += MapViewTool_RouterMoved;
                viewModel.MapViewVisualizationTool.OpenContextMenu += MapViewVisualizationTool_OpenContextMenu;
                viewModel.CuttingViewModel.Applied += CuttingViewModel_Applied;
                viewModel.CuttingViewModel.Cancelled += CuttingViewModel_Cancelled;
                viewModel.CuttingViewModel.CuttingTool.OriginPositionChanged += MapCuttingTool_OriginPositionChanged;
                // The heatmap layer shows in the Heatmap and CuttingHeatmap panels and in preview
                // mode. Markers show only in those two panels.
                viewModel.MapViewPlanningElement.IsHeatmapVisible = m_MapPanelType == MapPanelType.Heatmap || m_MapPanelType == MapPanelType.CuttingHeatmap || IsInPreviewHeatmapMode;
                viewModel.MapViewPlanningElement.IsMarkersVisible = m_MapPanelType == MapPanelType.Heatmap || m_MapPanelType == MapPanelType.CuttingHeatmap;
                RaisePropertyChangedEvent("AccessPointListViewModel");
                viewModel.MapViewPlanningElement.OverlapCutting.IsVisible = IsFloorCutoutsVisibleInMapView();
                UpdatedOtherFloorsMarkersElement(viewModel);
                // Only the Snapshot, Heatmap and AlignLevels cases can set this flag. For Snapshot
                // and Heatmap it is set when the zone's IsCreatedZone is false. For AlignLevels it
                // is set when the zone has no building.
                var newOptionRequired = false;
                switch (m_MapPanelType)
                {
                    case MapPanelType.Snapshot:
                    case MapPanelType.Heatmap:
                        newOptionRequired = !viewModel.IsCreatedZone;
                        break;
                    case MapPanelType.AlignLevels:
                        // A zone in a building refreshes the floor alignment. A zone outside any
                        // building clears the alignment zones and falls through to the panel
                        // decision below.
                        if(viewModel.Prototype.Building != null)
                        {
                            UpdateFloorsAlignLevels();
                        }
                        else
                        {
                            m_BuildingAlignLevelsViewModel.UpdateZones(null, null);
                            newOptionRequired = true;
                        }
                        break;
                }
                if (newOptionRequired)
                {
                    // For example, a Heatmap panel with building enabled goes straight to
                    // BuildHeatmap. A Snapshot or AlignLevels panel settles on Snapshot and builds
                    // only in preview mode.
                    if (IsEnabledBuildHeatmap)
                    {
                        if (m_MapPanelType == MapPanelType.Snapshot || m_MapPanelType == MapPanelType.AlignLevels)
                        {
                            TryChangeMapPanelType(MapPanelType.Snapshot);
                            RaisePropertyChangedEvent("CanBuildPreviewHeatmap");
                            RaisePropertyChangedEvent("IsInPreviewHeatmapMode");
                            if (IsInPreviewHeatmapMode)
                            {
                                BuildHeatmap();
                            }
                        }
                        else if (m_MapPanelType == MapPanelType.Layout || m_MapPanelType == MapPanelType.FloorCutouts)
                        {
                            TryChangeMapPanelType(MapPanelType.Layout);
                        }
                        else
                        {
                            BuildHeatmap();
                        }
                    }
                    else if (m_MapPanelType == MapPanelType.AlignLevels || m_MapPanelType == MapPanelType.Heatmap)
                    {
                        IsProgressBuildHeatmap = false;
                        ProgressBuildHeatmap = 0;
                        TryChangeMapPanelType(MapPanelType.Snapshot);
                    }
                    else if (m_MapPanelType == MapPanelType.Snapshot && AppSettings.Default.IsRaysMethodEnabled)
                    {
                        RaisePropertyChangedEvent("CanBuildPreviewHeatmap");
                        RaisePropertyChangedEvent("IsFastHeatmapVisible");
                        BuildHeatmap();
                    }
                }
                viewModel.SnapshotCurrent.RouterListViewModel.UpdateRootElement();
                // Showing a zone whose current snapshot has no routers marks the project layout as
                // checked, and the flag is never cleared here.
                if (!IsCheckedProjectLayout && !viewModel.Prototype.SnapshotCurrent.IsExistsRouters)
                {
                    IsCheckedProjectLayout = true;
                }

                RaisePropertyChangedEvent("ZoneSelectorItems");
            }
            // Raised for every instance, including ones that are not a ZoneViewModel.
            RaisePropertyChangedEvent("HasZoneCurrent");
            UpdateHintParameters();
        }

        /// <summary>
        /// Returns to the panel that was active before overlap cutting. A former Heatmap panel
        /// becomes Snapshot when heatmap building is disabled.
        /// </summary>
        private void BuildingOverlapCuttingViewModel_Cancelled(object sender, EventArgs args)
        {
            TryChangeMapPanelType((m_OldMapPanelType == MapPanelType.Heatmap && !IsEnabledBuildHeatmap) ? MapPanelType.Snapshot : m_OldMapPanelType);
        }

        private void BuildingOverlapCuttingViewModel_Applied(object sender, EventArgs args)
        {
            // Applying cutouts also clears the current zone's stored heatmap values before it
            // applies the same panel fallback as cancelling.
            ZoneCurrent?.Prototype.ClearAllHeatmapValues();
            TryChangeMapPanelType((m_OldMapPanelType == MapPanelType.Heatmap && !IsEnabledBuildHeatmap) ? MapPanelType.Snapshot : m_OldMapPanelType);
        }

        /// <summary>
        /// Resets the cached heatmap data for the current zone's building and refreshes the preview
        /// bindings. It rebuilds only when the Heatmap panel or preview mode is showing.
        /// </summary>
        public void RefreshHeatmapVisualization()
        {
            if (!m_IsDisposed && ZoneCurrent != null)
            {
                ResetHeatmapCacheForBuilding(ZoneCurrent.Prototype.Building);
                RaisePropertyChangedEvent("CanBuildPreviewHeatmap");
                RaisePropertyChangedEvent("IsFastHeatmapVisible");
                if (m_MapPanelType == MapPanelType.Heatmap || IsInPreviewHeatmapMode)
                {
                    BuildHeatmap();
                }
            }
        }

        /// <summary>
        /// Runs as async void, so callers fire and forget it. A request that arrives during a pass
        /// marks the heatmap dirty and cancels that pass, and the running loop then starts one
        /// fresh pass. Five quick requests therefore collapse into at most one extra pass instead
        /// of five concurrent builds.
        /// </summary>
        public async void BuildHeatmap()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(ProjectViewModel));
            }
            // The data scale type is recorded for every request, including coalesced requests and
            // requests made while no zone is current.
            m_OldHeatmapDataScaleType = VisualizationTypeUtils.GetDataScaleType(AppSettings.Default.PredictiveVisualizationTypeCurrent);
            if (m_IsHeatmapProcessing)
            {
                m_IsHeatmapDirty = true;
                m_HeatmapCts?.Cancel();
                return;
            }
            if (ZoneCurrent == null)
            {
                return;
            }
            do
            {
                m_IsHeatmapDirty = false;
                m_IsHeatmapProcessing = true;
                // Each pass gets its own token source, so a cancel from a coalesced request
                // interrupts only the pass that was running then.
                m_HeatmapCts = new CancellationTokenSource();
                try
                {
                    // Rays are used for the Snapshot panel with the rays method enabled, and
                    // raster when the painter reports raster mode for the visualization type. Any
                    // other case uses the zone's StepHeatmap and MaxBoxOptimize.
                    if (m_MapPanelType == MapPanelType.Snapshot && AppSettings.Default.IsRaysMethodEnabled)
                    {
                        await BuildRaysHeatmapAsync(m_HeatmapCts.Token);
                    }
                    else if (BasePainter.GetIsRasterModeEnabled(AppSettings.Default.PredictiveVisualizationTypeCurrent))
                    {
                        double roughness = Painter.GetDefaultStepMap(ZoneCurrent.Prototype, out double areaSize, (int)AppSettings.Default.RasterStepMultiplier);
                        // The multiplier is the area size divided by the step, truncated. For
                        // example, an area of 50 with a step of 0.4 gives 125.
                        int roughnessMultiplier = (int)(areaSize / roughness);
                        await BuildHeatmapByRasterMethodAsync(ZoneCurrent.SnapshotCurrent.Prototype, roughness, roughnessMultiplier, m_HeatmapCts.Token);
                    }
                    else
                    {
                        await BuildHeatmapAsync(ZoneCurrent.SnapshotCurrent.Prototype, ZoneCurrent.StepHeatmap, ZoneCurrent.MaxBoxOptimize, m_HeatmapCts.Token);
                    }
                }
                catch (OperationCanceledException)
                {
                    // We don't need to do anything
                }
                // Reached after both a completed pass and a cancelled one. The loop condition then
                // decides whether a dirty request needs another pass.
                m_HeatmapCts = null;
                m_IsHeatmapProcessing = false;
            }
            while (m_IsHeatmapDirty && !m_IsDisposed && ZoneCurrent != null);
        }

        /// <summary>
        /// Cancels the current pass and forgets its source. If no new request marked the heatmap
        /// dirty, BuildHeatmap's loop ends after that pass.
        /// </summary>
        public void CancelBuildHeatmap()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(ProjectViewModel));
            }
            m_HeatmapCts?.Cancel();
            m_HeatmapCts = null;
        }

        /// <summary>
        /// Lets bindings re-evaluate whether the fast heatmap and preview building are available
        /// after a setting that affects them changes.
        /// </summary>
        public void AlertPossibleFastHeatmapModeChange()
        {
            RaisePropertyChangedEvent("IsFastHeatmapVisible");
            RaisePropertyChangedEvent("CanBuildPreviewHeatmap");
        }

        /// <summary>
        /// A painted result is discarded when its pass is cancelled or a router-move build is
        /// pending, so a stale image never replaces the newer one.
        /// </summary>
        private bool IsHeatmapVisualizationApplySuppressed(CancellationToken token)
        {
            return token.IsCancellationRequested || m_IsRouterMoveHeatmapBuildPending;
        }

        /// <summary>
        /// Raster build for one snapshot. Progress is counted over three steps, or six when a rough
        /// pass runs first. The same bail-out check is repeated before each expensive stage because
        /// the zone or snapshot can change while work runs off the UI thread.
        /// </summary>
        private async Task BuildHeatmapByRasterMethodAsync(Snapshot snapshot, double step, int roughnessMultiplier, CancellationToken token)
        {
            ZoneCurrent.SnapshotCurrent.SetRoutersCenterDependingOnStep(step);
            // Grids are needed only when at least one access point in the building is checked and
            // the grids are missing or the heatmap was modified. SIR is needed only for the Sir
            // visualization type when it was never calculated or is stale.
            var gridsRequired = snapshot.IsAnyAccessPointInBuildingChecked && (snapshot.HeatmapDataGrids == null || snapshot.IsHeatmapModified);
            var sirRequired = AppSettings.Default.PredictiveVisualizationTypeCurrent == VisualizationType.Sir && (!snapshot.IsSirCalculated || snapshot.IsHeatmapModified);
            // The zone is captured now so that later checks can confirm it is still in the project
            // after an await.
            Zone zone = snapshot.Parent;
            m_BuildingHeatmapStepCount = 3;
            m_BuildingHeatmapStep = 0;
            // This check bails out on cancellation, a zone that is neither aligned nor outside a
            // building, a created zone, or a snapshot that is no longer current. It hides the
            // progress bar before returning.
            if (token.IsCancellationRequested || !ZoneCurrent.Prototype.IsInAlignedOrNonBuilding || ZoneCurrent.IsCreatedZone || ZoneCurrent.SnapshotCurrent.Prototype != snapshot)
            {
                IsProgressBuildHeatmap = false;
                return;
            }
            // A progress bar that is already showing keeps its value. Otherwise progress starts
            // from the minimum.
            if (!IsProgressBuildHeatmap)
            {
                ProgressBuildHeatmap = MINIMUM_PROGRESS_VALUE;
            }
            IsProgressBuildHeatmap = true;
            bool isRough = App.PlanningProjectManagement.CheckIfheatmapIsBigRaster(snapshot, step) || App.PlanningProjectManagement.CheckIfCalcHasLotsOfLessInfluentialBands(snapshot);
            if (token.IsCancellationRequested || !ZoneCurrent.Prototype.IsInAlignedOrNonBuilding || ZoneCurrent.IsCreatedZone || ZoneCurrent.SnapshotCurrent.Prototype != snapshot)
            {
                IsProgressBuildHeatmap = false;
                return;
            }
            // With existing grids, the code counts routers that have a band missing from them.
            // Fewer than two such routers cancels the rough pass. For example, with three routers
            // of which one has an uncomputed band, the count is 1 and the full pass runs directly.
            if (isRough && snapshot.HeatmapDataGrids != null && snapshot.HeatmapDataGrids.Count != 0)
            {
                int notInfluentialBands = snapshot.Routers.Count(r => r.Bands.Any(b => !snapshot.HeatmapDataGrids.Keys.Contains(b)));
                if(notInfluentialBands < 2)
                {
                    isRough = false;
                }
            }
            if (isRough && (gridsRequired || sirRequired))
            {
                m_BuildingHeatmapStepCount = 6;
                if (gridsRequired)
                {
                    // These flags are read by the next CalculationHeatmapRaster call, so they
                    // must be set before it starts. The rough pass limits itself to 2.4 GHz bands
                    // only when no SIR pass follows.
                    App.PlanningProjectManagement.SetIfNextRasterCalcRough(true);
                    App.PlanningProjectManagement.SetIfNextRasterCalcUsesOnly24Bands(!sirRequired);
                    if (token.IsCancellationRequested || !ZoneCurrent.Prototype.IsInAlignedOrNonBuilding || ZoneCurrent.IsCreatedZone || ZoneCurrent.SnapshotCurrent.Prototype != snapshot)
                    {
                        IsProgressBuildHeatmap = false;
                        return;
                    }
                    // The calculation runs on the thread pool with its arguments packed into the
                    // state tuple. The await then resumes on the captured synchronization context.
                    RasterHeatmap roughGrids = await System.Threading.Tasks.Task.Factory.StartNew<RasterHeatmap>((object state) => {
                        var (s, st, rlim, tok) = ((Snapshot, double, int, CancellationToken))state;
                        return App.PlanningProjectManagement.CalculationHeatmapRaster(s, st, rlim, tok); }, (snapshot, step, roughnessMultiplier, token));
                    // Besides cancellation, this check confirms the captured zone is still in the
                    // project and the snapshot is still in that zone, since either may have been
                    // removed while the task ran.
                    if (m_IsDisposed || !Prototype.Zones.Contains(zone) || !zone.Snapshots.Contains(snapshot) || token.IsCancellationRequested || !ZoneCurrent.Prototype.IsInAlignedOrNonBuilding || ZoneCurrent.IsCreatedZone)
                    {
                        IsProgressBuildHeatmap = false;
                        return;
                    }
                    m_BuildingHeatmapStep++;
                    // Integer percentage: step 1 of 6 gives 100 * 1 / 6 = 16, raised to
                    // MINIMUM_PROGRESS_VALUE if that is larger.
                    ProgressBuildHeatmap = Math.Max(MINIMUM_PROGRESS_VALUE, (100 * m_BuildingHeatmapStep) / m_BuildingHeatmapStepCount);
                    snapshot.HeatmapDataGrids = roughGrids;
                }
                if (sirRequired)
                {
                    // SIR is computed on the thread pool. Its Progress reports through
                    // UpdateProgressBuildHeatmapVisualization and carries the token.
                    await Task.Factory.StartNew((object state) => {
                        var (s, prog) = ((Snapshot, Progress))state;
                        s.CalculateSir(prog); }, (snapshot, new Progress(UpdateProgressBuildHeatmapVisualization, token, null)));
                }
                // MakeHeatmapFromPresentData is async void, so this call returns at its first
                // await. The full-resolution pass below then starts while the rough picture is
                // still being painted.
                MakeHeatmapFromPresentData(snapshot, token);
            }
            if (snapshot.IsAnyAccessPointInBuildingChecked)
            {
                // A full pass runs when grids or SIR are needed, or when the stored grids are only
                // rough.
                if (gridsRequired || sirRequired || snapshot.HeatmapDataGrids.IsRough)
                {
                    if (gridsRequired)
                    {
                        if (isRough)
                        {
                            // Rough grids are discarded before the full calculation, so the merge
                            // below starts from nothing rather than from rough data.
                            snapshot.HeatmapDataGrids = null;
                        }
                        App.PlanningProjectManagement.SetIfNextRasterCalcRough(false);
                        if (token.IsCancellationRequested || !ZoneCurrent.Prototype.IsInAlignedOrNonBuilding || ZoneCurrent.IsCreatedZone || ZoneCurrent.SnapshotCurrent.Prototype != snapshot)
                        {
                            IsProgressBuildHeatmap = false;
                            return;
                        }
                        RasterHeatmap grids = await System.Threading.Tasks.Task.Factory.StartNew<RasterHeatmap>((object state) => {
                            var (s, st, rlim, tok) = ((Snapshot, double, int, CancellationToken))state;
                            return App.PlanningProjectManagement.CalculationHeatmapRaster(s, st, rlim, tok); }, (snapshot, step, roughnessMultiplier, token));
                        if (m_IsDisposed || !Prototype.Zones.Contains(zone) || !zone.Snapshots.Contains(snapshot) || token.IsCancellationRequested || !ZoneCurrent.Prototype.IsInAlignedOrNonBuilding || ZoneCurrent.IsCreatedZone)
                        {
                            IsProgressBuildHeatmap = false;
                            return;
                        }
                        m_BuildingHeatmapStep++;
                        ProgressBuildHeatmap = Math.Max(MINIMUM_PROGRESS_VALUE, (100 * m_BuildingHeatmapStep) / m_BuildingHeatmapStepCount);
                        if (grids != null)
                        {
                            // New grids are merged into existing grids only when those are
                            // non-rough and non-empty; otherwise they replace them. A null result
                            // leaves the stored grids unchanged.
                            snapshot.HeatmapDataGrids = (snapshot.HeatmapDataGrids?.IsRough == false && snapshot.HeatmapDataGrids.Count > 0) ? snapshot.HeatmapDataGrids.MergeMapIntoThis(grids) : grids;
                        }
                    }
                    if (sirRequired)
                    {
                        // After a rough pass, SIR is computed again here, this time over the
                        // full-resolution grids.
                        await Task.Factory.StartNew((object state) => {
                            var (s, prog) = ((Snapshot, Progress))state;
                            s.CalculateSir(prog); }, (snapshot, new Progress(UpdateProgressBuildHeatmapVisualization, token, null)));
                    }
                }
            }
            // Only checked entries are painted. A 1x1 placeholder is used when no grids exist, so
            // the painter always receives a heatmap.
            RasterHeatmap heatmap = snapshot.HeatmapDataGrids?.FilteredByChecked();
            if (heatmap == null)
            {
                heatmap = new RasterHeatmap(1, 1, false);
            }
            if (!token.IsCancellationRequested)
            {
                m_BuildingHeatmapStep++;
            }
            // Unlike the earlier checks, this return leaves the progress state as it is.
            if (token.IsCancellationRequested || ZoneCurrent.SnapshotCurrent.Prototype != snapshot)
            {
                return;
            }
            ProgressBuildHeatmap = Math.Max(MINIMUM_PROGRESS_VALUE, (100 * m_BuildingHeatmapStep) / m_BuildingHeatmapStepCount);
            // Painting also runs on the thread pool and reports progress through the same
            // token-aware Progress.
            MapViewVisualizationElement visualizationElement = await Task.Factory.StartNew<MapViewVisualizationElement>((object state) => {
                var (s, rh, vType, prog) = ((Snapshot, RasterHeatmap, VisualizationType, Progress))state;
                return Painter.GetVisualizationElementRaster(s, rh, vType, progress: prog);
            }, (snapshot, heatmap, AppSettings.Default.PredictiveVisualizationTypeCurrent, new Progress(UpdateProgressBuildHeatmapVisualization, token, null)));
            // Nothing is applied when the result is suppressed or the painter returned no element.
            if (IsHeatmapVisualizationApplySuppressed(token) || visualizationElement == null)
            {
                return;
            }
            ZoneCurrent.MapViewPlanningElement.VisualizationElement = null;
            ZoneCurrent.MapViewPlanningElement.VisualizationElement = visualizationElement;
            // The legend is refreshed only when a new element was actually applied.
            VisualizationParameters?.Legend.Refresh();
            if (!IsHeatmapVisualizationApplySuppressed(token))
            {
                // Progress is set to 100 before it is hidden and zeroed, and only if it is not
                // already 100.
                if (m_ProgressBuildHeatmap != 100)
                {
                    ProgressBuildHeatmap = 100;
                }
                IsProgressBuildHeatmap = false;
                ProgressBuildHeatmap = 0;
            }
        }

        /// <summary>
        /// Paints the rough-pass result into the current zone's map element with the same guards as
        /// the end of the raster build. It neither refreshes the legend nor completes the progress
        /// bar, so the bar stays up for the full pass that follows.
        /// </summary>
        private async void MakeHeatmapFromPresentData(Snapshot snapshot, CancellationToken token)
        {
            RasterHeatmap heatmap = snapshot.HeatmapDataGrids?.FilteredByChecked();
            if (heatmap == null)
            {
                heatmap = new RasterHeatmap(1, 1, false);
            }
            if (!token.IsCancellationRequested)
            {
                m_BuildingHeatmapStep++;
            }
            if (token.IsCancellationRequested || ZoneCurrent.SnapshotCurrent.Prototype != snapshot)
            {
                return;
            }
            ProgressBuildHeatmap = Math.Max(MINIMUM_PROGRESS_VALUE, (100 * m_BuildingHeatmapStep) / m_BuildingHeatmapStepCount);
            MapViewVisualizationElement visualizationElement = await Task.Factory.StartNew<MapViewVisualizationElement>((object state) => {
                var (s, rh, vType, prog) = ((Snapshot, RasterHeatmap, VisualizationType, Progress))state;
                return Painter.GetVisualizationElementRaster(s, rh, vType, progress: prog);
            }, (snapshot, heatmap, AppSettings.Default.PredictiveVisualizationTypeCurrent, new Progress(UpdateProgressBuildHeatmapVisualization, token, null)));
            if (IsHeatmapVisualizationApplySuppressed(token) || visualizationElement == null)
            {
                return;
            }
            ZoneCurrent.MapViewPlanningElement.VisualizationElement = null;
            ZoneCurrent.MapViewPlanningElement.VisualizationElement = visualizationElement;
        }

        #endregion Methods
    }
}
