/*
 * Holds an immutable timestamp paired with a numeric reading, ordered by timestamp alone so
 * collections sort chronologically; the reading never affects comparison.
 */
using System;

namespace LorlaTo.Core.Data.Discover
{
    public class TimePoint : IComparable<TimePoint>, IComparable
    {
        private readonly DateTime m_Time;
        private readonly double m_Value;

        public DateTime Time { get { return m_Time; } }

        public double Value { get { return m_Value; } }

        public TimePoint(DateTime time, double value)
        {
            m_Time = time;
            m_Value = value;
        }

        public int CompareTo(object instance)
        {
            TimePoint that = instance as TimePoint;
            // Anything that is not a TimePoint, including null, compares as smaller, so this
            // instance returns 1.
            return that != null ? m_Time.CompareTo(that.m_Time) : 1;
        }

        public int CompareTo(TimePoint instance)
        {
            // Delegating to the object overload keeps a single comparison rule, so a null argument
            // also yields 1.
            return CompareTo((object)instance);
        }

        public override string ToString()
        {
            return String.Format("{0}: {1} :: {2:#0.##}", "TimePoint", m_Time, m_Value);
        }
    }
}
