/*
 * Abstract base for timestamped registry entries: each record carries one UTC time, set once, and
 * records order by that time alone, so equal times compare as 0 whatever their type.
 */
namespace LorlaTo.Core.Data.Inspector
{
    using System;
    using BaseFramework.Core.Exceptions;

    public abstract class Record : IComparable<Record>
    {
        private readonly DateTime m_Time;

        public DateTime Time => this.m_Time;

        protected Record(
            DateTime time)
        {
            // A Local or Unspecified time is refused, so every stored time is UTC and can be
            // compared with DateTime.UtcNow in Registry.
            if (time.Kind != DateTimeKind.Utc)
            {
                throw new ParameterException(nameof(time), time);
            }

            this.m_Time = time;
        }

        public int CompareTo(
            object instance)
        {
            var record = instance as Record;

            if (record == null)
            {
                throw new ParameterException(nameof(instance), instance);
            }
            return this.CompareTo(record);
        }

        public int CompareTo(
            Record record)
        {
            if (record == null)
            {
                return 1;
            }
            return this.m_Time.CompareTo(record.m_Time);
        }

        public override string ToString() => $"{nameof(Record)}: {this.m_Time}";
    }
}
