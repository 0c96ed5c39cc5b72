namespace LorlaTo.Reports.Options
{
    using System;
    using BaseFramework.Core.Exceptions;
    
    /// <summary>
    /// Represents basic report options.
    /// </summary>
    public class BaseReportOptions
    {
        /// <summary>
        /// Report type.
        /// </summary>
        private ReportType m_Type;

        /// <summary>
        /// True for a report to include 'Network table' section, false otherwise.
        /// </summary>
        private bool m_IsNetworkTableVisible;

        /// <summary>
        /// True for a report to include 'App Reference' section, false otherwise.
        /// </summary>
        private bool m_IsAppReferenceVisible;

        #region Properties

        /// <summary>
        /// Report type.
        /// </summary>
        public ReportType Type
        {
            get => m_Type;
            set
            {
                // This keeps the rule set in the constructor: an undefined enum value never
                // replaces a valid one.
                if (!Enum.IsDefined(typeof(ReportType), value))
                {
                    throw new PropertyAssignmentException(value, "Type");
                }

                m_Type = value;
            }
        }

        /// <summary>
        /// True for a report to include 'Network table' section, false otherwise.
        /// </summary>
        public bool IsNetworkTableVisible
        {
            get => m_IsNetworkTableVisible;
            set => m_IsNetworkTableVisible = value;
        }

        /// <summary>
        /// True for a report to include 'App Reference' section, false otherwise.
        /// </summary>
        public bool IsAppReferenceVisible
        {
            get => m_IsAppReferenceVisible;
            set => m_IsAppReferenceVisible = value;
        }

        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="BaseReportOptions"/> class.
        /// </summary>
        /// <param name="type">
        /// Type of a report.
        /// </param>
        public BaseReportOptions(ReportType type)
        {
            // An undefined numeric value cast to ReportType is rejected here. The setter applies
            // the same check, so Type always holds a named member.
            if (!Enum.IsDefined(typeof(ReportType), type))
            {
                throw new ParameterException("type", type);
            }

            m_Type = type;
            // Both sections are on by default for every report type. AdvancedReportOptions adds
            // its own flags on top of these.
            m_IsNetworkTableVisible = true;
            m_IsAppReferenceVisible = true;
        }
    }
}
