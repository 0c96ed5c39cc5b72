/*
 * Holds a non-empty, ordered run of vertices forming a contour line, flagged open or closed, which
 * the isoline engine builds by chaining edges and then joining open runs along the convex
 * envelope. The signed area is computed on first use and cached; this works because the vertex
 * list is never changed after construction. Its sign gives IsClockwiseDirection, which the engine
 * uses to find wrongly oriented outlines. Point containment uses even-odd ray casting and applies
 * only to closed isolines. Equality and hashing compare the vertices in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Survey.II
{

  public class Isoline : IEquatable<Isoline>, IEnumerable<Vertex>, IReadOnlyCollection<Vertex>, IReadOnlyList<Vertex>
  {

    private readonly List<Vertex> m_Vertices;
    private readonly bool m_IsClosed;

    /// <summary>
    /// NaN means the area has not been computed yet; SignArea fills it in on first read.
    /// </summary>
    private double m_SignArea;

    // Properties:

    public Vertex Begin
    {
      get
      {
        return m_Vertices[0];
      }
    }
    public Vertex End
    {
      get
      {
        return m_Vertices[m_Vertices.Count - 1];
      }
    }

    public int Count
    {
      get
      {
        return m_Vertices.Count;
      }
    }

    public double SignArea
    {
      get
      {
        if (double.IsNaN(m_SignArea))
        {
          // Mathematics calculation method.
          double sum = 0;
          Vertex a, b;
          int i = 0;
          int j = (m_Vertices.Count - 1);
          for (; i < m_Vertices.Count; i++)
          {
            a = m_Vertices[i];
            b = m_Vertices[j];
            // Each term is the signed trapezoid under edge j->i, and starting j at the last vertex
            // includes the closing edge; the square (0,0),(0,1),(1,1),(1,0) gives 0 + 0 + 1 + 0 =
            // 1, a positive area for a path that runs clockwise with y pointing up.
            sum += (a.X - b.X) * (a.Y + b.Y) / 2;
            j = i;
          }
          m_SignArea = sum;
        }
        return m_SignArea;
      }
    }
    public bool IsClosed
    {
      get
      {
        return m_IsClosed;
      }
    }
    public bool IsClockwiseDirection
    {
      get
      {
        // A zero area counts as not clockwise; the engine drops zero-area closed isolines before
        // it checks direction.
        return (0 < SignArea);
      }
    }

    public Vertex this[int index]
    {
      get
      {
        if (index < 0 || m_Vertices.Count <= index)
        {
          // The list itself would throw ArgumentOutOfRangeException; this check reports
          // IndexOutOfRangeException instead.
          throw new IndexOutOfRangeException("The index value is out of range.");
        }

        return m_Vertices[index];
      }
    }

    // Constructors:

    public Isoline(IEnumerable<Vertex> collection, bool closed)
    {
      if (collection == null)
        throw new ParameterException("collection", collection);

      // Copying frees the isoline from the caller's collection, which matters because the engine
      // clears its linked list right after each construction.
      List<Vertex> _ = new List<Vertex>(collection);

      // An empty run is rejected because Begin, End and ToString read the first and last vertex.
      if (_.Count == 0)
        throw new ParameterException("collection", collection);

      m_Vertices = _;
      m_IsClosed = closed;
      m_SignArea = double.NaN;
    }

    // Implementations:

    public IEnumerator<Vertex> GetEnumerator()
    {
      return m_Vertices.GetEnumerator();
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    //

    public bool IsVertex(Vertex vertex)
    {
      if (vertex == null)
        throw new ParameterException("vertex", vertex);

      bool result = false;

      foreach (Vertex v in m_Vertices)
      {
        // Matching uses Vertex.Equals, with no geometric tolerance.
        if (v.Equals(vertex))
        {
          result = true;

          break;
        }
      }

      return result;
    }

    public bool Contains(Vertex vertex)
    {
      if (vertex == null)
        throw new ParameterException("vertex", vertex);

      Vertex a, b;
      bool inside = false;
      // An open isoline contains no point, so Contains returns false for it.
      if (m_IsClosed)
      {
        int i = 0;
        int j = (m_Vertices.Count - 1);
        for (; i < m_Vertices.Count; i++)
        {
          b = m_Vertices[i];
          a = m_Vertices[j];

          // An edge is crossed when its ends lie on opposite sides of the point's horizontal, so
          // b.Y - a.Y is never zero in the division below. v is the x where the edge meets that
          // horizontal, and each crossing right of the point flips inside. For the square above
          // and point (0.5,0.5), only the edge at x = 1 lies to the right, giving one flip and
          // true.
          if (vertex.Y <= a.Y != vertex.Y <= b.Y)
          {
            double v = (b.X - a.X) * (vertex.Y - a.Y) / (b.Y - a.Y) + a.X;
            // A point lying exactly on a crossed edge counts as inside.
            if (vertex.X == v)
            {
              inside = true;
              break;
            }
            else if (vertex.X < v)
            {
              inside = !inside;
            }
          }

          j = i;
        }
      }
      return inside;
    }
    public bool Contains(IEnumerable<Vertex> collection)
    {
      if (collection == null)
        throw new ParameterException("collection", collection);

      // An empty collection gives true; the engine passes a whole isoline here to test whether it
      // lies inside another one.
      bool result = true;

      foreach (Vertex v in collection)
      {
        if (!Contains(v))
        {
          result = false;

          break;
        }
      }

      return result;
    }

    //

    public override bool Equals(object obj)
    {
      Isoline o = obj as Isoline;
      if (o != null)
      {
        // The same loop started from another vertex, or run backwards, is unequal, and IsClosed is
        // not compared.
        if (m_Vertices.Count == o.m_Vertices.Count)
        {
          bool result = true;
          for (int i = 0; i < m_Vertices.Count; i++)
          {
            if (!m_Vertices[i].Equals(o.m_Vertices[i]))
            {
              result = false;
              break;
            }
          }
          return result;
        }
        else
        {
          return false;
        }
      }
      else
      {
        return false;
      }
    }
    public bool Equals(Isoline isoline)
    {
      if (isoline != null)
      {
        if (m_Vertices.Count == isoline.m_Vertices.Count)
        {
          bool result = true;
          for (int i = 0; i < m_Vertices.Count; i++)
          {
            if (!m_Vertices[i].Equals(isoline.m_Vertices[i]))
            {
              result = false;
              break;
            }
          }
          return result;
        }
        else
        {
          return false;
        }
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

        foreach (Vertex vertex in m_Vertices)
        {
          // Vertices are folded in order, matching the ordered equality.
          result = PRIME * result + vertex.GetHashCode();
        }

        return result;
      }
    }

    public override string ToString()
    {
      Vertex begin = m_Vertices[0];
      Vertex end = m_Vertices[m_Vertices.Count - 1];

      string result;
      string count = m_Vertices.Count.ToString();

      // Only the first and last locations and the vertex count are shown.
      if (m_Vertices.Count == 1)
      {
        result = String.Format("({0}) :: {1}", begin.Location, count);
      }
      else if (m_Vertices.Count == 2)
      {
        result = String.Format("({0}) -> ({1}) :: {2}",
          begin.Location, end.Location,
          count
        );
      }
      else
      {
        result = String.Format("({0}) -> ... -> ({1}) :: {2}",
          begin.Location, end.Location,
          count
        );
      }

      return result;
    }
  }

}
