/*
 * Builds a raster signal heatmap for a snapshot by driving a native calculation context through
 * Methods. CalcRasterHeatmap picks the bands to compute and estimates the grid size. From that
 * estimate it sets the sampling multiplier or refines the step, then creates the context and its
 * zone contexts. CalcRouters runs CalcRouterBand for each band, and SetMapForBssid copies each
 * native loss map into per-band RasterBox grids. The fields m_Multiplier and the two rough flags
 * are instance state read by these helpers, so SetIfNextCalcIsRough or
 * SetIfNextCalcUsesOnlySomeBands must be called before CalcRasterHeatmap, which reads the flags
 * but never resets them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Shapes;
using Snapshot = LorlaTo.Core.Data.Planning.Snapshot;
namespace LorlaTo.Infrastructure.Engine
{
    /// <summary>
    /// Raster engine whose per-calculation state (multiplier and rough flags) lives in instance
    /// fields shared by CalcRasterHeatmap and its helpers.
    /// </summary>
    public class RasterPlanningEngine : PlanningEngine, IRasterPlanningEngine
    {
        /// <summary>
        /// Max count of points for full calculation.
        /// </summary>
        private static readonly long
            s_PointsCapDivBy5 = 1000000000,
            s_PointsCapDivBy4 = 400000000,
            s_PointsCapDivBy3 = 100000000,
            s_PointsCapDivBy2 = 60000000,
            s_PointsCapMinimum = 400000;

        /// <summary>
        /// Minimum grid step for fast calculation.
        /// </summary>
        private static readonly float
            s_MinStep = 0.01f;

        /// <summary>
        /// Per-floor weight used by GetMultifloorInefficiencyCoefficient, so three counted floors
        /// weigh the point estimate by 3 * 4 = 12.
        /// </summary>
        private static readonly int
            s_FloorRecalcCoefficient = 4;

        /// <summary>
        /// Extra multiplier factor applied in rough mode, making the sampled grid four times
        /// coarser along each axis.
        /// </summary>
        private static readonly int
            s_RoughnessCoefficient = 4;

        /// <summary>
        /// Do only rough calculation to get a glance
        /// </summary>
        private bool
            m_RoughCalcFlag;

        /// <summary>
        /// Do calculation only for many routers
        /// </summary>
        private bool
            m_RoughCalcOnlySomeBandsFlag;

        /// <summary>
        /// Multiplier for step
        /// </summary>
        private int
            m_Multiplier;

        /// <summary>
        /// Engine constructor
        /// </summary>
        /// <param name="debug">Debug adapter</param>
        public RasterPlanningEngine(IDebug debug = null) : base(debug)
        {
            // Defaults mean full calculation with every band and no extra sampling multiplier
            // until a setter or CalcRasterHeatmap changes them.
            m_RoughCalcFlag = false;
            m_RoughCalcOnlySomeBandsFlag = false;
            m_Multiplier = 1;
        }

        /// <summary>
        /// Returns null when the token is already cancelled or is cancelled during zone setup;
        /// cancellation inside CalcRouters throws instead, and the native context is freed in both
        /// cases.
        /// </summary>
        public RasterHeatmap CalcRasterHeatmap(Snapshot snapshot, double step, int multiplier, CancellationToken token)
        {
            if (snapshot == null)
            {
                throw new ParameterException("snapshot", snapshot);
            }

            if (step <= 0.0)
            {
                throw new ParameterException("step", step);
            }

            RasterHeatmap heatmap = null;
            // Overwritten on every call and then scaled below; CalcRouters and SetMapForBssid read
            // this field, so it must be final before they run.
            m_Multiplier = multiplier;

            if (token.IsCancellationRequested == false)
            {
                heatmap = null;

                IntPtr Context = IntPtr.Zero;
                Dictionary<Zone, IntPtr> zones;

                CancellationTokenRegistration ctreg = new CancellationTokenRegistration();

                try
                {
                    GetViewports(snapshot.Parent, out Viewport viewportFloorDisplay, out Viewport viewportBuildingDisplay);

                    // Maps each band to its point, which CalcRouters later uses as the router
                    // center.
                    var bands = GetBandsForCalculating(snapshot, step, viewportFloorDisplay);
                    if (snapshot.Parent.Building != null)
                    {
                        // In a building, keeps only bands whose router zone is in the same
                        // building and at most two floors away.
                        bands = bands.Where(b => CheckRouterFloorValidityForSnapshot(snapshot, b.Key)).ToDictionary(i => i.Key, i => i.Value);
                    }

                    var wInPoints = PredictWidthInPoints(viewportBuildingDisplay, step);
                    var hInPoints = PredictHeightInPoints(viewportBuildingDisplay, step);

                    // Cast to long keeps the product from overflowing int; e.g. 500 × 400 points,
                    // 3 bands and coefficient 1 give 600,000.
                    var points = ((long)wInPoints) * hInPoints * bands.Count * GetMultifloorInefficiencyCoefficient(snapshot);

                    // Thresholds are tested from largest to smallest, so only one factor is
                    // applied; e.g. 150,000,000 points exceed the divide-by-3 cap and multiply the
                    // multiplier by 3.
                    if (s_PointsCapDivBy5 < points)
                    {
                        m_Multiplier *= 5;
                    }
                    else if (s_PointsCapDivBy4 < points)
                    {
                        m_Multiplier *= 4;
                    }
                    else if (s_PointsCapDivBy3 < points)
                    {
                        m_Multiplier *= 3;
                    }
                    else if (s_PointsCapDivBy2 < points)
                    {
                        m_Multiplier *= 2;
                    }

                    // A small job gets a finer result, either by shrinking the multiplier or by
                    // refining the step.
                    if (points < s_PointsCapMinimum)
                    {
                        if (s_MinStep * 2.0f <= step * m_Multiplier && 2 <= m_Multiplier)
                        {
                            // Integer cast truncates the halved value, so a multiplier of 3
                            // becomes 1 and 2 becomes 1.
                            m_Multiplier = (int)Math.Round(m_Multiplier / 2.0, 2);
                        }
                        else
                        {
                            // Each pass divides the step by three and multiplies points by nine
                            // (three times more points on each axis); e.g. step 0.3 with 10,000
                            // points becomes 0.1 with 90,000, then 0.03 with 810,000, where the
                            // loop stops.
                            while (
                                s_MinStep * 3.0f <= step && points < s_PointsCapMinimum)
                            {
                                step = Math.Round(step / 3.0, 2);
                                points *= 9;
                            }
                        }
                    }

                    // Applied after the cap logic, so rough mode coarsens whatever multiplier the
                    // caps chose.
                    if (m_RoughCalcFlag)
                    {
                        m_Multiplier *= s_RoughnessCoefficient;
                    }

                    // When stored grids exist, their base step and step ratio replace every
                    // adjustment above, so new grids match the stored ones.
                    if (snapshot.HeatmapDataGrids != null && snapshot.HeatmapDataGrids.Count != 0)
                    {
                        step = snapshot.HeatmapDataGrids.StepBase;
                        m_Multiplier = (int)Math.Round(snapshot.HeatmapDataGrids.Step / snapshot.HeatmapDataGrids.StepBase);
                    }

                    // The only-some-bands mode keeps just each router's lowest checked band.
                    if (m_RoughCalcOnlySomeBandsFlag)
                    {
                        bands = bands.Where(b => b.Key.IsLowestCheckedInRouter).ToDictionary(i => i.Key, i => i.Value);
                    }

                    // Coarse sampling step; the native context keeps the fine step while map areas
                    // and sampling use this one.
                    double mStep = step * m_Multiplier;

                    // Extent is the floor viewport span plus two coarse steps of padding, passed
                    // through CeilingToStep with mStep.
                    double width = CeilingToStep(viewportFloorDisplay.End.X - viewportFloorDisplay.Begin.X + mStep * 2.0, mStep);
                    double height = CeilingToStep(viewportFloorDisplay.End.Y - viewportFloorDisplay.Begin.Y + mStep * 2.0, mStep);

                    // Context resolution is the fine step, not mStep.
                    Context = Methods.CreateContext(
                        (float)(width),
                        (float)(height),
                        (float)(step));

                    // Total is bands plus three: one increment after the reflection settings, one
                    // after zones, one after OptimizeMapPredict, and one per band written in
                    // SetMapForBssid.
                    ResetProgress(bands.Count + 3);

                    EnableProgressNotification(Context, 2);

                    // Registration runs after the context exists so Cancel always gets a live
                    // handle; it is disposed in finally before the context is freed.
                    ctreg = token.Register(Cancel, Context);

                    // Propagation settings go on the context before zones are set.
                    Methods.SetReflectionLevel(Context, REFLECTION_LEVEL_DEFAULT);
                    Methods.SetLfFunc(Context, LF_FUNC_DEFAULT);
                    IncrementProgress();

                    // Returned dictionary holds a native context per zone; CalcRouters looks up
                    // both the snapshot's zone and each band's zone in it.
                    zones = SetZones(Context, snapshot.Parent, mStep, viewportFloorDisplay, token);

                    IncrementProgress();

                    // Cancellation during zone setup skips the band work and leaves heatmap null.
                    if (!token.IsCancellationRequested)
                    {
                        heatmap = CalcRouters(Context, zones, snapshot, bands, step, viewportBuildingDisplay, token);
                    }
                }
                finally
                {
                    // Disposing the default registration does nothing when an exception occurred
                    // before Register ran.
                    ctreg.Dispose();

                    // Context is still zero if an exception came before CreateContext returned.
                    if (Context != IntPtr.Zero)
                    {
                        Methods.FreeContext(Context);
                    }
                }
            }

            return heatmap;
        }

        /// <summary>
        /// A single floor counts as 1; any other count is weighted, e.g. 2 floors give 8.
        /// </summary>
        private int GetMultifloorInefficiencyCoefficient(Snapshot snapshot)
        {
            int count = GetFloorCountForCalculating(snapshot);
            if (count != 1)
            {
                return count * s_FloorRecalcCoefficient;
            }

            return 1;
        }

        /// <summary>
        /// Counts floors within two above and below the snapshot floor that add work. Once a floor
        /// with routers is found, that floor and each later qualifying floor nearer the snapshot
        /// add their distance. E.g. snapshot floor 5, floor 3 with routers and floor 4 with none: 1
        /// + 2 + 1 = 4.
        /// </summary>
        private int GetFloorCountForCalculating(Snapshot snapshot)
        {
            int count;

            if (snapshot.Parent.Building != null)
            {
                bool
                    bottomFirstRouter = false,
                    topFirstRouter = false;

                count = 1;
                int
                    bottomLimit = Math.Max(1, snapshot.Parent.Floor - 2),
                    topLimit = Math.Min(snapshot.Parent.Building.GetMaxFloorNumber(), snapshot.Parent.Floor + 2);

                Zone zone;
                // Walks upward from the lowest floor; floor 1 qualifies even when it is not
                // aligned.
                for (int i = bottomLimit; i < snapshot.Parent.Floor; i++)
                {
                    // Floor numbers are used as 1-based positions in Floors.
                    zone = snapshot.Parent.Building.Floors.ElementAt(i - 1) as Zone;
                    if (zone.IsAligned || zone.Floor == 1)
                    {
                        if (zone.SnapshotCurrent != null)
                        {
                            if (zone.SnapshotCurrent.RouterCount != 0)
                            {
                                bottomFirstRouter = true;
                            }

                            if (bottomFirstRouter)
                            {
                                count += snapshot.Parent.Floor - i;
                            }
                        }
                    }
                }

                // Walks downward from the highest floor; here only aligned floors qualify.
                for (int i = topLimit; snapshot.Parent.Floor < i; i--)
                {
                    zone = snapshot.Parent.Building.Floors.ElementAt(i - 1) as Zone;
                    if (zone.IsAligned && zone.SnapshotCurrent != null)
                    {
                        if (zone.SnapshotCurrent.RouterCount != 0)
                        {
                            topFirstRouter = true;
                        }

                        if (topFirstRouter)
                        {
                            count += i - snapshot.Parent.Floor;
                        }
                    }
                }
            }
            else
            {
                count = 1;
            }

            return count;
        }

        /// <summary>
        /// Counts checked bands that still need calculating and are not their router's lowest
        /// checked band, only for routers with Model above zero; eight or more returns true.
        /// </summary>
        public bool CheckIfCalcHasLotsOfLessInfluentialBands(Snapshot snapshot)
        {
            int count = 0;

            if (snapshot.Parent.Building != null)
            {
                foreach (Zone zone in snapshot.Parent.Building.Floors)
                {
                    if (zone.IsAligned || zone.Floor == 1)
                    {
                        if (zone.SnapshotCurrent != null)
                        {
                            foreach (Router router in zone.SnapshotCurrent.Routers)
                            {
                                if (0 < router.Model)
                                {
                                    foreach (RouterBand band in router.Bands)
                                    {
                                        if (band.IsChecked && IsRouterBandNeedCalculating(snapshot, band))
                                        {
                                            if (!band.IsLowestCheckedInRouter)
                                            {
                                                count++;
                                            }
                                        }
                                    }
                                }
                            }

                            // Skips the throw for floors that were inspected.
                            continue;
                        }
                    }

                    // Reached for a floor that is neither aligned nor floor 1, or that has no
                    // current snapshot, so one such floor aborts the whole check.
                    throw new RuntimeException("Building isn't aligned.");
                }
            }
            else
            {
                foreach (Router router in snapshot.Routers)
                {
                    if (0 < router.Model)
                    {
                        foreach (RouterBand band in router.Bands)
                        {
                            if (band.IsChecked && IsRouterBandNeedCalculating(snapshot, band) && !band.IsLowestCheckedInRouter)
                            {
                                count++;
                            }
                        }
                    }
                }
            }

            return 8 <= count;
        }

        /// <summary>
        /// Unlike CalcRasterHeatmap, this uses the first viewport, keeps all bands and applies no
        /// floor coefficient. It reports big only above the divide-by-2 cap and when some band is
        /// not its router's lowest checked one.
        /// </summary>
        public bool CheckIfCalcIsBig(Snapshot snapshot, double step)
        {
            int height;

            GetViewports(snapshot.Parent, out Viewport viewport, out Viewport viewportDisplay);

            var wInPoints = PredictWidthInPoints(viewport, step);
            height = PredictHeightInPoints(viewport, step);

            var points = ((long)wInPoints) * height * GetBandsForCalculating(snapshot, step, viewport).Count;
            var innerSelectors = GetBandsForCalculating(snapshot, step, viewport).Any(b => b.Key.IsLowestCheckedInRouter == false);

            return s_PointsCapDivBy2 < points && innerSelectors;
        }

        /// <summary>
        /// Set flag if next RF calc is to be rough or not
        /// </summary>
        /// <param name="rough">rough flag</param>
        public void SetIfNextCalcIsRough(bool rough)
        {
            // Rough mode also limits bands, so one call sets both flags.
            m_RoughCalcFlag = rough;
            m_RoughCalcOnlySomeBandsFlag = rough;
        }

        /// <summary>
        /// Set flag if next RF calc has to use only some bands
        /// </summary>
        /// <param name="rough">rough flag</param>
        public void SetIfNextCalcUsesOnlySomeBands(bool rough)
        {
            // Changes only the band filter and leaves the roughness multiplier alone.
            m_RoughCalcOnlySomeBandsFlag = rough;
        }

        /// <summary>
        /// Get count of points for given viewport bounds along x axis.
        /// </summary>
        /// <param name="viewport">Bounds</param>
        /// <param name="step">Step for grid</param>
        /// <returns>Count of points.</returns>
        private int PredictWidthInPoints(Viewport viewport, double step)
        {
            // Span runs from the snapped begin to the snapped end plus one step, adding a trailing
            // point, and the int cast truncates any fraction.
            double begin = FloorToStep(viewport.Begin.X, step);

            return (int)((CeilingToStep(viewport.End.X + step, step) - begin) / step);
        }

        /// <summary>
        /// Get count of points for given viewport bounds along y axis.
        /// </summary>
        /// <param name="viewport">Bounds</param>
        /// <param name="step">Step for grid</param>
        /// <returns>Count of points.</returns>
        private int PredictHeightInPoints(Viewport viewport, double step)
        {
            // Same calculation as the width along the y axis.
            double begin = FloorToStep(viewport.Begin.Y, step);

            return (int)((CeilingToStep(viewport.End.Y + step, step) - begin) / step);
        }

        /// <summary>
        /// Calculate routers
        /// </summary>
        /// <param name="c">Calculation engine context</param>
        /// <param name="cs">Calculation engine context for zone <see cref="Zone"/>.</param>
        /// <param name="snapshot">Snapshot for which the signal heatmap is to be calculated</param>
        /// <param name="bands">List of router bands <see cref="RouterBand"/>.</param>
        /// <param name="step">Metres for grid step for permittivity layer and signal levels</param>
        /// <param name="viewport">Wrapping rectangle for calculating to sizes.</param>
        /// <param name="token">Token for canceling current calculation.</param>
        /// <returns>Raw results of calculating.</returns>
        private RasterHeatmap CalcRouters(IntPtr c, Dictionary<Zone, IntPtr> cs, Snapshot snapshot, Dictionary<RouterBand, Point> bands, double step, Viewport viewport, CancellationToken token)
        {
            // create existed bands heatmap
            var heatmap = new RasterHeatmap(step, m_Multiplier, m_RoughCalcFlag);

            // Duplicate centers are removed, so routers sharing a position are passed to the
            // native optimizer once.
            float[] pointsBuffer = PointsToArray(bands.Select(o => o.Value).Distinct().ToArray());

            Methods.OptimizeMapPredict(c, (float)(step * m_Multiplier), (IntPtr)new SingleBuf(pointsBuffer), pointsBuffer.Length);
            IncrementProgress();

            // Thread count ranges from cpuCount + 1 to 2 * cpuCount; e.g. 8 CPUs and 30 process
            // threads give 16 - 6 = 10.
            var procCount = Process.GetCurrentProcess().Threads.Count;
            var cpuCount = Environment.ProcessorCount;

            var thrd = cpuCount * 2 - (procCount % cpuCount);

            Methods.SetInvestigateThreads(c, thrd);

            // Throws OperationCanceledException rather than returning; the caller's finally still
            // frees the context.
            token.ThrowIfCancellationRequested();

            // calculate each band
            foreach (var bp in bands)
            {
                // Unchecked bands or bands without an antenna get no grid and no progress
                // increment.
                if (bp.Key.IsChecked && bp.Key.Antenna != null)
                {
                    // Dictionary indexers throw KeyNotFoundException if SetZones returned no
                    // context for either zone.
                    CalcRouterBand(c, cs[snapshot.Parent], cs[bp.Key.Parent.Parent.Parent], heatmap, bp.Key, step, bp.Value, viewport);
                    token.ThrowIfCancellationRequested();
                }
            }

            // return result
            return heatmap;
        }

        /// <summary>
        /// A band needs calculating when there are no stored grids, the stored grids are rough, or
        /// they lack this band.
        /// </summary>
        protected override bool IsRouterBandNeedCalculating(Snapshot snapshot, RouterBand band)
        {
            return
                snapshot.HeatmapDataGrids == null ||
                snapshot.HeatmapDataGrids.IsRough ||
                snapshot.HeatmapDataGrids.ContainsKey(band) != true;
        }

        /// <summary>
        /// Same building and at most two floors apart, matching the ±2 floor window of
        /// GetFloorCountForCalculating.
        /// </summary>
        public override bool CheckRouterFloorValidityForSnapshot(Snapshot snapshot, RouterBand band)
        {
            return
                snapshot.Parent.Building == band.Parent.Parent.Parent.Building &&
                Math.Abs(snapshot.Parent.Floor - band.Parent.Parent.Parent.Floor) <= 2;
        }

        /// <summary>
        /// Calculate RF level possibility for given band of router <see cref="RouterBand"/>.
        /// </summary>
        /// <param name="c">Calculation engine context</param>
        /// <param name="zc">Calculation engine context for zone <see cref="Zone"/>.</param>
        /// <param name="apc">Calculation engine context for access point <see cref="Router"/>.</param>
        /// <param name="heatmap">Raw heatmap of each router band.</param>
        /// <param name="band">Router band <see cref="RouterBand"/> for calculating.</param>
        /// <param name="step">Metres for grid step for permittivity layer and signal levels</param>
        /// <param name="center">Coordinates of center.</param>
        /// <param name="viewport">Wrapping rectangle for calculating to sizes.</param>
        private void CalcRouterBand(IntPtr c, IntPtr zc, IntPtr apc, RasterHeatmap heatmap, RouterBand band,
            double step, Point center, Viewport viewport)
        {
            Antenna antenna = band.Antenna;

            if (antenna != null)
            {
                double firstLayerHeight, frequency, mStep;

                // Effective power is transmit power plus antenna gain; it is both the signal cap
                // basis and the value that losses are subtracted from.
                double truePower = band.TransmitPower + antenna.Gain;

                try
                {
                    firstLayerHeight = Math.Min(band.Parent.Height, band.Parent.Parent.Parent.Height);
                    frequency = GetFrequency(band.Type);

                    SetDirectionalCharts(c, band);

                    mStep = step * m_Multiplier;

                    // Passes truePower minus the minimum RSSI; e.g. 20 with a minimum of -90 gives
                    // 110.
                    Methods.SetMaxLevelOfSignal(c, -(float)(AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi) - truePower));

                    // These bounds must equal the ones GetMapArea uses in SetMapForBssid, or the
                    // copied map would not line up with the computed area.
                    Methods.SetInvestigateArea(c,
                        (float)FloorToStep(viewport.Begin.X, mStep),
                        (float)FloorToStep(viewport.Begin.Y, mStep),
                        (float)CeilingToStep(viewport.End.X + mStep * 2, mStep),
                        (float)CeilingToStep(viewport.End.Y + mStep * 2, mStep));

                    // Band height comes from the lower of the router height and the zone height
                    // computed above.
                    Methods.StartInvestigate(c, zc, apc, (float)center.X, (float)center.Y,
                        (float)firstLayerHeight, 1.0f, (float)(frequency), ATTENUATION_DEFAULT);

                    SetMapForBssid(c, heatmap, band, step, viewport, truePower);
                }
                finally
                {
                    // Cleared even when an exception occurs, so the next band starts from an empty
                    // map.
                    Methods.ClearMap(c);
                }
            }
        }

        /// <summary>
        /// Set map for given router band <see cref="RouterBand"/>.
        /// </summary>
        /// <param name="c">Calculation engine context</param>
        /// <param name="heatmap">Raw heatmap of each router band <see cref="RasterBox"/>.</param>
        /// <param name="band">Router band <see cref="RouterBand"/>.</param>
        /// <param name="step">Grid width of zone</param>
        /// <param name="viewport">Wrapping rectangle for calculating to sizes.</param>
        /// <param name="baseBandPower">Transmitter power of router band <see cref="RouterBand"/>.</param>
        private void SetMapForBssid(IntPtr c, RasterHeatmap heatmap, RouterBand band, double step,
            Viewport viewport, double baseBandPower)
        {
            // Filled by GetMapArea with the native map dimensions in fine-step cells.
            int
                width = 0,
                height = 0;

            IntPtr ptr = IntPtr.Zero;
            try
            {
                double mStep = step * m_Multiplier;

                ptr = Methods.GetMapArea(c,
                     (float)FloorToStep(viewport.Begin.X, mStep),
                     (float)FloorToStep(viewport.Begin.Y, mStep),
                     (float)CeilingToStep(viewport.End.X + mStep * 2, mStep),
                     (float)CeilingToStep(viewport.End.Y + mStep * 2, mStep),
                    ref width, ref height);

                if (ptr != IntPtr.Zero)
                {
                    int
                        w, h;

                    // The first band fixes grid dimensions by integer division, e.g. width 101
                    // with multiplier 4 gives 25 columns; later bands reuse the first grid's size
                    // so all grids match.
                    if (!heatmap.StepLocked)
                    {
                        w = width / m_Multiplier;
                        h = height / m_Multiplier;
                        heatmap.LockStep();
                    }
                    else
                    {
                        // Dimension 1 is columns and dimension 0 is rows, matching the [h, w]
                        // allocation below.
                        w = heatmap.Values.First().GetLength(1);
                        h = heatmap.Values.First().GetLength(0);
                    }

                    var losses = new float[width * height];

                    Marshal.Copy(ptr, losses, 0, losses.Length);

                    // Reuses a grid already stored for the band, otherwise allocates one filled
                    // with new boxes.
                    if (!heatmap.TryGetValue(band, out RasterBox[,] grid))
                    {
                        grid = new RasterBox[h, w];
                        for (int i = 0; i < h; i++)
                        {
                            for (int j = 0; j < w; j++)
                            {
                                grid[i, j] = new RasterBox();
                            }
                        }

                        heatmap.Add(band, grid);
                    }

                    // Keeps every m_Multiplier-th cell on both axes; e.g. width 100 and multiplier
                    // 2 start row i at i * 200 and read columns 0, 2, 4 and so on.
                    int pos = 0, rowPos = 0, next = width;
                    for (int i = 0; i < h; i++)
                    {
                        pos = rowPos;
                        for (int j = 0; j < w; j++)
                        {
                            // A zero loss becomes the minimum RSSI; any other value is normalized
                            // power minus loss.
                            grid[i, j][AccessPointParameterType.Rssi] =
                                losses[pos] == 0 ? AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi) :
                                                  AccessPointParameters.Normalize(
                                                                                AccessPointParameterType.Rssi,
                                                                                baseBandPower - losses[pos]);
                            pos += m_Multiplier;
                        }

                        rowPos += next * m_Multiplier;
                    }

                    // One progress step per band map written, completing the total set in
                    // CalcRasterHeatmap.
                    IncrementProgress();
                }
            }
            finally
            {
                // The native map is released whether or not copying succeeded.
                if (ptr != IntPtr.Zero)
                {
                    Methods.FreeMap(c, ptr);
                }
            }
        }
    }
}
