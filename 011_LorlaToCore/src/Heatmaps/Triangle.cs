#region Using

using System;
using BaseFramework.Core.Exceptions;

#endregion

namespace LorlaTo.Core.Heatmaps
{
	/// <summary>
	/// Represents a triangle.
	/// </summary>
	public struct Triangle : IEquatable<Triangle>
	{
		#region Fields

		/// <summary>
		/// Marks the first vertices of a triangle.
		/// </summary>
		private Point m_First;

		/// <summary>
		/// Marks the second vertices of a triangle.
		/// </summary>
		private Point m_Second;

		/// <summary>
		/// Marks the third vertices of a triangle.
		/// </summary>
		private Point m_Third;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the first vertices of a triangle.
		/// </summary>
		public Point First
		{
			get { return m_First; }
			set { m_First = value; }
		}

		/// <summary>
		/// Gets or sets the second vertices of a triangle.
		/// </summary>
		public Point Second
		{
			get { return m_Second; }
			set { m_Second = value; }
		}

		/// <summary>
		/// Gets or sets the third vertices of a triangle.
		/// </summary>
		public Point Third
		{
			get { return m_Third; }
			set { m_Third = value; }
		}

		#endregion

		#region Triangle members

		/// <summary>
		/// Initializes a new instance of the <see cref="Triangle"/> class.
		/// </summary>
		public Triangle(Point first, Point second, Point third)
		{
			m_First = first;
			m_Second = second;
			m_Third = third;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Represents as instance of the Triangle class with default property values.
		/// </summary>
		public static readonly Triangle Default = default(Triangle);

		#endregion

		#region Deconstruction

		/// <summary>
		/// Deconstructs an instance of the <see cref="Triangle"/> class.
		/// </summary>
		public void Deconstruct(out Point first, out Point second, out Point third)
		{
			first = m_First;
			second = m_Second;
			third = m_Third;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Determines if a triangle has a given point as a vertex.
		/// </summary>
		public bool HasPoint(Point point) => point == m_First || point == m_Second || point == m_Third;

		/// <summary>
		/// Determines if a point is in a triangle.
		/// </summary>
		public bool Contains(Point point)
		{
			// Each sign tells which side of one edge the point lies on. The point is inside or on
			// the boundary when the nonzero signs agree, whichever way the vertices wind.
			var d1 = Math.Sign((m_Second - m_First) % (point - m_First));
			var d2 = Math.Sign((m_Third - m_Second) % (point - m_Second));
			var d3 = Math.Sign((m_First - m_Third) % (point - m_Third));

			// A zero sign means the point lies on that edge's line. With two zeros the point is at
			// a vertex, so it counts as contained.
			return !(d1 != d2 || d2 != d3) || !(d1 != 0 || d2 != d3) || !(d2 != 0 || d3 != d1) || !(d3 != 0 || d1 != d2) ||
			       !(d1 != 0 || d2 != 0) || !(d2 != 0 || d3 != 0) || (d3 == 0 && d1 == 0);
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Determines whether this instance and a specified object have the same value.
		/// </summary>
		public override bool Equals(object instance)
			=> instance is Triangle other && Equals(other);

		/// <summary>
		/// Determines whether this instance and another specified Triangle object have the same value.
		/// </summary>
		public bool Equals(Triangle instance)
			=> m_First.Equals(instance.m_First) && m_Second.Equals(instance.m_Second) && m_Third.Equals(instance.m_Third);

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode()
			=> 17 + 23 * m_First.GetHashCode() + 23 * m_Second.GetHashCode() + 23 * m_Third.GetHashCode();

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
			=> $"{nameof(Triangle)}: {m_First.X:#0.##}, {m_First.Y:#0.##} :: {m_Second.X:#0.##}, {m_Second.Y:#0.##} :: {m_Third.X:#0.##}, {m_Third.Y:#0.##}";

		#endregion

		#region Operators

		/// <summary>
		/// Indicates whether two instances are equal.
		/// </summary>
		public static bool operator ==(Triangle origin, Triangle target)
        {
            return origin.Equals(target);
        }

		/// <summary>
		/// Indicates whether two instances are not equal.
		/// </summary>
		public static bool operator !=(Triangle origin, Triangle target)
        {
            return !origin.Equals(target);
        }

        #endregion
    }
}
