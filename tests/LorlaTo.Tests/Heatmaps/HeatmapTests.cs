/*
 * Tests heatmap building from measured points. HeatmapEngine triangulates weighted points into a
 * surface that can be sampled anywhere, and IsolineBuilder cuts a weighted triangulation at a
 * level into spots. DelaunayTriangulation is checked on degenerate input and for tiling a hull.
 * RasterHeatmapRenderer's pixel functions get small one-row grids, one per band, to check how
 * range, coverage and troubleshooting colours are chosen per cell.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BaseFramework.Exceptions;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Models;
using LorlaTo.Core.Heatmaps.Render;
using LorlaTo.Core.Heatmaps.Shapes;
using Xunit;

namespace LorlaTo.Tests.Heatmaps
{
    public class HeatmapTests
    {
        private static readonly Mac s_Bssid = new Mac(0, 1, 2, 3, 4, 5);

        // Weights keyed by data point position, one indexed box per BSSID, as Snapshot builds them.
        private static ReadOnlyDictionary<Point, WgPack> Weights(params (double X, double Y, double Rssi)[] points)
        {
            var result = new Dictionary<Point, WgPack>();
            foreach (var (x, y, rssi) in points)
            {
                // One pack per point with a single indexed slot, holding the shared BSSID at index
                // 0.
                var pack = new WgPack(1);
                pack.InitializeIndexed(1);
                pack.SetIndexed(0, s_Bssid, new WgBox { Rssi = rssi });
                result.Add(new Point(x, y), pack);
            }
            return new ReadOnlyDictionary<Point, WgPack>(result);
        }

        private static RasterBox[,] Grid(params double[] rssi)
        {
            // One row with one cell per value, so the expected pixel arrays list cells in the
            // order the values are given.
            var grid = new RasterBox[1, rssi.Length];
            for (var j = 0; j < rssi.Length; j++)
                grid[0, j] = new RasterBox { Rssi = rssi[j] };
            return grid;
        }

        [Fact]
        public void DataPointsGiveASurfaceWhoseIsolineRingsTheStrongSignal()
        {
            var weights = Weights((0, 0, -80), (10, 0, -80), (0, 10, -80), (10, 10, -80), (5, 5, -40));
            var bssids = new ReadOnlyCollection<Mac>(new[] { s_Bssid });

            Assert.True(HeatmapEngine.TryRecalculate(bssids, weights, 2, out var surface));
            // Four corners 2 units out wrap the measured points.
            Assert.Equal(9, surface.Triangulation.Points.Count);
            // (2.5, 2.5) lies halfway from the -80 corner at (0, 0) to the -40 centre, so
            // interpolation gives -60.
            Assert.True(HeatmapEngine.TryGetWeightForPosition(surface, new Point(2.5, 2.5), out var pack));
            Assert.Equal(-60, pack[s_Bssid].Rssi, 6);

            var rssi = new WeightedTriangulation(surface.Triangulation, (p, _) => surface.Weights[p][s_Bssid][AccessPointParameterType.Rssi]);
            Assert.Equal(-40, rssi.MaxWeight);
            // The -60 isoline passes through points like (2.5, 2.5), enclosing the centre but not
            // (1, 1), which lies nearer the -80 corner.
            var tree = new IsolineBuilder().GetSpotHoleTree(rssi, -60);
            var spot = Assert.Single(tree.Spots);
            Assert.True(spot.Isoline.IsClosed);
            Assert.False(spot.HasHoles);
            Assert.True(spot.Isoline.Contains(new Point(5, 5)));
            Assert.False(spot.Isoline.Contains(new Point(1, 1)));
            // Above the strongest reading no area is left.
            Assert.False(new IsolineBuilder().GetSpotHoleTree(rssi, -30).HasSpots);
        }

        [Fact]
        public void TooFewOrCollinearPointsGiveNoSurfaceNorTriangles()
        {
            var bssids = new ReadOnlyCollection<Mac>(new[] { s_Bssid });
            // No points or two points give no surface; the triangulation throws for two points and
            // returns no triangles for three on a line.
            Assert.False(HeatmapEngine.TryRecalculate(bssids, Weights(), 2, out var surface));
            Assert.Null(surface);
            Assert.False(HeatmapEngine.TryRecalculate(bssids, Weights((0, 0, -50), (1, 1, -60)), 2, out surface));

            Assert.Throws<ParameterException>(() => new DelaunayTriangulation(new[] { new Point(0, 0), new Point(1, 1) }));
            var line = new DelaunayTriangulation(new[] { new Point(0, 0), new Point(1, 1), new Point(2, 2) });
            Assert.Empty(line.Triangles);
            Assert.Throws<ParameterException>(() => new IsolineBuilder().GetSpotHoleTree(null, -60));
        }

        [Fact]
        public void TriangulationOfGridPointsTilesTheHullWithoutOverlap()
        {
            // Points on a grid: 9 triangles cover the hull (area 9) once.
            var points = new[] { new Point(1, 1), new Point(1, 2), new Point(0, 2), new Point(2, 4), new Point(1, 0), new Point(2, 1), new Point(4, 2), new Point(3, 4) };
            var triangles = new DelaunayTriangulation(points).Triangles.ToList();
            Assert.Equal(9, triangles.Count);
            // Half the absolute value of % on two edge vectors is each triangle's area; the areas
            // sum to the hull's 9 only if nothing overlaps or is left out.
            Assert.Equal(9, triangles.Sum(o => System.Math.Abs((o.Second - o.First) % (o.Third - o.First))) / 2, 6);
        }

        [Fact]
        public void RasterRangeTakesTheStrongestOrSecondBandAndHidesBelowTheLimit()
        {
            // -90..-30 in 3 steps: thresholds -70, -50, -30, colours 0..3.
            var range = new RangeVisualizationParameters(-90, -30, 3);
            var colors = new[] { 10, 11, 12, 13 };
            var grids = new[] { Grid(-96, -60, -40, -20), Grid(-96, -80, -55, -96) };

            // Primary takes the strongest band per cell: -96 is below -70 and gets colour 10, -60
            // gets 11, -40 gets 12, and -20, above -30, gets 13.
            Assert.Equal(new[] { 10, 11, 12, 13 }, RasterHeatmapRenderer.GetRangePixels(grids, AccessPointParameterType.Rssi, range, colors, DeepnessType.Primary, null));
            // Secondary takes the second-strongest value per cell (-96, -80, -55, -96); with the
            // limit -90 both -96 cells become 0, and the others map to 10 and 11.
            Assert.Equal(new[] { 0, 10, 11, 0 }, RasterHeatmapRenderer.GetRangePixels(grids, AccessPointParameterType.Rssi, range, colors, DeepnessType.Secondary, -90));
            // Fewer bands than the deepness needs: all light gray.
            Assert.All(RasterHeatmapRenderer.GetRangePixels(grids.Take(1).ToList(), AccessPointParameterType.Rssi, range, colors, DeepnessType.Secondary, null),
                o => Assert.Equal(unchecked((int)0xFFD3D3D3), o));
        }

        [Fact]
        public void RasterCoverageAndTroubleshootingColourCells()
        {
            var grids = new[] { Grid(-50, -50, -90), Grid(-50, -90, -90) };
            var coverage = new CoverageVisualizationParameters(-70);
            var half = 0x7F0000FF;

            // Two groups laid over each other, or only the higher group as one layer.
            Assert.Equal(new[] { unchecked((int)0xBF0000FF), half, 0 }, RasterHeatmapRenderer.GetCoveragePixels(grids, new[] { 0, 1 }, new[] { half, half }, coverage, false));
            // As one layer, each cell takes the colour of the highest group covering it: 2, then
            // 1, then 0.
            Assert.Equal(new[] { 2, 1, 0 }, RasterHeatmapRenderer.GetCoveragePixels(grids, new[] { 0, 1 }, new[] { 1, 2 }, coverage, true));

            var trouble = new TroubleshootingVisualizationParameters(-60, -80);
            // Values above -60 give index 2, values between -80 and -60 give 1, and values below
            // -80 give 0.
            Assert.Equal(new[] { 2, 2, 0 }, RasterHeatmapRenderer.GetTroubleshootingPixels(new[] { Grid(-50, -55, -96) }, AccessPointParameterType.Rssi, trouble, new[] { 0, 1, 2 }, DeepnessType.Primary));
            Assert.Equal(new[] { 1 }, RasterHeatmapRenderer.GetTroubleshootingPixels(new[] { Grid(-70) }, AccessPointParameterType.Rssi, trouble, new[] { 0, 1, 2 }, DeepnessType.Primary));
        }
    }
}
