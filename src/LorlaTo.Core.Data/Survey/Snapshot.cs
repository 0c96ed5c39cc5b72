namespace LorlaTo.Core.Data.Survey {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using BaseFramework.Core.Exceptions;
    using BaseFramework.Core.Modeling;
    using BaseFramework.Core.Modeling.Hierarchical;
    using BaseFramework.Core.Restoration;
    using LorlaTo.Core.Data.Projects;
    using LorlaTo.Core.Data.Scan;
    using LorlaTo.Core.Heatmaps;

    /// <summary>
    /// Data model of snapshots.
    /// </summary>
    /// <seealso cref="SnapshotBase"/>
    public class Snapshot : SnapshotBase, IHasParent<Zone>, IDisposable {
        /// <summary>
        /// <c>true</c> if instance was disposed already; otherwise, <c>false</c>.
        /// </summary>
        private bool m_IsDisposed;
        /// <summary>
        /// Bssid-tab file. Lazy-loaded property. Can be be <c>null</c>.
        /// </summary>
        private ReadOnlyDictionary<Point, WgPack> m_Weights;
        /// <summary>
        /// Access point descriptions collection. Lazy-loaded property to avoid unneeded recalculations.
        /// </summary>
        private ReadOnlyDictionary<Mac, AccessPointDescription> m_AccessPointDescriptions;
        /// <summary>
        /// <c>true</c> if snapshot is created with merge function and is unmodified; otherwise, <c>false</c>.
        /// </summary>
        private bool m_IsMerged;
        /// <summary>
        /// List of hidden (disabled) SSIDs in auto network scan. Can be empty, never be <c>null</c>.
        /// </summary>
        private readonly List<String> m_HiddenSsids;
        /// <summary>
        /// Current targeting mode for active data acquisition. Can be in any valid state.
        /// </summary>
        private ActiveScanTarget m_ActiveScanTargetCurrent;
        /// <summary>
        /// Notifying collection of data points, contained on this snapshot. Can be empty, never be <c>null</c>.
        /// </summary>
        private readonly NotifyingList<DataPoint, Snapshot> m_DataPoints;
        /// <summary>
        /// Rectangular surface calculated from data points at current zone. Lazy-loaded property. Can be <c>null</c>.
        /// </summary>
        private HeatmapEngine.RectangularSurface m_RectangularSurface;
        /// <summary>
        /// <c>true</c> if snapshot can create calculated surfaces; otherwise, <c>false</c>.
        /// </summary>
        private Boolean m_IsCalculable;
        /// <summary>
        /// Collection of points describing convex hull for collected data points, or empty collection.
        /// <remarks>May change when data points are changed even when <see cref="IsCalculable"/> is false.</remarks>
        /// </summary>
        private List<Point> m_ConvexEnvelopePoints;
        /// <summary>
        /// Time when first data point was recorded. Can be the same as <see cref="CreationTime"/>.
        /// </summary>
        private DateTime m_BeginTime;
        /// <summary>
        /// Time when the last data point was recorded. Can be the same as <see cref="CreationTime"/>.
        /// </summary>
        private DateTime m_EndTime;
        /// <summary>
        /// Duration for data points recording. Can be zero.
        /// </summary>
        private TimeSpan m_Duration;
        /// <summary>
        /// Undo-redo history facility.
        /// </summary>
        private readonly UndoRedoHistory m_History;
        /// <summary>
        /// Dictionary of user-set positions for calculated access points. Can be empty, never <c>null</c>.
        /// </summary>
        private readonly NotifyingDictionary<Mac, Point> m_CustomPositions;
        /// <summary>
        /// List of BSSIDs of checked access points.
        /// </summary>
        private readonly NotifyingList<Mac> m_CheckedBssids;
        /// <summary>
        /// Holds the selected access point MAC.
        /// </summary>
        private Mac? m_AccessPointBssidCurrent;
        /// <summary>
        /// <c>true</c> if <see cref="DataPoints"/> were imported; otherwise, <c>false</c>.
        /// </summary>
        private Boolean m_IsReady;
        /// <summary>
        /// Event raised when data points were updated.
        /// </summary>
        public event EventHandler DataPointsUpdated;
        /// <summary>
        /// <inheritdoc cref="SnapshotBase.Parent"/>
        /// </summary>
        public new Zone Parent {
            get { return base.Parent as Zone; }
        }
        /// <summary>
        /// Bssid-tab file.
        /// Lazy-loaded property. Can be <c>null</c>.
        /// </summary>
        public ReadOnlyDictionary<Point, WgPack> Weights {
            get { return m_Weights; }
        }
        /// <summary>
        /// Access point descriptions collection.
        /// Lazy-loaded property to avoid unneeded recalculations.
        /// </summary>
        public ReadOnlyDictionary<Mac, AccessPointDescription> AccessPointDescriptions {
            get { return m_AccessPointDescriptions; }
        }
        /// <summary>
        /// <c>true</c> if snapshot is created with merge function and is unmodified; otherwise, <c>false</c>.
        /// </summary>
        public Boolean IsMerged {
            get { return m_IsMerged; }
            set {
                if (m_IsMerged != value) {
                    m_IsMerged = value;
                    RaisePropertyChangedEvent("IsMerged");
                    MarkAsChanged(DateTime.UtcNow);
                }
            }
        }
        /// <summary>
        /// List of hidden (disabled) SSIDs in auto network scan. Can be empty, never <c>null</c>.
        /// </summary>
        public IList<String> HiddenSsids {
            get { return m_HiddenSsids; }
        }
        /// <summary>
        /// Current targeting mode for active data acquisition. Can be in any valid state.
        /// </summary>
        public ActiveScanTarget ActiveScanTargetCurrent {
            get { return m_ActiveScanTargetCurrent; }
            set {
                if (m_ActiveScanTargetCurrent != value) {
                    m_ActiveScanTargetCurrent = value;
                    RaisePropertyChangedEvent("ActiveScanTargetCurrent");
                    MarkAsChanged(DateTime.UtcNow);
                }
            }
        }
        /// <summary>
        /// Notifying collection of data points, contained on this snapshot. Can be empty, never <c>null</c>.
        /// </summary>
        public NotifyingList<DataPoint, Snapshot> DataPoints {
            get { return m_DataPoints; }
        }
        /// <summary>
        /// Count of data points, accumulated in this snapshot. Can be zero.
        /// </summary>
        public Int32 DataPointCount {
            get { return m_DataPoints.Count; }
        }
        /// <summary>
        /// <c>true</c> if snapshot can create calculated surfaces; otherwise, <c>false</c>.
        /// </summary>
        public Boolean IsCalculable{
            get { return m_IsCalculable; }
            private set {
                if (m_IsCalculable != value) {
                    m_IsCalculable = value;
                    RaisePropertyChangedEvent("IsCalculable");
                }
            }
        }
        /// <summary>
        /// Time when first data point was recorded. Can be the same as <see cref="SnapshotBase.CreationTime"/>.
        /// </summary>
        public DateTime BeginTime {
            get { return m_BeginTime; }
        }
        /// <summary>
        /// Time when the last data point was recorded. Can be the same as <see cref="SnapshotBase.CreationTime"/>.
        /// </summary>
        public DateTime EndTime {
            get { return m_EndTime; }
        }
        /// <summary>
        /// Duration for data points recording. Can be zero.
        /// </summary>
        public TimeSpan Duration {
            get { return m_Duration; }
        }
        /// <summary>
        /// Undo-redo history facility.
        /// </summary>
        public UndoRedoHistory History {
            get { return m_History; }
        }
        /// <summary>
        /// Dictionary of user-set positions for calculated access points. Can be empty, never <c>null</c>.
        /// </summary>
        public NotifyingDictionary<Mac, Point> CustomPositions {
            get { return m_CustomPositions; }
        }
        /// <summary>
        /// List of BSSIDs of checked access points.
        /// </summary>
        public NotifyingList<Mac> CheckedBssids {
            get { return m_CheckedBssids; }
        }
        /// <summary>
        /// Current access point description. Can be <c>null</c>.
        /// </summary>
        public AccessPointDescription AccessPointDescriptionCurrent {
            get {
                AccessPointDescription result;

                // This returns null when nothing is selected or when the selected BSSID
                // disappeared after a recalculation.
                return
                    m_AccessPointBssidCurrent.HasValue &&
                    m_AccessPointDescriptions != null &&
                    m_AccessPointDescriptions.TryGetValue(m_AccessPointBssidCurrent.Value, out result) ?
                    result : null;
            }
            set {
                // A value that is null or unknown is stored as a default Mac rather than null. The
                // getter then finds no description for it and returns null.
                Mac? bssid = value != null && m_AccessPointDescriptions.ContainsKey(value.Bssid) ? value.Bssid : new Mac();

                if (m_AccessPointBssidCurrent != bssid) {
                    m_AccessPointBssidCurrent = bssid;
                    RaisePropertyChangedEvent("AccessPointDescriptionCurrent");
                }
            }
        }
        /// <summary>
        /// Collection of points describing convex hull for collected data points, or empty collection.
        /// <remarks>May change when data points are changed even when <see cref="IsCalculable"/> is <c>false</c>.</remarks>
        /// </summary>
        public ReadOnlyCollection<Point> ConvexEnvelopePoints {
            get { return m_ConvexEnvelopePoints.AsReadOnly(); }
        }
        /// <summary>
        /// <c>true</c> if <see cref="DataPoints"/> was imported; otherwise, <c>false</c>.
        /// </summary>
        public Boolean IsReady {
            get { return m_IsReady; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Snapshot"/> class.
        /// </summary>
        /// <param name="parent">Parent object of new snapshot.</param>
        public Snapshot (Zone parent)
            : base(parent) {
            var utcNow = DateTime.UtcNow;
            m_IsDisposed = false;
            m_Weights = null;
            m_AccessPointDescriptions = null;
            m_IsMerged = false;
            m_HiddenSsids = new List<String>();
            m_ActiveScanTargetCurrent = ActiveScanTarget.Disabled;
            m_DataPoints = new NotifyingList<DataPoint, Snapshot>(this);
            m_RectangularSurface = null;
            m_IsCalculable = false;
            m_ConvexEnvelopePoints = new List<Point>();
            m_BeginTime = utcNow;
            m_EndTime = m_BeginTime;
            m_Duration = m_EndTime - m_BeginTime;
            // The undo history is created with a capacity of 100.
            m_History = new UndoRedoHistory(100);
            m_CustomPositions = new NotifyingDictionary<Mac, Point>();
            m_CheckedBssids = new NotifyingList<Mac>();
            m_AccessPointBssidCurrent = null;
            m_IsReady = false;

            m_DataPoints.Changed += DataPoints_Changed;
            m_CustomPositions.Changed += CustomPositions_Changed;
            m_CheckedBssids.Changed += CheckedBssids_Changed;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Snapshot"/> class as a copy of a prototype.
        /// </summary>
        /// <param name="parent">Parent object of new snapshot.</param>
        /// <param name="prototype">Snapshot to use as prototype.</param>
        public Snapshot (Zone parent, Snapshot prototype)
            : base(parent, prototype) {
            m_IsDisposed = false;
            m_Weights = null;
            m_AccessPointDescriptions = null;
            m_IsMerged = prototype.m_IsMerged;
            m_HiddenSsids = new List<String>(prototype.m_HiddenSsids);
            m_ActiveScanTargetCurrent = prototype.m_ActiveScanTargetCurrent;
            // Data points are deep-copied with this snapshot as their owner. Derived data is left
            // null until recalculated, and the undo history starts empty.
            m_DataPoints = new NotifyingList<DataPoint, Snapshot>(this);
            m_RectangularSurface = null;
            m_IsCalculable = false;
            m_ConvexEnvelopePoints = new List<Point>();
            m_BeginTime = prototype.m_BeginTime;
            m_EndTime = prototype.m_EndTime;
            m_Duration = prototype.m_Duration;
            m_History = new UndoRedoHistory(100);
            m_CustomPositions = new NotifyingDictionary<Mac, Point>();
            m_CheckedBssids = new NotifyingList<Mac>();
            m_AccessPointBssidCurrent = prototype.m_AccessPointBssidCurrent;
            m_IsReady = false;

            foreach (DataPoint dataPointPrototype in prototype.m_DataPoints) {
                DataPoint dataPoint = new DataPoint(this, dataPointPrototype);
                m_DataPoints.Add(dataPoint);
            }
            foreach (var customPositionPair in prototype.m_CustomPositions) {
                m_CustomPositions.Add(customPositionPair.Key, customPositionPair.Value);
            }
            foreach (Mac checkedBssid in prototype.m_CheckedBssids) {
                m_CheckedBssids.Add(checkedBssid);
            }

            // Handlers are attached only after the copy loops, so filling the collections does not
            // trigger recalculations.
            m_DataPoints.Changed += DataPoints_Changed;
            m_CustomPositions.Changed += CustomPositions_Changed;
            m_CheckedBssids.Changed += CheckedBssids_Changed;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Snapshot"/> class merged from several prototypes.
        /// </summary>
        /// <param name="parent">Parent object of new snapshot.</param>
        /// <param name="prototypes">Array of snapshots to collect prototypes from.</param>
        public Snapshot (Zone parent, Snapshot[] prototypes)
            : base(parent) {
            if (prototypes == null) {
                throw new ParameterException("prototypes", prototypes);
            }

            // A single null prototype rejects the whole merge before any state is built.
            foreach (Snapshot prototype in prototypes) {
                if (prototype == null) {
                    throw new ParameterException("prototypes", prototypes);
                }
            }

            var utcNow = DateTime.UtcNow;
            m_IsDisposed = false;
            m_Weights = null;
            m_AccessPointDescriptions = null;
            m_IsMerged = true;
            m_HiddenSsids = new List<String>();
            m_ActiveScanTargetCurrent = ActiveScanTarget.Disabled;
            m_DataPoints = new NotifyingList<DataPoint, Snapshot>(this);
            m_RectangularSurface = null;
            m_IsCalculable = false;
            m_ConvexEnvelopePoints = new List<Point>();
            m_BeginTime = utcNow;
            m_EndTime = m_BeginTime;
            m_Duration = m_EndTime - m_BeginTime;
            m_History = new UndoRedoHistory(100);
            m_CustomPositions = new NotifyingDictionary<Mac, Point>();
            m_CheckedBssids = new NotifyingList<Mac>();
            m_AccessPointBssidCurrent = null;
            m_IsReady = false;

            for (Int32 i = 0; i < prototypes.Length; i++) {
                // Hidden SSIDs, custom positions and checked BSSIDs are merged with the first
                // occurrence winning. An earlier prototype's custom position for a BSSID is kept.
                foreach (String prototypeHiddenSsid in prototypes[i].m_HiddenSsids) {
                    if (!m_HiddenSsids.Contains(prototypeHiddenSsid)) {
                        m_HiddenSsids.Add(prototypeHiddenSsid);
                    }
                }
                foreach (DataPoint dataPointPrototype in prototypes[i].m_DataPoints) {
                    // The prototype index i is passed to each new data point, so points from
                    // different source snapshots can still be told apart after the merge.
                    DataPoint dataPoint = new DataPoint(this, i, dataPointPrototype.Position, dataPointPrototype.Time, dataPointPrototype.ScanResult);
                    // Two data points may not share a position, so a colliding point is nudged by
                    // 0.01 on both axes and checked again until it is unique. For example, a point
                    // at (3, 4) that already exists becomes (3.01, 4.01), then (3.02, 4.02) if
                    // that is taken as well.
                    while (!IsDataPointValid(dataPoint)) { // Conflict resolution
                        dataPoint = new DataPoint(this, i, new Point(dataPoint.Position.X + 0.01, dataPoint.Position.Y + 0.01), dataPoint.Time, dataPoint.ScanResult);
                    }
                    m_DataPoints.Add(dataPoint);
                }
                foreach (var customPositionPair in prototypes[i].m_CustomPositions) {
                    if (!m_CustomPositions.ContainsKey(customPositionPair.Key)) {
                        m_CustomPositions.Add(customPositionPair.Key, customPositionPair.Value);
                    }
                }
                foreach (Mac checkedBssid in prototypes[i].m_CheckedBssids) {
                    if (!m_CheckedBssids.Contains(checkedBssid)) {
                        m_CheckedBssids.Add(checkedBssid);
                    }
                }
            }

            // The handlers are attached only after merging, so the merged snapshot is not ready
            // and has no derived data until UpdateDataPointProperties is called.
            m_DataPoints.Changed += DataPoints_Changed;
            m_CustomPositions.Changed += CustomPositions_Changed;
            m_CheckedBssids.Changed += CheckedBssids_Changed;
        }

        /// <summary>
        /// Performs clean-ups when instance disposed.
        /// </summary>
        public override void Dispose () {
            if (!m_IsDisposed) {
                m_DataPoints.Changed -= DataPoints_Changed;
                // Points are removed from the end so the indexes stay valid. The handler is
                // detached first so removing points does not trigger a recalculation.
                for (Int32 i = m_DataPoints.Count - 1; 0 <= i; i--) {
                    m_DataPoints[i].Dispose();
                    m_DataPoints.RemoveAt(i);
                }
                m_History.Dispose();
                m_IsDisposed = true;
            }
            base.Dispose();
        }
        /// <summary>
        /// Searches other data points for <see cref="DataPoint.Position"/> conflict and returns result in a value.
        /// </summary>
        /// <param name="point">Data point to check.</param>
        /// <returns><c>true</c> if data point can be added; otherwise, <c>false</c>.</returns>
        public Boolean IsDataPointValid (DataPoint point) {
            Boolean result;

            if (point != null) {
                result = true;
                foreach (DataPoint containedPoint in m_DataPoints) {
                    if (containedPoint.Position == point.Position) {
                        result = false;
                        break;
                    }
                }
            }
            else {
                result = false;
            }

            return result;
        }
        /// <summary>
        /// Suspends updates on data point and convex envelope points changes until <see cref="EndDataPointTransaction"/> is not called.
        /// Prevents from expensive calculations.
        /// </summary>
        public void BeginDataPointTransaction () {
            // Calls must pair with EndDataPointTransaction. Calling Begin twice before End leaves
            // the handler detached, and calling End twice attaches it twice.
            m_DataPoints.Changed -= DataPoints_Changed;
        }
        /// <summary>
        /// Resumes updates on data point and convex envelope points changes after <see cref="BeginDataPointTransaction"/> was not called.
        /// Performs all recalculations when it needed.
        /// </summary>
        public void EndDataPointTransaction () {
            // This always recalculates once on close, even when nothing changed during the
            // transaction.
            m_DataPoints.Changed += DataPoints_Changed;
            UpdateDataPointProperties();
        }
        /// <summary>
        /// Manually updates properties affected by data points collection.
        /// </summary>
        public void UpdateDataPointProperties () {
            RaisePropertyChangedEvent("DataPointCount");
            // The order here matters. Descriptions must exist before weights, weights before the
            // surface, and the surface before interference, maxima and positions, because each
            // step reads the result of the one before it.
            m_ConvexEnvelopePoints = HeatmapEngine.GetConvexEnvelopePoints(m_DataPoints.Select(o => o.Position));
            UpdateTimeProperties();
            m_AccessPointDescriptions = CreateRawAccessPointDescriptionsFor(m_DataPoints);
            m_Weights = CreateWeightDescriptionsFor(m_DataPoints, m_AccessPointDescriptions.Values);
            // The search radius is the zone's data point radius multiplied by the map scale. For
            // example, a radius of 2 on a scale of 10 gives 20. When this returns false, the
            // snapshot is not calculable and the surface output is not used below.
            IsCalculable = HeatmapEngine.TryRecalculate(new ReadOnlyCollection<Mac>(m_AccessPointDescriptions.Keys.ToList()), m_Weights, Parent.DataPointRadius * Parent.MapScale, out m_RectangularSurface);
            // Interference is written into the interpolated surface weights when the snapshot is
            // calculable, and into the raw per-point weights otherwise. It runs on packs that were
            // just rebuilt, so interference is never added twice to the same pack.
            RecalculateInterferenceValues(m_IsCalculable ? m_RectangularSurface.Weights.Values : m_Weights.Values, m_AccessPointDescriptions.Values);
            RecalculateMaxWeightBundlesFor(m_AccessPointDescriptions.Values, m_Weights);
            RecalculateAutoPositionsFor(m_AccessPointDescriptions.Values, m_Weights, m_CustomPositions);
            // This runs after the descriptions are rebuilt, so that checked BSSIDs no longer seen
            // in any data point are dropped.
            RemoveUnactualCheckedBssids();
            m_IsReady = true;
            RaiseDataPointsUpdatedEvent();
            MarkAsChanged(DateTime.UtcNow);
        }
        /// <summary>
        /// Checks current collection of checked bssids for actuality, and removes every non-actual bssid's.
        /// </summary>
        private void RemoveUnactualCheckedBssids () {
            for (Int32 i = m_CheckedBssids.Count - 1; 0 <= i; i--){
                if (!m_AccessPointDescriptions.ContainsKey(m_CheckedBssids[i])) {
                    m_CheckedBssids.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Gets weight data point for specified position.
        /// </summary>
        /// <param name="position">A position to check.</param>
        /// <param name="weight">A reference to place weight description to.</param>
        /// <returns><c>true</c> if matching point was found; otherwise, <c>false</c>.</returns>
        public Boolean TryGetWeightDescriptionForPoint (Point position, out WgPack weight) {
            weight = null;
            // This returns false without a lookup until a surface has been calculated.
            return m_IsCalculable && HeatmapEngine.TryGetWeightForPosition(m_RectangularSurface, position, out weight);
        }
        /// <summary>
        /// Gets a new surface for specified access point parameter.
        /// </summary>
        /// <param name="bssid">Requested access point BSSID.</param>
        /// <param name="type">Access point parameter to get values.</param>
        /// <returns>New surface for parameter specified.</returns>
        public Surface GetSurfaceFor (Mac bssid, AccessPointParameterType type) {
            if (!Enum.IsDefined(typeof(AccessPointParameterType), type)) {
                throw new ParameterException("type", type);
            }
            // Surfaces need the rectangular surface, which exists only after a successful
            // recalculation.
            if (!m_IsCalculable) {
                throw new StateException();
            }
            return new Surface(m_RectangularSurface.Triangulation, GetWeightForPoint, m_RectangularSurface.Weights, bssid, type);
        }
        /// <summary>
        /// Gets a weight for specified data point.
        /// </summary>
        /// <param name="position">A point to find data for.</param>
        /// <param name="parameters">Funcion parameters.</param>
        /// <returns>Weight for data point specified.</returns>
        private Double GetWeightForPoint (Point position, params Object[] parameters) {
            // The parameters are expected in the order weights, BSSID, parameter type, matching
            // the arguments passed to Surface in GetSurfaceFor.
            IReadOnlyDictionary<Point, WgPack> weights = parameters[0] as IReadOnlyDictionary<Point, WgPack>;
            if (weights != null) {
                Mac bssid;
                Object arg = parameters[1];
                if (arg is Mac) {
                    bssid = (Mac) arg;
                    arg = parameters[2];
                    if (arg is AccessPointParameterType) {
                        AccessPointParameterType type = (AccessPointParameterType)arg;
                        return weights[position][bssid][type];
                    }
                }
            }
            throw new ParameterException("parameters", parameters);
        }

        /// <summary>
        /// Creates unnormalized access point description collection for current data points collection.
        /// </summary>
        /// <param name="points">Collection of data points.</param>
        /// <returns>Unnormalized access point description collection.</returns>
        private static ReadOnlyDictionary<Mac, AccessPointDescription> CreateRawAccessPointDescriptionsFor (IReadOnlyList<DataPoint> points) {
            Dictionary<Mac, AccessPointDescription> descriptions = new Dictionary<Mac, AccessPointDescription>();

            // The walk goes from the last data point back to the first, so the scalar fields of
            // each description (SSID, channel, time and so on) come from the latest point that saw
            // that BSSID. The count still covers every point.
            for (Int32 i = points.Count - 1; 0 <= i; i--) { // Start from end to have certain order of similar descriptions
                DataPoint point = points[i];

                foreach (AccessPointScanResult result in point.ScanResult.Registry.Values) {
                    AccessPointDescription description;
                    if (!descriptions.TryGetValue(result.Bssid, out description)) {
                        description = new AccessPointDescription(result.Bssid);
                        description.Ssid            = result.Ssid;
                        description.IsHidden        = result.IsHidden;
                        description.Channel         = result.Channel;
                        description.PhyTypes        = result.PhyTypes;
                        description.SecurityTypes   = result.SecurityTypes;
                        description.Time            = point.Time;
                        descriptions.Add(result.Bssid, description);
                    }
                    description.DataPointCount++;
                }
            }

            return new ReadOnlyDictionary<Mac, AccessPointDescription>(descriptions);
        }
        /// <summary>
        /// Creates weight pack collection for specified data points and their access point descriptions.
        /// </summary>
        /// <param name="points">Collection of data points.</param>
        /// <param name="descriptions">Collection of access point descriptions.</param>
        /// <returns>New weight pack collection.</returns>
        private static ReadOnlyDictionary<Point, WgPack> CreateWeightDescriptionsFor(IEnumerable<DataPoint> points, IReadOnlyCollection<AccessPointDescription> descriptions) {
            Dictionary<Point, WgPack> weights = new Dictionary<Point, WgPack>();

            foreach (DataPoint point in points) {
                weights.Add(point.Position, CreateWeightDescription(point, descriptions));
            }

            return new ReadOnlyDictionary<Point, WgPack>(weights);
        }
        /// <summary>
        /// Creates weight pack for spefified data point and its access point descriptions.
        /// </summary>
        /// <param name="point">A data points.</param>
        /// <param name="descriptions">Collection of access point descriptions.</param>
        /// <returns>New weight pack.</returns>
        private static WgPack CreateWeightDescription(DataPoint point, IReadOnlyCollection<AccessPointDescription> descriptions) {
            if (descriptions == null) {
                throw new ParameterException("descriptions", descriptions);
            }

            // Every pack gets one box per known BSSID. A BSSID not seen at this point gets an
            // empty box, so later lookups by BSSID do not fail.
            WgPack weightPack = new WgPack(10);
            foreach (AccessPointDescription description in descriptions) {
                AccessPointScanResult result;
                WgBox box;
                if (point.ScanResult.Registry.TryGetValue(description.Bssid, out result)) {
                    box = new WgBox();
                    box.Rssi = result.Rssi;
                    box.Noise = result.Noise;
                    box.Transmit = result.Transmit;
                    box.Download = result.HttpDownload;
                    box.Upload = result.HttpUpload;
                    box.IperfTcpDownload = result.IperfTcpDownload;
                    box.IperfTcpUpload = result.IperfTcpUpload;
                    box.IperfUdpDownload = result.IperfUdpDownload;
                    box.IperfUdpUpload = result.IperfUdpUpload;
                    box.IperfUdpJitter = result.IperfUdpJitter;
                }
                else {
                    box = new WgBox();
                }
                weightPack[description.Bssid] = box;
            }

            return weightPack;
        }
        /// <summary>
        /// Calculates and adds <see cref="AccessPointParameterType.Interference"/> parameter to weight pack.
        /// </summary>
        /// <param name="weights">Collection of calculable weight packs.</param>
        /// <param name="descriptions">Collection of calculable access point descriptions.</param>
        /// <remarks>Shall not be called more than once because it will add wrong interference values.</remarks>
        private static void RecalculateInterferenceValues (IEnumerable<WgPack> weights, IEnumerable<AccessPointDescription> descriptions) {
            // For each access point, this collects the other BSSIDs on an intersecting channel,
            // leaving out itself and any BSSID that belongs to the same device. The work is done
            // once here rather than once per weight pack.
            List<(Mac origin, List<Mac> intersected)> origins = new List<(Mac origin, List<Mac> intersected)>();
            foreach (AccessPointDescription originDescription in descriptions) {
                List<Mac> intersectedDescriptionBssids = new List<Mac>();
                foreach (AccessPointDescription intersectedDescription in descriptions) {
                    if (intersectedDescription != originDescription &&
                        !Mac.IsSameDevice(intersectedDescription.Bssid, originDescription.Bssid) &&
                        Channel.IsIntersects(intersectedDescription.Channel, originDescription.Channel)) {
                        intersectedDescriptionBssids.Add(intersectedDescription.Bssid);
                    }
                }
                origins.Add((originDescription.Bssid, intersectedDescriptionBssids));
            }
            // Each weight pack gets its own task, and every task shares the same read-only origins
            // list. The call blocks until all packs are filled.
            Task.WaitAll(weights.Select(o => Task.Factory.StartNew(RecalculateInterferenceValues, (o, origins))).ToArray());
        }
        /// <summary>
        /// Kernel code for <see cref="RecalculateInterferenceValues(IEnumerable{WgPack},IEnumerable{AccessPointDescription})"/>.
        /// </summary>
        /// <param name="args">Arguments for methhod: weights, descriptions.</param>
        private static void RecalculateInterferenceValues (Object args) {
            Double max, rssi;
            WgPack weight;
            List<(Mac origin, List<Mac> intersected)> origins;
            
            ITuple tuple = args as ITuple;
            // The argument must be a tuple of exactly a weight pack and the origins list. Anything
            // else is ignored silently.
            if (tuple != null && tuple.Length == 2 &&
                (weight = tuple[0] as WgPack) != null &&
                (origins = tuple[1] as List<(Mac origin, List<Mac> intersected)>) != null) {

                foreach (var origin in origins) {
                    Mac originBssid = origin.origin;
                    List<Mac> intersectedDescriptionBssids = origin.intersected;
                    // Interference is the strongest RSSI among the intersecting access points at
                    // this position. It starts at the RSSI minimum, so it stays at that minimum
                    // when there are none.
                    max = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi);
                    foreach (Mac bssid in intersectedDescriptionBssids) {
                        rssi = weight[bssid].Rssi;
                        if (max < rssi) {
                            max = rssi;
                        }
                    }
                    weight[originBssid].Interference = max;
                }
            }
        }
        /// <summary>
        /// Fills maximal values of every access point parameter for each access point description.
        /// </summary>
        /// <param name="descriptions">Collection of access point descriptions.</param>
        /// <param name="weights">Collection of weight packs by position.</param>
        private static void RecalculateMaxWeightBundlesFor(IReadOnlyCollection<AccessPointDescription> descriptions, IReadOnlyDictionary<Point, WgPack> weights) {
            Array types = Enum.GetValues(typeof(AccessPointParameterType));
            foreach (AccessPointDescription description in descriptions) {
                foreach (AccessPointParameterType type in types) {
                    // When a parameter has no value at a position, that position contributes NaN.
                    // Max over doubles treats NaN as smaller than any number, so the result is NaN
                    // only when no position has a value.
                    description.MaxValues.Add(type, weights.Values.Max(o => o[description.Bssid].TryGetParameterValue(type, out Double value) ? value : Double.NaN));
                }
            }
        }
        /// <summary>
        /// Calculates automatic positions of access points from the points of strongest signal and applies user-set positions.
        /// </summary>
        /// <param name="descriptions">Collection of access point descriptions.</param>
        /// <param name="weights">Collection of weight packs by position.</param>
        /// <param name="customs">User-set positions by BSSID.</param>
        private static void RecalculateAutoPositionsFor (IReadOnlyCollection<AccessPointDescription> descriptions, IReadOnlyDictionary<Point, WgPack> weights, IReadOnlyDictionary<Mac, Point> customs) {
            List<Point> matches;
            Double value, max;

            foreach (AccessPointDescription description in descriptions) {
                matches = new List<Point>();
                // Every position with the highest RSSI is kept. Ties are averaged, so equal peaks
                // at (0, 0) and (4, 2) give an auto position of (2, 1). With no readings at all,
                // the auto position is the default point.
                max = Double.MinValue;

                foreach (KeyValuePair<Point, WgPack> pair in weights) {
                    if (pair.Value[description.Bssid].TryGetParameterValue(AccessPointParameterType.Rssi, out value)) {
                        if (max < value) {
                            max = value;
                            matches.Clear();
                            matches.Add(pair.Key);
                        }
                        else if (value == max) {
                            matches.Add(pair.Key);
                        }
                    }
                }

                description.AutoPosition = matches.Count == 0 ? new Point() : matches.Count == 1 ? matches[0] : new Point(matches.Average(o => o.X), matches.Average(o => o.Y));
                UpdatePositionFor(description, customs);
            }
        }

        private static void UpdatePositionFor (AccessPointDescription description, IReadOnlyDictionary<Mac, Point> customs) {
            // A user-set position always overrides the auto position for the same BSSID.
            description.Position = customs.TryGetValue(description.Bssid, out Point custom) ? custom : description.AutoPosition;
        }

        /// <summary>
        /// Updates time-related properties according to data-points collection.
        /// </summary>
        private void UpdateTimeProperties () {
            DateTime beginTime;
            DateTime endTime;
            // With no data points, both times fall back to the creation time, so the duration is
            // zero. Each change event fires only when that value actually differs.
            if (m_DataPoints.Count != 0) {
                beginTime = DateTime.MaxValue;
                endTime = DateTime.MinValue;
                foreach (DataPoint point in m_DataPoints) {
                    DateTime time = point.Time;
                    if (time < beginTime) {
                        beginTime = time;
                    }
                    if (endTime < time) {
                        endTime = time;
                    }
                }
            }
            else {
                beginTime = base.CreationTime;
                endTime = base.CreationTime;
            }
            TimeSpan duration = endTime - beginTime;
            if (m_BeginTime != beginTime) {
                m_BeginTime = beginTime;
                RaisePropertyChangedEvent("BeginTime");
            }
            if (m_EndTime != endTime) {
                m_EndTime = endTime;
                RaisePropertyChangedEvent("EndTime");
            }
            if (m_Duration != duration) {
                m_Duration = duration;
                RaisePropertyChangedEvent("Duration");
            }
        }
        /// <summary>
        /// Updates all properties affected by <see cref="DataPoint"/> collection.
        /// Handler of <see cref="m_DataPoints"/> collection changes.
        /// </summary>
        /// <param name="sender">The dynamic (load-on-demand) <see cref="DataPoint"/> collection in which changes took place.</param>
        /// <param name="args">Notifying collection change information.</param>
        /// <remarks>Subscribed event gets raised when the list changed. Suspend its changes to prevent calculation.</remarks>
        private void DataPoints_Changed (Object sender, NotifyingCollectionChangedEventArgs<Int32, DataPoint> args) {
            if (sender is NotifyingList<DataPoint, Snapshot>) {
                UpdateDataPointProperties();
            }
        }
        /// <summary>
        /// Gets a value that shows if there are values for requested BSSID.
        /// </summary>
        /// <param name="bssid">Access point MAC address.</param>
        /// <param name="type">Access point parameter type.</param>
        /// <returns><c>true</c> if there are data points found; otherwise, <c>false</c>.</returns>
        public Boolean HasValuesFor (Mac bssid, AccessPointParameterType type) {
            // Weights stay null until the first recalculation, so this requires
            // UpdateDataPointProperties to have run.
            return m_Weights.Any(o => o.Value[bssid].HasParameterValue(type));
        }
        /// <summary>
        /// Updates all properties affected by custom position list.
        /// Handler of <see cref="m_CustomPositions"/> collection changes.
        /// </summary>
        private void CustomPositions_Changed (Object sender, NotifyingCollectionChangedEventArgs<Mac, Point> args) {
            NotifyingDictionary<Mac, Point> customPositions = sender as NotifyingDictionary<Mac, Point>;
            if (customPositions != null) {
                // The element indexes here are BSSID keys; keys without a current description are
                // skipped. A reset restores the auto position of every description.
                if (args.Type == NotifyingCollectionChangeType.Reset && m_AccessPointDescriptions != null) {
                    foreach (var description in m_AccessPointDescriptions.Values) {
                        UpdatePositionFor(description, customPositions);
                    }
                }
                else if (m_AccessPointDescriptions != null) {
                    foreach (var element in args.OldElements) {
                        if (m_AccessPointDescriptions.TryGetValue(element.Index, out AccessPointDescription description)) {
                            UpdatePositionFor(description, customPositions);
                        }
                    }
                    foreach (var element in args.NewElements) {
                        if (m_AccessPointDescriptions.TryGetValue(element.Index, out AccessPointDescription description)) {
                            UpdatePositionFor(description, customPositions);
                        }
                    }
                }

                MarkAsChanged(DateTime.UtcNow);
            }
        }
        /// <summary>
        /// Gets a new collection of surfaces for specified access point parameter.
        /// </summary>
        /// <param name="descriptions">Requested access point descriptions.</param>
        /// <param name="type">Access point parameter to get values.</param>
        /// <returns>A collection of new surface for each access point description requested.</returns>
        public List<Surface> GetSurfacesFor (IEnumerable<AccessPointDescription> descriptions, AccessPointParameterType type) {
            if (descriptions == null || descriptions.Any(o => o == null)) {
                throw new ParameterException("descriptions", descriptions);
            }
            if (!Enum.IsDefined(typeof(AccessPointParameterType), type)) {
                throw new ParameterException("type", type);
            }
            List<Surface> result = new List<Surface>();
            foreach (AccessPointDescription description in descriptions) {
                result.Add(GetSurfaceFor(description.Bssid, type));
            }
            return result;
        }
        /// <summary>
        /// Gets new surfaces for all specified access points and returns them as collection of lists of phy types.
        /// </summary>
        /// <param name="descriptions">Requested access point descriptions.</param>
        /// <param name="type">Access point parameter to get values.</param>
        /// <returns>A dictionary of new surface for each PHY type requested.</returns>
        public Dictionary<PhyType, List<Surface>> GetSurfacesForPhyType(IEnumerable<AccessPointDescription> descriptions, AccessPointParameterType type) {
            if (descriptions == null || descriptions.Any(o => o == null)) {
                throw new ParameterException("descriptions", descriptions);
            }
            if (!Enum.IsDefined(typeof(AccessPointParameterType), type)) {
                throw new ParameterException("type", type);
            }
            // PHY types are walked in this fixed order, and one surface instance is shared across
            // every PHY list that the description supports.
            PhyType[] phyTypes = new PhyType[] { PhyType.B, PhyType.A, PhyType.G, PhyType.N, PhyType.H, PhyType.AC, PhyType.Ax }; // Using ordered list is essential
            Dictionary<PhyType, List<Surface>> result = new Dictionary<PhyType, List<Surface>>(phyTypes.Length);
            foreach (AccessPointDescription description in descriptions) {
                Surface surface = null;
                foreach (PhyType phy in phyTypes) {
                    if (description.PhyTypes.HasFlag(phy)) {
                        List<Surface> list;
                        if (!result.TryGetValue(phy, out list)) {
                            list = new List<Surface>();
                            result.Add(phy, list);
                        }
                        if (surface == null) {
                            surface = GetSurfaceFor(description.Bssid, type);
                        }
                        list.Add(surface);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Updates all properties affected by checked BSSIDs list.
        /// Handler of <see cref="m_CheckedBssids"/> collection changes.
        /// </summary>
        private void CheckedBssids_Changed (Object sender, NotifyingCollectionChangedEventArgs<Int32, Mac> args) {
            if (sender is NotifyingList<Mac>) {
                MarkAsChanged(DateTime.UtcNow);
            }
        }
        /// <summary>
        /// Gets value of check state for specified access point.
        /// </summary>
        /// <param name="bssid">BSSID to get check state for.</param>
        /// <returns>Value of check status for robot.</returns>
        public Boolean GetCheckStateOrDefault (Mac bssid) {
            return m_CheckedBssids.Contains(bssid);
        }
        /// <summary>
        /// Adds or removes specified access point from list of checked ones.
        /// </summary>
        /// <param name="bssid">BSSID to add or remove from check list.</param>
        /// <param name="state">Value of check status for robot.</param>
        public void SetOrRemoveCheckState (Mac bssid, Boolean state) {
            if (state && !m_CheckedBssids.Contains(bssid)) {
                m_CheckedBssids.Add(bssid);
            }
            else if (!state && m_CheckedBssids.Contains(bssid)) {
                m_CheckedBssids.Remove(bssid);
            }
        }
        /// <summary>
        /// raises the DataPointsUpdated event.
        /// </summary>
        private void RaiseDataPointsUpdatedEvent () {
            OnDataPointsUpdated(EventArgs.Empty);
        }
        /// <summary>
        /// Raises the DataPointsUpdated event.
        /// </summary>
        /// <param name="args">arguments for the event to be raised.</param>
        private void OnDataPointsUpdated (EventArgs args) {
            DataPointsUpdated?.Invoke(this, args);
        }
    }
}
