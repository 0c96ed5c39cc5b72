/*
 * Records a change of the scan interval at a given time, holding the new, strictly positive
 * interval and printing it as hours, minutes and seconds.
 */
using System;
using BaseFramework.Exceptions;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core.Data.Inspector
{
    public class ScanIntervalChangedRecord : Record
    {
        private readonly TimeSpan m_ScanInterval;

        public TimeSpan ScanInterval
        {
            get
            {
                return m_ScanInterval;
            }
        }

        public ScanIntervalChangedRecord(DateTime time, TimeSpan interval)
            : base(time)
        {
            // A zero or negative interval throws, the same rule Scheduler.ScanInterval enforces.
            if (TimeSpan.Zero >= interval)
            {
                throw new ParameterException("interval", interval);
            }
            m_ScanInterval = interval;
        }

        public override string ToString()
        {
            return DebuggerDisplayHelper.GetDebugName(this)
                .And(Time)
                .And(m_ScanInterval.ToString(@"hh\:mm\:ss"));
        }
    }
}
