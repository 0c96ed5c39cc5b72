using System;

using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Discover
{
    /// <summary>
    /// Marks the point in a record sequence where the scan interval changed. The time passed to the
    /// base is when the change took effect.
    /// </summary>
    public class ScanIntervalChangedRecord : Record
    {
        #region Variables

        /// <summary>
        /// The scan interval.
        /// </summary>
        private readonly TimeSpan m_ScanInterval;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the scan interval.
        /// </summary>
        public TimeSpan ScanInterval => m_ScanInterval;

        #endregion

        #region Constructor

        public ScanIntervalChangedRecord(DateTime time, TimeSpan interval) : base(time)
        {
            // Zero and negative intervals are rejected, so ScanInterval is always strictly
            // positive.
            if (interval <= TimeSpan.Zero)
            {
                throw new ParameterException(nameof(interval), interval);
            }

            m_ScanInterval = interval;
        }

        #endregion Constructor

        #region Override -- Object

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // The hh format shows only the hours part of a day, so an interval of 1 day 2 hours
            // prints as 02:00:00.
            var res = $"{nameof(ScanIntervalChangedRecord)}: " +
                      $"{Time} :: " +
                      $"{m_ScanInterval:hh\\:mm\\:ss}";

            return res;
        }

        #endregion Override -- Object
    }
}
