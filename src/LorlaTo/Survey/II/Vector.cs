using System;

namespace LorlaTo.Survey.II
{
    /// <summary>
    /// Represents a real vector in 2D coordinate space.
    /// </summary>
    public struct Vector : IEquatable<Vector>
    {
        #region Public static fields

        /// <summary>
        /// Gets the zero vector.
        /// </summary>
        public static readonly Vector Empty;

        #endregion

        #region Private fields

        private readonly double m_X;
        private readonly double m_Y;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the x-component.
        /// </summary>
        public double X { get { return m_X; } }

        /// <summary>
        /// Gets the y-component.
        /// </summary>
        public double Y { get { return m_Y; } }

        /// <summary>
        /// Gets the length.
        /// </summary>
        public double Length { get { return Math.Sqrt(m_X * m_X + m_Y * m_Y); } }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Vector"/> structure.
        /// </summary>
        /// <param name="x">The x component of the vector.</param>
        /// <param name="y">The y component of the vector.</param>
        public Vector(double x, double y)
        {
            m_X = x;
            m_Y = y;
        }

        /// <summary>
        /// Checks whether this vector is orthogonal to the specified one.
        /// </summary>
        /// <param name="vector">The vector to check.</param>
        /// <returns>
        /// <c>true</c> if vectors are orthogonal; otherwise, <c>false</c>.
        /// </returns>
        public bool IsOrthogonalTo(Vector vector)
        {
            // Exact floating-point comparison; vectors that are orthogonal only up to rounding
            // error return false.
            return m_X * vector.m_X + m_Y * vector.m_Y == 0;
        }

        /// <summary>
        /// Checks whether this vector is collinear to the specified one.
        /// </summary>
        /// <param name="vector">The vector to check.</param>
        /// <returns>
        /// <c>true</c> if vectors are collinear; otherwise, <c>false</c>.
        /// </returns>
        public bool IsCollinearTo(Vector vector)
        {
            // Exact floating-point test of a zero cross product; a zero vector is collinear to
            // every vector.
            return m_X * vector.m_Y - m_Y * vector.m_X == 0;
        }

        /// <summary>
        /// Determines whether the specified <see cref="Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return obj is Vector && Equals((Vector) obj);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="vector">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="vector" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(Vector vector)
        {
            // Exact component comparison: NaN components make a vector unequal to itself, while
            // 0.0 and -0.0 compare equal.
            return m_X == vector.m_X && m_Y == vector.m_Y;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        public override int GetHashCode()
        {
            var hash = 17;
            // Different multipliers for X and Y keep swapped components, such as (1,2) and (2,1),
            // from usually sharing a hash; the int arithmetic wraps on overflow without error in
            // an unchecked context.
            hash = 7321 * hash + m_X.GetHashCode();
            hash = 8527 * hash + m_Y.GetHashCode();

            return hash;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Rounds to at most two decimals for display only, so distinct vectors can print
            // identically.
            return string.Format("{0:#0.##}; {1:#0.##}", m_X, m_Y);
        }

        /// <summary>
        /// Creates the vector by specifying its x and y components.
        /// </summary>
        /// <param name="x">The x component.</param>
        /// <param name="y">The y component.</param>
        /// <returns>A new instance of the vector.</returns>
        public static Vector Create(double x, double y)
        {
            return new Vector(x, y);
        }

        /// <summary>
        /// Checks whether the first vector is orthogonal to the second one.
        /// </summary>
        /// <param name="first">The first vector.</param>
        /// <param name="second">The second vector.</param>
        /// <returns>
        /// <c>true</c> if vectors are orthogonal; otherwise, <c>false</c>.
        /// </returns>
        public static bool AreOrthogonal(Vector first, Vector second)
        {
            return first.m_X * second.m_X + first.m_Y * second.m_Y == 0;
        }
        
        /// <summary>
        /// Checks whether the first vector is collinear to the second one.
        /// </summary>
        /// <param name="first">The first vector.</param>
        /// <param name="second">The second vector.</param>
        /// <returns>
        /// <c>true</c> if vectors are collinear; otherwise, <c>false</c>.
        /// </returns>
        public static bool AreCollinear(Vector first, Vector second)
        {
            return first.m_X * second.m_Y - first.m_Y * second.m_X == 0;
        }

        /// <summary>
        /// Adds the specified vectors and returns a new vector as the sum.
        /// </summary>
        /// <param name="left">The left one.</param>
        /// <param name="right">The right one.</param>
        /// <returns>The vectors sum.</returns>
        public static Vector operator +(Vector left, Vector right)
        {
            return new Vector(left.m_X + right.m_X, left.m_Y + right.m_Y);
        }

        /// <summary>
        /// Subtracts the specified vectors and returns a new vector as the difference.
        /// </summary>
        /// <param name="left">The left one.</param>
        /// <param name="right">The right one.</param>
        /// <returns>The vectors difference.</returns>
        public static Vector operator -(Vector left, Vector right)
        {
            return new Vector(left.m_X - right.m_X, left.m_Y - right.m_Y);
        }

        /// <summary>
        /// Negates the specified vector and returns a new vector as the result.
        /// </summary>
        /// <param name="value">The vector to negate.</param>
        /// <returns>The negated vector.</returns>
        public static Vector operator -(Vector value)
        {
            return new Vector(-value.m_X, -value.m_Y);
        }

        /// <summary>
        /// Multiplies the specified vector by a number.
        /// </summary>
        /// <param name="left">The vector.</param>
        /// <param name="right">An number to multiply by.</param>
        /// <returns>The product of vector and number.</returns>
        public static Vector operator *(Vector left, double right)
        {
            return new Vector(left.m_X * right, left.m_Y * right);
        }

        /// <summary>
        /// Multiplies the specified vector by a number.
        /// </summary>
        /// <param name="left">An number to multiply by.</param>
        /// <param name="right">The vector.</param>
        /// <returns>The product of vector and number.</returns>
        public static Vector operator *(double left, Vector right)
        {
            return new Vector(left * right.m_X, left * right.m_Y);
        }

        /// <summary>
        /// Divides the specified vector by a number.
        /// </summary>
        /// <param name="left">The vector.</param>
        /// <param name="right">An number to divide by.</param>
        /// <returns>The quotient of vector and number.</returns>
        public static Vector operator /(Vector left, double right)
        {
            // Dividing by zero does not throw for doubles; it yields infinities or NaN components.
            return new Vector(left.m_X / right, left.m_Y / right);
        }

        /// <summary>
        /// Performs a scalar product of the specified vectors.
        /// </summary>
        /// <param name="left">The left one.</param>
        /// <param name="right">The right one.</param>
        /// <returns>Scalar product of vectors.</returns>
        public static double operator *(Vector left, Vector right)
        {
            // Scalar product: (1,2)*(3,4) = 11. This overload is chosen when both operands are
            // vectors; a double operand selects scaling instead.
            return left.m_X * right.m_X + left.m_Y * right.m_Y;
        }

        /// <summary>
        /// Performs a vector product of the specified vectors.
        /// </summary>
        /// <param name="left">The left one.</param>
        /// <param name="right">The right one.</param>
        /// <returns>Vector pruduct of vectors.</returns>
        public static double operator %(Vector left, Vector right)
        {
            // The z-component of the 3D cross product, equal to twice the signed triangle area;
            // (1,0)%(0,1) = 1 and reversing the operands flips the sign.
            return left.m_X * right.m_Y - left.m_Y * right.m_X;
        }
    }
}
