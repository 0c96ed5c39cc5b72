/*
 * Splits a range heatmap render into contiguous bands of contour levels, renders the bands in
 * parallel and stitches their layers back into one frozen layer set. It falls back to a single
 * renderer call whenever splitting isn't attempted or doesn't validate. Build checks its inputs
 * and only tries banding for at least 24 surfaces, 8 levels and 2 processors. BuildByBands plans
 * bands from per-level triangle costs, takes each level's color from a one-surface probe render,
 * runs BandRenderer over the bands with Parallel.For and hands the per-band layer lists to
 * Assemble. Each band owns its own layer list, and BandProgress merges the bands' progress under a
 * lock into one weighted report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LorlaTo.Core.Heatmaps.Models;
using LorlaTo.Core.Heatmaps.Render;
using LorlaTo.Core.Heatmaps.Shapes;

namespace LorlaTo.ViewModels.Survey
{
    public static class RangeLayerSetBuilder
    {
        /// <summary>
        /// Caps how many levels one band may hold, however cheap they are.
        /// </summary>
        private const int MAXIMUM_LEVELS_PER_BAND = 16;
        /// <summary>
        /// Work units, triangles summed over levels, that each worker must have; less total work
        /// lowers the worker count.
        /// </summary>
        private const double MINIMUM_WORK_PER_THREAD = 2000;
        /// <summary>
        /// Total work at or above this allows up to 8 workers and 4 bands per worker instead of 4
        /// and 2.
        /// </summary>
        private const double LARGE_WORK_THRESHOLD = 500000;
        private const int MINIMUM_SURFACE_COUNT = 24;
        private const int MINIMUM_LEVEL_COUNT = 8;
        private const int PROGRESS_SCALE = 1000;
        /// <summary>
        /// Largest gap allowed between a band layer's tag and the level it is expected to stand
        /// for.
        /// </summary>
        private const double TAG_TOLERANCE = 1e-6;

        /// <summary>
        /// Gives the second level of the range as the weight and succeeds only when the range has
        /// at least MINIMUM_LEVEL_COUNT levels; otherwise weight is 0 and false is returned. A null
        /// range throws rather than returning false.
        /// </summary>
        public static bool TryGetMinimumRelevantWeight(RangeVisualizationParameters range, out double weight)
        {
            if (null == range)
            {
                throw new BaseFramework.Exceptions.ParameterException("range", range);
            }

            var levels = range.ToList();
            var valid = MINIMUM_LEVEL_COUNT <= levels.Count;
            weight = valid ? levels[1] : 0;
            return valid;
        }

        /// <summary>
        /// Throws ParameterException for a null renderer, range, picker or surfaces; progress may
        /// be null. The banded path returns null rather than throwing when its plan, colors or
        /// assembly don't work out, and the whole range is then rendered by one call here.
        /// </summary>
        public static LayerSet Build(HeatmapRenderer renderer, RangeVisualizationParameters range, GradientColorPicker picker, IReadOnlyList<WeightedTriangulation> surfaces, DeepnessType deepness, System.Windows.Size size, Progress progress)
        {
            if (null == renderer)
            {
                throw new BaseFramework.Exceptions.ParameterException("renderer", renderer);
            }

            if (null == range)
            {
                throw new BaseFramework.Exceptions.ParameterException("range", range);
            }

            if (null == picker)
            {
                throw new BaseFramework.Exceptions.ParameterException("picker", picker);
            }

            if (null == surfaces)
            {
                throw new BaseFramework.Exceptions.ParameterException("surfaces", surfaces);
            }

            LayerSet result = null;
            var levels = range.ToList();
            if (MINIMUM_SURFACE_COUNT <= surfaces.Count &&
                MINIMUM_LEVEL_COUNT <= levels.Count &&
                2 <= Environment.ProcessorCount)
            {
                result = BuildByBands(renderer, range, picker, surfaces, deepness, size, progress, levels);
            }

            if (null == result)
            {
                result = renderer.GetRangeVisualizationLayerSet(range, picker, surfaces, deepness, size, progress);
            }

            return result;
        }

        /// <summary>
        /// Returns null when no band plan is made, when the probe colors can't be read, or when a
        /// band render fails without cancellation, so the caller falls back.
        /// </summary>
        private static LayerSet BuildByBands(HeatmapRenderer renderer, RangeVisualizationParameters range, GradientColorPicker picker, IReadOnlyList<WeightedTriangulation> surfaces, DeepnessType deepness, System.Windows.Size size, Progress progress, List<double> levels)
        {
            LayerSet result = null;
            // A null progress still yields a token, so the cancellation checks below run
            // unconditionally.
            var token = null == progress ? CancellationToken.None : progress.Token;
            int workerCount;
            var bands = CreateBandPlan(levels, surfaces, token, out workerCount);
            if (0 < bands.Count)
            {
                var colors = GetLevelColors(renderer, range, picker, surfaces, deepness, size, levels);
                if (null != colors)
                {
                    var worker = new BandRenderer(renderer, picker, deepness, size, levels, bands, new BandProgress(progress, bands), token);
                    // Workers are capped at the band count, since Parallel.For can never use more
                    // than one per band.
                    var options = new ParallelOptions { CancellationToken = token, MaxDegreeOfParallelism = Math.Min(workerCount, bands.Count) };
                    try
                    {
                        Parallel.For(0, bands.Count, options, worker.Execute);
                        result = Assemble(levels, colors, bands);
                    }
                    catch (AggregateException)
                    {
                        // If the failure came with a cancelled token, this rethrows it as
                        // cancellation instead of falling back to a full single-call render.
                        token.ThrowIfCancellationRequested();
                        result = null;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Renders one probe surface whose weight everywhere lies one above the top level, so it
        /// should reach every level and yield one layer per level; each layer's solid brush color
        /// becomes that level's color. Returns null if the layer count differs from the level count
        /// or any brush isn't a SolidColorBrush. Assemble uses these colors, not those of the band
        /// layers, which are rendered over narrower ranges.
        /// </summary>
        private static List<System.Windows.Media.Color> GetLevelColors(HeatmapRenderer renderer, RangeVisualizationParameters range, GradientColorPicker picker, IReadOnlyList<WeightedTriangulation> surfaces, DeepnessType deepness, System.Windows.Size size, List<double> levels)
        {
            var probe = new WeightedTriangulation(surfaces[0].Triangulation, GetConstantWeight, levels[levels.Count - 1] + 1);
            var layers = renderer.GetRangeVisualizationLayerSet(range, picker, new[] { probe }, deepness, size, null);
            var result = new List<System.Windows.Media.Color>(levels.Count);
            var valid = layers.Count == levels.Count;
            foreach (var layer in layers)
            {
                if (valid && layer.Brush is System.Windows.Media.SolidColorBrush brush)
                {
                    result.Add(brush.Color);
                }
                else
                {
                    valid = false;
                }
            }

            return valid ? result : null;
        }

        private static List<Band> CreateBands(List<double> levels, IReadOnlyList<WeightedTriangulation> surfaces)
        {
            int workerCount;
            return CreateBandPlan(levels, surfaces, CancellationToken.None, out workerCount);
        }

        /// <summary>
        /// Levels above the highest MaxWeight of any surface are left out, and no bands are made
        /// unless at least MINIMUM_LEVEL_COUNT levels remain and at least two workers are
        /// affordable. Bands are then cut greedily from level 0 upward, each holding at most
        /// MAXIMUM_LEVELS_PER_BAND levels and growing while within the budget, so together they
        /// cover levels 0 through last once each, in order.
        /// </summary>
        private static List<Band> CreateBandPlan(List<double> levels, IReadOnlyList<WeightedTriangulation> surfaces, CancellationToken token, out int workerCount)
        {
            var result = new List<Band>();
            workerCount = 1;
            token.ThrowIfCancellationRequested();
            var maximum = surfaces.Max(surface => surface.MaxWeight);
            var last = levels.Count - 1;
            // Relies on ascending levels: walks back from the top to the highest level some
            // surface reaches.
            while (0 < last && maximum < levels[last])
            {
                last--;
            }

            if (MINIMUM_LEVEL_COUNT <= last + 1)
            {
                var costs = EstimateLevelCosts(levels, surfaces, last, token);
                var total = costs.Sum();
                workerCount = GetWorkerCount(total);
                if (2 <= workerCount)
                {
                    // The per-band budget is total cost over the target band count: workers times
                    // 2, or times 4 for large totals, capped at last. Example: total 100000 with 4
                    // workers and last 11 gives 100000 / min(11, 8) = 12500.
                    var maximumBudget = total / Math.Min(last, workerCount * (total < LARGE_WORK_THRESHOLD ? 2 : 4));
                    var begin = 0;
                    while (begin <= last)
                    {
                        token.ThrowIfCancellationRequested();
                        // The first band always takes levels 0 and 1 together, even past the
                        // budget; later bands start with one level.
                        var end = begin == 0 ? 1 : begin;
                        var weight = costs[begin];
                        if (begin == 0)
                        {
                            weight += costs[1];
                        }

                        while (end < last && end - begin + 1 < MAXIMUM_LEVELS_PER_BAND && weight + costs[end + 1] <= maximumBudget)
                        {
                            end++;
                            weight += costs[end];
                        }

                        // Band 0 renders every surface; later bands render only surfaces whose
                        // MaxWeight reaches their first level.
                        var reaching = begin == 0 ? new List<WeightedTriangulation>(surfaces) : GetSurfacesReaching(surfaces, levels[begin]);
                        if (0 < begin)
                        {
                            // Later bands also render the level below Begin (see Band.Start), so
                            // that extra level's cost on the reaching surfaces is added to the
                            // weight that BandProgress uses.
                            weight += reaching.Sum(surface => Math.Max(1, surface.Triangulation.Triangles.Count()));
                        }

                        result.Add(new Band(begin, end, reaching, weight));
                        begin = end + 1;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Each surface costs its triangle count, at least 1, at level 0 and at each consecutive
        /// level from 1 up to last that does not exceed its MaxWeight. Example: a 50-triangle
        /// surface with MaxWeight 3 and levels 0, 1, 2, 4 adds 50 to costs 0, 1 and 2 only.
        /// </summary>
        private static double[] EstimateLevelCosts(List<double> levels, IReadOnlyList<WeightedTriangulation> surfaces, int last, CancellationToken token)
        {
            var result = new double[last + 1];
            foreach (var surface in surfaces)
            {
                token.ThrowIfCancellationRequested();
                var cost = Math.Max(1, surface.Triangulation.Triangles.Count());
                result[0] += cost;
                for (var index = 1; index <= last && levels[index] <= surface.MaxWeight; index++)
                {
                    result[index] += cost;
                }
            }

            return result;
        }

        /// <summary>
        /// Workers are limited to one less than the processor count, to 4 or 8 by total size, and
        /// to one per MINIMUM_WORK_PER_THREAD of work, never below 1. Example: total 100000 on 8
        /// processors gives min(4, 7) = 4 and 100000 / 2000 = 50, so 4; a total of 3000 gives 1,
        /// and no bands are planned.
        /// </summary>
        private static int GetWorkerCount(double total)
        {
            var processors = Math.Max(1, Math.Min(total < LARGE_WORK_THRESHOLD ? 4 : 8, Environment.ProcessorCount - 1));
            var affordable = Math.Max(1, (int) Math.Min(int.MaxValue, total / MINIMUM_WORK_PER_THREAD));
            return Math.Min(processors, affordable);
        }

        /// <summary>
        /// Keeps, in input order, the surfaces whose MaxWeight is at least the level.
        /// </summary>
        private static List<WeightedTriangulation> GetSurfacesReaching(IReadOnlyList<WeightedTriangulation> surfaces, double level)
        {
            var result = new List<WeightedTriangulation>();
            for (var index = 0; index < surfaces.Count; index++)
            {
                if (level <= surfaces[index].MaxWeight)
                {
                    result.Add(surfaces[index]);
                }
            }

            return result;
        }

        /// <summary>
        /// Band layer i stands for level Begin + i and must carry a double Tag within TAG_TOLERANCE
        /// of that level, and each band must give exactly End - Begin + 1 layers. Geometry comes
        /// from the bands and colors from GetLevelColors. Any mismatch returns null instead of a
        /// partial set; only a complete set is frozen.
        /// </summary>
        private static LayerSet Assemble(List<double> levels, List<System.Windows.Media.Color> colors, List<Band> bands)
        {
            var result = new LayerSet(levels.Count);
            var valid = true;
            for (var index = 0; valid && index < bands.Count; index++)
            {
                for (var position = 0; valid && position < bands[index].Layers.Count; position++)
                {
                    var level = bands[index].Begin + position;
                    var layer = bands[index].Layers[position];
                    if (level <= bands[index].End && layer.Tag is double tag && Math.Abs(tag - levels[level]) <= TAG_TOLERANCE)
                    {
                        result.PushLayerFrom(layer.Geometry, colors[level], levels[level]);
                    }
                    else
                    {
                        valid = false;
                    }
                }

                var expected = bands[index].End - bands[index].Begin + 1;
                if (valid && bands[index].Layers.Count != expected)
                {
                    valid = false;
                }
            }

            if (valid)
            {
                result.Freeze();
            }

            return valid ? result : null;
        }

        /// <summary>
        /// Ignores the point and returns the first extra parameter as the weight; GetLevelColors
        /// pairs it with a value one above the top level.
        /// </summary>
        private static double GetConstantWeight(Point point, params object[] parameters)
        {
            return (double) parameters[0];
        }

        /// <summary>
        /// A contiguous run of levels Begin..End planned for one worker, with the surfaces it
        /// renders, a progress weight of at least 1 and the layers its worker fills in.
        /// </summary>
        private class Band
        {
            private readonly int m_Begin;
            private readonly int m_End;
            private readonly List<WeightedTriangulation> m_Surfaces;
            private readonly List<Layer> m_Layers;
            private readonly double m_Weight;

            public int Begin
            {
                get { return m_Begin; }
            }

            public int End
            {
                get { return m_End; }
            }

            /// <summary>
            /// First level actually rendered: one below Begin, except for band 0; BandRenderer
            /// drops the layers before Begin.
            /// </summary>
            public int Start
            {
                get { return 0 == m_Begin ? 0 : m_Begin - 1; }
            }

            public List<WeightedTriangulation> Surfaces
            {
                get { return m_Surfaces; }
            }

            public List<Layer> Layers
            {
                get { return m_Layers; }
            }

            public double Weight
            {
                get { return m_Weight; }
            }

            public Band(int begin, int end, List<WeightedTriangulation> surfaces, double weight)
            {
                m_Begin = begin;
                m_End = end;
                m_Surfaces = surfaces;
                m_Layers = new List<Layer>();
                m_Weight = Math.Max(1, weight);
            }
        }

        /// <summary>
        /// Merges per-band fractions into one report on the outer progress, weighting each band by
        /// its Weight. Fractions are clamped to 0..1 and never go back down; the lock is needed
        /// because Parallel.For workers update concurrently.
        /// </summary>
        private class BandProgress
        {
            private readonly Progress m_Outer;
            private readonly double[] m_Weights;
            private readonly double[] m_Fractions;
            private readonly double m_TotalWeight;
            private readonly object m_SyncRoot;

            public BandProgress(Progress outer, IReadOnlyList<Band> bands)
            {
                m_Outer = outer;
                m_Weights = new double[bands.Count];
                m_Fractions = new double[bands.Count];
                m_SyncRoot = new object();
                for (var index = 0; index < bands.Count; index++)
                {
                    m_Weights[index] = bands[index].Weight;
                    m_TotalWeight += m_Weights[index];
                }
            }

            public void Update(int index, double fraction)
            {
                lock (m_SyncRoot)
                {
                    m_Fractions[index] = Math.Max(m_Fractions[index], Math.Min(1, Math.Max(0, fraction)));

                    if (null != m_Outer && 0 < m_TotalWeight)
                    {
                        double fractionsSum = 0;
                        for (var i = 0; i < m_Fractions.Length; i++)
                            fractionsSum += m_Weights[i] * m_Fractions[i];
                        // Example: bands weighted 3 and 1 at fractions 1 and 0.5 give (3 + 0.5) /
                        // 4 = 0.875, reported as 875 of 1000.
                        m_Outer.Report(PROGRESS_SCALE, (int) (1000 * Math.Min(1, fractionsSum / m_TotalWeight)));
                    }
                }
            }
        }

        /// <summary>
        /// Binds a band index to the shared BandProgress so each band's renderer progress events
        /// land in its own slot.
        /// </summary>
        private class BandProgressHandler
        {
            private readonly BandProgress m_Parent;
            private readonly int m_Index;

            public BandProgressHandler(BandProgress parent, int index)
            {
                m_Parent = parent;
                m_Index = index;
            }

            public void Handle(object sender, ProgressEventArgs args)
            {
                // Uses Done / Total when Total is positive, otherwise the reported percentage.
                m_Parent.Update(m_Index, 0 < args.Total ? args.Done / (double) args.Total : args.Percentage / 100);
            }
        }

        /// <summary>
        /// Holds what every band render shares; Parallel.For runs Execute once per band index, and
        /// it writes only to that band's Layers list.
        /// </summary>
        private class BandRenderer
        {
            private readonly HeatmapRenderer m_Renderer;
            private readonly GradientColorPicker m_Picker;
            private readonly DeepnessType m_Deepness;
            private readonly System.Windows.Size m_Size;
            private readonly List<double> m_Levels;
            private readonly List<Band> m_Bands;
            private readonly BandProgress m_Progress;
            private readonly CancellationToken m_Token;

            public BandRenderer(HeatmapRenderer renderer, GradientColorPicker picker, DeepnessType deepness, System.Windows.Size size, List<double> levels, List<Band> bands, BandProgress progress, CancellationToken token)
            {
                m_Renderer = renderer;
                m_Picker = picker;
                m_Deepness = deepness;
                m_Size = size;
                m_Levels = levels;
                m_Bands = bands;
                m_Progress = progress;
                m_Token = token;
            }

            public void Execute(int index)
            {
                m_Token.ThrowIfCancellationRequested();
                var band = m_Bands[index];
                if (0 < band.Surfaces.Count)
                {
                    // Renders the band's sub-range from Start to End in End - Start steps,
                    // reporting through the band's own handler and the shared token.
                    var range = new RangeVisualizationParameters(m_Levels[band.Start], m_Levels[band.End], band.End - band.Start);
                    var layers = m_Renderer.GetRangeVisualizationLayerSet(range, m_Picker, band.Surfaces, m_Deepness, m_Size, new Progress(new BandProgressHandler(m_Progress, index).Handle, m_Token, null));
                    // offset is 1 for later bands and 0 for band 0, so the layer for the level
                    // below Begin is skipped.
                    var offset = band.Begin - band.Start;
                    var position = 0;
                    foreach (var layer in layers)
                    {
                        if (offset <= position)
                        {
                            // Freezing lets the geometry be read on threads other than this
                            // worker's, as WPF Freezables require.
                            if (layer.Geometry.CanFreeze && !layer.Geometry.IsFrozen)
                            {
                                layer.Geometry.Freeze();
                            }

                            band.Layers.Add(layer);
                        }

                        position++;
                    }
                }

                // Marks the band complete even when it had no surfaces, so the total can reach
                // 1000.
                m_Progress.Update(index, 1);
            }
        }
    }
}
