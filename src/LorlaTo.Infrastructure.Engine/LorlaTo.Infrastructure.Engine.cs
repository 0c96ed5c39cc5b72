/*
 * Base for planning engines that drive the native Predictive.Interop library through opaque
 * handles. The constructor tries to load that library and the finalizer unloads it only if loading
 * worked. A subclass first takes a shared bounding box from GetViewports. It then loads walls and
 * floor slabs into a native context with SetZones and collects router band positions with
 * GetBandsForCalculating. All three walk the floors with the same cumulative alignment offset, so
 * their coordinates agree. Progress comes from a count of finished units kept by ResetProgress and
 * IncrementProgress plus the fraction the native callback reports. It is raised as ProgressChanged
 * only when the whole percentage changes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling.Scenarios;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Misc;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps.Shapes;

namespace LorlaTo.Infrastructure.Engine
{
    public abstract class PlanningEngine
    {
        protected const Int32 ATTENUATION_DEFAULT = 20;
        protected const Int32 REFLECTION_LEVEL_DEFAULT = 1;

        protected const Int32 LF_FUNC_DEFAULT = 2;
        protected const Int32 POINT_OPTIMIZE_COUNT_DEFAULT = 3;
        protected const Int32 POINT_OPTIMIZE_GAP_DEFAULT = 4;

        protected const Int32 MAX_FLOOR_DISTANCE = 2;

        public event ScenarioProgressChangedEventHandler<Object>	ProgressChanged;

        protected readonly IDebug					            m_Debug;

        /// <summary>
        /// Keeping the delegate in a field keeps it reachable for the engine's lifetime, so the
        /// pointer handed to native code in EnableProgressNotification stays valid.
        /// </summary>
        private readonly Methods.NotificationHandler	        m_NotificationHandler;
        /// <summary>
        /// Read by the finalizer so it only unloads a library this instance actually loaded.
        /// </summary>
        private readonly Boolean					            m_IsInteropLoaded;

        /// <summary>
        /// m_Done counts finished units and m_Total the expected units; m_Total starts at 1 so the
        /// callback's division works before ResetProgress is called.
        /// </summary>
        private Int32						                    m_Done;
        private Int32						                    m_Total;
        /// <summary>
        /// Null means nothing was reported yet, so the next callback always raises ProgressChanged.
        /// </summary>
        private Int32?						                    m_LastProgress;

        protected PlanningEngine(IDebug debug = null)
        {
            m_Debug                                             = debug;

            m_NotificationHandler                               = ProgressInteropCallback;
            m_Done                                              = 0;
            m_Total                                             = 1;
            m_LastProgress                                      = null;

            // A load failure is only logged; the engine is still constructed and m_IsInteropLoaded
            // stays false.
            try
            {
                InteropLoader.Load("Predictive.Interop.DLL");
                m_IsInteropLoaded                               = true;
            }
            catch (Exception exc)
            {
                m_Debug?.Log(ImportanceType.Error, exc);
                m_IsInteropLoaded                               = false;
            }
        }

        ~PlanningEngine()
        {
            if (m_IsInteropLoaded)
            {
                InteropLoader.Unload("Predictive.Interop.DLL");
            }
        }

        /// <summary>
        /// Registers the cached callback for context c; step is passed to the native side
        /// unchanged.
        /// </summary>
        protected void EnableProgressNotification(IntPtr c, Int32 step = 1)
        {
            Methods.SetNotification(c, m_NotificationHandler, step);
        }

        /// <summary>
        /// A null handler with a zero step detaches the callback from context c.
        /// </summary>
        protected void DisableProgressNotification(IntPtr c)
        {
            Methods.SetNotification(c, null, 0);
        }

        /// <summary>
        /// Takes Object so it fits callback signatures that carry state; anything that is not a
        /// non-zero IntPtr is ignored.
        /// </summary>
        protected void Cancel(Object state)
        {
            if (state is IntPtr)
            {
                var investigation = (IntPtr)state;
                if (investigation != IntPtr.Zero)
                {
                    Methods.CancelInvestigate(investigation);
                }
            }
        }

        /// <summary>
        /// Without a building, both viewports are the zone's whole map from the origin. With a
        /// building, common grows to the union of all floor rectangles, each placed at the running
        /// sum of AlignOffset values, and viewport is this zone's rectangle relative to
        /// common.Begin.
        /// </summary>
        protected void GetViewports(ZoneBase zone, out Viewport common, out Viewport viewport)
        {
            common = new Viewport();
            viewport = new Viewport();

            if (zone.Building == null)
            {
                common.Begin = new Point();
                common.End = new Point(zone.MapWidth, zone.MapHeight);

                viewport = common;
                return;
            }

            var floorOffset = new Vector();
            var zoneOffset = new Vector();

            foreach (ZoneBase floor in zone.Building.Floors)
            {
                // Floor 1 is the reference and is accepted unaligned; any other unaligned floor
                // aborts with an exception.
                if (floor.IsAligned || floor.Floor == 1)
                {
                    floorOffset += floor.AlignOffset.Radius;
                    common.Begin = new Point(Math.Min(floorOffset.X, common.Begin.X), Math.Min(floorOffset.Y, common.Begin.Y));
                    common.End = new Point(Math.Max(floorOffset.X + floor.MapWidth, common.End.X), Math.Max(floorOffset.Y + floor.MapHeight, common.End.Y));

                    // Example: common covers (0,0)-(100,50) after floor 1, and this floor has
                    // AlignOffset (-10,5) and size 80x80. Common then becomes (-10,0)-(100,85) and
                    // zoneOffset is (-10,5), so viewport is (0,5)-(80,85).
                    if (floor == zone)
                    {
                        zoneOffset = floorOffset;
                    }
                }
                else
                {
                    throw new RuntimeException("Building isn't aligned.");
                }
            }

            viewport.Begin = new Point(zoneOffset.X - common.Begin.X, zoneOffset.Y - common.Begin.Y);
            viewport.End = new Point(viewport.Begin.X + zone.MapWidth, viewport.Begin.Y + zone.MapHeight);
        }

        /// <summary>
        /// Example: FloorToStep(7.3, 2) gives 2*Floor(3.65) = 6; a zero step yields NaN.
        /// </summary>
        protected Double FloorToStep(Double length, Double step)
        {
            return step * Math.Floor(length / step);
        }

        /// <summary>
        /// Example: CeilingToStep(7.3, 2) gives 2*Ceiling(3.65) = 8.
        /// </summary>
        protected Double CeilingToStep(Double length, Double step)
        {
            return step * Math.Ceiling(length / step);
        }

        /// <summary>
        /// Returns each floor mapped to the native level handle made for its walls. Offsets are the
        /// cumulative alignment shifted by -common.Begin, matching GetViewports, so every floor
        /// lands inside the common box.
        /// </summary>
        protected Dictionary<Zone, IntPtr> SetZones(IntPtr c, Zone zone, Double step, Viewport common, CancellationToken token)
        {
            var zoneContexts = new Dictionary<Zone, IntPtr>();
            var ptr = IntPtr.Zero;

            if (zone.Building != null)
            {
                var offset = new Vector();
                foreach (Zone floor in zone.Building.Floors)
                {
                    if (floor.IsAligned || floor.Floor == 1)
                    {
                        offset += floor.AlignOffset.Radius;
                        var margin = offset - common.Begin.Radius;
                        // Floors above the first get their slab level added before their wall
                        // level, so native levels alternate slab, floor.
                        if (floor.Floor != 1)
                        {
                            SetOverlap(c, floor, margin);
                        }
                        ptr = SetZone(c, floor, step, margin, token);
                        // Dictionary.Add throws if the same floor appears twice in Floors.
                        zoneContexts.Add(floor, ptr);
                    }
                    else
                    {
                        throw new RuntimeException("Building isn't aligned.");
                    }
                }
            }
            else
            {
                ptr = SetZone(c, zone, step, new Vector(), token);
                zoneContexts.Add(zone, ptr);
            }

            return zoneContexts;
        }

        /// <summary>
        /// Wall endpoints are shifted by half a grid step, to the cell centre, and then by the
        /// floor offset.
        /// </summary>
        private IntPtr SetZone(IntPtr c, Zone zone, Double step, Vector offset, CancellationToken token)
        {
            var level = Methods.AddFloor(c, (Single)zone.Height);
            var inc = new Vector(step / 2, step / 2);
            foreach (var wall in zone.Walls)
            {
                // A wall with no material, or with negative absorption or reflection, is skipped:
                // the lifted comparison with null is false.
                if (wall.Material?.Absorption >= 0 && wall.Material.Reflection >= 0)
                {
                    var bx = wall.Begin + inc + offset;
                    var ex = wall.End + inc + offset;
                    // Wall types 2 and 3 use the fixed DEFAULT_THICKNESS_OF_WINDOW_OR_DOOR instead
                    // of their own width.
                    var wf = wall.Type == 2 || wall.Type == 3 ? Wall.DEFAULT_THICKNESS_OF_WINDOW_OR_DOOR : wall.Width;

                    Methods.AddWall(c, level, (Single)bx.X, (Single)bx.Y, (Single)ex.X, (Single)ex.Y,
                        wf, wf, (Single)wall.Bend, (Single)wall.Material.Absorption, (Single)wall.Material.Reflection);
                }

                // Cancellation is checked after every wall and can leave the native context partly
                // filled.
                token.ThrowIfCancellationRequested();
            }

            return level;
        }

        /// <summary>
        /// Returns IntPtr.Zero, adding nothing, when overlap thickness is zero or negative. Unlike
        /// walls, the slab is not shifted by half a step.
        /// </summary>
        private IntPtr SetOverlap(IntPtr c, Zone zone, Vector offset)
        {
            IntPtr level;
            if (zone.Overlap.Thickness > 0)
            {
                level = Methods.AddFloor(c, (Single)zone.Overlap.Thickness);

                var points = new[]
                {
                    new Point(0, 0), 
                    new Point(zone.MapWidth, 0),
                    new Point(zone.MapWidth, zone.MapHeight),
                    new Point(0, zone.MapHeight),
                };

                // The slab is the floor's full map rectangle, shifted by the floor offset.
                Single[] buf = PointsToArray(points.Select(o => o + offset).ToArray());
                var slab = new SingleBuf(buf);
                Methods.AddWallPolygon(c, level, slab, buf.Length, (Single)zone.Overlap.Material.Absorption, (Single)zone.Overlap.Material.Reflection);
                // KeepAlive keeps the managed buffer reachable until the native call has returned.
                GC.KeepAlive(slab);

                foreach (var cutting in zone.Overlap.Cuttings)
                {
                    buf = PointsToArray(cutting.Points.Select(o => o + offset).ToArray());
                    var opening = new SingleBuf(buf);
                    // Cuttings go onto the same level with zero absorption and reflection.
                    Methods.AddWallPolygon(c, level, opening, buf.Length, 0, 0);
                    GC.KeepAlive(opening);
                }
            }
            else
            {
                level = IntPtr.Zero;
            }

            return level;
        }

        protected void SetDirectionalCharts(IntPtr c, RouterBand band)
        {
            // Radians become whole degrees, truncated toward zero, less 90. For example 0 gives
            // -90, wrapped to 270, and π/2 gives 0. Only one 360 is added, so results below -360
            // stay negative.
            var horizontal = (Int32)(180 * band.HorizontalAngle / Math.PI - 90);
            if (horizontal < 0)
            {
                horizontal += 360;
            }
            var buf = Array.ConvertAll(band.Antenna.Horizontal, o => (Single)o);
            var horizontalChart = new SingleBuf(buf);
            Methods.SetDirectionalChart(c, true, horizontal, horizontalChart, buf.Length);
            GC.KeepAlive(horizontalChart);

            // Same conversion without the 90-degree shift, for example -π/4 gives -45 and then
            // 315.
            var vertical = (Int32)(180 * band.VerticalAngle / Math.PI);
            if (vertical < 0)
            {
                vertical += 360;
            }
            buf = Array.ConvertAll(band.Antenna.Vertical, o => (Single)o);
            var verticalChart = new SingleBuf(buf);
            Methods.SetDirectionalChart(c, false, vertical, verticalChart, buf.Length);
            GC.KeepAlive(verticalChart);
        }

        /// <summary>
        /// Maps each band to compute to its router position plus temporary offset, half a step, and
        /// the floor's offset inside common. With a building, routers come from every floor's
        /// current snapshot, not only the given snapshot.
        /// </summary>
        protected Dictionary<RouterBand, Point> GetBandsForCalculating(Snapshot snapshot, Double step, Viewport common)
        {
            var offset = new Vector(step / 2, step / 2);
            var bands = new Dictionary<RouterBand, Point>();
            var floorOffset = new Vector();

            if (snapshot.Parent.Building != null)
            {
                foreach (Zone zone in snapshot.Parent.Building.Floors)
                {
                    if (zone.IsAligned || zone.Floor == 1)
                    {
                        floorOffset += zone.AlignOffset.Radius;
                        var begin = floorOffset - common.Begin.Radius;
                        // Floors without a current snapshot contribute no bands.
                        if (zone.SnapshotCurrent != null)
                        {
                            foreach (var router in zone.SnapshotCurrent.Routers)
                            {
                                // Routers with Model zero or below are ignored; bands must also be
                                // checked and accepted by the subclass predicate.
                                if (router.Model > 0)
                                {
                                    foreach (var band in router.Bands)
                                    {
                                        if (band.IsChecked && IsRouterBandNeedCalculating(snapshot, band))
                                        {
                                            bands.Add(band, router.Position + router.TemporaryPositionOffset + offset + begin);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new RuntimeException("Building isn't aligned.");
                    }
                }
            }
            else
            {
                foreach (var router in snapshot.Routers)
                {
                    if (router.Model > 0)
                    {
                        foreach (var band in router.Bands)
                        {
                            if (band.IsChecked && IsRouterBandNeedCalculating(snapshot, band))
                            {
                                bands.Add(band, router.Position + router.TemporaryPositionOffset + offset);
                            }
                        }
                    }
                }
            }

            return bands;
        }

        protected Int32 GetFrequency(BandType band)
        {
            switch (band)
            {
                case BandType.Band24:
                    return 2400;
                case BandType.Band5:
                    return 5000;
                case BandType.Band6:
                    return 6000;
                // Any other band value throws rather than falling back to a default frequency.
                default: throw new ParameterException("band", band);
            }
        }

        /// <summary>
        /// Flattens points to interleaved X,Y singles, so [(1,2),(3,4)] becomes [1,2,3,4].
        /// </summary>
        protected Single[] PointsToArray(Point[] points)
        {
            var arr = new Single[points.Length * 2];
            for (var i = 0; i < points.Length; i++)
            {
                arr[i * 2] = (Single)points[i].X;
                arr[i * 2 + 1] = (Single)points[i].Y;
            }
            return arr;
        }

        protected Point[] ArrayToPoints(Single[] arr)
        {
            // Integer division drops a trailing unpaired value in an odd-length array.
            var points = new Point[arr.Length / 2];
            for (var i = 0; i < points.Length; i++)
            {
                points[i] = new Point(arr[i * 2], arr[i * 2 + 1]);
            }
            return points;
        }

        /// <summary>
        /// Call before a run with the number of units; also clears m_LastProgress so the first
        /// report fires.
        /// </summary>
        protected void ResetProgress(Int32 total)
        {
            m_Total = total;
            m_Done = 0;
            m_LastProgress = null;
        }

        protected void IncrementProgress()
        {
            m_Done                                              ++;
            // Clearing the last value makes the next callback raise an event even when the
            // percentage is unchanged.
            m_LastProgress                                      = null;
        }

        private void ProgressInteropCallback(Int32 all, Int32 current, IntPtr b)
        {
            // Example: m_Total 4, m_Done 1, current 50 of all 100 gives 100*1.5/4 = 37.5,
            // truncated to 37; the result is capped at 100.
            var progress                                        = (Int32)Math.Min(100.0 * (m_Done + (Double)current / all) / m_Total, 100);
            if (progress != m_LastProgress)
            {
                m_LastProgress                                  = progress;

                // The event always reports a total of 100, so progress is a percentage.
                var args                                        = new ScenarioProgressChangedEventArgs<object>(100, progress);
                OnProgressChanged(args);
            }
        }

        private void OnProgressChanged(ScenarioProgressChangedEventArgs<Object> args)
        {
            ProgressChanged?.Invoke(this, args);
        }

        protected abstract Boolean IsRouterBandNeedCalculating(Snapshot snapshot, RouterBand band);

        public abstract bool CheckRouterFloorValidityForSnapshot(Snapshot snapshot, RouterBand band);
    }
}
