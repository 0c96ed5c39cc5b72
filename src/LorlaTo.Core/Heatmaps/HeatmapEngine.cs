/*
 * Turns a set of measured points, each carrying a WgPack of per-Mac readings, into a triangulated
 * surface that can be sampled anywhere inside a bounding rectangle. TryRecalculate wraps the
 * points in four corner points, triangulates them all, and fills the corners by extrapolating from
 * nearby measured triangles. In that step, TryGetWeightForPoint interpolates along a line through
 * a triangle, ClampToTriangleRange bounds the result by the triangle's own values, and
 * GetAverageWeighted blends the candidates. The resulting RectangularSurface holds measured plus
 * corner weights, so TryGetWeightForPosition can later interpolate in any triangle, corner
 * triangles included. Pack arithmetic walks the Mac list in order and uses IndexedBoxes by
 * position when their lengths match.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LorlaTo.Base.Entities;
using LorlaTo.Core.Heatmaps.Models;
using LorlaTo.Core.Heatmaps.Shapes;

namespace LorlaTo.Core.Heatmaps
{
    public static class HeatmapEngine
    {
        /// <summary>
        /// With fewer measured points than this, TryRecalculate returns false without
        /// triangulating; three is the least number of points that can form a triangle.
        /// </summary>
        public const int MIN_POINT_COUNT = 3;
        /// <summary>
        /// Returns false with surface null when there are fewer than MIN_POINT_COUNT keys, or when
        /// any corner cannot be given a weight. A single failed corner ends the loop, so no partial
        /// surface is built. Null arguments and a radius of zero or less throw instead.
        /// </summary>
        public static bool TryRecalculate(ReadOnlyCollection<Mac> bssids, ReadOnlyDictionary<Point, WgPack> weights, double radius, out RectangularSurface surface)
        {
            if (bssids == null)
            {
                throw new BaseFramework.Exceptions.ParameterException(nameof(bssids), bssids);
            }
            if (weights == null)
            {
                throw new BaseFramework.Exceptions.ParameterException(nameof(weights), weights);
            }
            if (radius <= 0)
            {
                throw new BaseFramework.Exceptions.ParameterException(nameof(radius), radius);
            }

            surface = null;
            bool result = false;
            if (weights.Keys.Count >= MIN_POINT_COUNT)
            {
                //Expanding points set with map-corner points for primary Delaunay triangulation
                List<Point> corners;
                // radius pads the bounding box on every side, so each measured point lies inside
                // the rectangle. corners receives the four added points, which
                // TryCalculateWeightForPoint must keep apart from the measured ones.
                ITriangulation primaryTriangulation = new DelaunayTriangulation(WrapPointsByRectangle(weights.Keys, radius, out corners), null);

                Dictionary<Point, WgPack> cornerWeights = new Dictionary<Point, WgPack>(corners.Count);
                // result starts true so the loop only has to clear it; with four corners the loop
                // runs at most four times.
                result = true;
                foreach (Point corner in corners)
                {
                    WgPack weight;
                    if (TryCalculateWeightForPoint(bssids, weights, primaryTriangulation, corner, corners, out weight))
                    {
                        cornerWeights.Add(corner, weight);
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }
                if (result)
                {
                    // The surface merges the measured and corner weights so that later lookups for
                    // triangles with a corner vertex find a weight for every vertex.
                    surface = new RectangularSurface(bssids, weights, cornerWeights, primaryTriangulation);
                }
            }
            return result;
        }
        /// <summary>
        /// Estimates a weight at point, a vertex with no entry in weights, from nearby triangles
        /// built only of measured points. It first gathers the triangles that have point as a
        /// vertex. It then keeps every corner-free triangle that shares at least one vertex with
        /// them. Each kept triangle gives an extrapolated, clamped pack, and these are blended with
        /// weights that fall off with distance. Returns false with rs null when no triangle
        /// qualifies or none yields a value.
        /// </summary>
        private static bool TryCalculateWeightForPoint(ReadOnlyCollection<Mac> bssids, ReadOnlyDictionary<Point, WgPack> weights, ITriangulation triangulation, Point point, IEnumerable<Point> corners, out WgPack rs)
        {
            List<Triangle> boundaryTriangles = new List<Triangle>();
            List<Triangle> overlappingTriangles = new List<Triangle>();
            foreach (Triangle triangle in triangulation.Triangles)
            {
                if (triangle.HasPoint(point))
                {
                    overlappingTriangles.Add(triangle);
                }
            }
            foreach (Triangle triangle in triangulation.Triangles)
            {
                // Triangles with any corner vertex are skipped because weights has no entry for
                // corners yet. The vertex lookups in TryGetWeightForPoint and ClampToTriangleRange
                // would throw KeyNotFoundException for them.
                bool filter = true;
                foreach (Point corner in corners)
                {
                    if (triangle.HasPoint(corner))
                    {
                        filter = false;
                        break;
                    }
                }
                if (filter)
                {
                    foreach (Triangle overlappingTriangle in overlappingTriangles)
                    {
                        // A triangle is kept if it shares any vertex with any triangle around
                        // point; the break stops it being added twice when it touches several of
                        // them.
                        if (triangle.HasPoint(overlappingTriangle.First) || triangle.HasPoint(overlappingTriangle.Second) || triangle.HasPoint(overlappingTriangle.Third))
                        {
                            boundaryTriangles.Add(triangle);
                            break;
                        }
                    }
                }
            }
            if (boundaryTriangles.Count != 0)
            {
                List<ValueTuple<WgPack, double>> weightedPacks = new List<ValueTuple<WgPack, double>>(boundaryTriangles.Count);
                foreach (Triangle boundaryTriangle in boundaryTriangles)
                {
                    WgPack weight;
                    if (TryGetWeightForPoint(bssids, weights, boundaryTriangle, point, out weight))
                    {
                        // The factor is the reciprocal of the distance between the mean of the
                        // triangle's Radius vectors and point's Radius, so closer triangles count
                        // more. For example, a triangle centred 2 units away weighs 0.5 and one 4
                        // units away weighs 0.25.
                        double weightFactor = 1 / (((boundaryTriangle.First.Radius + boundaryTriangle.Second.Radius + boundaryTriangle.Third.Radius) / 3) - point.Radius).Length;
                        // Extrapolating beyond a triangle can overshoot, so each value is first
                        // clamped to the range spanned by that triangle's three vertices.
                        weightedPacks.Add((ClampToTriangleRange(bssids, weights, boundaryTriangle, weight), weightFactor));
                    }
                }
                rs = (weightedPacks.Count != 0) ? GetAverageWeighted(bssids, weightedPacks) : null;
            }
            else
            {
                rs = null;
            }
            return rs != null;
        }
        /// <summary>
        /// Interpolates a weight at point from a triangle's three vertex packs, and returns the
        /// stored pack directly when point is a vertex. Otherwise it picks an origin vertex and
        /// finds where the line from origin through point meets the line of the opposite edge. It
        /// interpolates along that edge to get a pack there, then interpolates or extrapolates
        /// along origin-to-extension to reach point. Returns false with weight null only when those
        /// two lines are parallel. All three vertices need entries in weights.
        /// </summary>
        private static bool TryGetWeightForPoint(ReadOnlyCollection<Mac> bssids, ReadOnlyDictionary<Point, WgPack> weights, Triangle triangle, Point point, out WgPack weight)
        {
            if (triangle.HasPoint(point))
            {
                weight = weights[point];
                return true;
            }

            // Each sign tells which side of an edge's line point lies on, from the % product of
            // the edge with the vector from the edge's start vertex to point.
            int firstEdgeSign = Math.Sign((triangle.Second - triangle.First) % (point - triangle.First));
            int secondEdgeSign = Math.Sign((triangle.Third - triangle.Second) % (point - triangle.Second));
            int thirdEdgeSign = Math.Sign((triangle.First - triangle.Third) % (point - triangle.Third));
            Point origin, target1, target2;
            // A vertex is chosen when point has the same sign on both edges meeting there, or lies
            // on the line of the edge starting there. In that case the line from the vertex
            // through point crosses the opposite edge between its ends, so the first interpolation
            // stays inside that edge.
            if (firstEdgeSign == 0 || firstEdgeSign == thirdEdgeSign)
            {
                origin = triangle.First;
                target1 = triangle.Second;
                target2 = triangle.Third;
            }
            else if (secondEdgeSign == 0 || secondEdgeSign == firstEdgeSign)
            {
                origin = triangle.Second;
                target1 = triangle.Third;
                target2 = triangle.First;
            }
            else if (thirdEdgeSign == 0 || thirdEdgeSign == secondEdgeSign)
            {
                origin = triangle.Third;
                target1 = triangle.First;
                target2 = triangle.Second;
            }
            else
            {
                origin = triangle.First;
                target1 = triangle.Second;
                target2 = triangle.Third;
            }
            bool result;
            Vector originToPoint = point - origin;
            Vector oppositeEdge = target2 - target1;

            // A zero denominator means the line from origin through point runs parallel to the
            // opposite edge, so the two lines have no meeting point.
            double denominator = originToPoint % oppositeEdge;
            if (denominator == 0)
            {
                weight = null;
                result = false;
            }
            else
            {
                // h and v are the coordinates of the point where the two lines meet, solved from
                // their line equations using the % products of the Radius vectors as constant
                // terms.
                double h = ((oppositeEdge.X * (point.Radius % origin.Radius)) - (originToPoint.X * (target2.Radius % target1.Radius))) / denominator;
                double v = ((oppositeEdge.Y * (point.Radius % origin.Radius)) - (originToPoint.Y * (target2.Radius % target1.Radius))) / denominator;
                Point extension = new Point(h, v);

                // GetFactor places the extension along target1-target2 as a fraction, so
                // extensionWeight blends those two vertex packs. The second call measures point
                // along origin-to-extension, which gives a factor above 1 when point lies beyond
                // the extension. For example, origin 0, extension 2 and point 3 on one axis give
                // 1.5, so a reading of 10 at origin and 20 at the extension becomes -0.5 × 10 +
                // 1.5 × 20 = 25.
                WgPack extensionWeight = Approximate(bssids, weights[target1], weights[target2], GetFactor(target1, target2, extension));
                weight = Approximate(bssids, weights[origin], extensionWeight, GetFactor(origin, extension, point));
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Builds a new indexed pack in Mac order. Each of the eleven readings of extrapolated is
        /// clamped to the smallest and largest value of the same reading at the triangle's three
        /// vertices.
        /// </summary>
        private static WgPack ClampToTriangleRange(ReadOnlyCollection<Mac> bssids, ReadOnlyDictionary<Point, WgPack> weights, Triangle triangle, WgPack extrapolated)
        {
            WgPack origin = weights[triangle.First];
            WgPack target1 = weights[triangle.Second];
            WgPack target2 = weights[triangle.Third];

            WgPack rs = new WgPack(bssids.Count);
            rs.InitializeIndexed(bssids.Count);

            WgBox[] originBoxes = origin.IndexedBoxes;
            WgBox[] target1Boxes = target1.IndexedBoxes;
            WgBox[] target2Boxes = target2.IndexedBoxes;
            WgBox[] extrapolatedBoxes = extrapolated.IndexedBoxes;
            // Boxes are read by position only when all four packs carry IndexedBoxes of exactly
            // bssids.Count; otherwise every box is looked up by its Mac.
            bool indexed = (originBoxes != null) && (target1Boxes != null) && (target2Boxes != null) && (extrapolatedBoxes != null)
                && (originBoxes.Length == bssids.Count) && (target1Boxes.Length == bssids.Count) && (target2Boxes.Length == bssids.Count) && (extrapolatedBoxes.Length == bssids.Count);
            int i = 0;
            foreach (Mac bssid in bssids)
            {
                WgBox originBox = indexed ? originBoxes[i] : origin[(bssid)];
                WgBox target1Box = indexed ? target1Boxes[i] : target1[(bssid)];
                WgBox target2Box = indexed ? target2Boxes[i] : target2[(bssid)];
                WgBox extrapolatedBox = indexed ? extrapolatedBoxes[i] : extrapolated[(bssid)];
                rs.SetIndexed(i, bssid, new WgBox
                {
                    Rssi = ClampToRange(extrapolatedBox.Rssi, originBox.Rssi, target1Box.Rssi, target2Box.Rssi),
                    Interference = ClampToRange(extrapolatedBox.Interference, originBox.Interference, target1Box.Interference, target2Box.Interference),
                    Noise = ClampToRange(extrapolatedBox.Noise, originBox.Noise, target1Box.Noise, target2Box.Noise),
                    Transmit = ClampToRange(extrapolatedBox.Transmit, originBox.Transmit, target1Box.Transmit, target2Box.Transmit),
                    Download = ClampToRange(extrapolatedBox.Download, originBox.Download, target1Box.Download, target2Box.Download),
                    Upload = ClampToRange(extrapolatedBox.Upload, originBox.Upload, target1Box.Upload, target2Box.Upload),
                    IperfTcpDownload = ClampToRange(extrapolatedBox.IperfTcpDownload, originBox.IperfTcpDownload, target1Box.IperfTcpDownload, target2Box.IperfTcpDownload),
                    IperfTcpUpload = ClampToRange(extrapolatedBox.IperfTcpUpload, originBox.IperfTcpUpload, target1Box.IperfTcpUpload, target2Box.IperfTcpUpload),
                    IperfUdpDownload = ClampToRange(extrapolatedBox.IperfUdpDownload, originBox.IperfUdpDownload, target1Box.IperfUdpDownload, target2Box.IperfUdpDownload),
                    IperfUdpUpload = ClampToRange(extrapolatedBox.IperfUdpUpload, originBox.IperfUdpUpload, target1Box.IperfUdpUpload, target2Box.IperfUdpUpload),
                    IperfUdpJitter = ClampToRange(extrapolatedBox.IperfUdpJitter, originBox.IperfUdpJitter, target1Box.IperfUdpJitter, target2Box.IperfUdpJitter),
                });
                i++;
            }
            return rs;
        }
        /// <summary>
        /// Example: value 25 with vertex values 10, 20 and 15 gives min 10 and max 20, so 20 is
        /// returned. A value already between them passes through unchanged.
        /// </summary>
        private static double ClampToRange(double value, double first, double second, double third)
        {
            double min = Math.Min(first, Math.Min(second, third));
            double max = Math.Max(first, Math.Max(second, third));
            return Math.Max(min, Math.Min(value, max));
        }
        /// <summary>
        /// For each Mac and reading, computes sum(weight × value) / sum(weight) over all packs,
        /// enumerating packs again for each Mac. For example, values 10 at weight 1 and 20 at
        /// weight 3 give (10 + 60) / 4 = 17.5. An empty packs would leave weightSum at zero, so the
        /// caller checks for at least one entry first.
        /// </summary>
        private static WgPack GetAverageWeighted(ReadOnlyCollection<Mac> bssids, IEnumerable<ValueTuple<WgPack, double>> packs)
        {
            WgPack rs = new WgPack(bssids.Count);
            rs.InitializeIndexed(bssids.Count);
            int i = 0;
            foreach (Mac bssid in bssids)
            {
                WgBox box = new WgBox();
                box.Rssi = 0;
                box.Interference = 0;
                box.Noise = 0;
                box.Transmit = 0;
                box.Download = 0;
                box.Upload = 0;
                box.IperfTcpDownload = 0;
                box.IperfTcpUpload = 0;
                box.IperfUdpDownload = 0;
                box.IperfUdpUpload = 0;
                box.IperfUdpJitter = 0;
                double weightSum = 0;
                foreach (ValueTuple<WgPack, double> weightedPack in packs)
                {
                    WgPack currentPack = weightedPack.Item1;
                    double weight = weightedPack.Item2;
                    WgBox source;
                    WgBox[] packBoxes = currentPack.IndexedBoxes;
                    // Each pack is checked on its own: its array is used by position when the
                    // length matches, otherwise its box is fetched by Mac, so both kinds of pack
                    // can be mixed.
                    if ((packBoxes != null) && (packBoxes.Length == bssids.Count))
                    {
                        source = packBoxes[i];
                    }
                    else
                    {
                        source = currentPack[bssid];
                    }
                    box.Rssi += weight * source.Rssi;
                    box.Interference += weight * source.Interference;
                    box.Noise += weight * source.Noise;
                    box.Transmit += weight * source.Transmit;
                    box.Download += weight * source.Download;
                    box.Upload += weight * source.Upload;
                    box.IperfTcpDownload += weight * source.IperfTcpDownload;
                    box.IperfTcpUpload += weight * source.IperfTcpUpload;
                    box.IperfUdpDownload += weight * source.IperfUdpDownload;
                    box.IperfUdpUpload += weight * source.IperfUdpUpload;
                    box.IperfUdpJitter += weight * source.IperfUdpJitter;
                    weightSum += weight;
                }
                box.Rssi /= weightSum;
                box.Interference /= weightSum;
                box.Noise /= weightSum;
                box.Transmit /= weightSum;
                box.Download /= weightSum;
                box.Upload /= weightSum;
                box.IperfTcpDownload /= weightSum;
                box.IperfTcpUpload /= weightSum;
                box.IperfUdpDownload /= weightSum;
                box.IperfUdpUpload /= weightSum;
                box.IperfUdpJitter /= weightSum;
                rs.SetIndexed(i, bssid, box);
                i++;
            }
            return rs;
        }
        /// <summary>
        /// Blends two packs reading by reading as (1 - factor) × origin + factor × target. Factor 0
        /// returns origin's values, factor 1 returns target's, and factors outside 0 to 1
        /// extrapolate past either end. For example, factor 0.25 between 8 and 16 gives 6 + 4 = 10.
        /// </summary>
        private static WgPack Approximate(ReadOnlyCollection<Mac> bssids, WgPack origin, WgPack target, double factor)
        {
            WgPack rs = new WgPack(bssids.Count);
            rs.InitializeIndexed(bssids.Count);

            WgBox[] originBoxes = origin.IndexedBoxes;
            WgBox[] targetBoxes = target.IndexedBoxes;
            bool indexed = (originBoxes != null) && (targetBoxes != null) && (originBoxes.Length == bssids.Count) && (targetBoxes.Length == bssids.Count);
            int i = 0;
            foreach (Mac bssid in bssids)
            {
                WgBox originBox;
                WgBox targetBox;
                if (indexed)
                {
                    originBox = originBoxes[i];
                    targetBox = targetBoxes[i];
                }
                else
                {
                    originBox = origin[bssid];
                    targetBox = target[bssid];
                }
                WgBox box = new WgBox();
                box.Rssi = ((1 - factor) * originBox.Rssi) + (factor * targetBox.Rssi);
                box.Interference = ((1 - factor) * originBox.Interference) + (factor * targetBox.Interference);
                box.Noise = ((1 - factor) * originBox.Noise) + (factor * targetBox.Noise);
                box.Transmit = ((1 - factor) * originBox.Transmit) + (factor * targetBox.Transmit);
                box.Download = ((1 - factor) * originBox.Download) + (factor * targetBox.Download);
                box.Upload = ((1 - factor) * originBox.Upload) + (factor * targetBox.Upload);
                box.IperfTcpDownload = ((1 - factor) * originBox.IperfTcpDownload) + (factor * targetBox.IperfTcpDownload);
                box.IperfTcpUpload = ((1 - factor) * originBox.IperfTcpUpload) + (factor * targetBox.IperfTcpUpload);
                box.IperfUdpDownload = ((1 - factor) * originBox.IperfUdpDownload) + (factor * targetBox.IperfUdpDownload);
                box.IperfUdpUpload = ((1 - factor) * originBox.IperfUdpUpload) + (factor * targetBox.IperfUdpUpload);
                box.IperfUdpJitter = ((1 - factor) * originBox.IperfUdpJitter) + (factor * targetBox.IperfUdpJitter);
                rs.SetIndexed(i, bssid, box);
                i++;
            }
            return rs;
        }
        /// <summary>
        /// Returns the projection of point onto the line through origin and target, as a fraction
        /// of that segment: 0 at origin and 1 at target. For example, origin (0,0), target (2,0)
        /// and point (1,5) give (2 × 1 + 0 × 5) / 4 = 0.5. origin and target must differ, or the
        /// divisor is zero.
        /// </summary>
        private static double GetFactor(Point origin, Point target, Point point)
        {
            Vector segment = target - origin;
            Vector offset = point - origin;
            return segment * offset / Math.Pow(segment.Length, 2.0d);
        }
        /// <summary>
        /// Samples a built surface. The first triangle that contains position and yields a value
        /// wins; a triangle whose computation fails is passed over and the search goes on. Returns
        /// false with weight null when no triangle succeeds. The surface's weights include the
        /// corners, so triangles with corner vertices can be used here.
        /// </summary>
        public static bool TryGetWeightForPosition(RectangularSurface surface, Point position, out WgPack weight)
        {
            if (surface == null)
            {
                throw new BaseFramework.Exceptions.ParameterException(nameof(surface), surface);
            }

            weight = null;
            bool found = false;
            foreach (Triangle triangle in surface.Triangulation.Triangles)
            {
                if (triangle.Contains(position) && TryGetWeightForPoint(surface.Bssids, surface.Weights, triangle, position, out weight))
                {
                    found = true;
                    break;
                }
            }
            return found;
        }
        /// <summary>
        /// Returns a copy of the points followed by the four corners of their bounding box, grown
        /// by radius on every side, in the order min-min, max-max, max-min, min-max; corners gets
        /// the same four points. For example, (0,0) and (4,2) with radius 1 add (-1,-1), (5,3),
        /// (5,-1) and (-1,3). An empty input yields an empty list and no corners, and a radius of
        /// zero is accepted here.
        /// </summary>
        public static List<Point> WrapPointsByRectangle(IEnumerable<Point> collection, double radius, out List<Point> corners)
        {
            if (collection == null)
            {
                throw new BaseFramework.Exceptions.ParameterException(nameof(collection), collection);
            }
            if (double.IsNaN(radius) || double.IsInfinity(radius) || radius < 0)
            {
                throw new BaseFramework.Exceptions.ParameterException(nameof(radius), radius);
            }

            List<Point> list = new List<Point>(collection);
            corners = new List<Point>();
            if (list.Count != 0)
            {
                // The extremes start at the opposite limits so that the first point sets all four.
                double minX = double.MaxValue;
                double minY = double.MaxValue;
                double maxX = double.MinValue;
                double maxY = double.MinValue;
                foreach (Point point in list)
                {
                    minX = Math.Min(minX, point.X - radius);
                    minY = Math.Min(minY, point.Y - radius);
                    maxX = Math.Max(maxX, point.X + radius);
                    maxY = Math.Max(maxY, point.Y + radius);
                }
                corners.Add(new Point(minX, minY));
                corners.Add(new Point(maxX, maxY));
                corners.Add(new Point(maxX, minY));
                corners.Add(new Point(minX, maxY));

                list.AddRange(corners);
            }
            return list;
        }
        /// <summary>
        /// Walks the convex hull by gift wrapping and returns its vertices in walk order, starting
        /// from the point with the largest X, with ties broken by the largest Y. At each step, a
        /// point that lies to the right of, or on, the segment from the current hull point to the
        /// candidate replaces the candidate, within a 1e-10 tolerance. The last candidate becomes
        /// the next hull point, and the walk stops on returning to the start. A single point yields
        /// just itself, and an empty input yields an empty list.
        /// </summary>
        public static List<Point> GetConvexEnvelopePoints(IEnumerable<Point> collection)
        {
            if (collection == null)
            {
                throw new BaseFramework.Exceptions.ParameterException(nameof(collection), collection);
            }

            List<Point> points = new List<Point>(collection);
            List<Point> rs = new List<Point>(points.Count);
            if (points.Count != 0)
            {
                int index = 0;
                for (int i = 1; i < points.Count; i++)
                {
                    // Prefers a larger X, and with equal X a larger Y, so the starting point is a
                    // hull vertex.
                    if (((points[i].X != points[index].X) ? Math.Sign(points[i].X - points[index].X) : Math.Sign(points[i].Y - points[index].Y)) > 0)
                    {
                        index = i;
                    }
                }

                int connectedToStartIndex;
                do
                {
                    connectedToStartIndex = index;
                    rs.Add(points[connectedToStartIndex]);
                    if (points.Count >= 2)
                    {
                        // The first candidate is point 0, or point 1 when point 0 is the current
                        // hull point itself.
                        index = (connectedToStartIndex == 0) ? 1 : 0;
                        Segment segment = new Segment(points[connectedToStartIndex], points[index]);
                        for (int i = 1; i < points.Count; i++)
                        {
                            if (i != connectedToStartIndex && (segment.IsOnRight(points[i], 1e-10) || segment.Contains(points[i], 1e-10)))
                            {
                                index = i;
                                segment = new Segment(points[connectedToStartIndex], points[index]);
                            }
                        }
                    }
                } while (points[index] != rs[0]);
            }

            // Drops the capacity that was reserved in case every point lay on the hull.
            rs.TrimExcess();
            return rs;
        }
        /// <summary>
        /// Holds what sampling needs: the Mac order shared by all packs, the triangulation, and the
        /// weights by vertex. Both constructors copy the given weights into a private dictionary
        /// that is exposed only through a read-only wrapper, so later changes to the caller's
        /// dictionaries are not seen.
        /// </summary>
        public class RectangularSurface
        {
            private readonly ReadOnlyCollection<Mac> m_Bssids;
            private readonly ReadOnlyDictionary<Point, WgPack> m_Weights;
            private readonly ITriangulation m_Triangulation;
            public ReadOnlyCollection<Mac> Bssids { get { return m_Bssids; } }
            public ReadOnlyDictionary<Point, WgPack> Weights { get { return m_Weights; } }
            public ITriangulation Triangulation { get { return m_Triangulation; } }
            public RectangularSurface(ReadOnlyCollection<Mac> bssids, ReadOnlyDictionary<Point, WgPack> weights, Dictionary<Point, WgPack> corners, ITriangulation triangulation)
            {
                if (bssids == null)
                {
                    throw new BaseFramework.Exceptions.ParameterException(nameof(bssids), bssids);
                }
                if (weights == null)
                {
                    throw new BaseFramework.Exceptions.ParameterException(nameof(weights), weights);
                }
                if (corners == null)
                {
                    throw new BaseFramework.Exceptions.ParameterException(nameof(corners), corners);
                }
                if (triangulation == null)
                {
                    throw new BaseFramework.Exceptions.ParameterException(nameof(triangulation), triangulation);
                }

                m_Bssids = bssids;
                m_Triangulation = triangulation;
                Dictionary<Point, WgPack> filtered = new Dictionary<Point, WgPack>(weights.Count + corners.Count);
                // The wrapper is created before filtered is filled; it reads through to filtered,
                // so the entries added below are visible through Weights.
                m_Weights = new ReadOnlyDictionary<Point, WgPack>(filtered);
                foreach (KeyValuePair<Point, WgPack> pair in weights)
                {
                    filtered[pair.Key] = pair.Value;
                }
                // Corners are added after the measured points, so a corner key equal to a measured
                // point replaces that point's weight.
                foreach (KeyValuePair<Point, WgPack> pair in corners)
                {
                    filtered[pair.Key] = pair.Value;
                }
            }
            /// <summary>
            /// Without corner weights, every triangulation vertex reached while sampling needs its
            /// own entry in weights, since TryGetWeightForPoint indexes the dictionary directly.
            /// </summary>
            public RectangularSurface(ReadOnlyCollection<Mac> bssids, ReadOnlyDictionary<Point, WgPack> weights, ITriangulation triangulation)
            {
                if (bssids == null)
                {
                    throw new BaseFramework.Exceptions.ParameterException(nameof(bssids), bssids);
                }
                if (weights == null)
                {
                    throw new BaseFramework.Exceptions.ParameterException(nameof(weights), weights);
                }
                if (triangulation == null)
                {
                    throw new BaseFramework.Exceptions.ParameterException(nameof(triangulation), triangulation);
                }

                m_Bssids = bssids;
                m_Triangulation = triangulation;
                Dictionary<Point, WgPack> filtered = new Dictionary<Point, WgPack>(weights.Count);
                m_Weights = new ReadOnlyDictionary<Point, WgPack>(filtered);
                foreach (KeyValuePair<Point, WgPack> pair in weights)
                {
                    filtered[pair.Key] = pair.Value;
                }
            }
        }
    }
}
