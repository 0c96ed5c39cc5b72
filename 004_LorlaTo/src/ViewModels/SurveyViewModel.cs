/*
 * Drives the survey part of the application: it switches between a start page, a zone-building
 * wizard and a project page, and opens, imports, saves, exports and closes survey projects through
 * the shared ProjectManagement. Building a zone runs in steps. CreateProjectNew or CreateZoneNew
 * fills the m_Build fields and opens a calibration page for a Png map or a paint page for a blank
 * one, and either page hands over to a data point page whose go-next handler completes the zone
 * and loads the project. Page changes are made by setting PartTypeCurrent. Opening, importing and
 * saving run their file work inside a cancellable wait window. LoadProjectForEdit makes a project
 * current on the page and in ProjectManagement and adjusts autosave.
 */
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Utilities;
using BaseFramework.ViewModels;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Resources.Projects;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;
using LorlaTo.Views.Controls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Doc = LorlaTo.Resources.Strings.Doc;
using SurveyConfiguration = LorlaTo.SurveyConfiguration;


namespace LorlaTo.ViewModels
{	
	/// <summary>
	/// View-model for the survey root view of the application.
	/// </summary>
	public class SurveyViewModel : MainPageViewModel
	{
		#region Constructor

		/// <summary>
		/// Initializes new instance of the SurveyViewModel class.
		/// </summary>
		public SurveyViewModel()
		{
			// Kept so the instance methods use the ProjectManagement object that the static
			// TrySaveProject and TryOpenProject reach through SurveyConfiguration.
			m_ProjectManagement = SurveyConfiguration.ProjectManagement;

			// Assigned to the field, not the property, so no PropertyChanged is raised and
			// CanChangeActivity is not touched here.
			m_PartTypeCurrent = SurveyPartType.StartPage;

			// The start page receives CreateProject so it can start the new-project flow itself.
			m_StartPage = new SurveyStartPageViewModel(main: this, create: CreateProject);

			// The three wizard pages exist only while a zone is being built: they are created by
			// CreateProjectNew, CreateZoneNew or a go-next handler, and disposed and nulled again
			// when the wizard ends or is abandoned.
			m_PaintPageViewModel = null;
			m_CalibrationPageViewModel = null;
			m_DataPointPageViewModel = null;

			m_ProjectPage = new SurveyProjectPage(main: this);

			// Other properties
			m_BuildProject = null;
			// Together with m_BuildProject these hold the zone under construction; they are set by
			// CreateProjectNew or CreateZoneNew and read by the page handlers and ExportMap.
			m_BuildZone = null;
			m_BuildSurveyProject = null;
			m_IsFirstZoneBuilding = true;

			// Set up properties
			SurveyProjectDetailsHelper.StartPage = m_StartPage;

			// ProjectName and HasChanges changes on the page refresh the window caption, and its
			// zone requests start CreateZoneNew.
			m_ProjectPage.PropertyChanged += ProjectPage_PropertyChanged;
			m_ProjectPage.ZoneCreationRequested += ProjectPage_ZoneCreationRequested;
		}

		/// <summary>
		/// Gets the parent project management object.
		/// </summary>
		
		private readonly ProjectManagement m_ProjectManagement;
		/// <summary>
		/// Gets the type of the current page.
		/// </summary>
		
		private SurveyPartType m_PartTypeCurrent;
		/// <summary>
		/// Gets the start page.
		/// </summary>
		
		private readonly SurveyStartPageViewModel m_StartPage;
		/// <summary>
		/// Gets the main map page.
		/// </summary>
		
		private SurveyPaintPageViewModel m_PaintPageViewModel;
		/// <summary>
		/// Exists during a Png-map wizard; GoBack and the go-next handler test it before the paint
		/// page when choosing which page to return to or dispose.
		/// </summary>
		private SurveyCalibrationPageViewModel m_CalibrationPageViewModel;
		/// <summary>
		/// Exists only on the last wizard step; its go-next event completes the zone.
		/// </summary>
		private SurveyDataPointPageViewModel m_DataPointPageViewModel;
		/// <summary>
		/// Gets the project page.
		/// </summary>
		
		private readonly SurveyProjectPage m_ProjectPage;
		#endregion

		#region Logical tree

		/// <summary>
		/// Project that receives the zone being built: a fresh Project from CreateProjectNew or the
		/// current project from CreateZoneNew; nulled once the zone is added.
		/// </summary>
		private LorlaTo.Core.Data.Survey.Project m_BuildProject;
		private LorlaTo.Core.Data.Survey.Zone m_BuildZone;
		/// <summary>
		/// Non-null only when a zone is added to an already loaded project, so completion reuses
		/// that view-model instead of wrapping m_BuildProject in a new one.
		/// </summary>
		private ProjectViewModel m_BuildSurveyProject;
		/// <summary>
		/// True while the first zone of a new project is built, false when adding a zone to an
		/// existing one.
		/// </summary>
		private bool m_IsFirstZoneBuilding;

		/// <summary>
		/// Gets a value indicating whether project support featured.
		/// </summary>
		public override bool IsProjectSupportEnabled => true;
		#endregion

		#region Properties

		/// <summary>
		/// Gets the type of the current build part.
		/// </summary>
		public SurveyPartType PartTypeCurrent
		{
			get { return m_PartTypeCurrent; }
			set
			{
				// Rejects values outside the enum, for example a cast (SurveyPartType)99, before
				// any state changes.
				if (!Enum.IsDefined(typeof(SurveyPartType), value))
				{
					throw new PropertyAssignmentException(value, nameof(PartTypeCurrent));
				}

				if (m_PartTypeCurrent != value)
				{
					m_PartTypeCurrent = value;
					RaisePropertyChangedEvent(nameof(PartTypeCurrent));
					// Activity switching is allowed only while the start page is shown, so the
					// wizard and project pages lock it.
					CanChangeActivity = m_PartTypeCurrent == SurveyPartType.StartPage;
				}
			}
		}

		/// <summary>
		/// Gets the current survey main page view model.
		/// </summary>
		public SurveyStartPageViewModel StartPage => m_StartPage;

		/// <summary>
		/// Gets the current survey view model for creating operation of the map path.
		/// </summary>
		public SurveyPaintPageViewModel PaintPageViewModel => m_PaintPageViewModel;
		public SurveyCalibrationPageViewModel CalibrationPageViewModel => m_CalibrationPageViewModel;
		public SurveyDataPointPageViewModel DataPointPageViewModel => m_DataPointPageViewModel;

		/// <summary>
		/// Gets the current survey project page.
		/// </summary>
		public SurveyProjectPage ProjectPage => m_ProjectPage;

		/// <summary>
		/// Gets the command for project creating.
		/// </summary>
		public ICommand CreateProjectCommand => Cmd.Create(() => CreateProject());

		/// <summary>
		/// Gets the command for backing to previous window.
		/// </summary>
		public ICommand GoBackCommand => Cmd.Create(() =>
		{
			// Only the three wizard pages can go back; on the start or project page the command
			// does nothing.
			if (m_PartTypeCurrent == SurveyPartType.PaintPage
					|| m_PartTypeCurrent == SurveyPartType.CalibrationPage
					|| m_PartTypeCurrent == SurveyPartType.DataPointPage)
			{
				// Button1 confirms discarding the unfinished zone; any other answer keeps the
				// wizard open.
				if (Root.Default.Router.OpenDgBox(DgBox.GetUnsavedZoneInfoViewModel()) == DgBoxButtonResult.Button1)
				{
					// A new project has no zones until the zone is completed, so it returns to the
					// start page, while adding a zone to a loaded project returns to its project
					// page.
					PartTypeCurrent = m_BuildProject.Zones.Count == 0 ? SurveyPartType.StartPage : SurveyPartType.ProjectPage;

					// Each page is unsubscribed before Dispose so a disposed page cannot call back
					// into this view-model, and the property event lets bound views drop it.
					if (m_DataPointPageViewModel != null)
					{
						m_DataPointPageViewModel.GoBackRequested -= DataPointPageViewModel_GoBackRequested;
						m_DataPointPageViewModel.GoNextRequested -= DataPointPageViewModel_GoNextRequested;
						m_DataPointPageViewModel.Dispose();
						m_DataPointPageViewModel = null;
						RaisePropertyChangedEvent(nameof(DataPointPageViewModel));
					}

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
		});

		/// <summary>
		/// Gets the command for opening project.
		/// </summary>
		public ICommand OpenProjectCommand => Cmd.Create(() =>
		{
			// The filter accepts both extensions; the chosen file goes through ImportProject,
			// which stores a copy under a generated path.
			if (Root.Default.Router.OpenFileOpeningBrowserDialog(new DgFilter(Doc.FileFilter_SurveyProject, "*.netspw;*.netspu"), out string filepath))
			{
				ImportProject(filepath);
			}
		});

		/// <summary>
		/// Gets a value indicating whether something project is loaded.
		/// </summary>
		public override bool HasLoadedProject => m_ProjectPage.Project != null;

		/// <summary>
		/// Gets a value indicating whether project can be saved.
		/// </summary>
		public override bool CanSaveProject => m_ProjectPage.Project != null
				&& !m_ProjectPage.Project.Prototype.IsSample
				&& m_ProjectPage.Project.Prototype.FilePath != null;

		/// <summary>
		/// Gets a value indicating whether project can be exported.
		/// </summary>
		public override bool CanExportProject => m_ProjectPage.Project != null;

		/// <summary>
		/// Gets a value indicating whether map can be exported.
		/// </summary>
		public override bool CanExportMap => m_PartTypeCurrent == SurveyPartType.PaintPage
				|| m_PartTypeCurrent == SurveyPartType.CalibrationPage
				|| m_PartTypeCurrent == SurveyPartType.DataPointPage
				|| m_PartTypeCurrent == SurveyPartType.ProjectPage;

		/// <summary>
		/// Gets a value indicating whether report can be exported.
		/// </summary>
		public override bool CanExportReport
		{
			get
			{
				// A null at any link means there is no snapshot and export is allowed; otherwise
				// active surveying, busy visualizing or enabled cutting blocks it.
				var snapshot = m_ProjectPage.Project?.ZoneCurrent?.SnapshotCurrent;
				return snapshot == null || !(snapshot.IsSurveyingEnabled
						|| snapshot.VisualizingViewModel.IsBusy
						|| snapshot.Parent.CuttingViewModel.IsEnabled);
			}
		}

		/// <summary>
		/// Gets a value indicating whether project details can be opened.
		/// </summary>
		public override bool CanOpenProjectDetails => m_PartTypeCurrent == SurveyPartType.ProjectPage;

		/// <summary>
		/// Gets a value indicating whether the model is busy.
		/// </summary>
		public override bool IsBusy => m_ProjectPage.Project?.ZoneCurrent?.SnapshotCurrent?.VisualizingViewModel.IsBusy == true;

		#endregion

		#region Commands

		/// <summary>
		/// Gets the command for project exporting.
		/// </summary>
		public ICommand ExportProjectCommand => Cmd.Create(
				(ProjectViewModel project) =>
				{
					if (project != null)
					{
						Root.Default.Router.OpenDialogWindow<SurveyExportProjectWindow>(
								new SurveyProjectExporter(project));
					}
				},
				(ProjectViewModel project) =>
				{
					// The command parameter is the project to export, and cutting on its current
					// zone must be off.
					return project != null
							&& !project.ZoneCurrent.CuttingViewModel.IsEnabled;
				});

		/// <summary>
		/// Gets the command for project closing.
		/// </summary>
		public ICommand CloseProjectCommand => Cmd.Create(() => CloseProject());

		/// <summary>
		/// Gets a value indicating whether is the first zone building.
		/// </summary>
		public bool IsFirstZoneBuilding
		{
			get { return m_IsFirstZoneBuilding; }
			private set
			{
				if (m_IsFirstZoneBuilding != value)
				{
					m_IsFirstZoneBuilding = value;
					RaisePropertyChangedEvent(nameof(IsFirstZoneBuilding));
				}
			}
		}
		#endregion

		#region General methods

		/// <summary>
		/// Gets all supported extensions for the model.
		/// </summary>
		/// <returns>The supported file extensions.</returns>
		public override IEnumerable<string> GetSupportedExtensions()
		{
			// Opening accepts both extensions; TrySaveProject writes only the second.
			yield return ".netspw";
			yield return ".netspu";
		}

		/// <summary>
		/// Opens project information dialog window.
		/// </summary>
		public override void OpenProjectDetails()
		{
			// Reads ProjectCurrent through SurveyConfiguration, the same object the constructor
			// stores in m_ProjectManagement.
			SurveyProjectDetailsHelper.OpenWindowFor(SurveyConfiguration.ProjectManagement.ProjectCurrent);
		}

		/// <summary>
		/// Creates new project.
		/// </summary>
		public override void CreateProject()
		{
			CreateProjectNew();
		}

		/// <summary>
		/// Creates new project.
		/// </summary>
		private void CreateProjectNew()
		{
			// Features.ProjectCreation can refuse the flow, in which case nothing changes.
			if (Root.Default.Features.ProjectCreation(true, AppearanceType.Case2))
			{
				// Existing project names from the start page are passed so the dialog can check
				// the new name against them.
				var creationModel = new ProjectCreationViewModel(AppearanceType.Case2,
						m_StartPage.ProjectNameScope.GetAllStrings());
				Root.Default.Analytics.ProjectCreationBegin();
				// Building starts only when the dialog is accepted; cancelling leaves every field
				// as it was.
				if (Root.Default.Router.OpenDialogWindow<ProjectCreationWindow>(creationModel))
				{
					IsFirstZoneBuilding = true;

					// Cleared so DataPointPageViewModel_GoNextRequested wraps the new Project in a
					// fresh ProjectViewModel.
					m_BuildSurveyProject = null;

					// Create the project's object prototype
					m_BuildProject = new Project(SurveyConfiguration.ProjectManagement)
					{
						Name = creationModel.Name,
						Description = creationModel.Description,
						FilePath = GenerateUniqueFilePath(AppearanceType.Case2),
					};
					// The project is marked completed and stamped as changed at the current UTC
					// time before any zone exists.
					m_BuildProject.MarkAsCompleted();
					m_BuildProject.MarkAsChanged(DateTime.UtcNow);

					// Create a zone object prototype
					m_BuildZone = new Zone(m_BuildProject)
					{
						Name = DocHelper.GetDefaultZoneName(),
						Description = string.Empty
					};

					// Handle action
					switch (creationModel.MapTypeCurrent)
					{
						// A Png map must first be calibrated; a blank map is drawn on the paint
						// page. Either page raises GoNextRequested to reach the data point step.
						// Any other map type leaves PartTypeCurrent unchanged.
						case MapType.Png:
						{
							m_CalibrationPageViewModel = new SurveyCalibrationPageViewModel(
									new MapViewBundle(creationModel.MapSource),
									creationModel.MapImageScale);
							m_CalibrationPageViewModel.GoNextRequested += CalibrationPageViewModel_GoNextRequested;
							// The page view-model is created and announced before the page switch,
							// so its property is already set when PartTypeCurrent changes.
							RaisePropertyChangedEvent(nameof(CalibrationPageViewModel));

							PartTypeCurrent = SurveyPartType.CalibrationPage;
							break;
						}

						case MapType.Blank:
						{
							// The paint page gets its own export-map command, which calls
							// ExportMap and checks CanExportMap.
							m_PaintPageViewModel = new SurveyPaintPageViewModel(
									new MapViewBundle(creationModel.MapSource),
									creationModel.MapImageScale,
									Cmd.Create(() => ExportMap(), () => CanExportMap));
							m_PaintPageViewModel.GoNextRequested += PaintPageViewModel_GoNextRequested;
							RaisePropertyChangedEvent(nameof(PaintPageViewModel));

							PartTypeCurrent = SurveyPartType.PaintPage;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates new zone.
		/// </summary>
		private void CreateZoneNew()
		{
			// The limit check gets the zone count the project would reach, e.g. 3 when two zones
			// exist, plus whether it is a sample.
			if (Root.Default.Features.ZoneCreation(true, AppearanceType.Case2,
					m_ProjectManagement.ProjectCurrent.IsSample, m_ProjectManagement.ProjectCurrent.Zones.Count + 1))
			{
				// Keeping the loaded view-model makes completion reload the same ProjectViewModel,
				// now holding the new zone.
				m_BuildSurveyProject = m_ProjectPage.Project;
				m_BuildProject = m_ProjectManagement.ProjectCurrent;

				// Create a zone object prototype
				m_BuildZone = new Zone(m_BuildProject);

				// Existing zone names form the name scope here; the extra arguments pass the
				// sample state and false.
				var creationModel = new ProjectCreationViewModel(AppearanceType.Case2,
						m_ProjectManagement.ProjectCurrent.Zones.Select(o => o.Name).ToList(),
						m_BuildProject.IsSample, false);
				// Analytics events are skipped for sample projects, here and in the page handlers.
				if (!m_BuildProject.IsSample)
				{
					Root.Default.Analytics.ZoneCreationBegin();
				}
				// If this dialog is cancelled, the build fields set above stay as they are and no
				// page changes.
				if (Root.Default.Router.OpenDialogWindow<ProjectCreationWindow>(creationModel))
				{
					IsFirstZoneBuilding = false;

					// Setup building project
					m_BuildZone.Name = creationModel.Name;
					m_BuildZone.Description = creationModel.Description;

					// Handle action
					switch (creationModel.MapTypeCurrent)
					{
						case MapType.Png:
						{
							m_CalibrationPageViewModel = new SurveyCalibrationPageViewModel(
									new MapViewBundle(creationModel.MapSource),
									creationModel.MapImageScale);
							m_CalibrationPageViewModel.GoNextRequested += CalibrationPageViewModel_GoNextRequested;
							RaisePropertyChangedEvent(nameof(CalibrationPageViewModel));

							PartTypeCurrent = SurveyPartType.CalibrationPage;
							break;
						}

						case MapType.Blank:
						{
							m_PaintPageViewModel = new SurveyPaintPageViewModel(
									new MapViewBundle(creationModel.MapSource),
									creationModel.MapImageScale,
									Cmd.Create(() => ExportMap(), () => CanExportMap));
							m_PaintPageViewModel.GoNextRequested += PaintPageViewModel_GoNextRequested;
							RaisePropertyChangedEvent(nameof(PaintPageViewModel));

							PartTypeCurrent = SurveyPartType.PaintPage;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Imports project from the file without opening for edit.
		/// </summary>
		/// <param name="filepath">The path to the project file.</param>
		public override void ImportProject(string filepath)
		{
			// A null path is rejected with a ParameterException before any dialog opens.
			if (filepath == null)
			{
				throw new ParameterException(nameof(filepath), filepath);
			}

			if (Root.Default.Features.ProjectView(true, AppearanceType.Case2))
			{
				// The token source is shared with the wait window, which can cancel the import.
				CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
				var waitResult = Root.Default.Router.OpenWaitWindow(Doc.Wait_Caption_Default,
						string.Format(Doc.Wait_Text_OpeningProjectFormat, Path.GetFileName(filepath)),
						string.Empty, true, cancellationTokenSource,
						(Func<string, CancellationToken, ProjectViewModel>)((string x, CancellationToken token) =>
						{
							// Runs inside the wait window: the file is imported, its name revised
							// against the start page's known names, given a generated file path,
							// written there with ExportProject and marked unchanged, so the user's
							// chosen file is only read.
							var p = (Project)SurveyConfiguration.ProjectManagement.ImportProject(x, token);
							p.Name = Naming.Revise(p.Name, this.m_StartPage.ProjectNameScope.GetAllStrings());
							p.FilePath = GenerateUniqueFilePath(AppearanceType.Case2);
							p.LastOpeningTime = DateTime.UtcNow;
							SurveyConfiguration.ProjectManagement.ExportProject(p, p.FilePath, token);
							p.HasChanges = false;
							return new ProjectViewModel(p);
						}),
						filepath, cancellationTokenSource.Token);
				// A cancelled import leads to no action and no message; a failure shows either the
				// version prompt or a general error.
				if (!waitResult.IsOperationFailed)
				{
					if (!waitResult.IsOperationCancelled)
					{
						// Convert and set up as current project
						ProjectViewModel surveyProject = (ProjectViewModel)waitResult.Result;
						Root.Default.Analytics.ProjectImport();
						// Loaded without the changes flag because the copy was just written.
						LoadProjectForEdit(surveyProject);
						// Passes null instead of a found element, unlike SaveProject, since the
						// copy has a new path.
						this.m_StartPage.UpdateExplorerElement(
								this.m_StartPage.CreateProjectCardFrom(surveyProject, null));
					}
				}
				else if (waitResult.OperationFailureDetails is ProjectImportingException opException
						&& opException.ErrorType == ProjectImportingErrorType.WrongFormatVersion)
				{
					// Button1 on the wrong-version prompt starts the update check if that command
					// exists.
					if (Root.Default.Router.OpenDgBox(DgBox.GetOpenProjectWrongVersionErrorViewModel())
							== DgBoxButtonResult.Button1)
					{
						Root.Default.CheckForUpdatesCommand?.Execute(null);
					}
				}
				else
				{
					Root.Default.Router.OpenDgBox(DgBox.GetOpenProjectErrorViewModel());
				}
			}
		}

		/// <summary>
		/// Opens the project as if for auto save.
		/// </summary>
		/// <param name="filepath">The path to the project file.</param>
		public void OpenProject_AutoSave(string filepath)
		{
			// Unlike ImportProject, the project keeps the autosave path from settings and is
			// marked changed, so the restored project shows unsaved work and nothing is written at
			// load time.
			ProjectViewModel Import(string x, CancellationToken token)
			{
				var p = (Project)SurveyConfiguration.ProjectManagement.ImportProject(x, token);
				p.FilePath = AppSettings.Default.AutoSaveCurrentProjectFilePathSurvey;
				p.LastOpeningTime = DateTime.UtcNow;
				p.MarkAsChanged(DateTime.UtcNow);
				return new ProjectViewModel(p);
			}

			if (filepath == null)
			{
				throw new ParameterException(nameof(filepath), filepath);
			}

			if (Root.Default.Features.ProjectView(true, AppearanceType.Case2))
			{
				CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
				// The wait text is formatted with an empty name rather than the file name.
				var waitResult = Root.Default.Router.OpenWaitWindow(Doc.Wait_Caption_Default,
						string.Format(Doc.Wait_Text_OpeningProjectFormat, string.Empty),
						string.Empty, true, cancellationTokenSource,
						(Func<string, CancellationToken, ProjectViewModel>)Import,
						filepath, cancellationTokenSource.Token);
				if (!waitResult.IsOperationFailed)
				{
					if (!waitResult.IsOperationCancelled)
					{
						// Convert and set up as current project
						ProjectViewModel surveyProject = (ProjectViewModel)waitResult.Result;
						// hasChanges true keeps the restored project marked as changed after
						// loading.
						LoadProjectForEdit(surveyProject, true);
					}
				}
				else if (waitResult.OperationFailureDetails is ProjectImportingException opException
						&& opException.ErrorType == ProjectImportingErrorType.WrongFormatVersion)
				{
					if (Root.Default.Router.OpenDgBox(DgBox.GetOpenProjectWrongVersionErrorViewModel())
							== DgBoxButtonResult.Button1)
					{
						Root.Default.CheckForUpdatesCommand?.Execute(null);
					}
				}
				else
				{
					Root.Default.Router.OpenDgBox(DgBox.GetOpenProjectErrorViewModel());
				}
			}
		}

		/// <summary>
		/// Tries to open the model from the general model.
		/// </summary>
		/// <param name="element">The instance of the general model.</param>
		/// <param name="model">If operation succeeded, the model is returned; otherwise <b>null</b>.</param>
		/// <returns><b>True</b> if operation succeeded.</returns>
		public static bool TryOpenProject(ExplorerElementViewModel element, out ProjectViewModel model)
		{
			ProjectViewModel Import(string filepath, CancellationToken token)
			{
				// A sample is first extracted to a temporary file and imported from there; tempRef
				// then stays non-null and marks the project as a sample.
				if (AppSampleProjects.TryExtractSampleProject(
						AppSampleProjects.SectionType.Survey, filepath, out AppSampleProjects.SampleProjectRef tempRef,
						Root.Default.Debug))
				{
					filepath = tempRef.FilePath;
				}
				var p = (Project)SurveyConfiguration.ProjectManagement.ImportProject(filepath, token);
				// FilePath is the path actually read, which for a sample is the temporary copy.
				p.FilePath = filepath;
				p.LastOpeningTime = DateTime.UtcNow;
				p.HasChanges = false;
				p.IsSample = tempRef != null;
				// The temporary reference is disposed once the import has finished.
				tempRef?.Dispose();
				return new ProjectViewModel(p);
			}

			if (element == null)
			{
				throw new ParameterException(nameof(element), element);
			}

			// model stays null when the feature check refuses, the user cancels or the import
			// fails, so the method returns false in each of these cases.
			model = null;
			// The element's sample flag is passed to the feature check.
			if (Root.Default.Features.ProjectView(true, AppearanceType.Case2, element.IsSample))
			{
				CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
				var waitResult = Root.Default.Router.OpenWaitWindow(Doc.Wait_Caption_Default,
						string.Format(Doc.Wait_Text_OpeningProjectFormat, element.Name), string.Empty,
						true, cancellationTokenSource, (Func<string, CancellationToken, ProjectViewModel>)Import,
						element.FilePath, cancellationTokenSource.Token);
				if (!waitResult.IsOperationFailed)
				{
					if (!waitResult.IsOperationCancelled)
					{
						model = (ProjectViewModel)waitResult.Result;
					}
				}
				else if (waitResult.OperationFailureDetails is ProjectImportingException opException
						&& opException.ErrorType == ProjectImportingErrorType.WrongFormatVersion)
				{
					if (Root.Default.Router.OpenDgBox(DgBox.GetOpenProjectWrongVersionErrorViewModel())
						== DgBoxButtonResult.Button1)
					{
						Root.Default.CheckForUpdatesCommand?.Execute(null);
					}
				}
				else
				{
					Root.Default.Router.OpenDgBox(DgBox.GetOpenProjectErrorViewModel());
				}
			}
			return model != null;
		}

		/// <summary>
		/// Saves current project.
		/// </summary>
		public override void SaveProject()
		{
			// Cutting on the current zone is interrupted first; if InterruptIfEnabled returns
			// false no save is attempted.
			var project = m_ProjectPage.Project;
			if (project.ZoneCurrent.CuttingViewModel.InterruptIfEnabled())
			{
				if (TrySaveProject(project))
				{
					// The explorer card is rebuilt from the saved project and matched to its old
					// element by file path.
					m_StartPage.UpdateExplorerElement(m_StartPage.CreateProjectCardFrom(project,
							m_StartPage.FindElement(project.Prototype.FilePath)));
				}
			}
		}

		/// <summary>
		/// Exports current project.
		/// </summary>
		public override void ExportProject()
		{
			// prompt true always opens the save dialog, and a successful export leaves the
			// project's FilePath and HasChanges as they were.
			TrySaveProject(m_ProjectPage.Project, true);
		}

		/// <summary>
		/// Exports the map as an image.
		/// </summary>
		public override void ExportMap()
		{
			// Each wizard page supplies its own image, and the lambda defers reading it to
			// Utils.ExportMapImage. Wizard pages use the build zone's name, the project page the
			// current zone's name.
			switch (m_PartTypeCurrent)
			{
				// The start page has no map, so nothing is exported.
				case SurveyPartType.StartPage:
				default:
					return;

				case SurveyPartType.PaintPage:
					Utils.ExportMapImage(() => m_PaintPageViewModel.GetRenderedImage(), m_BuildZone.Name);
					return;

				case SurveyPartType.CalibrationPage:
					Utils.ExportMapImage(() => m_CalibrationPageViewModel.Bundle.MapSource.Image, m_BuildZone.Name);
					return;

				case SurveyPartType.DataPointPage:
					Utils.ExportMapImage(() => m_DataPointPageViewModel.Bundle.MapSource.Image, m_BuildZone.Name);
					return;

				case SurveyPartType.ProjectPage:
					Utils.ExportMapImage(() => m_ProjectPage.Project.Prototype.ZoneCurrent.Map.Image,
							m_ProjectPage.Project.Prototype.ZoneCurrent.Name);
					return;
			}
		}

		/// <summary>
		/// Exports the report.
		/// </summary>
		public override void ExportReport()
		{
			ProjectViewModel project = m_ProjectPage.Project;
			if (project != null)
			{
				Root.Default.Router.OpenDialogWindow<SurveyExportProjectWindow>(new SurveyProjectExporter(project));
			}
		}

		/// <summary>
		/// Requests to close the project.
		/// </summary>
		/// <returns>True if operation succeeded.</returns>
		public override bool CloseProject()
		{
			ProjectViewModel project = m_ProjectPage.Project;

			bool res = true;
			// With no project there is nothing to confirm, so res stays true and the page is still
			// reset to the start page.
			if (project != null)
			{
				switch (m_PartTypeCurrent)
				{
					// Closing during a wizard discards the unfinished zone and needs the Button1
					// confirmation.
					case SurveyPartType.PaintPage:
					case SurveyPartType.CalibrationPage:
					case SurveyPartType.DataPointPage:
						if (Root.Default.Router.OpenDgBox(DgBox.GetUnsavedZoneInfoViewModel()) != DgBoxButtonResult.Button1)
						{
							res = false;
						}
						break;

					case SurveyPartType.StartPage:
					default:
						break;

					// Busy visualizing or a running scan blocks closing outright, with no prompt.
					case SurveyPartType.ProjectPage:
						if (project.ZoneCurrent.SnapshotCurrent.VisualizingViewModel.IsBusy
								|| project.ZoneCurrent.SnapshotCurrent.SurveyingViewModel.IsScanning)
						{
							res = false;
							break;
						}

						// Samples and unchanged projects close without a prompt; otherwise Button1
						// saves, Button3 cancels, and any other button closes without saving.
						if (project.ZoneCurrent.CuttingViewModel.InterruptIfEnabled())
						{
							if (project.Prototype.IsSample || !project.Prototype.HasChanges)
							{
								break;
							}
							switch (Root.Default.Router.OpenDgBox(DgBox.GetSaveProjectPromptViewModel()))
							{
								case DgBoxButtonResult.Button1:
									// A failed or cancelled save keeps the project open.
									if (TrySaveProject(project, false))
									{
										m_StartPage.UpdateExplorerElement(m_StartPage.CreateProjectCardFrom(project,
												m_StartPage.FindElement(project.Prototype.FilePath)));
									}
									else
									{
										res = false;
									}
									break;

								case DgBoxButtonResult.Button3:
									res = false;
									break;
							}
						}
						else
						{
							res = false;
						}
						break;
				}
			}

			if (res)
			{
				// The project is unloaded before being disposed, so the page and ProjectManagement
				// no longer hold it.
				LoadProjectForEdit(null);
				if (project != null)
				{
					if (project.Prototype.IsSample)
					{
						Root.Default.ResetSampleProjectNotificationUsage();
					}

					// The view-model is disposed before its prototype, then pending finalizers are
					// awaited and a collection is forced.
					project.Dispose();
					project.Prototype.Dispose();
					GC.WaitForPendingFinalizers();
					GC.Collect();
				}
			}

			return res;
		}

		/// <summary>
		/// Reacts on the navigation request and zooms in the map view.
		/// </summary>
		public override void ZoomIn()
		{
			// The base handler runs first; the map zoom then goes one step on the current
			// snapshot's navigator, and each null-conditional makes it a no-op when no project,
			// zone or snapshot is loaded.
			base.ZoomIn();

			MapViewNavigator navigator = m_ProjectPage?.Project?.ZoneCurrent?.SnapshotCurrent?.ZoomSelectorViewModel?.Navigator;
			navigator?.ZoomIn(1);
		}

		/// <summary>
		/// Reacts on the navigation request and zooms out the map view.
		/// </summary>
		public override void ZoomOut()
		{
			base.ZoomOut();
			MapViewNavigator navigator = m_ProjectPage?.Project?.ZoneCurrent?.SnapshotCurrent?.ZoomSelectorViewModel?.Navigator;
			navigator?.ZoomOut(1);
		}

		/// <summary>
		/// Reacts on the navigation request and fits the map view.
		/// </summary>
		public override void Fit()
		{
			base.Fit();
			MapViewNavigator navigator = m_ProjectPage?.Project?.ZoneCurrent?.SnapshotCurrent?.ZoomSelectorViewModel?.Navigator;
			navigator?.Fit();
		}

		/// <summary>
		/// Tries to save current project.
		/// </summary>
		/// <param name="project">The object of the project to save.</param>
		/// <param name="prompt">Value indicating whether the prompt for path is required.</param>
		/// <returns>The flag of operation success.</returns>
		public static bool TrySaveProject(ProjectViewModel project, bool prompt = false)
		{
			// Saves always write this extension; any other path, including .netspw, forces the
			// save dialog.
			const string AutoSaveExtension = ".netspu";

			bool res = true;

			// The old ChangingTime is kept so it can be restored if the save does not complete.
			DateTime prev = project.Prototype.ChangingTime;
			project.Prototype.ChangingTime = DateTime.UtcNow;

			try
			{
				string filepath = project.Prototype.FilePath;

				// Example: FilePath "site.netspw" with prompt false has the wrong extension, so
				// the dialog opens, and a chosen "site" becomes "site.netspu".
				if (prompt || filepath == null || Path.GetExtension(filepath) != AutoSaveExtension)
				{
					if (Root.Default.Router.OpenFileSavingBrowserDialog(
							Utils.GetSafeFileName(project.Prototype.Name),
							new DgFilter(Doc.FileFilter_SurveyProject, "*.netspu"),
							out string target, null))
					{
						if (Path.GetExtension(target) != AutoSaveExtension)
						{
							target += AutoSaveExtension;
						}
						filepath = target;
					}
					else
					{
						// The dialog was cancelled: nothing is written and the method returns
						// false.
						res = false;
					}
				}

				if (res && filepath != null && Path.GetExtension(filepath) == AutoSaveExtension)
				{
					void SaveProject(Project proj, string target, CancellationToken token)
					{
						SurveyConfiguration.ProjectManagement.ExportProject(proj, target, token);
					}

					CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
					var waitResult = Root.Default.Router.OpenWaitWindow(Doc.Wait_Caption_Default,
							string.Format(Doc.Wait_Text_SavingProjectFormat, project.Prototype.Name),
							string.Empty, true, cancellationTokenSource,
							(Action<Project, string, CancellationToken>)SaveProject,
							project.Prototype, filepath, cancellationTokenSource.Token);

					// The token source is checked rather than waitResult, so any cancel request
					// during the wait makes the save count as not done, and no error box is shown.
					if (cancellationTokenSource.IsCancellationRequested)
					{
						res = false;
					}
					else if (waitResult.IsOperationFailed)
					{
						Root.Default.Router.OpenDgBox(DgBox.GetSaveProjectErrorViewModel());
						res = false;
					}
					else if (!prompt)
					{
						// Only a plain save adopts the new path, clears HasChanges and deletes the
						// autosave backup; an export with prompt leaves them alone.
						project.Prototype.FilePath = filepath;
						project.Prototype.HasChanges = false;
						SurveyConfiguration.ProjectManagement.DeleteBackup();
					}
				}
			}
			catch (Exception e)
			{
				// Any exception is logged and shown as a save error, and the method returns false.
				Root.Default.Debug.Log(ImportanceType.Common, e);
				Root.Default.Router.OpenDgBox(DgBox.GetSaveProjectErrorViewModel());
				res = false;
			}

			if (!res)
			{
				// Any unsuccessful path, whether cancelled, failed or thrown, restores the
				// previous ChangingTime.
				project.Prototype.ChangingTime = prev;
			}

			return res;
		}

		/// <summary>
		/// Assigns a project for editing.
		/// </summary>
		/// <param name="project">New project.</param>
		/// <param name="hasChanges">Value indicating whether the project has unsaved changes.</param>
		public void LoadProjectForEdit(ProjectViewModel project, bool hasChanges = false)
		{
			// The old current project is removed from Projects before the new prototype is added;
			// with null only the removal happens.
			if (m_ProjectManagement.ProjectCurrent != null)
			{
				m_ProjectManagement.Projects.Remove(m_ProjectManagement.ProjectCurrent);
			}
			if (project?.Prototype != null)
			{
				m_ProjectManagement.Projects.Add(project?.Prototype);
			}

			// Runs after Projects changes and before the page receives the project.
			AdjustAutoSaveProject();

			m_ProjectPage.Project = project;
			if (project != null)
			{
				// hasChanges true stamps the project as changed; otherwise HasChanges is cleared.
				if (hasChanges)
				{
					project.Prototype.MarkAsChanged(DateTime.UtcNow);
				}
				else
				{
					project.Prototype.HasChanges = false;
				}
			}
			// A loaded project shows the project page, and null returns to the start page.
			PartTypeCurrent = project != null ? SurveyPartType.ProjectPage : SurveyPartType.StartPage;
		}

		/// <summary>
		/// With no current project autosave is turned off: the stored path is cleared, the interval
		/// set to zero and the backup deleted. A non-sample project stores its path and autosaves
		/// every 5 * 60 = 300 seconds. A sample changes neither setting.
		/// </summary>
		private void AdjustAutoSaveProject()
		{
			if (m_ProjectManagement.ProjectCurrent == null)
			{
				AppSettings.Default.AutoSaveCurrentProjectFilePathSurvey = null;
				m_ProjectManagement.AutosavingTimeInterval = TimeSpan.Zero;
				m_ProjectManagement.DeleteBackup();
			}
			else
			{
				if (!m_ProjectManagement.ProjectCurrent.IsSample)
				{
					AppSettings.Default.AutoSaveCurrentProjectFilePathSurvey = m_ProjectManagement.ProjectCurrent.FilePath;
					m_ProjectManagement.AutosavingTimeInterval = TimeSpan.FromSeconds(5 * 60);
				}
			}
		}

		/// <summary>
		/// Updates the window caption postfix.
		/// </summary>
		private void UpdateCaptionPostfix()
		{
			// The unsaved-changes mark is shown only for non-sample projects; with no project the
			// postfix is null.
			var project = m_ProjectPage.Project?.Prototype;
			CaptionPostfix = project != null
					? BuildCaptionPostfixForProjectParameters(
							project.Name, !project.IsSample && project.HasChanges)
					: null;
		}

		/// <summary>
		/// The painted map is rendered to a bitmap and turned into a Png map source, so the data
		/// point step works on an image just as it does for a calibrated Png map. The scale is
		/// passed in meters.
		/// </summary>
		private void PaintPageViewModel_GoNextRequested(object sender, EventArgs args)
		{
			if (sender is SurveyPaintPageViewModel m)
			{
				var bitmap = m.GetRenderedImage();
				var bitmapPngSource = MapSource.CreatePngMapSource(bitmap, Root.Default.Debug);

				// Create a new map
				m_DataPointPageViewModel = new SurveyDataPointPageViewModel(
						new MapViewBundle(bitmapPngSource), m.MapScale.GetIn(LengthType.Meter),
						m_BuildProject.IsSample);
				m_DataPointPageViewModel.GoBackRequested += DataPointPageViewModel_GoBackRequested;
				m_DataPointPageViewModel.GoNextRequested += DataPointPageViewModel_GoNextRequested;
				RaisePropertyChangedEvent(nameof(DataPointPageViewModel));

				if (!m_BuildProject.IsSample)
				{
					Root.Default.Analytics.ZoneMapDrawingEnd();
				}
				PartTypeCurrent = SurveyPartType.DataPointPage;
			}
		}

		/// <summary>
		/// The calibrated map source is reused as it is, and IsMapScaleChanged is reported to
		/// analytics for non-sample projects.
		/// </summary>
		private void CalibrationPageViewModel_GoNextRequested(object sender, EventArgs args)
		{
			if (sender is SurveyCalibrationPageViewModel m)
			{
				// Create a new map
				m_DataPointPageViewModel = new SurveyDataPointPageViewModel(
						new MapViewBundle(m.Bundle.MapSource), m.MapScale.GetIn(LengthType.Meter),
						m_BuildProject.IsSample);
				m_DataPointPageViewModel.GoBackRequested += DataPointPageViewModel_GoBackRequested;
				m_DataPointPageViewModel.GoNextRequested += DataPointPageViewModel_GoNextRequested;
				RaisePropertyChangedEvent(nameof(DataPointPageViewModel));

				if (!m_BuildProject.IsSample)
				{
					Root.Default.Analytics.ZoneMapCalibrationEnd(m.IsMapScaleChanged);
				}
				PartTypeCurrent = SurveyPartType.DataPointPage;
			}
		}

		/// <summary>
		/// Only the data point page is disposed; the earlier page is kept and shown again, with
		/// calibration taking precedence over paint.
		/// </summary>
		private void DataPointPageViewModel_GoBackRequested(object sender, EventArgs args)
		{
			if (sender is SurveyDataPointPageViewModel)
			{
				m_DataPointPageViewModel.GoBackRequested -= DataPointPageViewModel_GoBackRequested;
				m_DataPointPageViewModel.GoNextRequested -= DataPointPageViewModel_GoNextRequested;
				m_DataPointPageViewModel.Dispose();
				m_DataPointPageViewModel = null;
				RaisePropertyChangedEvent(nameof(DataPointPageViewModel));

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
		/// Occurs when request to go next should be serviced.
		/// </summary>
		/// <param name="sender">Event sender object.</param>
		/// <param name="args">Event arguments object.</param>
		private void DataPointPageViewModel_GoNextRequested(object sender, EventArgs args)
		{
			// Completes the zone from the data point page: its map, scale in meters and data point
			// radius, then a first snapshot with the chosen scan target.
			if (sender is SurveyDataPointPageViewModel m)
			{
				// Zone
				m_BuildZone.Map = m.Bundle.MapSource;
				m_BuildZone.MapScale = m.MapScale.GetIn(LengthType.Meter).Value;
				m_BuildZone.DataPointRadius = m.DataPointRadius;
				// A fresh Guid identifies this zone's map.
				m_BuildZone.MapId = Guid.NewGuid();

				// Snapshot
				var snapshot = (Snapshot)m_BuildZone.CreateSnapshot(DocHelper.GetDefaultSnapshotName(1));
				// The snapshot has its default name for index 1 and the scan target chosen on the
				// data point page.
				snapshot.ActiveScanTargetCurrent = m.ActiveScanTypeSelector.ActiveScanTargetResult;
				snapshot.MarkAsCompleted();

				m_BuildZone.MarkAsCompleted();

				// The zone is added to the project and made current only here, at the end of the
				// wizard.
				m_BuildProject.Zones.Add(m_BuildZone);
				m_BuildProject.ZoneCurrent = m_BuildZone;

				if (!m_BuildProject.IsSample)
				{
					// Square is rounded for analytics, e.g. 12.6 becomes 13.
					Root.Default.Analytics.ZoneCreationEnd(snapshot.ActiveScanTargetCurrent.Type,
							(int)Math.Round(m_BuildZone.Square));
				}
				// An existing ProjectViewModel from CreateZoneNew is reused, and a new project is
				// wrapped now; hasChanges true marks the result unsaved.
				LoadProjectForEdit(m_BuildSurveyProject ?? new ProjectViewModel(m_BuildProject), true);
				// Build fields are cleared after loading, then every wizard page that exists is
				// unsubscribed and disposed.
				m_BuildProject = null;
				m_BuildZone = null;

				m_DataPointPageViewModel.GoBackRequested -= DataPointPageViewModel_GoBackRequested;
				m_DataPointPageViewModel.GoNextRequested -= DataPointPageViewModel_GoNextRequested;
				m_DataPointPageViewModel.Dispose();
				m_DataPointPageViewModel = null;
				RaisePropertyChangedEvent(nameof(DataPointPageViewModel));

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
		/// Occurs when a property of project page view-model is changed.
		/// </summary>
		/// <param name="sender">Event sender object.</param>
		/// <param name="args">Event arguments object.</param>
		private void ProjectPage_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
		{
			if (sender is SurveyProjectPage m)
			{
				switch (args.PropertyName)
				{
					// These strings must match the property names SurveyProjectPage raises.
					case "ProjectName":
						UpdateCaptionPostfix();
						break;

					case "HasChanges":
						// Editing a sample shows the sample notification each time HasChanges is
						// raised as true; CloseProject resets its usage.
						if (m.HasChanges && m.Project.Prototype.IsSample)
						{
							Root.Default.ShowSampleProjectNotification();
						}
						UpdateCaptionPostfix();
						break;
				}
			}
		}

		/// <summary>
		/// Occurs when the project page requires zone creation operation service.
		/// </summary>
		/// <param name="sender">Event sender object.</param>
		/// <param name="args">Event arguments object.</param>
		private void ProjectPage_ZoneCreationRequested(object sender, EventArgs args)
		{
			// Zone creation is gated by a feature check and may do nothing.
			CreateZoneNew();
		}
		#endregion
	}
}
