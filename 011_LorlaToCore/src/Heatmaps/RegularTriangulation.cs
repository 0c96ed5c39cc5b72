#region Using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BaseFramework.Core.Exceptions;

#endregion

namespace LorlaTo.Core.Heatmaps
{
	/// <summary>
	/// Represents the triangulation on the regular triangular set of points.
	/// </summary>
	public class RegularTriangulation : ITriangulation
	{
		#region Fields

		private readonly List<Point> m_Points;
		private readonly List<Segment> m_Segments;
		private readonly List<Triangle> m_Triangles;
		private readonly List<Point> m_ConvexEnvelopePoints;

		private readonly int m_HorizontalCount;
		private readonly int m_VerticalCount;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the collection of points of the triangulation.
		/// </summary>
		public IReadOnlyCollection<Point> Points
			=> new ReadOnlyCollection<Point>(m_Points);

		/// <summary>
		/// Gets the collection of segments of the triangulation.
		/// </summary>
		public IEnumerable<Segment> Segments
			=> new ReadOnlyCollection<Segment>(m_Segments);

		/// <summary>
		/// Gets the collection of triangles of the triangulation.
		/// </summary>
		public IEnumerable<Triangle> Triangles
			=> new ReadOnlyCollection<Triangle>(m_Triangles);

		/// <summary>
		/// Gets the collection of points which form the convex envelope of the triangulation starting from the southwest corner and proceeding in a clockwise direction.
		/// </summary>
		public IEnumerable<Point> ConvexEnvelopePoints
			=> new ReadOnlyCollection<Point>(m_ConvexEnvelopePoints);

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RegularTriangulation"/> class.
		/// </summary>
		public RegularTriangulation(IReadOnlyCollection<Point> collection, int xCount, int yCount)
		{
			if (collection == null)
				throw new ParameterException(nameof(collection), collection);

			if (xCount <= 0)
				throw new ParameterException(nameof(xCount), xCount);

			if (yCount <= 0)
				throw new ParameterException(nameof(yCount), yCount);

			// The points are read as a row-major grid of xCount columns by yCount rows, so the
			// count must match exactly.
			if (collection.Count != xCount * yCount)
				throw new ParameterException(nameof(collection), collection);

			m_Points = new List<Point>(collection);
			m_HorizontalCount = xCount;
			m_VerticalCount = yCount;
			m_Segments = new List<Segment>(m_Points.Count);
			m_Triangles = new List<Triangle>(m_Points.Count);
			m_ConvexEnvelopePoints = new List<Point>(m_Points.Count);

			ConstructTriangulation();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RegularTriangulation"/> class.
		/// </summary>
		public RegularTriangulation(double xBegin, double xStep, int xCount, double yBegin, double yStep, int yCount)
		{
			if (!Vector.IsValidCoordinate(xBegin))
				throw new ParameterException(nameof(xBegin), xBegin);

			// The step must be positive so the grid is laid out in increasing order and no two
			// points coincide.
			if (double.IsNaN(xStep) || double.IsInfinity(xStep) || xStep <= 0)
				throw new ParameterException(nameof(xStep), xStep);

			if (xCount <= 0)
				throw new ParameterException(nameof(xCount), xCount);

			if (!Vector.IsValidCoordinate(yBegin))
				throw new ParameterException(nameof(yBegin), yBegin);

			if (double.IsNaN(yStep) || double.IsInfinity(yStep) || yStep <= 0)
				throw new ParameterException(nameof(yStep), yStep);

			if (yCount <= 0)
				throw new ParameterException(nameof(yCount), yCount);

			// The point for column j and row i is (xBegin + j * xStep, yBegin + i * yStep). For
			// example xBegin 0 and xStep 2 give x values 0, 2, 4.
			m_Points = new List<Point>(xCount * yCount);
			m_HorizontalCount = xCount;
			m_VerticalCount = yCount;

			for (var i = 0; i < yCount; i++)
			{
				for (var j = 0; j < xCount; j++)
				{
					var point = new Point(xBegin + (j * xStep), yBegin + (i * yStep));
					m_Points.Add(point);
				}
			}

			m_Segments = new List<Segment>(m_Points.Count);
			m_Triangles = new List<Triangle>(m_Points.Count);
			m_ConvexEnvelopePoints = new List<Point>(m_Points.Count);

			ConstructTriangulation();
		}

		#endregion

		#region RegularTriangulation members

		/// <summary>
		/// Constructs the triangulation.
		/// </summary>
		private void ConstructTriangulation()
		{
			// Points are stored row by row, so the point in row i and column j sits at index i * m
			// + j; both constructors must fill the list in this order.
			var m = m_HorizontalCount;
			var n = m_VerticalCount;

			for (var i = 0; i < n; i++)
			{
				for (var j = 0; j < m; j++)
				{
					if (j != 0)
						m_Segments.Add(new Segment(m_Points[i * m + j], m_Points[i * m + (j - 1)]));

					if (i != 0)
						m_Segments.Add(new Segment(m_Points[i * m + j], m_Points[(i - 1) * m + j]));

					// Each grid cell is split along the diagonal from its top-left corner (i - 1,
					// j - 1) to (i, j), giving two triangles per cell. A 3 by 2 grid gives 7
					// segments and 4 triangles.
					if (j != 0 && i != 0)
					{
						m_Segments.Add(new Segment(m_Points[i * m + j], m_Points[(i - 1) * m + (j - 1)]));

						m_Triangles.Add(new Triangle(m_Points[i * m + j], m_Points[(i - 1) * m + j], m_Points[(i - 1) * m + (j - 1)]));

						m_Triangles.Add(new Triangle(m_Points[i * m + j], m_Points[(i - 1) * m + (j - 1)], m_Points[i * m + (j - 1)]));
					}
				}
			}

			// The walk covers the first row, the last column, the last row backwards, then the
			// first column backwards, so each corner is added once. A 3 by 3 grid gives 8 envelope
			// points.
			for (var j = 0; j < m; j++)
				m_ConvexEnvelopePoints.Add(m_Points[j]); // Top-Left to Right

			// This loop and the last one are empty when n is 2 or less. With n = 1, the third loop
			// adds the single row again in reverse.
			for (var i = 1; i < n - 1; i++)
				m_ConvexEnvelopePoints.Add(m_Points[i * m + (m - 1)]); // Right-Top to Bottom

			for (var j = m - 1; 0 <= j; j--)
				m_ConvexEnvelopePoints.Add(m_Points[(n - 1) * m + j]); // Right-Bottom to Left

			for (var i = n - 2; 1 <= i; i--)
				m_ConvexEnvelopePoints.Add(m_Points[i * m]); // Left-Bottom to Top
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			return $"{nameof(RegularTriangulation)}: {m_Points.Count} point(s) :: {m_Segments.Count} segment(s) :: {m_Triangles.Count} triangle(s)";
		}

		#endregion
	}
}
