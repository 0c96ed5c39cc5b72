/*
 * Builds a ray-traced coverage heatmap for a snapshot by driving a native radiant-zone engine
 * through an IntPtr context that the public entry point creates, configures and always frees.
 * After zones are loaded, each eligible router band is traced in turn, and for every weight the
 * engine's polygons are read back and turned into frozen WPF geometries, one region per weight.
 * SingleBuf carries the per-band threshold array in unmanaged memory for the native calls, and
 * Viewport is the begin/end rectangle used to size the map and place the polygons.
 */
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Render;
using BaseFramework;
using BaseFramework.Exceptions;
using BaseFramework.Diagnostics;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Media;
using Point = LorlaTo.Core.Heatmaps.Shapes.Point;
using Vector = LorlaTo.Core.Heatmaps.Shapes.Vector;

namespace LorlaTo.Infrastructure.Engine
{
    public class RaysPlanningEngine : PlanningEngine, IRaysPlanningEngine
    {
        public RaysPlanningEngine(IDebug debug = null)
            : base(debug)
        {
        }

        public RaysHeatmap CalcRaysHeatmap(Snapshot snapshot, double[] weights, double step, int rayCount, CancellationToken token)
        {
            if (snapshot == null)
                throw new ParameterException(nameof(snapshot), snapshot);
            if (weights == null)
                throw new ParameterException(nameof(weights), weights);
            if (step <= 0)
                throw new ParameterException(nameof(step), step);
            if (rayCount <= 0)
                throw new ParameterException(nameof(rayCount), rayCount);

            // Cancellation is checked before any native context exists, so an already-cancelled
            // token costs no allocation.
            token.ThrowIfCancellationRequested();

            var result = default(RaysHeatmap);
            var context = IntPtr.Zero;
            var subscription = default(CancellationTokenRegistration);
            try
            {
                GetViewports(snapshot.Parent, out var common, out var viewport);
                // Each extent is widened by one step before CeilingToStep, so a 10-unit width with
                // step 0.5 is passed in as 10.5.
                context = Methods.CreateMapRadiantZone((float)CeilingToStep(common.End.X - common.Begin.X + step, step),
                                                       (float)CeilingToStep(common.End.Y - common.Begin.Y + step, step), (float)step);

                EnableProgressNotification(context, 2);
                // Registering Cancel with the context as state lets the token interrupt native
                // work already running; the registration is disposed before the context is freed,
                // so the callback cannot run on a released context.
                subscription = token.Register(Cancel, context);

                Methods.SetReflectionLevel(context, (int)ReflectionLevel.Full);
                Methods.SetLfFunc(context, (int)LfFunc.Bullington);

                var zones = SetZones(context, snapshot.Parent, step, common, token);
                result = CalcRouters(context, zones, snapshot, weights, step, common, viewport, rayCount, token);
            }
            finally
            {
                // Disposing a default registration does nothing, so this is harmless when setup
                // failed before Register.
                subscription.Dispose();
                // Context creation can throw before the handle is assigned, and then there is
                // nothing to release.
                if (context != IntPtr.Zero)
                {
                    DisableProgressNotification(context);
                    Methods.FreeContext(context);
                }
            }
            return result;
        }

        private RaysHeatmap CalcRouters(IntPtr context, IReadOnlyDictionary<Zone, IntPtr> zones, Snapshot snapshot, double[] weights,
                                        double step, Viewport common, Viewport viewport, int rayCount, CancellationToken token)
        {
            var result = new RaysHeatmap();
            var bands = GetBandsForCalculating(snapshot, step, common);

            if (snapshot.Parent.Building != null)
            {
                // When the snapshot belongs to a building, bands on another building or more than
                // two floors away are dropped before progress is sized.
                bands = bands.Where(b => CheckRouterFloorValidityForSnapshot(snapshot, b.Key))
                             .ToDictionary(i => i.Key, i => i.Value);
            }

            ResetProgress(bands.Count);
            token.ThrowIfCancellationRequested();
            foreach (var pair in bands)
            {
                // Bands that are unchecked or have no antenna are skipped without being traced.
                if (pair.Key.IsChecked && pair.Key.Antenna != null)
                {
                    // The second zone handle is looked up by the band's third ancestor, the same
                    // kind of key as snapshot.Parent; the indexer throws if SetZones produced no
                    // entry for it.
                    var regions = CalcRouterBand(context, zones[snapshot.Parent], zones[pair.Key.Parent.Parent.Parent],
                                                 pair.Key, weights, pair.Value, step, viewport, snapshot.Parent.MapScale, rayCount);
                    result.Add(pair.Key, regions);
                    IncrementProgress();
                    token.ThrowIfCancellationRequested();
                }
            }
            return result;
        }

        public override bool CheckRouterFloorValidityForSnapshot(Snapshot snapshot, RouterBand band)
            => snapshot.Parent.Building == band.Parent.Parent.Parent.Building && Math.Abs(snapshot.Parent.Floor - band.Parent.Parent.Parent.Floor) <= 2;

        protected override bool IsRouterBandNeedCalculating(Snapshot snapshot, RouterBand band)
            => snapshot.RaysHeatmapCache == null || !snapshot.RaysHeatmapCache.ContainsKey(band);

        private List<FastHeatmapRegion> CalcRouterBand(IntPtr context, IntPtr zoneContext, 
                                                       IntPtr antennaContext, RouterBand band, double[] weights, Point center, double step, Viewport viewport, double scale, int rayCount)
        {
            var result = default(List<FastHeatmapRegion>);
            var radiantBuf = default(SingleBuf);
            try
            {
                // The source height is capped by the lower of the two ancestor heights.
                var height = Math.Min(band.Parent.Height, band.Parent.Parent.Parent.Height);
                var fq = GetFrequency(band.Type);
                SetDirectionalCharts(context, band);
                Methods.SetRadiantResolution(context, rayCount);

                // Each weight becomes an engine threshold of transmit power plus antenna gain
                // minus the weight, e.g. 20 + 3 - 70 = -47; GetGeometryForRouterBand must rebuild
                // the same value to query that zone.
                var radiant = Array.ConvertAll(weights, o => (float)(band.TransmitPower + band.Antenna.Gain - o));
                radiantBuf = new SingleBuf(radiant);
                Methods.SetRadiantZones(context, radiantBuf, radiant.Length);

                Methods.SetInvestigateThreads(context, 1);
                Methods.StartInvestigate(context, zoneContext, antennaContext, (float)center.X, (float)center.Y, (float)height, 1, (float)fq, ATTENUATION_DEFAULT);
                result = GetRegionsForRouterBand(context, band, weights, step, viewport, scale);
            }
            finally
            {
                // Clearing the map after every band, even a failed one, keeps one band's results
                // from leaking into the next trace on the shared context.
                Methods.ClearMap(context);
                // The finalizer of SingleBuf frees the unmanaged thresholds, so the buffer is kept
                // reachable until all native calls that use its pointer are done.
                GC.KeepAlive(radiantBuf);
            }
            return result;
        }

        private List<FastHeatmapRegion> GetRegionsForRouterBand(IntPtr context, RouterBand band, double[] weights,
                                                                double step, Viewport viewport, double scale)
        {
            var result = new List<FastHeatmapRegion>(weights.Length);
            // The regions keep the order and count of weights, one per weight.
            for (int ij = 0; ij < weights.Length; ij++)
            {
                var weight = weights[ij];
                var first = GetGeometryForRouterBand(context, band, weight, step, viewport, scale, false);
                var second = GetGeometryForRouterBand(context, band, weight, step, viewport, scale, true);
                // Escape polygons are subtracted from the ordinary ones, so a region is the area
                // reached at this threshold minus the holes reported for it.
                var geometry = Geometry.Combine(first, second, GeometryCombineMode.Exclude, Transform.Identity); ;
                // Freezing makes the geometry read-only, so it can be used from threads other than
                // the one that built it.
                geometry.Freeze();
                var item = new FastHeatmapRegion(geometry, weight);
                result.Add(item);
            }
            return result;
        }

        private Geometry GetGeometryForRouterBand(IntPtr context, RouterBand band, double weight, double step, Viewport viewport, double scale, bool escape)
        {
            var result = Geometry.Empty;
            var ptr = IntPtr.Zero;
            var index = 0;
            var size = 0;
            // Subtracting half a step moves each point by half a cell; with step 1, x 10.5,
            // viewport begin 2 and scale 4, the result is 4 * (10.5 - 2 - 0.5) = 32.
            var shift = new Vector(step / 2, step / 2);
            // Polygons are requested by increasing index until the engine returns a null pointer
            // or a size of zero.
            do
            {
                ptr = IntPtr.Zero;
                try
                {
                    ptr = Methods.GetRadiantZonePolygon(context, (float)(band.TransmitPower + band.Antenna.Gain - weight), escape, index++, ref size);
                    if (ptr != IntPtr.Zero && 0 < size)
                    {
                        // The size counts points, each stored as two floats, so twice that many
                        // floats are copied out of native memory.
                        var buffer = new float[2 * size];
                        Marshal.Copy(ptr, buffer, 0, 2 * size);

                        var geometry = GetPathGeometry(ArrayToPoints(buffer).Select(o => new LorlaTo.Core.Heatmaps.Shapes.Point(
                                                                                             scale * (o.Radius.X - viewport.Begin.X - shift.X),
                                                                                             scale * (o.Radius.Y - viewport.Begin.Y - shift.Y))));

                        if (!geometry.IsEmpty())
                        {
                            // Every non-empty polygon for the threshold is unioned into one
                            // geometry.
                            result = Geometry.Combine(result, geometry, GeometryCombineMode.Union, Transform.Identity);
                        }

                    }
                }
                finally
                {
                    if (ptr != IntPtr.Zero)
                    {
                        // Each returned pointer is released, including the last one that ends the
                        // loop with a zero size.
                        Methods.FreeMap(context, ptr);
                    }
                }
            }
            while (ptr != IntPtr.Zero && 0 < size);
            return result;
        }
        /// <summary>
        /// Builds one closed figure from the first point and straight segments to the rest, filled
        /// even-odd; an empty sequence throws from First, and the sequence is enumerated twice.
        /// </summary>
        public static PathGeometry GetPathGeometry(IEnumerable<Core.Heatmaps.Shapes.Point> collection) => new PathGeometry(Enumerable.Repeat(new PathFigure(
                                                                                                                           (System.Windows.Point)collection.First(),
                                                                                                                           collection.Skip(1).Select(o => new LineSegment((System.Windows.Point)o, true)),
                                                                                                                           true), 1),
                                                                                                                           FillRule.EvenOdd,
                                                                                                                           Transform.Identity);
    }

    /// <summary>
    /// Owns a copy of a float array in unmanaged memory; the memory is freed only by the finalizer,
    /// so callers keep the instance alive while native code reads it.
    /// </summary>
    internal class SingleBuf
    {
        private IntPtr m_Ptr;

        public SingleBuf(float[] arr)
        {
            if (arr == null)
                throw new ParameterException(nameof(arr), arr);

            // Four bytes are allocated per float.
            m_Ptr = Marshal.AllocHGlobal(arr.Length * 4);
            Marshal.Copy(arr, 0, m_Ptr, arr.Length);
        }
        ~SingleBuf()
        {
            if (m_Ptr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(m_Ptr);
                m_Ptr = IntPtr.Zero;
            }
        }
        /// <summary>
        /// The implicit conversion hands out the raw pointer without transferring ownership.
        /// </summary>
        public static implicit operator IntPtr(SingleBuf instance) => instance.m_Ptr;
    }

    /// <summary>
    /// Value type for a rectangle given by begin and end points, compared and hashed by both
    /// points.
    /// </summary>
    [DebuggerDisplay("{" + nameof(GetDebuggerDisplay) + "(),nq}")]
    public struct Viewport : IEquatable<Viewport>
    {
        public Viewport(Point begin, Point end)
        {
            m_Begin = begin;
            m_End = end;
        }

        private Point m_Begin;
        public Point Begin
        {
            get => m_Begin;
            set => m_Begin = value;
        }

        private Point m_End;
        public Point End
        {
            get => m_End;
            set => m_End = value;
        }

        /// <summary>
        /// Allows the tuple form var (begin, end) = viewport.
        /// </summary>
        public void Deconstruct(out Point begin, out Point end)
        {
            begin = m_Begin;
            end = m_End;
        }

        /// <inheritdoc />
        public override bool Equals(object instance)
        {
            // Values that are not Viewport, including null, are never equal.
            if (instance is Viewport)
            {
                var t = (Viewport)instance;
                return Equals(t);
            }
            return false;
        }

        /// <inheritdoc />
        public bool Equals(Viewport instance) => Equals(m_Begin, instance.m_Begin) && Equals(m_End, instance.m_End);

        /// <inheritdoc />
        public override int GetHashCode() => Hashing.Calc(m_Begin, m_End);

        /// <summary>
        /// Возвращает строковое представление текущего экземпляра.
        /// </summary>
        /// <returns>Строковое представление текущего экземпляра.</returns>
        public override string ToString() => $"{ m_Begin } :: { m_End }";

        /// <summary>
        /// Возвращает описание значимой части текущего экземпляра.
        /// </summary>
        private string GetDebuggerDisplay() => DebuggerDisplayHelper.GetDebugName(this).AndNamed(nameof(Begin), m_Begin, assert: true)
                                                                                      .AndNamed(nameof(End), m_End, assert: true);
    }
}
