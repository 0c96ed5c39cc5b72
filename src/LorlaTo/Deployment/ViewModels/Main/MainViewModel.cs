/*
 * Drives the main window through MainViewState values around an IDeployer. Preparation starts one
 * second after PrepareCmd or the deployer's Started event: a one-shot DispatcherTimer ticks and
 * calls PrepareAsync. A successful preparation leads to Succeed if the deployer is already
 * Deployed, straight to DeployAsync if the user confirmed earlier, and otherwise to Confirmation,
 * where DeployCmd starts deploying. Failures other than ParallelCall end in Aborted, with a
 * localized message and flags for report and retry. CloseCmd holds CancelCmd while an operation is
 * awaited and ExitCmd otherwise, while progress events rewrite the percentage and status texts.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Deployment.Application;

using LorlaTo.Deployment.Models;
using LorlaTo.Deployment.Localization;

using LorlaTo.Deployment.Views;
using LorlaTo.Deployment.ViewModels.Main;
using LorlaTo.Deployment.ViewModels.Alerts;

namespace LorlaTo.Deployment.ViewModels.Main
{
 public sealed class MainViewModel : ViewModel
 {
    private IDeployer Deployer;

    /// <summary>
    /// Used as a one-shot delay: it is started with a one-second interval and stopped in its first
    /// tick.
    /// </summary>
    private DispatcherTimer Timer;

    /// <summary>
    /// Set by DeployCmd and never reset. Any later successful preparation that does not end
    /// Deployed therefore deploys at once instead of showing Confirmation.
    /// </summary>
    private bool IsConfirmed;

    public string ProductName { get; }

    public string AvailableVersion
    {
      get
      {
        return this._AvailableVersion;
      }

      // Like the other private setters here, it raises PropertyChanged only when the value
      // actually changes.
      private set
      {
        if (this._AvailableVersion != value)
        {
          this._AvailableVersion = value;
          this.OnPropertyChanged("AvailableVersion");
        }
      }
    }

    public MainViewState State
    {
      get
      {
        return this._State;
      }

      private set
      {
        if (this._State != value)
        {
          this._State = value;
          this.OnPropertyChanged("State");
        }
      }
    }

    public string DeploymentQuestion { get; }

    public string DeployBtnText { get; }

    public int DeploymentProgessPercentage
    {
      get
      {
        return this._DeploymentProgessPercentage;
      }

      private set
      {
        if (this._DeploymentProgessPercentage != value)
        {
          this._DeploymentProgessPercentage = value;
          this.OnPropertyChanged("DeploymentProgessPercentage");
        }
      }
    }

    public string DeploymentStatus
    {
      get
      {
        return this._DeploymentStatus;
      }

      private set
      {
        if (this._DeploymentStatus != value)
        {
          this._DeploymentStatus = value;
          this.OnPropertyChanged("DeploymentStatus");
        }
      }
    }

    public string DownloadingStatus
    {
      get
      {
        return this._DownloadingStatus;
      }

      private set
      {
        if (this._DownloadingStatus != value)
        {
          this._DownloadingStatus = value;
          this.OnPropertyChanged("DownloadingStatus");
        }
      }
    }

    public string CancelBtnText { get; }

    public string AbortMessage
    {
      get
      {
        return this._AbortMessage;
      }

      private set
      {
        if (this._AbortMessage != value)
        {
          this._AbortMessage = value;
          this.OnPropertyChanged("AbortMessage");
        }
      }
    }

    public bool CanReport
    {
      get
      {
        return this._CanReport;
      }

      private set
      {
        if (this._CanReport != value)
        {
          this._CanReport = value;
          this.OnPropertyChanged("CanReport");
        }
      }
    }

    public bool IsReporting
    {
      get
      {
        return this._IsReporting;
      }

      private set
      {
        if (this._IsReporting != value)
        {
          this._IsReporting = value;
          this.OnPropertyChanged("IsReporting");
          // CanPrepareCmd and CanExitCmd both read IsReporting, so the commands are told to
          // re-query after every change.
          Cmd.InvalidateCommands();
        }
      }
    }

    public bool CanRetry
    {
      get
      {
        return this._CanRetry;
      }

      private set
      {
        if (this._CanRetry != value)
        {
          this._CanRetry = value;
          this.OnPropertyChanged("CanRetry");
        }
      }
    }

    public string ReportBtnText { get; }

    public string PrepareBtnText { get; }

    public string ExitBtnText { get; }

    public string LaunchBtnText { get; }

    public string Copyrights { get; }

    public Cmd PrepareCmd { get; }

    public Cmd DeployCmd { get; }

    public Cmd ExitCmd { get; }

    public Cmd CancelCmd { get; }

    /// <summary>
    /// Unlike the other commands, this one is reassigned at run time between ExitCmd and CancelCmd,
    /// so it raises PropertyChanged.
    /// </summary>
    public Cmd CloseCmd
    {
      get
      {
        return this._CloseCmd;
      }

      private set
      {
        if (this._CloseCmd != value)
        {
          this._CloseCmd = value;
          this.OnPropertyChanged("CloseCmd");
        }
      }
    }

    public Cmd LaunchCmd { get; }

    public Cmd ReportCmd { get; }

    #region private fields

    private string _AvailableVersion = string.Empty;

    private MainViewState _State;

    private int _DeploymentProgessPercentage;

    private string _DeploymentStatus = string.Empty;

    private string _DownloadingStatus = string.Empty;

    private string _AbortMessage = string.Empty;

    private bool _CanReport;

    private bool _IsReporting;

    private bool _CanRetry;

    private Cmd _CloseCmd;

    #endregion

    public MainViewModel(IDeployer deployer)
    {
      #region validation

      if (deployer == null)
      {
        throw new ArgumentNullException("deployer", "The value of the parameter is null.");
      }

      #endregion

      string year = DateTime.Now.Year.ToString();

      this.Deployer = deployer;
      this.Deployer.Started += this.Deployer_Started;
      this.Deployer.ProgressChanged += this.Deployer_ProgressChanged;

      this.Timer = new DispatcherTimer();
      this.Timer.Interval = TimeSpan.FromSeconds(1);
      this.Timer.Tick += this.Timer_Tick;

      this.IsConfirmed = false;

      this.ProductName = LangBridge.MW_PRODUCT_NAME;
      this.DeploymentQuestion = LangBridge.MW_DEPLOY_QUESTION;
      this.DeployBtnText = LangBridge.MW_DEPLOY_BUTTON_TEXT;
      this.CancelBtnText = LangBridge.MW_CANCEL_BUTTON_TEXT;
      this.ReportBtnText = LangBridge.MW_REPORT_BUTTON_TEXT;
      this.PrepareBtnText = LangBridge.MW_PREPARE_BUTTON_TEXT;
      this.ExitBtnText = LangBridge.MW_EXIT_BUTTON_TEXT;
      this.LaunchBtnText = LangBridge.MW_LAUNCH_BUTTON_TEXT;
      // The pattern receives the product name as argument 0 and the year as argument 1.
      this.Copyrights = string.Format(LangBridge.MW_COPYRIGHTS_PATTERN, LangBridge.MW_PRODUCT_NAME, year);

      this.PrepareCmd = new Cmd(this.OnPrepareCmd, this.CanPrepareCmd);
      this.DeployCmd = new Cmd(this.OnDeployCmd);
      this.ExitCmd = new Cmd(this.OnExitCmd, this.CanExitCmd);
      this.CancelCmd = new Cmd(this.OnCancelCmd);
      // Before any operation has started, closing means exiting.
      this.CloseCmd = this.ExitCmd;
      this.LaunchCmd = new Cmd(this.OnLaunchCmd);
      this.ReportCmd = new Cmd(this.OnReportCmd);
    }

    /// <summary>
    /// Runs only while the deployer reports Initialized. In any other state the call returns
    /// without touching the view.
    /// </summary>
    private async void PrepareAsync()
    {
      if (this.Deployer.State == AppDeploymentComponentState.Initialized)
      {
        // While preparation is awaited, closing asks to cancel instead of exiting.
        this.CloseCmd = this.CancelCmd;

        this.State = MainViewState.Preparation;
        AppDeploymentComponentErrorCode error = await this.Deployer.PrepareAsync();

        // The enum's default value stands for success, and every other value is treated as an
        // error.
        if (error == default(AppDeploymentComponentErrorCode))
        {
          this.AvailableVersion = this.FormatVersion(this.Deployer.AvailableVersion);
          this.CloseCmd = this.ExitCmd;

          // A deployer that is already Deployed goes straight to Succeed without asking to deploy.
          if (this.Deployer.State == AppDeploymentComponentState.Deployed)
          {
            this.State = MainViewState.Succeed;
          }
          else if (this.IsConfirmed == true)
          {
            this.DeployAsync();
          }
          else
          {
            this.State = MainViewState.Confirmation;
          }
        }
        else if (error != AppDeploymentComponentErrorCode.ParallelCall)
        {
          // ParallelCall is excluded above, so in that case the view keeps Preparation with
          // CancelCmd as the close command. Every other error lands here.
          this.AbortMessage = this.GetMessageFromErrorCode(error);
          this.CanReport = this.Deployer.CanReport;
          this.CanRetry = error.IsMutable();
          this.CloseCmd = this.ExitCmd;

          this.State = MainViewState.Aborted;
        }
      }
    }

    /// <summary>
    /// Runs only when the deployer reports Prepared, so DeployCmd in any other state does nothing.
    /// It is reached from DeployCmd, and from PrepareAsync when IsConfirmed is true.
    /// </summary>
    private async void DeployAsync()
    {
      if (this.Deployer.State == AppDeploymentComponentState.Prepared)
      {
        this.CloseCmd = this.CancelCmd;

        this.State = MainViewState.Deployment;
        AppDeploymentComponentErrorCode error = await this.Deployer.DeployAsync();

        if (error == default(AppDeploymentComponentErrorCode))
        {
          this.CloseCmd = this.ExitCmd;

          this.State = MainViewState.Succeed;
        }
        else if (error != AppDeploymentComponentErrorCode.ParallelCall)
        {
          // Same abort handling as in PrepareAsync, including leaving the view unchanged for
          // ParallelCall.
          this.AbortMessage = this.GetMessageFromErrorCode(error);
          this.CanReport = this.Deployer.CanReport;
          this.CanRetry = error.IsMutable();
          this.CloseCmd = this.ExitCmd;

          this.State = MainViewState.Aborted;
        }
      }
    }

    private void Exit()
    {
      this.IsClosed = true;
    }

    /// <summary>
    /// Asks in a modal dialog before cancelling. When exit is true, it uses the cancel-and-quit
    /// texts and closes this window after a confirmed cancel.
    /// </summary>
    private void Cancel(bool exit)
    {
      Models.Prompt answer = new Models.Prompt(false);

      string caption;
      string message;

      if (exit)
      {
        caption = LangBridge.PMT_CAPTION_CANCEL_AND_QUIT;
        message = LangBridge.PMT_CANCEL_OPERATION_AND_QUIT_INSTALLER;
      }
      else
      {
        caption = LangBridge.PMT_CAPTION_CANCEL;
        message = LangBridge.PMT_CANCEL_OPERATION;
      }

      YesNoRequestWindow request = new YesNoRequestWindow();
      request.DataContext = new YesNoRequestViewModel(answer, caption, message);
      request.Owner = Application.Current.MainWindow;
      // ShowDialog blocks until the dialog closes, so the answer read below is final. If the
      // dialog closes without a button, IsConfirmed keeps the value the Prompt was created with.
      request.ShowDialog();

      if (answer.IsConfirmed == true)
      {
        // Declining leaves both the running operation and the window untouched.
        this.Deployer.Cancel();

        if (exit)
        {
          this.Exit();
        }
      }
    }

    /// <summary>
    /// Launch is attempted only after a completed deployment.
    /// </summary>
    private void Launch()
    {
      if (this.Deployer.State == AppDeploymentComponentState.Deployed)
      {
        this.Deployer.Launch();
      }
    }

    /// <summary>
    /// IsReporting blocks Prepare and Exit while the report runs. CanReport stays false afterwards
    /// until a later abort sets it again from the deployer.
    /// </summary>
    private async void ReportAsync()
    {
      this.IsReporting = true;
      this.CanReport = false;

      await this.Deployer.ReportAsync();

      this.IsReporting = false;
    }

    /// <summary>
    /// Returns an empty string for a null version; otherwise it returns the version inserted into
    /// the localized pattern.
    /// </summary>
    private string FormatVersion(Version version)
    {
      string answer;

      if (version == null)
      {
        answer = string.Empty;
      }
      else
      {
        answer = string.Format(LangBridge.MW_VERSION_PATTERN, version);
      }

      return answer;
    }

    /// <summary>
    /// Maps each listed error code to its localized text. Any code without a case yields an empty
    /// string.
    /// </summary>
    private string GetMessageFromErrorCode(AppDeploymentComponentErrorCode code)
    {
      string message;

      switch (code)
      {
        case AppDeploymentComponentErrorCode.Unknown:
          message = LangBridge.E_UNKNOWN;
          break;

        case AppDeploymentComponentErrorCode.Cancel:
          message = LangBridge.E_CANCEL;
          break;

        case AppDeploymentComponentErrorCode.PlatformObsolete:
          message = LangBridge.E_PLATFORM_OBSOLETE;
          break;

        case AppDeploymentComponentErrorCode.VerificationFail:
          message = LangBridge.E_VERIFICATION_FAIL;
          break;

        case AppDeploymentComponentErrorCode.UriFormat:
          message = LangBridge.E_URI_FORMAT;
          break;

        case AppDeploymentComponentErrorCode.UriMismatch:
          message = LangBridge.E_URI_MISMATCH;
          break;

        case AppDeploymentComponentErrorCode.DownloadManifestFail:
          message = LangBridge.E_DOWNLOAD_MANIFEST_FAIL;
          break;

        case AppDeploymentComponentErrorCode.DownloadFilesFail:
          message = LangBridge.E_DOWNLOAD_FILES_FAIL;
          break;

        case AppDeploymentComponentErrorCode.DownloadOperationTimeout:
          message = LangBridge.E_DOWNLOAD_OPERATION_TIMEOUT;
          break;

        case AppDeploymentComponentErrorCode.AccessDenied:
          message = LangBridge.E_ACCESS_DENIED;
          break;

        default:
          message = string.Empty;
          break;
      }

      return message;
    }

    /// <summary>
    /// Megabytes are used only above exactly 1 MB. For example, 1,572,864 bytes is 1536 KB and 1.5
    /// MB, shown as "1.5 MB". 1,048,576 bytes is exactly 1 MB and not greater, so it shows "1024.0
    /// KB", and 512 bytes shows "0.5 KB".
    /// </summary>
    private string FormatBytes(long bytes)
    {
      double kilobytes = bytes / 1024.0;
      double megabytes = kilobytes / 1024.0;

      if (megabytes > 1)
      {
        // "#0.0" keeps one decimal and at least one integer digit. It uses the current thread
        // culture's decimal separator, which may differ from LangBridge.Culture.
        return megabytes.ToString("#0.0") + " " + LangBridge.MW_MB;
      }
      else
      {
        return kilobytes.ToString("#0.0") + " " + LangBridge.MW_KB;
      }
    }

    #region commands

    /// <summary>
    /// Does not prepare directly: it clears the view to Empty and lets the timer call PrepareAsync
    /// one second later.
    /// </summary>
    private void OnPrepareCmd(object parameter)
    {
      this.State = MainViewState.Empty;
      this.Timer.Start();
    }

    /// <summary>
    /// Blocked while a report is being sent.
    /// </summary>
    private bool CanPrepareCmd(object parameter)
    {
      return !IsReporting;
    }

    /// <summary>
    /// The confirmation is recorded before deploying, so a preparation that runs later skips
    /// Confirmation.
    /// </summary>
    private void OnDeployCmd(object parameter)
    {
      this.IsConfirmed = true;
      this.DeployAsync();
    }

    private void OnExitCmd(object parameter)
    {
      this.Exit();
    }

    private bool CanExitCmd(object parameter)
    {
      return !IsReporting;
    }

    /// <summary>
    /// Only a boxed bool can select exit. Null, or a string such as "True", gives false, which asks
    /// to cancel without quitting.
    /// </summary>
    private void OnCancelCmd(object parameter)
    {
      bool exit;

      if (parameter is bool)
      {
        exit = (bool)parameter;
      }
      else
      {
        exit = false;
      }

      this.Cancel(exit);
    }

    /// <summary>
    /// Exits even when Launch did nothing because the deployer was not Deployed.
    /// </summary>
    private void OnLaunchCmd(object parameter)
    {
      this.Launch();
      this.Exit();
    }

    /// <summary>
    /// ReportAsync returns void, so this handler returns before the report has finished.
    /// </summary>
    private void OnReportCmd(object parameter)
    {
      this.ReportAsync();
    }

    #endregion

    #region event handlers

    /// <summary>
    /// Works like PrepareCmd: a Started event from the deployer schedules preparation one second
    /// later.
    /// </summary>
    private void Deployer_Started(object sender, EventArgs e)
    {
      this.State = MainViewState.Empty;
      this.Timer.Start();
    }

    /// <summary>
    /// Rebuilds all three progress properties on every event. A state without a case gets an empty
    /// status, while the percentage and sizes are still updated.
    /// </summary>
    private void Deployer_ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
      string status;

      switch (e.State)
      {
        case DeploymentProgressState.DownloadingDeploymentInformation:
          status = LangBridge.MW_DOWNLOADING_DEPLOYMENT_INFO;
          break;

        case DeploymentProgressState.DownloadingApplicationInformation:
          status = LangBridge.MW_DOWNLOADING_APPLICATION_INFO;
          break;

        case DeploymentProgressState.DownloadingApplicationFiles:
          // Only the file-download phase puts the percentage inside the status text.
          status = string.Format(LangBridge.MW_DOWNLOADING_FILES_PATTERN, e.ProgressPercentage);
          break;

        default:
          status = string.Empty;
          break;
      }

      string sizes;
      string downloaded = this.FormatBytes(e.BytesDownloaded);
      string total = this.FormatBytes(e.TotalBytesToDownload);
      // Each size goes through FormatBytes on its own, so the two can use different units. For
      // example, 524,288 of 3,145,728 bytes shows "512.0 KB" and "3.0 MB".
      sizes = string.Format(LangBridge.MW_DOWNLOAD_SIZES_PATTERN, downloaded, total);

      this.DeploymentProgessPercentage = e.ProgressPercentage;
      this.DeploymentStatus = status;
      this.DownloadingStatus = sizes;
    }

    private void Timer_Tick(object sender, EventArgs e)
    {
      // Stopping first makes each Start produce exactly one PrepareAsync call.
      this.Timer.Stop();
      this.PrepareAsync();
    }

    #endregion
}
}
