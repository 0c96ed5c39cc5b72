/*
 * Quick report options add nothing beyond the base options.
 */
namespace LorlaTo.Models.Reports.Options
{
    public class QuickReportOptions : BaseReportOptions
    {
        public QuickReportOptions(ReportType type) : base(type)
        {
        }
    }
}
