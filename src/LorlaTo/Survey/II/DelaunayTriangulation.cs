using System.Collections.Generic;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Survey.II
{

  /// <summary>
  /// Builds a Delaunay triangulation and the convex envelope of at least three vertices by
  /// advancing a frontier of edges, each step taking one frontier edge and finding the vertex that
  /// closes a triangle on its left.
  /// </summary>
  public class DelaunayTriangulation
  {

    private readonly List<Vertex> m_Vertices;

    private List<Triangle> m_Triangles;
    private List<Vertex> m_ConvexEnvelopeVertices;

    public event DelaunayTriangulationStepEventHandler StepCompleted;

    public IEnumerable<Vertex> Vertices
    {
      get
      {
        return m_Vertices;
      }
    }
    public IEnumerable<Triangle> Triangles
    {
      get
      {
        return m_Triangles;
      }
    }
    public IEnumerable<Vertex> ConvexEnvelopeVertices
    {
      get
      {
        return m_ConvexEnvelopeVertices;
      }
    }

    public DelaunayTriangulation(IEnumerable<Vertex> collection)
    {
      if (collection == null)
        throw new ParameterException("collection", collection);

      // The input is copied so later changes to the caller's collection do not affect the result;
      // fewer than three vertices are rejected because no triangle can be formed.
      m_Vertices = new List<Vertex>(collection);

      if (m_Vertices.Count < 3)
        throw new ParameterException("collection", collection);

      // Both results stay null until one of the Construct methods runs, so the Triangles and
      // ConvexEnvelopeVertices properties return null before that.
      m_Triangles = null;
      m_ConvexEnvelopeVertices = null;
    }

    //

    public void ConstructTriangulation()
    {
      Build(false);
    }
    /// <summary>
    /// Runs the same sweep but stops as soon as the envelope has closed, so Triangles ends up
    /// empty.
    /// </summary>
    public void ConstructConvexEnvelopeOnly()
    {
      Build(true);
    }

    //

    private void Build(bool isConvexEnvelopeOnly)
    {
      DelaunayTriangulationStepEventArgs e;

      // This list of vertices will be consecutively defeated until it encounters back the first of them.
      List<Vertex> vertices = new List<Vertex>(m_Vertices);

      // Delaunay triangulation constructed.
      List<Vertex> cenvelView = new List<Vertex>();
      List<Triangle> triView = new List<Triangle>();

      // List for storing the processed boundary edges of triangles.
      List<Edge> frontView = new List<Edge>();

      // Get the first edge and ...
      Edge bEdge = GetOriginEdge(vertices);

      // ... set it for processing.
      frontView.Add(bEdge);

      // Determine the direction of the defeat of the point set vertex.
      Edge left, right;
      Triangle triangle;
      Vertex conjugate;
      bool isClockwiseDirection = false;

      // Add that edge.
      cenvelView.Add(bEdge.End);
      cenvelView.Add(bEdge.Begin);

      // The frontier is used as a stack: the newest edge is taken first, so the sweep works
      // outward from the edges it has just added.
      while (frontView.Count != 0)
      {
        // Processing the End of the list of edges on the boundary of triangles.
        bEdge = frontView[frontView.Count - 1];
        frontView.RemoveAt(frontView.Count - 1);

        // Until the envelope has closed, every processed edge End is a candidate envelope vertex;
        // after closing, vertices are no longer appended.
        if (!isClockwiseDirection)
        {
          cenvelView.Add(bEdge.End);
        }
        left = GetLeftOverlappingEdge(frontView, bEdge);
        right = GetRightOverlappingEdge(frontView, bEdge);
        conjugate = GetConjugateVector(vertices, bEdge, left, right);

        // Observers get copies of the lists, so a handler cannot change the state of the sweep.
        if (StepCompleted != null)
        {
          e = new DelaunayTriangulationStepEventArgs(triView, cenvelView, frontView, bEdge, conjugate);
          StepCompleted(this, e);
        }

        if (conjugate == null)
        {
          // If there is no "conjugate" found, then all the edges of the triangle are on the convex envelope
          // (or already have two born in that triangle.)
          if (!isClockwiseDirection && cenvelView[cenvelView.Count - 1].Equals(cenvelView[0]))
          {
            cenvelView.RemoveAt(cenvelView.Count - 1);
            isClockwiseDirection = true;

            if (isConvexEnvelopeOnly)
            {
              break;
            }
          }
        }
        else
        {
          // Each call adds the new triangle side to the frontier, or removes it when the
          // opposite-direction edge is already there, because a side shared by two triangles is no
          // longer open.
          UpdateFrontier(frontView, conjugate, bEdge.End);
          UpdateFrontier(frontView, bEdge.Begin, conjugate);

          if (!isConvexEnvelopeOnly)
          {
            // If necessary build a triangle.
            triangle = new Triangle(bEdge.Begin, conjugate, bEdge.End);
            triView.Add(triangle);
          }

          if (!isClockwiseDirection)
          {
            // Determine if overprint of the vertex point string convex envelope as an end of an edge and the beginning of the next.
            bEdge = new Edge(cenvelView[cenvelView.Count - 2], cenvelView[cenvelView.Count - 1]);
            if (bEdge.IsOnLeft(conjugate))
            {
              cenvelView.RemoveAt(cenvelView.Count - 1);
            }
          }
        }
      }

      m_Triangles = triView;
      m_ConvexEnvelopeVertices = cenvelView;
    }

    //

    private Edge GetOriginEdge(IList<Vertex> vertices)
    {
      Edge edge;
      Vertex temporary;

      int index = 0;
      for (int i = 1; i < vertices.Count; i++)
      {
        int comparison;
        if (vertices[i].X == vertices[index].X)
          comparison = System.Math.Sign(vertices[i].Y - vertices[index].Y);
        else
          comparison = System.Math.Sign(vertices[i].X - vertices[index].X);
        if (0 < comparison)
        {
          index = i;
        }
      }

      if (index != 0)
      {
        temporary = vertices[index];
        vertices[index] = vertices[0];
        vertices[0] = temporary;
      }

      edge = new Edge(vertices[0], vertices[1]);

      for (int i = 2; i < vertices.Count; i++)
      {
        // Collinear points on the edge also replace it, so the edge ends at the farther collinear
        // vertex instead of an inner one.
        if (edge.IsOnRight(vertices[i]) || edge.Contains(vertices[i]))
        {
          edge = new Edge(vertices[0], vertices[i]);
        }
      }

      return edge;
    }

    /// <summary>
    /// Finds the frontier edge that ends at this edge's Begin and turns to its left, choosing the
    /// smallest dot product of direction vectors when there are several.
    /// </summary>
    private Edge GetLeftOverlappingEdge(IEnumerable<Edge> frontier, Edge edge)
    {
      Edge left = null;
      double minMultiplier = double.MaxValue;

      foreach (Edge e in frontier)
      {
        if (edge.Begin.Equals(e.End) && edge.IsOnLeft(e.Begin))
        {
          double multiplier = edge.Directional * e.Directional;
          if (multiplier < minMultiplier)
          {
            minMultiplier = multiplier;
            left = e;
          }
        }
      }

      return left;
    }
    private Edge GetRightOverlappingEdge(IEnumerable<Edge> frontier, Edge edge)
    {
      Edge right = null;
      double maxMultiplier = double.MinValue;

      foreach (Edge e in frontier)
      {
        if (edge.End.Equals(e.Begin) && edge.IsOnLeft(e.End))
        {
          double multiplier = edge.Directional * e.Directional;
          if (maxMultiplier < multiplier)
          {
            maxMultiplier = multiplier;
            right = e;
          }
        }
      }

      return right;
    }

    /// <summary>
    /// Chooses the vertex left of the edge, and not outside the neighbouring frontier edges, whose
    /// circumcircle with the edge has its centre at the smallest signed offset along the edge
    /// normal; this is the Delaunay condition that leaves no other point inside.
    /// </summary>
    private Vertex GetConjugateVector(IEnumerable<Vertex> vertices, Edge edge, Edge left, Edge right)
    {
      Vertex conjugate = null;

      Vector f, v;
      double multiplier;

      // Minimize the Ratio in Formula.
      double minMultiplier = double.MaxValue;

      // For each of the points, do the following.
      foreach (Vertex vertex in vertices)
      {
        if (edge.IsOnLeft(vertex))
        {
          if (left == null || !left.IsOnRight(vertex))
          {
            if (right == null || !right.IsOnRight(vertex))
            {
              f = (edge.Begin.Location + edge.End.Location) / 2;
              v = new Vector(edge.Begin.Y - edge.End.Y, edge.End.X - edge.Begin.X);

              Vector g = (edge.Begin.Location + vertex.Location) / 2;
              Vector h = new Vector(edge.Begin.Y - vertex.Y, vertex.X - edge.Begin.X);

              // multiplier is the parameter t where the bisector of the edge, f + t·v, meets the
              // bisector of Begin–vertex; v % h is zero only when the vertex is collinear with the
              // edge, which IsOnLeft already excludes.
              multiplier = (g % h - f % h) / (v % h);

              if (multiplier < minMultiplier)
              {
                // Save the "Conjugate" peak, with which to date the most optimal.

                // Remember the minimum value of the ratio are You at this time.
                minMultiplier = multiplier;

                conjugate = vertex;
              }
            }
          }
        }
      }

      return conjugate;
    }

    /// <summary>
    /// Because Edge equality depends on direction, Remove only matches the reversed edge (end,
    /// begin).
    /// </summary>
    private void UpdateFrontier(IList<Edge> frontier, Vertex begin, Vertex end)
    {
      Edge newEdge = new Edge(begin, end);
      Edge oldEdge = new Edge(end, begin);

      if (!frontier.Remove(oldEdge))
      {
        frontier.Add(newEdge);
      }
    }

  }

}
