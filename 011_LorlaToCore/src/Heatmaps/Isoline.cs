/*
 * Stores a polyline of at least two points with a finite weight and a closed flag, and computes
 * its signed area and direction once in the constructor. HasPoint tests vertices by exact
 * equality. Contains(Point) sums signed edge crossings to the right of a point, for closed lines
 * only, and Contains(Isoline) applies that test to every vertex of another isoline. The point list
 * is copied on construction and exposed only through read-only views.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Heatmaps
{
    /// <summary>Represents ordered sequence of the closed contour lines on heatmap</summary>
    public class Isoline
    {
        /// <summary>Weight value for this contour line</summary>
        private readonly double m_Weight;
        /// <summary>List of the closed contour lines on heatmap</summary>
        private readonly List<Point> m_Points;
        private readonly bool m_IsClosed;
        private readonly double m_SignSquare;
        private readonly bool m_IsClockwiseDirected;

        public double Weight => m_Weight;

        public IReadOnlyCollection<Point> Points => new ReadOnlyCollection<Point>(m_Points);
        /// <summary>
        /// Never out of range, since the constructor requires at least two points and the list is
        /// not changed afterwards.
        /// </summary>
        public Point Begin => m_Points[0];
        public Point End => m_Points[m_Points.Count - 1];
        public bool IsClosed => m_IsClosed;
        public double SignSquare => m_SignSquare;
        public bool IsClockwiseDirected => m_IsClockwiseDirected;

        public Isoline(double weight, IReadOnlyCollection<Point> collection, bool closed)
        {
            if (double.IsNaN(weight) || double.IsInfinity(weight))
            {
                throw new ParameterException(nameof(weight), weight);
            }

            if (collection == null || collection.Count < 2)
            {
                throw new ParameterException(nameof(collection), collection);
            }

            m_Weight = weight;

            m_Points = new List<Point>(collection);

            m_IsClosed = closed;

            Point o;
            Point p;

            // Sums (x_j - x_i)(y_j + y_i) / 2 over each edge from the previous point i to point j,
            // starting with the closing edge from last to first, even when closed is false. For
            // (0,0), (0,1), (1,1), (1,0) the edges give 0, 0, 1 and 0, so SignSquare is 1; the
            // reverse order gives -1.
            double value = 0.0;

            int j = 0;

            int i = m_Points.Count - 1;

            for (; j < m_Points.Count; j++)
            {
                o = m_Points[j];
                p = m_Points[i];
                value += ((o.X - p.X) * (o.Y + p.Y)) / 2;

                i = j;
            }

            m_SignSquare = value;

            // A zero area, as for collinear points, counts as not clockwise.
            m_IsClockwiseDirected = 0 < m_SignSquare;
        }

        /// <summary>Does this weight layer have a specific point</summary>
        public bool HasPoint(Point point)
        {
            bool rs = false;

            foreach (Point p in m_Points)
            {
                if (p == point)
                {
                    rs = true;
                    break;
                }
            }

            return rs;
        }

        /// <summary>Yes - if given point is inside or on border of this closed contour line</summary>
        public bool Contains(Point point, bool withBorders = true)
        {
            Point origin, target;
            double y;
            bool rs = false;

            // An open line has no inside, so the result is false whatever withBorders says.
            if (m_IsClosed)
            {
                y = 0;

                bool s = false;

                int j = 0;

                int i = m_Points.Count - 1;

                for (; j < m_Points.Count; j++)
                {
                    origin = m_Points[i];

                    target = m_Points[j];

                    double r = 0;

                    // An edge lying along point's horizontal matters only if it covers point.X,
                    // which puts point on the border; otherwise r stays 0 and the edge is ignored.
                    if (origin.Y == point.Y && point.Y == target.Y)
                    {
                        if ((origin.X <= point.X && point.X <= target.X) || (target.X <= point.X && point.X <= origin.X))
                        {
                            s = true;
                            break;
                        }
                    }
                    else
                    {
                        if (origin.Y <= point.Y && point.Y <= target.Y)
                        {
                            // An edge that only touches point's horizontal at an end counts half.
                            // Two edges meeting at such a vertex therefore add one crossing when
                            // the outline passes through and cancel when it turns back.
                            if (origin.Y == point.Y || point.Y == target.Y)
                            {
                                r = 0.5;
                            }
                            else
                            {
                                r = 1;
                            }
                        }
                        else if (target.Y <= point.Y && point.Y <= origin.Y)
                        {
                            if (target.Y == point.Y || point.Y == origin.Y)
                            {
                                r = -0.5;
                            }
                            else
                            {
                                r = -1;
                            }
                        }
                    }

                    if (r != 0)
                    {
                        // x is where the edge meets y = point.Y. target.Y - origin.Y is nonzero
                        // here, because r is set only for edges that are not horizontal at
                        // point.Y.
                        double x = origin.X + ((target.X - origin.X) * (point.Y - origin.Y) / (target.Y - origin.Y));

                        if (Math.Abs(point.X - x) <= 1E-1_0)
                        {
                            s = true;
                            break;
                        }

                        if (point.X < x)
                        {
                            y += r;
                        }
                    }

                    i = j;
                }

                // A point on the border returns withBorders; otherwise any nonzero crossing sum
                // means inside. For the square (0,0), (0,2), (2,2), (2,0) and point (1,1), only
                // the edge from (2,2) to (2,0) lies to the right and adds -1, so the result is
                // true.
                rs = s ? withBorders : (y != 0);
            }

            return rs;
        }

        /// <summary>Yes - if weight layer is inside in this>></summary>
        public bool Contains(Isoline isoline)
        {
            // Tests only the other isoline's vertices, with borders allowed, and stops at the
            // first one outside. For an open isoline this returns false, because Contains(Point)
            // is false for every vertex.
            if (isoline == null)
            {
                throw new ParameterException(nameof(isoline), isoline);
            }

            bool rs = true;

            foreach (Point p in isoline.m_Points)
            {
                if (!Contains(point: p))
                {
                    rs = false;
                    break;
                }
            }

            return rs;
        }

        public override string ToString()
        {
            return $"{nameof(Isoline)}: {nameof(Weight)} = {m_Weight:#0.##} :: {m_Points.Count} point(s) :: {nameof(IsClosed)} = {m_IsClosed} :: {nameof(IsClockwiseDirected)} = {m_IsClockwiseDirected}";
        }
    }
}
