#region Using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BaseFramework.Core.Exceptions;

#endregion

namespace LorlaTo.Core.Heatmaps
{
	/// <summary>
	/// Represents the surface.
	/// </summary>
	public class Surface
	{
		#region Fields

		private readonly ITriangulation m_Triangulation;
		private readonly Dictionary<Point, double> m_Weights;

		private readonly double m_MinWeight;
		private readonly double m_MaxWeight;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the triangulation.
		/// </summary>
		public ITriangulation Triangulation => m_Triangulation;

		/// <summary>
		/// Gets the weights of points.
		/// </summary>
		public IReadOnlyDictionary<Point, double> Weights => new ReadOnlyDictionary<Point, double>(m_Weights);

		/// <summary>
		/// Gets the minimum weight.
		/// </summary>
		public double MinWeight => m_MinWeight;

		/// <summary>
		/// Gets the maximum weight.
		/// </summary>
		public double MaxWeight => m_MaxWeight;

		#endregion

		#region Surface members

		/// <summary>
		/// Initializes a new instance of the <see cref="Surface"/> class.
		/// </summary>
		public Surface(ITriangulation triangulation, WeightFunction function, params object[] parameters)
		{
			if (triangulation == null)
				throw new ParameterException(nameof(triangulation), triangulation);

			if (function == null)
				throw new ParameterException(nameof(function), function);

			m_Triangulation = triangulation;
			m_Weights = new Dictionary<Point, double>(triangulation.Points.Count);

			// The limits start at opposite extremes so the first weight replaces both. With no
			// points, MinWeight stays double.MaxValue and MaxWeight stays double.MinValue.
			m_MinWeight = double.MaxValue;
			m_MaxWeight = double.MinValue;

			// Any failure is wrapped as a ParameterException on function. This includes the
			// function throwing and duplicate points, which Dictionary.Add rejects.
			try
			{
				foreach (var point in triangulation.Points)
				{
					var weight = function(point, parameters);

					m_Weights.Add(point, weight);

					m_MinWeight = Math.Min(m_MinWeight, weight);
					m_MaxWeight = Math.Max(weight, m_MaxWeight);
				}
			}
			catch (Exception exception)
			{
				throw new ParameterException(nameof(function), function, exception);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			return $"{nameof(Surface)}: {m_Triangulation.Points.Count} point(s) :: MinWeight = {m_MinWeight:#0.#} :: MaxWeight = {m_MaxWeight:#0.#}";
		}

		#endregion

		#region Fields

		/// <summary>
		/// Represents a method that returns the weight of the point.
		/// </summary>
		public delegate double WeightFunction(Point point, params object[] parameters);

		#endregion
	}
}
