/*
 * Keeps the heatmap legend, the access-point list values and the router height alert in step with
 * the pointer position on the map. It also rebuilds the heatmap while a router is dragged, without
 * rebuilding on every move. Pointer events from the visualization and cutting tools go through
 * UpdateHeatmapLegend or UpdateCuttingHeatmapLegend. These look up values at the origin with the
 * raster, rays or classic method, then update the tree-view values and legend highlighting. Router
 * moves are throttled by m_RouterMoveHeatmapBuildTimeUtc and a single delay token source. A
 * request that arrives while m_IsHeatmapProcessing is set is queued through two pending flags and
 * run by one loop after the current build ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using LorlaTo.Base;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Controls;
using LorlaTo.Controls.Planning;
using LorlaTo.Core;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Render;
using LorlaTo.Core.Scan;
using LorlaTo.ViewModels.Planning;
using LorlaTo.Resources.Strings;
using Point = System.Windows.Point;
using ShapePoint = LorlaTo.Core.Heatmaps.Shapes.Point;

namespace LorlaTo.ViewModels.Planning
{
	public partial class ProjectViewModel : ProjectBaseViewModel
	{
		// Use the following method to check only a single point (last) of the heatmap path.
		// In other case it will be slow (O(n2)): for 9 AP we will have pack for 45 AP.
		private void UpdateLegendAndTreeViewValuesRaster(MapViewVisualizationElement visualizationElement, Point? origin)
		{
			var snapshotCore = ZoneCurrent.SnapshotCurrent.Prototype;
			RasterHeatmap visibleHeatmapGrids = null;
			int indexX = 0;
			int indexY = 0;
			// Falls back to a 1 metre step when there are no grids, so the index division below
			// always has a divisor.
			var heatmapCellSizeInMeters = snapshotCore.HeatmapDataGrids?.Step ?? 1;
			bool useVisibleHeatmap = false;

			// Only points inside the filled heatmap region are looked up; any other origin leaves
			// useVisibleHeatmap false and takes the reset branch at the end.
			if (origin.HasValue && visualizationElement.HeatmapRegion.FillContains(origin.Value))
			{
				// Converts map coordinates to metres by dividing by MapScale, then rounds to the
				// nearest cell; e.g. X 250 at scale 10 is 25 m, and with a 2 m step 12.5 rounds to
				// cell 12 because Math.Round rounds halves to even.
				var originPramX = origin.Value.X / ZoneCurrent.Prototype.MapScale;
				var originPramY = origin.Value.Y / ZoneCurrent.Prototype.MapScale;
				var pram = new Point(originPramX, originPramY);
				indexX = (int)Math.Round(pram.X / heatmapCellSizeInMeters);
				indexY = (int)Math.Round(pram.Y / heatmapCellSizeInMeters);
				// Only the grids of checked access points are kept, so hidden ones never affect
				// the legend or the per-AP values.
				visibleHeatmapGrids = snapshotCore.HeatmapDataGrids?.FilteredByChecked();
				// Bounds come from the first grid only, so every grid is indexed with those
				// dimensions; GetLength(1) is the column (X) count and GetLength(0) the row (Y)
				// count, matching the [indexY, indexX] indexing below.
				useVisibleHeatmap = visibleHeatmapGrids != null
						 && 0 < visibleHeatmapGrids.Count
						 && 0 <= indexX && 0 <= indexY
						 && indexX < visibleHeatmapGrids.Values.First().GetLength(1)
						 && indexY < visibleHeatmapGrids.Values.First().GetLength(0);
			}

			if (useVisibleHeatmap)
			{
				var visualizationType = AppSettings.Default.PredictiveVisualizationTypeCurrent;

				switch (visualizationType)
				{
					case VisualizationType.Rssi:
						// The legend shows the strongest RSSI among all checked access points at
						// this cell.
						m_VisualizationParameters.Legend.Current = visibleHeatmapGrids.Values.Max(grid => grid[indexY, indexX][AccessPointParameterType.Rssi]);
						break;

					case VisualizationType.Sir:
						m_VisualizationParameters.Legend.Current = visibleHeatmapGrids.Values.Max(grid => grid[indexY, indexX][AccessPointParameterType.Sir]);
						break;

					case VisualizationType.AccessPointQuantityCoverage:
						int deepness;
						if (snapshotCore.IsAnyAccessPointInBuildingChecked)
						{
							// Counts the grids whose RSSI at this cell reaches the quantity
							// minimum; seven qualifying grids are capped to 5, so the segment
							// tagged 5 lights up.
							deepness = visibleHeatmapGrids.Values.Count(grid => AppSettings.Default.HeatmapAccessPointQuantityMin <= grid[indexY, indexX][AccessPointParameterType.Rssi]);
							if (deepness > 5)
							{
								deepness = 5;
							}
						}
						else
						{
							// Segments are matched by the text of their tag, so -1 highlights a
							// segment only if its tag prints as -1.
							const int hideCurrentLegendValue = -1;
							deepness = hideCurrentLegendValue;
						}

						foreach (var segment in m_VisualizationParameters.Legend.Segments)
						{
							segment.IsHighlighted = segment.Tag.ToString() == deepness.ToString();
						}
						break;

					case VisualizationType.BandCoverage:
						// A band with no matching segment adds null to the set, and no segment
						// equals null, so that band highlights nothing.
						var bandTypes = new HashSet<LegendSegmentViewModel>();
						if (snapshotCore.IsAnyAccessPointInBuildingChecked)
						{
							foreach (var bandAndGrid in visibleHeatmapGrids)
							{
								if (AppSettings.Default.HeatmapBandMin <= bandAndGrid.Value[indexY, indexX][AccessPointParameterType.Rssi])
								{
									bandTypes.Add(m_VisualizationParameters.Legend.Segments.FirstOrDefault(s => s.Tag.ToString() == bandAndGrid.Key.Type.ToString()));
								}
							}
						}

						foreach (var segment in m_VisualizationParameters.Legend.Segments)
						{
							segment.IsHighlighted = bandTypes.Contains(segment);
						}
						break;

					case VisualizationType.PhyCoverage:
						var phyTypes = new HashSet<LegendSegmentViewModel>();
						if (snapshotCore.IsAnyAccessPointInBuildingChecked)
						{
							foreach (var bandAndGrid in visibleHeatmapGrids)
							{
								if (AppSettings.Default.HeatmapPhyMin <= bandAndGrid.Value[indexY, indexX][AccessPointParameterType.Rssi])
								{
									// For each grid above the PHY minimum, only the first segment
									// whose PhyType flag is set in the grid key is added.
									phyTypes.Add(m_VisualizationParameters.Legend.Segments.FirstOrDefault(s => bandAndGrid.Key.PhyTypes.HasFlag((PhyType)s.Tag)));
								}
							}
						}

						foreach (var segment in m_VisualizationParameters.Legend.Segments)
						{
							segment.IsHighlighted = phyTypes.Contains(segment);
						}
						break;

					// Classifies the strongest value into three regions; e.g. with a critical
					// limit of -85 and an acceptable limit of -70, a value of -80 is not below -85
					// but is below -70, so it is Acceptable.
					case VisualizationType.LowRssi:
					case VisualizationType.LowSir:
						double value;
						double lowAcceptableLimit;
						double lowCriticalLimit;

						switch (visualizationType)
						{
							case VisualizationType.LowRssi:
								value = visibleHeatmapGrids.Values.Max(grid => grid[indexY, indexX][AccessPointParameterType.Rssi]);
								lowAcceptableLimit = AppSettings.Default.HeatmapLowRssiAcceptable;
								lowCriticalLimit = AppSettings.Default.HeatmapLowRssiCritical;
								break;
							case VisualizationType.LowSir:
								value = visibleHeatmapGrids.Values.Max(grid => grid[indexY, indexX][AccessPointParameterType.Sir]);
								lowAcceptableLimit = AppSettings.Default.HeatmapLowSirAcceptable;
								lowCriticalLimit = AppSettings.Default.HeatmapLowSirCritical;
								break;
							// The outer case admits only the two types above, but definite
							// assignment needs all three variables set on every path.
							default:
								value = 0;
								lowCriticalLimit = value;
								lowAcceptableLimit = value;
								break;
						}

						var regionType = value < lowCriticalLimit
							? TroubleshootingRegionType.Critical
							: value < lowAcceptableLimit
								? TroubleshootingRegionType.Acceptable
								: TroubleshootingRegionType.Good;

						foreach (var segment in m_VisualizationParameters.Legend.Segments)
						{
							segment.IsHighlighted = segment.Tag.ToString() == regionType.ToString();
						}
						break;
					default:
						break;
				}

				// Each checked access point shows its own value at the cell: SIR for
				// interference-based types, otherwise RSSI. Rounded values at or below the
				// parameter minimum are shown as no value.
				var parameterType = VisualizationTypeHelpers.GetParameterType(AppSettings.Default.PredictiveVisualizationTypeCurrent);
				foreach (var apListViewModel in AccessPointListViewModel.GetCheckedAccessPointGroupElements())
				{
					// Access points that have no grid in the filtered set show no value.
					if (visibleHeatmapGrids.TryGetValue(apListViewModel.Prototype, out var grids))
					{
						var roundedValue = VisualizationTypeHelpers.IsUsingInterference(AppSettings.Default.PredictiveVisualizationTypeCurrent)
							? Math.Round(grids[indexY, indexX][AccessPointParameterType.Sir])
							: Math.Round(grids[indexY, indexX][AccessPointParameterType.Rssi]);
						apListViewModel.Value = roundedValue <= AccessPointParameters.GetMinValue(parameterType)
							? Doc.NoValue
							: AccessPointParameters.GetFormattedParameterValue(parameterType, roundedValue);
					}
					else
					{
						apListViewModel.Value = Doc.NoValue;
					}
				}
			}
			else
			{
				// Outside the heatmap, or without a usable cell, the current legend value, every
				// highlight and every per-AP value are cleared.
				m_VisualizationParameters.Legend.Current = null;
				foreach (var segment in m_VisualizationParameters.Legend.Segments)
				{
					segment.IsHighlighted = false;
				}

				foreach (var apListViewModel in AccessPointListViewModel.GetCheckedAccessPointGroupElements())
				{
					apListViewModel.Value = Doc.NoValue;
				}
			}
		}

		// Use the following method to check only a single point (last) of the heatmap path.
		// In other case it will be slow (O(n2)): for 9 AP we will have pack for 45 AP.
		private void UpdateMapLegendParameters(WgPack weight, MapViewVisualizationElement visualization, Point? origin)
		{
			// Used by the classic and cutting paths. RSSI and SIR take their value from the WgPack
			// lookup, and the coverage types hit-test the rendered layers' geometry at the origin.
			var visualizationType = AppSettings.Default.PredictiveVisualizationTypeCurrent;

			switch (visualizationType)
			{
				case VisualizationType.Rssi:
				case VisualizationType.Sir:
					var visibleAccessPointGroupElements = AccessPointListViewModel.GetCheckedAccessPointGroupElements();
					// Takes the largest value in the pack among the BSSIDs of the checked access
					// points.
					m_VisualizationParameters.Legend.Current = BasePainter.GetMaxOrDefault(weight, visibleAccessPointGroupElements.Select(o => o.Prototype.Bssid), visualizationType);
					break;

				case VisualizationType.AccessPointQuantityCoverage:
					int selectedDeepness;
					if (origin.HasValue && ZoneCurrent?.SnapshotCurrent?.Prototype.IsAnyAccessPointInBuildingChecked == true)
					{
						selectedDeepness = 0;
						// Each layer whose filled geometry contains the origin adds one; the count
						// is capped at 5 as in the raster path.
						foreach (var layer in visualization.Layers)
						{
							// Check if origin in the layer opaque region.
							if (layer.Geometry.FillContains(origin.Value))
							{
								selectedDeepness++;
							}
						}
						if (selectedDeepness > 5)
						{
							selectedDeepness = 5;
						}
					}
					else
					{
						const int hideCurrentLegendValue = -1;
						selectedDeepness = hideCurrentLegendValue;
					}

					foreach (var segment in m_VisualizationParameters.Legend.Segments)
					{
						segment.IsHighlighted = segment.Tag.ToString() == selectedDeepness.ToString();
					}
					break;

				case VisualizationType.BandCoverage:
				case VisualizationType.PhyCoverage:
					var selectedSegments = new List<LegendSegmentViewModel>();
					if (origin.HasValue && ZoneCurrent?.SnapshotCurrent?.Prototype.IsAnyAccessPointInBuildingChecked == true)
					{
						foreach (var layer in visualization.Layers)
						{
							// Check if origin in the layer opaque region.
							if (layer.Geometry.FillContains(origin.Value) && m_VisualizationParameters.Legend.Segments.Any(s => s.Tag.ToString() == layer.Tag.ToString()))
							{
								selectedSegments.Add(m_VisualizationParameters.Legend.Segments.FirstOrDefault(s => s.Tag.ToString() == layer.Tag.ToString()));
							}
						}
					}

					foreach (var segment in m_VisualizationParameters.Legend.Segments)
					{
						segment.IsHighlighted = selectedSegments.Contains(segment);
					}
					break;

				case VisualizationType.LowRssi:
				case VisualizationType.LowSir:
					LegendSegmentViewModel selectedSegment = null;

					if (origin.HasValue && ZoneCurrent?.SnapshotCurrent?.Prototype.IsAnyAccessPointInBuildingChecked == true)
					{
						// Layers are scanned from last to first, and the loop stops at the first
						// hit, so at most one segment is highlighted.
						foreach (var layer in visualization.Layers.Reverse())
						{
							// Check if origin in the layer opaque region.
							if (layer.Geometry.FillContains(origin.Value) && m_VisualizationParameters.Legend.Segments.Any(s => Equals(s.Tag, layer.Tag)))
							{
								selectedSegment = m_VisualizationParameters.Legend.Segments.FirstOrDefault(s => s.Tag.ToString() == layer.Tag.ToString());
								selectedSegment.IsHighlighted = true;
								break;
							}
						}
					}

					foreach (var segment in m_VisualizationParameters.Legend.Segments)
					{
						// Every segment except the selected one is cleared; the selected one keeps
						// the highlight set above.
						if (segment != selectedSegment) segment.IsHighlighted = false;
					}
					break;
			}
		}

		// Use the following method to check only a single point (last) of the heatmap path.
		// In other case it will be slow (O(n2)): for 9 AP we will have pack for 45 AP.
		private void UpdateMapRssiLegendParameters(WgPack weight)
		{
			var visibleAccessPointGroupElements = AccessPointListViewModel.GetCheckedAccessPointGroupElements();
			var signal = BasePainter.GetMaxOrDefault(weight, visibleAccessPointGroupElements.Select(o => o.Prototype.Bssid), VisualizationType.Rssi);
			// When no checked access point has a value, the RSSI legend falls back to Weak.
			m_VisualizationParameters.RssiLegend.RssiTypeCurrent = signal.HasValue ? RssiTypeHelpers.GetRssiType(signal.Value) : RssiType.Weak;
		}

		private void MapViewVisualizationTool_OriginPositionChanged(object sender, EventArgs args)
		{
			if (sender is MapViewVisualizationTool tool)
			{
				UpdateHeatmapLegend(tool, tool.OriginPosition);
			}
		}

		private void MapCuttingTool_OriginPositionChanged(object sender, EventArgs args)
		{
			if (sender is MapViewCuttingTool tool)
			{
				// The cutting tool supplies only the origin; the visualization element comes from
				// the zone's visualization tool.
				UpdateCuttingHeatmapLegend(ZoneCurrent.MapViewVisualizationTool, tool.OriginPosition);
			}
		}

		private void UpdateCuttingHeatmapLegend(MapViewVisualizationTool visualizationTool, Point? origin)
		{
			var visualization = visualizationTool.PlanningElement.VisualizationElement;
			if (visualization != null)
			{
				WgPack grid = null;

				// Method priority is rays, then raster, then classic. A missing origin or a failed
				// lookup leaves grid null, and both updates below treat null as no value.
				if (AppSettings.Default.IsRaysMethodEnabled)
				{
					if (!origin.HasValue || !ZoneCurrent.SnapshotCurrent.Prototype.TryGetRaysValuesForPosition(new ShapePoint(origin.Value.X, origin.Value.Y), out grid))
					{
						grid = null;
					}
				}
				else if (AppSettings.Default.IsRasterMethodEnabled)
				{
					if (!origin.HasValue || !ZoneCurrent.SnapshotCurrent.Prototype.TryGetRasterValuesForPosition(new ShapePoint(origin.Value.X, origin.Value.Y), out grid))
					{
						grid = null;
					}
				}
				else
				{
					// Use the original slow method to check the entire heatmap path.
					if (!origin.HasValue || !ZoneCurrent.SnapshotCurrent.Prototype.TryGetClassicValuesForPosition(new ShapePoint(origin.Value.X, origin.Value.Y), out grid))
					{
						grid = null;
					}
				}

				UpdateTreeViewValues(grid);
				UpdateMapLegendParameters(grid, visualization, origin);
			}
		}

		private void UpdateHeatmapLegend(MapViewVisualizationTool visualizationTool, Point? origin)
		{
			var visualization = visualizationTool.PlanningElement.VisualizationElement;
			if (visualization != null)
			{
				// Whether raster mode applies depends on the current visualization type; the
				// raster path updates the legend and the tree view itself.
				if (BasePainter.GetIsRasterModeEnabled(AppSettings.Default.PredictiveVisualizationTypeCurrent))
				{
					UpdateLegendAndTreeViewValuesRaster(visualization, origin);
				}
				else // Classic method.
				{
					WgPack grid;

					// Unlike the cutting path, the classic lookup here also requires the origin to
					// lie inside the heatmap region.
					if (!origin.HasValue || !visualization.HeatmapRegion.FillContains(origin.Value) || !ZoneCurrent.SnapshotCurrent.Prototype.TryGetClassicValuesForPosition(new ShapePoint(origin.Value.X, origin.Value.Y), out grid))
					{
						grid = null;
					}

					UpdateTreeViewValues(grid);
					UpdateMapLegendParameters(grid, visualization, origin);
				}
			}

			// Show Router height alert if any router height exceeds the zone height:
			var anyRouterHigherZone = false;
			// The alert check runs even when there is no visualization element.
			if (origin.HasValue)
			{
				// The origin is converted to marker coordinates before hit-testing the router
				// markers.
				var realOrigin = ZoneCurrent.SnapshotCurrent.Bundle.Navigator.GetTargetCoords(origin.Value);
				foreach (var routerMarker in ZoneCurrent.MapViewPlanningElement.MarkersElement.HitTest(realOrigin))
				{
					if (routerMarker.IsAboveFloorHeight && ZoneCurrent.SnapshotCurrent.TryGetRouterViewModel(routerMarker, out var router))
					{
						anyRouterHigherZone = true;
						// An open alert keeps its current content; only the first router above the
						// floor height is considered.
						if (m_PopupRouterHeightAlert.IsOpen)
						{
							break;
						}
						m_PopupRouterHeightAlert.ContentViewModel = GetPopupRouterHeightAlertViewModel(ZoneCurrent.Prototype.Height, router.Data.Height);
						break;
					}
				}
			}

			// The alert opens or closes only when there is an origin; with a null origin its state
			// is left unchanged.
			if (anyRouterHigherZone || origin.HasValue)
			{
				m_PopupRouterHeightAlert.IsOpen = anyRouterHigherZone;
			}
		}

		private InfoViewModel GetPopupRouterHeightAlertViewModel(double zoneHeight, double routerHeight)
		{
			// Heights are stored in metres and converted for display; e.g. 3 m shows as about 9.84
			// ft when imperial units are selected.
			var lengthType = AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet;
			zoneHeight = LengthTypeHelpers.ConvertLength(zoneHeight, LengthType.Meters, lengthType);
			routerHeight = LengthTypeHelpers.ConvertLength(routerHeight, LengthType.Meters, lengthType);
			return new InfoViewModel(string.Format(Doc.Text_ZoneHeightWarning, zoneHeight, routerHeight, DocHelper.GetLengthTypeTinyName(lengthType)));
		}

		private void MapViewVisualizationTool_SelectedRouterChanged(object sender, MapViewElementEventArgs args)
		{
			// The list selection changes only when the clicked router differs from the current
			// selection, so a router that is already selected triggers no new selection.
			if (args.Element is MapViewRouterElement element && ZoneCurrent.SnapshotCurrent.TryGetRouterViewModel(element, out var model) && ZoneCurrent.SnapshotCurrent.SelectedRouter != model)
			{
				ZoneCurrent.SnapshotCurrent.RouterListViewModel.SelectElementByRouter(model.Data);
			}
		}

		private void MapViewTool_RouterMoved(object sender, EventArgs args)
		{
			// Router moves rebuild the heatmap only in preview mode or while the heatmap panel is
			// shown.
			if (IsInPreviewHeatmapMode || m_MapPanelType == MapPanelType.Heatmap)
			{
				RequestRouterMoveHeatmapBuild();
			}
		}

		private void RequestRouterMoveHeatmapBuild()
		{
			var now = DateTime.UtcNow;
			var interval = TimeSpan.FromMilliseconds(ROUTER_MOVE_HEATMAP_BUILD_INTERVAL);
			// The throttle interval counts from the last build; e.g. with a 500 ms interval and a
			// build 200 ms ago, the delay is 300 ms, while a non-positive delay builds at once.
			var delay = interval - (now - m_RouterMoveHeatmapBuildTimeUtc);
			if (delay <= TimeSpan.Zero)
			{
				// Pending flags are kept, so a loop already waiting in
				// BuildPendingRouterMoveHeatmapAsync still runs.
				CancelRouterMoveHeatmapBuild(resetPending: false);
				m_RouterMoveHeatmapBuildTimeUtc = now;
				BuildHeatmapForRouterMove();
				return;
			}

			// Only one delayed build is scheduled at a time; further moves within the window are
			// absorbed by it.
			if (m_RouterMoveHeatmapDelayCts == null)
			{
				var cts = new CancellationTokenSource();
				m_RouterMoveHeatmapDelayCts = cts;
				BuildHeatmapAfterRouterMoveDelayAsync(cts, delay);
			}
		}

		private async void BuildHeatmapAfterRouterMoveDelayAsync(CancellationTokenSource cts, TimeSpan delay)
		{
			var isCanceled = false;
			try
			{
				await Task.Delay(delay, cts.Token);
			}
			catch (OperationCanceledException)
			{
				isCanceled = true;
			}

			// The field is cleared only while it still refers to this source, because
			// CancelRouterMoveHeatmapBuild may already have nulled it or scheduled a newer one.
			if (m_RouterMoveHeatmapDelayCts == cts)
			{
				m_RouterMoveHeatmapDelayCts = null;
			}
			cts.Dispose();

			// A canceled delay or a disposed view model skips the build.
			if (!isCanceled && !m_IsDisposed)
			{
				m_RouterMoveHeatmapBuildTimeUtc = DateTime.UtcNow;
				BuildHeatmapForRouterMove();
			}
		}

		private void CancelRouterMoveHeatmapBuild(bool resetPending = true)
		{
			if (m_RouterMoveHeatmapDelayCts != null)
			{
				m_RouterMoveHeatmapDelayCts.Cancel();
				m_RouterMoveHeatmapDelayCts.Dispose();
				m_RouterMoveHeatmapDelayCts = null;
			}

			if (resetPending)
			{
				m_IsRouterMoveHeatmapBuildPending = false;
				m_IsRouterMoveHeatmapBuildPendingProcessing = false;
			}
		}

		private async void BuildHeatmapForRouterMove()
		{
			// If a build is running, it is canceled and the request is marked pending, so the loop
			// below rebuilds once the running build stops.
			if (m_IsHeatmapProcessing)
			{
				m_IsRouterMoveHeatmapBuildPending = true;
				m_HeatmapCts?.Cancel();
				await BuildPendingRouterMoveHeatmapAsync();
				return;
			}

			BuildHeatmap();
			await BuildPendingRouterMoveHeatmapAsync();
		}

		private async Task BuildPendingRouterMoveHeatmapAsync()
		{
			// Only one loop runs at a time; later callers return at once, and their request is
			// carried by m_IsRouterMoveHeatmapBuildPending.
			if (m_IsRouterMoveHeatmapBuildPendingProcessing)
			{
				return;
			}

			m_IsRouterMoveHeatmapBuildPendingProcessing = true;
			// The pending flag is cleared before waiting, so a request that arrives during the
			// wait or the build causes one more pass.
			while (!m_IsDisposed && m_IsRouterMoveHeatmapBuildPending)
			{
				m_IsRouterMoveHeatmapBuildPending = false;
				// Polls at the throttle interval until the current build finishes.
				while (!m_IsDisposed && m_IsHeatmapProcessing)
				{
					await Task.Delay(ROUTER_MOVE_HEATMAP_BUILD_INTERVAL);
				}

				// CancelRouterMoveHeatmapBuild with resetPending clears this flag, which drops the
				// queued build here.
				if (!m_IsDisposed && m_IsRouterMoveHeatmapBuildPendingProcessing)
				{
					var snapshotCore = ZoneCurrent.SnapshotCurrent.Prototype;
					// Reset cache: this will enforce the Core library to re-calculate all cached data.
					snapshotCore.HeatmapDataGrids = null;
					snapshotCore.ResetRasterHeatmapModified();
					// Updating the timestamp makes the throttle count from this build.
					m_RouterMoveHeatmapBuildTimeUtc = DateTime.UtcNow;
					BuildHeatmap();
				}
			}
			// Releases the guard so the next request can start a new loop.
			m_IsRouterMoveHeatmapBuildPendingProcessing = false;
		}
	}
}
