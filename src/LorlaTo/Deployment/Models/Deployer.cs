using System;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace LorlaTo.Deployment.Models
{
    /// <summary>
    /// Represents the services of the <see cref="AppDeploymentComponent"/>.
    /// </summary>
    public sealed class Deployer : IDeployer
    {
        /// <summary>
        /// SyncRoot guards Report only. The other fields are set once in the constructor, apart
        /// from IsStarted.
        /// </summary>
        private readonly Object SyncRoot;
        private Boolean IsStarted;
        private readonly IAppDeploymentComponent Worker;
        private readonly IErrorReporter Reporter;
        private IErrorReport Report;

        /// <summary>
        /// Occurs when this <see cref="Deployer"/> is started.
        /// </summary>
        public event EventHandler Started;

        /// <summary>
        /// Occurs when the download progress is changed.
        /// </summary>
        public event EventHandler<System.Deployment.Application.DownloadProgressChangedEventArgs> ProgressChanged
        {
            // Handlers attach directly to the worker, which raises them through Progress<T> on the
            // context captured when the worker was built.
            add { Worker.ProgressChanged += value; }
            remove { Worker.ProgressChanged -= value; }
        }

        /// <summary>
        /// Gets a value indicating the state of the deployer.
        /// </summary>
        public AppDeploymentComponentState State
        {
            get { return Worker.State; }
        }

        /// <summary>
        /// Gets the available version of the application's deployment manifest.
        /// </summary>
        public Version AvailableVersion
        {
            get { return Worker.AvailableVersion; }
        }

        /// <summary>
        /// Gets a value indicating whether there is an available deployment issue report or not.
        /// </summary>
        public Boolean CanReport
        {
            get
            {
                lock (SyncRoot)
                {
                    return Report != null;
                }
            }
        }

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Deployer"/> <see langword="class"/>.
        /// </summary>
        public Deployer()
        {
            // This is compared against Environment.OSVersion.Version. Older systems end in
            // PlatformObsolete before any manifest is fetched.
            var minVersion = new Version(6, 1); // minimum version of the operating system

            SyncRoot = new Object();
            IsStarted = false;

            // The worker derives from Progress<T>, so it captures the SynchronizationContext
            // current here. ProgressChanged handlers are posted to that context.
            Worker = new AppDeploymentComponent(minVersion);
            Reporter = new ErrorReporter();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Starts the deployment application.
        /// </summary>
        /// <remarks>
        /// This method should be called at once.
        /// </remarks>
        public void Start()
        {
            // Repeated calls are ignored. The flag is not locked, so Start is expected to be
            // called from one thread.
            if (IsStarted) { return; }

            IsStarted = true;
            OnStarted(EventArgs.Empty);
        }

        /// <summary>
        /// Prepares the deployment package.
        /// </summary>
        /// <returns>
        /// An <see cref="AppDeploymentComponentErrorCode"/> value that represents the error code for this task.
        /// </returns>
        public async Task<AppDeploymentComponentErrorCode> PrepareAsync()
        {
            // The manifest address comes from the settings. A malformed URI would surface as
            // UriFormat from the worker.
            var uri = new Uri(Properties.Settings.Default.DeploymentManifest);

            var result = await Worker.PrepareAsync(uri).ConfigureAwait(false);
            var code = result.ErrorCode;

            // None and ParallelCall leave any pending report as it is. Every other code replaces
            // it, possibly with null.
            switch (code)
            {
                case AppDeploymentComponentErrorCode.None:
                case AppDeploymentComponentErrorCode.ParallelCall:
                    break;
                default:
                    TryCreateReportFrom(result);
                    break;
            }

            return code;
        }

        /// <summary>
        /// Deploys all files to complete the application.
        /// </summary>
        /// <returns>
        /// An <see cref="AppDeploymentComponentErrorCode"/> value that represents the error code for this task.
        /// </returns>
        /// <exception cref="InvalidOperationException">The deployment manifest hasn't been received yet.</exception>
        public async Task<AppDeploymentComponentErrorCode> DeployAsync()
        {
            var result = await Worker.DeployAsync().ConfigureAwait(false);
            var code = result.ErrorCode;

            switch (code)
            {
                case AppDeploymentComponentErrorCode.None:
                case AppDeploymentComponentErrorCode.ParallelCall:
                    break;
                default:
                    TryCreateReportFrom(result);
                    break;
            }

            return code;
        }

        /// <summary>
        /// Cancels all asynchronous operations.
        /// </summary>
        public void Cancel()
        {
            Worker.Cancel();
        }

        /// <summary>
        /// Launches the deployed application.
        /// </summary>
        public void Launch()
        {
            Worker.Launch("Install");
        }
        #endregion


        #region Private methods

        private void TryCreateReportFrom(IAppDeploymentComponentResult result)
        {
            IErrorReport report = null;
            // A report is built only for reportable codes that carry an exception. Cancel, and
            // failures without an exception such as an old OS, clear any pending report instead.
            if (result.ErrorCode.IsReportable() && result.Exception != null)
            {
                report = Reporter.CreateReport(ErrorReportType.Crash);
                report.Error = GetExceptionInString(result.Exception);
                report.Description = GetReportDescription(result.ErrorCode);
                report.Version = GetDeployerVersion();
                report.Shell = "LorlaTo (win) Installer";
                report.SystemInfo = GetSystemInfo();

                // A crash already sent in this session is dropped, so CanReport stays false for
                // it.
                if (Reporter.IsAlreadyReported(report)) { report = null; }
            }

            lock (SyncRoot)
            {
                Report = report;
            }
        }

        private String GetExceptionInString(Exception exception)
        {
            var sb = new StringBuilder();
            // The walk goes from the outermost exception inwards. Each entry is "[TypeName]:
            // message", then the stack trace, then a blank line. A null StackTrace adds only a
            // line break.
            for (; exception != null; exception = exception.InnerException)
            {
                var type = exception.GetType();

                sb.Append("[");
                sb.Append(type.Name);
                sb.Append("]: ");
                sb.AppendLine(exception.Message);

                sb.AppendLine(exception.StackTrace);
                sb.AppendLine();
            }
            return sb.ToString();
        }

        private String GetReportDescription(AppDeploymentComponentErrorCode code)
        {
            var errorName = Enum.GetName(typeof(AppDeploymentComponentErrorCode), code);
            return "Automatically generated report from LorlaTo (win) Installer.\r\nError: " + errorName;
        }

        private String GetDeployerVersion()
        {
            var versionObj = Assembly.GetExecutingAssembly().GetName().Version;
            return versionObj.ToString(fieldCount: 4);
        }

        private String GetSystemInfo()
        {
            return Environment.OSVersion.ToString();
        }

        public async Task ReportAsync()
        {
            IErrorReport report;
            // The report is taken and cleared under the lock, so concurrent calls cannot send the
            // same report twice.
            lock (SyncRoot)
            {
                report = Report;
                Report = null;
            }

            if (report == null) { return; }

            var deliver = new Uri(Properties.Settings.Default.FeedbackReportSubmit);
            if (!(await Reporter.ReportAsync(deliver, report).ConfigureAwait(false)))
            {
                // A failed send puts the report back so it can be retried. This replaces any
                // report created in the meantime.
                lock (SyncRoot)
                {
                    Report = report;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="Started"/> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="EventArgs"/> <see langword="object"/> containing data of the event.
        /// </param>
        private void OnStarted(EventArgs e)
        {
            // The null-conditional call reads the delegate once, so a handler removed on another
            // thread cannot cause a null call.
            Started?.Invoke(this, e);
        }
        #endregion
    }
}
