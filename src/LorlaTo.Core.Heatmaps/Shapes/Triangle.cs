using System;
using BaseFramework;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core.Heatmaps.Shapes
{

    /// <summary>
    /// Represents a triangle.
    /// </summary>
    public struct Triangle : IEquatable<Triangle>
    {

        #region Public Static Members

        /// <summary>
        /// Gets a default triangle.
        /// </summary>
        public static readonly Triangle Default;

        #endregion

        #region Private Fields

        private Point m_First;
        private Point m_Second;
        private Point m_Third;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a first point.
        /// </summary>
        public Point First
        {
            get => m_First;
            set => m_First = value;
        }

        /// <summary>
        /// Gets or sets a second point.
        /// </summary>
        public Point Second
        {
            get => m_Second;
            set => m_Second = value;
        }

        /// <summary>
        /// Gets or sets a third point.
        /// </summary>
        public Point Third
        {
            get => m_Third;
            set => m_Third = value;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Triangle"/> structure.
        /// </summary>
        /// <param name="first">A first point.</param>
        /// <param name="second">A second point.</param>
        /// <param name="third">A third point.</param>
        public Triangle(Point first, Point second, Point third)
        {
            m_First = first;
            m_Second = second;
            m_Third = third;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Deconstructs the current instance.
        /// </summary>
        /// <param name="first">A first point.</param>
        /// <param name="second">A second point.</param>
        /// <param name="third">A third point.</param>
        public void Deconstruct(out Point first, out Point second, out Point third)
        {
            first = m_First;
            second = m_Second;
            third = m_Third;
        }

        /// <summary>
        /// Determines whether the specified point is a vertex of the current triangle.
        /// </summary>
        /// <param name="point">A point.</param>
        /// <returns>A value indicating whether the point is a vertex of the current triangle.</returns>
        public Boolean HasPoint(Point point) => point == m_First || point == m_Second || point == m_Third;

        /// <summary>
        /// Determines whether the specified point is inside in the current triangle.
        /// </summary>
        /// <param name="point">A point.</param>
        /// <returns>A value indicating whether the point is inside in the current triangle.</returns>
        public Boolean Contains(Point point)
        {
            var s1 = Math.Sign((m_Second - m_First) % (point - m_First));
            var s2 = Math.Sign((m_Third - m_Second) % (point - m_Second));
            // Each sign tells which side of one edge the point is on. This is independent of
            // vertex order, because only agreement between the signs is checked.
            var s3 = Math.Sign((m_First - m_Third) % (point - m_Third));

            // The point is inside when all signs agree; a zero (on an edge line) is allowed if the
            // other two agree, and two zeros mean a vertex. A degenerate triangle yields all zeros
            // and so contains every point.
            return s1 == s2 && s2 == s3 || s1 == 0 && s2 == s3 || s2 == 0 && s3 == s1 || s3 == 0 && s1 == s2 || s1 == 0 && s2 == 0 || s2 == 0 && s3 == 0 || s3 == 0 && s1 == 0;
        }

        /// <summary>
        /// Indicates whether the specified object and the current instance represents the same triangle.
        /// </summary>
        /// <param name="instance">An object to compare with the current instance.</param>
        /// <returns>A value indicating whether the specified object and the current instance represents the same triangle.</returns>
        public override Boolean Equals(Object instance) => (instance is Triangle i) && Equals(i);

        /// <summary>
        /// Indicates whether the specified instance and the current instance represents the same triangle.
        /// </summary>
        /// <param name="instance">An instance to compare with the current instance.</param>
        /// <returns>A value indicating whether the specified instance and the current instance represents the same triangle.</returns>
        public Boolean Equals(Triangle instance) => m_First.Equals(instance.m_First) && m_Second.Equals(instance.m_Second) && m_Third.Equals(instance.m_Third);

        /// <summary>
        /// Gets a hash code of the current instance.
        /// </summary>
        /// <returns>A hash code of the current instance.</returns>
        public override Int32 GetHashCode() => Hashing.Calc(m_First, m_Second, m_Third);

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>The object's string equivalent.</returns>
        public override String ToString() => DebuggerDisplayHelper.GetDebugName(this).And(m_First.X.ToString("#0.##")).And(m_First.Y.ToString("#0.##")).And(m_Second.X.ToString("#0.##")).And(m_Second.Y.ToString("#0.##")).And(m_Third.X.ToString("#0.##")).And(m_Third.Y.ToString("#0.##"));

        #endregion

        #region Operators

        public static Boolean operator ==(Triangle origin, Triangle target) => origin.Equals(target);

        public static Boolean operator !=(Triangle origin, Triangle target) => !origin.Equals(target);

        #endregion

    }

}
