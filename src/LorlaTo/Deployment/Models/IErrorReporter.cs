using System;
using System.Threading.Tasks;

namespace LorlaTo.Deployment.Models
{
    /// <summary>
    /// Describes a component to send an ErrorReport.
    /// </summary>
    public interface IErrorReporter
    {
        /// <summary>
        /// Create report.
        /// <param name="type">Report type.</param>
        /// </summary>
        IErrorReport CreateReport(ErrorReportType type);

        /// <summary>
        /// Determines whether report has already been sent.
        /// <param name="report">Error report.</param>
        /// </summary>
        bool IsAlreadyReported(IErrorReport report);

        /// <summary>
        /// Send an ErrorReport asynchronously.
        /// </summary>
        /// <param name="uri">Address to which the ErrorReport is sent.</param>
        /// <param name="report">Error report.</param>
        Task<bool> ReportAsync(Uri uri, IErrorReport report);

        /// <summary>
        /// Send an ErrorReport asynchronously.
        /// </summary>
        /// <param name="uri">Address to which the ErrorReport is sent.</param>
        /// <param name="report">Error report.</param>
        /// <param name="timeout">Time-out period.</param>
        Task<bool> ReportAsync(Uri uri, IErrorReport report, TimeSpan timeout);
    }
}
