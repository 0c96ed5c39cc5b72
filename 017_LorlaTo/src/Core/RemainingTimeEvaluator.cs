namespace LorlaTo.Core
{
    using System;
    using System.Diagnostics;
    using BaseFramework.Core.Exceptions;

    /// <summary>
    /// Provides functionality to display an estimate of the time remaining.
    /// </summary>
    public class RemainingTimeEvaluator
    {
        /// <summary>
        /// Stopwatch.
        /// </summary>
        private readonly Stopwatch m_Stopwatch;

        /// <summary>
        /// Elapsed time of the last measurement.
        /// </summary>
        private TimeSpan m_Elapsed;

        /// <summary>
        /// Percentage of completion during the last measurement.
        /// </summary>
        private int m_Percentage;

        /// <summary>
        /// Average interval between measurements.
        /// </summary>
        private TimeSpan m_AverageInterval;

        /// <summary>
        /// Total number of measurements.
        /// </summary>
        private int m_Count;

        /// <summary>
        /// Constructs an instance of the class <see cref="RemainingTimeEvaluator" />.
        /// </summary>
        public RemainingTimeEvaluator()
        {
            this.m_Stopwatch = new Stopwatch();

            this.m_Elapsed = TimeSpan.Zero;
            this.m_Percentage = 0;
            this.m_AverageInterval = TimeSpan.Zero;
            this.m_Count = 0;
        }

        /// <summary>
        /// Starts measure time remaining.
        /// </summary>
        public void Start()
        {
            this.m_Elapsed = TimeSpan.Zero;
            this.m_Percentage = 0;
            this.m_AverageInterval = TimeSpan.Zero;
            this.m_Count = 0;

            this.m_Stopwatch.Restart();
        }

        /// <summary>
        /// Continues to measure the time remaining.
        /// </summary>
        /// <param name="percentage">Percentage of completion.</param>
        /// <returns>Estimate of the remaining time.</returns>
        /// <exception cref="ParameterException">The parameter is negative or greater than 100% (0 &gt; percentage or percentage &gt; 100).</exception>
        public TimeSpan Continue(int percentage)
        {
            if (percentage < 0 || 100 < percentage) { throw new ParameterException(nameof(percentage), percentage); }

            // Only forward progress updates the average; a repeated or lower percentage reuses the
            // previous estimate.
            if (this.m_Percentage < percentage)
            {
                var time = this.m_Stopwatch.Elapsed;

                this.m_Count++;
                // Running mean of the time per percentage point: the mean of the earlier steps is
                // weighted by their count and this step's time per point is added. For example, a
                // mean of 2 s over one step plus 10 s spent on 2 points gives (2 + 5) / 2 = 3.5 s.
                this.m_AverageInterval = TimeSpan.FromTicks((this.m_AverageInterval.Ticks * (this.m_Count - 1) + (time - this.m_Elapsed).Ticks / (percentage - this.m_Percentage)) / this.m_Count);

                this.m_Elapsed = time;
                this.m_Percentage = percentage;
            }

            // Remaining points times the mean time per point; at 100 percent the estimate is zero.
            return TimeSpan.FromTicks((100 - percentage) * this.m_AverageInterval.Ticks);
        }

        /// <summary>
        /// Stops measure time remaining.
        /// </summary>
        public void Stop()
        {
            // Stopping pauses the elapsed time; only Start resets the estimate.
            this.m_Stopwatch.Stop();
        }
    }
}
