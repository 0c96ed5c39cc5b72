using System.Collections.Generic;

using LorlaTo.Core.Heatmaps.Shapes;

namespace LorlaTo.Core.Heatmaps.Models
{
	/// <summary>
	/// Represents an interface for triangulation.
	/// </summary>
	public interface ITriangulation
	{
		/// <summary>
		/// Gets the triangulation's points.
		/// </summary>
		IReadOnlyCollection<Point> Points { get; }

		/// <summary>
		/// Gets the triangulation's segments.
		/// </summary>
		IEnumerable<Segment> Segments { get; }

		/// <summary>
		/// Gets the triangulation's triangles.
		/// </summary>
		IEnumerable<Triangle> Triangles { get; }
	
		/// <summary>
		/// Gets the triangulation's convex envelope points.
		/// </summary>
		IEnumerable<Point> ConvexEnvelopePoints { get; }
	}
}
