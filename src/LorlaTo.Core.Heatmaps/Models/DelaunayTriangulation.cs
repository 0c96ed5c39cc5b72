using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Core.Heatmaps.Shapes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;

namespace LorlaTo.Core.Heatmaps.Models
{
    /// <summary>
    /// Represents the Delaunay triangulation for the <see cref="Point"/> <see cref="IReadOnlyCollection{T}"/>.
    /// </summary>
    public class DelaunayTriangulation : ITriangulation
    {
        private readonly List<Point> m_Points;

        private readonly List<Segment> m_Segments;

        private readonly List<Triangle> m_Triangles;

        private readonly List<Point> m_ConvexEnvelopePoints;

        /// <summary>
        /// Returns points <see cref="IReadOnlyCollection{T}"/> of this triangulation.
        /// </summary>
        public IReadOnlyCollection<Point> Points
        {
            get { return new ReadOnlyCollection<Point>(m_Points); }
        }

        /// <summary>
        /// Returns segments <see cref="IReadOnlyCollection{T}"/> of this triangulation.
        /// </summary>
        public IEnumerable<Segment> Segments
        {
            get { return new ReadOnlyCollection<Segment>(m_Segments); }
        }

        /// <summary>
        /// Returns triangles <see cref="IReadOnlyCollection{T}"/> of this triangulation.
        /// </summary>
        public IEnumerable<Triangle> Triangles
        {
            get { return new ReadOnlyCollection<Triangle>(m_Triangles); }
        }

        /// <summary>
        /// Returns convex envelope points <see cref="IReadOnlyCollection{T}"/> of this triangulation.
        /// </summary>
        public IEnumerable<Point> ConvexEnvelopePoints
        {
            get { return new ReadOnlyCollection<Point>(m_ConvexEnvelopePoints); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DelaunayTriangulation"/> class with property values that are copied from the provided parameter.
        /// </summary>
        /// <param name="collection">
        /// The <see cref="Point"/> <see cref="IReadOnlyCollection{T}"/> to initialize the <see cref="DelaunayTriangulation"/> class with.
        /// </param>
        /// <param name="handler">
        /// The <see cref="DelaunayTriangulation.ProgressHandler"/> delegate to report a progress.
        /// </param>
        public DelaunayTriangulation(IReadOnlyCollection<Point> collection, ProgressHandler handler = null)
            : this(collection, default(CancellationToken?), handler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DelaunayTriangulation"/> class with property values that are copied from the provided parameter.
        /// </summary>
        /// <param name="collection">
        /// The <see cref="Point"/> <see cref="IReadOnlyCollection{T}"/> to initialize the <see cref="DelaunayTriangulation"/> class with.
        /// </param>
        /// <param name="token">
        /// The <see cref="CancellationToken"/> to determine if the construction could be cancelled.
        /// </param>
        /// <param name="handler">
        /// The <see cref="DelaunayTriangulation.ProgressHandler"/> delegate to report a progress.
        /// </param>
        public DelaunayTriangulation(IReadOnlyCollection<Point> collection, CancellationToken? token, ProgressHandler handler = null)
        {
            // At least three points are needed to form one triangle; fewer, or a null collection,
            // is rejected before any work starts.
            if (collection == null || collection.Count < 3)
                throw new ParameterException("collection", collection);

            // The input is copied, so later changes to the caller's collection do not affect this
            // triangulation.
            m_Points = new List<Point>(collection);
            m_Segments = new List<Segment>(m_Points.Count);
            m_Triangles = new List<Triangle>(m_Points.Count);
            m_ConvexEnvelopePoints = new List<Point>(m_Points.Count);

            ConstructTriangulation(token, handler);
        }

        /// <summary>
        /// Constructs the triangulation and its convex envelope.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="handler"></param>
        private void ConstructTriangulation(CancellationToken? token, ProgressHandler handler = null)
        {
            if (token != null)
                token.Value.ThrowIfCancellationRequested();
            // Points still touching an open border edge; a point is dropped from this list once no
            // border uses it, so the inner search only scans live candidates.
            var unmarks = new List<Point>(m_Points);
            var borders = new List<Segment>(unmarks.Count);
            Initialize(unmarks, borders);
            // The first border runs from the extreme point to the hull neighbour, so the envelope
            // is seeded in reverse order, End then Begin, to walk the hull in the same direction
            // as the borders.
            m_ConvexEnvelopePoints.Add(borders[0].End);
            m_ConvexEnvelopePoints.Add(borders[0].Begin);
            bool isConvexEnvelopeComplete = false;
            Segment edge;
            // Each pass pops one border edge and either closes a triangle on its left or finds
            // none; the loop ends when every border has been matched from both sides.
            while (borders.Count != 0)
            {
                if (token != null)
                    token.Value.ThrowIfCancellationRequested();
                Segment current;
                Point? conjugate;
                Iterate(unmarks, borders, out current, out conjugate);

                if (handler != null)
                    handler.Invoke(unmarks, m_Segments, borders, current, conjugate, m_ConvexEnvelopePoints);

                // The envelope is grown only until the walk returns to its first point; after
                // that, further iterations are inner edges and must not add hull points.
                if (!isConvexEnvelopeComplete)
                {
                    const double sinEpsilon = 1E-10;
                    if (conjugate != null)
                    {
                        edge = new Segment(m_ConvexEnvelopePoints[m_ConvexEnvelopePoints.Count - 1], current.End);
                        // A point is appended only when the popped edge continues from the last
                        // envelope point and the conjugate does not lie on the left of the chord
                        // to its end, meaning that end stays on the outer boundary.
                        if (!edge.IsOnLeft(conjugate.Value, sinEpsilon) && current.Begin == m_ConvexEnvelopePoints[m_ConvexEnvelopePoints.Count - 1])
                            m_ConvexEnvelopePoints.Add(current.End);
                    }
                    else
                    {
                        // With no conjugate the popped edge has nothing on its left, so it is a
                        // hull edge; reaching the first envelope point again means the hull is
                        // closed.
                        if (current.End != m_ConvexEnvelopePoints[0])
                        {
                            if (current.Begin == m_ConvexEnvelopePoints[m_ConvexEnvelopePoints.Count - 1])
                                m_ConvexEnvelopePoints.Add(current.End);
                        }
                        else
                        {
                            isConvexEnvelopeComplete = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Seeds the front with one hull edge: the point with the greatest X, ties broken by
        /// greatest Y, paired with the neighbour that leaves every other point on its left.
        /// </summary>
        private void Initialize(IList<Point> points, IList<Segment> borders)
        {
            int min = 0;
            for (int i = 1; i < points.Count; i++)
            {
                // Compares by X first and by Y only on equal X, so with duplicate X values the
                // choice is still deterministic.
                int sign = (points[i].X != points[min].X) ? Math.Sign(points[i].X - points[min].X) : Math.Sign(points[i].Y - points[min].Y);
                if (0 < sign)
                    min = i;
            }
            Segment current = new Segment(points[min], points[min == 0 ? 1 : 0]);
            const double sinEpsilon = 1E-10;
            for (int i = 1; i < points.Count; i++)
            {
                if (i == min)
                    continue;
                // Collinear points are also taken, so the seed edge ends at a point on the hull
                // line rather than skipping over it.
                if (current.IsOnRight(points[i], sinEpsilon) || current.Contains(points[i], sinEpsilon))
                    current = new Segment(points[min], points[i]);
            }
            borders.Add(current);
            m_Segments.Add(current);
        }

        /// <summary>
        /// Pops the last border edge and picks the point on its left whose circumcircle is best, as
        /// measured by the ratio below; the two neighbouring border edges limit which points may be
        /// chosen.
        /// </summary>
        private void Iterate(IList<Point> points, IList<Segment> borders, out Segment current, out Point? conjugate)
        {
            int index = borders.Count - 1;
            current = borders[index];
            borders.RemoveAt(index);
            Segment? leftTopSeg = null;
            double leftTopMin = double.MaxValue;
            Segment? rightTopSeg = null;
            double rightTopMin = double.MaxValue;
            foreach (Segment border in borders)
            {
                const double epsilon = 1E-10;
                // Among borders ending at this edge's start with their other end on the left, the
                // one with the smallest dot product is kept; points to its right lie outside the
                // region still open.
                if (border.End == current.Begin && current.IsOnLeft(border.Begin, epsilon))
                {
                    double product = (current.End - current.Begin) * (border.End - border.Begin);
                    if (product < leftTopMin)
                    {
                        leftTopSeg = border;
                        leftTopMin = product;
                    }
                }
                if (border.Begin == current.End && current.IsOnLeft(border.End, epsilon))
                {
                    double product = (current.End - current.Begin) * (border.End - border.Begin);
                    if (product < rightTopMin)
                    {
                        rightTopSeg = border;
                        rightTopMin = product;
                    }
                }
            }
            conjugate = null;
            double optimum = double.MaxValue;
            foreach (Point point in points)
            {
                const double epsilon = 1E-10;
                // Only points strictly left of the edge can form a triangle with it, so every
                // triangle shares the same orientation.
                if (!current.IsOnLeft(point, epsilon))
                    continue;
                if (leftTopSeg != null)
                {
                    if (leftTopSeg.Value.IsOnRight(point, epsilon))
                        continue;
                }
                if (rightTopSeg != null)
                {
                    if (rightTopSeg.Value.IsOnRight(point, epsilon))
                        continue;
                }
                // Half the dot product over the cross product of the vectors from the point to
                // both ends is a signed circumcentre offset; the smallest value gives the
                // empty-circle choice. A collinear point makes the denominator zero and is already
                // excluded above.
                double product = 0.5 * ((current.Begin - point) * (current.End - point)) / ((current.Begin - point) % (current.End - current.Begin));
                if (product < optimum)
                {
                    conjugate = point;
                    optimum = product;
                }
            }
            if (conjugate != null)
            {
                // The two new sides are added in orientations that keep the new triangle on their
                // right, so a later neighbour meeting them reversed cancels them out.
                UpdateBorders(borders, conjugate.Value, current.End);
                UpdateBorders(borders, current.Begin, conjugate.Value);
                m_Triangles.Add(new Triangle(current.Begin, conjugate.Value, current.End));
            }
            // Each vertex of the edge or triangle is removed from the candidates once no remaining
            // border touches it.
            UpdatePoints(points, borders, current.Begin);
            UpdatePoints(points, borders, current.End);
            if (conjugate != null)
                UpdatePoints(points, borders, conjugate.Value);
        }

        /// <summary>
        /// An edge already on the front in the opposite direction is now shared by two triangles,
        /// so it is removed instead of being added; only new edges go into the segment list.
        /// </summary>
        private void UpdateBorders(IList<Segment> borders, Point begin, Point end)
        {
            Segment border = new Segment(begin, end);
            Segment inside = new Segment(end, begin);
            if (!borders.Remove(inside))
            {
                borders.Add(border);
                m_Segments.Add(border);
            }
        }

        private void UpdatePoints(IList<Point> points, IList<Segment> borders, Point point)
        {
            bool mark = false;
            foreach (Segment border in borders)
            {
                if (border.Begin != point && border.End != point)
                    continue;
                mark = true;
                break;
            }
            if (!mark)
                points.Remove(point);
        }

        /// <summary>
        /// Returns a <see cref="String"/> that represents the current <see cref="DelaunayTriangulation"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="String"/> that represents the current <see cref="DelaunayTriangulation"/>.
        /// </returns>
        public override string ToString()
        {
            return (string)DebuggerDisplayHelper.GetDebugName(this)
                .And(string.Format("{0} point(s)", m_Points.Count), false, true)
                .And(string.Format("{0} segment(s)", m_Segments.Count), false, true)
                .And(string.Format("{0} triangle(s)", m_Triangles.Count), false, true);
        }

        /// <summary>
        /// Represents the method that will handle the progress of the construction.
        /// </summary>
        /// <param name="points">
        /// The <see cref="Point"/> <see cref="IEnumerable{T}"/> that represents the points that should be inspected.
        /// </param>
        /// <param name="triangulation">
        /// The constructed triangulation.
        /// </param>
        /// <param name="borders">
        /// The <see cref="Segment"/> <see cref="IEnumerable{T}"/> that represents segments that form the triangle.
        /// </param>
        /// <param name="current">
        /// The current <see cref="Segment"/>.
        /// </param>
        /// <param name="conjugate">
        /// The conjugated <see cref="Point"/>.
        /// </param>
        /// <param name="convex">
        /// The <see cref="Point"/> <see cref="IEnumerable{T}"/> that represents the convex envelope points.
        /// </param>
        public delegate void ProgressHandler(IEnumerable<Point> points, IEnumerable<Segment> triangulation, IEnumerable<Segment> borders, Segment current, Point? conjugate, IEnumerable<Point> convex);
    }
}
