/*
 * Interpolates per-Mac WgBox readings between measured points and extrapolates them to four added
 * corner points, so readings can later be queried inside a bounding rectangle. TryRecalculate is
 * the entry point. WrapPointsByRectangle adds the corners and a Delaunay triangulation is built
 * over all points. Each corner then gets a weighted average of extrapolations from nearby
 * triangles that have no corner vertex, and the result is stored in a RectangularSurface.
 * TryGetWeightForPosition finds a triangle containing a position and interpolates inside it
 * through TryGetWeightForPoint, which relies on GetFactor and Approximate. GetConvexEnvelopePoints
 * works on its own and returns the hull of a point set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BaseFramework.Core.Exceptions;
using LorlaTo.Core.Data;

namespace LorlaTo.Core.Heatmaps
{
    /// <summary>Static class that implements approximation algorithm</summary>
    public static class HeatmapEngine
    {
        /// <summary>
        /// Holds what TryRecalculate produces and TryGetWeightForPosition reads: the Mac list, one
        /// WgPack per point, and the triangulation built over those points.
        /// </summary>
        public class RectangularSurface
        {
            private readonly ReadOnlyCollection<Mac> m_Bssids;
            /// <summary>
            /// Read-only view over a private dictionary that the constructors fill. It needs a
            /// WgPack for every triangulation vertex, because TryGetWeightForPoint indexes it by
            /// vertex.
            /// </summary>
            private readonly ReadOnlyDictionary<Point, WgPack> m_Weights;
            private readonly ITriangulation m_Triangulation;

            public ReadOnlyCollection<Mac> Bssids => m_Bssids;
            public ReadOnlyDictionary<Point, WgPack> Weights => m_Weights;
            public ITriangulation Triangulation => m_Triangulation;

            /// <summary>
            /// Merges measured weights and corner weights into one dictionary. Corners are copied
            /// last, so a corner at the same point as a measured one overwrites it. A null argument
            /// throws ParameterException.
            /// </summary>
            public RectangularSurface(ReadOnlyCollection<Mac> bssids,
                                      ReadOnlyDictionary<Point, WgPack> weights,
                                      Dictionary<Point, WgPack> corners,
                                      ITriangulation triangulation)
            {
                if (bssids == null)
                {
                    throw new ParameterException(nameof(bssids), bssids);
                }

                if (weights == null)
                {
                    throw new ParameterException(nameof(weights), weights);
                }

                if (corners == null)
                {
                    throw new ParameterException(nameof(corners), corners);
                }

                if (triangulation == null)
                {
                    throw new ParameterException(nameof(triangulation), triangulation);
                }

                m_Bssids = bssids;
                m_Triangulation = triangulation;

                // The capacity is the sum of both counts, the most entries the merge can produce.
                Dictionary<Point, WgPack> o = new Dictionary<Point, WgPack>(capacity: weights.Count + corners.Count);

                // The view is created before filling, and ReadOnlyDictionary wraps rather than
                // copies, so the entries added below still show through it.
                m_Weights = new ReadOnlyDictionary<Point, WgPack>(dictionary: o);

                foreach (KeyValuePair<Point, WgPack> w in weights)
                {
                    o[w.Key] = w.Value;
                }

                foreach (KeyValuePair<Point, WgPack> c in corners)
                {
                    o[c.Key] = c.Value;
                }
            }

            /// <summary>
            /// Same as the constructor above but without corner weights. Every triangulation vertex
            /// must then be a key of weights, or later lookups through Weights fail.
            /// </summary>
            public RectangularSurface(ReadOnlyCollection<Mac> bssids,
                                      ReadOnlyDictionary<Point, WgPack> weights,
                                      ITriangulation triangulation)
            {
                if (bssids == null)
                {
                    throw new ParameterException(nameof(bssids), bssids);
                }

                if (weights == null)
                {
                    throw new ParameterException(nameof(weights), weights);
                }

                if (triangulation == null)
                {
                    throw new ParameterException(nameof(triangulation), triangulation);
                }

                m_Bssids = bssids;
                m_Triangulation = triangulation;

                Dictionary<Point, WgPack> o = new Dictionary<Point, WgPack>(capacity: weights.Count);

                m_Weights = new ReadOnlyDictionary<Point, WgPack>(dictionary: o);

                foreach (KeyValuePair<Point, WgPack> w in weights)
                {
                    o[w.Key] = w.Value;
                }
            }
        }

        /// <summary>
        ///     Try to recalculate heatmap for specified <param name="bssids" />,
        ///     use specified <param name="weights" /> data points.
        /// </summary>
        /// <param name="bssids">Collection of visible bssids (MAC addresses)</param>
        /// <param name="weights">Measured values for each point</param>
        /// <param name="radius">Range parameter for corner points of a surface</param>
        /// <param name="surface">Calculated rectangular surface</param>
        /// <returns>True if surface is successfully recalculated</returns>
        public static bool TryRecalculate(ReadOnlyCollection<Mac> bssids,
                                          ReadOnlyDictionary<Point, WgPack> weights,
                                          double radius,
                                          out RectangularSurface surface)
        {
            if (bssids == null)
            {
                throw new ParameterException(nameof(bssids), bssids);
            }

            if (weights == null)
            {
                throw new ParameterException(nameof(weights), weights);
            }

            // Radius must be strictly positive here, which keeps every corner off the measured
            // points. NaN passes this test and is then rejected by WrapPointsByRectangle.
            if (radius <= 0)
            {
                throw new ParameterException(nameof(radius), radius);
            }

            // surface stays null on every false return, including when there are too few points.
            surface = null;

            ITriangulation triangulation;

            List<Point> corners;

            Dictionary<Point, WgPack> points;

            bool r = false;

            // With fewer than three measured points no triangle can be made of measured points
            // alone, so no corner could get a weight; the method returns false instead of
            // throwing.
            if (3 <= weights.Keys.Count)
            {
                // points0 lists the measured points followed by the four corners; corners receives
                // only the corners.
                List<Point> points0 = WrapPointsByRectangle(collection: weights.Keys, radius: radius, corners: out corners);

                triangulation = new DelaunayTriangulation(points0);

                points = new Dictionary<Point, WgPack>(capacity: corners.Count);

                // r is assumed true until a corner fails. The first failure stops the loop, so a
                // surface is built only when all four corners got a weight.
                r = true;

                foreach (Point w in corners)
                {
                    if (TryCalculateWeightForPoint(bssids: bssids,
                                                   weights: weights,
                                                   triangulation: triangulation,
                                                   point: w,
                                                   corners: corners,
                                                   rs: out WgPack weight))
                    {
                        points.Add(key: w, value: weight);
                    }
                    else
                    {
                        r = false;
                        break;
                    }
                }

                if (r)
                {
                    surface = new RectangularSurface(bssids: bssids, weights: weights, corners: points, triangulation: triangulation);
                }
            }

            return r;
        }

        /// <summary>
        /// Estimates the weight at a corner from triangles whose vertices are all measured points
        /// and that share a vertex with the corner's own triangles. It extrapolates a weight from
        /// each such triangle and averages them with inverse-distance factors. Returns false with
        /// rs null when no triangle qualifies or none yields a weight.
        /// </summary>
        private static bool
            TryCalculateWeightForPoint(ReadOnlyCollection<Mac> bssids,
                                       ReadOnlyDictionary<Point, WgPack> weights,
                                       ITriangulation triangulation,
                                       Point point,
                                       IEnumerable<Point> corners,
                                       out WgPack rs)
        {
            List<Triangle> i;

            List<Triangle> triangles = new List<Triangle>();

            i = new List<Triangle>();

            // i collects the triangles that have point as a vertex, the first ring around the
            // corner.
            foreach (Triangle w in triangulation.Triangles)
            {
                if (w.HasPoint(point))
                {
                    i.Add(w);
                }
            }

            // Triangles with any corner vertex are dropped, because corner weights are not in
            // weights yet and TryGetWeightForPoint indexes weights by all three vertices.
            foreach (Triangle w in triangulation.Triangles)
            {
                bool t = true;

                foreach (Point c in corners)
                {
                    if (w.HasPoint(c))
                    {
                        t = false;
                        break;
                    }
                }

                if (t)
                {
                    // A remaining triangle is kept if it shares a vertex with any triangle
                    // touching point, giving the ring of measured-only triangles just beyond the
                    // corner's own.
                    foreach (Triangle c in i)
                    {
                        if (w.HasPoint(c.First) || w.HasPoint(c.Second) || w.HasPoint(c.Third))
                        {
                            triangles.Add(w);
                            break;
                        }
                    }
                }
            }

            if (triangles.Count != 0)
            {
                List<(WgPack Weight, double Factor)> packs = new List<(WgPack, double)>(triangles.Count);

                foreach (Triangle w in triangles)
                {
                    if (TryGetWeightForPoint(bssids: bssids, weights: weights, triangle: w, point: point, weight: out WgPack weight))
                    {
                        // The factor is the inverse distance from the triangle's centroid (the
                        // mean of the three vertex vectors) to point, so nearer triangles count
                        // more. For example, centroid (1,1) and point (4,5) give length 5 and
                        // factor 0.2.
                        double factor = 1 / (((w.First.Radius + w.Second.Radius + w.Third.Radius) / 3) - point.Radius).Length;

                        packs.Add(item: (Weight: weight, Factor: factor));
                    }
                }

                // If no triangle yielded a weight, rs stays null and the method reports false.
                rs = packs.Count != 0 ? GetAverageWeighted(bssids: bssids, packs: packs) : null;
            }
            else
            {
                rs = null;
            }

            return rs != null;
        }

        /// <summary>
        /// Derives a WgPack at point from a triangle's vertex weights in two linear steps. It picks
        /// one vertex p, computes a point x, blends the weights of the other two vertices o and t
        /// at x, then blends from p through x to point. A vertex hit returns that vertex's stored
        /// weight, and a zero d returns false.
        /// </summary>
        private static bool TryGetWeightForPoint(ReadOnlyCollection<Mac> bssids,
                                                 ReadOnlyDictionary<Point, WgPack> weights,
                                                 Triangle triangle,
                                                 Point point,
                                                 out WgPack weight)
        {
            bool r;

            // A vertex already has a stored weight, so no interpolation is needed. weights must
            // contain it, or the dictionary indexer throws.
            if (triangle.HasPoint(point))
            {
                weight = weights[point];
                r = true;
            }
            else
            {
                // k, m and n are the signs of % between each directed edge (First→Second,
                // Second→Third, Third→First) and the vector from that edge's start to point.
                int k = Math.Sign((triangle.Second - triangle.First) % (point - triangle.First));

                int m = Math.Sign((triangle.Third - triangle.Second) % (point - triangle.Second));

                int n = Math.Sign((triangle.First - triangle.Third) % (point - triangle.Third));

                Point p;
                Point o;
                Point t;

                // p becomes the vertex whose two adjacent edge signs agree, or where one of them
                // is zero: k and n for First, m and k for Second, n and m for Third. o and t
                // follow in cyclic order, and First is the fallback when no test matches.
                if (k == 0 || k == n)
                {
                    p = triangle.First;
                    o = triangle.Second;
                    t = triangle.Third;
                }
                else if (m == 0 || m == k)
                {
                    p = triangle.Second;
                    o = triangle.Third;
                    t = triangle.First;
                }
                else if (n == 0 || n == m)
                {
                    p = triangle.Third;
                    o = triangle.First;
                    t = triangle.Second;
                }
                else
                {
                    p = triangle.First;
                    o = triangle.Second;
                    t = triangle.Third;
                }

                Vector b1 = point - p;

                Vector b2 = t - o;

                double d = b1 % b2;

                // A zero d would make the divisions for j and l fail, so this triangle yields no
                // weight.
                if (d == 0)
                {
                    weight = null;
                    r = false;
                }
                else
                {
                    // j and l are the coordinates of x, built from % products of point with p and
                    // of t with o, each divided by d.
                    double j = ((b2.X * (point.Radius % p.Radius)) - (b1.X * (t.Radius % o.Radius))) / d;

                    double l = ((b2.Y * (point.Radius % p.Radius)) - (b1.Y * (t.Radius % o.Radius))) / d;

                    Point x = new Point(j, l);

                    // The inner call blends o's and t's weights at x, and the outer call blends
                    // from p's weight toward that result at point. Factors outside 0..1
                    // extrapolate: factor 1.5 with Rssi -60 at origin and -70 at target gives
                    // -0.5×-60 + 1.5×-70 = -75.
                    weight = Approximate(bssids: bssids,
                                         origin: weights[p],
                                         target: Approximate(bssids: bssids,
                                                             origin: weights[o],
                                                             target: weights[t],
                                                             factor: GetFactor(origin: o, target: t, point: x)),
                                         factor: GetFactor(origin: p, target: x, point: point));

                    r = true;
                }
            }

            return r;
        }

        /// <summary>
        /// For every Mac, sums factor × value over the packs for each WgBox field, then divides by
        /// the sum of factors. For example, factors 0.2 and 0.5 with Rssi -60 and -70 give (-12 -
        /// 35) / 0.7 ≈ -67.14. TryCalculateWeightForPoint calls it only with a non-empty packs
        /// list.
        /// </summary>
        private static WgPack GetAverageWeighted(ReadOnlyCollection<Mac> bssids, IEnumerable<(WgPack Weight, double Factor)> packs)
        {
            WgPack rs = new WgPack(capacity: bssids.Count);

            foreach (Mac bssid in bssids)
            {
                WgBox box = new WgBox
                {
                    Rssi = 0.0, Interference = 0.0, Noise = 0.0, Transmit = 0.0, Download = 0.0, Upload = 0.0, IperfTcpDownload = 0.0, IperfTcpUpload = 0.0, IperfUdpDownload = 0.0, IperfUdpUpload = 0.0, IperfUdpJitter = 0.0,
                };

                double sum = 0.0;

                foreach ((WgPack Weight, double Factor) tuple in packs)
                {
                    WgPack pack = tuple.Weight;

                    double factor = tuple.Factor;

                    WgBox destination = pack[bssid];

                    box.Rssi += factor * destination.Rssi;

                    box.Interference += factor * destination.Interference;

                    box.Noise += factor * destination.Noise;

                    box.Transmit += factor * destination.Transmit;

                    box.Download += factor * destination.Download;

                    box.Upload += factor * destination.Upload;

                    box.IperfTcpDownload += factor * destination.IperfTcpDownload;

                    box.IperfTcpUpload += factor * destination.IperfTcpUpload;

                    box.IperfUdpDownload += factor * destination.IperfUdpDownload;

                    box.IperfUdpUpload += factor * destination.IperfUdpUpload;

                    box.IperfUdpJitter += factor * destination.IperfUdpJitter;

                    sum += factor;
                }

                // Dividing by the factor sum turns the weighted sum into a weighted mean.
                box.Rssi /= sum;
                box.Interference /= sum;
                box.Noise /= sum;
                box.Transmit /= sum;
                box.Download /= sum;
                box.Upload /= sum;
                box.IperfTcpDownload /= sum;
                box.IperfTcpUpload /= sum;
                box.IperfUdpDownload /= sum;
                box.IperfUdpUpload /= sum;
                box.IperfUdpJitter /= sum;
                rs[bssid] = box;
            }

            return rs;
        }

        /// <summary>
        /// Blends two WgPacks field by field as (1 - factor) × origin + factor × target for every
        /// Mac. Factor 0 yields origin and 1 yields target; factor 0.25 with Rssi -60 and -80
        /// yields -65.
        /// </summary>
        private static WgPack Approximate(ReadOnlyCollection<Mac> bssids, WgPack origin, WgPack target, double factor)
        {
            WgPack rs = new WgPack(capacity: bssids.Count);

            foreach (Mac bssid in bssids)
            {
                WgBox b0 = origin[bssid];

                WgBox b1 = target[bssid];

                WgBox destination = new WgBox
                {
                    Rssi = ((1 - factor) * b0.Rssi) + (factor * b1.Rssi),
                    Interference = ((1 - factor) * b0.Interference) + (factor * b1.Interference),
                    Noise = ((1 - factor) * b0.Noise) + (factor * b1.Noise),
                    Transmit = ((1 - factor) * b0.Transmit) + (factor * b1.Transmit),
                    Download = ((1 - factor) * b0.Download) + (factor * b1.Download),
                    Upload = ((1 - factor) * b0.Upload) + (factor * b1.Upload),
                    IperfTcpDownload = ((1 - factor) * b0.IperfTcpDownload) + (factor * b1.IperfTcpDownload),
                    IperfTcpUpload = ((1 - factor) * b0.IperfTcpUpload) + (factor * b1.IperfTcpUpload),
                    IperfUdpDownload = ((1 - factor) * b0.IperfUdpDownload) + (factor * b1.IperfUdpDownload),
                    IperfUdpUpload = ((1 - factor) * b0.IperfUdpUpload) + (factor * b1.IperfUdpUpload),
                    IperfUdpJitter = ((1 - factor) * b0.IperfUdpJitter) + (factor * b1.IperfUdpJitter),
                };

                rs[bssid] = destination;
            }

            return rs;
        }

        /// <summary>
        /// Returns v0 * v1 divided by the squared length of v0. Taking * as the dot product, this
        /// is where point falls along origin→target in units of that segment. For example, origin
        /// (0,0), target (2,0) and point (3,1) give 6 / 4 = 1.5, beyond target.
        /// </summary>
        private static double GetFactor(Point origin, Point target, Point point)
        {
            Vector v0 = target - origin;

            Vector v1 = point - origin;

            return ((v0 * v1) / Math.Pow(value: v0.Length, power: 2));
        }

        /// <summary>
        /// Scans the surface's triangles for the first one whose Contains accepts position and for
        /// which TryGetWeightForPoint succeeds. A position on an edge shared by two triangles takes
        /// its weight from whichever comes first. Returns false with weight null when no triangle
        /// qualifies.
        /// </summary>
        public static bool TryGetWeightForPosition(RectangularSurface surface, Point position, out WgPack weight)
        {
            if (surface == null)
            {
                throw new ParameterException(nameof(surface), surface);
            }

            weight = null;

            bool r = false;

            foreach (Triangle i in surface.Triangulation.Triangles)
            {
                if (i.Contains(position))
                {
                    if (TryGetWeightForPoint(bssids: surface.Bssids,
                                             weights: surface.Weights,
                                             triangle: i,
                                             point: position,
                                             weight: out weight))
                    {
                        r = true;
                        break;
                    }
                }
            }

            return r;
        }

        /// <summary>
        /// Returns a copy of the input with four points appended: the corners of its bounding box
        /// grown by radius on every side. The same corners are also handed back through corners,
        /// and an empty input gives two empty lists. Points (0,0) and (4,2) with radius 1 give
        /// (-1,-1), (5,3), (5,-1), (-1,3), in that order.
        /// </summary>
        public static List<Point> WrapPointsByRectangle(IEnumerable<Point> collection, double radius, out List<Point> corners)
        {
            if (collection == null)
            {
                throw new ParameterException(nameof(collection), collection);
            }

            if (double.IsNaN(radius) || double.IsInfinity(radius) || radius < 0)
            {
                throw new ParameterException(nameof(radius), radius);
            }

            List<Point> rs = new List<Point>(collection);

            corners = new List<Point>();

            if (rs.Count != 0)
            {
                // The extremes start at opposite ends of the double range, so the first point sets
                // all four.
                double l = double.MaxValue;

                double t = double.MaxValue;

                double r = double.MinValue;

                double b = double.MinValue;

                foreach (Point w in rs)
                {
                    l = Math.Min(l, w.X - radius);
                    t = Math.Min(t, w.Y - radius);
                    r = Math.Max(r, w.X + radius);
                    b = Math.Max(b, w.Y + radius);
                }

                Point o0 = new Point(l, t);

                Point o1 = new Point(r, b);

                Point o2 = new Point(r, t);

                Point o3 = new Point(l, b);

                corners.Add(o0);
                corners.Add(o1);
                corners.Add(o2);
                corners.Add(o3);
                rs.AddRange(corners);
            }

            return rs;
        }

        /// <summary>
        /// Walks the convex hull in gift-wrapping fashion and returns its vertices in walk order.
        /// The walk starts from the point with the largest X, using the largest Y among ties. An
        /// empty input gives an empty list, and a single point gives that point alone.
        /// </summary>
        public static List<Point> GetConvexEnvelopePoints(IEnumerable<Point> collection)
        {
            if (collection == null)
            {
                throw new ParameterException(nameof(collection), collection);
            }

            List<Point> points = new List<Point>(collection);

            List<Point> rs = new List<Point>(points.Count);

            if (points.Count != 0)
            {
                int o = 0;

                for (int i = 1; i < points.Count; i++)
                {
                    // Keeps the index with the larger X, or the larger Y when X is equal.
                    if (0 < (points[i].X != points[o].X ? Math.Sign(points[i].X - points[o].X) : Math.Sign(points[i].Y - points[o].Y)))
                    {
                        o = i;
                    }
                }

                int n;

                // The walk repeats until the next chosen point equals the first hull point under
                // Point equality.
                do
                {
                    n = o;

                    rs.Add(points[n]);

                    // With one point there is no segment to wrap; o stays equal to n, and the loop
                    // ends after one pass.
                    if (2 <= points.Count)
                    {
                        // The first candidate is any index other than n. This covers index 0,
                        // which the scan below skips by starting at 1.
                        o = (n == 0) ? 1 : 0;

                        Segment segment = new Segment(points[n], points[o]);

                        for (int i = 1; i < points.Count; i++)
                        {
                            if (i != n)
                            {
                                // A point right of or on the current candidate segment, within
                                // 1E-10, becomes the new candidate, so the walk keeps turning to
                                // the outermost point.
                                if (segment.IsOnRight(point: points[i], tolerance: 1E-10) || segment.Contains(point: points[i], tolerance: 1E-10))
                                {
                                    o = i;
                                    segment = new Segment(points[n], points[o]);
                                }
                            }
                        }
                    }
                } while (points[o] != rs[0]);
            }

            // The capacity was sized for all input points, and the hull can hold fewer.
            rs.TrimExcess();

            return rs;
        }
    }
}
