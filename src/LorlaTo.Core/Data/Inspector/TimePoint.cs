/*
 * Immutable pair of a time and a value, ordered by the time alone, which lets TimeDiagram
 * binary-search its points by time.
 */
using System;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core.Data.Inspector
{
    public class TimePoint : IComparable<TimePoint>, IComparable
    {
        private readonly DateTime m_Time;
        private readonly double m_Value;

        public DateTime Time
        {
            get
            {
                return m_Time;
            }
        }

        public double Value
        {
            get
            {
                return m_Value;
            }
        }

        public TimePoint(DateTime time, double value)
        {
            m_Time = time;
            m_Value = value;
        }

        public int CompareTo(object instance)
        {
            if (instance is TimePoint other)
            {
                return this.m_Time.CompareTo(other.m_Time);
            }
            // Anything that is not a TimePoint, including null, sorts before this one because 1 is
            // returned.
            return 1;
        }

        public int CompareTo(TimePoint instance)
        {
            return CompareTo((object)(instance));
        }

        public override string ToString()
        {
            // The value prints with at most two decimals, so 3.14159 shows as 3.14 and 0.5 as 0.5.
            return DebuggerDisplayHelper.GetDebugName(this)
                .And(m_Time)
                .And(m_Value.ToString("#0.##"));
        }
    }
}
