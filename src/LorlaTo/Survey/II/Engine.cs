using System;
using System.Collections.Generic;
using System.Linq;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Survey.II
{

  public static class Engine
  {

    /// <summary>
    /// Maps a vertex to the value being contoured; parameters are passed through unchanged on every
    /// call.
    /// </summary>
    public delegate double WeightFunction(Vertex vertex, params object[] parameters);

    //

    public static List<Isoline> GetIsolineCollection(DelaunayTriangulation triangulation, double weight, WeightFunction function, params object[] parameters)
    {
      if (triangulation == null)
        throw new ParameterException("triangulation", triangulation);

      if (function == null)
        throw new ParameterException("function", function);

      // Vertices of the current triangle with their weights.
      Vertex one;
      Vertex two;
      Vertex three;

      // Getting into this list of peaks from the truss built earlier.
      List<Vertex> envelope = new List<Vertex>(triangulation.ConvexEnvelopeVertices);

      // The edges of all the blobs.
      List<Edge> edges = new List<Edge>();

      // Run through all the triangles.
      foreach (Triangle t in triangulation.Triangles)
      {
        // First test the function of weight at each of the vertices and update the value.
        double value = function(t.First, parameters);
        // New vertices carry the evaluated weight, so the triangulation's own vertices are never
        // changed.
        one = new Vertex(t.First.Location, value);

        value = function(t.Second, parameters);
        two = new Vertex(t.Second.Location, value);

        value = function(t.Third, parameters);
        three = new Vertex(t.Third.Location, value);

        AddIsolineEdges(edges, one, two, three, weight);
      }
      // This must happen before chaining: an edge produced once in each direction by two
      // neighbouring triangles lies on a shared side whose level is constant, so both copies are
      // dropped.
      RemoveDuplicateAndInversedEdges(edges);

      // Initialization lists of peaks.
      List<Isoline> closed;
      List<Isoline> unclosed;
      ConstructIsolinesFromEdges(edges, out closed, out unclosed);

      // Removing the isolines which area is zero.
      for (int i = (closed.Count - 1); 0 <= i; i--)
      {
        if (closed[i].SignArea == 0)
        {
          closed.RemoveAt(i);
        }
      }

      // Checking the "outline", which has been detected with the wrong bypass direction, and therefore overshadows all the rest of the isoline.
      if (unclosed.Count == 0)
      {
        if (HasWrongDirectionIsoline(closed))
        {
          Isoline enveliope = new Isoline(envelope, true);
          closed.Add(enveliope);
        }
      }
      else
      {
        List<Isoline> filled = CloseIsolinesForConvexEnvelope(unclosed, envelope);
        closed.AddRange(filled);
      }

      return closed;
    }

    /// <summary>
    /// Adds at most one directed level segment per triangle, and all three sides when every vertex
    /// equals the level. The direction keeps higher values on one side so the chained lines have a
    /// consistent orientation.
    /// </summary>
    private static void AddIsolineEdges(IList<Edge> edges, Vertex first, Vertex second, Vertex third, double weight)
    {
      Vertex one;
      Vertex two;

      // Set in accordance with the comparison of weight.

      // If the line fronts the top and bottom vertices, the line fronts on top of the average peak, adjust by weight and add to the collection.
      // Similarly, adjust if the front is at the bottom and top.
      // If the line fronts the middle and bottom vertices, create a line from the bottom vertex to the valid point on the middle vertex line and add it to the edge.
      // Similarly, set up if the line fronts in the middle and top vertices.
      double firstWeight = (double)first.Weight;
      double secondWeight = (double)second.Weight;
      double thirdWeight = (double)third.Weight;

      int firstCompare = firstWeight.CompareTo(weight);
      int secondCompare = secondWeight.CompareTo(weight);
      int thirdCompare = thirdWeight.CompareTo(weight);

      if (firstCompare == 0)
      {
        if (secondCompare == 0)
        {
          if (thirdCompare == 0)
          {
            // All points are the same.
            Edge edge = new Edge(first, second);
            edges.Add(edge);
            edge = new Edge(second, third);
            edges.Add(edge);
            edge = new Edge(third, first);
            edges.Add(edge);

          }
          else if (thirdCompare < 0)
          {
            Edge edge = new Edge(second, first);
            edges.Add(edge);
          }
          else // (0 < thirdCompare)
          {
            Edge edge = new Edge(first, second);
            edges.Add(edge);
          }
        }
        else if (secondCompare < 0)
        {
          if (thirdCompare == 0)
          {

            Edge edge = new Edge(first, third);
            edges.Add(edge);
          }
          else if (thirdCompare < 0)
          {
            // All points below.
          }
          else // (0 < thirdCompare)
          {
            // Third vertex - a peak.
            two = Interpolate(second, third, weight);
            Edge edge = new Edge(first, two);
            edges.Add(edge);
          }
        }
        else // (0 < secondCompare)
        {
          if (thirdCompare == 0)
          {
            Edge edge = new Edge(third, first);
            edges.Add(edge);
          }
          else if (thirdCompare < 0)
          {
            // Second peak.
            one = Interpolate(third, second, weight);
            Edge edge = new Edge(one, first);
            edges.Add(edge);
          }
          else // (0 < thirdCompare)
          {
            // All points above.
          }
        }
      }
      else if (firstCompare < 0)
      {
        if (secondCompare == 0)
        {
          if (thirdCompare == 0)
          {
            Edge edge = new Edge(third, second);
            edges.Add(edge);
          }
          else if (thirdCompare < 0)
          {
            // All points below.
          }
          else // (0 < thirdCompare)
          {
            // Third top - Peak.
            one = Interpolate(first, third, weight);
            Edge edge = new Edge(one, second);
            edges.Add(edge);
          }
        }
        else if (secondCompare < 0)
        {
          if (thirdCompare == 0)
          {
            // All points below.
          }
          else if (thirdCompare < 0)
          {
            // All points below.
          }
          else // (0 < thirdCompare)
          {
            // Third vertex - a peak.
            one = Interpolate(first, third, weight);
            two = Interpolate(second, third, weight);

            // Two crossings can fall at the same point when the level passes through a vertex, and
            // a zero-length edge would break chaining, so it is skipped.
            if (!one.Equals(two))
            {
              Edge edge = new Edge(one, two);
              edges.Add(edge);
            }
          }
        }
        else // (0 < secondCompare)
        {
          if (thirdCompare == 0)
          {
            // Second peak.
            two = Interpolate(first, second, weight);
            Edge edge = new Edge(third, two);
            edges.Add(edge);
          }
          else if (thirdCompare < 0)
          {
            // Both tops peaks.
            one = Interpolate(third, second, weight);
            two = Interpolate(first, second, weight);

            if (!one.Equals(two))
            {
              Edge edge = new Edge(one, two);
              edges.Add(edge);
            }
          }
          else // (0 < thirdCompare)
          {
            // Both tops peaks.
            one = Interpolate(first, third, weight);
            two = Interpolate(first, second, weight);

            if (!one.Equals(two))
            {
              Edge edge = new Edge(one, two);
              edges.Add(edge);
            }
          }
        }
      }
      else // (0 < firstCompare)
      {
        if (secondCompare == 0)
        {
          if (thirdCompare == 0)
          {
            // Below are the top points.
            Edge edge = new Edge(second, third);
            edges.Add(edge);
          }
          else if (thirdCompare < 0)
          {
            // First two top peaks.
            two = Interpolate(third, first, weight);
            Edge edge = new Edge(second, two);
            edges.Add(edge);
          }
          else // (0 < thirdCompare)
          {
            // All points above.
          }
        }
        else if (secondCompare < 0)
        {
          if (thirdCompare == 0)
          {
            // Two peaks tops.
            one = Interpolate(second, first, weight);
            Edge edge = new Edge(one, third);
            edges.Add(edge);
          }
          else if (thirdCompare < 0)
          {
            // Both tops peaks.
            one = Interpolate(second, first, weight);
            two = Interpolate(third, first, weight);

            if (!one.Equals(two))
            {
              Edge edge = new Edge(one, two);
              edges.Add(edge);
            }
          }
          else // (0 < thirdCompare)
          {
            // Both tops peaks.
            one = Interpolate(second, first, weight);
            two = Interpolate(second, third, weight);

            if (!one.Equals(two))
            {
              Edge edge = new Edge(one, two);
              edges.Add(edge);
            }
          }
        }
        else // (0 < secondCompare)
        {
          if (thirdCompare == 0)
          {
            // Nothing to add.
          }
          else if (thirdCompare < 0)
          {
            one = Interpolate(third, second, weight);
            two = Interpolate(third, first, weight);

            if (!one.Equals(two))
            {
              Edge edge = new Edge(one, two);
              edges.Add(edge);
            }
          }
          else // (0 < thirdCompare)
          {
            // All points above.
          }
        }
      }
    }

    /// <summary>
    /// Linear interpolation along the segment: for weights 2 and 6 with level 3 the point is a
    /// quarter of the way from begin. It returns null when the weights are equal, but the callers
    /// only pass pairs that lie on opposite sides of the level.
    /// </summary>
    private static Vertex Interpolate(Vertex begin, Vertex end, double weight)
    {
      Vertex left;

      double weightBegin = (double)begin.Weight;
      double weightEnd = (double)end.Weight;

      // If the weighting of the vertices are the same, then return null. 
      // If not only there are zero peaks, then be sure to have a zero line processed.
      if (weightBegin == weightEnd)
      {
        left = null;
      }
      else
      {
        Vector vector = begin.Location + (end.Location - begin.Location) * (weight - weightBegin) / (weightEnd - weightBegin);
        left = new Vertex(vector, weight);
      }

      return left;
    }

    /// <summary>
    /// This is an O(n²) pass. After an inverse pair is removed, i-- makes the loop check the same
    /// index again, since a new edge has shifted into it.
    /// </summary>
    private static void RemoveDuplicateAndInversedEdges(IList<Edge> edges)
    {
      for (int i = 0; i < edges.Count - 1; i++)
      {
        for (int j = (i + 1); j < edges.Count; j++)
        {
          if (edges[i].Begin.Equals(edges[j].Begin) && edges[i].End.Equals(edges[j].End))
          {
            edges.RemoveAt(j);
            break;
          }
          if (edges[i].Begin.Equals(edges[j].End) && edges[i].End.Equals(edges[j].Begin))
          {
            edges.RemoveAt(j);
            edges.RemoveAt(i);
            i--;
            break;
          }
        }
      }
    }

    /// <summary>
    /// Greedily chains edges by matching equal endpoints at either end of the current chain; after
    /// each join the scan restarts from the head because newly usable edges may come earlier in the
    /// list.
    /// </summary>
    private static void ConstructIsolinesFromEdges(IEnumerable<Edge> collection, out List<Isoline> closed, out List<Isoline> unclosed)
    {
      LinkedList<Edge> unchecked_ = new LinkedList<Edge>(collection);
      LinkedList<Vertex> vertices = new LinkedList<Vertex>();

      closed = new List<Isoline>(unchecked_.Count);
      unclosed = new List<Isoline>(unchecked_.Count);

      while (unchecked_.Count != 0)
      {
        bool isClosed = false;
        bool begin, end;

        // Set the first edge of list of unchecked edges.
        LinkedListNode<Edge> node = unchecked_.First;
        unchecked_.RemoveFirst();

        vertices.AddFirst(node.Value.Begin);
        vertices.AddLast(node.Value.End);

        // Analyze it and the remaining unchecked edges.
        node = unchecked_.First;
        while (node != null)
        {
          begin = node.Value.Begin.Equals(vertices.Last.Value);
          end = node.Value.End.Equals(vertices.First.Value);

          // The next edge joins both ends, so the chain closes on itself.
          if (end && begin)
          {
            // Is the case of a very thin isoline.
            isClosed = true;
            unchecked_.Remove(node);
            break;
          }
          else if (begin)
          {
            vertices.AddLast(node.Value.End);

            unchecked_.Remove(node);
            node = unchecked_.First;
            continue;
          }
          else if (end)
          {
            vertices.AddFirst(node.Value.Begin);

            unchecked_.Remove(node);
            node = unchecked_.First;
            continue;
          }

          node = node.Next;
        }

        // Add isoline for output.
        if (isClosed)
        {
          Isoline isoline = new Isoline(vertices, true);
          closed.Add(isoline);
        }
        else
        {
          Isoline isoline = new Isoline(vertices, false);
          unclosed.Add(isoline);
        }

        vertices.Clear();
      }
    }

    /// <summary>
    /// True if any counter-clockwise loop is not contained in some clockwise loop; containment is
    /// tested on all of its vertices.
    /// </summary>
    private static bool HasWrongDirectionIsoline(IList<Isoline> list)
    {
      bool bypass = false;

      for (int i = 0; i < list.Count; i++)
      {
        if (list[i].IsClockwiseDirection == false)
        {
          // An isoline has the wrong direction.
          bypass = true;
          for (int j = 0; j < list.Count; j++)
          {
            if ((j != i) && (list[j].IsClockwiseDirection == true) && list[j].Contains(list[i]))
            {
              // This is a childs isoline and this is okay.
              bypass = false;
              break;
            }
          }
        }

        if (bypass == true)
        {
          break;
        }
      }

      return bypass;
    }

    /// <summary>
    /// Closes open isolines by walking along the envelope from each line's end until it reaches the
    /// start of the nearest open line; it reaches its own start when the region is complete. Lines
    /// whose end is not on the envelope are dropped.
    /// </summary>
    private static List<Isoline> CloseIsolinesForConvexEnvelope(IList<Isoline> list, IList<Vertex> envelope)
    {
      // Create a new list of lines that we need to return.
      List<Isoline> closed = new List<Isoline>();

      while (list.Count != 0)
      {
        // Get the first isoline we have.
        Isoline isoline = list[0];

        // We need to check the vertices of an envelope and define, what point owns the end of the current isoline.

        // The index of the envelope vertex.
        Edge edge, _;
        int index = -1;
        int i;

        // Start first.
        i = 0;
        int j = (envelope.Count - 1);

        // Loop until either a suitable vertex is found or until we go out of scope.
        for (; i < envelope.Count; i++)
        {
          edge = new Edge(envelope[j], envelope[i]);

          // The side that merely ends at the isoline's end is skipped, so a hull vertex matches
          // the side that starts there and the walk moves forward.
          if (!edge.End.Equals(isoline.End) && edge.Contains(isoline.End))
          {
            // We find a side, which contains the last vertex of the current isoline.
            index = i;
            break;
          }

          j = i;
        }

        // If we were unable to find a proper isoline is also incomplete, then delete it from the list and continue with the next.
        if (index == -1)
        {
          list.RemoveAt(0);
          continue;
        }

        // The point of intersection with the perimeter of the isoline.
        int kj;

        // The greatest distance along a perimeter.
        double length;

        // Searching the nearest isolines.
        for (int k = 0; k <= envelope.Count; k++)
        {
          // Checking the end isoline on intersection with envelope edge.
          edge = new Edge(isoline.End, envelope[(index + k) % envelope.Count]);

          kj = -1;
          length = double.MaxValue;
          for (int m = 0; m < list.Count; m++)
          {
            if (edge.Contains(list[m].Begin))
            {
              // Select the edge intersection point with envelope isoline.
              _ = new Edge(edge.Begin, list[m].Begin);
              if (_.Length < length)
              {
                length = _.Length;
                kj = m;
              }
            }
          }

          if (kj == -1)
          {
            // No isoline begins on this part of the envelope.
            if (isoline.IsVertex(edge.End))
            {
              list.RemoveAt(0);
              break;
            }
            else
            {
              isoline = new Isoline(isoline.Concat(Enumerable.Repeat(edge.End, 1)), false);
              list[0] = isoline;
            }
          }
          else if (kj == 0)
          {
            // Complete
            isoline = new Isoline(isoline, true);
            closed.Add(isoline);

            // Delete the isoline from list.
            list.RemoveAt(0);
            break;
          }
          else
          {
            // The next line is appended and the loop is restarted, so the merged line is processed
            // again from its new end.
            isoline = new Isoline(isoline.Concat(list[kj]), false);
            list[0] = isoline;

            // Delete the isoline from list.
            list.RemoveAt(kj);
            break;
          }
        }
      }

      return closed;
    }

  }

}
