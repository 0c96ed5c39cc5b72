/*
 * Shows built-in and project antennas as one filtered, grouped and sorted list for picking a
 * router antenna. The constructor tags provider antennas Default and project antennas Project, and
 * puts them in one plain list. It wraps that list in a CollectionViewSource grouped by GroupName,
 * attaches the text filter, picks the first item and applies the saved sort. It then subscribes to
 * the project's antenna collection, which is the only route by which later project additions and
 * removals reach the list. SearchType, SortType and IsRecents re-filter or re-sort the view, and
 * the sort choice is saved as a code from 1 to 4. Dispose unsubscribes and disposes every item
 * view model, after which GetAntennaModelViewModel throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using BaseFramework.Controls;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Models;
using Strings = LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Planning
{
    public class PredictiveRouterAntennaListViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Set only by Dispose; it guards the import command and GetAntennaModelViewModel.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// The project whose antennas are shown, imported into and watched for changes.
        /// </summary>
        private readonly Project m_Prototype;

        private string m_SearchType;

        /// <summary>
        /// Current selection; the setter keeps the view's current item in step with it.
        /// </summary>
        private PredictiveRouterAntennaModelViewModel m_AntennaCurrent;
        private readonly PredictiveRouterManagementViewModel m_Parent;
        private SortingDirectionType m_SortType;

        /// <summary>
        /// Backing store for the view, holding provider antennas first and project antennas after
        /// them. It is a plain List that raises no change notifications, so the view must be
        /// refreshed after it is edited.
        /// </summary>
        private readonly List<PredictiveRouterAntennaModelViewModel> m_CombinedList;
        private readonly CollectionViewSource m_CollectionViewSource;
        private readonly ICollectionView m_GroupedAntennaView;
        /// <summary>
        /// When true, RecentNumber sorts ahead of FullName within each group.
        /// </summary>
        private bool m_IsRecents;

        /// <summary>
        /// Distinct non-empty vendor names of project antennas, in first-seen order. Entries are
        /// only ever added.
        /// </summary>
        private readonly List<string> m_AntennaVendorNames;

        public PredictiveRouterManagementViewModel Parent
        {
            get
            {
                return m_Parent;
            }
        }

        public Project Prototype
        {
            get
            {
                return m_Prototype;
            }
        }

        public ICollectionView GroupedAntennaView
        {
            get
            {
                return m_GroupedAntennaView;
            }
        }

        public string SearchType
        {
            get
            {
                return m_SearchType;
            }
            set
            {
                if (m_SearchType != value)
                {
                    m_SearchType = value;
                    RaisePropertyChangedEvent("SearchType");

                    // Refresh re-runs Filter on every item, and the empty-state properties are
                    // raised after it so bindings read the updated view.
                    m_GroupedAntennaView?.Refresh();

                    RaisePropertyChangedEvent("IsEmptyFilteredList");
                    RaisePropertyChangedEvent("NoResultsFoundText");

                    // When the refreshed view has no current item, moving to the first visible one
                    // and copying it back keeps AntennaCurrent on a shown item. It becomes null
                    // when nothing matches.
                    if (m_GroupedAntennaView?.CurrentItem == null)
                    {
                        m_GroupedAntennaView.MoveCurrentToFirst();
                        AntennaCurrent = m_GroupedAntennaView.CurrentItem as PredictiveRouterAntennaModelViewModel;
                    }
                }
            }
        }

        public PredictiveRouterAntennaModelViewModel AntennaCurrent
        {
            get
            {
                return m_AntennaCurrent;
            }
            set
            {
                if (m_AntennaCurrent != value)
                {
                    m_AntennaCurrent = value;
                    RaisePropertyChangedEvent("AntennaCurrent");

                    // Keeps the view's current position matching the property, so bound selectors
                    // follow changes made in code.
                    m_GroupedAntennaView.MoveCurrentTo(value);
                }
            }
        }

        public SortingDirectionType SortType
        {
            get
            {
                return m_SortType;
            }
            set
            {
                if (m_SortType != value)
                {
                    m_SortType = value;
                    // The new choice is saved before notifying and before the sort descriptions
                    // are rebuilt.
                    SavedSortType();
                    RaisePropertyChangedEvent("SortType");
                    UpdatedSortDescription();
                }
            }
        }

        public bool IsRecents
        {
            get
            {
                return m_IsRecents;
            }
            set
            {
                if (m_IsRecents != value)
                {
                    m_IsRecents = value;
                    // Saves the sort code, which encodes both this flag and the direction.
                    SavedSortType();
                    UpdatedSortDescription();
                    RaisePropertyChangedEvent("IsRecents");
                    m_GroupedAntennaView.Refresh();
                }
            }
        }

        public ICommand ImportAntennaCommand
        {
            get
            {
                // A new command is built on every read of the property, and its condition ties it
                // to m_IsDisposed.
                return Cmd.Create(() =>
                {
                    if (!m_IsDisposed)
                    {
                        string fileName;
                        var fileDialogResult = App.Navigator.OpeningFileDialog(new DgFilter(Strings.Doc.FileFilter_RouterAntennas,
                            "*.prn;*.msi;*.adf;*.json;*.ana;*.ant"), out fileName);

                        if (fileDialogResult)
                        {
                            var isAnyAdded = false;
                            Antenna recentAntenna = null;

                            try
                            {
                                var extension = Path.GetExtension(fileName);
                                var name = Path.GetFileNameWithoutExtension(fileName);

                                // The file text is parsed according to its extension, then decoded
                                // into zero or more antenna models.
                                var content = App.AntennaParser.Parse(File.ReadAllText(fileName), extension);

                                foreach (var model in App.AntennaFormatter.DecodeMany(content))
                                {
                                    // Unnamed models take the file name without its extension; for
                                    // example, "C:\data\dipole.ant" gives "dipole".
                                    if (string.IsNullOrEmpty(model.Name))
                                        model.Name = name;
                                    // After the loop, recentAntenna holds the last model added,
                                    // and it becomes the selection.
                                    recentAntenna = m_Prototype.TryAddRevised(model);
                                    isAnyAdded = true;
                                }
                            }
                            catch (Exception exception)
                            {
                                // Any failure while reading, parsing, decoding or adding is only
                                // logged. Models added before the failure stay, and isAnyAdded
                                // decides the outcome.
                                App.Debug.Log(ImportanceType.Warning, exception);
                            }

                            // GetAntennaModelViewModel falls back to the first list item when the
                            // added antenna has no view model. The alert appears only when nothing
                            // was added.
                            if (isAnyAdded)
                                AntennaCurrent = GetAntennaModelViewModel(recentAntenna);
                            else
                                App.Navigator.Alert(DgBox.GetImportAntennaModelsErrorViewModel());
                        }
                    }
                }, new Cmd.Condition(() => !m_IsDisposed));
            }
        }

        public bool IsEmptyFilteredList
        {
            get
            {
                // True when the filtered view yields nothing.
                return !m_GroupedAntennaView.Cast<object>().Any();
            }
        }

        public string NoResultsFoundText
        {
            get
            {
                // Places the current search text into the localized format string.
                return string.Format(Strings.Doc.Text_NoResultsFoundFor, SearchType);
            }
        }

        public List<string> AntennaVendorNames
        {
            get
            {
                return m_AntennaVendorNames;
            }
        }

        public PredictiveRouterAntennaListViewModel(PredictiveRouterManagementViewModel parent, Project prototype)
        {
            if (null == parent)
                throw new ParameterException("parent", parent);
            if (null == prototype)
                throw new ParameterException("prototype", prototype);

            m_IsDisposed = false;

            m_Parent = parent;

            m_Prototype = prototype;

            m_AntennaVendorNames = new List<string>();

            // Reads the saved sort code before the view exists. It writes the fields directly, so
            // nothing is saved or notified.
            UpdatedSortType();
        
            // Creating the collection here lets UpdatedRecentRouterAntennas call Contains and Add
            // without a null check.
            if (AppSettings.Default.RecentRouterAntennas == null)
            {
                AppSettings.Default.RecentRouterAntennas = new System.Collections.Specialized.StringCollection();
            }

            m_CombinedList = new List<PredictiveRouterAntennaModelViewModel>();
            // Provider antennas are tagged Default and project antennas Project. GroupType is the
            // first sort key, so each kind stays together.
            foreach (var antenna in App.AntennaProvider.GetAntennas())
            {
                var item = new PredictiveRouterAntennaModelViewModel(this, antenna);
                item.GroupType = GroupAntennasType.Default;
                m_CombinedList.Add(item);
            }

            foreach (var antenna in m_Prototype.Antennas)
            {
                var item = new PredictiveRouterAntennaModelViewModel(this, antenna);
                item.GroupType = GroupAntennasType.Project;
                m_CombinedList.Add(item);

                // Vendor names are collected only from project antennas.
                if (!string.IsNullOrEmpty(antenna.VendorName) && !m_AntennaVendorNames.Contains(antenna.VendorName))
                {
                    m_AntennaVendorNames.Add(antenna.VendorName);
                }
            }

            m_CollectionViewSource = new CollectionViewSource();
            m_CollectionViewSource.Source = m_CombinedList;
            m_CollectionViewSource.GroupDescriptions.Add(new PropertyGroupDescription("GroupName"));
            m_GroupedAntennaView = m_CollectionViewSource.View;
            m_GroupedAntennaView.Filter = new Predicate<object>(Filter);
            
            // The field is set directly to the first list element, so the view's current position
            // is not moved here.
            m_AntennaCurrent = GetDefaultAntenna();

            UpdatedSortDescription();

            // Subscribed last, once the list and view are ready; Dispose removes the handler.
            m_Prototype.Antennas.Changed += Antennas_Changed;

        }

        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_Prototype.Antennas.Changed -= Antennas_Changed;

                // Walks backwards so RemoveAt does not shift items not yet visited. Each item is
                // disposed before it is removed.
                for (int i = m_CombinedList.Count - 1; 0 <= i; i--)
                {
                    m_CombinedList[i].Dispose();
                    m_CombinedList.RemoveAt(i);
                }

                m_AntennaCurrent = null;

                m_IsDisposed = true;
            }
        }

        private void UpdatedSortType()
        {
            // Codes: 1 is ascending with recents, 2 descending with recents, 3 ascending without,
            // 4 descending without. Any other value, such as 0, falls back to the settings of code
            // 1.
            switch (App.PlanningProjectManagement.RouterAntennaListSortType)
            {
                case 1:
                    m_SortType = SortingDirectionType.Ascending;
                    m_IsRecents = true;
                    break;

                case 2:
                    m_SortType = SortingDirectionType.Descending;
                    m_IsRecents = true;
                    break;

                case 3:
                    m_SortType = SortingDirectionType.Ascending;
                    m_IsRecents = false;
                    break;

                case 4:
                    m_SortType = SortingDirectionType.Descending;
                    m_IsRecents = false;
                    break;

                default:
                    m_SortType = SortingDirectionType.Ascending;
                    m_IsRecents = true;
                    break;
            }
        }

        private void SavedSortType()
        {
            // Inverse of UpdatedSortType; for example, Descending with IsRecents false stores 4.
            // Any other direction value stores nothing.
            switch (m_SortType)
            {
                case SortingDirectionType.Ascending:
                    App.PlanningProjectManagement.RouterAntennaListSortType = m_IsRecents ? 1 : 3;
                    break;

                case SortingDirectionType.Descending:
                    App.PlanningProjectManagement.RouterAntennaListSortType = m_IsRecents ? 2 : 4;
                    break;
            }
        }

        private bool Filter(object item)
        {
            var filter = item as PredictiveRouterAntennaModelViewModel;
            // Case-insensitive substring match on Name or VendorName, with a null vendor treated
            // as empty. A blank or whitespace search shows every view model, and objects of other
            // types are hidden. Searching "yag" matches a name such as "Yagi 12".
            return null != filter && (String.IsNullOrWhiteSpace(SearchType) 
                ||  filter.Data.Name.ToUpper().Contains(SearchType.ToUpper())       
                ||  (filter.Data.VendorName ?? string.Empty).ToUpper().Contains(SearchType.ToUpper()));
        }

        private void UpdatedSortDescription()
        {
            if (null != m_GroupedAntennaView)
            {
                // Sort keys in order are GroupType, DirectionType, then RecentNumber (highest
                // first) only when IsRecents is set, and finally FullName in the chosen direction.
                m_GroupedAntennaView.SortDescriptions.Clear();
                m_GroupedAntennaView.SortDescriptions.Add(new SortDescription("GroupType", ListSortDirection.Ascending));
                m_GroupedAntennaView.SortDescriptions.Add(new SortDescription("DirectionType", ListSortDirection.Ascending));

                if (m_IsRecents == true)
                    m_GroupedAntennaView.SortDescriptions.Add(new SortDescription("RecentNumber", ListSortDirection.Descending));
                
                m_GroupedAntennaView.SortDescriptions.Add(new SortDescription("FullName", m_SortType == SortingDirectionType.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending));
            }
        }

        private PredictiveRouterAntennaModelViewModel GetDefaultAntenna()
        {
            // Returns the first element of the backing list, whatever the filter or sort, or null
            // when the list is empty.
            return m_CombinedList.Count == 0 ? null : m_CombinedList[0];
        }

        public PredictiveRouterAntennaModelViewModel GetAntennaModelViewModel(Antenna data)
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException("Object was disposed.");

            PredictiveRouterAntennaModelViewModel result = null;

            // Looks up the view model by reference equality on Data. Null input or no match
            // returns the default item, so the result is null only when the list is empty.
            if (null != data)
                foreach (var model in m_CombinedList)
                {
                    if (data == model.Data)
                    {
                        result = model;
                        break;
                    }
                }

            if (result == null)
                result = GetDefaultAntenna();

            return result;
        }

        public void UpdatedRecentRouterAntennas(string name)
        {
            // The edits run inside a settings transaction and are committed together.
            AppSettings.Default.BeginTransaction();

            // Removing an existing name first keeps each name once and moves it to the newest end.
            if (AppSettings.Default.RecentRouterAntennas.Contains(name))
            {
                AppSettings.Default.RecentRouterAntennas.Remove(name);
            }

            // Caps the list at 10 by dropping index 0, the oldest. With 10 names and a new one,
            // the first is dropped, leaving 10; re-adding a name already present leaves 9 before
            // the add, so nothing is dropped.
            if (AppSettings.Default.RecentRouterAntennas.Count >= 10)
            {
                AppSettings.Default.RecentRouterAntennas.RemoveAt(0);
            }

            AppSettings.Default.RecentRouterAntennas.Add(name);

            AppSettings.Default.Commit();
        }

        private void Antennas_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Antenna> args)
        {
            // Reset events and senders of other types are ignored.
            if (sender is NotifyingList<Antenna> && args.Type != NotifyingCollectionChangeType.Reset)
            {
                foreach (var oldElement in args.OldElements)
                {
                    // Each removed antenna's view model leaves the backing list, and the selection
                    // falls back to the default item if it was current.
                    var antenna = (Antenna)oldElement;
                    var model = m_CombinedList.FirstOrDefault(o => o.Data == antenna);
                    if (model != null)
                    {
                        m_CombinedList.Remove(model);
                        if (AntennaCurrent == model)
                        {
                            AntennaCurrent = GetDefaultAntenna();
                        }
                    }
                }

                // Added antennas are tagged Project, and their vendor names are collected as in
                // the constructor.
                foreach (Antenna antenna in args.NewElements)
                {
                    var item = new PredictiveRouterAntennaModelViewModel(this, antenna);                  
                    item.GroupType = GroupAntennasType.Project;
                    m_CombinedList.Add(item);

                    if (!string.IsNullOrEmpty(antenna.VendorName) && !m_AntennaVendorNames.Contains(antenna.VendorName))
                    {
                        m_AntennaVendorNames.Add(antenna.VendorName);
                    }
                }
                              
                // A single Refresh after all edits, because the backing list raises no
                // notifications of its own.
                m_GroupedAntennaView.Refresh();
            }
        }
    }
}
