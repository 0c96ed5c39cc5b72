/*
 * Turns planning snapshots into map visualizations and report data. It picks a discretization step
 * from zone geometry, fills and reuses heatmap caches stored on the snapshot, builds raster,
 * triangulated or ray-based visualization elements, and composes them with walls and access point
 * markers into bitmaps. GetVisualizationImage splits bands into current and other floors, then
 * calls GetHeatmapRaster or GetHeatmap, which fill any report heatmap before rendering. Snapshot
 * caches (HeatmapDataGrids, HeatmapDataPoints, Weights, Triangulation, RaysHeatmapCache) are
 * filled lazily, so later calls such as the legend range in GetVisualizationWithLegendImage read
 * what earlier calls stored. The remaining members supply defaults for wall elements, materials,
 * colors and channel widths from application settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BaseFramework.Controls;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Controls;
using LorlaTo.Controls.Planning;
using LorlaTo.Core;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Models;
using LorlaTo.Core.Heatmaps.Render;
using LorlaTo.Core.Heatmaps.Shapes;
using LorlaTo.Models.Reports.Data;
using LorlaTo.Resources.Strings;
using Point = LorlaTo.Core.Heatmaps.Shapes.Point;
using Snapshot = LorlaTo.Core.Data.Planning.Snapshot;
using Zone = LorlaTo.Core.Data.Planning.Zone;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    ///     Complements <see cref="BasePainter" />, provides additional methods used to display visualizations in app.
    /// </summary>
    public static class Painter
    {
        #region Fields

        /// <summary>
        ///     Preferred heatmap scale step quantity.
        /// </summary>
        private const int DEFAULT_BLOCKS_COUNT = 15000;

        /// <summary>
        ///     Heatmap scale never goes beyond this quantity.
        /// </summary>
        private const int MAX_BLOCKS_COUNT = 7000000;

        /// <summary>
        ///     Heatmap scale never goes lower that this number.
        /// </summary>
        private const float MIN_STEP_HEATMAP = 0.01f;

        /// <summary>
        ///     To prevent overflow, when there is many long cuttings in the project.
        /// </summary>
        private const int MAX_BLOCKS_FOR_BENT_WALL = 300;

        /// <summary>
        ///     Far floors closer that this value, make wait longer.
        /// </summary>
        private const int MAX_FLOOR_DISTANCE = 2;

        #endregion

        #region Visualization interface

        /// <summary>
        ///     Gets default step for discretization of space for this project.
        /// </summary>
        /// <param name="zone">Project zone.</param>
        /// <param name="rasterMultiplier">Raster multiplier.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static double GetDefaultStepMap(Zone zone, out double maxBoxOptimized, int? rasterMultiplier = null)
        {
            // Returns the raster step in map units, and through maxBoxOptimized that step times a
            // raster factor. The step starts as the cell size that splits MapArea into about
            // DEFAULT_BLOCKS_COUNT squares and is made finer by wall elements. It is then clamped
            // by MIN_STEP_HEATMAP and MAX_BLOCKS_COUNT, and widened again when a bent wall would
            // span too many cells. This constant is the divisor for a wall's width, so a 0.3 wide
            // wall asks for a step of 0.1.
            const double rayMinimalLength = 3;

            // Despite its name, this ends up holding the largest width-times-length product among
            // bent walls. It stays zero when no wall is bent, and then the bent-wall limit below
            // never applies.
            double minBoxForElement = 0;
            double wallStep = 0;
            double boxForElement = 0;
            double elementWidth = double.MaxValue;

            // Starting step is the side of a square cell such that MapArea splits into about
            // DEFAULT_BLOCKS_COUNT cells. For MapArea 1500 this is sqrt(1500 / 15000) = 0.316,
            // rounded to 0.32. An empty Walls collection leaves this value untouched apart from
            // the clamps below.
            double minBoxForMap = Math.Round(Math.Sqrt(zone.MapArea / DEFAULT_BLOCKS_COUNT), 2);

            foreach (Wall wall in zone.Walls)
            {
                // Doors and windows get a fixed step of 0.05 whatever their width. Every other
                // type, including plain walls and shelves, uses width / 3 rounded to two decimals.
                // A very thin element can round to 0 (width 0.01 gives 0.0033, so 0), which the
                // MIN_STEP_HEATMAP clamp below later lifts.
                switch (wall.Type)
                {
                    case (int)WallElementType.Door:
                    case (int)WallElementType.Window:
                        wallStep = Math.Round(0.05f, 2);
                        break;
                    default:
                        wallStep = Math.Round(wall.Width / rayMinimalLength, 2);
                        break;
                }

                // Each element can only make the map step finer, never coarser, so the step ends
                // as the smallest of the area-based value and all element steps.
                if (wallStep < minBoxForMap)
                {
                    minBoxForMap = wallStep;
                }

                if (wallStep < elementWidth)
                {
                    elementWidth = wallStep;
                }

                // Only elements of type Wall with a non-zero Bend count here. The product of width
                // and straight begin-to-end length is the size measure used by the bent-wall limit
                // below; width 0.3 and length 20 give 6. Straight walls, doors, windows and
                // shelves contribute 0.
                boxForElement = wall.Type == (int)WallElementType.Wall && wall.Bend != 0
                    ? wall.Width * (wall.End - wall.Begin).Length
                    : 0;

                if (boxForElement > minBoxForElement)
                {
                    minBoxForElement = boxForElement;
                }
            }

            // Lower clamp: a zero or tiny element step is raised to MIN_STEP_HEATMAP, so the cell
            // count computed next stays finite and bounded.
            if (minBoxForMap < MIN_STEP_HEATMAP)
            {
                // ReSharper disable once RedundantAssignment
                minBoxForMap = MIN_STEP_HEATMAP;
            }

            // Number of square cells at the current step. With MapArea 1500 and step 0.05 this is
            // 1500 / 0.0025 = 600000, under MAX_BLOCKS_COUNT, so the branch below is skipped.
            double blocksCount = zone.MapArea / (minBoxForMap * minBoxForMap);
            // When there are too many cells, the step is recomputed from MAX_BLOCKS_COUNT but kept
            // no finer than MIN_STEP_HEATMAP, and blocksCount is refreshed for the raster factor.
            // MapArea 70000 at step 0.01 gives 700000000 cells, so the step becomes sqrt(70000 /
            // 7000000) = 0.1 and the count exactly 7000000.
            if (blocksCount > MAX_BLOCKS_COUNT)
            {
                minBoxForMap = Math.Max(Math.Round(Math.Sqrt(zone.MapArea / MAX_BLOCKS_COUNT), 2), MIN_STEP_HEATMAP);
                blocksCount = zone.MapArea / (minBoxForMap * minBoxForMap);
            }

            // handling of long cuttings (winding walls)
            if (minBoxForElement / (2 * minBoxForMap) > MAX_BLOCKS_FOR_BENT_WALL)
            {
                // A bent wall whose size measure divided by twice the step exceeds
                // MAX_BLOCKS_FOR_BENT_WALL forces a coarser step of that measure over 2 × 300.
                // Size 60 at step 0.05 gives 600 > 300, so the step becomes 60 / 600 = 0.1.
                // blocksCount is not refreshed after this widening, so the raster factor still
                // reflects the finer step.
                minBoxForMap = minBoxForElement / (2 * MAX_BLOCKS_FOR_BENT_WALL);
            }

            // The raster factor is 4% of the square root of the cell count, rounded to an integer.
            // 600000 cells give sqrt ≈ 774.6, times 0.04 ≈ 30.98, so 31. maxBoxOptimized is then
            // step × 31, for example 0.05 × 31 = 1.55.
            var raster = (int)Math.Round(Math.Sqrt(blocksCount) * 0.04);
            maxBoxOptimized = minBoxForMap * raster;
            // A caller-supplied multiplier replaces the computed factor. Zero is accepted and
            // makes maxBoxOptimized zero. The returned step itself is unaffected.
            if (rasterMultiplier.HasValue) // zero can be here
            {
                raster = rasterMultiplier.Value;
                maxBoxOptimized = minBoxForMap * raster;
            }

            // The returned value is the possibly widened step, which the callers in this class
            // pass on as the raster step to the heatmap calculations.
            return minBoxForMap;
        }

        /// <summary>
        ///     Gets visualization element built from heatmap cache.
        /// </summary>
        /// <param name="snapshot">Project snapshot object.</param>
        /// <param name="type">Type of visualization.</param>
        /// <param name="currentFloorAccessPoints">Current floor list of APs to display.</param>
        /// <param name="otherFloorsAccessPoints">Other floors list of APs to display.</param>
        /// <param name="heatmap">Heatmap report data.</param>
        /// <exception cref="ParameterException"><paramref name="snapshot" /> is <see langword="null" />.</exception>
        private static MapViewVisualizationElement GetHeatmapRaster(
            Snapshot snapshot,
            VisualizationType type,
            List<RouterBand> currentFloorAccessPoints,
            List<RouterBand> otherFloorsAccessPoints,
            HeatmapBase heatmap)
        {
            // Raster counterpart of GetHeatmap. It fills the snapshot's raster cache on first use,
            // adds report entries when a report heatmap is given, and renders through
            // GetVisualizationElementRaster without a progress callback and with upscaleToMapSize
            // false.
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            // To prevent overflow, that could occur in context of cuttings granularity or too small walls, 
            // we read remembered default values, or calculate them.
            if (snapshot.HeatmapDataGrids == null)
            {
                // Calculation failures are logged and leave result null. HeatmapDataGrids is then
                // set back to null, so the next call tries the calculation again instead of
                // reusing a failure.
                Core.Heatmaps.RasterHeatmap result = null;
                try
                {
                    // Only the step is used here; the optimized box size is discarded, and the
                    // raster multiplier comes from AppSettings instead.
                    double stepRaster = GetDefaultStepMap(snapshot.Parent, out _);

                    // This local token source is not cancelled in this method, so an
                    // OperationCanceledException can only come from within the calculation. It is
                    // swallowed like a failure, but without logging.
                    var source = new CancellationTokenSource();
                    result = App.PlanningProjectManagement.CalculationHeatmapRaster(
                        snapshot,
                        stepRaster,
                        (int)AppSettings.Default.RasterStepMultiplier,
                        source.Token);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    App.Debug.Log(ImportanceType.Error, ex);
                }

                snapshot.HeatmapDataGrids = result;
            }

            // SIR values are computed on the snapshot on demand before either SIR-based view is
            // rendered. The IsSirCalculated check skips the call when the snapshot reports them
            // done.
            if (type == VisualizationType.Sir || type == VisualizationType.LowSir)
            {
                if (!snapshot.IsSirCalculated)
                {
                    snapshot.CalculateSir();
                }
            }

            // When the cache could not be built, a newly constructed RasterHeatmap takes its
            // place, so rendering still yields an element instead of working on null.
            RasterHeatmap raster = snapshot.HeatmapDataGrids ?? new RasterHeatmap(1d, 1, false);

            // Current-floor bands come first, then other floors. Either list may be null here and
            // is then skipped; the merged list drives both range measurement and rendering.
            var allAccessPoints = new List<RouterBand>();
            if (currentFloorAccessPoints != null)
            {
                allAccessPoints.AddRange(currentFloorAccessPoints);
            }

            if (otherFloorsAccessPoints != null)
            {
                allAccessPoints.AddRange(otherFloorsAccessPoints);
            }

            (double Min, double Max)? limitRasterValues = null;
            // Report data is produced only when a report heatmap is passed. Each band gets an
            // entry, and with the actual data scale active the value range is measured over all
            // bands and written as legend and properties.
            if (heatmap != null)
            {
                AddRoutersToReportHeatmap(
                    snapshot, currentFloorAccessPoints, otherFloorsAccessPoints, type, heatmap);

                if (BasePainter.GetIsActualDataScaleActive(type))
                {
                    // The same range is handed to the renderer below, so the report legend and the
                    // drawn colors use identical limits.
                    limitRasterValues = GetActualRasterValueRange(raster, type, allAccessPoints);
                    SetActualDataScaleForReportHeatmap(heatmap, type, limitRasterValues);
                }
            }

            // The merged band list is passed as the filter, so the image shows exactly the bands
            // of both floor groups.
            return GetVisualizationElementRaster(
                snapshot,
                raster,
                type,
                allAccessPoints,
                null,
                limitRasterValues,
                false);
        }

        /// <summary>
        ///     Gets visualization element built from heatmap cache.
        /// </summary>
        /// <param name="snapshot">Project snapshot object.</param>
        /// <param name="type">Type of visualization.</param>
        /// <param name="accessPoints">List of APs to display.</param>
        /// <param name="currentFloorAccessPoints">Current floor list of APs to display.</param>
        /// <param name="otherFloorsAccessPoints">Other floors list of APs to display.</param>
        /// <param name="heatmap">Heatmap report data.</param>
        /// <exception cref="ParameterException"><paramref name="snapshot" /> is <see langword="null" />.</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static MapViewVisualizationElement GetHeatmap(
            Snapshot snapshot,
            VisualizationType type,
            List<RouterBand> accessPoints,
            List<RouterBand> currentFloorAccessPoints,
            List<RouterBand> otherFloorsAccessPoints,
            HeatmapBase heatmap)
        {
            // Classic, triangulated counterpart of GetHeatmapRaster. It fills the Weights and
            // Triangulation caches on the snapshot, adds report entries when asked, and renders
            // through the weights-based GetVisualizationElement.
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            // To prevent overflow, that could occur in context of cuttings granularity or too small walls, 
            // we read remembered default values, or calculate them.
            if (snapshot.Weights == null)
            {
                // As in the raster path, a failed or cancelled calculation leaves result null.
                // Weights then stays null, and the calculation is tried again on the next call.
                ClassicHeatmap result = null;
                try
                {
                    // Both outputs of GetDefaultStepMap are used here: the step and the optimized
                    // box size both go to the classic calculation.
                    double stepRaster = GetDefaultStepMap(snapshot.Parent, out var stepHeat);

                    var source = new CancellationTokenSource();
                    result = App.PlanningProjectManagement.CalculationHeatmap(
                        snapshot,
                        stepRaster,
                        stepHeat,
                        source.Token);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    App.Debug.Log(ImportanceType.Error, ex);
                }

                // A non-empty result is merged into HeatmapDataPoints. When a store already
                // exists, only points already in it receive new entries, and only for access
                // points not yet present. Stored values therefore win and new points are dropped.
                // With no store, the result itself becomes the store.
                if (result != null)
                {
                    if (result.Count > 0)
                    {
                        if (snapshot.HeatmapDataPoints != null)
                        {
                            foreach (KeyValuePair<Point, Dictionary<Mac, double>> point in result)
                            {
                                // TryGetValue failing means the point is new, and it is skipped
                                // rather than added.
                                if (snapshot.HeatmapDataPoints.TryGetValue(point.Key, out Dictionary<Mac, double> data))
                                {
                                    foreach (KeyValuePair<Mac, double> rssi in point.Value)
                                    {
                                        if (!data.ContainsKey(rssi.Key))
                                        {
                                            data.Add(rssi.Key, rssi.Value);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            snapshot.HeatmapDataPoints = result;
                        }

                        // From here on the weights are built from the merged store, not only from
                        // the fresh calculation.
                        result = snapshot.HeatmapDataPoints;
                    }
                }

                // An empty result still reaches this point. It yields an empty weight dictionary,
                // which is cached like any other and stops further recalculation.
                if (result != null)
                {
                    snapshot.Weights = Painter.GetHeatmapPointWeights(snapshot, result);
                }
            }

            ReadOnlyDictionary<Point, WgPack> heatmapWeights = snapshot.Weights;

            (double Min, double Max)? limitWeights = null;
            // Report entries are built from the weights, so each band's maximum comes from point
            // weights rather than raster grids. The range uses the explicit access points when
            // given, otherwise all checked bands of this and nearby floors.
            if (heatmap != null)
            {
                AddRoutersToReportHeatmap(
                    snapshot, currentFloorAccessPoints, otherFloorsAccessPoints, type, heatmap, heatmapWeights);

                if (BasePainter.GetIsActualDataScaleActive(type))
                {
                    limitWeights = heatmapWeights != null
                        ? BasePainter.GetWeightsValueRange(
                            heatmapWeights,
                            (accessPoints ?? GetAllCheckedAccessPoints(snapshot)).Select(o => o.Bssid),
                            type)
                        : default((double Min, double Max)?);
                    SetActualDataScaleForReportHeatmap(heatmap, type, limitWeights);
                }
            }

            // The triangulation is built once from the weight points and cached on the snapshot.
            // GetDelaunayTriangulation returns null on any error, and ??= treats null as missing,
            // so a failed build is attempted again on the next call.
            ITriangulation triangulation = snapshot.Triangulation ??=
                Painter.GetDelaunayTriangulation(heatmapWeights.Keys.ToList());
            MapViewVisualizationElement element = Painter.GetVisualizationElement(
                snapshot,
                triangulation,
                heatmapWeights,
                type,
                accessPoints,
                null,
                limitWeights);

            return element;
        }

        /// <summary>
        /// Writes the legend image and scale properties into a report heatmap only while it has no
        /// properties yet. Repeated calls for the same heatmap therefore keep the first range. The
        /// legend bitmap is stored PNG-encoded together with its pixel size.
        /// </summary>
        private static void SetActualDataScaleForReportHeatmap(
            HeatmapBase heatmap,
            VisualizationType type,
            (double Min, double Max)? actualRange)
        {
            if (heatmap.PropertyCount == 0)
            {
                BitmapSource screenshot = BasePainter.DrawLegendImageForReport(type, actualRange);
                heatmap.MapLegend = new ImageData(
                    ImageManagement.GetImageBytes(screenshot, ImageManagement.ImageFormat.Png, App.Debug),
                    screenshot.PixelWidth,
                    screenshot.PixelHeight);
                // The properties describe the same range the legend was drawn with, since both
                // receive actualRange.
                foreach (var property in ProjectExporter.GetPropertiesFor(type, actualRange))
                {
                    heatmap.Add(property);
                }
            }
        }

        /// <summary>
        /// Adds one report access point per band, current floor first with false passed to Add,
        /// then other floors with true. Both lists are enumerated directly, so both must be
        /// non-null. With weights, maxima come from point weights; without them, from the
        /// snapshot's raster grids.
        /// </summary>
        private static void AddRoutersToReportHeatmap(
            Snapshot snapshot,
            List<RouterBand> currentFloorAccessPoints,
            List<RouterBand> otherFloorsAccessPoints,
            VisualizationType type,
            HeatmapBase heatmap,
            ReadOnlyDictionary<Point, WgPack> weights = null)
        {
            foreach (RouterBand band in currentFloorAccessPoints)
            {
                var router = new AccessPoint(heatmap);
                FillReportAccessPoint(router, band);
                // The maximum is stored preformatted as text, Doc.NoValue when the band has no
                // usable value.
                router.MaxValue = GetReportAccessPointMaxValue(snapshot, band, type, weights);
                heatmap.Add(router, false);
            }

            foreach (RouterBand band in otherFloorsAccessPoints)
            {
                var router = new AccessPoint(heatmap);
                FillReportAccessPoint(router, band);
                router.MaxValue = GetReportAccessPointMaxValue(snapshot, band, type, weights);
                heatmap.Add(router, true);
            }
        }

        /// <summary>
        /// Copies the display fields of a band into a report entry. The router alias falls back to
        /// an empty string, and unknown security or PHY values are formatted as Doc.NoValue.
        /// </summary>
        private static void FillReportAccessPoint(AccessPoint router, RouterBand band)
        {
            router.Bssid = (string)band.Bssid;
            router.Security = SecurityTypeHelpers.Format(band.Security, Doc.NoValue);
            // SSIDs longer than 32 characters are cut to 31 characters and an ellipsis is
            // appended, so the stored text is at most 32 characters. A 40-character SSID becomes
            // its first 31 characters plus "…".
            router.Ssid = band.Ssid.Length <= 32 ? band.Ssid : band.Ssid.Substring(0, 31) + "…";
            router.Alias = band.Parent.Alias ?? string.Empty;
            router.Channel = band.ChannelStruct.GetChannelAndBandFormatted(Doc.GHz);
            router.Phy = PhyTypeHelpers.Format(band.PhyTypes, Doc.NoValue);
            // Key and name come from the same formatting, so the grouping and the shown group
            // label always agree.
            router.RouterGroupKey = FormatRouterGroupKey(band);
            router.RouterGroupName = FormatRouterGroupName(band);
            router.BandPower = FormatBandPower(band);
        }

        /// <summary>
        /// The group key and display name are the same string, so bands with the same resolved
        /// vendor and model fall into one group.
        /// </summary>
        private static string FormatRouterGroupKey(RouterBand band)
        {
            return FormatRouterGroupName(band);
        }

        /// <summary>
        /// Builds "vendor - model". Each missing part (null, whitespace or Doc.NoValue) is looked
        /// up in the router catalog by the parent router's model. Parts still missing show as
        /// Doc.Unknown, and the others are trimmed. A known model with no vendor and no catalog hit
        /// yields Doc.Unknown + " - " + model.
        /// </summary>
        private static string FormatRouterGroupName(RouterBand band)
        {
            string vendor = band.Vendor;
            string model = band.Model;

            if (IsRouterGroupPartUnknown(vendor) || IsRouterGroupPartUnknown(model))
            {
                // The catalog lookup runs only when at least one part is missing. A part that is
                // already known is kept even when the catalog holds a different value.
                if (App.ParametersProvider.TryGetRouterModel(band.Parent.Model, out RouterModel catalogModel))
                {
                    if (IsRouterGroupPartUnknown(vendor))
                    {
                        // A catalog model without a parent leaves vendor null, which
                        // FormatRouterGroupPart later turns into Doc.Unknown.
                        vendor = catalogModel.Parent?.Name;
                    }

                    if (IsRouterGroupPartUnknown(model))
                    {
                        model = catalogModel.Name;
                    }
                }
            }

            vendor = FormatRouterGroupPart(vendor);
            model = FormatRouterGroupPart(model);

            return vendor + " - " + model;
        }

        /// <summary>
        /// Treats the localized no-value marker the same as an empty string, so values already
        /// formatted for display as missing count as missing here too.
        /// </summary>
        private static bool IsRouterGroupPartUnknown(string value)
        {
            return string.IsNullOrWhiteSpace(value) || value == Doc.NoValue;
        }

        private static string FormatRouterGroupPart(string value)
        {
            // Known parts are trimmed, so surrounding spaces never split one vendor into two
            // groups.
            return IsRouterGroupPartUnknown(value) ? Doc.Unknown : value.Trim();
        }

        /// <summary>
        /// Power is transmit power plus antenna gain, with zero gain when no antenna is set.
        /// Math.Round uses banker's rounding, and the 00 format pads to two digits: 17.5 becomes
        /// 18, 16.5 becomes 16, and 7 becomes 07, each followed by the localized unit.
        /// </summary>
        private static string FormatBandPower(RouterBand band)
        {
            double power = band.TransmitPower + (band.Antenna?.Gain ?? 0);
            return string.Format("{0:00} {1}", Math.Round(power, 0), Doc.DecibelM);
        }

        /// <summary>
        /// Picks the maximum value for one band. With weights, it reads point weights using the
        /// visualization type's own parameter. Without weights, it reads the raster grid, which
        /// chooses SIR or RSSI by whether the type uses interference.
        /// </summary>
        private static string GetReportAccessPointMaxValue(
            Snapshot snapshot,
            RouterBand band,
            VisualizationType visualizationType,
            ReadOnlyDictionary<Point, WgPack> weights)
        {
            AccessPointParameterType param = visualizationType.GetParameterType();
            bool hasValue;
            double value;
            if (weights != null)
            {
                value = GetMaxWeightFromHeatmapPointWeights(weights, band.Bssid, param, out hasValue);
            }
            else
            {
                value = GetMaxWeightFromRasterGrid(snapshot, band, visualizationType, out hasValue);
            }

            return FormatReportAccessPointMaxValue(param, value, hasValue);
        }

        /// <summary>
        /// Shows Doc.NoValue when no sample exists or the maximum is below the parameter's minimum.
        /// Otherwise the value is rounded to two decimals and formatted by the parameter.
        /// </summary>
        private static string FormatReportAccessPointMaxValue(AccessPointParameterType param, double value, bool hasValue)
        {
            return !hasValue || value < param.GetMinValue()
                ? Doc.NoValue
                : param.GetFormattedParameterValue(Math.Round(value, 2));
        }

        /// <summary>
        /// Scans every cell of this band's grid for the largest value of the parameter. The first
        /// value found replaces the starting minimum even if it is lower, because hasValue is still
        /// false at that point. Returns the parameter minimum with hasValue false when there is no
        /// grid cache, no grid for the band, or no cell with a value.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static double GetMaxWeightFromRasterGrid(
            Snapshot snapshot,
            RouterBand band,
            VisualizationType visualizationType,
            out bool hasValue)
        {
            hasValue = false;

            AccessPointParameterType parameter =
                visualizationType.IsUsingInterference()
                    ? AccessPointParameterType.Sir
                    : AccessPointParameterType.Rssi;

            double maxWeightForBand = parameter.GetMinValue();
            if (snapshot.HeatmapDataGrids != null &&
                snapshot.HeatmapDataGrids.TryGetValue(band, out RasterBox[,] grid))
            {
                for (int i = 0; i < grid.GetLength(0); i++)
                {
                    for (int j = 0; j < grid.GetLength(1); j++)
                    {
                        if (grid[i, j].TryGetParameterValue(parameter, out double w))
                        {
                            if (!hasValue || maxWeightForBand < w)
                            {
                                maxWeightForBand = w;
                                hasValue = true;
                            }
                        }
                    }
                }
            }

            return maxWeightForBand;
        }

        /// <summary>
        /// Same maximum search over the point weights, reading every point's pack for the given
        /// BSSID. The result is the parameter minimum with hasValue false when no point has a value
        /// of that type.
        /// </summary>
        private static double GetMaxWeightFromHeatmapPointWeights(
            ReadOnlyDictionary<Point, WgPack> weights,
            Mac key,
            AccessPointParameterType type,
            out bool hasValue)
        {
            double maxWeight = type.GetMinValue();
            hasValue = false;
            double weight;
            foreach (var point in weights.Values)
            {
                if (point[key].TryGetParameterValue(type, out weight))
                {
                    if (!hasValue || maxWeight < weight)
                    {
                        maxWeight = weight;
                        hasValue = true;
                    }
                }
            }

            return maxWeight;
        }

        /// <summary>
        ///     Gets Delaunay triangulation built on data points.
        /// </summary>
        /// <param name="points">List of points.</param>
        /// <param name="token">Token of cancelation.</param>
        /// <param name="progress">ProgressHandler callback that could be <see langword="null" />.</param>
        /// <returns>Triangulation.</returns>
        public static ITriangulation GetDelaunayTriangulation(
            List<Point> points,
            CancellationToken? token = null,
            DelaunayTriangulation.ProgressHandler progress = null)
        {
            // Any exception during construction, including cancellation through the token, is
            // swallowed and reported as a null triangulation. GetTriangulationElement treats null
            // as nothing to draw.
            try
            {
                return new DelaunayTriangulation(points, token, progress);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        ///     Gets visualization element.
        /// </summary>
        /// <param name="snapshot">Project snapshot object.</param>
        /// <param name="input">Raster heatmap data.</param>
        /// <param name="type">Type of visualization.</param>
        /// <param name="accessPoints">List of APs to display.</param>
        /// <param name="progress">Progress callback that could be <see langword="null" />.</param>
        /// <param name="actualRange">Use this actual range instead of the AppSettings.</param>
        /// <param name="upscaleToMapSize">Do not upscale visualization or legend.</param>
        /// <exception cref="ParameterException"><paramref name="snapshot" /> is <see langword="null" />.</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static MapViewVisualizationElement GetVisualizationElementRaster(
            Snapshot snapshot,
            RasterHeatmap input,
            VisualizationType type,
            List<RouterBand> accessPoints = null,
            Progress progress = null,
            (double Min, double Max)? actualRange = null,
            bool upscaleToMapSize = true)
        {
            // Renders a raster heatmap into an image set. Settings give per-type limits, the
            // actual data scale may replace them, and the input is narrowed to the given bands.
            // The renderer matching the type then draws it, sized to the grid in map pixels. Only
            // cutting areas are attached to the layer set here, no walls.
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            MapViewVisualizationElement result = null;
            ImageSet images = null;
            RangeVisualizationParameters primaryValuesForRangeVisualization = null;
            CoverageVisualizationParameters valuesForCoverageVisualization = null;
            TroubleshootingVisualizationParameters valuesForTroubleshooting = null;

            AccessPointParameterType param = type.GetParameterType();
            // Raster values are read as SIR for interference-based types and as RSSI for all
            // others, in every renderer call below.
            AccessPointParameterType accessPointParameterType =
                type.IsUsingInterference()
                    ? AccessPointParameterType.Sir
                    : AccessPointParameterType.Rssi;
            // Each supported type fills exactly one of the three parameter sets. Any other type
            // throws before anything is rendered, so the later switch's default is not reached for
            // types rejected here.
            switch (type)
            {
                case VisualizationType.Rssi:
                    primaryValuesForRangeVisualization = new RangeVisualizationParameters(
                        AppSettings.Default.HeatmapRssiMin,
                        AppSettings.Default.HeatmapRssiMax);
                    break;
                case VisualizationType.Sir:
                    primaryValuesForRangeVisualization = new RangeVisualizationParameters(
                        AppSettings.Default.HeatmapSirMin,
                        AppSettings.Default.HeatmapSirMax);
                    break;
                case VisualizationType.SecondaryRssi:
                    primaryValuesForRangeVisualization = new RangeVisualizationParameters(
                        AppSettings.Default.HeatmapSecondaryRssiMin,
                        AppSettings.Default.HeatmapSecondaryRssiMax);
                    break;
                case VisualizationType.AccessPointQuantityCoverage:
                    valuesForCoverageVisualization =
                        new CoverageVisualizationParameters(
                            AppSettings.Default.HeatmapAccessPointQuantityMin);
                    break;
                case VisualizationType.BandCoverage:
                    valuesForCoverageVisualization =
                        new CoverageVisualizationParameters(AppSettings.Default.HeatmapBandMin);
                    break;
                case VisualizationType.PhyCoverage:
                    valuesForCoverageVisualization =
                        new CoverageVisualizationParameters(
                            AppSettings.Default.HeatmapPhyMin);
                    break;
                case VisualizationType.LowRssi:
                    valuesForTroubleshooting = new TroubleshootingVisualizationParameters(
                        AppSettings.Default.HeatmapLowRssiAcceptable,
                        AppSettings.Default.HeatmapLowRssiCritical);
                    break;
                case VisualizationType.LowSir:
                    valuesForTroubleshooting = new TroubleshootingVisualizationParameters(
                        AppSettings.Default.HeatmapLowSirAcceptable,
                        AppSettings.Default.HeatmapLowSirCritical);
                    break;
                case VisualizationType.LowSecondaryRssi:
                    valuesForTroubleshooting = new TroubleshootingVisualizationParameters(
                        AppSettings.Default.HeatmapLowSecondaryRssiAcceptable,
                        AppSettings.Default.HeatmapLowSecondaryRssiCritical);
                    break;
                default:
                    throw new ParameterException(nameof(type), type);
            }

            // Only the three range types can switch to the actual data scale. A supplied range
            // wins. Otherwise the range is measured from the unfiltered input over the given or
            // all checked bands, falling back to the settings' default limits when no value is
            // found.
            if (primaryValuesForRangeVisualization != null && BasePainter.GetIsActualDataScaleActive(type))
            {
                primaryValuesForRangeVisualization = actualRange.HasValue
                    ? new RangeVisualizationParameters(actualRange.Value.Min, actualRange.Value.Max)
                    : Painter.GetActualRasterRange(
                        input,
                        type,
                        accessPoints ?? GetAllCheckedAccessPoints(snapshot),
                        Painter.GetActualRangeFallback(type));
            }

            // Filtering happens after the range was measured. With explicit bands, both steps use
            // the same set; a null list keeps every band in the input.
            if (accessPoints != null)
            {
                input = input?.FilteredByBands(accessPoints);
            }

            try
            {
                if (input != null)
                {
                    // Raster size in map units: grid columns give the width and rows the height,
                    // each times the step. A grid of 100 rows and 200 columns at step 0.5 covers
                    // 100 × 50, and with MapScale 40 the target is 4000 × 2000 pixels.
                    var heightPx = 1d;
                    var widthPx = 1d;
                    // The image starts half a step above and to the left of the map origin, in
                    // pixels. Step 0.5 and MapScale 40 give −10 on both axes.
                    var imageTopLeftCornerPosition = input.Step * -0.5 * snapshot.Parent.MapScale;
                    // All band grids are taken to share the size of the first. With no grid at
                    // all, the size is the map plus one step, and HeatmapBounds is later set to
                    // null.
                    RasterBox[,] any = input.Values.FirstOrDefault();
                    if (any != null)
                    {
                        heightPx = any.GetLength(0) * input.Step;
                        widthPx = any.GetLength(1) * input.Step;
                    }
                    else
                    {
                        heightPx = snapshot.Parent.MapHeight + input.Step;
                        widthPx = snapshot.Parent.MapWidth + input.Step;
                    }

                    var targetSizeLogical = new Size(
                        widthPx * snapshot.Parent.MapScale,
                        heightPx * snapshot.Parent.MapScale);

                    // With hide-below-minimum on, the first value of the range parameters is
                    // passed as the cut-off. Coverage and troubleshooting types pass none.
                    double? limitPreview = primaryValuesForRangeVisualization != null
                        && AppSettings.Default.IsHideBelowMinimum
                            ? primaryValuesForRangeVisualization.FirstOrDefault()
                            : default(double?);
                    // Rssi and Sir draw gradients at primary depth, SecondaryRssi at secondary
                    // depth, none of them taking upscaleToMapSize. Coverage types key grids by
                    // band or PHY, and troubleshooting types draw acceptable and critical zones.
                    switch (type)
                    {
                        case VisualizationType.Rssi:
                            images = App.RasterHeatmapRenderer.MakeImageFromHeatmap(
                                input.ToDictionary(o => (object)o.Key, o => o.Value),
                                accessPointParameterType,
                                primaryValuesForRangeVisualization,
                                BasePainter.GetHeatmapGradientColorPicker(
                                    AppSettings.Default.HeatmapGradientTypeCurrent),
                                DeepnessType.Primary,
                                targetSizeLogical,
                                limitPreview,
                                progress,
                                AppVisualState.Default.PureDpiX,
                                AppVisualState.Default.PureDpiY);
                            break;
                        case VisualizationType.Sir:
                            images = App.RasterHeatmapRenderer.MakeImageFromHeatmap(
                                input.ToDictionary(o => (object)o.Key, o => o.Value),
                                accessPointParameterType,
                                primaryValuesForRangeVisualization,
                                BasePainter.GetHeatmapGradientColorPicker(
                                    AppSettings.Default.HeatmapGradientTypeCurrent),
                                DeepnessType.Primary,
                                targetSizeLogical,
                                limitPreview,
                                progress,
                                AppVisualState.Default.PureDpiX,
                                AppVisualState.Default.PureDpiY);
                            break;
                        case VisualizationType.SecondaryRssi:
                            images = App.RasterHeatmapRenderer.MakeImageFromHeatmap(
                                input.ToDictionary(o => (object)o.Key, o => o.Value),
                                accessPointParameterType,
                                primaryValuesForRangeVisualization,
                                BasePainter.GetHeatmapGradientColorPicker(
                                    AppSettings.Default.HeatmapGradientTypeCurrent),
                                DeepnessType.Secondary,
                                targetSizeLogical,
                                limitPreview,
                                progress,
                                AppVisualState.Default.PureDpiX,
                                AppVisualState.Default.PureDpiY);
                            break;
                        case VisualizationType.AccessPointQuantityCoverage:
                            // Access point quantity coverage keys grids by band object, like the
                            // range types, but uses the coverage thresholds and upscaling flag.
                            images = App.RasterHeatmapRenderer.MakeApCoverageImageFromHeatmap(
                                input.ToDictionary(o => (object)o.Key, o => o.Value),
                                valuesForCoverageVisualization,
                                BasePainter.GetAccessPointQuantityColorPicker(),
                                targetSizeLogical,
                                upscaleToMapSize,
                                progress,
                                AppVisualState.Default.PureDpiX,
                                AppVisualState.Default.PureDpiY);
                            break;
                        case VisualizationType.BandCoverage:
                            // Band coverage keys grids by BSSID and band type, so each grid counts
                            // toward the band it belongs to.
                            images = App.RasterHeatmapRenderer.MakeBandCoverageImageFromHeatmap(
                                input.ToDictionary(o => (o.Key.Bssid, o.Key.Type), o => o.Value),
                                valuesForCoverageVisualization,
                                BasePainter.GetBandColorPicker(),
                                BasePainter.GetBandColorIndexer(),
                                targetSizeLogical,
                                upscaleToMapSize,
                                progress,
                                AppVisualState.Default.PureDpiX,
                                AppVisualState.Default.PureDpiY);
                            break;
                        case VisualizationType.PhyCoverage:
                            // PHY coverage keys grids by BSSID and the band's PHY flag set,
                            // leaving the renderer to split them by flag.
                            images = App.RasterHeatmapRenderer
                                .MakePhyCoverageOneLayerImageFromHeatmap(
                                    input.ToDictionary(o => (o.Key.Bssid, o.Key.PhyTypes), o => o.Value),
                                    valuesForCoverageVisualization,
                                    BasePainter.GetPhyColorPicker(),
                                    BasePainter.GetPhyColorIndexer(),
                                    targetSizeLogical,
                                    upscaleToMapSize,
                                    progress,
                                    AppVisualState.Default.PureDpiX,
                                    AppVisualState.Default.PureDpiY);
                            break;
                        case VisualizationType.LowSir:
                            images = App.RasterHeatmapRenderer.MakeTroubleshootingImageFromHeatmap(
                                input.ToDictionary(o => (object)o.Key, o => o.Value),
                                accessPointParameterType,
                                valuesForTroubleshooting,
                                BasePainter.GetTroubleshootingColorPicker(),
                                DeepnessType.Primary,
                                targetSizeLogical,
                                upscaleToMapSize,
                                progress,
                                AppVisualState.Default.PureDpiX,
                                AppVisualState.Default.PureDpiY);
                            break;
                        case VisualizationType.LowRssi:
                            images = App.RasterHeatmapRenderer.MakeTroubleshootingImageFromHeatmap(
                                input.ToDictionary(o => (object)o.Key, o => o.Value),
                                accessPointParameterType,
                                valuesForTroubleshooting,
                                BasePainter.GetTroubleshootingColorPicker(),
                                DeepnessType.Primary,
                                targetSizeLogical,
                                upscaleToMapSize,
                                progress,
                                AppVisualState.Default.PureDpiX,
                                AppVisualState.Default.PureDpiY);
                            break;
                        case VisualizationType.LowSecondaryRssi:
                            images = App.RasterHeatmapRenderer.MakeTroubleshootingImageFromHeatmap(
                                input.ToDictionary(o => (object)o.Key, o => o.Value),
                                accessPointParameterType,
                                valuesForTroubleshooting,
                                BasePainter.GetTroubleshootingColorPicker(),
                                DeepnessType.Secondary,
                                targetSizeLogical,
                                upscaleToMapSize,
                                progress,
                                AppVisualState.Default.PureDpiX,
                                AppVisualState.Default.PureDpiY);
                            break;
                        default:
                            throw new ParameterException(nameof(type), type);
                    }

                    // Bounds are set only when a grid exists, matching the size chosen above. An
                    // empty raster leaves them null.
                    if (input.Values.FirstOrDefault() != null)
                    {
                        images.HeatmapBounds = new Rect(
                            imageTopLeftCornerPosition,
                            imageTopLeftCornerPosition,
                            targetSizeLogical.Width,
                            targetSizeLogical.Height);
                    }
                    else
                    {
                        images.HeatmapBounds = null;
                    }

                    // Background bounds always cover the whole map in pixels, independent of the
                    // raster size.
                    images.BackgroundBounds = new Rect(
                        0,
                        0,
                        snapshot.Parent.MapWidth * snapshot.Parent.MapScale,
                        snapshot.Parent.MapHeight * snapshot.Parent.MapScale);

                    // The rendered set is frozen; the fallback set built when input is null is
                    // not.
                    images.Freeze();
                }
                else
                {
                    // Without input, a bare ImageSet(20) carries only the map bounds, so the
                    // element still lines up with the map.
                    images = new ImageSet(20);
                    images.BackgroundBounds = new Rect(
                        0,
                        0,
                        snapshot.Parent.MapWidth * snapshot.Parent.MapScale,
                        snapshot.Parent.MapHeight * snapshot.Parent.MapScale);
                }

                result = new MapViewVisualizationElement(new LayerSet(20), images);

                // Cutting polygons are converted from map units to pixels by MapScale, so they
                // line up with the image.
                result.CuttingLayer.Areas = snapshot.Parent.Cuttings.Select(
                    cutting => cutting.Points.Select(
                        o => new System.Windows.Point(o.X * snapshot.Parent.MapScale, o.Y * snapshot.Parent.MapScale)).ToList().AsReadOnly()).ToList().AsReadOnly();
            }
            catch
            {
                // On any failure the images built so far are disposed before the exception
                // propagates, so a partly rendered set is not left behind.
                images?.Dispose();
                throw;
            }

            return result;
        }

        /// <summary>
        ///     Gets visualization element.
        /// </summary>
        /// <param name="snapshot">Project snapshot object.</param>
        /// <param name="triangulation">Triangulation instance for measured points.</param>
        /// <param name="heatmapPointWeights">Weight points.</param>
        /// <param name="type">Type of visualization.</param>
        /// <param name="accessPoints">List of APs to display.</param>
        /// <param name="progress">Progress callback that could be <see langword="null" />.</param>
        /// <param name="actualRange">Use this actual range instead of the AppSettings.</param>
        /// <exception cref="ParameterException"><paramref name="snapshot" /> is <see langword="null" />.</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static MapViewVisualizationElement GetVisualizationElement(
            Snapshot snapshot,
            ITriangulation triangulation,
            ReadOnlyDictionary<Point, WgPack> heatmapPointWeights,
            VisualizationType type,
            List<RouterBand> accessPoints = null,
            Progress progress = null,
            (double Min, double Max)? actualRange = null)
        {
            // Classic renderer. It builds one weighted triangulation surface per band, chooses the
            // settings for the type, and optionally replaces the range with the actual data scale.
            // It then asks HeatmapRenderer for a layer set sized to the map image in pixels.
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            // Undefined enum values are rejected before any surface is built.
            if (!Enum.IsDefined(typeof(VisualizationType), type))
            {
                throw new ParameterException(nameof(type), type);
            }

            MapViewVisualizationElement result;

            // The layers are sized to the map image's pixel dimensions, not to map units times
            // scale as in the raster path.
            Size targetImageDimensions = new Size(
                snapshot.Parent.Map.Image.PixelWidth,
                snapshot.Parent.Map.Image.PixelHeight);

            List<WeightedTriangulation> overallList = null;
            RangeVisualizationParameters primaryValuesForRangeVisualization = null;
            CoverageVisualizationParameters valuesForCoverageVisualization = null;
            Dictionary<BandType, List<WeightedTriangulation>> bandList = null;
            Dictionary<PhyType, List<WeightedTriangulation>> phyList = null;
            TroubleshootingVisualizationParameters valuesForTroubleshooting = null;
            AccessPointParameterType param = type.GetParameterType();
            // Only null means all checked bands of this and nearby floors. An empty list stays
            // empty and yields no surfaces.
            if (accessPoints == null) // zero is a valid value
            {
                accessPoints = GetAllCheckedAccessPoints(snapshot);
            }

            // Band and PHY coverage need surfaces grouped by band type or PHY flag; every other
            // type uses one flat list.
            switch (type)
            {
                case VisualizationType.Rssi:
                case VisualizationType.Sir:
                case VisualizationType.SecondaryRssi:
                case VisualizationType.LowRssi:
                case VisualizationType.LowSir:
                case VisualizationType.LowSecondaryRssi:
                    overallList = GetSurfaces(accessPoints, triangulation, heatmapPointWeights, param);
                    break;
                case VisualizationType.AccessPointQuantityCoverage:
                    overallList = GetSurfaces(accessPoints, triangulation, heatmapPointWeights, param);
                    break;
                case VisualizationType.BandCoverage:
                    bandList = GetSurfacesForBand(accessPoints, triangulation, heatmapPointWeights, param);
                    break;
                case VisualizationType.PhyCoverage:
                    phyList = GetSurfacesForPhy(accessPoints, triangulation, heatmapPointWeights, param);
                    break;
                default:
                    throw new ParameterException(nameof(type), type);
            }

            switch (type)
            {
                case VisualizationType.Rssi:
                    primaryValuesForRangeVisualization =
                        new RangeVisualizationParameters(
                            AppSettings.Default.HeatmapRssiMin,
                            AppSettings.Default.HeatmapRssiMax);
                    break;
                case VisualizationType.Sir:
                    primaryValuesForRangeVisualization =
                        new RangeVisualizationParameters(
                            AppSettings.Default.HeatmapSirMin,
                            AppSettings.Default.HeatmapSirMax);
                    break;
                case VisualizationType.SecondaryRssi:
                    primaryValuesForRangeVisualization =
                        new RangeVisualizationParameters(
                            AppSettings.Default.HeatmapSecondaryRssiMin,
                            AppSettings.Default.HeatmapSecondaryRssiMax);
                    break;
                case VisualizationType.AccessPointQuantityCoverage:
                    valuesForCoverageVisualization =
                        new CoverageVisualizationParameters(
                            AppSettings.Default.HeatmapAccessPointQuantityMin);
                    break;
                case VisualizationType.BandCoverage:
                    valuesForCoverageVisualization =
                        new CoverageVisualizationParameters(AppSettings.Default.HeatmapBandMin);
                    break;
                case VisualizationType.PhyCoverage:
                    valuesForCoverageVisualization =
                        new CoverageVisualizationParameters(
                            AppSettings.Default.HeatmapPhyMin);
                    break;
                case VisualizationType.LowRssi:
                    valuesForTroubleshooting = new TroubleshootingVisualizationParameters(
                        AppSettings.Default.HeatmapLowRssiAcceptable,
                        AppSettings.Default.HeatmapLowRssiCritical);
                    break;
                case VisualizationType.LowSir:
                    valuesForTroubleshooting = new TroubleshootingVisualizationParameters(
                        AppSettings.Default.HeatmapLowSirAcceptable,
                        AppSettings.Default.HeatmapLowSirCritical);
                    break;
                case VisualizationType.LowSecondaryRssi:
                    valuesForTroubleshooting = new TroubleshootingVisualizationParameters(
                        AppSettings.Default.HeatmapLowSecondaryRssiAcceptable,
                        AppSettings.Default.HeatmapLowSecondaryRssiCritical);
                    break;
                default:
                    throw new ParameterException(nameof(type), type);
            }

            // Same actual-scale rule as the raster path, measured here from point weights. A null
            // weights dictionary falls back to the settings' default limits.
            if (primaryValuesForRangeVisualization != null && BasePainter.GetIsActualDataScaleActive(type))
            {
                primaryValuesForRangeVisualization = actualRange.HasValue
                    ? new RangeVisualizationParameters(actualRange.Value.Min, actualRange.Value.Max)
                    : Painter.GetActualRange(
                        heatmapPointWeights,
                        type,
                        accessPoints ?? GetAllCheckedAccessPoints(snapshot),
                        Painter.GetActualRangeFallback(type));
            }

            LayerSet layerSet;
            // Rssi and Sir share primary depth, and so do LowSir and LowRssi, while both secondary
            // types render at secondary depth. Troubleshooting layers are requested with false as
            // the last argument.
            switch (type)
            {
                case VisualizationType.Rssi:
                case VisualizationType.Sir:
                    layerSet = App.HeatmapRenderer.GetRangeVisualizationLayerSet(
                        primaryValuesForRangeVisualization,
                        BasePainter.GetHeatmapGradientColorPicker(
                            AppSettings.Default.HeatmapGradientTypeCurrent),
                        overallList,
                        DeepnessType.Primary,
                        targetImageDimensions,
                        progress);
                    break;
                case VisualizationType.SecondaryRssi:
                    layerSet = App.HeatmapRenderer.GetRangeVisualizationLayerSet(
                        primaryValuesForRangeVisualization,
                        BasePainter.GetHeatmapGradientColorPicker(
                            AppSettings.Default.HeatmapGradientTypeCurrent),
                        overallList,
                        DeepnessType.Secondary,
                        targetImageDimensions,
                        progress);
                    break;
                case VisualizationType.AccessPointQuantityCoverage:
                    layerSet = App.HeatmapRenderer.GetAccessPointCoverageVisualizationLayerSet(
                        valuesForCoverageVisualization,
                        BasePainter.GetAccessPointQuantityColorPicker(),
                        overallList,
                        targetImageDimensions,
                        progress);
                    break;
                case VisualizationType.BandCoverage:
                    layerSet = App.HeatmapRenderer.GetCoverageVisualizationLayerSet(
                        valuesForCoverageVisualization,
                        BasePainter.GetBandColorPicker(),
                        BasePainter.GetBandColorIndexer(),
                        bandList,
                        targetImageDimensions,
                        progress);
                    break;
                case VisualizationType.PhyCoverage:
                    layerSet = App.HeatmapRenderer.GetCoverageVisualizationLayerSet(
                        valuesForCoverageVisualization,
                        BasePainter.GetPhyColorPicker(),
                        BasePainter.GetPhyColorIndexer(),
                        phyList,
                        targetImageDimensions,
                        progress);
                    break;
                case VisualizationType.LowSir:
                case VisualizationType.LowRssi:
                    layerSet = App.HeatmapRenderer.GetTroubleshootingVisualizationLayerSet(
                        valuesForTroubleshooting,
                        BasePainter.GetTroubleshootingColorPicker(),
                        overallList,
                        DeepnessType.Primary,
                        targetImageDimensions,
                        progress,
                        false);
                    break;
                case VisualizationType.LowSecondaryRssi:
                    layerSet = App.HeatmapRenderer.GetTroubleshootingVisualizationLayerSet(
                        valuesForTroubleshooting,
                        BasePainter.GetTroubleshootingColorPicker(),
                        overallList,
                        DeepnessType.Secondary,
                        targetImageDimensions,
                        progress,
                        false);
                    break;
                default:
                    throw new ParameterException(nameof(type), type);
            }

            // A null layer set from the renderer yields a null element.
            if (layerSet != null)
            {
                result = new MapViewVisualizationElement(layerSet, null);

                result.CuttingLayer.Areas = snapshot.Parent.Cuttings.Select(
                    cutting => cutting.Points.Select(
                        o => new System.Windows.Point(o.X * snapshot.Parent.MapScale, o.Y * snapshot.Parent.MapScale)).ToList().AsReadOnly()).ToList().AsReadOnly();

                // Isoline borders are always hidden on the classic path.
                result.IsIsolineBordersVisible = false;

                // For range types with hide-below-minimum on, the area under the range minimum is
                // computed as geometry over the whole image rectangle and hidden. Only
                // SecondaryRssi uses secondary depth for it.
                if (primaryValuesForRangeVisualization != null && overallList != null
                    && AppSettings.Default.IsHideBelowMinimum)
                {
                    result.BelowMinimumRegion = BasePainter.GetBelowMinimumRegionGeometry(
                        new RectangleGeometry(new Rect(targetImageDimensions)),
                        overallList,
                        primaryValuesForRangeVisualization.Min,
                        type == VisualizationType.SecondaryRssi
                            ? DeepnessType.Secondary
                            : DeepnessType.Primary);
                    result.IsBelowMinimumHidden = true;
                }
            }
            else
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        ///     Gets visualization element.
        /// </summary>
        /// <param name="snapshot">Project snapshot object.</param>
        /// <param name="type">Type of visualization.</param>
        /// <param name="step">Step discretization of raster.</param>
        /// <param name="token">Token of cancelation.</param>
        /// <param name="progress">Progress callback that could be <see langword="null" />.</param>
        /// <exception cref="ParameterException"><paramref name="snapshot" /> is <see langword="null" />.</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static MapViewVisualizationElement GetVisualizationElement(
            Snapshot snapshot,
            VisualizationType type,
            double step,
            CancellationToken token,
            Progress progress = null)
        {
            // Fast preview path. Ray-traced heatmap regions per band are calculated against
            // threshold values, merged into the snapshot's ray cache, and rendered with
            // FastHeatmapRenderer.
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            if (!Enum.IsDefined(typeof(VisualizationType), type))
            {
                throw new ParameterException(nameof(type), type);
            }

            FastRangeVisualizationParameters rssiValues = null;
            CoverageVisualizationParameters coverageValues = null;
            TroubleshootingVisualizationParameters troubleshootingValues = null;

            MapViewVisualizationElement element = null;
            double[] limitValues = null;
            // limitValues holds the thresholds the ray calculation evaluates: five fixed levels
            // for range types, the coverage parameters for coverage types, and critical then
            // acceptable for troubleshooting types. Leaving it null skips all calculation.
            switch (type)
            {
                case VisualizationType.Rssi:
                case VisualizationType.Sir:
                case VisualizationType.SecondaryRssi:
                    // Range types use five fixed levels from −95 to −55 rather than the settings'
                    // limits, each paired with an RssiType label. Sir gets the same levels.
                    rssiValues = new FastRangeVisualizationParameters();
                    rssiValues.Add(-95, RssiType.Weak);
                    rssiValues.Add(-89, RssiType.Poor);
                    rssiValues.Add(-78, RssiType.Average);
                    rssiValues.Add(-67, RssiType.Good);
                    rssiValues.Add(-55, RssiType.Strong);
                    limitValues = rssiValues.Select(o => o.Item1).ToArray();

                    break;
                case VisualizationType.AccessPointQuantityCoverage:
                    coverageValues =
                        new CoverageVisualizationParameters(
                            AppSettings.Default.HeatmapAccessPointQuantityMin);
                    // The coverage parameters are enumerated as threshold values for the ray
                    // calculation.
                    limitValues = coverageValues.ToArray();

                    break;
                case VisualizationType.BandCoverage:
                    coverageValues =
                        new CoverageVisualizationParameters(AppSettings.Default.HeatmapBandMin);
                    limitValues = coverageValues.ToArray();

                    break;
                case VisualizationType.PhyCoverage:
                    coverageValues =
                        new CoverageVisualizationParameters(
                            AppSettings.Default.HeatmapPhyMin);
                    limitValues = coverageValues.ToArray();

                    break;
                case VisualizationType.LowRssi:
                    troubleshootingValues = new TroubleshootingVisualizationParameters(
                        AppSettings.Default.HeatmapLowRssiAcceptable,
                        AppSettings.Default.HeatmapLowRssiCritical);
                    // Troubleshooting thresholds are passed critical first, then acceptable.
                    limitValues = new[] { troubleshootingValues.Critical, troubleshootingValues.Acceptable };

                    break;
                case VisualizationType.LowSir:
                    troubleshootingValues = new TroubleshootingVisualizationParameters(
                        AppSettings.Default.HeatmapLowSirAcceptable,
                        AppSettings.Default.HeatmapLowSirCritical);
                    limitValues = new[] { troubleshootingValues.Critical, troubleshootingValues.Acceptable };

                    break;
                case VisualizationType.LowSecondaryRssi:
                    troubleshootingValues = new TroubleshootingVisualizationParameters(
                        AppSettings.Default.HeatmapLowSecondaryRssiAcceptable,
                        AppSettings.Default.HeatmapLowSecondaryRssiCritical);
                    limitValues = new[] { troubleshootingValues.Critical, troubleshootingValues.Acceptable };
                    break;
                // Other views leave limitValues null, so no calculation is done
                // and null is returned.
                default:
                    break;
            }

            if (limitValues != null)
            {
                RaysHeatmap heatmap;
                // Calculation runs only when the zone reports IsInAlignedOrNonBuilding. Otherwise
                // the preview is empty and the ray cache is reset.
                if (snapshot.Parent.IsInAlignedOrNonBuilding)
                {
                    heatmap = App.PlanningProjectManagement.CalcRaysHeatmap(
                        snapshot,
                        limitValues,
                        step,
                        AppSettings.Default.RayCount,
                        token);
                    // The cache keeps every band computed so far. Old entries are copied first and
                    // new ones overwrite them by band, so bands absent from this run keep their
                    // earlier regions.
                    var cache = new RaysHeatmap();
                    if (snapshot.RaysHeatmapCache != null)
                    {
                        foreach (var item in snapshot.RaysHeatmapCache)
                        {
                            cache[item.Key] = item.Value;
                        }
                    }

                    foreach (var item in heatmap)
                    {
                        cache[item.Key] = item.Value;
                    }

                    snapshot.RaysHeatmapCache = cache;
                    // Only checked bands whose Parent.Parent reports IsCurrent reach the renderer,
                    // even though the cache keeps all the others.
                    heatmap = new RaysHeatmap(
                        cache
                            .Where(o => o.Key.IsChecked && o.Key.Parent.Parent.IsCurrent)
                            .ToDictionary(o => o.Key, o => o.Value));
                }
                else
                {
                    heatmap = new RaysHeatmap();
                    snapshot.RaysHeatmapCache = new RaysHeatmap();
                }

                Size targetImageDimentions = new Size(
                    snapshot.Parent.Map.Image.PixelWidth,
                    snapshot.Parent.Map.Image.PixelHeight);

                LayerSet layerSet;
                // Sir and LowSir have no case here. For them layerSet is null, and the method
                // returns null after calculating and caching the rays.
                switch (type)
                {
                    case VisualizationType.Rssi:
                        layerSet = App.FastHeatmapRenderer.GetRangeVisualizationLayerSet(
                            rssiValues,
                            BasePainter.GetFastRssiColorPicker(
                                AppSettings.Default.HeatmapPreviewGradientTypeCurrent),
                            heatmap.Values,
                            DeepnessType.Primary,
                            targetImageDimentions, 
                            progress);
                        break;
                    case VisualizationType.SecondaryRssi:
                        layerSet = App.FastHeatmapRenderer.GetRangeVisualizationLayerSet(
                            rssiValues,
                            BasePainter.GetFastRssiColorPicker(
                                AppSettings.Default.HeatmapPreviewGradientTypeCurrent),
                            heatmap.Values,
                            DeepnessType.Secondary,
                            targetImageDimentions,
                            progress);
                        break;
                    case VisualizationType.AccessPointQuantityCoverage:
                        layerSet = App.FastHeatmapRenderer.GetAccessPointCoverageVisualizationLayerSet(
                            coverageValues,
                            BasePainter.GetAccessPointQuantityColorPicker(),
                            heatmap.Values,
                            targetImageDimentions, 
                            progress);
                        break;
                    case VisualizationType.BandCoverage:
                        // Band and PHY coverage first regroup the regions through
                        // GetRaysHeatmapsForBand or GetRaysHeatmapsForPhy.
                        layerSet = App.FastHeatmapRenderer
                            .GetCoverageVisualizationLayerSet(
                                coverageValues,
                                BasePainter.GetBandColorPicker(),
                                BasePainter.GetBandColorIndexer(),
                                Painter.GetRaysHeatmapsForBand(heatmap),
                                targetImageDimentions,
                                progress);
                        break;
                    case VisualizationType.PhyCoverage:
                        layerSet = App.FastHeatmapRenderer
                            .GetCoverageVisualizationLayerSet(
                                coverageValues,
                                BasePainter.GetPhyColorPicker(),
                                BasePainter.GetPhyColorIndexer(),
                                Painter.GetRaysHeatmapsForPhy(heatmap),
                                targetImageDimentions,
                                progress);
                        break;
                    case VisualizationType.LowRssi:
                        layerSet = App.FastHeatmapRenderer.GetTroubleshootingVisualizationLayerSet(
                            troubleshootingValues,
                            BasePainter.GetTroubleshootingColorPicker(),
                            heatmap.Values,
                            DeepnessType.Primary,
                            targetImageDimentions,
                            progress,
                            false);
                        break;
                    case VisualizationType.LowSecondaryRssi:
                        layerSet = App.FastHeatmapRenderer.GetTroubleshootingVisualizationLayerSet(
                            troubleshootingValues,
                            BasePainter.GetTroubleshootingColorPicker(),
                            heatmap.Values,
                            DeepnessType.Secondary,
                            targetImageDimentions,
                            progress,
                            false);
                        break;
                    default:
                        layerSet = null;
                        break;
                }

                if (layerSet != null)
                {
                    element = new MapViewVisualizationElement(layerSet, null);
                    // Isoline borders show only when App.IsDev and the IsIsolinesVisible setting
                    // are both true.
                    element.IsIsolineBordersVisible = App.IsDev && AppSettings.Default.IsIsolinesVisible;
                }
            }

            return element;
        }

        /// <summary>
        /// Reads the default values of the min and max settings, not the values currently set, so
        /// an actual-scale render with no data uses those defaults. Only the three range types are
        /// mapped; any other type throws.
        /// </summary>
        private static RangeVisualizationParameters GetActualRangeFallback(VisualizationType type)
        {
            string keyMin;
            string keyMax;
            switch (type)
            {
                case VisualizationType.Rssi:
                    (keyMin, keyMax) = ("HeatmapRssiMin", "HeatmapRssiMax");
                    break;
                case VisualizationType.Sir:
                    (keyMin, keyMax) = ("HeatmapSirMin", "HeatmapSirMax");
                    break;
                case VisualizationType.SecondaryRssi:
                    (keyMin, keyMax) = ("HeatmapSecondaryRssiMin", "HeatmapSecondaryRssiMax");
                    break;
                default:
                    throw new ParameterException(nameof(type), type);
            }

            return new RangeVisualizationParameters(
                (double)AppSettings.Default.GetPropertyDefaultValue(keyMin),
                (double)AppSettings.Default.GetPropertyDefaultValue(keyMax));
        }

        /// <summary>
        /// With weights, the range is measured over the given bands' BSSIDs. Without weights, the
        /// fallback is returned unchanged.
        /// </summary>
        private static RangeVisualizationParameters GetActualRange(
            IReadOnlyDictionary<Point, WgPack> weights,
            VisualizationType type,
            List<RouterBand> accessPoints,
            RangeVisualizationParameters fallback)
        {
            RangeVisualizationParameters result;
            if (weights == null)
            {
                result = fallback;
            }
            else
            {
                (double minValue, double maxValue) = BasePainter.GetWeightsValueRange(
                    weights,
                    accessPoints.Select(o => o.Bssid),
                    type);
                result = new RangeVisualizationParameters(minValue, maxValue);
            }

            return result;
        }

        /// <summary>
        /// A null measurement, meaning no usable raster value, returns the fallback instead.
        /// </summary>
        private static RangeVisualizationParameters GetActualRasterRange(
            RasterHeatmap input,
            VisualizationType type,
            List<RouterBand> accessPoints,
            RangeVisualizationParameters fallback)
        {
            (double Min, double Max)? limit = Painter.GetActualRasterValueRange(input, type, accessPoints);
            if (limit == null)
            {
                return fallback;
            }

            return new RangeVisualizationParameters(limit.Value.Min, limit.Value.Max);
        }

        /// <summary>
        /// Measures the value range over the given bands' grids. For each cell the two largest
        /// values across bands are kept and BasePainter chooses one by type. The minimum and
        /// maximum of the chosen values are clamped into the parameter's valid range. Returns null
        /// when input or bands are null, no band has a grid, or no cell yields a value.
        /// </summary>
        public static (double Min, double Max)? GetActualRasterValueRange(
            RasterHeatmap input,
            VisualizationType type,
            List<RouterBand> accessPoints)
        {
            (double Min, double Max)? result = null;
            if (input != null && accessPoints != null)
            {
                var parameter = type.IsUsingInterference()
                    ? AccessPointParameterType.Sir
                    : AccessPointParameterType.Rssi;
                var candidates = new List<RasterBox[,]>();
                foreach (RouterBand band in accessPoints)
                {
                    if (input.TryGetValue(band, out RasterBox[,] bandGrid))
                    {
                        candidates.Add(bandGrid);
                    }
                }

                if (candidates.Count != 0)
                {
                    // Iteration covers the first grid's size. Other grids are read only within
                    // their own bounds, so a smaller grid contributes nothing outside its area.
                    var height = candidates[0].GetLength(0);
                    var width = candidates[0].GetLength(1);
                    double min = double.MaxValue;
                    double max = double.MinValue;
                    var has = false;
                    for (var i = 0; i < height; i++)
                    {
                        for (var j = 0; j < width; j++)
                        {
                            // double.MinValue marks an empty slot. AccumulateTopTwo fills both
                            // slots from the band values at this cell; values −60, −70 and −80
                            // leave −60 and −70.
                            double primaryValue = double.MinValue;
                            double secondaryValue = double.MinValue;
                            foreach (RasterBox[,] grid in candidates)
                            {
                                if (grid.Length > 0 && i < grid.GetLength(0) && j < grid.GetLength(1)
                                    && grid[i, j].TryGetParameterValue(parameter, out double weight))
                                {
                                    BasePainter.AccumulateTopTwo(ref primaryValue, ref secondaryValue, weight);
                                }
                            }

                            double? selected = BasePainter.SelectPrimaryOrSecondary(
                                primaryValue,
                                secondaryValue,
                                type);
                            if (selected != null)
                            {
                                if (selected.Value < min)
                                {
                                    min = selected.Value;
                                }

                                if (max < selected.Value)
                                {
                                    max = selected.Value;
                                }

                                has = true;
                            }
                        }
                    }

                    if (has)
                    {
                        // Both ends are clamped. A measured minimum below the parameter minimum is
                        // raised to it, and a maximum above the parameter maximum is lowered to
                        // it.
                        min = Math.Min(Math.Max(min, parameter.GetMinValue()), parameter.GetMaxValue());
                        max = Math.Min(Math.Max(max, parameter.GetMinValue()), parameter.GetMaxValue());
                        result = (min, max);
                    }
                }
            }

            return result;
        }

        /// <summary>
        ///     Gets all access points.
        /// </summary>
        public static List<RouterBand> GetAllCheckedAccessPoints(Snapshot snapshot)
        {
            // Current-floor bands come first, followed by nearby floors' bands when the zone
            // belongs to a building.
            List<RouterBand> allAccessPoints = GetCurrentFloorCheckedAccessPoints(snapshot);

            if (snapshot.Parent.Building != null)
            {
                allAccessPoints.AddRange(Painter.GetOtherFloorsCheckedAccessPoints(snapshot.Parent));
            }

            return allAccessPoints;
        }

        /// <summary>
        ///     Gets current floor checked access points.
        /// </summary>
        private static List<RouterBand> GetCurrentFloorCheckedAccessPoints(Snapshot snapshot)
        {
            // Only routers with a positive Model contribute, and of those only checked bands. A
            // null snapshot gives an empty list.
            var list = new List<RouterBand>();
            if (snapshot != null)
            {
                foreach (Router router in snapshot.Routers)
                {
                    if (router.Model > 0)
                    {
                        foreach (RouterBand routerBand in router.Bands)
                        {
                            if (routerBand.IsChecked)
                            {
                                list.Add(routerBand);
                            }
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        ///     Gets other floors checked access points.
        /// </summary>
        private static List<RouterBand> GetOtherFloorsCheckedAccessPoints(Zone zone)
        {
            // Collects checked bands from the current snapshot of every other floor within
            // MAX_FLOOR_DISTANCE, inclusive, in floor order. From floor 3 this takes floors 1, 2,
            // 4 and 5. A zone outside a building gives an empty list.
            var list = new List<RouterBand>();

            if (zone.Building != null)
            {
                foreach (Zone floor in zone.Building.Floors.OrderBy(o => o.Floor))
                {
                    if (zone != floor && Math.Abs(floor.Floor - zone.Floor) <= Painter.MAX_FLOOR_DISTANCE)
                    {
                        list.AddRange(Painter.GetCurrentFloorCheckedAccessPoints(floor.SnapshotCurrent));
                    }
                }
            }

            return list;
        }

        /// <summary>
        ///     Gets triangulation element.
        /// </summary>
        /// <param name="triangulation">ITriangulation instance for measured points.</param>
        public static MapViewTriangulationElement GetTriangulationElement(ITriangulation triangulation)
        {
            // Converts triangulation vertices and edges to WPF points for display with simple
            // dots. A null triangulation gives null.
            MapViewTriangulationElement result = null;
            if (triangulation != null)
            {
                IEnumerable<MapViewTriangulationElement.Dot> dots =
                    triangulation.Points.Select(o => new MapViewTriangulationElement.Dot((System.Windows.Point)o));
                IEnumerable<MapViewTriangulationElement.Edge> edges =
                    triangulation.Segments.Select(
                        o => new MapViewTriangulationElement.Edge((System.Windows.Point)o.Begin, (System.Windows.Point)o.End));
                result = new MapViewTriangulationElement(dots, edges) { UseDetailedDots = false };
            }

            return result;
        }

        /// <summary>
        ///     Gets list of surfaces to draw visualization for chosen access points.
        /// </summary>
        /// <param name="accessPoints">List of APs to display.</param>
        /// <param name="triangulation">Triangulation instance for measured points.</param>
        /// <param name="heatmapPointWeights">Weight points.</param>
        /// <param name="type">Type of visualization.</param>
        /// <returns>List of surfaces to draw visualization.</returns>
        private static List<WeightedTriangulation> GetSurfaces(
            List<RouterBand> accessPoints,
            ITriangulation triangulation,
            ReadOnlyDictionary<Point, WgPack> heatmapPointWeights,
            AccessPointParameterType type)
        {
            // One surface per band. GetWeightPoint receives the parameter type, the BSSID and the
            // weights in exactly this order, so the argument order here must match the indexes it
            // reads.
            var list = new List<WeightedTriangulation>();
            foreach (RouterBand ap in accessPoints)
            {
                var step = new WeightedTriangulation(
                    triangulation,
                    GetWeightPoint,
                    type,
                    ap.Bssid,
                    heatmapPointWeights);
                list.Add(step);
            }

            return list;
        }

        /// <summary>
        ///     Gets Dictionary with <see cref="BandType" /> and list of surfaces to draw visualization for chosen access
        ///     points by each band.
        /// </summary>
        /// <param name="accessPoints">List of APs to display.</param>
        /// <param name="triangulation">Triangulation instance for measured points.</param>
        /// <param name="heatmapPointWeights">Weight points.</param>
        /// <param name="type">Type of visualization.</param>
        private static Dictionary<BandType, List<WeightedTriangulation>> GetSurfacesForBand(
            List<RouterBand> accessPoints,
            ITriangulation triangulation,
            ReadOnlyDictionary<Point, WgPack> heatmapPointWeights,
            AccessPointParameterType type)
        {
            // All three band lists exist even when empty, so renderers always find each key. Bands
            // of any other type are dropped.
            var list = new Dictionary<BandType, List<WeightedTriangulation>>
            {
                { BandType.Band24, new List<WeightedTriangulation>() },
                { BandType.Band5, new List<WeightedTriangulation>() },
                { BandType.Band6, new List<WeightedTriangulation>() }
            };
            foreach (RouterBand ap in accessPoints)
            {
                if (list.TryGetValue(ap.Type, out List<WeightedTriangulation> listRssi))
                {
                    var step = new WeightedTriangulation(
                        triangulation,
                        GetWeightPoint,
                        type,
                        ap.Bssid,
                        heatmapPointWeights);
                    listRssi.Add(step);
                }
            }

            return list;
        }

        /// <summary>
        ///     Gets Dictionary with <see cref="PhyType" /> and list of surfaces to draw visualization for chosen access points
        ///     by each phy.
        /// </summary>
        /// <param name="accessPoints">List of APs to display.</param>
        /// <param name="triangulation">Triangulation instance for measured points.</param>
        /// <param name="heatmapPointWeights">Weight points.</param>
        /// <param name="type">Type of visualization.</param>
        private static Dictionary<PhyType, List<WeightedTriangulation>> GetSurfacesForPhy(
            List<RouterBand> accessPoints,
            ITriangulation triangulation,
            ReadOnlyDictionary<Point, WgPack> heatmapPointWeights,
            AccessPointParameterType type)
        {
            // A band with several PHY flags is added to every matching list, and those lists share
            // one surface object.
            var list = new Dictionary<PhyType, List<WeightedTriangulation>>
            {
                { PhyType.N_Ht, new List<WeightedTriangulation>() },
                { PhyType.Ac_Vht, new List<WeightedTriangulation>() },
                { PhyType.Ax_He, new List<WeightedTriangulation>() },
                { PhyType.Be_Eht, new List<WeightedTriangulation>() },
                { PhyType.Unknown, new List<WeightedTriangulation>() },
                { PhyType.A_Ofdm, new List<WeightedTriangulation>() },
                { PhyType.G_Erp, new List<WeightedTriangulation>() }
            };
            foreach (RouterBand ap in accessPoints)
            {
                var step = new WeightedTriangulation(
                    triangulation,
                    GetWeightPoint,
                    type,
                    ap.Bssid,
                    heatmapPointWeights);
                foreach (KeyValuePair<PhyType, List<WeightedTriangulation>> phy in list)
                {
                    if (ap.PhyTypes.HasFlag(phy.Key))
                    {
                        phy.Value.Add(step);
                    }
                }
            }

            return list;
        }

        /// <summary>
        ///     Gets Dictionary with <see cref="BandType" /> and list of surfaces to draw visualization for chosen access points
        ///     by each band.
        /// </summary>
        /// <param name="heatmap">Heatmap with enabled routers filter.</param>
        private static Dictionary<BandType, IEnumerable<List<FastHeatmapRegion>>> GetRaysHeatmapsForBand(
            RaysHeatmap heatmap)
        {
            // Values are declared as IEnumerable but built as lists, which is why the loop casts
            // back to List to append. Bands of other types are dropped.
            var list = new Dictionary<BandType, IEnumerable<List<FastHeatmapRegion>>>
            {
                { BandType.Band24, new List<List<FastHeatmapRegion>>() },
                { BandType.Band5, new List<List<FastHeatmapRegion>>() },
                { BandType.Band6, new List<List<FastHeatmapRegion>>() }
            };
            foreach (KeyValuePair<RouterBand, List<FastHeatmapRegion>> hs in heatmap)
            {
                if (list.TryGetValue(hs.Key.Type, out IEnumerable<List<FastHeatmapRegion>> listRssi))
                {
                    ((List<List<FastHeatmapRegion>>)listRssi).Add(hs.Value);
                }
            }

            return list;
        }

        /// <summary>
        ///     Gets Dictionary with <see cref="PhyType" /> and list of surfaces to draw visualization for chosen access points
        ///     by each phy.
        /// </summary>
        /// <param name="heatmap">Heatmap with enabled routers filter.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static Dictionary<PhyType, IEnumerable<List<FastHeatmapRegion>>> GetRaysHeatmapsForPhy(
            RaysHeatmap heatmap)
        {
            // Same grouping by PHY flag for ray regions. A band with several flags adds its region
            // list to every matching entry.
            var list =
                new Dictionary<PhyType, IEnumerable<List<FastHeatmapRegion>>>
                {
                    { PhyType.N_Ht, new List<List<FastHeatmapRegion>>() },
                    { PhyType.Ac_Vht, new List<List<FastHeatmapRegion>>() },
                    { PhyType.Ax_He, new List<List<FastHeatmapRegion>>() },
                    { PhyType.Be_Eht, new List<List<FastHeatmapRegion>>() },
                    { PhyType.Unknown, new List<List<FastHeatmapRegion>>() },
                    { PhyType.A_Ofdm, new List<List<FastHeatmapRegion>>() },
                    { PhyType.G_Erp, new List<List<FastHeatmapRegion>>() }
                };
            foreach (KeyValuePair<RouterBand, List<FastHeatmapRegion>> hs in heatmap)
            {
                foreach (KeyValuePair<PhyType, IEnumerable<List<FastHeatmapRegion>>> phy in list)
                {
                    if (hs.Key.PhyTypes.HasFlag(phy.Key))
                    {
                        ((List<List<FastHeatmapRegion>>)phy.Value).Add(hs.Value);
                    }
                }
            }

            return list;
        }

        /// <summary>
        ///     Gets point weight.
        /// </summary>
        /// <param name="snapshot">Project snapshot object.</param>
        /// <param name="dataPoints">List of measured points.</param>
        /// <returns>Processed list.</returns>
        public static ReadOnlyDictionary<Point, WgPack> GetHeatmapPointWeights(
            Snapshot snapshot,
            ClassicHeatmap dataPoints)
        {
            // Builds per-point weights from measured values. Each stored value is resolved to a
            // checked band of the project and converted to RSSI. It is paired with the strongest
            // RSSI of any other band at that point whose channel overlaps, used as that band's
            // interference value.
            var result = new Dictionary<Point, WgPack>();
            foreach (KeyValuePair<Point, Dictionary<Mac, double>> pointsInMeasurement in dataPoints)
            {
                var bandRssis = new Dictionary<RouterBand, double>();
                foreach (KeyValuePair<Mac, double> bssid in pointsInMeasurement.Value)
                {
                    RouterBand band;
                    // Values for BSSIDs that resolve to no band, or to an unchecked band, are
                    // skipped.
                    if (snapshot.Parent.Parent.TryGetAccessPoint(bssid.Key, out band) && band.IsChecked)
                    {
                        // RSSI is transmit power plus antenna gain minus the stored value, then
                        // normalized. Power 20, gain 3 and a stored value of 80 give −57 before
                        // normalization.
                        var rssi = AccessPointParameters.Normalize(
                            AccessPointParameterType.Rssi,
                            band.TransmitPower + (band.Antenna?.Gain ?? 0) - bssid.Value);
                        // Values at or below the RSSI minimum are left out, so such a band gets no
                        // entry at this point.
                        if (rssi > AccessPointParameterType.Rssi.GetMinValue())
                        {
                            bandRssis.Add(band, rssi);
                        }
                    }
                }

                var listWeight = new WgPack(10);
                foreach (KeyValuePair<RouterBand, double> bandRssi in bandRssis)
                {
                    // Starts at the RSSI minimum, which stays as the interference value when no
                    // other band at this point overlaps in channel.
                    double highRssi = AccessPointParameterType.Rssi.GetMinValue();
                    foreach (var otherBandRssi in bandRssis)
                    {
                        if (bandRssi.Key != otherBandRssi.Key && Channel.IsIntersects(bandRssi.Key.ChannelStruct, otherBandRssi.Key.ChannelStruct)
                                                && highRssi < otherBandRssi.Value)
                        {
                            highRssi = otherBandRssi.Value;
                        }
                    }

                    var pack = new WgBox
                    {
                        Rssi = bandRssi.Value,
                        Interference = highRssi
                    };
                    listWeight[bandRssi.Key.Bssid] = pack;
                }

                // Every measured point gets an entry, even when no band passed the filters and its
                // pack is empty.
                result.Add(pointsInMeasurement.Key, listWeight);
            }

            return new ReadOnlyDictionary<Point, WgPack>(result);
        }

        /// <summary>
        ///     Interpolation handler for <see cref="WeightedTriangulation" />. Gets parameter value in passed point considering
        ///     measurements.
        /// </summary>
        /// <param name="point">Point to evaluate.</param>
        /// <param name="parameters">Parameters: type, bssid, dictionary with points weights.</param>
        /// <returns>Parameter value.</returns>
        private static double GetWeightPoint(Point point, params object[] parameters)
        {
            // Interpolation callback. It returns 0 when the first argument is not a parameter
            // type, and the type's minimum when the BSSID or weights are missing or the point is
            // not a weight point. Otherwise it returns the stored value for that BSSID and type.
            var result = 0d;
            if (parameters.Length >= 1 && parameters[0] is AccessPointParameterType type)
            {
                result = type.GetMinValue();
                if (parameters.Length >= 3)
                {
                    if (parameters[1] is Mac bssid
                        && parameters[2] is ReadOnlyDictionary<Point, WgPack> dictionary
                        && dictionary.TryGetValue(point, out WgPack mac))
                    {
                        result = mac[bssid][type];
                    }
                }
            }

            return result;
        }

        /// <summary>
        ///     Gets bitmap of visualization.
        /// </summary>
        /// <param name="snapshot">Project snapshot named <paramref name="background" />.</param>
        /// <param name="projectViewModel">Project view model.</param>
        /// <param name="type">Type of visualization.</param>
        /// <param name="accessPoints">List of APs to display. In null case, getting visible checked access points.</param>
        /// <param name="markerType">Access points view style.</param>
        /// <param name="showMarkers">To show visible markers on the current floor or not.</param>
        /// <param name="showMarkersOtherFloors">To show visible markers on other floors or not.</param>
        /// <param name="isNameMarker">To show visible name markers.</param>
        /// <param name="fit">Fit to passed size.</param>
        /// <param name="heatmap">Heatmap report data.</param>
        /// <param name="background">Image to draw on, instead of map.</param>
        /// <exception cref="ParameterException"><paramref name="snapshot" /> is <see langword="null" />.</exception>
        /// <exception cref="ParameterException"><paramref name="markerType" /> is not defined.</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static BitmapSource GetVisualizationImage(
            Snapshot snapshot,
            ProjectViewModel projectViewModel,
            VisualizationType type,
            List<RouterBand> accessPoints,
            AccessPointMarkerType markerType,
            bool showMarkers,
            bool showMarkersOtherFloors,
            bool isNameMarker,
            Size? fit = null,
            HeatmapBase heatmap = null,
            BitmapSource background = null)
        {
            // Renders a full visualization bitmap: walls, the heatmap element and optional markers
            // over the map image or a supplied background. Report heatmap data, when given, is
            // filled during the heatmap step. Any failure is wrapped in RuntimeException.
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            if (!Enum.IsDefined(typeof(AccessPointMarkerType), markerType))
            {
                throw new ParameterException(nameof(markerType), markerType);
            }

            BitmapSource result = null;
            MapViewAggregationTool aggregation = null;
            MapViewVisualizationElement heatmapElement = null;
            try
            {
                var curFloor = new List<RouterBand>();
                var otherFloors = new List<RouterBand>();
                HashSet<RouterBand> snapshotBands;

                // Without explicit bands, all checked bands are used, narrowed by the level
                // settings when in a building, and split by whether they belong to this snapshot's
                // routers. With explicit bands the same split applies without the level filter.
                if (accessPoints == null)
                {
                    var selected = GetAllCheckedAccessPoints(snapshot);

                    if (snapshot.Parent.Building != null)
                    {
                        selected = Painter.FilterAccessPoints(snapshot, selected);
                    }

                    snapshotBands = new HashSet<RouterBand>(snapshot.Routers.SelectMany(r => r.Bands));

                    curFloor = selected.Where(ap => snapshotBands.Contains(ap)).ToList();
                    otherFloors = selected.Where(ap => !snapshotBands.Contains(ap)).ToList();
                }
                else
                {
                    snapshotBands = new HashSet<RouterBand>(snapshot.Routers.SelectMany(r => r.Bands));

                    foreach (RouterBand ap in accessPoints)
                    {
                        if (snapshotBands.Contains(ap))
                        {
                            curFloor.Add(ap);
                        }
                        else
                        {
                            otherFloors.Add(ap);
                        }
                    }
                }

                // The zone view model is found by matching its prototype to the snapshot's zone;
                // its walls and map image are drawn below.
                ZoneViewModel zone = projectViewModel.Zones.FirstOrDefault(z => z.Prototype == snapshot.Parent);
                aggregation = new MapViewAggregationTool();

                // Walls are added only when no background is given and the walls setting is on.
                if (background == null && AppSettings.Default.IsWallsVisible)
                {
                    aggregation.Elements.AddRange(zone.MapViewPlanningElement.Walls.Elements);
                }

                // Raster or classic mode follows the current predictive visualization setting, not
                // the type argument.
                bool isRasterModeEnabled = BasePainter.GetIsRasterModeEnabled(AppSettings.Default.PredictiveVisualizationTypeCurrent);
                if (isRasterModeEnabled)
                {
                    heatmapElement = Painter.GetHeatmapRaster(
                        snapshot,
                        type,
                        curFloor,
                        otherFloors,
                        heatmap);
                }
                else
                {
                    // The classic path receives the original accessPoints, which may be null, for
                    // range measurement and surfaces, alongside the split lists for report
                    // entries.
                    heatmapElement = Painter.GetHeatmap(
                        snapshot,
                        type,
                        accessPoints,
                        curFloor,
                        otherFloors,
                        heatmap);
                }

                aggregation.Elements.Add(heatmapElement);

                // Either floor group's markers are suppressed by passing an empty list. Clustering
                // is turned off for this rendering.
                if (markerType != AccessPointMarkerType.None)
                {
                    aggregation.Elements.Add(
                        Painter.GetMapViewMarkersElement(
                            snapshot,
                            showMarkers ? curFloor : new List<RouterBand>(),
                            showMarkersOtherFloors ? otherFloors : new List<RouterBand>(),
                            markerType,
                            isNameMarker,
                            AppSettings.Default.IsRouterNameVisible,
                            true));
                }

                BitmapSource map;
                if (background != null)
                {
                    // With a background, the zone's map image is passed unmodified, and the
                    // background goes to RenderOnBitmap separately.
                    map = zone.Prototype.Map.Image;
                }
                else
                {
                    // Without a background, the map is drawn on white, or replaced by a plain
                    // white image of the same pixel size when the map is hidden.
                    map = AppSettings.Default.IsMapVisible
                        ? Painter.ImageWithWhiteBackground(zone.Prototype.Map.Image)
                        : ImageManagement.CreateImage(
                            snapshot.Parent.Map.Image.PixelWidth,
                            snapshot.Parent.Map.Image.PixelHeight,
                            Colors.White);
                }

                // A fit size scales the output to fit inside it; without one the target is null.
                Rect? target = Painter.GetImageTarget(map, fit);

                result = aggregation.RenderOnBitmap(map, null, target, background, true, false);
            }
            catch (Exception ex)
            {
                throw new RuntimeException(ex);
            }
            finally
            {
                // Elements are removed from the aggregation before the heatmap element is
                // disposed. The nested finally still disposes it if clearing throws.
                try
                {
                    aggregation?.Elements.Clear();
                }
                finally
                {
                    heatmapElement?.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Renders map and walls for an export background. Maps not at 96 DPI are first redrawn on
        /// white at their pixel size. The target size is always taken from the original source.
        /// </summary>
        public static BitmapSource CreateExportBackground(
            BitmapSource source,
            MapViewAggregationElement walls,
            bool isMapVisible,
            bool isWallsVisible,
            Size? fit)
        {
            if (source == null)
            {
                throw new ParameterException(nameof(source), source);
            }

            if (walls == null)
            {
                throw new ParameterException(nameof(walls), walls);
            }

            var aggregation = new MapViewAggregationTool();
            try
            {
                BitmapSource temp = source;
                var immediateMapRender = true;
                if (isMapVisible)
                {
                    if (source.DpiX != 96 || source.DpiY != 96)
                    {
                        temp = Painter.ImageWithWhiteBackground(source);
                        immediateMapRender = false;
                    }
                }

                if (isWallsVisible)
                {
                    aggregation.Elements.AddRange(walls.Elements);
                }

                return aggregation.RenderOnBitmap(
                    temp,
                    null,
                    Painter.GetImageTarget(source, fit),
                    isMapVisible: isMapVisible);
            }
            finally
            {
                // Clearing releases the wall elements from this temporary aggregation whether
                // rendering succeeded or threw.
                aggregation.Elements.Clear();
            }
        }

        /// <summary>
        /// Scales by the larger of the two ratios, so the result fits inside fit while keeping the
        /// aspect ratio. 2000 × 1000 into 800 × 600 gives ratios 2.5 and 1.67, scale 2.5, target
        /// 800 × 400. Smaller images are scaled up the same way: 400 × 300 gives 0.5 and 800 × 600.
        /// </summary>
        private static Rect? GetImageTarget(BitmapSource source, Size? fit)
        {
            Rect? target = null;
            if (fit.HasValue)
            {
                var scale = Math.Max(source.PixelWidth / fit.Value.Width, source.PixelHeight / fit.Value.Height);
                target = new Rect(0, 0, source.PixelWidth / scale, source.PixelHeight / scale);
            }

            return target;
        }

        /// <summary>
        ///     Filter access points that should be displayed on the map in current snapshot by level distant.
        /// </summary>
        /// <param name="snapshot">Current snapshot.</param>
        /// <param name="accessPoints">List of access points befor filter.</param>
        /// <returns>List of access points after filter.</returns>
        public static List<RouterBand> FilterAccessPoints(Snapshot snapshot, List<RouterBand> accessPoints)
        {
            // Bands of this snapshot are kept only if ShowFromCurrentLevel is on. Other bands are
            // kept only if ShowFromOtherLevels is on and the project management confirms their
            // floor for this snapshot. Input order is preserved.
            List<RouterBand> filteredAccessPoints;

            // This is a deferred query, so each Contains call below walks all bands of the
            // snapshot's routers again.
            IEnumerable<RouterBand> snapshotBands = snapshot.Routers.SelectMany(r => r.Bands);

            filteredAccessPoints = new List<RouterBand>();
            foreach (RouterBand accessPoint in accessPoints)
            {
                if (snapshotBands.Contains(accessPoint))
                {
                    if (AppSettings.Default.ShowFromCurrentLevel)
                    {
                        filteredAccessPoints.Add(accessPoint);
                    }
                }
                else if (AppSettings.Default.ShowFromOtherLevels
                         && App.PlanningProjectManagement.CheckRouterFloorValidityForSnapshot(
                             snapshot,
                             accessPoint))
                {
                    filteredAccessPoints.Add(accessPoint);
                }
            }

            return filteredAccessPoints;
        }

        /// <summary>
        ///     Gets bitmap of visualization with legend image.
        /// </summary>
        /// <param name="snapshot">Project snapshot named <paramref name="projectViewModel" />.</param>
        /// <param name="projectViewModel">Project view model.</param>
        /// <param name="type">Type of visualization.</param>
        /// <param name="accessPoints">List of APs to display. In null case, getting visible checked access points.</param>
        /// <param name="markerType">Access points view style.</param>
        /// <param name="showMarkers">To show visible markers on the current floor or not.</param>
        /// <param name="showMarkersOtherFloors">To show visible markers on other floors or not.</param>
        /// <param name="isNameMarker">To show visible name markers.</param>
        /// <param name="fit">Fit to passed size.</param>
        /// <exception cref="ParameterException"><paramref name="snapshot" /> is <see langword="null" />.</exception>
        /// <exception cref="ParameterException"><paramref name="projectViewModel" /> is <see langword="null" />.</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static BitmapSource GetVisualizationWithLegendImage(
            Snapshot snapshot,
            ProjectViewModel projectViewModel,
            VisualizationType type,
            List<RouterBand> accessPoints,
            AccessPointMarkerType markerType,
            bool showMarkers,
            bool showMarkersOtherFloors,
            bool isNameMarker,
            Size? fit = null)
        {
            // Renders the visualization through GetVisualizationImage, then passes that bitmap
            // with the type and an optional actual range to DrawLegendImageForHeatmap. Failures
            // are wrapped in RuntimeException.
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            if (projectViewModel == null)
            {
                throw new ParameterException(nameof(projectViewModel), projectViewModel);
            }

            BitmapSource result;
            try
            {
                BitmapSource heatmap = Painter.GetVisualizationImage(
                    snapshot,
                    projectViewModel,
                    type,
                    accessPoints,
                    markerType,
                    showMarkers,
                    showMarkersOtherFloors,
                    isNameMarker,
                    fit);

                (double min, double max)? actualRange = null;
                // The range is read from snapshot caches that the image call above has filled or
                // reused, so that call must come first. Here raster mode follows the type, while
                // the image step follows the predictive visualization setting.
                if (BasePainter.GetIsActualDataScaleActive(type))
                {
                    bool isRasterModeEnabled = BasePainter.GetIsRasterModeEnabled(type);
                    List<RouterBand> notNullAccessPoints = accessPoints ?? Painter.GetAllCheckedAccessPoints(snapshot);
                    actualRange = isRasterModeEnabled
                        ? Painter.GetActualRasterValueRange(
                            snapshot.HeatmapDataGrids,
                            type,
                            notNullAccessPoints)
                        : snapshot.Weights != null
                            ? BasePainter.GetWeightsValueRange(
                                snapshot.Weights,
                                notNullAccessPoints.Select(o => o.Bssid),
                                type)
                            : default((double Min, double Max)?);
                }

                result = BasePainter.DrawLegendImageForHeatmap(heatmap, type, actualRange);
            }
            catch (Exception ex)
            {
                throw new RuntimeException(ex);
            }

            return result;
        }

        /// <summary>
        ///     Gets map view markers element.
        /// </summary>
        /// <param name="snapshot">Project snapshot object.</param>
        /// <param name="currentFloorAccessPoints">Access points belonging to current floor .</param>
        /// <param name="otherFloorsAccessPoints">Access points belonging to other floors.</param>
        /// <param name="markerType">Access points view style.</param>
        /// <param name="isNameMarker">To show visible name markers.</param>
        /// <param name="isNameRouter">To show visible whole router name markers.</param>
        /// <param name="isClusteringOff">Disable clustering.</param>
        private static MapViewMarkersElement GetMapViewMarkersElement(
            Snapshot snapshot,
            List<RouterBand> currentFloorAccessPoints,
            List<RouterBand> otherFloorsAccessPoints,
            AccessPointMarkerType markerType,
            bool isNameMarker,
            bool isNameRouter,
            bool isClusteringOff = false)
        {
            // Builds marker elements for both floor groups using the zone's align offset and
            // scale. Other-floor markers are attached only for zones in a building; otherwise
            // IsAccessPointVisible is set and the other list is unused.
            MapViewMarkersElement result;

            Zone zone = snapshot.Parent;

            List<MapViewRouterElement> current;
            List<MapViewRouterElement> other;
            current = Painter.GetMapViewRouterElements(
                currentFloorAccessPoints,
                markerType,
                zone.TotalAlignOffset,
                zone.MapScale);
            other = Painter.GetMapViewRouterElements(
                otherFloorsAccessPoints,
                markerType,
                zone.TotalAlignOffset,
                zone.MapScale);

            result = new MapViewMarkersElement
            {
                IsClusteringForbidden = isClusteringOff,
                IsLabelsVisible = isNameMarker,
                IsLabelsWholeRouterVisible = isNameRouter
            };
            result.Markers.AddRange(current);
            // The marker area spans the full map in pixels, matching the background bounds of the
            // raster path.
            result.MapArea = new Rect(
                0,
                0,
                snapshot.Parent.MapWidth * snapshot.Parent.MapScale,
                snapshot.Parent.MapHeight * snapshot.Parent.MapScale);

            if (snapshot.Parent.Building != null)
            {
                result.OtherFloorsMarkers = other;
            }
            else
            {
                result.IsAccessPointVisible = true;
            }

            return result;
        }

        /// <summary>
        ///     Gets map view routers for other floor.
        /// </summary>
        /// <param name="zone">Project zone object.</param>
        /// <param name="markerType">Access points view style.</param>
        public static List<MapViewRouterElement> GetMapViewRouterElementsOtherFloor(
            Zone zone,
            AccessPointMarkerType markerType)
        {
            // A null zone gives an empty list instead of throwing.
            List<MapViewRouterElement> viewRouters;

            if (zone != null)
            {
                viewRouters = GetMapViewRouterElements(
                    GetOtherFloorsCheckedAccessPoints(zone),
                    markerType,
                    zone.TotalAlignOffset,
                    zone.MapScale);
            }
            else
            {
                viewRouters = new List<MapViewRouterElement>();
            }

            return viewRouters;
        }

        /// <summary>
        ///     Gets list of map view routers.
        /// </summary>
        /// <param name="accessPoints">List of access points befor filter</param>
        /// <param name="markerType">Access points view style.</param>
        /// <param name="offset">Offset of routers.</param>
        /// <param name="scale">Scale od map.</param>
        public static List<MapViewRouterElement> GetMapViewRouterElements(
            List<RouterBand> accessPoints,
            AccessPointMarkerType markerType,
            Point offset,
            double scale)
        {
            // Bands are grouped under one marker per parent router, in the order each router is
            // first seen. Each band adds an access point element with two icons from
            // GetAccessPointMarkerIcon, requested with false and with true. The router lookup is a
            // linear search over the markers built so far.
            var markers = new List<MapViewRouterElement>();
            Router router;
            foreach (RouterBand band in accessPoints)
            {
                router = band.Parent;
                MapViewRouterElement markerViewRouter = markers.FirstOrDefault(o => o.Router == router);
                if (markerViewRouter == null)
                {
                    markerViewRouter = new MapViewRouterElement(router, offset, scale)
                    {
                        Name = router.Alias
                    };
                    markers.Add(markerViewRouter);
                }

                var icons = new MapViewAccessPointElement.IconSet(
                    BasePainter.GetAccessPointMarkerIcon(markerType, band.Type, false),
                    BasePainter.GetAccessPointMarkerIcon(markerType, band.Type, true));
                var markerAccessPoint = new MapViewAccessPointElement(band.Id, icons, markerViewRouter)
                {
                    Name = band.Ssid
                };
                markerViewRouter.AccessPointElements.Elements.Add(markerAccessPoint);
            }

            return markers;
        }

        /// <summary>
        ///     Gets map image.
        /// </summary>
        /// <param name="zoneViewModel">Zone view model.</param>
        /// <exception cref="ParameterException"><paramref name="zoneViewModel" /> is <see langword="null" />.</exception>
        public static BitmapSource GetMapImage(ZoneViewModel zoneViewModel)
        {
            // Renders the map, white-backed or plain white when the map is hidden, with copies of
            // the zone's wall elements on top. With no walls the map is returned as is. Failures
            // are wrapped in RuntimeException.
            if (zoneViewModel == null)
            {
                throw new ParameterException(nameof(zoneViewModel), zoneViewModel);
            }

            BitmapSource result;
            try
            {
                BitmapSource map = AppSettings.Default.IsMapVisible
                    ? Painter.ImageWithWhiteBackground(zoneViewModel.Prototype.Map.Image)
                    : ImageManagement.CreateImage(
                        zoneViewModel.Prototype.Map.Image.PixelWidth,
                        zoneViewModel.Prototype.Map.Image.PixelHeight,
                        Colors.White);
                if (zoneViewModel.Walls.Count > 0)
                {
                    var aggregation = new MapViewAggregationTool();
                    // Only MapViewWallElement entries are used. Each is added as a new element
                    // built from the existing one, so the zone's own elements are not placed in
                    // this aggregation.
                    foreach (MapViewElement element in zoneViewModel.MapViewPlanningElement.Walls.Elements)
                    {
                        if (element is MapViewWallElement wall)
                        {
                            aggregation.Elements.Add(new MapViewWallElement(wall));
                        }
                    }

                    result = aggregation.RenderOnBitmap(map);
                }
                else
                {
                    result = map;
                }
            }
            catch (Exception ex)
            {
                throw new RuntimeException(ex);
            }

            return result;
        }

        /// <summary>
        ///     Make copy of bitmap.
        /// </summary>
        /// <param name="image">Bitmap image.</param>
        /// <returns>The new bitmap with white background.</returns>
        public static BitmapSource ImageWithWhiteBackground(BitmapSource image)
        {
            // Draws a white rectangle and then the image onto a new Pbgra32 bitmap with the
            // source's pixel size and DPI, so transparent areas come out white.
            int width = image.PixelWidth;
            int height = image.PixelHeight;
            var renderTargetBitmap = new RenderTargetBitmap(
                width,
                height,
                image.DpiX,
                image.DpiY,
                PixelFormats.Pbgra32);

            var drawingVisual = new DrawingVisual();
            using (DrawingContext context = drawingVisual.RenderOpen())
            {
                context.DrawRectangle(Brushes.White, null, new Rect(0, 0, width, height));
                context.DrawImage(image, new Rect(0, 0, width, height));
            }

            renderTargetBitmap.Render(drawingVisual);
            return renderTargetBitmap;
        }

        /// <summary>
        ///     Gets router icon.
        /// </summary>
        /// <param name="isChecked">Checked, or nor.</param>
        public static Icon GetRouterMarkerIcon(bool isChecked)
        {
            // Checked gives the connect icon, unchecked the no-connect icon.
            Icon icon;
            if (isChecked)
            {
                icon = Painter.GetRouterMarkerConnectIcon();
            }
            else
            {
                icon = Painter.GetRouterMarkerNoConnectIcon();
            }

            return icon;
        }

        /// <summary>
        ///     Gets connect router icon.
        /// </summary>
        public static Icon GetRouterMarkerConnectIcon()
        {
            // TryFindResource returns null for a missing key, and the as cast gives null for a
            // resource that is not an Icon, so callers can receive null.
            return System.Windows.Application.Current.TryFindResource("Icon_Router") as Icon;
        }

        /// <summary>
        ///     Gets not connect router icon.
        /// </summary>
        public static Icon GetRouterMarkerNoConnectIcon()
        {
            return System.Windows.Application.Current.TryFindResource("Icon_RouterNoConnect") as Icon;
        }

        /// <summary>
        ///     Gets alert router icon.
        /// </summary>
        public static Icon GetRouterAlertInMapIcon()
        {
            return System.Windows.Application.Current.TryFindResource("Icon_RouterAlertInMap") as Icon;
        }

        /// <summary>
        ///     Gets drawing element width.
        /// </summary>
        /// <param name="type">Drawing element type.</param>
        public static double GetDefaultDrawingElementWidth(int type)
        {
            // Each known element type reads its thickness setting; unknown types get width 0.
            double result;
            switch (type)
            {
                case (int)WallElementType.Wall:
                    result = AppSettings.Default.WallThickness;
                    break;
                case (int)WallElementType.Door:
                    result = AppSettings.Default.DoorThickness;
                    break;
                case (int)WallElementType.Window:
                    result = AppSettings.Default.WindowThickness;
                    break;
                case (int)WallElementType.Shelf:
                    result = AppSettings.Default.ShelfThickness;
                    break;
                default:
                    result = 0;
                    break;
            }

            return result;
        }

        /// <summary>
        ///     Gets default Material Id.
        /// </summary>
        /// <param name="type">Material type.</param>
        public static int GetDefaultMaterialId(MaterialType type)
        {
            // Types other than the five listed give material id 0.
            var result = 0;
            switch (type)
            {
                case MaterialType.Wall:
                    result = AppSettings.Default.WallMaterial;
                    break;
                case MaterialType.Door:
                    result = AppSettings.Default.DoorMaterial;
                    break;
                case MaterialType.Window:
                    result = AppSettings.Default.WindowMaterial;
                    break;
                case MaterialType.Shelf:
                    result = AppSettings.Default.ShelfMaterial;
                    break;
                case MaterialType.Overlap:
                    result = AppSettings.Default.OverlapMaterial;
                    break;
            }

            return result;
        }

        /// <summary>
        ///     Gets default Custom Material Absorption.
        /// </summary>
        /// <param name="type">Material type.</param>
        public static double GetDefaultCustomMaterialAbsorption(MaterialType type)
        {
            // Types other than the five listed give absorption 0.
            double result = 0;
            switch (type)
            {
                case MaterialType.Wall:
                    result = AppSettings.Default.WallCustomMaterialAbsorption;
                    break;
                case MaterialType.Door:
                    result = AppSettings.Default.DoorCustomMaterialAbsorption;
                    break;
                case MaterialType.Window:
                    result = AppSettings.Default.WindowCustomMaterialAbsorption;
                    break;
                case MaterialType.Shelf:
                    result = AppSettings.Default.ShelfCustomMaterialAbsorption;
                    break;
                case MaterialType.Overlap:
                    result = AppSettings.Default.OverlapCustomMaterialAbsorption;
                    break;
            }

            return result;
        }

        /// <summary>
        ///     Gets default Custom Material Reflection.
        /// </summary>
        /// <param name="type">Material type.</param>
        public static double GetDefaultCustomMaterialReflection(MaterialType type)
        {
            // Types other than the five listed give reflection 0.
            var result = 0d;
            switch (type)
            {
                case MaterialType.Wall:
                    result = AppSettings.Default.WallCustomMaterialReflection;
                    break;
                case MaterialType.Door:
                    result = AppSettings.Default.DoorCustomMaterialReflection;
                    break;
                case MaterialType.Window:
                    result = AppSettings.Default.WindowCustomMaterialReflection;
                    break;
                case MaterialType.Shelf:
                    result = AppSettings.Default.ShelfCustomMaterialReflection;
                    break;
                case MaterialType.Overlap:
                    result = AppSettings.Default.OverlapCustomMaterialReflection;
                    break;
            }

            return result;
        }

        /// <summary>
        ///     Gets default Material.
        /// </summary>
        /// <param name="type">Material type.</param>
        public static Material GetDefaultCustomMaterial(MaterialType type)
        {
            // Combines the type's default name, absorption and reflection into a new Material.
            double absorption;
            double reflection;
            var name = Painter.GetDefaultCustomMaterialName(type);
            absorption = Painter.GetDefaultCustomMaterialAbsorption(type);
            reflection = Painter.GetDefaultCustomMaterialReflection(type);
            return new Material(type, absorption, reflection, name, 0, false);
        }

        /// <summary>
        ///     Gets Custom Material name.
        /// </summary>
        /// <param name="type">Material type.</param>
        public static string GetDefaultCustomMaterialName(MaterialType type)
        {
            // Types other than the five listed give an empty name.
            var name = string.Empty;
            switch (type)
            {
                case MaterialType.Wall:
                    name = Doc.CustomWallMaterialDefaultName;
                    break;
                case MaterialType.Door:
                    name = Doc.CustomDoorMaterialDefaultName;
                    break;
                case MaterialType.Window:
                    name = Doc.CustomWindowMaterialDefaultName;
                    break;
                case MaterialType.Shelf:
                    name = Doc.CustomShelfMaterialDefaultName;
                    break;
                case MaterialType.Overlap:
                    name = Doc.CustomOverlapMaterialDefaultName;
                    break;
            }

            return name;
        }

        /// <summary>
        ///     Gets Material name.
        /// </summary>
        /// <param name="material">Material.</param>
        public static string GetMaterialName(Material material)
        {
            // Ids 1 to 22 map to fixed localized names. Any other id uses the material's own name,
            // or the type's default custom name when that is empty.
            var result = string.Empty;
            switch (material?.Id)
            {
                case 1:
                    result = Doc.Aluminium;
                    break;
                case 2:
                    result = Doc.Iron;
                    break;
                case 3:
                    result = Doc.Brick;
                    break;
                case 4:
                    result = Doc.Wood;
                    break;
                case 5:
                    result = Doc.Glass;
                    break;
                case 6:
                    result = Doc.DrywallOrGypsumBoard;
                    break;
                case 7:
                    result = Doc.Thermoblock;
                    break;
                case 8:
                    result = Doc.ConcreteBlocks;
                    break;
                case 9:
                    result = Doc.Bamboo;
                    break;
                case 10:
                    result = Doc.PlasterAndLathWood;
                    break;
                case 11:
                    result = Doc.PlasterAndLathMetal;
                    break;
                case 12:
                    result = Doc.Concrete;
                    break;
                case 13:
                    result = Doc.Stucco;
                    break;
                case 14:
                    result = Doc.Tiles;
                    break;
                case 15:
                    result = Doc.VinylSiding;
                    break;
                case 16:
                    result = Doc.FiberCementPanels;
                    break;
                case 17:
                    result = Doc.Stone;
                    break;
                case 18:
                    result = Doc.EarthOrMud;
                    break;
                case 19:
                    result = Doc.Bookshelves;
                    break;
                case 20:
                    result = Doc.RetailShelving;
                    break;
                case 21:
                    result = Doc.OfficeShelving;
                    break;
                case 22:
                    result = Doc.WarehouseShelving;
                    break;
                default:
                    result = string.IsNullOrEmpty(material.Name)
                        ? Painter.GetDefaultCustomMaterialName(material.Type)
                        : material.Name;
                    break;
            }

            return result;
        }

        /// <summary>
        ///     Gets drawing element color.
        /// </summary>
        /// <param name="colorString">Color string.</param>
        public static Color GetDrawingElementColor(string colorString)
        {
            // Invalid or empty strings give the fallback gray, since the success flag is ignored
            // here.
            Painter.TryGetConvertDrawingElementColor(colorString, out var color);
            return color;
        }

        /// <summary>
        ///     Gets drawing element color brush.
        /// </summary>
        /// <param name="colorString">Color string.</param>
        public static SolidColorBrush GetDrawingElementBrush(string colorString)
        {
            // Same fallback as GetDrawingElementColor. The brush is frozen so it cannot be changed
            // after return.
            Painter.TryGetConvertDrawingElementColor(colorString, out var drawingElementColor);
            var element = new SolidColorBrush(drawingElementColor);
            element.Freeze();
            return element;
        }

        /// <summary>
        ///     Try Get convert Drawing Element Color.
        /// </summary>
        /// <param name="colorString">Color string.</param>
        /// <param name="color">Color.</param>
        public static bool TryGetConvertDrawingElementColor(string colorString, out Color color)
        {
            // Parses with WPF's ColorConverter, which accepts named colors and hex forms. On null,
            // empty or unparsable input, the color is set to gray (92, 92, 92) and false is
            // returned.
            var result = false;
            if (!string.IsNullOrEmpty(colorString))
            {
                try
                {
                    color = (Color)ColorConverter.ConvertFromString(colorString);
                    result = true;
                }
                catch
                {
                    color = Color.FromArgb(255, 0x5c, 0x5c, 0x5c);
                }
            }
            else
            {
                color = Color.FromArgb(255, 0x5c, 0x5c, 0x5c);
            }

            return result;
        }

        /// <summary>
        ///     Try Get convert Drawing Element Brush.
        /// </summary>
        /// <param name="colorString">Color string.</param>
        /// <param name="brush">Brush</param>
        public static bool TryGetConvertDrawingElementBrush(string colorString, out SolidColorBrush brush)
        {
            // The brush is always created, with the fallback color when parsing fails, and frozen.
            // The return value still reports whether parsing succeeded.
            bool result = Painter.TryGetConvertDrawingElementColor(colorString, out var drawingElementColor);
            brush = new SolidColorBrush(drawingElementColor);
            brush.Freeze();
            return result;
        }

        /// <summary>
        ///     Gets default drawing element color.
        /// </summary>
        /// <param name="type">Drawing element type.</param>
        public static Color GetDefaultDrawingElementColor(int type)
        {
            // Each element type reads its color setting through the same parser, so an invalid
            // setting also yields gray; unknown types get the gray directly.
            Color result;
            switch (type)
            {
                case (int)WallElementType.Wall:
                    result = Painter.GetDrawingElementColor(AppSettings.Default.WallColor);
                    break;
                case (int)WallElementType.Door:
                    result = Painter.GetDrawingElementColor(AppSettings.Default.DoorColor);
                    break;
                case (int)WallElementType.Window:
                    result = Painter.GetDrawingElementColor(AppSettings.Default.WindowColor);
                    break;
                case (int)WallElementType.Shelf:
                    result = Painter.GetDrawingElementColor(AppSettings.Default.ShelfColor);
                    break;
                default:
                    result = Color.FromArgb(255, 0x5c, 0x5c, 0x5c);
                    break;
            }

            return result;
        }

        /// <summary>
        ///     Gets default drawing element brush.
        /// </summary>
        /// <param name="type">Drawing element type.</param>
        public static SolidColorBrush GetDefaultDrawingElementBrush(int type)
        {
            var element = new SolidColorBrush(Painter.GetDefaultDrawingElementColor(type));
            element.Freeze();
            return element;
        }

        /// <summary>
        ///     List of available colors.
        /// </summary>
        public static List<Color> GetColorsDrawingElement()
        {
            // Seven palette colors; the first equals the fallback gray used for unparsable colors.
            return new List<Color>(7)
            {
                Color.FromArgb(255, 92, 92, 92),
                Color.FromArgb(255, 255, 59, 48),
                Color.FromArgb(255, 255, 182, 0),
                Color.FromArgb(255, 8, 169, 53),
                Color.FromArgb(255, 50, 94, 251),
                Color.FromArgb(255, 119, 37, 254),
                Color.FromArgb(255, 199, 45, 252)
            };
        }

        /// <summary>
        ///     Checks channel width.
        /// </summary>
        /// <param name="type">Type band.</param>
        /// <param name="channel">Channel.</param>
        /// <param name="width">Channel width.</param>
        /// <param name="newWidth">new Channel width.</param>
        public static bool CheckChannelWidth(BandType type, int channel, int width, out int newWidth)
        {
            // Returns false and a narrower width for these combinations: 2.4 GHz channel 14 at 40
            // becomes 20; 5 GHz channels 132 to 144 at 160 become 80. In 6 GHz, channels 225 and
            // 229 at 80 or 160 become 40, and channel 233 at 40, 80 or 160 becomes 20. Any other
            // case returns true with the width unchanged.
            var result = true;
            newWidth = width;
            switch (type)
            {
                case BandType.Band24:
                    if (channel == 14 && width == 40)
                    {
                        result = false;
                        newWidth = 20;
                    }

                    break;
                case BandType.Band5:
                    switch (channel)
                    {
                        case 132:
                        case 136:
                        case 140:
                        case 144:
                            if (width == 160)
                            {
                                result = false;
                                newWidth = 80;
                            }

                            break;
                    }

                    break;
                case BandType.Band6:
                    if (channel == 225 || channel == 229)
                    {
                        if (width is 80 or 160)
                        {
                            result = false;
                            newWidth = 40;
                        }
                    }
                    else if (channel == 233)
                    {
                        switch (width)
                        {
                            case 40:
                            case 80:
                            case 160:
                                result = false;
                                newWidth = 20;
                                break;
                        }
                    }

                    break;
            }

            return result;
        }

        /// <summary>
        ///     Is visualization of this type available for this snapshot.
        /// </summary>
        /// <param name="snapshot">Snapshot to be checked.</param>
        /// <param name="targets">Targets to be used.</param>
        /// <param name="type">Type to be checked.</param>
        public static bool IsVisualizationAvailableForSnapshot(
            Snapshot snapshot,
            IEnumerable<RouterBand> targets,
            VisualizationType type)
        {
            // The switch has only a default branch, so every type yields true for every snapshot
            // and target set.
            bool result;
            switch (type)
            {
                default:
                    result = true;
                    break;
            }

            return result;
        }

        /// <summary>
        ///     Is visualization of this type available for this band.
        /// </summary>
        /// <param name="routerBand">Router band to be checked.</param>
        /// <param name="type">Type to be checked.</param>
        public static bool IsVisualizationAvailableForRouterBand(RouterBand routerBand, VisualizationType type)
        {
            // Returns true for every band and type.
            return true;
        }

        /// <summary>
        /// Fills a height × width array, indexed [y, x], with the parameter's minimum value in
        /// every cell.
        /// </summary>
        private static double[,] MakeGridOfMinValuesForParameterType(int width, int height, AccessPointParameterType type)
        {
            var result = new double[height, width];
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    result[y, x] = type.GetMinValue();
                }
            }

            return result;
        }
        #endregion
    }
}
