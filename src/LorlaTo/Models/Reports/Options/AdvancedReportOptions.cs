using LorlaTo.Properties;

namespace LorlaTo.Models.Reports.Options
{
    /// <summary>
    /// Adds the title page, table of contents and general info switches on top of the shared
    /// options.
    /// </summary>
    public class AdvancedReportOptions : BaseReportOptions
    {
        private bool m_IsTitlePageIncluded = false;
        private bool m_IsTocPageIncluded = false;
        private bool m_IsGeneralInfoIncluded = false;



        /// <summary>
        /// Gets or sets a value whether the Title Page should be included into the report.
        /// </summary>
        public bool IsTitlePageIncluded
        {
            get => m_IsTitlePageIncluded;
            set => m_IsTitlePageIncluded = value;
        }

        /// <summary>
        /// Gets or sets a value whether the Table of content Page should be included into the report.
        /// </summary>
        public bool IsTocPageIncluded
        {
            get => m_IsTocPageIncluded;
            set => m_IsTocPageIncluded = value;
        }

        /// <summary>
        /// Gets or sets a value whether General Info should be included into the report.
        /// </summary>
        public bool IsGeneralInfoIncluded
        {
            get => m_IsGeneralInfoIncluded;
            set => m_IsGeneralInfoIncluded = value;
        }



        /// <summary>
        /// Every optional section starts included, so a caller only has to switch off the pages it
        /// wants to drop.
        /// </summary>
        public AdvancedReportOptions(ReportType type) : base(type)
        {
            m_IsTitlePageIncluded = true;
            m_IsTocPageIncluded = true;
            m_IsGeneralInfoIncluded = true;
        }
    }
}
