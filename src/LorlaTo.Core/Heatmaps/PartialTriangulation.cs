/*
 * Holds a fixed set of points, triangles and convex-envelope points, all supplied by the caller
 * and stored by reference. The edge list is derived from the triangles on first request. It is
 * built at most once under a lock and then reused, so concurrent readers share one list.
 */
using System.Collections.Generic;
using LorlaTo.Core.Heatmaps.Models;
using LorlaTo.Core.Heatmaps.Shapes;

namespace LorlaTo.Core.Heatmaps
{
    public class PartialTriangulation : ITriangulation
    {
        private readonly IReadOnlyCollection<Point> m_Points;
        private readonly IReadOnlyList<Triangle> m_Triangles;
        private readonly IReadOnlyList<Point> m_ConvexEnvelopePoints;
        private readonly object m_SyncRoot;
        /// <summary>
        /// Null until Segments is first read; GetSegments fills it once while holding m_SyncRoot.
        /// </summary>
        private IReadOnlyList<Segment> m_Segments;

        public IReadOnlyCollection<Point> Points { get { return m_Points; } }
        public IEnumerable<Segment> Segments { get { return GetSegments(); } }
        public IEnumerable<Triangle> Triangles { get { return m_Triangles; } }
        public IEnumerable<Point> ConvexEnvelopePoints { get { return m_ConvexEnvelopePoints; } }

        public PartialTriangulation(IReadOnlyCollection<Point> points, IReadOnlyList<Triangle> triangles, IReadOnlyList<Point> convexEnvelopePoints)
        {
            if (points == null)
            {
                throw new BaseFramework.Exceptions.ParameterException(nameof(points), points);
            }
            if (triangles == null)
            {
                throw new BaseFramework.Exceptions.ParameterException(nameof(triangles), triangles);
            }
            if (convexEnvelopePoints == null)
            {
                throw new BaseFramework.Exceptions.ParameterException(nameof(convexEnvelopePoints), convexEnvelopePoints);
            }

            m_Points = points;
            m_Triangles = triangles;
            m_ConvexEnvelopePoints = convexEnvelopePoints;

            m_SyncRoot = new object();
        }
        private IReadOnlyList<Segment> GetSegments()
        {
            lock (m_SyncRoot)
            {
                if (m_Segments == null)
                {
                    // Each triangle contributes its three edges, and the HashSet keeps one copy of
                    // each edge that Segment's own equality treats as the same.
                    HashSet<Segment> edges = new HashSet<Segment>();
                    foreach (Triangle triangle in m_Triangles)
                    {
                        edges.Add(new Segment(triangle.First, triangle.Second));
                        edges.Add(new Segment(triangle.Second, triangle.Third));
                        edges.Add(new Segment(triangle.Third, triangle.First));
                    }
                    // The list's order follows the HashSet's enumeration, which is not specified.
                    m_Segments = new List<Segment>(edges);
                }
                return m_Segments;
            }
        }
    }
}
