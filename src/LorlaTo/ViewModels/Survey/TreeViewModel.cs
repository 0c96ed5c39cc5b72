namespace LorlaTo.ViewModels.Survey
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using BaseFramework.Controls;
    using BaseFramework.Exceptions;
    using BaseFramework.Modeling;
    using BaseFramework.ViewModels;
    using LorlaTo.Base.Entities;
    using LorlaTo.Base.Enums;
    using LorlaTo.Base.Helpers;
    using LorlaTo.Configuration;
    using LorlaTo.Core.Data.Projects;
    using LorlaTo.Core.Data.Survey;
    using LorlaTo.Core.Heatmaps;
    using LorlaTo.Resources.Strings;
    using App = LorlaTo.App;

    /// <summary>
    /// The TreeViewModel class is a view model that represents a tree data structure for flagging access points in different groups.
    /// </summary>
    public class TreeViewModel : ViewModel, IDisposable
    {
        #region Class members

        private bool m_IsDisposed;
        private readonly SnapshotViewModel m_Parent;
        private readonly ISurveyDisplaySettings m_DisplaySettings;
        private readonly Func<AccessPointGroupingType, bool> m_CanChangeGrouping;

        private TreeRootViewModel m_RootElement;
        private ViewModel m_Current;

        private AccessPointGroupingType m_AccessPointGroupingTypeCurrent;
        private SortingRule<AccessPointSortingType> m_SortingRule;

        private readonly List<AccessPointDescription> m_AccessPointDescriptions;
        private readonly ChannelsViewModel m_ChannelsViewModel;

        #endregion

        #region Class EventHandlers

        /// <summary>
        /// This event is raised when the selection of access points in this tree group has changed.
        /// </summary>
        public event EventHandler SelectionChanged;

        #endregion

        #region Class properties

        /// <summary>
        /// Gets a parent view model object.
        /// </summary>
        public SnapshotViewModel Parent
        {
            get
            {
                return m_Parent;
            }
        }

        /// <summary>
        /// Gets a root element of our tree.
        /// </summary>
        public TreeRootViewModel RootElement
        {
            get
            {
                return m_RootElement;
            }

            private set
            {
                // The change notification is raised only on a real change, so bindings do not
                // rebuild for the same root.
                if (m_RootElement != value)
                {
                    m_RootElement = value;
                    RaisePropertyChangedEvent("RootElement");
                }
            }
        }

        /// <summary>
        /// Gets or sets a view model element that is selected on our tree.
        /// </summary>
        public ViewModel Current
        {
            get
            {
                return m_Current;
            }

            set
            {
                if (m_Current != value)
                {
                    // Only one element is marked current at a time. Leaving a leaf clears the
                    // snapshot's current description, and choosing a leaf sets it. The snapshot
                    // raises its own change, which calls UpdateCurrent again, but the equality
                    // check above stops the recursion.
                    if (m_Current is TreeGroupViewModel groupOld)
                    {
                        groupOld.IsCurrent = false;
                    }
                    else if (m_Current is TreeLeafViewModel leafOld)
                    {
                        leafOld.IsCurrent = false;
                        m_Parent.Prototype.AccessPointDescriptionCurrent = null;
                    }

                    m_Current = value;

                    if (m_Current is TreeGroupViewModel groupNew)
                    {
                        groupNew.IsCurrent = true;
                    }
                    else if (m_Current is TreeLeafViewModel leafNew)
                    {
                        leafNew.IsCurrent = true;
                        m_Parent.Prototype.AccessPointDescriptionCurrent = leafNew.Prototype;
                    }

                    if (m_Current != null)
                    {
                        // A selected leaf inside a collapsed group would be invisible, so its
                        // group is expanded.
                        EnsureAncestorsExpanded(m_Current);
                    }

                    RaisePropertyChangedEvent("Current");
                }
            }
        }

        /// <summary>
        /// Gets or sets a type of grouping of access points in our tree.
        /// </summary>
        public AccessPointGroupingType AccessPointGroupingTypeCurrent
        {
            get
            {
                return m_AccessPointGroupingTypeCurrent;
            }

            set
            {
                // Undefined values are rejected.
                if (!Enum.IsDefined(typeof(AccessPointGroupingType), value))
                {
                    throw new PropertyAssignmentException(value, "AccessPointGroupingTypeCurrent");
                }

                // The delegate from the constructor can veto the change. A vetoed value is ignored
                // silently, without raising a notification or saving the setting.
                if ((m_AccessPointGroupingTypeCurrent == value) || !m_CanChangeGrouping.Invoke(value))
                {
                    return;
                }

                m_AccessPointGroupingTypeCurrent = value;

                RaisePropertyChangedEvent("AccessPointGroupingTypeCurrent");
                RaisePropertyChangedEvent("AccessPointGroupingTypeValue");

                // The tree is rebuilt before the setting is saved. Saving raises
                // SurveyDisplaySettings_PropertyChanged, which sets this property back to the same
                // value, and the equality check above ends that loop.
                UpdateRootElement();

                // Also see the note above: the sorting setters rely on the same equality check
                // when the saved setting echoes back.
                m_DisplaySettings.SurveyAccessPointGroupingType = value;
            }
        }

        /// <summary>
        /// Gets a display text of the current grouping type.
        /// </summary>
        public string AccessPointGroupingTypeValue
        {
            get
            {
                string group;

                switch (m_AccessPointGroupingTypeCurrent)
                {
                    case AccessPointGroupingType.Custom:
                        group = Doc.MenuItem_Custom;
                        break;
                    case AccessPointGroupingType.BySsid:
                        group = Doc.MenuItem_SsidNetworkName;
                        break;
                    case AccessPointGroupingType.ByVendor:
                        group = Doc.MenuItem_Vendor;
                        break;
                    case AccessPointGroupingType.ByChannel:
                        group = Doc.MenuItem_Channel;
                        break;
                    case AccessPointGroupingType.ByBand:
                        group = Doc.MenuItem_Band;
                        break;
                    case AccessPointGroupingType.ByPhyTypes:
                        group = Doc.MenuItem_PhyTypes;
                        break;
                    case AccessPointGroupingType.BySecurityTypes:
                        group = Doc.MenuItem_SecurityTypes;
                        break;
                    default:
                        group = string.Empty;
                        break;
                }

                // For an unknown grouping the text ends with the "group by" prefix followed by a
                // space and nothing else.
                return $"{Doc.GroupBy} {group}";
            }
        }

        /// <summary>
        /// Gets or sets a type of sorting of access points in our tree.
        /// </summary>
        public AccessPointSortingType AccessPointSortingTypeCurrent
        {
            get
            {
                return m_SortingRule.Sort;
            }

            set
            {
                if (m_SortingRule.Sort == value)
                {
                    return;
                }

                m_SortingRule.Sort = value;

                RaisePropertyChangedEvent("AccessPointSortingTypeCurrent");

                // The sorting rule object is shared with the root and its groups.
                // UpdateSortDescriptions reassigns it so that they apply the new order.
                UpdateSortDescriptions();
                m_DisplaySettings.SurveyAccessPointSortingType = value;
            }
        }

        /// <summary>
        /// Gets or sets a type of sorting direction of access points in our tree.
        /// </summary>
        public SortingDirectionType AccessPointSortingDirectionTypeCurrent
        {
            get
            {
                return m_SortingRule.Direction;
            }

            set
            {
                if (m_SortingRule.Direction == value)
                {
                    return;
                }

                m_SortingRule.Direction = value;

                RaisePropertyChangedEvent("AccessPointSortingDirectionTypeCurrent");

                UpdateSortDescriptions();
                m_DisplaySettings.SurveyAccessPointSortingDirectionType = value;
            }
        }

        /// <summary>
        /// Gets an access point channels view model object.
        /// </summary>
        public ChannelsViewModel ChannelsViewModel
        {
            get
            {
                return m_ChannelsViewModel;
            }
        }

        /// <summary>
        /// Gets a command that adds new custom group.
        /// </summary>
        public System.Windows.Input.ICommand AddCustomGroupCommand
        {
            get
            {
                return Cmd.Create(delegate
                {
                    if (m_IsDisposed)
                    {
                        return;
                    }

                    // The new group is completed and added to the snapshot, and only then is the
                    // tree rebuilt, so that the group appears in it.
                    AccessPointGroup group = m_Parent.Prototype.CreateAccessPointGroup(Resources.Strings.DocHelper.GetDefaultUserAccessPointGroupName());
                    group.MarkAsCompleted();
                    m_Parent.Prototype.AccessPointGroups.Add(group);

                    UpdateRootElement();
                    // The new group is found by name, which assumes the default name is unique
                    // among the groups. Rename mode is switched on so the user can type a name
                    // right away; outside Custom grouping the group has no tree item to rename.
                    var groupViewModel = m_RootElement.Groups.FirstOrDefault(o => o.NameViewModel.Name == group.Name);
                    if (groupViewModel != null)
                    {
                        groupViewModel.NameViewModel.IsRenameEnabled = true;
                    }
                }, delegate { return !m_IsDisposed; });
            }
        }

        /// <summary>
        /// Gets a collection of target group names to move checked access points to, including trailing "Ungrouped" group name.
        /// </summary>
        public IEnumerable<string> TargetCustomGroupNames
        {
            get
            {
                // "Ungrouped" is always the last target. MoveToGroup with a name that matches no
                // group removes the BSSID from every group, which leaves it ungrouped.
                return m_Parent.Prototype.AccessPointGroups.Select(o => o.Name).Append(Doc.Ungrouped);
            }
        }

        /// <summary>
        /// Gets a command that moves the checked access points to a target group.
        /// </summary>
        public System.Windows.Input.ICommand MoveCheckedToGroupCommand
        {
            get
            {
                return Cmd.Create<string>(
                    delegate(string target)
                    {
                        if (!m_IsDisposed && m_RootElement != null)
                        {
                            // Leaves already in the target group are skipped. The checked set is
                            // fully listed before MoveToGroup changes the group membership.
                            MoveToGroup(m_RootElement.Groups.Where(o => o.NameViewModel.Name != target).SelectMany(o => o.Leafs).Where(o => o.IsChecked).Select(o => o.Prototype.Bssid), target);
                            UpdateRootElement();
                        }
                    },
                    delegate(string target)
                    {
                        return !m_IsDisposed && (m_RootElement != null) && m_RootElement.Groups.Where(o => o.NameViewModel.Name != target).SelectMany(o => o.Leafs).Any(o => o.IsChecked);
                    });
            }
        }

        /// <summary>
        /// Gets a command that expands all group elements in our tree.
        /// </summary>
        public System.Windows.Input.ICommand ExpandAllCommand
        {
            get
            {
                return Cmd.Create(delegate
                {
                    if (!m_IsDisposed)
                    {
                        // These commands assume the root exists. Only the CanExecute delegates
                        // test it for null.
                        foreach (TreeGroupViewModel group in m_RootElement.Groups)
                        {
                            group.IsExpanded = true;
                        }
                    }
                }, delegate { return !m_IsDisposed && (m_RootElement != null) && m_RootElement.Groups.Any(o => !o.IsExpanded); });
            }
        }

        /// <summary>
        /// Gets a command that collapses all group elements in our tree.
        /// </summary>
        public System.Windows.Input.ICommand CollapseAllCommand
        {
            get
            {
                return Cmd.Create(delegate
                {
                    if (!m_IsDisposed)
                    {
                        foreach (TreeGroupViewModel group in m_RootElement.Groups)
                        {
                            group.IsExpanded = false;
                        }
                    }
                }, delegate { return !m_IsDisposed && (m_RootElement != null) && m_RootElement.Groups.Any(o => o.IsExpanded); });
            }
        }

        /// <summary>
        /// Gets a total number of elements on our tree.
        /// </summary>
        public int TotalElementCount
        {
            get
            {
                int count = 0;

                // The count covers leaves in every group. It is zero for an empty tree, and then
                // the tab shows its name without a counter.
                foreach (TreeGroupViewModel group in m_RootElement.Items)
                {
                    count += group.Items.Count;
                }

                return count;
            }
        }

        /// <summary>
        /// Gets a  heading of the "Networks" tab.
        /// </summary>
        public string NetworksTabName
        {
            get
            {
                return TotalElementCount != 0 ? string.Format(Doc.RadioButton_NetworksWithCounter, TotalElementCount) : Doc.RadioButton_Networks;
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the TreeViewModel class.
        /// </summary>
        /// <param name="parent">A parent view model object.</param>
        /// <param name="displaySettings">A survey display settings.</param>
        /// <param name="canChangeGrouping">A delegate that checks if the tree grouping type can be changed.</param>
        public TreeViewModel(SnapshotViewModel parent, ISurveyDisplaySettings displaySettings, Func<AccessPointGroupingType, bool> canChangeGrouping)
        {
            if (parent is null)
            {
                throw new ParameterException("parent", parent);
            }

            if (displaySettings is null)
            {
                throw new ParameterException("displaySettings", displaySettings);
            }

            if (canChangeGrouping is null)
            {
                throw new ParameterException("canChangeGrouping", canChangeGrouping);
            }

            m_IsDisposed = false;

            m_Parent = parent;
            m_DisplaySettings = displaySettings;
            m_CanChangeGrouping = canChangeGrouping;

            m_RootElement = null;
            m_Current = null;

            m_AccessPointGroupingTypeCurrent = m_DisplaySettings.SurveyAccessPointGroupingType;

            m_SortingRule = new SortingRule<AccessPointSortingType>(m_DisplaySettings.SurveyAccessPointSortingType, m_DisplaySettings.SurveyAccessPointSortingDirectionType);

            // This is a separate copy of the descriptions that is handed to ChannelsViewModel.
            // Snapshot_DataPointsUpdated refills the same list instance in place, so
            // ChannelsViewModel keeps its reference.
            m_AccessPointDescriptions = new List<AccessPointDescription>(m_Parent.Prototype.AccessPointDescriptions.Values);
            m_ChannelsViewModel = new ChannelsViewModel(m_AccessPointDescriptions);
            m_ChannelsViewModel.Snapshot = m_Parent.Prototype;

            // Every subscription here is removed in Dispose in reverse order. Without that, the
            // snapshot and the settings would keep this view model alive.
            m_Parent.Prototype.PropertyChanged += Snapshot_PropertyChanged;
            m_Parent.Prototype.CheckedBssids.Changed += CheckedBssids_Changed;
            m_Parent.Prototype.DataPointsUpdated += Snapshot_DataPointsUpdated;
            m_ChannelsViewModel.CanSelect += ChannelsViewModel_CanSelect;
            m_DisplaySettings.PropertyChanged += SurveyDisplaySettings_PropertyChanged;

            UpdateRootElement();
        }

        /// <summary>
        /// Implements IDisposable interface.
        /// </summary>
        public void Dispose()
        {
            // A second call to Dispose does nothing.
            if (!m_IsDisposed)
            {
                m_DisplaySettings.PropertyChanged -= SurveyDisplaySettings_PropertyChanged;
                m_ChannelsViewModel.CanSelect -= ChannelsViewModel_CanSelect;
                m_Parent.Prototype.DataPointsUpdated -= Snapshot_DataPointsUpdated;
                m_Parent.Prototype.CheckedBssids.Changed -= CheckedBssids_Changed;
                m_Parent.Prototype.PropertyChanged -= Snapshot_PropertyChanged;

                m_RootElement?.Dispose();

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Updates the whole structure of our tree using a current prototype picture.
        /// </summary>
        public void UpdateRootElement()
        {
            // Whether any enabled leaf was checked before the rebuild. It is compared with the
            // same test after the rebuild, and hint parameters are refreshed only when the answer
            // flips.
            bool checkedBssidsCount = (m_RootElement != null) && m_RootElement.Groups.Any(g => g.Leafs.Any(l => l.IsEnabled && l.IsChecked));

            // The old tree is disposed before the new one is built, so its leaves and groups stop
            // reacting to snapshot changes while the replacement is constructed.
            m_RootElement?.Dispose();

            var groups = new Dictionary<string, List<TreeLeafViewModel>>();

            int checkedTotal = 0;

            foreach (AccessPointDescription description in m_Parent.Prototype.AccessPointDescriptions.Values)
            {
                if (m_Parent.Prototype.CheckedBssids.Contains(description.Bssid))
                {
                    // Checked BSSIDs are counted one by one against the feature limit. Once the
                    // limit refuses the next count, every later checked BSSID is removed from the
                    // snapshot, so the tree never shows more checked access points than allowed.
                    if (App.Features.AccessPointView(false, m_Parent.Prototype.Parent.Parent.IsSample, checkedTotal + 1))
                    {
                        ++checkedTotal;
                    }
                    else
                    {
                        // This edits the snapshot's checked list during the rebuild, which raises
                        // CheckedBssids_Changed. That handler still works on the old, already
                        // disposed root at this point.
                        m_Parent.Prototype.CheckedBssids.Remove(description.Bssid);
                    }
                }

                string groupName;

                switch (m_AccessPointGroupingTypeCurrent)
                {
                    case AccessPointGroupingType.Custom:
                        groupName = GetGroupNameForCustomGroupType(description.Bssid);
                        break;
                    case AccessPointGroupingType.BySsid:
                        groupName = description.IsHidden ? Doc.HiddenSsid : description.Ssid;
                        break;
                    case AccessPointGroupingType.ByVendor:
                        groupName = description.Bssid.VendorName ?? Doc.Unknown;
                        break;
                    case AccessPointGroupingType.ByChannel:
                        groupName = description.Channel.Band != BandType.Unknown ? $"{description.Channel.BaseNumber} ({description.Channel.Band.Format(Doc.GHz)})" : Doc.Unknown;
                        break;
                    case AccessPointGroupingType.ByBand:
                        groupName = description.Channel.Band != BandType.Unknown ? description.Channel.Band.Format(Doc.GHz) : Doc.Unknown;
                        break;
                    case AccessPointGroupingType.ByPhyTypes:
                        groupName = description.PhyTypes.Format(Doc.Unknown);
                        break;
                    case AccessPointGroupingType.BySecurityTypes:
                        groupName = description.SecurityTypes.Format(Doc.Unknown);
                        break;
                    default:
                        groupName = string.Empty;
                        break;
                }

                string ssid = description.IsHidden ? Doc.HiddenSsid : description.Ssid;

                string name;

                switch (m_AccessPointGroupingTypeCurrent)
                {
                    case AccessPointGroupingType.Custom:
                    case AccessPointGroupingType.ByVendor:
                    case AccessPointGroupingType.ByChannel:
                    case AccessPointGroupingType.ByBand:
                    case AccessPointGroupingType.ByPhyTypes:
                    case AccessPointGroupingType.BySecurityTypes:
                        // In every grouping except network name, a leaf shows "SSID / BSSID", or
                        // only the SSID when the BSSID is the default value. For example, "Office
                        // / 00:11:22:33:44:55".
                        name = description.Bssid.IsDefault ? ssid : $"{ssid} / {description.Bssid}";
                        break;
                    case AccessPointGroupingType.BySsid:
                        // Under network-name grouping the group header already holds the SSID, so
                        // a leaf shows only its BSSID, or the no-value text when the BSSID is the
                        // default value.
                        name = !description.Bssid.IsDefault ?
                                description.Bssid.ToString() :
                                Doc.NoValue;
                        break;
                    default:
                        name = string.Empty;
                        break;
                }

                if (!groups.TryGetValue(groupName, out List<TreeLeafViewModel> group))
                {
                    // The capacity is the total number of access points. That is the most one
                    // group can hold.
                    group = new List<TreeLeafViewModel>(m_Parent.Prototype.AccessPointDescriptions.Count);
                    groups.Add(groupName, group);
                }

                group.Add(new TreeLeafViewModel(this, description.Bssid, name));
            }

            // Under network-name grouping, each network with a single access point is folded into
            // one "Ungrouped" group. For example, networks A(3), B(1) and C(1) become A(3) and
            // Ungrouped(2).
            if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.BySsid)
            {
                // The "Ungrouped" group is created before the loop, so singletons have a target.
                // If it ends up empty, the cleanup below removes it.
                string groupName = Doc.Ungrouped;

                if (!groups.TryGetValue(groupName, out List<TreeLeafViewModel> group))
                {
                    group = new List<TreeLeafViewModel>(m_Parent.Prototype.AccessPointDescriptions.Count);
                    groups.Add(groupName, group);
                }

                foreach (KeyValuePair<string, List<TreeLeafViewModel>> pair in groups)
                {
                    // The "Ungrouped" group itself is visited here too. It can only have one leaf
                    // if a network really is named like it, so that leaf is moved into the same
                    // list and removed from index 0.
                    if (pair.Value.Count == 1)
                    {
                        AccessPointDescription description = pair.Value[0].Prototype;

                        // The leaf is recreated rather than moved because its label changes from
                        // the bare BSSID to the "SSID / BSSID" form. The old leaf is disposed
                        // first.
                        pair.Value[0].Dispose();

                        string ssid = description.IsHidden ? Doc.HiddenSsid : description.Ssid;

                        string name;

                        name = description.Bssid.IsDefault ? ssid : $"{ssid} / {description.Bssid}";

                        group.Add(new TreeLeafViewModel(this, description.Bssid, name));
                        // Only the list's contents change, never the dictionary's keys, so the
                        // enumeration of groups stays valid. Groups left empty are removed in a
                        // second pass below.
                        pair.Value.RemoveAt(0);
                    }
                }

                // Empty keys are collected first and removed afterwards, because removing entries
                // from a Dictionary while enumerating it throws.
                var emptyGroups = new List<string>(groups.Count);

                foreach (KeyValuePair<string, List<TreeLeafViewModel>> pair in groups)
                {
                    if (pair.Value.Count == 0)
                    {
                        emptyGroups.Add(pair.Key);
                    }
                }

                foreach (string emptyGroup in emptyGroups)
                {
                    groups.Remove(emptyGroup);
                }
            }
            else if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.Custom)
            {
                // Every user-defined group gets an entry even when no detected access point
                // belongs to it. This lets empty custom groups still appear as targets in the
                // tree.
                foreach (AccessPointGroup accessPointGroup in m_Parent.Prototype.AccessPointGroups)
                {
                    if (!groups.TryGetValue(accessPointGroup.Name, out List<TreeLeafViewModel> group))
                    {
                        group = new List<TreeLeafViewModel>(m_Parent.Prototype.AccessPointDescriptions.Count);
                        groups.Add(accessPointGroup.Name, group);
                    }
                }
            }

            var children = new List<TreeGroupViewModel>(groups.Count);

            foreach (KeyValuePair<string, List<TreeLeafViewModel>> pair in groups)
            {
                TreeGroupViewModel group;

                // Custom groups are bound to their AccessPointGroup object, so they can be
                // renamed. First throws if no group has this name. The "Ungrouped" key has no such
                // object and falls through to a plain named group.
                if ((m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.Custom) && (pair.Key != Doc.Ungrouped))
                {
                    group = new TreeGroupViewModel(
                        this,
                        m_DisplaySettings,
                        m_Parent.Prototype.AccessPointGroups.First(m => m.Name == pair.Key),
                        pair.Value,
                        m_SortingRule);
                }
                else
                {
                    group = new TreeGroupViewModel(
                        this,
                        m_DisplaySettings,
                        pair.Key,
                        pair.Value,
                        m_SortingRule);
                }

                children.Add(group);
            }

            RootElement = new TreeRootViewModel(this, children, m_SortingRule);

            // Current is resolved again against the new leaves. The old Current belonged to the
            // disposed tree, and this either matches the snapshot's current description or becomes
            // null.
            UpdateCurrent();
            UpdateTreeViewElementAvailability();

            if ((m_RootElement != null) && m_RootElement.Groups.Any(g => g.Leafs.Any(l => l.IsEnabled && l.IsChecked)) != checkedBssidsCount)
            {
                // The chain of parents must not be null here. Hint parameters depend on whether
                // any available access point is checked.
                Parent.Parent.Parent.UpdateHintParameters();
            }

            RaisePropertyChangedEvent("TotalElementCount");
            RaisePropertyChangedEvent("NetworksTabName");
        }

        /// <summary>
        /// Updates sorting descriptions in our tree.
        /// </summary>
        public void UpdateSortDescriptions()
        {
            if (m_RootElement != null)
            {
                m_RootElement.SortingRule = m_SortingRule;

                foreach (TreeGroupViewModel element in m_RootElement.Groups)
                {
                    element.SortingRule = m_SortingRule;
                }
            }
        }

        /// <summary>
        /// Updates values of our tree items using a given genuine data.
        /// </summary>
        /// <param name="weight">A weight package of the last available genuine data.</param>
        public void UpdateTreeViewValues(WgPack weight)
        {
            if (m_RootElement != null)
            {
                AccessPointParameterType parameterType = m_DisplaySettings.SurveyVisualizationTypeCurrent.GetParameterType();

                foreach (TreeGroupViewModel group in m_RootElement.Groups)
                {
                    foreach (TreeLeafViewModel leaf in group.Leafs)
                    {
                        leaf.UpdateValue(weight, parameterType);
                    }
                }
            }
        }

        /// <summary>
        /// Updates an availability status of our tree items.
        /// </summary>
        public void UpdateTreeViewElementAvailability()
        {
            if (m_RootElement != null)
            {
                foreach (TreeGroupViewModel group in m_RootElement.Groups)
                {
                    foreach (TreeLeafViewModel leaf in group.Leafs)
                    {
                        // Leaves are updated before their group, because the group's enabled state
                        // is derived from its leaves.
                        leaf.UpdateIsEnabled(m_DisplaySettings.SurveyVisualizationTypeCurrent);
                    }

                    group.UpdateIsEnabled();
                }
            }
        }

        /// <summary>
        /// Defines whether there are any checked tree elements in the current tree branch or not.
        /// </summary>
        /// <returns>True if any checked tree elements are found in the current tree branch, otherwise, returns false.</returns>
        public bool IsAnyAvailableElementChecked()
        {
            return (m_RootElement != null) && m_RootElement.Groups.SelectMany(o => o.Leafs).Any(o => o.IsEnabled && o.IsChecked);
        }

        /// <summary>
        /// Updates aliases of the remembered access points.
        /// </summary>
        public void UpdateAliases()
        {
            if (m_RootElement != null)
            {
                foreach (TreeGroupViewModel group in m_RootElement.Groups)
                {
                    foreach (TreeLeafViewModel leaf in group.Leafs)
                    {
                        leaf.UpdateAlias();
                    }
                }
            }
        }

        /// <summary>
        /// Gets a group name for the custom group type by the access point BSSID.
        /// </summary>
        /// <param name="bssid">A BSSID of the access point.</param>
        /// <returns>A name of the group the access point belongs to.</returns>
        private string GetGroupNameForCustomGroupType(Mac bssid)
        {
            string groupName = Doc.Ungrouped;

            // The first group that contains the BSSID wins. A BSSID in no group falls back to
            // "Ungrouped".
            foreach (AccessPointGroup accessPointGroup in m_Parent.Prototype.AccessPointGroups)
            {
                if (accessPointGroup.Bssids.Contains(bssid))
                {
                    groupName = accessPointGroup.Name;
                    break;
                }
            }

            return groupName;
        }

        /// <summary>
        /// Moves the access point with the given BSSID to the group with the given group name.
        /// </summary>
        /// <param name="bssid">A BSSID of the access point to be moved.</param>
        /// <param name="target">A name of the group to be moved to.</param>
        public void MoveToGroup(Mac bssid, string target = null)
        {
            // Each BSSID stays in at most one group: it is removed from every other group and
            // added to the target only if it is missing there. A null target or a name with no
            // match leaves it in no group.
            foreach (AccessPointGroup group in m_Parent.Prototype.AccessPointGroups)
            {
                if (group.Name != target)
                {
                    group.Bssids.Remove(bssid);
                }
                else if (!group.Bssids.Contains(bssid))
                {
                    group.Bssids.Add(bssid);
                }
            }
        }

        /// <summary>
        /// Moves the access points with the given BSSIDs to the group with the given group name.
        /// </summary>
        /// <param name="bssids">A collection of BSSIDs of the access points to be moved.</param>
        /// <param name="target">A name of the group to be moved to.</param>
        public void MoveToGroup(IEnumerable<Mac> bssids, string target = null)
        {
            foreach (Mac bssid in bssids)
            {
                MoveToGroup(bssid, target);
            }
        }

        /// <summary>
        /// Updates current tree element.
        /// </summary>
        private void UpdateCurrent()
        {
            AccessPointDescription description = m_Parent.Prototype.AccessPointDescriptionCurrent;

            // If no leaf matches the description, Current becomes null. The setter then clears the
            // snapshot's current description.
            Current = description != null ?
                m_RootElement.Groups.SelectMany(o => o.Leafs).FirstOrDefault(o => o.Prototype == description) :
                null;
        }

        /// <summary>
        /// Ensures that all ancestors of the specified target are expanded.
        /// </summary>
        /// <param name="target">The target object whose ancestors need to be expanded.</param>
        private void EnsureAncestorsExpanded(ViewModel target)
        {
            if (target is TreeLeafViewModel leafTarget && m_RootElement is not null)
            {
                foreach (TreeGroupViewModel group in m_RootElement.Groups)
                {
                    if (group.Leafs.Contains(leafTarget))
                    {
                        group.IsExpanded = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The OnSelectionChanged method is called when the selection changes.
        /// </summary>
        /// <param name="args">The event arguments that provide additional information about the selection change.</param>
        private void OnSelectionChanged(EventArgs args)
        {
            SelectionChanged?.Invoke(this, args);
        }

        /// <summary>
        /// The ChannelsViewModel_CanSelect method is an event handler that decides whether channels can be selected in the ChannelsViewModel.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="args">The event arguments containing the information about the requested selection.</param>
        private void ChannelsViewModel_CanSelect(object sender, CanSelectByOptionEventArgs args)
        {
            // The same feature limit used in UpdateRootElement, with the first argument set to
            // true, decides how many channels may be selected.
            args.IsAllowed = App.Features.AccessPointView(true, m_Parent.Prototype.Parent.Parent.IsSample, args.Count);
        }

        /// <summary>
        /// Handles the PropertyChanged event of the Snapshot class.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="args">The arguments containing information about the changed property.</param>
        private void Snapshot_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (sender is Snapshot && args.PropertyName == "AccessPointDescriptionCurrent")
            {
                UpdateCurrent();
            }
        }

        /// <summary>
        /// Method to handle the "CheckedBssids_Changed" event in the survey TreeViewModel.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="args">The event arguments containing information about the changed collection of elements.</param>
        private void CheckedBssids_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Mac> args)
        {
            // Reset changes are ignored. Only BSSIDs that appear in exactly one of the old or new
            // lists flip a leaf, so a BSSID present in both counts as no change.
            if ((sender is NotifyingList<Mac>) && (m_RootElement is not null) && (args.Type != NotifyingCollectionChangeType.Reset))
            {
                bool targetOld;
                bool targetNew;
                bool changed;
                bool isSelectionChanged = false;

                foreach (TreeGroupViewModel group in m_RootElement.Items)
                {
                    changed = false;

                    foreach (TreeLeafViewModel leaf in group.Items)
                    {
                        targetOld = args.OldElements.Contains(leaf.Prototype.Bssid);
                        targetNew = args.NewElements.Contains(leaf.Prototype.Bssid);

                        if (targetOld && !targetNew)
                        {
                            leaf.UpdateIsChecked(false);

                            changed = true;
                        }

                        if (targetNew && !targetOld)
                        {
                            leaf.UpdateIsChecked(true);

                            changed = true;
                        }
                    }

                    // A group's checked state is recomputed only when one of its leaves changed.
                    // The root and the SelectionChanged event follow once, after all groups are
                    // done.
                    if (changed)
                    {
                        group.UpdateIsChecked();

                        isSelectionChanged = true;
                    }
                }

                if (isSelectionChanged)
                {
                    m_RootElement.UpdateIsChecked();

                    OnSelectionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Handles the event when data points are updated in the survey.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="args">The event arguments.</param>
        private void Snapshot_DataPointsUpdated(object sender, EventArgs args)
        {
            m_AccessPointDescriptions.Clear();
            m_AccessPointDescriptions.AddRange(m_Parent.Prototype.AccessPointDescriptions.Values);

            m_ChannelsViewModel.Refresh();
        }

        /// <summary>
        /// This method is event handler for the PropertyChanged event of the SurveyDisplaySettings. It is called when a property of the survey display settings changes.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="args">The event arguments containing the information about the event.</param>
        private void SurveyDisplaySettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case "SurveyVisualizationTypeCurrent":
                    UpdateTreeViewElementAvailability();
                    break;
                case "SurveyAccessPointGroupingType":
                    // Assigning through the property setters reuses their checks. When a value
                    // echoes back from this view model's own save, it equals the current value and
                    // does nothing.
                    AccessPointGroupingTypeCurrent = m_DisplaySettings.SurveyAccessPointGroupingType;
                    break;
                case "SurveyAccessPointSortingType":
                    AccessPointSortingTypeCurrent = m_DisplaySettings.SurveyAccessPointSortingType;
                    break;
                case "SurveyAccessPointSortingDirectionType":
                    AccessPointSortingDirectionTypeCurrent = m_DisplaySettings.SurveyAccessPointSortingDirectionType;
                    break;
            }
        }
    }
}
