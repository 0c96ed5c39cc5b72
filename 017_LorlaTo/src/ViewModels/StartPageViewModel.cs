/*
 * Drives the project start page, a list of project cards shown as explorer elements that can be
 * filtered, sorted, selected and acted on. The list is filled once in the constructor: a
 * placeholder card first, then cards from a legacy recents file, then the saved card storage
 * merged with the bundled sample cards. Commands act on the current selection, and
 * SelectionTypeCurrent decides which commands are enabled. Work on project files runs through wait
 * windows, and every finished load, duplicate or rename passes through UpdateExplorerElement,
 * which replaces the card and saves the storage. Derived classes supply project loading and
 * combining through the four abstract methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using BaseConfiguration = LorlaTo.BaseConfiguration;
using BaseFramework.Controls;
using BaseFramework.Core;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Cards;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.Resources.Projects;
using static LorlaTo.Resources.Projects.AppSampleProjects;
using LorlaTo.Resources;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;
using Project = LorlaTo.Core.Data.Cards.Project;
using Zone = LorlaTo.Core.Data.Cards.Zone;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Also acts as the sort comparer of its own element collection, and the collection is built
    /// with it in the constructor. Compare therefore decides the order in which every card is
    /// shown.
    /// </summary>
    public abstract class StartPageViewModel : ViewModel, IComparer<ExplorerElementViewModel>
    {
        protected const Int32 PREVIEW_IMAGE_SIZE_MAX = 500;
        /// <summary>
        /// The standard .NET "g" format string, which gives the short date followed by the short
        /// time of the current culture.
        /// </summary>
        public const String DATETIME_FORMAT = "g";

        /// <summary>
        /// Survey or Predictive. It is fixed for the lifetime of the page and picks the card
        /// storage folder, the sample section and the export file filter.
        /// </summary>
        private readonly AppearanceType m_AppearanceTypeCurrent;
        private readonly Paths.SpecialDirectoryType m_StorageDirectoryType;
        private readonly SectionType m_SampleProjectsSectionType;
        /// <summary>
        /// Performs the actual file operations (copy, update) for export, duplicate and rename.
        /// </summary>
        private readonly ProjectManagementBase m_ProjectManagement;
        private readonly Storage m_Storage;
        /// <summary>
        /// Registry of the current card names, compared with InvariantCultureIgnoreCase. Each card
        /// is Set here when its element is added and Removed when its element is dropped, so names
        /// can be checked and revised against it.
        /// </summary>
        private readonly StringScope m_ProjectNameScope;
        /// <summary>
        /// Filtered and sorted view of all cards. GetAll() is used where filtered-out elements must
        /// also be reached.
        /// </summary>
        private readonly CustomObservableCollection<ExplorerElementViewModel> m_ExplorerElements;

        private ExplorerElementSelectionType m_SelectionTypeCurrent;
        private String m_FilterText;
        private String m_ToggleFavoriteText;
        private Action m_CreateProjectDelegate;
        /// <summary>
        /// Set while many elements are changed in one loop so that Element_PropertyChanged skips
        /// its per-item refresh. The loop clears it and then updates once.
        /// </summary>
        private Boolean m_IsUpdatingSuspended;

        /// <summary>
        /// Returns true when the project was opened, and gives the opening time that is then stored
        /// as the card's LastOpeningTime.
        /// </summary>
        protected abstract Boolean TryLoadProject(ExplorerElementViewModel element, out DateTime opening);

        protected abstract void TryLoadLegacyProject(ExplorerElementViewModel element);

        /// <summary>
        /// Runs inside the wait window. The list pairs each source file path with its selection,
        /// with sample projects already swapped for extracted temporary copies. The returned object
        /// is handed unchanged to TryLoadCombinedProject.
        /// </summary>
        protected abstract Object CombineProjects(String name, List<(String filepath, IEnumerable<String> selection)> list, Boolean merging, String filepath, CancellationToken token);

        protected abstract Boolean TryLoadCombinedProject(Object o);

        public AppearanceType AppearanceTypeCurrent
        {
            get
            {
                return m_AppearanceTypeCurrent;
            }
        }

        public Storage Storage
        {
            get
            {
                return m_Storage;
            }
        }

        public StringScope ProjectNameScope
        {
            get
            {
                return m_ProjectNameScope;
            }
        }

        public CustomObservableCollection<ExplorerElementViewModel> ExplorerElements
        {
            get
            {
                return m_ExplorerElements;
            }
        }

        /// <summary>
        /// Summary of the selection that every command condition reads. It is kept up to date only
        /// by UpdateSelectionTypeCurrent.
        /// </summary>
        public ExplorerElementSelectionType SelectionTypeCurrent
        {
            get
            {
                return m_SelectionTypeCurrent;
            }
            private set
            {
                if (m_SelectionTypeCurrent != value)
                {
                    m_SelectionTypeCurrent = value;
                    RaisePropertyChangedEvent("SelectionTypeCurrent");
                }
            }
        }

        public String FilterText
        {
            get
            {
                return m_FilterText;
            }
            // A null value throws. A changed value re-applies the filter and then clears the
            // selection of any card that the new filter hides, so commands never act on hidden
            // cards.
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "FilterText");
                }

                if (m_FilterText != value)
                {
                    m_FilterText = value;
                    RaisePropertyChangedEvent("FilterText");
                    m_ExplorerElements.Refresh();
                    DeselectFiltered();
                }
            }
        }

        /// <summary>
        /// Reads and writes the sort key of the shared sorting rule. The setter builds a new rule
        /// that keeps the current direction, and AppSettings_PropertyChanged reacts to that
        /// assignment.
        /// </summary>
        public ExplorerElementSortingType ExplorerElementSortingTypeCurrent
        {
            get
            {
                return AppSettings.Default.ExplorerElementSortingRuleCurrent.Sort;
            }
            set
            {
                AppSettings.Default.ExplorerElementSortingRuleCurrent = new SortingRule<ExplorerElementSortingType>(value, AppSettings.Default.ExplorerElementSortingRuleCurrent.Direction);
            }
        }

        public SortingDirectionType ExplorerElementSortingDirectionTypeCurrent
        {
            get
            {
                return AppSettings.Default.ExplorerElementSortingRuleCurrent.Direction;
            }
            // Builds a new rule that keeps the current sort key and changes only the direction.
            set
            {
                AppSettings.Default.ExplorerElementSortingRuleCurrent = new SortingRule<ExplorerElementSortingType>(AppSettings.Default.ExplorerElementSortingRuleCurrent.Sort, value);
            }
        }

        /// <summary>
        /// Label for the sort drop-down, made from the localized name of the current sort key. An
        /// unknown key inserts an empty string into the format.
        /// </summary>
        public String ExplorerElementSortingValueCurrent
        {
            get
            {
                String value = AppSettings.Default.ExplorerElementSortingRuleCurrent.Sort switch
                {
                    ExplorerElementSortingType.Name => Doc.ProjectExplorer_ComboBox_SortByName,
                    ExplorerElementSortingType.CreationTime => Doc.ProjectExplorer_ComboBox_SortByCreationTime,
                    ExplorerElementSortingType.ChangingTime => Doc.ProjectExplorer_ComboBox_SortByChangingTime,
                    ExplorerElementSortingType.LastOpeningTime => Doc.ProjectExplorer_ComboBox_SortByLastOpeningTime,
                    ExplorerElementSortingType.ZoneCount => Doc.ProjectExplorer_ComboBox_SortByZoneCount,
                    _ => String.Empty,
                };
                return String.Format(Doc.DropDownButton_SortBy, value);
            }
        }

        public ICommand SelectOnlyOneElementCommand
        {
            get
            {
                return Cmd.Create<ExplorerElementViewModel>(element =>
                {
                    SelectOnlyOneElement(element);
                });
            }
        }

        public String ToggleFavoriteText
        {
            get
            {
                return m_ToggleFavoriteText;
            }
            private set
            {
                if (m_ToggleFavoriteText != value)
                {
                    m_ToggleFavoriteText = value;
                    RaisePropertyChangedEvent("ToggleFavoriteText");
                }
            }
        }

        /// <summary>
        /// The toggle is all-or-nothing. If any selected card is not a favorite, all of them become
        /// favorites. Only when every selected card is already a favorite are they all unfavorited.
        /// For example, two favorites and one non-favorite gives three favorites.
        /// </summary>
        public ICommand ToggleFavoriteCommand
        {
            get
            {
                return Cmd.Create
                (
                    operation: () =>
                    {
                        if (m_SelectionTypeCurrent is ExplorerElementSelectionType.Single or ExplorerElementSelectionType.Multiple)
                        {
                            var elements = GetSelectedElements();
                            var makeFavorite = elements.Exists(o => !o.IsFavorite);
                            // Suspending stops each IsFavorite change from re-sorting the list on
                            // its own. The single Refresh below re-sorts once, after all flags are
                            // set.
                            m_IsUpdatingSuspended = true;

                            foreach (var element in elements)
                            {
                                element.IsFavorite = makeFavorite;
                            }

                            m_IsUpdatingSuspended = false;
                            m_ExplorerElements.Refresh();
                            UpdateToggleFavoriteText();
                        }
                    },
                    condition: () => m_SelectionTypeCurrent is ExplorerElementSelectionType.Single or ExplorerElementSelectionType.Multiple
                );
            }
        }

        public ICommand OpenDetailsForSelectedProjectCommand
        {
            get
            {
                return Cmd.Create
                (
                    operation: () =>
                    {
                        if (m_SelectionTypeCurrent == ExplorerElementSelectionType.Single)
                        {
                            var element = GetSelectedElements().First();
                            ProjectDetailsHelper.OpenWindowFor(m_AppearanceTypeCurrent, element.Prototype, this, m_ProjectManagement);
                        }
                    },
                    condition: () => m_SelectionTypeCurrent == ExplorerElementSelectionType.Single
                );
            }
        }

        /// <summary>
        /// Enabled for exactly one selected card, imported or legacy. A legacy card goes to
        /// TryLoadLegacyProject. A normal card, once loaded, is re-added with its new last-opening
        /// time.
        /// </summary>
        public ICommand LoadProjectCommand
        {
            get
            {
                return Cmd.Create
                (
                    operation: () =>
                    {
                        if (m_SelectionTypeCurrent is ExplorerElementSelectionType.Single or ExplorerElementSelectionType.SingleNotImported)
                        {
                            var element = GetSelectedElements().First();

                            if (element.IsLegacyNotImported)
                            {
                                TryLoadLegacyProject(element);
                            }
                            else if (TryLoadProject(element, out var opening))
                            {
                                // The copy keeps the FilePath, so UpdateExplorerElement replaces
                                // the old element instead of adding a second one.
                                var card = element.Prototype.Duplicate(null);
                                card.LastOpeningTime = opening;
                                UpdateExplorerElement(card);
                            }
                        }
                    },
                    condition: () => m_SelectionTypeCurrent is ExplorerElementSelectionType.Single or ExplorerElementSelectionType.SingleNotImported
                );
            }
        }

        public ICommand ExportProjectCommand
        {
            get
            {
                return Cmd.Create
                (
                    operation: () =>
                    {
                        if (m_SelectionTypeCurrent == ExplorerElementSelectionType.Single)
                        {
                            var element = GetSelectedElements().First();

                            // Appearances other than Survey and Predictive get a null filter.
                            DgFilter exportFilter = m_AppearanceTypeCurrent switch
                            {
                                AppearanceType.Survey => new DgFilter(Doc.FileFilter_SurveyProject, "*.netspu"),
                                AppearanceType.Predictive => new DgFilter(Doc.FileFilter_PlanningProject, "*.netspp"),
                                _ => null,
                            };
                            if (Root.Default.Router.OpenFileSavingBrowserDialog(Utils.GetSafeFileName(element.Name), exportFilter, out String target))
                            {
                                // Runs in the wait window. A sample project has no ordinary file,
                                // so it is first extracted and its temporary copy is used as the
                                // source. Any exception is logged and reported as false instead of
                                // being thrown.
                                var work = new Func<String, String, CancellationToken, Boolean>((origin, target, token) =>
                                {
                                    try
                                    {
                                        if (AppSampleProjects.TryExtractSampleProject(m_SampleProjectsSectionType, origin, out var o, Root.Default.Debug))
                                        {
                                            origin = o.FilePath;
                                        }

                                        m_ProjectManagement.CopyProject(origin, target, token);

                                        // Releases the extracted sample copy. When no sample was
                                        // extracted, o is null and nothing happens.
                                        o?.Dispose();
                                        return true;
                                    }
                                    catch (Exception ex)
                                    {
                                        Root.Default.Debug.Log(ImportanceType.Error, ex, "An error occurred while exporting project.");
                                        return false;
                                    }
                                });

                                var cts = new CancellationTokenSource();

                                var wait = Root.Default.Router.OpenWaitWindow(Doc.Wait_Caption_Default, String.Format(Doc.Wait_Text_SavingProjectFormat, element.Name), String.Empty, true, cts, work, element.FilePath, target, cts.Token);
                                // A false result shows an error only when the user did not cancel,
                                // so a cancelled export stays silent. A true result opens the file
                                // browser at the exported file.
                                if (wait.Result is Boolean result)
                                {
                                    if (!cts.IsCancellationRequested && result == false)
                                    {
                                        Root.Default.Router.OpenDgBox(DgBox.GetExportProjectErrorViewModel());
                                    }

                                    if (result)
                                    {
                                        Root.Default.Router.OpenExplorerForFile(target);
                                    }
                                }
                            }
                        }
                    },
                    condition: () => m_SelectionTypeCurrent == ExplorerElementSelectionType.Single
                );
            }
        }

        /// <summary>
        /// Sample cards are never deleted. A selection made up only of samples gets an information
        /// box. A mixed selection is confirmed once, and then the samples are skipped.
        /// </summary>
        public ICommand DeleteSelectedProjectsCommand
        {
            get
            {
                return Cmd.Create
                (
                    operation: () =>
                    {
                        if (m_SelectionTypeCurrent != ExplorerElementSelectionType.None)
                        {
                            var elements = GetSelectedElements();

                            if (elements.All(o => o.IsSample))
                            {
                                Root.Default.Router.OpenDgBox(DgBox.GetDeleteSampleProjectInfoViewModel());
                                return;
                            }

                            if (Root.Default.Router.OpenDgBox(DgBox.GetDeleteProjectPromptViewModel()) == DgBoxButtonResult.Left)
                            {
                                foreach (var selected in elements)
                                {
                                    if (!selected.IsSample)
                                    {
                                        // The name is released and the element removed before the
                                        // file is deleted. A failed File.Delete is only logged, so
                                        // the card is gone from the list even if its file remains.
                                        m_ProjectNameScope.Remove(selected.Prototype);
                                        m_ExplorerElements.Remove(selected);

                                        // Legacy cards that were never imported only point at a
                                        // file from the old recents list, so only the card is
                                        // dropped and the file is left alone.
                                        if (!selected.IsLegacyNotImported)
                                        {
                                            try
                                            {
                                                File.Delete(selected.FilePath);
                                            }
                                            catch (Exception ex)
                                            {
                                                Root.Default.Debug.Log(ImportanceType.Error, ex, "An error occurred while deleting project.");
                                            }
                                        }
                                    }
                                }

                                m_ExplorerElements.Refresh();
                                UpdateSelectionTypeCurrent();
                            }
                        }
                    },
                    condition: () => m_SelectionTypeCurrent != ExplorerElementSelectionType.None
                );
            }
        }

        /// <summary>
        /// Enabled for exactly one selected card. The copy gets a new unique file path and a name
        /// made unique against every known name with the duplication postfix. After a successful
        /// copy it is added as a new, non-favorite card.
        /// </summary>
        public ICommand DuplicateSelectedProjectsCommand
        {
            get
            {
                return Cmd.Create
                (
                    operation: () =>
                    {
                        if (m_SelectionTypeCurrent == ExplorerElementSelectionType.Single)
                        {
                            var element = GetSelectedElements().First();

                            var unique = MainPageViewModel.GenerateUniqueFilePath(m_AppearanceTypeCurrent);
                            var postfix = DocHelper.GetDuplicationPostfix();
                            var name = Naming.Revise(element.Name, m_ProjectNameScope.GetAllStrings(), true, postfix, true);

                            var now = DateTime.UtcNow;
                            // The updating part pairs the source project's current name with the
                            // new name, description, change time and a new GUID that are written
                            // into the copied file.
                            var updating = new UpdatingPart(element.Prototype.Name, new UpdatingInfo(name, element.Prototype.Description, now, Guid.NewGuid()));

                            // The same extract-then-operate pattern as export: a sample is
                            // extracted first and its copy disposed after UpdateProject writes the
                            // renamed copy to the target path. Errors are logged and turned into
                            // false.
                            var copy = new Func<String, String, UpdatingPart, CancellationToken, Boolean>((origin, target, project, token) =>
                            {
                                try
                                {
                                    if (AppSampleProjects.TryExtractSampleProject(m_SampleProjectsSectionType, origin, out var item, Root.Default.Debug))
                                    {
                                        origin = item.FilePath;
                                    }

                                    m_ProjectManagement.UpdateProject(origin, target, project, null, null, token);

                                    item?.Dispose();
                                    return true;
                                }
                                catch (Exception ex)
                                {
                                    Root.Default.Debug.Log(ImportanceType.Error, ex, "An error occurred while duplicating project.");
                                    return false;
                                }
                            });

                            var cts = new CancellationTokenSource();

                            var wait = Root.Default.Router.OpenWaitWindow(Doc.Wait_Caption_Default, String.Format(Doc.Wait_Text_SavingProjectFormat, name), String.Empty, true, cts, copy, element.FilePath, unique, updating, cts.Token);
                            // A cancelled duplicate shows nothing. Otherwise true adds the card
                            // and false shows the duplicate error box.
                            if (!cts.IsCancellationRequested)
                            {
                                if (wait.Result is Boolean result)
                                {
                                    if (result)
                                    {
                                        var card = element.Prototype.Duplicate(null);
                                        card.Name = name;
                                        // The new unique path matches no existing card, so
                                        // UpdateExplorerElement adds the card, selects it and
                                        // saves the storage.
                                        card.FilePath = unique;
                                        card.ChangingTime = now;
                                        card.IsFavorite = false;
                                        UpdateExplorerElement(card);
                                    }
                                    else
                                    {
                                        Root.Default.Router.OpenDgBox(DgBox.GetDuplicateProjectErrorViewModel());
                                    }
                                }
                            }
                        }
                    },
                    condition: () => m_SelectionTypeCurrent == ExplorerElementSelectionType.Single
                );
            }
        }

        /// <summary>
        /// Needs several selected cards and the project-combination feature for this appearance.
        /// Zones from the selected projects are grouped by the pair of zone name and map GUID, so
        /// zones with the same name on the same map in different projects form one group for the
        /// dialog.
        /// </summary>
        public ICommand CombineProjectsCommand
        {
            get
            {
                return Cmd.Create
                (
                    operation: () =>
                    {
                        if (m_SelectionTypeCurrent == ExplorerElementSelectionType.Multiple && Root.Default.Features.ProjectCombination(true, m_AppearanceTypeCurrent))
                        {
                            var elements = GetSelectedElements();
                            var colorCarousel = ProjectCombinationZoneGroupViewModel.GetDefaultColorCarousel();
                            var params1 = new List<ProjectCombinationZoneGroupViewModel>();
                            foreach (var group in elements
                                .SelectMany(o => o.Prototype.Zones.Select(z => (zone: z, project: z.Parent.Name, filepath: z.Parent.FilePath)))
                                .GroupBy(o => (o.zone.Name, o.zone.MapGuid)))
                            {
                                var params2 = new List<ProjectCombinationZoneGroupElementViewModel>();
                                foreach (var zone in group)
                                {
                                    var item = zone.zone;
                                    var project = zone.project;
                                    var filepath = zone.filepath;
                                    params2.Add(new ProjectCombinationZoneGroupElementViewModel(filepath, project, item.Name, item.Slot.Image as ImageSource, item.Snapshots.Count()));
                                }
                                // Each group takes the next color from the carousel, so groups
                                // next to each other get different colors.
                                params1.Add(new ProjectCombinationZoneGroupViewModel(colorCarousel.GetNext(), params2));
                            }
                            var viewmodel = new ProjectCombinationViewModel(m_AppearanceTypeCurrent, m_ProjectNameScope.GetAllStrings(), params1, elements.Count);
                            if (Root.Default.Router.OpenDialogWindow<ProjectCombinationWindow>(viewmodel))
                            {
                                // The extracted sample copies are collected in items and stay
                                // alive while CombineProjects runs. They are disposed only after
                                // the combined result has been produced.
                                var work = new Func<String, IEnumerable<(String filepath, IEnumerable<String> selection)>, Boolean, String, CancellationToken, Object>((name, elements, merging, filepath, token) =>
                                {
                                    var items = new List<SampleProjectRef>();
                                    var list = new List<(String filepath, IEnumerable<String> selection)>();
                                    foreach (var element in elements)
                                    {
                                        var path = element.Item1;
                                        var selection = element.Item2;
                                        if (AppSampleProjects.TryExtractSampleProject(m_SampleProjectsSectionType, path, out var item, Root.Default.Debug))
                                        {
                                            items.Add(item);
                                            list.Add((item.FilePath, selection));
                                        }
                                        else
                                        {
                                            list.Add((path, selection));
                                        }
                                    }
                                    var o = CombineProjects(name, list, merging, filepath, token);
                                    foreach (var item in items)
                                    {
                                        item.Dispose();
                                    }
                                    return o;
                                });

                                var cts = new CancellationTokenSource();

                                // The combined project is written to a new unique file path. The
                                // result object goes straight to TryLoadCombinedProject, and an
                                // error box appears only when the run was not cancelled and
                                // loading failed.
                                var wait = Root.Default.Router.OpenWaitWindow(Doc.Wait_Caption_Default, String.Format(Doc.Wait_Text_CreatingMergedProjectFormat, viewmodel.Name), String.Empty, true, cts, work, viewmodel.Name, viewmodel.GetSelection(), viewmodel.IsZoneMergingEnabled, MainPageViewModel.GenerateUniqueFilePath(m_AppearanceTypeCurrent), cts.Token);
                                if (!wait.IsOperationCancelled && !TryLoadCombinedProject(wait.Result))
                                {
                                    Root.Default.Router.OpenDgBox(DgBox.GetOpenProjectErrorViewModel());
                                }
                            }
                        }
                    },
                    condition: () => m_SelectionTypeCurrent == ExplorerElementSelectionType.Multiple
                );
            }
        }

        /// <summary>
        /// Always enabled. It only calls the creation delegate given to the constructor.
        /// </summary>
        public ICommand CreateProjectCommand
        {
            get
            {
                return Cmd.Create
                (
                    operation: () =>
                    {
                        m_CreateProjectDelegate();
                    },
                    condition: () => true
                );
            }
        }

        /// <summary>
        /// The three arguments are checked before any state is set. Any appearance defined by the
        /// enum, other than Survey and Predictive, falls back to the Root directory and the Survey
        /// sample section.
        /// </summary>
        protected StartPageViewModel(AppearanceType appearance, ProjectManagementBase management, Action creation)
        {
            if (!Enum.IsDefined(typeof(AppearanceType), appearance))
            {
                throw new ParameterException("appearance", appearance);
            }

            if (management == null)
            {
                throw new ParameterException("management", management);
            }

            if (creation == null)
            {
                throw new ParameterException("creation", creation);
            }

            m_AppearanceTypeCurrent = appearance;
            m_StorageDirectoryType = appearance switch
            {
                AppearanceType.Survey => Paths.SpecialDirectoryType.SurveyProjectCards,
                AppearanceType.Predictive => Paths.SpecialDirectoryType.PredictiveProjectCards,
                _ => Paths.SpecialDirectoryType.Root,
            };
            m_SampleProjectsSectionType = appearance switch
            {
                AppearanceType.Survey => SectionType.Survey,
                AppearanceType.Predictive => SectionType.Predictive,
                _ => SectionType.Survey,
            };
            m_ProjectManagement = management;
            m_Storage = new Storage();
            m_ProjectNameScope = new StringScope(StringComparison.InvariantCultureIgnoreCase);
            m_ExplorerElements = new CustomObservableCollection<ExplorerElementViewModel>(IsExplorerElementFiltered, this);
            m_SelectionTypeCurrent = ExplorerElementSelectionType.None;
            m_FilterText = String.Empty;
            m_ToggleFavoriteText = Doc.ProjectExplorer_MenuItem_MakeFavorite;
            m_CreateProjectDelegate = creation;
            m_IsUpdatingSuspended = false;
            // Subscribing before any element is added lets the CollectionChanged handler attach
            // Element_PropertyChanged to every element created below.
            m_ExplorerElements.CollectionChanged += ExplorerElements_CollectionChanged;
            // The AppSettings and application-exit subscriptions are never removed in this class.
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
            Application.Current.Exit += Application_Exit;

            // Fill order: placeholder card, then legacy recents, then saved storage and samples.
            // The legacy duplicate check therefore runs before the stored cards exist.
            CreateEmptyExplorerElement();
            CreateLegacyNotImportedExplorerElements();
            OpenStorage();
        }

        /// <summary>
        /// The saved card list comes first. Sample cards are then extracted to a temporary Samples
        /// folder, imported, and the folder is deleted right away. A sample is added only when no
        /// stored card already has the same FilePath, so stored copies of sample cards win.
        /// </summary>
        private void OpenStorage()
        {
            var list = new List<Project>();

            var path = Paths.GetSpecialDirectoryPath(m_StorageDirectoryType);
            var storage = BaseConfiguration.StorageManagement.ImportStorage(path);
            if (storage != null)
            {
                list.AddRange(storage.Projects);
            }

            path = Path.Combine(Paths.GetSpecialDirectoryPath(Paths.SpecialDirectoryType.Temporary), "Samples");
            if (AppSampleProjects.ExtractStorage(m_SampleProjectsSectionType, path, Root.Default.Debug))
            {
                var storage2 = BaseConfiguration.StorageManagement.ImportStorage(path);
                Directory.Delete(path, true);
                if (storage2 != null)
                {
                    foreach (var project in storage2.Projects)
                    {
                        // Paths are compared ordinally and case-sensitively here, unlike the
                        // case-insensitive name scope.
                        if (!list.Exists(o => String.Equals(o.FilePath, project.FilePath)))
                        {
                            list.Add(project);
                        }
                    }
                }
            }
            else if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }

            foreach (var item in list)
            {
                // A path starting with "*" marks a sample card, which has no file on disk. Other
                // cards are shown only when their file still exists, so cards whose files were
                // deleted outside the program are dropped on the next save.
                if (item.FilePath.StartsWith("*"))
                {
                    CreateSampleExplorerElement(item);
                }
                else if (File.Exists(item.FilePath))
                {
                    CreateExplorerElement(item);
                }
            }
        }

        /// <summary>
        /// Writes every card except the placeholder, samples and legacy cards included, to the
        /// storage folder. It runs after every UpdateExplorerElement and on an exit with code 0.
        /// </summary>
        private void SaveStorage()
        {
            var path = Paths.GetSpecialDirectoryPath(m_StorageDirectoryType);
            var storage = new Storage();

            foreach (var element in m_ExplorerElements
                .GetAll()
                .Where(o => !o.IsEmpty)
                .Select(o => o.Prototype))
            {
                storage.Projects.Add(element);
            }

            BaseConfiguration.StorageManagement.ExportStorage(path, storage);
        }

        /// <summary>
        /// The placeholder card has an empty name, description and path, and all three times set to
        /// the same UTC instant. Its name is registered in the scope like any other card.
        /// </summary>
        private void CreateEmptyExplorerElement()
        {
            var date = DateTime.UtcNow;
            var card = new Project(m_Storage)
            {
                Name = String.Empty,
                Description = String.Empty,
                FilePath = String.Empty,
                CreationTime = date,
                ChangingTime = date,
                LastOpeningTime = date,
                IsFavorite = false,
                PreviewLayoutTypeSeed = 0u,
            };
            m_ProjectNameScope.Set(card, card.Name);
            var element = new ExplorerElementViewModel(this, true, card, false, m_ProjectNameScope);
            m_ExplorerElements.Add(element);
            m_ExplorerElements.Refresh();
        }

        /// <summary>
        /// Runs the legacy import at most once. When the recents file exists, its lines are read,
        /// the file is deleted and the setting is set, so later starts skip this block. Any I/O
        /// error is only logged, and strings then stays null.
        /// </summary>
        private void CreateLegacyNotImportedExplorerElements()
        {
            String[] strings = null;

            if (!AppSettings.Default.IsLegacyRecentProjectsDetected)
            {
                try
                {
                    var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Peldatro", "LorlaTo", "Recents.info");
                    if (File.Exists(path))
                    {
                        strings = File.ReadAllLines(path);
                        File.Delete(path);
                        AppSettings.Default.IsLegacyRecentProjectsDetected = true;
                    }
                }
                catch (Exception ex)
                {
                    Root.Default.Debug.Log(ImportanceType.Error, ex);
                }
            }

            if (strings != null && strings.Length > 0)
            {
                var anyAdded = false;
                foreach (var filepath in strings)
                {
                    // Each line is taken as a file path. A path is used only if the file exists
                    // and no element already has that path, so a path that appears twice becomes
                    // one card.
                    if (File.Exists(filepath) && m_ExplorerElements.GetAll().All(o => o.FilePath != filepath))
                    {
                        var info = new FileInfo(filepath);
                        var created = info.CreationTimeUtc;
                        // The change time is the later of the creation and last-write times. A
                        // file created at 10:00 but last written at 09:00, as after a copy, gets
                        // 10:00.
                        var updated = info.CreationTimeUtc > info.LastWriteTimeUtc ? info.CreationTimeUtc : info.LastWriteTimeUtc;
                        var card = new Project(m_Storage)
                        {
                            Name = Path.GetFileNameWithoutExtension(info.Name),
                            Description = String.Empty,
                            FilePath = filepath,
                            CreationTime = created,
                            ChangingTime = updated,
                            LastOpeningTime = updated,
                            IsFavorite = false,
                            PreviewLayoutTypeSeed = 0u,
                        };
                        // One placeholder zone with the not-imported icon and one empty snapshot
                        // are added so the card can show a preview and a zone count of 1.
                        var zone = new Zone(card)
                        {
                            Name = "?",
                            Description = String.Empty,
                            CreationTime = created,
                            ChangingTime = updated,
                            MapGuid = Guid.NewGuid(),
                            Slot = new ImageSlot(((Icon)Application.Current.FindResource("AppNotImportedProjectIconKey")).Source),
                        };
                        var snapshot = new Snapshot(zone)
                        {
                            Name = "?",
                            Description = String.Empty,
                            CreationTime = created,
                            ChangingTime = updated,
                            BeginTime = created,
                            EndTime = updated,
                            DataPointCount = 0,
                        };
                        zone.Snapshots.Add(snapshot);
                        card.Zones.Add(zone);
                        // Stored as the string "True" in the extra parameters. The element's
                        // IsLegacyNotImported flag, which the commands check, is expected to come
                        // from this entry.
                        card.ExtraParameters.Set("IsLegacyNotImported", true.ToString());
                        m_ProjectNameScope.Set(card, card.Name);
                        var element = new ExplorerElementViewModel(this, false, card, false, m_ProjectNameScope);
                        m_ExplorerElements.Add(element);
                        anyAdded = true;
                    }
                }
                if (anyAdded)
                {
                    m_ExplorerElements.Refresh();
                }
            }
        }

        /// <summary>
        /// Sample cards are added under their stored names without a legality check and without a
        /// NameChangeRequested handler.
        /// </summary>
        private void CreateSampleExplorerElement(Project card)
        {
            m_ProjectNameScope.Set(card, card.Name);
            var element = new ExplorerElementViewModel(this, false, card, true, m_ProjectNameScope);
            m_ExplorerElements.Add(element);
            m_ExplorerElements.Refresh();
        }

        /// <summary>
        /// A stored name that is not legal in the scope is replaced by Naming.GetLegalFrom before
        /// it is registered. Only cards added here and in UpdateExplorerElement react to rename
        /// requests.
        /// </summary>
        private void CreateExplorerElement(Project prototype)
        {
            if (!m_ProjectNameScope.IsLegal(prototype, prototype.Name))
            {
                prototype.Name = Naming.GetLegalFrom(prototype.Name);
            }
            m_ProjectNameScope.Set(prototype, prototype.Name);
            var element = new ExplorerElementViewModel(this, false, prototype, false, m_ProjectNameScope);
            m_ExplorerElements.Add(element);
            element.NameChangeRequested += Element_NameChangeRequested;
            m_ExplorerElements.Refresh();
        }

        /// <summary>
        /// Replaces the non-placeholder element that has the same FilePath. The old element's
        /// handler and name are removed first, and its IsSample flag is carried over. If no element
        /// matches, a new one is added. The new element is then the only selection, and the storage
        /// is saved.
        /// </summary>
        public void UpdateExplorerElement(Project prototype)
        {
            var lastElement = m_ExplorerElements.GetAll().FirstOrDefault(o => !o.IsEmpty && o.FilePath == prototype.FilePath);

            if (lastElement != null)
            {
                lastElement.NameChangeRequested -= Element_NameChangeRequested;
                m_ProjectNameScope.Remove(lastElement.Prototype);
                m_ExplorerElements.Remove(lastElement);
            }

            m_ProjectNameScope.Set(prototype, prototype.Name);
            var element = new ExplorerElementViewModel(this, false, prototype, lastElement?.IsSample ?? false, m_ProjectNameScope);
            m_ExplorerElements.Add(element);
            element.NameChangeRequested += Element_NameChangeRequested;
            m_ExplorerElements.Refresh();

            SelectOnlyOneElement(element);
            SaveStorage();
        }

        /// <summary>
        /// Returns null when no non-placeholder card has this exact path.
        /// </summary>
        public ExplorerElementViewModel FindElement(String filepath)
        {
            return m_ExplorerElements
                .GetAll()
                .FirstOrDefault(o => !o.IsEmpty && o.FilePath == filepath);
        }

        /// <summary>
        /// Enumerates the collection itself, not GetAll(). The placeholder is never part of the
        /// selection.
        /// </summary>
        private List<ExplorerElementViewModel> GetSelectedElements()
        {
            return m_ExplorerElements.Where(o => !o.IsEmpty && o.IsSelected).ToList();
        }

        /// <summary>
        /// Passing null, or an element that is not in the list, leaves nothing selected. Selection
        /// state and favorite text are updated once, after the loop.
        /// </summary>
        public void SelectOnlyOneElement(ExplorerElementViewModel element)
        {
            m_IsUpdatingSuspended = true;

            foreach (var item in m_ExplorerElements.Where(o => !o.IsEmpty))
            {
                item.IsSelected = item == element;
            }

            m_IsUpdatingSuspended = false;

            UpdateSelectionTypeCurrent();
            UpdateToggleFavoriteText();
        }

        public void SelectAllElements()
        {
            m_IsUpdatingSuspended = true;

            foreach (var element in m_ExplorerElements.Where(o => !o.IsEmpty))
            {
                element.IsSelected = true;
            }

            m_IsUpdatingSuspended = false;

            UpdateSelectionTypeCurrent();
            UpdateToggleFavoriteText();
        }

        public void DeselectAllElements()
        {
            m_IsUpdatingSuspended = true;

            foreach (var element in m_ExplorerElements.Where(o => !o.IsEmpty))
            {
                element.IsSelected = false;
            }

            m_IsUpdatingSuspended = false;

            UpdateSelectionTypeCurrent();
            UpdateToggleFavoriteText();
        }

        /// <summary>
        /// Uses GetAll() so that hidden elements are reached too. Those that the current filter
        /// rejects lose their selection.
        /// </summary>
        private void DeselectFiltered()
        {
            m_IsUpdatingSuspended = true;

            foreach (var element in m_ExplorerElements.GetAll().Where(o => !o.IsEmpty))
            {
                if (!m_ExplorerElements.Filter(element))
                {
                    element.IsSelected = false;
                }
            }

            m_IsUpdatingSuspended = false;

            UpdateSelectionTypeCurrent();
            UpdateToggleFavoriteText();
        }

        /// <summary>
        /// Returns true when the element should stay visible. The placeholder and an empty or
        /// whitespace-only filter always pass. Otherwise the trimmed, lower-cased text must occur
        /// in the card name or in any zone name. For example, " Lab " matches a card named "Lab 3"
        /// or one with a zone "Main lab".
        /// </summary>
        private Boolean IsExplorerElementFiltered(ExplorerElementViewModel element)
        {
            var filtered = m_FilterText.Trim().ToLower();
            return filtered.Equals(String.Empty) || element.IsEmpty || element.Prototype.Name.ToLower().Contains(filtered) || element.Prototype.Zones.Any(o => o.Name.ToLower().Contains(filtered));
        }

        /// <summary>
        /// Order by tiers: the placeholder first, then legacy cards, then favorites, then the
        /// chosen key. The CompareTo operands are swapped in the first three tiers so that true
        /// sorts before false. Descending flips only the key tier, so favorites stay on top in both
        /// directions.
        /// </summary>
        public Int32 Compare(ExplorerElementViewModel origin, ExplorerElementViewModel target)
        {
            Int32 result = 0;

            if (origin != null && target != null)
            {
                result = target.IsEmpty.CompareTo(origin.IsEmpty);

                if (result == 0)
                {
                    result = target.IsLegacyNotImported.CompareTo(origin.IsLegacyNotImported);

                    if (result == 0)
                    {
                        result = target.IsFavorite.CompareTo(origin.IsFavorite);

                        if (result == 0)
                        {
                            result = AppSettings.Default.ExplorerElementSortingRuleCurrent.Sort switch
                            {
                                ExplorerElementSortingType.Name => AlphaNumericStringComparer.Compare(origin.Prototype.Name, target.Prototype.Name),
                                ExplorerElementSortingType.CreationTime => origin.Prototype.CreationTime.CompareTo(target.Prototype.CreationTime),
                                ExplorerElementSortingType.ChangingTime => origin.Prototype.ChangingTime.CompareTo(target.Prototype.ChangingTime),
                                ExplorerElementSortingType.LastOpeningTime => origin.Prototype.LastOpeningTime.CompareTo(target.Prototype.LastOpeningTime),
                                ExplorerElementSortingType.ZoneCount => origin.Prototype.ZoneCount.CompareTo(target.Prototype.ZoneCount),
                                _ => 0,
                            };
                            if (AppSettings.Default.ExplorerElementSortingRuleCurrent.Direction == SortingDirectionType.Descending)
                            {
                                result *= -1;
                            }
                        }
                    }
                }
            }
            else
            {
                // Null handling: a null element sorts first. Null against a card gives 0 - 1 = -1,
                // and null against null gives 0.
                result = Convert.ToInt32(origin != null) - Convert.ToInt32(target != null);
            }

            return result;
        }

        /// <summary>
        /// Counts the selected cards and notes whether any of them is a legacy card. For example,
        /// two selected with one legacy gives MultipleNotImported, which no command condition here
        /// accepts except the delete command's "not None" check.
        /// </summary>
        private void UpdateSelectionTypeCurrent()
        {
            var selected = GetSelectedElements().Count;
            var hasNotImported = GetSelectedElements().Any(o => o.IsLegacyNotImported);

            SelectionTypeCurrent = selected switch
            {
                0 => ExplorerElementSelectionType.None,
                1 => !hasNotImported ? ExplorerElementSelectionType.Single : ExplorerElementSelectionType.SingleNotImported,
                _ => !hasNotImported ? ExplorerElementSelectionType.Multiple : ExplorerElementSelectionType.MultipleNotImported,
            };
        }

        /// <summary>
        /// Matches the toggle rule: "make favorite" whenever at least one selected card is not a
        /// favorite. An empty selection shows "unfavorite".
        /// </summary>
        private void UpdateToggleFavoriteText()
        {
            ToggleFavoriteText = GetSelectedElements().Any(o => !o.IsFavorite) ? Doc.ProjectExplorer_MenuItem_MakeFavorite : Doc.ProjectExplorer_MenuItem_Unfavorite;
        }

        private void Element_NameChangeRequested(Object sender, EventArgs args)
        {
            if (sender is ExplorerElementViewModel element)
            {
                // The rename is written into the project file in place, since origin and target
                // are both the card's path. The updating part pairs the prototype's old name with
                // the element's new name.
                var now = DateTime.UtcNow;
                var cts = new CancellationTokenSource();
                var work = new ProjectManagementBase.UpdateProjectDelegate(m_ProjectManagement.UpdateProject);
                var update = new UpdatingPart(element.Prototype.Name, new UpdatingInfo(element.Name, element.Prototype.Description, now, Guid.NewGuid()));
                var wait = Root.Default.Router.OpenWaitWindow(Doc.Wait_Caption_Default, String.Format(Doc.Wait_Text_SavingProjectFormat, element.Name), String.Empty, true, cts, work, element.Prototype.FilePath, element.Prototype.FilePath, update, null, null, cts.Token);
                // After a successful, uncancelled update the renamed card is rebuilt from the
                // element's new name and the current time, then passed to UpdateExplorerElement
                // to replace the old one.
                if (!wait.IsOperationFailed && !wait.IsOperationCancelled)
                {
                    var card = element.Prototype.Duplicate(null);
                    card.Name = element.Name;
                    card.ChangingTime = now;
                    UpdateExplorerElement(card);
                }
            }
        }

        /// <summary>
        /// Keeps exactly one PropertyChanged subscription on each element in the collection:
        /// removed elements are detached and added elements attached.
        /// </summary>
        private void ExplorerElements_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs args)
        {
            if (sender is CustomObservableCollection<ExplorerElementViewModel>)
            {
                if (args.OldItems != null)
                {
                    foreach (var item in args.OldItems)
                    {
                        ((ExplorerElementViewModel)item).PropertyChanged -= Element_PropertyChanged;
                    }
                }

                if (args.NewItems != null)
                {
                    foreach (var item in args.NewItems)
                    {
                        ((ExplorerElementViewModel)item).PropertyChanged += Element_PropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Reacts to single-item changes from the UI. Favorite changes re-sort the list because
        /// favorites form a sort tier. Both cases are skipped while a bulk loop has updating
        /// suspended.
        /// </summary>
        private void Element_PropertyChanged(Object sender, PropertyChangedEventArgs args)
        {
            if (sender is ExplorerElementViewModel)
            {
                switch (args.PropertyName)
                {
                    case "IsFavorite":
                        if (!m_IsUpdatingSuspended)
                        {
                            m_ExplorerElements.Refresh();
                            UpdateToggleFavoriteText();
                        }
                        break;
                    case "IsSelected":
                        if (!m_IsUpdatingSuspended)
                        {
                            UpdateSelectionTypeCurrent();
                            UpdateToggleFavoriteText();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Any new sorting rule refreshes all three sorting-related properties and re-sorts the
        /// list with Compare.
        /// </summary>
        private void AppSettings_PropertyChanged(Object sender, PropertyChangedEventArgs args)
        {
            if (sender is AppSettings && args.PropertyName == "ExplorerElementSortingRuleCurrent")
            {
                RaisePropertyChangedEvent("ExplorerElementSortingTypeCurrent");
                RaisePropertyChangedEvent("ExplorerElementSortingDirectionTypeCurrent");
                RaisePropertyChangedEvent("ExplorerElementSortingValueCurrent");
                m_ExplorerElements.Refresh();
            }
        }

        /// <summary>
        /// The storage is saved only on an exit with code 0.
        /// </summary>
        private void Application_Exit(Object sender, ExitEventArgs args)
        {
            if (args.ApplicationExitCode == 0)
            {
                SaveStorage();
            }
        }
    }
}
