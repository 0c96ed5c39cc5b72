using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

using LorlaTo.Core.Heatmaps.Shapes;

namespace LorlaTo.Core.Heatmaps.Models
{
	/// <summary>
	/// Represents an isoline that is a set of one or more points that represents a curve
	/// which connects all of the points of equal weight.
	/// </summary>
	[DebuggerDisplay(nameof(Isoline) + ": Weight={m_Weight:#0.##}, {m_Points.Count} Point(s), IsClosed={m_IsClosed}, IsClockwiseDirected={m_IsClockwiseDirected}")]
	public class Isoline
	{
		/// <summary>
		/// Value of weight of the isoline.
		/// </summary>
		private readonly double m_Weight;

		/// <summary>
		/// Points of the isoline.
		/// </summary>
		private readonly List<Point> m_Points;

		/// <summary>
		/// Is true when the isoline is closed polyline.
		/// </summary>
		private readonly bool m_IsClosed;

		/// <summary>
		/// Sign of the isoline's square.
		/// </summary>
		private readonly double m_SignSquare;

		/// <summary>
		/// Is true if the isoline directed clockwise.
		/// </summary>
		private readonly bool m_IsClockwiseDirected;


		/// <summary>
		/// Gets the weight value.
		/// </summary>
		public double Weight => m_Weight;

		/// <summary>
		/// Gets a set of isoline points.
		/// </summary>
		public IReadOnlyCollection<Point> Points => new ReadOnlyCollection<Point>(m_Points);

		/// <summary>
		/// Gets the begin point of the isoline.
		/// </summary>
		public Point Begin => m_Points[0];

		/// <summary>
		/// Gets the end point of the isoline.
		/// </summary>
		public Point End => m_Points[m_Points.Count - 1];

		/// <summary>
		/// Gets a value indicating whether the polyline is closed.
		/// </summary>
		public bool IsClosed => m_IsClosed;

		/// <summary>
		/// Gets a sign of the isoline's square.
		/// </summary>
		public double SignSquare => m_SignSquare;

		/// <summary>
		/// Gets a value indicating whether the polyline directed clockwise.
		/// </summary>
		public bool IsClockwiseDirected => m_IsClockwiseDirected;


		/// <summary>
		/// Initializes a new instance of the <see cref="Isoline"/> class.
		/// </summary>
		/// <param name="weight">Isoline weight.</param>
		/// <param name="collection">Isoline points.</param>
		/// <param name="closed">Is true if the isoline is closed polyline.</param>
		public Isoline(double weight, IReadOnlyCollection<Point> collection, bool closed)
		{
			if (double.IsNaN(weight) || double.IsInfinity(weight)) {
				throw new ParameterException(nameof(weight), weight);
			}

			// At least two points are required, so Begin and End always exist.
			if (collection == null || collection.Count < 2) {
				throw new ParameterException(nameof(collection), collection);
			}

			m_Weight = weight;
			m_Points = new List<Point>(collection);
			m_IsClosed = closed;

			// Calculation of the isoline's signed square.
			Point p1, p2;
			var square = 0.0;

			// This is the shoelace sum using trapezoids. The edge from the last point back to the
			// first is always included, even when the isoline is not closed. Example: the
			// counter-clockwise unit square (0,0),(1,0),(1,1),(0,1) gives -1, so a positive sum
			// means clockwise when Y points up.
			for (int i = 0, j = m_Points.Count - 1; i < m_Points.Count; j = i, i++) {
				p1 = m_Points[i];
				p2 = m_Points[j];
				square += (p1.X - p2.X) * (p1.Y + p2.Y) / 2.0;
			}

			m_SignSquare = square;
			// A zero area, such as collinear points, counts as not clockwise.
			m_IsClockwiseDirected = 0.0 < m_SignSquare;
		}

		/// <summary>
		/// Determines is the point contains in the level or not.
		/// </summary>
		/// <param name="point">Tested point.</param>
		/// <returns>True is the point contains in the isoline, else - false.</returns>
		public bool HasPoint(Point point)
		{
			var result = false;

			foreach (var p in m_Points) {
				if (p == point) {
					result = true;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Checks is that point contains in the isoline.
		/// </summary>
		/// <param name="point">Point to check.</param>
		/// <param name="withBorders">Indicated whether to check the border or not.</param>
		/// <returns>True, if the point contains in the isoline.</returns>
		public bool Contains(Point point, bool withBorders = true)
		{
			// Ray intersection.
			// Look at: In_or_out_test.

			// Isoline checked only on closed (interior) level. 
			var result = false;

			// An open isoline bounds no area, so every point counts as outside.
			if (m_IsClosed) {
				Point p1, p2;
				double x;
				var sum = 0.0;
				double b;

				var borderPoint = false;
				// The loop starts with j on the last point, so the closing edge from the last
				// point to the first is tested too.
				for (int i = 0, j = m_Points.Count - 1; i < m_Points.Count; j = i, i++) {
					p1 = m_Points[j];
					p2 = m_Points[i];
					b = 0;

					// An edge lying flat on the point's Y is handled only here. That keeps the
					// interpolation below from dividing by zero. Such an edge never adds to the
					// sum.
					if (p1.Y == point.Y && point.Y == p2.Y) {
						if ((p1.X <= point.X && point.X <= p2.X) || (p2.X <= point.X && point.X <= p1.X)) {
							borderPoint = true;
							break;
						}

						continue;
					}

					// An edge that crosses upward adds +1, or +1/2 when the point's Y meets one of
					// its ends. This way a vertex shared by two edges is counted once in total.
					if (p1.Y <= point.Y && point.Y <= p2.Y) {
						// Upper crossing rule.
						if (p1.Y == point.Y || point.Y == p2.Y) {
							b = 1.0 / 2.0;
						} else {
							b = 1.0;
						}
					} else if (p2.Y <= point.Y && point.Y <= p1.Y) {
						// Under crossing rule.
						if (p2.Y == point.Y || point.Y == p1.Y) {
							b = -1.0 / 2.0;
						} else {
							b = -1.0;
						}
					}

					if (b != 0) {
						// This is the X at which the edge crosses the horizontal line through the
						// point.
						x = p1.X + (p2.X - p1.X) * (point.Y - p1.Y) / (p2.Y - p1.Y);

						// A point within 1e-10 of the crossing is treated as lying on the border,
						// not inside or outside.
						if (Math.Abs(point.X - x) <= 1.0E-10) {
							borderPoint = true;
							break;
						}

						// Only crossings to the right of the point count, so the test casts a ray
						// toward +X.
						if (point.X < x) {
							sum += b;
						}
					}
				}

				// Checking, is the point on border. If that - return the result;
				// Intersection algorithm - "Hit tests".
				result = borderPoint ? withBorders : sum != 0;
			}

			return result;
		}

		/// <summary>
		/// Determines whether the polyline contains the other polyline.
		/// </summary>
		/// <param name="isoline">Level to check.</param>
		/// <returns>True, if this isoline is contains the isoline is specified by the parameter.</returns>
		public bool Contains(Isoline isoline)
		{
			if (isoline == null) {
				throw new ParameterException(nameof(isoline), isoline);
			}

			// Intersection algorithm - "Set-set tests".
			bool result = true;

			// Only the vertices of the other isoline are tested. Border vertices count as
			// contained, so an identical isoline contains itself.
			foreach (var point in isoline.m_Points) {
				if (!Contains(point, true)) {
					result = false;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Represents the isoline as string.
		/// </summary>
		/// <returns>A string that represents the isoline.</returns>
		public override string ToString() => this.GetDebugName()
			.AndNamed("Weight", m_Weight.ToString("#0.##"))
			.And($"{m_Points.Count} point(s)")
			.AndNamed("IsClosed", m_IsClosed)
			.AndNamed("IsClockwiseDirected", m_IsClockwiseDirected);
	}
}
