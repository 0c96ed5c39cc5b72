/*
 * Keeps the project view in step with application settings and with its zone view models. Each
 * change is routed to one response: a heatmap rebuild (at once, or debounced), a marker or layer
 * visibility update, or a property-changed notification for bindings. The debounce path shares
 * m_ChangingSettingsHeatmapCancelTokenSource: each new request cancels the previous source, and
 * only an uncanceled token builds after its 500 ms wait. m_OldHeatmapDataScaleType holds the last
 * seen data scale type, so a scale-type change can be compared with the one before it. The
 * progress handlers map sub-task progress onto one 0–100 bar using m_BuildingHeatmapStep and
 * m_BuildingHeatmapStepCount, and the value never moves backwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using LorlaTo;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Controls.Planning;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Shapes;
using Point = LorlaTo.Core.Heatmaps.Shapes.Point;
using ProjectManagement = LorlaTo.Core.Data.Planning.ProjectManagement;
using Router = LorlaTo.Core.Data.Planning.Router;
using Snapshot = LorlaTo.Core.Data.Planning.Snapshot;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// Provides interaction logic for 'Building preview' tabpage.
    /// </summary>
    public partial class ProjectViewModel : ProjectBaseViewModel
    {
        /// <summary>
        /// Handles the PropertyChanged event of the AppSettings control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "All cases here related to AppSettings keys")]
        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // A sender that is not an AppSettings instance matches nothing below and is ignored.
            var appSettings = sender as AppSettings;
            if (appSettings is not null)
            {
                // A case whose `when` guard fails does not match, so the switch ends with no
                // action. For example, changing HeatmapRssiMin while the Sir visualization is
                // shown does not rebuild anything.
                switch (args.PropertyName)
                {
                    // Changing the visualization type rebuilds at once rather than through the
                    // debounce. It also refreshes the hint, even when no zone is current.
                    case nameof(AppSettings.PredictiveVisualizationTypeCurrent):
                        if (ZoneCurrent is not null)
                        {
                            // The current zone's visualization element is dropped before the new
                            // type is built.
                            ZoneCurrent.MapViewPlanningElement.VisualizationElement = null;
                            // Records the new type's scale type, so a later scale-type change is
                            // compared against this type and not the previous one.
                            m_OldHeatmapDataScaleType = VisualizationTypeUtils.GetDataScaleType(AppSettings.Default.PredictiveVisualizationTypeCurrent);
                            BuildHeatmap();
                        }

                        UpdateHintParameters();
                        break;
                    // Threshold settings request a debounced rebuild only when they belong to the
                    // visualization type currently shown. Range limits of other types are ignored
                    // until that type is selected.
                    case nameof(AppSettings.HeatmapRssiMin) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.Rssi:
                    case nameof(AppSettings.HeatmapRssiMax) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.Rssi:
                    case nameof(AppSettings.HeatmapSirMin) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.Sir:
                    case nameof(AppSettings.HeatmapSirMax) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.Sir:
                    case nameof(AppSettings.HeatmapSecondaryRssiMin) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.SecondaryRssi:
                    case nameof(AppSettings.HeatmapSecondaryRssiMax) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.SecondaryRssi:
                    case nameof(AppSettings.HeatmapAccessPointQuantityMin) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.AccessPointQuantityCoverage:
                    case nameof(AppSettings.HeatmapBandMin) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.BandCoverage:
                    case nameof(AppSettings.HeatmapPhyMin) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.PhyCoverage:
                    case nameof(AppSettings.HeatmapLowRssiCritical) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.LowRssi:
                    case nameof(AppSettings.HeatmapLowRssiAcceptable) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.LowRssi:
                    case nameof(AppSettings.HeatmapLowSirAcceptable) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.LowSir:
                    case nameof(AppSettings.HeatmapLowSirCritical) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.LowSir:
                    case nameof(AppSettings.HeatmapLowSecondaryRssiCritical) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.LowSecondaryRssi:
                    case nameof(AppSettings.HeatmapLowSecondaryRssiAcceptable) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.LowSecondaryRssi:
                        CancelAndBuild();
                        break;
                    // Each scale-type setting counts only while its own visualization type is
                    // current.
                    case nameof(AppSettings.HeatmapDataScaleTypeRssiCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.Rssi:
                    case nameof(AppSettings.HeatmapDataScaleTypeNoiseCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.Noise:
                    case nameof(AppSettings.HeatmapDataScaleTypeSnrCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.Snr:
                    case nameof(AppSettings.HeatmapDataScaleTypeSirCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.Sir:
                    case nameof(AppSettings.HeatmapDataScaleTypeSecondaryRssiCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.SecondaryRssi:
                    case nameof(AppSettings.HeatmapDataScaleTypeAccessPointQuantityCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.AccessPointQuantityCoverage:
                    case nameof(AppSettings.HeatmapDataScaleTypeBandCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.BandCoverage:
                    case nameof(AppSettings.HeatmapDataScaleTypePhyCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.PhyCoverage:
                    case nameof(AppSettings.HeatmapDataScaleTypeDownloadCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.Download:
                    case nameof(AppSettings.HeatmapDataScaleTypeUploadCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.Upload:
                    case nameof(AppSettings.HeatmapDataScaleTypeTransmitCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.Transmit:
                    case nameof(AppSettings.HeatmapDataScaleTypeIperfTcpDownloadCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.IperfTcpDownload:
                    case nameof(AppSettings.HeatmapDataScaleTypeIperfTcpUploadCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.IperfTcpUpload:
                    case nameof(AppSettings.HeatmapDataScaleTypeIperfUdpDownloadCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.IperfUdpDownload:
                    case nameof(AppSettings.HeatmapDataScaleTypeIperfUdpUploadCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.IperfUdpUpload:
                    case nameof(AppSettings.HeatmapDataScaleTypeIperfUdpJitterCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.IperfUdpJitter:
                    case nameof(AppSettings.HeatmapDataScaleTypeLowSnrCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.LowSnr:
                    case nameof(AppSettings.HeatmapDataScaleTypeLowRssiCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.LowRssi:
                    case nameof(AppSettings.HeatmapDataScaleTypeHighNoiseCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.HighNoise:
                    case nameof(AppSettings.HeatmapDataScaleTypeLowSirCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.LowSir:
                    case nameof(AppSettings.HeatmapDataScaleTypeLowSecondaryRssiCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.LowSecondaryRssi:
                    case nameof(AppSettings.HeatmapDataScaleTypeLowDownloadCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.LowDownload:
                    case nameof(AppSettings.HeatmapDataScaleTypeLowUploadCurrent) when appSettings.PredictiveVisualizationTypeCurrent == VisualizationType.LowUpload:
                        // Rebuilds when the new scale type is Actual, when the previous one was
                        // Actual, or when the current type's custom values differ from the
                        // defaults. Example: going from Actual to another scale rebuilds because
                        // the old value was Actual. Going between two non-Actual scales whose
                        // custom values equal the defaults skips the rebuild.
                        if (VisualizationTypeUtils.GetDataScaleType(AppSettings.Default.PredictiveVisualizationTypeCurrent) == HeatmapDataScaleType.Actual ||
                            m_OldHeatmapDataScaleType == HeatmapDataScaleType.Actual ||
                            !BasePainter.IsCustomValueSameAsDefault(appSettings.PredictiveVisualizationTypeCurrent))
                        {
                            CancelAndBuild();
                        }

                        // Recorded whether or not a rebuild was requested, so the next change
                        // compares against this one.
                        m_OldHeatmapDataScaleType = VisualizationTypeUtils.GetDataScaleType(AppSettings.Default.PredictiveVisualizationTypeCurrent);
                        break;
                    // Skipped while no align-levels view model exists.
                    case nameof(AppSettings.IsMapVisible) when m_BuildingAlignLevelsViewModel is not null:
                        m_BuildingAlignLevelsViewModel.MapViewTool.IsMapImageVisible = appSettings.IsMapVisible;
                        break;
                    case nameof(AppSettings.IsWallsVisible):
                        // Applied to every zone, not only the current one.
                        foreach (var zoneViewModel in m_Zones)
                        {
                            zoneViewModel.MapViewPlanningElement.Walls.IsVisible = appSettings.IsWallsVisible;
                        }

                        break;
                    case nameof(AppSettings.AccessPointMarkerTypeCurrent) when ZoneCurrent is not null:
                        // The highlighted router is captured before the icons change, so it can be
                        // restored afterwards.
                        var routerMarkerTop = ZoneCurrent.SnapshotCurrent.RouterListViewModel.HighlightedElement;
                        UpdatedAccessPointMarkerType(appSettings.AccessPointMarkerTypeCurrent);
                        UpdatedOtherFloorsMarkersElement();
                        // Clearing and then restoring the highlighted element turns the
                        // reassignment into two real value changes. This makes the highlight apply
                        // again against the new marker icons.
                        ZoneCurrent.SnapshotCurrent.RouterListViewModel.HighlightedElement = null;
                        ZoneCurrent.SnapshotCurrent.RouterListViewModel.HighlightedElement = routerMarkerTop;
                        break;
                    case nameof(AppSettings.IsAccessPointMarkerTitleVisible):
                        foreach (var zoneViewModel in m_Zones)
                        {
                            zoneViewModel.MapViewPlanningElement.MarkersElement.IsLabelsVisible = appSettings.IsAccessPointMarkerTitleVisible;
                        }

                        break;
                    case nameof(AppSettings.IsRouterNameVisible):
                        foreach (var zoneViewModel in m_Zones)
                        {
                            zoneViewModel.MapViewPlanningElement.MarkersElement.IsLabelsWholeRouterVisible = appSettings.IsRouterNameVisible;
                        }

                        break;
                    case nameof(AppSettings.IsSidePanelVisible):
                        RaisePropertyChangedEvent(nameof(IsOpenZonesAndSnapshotsExplorer));
                        break;
                    case nameof(AppSettings.IsProjectLayoutChecked):
                        RaisePropertyChangedEvent(nameof(IsCheckedProjectLayout));
                        break;
                    case nameof(AppSettings.IsNetworksLayoutChecked):
                        RaisePropertyChangedEvent(nameof(IsCheckedNetworksLayout));
                        break;
                    case nameof(AppSettings.HeatmapPreviewGradientTypeCurrent):
                        // The preview legend takes the new gradient before the bindings are
                        // notified and the debounced rebuild starts.
                        VisualizationParameters.RssiLegend.ColourTypeCurrent = AppSettings.Default.HeatmapPreviewGradientTypeCurrent;
                        RaisePropertyChangedEvent(nameof(IsFastHeatmapVisible));
                        RaisePropertyChangedEvent(nameof(HeatmapPreviewGradientTypeCurrent));

                        CancelAndBuild();
                        break;
                    // A gradient change matters only for types drawn with a range gradient. The
                    // triangulation toggle always triggers a rebuild.
                    case nameof(AppSettings.HeatmapGradientTypeCurrent) when VisualizationTypeHelpers.IsVisualizationTypeForRangeVisualizationGradient(appSettings.PredictiveVisualizationTypeCurrent):
                    case nameof(AppSettings.IsTriangulationVisible): // Delaunay triangulation
                        CancelAndBuild();
                        break;
                    case nameof(AppSettings.IsIsolinesVisible):
                        foreach (var zoneViewModel in m_Zones)
                        {
                            // Zones without a visualization element are skipped.
                            if (zoneViewModel.MapViewPlanningElement.VisualizationElement is not null)
                            {
                                // Isoline borders are shown only in dev builds, whatever the
                                // setting says.
                                zoneViewModel.MapViewPlanningElement.VisualizationElement.IsIsolineBordersVisible = App.IsDev && appSettings.IsIsolinesVisible;
                            }
                        }

                        break;
                    case nameof(AppSettings.IsHideBelowMinimum):
                        // Follows the same cancel-then-restart debounce as CancelAndBuild.
                        m_ChangingSettingsHeatmapCancelTokenSource?.Cancel();
                        m_ChangingSettingsHeatmapCancelTokenSource = new CancellationTokenSource();
                        BuildHeatmapWithDelayAsync(m_ChangingSettingsHeatmapCancelTokenSource.Token);
                        break;
                    case nameof(AppSettings.ShowFromOtherLevels):
                    case nameof(AppSettings.ShowFromCurrentLevel):
                        RaisePropertyChangedEvent(nameof(EnableApMarkersParametersChange));
                        break;
                    case nameof(AppSettings.ShowAddAccessPointButton):
                        RaisePropertyChangedEvent(nameof(ShowAddAccessPointButton));
                        break;
                    case nameof(AppSettings.IsRaysMethodEnabled) when ZoneCurrent is not null:
                        // The heatmap shows in the Heatmap and CuttingHeatmap panels or in preview
                        // mode. Markers are hidden in those two panels only.
                        ZoneCurrent.MapViewPlanningElement.IsHeatmapVisible = m_MapPanelType == MapPanelType.Heatmap || m_MapPanelType == MapPanelType.CuttingHeatmap || IsInPreviewHeatmapMode;
                        ZoneCurrent.MapViewPlanningElement.IsMarkersVisible = !(m_MapPanelType == MapPanelType.Heatmap || m_MapPanelType == MapPanelType.CuttingHeatmap);

                        if (IsInPreviewHeatmapMode)
                        {
                            BuildHeatmap();
                        }

                        RaisePropertyChangedEvent(nameof(IsFastHeatmapVisible));
                        RaisePropertyChangedEvent(nameof(CanBuildPreviewHeatmap));
                        break;
                    // These settings rebuild at once, without the debounce.
                    case nameof(AppSettings.IsRasterMethodEnabled):
                    case nameof(AppSettings.IsolineCount):
                    case nameof(AppSettings.RayCount):
                        BuildHeatmap();
                        break;
                    // Acts only when the raster method is enabled.
                    case nameof(AppSettings.RasterStepMultiplier) when AppSettings.Default.IsRasterMethodEnabled:
                        if (Prototype.ZoneCurrent is not null)
                        {
                            // Cached raster values are cleared first, so the rebuild uses the new
                            // step multiplier instead of stale multifloor data.
                            Prototype.ZoneCurrent.SnapshotCurrent.ClearRasterHeatmapValuesForMultifloor();
                            BuildHeatmap();
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Debounces rebuilds. Each call cancels the pending request and starts a new one. Example:
        /// three changes 100 ms apart cancel the first two tokens, so only one build runs, 500 ms
        /// after the last change.
        /// </summary>
        private void CancelAndBuild()
        {
            m_ChangingSettingsHeatmapCancelTokenSource?.Cancel();
            m_ChangingSettingsHeatmapCancelTokenSource = new CancellationTokenSource();
            BuildHeatmapWithDelayAsync(m_ChangingSettingsHeatmapCancelTokenSource.Token);
        }

        /// <summary>
        /// The delay does not observe the token, so every call waits the full 500 ms and then
        /// checks for cancellation. A canceled call simply returns.
        /// </summary>
        private async void BuildHeatmapWithDelayAsync(CancellationToken token)
        {
            await Task.Delay(500);

            if (!token.IsCancellationRequested)
            {
                // Every place here that replaces the source cancels the old one first, so an
                // uncanceled token belongs to the current source. Clearing the field marks that no
                // debounce is pending.
                m_ChangingSettingsHeatmapCancelTokenSource = null;
                // Records the scale type that is about to be built, for the comparison made on the
                // next scale-type change.
                m_OldHeatmapDataScaleType = VisualizationTypeUtils.GetDataScaleType(AppSettings.Default.PredictiveVisualizationTypeCurrent);
                BuildHeatmap();
            }
        }

        /// <summary>
        /// Walks every zone, snapshot, router and band. Only checked bands that have an
        /// access-point element on the map get new icons; unchecked bands keep their current
        /// marker.
        /// </summary>
        private void UpdatedAccessPointMarkerType(AccessPointMarkerType type)
        {
            foreach (var zone in m_Zones)
            {
                foreach (var snapshot in zone.Snapshots)
                {
                    foreach (var router in snapshot.Routers)
                    {
                        foreach (var band in router.Data.Bands)
                        {
                            if (band.IsChecked && router.MapViewElement.TryGetAccessPointElement(band.Id, out var mapViewAccessPointElement))
                            {
                                // The icon set pairs the normal icon with the variant requested
                                // with `true` for the same marker type and band type.
                                var iconSet = new MapViewAccessPointElement.IconSet(BasePainter.GetAccessPointMarkerIcon(type, band.Type), BasePainter.GetAccessPointMarkerIcon(type, band.Type, true));
                                mapViewAccessPointElement.MarkerSet = iconSet;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the source of <see cref="ProjectBaseViewModel.ZoneSelectorItems"/> collection.
        /// </summary>
        public void RefreshZoneSelectorItems()
        {
            // Raising the notification makes bindings read the selector items again.
            RaisePropertyChangedEvent(nameof(ZoneSelectorItems));
        }

        /// <summary>
        /// Drops cached weights and heatmap grids on every snapshot of every floor, so the next
        /// build has to compute them again. A null building does nothing.
        /// </summary>
        private void ResetHeatmapCacheForBuilding(Building building)
        {
            if (building is not null)
            {
                foreach (var floor in building.Floors)
                {
                    foreach (Snapshot snapshot in floor.Snapshots)
                    {
                        snapshot.Weights = null;
                        snapshot.HeatmapDataGrids = null;
                    }
                }
            }
        }

        /// <summary>
        /// Reacts to changes raised by any zone view model. Snapshot changes matter only for the
        /// current zone outside the Layout panel, while flag changes refresh availability
        /// notifications and the preview.
        /// </summary>
        private void ZoneViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is ZoneViewModel zone)
            {
                switch (args.PropertyName)
                {
                    // Matches a snapshot change on a non-current zone or in the Layout panel and
                    // does nothing. The next case's guard is its exact complement.
                    case nameof(ZoneViewModel.SnapshotCurrent) when zone != ZoneCurrent || MapPanelType == MapPanelType.Layout:
                        break;
                    case nameof(ZoneViewModel.SnapshotCurrent) when zone == ZoneCurrent && MapPanelType != MapPanelType.Layout:
                        // Any in-flight build is cancelled first, so it cannot finish against the
                        // previous snapshot.
                        CancelBuildHeatmap();
                        if (IsEnabledBuildHeatmap)
                        {
                            if (m_MapPanelType == MapPanelType.Heatmap || m_MapPanelType == MapPanelType.CuttingHeatmap)
                            {
                                BuildHeatmap();
                            }
                        }
                        else
                        {
                            // When heatmaps cannot be built, the view falls back to the project
                            // layout. If a heatmap is showing, its element is removed, progress is
                            // reset to zero, and the panel is moved to Snapshot.
                            IsCheckedProjectLayout = true;
                            if (m_MapPanelType == MapPanelType.Heatmap)
                            {
                                zone.MapViewPlanningElement.VisualizationElement = null;
                                IsProgressBuildHeatmap = false;
                                ProgressBuildHeatmap = 0;
                                TryChangeMapPanelType(MapPanelType.Snapshot);
                            }
                        }

                        // Checked after the branch above, so it sees any panel change made there.
                        if (m_MapPanelType == MapPanelType.Snapshot && IsInPreviewHeatmapMode)
                        {
                            BuildHeatmap();
                        }

                        // The access-point list is rebuilt for the new snapshot before its
                        // bindings are notified.
                        AccessPointListViewModel.UpdateRootElement();
                        RaisePropertyChangedEvent(nameof(AccessPointListViewModel));
                        RaisePropertyChangedEvent(nameof(CanBuildPreviewHeatmap));
                        RaisePropertyChangedEvent(nameof(IsFastHeatmapVisible));
                        UpdateHintParameters();
                        break;
                    case nameof(ZoneViewModel.IsCreatedZone):
                        RaisePropertyChangedEvent(nameof(IsCreatedProject));
                        break;
                    case nameof(ZoneViewModel.IsInBuilding):
                        RaisePropertyChangedEvent(nameof(BuildingSelectorItems));
                        RaisePropertyChangedEvent(nameof(CanBuildPreviewHeatmap));
                        RaisePropertyChangedEvent(nameof(IsFastHeatmapVisible));
                        RaisePropertyChangedEvent(nameof(EnableApMarkersParametersChange));
                        // A preview heatmap is rebuilt only in the Snapshot panel while preview
                        // mode is on.
                        if (m_MapPanelType == MapPanelType.Snapshot && IsInPreviewHeatmapMode)
                        {
                            BuildHeatmap();
                        }

                        break;
                    case nameof(ZoneViewModel.IsAligned):
                        RaisePropertyChangedEvent(nameof(CanBuildPreviewHeatmap));
                        RaisePropertyChangedEvent(nameof(IsFastHeatmapVisible));

                        if (m_MapPanelType == MapPanelType.Snapshot && IsInPreviewHeatmapMode)
                        {
                            BuildHeatmap();
                        }

                        break;
                }
            }
        }

        private void OnPrevious(EventArgs args)
        {
            Previous?.Invoke(this, args);
        }

        private void OnRequestFocus(EventArgs args)
        {
            RequestFocus?.Invoke(this, args);
        }

        private void OnAddNewZone(BuildingEventArgs args)
        {
            AddNewZone?.Invoke(this, args);
        }

        /// <summary>
        /// The building is optional; null is passed to subscribers inside the event args.
        /// </summary>
        public void RaiseAddNewZoneEvent(Building building = null)
        {
            var args = new BuildingEventArgs(building);
            OnAddNewZone(args);
        }

        public void UpdateHintParameters()
        {
            // Arms are tried in order. The `_ when` arm is reached only for panel types not listed
            // above, such as Heatmap, where it shows the no-selection hint if no access point is
            // checked. Otherwise the hint depends on the visualization type, and unlisted types
            // get no hint (null).
            m_Hints.HintKeyCurrent = m_MapPanelType switch
            {
                MapPanelType.Layout => null,
                MapPanelType.Snapshot => @"HintAddRouters",
                MapPanelType.AlignLevels => @"HintAlignLevels",
                MapPanelType.FloorCutouts => @"HintFloorCutouts",
                _ when ZoneCurrent is not null && !Prototype.ZoneCurrent.SnapshotCurrent.IsAnyAccessPointInBuildingChecked => @"HintNoSelection",
                _ => m_VisualizationParameters.VisualizationTypeCurrent switch
                {
                    VisualizationType.Rssi => @"HintRssiPredictive",
                    VisualizationType.Sir => @"HintSirPredictive",
                    VisualizationType.SecondaryRssi => @"HintSecondaryRssi",
                    VisualizationType.AccessPointQuantityCoverage => @"HintAccessPointQuantity",
                    VisualizationType.BandCoverage => @"HintBand",
                    VisualizationType.PhyCoverage => @"HintPhy",
                    VisualizationType.LowRssi => @"HintLowRssi",
                    VisualizationType.LowSir => @"HintLowSir",
                    VisualizationType.LowSecondaryRssi => @"HintLowSecondaryRssi",
                    _ => null,
                },
            };

            if (m_VisualizationParameters is not null)
            {
                // The legend is greyed out while there is no current zone or no access point is
                // checked.
                m_VisualizationParameters.Legend.IsInactive = ZoneCurrent is null || !Prototype.ZoneCurrent.SnapshotCurrent.IsAnyAccessPointInBuildingChecked;
            }
        }

        #region Building Creation

        /// <summary>
        /// Handler for new triangulation item.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <param name="triangulation">The triangulations.</param>
        /// <param name="borders">The borders points.</param>
        /// <param name="current">Triangulation which is processed.</param>
        /// <param name="conjugate">The conjugate.</param>
        private void DelaunayTriangulation_ProgressChanged(IEnumerable<Point> points, IEnumerable<Segment> triangulation, IEnumerable<Segment> borders, Segment current, Point? conjugate, IEnumerable<Point> convex)
        {
            // Only while a build is running. Each callback closes one thousandth of the gap to the
            // end of the current step. Example: step 0 of 2 ends at 50; with progress at 10 the
            // next value is 10 + (50 − 10) / 1000 = 10.04.
            if (m_HeatmapCts is not null)
            {
                // The outer Math.Max keeps the bar from moving backwards; the inner one holds it
                // at least at MINIMUM_PROGRESS_VALUE.
                ProgressBuildHeatmap = Math.Max(ProgressBuildHeatmap, Math.Max(MINIMUM_PROGRESS_VALUE, ProgressBuildHeatmap + ((100d * (m_BuildingHeatmapStep + 1)) / m_BuildingHeatmapStepCount - ProgressBuildHeatmap) / 1000d));   // Slowdown to 1000 steps here
            }
        }

        private void UpdateProgressBuildHeatmapVisualization(object sender, LorlaTo.Core.Heatmaps.Render.ProgressEventArgs args)
        {
            // Overall progress is (completed steps + fraction of this step) / step count × 100.
            // Example: step 1 of 4 with 50 of 100 done gives 100 × 1.5 / 4 = 37.5.
            double progressValue = (100d * (m_BuildingHeatmapStep + ((double)args.Done) / args.Total)) / m_BuildingHeatmapStepCount;
            ProgressBuildHeatmap = Math.Max(ProgressBuildHeatmap, Math.Max(MINIMUM_PROGRESS_VALUE, progressValue));
        }

        private void ProjectManagement_ProgressChanged(object sender, BaseFramework.Modeling.Scenarios.ScenarioProgressChangedEventArgs<object> args)
        {
            // Counts only progress from ProjectManagement while a build is running, using the same
            // step formula as the renderer handler.
            if (sender is ProjectManagement projectManagement && m_HeatmapCts is not null)
            {
                double progressValue = (100d * (m_BuildingHeatmapStep + ((double)args.Done) / args.Total)) / m_BuildingHeatmapStepCount;
                ProgressBuildHeatmap = Math.Max(ProgressBuildHeatmap, Math.Max(MINIMUM_PROGRESS_VALUE, progressValue));
            }
        }

        #endregion

        #region dpi changed

        private void UI_DpiChanged(object sender, DpiScaleChangedEventArgs args)
        {
            // Acts only on scale changes raised by AppVisualState.
            if (sender is AppVisualState)
            {
                var isRasterMethod = BasePainter.GetIsRasterModeEnabled(AppSettings.Default.PredictiveVisualizationTypeCurrent);

                // Only raster heatmaps shown in the Heatmap or CuttingHeatmap panels are rebuilt;
                // other heatmaps are left as they are.
                if (IsEnabledBuildHeatmap && (m_MapPanelType == MapPanelType.Heatmap || m_MapPanelType == MapPanelType.CuttingHeatmap) && isRasterMethod)
                {
                    BuildHeatmap();
                }
            }
        }

        #endregion

        private void Duplicate()
        {
            // Does nothing after disposal or while no zone is current.
            if (m_IsDisposed is false && ZoneCurrent is not null)
            {
                // What MapViewContextMenuElement holds depends on the panel, so each case checks
                // for its own shape before acting.
                switch (m_MapPanelType)
                {
                    case MapPanelType.Layout:
                        // Walls are duplicated only for a two-item tuple of a wall list and a
                        // joint type.
                        if (MapViewContextMenuElement is ITuple { Length: 2 } tuple && tuple[0] is List<MapViewWallElement> list && tuple[1] is JointType)
                        {
                            ZoneCurrent.DuplicateWalls(list);
                        }

                        break;
                    // `is true` rejects both a null SnapshotCurrent (the `?.` yields null) and a
                    // router that is not in the current snapshot. The feature check can also block
                    // the duplicate.
                    case MapPanelType.Snapshot or MapPanelType.Heatmap when MapViewContextMenuElement is MapViewRouterElement mapViewRouterElement && ZoneCurrent.SnapshotCurrent?.Routers.Any(router => router.MapViewElement == mapViewRouterElement) is true && App.Features.RouterCreation(true, Prototype.IsSample):
                        // The guard above ensures a matching router exists, so FirstOrDefault
                        // finds it here.
                        ZoneCurrent.SnapshotCurrent.DuplicateRouter(ZoneCurrent.SnapshotCurrent.Routers.FirstOrDefault(router => router.MapViewElement == mapViewRouterElement).Data, ZoneCurrent.StepHeatmap);
                        ZoneCurrent.MapViewRouterTool.IsRouterCreation = true;
                        // Only the Heatmap panel rebuilds; in Snapshot the new router is shown
                        // without a heatmap rebuild.
                        if (m_MapPanelType == MapPanelType.Heatmap)
                        {
                            BuildHeatmap();
                        }

                        break;
                    case MapPanelType.FloorCutouts:
                        // A plain int is the area index. A pair of ints uses its first value. Any
                        // other shape gives −1, which the bounds check below rejects.
                        var index = MapViewContextMenuElement switch
                        {
                            int cutoutIndex => cutoutIndex,
                            ITuple { Length: 2 } mTuple when mTuple[0] is int firstIndex && mTuple[1] is int => firstIndex,
                            _ => -1,
                        };

                        // When no cutting view model exists, the comparison with the null count is
                        // false, so nothing is duplicated.
                        if (0 <= index && index < m_BuildingOverlapCuttingViewModel?.CuttingTool.Areas.Count)
                        {
                            m_BuildingOverlapCuttingViewModel.CuttingTool.DuplicateArea(m_BuildingOverlapCuttingViewModel.Parent.SnapshotCurrent.ZoomSelectorViewModel.Navigator, index);
                        }

                        break;
                }
            }
        }
    }
}
