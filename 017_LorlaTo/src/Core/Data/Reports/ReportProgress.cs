#region Using Directives

using System;

#endregion

namespace LorlaTo.Core.Data.Reports
{
    /// <summary>
    /// Progress event arguments.
    /// Represents the current state of the process and the progress of each part of the process.
    /// </summary>
    public class ReportProgress
    {
        #region Fields

        /// <summary>
        /// The progress percentage done.
        /// </summary>
        private readonly double m_ProgressPercentage;

        /// <summary>
        /// The Zone data.
        /// </summary>
        private readonly Part m_Zone;

        /// <summary>
        /// The Snapshot data.
        /// </summary>
        private readonly Part m_Snapshot;

        /// <summary>
        /// The Heatmap data.
        /// </summary>
        private readonly Part m_Heatmap;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the progress percentage done.
        /// </summary>
        public double ProgressPercentage
        {
            get
            {
                return m_ProgressPercentage;
            }
        }

        /// <summary>
        /// Gets the Zone data.
        /// </summary>
        public Part Zone
        {
            get
            {
                return m_Zone;
            }
        }

        /// <summary>
        /// Gets the Snapshot data.
        /// </summary>
        public Part Snapshot
        {
            get
            {
                return m_Snapshot;
            }
        }

        /// <summary>
        /// Gets the Heatmap data.
        /// </summary>
        public Part Heatmap
        {
            get
            {
                return m_Heatmap;
            }
        }

        #endregion

        #region Constructors, destructor and singletons

        /// <summary>
        /// Initializes a new instance of the ReportProgress object.
        /// </summary>
        /// <param name="done">The done tasks in total count.</param>
        /// <param name="total">The total count of tasks.</param>
        /// <param name="zone">The Zone data.</param>
        /// <param name="snapshot">The Snapshot data.</param>
        /// <param name="heatmap">The Heatmap data.</param>
        public ReportProgress(int done, int total, Part zone = null,
            Part snapshot = null, Part heatmap = null)
        {
            // The done count may be zero, which gives a starting ratio of 0.
            if (done < 0)
            {
                throw new BaseFramework.Core.Exceptions.ParameterException("done", done);
            }

            // Total may equal done, which gives a ratio of 1, but it may never be smaller than
            // done.
            if (total < done)
            {
                throw new BaseFramework.Core.Exceptions.ParameterException("total", total);
            }

            // The ratio is a fraction from 0 to 1, not a percentage despite the name: for example,
            // done 3 of total 12 gives 0.25.
            m_ProgressPercentage = (double)done / (double)total;
            // Each part is optional and stays null when the caller does not report that level of
            // the hierarchy.
            m_Zone = zone;
            m_Snapshot = snapshot;
            m_Heatmap = heatmap;
        }

        #endregion

        #region Structure Part

        /// <summary>
        /// Represents the progress data of one part.
        /// </summary>
        public class Part
        {
            /// <summary>
            /// Gets the part name.
            /// </summary>
            private readonly string m_Name;

            /// <summary>
            /// Gets the current object mark.
            /// </summary>
            private readonly int m_Current;

            /// <summary>
            /// Gets the total objects count.
            /// </summary>
            private readonly int m_Total;

            /// <summary>
            /// Gets the part name.
            /// </summary>
            public string Name
            {
                get
                {
                    return m_Name;
                }
            }

            /// <summary>
            /// Gets the current object mark.
            /// </summary>
            public int Current
            {
                get
                {
                    return m_Current;
                }
            }

            /// <summary>
            /// Gets the total objects count.
            /// </summary>
            public int Total
            {
                get
                {
                    return m_Total;
                }
            }

            /// <summary>
            /// Initializes a new instance of the ReportProgress.Part object.
            /// </summary>
            /// <param name="name">The part name.</param>
            /// <param name="current">The current object mark.</param>
            /// <param name="total">The total objects count.</param>
            public Part(string name, int current, int total)
            {
                if (name == null)
                {
                    throw new BaseFramework.Core.Exceptions.ParameterException("name", name);
                }

                // The current position is 1-based, so it must be at least 1; position 3 of 10
                // means the third object is in progress.
                if (current <= 0)
                {
                    throw new BaseFramework.Core.Exceptions.ParameterException("current", current);
                }

                // Total may equal current, which marks the last object of the part.
                if (total < current)
                {
                    throw new BaseFramework.Core.Exceptions.ParameterException("total", total);
                }

                // All three values are fixed at construction, so a new Part is needed for each
                // progress step.
                m_Name = name;
                m_Current = current;
                m_Total = total;
            }
        }

        #endregion
    }
}
