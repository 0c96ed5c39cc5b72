using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;


namespace LorlaTo.Core.Heatmaps.Models
{
	/// <summary>
	/// Implements a spot based on Isoline.
	/// </summary>
	[DebuggerDisplay(nameof(Spot) + ",{Holes,nq}")]
	public sealed class Spot
	{
		/// <summary>
		/// Isoline.
		/// </summary>
		private readonly Isoline m_Isoline;

		/// <summary>
		/// Inner holes.
		/// </summary>
		private readonly List<Hole> m_Holes;

		/// <summary>
		/// Value indicating whether this spot has inner holes.
		/// </summary>
		private readonly bool m_HasHoles;


		/// <summary>
		/// Gets the isoline.
		/// </summary>
		public Isoline Isoline => m_Isoline;

		/// <summary>
		/// Gets inner holes.
		/// </summary>
		public IEnumerable<Hole> Holes => m_Holes.AsReadOnly();

		/// <summary>
		/// Gets a value indicating whether this spot has inner holes.
		/// </summary>
		public bool HasHoles => m_HasHoles;


		/// <summary>
		/// Initializes a new instance of the <see cref="Spot"/> class.
		/// </summary>
		/// <param name="isoline">Isoline.</param>
		/// <param name="holes">Holes.</param>
		public Spot(Isoline isoline, IEnumerable<Hole> holes = null)
		{
			if (isoline == null) {
				throw new ParameterException(nameof(isoline), isoline);
			}

			// The null check enumerates the sequence once and the copy below enumerates it again.
			if (holes != null && holes.Any(o => o == null)) {
				throw new ParameterException(nameof(holes), holes);
			}

			m_Isoline = isoline;
			// A null sequence becomes an empty list, and the copy is separate from the caller's
			// sequence.
			m_Holes = new List<Hole>(holes ?? Enumerable.Empty<Hole>());
			// This flag is fixed at construction, which matches the list never being changed
			// afterwards.
			m_HasHoles = m_Holes.Count != 0;
		}

		/// <summary>
		/// Represents the spot as string.
		/// </summary>
		/// <returns>A string that represents the spot.</returns>
		public override string ToString() => this.GetDebugName()
			.And($"has {m_Holes.Count} hole(s)");
	}
}
