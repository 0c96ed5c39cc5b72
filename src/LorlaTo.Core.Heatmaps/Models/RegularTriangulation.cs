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
	/// Object that represents a triangulation with equal pitch through X and equal pitch through Y.
	/// </summary>
	[DebuggerDisplay(nameof(RegularTriangulation) + ": {m_Points.Count} Point(s), {m_Segments.Count} Segment(s), {m_Triangles} Triangle(s)")]
	public class RegularTriangulation : ITriangulation
	{
		/// <summary>
		/// A set of this triangulation's points.
		/// </summary>
		private readonly List<Point> m_Points;

		/// <summary>
		/// A list of this triangulation's segments.
		/// </summary>
		private readonly List<Segment> m_Segments;

		/// <summary>
		/// A list of this triangulation's triangles.
		/// </summary>
		private readonly List<Triangle> m_Triangles;

		/// <summary>
		/// A list of triangulation's convex envelope points.
		/// </summary>
		private readonly List<Point> m_ConvexEnvelopePoints;

		/// <summary>
		/// Number of points along the X direction.
		/// </summary>
		private readonly int m_HorizontalCount;

		/// <summary>
		/// Number of points along the Y direction.
		/// </summary>
		private readonly int m_VerticalCount;

		/// <summary>
		/// Gets a set of this triangulation's points.
		/// </summary>
		public IReadOnlyCollection<Point> Points => new ReadOnlyCollection<Point>(m_Points);

		/// <summary>
		/// Gets a set of this triangulation's segments.
		/// </summary>
		public IEnumerable<Segment> Segments => new ReadOnlyCollection<Segment>(m_Segments);

		/// <summary>
		/// Gets a set of this triangulation's triangles.
		/// </summary>
		public IEnumerable<Triangle> Triangles => new ReadOnlyCollection<Triangle>(m_Triangles);

		/// <summary>
		/// Gets a set of this triangulation's convex envelope points.
		/// </summary>
		public IEnumerable<Point> ConvexEnvelopePoints => new ReadOnlyCollection<Point>(m_ConvexEnvelopePoints);


		/// <summary>
		/// Initializes a new instance of the <see cref="RegularTriangulation"/> class.
		/// </summary>
		/// <param name="collection">The triangulation's points.</param>
		/// <param name="xCount">Points count by X.</param>
		/// <param name="yCount">Points count by Y.</param>
		public RegularTriangulation(IReadOnlyCollection<Point> collection, int xCount, int yCount)
		{
			if (collection == null) {
				throw new ParameterException(nameof(collection), collection);
			}

			if (xCount <= 0) {
				throw new ParameterException(nameof(xCount), xCount);
			}

			if (yCount <= 0) {
				throw new ParameterException(nameof(yCount), yCount);
			}

			// Points are read as rows of xCount in row-major order (index = yi * xCount + xi), so
			// this count check keeps every index in ConstructTriangulation in range.
			if (collection.Count != xCount * yCount) {
				throw new ParameterException(nameof(collection), collection);
			}

			// The points are copied, so later changes to the caller's collection do not affect
			// this triangulation.
			m_Points = new List<Point>(collection);
			m_HorizontalCount = xCount;
			m_VerticalCount = yCount;
			// These capacities are only hints. A 3x3 grid has 16 segments and 8 triangles against
			// 9 points, so the lists may grow.
			m_Segments = new List<Segment>(m_Points.Count);
			m_Triangles = new List<Triangle>(m_Points.Count);
			m_ConvexEnvelopePoints = new List<Point>(m_Points.Count);

			ConstructTriangulation();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RegularTriangulation"/> class.
		/// </summary>
		/// <param name="xBegin">Left X coordinate.</param>
		/// <param name="xStep">The triangulation pitch by X.</param>
		/// <param name="xCount">Points count by X.</param>
		/// <param name="yBegin">Lower Y coordinate.</param>
		/// <param name="yStep">The triangulation pitch by Y.</param>
		/// <param name="yCount">Points count by Y.</param>
		public RegularTriangulation(double xBegin, double xStep, int xCount, double yBegin, double yStep, int yCount)
		{
			// For using the values of x and y in the RegularTriangulation the constructor checks them for the validity. 
			if (!Vector.IsValidCoordinate(xBegin)) {
				throw new ParameterException(nameof(xBegin), xBegin);
			}

			// A non-positive step would give repeated or reversed points and break the row-major
			// layout that ConstructTriangulation relies on.
			if (double.IsNaN(xStep) || double.IsInfinity(xStep) || xStep <= 0) {
				throw new ParameterException(nameof(xStep), xStep);
			}

			if (xCount <= 0) {
				throw new ParameterException(nameof(xCount), xCount);
			}

			if (!Vector.IsValidCoordinate(yBegin)) {
				throw new ParameterException(nameof(yBegin), yBegin);
			}

			if (double.IsNaN(yStep) || double.IsInfinity(yStep) || yStep <= 0) {
				throw new ParameterException(nameof(yStep), yStep);
			}

			if (yCount <= 0) {
				throw new ParameterException(nameof(yCount), yCount);
			}

			m_Points = new List<Point>(xCount * yCount);
			m_HorizontalCount = xCount;
			m_VerticalCount = yCount;

			// Rows are filled from the lower Y upward and each row from left to right. This gives
			// the row-major order that the collection constructor also expects.
			for (var yc = 0; yc < yCount; yc++) {
				for (var xc = 0; xc < xCount; xc++) {
					var point = new Point(xBegin + xc * xStep, yBegin + yc * yStep);
					m_Points.Add(point);
				}
			}

			m_Segments = new List<Segment>(m_Points.Count);
			m_Triangles = new List<Triangle>(m_Points.Count);
			m_ConvexEnvelopePoints = new List<Point>(m_Points.Count);

			ConstructTriangulation();
		}

		/// <summary>
		/// Represents the RegularTriangulation as string.
		/// </summary>
		/// <returns>A string that represents the RegularTriangulation.</returns>
		public override string ToString() => this.GetDebugName()
			.And($"{m_Points.Count} point(s)")
			.And($"{m_Segments.Count} segment(s)")
			.And($"{m_Triangles.Count} triangle(s)");


		/// <summary>
		/// Implements grid segments and triangles.
		/// </summary>
		private void ConstructTriangulation()
		{
			// Each grid cell is split along the diagonal from its upper-right to its lower-left
			// corner. For a grid of xc by yc this gives 2*(xc-1)*(yc-1) triangles and (xc-1)*yc +
			// xc*(yc-1) + (xc-1)*(yc-1) segments. For 3x3 that is 8 triangles and 6+6+4 = 16
			// segments.
			var xc = m_HorizontalCount;
			var yc = m_VerticalCount;

			for (var yi = 0; yi < yc; yi++) {
				for (var xi = 0; xi < xc; xi++) {
					// Each point links back only to its left, lower and lower-left neighbours, so
					// every segment is added exactly once.
					if (xi != 0) {
						m_Segments.Add(new Segment(m_Points[yi * xc + xi], m_Points[yi * xc + xi - 1]));
					}

					if (yi != 0) {
						m_Segments.Add(new Segment(m_Points[yi * xc + xi], m_Points[(yi - 1) * xc + xi]));
					}

					if (xi != 0 && yi != 0) {
						// This diagonal is the shared edge of the two triangles added below.
						m_Segments.Add(new Segment(m_Points[yi * xc + xi], m_Points[(yi - 1) * xc + (xi - 1)]));

						// The first triangle is made of the current point, the point below it and
						// the point below-left.
						m_Triangles.Add(new Triangle(
							m_Points[yi * xc + xi],
							m_Points[(yi - 1) * xc + xi],
							m_Points[(yi - 1) * xc + (xi - 1)]));

						// The second triangle is made of the current point, the point below-left
						// and the point to the left. Both triangles share the diagonal segment.
						m_Triangles.Add(new Triangle(
							m_Points[yi * xc + xi],
							m_Points[(yi - 1) * xc + (xi - 1)],
							m_Points[yi * xc + (xi - 1)]));
					}
				}
			}

			// Grid triangulation unions fine convex hull (non discretized) envelope vertices only.
			for (var xi = 0; xi < xc; xi++) {
				// The envelope walks the grid border in one direction: the bottom row left to
				// right, then the right column upward, then the top row right to left, then the
				// left column downward. For 3x3 this gives 3 + 1 + 3 + 1 = 8 points.
				m_ConvexEnvelopePoints.Add(m_Points[xi]);
			}

			// The corners are skipped here because the row loops already add them.
			for (var yi = 1; yi < yc - 1; yi++) {
				m_ConvexEnvelopePoints.Add(m_Points[yi * xc + (xc - 1)]);
			}

			for (var xi = xc - 1; 0 <= xi; xi--) {
				m_ConvexEnvelopePoints.Add(m_Points[(yc - 1) * xc + xi]);
			}

			// This loop stops before row 0 so the first point is not added again at the end.
			for (var yi = yc - 2; 1 <= yi; yi--) {
				m_ConvexEnvelopePoints.Add(m_Points[yi * xc]);
			}
		}
	}
}
