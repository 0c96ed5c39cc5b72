using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using LorlaTo.Core.Diagnostics;

namespace LorlaTo.UseCases.Diagnostics
{
    /// <summary>
    /// IReportTransport
    /// </summary>
    [PublicAPI]
    public interface IReportTransport
    {
        /// <summary>
        /// Sends report to the server
        /// </summary>
        /// <param name="uri">URI to send report to</param>
        /// <param name="report">Report data</param>
        /// <param name="timeout">Request timeout</param>
        /// <param name="cancellationToken">Cancellation token</param>
        Task SendAsync([NotNull] Uri uri, [NotNull] Report report, TimeSpan timeout, CancellationToken cancellationToken);
    }
}
