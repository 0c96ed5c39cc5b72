using System;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Resources.Strings;
using LorlaTo.UseCases.Diagnostics;
using Doc = LorlaTo.Resources.Strings.Doc;
using WpfWindow = System.Windows.Window;
using WpfCommand = System.Windows.Input.ICommand;
using Task       = System.Threading.Tasks.Task;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Provides data and operations for the <see cref="ReporterWindow"/>.
    /// </summary>
    public class ReporterViewModel : ViewModel
    {
        #region Fields

        /// <summary>
        /// The report sender.
        /// </summary>
        private readonly IReportSender m_ReportSender;

        /// <summary>
        /// The Reporter context.
        /// </summary>
        private readonly IReporterContext m_Context;

        /// <summary>
        /// The report for sending.
        /// </summary>
        private readonly Report m_Report;

        /// <summary>
        /// The title of the application window.
        /// </summary>
        private readonly string m_Caption;

        /// <summary>
        /// The main header of the application window.
        /// </summary>
        private readonly string m_Header;

        /// <summary>
        /// Whether the preparation was cancelled.
        /// </summary>
        private bool m_IsCancelled;

        /// <summary>
        /// Whether the preparation is in progress.
        /// </summary>
        private bool m_IsPreparing;

        /// <summary>
        /// Whether the sending process is in progress.
        /// </summary>
        private bool m_IsPosting;

        /// <summary>
        /// Whether the sending process is completed successfully or not.
        /// </summary>
        private bool? m_IsPostSuccessful;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the title of the window.
        /// </summary>
        public string Caption
        {
            get { return m_Caption; }
        }

        /// <summary>
        /// Gets the main header of the window.
        /// </summary>
        public string Header
        {
            get { return m_Header; }
        }

        /// <summary>
        /// Gets value indicating whether application crash has happened.
        /// </summary>
        public bool IsErrorOccurred
        {
            get { return m_Report.IsErrorOccurred; }
        }

        /// <summary>
        /// Gets the collected log.
        /// </summary>
        public string Log
        {
            get { return m_Report.Log; }
        }

        /// <summary>
        /// Gets or sets the user comment.
        /// </summary>
        public string UserComment
        {
            get { return m_Report.UserComment; }

            set
            {
                if (m_Report.UserComment != value)
                {
                    m_Report.UserComment = value;
                    RaisePropertyChangedEvent("UserComment");
                }
            }
        }

        /// <summary>
        /// Gets or sets the user email.
        /// </summary>
        public string UserEmail
        {
            get { return m_Report.UserEmail; }

            set
            {
                if (m_Report.UserEmail != value)
                {
                    m_Report.UserEmail = value;
                    RaisePropertyChangedEvent("UserEmail");
                }
            }
        }

        /// <summary>
        /// Gets value indicating whether the preparation is in progress.
        /// </summary>
        public bool IsPreparing
        {
            get { return m_IsPreparing; }
        }

        /// <summary>
        /// Gets value indicating whether the sending process is in progress.
        /// </summary>
        public bool IsPosting
        {
            get { return m_IsPosting; }
        }

        /// <summary>
        /// Gets value indicating whether the sending process is completed successfully or not.
        /// Can be <c>null</c> in case of in progress.
        /// </summary>
        public bool? IsPostSuccessful
        {
            get { return m_IsPostSuccessful; }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the command sets the flag <see cref="m_IsCancelled"/> to <c>true</c> and closes the window.
        /// The flag must be set call to <see cref="Prepare"/>.
        /// </summary>
        public WpfCommand CancelCmd
        {
            get
            {
                // Setting the cancel flag only matters while preparing; once preparation has
                // finished the command just closes the window.
                var command = new Operation<WpfWindow>(window =>
                {
                    if (m_IsPreparing)
                    {
                        m_IsCancelled = true;
                    }

                    window?.Close();
                });

                // Cancelling is blocked while a post is in flight, so the window cannot be closed
                // under a running send.
                var condition = new Condition<WpfWindow>(window => !m_IsPosting);

                return Cmd.Create(command, condition);
            }
        }

        /// <summary>
        /// Gets the command performs sending process and closes the window.
        /// The report is sent as is so make sure you completed any user input before call of this command.
        /// </summary>
        public WpfCommand PostCmd
        {
            get
            {
                // Async void runs on the UI thread; an exception from PostAsync is not caught
                // here.
                async void OperationMethod(WpfWindow window)
                {
                    // The posting flag is raised and command states refreshed before awaiting, so
                    // both Cancel and Post are disabled during the send.
                    m_IsPosting = true;
                    RaisePropertyChangedEvent("IsPosting");
                    Cmd.RaiseCanExecuteChangedEvent();

                    var isSuccessful = await m_ReportSender.PostAsync(m_Report);

                    // The entered e-mail is saved to the context after every attempt, successful
                    // or not, so it pre-fills the next report.
                    m_Context.UserEmail = m_Report.UserEmail;
                    m_IsPostSuccessful  = isSuccessful;
                    m_IsPosting         = false;

                    RaisePropertyChangedEvent("IsPostSuccessful");
                    RaisePropertyChangedEvent("IsPosting");
                    Cmd.RaiseCanExecuteChangedEvent();

                    // The window closes regardless of the result; IsPostSuccessful holds the
                    // outcome.
                    window?.Close();
                }

                var command = new Operation<WpfWindow>(OperationMethod);

                // Posting waits for preparation to finish, so the report is never sent before the
                // log has been collected.
                var condition = new Condition<WpfWindow>(window => !m_IsPreparing && !m_IsPosting);

                return Cmd.Create(command, condition);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ReporterViewModel"/> class.
        /// </summary>
        /// <param name="reportSender">The report sender.</param>
        /// <param name="context">The Reporter context.</param>
        /// <param name="report">The report for sending.</param>
        /// <param name="caption">The caption for the Reporter window.</param>
        /// <param name="header">The header text for the Reporter window.</param>
        /// <exception cref="Exception">If <paramref name="reportSender"/> is <c>null</c>.</exception>
        /// <exception cref="Exception">If <paramref name="context"/> is <c>null</c>.</exception>
        /// <exception cref="Exception">If <paramref name="report"/> is <c>null</c>.</exception>
        /// <exception cref="Exception">If <paramref name="caption"/> is <c>null</c>.</exception>
        /// <exception cref="Exception">If <paramref name="header"/> is <c>null</c>.</exception>
        public ReporterViewModel(IReportSender reportSender, IReporterContext context, Report report, string caption, string header)
        {
            if (reportSender == null)
            {
                throw new ParameterException("reportSender", reportSender);
            }

            if (context == null)
            {
                throw new ParameterException("context", context);
            }

            if (report == null)
            {
                throw new ParameterException("report", report);
            }

            if (caption == null)
            {
                throw new ParameterException("caption", caption);
            }

            if (header == null)
            {
                throw new ParameterException("header", header);
            }

            m_ReportSender   = reportSender;
            m_Context        = context;
            m_Report         = report;
            m_Caption        = caption;
            m_Header         = header;
            m_IsCancelled    = false;
            // Starts in the preparing state so that Post stays disabled until Prepare completes.
            m_IsPreparing    = true;
            m_IsPosting      = false;
            m_IsPostSuccessful = null;

            // Only a null e-mail is replaced by the stored one; an empty string supplied by the
            // caller is kept.
            if (m_Report.UserEmail == null)
            {
                m_Report.UserEmail = m_Context.UserEmail;
            }

            // Prepare is fire-and-forget from the constructor; the instance is returned before the
            // log is collected.
            Prepare();
        }

        #endregion

        #region Private stuff

        /// <summary>
        /// Configures the report.
        /// </summary>
        private async void Prepare()
        {
            // The collection runs on a background task; the code after the await resumes on the
            // calling context to raise property changes.
            await Task.Factory.StartNew(DoPrepareOperation);

            m_IsPreparing = false;
            RaisePropertyChangedEvent("IsPreparing");
            // Log is raised here because the context filled it in during preparation.
            RaisePropertyChangedEvent("Log");
            Cmd.RaiseCanExecuteChangedEvent();
        }

        /// <summary>
        /// Assigns report data or log the exception in case of failure.
        /// </summary>
        private void DoPrepareOperation()
        {
            try
            {
                // The cancel flag is checked only once, before collection starts; a cancel
                // arriving later does not stop a collection already running.
                if (!m_IsCancelled)
                {
                    m_Context.Prepare(m_Report);
                }
            }
            catch (Exception exception)
            {
                // Any exception is swallowed after logging, so Prepare always clears the preparing
                // state.
                m_Context.LogPreparationError(exception);
            }
        }

        #endregion
    }
}
