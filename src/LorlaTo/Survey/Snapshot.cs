/*
 * Holds a map image and the scan points measured on it, grouped into parts, and answers coverage
 * queries over them. Editable snapshots are built from an image and keep one part. Merged
 * snapshots are built from other snapshots and are read-only, with one part per source part. Every
 * point edit queues UpdateTriangulations on the thread pool. That method rebuilds each part's
 * convex envelope and triangulation and sets IsCalculable, which GetValueForLocation needs before
 * it can interpolate. m_SyncRoot guards the point lists and triangulation state shared with that
 * background work, and HasChanges records edits for the caller.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using LorlaTo.Core;
using LorlaTo.Core.Exceptions;
using LorlaTo.Survey.II;

using EnumerableEx = System.Linq.Enumerable;
using threads = System.Threading;

namespace LorlaTo.Survey
{
    /// <summary>
    /// The <see cref="Snapshot"/> class represents a part of a project, 
    /// including a various set of scanning data and selections.
    /// </summary>
    public class Snapshot
    {
        /// <summary>
        /// Guards m_ScanPoints, m_Parts and the fields UpdateTriangulations writes, because
        /// rebuilds run on pool threads while callers query or edit.
        /// </summary>
        private readonly object m_SyncRoot;

        /// <summary>
        /// Set by the setters and point edits below; nothing in this class clears it, so the caller
        /// resets it through HasChanges.
        /// </summary>
        private bool m_HasChanges;
        public bool HasChanges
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

        private string m_Name;
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                // Null is rejected, and assigning the current value leaves HasChanges untouched;
                // Description follows the same rules.
                if (value == null)
                    throw new PropertyAssignmentException(value, "Name");
                if (m_Name != value)
                {
                    m_Name = value;
                    m_HasChanges = true;
                }
            }
        }

        private string m_Description;
        public string Description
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

        public DateTime StartTime
        {
            get
            {
                lock (m_SyncRoot)
                {
                    // Only points weighted with a WlanScanResult count. With none, this returns
                    // DateTime.MaxValue and EndTime returns DateTime.MinValue, so StartTime later
                    // than EndTime means no timed scans.
                    var result = DateTime.MaxValue;
                    foreach (var o in m_ScanPoints)
                    {
                        if (o.Weight is WlanScanResult scanResult && scanResult.Time < result)
                            result = scanResult.Time;
                    }
                    return result;
                }
            }
        }

        public DateTime EndTime
        {
            get
            {
                lock (m_SyncRoot)
                {
                    var result = DateTime.MinValue;
                    foreach (var o in m_ScanPoints)
                    {
                        if (o.Weight is WlanScanResult scanResult && result < scanResult.Time)
                            result = scanResult.Time;
                    }
                    return result;
                }
            }
        }


        /// <summary>
        /// A clone taken in the constructor, so the snapshot keeps its own image; m_MapSize caches
        /// its size until UpdateMapSize is called.
        /// </summary>
        private readonly Image m_MapImage;
        public Image MapImage
        {
            get
            {
                return m_MapImage;
            }
        }

        private Size m_MapSize;
        public Size MapSize
        {
            get
            {
                return m_MapSize;
            }
        }

        private float m_PixelsPerMeter;
        public float PixelsPerMeter
        {
            get
            {
                return m_PixelsPerMeter;
            }
            set
            {
                // Must be positive, because the old value is the divisor in the rescale below.
                if (value <= 0F)
                    throw new PropertyAssignmentException(value, "PixelsPerMeter");

                if (m_PixelsPerMeter != value)
                {
                    // Rescales the guess diameter by the same ratio as the scale. For example,
                    // going from 100 to 200 pixels per meter turns a diameter of 3 into 6.
                    m_GuessAreaDiameter *= value / m_PixelsPerMeter;
                    m_PixelsPerMeter = value;
                    m_HasChanges = true;
                }
            }
        }

        private float m_GuessAreaDiameter;
        public float GuessAreaDiameter
        {
            get
            {
                return m_GuessAreaDiameter;
            }
            set
            {
                if (value <= 0F)
                    throw new PropertyAssignmentException(value, "GuessAreaDiameter");

                // The new diameter is used only on the next UpdateTriangulations run, and this
                // setter does not queue one.
                if (m_GuessAreaDiameter != value)
                {
                    m_GuessAreaDiameter = value;
                    m_HasChanges = true;
                }
            }
        }


        /// <summary>
        /// In an editable snapshot this is the same list object as m_Parts[0].m_ScanPoints, so
        /// edits to the first part show here. In a merged snapshot it is a separate concatenation
        /// of all parts.
        /// </summary>
        private readonly List<Vertex> m_ScanPoints;
        public int ScanPointCount
        {
            get
            {
                return m_ScanPoints.Count;
            }
        }

        /// <summary>
        /// One entry per triangulated group; an editable snapshot has exactly one, and point edits
        /// touch only m_Parts[0].
        /// </summary>
        private readonly List<Part> m_Parts;
        /// <summary>
        /// Written only by UpdateTriangulations, and true only when every part got a triangulation.
        /// </summary>
        private bool m_IsCalculable;
        public bool IsCalculable
        {
            get
            {
                return m_IsCalculable;
            }
        }

        /// <summary>
        /// True only for merged snapshots; only the point-edit methods check it, so property
        /// setters still work.
        /// </summary>
        private readonly bool m_IsReadOnly;
        public bool IsReadOnly
        {
            get
            {
                return m_IsReadOnly;
            }
        }


        private readonly List<string> m_SelectedBssids;
        public List<string> SelectedBssids
        {
            get
            {
                return m_SelectedBssids;
            }
            set
            {
                if (value == null)
                    throw new PropertyAssignmentException(value, "SelectedBssids");

                // The new contents are copied into the existing list, so references obtained from
                // the getter stay current. HasChanges is set even when the contents are unchanged.
                m_SelectedBssids.Clear();
                m_SelectedBssids.AddRange(value);
                m_HasChanges = true;
            }
        }

        private readonly List<string> m_ActiveScanProfiles;
        public List<string> ActiveScanProfiles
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
                m_ActiveScanProfiles.AddRange(value);
                m_HasChanges = true;
            }
        }

        /// <summary>
        /// Returned as the live dictionary; callers edit it directly and those edits do not set
        /// HasChanges. CustomGroups and AccessPointLocations work the same way.
        /// </summary>
        private readonly Dictionary<string, string> m_Aliases;
        public Dictionary<string, string> AliasList
        {
            get
            {
                return m_Aliases;
            }
        }

        private readonly Dictionary<string, List<string>> m_CustomGroups;
        public Dictionary<string, List<string>> CustomGroups
        {
            get
            {
                return m_CustomGroups;
            }
        }

        /// <summary>
        /// Manually placed access point positions keyed by BSSID; GetAccessPointsLocationsFor
        /// prefers these over estimated positions.
        /// </summary>
        private readonly Dictionary<string, PointF> m_AccessPointLocations;
        public Dictionary<string, PointF> AccessPointLocations
        {
            get
            {
                return m_AccessPointLocations;
            }
        }


        public IEnumerable<Vertex> AllScanPoints
        {
            get
            {
                lock (m_SyncRoot)
                {
                    // The copy is taken under the lock, so callers can enumerate it while a
                    // rebuild or an edit runs.
                    return new List<Vertex>(m_ScanPoints);
                }
            }
        }

        public IEnumerable<IEnumerable<Vertex>> ScanPointGroups
        {
            get
            {
                lock (m_SyncRoot)
                {
                    // One copied list per part, in part order, matching the order of
                    // Triangulations and ConvexEnvelopeVertices.
                    return m_Parts.Select(o => (IEnumerable<Vertex>)new List<Vertex>(o.m_ScanPoints)).ToList();
                }
            }
        }

        public IEnumerable<DelaunayTriangulation> Triangulations
        {
            get
            {
                lock (m_SyncRoot)
                {
                    // Entries are null for parts with fewer than three points or where the
                    // expanded triangulation could not be built.
                    return m_Parts.Select(o => o.m_Triangulation).ToList();
                }
            }
        }

        public IEnumerable<IEnumerable<Vertex>> ConvexEnvelopeVertices
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_Parts.Select(o => (IEnumerable<Vertex>)new List<Vertex>(o.
                        m_ConvexEnvelopeScanPoints)).ToList();
                }
            }
        }

        /// <summary>
        /// One group of scan points; UpdateTriangulations fills in its envelope and triangulation.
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

            public Part(IEnumerable<Vertex> list)
            {
                // The list is a new List, but it holds the same Vertex objects as the source.
                m_ScanPoints = new List<Vertex>(list);
            }
        }


        /// <summary>
        /// Shared setup of the collections; the public constructors then set the readonly map,
        /// point list and read-only flag.
        /// </summary>
        private Snapshot()
        {
            m_SyncRoot = new object();
            m_HasChanges = false;
            m_Name = string.Empty;
            m_Description = string.Empty;
            m_Parts = new List<Part>();
            m_IsCalculable = false;
            m_SelectedBssids = new List<string>();
            m_ActiveScanProfiles = new List<string>();
            m_Aliases = new Dictionary<string, string>();
            m_CustomGroups = new Dictionary<string, List<string>>();
            m_AccessPointLocations = new Dictionary<string, PointF>();
        }

        public Snapshot(Image map) : this()
        {
            if (map == null)
                throw new ParameterException("map", map);

            // A single empty part is created, and m_ScanPoints aliases its list.
            var part = new Part();
            m_Parts.Add(part);
            m_IsReadOnly = false;
            m_ScanPoints = part.m_ScanPoints;
            m_MapImage = map.Clone() as Image;
            m_MapSize = m_MapImage.Size;
            // Default scale and guess diameter. No triangulation is queued here, so IsCalculable
            // stays false until the first point edit.
            m_PixelsPerMeter = 100F;
            m_GuessAreaDiameter = 3F;
        }

        public Snapshot(IEnumerable<Snapshot> collection) : this()
        {
            if (collection == null)
                throw new ParameterException("collection", collection);

            var init = true;

            // Merged snapshots reject AddPoint, AddRangePoints, RelocatePoint and RemovePoint.
            // Selections, custom groups and access point locations start empty.
            m_IsReadOnly = true;
            m_ScanPoints = new List<Vertex>();
            foreach (var snapshot in collection)
            {
                if (snapshot == null)
                    throw new ParameterException("collection", collection);

                foreach (var o in snapshot.m_Parts)
                {
                    // Each source part stays its own part, so triangulations are never built
                    // across two source snapshots.
                    var part = new Part(o.m_ScanPoints);
                    m_Parts.Add(part);
                    m_ScanPoints.AddRange(o.m_ScanPoints);
                }

                // The map, scale and guess diameter come from the first source only; later sources
                // add points and aliases.
                if (init)
                {
                    init = false;
                    m_MapImage = snapshot.m_MapImage.Clone() as Image;
                    m_MapSize = m_MapImage.Size;
                    m_PixelsPerMeter = snapshot.m_PixelsPerMeter;
                    m_GuessAreaDiameter = snapshot.m_GuessAreaDiameter;
                }

                // New AP alias names will override old values.
                foreach (var item in snapshot.m_Aliases)
                    m_Aliases[item.Key] = item.Value;
            }

            // Still true only if the collection was empty.
            if (init)
                throw new ParameterException("collection", collection);

            // Runs asynchronously, so IsCalculable may still be false for a moment after the
            // constructor returns.
            threads.Tasks.Task.Factory.StartNew(UpdateTriangulations);
        }


        public void AddPoint(Vertex vertex)
        {
            // Lets check.
            if (vertex == null)
                throw new ParameterException("vertex", vertex);

            if (m_IsReadOnly)
                throw new InvalidOperationException("Couldn't add the specified " +
                    "vertex to the snapshot, because it is read-only.");

            lock (m_SyncRoot)
            {
                // Adding to the first part also adds to m_ScanPoints, because the two share one
                // list in editable snapshots.
                m_Parts[0].m_ScanPoints.Add(vertex);
            }
            // The rebuild runs on the thread pool, so IsCalculable and the triangulations may lag
            // behind this edit briefly.
            threads.Tasks.Task.Factory.StartNew(UpdateTriangulations);
            m_HasChanges = true;
        }

        public void AddRangePoints(IEnumerable<Vertex> vertices)
        {
            // Lets check.
            if (vertices == null)
                throw new ParameterException("vertices", vertices);

            if (m_IsReadOnly)
                throw new InvalidOperationException("Couldn't add the specified " +
                    "vertex to the snapshot, because it is read-only.");

            // Every element is checked before any is added, so a null anywhere leaves the point
            // list unchanged.
            foreach (var vertex in vertices)
            {
                if (vertex == null)
                    throw new ParameterException("vertices", vertices);
            }

            lock (m_SyncRoot)
            {
                m_Parts[0].m_ScanPoints.AddRange(vertices);
            }
            threads.Tasks.Task.Factory.StartNew(UpdateTriangulations);
            m_HasChanges = true;
        }

        public void RelocatePoint(Vertex vertex, Vector location)
        {
            // Lets check.
            if (vertex == null)
                throw new ParameterException("vertex", vertex);

            if (m_IsReadOnly)
                throw new InvalidOperationException("Couldn't relocate the specified " +
                    "vertex in the snapshot, because it is read-only.");

            int index;
            lock (m_SyncRoot)
            {
                // The vertex is found with IndexOf in the first part; an unknown vertex is ignored
                // silently.
                index = m_Parts[0].m_ScanPoints.IndexOf(vertex);
                if (index != -1)
                {
                    // A new Vertex with the old weight replaces the old one, so the caller's
                    // reference is no longer in the snapshot.
                    vertex = new Vertex(location, vertex.Weight);
                    m_Parts[0].m_ScanPoints[index] = vertex;
                }
            }
            // Nothing is rebuilt or marked changed when the vertex was not found.
            if (index != -1)
            {
                threads.Tasks.Task.Factory.StartNew(UpdateTriangulations);
                m_HasChanges = true;
            }
        }

        public void RemovePoint(Vertex vertex)
        {
            // Lets check.
            if (m_IsReadOnly)
                throw new InvalidOperationException("Couldn't remove the specified " +
                    "vertex from the snapshot, because it is read-only.");

            var isRemoved = false;
            lock (m_SyncRoot)
            {
                // A null argument removes the most recently added point, and does nothing on an
                // empty list.
                if (vertex == null)
                {
                    if (m_Parts[0].m_ScanPoints.Count > 0)
                    {
                        m_Parts[0].m_ScanPoints.RemoveAt(
                            m_Parts[0].m_ScanPoints.Count - 1);
                        isRemoved = true;
                    }
                }
                else
                {
                    isRemoved = m_Parts[0].m_ScanPoints.Remove(vertex);
                }
            }
            if (isRemoved)
            {
                threads.Tasks.Task.Factory.StartNew(UpdateTriangulations);
                m_HasChanges = true;
            }
        }

        /// <summary>
        /// Rebuilds every part under the lock. With three or more points, a plain Delaunay
        /// triangulation gives the convex envelope. Then
        /// EngineFunctions.TryBuildExpandedTriangulation builds the mesh used for interpolation,
        /// with half the guess diameter as its second argument. With fewer points, the envelope is
        /// the points themselves and there is no mesh.
        /// </summary>
        private void UpdateTriangulations()
        {
            DelaunayTriangulation
                d;
            List<Vertex>
                l;

            // Lets assume, that our triangulation is successfully done.
            var ok = true;
            lock (m_SyncRoot)
            {
                foreach (var o in m_Parts)
                {
                    // Build a new triangulation for our scan points.
                    if (3 <= o.m_ScanPoints.Count)
                    {
                        // Firstly lets check triangulation of points.
                        d = new DelaunayTriangulation(o.m_ScanPoints);
                        // Get convex envelope to build an additional mesh.
                        d.ConstructConvexEnvelopeOnly();
                        // The envelope is kept even if the expanded triangulation below fails.
                        l = new List<Vertex>(d.ConvexEnvelopeVertices);

                        // If it is okay, then we build a quality triangulation.
                        d = EngineFunctions.TryBuildExpandedTriangulation(
                            o.m_ScanPoints, m_GuessAreaDiameter * 0.5);
                        // A null result leaves this part without a mesh, so the whole snapshot
                        // becomes non-calculable.
                        if (d == null)
                        {
                            // Unable to build a normal mesh, the snapshot is not calculable then.
                            ok = false;
                        }
                    }
                    else
                    {
                        l = new List<Vertex>(o.m_ScanPoints);
                        d = null;
                        // Two points or fewer cannot form a triangle; a merged snapshot with parts
                        // of 5 and 2 points is therefore not calculable.
                        ok = false;
                    }

                    o.m_ConvexEnvelopeScanPoints = l;
                    o.m_Triangulation = d;
                }
                // Set only after every part has been processed, so it reflects all parts at once.
                m_IsCalculable = ok;
            }
        }

        /// <summary>
        /// Merges every network seen at any scan point into one entry per BSSID. Each entry keeps
        /// the strongest Rssi, the lowest MaxInteferenceRssi and the highest throughput values. For
        /// example, sightings at -70 and -55 give Rssi -55 and FoundCount 2.
        /// </summary>
        public Dictionary<string, AccessPointSnapshot> GetNetworksKeyedByBssid()
        {
            var result = new Dictionary<string, AccessPointSnapshot>();

            lock (m_SyncRoot)
            {
                foreach (var o in m_ScanPoints)
                {
                    if (o.Weight is WlanScanResult scanResult)
                    {
                        foreach (var network in scanResult.Networks)
                        {
                            if (result.TryGetValue(network.Bssid, out var item))
                            {
                                // The Ssid is taken from the last sighting in point order.
                                item.Ssid = network.Ssid;
                                item.Rssi = Math.Max(item.Rssi, network.Rssi);
                                item.MaxInteferenceRssi = Math.Min(item.MaxInteferenceRssi,
                                    network.MaxInteferenceRssi);
                                item.HttpDownloadBitsPerSec = Math.Max(
                                    item.HttpDownloadBitsPerSec, network.HttpDownloadBitsPerSec);
                                item.HttpUploadBitsPerSec = Math.Max(
                                    item.HttpUploadBitsPerSec, network.HttpUploadBitsPerSec);
                                item.TransmitRateBitsPerSec = Math.Max(
                                    item.TransmitRateBitsPerSec, network.TransmitRateBitsPerSec);
                                item.FoundCount++;
                            }
                            else
                            {
                                // New entries start from AccessPointSnapshot.Duplicate of the
                                // first sighting, and later sightings update that entry.
                                item = AccessPointSnapshot.Duplicate(network);
                                item.FoundCount = 1;
                                result.Add(item.Bssid, item);
                            }
                        }
                    }
                }
            }
            return result;
        }

        public List<AccessPointSnapshot> GetFullNetworkList()
        {
            // A new list of the merged values, built fresh on every call.
            return new List<AccessPointSnapshot>(GetNetworksKeyedByBssid().Values);
        }

        /// <summary>
        /// Interpolates a scan result at a map location from the triangles of each part that
        /// contain it. It returns null only when the snapshot is not calculable.
        /// </summary>
        public WlanScanResult GetValueForLocation(Vector location)
        {
            WlanScanResult result;
            if (m_IsCalculable)
            {
                // So if snapshot is calculable, then triangulations are not null.
                List<WlanScanResult> scanList;
                lock (m_SyncRoot)
                {
                    // Checked again under the lock, because a background rebuild may have cleared
                    // the flag since the unlocked check.
                    if (!m_IsCalculable)
                        return null;
                    scanList = new List<WlanScanResult>(m_Parts.Count);
                    var point = new Vertex(location, null);
                    foreach (var o in m_Parts)
                    {
                        foreach (var triangle in o.m_Triangulation.Triangles)
                        {
                            // Triangles with any corner lacking a weight are skipped, since the
                            // interpolation needs all three.
                            if (triangle.Contains(point) && triangle.First.Weight != null &&
                                triangle.Second.Weight != null && triangle.Third.Weight != null)
                            {
                                result = EngineFunctions.GetWeight(triangle, point);
                                scanList.Add(result);
                            }
                        }
                    }
                }

                // Results from several containing triangles, for example overlapping parts or
                // shared edges, are merged per BSSID with the same rules as
                // GetNetworksKeyedByBssid, but without Ssid or FoundCount updates.
                var networks = new List<AccessPointSnapshot>();
                foreach (var o in scanList)
                {
                    foreach (var bssid in o.Networks)
                    {
                        var existed = networks.Find(o1 => o1.Bssid.Equals(bssid.Bssid));
                        if (existed != null)
                        {
                            existed.Rssi = Math.Max(existed.Rssi, bssid.Rssi);
                            existed.MaxInteferenceRssi = Math.Min(existed.MaxInteferenceRssi,
                                bssid.MaxInteferenceRssi);
                            existed.HttpDownloadBitsPerSec = Math.Max(existed.HttpDownloadBitsPerSec,
                                bssid.HttpDownloadBitsPerSec);
                            existed.HttpUploadBitsPerSec = Math.Max(existed.HttpUploadBitsPerSec,
                                bssid.HttpUploadBitsPerSec);
                            existed.TransmitRateBitsPerSec = Math.Max(existed.TransmitRateBitsPerSec,
                                bssid.TransmitRateBitsPerSec);
                        }
                        else
                        {
                            existed = AccessPointSnapshot.Duplicate(bssid);
                            networks.Add(existed);
                        }
                    }
                }
                // When no triangle contains the location, the result has an empty network list
                // rather than being null. The time is left at its default.
                result = new WlanScanResult(networks, default(DateTime));
            }
            else
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Returns the first scan point, in m_ScanPoints order, whose distance to the location is
        /// at most the radius. This is not necessarily the nearest point; with no match the result
        /// is null.
        /// </summary>
        public Vertex GetVertexIn(Vector location, double radius)
        {
            // Lets check.
            if (radius < 0)
                throw new ParameterException("radius", radius);

            Vertex result;
            lock (m_SyncRoot)
            {
                result = null;
                double t;
                foreach (var o in m_ScanPoints)
                {
                    t = (o.Location - location).Length;
                    if (t <= radius)
                    {
                        radius = t;
                        result = o;
                        break;
                    }
                }
            }
            return result;
        }

        public void UpdateMapSize()
        {
            // Re-reads the size from the held image; otherwise MapSize keeps the value taken in
            // the constructor.
            m_MapSize = m_MapImage.Size;
        }

        /// <summary>
        /// For each requested BSSID, collects the scan points where it was heard strongest, keeping
        /// ties. Readings of -60, -50 and -50 at points A, B and C give [B, C]. BSSIDs never heard
        /// get no entry.
        /// </summary>
        private Dictionary<string, List<Vertex>> GetMaxRssiVerticesFor(IEnumerable<string> bssids)
        {
            var result = new Dictionary<string, List<Vertex>>();
            lock (m_SyncRoot)
            {
                foreach (var o in m_ScanPoints)
                {
                    if (o.Weight is WlanScanResult scanResult)
                    {
                        foreach (var bssid in bssids)
                        {
                            // SingleOrDefault throws InvalidOperationException if one scan result
                            // lists the same BSSID twice.
                            var network = scanResult.Networks
                                .Where(item => string.Equals(item.Bssid, bssid))
                                .SingleOrDefault();
                            if (network != null)
                            {
                                if (result.TryGetValue(bssid, out var list))
                                {
                                    var entry = (list[0].Weight as WlanScanResult)
                                        .Networks.Where(item => string.Equals(
                                            item.Bssid, bssid)).SingleOrDefault();
                                    // The current best is read back from the first vertex in the
                                    // list; all vertices in the list share that Rssi.
                                    if (entry.Rssi < network.Rssi)
                                    {
                                        list.Clear();
                                        list.Add(o);
                                    }
                                    else if (entry.Rssi == network.Rssi)
                                    {
                                        list.Add(o);
                                    }
                                }
                                else
                                {
                                    list = new List<Vertex>(1) { o };
                                    result.Add(bssid, list);
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Estimates one position per BSSID found in the scans. BSSIDs that exist only in
        /// AccessPointLocations are not returned, because the loop runs over scan matches.
        /// </summary>
        public Dictionary<string, Vertex> GetAccessPointsLocationsFor(IEnumerable<string> bssids)
        {
            var result = new Dictionary<string, Vertex>();
            AccessPointSnapshot
                network;
            Vertex
                vertex;
            double
                x, y;

            foreach (var pair in GetMaxRssiVerticesFor(bssids))
            {
                network = (pair.Value[0].Weight as WlanScanResult).Networks
                    .Where(item => string.Equals(item.Bssid, pair.Key))
                    .SingleOrDefault();
                // A manually placed location takes priority over the estimate and gets a fixed
                // weight of -10.0.
                if (m_AccessPointLocations.TryGetValue(pair.Key, out var location))
                {
                    vertex = new Vertex(location.X, location.Y, -10.0);
                }
                else if (pair.Value.Count == 1)
                {
                    // A single strongest point is used directly, with its Rssi as the weight.
                    vertex = new Vertex(pair.Value[0].Location, network.Rssi);
                }
                else
                {
                    // Tied points are averaged to their centroid; points at (0,0) and (4,2) give
                    // (2,1).
                    x = EnumerableEx.Average(pair.Value, o => o.X);
                    y = EnumerableEx.Average(pair.Value, o => o.Y);
                    vertex = new Vertex(x, y, network.Rssi);
                }
                result.Add(pair.Key, vertex);
            }
            return result;
        }
    }
}
