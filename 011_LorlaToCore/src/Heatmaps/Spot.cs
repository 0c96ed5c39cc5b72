#region Using

using System.Collections.Generic;
using System.Linq;
using BaseFramework.Core.Exceptions;

#endregion

namespace LorlaTo.Core.Heatmaps
{
    /// <summary>
    /// Represents the spot.
    /// </summary>
    public sealed class Spot
    {
        #region Fields

        private readonly Isoline m_Isoline;
        private readonly List<Hole> m_Holes;

        private readonly bool m_HasHoles;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the outer isoline.
        /// </summary>
        public Isoline Isoline => m_Isoline;

        /// <summary>
        /// Gets the collection of holes.
        /// </summary>
        public IEnumerable<Hole> Holes => m_Holes.AsReadOnly();

        /// <summary>
        /// Gets a value indicating whether the spot has holes.
        /// </summary>
        public bool HasHoles => m_HasHoles;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Spot"/> class.
        /// </summary>
        public Spot(Isoline isoline, IEnumerable<Hole> holes = null)
        {
            // Holes may be null, which means none. A null entry inside holes is rejected.
            if (isoline == null)
                throw new ParameterException(nameof(isoline), isoline);

            if (holes != null && holes.Any(o => o == null))
                throw new ParameterException(nameof(holes), holes);

            m_Isoline = isoline;
            // The holes are copied, so later changes to the caller's sequence do not reach this
            // spot.
            m_Holes = new List<Hole>(holes ?? Enumerable.Empty<Hole>());

            m_HasHoles = m_Holes.Count != 0;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString() => $"{nameof(Spot)}: has {m_Holes.Count} hole(s)";

        #endregion
    }
}
