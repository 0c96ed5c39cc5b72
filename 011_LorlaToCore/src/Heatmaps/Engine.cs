/*
 * Turns a triangulated surface with a weight per vertex into a heatmap layer at one level. Each
 * triangle contributes a directed piece of the level line found by linear interpolation along its
 * edges. Duplicate pieces and opposite pairs are then dropped, the pieces are chained into
 * polylines, and open polylines are closed along the triangulation's convex envelope. Finally, the
 * closed isolines are sorted by containment and direction into spots and holes. Each step consumes
 * the list built by the previous one, so the order is fixed.
 */
using System;
using BaseFramework.Core.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace LorlaTo.Core.Heatmaps
{
    /// <summary>
    /// Builds heatmap layers from surfaces.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Obtains heatmap layer for specified surface with specified weight. This method throws when surface is null or weight is not a finite number.
        /// </summary>
        /// <param name="surface">The surface to obtain isolines from.</param>
        /// <param name="weight">The weight which defines level of yields of surface.</param>
        /// <returns>A heatmap layer built from the isolines which represent yields on surface by weight.</returns>
        public static HeatmapLayer GetHeatmapLayer(Surface surface, double weight)
        {
            if (surface == null)
            {
                throw new ParameterException(nameof(surface), surface);
            }

            // NaN would make every comparison against the level false, so non-finite levels are
            // rejected before any triangle is examined.
            if (double.IsNaN(weight) ||
                double.IsInfinity(weight))
            {
                throw new ParameterException(nameof(weight), weight);
            }

            List<Segment> segments = new List<Segment>();

            // The weights dictionary must hold every triangle vertex; a missing vertex throws
            // KeyNotFoundException from the indexer.
            foreach (Triangle triangle in surface.Triangulation.Triangles)
            {
                SearchForIsolineSegments(triangle.First, triangle.Second, triangle.Third, weight, surface.Weights, segments);
            }

            RemoveWrongIsolineSegments(segments);

            // `closed` receives loops whose ends met during chaining; `nonClosed` receives chains
            // that ran out of matching segments.
            ConstructIsolines(segments, weight, out var closed, out var nonClosed);

            // Iterates backwards so RemoveAt does not shift unvisited items. Closed isolines whose
            // SignSquare is exactly zero are dropped.
            for (int i = closed.Count - 1; 0 <= i; i--)
            {
                if (closed[i].SignSquare == 0)
                {
                    closed.RemoveAt(i);
                }
            }

            // Copied so CloseIsolines gets an indexable list.
            var envelopes = new List<Point>(surface.Triangulation.ConvexEnvelopePoints);

            // With no open polylines and some counter-clockwise isoline not inside a clockwise
            // one, the whole envelope is added as a closed isoline around them. Otherwise open
            // pieces are closed along the envelope; with none, CloseIsolines adds nothing.
            if (nonClosed.Count == 0 && HasWrongDirectionIsoline(closed) == true)
            {
                closed.Add(new Isoline(weight, envelopes, true));
            }
            else
            {
                var list = CloseIsolines(nonClosed, envelopes);

                foreach (Isoline element in list)
                {
                    closed.Add(element);
                }
            }

            return CreateHeatmapLayer(closed, weight);
        }

        private static void SearchForIsolineSegments(Point first, Point second, Point third,
            double weight, IReadOnlyDictionary<Point, double> weights, IList<Segment> segments)
        {
            // Each triangle adds at most one directed segment, except when all three vertices sit
            // exactly at the level, where its three edges are added as a loop. Nothing is added
            // for a triangle wholly above or below the level, or for a single vertex at the level
            // with the other two on the same side. Endpoint order differs by case, and later steps
            // rely on that direction.
            Point p, n;

            var F = weights[first];
            var S = weights[second];
            var T = weights[third];

            if (F < weight)
            {
                if (S < weight)
                {
                    if (T == weight)
                    {
                        return;
                    }
                    else if (weight < T)
                    {
                        // Example: F=1, S=2, T=5, level 3 puts p halfway along first→third,
                        // (3-1)/(5-1), and n a third of the way along second→third, (3-2)/(5-2).
                        p = Interpolate(first, third, weight, weights);
                        n = Interpolate(second, third, weight, weights);

                        // If both crossings coincide, no segment is added.
                        if (p != n)
                        {
                            segments.Add(new Segment(p, n));
                            
                            return;
                        }
                    }
                }
                else if (weight < S)
                {
                    if (T < weight)
                    {
                        p = Interpolate(third, second, weight, weights);
                        n = Interpolate(first, second, weight, weights);

                        if (p != n)
                        {
                            segments.Add(new Segment(p, n));

                            return;
                        }
                    }
                    else if (weight < T)
                    {
                        p = Interpolate(first, third, weight, weights);
                        n = Interpolate(first, second, weight, weights);

                        if (p != n)
                        {
                            segments.Add(new Segment(p, n));

                            return;
                        }
                    }
                    else
                    {
                        // Third sits on the level, so the segment runs from that vertex to the
                        // crossing on first→second.
                        n = Interpolate(first, second, weight, weights);

                        segments.Add(new Segment(third, n));

                        return;
                    }
                }
                else // if (S == weight)
                {
                    if (T < weight)
                    {
                        return;
                    }
                    else if (weight < T)
                    {
                        p = Interpolate(first, third, weight, weights);

                        segments.Add(new Segment(p, second));

                        return;
                    }
                    else
                    {
                        // Two vertices on the level with the third below: the shared edge itself
                        // is the segment.
                        segments.Add(new Segment(third, second));

                        return;
                    }
                }
            }
            else if (weight < F)
            {
                if (S < weight)
                {
                    if (T < weight)
                    {
                        p = Interpolate(second, first, weight, weights);
                        n = Interpolate(third, first, weight, weights);

                        if (p != n)
                        {
                            segments.Add(new Segment(p, n));

                            return;
                        }
                    }
                    else if (weight < T)
                    {
                        p = Interpolate(second, first, weight, weights);
                        n = Interpolate(second, third, weight, weights);

                        if (p != n)
                        {
                            segments.Add(new Segment(p, n));
                            return;
                        }
                    }
                    else 
                    {
                        p = Interpolate(second, first, weight, weights);

                        segments.Add(new Segment(p, third));

                        return;
                    }
                }
                else if (weight < S)
                {
                    if (T < weight)
                    {
                        p = Interpolate(third, second, weight, weights);
                        n = Interpolate(third, first, weight, weights);

                        if (p != n)
                        {
                            segments.Add(new Segment(p, n));
                            
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else // if (S == weight)
                {
                    if (T < weight)
                    {
                        n = Interpolate(third, first, weight, weights);

                        segments.Add(new Segment(second, n));

                        return;
                    }
                    else if (weight < T)
                    {
                        return;
                    }
                    else
                    {
                        segments.Add(new Segment(second, third));
                        
                        return;
                    }
                }
            }
            else // if (F == weight)
            {
                if (S < weight)
                {
                    if (T < weight)
                    {
                        return;
                    }
                    else if (weight < T)
                    {
                        n = Interpolate(second, third, weight, weights);

                        segments.Add(new Segment(first, n));
                        
                        return;
                    }
                    else 
                    {
                        segments.Add(new Segment(first, third));
                        
                        return;
                    }
                }
                else if (weight < S)
                {
                    if (T < weight)
                    {
                        p = Interpolate(third, second, weight, weights);

                        segments.Add(new Segment(p, first));
                        
                        return;
                    }
                    else if (weight < T)
                    {
                        return;
                    }
                    else
                    {
                        segments.Add(new Segment(third, first));
                        
                        return;
                    }
                }
                else // if (S == weight)
                {
                    if (T < weight)
                    {
                        segments.Add(new Segment(second, first));

                        return;
                    }
                    else if (weight < T)
                    {
                        segments.Add(new Segment(first, second));

                        return;
                    }
                    else
                    {
                        // All three vertices are on the level, so the whole triangle boundary is
                        // emitted.
                        segments.Add(new Segment(first, second));
                        segments.Add(new Segment(second, third));
                        segments.Add(new Segment(third, first));

                        return;
                    }
                }
            }
        }

        private static Point Interpolate(Point begin, Point end, double weight, IReadOnlyDictionary<Point, double> weights)
        {
            // Linear interpolation along begin→end. With weights 2 and 6 and level 3, the fraction
            // is (3-2)/(6-2) = 0.25, a quarter of the way from begin. Callers only pass edges
            // whose end weights lie strictly on opposite sides of the level, so w2 - w1 is never
            // zero.
            double w1 = weights[begin];
            double w2 = weights[end];

            return begin + ((end - begin) * (weight - w1)) / (w2 - w1);
        }

        private static void RemoveWrongIsolineSegments(IList<Segment> segments)
        {
            // An exact duplicate loses its later copy. A segment and its reverse are both removed,
            // and i steps back so the item sliding into slot i is checked. Any removal ends the
            // inner scan, so for a given i at most one match is handled per visit.
            for (int i = 0; i < segments.Count - 1; i++)
            {
                for (int j = i + 1; j < segments.Count; j++)
                {
                    if (segments[i] == segments[j])
                    {
                        segments.RemoveAt(j);
                        break;
                    }

                    if (segments[i].Begin == segments[j].End &&
                        segments[i].End == segments[j].Begin)
                    {
                        segments.RemoveAt(j);
                        segments.RemoveAt(i);
                        --i;
                        break;
                    }
                }
            }
        }

        private static void ConstructIsolines(IEnumerable<Segment> segments, double weight, 
            out IList<Isoline> closed, out IList<Isoline> unclosed)
        {
            // Greedy chaining: the first remaining segment seeds a polyline, then the list is
            // rescanned from the start after every attachment. For A→B, C→A, B→C: the seed gives
            // A,B; C→A ends at the first point, so C is prepended giving C,A,B; B→C matches both
            // ends and closes the loop.
            var list = new LinkedList<Segment>(segments);
            var points = new LinkedList<Point>();

            closed = new List<Isoline>();
            unclosed = new List<Isoline>();

            while (list.Count != 0)
            {
                bool isClosed = false;

                var iterator = list.First;

                while (iterator != null)
                {
                    if (points.Count == 0)
                    {
                        points.AddFirst(iterator.Value.Begin);
                        points.AddLast(iterator.Value.End);

                        list.RemoveFirst();

                        iterator = list.First;
                    }
                    else
                    {
                        bool first = iterator.Value.Begin == points.Last.Value;
                        bool last = iterator.Value.End == points.First.Value;

                        // A segment matching both ends closes the loop; its points are already
                        // present, so only the segment is removed.
                        if (first && last)
                        {
                            isClosed = true;
                            list.Remove(iterator);

                            break;
                        }
                        else if (first)
                        {
                            points.AddLast(iterator.Value.End);
                            list.Remove(iterator);

                            iterator = list.First;
                        }
                        else if (last)
                        {
                            points.AddFirst(iterator.Value.Begin);
                            list.Remove(iterator);

                            iterator = list.First;
                        }
                        else
                        {
                            // A full scan with no match leaves iterator null and ends the chain as
                            // open; a seed with no partner stays a two-point open isoline.
                            iterator = iterator.Next;
                        }
                    }
                }

                if (isClosed == true)
                {
                    closed.Add(new Isoline(weight, points, true));
                }
                else
                {
                    unclosed.Add(new Isoline(weight, points, false));
                }

                // The same buffer is reused for the next polyline.
                points.Clear();
            }
        }

        private static bool HasWrongDirectionIsoline(IList<Isoline> isolines)
        {
            // True when some isoline that is not clockwise-directed has no other, clockwise
            // isoline containing it. The scan stops at the first such isoline, and an empty list
            // yields false.
            var hasWrongDirection = false;

            for (int i = 0; i < isolines.Count; i++)
            {
                if (isolines[i].IsClockwiseDirected == false)
                {
                    hasWrongDirection = true;

                    for (int j = 0; j < isolines.Count; j++)
                    {
                        if (j != i && isolines[j].IsClockwiseDirected == true && isolines[j].Contains(isolines[i]) == true)
                        {
                            hasWrongDirection = false;
                            break;
                        }
                    }
                }

                if (hasWrongDirection == true) break;
            }

            return hasWrongDirection;
        }

        private static IEnumerable<Isoline> CloseIsolines(IList<Isoline> list, IList<Point> envelopes)
        {
            // Closes each open isoline by walking the envelope from its end until it reaches the
            // start of itself or of another open isoline. The loop runs until the caller's list is
            // empty.
            var result = new List<Isoline>();
            var points = new List<Point>();

            while (list.Count != 0)
            {
                Isoline current = list[0];
                Segment segment;

                int right = -1;

                // Scans envelope edges envelopes[j]→envelopes[i], with j starting at the last
                // index so the wrap-around edge is included. `right` becomes the index of the end
                // vertex of the edge carrying the open end. An end lying exactly on that end
                // vertex is matched by the following edge instead.
                for (int i = 0, j = envelopes.Count - 1; i < envelopes.Count; j = i++)
                {
                    segment = new Segment(envelopes[j], envelopes[i]);

                    if (segment.End != current.End && segment.Contains(current.End, 1e-10) == true)
                    {
                        right = i;
                        break;
                    }
                }

                // An open end not on the envelope cannot be closed along it, so the isoline is
                // dropped.
                if (right == -1)
                {
                    list.RemoveAt(0);

                    continue;
                }

                // Each leg runs from the current open end to the next envelope vertex, for up to
                // one full turn plus one step. On each leg, the open isoline whose Begin lies on
                // it nearest to the leg's start is chosen.
                for (int i = 0; i <= envelopes.Count; i++)
                {
                    segment = new Segment(current.End, envelopes[(right + i) % envelopes.Count]);

                    int index = -1;
                    double min = double.MaxValue;

                    for (int j = 0; j < list.Count; j++)
                    {
                        if (segment.Contains(list[j].Begin, 1e-10) == true)
                        {
                            var value = new Segment(segment.Begin, list[j].Begin);
                            var square = (value.End - value.Begin).Length;

                            if (square < min)
                            {
                                min = square;
                                index = j;
                            }
                        }
                    }

                    if (index == -1)
                    {
                        // No start lies on this leg, so the envelope vertex is appended and the
                        // walk continues. Reaching a vertex the isoline already has means a full
                        // turn found nothing, so it is dropped.
                        if (current.HasPoint(segment.End) == true)
                        {
                            list.RemoveAt(0);
                            break;
                        }

                        points.AddRange(current.Points);
                        points.Add(segment.End);

                        current = new Isoline(current.Weight, points, false);
                        list[0] = current;

                        points.Clear();
                    }
                    else if (index == 0)
                    {
                        // The nearest start is this isoline's own Begin, so it is closed and moved
                        // to the result.
                        current = new Isoline(current.Weight, current.Points, true);
                        result.Add(current);

                        list.RemoveAt(0);
                        break;
                    }
                    else
                    {
                        // Another isoline starts first, so its points are appended and it is
                        // removed. Since index is above 0, list[0] stays the merged isoline, which
                        // the outer loop continues from.
                        points.AddRange(current.Points);
                        points.AddRange(list[index].Points);

                        current = new Isoline(current.Weight, points, false);
                        list[0] = current;

                        points.Clear();
                        list.RemoveAt(index);

                        break;
                    }
                }
            }

            return result;
        }

        private static HeatmapLayer CreateHeatmapLayer(IList<Isoline> isolines, double weight)
        {
            // Builds nesting from the inside out: each pass removes one isoline that contains no
            // other remaining one. Example: a clockwise ring holding a counter-clockwise ring
            // holding a clockwise ring becomes, in turn, a spot, a hole owning that spot, and a
            // spot owning that hole.
            var list = new List<Isoline>(isolines);
            var spots = new List<Spot>();
            var holes = new List<Hole>();

            while (list.Count != 0)
            {
                List<Spot> upper;
                List<Hole> nested;

                for (int i = 0; i < list.Count; i++)
                {
                    var isInnermost = true;
                    for (int j = 0; j < list.Count; j++)
                    {
                        if (i != j && list[i].Contains(list[j]) == true)
                        {
                            isInnermost = false;
                            break;
                        }
                    }

                    if (isInnermost == false) continue;

                    var isoline = list[i];
                    list.RemoveAt(i);

                    // A clockwise isoline becomes a Spot that takes every already built hole it
                    // contains.
                    if (isoline.IsClockwiseDirected == true)
                    {
                        nested = new List<Hole>();

                        for (int j = 0; j < holes.Count; j++)
                        {
                            if (isoline.Contains(holes[j].Isoline) == true)
                            {
                                nested.Add(holes[j]);
                                // j-- keeps the index on the item that slides into the removed
                                // slot.
                                holes.RemoveAt(j--);
                            }
                        }

                        var spot = new Spot(isoline, nested);
                        spots.Add(spot);

                        break;
                    }

                    // Any other isoline becomes a Hole that takes every already built spot it
                    // contains.
                    upper = new List<Spot>();

                    for (int j = 0; j < spots.Count; j++)
                    {
                        if (isoline.Contains(spots[j].Isoline) == true)
                        {
                            upper.Add(spots[j]);
                            spots.RemoveAt(j--);
                        }
                    }

                    var hole = new Hole(isoline, upper);
                    holes.Add(hole);

                    break;
                }
            }

            // Only spots still at top level go to the layer; holes reach it only through the spots
            // that own them.
            return new HeatmapLayer(weight, spots);
        }
    }
}
