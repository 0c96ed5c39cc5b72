using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;


namespace LorlaTo.Core.Heatmaps.Models
{
	/// <summary>
	/// Implements a hole based on Isoline.
	/// </summary>
	[DebuggerDisplay(nameof(Hole) + ",{Spots,nq}")]
	public sealed class Hole
	{
		/// <summary>
		/// Isoline.
		/// </summary>
		private readonly Isoline m_Isoline;

		/// <summary>
		/// Hole spots.
		/// </summary>
		private readonly List<Spot> m_Spots;

		/// <summary>
		/// Value indicating whether this hole has inner spots.
		/// </summary>
		private readonly bool m_HasSpots;


		/// <summary>
		/// Gets the isoline.
		/// </summary>
		public Isoline Isoline => m_Isoline;

		/// <summary>
		/// Gets hole spots.
		/// </summary>
		public IEnumerable<Spot> Spots => m_Spots.AsReadOnly();

		/// <summary>
		/// Gets a value indicating whether this hole has inner spots.
		/// </summary>
		public bool HasSpots => m_HasSpots;


		/// <summary>
		/// Initializes a new instance of the <see cref="Hole"/> class.
		/// </summary>
		/// <param name="isoline">Isoline.</param>
		/// <param name="spots">Spots.</param>
		public Hole(Isoline isoline, IEnumerable<Spot> spots = null)
		{
			if (isoline == null) {
				throw new ParameterException(nameof(isoline), isoline);
			}

			// The null check enumerates the sequence once and the copy below enumerates it again.
			if (spots != null && spots.Any(o => o == null)) {
				throw new ParameterException(nameof(spots), spots);
			}

			m_Isoline = isoline;
			// A null sequence becomes an empty list, and the copy is separate from the caller's
			// sequence.
			m_Spots = new List<Spot>(spots ?? Enumerable.Empty<Spot>());
			// This flag is fixed at construction, which matches the list never being changed
			// afterwards.
			m_HasSpots = m_Spots.Count != 0;
		}

		/// <summary>
		/// Represents the hole as string.
		/// </summary>
		/// <returns>A string that represents the hole.</returns>
		public override string ToString() => this.GetDebugName()
			.And($"has {m_Spots.Count} spot(s)");
	}
}
