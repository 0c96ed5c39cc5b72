using System.Collections.Generic;

namespace LorlaTo.Core.Heatmaps
{
   /// <summary>
   /// Result model for triangulation provider.
   /// </summary>
   public interface ITriangulation
   {
      /// <summary>
      /// Points set triangulated with result
      /// </summary>
      IReadOnlyCollection<Point> Points { get; }

      /// <summary>
      /// Segments
      /// </summary>
      IEnumerable<Segment> Segments { get; }

      /// <summary>
      /// Triangles
      /// </summary>
      IEnumerable<Triangle> Triangles { get; }

      /// <summary>
      /// Points of a convex envelope
      /// </summary>
      IEnumerable<Point> ConvexEnvelopePoints { get; }
   }
}
