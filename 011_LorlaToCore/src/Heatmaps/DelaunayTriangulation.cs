/*
 * Builds a triangulation of a point set by growing a front of directed border edges. A first outer
 * edge is found, then borders are popped one at a time, and each is closed by the best point on
 * its left. The new triangle's other two edges become borders unless they cancel an existing
 * border running the opposite way. Points that no longer touch any border leave the working
 * candidate list. Alongside this, the outer boundary is collected in walk order as the convex
 * envelope. All work runs in the constructor, and the properties wrap the finished lists
 * read-only.
 */
using System;
using BaseFramework.Core.Exceptions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;

namespace LorlaTo.Core.Heatmaps
{
    /// <summary>
    /// Represents Delaunay triangulation.
    /// </summary>
    public class DelaunayTriangulation : ITriangulation
    {
        /// <summary>
        /// Invoked once per front step. It receives the working candidate points, the segments made
        /// so far, the remaining borders, the border just processed, the point chosen to close it
        /// (null when none lies on its left) and the envelope collected so far. These are the same
        /// list objects the construction keeps changing, not snapshots.
        /// </summary>
        public delegate void ProgressHandler(IEnumerable<Point> points, IEnumerable<Segment> triangulation, 
            IEnumerable<Segment> borders, Segment current, Point? conjugate, IEnumerable<Point> convex);

        /// <summary>
        /// Copy of the input; never shrunk, unlike the working list used during construction.
        /// </summary>
        private readonly List<Point> m_Points;
        /// <summary>
        /// Every edge created: the first hull edge plus each new border added by UpdateBorders. An
        /// edge whose reverse is already a border is not added again, so each shared edge is
        /// recorded once.
        /// </summary>
        private readonly List<Segment> m_Segments;
        /// <summary>
        /// Triangles in creation order, each stored as border Begin, chosen point, border End.
        /// </summary>
        private readonly List<Triangle> m_Triangles;

        /// <summary>
        /// Boundary vertices in walk order, starting with the End and then the Begin of the first
        /// hull edge.
        /// </summary>
        private readonly List<Point> m_ConvexEnvelopePoints;

        /// <summary>
        /// Gets a set of points used for this Delaunay triangulation.
        /// </summary>
        /// <returns>An <see cref="IReadOnlyCollection{Point}"/>.</returns>
        public IReadOnlyCollection<Point> Points => new ReadOnlyCollection<Point>(m_Points);

        /// <summary>
        /// Gets a set of segment which represents this Delaunay triangulation.
        /// </summary>
        /// <returns>An <see cref="IEnumerable{Segment}"/>.</returns>
        public IEnumerable<Segment> Segments => new ReadOnlyCollection<Segment>(m_Segments);

        /// <summary>
        /// Gets a triangles which represents this Delaunay triangulation.
        /// </summary>
        /// <returns>An <see cref="IEnumerable{Triangle}"/>.</returns>
        public IEnumerable<Triangle> Triangles => new ReadOnlyCollection<Triangle>(m_Triangles);

        /// <summary>
        /// Gets points which defines convex envelope of this Delaunay triangulation.
        /// </summary>
        /// <returns>An <see cref="IEnumerable{Point}"/>.</returns>
        public IEnumerable<Point> ConvexEnvelopePoints => new ReadOnlyCollection<Point>(m_ConvexEnvelopePoints);

        /// <summary>
        /// Initializes a new instance of the LorlaTo.Core.Heatmaps.DelaunayTriangulation class using the specified collection of points.
        /// </summary>
        /// <param name="collection">The collection of points used for triangulation.</param>
        /// <param name="handler">The <see cref="ProgressHandler"/> which handles construction process.</param>
        /// <exception cref="BaseFramework.Core.Exceptions.ParameterException">collection</exception>
        public DelaunayTriangulation(IReadOnlyCollection<Point> collection, ProgressHandler handler = null)
            : this(collection, null, handler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the LorlaTo.Core.Heatmaps.DelaunayTriangulation class using the specified collection of points.
        /// </summary>
        /// <param name="collection">The collection of points used for triangulation.</param>
        /// <param name="token">The <see cref="System.Threading.CancellationToken"/>.</param>
        /// <param name="handler">The <see cref="ProgressHandler"/> which handles construction process.</param>
        /// <exception cref="BaseFramework.Core.Exceptions.ParameterException">collection</exception>
        /// <exception cref="System.OperationCanceledException">If operation was canceled.</exception>
        public DelaunayTriangulation(IReadOnlyCollection<Point> collection,
            CancellationToken? token,
            ProgressHandler handler = null)
        {
            // Fewer than three points cannot form a triangle; null and short inputs both raise
            // ParameterException.
            if (collection == null || collection.Count < 3)
            {
                throw new ParameterException(nameof(collection), collection);
            }

            m_Points = new List<Point>(collection);
            // Capacities are only initial sizes; the lists grow as needed.
            m_Segments = new List<Segment>(m_Points.Count);
            m_Triangles = new List<Triangle>(m_Points.Count);
            m_ConvexEnvelopePoints = new List<Point>(m_Points.Count);

            // Construction runs eagerly, so a cancellation surfaces as an
            // OperationCanceledException from the constructor.
            ConstructTriangulation(token, handler);
        }

        private void ConstructTriangulation(CancellationToken? token, ProgressHandler handler = null)
        {
            // Set once the boundary walk returns to the envelope's first point. After that the
            // envelope stops changing, but triangulation continues until no borders remain.
            bool isCompleted = false;
            token?.ThrowIfCancellationRequested();

            // Working copy from which exhausted points are removed, shrinking the candidate scan
            // in Iterate.
            var points = new List<Point>(m_Points);
            var borders = new List<Segment>(points.Count);

            Initialize(points, borders);

            // The first hull edge runs from the extreme point to a neighbour, so its End is stored
            // first and its Begin second; later boundary edges extend the envelope from that
            // Begin.
            m_ConvexEnvelopePoints.Add(borders[0].End);
            m_ConvexEnvelopePoints.Add(borders[0].Begin);

            // Borders act as a stack, since Iterate always pops the last one added.
            while (borders.Count != 0)
            {
                token?.ThrowIfCancellationRequested();

                Segment current;
                Point? conjugate;

                Iterate(points, borders, out current, out conjugate);

                handler?.Invoke(points, m_Segments, borders, current, conjugate, m_ConvexEnvelopePoints);

                if (isCompleted == false)
                {
                    if (conjugate.HasValue == true)
                    {
                        var segment = new Segment(m_ConvexEnvelopePoints[m_ConvexEnvelopePoints.Count - 1], current.End);

                        if (segment.IsOnLeft(conjugate.Value, 1e-10) == false &&
                            current.Begin == m_ConvexEnvelopePoints[m_ConvexEnvelopePoints.Count - 1])
                        {
                            m_ConvexEnvelopePoints.Add(current.End);
                        }
                    }
                    else if (current.End != m_ConvexEnvelopePoints[0])
                    {
                        // No point on the left means current lies on the outer boundary; its End
                        // is appended only when current chains from the envelope's last point.
                        if (current.Begin == m_ConvexEnvelopePoints[m_ConvexEnvelopePoints.Count - 1])
                        {
                            m_ConvexEnvelopePoints.Add(current.End);
                        }
                    }
                    else
                    {
                        // Reaching the envelope's first point means the boundary loop is closed.
                        isCompleted = true;
                    }
                }
            }
        }

        private void Initialize(IList<Point> points, IList<Segment> borders)
        {
            // Despite its name, `left` ends at the point with the largest X, with ties broken by
            // the largest Y. For (1,5), (3,0), (3,2), index 1 wins on X, then index 2 wins on Y,
            // giving (3,2).
            int left = 0;
            for (int i = 1; i < points.Count; i++)
            {
                if (0 < ((points[i].X != points[left].X) ? Math.Sign(points[i].X - points[left].X) : Math.Sign(points[i].Y - points[left].Y)))
                {
                    left = i;
                }
            }

            // Starts from any other point: index 1 when the extreme point is index 0, otherwise
            // index 0.
            Segment first = new Segment(points[left], points[(left == 0) ? 1 : 0]);

            for (int i = 1; i < points.Count; i++)
            {
                // Each point on the right of, or on, the current edge becomes its new end, turning
                // the edge toward such points in one pass over the list.
                if (i != left && (first.IsOnRight(points[i], 1e-10) == true || first.Contains(points[i], 1e-10) == true))
                {
                    first = new Segment(points[left], points[i]);
                }
            }

            // This edge seeds both the front and the segment list.
            borders.Add(first);
            m_Segments.Add(first);
        }

        private void Iterate(IList<Point> points, IList<Segment> borders, out Segment current, out Point? conjugate)
        {
            // Pops the newest border.
            int index = borders.Count - 1;
            current = borders[index];
            borders.RemoveAt(index);

            // Neighbouring borders: `left` ends at current.Begin and `right` starts at
            // current.End, each with its far end on the left of current. Candidates on their right
            // are rejected below.
            Segment? left = null;
            double leftSquare = double.MaxValue;

            Segment? right = null;
            double rightSquare = double.MaxValue;

            for (int i = 0; i < borders.Count; i++)
            {
                var segment = borders[i];
                if (segment.End == current.Begin &&
                    current.IsOnLeft(segment.Begin, 1e-10) == true)
                {
                    // The product of two segment vectors is used only as a ranking key to choose
                    // the tightest adjacent border on each side; both sides keep the smallest value.
                    var square = (current.End - current.Begin) * (segment.End - segment.Begin);

                    if (square < leftSquare)
                    {
                        left = segment;
                        leftSquare = square;
                    }
                }

                if (segment.Begin == current.End &&
                    current.IsOnLeft(segment.End, 1e-10) == true)
                {
                    var square = (current.End - current.Begin) * (segment.End - segment.Begin);

                    if (square < rightSquare)
                    {
                        right = segment;
                        rightSquare = square;
                    }
                }
            }

            conjugate = null;
            double minRadius = double.MaxValue;

            // Only points on the left of current are eligible, and any point lying on the right of
            // either neighbouring border is skipped.
            foreach (Point candidate in points)
            {
                if (current.IsOnLeft(candidate, 1e-10) == true)
                {
                    if (left != null)
                    {
                        if (left.Value.IsOnRight(candidate, 1e-10) == true)
                        {
                            continue;
                        }
                    }

                    if (right != null)
                    {
                        if (right.Value.IsOnRight(candidate, 1e-10) == true)
                        {
                            continue;
                        }
                    }

                    // r is built from the vectors from the candidate to both ends of current,
                    // using Point's * and % operators. The candidate with the smallest r closes
                    // current, and the strict comparison keeps the earlier point on ties.
                    var r = 0.5 * ((current.Begin - candidate) * (current.End - candidate)) / ((current.Begin - candidate) % (current.End - current.Begin));

                    if (r < minRadius)
                    {
                        conjugate = candidate;
                        minRadius = r;
                    }
                }
            }

            if (conjugate != null)
            {
                // (conjugate, End) is pushed before (Begin, conjugate), so the Begin-side edge is
                // popped next.
                UpdateBorders(borders, conjugate.Value, current.End);
                UpdateBorders(borders, current.Begin, conjugate.Value);

                m_Triangles.Add(new Triangle(current.Begin, conjugate.Value, current.End));
            }

            // Only the endpoints of current and the conjugate can have changed border membership
            // in this step, so only they are checked for removal.
            UpdatePoints(points, borders, current.Begin);
            UpdatePoints(points, borders, current.End);

            if (conjugate != null)
            {
                UpdatePoints(points, borders, conjugate.Value);
            }
        }

        private void UpdateBorders(IList<Segment> borders, Point begin, Point end)
        {
            // A border already present in the opposite direction is the same edge seen from the
            // triangle on its other side. That pair is closed by removing the reverse and adding
            // nothing; otherwise the edge becomes a new border and is recorded in m_Segments.
            var segment = new Segment(begin, end);
            var invert = new Segment(end, begin);

            if (borders.Remove(invert) == false)
            {
                borders.Add(segment);
                m_Segments.Add(segment);
            }
        }

        private void UpdatePoints(IList<Point> points, IList<Segment> borders, Point point)
        {
            // `remove` is set when the point still touches some border, and the point leaves the
            // working list only when it stays false, so later steps cannot pick it.
            bool remove = false;

            for (int i = 0; i < borders.Count; i++)
            {
                if (borders[i].Begin == point || borders[i].End == point)
                {
                    remove = true;
                    break;
                }
            }

            if (remove == false)
            {
                points.Remove(point);
            }
        }

        /// <summary>Returns a string that represents the current object.</summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Counts come from the full input copy, not the shrinking working list.
            return $"{nameof(DelaunayTriangulation)}: {m_Points.Count} point(s) :: " +
                   $"{m_Segments.Count} segment(s) :: " +
                   $"{m_Triangles.Count} triangle(s)";
        }
    }
}
