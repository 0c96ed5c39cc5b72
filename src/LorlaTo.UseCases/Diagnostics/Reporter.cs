using System;
using System.Threading;
using System.Threading.Tasks;
using BaseFramework.Exceptions;
using JetBrains.Annotations;
using LorlaTo.Core.Diagnostics;

namespace LorlaTo.UseCases.Diagnostics
{
    /// <summary>
    /// Reporter
    /// </summary>
    public sealed class Reporter : IReportSender
    {
        [NotNull]
        private readonly IReportTransport m_Transport;

        [CanBeNull]
        private readonly Uri m_Uri;

        private readonly TimeSpan m_Timeout;

        /// <summary>
        /// If the URI is null, no report is sent.
        /// </summary>
        public Reporter([NotNull] IReportTransport transport, [CanBeNull] Uri uri)
        {
            if (transport == null)
            {
                throw new ParameterException("transport", transport);
            }

            m_Transport = transport;
            m_Uri = uri;
            m_Timeout = TimeSpan.FromSeconds(45);
        }

        /// <summary>
        /// Returns whether the report went out; failures of the transport (timeout, network,
        /// cancellation) are not thrown.
        /// </summary>
        public async Task<bool> PostAsync(Report report, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (report == null)
            {
                throw new ParameterException("report", report);
            }

            if (m_Uri == null)
            {
                return false;
            }

            try
            {
                await m_Transport.SendAsync(m_Uri, report, m_Timeout, cancellationToken);
                return true;
            }
            catch (Exception) { /* Failed to post report - not a big deal */ }

            return false;
        }
    }
}
