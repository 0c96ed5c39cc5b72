using System;
using System.Collections.Generic;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Survey.II
{
    /// <summary>
    /// Represents a triangle in 2D coordinate space.
    /// </summary>
    public class Triangle : IEquatable<Triangle>
    {
        #region Private fields

        private readonly Vertex m_First;

        private readonly Vertex m_Second;

        private readonly Vertex m_Third;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the first vertex.
        /// </summary>
        public Vertex First { get { return m_First; } }

        /// <summary>
        /// Gets the second vertex.
        /// </summary>
        public Vertex Second { get { return m_Second; } }

        /// <summary>
        /// Gets the third vertex.
        /// </summary>
        public Vertex Third { get { return m_Third; } }

        /// <summary>
        /// Gets the first edge.
        /// </summary>
        public Edge FirstSecond { get { return new Edge(m_First, m_Second); } }

        /// <summary>
        /// Gets the second edge.
        /// </summary>
        public Edge SecondThird { get { return new Edge(m_Second, m_Third); } }

        /// <summary>
        /// Gets the third edge.
        /// </summary>
        public Edge ThirdFirst { get { return new Edge(m_Third, m_First); } }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Triangle"/> class.
        /// </summary>
        /// <param name="first">The first vertex.</param>
        /// <param name="second">The second vertex.</param>
        /// <param name="third">The third vertex.</param>
        public Triangle(Vertex first, Vertex second, Vertex third)
        {
            if (first == null)
            {
                throw new ParameterException("first", first);
            }
            if (second == null)
            {
                throw new ParameterException("second", second);
            }
            if (third == null)
            {
                throw new ParameterException("third", third);
            }

            m_First = first;
            m_Second = second;
            m_Third = third;
        }

        /// <summary>
        /// Determines whether the specified vertex is one of the triangle vertices.
        /// </summary>
        /// <param name="vertex">The vertex to test.</param>
        /// <returns>
        /// <c>true</c> if the specified vertex is one of the triangle vertices; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="LorlaTo.Core.Exceptions.ParameterException">
        /// <paramref name="vertex"/> is <c>null</c>.
        /// </exception>
        public bool IsVertex(Vertex vertex)
        {
            if (vertex == null)
            {
                throw new ParameterException("vertex", vertex);
            }

            // Vertex equality compares locations only, so a vertex with a different weight at the
            // same point still counts.
            return m_First.Equals(vertex) || m_Second.Equals(vertex) || m_Third.Equals(vertex);
        }

        /// <summary>
        /// Determines whether at least one of the specified vertices is one of the triangle vertices.
        /// </summary>
        /// <param name="collection">The collection of vertices to test.</param>
        /// <returns>
        /// <c>true</c> if at least one of the specified vertices is one of the triangle vertices; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ParameterException">
        /// <paramref name="collection"/> is <c>null</c>.
        /// </exception>
        public bool IsVertex(IEnumerable<Vertex> collection)
        {
            if (collection == null)
            {
                throw new ParameterException("collection", collection);
            }

            var result = false;
            foreach (var vertex in collection)
            {
                // Each element goes through the single-vertex check, so a null element throws
                // ParameterException even when an earlier element matched nothing.
                if (IsVertex(vertex))
                {
                    result = true;

                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Determines whether the triangle contains the specified vertex. The vertex could be inside or on the border of the triangle.
        /// </summary>
        /// <param name="vertex">The vertex to test.</param>
        /// <returns>
        /// <c>true</c> if the triangle contains the specified vertex; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ParameterException">
        /// <paramref name="vertex"/> is <c>null</c>.
        /// </exception>
        public bool Contains(Vertex vertex)
        {
            if (vertex == null)
            {
                throw new ParameterException("vertex", vertex);
            }

            // Each sign is the side of one directed edge the vertex lies on; the cross product is
            // positive to the left of the edge, negative to the right and zero on its line.
            var sign1 = Math.Sign((m_Second.Location - m_First.Location) % (vertex.Location - m_First.Location));
            var sign2 = Math.Sign((m_Third.Location - m_Second.Location) % (vertex.Location - m_Second.Location));
            var sign3 = Math.Sign((m_First.Location - m_Third.Location) % (vertex.Location - m_Third.Location));

            // A point is inside when all three signs agree, whichever way the vertices wind; a
            // zero sign means the point lies on an edge line, and two zeros mean it sits on a
            // vertex. For a degenerate triangle all signs are zero, so every point is reported as
            // contained.
            return (sign1 == sign2 && sign2 == sign3) || (sign1 == 0 && sign2 == sign3) ||
                   (sign2 == 0 && sign3 == sign1) || (sign3 == 0 && sign1 == sign2) ||
                   (sign1 == 0 && sign2 == 0) || (sign2 == 0 && sign3 == 0) || (sign3 == 0 && sign1 == 0);
        }

        /// <summary>
        /// Gets the circum center.
        /// </summary>
        /// <returns></returns>
        public Vector? GetCircumCenter()
        {
            Vector? result;

            var u = m_Second.Location - m_First.Location;
            var v = m_Third.Location - m_First.Location;
            // Twice the signed area of the parallelogram spanned by u and v; zero means the three
            // vertices are collinear or coincide, and no circumcenter exists.
            var d = 2 * (u % v);
            if (d != 0)
            {
                var a = u * u;
                var b = v * v;

                // Circumcenter offset from the first vertex, scaled by d. For first (0,0), second
                // (2,0), third (0,2): u=(2,0), v=(0,2), a=4, b=4, d=8, giving (8,8)/8 = (1,1).
                result = new Vector(a * v.Y - b * u.Y, b * u.X - a * v.X);
                var temp = m_First.Location;
                var vector = result / d;
                // The Vector division operator returns a non-null value, so the null branch is
                // never taken once d is non-zero.
                result = vector != null ? (Vector?)(temp + vector.GetValueOrDefault()) : null;
            }
            else
            {
                // Collinear vertices have no finite circumcenter, so callers must handle null.
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var edge = obj as Triangle;
            // Vertex order matters: the same three points in a rotated order compare unequal and
            // usually hash differently.
            return edge != null && (m_First.Equals(edge.m_First) && m_Second.Equals(edge.m_Second) &&
                                    m_Third.Equals(edge.m_Third));
        }
        
        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="triangle">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="triangle" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(Triangle triangle)
        {
            return triangle != null && (m_First.Equals(triangle.m_First) && m_Second.Equals(triangle.m_Second) &&
                                        m_Third.Equals(triangle.m_Third));
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        public override int GetHashCode()
        {
            // The order-dependent hash matches Equals, which compares vertices position by
            // position.
            var hash = 17;
            hash = hash * 23 + m_First.GetHashCode();
            hash = hash * 23 + m_Second.GetHashCode();
            hash = hash * 23 + m_Third.GetHashCode();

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
            return string.Format("({0}) -> ({1}) -> ({2})", m_First.Location, m_Second.Location, m_Third.Location);
        }
    }
}
