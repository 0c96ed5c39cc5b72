/*
 * Pairs a required Isoline with an optional list of Spot objects. The constructor rejects a null
 * isoline or any null spot, copies the spots into a private list and caches whether it is empty.
 */
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Heatmaps
{
    /// <summary>Represents the quadrilateral-shaped hole on heatmap</summary>
    public sealed class Hole
    {
        /// <summary>Closed weight layer</summary>
        private readonly Isoline m_Isoline;
        private readonly List<Spot> m_Spots;
        private readonly bool m_HasSpots;

        public Isoline Isoline => m_Isoline;
        public IEnumerable<Spot> Spots => m_Spots.AsReadOnly();
        public bool HasSpots => m_HasSpots;

        public Hole(Isoline isoline, IEnumerable<Spot> spots = null)
        {
            if (isoline == null)
            {
                throw new ParameterException(nameof(isoline), isoline);
            }

            if (spots != null)
            {
                if (spots.Any(o => o == null))
                {
                    throw new ParameterException(nameof(spots), spots);
                }
            }

            m_Isoline = isoline;
            // A null spots argument yields an empty list, and later changes to the caller's
            // sequence do not reach this hole.
            m_Spots = new List<Spot>(spots ?? Enumerable.Empty<Spot>());
            m_HasSpots = m_Spots.Count != 0;
        }

        public override string ToString()
        {
            return $"{nameof(Hole)}: has {m_Spots.Count} spot(s)";
        }
    }
}
