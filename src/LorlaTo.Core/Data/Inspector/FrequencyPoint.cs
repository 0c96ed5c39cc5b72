/*
 * Immutable x/y pair for one vertex of a frequency diagram: the frequency on the horizontal axis
 * and the displayed value on the vertical one.
 */
using System.Diagnostics;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core.Data.Inspector
{
	/// <summary>
	/// Class containing information about a diagram point.
	/// </summary>
	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public class FrequencyPoint
	{
		/// <summary>
		/// Both coordinates are fixed at construction, so a point handed out in a Points snapshot
		/// cannot change afterwards.
		/// </summary>
		private readonly double m_Frequency;
		private readonly double m_Value;

		/// <summary>
		/// Gets an X coordinate (channel).
		/// </summary>
		public double Frequency
		{
			get
			{
				return m_Frequency;
			}
		}

		/// <summary>
		/// Gets an Y coordinate.
		/// </summary>
		public double Value
		{
			get
			{
				return m_Value;
			}
		}

		/// <summary>
		/// Creates new instance of the class.
		/// </summary>
		/// <param name="frequency">An X coordinate.</param>
		/// <param name="value">A Y coordinate.</param>
		public FrequencyPoint(double frequency, double value)
		{
			m_Frequency = frequency;
			m_Value = value;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// Both coordinates are shown with at most two decimals. Example: 2406.125 is shown as
			// "2406.13", and 4.0 is shown as "4".
			return this.GetDebugName()
				.And(m_Frequency.ToString("#0.##"))
				.And(m_Value.ToString("#0.##"));
		}
	}
}
