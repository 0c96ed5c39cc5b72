using System;
using System.Diagnostics.CodeAnalysis;

using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Predictive
{
    /// <summary>
    /// Structure of point on the map
    /// </summary>
    public class Point
    {
	#region Members

        /// <summary>
        /// X value of point
        /// </summary>
        private double m_X;

        /// <summary>
        /// Y value of point
        /// </summary>
        private double m_Y;

	#endregion

        public double X { get { return m_X; } set { m_X = value; } }
        public double Y { get { return m_Y; } set { m_Y = value; } }
        #region Methods

	#region Operators
        /// <summary>
        /// Compare two points
        /// </summary>
        /// <param name="point1">A point to compare</param>
        /// <param name="point2">A point to compare</param>
        /// <returns>True if both points are null or their coordinates are equal</returns>
        public static bool operator==(Point point1, Point point2)
        {
            // Null-conditional access lifts each side to a nullable double: two nulls compare
            // equal, and a null against any point compares unequal. A NaN coordinate makes a point
            // unequal even to itself.
            bool result = (point1?.m_X == point2?.m_X) && (point1?.m_Y == point2?.m_Y);
            return result;
        }

        /// <summary>
        /// Compare two points
        /// </summary>
        /// <param name="point1">A point to compare</param>
        /// <param name="point2">A point to compare</param>
        /// <returns>True if values are not equal</returns>
        public static bool operator !=(Point point1, Point point2)
        {
            // Defined through == so both operators share the same null and NaN rules.
            bool result = !(point1 == point2);
            return result;
        }

        /// <summary>
        /// Multiply point by scalar
        /// </summary>
        /// <param name="point">A point to multiply</param>
        /// <param name="scalar">A scalar value</param>
        /// <returns>Point multiplied by scalar</returns>
        public static Point operator *(Point point, double scalar)
        {
            // A null point is dereferenced here and throws; there is no argument check as in the
            // cloning constructor.
            Point result = new Point(point.m_X * scalar, point.m_Y * scalar);
            return result;
        }

        /// <summary>
        /// Multiply scalar by point
        /// </summary>
        /// <param name="scalar">A scalar value</param>
        /// <param name="point">A point to multiply</param>
        /// <returns>Point multiplied by scalar</returns>
        public static Point operator *(double scalar, Point point)
        {
            // Delegates so that both operand orders give identical results.
            Point result = point * scalar;
            return result;
        }

        /// <summary>
        /// Divide point by scalar
        /// </summary>
        /// <param name="point">A point to divide</param>
        /// <param name="scalar">A scalar value</param>
        /// <returns>Point divided by scalar</returns>
        public static Point operator /(Point point, double scalar)
        {
            // Only an exact zero is rejected, and -0.0 also matches. A tiny non-zero divisor still
            // returns huge or infinite coordinates, for example 1.0 / 1e-320 gives positive
            // infinity.
            if (scalar == 0.0) { throw new DivideByZeroException(); }

            Point result = new Point(point.m_X / scalar, point.m_Y / scalar);
            return result;
        }
	#endregion

        /// <summary>
        /// Constructs default point
        /// </summary>
        public Point()
        {
            m_X = 0.0;
            m_Y = 0.0;
        }

        /// <summary>
        /// Constructs point with specific coordinates
        /// </summary>
        /// <param name="x">X coordinate</param>
        /// <param name="y">Y coordinate</param>
        public Point(double x, double y)
        {
            m_X = x;
            m_Y = y;
        }

        /// <summary>
        /// Constructs point by cloning existing instance
        /// </summary>
        /// <param name="prototype">An instance to clone</param>
        public Point(Point prototype)
        {
            // This goes through the overloaded ==, which is true only when prototype is null,
            // because a real point's lifted coordinates never equal null.
            if (prototype == null)
            {
                throw new ParameterException("prototype", prototype);
            }

            // Copies the coordinates, so later changes to either point through X or Y do not
            // affect the other.
            m_X = prototype.m_X;
            m_Y = prototype.m_Y;
        }

	#endregion
    }
}
