/*
 * Drives the native prediction engine to build classic heatmaps of per-point power values and to
 * get a list of points from a native best-router search. Each public call creates a native context
 * sized to the common viewport, applies default reflection and loss-function settings, registers
 * zones through SetZones, runs the calculation and frees the context in a finally block. The
 * heatmap path first optimizes over the distinct band positions. For each checked band with an
 * antenna it then starts an investigation, copies the native map into managed points keyed by
 * Bssid, and clears the map before the next band.
 */
using BaseFramework.Exceptions;
using LorlaTo.Base.Entities;
using LorlaTo.Core.Data.Planning;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Shapes;
using BaseFramework.Diagnostics;

namespace LorlaTo.Infrastructure.Engine
{
    public class ClassicPlanningEngine : PlanningEngine, IClassicPlanningEngine
    {
        #region Constructor

        public ClassicPlanningEngine(IDebug debug = null) : base(debug)
        {
        }

        #endregion

        #region Public methods

        public ClassicHeatmap CalcClassicHeatmap(Snapshot snapshot, double step,
            double maxBlockOptimize, CancellationToken token)
        {
            // Arguments are checked and cancellation is tested before any native resource exists,
            // so these early failures need no cleanup.
            if (snapshot == null)
                throw new ParameterException("snapshot", snapshot);
            if (step <= 0.0f)
                throw new ParameterException("step", step);
            if (maxBlockOptimize <= 0.0f)
                throw new ParameterException("maxBlockOptimize", maxBlockOptimize);
            token.ThrowIfCancellationRequested();

            ClassicHeatmap result = null;
            IntPtr c = IntPtr.Zero;
            Dictionary<Zone, IntPtr> cs;

            // A default registration lets the finally block dispose unconditionally, even when
            // context creation throws before Register runs.
            CancellationTokenRegistration cancellation = new CancellationTokenRegistration();
            try
            {
                GetViewports(snapshot.Parent, out var common, out var viewport);
                // Each grid extent is the common viewport size plus one step, passed through
                // CeilingToStep; for a 10 by 6 area with step 0.5 the values handed to it are 10.5
                // and 6.5.
                c = Methods.CreateContextFast(
                    (float)CeilingToStep(common.End.X - common.Begin.X + step, step),
                    (float)CeilingToStep(common.End.Y - common.Begin.Y + step, step),
                    (float)step);
                EnableProgressNotification(c, 2);
                // Cancelling the token invokes Cancel with this context as its state, so
                // cancellation reaches the native computation while it runs.
                cancellation = token.Register(Cancel, c);

                Methods.SetReflectionLevel(c, REFLECTION_LEVEL_DEFAULT);
                Methods.SetLfFunc(c, LF_FUNC_DEFAULT); // Simple
                Methods.SetPointOptimize(c, POINT_OPTIMIZE_COUNT_DEFAULT, POINT_OPTIMIZE_GAP_DEFAULT);

                cs = SetZones(c, snapshot.Parent, step, common, token);
                result = CalcRouters(c, cs, snapshot, step, maxBlockOptimize, common, viewport, token);
            }
            finally
            {
                // The registration is disposed before the context is freed; disposal waits for a
                // running callback, so Cancel cannot act on a freed context.
                cancellation.Dispose();

                if (c != IntPtr.Zero)
                {
                    DisableProgressNotification(c);
                    Methods.FreeContext(c);
                }
            }

            return result;
        }

        #endregion

        #region Private methods

        private ClassicHeatmap CalcRouters(IntPtr c, Dictionary<Zone, IntPtr> cs, Snapshot snapshot, double step, double maxBlockOptimize, Viewport common, Viewport viewport, CancellationToken token)
        {
            ClassicHeatmap heatmap = new ClassicHeatmap();
            // Bands are gathered with their positions, and only distinct points go to
            // OptimizeMapPredict.
            Dictionary<RouterBand, Point> wifis = GetBandsForCalculating(snapshot, step, common);

            Point[] points = wifis.Select(o => o.Value).Distinct().ToArray();
            float[] pointsBuffer = PointsToArray(points);
            Methods.OptimizeMapPredict(c, (float)maxBlockOptimize, (IntPtr)new SingleBuf(pointsBuffer),
                pointsBuffer.Length);

            ResetProgress(wifis.Count);

            token.ThrowIfCancellationRequested();
            // Only checked bands with an antenna are calculated; the zone handles are looked up by
            // the snapshot's parent and by the band's Parent.Parent.Parent, and the dictionary
            // indexer throws if SetZones registered neither key.
            foreach (KeyValuePair<RouterBand, Point> wifi in wifis)
            {
                if (wifi.Key.IsChecked && wifi.Key.Antenna != null)
                {
                    CalcRouterBand(c, cs[snapshot.Parent], cs[wifi.Key.Parent.Parent.Parent],
                        heatmap, wifi.Key, step, wifi.Value, viewport, snapshot.Parent.MapScale);
                    IncrementProgress();
                    token.ThrowIfCancellationRequested();
                }
            }

            return heatmap;
        }

        protected override bool IsRouterBandNeedCalculating(Snapshot snapshot, RouterBand band)
        {
            // Only the first stored data-point entry is inspected: if it already holds this band's
            // Bssid the band is skipped; with null or empty data every band is recalculated.
            if (snapshot.HeatmapDataPoints != null && snapshot.HeatmapDataPoints.Count != 0)
            {
                return !snapshot.HeatmapDataPoints.FirstOrDefault().Value.ContainsKey(band.Bssid);
            }

            return true;
        }

        public override bool CheckRouterFloorValidityForSnapshot(Snapshot snapshot, RouterBand band)
        {
            return true;
        }

        private void CalcRouterBand(IntPtr c, IntPtr zc, IntPtr apc, ClassicHeatmap heatmap,
            RouterBand band, double step, Point center, Viewport viewport, double scale)
        {
            try
            {
                // The lower of the band parent's height and its Parent.Parent.Parent height is
                // used, e.g. 2.5 and 3.0 give 2.5.
                double height = Math.Min(band.Parent.Height, band.Parent.Parent.Parent.Height);
                double frequency = GetFrequency(band.Type);
                SetDirectionalCharts(c, band);
                // The investigate area is the viewport snapped outward to the step grid and
                // extended by one step at the end; SetMapForBssid reads back exactly this area.
                Methods.SetInvestigateArea(c,
                    (float)FloorToStep(viewport.Begin.X, step),
                    (float)FloorToStep(viewport.Begin.Y, step),
                    (float)CeilingToStep(viewport.End.X + step, step),
                    (float)CeilingToStep(viewport.End.Y + step, step));
                Methods.SetInvestigateThreads(c, 1);
                Methods.StartInvestigate(c, zc, apc,
                    (float)center.X, (float)center.Y, (float)height, 1f, (float)frequency);
                SetMapForBssid(c, heatmap, band, step, viewport, scale);
            }
            finally
            {
                // Clearing the map in finally leaves the shared context empty for the next band
                // even when investigation throws.
                Methods.ClearMap(c);
            }
        }

        private void SetMapForBssid(IntPtr c, ClassicHeatmap heatmap, RouterBand band, double step,
            Viewport viewport, double scale)
        {
            int width = 0;
            int height = 0;

            IntPtr data = IntPtr.Zero;
            try
            {
                data = Methods.GetMapArea(c,
                    (float)FloorToStep(viewport.Begin.X, step),
                    (float)FloorToStep(viewport.Begin.Y, step),
                    (float)CeilingToStep(viewport.End.X + step, step),
                    (float)CeilingToStep(viewport.End.Y + step, step),
                    ref width, ref height);

                if (data != IntPtr.Zero)
                {
                    // The returned grid is row-major: with width 3, cell iX=1, iY=2 is at index 7.
                    float[] buffer = new float[width * height];
                    Marshal.Copy(data, buffer, 0, buffer.Length);
                    for (int iY = 0; iY < height; iY++)
                    {
                        for (int iX = 0; iX < width; iX++)
                        {
                            double power = buffer[iY * width + iX];
                            // Cells with zero or negative power get no entry in the heatmap.
                            if (0.0d < power)
                            {
                                // Cell indices become map coordinates through step and scale:
                                // iX=4, iY=2 with step 0.5 and scale 2 give point (4, 2).
                                Point point = new Point(
                                    iX * step * scale,
                                    iY * step * scale);
                                if (!heatmap.TryGetValue(point, out var pointLevels))
                                {
                                    pointLevels = new Dictionary<Mac, double>();
                                    heatmap.Add(point, pointLevels);
                                }

                                // Add throws if this Bssid already has a level at the same point.
                                pointLevels.Add(band.Bssid, power);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (data != IntPtr.Zero)
                {
                    Methods.FreeMap(c, data);
                }
            }
        }

        /// <summary>
        /// Unlike the heatmap path, no cancellation callback is registered here; the token is
        /// checked only before zones are set and before the native search.
        /// </summary>
        public List<Point> CalcBestRouters(Snapshot snapshot, double step, RouterBand band, double weight, CancellationToken token)
        {
            if (snapshot == null)
                throw new ParameterException("snapshot", snapshot);
            if (step <= 0.0f)
                throw new ParameterException("step", step);
            if (band == null)
                throw new ParameterException("band", band);
            token.ThrowIfCancellationRequested();

            List<Point> result = null;
            IntPtr c = IntPtr.Zero;

            try
            {
                GetViewports(snapshot.Parent, out var common, out _);
                c = Methods.CreateMapBestRouters(
                    (float)CeilingToStep(common.End.X - common.Begin.X + step, step),
                    (float)CeilingToStep(common.End.Y - common.Begin.Y + step, step), (float)step);

                Methods.SetReflectionLevel(c, REFLECTION_LEVEL_DEFAULT);
                Methods.SetLfFunc(c, LF_FUNC_DEFAULT); // Simple
                // The signal ceiling is transmit power plus antenna gain minus weight, e.g. 20 + 3
                // - 5 gives 18, while the value given to SetPowerAp stays 23.
                Methods.SetMaxLevelOfSignal(c, (float)(band.TransmitPower + band.Antenna.Gain - weight));
                Methods.SetPowerAp(c, (float)(band.TransmitPower + band.Antenna.Gain));
                var cs = SetZones(c, snapshot.Parent, step, common, token);

                IntPtr buf = IntPtr.Zero;
                try
                {
                    token.ThrowIfCancellationRequested();
                    int frequency = GetFrequency(band.Type);
                    int count = 0;
                    // count receives the number of floats in the returned buffer, which
                    // ArrayToPoints converts to points; a zero pointer leaves the result null.
                    buf = Methods.CalcBestRouters(c, cs[snapshot.Parent], frequency, ATTENUATION_DEFAULT, ref count);
                    if (buf != IntPtr.Zero)
                    {
                        float[] buffer = new float[count];
                        Marshal.Copy(buf, buffer, 0, buffer.Length);
                        result = ArrayToPoints(buffer).ToList();
                    }
                }
                finally
                {
                    // The result buffer is freed in the inner finally, before the context it was
                    // obtained from is freed in the outer one.
                    if (buf != IntPtr.Zero)
                    {
                        Methods.FreeBestRouters(c, buf);
                    }
                }
            }
            finally
            {
                if (c != IntPtr.Zero)
                {
                    Methods.FreeContext(c);
                }
            }

            return result;
        }

        #endregion
    }
}
