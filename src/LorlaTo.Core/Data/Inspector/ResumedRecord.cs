/*
 * Records that scanning resumed at a given time, with the adapter in use and the scan interval in
 * effect. TimeDiagram treats it as a gap, so the next sighting of an access point starts from its
 * minimum.
 */
using System;
using BaseFramework.Exceptions;
using LorlaTo.Core.Scan;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core.Data.Inspector
{
    public class ResumedRecord : Record
    {
        private readonly AdapterDescription m_AdapterDescription;
        private readonly TimeSpan m_ScanInterval;

        public AdapterDescription AdapterDescription
        {
            get
            {
                return m_AdapterDescription;
            }
        }

        public TimeSpan ScanInterval
        {
            get
            {
                return m_ScanInterval;
            }
        }

        public ResumedRecord(DateTime time, AdapterDescription description, TimeSpan interval)
            :base(time)
        {
            // Zero and negative intervals are rejected; the description is not checked.
            if (TimeSpan.Zero >= interval)
            {
                throw new ParameterException("interval", interval);
            }
            m_AdapterDescription = description;
            m_ScanInterval = interval;
        }

        public override string ToString()
        {
            // The hh pattern shows only the hours part, so a 26-hour interval prints as 02:00:00.
            return DebuggerDisplayHelper.GetDebugName(this)
                .And(Time)
                .And(m_AdapterDescription)
                .And(m_ScanInterval.ToString(@"hh\:mm\:ss"));
        }
    }
}
