/*
 * Turns weighted triangulated surfaces into stacked, frozen WPF geometry layers for heatmap,
 * coverage and troubleshooting views. Each public builder first checks its arguments. It then asks
 * GetLayerGeometry, or GetHeatmapLayerGeometry directly, for the part of an ms-sized rectangle
 * where a surface reaches a threshold weight; that region is traced from the IsolineBuilder's tree
 * of spots and holes. Helpers.GetDeepnessCombination merges the per-surface regions so that only
 * area reached by enough surfaces remains. Layers are pushed into a LayerSet in drawing order and
 * frozen before return, and an optional Progress gets step reports and a cancellation check after
 * each step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Exceptions;
using LorlaTo.Core.Heatmaps.Models;
using LorlaTo.Core.Heatmaps.Shapes;

namespace LorlaTo.Core.Heatmaps.Render {

    /// <summary>
    /// Holds no state besides the injected isoline builder, and every public method builds and
    /// returns a new frozen LayerSet.
    /// </summary>
    public class HeatmapRenderer {
        #region Fields
        /// <summary>
        /// Produces the spot and hole tree that gives a surface's region at a weight; it is never
        /// null after construction.
        /// </summary>
        private readonly IsolineBuilder m_IsolineBuilder;
        #endregion

        public HeatmapRenderer(IsolineBuilder isolineBuilder) {
            if (isolineBuilder == null)
                throw new ParameterException(nameof(isolineBuilder), isolineBuilder);

            m_IsolineBuilder = isolineBuilder;
        }

        /// <summary>
        /// Builds a banded heatmap: a full-area base layer at 0% color tagged parameters.Min, then
        /// one layer per step whose region reaches that step's weight, pushed in ascending weight
        /// order. All geometry is clipped to a rectangle of size ms.
        /// </summary>
        public LayerSet GetRangeVisualizationLayerSet(RangeVisualizationParameters parameters, GradientColorPicker picker,
            IEnumerable<WeightedTriangulation> collection, DeepnessType deepness, Size ms, Progress progress = null) {
            #region Argument check

            if (parameters == null)
                throw new ParameterException(nameof(parameters), parameters);
            if (picker == null)
                throw new ParameterException(nameof(picker), picker);
            if (collection == null || collection.Any(o => o == null))
                throw new ParameterException(nameof(collection), collection);

            #endregion

            LayerSet res;
            List<WeightedTriangulation> surfaceList = new List<WeightedTriangulation>(collection);

            res = new LayerSet(parameters.Count);

            // Fewer surfaces than the deepness needs (its integer value plus one) can never
            // satisfy the combination, so the whole area becomes one untagged light-gray layer,
            // reported as a single step.
            if (surfaceList.Count < Helpers.GetMinCountForDeepnessType(deepness)) {
                progress?.Report(1, 0);
                progress?.Token.ThrowIfCancellationRequested();
                var mgr = Helpers.GetRectGeometry(ms);
                res.PushLayerFrom(mgr, Colors.LightGray);
                progress?.Report(1, 1);
                progress?.Token.ThrowIfCancellationRequested();
            }
            else {
                progress?.Report(parameters.Count, 0);
                progress?.Token.ThrowIfCancellationRequested();
                var mgr = Helpers.GetRectGeometry(ms);
                // The base layer covers the full rectangle so that area below the first threshold
                // still gets the lowest color.
                Color c = picker.GetColorForPercentage(0d);
                res.PushLayerFrom(mgr, c, parameters.Min);
                for (int i = 1; i <= parameters.Count; ++i) {
                    // Thresholds are evenly spaced and end at Max; e.g. Min -90, Max -30, Count 3
                    // gives -70, -50 and -30, colored at 1/3, 2/3 and 100%.
                    double weight = parameters.Min + (i) * (parameters.Max - parameters.Min) / parameters.Count;
                    var mg = GetLayerGeometry(mgr, surfaceList, deepness, weight);
                    c = picker.GetColorForPercentage((double)(i) / parameters.Count);
                    // If the same rectangle instance comes back, the top layer is popped and
                    // replaced with this weight and color instead of stacking another full
                    // rectangle; empty regions push nothing.
                    if (ReferenceEquals(mg, mgr)) {
                        res.Pop();
                        res.PushLayerFrom(mg, c, weight);
                    }
                    else if (!mg.IsEmpty())
                        res.PushLayerFrom(mg, c, weight);
                    progress?.Report(parameters.Count, i);
                    progress?.Token.ThrowIfCancellationRequested();
                }
            }

            res.Freeze();
            return res;
        }

        /// <summary>
        /// Builds one layer per surface showing where it reaches parameters.Value, all in picker
        /// color 0 and untagged. Surfaces are not combined, so overlapping layers stack in input
        /// order.
        /// </summary>
        public LayerSet GetAccessPointCoverageVisualizationLayerSet(CoverageVisualizationParameters parameters, ColorPicker picker,
            IEnumerable<WeightedTriangulation> collection, Size ms, Progress progress = null) {
            #region Argument check
            if (parameters == null)
                throw new ParameterException(nameof(parameters), parameters);
            if (picker == null)
                throw new ParameterException(nameof(picker), picker);
            if (collection == null || collection.Any(o => o == null))
                throw new ParameterException(nameof(collection), collection);

            #endregion
            Geometry mg = Helpers.GetRectGeometry(ms);
            var surfaceList = new List<WeightedTriangulation>(collection);
            LayerSet res = new LayerSet(surfaceList.Count);

            // With no surfaces there is nothing to draw, so the full area becomes one light-gray
            // layer.
            if (surfaceList.Count == 0) {
                progress?.Report(1, 0);
                progress?.Token.ThrowIfCancellationRequested();

                mg = Helpers.GetRectGeometry(ms);
                res.PushLayerFrom(mg, Colors.LightGray);

                progress?.Report(1, 1);
                progress?.Token.ThrowIfCancellationRequested();
            }
            else {
                progress?.Report(surfaceList.Count, 0);
                progress?.Token.ThrowIfCancellationRequested();

                for (int i = 0; i < surfaceList.Count; ++i) {
                    // Each surface is clipped to mg on its own, and empty results are skipped, so
                    // the set can hold fewer layers than there are surfaces.
                    var layer = GetHeatmapLayerGeometry(mg, surfaceList[i], parameters.Value);

                    if (!layer.IsEmpty())
                        res.PushLayerFrom(layer, picker.GetColorForIndex(0), null);

                    progress?.Report(surfaceList.Count, i + 1);
                    progress?.Token.ThrowIfCancellationRequested();
                }
            }
            res.Freeze();
            return res;
        }

        /// <summary>
        /// Builds one layer per enum key: the union of the areas where that key's surfaces reach
        /// parameters.Value, colored through colorIndexer and tagged with the key.
        /// </summary>
        public LayerSet GetCoverageVisualizationLayerSet<TKey>(CoverageVisualizationParameters parameters, ColorPicker picker, Func<TKey, Int32> colorIndexer,
            IReadOnlyDictionary<TKey, List<WeightedTriangulation>> dictionary, Size ms,
            Progress progress = null) where TKey : Enum {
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
            Geometry mg = Helpers.GetRectGeometry(ms);
            LayerSet res;
            List<TKey> keyList;
            keyList = new List<TKey>(dictionary.Keys);
            // Sorting by the enum's CompareTo fixes the stacking order, so it does not depend on
            // the dictionary's key order.
            keyList.Sort((o, t) => o.CompareTo(t));
            res = new LayerSet(keyList.Count);

            // Falls back to the gray rectangle when there are no keys or every key's list is
            // empty.
            if (keyList.Count == 0 || !dictionary.Values.Any(o => o.Count != 0)) {
                progress?.Report(1, 0);
                progress?.Token.ThrowIfCancellationRequested();

                mg = Helpers.GetRectGeometry(ms);
                res.PushLayerFrom(mg, Colors.LightGray);

                progress?.Report(1, 1);
                progress?.Token.ThrowIfCancellationRequested();
            }
            else {
                progress?.Report(keyList.Count, 0);
                progress?.Token.ThrowIfCancellationRequested();

                for (int i = 0; i < keyList.Count; ++i) {
                    // Primary deepness unions the key's surfaces, so a key with an empty list
                    // gives an empty geometry and no layer.
                    var layer = GetLayerGeometry(mg, dictionary[keyList[i]], DeepnessType.Primary, parameters.Value);
                    if (!layer.IsEmpty())
                        res.PushLayerFrom(layer, picker.GetColorForIndex(colorIndexer(keyList[i]), 180), keyList[i]);
                    // Reports i, one behind the steps already finished, so only the report after
                    // the loop reaches Count of Count.
                    progress?.Report(keyList.Count, i);
                    progress?.Token.ThrowIfCancellationRequested();
                }

                progress?.Report(keyList.Count, keyList.Count);
                progress?.Token.ThrowIfCancellationRequested();
            }

            res.Freeze();
            return res;
        }

        /// <summary>
        /// Splits the area into Critical, Acceptable and Good bands using two thresholds and tags
        /// each layer with its TroubleshootingRegionType. The inversion flag flips which side of a
        /// threshold counts as better.
        /// </summary>
        public LayerSet GetTroubleshootingVisualizationLayerSet(TroubleshootingVisualizationParameters parameters, ColorPicker picker, IEnumerable<WeightedTriangulation> collection,
            DeepnessType deepness, Size ms, Progress progress = null, bool inversion = false) {
            #region Argument check

            if (parameters == null)
                throw new ParameterException(nameof(parameters), parameters);
            if (picker == null)
                throw new ParameterException(nameof(picker), picker);
            if (collection == null || collection.Any(o => o == null))
                throw new ParameterException(nameof(collection), collection);

            #endregion

            LayerSet res;
            List<WeightedTriangulation> isms = new List<WeightedTriangulation>(collection);
            // Picker colors 0, 1 and 2 go to the Critical, Acceptable and Good bands respectively.
            Color c1 = picker.GetColorForIndex(0), c2 = picker.GetColorForIndex(1), c3 = picker.GetColorForIndex(2);

            res = new LayerSet(3);
            // Same fallback as the range view: too few surfaces for the deepness gives one
            // light-gray layer.
            if (isms.Count < Helpers.GetMinCountForDeepnessType(deepness)) {
                progress?.Report(1, 0);
                progress?.Token.ThrowIfCancellationRequested();

                var mgr = Helpers.GetRectGeometry(ms);
                res.PushLayerFrom(mgr, Colors.LightGray);
                progress?.Report(1, 1);

                progress?.Token.ThrowIfCancellationRequested();
            }
            else {
                // The whole three-band split is reported as a single step.
                progress?.Report(1, 0);
                progress?.Token.ThrowIfCancellationRequested();
                // Here a higher weight is better: md is where the combination reaches Critical and
                // ma where it reaches Acceptable. E.g. with Critical -80 and Acceptable -67, a
                // point at -75 lies in md but not in ma, so it lands in the Acceptable band.
                if (!inversion) {
                    var mgr = Helpers.GetRectGeometry(ms);
                    var md = GetLayerGeometry(mgr, isms, deepness, parameters.Critical);
                    var ma = GetLayerGeometry(mgr, isms, deepness, parameters.Acceptable);

                    // Everything outside md is below Critical.
                    Geometry mt = Geometry.Combine(mgr, md, GeometryCombineMode.Exclude, Transform.Identity);
                    if (!mt.IsEmpty())
                        res.PushLayerFrom(mt, c1, TroubleshootingRegionType.Critical);
                    // The Acceptable band is md minus ma, and Good is ma itself, so layers are
                    // pushed in the order Critical, Acceptable, Good.
                    mt = Geometry.Combine(md, ma, GeometryCombineMode.Exclude, Transform.Identity);
                    if (!mt.IsEmpty())
                        res.PushLayerFrom(mt, c2, TroubleshootingRegionType.Acceptable);
                    mt = ma;
                    if (!mt.IsEmpty())
                        res.PushLayerFrom(mt, c3, TroubleshootingRegionType.Good);
                }
                else {
                    // Inverted, a lower weight is better: Good is outside ma, Acceptable is ma
                    // minus md, and Critical is md, pushed in that order.
                    var mgr = Helpers.GetRectGeometry(ms);
                    var ma = GetLayerGeometry(mgr, isms, deepness, parameters.Acceptable);
                    var md = GetLayerGeometry(mgr, isms, deepness, parameters.Critical);
                    Geometry mt = Geometry.Combine(mgr, ma, GeometryCombineMode.Exclude, Transform.Identity);
                    if (!mt.IsEmpty())
                        res.PushLayerFrom(mt, c3, TroubleshootingRegionType.Good);
                    mt = Geometry.Combine(ma, md, GeometryCombineMode.Exclude, Transform.Identity);
                    if (!mt.IsEmpty())
                        res.PushLayerFrom(mt, c2, TroubleshootingRegionType.Acceptable);
                    mt = md;
                    if (!mt.IsEmpty())
                        res.PushLayerFrom(mt, c1, TroubleshootingRegionType.Critical);
                }
                progress?.Report(1, 1);
                progress?.Token.ThrowIfCancellationRequested();
            }

            res.Freeze();
            return res;
        }

        #region Service
        /// <summary>
        /// Computes each surface's region at weight inside mg, then keeps only the area covered by
        /// as many surfaces as the deepness demands.
        /// </summary>
        private Geometry GetLayerGeometry(Geometry mg, IEnumerable<WeightedTriangulation> collection, DeepnessType deepness, double weight) {
            List<Geometry> list = new List<Geometry>();
            foreach (var o in collection) {
                list.Add(GetHeatmapLayerGeometry(mg, o, weight));
            }
            return Helpers.GetDeepnessCombination(list, deepness);
        }

        /// <summary>
        /// Returns the part of mg where the surface reaches weight. At or below the surface's
        /// minimum, the whole of mg qualifies and the same mg instance is returned; at or above its
        /// maximum, the result is Geometry.Empty.
        /// </summary>
        private Geometry GetHeatmapLayerGeometry(Geometry mg, WeightedTriangulation surface, double weight) {
            Geometry res;
            if (weight <= surface.MinWeight)
                res = mg;
            else if (surface.MaxWeight <= weight)
                res = Geometry.Empty;
            else {
                res = Geometry.Empty;
                // Each top-level spot is an outline together with its holes; the spots are unioned
                // and the result is then clipped to mg.
                foreach (var o in m_IsolineBuilder.GetSpotHoleTree(surface, weight).Spots) {
                    var spotGeometry = GetSpotGeometry(o, weight);
                    if (!spotGeometry.IsEmpty())
                        res = Geometry.Combine(res, spotGeometry, GeometryCombineMode.Union, Transform.Identity);
                }
                res = Geometry.Combine(res, mg, GeometryCombineMode.Intersect, Transform.Identity);
            }
            return res;

            // Subtracts each hole from the outline and adds back any spots lying inside that hole,
            // recursing so that an island inside a hole inside a spot is kept.
            Geometry GetSpotGeometry(Spot current, double wght) {
                var mb = Helpers.GetPathGeometry(current.Isoline.Points, current.Isoline.IsClosed);
                if (current.HasHoles) {
                    foreach (var o in current.Holes) {
                        var holeGeometry = Helpers.GetPathGeometry(o.Isoline.Points, o.Isoline.IsClosed);
                        if (!holeGeometry.IsEmpty())
                            mb = Geometry.Combine(mb, holeGeometry, GeometryCombineMode.Exclude, Transform.Identity);
                        if (o.HasSpots) {
                            foreach (var t in o.Spots) {
                                var nestedGeometry = GetSpotGeometry(t, wght);
                                if (!nestedGeometry.IsEmpty())
                                    mb = Geometry.Combine(mb, nestedGeometry, GeometryCombineMode.Union, Transform.Identity);
                            }
                        }

                    }
                }
                return mb;
            }
        }
        #endregion
    }

    internal class Helpers {
        public static RectangleGeometry GetRectGeometry(Size size) => new RectangleGeometry(new Rect(size));

        /// <summary>
        /// Starts the figure at the first point and adds a stroked line segment for each remaining
        /// point, using the even-odd fill rule. An empty sequence makes First throw
        /// InvalidOperationException.
        /// </summary>
        public static PathGeometry GetPathGeometry(IEnumerable<Shapes.Point> collection, bool closed) {
            return new PathGeometry(new[] { new PathFigure((System.Windows.Point)collection.First(), collection.Skip(1).Select(o => new LineSegment((System.Windows.Point)o, true)), closed) }, FillRule.EvenOdd, Transform.Identity);
        }

        /// <summary>
        /// The minimum surface count for a deepness is its integer value plus one.
        /// </summary>
        public static Int32 GetMinCountForDeepnessType(DeepnessType deepness) => ((Int32)deepness) + 1;

        /// <summary>
        /// Unions every intersection of k surfaces, with k from 1 for Primary up to 4 for
        /// Quaternary, so the result is the area covered by at least k surfaces. n surfaces give
        /// n-choose-k intersections; e.g. 4 surfaces at Secondary give 6 pairs. Fewer than k
        /// surfaces give no combinations and an empty result.
        /// </summary>
        public static Geometry GetDeepnessCombination(List<Geometry> list, DeepnessType deepness) {
            List<Geometry> res;
            Geometry temp;
            switch (deepness) {
                case DeepnessType.Primary:
                    res = list;
                    break;
                case DeepnessType.Secondary:
                    res = new List<Geometry>();
                    for (Int32 i = 0; i < list.Count; ++i)
                        for (Int32 j = i + 1; j < list.Count; ++j) {
                            temp = list[i];
                            temp = Geometry.Combine(temp, list[j], GeometryCombineMode.Intersect, Transform.Identity);
                            res.Add(temp);
                        }
                    break;
                case DeepnessType.Tertiary:
                    res = new List<Geometry>();
                    for (Int32 i = 0; i < list.Count; ++i)
                        for (Int32 j = i + 1; j < list.Count; ++j)
                            for (Int32 k = j + 1; k < list.Count; ++k) {
                                temp = list[i];
                                temp = Geometry.Combine(temp, list[j], GeometryCombineMode.Intersect, Transform.Identity);
                                temp = Geometry.Combine(temp, list[k], GeometryCombineMode.Intersect, Transform.Identity);
                                res.Add(temp);
                            }
                    break;
                case DeepnessType.Quaternary:
                    res = new List<Geometry>();
                    for (Int32 i = 0; i < list.Count; ++i)
                        for (Int32 j = i + 1; j < list.Count; ++j)
                            for (Int32 k = j + 1; k < list.Count; ++k)
                                for (Int32 l = k + 1; l < list.Count; ++l) {
                                    temp = list[i];
                                    temp = Geometry.Combine(temp, list[j], GeometryCombineMode.Intersect, Transform.Identity);
                                    temp = Geometry.Combine(temp, list[k], GeometryCombineMode.Intersect, Transform.Identity);
                                    temp = Geometry.Combine(temp, list[l], GeometryCombineMode.Intersect, Transform.Identity);
                                    res.Add(temp);
                                }
                    break;
                default:
                    throw new ParameterException(nameof(deepness), deepness);
            }
            // Starting from Geometry.Empty and skipping empty pieces means that no combinations
            // produce an empty geometry.
            Geometry aggregate = Geometry.Empty;
            foreach (var o in res) {
                if (!o.IsEmpty())
                    aggregate = Geometry.Combine(aggregate, o, GeometryCombineMode.Union, Transform.Identity);
            }
            return aggregate;
        }
    }
}
