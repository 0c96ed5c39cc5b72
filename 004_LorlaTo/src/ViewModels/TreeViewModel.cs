/*
 * Builds and maintains a two-level tree of access points (groups, then leaves) for one snapshot,
 * plus a channels view model that shares the same description list. UpdateRootElement rebuilds the
 * whole tree from the snapshot's access point descriptions under the current grouping mode and is
 * rerun whenever the grouping or custom group membership changes. Sorting changes are pushed into
 * the existing tree instead of rebuilding it. Handlers on the snapshot, its checked BSSID list and
 * the app settings keep the current leaf, check marks and enablement in step with the data. The
 * subscriptions made in the constructor stay until Dispose removes them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using BaseFramework.Controls;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Helpers;
using BaseFramework.Core.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels;

public class TreeViewModel : ViewModel, IDisposable
{
    private bool m_IsDisposed;
    private readonly SnapshotViewModel m_Parent;
    private TreeRootViewModel m_RootElement;
    /// <summary>
    /// Either a group or a leaf view model, or null; the Current setter keeps its IsCurrent flag
    /// and the snapshot's current description in sync.
    /// </summary>
    private ViewModel m_Current;
    private AccessPointGroupingType m_AccessPointGroupingTypeCurrent;
    private SortingRule<AccessPointSortingType> m_SortingRule;
    private readonly List<AccessPointDescription> m_AccessPointDescriptions;
    private readonly ChannelsViewModel m_ChannelsViewModel;

    public event EventHandler SelectionChanged;

    public SnapshotViewModel Parent => m_Parent;

    public TreeRootViewModel RootElement
    {
        get => m_RootElement;
        private set
        {
            if (!ReferenceEquals(m_RootElement, value))
            {
                m_RootElement = value;
                RaisePropertyChangedEvent("RootElement");
            }
        }
    }

    public ViewModel Current
    {
        get => m_Current;
        set
        {
            if (!ReferenceEquals(m_Current, value))
            {
                // The outgoing element is cleared first; for a leaf this also clears the
                // snapshot's current description, so only the incoming leaf's prototype is left
                // set afterwards.
                switch (m_Current)
                {
                    case TreeGroupViewModel treeGroup:
                        treeGroup.IsCurrent = false;
                        break;
                    case TreeLeafViewModel treeLeaf:
                        treeLeaf.IsCurrent = false;
                        m_Parent.Prototype.AccessPointDescriptionCurrent = null;
                        break;
                }

                m_Current = value;

                // Groups only get the IsCurrent flag; only a leaf pushes its description to the
                // snapshot as the current one.
                switch (m_Current)
                {
                    case TreeGroupViewModel treeGroup:
                        treeGroup.IsCurrent = true;
                        break;
                    case TreeLeafViewModel treeLeaf:
                        treeLeaf.IsCurrent = true;
                        m_Parent.Prototype.AccessPointDescriptionCurrent = treeLeaf.Prototype;
                        break;
                }

                RaisePropertyChangedEvent("Current");
            }
        }
    }

    public AccessPointGroupingType AccessPointGroupingTypeCurrent
    {
        get => m_AccessPointGroupingTypeCurrent;
        set
        {
            // Undefined values and the Max sentinel are rejected with an exception rather than
            // ignored.
            if (!Enum.IsDefined(typeof(AccessPointGroupingType), value) || value == AccessPointGroupingType.Max)
            {
                throw new PropertyAssignmentException(value, "AccessPointGroupingTypeCurrent");
            }

            // A value that is equal, or that the feature check refuses for this project, leaves
            // the grouping unchanged without any error or notification.
            if (m_AccessPointGroupingTypeCurrent != value && Root.Default.Features.AccessPointGroupingEdit(true, m_Parent.Prototype.Parent.Parent.IsSample, value))
            {
                m_AccessPointGroupingTypeCurrent = value;
                RaisePropertyChangedEvent("AccessPointGroupingTypeCurrent");
                // AccessPointGroupingTypeValue is derived from the grouping, so its label is
                // announced as changed too.
                RaisePropertyChangedEvent("AccessPointGroupingTypeValue");

                // Grouping defines the group keys and leaf texts, so the whole tree has to be
                // rebuilt.
                UpdateRootElement();
            }
        }
    }

    public string AccessPointGroupingTypeValue
    {
        get
        {
            // Maps each grouping to its menu label; a grouping not listed here yields an empty
            // name. For Vendor the result is Doc.GroupBy, a space, then Doc.MenuItem_Vendor.
            var groupingTypeName = ((m_AccessPointGroupingTypeCurrent != AccessPointGroupingType.Custom) ? ((m_AccessPointGroupingTypeCurrent != AccessPointGroupingType.SsidNetworkName) ? ((m_AccessPointGroupingTypeCurrent != AccessPointGroupingType.Vendor) ? ((m_AccessPointGroupingTypeCurrent != AccessPointGroupingType.Channel) ? ((m_AccessPointGroupingTypeCurrent != AccessPointGroupingType.Band) ? ((m_AccessPointGroupingTypeCurrent != AccessPointGroupingType.PhyTypes) ? ((m_AccessPointGroupingTypeCurrent != AccessPointGroupingType.SecurityTypes) ? string.Empty : Doc.MenuItem_SecurityTypes) : Doc.MenuItem_PhyTypes) : Doc.MenuItem_Band) : Doc.MenuItem_Channel) : Doc.MenuItem_Vendor) : Doc.MenuItem_SsidNetworkName) : Doc.MenuItem_Custom);

            return Doc.GroupBy + " " + groupingTypeName;
        }
    }

    public AccessPointSortingType AccessPointSortingTypeCurrent
    {
        get => m_SortingRule.Sort;

        set
        {
            if (m_SortingRule.Sort != value)
            {
                m_SortingRule.Sort = value;
                RaisePropertyChangedEvent("AccessPointSortingTypeCurrent");

                // Sorting only reorders the existing tree, so the new rule is pushed into it
                // without a rebuild.
                UpdateSortDescriptions();
            }
        }
    }

    public SortingDirectionType AccessPointSortingDirectionTypeCurrent
    {
        get => m_SortingRule.Direction;

        set
        {
            if (m_SortingRule.Direction != value)
            {
                m_SortingRule.Direction = value;
                RaisePropertyChangedEvent("AccessPointSortingDirectionTypeCurrent");

                UpdateSortDescriptions();
            }
        }
    }

    public ChannelsViewModel ChannelsViewModel => m_ChannelsViewModel;

    public ICommand AddCustomGroupCommand
    {
        get
        {
            return Cmd.Create(
                operation: () =>
                {
                    if (!m_IsDisposed)
                    {
                        // The group is added to the snapshot's data first; the tree is rebuilt
                        // afterwards so that a view model exists for it.
                        var group = m_Parent.Prototype.CreateAccessPointGroup(DocHelper.GetDefaultUserAccessPointGroupName());
                        group.MarkAsCompleted();

                        UpdateRootElement();

                        // The new group is found by name. No group has that name when the tree is
                        // not in Custom grouping, and then nothing is put into rename mode.
                        var groupViewModel = m_RootElement.Groups.FirstOrDefault(o => o.NameViewModel.Name == group.Name);
                        if (groupViewModel != null)
                        {
                            // Puts the newly made group's name straight into edit mode.
                            groupViewModel.NameViewModel.IsRenameEnabled = true;
                        }
                    }
                },
                condition: () =>
                {
                    return !m_IsDisposed;
                });
        }
    }

    public IEnumerable<string> TargetCustomGroupNames
    {
        get
        {
            // Doc.Ungrouped is offered as an extra target; since no custom group has that name,
            // MoveToGroup then removes the BSSIDs from every group.
            return m_Parent.Prototype.AccessPointGroups.Select(o => o.Name).Append(Doc.Ungrouped);
        }
    }

    public ICommand MoveCheckedToGroupCommand
    {
        get
        {
            return Cmd.Create<string>(
                operation: (target) =>
                {
                    if (!m_IsDisposed && m_RootElement != null)
                    {
                        // Leaves already in the target group are skipped; only checked leaves
                        // elsewhere are moved.
                        var bssids = m_RootElement.Groups.Where(o => o.NameViewModel.Name != target).SelectMany(o => o.Leafs).Where(o => o.IsChecked).Select(o => o.Prototype.Bssid);
                        MoveToGroup(bssids, target);

                        UpdateRootElement();
                    }
                },
                condition: (target) =>
                {
                    // Mirrors the filter of the operation, so the command is available only when
                    // at least one checked leaf sits outside the target.
                    return !m_IsDisposed && m_RootElement != null && m_RootElement.Groups.Where(o => o.NameViewModel.Name != target).SelectMany(o => o.Leafs).Any(o => o.IsChecked);
                });
        }
    }

    public ICommand ExpandAllCommand
    {
        get
        {
            return Cmd.Create(
                operation: () =>
                {
                    if (!m_IsDisposed)
                    {
                        foreach (var groupViewModel in m_RootElement.Groups)
                        {
                            groupViewModel.IsExpanded = true;
                        }
                    }
                },
                condition: () =>
                {
                    // Enabled only while at least one group is still collapsed.
                    return !m_IsDisposed && m_RootElement != null && m_RootElement.Groups.Any(o => !o.IsExpanded);
                });
        }
    }

    public ICommand CollapseAllCommand
    {
        get
        {
            return Cmd.Create(
                operation: () =>
                {
                    if (!m_IsDisposed)
                    {
                        foreach (var groupViewModel in m_RootElement.Groups)
                        {
                            groupViewModel.IsExpanded = false;
                        }
                    }
                },
                condition: () =>
                {
                    // Enabled only while at least one group is still expanded.
                    return !m_IsDisposed && m_RootElement != null && m_RootElement.Groups.Any(o => o.IsExpanded);
                });
        }
    }

    public TreeViewModel(SnapshotViewModel parent)
    {
        if (parent == null)
        {
            throw new ParameterException(nameof(parent), parent);
        }

        m_IsDisposed = false;

        m_Parent = parent;
        m_RootElement = null;
        m_Current = null;

        // A new tree starts grouped by SSID and sorted by the default key in ascending order.
        m_AccessPointGroupingTypeCurrent = AccessPointGroupingType.SsidNetworkName;

        m_SortingRule = new SortingRule<AccessPointSortingType>(AccessPointSortingType.Default, SortingDirectionType.Ascending);
        // A private copy of the descriptions; this same list instance is handed to the channels
        // view model and later refilled in place.
        m_AccessPointDescriptions = new List<AccessPointDescription>(m_Parent.Prototype.AccessPointDescriptions.Values);
        m_ChannelsViewModel = new ChannelsViewModel(m_AccessPointDescriptions)
        {
            Snapshot = m_Parent.Prototype
        };

        m_Parent.Prototype.PropertyChanged += Snapshot_PropertyChanged;
        m_Parent.Prototype.CheckedBssids.Changed += CheckedBssids_Changed;
        m_Parent.Prototype.DataPointsUpdated += Snapshot_DataPointsUpdated;

        m_ChannelsViewModel.CanSelect += ChannelsViewModel_CanSelect;
        // AppSettings.Default outlives this view model, so Dispose has to remove this handler
        // again.
        AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;

        // The first tree is built only after all handlers are attached.
        UpdateRootElement();
    }

    public void Dispose()
    {
        if (!m_IsDisposed)
        {
            // Handlers are detached in reverse order of attaching, and the current tree is
            // disposed; calling Dispose again does nothing.
            AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
            m_ChannelsViewModel.CanSelect -= ChannelsViewModel_CanSelect;

            m_Parent.Prototype.DataPointsUpdated -= Snapshot_DataPointsUpdated;
            m_Parent.Prototype.CheckedBssids.Changed -= CheckedBssids_Changed;
            m_Parent.Prototype.PropertyChanged -= Snapshot_PropertyChanged;

            m_RootElement?.Dispose();

            m_IsDisposed = true;
        }
    }

    public void UpdateRootElement()
    {
        // The old tree is disposed before a new one is built; its leaves are not reused, so the
        // current element must be looked up again at the end.
        m_RootElement?.Dispose();

        var map = new Dictionary<string, List<TreeLeafViewModel>>();

        // Counts checked access points that passed the feature check so far; a checked BSSID whose
        // next count is refused is unchecked in the snapshot.
        var num = 0;
        // 1. Populating of map
        foreach (var description in m_Parent.Prototype.AccessPointDescriptions.Values)
        {
            if (m_Parent.Prototype.CheckedBssids.Contains(description.Bssid))
            {
                if (Root.Default.Features.AccessPointView(false, m_Parent.Prototype.Parent.Parent.IsSample, num + 1))
                {
                    num++;
                }
                else
                {
                    m_Parent.Prototype.CheckedBssids.Remove(description.Bssid);
                }
            }

            // 1st level key value
            var groupApName = m_AccessPointGroupingTypeCurrent switch
            {
                AccessPointGroupingType.Custom => GetGroupNameForCustomGroupType(description.Bssid),
                AccessPointGroupingType.SsidNetworkName => description.IsHidden ? Doc.HiddenSsid : description.Ssid,
                AccessPointGroupingType.Vendor => description.Bssid.VendorName ?? Doc.Unknown,
                AccessPointGroupingType.Channel => ((description.Channel.Band != BandType.Unknown) ? $"{description.Channel.BaseNumber} ({description.Channel.Band.Format(Doc.App_GHz)})" : Doc.Unknown),
                AccessPointGroupingType.Band => ((description.Channel.Band != BandType.Unknown) ? description.Channel.Band.Format(Doc.App_GHz) : Doc.Unknown),
                AccessPointGroupingType.PhyTypes => description.PhyTypes.Format(Doc.Unknown),
                AccessPointGroupingType.SecurityTypes => description.SecurityTypes.Format(Doc.Unknown),
                _ => string.Empty
            };

            // 2nd level key value
            var ssid = description.IsHidden ? Doc.HiddenSsid : description.Ssid;

            // In SSID grouping the group already names the network, so a leaf shows only its
            // BSSID, or Doc.NoValue for a default BSSID. Other groupings show "ssid / bssid", or
            // just the SSID when the BSSID is default.
            var groupedSsid = m_AccessPointGroupingTypeCurrent switch
            {
                AccessPointGroupingType.Custom or AccessPointGroupingType.Vendor or AccessPointGroupingType.Channel or AccessPointGroupingType.Band or AccessPointGroupingType.PhyTypes or AccessPointGroupingType.SecurityTypes => description.Bssid.IsDefault ? ssid : $"{ssid} / {description.Bssid}",

                AccessPointGroupingType.SsidNetworkName => (!description.Bssid.IsDefault) ? description.Bssid.ToString() : Doc.NoValue,

                _ => string.Empty
            };

            // Group keys are plain strings, so access points with equal key text share one group.
            if (!map.TryGetValue(groupApName, out var list))
            {
                // Capacity is the total description count, an upper bound for any one group.
                list = new List<TreeLeafViewModel>(m_Parent.Prototype.AccessPointDescriptions.Count);

                map.Add(groupApName, list);
            }

            // 2nd level register
            list.Add(new TreeLeafViewModel(this, description.Bssid, groupedSsid));
        }

        // In SSID grouping, networks with a single access point are gathered into one Ungrouped
        // group, so that the tree does not fill with one-leaf groups.
        if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.SsidNetworkName)
        {
            var name = Doc.Ungrouped;

            // The Ungrouped group is created up front and dropped again later if it ends up empty.
            if (!map.TryGetValue(name, out var ungrouped))
            {
                ungrouped = new List<TreeLeafViewModel>(m_Parent.Prototype.AccessPointDescriptions.Count);
                map.Add(name, ungrouped);
            }

            // Groups holding a single item are moved into the Ungrouped group
            {
                foreach (var pair in map)
                {
                    // Example: SSID "Home" with three BSSIDs and "Cafe" with one. The Cafe leaf is
                    // disposed, rebuilt under Ungrouped with the text "Cafe / bssid", and the Cafe
                    // list is left empty.
                    if (pair.Value.Count == 1)
                    {
                        var description = pair.Value[0].Prototype;
                        pair.Value[0].Dispose();

                        var ssid = description.IsHidden ? Doc.HiddenSsid : description.Ssid;
                        var leafText = description.Bssid.IsDefault ? ssid : $"{ssid} / {description.Bssid}";
                        ungrouped.Add(new TreeLeafViewModel(this, description.Bssid, leafText));
                        pair.Value.RemoveAt(0);
                    }
                }

                // Empty keys are collected first and removed afterwards, because the dictionary
                // cannot be changed while it is being enumerated.
                var emptyKeys = new List<string>(map.Count);

                foreach (var pair in map)
                {
                    {
                        if (pair.Value.Count == 0)
                        {
                            emptyKeys.Add(pair.Key);
                        }
                    }
                }

                foreach (var key in emptyKeys)
                {
                    map.Remove(key);
                }
            }
        }
        else if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.Custom)
        {
            // Step to create groups without access points

            foreach (var accessPointGroup in m_Parent.Prototype.AccessPointGroups)
            {
                // Custom groups without any member still get an empty list here, so they appear in
                // the tree and can receive leaves.
                if (!map.TryGetValue(accessPointGroup.Name, out var list))
                {
                    list = new List<TreeLeafViewModel>(m_Parent.Prototype.AccessPointDescriptions.Count);
                    map.Add(accessPointGroup.Name, list);
                }
            }
        }

        // TreeLeafs Tree
        var groups = new List<TreeGroupViewModel>(map.Count);
        foreach (var pair in map)
        {
            // 3.2 Add TreeGroups to TreeRoot
            TreeGroupViewModel item;

            // In Custom mode every key other than Ungrouped came from a custom group name, so
            // First finds the model group that the group view model binds to.
            if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.Custom && pair.Key != Doc.Ungrouped)
            {
                item = new TreeGroupViewModel(this, m_Parent.Prototype.AccessPointGroups.First((AccessPointGroup m) => m.Name == pair.Key), pair.Value, m_SortingRule);
            } else 
            {
                item = new TreeGroupViewModel(this, pair.Key, pair.Value, m_SortingRule);
            } 
            groups.Add(item);
        }

        RootElement = new TreeRootViewModel(this, groups, m_SortingRule);

        // The leaves are new instances, so the current element is looked up again and availability
        // is reapplied to them.
        UpdateCurrent();
        UpdateTreeViewElementAvailability();
    }


    public void UpdateSortDescriptions()
    {
        if (m_RootElement != null)
        {
            // The rule is set on the root and on every group, so both the group order and the leaf
            // order follow it.
            m_RootElement.SortingRule = m_SortingRule;

            foreach (var groupViewModel in m_RootElement.Groups)
            {
                groupViewModel.SortingRule = m_SortingRule;
            }
        }
    }

    public void UpdateTreeViewValues(WgPack weight)
    {
        if (m_RootElement != null)
        {
            // The parameter type is read once from the visualization setting and applied to every
            // leaf.
            var parameterType = AppSettings.Default.SurveyVisualizationTypeCurrent.GetParameterType();

            foreach (var groupViewModel in m_RootElement.Groups)
            {
                foreach (var leaf in groupViewModel.Leafs)
                {
                    leaf.UpdateValue(weight, parameterType);
                }
            }
        }
    }

    public void UpdateTreeViewElementAvailability()
    {
        if (m_RootElement != null)
        {
            foreach (var groupViewModel in m_RootElement.Groups)
            {
                foreach (var leaf in groupViewModel.Leafs)
                {
                    // Leaves are updated before their group, so the group's own state is computed
                    // from fresh leaf states.
                    leaf.UpdateIsEnabled(AppSettings.Default.SurveyVisualizationTypeCurrent);
                }

                groupViewModel.UpdateIsEnabled();
            }
        }
    }

    public bool IsAnyAvailableElementChecked()
    {
        if (m_RootElement != null)
        {
            // Only leaves that are both enabled and checked count; a checked but disabled leaf is
            // ignored.
            return m_RootElement.Groups.SelectMany(o => o.Leafs).Any(o => o.IsEnabled && o.IsChecked);
        }

        return false;
    }

    public void UpdateAliases()
    {
        if (m_RootElement != null)
        {
            foreach (var groupViewModel in m_RootElement.Groups)
            {
                foreach (var leaf in groupViewModel.Leafs)
                {
                    leaf.UpdateAlias();
                }
            }
        }
    }

    /// <summary>
    /// Returns the name of the first custom group that contains the BSSID, or Doc.Ungrouped when no
    /// group contains it.
    /// </summary>
    private string GetGroupNameForCustomGroupType(Mac bssid)
    {
        var result = Doc.Ungrouped;

        foreach (var accessPointGroup in m_Parent.Prototype.AccessPointGroups)
        {
            if (accessPointGroup.Bssids.Contains(bssid))
            {
                result = accessPointGroup.Name;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// The BSSID is removed from every group not named target and added to the named one if it is
    /// missing. A null target, or one matching no group, leaves the BSSID in no group, which shows
    /// as Ungrouped.
    /// </summary>
    public void MoveToGroup(Mac bssid, string target = null)
    {
        foreach (var accessPointGroup in m_Parent.Prototype.AccessPointGroups)
        {
            if (accessPointGroup.Name != target)
            {
                accessPointGroup.Bssids.Remove(bssid);
            }
            else if (!accessPointGroup.Bssids.Contains(bssid))
            {
                accessPointGroup.Bssids.Add(bssid);
            }
        }
    }

    /// <summary>
    /// Moves each BSSID in turn; the tree is not rebuilt here, so callers must run
    /// UpdateRootElement afterwards.
    /// </summary>
    public void MoveToGroup(IEnumerable<Mac> bssids, string target = null)
    {
        foreach (var bssid in bssids)
        {
            MoveToGroup(bssid, target);
        }
    }

    private void UpdateCurrent()
    {
        var currentAccessPointDescription = m_Parent.Prototype.AccessPointDescriptionCurrent;
        // The leaf is matched by reference to the snapshot's current description; without a match,
        // or with no current description, Current becomes null.
        Current = (currentAccessPointDescription != null) ? m_RootElement.Groups.SelectMany(o => o.Leafs).FirstOrDefault((o) => ReferenceEquals(o.Prototype, currentAccessPointDescription)) : null;
    }

    private void OnSelectionChanged(EventArgs args)
    {
        SelectionChanged?.Invoke(this, args);
    }

    private void ChannelsViewModel_CanSelect(object sender, CanSelectByOptionEventArgs args)
    {
        // The channels view model asks whether selecting args.Count access points is allowed, and
        // the same feature check as in UpdateRootElement decides.
        args.IsAllowed = Root.Default.Features.AccessPointView(true, m_Parent.Prototype.Parent.Parent.IsSample, args.Count);
    }

    private void Snapshot_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
    {
        // Only a change of the snapshot's current description moves the tree's current element.
        if (sender is Snapshot && args.PropertyName == "AccessPointDescriptionCurrent")
        {
            UpdateCurrent();
        }
    }

    private void CheckedBssids_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Mac> args)
    {
        // Changes of type Remove are skipped, including removals made by UpdateRootElement while
        // it enforces the checked limit.
        if (sender is NotifyingList<Mac> && args.Type != NotifyingCollectionChangeType.Remove)
        {
            var isAnyGroupChanged = false;

            foreach (TreeGroupViewModel group in m_RootElement.Items)
            {
                var isGroupChanged = false;

                foreach (TreeLeafViewModel leaf in group.Items)
                {
                    // A leaf whose BSSID is in both the old and the new elements keeps its state;
                    // only leaves that changed are flipped.
                    var wasChecked = args.OldElements.Contains(leaf.Prototype.Bssid);
                    var isChecked = args.NewElements.Contains(leaf.Prototype.Bssid);

                    if (wasChecked && !isChecked)
                    {
                        leaf.UpdateIsChecked(value: false);
                        isGroupChanged = true;
                    }

                    if (isChecked && !wasChecked)
                    {
                        leaf.UpdateIsChecked(value: true);
                        isGroupChanged = true;
                    }
                }

                // A group, and then the root, recompute their aggregate check state only when
                // something below them changed.
                if (isGroupChanged)
                {
                    group.UpdateIsChecked();
                    isAnyGroupChanged = true;
                }
            }

            if (isAnyGroupChanged)
            {
                m_RootElement.UpdateIsChecked();
                // SelectionChanged is raised once per batch, and only if at least one leaf
                // changed.
                OnSelectionChanged(EventArgs.Empty);
            }
        }
    }

    private void Snapshot_DataPointsUpdated(object sender, EventArgs args)
    {
        // Refilled in place rather than replaced, so the instance given to the channels view model
        // at construction is the one updated before Refresh.
        m_AccessPointDescriptions.Clear();
        m_AccessPointDescriptions.AddRange(m_Parent.Prototype.AccessPointDescriptions.Values);
        m_ChannelsViewModel.Refresh();
    }

    private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
    {
        // Only a change of visualization type affects which tree elements are enabled.
        if (sender is AppSettings && args.PropertyName == "SurveyVisualizationTypeCurrent")
        {
            UpdateTreeViewElementAvailability();
        }
    }
}
