using BaseFramework.Exceptions;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Resources.Strings;
using LorlaTo.UseCases.Diagnostics;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Provides an implementation of the <see cref="IReporterViewModelFactory"/>.
    /// Creates <see cref="ReporterViewModel"/> instances.
    /// </summary>
    public sealed class ReporterViewModelFactory : IReporterViewModelFactory
    {
        #region Fields

        /// <summary>
        /// The report sender.
        /// </summary>
        private readonly IReportSender m_ReportSender;

        /// <summary>
        /// The Reporter context.
        /// </summary>
        private readonly IReporterContext m_ReporterContext;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ReporterViewModelFactory"/> class.
        /// </summary>
        /// <param name="reportSender">The report sender.</param>
        /// <param name="reporterContext">The Reporter global context..</param>
        /// <exception cref="Exception">If <paramref name="reportSender"/> is <c>null</c>.</exception>
        /// <exception cref="Exception">If <paramref name="reporterContext"/> is <c>null</c>.</exception>
        public ReporterViewModelFactory(IReportSender reportSender, IReporterContext reporterContext)
        {
            if (reportSender == null)
            {
                throw new ParameterException("reportSender", reportSender);
            }

            if (reporterContext == null)
            {
                throw new ParameterException("reporterContext", reporterContext);
            }

            m_ReportSender  = reportSender;
            m_ReporterContext = reporterContext;
        }

        #endregion

        #region IReporterViewModelFactory members

        /// <inheritdoc />
        public ReporterViewModel Create(Report report)
        {
            if (report == null)
            {
                throw new ParameterException("report", report);
            }

            // A crash report gets the crash caption and text; otherwise the window is shown as a
            // feedback form.
            return !report.IsErrorOccurred
                ? new ReporterViewModel(m_ReportSender, m_ReporterContext, report, Doc.Caption_Feedback, Doc.Text_Feedback)
                : new ReporterViewModel(m_ReportSender, m_ReporterContext, report, Doc.Caption_Crash, Doc.Text_Crash);
        }

        #endregion
    }
}
