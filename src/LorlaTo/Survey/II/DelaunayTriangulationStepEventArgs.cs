/*
 * Carries one step of the triangulation build to StepCompleted handlers: the triangles made so
 * far, the envelope vertices gathered so far, the frontier edges still waiting, the edge just
 * taken off the frontier and the vertex picked for it. The constructor copies the three sequences
 * into new lists, so later changes the builder makes to its own lists do not show up in an earlier
 * snapshot.
 */
using System;
using System.Collections.Generic;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Survey.II
{

  public class DelaunayTriangulationStepEventArgs : EventArgs
  {

    private readonly List<Triangle> m_Triangles;
    private readonly List<Vertex> m_ConvexEnvelopeVertices;
    private readonly List<Edge> m_FrontierEdges;

    private readonly Edge m_CurrentEdge;
    private readonly Vertex m_ConjugateVertex;

    public List<Triangle> Triangles
    {
      get
      {
        return m_Triangles;
      }
    }
    public List<Vertex> ConvexEnvelopeVertices
    {
      get
      {
        return m_ConvexEnvelopeVertices;
      }
    }
    public List<Edge> FrontierEdges
    {
      get
      {
        return m_FrontierEdges;
      }
    }

    public Edge CurrentEdge
    {
      get
      {
        return m_CurrentEdge;
      }
    }
    public Vertex ConjugateVertex
    {
      get
      {
        return m_ConjugateVertex;
      }
    }

    public DelaunayTriangulationStepEventArgs(IEnumerable<Triangle> triangulation, IEnumerable<Vertex> envelope, IEnumerable<Edge> frontier, Edge current, Vertex conjugate)
    {
      if (triangulation == null)
        throw new ParameterException("triangulation", triangulation);

      if (envelope == null)
        throw new ParameterException("envelope", envelope);

      if (frontier == null)
        throw new ParameterException("frontier", frontier);

      m_Triangles = new List<Triangle>(triangulation);
      m_ConvexEnvelopeVertices = new List<Vertex>(envelope);
      m_FrontierEdges = new List<Edge>(frontier);
      m_CurrentEdge = current;
      // Neither value is checked for null; the conjugate is null on steps where the builder found
      // no vertex for the current edge.
      m_ConjugateVertex = conjugate;
    }

  }

}
