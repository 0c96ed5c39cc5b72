/*
 * Value type that wraps a Vector as a 2D point. X and Y are read through that vector and written
 * to it after a Vector.IsValidCoordinate check. Equality, hashing and point subtraction all
 * delegate to the wrapped vector, so two points are equal exactly when their vectors are.
 * BelongToOneLine tests a point sequence for collinearity, and explicit conversions expose the
 * vector or a System.Windows.Point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Heatmaps
{
    /// <summary>Represents a point with radius and coordinates</summary>
    public struct Point: IEquatable<Point>
    {
        /// <summary>
        /// Default-valued point; BelongToOneLine uses it as a placeholder until the first two
        /// points are read.
        /// </summary>
        public static readonly Point Default;

        /// <summary>A point radius</summary>
        private Vector m_Radius;

        /// <summary>A point radius</summary>
        public Vector Radius
        {
            get => m_Radius;
            set => m_Radius = value;
        }

        public double X
        {
            get => m_Radius.X;

            set
            {
                if (!Vector.IsValidCoordinate(value))
                {
                    throw new PropertyAssignmentException(value, nameof(X));
                }

                m_Radius.X = value;
            }
        }

        public double Y
        {
            get => m_Radius.Y;

            set
            {
                if (!Vector.IsValidCoordinate(value))
                {
                    throw new PropertyAssignmentException(value, nameof(Y));
                }

                m_Radius.Y = value;
            }
        }

        /// <summary>
        /// Unlike the (x, y) constructor and the X and Y setters, this constructor does not
        /// validate. The + and - operators build their results through it.
        /// </summary>
        public Point(Vector radius)
        {
            m_Radius = radius;
        }

        public Point(double x, double y)
        {
            if (!Vector.IsValidCoordinate(x))
            {
                throw new ParameterException(nameof(x), x);
            }

            if (!Vector.IsValidCoordinate(y))
            {
                throw new ParameterException(nameof(y), y);
            }

            m_Radius = new Vector(x, y);
        }

        /// <summary>C# 7.0 deconstruction method for Point</summary>
        public void Deconstruct(out double x, out double y)
        {
            x = m_Radius.X;
            y = m_Radius.Y;
        }

        public override bool Equals(object instance)
        {
            bool rs;

            if (instance is Point)
            {
                Point p = (Point)instance;

                rs = Equals(p);
            }
            else
            {
                rs = false;
            }

            return rs;
        }

        public bool Equals(Point instance)
        {
            return m_Radius.Equals(instance.m_Radius);
        }

        public override int GetHashCode()
        {
            // Derived from the vector's hash, so points that are equal hash alike, as Dictionary
            // keys such as RectangularSurface's Weights require.
            return 17 + (23 * m_Radius.GetHashCode());
        }

        public override string ToString()
        {
            return $"{nameof(Point)}: {nameof(X)} = {m_Radius.X:#0.##} :: {nameof(Y)} = {m_Radius.Y:#0.##}";
        }

        /// <summary>Do they belong to one line</summary>
        public static bool BelongToOneLine(IEnumerable<Point> points, double tolerance = 1E-1_0)
        {
            if (points == null || !points.Any())
            {
                throw new ParameterException(nameof(points), points);
            }

            if (double.IsNaN(tolerance) || double.IsInfinity(tolerance) || tolerance < 0)
            {
                throw new ParameterException(nameof(tolerance), tolerance);
            }

            bool rs = true;

            Point p = Default;

            Point c = Default;

            int i = 0;

            foreach (Point point in points)
            {
                if (i == 0)
                {
                    p = point;
                }
                else if (i == 1)
                {
                    c = point;
                }
                else if (!Vector.AreRadiusVectorsCollinear(radius0: c - p, radius1: point - p, tolerance: tolerance))
                {
                    rs = false;
                    break;
                }

                i++;
            }

            return rs;
        }

        public static bool operator ==(Point origin, Point target)
        {
            return origin.Equals(target);
        }

        public static bool operator !=(Point origin, Point target)
        {
            return !origin.Equals(target);
        }

        public static Point operator +(Point origin, Vector target)
        {
            return new Point(origin.m_Radius + target);
        }

        public static Point operator -(Point origin, Vector target)
        {
            return new Point(origin.m_Radius - target);
        }

        /// <summary>
        /// Subtracting two points gives the displacement vector between them, which HeatmapEngine
        /// uses for edge and distance calculations.
        /// </summary>
        public static Vector operator -(Point origin, Point target)
        {
            return origin.m_Radius - target.m_Radius;
        }

        public static explicit operator Vector(Point instance)
        {
            return instance.m_Radius;
        }

        /// <summary>
        /// Converts to the WPF point type by copying X and Y.
        /// </summary>
        public static explicit operator System.Windows.Point(Point instance)
        {
            return new System.Windows.Point(x: instance.m_Radius.X, y: instance.m_Radius.Y);
        }
    }
}
