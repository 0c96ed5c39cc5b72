/*
 * Checks for, downloads and installs application updates, either on request with dialogs at every
 * stage or from a timer that prompts only when there is something to decide. A DispatcherTimer
 * first fires after the delay given to EnableTimer plus two seconds, then every twelve hours, and
 * runs the quiet check on a pool task; the command runs the loud check. Both checks share
 * m_SyncRoot, so a check started while another holds it returns without doing anything. Confirming
 * a downloaded package does not install it at once. Install stores the status and shuts the
 * application down, and the exit handler installs it only after a clean exit.
 */
using BaseFramework.Exceptions;
using BaseFramework.Modeling.Scenarios;
using BaseFramework.ViewModels;
using LorlaTo.Core.Installation;
using LorlaTo.Resources.Strings;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Updater
    /// </summary>
    public class UpdaterViewModel : ViewModel
    {
        private readonly DispatcherTimer m_Timer;
        private readonly object m_SyncRoot;
        /// <summary>
        /// Set by DownloadLoud so progress events can update the open wait dialog's text and
        /// percentage.
        /// </summary>
        private WaitViewModel m_DownloadWait;
        /// <summary>
        /// True until the first tick, which switches the timer to its long interval.
        /// </summary>
        private bool m_IsFirstTime;
        /// <summary>
        /// Package to install when the application exits; set only by Install.
        /// </summary>
        private UpdateStatus m_Install;
        /// <summary>
        /// Optional check that the application may close now; null means it always may.
        /// </summary>
        private readonly Func<bool> m_CanReload;

        /// <summary>
        /// Gets the command that initiates check for updates.
        /// </summary>
        public ICommand CheckForUpdatesCommand => Cmd.Create(CheckForUpdatesLoud);

        /// <summary>
        /// Makes new Updater;
        /// </summary>
        public UpdaterViewModel(Func<bool> canReload = null)
        {
            m_CanReload = canReload;
            m_Timer = new DispatcherTimer();
            // Default interval used until EnableTimer is called; the timer stays disabled until
            // then.
            m_Timer.Interval = TimeSpan.FromSeconds(2);
            m_Timer.IsEnabled = false;
            m_SyncRoot = new object();
            m_DownloadWait = null;

            m_IsFirstTime = true;
            m_Install = null;

            m_Timer.Tick += Timer_Tick;
            App.UpdateManagement.ProgressChanged += UpdateManagement_ProgressChanged;
            Application.Current.Exit += Application_Exit;
        }

        /// <summary>
        /// Enables the timer with a new value.
        /// This value is added to the 2 seconds delay when the 
        /// application is starting up.
        /// </summary>
        /// <param name="delay"></param>
        public void EnableTimer(TimeSpan delay)
        {
            // Negative delays are rejected; a delay of zero still waits two seconds, and one
            // minute gives a first check after 62 seconds.
            if (delay < TimeSpan.Zero) throw new ParameterException(nameof(delay), delay);

            m_Timer.Interval = delay + TimeSpan.FromSeconds(2);
            m_Timer.IsEnabled = true;
        }

        private void CheckForUpdatesLoud()
        {
            try
            {
                // TryEnter does not wait: if another check holds the lock this one ends silently,
                // and the finally below exits only a lock this thread actually owns.
                if (Monitor.TryEnter(m_SyncRoot))
                {
                    try
                    {
                        // When updates are disabled in settings, the user is told so and no check
                        // is made.
                        if (AppSettings.Default.Updater_Enabled == true)
                        {
                            var source = new CancellationTokenSource();
                            // Runs CheckForUpdates behind a cancellable wait dialog and takes its
                            // result; a result that is not an UpdateStatus becomes null and ends
                            // in the catch with the error alert.
                            var result = App.Navigator.Wait
                                (Doc.Caption_WaitDefault, Doc.Text_CheckingForUpdates, string.Empty, true, source,
                                (Func<UpdateStatus>)App.UpdateManagement.CheckForUpdates).Result as UpdateStatus;

                            // A cancelled wait shows nothing further.
                            if (!source.IsCancellationRequested)
                            {
                                if (result.IsPackageDownloaded)
                                {
                                    // Show
                                    var decision = App.Navigator.OpenUpdatePrompt
                                        (result.AvailablePackage.TargetVersion,
                                        true, result.AvailablePackage.ChangeLogUri);
                                    // Ignore leaves the downloaded package in place; Abort removes
                                    // it.
                                    switch (decision)
                                    {
                                        case UserDecisionType.Confirm:
                                            {
                                                Install(result);
                                                break;
                                            }
                                        case UserDecisionType.Abort:
                                            {
                                                App.UpdateManagement.RemoveDownloaded(result);
                                                break;
                                            }
                                    }
                                }
                                else if (result.IsPackageAvailable)
                                {
                                    // Show
                                    var decision = App.Navigator.OpenUpdatePrompt(result.AvailablePackage.TargetVersion,
                                        false, result.AvailablePackage.ChangeLogUri);
                                    // Only Confirm acts here, starting a download with its
                                    // progress shown.
                                    switch (decision)
                                    {
                                        case UserDecisionType.Confirm:
                                            {
                                                DownloadLoud(result);
                                                break;
                                            }
                                        case UserDecisionType.Ignore: break;
                                        case UserDecisionType.Abort: break;
                                    }
                                }
                                else
                                {
                                    // No updates
                                    App.Navigator.Alert(DgBox.GetNoUpdateInfoViewModel(App.Version.ToString()));
                                }
                            }
                        }
                        else
                        {
                            App.Navigator.Alert(DgBox.GetUpdateDisabledInfoViewModel());
                        }
                    }
                    catch (Exception) { App.Navigator.Alert(DgBox.GetUpdateErrorViewModel()); }
                }
            }
            finally
            {
                if (Monitor.IsEntered(m_SyncRoot)) Monitor.Exit(m_SyncRoot);
            }
        }

        /// <summary>
        /// Timer variant that shows a dialog only when there is something to decide and swallows
        /// every exception.
        /// </summary>
        private void CheckForUpdatesQuiet()
        {
            try
            {
                if (Monitor.TryEnter(m_SyncRoot))
                {
                    var result = App.UpdateManagement.CheckForUpdates();
                    if (result.IsPackageDownloaded)
                    {
                        if (result.AvailablePackage.TargetVersion.ToString(4) != AppSettings.Default.SkipPackageVersion)
                        {
                            // Show
                            var decision = App.Navigator.OpenUpdatePrompt(result.AvailablePackage.TargetVersion,
                                true, result.AvailablePackage.ChangeLogUri);
                            switch (decision)
                            {
                                case UserDecisionType.Confirm:
                                    {
                                        Install(result);
                                        break;
                                    }
                                case UserDecisionType.Abort:
                                    {
                                        App.UpdateManagement.RemoveDownloaded(result);
                                        break;
                                    }
                            }
                        }
                    }
                    else if (result.IsPackageAvailable)
                    {
                        if (result.AvailablePackage.TargetVersion.ToString(4) != AppSettings.Default.SkipPackageVersion)
                        {
                            // With auto-download on, the package is fetched without asking, and
                            // the user is prompted only once it is ready.
                            if (AppSettings.Default.IsAutoDownloadUpdateEnabled == true) DownloadQuiet(result);
                            else
                            {
                                var decision = App.Navigator.OpenUpdatePrompt(result.AvailablePackage.TargetVersion,
                                    false, result.AvailablePackage.ChangeLogUri);
                                switch (decision)
                                {
                                    case UserDecisionType.Confirm:
                                        {
                                            DownloadLoud(result);
                                            break;
                                        }
                                    case UserDecisionType.Ignore: break;
                                    case UserDecisionType.Abort: break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (Monitor.IsEntered(m_SyncRoot)) Monitor.Exit(m_SyncRoot);
            }
        }

        private void DownloadLoud(UpdateStatus status)
        {
            // Set when the user asks to retry after a failed download, which repeats the whole
            // attempt with a new wait dialog.
            var oncemore = false;
            try
            {
                do
                {
                    oncemore = false;

                    try
                    {
                        // Start
                        var source = new CancellationTokenSource();
                        m_DownloadWait = new WaitViewModel(Doc.Caption_AppUpdate,
                            string.Format(Doc.Text_AppUpdateDownloadFormat, 0),
                            string.Format(Doc.Text_AppUpdateDownloadFormatSub, status.AvailablePackage.TargetVersion, Doc.AppName),
                           false, source, (Action<UpdateStatus, CancellationToken>)App.UpdateManagement.Download, status, source.Token);
                        // While this wait dialog is open, ProgressChanged events update it through
                        // m_DownloadWait.
                        App.Navigator.Wait(m_DownloadWait);

                        if (!source.IsCancellationRequested)
                        {
                            if (status.IsPackageDownloaded)
                            {
                                // Only a positive answer to the ready prompt goes on to Install.
                                if (App.Navigator.Alert(DgBox.GetUpdateReadyPromptViewModel()) == DgBoxButtonResult.Positive)
                                    Install(status);
                            }
                            else App.Navigator.Alert(DgBox.GetUpdateDsErrorViewModel());
                        }
                    }
                    catch (Exception)
                    {
                        // A positive answer loops back for another attempt; any other answer ends
                        // the loop.
                        var result = App.Navigator.Alert(DgBox.GetUpdateDownloadErrorViewModel());
                        if (result == DgBoxButtonResult.Positive) oncemore = true;
                    }
                }
                while (oncemore);
            }
            catch (Exception)
            {
                // Catches failures of the retry prompt itself; download errors are handled by the
                // inner catch.
                App.Navigator.Alert(DgBox.GetUpdateErrorViewModel());
            }
        }

        private void DownloadQuiet(UpdateStatus status)
        {
            try
            {
                // With no cancellation token the quiet download cannot be stopped, and any failure
                // is swallowed below.
                App.UpdateManagement.Download(status, CancellationToken.None);
                if (status.IsPackageDownloaded)
                {
                    // Show
                    var decision = App.Navigator.OpenUpdatePrompt(status.AvailablePackage.TargetVersion,
                        true, status.AvailablePackage.ChangeLogUri);
                    switch (decision)
                    {
                        case UserDecisionType.Confirm:
                            {
                                Install(status);
                                break;
                            }
                        case UserDecisionType.Abort:
                            {
                                App.UpdateManagement.RemoveDownloaded(status);
                                break;
                            }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void Install(UpdateStatus status)
        {
            // The reload check runs on the UI thread through the dispatcher because Install can be
            // reached from the timer's pool thread; if the check returns false, nothing is stored.
            if (m_CanReload == null || Application.Current.Dispatcher.Invoke(m_CanReload))
            {
                m_Install = status;
                // m_Install is set before shutdown is queued so that Application_Exit sees it;
                // BeginInvoke posts the shutdown instead of running it inside the current call.
                Application.Current.Dispatcher.BeginInvoke((Action)Application.Current.Shutdown);
            }
        }

        private async void Timer_Tick(object sender, EventArgs args)
        {
            if (m_IsFirstTime)
            {
                m_IsFirstTime = false;
                // After the first tick the interval becomes twelve hours for all later ticks.
                m_Timer.Interval = TimeSpan.FromHours(12);
            }

            // The check runs off the UI thread so the dispatcher is not blocked while it runs.
            await Task.Factory.StartNew(CheckForUpdatesQuiet);
        }

        private void UpdateManagement_ProgressChanged(object sender, Downloader.ProgressChangedEventArgs args)
        {
            // Ignored until DownloadLoud has created a wait dialog.
            if (m_DownloadWait != null)
            {
                m_DownloadWait.Message = string.Format(Doc.Text_AppUpdateDownloadFormat, args.ProgressPercentage);
                m_DownloadWait.ProgressPercentage = args.ProgressPercentage;
            }
        }

        private void Application_Exit(object sender, ExitEventArgs args)
        {
            // Installs only on exit code 0, so an exit with any other code leaves a stored package
            // uninstalled.
            if (args.ApplicationExitCode == 0 && m_Install != null)
                App.UpdateManagement.Install(m_Install);
        }
    }
}
