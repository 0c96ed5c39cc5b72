using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using LorlaTo.Core.Diagnostics;

namespace LorlaTo.UseCases.Diagnostics
{
    /// <summary>
    /// IReportSender
    /// </summary>
    [PublicAPI]
    public interface IReportSender
    {
        /// <summary>
        /// Posts report on server
        /// </summary>
        /// <param name="report">Report with information</param>
        /// <param name="cancellationToken">Cancellation token</param>
        Task<bool> PostAsync([NotNull] Report report, CancellationToken cancellationToken = default(CancellationToken));
    }
}
