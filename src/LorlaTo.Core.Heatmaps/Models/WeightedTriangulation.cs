using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

using LorlaTo.Core.Heatmaps.Shapes;

namespace LorlaTo.Core.Heatmaps.Models
{
	/// <summary>
	/// Represents a triangulation that is weighted along the triangulation points.
	/// </summary>
	[DebuggerDisplay(nameof(WeightedTriangulation) + ": {m_Triangulation.Points.Count} Point(s), MinWeight={m_MinWeight:#0.#}, MaxWeight={m_MaxWeight:#0.#}")]
	public class WeightedTriangulation
	{
		/// <summary>
		/// A weight function description.
		/// </summary>
		/// <param name="point">A point to calculate weight in.</param>
		/// <param name="parameters">A set of the WeightFunction's extra parameters.</param>
		/// <returns>A power value in the specified point.</returns>
		public delegate double WeightFunction(Point point, params object[] parameters);

		/// <summary>
		/// A triangulation that are the weight values took of
		/// </summary>
		private readonly ITriangulation m_Triangulation;

		/// <summary>
		/// A weight function result: map of point to weight value pairs.
		/// </summary>
		private readonly Dictionary<Point, double> m_Weights;

		/// <summary>
		/// Minimal weight value.
		/// </summary>
		private readonly double m_MinWeight;

		/// <summary>
		/// Maximal weight value.
		/// </summary>
		private readonly double m_MaxWeight;

		/// <summary>
		/// Gets the triangulation that are the weight values took of.
		/// </summary>
		public ITriangulation Triangulation => m_Triangulation;

		/// <summary>
		/// Gets a weight function result: readonly map of point to weight value pairs.
		/// </summary>
		public IReadOnlyDictionary<Point, double> Weights => new ReadOnlyDictionary<Point, double>(m_Weights);

		/// <summary>
		/// Gets a minimal weight value.
		/// </summary>
		public double MinWeight => m_MinWeight;

		/// <summary>
		/// Gets a maximal weight value.
		/// </summary>
		public double MaxWeight => m_MaxWeight;


		/// <summary>
		/// Initializes a new instance of the <see cref="WeightedTriangulation"/> class.
		/// </summary>
		/// <param name="triangulation">A triangulation that are the weight values took of.</param>
		/// <param name="function">A weight function.</param>
		/// <param name="parameters">A set of the WeightFunction's extra parameters.</param>
		public WeightedTriangulation(ITriangulation triangulation, WeightFunction function, params object[] parameters)
		{
			if (triangulation == null) {
				throw new ParameterException(nameof(triangulation), triangulation);
			}

			if (function == null) {
				throw new ParameterException(nameof(function), function);
			}

			m_Triangulation = triangulation;
			// Capacity matches the point count. Each point gets exactly one weight.
			m_Weights = new Dictionary<Point, double>(triangulation.Points.Count);
			// The bounds start at the opposite extremes so the first weight replaces both. With no
			// points they stay at double.MaxValue and double.MinValue.
			m_MinWeight = double.MaxValue;
			m_MaxWeight = double.MinValue;

			try {
				double weight;

				foreach (var point in triangulation.Points) {
					// The same parameters array is passed to every call.
					weight = function(point, parameters);

					// Duplicate points make Add throw. That exception, like any exception thrown
					// by the function, is rethrown below as a ParameterException for the function.
					m_Weights.Add(point, weight);
					// A NaN weight passes through Math.Min and Math.Max. Once one NaN is seen,
					// both bounds stay NaN.
					m_MinWeight = Math.Min(m_MinWeight, weight);
					m_MaxWeight = Math.Max(weight, m_MaxWeight);
				}
			}
			catch (Exception exc) {
				throw new ParameterException(nameof(function), function, exc);
			}
		}


		/// <summary>
		/// Represents the weighted triangulation as string.
		/// </summary>
		/// <returns>A string that represents the weighted triangulation.</returns>
		public override string ToString() => this.GetDebugName()
			.And($"{m_Triangulation.Points.Count} point(s)")
			.AndNamed("MinWeight", m_MinWeight.ToString("#0.#"))
			.AndNamed("MaxWeight", m_MaxWeight.ToString("#0.#"));
	}
}
