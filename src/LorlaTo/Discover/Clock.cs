using System;
using System.Threading;

namespace LorlaTo.Discover
{
    /// <summary>
    /// The clock of the discover screens: it ticks every second (the scanner scans every
    /// <c>TicksPerScan</c> ticks) and turns date times into the time points the scans are kept at
    /// (UTC ticks as a <see cref="TimeSpan"/>) and back.
    /// </summary>
    public static class Clock
    {
        private static readonly TimeSpan s_Interval = TimeSpan.FromSeconds(1);
        private static readonly Timer s_Timer = new Timer(o => Tick?.Invoke(null, new ClockEventArgs(s_Interval)), null, s_Interval, s_Interval);

        /// <summary>Raised every second.</summary>
        public static event ClockEventHandler Tick;

        /// <summary>Gets the time point of the specified UTC time.</summary>
        public static TimeSpan FromUtcDateTime(DateTime time)
        {
            return TimeSpan.FromTicks(time.Ticks);
        }

        /// <summary>Gets the time point of the specified local time.</summary>
        public static TimeSpan FromLocalDateTime(DateTime time)
        {
            return TimeSpan.FromTicks(time.ToUniversalTime().Ticks);
        }

        /// <summary>Gets the local time of the specified time point.</summary>
        public static DateTime ToLocalDateTime(TimeSpan time)
        {
            return new DateTime(time.Ticks, DateTimeKind.Utc).ToLocalTime();
        }
    }
}
