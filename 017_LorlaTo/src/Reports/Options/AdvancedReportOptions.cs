namespace LorlaTo.Reports.Options
{
    /// <summary>
    /// Represents 'advanced report' options.
    /// </summary>
    public class AdvancedReportOptions : BaseReportOptions
    {
        /// <summary>
        /// True to include title page into report, false otherwise.
        /// </summary>
        private bool m_IsTitlePageIncluded;

        /// <summary>
        /// True to include table of contents page into report, false otherwise.
        /// </summary>
        private bool m_IsTocPageIncluded;

        /// <summary>
        /// True to include General information table in app reference section.
        /// </summary>
        private bool m_IsGeneralInfoIncluded;

        #region Properties

        /// <summary>
        /// True to include title page into report, false otherwise.
        /// </summary>
        public bool IsTitlePageIncluded
        {
            // A plain flag with no validation. It is read only when the report is built.
            get => m_IsTitlePageIncluded;
            set => m_IsTitlePageIncluded = value;
        }

        /// <summary>
        /// True to include table of contents page into report, false otherwise.
        /// </summary>
        public bool IsTocPageIncluded
        {
            get => m_IsTocPageIncluded;
            set => m_IsTocPageIncluded = value;
        }

        /// <summary>
        /// True to include General information table in app reference section.
        /// </summary>
        public bool IsGeneralInfoIncluded
        {
            get => m_IsGeneralInfoIncluded;
            set => m_IsGeneralInfoIncluded = value;
        }

        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="AdvancedReportOptions"/> class.
        /// </summary>
        /// <param name="type">
        /// Type of a report to create.
        /// </param>
        public AdvancedReportOptions(ReportType type)
            : base(type)
        {
            // Advanced reports start with every extra section switched on. Callers switch sections
            // off rather than on.
            m_IsTitlePageIncluded = true;
            m_IsTocPageIncluded = true;
            m_IsGeneralInfoIncluded = true;
        }
    }
}
