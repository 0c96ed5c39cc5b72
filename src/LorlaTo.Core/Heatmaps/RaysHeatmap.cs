/*
 * Maps each RouterBand to a list of FastHeatmapRegion, and is built either empty or as a copy of
 * an existing dictionary's entries.
 */
using System.Collections.Generic;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Heatmaps.Render;

namespace LorlaTo.Core.Heatmaps
{
    public class RaysHeatmap : Dictionary<RouterBand, List<FastHeatmapRegion>>
    {
        public RaysHeatmap() : base() { }
        public RaysHeatmap(IDictionary<RouterBand, List<FastHeatmapRegion>> dictionary) : base(dictionary) { }
    }
}
