/*
 * Runs the predictive planning workflow through three steps: the project list, calibration of a
 * new zone's map, and project editing. PredictiveStepType, ProjectViewModel and
 * CalibratingViewModel hold the shared state. Their setters unhook and dispose whatever they
 * replace, and switching to ProjectList drops both view models. For that reason callers assign a
 * new ProjectViewModel first and only then switch to the Project step. Creating, importing,
 * opening and saving go through the shared ProjectManagement, with the slow work done inside wait
 * windows. Wall materials and router models are loaded by comparing the versions of the built-in,
 * downloaded and project-embedded JSON. The constructor also starts a background refresh of the
 * downloaded JSON files.
 */
using BaseFramework.Core.Data;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Core.Util;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.Core.Projects;
using LorlaTo.Resources.Projects;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;
using LorlaTo.Views.Controls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace LorlaTo.ViewModels;

public class PredictiveViewModel : MainPageViewModel
{
    /// <summary>
    /// Shared project store. The ProjectViewModel setter adds projects to and removes them from its
    /// Projects list. Its ProjectCurrent drives the caption, autosave and zone creation checks.
    /// </summary>
    private readonly Core.Data.Predictive.ProjectManagement m_ProjectManagement = PredictiveConfiguration.ProjectManagement;

    /// <summary>
    /// The view starts on the project list. Each change goes through the PredictiveStepType setter,
    /// which has side effects.
    /// </summary>
    private PredictiveStepType m_PredictiveStepType = PredictiveStepType.ProjectList;

    private readonly PredictiveStartPageViewModel m_StartPage;

    private CalibratingViewModel m_CalibratingViewModel;

    private ProjectViewModel m_ProjectViewModel;

    /// <summary>
    /// Names of JSON resource files in the Resource special directory. The loading and updating
    /// methods below use the same names as string literals.
    /// </summary>
    private const string NAME_JSON_VERSIONS = "JsonVersions.json";

    private const string NAME_JSON_WALL_MATERIALS = "WallMaterials.json";

    private const string NAME_JSON_ROUTER_MODELS = "RouterModels.json";

    public const string NAME_JSON_ANTENNA_MODELS = "AntennaModels.json";

    public override bool IsProjectSupportEnabled => true;

    /// <summary>
    /// A project counts as loaded in the Project step, or whenever it has more than one zone. For
    /// example, calibrating a second zone (Zones.Count is 2) still reports true. Calibrating the
    /// first zone of a brand-new project (Count is 1) reports false.
    /// </summary>
    public override bool HasLoadedProject
    {
        get
        {
            if (m_ProjectViewModel != null)
            {
                return m_PredictiveStepType == PredictiveStepType.Project || m_ProjectViewModel.Zones.Count > 1;
            }
            return false;
        }
    }

    /// <summary>
    /// Saving needs a non-sample project with a non-empty file path. It is then allowed when the
    /// Project step has unsaved changes, when the current zone recorded earlier changes in
    /// OldHasChanges, or while cutting mode is on. SaveProject interrupts cutting before it writes
    /// anything.
    /// </summary>
    public override bool CanSaveProject
    {
        get
        {
            if (m_ProjectViewModel is { Prototype.IsSample: false, Prototype.FilePath: not null and not "" })
            {
                if ((m_PredictiveStepType == PredictiveStepType.Project && m_ProjectViewModel.Prototype.HasChanges) || m_ProjectViewModel?.ZoneCurrent?.OldHasChanges == true)
                {
                    return true;
                }
                return m_ProjectViewModel.ZoneCurrent.CuttingViewModel.IsEnabled;
            }
            return false;
        }
    }

    public override bool CanExportProject => m_ProjectViewModel != null;

    public override bool CanExportMap => m_ProjectViewModel?.ZoneCurrent?.WallsCurrent != null;

    /// <summary>
    /// A report can be exported only from the heatmap panel, after the heatmap build has finished,
    /// and with cutting mode off.
    /// </summary>
    public override bool CanExportReport
    {
        get
        {
            if (m_ProjectViewModel != null && m_ProjectViewModel.MapPanelType == MapPanelType.Heatmap && !m_ProjectViewModel.IsProgressBuildHeatmap)
            {
                return !m_ProjectViewModel.ZoneCurrent.CuttingViewModel.IsEnabled;
            }
            return false;
        }
    }

    /// <summary>
    /// Project details are offered only in the Project step and not on the layout panel.
    /// </summary>
    public override bool CanOpenProjectDetails
    {
        get
        {
            if (m_PredictiveStepType == PredictiveStepType.Project && m_ProjectViewModel != null)
            {
                return m_ProjectViewModel.MapPanelType != MapPanelType.Layout;
            }
            return false;
        }
    }

    /// <summary>
    /// Busy only while a heatmap is being built; the project view model reports this.
    /// </summary>
    public override bool IsBusy
    {
        get
        {
            if (m_ProjectViewModel is { IsProgressBuildHeatmap: true })
            {
                return true;
            }
            return false;
        }
    }

    public override void ZoomIn()
    {
        base.ZoomIn();
        // Only the four map panels have a zoom navigator on the current snapshot. If there is no
        // project, the switch value is null and falls to the default arm, so the navigator call
        // does nothing.
        MapViewNavigator navigator = m_ProjectViewModel?.MapPanelType switch
        {
            MapPanelType.Layout or MapPanelType.Routers or MapPanelType.Heatmap or MapPanelType.Report => m_ProjectViewModel?.ZoneCurrent?.SnapshotCurrent?.ZoomSelectorViewModel.Navigator,
            _ => null
        };
        navigator?.ZoomIn(1);
    }

    public override void ZoomOut()
    {
        base.ZoomOut();
        // Uses the same navigator lookup as ZoomIn.
        MapViewNavigator navigator = m_ProjectViewModel?.MapPanelType switch
        {
            MapPanelType.Layout or MapPanelType.Routers or MapPanelType.Heatmap or MapPanelType.Report => m_ProjectViewModel?.ZoneCurrent?.SnapshotCurrent?.ZoomSelectorViewModel.Navigator,
            _ => null
        };
        navigator?.ZoomOut(1);
    }

    public override void Fit()
    {
        base.Fit();
        // Uses the same navigator lookup as ZoomIn; Fit rescales the map to the view.
        MapViewNavigator navigator = m_ProjectViewModel?.MapPanelType switch
        {
            MapPanelType.Layout or MapPanelType.Routers or MapPanelType.Heatmap or MapPanelType.Report => m_ProjectViewModel?.ZoneCurrent?.SnapshotCurrent?.ZoomSelectorViewModel.Navigator,
            _ => null
        };
        navigator?.Fit();
    }

    public PredictiveStepType PredictiveStepType
    {
        get
        {
            return m_PredictiveStepType;
        }
        set
        {
            if (m_PredictiveStepType != value)
            {
                m_PredictiveStepType = value;
                RaisePropertyChangedEvent("PredictiveStepType");
                // The user may switch activity only from the project list, never in the middle of
                // calibration or editing.
                CanChangeActivity = m_PredictiveStepType == PredictiveStepType.ProjectList;
                switch (m_PredictiveStepType)
                {
                    // Leaving for the project list cancels any heatmap build, then clears both
                    // child view models. Their setters dispose them, including the project data.
                    // Code that wants to open a new project must therefore set this step before
                    // assigning ProjectViewModel.
                    case PredictiveStepType.ProjectList:
                        m_ProjectViewModel?.CancelBuildHeatmap();
                        CalibratingViewModel = null;
                        ProjectViewModel = null;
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

    /// <summary>
    /// Replacing or clearing the calibration view model unsubscribes its Continue event and
    /// disposes it. Only the current instance can move the workflow forward.
    /// </summary>
    public CalibratingViewModel CalibratingViewModel
    {
        get
        {
            return m_CalibratingViewModel;
        }
        set
        {
            if (m_CalibratingViewModel != value)
            {
                if (m_CalibratingViewModel != null)
                {
                    m_CalibratingViewModel.Continue -= CalibratingViewModel_Continue;
                    m_CalibratingViewModel.Dispose();
                }
                m_CalibratingViewModel = value;
                if (m_CalibratingViewModel != null)
                {
                    m_CalibratingViewModel.Continue += CalibratingViewModel_Continue;
                }
                RaisePropertyChangedEvent("CalibratingViewModel");
            }
        }
    }

    /// <summary>
    /// Swapping the project view model unhooks the old one and disposes both it and its Prototype
    /// project. The current project is then replaced in the shared Projects list, the handlers are
    /// hooked to the new one, and autosave is reconfigured.
    /// </summary>
    public ProjectViewModel ProjectViewModel
    {
        get
        {
            return m_ProjectViewModel;
        }
        set
        {
            if (m_ProjectViewModel != value)
            {
                if (m_ProjectViewModel != null)
                {
                    // The project is captured before the view model is disposed, so it can still
                    // be disposed afterwards.
                    Core.Data.Predictive.Project project = m_ProjectViewModel.Prototype;
                    m_ProjectViewModel.Prototype.PropertyChanged -= ProjectData_PropertyChanged;
                    m_ProjectViewModel.Previous -= ProjectViewModel_Previous;
                    m_ProjectViewModel.AddNewZone -= ProjectViewModel_AddNewZone;
                    m_ProjectViewModel.Dispose();
                    project.Dispose();
                }
                m_ProjectViewModel = value;
                // Removes whatever ProjectManagement reports as current before adding the new
                // prototype, so the list holds the open project in its place.
                if (m_ProjectManagement.ProjectCurrent != null)
                {
                    m_ProjectManagement.Projects.Remove(m_ProjectManagement.ProjectCurrent);
                }
                if (m_ProjectViewModel?.Prototype != null)
                {
                    m_ProjectManagement.Projects.Add(m_ProjectViewModel?.Prototype);
                }
                if (m_ProjectViewModel != null)
                {
                    m_ProjectViewModel.Prototype.PropertyChanged += ProjectData_PropertyChanged;
                    m_ProjectViewModel.Previous += ProjectViewModel_Previous;
                    m_ProjectViewModel.AddNewZone += ProjectViewModel_AddNewZone;
                }
                // Runs after the list update, so autosave follows the new current project, or its
                // absence.
                AdjustAutoSaveProject();
                RaisePropertyChangedEvent("ProjectViewModel");
            }
        }
    }

    /// <summary>
    /// The command objects are created again on every property read.
    /// </summary>
    public ICommand CreateProjectCommand => Cmd.Create(delegate
    {
        CreateProject();
    });

    public ICommand CancelCmd => Cmd.Create(Cancel);

    /// <summary>
    /// Asks for a .netspp file and imports it only if the user confirms the dialog.
    /// </summary>
    public ICommand OpenProjectCommand => Cmd.Create(delegate
    {
        if (LorlaTo.Root.Default.Router.OpenFileOpeningBrowserDialog(new DgFilter(Strings.Doc.FileFilter_PlanningProject, "*.netspp"), out var selectedFilePath))
        {
            ImportProject(selectedFilePath);
        }
    });

    /// <summary>
    /// The start page gets CreateProject as its callback, and the details helper shares the same
    /// start page. The JSON refresh is started without waiting for it.
    /// </summary>
    public PredictiveViewModel()
    {
        m_StartPage = new PredictiveStartPageViewModel(this, CreateProject);
        PredictiveProjectDetailsHelper.StartPage = m_StartPage;
        UpdateFilesJsonAsync();
    }

    public override IEnumerable<string> GetSupportedExtensions()
    {
        yield return ".netspp";
    }

    public override void OpenProjectDetails()
    {
        PredictiveProjectDetailsHelper.OpenWindowFor(PredictiveConfiguration.ProjectManagement.ProjectCurrent, ProjectDetailsTabType.Main, null, null);
    }

    /// <summary>
    /// Creates a new project and then its first zone. Nothing happens if the feature check fails.
    /// The dialog receives the existing project names so it can avoid duplicates.
    /// </summary>
    public override void CreateProject()
    {
        if (!LorlaTo.Root.Default.Features.ProjectCreation(enabled: true, AppearanceType.Predictive))
        {
            return;
        }
        ProjectCreationViewModel projectCreationVM = new ProjectCreationViewModel(AppearanceType.Predictive, m_StartPage.ProjectNameScope.GetAllStrings(), false, true);
        LorlaTo.Root.Default.Analytics.ProjectCreationBegin();
        if (LorlaTo.Root.Default.Router.OpenDialogWindow<ProjectCreationWindow>(projectCreationVM))
        {
            // Returns to the list first, which disposes any project that is still open.
            PredictiveStepType = PredictiveStepType.ProjectList;
            // The skipped version starts at 0.0, so no built-in material version counts as already
            // declined for a fresh project.
            Version wallMaterialInfoSkipped = new Version();
            Core.Data.Predictive.Project project = new Core.Data.Predictive.Project(PredictiveConfiguration.ProjectManagement)
            {
                Name = projectCreationVM.Name,
                Description = projectCreationVM.Description,
                FilePath = GenerateUniqueFilePath(AppearanceType.Predictive)
            };
            // The default JSON output is discarded. A new project has no earlier materials for the
            // user to keep.
            LoadingWallMaterials(project, ref wallMaterialInfoSkipped, out var _);
            LoadingRouterModels(project);
            // Completion is marked before the change time, so the new project counts as unsaved
            // from the start.
            project.MarkAsCompleted();
            project.MarkAsChanged(DateTime.UtcNow);
            ProjectViewModel = new ProjectViewModel(project);
            // AddNewZone moves the workflow on to calibration or to the Project step, depending on
            // the map type chosen in the dialog.
            AddNewZone(projectCreationVM);
        }
        else
        {
            // When the dialog is dismissed, command states are re-queried and focus goes back to
            // the main window.
            CommandManager.InvalidateRequerySuggested();
            Application.Current.MainWindow?.Focus();
        }
    }

    /// <summary>
    /// Imports a .netspp file as a new local copy. A null path throws ParameterException. If the
    /// view feature check fails, the method returns without doing anything.
    /// </summary>
    public override void ImportProject(string filepath)
    {
        if (filepath == null)
        {
            throw new ParameterException("filepath", filepath);
        }
        if (!LorlaTo.Root.Default.Features.ProjectView(enabled: true, AppearanceType.Predictive))
        {
            return;
        }
        // Any open project is disposed before the import starts.
        PredictiveStepType = PredictiveStepType.ProjectList;
        CancellationTokenSource cts = new CancellationTokenSource();
        WaitResult waitResult = LorlaTo.Root.Default.Router.OpenWaitWindow(Strings.Doc.Wait_Caption_Default, string.Format(Strings.Doc.Wait_Text_OpeningProjectFormat, Path.GetFileName(filepath)), string.Empty, buttonCancelIsVisible: true, cts, new Func<string, CancellationToken, (ProjectViewModel project, Version wallMaterialInfoSkipped, bool needsUpdateWallMaterial, byte[] defaultWallMaterialJSON)>(delegate(string p, CancellationToken token)
        {
            Version wallMaterialInfoSkipped2 = new Version();
            Core.Data.Predictive.Project project2 = (Core.Data.Predictive.Project)m_ProjectManagement.ImportProject(p, token);
            bool item = LoadingWallMaterials(project2, ref wallMaterialInfoSkipped2, out var wallMaterialJSON);
            LoadingRouterModels(project2);
            project2.FilePath = GenerateUniqueFilePath(AppearanceType.Predictive);
            project2.LastOpeningTime = DateTime.UtcNow;
            // The name is revised against the start page's existing names, so the imported copy
            // does not duplicate one of them.
            project2.Name = Naming.Revise(project2.Name, m_StartPage.ProjectNameScope.GetAllStrings(), true, null, false, Naming.Rule.Project);
            m_ProjectManagement.ExportProject(project2, project2.FilePath, token);
            // The export already holds every change made by loading and renaming, so the copy
            // starts clean.
            project2.HasChanges = false;
            return (project: new ProjectViewModel(project2), wallMaterialInfoSkipped: wallMaterialInfoSkipped2, needsUpdateWallMaterial: item, defaultWallMaterialJSON: wallMaterialJSON);
        }), filepath, cts.Token);
        if (!waitResult.IsOperationFailed)
        {
            if (waitResult.IsOperationCancelled)
            {
                return;
            }
            // The cast must match the tuple type of the Func above.
            var (projectViewModel, wallMaterialInfoSkipped, needsUpdateWallMaterial, defaultWallMaterialJSON) = ((ValueTuple<ProjectViewModel, Version, bool, byte[]>)waitResult.Result);
            // The material update prompt runs here, after the wait window closes, not inside the
            // worker delegate.
            if (needsUpdateWallMaterial)
            {
                UpdatedWallMaterials(projectViewModel, defaultWallMaterialJSON, ref wallMaterialInfoSkipped);
            }
            projectViewModel.WallMaterialInfoSkipped = wallMaterialInfoSkipped;
            LorlaTo.Root.Default.Analytics.ProjectImport();
            LoadProjectForEdit(projectViewModel);
            // Passing null as the existing element makes a new project card for the imported copy.
            m_StartPage.UpdateExplorerElement(m_StartPage.CreateProjectCardFrom(m_ProjectViewModel, null));
        }
        else if (waitResult.OperationFailureDetails is ProjectImportingException { ErrorType: ProjectImportingErrorType.WrongVersion })
        {
            if (LorlaTo.Root.Default.Router.OpenDgBox(DgBox.GetOpenProjectWrongVersionErrorViewModel()) == DgBoxButtonResult.YesOrOk)
            {
                LorlaTo.Root.Default.CheckForUpdatesCommand?.Execute(null);
            }
        }
        else
        {
            LorlaTo.Root.Default.Router.OpenDgBox(DgBox.GetOpenProjectErrorViewModel());
        }
    }

    /// <summary>
    /// Reopens the autosaved project after a restart. The project keeps the autosave path from the
    /// settings and is marked as changed, so the user is later asked to save it.
    /// </summary>
    public void OpenProject_AutoSave(string filepath)
    {
        (ProjectViewModel project, Version wallMaterialInfoSkipped, bool needsUpdateWallMaterial, byte[] defaultWallMaterialJSON) Import(string i, CancellationToken token)
        {
            Version wallMaterialInfoSkipped = new Version();
            Core.Data.Predictive.Project project2 = (Core.Data.Predictive.Project)m_ProjectManagement.ImportProject(i, token);
            bool item = LoadingWallMaterials(project2, ref wallMaterialInfoSkipped, out var wallMaterialJSON);
            LoadingRouterModels(project2);
            project2.FilePath = AppSettings.Default.AutoSaveCurrentProjectFilePathPredictive;
            project2.LastOpeningTime = DateTime.UtcNow;
            project2.MarkAsChanged(DateTime.UtcNow);
            return (project: new ProjectViewModel(project2), wallMaterialInfoSkipped: wallMaterialInfoSkipped, needsUpdateWallMaterial: item, defaultWallMaterialJSON: wallMaterialJSON);
        }
        if (!LorlaTo.Root.Default.Features.ProjectView(enabled: true, AppearanceType.Predictive))
        {
            return;
        }
        CancellationTokenSource cts = new CancellationTokenSource();
        WaitResult result = LorlaTo.Root.Default.Router.OpenWaitWindow(Strings.Doc.Wait_Caption_Default, string.Format(Strings.Doc.Wait_Text_OpeningProjectFormat, Path.GetFileName(filepath)), string.Empty, buttonCancelIsVisible: true, cts, new Func<string, CancellationToken, (ProjectViewModel project, Version wallMaterialInfoSkipped, bool needsUpdateWallMaterial, byte[] defaultWallMaterialJSON)>(Import), filepath, cts.Token);
        if (!result.IsOperationFailed)
        {
            if (!result.IsOperationCancelled)
            {
                // The skipped version and the material update flag are ignored on this path, so
                // the user is not prompted about materials here.
                var (projectViewModel, _, _, _) = (ValueTuple<ProjectViewModel, Version, bool, byte[]>)result.Result;
                ProjectViewModel = projectViewModel;
                PredictiveStepType = PredictiveStepType.Project;
                UpdateMapPanelType();
            }
        }
        else if (!(result.OperationFailureDetails is ProjectImportingException { ErrorType: ProjectImportingErrorType.WrongVersion }))
        {
            LorlaTo.Root.Default.Router.OpenDgBox(DgBox.GetOpenProjectErrorViewModel());
        }
        else if (LorlaTo.Root.Default.Router.OpenDgBox(DgBox.GetOpenProjectWrongVersionErrorViewModel()) == DgBoxButtonResult.YesOrOk)
        {
            LorlaTo.Root.Default.CheckForUpdatesCommand?.Execute(null);
        }
    }

    /// <summary>
    /// Saves only after cutting mode has been interrupted, or was not active. After a successful
    /// save it refreshes the project's card by file path, records the current walls as the initial
    /// state, and clears both change flags.
    /// </summary>
    public override void SaveProject()
    {
        if (m_ProjectViewModel.ZoneCurrent.CuttingViewModel.InterruptIfEnabled() && TrySaveProject(m_ProjectViewModel))
        {
            m_StartPage.UpdateExplorerElement(m_StartPage.CreateProjectCardFrom(m_ProjectViewModel, m_StartPage.FindElement(m_ProjectViewModel.Prototype.FilePath)));
            m_ProjectViewModel.ZoneCurrent.SavedInitialWalls();
            m_ProjectViewModel.Prototype.HasChanges = false;
            m_ProjectViewModel.ZoneCurrent.WallsCurrent.HasChanges = false;
        }
    }

    /// <summary>
    /// prompt: true always shows the file dialog. TrySaveProject then keeps HasChanges and the
    /// backup as they are, so an export does not count as saving the working project.
    /// </summary>
    public override void ExportProject()
    {
        TrySaveProject(m_ProjectViewModel, prompt: true);
    }

    public override void ExportMap()
    {
        m_ProjectViewModel?.ZoneCurrent?.WallsCurrent?.ExportMapCommand.Execute(null);
    }

    public override void ExportReport()
    {
        m_ProjectViewModel?.ExportCmd.Execute(null);
    }

    /// <summary>
    /// Returns whether the project was closed. For a non-sample project, cutting mode is
    /// interrupted first and unsaved changes lead to a Save prompt. Choosing Cancel keeps the
    /// project open, and so does a failed save. Any other answer closes without saving.
    /// </summary>
    public override bool CloseProject()
    {
        bool canClose = true;
        if (m_ProjectViewModel != null && !m_ProjectViewModel.Prototype.IsSample)
        {
            canClose = m_ProjectViewModel.ZoneCurrent.CuttingViewModel.InterruptIfEnabled();
            // Outside the Project step, dirtiness comes from the zone's OldHasChanges, the project
            // flag stored before the zone was created. Example: during calibration of a new zone
            // in an unchanged project, OldHasChanges is false, so no prompt appears.
            if (canClose && (PredictiveStepType != PredictiveStepType.Project ? (m_ProjectViewModel.ZoneCurrent?.OldHasChanges ?? false) : m_ProjectViewModel.Prototype.HasChanges))
            {
                switch (LorlaTo.Root.Default.Router.OpenDgBox(DgBox.GetSaveProjectPromptViewModel()))
                {
                    case DgBoxButtonResult.Cancel:
                        canClose = false;
                        break;
                    case DgBoxButtonResult.YesOrOk:
                        if (TrySaveProject(m_ProjectViewModel))
                        {
                            m_StartPage.UpdateExplorerElement(m_StartPage.CreateProjectCardFrom(m_ProjectViewModel, m_StartPage.FindElement(m_ProjectViewModel.Prototype.FilePath)));
                        }
                        else
                        {
                            canClose = false;
                        }
                        break;
                }
            }
        }
        if (canClose)
        {
            // Closing a sample resets the sample notification usage; sample projects are never
            // saved.
            if (m_ProjectViewModel != null && m_ProjectViewModel.Prototype.IsSample)
            {
                LorlaTo.Root.Default.ResetSampleProjectNotificationUsage();
            }
            // Passing null switches to the project list, which disposes the project.
            LoadProjectForEdit(null);
        }
        return canClose;
    }

    /// <summary>
    /// Writes the project to its .netspp file and returns true on success. ChangingTime is set to
    /// now so that value goes into the file. It is put back to the old value whenever the save
    /// fails or is declined.
    /// </summary>
    public bool TrySaveProject(ProjectViewModel project, bool prompt = false)
    {
        string extension = ".netspp";
        bool result = true;
        DateTime changingTime = project.Prototype.ChangingTime;
        project.Prototype.ChangingTime = DateTime.UtcNow;
        try
        {
            string filePath = project.Prototype.FilePath;
            // The dialog appears when asked for, when there is no path yet, or when the path has
            // some other extension.
            if (prompt || filePath == null || Path.GetExtension(filePath) != extension)
            {
                if (LorlaTo.Root.Default.Router.OpenFileSavingBrowserDialog(Utils.GetSafeFileName(project.Prototype.Name), new DgFilter(Strings.Doc.FileFilter_PlanningProject, "*.netspp"), out var selectedFilePath))
                {
                    // Example: choosing "Office" in the dialog yields "Office.netspp".
                    if (Path.GetExtension(selectedFilePath) != extension)
                    {
                        selectedFilePath += extension;
                    }
                    filePath = selectedFilePath;
                }
                else
                {
                    result = false;
                }
            }
            if (result && filePath != null && Path.GetExtension(filePath) == extension)
            {
                // While calibrating, the zone being calibrated is taken out of the project before
                // export, so the file never holds a zone whose calibration is unfinished.
                if (m_PredictiveStepType == PredictiveStepType.Calibrating && project.Prototype.Zones.Contains(m_CalibratingViewModel?.Data))
                {
                    project.Prototype.Zones.Remove(m_CalibratingViewModel.Data);
                }
                CancellationTokenSource cts = new CancellationTokenSource();
                WaitResult waitResult = LorlaTo.Root.Default.Router.OpenWaitWindow(Strings.Doc.Wait_Caption_Default, string.Format(Strings.Doc.Wait_Text_SavingProjectFormat, project.Prototype.Name), string.Empty, buttonCancelIsVisible: true, cts, delegate
                {
                    m_ProjectManagement.ExportProject(project.Prototype, filePath, cts.Token);
                });
                // Cancellation is read from the token source itself. A cancelled save returns
                // false without showing an error box.
                if (cts.IsCancellationRequested)
                {
                    result = false;
                }
                else if (waitResult.IsOperationFailed)
                {
                    LorlaTo.Root.Default.Router.OpenDgBox(DgBox.GetSaveProjectErrorViewModel());
                    result = false;
                }
                else if (!prompt)
                {
                    // Only an ordinary save clears the change flag and deletes the autosave
                    // backup. An export leaves both as they are.
                    project.Prototype.HasChanges = false;
                    m_ProjectManagement.DeleteBackup();
                }
            }
        }
        catch (Exception exception)
        {
            // Any unexpected exception is logged and reported the same way as a failed export.
            LorlaTo.Root.Default.Debug.Log(ImportanceType.Warning, exception);
            LorlaTo.Root.Default.Router.OpenDgBox(DgBox.GetSaveProjectErrorViewModel());
            result = false;
        }
        if (!result)
        {
            project.Prototype.ChangingTime = changingTime;
        }
        return result;
    }

    /// <summary>
    /// Opens the project behind a start page card and returns true with the model, or false with
    /// null. A null element throws ParameterException.
    /// </summary>
    public static bool TryOpenProject(ExplorerElementViewModel element, out ProjectViewModel model)
    {
        if (element == null)
        {
            throw new ParameterException("element", element);
        }
        (ProjectViewModel model, Version skipping, bool needsUpdateWallMaterial, byte[] wallMaterialJSON) Import(string filepath, CancellationToken token, Version wallMaterialInfoSkipped)
        {
            // A bundled sample is extracted first and then imported from the extracted path. The
            // handle is disposed once the import has finished.
            if (AppSampleProjects.TryExtractSampleProject(AppSampleProjects.SectionType.Predictive, filepath, out var sampleRef, LorlaTo.Root.Default.Debug))
            {
                filepath = sampleRef.FilePath;
            }
            Core.Data.Predictive.Project project = (Core.Data.Predictive.Project)PredictiveConfiguration.ProjectManagement.ImportProject(filepath, token);
            project.IsSample = sampleRef != null;
            bool needsUpdateWallMaterial = LoadingWallMaterials(project, ref wallMaterialInfoSkipped, out var wallMaterialJSON);
            LoadingRouterModels(project);
            project.FilePath = filepath;
            project.LastOpeningTime = DateTime.UtcNow;
            // Loading may have updated the embedded JSON, but a freshly opened project starts
            // unchanged.
            project.HasChanges = false;
            sampleRef?.Dispose();
            return (model: new ProjectViewModel(project), skipping: wallMaterialInfoSkipped, needsUpdateWallMaterial: needsUpdateWallMaterial, wallMaterialJSON: wallMaterialJSON);
        }
        model = null;
        if (LorlaTo.Root.Default.Features.ProjectView(enabled: true, AppearanceType.Predictive, element.IsSample))
        {
            // The version the user last declined is kept in the card's extra parameters. If it is
            // missing or unparsable it becomes 0.0, which counts as nothing skipped.
            Version wallMaterialInfoSkipped = (element.Prototype.ExtraParameters.TryGetValue("SkippingWallMaterialVersion", out var value) && Version.TryParse(value, out var result)) ? result : new Version();
            CancellationTokenSource cts = new CancellationTokenSource();
            WaitResult waitResult = LorlaTo.Root.Default.Router.OpenWaitWindow(Strings.Doc.Wait_Caption_Default, string.Format(Strings.Doc.Wait_Text_OpeningProjectFormat, element.Name), string.Empty, buttonCancelIsVisible: true, cts, Import, element.FilePath, cts.Token, wallMaterialInfoSkipped);
            if (!waitResult.IsOperationFailed)
            {
                if (!waitResult.IsOperationCancelled)
                {
                    // The worker returns the skipped version, which may have been reset to 0.0 if
                    // the materials were replaced during loading.
                    var (projectViewModel, wallMaterialInfoSkipped2, needsUpdateWallMaterial, wallMaterialJSON) = (ValueTuple<ProjectViewModel, Version, bool, byte[]>)waitResult.Result;
                    model = projectViewModel;
                    wallMaterialInfoSkipped = wallMaterialInfoSkipped2;
                    if (needsUpdateWallMaterial)
                    {
                        UpdatedWallMaterials(model, wallMaterialJSON, ref wallMaterialInfoSkipped);
                    }
                    bool isOpenWarningAddingBand = false;
                    // The warning stays on unless the card holds a parseable value. For example, a
                    // missing key or "abc" gives true, and "false" gives false.
                    model.Prototype.IsOpenWarningAddingBand = (!element.Prototype.ExtraParameters.TryGetValue("IsOpenWarningAddingBand", out var value2) || !bool.TryParse(value2, out isOpenWarningAddingBand)) | isOpenWarningAddingBand;
                    model.WallMaterialInfoSkipped = wallMaterialInfoSkipped;
                    // The final skipped version, possibly changed by the prompt, is stored back on
                    // the card for the next open.
                    element.Prototype.ExtraParameters.Set("SkippingWallMaterialVersion", wallMaterialInfoSkipped.ToString());
                }
                else
                {
                    // Cancelling the wait window yields no model, so the method returns false.
                    model = null;
                }
            }
            else if (waitResult.OperationFailureDetails is ProjectImportingException { ErrorType: ProjectImportingErrorType.WrongVersion })
            {
                if (LorlaTo.Root.Default.Router.OpenDgBox(DgBox.GetOpenProjectWrongVersionErrorViewModel()) == DgBoxButtonResult.YesOrOk)
                {
                    LorlaTo.Root.Default.CheckForUpdatesCommand?.Execute(null);
                }
            }
            else
            {
                LorlaTo.Root.Default.Router.OpenDgBox(DgBox.GetOpenProjectErrorViewModel());
            }
        }
        return model != null;
    }

    /// <summary>
    /// Picks the newest wall material JSON and deserializes it into the parameters provider. It
    /// returns true when the project holds older materials and the user has to be asked later (see
    /// UpdatedWallMaterials). The chosen newest JSON is returned through wallMaterialJSON.
    /// </summary>
    public static bool LoadingWallMaterials(Core.Data.Predictive.Project project, ref Version wallMaterialInfoSkipped, out byte[] wallMaterialJSON)
    {
        bool result = false;
        string filePath = Path.Combine(Paths.GetSpecialDirectoryPath(Paths.SpecialDirectoryType.Resource), "WallMaterials.json");
        // A null skipped version becomes 0.0, so the comparison below still works.
        if (wallMaterialInfoSkipped == null)
        {
            wallMaterialInfoSkipped = new Version();
        }
        byte[] downloadedWallMaterials;
        try
        {
            // A missing or unreadable downloaded file counts as absent.
            downloadedWallMaterials = File.ReadAllBytes(filePath);
        }
        catch
        {
            downloadedWallMaterials = null;
        }
        byte[] defaultWallMaterials = PredictiveConfiguration.ParametersProvider.GetDefaultWallMaterials();
        Version versionFile = PredictiveConfiguration.ParametersProvider.GetVersionFile(defaultWallMaterials);
        if (downloadedWallMaterials != null)
        {
            Version downloadedVersion = PredictiveConfiguration.ParametersProvider.GetVersionFile(downloadedWallMaterials);
            // The downloaded file wins only if its version is strictly newer than the built-in
            // one.
            if (versionFile < downloadedVersion)
            {
                defaultWallMaterials = downloadedWallMaterials;
                versionFile = downloadedVersion;
            }
        }
        byte[] wallMaterialsJSON = project.WallMaterialsJSON;
        wallMaterialJSON = defaultWallMaterials;
        // A project without embedded materials simply takes the newest set.
        if (wallMaterialsJSON == null)
        {
            project.WallMaterialsJSON = defaultWallMaterials;
            project.MarkAsChanged(DateTime.UtcNow);
        }
        else if (wallMaterialInfoSkipped < versionFile)
        {
            Version projectVersion;
            try
            {
                projectVersion = PredictiveConfiguration.ParametersProvider.GetVersionFile(wallMaterialsJSON);
            }
            catch
            {
                // An unreadable project version counts as 0.0, so any real version is newer.
                projectVersion = new Version();
            }
            if (versionFile > projectVersion)
            {
                // Samples, and updates the provider allows without confirmation, are replaced
                // silently and the skipped version is reset. Otherwise the caller gets true and
                // must prompt.
                if (project.IsSample || PredictiveConfiguration.ParametersProvider.GetWithoutConfirmationFromParameters(defaultWallMaterials, projectVersion))
                {
                    project.WallMaterialsJSON = defaultWallMaterials;
                    project.MarkAsChanged(DateTime.UtcNow);
                    wallMaterialInfoSkipped = new Version();
                }
                else
                {
                    result = true;
                }
            }
        }
        try
        {
            // The project's materials are loaded into the provider here. If they fail to parse,
            // the method falls back to the newest set and tries once more. An exception from that
            // second attempt is not caught here.
            PredictiveConfiguration.ParametersProvider.DeserializeWallMaterials(project.WallMaterialsJSON);
        }
        catch (Exception exception)
        {
            LorlaTo.Root.Default.Debug.Log(ImportanceType.Warning, exception);
            project.WallMaterialsJSON = defaultWallMaterials;
            project.MarkAsChanged(DateTime.UtcNow);
            wallMaterialInfoSkipped = new Version();
            PredictiveConfiguration.ParametersProvider.DeserializeWallMaterials(project.WallMaterialsJSON);
        }
        // The presets are optional. A missing or unreadable file is only logged.
        filePath = Path.Combine(Paths.GetSpecialDirectoryPath(Paths.SpecialDirectoryType.Resource), "WallMaterialPresets.json");
        try
        {
            if (File.Exists(filePath))
            {
                byte[] parameters = File.ReadAllBytes(filePath);
                PredictiveConfiguration.ParametersProvider.DeserializeWallMaterialPresets(parameters);
            }
            else
            {
                LorlaTo.Root.Default.Debug.Log(ImportanceType.Warning, "File not found: " + filePath);
            }
        }
        catch (Exception exception2)
        {
            LorlaTo.Root.Default.Debug.Log(ImportanceType.Warning, exception2);
        }
        return result;
    }

    /// <summary>
    /// Asks whether to adopt the newest materials. On Yes it replaces the project's JSON, resets
    /// the skipped version, loads it, and refreshes the walls of every zone. It returns false only
    /// if that JSON fails to parse, and by then the project already holds it. On No it records the
    /// offered version as skipped.
    /// </summary>
    public static bool UpdatedWallMaterials(ProjectViewModel project, byte[] defaultWallMaterialJSON, ref Version wallMaterialInfoSkipped)
    {
        bool result;
        if (LorlaTo.Root.Default.Router.OpenDgBox(DgBox.GetUpdateMaterialsPromptViewModel()) == DgBoxButtonResult.YesOrOk)
        {
            project.Prototype.WallMaterialsJSON = defaultWallMaterialJSON;
            project.Prototype.MarkAsChanged(DateTime.UtcNow);
            wallMaterialInfoSkipped = new Version();
            try
            {
                PredictiveConfiguration.ParametersProvider.DeserializeWallMaterials(defaultWallMaterialJSON);
            }
            catch (Exception exception)
            {
                LorlaTo.Root.Default.Debug.Log(ImportanceType.Warning, exception);
                return false;
            }
            foreach (ZoneViewModel zone in project.Zones)
            {
                zone.UpdatedMaterialWalls();
            }
            result = true;
        }
        else
        {
            // Example: the user declines 1.3, so skipped becomes 1.3. A later open with newest 1.3
            // gives no prompt (1.3 < 1.3 is false), while 1.4 prompts again.
            wallMaterialInfoSkipped = PredictiveConfiguration.ParametersProvider.GetVersionFile(defaultWallMaterialJSON);
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Same version selection as LoadingWallMaterials, but without a prompt. Router models in the
    /// project are replaced whenever a newer set is available, and an unreadable project version
    /// counts as 0.0.
    /// </summary>
    public static void LoadingRouterModels(Core.Data.Predictive.Project project)
    {
        string filePath = Path.Combine(Paths.GetSpecialDirectoryPath(Paths.SpecialDirectoryType.Resource), "RouterModels.json");
        byte[] downloadedRouterModels;
        try
        {
            downloadedRouterModels = File.ReadAllBytes(filePath);
        }
        catch
        {
            downloadedRouterModels = null;
        }
        byte[] defaultRouterModels = PredictiveConfiguration.ParametersProvider.GetDefaultRouterModels();
        Version versionFile = PredictiveConfiguration.ParametersProvider.GetVersionFile(defaultRouterModels);
        if (downloadedRouterModels != null)
        {
            Version downloadedVersion = PredictiveConfiguration.ParametersProvider.GetVersionFile(downloadedRouterModels);
            if (versionFile < downloadedVersion)
            {
                defaultRouterModels = downloadedRouterModels;
                versionFile = downloadedVersion;
            }
        }
        byte[] routerModelsJSON = project.RouterModelsJSON;
        if (routerModelsJSON == null)
        {
            project.RouterModelsJSON = defaultRouterModels;
            project.MarkAsChanged(DateTime.UtcNow);
        }
        else
        {
            Version projectVersion;
            try
            {
                projectVersion = PredictiveConfiguration.ParametersProvider.GetVersionFile(routerModelsJSON);
            }
            catch
            {
                projectVersion = new Version();
            }
            if (versionFile > projectVersion)
            {
                project.RouterModelsJSON = defaultRouterModels;
                project.MarkAsChanged(DateTime.UtcNow);
            }
        }
        // If the project's router models fail to parse, the method falls back to the newest set
        // and tries once more; an exception from the retry is not caught.
        try
        {
            PredictiveConfiguration.ParametersProvider.DeserializeRouterModels(project.RouterModelsJSON);
        }
        catch (Exception exception)
        {
            LorlaTo.Root.Default.Debug.Log(ImportanceType.Warning, exception);
            project.RouterModelsJSON = defaultRouterModels;
            project.MarkAsChanged(DateTime.UtcNow);
            PredictiveConfiguration.ParametersProvider.DeserializeRouterModels(project.RouterModelsJSON);
        }
        filePath = Path.Combine(Paths.GetSpecialDirectoryPath(Paths.SpecialDirectoryType.Resource), "RouterModelPresets.json");
        try
        {
            if (File.Exists(filePath))
            {
                byte[] parameters = File.ReadAllBytes(filePath);
                PredictiveConfiguration.ParametersProvider.DeserializeRouterModelPresets(parameters);
            }
            else
            {
                LorlaTo.Root.Default.Debug.Log(ImportanceType.Warning, "File not found: " + filePath);
            }
        }
        catch (Exception exception2)
        {
            LorlaTo.Root.Default.Debug.Log(ImportanceType.Warning, exception2);
        }
    }

    /// <summary>
    /// Order matters. The view model is assigned before the step moves to Project, because only a
    /// move to ProjectList clears it. The panel is chosen last, once a project is present. Passing
    /// null returns to the list.
    /// </summary>
    public void LoadProjectForEdit(ProjectViewModel project)
    {
        if (project != null)
        {
            ProjectViewModel = project;
            PredictiveStepType = PredictiveStepType.Project;
            UpdateMapPanelType();
        }
        else
        {
            PredictiveStepType = PredictiveStepType.ProjectList;
        }
    }

    /// <summary>
    /// With no current project, the autosave path is cleared, autosaving is stopped with a zero
    /// interval, and the backup is deleted. A non-sample project is autosaved every five minutes to
    /// its own path. Samples leave the settings unchanged.
    /// </summary>
    private void AdjustAutoSaveProject()
    {
        if (m_ProjectManagement.ProjectCurrent == null)
        {
            AppSettings.Default.AutoSaveCurrentProjectFilePathPredictive = null;
            m_ProjectManagement.AutosavingTimeInterval = TimeSpan.Zero;
            m_ProjectManagement.DeleteBackup();
        }
        else if (!m_ProjectManagement.ProjectCurrent.IsSample)
        {
            AppSettings.Default.AutoSaveCurrentProjectFilePathPredictive = m_ProjectManagement.ProjectCurrent.FilePath;
            m_ProjectManagement.AutosavingTimeInterval = TimeSpan.FromMinutes(5.0);
        }
    }

    /// <summary>
    /// Refreshes the downloaded resource JSON. The stored version index is used as the baseline if
    /// the provider accepts it, and the built-in one otherwise. A fresh index is then fetched on a
    /// worker thread. If one comes back, the wall material and router model files are checked in
    /// parallel.
    /// </summary>
    private async void UpdateFilesJsonAsync()
    {
        string filePath = Path.Combine(Paths.GetSpecialDirectoryPath(Paths.SpecialDirectoryType.Resource), "JsonVersions.json");
        byte[] defaultParameters = PredictiveConfiguration.ParametersProvider.GetDefaultParameters();
        if (File.Exists(filePath))
        {
            byte[] storedParameters = File.ReadAllBytes(filePath);
            if (storedParameters != defaultParameters)
            {
                try
                {
                    if (PredictiveConfiguration.ParametersProvider.DeserializeParameters(storedParameters))
                    {
                        defaultParameters = storedParameters;
                    }
                }
                catch (Exception exception)
                {
                    LorlaTo.Root.Default.Debug.Log(ImportanceType.Warning, exception);
                }
            }
        }
        // The result is null only if the download failed or the provider rejected the new index.
        byte[] parametersBytes = await Task.Factory.StartNew(() => UpdateParametersFilesJson(defaultParameters));
        if (parametersBytes != null)
        {
            Task wallMaterialsTask = Task.Factory.StartNew(delegate
            {
                UpdateJson(Strings.Refs.PredictiveWallMaterials, "WallMaterials.json", parametersBytes);
            });
            Task routerModelsTask = Task.Factory.StartNew(delegate
            {
                UpdateJson(Strings.Refs.PredictiveRouterModels, "RouterModels.json", parametersBytes);
            });
            await Task.WhenAll(wallMaterialsTask, routerModelsTask);
        }
    }

    /// <summary>
    /// Downloads the version index. If it differs byte for byte from oldBytes, it is validated with
    /// the provider and written to the Resource directory, which is created if missing. A failed
    /// write is logged but the bytes are still returned. Identical bytes are returned without being
    /// validated again.
    /// </summary>
    private byte[] UpdateParametersFilesJson(byte[] oldBytes)
    {
        byte[] downloadedParameters;
        try
        {
            LorlaTo.Root.Default.Debug.Log(ImportanceType.Debug, "Downloading: JsonVersions.json");
            using WebClient webClient = new WebClient();
            downloadedParameters = webClient.DownloadData(Strings.Refs.PredictiveJsonVersions);
            LorlaTo.Root.Default.Debug.Log(ImportanceType.Debug, "Success downloading: JsonVersions.json");
        }
        catch (Exception ex)
        {
            downloadedParameters = null;
            LorlaTo.Root.Default.Debug.Log(ImportanceType.Warning, $"Failed downloading: {"JsonVersions.json"}. Reason: {ex}");
        }
        // An unchanged index skips validation and writing, so the returned bytes still lead to the
        // per-file checks.
        if (downloadedParameters != null && !downloadedParameters.SequenceEqual(oldBytes))
        {
            try
            {
                if (!PredictiveConfiguration.ParametersProvider.DeserializeParameters(downloadedParameters))
                {
                    downloadedParameters = null;
                }
            }
            catch (Exception exception)
            {
                downloadedParameters = null;
                LorlaTo.Root.Default.Debug.Log(ImportanceType.Warning, exception);
            }
            if (downloadedParameters != null)
            {
                try
                {
                    string specialDirectoryPath = Paths.GetSpecialDirectoryPath(Paths.SpecialDirectoryType.Resource);
                    string path = Path.Combine(specialDirectoryPath, "JsonVersions.json");
                    if (!Directory.Exists(specialDirectoryPath))
                    {
                        Directory.CreateDirectory(specialDirectoryPath);
                    }
                    LorlaTo.Root.Default.Debug.Log(ImportanceType.Debug, "Writing: JsonVersions.json");
                    File.WriteAllBytes(path, downloadedParameters);
                    LorlaTo.Root.Default.Debug.Log(ImportanceType.Debug, "Success writing: JsonVersions.json");
                }
                catch (Exception ex3)
                {
                    LorlaTo.Root.Default.Debug.Log(ImportanceType.Warning, $"Failed writing: {"JsonVersions.json"}. Reason: {ex3}");
                }
            }
        }
        return downloadedParameters;
    }

    /// <summary>
    /// Updates one resource file when the index lists a newer version for it than the local copy,
    /// or when there is no local copy. If the index has no entry for the file, nothing happens.
    /// </summary>
    private void UpdateJson(string url, string nameFile, byte[] parametersBytes)
    {
        byte[] downloadedJson;
        if (!PredictiveConfiguration.ParametersProvider.TryGetVersionFileFromParameters(parametersBytes, nameFile, out var parametersVersion))
        {
            return;
        }
        string specialDirectoryPath = Paths.GetSpecialDirectoryPath(Paths.SpecialDirectoryType.Resource);
        string path = Path.Combine(specialDirectoryPath, nameFile);
        bool isUpdateNeeded;
        if (File.Exists(path))
        {
            byte[] parameters = File.ReadAllBytes(path);
            Version versionFile = PredictiveConfiguration.ParametersProvider.GetVersionFile(parameters);
            isUpdateNeeded = parametersVersion > versionFile;
        }
        else
        {
            isUpdateNeeded = true;
        }
        if (!isUpdateNeeded)
        {
            return;
        }
        try
        {
            LorlaTo.Root.Default.Debug.Log(ImportanceType.Debug, "Downloading: " + nameFile);
            using WebClient webClient = new WebClient();
            downloadedJson = webClient.DownloadData(url);
            LorlaTo.Root.Default.Debug.Log(ImportanceType.Debug, "Success downloading: " + nameFile);
        }
        catch (Exception ex)
        {
            LorlaTo.Root.Default.Debug.Log(ImportanceType.Warning, $"Failed downloading: {nameFile}. Reason: {ex}");
            return;
        }
        Version downloadedVersion;
        try
        {
            downloadedVersion = PredictiveConfiguration.ParametersProvider.GetVersionFile(downloadedJson);
        }
        catch (Exception ex3)
        {
            LorlaTo.Root.Default.Debug.Log(ImportanceType.Warning, ex3);
            return;
        }
        // The download is written only if it reports exactly the version the index announced.
        // Example: the index says 1.4 and the server file says 1.3, so nothing is written.
        if (parametersVersion == downloadedVersion)
        {
            if (!Directory.Exists(specialDirectoryPath))
            {
                Directory.CreateDirectory(specialDirectoryPath);
            }
            try
            {
                LorlaTo.Root.Default.Debug.Log(ImportanceType.Debug, "Writing: " + nameFile);
                File.WriteAllBytes(path, downloadedJson);
                LorlaTo.Root.Default.Debug.Log(ImportanceType.Debug, "Success writing: " + nameFile);
            }
            catch (Exception ex2)
            {
                LorlaTo.Root.Default.Debug.Log(ImportanceType.Warning, $"Failed writing: {nameFile}. Reason: {ex2}");
            }
        }
    }

    /// <summary>
    /// Opens the heatmap if the current snapshot has anything checked, and the routers panel
    /// otherwise. A missing zone or snapshot gives null, which reads as false.
    /// </summary>
    private void UpdateMapPanelType()
    {
        bool? isAnyChecked = m_ProjectViewModel.ZoneCurrent?.SnapshotCurrent?.Prototype.IsAnyChecked;
        if (isAnyChecked.GetValueOrDefault())
        {
            m_ProjectViewModel.MapPanelType = MapPanelType.Heatmap;
        }
        else
        {
            m_ProjectViewModel.MapPanelType = MapPanelType.Routers;
        }
    }

    private void UpdateCaptionPostfix()
    {
        // The dirty marker is never shown for samples. With no current project the postfix is
        // null.
        CaptionPostfix = m_ProjectManagement.ProjectCurrent != null ? BuildCaptionPostfixForProjectParameters(m_ProjectManagement.ProjectCurrent.Name, !m_ProjectManagement.ProjectCurrent.IsSample && m_ProjectManagement.ProjectCurrent.HasChanges) : null;
    }

    private void ProjectData_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
    {
        if (sender is Core.Data.Predictive.Project project)
        {
            switch (args.PropertyName)
            {
                // Editing a sample shows the notice that sample changes cannot be saved, then
                // refreshes the caption.
                case "HasChanges":
                    if (project.HasChanges && project.IsSample)
                    {
                        LorlaTo.Root.Default.ShowSampleProjectNotification();
                    }
                    UpdateCaptionPostfix();
                    break;
                case "Name":
                    UpdateCaptionPostfix();
                    break;
            }
        }
    }

    /// <summary>
    /// Going back leads to calibration only if a calibration view model is still held; otherwise
    /// the request is ignored.
    /// </summary>
    private void ProjectViewModel_Previous(object sender, EventArgs args)
    {
        if (m_CalibratingViewModel != null)
        {
            PredictiveStepType = PredictiveStepType.Calibrating;
        }
    }

    private void ProjectViewModel_AddNewZone(object sender, EventArgs args)
    {
        // The feature check receives the zone count as it would be after adding one.
        if (LorlaTo.Root.Default.Features.ZoneCreation(enabled: true, AppearanceType.Predictive, m_ProjectManagement.ProjectCurrent.IsSample, m_ProjectManagement.ProjectCurrent.Zones.Count + 1))
        {
            // Existing zone names are passed in so the dialog can avoid duplicates. Analytics are
            // recorded only for non-sample projects.
            ProjectCreationViewModel projectCreationViewModel = new ProjectCreationViewModel(AppearanceType.Predictive, m_ProjectManagement.ProjectCurrent.Zones.Select((ZoneBase o) => o.Name).ToList(), m_ProjectManagement.ProjectCurrent.IsSample, false);
            if (!m_ProjectManagement.ProjectCurrent.IsSample)
            {
                LorlaTo.Root.Default.Analytics.ZoneCreationBegin();
            }
            if (LorlaTo.Root.Default.Router.OpenDialogWindow<ProjectCreationWindow>(projectCreationViewModel))
            {
                AddNewZone(projectCreationViewModel);
            }
        }
    }

    /// <summary>
    /// Builds a zone from the dialog, adds it to the project, makes it current, and starts
    /// calibration for a map or layout editing for a layout. The project's change flag is saved
    /// beforehand in the zone's OldHasChanges, so Cancel can restore it.
    /// </summary>
    private void AddNewZone(ProjectCreationViewModel vm)
    {
        bool hasChanges = m_ProjectManagement.ProjectCurrent.HasChanges;
        Core.Data.Predictive.Zone zone = new Core.Data.Predictive.Zone(m_ProjectViewModel.Prototype)
        {
            Name = Naming.Revise(vm.IsFirstZoneInProject ? Strings.DocHelper.GetDefaultZoneName() : vm.Name, (from o in m_ProjectViewModel.Prototype.Zones
                select o.Name), true, null, false, Naming.Rule.Zone)
        };
        zone.Description = (vm.IsFirstZoneInProject ? string.Empty : vm.Description);
        zone.Map = vm.MapSource;
        zone.MapScale = vm.MapImageScale.GetIn(BaseFramework.Core.Data.LengthType.Pixel).Value;
        // Size in map units is pixels divided by the scale. Example: an image 2000 px wide at 50
        // px per unit gives a width of 40.
        zone.Width = zone.Map.Image.PixelWidth / zone.MapScale;
        zone.Height = zone.Map.Image.PixelHeight / zone.MapScale;
        // For a layout, the width and height entered in the dialog replace the image-derived size.
        if (vm.MapTypeCurrent == MapType.Layout)
        {
            zone.Width = vm.Width.Value;
            zone.Height = vm.Height.Value;
        }
        zone.MarkAsCompleted();
        m_ProjectViewModel.Prototype.Zones.Add(zone);
        // Adding to Prototype.Zones is expected to produce a matching ZoneViewModel in the project
        // view model, which is looked up here.
        ZoneViewModel creatingZone = m_ProjectViewModel.Zones.FirstOrDefault((ZoneViewModel o) => o.Prototype == zone);
        creatingZone.IsCreatedZone = true;
        creatingZone.OldHasChanges = hasChanges;
        m_ProjectViewModel.ZoneCurrent = creatingZone;
        switch (vm.MapTypeCurrent)
        {
            case MapType.Map:
                creatingZone.IsAvailableCalibrating = true;
                // The zone is calibrated against its own map. The Continue handler later moves on
                // to the Project step.
                CalibratingViewModel = new CalibratingViewModel(zone, new MapViewBundle(zone.Map));
                PredictiveStepType = PredictiveStepType.Calibrating;
                break;
            case MapType.Layout:
                m_ProjectViewModel.MapPanelType = MapPanelType.Layout;
                PredictiveStepType = PredictiveStepType.Project;
                break;
        }
    }

    /// <summary>
    /// Once calibration is finished, editing starts on the layout panel. The calibration view model
    /// is kept so Previous can return to it.
    /// </summary>
    private void CalibratingViewModel_Continue(object sender, EventArgs args)
    {
        if (sender is CalibratingViewModel calibratingViewModel)
        {
            if (!m_ProjectViewModel.Prototype.IsSample)
            {
                LorlaTo.Root.Default.Analytics.ZoneMapCalibrationEnd(calibratingViewModel.IsDefaultChanged);
            }
            m_ProjectViewModel.MapPanelType = MapPanelType.Layout;
            PredictiveStepType = PredictiveStepType.Project;
        }
    }

    /// <summary>
    /// Handles Cancel for the current step. During calibration, after confirmation, a new zone in a
    /// project that has others is removed and the previous change flag restored; a new project's
    /// only zone returns to the list instead. On the layout panel it discards the new zone or
    /// reverts the wall edits. On the map panels it closes the project.
    /// </summary>
    private void Cancel()
    {
        switch (m_PredictiveStepType)
        {
            case PredictiveStepType.Calibrating:
            {
                if (LorlaTo.Root.Default.Router.OpenDgBox(DgBox.GetUnsavedZoneInfoViewModel()) != DgBoxButtonResult.YesOrOk)
                {
                    break;
                }
                if (m_ProjectViewModel.Zones.Count > 1)
                {
                    bool oldHasChanges = m_ProjectViewModel.ZoneCurrent.OldHasChanges;
                    if (m_ProjectViewModel.Prototype.Zones.Contains(m_CalibratingViewModel.Data))
                    {
                        ZoneViewModel value = m_ProjectViewModel.Zones.FirstOrDefault((ZoneViewModel z) => z.Prototype == m_CalibratingViewModel.Data);
                        // The current zone is switched before the new zone is removed and
                        // disposed, so it never refers to a disposed zone.
                        m_ProjectViewModel.ZoneCurrent = m_ProjectViewModel.Zones.First();
                        m_ProjectViewModel.Prototype.Zones.Remove(m_CalibratingViewModel.Data);
                        value.Dispose();
                        m_CalibratingViewModel.Data.Dispose();
                        CalibratingViewModel = null;
                        // Without routers on the snapshot of the zone now current, the heatmap is
                        // pointless, so the routers panel opens instead.
                        m_ProjectViewModel.MapPanelType = (m_ProjectViewModel.ZoneCurrent?.SnapshotCurrent?.Routers.Count > 0) ? MapPanelType.Heatmap : MapPanelType.Routers;
                    }
                    m_ProjectViewModel.Prototype.HasChanges = oldHasChanges;
                    PredictiveStepType = PredictiveStepType.Project;
                }
                else
                {
                    PredictiveStepType = PredictiveStepType.ProjectList;
                }
                break;
            }
            case PredictiveStepType.Project:
            {
                switch (m_ProjectViewModel.MapPanelType)
                {
                    case MapPanelType.Layout:
                        // The discard prompt appears only if there is something to lose: a zone
                        // created in this session, or wall changes.
                        if ((!m_ProjectViewModel.ZoneCurrent.IsCreatedZone && !m_ProjectViewModel.ZoneCurrent.WallsCurrent.HasChanges) || LorlaTo.Root.Default.Router.OpenDgBox(DgBox.GetUnsavedZoneInfoViewModel()) == DgBoxButtonResult.YesOrOk)
                        {
                            // Cancelling the layout of a project created in this session returns
                            // to the list, which disposes it.
                            if (m_ProjectViewModel.IsCreatedProject)
                            {
                                PredictiveStepType = PredictiveStepType.ProjectList;
                                break;
                            }
                            if (m_ProjectViewModel.ZoneCurrent.IsCreatedZone)
                            {
                                bool oldHasChanges2 = m_ProjectViewModel.ZoneCurrent.OldHasChanges;
                                if (m_ProjectViewModel.Prototype.Zones.Contains(m_ProjectViewModel.ZoneCurrent.Prototype))
                                {
                                    ZoneViewModel zoneCurrent = m_ProjectViewModel.ZoneCurrent;
                                    Core.Data.Predictive.Zone prototype = zoneCurrent.Prototype;
                                    m_ProjectViewModel.ZoneCurrent = m_ProjectViewModel.Zones.First();
                                    m_ProjectViewModel.Prototype.Zones.Remove(prototype);
                                    zoneCurrent.Dispose();
                                    prototype.Dispose();
                                    CalibratingViewModel = null;
                                    m_ProjectViewModel.MapPanelType = (m_ProjectViewModel.ZoneCurrent?.SnapshotCurrent?.Routers.Count > 0) ? MapPanelType.Heatmap : MapPanelType.Routers;
                                }
                                m_ProjectViewModel.Prototype.HasChanges = oldHasChanges2;
                                PredictiveStepType = PredictiveStepType.Project;
                            }
                            else
                            {
                                bool oldHasChanges2 = m_ProjectViewModel.ZoneCurrent.OldHasChanges;
                                if (m_ProjectViewModel.ZoneCurrent.WallsCurrent.HasChanges)
                                {
                                    // Walls of an existing zone are reverted only when edited. The
                                    // action history is then cleared back to its break point and
                                    // the previous panel restored.
                                    m_ProjectViewModel.ZoneCurrent.UpdatedWalls();
                                }
                                m_ProjectViewModel.ZoneCurrent.Prototype.ActionHistory.ClearToBreakPointList();
                                m_ProjectViewModel.Prototype.HasChanges = oldHasChanges2;
                                m_ProjectViewModel.MapPanelType = m_ProjectViewModel.OldMapPanelType;
                            }
                        }
                        break;
                    case MapPanelType.Routers:
                    case MapPanelType.Heatmap:
                    case MapPanelType.Report:
                        // On the map panels, Cancel behaves like closing the project, including
                        // the Save prompt.
                        CloseProject();
                        break;
                }
                break;
            }
        }
    }
}
