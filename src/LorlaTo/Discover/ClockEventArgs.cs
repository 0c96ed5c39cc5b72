using System;

namespace LorlaTo.Discover
{
    /// <summary>Provides data for clock tick notifications.</summary>
    public class ClockEventArgs : EventArgs
    {
        /// <summary>Gets interval between the ticks.</summary>
        public TimeSpan Interval { get; private set; }

        /// <summary>Initializes a new instance of the <see cref="ClockEventArgs"/> class.</summary>
        /// <param name="interval">The <see cref="P:LorlaTo.Discover.ClockEventArgs.Interval" /> property value.</param>
        public ClockEventArgs(TimeSpan interval) : base()
        {
            Interval = interval;
        }
    }
}
