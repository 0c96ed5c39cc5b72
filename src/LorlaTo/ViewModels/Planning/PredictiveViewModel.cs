/*
 * Runs the planning workspace. It moves between a project list, map calibration and project
 * editing, and it owns the open project's view model and the calibration view model: it subscribes
 * to their events and disposes them when they are replaced. Projects are created, imported,
 * reopened from an autosave file, opened for details, opened fully, saved and closed through wait
 * dialogs. These dialogs run the loading work on a worker thread and pass UI work back through the
 * dispatcher. Each load goes through the wall material and router model loaders, which choose
 * between built-in defaults, newer files in the planning parameters folder and the bytes stored in
 * the project. On construction it starts a background check that downloads a version manifest and
 * then any newer material and router model files into the parameters folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using BaseFramework;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Controls;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Models;
using LorlaTo.Resources.Projects;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;
using LorlaTo.Infrastructure.LegacyProjectFormat;
using LorlaTo.Infrastructure.UniversalProjectFormat;

namespace LorlaTo.ViewModels.Planning;

/// <summary>
/// Main-page view model for planning. Every Can... property and HasLoadedProject returns false
/// while no project view model is set, and IsBusy returns false in that case.
/// </summary>
public class PredictiveViewModel : MainPageViewModel
{
    /// <summary>
    /// Taken from the app in the constructor. The ProjectViewModel setter keeps its Projects list
    /// holding only the open project, and the autosave path, interval and backup are controlled
    /// through it.
    /// </summary>
    private readonly global::LorlaTo.Core.Data.Planning.ProjectManagement m_ProjectManagement;
    /// <summary>
    /// Current step. It is written through the PredictiveStepType property so that caption,
    /// activity and disposal side effects run; only the constructor writes the field directly.
    /// </summary>
    private PredictiveStepType m_PredictiveStepType;
    private readonly PredictiveStartPageViewModel m_StartPage;
    /// <summary>
    /// Owned by this class. The setter unsubscribes from and disposes the previous instance
    /// whenever a different value, including null, is assigned.
    /// </summary>
    private CalibratingViewModel m_CalibratingViewModel;
    /// <summary>
    /// Owned by this class. The setter disposes both this view model and its prototype project when
    /// it is replaced.
    /// </summary>
    private ProjectViewModel m_ProjectViewModel;
    /// <summary>
    /// True only when a level was added to an existing building while a heatmap build was in
    /// progress. CancelCommand reads it to restart the build and then always clears it.
    /// </summary>
    private bool m_HeatmapCalcWasRunningBeforeLevelCreation;

    /// <summary>
    /// Manifest file in the planning parameters folder. It is downloaded first, and the versions it
    /// lists decide whether the two files below are fetched.
    /// </summary>
    private const string NAME_JSON_VERSIONS = "JsonVersions.json";
    /// <summary>
    /// The same name is used for the local file, the log messages and the key looked up in the
    /// manifest.
    /// </summary>
    private const string NAME_JSON_WALL_MATERIALS = "WallMaterials.json";
    private const string NAME_JSON_ROUTER_MODELS = "RouterModels.json";

    public override bool IsProjectSupportEnabled => true;

    /// <summary>
    /// A project also counts as loaded while calibrating or in layout, as long as it has more than
    /// one zone.
    /// </summary>
    public override bool HasLoadedProject =>
        m_ProjectViewModel != null &&
        (m_PredictiveStepType == PredictiveStepType.Project ||
         m_ProjectViewModel.Zones.Count > 1);

    /// <summary>
    /// Samples and projects without a file path are never saved. Otherwise saving is allowed when
    /// the project has changes, or when the current zone has changes or cutting is active.
    /// </summary>
    public override bool CanSaveProject =>
        m_ProjectViewModel != null &&
        !m_ProjectViewModel.Prototype.IsSample &&
        !string.IsNullOrEmpty(m_ProjectViewModel.Prototype.FilePath) &&
        (m_PredictiveStepType == PredictiveStepType.Project &&
         m_ProjectViewModel.Prototype.HasChanges ||
         m_ProjectViewModel.ZoneCurrent != null &&
         (m_ProjectViewModel.ZoneCurrent.OldHasChanges ||
          m_ProjectViewModel.ZoneCurrent.CuttingViewModel.IsEnabled));

    /// <summary>
    /// Exporting the project needs an open project that is not empty; ExportProject always asks for
    /// a target file.
    /// </summary>
    public override bool CanExportProject => m_ProjectViewModel != null && !m_ProjectViewModel.IsProjectEmpty;

    /// <summary>
    /// Requires a current zone with walls, because ExportMap runs that walls object's export
    /// command.
    /// </summary>
    public override bool CanExportMap =>
        m_ProjectViewModel != null &&
        !m_ProjectViewModel.IsProjectEmpty &&
        m_ProjectViewModel.ZoneCurrent?.WallsCurrent != null;

    /// <summary>
    /// A report is only offered from the heatmap panel once no heatmap build is running and cutting
    /// is off on the current zone.
    /// </summary>
    public override bool CanExportReport =>
        m_ProjectViewModel != null &&
        !m_ProjectViewModel.IsProjectEmpty &&
        m_ProjectViewModel.MapPanelType == MapPanelType.Heatmap &&
        !m_ProjectViewModel.IsProgressBuildHeatmap &&
        m_ProjectViewModel.ZoneCurrent != null &&
        !m_ProjectViewModel.ZoneCurrent.CuttingViewModel.IsEnabled;

    /// <summary>
    /// Details are offered only in the Project step and outside the layout editor.
    /// </summary>
    public override bool CanOpenProjectDetails =>
        m_PredictiveStepType == PredictiveStepType.Project &&
        m_ProjectViewModel != null &&
        m_ProjectViewModel.MapPanelType != MapPanelType.Layout;

    /// <summary>
    /// Busy only while a heatmap is being built; false when no project is open.
    /// </summary>
    public override bool IsBusy => m_ProjectViewModel?.IsProgressBuildHeatmap ?? false;

    /// <summary>
    /// Applies base zooming first, then one zoom step to the current snapshot's navigator. With no
    /// project view model the switch input is null and only the discard arm matches, so nothing
    /// further happens; a missing zone or snapshot also leaves r null.
    /// </summary>
    public override void ZoomIn()
    {
        base.ZoomIn();
        var r = m_ProjectViewModel?.MapPanelType switch
        {
            MapPanelType.Heatmap or
                MapPanelType.Snapshot or
                MapPanelType.AlignLevels =>
                    m_ProjectViewModel.ZoneCurrent?.SnapshotCurrent?.ZoomSelectorViewModel.Navigator,
            MapPanelType.Layout =>
                m_ProjectViewModel.ZoneCurrent?.SnapshotCurrent?.ZoomSelectorViewModel.Navigator,
            _ => null
        };

        r?.ZoomIn(1);
    }

    /// <summary>
    /// Works like ZoomIn, but zooms out by one step on the same navigator.
    /// </summary>
    public override void ZoomOut()
    {
        base.ZoomOut();
        var r = m_ProjectViewModel?.MapPanelType switch
        {
            MapPanelType.Heatmap or
                MapPanelType.Snapshot or
                MapPanelType.AlignLevels =>
                    m_ProjectViewModel.ZoneCurrent?.SnapshotCurrent?.ZoomSelectorViewModel.Navigator,
            MapPanelType.Layout =>
                m_ProjectViewModel.ZoneCurrent?.SnapshotCurrent?.ZoomSelectorViewModel.Navigator,
            _ => null
        };

        r?.ZoomOut(1);
    }

    /// <summary>
    /// Works like ZoomIn, but fits the map to the view; with no navigator only the base fit runs.
    /// </summary>
    public override void Fit()
    {
        base.Fit();
        var r = m_ProjectViewModel?.MapPanelType switch
        {
            MapPanelType.Heatmap or
                MapPanelType.Snapshot or
                MapPanelType.AlignLevels =>
                    m_ProjectViewModel.ZoneCurrent?.SnapshotCurrent?.ZoomSelectorViewModel.Navigator,
            MapPanelType.Layout =>
                m_ProjectViewModel.ZoneCurrent?.SnapshotCurrent?.ZoomSelectorViewModel.Navigator,
            _ => null
        };

        r?.Fit();
    }

    /// <summary>
    /// Assigning the current value does nothing. A real change raises the notification before it
    /// updates activity switching and runs the step-specific cleanup.
    /// </summary>
    public PredictiveStepType PredictiveStepType
    {
        get { return m_PredictiveStepType; }
        set
        {
            if (m_PredictiveStepType != value)
            {
                m_PredictiveStepType = value;
                RaisePropertyChangedEvent(nameof(PredictiveStepType));

                // Switching to another activity is allowed only from the project list.
                CanChangeActivity = m_PredictiveStepType == PredictiveStepType.ProjectList;

                // The Calibrating step needs no work here, because AddNewZone creates the
                // calibration view model before it switches to this step.
                switch (m_PredictiveStepType)
                {
                    case PredictiveStepType.ProjectList:
                        // Leaving the project stops any heatmap build before the calibration and
                        // project view models are disposed.
                        m_ProjectViewModel?.CancelBuildHeatmap();
                        // Clearing both view models goes through their setters, which unsubscribe,
                        // dispose them and remove the project from the project management list.
                        CalibratingViewModel = null;
                        ProjectViewModel = null;
                        // The caption is rebuilt after the project record has been removed, so it
                        // reflects whatever ProjectCurrent remains.
                        UpdateCaptionPostfix();
                        break;
                    case PredictiveStepType.Project:
                        UpdateCaptionPostfix();
                        break;
                }
            }
        }
    }

    public PredictiveStartPageViewModel StartPage => m_StartPage;

    public CalibratingViewModel CalibratingViewModel
    {
        get { return m_CalibratingViewModel; }
        set
        {
            if (m_CalibratingViewModel != value)
            {
                // Unsubscribes before disposing so a disposed calibration can no longer raise
                // Continue.
                if (m_CalibratingViewModel != null)
                {
                    m_CalibratingViewModel.Continue -= CalibratingViewModel_Continue;
                    m_CalibratingViewModel.Dispose();
                }

                // A null value is allowed and simply leaves no calibration active.
                m_CalibratingViewModel = value;

                if (m_CalibratingViewModel != null)
                {
                    // Continue is raised when calibration ends; the handler moves the project into
                    // the layout editor.
                    m_CalibratingViewModel.Continue += CalibratingViewModel_Continue;
                }

                RaisePropertyChangedEvent(nameof(CalibratingViewModel));
            }
        }
    }

    public ProjectViewModel ProjectViewModel
    {
        get { return m_ProjectViewModel; }
        set
        {
            if (m_ProjectViewModel != value)
            {
                if (m_ProjectViewModel != null)
                {
                    // Keeps the prototype so it can be disposed after the view model that still
                    // refers to it.
                    var data = m_ProjectViewModel.Prototype;

                    // All three subscriptions are removed before disposal, so the old project
                    // cannot call back into this view model afterwards.
                    m_ProjectViewModel.Prototype.PropertyChanged -= ProjectData_PropertyChanged;
                    m_ProjectViewModel.Previous -= ProjectViewModel_Previous;
                    m_ProjectViewModel.AddNewZone -= ProjectViewModel_AddNewZone;
                    m_ProjectViewModel.Dispose();
                    data.Dispose();
                }

                m_ProjectViewModel = value;

                // Removes the record of the project being replaced so the project list never holds
                // more than the one open project; this runs before the new prototype is added.
                if (m_ProjectManagement.ProjectCurrent != null)
                    m_ProjectManagement.Projects.Remove(m_ProjectManagement.ProjectCurrent);
                // Null is never added, so clearing the project leaves the list without a current
                // project and autosave is turned off below.
                if (m_ProjectViewModel?.Prototype != null)
                    m_ProjectManagement.Projects.Add(m_ProjectViewModel?.Prototype);

                if (m_ProjectViewModel != null)
                {
                    // PropertyChanged keeps the caption and the sample notice current, Previous
                    // returns to calibration, and AddNewZone opens the zone creation dialog.
                    m_ProjectViewModel.Prototype.PropertyChanged += ProjectData_PropertyChanged;
                    m_ProjectViewModel.Previous += ProjectViewModel_Previous;
                    m_ProjectViewModel.AddNewZone += ProjectViewModel_AddNewZone;
                }

                // Runs after the project list is updated, so the autosave path and interval follow
                // the new current project, or are cleared when none is open.
                AdjustAutoSaveProject();
                RaisePropertyChangedEvent(nameof(ProjectViewModel));
            }
        }
    }

    public ICommand CreateProjectCommand => Cmd.Create(() => CreateProject());

    /// <summary>
    /// Cancels zone creation or layout editing after a confirmation prompt. Both branches save the
    /// dirty flag first and write it back afterwards, so an abandoned zone does not leave the
    /// project marked as changed.
    /// </summary>
    public ICommand CancelCommand => Cmd.Create<object>(element =>
    {
        switch (m_PredictiveStepType)
        {
            case PredictiveStepType.Calibrating:
                if (App.Navigator.Alert(DgBox.GetUnsavedZoneInfoViewModel()) == DgBoxButtonResult.Ok)
                {
                    // Read before a zone is removed, because removal marks the project changed;
                    // the value is written back afterwards so cancelling leaves the dirty flag as
                    // it was.
                    var hasChanges = m_ProjectViewModel.ZoneCurrent.OldHasChanges;

                    // The calibrated zone may already have left the project. In that case only the
                    // dirty flag and the step are restored.
                    if (m_ProjectViewModel.Prototype.Zones.Contains(m_CalibratingViewModel.Data))
                    {
                        var zoneViewModel = m_ProjectViewModel.Zones.FirstOrDefault(z => z.Prototype == m_CalibratingViewModel.Data);
                        // Switches away from the zone being removed before it leaves the
                        // collection, so the current zone never refers to a disposed item.
                        m_ProjectViewModel.ZoneCurrent = m_ProjectViewModel.Zones.First();
                        m_ProjectViewModel.Prototype.Zones.Remove(m_CalibratingViewModel.Data);
                        // The zone view model is disposed before the zone data it wraps.
                        zoneViewModel.Dispose();
                        m_CalibratingViewModel.Data.Dispose();
                        // The setter unsubscribes from Continue and disposes the calibration view
                        // model.
                        CalibratingViewModel = null;
                        // Chooses Heatmap when heatmap building is enabled for the project,
                        // otherwise Snapshot.
                        UpdateMapPanelType();
                    }

                    m_ProjectViewModel.Prototype.HasChanges = hasChanges;
                    // Switching from Calibrating to Project refreshes the caption and makes
                    // activity switching unavailable again.
                    PredictiveStepType = PredictiveStepType.Project;
                }
                break;
            case PredictiveStepType.Project:
                // In the Project step, cancel acts only in the layout editor, only with a current
                // zone, and only when the prompt is confirmed.
                if (m_ProjectViewModel.MapPanelType == MapPanelType.Layout &&
                    m_ProjectViewModel.ZoneCurrent != null &&
                    App.Navigator.Alert(DgBox.GetUnsavedZoneInfoViewModel()) == DgBoxButtonResult.Ok)
                {
                    var hasChanges = m_ProjectViewModel.ZoneCurrent.OldHasChanges;

                    // Zones created in this session, which AddNewZone flags, are removed
                    // completely, in the same order as in the calibration cancel above.
                    if (m_ProjectViewModel.ZoneCurrent.IsCreatedZone)
                    {
                        if (m_ProjectViewModel.Prototype.Zones.Contains(m_ProjectViewModel.ZoneCurrent.Prototype))
                        {
                            var zoneViewModel = m_ProjectViewModel.ZoneCurrent;
                            var zone = zoneViewModel.Prototype;
                            m_ProjectViewModel.ZoneCurrent = m_ProjectViewModel.Zones.First();
                            m_ProjectViewModel.Prototype.Zones.Remove(zone);
                            zoneViewModel.Dispose();
                            zone.Dispose();
                            // Disposes any calibration view model that is left from creating this
                            // zone; when none is set the setter does nothing.
                            CalibratingViewModel = null;
                            UpdateMapPanelType();
                        }

                        m_ProjectViewModel.Prototype.HasChanges = hasChanges;
                    }
                    else
                    {
                        // For an existing zone, drawn walls are rolled back and its undo history
                        // is cleared rather than removing the zone.
                        if (m_ProjectViewModel.ZoneCurrent.WallsCurrent.HasChanges)
                            m_ProjectViewModel.ZoneCurrent.RestoreWalls();

                        m_ProjectViewModel.ZoneCurrent.Prototype.History.Reset();
                        m_ProjectViewModel.Prototype.HasChanges = hasChanges;
                        // Returns to the panel that was shown before the layout editor was opened.
                        m_ProjectViewModel.TryChangeMapPanelType(m_ProjectViewModel.OldMapPanelType, false);
                    }
                }
                break;
        }

        // Restarts a heatmap build that was cancelled when a new level was added, then clears the
        // flag so it runs only once.
        if (m_ProjectViewModel.MapPanelType == MapPanelType.Heatmap && m_HeatmapCalcWasRunningBeforeLevelCreation)
            m_ProjectViewModel.BuildHeatmap();

        m_HeatmapCalcWasRunningBeforeLevelCreation = false;
    }, element => m_PredictiveStepType switch
    {
        PredictiveStepType.Calibrating => true,
        PredictiveStepType.Project => m_ProjectViewModel.MapPanelType == MapPanelType.Layout,
        _ => false
    });

    /// <summary>
    /// The body repeats the can-execute condition, so an Execute call made without checking
    /// CanExecute still closes only from the heatmap, snapshot or align-levels panels.
    /// </summary>
    public ICommand CloseProjectsCommand => Cmd.Create(() =>
    {
        // The `is` pattern binds tighter than `&&`, so this reads as step Project and map panel
        // type in the listed set.
        if (m_PredictiveStepType == PredictiveStepType.Project &&
            m_ProjectViewModel.MapPanelType is MapPanelType.Heatmap or
                MapPanelType.Snapshot or
                MapPanelType.AlignLevels)
        {
            CloseProject();
        }
    }, () => m_PredictiveStepType == PredictiveStepType.Project &&
             m_ProjectViewModel.MapPanelType is MapPanelType.Heatmap or
                 MapPanelType.Snapshot or
                 MapPanelType.AlignLevels);

    /// <summary>
    /// Only .netspp files are offered; closing the dialog without a choice leaves the current state
    /// untouched.
    /// </summary>
    public ICommand OpenProjectCommand => Cmd.Create(() =>
    {
        if (App.Navigator.OpeningFileDialog(new DgFilter(Doc.FileFilter_PlanningProject, "*.netspp"), out var filepath))
            ImportProject(filepath);
    });

    /// <summary>
    /// Starts on the project list with no project open. The start page receives CreateProject as
    /// its create callback.
    /// </summary>
    public PredictiveViewModel(MainViewModel parent)
        : base(parent)
    {
        m_ProjectManagement = App.PlanningProjectManagement;
        m_PredictiveStepType = PredictiveStepType.ProjectList;
        m_StartPage = new PredictiveStartPageViewModel(this, CreateProject);
        m_ProjectViewModel = null;
        m_HeatmapCalcWasRunningBeforeLevelCreation = false;

        // The method is not awaited. Its part up to the first await, which reads the local
        // manifest, runs inside the constructor, and the download continues in the background.
        UpdateFilesJsonAsync();
    }

    /// <summary>
    /// Get the supported extensions.
    /// </summary>
    /// <returns>Name of extensions.</returns>
    public override IEnumerable<string> GetSupportedExtensions()
    {
        yield return ".netspp";
    }

    public override void OpenProjectDetails()
    {
        App.Navigator.Dialog<DetailsWindow>(new DetailsViewModel(AppearanceType.Planning, App.PlanningProjectManagement.ProjectCurrent));
    }

    #region Projects

    /// <summary>
    /// Creates a new empty project after the name dialog, gives it material and router model data,
    /// and opens it in the Snapshot panel.
    /// </summary>
    public override void CreateProject()
    {
        // Returns without doing anything when the feature check refuses project creation.
        if (!App.Features.ProjectCreation(true, AppearanceType.Planning))
            return;

        // The dialog is given every name held in the start page's name scope.
        var vm = new NewProjectViewModel(NewProjectDialogSubjectType.Project,
            StartPage.ProjectNameScope.GetAllStrings());
        App.Analytics.ProjectCreationBegin();

        if (App.Navigator.Dialog<NewProjectWindow>(vm))
        {
            // Switching to the project list first cancels any heatmap build and disposes the open
            // project before the new one is built.
            PredictiveStepType = PredictiveStepType.ProjectList;

            var data = new global::LorlaTo.Core.Data.Planning.Project(
                App.PlanningProjectManagement,
                new Card(AppearanceType.Planning),
                vm.Name)
            {
                Description = vm.Description,
                FilePath = Projects.GenerateFilePathForProject(AppearanceType.Planning)
            };

            // A fresh version means no declined update is recorded; the prompt flag and the
            // default bytes that come back are not used for a new project.
            Version wallMaterialInfoSkipped = new();
            LoadingWallMaterials(data, ref wallMaterialInfoSkipped, out byte[] wallMaterialJSON);
            LoadingRouterModels(data);

            // The new project is marked completed and changed, so its caption shows unsaved state
            // until the first save.
            data.MarkAsCompleted();
            data.MarkAsChanged(DateTime.UtcNow);

            // The card is added before the view model is set, so the start page already lists the
            // project.
            m_StartPage.AddOrUpdateCard(data);

            // The setter registers the prototype with project management and points autosave at
            // the generated file path.
            ProjectViewModel = new ProjectViewModel(data);
            ProjectViewModel.TryChangeMapPanelType(MapPanelType.Snapshot, false);
            PredictiveStepType = PredictiveStepType.Project;
        }
        else
        {
            // When the dialog is cancelled, commands are asked to re-evaluate and focus goes back
            // to the main window.
            CommandManager.InvalidateRequerySuggested();
            Application.Current.MainWindow?.Focus();
        }
    }

    /// <summary>
    /// Imports a project file, saves it at once, applies any material update the user accepts, and
    /// opens it. Failures are reported after the wait dialog closes.
    /// </summary>
    public override void ImportProject(string filepath)
    {
        // Null is rejected; an empty string is passed on to the import.
        if (filepath == null)
            throw new ParameterException(nameof(filepath), filepath);

        if (!App.Features.ProjectView(true, AppearanceType.Planning, false))
            return;

        // The open project is closed and disposed before the import starts, even if the import
        // later fails or is cancelled.
        PredictiveStepType = PredictiveStepType.ProjectList;

        // The same source is passed to the wait dialog, which can cancel it, and its token is
        // passed on to the import and the save.
        var cancellationTokenSource = new CancellationTokenSource();
        var wr = App.Navigator.Wait(Doc.Caption_WaitDefault,
            string.Format(Doc.Text_OpeningProjectFormat, Path.GetFileName(filepath)), string.Empty,
            true, cancellationTokenSource, new Func<string, CancellationToken, ProjectViewModel>((d, token) =>
            {
                Version wallMaterialInfoSkipped = new();

                // Runs on the wait dialog's worker thread; any UI work is dispatched back with
                // Invoke below.
                var project = (global::LorlaTo.Core.Data.Planning.Project)App.PlanningProjectManagement.ImportProject(
                    d, m_StartPage.GetCardForBackupProject(d), token);

                var isAskForUpdateWallMaterial = LoadingWallMaterials(project, ref wallMaterialInfoSkipped, out byte[] defaultWallMaterialsJSON);
                LoadingRouterModels(project);

                // Both times are stored in UTC.
                project.LastOpeningTime = DateTime.UtcNow;

                if (string.IsNullOrEmpty(project.FilePath))
                    project.FilePath = Projects.GenerateFilePathForProject(AppearanceType.Planning);

                // Saves right after import so the project file is written in the current format
                // and at a generated path if it had none.
                Projects.Save(project, project.FilePath, token);

                // The project is marked clean because the save above wrote everything that was
                // loaded.
                project.HasChanges = false;

                var newModel = new ProjectViewModel(project);

                // The update-materials prompt and view state changes need the UI thread; Invoke
                // blocks the worker until they finish.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (isAskForUpdateWallMaterial)
                        UpdatedWallMaterials(newModel, defaultWallMaterialsJSON, ref wallMaterialInfoSkipped);

                    newModel.Prototype.WallMaterialInfoSkipped = wallMaterialInfoSkipped;

                    App.Analytics.ProjectImport();
                    // Sets the view model, switches to the Project step and picks the map panel;
                    // this must happen before the card lookup below, which reads
                    // m_ProjectViewModel.
                    LoadProjectForEdit(newModel);
                    m_StartPage.AddOrUpdateCard(ProjectViewModel.Prototype);
                    // Single requires exactly one explorer element whose prototype is the
                    // project's card, and it throws if there is none or more than one.
                    m_StartPage.SelectOnlyOneElement(m_StartPage.ExplorerElements
                        .GetAll().Single(o =>
                            o.Prototype == m_ProjectViewModel.Prototype.Card));
                }));
                return newModel;
            }), filepath, cancellationTokenSource.Token);

        // A cancelled import sets no failure flag, so it shows no alert. An unsupported version
        // offers an update check, and any other failure shows a general error.
        if (wr.IsOperationFailed)
        {
            if (wr.OperationFailureDetails is ProjectImportingException pe &&
                pe.ErrorType == ProjectImportingErrorType.ProjectVersionUnsupported)
            {
                if (App.Navigator.Alert(DgBox.GetOpenProjectWrongVersionErrorViewModel()) == DgBoxButtonResult.Ok)
                    Parent.Updater.CheckForUpdatesCommand?.Execute(null);
            }
            else
            {
                App.Navigator.Alert(DgBox.GetOpenProjectErrorViewModel());
            }
        }
    }

    /// <summary>
    /// Reopens the autosave file. Unlike ImportProject it uses a new card and adds no card to the
    /// start page. It also never prompts for a material update, because the prompt flag returned by
    /// LoadingWallMaterials is ignored here.
    /// </summary>
    public void OpenProject_AutoSave(string filepath)
    {
        if (!App.Features.ProjectView(true, AppearanceType.Planning, false))
            return;

        var cancellationTokenSource = new CancellationTokenSource();
        var wr = App.Navigator.Wait(Doc.Caption_WaitDefault,
            string.Format(Doc.Text_OpeningProjectFormat, Path.GetFileName(filepath)), string.Empty,
            true, cancellationTokenSource, new Func<string, CancellationToken, ProjectViewModel>((d, token) =>
            {
                Version wallMaterialInfoSkipped = new();

                var project = (global::LorlaTo.Core.Data.Planning.Project)App.PlanningProjectManagement.ImportProject(
                    d, new Card(AppearanceType.Planning), token);

                LoadingWallMaterials(project, ref wallMaterialInfoSkipped, out byte[] defaultWallMaterialsJSON);
                LoadingRouterModels(project);

                // The project gets the autosave path so that later saves overwrite the autosave
                // file, and it is marked changed so the user is asked to save it.
                project.FilePath = AppSettings.Default.AutoSaveCurrentProjectFilePathPredictive;
                project.LastOpeningTime = DateTime.UtcNow;
                project.MarkAsChanged(DateTime.UtcNow);

                var newModel = new ProjectViewModel(project);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Setting the view model adds the project to project management and keeps the
                    // autosave path pointing at the same autosave file.
                    ProjectViewModel = newModel;
                    PredictiveStepType = PredictiveStepType.Project;
                    UpdateMapPanelType();
                }));
                return newModel;
            }), filepath, cancellationTokenSource.Token);

        if (wr.IsOperationFailed)
        {
            if (wr.OperationFailureDetails is ProjectImportingException pe &&
                pe.ErrorType == ProjectImportingErrorType.ProjectVersionUnsupported)
            {
                if (App.Navigator.Alert(DgBox.GetOpenProjectWrongVersionErrorViewModel()) == DgBoxButtonResult.Ok)
                    Parent.Updater.CheckForUpdatesCommand?.Execute(null);
            }
            else
            {
                App.Navigator.Alert(DgBox.GetOpenProjectErrorViewModel());
            }
        }
    }

    /// <summary>
    /// Requires a project view model, which is used without a null check. The save stops if cutting
    /// is refused or the save fails. After a successful save the card is refreshed and selected,
    /// and the walls become the saved state.
    /// </summary>
    public override void SaveProject()
    {
        // InterruptIfEnabled returning false cancels the save; a null cutting view model counts as
        // nothing to interrupt.
        if (m_ProjectViewModel.ZoneCurrent?.CuttingViewModel.InterruptIfEnabled() != false &&
            m_ProjectViewModel.BuildingOverlapCuttingViewModel?.InterruptIfEnabled() != false &&
            TrySaveProject(m_ProjectViewModel.Prototype, false))
        {
            m_StartPage.AddOrUpdateCard(m_ProjectViewModel.Prototype);

            m_StartPage.SelectOnlyOneElement(m_StartPage.ExplorerElements.GetAll().Single(o =>
                o.Prototype == m_ProjectViewModel.Prototype.Card));

            if (m_ProjectViewModel.ZoneCurrent != null)
            {
                if (m_ProjectViewModel.ZoneCurrent.WallsCurrent.HasChanges)
                {
                    // Changed walls invalidate the computed heatmap, so the stored values are
                    // cleared before the walls are taken as the new baseline.
                    m_ProjectViewModel.ZoneCurrent.Prototype.ClearAllHeatmapValues();
                    m_ProjectViewModel.ZoneCurrent.RefreshVisualizationParameters();
                }

                // Runs whether or not the walls changed, and clears the walls' changed flag only
                // after the save succeeded.
                m_ProjectViewModel.ZoneCurrent.SaveInitialWalls();
                m_ProjectViewModel.ZoneCurrent.WallsCurrent.HasChanges = false;
            }

            // Cleared last, after the zone work, so the project counts as clean only when every
            // step above has run.
            m_ProjectViewModel.Prototype.HasChanges = false;
        }
    }

    /// <summary>
    /// Passing true always shows the file dialog. In TrySaveProject that branch skips clearing
    /// HasChanges and deleting the backup, so exporting a copy leaves the project's unsaved state
    /// as it was.
    /// </summary>
    public override void ExportProject()
    {
        TrySaveProject(m_ProjectViewModel.Prototype, true);
    }

    public override void ExportMap()
    {
        // Each link is null-conditional, so nothing runs when there is no project, zone or walls
        // object.
        m_ProjectViewModel?.ZoneCurrent?.WallsCurrent?.ExportMapCommand.Execute(null);
    }

    public override void ExportReport()
    {
        m_ProjectViewModel?.ExportCmd.Execute(null);
    }

    /// <summary>
    /// Returns false to keep the project open. That happens when leaving align-levels is refused,
    /// cutting cannot be interrupted, the user cancels the prompt, or the save fails. Otherwise it
    /// updates or removes the project's card and clears the open project.
    /// </summary>
    public override bool CloseProject()
    {
        var result = true;
        var loadPage = true;

        if (m_ProjectViewModel != null)
        {
            if (PredictiveStepType == PredictiveStepType.Project &&
                m_ProjectViewModel.MapPanelType == MapPanelType.AlignLevels)
            {
                // The project stays open when leaving align-levels mode is refused.
                if (!m_ProjectViewModel.TryExitAlignLevelsMode(MapPanelType.Heatmap, false))
                    result = false;
            }

            if (result && !m_ProjectViewModel.Prototype.IsSample)
            {
                // The cutting check is skipped for projects without zones, which then move
                // straight on to the unsaved-changes check.
                if (0 < m_ProjectViewModel.Prototype.Zones.Count)
                    result = m_ProjectViewModel.ZoneCurrent?.CuttingViewModel.InterruptIfEnabled() != false &&
                             m_ProjectViewModel.BuildingOverlapCuttingViewModel?.InterruptIfEnabled() != false;

                // Outside the Project step, unsaved state is tracked on the current zone rather
                // than on the project.
                if (result && (PredictiveStepType != PredictiveStepType.Project
                        ? m_ProjectViewModel.ZoneCurrent?.OldHasChanges == true
                        : m_ProjectViewModel.Prototype.HasChanges))
                {
                    //User has unsaved changes and want to close project without saving them 
                    switch (App.Navigator.Alert(DgBox.GetSaveProjectPromptViewModel()))
                    {
                        // Saving from this prompt uses the project's own path. A failed or
                        // cancelled save keeps the project open.
                        case DgBoxButtonResult.Ok:
                            if (TrySaveProject(m_ProjectViewModel.Prototype))
                            {
                                m_StartPage.AddOrUpdateCard(m_ProjectViewModel.Prototype);
                                m_StartPage.SelectOnlyOneElement(m_StartPage.ExplorerElements
                                    .GetAll().Single(o => o.Prototype == m_ProjectViewModel.Prototype.Card));
                            }
                            else
                                result = false;

                            break;
                        case DgBoxButtonResult.Alternative:
                            // Discards the changes; the card is not updated, so the start page
                            // keeps the last saved state.
                            loadPage = false;
                            break;
                        // Cancel keeps the project open with its changes.
                        case DgBoxButtonResult.Cancel:
                            result = false;
                            break;
                    }
                }
            }
        }

        if (result)
        {
            var project = m_ProjectViewModel?.Prototype;

            // Closing a sample resets the notice flag, so editing a sample later shows the
            // read-only notice again.
            if (project != null && project.IsSample)
                AppSettings.Default.IsSampleProjectNotificationUsed = false;
            else if (m_ProjectViewModel != null && loadPage)
                m_StartPage.AddOrUpdateCard(m_ProjectViewModel.Prototype);

            // The card is removed when the project's file no longer exists, for example a new
            // project closed without saving.
            if (project != null &&
                !project.IsSample &&
                !File.Exists(project.FilePath) &&
                m_ProjectManagement.CardManagement.Cards.Contains(project.Card))
            {
                m_ProjectManagement.CardManagement.Cards.Remove(project.Card);
            }

            // Clears the project view model, which disposes it, returns to the project list and
            // refreshes the explorer elements.
            LoadProjectForEdit(null);
        }
        return result;
    }

    #endregion

    #region Static project functions

    /// <summary>
    /// Writes only the details metadata into the existing .netspp file and updates its backup. It
    /// returns true only when that finishes without failure or cancellation; on a cancel HasChanges
    /// stays set.
    /// </summary>
    public static bool TrySaveProjectDetailsMetadata(ProjectBase project)
    {
        bool result = false;
        // The changing time is restored on failure or cancel so a failed save does not look like a
        // newer revision.
        var previousChangingTime = project.ChangingTime;
        project.ChangingTime = DateTime.UtcNow;

        var formatter = App.PlanningProjectManagement.Formatters.OfType<PlanningUniversalProjectFormatter>().FirstOrDefault();

        try
        {
            // Any missing requirement is thrown into the catch below, which logs it and shows the
            // same save error as a failed write.
            if (formatter == null ||
                string.IsNullOrEmpty(project.FilePath) ||
                Path.GetExtension(project.FilePath) != ".netspp")
            {
                throw new RuntimeException("Details metadata update is not available for this project.");
            }

            var cancellationTokenSource = new CancellationTokenSource();
            var wr = App.Navigator.Wait(Doc.Caption_WaitDefault,
                string.Format(Doc.Text_SavingProjectFormat, project.Name), string.Empty,
                true, cancellationTokenSource, new Action<string, ProjectBase, CancellationToken>((filepath, instance, token) =>
                {
                    // Runs on the wait dialog's worker; the backup is updated only after the
                    // metadata write returns.
                    formatter.UpdateProjectDetailsMetadata(filepath, instance, token);
                    Projects.UpdateBackup(instance, filepath);
                }), project.FilePath, project, cancellationTokenSource.Token);

            // A cancelled update shows no alert and leaves result false, so the changing time is
            // restored below.
            if (!wr.IsOperationFailed && !wr.IsOperationCancelled)
            {
                project.HasChanges = false;
                result = true;
            }
            else if (wr.IsOperationFailed)
            {
                App.Navigator.Alert(DgBox.GetSaveProjectErrorViewModel());
            }
        }
        catch (Exception ex)
        {
            App.Debug.Log(ImportanceType.Error, ex);
            App.Navigator.Alert(DgBox.GetSaveProjectErrorViewModel());
            result = false;
        }

        if (!result)
            project.ChangingTime = previousChangingTime;

        return result;
    }

    /// <summary>
    /// Saves a full project file. It returns true when the file was written or when the dialog
    /// branch was skipped and nothing needed writing; it returns false on a dialog cancel, a
    /// cancelled wait, a failure or an exception.
    /// </summary>
    public static bool TrySaveProject(ProjectBase project, bool prompt = false)
    {
        // Projects with deferred scan data are saved by updating only the details metadata in the
        // existing file.
        if (project.HasDeferredScanData)
            return TrySaveProjectDetailsMetadata(project);

        const string EXTENSION = ".netspp";
        var result = true;

        var previousChangingTime = project.ChangingTime;
        project.ChangingTime = DateTime.UtcNow;

        try
        {
            var filepath = project.FilePath;

            // The dialog appears when a copy is requested, when there is no path yet, or when the
            // path has another extension. For example, "plan.bak" opens the dialog, while
            // "plan.netspp" with prompt false saves directly.
            if (prompt || filepath == null || Path.GetExtension(filepath) != EXTENSION)
            {
                if (App.Navigator.SavingFileDialog(project.Name.GetSafeFileName(),
                        new DgFilter(Doc.FileFilter_PlanningProject, "*.netspp"), out var fd))
                {
                    // The extension is forced so the later extension check does not skip the save.
                    if (Path.GetExtension(fd) != EXTENSION)
                        fd += EXTENSION;
                    filepath = fd;
                }
                else
                {
                    result = false;
                }
            }

            if (result && filepath != null && Path.GetExtension(filepath) == EXTENSION)
            {
                var cancellationTokenSource = new CancellationTokenSource();

                var wr = App.Navigator.Wait(Doc.Caption_WaitDefault,
                    string.Format(Doc.Text_SavingProjectFormat, project.Name), string.Empty,
                    true, cancellationTokenSource,
                    new Action<global::LorlaTo.Core.Data.Planning.Project, string, CancellationToken>(Projects.Save),
                    project, filepath, cancellationTokenSource.Token);

                // Cancelling in the wait dialog counts as not saved, and the changed state and
                // backup are kept.
                if (wr.IsOperationFailed)
                {
                    App.Navigator.Alert(DgBox.GetSaveProjectErrorViewModel());
                    result = false;
                }
                else if (cancellationTokenSource.IsCancellationRequested)
                {
                    result = false;
                }
                else if (!prompt)
                {
                    project.HasChanges = false;

                    App.PlanningProjectManagement.DeleteBackup();
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions from the file dialog or the wait call end here. They are logged and
            // reported, and the changing time is restored below.
            App.Debug.Log(ImportanceType.Error, ex);
            App.Navigator.Alert(DgBox.GetSaveProjectErrorViewModel());
            result = false;
        }

        if (!result)
            project.ChangingTime = previousChangingTime;

        return result;
    }

    /// <summary>
    /// Imports a project only to show its details; it never becomes the open project. Returns true
    /// when a model was produced, and false on failure or cancel.
    /// </summary>
    public bool TryOpenProjectForDetails(ExplorerElementViewModel element, out ProjectBase model)
    {
        if (element == null)
            throw new ParameterException(nameof(element), element);

        model = null;
        // Starts from the version of a material update the card last declined, or 0.0 when none is
        // recorded.
        var wallMaterialInfoSkipped = element.Prototype.SkipMaterialsVersion ?? new Version();

        var cancellationTokenSource = new CancellationTokenSource();

        (ProjectBase, Version, bool, byte[]) Import(string filepath, Card card, CancellationToken token, Version wallMaterialInfoSkipped)
        {
            // Cards that already hold named zone previews need only a preview import, and router
            // models are then skipped.
            var isCardContainsNamedZonePreviews = card is { HasNamedZonePreviews: true };

            // Details-only imports are used when the card already has named zone previews.
            var purpose = isCardContainsNamedZonePreviews
                ? ProjectImportPurposeType.Details
                : ProjectImportPurposeType.Full;

            byte[] wallMaterialJSON = null;
            var isAskForUpdateWallMaterial = false;

            // Sample projects are first extracted to a file copy, and that copy is imported
            // instead of the element's path.
            var isExtracted =
                AppSampleProjects.TryExtractSampleProject(AppSampleProjects.SectionType.Predictive, filepath,
                    out var sampleProject, App.Debug);
            if (isExtracted)
                filepath = sampleProject.FilePath;

            var project = (global::LorlaTo.Core.Data.Planning.Project)App.PlanningProjectManagement.ImportProject(
                filepath, card, token, purpose);

            // With migrate false, the project's stored bytes are left untouched and it is not
            // marked changed; the materials are only loaded into material management.
            isAskForUpdateWallMaterial = LoadingWallMaterials(project, ref wallMaterialInfoSkipped,
                out wallMaterialJSON, false);

            if (!isCardContainsNamedZonePreviews)
                LoadingRouterModels(project, false);

            // For samples this is the extracted copy's path, which is released two lines later.
            project.FilePath = filepath;
            project.HasChanges = false;

            sampleProject?.Dispose();

            return (project, wallMaterialInfoSkipped, isAskForUpdateWallMaterial, wallMaterialJSON);
        }

        // The wait dialog passes the path, the card, the token and the starting version to Import
        // as its arguments.
        var wr = App.Navigator.Wait(Doc.Caption_WaitDefault,
            string.Format(Doc.Text_OpeningProjectFormat, element.Name), string.Empty,
            true, cancellationTokenSource, (Func<string, Card, CancellationToken, Version, (ProjectBase, Version,
                    bool, byte[])>)Import, element.FilePath,
            element.Prototype, cancellationTokenSource.Token, wallMaterialInfoSkipped);

        if (!wr.IsOperationFailed)
        {
            if (!wr.IsOperationCancelled)
            {
                // The update flag and the material bytes are dropped, so opening for details never
                // prompts to update materials.
                var (result, skipMaterialsVersion, _, _) = ((ProjectBase, Version, bool, byte[]))wr.Result;
                model = result;
                wallMaterialInfoSkipped = skipMaterialsVersion;
            }
        }
        else
        {
            if (wr.OperationFailureDetails is ProjectImportingException pe &&
                pe.ErrorType == ProjectImportingErrorType.ProjectVersionUnsupported)
            {
                if (App.Navigator.Alert(DgBox.GetOpenProjectWrongVersionErrorViewModel()) == DgBoxButtonResult.Ok)
                    Parent.Updater.CheckForUpdatesCommand?.Execute(null);
            }
            else
            {
                App.Navigator.Alert(DgBox.GetOpenProjectErrorViewModel());
            }
        }

        return model != null;
    }

    /// <summary>
    /// Imports an element's project and hands the finished view model to onLoaded on the UI thread
    /// before the wait dialog returns. The model is null on cancel, on failure, or when the feature
    /// check refuses.
    /// </summary>
    public bool TryOpenProject(ExplorerElementViewModel element, Action<ProjectViewModel> onLoaded, out ProjectViewModel model)
    {
        if (element == null)
            throw new ParameterException(nameof(element), element);

        model = null;

        // The feature check takes the element's sample flag, so it can allow samples differently
        // from user projects.
        if (App.Features.ProjectView(true, AppearanceType.Planning, element.IsSample))
        {
            var wallMaterialInfoSkipped = element.Prototype.SkipMaterialsVersion ?? new Version();

            var cancellationTokenSource = new CancellationTokenSource();
            var wr = App.Navigator.Wait(Doc.Caption_WaitDefault,
                string.Format(Doc.Text_OpeningProjectFormat, element.Name), string.Empty,
                true, cancellationTokenSource, new Func<string, Card, CancellationToken, Version, ProjectViewModel>(
                    (filepath, card, token, wallMaterialInfoSkipped) =>
                    {
                        byte[] defaultWallMaterialsJSON;
                        bool isAskForUpdateWallMaterial;

                        var isExtracted =
                            AppSampleProjects.TryExtractSampleProject(AppSampleProjects.SectionType.Predictive, filepath,
                                out var sampleProject, App.Debug);
                        if (isExtracted)
                            filepath = sampleProject.FilePath;

                        var project = (global::LorlaTo.Core.Data.Planning.Project)App.PlanningProjectManagement.ImportProject(
                            filepath, card, token);

                        // With migrate true, missing or outdated materials are written into the
                        // project; a needed prompt is only reported and is shown below on the UI
                        // thread.
                        isAskForUpdateWallMaterial = LoadingWallMaterials(project, ref wallMaterialInfoSkipped,
                            out defaultWallMaterialsJSON);
                        LoadingRouterModels(project);

                        project.FilePath = filepath;
                        project.LastOpeningTime = DateTime.UtcNow;
                        project.HasChanges = false;

                        var newModel = new ProjectViewModel(project);

                        // Invoke blocks the worker, so the prompt and onLoaded finish before the
                        // model is returned.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            if (isAskForUpdateWallMaterial)
                                UpdatedWallMaterials(newModel, defaultWallMaterialsJSON, ref wallMaterialInfoSkipped);

                            newModel.Prototype.WallMaterialInfoSkipped = wallMaterialInfoSkipped;
                            newModel.Prototype.IsOpenWarningAddingBand = element.Prototype.IsAddingBandWarnningOpened;
                            // The resulting version is written back to the card, so a declined
                            // update is not offered again the next time this project opens.
                            element.Prototype.SkipMaterialsVersion = wallMaterialInfoSkipped;

                            onLoaded?.Invoke(newModel);
                        }));

                        // Any temporary sample copy is released after the project has been loaded
                        // from it.
                        sampleProject?.Dispose();

                        return newModel;
                    }), element.FilePath, element.Prototype,
                cancellationTokenSource.Token, wallMaterialInfoSkipped);

            if (!wr.IsOperationFailed)
            {
                if (!wr.IsOperationCancelled)
                    model = (ProjectViewModel)wr.Result;
                else
                    model = null;
            }
            else
            {
                if (wr.OperationFailureDetails is ProjectImportingException pe &&
                    pe.ErrorType == ProjectImportingErrorType.ProjectVersionUnsupported)
                {
                    if (App.Navigator.Alert(DgBox.GetOpenProjectWrongVersionErrorViewModel()) == DgBoxButtonResult.Ok)
                        Parent.Updater.CheckForUpdatesCommand?.Execute(null);
                }
                else
                {
                    App.Navigator.Alert(DgBox.GetOpenProjectErrorViewModel());
                }
            }
        }
        return model != null;
    }

    /// <summary>
    /// Chooses the wall materials and loads them into material management. It returns true only
    /// when the project's materials are older than the defaults, no newer default was declined
    /// before, and the project is neither a sample nor allowed to update silently. For example,
    /// with built-in 2.0, a parameters file at 2.1, project 1.0 and skip 0.0, the defaults become
    /// 2.1 and a prompt is reported; if 2.1 was declined before, nothing is reported.
    /// </summary>
    public static bool LoadingWallMaterials(global::LorlaTo.Core.Data.Planning.Project project, ref Version wallMaterialInfoSkipped, out byte[] wallMaterialJSON, bool migrate = true)
    {
        bool isAskForUpdate = false;

        string fn = Path.Combine(App.GetSpecialDirectoryPath(SpecialDirectoryType.PlanningParameters), NAME_JSON_WALL_MATERIALS);

        // A null version becomes 0.0, so any readable default counts as not declined.
        wallMaterialInfoSkipped ??= new Version();

        byte[] updatedBytes;
        try
        {
            // A missing or unreadable parameters file leaves only the built-in defaults.
            updatedBytes = File.ReadAllBytes(fn);
        }
        catch
        {
            updatedBytes = null;
        }

        var defaultBytes = App.PlanningMaterialManagement.ReadDefaultMaterialsBytes();
        var defaultVersion = App.ParametersProvider.GetVersionFile(defaultBytes);

        if (updatedBytes != null)
        {
            var parametersVersion = App.ParametersProvider.GetVersionFile(updatedBytes);

            // The file in the parameters folder replaces the built-in defaults only when its
            // version is strictly higher; equal versions keep the built-in bytes.
            if (defaultVersion < parametersVersion)
            {
                defaultBytes = updatedBytes;
                defaultVersion = parametersVersion;
            }
        }

        var projectBytes = project.WallMaterialsJSON;
        // The out value is always the chosen default bytes, whether or not a prompt is needed, so
        // the caller can apply them after the prompt.
        wallMaterialJSON = defaultBytes;

        if (projectBytes == null)
        {
            // A project with no materials receives the defaults only when migrate is true;
            // otherwise the defaults are loaded below without changing the project.
            if (migrate)
            {
                project.WallMaterialsJSON = defaultBytes;

                project.MarkAsChanged(DateTime.UtcNow);
            }
        }
        else
        {
            // A version the user already declined is not offered again; a decline records the
            // default version, so only a strictly newer set prompts again.
            if (wallMaterialInfoSkipped < defaultVersion)
            {
                Version projectVersion;
                try
                {
                    projectVersion = App.ParametersProvider.GetVersionFile(projectBytes);
                }
                catch
                {
                    // An unreadable project version counts as the lowest version, so any default
                    // is then treated as newer.
                    projectVersion = new Version();
                }
                if (defaultVersion > projectVersion)
                {
                    // Sample projects always take the newer materials without a prompt; other
                    // projects take them silently only when the parameters allow it for this
                    // project version.
                    if (project.IsSample ||
                        App.ParametersProvider.GetWithoutConfirmationFromParameters(defaultBytes, projectVersion))
                    {
                        if (migrate)
                        {
                            project.WallMaterialsJSON = defaultBytes;
                            project.MarkAsChanged(DateTime.UtcNow);
                            // After a silent migration any recorded decline is reset to 0.0.
                            wallMaterialInfoSkipped = new Version();
                        }
                    }
                    else
                    {
                        // The prompt is shown later on the UI thread by the caller; this method
                        // only reports that one is needed.
                        isAskForUpdate = true;
                    }
                }
            }
        }

        try
        {
            // Materials from the project are imported if present, otherwise the defaults; with
            // migrate false the project bytes are left as they were.
            App.PlanningMaterialManagement.ImportMaterials(project.WallMaterialsJSON ?? defaultBytes);
        }
        catch (Exception e)
        {
            App.Debug.Log(ImportanceType.Error, e);

            if (migrate)
            {
                project.WallMaterialsJSON = defaultBytes;
                project.MarkAsChanged(DateTime.UtcNow);
                wallMaterialInfoSkipped = new Version();
            }
            // Falls back to the defaults so a material set is always loaded even when the project
            // bytes fail to import.
            App.PlanningMaterialManagement.ImportMaterials(defaultBytes);

        }

        // The presets file is optional: a missing file is logged, and a read or import failure is
        // logged without affecting the return value.
        fn = Path.Combine(App.GetSpecialDirectoryPath(SpecialDirectoryType.PlanningParameters), "WallMaterialPresets.json");
        try
        {
            if (File.Exists(fn))
            {
                var wallMaterialPresetsJSON = File.ReadAllBytes(fn);
                App.PlanningMaterialManagement.ImportMaterialPresets(wallMaterialPresetsJSON);
            }
            else
                App.Debug.Log(ImportanceType.Error, "File not found: " + fn);
        }
        catch (Exception e)
        {
            App.Debug.Log(ImportanceType.Error, e);
        }

        // Overlap materials are repaired whenever migrating, or when the loaded set holds any
        // material of the Overlap type.
        if (migrate || App.PlanningMaterialManagement.Materials.Any(m => m.Type.HasFlag(MaterialType.Overlap)))
            HealOverlapMaterials(project);

        return isAskForUpdate;
    }

    /// <summary>
    /// Walks every zone of the project and leaves overlap materials with any id other than -1
    /// unchanged.
    /// </summary>
    private static void HealOverlapMaterials(global::LorlaTo.Core.Data.Planning.Project project)
    {
        foreach (var zone in project.Zones)
        {
            // An id of -1 marks an overlap material that is not linked to the loaded set; it is
            // matched as an Overlap material and set without raising change notifications.
            if (zone.Overlap.Material.Id == -1)
            {
                var material = App.PlanningMaterialManagement.CheckMaterial(zone.Overlap.Material,
                    MaterialType.Overlap);
                zone.Overlap.SetMaterialQuietly(material);
            }
        }
    }

    /// <summary>
    /// Must run on the UI thread because it shows a prompt. Returns false only when the accepted
    /// materials fail to import.
    /// </summary>
    public static bool UpdatedWallMaterials(ProjectViewModel project, byte[] defaultWallMaterialJSON, ref Version wallMaterialInfoSkipped)
    {
        // Accepting stores the offered bytes in the project, marks it changed and clears the
        // recorded decline before importing them.
        if (App.Navigator.Alert(DgBox.GetUpdateMaterialsPromptViewModel()) == DgBoxButtonResult.Ok)
        {
            project.Prototype.WallMaterialsJSON = defaultWallMaterialJSON;
            project.Prototype.MarkAsChanged(DateTime.UtcNow);
            wallMaterialInfoSkipped = new Version();

            try
            {
                App.PlanningMaterialManagement.ImportMaterials(defaultWallMaterialJSON);
            }
            catch (Exception e)
            {
                App.Debug.Log(ImportanceType.Error, e);
                return false;
            }

            // Runs only after a successful import, so each zone checks its used materials against
            // the new set.
            foreach (ZoneViewModel zone in project.Zones)
            {
                zone.CheckMaterialsUsed();
            }
        }
        else
        {
            // A decline records the offered version so the same update is not prompted again.
            wallMaterialInfoSkipped = App.ParametersProvider.GetVersionFile(defaultWallMaterialJSON);
        }
        return true;
    }

    /// <summary>
    /// Picks router models in the same way as wall materials: the built-in defaults, replaced by a
    /// parameters file only when its version is strictly higher. For example, built-in 1.4 and a
    /// file at 1.5 give 1.5 as the default, and a project at 1.2 is then replaced when migrate is
    /// true.
    /// </summary>
    public static void LoadingRouterModels(global::LorlaTo.Core.Data.Planning.Project project, bool migrate = true)
    {
        string fn = Path.Combine(App.GetSpecialDirectoryPath(SpecialDirectoryType.PlanningParameters), NAME_JSON_ROUTER_MODELS);
        byte[] updatedBytes;
        try
        {
            updatedBytes = File.ReadAllBytes(fn);
        }
        catch
        {
            updatedBytes = null;
        }

        // The router defaults come from the parameters provider, not from material management.
        var defaultBytes = App.ParametersProvider.GetDefaultRouterModels();
        var defaultVersion = App.ParametersProvider.GetVersionFile(defaultBytes);
        if (updatedBytes != null)
        {
            var parametersVersion = App.ParametersProvider.GetVersionFile(updatedBytes);

            if (defaultVersion < parametersVersion)
            {
                defaultBytes = updatedBytes;
                defaultVersion = parametersVersion;
            }
        }

        var projectBytes = project.RouterModelsJSON;

        // With migrate false a project without router models stays without them, and the defaults
        // are only loaded into the provider below.
        if (projectBytes == null)
        {
            if (migrate)
            {
                project.RouterModelsJSON = defaultBytes;

                project.MarkAsChanged(DateTime.UtcNow);
            }
        }
        else
        {

            Version projectVersion;
            try
            {
                projectVersion = App.ParametersProvider.GetVersionFile(projectBytes);
            }
            catch
            {
                projectVersion = new Version();
            }
            // Router models are replaced without a prompt whenever the default version is newer,
            // unlike wall materials.
            if (projectVersion < defaultVersion)
            {
                if (migrate)
                {
                    project.RouterModelsJSON = defaultBytes;
                    project.MarkAsChanged(DateTime.UtcNow);
                }
            }
        }

        try
        {
            // The project's bytes are preferred; with no project bytes the defaults are loaded
            // into the provider.
            App.ParametersProvider.DeserializeRouterModels(project.RouterModelsJSON ?? defaultBytes);
        }
        catch (Exception e)
        {
            App.Debug.Log(ImportanceType.Error, e);

            if (migrate)
            {
                project.RouterModelsJSON = defaultBytes;
                project.MarkAsChanged(DateTime.UtcNow);
            }
            // Loads the defaults so router models stay available even if the project bytes are
            // unreadable.
            App.ParametersProvider.DeserializeRouterModels(defaultBytes);
        }

        // The presets file is optional; a missing file or a failed read is logged and does not
        // stop loading.
        fn = Path.Combine(App.GetSpecialDirectoryPath(SpecialDirectoryType.PlanningParameters), "RouterModelPresets.json");
        try
        {
            if (File.Exists(fn))
            {
                var routerModelPresetsJSON = File.ReadAllBytes(fn);
                App.ParametersProvider.DeserializeRouterModelPresets(routerModelPresetsJSON);
            }
            else
                App.Debug.Log(ImportanceType.Error, "File not found: " + fn);
        }
        catch (Exception e)
        {
            App.Debug.Log(ImportanceType.Error, e);
        }
    }

    #endregion

    /// <summary>
    /// Passing null closes the open project and returns to the project list. The view model is set
    /// before the step changes, so the caption and panel logic see the new project.
    /// </summary>
    public void LoadProjectForEdit(ProjectViewModel project)
    {
        ProjectViewModel = project;

        if (project != null)
        {
            PredictiveStepType = PredictiveStepType.Project;
            // Requires the project view model that was just set, because the panel choice reads
            // its heatmap setting.
            UpdateMapPanelType();

            // The zone info panel is made visible every time a project opens.
            AppSettings.Default.IsZoneInfoPanelVisible = true;
        }
        else
        {
            PredictiveStepType = PredictiveStepType.ProjectList;
            // The explorer is refreshed so the list shows the updated cards.
            m_StartPage.ExplorerElements.Refresh();
        }
    }

    /// <summary>
    /// Called from the ProjectViewModel setter. A non-sample project gets autosave every 5 minutes
    /// to its own file path, and a sample leaves the previous autosave settings as they were.
    /// </summary>
    private void AdjustAutoSaveProject()
    {
        // With no project open, autosave is turned off and its backup is deleted.
        if (m_ProjectManagement.ProjectCurrent == null)
        {
            AppSettings.Default.AutoSaveCurrentProjectFilePathPredictive = null;
            m_ProjectManagement.AutosavingTimeInterval = TimeSpan.Zero;
            m_ProjectManagement.DeleteBackup();
        }
        else if (!m_ProjectManagement.ProjectCurrent.IsSample)
        {
            AppSettings.Default.AutoSaveCurrentProjectFilePathPredictive = m_ProjectManagement.ProjectCurrent.FilePath;
            m_ProjectManagement.AutosavingTimeInterval = TimeSpan.FromMinutes(5);
        }
    }

    /// <summary>
    /// Starts from the built-in parameters, uses the local manifest instead when it deserializes,
    /// and passes the result to the download step, which fetches a new manifest only when its bytes
    /// differ.
    /// </summary>
    private async void UpdateFilesJsonAsync()
    {
        string fn = Path.Combine(App.GetSpecialDirectoryPath(SpecialDirectoryType.PlanningParameters), NAME_JSON_VERSIONS);

        var defaultBytes = App.ParametersProvider.GetDefaultParameters();

        if (File.Exists(fn))
        {
            byte[] updatedBytes = File.ReadAllBytes(fn);
            // This compares array references, not contents, so it is true whenever both arrays
            // exist as separate instances.
            if (updatedBytes != defaultBytes)
            {
                try
                {
                    // The local manifest replaces the built-in bytes only when it deserializes
                    // successfully; a throw is logged and the built-in bytes are kept.
                    if (App.ParametersProvider.DeserializeParameters(updatedBytes))
                    {
                        defaultBytes = updatedBytes;
                    }
                }
                catch (Exception e)
                {
                    App.Debug.Log(ImportanceType.Error, e);
                }
            }
        }

        // Downloads the version manifest off the UI thread; the material and router files are
        // fetched only when a new, valid manifest differs from the bytes passed in.
        byte[] parametersBytes = await Task.Factory.StartNew(() => { return UpdateParametersFilesJson(defaultBytes); });
        if (parametersBytes != null)
        {
            // Each file is checked and downloaded against the versions in the newly downloaded
            // manifest.
            var jsonWallMaterials = Task.Factory.StartNew(() => UpdateJson(Refs.PredictiveWallMaterials, NAME_JSON_WALL_MATERIALS, parametersBytes));
            var jsonRouterModels = Task.Factory.StartNew(() => UpdateJson(Refs.PredictiveRouterModels, NAME_JSON_ROUTER_MODELS, parametersBytes));
            // Both downloads run in parallel; a failure in one is logged inside UpdateJson and
            // does not stop the other.
            await Task.WhenAll(jsonWallMaterials, jsonRouterModels);
        }
    }
    /// <summary>
    /// Runs on a worker task. It downloads the manifest, keeps it only when it differs from
    /// oldBytes and deserializes, and then writes it to the parameters folder; a failed write is
    /// logged but the bytes are still returned.
    /// </summary>
    private byte[] UpdateParametersFilesJson(byte[] oldBytes)
    {
        byte[] downloadBytes;
        try
        {
            App.Debug.Log(ImportanceType.Info, "Downloading: " + NAME_JSON_VERSIONS);

            // A new client is created for each download and disposed at the end of the try block.
            using var wc = new WebClient();
            downloadBytes = wc.DownloadData(Refs.PredictiveJsonVersions);

            App.Debug.Log(ImportanceType.Info, "Success downloading: " + NAME_JSON_VERSIONS);
        }
        catch (Exception ex)
        {
            downloadBytes = null;
            App.Debug.Log(ImportanceType.Error, string.Format("Failed downloading: {0}. Reason: {1}", NAME_JSON_VERSIONS, ex));
        }

        // Identical bytes yield null, so an unchanged manifest triggers no further downloads.
        if (downloadBytes != null && !downloadBytes.SequenceEqual(oldBytes))
        {
            try
            {
                if (!App.ParametersProvider.DeserializeParameters(downloadBytes))
                {
                    downloadBytes = null;
                }
            }
            catch (Exception ex)
            {
                downloadBytes = null;
                App.Debug.Log(ImportanceType.Error, ex);
            }

            if (downloadBytes != null)
            {
                try
                {
                    var path = App.GetSpecialDirectoryPath(SpecialDirectoryType.PlanningParameters);
                    var filepath = Path.Combine(path, NAME_JSON_VERSIONS);
                    // The parameters folder is created when missing before the write.
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    App.Debug.Log(ImportanceType.Info, "Writing: " + NAME_JSON_VERSIONS);
                    File.WriteAllBytes(filepath, downloadBytes);

                    App.Debug.Log(ImportanceType.Info, "Success writing: " + NAME_JSON_VERSIONS);
                }
                catch (Exception ex)
                {
                    App.Debug.Log(ImportanceType.Error, string.Format("Failed writing: {0}. Reason: {1}", NAME_JSON_VERSIONS, ex));
                }
            }
        }

        // Null when the download failed, the content was unchanged or it did not deserialize; the
        // caller treats null as nothing to update.
        return downloadBytes;
    }
    /// <summary>
    /// Downloads one parameters file when the manifest lists a version for it that is newer than
    /// the local copy, or when the local copy is missing or unreadable. For example, with the
    /// manifest at 3.2 and a local 3.1, the file is fetched, and it is written only if the
    /// downloaded file also reports 3.2.
    /// </summary>
    private void UpdateJson(string url, string nameFile, byte[] parametersBytes)
    {
        byte[] downloadBytes, updatedBytes;
        string filepath, path;
        Version updatedVersionFile;

        // Only a file named in the manifest is considered; without a listed version nothing is
        // downloaded.
        if (App.ParametersProvider.TryGetVersionFileFromParameters(parametersBytes, nameFile, out Version lastVersionFile))
        {
            path = App.GetSpecialDirectoryPath(SpecialDirectoryType.PlanningParameters);
            filepath = Path.Combine(path, nameFile);
            bool needDownload;
            if (File.Exists(filepath))
            {
                try
                {
                    updatedBytes = File.ReadAllBytes(filepath);
                    updatedVersionFile = App.ParametersProvider.GetVersionFile(updatedBytes);
                    // A newer manifest version than the local copy forces a download; equal or older
                    // keeps the file.
                    needDownload = lastVersionFile > updatedVersionFile;
                }
                catch (Exception ex)
                {
                    App.Debug.Log(ImportanceType.Error, ex);
                    needDownload = true;
                }
            }
            else
            {
                needDownload = true;
            }

            if (needDownload)
            {
                try
                {
                    App.Debug.Log(ImportanceType.Info, "Downloading: " + nameFile);

                    using var wc = new WebClient();
                    downloadBytes = wc.DownloadData(url);

                    App.Debug.Log(ImportanceType.Info, "Success downloading: " + nameFile);
                }
                catch (Exception ex)
                {
                    App.Debug.Log(ImportanceType.Error, string.Format("Failed downloading: {0}. Reason: {1}", nameFile, ex));
                    // A failed download leaves the local file as it was.
                    return;
                }

                // The download is kept only when its version matches the one the manifest
                // announces, so a stale or mismatched file never overwrites the local copy.
                Version downloadedVersionFile;
                try
                {
                    downloadedVersionFile = App.ParametersProvider.GetVersionFile(downloadBytes);
                }
                catch (Exception ex)
                {
                    App.Debug.Log(ImportanceType.Error, ex);
                    return;
                }
                if (lastVersionFile == downloadedVersionFile)
                {
                    // The folder is created before the write; failures here are not caught.
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    try
                    {
                        App.Debug.Log(ImportanceType.Info, "Writing: " + nameFile);
                        File.WriteAllBytes(filepath, downloadBytes);

                        App.Debug.Log(ImportanceType.Info, "Success writing: " + nameFile);
                    }
                    catch (Exception ex)
                    {
                        App.Debug.Log(ImportanceType.Error, string.Format("Failed writing: {0}. Reason: {1}", nameFile, ex));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Requires a project view model; it picks Heatmap when heatmap building is enabled and
    /// Snapshot otherwise.
    /// </summary>
    private void UpdateMapPanelType()
    {
        m_ProjectViewModel.TryChangeMapPanelType(m_ProjectViewModel.IsEnabledBuildHeatmap
            ? MapPanelType.Heatmap
            : MapPanelType.Snapshot, false);
    }

    /// <summary>
    /// Shows the unsaved marker only for non-sample projects with changes; with no current project
    /// the postfix is cleared.
    /// </summary>
    private void UpdateCaptionPostfix()
    {
        var project = m_ProjectManagement.ProjectCurrent;
        CaptionPostfix = project != null
            ? BuildCaptionPostfixForProjectParameters(project.Name, !project.IsSample && project.HasChanges)
            : null;
    }

    /// <summary>
    /// Only Name and HasChanges changes on the project are handled; other properties and other
    /// sender types are ignored.
    /// </summary>
    private void ProjectData_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
    {
        if (sender is global::LorlaTo.Core.Data.Planning.Project data)
        {
            switch (args.PropertyName)
            {
                case nameof(global::LorlaTo.Core.Data.Planning.Project.Name):
                    UpdateCaptionPostfix();
                    break;
                case nameof(global::LorlaTo.Core.Data.Planning.Project.HasChanges):
                    // The read-only notice for samples is shown at most once, until the sample is
                    // closed and the flag is reset.
                    if (data.HasChanges && data.IsSample && !AppSettings.Default.IsSampleProjectNotificationUsed)
                    {
                        AppSettings.Default.IsSampleProjectNotificationUsed = true;

                        // In a dev build the notice is shown only when it is enabled in settings.
                        if (!App.IsDev || AppSettings.Default.IsSampleProjectNotificationEnabled)
                            App.Navigator.Alert(DgBox.GetSampleProjectReadOnlyInfoViewModel());
                    }

                    UpdateCaptionPostfix();
                    break;
            }
        }
    }

    /// <summary>
    /// Returns to calibration only while a calibration view model is still set, which after
    /// AddNewZone happens only for zones loaded from an image.
    /// </summary>
    private void ProjectViewModel_Previous(object sender, EventArgs args)
    {
        if (m_CalibratingViewModel != null)
            PredictiveStepType = PredictiveStepType.Calibrating;
    }

    /// <summary>
    /// Opens the level dialog for a new building or a further level, and adds the zone once the
    /// dialog is confirmed.
    /// </summary>
    private void ProjectViewModel_AddNewZone(object sender, BuildingEventArgs args)
    {
        // The feature check is given the zone count after adding, for example 3 existing zones are
        // checked as 4.
        if (!App.Features.ZoneCreation(true, AppearanceType.Planning,
                m_ProjectManagement.ProjectCurrent.IsSample,
                m_ProjectManagement.ProjectCurrent.Zones.Count + 1))
            return;

        // A new building starts at level 1; a new level in an existing building gets the next
        // number, for example 3 floors give 4.
        var n = args.Building == null ? 1 : args.Building.Floors.Count + 1;
        var vm = new ZoneBuildingCreationViewModel(new ZoneBuildingCreationOptions(AppearanceType.Planning,
            true,
            n,
            m_ProjectManagement.ProjectCurrent.Zones.Select(o => o.Name).ToList(),
            args.Building != null));
        // Analytics are recorded only for non-sample projects.
        if (!m_ProjectManagement.ProjectCurrent.IsSample)
            App.Analytics.ZoneCreationBegin();
        if (App.Navigator.Dialog<ZoneBuildingCreationWindow>(vm))
        {
            if (args.Building != null)
            {
                // Adding a level to a building cancels any running heatmap build; the flag lets
                // the cancel path restart it.
                m_HeatmapCalcWasRunningBeforeLevelCreation = m_ProjectViewModel.IsProgressBuildHeatmap;
                m_ProjectViewModel.CancelBuildHeatmap();
            }
            else
            {
                m_HeatmapCalcWasRunningBeforeLevelCreation = false;
            }

            AddNewZone(vm, args.Building);
        }
    }

    /// <summary>
    /// Builds the zone from the dialog values, adds it to the project and makes it current, then
    /// opens either calibration or the layout editor.
    /// </summary>
    private void AddNewZone(ZoneBuildingCreationViewModel vm, Building building = null)
    {
        // Read before the zone is added, since adding it marks the project changed; cancel
        // restores this value.
        var initialProjectHasChanges = m_ProjectManagement.ProjectCurrent.HasChanges;

        var zone = new global::LorlaTo.Core.Data.Planning.Zone(m_ProjectViewModel.Prototype, vm.LevelName)
        {
            Description = vm.Description,
            Map = vm.MapSource,
            MapScale = vm.MapImageScale.GetIn(LengthType.Meters).Value,
            Height = vm.ZoneHeight.Value.ConvertLength(AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet,
                LengthType.Meters)
        };

        if (building != null)
        {
            zone.Building = building;
            // The floor number is the level number the handler computed as the building's floor
            // count plus one.
            zone.Floor = vm.Options.LevelNumber;
        }

        zone.Overlap.Name = Doc.OverlapDefaultName;
        zone.MarkAsCompleted();
        // Adding the zone to the prototype is expected to add a matching zone view model, which
        // the next line looks up and then uses without a null check.
        m_ProjectViewModel.Prototype.Zones.Add(zone);

        var item = m_ProjectViewModel.Zones.FirstOrDefault(o => o.Prototype == zone);
        // Marks the zone as new so that cancel removes it instead of restoring walls.
        item.IsCreatedZone = true;
        // Keeps the project's dirty state from before the add, so cancel can write it back.
        item.OldHasChanges = initialProjectHasChanges;
        m_ProjectViewModel.ZoneCurrent = item;

        // A loaded map image goes to calibration first; a drawn map opens straight in the layout
        // editor.
        switch (vm.MapTypeCurrent)
        {
            case MapType.Load:
                {
                    item.IsAvailableCalibrating = true;
                    CalibratingViewModel = new CalibratingViewModel(zone,
                        new MapViewBundle(zone.Map, null));
                    PredictiveStepType = PredictiveStepType.Calibrating;
                }
                break;
            case MapType.Draw:
                {
                    m_ProjectViewModel.TryChangeMapPanelType(MapPanelType.Layout, false);
                    PredictiveStepType = PredictiveStepType.Project;
                }
                break;
        }
    }

    /// <summary>
    /// The calibration view model stays set after Continue, so the Previous event can return to it.
    /// Analytics are skipped for sample projects.
    /// </summary>
    private void CalibratingViewModel_Continue(object sender, EventArgs args)
    {
        if (sender is CalibratingViewModel vm)
        {
            if (!m_ProjectViewModel.Prototype.IsSample)
                App.Analytics.ZoneMapCalibrationEnd(vm.IsDefaultChanged);
            m_ProjectViewModel.TryChangeMapPanelType(MapPanelType.Layout, false);
            PredictiveStepType = PredictiveStepType.Project;
        }
    }
}
