/*
 * Holds a survey made over a map image: scan points whose weights may carry network scan results,
 * along with a name, a scale and per-network settings, and it answers queries about networks and
 * interpolated values. Scan points are grouped into parts, and each part gets its own convex
 * envelope and triangulation. UpdateTriangulations rebuilds these on a background task after every
 * point edit and after a merge. A snapshot built from a map is editable, and all edits go to its
 * first part; a snapshot merged from others is read-only and keeps one part per source part. The
 * m_SyncRoot lock guards the point lists and the derived part data, so readers copy lists under it
 * and return the copies.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using LorlaTo.Core.Data;
using LorlaTo.Core.Exceptions;
using LorlaTo.Survey.II;

namespace LorlaTo.Core.Survey
{
    /// <summary>
    /// Has two public constructors. The map constructor yields an editable snapshot with one part.
    /// The collection constructor yields a read-only merge, and AddPoint, AddRangePoints,
    /// RelocatePoint and RemovePoint then throw InvalidOperationException.
    /// </summary>
    public class Snapshot
    {
        /// <summary>
        /// Locked around every read or write of the scan point lists and of each part's envelope
        /// and triangulation, because UpdateTriangulations runs on a task-pool thread.
        /// </summary>
        private readonly Object m_SyncRoot;
        /// <summary>
        /// Set by the setters and point edits below when they change something. It is cleared only
        /// by assigning HasChanges from outside.
        /// </summary>
        private Boolean m_HasChanges;

        private String m_Name;
        private String m_Description;

        private readonly Image m_MapImage;
        private Size m_MapSize;

        private Single m_PixelsPerMeter;
        private Single m_GuessAreaDiameter;

        /// <summary>
        /// In an editable snapshot this is the same list object as m_Parts[0].m_ScanPoints, so
        /// edits to the first part appear here. In a merged snapshot it is a separate concatenation
        /// of all source parts' points.
        /// </summary>
        private readonly List<Vertex> m_ScanPoints;

        /// <summary>
        /// Each part is triangulated on its own, so points from different merged snapshots are
        /// never joined into one mesh.
        /// </summary>
        private readonly List<Part> m_Parts;

        /// <summary>
        /// Written only by UpdateTriangulations. It stays false until a run finds every part able
        /// to build an expanded triangulation.
        /// </summary>
        private Boolean m_IsCalculable;

        /// <summary>
        /// Fixed by the constructor: false for the map constructor and true for the merge
        /// constructor.
        /// </summary>
        private readonly Boolean m_IsReadOnly;

        public Boolean HasChanges
        {
            get
            {
                return m_HasChanges;
            }
            set
            {
                m_HasChanges = value;
            }
        }

        public String Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                if (value == null)
                    throw new PropertyAssignmentException(value, "Name");

                if (m_Name != value)
                {
                    m_Name = value;
                    m_HasChanges = true;
                }
            }
        }

        public String Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                if (value == null)
                    throw new PropertyAssignmentException(value, "Description");

                if (m_Description != value)
                {
                    m_Description = value;
                    m_HasChanges = true;
                }
            }
        }

        /// <summary>
        /// Earliest Time among scan points whose weight is a ScanResult. If there are none, for
        /// example with no points at all, it stays DateTime.MaxValue.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                var time = DateTime.MaxValue;
                lock (m_SyncRoot)
                {
                    foreach (var vertex in m_ScanPoints)
                    {
                        var result = vertex.Weight as ScanResult;
                        if (result != null && result.Time < time)
                        {
                            time = result.Time;
                        }
                    }
                }

                return time;
            }
        }

        /// <summary>
        /// Latest Time among scan points whose weight is a ScanResult. If there are none, it stays
        /// DateTime.MinValue, so StartTime can then be later than EndTime.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                var time = DateTime.MinValue;
                lock (m_SyncRoot)
                {
                    foreach (var vertex in m_ScanPoints)
                    {
                        var result = vertex.Weight as ScanResult;
                        if (result != null && time < result.Time)
                        {
                            time = result.Time;
                        }
                    }
                }

                return time;
            }
        }

        public Image MapImage
        {
            get
            {
                return m_MapImage;
            }
        }

        public Size MapSize
        {
            get
            {
                return m_MapSize;
            }
        }

        public Single PixelsPerMeter
        {
            get
            {
                return m_PixelsPerMeter;
            }
            // Zero and negative values are rejected, so the division below never uses a zero
            // divisor when starting from a valid scale.
            set
            {
                if (value <= 0f)
                    throw new PropertyAssignmentException(value, "PixelsPerMeter");

                if (m_PixelsPerMeter != value)
                {
                    // Scales GuessAreaDiameter by the same ratio as the scale change. For example,
                    // going from 100 to 200 with a diameter of 3 gives (200 / 100) * 3 = 6. This
                    // must run before m_PixelsPerMeter is overwritten, because it reads the old
                    // value.
                    m_GuessAreaDiameter = (value / m_PixelsPerMeter) * m_GuessAreaDiameter;
                    m_PixelsPerMeter = value;
                    m_HasChanges = true;
                }
            }
        }

        public Single GuessAreaDiameter
        {
            get
            {
                return m_GuessAreaDiameter;
            }
            set
            {
                if (value <= 0)
                    throw new PropertyAssignmentException(value, "GuessAreaDiameter");

                if (m_GuessAreaDiameter != value)
                {
                    m_GuessAreaDiameter = value;
                    m_HasChanges = true;
                }
            }
        }

        public Int32 ScanPointCount
        {
            get
            {
                return m_ScanPoints.Count;
            }
        }

        public Boolean IsCalculable
        {
            get
            {
                return m_IsCalculable;
            }
        }

        public Boolean IsReadOnly
        {
            get
            {
                return m_IsReadOnly;
            }
        }

        private readonly List<Mac> m_SelectedBssids;

        /// <summary>
        /// The getter returns the live list, so a caller who edits it directly does not set
        /// HasChanges.
        /// </summary>
        public List<Mac> SelectedBssids
        {
            get
            {
                return m_SelectedBssids;
            }
            set
            {
                if (value == null)
                    throw new PropertyAssignmentException(value, "SelectedBssids");

                // Copies the input before clearing. That way, assigning the property its own
                // current list does not leave it empty.
                var bssids = new List<Mac>(value);
                m_SelectedBssids.Clear();
                m_SelectedBssids.AddRange(bssids);
                m_HasChanges = true;
            }
        }

        private readonly List<String> m_ActiveScanProfiles;

        public List<String> ActiveScanProfiles
        {
            get
            {
                return m_ActiveScanProfiles;
            }
            set
            {
                if (value == null)
                    throw new PropertyAssignmentException(value, "ActiveScanProfiles");

                m_ActiveScanProfiles.Clear();
                m_ActiveScanProfiles.AddRange(value as IEnumerable<String>);
                m_HasChanges = true;
            }
        }

        private readonly Dictionary<Mac, String> m_Aliases;

        /// <summary>
        /// AliasList, CustomGroups and AccessPointLocations hand out the snapshot's own
        /// dictionaries. Callers edit them in place, and those edits do not set HasChanges.
        /// </summary>
        public Dictionary<Mac, String> AliasList
        {
            get
            {
                return m_Aliases;
            }
        }

        private readonly Dictionary<String, List<Mac>> m_CustomGroups;

        public Dictionary<String, List<Mac>> CustomGroups
        {
            get
            {
                return m_CustomGroups;
            }
        }

        /// <summary>
        /// Entries here override the RSSI-based estimate in GetAccessPointsLocationsFor.
        /// </summary>
        private readonly Dictionary<Mac, PointF> m_AccessPointLocations;

        public Dictionary<Mac, PointF> AccessPointLocations
        {
            get
            {
                return m_AccessPointLocations;
            }
        }

        /// <summary>
        /// Returns a copy of the list taken under the lock, so callers can enumerate while points
        /// are being added. The Vertex objects themselves are shared.
        /// </summary>
        public IEnumerable<Vertex> AllScanPoints
        {
            get
            {
                List<Vertex> readonlyList;

                lock (m_SyncRoot)
                {
                    readonlyList = new List<Vertex>(m_ScanPoints);
                }

                return readonlyList;
            }
        }

        /// <summary>
        /// Gives one copied list per part, in part order.
        /// </summary>
        public IEnumerable<IEnumerable<Vertex>> ScanPointGroups
        {
            get
            {
                List<IEnumerable<Vertex>> readonlyList;

                lock (m_SyncRoot)
                {
                    readonlyList = m_Parts.Select(o => (IEnumerable<Vertex>)new List<Vertex>(o.m_ScanPoints)).ToList();
                }

                return readonlyList;
            }
        }

        /// <summary>
        /// Gives one entry per part, in part order. An entry is null when that part has fewer than
        /// three points or its expanded triangulation could not be built.
        /// </summary>
        public IEnumerable<DelaunayTriangulation> Triangulations
        {
            get
            {
                List<DelaunayTriangulation> readonlyList;

                lock (m_SyncRoot)
                {
                    readonlyList = m_Parts.Select(o => o.m_Triangulation).ToList();
                }

                return readonlyList;
            }
        }

        /// <summary>
        /// Gives one copied envelope list per part, taken from the values UpdateTriangulations last
        /// stored.
        /// </summary>
        public IEnumerable<IEnumerable<Vertex>> ConvexEnvelopeVertices
        {
            get
            {
                List<IEnumerable<Vertex>> readonlyList;

                lock (m_SyncRoot)
                {
                    readonlyList = m_Parts.Select(o => (IEnumerable<Vertex>)new List<Vertex>(o.m_ConvexEnvelopeScanPoints)).ToList();
                }

                return readonlyList;
            }
        }

        /// <summary>
        /// Shared setup for both public constructors. It leaves the map, the scale, m_ScanPoints
        /// and the parts' contents for the constructors to fill in.
        /// </summary>
        private Snapshot()
        {
            m_SyncRoot = new Object();
            m_HasChanges = false;

            m_Name = string.Empty;
            m_Description = string.Empty;

            m_Parts = new List<Part>();
            m_IsCalculable = false;

            m_SelectedBssids = new List<Mac>();
            m_ActiveScanProfiles = new List<String>();
            m_Aliases = new Dictionary<Mac, String>();
            m_CustomGroups = new Dictionary<String, List<Mac>>();
            m_AccessPointLocations = new Dictionary<Mac, PointF>();
        }

        /// <summary>
        /// Creates an editable snapshot with one empty part. The default scale is 100 pixels per
        /// meter and the default guess diameter is 3.
        /// </summary>
        public Snapshot(Image map) : this()
        {
            if (map == null)
                throw new ParameterException("map", map);

            var part = new Part();
            m_Parts.Add(part);

            m_IsReadOnly = false;
            m_ScanPoints = part.m_ScanPoints;

            // The map is cloned, so RotateMapImage turns only this snapshot's image and never the
            // caller's.
            m_MapImage = map.Clone() as Image;
            m_MapSize = m_MapImage.Size;

            m_PixelsPerMeter = 100f;
            m_GuessAreaDiameter = 3f;
        }

        /// <summary>
        /// Merges snapshots into a read-only one. Every source part becomes its own part with a
        /// copied point list. The map, scale and guess diameter come from the first snapshot.
        /// Aliases are merged so that a later snapshot wins for the same key.
        /// </summary>
        public Snapshot(IEnumerable<Snapshot> collection) : this()
        {
            if (collection == null)
                throw new ParameterException("collection", collection);

            var mapImageNotSetted = true;
            m_IsReadOnly = true;
            m_ScanPoints = new List<Vertex>();

            foreach (var snapshot in collection)
            {
                // A null element anywhere aborts the merge, even after earlier snapshots have been
                // taken in.
                if (snapshot == null)
                    throw new ParameterException("collection", collection);

                foreach (var part in snapshot.m_Parts)
                {
                    var newPart = new Part(part.m_ScanPoints);
                    m_Parts.Add(newPart);
                    m_ScanPoints.AddRange(part.m_ScanPoints);
                }

                if (mapImageNotSetted)
                {
                    mapImageNotSetted = false;

                    m_MapImage = snapshot.m_MapImage.Clone() as Image;
                    m_MapSize = m_MapImage.Size;

                    m_PixelsPerMeter = snapshot.m_PixelsPerMeter;
                    m_GuessAreaDiameter = snapshot.m_GuessAreaDiameter;
                }

                foreach (var alias in snapshot.m_Aliases)
                {
                    m_Aliases[alias.Key] = alias.Value;
                }
            }

            // Still true only when the collection was empty, since the first snapshot always sets
            // the map.
            if (mapImageNotSetted)
                throw new ParameterException("collection", collection);

            // Builds the triangulations in the background. IsCalculable stays false until this
            // task finishes.
            Task.Factory.StartNew(UpdateTriangulations);
        }

        /// <summary>
        /// Appends to the first part. The triangulations and IsCalculable are updated later by the
        /// scheduled task, not before this method returns.
        /// </summary>
        public void AddPoint(Vertex vertex)
        {
            if (vertex == null)
                throw new ParameterException("vertex", vertex);

            if (m_IsReadOnly)
                throw new InvalidOperationException("Couldn't add the specified vertex to the snapshot, because it is read-only.");

            lock (m_SyncRoot)
            {
                m_Parts[0].m_ScanPoints.Add(vertex);
            }

            Task.Factory.StartNew(UpdateTriangulations);
            m_HasChanges = true;
        }

        public void AddRangePoints(IEnumerable<Vertex> vertices)
        {
            if (vertices == null)
                throw new ParameterException("vertices", vertices);

            if (m_IsReadOnly)
                throw new InvalidOperationException("Couldn't add the specified vertex to the snapshot, because it is read-only.");

            // Checks every item before adding any, so a null item leaves the points unchanged. The
            // sequence is enumerated twice, once here and once in AddRange.
            foreach (var vertex in vertices)
            {
                if (vertex == null)
                    throw new ParameterException("vertices", vertices);
            }

            lock (m_SyncRoot)
            {
                m_Parts[0].m_ScanPoints.AddRange(vertices);
            }

            Task.Factory.StartNew(UpdateTriangulations);
            m_HasChanges = true;
        }

        /// <summary>
        /// Replaces the vertex with a new one at the same index that keeps its weight. The caller's
        /// reference is therefore no longer in the list. If the vertex is not in the first part,
        /// nothing changes and no rebuild is scheduled.
        /// </summary>
        public void RelocatePoint(Vertex vertex, Vector location)
        {
            if (vertex == null)
                throw new ParameterException("vertex", vertex);

            if (m_IsReadOnly)
                throw new InvalidOperationException("Couldn't relocate the specified vertex in the snapshot, because it is read-only.");

            var index = 0;
            lock (m_SyncRoot)
            {
                index = m_Parts[0].m_ScanPoints.IndexOf(vertex);
                if (index != -1)
                {
                    vertex = new Vertex(location, vertex.Weight);
                    m_Parts[0].m_ScanPoints[index] = vertex;
                }
            }

            if (index != -1)
            {
                Task.Factory.StartNew(UpdateTriangulations);
                m_HasChanges = true;
            }
        }

        /// <summary>
        /// A null vertex removes the last point of the first part; an empty part then means no
        /// change. Otherwise the first matching vertex is removed. A rebuild is scheduled only when
        /// something was removed.
        /// </summary>
        public void RemovePoint(Vertex vertex)
        {
            if (m_IsReadOnly)
                throw new InvalidOperationException("Couldn't remove the specified vertex from the snapshot, because it is read-only.");

            Boolean changesWereMade = false;
            lock (m_SyncRoot)
            {
                if (vertex == null)
                {
                    if (m_Parts[0].m_ScanPoints.Count != 0)
                    {
                        m_Parts[0].m_ScanPoints.RemoveAt(m_Parts[0].m_ScanPoints.Count - 1);
                        changesWereMade = true;
                    }
                }
                else
                {
                    changesWereMade = m_Parts[0].m_ScanPoints.Remove(vertex);
                }
            }

            if (changesWereMade)
            {
                Task.Factory.StartNew(UpdateTriangulations);
                m_HasChanges = true;
            }
        }

        /// <summary>
        /// Runs on the task pool after each edit and after a merge, so several runs can queue up.
        /// Each run rebuilds every part from the lists as they are under the lock, and each run
        /// starts after its edit released the lock. As a result, the last run reflects the latest
        /// edit.
        /// </summary>
        private void UpdateTriangulations()
        {
            var validate = true;
            lock (m_SyncRoot)
            {
                foreach (var part in m_Parts)
                {
                    DelaunayTriangulation triangulation;
                    List<Vertex> vertices;

                    // At least three points are needed to form a triangle. Smaller parts keep
                    // their raw points as the envelope and have no triangulation.
                    if (3 <= part.m_ScanPoints.Count)
                    {
                        triangulation = new DelaunayTriangulation(part.m_ScanPoints);
                        // This first triangulation is used only for its envelope. It is then
                        // replaced by the expanded one, built with a radius of half the guess
                        // diameter; a diameter of 3 gives 1.5.
                        triangulation.ConstructConvexEnvelopeOnly();

                        // Clone the vertices to prevent another thread from changing them
                        vertices = new List<Vertex>(triangulation.ConvexEnvelopeVertices);

                        triangulation = EngineFunctions.TryBuildExpandedTriangulation(part.m_ScanPoints, m_GuessAreaDiameter / 2.0);
                        if (triangulation == null)
                        {
                            validate = false;
                        }
                    }
                    else
                    {
                        // Clone the vertices to prevent another thread from changing them
                        vertices = new List<Vertex>(part.m_ScanPoints);
                        triangulation = null;
                        validate = false;
                    }

                    part.m_ConvexEnvelopeScanPoints = vertices;
                    part.m_Triangulation = triangulation;
                }

                // Written inside the lock together with the triangulations. One failing part makes
                // the whole snapshot not calculable.
                m_IsCalculable = validate;
            }
        }

        /// <summary>
        /// Merges every network seen at any scan point into one entry per BSSID. It keeps the
        /// highest Rssi and the three throughput values, the lowest MaxInteferenceRssi, and the
        /// last Ssid seen. FoundCount counts the sightings. For example, a BSSID heard at -70 and
        /// then at -55 ends with Rssi -55 and FoundCount 2.
        /// </summary>
        public Dictionary<Mac, AccessPointSnapshot> GetNetworksKeyedByBssid()
        {
            var networks = new Dictionary<Mac, AccessPointSnapshot>();
            lock (m_SyncRoot)
            {
                foreach (var vertex in m_ScanPoints)
                {
                    var result = vertex.Weight as ScanResult;
                    if (result == null)
                    {
                        continue;
                    }

                    foreach (var snapshot in result.Networks)
                    {
                        AccessPointSnapshot accessPointSnapshot;
                        if (networks.TryGetValue(snapshot.Bssid, out accessPointSnapshot))
                        {
                            accessPointSnapshot.Ssid = snapshot.Ssid;
                            accessPointSnapshot.Rssi = Math.Max(accessPointSnapshot.Rssi, snapshot.Rssi);
                            accessPointSnapshot.MaxInteferenceRssi = Math.Min(accessPointSnapshot.MaxInteferenceRssi, snapshot.MaxInteferenceRssi);
                            accessPointSnapshot.HttpDownloadBitsPerSec = Math.Max(accessPointSnapshot.HttpDownloadBitsPerSec, snapshot.HttpDownloadBitsPerSec);
                            accessPointSnapshot.HttpUploadBitsPerSec = Math.Max(accessPointSnapshot.HttpUploadBitsPerSec, snapshot.HttpUploadBitsPerSec);
                            accessPointSnapshot.TransmitRateBitsPerSec = Math.Max(accessPointSnapshot.TransmitRateBitsPerSec, snapshot.TransmitRateBitsPerSec);
                            accessPointSnapshot.FoundCount++;
                        }
                        else
                        {
                            accessPointSnapshot = AccessPointSnapshot.Duplicate(snapshot);
                            accessPointSnapshot.FoundCount = 1;
                            networks.Add(accessPointSnapshot.Bssid, accessPointSnapshot);
                        }
                    }
                }
            }
            return networks;
        }

        /// <summary>
        /// Same entries as GetNetworksKeyedByBssid, without the keys.
        /// </summary>
        public List<AccessPointSnapshot> GetFullNetworkList()
        {
            return new List<AccessPointSnapshot>(GetNetworksKeyedByBssid().Values);
        }

        /// <summary>
        /// Returns null while the snapshot is not calculable. Otherwise it interpolates a
        /// ScanResult at the location from every triangle that contains it and whose three corners
        /// all have weights, across all parts. Per BSSID it then keeps the maximum Rssi and
        /// throughputs and the minimum MaxInteferenceRssi. A location inside no such triangle gives
        /// a ScanResult with an empty network list and a default time.
        /// </summary>
        public ScanResult GetValueForLocation(Vector location)
        {
            ScanResult scanResult;
            if (!m_IsCalculable)
            {
                scanResult = null;
            }
            else
            {
                var scanResults = new List<ScanResult>(m_Parts.Count);
                lock (m_SyncRoot)
                {
                    // The probe vertex has no weight; it only carries the location for Contains
                    // and GetWeight.
                    var vertex = new Vertex(location, null);
                    foreach (var part in m_Parts)
                    {
                        if (part.m_Triangulation == null)
                        {
                            continue;
                        }

                        foreach (var triangle in part.m_Triangulation.Triangles)
                        {
                            if (!triangle.Contains(vertex))
                            {
                                continue;
                            }

                            if (triangle.First.Weight == null || triangle.Second.Weight == null || triangle.Third.Weight == null)
                            {
                                continue;
                            }

                            scanResult = EngineFunctions.GetWeight(triangle, vertex);
                            scanResults.Add(scanResult);
                        }
                    }
                }

                var accessPointSnapshots = new List<AccessPointSnapshot>();
                foreach (var result in scanResults)
                {
                    foreach (var network in result.Networks)
                    {
                        AccessPointSnapshot accessPointSnapshot = accessPointSnapshots.Find((AccessPointSnapshot o) => o.Bssid == network.Bssid);
                        if (accessPointSnapshot == null)
                        {
                            accessPointSnapshot = AccessPointSnapshot.Duplicate(network);
                            accessPointSnapshots.Add(accessPointSnapshot);
                        }
                        else
                        {
                            accessPointSnapshot.Rssi = Math.Max(accessPointSnapshot.Rssi, network.Rssi);
                            accessPointSnapshot.MaxInteferenceRssi = Math.Min(accessPointSnapshot.MaxInteferenceRssi, network.MaxInteferenceRssi);
                            accessPointSnapshot.HttpDownloadBitsPerSec = Math.Max(accessPointSnapshot.HttpDownloadBitsPerSec, network.HttpDownloadBitsPerSec);
                            accessPointSnapshot.HttpUploadBitsPerSec = Math.Max(accessPointSnapshot.HttpUploadBitsPerSec, network.HttpUploadBitsPerSec);
                            accessPointSnapshot.TransmitRateBitsPerSec = Math.Max(accessPointSnapshot.TransmitRateBitsPerSec, network.TransmitRateBitsPerSec);
                        }
                    }
                }
                scanResult = new ScanResult(accessPointSnapshots, new DateTime());
            }
            return scanResult;
        }

        /// <summary>
        /// Returns the first scan point in list order whose distance to the location is at most
        /// radius, not the nearest one. A radius of 0 matches only an exact location, and null
        /// means no point was close enough.
        /// </summary>
        public Vertex GetVertexIn(Vector location, Double radius)
        {
            if (radius < 0)
                throw new ParameterException("radius", radius);

            lock (m_SyncRoot)
            {
                Vertex result = null;

                foreach (var vertex in m_ScanPoints)
                {
                    var distance = (vertex.Location - location).Length;
                    if (distance <= radius)
                    {
                        radius = distance;
                        result = vertex;
                        break;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Rotates the snapshot's own image a quarter turn and refreshes MapSize, which swaps width
        /// and height. Scan point locations are not changed here, and HasChanges is not set.
        /// </summary>
        public void RotateMapImage(Boolean clockwise = true)
        {
            m_MapImage.RotateFlip(clockwise ? RotateFlipType.Rotate90FlipNone : RotateFlipType.Rotate270FlipNone);
            m_MapSize = m_MapImage.Size;
        }

        /// <summary>
        /// For each requested BSSID, collects the scan points where it was heard with the highest
        /// Rssi, keeping ties. For example, -60 at A, -50 at B and -50 at C give [B, C]. BSSIDs
        /// never heard get no entry. SingleOrDefault throws if a single scan result lists the same
        /// BSSID twice.
        /// </summary>
        private Dictionary<Mac, List<Vertex>> GetMaxRssiVerticesFor(IEnumerable<Mac> bssids)
        {
            lock (m_SyncRoot)
            {
                var dictionary = new Dictionary<Mac, List<Vertex>>();

                foreach (var vertex in m_ScanPoints)
                {
                    var result = vertex.Weight as ScanResult;
                    if (result == null)
                    {
                        continue;
                    }

                    foreach (var bssid in bssids)
                    {
                        var snapshot = (result.Networks.Where<AccessPointSnapshot>((AccessPointSnapshot network) => network.Bssid == bssid)).SingleOrDefault<AccessPointSnapshot>();
                        if (snapshot == null)
                        {
                            continue;
                        }

                        List<Vertex> vertexList;
                        if (dictionary.TryGetValue(bssid, out vertexList))
                        {
                            // The first stored vertex stands for the whole list, because every
                            // vertex in it shares the current maximum Rssi.
                            AccessPointSnapshot maxInteSnapshot = (vertexList[0].Weight as ScanResult).Networks.Where<AccessPointSnapshot>((AccessPointSnapshot network) => network.Bssid == bssid).SingleOrDefault<AccessPointSnapshot>();
                            if (maxInteSnapshot.Rssi < snapshot.Rssi)
                            {
                                vertexList.Clear();
                                vertexList.Add(vertex);
                            }
                            else if (maxInteSnapshot.Rssi == snapshot.Rssi)
                            {
                                vertexList.Add(vertex);
                            }
                        }
                        else
                        {
                            vertexList = new List<Vertex>(1);
                            vertexList.Add(vertex);
                            dictionary.Add(bssid, vertexList);
                        }
                    }
                }

                return dictionary;
            }
        }

        /// <summary>
        /// Estimates a location for each requested BSSID that appears in at least one scan. A
        /// stored entry in AccessPointLocations wins and gets weight -10. A single strongest point
        /// is used as is, with its Rssi. Several tied points give their centroid; for example,
        /// (2,4) and (6,8) give (4,6). A BSSID never heard is left out even if it has a stored
        /// location.
        /// </summary>
        public Dictionary<Mac, Vertex> GetAccessPointsLocationsFor(IEnumerable<Mac> bssids)
        {
            var locations = new Dictionary<Mac, Vertex>();
            foreach (var pair in GetMaxRssiVerticesFor(bssids))
            {
                var snapshot = (pair.Value[0].Weight as ScanResult).Networks.Where<AccessPointSnapshot>((AccessPointSnapshot network) => network.Bssid == pair.Key).SingleOrDefault<AccessPointSnapshot>();
                Vertex vertex;
                PointF location;
                if (m_AccessPointLocations.TryGetValue(pair.Key, out location))
                {
                    vertex = new Vertex(location.X, location.Y, -10d);
                }
                else if (pair.Value.Count == 1)
                {
                    vertex = new Vertex(pair.Value[0].Location, snapshot.Rssi);
                }
                else
                {
                    var x = pair.Value.Average<Vertex>((Vertex o) => o.X);
                    var y = pair.Value.Average<Vertex>((Vertex o) => o.Y);
                    vertex = new Vertex(x, y, snapshot.Rssi);
                }

                locations.Add(pair.Key, vertex);
            }

            return locations;
        }

        /// <summary>
        /// A group of scan points plus the envelope and triangulation derived from them. The
        /// derived fields are null until UpdateTriangulations has processed the part, and they are
        /// written only under the owner's lock.
        /// </summary>
        private class Part
        {
            public List<Vertex> m_ScanPoints;
            public List<Vertex> m_ConvexEnvelopeScanPoints;
            public DelaunayTriangulation m_Triangulation;
            public Part()
            {
                m_ScanPoints = new List<Vertex>();
            }

            /// <summary>
            /// Copies the given points, so a merged snapshot's parts do not share lists with their
            /// source snapshots.
            /// </summary>
            public Part(IEnumerable<Vertex> list)
            {
                m_ScanPoints = new List<Vertex>(list);
            }
        }
    }
}
