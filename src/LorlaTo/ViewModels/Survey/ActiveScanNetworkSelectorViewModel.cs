using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BaseFramework.Diagnostics;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels.Survey
{
    /// <summary>
    /// Provides data for a list of Wi-Fi networks to manipulate in a <see cref="Views.Survey.ActiveScanNetworkSelectorWindow"/>.
    /// </summary>
    public class ActiveScanNetworkSelectorViewModel : ViewModel
    {
        #region PRIVATE FIELDS

        private readonly ObservableCollection<ActiveScanNetworkElementViewModel> m_Networks;
        private bool m_IsUpdateEnabled;
        private int m_CountSelected;
        private bool m_IsAnySelected, m_IsAllSelected;
        private string? m_CountSelectedInfo;

        #endregion

        /// <summary>
        /// Gets a read-only collection of networks represented with <see cref="ActiveScanNetworkElementViewModel"/>.
        /// </summary>
        public ReadOnlyObservableCollection<ActiveScanNetworkElementViewModel> Networks { get { return new ReadOnlyObservableCollection<ActiveScanNetworkElementViewModel>(m_Networks); } }

        /// <summary>
        /// Gets the number of networks selected in this <see cref="ActiveScanNetworkSelectorViewModel"/>.
        /// </summary>
        public int CountSelected
        {
            get { return m_CountSelected; }
            private set
            {
                if (m_CountSelected != value)
                {
                    m_CountSelected = value;
                    RaisePropertyChangedEvent(nameof(CountSelected));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether any element is currently being selected (its <see cref="ActiveScanNetworkElementViewModel.IsSelected"/> is true).
        /// </summary>
        public bool IsAnySelected
        {
            get { return m_IsAnySelected; }
            private set
            {
                if (m_IsAnySelected != value)
                {
                    m_IsAnySelected = value;
                    RaisePropertyChangedEvent(nameof(IsAnySelected));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether all items are currently being selected (<see cref="ActiveScanNetworkElementViewModel.IsSelected"/> is true for all of them).
        /// </summary>
        public bool IsAllSelected
        {
            get { return m_IsAllSelected; }
            private set
            {
                if (m_IsAllSelected != value)
                {
                    m_IsAllSelected = value;
                    RaisePropertyChangedEvent(nameof(IsAllSelected));
                }
            }
        }

        /// <summary>
        /// Gets a command that be called to select/unselect all elements this <see cref="ActiveScanNetworkSelectorViewModel"/> contains.
        /// </summary>
        public ICommand SelectAllCommand
        {
            get
            {
                void fillAction()
                {
                    // Suspending updates stops every element's PropertyChanged from recounting the
                    // whole list. A single recount runs at the end.
                    m_IsUpdateEnabled = false;
                    {
                        // Toggle rule: if all are selected, deselect all. Otherwise, select all,
                        // including the case where only some are selected.
                        bool value = !m_IsAllSelected;
                        foreach (ActiveScanNetworkElementViewModel element in m_Networks)
                            element.IsSelected = value;
                    }
                    m_IsUpdateEnabled = true;
                    UpdateProperties();
                }
                return Cmd.Create(new Cmd.Operation(fillAction));
            }
        }

        /// <summary>
        /// Gets a string representing a very information: count of networks selected.
        /// </summary>
        public string? CountSelectedInfo
        {
            get { return m_CountSelectedInfo; }
            private set
            {
                if (m_CountSelectedInfo != value)
                {
                    m_CountSelectedInfo = value;
                    RaisePropertyChangedEvent(nameof(CountSelectedInfo));
                }
            }
        }

        /// <summary>
        /// Instantiates a new <see cref="ActiveScanNetworkSelectorViewModel"/>
        /// </summary>
        /// <param name="elements">Collection of <see cref="ActiveScanNetworkElementViewModel"/> items to add to this <see cref="ActiveScanNetworkSelectorViewModel"/>.</param>
        public ActiveScanNetworkSelectorViewModel(IEnumerable<ActiveScanNetworkElementViewModel>? elements = null)
        {
            m_Networks = new ObservableCollection<ActiveScanNetworkElementViewModel>();
            m_IsUpdateEnabled = true;
            m_CountSelected = 0;
            m_IsAnySelected = false;
            m_IsAllSelected = false;
            m_CountSelectedInfo = null;

            Insert(elements);
            UpdateProperties();
        }

        /// <summary>
        /// Updates properties that represent all Wi-Fi networks nearby.
        /// </summary>
        public async Task UpdateNetworks()
        {
            IEnumerable<ActiveScanNetworkElementViewModel>? networksLoaded = null;

            // retrieving profiles
            Func<IEnumerable<ActiveScanNetworkElementViewModel>?> loadNetworks = () =>
            {
                try
                {
                    // With no current adapter, the list is empty. On an exception, networksLoaded
                    // stays null, and Insert treats null as nothing to add.
                    networksLoaded = (App.WlanServiceManagement.AdapterServiceManagementCurrent?.GetProfiles() ?? new List<string>())
                                     .Select(o => new ActiveScanNetworkElementViewModel(o, false));
                }
                catch (Exception exception)
                {
                    App.Debug.Log(ImportanceType.Error, exception, "An error occurred while retrieving profiles.");
                }
                return networksLoaded;
            };
            // The profiles are read off the UI thread. The await resumes on the caller's context,
            // so the ObservableCollection is changed on the thread it belongs to.
            Insert(await Task.Factory.StartNew(loadNetworks));
            UpdateProperties();
        }

        private void Insert(IEnumerable<ActiveScanNetworkElementViewModel>? elements)
        {
            if (elements != null)
                foreach (var element in elements)
                {
                    if ((Object?)element == null)
                        continue;

                    // insert each profile in alphabetical order without duplicates
                    bool inserted = false;
                    for(int i = 0; i < m_Networks.Count; i++)
                    {
                        var compareResult = string.Compare(element.Header, m_Networks[i].Header);
                        if (compareResult < 0)
                        {
                            m_Networks.Insert(i, element);
                            element.PropertyChanged += Element_PropertyChanged;
                            inserted = true;
                            break;
                        }

                        if (compareResult == 0)
                        {
                            inserted = true;
                            break;
                        }
                    }

                    // A header sorting after every existing one, or any header in an empty list,
                    // is appended.
                    if(!inserted)
                    {
                        m_Networks.Add(element);
                        element.PropertyChanged += Element_PropertyChanged;
                    }
                }
        }

        private void UpdateProperties()
        {
            if (m_IsUpdateEnabled)
            {
                CountSelected = m_Networks.Count(o => o.IsSelected);
                IsAnySelected = m_CountSelected != 0;
                // An empty list counts as not all selected, so Select All on an empty list sets
                // nothing and stays "not all".
                IsAllSelected = m_CountSelected != 0 && m_CountSelected == m_Networks.Count;
                CountSelectedInfo = string.Format(Resources.Strings.Doc.Text_CountSelectedInfo, m_CountSelected);
            }
        }

        private void Element_PropertyChanged(object? sender, PropertyChangedEventArgs args)
        {
            if(sender is ActiveScanNetworkElementViewModel && args.PropertyName == nameof(ActiveScanNetworkElementViewModel.IsSelected))
                UpdateProperties();
        }
    }
}
