/*
 * An immutable time/value pair that is ordered by time only, so points with equal times compare
 * equal whatever their values. TimeDiagram's binary searches depend on this ordering.
 */
using System;

namespace LorlaTo.Core.Data.Inspector {
	public class TimePoint : IComparable<TimePoint>, IComparable {
		public DateTime Time {
			get { return m_Time; }
		}
		public double Value {
			get { return m_Value; }
		}

		public TimePoint(DateTime time, double value) {
			m_Time = time;
			m_Value = value;
		}

		#region IComparable<TimePoint> Members
		public int CompareTo(object instance) {
			// Ascending comparison
			int result = instance is TimePoint point ? m_Time.CompareTo(point.m_Time) : 1;

			return result;
		}

		public int CompareTo(TimePoint instance) {
			// Ascending comparison
			int result = CompareTo((object)instance);

			return result;
		}
		#endregion IComparable<TimePoint> Members

		#region Object Override
		public override string ToString() {
			// Prints the value with at most two decimals.
			return String.Format("{0}: {1} :: {2:#0.##}", nameof(TimePoint), m_Time, m_Value);
		}
		#endregion Object Override

		#region Private
		readonly DateTime m_Time;
		readonly double m_Value;
		#endregion Private
	}
}
