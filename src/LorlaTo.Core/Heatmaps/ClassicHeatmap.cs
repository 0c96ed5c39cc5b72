/*
 * Heatmap data stored as a dictionary from each point to a per-MAC dictionary of double values.
 */
using System.Collections.Generic;

namespace LorlaTo.Core.Heatmaps
{
    /// <summary>
    /// Maps heatmap points to values keyed by MAC address.
    /// </summary>
    public class ClassicHeatmap : Dictionary<LorlaTo.Core.Heatmaps.Shapes.Point, Dictionary<LorlaTo.Base.Entities.Mac, double>>
    {
        public ClassicHeatmap()
        {

        }
    }
}
