#region Using

using System;
using BaseFramework.Core.Exceptions;

#endregion

namespace LorlaTo.Core.Heatmaps
{
	/// <summary>
	/// Represents a segment.
	/// </summary>
	public struct Segment : IEquatable<Segment>
	{
		#region Fields

		/// <summary>
		/// Marks the beginning of a segment.
		/// </summary>
		private Point m_Begin;

		/// <summary>
		/// Marks the end of a segment.
		/// </summary>
		private Point m_End;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the beginning of a segment.
		/// </summary>
		public Point Begin
		{
			get { return m_Begin; }
			set { m_Begin = value; }
		}

		/// <summary>
		/// Gets or sets the end of a segment.
		/// </summary>
		public Point End
		{
			get { return m_End; }
			set { m_End = value; }
		}

		#endregion

		#region Segment members

		/// <summary>
		/// Initializes a new instance of the <see cref="Segment"/> class.
		/// </summary>
		public Segment(Point begin, Point end)
		{
			m_Begin = begin;
			m_End = end;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Represents as instance of the Segment class with default property values.
		/// </summary>
		public static readonly Segment Default = default(Segment);

		#endregion

		#region Deconstruction

		/// <summary>
		/// Deconstructs an instance of the <see cref="Segment"/> class.
		/// </summary>
		public void Deconstruct(out Point begin, out Point end)
		{
			begin = m_Begin;
			end = m_End;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Determines if the specified point is on a segment.
		/// </summary>
		public bool Contains(Point point, double tolerance = 0.0000000001d)
		{
			if (double.IsNaN(tolerance) || double.IsInfinity(tolerance) || tolerance < 0)
				throw new ParameterException(nameof(tolerance), tolerance);

			var e = m_End - m_Begin;
			var d = point - m_Begin;

			bool result;

			// This is an exact comparison with zero, so a segment whose length is only tiny still
			// takes the projection branch.
			if (e.Length == 0)
			{
				// The segment is a point, check if the provided point has the same coordinates
				result = d.Length <= tolerance;
			}
			else
			{
				// Determine the projection of a point onto a segment
				var t = e * d / Math.Pow(e.Length, 2);

				// Distance from the point to the projection
				var v = d - t * e;

				// Check if the point is on the segment
				result = 0 <= t && t <= 1 && v.Length <= tolerance;
			}

			return result;
		}

		/// <summary>
		/// Gets the projection of a point onto a segment.
		/// </summary>
		public Point? GetProjection(Point point, bool contained = true)
		{
			var e = m_End - m_Begin;
			var d = point - m_Begin;

			if (e.Length == 0)
				// The segment is a point
				return null;

			// Determine the projection of a point onto a segment
			var t = e * d / Math.Pow(e.Length, 2);

			// When contained is false, the projection onto the infinite line is returned even if t
			// falls outside 0..1.
			if (contained && !(0 <= t && t <= 1))
				// The projection lies outside the segment
				return null;

			return m_Begin + t * e;
		}

		/// <summary>
		/// Checks if the point is on the left side of the segment.
		/// </summary>
		public bool IsOnLeft(Point point, double tolerance = 0.0000000001d)
		{
			if (double.IsNaN(tolerance) || double.IsInfinity(tolerance) || tolerance < 0)
				throw new ParameterException(nameof(tolerance), tolerance);

			var e = m_End - m_Begin;
			var d = point - m_Begin;

			bool result;

			if (e.Length == 0)
				// The segment is a point
				result = false;
			else
			{
				// Determine the projection of a point onto a segment
				var t = e * d / Math.Pow(e.Length, 2);

				// Distance from the point to the projection
				var v = d - t * e;

				// Check if the point is on the left of the segment
				result = 0 < e % d && tolerance < v.Length;
			}

			return result;
		}

		/// <summary>
		/// Checks if the point is on the right side of the segment.
		/// </summary>
		public bool IsOnRight(Point point, double tolerance = 0.0000000001d)
		{
			if (double.IsNaN(tolerance) || double.IsInfinity(tolerance) || tolerance < 0)
				throw new ParameterException(nameof(tolerance), tolerance);

			var e = m_End - m_Begin;
			var d = point - m_Begin;

			bool result;

			if (e.Length == 0)
				// The segment is a point
				result = false;
			else
			{
				// Determine the projection of a point onto a segment
				var t = e * d / Math.Pow(e.Length, 2);

				// Distance from the point to the projection
				var v = d - t * e;

				// Check if the point is on the right of the segment
				result = e % d < 0 && tolerance < v.Length;
			}

			return result;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Determines whether this instance and a specified object have the same value.
		/// </summary>
		public override bool Equals(object instance)
			=> instance is Segment other && Equals(other);

		/// <summary>
		/// Determines whether this instance and another specified Segment object have the same value.
		/// </summary>
		public bool Equals(Segment instance)
			=> m_Begin.Equals(instance.m_Begin) && m_End.Equals(instance.m_End);

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode()
			=> 17 + 23 * m_Begin.GetHashCode() + 23 * m_End.GetHashCode();

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
			=> $"{nameof(Segment)}: {m_Begin.X:#0.##}, {m_Begin.Y:#0.##} :: {m_End.X:#0.##}, {m_End.Y:#0.##}";

		#endregion

		#region Operators

		/// <summary>
		/// Indicates whether two instances are equal.
		/// </summary>
		public static bool operator ==(Segment origin, Segment target) => origin.Equals(target);

		/// <summary>
		/// Indicates whether two instances are not equal.
		/// </summary>
		public static bool operator !=(Segment origin, Segment target) => !origin.Equals(target);

		#endregion
	}
}
