using System;
using BaseFramework.Diagnostics;
using LorlaTo.Core.Diagnostics;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Provides an implementation of the <see cref="IReporterContext"/>.
    /// </summary>
    internal sealed class ReporterContext : IReporterContext
    {
        #region Fields

        /// <summary>
        /// The Debug.
        /// </summary>
        private readonly Debugger m_Debug;

        /// <summary>
        /// The Debug repository.
        /// </summary>
        private readonly DebugRepositoryListener m_DebugRepository;

        #endregion

        #region IReporterContext members

        /// <inheritdoc />
        public string UserEmail
        {
            // The address is read from and written to the application settings, so a value stored
            // here is offered as the default for later reports.
            get { return AppSettings.Default.ReporterEmail; }

            set { AppSettings.Default.ReporterEmail = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ReporterContext"/> class.
        /// </summary>
        /// <param name="debug">The global Debug.</param>
        /// <param name="debugRepository">The built-in Debug repository.</param>
        /// <exception cref="Exception">If <paramref name="debug"/> is null.</exception>
        /// <exception cref="Exception">If <paramref name="debugRepository"/> is null.</exception>
        public ReporterContext(Debugger debug, DebugRepositoryListener debugRepository)
        {
            if (debug == null)
            {
                throw new BaseFramework.Exceptions.ParameterException("debug", debug);
            }

            if (debugRepository == null)
            {
                throw new BaseFramework.Exceptions.ParameterException("debugRepository", debugRepository);
            }

            m_Debug          = debug;
            m_DebugRepository = debugRepository;
        }

        #endregion

        #region IReporterContext overrides

        /// <inheritdoc />
        public void Prepare(Report report)
        {
            // Waits on the debugger before reading the repository so that the collected log
            // includes entries still being written; skipping it could yield a truncated log.
            m_Debug.Wait();

            // Overwrites any log already on the report with the repository's current content.
            report.Log = m_DebugRepository.Content;
        }

        /// <inheritdoc />
        public void LogPreparationError(Exception exception)
        {
            // Preparation failures are logged only as warnings, so the report can still be sent
            // without a log.
            m_Debug.Log(ImportanceType.Warning, exception, "Failed to collect information for the report.");
        }

        #endregion
    }
}
