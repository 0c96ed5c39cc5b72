/*
 * Builds the searchable, grouped and sorted antenna list for the router management view. It merges
 * antennas from AntennaProvider (default group) and from the project prototype (project group)
 * into one list, which a CollectionViewSource groups by GroupName. SearchType drives the Filter
 * predicate, while SortType and IsRecents rebuild the sort descriptions and are stored together as
 * one code in ProjectManagement.RouterAntennaListSortType. Importing parses a file and adds
 * antennas to the prototype, and changes to the prototype's antenna collection reach the list
 * through Antennas_Changed. After Dispose, the import command is disabled and
 * GetAntennaModelViewModel throws.
 */
using System.Collections.Generic;
using System;

namespace LorlaTo.ViewModels
{
    #region Using derictives

    using System.Windows.Input;
    using BaseFramework.Controls;
    using BaseFramework.Core.Diagnostics;
    using BaseFramework.Core.Exceptions;
    using BaseFramework.ViewModels;
    using System.IO;
    using System.Text;
    using LorlaTo.PredictiveConfiguration;
    using Resources.Strings;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;
    using LorlaTo.Core.Data.Predictive;
    using BaseFramework.Core.Modeling;
    using LorlaTo.Core;

    #endregion // Using derictives

    /// <summary>
    /// Router antenna list view model.
    /// </summary>
    public class PredictiveRouterAntennaListViewModel : ViewModel, IDisposable
    {
        #region Private members

        /// <summary>
        /// Marker, if the object was disposed
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Prototype
        /// </summary>
        private readonly Core.Data.Predictive.Project m_Prototype;

        /// <summary>
        /// Type of search
        /// </summary>
        private string m_SearchType;

        /// <summary>
        /// Antenna selected in the list
        /// </summary>
        private PredictiveRouterAntennaModelViewModel m_AntennaCurrent;

        /// <summary>
        /// Held by parent property
        /// </summary>
        private readonly PredictiveRouterManagementViewModel m_Parent;

        /// <summary>
        /// Direction for the final FullName sort key; stored together with m_IsRecents as one code
        /// by SavedSortType and read back by UpdatedSortType.
        /// </summary>
        private BaseFramework.Controls.SortingDirectionType m_SortType;

        /// <summary>
        /// Backing list for the view: provider antennas first, then project antennas, so index 0 is
        /// the fallback chosen by GetDefaultAntenna. It is a plain List, so every change must be
        /// followed by an explicit Refresh of the view.
        /// </summary>
        private readonly List<PredictiveRouterAntennaModelViewModel> m_CombinedList;

        /// <summary>
        /// Holds the combined list as its Source; its View is created once in the constructor and
        /// kept in m_GroupedAntennaView.
        /// </summary>
        private readonly CollectionViewSource m_CollectionViewSource;

        private readonly ICollectionView m_GroupedAntennaView;

        /// <summary>
        /// When true, RecentNumber (descending) is added as a sort key ahead of FullName.
        /// </summary>
        private bool m_IsRecents;


        #endregion // Private members

        #region Public properties

        /// <summary>
        /// Gets the parent view model.
        /// </summary>
        public PredictiveRouterManagementViewModel Parent
        {
            get { return this.m_Parent; }
        }

        /// <summary>
        /// Gets the prototype.
        /// </summary>
        public Core.Data.Predictive.Project Prototype
        {
            get { return this.m_Prototype; }
        }

        /// <summary>
        /// Gets the grouped antenna view.
        /// </summary>
        public ICollectionView GroupedAntennaView
        {
            get { return m_GroupedAntennaView; }
        }

        /// <summary>
        /// Gets or sets the type of search.
        /// </summary>
        /// <value>
        /// The type of search.
        /// </value>
        public string SearchType
        {
            get
            {
                return this.m_SearchType;
            }

            set
            {
                if (this.m_SearchType != value)
                {
                    this.m_SearchType = value;

                    this.RaisePropertyChangedEvent(nameof(this.SearchType));

                    // Refresh reapplies Filter with the new text, so the two notifications below
                    // must come after it to report the updated result.
                    m_GroupedAntennaView?.Refresh();

                    this.RaisePropertyChangedEvent(nameof(IsEmptyFilteredList));
                    this.RaisePropertyChangedEvent(nameof(NoResultsFoundText));


                    // A null CurrentItem means the selected antenna was filtered out. The first
                    // visible item is then selected and AntennaCurrent is synced; if nothing is
                    // visible, AntennaCurrent becomes null.
                    if(m_GroupedAntennaView?.CurrentItem == null)
                    {
                        m_GroupedAntennaView.MoveCurrentToFirst();
                        AntennaCurrent = m_GroupedAntennaView.CurrentItem as PredictiveRouterAntennaModelViewModel;
                    }
                }
            }
        }



        /// <summary>
        /// Gets the antenna current.
        /// </summary>
        public PredictiveRouterAntennaModelViewModel AntennaCurrent
        {
            get { return this.m_AntennaCurrent; }
            set
            {
                if (!ReferenceEquals(this.m_AntennaCurrent, value))
                {
                    this.m_AntennaCurrent = value;
                    this.RaisePropertyChangedEvent(nameof(this.AntennaCurrent));


                    // Keeps the view's current position in step with the selected antenna, so the
                    // list control shows the same selection.
                    this.m_GroupedAntennaView.MoveCurrentTo(value);
                    
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the sort.
        /// </summary>
        /// <value>
        /// The type of the sort.
        /// </value>
        public SortingDirectionType SortType
        {
            get
            {
                return this.m_SortType;
            }

            set
            {
                if (this.m_SortType != value)
                {
                    this.m_SortType = value;
                    // Stores the combined code before rebuilding the sort descriptions; replacing
                    // SortDescriptions makes the view re-sort.
                    this.SavedSortType();
                    this.RaisePropertyChangedEvent(nameof(this.SortType));
                    this.UpdatedSortDescription();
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
                    // Same order as SortType: store the code, then rebuild the keys so the
                    // RecentNumber key is added or removed.
                    this.SavedSortType();
                    this.UpdatedSortDescription();
                    this.RaisePropertyChangedEvent(nameof(IsRecents));
                    m_GroupedAntennaView.Refresh();
                }
            }
        }

        /// <summary>
        /// Gets the import antenna commmand.
        /// </summary>
        public ICommand ImportAntennaCommand
        {
            get
            {
                // The command's condition disables it once the view model is disposed; the action
                // checks the flag again as well.
                return Cmd.Create(
                    () =>
                    {
                        if (!this.m_IsDisposed)
                        {
                            string filePath;
                            if (Root.Default.Router.OpenFileOpeningBrowserDialog(
                                new DgFilter(Doc.FileFilter_RouterAntennas, "*.prn;*.msi;*.adf;*.json;*.ana;*.ant"),
                                out filePath))
                            {
                                var antennasAreSuccessfullyImported = false;
                                Antenna newAntenna = null;
                                try
                                {
                                    // The file is read as UTF-8 text and ParseAntenna takes the
                                    // extension into account, so one file can produce several
                                    // antennas through DecodeMany.
                                    var data = File.ReadAllBytes(filePath);
                                    var extension = Path.GetExtension(filePath);
                                    var name = Path.GetFileNameWithoutExtension(filePath);
                                    var contents = ProjectManagement.ParseAntenna(Encoding.UTF8.GetString(
                                        data), extension);
                                    foreach (var antenna in AntennaFormatter.DecodeMany(contents))
                                    {
                                        // An antenna without a name takes the file name without
                                        // its extension; for example, "panel.ant" gives "panel".
                                        if (string.IsNullOrEmpty(antenna.Name))
                                        {
                                            antenna.Name = name;
                                        }
                                        // Only the antenna returned by the last TryAddRevised call
                                        // is kept, and it becomes the selection after import.
                                        newAntenna = this.m_Prototype.TryAddRevised(antenna);
                                        // Set after the first antenna is added. If an exception
                                        // comes later, it is only logged, the antennas already
                                        // added stay, and the error box is not shown.
                                        antennasAreSuccessfullyImported = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Root.Default.Debug.Log(ImportanceType.Error, ex);
                                }

                                if (antennasAreSuccessfullyImported)
                                {
                                    // The view model is found by reference. If none matches,
                                    // including when newAntenna is null, the first list entry is
                                    // selected instead.
                                    AntennaCurrent = GetAntennaModelViewModel(newAntenna);
                                }
                                else
                                {
                                    Root.Default.Router.OpenDgBox(DgBox.GetImportAntennaModelsErrorViewModel());
                                }
                            }
                        }
                    },
                    new Cmd.Condition(
                        () =>
                        {
                            return !this.m_IsDisposed;
                        }));
            }
        }

        public bool IsEmptyFilteredList
        {
            get
            {
                // Enumerating the view yields only items that pass Filter, so this is true when
                // the search matches nothing.
                return !m_GroupedAntennaView.Cast<object>().Any();
            }
        }

        public string NoResultsFoundText
        {
            get
            {
                return string.Format(Doc.Predictive_AntennaList_NoResultsFoundFor, this.SearchType);
            }
        }

        #endregion // Public properties

        #region Construction/destruction
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveRouterAntennaListViewModel"/> class.
        /// </summary>
        /// <param name="parent">Parent view model</param>
        /// <param name="prototype">Prototype for new access points</param>
        /// <exception cref="ParameterException">parent</exception>
        /// <exception cref="ParameterException">prototype</exception>
        public PredictiveRouterAntennaListViewModel(PredictiveRouterManagementViewModel parent, Core.Data.Predictive.Project prototype)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            if (prototype == null)
            {
                throw new ParameterException(nameof(prototype), prototype);
            }

            this.m_IsDisposed = false;

            this.m_Parent = parent;
            this.m_Prototype = prototype;

            // Loads the stored sort state into the fields directly, before the view exists, so
            // nothing is saved back and no property change is raised.
            this.UpdatedSortType();

            // Ensures the recent-name collection exists, because UpdatedRecentRouterAntennas calls
            // Contains and Add on it without a null check.
            if(AppSettings.Default.RecentRouterAntennas == null)
            {
                AppSettings.Default.RecentRouterAntennas = new StringCollection();
            }

            this.m_CombinedList = new List<PredictiveRouterAntennaModelViewModel>();

            foreach (var antenna in AntennaProvider.GetAntennas())
            {
                var avm = new PredictiveRouterAntennaModelViewModel(this, antenna);
                avm.GroupType = GroupAntennasType.Default;
                this.m_CombinedList.Add(avm);
            }

            foreach (var antenna in this.m_Prototype.Antennas)
            {
                var avm = new PredictiveRouterAntennaModelViewModel(this, antenna);
                avm.GroupType = GroupAntennasType.Project;
                this.m_CombinedList.Add(avm);
            }

            this.m_CollectionViewSource = new CollectionViewSource();
            this.m_CollectionViewSource.Source = this.m_CombinedList;
            // Items are grouped by their GroupName property, which is expected to follow the
            // GroupType set above.
            this.m_CollectionViewSource.GroupDescriptions.Add(new PropertyGroupDescription("GroupName"));
            this.m_GroupedAntennaView = this.m_CollectionViewSource.View;
            this.m_GroupedAntennaView.Filter = this.Filter;

            // Sets the field rather than the property, so no change notification is raised and the
            // view's current item is not moved here.
            this.m_AntennaCurrent = this.GetDefaultAntenna();

            this.UpdatedSortDescription();

            // Subscribes last because the handler uses both the list and the view; Dispose removes
            // this subscription.
            this.m_Prototype.Antennas.Changed += this.Antennas_Changed;
        }
        #endregion // Construction/destruction

        #region IDisposable Support

        /// <summary>
        /// Закрытие модели представления
        /// </summary>
        public void Dispose()
        {
            if (!this.m_IsDisposed)
            {
                this.m_Prototype.Antennas.Changed -= this.Antennas_Changed;
                // Walks backwards so that RemoveAt never shifts an index still to be visited; each
                // item is disposed before it is removed.
                for (int i = m_CombinedList.Count - 1; i >= 0; --i)
                {
                    this.m_CombinedList[i].Dispose();
                    this.m_CombinedList.RemoveAt(i);
                }

                this.m_AntennaCurrent = null;
                this.m_IsDisposed = true;
            }
        }
        #endregion // IDisposable Support
        #region Private methods
        private void UpdatedSortType()
        {
            // Codes: 1 is ascending with recents, 2 is descending with recents, 3 is ascending, 4
            // is descending. Any other stored value, such as an unset 0, behaves like 1.
            switch (ProjectManagement.RouterAntennaListSortType)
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

        /// <summary>
        /// Saved sort type.
        /// </summary>
        private void SavedSortType()
        {
            // Inverse of UpdatedSortType. A direction other than Ascending or Descending leaves
            // the stored code unchanged.
            switch (m_SortType)
            {
                case SortingDirectionType.Ascending:
                    ProjectManagement.RouterAntennaListSortType = m_IsRecents ? 1 : 3;

                    break;
                case SortingDirectionType.Descending:
                    ProjectManagement.RouterAntennaListSortType = m_IsRecents ? 2 : 4;
                    break;

            }
        }


        /// <summary>
        /// Filters the specified item by SearchType.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        private bool Filter(object item)
        {
            // Items that are not antenna view models, such as foreign objects, are always hidden.
            var p = item as PredictiveRouterAntennaModelViewModel;

            if(p == null)
            {
                return false;
            }

            // filter function: what is up for consideration, returning true for items
            // that are to be displayed, false for others
            bool result = (String.IsNullOrWhiteSpace(this.SearchType) ||        // search for nothing (ie show all) 
             p.Data.Name.ToUpper().Contains(this.SearchType.ToUpper()) || // the name contains the search string
             p.Data.VendorName.ToUpper().Contains(this.SearchType.ToUpper())  // or the manufacturer contains the string 
             );


            // Matching is case-insensitive because both sides are upper-cased. For example, the
            // search "omni" matches a name "OMNI-8" or a vendor containing "Omni".
            return result;
        }

        /// <summary>
        /// Adds the SortDescriptions to the view m_GroupedAntennaView
        /// </summary>
        private void UpdatedSortDescription()
        {
            // Guards against calls before the view is created in the constructor.
            if (m_GroupedAntennaView != null)
            {
                // Key order: GroupType keeps each group together, DirectionType comes next,
                // RecentNumber (descending) puts recently used antennas first when enabled, and
                // FullName breaks ties in the chosen direction.
                m_GroupedAntennaView.SortDescriptions.Clear();

                m_GroupedAntennaView.SortDescriptions.Add(new SortDescription(nameof(PredictiveRouterAntennaModelViewModel.GroupType), ListSortDirection.Ascending));

                m_GroupedAntennaView.SortDescriptions.Add(new SortDescription(nameof(PredictiveRouterAntennaModelViewModel.DirectionType), ListSortDirection.Ascending));

                if (m_IsRecents)
                {
                    m_GroupedAntennaView.SortDescriptions.Add(new SortDescription(nameof(PredictiveRouterAntennaModelViewModel.RecentNumber), ListSortDirection.Descending));
                }

                m_GroupedAntennaView.SortDescriptions.Add(new SortDescription(nameof(PredictiveRouterAntennaModelViewModel.FullName), SortType == SortingDirectionType.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending));
            }
        }

        /// <summary>
        /// Gets the default antenna.
        /// </summary>
        /// <returns>Default antenna view model or null if no have antenna</returns>
        private PredictiveRouterAntennaModelViewModel GetDefaultAntenna()
        {
            // Returns the first entry in list order, not in view order: the first provider antenna
            // if there is one, otherwise the first project antenna.
            if (this.m_CombinedList.Count == 0)
            {
                return null;
            }

            return this.m_CombinedList[0];
        }
        #endregion // Private methods

        #region Public methods
        /// <summary>
        /// Gets the the antenna view model for antenna data.
        /// </summary>
        /// <param name="data">Antenna data</param>
        /// <returns>Antenna view model or null</returns>
        /// <exception cref="ObjectDisposedException">Object was disposed.</exception>
        public PredictiveRouterAntennaModelViewModel GetAntennaModelViewModel(Antenna data)
        {
            if (this.m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            PredictiveRouterAntennaModelViewModel result = null;
            if (data != null)
            {
                foreach (var model in this.m_CombinedList)
                {
                    // Matches by reference, so an equal but separate Antenna instance is not
                    // found.
                    if (ReferenceEquals(data, model.Data))
                    {
                        result = model;
                        break;
                    }
                }
            }

            // A null argument and a missing match both fall back to the default, so null is
            // returned only when the list is empty.
            if (result == null)
            {
                result = this.GetDefaultAntenna();
            }

            return result;
        }

        /// <summary>
        /// Updateds the recent router name.
        /// </summary>
        /// <param name="name">The name.</param>
        public void UpdatedRecentRouterAntennas(string name)
        {
            // All edits below are applied within one settings transaction that is committed at the
            // end.
            AppSettings.Default.BeginTransaction();

            // Removing an existing name and appending it again moves it to the end, which keeps
            // the newest name last.
            if (AppSettings.Default.RecentRouterAntennas.Contains(name))
            {
                AppSettings.Default.RecentRouterAntennas.Remove(name);
            }
            // Caps the list at 10 by dropping the oldest entry at index 0. For example, 10 names
            // plus a new one gives drop one and add one, so 10 remain; a re-used name was already
            // removed above, leaving 9, so nothing is dropped.
            if (10 <= AppSettings.Default.RecentRouterAntennas.Count)
            {
                AppSettings.Default.RecentRouterAntennas.RemoveAt(0);
            }

            AppSettings.Default.RecentRouterAntennas.Add(name);
            AppSettings.Default.Commit();
        }


        private void Antennas_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Antenna> args)
        {
            // Add, replace and remove changes are handled.
            if (sender is NotifyingList<Antenna>)
            {
                // Removed antennas are matched against existing view models and taken out of the
                // list.
                foreach (Antenna item in args.OldElements)
                {
                    var avm = this.m_CombinedList.FirstOrDefault(o => o.Data == item);

                    if (avm != null)
                    {
                        this.m_CombinedList.Remove(avm);

                        // If the removed antenna was selected, the selection moves to the list's
                        // first entry through the property, so listeners and the view update.
                        if (this.AntennaCurrent == avm)
                        {
                            this.AntennaCurrent = this.GetDefaultAntenna();
                        }
                    }
                }

                // New antennas always join the project group and are appended at the end; the
                // view's sort descriptions place them in order.
                foreach (Antenna item in args.NewElements)
                {
                    var antenna = item;
                    var avm = new PredictiveRouterAntennaModelViewModel(this, antenna);
                    avm.GroupType = GroupAntennasType.Project;
                    this.m_CombinedList.Add(avm);
                }

                // Needed because the backing List raises no change notifications of its own.
                this.m_GroupedAntennaView.Refresh();
            }
        }
        #endregion // Public methods
    }
}
