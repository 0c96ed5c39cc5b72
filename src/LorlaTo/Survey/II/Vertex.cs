using System;

namespace LorlaTo.Survey.II
{
    /// <summary>
    /// Represents a vertex.
    /// </summary>
    public class Vertex : IEquatable<Vertex>
    {
        #region Private fields

        /// <summary>
        /// The location is fixed after construction, which keeps the hash stable when vertices are
        /// used as keys.
        /// </summary>
        private Vector m_Location;

        /// <summary>
        /// The weight is mutable and takes no part in equality or hashing, so it can change while
        /// the vertex sits in a hashed collection.
        /// </summary>
        private object m_Weight;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the location of the vertex.
        /// </summary>
        public Vector Location { get { return m_Location; } }

        /// <summary>
        /// Gets the x-coordinate of the vertex.
        /// </summary>
        public double X { get { return m_Location.X; } }

        /// <summary>
        /// Gets the y-coordinate of the vertex.
        /// </summary>
        public double Y { get { return m_Location.Y; } }

        /// <summary>
        /// Gets or sets the weight of the vertex.
        /// </summary>
        public object Weight
        {
            get { return m_Weight; }
            set { m_Weight = value; }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Vertex"/> class.
        /// </summary>
        /// <param name="x">The x-coordinate of the vertex.</param>
        /// <param name="y">The y-coordinate of the vertex.</param>
        /// <param name="weight">The weight of the vertex.</param>
        public Vertex(double x, double y, object weight = null)
        {
            m_Location = new Vector(x, y);
            m_Weight = weight;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Vertex"/> class.
        /// </summary>
        /// <param name="location">The location of the vertex.</param>
        /// <param name="weight">The weight of the vertex.</param>
        public Vertex(Vector location, object weight = null)
        {
            m_Location = location;
            m_Weight = weight;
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
            var vertex = obj as Vertex;
            // Vertices at the same location are equal regardless of weight.
            return vertex != null && m_Location.Equals(vertex.m_Location);
        }
        
        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="vertex">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="vertex" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(Vertex vertex)
        {
            return vertex != null && m_Location.Equals(vertex.m_Location);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        public override int GetHashCode()
        {
            // Must stay consistent with Equals, which depends on location alone.
            return m_Location.GetHashCode();
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // A null weight prints as the literal text "null".
            return string.Format("({0}) :: {1}", m_Location, m_Weight == null ? "null" : m_Weight.ToString());
        }
    }
}
