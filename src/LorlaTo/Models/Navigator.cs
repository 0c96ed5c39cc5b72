/*
 * Opens the application's windows and native dialogs, launches external programs, and schedules
 * the periodic license-activation checks. Dialog, Alert and Wait move themselves onto the UI
 * dispatcher when called from another thread, then show a modal window owned by the most deeply
 * nested owned window. The folder, open and save dialogs use the Windows API Code Pack dialogs and
 * return the chosen path through an out parameter, with true only on OK. Activation state is
 * shared by the constructor-started DispatcherTimer, InitializeActivation (run from Main) and the
 * Features event handlers through two int flags. After each check, UpdateActivationTimer
 * reschedules the timer from the lifecycle's NextCheckDelay.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Microsoft.WindowsAPICodePack.Dialogs;
using Microsoft.WindowsAPICodePack.Dialogs.Controls;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Configuration;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Resources.Strings;
using LorlaTo.UseCases.Activation;
using LorlaTo.ViewModels;
using LorlaTo.Views;
using BaseFramework.Controls;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.Modeling.Scenarios;
using BaseFramework.ViewModels;

namespace LorlaTo.Models
{
    /// <summary>
    /// [Model] The navigator.
    /// </summary>
    public class Navigator : Notifying
    {
        #region Constants, fields, constructors

        /// <summary>
        /// Optional logger: every use goes through ?., so a null logger simply turns logging off.
        /// </summary>
        protected readonly IDebug m_Debug;
        private readonly Features m_Features;
        private readonly IActivationLifecycle m_ActivationLifecycle;
        private readonly IAboutViewModelFactory m_AboutViewModelFactory;
        private readonly IActivationViewModelFactory m_ActivationViewModelFactory;
        private readonly IPrefsViewModelFactory m_PrefsViewModelFactory;
        private readonly IReporterViewModelFactory m_ReporterViewModelFactory;
        private readonly IUpdatePromptViewModelFactory m_UpdatePromptViewModelFactory;
        private readonly IInspectorDisplaySettings m_InspectorDisplaySettings;
        private readonly IInspectorIntervalSettings m_InspectorIntervalSettings;
        private readonly IInspectorAccessPointSelectionSettings m_InspectorAccessPointSelectionSettings;
        private readonly SurveyScanOptionsFactory m_SurveyScanOptionsFactory;
        private readonly ISurveyDisplaySettings m_SurveyDisplaySettings;
        /// <summary>
        /// Activation check timer. A DispatcherTimer raises Tick on the dispatcher of the thread
        /// that built it, so Timer_Tick and the dialogs it opens run there. Its interval is
        /// replaced from NextCheckDelay after each check.
        /// </summary>
        private readonly DispatcherTimer m_Timer;

        /// <summary>
        /// Holds 0 or 1 and is guarded with Interlocked so that only one
        /// Features_ReactivationNeeded flow runs at a time; it is an int because
        /// Interlocked.CompareExchange needs one.
        /// </summary>
        private int m_IsActivationWaitOpen;
        /// <summary>
        /// Becomes 1 only after ActivationLifecycle.Initialize completes inside
        /// InitializeActivation, and nothing shown sets it back to 0. The event handlers read it
        /// with Volatile.Read before doing any license work.
        /// </summary>
        private int m_IsActivationInitialized;
        /// <summary>
        /// The last check result that led to an error alert. It is compared by reference, so the
        /// same result object never raises the alert twice, while a new result object with the same
        /// error does.
        /// </summary>
        private ActivationCheckResult? m_LastReportedActivationError;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Navigator(Features features,
                         IActivationLifecycle activationLifecycle,
                         IAboutViewModelFactory aboutViewModelFactory,
                         IActivationViewModelFactory activationViewModelFactory,
                         IPrefsViewModelFactory prefsViewModelFactory,
            IReporterViewModelFactory reporterViewModelFactory,
                         IUpdatePromptViewModelFactory updatePromptViewModelFactory,
                         IInspectorDisplaySettings inspectorDisplaySettings,
                         IInspectorIntervalSettings inspectorIntervalSettings,
                         IInspectorAccessPointSelectionSettings inspectorAccessPointSelectionSettings,
                         SurveyScanOptionsFactory surveyScanOptionsFactory,
                         ISurveyDisplaySettings surveyDisplaySettings,
                         IDebug? debug = null)
        {
            // Every dependency except the debug logger is required; a null one throws
            // ParameterException before any field is assigned or any event is subscribed.
            if (features is null)
            {
                throw new ParameterException(nameof(features), features);
            }

            if (activationLifecycle is null)
            {
                throw new ParameterException(nameof(activationLifecycle), activationLifecycle);
            }

            if (aboutViewModelFactory is null)
            {
                throw new ParameterException(nameof(aboutViewModelFactory), aboutViewModelFactory);
            }

            if (activationViewModelFactory is null)
            {
                throw new ParameterException(nameof(activationViewModelFactory), activationViewModelFactory);
            }

            if (prefsViewModelFactory is null)
            {
                throw new ParameterException(nameof(prefsViewModelFactory), prefsViewModelFactory);
            }

            if (reporterViewModelFactory is null)
            {
                throw new ParameterException(nameof(reporterViewModelFactory), reporterViewModelFactory);
            }

            if (updatePromptViewModelFactory is null)
            {
                throw new ParameterException(nameof(updatePromptViewModelFactory), updatePromptViewModelFactory);
            }

            if (inspectorDisplaySettings is null)
            {
                throw new ParameterException(nameof(inspectorDisplaySettings), inspectorDisplaySettings);
            }

            if (inspectorIntervalSettings is null)
            {
                throw new ParameterException(nameof(inspectorIntervalSettings), inspectorIntervalSettings);
            }

            if (inspectorAccessPointSelectionSettings is null)
            {
                throw new ParameterException(nameof(inspectorAccessPointSelectionSettings), inspectorAccessPointSelectionSettings);
            }

            if (surveyScanOptionsFactory is null)
            {
                throw new ParameterException(nameof(surveyScanOptionsFactory), surveyScanOptionsFactory);
            }

            if (surveyDisplaySettings is null)
            {
                throw new ParameterException(nameof(surveyDisplaySettings), surveyDisplaySettings);
            }

            m_Features = features;
            m_ActivationLifecycle = activationLifecycle;
            m_AboutViewModelFactory = aboutViewModelFactory;
            m_ActivationViewModelFactory = activationViewModelFactory;
            m_PrefsViewModelFactory = prefsViewModelFactory;
            m_ReporterViewModelFactory = reporterViewModelFactory;
            m_UpdatePromptViewModelFactory = updatePromptViewModelFactory;
            m_InspectorDisplaySettings = inspectorDisplaySettings;
            m_InspectorIntervalSettings = inspectorIntervalSettings;
            m_InspectorAccessPointSelectionSettings = inspectorAccessPointSelectionSettings;
            m_SurveyScanOptionsFactory = surveyScanOptionsFactory;
            m_SurveyDisplaySettings = surveyDisplaySettings;
            m_Debug = debug;

            // Both flags start at 0: activation is not initialized and no reactivation wait is
            // open.
            m_Timer = new DispatcherTimer();
            m_IsActivationWaitOpen = 0;
            m_IsActivationInitialized = 0;
            m_LastReportedActivationError = null;

            // The 12-hour startup interval only matters if InitializeActivation never runs.
            // InitializeActivation stops this timer first, then UpdateActivationTimer gives it the
            // lifecycle's real delay.
            m_Timer.Interval = TimeSpan.FromHours(12);
            m_Timer.Start();

            // License events from Features drive the promotion and reactivation flows below; both
            // handlers run on whichever thread raises the event.
            m_Features.FeatureBlocked += Features_FeatureBlocked;
            m_Features.ReactivationNeeded += Features_ReactivationNeeded;
            m_Timer.Tick += Timer_Tick;

            // Static event: a hyperlink request raised through HyperlinksFinder anywhere in the
            // application reaches Browse through this instance's handler.
            HyperlinksFinder.UriRequested += HyperlinksFinder_UriRequested;
        }

        #endregion

        #region Other methods

        /// <summary>
        /// Gets the first possible owner
        /// </summary>
        /// <returns><see cref="Window"/> instance.</returns>
        private Window? GetFirstPossibleOwner()
        {
            // Walks from the main window down through the first owned window at each level. For
            // example, if the main window owns Preferences and Preferences owns an alert, the
            // alert is returned, so a new dialog stacks on top of it. If there is no main window
            // the result is null, and callers then centre on the screen.
            var result = Application.Current.MainWindow;
            while (result != null && result.OwnedWindows.Count > 0)
            {
                result = result.OwnedWindows[0];
            }

            return result;
        }

        /// <summary>
        /// Displays the <paramref name="model"/> as a modal window.
        /// </summary>
        public bool Dialog<TView>(object model) where TView : Window
        {
            // result is assigned on both paths. Off the UI thread the method calls itself again
            // through Dispatcher.Invoke, which blocks this thread until the nested call has shown
            // and closed the window on the UI thread.
            bool result;

            //check that we have Dispatcher rights on the current thread
            if (Thread.CurrentThread != Application.Current.Dispatcher.Thread)
            {
                //as WPF dispatching is thread synchronized, we will suspend the execution of this thread until the function has been
                //completed on the UI thread.
                result = (bool)Application.Current.Dispatcher.Invoke(new Func<object, bool>(Dialog<TView>), new object[] { model });
            }
            else
            {
                try
                {
                    m_Debug?.Log(ImportanceType.Info, $"Creating and opening the \"{typeof(TView).Name}\" window as dialog.");

                    var firstPossibleOwner = GetFirstPossibleOwner();

                    // The view type needs a public parameterless constructor; any failure to build
                    // or show it is handled by the catch below.
                    var window = Activator.CreateInstance<TView>();

                    window.DataContext = model;
                    // Owner may be null. The startup location then falls back to CenterScreen, so
                    // the dialog never tries to centre on a missing owner.
                    window.Owner = firstPossibleOwner;
                    window.WindowStartupLocation = (firstPossibleOwner is not null) ?
                                                   WindowStartupLocation.CenterOwner :
                                                   WindowStartupLocation.CenterScreen;

                    // ShowDialog returns bool?; a window closed without setting DialogResult gives
                    // null, which becomes false here, just like Cancel.
                    var dialogResult = window.ShowDialog().GetValueOrDefault();
                    result = dialogResult;
                    // Clearing the DataContext detaches the view's bindings from the model once
                    // the window has closed. The caller still holds the model, as OpenUpdatePrompt
                    // does when it reads UserDecision.
                    window.DataContext = null;

                    m_Debug?.Log(ImportanceType.Info, $"Dialog result: {dialogResult}.");
                }
                catch (Exception error)
                {
                    // Unlike Alert and Wait, failures here are logged as Fatal and then rethrown
                    // wrapped in RuntimeException, so callers of Dialog must expect that
                    // exception.
                    m_Debug?.Log(ImportanceType.Fatal, error);
                    throw new RuntimeException(error);
                }
            }

            return result;
        }

        /// <summary>
        /// Displays an application-unique 'About' window.
        /// </summary>
        public void OpenAbout(License license)
        {
            var model = m_AboutViewModelFactory.Create(license);
            // The about window returns nothing useful, so its dialog result is discarded.
            _ = Dialog<AboutWindow>(model);
        }

        /// <summary>
        /// Displays an application-unique activation window.
        /// </summary>
        public void OpenActivation(License license)
        {
            var model = m_ActivationViewModelFactory.Create(license);
            _ = Dialog<ActivationWindow>(model);
        }

        /// <summary>
        /// Displays an application-unique 'Preferences' window.
        /// </summary>
        public void OpenPreferences()
        {
            // The preferences model is disposed as soon as the dialog closes. Dialog has already
            // detached it from the window by then.
            using (var model = m_PrefsViewModelFactory.Create())
            {
                _ = Dialog<PrefsWindow>(model);
            }
        }

        /// <summary>
        /// Displays an application-unique update prompt.
        /// </summary>
        public UserDecisionType OpenUpdatePrompt(Version availableVersion, bool downloaded, Uri changeLogUri)
        {
            var model = m_UpdatePromptViewModelFactory.Create(availableVersion, downloaded, changeLogUri);

            // The same model drives both windows; downloaded only chooses between the
            // ready-to-install window and the available-update window.
            if (downloaded)
            {
                _ = Dialog<UpdateReadyWindow>(model);
            }
            else
            {
                _ = Dialog<UpdateAvailableWindow>(model);
            }

            // The decision comes from the model rather than the dialog result, so closing the
            // window returns whatever UserDecision holds at that moment.
            return model.UserDecision;
        }

        /// <summary>
        /// Displays the <paramref name="model"/> as a modal window.
        /// </summary>
        public DgBoxButtonResult Alert(DgBoxViewModel model)
        {
            if (model is null)
            {
                throw new ParameterException(nameof(model), model);
            }

            // Same dispatcher hand-off as Dialog: off the UI thread, Invoke blocks until the
            // nested Alert call returns its button result.
            DgBoxButtonResult result;

            //check whether we have Dispatcher rights on the current thread
            if (Thread.CurrentThread != Application.Current.Dispatcher.Thread)
            {
                //as WPF dispatching is thread synchronized, we will suspend the execution of this thread until the function has been
                //completed on the UI thread.
                result = (DgBoxButtonResult)Application.Current.Dispatcher.Invoke(new Func<DgBoxViewModel, DgBoxButtonResult>(Alert), model);
            }
            else
            {
                m_Debug?.Log(ImportanceType.Info, "Creating and opening the DgBoxWindow as dialog window.");

                try
                {
                    var firstPossibleOwner = GetFirstPossibleOwner();

                    var window = new DgBoxWindow();

                    window.DataContext = model;
                    window.Owner = firstPossibleOwner;
                    window.WindowStartupLocation = (firstPossibleOwner is not null) ?
                                                   WindowStartupLocation.CenterOwner :
                                                   WindowStartupLocation.CenterScreen;

                    // The bool result is ignored; the button the user pressed is read from
                    // model.Result below.
                    var _ = window.ShowDialog();
                }
                catch (Exception error)
                {
                    // A failure to create or show the window is only logged. The method still
                    // returns model.Result, so the caller gets the model's current value without
                    // any window having appeared.
                    m_Debug?.Log(ImportanceType.Fatal, error, "An error occurred while creating and opening the DgBoxWindow.");
                }

                result = model.Result;

                m_Debug?.Log(ImportanceType.Info, $"Result of the {nameof(DgBoxWindow)} is {result}.");
            }

            return result;
        }

        /// <summary>
        /// Displays a modal wait window until the operation completed.
        /// </summary>
        /// <returns>Depending on was operation cancelled, failed or succeeded.</returns>
        /// <exception cref="BaseFramework.Exceptions.ParameterException"></exception>
        public WaitResult Wait(string caption, string message, string description,
                          bool indeterminate, CancellationTokenSource? cts,
                          Delegate operation, params object[] arguments)
        {
            // The caption must be non-empty, while message and description may be empty strings
            // but not null; empty input reaches the wait window unchanged.
            if (string.IsNullOrEmpty(caption))
            {
                throw new ParameterException(nameof(caption), caption);
            }

            if (message is null)
            {
                throw new ParameterException(nameof(message), message);
            }

            if (description is null)
            {
                throw new ParameterException(nameof(description), description);
            }

            if (operation is null)
            {
                throw new ParameterException(nameof(operation), operation);
            }

            if (arguments is null)
            {
                throw new ParameterException(nameof(arguments), arguments);
            }

            // Builds the wait model from the checked arguments and hands it to the model overload,
            // which does the dispatcher hand-off and shows the window.
            return Wait(new WaitViewModel(caption, message, description,
                                          indeterminate, cts, operation, arguments));
        }

        /// <summary>
        /// Displays a modal wait window until the operation completed.
        /// </summary>
        /// <returns>Depending on was operation cancelled, failed or succeeded.</returns>
        /// <exception cref="BaseFramework.Exceptions.ParameterException"></exception>
        public WaitResult Wait(WaitViewModel model)
        {
            if (model is null)
            {
                throw new ParameterException(nameof(model), model);
            }

            WaitResult result;

            //check that we have Dispatcher rights on the current thread
            if (Thread.CurrentThread != Application.Current.Dispatcher.Thread)
            {
                // Off the UI thread this blocks on Invoke until the wait window has closed on the
                // UI thread.
                result = (WaitResult)Application.Current.Dispatcher.Invoke(new Func<WaitViewModel, WaitResult>(Wait), model);
            }
            else
            {
                try
                {
                    m_Debug?.Log(ImportanceType.Info, "Creating and opening the \"WaitWindow\" window as dialog.");

                    var firstPossibleOwner = GetFirstPossibleOwner();

                    // WaitWindow takes the model through its constructor instead of through a
                    // DataContext assignment as Dialog and Alert do.
                    var window =
                        new WaitWindow(model)
                        {
                            Owner = firstPossibleOwner,
                            WindowStartupLocation = (firstPossibleOwner is not null) ?
                                                    WindowStartupLocation.CenterOwner :
                                                    WindowStartupLocation.CenterScreen
                        };

                    var __ = window.ShowDialog();
                }
                catch (Exception error)
                {
                    // As in Alert, an error is only logged and the outcome is still read from the
                    // model.
                    m_Debug?.Log(ImportanceType.Fatal, error);
                }

                result = model.Result;
            }

            return result;
        }

        /// <summary>
        /// Shows a report dialog.
        /// </summary>
        /// <exception cref="BaseFramework.Exceptions.ParameterException"></exception>
        public void Report(Report report)
        {
            if (report is null)
            {
                throw new ParameterException(nameof(report), report);
            }

            // The report goes through the factory into a view model; the dialog result is
            // discarded.
            var model = m_ReporterViewModelFactory.Create(report);
            _ = Dialog<ReporterWindow>(model);
        }

        /// <summary>
        /// Displays a native Folder browser dialog, comparing the user of the dialog
        /// inputs on OK button pressed and returning dirpath
        /// </summary>
        /// <param name="dirpath">Chosen folder path.</param>
        /// <param name="dgCheckBox">Options. Pass DgCheckBox model to this function with the properties customized in order to make the dialog
        /// display a checkbox control and have a predefined state after the function execution
        /// when the OK button was pressed. Leave <see langword="null"/> not to display any checkboxes.</param>
        public bool FolderDialog(out string? dirpath, DgCheckBox? dgCheckBox = null)
        {
            m_Debug?.Log(ImportanceType.Info, "Creating and opening native folder browser dialog.");

            // Stays null when no checkbox model is passed, so nothing is added to the dialog's
            // controls.
            CommonFileDialogCheckBox? _checkBox;

            var firstPossibleOwner = GetFirstPossibleOwner();

            // The using block disposes the native dialog on both return paths.
            using (var dialog = new CommonOpenFileDialog())
            {
                // Only one folder can be chosen. RestoreDirectory asks the dialog to restore the
                // starting directory after it closes.
                dialog.IsFolderPicker = true;
                dialog.RestoreDirectory = true;
                dialog.Multiselect = false;

                //To make the dialog display checkboxes and change it according to the DgCheckBox model passed to the function
                if (dgCheckBox is not null)
                {
                    _checkBox = new CommonFileDialogCheckBox(dgCheckBox.Description, dgCheckBox.IsChecked);
                    dialog.Controls.Add(_checkBox);
                }
                else
                {
                    _checkBox = null;
                }

                var dialogResult = dialog.ShowDialog(firstPossibleOwner);

                //To change the DgCheckBox model passed to the function depending on the user input
                if (dgCheckBox is not null)
                {
                    // The checkbox state is copied back after the dialog closes on both OK and
                    // cancel. The null-forgiving operator holds because _checkBox is set whenever
                    // dgCheckBox is not null.
                    dgCheckBox.IsChecked = _checkBox!.IsChecked;
                }

                // Only OK yields a path; any other outcome sets dirpath to null and returns false.
                if (dialogResult is CommonFileDialogResult.Ok)
                {
                    dirpath = dialog.FileName;
                    m_Debug?.Log(ImportanceType.Info, $"Choice confirmed: \"{dirpath}\"");
                    return true;
                }
                else
                {
                    dirpath = null;
                    return false;
                }
            }
        }

        /// <summary>
        /// Displays a native Open File Dialog, comparing the user of the dialog
        /// inputs on OK button pressed and returning a path to the selected file.
        /// </summary>
        /// <param name="dgFilter">Filter settings. <see cref="DgFilter"/> 
        /// </param>
        public bool OpeningFileDialog(DgFilter dgFilter, out string? filepath)
        {
            if (dgFilter is null)
            {
                throw new ParameterException(nameof(dgFilter), dgFilter);
            }

            // The caller's filter is built first so that an empty extension list can be rejected
            // below with the same ParameterException as a null filter.
            var selectedFilesFilter = new CommonFileDialogFilter(dgFilter.Description, dgFilter.Extensions);

            if (selectedFilesFilter.Extensions.Count == 0)
            {
                throw new ParameterException(nameof(dgFilter), dgFilter);
            }

            // An all-files filter is added after the caller's one, so the caller's filter is the
            // first one offered and the user can still switch to every file.
            var defaultFilter = new CommonFileDialogFilter(Doc.FileFilter_Default, "*.*");

            m_Debug?.Log(ImportanceType.Info, "Creating and opening native file browser dialog.");

            var firstPossibleOwner = GetFirstPossibleOwner();

            using (var dialog = new CommonOpenFileDialog())
            {
                dialog.IsFolderPicker = false;
                dialog.RestoreDirectory = true;

                dialog.Filters.Add(selectedFilesFilter);
                dialog.Filters.Add(defaultFilter);

                dialog.Multiselect = false;

                // Single selection only: FileName is the one chosen file on OK; otherwise filepath
                // is null and the method returns false.
                if (dialog.ShowDialog(firstPossibleOwner) == CommonFileDialogResult.Ok)
                {
                    filepath = dialog.FileName;
                    m_Debug?.Log(ImportanceType.Info, $"Choice confirmed: \"{filepath}\"");
                    return true;
                }
                else
                {
                    filepath = null;
                    return false;
                }
            }
        }

        /// <summary>
        /// Displays a native Save File Dialog, comparing the user of the dialog
        /// inputs on OK button pressed and returning a path to the selected file in which to save data.
        /// </summary>
        /// <param name="name">Default name.</param> 
        /// <param name="dgFilter">Filter settings. <see cref="DgFilter"/> 
        /// </param>
        /// <param name="dgCheckBox">Options. Pass DgCheckBox model to this function with the properties customized in order to make the dialog
        /// display a checkbox control and have a predefined state after the function execution
        /// when the OK button was pressed. Leave <see langword="null"/> not to display any checkboxes.</param>
        public bool SavingFileDialog(string name, DgFilter dgFilter, out string? filepath, DgCheckBox? dgCheckBox = null)
        {
            // The default name may be empty but not null; a null name or filter throws
            // ParameterException before any dialog is built.
            if (name is null)
            {
                throw new ParameterException(nameof(name), name);
            }

            if (dgFilter is null)
            {
                throw new ParameterException(nameof(dgFilter), dgFilter);
            }

            var filter = new CommonFileDialogFilter(dgFilter.Description, dgFilter.Extensions);

            if (filter.Extensions.Count == 0)
            {
                throw new ParameterException(nameof(dgFilter), dgFilter);
            }

            m_Debug?.Log(ImportanceType.Info, "Creating and opening native file browser dialog.");

            CommonFileDialogCheckBox? _checkBox;

            var firstPossibleOwner = GetFirstPossibleOwner();

            using (var dialog = new CommonSaveFileDialog())
            {
                dialog.RestoreDirectory = true;
                dialog.DefaultFileName = name;
                // The first extension of the filter becomes the default one, which the dialog is
                // told to always append. The extension list is known to be non-empty here because
                // of the check above.
                dialog.DefaultExtension = filter.Extensions[0];
                dialog.AlwaysAppendDefaultExtension = true;

                dialog.Filters.Add(filter);

                // The dialog itself asks for confirmation before the user picks an existing file,
                // so callers receive a path they may overwrite.
                dialog.OverwritePrompt = true;
                dialog.ShowPlacesList = true;

                //To make the dialog display checkboxes and change it according to the DgCheckBox model passed to the function
                if (dgCheckBox is not null)
                {
                    _checkBox = new CommonFileDialogCheckBox(dgCheckBox.Description, dgCheckBox.IsChecked);
                    dialog.Controls.Add(_checkBox);
                }
                else
                {
                    _checkBox = null;
                }

                var dialogResult = dialog.ShowDialog(firstPossibleOwner);

                //To change the DgCheckBox model passed to the function depending on the user input
                if (dgCheckBox is not null)
                {
                    // As in FolderDialog, the checkbox model receives the final state whether the
                    // user confirmed or cancelled.
                    dgCheckBox.IsChecked = _checkBox!.IsChecked;
                }

                // OK returns the chosen path and true; cancel or close returns null and false.
                if (dialogResult == CommonFileDialogResult.Ok)
                {
                    filepath = dialog.FileName;
                    m_Debug?.Log(ImportanceType.Info, $"Choice confirmed: \"{filepath}\"");
                    return true;
                }
                else
                {
                    filepath = null;
                    return false;
                }
            }
        }

        /// <summary>
        /// Opens Windows Explorer for <paramref name="dirpath"/>.
        /// </summary>
        /// <param name="dirpath">Directory path.</param>
        /// <exception cref="RuntimeException"></exception>
        /// <exception cref="ParameterException"></exception>
        public void ExploreDirectory(string dirpath)
        {
            if (dirpath is null)
            {
                throw new ParameterException(nameof(dirpath), dirpath);
            }

            try
            {
                m_Debug?.Log(ImportanceType.Info, $"Starting the Windows Explorer for folder: \"{dirpath}\"");
                // The directory path is passed as Explorer's only argument; any failure to start
                // the process is rethrown wrapped in RuntimeException.
                _ = Process.Start("explorer.exe", dirpath);
            }
            catch (Exception error)
            {
                throw new RuntimeException(error);
            }
        }

        /// <summary>
        /// Opens Windows Explorer for folder where <paramref name="filepath"/> is located and select the file.
        /// </summary>
        /// <param name="filepath">File path.</param>
        /// <exception cref="RuntimeException"></exception>
        /// <exception cref="ParameterException"></exception>
        public void ExploreFile(string filepath)
        {
            if (filepath is null)
            {
                throw new ParameterException(nameof(filepath), filepath);
            }

            try
            {
                m_Debug?.Log(ImportanceType.Info, $"Starting the Windows Explorer for file: \"{filepath}\"");
                // The /select switch opens the folder containing the file with the file
                // highlighted. The path is quoted so that the whole path reaches Explorer as one
                // value.
                _ = Process.Start("explorer.exe", $"/select, \"{filepath}\"");
            }
            catch (Exception error)
            {
                throw new RuntimeException(error);
            }
        }

        /// <summary>
        /// Start with the associated windows program.
        /// </summary>
        /// <exception cref="RuntimeException"></exception>
        /// <exception cref="ParameterException"></exception>
        public void RunFile(string filepath)
        {
            if (filepath is null)
            {
                throw new ParameterException(nameof(filepath), filepath);
            }

            try
            {
                m_Debug?.Log(ImportanceType.Info, $"Starting the default application for file: \"{filepath}\"");
                // The path itself is handed to Process.Start; any start failure is rethrown
                // wrapped in RuntimeException.
                _ = Process.Start(filepath);
            }
            catch (Exception error)
            {
                throw new RuntimeException(error);
            }
        }

        /// <summary>
        /// Starts system settings for Privacy > Location.
        /// </summary>
        public void SetPrivacyLocation()
        {
            // Unlike the other launch methods, a failure to open the settings page is logged as
            // Fatal and not rethrown, so callers never see an exception from here.
            try
            {
                m_Debug?.Log(ImportanceType.Info, "Opening system settings for: privacy-location");
                _ = Process.Start("ms-settings:privacy-location");
            }
            catch (Exception error)
            {
                m_Debug?.Log(ImportanceType.Fatal, error);
            }
        }

        /// <summary>
        /// Browse <paramref name="uri"/>.
        /// </summary>
        /// <param name="uri">uri to visit.</param>
        /// <exception cref="RuntimeException"></exception>
        /// <exception cref="ParameterException"></exception>
        public void Browse(Uri uri)
        {
            if (uri is null)
            {
                throw new ParameterException(nameof(uri), uri);
            }

            // The URI's string form is what Process.Start receives; a null URI is rejected above
            // with ParameterException.
            var model = uri.ToString();

            try
            {
                m_Debug?.Log(ImportanceType.Info, $"Starting the default web-browser for uri: \"{model}\"");
                _ = Process.Start(model);
            }
            catch (Exception error)
            {
                throw new RuntimeException(error);
            }
        }

        /// <summary>
        /// Returns true when the start window is not needed or the user confirmed it, and false
        /// when the user closed it without confirming.
        /// </summary>
        public bool Start()
        {
            // In dev builds with the always-show setting on, the stored version is cleared, which
            // makes the start window appear on every run.
            if (App.IsDev && AppSettings.Default.IsStartWindowAlwaysShowEnabled)
            {
                AppSettings.Default.WelcomeVersion = null;
            }

            bool result;
            Version latestWelcomeVersion;

            if (!Version.TryParse(AppSettings.Default.WelcomeVersion, out Version? welcomeVersion))
            {
                welcomeVersion = new Version(1, 0, 0, 0);
            }

            //when introducing new require topics, update the following line
            latestWelcomeVersion = new Version(3, 2, 0, 0);

            if (welcomeVersion < latestWelcomeVersion)
            {
                if (Dialog<StartWindow>(new StartViewModel()))
                {
                    // The app's own four-part version is stored rather than latestWelcomeVersion,
                    // so the window stays hidden on later runs while the app version is at least
                    // 3.2.0.0. A declined window stores nothing and is offered again next time.
                    AppSettings.Default.WelcomeVersion = App.Version.ToString(4);
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// async void: the caller regains control at the first await that does not complete at
        /// once, and the remaining steps continue on the UI dispatcher captured there.
        /// </summary>
        public async void Main(params string[] args)
        {
            var model = new MainViewModel(
                m_InspectorDisplaySettings,
                m_InspectorIntervalSettings,
                m_InspectorAccessPointSelectionSettings,
                m_SurveyScanOptionsFactory,
                m_SurveyDisplaySettings);

            m_Debug?.Log(ImportanceType.Info, "Creating and opening the \"MainWindow\" window.");

            var window = new MainWindow()
            {
                DataContext = model
            };

            // Closing the main window shuts the whole application down.
            window.Closed += (_, __) => { Application.Current.Shutdown(); };
            window.Show();

            // Adapters are refreshed only after the window is shown; periodic scanning starts only
            // when the Inspector appearance is active.
            model.AdapterSelector.Refresh();

            if (AppSettings.Default.AppearanceTypeCurrent == AppearanceType.Inspector)
            {
                model.Inspector.IsPeriodicScanEnabled = true;
            }

            // The callback runs only after Initialize has completed, the initialized flag is set
            // and the timer is rescheduled. It passes the inspector the result of
            // HiddenSsidDetection(false).
            await InitializeActivation(() => model.Inspector.CompleteActivationInitialization(m_Features.HiddenSsidDetection(false)));

            // Analytics are filled in after activation has initialized, so the license type
            // reported is the one the lifecycle has just loaded.
            App.Analytics.AppVersion = App.Version;
            App.Analytics.OsVersion = Environment.OSVersion.Version;
            App.Analytics.LicenseTypeCurrent = m_ActivationLifecycle.License.CurrentLicenseType;
            App.Analytics.AppearanceTypeCurrent = AppSettings.Default.AppearanceTypeCurrent;
            App.Analytics.IsEnabled = App.IsDev ? AppSettings.Default.IsDevAnalyticsEnabled : AppSettings.Default.IsAnalyticsEnabled;

            // Empty, sample and legacy-not-imported entries are left out of both project counts.
            int surveyCount = model.Survey.StartPage.ExplorerElements
                .Count(o => !o.IsEmpty && !o.IsSample && !o.IsLegacyNotImported);
            int predictiveCount = model.Predictive.StartPage.ExplorerElements
                .Count(o => !o.IsEmpty && !o.IsSample && !o.IsLegacyNotImported);
            App.Analytics.AppStart(
                AppSettings.Default.AppTotalRunCount,
                surveyCount,
                predictiveCount);

            // A project is imported only when CheckForUnsavedProjects returns false and there is
            // exactly one argument naming an existing file. The updater then waits two minutes,
            // while every other path starts it with zero delay.
            if (!model.CheckForUnsavedProjects() && args.Length == 1 && File.Exists(args[0]))
            {
                model.ImportProject(args[0]);
                model.Updater.EnableTimer(TimeSpan.FromMinutes(2));
            }
            else
            {
                // The promotion is offered only when the last check did not ask for a retry and
                // the license type is still Unknown.
                if (m_ActivationLifecycle.LastCheckResult?.IsRetryNeeded == false &&
                    m_ActivationLifecycle.License.CurrentLicenseType == LicenseType.Unknown)
                {
                    await m_ActivationLifecycle.InitializePromoDiscount();
                    // The same test is repeated after awaiting the promo setup because the
                    // lifecycle's check result or license may have changed during the await.
                    if (m_ActivationLifecycle.LastCheckResult?.IsRetryNeeded == false &&
                        m_ActivationLifecycle.License.CurrentLicenseType == LicenseType.Unknown)
                    {
                        Dialog<NewPromoWindow>(new NewPromoViewModel(
                            m_ActivationLifecycle.IsPromoDiscountEnabled,
                            m_ActivationLifecycle.License,
                            Feature.Default));
                    }
                }

                model.Updater.EnableTimer(TimeSpan.Zero);
            }
        }

        /// <summary>
        /// If Initialize throws, the flag stays 0, the timer stays stopped and
        /// completeInitialization does not run.
        /// </summary>
        private async Task InitializeActivation(Action completeInitialization)
        {
            // Stopping the timer first keeps the startup tick from starting a Check while
            // Initialize is running.
            m_Timer.Stop();

            await m_ActivationLifecycle.Initialize();

            Volatile.Write(ref m_IsActivationInitialized, 1);

            UpdateActivationTimer();
            completeInitialization();
        }

        /// <summary>
        /// All four conditions must hold. The ReferenceEquals test drops events carrying a License
        /// object other than the lifecycle's current one.
        /// </summary>
        private bool CanShowLicenseNotification(License license)
        {
            return Volatile.Read(ref m_IsActivationInitialized) != 0 &&
                   !m_ActivationLifecycle.IsCheckInProgress &&
                   m_ActivationLifecycle.LastCheckResult?.IsRetryNeeded == false &&
                   ReferenceEquals(license, m_ActivationLifecycle.License);
        }

        #endregion

        #region Event invocators, Event handlers and their helpers

        private async void Timer_Tick(object? sender, EventArgs args)
        {
            // Stopped so that no second tick can start another check while this one is being
            // awaited.
            m_Timer.Stop();

            // Check(false) runs the scheduled check; UpdateActivationTimer then sets the next
            // interval from NextCheckDelay, unless a check is still in progress.
            var result = await m_ActivationLifecycle.Check(false);
            UpdateActivationTimer();

            // The first test uses this check's own result; after the promo await, LastCheckResult
            // is read again, as in Main.
            if (!result.IsRetryNeeded &&
                m_ActivationLifecycle.License.CurrentLicenseType == LicenseType.Unknown)
            {
                await m_ActivationLifecycle.InitializePromoDiscount();
                if (m_ActivationLifecycle.LastCheckResult?.IsRetryNeeded == false &&
                    m_ActivationLifecycle.License.CurrentLicenseType == LicenseType.Unknown)
                {
                    Dialog<NewPromoWindow>(new NewPromoViewModel(
                        m_ActivationLifecycle.IsPromoDiscountEnabled,
                        m_ActivationLifecycle.License,
                        Feature.Default));
                }
            }
        }

        private void UpdateActivationTimer()
        {
            // Off the UI thread the call is queued with BeginInvoke and returns at once, so the
            // timer is only ever touched on the dispatcher thread.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                _ = Application.Current.Dispatcher.BeginInvoke(new Action(UpdateActivationTimer));
                return;
            }

            m_Timer.Stop();
            // While a check is running the timer stays stopped; the code awaiting that check calls
            // this method again when it finishes, as Timer_Tick and
            // UpdateActivationTimerAfterCheck do.
            if (m_ActivationLifecycle.IsCheckInProgress)
            {
                return;
            }

            m_Timer.Interval = m_ActivationLifecycle.NextCheckDelay;
            m_Timer.Start();
        }

        private async void Features_FeatureBlocked(object? sender, FeatureBlockedEventArgs args)
        {
            // Blocked-feature events raised before InitializeActivation has finished are ignored,
            // so no promotion is offered from an uninitialized lifecycle.
            if (Volatile.Read(ref m_IsActivationInitialized) == 0)
            {
                return;
            }

            if (CanShowLicenseNotification(args.License))
            {
                await m_ActivationLifecycle.InitializePromoDiscount();
                // The conditions are re-evaluated after the await because a check may have started
                // or the license may have been replaced in the meantime.
                if (CanShowLicenseNotification(args.License))
                {
                    Dialog<NewPromoWindow>(new NewPromoViewModel(
                        m_ActivationLifecycle.IsPromoDiscountEnabled,
                        args.License,
                        args.FeatureOptions));
                }
            }
        }

        private void Features_ReactivationNeeded(object? sender, EventArgs args)
        {
            // Only the caller that moves the flag from 0 to 1 proceeds. A nested raise, for
            // example from the message loop of the modal wait or alert window below, returns at
            // once.
            if (Interlocked.CompareExchange(ref m_IsActivationWaitOpen, 1, 0) != 0)
            {
                return;
            }

            try
            {
                // Before activation has been initialized, this path only runs Initialize, showing
                // the wait window if it has not completed yet, and returns without any check or
                // alert.
                if (Volatile.Read(ref m_IsActivationInitialized) == 0)
                {
                    var initialization = m_ActivationLifecycle.Initialize();
                    if (!initialization.IsCompleted)
                    {
                        _ = Wait(new WaitViewModel(
                            Doc.Caption_Activation,
                            Doc.Text_WaitForActivation,
                            string.Empty,
                            true,
                            null,
                            new Func<Task>(() => WaitForActivation(initialization, TimeSpan.FromSeconds(10)))));
                    }

                    return;
                }

                // False on the first pass. After the user picks Retry, the next Check receives
                // true.
                var showConnectionPersistsError = false;
                while (true)
                {
                    var check = m_ActivationLifecycle.Check(showConnectionPersistsError);
                    // The wait window ends when the check finishes or after 10 seconds, whichever
                    // comes first, through WaitForActivation.
                    if (!check.IsCompleted)
                    {
                        _ = Wait(new WaitViewModel(
                            Doc.Caption_Activation,
                            Doc.Text_WaitForActivation,
                            string.Empty,
                            true,
                            null,
                            new Func<Task>(() => WaitForActivation(check, TimeSpan.FromSeconds(10)))));
                    }

                    // The check is still running after the wait timed out: it is handed to
                    // UpdateActivationTimerAfterCheck, which reschedules the timer once it
                    // completes, and no alert is shown.
                    if (!check.IsCompleted)
                    {
                        _ = UpdateActivationTimerAfterCheck(check);
                        return;
                    }

                    UpdateActivationTimer();

                    // The task has completed, so GetResult does not block; a faulted check
                    // rethrows here, and the finally block still resets the flag.
                    var result = check.GetAwaiter().GetResult();
                    // No alert is shown when no retry is needed or when this exact result object
                    // has already been reported.
                    if (!result.IsRetryNeeded || ReferenceEquals(result, m_LastReportedActivationError))
                    {
                        return;
                    }

                    m_LastReportedActivationError = result;
                    // Only Retry loops back for another check; any other button ends the flow.
                    if (Alert(DgBox.GetActCheckErrorViewModel()) != DgBoxButtonResult.Retry)
                    {
                        return;
                    }

                    showConnectionPersistsError = true;
                }
            }
            finally
            {
                // Runs on every exit, including exceptions, so a later ReactivationNeeded event
                // can start a new flow.
                _ = Interlocked.Exchange(ref m_IsActivationWaitOpen, 0);
            }
        }

        /// <summary>
        /// Runs detached (its task is discarded by the caller). The first call keeps the timer
        /// stopped while the check is still in progress, and the second reschedules it from
        /// NextCheckDelay once the check has finished.
        /// </summary>
        private async Task UpdateActivationTimerAfterCheck(Task<ActivationCheckResult> check)
        {
            try
            {
                UpdateActivationTimer();
                _ = await check;
                UpdateActivationTimer();
            }
            catch (Exception error)
            {
                // A faulted check is logged as Fatal here rather than surfacing anywhere else.
                m_Debug?.Log(ImportanceType.Fatal, error);
            }
        }

        /// <summary>
        /// Completes after whichever comes first, the check or the timeout. The check is neither
        /// cancelled nor observed here, so with a 10-second timeout a slow check keeps running
        /// after the wait window closes.
        /// </summary>
        private static async Task WaitForActivation(Task check, TimeSpan timeout)
        {
            _ = await Task.WhenAny(check, Task.Delay(timeout));
        }

        private void HyperlinksFinder_UriRequested(object? sender, UriEventArgs args)
        {
            try
            {
                // Browse throws ParameterException for a null URI and RuntimeException when the
                // launch fails; both are logged here so that nothing propagates back to the code
                // raising the event.
                Browse(args.Uri);
            }
            catch (Exception error)
            {
                m_Debug?.Log(ImportanceType.Fatal, error);
            }
        }

        #endregion
    }
}
