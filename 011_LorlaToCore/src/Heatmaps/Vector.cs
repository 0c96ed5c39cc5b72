#region Using

using System;
using BaseFramework.Core.Exceptions;

#endregion

namespace LorlaTo.Core.Heatmaps
{
	/// <summary>
	/// Represents a vector.
	/// </summary>
	public struct Vector : IEquatable<Vector>
	{
		#region Constants

		/// <summary>
		/// Defines the default tolerance.
		/// </summary>
		public const double TOLERANCE = 0.0000000001d;

		#endregion

		#region Fields

		/// <summary>
		/// Marks the x coordinate of a vector.
		/// </summary>
		private double m_X;

		/// <summary>
		/// Marks the y coordinate of a vector.
		/// </summary>
		private double m_Y;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the abscissa of a point.
		/// </summary>
		public double X
		{
			get { return m_X; }
			set { if (!IsValidCoordinate(value)) throw new PropertyAssignmentException(value, nameof(X)); m_X = value; }
		}

		/// <summary>
		/// Gets or sets the ordinate of a point.
		/// </summary>
		public double Y
		{
			get { return m_Y; }
			set { if (!IsValidCoordinate(value)) throw new PropertyAssignmentException(value, nameof(Y)); m_Y = value; }
		}

		/// <summary>
		/// Gets the length of a vector.
		/// </summary>
		public double Length => Math.Sqrt(Math.Pow(m_X, 2) + Math.Pow(m_Y, 2));

		#endregion

		#region Vector members

		/// <summary>
		/// Initializes a new instance of the <see cref="Vector"/> class.
		/// </summary>
		public Vector(double x, double y)
		{
			if (!IsValidCoordinate(x))
				throw new ParameterException(nameof(x), x);

			if (!IsValidCoordinate(y))
				throw new ParameterException(nameof(y), y);

			m_X = x;
			m_Y = y;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Represents as instance of the Vector class with default property values.
		/// </summary>
		public static readonly Vector Default = default(Vector);

		#endregion

		#region Deconstruction

		/// <summary>
		/// Deconstructs an instance of the <see cref="Vector"/> class.
		/// </summary>
		public void Deconstruct(out double x, out double y)
		{
			x = m_X;
			y = m_Y;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Определяет, являются ли ортогональными два вектора, проведённые из начал координат на прямых.
		/// </summary>
		public bool IsOrthogonal(Vector instance, double tolerance = TOLERANCE)
		{
			if (double.IsNaN(tolerance) || double.IsInfinity(tolerance) || tolerance < 0)
				throw new ParameterException(nameof(tolerance), tolerance);

			// The dot product is compared with an absolute tolerance, so the result depends on
			// vector length, not only on angle.
			return Math.Abs(m_X * instance.m_X + m_Y * instance.m_Y) <= tolerance;
		}

		/// <summary>
		/// Определяет, являются ли коллинеарными два вектора, проведённые из начал координат на прямых.
		/// </summary>
		public bool IsCollinear(Vector instance, double tolerance = TOLERANCE)
		{
			if (double.IsNaN(tolerance) || double.IsInfinity(tolerance) || tolerance < 0)
				throw new ParameterException(nameof(tolerance), tolerance);

			// The cross product is compared with an absolute tolerance, so long vectors need a
			// proportionally smaller angle to pass.
			return Math.Abs(m_X * instance.m_Y - m_Y * instance.m_X) <= tolerance;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Determines whether this instance and a specified object have the same value.
		/// </summary>
		public override bool Equals(object instance)
			=> (instance is Vector other) && Equals(other);

		/// <summary>
		/// Determines whether this instance and another specified Vector object have the same value.
		/// </summary>
		public bool Equals(Vector instance)
			=> (m_X.Equals(instance.m_X)) && (m_Y.Equals(instance.m_Y));

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode()
			=> 17 + 23 * m_X.GetHashCode() + 23 * m_Y.GetHashCode();

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
			=> $"{nameof(Vector)}: X = {m_X:#0.##} :: Y = {m_Y:#0.##}";

		/// <summary>
		/// Checks if the value is a valid coordinate.
		/// </summary>
		public static bool IsValidCoordinate(double value) => !double.IsNaN(value) && !double.IsInfinity(value);

		#endregion

		#region Static methods

		/// <summary>
		/// Определяет, являются ли ортогональными два вектора, проведённые из начал координат на прямых.
		/// </summary>
		public static bool AreRadiusVectorsOrthogonal(Vector origin, Vector target, double tolerance = TOLERANCE)
		{
			if (double.IsNaN(tolerance) || double.IsInfinity(tolerance) || tolerance < 0)
				throw new ParameterException(nameof(tolerance), tolerance);

			return Math.Abs(origin.m_X * target.m_X + origin.m_Y * target.m_Y) <= tolerance;
		}

		/// <summary>
		/// Определяет, являются ли коллинеарными два вектора, проведённые из начал координат на прямых.
		/// </summary>
		public static bool AreRadiusVectorsCollinear(Vector origin, Vector target, double tolerance = TOLERANCE)
		{
			if (double.IsNaN(tolerance) || double.IsInfinity(tolerance) || tolerance < 0)
				throw new ParameterException(nameof(tolerance), tolerance);

			return Math.Abs(origin.m_X * target.m_Y - origin.m_Y * target.m_X) <= tolerance;
		}

		#endregion

		#region Operators

		/// <summary>
		/// Indicates whether two instances are equal.
		/// </summary>
		public static bool operator ==(Vector origin, Vector target)
		{
			return origin.Equals(target);
		}

		/// <summary>
		/// Indicates whether two instances are not equal.
		/// </summary>
		public static bool operator !=(Vector origin, Vector target)
		{
			return !origin.Equals(target);
		}

		/// <summary>
		/// Adds two vectors.
		/// </summary>
		public static Vector operator +(Vector origin, Vector target)
		{
			// Every arithmetic result goes through the validating constructor. If a sum or product
			// overflows to infinity, it throws a ParameterException instead of returning an
			// invalid vector.
			return new Vector(origin.m_X + target.m_X, origin.m_Y + target.m_Y);
		}

		/// <summary>
		/// Subtracts one vector from another.
		/// </summary>
		public static Vector operator -(Vector origin, Vector target)
		{
			return new Vector(origin.m_X - target.m_X, origin.m_Y - target.m_Y);
		}

		/// <summary>
		/// Negates a vector.
		/// </summary>
		public static Vector operator -(Vector origin)
		{
			return new Vector(-origin.m_X, -origin.m_Y);
		}

		/// <summary>
		/// Computes the dot product of two vectors.
		/// </summary>
		public static double operator *(Vector origin, Vector target)
		{
			// The * operator between two vectors is the dot product, a number, while * with a
			// number scales the vector.
			return origin.m_X * target.m_X + origin.m_Y * target.m_Y;
		}

		/// <summary>
		/// Multiplies a vector by a number.
		/// </summary>
		public static Vector operator *(Vector origin, double num)
		{
			if (double.IsNaN(num) || double.IsInfinity(num))
				throw new ParameterException(nameof(num), num);

			return new Vector(origin.m_X * num, origin.m_Y * num);
		}

		/// <summary>
		/// Multiplies a number by a vector.
		/// </summary>
		public static Vector operator *(double num, Vector origin)
		{
			if (double.IsNaN(num) || double.IsInfinity(num))
				throw new ParameterException(nameof(num), num);

			return new Vector(num * origin.m_X, num * origin.m_Y);
		}

		/// <summary>
		/// Divides a vector by a number.
		/// </summary>
		public static Vector operator /(Vector origin, double num)
		{
			if (double.IsNaN(num) || double.IsInfinity(num) || num == 0)
				throw new ParameterException(nameof(num), num);

			return new Vector(origin.m_X / num, origin.m_Y / num);
		}

		/// <summary>
		/// Computes the cross product of two vectors.
		/// </summary>
		public static double operator %(Vector origin, Vector target)
		{
			return origin.m_X * target.m_Y - origin.m_Y * target.m_X;
		}

		#endregion
	}
}
