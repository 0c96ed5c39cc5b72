/*
 * Holds a finite layer value and an optional list of Spot objects. The constructor rejects a NaN
 * or infinite weight and any null spot, copies the spots and caches whether any exist.
 */
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Heatmaps
{
    /// <summary>
    ///     Represents the heatmap layer based on <see cref="Weight" />
    /// </summary>
    public sealed class HeatmapLayer
    {
        private readonly double m_Weight;
        private readonly List<Spot> m_Spots;
        private readonly bool m_HasSpots;

        public double Weight => m_Weight;
        /// <summary>
        /// Each read wraps the private list in a new read-only view, so callers cannot change the
        /// copied spots.
        /// </summary>
        public IEnumerable<Spot> Spots => m_Spots.AsReadOnly();
        public bool HasSpots => m_HasSpots;

        public HeatmapLayer(double weight, IEnumerable<Spot> spots = null)
        {
            if (double.IsNaN(weight) || double.IsInfinity(weight))
            {
                throw new ParameterException(nameof(weight), weight);
            }

            if (spots != null)
            {
                if (spots.Any(o => o == null))
                {
                    throw new ParameterException(nameof(spots), spots);
                }
            }

            m_Weight = weight;
            m_Spots = new List<Spot>(spots ?? Enumerable.Empty<Spot>());
            m_HasSpots = m_Spots.Count != 0;
        }

        public override string ToString()
        {
            return $"{nameof(HeatmapLayer)}: {nameof(Weight)} = {m_Weight:#0.#####} :: has {m_Spots.Count} spot(s)";
        }
    }
}
