/*
 * Marks the start of a scanning session and holds the adapter description in use and the scan
 * interval, which must be positive; the description is stored as given.
 */
namespace LorlaTo.Core.Data.Inspector
{
    using System;
    using BaseFramework.Core.Exceptions;
    using Scan;

    public class ResumedRecord : Record
    {
        private readonly AdapterDescription m_AdapterDescription;
        private readonly TimeSpan m_ScanInterval;

        public AdapterDescription AdapterDescription => this.m_AdapterDescription;

        public TimeSpan ScanInterval => this.m_ScanInterval;

        public ResumedRecord(
            DateTime time,
            AdapterDescription description,
            TimeSpan interval)
        : base(time)
        {
            if (interval <= TimeSpan.Zero)
            {
                throw new ParameterException(nameof(interval), interval);
            }

            this.m_AdapterDescription = description;
            this.m_ScanInterval = interval;
        }

        /// <summary>
        /// hh\\:mm\\:ss prints the hours, minutes and seconds parts, so a 90-second interval shows
        /// as 00:01:30.
        /// </summary>
        public override string ToString() => $"{nameof(ResumedRecord)}: " +
                                             $"{this.Time} :: " +
                                             $"{this.m_AdapterDescription} :: " +
                                             $"{this.m_ScanInterval:hh\\:mm\\:ss}";
    }
}
