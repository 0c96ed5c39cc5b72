using System;
using BaseFramework;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Heatmaps.Shapes
{

    /// <summary>
    /// Represents a radius vector.
    /// </summary>
    public struct Vector : IEquatable<Vector>
    {

        #region Public Static Members

        /// <summary>
        /// Gets a default radius vector.
        /// </summary>
        public static readonly Vector Default;

        /// <summary>
        /// This is an absolute tolerance, so for large coordinates it is much stricter than the
        /// relative precision of a double.
        /// </summary>
        public const Double TOLERANCE = 1E-10;

        #endregion

        #region Private Fields

        private Double m_X;
        private Double m_Y;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a component along the x axis.
        /// </summary>
        public Double X
        {
            get => m_X;
            set
            {
                if (!IsValidCoordinate(value))
                    throw new PropertyAssignmentException(value, nameof(X));

                m_X = value;
            }
        }

        /// <summary>
        /// Gets or sets a component along the y axis.
        /// </summary>
        public Double Y
        {
            get => m_Y;
            set
            {
                if (!IsValidCoordinate(value))
                    throw new PropertyAssignmentException(value, nameof(Y));

                m_Y = value;
            }
        }

        /// <summary>
        /// Gets a length of the current radius vector.
        /// </summary>
        public Double Length => Math.Sqrt(Math.Pow(m_X, 2) + Math.Pow(m_Y, 2));

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Vector"/> structure.
        /// </summary>
        /// <param name="x">A component along the x axis.</param>
        /// <param name="y">A component along the y axis.</param>
        /// <exception cref="ParameterException"><paramref name="x"/> and/or <paramref name="y"/> are invalid.</exception>
        public Vector(Double x, Double y)
        {
            if (!IsValidCoordinate(x))
                throw new ParameterException(nameof(x), x);

            if (!IsValidCoordinate(y))
                throw new ParameterException(nameof(y), y);

            m_X = x;
            m_Y = y;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Deconstructs the current instance.
        /// </summary>
        /// <param name="x">A component along the x axis.</param>
        /// <param name="y">A component along the y axis.</param>
        public void Deconstruct(out Double x, out Double y)
        {
            x = m_X;
            y = m_Y;
        }

        /// <summary>
        /// Determines whether the current radius vector is an orthogonal vector to the specified radius vector.
        /// </summary>
        /// <param name="instance">A radius vector.</param>
        /// <param name="tolerance">A non-negative tolerance.</param>
        /// <returns>A value indicating whether the current radius vector is an orthogonal vector to the specified radius vector.</returns>
        /// <exception cref="ParameterException"><paramref name="tolerance"/> is invalid.</exception>
        public Boolean IsOrthogonal(Vector instance, Double tolerance = TOLERANCE)
        {
            if (Double.IsNaN(tolerance) || Double.IsInfinity(tolerance) || tolerance < 0)
                throw new ParameterException(nameof(tolerance), tolerance);

            // The dot product is compared against an absolute tolerance without normalising, so
            // the result depends on the vectors' lengths as well as the angle.
            return Math.Abs(m_X * instance.m_X + m_Y * instance.m_Y) <= tolerance;
        }

        /// <summary>
        /// Determines whether the current radius vector is a collinear vector to the specified radius vector.
        /// </summary>
        /// <param name="instance">A radius vector.</param>
        /// <param name="tolerance">A non-negative tolerance.</param>
        /// <returns>A value indicating whether the current radius vector is a collinear vector to the specified radius vector.</returns>
        /// <exception cref="ParameterException"><paramref name="tolerance"/> is invalid.</exception>
        public Boolean IsCollinear(Vector instance, Double tolerance = TOLERANCE)
        {
            if (Double.IsNaN(tolerance) || Double.IsInfinity(tolerance) || tolerance < 0)
                throw new ParameterException(nameof(tolerance), tolerance);

            // The cross product is near zero for parallel or antiparallel vectors, and for any
            // zero vector.
            return Math.Abs(m_X * instance.m_Y - m_Y * instance.m_X) <= tolerance;
        }

        /// <summary>
        /// Indicates whether the specified object and the current instance represents the same radius vector.
        /// </summary>
        /// <param name="instance">An object to compare with the current instance.</param>
        /// <returns>A value indicating whether the specified object and the current instance represents the same radius vector.</returns>
        public override Boolean Equals(Object instance) => (instance is Vector i) && Equals(i);

        /// <summary>
        /// Indicates whether the specified instance and the current instance represents the same radius vector.
        /// </summary>
        /// <param name="instance">An instance to compare with the current instance.</param>
        /// <returns>A value indicating whether the specified instance and the current instance represents the same radius vector.</returns>
        public Boolean Equals(Vector instance) => m_X.Equals(instance.m_X) && m_Y.Equals(instance.m_Y);

        /// <summary>
        /// Gets a hash code of the current instance.
        /// </summary>
        /// <returns>A hash code of the current instance.</returns>
        public override Int32 GetHashCode() => Hashing.Calc(m_X, m_Y);

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>The object's string equivalent.</returns>
        public override String ToString() => DebuggerDisplayHelper.GetDebugName(this).AndNamed(nameof(X), m_X.ToString("#0.##")).AndNamed(nameof(Y), m_Y.ToString("#0.##"));

        /// <summary>
        /// Returns a value indicating whether the specified value is a valid coordinate.
        /// </summary>
        /// <param name="value">A value to be checked.</param>
        /// <returns>A value indicating whether the specified value is a valid coordinate.</returns>
        public static Boolean IsValidCoordinate(Double value) => !Double.IsNaN(value) && !Double.IsInfinity(value);

        /// <summary>
        /// Determines whether the specified radius vectors are orthogonal.
        /// </summary>
        /// <param name="origin">An origin radius vector.</param>
        /// <param name="target">A target radius vector.</param>
        /// <param name="tolerance">A non-negative tolerance.</param>
        /// <returns>A value indicating whether the specified radius vectors are orthogonal.</returns>
        /// <exception cref="ParameterException"><paramref name="tolerance"/> is invalid.</exception>
        public static Boolean AreRadiusVectorsOrthogonal(Vector origin, Vector target, Double tolerance = TOLERANCE)
        {
            if (Double.IsNaN(tolerance) || Double.IsInfinity(tolerance) || tolerance < 0)
                throw new ParameterException(nameof(tolerance), tolerance);

            return Math.Abs(origin.m_X * target.m_X + origin.m_Y * target.m_Y) <= tolerance;
        }

        /// <summary>
        /// Determines whether the specified radius vectors are collinear.
        /// </summary>
        /// <param name="origin">An origin radius vector.</param>
        /// <param name="target">A target radius vector.</param>
        /// <param name="tolerance">A non-negative tolerance.</param>
        /// <returns>A value indicating whether the specified radius vectors are collinear.</returns>
        /// <exception cref="ParameterException"><paramref name="tolerance"/> is invalid.</exception>
        public static Boolean AreRadiusVectorsCollinear(Vector origin, Vector target, Double tolerance = TOLERANCE)
        {
            if (Double.IsNaN(tolerance) || Double.IsInfinity(tolerance) || tolerance < 0)
                throw new ParameterException(nameof(tolerance), tolerance);

            return Math.Abs(origin.m_X * target.m_Y - origin.m_Y * target.m_X) <= tolerance;
        }

        #endregion

        #region Operators

        public static Boolean operator ==(Vector origin, Vector target) => origin.Equals(target);

        public static Boolean operator !=(Vector origin, Vector target) => !origin.Equals(target);

        public static Vector operator +(Vector origin, Vector target) => new Vector(origin.m_X + target.m_X, origin.m_Y + target.m_Y);

        public static Vector operator -(Vector origin, Vector target) => new Vector(origin.m_X - target.m_X, origin.m_Y - target.m_Y);

        public static Vector operator -(Vector origin) => new Vector(-origin.m_X, -origin.m_Y);

        /// <summary>
        /// Vector times vector is the dot product.
        /// </summary>
        public static Double operator *(Vector origin, Vector target) => origin.m_X * target.m_X + origin.m_Y * target.m_Y;

        public static Vector operator *(Vector origin, Double num)
        {
            // Scaling by a finite factor can still overflow; the constructor then throws on the
            // infinite component.
            if (Double.IsNaN(num) || Double.IsInfinity(num))
                throw new ParameterException(nameof(num), num);

            return new Vector(origin.m_X * num, origin.m_Y * num);
        }

        public static Vector operator *(Double num, Vector origin)
        {
            if (Double.IsNaN(num) || Double.IsInfinity(num))
                throw new ParameterException(nameof(num), num);

            return new Vector(num * origin.m_X, num * origin.m_Y);
        }

        public static Vector operator /(Vector origin, Double num)
        {
            // Zero is rejected explicitly so division never produces infinities or NaN.
            if (Double.IsNaN(num) || Double.IsInfinity(num) || num == 0)
                throw new ParameterException(nameof(num), num);

            return new Vector(origin.m_X / num, origin.m_Y / num);
        }

        /// <summary>
        /// % is the scalar 2D cross product (z of the 3D cross); its sign gives orientation and its
        /// magnitude is twice the triangle area.
        /// </summary>
        public static Double operator %(Vector origin, Vector target) => origin.m_X * target.m_Y - origin.m_Y * target.m_X;

        #endregion

    }

}
