/*
 * Turns precomputed signal regions, grouped per radio band, into frozen, coloured layer sets for
 * four map views: threshold ranges, per-band coverage, coverage per enum key, and critical,
 * acceptable and good troubleshooting areas. Each public method checks its arguments, builds the
 * map rectangle from ms, and then either pushes one light-gray fallback layer or, for every layer,
 * takes each band's region whose weight equals a threshold and clips it to the rectangle. The
 * range, key and troubleshooting views merge the bands by deepness, while the per-band coverage
 * view keeps one layer per band. Progress is reported per layer and cancellation is checked after
 * each step, so a cancelled call throws before Freeze.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Heatmaps.Render {

    /// <summary>
    /// Builds frozen layer sets, as <see cref="HeatmapRenderer"/> does, from the ready regions of the
    /// rays engine: one list of regions per radio band, one region per threshold weight. Every
    /// public method falls back to a single light gray rectangle when there is too little data.
    /// </summary>
    public class FastHeatmapRenderer {

        /// <summary>
        /// Each pair's value picks the regions of that weight; the pair at index i is drawn in the
        /// picker's colour i and tagged with the pair's tag.
        /// </summary>
        public LayerSet GetRangeVisualizationLayerSet(FastRangeVisualizationParameters parameters, ColorPicker picker,
            IEnumerable<List<FastHeatmapRegion>> collection, DeepnessType deepness, Size ms, Progress progress = null) {
            #region Argument check

            // Nulls fail fast with ParameterException, including any null band list, before any
            // geometry or progress work.
            if (parameters == null)
                throw new ParameterException(nameof(parameters), parameters);
            if (picker == null)
                throw new ParameterException(nameof(picker), picker);
            if (collection == null || collection.Any(o => o == null))
                throw new ParameterException(nameof(collection), collection);

            #endregion

            // Copied into a list so the bands can be counted and reused for every threshold
            // without enumerating the source again.
            var bands = new List<List<FastHeatmapRegion>>(collection);
            LayerSet res = new LayerSet(parameters.Count);
            var mgr = Helpers.GetRectGeometry(ms);

            // With fewer bands than Helpers reports the deepness needs, only the gray rectangle is
            // drawn.
            if (bands.Count < Helpers.GetMinCountForDeepnessType(deepness)) {
                PushGray(res, mgr, progress);
            }
            else {
                // The progress total is the number of thresholds; step i+1 is reported after
                // threshold i, whether or not it produced a layer.
                progress?.Report(parameters.Count, 0);
                progress?.Token.ThrowIfCancellationRequested();
                for (int i = 0; i < parameters.Count; ++i) {
                    var mg = GetLayerGeometry(mgr, bands, deepness, parameters[i].Value);
                    // Empty geometries push no layer, but the colour index stays i: if threshold 1
                    // covers nothing, the layers get colours 0 and 2.
                    if (!mg.IsEmpty())
                        res.PushLayerFrom(mg, picker.GetColorForIndex(i), parameters[i].Tag);
                    progress?.Report(parameters.Count, i + 1);
                    progress?.Token.ThrowIfCancellationRequested();
                }
            }

            // Freeze runs on both paths, so callers always get the finished set.
            res.Freeze();
            return res;
        }

        public LayerSet GetAccessPointCoverageVisualizationLayerSet(CoverageVisualizationParameters parameters, ColorPicker picker,
            IEnumerable<List<FastHeatmapRegion>> collection, Size ms, Progress progress = null) {
            #region Argument check

            if (parameters == null)
                throw new ParameterException(nameof(parameters), parameters);
            if (picker == null)
                throw new ParameterException(nameof(picker), picker);
            if (collection == null || collection.Any(o => o == null))
                throw new ParameterException(nameof(collection), collection);

            #endregion

            var bands = new List<List<FastHeatmapRegion>>(collection);
            LayerSet res = new LayerSet(bands.Count);
            var mgr = Helpers.GetRectGeometry(ms);

            // Any non-empty band list is drawn, whatever its size; no deepness applies in this
            // view.
            if (bands.Count == 0) {
                PushGray(res, mgr, progress);
            }
            else {
                progress?.Report(bands.Count, 0);
                progress?.Token.ThrowIfCancellationRequested();
                for (int i = 0; i < bands.Count; ++i) {
                    // Each band is its own layer, so overlapping coverage stacks up.
                    var mg = GetRegionGeometry(mgr, bands[i], parameters.Value);
                    if (!mg.IsEmpty())
                        res.PushLayerFrom(mg, picker.GetColorForIndex(0), null);
                    progress?.Report(bands.Count, i + 1);
                    progress?.Token.ThrowIfCancellationRequested();
                }
            }

            res.Freeze();
            return res;
        }

        public LayerSet GetCoverageVisualizationLayerSet<TKey>(CoverageVisualizationParameters parameters, ColorPicker picker, Func<TKey, Int32> colorIndexer,
            IReadOnlyDictionary<TKey, IEnumerable<List<FastHeatmapRegion>>> dictionary, Size ms, Progress progress = null) where TKey : Enum {
            #region Argument check

            if (parameters == null)
                throw new ParameterException(nameof(parameters), parameters);
            if (picker == null)
                throw new ParameterException(nameof(picker), picker);
            if (colorIndexer == null)
                throw new ParameterException(nameof(colorIndexer), colorIndexer);
            if (dictionary == null)
                throw new ParameterException(nameof(dictionary), dictionary);

            #endregion

            // Keys in enum order, as HeatmapRenderer stacks them.
            List<TKey> keyList = new List<TKey>(dictionary.Keys);
            keyList.Sort((o, t) => o.CompareTo(t));
            LayerSet res = new LayerSet(keyList.Count);
            var mgr = Helpers.GetRectGeometry(ms);

            // Gray when there are no keys or when every key's band sequence is empty.
            if (keyList.Count == 0 || !dictionary.Values.Any(o => o.Any())) {
                PushGray(res, mgr, progress);
            }
            else {
                progress?.Report(keyList.Count, 0);
                progress?.Token.ThrowIfCancellationRequested();
                for (int i = 0; i < keyList.Count; ++i) {
                    // Each key's bands are merged with Primary deepness, whatever deepness the
                    // other views use.
                    var mg = GetLayerGeometry(mgr, dictionary[keyList[i]], DeepnessType.Primary, parameters.Value);
                    if (!mg.IsEmpty())
                        res.PushLayerFrom(mg, picker.GetColorForIndex(colorIndexer(keyList[i]), 180), keyList[i]);
                    progress?.Report(keyList.Count, i + 1);
                    progress?.Token.ThrowIfCancellationRequested();
                }
            }

            res.Freeze();
            return res;
        }

        /// <summary>
        /// The picker's colours 0, 1 and 2 are for critical, acceptable and good areas; the regions
        /// of both thresholds' weights must be among the bands' regions.
        /// </summary>
        public LayerSet GetTroubleshootingVisualizationLayerSet(TroubleshootingVisualizationParameters parameters, ColorPicker picker,
            IEnumerable<List<FastHeatmapRegion>> collection, DeepnessType deepness, Size ms, Progress progress = null, bool inversion = false) {
            #region Argument check

            if (parameters == null)
                throw new ParameterException(nameof(parameters), parameters);
            if (picker == null)
                throw new ParameterException(nameof(picker), picker);
            if (collection == null || collection.Any(o => o == null))
                throw new ParameterException(nameof(collection), collection);

            #endregion

            var bands = new List<List<FastHeatmapRegion>>(collection);
            // The colours are fetched before the gray check, so the picker must supply indexes 0
            // to 2 even when only gray is drawn.
            Color c1 = picker.GetColorForIndex(0), c2 = picker.GetColorForIndex(1), c3 = picker.GetColorForIndex(2);
            LayerSet res = new LayerSet(3);
            var mgr = Helpers.GetRectGeometry(ms);

            if (bands.Count < Helpers.GetMinCountForDeepnessType(deepness)) {
                PushGray(res, mgr, progress);
            }
            else {
                // The whole troubleshooting split counts as a single progress step.
                progress?.Report(1, 0);
                progress?.Token.ThrowIfCancellationRequested();
                // md is where the critical weight's regions lie, merged over the bands by
                // deepness; ma is the same for the acceptable weight.
                var md = GetLayerGeometry(mgr, bands, deepness, parameters.Critical);
                var ma = GetLayerGeometry(mgr, bands, deepness, parameters.Acceptable);
                // The same split as HeatmapRenderer's: without inversion higher weight is better.
                if (!inversion) {
                    // Without inversion, the map minus md is critical, md minus ma is acceptable
                    // and ma itself is good, so when ma lies inside md the three areas tile the
                    // map without overlapping.
                    PushNotEmpty(res, Geometry.Combine(mgr, md, GeometryCombineMode.Exclude, Transform.Identity), c1, TroubleshootingRegionType.Critical);
                    PushNotEmpty(res, Geometry.Combine(md, ma, GeometryCombineMode.Exclude, Transform.Identity), c2, TroubleshootingRegionType.Acceptable);
                    PushNotEmpty(res, ma, c3, TroubleshootingRegionType.Good);
                }
                else {
                    // With inversion the two regions swap roles: the map minus ma is good, ma
                    // minus md is acceptable and md is critical.
                    PushNotEmpty(res, Geometry.Combine(mgr, ma, GeometryCombineMode.Exclude, Transform.Identity), c3, TroubleshootingRegionType.Good);
                    PushNotEmpty(res, Geometry.Combine(ma, md, GeometryCombineMode.Exclude, Transform.Identity), c2, TroubleshootingRegionType.Acceptable);
                    PushNotEmpty(res, md, c1, TroubleshootingRegionType.Critical);
                }
                progress?.Report(1, 1);
                progress?.Token.ThrowIfCancellationRequested();
            }

            res.Freeze();
            return res;
        }

        #region Service
        /// <summary>
        /// Reports the gray layer as one step of one, with cancellation checks before and after,
        /// and leaves the layer untagged.
        /// </summary>
        private static void PushGray(LayerSet res, Geometry mgr, Progress progress) {
            progress?.Report(1, 0);
            progress?.Token.ThrowIfCancellationRequested();
            res.PushLayerFrom(mgr, Colors.LightGray);
            progress?.Report(1, 1);
            progress?.Token.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// Skips empty pieces, so a troubleshooting set can hold fewer than three layers.
        /// </summary>
        private static void PushNotEmpty(LayerSet res, Geometry geometry, Color color, TroubleshootingRegionType tag) {
            if (!geometry.IsEmpty())
                res.PushLayerFrom(geometry, color, tag);
        }

        /// <summary>
        /// One geometry per band at the given weight, merged according to the deepness.
        /// </summary>
        private static Geometry GetLayerGeometry(Geometry mg, IEnumerable<List<FastHeatmapRegion>> bands, DeepnessType deepness, double weight) {
            // ToList builds every band's geometry before GetDeepnessCombination merges them, in
            // band order.
            return Helpers.GetDeepnessCombination(bands.Select(o => GetRegionGeometry(mg, o, weight)).ToList(), deepness);
        }

        /// <summary>
        /// The band's region of exactly this weight, clipped to the map rectangle; a band without
        /// one (or with a null geometry) covers nothing.
        /// </summary>
        private static Geometry GetRegionGeometry(Geometry mg, List<FastHeatmapRegion> regions, double weight) {
            // Weights are compared with exact double equality and the first match wins; a
            // threshold computed as 0.1 + 0.2 will not find a region stored with weight 0.3.
            var region = regions.FirstOrDefault(o => o.Weight == weight);
            if (region?.Geometry == null || region.Geometry.IsEmpty())
                return Geometry.Empty;
            // Intersecting with the map rectangle keeps anything outside the map from being drawn.
            return Geometry.Combine(region.Geometry, mg, GeometryCombineMode.Intersect, Transform.Identity);
        }
        #endregion
    }
}
