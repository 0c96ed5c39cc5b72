/*
 * Wraps a ClickOnce InPlaceHostingManager in a two-step prepare-then-deploy flow that callers see
 * as tasks. PrepareAsync and DeployAsync each start a task whose worker starts the manager's
 * asynchronous call while holding AsyncOperationLocker, then blocks in Monitor.Wait. It wakes when
 * a completion handler or Cancel stores HandlerResult, clears IsBusy and pulses. On success State
 * moves from Initialized to Prepared and then to Deployed, and on an error it drops back to
 * Initialized. DeployAsync needs Prepared and Launch needs Deployed. Download progress goes out
 * through the inherited Progress<T> reporting.
 */
using System;
using System.Deployment.Application;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using System.Security;
using Microsoft.Build.Tasks.Deployment.ManifestUtilities;
using System.IO;

namespace LorlaTo.Deployment.Models
{
    /// <summary>
    /// Represents an <see cref="AppDeploymentComponent"/> worker.
    /// </summary>
    public sealed class AppDeploymentComponent : Progress<DownloadProgressChangedEventArgs>, IAppDeploymentComponent
    {
        /// <summary>
        /// PrepareTaskFunc takes this with TryEnter, so a second concurrent prepare returns
        /// ParallelCall at once instead of queueing.
        /// </summary>
        private readonly Object PreparationEntranceLocker;
        /// <summary>
        /// DeployTaskFunc guards with this in the same way that PrepareTaskFunc uses
        /// PreparationEntranceLocker.
        /// </summary>
        private readonly Object DeploymentEntranceLocker;
        /// <summary>
        /// This is the monitor for the handoff between the worker and the callbacks. The worker
        /// calls Wait, which releases the lock, so a completion handler or Cancel can enter it,
        /// store a result and Pulse.
        /// </summary>
        private readonly Object AsyncOperationLocker;

        /// <summary>
        /// When this is null, IsOsObsolete reports false and no OS check is made.
        /// </summary>
        private readonly Version MinVersion;
        /// <summary>
        /// This holds the manager of the current operation. Handlers compare their sender with it,
        /// so events from a manager that was replaced or cancelled are disposed and ignored.
        /// </summary>
        private volatile InPlaceHostingManager IphManager;
        /// <summary>
        /// A completion handler or Cancel writes this before pulsing, and the woken worker reads it
        /// as its return value.
        /// </summary>
        private volatile IAppDeploymentComponentResult HandlerResult;
        /// <summary>
        /// This is true from the start of an asynchronous manager call until a result is stored.
        /// Cancel acts only while it is true.
        /// </summary>
        private volatile Boolean IsBusy;
        /// <summary>
        /// The manifest handler sets this when the activation context is store-bounded. A
        /// successful prepare then goes straight to Deployed.
        /// </summary>
        private volatile Boolean IsDeployed;

        /// <summary>
        /// The manifest handler computes this shortcut path. Launch uses it only if the file exists
        /// on disk.
        /// </summary>
        private String ApprefMsPath;
        /// <summary>
        /// This is the application's code base from the manifest. When the shortcut file is
        /// missing, Launch passes it to rundll32.
        /// </summary>
        private String CodeBase;

        /// <summary>
        /// Gets a value indicating the state of the deployer.
        /// </summary>
        public AppDeploymentComponentState State { get; private set; }

        /// <summary>
        /// Gets the available version of the application's deployment manifest.
        /// </summary>
        public Version AvailableVersion { get; private set; }

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AppDeploymentComponent"/> <see langword="class"/>.
        /// </summary>
        /// <param name="osMinVersion">
        /// If specified, the value of the <paramref name="osMinVersion"/> parameter is used to estabilish an 
        /// acceptable minimum version of the operating system environment. Otherwise, if not specified, the
        /// method <see cref="PrepareAsync(Uri)"/> will not check it's operating system beforehand.
        /// </param>
        public AppDeploymentComponent(Version osMinVersion = null)
        {
            PreparationEntranceLocker = new Object();
            DeploymentEntranceLocker = new Object();
            AsyncOperationLocker = new Object();

            MinVersion = osMinVersion;

            IphManager = null;
            HandlerResult = null;
            IsBusy = false;
            IsDeployed = false;

            ApprefMsPath = String.Empty;
            CodeBase = String.Empty;

            AvailableVersion = null;

            State = AppDeploymentComponentState.Initialized;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Prepares the deployment package.
        /// </summary>
        /// <param name="uri">
        /// The uri of the deployment manifest.
        /// </param>
        /// <returns>
        /// An <see cref="Task{TResult}"/> object representing the asynchronous <see cref="PrepareAsync(Uri)"/> operation. The value of its <see cref="Task{TResult}.Result"/> property is
        /// an error code value if the <see cref="PrepareAsync(Uri)"/> call finishes; otherwise, the <see cref="Task{TResult}.Exception"/> property will contain an
        /// <see cref="AggregateException"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="uri"/> is <see langword="null"/>.
        /// </exception>
        public Task<IAppDeploymentComponentResult> PrepareAsync(Uri uri)
        {
            // The check runs on the caller's thread, so a null uri throws here and does not fault
            // the returned task.
            if (uri == null) { throw new ArgumentNullException(nameof(uri), "The value of the parameter is null."); }

            var param = new PreparationParams();
            {
                param.ApplicationDeploymentUri = uri;
            }

            // PrepareTaskFunc blocks until the manifest callback arrives, so it runs as a separate
            // task and the caller gets the task back at once.
            var task = new Task<IAppDeploymentComponentResult>(PrepareTaskFunc, param);
            {
                task.Start();
            }
            return task;
        }

        /// <summary>
        /// Deploys all files to complete the application.
        /// </summary>
        /// <returns>
        /// An <see cref="Task{TResult}"/> object representing the asynchronous <see cref="DeployAsync()"/> operation. The value of its <see cref="Task{TResult}.Result"/> property is
        /// an error code value if the <see cref="DeployAsync()"/> call finishes; otherwise, the <see cref="Task{TResult}.Exception"/> property will contain an
        /// <see cref="AggregateException"/>.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// <see cref="PrepareAsync(Uri)"/> has not yet called by this deployment manager.
        /// </exception>
        public Task<IAppDeploymentComponentResult> DeployAsync()
        {
            // This check also runs synchronously, so a call made before a successful prepare
            // throws to the caller instead of producing a faulted task.
            if (!State.HasFlag(AppDeploymentComponentState.Prepared))
            { throw new InvalidOperationException("Unable to deploy the application because the deployment manifest wasn't received."); }

            var task = new Task<IAppDeploymentComponentResult>(DeployTaskFunc);
            {
                task.Start();
            }
            return task;
        }

        /// <summary>
        /// Cancels all asynchronous opertions.
        /// </summary>
        public void Cancel()
        {
            // The cheap volatile read skips the lock when nothing is running. The second check
            // under the lock covers a handler that finished in between.
            if (IsBusy)
            {
                lock (AsyncOperationLocker)
                {
                    if (IsBusy)
                    {
                        // After CancelAsync the manager's completion event reports Cancelled, and
                        // the handlers return on that without touching any state. Setting the
                        // field to null makes any other late event from this manager fail the
                        // sender comparison.
                        IphManager.CancelAsync();
                        IphManager = null;

                        // Cancel supplies the result itself and wakes the blocked worker. The task
                        // therefore returns Cancel, and the task function resets State to
                        // Initialized.
                        HandlerResult = CreateResult(AppDeploymentComponentErrorCode.Cancel);
                        IsBusy = false;

                        Monitor.Pulse(AsyncOperationLocker);
                    }
                }
            }
        }

        /// <summary>
        /// Launches the deployed application.
        /// </summary>
        /// <param name="args">
        /// Optional arguments passed to the launched application.
        /// </param>
        /// <exception cref="InvalidOperationException">
        /// Deployment hasn't yet finished.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// The <paramref name="args"/> array cannot contains <see langword="null"/>.
        /// </exception>
        /// <exception cref="System.ComponentModel.Win32Exception">
        /// An error occurred when opening the associated file.
        ///</exception>
        /// <exception cref="ObjectDisposedException">
        /// The process object has already been disposed.
        /// </exception>
        public void Launch(params String[] args)
        {
            if (!State.HasFlag(AppDeploymentComponentState.Deployed))
            { throw new InvalidOperationException("Unable to launch the application because it wasn't deployed."); }

            // Every element is checked before any process is started.
            foreach (var arg in args)
            {
                if (arg == null) { throw new ArgumentNullException(nameof(args), "The value of the parameter is null."); }
            }


            String file;
            String param;
            // When the shortcut exists, the arguments are joined with spaces: ("Install") gives
            // the shortcut path with the parameter "Install", and no arguments give an empty
            // parameter.
            if (File.Exists(ApprefMsPath))
            {
                file = ApprefMsPath;
                if (args.Length != 0)
                {
                    param = String.Join(" ", args);
                }
                else
                {
                    param = String.Empty;
                }
            }
            else
            {
                // Otherwise the code base is handed to the dfshim.dll entry through rundll32, and
                // the arguments are appended as a query: ("a","b") gives CodeBase followed by
                // "?Arg1=a&Arg2=b".
                file = @"rundll32.exe";
                param = @"dfshim.dll,ShOpenVerbApplication " + CodeBase;
                if (args.Length != 0)
                {
                    param += @"?";
                    for (int i = 0; i < args.Length; i++)
                    {
                        param += String.Format("{0}Arg{1}={2}",(i == 0 ? String.Empty : @"&"),(i+1),args[i]);
                    }
                }
            }

            // The parameter can be empty only in the shortcut branch with no arguments, and then
            // the single-argument overload is used.
            if(param==String.Empty)
            {
                 Process.Start(file);
            }
            else
            { 
                 Process.Start(file, param);
            }
        }
        #endregion


        #region Private methods
        private Boolean IsOsObsolete()
        {
            if (MinVersion == null)
            {
                return false;
            }
            else
            {
                // For example, with MinVersion 6.1 an OS that reports 6.0 counts as obsolete,
                // while 6.1 or higher passes.
                return Environment.OSVersion.Version < MinVersion;
            }
        }

        private IAppDeploymentComponentResult CreateResult(AppDeploymentComponentErrorCode code, Exception exception = null)
        {
            return new AppDeploymentComponentResult(code, exception);
        }

        /// <summary>
        /// Runs on the prepare task's thread and blocks until the manifest handler or Cancel
        /// delivers a result. Exceptions thrown while setting up are mapped to error codes.
        /// </summary>
        private IAppDeploymentComponentResult Prepare(Uri uri)
        {
            IAppDeploymentComponentResult result;
            try
            {
                if (IsOsObsolete())
                {
                    result = CreateResult(AppDeploymentComponentErrorCode.PlatformObsolete);
                }
                else
                {
                    try
                    {
                        // The constructor's exceptions are sorted below:
                        // PlatformNotSupportedException becomes PlatformObsolete and
                        // ArgumentException becomes UriFormat. The outer catches turn access
                        // failures into AccessDenied and anything else into Unknown.
                        IphManager = new InPlaceHostingManager(uri, false);
                        IphManager.GetManifestCompleted += IphManager_GetManifestCompleted;
                        // The fields are reset and GetManifestAsync is started while the lock is
                        // held. The handler needs the same lock, so it cannot pulse before Wait
                        // has released it; a pulse sent earlier would be lost and Wait would never
                        // return.
                        lock (AsyncOperationLocker)
                        {
                            AvailableVersion = null;
                            IsDeployed = false;

                            ApprefMsPath = String.Empty;
                            CodeBase = String.Empty;

                            HandlerResult = null;
                            IsBusy = true;
                            IphManager.GetManifestAsync();
                            Monitor.Wait(AsyncOperationLocker);
                        }
                        result = HandlerResult;
                    }
                    catch (PlatformNotSupportedException ex)
                    {
                        result = CreateResult(AppDeploymentComponentErrorCode.PlatformObsolete, ex);
                    }
                    catch (ArgumentException ex)
                    {
                        result = CreateResult(AppDeploymentComponentErrorCode.UriFormat, ex);
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                result = CreateResult(AppDeploymentComponentErrorCode.AccessDenied, ex);
            }
            catch (Exception ex)
            {
                result = CreateResult(AppDeploymentComponentErrorCode.Unknown, ex);
            }

            // The manager is disposed after a failure, or when the application is already deployed
            // and nothing will be downloaded. After a plain successful prepare it is kept, because
            // Deploy reuses it.
            if (result.ErrorCode != AppDeploymentComponentErrorCode.None || IsDeployed)
            {
                IphManager?.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Reuses the manager left by Prepare and follows the same lock, start, Wait handoff as
        /// Prepare. The manager is disposed on every path once the download ends.
        /// </summary>
        private IAppDeploymentComponentResult Deploy()
        {
            IAppDeploymentComponentResult result;
            try
            {
                // The handlers are attached before DownloadApplicationAsync starts, so no progress
                // or completion event is missed.
                IphManager.DownloadProgressChanged += IphManager_DownloadProgressChanged;
                IphManager.DownloadApplicationCompleted += IphManager_DownloadApplicationCompleted;

                lock (AsyncOperationLocker)
                {
                    HandlerResult = null;
                    IsBusy = true;
                    IphManager.DownloadApplicationAsync();
                    Monitor.Wait(AsyncOperationLocker);
                }

                result = HandlerResult;
            }
            catch (Exception ex)
            {
                result = CreateResult(AppDeploymentComponentErrorCode.Unknown, ex);
            }

            IphManager?.Dispose();
            return result;
        }

        #region Parameter classes
        private struct PreparationParams
        {
            public Uri ApplicationDeploymentUri { get; set; }
        }
        #endregion

        #region Task-run methods
        private IAppDeploymentComponentResult PrepareTaskFunc(Object state)
        {
            IAppDeploymentComponentResult result;

            // Check if the application has been prepared. If yes, exit
            if (State.HasFlag(AppDeploymentComponentState.Prepared)) { return CreateResult(AppDeploymentComponentErrorCode.None, null); }

            // Only run when there is no other waiting or running thread.
            if (!Monitor.TryEnter(PreparationEntranceLocker))
                return CreateResult(AppDeploymentComponentErrorCode.ParallelCall, null);
            try
            {
                // Re-check state before processing
                if (State.HasFlag(AppDeploymentComponentState.Prepared)) { return CreateResult(AppDeploymentComponentErrorCode.None, null); }

                // The state was boxed from the PreparationParams built in PrepareAsync.
                var param = (PreparationParams)state;
                result = Prepare(param.ApplicationDeploymentUri);
                if (result.ErrorCode == AppDeploymentComponentErrorCode.None)
                {
                    // If the manifest showed a store-bounded context, State jumps straight to
                    // Deployed, and a later DeployAsync returns None without downloading.
                    State = IsDeployed ? AppDeploymentComponentState.Deployed : AppDeploymentComponentState.Prepared;
                }
                else
                {
                    // Any failure, including Cancel, returns the component to Initialized, so
                    // PrepareAsync can be called again.
                    State = AppDeploymentComponentState.Initialized;
                }
            }
            finally
            {
                Monitor.Exit(PreparationEntranceLocker);
            }

            return result;
        }

        private IAppDeploymentComponentResult DeployTaskFunc()
        {
            IAppDeploymentComponentResult result;

            // Check if the application has been deployed. If yes, exit
            if (State.HasFlag(AppDeploymentComponentState.Deployed)) { return CreateResult(AppDeploymentComponentErrorCode.None, null); }


            // Only run when there is no other waiting or running thread.
            if (!Monitor.TryEnter(DeploymentEntranceLocker))
                return CreateResult(AppDeploymentComponentErrorCode.ParallelCall, null);

            try
            {
                // Re-check state before processing
                if (State.HasFlag(AppDeploymentComponentState.Deployed)) { return CreateResult(AppDeploymentComponentErrorCode.None, null); }

                result = Deploy();
                if (result.ErrorCode == AppDeploymentComponentErrorCode.None)
                {
                    State = AppDeploymentComponentState.Deployed;
                }
                else
                {
                    // A failed or cancelled download also resets to Initialized, which requires a
                    // new prepare before another deploy.
                    State = AppDeploymentComponentState.Initialized;
                }
            }
            finally
            {
                Monitor.Exit(DeploymentEntranceLocker);
            }

            return result;
        }
        #endregion

        #region InPlaceHostingManager event handlers
        private void IphManager_GetManifestCompleted(Object sender, GetManifestCompletedEventArgs args)
        {
            // On cancellation Cancel has already stored the result and pulsed, so the handler
            // leaves without touching shared state.
            if (args.Cancelled) { return; }

            lock (AsyncOperationLocker)
            {
                // A sender that is not the current manager is disposed and its result dropped, so
                // the waiting worker is not given a stale result.
                if (IphManager != sender)
                {
                    ((IDisposable)sender).Dispose();
                    return;
                }

                IAppDeploymentComponentResult result;
                if (args.Error != null)
                {
                    result = null;
                    // DeploymentDownloadException is tested first because it derives from
                    // DeploymentException. Swapping the two tests would turn every download
                    // failure into UriMismatch.
                    if (args.Error is DeploymentDownloadException)
                    {
                        result = CreateResult(AppDeploymentComponentErrorCode.DownloadManifestFail, args.Error);
                    }
                    else if (args.Error is DeploymentException)
                    {
                        result = CreateResult(AppDeploymentComponentErrorCode.UriMismatch, args.Error);
                    }

                    if (result == null)
                    {
                        result = CreateResult(AppDeploymentComponentErrorCode.Unknown, args.Error);
                    }
                }
                else
                {
                    try
                    {
                        // This grants trust and checks the application's requirements. If it
                        // throws, or if any later step such as reading the manifest or building
                        // the path throws, the result is VerificationFail.
                        IphManager.AssertApplicationRequirements(grantApplicationTrust: true);

                        DeployManifest deploymentManifest;
                        // The raw deployment manifest bytes are parsed to read the Product,
                        // Publisher and SuiteName used for the shortcut path.
                        using (var stream = new MemoryStream(args.ActivationContext.DeploymentManifestBytes))
                        {
                            deploymentManifest = (DeployManifest)ManifestReader.ReadManifest("DeployManifest", stream, preserveStream: true);
                        }

                        var folderPrograms = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
                        // For example, Product "App" gives "App.appref-ms" under
                        // Programs\<Publisher>\<SuiteName>, or Programs\<Publisher> without a
                        // SuiteName. A null Publisher makes Path.Combine throw, which ends in
                        // VerificationFail.
                        var apprefMsPath = Path.ChangeExtension(deploymentManifest.Product, "appref-ms");

                        AvailableVersion = args.Version;
                        // A store-bounded activation context is what later makes PrepareTaskFunc
                        // set Deployed instead of Prepared.
                        IsDeployed = args.ActivationContext.Form == ActivationContext.ContextForm.StoreBounded;
                        ApprefMsPath = Path.Combine(folderPrograms, deploymentManifest.Publisher, deploymentManifest.SuiteName ?? String.Empty, apprefMsPath);
                        CodeBase = args.ApplicationIdentity.CodeBase;

                        result = CreateResult(AppDeploymentComponentErrorCode.None, null);
                    }
                    catch (Exception ex)
                    {
                        result = CreateResult(AppDeploymentComponentErrorCode.VerificationFail, ex);
                    }
                }

                // The result is published and the worker woken while the lock is held. The worker
                // resumes only after this block releases the lock.
                HandlerResult = result;
                IsBusy = false;
                Monitor.Pulse(AsyncOperationLocker);
            }
        }

        private void IphManager_DownloadProgressChanged(Object sender, DownloadProgressChangedEventArgs args)
        {
            // OnReport raises the inherited ProgressChanged event through the synchronization
            // context that Progress<T> captured when this instance was constructed.
            OnReport(args);
        }

        private void IphManager_DownloadApplicationCompleted(Object sender, DownloadApplicationCompletedEventArgs args)
        {
            if (args.Cancelled) { return; }

            lock (AsyncOperationLocker)
            {
                if (IphManager != sender)
                {
                    ((IDisposable)sender).Dispose();
                    return;
                }

                IAppDeploymentComponentResult result;
                if (args.Error != null)
                {
                    result = null;
                    if (args.Error is DeploymentDownloadException)
                    {
                        // When a download exception wraps a WebException, the inner exception is
                        // stored with DownloadOperationTimeout. Other download exceptions keep the
                        // outer exception under DownloadFilesFail.
                        if (args.Error.InnerException is System.Net.WebException)
                        {
                            result = CreateResult(AppDeploymentComponentErrorCode.DownloadOperationTimeout, args.Error.InnerException);
                        }
                        else
                        {
                            result = CreateResult(AppDeploymentComponentErrorCode.DownloadFilesFail, args.Error);
                        }
                    }

                    if (result == null)
                    {
                        // Errors that are not download exceptions map to Unknown.
                        result = CreateResult(AppDeploymentComponentErrorCode.Unknown, args.Error);
                    }
                }
                else
                {
                    result = CreateResult(AppDeploymentComponentErrorCode.None, null);
                }

                HandlerResult = result;
                IsBusy = false;
                Monitor.Pulse(AsyncOperationLocker);
            }
        }
        #endregion

        #region Interface members
        /// <summary>
        /// The interface's event is forwarded to the ProgressChanged event inherited from
        /// Progress&lt;T&gt;, so subscribers receive the OnReport calls made in the progress
        /// handler.
        /// </summary>
        event EventHandler<DownloadProgressChangedEventArgs> IAppDeploymentComponent.ProgressChanged
        {
            add { ProgressChanged += value; }
            remove { ProgressChanged -= value; }
        }
        #endregion
        #endregion

    }
}
