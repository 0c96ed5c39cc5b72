namespace LorlaTo.Reports.Progress
{
    using BaseFramework.Core.Exceptions;

    /// <summary>
    /// Represents information about progress of a long operation.
    /// </summary>
    public class ProgressInfo
    {
        /// <summary>
        /// Represents overall progress of a long operation.
        /// </summary>
        private readonly double m_ProgressPercentage;

        /// <summary>
        /// Represents progress of an zone in a project.
        /// </summary>
        private readonly Part m_Zone;

        /// <summary>
        /// Represents progress of a snapshot in a zone.
        /// </summary>
        private readonly Part m_Snapshot;

        /// <summary>
        /// Represents progress of a heatmap in a snapshot.
        /// </summary>
        private readonly Part m_Heatmap;

        #region Properties

        /// <summary>
        /// Overall progress of an operation.
        /// </summary>
        public double ProgressPercentage => m_ProgressPercentage;

        /// <summary>
        /// Progress of an zone in a project.
        /// </summary>
        public Part Zone => m_Zone;

        /// <summary>
        /// Progress of a snapshot in a zone.
        /// </summary>
        public Part Snapshot => m_Snapshot;

        /// <summary>
        /// Progress of a heatmap in a snapshot.
        /// </summary>
        public Part Heatmap => m_Heatmap;

        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="ProgressInfo"/> class.
        /// </summary>
        /// <param name="done">
        /// Work element quantity that has been completed successfully within an execution.
        /// </param>
        /// <param name="total">
        /// Work element quantity that needs to be completed within an execution.
        /// </param>
        /// <param name="zone">
        /// Represents progress of a zone to which heatmaps are exported.
        /// </param>
        /// <param name="snapshot">
        /// Represents progress of a snapshot to which heatmaps are exported.
        /// </param>
        /// <param name="heatmap">
        /// Represents progress of a heatmap that are exported at the moment.
        /// </param>
        public ProgressInfo(int done, int total, Part zone = null, Part snapshot = null, Part heatmap = null)
        {
            // A negative done count would give a negative fraction, so it is rejected before the
            // total is compared with it.
            if (done < 0)
            {
                throw new ParameterException("done", done);
            }

            // This also rejects a negative total, because done has already been checked to be zero
            // or more.
            if (total < done)
            {
                throw new ParameterException("total", total);
            }

            // The value is a fraction from 0 to 1, not a percentage. For example, done 3 and total
            // 4 give 0.75. Multiplying by 1.0 forces floating-point division, so integer division
            // cannot truncate the result to 0. When done and total are both 0, the result is NaN.
            m_ProgressPercentage = 1.0 * done / total;
            // Zone, snapshot and heatmap are optional and stay null when the caller reports only
            // overall progress.
            m_Zone = zone;
            m_Snapshot = snapshot;
            m_Heatmap = heatmap;
        }

        /// <summary>
        /// Represents a part of progress of an overall operation.
        /// </summary>
        public class Part
        {
            /// <summary>
            /// Part name (e.g.: zone name, snapshot name, heatmap name, etc.)
            /// </summary>
            private readonly string m_Name;

            /// <summary>
            /// Current part number.
            /// </summary>
            private readonly int m_Current;

            /// <summary>
            /// Total part count.
            /// </summary>
            private readonly int m_Total;

            #region Properties

            /// <summary>
            /// Part name (e.g.: zone name, snapshot name, heatmap name, etc.)
            /// </summary>
            public string Name => m_Name;

            /// <summary>
            /// Current part number.
            /// </summary>
            public int Current => m_Current;

            /// <summary>
            /// Total part count.
            /// </summary>
            public int Total => m_Total;

            #endregion

            /// <summary>
            /// Creates a new instance of <see cref="Part"/> class.
            /// </summary>
            /// <param name="name">
            /// Part name (e.g.: zone name, snapshot name, heatmap name, etc.)
            /// </param>
            /// <param name="current">
            /// Current part number.
            /// </param>
            /// <param name="total">
            /// Total part count.
            /// </param>
            public Part(string name, int current, int total)
            {
                if (name == null)
                {
                    throw new ParameterException("name", name);
                }

                // Part numbers count from 1. A first part is current 1, and current equals total
                // on the last part.
                if (current <= 0)
                {
                    throw new ParameterException("current", current);
                }

                // Allowing total equal to current lets "3 of 3" describe the last part.
                if (total < current)
                {
                    throw new ParameterException("total", total);
                }

                m_Name = name;
                m_Current = current;
                m_Total = total;
            }
        }
    }
}
