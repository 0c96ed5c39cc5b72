/*
 * Runs the survey section of the application, switching the visible page between a start page, a
 * project page and a zone-building wizard through PartTypeCurrent. Opening, importing and
 * auto-save restore each run an import inside a wait dialog, push UI work through the dispatcher,
 * and end in LoadProjectForEdit, which swaps the current project in the shared project management,
 * adjusts auto-save and picks the page. Zone building stores its project, zone and project
 * view-model in the m_Build fields from CreateZoneNew until the data-point page's next handler
 * attaches the zone and disposes the wizard pages. The wizard goes from a paint or calibration
 * page to a data-point page, and each step is wired through GoNext and GoBack events. The static
 * TrySaveProject either rewrites only the details metadata or writes a full ".netspu" file, and
 * CloseProject uses it when the user chooses to save on close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using LorlaTo.Base.Enums;
using LorlaTo.Configuration;
using LorlaTo.Controls;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Infrastructure.UniversalProjectFormat;
using LorlaTo.Models;
using LorlaTo.Resources.Projects;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;
using LorlaTo.Views.Survey;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels.Survey
{
    /// <summary>
    /// Main-page view-model for the survey module, with commands, the export and close rules, and
    /// the owning references to every survey page view-model.
    /// </summary>
    public class SurveyViewModel : MainPageViewModel
    {
        #region Fields

        /// <summary>
        /// The same object as App.SurveyProjectManagement. LoadProjectForEdit keeps the loaded
        /// project in its Projects list by removing the old current project before adding the new
        /// one.
        /// </summary>
        private readonly Core.Data.Survey.ProjectManagement m_ProjectManagement;
        private readonly SurveyScanOptionsFactory m_ScanOptionsFactory;
        private readonly ISurveyDisplaySettings m_DisplaySettings;
        /// <summary>
        /// The page being shown. Only the constructor writes it directly, so every later change
        /// goes through PartTypeCurrent and raises the property change.
        /// </summary>
        private SurveyPartType m_PartTypeCurrent;
        private readonly SurveyStartPageViewModel m_StartPage;
        /// <summary>
        /// The first wizard step when the zone map is drawn. It is non-null only between
        /// CreateZoneNew and the end or abandonment of zone building.
        /// </summary>
        private SurveyPaintPageViewModel m_PaintPageViewModel;
        /// <summary>
        /// The first wizard step when a loaded map image is calibrated. CreateZoneNew sets either
        /// this field or the paint page for each wizard run, never both.
        /// </summary>
        private SurveyCalibrationPageViewModel m_CalibrationPageViewModel;
        /// <summary>
        /// The second wizard step. It is built from whichever first step finished, and it is
        /// disposed on going back, on finishing and on the go-back command.
        /// </summary>
        private SurveyDataPointPageViewModel m_DataPointPageViewModel;
        private readonly SurveyProjectPage m_ProjectPage;
        /// <summary>
        /// The project a zone is being built for. It is captured in CreateZoneNew and cleared after
        /// the zone is added in DataPointPageViewModel_GoNextRequested.
        /// </summary>
        private Core.Data.Survey.Project m_BuildProject;
        /// <summary>
        /// A zone under construction that has not been added to m_BuildProject yet. It is disposed
        /// when the wizard is cancelled and handed to the project when the wizard finishes.
        /// </summary>
        private Core.Data.Survey.Zone m_BuildZone;
        /// <summary>
        /// The project page's view-model at the moment zone creation began. It is reloaded after
        /// the zone is added, so the existing view-model is kept rather than rebuilt.
        /// </summary>
        private ProjectViewModel m_BuildSurveyProject;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether open, import and export project options are available
        /// </summary>
        public override Boolean IsProjectSupportEnabled => true;

        /// <summary>
        /// Gets or sets the part type that is active now
        /// </summary>
        public SurveyPartType PartTypeCurrent
        {
            get => m_PartTypeCurrent;
            set
            {
                // Rejects values that are not named members of SurveyPartType, such as an integer
                // cast to the enum.
                if (!Enum.IsDefined(typeof(SurveyPartType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(PartTypeCurrent));
                }

                // Assigning the same page again raises no event and leaves CanChangeActivity
                // untouched.
                if (m_PartTypeCurrent != value)
                {
                    m_PartTypeCurrent = value;
                    RaisePropertyChangedEvent(nameof(PartTypeCurrent));
                    // Switching to another application module is allowed only from the start page.
                    // Any project, wizard or other page blocks it.
                    CanChangeActivity = m_PartTypeCurrent == SurveyPartType.StartPage;
                }
            }
        }

        /// <summary>
        /// Gets view-model of the projects starting page
        /// </summary>
        public SurveyStartPageViewModel StartPage => m_StartPage;

        /// <summary>
        /// Gets view-model of zone map drawing page
        /// </summary>
        public SurveyPaintPageViewModel PaintPageViewModel => m_PaintPageViewModel;

        /// <summary>
        /// Gets view-model of zone map calibration page
        /// </summary>
        public SurveyCalibrationPageViewModel CalibrationPageViewModel => m_CalibrationPageViewModel;

        /// <summary>
        /// Gets view-model of project second page
        /// </summary>
        public SurveyDataPointPageViewModel DataPointPageViewModel => m_DataPointPageViewModel;

        /// <summary>
        /// Gets view-model of project third page
        /// </summary>
        public SurveyProjectPage ProjectPage => m_ProjectPage;

        #endregion

        #region Commands

        /// <summary>
        /// Command - create new project
        /// </summary>
        public ICommand CreateProjectCommand => Cmd.Create(CreateProject);

        /// <summary>
        /// Command - go back to the projects page
        /// </summary>
        public ICommand GoBackCommand => Cmd.Create(() =>
        {
            // Only the three wizard pages react. On the start page and the project page this
            // command does nothing.
            switch (m_PartTypeCurrent)
            {
                case SurveyPartType.PaintPage:
                case SurveyPartType.CalibrationPage:
                case SurveyPartType.DataPointPage:
                    // Leaving the wizard discards the zone being built, so the user is asked
                    // first. Only Button1 goes on with discarding.
                    if (App.Navigator.Alert(DgBox.GetUnsavedZoneInfoViewModel()) == DgBoxButtonResult.Button1)
                    {
                        // The page switches away before the wizard view-models are disposed, so
                        // the view no longer shows a page whose view-model is being torn down.
                        PartTypeCurrent = SurveyPartType.ProjectPage;
                        if (m_DataPointPageViewModel != null)
                        {
                            // Handlers are detached before Dispose so a disposed page cannot call
                            // back into this view-model.
                            m_DataPointPageViewModel.GoBackRequested -= DataPointPageViewModel_GoBackRequested;
                            m_DataPointPageViewModel.GoNextRequested -= DataPointPageViewModel_GoNextRequested;
                            m_DataPointPageViewModel.Dispose();
                            m_DataPointPageViewModel = null;
                            RaisePropertyChangedEvent(nameof(DataPointPageViewModel));
                        }

                        // The calibration and paint pages are exclusive within one wizard run, so
                        // the else-if clears whichever one exists.
                        if (m_CalibrationPageViewModel != null)
                        {
                            m_CalibrationPageViewModel.GoNextRequested -= CalibrationPageViewModel_GoNextRequested;
                            m_CalibrationPageViewModel.Dispose();
                            m_CalibrationPageViewModel = null;
                            RaisePropertyChangedEvent(nameof(CalibrationPageViewModel));
                        }
                        else if (m_PaintPageViewModel != null)
                        {
                            m_PaintPageViewModel.GoNextRequested -= PaintPageViewModel_GoNextRequested;
                            m_PaintPageViewModel.Dispose();
                            m_PaintPageViewModel = null;
                            RaisePropertyChangedEvent(nameof(PaintPageViewModel));
                        }

                        // The zone was never added to the project at this stage, so disposing it
                        // here drops all of its data.
                        m_BuildZone?.Dispose();
                        m_BuildZone = null;
                    }

                    break;
            }
        });

        /// <summary>
        /// Command - show open project dialog
        /// </summary>
        public ICommand OpenProjectCommand => Cmd.Create(() =>
        {
            // The filter allows both survey extensions. ImportProject loads either of them and
            // saves the result to the model's file path.
            if (App.Navigator.OpeningFileDialog(new DgFilter(Doc.FileFilter_SurveyProject, "*.netspw;*.netspu"), out var filepath))
            {
                ImportProject(filepath);
            }
        });

        #endregion

        #region Overrides

        /// <summary>
        /// Gets a value indicating whether any project is displayed
        /// </summary>
        public override Boolean HasLoadedProject => m_ProjectPage.Project != null;

        /// <summary>
        /// Gets a value indicating whether it is possible to save project.
        /// </summary>
        public override Boolean CanSaveProject => m_ProjectPage.Project != null && !m_ProjectPage.Project.Prototype.IsSample && m_ProjectPage.Project.Prototype.FilePath != null;

        /// <summary>
        /// Gets a value indicating whether it is possible to export project - advanced project with all information about survey parts as a whole
        /// </summary>
        public override Boolean CanExportProject => m_ProjectPage.Project != null && !m_ProjectPage.IsProjectEmpty;

        /// <summary>
        /// Gets a value indicating whether it is possible to export survey zone map image
        /// </summary>
        public override Boolean CanExportMap
        {
            get
            {
                // Every wizard page has a map image that ExportMap can write, so export is allowed
                // on all of them.
                var result = m_PartTypeCurrent == SurveyPartType.PaintPage ||
                             m_PartTypeCurrent == SurveyPartType.CalibrationPage ||
                             m_PartTypeCurrent == SurveyPartType.DataPointPage;
                if (!result)
                {
                    // On the project page a map exists only when the project has content. The
                    // start page never allows map export.
                    result = !m_ProjectPage.IsProjectEmpty && m_PartTypeCurrent == SurveyPartType.ProjectPage;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets a value indicating whether it is possible to export survey report - readable project with results and information about survey process
        /// </summary>
        public override Boolean CanExportReport
        {
            get
            {
                if (!m_ProjectPage.IsProjectEmpty)
                {
                    // A project with content but no current zone or snapshot can always export a
                    // report.
                    var snapshotViewModel = m_ProjectPage.Project?.ZoneCurrent?.SnapshotCurrent;

                    // Because && binds tighter than ||, a snapshot that exists must be idle on all
                    // three counts: not surveying, not visualizing and not cutting.
                    return snapshotViewModel == null ||
                           !snapshotViewModel.IsSurveyingEnabled &&
                           !snapshotViewModel.VisualizingViewModel.IsBusy &&
                           !snapshotViewModel.Parent.CuttingViewModel.IsEnabled;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether it is possible to open the details on the current project
        /// </summary>
        public override Boolean CanOpenProjectDetails => m_PartTypeCurrent == SurveyPartType.ProjectPage;

        /// <summary>
        /// Gets a value indicating whether the current application module is busy with background operations and cannot be closed
        /// </summary>
        public override Boolean IsBusy
        {
            get
            {
                var snapshotViewModel = m_ProjectPage.Project?.ZoneCurrent?.SnapshotCurrent;
                // Busy only while the current snapshot's visualization is running. Having no
                // project, zone or snapshot counts as idle.
                return snapshotViewModel != null && snapshotViewModel.VisualizingViewModel.IsBusy;
            }
        }

        /// <summary>
        /// Gets view-modifications command, which implement "export project" operation, if possible
        /// from menu and shortcuts
        /// </summary>
        public ICommand ExportProjectCommand
        {
            get
            {
                // The operation repeats the condition's check, so running the command directly
                // with an unsuitable parameter does nothing.
                var createOperation = new Cmd.Operation<ProjectViewModel>(project =>
                {
                    if (project != null && project.ZoneCurrent != null && !project.ZoneCurrent.CuttingViewModel.IsEnabled)
                    {
                        App.Navigator.Dialog<SurveyExportProjectWindow>(new SurveyProjectExporter(project, m_DisplaySettings));
                    }
                });

                // The ProjectViewModel comes in as the command parameter, so export is disabled
                // without a current zone or while cutting is enabled.
                var createCondition = new Cmd.Condition<ProjectViewModel>(project => project != null && project.ZoneCurrent != null && !project.ZoneCurrent.CuttingViewModel.IsEnabled);
                return Cmd.Create(createOperation, createCondition);
            }
        }

        /// <summary>
        /// Gets view-modifications command, which implement "close project" operation, if possible
        /// from menu and shortcuts
        /// </summary>
        public ICommand CloseProjectCommand => Cmd.Create(() =>
        {
            CloseProject();
        }, () =>
        {
            // Closing is blocked only on the project page while the current snapshot is surveying
            // and scanning. Every other page allows the command, and CloseProject applies its own
            // prompts.
            var canClose = true;
            if (m_PartTypeCurrent == SurveyPartType.ProjectPage)
            {
                // On the project page a project is assumed to be loaded, because
                // LoadProjectForEdit sets that page only for a non-null project. Hence there is no
                // null check on Project.
                var snapshotViewModel = m_ProjectPage.Project.ZoneCurrent?.SnapshotCurrent;
                if (snapshotViewModel is { IsSurveyingEnabled: true })
                {
                    canClose = !snapshotViewModel.SurveyingViewModel.IsScanning;
                }
            }

            return canClose;
        });

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of SurveyViewModel class
        /// </summary>
        /// <param name="parent">View-model of main section of the application</param>
        /// <param name="scanOptionsFactory">
        /// A <see cref="SurveyScanOptionsFactory"/> instance, used for survey views to obtain specific <see cref="ScanOptions" />
        /// </param>
        /// <param name="displaySettings">A <see cref="ISurveyDisplaySettings" /> implementation instance, which is to be used by all views related to this application section</param>
        public SurveyViewModel(MainViewModel parent, SurveyScanOptionsFactory scanOptionsFactory, ISurveyDisplaySettings displaySettings)
            : base(parent)
        {
            // Both dependencies are handed on to every project view-model and exporter created
            // later, so a missing one is rejected here.
            if (scanOptionsFactory == null)
            {
                throw new ParameterException(nameof(scanOptionsFactory), scanOptionsFactory);
            }

            if (displaySettings == null)
            {
                throw new ParameterException(nameof(displaySettings), displaySettings);
            }

            // Project management is taken from the application rather than passed in, so this
            // instance shares it with the static save helpers.
            m_ProjectManagement = App.SurveyProjectManagement;
            m_ScanOptionsFactory = scanOptionsFactory;
            m_DisplaySettings = displaySettings;
            m_PartTypeCurrent = SurveyPartType.StartPage;
            // The start page gets CreateProject as a delegate, so creating a project from the
            // start page runs the same dialog and load path.
            m_StartPage = new SurveyStartPageViewModel(this, CreateProject, scanOptionsFactory, displaySettings);
            m_PaintPageViewModel = null;
            m_CalibrationPageViewModel = null;
            m_DataPointPageViewModel = null;
            m_ProjectPage = new SurveyProjectPage(this);
            m_BuildProject = null;
            m_BuildZone = null;
            m_BuildSurveyProject = null;
            // Caption updates and the sample read-only notice depend on the project page's
            // property changes.
            m_ProjectPage.PropertyChanged += ProjectPage_PropertyChanged;
            // The project page raises this event to start the zone-building wizard in
            // CreateZoneNew.
            m_ProjectPage.ZoneCreationRequested += ProjectPage_ZoneCreationRequested;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Executes application command - get supported extensions
        /// </summary>
        public override IEnumerable<String> GetSupportedExtensions()
        {
            // These are the same two extensions that the open dialog's filter accepts.
            yield return ".netspw";
            yield return ".netspu";
        }

        /// <summary>
        /// Opens details window for current project
        /// </summary>
        public override void OpenProjectDetails()
        {
            // Shows details for the project that is current in project management, which is the
            // one LoadProjectForEdit registered.
            App.Navigator.Dialog<DetailsWindow>(new DetailsViewModel(AppearanceType.Survey, App.SurveyProjectManagement.ProjectCurrent, null));
        }

        /// <summary>
        /// Executes application command - create new project
        /// </summary>
        public override void CreateProject()
        {
            // All creation requests, including the start page's delegate, go through
            // CreateProjectNew.
            CreateProjectNew();
        }

        /// <summary>
        /// Executes application command - create new project, implements new process
        /// </summary>
        private void CreateProjectNew()
        {
            // A feature check runs first. If it refuses, no dialog is shown and no analytics event
            // is recorded.
            if (App.Features.ProjectCreation(true, AppearanceType.Survey))
            {
                // Names already used on the start page are handed to the new-project dialog.
                var tvm = new NewProjectViewModel(NewProjectDialogSubjectType.Project, m_StartPage.ProjectNameScope.GetAllStrings());
                App.Analytics.ProjectCreationBegin();
                if (App.Navigator.Dialog<NewProjectWindow>(tvm))
                {
                    // create new project and unload current
                    var newProject = new Core.Data.Survey.Project(App.SurveyProjectManagement, new Card(AppearanceType.Survey), tvm.Name)
                    {
                        Description = tvm.Description,
                        FilePath = Projects.GenerateFilePathForProject(AppearanceType.Survey)
                    };

                    // The new project is marked completed and changed, so it counts as unsaved and
                    // closing it prompts to save.
                    newProject.MarkAsCompleted();
                    newProject.MarkAsChanged(DateTime.UtcNow);

                    // The start page card is added before loading, so the explorer already lists
                    // the new project when it becomes current.
                    m_StartPage.AddOrUpdateCard(newProject);

                    // load new project
                    LoadProjectForEdit(new ProjectViewModel(newProject, m_ScanOptionsFactory, m_DisplaySettings), hasChanges: true);
                }
                else
                {
                    // When the dialog is cancelled, command states are requeried and focus returns
                    // to the main window.
                    CommandManager.InvalidateRequerySuggested();
                    Application.Current.MainWindow?.Focus();
                }
            }
        }

        /// <summary>
        /// Executes application command - create new zone
        /// </summary>
        private void CreateZoneNew()
        {
            // The feature check gets the sample flag and the zone count the project would have
            // after creation, for example 3 when two zones exist.
            if (App.Features.ZoneCreation(
                    true,
                    AppearanceType.Survey,
                    m_ProjectManagement.ProjectCurrent.IsSample,
                    m_ProjectManagement.ProjectCurrent.Zones.Count + 1))
            {
                // Build state is captured now because the wizard's later event handlers need it
                // once this method has returned.
                m_BuildSurveyProject = m_ProjectPage.Project;
                m_BuildProject = m_ProjectManagement.ProjectCurrent;
                // The new zone is tied to the project but not yet added to its Zones, so
                // cancelling needs only Dispose.
                m_BuildZone = new Core.Data.Survey.Zone(m_BuildProject, DocHelper.GetDefaultZoneName());
                // The dialog receives the project's existing zone names along with the fixed
                // options.
                var viewModel = new ZoneBuildingCreationViewModel(new ZoneBuildingCreationOptions(
                    AppearanceType.Survey,
                    true,
                    1,
                    m_ProjectManagement.ProjectCurrent.Zones.Select(o => o.Name).ToList(),
                    false));
                // Analytics events for zone creation are recorded only for non-sample projects,
                // here and in every later wizard step.
                if (!m_BuildProject.IsSample)
                {
                    App.Analytics.ZoneCreationBegin();
                }

                if (App.Navigator.Dialog<ZoneBuildingCreationWindow>(viewModel))
                {
                    // The level name typed in the dialog becomes the zone name, which ExportMap
                    // later uses as the image name.
                    m_BuildZone.Name = viewModel.LevelName;
                    m_BuildZone.Description = viewModel.Description;
                    // Load goes to calibration and Draw goes to painting. Any other value leaves
                    // the page unchanged while the build fields stay set.
                    switch (viewModel.MapTypeCurrent)
                    {
                        case MapType.Load:
                            m_CalibrationPageViewModel =
                                new SurveyCalibrationPageViewModel(new MapViewBundle(viewModel.MapSource, null), viewModel.MapImageScale);
                            m_CalibrationPageViewModel.GoNextRequested += CalibrationPageViewModel_GoNextRequested;
                            RaisePropertyChangedEvent(nameof(CalibrationPageViewModel));
                            PartTypeCurrent = SurveyPartType.CalibrationPage;
                            break;
                        case MapType.Draw:
                            m_PaintPageViewModel =
                                new SurveyPaintPageViewModel(new MapViewBundle(viewModel.MapSource, null), viewModel.MapImageScale, Cmd.Create(ExportMap, () => CanExportMap));
                            m_PaintPageViewModel.GoNextRequested += PaintPageViewModel_GoNextRequested;
                            RaisePropertyChangedEvent(nameof(PaintPageViewModel));
                            PartTypeCurrent = SurveyPartType.PaintPage;
                            break;
                    }
                }
                else
                {
                    // When the dialog is cancelled the unattached zone is disposed. The page stays
                    // on the project page.
                    m_BuildZone.Dispose();
                    m_BuildZone = null;
                    CommandManager.InvalidateRequerySuggested();
                    Application.Current.MainWindow?.Focus();
                }
            }
        }

        /// <summary>
        /// Executes application command - import project from file
        /// </summary>
        /// <param name="filepath">Target file path location</param>
        public override void ImportProject(String filepath)
        {
            // A null path is rejected before the feature check or the wait dialog runs.
            if (filepath == null)
            {
                throw new ParameterException(nameof(filepath), filepath);
            }

            // Importing is gated as a non-sample project view. A refusal returns quietly.
            if (!App.Features.ProjectView(true, AppearanceType.Survey, false))
            {
                return;
            }

            // The progress reporter is created before the wait view-model, so it reads wait
            // through a closure. Reports sent before the assignment find null and are ignored.
            WaitViewModel wait = null;
            var progress = CreateOpenProjectProgress(() => wait);

            var cancellationTokenSource = new CancellationTokenSource();
            // The wait view-model runs the import delegate with filepath and the token. Cancelling
            // the source stops the import through that token.
            wait = new WaitViewModel(
                Doc.Caption_WaitDefault,
                string.Format(Doc.Text_OpeningProjectFormat, System.IO.Path.GetFileName(filepath)),
                string.Empty,
                false,
                cancellationTokenSource,
                new Func<String, CancellationToken, ProjectViewModel>((path, token) =>
                {
                    // The start page supplies the card for the file, so a reopened project reuses
                    // its existing card.
                    var model = (Core.Data.Survey.Project)App.SurveyProjectManagement.ImportProject(path, m_StartPage.GetCardForBackupProject(path), token, ProjectImportPurposeType.Full, progress);
                    model.LastOpeningTime = DateTime.UtcNow;
                    // A project without a stored path gets a generated one, so the save below has
                    // a target.
                    if (String.IsNullOrEmpty(model.FilePath))
                    {
                        model.FilePath = Projects.GenerateFilePathForProject(AppearanceType.Survey);
                    }

                    // The imported project is written to its file at once, so it is stored there
                    // and then marked unchanged.
                    Projects.Save(model, model.FilePath, token);
                    model.HasChanges = false;
                    var newModel = new ProjectViewModel(model, m_ScanOptionsFactory, m_DisplaySettings);
                    // Loading the view and updating the explorer touch UI state, so they go
                    // through the dispatcher.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        App.Analytics.ProjectImport();
                        // Visualizations are not started during loading. They start only after the
                        // wait dialog reports success.
                        LoadProjectForEdit(newModel, startVisualization: false);
                        m_StartPage.AddOrUpdateCard(newModel.Prototype);
                        // Single requires exactly one explorer element with this card. None or
                        // several throws, and the import then ends as failed.
                        m_StartPage.SelectOnlyOneElement(m_StartPage.ExplorerElements.GetAll().Single(o => o.Prototype == newModel.Prototype.Card));
                        // Progress is forced to 100 when loading finishes, whatever the import
                        // last reported.
                        ReportOpenProjectProgress(wait, 100);
                    });

                    return newModel;
                }), filepath, cancellationTokenSource.Token);

            // Failure, cancellation and the returned view-model all come back in this result.
            var waitResult = App.Navigator.Wait(wait);
            if (waitResult.IsOperationFailed)
            {
                // An unsupported project version gets its own alert. All other failures show the
                // generic open error.
                if (waitResult.OperationFailureDetails is ProjectImportingException exception &&
                    exception.ErrorType == ProjectImportingErrorType.ProjectVersionUnsupported)
                {
                    // Button1 on the version alert runs the updater's check-for-updates command
                    // when one exists.
                    if (App.Navigator.Alert(DgBox.GetOpenProjectWrongVersionErrorViewModel()) == DgBoxButtonResult.Button1)
                    {
                        Parent.Updater.CheckForUpdatesCommand?.Execute(null);
                    }
                }
                else
                {
                    App.Navigator.Alert(DgBox.GetOpenProjectErrorViewModel());
                }
            }
            else if (!waitResult.IsOperationCancelled)
            {
                ((ProjectViewModel)waitResult.Result)?.StartVisualizations();
            }
        }

        /// <summary>
        /// Executes application command - open project from auto-save backup file
        /// </summary>
        /// <param name="filepath">File path of the backup ussed for openning a project</param>
        public void OpenProject_AutoSave(String filepath)
        {
            // Restores the project from the auto-save backup file given by filepath. A null path
            // is rejected.
            if (filepath == null)
            {
                throw new ParameterException(nameof(filepath), filepath);
            }

            // Restoring uses the same feature check as a normal import.
            if (!App.Features.ProjectView(true, AppearanceType.Survey, false))
            {
                return;
            }

            WaitViewModel wait = null;
            var progress = CreateOpenProjectProgress(() => wait);

            var cancellationTokenSource = new CancellationTokenSource();
            // The caption has an empty name because a backup file name is not meaningful to the
            // user.
            wait = new WaitViewModel(
                Doc.Caption_WaitDefault,
                string.Format(Doc.Text_OpeningProjectFormat, string.Empty),
                string.Empty,
                false,
                cancellationTokenSource,
                new Func<String, CancellationToken, ProjectViewModel>((path, token) =>
                {
                    // A fresh card is used, so the restored project is not matched to an existing
                    // start page card.
                    var model = (Core.Data.Survey.Project)App.SurveyProjectManagement.ImportProject(path, new Card(AppearanceType.Survey), token, ProjectImportPurposeType.Full, progress);
                    // The file path is taken from the auto-save setting, which
                    // AdjustAutoSaveProject fills with the project's own file path. Saving
                    // therefore targets the original file rather than the backup.
                    model.FilePath = AppSettings.Default.AutoSaveCurrentProjectFilePathSurvey;
                    model.LastOpeningTime = DateTime.UtcNow;
                    // The restored project is marked changed so the user is prompted to save it.
                    model.MarkAsChanged(DateTime.UtcNow);
                    var newModel = new ProjectViewModel(model, m_ScanOptionsFactory, m_DisplaySettings);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Unlike ImportProject, no analytics event is sent and the start page
                        // cards are not touched.
                        LoadProjectForEdit(newModel, hasChanges: true, startVisualization: false);
                        ReportOpenProjectProgress(wait, 100);
                    });

                    return newModel;
                }), filepath, cancellationTokenSource.Token);

            var waitResult = App.Navigator.Wait(wait);
            if (waitResult.IsOperationFailed)
            {
                if (waitResult.OperationFailureDetails is ProjectImportingException exception &&
                    exception.ErrorType == ProjectImportingErrorType.ProjectVersionUnsupported)
                {
                    if (App.Navigator.Alert(DgBox.GetOpenProjectWrongVersionErrorViewModel()) == DgBoxButtonResult.Button1)
                    {
                        Parent.Updater.CheckForUpdatesCommand?.Execute(null);
                    }
                }
                else
                {
                    App.Navigator.Alert(DgBox.GetOpenProjectErrorViewModel());
                }
            }
            else if (!waitResult.IsOperationCancelled)
            {
                ((ProjectViewModel)waitResult.Result)?.StartVisualizations();
            }
        }

        /// <summary>
        /// Executes application command - open specific project explorer-element from file
        /// </summary>
        /// <param name="element">An element which project is to be opened</param>
        /// <param name="model">Model of opened project or null if cancelled</param>
        /// <returns>Value indicating whether project was opened</returns>
        public Boolean TryOpenProjectForDetails(ExplorerElementViewModel element, out ProjectBase model)
        {
            // A null element is rejected before any wait dialog is shown.
            if (element == null)
            {
                throw new ParameterException(nameof(element), element);
            }

            // model stays null on failure or cancellation, which makes the method return false.
            model = null;
            var cancellationTokenSource = new CancellationTokenSource();
            // Imports for details only, with no progress reporter and no feature check.
            var waitResult = App.Navigator.Wait(
                Doc.Caption_WaitDefault,
                string.Format(Doc.Text_OpeningProjectFormat, element.Name),
                string.Empty,
                true,
                cancellationTokenSource,
                new Func<String, Card, CancellationToken, ProjectBase>(Import),
                element.FilePath,
                element.Prototype,
                cancellationTokenSource.Token);
            // Version and generic failures are handled the same way as in ImportProject.
            if (waitResult.IsOperationFailed)
            {
                if (waitResult.OperationFailureDetails is ProjectImportingException exception &&
                    exception.ErrorType == ProjectImportingErrorType.ProjectVersionUnsupported)
                {
                    if (App.Navigator.Alert(DgBox.GetOpenProjectWrongVersionErrorViewModel()) == DgBoxButtonResult.Button1)
                    {
                        Parent.Updater.CheckForUpdatesCommand?.Execute(null);
                    }
                }
                else
                {
                    App.Navigator.Alert(DgBox.GetOpenProjectErrorViewModel());
                }
            }
            else if (!waitResult.IsOperationCancelled)
            {
                // Only a successful, uncancelled wait produces a model.
                model = (ProjectBase)waitResult.Result;
            }

            return model != null;

            // Runs inside the wait dialog with the element's file path and card.
            ProjectBase Import(String filepath, Card card, CancellationToken token)
            {
                // A sample project is extracted to a readable file first, and that file is
                // imported instead of the element's path.
                if (AppSampleProjects.TryExtractSampleProject(AppSampleProjects.SectionType.Survey, filepath, out var sampleProjectRef, App.Debug))
                {
                    filepath = sampleProjectRef.FilePath;
                }

                // The Details purpose and the null progress reporter set this apart from the full
                // open in TryOpenProject.
                var project = (Core.Data.Survey.Project)App.SurveyProjectManagement.ImportProject(filepath, card, token, ProjectImportPurposeType.Details, null);
                project.FilePath = filepath;
                project.HasChanges = false;
                // The extracted sample reference is disposed after the import has read the file.
                sampleProjectRef?.Dispose();
                return project;
            }
        }

        /// <summary>
        /// Executes application command - open specific project explorer-element from file
        /// </summary>
        /// <param name="element">An element which project is to be opened</param>
        /// <param name="onLoaded">Callback to execute right after project is opened and all view-models are completely initialized, but before all background visualizations are started</param>
        /// <param name="model">View model of opened project or null if cancelled</param>
        /// <returns>Value indicating whether project was opened</returns>
        public Boolean TryOpenProject(ExplorerElementViewModel element, Action<ProjectViewModel> onLoaded, out ProjectViewModel model)
        {
            // A null element is rejected before the feature check.
            if (element == null)
            {
                throw new ParameterException(nameof(element), element);
            }

            model = null;
            // The element's sample flag goes to the feature check, so sample and normal projects
            // can be gated differently.
            if (!App.Features.ProjectView(true, AppearanceType.Survey, element.IsSample))
            {
                return false;
            }

            WaitViewModel wait = null;
            var progress = CreateOpenProjectProgress(() => wait);

            var cancellationTokenSource = new CancellationTokenSource();
            // The delegate's arguments are the element's file path, its card and the token.
            wait = new WaitViewModel(
                Doc.Caption_WaitDefault,
                string.Format(Doc.Text_OpeningProjectFormat, element.Name),
                string.Empty,
                false,
                cancellationTokenSource,
                new Func<String, Card, CancellationToken, ProjectViewModel>((filepath, card, token) =>
                {
                    // Sample projects are extracted to a file the same way as in
                    // TryOpenProjectForDetails.
                    if (AppSampleProjects.TryExtractSampleProject(AppSampleProjects.SectionType.Survey, filepath, out var sampleProjectRef, App.Debug))
                    {
                        filepath = sampleProjectRef.FilePath;
                    }

                    var project =
                        (Core.Data.Survey.Project)App.SurveyProjectManagement.ImportProject(filepath, card, token, ProjectImportPurposeType.Full, progress);
                    // FilePath is the imported file, which for a sample is the extracted file.
                    project.FilePath = filepath;
                    project.LastOpeningTime = DateTime.UtcNow;
                    project.HasChanges = false;
                    sampleProjectRef?.Dispose();
                    var newModel = new ProjectViewModel(project, m_ScanOptionsFactory, m_DisplaySettings);
                    // A callback runs on the dispatcher before progress reaches 100, so the caller
                    // sets up the new view-model before the wait dialog closes.
                    if (onLoaded != null)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            onLoaded(newModel);
                            ReportOpenProjectProgress(wait, 100);
                        });
                    }
                    else
                    {
                        ReportOpenProjectProgress(wait, 100);
                    }

                    return newModel;
                }), element.FilePath, element.Prototype, cancellationTokenSource.Token);
            // The outcome of the whole open is read from this result.
            var waitResult = App.Navigator.Wait(wait);
            if (waitResult.IsOperationFailed)
            {
                if (waitResult.OperationFailureDetails is ProjectImportingException exception &&
                    exception.ErrorType == ProjectImportingErrorType.ProjectVersionUnsupported)
                {
                    if (App.Navigator.Alert(DgBox.GetOpenProjectWrongVersionErrorViewModel()) == DgBoxButtonResult.Button1)
                    {
                        Parent.Updater.CheckForUpdatesCommand?.Execute(null);
                    }
                }
                else
                {
                    App.Navigator.Alert(DgBox.GetOpenProjectErrorViewModel());
                }
            }
            else if (!waitResult.IsOperationCancelled)
            {
                // Visualizations start only here, after the callback has run and the wait dialog
                // has closed.
                model = (ProjectViewModel)waitResult.Result;
                model?.StartVisualizations();
            }

            return model != null;
        }

        /// <summary>
        /// Executes application command - save project to original file
        /// </summary>
        public override void SaveProject()
        {
            // Works on the project page's current project. Callers are expected to allow this only
            // when CanSaveProject is true.
            var pm = m_ProjectPage.Project;
            // An active cutting operation must be interrupted first. A project with no current
            // zone goes straight to saving.
            if (pm.ZoneCurrent?.CuttingViewModel.InterruptIfEnabled() ?? true)
            {
                // The start page card is updated only after the save succeeded.
                if (TrySaveProject(pm.Prototype))
                {
                    // update card
                    m_StartPage.AddOrUpdateCard(pm.Prototype);
                    // Single throws unless exactly one explorer element carries the saved
                    // project's card.
                    m_StartPage.SelectOnlyOneElement(m_StartPage.ExplorerElements.GetAll().Single(o => o.Prototype == pm.Prototype.Card));
                }
            }
        }

        /// <summary>
        /// Executes application command - save project to different file
        /// </summary>
        public override void ExportProject()
        {
            // With prompt set, TrySaveProject always asks for a file and leaves the project's path
            // and change state as they were.
            TrySaveProject(m_ProjectPage.Project.Prototype, true);
        }

        /// <summary>
        /// Executes application command - export map to image file
        /// </summary>
        public override void ExportMap()
        {
            // Each wizard page exports its own image under the name of the zone being built. The
            // start page exports nothing.
            switch (m_PartTypeCurrent)
            {
                case SurveyPartType.PaintPage:
                    // The paint page is rendered on demand, so the image shows the current
                    // drawing.
                    Utils.ExportMapImage(() => m_PaintPageViewModel.GetRenderedImage(), m_BuildZone.Name);
                    break;
                case SurveyPartType.CalibrationPage:
                    Utils.ExportMapImage(() => m_CalibrationPageViewModel.Bundle.MapSource.Image, m_BuildZone.Name);
                    break;
                case SurveyPartType.DataPointPage:
                    Utils.ExportMapImage(() => m_DataPointPageViewModel.Bundle.MapSource.Image, m_BuildZone.Name);
                    break;
                case SurveyPartType.ProjectPage:
                    // On the project page nothing is exported when there is no current zone.
                    if (m_ProjectPage.Project.Prototype.ZoneCurrent != null)
                    {
                        Utils.ExportMapImage(() => m_ProjectPage.Project.Prototype.ZoneCurrent.Map.Image, m_ProjectPage.Project.Prototype.ZoneCurrent.Name);
                    }

                    break;
            }
        }

        /// <summary>
        /// Executes application command - export report do to HTML-document and related to it files
        /// </summary>
        public override void ExportReport()
        {
            // With no project loaded this does nothing.
            var project = m_ProjectPage.Project;
            if (project != null)
            {
                App.Navigator.Dialog<SurveyExportProjectWindow>(new SurveyProjectExporter(project, m_DisplaySettings));
            }
        }

        /// <summary>
        /// Executes application command - close current project
        /// </summary>
        /// <returns>Value indicating whether command was finished,
        /// command can be interrupted by the user or by side application event</returns>
        public override Boolean CloseProject()
        {
            // Returns true when the project was closed or none was loaded. It returns false when
            // the user or a running scan stopped the close.
            var model = m_ProjectPage.Project;
            var result = true;
            if (model != null)
            {
                // The prompts depend on the page shown.
                switch (m_PartTypeCurrent)
                {
                    case SurveyPartType.StartPage:
                        break;
                    case SurveyPartType.PaintPage:
                    case SurveyPartType.CalibrationPage:
                    case SurveyPartType.DataPointPage:
                        // On a wizard page the user must confirm discarding the zone being built.
                        // Any answer other than Button1 cancels the close.
                        if (App.Navigator.Alert(DgBox.GetUnsavedZoneInfoViewModel()) != DgBoxButtonResult.Button1)
                        {
                            result = false;
                        }

                        break;
                    case SurveyPartType.ProjectPage:
                        // A snapshot that is scanning blocks closing with no prompt at all.
                        if (model.ZoneCurrent?.SnapshotCurrent is { SurveyingViewModel.IsScanning: true })
                        {
                            result = false;
                        }
                        else if (model.ZoneCurrent == null || model.ZoneCurrent.CuttingViewModel.InterruptIfEnabled())
                        {
                            // Sample projects and unchanged projects close without a save prompt.
                            if (model.Prototype.IsSample || !model.Prototype.HasChanges)
                            {
                                break;
                            }

                            // Button1 saves and cancels the close if saving fails, and Button3
                            // cancels the close. Any other answer closes without saving.
                            switch (App.Navigator.Alert(DgBox.GetSaveProjectPromptViewModel()))
                            {
                                case DgBoxButtonResult.Button1:
                                    if (TrySaveProject(model.Prototype))
                                    {
                                        m_StartPage.AddOrUpdateCard(model.Prototype);
                                        // Single throws unless exactly one explorer element
                                        // carries the project's card.
                                        m_StartPage.SelectOnlyOneElement(m_StartPage.ExplorerElements.GetAll().Single(o => o.Prototype == model.Prototype.Card));
                                    }
                                    else
                                    {
                                        result = false;
                                    }

                                    break;
                                case DgBoxButtonResult.Button3:
                                    result = false;
                                    break;
                            }
                        }
                        else
                        {
                            // Cutting could not be interrupted, so the project stays open.
                            result = false;
                        }

                        break;
                }
            }

            // Teardown runs only when closing was allowed. It also runs with no project loaded,
            // which just resets to the start page.
            if (result)
            {
                if (model != null)
                {
                    // Visualizations are cancelled before the view-model and model are disposed
                    // below.
                    model.CancelVisualizations();
                    if (model.Prototype.IsSample)
                    {
                        // Resets the flag that ProjectPage_PropertyChanged sets, so the next edit
                        // to a sample project shows the read-only notice again.
                        AppSettings.Default.IsSampleProjectNotificationUsed = false;
                    }
                    else
                    {
                        m_StartPage.AddOrUpdateCard(model.Prototype);
                    }

                    // A non-sample project whose file does not exist on disk has its card removed
                    // from card management.
                    if (!model.Prototype.IsSample && !File.Exists(model.Prototype.FilePath) && m_ProjectManagement.CardManagement.Cards.Contains(model.Prototype.Card))
                    {
                        m_ProjectManagement.CardManagement.Cards.Remove(model.Prototype.Card);
                    }
                }

                // The project is unregistered and the start page shown before disposal, so nothing
                // refers to a disposed project.
                LoadProjectForEdit(null);
                if (model != null)
                {
                    // The view-model is disposed first and its model after it.
                    model.Dispose();
                    model.Prototype.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Updates project properties that are relevant to auto-save process
        /// </summary>
        private void AdjustAutoSaveProject()
        {
            // With no current project, auto-save is switched off by a zero interval, and the
            // stored path and the backup are removed.
            if (m_ProjectManagement.ProjectCurrent == null)
            {
                AppSettings.Default.AutoSaveCurrentProjectFilePathSurvey = null;
                m_ProjectManagement.AutosavingTimeInterval = TimeSpan.Zero;
                m_ProjectManagement.DeleteBackup();
            }
            else if (!m_ProjectManagement.ProjectCurrent.IsSample)
            {
                AppSettings.Default.AutoSaveCurrentProjectFilePathSurvey = m_ProjectManagement.ProjectCurrent.FilePath;
                // Non-sample projects are auto-saved every five minutes, and the stored path lets
                // OpenProject_AutoSave give the restored project that path back.
                m_ProjectManagement.AutosavingTimeInterval = TimeSpan.FromMinutes(5);
            }
        }

        /// <summary>
        /// Executes application command - single zoom in
        /// </summary>
        public override void ZoomIn()
        {
            // The base zoom runs first, then the current snapshot's navigator. Any missing link in
            // the chain makes the second step do nothing.
            base.ZoomIn();
            m_ProjectPage?.Project?.ZoneCurrent?.SnapshotCurrent?.ZoomSelectorViewModel?.Navigator?.ZoomIn(1);
        }

        /// <summary>
        /// Executes application command - single zoom out
        /// </summary>
        public override void ZoomOut()
        {
            // Same chain as ZoomIn, moving one step out.
            base.ZoomOut();
            m_ProjectPage?.Project?.ZoneCurrent?.SnapshotCurrent?.ZoomSelectorViewModel?.Navigator?.ZoomOut(1);
        }

        /// <summary>
        /// Executes application command - zoom whole map to window
        /// </summary>
        public override void Fit()
        {
            // Same chain as ZoomIn, fitting the whole map to the window.
            base.Fit();
            m_ProjectPage?.Project?.ZoneCurrent?.SnapshotCurrent?.ZoomSelectorViewModel?.Navigator?.Fit();
        }

        /// <summary>
        /// Updates only the details metadata of a project stored in the universal project format file
        /// </summary>
        /// <param name="project">Project whose details are to be saved</param>
        /// <returns>Value indicating whether the details were saved</returns>
        public static Boolean TrySaveProjectDetailsMetadata(ProjectBase project)
        {
            // Rewrites only the details metadata of an existing ".netspu" file, without a full
            // save.
            var result = false;
            // The old change time is kept so it can be restored if this save fails or is
            // cancelled.
            var changingTime = project.ChangingTime;
            // The new change time is set before writing, so the metadata saved to the file carries
            // it.
            project.ChangingTime = DateTime.UtcNow;
            var formatter = App.SurveyProjectManagement.Formatters.OfType<SurveyUniversalProjectFormatter>().FirstOrDefault();
            try
            {
                // Without the universal formatter, a file path, or a ".netspu" extension, the
                // throw lands in this method's own catch. It is logged, an alert is shown and
                // false is returned.
                if (formatter == null || String.IsNullOrEmpty(project.FilePath) || System.IO.Path.GetExtension(project.FilePath) != ".netspu")
                {
                    throw new RuntimeException("Details metadata update is not available for this project.");
                }

                var cancellationTokenSource = new CancellationTokenSource();
                var waitResult = App.Navigator.Wait(
                    Doc.Caption_WaitDefault,
                    string.Format(Doc.Text_SavingProjectFormat, project.Name),
                    string.Empty,
                    true,
                    cancellationTokenSource,
                    new Action<String, ProjectBase, CancellationToken>((filepath, instance, token) =>
                    {
                        // The backup is updated only after the metadata write completes.
                        formatter.UpdateProjectDetailsMetadata(filepath, instance, token);
                        Projects.UpdateBackup(instance, filepath);
                    }),
                    project.FilePath,
                    project,
                    cancellationTokenSource.Token);
                // Cancelling returns false with no alert. Only a failed operation shows the save
                // error.
                if (!waitResult.IsOperationFailed && !waitResult.IsOperationCancelled)
                {
                    project.HasChanges = false;
                    result = true;
                }
                else if (waitResult.IsOperationFailed)
                {
                    App.Navigator.Alert(DgBox.GetSaveProjectErrorViewModel());
                }
            }
            catch (Exception exception)
            {
                App.Debug.Log(ImportanceType.Error, exception);
                App.Navigator.Alert(DgBox.GetSaveProjectErrorViewModel());
                result = false;
            }

            if (!result)
            {
                // Any failure or cancellation puts the change time back to its value before the
                // attempt.
                project.ChangingTime = changingTime;
            }

            return result;
        }

        /// <summary>
        /// Saves project to its file or to the file chosen by the user
        /// </summary>
        /// <param name="project">Project to be saved</param>
        /// <param name="prompt">Value indicating whether the user is always asked for the target file</param>
        /// <returns>Value indicating whether the project was saved</returns>
        public static Boolean TrySaveProject(ProjectBase project, Boolean prompt = false)
        {
            Boolean result;
            // Projects with deferred scan data only get their metadata rewritten. The prompt
            // argument is ignored for them.
            if (project.HasDeferredScanData)
            {
                result = TrySaveProjectDetailsMetadata(project);
            }
            else
            {
                // Full saves always produce ".netspu" files, whatever format the project was
                // opened from.
                var extension = ".netspu";
                result = true;
                var changingTime = project.ChangingTime;
                // The new change time is set before writing and restored if the save does not
                // complete.
                project.ChangingTime = DateTime.UtcNow;
                try
                {
                    var filepath = project.FilePath;
                    // A file dialog opens when asked for, when there is no path, or when the path
                    // has another extension, such as a ".netspw" file being saved for the first
                    // time.
                    if (prompt || filepath == null || System.IO.Path.GetExtension(filepath) != extension)
                    {
                        if (App.Navigator.SavingFileDialog(Utils.GetSafeFileName(project.Name), new DgFilter(Doc.FileFilter_SurveyProject, "*.netspu"), out var selectedFilePath, null))
                        {
                            // A missing extension is appended: "zone" becomes "zone.netspu", while
                            // "zone.txt" becomes "zone.txt.netspu".
                            if (System.IO.Path.GetExtension(selectedFilePath) != extension)
                            {
                                selectedFilePath += extension;
                            }

                            filepath = selectedFilePath;
                        }
                        else
                        {
                            // Closing the file dialog without choosing counts as a failed save but
                            // shows no alert.
                            result = false;
                        }
                    }

                    // The extension is checked again so only ".netspu" paths are written.
                    if (result && filepath != null && System.IO.Path.GetExtension(filepath) == extension)
                    {
                        var cancellationTokenSource = new CancellationTokenSource();
                        var waitResult = App.Navigator.Wait(
                            Doc.Caption_WaitDefault,
                            string.Format(Doc.Text_SavingProjectFormat, project.Name),
                            string.Empty,
                            true,
                            cancellationTokenSource,
                            new Action<Core.Data.Survey.Project, String, CancellationToken>(Projects.Save),
                            project,
                            filepath,
                            cancellationTokenSource.Token);
                        // Cancellation is read from the token source; a failed write reports
                        // failure and keeps the unsaved state and the backup.
                        if (cancellationTokenSource.IsCancellationRequested)
                        {
                            // Cancellation is reported without an alert, and the change time is
                            // restored below.
                            result = false;
                        }
                        else if (waitResult.IsOperationFailed)
                        {
                            App.Navigator.Alert(DgBox.GetSaveProjectErrorViewModel());
                            result = false;
                        }
                        else if (!prompt)
                        {
                            // Only an in-place save takes the new path, clears the changed state
                            // and deletes the auto-save backup. An export leaves all three as they
                            // were.
                            project.FilePath = filepath;
                            project.HasChanges = false;
                            App.SurveyProjectManagement.DeleteBackup();
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Unexpected exceptions are logged, shown as a save error and treated as a
                    // failed save.
                    App.Debug.Log(ImportanceType.Error, exception);
                    App.Navigator.Alert(DgBox.GetSaveProjectErrorViewModel());
                    result = false;
                }

                if (!result)
                {
                    project.ChangingTime = changingTime;
                }
            }

            return result;
        }

        /// <summary>
        /// Makes the specified project the current one and shows it, or shows the start page if no project is specified
        /// </summary>
        /// <param name="project">View-model of the project to be shown, or null</param>
        /// <param name="hasChanges">Value indicating whether the project is to be marked as changed</param>
        /// <param name="startVisualization">Value indicating whether background visualizations are to be started</param>
        public void LoadProjectForEdit(ProjectViewModel project, Boolean hasChanges = false, Boolean startVisualization = true)
        {
            // The previous current project is unregistered before the new one is registered.
            if (m_ProjectManagement.ProjectCurrent != null)
            {
                m_ProjectManagement.Projects.Remove(m_ProjectManagement.ProjectCurrent);
            }

            // A null project or a view-model without a prototype leaves the list without a
            // project.
            if (project?.Prototype != null)
            {
                m_ProjectManagement.Projects.Add(project.Prototype);
            }

            // Runs after the list is updated, so auto-save settings follow the project now being
            // loaded.
            AdjustAutoSaveProject();
            // Setting the page's project raises its property changes, which update the caption
            // through ProjectPage_PropertyChanged.
            m_ProjectPage.Project = project;
            if (project != null)
            {
                // Freshly created or restored projects are marked changed. Opened ones are marked
                // unchanged even if loading altered them.
                if (hasChanges)
                {
                    project.Prototype.MarkAsChanged(DateTime.UtcNow);
                }
                else
                {
                    project.Prototype.HasChanges = false;
                }

                PartTypeCurrent = SurveyPartType.ProjectPage;
                // Import and auto-save restore pass false and start visualizations themselves
                // after the wait dialog closes.
                if (startVisualization)
                {
                    project.StartVisualizations();
                }
            }
            else
            {
                // Without a project the start page is shown and its explorer refreshed, so added
                // or removed cards appear.
                PartTypeCurrent = SurveyPartType.StartPage;
                m_StartPage.ExplorerElements.Refresh();
            }
        }

        /// <summary>
        /// Progress&lt;T&gt; posts each report to the synchronization context current at
        /// construction, and the wait view-model is looked up only when a report arrives.
        /// </summary>
        private static IProgress<Double> CreateOpenProjectProgress(Func<WaitViewModel> getWait)
        {
            return new Progress<Double>(percentage => ReportOpenProjectProgress(getWait?.Invoke(), percentage));
        }

        private static void ReportOpenProjectProgress(WaitViewModel wait, Double percentage)
        {
            if (wait != null)
            {
                // Clamps to 0..100 and never goes backwards. At 40, a report of 30 keeps 40, a
                // report of 120 gives 100, and a report of -5 keeps 40.
                var normalizedPercentage = Math.Max(wait.ProgressPercentage, Math.Min(100, Math.Max(0, percentage)));
                wait.ProgressPercentage = normalizedPercentage;
            }
        }

        /// <summary>
        /// Update caption postfix for current project
        /// </summary>
        private void UpdateCaptionPostfix()
        {
            // The changed marker is passed only for non-sample projects with changes. With no
            // project the postfix is cleared.
            var project = m_ProjectPage.Project?.Prototype;
            CaptionPostfix = project != null ?
                BuildCaptionPostfixForProjectParameters(project.Name, !project.IsSample && project.HasChanges) : null;
        }

        #endregion

        #region Events Handling

        /// <summary>
        /// Finishes the paint step and moves on to the data-point page.
        /// </summary>
        private void PaintPageViewModel_GoNextRequested(Object sender, EventArgs args)
        {
            if (sender is SurveyPaintPageViewModel surveyPaintPageViewModel)
            {
                // The drawing is rendered to a PNG map source, and the page gets the map scale in
                // meters and the build project's sample flag.
                m_DataPointPageViewModel = new SurveyDataPointPageViewModel(
                    new MapViewBundle(MapSource.CreatePngMapSource(surveyPaintPageViewModel.GetRenderedImage(), App.Debug), null),
                    surveyPaintPageViewModel.MapScale.GetIn(LengthType.Meters),
                    m_BuildProject.IsSample);
                m_DataPointPageViewModel.GoBackRequested += DataPointPageViewModel_GoBackRequested;
                m_DataPointPageViewModel.GoNextRequested += DataPointPageViewModel_GoNextRequested;
                RaisePropertyChangedEvent(nameof(DataPointPageViewModel));
                if (!m_BuildProject.IsSample)
                {
                    App.Analytics.ZoneMapDrawingEnd();
                }

                PartTypeCurrent = SurveyPartType.DataPointPage;
            }
        }

        /// <summary>
        /// Finishes the calibration step, reusing the loaded map source rather than rendering a new
        /// one.
        /// </summary>
        private void CalibrationPageViewModel_GoNextRequested(Object sender, EventArgs args)
        {
            if (sender is SurveyCalibrationPageViewModel surveyCalibrationPageViewModel)
            {
                m_DataPointPageViewModel = new SurveyDataPointPageViewModel(
                    new MapViewBundle(surveyCalibrationPageViewModel.Bundle.MapSource, null),
                    surveyCalibrationPageViewModel.MapScale.GetIn(LengthType.Meters),
                    m_BuildProject.IsSample);
                m_DataPointPageViewModel.GoBackRequested += DataPointPageViewModel_GoBackRequested;
                m_DataPointPageViewModel.GoNextRequested += DataPointPageViewModel_GoNextRequested;
                RaisePropertyChangedEvent(nameof(DataPointPageViewModel));
                if (!m_BuildProject.IsSample)
                {
                    // Analytics records whether the user changed the map scale during calibration.
                    App.Analytics.ZoneMapCalibrationEnd(surveyCalibrationPageViewModel.IsMapScaleChanged);
                }

                PartTypeCurrent = SurveyPartType.DataPointPage;
            }
        }

        /// <summary>
        /// Discards only the data-point page. The first-step page is kept, so its drawing or
        /// calibration survives.
        /// </summary>
        private void DataPointPageViewModel_GoBackRequested(Object sender, EventArgs args)
        {
            if (sender is SurveyDataPointPageViewModel)
            {
                m_DataPointPageViewModel.GoBackRequested -= DataPointPageViewModel_GoBackRequested;
                m_DataPointPageViewModel.GoNextRequested -= DataPointPageViewModel_GoNextRequested;
                m_DataPointPageViewModel.Dispose();
                m_DataPointPageViewModel = null;
                RaisePropertyChangedEvent(nameof(DataPointPageViewModel));
                // Goes back to whichever first step exists. If neither exists, the page stays
                // unchanged.
                if (m_CalibrationPageViewModel != null)
                {
                    PartTypeCurrent = SurveyPartType.CalibrationPage;
                }
                else if (m_PaintPageViewModel != null)
                {
                    PartTypeCurrent = SurveyPartType.PaintPage;
                }
            }
        }

        /// <summary>
        /// Completes the zone from the data-point page, adds it to the project, reloads the project
        /// and tears down all wizard pages.
        /// </summary>
        private void DataPointPageViewModel_GoNextRequested(Object sender, EventArgs args)
        {
            if (sender is SurveyDataPointPageViewModel surveyDataPointPageViewModel)
            {
                m_BuildZone.Map = surveyDataPointPageViewModel.Bundle.MapSource;
                // GetIn returns a value that is read through .Value, so a missing scale throws
                // here before the zone is attached.
                m_BuildZone.MapScale = surveyDataPointPageViewModel.MapScale.GetIn(LengthType.Meters).Value;
                m_BuildZone.DataPointRadius = surveyDataPointPageViewModel.DataPointRadius;
                // Each finished zone map gets a new identifier.
                m_BuildZone.MapId = Guid.NewGuid();
                // The zone's first snapshot gets the default name for index 1 and the scan target
                // chosen on the data-point page.
                var surveySnapshot = (Snapshot)m_BuildZone.CreateSnapshot(DocHelper.GetDefaultSnapshotName(1));
                surveySnapshot.ActiveScanTargetCurrent = surveyDataPointPageViewModel.ActiveScanTypeSelector.ActiveScanTargetResult;
                surveySnapshot.MarkAsCompleted();
                m_BuildZone.Snapshots.Add(surveySnapshot);
                m_BuildZone.MarkAsCompleted();
                // The zone is added and made current before reloading, so the project page opens
                // on the new zone.
                m_BuildProject.Zones.Add(m_BuildZone);
                m_BuildProject.ZoneCurrent = m_BuildZone;
                if (!m_BuildProject.IsSample)
                {
                    App.Analytics.ZoneCreationEnd(surveySnapshot.ActiveScanTargetCurrent.Type, (Int32)Math.Round(m_BuildZone.MapArea));
                }

                // The project page's earlier view-model is reused when there is one. A new
                // view-model is built only when none was captured.
                LoadProjectForEdit(m_BuildSurveyProject ?? new ProjectViewModel(m_BuildProject, m_ScanOptionsFactory, m_DisplaySettings), hasChanges: true);

                m_BuildProject = null;
                // The zone now belongs to the project, so the field is only cleared, not disposed.
                m_BuildZone = null;
                m_DataPointPageViewModel.GoBackRequested -= DataPointPageViewModel_GoBackRequested;
                m_DataPointPageViewModel.GoNextRequested -= DataPointPageViewModel_GoNextRequested;
                m_DataPointPageViewModel.Dispose();
                m_DataPointPageViewModel = null;
                RaisePropertyChangedEvent(nameof(DataPointPageViewModel));
                // The data-point page is already gone, and whichever first-step page exists is
                // disposed too.
                if (m_CalibrationPageViewModel != null)
                {
                    m_CalibrationPageViewModel.GoNextRequested -= CalibrationPageViewModel_GoNextRequested;
                    m_CalibrationPageViewModel.Dispose();
                    m_CalibrationPageViewModel = null;
                    RaisePropertyChangedEvent(nameof(CalibrationPageViewModel));
                }
                else if (m_PaintPageViewModel != null)
                {
                    m_PaintPageViewModel.GoNextRequested -= PaintPageViewModel_GoNextRequested;
                    m_PaintPageViewModel.Dispose();
                    m_PaintPageViewModel = null;
                    RaisePropertyChangedEvent(nameof(PaintPageViewModel));
                }
            }
        }

        /// <summary>
        /// Keeps the window caption in line with the project name and change state.
        /// </summary>
        private void ProjectPage_PropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (sender is SurveyProjectPage surveyProjectPage)
            {
                switch (args.PropertyName)
                {
                    case nameof(SurveyProjectPage.ProjectName):
                        UpdateCaptionPostfix();
                        break;
                    case nameof(SurveyProjectPage.HasChanges):
                        // The first change to a sample project shows the read-only notice once.
                        // The flag stays set until CloseProject clears it.
                        if (surveyProjectPage.HasChanges && surveyProjectPage.Project.Prototype.IsSample && !AppSettings.Default.IsSampleProjectNotificationUsed)
                        {
                            AppSettings.Default.IsSampleProjectNotificationUsed = true;
                            // The notice is always shown unless App.IsDev is set, in which case
                            // the notice setting decides.
                            if (!App.IsDev || AppSettings.Default.IsSampleProjectNotificationEnabled)
                            {
                                App.Navigator.Alert(DgBox.GetSampleProjectReadOnlyInfoViewModel());
                            }
                        }

                        UpdateCaptionPostfix();
                        break;
                }
            }
        }

        /// <summary>
        /// Zone creation requested from the project page starts the wizard.
        /// </summary>
        private void ProjectPage_ZoneCreationRequested(Object sender, EventArgs args)
        {
            CreateZoneNew();
        }
        #endregion
    }
}
