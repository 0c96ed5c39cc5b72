using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Input;

using Microsoft.VisualBasic.ApplicationServices;
using Microsoft.Win32;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;

using LorlaTo.Base.Enums;
using LorlaTo.Configuration;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Resources.Strings;
using LorlaTo.Models;
using LorlaTo.ViewModels.Inspector;
using LorlaTo.ViewModels.Planning;
using LorlaTo.ViewModels.Survey;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Provides the main window logic.
    /// </summary>
    public sealed class MainViewModel : ViewModel, IDisposable
    {
        #region Fields

        private bool m_IsDisposed;

        // Main
        private AppearanceType m_AppearanceTypePrevious;
        private bool m_IsPageSelectorVisible;

        // Child view models
        private readonly AdapterSelectorViewModel m_AdapterSelector;
        private readonly InspectorViewModel m_Inspector;
        private readonly SurveyViewModel m_Survey;
        private readonly PredictiveViewModel m_Predictive;
        private readonly UpdaterViewModel m_Updater;

        // Additional
        private bool m_IsInspectorFirstEnabling;
        private bool m_IsInspectorPeriodicScanEnabled;
        private bool m_IsOpenningFileRequested;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the window caption.
        /// </summary>
        public string Caption
        {
            get
            {
                // Each page adds its own postfix after a dash when it is non-empty, for example
                // "Survey - name"; an undefined page type yields an empty page part.
                var pageCaption = AppSettings.Default.AppearanceTypeCurrent switch
                {
                    AppearanceType.Inspector => string.IsNullOrEmpty(m_Inspector.CaptionPostfix) ? Doc.Inspector : $"{Doc.Inspector} - {m_Inspector.CaptionPostfix}",
                    AppearanceType.Survey    => string.IsNullOrEmpty(m_Survey.CaptionPostfix)   ? Doc.Survey    : $"{Doc.Survey} - {m_Survey.CaptionPostfix}",
                    AppearanceType.Planning  => string.IsNullOrEmpty(m_Predictive.CaptionPostfix) ? Doc.Planning : $"{Doc.Planning} - {m_Predictive.CaptionPostfix}",
                    _ => string.Empty
                };

                return $"{Doc.AppName} - {pageCaption}";
            }
        }

        /// <summary>
        /// Gets or sets the current page view type.
        /// Use this property in the XAML code only. Otherwise <see cref="AppSettings.AppearanceTypeCurrent"/> must be used.
        /// </summary>
        public AppearanceType PageTypeCurrent
        {
            get => AppSettings.Default.AppearanceTypeCurrent;
            set
            {
                // Rejects values outside the enum, such as a cast integer, before any page is
                // deactivated; otherwise GetMainPageViewModel would throw after the old page was
                // already switched off.
                if (!Enum.IsDefined(typeof(AppearanceType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(PageTypeCurrent));
                }

                // Assigning the current page again is a no-op, so no activity toggling or change
                // notifications happen.
                if (AppSettings.Default.AppearanceTypeCurrent != value)
                {
                    // The page being left is deactivated before the setting changes and the new
                    // page is activated after, so at most one page is active at a time. The
                    // setting change itself raises Settings_PropertyChanged, which updates the
                    // caption, Inspector scanning and selector visibility.
                    GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent).ChangeActivityState(false);
                    AppSettings.Default.AppearanceTypeCurrent = value;
                    GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent).ChangeActivityState(true);
                }
            }
        }

        /// <summary>
        /// Gets the command that sets <see cref="PageTypeCurrent"/> to the specified value.
        /// </summary>
        public ICommand SetPageTypeCurrentCommand => Cmd.Create<AppearanceType>(type => PageTypeCurrent = type, type => Enum.IsDefined(typeof(AppearanceType), type) && m_IsPageSelectorVisible);

        /// <summary>
        /// Gets value indicating whether a page type selector can be shown or not.
        /// </summary>
        public bool IsPageSelectorVisible
        {
            get => m_IsPageSelectorVisible;
            private set
            {
                if (m_IsPageSelectorVisible != value)
                {
                    m_IsPageSelectorVisible = value;
                    RaisePropertyChangedEvent(nameof(IsPageSelectorVisible));
                }
            }
        }

        /// <summary>
        /// Gets the Wi-Fi adapter selector view model of the main view.
        /// </summary>
        public AdapterSelectorViewModel AdapterSelector => m_AdapterSelector;

        /// <summary>
        /// Gets the Inspector page view model of the main view.
        /// </summary>
        public InspectorViewModel Inspector => m_Inspector;

        /// <summary>
        /// Gets the Survey page view model of the main view.
        /// </summary>
        public SurveyViewModel Survey => m_Survey;

        /// <summary>
        /// Gets the Predictive page view model of the main view.
        /// </summary>
        public PredictiveViewModel Predictive => m_Predictive;

        /// <summary>
        /// Gets the software updater dialog view model.
        /// </summary>
        public UpdaterViewModel Updater => m_Updater;

        #endregion

        #region Commands

        /// <summary>
        /// Gets the command that open the project opening dialog.
        /// </summary>
        public ICommand OpenProjectDetailsCommand => Cmd.Create
            (
                operation: () => OpenProjectDetails(),
                condition: () =>
                {
                    var viewModel = GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent);
                    return viewModel.IsProjectSupportEnabled && viewModel.HasLoadedProject && viewModel.CanOpenProjectDetails;
                }
            );

        /// <summary>
        /// Gets the command that creates a new project.
        /// </summary>
        public ICommand CreateProjectCommand => Cmd.Create
            (
                operation: () =>
                {
                    if (GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent).CloseProject())
                    {
                        CreateProject();
                    }
                },
                condition: () => GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent).IsProjectSupportEnabled
            );

        /// <summary>
        /// Gets the command that imports a project from file.
        /// </summary>
        public ICommand ImportProjectCommand => Cmd.Create
            (
                operation: () => ImportProject()
            );

        /// <summary>
        /// Gets the command that saves the loaded project.
        /// </summary>
        public ICommand SaveProjectCommand => Cmd.Create
            (
                operation: () => SaveProject(),
                condition: () =>
                {
                    var viewModel = GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent);
                    return viewModel.IsProjectSupportEnabled && viewModel.HasLoadedProject && viewModel.CanSaveProject;
                }
            );

        /// <summary>
        /// Gets the command that exports the loaded project.
        /// </summary>
        public ICommand ExportProjectCommand => Cmd.Create
            (
                operation: () => ExportProject(),
                condition: () =>
                {
                    var viewModel = GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent);
                    return viewModel.IsProjectSupportEnabled && viewModel.HasLoadedProject && viewModel.CanExportProject;
                }
            );

        /// <summary>
        /// Gets the command that exports the map to image file.
        /// </summary>
        public ICommand ExportMapCommand => Cmd.Create
            (
                operation: () => ExportMap(),
                condition: () => GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent).CanExportMap
            );

        /// <summary>
        /// Gets the command that exports report.
        /// </summary>
        public ICommand ExportReportCommand => Cmd.Create
            (
                operation: () => ExportReport(),
                condition: () =>
                {
                    var viewModel = GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent);
                    return viewModel.IsProjectSupportEnabled && viewModel.HasLoadedProject && viewModel.CanExportReport;
                }
            );

        /// <summary>
        /// Gets the command that closes the loaded project.
        /// </summary>
        public ICommand CloseProjectCommand => Cmd.Create
            (
                operation: () => CloseProject(),
                condition: () =>
                {
                    var viewModel = GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent);
                    return viewModel.IsProjectSupportEnabled && viewModel.HasLoadedProject;
                }
            );

        /// <summary>
        /// Gets the command that opens the Preferences window.
        /// </summary>
        public ICommand OpenPreferencesWindowCommand => Cmd.Create
            (
                operation: () => App.Navigator.OpenPreferences()
            );

        /// <summary>
        /// Gets the command that opens the Activation window.
        /// </summary>
        public ICommand OpenActivationWindowCommand => Cmd.Create
            (
                operation: () => App.Navigator.OpenActivation(App.KeyActivator.License)
            );

        /// <summary>
        /// Gets command that opens the About window.
        /// </summary>
        public ICommand OpenAboutWindowCommand => Cmd.Create
            (
                operation: () => App.Navigator.OpenAbout(App.KeyActivator.License)
            );

        /// <summary>
        /// Gets command that opens help pagae in a Web browser.
        /// </summary>
        public ICommand HelpCommand
        {
            get
            {
                void Do() => App.Navigator.Browse(new Uri(Refs.HelpPage));

                return Cmd.Create
                    (
                        operation: Do
                    );
            }
        }

        /// <summary>
        /// Gets command that opens the Report window.
        /// </summary>
        public ICommand OpenReporterWindowCommand => Cmd.Create
            (
                operation: () => App.Navigator.Report(Report.CreateFeedbackReport(App.Version))
            );

        /// <summary>
        /// Gets the command that shuts the application down.
        /// </summary>
        public ICommand ExitCommand => Cmd.Create
            (
                operation: () =>
                {
                    // Shutdown happens only after the project closes, so a cancelled save prompt
                    // keeps the app running.
                    if (CloseProject())
                    {
                        System.Windows.Application.Current.Shutdown();
                    }
                }
            );

        /// <summary>
        /// Gets the command that sets a new zoom value.
        /// </summary>
        public ICommand ZoomInCommand => Cmd.Create(ZoomIn, () => true);

        /// <summary>
        /// Gets command that sets a new zoom value.
        /// </summary>
        public ICommand ZoomOutCommand => Cmd.Create(ZoomOut, () => true);

        /// <summary>
        /// Gets command that sets a new zoom value.
        /// </summary>
        public ICommand FitCommand => Cmd.Create(Fit, () => true);

        /// <summary>
        /// Gets command that hide hint "PageSelector".
        /// </summary>
        public ICommand HideHintPageSelectorCommand => Cmd.Create(operation: () => AppSettings.Default.IsHintPageSelectorVisible = false);

        /// <summary>
        /// Gets command that toggle hint "PageSelector".
        /// </summary>
        public ICommand ToggleHintPageSelectorCommand => Cmd.Create(operation: () => AppSettings.Default.IsHintPageSelectorVisible = !AppSettings.Default.IsHintPageSelectorVisible);

        /// <summary>
        /// Gets string of command that toggle hint "PageSelector".
        /// </summary>
        public string ToggleHintPageSelectorCommandName => AppSettings.Default.IsHintPageSelectorVisible ? Doc.MenuItem_HideHintPageSelector : Doc.MenuItem_ShowHintPageSelector;

        #endregion

        #region Construction and destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="MainViewModel"/> class.
        /// </summary>
        /// <param name="inspectorDisplaySettings">An object that provides access to display settings of the Inspector page.</param>
        /// <param name="inspectorIntervalSettings">An object that provides access interval settings of the Inspector page.</param>
        /// <param name="inspectorAccessPointSelectionSettings">An object that provides access access point selection settings of the Inspector page.</param>
        /// <param name="surveyScanOptionsFactory">An object that provides access to survey scan options factory.</param>
        /// <param name="surveyDisplaySettings">An object that provides access to display settings of the Survey page</param>
        /// <exception cref="ParameterException">Object <paramref name="inspectorDisplaySettings"/> is null or points to null.<br/>
        /// -or-<br/>
        /// Object <paramref name="inspectorIntervalSettings"/> is null or points to null.<br/>
        /// -or-<br/>
        /// Object <paramref name="inspectorAccessPointSelectionSettings"/> is null or points to null.<br/>
        /// -or-<br/>
        /// Object <paramref name="surveyScanOptionsFactory"/> is null or points to null.
        /// -or-<br/>
        /// Object <paramref name="surveyDisplaySettings"/> is null or points to null.
        /// </exception>
        public MainViewModel(IInspectorDisplaySettings inspectorDisplaySettings, IInspectorIntervalSettings inspectorIntervalSettings, IInspectorAccessPointSelectionSettings inspectorAccessPointSelectionSettings, SurveyScanOptionsFactory surveyScanOptionsFactory, ISurveyDisplaySettings surveyDisplaySettings)
        {
            if (inspectorDisplaySettings == null)
            {
                throw new ParameterException(nameof(inspectorDisplaySettings), inspectorDisplaySettings);
            }

            if (inspectorIntervalSettings == null)
            {
                throw new ParameterException(nameof(inspectorIntervalSettings), inspectorIntervalSettings);
            }

            if (inspectorAccessPointSelectionSettings == null)
            {
                throw new ParameterException(nameof(inspectorAccessPointSelectionSettings), inspectorAccessPointSelectionSettings);
            }

            if (surveyScanOptionsFactory == null)
            {
                throw new ParameterException(nameof(surveyScanOptionsFactory), surveyScanOptionsFactory);
            }

            if (surveyDisplaySettings == null)
            {
                throw new ParameterException(nameof(surveyDisplaySettings), surveyDisplaySettings);
            }

            m_IsDisposed = false;
            m_AppearanceTypePrevious = AppSettings.Default.AppearanceTypeCurrent;
            m_IsPageSelectorVisible = true;

            // Create child view models
            m_AdapterSelector = new AdapterSelectorViewModel();
            m_Inspector = new InspectorViewModel(this, inspectorDisplaySettings, inspectorIntervalSettings, inspectorAccessPointSelectionSettings);
            m_Survey = new SurveyViewModel(this, surveyScanOptionsFactory, surveyDisplaySettings);
            m_Predictive = new PredictiveViewModel(this);
            // The updater gets CloseProject so it can ask to close the open project before it
            // proceeds.
            m_Updater = new UpdaterViewModel(CloseProject);

            // Update page overlapping
            m_IsInspectorFirstEnabling = (AppSettings.Default.AppearanceTypeCurrent != AppearanceType.Inspector);
            // Remembers the Inspector's scanning state so it can be restored when the user comes
            // back to the Inspector page.
            m_IsInspectorPeriodicScanEnabled = m_Inspector.IsPeriodicScanEnabled;

            // Miscellaneous fields
            m_IsOpenningFileRequested = false;

            // Subscribe for the events
            m_Inspector.PropertyChanged += Inspector_PropertyChanged;
            m_Survey.PropertyChanged += Survey_PropertyChanged;
            m_Predictive.PropertyChanged += Predictive_PropertyChanged;
            AppSettings.Default.PropertyChanged += Settings_PropertyChanged;
            // Later launches of the application hand their command line to this instance instead
            // of opening a second window.
            SingleInstanceManager.Default.StartupNextInstance += SingleInstanceManager_StartupNextInstance;
            // This is a static system event; without the matching removal in Dispose it keeps this
            // instance alive.
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
        }

        /// <summary>
        /// Finalizes all resources buffered by the instance of this class.
        /// </summary>
        public void Dispose()
        {
            // Guarded so a second Dispose does not unsubscribe twice; handlers are removed in
            // reverse order of subscription.
            if (!m_IsDisposed)
            {
                // Unsubscribe from the events
                SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
                SingleInstanceManager.Default.StartupNextInstance -= SingleInstanceManager_StartupNextInstance;
                AppSettings.Default.PropertyChanged -= Settings_PropertyChanged;
                m_Predictive.PropertyChanged -= Predictive_PropertyChanged;
                m_Survey.PropertyChanged -= Survey_PropertyChanged;
                m_Inspector.PropertyChanged -= Inspector_PropertyChanged;

                m_IsDisposed = true;
            }
        }

        #endregion

        #region Other methods

        /// <summary>
        /// Maps a page type to its view model. Any value outside the three known pages throws, so
        /// callers must pass a defined AppearanceType.
        /// </summary>
        private MainPageViewModel GetMainPageViewModel(AppearanceType type)
        {
            return type switch
            {
                AppearanceType.Inspector => m_Inspector,
                AppearanceType.Survey    => m_Survey,
                AppearanceType.Planning  => m_Predictive,
                _ => throw new ParameterException(nameof(type), type)
            };
        }

        private string GetFileFilter()
        {
            List<string> extensions = [];

            foreach (AppearanceType type in Enum.GetValues(typeof(AppearanceType)))
            {
                extensions.AddRange(GetMainPageViewModel(type).GetSupportedExtensions());
            }

            // Builds a semicolon list of wildcard patterns from every page's extensions, for
            // example ".nsp" and ".nsc" give "*.nsp;*.nsc". Duplicates are kept as they are.
            return string.Join(";", extensions.Select(o => "*" + o));
        }

        /// <summary>
        /// Opens the project details dialog.
        /// </summary>
        public void OpenProjectDetails()
        {
            var viewModel = GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent);
            if (viewModel.IsProjectSupportEnabled && viewModel.HasLoadedProject)
            {
                viewModel.OpenProjectDetails();
            }
        }

        /// <summary>
        /// Creates a new project.
        /// </summary>
        public void CreateProject()
        {
            var viewModel = GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent);
            // The loaded project is closed first; if the user cancels closing, no new project is
            // created.
            if (viewModel.IsProjectSupportEnabled && (!viewModel.HasLoadedProject || viewModel.CloseProject()))
            {
                viewModel.CreateProject();
            }
        }

        /// <summary>
        /// Imports a project from the specified file.
        /// </summary>
        /// <param name="filepath">THe optional path to a project file. If it not specified a file opening dialog will be open.</param>
        public void ImportProject(string filepath = null)
        {
            // A given path skips the dialog; otherwise the method does nothing when the dialog is
            // cancelled.
            if (filepath != null || App.Navigator.OpeningFileDialog(new DgFilter(Doc.FileFilter_SupportedFileTypes, GetFileFilter()), out filepath))
            {
                // Extensions are compared in lower case, so the page lists must hold lower-case
                // entries with the leading dot.
                var extension = Path.GetExtension(filepath).ToLower();

                AppearanceType? type = null;
                // The first page in enum order that supports projects and lists the extension
                // wins, so an extension shared by two pages always opens on the earlier one.
                foreach (AppearanceType typeValue in Enum.GetValues(typeof(AppearanceType)))
                {
                    var viewModel = GetMainPageViewModel(typeValue);
                    if (viewModel.IsProjectSupportEnabled && viewModel.GetSupportedExtensions().Contains(extension))
                    {
                        type = typeValue;
                        break;
                    }
                }

                MainPageViewModel mainPageViewModel;
                if (type != null)
                {
                    mainPageViewModel = GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent);
                    // The project on the current page must close, or the user cancels and the
                    // import is dropped, before switching pages; this keeps a project with unsaved
                    // changes from being left behind.
                    if (!mainPageViewModel.IsProjectSupportEnabled || !mainPageViewModel.HasLoadedProject || mainPageViewModel.CloseProject())
                    {
                        PageTypeCurrent = type.Value;
                        mainPageViewModel = GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent);
                        mainPageViewModel.ImportProject(filepath);
                    }
                }
                else
                {
                    App.Debug.Log(ImportanceType.Error, $"The specified file extension \"{extension}\" isn't supported.");
                    App.Navigator.Alert(DgBox.GetProjectFormatErrorViewModel());
                }
            }
        }

        /// <summary>
        /// Saves the loaded project.
        /// </summary>
        public void SaveProject()
        {
            var viewModel = GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent);
            if (viewModel.IsProjectSupportEnabled && viewModel.HasLoadedProject && viewModel.CanSaveProject)
            {
                viewModel.SaveProject();
            }
        }

        /// <summary>
        /// Exports the loaded project.
        /// </summary>
        public void ExportProject()
        {
            var viewModel = GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent);
            if (viewModel.IsProjectSupportEnabled && viewModel.HasLoadedProject && viewModel.CanExportProject)
            {
                viewModel.ExportProject();
            }
        }

        /// <summary>
        /// Exports the map to image file.
        /// </summary>
        public void ExportMap()
        {
            var viewModel = GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent);
            if (viewModel.CanExportMap)
            {
                viewModel.ExportMap();
            }
        }

        /// <summary>
        /// Exports report.
        /// </summary>
        public void ExportReport()
        {
            var viewModel = GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent);
            if (viewModel.IsProjectSupportEnabled && viewModel.HasLoadedProject && viewModel.CanExportReport)
            {
                viewModel.ExportReport();
            }
        }

        /// <summary>
        /// Closes the loaded project.
        /// </summary>
        public bool CloseProject()
        {
            var viewModel = GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent);
            // Returns true when nothing blocks continuing: no project support, no loaded project,
            // or the page closed its project. False means the user kept the project open.
            return (!viewModel.IsProjectSupportEnabled || !viewModel.HasLoadedProject || viewModel.CloseProject());
        }

        /// <summary>
        /// Restores an unsaved project if exists.
        /// </summary>
        public bool CheckForUnsavedProjects()
        {
            var restore = false;

            // The structure of <if> <else if> block below automatically ensures, that we will pick up only one project to restore (Survey or the Planning, for example)
            if (File.Exists(App.SurveyProjectManagement.AutosavingFilePath))
            {
                // Declining the restore deletes the backup, so the prompt is not shown again on
                // the next start.
                if (App.Navigator.Alert(DgBox.GetRestoreProjectPromptViewModel()) == DgBoxButtonResult.Yes)
                {
                    restore = true;
                    // The page is switched before the autosave is opened so the project loads into
                    // the page that is active.
                    PageTypeCurrent = AppearanceType.Survey;
                    m_Survey.OpenProject_AutoSave(App.SurveyProjectManagement.AutosavingFilePath);
                }
                else
                {
                    App.SurveyProjectManagement.DeleteBackup();
                }
            }
            else if (File.Exists(App.PlanningProjectManagement.AutosavingFilePath))
            {
                if (App.Navigator.Alert(DgBox.GetRestoreProjectPromptViewModel()) == DgBoxButtonResult.Yes)
                {
                    restore = true;
                    PageTypeCurrent = AppearanceType.Planning;
                    m_Predictive.OpenProject_AutoSave(App.PlanningProjectManagement.AutosavingFilePath);
                }
                else
                {
                    App.PlanningProjectManagement.DeleteBackup();
                }
            }

            return restore;
        }

        /// <summary>
        /// Increases zoom value in the map of current page.
        /// </summary>
        public void ZoomIn()
        {
            GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent).ZoomIn();
        }

        /// <summary>
        /// Decreases zoom value in the map of current page.
        /// </summary>
        public void ZoomOut()
        {
            GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent).ZoomOut();
        }

        /// <summary>
        /// Fits zoom value in the map of current page.
        /// </summary>
        public void Fit()
        {
            GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent).Fit();
        }

        private void UpdateInspectorParameters()
        {
            // Runs only on an actual page change; m_AppearanceTypePrevious tracks the page seen at
            // the last call.
            if (AppSettings.Default.AppearanceTypeCurrent != m_AppearanceTypePrevious)
            {
                if (m_AppearanceTypePrevious == AppearanceType.Inspector)
                {
                    // Save current value and then disable periodic scan
                    m_IsInspectorPeriodicScanEnabled = m_Inspector.IsPeriodicScanEnabled;
                    m_Inspector.IsPeriodicScanEnabled = false;
                }

                if (AppSettings.Default.AppearanceTypeCurrent == AppearanceType.Inspector)
                {
                    // Restore value
                    // Note: We must awake it if it was suddenly changed to <Survey> then immediately to <Inspector>, which is the first one
                    //       because we wanted main page to load rather quickly
                    m_Inspector.IsPeriodicScanEnabled = m_IsInspectorFirstEnabling || m_IsInspectorPeriodicScanEnabled;
                    m_IsInspectorFirstEnabling = false;
                }

                m_AppearanceTypePrevious = AppSettings.Default.AppearanceTypeCurrent;
            }
        }

        private void UpdatePageSelectorVisibility()
        {
            // The selector is hidden while the active page reports that it cannot change activity,
            // for example during a running operation; unknown page types leave it visible.
            IsPageSelectorVisible = AppSettings.Default.AppearanceTypeCurrent switch
            {
                AppearanceType.Inspector => m_Inspector.CanChangeActivity,
                AppearanceType.Survey    => m_Survey.CanChangeActivity,
                AppearanceType.Planning  => m_Predictive.CanChangeActivity,
                _ => true
            };
        }

        #endregion

        #region Event handlers

        private void Inspector_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is InspectorViewModel)
            {
                switch (args.PropertyName)
                {
                    case nameof(InspectorViewModel.CanChangeActivity):
                        // Changes from a page that is not shown are ignored;
                        // UpdatePageSelectorVisibility reads the current page again when the page
                        // switches.
                        if (AppSettings.Default.AppearanceTypeCurrent == AppearanceType.Inspector)
                        {
                            UpdatePageSelectorVisibility();
                        }
                        break;
                    case nameof(InspectorViewModel.CaptionPostfix):
                        if (AppSettings.Default.AppearanceTypeCurrent == AppearanceType.Inspector)
                        {
                            RaisePropertyChangedEvent(nameof(Caption));
                        }
                        break;
                }
            }
        }

        private void Survey_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is SurveyViewModel)
            {
                switch (args.PropertyName)
                {
                    case nameof(SurveyViewModel.CanChangeActivity):
                        if (AppSettings.Default.AppearanceTypeCurrent == AppearanceType.Survey)
                        {
                            UpdatePageSelectorVisibility();
                        }
                        break;
                    case nameof(SurveyViewModel.CaptionPostfix):
                        if (AppSettings.Default.AppearanceTypeCurrent == AppearanceType.Survey)
                        {
                            RaisePropertyChangedEvent(nameof(Caption));
                        }
                        break;
                }
            }
        }

        private void Predictive_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is PredictiveViewModel)
            {
                switch (args.PropertyName)
                {
                    case nameof(PredictiveViewModel.CanChangeActivity):
                        if (AppSettings.Default.AppearanceTypeCurrent == AppearanceType.Planning)
                        {
                            UpdatePageSelectorVisibility();
                        }
                        break;
                    case nameof(PredictiveViewModel.CaptionPostfix):
                        if (AppSettings.Default.AppearanceTypeCurrent == AppearanceType.Planning)
                        {
                            RaisePropertyChangedEvent(nameof(Caption));
                        }
                        break;
                }
            }
        }

        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is AppSettings)
            {
                switch (args.PropertyName)
                {
                    case nameof(AppSettings.AppearanceTypeCurrent):
                        RaisePropertyChangedEvent(nameof(PageTypeCurrent));
                        RaisePropertyChangedEvent(nameof(Caption));
                        // Must run on every page change so that Inspector scanning pauses when the
                        // Inspector is left and resumes when it is shown again.
                        UpdateInspectorParameters();
                        UpdatePageSelectorVisibility();
                        App.Analytics.AppearanceTypeCurrent = AppSettings.Default.AppearanceTypeCurrent;
                        break;

                    case nameof(AppSettings.IsHintPageSelectorVisible):
                        RaisePropertyChangedEvent(nameof(ToggleHintPageSelectorCommandName));
                        break;
                }
            }
        }

        private void SingleInstanceManager_StartupNextInstance(object sender, StartupNextInstanceEventArgs args)
        {
            // Only a single existing file argument is handled, and the flag drops repeat requests
            // that arrive while an import is still running.
            if (sender is SingleInstanceManager && args.CommandLine.Count == 1 && File.Exists(args.CommandLine[0]) && !m_IsOpenningFileRequested)
            {
                m_IsOpenningFileRequested = true;
                var window = System.Windows.Application.Current.MainWindow;
                if (window.WindowState == WindowState.Minimized)
                {
                    // SetCurrentValue restores the window without replacing any binding on
                    // WindowState.
                    window.SetCurrentValue(System.Windows.Window.WindowStateProperty, WindowState.Normal);
                }

                // An open owned window, such as a modal dialog, blocks the import; the user hears
                // a warning sound instead.
                if (window.OwnedWindows.Count == 0)
                {
                    ImportProject(args.CommandLine[0]);
                }
                else
                {
                    SystemSounds.Exclamation.Play();
                }
                // Cleared even when the import was skipped, so the next launch is handled again.
                // An exception from the import would leave it set.
                m_IsOpenningFileRequested = false;
            }
        }

        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs args)
        {
            switch (args.Mode)
            {
                case PowerModes.Resume:
                    // Only the visible page is reactivated on resume, matching the single page
                    // paused on suspend.
                    GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent).ChangeActivityState(true);
                    break;

                case PowerModes.Suspend:
                    GetMainPageViewModel(AppSettings.Default.AppearanceTypeCurrent).ChangeActivityState(false);
                    break;
            }
        }

        #endregion
    }
}
