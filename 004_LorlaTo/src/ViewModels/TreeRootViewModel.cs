/*
 * Root node of the access-point tree: it holds the group view-models in a list and exposes them
 * through a ListCollectionView that uses this object as its IComparer. The tri-state checkbox is
 * derived from the groups in UpdateIsChecked, which is the only place IsChecked is written. The
 * select, deselect and select-available commands do not set the checkbox directly. Instead they
 * edit the CheckedBssids collection of the snapshot reached through m_Parent.Parent.Prototype,
 * after a feature check on the resulting count. Dispose disposes the groups once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using BaseFramework.Controls;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Survey;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Defines the root element of tree view.
    /// </summary>
    public class TreeRootViewModel : ViewModel, IComparer, IDisposable
    {
        /// <summary>
        /// Set in Dispose; the commands use it to become inactive after teardown.
        /// </summary>
        private bool m_IsDisposed;
        private readonly TreeViewModel m_Parent;
        /// <summary>
        /// Tri-state value: true when every group is checked, null when the groups are mixed, false
        /// when none is checked.
        /// </summary>
        private bool? m_IsChecked;
        private bool m_IsExpanded;
        private readonly List<TreeGroupViewModel> m_Groups;
        /// <summary>
        /// Default collection view over m_Groups, used for binding and sorted by Compare.
        /// </summary>
        private readonly ListCollectionView m_Items;
        private SortingRule<AccessPointSortingType> m_SortingRule;


        /// <summary>
        /// Gets the parent.
        /// </summary>
        public TreeViewModel Parent
        {
            get
            {
                return m_Parent;
            }
        }

        /// <summary>
        /// Gets the state of checkbox next to this element.
        /// </summary>
        public bool? IsChecked
        {
            get
            {
                return m_IsChecked;
            }
            private set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    RaisePropertyChangedEvent("IsChecked");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the element is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return m_IsExpanded;
            }
            set
            {
                if (m_IsExpanded != value)
                {
                    m_IsExpanded = value;
                    RaisePropertyChangedEvent("IsExpanded");
                }
            }
        }

        /// <summary>
        /// Gets the command to select all data point.
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                return Cmd.Create(
                    new Cmd.Operation(
                        () =>
                        {
                            if (!m_IsDisposed)
                            {
                                // Select applies when the state is false or mixed.
                                if (!m_IsChecked.HasValue || !m_IsChecked.Value)
                                {
                                    SetIsChecked(true);
                                }
                            }
                        }),
                    new Cmd.Condition(
                        () =>
                        {
                            return !m_IsDisposed &&
                                (!m_IsChecked.HasValue || !m_IsChecked.Value);
                        }));
            }
        }

        /// <summary>
        /// Gets the command to deselect all data points.
        /// </summary>
        public ICommand DeselectCommand
        {
            get
            {
                return Cmd.Create(
                    new Cmd.Operation(
                        () =>
                        {
                            if (!m_IsDisposed)
                            {
                                // Deselect applies when the state is true or mixed.
                                if (!m_IsChecked.HasValue || m_IsChecked.Value)
                                {
                                    SetIsChecked(false);
                                }
                            }
                        }),
                    new Cmd.Condition(
                        () =>
                        {
                            return !m_IsDisposed &&
                                (!m_IsChecked.HasValue || m_IsChecked.Value);
                        }));
            }
        }

        /// <summary>
        /// Gets the command to select all available Wi-Fi access points.
        /// </summary>
        public ICommand SelectAvailableCommand
        {
            get
            {
                return Cmd.Create(
                    new Cmd.Operation(
                        () =>
                        {
                            if (!m_IsDisposed)
                            {
                                List<string> ssids;
                                try
                                {
                                    // Gets the saved profile SSIDs of the current adapter; the ?.
                                    // yields null when there is no current adapter. A failure is
                                    // logged and also treated as null, so then only open networks
                                    // qualify.
                                    ssids = BaseConfiguration.WlanServiceManagement.AdapterServiceManagementCurrent?.GetProfiles();
                                }
                                catch (Exception ex)
                                {
                                    ssids = null;
                                    Root.Default.Debug.Log(
                                        BaseFramework.Core.Diagnostics.ImportanceType.Notable,
                                        ex);
                                }

                                var descriptions = new List<AccessPointDescription>();

                                // Keeps access points that are open or whose SSID has a saved
                                // profile. For example, with profiles {"A"}, a secured access
                                // point with SSID "A" and an open one with SSID "B" are both kept.
                                foreach (var d in m_Parent.Parent.Prototype.AccessPointDescriptions.Values)
                                {
                                    if (d.SecurityTypes == SecurityType.Open ||
                                        (ssids != null && ssids.Contains(d.Ssid)))
                                    {
                                        descriptions.Add(d);
                                    }
                                }

                                // On approval the checked set is replaced entirely: cleared, then
                                // filled with the qualifying BSSIDs. On refusal it is left as it
                                // was.
                                if (Root.Default.Features.AccessPointView(
                                    true,
                                    m_Parent.Parent.Prototype.Parent.Parent.IsSample,
                                    descriptions.Count))
                                {
                                    m_Parent.Parent.Prototype.CheckedBssids.Clear();
                                    m_Parent.Parent.Prototype.CheckedBssids.AddRange(descriptions.Select(o => o.Bssid));
                                }
                            }
                        }),
                    new Cmd.Condition(
                        () =>
                        {
                            return !m_IsDisposed;
                        }));
            }
        }

        /// <summary>
        /// Gets child elements.
        /// </summary>
        public IEnumerable<TreeGroupViewModel> Groups
        {
            get
            {
                return m_Groups;
            }
        }

        /// <summary>
        /// Gets the list collection view built on child elements.
        /// This property is intended for binding only.
        /// </summary>
        public ListCollectionView Items
        {
            get
            {
                return m_Items;
            }
        }

        /// <summary>
        /// Gets or sets the sorting rule.
        /// </summary>
        public SortingRule<AccessPointSortingType> SortingRule
        {
            get
            {
                return m_SortingRule;
            }
            set
            {
                if (m_SortingRule != value)
                {
                    m_SortingRule = value;
                    RaisePropertyChangedEvent("SortingRule");

                    // Reassigning CustomSort, even with the same comparer object, makes the view
                    // re-sort with the new rule.
                    m_Items.CustomSort = this;
                }
            }
        }


        /// <summary>
        /// Initializes a new instance of <see cref="TreeRootViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="items">The child elements.</param>
        /// <param name="rule">The sorting rule.</param>
        public TreeRootViewModel(
            TreeViewModel parent,
            IEnumerable<TreeGroupViewModel> items,
            SortingRule<AccessPointSortingType> rule)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            // A null sequence or any null group is rejected, so Compare and UpdateIsChecked can
            // treat every item as a group.
            if (items == null || items.Any(o => o == null))
            {
                throw new ParameterException("items", items);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_IsChecked = false;
            m_IsExpanded = true;
            m_Groups = new List<TreeGroupViewModel>(items);
            // The list is a fresh copy, so its default view belongs to this root alone. For a List
            // the default view is a ListCollectionView, which the cast relies on.
            m_Items = (ListCollectionView)CollectionViewSource.GetDefaultView(m_Groups);
            m_SortingRule = rule;
            m_Items.CustomSort = this;

            // Derives the starting checkbox state from the groups, overriding the false assigned
            // above.
            UpdateIsChecked();
        }


        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations.
        /// </summary>
        public void Dispose()
        {
            // Only the groups are disposed, each one once; the collection view is left as it is.
            if (!m_IsDisposed)
            {
                foreach (var o in m_Groups)
                {
                    o.Dispose();
                }

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// A null state differs from both true and false, so a mixed state always proceeds.
        /// </summary>
        private void SetIsChecked(bool state)
        {
            if (m_IsChecked != state)
            {
                if (state)
                {
                    // Selecting adds only the BSSIDs of leaves that are not yet checked.
                    var bssids = m_Groups.
                        SelectMany(o => o.Leafs).
                        Where(o => !o.IsChecked).
                        Select(o => o.Prototype.Bssid).
                        ToList();

                    // The feature check sees the total count after the addition: already checked
                    // plus newly added.
                    if (Root.Default.Features.AccessPointView(
                        true,
                        m_Parent.Parent.Prototype.Parent.Parent.IsSample,
                        m_Parent.Parent.Prototype.CheckedBssids.Count + bssids.Count))
                    {
                        m_Parent.Parent.Prototype.CheckedBssids.AddRange(bssids);
                    }
                    else
                    {
                        // When the addition is refused, the unchanged value is announced again so
                        // that a bound checkbox that toggled itself reads the old state back.
                        RaisePropertyChangedEvent("IsChecked");
                    }
                }
                else
                {
                    // Deselecting removes the BSSIDs of every checked leaf in all groups.
                    var bssids = m_Groups.
                        SelectMany(o => o.Leafs).
                        Where(o => o.IsChecked).
                        Select(o => o.Prototype.Bssid).
                        ToList();
                    m_Parent.Parent.Prototype.CheckedBssids.RemoveRange(bssids);
                }
            }
        }

        /// <summary>
        /// Updates the state of checkbox.
        /// </summary>
        public void UpdateIsChecked()
        {
            // all stays true only if every group is fully checked. any becomes true if some group
            // is checked or mixed. For example, {true, false} gives null, {false, false} gives
            // false, and an empty tree gives true.
            var all = true;
            var any = false;

            foreach (TreeGroupViewModel o in m_Items)
            {
                all &= o.IsChecked != null && o.IsChecked.Value;
                any |= o.IsChecked == null || o.IsChecked.Value;
            }

            IsChecked = all ? true : any ? default(bool?) : false;
        }

        /// <summary>
        /// Compares two instances of child elements for sorting.
        /// </summary>
        /// <param name="origin">The instance of child element to compare.</param>
        /// <param name="target">Another instance of child element to compare.</param>
        /// <returns>The value that indicates 
        /// if first instance is lesser than second instance (&lt; 0),
        /// if instances are equal (0),
        /// if first instance is greater than second instance (&gt; 0).</returns>
        public int Compare(object origin, object target)
        {
            // Two groups are ordered by their names with a case-insensitive alphanumeric
            // comparison, and the result is negated for descending order.
            int compare;

            var groupVmO = origin as TreeGroupViewModel;
            if (groupVmO != null)
            {
                var groupVmT = target as TreeGroupViewModel;
                if (groupVmT != null)
                {
                    compare = AlphaNumericStringComparer.IgnoreCaseComparer.Compare(
                        groupVmO.NameViewModel.Name,
                        groupVmT.NameViewModel.Name);
                    compare = m_SortingRule.Direction == SortingDirectionType.Descending ? -compare : compare;
                    return compare;
                }
            }

            // For any other pair, null sorts before non-null. For example, null against a group
            // gives 0 - 1 = -1, and two non-null values that are not groups compare equal.
            compare = Convert.ToInt32(origin != null) - Convert.ToInt32(target != null);

            return compare;
        }
    }
}
