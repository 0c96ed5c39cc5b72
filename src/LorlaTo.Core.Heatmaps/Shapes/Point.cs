using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using W = System.Windows;

namespace LorlaTo.Core.Heatmaps.Shapes
{
    /// <summary>
    /// Represents a point.
    /// </summary>
    public struct Point : IEquatable<Point>
    {

        #region Public Static Members

        /// <summary>
        /// Gets a default point.
        /// </summary>
        public static readonly Point Default;

        #endregion

        #region Private Fields

        /// <summary>
        /// The point is stored as a radius vector from the origin, so point arithmetic reduces to
        /// vector arithmetic.
        /// </summary>
        private Vector m_Radius;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a radius vector.
        /// </summary>
        public Vector Radius
        {
            get => m_Radius;
            set => m_Radius = value;
        }

        /// <summary>
        /// Gets or sets an x-coordinate.
        /// </summary>
        public Double X
        {
            get => m_Radius.X;
            set
            {
                // NaN and infinity are rejected so that distances and cross products stay finite.
                if (!Vector.IsValidCoordinate(value))
                    throw new PropertyAssignmentException(value, nameof(X));

                m_Radius.X = value;
            }
        }

        /// <summary>
        /// Gets or sets a y-coordinate.
        /// </summary>
        public Double Y
        {
            get => m_Radius.Y;
            set
            {
                if (!Vector.IsValidCoordinate(value))
                    throw new PropertyAssignmentException(value, nameof(Y));

                m_Radius.Y = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Point"/> structure.
        /// </summary>
        /// <param name="radius">A radius vector.</param>
        public Point(Vector radius) => m_Radius = radius;

        /// <summary>
        /// Initializes a new instance of the <see cref="Point"/> structure.
        /// </summary>
        /// <param name="x">An x-coordinate.</param>
        /// <param name="y">A y-coordinate.</param>
        /// <exception cref="ParameterException"><paramref name="x"/> and/or <paramref name="y"/> are invalid.</exception>
        public Point(Double x, Double y)
        {
            if (!Vector.IsValidCoordinate(x))
                throw new ParameterException(nameof(x), x);

            if (!Vector.IsValidCoordinate(y))
                throw new ParameterException(nameof(y), y);

            m_Radius = new Vector(x, y);
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Deconstructs the current instance.
        /// </summary>
        /// <param name="x">An x-coordinate.</param>
        /// <param name="y">A y-coordinate.</param>
        public void Deconstruct(out Double x, out Double y)
        {
            x = m_Radius.X;
            y = m_Radius.Y;
        }

        /// <summary>
        /// Indicates whether the specified object and the current instance represents the same point.
        /// </summary>
        /// <param name="instance">An object to compare with the current instance.</param>
        /// <returns>A value indicating whether the specified object and the current instance represents the same point.</returns>
        public override Boolean Equals(Object instance) => (instance is Point i) && Equals(i);

        /// <summary>
        /// Indicates whether the specified instance and the current instance represents the same point.
        /// </summary>
        /// <param name="instance">An instance to compare with the current instance.</param>
        /// <returns>A value indicating whether the specified instance and the current instance represents the same point.</returns>
        public Boolean Equals(Point instance) => m_Radius.Equals(instance.m_Radius);

        /// <summary>
        /// Gets a hash code of the current instance.
        /// </summary>
        /// <returns>A hash code of the current instance.</returns>
        public override Int32 GetHashCode() => Hashing.Calc(m_Radius);

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>The object's string equivalent.</returns>
        public override String ToString() => DebuggerDisplayHelper.GetDebugName(this).AndNamed(nameof(X), m_Radius.X.ToString("#0.##")).AndNamed(nameof(Y), m_Radius.Y.ToString("#0.##"));

        /// <summary>
        /// Determines whether points lie on a line.
        /// </summary>
        /// <param name="points">A collection of points.</param>
        /// <param name="tolerance">A non-negative tolerance.</param>
        /// <returns>A value indicating whether points lie on a line.</returns>
        /// <exception cref="ParameterException"><paramref name="points"/> and/or <paramref name="tolerance"/> are invalid.</exception>
        public static Boolean BelongToOneLine(IEnumerable<Point> points, Double tolerance = Vector.TOLERANCE)
        {
            // The sequence may be enumerated twice, once by Any and once by the loop, so a lazy
            // source is evaluated twice.
            if (points == null || !points.Any())
                throw new ParameterException(nameof(points), points);

            if (Double.IsNaN(tolerance) || Double.IsInfinity(tolerance) || tolerance < 0)
                throw new ParameterException(nameof(tolerance), tolerance);

            var result = true;

            // One or two points always count as lying on a line; only the third and later points
            // are tested.
            var first = Default;
            var second = Default;

            var count = 0;

            foreach (var point in points)
            {
                if (count == 0)
                    first = point;

                else if (count == 1)
                    second = point;

                else if (!Vector.AreRadiusVectorsCollinear(second - first, point - first, tolerance))
                {
                    result = false;

                    break;
                }

                // After the second point the count stops mattering, since only 0 and 1 select the
                // reference points.
                count++;
            }

            return result;
        }

        public static Boolean operator ==(Point origin, Point target) => origin.Equals(target);

        public static Boolean operator !=(Point origin, Point target) => !origin.Equals(target);

        /// <summary>
        /// Vector addition validates the sum, so a result that overflows to infinity throws instead
        /// of producing a bad point.
        /// </summary>
        public static Point operator +(Point origin, Vector target) => new Point(origin.m_Radius + target);

        public static Point operator -(Point origin, Vector target) => new Point(origin.m_Radius - target);

        public static Vector operator -(Point origin, Point target) => origin.m_Radius - target.m_Radius;

        public static explicit operator Vector(Point instance) => instance.m_Radius;

        /// <summary>
        /// Converts to the WPF point type for drawing.
        /// </summary>
        public static explicit operator W::Point(Point instance) => new W::Point(instance.m_Radius.X, instance.m_Radius.Y);

        #endregion

    }

}
