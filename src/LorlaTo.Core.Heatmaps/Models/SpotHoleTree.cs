using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;


namespace LorlaTo.Core.Heatmaps.Models
{
	/// <summary>
	/// Implements a hole based on SpotHoleTree.
	/// </summary>
	[DebuggerDisplay(nameof(SpotHoleTree) + ",{Spots,nq}: Weight={m_Weight:#0.#####}, {m_Spots.Count} spot(s)")]
	public sealed class SpotHoleTree
	{
		/// <summary>
		/// Weight of the hole, in fractions.
		/// </summary>
		private readonly double m_Weight;

		/// <summary>
		/// Hole spots.
		/// </summary>
		private readonly List<Spot> m_Spots;

		/// <summary>
		/// Value indicating whether this hole has inner spots.
		/// </summary>
		private readonly bool m_HasSpots;


		/// <summary>
		/// Gets weight of this hole, in fraction.
		/// </summary>
		public double Weight => m_Weight;

		/// <summary>
		/// Gets hole spots.
		/// </summary>
		public IEnumerable<Spot> Spots => m_Spots.AsReadOnly();

		/// <summary>
		/// Gets a value indicating whether this hole has inner spots.
		/// </summary>
		public bool HasSpots => m_HasSpots;


		/// <summary>
		/// Initializes a new instance of the <see cref="SpotHoleTree"/> class.
		/// </summary>
		/// <param name="weight">Hole weight.</param>
		/// <param name="spots">Spots.</param>
		public SpotHoleTree(double weight, IEnumerable<Spot> spots = null)
		{
			if (double.IsNaN(weight) || double.IsInfinity(weight)) {
				throw new ParameterException(nameof(weight), weight);
			}

			// The null check enumerates the sequence once and the copy below enumerates it again.
			if (spots != null && spots.Any(o => o == null)) {
				throw new ParameterException(nameof(spots), spots);
			}

			m_Weight = weight;
			// A null sequence becomes an empty list. The copy keeps later changes to the caller's
			// sequence out of this hole.
			m_Spots = new List<Spot>(spots ?? Enumerable.Empty<Spot>());
			// This flag is fixed at construction. That is sound only because the list is never
			// changed afterwards.
			m_HasSpots = m_Spots.Count != 0;
		}

		/// <summary>
		/// Represents the hole as string.
		/// </summary>
		/// <returns>A string that represents the hole.</returns>
		public override string ToString() => this.GetDebugName()
			.AndNamed("Weight", m_Weight.ToString("#0.#####"))
			.And($"has {m_Spots.Count} spot(s)");
	}
}
