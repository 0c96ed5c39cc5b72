/*
 * Turns a weighted triangulation into nested contour polygons at one level value. Each triangle
 * yields directed level-crossing segments by linear interpolation of its vertex weights.
 * Duplicated and mutually reversed segments are pruned, and the rest are chained head to tail into
 * closed and open isolines. Open isolines are closed along the triangulation's convex envelope,
 * and the closed isolines are then nested by containment into spots and holes. Clockwise isolines
 * become spots and the others become holes, and the builder keeps no state between calls.
 */
using BaseFramework.Exceptions;
using LorlaTo.Core.Heatmaps.Shapes;
using System;
using System.Collections.Generic;

namespace LorlaTo.Core.Heatmaps.Models
{
    /// <summary>
    /// Represents the isoline builder based on the <see cref="DelaunayTriangulation"/>.
    /// </summary>
    public class IsolineBuilder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IsolineBuilder"/> class.
        /// </summary>
        public IsolineBuilder()
        {
        }

        /// <summary>
        /// Returns a <see cref="SpotHoleTree"/> built based on the provided parameters.
        /// </summary>
        /// <param name="surface">
        /// The <see cref="WeightedTriangulation"/> object that represents the Delaunay triangulation. 
        /// </param>
        /// <param name="weight">
        /// The weight that represents the isoline.
        /// </param>
        public SpotHoleTree GetSpotHoleTree(WeightedTriangulation surface, double weight)
        {
            if (surface == null)
                throw new ParameterException("surface", surface);
            // Rejected because every comparison against NaN is false, which would send each
            // triangle into the all-equal branch and emit all three of its edges.
            if (double.IsNaN(weight) || double.IsInfinity(weight))
                throw new ParameterException("weight", weight);

            // FIND SEGMENTS --------
            List<Segment> segments = new List<Segment>();
            // A triangle adds nothing when the level does not cross it, one segment when it does,
            // and up to three edges when its vertices lie exactly on the level.
            foreach (Triangle triangle in surface.Triangulation.Triangles)
                SearchForIsolineSegments(triangle.First, triangle.Second, triangle.Third, weight, surface.Weights, segments);

            // REMOVE REPEAT SIDES --------
            RemoveWrongIsolineSegments(segments);

            // CONSTRUCT ISOLINES --------
            IList<Isoline> closed, unclosed;
            // Closed holds chains whose last segment returns to their first point. Unclosed holds
            // chains that ran out of matching segments, which CloseIsolines then tries to join
            // along the envelope.
            ConstructIsolines(segments, weight, out closed, out unclosed);

            // REMOVE LINES WITH ZERO SQUARE --------
            for (int i = closed.Count - 1; 0 <= i; i--)
                if (closed[i].SignSquare == 0.0)
                    closed.RemoveAt(i);

            // CLOSE ISOLINES --------
            List<Point> envelope = new List<Point>(surface.Triangulation.ConvexEnvelopePoints);
            // With no open chains, the envelope is used only when some counterclockwise isoline
            // lies in no clockwise one; the envelope polygon then becomes an extra closed isoline
            // around it.
            if (unclosed.Count == 0)
            {
                // HANDLE THE CASE WHEN WE HAVE ONLY HOLE WITHOUT CORRESPONDING SPOT
                if (HasWrongDirectionIsoline(closed))
                    closed.Add(new Isoline(weight, envelope, true));
            }
            else
            {
                // Only isolines that CloseIsolines manages to close are kept; open chains it
                // cannot attach to the envelope are dropped.
                foreach (Isoline isoline in CloseIsolines(unclosed, envelope))
                    closed.Add(isoline);
            }

            // CONSTRUCT TREE BASED ON INCLUSIONS --------
            return CreateSpotHoleTree(closed, weight);
        }

        /// <summary>
        /// Classifies each vertex as below, above or equal to the level and emits directed
        /// segments. Crossings are interpolated only on edges whose ends lie strictly on opposite
        /// sides. For example, weights 1, 5, 3 at level 2 take the first &lt; weight &lt; second,
        /// weight &lt; third branch: the segment runs from the midpoint of first–third (factor 0.5)
        /// to a quarter along first–second (factor 0.25). A vertex touching the level with the
        /// others on one side adds nothing.
        /// </summary>
        private void SearchForIsolineSegments(Point first, Point second, Point third, double weight, IReadOnlyDictionary<Point, double> weights, IList<Segment> segments)
        {
            double one = weights[first];
            double two = weights[second];
            double thr = weights[third];
            if (one < weight)
            {
                if (two < weight)
                {
                    if (thr < weight)
                    {
                        // NONE
                    }
                    else if (weight < thr)
                    {
                        Point pF = Interpolate(first, third, weight, weights);
                        Point pS = Interpolate(second, third, weight, weights);
                        // Interpolated crossings can coincide, and a zero-length segment is not
                        // added.
                        if (pF != pS)
                            segments.Add(new Segment(pF, pS));
                    }
                    else
                    {
                        // EQUAL THIRD
                    }
                }
                else if (weight < two)
                {
                    // NORMAL FIRST < WEIGHT < SECOND
                    if (weight < thr)
                    {
                        Point pF = Interpolate(first, third, weight, weights);
                        Point pT = Interpolate(first, second, weight, weights);
                        if (pF != pT)
                            segments.Add(new Segment(pF, pT));
                    }
                    else if (thr < weight)
                    {
                        Point pF = Interpolate(third, second, weight, weights);
                        Point pT = Interpolate(first, second, weight, weights);
                        if (pF != pT)
                            segments.Add(new Segment(pF, pT));
                    }
                    else
                    {
                        // Third lies on the level, so the segment runs from that vertex straight
                        // to the crossing on the first–second edge.
                        Point pT = Interpolate(first, second, weight, weights);
                        segments.Add(new Segment(third, pT));
                    }
                }
                else
                {
                    // FIRST < WEIGHT ; WEIGHT = SECOND
                    if (thr < weight)
                    {
                        // NONE
                    }
                    else if (weight < thr)
                    {
                        Point pF = Interpolate(first, third, weight, weights);
                        segments.Add(new Segment(pF, second));
                    }
                    else
                    {
                        segments.Add(new Segment(third, second));
                    }
                }
            }
            else if (weight < one)
            {
                if (two < weight)
                {
                    // INVERT FIRST
                    if (thr < weight)
                    {
                        Point pF = Interpolate(second, first, weight, weights);
                        Point pT = Interpolate(third, first, weight, weights);
                        if (pF != pT)
                            segments.Add(new Segment(pF, pT));
                    }
                    else if (weight < thr)
                    {
                        Point pF = Interpolate(second, first, weight, weights);
                        Point pT = Interpolate(second, third, weight, weights);
                        if (pF != pT)
                            segments.Add(new Segment(pF, pT));
                    }
                    else
                    {
                        Point pF = Interpolate(second, first, weight, weights);
                        segments.Add(new Segment(pF, third));
                    }
                }
                else if (weight < two)
                {
                    if (thr < weight)
                    {
                        Point pF = Interpolate(third, second, weight, weights);
                        Point pT = Interpolate(third, first, weight, weights);
                        if (pF != pT)
                            segments.Add(new Segment(pF, pT));
                    }
                    else if (weight < thr)
                    {
                        // NONE
                    }
                    else
                    {
                        // THIRD - SECOND
                    }
                }
                else
                {
                    // WEIGHT < FIRST ; WEIGHT = SECOND
                    if (thr < weight)
                    {
                        Point pT = Interpolate(third, first, weight, weights);
                        segments.Add(new Segment(second, pT));
                    }
                    else if (weight < thr)
                    {
                        // SECOND - THIRD
                    }
                    else
                    {
                        segments.Add(new Segment(second, third));
                    }
                }
            }
            else
            {
                if (two < weight)
                {
                    // WEIGHT = FIRST ; SECOND < WEIGHT
                    if (thr < weight)
                    {
                        // NONE
                    }
                    else if (weight < thr)
                    {
                        Point pT = Interpolate(second, third, weight, weights);
                        segments.Add(new Segment(first, pT));
                    }
                    else
                    {
                        segments.Add(new Segment(first, third));
                    }
                }
                else if (weight < two)
                {
                    if (thr < weight)
                    {
                        Point pF = Interpolate(third, second, weight, weights);
                        segments.Add(new Segment(pF, first));
                    }
                    else if (weight < thr)
                    {
                        // NONE
                    }
                    else
                    {
                        segments.Add(new Segment(third, first));
                    }
                }
                else
                {
                    // WEIGHT = FIRST ; WEIGHT = SECOND
                    if (thr < weight)
                    {
                        // Edge first–second lies on the level; it is emitted as second to first
                        // when the third vertex is below the level and as first to second when it
                        // is above.
                        segments.Add(new Segment(second, first));
                    }
                    else if (weight < thr)
                    {
                        segments.Add(new Segment(first, second));
                    }
                    else
                    {
                        // A flat triangle emits its whole boundary as a cycle;
                        // RemoveWrongIsolineSegments drops both copies of any edge that also
                        // appears reversed, so edges shared by flat triangles can cancel.
                        segments.Add(new Segment(first, second));
                        segments.Add(new Segment(second, third));
                        segments.Add(new Segment(third, first));
                    }
                }
            }
        }

        /// <summary>
        /// Linear interpolation along the edge. With weight 2 at begin, 6 at end and level 3, the
        /// factor is (3 - 2) / (6 - 2) = 0.25, a quarter of the way from begin to end. Callers pass
        /// edges whose weights strictly bracket the level, so b - a is never zero.
        /// </summary>
        private Point Interpolate(Point begin, Point end, double weight, IReadOnlyDictionary<Point, double> weights)
        {
            double a = weights[begin];
            double b = weights[end];
            return begin + (end - begin) * (weight - a) / (b - a);
        }

        /// <summary>
        /// Compares every pair of segments. A later exact copy of segment i is removed, and a
        /// reversed pair loses both segments.
        /// </summary>
        private void RemoveWrongIsolineSegments(IList<Segment> segments)
        {
            for (int i = 0; i < segments.Count - 1; i++)
            {
                for (int j = i + 1; j < segments.Count; j++)
                {
                    if (segments[i] == segments[j])
                    {
                        segments.RemoveAt(j);
                        break;
                    }
                    if (segments[i].Begin == segments[j].End)
                    {
                        if (segments[i].End == segments[j].Begin)
                        {
                            // j is removed before i because j > i, so index i stays valid; i--
                            // makes the next pass recheck the segment that slid into position i.
                            segments.RemoveAt(j);
                            segments.RemoveAt(i);
                            i--;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Greedily chains directed segments head to tail. The first available segment seeds a
        /// chain, then the list is scanned for a segment starting at the chain's last point, which
        /// is appended, or ending at its first point, whose begin is prepended. The scan restarts
        /// from the head after every match. A segment that matches both ends closes the loop
        /// without adding a point, since its end is already the chain's first point.
        /// </summary>
        private void ConstructIsolines(IEnumerable<Segment> segments, double weight, out IList<Isoline> closed, out IList<Isoline> unclosed)
        {
            LinkedList<Segment> available = new LinkedList<Segment>(segments);
            LinkedList<Point> points = new LinkedList<Point>();
            closed = new List<Isoline>();
            unclosed = new List<Isoline>();
            while (available.Count != 0)
            {
                bool finish = false;
                LinkedListNode<Segment> node = available.First;
                while (node != null)
                {
                    // Happens once per outer pass; seeding consumes the first node, so a lone
                    // remaining segment gives an open chain of two points.
                    if (points.Count == 0)
                    {
                        points.AddFirst(node.Value.Begin);
                        points.AddLast(node.Value.End);
                        available.RemoveFirst();
                        node = available.First;
                    }
                    else
                    {
                        Boolean atEnd = node.Value.Begin == points.Last.Value;
                        Boolean atBegin = node.Value.End == points.First.Value;
                        if (atBegin && atEnd)
                        {
                            finish = true;
                            available.Remove(node);
                            break;
                        }
                        else if (atEnd)
                        {
                            points.AddLast(node.Value.End);
                            available.Remove(node);
                            node = available.First;
                        }
                        else if (atBegin)
                        {
                            points.AddFirst(node.Value.Begin);
                            available.Remove(node);
                            node = available.First;
                        }
                        else
                        {
                            node = node.Next;
                        }
                    }
                }
                // A chain that stops because no segment matches, or because the list ran empty,
                // becomes an open isoline.
                if (finish)
                    closed.Add(new Isoline(weight, points, true));
                else
                    unclosed.Add(new Isoline(weight, points, false));
                // The same point list is reused for the next chain.
                points.Clear();
            }
        }

        /// <summary>
        /// True when at least one counterclockwise isoline is contained in no clockwise isoline; an
        /// empty list gives false.
        /// </summary>
        private bool HasWrongDirectionIsoline(IList<Isoline> isolines)
        {
            bool result = false;
            for (int i = 0; i < isolines.Count; i++)
            {
                if (!isolines[i].IsClockwiseDirected)
                {
                    result = true;
                    for (int j = 0; j < isolines.Count; j++)
                    {
                        if (j != i)
                        {
                            if (isolines[j].IsClockwiseDirected)
                            {
                                if (isolines[j].Contains(isolines[i]))
                                {
                                    result = false;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (result)
                    break;
            }
            return result;
        }

        /// <summary>
        /// Closes open isolines by walking the convex envelope. The end of the first open isoline
        /// is located on an envelope edge, then the walk goes vertex by vertex, looking on each
        /// stretch for the nearest start of any open isoline. If that start is the isoline's own,
        /// the isoline is closed. If it belongs to another, the two are concatenated and the search
        /// restarts. If none is found, the envelope vertex is appended and the walk goes on.
        /// </summary>
        private IEnumerable<Isoline> CloseIsolines(IList<Isoline> list, IList<Point> envelope)
        {
            List<Isoline> closed = new List<Isoline>();
            List<Point> points = new List<Point>();
            while (list.Count != 0)
            {
                Isoline current = list[0];
                int candidate = -1;
                // j trails i and starts at the last vertex, so the first edge checked is the
                // wrap-around edge from the last vertex to the first.
                for (int i = 0, j = envelope.Count - 1; i < envelope.Count; j = i, i++)
                {
                    Segment segment = new Segment(envelope[j], envelope[i]);
                    // An end coinciding with envelope[i] is skipped on this edge and found on the
                    // next edge beginning at that vertex, so candidate never names the end point
                    // itself.
                    if (segment.End != current.End && segment.Contains(current.End, 1E-10))
                    {
                        candidate = i;
                        break;
                    }
                }
                // An open isoline whose end lies on no envelope edge is discarded.
                if (candidate == -1)
                {
                    list.RemoveAt(0);
                    continue;
                }

                // Steps run to Count inclusive, so the walk can pass every envelope vertex and
                // return to the candidate; with a four-vertex envelope that is five steps, ending
                // on the candidate again.
                for (int i = 0; i <= envelope.Count; i++) // COUNT + 1
                {
                    Segment segment = new Segment(current.End, envelope[(candidate + i) % envelope.Count]);
                    int index = -1;
                    double shortest = double.MaxValue;
                    for (int j = 0; j < list.Count; j++)
                    {
                        // Among open isolines whose start lies on the stretch from the current end
                        // to the next envelope vertex, the one nearest the current end wins.
                        if (!segment.Contains(list[j].Begin, 1E-10))
                            continue;
                        Segment path = new Segment(segment.Begin, list[j].Begin);
                        double distance = (path.End - path.Begin).Length;
                        if (distance < shortest)
                        {
                            shortest = distance;
                            index = j;
                        }
                    }
                    if (index == -1)
                    {
                        // Reaching a vertex the isoline already holds means the walk went round
                        // without meeting its start, so the isoline is dropped.
                        if (current.HasPoint(segment.End))
                        {
                            list.RemoveAt(0);
                            break;
                        }
                        // The vertex is appended, and the next stretch is measured from
                        // current.End of the rebuilt isoline.
                        points.AddRange(current.Points);
                        points.Add(segment.End);
                        current = new Isoline(current.Weight, points, false);
                        list[0] = current;
                        points.Clear();
                        continue;
                    }
                    // Index 0 is the isoline being walked, so the nearest start is its own and the
                    // envelope path closes it.
                    if (index == 0)
                    {
                        current = new Isoline(current.Weight, current.Points, true);
                        closed.Add(current);
                        list.RemoveAt(0);
                        break;
                    }
                    // The other isoline's points follow the current ones and that isoline is
                    // removed; breaking out makes the outer loop search the envelope again from
                    // the merged isoline's end.
                    points.AddRange(current.Points);
                    points.AddRange(list[index].Points);
                    current = new Isoline(current.Weight, points, false);
                    list[0] = current;
                    points.Clear();
                    list.RemoveAt(index);
                    break;
                }
            }
            return closed;
        }

        /// <summary>
        /// Builds the nesting bottom up. Each pass takes the first remaining isoline that contains
        /// no other remaining isoline, so enclosed isolines are handled before those around them. A
        /// clockwise one becomes a spot that adopts every built hole it contains, and any other
        /// becomes a hole that adopts every built spot it contains. Adopted items leave the working
        /// lists, so only spots not inside a hole reach the tree, and holes left over are not
        /// passed to it.
        /// </summary>
        private SpotHoleTree CreateSpotHoleTree(IList<Isoline> isolines, double weight)
        {
            List<Isoline> list = new List<Isoline>(isolines);
            List<Spot> spots = new List<Spot>();
            List<Hole> holes = new List<Hole>();
            while (list.Count != 0)
            {
                int index = 0;
                for (; index < list.Count; index++)
                {
                    bool top = true;
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (index != i)
                        {
                            if (list[index].Contains(list[i]))
                            {
                                top = false;
                                break;
                            }
                        }
                    }
                    if (top)
                    {
                        Isoline isoline = list[index];
                        list.RemoveAt(index);
                        if (isoline.IsClockwiseDirected)
                        {
                            List<Hole> subs = new List<Hole>();
                            for (int i = 0; i < holes.Count; i++)
                            {
                                if (isoline.Contains(holes[i].Isoline))
                                {
                                    subs.Add(holes[i]);
                                    // i-- offsets the removal so the element that slides into
                                    // position i is not skipped.
                                    holes.RemoveAt(i--);
                                }
                            }
                            Spot spot = new Spot(isoline, subs);
                            spots.Add(spot);
                            break;
                        }
                        List<Spot> subs1 = new List<Spot>();
                        for (int i = 0; i < spots.Count; i++)
                        {
                            if (isoline.Contains(spots[i].Isoline))
                            {
                                subs1.Add(spots[i]);
                                spots.RemoveAt(i--);
                            }
                        }
                        Hole hole = new Hole(isoline, subs1);
                        holes.Add(hole);
                        break;
                    }
                }
            }
            return new SpotHoleTree(weight, spots);
        }
    }
}
