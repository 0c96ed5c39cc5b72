/*
 * Fills in scan results for the outer corners of a Delaunay triangulation by interpolating
 * weighted scan data from the measured points. TryBuildExpandedTriangulation adds four corners
 * around the input points and builds the triangulation. For each convex-envelope vertex it calls
 * GetWeight on nearby inner triangles, which extends those triangles' scan results out to that
 * vertex. It then blends the results, weighting each triangle by inverse distance, and stores the
 * blend as the vertex's Weight. GetWeight reduces every case to one or two linear steps along a
 * segment in GetWeightForVertexBetweenVertices, which pairs networks by BSSID.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LorlaTo.Core.Exceptions;
using LorlaTo.Survey.II;

namespace LorlaTo.Core
{
    /// <summary>
    /// LorlaTo's useful engine functions.
    /// </summary>
    public static class EngineFunctions
    {
        /// <summary>
        /// Tries to build expanded triangulation from points collection.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <param name="radius">The radius.</param>
        /// <returns>
        /// The expanded triangulation.
        /// </returns>
        /// <exception cref="ParameterException">
        /// <paramref name="collection"/> or<br/>
        /// <paramref name="radius"/> have invalid values.
        /// </exception>
        public static DelaunayTriangulation TryBuildExpandedTriangulation(IReadOnlyCollection<Vertex> collection, double radius)
        {
            // At least three vertices are required, and the radius must be positive.
            if (collection == null || collection.Count < 3)
                throw new ParameterException("collection", collection);
            if (radius <= 0.0)
                throw new ParameterException("radius", radius);

            // The bounds start at the extreme double values so that the first vertex sets them.
            // Each point then widens the box by the radius on every side.
            double minx = double.MaxValue;
            double miny = double.MaxValue;
            double maxx = double.MinValue;
            double maxy = double.MinValue;
            foreach (Vertex vertex in collection)
            {
                // Every input vertex needs a Weight, because the interpolation below reads it.
                if (vertex.Weight == null)
                    throw new ParameterException("collection", collection);

                // Example: points at x 2 and 8 with radius 5 give a box from x -3 to 13.
                minx = Math.Min(minx, vertex.X - radius);
                miny = Math.Min(miny, vertex.Y - radius);
                maxx = Math.Max(maxx, vertex.X + radius);
                maxy = Math.Max(maxy, vertex.Y + radius);
            }

            // The four corners are added after the inputs and carry no Weight until the loop below
            // assigns one.
            DelaunayTriangulation triangulation = new DelaunayTriangulation(new List<Vertex>(collection) {
                new Vertex(minx, miny), new Vertex(maxx, miny), new Vertex(minx, maxy), new Vertex(maxx, maxy)
            });
            triangulation.ConstructTriangulation();

            // Each envelope vertex gets its Weight in turn. Triangles that use envelope vertices
            // are left out of description, so one corner's new weight never feeds another
            // corner's.
            foreach (Vertex vertex in triangulation.ConvexEnvelopeVertices)
            {
                List<Triangle> description = new List<Triangle>();

                // These are the triangles that use this corner as one of their vertices.
                var neighbors = new List<Triangle>(); // Vertex neighbors
                foreach (Triangle triangle in triangulation.Triangles)
                    if (triangle.IsVertex(vertex))
                        neighbors.Add(triangle);

                // Collects triangles that IsVertex matches against a neighbor's three corners and
                // that match no envelope vertex.
                foreach (Triangle triangle in triangulation.Triangles)
                    foreach (Triangle neighbor in neighbors)
                        if (triangle.IsVertex(new[] { neighbor.First, neighbor.Second, neighbor.Third }) && !triangle.IsVertex(triangulation.ConvexEnvelopeVertices))
                        {
                            description.Add(triangle);

                            // Stopping at the first matching neighbor keeps a triangle from being
                            // added more than once.
                            break;
                        }

                List<(WlanScanResult, double)> data = new List<(WlanScanResult, double)>();
                // Keyed by BSSID, this holds a copy of the first snapshot seen, so the writes
                // below leave the triangles' own snapshots unchanged.
                Dictionary<string, AccessPointSnapshot> networks = new Dictionary<string, AccessPointSnapshot>();

                foreach (Triangle triangle in description)
                {
                    WlanScanResult weight = GetWeight(triangle, vertex);
                    // The factor is the inverse of the distance from the triangle's centroid to
                    // the corner. Example: distances 2 and 4 give 0.5 and 0.25.
                    double transparency = 1.0 / ((((triangle.First.Location + triangle.Second.Location + triangle.Third.Location) / 3.0) - vertex.Location).Length);
                    foreach (AccessPointSnapshot network in weight.Networks)
                        if (!networks.ContainsKey(network.Bssid))
                            networks.Add(network.Bssid, AccessPointSnapshot.Duplicate(network));

                    data.Add((weight, transparency));
                }

                if (0 < data.Count)
                {
                    foreach (KeyValuePair<string, AccessPointSnapshot> pair in networks)
                    {
                        double transparencySum = 0.0;

                        double rssiSum = 0.0;
                        double mirssiSum = 0.0;
                        double hdbpsSum = 0.0;
                        double hubpsSum = 0.0;
                        double tbpsSum = 0.0;

                        foreach ((WlanScanResult weight, double transparency) in data)
                        {
                            // A BSSID that appears twice in one result makes SingleOrDefault
                            // throw. An absent BSSID gives null, and that triangle then adds the
                            // floor value.
                            AccessPointSnapshot network = weight.Networks.Where(o => string.Equals(o.Bssid, pair.Key)).SingleOrDefault();

                            // A triangle that lacks the network counts it at DBM_MIN, which pulls
                            // the blended RSSI down.
                            rssiSum += transparency * (network?.Rssi ?? AccessPointSnapshot.DBM_MIN);
                            mirssiSum += transparency * (network?.MaxInteferenceRssi ?? AccessPointSnapshot.DBM_MIN);
                            hdbpsSum += transparency * (network?.HttpDownloadBitsPerSec ?? AccessPointSnapshot.BPS_MIN);
                            hubpsSum += transparency * (network?.HttpUploadBitsPerSec ?? AccessPointSnapshot.BPS_MIN);
                            tbpsSum += transparency * (network?.TransmitRateBitsPerSec ?? AccessPointSnapshot.BPS_MIN);

                            transparencySum += transparency;
                        }

                        // Example: -60 dBm at factor 0.5 and -80 dBm at factor 0.25 give (-30 -
                        // 20) / 0.75, about -66.7 dBm.
                        double rssi = rssiSum / transparencySum;
                        double mirssi = mirssiSum / transparencySum;
                        // The result is clamped to the range -96 to -10. For example, -100 becomes
                        // -96.
                        pair.Value.Rssi = Math.Max(AccessPointSnapshot.DBM_MIN, Math.Min(rssi, AccessPointSnapshot.DBM_MAX));
                        pair.Value.MaxInteferenceRssi = Math.Max(AccessPointSnapshot.DBM_MIN, Math.Min(mirssi, AccessPointSnapshot.DBM_MAX));

                        // The rates are clamped to the range 0 to 1e9.
                        pair.Value.HttpDownloadBitsPerSec = Math.Max(AccessPointSnapshot.BPS_MIN, Math.Min(hdbpsSum / transparencySum, AccessPointSnapshot.BPS_MAX));
                        pair.Value.HttpUploadBitsPerSec = Math.Max(AccessPointSnapshot.BPS_MIN, Math.Min(hubpsSum / transparencySum, AccessPointSnapshot.BPS_MAX));
                        pair.Value.TransmitRateBitsPerSec = Math.Max(AccessPointSnapshot.BPS_MIN, Math.Min(tbpsSum / transparencySum, AccessPointSnapshot.BPS_MAX));
                    }

                    // The merged networks become the corner's scan result and are built only from
                    // networks that a contributing triangle reported.
                    vertex.Weight = new WlanScanResult(networks.Values);
                }
                else
                {
                    // If any corner has no inner triangle to take data from, the whole build fails
                    // and the method returns null.
                    triangulation = null;

                    break;
                }
            }

            return triangulation;
        }

        /// <summary>
        /// Gets the weight triangle at specified vertex.
        /// </summary>
        /// <param name="triangle">The triangle.</param>
        /// <param name="vertex">The vertex.</param>
        /// <returns>
        /// The interpolation weight.
        /// </returns>
        public static WlanScanResult GetWeight(Triangle triangle, Vertex vertex)
        {
            WlanScanResult result;

            // If the point is one of the triangle's corners, that corner's weight is returned
            // unchanged.
            if (triangle.First.Equals(vertex))
                result = triangle.First.Weight as WlanScanResult;
            else if (triangle.Second.Equals(vertex))
                result = triangle.Second.Weight as WlanScanResult;
            else if (triangle.Third.Equals(vertex))
                result = triangle.Third.Weight as WlanScanResult;
            else if (triangle.FirstSecond.Contains(vertex, 1e-10))
                result = GetWeightForVertexBetweenVertices(vertex, triangle.First, triangle.Second);
            else if (triangle.SecondThird.Contains(vertex, 1e-10))
                result = GetWeightForVertexBetweenVertices(vertex, triangle.Second, triangle.Third);
            else if (triangle.ThirdFirst.Contains(vertex, 1e-10))
                result = GetWeightForVertexBetweenVertices(vertex, triangle.Third, triangle.First);
            else
            {
                // Each sign comes from the % operator, applied to one edge vector and the offset
                // from that edge's start to the point.
                int signFirst  = Math.Sign((triangle.Second.Location - triangle.First.Location) % (vertex.Location - triangle.First.Location));
                int signSecond = Math.Sign((triangle.Third.Location - triangle.Second.Location) % (vertex.Location - triangle.Second.Location));
                int signThird  = Math.Sign((triangle.First.Location - triangle.Third.Location) % (vertex.Location - triangle.Third.Location));

                Vertex first, second, third;
                // This picks a corner whose two adjacent edges give matching or zero signs. When
                // all three signs match, First is used.
                if ((signFirst == 0) || (signFirst == signThird))
                {
                    first  = triangle.First;
                    second = triangle.Second;
                    third  = triangle.Third;
                }
                else if ((signSecond == 0) || (signSecond == signFirst))
                {
                    first  = triangle.Second;
                    second = triangle.Third;
                    third  = triangle.First;
                }
                else if ((signThird == 0) || (signThird == signSecond))
                {
                    first  = triangle.Third;
                    second = triangle.First;
                    third  = triangle.Second;
                }
                else
                {
                    first  = triangle.First;
                    second = triangle.Second;
                    third  = triangle.Third;
                }

                // The line from the chosen corner through the point must meet the line of the
                // opposite edge. A null intersection makes .Value throw.
                Edge fv = new Edge(first, vertex), st = new Edge(second, third);
                Vector? intersection = fv.Intersect(st);
                Vertex target = new Vertex(intersection.Value);
                // The weight is first interpolated at the intersection on the opposite edge. A
                // second step then runs from the chosen corner through that intersection to the
                // point.
                result = GetWeightForVertexBetweenVertices(target, second, third);
                target.Weight = result;
                result = GetWeightForVertexBetweenVertices(vertex, first, target);
            }

            return result;
        }

        private static WlanScanResult GetWeightForVertexBetweenVertices(Vertex vertex, Vertex begin, Vertex end)
        {
            Vector line = (end.Location - begin.Location), vector = (vertex.Location - begin.Location);
            // dc is the point's position along the line from begin to end: 0 at begin and 1 at
            // end. Example: begin (0,0), end (10,0) and point (4,3) give 40 / 100 = 0.4. Points
            // beyond either end give values below 0 or above 1.
            double dc = ((line * vector) / Math.Pow(line.Length, 2));

            WlanScanResult left = begin.Weight as WlanScanResult;
            WlanScanResult right = end.Weight as WlanScanResult;

            // BSSIDs from both ends are merged, left ones first, with no duplicates.
            List<string> bssids = new List<string>(left.Networks.Count + right.Networks.Count);
            foreach (AccessPointSnapshot network in left.Networks)
                if (!bssids.Contains(network.Bssid))
                    bssids.Add(network.Bssid);
            foreach (AccessPointSnapshot network in right.Networks)
                if (!bssids.Contains(network.Bssid))
                    bssids.Add(network.Bssid);

            List<AccessPointSnapshot> networks = new List<AccessPointSnapshot>(bssids.Count);
            foreach (string key in bssids)
            {
                AccessPointSnapshot leftNetwork = left.Networks.Where(network => string.Equals(network.Bssid, key)).SingleOrDefault();
                AccessPointSnapshot rightNetwork = right.Networks.Where(network => string.Equals(network.Bssid, key)).SingleOrDefault();

                // Static fields such as SSID and channel come from the left snapshot when it
                // exists, otherwise from the right.
                AccessPointSnapshot target = AccessPointSnapshot.Duplicate(leftNetwork ?? rightNetwork);
                // Example: -50 at begin, -70 at end and dc 0.4 give -58. This step applies no
                // clamping, so extrapolated values can leave the dBm range.
                target.Rssi = (leftNetwork?.Rssi ?? AccessPointSnapshot.DBM_MIN) + dc * ((rightNetwork?.Rssi ?? AccessPointSnapshot.DBM_MIN) - (leftNetwork?.Rssi ?? AccessPointSnapshot.DBM_MIN));
                target.MaxInteferenceRssi = (leftNetwork?.MaxInteferenceRssi ?? AccessPointSnapshot.DBM_MIN) + dc * ((rightNetwork?.MaxInteferenceRssi ?? AccessPointSnapshot.DBM_MIN) - (leftNetwork?.MaxInteferenceRssi ?? AccessPointSnapshot.DBM_MIN));
                // A missing end counts as 0 for the rates.
                target.HttpDownloadBitsPerSec = (leftNetwork?.HttpDownloadBitsPerSec ?? 0.0) + dc * ((rightNetwork?.HttpDownloadBitsPerSec ?? 0.0) - (leftNetwork?.HttpDownloadBitsPerSec ?? 0.0));
                target.HttpUploadBitsPerSec = (leftNetwork?.HttpUploadBitsPerSec ?? 0.0) + dc * ((rightNetwork?.HttpUploadBitsPerSec ?? 0.0) - (leftNetwork?.HttpUploadBitsPerSec ?? 0.0));
                target.TransmitRateBitsPerSec = (leftNetwork?.TransmitRateBitsPerSec ?? 0.0) + dc * ((rightNetwork?.TransmitRateBitsPerSec ?? 0.0) - (leftNetwork?.TransmitRateBitsPerSec ?? 0.0));
                networks.Add(target);
            }

            // WlanScanResult copies the list, so its Networks reflect these interpolated
            // snapshots.
            return new WlanScanResult(networks);
        }
    }
}
