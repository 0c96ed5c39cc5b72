using BaseFramework.Controls;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Base;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Misc;
using LorlaTo.Core;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Models;
using LorlaTo.Resources.Projects;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LorlaTo.ViewModels
{
	/// <summary>
	/// Provides a view model for the start page which lists the project explorer elements.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public abstract class StartPageViewModel : ViewModel, IComparer<ExplorerElementViewModel>
	{
		private readonly AppearanceType m_AppearanceTypeCurrent;
		private readonly ProjectManagementBase m_ProjectManagement;
		private readonly CustomObservableCollection<ExplorerElementViewModel> m_ExplorerElements;
		private ExplorerElementSelectionType m_SelectionTypeCurrent;
		private string m_FilterText;
		private string m_ToggleFavoriteText;
		private readonly Action m_CreateProjectDelegate;

		/// <summary>
		/// Represents a size of explorer element in this view (width and height).
		/// </summary>
		public const double ITEM_WIDTH = 280D;

		/// <summary>
		/// Represents formatting for display creation or change time of explorer element in this view.
		/// </summary>
		public const string DATETIME_FORMAT = "g";

		/// <summary>
		/// Represents an appearance type of current view model.
		/// </summary>
		public AppearanceType AppearanceTypeCurrent
		{
			get { return m_AppearanceTypeCurrent; }
		}

		/// <summary>
		/// Gets management of project files for this view.
		/// </summary>
		public ProjectManagementBase ProjectManagement
		{
			get { return m_ProjectManagement; }
		}

		/// <summary>
		/// Gets a scope of string values to use when creating a new project.
		/// </summary>
		public StringScope ProjectNameScope
		{
			get { return m_ProjectManagement.CardManagement.NameScope; }
		}

		/// <summary>
		/// Gets a collection of explorer elements in this view.
		/// </summary>
		public CustomObservableCollection<ExplorerElementViewModel> ExplorerElements
		{
			get { return m_ExplorerElements; }
		}

		/// <summary>
		/// Represents explorer elements which are selected in this view.
		/// </summary>
		public List<ExplorerElementViewModel> SelectedExplorerElements
		{
			get { return m_ExplorerElements.Where(e => e.IsSelected).ToList(); }
			set
			{
				foreach (ExplorerElementViewModel e in m_ExplorerElements)
				{
					// An empty element can only be selected when it is the sole item in the new
					// selection, so a multi-selection never includes it.
					e.IsSelected = value.Contains(e) && (value.Count <= 1 || !e.IsEmpty);
				}

				UpdateSelectionTypeCurrent();
				RaisePropertyChangedEvent(nameof(SelectedExplorerElements));
			}
		}

		/// <summary>
		/// Represents type of explorer element selection.
		/// </summary>
		public ExplorerElementSelectionType SelectionTypeCurrent
		{
			get { return m_SelectionTypeCurrent; }
			private set
			{
				if (m_SelectionTypeCurrent != value)
				{
					m_SelectionTypeCurrent = value;
					RaisePropertyChangedEvent(nameof(SelectionTypeCurrent));
				}
			}
		}

		/// <summary>
		/// Gets a size of explorer element in this view (width and height).
		/// </summary>
		public Size ItemSize
		{
			// Items are square, using the item width for both dimensions.
			get { return new Size(ITEM_WIDTH, ITEM_WIDTH); }
		}

		/// <summary>
		/// Represents a filter to select explorer elements by their name or by their zone names.
		/// </summary>
		public string FilterText
		{
			get { return m_FilterText; }
			set
			{
				// Null is rejected so the filter can always trim and lower-case the text.
				if (value == null)
				{
					throw new PropertyAssignmentException(value, nameof(FilterText));
				}

				if (m_FilterText != value)
				{
					m_FilterText = value;
					RaisePropertyChangedEvent(nameof(FilterText));
					// The view is refreshed before deselecting, so hidden elements lose their
					// selection in the same step.
					m_ExplorerElements.Refresh();
					DeselectFiltered();
				}
			}
		}

		/// <summary>
		/// Represents a sorting rule currently applied to displaying explorer elements in this view.
		/// </summary>
		public ExplorerElementSortingType ExplorerElementSortingTypeCurrent
		{
			// The sort type and direction live in the app settings; each setter keeps the other
			// half of the rule unchanged.
			get { return AppSettings.Default.ExplorerElementSortingRuleCurrent.Sort; }
			set { AppSettings.Default.ExplorerElementSortingRuleCurrent = new SortingRule<ExplorerElementSortingType>(value, AppSettings.Default.ExplorerElementSortingRuleCurrent.Direction); }
		}

		/// <summary>
		/// Represents a sorting direction currently applied to displaying explorer elements in this view.
		/// </summary>
		public SortingDirectionType ExplorerElementSortingDirectionTypeCurrent
		{
			get { return AppSettings.Default.ExplorerElementSortingRuleCurrent.Direction; }
			set { AppSettings.Default.ExplorerElementSortingRuleCurrent = new SortingRule<ExplorerElementSortingType>(AppSettings.Default.ExplorerElementSortingRuleCurrent.Sort, value); }
		}

		/// <summary>
		/// Represents a sorting value currently applied to displaying explorer elements in this view.
		/// </summary>
		public string ExplorerElementSortingValueCurrent
		{
			get
			{
				string name;

				switch (AppSettings.Default.ExplorerElementSortingRuleCurrent.Sort)
				{
					case ExplorerElementSortingType.Name:
						name = Doc.MenuItem_SortByName;
						break;
					case ExplorerElementSortingType.CreationTime:
						name = Doc.MenuItem_SortByCreationTime;
						break;
					case ExplorerElementSortingType.ChangingTime:
						name = Doc.MenuItem_SortByChangingTime;
						break;
					case ExplorerElementSortingType.LastOpeningTime:
						name = Doc.MenuItem_SortByLastOpeningTime;
						break;
					case ExplorerElementSortingType.ZoneCount:
						name = Doc.MenuItem_SortByZoneCount;
						break;
					default:
						name = string.Empty;
						break;
				}

				// An unknown sort type inserts an empty name into the format string.
				return string.Format(Doc.DropDownButton_SortBy, name);
			}
		}

		/// <summary>
		/// Represents an action to deselect explorer elements and to select only one element.
		/// </summary>
		public ICommand SelectOnlyOneElementCommand
		{
			get
			{
				return Cmd.Create<ExplorerElementViewModel>(element => { SelectOnlyOneElement(element); });
			}
		}

		/// <summary>
		/// Represents a text label to display on a button to switch the favorite flag of explorer elements.
		/// </summary>
		public string ToggleFavoriteText
		{
			get { return m_ToggleFavoriteText; }
			private set
			{
				if (m_ToggleFavoriteText != value)
				{
					m_ToggleFavoriteText = value;
					RaisePropertyChangedEvent(nameof(ToggleFavoriteText));
				}
			}
		}

		/// <summary>
		/// Represents an action to switch the favorite flag of selected explorer elements.
		/// </summary>
		public ICommand ToggleFavoriteCommand
		{
			get
			{
				var op = new Cmd.Operation(() =>
				{
					switch (m_SelectionTypeCurrent)
					{
						case ExplorerElementSelectionType.Single:
						case ExplorerElementSelectionType.Multiple:
							{
								List<ExplorerElementViewModel> selection = SelectedExplorerElements;
								// Favorites are set for all when any selected element is not yet a
								// favorite, and cleared only when all already are.
								bool newValue = selection.Exists(o => !o.IsFavorite);
								// Suspension stops a refresh and text update for each element;
								// both are done once after the loop.
								m_IsUpdatingSuspended = true;

								foreach (ExplorerElementViewModel element in selection)
								{
									element.IsFavorite = newValue;
								}

								m_IsUpdatingSuspended = false;
								m_ExplorerElements.Refresh();
								UpdateToggleFavoriteText();
								break;
							}
					}
				});

				var cond = new Cmd.Condition(() =>
				{
					switch (m_SelectionTypeCurrent)
					{
						case ExplorerElementSelectionType.Single:
						case ExplorerElementSelectionType.Multiple:
							return true;
						default:
							return false;
					}
				});

				return Cmd.Create(op, cond);
			}
		}

		/// <summary>
		/// Represents an action to open details of selected project.
		/// </summary>
		public ICommand OpenDetailsForSelectedProjectCommand
		{
			get
			{
				var op = new Cmd.Operation(() =>
				{
					if (m_SelectionTypeCurrent != ExplorerElementSelectionType.Single)
						return;

					ExplorerElementViewModel selection = SelectedExplorerElements.First();

					if (!TryOpenProjectForDetails(selection, out ProjectBase project))
						return;

					var t = new DetailsViewModel(m_AppearanceTypeCurrent, project);
					App.Navigator.Dialog<DetailsWindow>(t);
					// Pending edits are committed after the dialog closes so that HasChanges
					// reflects them before the save decision.
					t.CommitPendingEdits();

					// Sample projects are never saved back from the details dialog.
					if (!project.IsSample && project.HasChanges && TrySaveProjectForDetails(project))
					{
						AddOrUpdateCard(project);
						// Single() assumes exactly one explorer element wraps the saved card;
						// AddOrUpdateCard guarantees the card is in the list.
						SelectOnlyOneElement(m_ExplorerElements.GetAll().Single(o => o.Prototype == project.Card));
					}

					t.Dispose();
				});

				var cond = new Cmd.Condition(() =>
				{
					return m_SelectionTypeCurrent == ExplorerElementSelectionType.Single;
				});

				return Cmd.Create(op, cond);
			}
		}

		/// <summary>
		/// Represents an action to load a selected project.
		/// </summary>
		public ICommand LoadProjectCommand
		{
			get
			{
				var op = new Cmd.Operation(() =>
				{
					switch (m_SelectionTypeCurrent)
					{
						case ExplorerElementSelectionType.Single:
						case ExplorerElementSelectionType.SingleNotImported:
							{
								ExplorerElementViewModel selection = SelectedExplorerElements.First();

								if (selection.IsEmpty)
								{
									// Loading the empty element runs the create-project delegate
									// instead of loading a file.
									CreateProjectCommand.Execute(null);
								}
								else if (selection.IsLegacyNotImported)
								{
									TryLoadLegacyProject(selection);
								}
								else
								{
									if (TryLoadProject(selection, out DateTime opening))
									{
										// The opening time is recorded only after a successful
										// load.
										selection.Prototype.LastOpeningTime = opening;
									}
								}
								break;
							}
					}
				});

				var cond = new Cmd.Condition(() =>
				{
					switch (m_SelectionTypeCurrent)
					{
						case ExplorerElementSelectionType.Single:
						case ExplorerElementSelectionType.SingleNotImported:
							return true;
						default:
							return false;
					}
				});

				return Cmd.Create(op, cond);
			}
		}

		/// <summary>
		/// Represents an action to export the selected project to the specified file.
		/// </summary>
		public ICommand ExportProjectCommand
		{
			get
			{
				var op = new Cmd.Operation(() =>
				{
					if (m_SelectionTypeCurrent == ExplorerElementSelectionType.Single)
					{
						ExplorerElementViewModel selection = SelectedExplorerElements.First();

						DgFilter filter;
						switch (m_AppearanceTypeCurrent)
						{
							case AppearanceType.Survey:
								filter = new DgFilter(Doc.FileFilter_SurveyProject, "*.netspu");
								break;
							case AppearanceType.Planning:
								filter = new DgFilter(Doc.FileFilter_PlanningProject, "*.netspp");
								break;
							default:
								filter = null;
								break;
						}

						if (App.Navigator.SavingFileDialog(selection.Name.GetSafeFileName(), filter, out string filepath))
						{
							Func<string, string, CancellationToken, bool> callback = (origin, target, token) =>
							{
								bool result;

								try
								{
									// Sample projects are stored under a hash code rather than a
									// real path, so they are extracted to a temporary file before
									// copying; the extracted file is disposed after the copy.
									if (AppSampleProjects.TryExtractSampleProject(m_AppearanceTypeCurrent, origin, out AppSampleProjects.SampleProjectRef sample, App.Debug))
									{
										origin = sample.FilePath;
									}

									Projects.DuplicateFile(origin, target);
									result = true;

									if (sample != null)
									{
										sample.Dispose();
									}
								}
								catch (Exception e)
								{
									App.Debug.Log(ImportanceType.Info, e, "An error occurred while exporting project.");
									result = false;
								}

								return result;
							};

							var cts = new CancellationTokenSource();
							object o = App.Navigator.Wait(Doc.Caption_WaitDefault, string.Format(Doc.Text_SavingProjectFormat, selection.Name), string.Empty, true, cts, callback, selection.FilePath, filepath, cts.Token).Result;

							if (o is bool success)
							{

								// A cancelled export shows no error; a successful one opens the
								// target in the file explorer.
								if (!cts.IsCancellationRequested && !success)
								{
									App.Navigator.Alert(DgBox.GetExportProjectErrorViewModel());
								}

								if (success)
								{
									App.Navigator.ExploreFile(filepath);
								}
							}
						}
					}
				});

				var cond = new Cmd.Condition(() =>
				{
					return m_SelectionTypeCurrent == ExplorerElementSelectionType.Single && !IsContentEmptySelectedProject();
				});

				return Cmd.Create(op, cond);
			}
		}

		/// <summary>
		/// Represents an action to delete all selected projects.
		/// </summary>
		public ICommand DeleteSelectedProjectsCommand
		{
			get
			{
				var op = new Cmd.Operation(() =>
				{
					if (m_SelectionTypeCurrent != ExplorerElementSelectionType.None)
					{
						List<ExplorerElementViewModel> selection = SelectedExplorerElements;

						// When every selected element is a sample, deletion is refused; in a mixed
						// selection samples are silently skipped.
						if (selection.All(o => o.IsSample))
						{
							App.Navigator.Alert(DgBox.GetDeleteSampleProjectInfoViewModel());
							return;
						}

						if (App.Navigator.Alert(DgBox.GetDeleteProjectPromptViewModel()) == DgBoxButtonResult.Yes)
						{
							foreach (ExplorerElementViewModel element in selection)
							{
								if (!element.IsSample)
								{
									// Legacy not-imported cards have no files in the projects
									// folder, so only their card is removed.
									if (!element.IsLegacyNotImported)
									{
										Projects.DeleteFile(element.Prototype.FilePath);
										Projects.DeleteFile(element.Prototype.BackupFilePath);
									}

									// Removing the card raises Cards.Changed, which removes the
									// matching explorer element.
									m_ProjectManagement.CardManagement.Cards.Remove(element.Prototype);
								}
							}

							UpdateSelectionTypeCurrent();
							RaisePropertyChangedEvent(nameof(SelectedExplorerElements));
						}
					}
				});

				var cond = new Cmd.Condition(() =>
				{
					return m_SelectionTypeCurrent != ExplorerElementSelectionType.None;
				});

				return Cmd.Create(op, cond);
			}
		}

		/// <summary>
		/// Represents an action to duplicate the selected project.
		/// </summary>
		public ICommand DuplicateSelectedProjectsCommand
		{
			get
			{
				var op = new Cmd.Operation(() =>
				{
					if (m_SelectionTypeCurrent == ExplorerElementSelectionType.Single)
					{
						ExplorerElementViewModel selection = SelectedExplorerElements.First();

						if (!selection.IsEmpty)
						{
							Card card = Projects.Duplicate(selection.Prototype);

							if (card != null)
							{
								// Projects.Duplicate is expected to have added the new card
								// already, so its explorer element exists at this point.
								selection = m_ExplorerElements.GetAll().Single(o => o.Prototype == card);
								SelectOnlyOneElement(selection);
								OnScrollToElementRequested(new ObjectEventArgs<ExplorerElementViewModel>(selection));
							}
						}
					}
				});

				var cond = new Cmd.Condition(() =>
				{
					return m_SelectionTypeCurrent == ExplorerElementSelectionType.Single;
				});

				return Cmd.Create(op, cond);
			}
		}

		/// <summary>
		/// Represents an action to open the project combination window.
		/// </summary>
		public ICommand CombineProjectsCommand
		{
			get
			{
				var op = new Cmd.Operation(() =>
				{
					if (m_SelectionTypeCurrent != ExplorerElementSelectionType.Multiple)
						return;

					if (!App.Features.ProjectCombination(true, m_AppearanceTypeCurrent))
						return;

					List<ExplorerElementViewModel> selection = SelectedExplorerElements;
					IEnumerable<ProjectBase> projects = OpenProjects(selection);

					if (projects == null)
						return;

					var scheme = ProjectCombinationZoneGroupViewModel.GetDefaultColorCarousel();
					var buildings = new List<ProjectCombinationBuildingElementViewModel>();

					foreach (ProjectBase project in projects)
					{
						foreach (Building building in project.Buildings)
						{
							var zonegroups = new List<ProjectCombinationZoneGroupViewModel>();
							// Each building takes one colour from the carousel, and all of its
							// floors share it; floors are numbered from 1 for the level label.
							Color tint = scheme.GetNext();
							int i = 1;

							foreach (ZoneBase floor in building.Floors)
							{
								var zones = new List<ProjectCombinationZoneGroupElementViewModel>();
								zones.Add(new ProjectCombinationZoneGroupElementViewModel(project, project.Name, floor.Name, string.Format(Doc.LevelNameDefault, i++), floor.Map.Image, floor.Snapshots.Count, true));
								zonegroups.Add(new ProjectCombinationZoneGroupViewModel(tint, zones));
							}

							buildings.Add(new ProjectCombinationBuildingElementViewModel(zonegroups, project, tint, building.Name, false));
						}
					}

					var others = new List<ProjectCombinationZoneGroupViewModel>();
					// Zones that belong to no building are grouped across all projects by name and
					// map id, so equal areas from different projects form one group with its own
					// colour.
					var zonemaps = projects.SelectMany(o => o.Zones.Where(z => z.Building == null).Select(z => new { Zone = z, ProjectName = z.Parent.Name, Project = z.Parent })).GroupBy(o => new { o.Zone.Name, o.Zone.MapId });

					foreach (var zonemap in zonemaps)
					{
						var zones = new List<ProjectCombinationZoneGroupElementViewModel>();

						foreach (var zone in zonemap)
						{
							zones.Add(new ProjectCombinationZoneGroupElementViewModel(zone.Project, zone.ProjectName, zone.Zone.Name, zone.Zone.Name, zone.Zone.Map.Image, zone.Zone.Snapshots.Count, false));
						}

						others.Add(new ProjectCombinationZoneGroupViewModel(scheme.GetNext(), zones));
					}

					if (0 < others.Count)
					{
						// The extra group is untitled when there are no buildings, because it is
						// then the only group.
						buildings.Add(new ProjectCombinationBuildingElementViewModel(others, null, default(Color), buildings.Count == 0 ? string.Empty : Doc.Text_OtherAreas, true));
					}

					var t = new ProjectCombinationViewModel(m_AppearanceTypeCurrent, m_ProjectManagement.CardManagement.NameScope.GetAllStrings(), buildings, selection.Count);

					if (App.Navigator.Dialog<ProjectCombinationWindow>(t))
					{
						var cts = new CancellationTokenSource();
						WaitResult wait = App.Navigator.Wait(Doc.Caption_WaitDefault, string.Format(Doc.Text_CreatingMergedProjectFormat, t.Name), string.Empty, true, cts, new Func<string, IEnumerable<(ProjectBase Origin, IEnumerable<string> Levels, IEnumerable<string> Areas)>, bool, string, CancellationToken, object>(CombineProjects), t.Name, t.GetSelection(), t.IsZoneMergingEnabled, Projects.GenerateFilePathForProject(m_AppearanceTypeCurrent), cts.Token);

						// A cancelled combination shows no error; a failed load of the result
						// does.
						if (!wait.IsOperationCancelled && !TryLoadCombinedProject(wait.Result))
						{
							App.Navigator.Alert(DgBox.GetOpenProjectErrorViewModel());
						}
					}
				});

				var cond = new Cmd.Condition(() =>
				{
					return m_SelectionTypeCurrent == ExplorerElementSelectionType.Multiple && !IsContentEmptyAllSelectedProjects();
				});

				return Cmd.Create(op, cond);
			}
		}

		/// <summary>
		/// Represents an action to create a new project.
		/// </summary>
		public ICommand CreateProjectCommand
		{
			get
			{
				// Creation is always enabled and delegates to the callback supplied to the
				// constructor.
				var op = new Cmd.Operation(() => { m_CreateProjectDelegate(); });
				var cond = new Cmd.Condition(() => { return true; });
				return Cmd.Create(op, cond);
			}
		}

		/// <summary>
		/// Occurs when a scroll action in the explorer has been requested by the view model.
		/// </summary>
		public event ObjectEventHander<ExplorerElementViewModel> ScrollToElementRequested;

		/// <summary>
		/// Creates a new instance of the model.
		/// </summary>
		/// <param name="appearance">Type of app which is using this view model.</param>
		/// <param name="management">Management of project files for this view model.</param>
		/// <param name="creation">Callback for creating the new project.</param>
		protected StartPageViewModel(AppearanceType appearance, ProjectManagementBase management, Action creation)
		{
			// The appearance type must be a defined enum value; management and creation must not
			// be null.
			if (!Enum.IsDefined(typeof(AppearanceType), appearance))
			{
				throw new ParameterException(nameof(appearance), appearance);
			}

			if (management == null)
			{
				throw new ParameterException(nameof(management), management);
			}

			if (creation == null)
			{
				throw new ParameterException(nameof(creation), creation);
			}

			m_AppearanceTypeCurrent = appearance;
			m_ProjectManagement = management;
			m_ExplorerElements = new CustomObservableCollection<ExplorerElementViewModel>(IsExplorerElementFiltered, this);
			m_SelectionTypeCurrent = ExplorerElementSelectionType.None;
			m_FilterText = string.Empty;
			m_ToggleFavoriteText = Doc.MenuItem_MakeFavorite;
			m_CreateProjectDelegate = creation;

			// Handlers are attached before Rescan and the card additions below, so every card
			// already present or added gets an explorer element.
			m_ProjectManagement.CardManagement.Cards.Changed += Cards_Changed;
			m_ExplorerElements.CollectionChanged += ExplorerElements_CollectionChanged;
			AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
			Application.Current.Exit += Application_Exit;

			// Steps run in this order: rescan, refresh the sample flags, add legacy cards that are
			// not yet listed, pin the empty card, then start the asynchronous restore and sample
			// checks.
			m_ProjectManagement.CardManagement.Rescan();

			// reset sample flag
			foreach (Card card in m_ProjectManagement.CardManagement.Cards)
			{
				// For sample cards FilePath holds a sample hash code rather than a file path.
				card.IsSample = AppSampleProjects.IsSampleProjectHashCode(m_AppearanceTypeCurrent, card.FilePath);
			}

			// restore legacy items if any
			foreach (Card card in GetLegacyNotImportedCards())
			{
				// A legacy file that is already listed by path is not added twice.
				if (m_ProjectManagement.CardManagement.Cards.All(o => o.FilePath != card.FilePath))
				{
					m_ProjectManagement.CardManagement.Cards.Add(card);
				}
			}

			// always pin new project
			m_ProjectManagement.CardManagement.Cards.Add(new Card(m_ProjectManagement.CardManagement.AppearanceType));

			// restore projects if any
			RestoreProjectsIfAny();

			CheckSampleProjects();
		}

		#region Indicators

		[SuppressMessage("CodeQuality", "RCS1046:Asynchronous method name should end with 'Async'.", Justification = "Throw-away and cancelable task")]
		private async void RestoreProjectsIfAny()
		{
			try
			{
				string projectfolder = App.GetSpecialDirectoryPath(SpecialDirectoryType.Projects);
				
				string pattern;
				switch (m_AppearanceTypeCurrent)
				{
					case AppearanceType.Survey:
						pattern = "*.netspu";
						break;
					case AppearanceType.Planning:
						pattern = "*.netspp";
						break;
					default:
						pattern = null;
						break;
				}
				
				if (Directory.Exists(projectfolder) && pattern != null)
				{
					App.Debug.Log(ImportanceType.Error, "The search for lost projects has begun.");

					foreach (string filepath in Directory.EnumerateFiles(projectfolder, pattern, SearchOption.TopDirectoryOnly))
					{
						if (m_ProjectManagement.CardManagement.Cards.All(o => o.FilePath != filepath))
						{
							App.Debug.Log(ImportanceType.Error, $"Trying to restore a project from: {filepath}");

							// A new source replaces the previous one for each file, so on exit
							// only the latest import is cancelled.
							m_RestoringCts = new CancellationTokenSource();

							ProjectBase restoredProject = await Task.Factory.StartNew(state =>
							{
								ProjectBase project = null;

								// The state tuple carries the path and token into the worker, so
								// the lambda does not capture the loop variable.
								if (state is ITuple tuple && tuple.Length == 2 && tuple[0] is string path && tuple[1] is CancellationToken cancellationToken)
								{
									try
									{
										project = m_ProjectManagement.ImportProject(path, new Card(m_ProjectManagement.CardManagement.AppearanceType), cancellationToken, ProjectImportPurposeType.Full, null);
										project.FilePath = path;

										if (project != null)
										{
											m_ProjectManagement.ExportProject(project, path, cancellationToken);
										}
									}
									catch (Exception)
									{
									}
								}

								return project;
							}, (filepath, m_RestoringCts.Token), m_RestoringCts.Token);

							// The await resumes on the captured context, so the card is added
							// there and not on the worker thread.
							if (restoredProject != null)
							{
								AddOrUpdateCard(restoredProject);
							}
						}
					}

					App.Debug.Log(ImportanceType.Error, "The search for lost projects has been completed.");
				}
			}
			catch (Exception e)
			{
				App.Debug.Log(ImportanceType.Info, e, "An error occurred while restoring lost projects.");
			}
		}

		[SuppressMessage("CodeQuality", "RCS1046:Asynchronous method name should end with 'Async'.", Justification = "Throw-away and cancelable task")]
		private async void CheckSampleProjects()
		{
			foreach (string hashcode in AppSampleProjects.GetSampleProjectHashCodes(m_AppearanceTypeCurrent))
			{
				if (m_ProjectManagement.CardManagement.Cards.All(o => o.FilePath != hashcode))
				{
					m_RestoringCts = new CancellationTokenSource();

					ProjectBase sampleProject = await Task.Factory.StartNew(state =>
					{
						ProjectBase project = null;

						if (state is ITuple tuple && tuple.Length == 2 && tuple[0] is string sampleHashcode && tuple[1] is CancellationToken cancellationToken && AppSampleProjects.TryExtractSampleProject(m_AppearanceTypeCurrent, sampleHashcode, out AppSampleProjects.SampleProjectRef sample, App.Debug))
						{
							project = m_ProjectManagement.ImportProject(sample.FilePath, new Card(m_ProjectManagement.CardManagement.AppearanceType), cancellationToken, ProjectImportPurposeType.Full, null);
							project.FilePath = sampleHashcode;
							sample.Dispose();
						}

						return project;
					}, (hashcode, m_RestoringCts.Token), m_RestoringCts.Token);

					if (sampleProject != null)
					{
						AddOrUpdateCard(sampleProject);
					}
				}
			}
		}

		#endregion Indicators

		#region Cards

		/// <summary>
		/// Reads the legacy recents file only once, guarded by a setting, and deletes it after
		/// reading. Listed paths that still exist become placeholder cards flagged as legacy
		/// not-imported. If the delete fails the setting stays unset and the file is read again
		/// next time.
		/// </summary>
		private List<Card> GetLegacyNotImportedCards()
		{
			var result = new List<Card>();

			string[] recents = null;

			#region Legacy Recents

			// In older versions, this app creates a 'Recents.info' file in the user's settings folder.
			// This file is a legacy from the first versions of the app, which provided the list of recent projects.
			// After importing the projects to the new app projects folder, all entries in this file become obsolete and useless.
			// So, we delete it if there are still entries remaining to avoid messing of the user settings folder.

			if (!AppSettings.Default.IsLegacyRecentProjectsDetected)
			{
				try
				{
					string filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Peldatro", nameof(LorlaTo), "Recents.info");

					if (File.Exists(filename))
					{
						recents = File.ReadAllLines(filename);
						File.Delete(filename);
						AppSettings.Default.IsLegacyRecentProjectsDetected = true;
					}
				}
				catch (Exception e)
				{
					App.Debug.Log(ImportanceType.Info, e);
				}
			}

			if (recents != null && recents.Length != 0)
			{
				foreach (string recent in recents)
				{
					if (File.Exists(recent))
					{
						// Get file info
						var file = new FileInfo(recent);

						// Create object
						Card card = new Card(m_ProjectManagement.CardManagement.AppearanceType);
						card.Name = Path.GetFileNameWithoutExtension(file.Name);
						card.Description = string.Empty;
						card.FilePath = recent;
						card.CreationTime = file.CreationTimeUtc;
						// The change time is the later of the creation and last write times, both
						// in UTC.
						card.ChangingTime = file.CreationTimeUtc <= file.LastWriteTimeUtc ? file.LastWriteTimeUtc : file.CreationTimeUtc;
						card.LastOpeningTime = card.ChangingTime;
						card.IsSample = false;
						card.IsFavorite = false;
						card.PreviewLayoutTypeSeed = 0;
						// A single placeholder zone name keeps the card from counting as
						// content-empty.
						card.ZoneNames.Add("?");
						card.ZonePreviewImages.Add(((Icon)Application.Current.FindResource("Icon_NotImportedProject")).Source);
						card.IsLegacyNotImported = true;

						result.Add(card);
					}
				}
			}

			#endregion
			return result;
		}

		/// <summary>
		/// Adds or updates a new card for the specfied project.
		/// </summary>
		/// <param name="x">Project to add a card for.</param>
		public void AddOrUpdateCard(ProjectBase x)
		{
			// Looked up before the card is rewritten, because the card's FilePath changes below.
			ExplorerElementViewModel replaced = m_ExplorerElements.GetAll().FirstOrDefault(o => o.FilePath == x.FilePath);

			lock (x.Card.SyncRoot)
			{
				x.Card.Name = x.Name;
				x.Card.Description = x.Description;
				x.Card.FilePath = x.FilePath;
				x.Card.BackupFilePath = x.BackupFilePath;
				x.Card.CreationTime = x.CreationTime;
				x.Card.ChangingTime = x.ChangingTime;
				x.Card.LastOpeningTime = x.LastOpeningTime;
				x.Card.LastZoneName = x.ZoneCurrent?.Name ?? string.Empty;
				x.Card.IsSample = AppSampleProjects.IsSampleProjectHashCode(m_AppearanceTypeCurrent, x.FilePath);
				// Favorite state and the preview seed are carried over from an existing element
				// with the same file path, so re-adding a project does not reset them; a new card
				// gets a seed in 0..99.
				x.Card.IsFavorite = replaced != null && replaced.IsFavorite;
				x.Card.PreviewLayoutTypeSeed = replaced != null ? replaced.PreviewLayoutTypeSeed : (uint)App.Random.Next(0, 100);
				List<string> previousNames = x.Card.ZoneNames.ToList();
				List<BitmapSource> previousImages = x.Card.ZonePreviewImages.ToList();
				// With deferred scan data, the previous zone previews are reused, matched to the current zones.
				var retained = x.HasDeferredScanData ? MatchDeferredZonePreviews(previousNames, previousImages, x.Zones.ToList()) : null;
				x.Card.ZoneNames.Clear();
				x.Card.BuildingNames.Clear();
				x.Card.ZonePreviewImages.Clear();
				x.Card.ClearLastZoneSnapshots();

				int i = 0;
				foreach (ZoneBase zone in x.Zones)
				{
					BitmapSource preview = null;

					if (x.HasDeferredScanData)
					{
						// The retained array has one slot per zone in the same order as x.Zones,
						// so the index i must advance for every zone, including those without a
						// preview.
						preview = retained[i];
					}
					else
					{
						preview = BasePainter.RenderZonePreviewImage(zone);
					}

					x.Card.ZoneNames.Add(zone.Name);

					// Zones without a preview still add a name, so ZoneNames can be longer than
					// ZonePreviewImages; the check below relies on that.
					if (preview != null)
					{
						x.Card.ZonePreviewImages.Add(preview);
					}

					if (zone.SnapshotCurrent != null)
					{
						x.Card.SetLastZoneSnapshot(zone.Name, zone.SnapshotCurrent.Name);
					}

					i++;
				}

				// Mark the previews as bound when every zone name has a preview.
				if (x.Card.ZoneNames.Count == x.Card.ZonePreviewImages.Count)
				{
					x.Card.MarkZonePreviewsBound();
				}

				foreach (Building building in x.Buildings)
				{
					x.Card.BuildingNames.Add(building.Name);
				}

				Project planning = x as Project;

				if (planning != null)
				{
					x.Card.SkipMaterialsVersion = planning.WallMaterialInfoSkipped;
					x.Card.IsAddingBandWarnningOpened = planning.IsOpenWarningAddingBand;
				}
			}

			// Adding a card raises Cards.Changed, which creates the explorer element; an existing
			// card only needs the view refreshed to pick up the new values.
			if (!m_ProjectManagement.CardManagement.Cards.Contains(x.Card))
			{
				m_ProjectManagement.CardManagement.Cards.Add(x.Card);
			}
			else
			{
				m_ExplorerElements.Refresh();
			}
		}

		/// <summary>
		/// Gets a card for backup project.
		/// </summary>
		/// <param name="filepath">Path to backup file.</param>
		/// <returns>Card for backup project.</returns>
		public Card GetCardForBackupProject(string filepath)
		{
			// When no element has this backup path, a fresh unsaved card is returned instead of
			// null.
			ExplorerElementViewModel element = m_ExplorerElements.GetAll().FirstOrDefault(o => o.Prototype.BackupFilePath == filepath);

			if (element == null)
			{
				return new Card(m_ProjectManagement.CardManagement.AppearanceType);
			}

			return element.Prototype;
		}

		/// <summary>
		/// Matches the previous zone preview images of a card to the current zones: by position when the counts agree,
		/// otherwise by zone name first and then with the leftover images in order.
		/// </summary>
		/// <param name="previousNames">Zone names captured before the card was cleared.</param>
		/// <param name="previousImages">Zone preview images captured before the card was cleared.</param>
		/// <param name="zones">Current zones of the project.</param>
		/// <returns>A preview image for each current zone, in order (may be null where nothing could be matched).</returns>
		private static BitmapSource[] MatchDeferredZonePreviews(IList<string> previousNames, IList<BitmapSource> previousImages, IList<ZoneBase> zones)
		{
			// Returns one slot per current zone; a slot stays null when no previous image could be
			// assigned. Example: previous names [A,B,C] with three images and zones [C,D] give
			// counts 3 versus 2, so C matches by name into slot 0, and the leftover images A and B
			// fill the remaining slot 1 with A, leaving B unused.
			var result = new BitmapSource[zones.Count];
			// Names and images can differ in length because the card only adds a preview when one
			// was rendered, so only the shorter common prefix is treated as paired.
			int count = Math.Min(previousNames.Count, previousImages.Count);

			// Equal counts are taken as unchanged zones, so images are kept by position even if
			// zones were renamed.
			if (count == zones.Count)
			{
				// Same count — keep them positionally.
				for (int i = 0; i < count; i++)
				{
					result[i] = previousImages[i];
				}
			}
			else
			{
				// Different counts — match by zone name first, then fill the unmatched gaps with the leftover images.
				var previousUsed = new bool[count];
				var zoneUsed = new bool[zones.Count];

				for (int i = 0; i < count; i++)
				{
					for (int j = 0; j < zones.Count; j++)
					{
						// Comparison ignores case, and each previous image and each zone is used
						// at most once; null images are never matched so they cannot block a later
						// name.
						if (!previousUsed[i] && !zoneUsed[j] && previousImages[i] != null && string.Equals(previousNames[i], zones[j].Name, StringComparison.InvariantCultureIgnoreCase))
						{
							result[j] = previousImages[i];
							previousUsed[i] = true;
							zoneUsed[j] = true;
							break;
						}
					}
				}

				var leftoverImages = new List<int>();
				var leftoverZones = new List<int>();

				for (int i = 0; i < count; i++)
				{
					if (!previousUsed[i] && previousImages[i] != null)
					{
						leftoverImages.Add(i);
					}
				}

				for (int i = 0; i < zones.Count; i++)
				{
					if (!zoneUsed[i])
					{
						leftoverZones.Add(i);
					}
				}

				// Leftovers are paired in ascending index order until either list runs out; extra
				// images are dropped and extra zones keep null.
				for (int i = 0; i < leftoverImages.Count && i < leftoverZones.Count; i++)
				{
					result[leftoverZones[i]] = previousImages[leftoverImages[i]];
				}
			}

			return result;
		}

		/// <summary>
		/// Checks if the selected project is empty.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the first selected project is empty; otherwise <b>false</b>.
		/// </returns>
		private bool IsContentEmptySelectedProject()
		{
			ExplorerElementViewModel element = SelectedExplorerElements.FirstOrDefault();
			return element != null && IsContentEmptyProject(element);
		}

		/// <summary>
		/// Checks if all selected projects are empty.
		/// </summary>
		/// <returns>
		/// <b>true</b> if all selected projects are empty; otherwise <b>false</b>.
		/// </returns>
		private bool IsContentEmptyAllSelectedProjects()
		{
			// An empty selection counts as all empty, which also keeps the combine command
			// disabled.
			return SelectedExplorerElements.All(IsContentEmptyProject);
		}

		/// <summary>
		/// Checks if the list of zone names and the list of building names of the specified project are empty.
		/// </summary>
		/// <param name="element">Project to check.</param>
		/// <returns>
		/// <b>true</b> if the list of zone names and the list of building names are empty; otherwise <b>false</b>.
		/// </returns>
		private static bool IsContentEmptyProject(ExplorerElementViewModel element)
		{
			// A project counts as empty only when it has neither zones nor buildings.
			return element.Prototype.ZoneNames.Count == 0 && element.Prototype.BuildingNames.Count == 0;
		}

		#endregion Cards

		#region Selection

		/// <summary>
		/// Selects only one element.
		/// </summary>
		/// <param name="element">Element to select.</param>
		public void SelectOnlyOneElement(ExplorerElementViewModel element)
		{
			// Suspends Element_PropertyChanged so that the selection type and toggle text are
			// recalculated once after the loop instead of once for each element.
			m_IsUpdatingSuspended = true;

			foreach (ExplorerElementViewModel o in m_ExplorerElements)
			{
				o.IsSelected = o == element;
			}

			m_IsUpdatingSuspended = false;

			UpdateSelectionTypeCurrent();
			UpdateToggleFavoriteText();
			RaisePropertyChangedEvent(nameof(SelectedExplorerElements));
		}

		/// <summary>
		/// Selects all elements.
		/// </summary>
		public void SelectAllElements()
		{
			m_IsUpdatingSuspended = true;

			foreach (ExplorerElementViewModel o in m_ExplorerElements)
			{
				o.IsSelected = !o.IsEmpty;
			}

			m_IsUpdatingSuspended = false;

			UpdateSelectionTypeCurrent();
			UpdateToggleFavoriteText();
			RaisePropertyChangedEvent(nameof(SelectedExplorerElements));
		}

		/// <summary>
		/// Deselects all elements.
		/// </summary>
		public void DeselectAllElements()
		{
			m_IsUpdatingSuspended = true;

			foreach (ExplorerElementViewModel o in m_ExplorerElements)
			{
				o.IsSelected = false;
			}

			m_IsUpdatingSuspended = false;

			UpdateSelectionTypeCurrent();
			UpdateToggleFavoriteText();
			RaisePropertyChangedEvent(nameof(SelectedExplorerElements));
		}

		/// <summary>
		/// Deselects filtered elements.
		/// </summary>
		private void DeselectFiltered()
		{
			m_IsUpdatingSuspended = true;


			// Only elements hidden by the filter are deselected; the empty element is skipped
			// because it is never filtered out.
			foreach (ExplorerElementViewModel o in m_ExplorerElements.GetAll().Where(o => !o.IsEmpty))
			{
				if (!m_ExplorerElements.Filter(o))
				{
					o.IsSelected = false;
				}
			}

			m_IsUpdatingSuspended = false;

			UpdateSelectionTypeCurrent();
			UpdateToggleFavoriteText();
			RaisePropertyChangedEvent(nameof(SelectedExplorerElements));
		}

		/// <summary>
		/// Determines whether the element must be filtered or not.
		/// </summary>
		/// <param name="element">Element to check.</param>
		/// <returns>
		/// <b>true</b> if the element must be filtered; otherwise <b>false</b>.
		/// </returns>
		private bool IsExplorerElementFiltered(ExplorerElementViewModel element)
		{
			string filter = m_FilterText.Trim().ToLower();

			// Returns true when the element stays visible. An empty filter shows everything, and
			// the empty "new project" element is never hidden. Matching is a lower-cased substring
			// test on the name or on any zone name.
			return filter.Equals(string.Empty) ||
				   element.IsEmpty ||
				   element.Prototype.Name.ToLower().Contains(filter) ||
				   element.Prototype.ZoneNames.Any(o => o.ToLower().Contains(filter));
		}

		#endregion Selection

		#region Sorting

		/// <inheritdoc/>
		public int Compare(ExplorerElementViewModel origin, ExplorerElementViewModel target)
		{
			int result;

			if (origin != null && target != null)
			{
				// Ordering keys, highest priority first: the empty "new project" element, then
				// legacy not-imported elements, then favorites. The target is compared to the
				// origin so that true values sort first. Only the final key follows the chosen
				// sort and direction.
				result = target.IsEmpty.CompareTo(origin.IsEmpty);

				if (result == 0)
				{
					result = target.IsLegacyNotImported.CompareTo(origin.IsLegacyNotImported);

					if (result == 0)
					{
						result = target.IsFavorite.CompareTo(origin.IsFavorite);

						if (result == 0)
						{
							switch (AppSettings.Default.ExplorerElementSortingRuleCurrent.Sort)
							{
								case ExplorerElementSortingType.Name:
									result = AlphaNumericStringComparer.Compare(origin.Prototype.Name, target.Prototype.Name, true);
									break;
								case ExplorerElementSortingType.CreationTime:
									result = origin.Prototype.CreationTime.CompareTo(target.Prototype.CreationTime);
									break;
								case ExplorerElementSortingType.ChangingTime:
									result = origin.Prototype.ChangingTime.CompareTo(target.Prototype.ChangingTime);
									break;
								case ExplorerElementSortingType.LastOpeningTime:
									result = origin.Prototype.LastOpeningTime.CompareTo(target.Prototype.LastOpeningTime);
									break;
								case ExplorerElementSortingType.ZoneCount:
									// Zone count is measured by preview images, not by zone names,
									// so zones without a preview do not count.
									result = origin.Prototype.ZonePreviewImages.Count.CompareTo(target.Prototype.ZonePreviewImages.Count);
									break;
								default:
									result = 0;
									break;
							}

							if (AppSettings.Default.ExplorerElementSortingRuleCurrent.Direction == SortingDirectionType.Descending)
							{
								// Reversing only the user key keeps the empty, legacy and favorite
								// elements pinned at the top in both directions.
								result *= -1;
							}
						}
					}
				}
			}
			else
			{
				// Null handling: a non-null element sorts after a null one, and two nulls compare
				// equal.
				result = Convert.ToInt32(origin != null) - Convert.ToInt32(target != null);
			}

			return result;
		}

		#endregion Sorting

		#region Common

		/// <summary>
		/// Updates the current selection type.
		/// </summary>
		private void UpdateSelectionTypeCurrent()
		{
			int total = SelectedExplorerElements.Count;
			// Any legacy not-imported element in the selection turns the type into a NotImported
			// variant, which disables commands that only accept Single or Multiple.
			bool noimport = SelectedExplorerElements.Any(o => o.IsLegacyNotImported);

			SelectionTypeCurrent = total switch
			{
				0 => ExplorerElementSelectionType.None,
				1 => noimport ? ExplorerElementSelectionType.SingleNotImported : ExplorerElementSelectionType.Single,
				_ => noimport ? ExplorerElementSelectionType.MultipleNotImported : ExplorerElementSelectionType.Multiple
			};
		}

		/// <summary>
		/// Updates the current toggle favorite text.
		/// </summary>
		private void UpdateToggleFavoriteText()
		{
			ToggleFavoriteText = SelectedExplorerElements.Any(o => !o.IsFavorite) ? Doc.MenuItem_MakeFavorite : Doc.MenuItem_Unfavorite;
		}

		/// <summary>
		/// Open selected projects.
		/// </summary>
		/// <param name="elements">Elements to open.</param>
		/// <returns>Opened projects if operation succeeded; otherwise nothing.</returns>
		private IEnumerable<ProjectBase> OpenProjects(IEnumerable<ExplorerElementViewModel> elements)
		{
			IEnumerable<ProjectBase> result = null;
			var cts = new CancellationTokenSource();

			// Each sample is extracted to a temporary file before import and disposed afterwards;
			// the import runs behind a cancellable wait dialog.
			WaitResult wait = App.Navigator.Wait(Doc.Caption_WaitDefault, Doc.Text_OpeningProjects, string.Empty, true, cts, new Func<IEnumerable<(string Filepath, Card Prototype)>, CancellationToken, IEnumerable<ProjectBase>>((filepaths, token) =>
			{
				var projects = new List<ProjectBase>();

				foreach (var item in filepaths)
				{
					string filepath = AppSampleProjects.TryExtractSampleProject(m_AppearanceTypeCurrent, item.Filepath, out AppSampleProjects.SampleProjectRef sample, App.Debug) ? sample.FilePath : item.Filepath;

					projects.Add(m_ProjectManagement.ImportProject(filepath, item.Prototype, token, ProjectImportPurposeType.Full));

					if (sample != null)
					{
						sample.Dispose();
					}
				}

				return projects;
			}), elements.Select(o => (o.FilePath, o.Prototype)), cts.Token);

			if (!wait.IsOperationFailed)
			{
				if (!wait.IsOperationCancelled)
				{
					result = (IEnumerable<ProjectBase>)wait.Result;
				}
			}
			else
			{
				// A version mismatch offers an update check; any other failure shows the generic
				// open error. A cancelled open returns null without any message.
				if (wait.OperationFailureDetails is ProjectImportingException pie && pie.ErrorType == ProjectImportingErrorType.ProjectVersionUnsupported)
				{
					if (App.Navigator.Alert(DgBox.GetOpenProjectWrongVersionErrorViewModel()) == DgBoxButtonResult.Yes)
					{
						CheckForUpdates();
					}
				}
				else
				{
					App.Navigator.Alert(DgBox.GetOpenProjectErrorViewModel());
				}
			}

			return result;
		}

		/// <summary>
		/// Loads the specified project.
		/// </summary>
		/// <param name="element">Element of the project.</param>
		/// <param name="opening">Date and time when the project was opened.</param>
		/// <returns>
		/// <b>true</b> if the project was loaded; otherwise <b>false</b>.
		/// </returns>
		[SuppressMessage("Design", "CA1045:Do not pass types by reference.", Justification = "Base classes of ProjectManagement works with only ProjectBase with no new casting")]
		protected abstract bool TryLoadProject(ExplorerElementViewModel element, out DateTime opening);

		/// <summary>
		/// Loads the specified legacy project.
		/// </summary>
		/// <param name="element">Element of the project.</param>
		protected abstract void TryLoadLegacyProject(ExplorerElementViewModel element);

		/// <summary>
		/// Creates a project combination.
		/// </summary>
		/// <param name="name">Desired name of the result project.</param>
		/// <param name="list">List of source project, level and areas names to combine.</param>
		/// <param name="merging">Indication if marge zones with the same name</param>
		/// <param name="filepath">Desired path to result project.</param>
		/// <param name="token">Cancellation token.</param>
		/// <returns><see cref="ProjectBase"/> if the operation succeeds; otherwise <b>null</b>.</returns>
		protected abstract object CombineProjects(string name, IEnumerable<(ProjectBase Origin, IEnumerable<string> Levels, IEnumerable<string> Areas)> list, bool merging, string filepath, CancellationToken token);

		/// <summary>
		/// Attempts to loads the specified combined project.
		/// </summary>
		/// <param name="o">The result of <see cref="CombineProjects(string, IEnumerable{ValueTuple{ProjectBase, IEnumerable{string}, IEnumerable{string}}}, bool, string, CancellationToken)"/> method.</param>
		/// <returns>
		/// <b>true</b> if combined project is loaded; otherwise <b>false</b>.
		/// </returns>
		protected abstract bool TryLoadCombinedProject(object o);

		/// <summary>
		/// Opens the specified project for editing.
		/// </summary>
		/// <param name="element">Element of the project.</param>
		/// <param name="project">Opened project.</param>
		/// <returns>
		/// <b>true</b> if the project was opened; otherwise <b>false</b>.
		/// </returns>
		protected abstract bool TryOpenProjectForDetails(ExplorerElementViewModel element, out ProjectBase project);

		/// <summary>
		/// Saves the specified project after editing its project details.
		/// </summary>
		/// <param name="instance">Instance of the project.</param>
		/// <returns>
		/// <b>true</b> if the project was saved; otherwise <b>false</b>.
		/// </returns>
		protected abstract bool TrySaveProjectForDetails(ProjectBase instance);

		/// <summary>
		/// Checks for application updates.
		/// </summary>
		protected abstract void CheckForUpdates();

		/// <summary>
		/// Occurs when a scroll action in the explorer has been requested by the view model.
		/// </summary>
		/// <param name="args">Event arguments to pass to handlers.</param>
		private void OnScrollToElementRequested(ObjectEventArgs<ExplorerElementViewModel> args)
		{
			ScrollToElementRequested?.Invoke(this, args);
		}

		private void Cards_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Card> args)
		{
			// Reset notifications are ignored here, so elements are only added or removed for
			// incremental changes.
			if (sender is NotifyingList<Card> && args.Type != NotifyingCollectionChangeType.Reset)
			{
				foreach (Card card in args.OldElements)
				{
					// Single() requires exactly one explorer element for each removed card.
					ExplorerElementViewModel element = m_ExplorerElements.GetAll().Single(o => o.Prototype == card);
					m_ExplorerElements.Remove(element);
				}

				foreach (Card card in args.NewElements)
				{
					// A card without a file path becomes the empty "new project" element.
					var o = new ExplorerElementViewModel(this, string.IsNullOrEmpty(card.FilePath), card, m_ProjectManagement.CardManagement.NameScope);
					m_ExplorerElements.Add(o);
				}

				m_ExplorerElements.Refresh();
			}
		}

		private void ExplorerElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
		{
			if (sender is CustomObservableCollection<ExplorerElementViewModel>)
			{
				if (args.OldItems != null)
				{
					foreach (object o in args.OldItems)
					{
						((ExplorerElementViewModel)o).PropertyChanged -= Element_PropertyChanged;
					}
				}

				if (args.NewItems != null)
				{
					foreach (object o in args.NewItems)
					{
						((ExplorerElementViewModel)o).PropertyChanged += Element_PropertyChanged;
					}
				}
			}
		}

		private void Element_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			if (sender is ExplorerElementViewModel)
			{
				switch (args.PropertyName)
				{
					// Renaming refreshes the view because both sorting and filtering depend on the
					// name.
					case nameof(ExplorerElementViewModel.Name):
						m_ExplorerElements.Refresh();
						break;
					case nameof(ExplorerElementViewModel.IsFavorite):
						if (!m_IsUpdatingSuspended)
						{
							m_ExplorerElements.Refresh();
							UpdateToggleFavoriteText();
						}
						break;
					case nameof(ExplorerElementViewModel.IsSelected):
						if (!m_IsUpdatingSuspended)
						{
							UpdateSelectionTypeCurrent();
							UpdateToggleFavoriteText();
						}
						break;
				}
			}
		}

		private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			if (sender is AppSettings && args.PropertyName == nameof(AppSettings.ExplorerElementSortingRuleCurrent))
			{
				RaisePropertyChangedEvent(nameof(ExplorerElementSortingTypeCurrent));
				RaisePropertyChangedEvent(nameof(ExplorerElementSortingDirectionTypeCurrent));
				RaisePropertyChangedEvent(nameof(ExplorerElementSortingValueCurrent));
				m_ExplorerElements.Refresh();
			}
		}

		private void Application_Exit(object sender, ExitEventArgs args)
		{
			// Restoring is cancelled and cards are saved only on a normal exit with code 0.
			if (args.ApplicationExitCode == 0)
			{
				m_RestoringCts?.Cancel();
				m_ProjectManagement.CardManagement.Save();
			}
		}

		private bool m_IsUpdatingSuspended = false;
		private CancellationTokenSource m_RestoringCts = null;

		#endregion Common
	}
}
