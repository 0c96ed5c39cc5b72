/*
 * Holds the group viewmodels at the top of the survey tree, shows their combined check state as a
 * three-state flag, and sorts them with its own Compare. Groups are copied into a list and exposed
 * through the WPF default collection view, whose CustomSort is this object, so changing
 * SortingRule re-sorts the rows. The select, deselect and select-available commands edit the
 * survey's shared CheckedBssids list behind feature checks instead of setting the flag.
 * UpdateIsChecked alone recomputes the flag from the groups. Dispose disposes every group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using BaseFramework.Controls;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Misc;
using LorlaTo.Core.Data.Survey;

namespace LorlaTo.ViewModels.Survey
{
    /// <summary>
    /// Represents root element in the treeview.
    /// </summary>
    public class TreeRootViewModel : ViewModel, IComparer, IDisposable
    {
        /// <summary>
        /// Set by Dispose; every command checks it before acting.
        /// </summary>
        private bool m_IsDisposed;
        private readonly TreeViewModel m_Parent;
        /// <summary>
        /// Null represents the mixed state, where only some groups are checked.
        /// </summary>
        private bool? m_IsChecked;
        private bool m_IsExpanded;
        private readonly List<TreeGroupViewModel> m_Groups;
        /// <summary>
        /// Default view over m_Groups, sorted through this object's Compare; the tree binds its
        /// rows to it.
        /// </summary>
        private readonly ListCollectionView m_Items;
        private SortingRule<AccessPointSortingType> m_SortingRule;

        #region Public properties

        /// <summary>
        /// Gets parent viewmodel.
        /// </summary>
        public TreeViewModel Parent
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item is checked.
        /// </summary>
        public bool? IsChecked
        {
            get
            {
                return m_IsChecked;
            }

            // Only UpdateIsChecked writes the flag; the commands change the shared checked list
            // instead.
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
        /// Gets or sets a value indicating whether the item is expanded.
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
        /// Gets select item command.
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            // Acts when the root is unchecked or mixed.
                            if (!m_IsChecked.HasValue || !m_IsChecked.Value)
                            {
                                SetIsChecked(true);
                            }
                        }
                    },
                    () =>
                    {
                        return !m_IsDisposed && (!m_IsChecked.HasValue || !m_IsChecked.Value);
                    });
            }
        }

        /// <summary>
        /// Gets deselect item command.
        /// </summary>
        public ICommand DeselectCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            // Acts when the root is checked or mixed.
                            if (!m_IsChecked.HasValue || m_IsChecked.Value)
                            {
                                SetIsChecked(false);
                            }
                        }
                    },
                    () =>
                    {
                        return !m_IsDisposed && (!m_IsChecked.HasValue || m_IsChecked.Value);
                    });
            }
        }

        /// <summary>
        /// Gets select available access points command.
        /// </summary>
        public ICommand SelectAvailableCommand
        {
            get
            {
                return Cmd.Create(
                    () =>
                    {
                        if (!m_IsDisposed)
                        {
                            List<string> profiles;

                            try
                            {
                                // The null-conditional gives null when there is no current
                                // adapter, and then only open networks qualify.
                                profiles = App.WlanServiceManagement.AdapterServiceManagementCurrent?.GetProfiles();
                            }
                            catch (Exception e)
                            {
                                // Any failure while reading profiles falls back to selecting open
                                // networks only.
                                profiles = null;
                                App.Debug.Log(ImportanceType.Verbose, e);
                            }

                            var list = new List<AccessPointDescription>();

                            // Walks every description in the survey, not only the leaves held by
                            // these groups.
                            foreach (AccessPointDescription apd in m_Parent.Parent.Prototype.AccessPointDescriptions.Values)
                            {
                                // An open access point is always taken; a secured one is taken
                                // only when its SSID exactly matches a saved profile name.
                                if (apd.SecurityTypes == SecurityType.Open || (profiles != null && profiles.Contains(apd.Ssid)))
                                {
                                    list.Add(apd);
                                }
                            }

                            // Because the list is cleared first, the count asked for is the whole
                            // new set; for example, 7 matches asks for 7 however many are checked
                            // now. If refused, nothing changes.
                            if (App.Features.AccessPointView(true, m_Parent.Parent.Prototype.Parent.Parent.IsSample, list.Count))
                            {
                                // Replaces the checked set instead of adding to it.
                                m_Parent.Parent.Prototype.CheckedBssids.Clear();
                                m_Parent.Parent.Prototype.CheckedBssids.AddRange(list.Select(o => o.Bssid));
                            }
                        }
                    },
                    () =>
                    {
                        return !m_IsDisposed;
                    });
            }
        }

        #endregion

        /// <summary>
        /// Gets all groups.
        /// </summary>
        public IEnumerable<TreeGroupViewModel> Groups
        {
            get
            {
                return m_Groups;
            }
        }

        /// <summary>
        /// Gets root elements.
        /// </summary>
        public ListCollectionView Items
        {
            get
            {
                return m_Items;
            }
        }

        /// <summary>
        /// Gets sorting rule.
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
                    // Assigning CustomSort again makes the view re-sort; Compare reads
                    // m_SortingRule at comparison time.
                    m_Items.CustomSort = this;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the TreeRootViewModel class.
        /// </summary>
        /// <param name="parent">Parent viewmodel.</param>
        /// <param name="items">Items.</param>
        /// <param name="rule">Sorting rule.</param>
        public TreeRootViewModel(TreeViewModel parent, IEnumerable<TreeGroupViewModel> items, SortingRule<AccessPointSortingType> rule)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            // Null elements are rejected too, so Compare normally sees only groups.
            if (items == null || items.Any(o => o == null))
            {
                throw new ParameterException("items", items);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_IsChecked = false;
            m_IsExpanded = true;
            // Copied, so later changes to the caller's sequence do not reach the view.
            m_Groups = new List<TreeGroupViewModel>(items);
            // A List source yields a ListCollectionView as its default view, so the cast holds.
            m_Items = (ListCollectionView)CollectionViewSource.GetDefaultView(m_Groups);
            // Not checked for null, but Compare dereferences it once two groups are compared.
            m_SortingRule = rule;
            m_Items.CustomSort = this;
            // Starts false, then takes the state derived from the groups; with no groups it ends
            // as true.
            UpdateIsChecked();
        }

        #region IDisposable implementation

        /// <summary>
        /// Dispose resources.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                // Groups are disposed only on the first call.
                foreach (TreeGroupViewModel item in m_Groups)
                {
                    item.Dispose();
                }

                m_IsDisposed = true;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Updates checked state and triggers updates in the children's state.
        /// </summary>
        /// <param name="state">New checked state of the item.</param>
        private void SetIsChecked(bool state)
        {
            // Null differs from both true and false, so a mixed root proceeds in either direction.
            if (m_IsChecked != state)
            {
                if (state)
                {
                    // Collects the BSSIDs of leaves currently shown as unchecked, across all
                    // groups.
                    List<Mac> bssids = m_Groups.SelectMany(o => o.Leafs).Where(o => !o.IsChecked).Select(o => o.Prototype.Bssid).ToList();

                    // Asks for the resulting total; for example, 3 checked plus 5 unchecked leaves
                    // asks to allow 8.
                    if (App.Features.AccessPointView(true, m_Parent.Parent.Prototype.Parent.Parent.IsSample, m_Parent.Parent.Prototype.CheckedBssids.Count + bssids.Count))
                    {
                        m_Parent.Parent.Prototype.CheckedBssids.AddRange(bssids);
                    }
                    else
                    {
                        // Refused: the event is raised without a change so the bound checkbox
                        // re-reads the old value.
                        RaisePropertyChangedEvent("IsChecked");
                    }
                }
                else
                {
                    // Removes only leaves shown as checked; deselecting is not gated by any
                    // feature check.
                    List<Mac> bssids = m_Groups.SelectMany(o => o.Leafs).Where(o => o.IsChecked).Select(o => o.Prototype.Bssid).ToList();
                    m_Parent.Parent.Prototype.CheckedBssids.RemoveRange(bssids);
                }
            }
        }

        /// <summary>
        /// Updates checked state of the item.
        /// </summary>
        public void UpdateIsChecked()
        {
            // allChecked stays true only if all groups are fully checked. anyChecked becomes true if
            // any group is checked or mixed. All checked gives true, some gives null, none gives
            // false. With no groups the root reads as checked.
            bool allChecked = true;
            bool anyChecked = false;

            // Iterates the view. For example, groups [true, null] give allChecked false and
            // anyChecked true, so the root becomes null.
            foreach (TreeGroupViewModel item in m_Items)
            {
                allChecked &= item.IsChecked ?? false;
                anyChecked |= item.IsChecked ?? true;
            }

            IsChecked = allChecked ? true : (anyChecked ? (bool?)null : false);
        }

        #endregion

        #region IComparer implementation

        /// <summary>
        /// Compares two items.
        /// </summary>
        /// <param name="origin">Origin item to compare.</param>
        /// <param name="target">Target item to compare.</param>
        /// <returns>Compare result:
        /// 0 - equal, 
        /// -1 - x less than y, 
        /// 1 - x greater than y.</returns>
        public int Compare(object origin, object target)
        {
            int result;
            var originGroup = origin as TreeGroupViewModel;

            if (originGroup != null)
            {
                var targetGroup = target as TreeGroupViewModel;

                if (targetGroup != null)
                {
                    // Both items are groups: their displayed names are compared ignoring case, and
                    // the result is negated for descending order.
                    result = AlphaNumericStringComparer.IgnoreCaseComparer.Compare(originGroup.NameViewModel.Name, targetGroup.NameViewModel.Name);
                    result = m_SortingRule.Direction == SortingDirectionType.Descending ? -result : result;
                }
                else
                {
                    // Target is not a group: a non-null target gives 1 - 1 = 0 (equal), and a null
                    // target gives 1, so null sorts before the group.
                    result = Convert.ToInt32(origin != null) - Convert.ToInt32(target != null);
                }
            }
            else
            {
                // Origin is not a group: a null origin against a group gives 0 - 1 = -1, and two
                // nulls give 0.
                result = Convert.ToInt32(origin != null) - Convert.ToInt32(target != null);
            }

            return result;
        }

        #endregion
    }
}
