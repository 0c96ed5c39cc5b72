/*
 * Represents a directed segment between two vertices, used for the triangulation's frontier and
 * for the pieces of isolines. The side tests take the sign of the cross product (%) of the edge
 * direction with the vector to the point. They also require the point's perpendicular distance
 * from the edge's line to exceed epsilon, so points on or near that line are neither left nor
 * right. Equality and hashing follow Begin and End in order, so an edge and its reverse are
 * different.
 */
using System;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Survey.II
{

  public class Edge : IEquatable<Edge>
  {

    private readonly Vertex m_Begin;
    private readonly Vertex m_End;

    public Vertex Begin
    {
      get
      {
        return m_Begin;
      }
    }
    public Vertex End
    {
      get
      {
        return m_End;
      }
    }

    public Vector Directional
    {
      get
      {
        return m_End.Location - m_Begin.Location;
      }
    }

    public double Length
    {
      get
      {
        return (m_End.Location - m_Begin.Location).Length;
      }
    }

    public Edge(Vertex begin, Vertex end)
    {
      if (begin == null)
        throw new ParameterException("begin", begin);

      if (end == null)
        throw new ParameterException("end", end);

      m_Begin = begin;
      m_End = end;
    }

    //

    public bool Contains(Vertex vertex, double epsilon = 1e-10)
    {
      if (vertex == null)
        throw new ParameterException("vertex", vertex);

      Vector v = m_End.Location - m_Begin.Location;
      Vector v1 = vertex.Location - m_Begin.Location;

      // Check the degeneracy edge as a point.
      if (v.Length == 0)
      {
        return (v1.Length <= epsilon);
      }

      // Project a vector p1 to a vector v.
      double k = (v * v1 / Math.Pow(v.Length, 2));
      // k places the projection of the point along the edge, 0 at Begin and 1 at End, and v2 is
      // the perpendicular offset; for edge (0,0)->(2,0) and point (1,0.5), k = 0.5 and v2 =
      // (0,0.5), so the point is not contained at the default epsilon.
      Vector v2 = (v1 - k * v);

      // The projection must lie within the edge and the point must be close to it.
      return (0 <= k && k <= 1 && v2.Length <= epsilon);
    }

    //

    public bool IsOnLeft(Vertex vertex, double epsilon = 1e-10)
    {
      if (vertex == null)
        throw new ParameterException("vertex", vertex);

      // Calculate the difference vector.
      Vector v = m_End.Location - m_Begin.Location;
      Vector v1 = vertex.Location - m_Begin.Location;

      if (v.Length == 0)
      {
        // A zero-length edge has no sides, so no point is on its left or its right.
        return false;
      }

      // Project a vector p1 to a vector v.
      double k = (v * v1 / Math.Pow(v.Length, 2));
      Vector v2 = (v1 - k * v);

      // For edge (0,0)->(1,0) and point (0,1), v % v1 = 1 and the offset is 1, so the point is on
      // the left.
      return (0 < v % v1 && epsilon < v2.Length);
    }

    public bool IsOnRight(Vertex vertex, double epsilon = 1e-10)
    {
      if (vertex == null)
        throw new ParameterException("vertex", vertex);

      Vector v = m_End.Location - m_Begin.Location;
      Vector v1 = vertex.Location - m_Begin.Location;

      // Check the degeneracy edge as a point.
      if (v.Length == 0)
      {
        return false;
      }

      double k = (v * v1 / Math.Pow(v.Length, 2));
      Vector v2 = (v1 - k * v);

      return (v % v1 < 0 && epsilon < v2.Length);
    }

    //

    public Vector? Intersect(Edge edge)
    {
      if (edge == null)
        throw new ParameterException("edge", edge);

      Vector AB = (m_End.Location - m_Begin.Location);
      Vector eF = (edge.m_End.Location - edge.m_Begin.Location);
      // D is zero for parallel or collinear directions, where no single crossing exists.
      double D = AB % eF;

      if (D == 0)
      {
        return null;
      }

      // The result is the crossing of the two infinite lines; nothing checks that it falls within
      // either segment.
      double X = (eF.X * (m_End.Location % m_Begin.Location) - AB.X * (edge.m_End.Location % edge.m_Begin.Location)) / D;
      double Y = (eF.Y * (m_End.Location % m_Begin.Location) - AB.Y * (edge.m_End.Location % edge.m_Begin.Location)) / D;

      return new Vector(X, Y);
    }

    //

    public override bool Equals(object obj)
    {
      Edge e = (obj as Edge);
      if (e != null)
      {
        // The triangulation's frontier update relies on this order: List.Remove finds an edge only
        // when both ends match in the same order.
        return (m_Begin.Equals(e.m_Begin)) && (m_End.Equals(e.m_End));
      }
      else
      {
        return false;
      }
    }
    public bool Equals(Edge edge)
    {
      if (edge != null)
      {
        return (m_Begin.Equals(edge.m_Begin)) && (m_End.Equals(edge.m_End));
      }
      else
      {
        return false;
      }
    }

    public override int GetHashCode()
    {
      unchecked
      {
        const int PRIME = 23;
        int result = 17;

        // Begin and End are folded in order, matching the ordered equality.
        result = PRIME * result + m_Begin.GetHashCode();
        result = PRIME * result + m_End.GetHashCode();

        return result;
      }
    }

    public override string ToString()
    {
      return String.Format("({0}) -> ({1})", m_Begin.Location, m_End.Location);
    }

  }

}
