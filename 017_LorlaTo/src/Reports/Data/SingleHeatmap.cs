namespace LorlaTo.Reports.Data
{
    using BaseFramework.Core.Exceptions;

    /// <summary>
    /// Represents a heatmap obtained from a simple or a serial survey.
    /// </summary>
    public class SingleHeatmap : HeatmapBase
    {
        /// <summary>
        /// Project name that contains this heatmap.
        /// </summary>
        private string m_ProjectName;

        /// <summary>
        /// Zone name that contains this heatmap.
        /// </summary>
        private string m_ZoneName;

        /// <summary>
        /// Snapshot name that contains this heatmap.
        /// </summary>
        private string m_SnapshotName;

        #region Properties

        /// <summary>
        /// Project name that contains this heatmap.
        /// </summary>
        public string ProjectName
        {
            get => m_ProjectName;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "ProjectName");
                }

                m_ProjectName = value;
            }
        }

        /// <summary>
        /// Zone name that contains this heatmap.
        /// </summary>
        public string ZoneName
        {
            get => m_ZoneName;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "ZoneName");
                }

                m_ZoneName = value;
            }
        }

        /// <summary>
        /// Snapshot name that contains this heatmap.
        /// </summary>
        public string SnapshotName
        {
            get => m_SnapshotName;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "SnapshotName");
                }

                m_SnapshotName = value;
            }
        }

        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="SingleHeatmap"/> class.
        /// </summary>
        public SingleHeatmap() : base()
        {
            // A standalone heatmap has no parent chain, so it carries the names of its project,
            // zone and snapshot as text. The setters refuse null.
            m_ProjectName = string.Empty;
            m_ZoneName = string.Empty;
            m_SnapshotName = string.Empty;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // This uses Name from the base class. No mark is shown because a SingleHeatmap has no
            // parent list to be numbered in.
            return $"{nameof(SingleHeatmap)}: {Name} :: {AccessPointCount} access point(s)";
        }
    }
}
