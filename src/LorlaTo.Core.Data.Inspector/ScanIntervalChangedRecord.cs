/*
 * Records a new scan interval set during an open session after the Resumed record was already
 * flushed; the interval must be positive.
 */
namespace LorlaTo.Core.Data.Inspector
{
    using System;
    using BaseFramework.Core.Exceptions;

    public class ScanIntervalChangedRecord : Record
    {
        private readonly TimeSpan m_ScanInterval;

        public TimeSpan ScanInterval => this.m_ScanInterval;

        public ScanIntervalChangedRecord(
            DateTime time,
            TimeSpan interval)
        : base(time)
        {
            if (interval <= TimeSpan.Zero)
            {
                throw new ParameterException(nameof(interval), interval);
            }

            this.m_ScanInterval = interval;
        }

        /// <summary>
        /// Example: a 10-second interval prints as 00:00:10 after the record's time.
        /// </summary>
        public override string ToString() => $"{nameof(ScanIntervalChangedRecord)}: " +
                                             $"{this.Time} :: " +
                                             $"{this.m_ScanInterval:hh\\:mm\\:ss}";
    }
}
