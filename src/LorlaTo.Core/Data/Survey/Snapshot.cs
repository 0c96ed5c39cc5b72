using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.Modeling.Restoration;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps;
using static LorlaTo.Core.Heatmaps.HeatmapEngine;
using LorlaTo.Core.Heatmaps.Models;
using LorlaTo.Core.Heatmaps.Shapes;
using LorlaTo.Core.Scan;

namespace LorlaTo.Core.Data.Survey
{
    /// <summary>
    /// Represents data related to one measurement performed at particular place within a radio map.
    /// </summary>
    public class Snapshot : SnapshotBase, IDisposable
    {
        /// <summary>
        /// Indicates that current instance was disposed.
        /// </summary>
        private Boolean m_IsDisposed;

        /// <summary>
        /// Access point descriptions read only dictionary.
        /// </summary>
        private ReadOnlyDictionary<Mac, AccessPointDescription> m_AccessPointDescriptions;

        /// <summary>
        /// List of ssid's hidden on surface.
        /// </summary>
        private readonly List<String> m_HiddenSsids;

        /// <summary>
        /// Target scan by active interface.
        /// </summary>
        private ActiveScanTarget m_ActiveScanTargetCurrent;

        /// <summary>
        /// List of snapshot data points.
        /// </summary>
        private readonly NotifyingList<DataPoint> m_DataPoints;

        /// <summary>
        /// Snapshot routes count.
        /// </summary>
        private Int32 m_RouteCount;

        /// <summary>
        /// Surface description for heat map plotting.
        /// </summary>
        private RectangularSurface m_RectangularSurface;

        /// <summary>
        /// Identifies whether heat map calculation is possible.
        /// True - calculation is possible, other wise False.
        /// </summary>
        private Boolean m_IsCalculable;

        /// <summary>
        /// Per-BSSID index lookup, rebuilt whenever Weights change.
        /// </summary>
        private Dictionary<Mac, Int32> m_BssidIndex;

        /// <summary>
        /// Cached mesh view of the calculated surface, rebuilt when surface is calculated.
        /// </summary>
        private SurfaceMeshCache m_SurfaceMeshCache;

        /// <summary>
        /// Synchronization object for the lazily created mesh cache.
        /// </summary>
        private readonly Object m_SurfaceMeshSyncRoot;

        /// <summary>
        /// Convex envelope collection.
        /// </summary>
        private ReadOnlyCollection<ReadOnlyCollection<Point>> m_ConvexEnvelopes;

        /// <summary>
        /// Timestamp of first measurement.
        /// </summary>
        private DateTime m_BeginTime;

        /// <summary>
        /// Timestamp of last measurement.
        /// </summary>
        private DateTime m_EndTime;

        /// <summary>
        /// Duration of survey.
        /// </summary>
        private TimeSpan m_Duration;

        /// <summary>
        /// History which is used by all actions edit.
        /// </summary>
        private readonly UndoRedoHistory m_History;

        /// <summary>
        /// List of custom access point positions.
        /// </summary>
        private readonly NotifyingDictionary<Mac, Point> m_CustomPositions;

        /// <summary>
        /// List of access point bssids which are checked on heat maps current snapshot.
        /// </summary>
        private readonly NotifyingList<Mac> m_CheckedBssids;

        /// <summary>
        /// Current chosen access point bssid.
        /// </summary>
        private Mac? m_AccessPointBssidCurrent;

        /// <summary>
        /// Indicates that all snapshot parameters are calculated and ready to be used.
        /// </summary>
        private Boolean m_IsReady;

        /// <summary>
        /// Indicates that data points have been updated without recalculating visualizations.
        /// </summary>
        private Boolean m_HasPendingVisualizationCalculation;

        /// <summary>
        /// Flag indicating point count deferred from file (not yet loaded).
        /// </summary>
        private Boolean m_IsDataPointCountDeferred;

        /// <summary>
        /// Deferred data point count value.
        /// </summary>
        private Int32 m_DeferredDataPointCount;

        /// <summary>
        /// Occurs when data points have been updated and visualizations have been recalculated.
        /// </summary>
        public event EventHandler DataPointsUpdated;

        /// <summary>
        /// Parent zone.
        /// </summary>
        public new Zone Parent
        {
            get
            {
                return base.Parent as Zone;
            }
        }

        /// <summary>
        /// Access point descriptions read only dictionary.
        /// </summary>
        public ReadOnlyDictionary<Mac, AccessPointDescription> AccessPointDescriptions
        {
            get
            {
                return m_AccessPointDescriptions;
            }
        }

        /// <summary>
        /// List of ssid's hidden on surface.
        /// </summary>
        public IList<String> HiddenSsids
        {
            get
            {
                return m_HiddenSsids;
            }
        }

        /// <summary>
        /// Target scan by active interface.
        /// </summary>
        public ActiveScanTarget ActiveScanTargetCurrent
        {
            get
            {
                return m_ActiveScanTargetCurrent;
            }

            set
            {
                if (!ReferenceEquals(m_ActiveScanTargetCurrent, value))
                {
                    m_ActiveScanTargetCurrent = value;
                    RaisePropertyChangedEvent("ActiveScanTargetCurrent");
                    MarkAsChanged(DateTime.UtcNow);
                }
            }
        }

        /// <summary>
        /// List of snapshot data points.
        /// </summary>
        public NotifyingList<DataPoint> DataPoints
        {
            get
            {
                return m_DataPoints;
            }
        }

        /// <summary>
        /// Number of data points.
        /// Returns deferred count when data points have not been loaded yet.
        /// </summary>
        public Int32 DataPointCount
        {
            get
            {
                return m_IsDataPointCountDeferred ? m_DeferredDataPointCount : m_DataPoints.Count;
            }
        }

        /// <summary>
        /// Sets the data point count for deferred loading.
        /// </summary>
        /// <param name="count">The deferred count.</param>
        public void SetDeferredDataPointCount(Int32 count)
        {
            // This marks the snapshot as ready with empty descriptions, so the user interface can
            // show the count without loading any points.
            m_IsDataPointCountDeferred = true;
            m_DeferredDataPointCount = count;
            m_AccessPointDescriptions = new ReadOnlyDictionary<Mac, AccessPointDescription>(
                new Dictionary<Mac, AccessPointDescription>()
            );
            m_IsReady = true;
            RaisePropertyChangedEvent("DataPointCount");
        }

        /// <summary>
        /// Identifies whether heat map calculation is possible.
        /// True - calculation is possible, other wise False.
        /// </summary>
        public Boolean IsCalculable
        {
            get
            {
                return m_IsCalculable;
            }

            private set
            {
                if (m_IsCalculable != value)
                {
                    m_IsCalculable = value;
                    RaisePropertyChangedEvent("IsCalculable");
                }
            }
        }

        /// <summary>
        /// Timestamp of first measurement.
        /// </summary>
        public DateTime BeginTime
        {
            get
            {
                return m_BeginTime;
            }
        }

        /// <summary>
        /// Timestamp of last measurement.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                return m_EndTime;
            }
        }

        /// <summary>
        /// Duration of survey.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                return m_Duration;
            }
        }

        /// <summary>
        /// History which is used by all actions edit.
        /// </summary>
        public UndoRedoHistory History
        {
            get
            {
                return m_History;
            }
        }

        /// <summary>
        /// List of custom access point positions.
        /// </summary>
        public NotifyingDictionary<Mac, Point> CustomPositions
        {
            get
            {
                return m_CustomPositions;
            }
        }

        /// <summary>
        /// List of access point bssids which are checked on heat maps current snapshot.
        /// </summary>
        public NotifyingList<Mac> CheckedBssids
        {
            get
            {
                return m_CheckedBssids;
            }
        }

        /// <summary>
        /// Current chosen access point description.
        /// </summary>
        public AccessPointDescription AccessPointDescriptionCurrent
        {
            get
            {
                AccessPointDescription result;
                return (m_AccessPointBssidCurrent == null || m_AccessPointDescriptions == null || !m_AccessPointDescriptions.TryGetValue(m_AccessPointBssidCurrent.Value, out result)) ? null : result;
            }

            set
            {
                // An access point that is not in the descriptions clears the selection instead of
                // storing an unknown BSSID.
                Mac? bssid = value == null || !m_AccessPointDescriptions.ContainsKey(value.Bssid) ? default(Mac) : value.Bssid;
                if (m_AccessPointBssidCurrent != bssid)
                {
                    m_AccessPointBssidCurrent = bssid;
                    RaisePropertyChangedEvent("AccessPointDescriptionCurrent");
                }
            }
        }

        /// <summary>
        /// Convex envelope collection
        /// </summary>
        public ReadOnlyCollection<ReadOnlyCollection<Point>> ConvexEnvelopes
        {
            get
            {
                return m_ConvexEnvelopes;
            }
        }

        /// <summary>
        /// Indicates that all snapshot parameters are calculated and ready to be used (heat maps can be plotted for an example).
        /// </summary>
        public Boolean IsReady
        {
            get
            {
                return m_IsReady;
            }
        }

        /// <summary>
        /// Indicates that data points have been updated without recalculating visualizations.
        /// </summary>
        public Boolean HasPendingVisualizationCalculation
        {
            get
            {
                return m_HasPendingVisualizationCalculation;
            }
        }

        /// <summary>
        /// Initialize new instance of Snapshot class.
        /// </summary>
        /// <param name="parent">Parent zone.</param>
        /// <param name="name">Name.</param>
        public Snapshot(Zone parent, String name) : base(parent, name)
        {
            var curTime = DateTime.UtcNow;
            m_IsDisposed = false;
            m_AccessPointDescriptions = null;
            m_HiddenSsids = new List<String>();
            m_ActiveScanTargetCurrent = ActiveScanTarget.Disabled;
            m_DataPoints = new NotifyingList<DataPoint>();
            m_RouteCount = 1;
            m_RectangularSurface = null;
            m_IsCalculable = false;
            m_BssidIndex = null;
            m_ConvexEnvelopes = null;
            m_BeginTime = curTime;
            m_EndTime = m_BeginTime;
            m_Duration = m_EndTime - m_BeginTime;
            m_History = new UndoRedoHistory(100);
            m_CustomPositions = new NotifyingDictionary<Mac, Point>();
            m_CheckedBssids  =new NotifyingList<Mac>();
            m_AccessPointBssidCurrent = null;
            m_IsReady = false;
            m_HasPendingVisualizationCalculation = false;
            m_IsDataPointCountDeferred = false;
            m_DeferredDataPointCount = 0;
            m_SurfaceMeshSyncRoot = new Object();

            m_DataPoints.Changed += DataPoints_Changed;
            m_CustomPositions.Changed += CustomPositions_Changed;
            m_CheckedBssids.Changed += CheckedBssids_Changed;
        }

        /// <summary>
        /// Initialize new instance of Snapshot class.
        /// </summary>
        /// <param name="parent">Parent zone.</param>
        /// <param name="prototype">Like this snapshot.</param>
        /// <param name="ending">Ending have to be added to parent prototypes name (use it if need unique file name).</param>
        public Snapshot(Zone parent, Snapshot prototype, String ending = null) : base(parent, prototype, ending)
        {
            m_IsDisposed = false;
            m_AccessPointDescriptions = null;
            m_HiddenSsids = new List<String>(prototype.m_HiddenSsids);
            m_ActiveScanTargetCurrent = prototype.m_ActiveScanTargetCurrent;
            m_DataPoints = new NotifyingList<DataPoint>();
            m_RouteCount = 1;
            m_RectangularSurface = null;
            m_IsCalculable = false;
            m_BssidIndex = null;
            m_ConvexEnvelopes = null;
            m_BeginTime = prototype.m_BeginTime;
            m_EndTime = prototype.m_EndTime;
            m_Duration = prototype.m_Duration;
            m_History = new UndoRedoHistory(100);
            m_CustomPositions = new NotifyingDictionary<Mac, Point>();
            m_CheckedBssids = new NotifyingList<Mac>();
            m_AccessPointBssidCurrent = prototype.m_AccessPointBssidCurrent;
            m_IsReady = false;
            m_HasPendingVisualizationCalculation = false;
            m_IsDataPointCountDeferred = prototype.m_IsDataPointCountDeferred;
            m_DeferredDataPointCount = prototype.m_DeferredDataPointCount;
            m_SurfaceMeshSyncRoot = new Object();

            DataPoint clone;
            foreach (var point in prototype.m_DataPoints)
            {
                // Points are cloned with this snapshot as their parent. Custom positions and
                // checked BSSIDs are added before the handlers are attached, so nothing
                // recalculates during the copy.
                clone = new DataPoint(this, point);
                m_DataPoints.Add(clone);
            }

            // Descriptions are left null until an update runs.
            SyncRouteCountFromDataPoints();

            foreach (var pair in prototype.m_CustomPositions)
            {
                m_CustomPositions.Add(pair.Key, pair.Value);
            }

            foreach (var bssid in prototype.m_CheckedBssids)
            {
                m_CheckedBssids.Add(bssid);
            }

            m_DataPoints.Changed += DataPoints_Changed;
            m_CustomPositions.Changed += CustomPositions_Changed;
            m_CheckedBssids.Changed += CheckedBssids_Changed;
        }


        /// <summary>
        /// Initialize new instance of Snapshot class.
        /// </summary>
        /// <param name="parent">Parent zone.</param>
        /// <param name="name">Name.</param>
        /// <param name="prototypes">Some other heat maps to take settings from.</param>
        public Snapshot(Zone parent, String name, Snapshot[] prototypes) : base(parent, name)
        {
            if (prototypes == null)
            {
                throw new ParameterException("prototypes", prototypes);
            }

            foreach (var prototype in prototypes)
            {
                if (prototype == null)
                {
                    throw new ParameterException("prototypes", prototypes);
                }
            }

            var curTime = DateTime.UtcNow;
            var routeCount = 0;
            foreach (var prototype in prototypes)
            {
                // Each prototype adds its highest route plus one. An empty prototype adds its
                // stored route count instead.
                routeCount += GetRouteCountFromDataPoints(prototype.m_DataPoints, prototype.m_RouteCount);
            }

            m_IsDisposed = false;
            m_AccessPointDescriptions = null;
            m_HiddenSsids = new List<String>();
            m_ActiveScanTargetCurrent = ActiveScanTarget.Disabled;
            m_DataPoints = new NotifyingList<DataPoint>();
            m_RouteCount = routeCount;
            m_RectangularSurface = null;
            m_IsCalculable = false;
            m_BssidIndex = null;
            m_ConvexEnvelopes = null;
            m_BeginTime = curTime;
            m_EndTime = m_BeginTime;
            m_Duration = m_EndTime - m_BeginTime;
            m_History = new UndoRedoHistory(100);
            m_CustomPositions = new NotifyingDictionary<Mac, Point>();
            m_CheckedBssids = new NotifyingList<Mac>();
            m_AccessPointBssidCurrent = null;
            m_IsReady = false;
            m_HasPendingVisualizationCalculation = false;
            m_SurfaceMeshSyncRoot = new Object();

            var index = 0;
            foreach (var prototype in prototypes)
            {
                // This count must match the one summed into m_RouteCount above, so that the
                // offsets stay within the total.
                var currentRouteCount = GetRouteCountFromDataPoints(prototype.m_DataPoints, prototype.m_RouteCount);
                foreach (var hiddenSsid in prototype.m_HiddenSsids)
                {
                    if (!m_HiddenSsids.Contains(hiddenSsid))
                    {
                        m_HiddenSsids.Add(hiddenSsid);
                    }
                }

                DataPoint clone;
                foreach (var point in prototype.m_DataPoints)
                {
                    // Route numbers are offset by the routes of earlier prototypes. With
                    // prototypes holding 2 and 3 routes, route 0 of the second becomes route 2,
                    // and the merged snapshot holds 5 routes.
                    var route = index + point.Route;
                    clone = new DataPoint(this, route, point.Position, point.Time, point.ScanResult);
                    // Identical positions are not allowed, so a merged point that lands on an
                    // existing one is nudged by 0.01 on both axes until it is free. For example, a
                    // clash at (5, 5) is retried at (5.01, 5.01), then (5.02, 5.02).
                    while (!IsDataPointValid(clone))
                    {
                        clone = new DataPoint(this, route, new Point(clone.Position.X + 0.01, clone.Position.Y + 0.01), clone.Time, clone.ScanResult);
                    }
                    m_DataPoints.Add(clone);
                }

                foreach (var pair in prototype.m_CustomPositions)
                {
                    if (!m_CustomPositions.ContainsKey(pair.Key))
                    {
                        m_CustomPositions.Add(pair.Key, pair.Value);
                    }
                }

                foreach (var bssid in prototype.m_CheckedBssids)
                {
                    if (!m_CheckedBssids.Contains(bssid))
                    {
                        m_CheckedBssids.Add(bssid);
                    }
                }

                index += currentRouteCount;
            }

            m_DataPoints.Changed += DataPoints_Changed;
            m_CustomPositions.Changed += CustomPositions_Changed;
            m_CheckedBssids.Changed += CheckedBssids_Changed;
        }

        /// <summary>
        /// Releases all occupied resources.
        /// </summary>
        public override void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_DataPoints.Changed -= DataPoints_Changed;

                // Points are disposed from last to first after the handler is detached, so
                // removing them does not trigger recalculation.
                for (var i = m_DataPoints.Count - 1; 0 <= i; i--)
                {
                    m_DataPoints[i].Dispose();
                    m_DataPoints.RemoveAt(i);
                }

                m_History.Dispose();

                m_IsDisposed = true;
            }

            // The base class is disposed on every call, even a repeated one.
            base.Dispose();
        }

        /// <summary>
        /// Checks whether point is net equal to any other data point.
        /// </summary>
        /// <param name="point">Data point to check.</param>
        /// <returns>True if point is valid, otherwise False.</returns>
        public Boolean IsDataPointValid(DataPoint point)
        {
            Boolean result;

            if (point != null)
            {
                result = true;

                foreach (var dataPoint in m_DataPoints)
                {
                    if (dataPoint.Position == point.Position)
                    {
                        result = false;
                        break;
                    }
                }
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Disables unstable data point change processing for the duration of modification.
        /// </summary>
        public void BeginDataPointTransaction()
        {
            // While detached, adding or removing points triggers no recalculation. The caller must
            // end the transaction so that derived data catches up.
            m_DataPoints.Changed -= DataPoints_Changed;
        }

        /// <summary>
        /// Re-enables unstable data point change processing after modification ends.
        /// </summary>
        public void EndDataPointTransaction()
        {
            EndDataPointTransaction(CancellationToken.None);
        }

        /// <summary>
        /// Re-enables unstable data point change processing and recalculates snapshot properties.
        /// </summary>
        /// <param name="token">Cancellation token.</param>
        /// <param name="progress">Progress callback.</param>
        /// <param name="calculateVisualizations">True to recalculate visualizations.</param>
        public void EndDataPointTransaction(CancellationToken token, IProgress<Double> progress = null, Boolean? calculateVisualizations = null)
        {
            // When no value is given, visualizations are skipped only while the grandparent
            // reports deferred scan data. A missing parent is treated as not deferred.
            var shouldCalculateVisualizations = calculateVisualizations ?? Parent?.Parent?.HasDeferredScanData != true;
            // The handler is attached again before the recalculation, which pairs this call with
            // BeginDataPointTransaction. Calling this twice without a matching Begin subscribes
            // the handler twice.
            m_DataPoints.Changed += DataPoints_Changed;
            UpdateDataPointProperties(shouldCalculateVisualizations, token, progress, shouldCalculateVisualizations, true);
        }

        /// <summary>
        /// Recalculates snapshot properties after unstable data point changes.
        /// </summary>
        public void UpdateDataPointProperties()
        {
            UpdateDataPointProperties(true, CancellationToken.None, null, true, true);
        }

        /// <summary>
        /// Recalculates snapshot properties after unstable data point changes.
        /// </summary>
        /// <param name="calculateVisualizations">True to recalculate visualizations.</param>
        public void UpdateDataPointProperties(Boolean calculateVisualizations)
        {
            UpdateDataPointProperties(calculateVisualizations, CancellationToken.None, null, true, true);
        }

        /// <summary>
        /// Recalculates snapshot properties after unstable data point changes.
        /// </summary>
        /// <param name="calculateVisualizations">True to recalculate visualizations.</param>
        /// <param name="token">Cancellation token.</param>
        /// <param name="progress">Progress callback.</param>
        public void UpdateDataPointProperties(Boolean calculateVisualizations, CancellationToken token, IProgress<Double> progress = null, Boolean markProjectChanged = true, Boolean raiseUpdatedEvent = true)
        {
            // Cancellation is checked at each stage. A cancel part way through can leave some
            // derived fields updated and others stale.
            token.ThrowIfCancellationRequested();
            SyncRouteCountFromDataPoints();
            m_IsDataPointCountDeferred = false;
            RaisePropertyChangedEvent("DataPointCount");
            UpdateTimeProperties();

            // Descriptions are rebuilt from scratch on every update, so earlier MaxValues and
            // positions are dropped and filled again below.
            m_AccessPointDescriptions = CreateRawAccessPointDescriptionsFor(m_DataPoints, token);

            if (calculateVisualizations)
            {
                ReportProgress(progress, 10.0);
                token.ThrowIfCancellationRequested();
                UpdateConvexEnvelopes(token);

                // Weights are keyed by data point position, which relies on positions being
                // unique. Dictionary.Add throws on a duplicate.
                Weights = CreateWeightDescriptionsFor(m_DataPoints, m_AccessPointDescriptions.Values, token, progress, 10.0, 35.0);
                ReportProgress(progress, 35.0);
                token.ThrowIfCancellationRequested();

                var bssids = new List<Mac>(m_AccessPointDescriptions.Count);
                foreach (var item in m_AccessPointDescriptions.Values)
                {
                    bssids.Add(item.Bssid);
                }

                // The radius in map units is the data point radius multiplied by the map scale.
                // For example, a radius of 2 at a scale of 10 gives 20.
                IsCalculable = HeatmapEngine.TryRecalculate(
                    new ReadOnlyCollection<Mac>(bssids),
                    Weights,
                    Parent.DataPointRadius * Parent.MapScale,
                    out m_RectangularSurface
                );

                // This must run after TryRecalculate, because the index is built from the new
                // surface's BSSID order and the cached mesh is dropped here.
                RebuildBssidIndex();
                ReportProgress(progress, 50.0);
                token.ThrowIfCancellationRequested();

                // Interference is written into the surface weights when a surface exists,
                // otherwise into the raw weights.
                RecalculateInterferenceValues(m_IsCalculable ? m_RectangularSurface.Weights.Values : Weights.Values, m_AccessPointDescriptions.Values, token, progress, 50.0, 80.0);
                ReportProgress(progress, 80.0);
                token.ThrowIfCancellationRequested();

                // Max values and best points are taken from the raw point weights, not from the
                // interpolated surface.
                RecalculateMaxWeightBundlesAndAutoPositionsFor(m_AccessPointDescriptions.Values, Weights, m_CustomPositions, token, progress, 80.0, 95.0);
                ReportProgress(progress, 95.0);
                RemoveUnactualCheckedBssids();
                m_HasPendingVisualizationCalculation = false;
                m_IsReady = true;
                if (raiseUpdatedEvent)
                {
                    RaiseDataPointsUpdatedEvent();
                }
                if (markProjectChanged)
                {
                    MarkAsChanged(DateTime.UtcNow);
                }
            }
            else
            {
                // No surface is built on this path. Max values come straight from the scans, and
                // interference is left out.
                RecalculateMaxScanValuesAndAutoPositionsFor(m_AccessPointDescriptions, m_DataPoints, m_CustomPositions, token);
                RemoveUnactualCheckedBssids();
                // Visualizations are marked pending only when there are points to draw. An empty
                // snapshot has nothing pending.
                m_HasPendingVisualizationCalculation = 0 < m_DataPoints.Count;
                m_IsReady = true;
                if (raiseUpdatedEvent)
                {
                    RaiseDataPointsUpdatedEvent();
                }
            }
        }

        public void NotifyDataPointsUpdated()
        {
            RaiseDataPointsUpdatedEvent();
        }

        /// <summary>
        /// An empty snapshot keeps one route.
        /// </summary>
        private void SyncRouteCountFromDataPoints()
        {
            m_RouteCount = GetRouteCountFromDataPoints(m_DataPoints, 1);
        }

        /// <summary>
        /// Refills convex envelope container.
        /// </summary>
        private void UpdateConvexEnvelopes(CancellationToken token)
        {
            var convexEnvelopes = new List<ReadOnlyCollection<Point>>();

            var routeIndex = 0;
            while (routeIndex < m_RouteCount)
            {
                token.ThrowIfCancellationRequested();
                // Route indexes run from 0 to m_RouteCount - 1. A route with no points still gets
                // an envelope, built from an empty sequence.
                var convexEnvelopePoints = HeatmapEngine.GetConvexEnvelopePoints(m_DataPoints.Where(point => point.Route == routeIndex).Select(point => point.Position));
                convexEnvelopes.Add(convexEnvelopePoints.AsReadOnly());
                routeIndex++;
            }

            m_ConvexEnvelopes = convexEnvelopes.AsReadOnly();
        }

        /// <summary>
        /// Removes bssids from checked container that are not anymore present in heat maps capture.
        /// </summary>
        private void RemoveUnactualCheckedBssids()
        {
            // The loop goes backwards, so RemoveAt does not shift indexes that are still to be
            // visited. Each removal raises Changed, which marks the snapshot as changed.
            for (var i = m_CheckedBssids.Count - 1; 0 <= i; i--)
            {
                if (!m_AccessPointDescriptions.ContainsKey(m_CheckedBssids[i]))
                {
                    m_CheckedBssids.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Attempts to get weight for a position.
        /// </summary>
        /// <param name="position">Position to estimate.</param>
        /// <param name="weight">Weight description.</param>
        /// <returns>True if weights dictionary contains such point, otherwise false.</returns>
        public Boolean TryGetWeightDescriptionForPoint(Point position, out WgPack weight)
        {
            weight = null;
            // This returns false until a surface has been calculated.
            return m_IsCalculable && HeatmapEngine.TryGetWeightForPosition(m_RectangularSurface, position, out weight);
        }

        /// <summary>
        /// Gets surface model for an access point identified by its bssid and parameter type.
        /// </summary>
        /// <param name="bssid">Access point bssid.</param>
        /// <param name="type">Type of access point parameter.</param>
        /// <returns>Surface model.</returns>
        /// <exception cref="ParameterException">In case of invalid parameter type.</exception>
        public WeightedTriangulation GetSurfaceFor(Mac bssid, AccessPointParameterType type)
        {
            if (!Enum.IsDefined(typeof(AccessPointParameterType), type))
            {
                throw new ParameterException("type", type);
            }

            if (!m_IsCalculable)
            {
                throw new StateException();
            }

            WeightedTriangulation result;
            Int32 bssidIndex;
            // The indexed path reads box arrays by position. The BSSID path is used for BSSIDs
            // that are missing from the surface index.
            if (m_BssidIndex != null && m_BssidIndex.TryGetValue(bssid, out bssidIndex))
            {
                result = new WeightedTriangulation(
                    m_RectangularSurface.Triangulation,
                    GetWeightForPointByIndex,
                    m_RectangularSurface.Weights,
                    bssidIndex,
                    type
                );
            }
            else
            {
                result = new WeightedTriangulation(
                    m_RectangularSurface.Triangulation,
                    GetWeightForPoint,
                    m_RectangularSurface.Weights,
                    bssid,
                    type
                );
            }

            return result;
        }

        /// <summary>
        /// Pure weight calculation that is used by surface as weight function.
        /// </summary>
        /// <param name="position">Position of tested point.</param>
        /// <param name="parameters">Dictionary of weights and access point bssid.</param>
        /// <returns>Value that corresponds to weight.</returns>
        private static Double GetWeightForPoint(Point position, params Object[] parameters)
        {
            Double result;
            if (parameters[0] is IReadOnlyDictionary<Point, WgPack> weights
                && parameters[1] is Mac bssid
                && parameters[2] is AccessPointParameterType type)
            {
                // This throws KeyNotFoundException when the position is not in the weights.
                result = weights[position][bssid][type];
            }
            else
            {
                throw new ParameterException("parameters", parameters);
            }

            return result;
        }

        private static Double GetWeightForPointByIndex(Point position, params Object[] parameters)
        {
            Double result;
            if (parameters[0] is IReadOnlyDictionary<Point, WgPack> weights
                && parameters[1] is Int32 bssidIndex
                && parameters[2] is AccessPointParameterType type)
            {
                result = ReadIndexedWeight(weights[position], bssidIndex, type);
            }
            else
            {
                throw new ParameterException("parameters", parameters);
            }

            return result;
        }

        private static Double ReadIndexedWeight(WgPack pack, Int32 apIndex, AccessPointParameterType type)
        {
            Double result;
            var boxes = pack.IndexedBoxes;
            // The unsigned cast rejects both negative indexes and indexes past the end in a single
            // comparison. Out-of-range reads fall back to WgBox.Default.
            if (boxes != null && (UInt32)apIndex < (UInt32)boxes.Length)
            {
                var box = boxes[apIndex];
                switch (type)
                {
                    case AccessPointParameterType.Rssi: result = box.Rssi; break;
                    case AccessPointParameterType.Interference: result = box.Interference; break;
                    case AccessPointParameterType.Sir: result = box.Sir; break;
                    case AccessPointParameterType.Noise: result = box.Noise; break;
                    case AccessPointParameterType.Snr: result = box.Snr; break;
                    default: result = box[type]; break;
                }
            }
            else
            {
                result = WgBox.Default[type];
            }

            return result;
        }

        private void RebuildBssidIndex()
        {
            // The mesh cache belongs to the previous surface, so it is cleared together with the
            // index even when no new surface exists.
            m_BssidIndex = null;
            m_SurfaceMeshCache = null;
            if (!m_IsCalculable || m_RectangularSurface == null)
            {
                return;
            }

            var bssids = m_RectangularSurface.Bssids;
            var count = bssids.Count;
            var index = new Dictionary<Mac, Int32>(count);
            for (var i = 0; i < count; i++)
            {
                // When a BSSID repeats, the last position wins.
                index[bssids[i]] = i;
            }

            m_BssidIndex = index;
        }

        private static Int32 GetRouteCountFromDataPoints(IEnumerable<DataPoint> points, Int32 emptyRouteCount)
        {
            var maxRoute = -1;
            foreach (var point in points)
            {
                if (maxRoute < point.Route)
                {
                    maxRoute = point.Route;
                }
            }

            // The route count is the highest route index plus one. For example, routes {0, 3} give
            // 4, and no points gives emptyRouteCount.
            return maxRoute >= 0 ? maxRoute + 1 : emptyRouteCount;
        }

        /// <summary>
        /// Caches a single mesh and per-vertex weight index maps for the calculated surface.
        /// </summary>
        private sealed class SurfaceMeshCache
        {
            /// <summary>
            /// The cached mesh view of the surface.
            /// </summary>
            private readonly SurfaceMesh m_Mesh;

            /// <summary>
            /// Per-vertex weight maps (null if a vertex is not in the surface weights).
            /// </summary>
            private readonly WgPack[] m_Packs;

            /// <summary>
            /// The cached mesh view of the surface.
            /// </summary>
            public SurfaceMesh Mesh
            {
                get
                {
                    return m_Mesh;
                }
            }

            /// <summary>
            /// Per-vertex weight maps (null if a vertex is not in the surface weights).
            /// </summary>
            public WgPack[] Packs
            {
                get
                {
                    return m_Packs;
                }
            }

            /// <summary>
            /// Initializes a new instance from the calculated surface.
            /// </summary>
            /// <param name="surface">The calculated rectangular surface.</param>
            public SurfaceMeshCache(RectangularSurface surface)
            {
                // Pack slots match mesh vertex order. A vertex without weights keeps a null slot.
                m_Mesh = new SurfaceMesh(surface.Triangulation);
                m_Packs = new WgPack[m_Mesh.VertexCount];

                for (var i = 0; i < m_Packs.Length; i++)
                {
                    m_Packs[i] = surface.Weights.TryGetValue(m_Mesh[i], out var pack) ? pack : null;
                }
            }
        }

        private static ReadOnlyDictionary<Mac, AccessPointDescription> CreateRawAccessPointDescriptionsFor(IReadOnlyList<DataPoint> points, CancellationToken token)
        {
            var result = new Dictionary<Mac, AccessPointDescription>();

            AccessPointDescription description;
            // Points are scanned from last to first, so the SSID, channel and time of a
            // description come from the latest point that saw that BSSID.
            for (var i = points.Count - 1; 0 <= i; i--)
            {
                token.ThrowIfCancellationRequested();
                var point = points[i];
                foreach (var scan in point.ScanResult.Registry.Values)
                {
                    if (!result.TryGetValue(scan.Bssid, out description))
                    {
                        description = new AccessPointDescription(scan.Bssid);
                        description.Ssid = scan.Ssid;
                        description.IsHidden = scan.IsHidden;
                        description.Channel = scan.Channel;
                        description.PhyTypes = scan.PhyTypes;
                        description.SecurityTypes = scan.SecurityTypes;
                        description.Time = point.Time;
                        result.Add(scan.Bssid, description);
                    }

                    // This counts the points that saw the BSSID.
                    description.DataPointCount++;
                }
            }

            return new ReadOnlyDictionary<Mac, AccessPointDescription>(result);
        }

        private static ReadOnlyDictionary<Point, WgPack> CreateWeightDescriptionsFor(IEnumerable<DataPoint> points, IReadOnlyCollection<AccessPointDescription> descriptions, CancellationToken token, IProgress<Double> progress = null, Double progressBegin = 0.0, Double progressEnd = 0.0)
        {
            var descriptionList = descriptions as IReadOnlyList<AccessPointDescription> ?? descriptions.ToList();
            var descriptionCount = descriptionList.Count;
            var bssids = new Mac[descriptionCount];
            var bssidIndex = new Dictionary<Mac, Int32>(descriptionCount);
            for (var i = 0; i < descriptionCount; i++)
            {
                bssids[i] = descriptionList[i].Bssid;
                bssidIndex[bssids[i]] = i;
            }

            var pointList = points as IReadOnlyCollection<DataPoint> ?? points.ToList();
            var totalPoints = pointList.Count;
            var result = new Dictionary<Point, WgPack>();
            var processed = 0;
            foreach (var source in pointList)
            {
                token.ThrowIfCancellationRequested();
                result.Add(source.Position, CreateWeightDescription(source, bssids, bssidIndex));
                processed++;
                // Progress is reported every 32 points and on the last point. For example, 100
                // points in the 10–35 band report 18 after 32 points.
                if (0 < totalPoints && (processed == totalPoints || processed % 32 == 0))
                {
                    ReportProgress(progress, progressBegin + (progressEnd - progressBegin) * processed / totalPoints);
                }
            }

            return new ReadOnlyDictionary<Point, WgPack>(result);
        }

        private static WgPack CreateWeightDescription(DataPoint point, Mac[] bssids, Dictionary<Mac, Int32> indexByBssid)
        {
            var weight = new WgPack(bssids.Length);
            // Box positions follow the description order, which the indexed reads and the
            // interference pass depend on.
            weight.InitializeIndexed(bssids.Length);
            var boxes = weight.IndexedBoxes;
            for (var j = 0; j < bssids.Length; j++)
            {
                var box = new WgBox();
                weight.SetIndexed(j, bssids[j], box);
            }

            foreach (var pair in point.ScanResult.Registry)
            {
                if (indexByBssid.TryGetValue(pair.Key, out var index))
                {
                    FillWeightFromScan(boxes[index], pair.Value);
                }
            }

            return weight;
        }

        private static void FillWeightFromScan(WgBox weight, AccessPointScanResult scan)
        {
            weight.Rssi = scan.Rssi;
            weight.Noise = scan.Noise;
            weight.Transmit = scan.Transmit;
            weight.Download = scan.HttpDownload;
            weight.Upload = scan.HttpUpload;
            weight.IperfTcpDownload = scan.IperfTcpDownload;
            weight.IperfTcpUpload = scan.IperfTcpUpload;
            weight.IperfUdpDownload = scan.IperfUdpDownload;
            weight.IperfUdpUpload = scan.IperfUdpUpload;
            weight.IperfUdpJitter = scan.IperfUdpJitter;
        }

        private static void RecalculateInterferenceValues(IEnumerable<WgPack> weights, IEnumerable<AccessPointDescription> descriptions, CancellationToken token, IProgress<Double> progress = null, Double progressBegin = 0.0, Double progressEnd = 0.0)
        {
            token.ThrowIfCancellationRequested();
            var descriptionList = descriptions as IReadOnlyList<AccessPointDescription> ?? descriptions.ToList();
            var weightList = weights as IReadOnlyList<WgPack> ?? weights.ToList();
            var apCount = descriptionList.Count;
            // The first 35% of the band covers target discovery and the rest covers the per-pack
            // pass. For example, 50–80 splits at 60.5.
            var mid = progressBegin + (progressEnd - progressBegin) * 0.35;
            var interferenceMin = Base.Helpers.AccessPointParameters.GetMinValue(AccessPointParameterType.Interference);
            var bssids = new Mac[apCount];
            var targetsByOrigin = new Int32[apCount][];
            var targets = new List<Int32>();
            // Progress is reported about 50 times during target discovery.
            var progressStep = Math.Max(1, apCount / 50);
            for (var i = 0; i < apCount; i++)
            {
                token.ThrowIfCancellationRequested();
                bssids[i] = descriptionList[i].Bssid;
                targets.Clear();
                for (var j = 0; j < apCount; j++)
                {
                    // Other radios of the same device, and channels that do not overlap, are not
                    // counted as interferers.
                    if (j != i && !Mac.IsSameDevice(descriptionList[j].Bssid, descriptionList[i].Bssid) && Channel.IsIntersects(descriptionList[j].Channel, descriptionList[i].Channel))
                    {
                        targets.Add(j);
                    }
                }
                targetsByOrigin[i] = targets.ToArray();
                if (0 < apCount && (i + 1 == apCount || (i + 1) % progressStep == 0))
                {
                    ReportProgress(progress, progressBegin + (mid - progressBegin) * (i + 1) / apCount);
                }
            }


            var done = 0;
            var count = weightList.Count;
            var reportStep = Math.Max(1, count / 50);
            var parallelOptions = new ParallelOptions();
            parallelOptions.CancellationToken = token;
            try
            {
                // Each worker has its own scratch box and RSSI arrays, so packs can be processed
                // in parallel without sharing buffers.
                Parallel.For(0, count, parallelOptions,
                    () => (new WgBox[apCount], new Double[apCount]),
                    (index, state, scratch) =>
                    {
                        RecalculateInterferenceValuesForPack(weightList[index], bssids, targetsByOrigin, interferenceMin, scratch.Item1, scratch.Item2);
                        var completed = Interlocked.Increment(ref done);
                        if (completed == count || completed % reportStep == 0)
                        {
                            ReportProgress(progress, mid + (progressEnd - mid) * completed / Math.Max(1, count));
                        }
                        return scratch;
                    },
                    scratch => { });
            }
            catch (OperationCanceledException)
            {
                // Only the token's own cancellation is rethrown. Other cancellations are
                // swallowed.
                token.ThrowIfCancellationRequested();
            }
            catch (AggregateException ex)
            {
                // Handle rethrows any inner exception that is not a cancellation.
                ex.Handle(inner => inner is OperationCanceledException);
                token.ThrowIfCancellationRequested();
            }
        }
        private static void RecalculateInterferenceValuesForPack(WgPack weight, Mac[] bssids, Int32[][] targetsByOrigin, Double interferenceMin, WgBox[] boxes, Double[] rssi)
        {
            var count = bssids.Length;
            var weightBoxes = weight.IndexedBoxes;
            // Packs whose layout differs are read by BSSID into the scratch array. The boxes are
            // expected to be shared references, so writes reach the pack.
            if (weightBoxes == null || weightBoxes.Length != count)
            {
                weightBoxes = boxes;
                for (var i = 0; i < count; i++)
                {
                    weightBoxes[i] = weight[bssids[i]];
                }
            }
            for (var i = 0; i < count; i++)
            {
                rssi[i] = weightBoxes[i].Rssi;
            }
            for (var i = 0; i < count; i++)
            {
                var targets = targetsByOrigin[i];
                var targetCount = targets.Length;
                if (0 < targetCount)
                {
                    Double maxRssi = rssi[targets[0]];
                    for (var j = 1; j < targetCount; j++)
                    {
                        Double value = rssi[targets[j]];
                        if (maxRssi < value)
                        {
                            maxRssi = value;
                        }
                    }
                    // Interference is the strongest RSSI among the overlapping access points,
                    // never below the parameter minimum.
                    if (maxRssi < interferenceMin)
                    {
                        maxRssi = interferenceMin;
                    }
                    weightBoxes[i].Interference = maxRssi;
                }
                else
                {
                    weightBoxes[i].Interference = interferenceMin;
                }
            }
        }

        private static void RecalculateMaxWeightBundlesAndAutoPositionsFor(IReadOnlyCollection<AccessPointDescription> descriptions, IReadOnlyDictionary<Point, WgPack> weights, IReadOnlyDictionary<Mac, Point> customs, CancellationToken token, IProgress<Double> progress = null, Double progressBegin = 0.0, Double progressEnd = 0.0)
        {
            var descriptionList = descriptions as IReadOnlyList<AccessPointDescription> ?? descriptions.ToList();
            var types = (AccessPointParameterType[])Enum.GetValues(typeof(AccessPointParameterType));
            var descriptionCount = descriptionList.Count;
            var typeCount = types.Length;
            var bssids = new Mac[descriptionCount];
            var maxValues = new Double[descriptionCount, typeCount];
            var hasMaxValue = new Boolean[descriptionCount, typeCount];
            var maxRssi = new Double[descriptionCount];
            var bestPoints = new List<Point>[descriptionCount];
            for (var i = 0; i < descriptionCount; i++)
            {
                bssids[i] = descriptionList[i].Bssid;
                maxRssi[i] = Double.MinValue;
                bestPoints[i] = new List<Point>();
            }

            var total = weights.Count;
            var processed = 0;
            foreach (var pair in weights)
            {
                token.ThrowIfCancellationRequested();
                var point = pair.Key;
                var packBoxes = pair.Value.IndexedBoxes;
                // Indexed reads are used only when the box count matches the description count.
                // Otherwise boxes are looked up by BSSID.
                var sameLayout = packBoxes != null && packBoxes.Length == descriptionCount;
                for (var di = 0; di < descriptionCount; di++)
                {
                    AccumulateMaxValuesAndBestPoints(sameLayout ? packBoxes[di] : pair.Value[bssids[di]], point, di, types, maxValues, hasMaxValue, maxRssi, bestPoints);
                }
                processed++;
                // Progress is reported every 16 points and on the last point.
                if (0 < total && (processed == total || processed % 16 == 0))
                {
                    ReportProgress(progress, progressBegin + (progressEnd - progressBegin) * processed / total);
                }
            }

            for (var di = 0; di < descriptionCount; di++)
            {
                token.ThrowIfCancellationRequested();
                ApplyMaxValuesAndAutoPosition(descriptionList[di], di, types, maxValues, hasMaxValue, bestPoints, customs);
            }
        }

        private static void RecalculateMaxScanValuesAndAutoPositionsFor(IReadOnlyDictionary<Mac, AccessPointDescription> descriptions, IReadOnlyList<DataPoint> points, IReadOnlyDictionary<Mac, Point> customs, CancellationToken token)
        {
            var descriptionList = descriptions.Values.ToList();
            var descriptionCount = descriptionList.Count;
            var types = (AccessPointParameterType[])Enum.GetValues(typeof(AccessPointParameterType));
            var typeCount = types.Length;
            var indexByBssid = new Dictionary<Mac, Int32>(descriptionCount);
            var maxValues = new Double[descriptionCount, typeCount];
            var hasMaxValue = new Boolean[descriptionCount, typeCount];
            var maxRssi = new Double[descriptionCount];
            var bestPoints = new List<Point>[descriptionCount];
            for (var i = 0; i < descriptionCount; i++)
            {
                indexByBssid[descriptionList[i].Bssid] = i;
                maxRssi[i] = Double.MinValue;
                bestPoints[i] = new List<Point>();
            }

            for (var pointIndex = 0; pointIndex < points.Count; pointIndex++)
            {
                token.ThrowIfCancellationRequested();
                var point = points[pointIndex];
                foreach (var pair in point.ScanResult.Registry)
                {
                    if (indexByBssid.TryGetValue(pair.Key, out var di))
                    {
                        var box = new WgBox();
                        FillWeightFromScan(box, pair.Value);
                        AccumulateMaxValuesAndBestPoints(box, point.Position, di, types, maxValues, hasMaxValue, maxRssi, bestPoints);
                    }
                }
            }

            for (var di = 0; di < descriptionCount; di++)
            {
                token.ThrowIfCancellationRequested();
                for (var i = 0; i < typeCount; i++)
                {
                    // Without a surface pass these values are never computed, so they are forced
                    // to NaN.
                    if (types[i] == AccessPointParameterType.Interference || types[i] == AccessPointParameterType.Sir)
                    {
                        hasMaxValue[di, i] = false;
                    }
                }

                ApplyMaxValuesAndAutoPosition(descriptionList[di], di, types, maxValues, hasMaxValue, bestPoints, customs);
            }
        }

        private static void AccumulateMaxValuesAndBestPoints(WgBox box, Point point, Int32 i, AccessPointParameterType[] types, Double[,] maxValues, Boolean[,] hasMaxValue, Double[] maxRssi, List<Point>[] bestPoints)
        {
            for (var t = 0; t < types.Length; t++)
            {
                if (box.TryGetParameterValue(types[t], out var v))
                {
                    if (!hasMaxValue[i, t] || maxValues[i, t] < v)
                    {
                        maxValues[i, t] = v;
                        hasMaxValue[i, t] = true;
                    }
                }
            }

            if (box.TryGetParameterValue(AccessPointParameterType.Rssi, out var rssi))
            {
                // The best points are all the positions that share the top RSSI. With several
                // ties, the auto position is their average.
                if (maxRssi[i] < rssi)
                {
                    maxRssi[i] = rssi;
                    bestPoints[i].Clear();
                    bestPoints[i].Add(point);
                }
                else if (rssi == maxRssi[i])
                {
                    bestPoints[i].Add(point);
                }
            }
        }

        private static void ApplyMaxValuesAndAutoPosition(AccessPointDescription description, Int32 i, AccessPointParameterType[] types, Double[,] maxValues, Boolean[,] hasMaxValue, List<Point>[] bestPoints, IReadOnlyDictionary<Mac, Point> customs)
        {
            for (var t = 0; t < types.Length; t++)
            {
                // This uses Add, so MaxValues must be empty beforehand. Fresh descriptions from
                // each update meet that rule.
                description.MaxValues.Add(types[t], hasMaxValue[i, t] ? maxValues[i, t] : Double.NaN);
            }
            // When no RSSI was ever seen, the auto position is the default point.
            description.AutoPosition = bestPoints[i].Count == 0 ? default(Point) : bestPoints[i].Count == 1 ? bestPoints[i][0] : new Point(bestPoints[i].Average(o => o.X), bestPoints[i].Average(o => o.Y));
            UpdatePositionFor(description, customs);
        }

        /// <summary>
        /// Reports progress when a progress callback is provided.
        /// </summary>
        private static void ReportProgress(IProgress<Double> progress, Double percentage)
        {
            if (progress != null)
            {
                progress.Report(percentage);
            }
        }

        private static void UpdatePositionFor(AccessPointDescription description, IReadOnlyDictionary<Mac, Point> customs)
        {
            description.IsRepositioningEnabled = customs.ContainsKey(description.Bssid);
            // A custom position overrides the auto position and turns on repositioning.
            description.Position = customs.TryGetValue(description.Bssid, out var point) ? point : description.AutoPosition;
        }

        /// <summary>
        /// Recalculates unstable properties.
        /// </summary>
        private void UpdateTimeProperties()
        {
            DateTime time;
            DateTime beginTime;
            DateTime endTime;

            if (0 < m_DataPoints.Count)
            {
                beginTime = DateTime.MaxValue;
                endTime = DateTime.MinValue;

                foreach (var point in m_DataPoints)
                {
                    time = point.Time;

                    if (time < beginTime)
                    {
                        beginTime = time;
                    }

                    if (endTime < time)
                    {
                        endTime = time;
                    }
                }
            }
            else
            {
                // With no points, the interval collapses to the creation time and the duration is
                // zero.
                beginTime = CreationTime;
                endTime = CreationTime;
            }

            ApplySurveyInterval(beginTime, endTime);
        }

        /// <summary>
        /// Applies begin/end timestamps (used for deferred loading when surveys are not loaded).
        /// </summary>
        public void SetDeferredSurveyInterval(DateTime begin, DateTime end)
        {
            ApplySurveyInterval(begin, end);
        }

        private void ApplySurveyInterval(DateTime begin, DateTime end)
        {
            var duration = end - begin;

            // Each field raises its change event only when it actually changes.
            if (m_BeginTime != begin)
            {
                m_BeginTime = begin;
                RaisePropertyChangedEvent("BeginTime");
            }

            if (m_EndTime != end)
            {
                m_EndTime = end;
                RaisePropertyChangedEvent("EndTime");
            }

            if (m_Duration != duration)
            {
                m_Duration = duration;
                RaisePropertyChangedEvent("Duration");
            }
        }

        /// <summary>
        /// Handles notification that items was changed in the DataPoints container.
        /// </summary>
        /// <param name="sender">Object, which sent the notification.</param>
        /// <param name="args">Notification arguments.</param>
        private void DataPoints_Changed(Object sender, NotifyingCollectionChangedEventArgs<Int32, DataPoint> args)
        {
            if (sender is NotifyingList<DataPoint>)
            {
                UpdateDataPointProperties();
            }
        }

        /// <summary>
        /// Checks are there values for provided bssid and type on this capture.
        /// </summary>
        /// <param name="bssid">Access point bssid.</param>
        /// <param name="type">Type of access point parameter.</param>
        /// <returns>True if there is at least one value on this capture.</returns>
        public Boolean HasValuesFor(Mac bssid, AccessPointParameterType type)
        {
            var result = false;

            // Stored max values are used once they have been computed. Before that, the raw
            // weights are scanned for any value.
            if (m_AccessPointDescriptions != null && m_AccessPointDescriptions.TryGetValue(bssid, out var accessPointDescription) && 0 < accessPointDescription.MaxValues.Count)
            {
                result = accessPointDescription.MaxValues.TryGetValue(type, out var value) && !Double.IsNaN(value);
            }
            else if (Weights != null)
            {
                foreach (var pair in Weights)
                {
                    if (pair.Value[bssid].HasParameterValue(type))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Handles notification that items was changed in the CustomPositions container.
        /// </summary>
        /// <param name="sender">Object, which sent the notification.</param>
        /// <param name="args">Notification arguments.</param>
        private void CustomPositions_Changed(Object sender, NotifyingCollectionChangedEventArgs<Mac, Point> args)
        {
            var container = sender as NotifyingDictionary<Mac, Point>;
            if (container != null)
            {
                if (args.Type != NotifyingCollectionChangeType.Reset && m_AccessPointDescriptions != null)
                {
                    // Descriptions are looked up by the changed keys; a BSSID that is not in the
                    // descriptions is skipped.
                    foreach (var element in args.OldElements)
                    {
                        // Removing an entry restores the auto position.
                        if (m_AccessPointDescriptions.TryGetValue(element.Index, out var description))
                        {
                            UpdatePositionFor(description, container);
                        }
                    }

                    foreach (var element in args.NewElements)
                    {
                        if (m_AccessPointDescriptions.TryGetValue(element.Index, out var description))
                        {
                            UpdatePositionFor(description, container);
                        }
                    }
                }
                else if (m_AccessPointDescriptions != null)
                {
                    // Clearing restores the auto position of every description.
                    foreach (var description in m_AccessPointDescriptions.Values)
                    {
                        UpdatePositionFor(description, container);
                    }
                }

                // Clear also marks the snapshot as changed.
                MarkAsChanged(DateTime.UtcNow);
            }
        }

        /// <summary>
        /// Gets surface models for an access points identified by their descriptions and parameter type.
        /// </summary>
        /// <param name="descriptions">Access point description list.</param>
        /// <param name="type">Type of access point parameter.</param>
        /// <returns>Surface models.</returns>
        /// <exception cref="ParameterException">In case of invalid parameter type.</exception>
        public List<WeightedTriangulation> GetSurfacesFor(IEnumerable<AccessPointDescription> descriptions, AccessPointParameterType type)
        {
            if (descriptions == null || descriptions.Any(o => o == null))
            {
                throw new ParameterException("descriptions", descriptions);
            }

            if (!Enum.IsDefined(typeof(AccessPointParameterType), type))
            {
                throw new ParameterException("type", type);
            }

            var result = new List<WeightedTriangulation>();

            foreach (var ap in descriptions)
            {
                result.Add(GetSurfaceFor(ap.Bssid, type));
            }        

            return result;
        }
        
        public List<WeightedTriangulation> GetSurfacesFor(IEnumerable<AccessPointDescription> descriptions, AccessPointParameterType type, Double minWeight, CancellationToken token = default)
        {
            if (descriptions == null || descriptions.Any(o => o == null))
            {
                throw new ParameterException("descriptions", descriptions);
            }

            if (!Enum.IsDefined(typeof(AccessPointParameterType), type))
            {
                throw new ParameterException("type", type);
            }

            if (!m_IsCalculable)
            {
                throw new StateException();
            }

            var items = descriptions.ToArray();
            var surfaces = new WeightedTriangulation[items.Length];
            var surface = m_RectangularSurface;
            var bssidIndex = m_BssidIndex;
            // The surface, index and cache are captured once, so that every parallel task works on
            // the same consistent state.
            var cache = GetSurfaceMeshCache();

            var parallelOptions = new ParallelOptions();
            parallelOptions.CancellationToken = token;
            // One core is left free when possible, with a minimum of one worker.
            parallelOptions.MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - 1);
            Parallel.For(0, items.Length, parallelOptions,
                () => new Double[cache.Mesh.VertexCount],
                (i, state, values) =>
                {
                    // A null result means every cell fell below minWeight. Such entries are
                    // dropped below.
                    surfaces[i] = CreatePrunedSurface(surface, bssidIndex, cache, items[i].Bssid, type, minWeight, values);
                    return values;
                },
                values => { });

            var result = new List<WeightedTriangulation>(items.Length);
            foreach (var triangulation in surfaces)
            {
                if (triangulation != null)
                {
                    result.Add(triangulation);
                }
            }

            // At least one surface is returned whenever descriptions were given, falling back to
            // the full surface of the first item.
            if (result.Count == 0 && items.Length != 0)
            {
                result.Add(GetSurfaceFor(items[0].Bssid, type));
            }

            return result;
        }
        
        /// <summary>
        /// Gets surface models for an access points grouped by the band of their channels identified by their descriptions and parameter type.
        /// </summary>
        /// <param name="descriptions">Access point description list.</param>
        /// <param name="type">Type of access point parameter.</param>
        /// <returns>Surface models grouped by band types.</returns>
        /// <exception cref="ParameterException">In case of invalid parameter type.</exception>
        public Dictionary<BandType, List<WeightedTriangulation>> GetSurfacesForBandType(IEnumerable<AccessPointDescription> descriptions, AccessPointParameterType type)
        {
            if (descriptions == null || descriptions.Any(o => o == null))
            {
                throw new ParameterException("descriptions", descriptions);
            }

            if (!Enum.IsDefined(typeof(AccessPointParameterType), type))
            {
                throw new ParameterException("type", type);
            }

            var result = new Dictionary<BandType, List<WeightedTriangulation>>();

            foreach (var ap in descriptions)
            {
                List<WeightedTriangulation> collection;
                if (!result.TryGetValue(ap.Channel.Band, out collection))
                {
                    collection = new List<WeightedTriangulation>();
                    result.Add(ap.Channel.Band, collection);
                }

                collection.Add(GetSurfaceFor(ap.Bssid, type));
            }

            return result;
        }

        /// <summary>
        /// Gets surface models for an access points grouped by supported phy types identified by their descriptions and parameter type.
        /// </summary>
        /// <param name="descriptions">Access point description list.</param>
        /// <param name="type">Type of access point parameter.</param>
        /// <returns>Surface models grouped by supported phy types.</returns>
        /// <exception cref="ParameterException">In case of invalid parameter type.</exception>
        public Dictionary<PhyType, List<WeightedTriangulation>> GetSurfacesForPhyType(IEnumerable<AccessPointDescription> descriptions, AccessPointParameterType type)
        {
            if (descriptions == null || descriptions.Any(o => o == null))
            {
                throw new ParameterException("descriptions", descriptions);
            }

            if (!Enum.IsDefined(typeof(AccessPointParameterType), type))
            {
                throw new ParameterException("type", type);
            }

            var phyTypes = new PhyType[] { PhyType.Unknown, PhyType.B_HrDsss, PhyType.G_Erp, PhyType.A_Ofdm, PhyType.N_Ht, PhyType.Ac_Vht };

            var result = new Dictionary<PhyType, List<WeightedTriangulation>>(phyTypes.Length);

            WeightedTriangulation triangulation;
            foreach (var ap in descriptions)
            {
                triangulation = null;

                foreach (var phyType in phyTypes)
                {
                    // HasFlag(PhyType.Unknown) is always true when Unknown is zero, so under that
                    // assumption every access point also goes into the Unknown group.
                    if (ap.PhyTypes.HasFlag(phyType))
                    {
                        List<WeightedTriangulation> collection;
                        if (!result.TryGetValue(phyType, out collection))
                        {
                            collection = new List<WeightedTriangulation>();
                            result.Add(phyType, collection);
                        }

                        // One triangulation per access point is shared across all of its phy type
                        // groups.
                        if (triangulation == null)
                        {
                            triangulation = GetSurfaceFor(ap.Bssid, type);
                        }
                        collection.Add(triangulation);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the cached mesh view of the calculated surface, creating it on first use.
        /// </summary>
        /// <returns>The surface mesh cache.</returns>
        private SurfaceMeshCache GetSurfaceMeshCache()
        {
            SurfaceMeshCache result;
            // The lock guards against parallel callers building the cache twice. RebuildBssidIndex
            // clears the cache without taking this lock.
            lock (m_SurfaceMeshSyncRoot)
            {
                if (m_SurfaceMeshCache == null)
                {
                    m_SurfaceMeshCache = new SurfaceMeshCache(m_RectangularSurface);
                }

                result = m_SurfaceMeshCache;
            }

            return result;
        }

        /// <summary>
        /// Creates a surface for one access point by pruning mesh vertices on the fly, without building a point hash set.
        /// </summary>
        /// <param name="surface">The calculated rectangular surface.</param>
        /// <param name="bssidIndex">Per-BSSID index lookup.</param>
        /// <param name="cache">The surface mesh cache.</param>
        /// <param name="bssid">Target access point bssid.</param>
        /// <param name="type">Type of access point parameter.</param>
        /// <param name="minWeight">Minimum cell weight.</param>
        /// <param name="values">Reusable scratch array sized to the mesh.</param>
        /// <returns>Surface model, or null if all weight cells were too weak.</returns>
        private WeightedTriangulation CreatePrunedSurface(RectangularSurface surface, Dictionary<Mac, Int32> bssidIndex, SurfaceMeshCache cache, Mac bssid, AccessPointParameterType type, Double minWeight, Double[] values)
        {
            WeightedTriangulation result;
            Int32 bssidIdx;
            if (bssidIndex != null && bssidIndex.TryGetValue(bssid, out bssidIdx))
            {
                for (var i = 0; i < cache.Packs.Length; i++)
                {
                    // A vertex with no weights gets MaxValue, so the minimum weight check never
                    // prunes it away.
                    values[i] = cache.Packs[i] != null ? ReadIndexedWeight(cache.Packs[i], bssidIdx, type) : Double.MaxValue;
                }

                var partial = cache.Mesh.CreatePartial(values, minWeight);
                // A surface is returned only when the pruned mesh keeps at least some triangles.
                result = partial != null
                    ? new WeightedTriangulation(partial, GetWeightForPointByIndex, surface.Weights, bssidIdx, type)
                    : null;
            }
            else
            {
                result = GetSurfaceFor(bssid, type);
            }

            return result;
        }

        /// <summary>
        /// Handles notification that items was changed in the CheckedBssids container.
        /// </summary>
        /// <param name="sender">Object, which sent the notification.</param>
        /// <param name="args">Notification arguments.</param>
        private void CheckedBssids_Changed(Object sender, NotifyingCollectionChangedEventArgs<Int32, Mac> args)
        {
            if (sender is NotifyingList<Mac>)
            {
                MarkAsChanged(DateTime.UtcNow);
            }
        }

        /// <summary>
        /// Returns marked state of provided access point or default value.
        /// </summary>
        /// <param name="bssid">Access point bssid.</param>
        /// <returns>Checked state of provided access point or default value.</returns>
        public Boolean GetCheckStateOrDefault(Mac bssid)
        {
            return m_CheckedBssids.Contains(bssid);
        }

        /// <summary>
        /// Sets or removes marked state of provided access point.
        /// </summary>
        /// <param name="bssid">Access point bssid.</param>
        /// <param name="state">Checked state of provided access point.</param>
        public void SetOrRemoveCheckState(Mac bssid, Boolean state)
        {
            // Duplicates are avoided, so each BSSID appears at most once.
            if (state)
            {
                if (!m_CheckedBssids.Contains(bssid))
                {
                    m_CheckedBssids.Add(bssid);
                }
            }
            else
            {
                if (m_CheckedBssids.Contains(bssid))
                {
                    m_CheckedBssids.Remove(bssid);
                }
            }
        }

        private void RaiseDataPointsUpdatedEvent()
        {
            OnDataPointsUpdated(EventArgs.Empty);
        }

        private void OnDataPointsUpdated(EventArgs args)
        {
            DataPointsUpdated?.Invoke(this, args);
        }
    }
}
