namespace LorlaTo.Reports.Options
{
    /// <summary>
    /// Represents 'quick report' options.
    /// </summary>
    public class QuickReportOptions : BaseReportOptions
    {
        /// <summary>
        /// Creates a new instance of <see cref="QuickReportOptions"/> class.
        /// </summary>
        /// <param name="type">
        /// Type of a report to create.
        /// </param>
        public QuickReportOptions(ReportType type) 
            : base(type)
        {
        }
    }
}
