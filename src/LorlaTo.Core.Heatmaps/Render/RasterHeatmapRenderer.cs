using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using BaseFramework.Exceptions;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using Color = System.Windows.Media.Color;
using Size = System.Windows.Size;

namespace LorlaTo.Core.Heatmaps.Render {

    /// <summary>
    /// Renders the raster engine's grids (one RasterBox[,] per radio band, rows first) into images,
    /// with the colours and rules of <see cref="HeatmapRenderer"/>'s layers: every cell becomes one
    /// ARGB pixel (0 is transparent), then the pixels become a bitmap. Every method falls back to
    /// light gray when there is too little data.
    /// </summary>
    public class RasterHeatmapRenderer {
        #region Fields
        private const Int32 LIGHT_GRAY = unchecked((Int32)0xFFD3D3D3);
        #endregion

        #region Images
        /// <summary>
        /// Range view, drawn at the target size; cells below the limit stay transparent.
        /// </summary>
        public ImageSet MakeImageFromHeatmap(IReadOnlyDictionary<Object, RasterBox[,]> heatmap, AccessPointParameterType type, RangeVisualizationParameters parameters,
            GradientColorPicker picker, DeepnessType deepness, Size size, Double? limit, Progress progress, Double dpiX, Double dpiY) {
            #region Argument check

            if (heatmap == null)
                throw new ParameterException(nameof(heatmap), heatmap);
            if (parameters == null)
                throw new ParameterException(nameof(parameters), parameters);
            if (picker == null)
                throw new ParameterException(nameof(picker), picker);

            #endregion

            var colors = new Int32[parameters.Count + 1];
            for (Int32 i = 0; i <= parameters.Count; ++i)
                colors[i] = ToArgb(picker.GetColorForPercentage((Double)i / parameters.Count));
            var grids = heatmap.Values.ToList();
            return MakeImage(GetRangePixels(grids, type, parameters, colors, deepness, limit, progress), grids, size, true, dpiX, dpiY);
        }

        /// <summary>
        /// Each band is a layer of its own in the picker's first colour, so overlaps add up.
        /// </summary>
        public ImageSet MakeApCoverageImageFromHeatmap(IReadOnlyDictionary<Object, RasterBox[,]> heatmap, CoverageVisualizationParameters parameters, ColorPicker picker,
            Size size, Boolean upscaleToMapSize, Progress progress, Double dpiX, Double dpiY) {
            #region Argument check

            if (heatmap == null)
                throw new ParameterException(nameof(heatmap), heatmap);
            if (parameters == null)
                throw new ParameterException(nameof(parameters), parameters);
            if (picker == null)
                throw new ParameterException(nameof(picker), picker);

            #endregion

            var grids = heatmap.Values.ToList();
            var colors = Enumerable.Repeat(ToArgb(picker.GetColorForIndex(0)), grids.Count).ToArray();
            var pixels = GetCoveragePixels(grids, Enumerable.Range(0, grids.Count).ToArray(), colors, parameters, false, progress);
            return MakeImage(pixels, grids, size, upscaleToMapSize, dpiX, dpiY);
        }

        public ImageSet MakeBandCoverageImageFromHeatmap(IReadOnlyDictionary<(Mac Bssid, BandType Type), RasterBox[,]> heatmap, CoverageVisualizationParameters parameters,
            ColorPicker picker, Func<BandType, Int32> colorIndexer, Size size, Boolean upscaleToMapSize, Progress progress, Double dpiX, Double dpiY) {
            #region Argument check

            if (heatmap == null)
                throw new ParameterException(nameof(heatmap), heatmap);

            #endregion

            return MakeCoverageImage(heatmap.Select(o => (o.Key.Type, o.Value)).ToList(), parameters, picker, colorIndexer, false, size, upscaleToMapSize, progress, dpiX, dpiY);
        }

        /// <summary>
        /// A band counts for every standard among its flags; a cell shows only the highest
        /// standard covering it, not a blend.
        /// </summary>
        public ImageSet MakePhyCoverageOneLayerImageFromHeatmap(IReadOnlyDictionary<(Mac Bssid, PhyType PhyTypes), RasterBox[,]> heatmap, CoverageVisualizationParameters parameters,
            ColorPicker picker, Func<PhyType, Int32> colorIndexer, Size size, Boolean upscaleToMapSize, Progress progress, Double dpiX, Double dpiY) {
            #region Argument check

            if (heatmap == null)
                throw new ParameterException(nameof(heatmap), heatmap);

            #endregion

            var flags = Enum.GetValues(typeof(PhyType)).Cast<PhyType>().Where(o => o != 0).ToList();
            var entries = heatmap.SelectMany(o => flags.Where(t => o.Key.PhyTypes.HasFlag(t)).Select(t => (t, o.Value))).ToList();
            return MakeCoverageImage(entries, parameters, picker, colorIndexer, true, size, upscaleToMapSize, progress, dpiX, dpiY);
        }

        /// <summary>
        /// The picker's colours 0, 1 and 2 are for critical, acceptable and good cells.
        /// </summary>
        public ImageSet MakeTroubleshootingImageFromHeatmap(IReadOnlyDictionary<Object, RasterBox[,]> heatmap, AccessPointParameterType type, TroubleshootingVisualizationParameters parameters,
            ColorPicker picker, DeepnessType deepness, Size size, Boolean upscaleToMapSize, Progress progress, Double dpiX, Double dpiY) {
            #region Argument check

            if (heatmap == null)
                throw new ParameterException(nameof(heatmap), heatmap);
            if (parameters == null)
                throw new ParameterException(nameof(parameters), parameters);
            if (picker == null)
                throw new ParameterException(nameof(picker), picker);

            #endregion

            var colors = new[] { ToArgb(picker.GetColorForIndex(0)), ToArgb(picker.GetColorForIndex(1)), ToArgb(picker.GetColorForIndex(2)) };
            var grids = heatmap.Values.ToList();
            return MakeImage(GetTroubleshootingPixels(grids, type, parameters, colors, deepness, progress), grids, size, upscaleToMapSize, dpiX, dpiY);
        }
        #endregion

        #region Pixels
        /// <summary>
        /// A cell's value is the greatest band value there (Primary), the second greatest
        /// (Secondary) and so on; it takes colour i of the Count + 1 colours where it reaches the
        /// i-th of the thresholds HeatmapRenderer steps from Min to Max. Cells without such a value
        /// count as below Min; cells below the limit are transparent.
        /// </summary>
        public static Int32[] GetRangePixels(IReadOnlyList<RasterBox[,]> grids, AccessPointParameterType type, RangeVisualizationParameters parameters, Int32[] colors,
            DeepnessType deepness, Double? limit, Progress progress = null) {
            Int32 rank = Helpers.GetMinCountForDeepnessType(deepness);
            var values = new Double[grids.Count];
            Double span = parameters.Max - parameters.Min;
            return Paint(grids, rank, progress, (i, j) => {
                Double value = TryGetDeepValue(grids, i, j, type, rank, values, out Double v) ? v : Double.NegativeInfinity;
                if (limit.HasValue && value < limit.Value)
                    return 0;
                // With Min equal to Max every threshold is Max, as in HeatmapRenderer.
                Double index = span == 0 ? (parameters.Max <= value ? parameters.Count : 0) : Math.Floor((value - parameters.Min) * parameters.Count / span);
                return colors[(Int32)Math.Max(0, Math.Min(parameters.Count, index))];
            });
        }

        /// <summary>
        /// Colours 0, 1 and 2 for cells below Critical (or without a value), below Acceptable, and
        /// at or above Acceptable.
        /// </summary>
        public static Int32[] GetTroubleshootingPixels(IReadOnlyList<RasterBox[,]> grids, AccessPointParameterType type, TroubleshootingVisualizationParameters parameters,
            Int32[] colors, DeepnessType deepness, Progress progress = null) {
            Int32 rank = Helpers.GetMinCountForDeepnessType(deepness);
            var values = new Double[grids.Count];
            return Paint(grids, rank, progress, (i, j) => {
                if (!TryGetDeepValue(grids, i, j, type, rank, values, out Double value))
                    return colors[0];
                return parameters.Acceptable <= value ? colors[2] : parameters.Critical <= value ? colors[1] : colors[0];
            });
        }

        /// <summary>
        /// A grid covers a cell where its RSSI reaches the coverage value. Grids of one group
        /// (groups[k] for grids[k]) cover as one layer in colors[group]; the groups lie one over
        /// another in index order, or with oneLayer only the highest covering group shows.
        /// </summary>
        public static Int32[] GetCoveragePixels(IReadOnlyList<RasterBox[,]> grids, Int32[] groups, Int32[] colors, CoverageVisualizationParameters parameters,
            Boolean oneLayer, Progress progress = null) {
            var covered = new Boolean[colors.Length];
            return Paint(grids, 1, progress, (i, j) => {
                Array.Clear(covered, 0, covered.Length);
                for (Int32 k = 0; k < grids.Count; ++k) {
                    if (grids[k][i, j].TryGetParameterValue(AccessPointParameterType.Rssi, out Double value) && parameters.Value <= value)
                        covered[groups[k]] = true;
                }
                Int32 res = 0;
                for (Int32 g = 0; g < colors.Length; ++g) {
                    if (covered[g])
                        res = oneLayer ? colors[g] : Over(res, colors[g]);
                }
                return res;
            });
        }
        #endregion

        #region Service
        private static ImageSet MakeCoverageImage<TKey>(List<(TKey Key, RasterBox[,] Grid)> entries, CoverageVisualizationParameters parameters, ColorPicker picker,
            Func<TKey, Int32> colorIndexer, Boolean oneLayer, Size size, Boolean upscale, Progress progress, Double dpiX, Double dpiY) where TKey : Enum {
            #region Argument check

            if (parameters == null)
                throw new ParameterException(nameof(parameters), parameters);
            if (picker == null)
                throw new ParameterException(nameof(picker), picker);
            if (colorIndexer == null)
                throw new ParameterException(nameof(colorIndexer), colorIndexer);

            #endregion

            // Groups in enum order, as HeatmapRenderer stacks the layers of the keys.
            var keys = entries.Select(o => o.Key).Distinct().OrderBy(o => o).ToList();
            var colors = keys.Select(o => ToArgb(picker.GetColorForIndex(colorIndexer(o), 180))).ToArray();
            var grids = entries.Select(o => o.Grid).ToList();
            var pixels = GetCoveragePixels(grids, entries.Select(o => keys.IndexOf(o.Key)).ToArray(), colors, parameters, oneLayer, progress);
            return MakeImage(pixels, grids, size, upscale, dpiX, dpiY);
        }

        /// <summary>
        /// Cells row by row from the first grid's size; fewer grids than needed give all gray (one
        /// pixel when there is no grid).
        /// </summary>
        private static Int32[] Paint(IReadOnlyList<RasterBox[,]> grids, Int32 minCount, Progress progress, Func<Int32, Int32, Int32> cell) {
            Int32[] res;
            if (grids.Count < minCount) {
                progress?.Report(1, 0);
                progress?.Token.ThrowIfCancellationRequested();
                res = Enumerable.Repeat(LIGHT_GRAY, grids.Count == 0 ? 1 : grids[0].Length).ToArray();
                progress?.Report(1, 1);
                progress?.Token.ThrowIfCancellationRequested();
            }
            else {
                Int32 rows = grids[0].GetLength(0), cols = grids[0].GetLength(1);
                res = new Int32[rows * cols];
                progress?.Report(rows, 0);
                progress?.Token.ThrowIfCancellationRequested();
                for (Int32 i = 0; i < rows; ++i) {
                    for (Int32 j = 0; j < cols; ++j)
                        res[i * cols + j] = cell(i, j);
                    progress?.Report(rows, i + 1);
                    progress?.Token.ThrowIfCancellationRequested();
                }
            }
            return res;
        }

        /// <summary>
        /// The rank-th greatest value the grids have in the cell (rank 1 is the greatest).
        /// </summary>
        private static Boolean TryGetDeepValue(IReadOnlyList<RasterBox[,]> grids, Int32 i, Int32 j, AccessPointParameterType type, Int32 rank, Double[] values, out Double value) {
            Int32 count = 0;
            foreach (var grid in grids) {
                if (grid[i, j].TryGetParameterValue(type, out Double v))
                    values[count++] = v;
            }
            Array.Sort(values, 0, count);
            value = rank <= count ? values[count - rank] : Double.NaN;
            return rank <= count;
        }

        /// <summary>
        /// Lays src over dst (straight alpha), as WPF draws one layer over another.
        /// </summary>
        private static Int32 Over(Int32 dst, Int32 src) {
            Double sa = ((src >> 24) & 0xFF) / 255d, da = ((dst >> 24) & 0xFF) / 255d;
            Double a = sa + da * (1 - sa);
            if (a == 0)
                return 0;
            Int32 Channel(Int32 shift) => (Int32)Math.Round((((src >> shift) & 0xFF) * sa + ((dst >> shift) & 0xFF) * da * (1 - sa)) / a);
            return ((Int32)Math.Round(a * 255) << 24) | (Channel(16) << 16) | (Channel(8) << 8) | Channel(0);
        }

        private static Int32 ToArgb(Color color) => (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;

        /// <summary>
        /// One pixel per cell, or with upscale the target size in device pixels (size × dpi / 96),
        /// each cell a block of pixels.
        /// </summary>
        private static ImageSet MakeImage(Int32[] pixels, IReadOnlyList<RasterBox[,]> grids, Size size, Boolean upscale, Double dpiX, Double dpiY) {
            Int32 rows = grids.Count == 0 ? 1 : grids[0].GetLength(0), cols = grids.Count == 0 ? 1 : grids[0].GetLength(1);
            Int32 width = cols, height = rows;
            Int32[] data = pixels;
            if (upscale) {
                width = Math.Max(1, (Int32)Math.Round(size.Width * dpiX / 96));
                height = Math.Max(1, (Int32)Math.Round(size.Height * dpiY / 96));
                data = new Int32[width * height];
                for (Int32 y = 0; y < height; ++y)
                    for (Int32 x = 0; x < width; ++x)
                        data[y * width + x] = pixels[(Int32)((Int64)y * rows / height) * cols + (Int32)((Int64)x * cols / width)];
            }

            var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            try {
                bitmap.SetResolution((Single)dpiX, (Single)dpiY);
                BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                for (Int32 y = 0; y < height; ++y)
                    Marshal.Copy(data, y * width, bits.Scan0 + y * bits.Stride, width);
                bitmap.UnlockBits(bits);
                var res = new ImageSet();
                res.PushImage(bitmap);
                return res;
            }
            catch {
                bitmap.Dispose();
                throw;
            }
        }
        #endregion
    }
}
