/*
 * Presents one group of access points in a survey tree: it holds the leaf view models, a sorted
 * view over them, a tri-state check box, a renamable name and the unit label for the current
 * visualization. A group is built either from a plain name or from an AccessPointGroup prototype;
 * only the prototype form can be renamed or removed, and it keeps its name synchronized with the
 * model in both directions. Checking or unchecking the group edits the project's CheckedBssids
 * list rather than the leaves directly, and UpdateIsChecked recomputes the group's state from its
 * leaves. The class is its own IComparer for the view, so changing SortingRule re-sorts the items,
 * and Dispose detaches the event handlers and disposes the leaves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using BaseFramework.Controls;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Configuration;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Survey
{
    /// <summary>
    /// Serves both as the tree node view model and as the CustomSort comparer for its own Items
    /// view.
    /// </summary>
    public class TreeGroupViewModel : ViewModel, IComparer, IDisposable
    {
        /// <summary>
        /// Set once by Dispose; each command checks it in both its execute and can-execute
        /// delegates.
        /// </summary>
        private bool m_IsDisposed;

        private readonly TreeViewModel m_Parent;
        private readonly ISurveyDisplaySettings m_DisplaySettings;
        /// <summary>
        /// Null when the group was built from a name, which disables renaming, RemoveCommand and
        /// the prototype event handlers.
        /// </summary>
        private readonly AccessPointGroup m_Prototype;

        private readonly RenamableViewModel m_NameViewModel;
        private bool? m_IsChecked;
        private bool m_IsExpanded;
        private bool m_IsEnabled;
        private bool m_IsCurrent;

        /// <summary>
        /// Private copy of the leaves passed to the constructor; Items is a view over this list,
        /// and Dispose disposes every entry.
        /// </summary>
        private readonly List<TreeLeafViewModel> m_Leafs;
        private readonly ListCollectionView m_Items;

        private SortingRule<AccessPointSortingType> m_SortingRule;

        /// <summary>
        /// Number of checked leaves found by the last UpdateIsChecked call.
        /// </summary>
        private int m_CheckedItemsCount;

        /// <summary>
        /// Unit label for the parameter shown by the current survey visualization; refreshed when
        /// that setting changes.
        /// </summary>
        private string m_UnitName;

        public TreeViewModel Parent
        {
            get { return m_Parent; }
        }

        public RenamableViewModel NameViewModel
        {
            get { return m_NameViewModel; }
        }

        public bool? IsChecked
        {
            get { return m_IsChecked; }
            // Private because the value is derived from the leaves in UpdateIsChecked; user
            // toggles go through ToggleCommand.
            private set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        public bool IsExpanded
        {
            get { return m_IsExpanded; }
            set
            {
                if (m_IsExpanded != value)
                {
                    m_IsExpanded = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            private set
            {
                if (m_IsEnabled != value)
                {
                    m_IsEnabled = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        public bool IsCurrent
        {
            get { return m_IsCurrent; }
            set
            {
                if (m_IsCurrent != value)
                {
                    m_IsCurrent = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        /// <summary>
        /// A new command object is built on every get.
        /// </summary>
        public ICommand ToggleCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            // A null (mixed) state negates to null and falls back to true, so
                            // mixed and unchecked groups become checked and a fully checked group
                            // becomes unchecked.
                            SetIsChecked(!m_IsChecked ?? true);
                            // Also makes this group the parent tree's current node.
                            m_Parent.Current = this;
                        }
                    },
                    () =>
                        (!m_IsDisposed));
            }
        }

        public ICommand CopyGroupNameCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            try
                            {
                                Clipboard.SetDataObject(m_NameViewModel.Name);
                            }
                            catch (Exception e)
                            {
                                // Clipboard failures are logged as a warning and not rethrown, so
                                // the command never fails on them.
                                App.Debug.Log(ImportanceType.Warning, e, "Clipboard error.");
                            }
                        }
                    },
                    () =>
                        (!m_IsDisposed));
            }
        }

        public ICommand RemoveCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            if (m_Prototype != null)
                            {
                                // ToList hands MoveToGroup a separate list of the BSSIDs, taken
                                // while the group is still in the project's group collection.
                                m_Parent.MoveToGroup(m_Prototype.Bssids.ToList());
                                m_Parent.Parent.Prototype.AccessPointGroups.Remove(m_Prototype);
                                // Called after the model change so the tree is rebuilt without the
                                // removed group.
                                m_Parent.UpdateRootElement();
                            }
                        }
                    },
                    () =>
                        (!m_IsDisposed && (m_Prototype != null)));
            }
        }

        public IEnumerable<TreeLeafViewModel> Leafs
        {
            get { return m_Leafs; }
        }

        public ListCollectionView Items
        {
            get { return m_Items; }
        }

        public SortingRule<AccessPointSortingType> SortingRule
        {
            get { return m_SortingRule; }
            set
            {
                if (m_SortingRule != value)
                {
                    m_SortingRule = value;
                    RaisePropertyChangedEvent();

                    // Assigning CustomSort makes the ListCollectionView re-sort using Compare,
                    // which reads the new rule.
                    m_Items.CustomSort = this;
                }
            }
        }

        public int CheckedItemsCount
        {
            get { return m_CheckedItemsCount; }
            private set
            {
                if (m_CheckedItemsCount != value)
                {
                    m_CheckedItemsCount = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        public string UnitName
        {
            get { return m_UnitName; }
            private set
            {
                if (m_UnitName != value)
                {
                    m_UnitName = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        public TreeGroupViewModel(
            TreeViewModel parent,
            ISurveyDisplaySettings displaySettings,
            string name,
            IEnumerable<TreeLeafViewModel> items,
            SortingRule<AccessPointSortingType> rule)
        {
            if (parent == null)
                throw new ParameterException("parent", parent);
            if (displaySettings == null)
                throw new ParameterException("displaySettings", displaySettings);
            if (name == null)
                throw new ParameterException("name", name);
            // A null entry anywhere in items is rejected up front, so Compare and the other loops
            // never meet a null leaf.
            if (items == null || items.Any(o => o == null))
                throw new ParameterException("items", items);

            m_IsDisposed = false;

            m_Parent = parent;
            m_DisplaySettings = displaySettings;
            m_Prototype = null;

            // No CanRename and no Renamed subscription here: a group without a prototype has no
            // model to write a new name to.
            m_NameViewModel = new RenamableViewModel(name)
                {
                    HasToolTip = false
                };
            m_IsChecked = false;
            m_IsExpanded = true;
            m_IsEnabled = true;
            m_IsCurrent = false;

            m_Leafs = new List<TreeLeafViewModel>(items);
            // The default view for a List is a ListCollectionView, which the cast relies on; it is
            // the view the UI binds to and sorts.
            m_Items = (ListCollectionView)CollectionViewSource.GetDefaultView(m_Leafs);
            m_SortingRule = rule;

            m_CheckedItemsCount = 0;

            m_UnitName = String.Empty;

            // Register property change events
            m_DisplaySettings.PropertyChanged += SurveyDisplaySettings_PropertyChanged;

            // Load data
            m_Items.CustomSort = this;
            // Run after the view is set up because UpdateIsChecked reads the leaves through
            // m_Items.
            UpdateIsChecked();
            UpdateUnitName();
        }

        public TreeGroupViewModel(
            TreeViewModel parent,
            ISurveyDisplaySettings displaySettings,
            AccessPointGroup group,
            IEnumerable<TreeLeafViewModel> items,
            SortingRule<AccessPointSortingType> rule)
        {
            if (parent == null)
                throw new ParameterException("parent", parent);
            if (displaySettings == null)
                throw new ParameterException("displaySettings", displaySettings);
            if (group == null)
                throw new ParameterException("group", group);
            if (items == null || items.Any(o => o == null))
                throw new ParameterException("items", items);

            m_IsDisposed = false;

            m_Parent = parent;
            m_DisplaySettings = displaySettings;
            m_Prototype = group;

            m_NameViewModel = new RenamableViewModel(group.Name)
                {
                    CanRename = true,
                    HasToolTip = false
                };
            m_IsChecked = false;
            m_IsExpanded = true;
            m_IsEnabled = true;
            m_IsCurrent = false;

            m_Leafs = new List<TreeLeafViewModel>(items);
            m_Items = (ListCollectionView)CollectionViewSource.GetDefaultView(m_Leafs);
            m_SortingRule = rule;

            m_CheckedItemsCount = 0;

            m_UnitName = String.Empty;

            // Register property change events
            m_Prototype.PropertyChanged += Prototype_PropertyChanged;
            m_NameViewModel.Renamed += NameViewModel_Renamed;
            m_DisplaySettings.PropertyChanged += SurveyDisplaySettings_PropertyChanged;

            // Load data
            m_Items.CustomSort = this;
            UpdateIsChecked();
            UpdateUnitName();
        }

        /// <summary>
        /// Repeat calls do nothing; the prototype handlers are only removed when they were added,
        /// matching the constructor that took a group.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_DisplaySettings.PropertyChanged -= SurveyDisplaySettings_PropertyChanged;

                if (m_Prototype != null)
                {
                    m_NameViewModel.Renamed -= NameViewModel_Renamed;
                    m_Prototype.PropertyChanged -= Prototype_PropertyChanged;
                }

                // The group disposes the leaf view models it was given.
                foreach (TreeLeafViewModel leaf in m_Leafs)
                    leaf.Dispose();

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Does not assign IsChecked; it only edits the project's CheckedBssids, and the group's
        /// state is re-derived when UpdateIsChecked runs.
        /// </summary>
        private void SetIsChecked(bool state)
        {
            if (m_IsChecked != state)
            {
                if (state)
                {
                    // Only leaves not yet checked are collected, so BSSIDs that are already in the
                    // list are not added again.
                    List<Base.Entities.Mac> bssids =
                        m_Leafs.Where(o => !o.IsChecked).Select(o => o.Prototype.Bssid).ToList();

                    // The feature check receives the total that would result, for example 3 BSSIDs
                    // already checked plus 2 unchecked leaves gives 5.
                    if (App.Features.AccessPointView(
                        true,
                        m_Parent.Parent.Prototype.Parent.Parent.IsSample,
                        m_Parent.Parent.Prototype.CheckedBssids.Count + bssids.Count))
                    {
                        m_Parent.Parent.Prototype.CheckedBssids.AddRange(bssids);
                    }
                    else
                    {
                        // Revert deferred IsChecked (checkbox shows correct value while disabled)
                        RaisePropertyChangedEvent(nameof(IsChecked));
                    }
                }
                else
                {
                    // Only the currently checked leaves are removed from the project's list.
                    List<Base.Entities.Mac> bssids =
                        m_Leafs.Where(o => o.IsChecked).Select(o => o.Prototype.Bssid).ToList();
                    m_Parent.Parent.Prototype.CheckedBssids.RemoveRange(bssids);
                }
            }
        }

        /// <summary>
        /// Counts through the Items view, which is built over the same list as Leafs.
        /// </summary>
        public void UpdateIsChecked()
        {
            // Starts true, so a group with no leaves reports IsChecked true and a count of 0.
            bool allChecked = true;
            bool atLeastOneChecked = false;
            int checkedCount = 0;

            foreach (TreeLeafViewModel item in m_Items)
            {
                allChecked &= item.IsChecked;
                atLeastOneChecked |= item.IsChecked;

                if (item.IsChecked)
                    checkedCount++;
            }

            // All checked gives true, some checked gives null (indeterminate), none gives false;
            // with 2 of 5 checked the result is null and the count is 2.
            IsChecked = allChecked ? true : (atLeastOneChecked ? (bool?)null : false);

            // Calculate CheckedItemsCount
            CheckedItemsCount = checkedCount;
        }

        /// <summary>
        /// Orders leaves by the primary key chosen in SortingRule, then by SSID, then by BSSID
        /// text.
        /// </summary>
        public int Compare(object origin, object target)
        {
            if (origin is TreeLeafViewModel && target is TreeLeafViewModel)
            {
                TreeLeafViewModel o = (TreeLeafViewModel)origin;
                TreeLeafViewModel t = (TreeLeafViewModel)target;
                int result;

                // Every branch yields a sign; an unlisted sort type gives 0 and leaves the order
                // to the tie-breakers.
                switch (m_SortingRule.Sort)
                {
                    case AccessPointSortingType.ByBssid:
                        // The BSSID is compared by its string conversion, so ordering is textual
                        // in the current culture.
                        result = StringComparer.CurrentCulture.Compare((string)o.Prototype.Bssid, (string)t.Prototype.Bssid);
                        break;

                    case AccessPointSortingType.ByVendor:
                        result = StringComparer.CurrentCulture.Compare(o.Prototype.Bssid.VendorName, t.Prototype.Bssid.VendorName);
                        break;

                    case AccessPointSortingType.ByChannel:
                        result = o.Prototype.Channel.CompareTo(t.Prototype.Channel);
                        break;

                    case AccessPointSortingType.ByChannelWidth:
                        result = o.Prototype.Channel.Width.CompareTo(t.Prototype.Channel.Width);
                        break;

                    case AccessPointSortingType.ByBand:
                        result = o.Prototype.Channel.Band.CompareTo(t.Prototype.Channel.Band);
                        break;

                    case AccessPointSortingType.ByPhyTypes:
                        result = o.Prototype.PhyTypes.CompareTo(t.Prototype.PhyTypes);
                        break;

                    case AccessPointSortingType.BySecurityTypes:
                        result = o.Prototype.SecurityTypes.CompareTo(t.Prototype.SecurityTypes);
                        break;

                    case AccessPointSortingType.ByRssi:
                        // Compares the maximum recorded value of the parameter, read from each
                        // prototype's MaxValues by parameter type.
                        result = o.Prototype.MaxValues[AccessPointParameterType.Rssi].CompareTo(t.Prototype.MaxValues[AccessPointParameterType.Rssi]);
                        break;

                    case AccessPointSortingType.BySnr:
                        result = o.Prototype.MaxValues[AccessPointParameterType.Snr].CompareTo(t.Prototype.MaxValues[AccessPointParameterType.Snr]);
                        break;

                    case AccessPointSortingType.ByNoise:
                        result = o.Prototype.MaxValues[AccessPointParameterType.Noise].CompareTo(t.Prototype.MaxValues[AccessPointParameterType.Noise]);
                        break;

                    case AccessPointSortingType.ByTime:
                        result = o.Prototype.Time.CompareTo(t.Prototype.Time);
                        break;

                    default:
                        result = 0;
                        break;
                }

                // Sort by name secondary
                if (result == 0)
                {
                    result = StringComparer.CurrentCulture.Compare(o.Prototype.Ssid, t.Prototype.Ssid);

                    // Sort by mac address tertiary if needed
                    if (result == 0)
                        result = StringComparer.CurrentCulture.Compare((string)o.Prototype.Bssid, (string)t.Prototype.Bssid);
                }

                // Descending negates the whole result, tie-breakers included, so the secondary
                // order is reversed as well.
                return (m_SortingRule.Direction == SortingDirectionType.Descending) ? (-result) : (result);
            }

            // For anything that is not a pair of leaves, non-null sorts after null: non-null
            // against null gives 1, null against non-null gives -1, and two nulls or two non-leaf
            // objects give 0.
            return Convert.ToInt32(origin != null) - Convert.ToInt32(target != null);
        }

        public void UpdateIsEnabled()
        {
            // The group is enabled while at least one leaf is enabled; an empty group becomes
            // disabled.
            IsEnabled = m_Leafs.Any(o => o.IsEnabled);
        }

        private void UpdateUnitName()
        {
            // Maps the current visualization type to a parameter type and looks up that
            // parameter's unit name.
            UnitName = AccessPointParameters.GetParameterTypeUnitName(m_DisplaySettings.SurveyVisualizationTypeCurrent.GetParameterType());
        }

        #region Event Handlers

        /// <summary>
        /// Only Name is handled; other property changes on the model are ignored.
        /// </summary>
        private void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            AccessPointGroup group = sender as AccessPointGroup;
            if (group != null)
            {
                switch (args.PropertyName)
                {
                    case nameof(AccessPointGroup.Name):
                        // Update on external change
                        m_NameViewModel.Name = group.Name;
                        break;
                }
            }
        }

        /// <summary>
        /// Runs a fixed sequence: strip illegal characters, reject an empty result, resolve
        /// duplicates, then write to the model. Each correcting step writes the corrected name back
        /// to the view model and returns without touching the model.
        /// </summary>
        private void NameViewModel_Renamed(object sender, EventArgs args)
        {
            RenamableViewModel renamable = sender as RenamableViewModel;
            if (renamable != null)
            {
                // Remove any illegal characters
                string normalized = Naming.GetLegalFrom(renamable.Name);
                // If cleaning changed the text, for example by removing an illegal character, the
                // cleaned text is written back and processing stops.
                if (!Naming.IsEquals(renamable.Name, normalized))
                {
                    // Revert ViewModel changes
                    renamable.Name = normalized;
                    return;
                }

                // If there is nothing left of the name
                if (String.IsNullOrWhiteSpace(renamable.Name))
                {
                    // Revert ViewModel changes
                    renamable.Name = m_Prototype.Name;
                    return;
                }

                // Check for duplicate name
                normalized = Naming.Revise(renamable.Name,
                    m_Prototype.Parent.AccessPointGroups.Select(o => (o != m_Prototype) ? o.Name : null).Append(Doc.Ungrouped));
                if (!Naming.IsEquals(renamable.Name, normalized))
                {
                    // On OK the revised name suggested by Naming.Revise is used; otherwise the
                    // name reverts to the model's name.
                    if (App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(normalized)) == DgBoxButtonResult.OK)
                        renamable.Name = normalized;
                    else
                        renamable.Name = m_Prototype.Name;
                    return;
                }

                // Rename group
                if (!Naming.IsEquals(m_Prototype.Name, normalized))
                {
                    m_Prototype.Name = renamable.Name;
                    // The change is stamped with the current UTC time.
                    m_Prototype.MarkAsChanged(DateTime.UtcNow);
                }
            }
        }

        /// <summary>
        /// Only SurveyVisualizationTypeCurrent affects this view model, through the unit label.
        /// </summary>
        private void SurveyDisplaySettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case nameof(ISurveyDisplaySettings.SurveyVisualizationTypeCurrent):
                    UpdateUnitName();
                    break;
            }
        }

        #endregion
    }
}
