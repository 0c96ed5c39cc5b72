/*
 * Callback type that receives a ReportProgress value and returns nothing.
 */
namespace LorlaTo.Core.Data.Reports
{
    public delegate void ReportProgressReporter(ReportProgress progress);
}
