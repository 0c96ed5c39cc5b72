/*
 * Turns a triangulation into an indexed mesh. The mesh holds a list of distinct vertices, three
 * vertex indices per triangle, and the vertex indices of the convex envelope. Vertex order is
 * fixed at construction, so a caller's per-vertex value array lines up with the indexer.
 * CreatePartial uses such an array to build a sub-triangulation. It keeps only triangles that
 * reach a weight threshold at one or more corners, always adds the envelope vertices to those, and
 * returns null when no triangle qualifies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Exceptions;
using LorlaTo.Core.Heatmaps.Models;
using LorlaTo.Core.Heatmaps.Shapes;

namespace LorlaTo.Core.Heatmaps
{
    public class SurfaceMesh
    {
        private readonly Point[] m_Vertices;
        private readonly Triangle[] m_Triangles;
        private readonly int[] m_Indices;
        private readonly int[] m_EnvelopeIndices;
        private readonly Point[] m_ConvexEnvelopePoints;

        public int VertexCount => m_Vertices.Length;

        public Point this[int index] => m_Vertices[index];

        public SurfaceMesh(ITriangulation triangulation)
        {
            if (triangulation == null)
                throw new ParameterException("triangulation", triangulation);

            m_Triangles = triangulation.Triangles.ToArray();
            m_ConvexEnvelopePoints = triangulation.ConvexEnvelopePoints.ToArray();
            // Points are deduplicated according to Point's equality. The first occurrence fixes a
            // point's index, so vertex order follows triangulation.Points.
            var map = new Dictionary<Point, int>(triangulation.Points.Count);
            var vertices = new List<Point>(triangulation.Points.Count);
            foreach (Point point in triangulation.Points)
            {
                if (map.ContainsKey(point))
                    continue;

                map.Add(point, vertices.Count);
                vertices.Add(point);
            }

            // Triangle i uses slots 3i, 3i+1 and 3i+2. A corner missing from Points is appended as
            // a new vertex after all the listed points.
            m_Indices = new int[m_Triangles.Length * 3];
            for (int i = 0; i < m_Triangles.Length; i++)
            {
                m_Indices[3 * i] = GetOrAddVertex(m_Triangles[i].First, map, vertices);
                m_Indices[3 * i + 1] = GetOrAddVertex(m_Triangles[i].Second, map, vertices);
                m_Indices[3 * i + 2] = GetOrAddVertex(m_Triangles[i].Third, map, vertices);
            }

            // Envelope points go through the same lookup, so they share indices with triangle
            // corners and may also add vertices.
            m_EnvelopeIndices = new int[m_ConvexEnvelopePoints.Length];
            for (int i = 0; i < m_ConvexEnvelopePoints.Length; i++)
            {
                int index = GetOrAddVertex(m_ConvexEnvelopePoints[i], map, vertices);
                m_EnvelopeIndices[i] = index;
            }

            m_Vertices = vertices.ToArray();
        }

        public PartialTriangulation CreatePartial(double[] vertexValues, double minWeight)
        {
            // vertexValues is indexed by vertex index and must cover every vertex; extra entries
            // are ignored.
            if (vertexValues == null || vertexValues.Length < m_Vertices.Length)
                throw new ParameterException("vertexValues", vertexValues);

            var vertexMask = new bool[m_Vertices.Length];
            var triangles = new List<Triangle>();
            for (int i = 0; i < m_Triangles.Length; i++)
            {
                int index1 = m_Indices[3 * i];
                int index2 = m_Indices[3 * i + 1];
                int index3 = m_Indices[3 * i + 2];
                // A triangle is kept when any one corner reaches minWeight. For example, with
                // minWeight 0.5 and corner values 0.2, 0.6 and 0.1, it is kept; with values 0.2,
                // 0.4 and 0.1 it is skipped. A NaN value never passes the test.
                if (!(minWeight <= vertexValues[index1] || minWeight <= vertexValues[index2] ||
                      minWeight <= vertexValues[index3]))
                {
                    continue;
                }

                triangles.Add(m_Triangles[i]);
                vertexMask[index1] = true;
                vertexMask[index2] = true;
                vertexMask[index3] = true;
            }

            if (0 < triangles.Count)
            {
                // The envelope vertices are added only when one or more triangles survive, so that
                // the partial result keeps the full outer boundary.
                for (int i = 0; i < m_EnvelopeIndices.Length; i++)
                {
                    vertexMask[m_EnvelopeIndices[i]] = true;
                }

                var points = new List<Point>(triangles.Count + m_EnvelopeIndices.Length);
                // Points are emitted in vertex-index order, not in triangle order, and each one
                // appears only once.
                for (int i = 0; i < vertexMask.Length; i++)
                {
                    if (vertexMask[i])
                        points.Add(m_Vertices[i]);
                }

                return new PartialTriangulation(points, triangles, m_ConvexEnvelopePoints);
            }

            // No triangle reached minWeight; callers must handle null.
            return null;
        }

        private static int GetOrAddVertex(Point point, Dictionary<Point, int> map, List<Point> vertices)
        {
            if (!map.TryGetValue(point, out int index))
            {
                index = vertices.Count;
                map.Add(point, index);
                vertices.Add(point);
            }

            return index;
        }
    }
}
