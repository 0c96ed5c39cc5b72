/*
 * Builds the tree of predictive access-point groups for one snapshot and keeps it in step with
 * that snapshot's routers and bands. On each rebuild every band becomes one element view model.
 * Elements are bucketed into group view models by a key taken from the current grouping mode, and
 * the whole root element is replaced, with the highlighted item carried over by prototype.
 * Handlers on the router list, each band list, each router and each band trigger either a full
 * rebuild or a refresh, and m_RouterBands mirrors every band for the channels view model. The
 * highlighted element, the highlighted router and each router's BandCurrent are written together
 * so the tree, the map-side selection and the parent view model agree, while Custom grouping also
 * edits the snapshot's access-point groups by moving BSSIDs between them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using BaseFramework.Controls;
using BaseFramework.Core.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Base.Entities;
using BaseFramework.ViewModels;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Base.Misc;

using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources;
using Strings = LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// Orders tree items through its own IComparer implementation and passes itself to each group
    /// and root view model it builds. Dispose must be called to detach the app-settings and
    /// snapshot handlers that the constructor and the Snapshot setter attach.
    /// </summary>
    public class PredictiveAccessPointListViewModel : ViewModel,
        IComparer<TreeElementViewModel>, IDisposable
    {
        /// <summary>
        /// Set last in Dispose. Once true, the guarded members throw ObjectDisposedException and
        /// the command conditions report false.
        /// </summary>
        private bool m_IsDisposed;
        private readonly SnapshotViewModel m_Parent;
        /// <summary>
        /// Changed only through the Snapshot setter and Dispose, so the handlers on its routers and
        /// bands are attached and detached in step with it.
        /// </summary>
        private Snapshot m_Snapshot;
        /// <summary>
        /// Written directly rather than through a property, so highlight changes can move it
        /// without raising notifications. Clearing the highlight to null leaves it set.
        /// </summary>
        private Router m_HighlightedRouter;
        private PredictiveRootElementViewModel m_RootElement;
        /// <summary>
        /// Holds a group view model, an element view model from the current tree, or null. Its type
        /// decides InfoPanelTypeCurrent and how a rebuild carries the highlight over to the new
        /// tree.
        /// </summary>
        private TreeElementViewModel m_HighlightedElement;
        private AccessPointGroupingType m_AccessPointGroupingTypeCurrent;
        /// <summary>
        /// Backing collection for TargetCustomGroupNames. It is refilled only while grouping is
        /// Custom and a snapshot is set, and otherwise keeps its last contents.
        /// </summary>
        private readonly ObservableCollection<string> m_TargetGroupNames;
        /// <summary>
        /// Holds both the sort key and its direction. Each sorting setter replaces it with a new
        /// rule that copies the half it does not change.
        /// </summary>
        private SortingRule<AccessPointSortingType> m_PredictiveAccessPointSortingRuleCurrent;
        /// <summary>
        /// Every band of every router in the snapshot, kept in step by the Snapshot setter and the
        /// collection handlers. It is the list handed to the channels view model, and each change
        /// to it in those places is followed by that view model's Refresh.
        /// </summary>
        private readonly List<RouterBand> m_RouterBands;
        /// <summary>
        /// Its selection events suspend and resume this view model's selection notification, so one
        /// channel selection raises one SelectionChanged.
        /// </summary>
        private readonly ChannelsViewModel m_ChannelsViewModel;

        /// <summary>
        /// Raised when the tree's item selection changes, once after a channel selection ends, and
        /// after a router group is removed.
        /// </summary>
        public event EventHandler SelectionChanged;

        public Snapshot Snapshot
        {
            get { return m_Snapshot; }
            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }
                if (m_Snapshot != value)
                {
                    // Every handler that was attached for the old snapshot is detached here, so
                    // its routers and bands stop driving this view model once it is replaced.
                    if (m_Snapshot != null)
                    {
                        // Cleared before the new bands are added, so the shared list never mixes
                        // bands from two snapshots.
                        m_RouterBands.Clear();
                        m_Snapshot.Routers.Changed -= Routers_Changed;

                        foreach (var router in m_Snapshot.Routers)
                        {
                            router.Bands.Changed -= RouterBands_Changed;
                            router.PropertyChanged -= Router_PropertyChanged;

                            foreach (var band in router.Bands)
                            {
                                band.PropertyChanged -= RouterBand_PropertyChanged;
                            }
                        }
                    }

                    // The highlight is cleared while m_Snapshot still points at the old snapshot.
                    // The setter may write HighlightedRouter, so it must act on the snapshot the
                    // highlight came from.
                    HighlightedElement = null;
                    m_Snapshot = value;

                    // Handlers go on the router list, on each router's band list, on each router
                    // and on each band, so that adds, removals, replacements and property edits
                    // all reach this view model.
                    if (m_Snapshot != null)
                    {
                        m_Snapshot.Routers.Changed += Routers_Changed;

                        foreach (var router in m_Snapshot.Routers)
                        {
                            router.Bands.Changed += RouterBands_Changed;
                            router.PropertyChanged += Router_PropertyChanged;

                            foreach (var band in router.Bands)
                            {
                                m_RouterBands.Add(band);
                                band.PropertyChanged += RouterBand_PropertyChanged;
                            }
                        }
                    }

                    RaisePropertyChangedEvent(() => Snapshot);
                    // The channels view model is refreshed only after m_RouterBands has been
                    // refilled, and the tree is rebuilt last. Assigning null leaves an empty tree
                    // with no groups.
                    m_ChannelsViewModel.Refresh();
                    UpdateRootElement();
                }
            }
        }
        public PredictiveRootElementViewModel RootElement
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_RootElement;
            }
            private set
            {
                if (m_RootElement != value)
                {
                    // The previous root is detached and disposed as soon as it is replaced, so
                    // after each rebuild only the current root has the selection handler attached.
                    if (m_RootElement != null)
                    {
                        m_RootElement.ItemSelectionChanged -= RootElement_ItemSelectionChanged;
                        m_RootElement.Dispose();
                    }

                    m_RootElement = value;

                    if (m_RootElement != null)
                    {
                        m_RootElement.ItemSelectionChanged += RootElement_ItemSelectionChanged;
                    }

                    RaisePropertyChangedEvent(() => RootElement);
                }
            }
        }
        public TreeElementViewModel HighlightedElement
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_HighlightedElement;
            }
            // The highlight is pushed into the model. Highlighting a group with a router clears
            // that router's BandCurrent. Highlighting a group with no router clears the
            // HighlightedRouter. Highlighting a band makes it its router's BandCurrent. The owning
            // router then becomes HighlightedRouter, and the snapshot view model's selection follows.
            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                if (m_HighlightedElement != value)
                {
                    // Only the two highlightable kinds carry an IsHighlighted flag; when the old
                    // value is null nothing is cleared.
                    switch (m_HighlightedElement)
                    {
                        case PredictiveAccessPointGroupViewModel g:
                            g.IsHighlighted = false;

                            break;
                        case PredictiveAccessPointGroupElementViewModel e:
                            e.IsHighlighted = false;

                            break;
                    }

                    // The field is set before any BandCurrent write below. If
                    // Router_PropertyChanged runs during that write, it sees the new highlight:
                    // for a group it finds no band highlight to clear, and for a band it finds
                    // this same element, so the setter's equality check ends the re-entry.
                    m_HighlightedElement = value;

                    Router router;

                    switch (m_HighlightedElement)
                    {
                        case PredictiveAccessPointGroupViewModel g:
                            g.IsHighlighted = true;
                            router = g.RouterPrototype;

                            if (router == null)
                            {
                                m_HighlightedRouter = null;
                            }
                            else
                            {
                                // Clearing BandCurrent makes the group as a whole, not one of its
                                // bands, the router's selection.
                                router.BandCurrent = null;
                            }
                            break;
                        case PredictiveAccessPointGroupElementViewModel e:
                            e.IsHighlighted = true;
                            router = e.Prototype.Parent;
                            // Example: highlighting a band of router R sets R.BandCurrent to that
                            // band, and the step below then makes R the HighlightedRouter.
                            router.BandCurrent = e.Prototype;

                            break;
                        // Null or any other item type leaves m_HighlightedRouter as it was, so
                        // clearing the highlight keeps the last router.
                        default:
                            router = null;
                            break;
                    }

                    // Select parent for the band or group
                    if (router != null && m_HighlightedRouter != router)
                    {
                        m_HighlightedRouter = router;
                    }

                    // The parent view model's selection follows every change, including a change
                    // to null.
                    m_Parent.SelectedNetworkTreeElement = m_HighlightedElement;

                    // InfoPanelTypeCurrent depends on the type of the highlight, so it is raised
                    // together with HighlightedElement.
                    RaisePropertyChangedEvent(() => InfoPanelTypeCurrent);
                    RaisePropertyChangedEvent(() => HighlightedElement);
                }
            }
        }
        /// <summary>
        /// The router of the highlighted element, or the one last selected on the map.
        /// </summary>
        public Router HighlightedRouter => m_HighlightedRouter;
        public PredictiveInfoPanelType InfoPanelTypeCurrent
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                // The project-layout setting takes priority over the highlight. Otherwise a group
                // shows group info, a band shows access-point info, and null or another item type
                // shows the empty panel.
                return LorlaTo.AppSettings.Default.IsProjectLayoutChecked ? PredictiveInfoPanelType.ZoneInfo :
                    (m_HighlightedElement is PredictiveAccessPointGroupViewModel ? PredictiveInfoPanelType.AccessPointGroupInfo :
                    (m_HighlightedElement is PredictiveAccessPointGroupElementViewModel ? PredictiveInfoPanelType.AccessPointInfo : PredictiveInfoPanelType.Empty));
            }
        }
        public AccessPointGroupingType AccessPointGroupingTypeCurrent
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_AccessPointGroupingTypeCurrent;
            }
            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                // Values outside the enum, such as an integer cast to it, are rejected before any
                // state changes.
                if (!Enum.IsDefined(typeof(AccessPointGroupingType), value))
                {
                    throw new PropertyAssignmentException(value, "AccessPointGroupingTypeCurrent");
                }

                if (m_AccessPointGroupingTypeCurrent != value)
                {
                    // Renamed handlers exist only on groups built in Custom mode, so they are
                    // detached from the current tree before the new mode rebuilds and disposes it.
                    if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.Custom)
                    {
                        foreach (var g in m_RootElement.Items)
                        {
                            // The Ungrouped group never gets a Renamed handler, so it is skipped
                            // here, matching how they were attached.
                            if (g is PredictiveAccessPointGroupViewModel m && g.NameViewModel.Name != Strings.Doc.Ungrouped)
                            {
                                m.NameViewModel.Renamed -= NameViewModel_Renamed;
                            }
                        }
                    }

                    m_AccessPointGroupingTypeCurrent = value;
                    RaisePropertyChangedEvent(() => AccessPointGroupingTypeCurrent);
                    // The display text depends on the mode, so both properties are raised before
                    // the rebuild.
                    RaisePropertyChangedEvent(() => AccessPointGroupingTypeValue);
                    UpdateRootElement();
                }
            }
        }
        public string AccessPointGroupingTypeValue
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                string groupingTypeName;

                switch (m_AccessPointGroupingTypeCurrent)
                {
                    case AccessPointGroupingType.Custom:
                        groupingTypeName = Strings.Doc.MenuItem_Custom;

                        break;
                    case AccessPointGroupingType.BySsid:
                        groupingTypeName = Strings.Doc.MenuItem_SsidNetworkName;

                        break;
                    case AccessPointGroupingType.ByVendor:
                        groupingTypeName = Strings.Doc.MenuItem_Vendor;

                        break;
                    case AccessPointGroupingType.ByChannel:
                        groupingTypeName = Strings.Doc.MenuItem_Channel;

                        break;
                    case AccessPointGroupingType.ByBand:
                        groupingTypeName = Strings.Doc.MenuItem_Band;

                        break;
                    case AccessPointGroupingType.ByPhyTypes:
                        groupingTypeName = Strings.Doc.MenuItem_PhyTypes;

                        break;
                    case AccessPointGroupingType.BySecurityTypes:
                        groupingTypeName = Strings.Doc.MenuItem_SecurityTypes;

                        break;
                    case AccessPointGroupingType.ByDevice:
                        groupingTypeName = Strings.Doc.MenuItem_Device;
                        break;
                    default:
                        groupingTypeName = string.Empty;

                        break;
                }

                // Example: BySsid yields Strings.Doc.GroupBy, a space and
                // Strings.Doc.MenuItem_SsidNetworkName. A value without a case leaves GroupBy
                // followed by a trailing space.
                return Strings.Doc.GroupBy + " " + groupingTypeName;
            }
        }
        public ICommand AddCustomGroupCommand
        {
            get
            {
                // A new command object is created on each read. Its action adds a group with a
                // default name to the snapshot, rebuilds the tree, and then puts the new group's
                // name into rename mode.
                return Cmd.Create(() =>
                {
                    if (m_IsDisposed)
                    {
                        throw new ObjectDisposedException("Object was disposed.");
                    }

                    var group = m_Snapshot.CreateAccessPointGroup(Strings.DocHelper.GetDefaultUserAccessPointGroupName());
                    group.MarkAsCompleted();

                    // The rebuild is needed because Custom mode creates one tree item per snapshot
                    // group, including groups that hold no bands yet.
                    UpdateRootElement();

                    // The new group is found by name after the rebuild. If a group with the same
                    // name already exists, FirstOrDefault may match that one instead. Outside
                    // custom grouping the new group has no tree item, so nothing is renamed.
                    var element = m_RootElement.Items
                        .Where(o => o.NameViewModel.Name == group.Name)
                        .FirstOrDefault();

                    if (element != null)
                    {
                        element.NameViewModel.IsRenameEnabled = true;
                    }
                });
            }
        }
        public ReadOnlyObservableCollection<string> TargetCustomGroupNames
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                // A new read-only wrapper is returned on each read, but it wraps the same backing
                // collection, so later changes made by UpdateTargetGroupNames show through any
                // wrapper handed out earlier.
                return new ReadOnlyObservableCollection<string>(m_TargetGroupNames);
            }
        }
        public ICommand MoveCheckedAccessPointsToCustomGroupCommand
        {
            get
            {
                // The command parameter is the name of the target group, passed unchanged to
                // MoveToGroup.
                return Cmd.Create<string>(Operation, Condition);

                void Operation(string target)
                {
                    if (m_IsDisposed)
                    {
                        throw new ObjectDisposedException("Object was disposed.");
                    }

                    if (m_RootElement != null)
                    {
                        // Only the two levels under the root are scanned, and every top-level item
                        // is cast to a group view model. A band counts only when IsChecked is
                        // true, not when it is null or false.
                        List<Mac> checkedBssids = new List<Mac>();

                        foreach (var group in m_RootElement.Items)
                        {
                            foreach (var element in ((PredictiveAccessPointGroupViewModel)group).Items)
                            {
                                if (element.IsChecked.HasValue)
                                {
                                    if (element.IsChecked.Value)
                                    {
                                        checkedBssids.Add(((PredictiveAccessPointGroupElementViewModel)element).Prototype.Bssid);
                                    }
                                }
                            }
                        }

                        // Example: with groups G1 and G2 and target G2, each checked BSSID is
                        // removed from G1 and added once to G2. A target name that no group holds
                        // strips the BSSIDs from every group, so in Custom mode they land in
                        // Ungrouped after the rebuild.
                        MoveToGroup(m_Snapshot, checkedBssids, target);
                        UpdateRootElement();
                    }
                }

                // Enabled as soon as any band in the tree is checked. The break only leaves the
                // inner loop, but result stays true for the rest of the scan.
                bool Condition(string target)
                {
                    bool result = false;

                    if (!m_IsDisposed && m_RootElement != null)
                    {
                        foreach (var group in m_RootElement.Items)
                        {
                            foreach (var element in ((PredictiveAccessPointGroupViewModel)group).Items)
                            {
                                if (element.IsChecked.HasValue)
                                {
                                    if (element.IsChecked.Value)
                                    {
                                        result = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    return result;
                }
            }
        }
        public AccessPointSortingType PredictiveAccessPointSortingTypeCurrent
        {
            get
            {
                return m_PredictiveAccessPointSortingRuleCurrent.Sort;
            }
            set
            {
                // Only the key changes and the direction is copied from the current rule. The
                // existing tree is refreshed rather than rebuilt.
                if (m_PredictiveAccessPointSortingRuleCurrent.Sort != value)
                {
                    m_PredictiveAccessPointSortingRuleCurrent = new SortingRule<AccessPointSortingType>(value, m_PredictiveAccessPointSortingRuleCurrent.Direction);
                    RaisePropertyChangedEvent(() => PredictiveAccessPointSortingTypeCurrent);

                    if (m_RootElement != null)
                    {
                        m_RootElement.RefreshItems();
                    }
                }
            }
        }
        public SortingDirectionType PredictiveAccessPointSortingDirectionTypeCurrent
        {
            get
            {
                return m_PredictiveAccessPointSortingRuleCurrent.Direction;
            }
            set
            {
                // Only the direction changes and the key is copied from the current rule. The
                // existing tree is refreshed rather than rebuilt.
                if (m_PredictiveAccessPointSortingRuleCurrent.Direction != value)
                {
                    m_PredictiveAccessPointSortingRuleCurrent = new SortingRule<AccessPointSortingType>(m_PredictiveAccessPointSortingRuleCurrent.Sort, value);
                    RaisePropertyChangedEvent(() => PredictiveAccessPointSortingDirectionTypeCurrent);

                    if (m_RootElement != null)
                    {
                        m_RootElement.RefreshItems();
                    }
                }
            }
        }
        public ChannelsViewModel ChannelsViewModel
        {
            get
            {
                return m_ChannelsViewModel;
            }
        }

        public ICommand ExpandAllCommand
        {
            get
            {
                return Cmd.Create(Operation, Condition);

                void Operation()
                {
                    if (!m_IsDisposed)
                    {
                        // Only top-level groups are expanded; nested items keep their current
                        // state.
                        foreach (var item in m_RootElement.Items)
                        {
                            item.IsExpanded = true;
                        }
                    }
                }
                bool Condition()
                {
                    // Enabled only when a tree exists and at least one top-level group is
                    // collapsed.
                    return !m_IsDisposed && m_RootElement != null && m_RootElement.Items.Any(o => !o.IsExpanded);
                }
            }
        }
        public ICommand CollapseAllCommand
        {
            get
            {
                return Cmd.Create(Operation, Condition);

                void Operation()
                {
                    if (!m_IsDisposed)
                    {
                        // Only top-level groups are collapsed; nested items keep their current
                        // state.
                        foreach (var item in m_RootElement.Items)
                        {
                            item.IsExpanded = false;
                        }
                    }
                }
                bool Condition()
                {
                    // Enabled only when a tree exists and at least one top-level group is
                    // expanded.
                    return !m_IsDisposed && m_RootElement != null && m_RootElement.Items.Any(o => o.IsExpanded);
                }
            }
        }

        public PredictiveAccessPointListViewModel(SnapshotViewModel parent)
        {
            m_IsDisposed = false;
            m_Parent = parent;
            m_Snapshot = null;
            m_RootElement = null;
            m_HighlightedElement = null;
            // Starts grouped by device and sorted ascending by RSSI. ByRssi has no case in
            // Compare, so bands initially fall through to the SSID and then BSSID tie-breaks.
            m_AccessPointGroupingTypeCurrent = AccessPointGroupingType.ByDevice;
            m_TargetGroupNames = new ObservableCollection<string>();
            m_PredictiveAccessPointSortingRuleCurrent = new SortingRule<AccessPointSortingType>(AccessPointSortingType.ByRssi, SortingDirectionType.Ascending);
            m_RouterBands = new List<RouterBand>();
            // m_RouterBands is created before the channels view model, so that view model receives
            // the list the Snapshot setter fills later.
            m_ChannelsViewModel = new ChannelsViewModel(m_RouterBands);
            m_ChannelsViewModel.CanSelect += ChannelsViewModel_CanSelect;
            m_ChannelsViewModel.BeginSelect += ChannelsViewModel_BeginSelect;
            m_ChannelsViewModel.EndSelect += ChannelsViewModel_EndSelect;
            LorlaTo.AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
            // An empty tree is built before the snapshot is assigned, so RootElement exists before
            // any handler can use it. If the parent's prototype is null, the setter sees no change
            // and this empty tree remains.
            UpdateRootElement();
            Snapshot = parent.Prototype;
        }

        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                // Detaches the same handlers as the Snapshot setter. Because m_Snapshot is set to
                // null directly, no highlight, parent-selection or tree change is raised.
                LorlaTo.AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;

                if (m_Snapshot != null)
                {
                    m_Snapshot.Routers.Changed -= Routers_Changed;

                    foreach (var router in m_Snapshot.Routers)
                    {
                        router.Bands.Changed -= RouterBands_Changed;
                        router.PropertyChanged -= Router_PropertyChanged;

                        foreach (var band in router.Bands)
                        {
                            band.PropertyChanged -= RouterBand_PropertyChanged;
                        }
                    }

                    m_Snapshot = null;
                }

                if (m_RootElement != null)
                {
                    m_RootElement.ItemSelectionChanged -= RootElement_ItemSelectionChanged;

                    // Renamed handlers are attached only in Custom mode, so they are detached only
                    // then, with the same Ungrouped exception used when they were attached.
                    if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.Custom)
                    {
                        foreach (var g in m_RootElement.Items)
                        {
                            if (g is PredictiveAccessPointGroupViewModel m && g.NameViewModel.Name != Strings.Doc.Ungrouped)
                            {
                                m.NameViewModel.Renamed -= NameViewModel_Renamed;
                            }
                        }
                    }

                    m_RootElement.Dispose();
                    m_RootElement = null;
                }

                m_HighlightedElement = null;
                m_IsDisposed = true;
            }
        }

        public List<PredictiveAccessPointGroupElementViewModel> GetCheckedAccessPointGroupElements()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            List<PredictiveAccessPointGroupElementViewModel> checkedElements = new List<PredictiveAccessPointGroupElementViewModel>();

            // Walks the whole tree from the root; the helper below decides which nodes are
            // entered.
            GetCheckedAccessPointGroupElement(m_RootElement, checkedElements);

            return checkedElements;
        }

        /// <summary>
        /// Gets the BSSIDs of the checked bands of the snapshot; false when none is checked.
        /// </summary>
        public bool TryGetCheckedInSnapshot(Snapshot snapshot, out IEnumerable<Mac> bssids)
        {
            // ToList runs the query once, so the Any below does not walk the tree again. When
            // nothing matches, bssids is an empty list rather than null.
            bssids = GetCheckedAccessPointGroupElements().Where(o => o.Snapshot == snapshot).Select(o => o.Prototype.Bssid).ToList();

            return bssids.Any();
        }

        public bool IsAnyCheckedInSnapshot(Snapshot snapshot)
        {
            return TryGetCheckedInSnapshot(snapshot, out _);
        }

        private void GetCheckedAccessPointGroupElement(TreeElementViewModel checkElement,
            List<PredictiveAccessPointGroupElementViewModel> elements)
        {
            // Depth-first over Items. A checked element is collected and its children are skipped,
            // while unchecked elements and any other node type are searched further.
            foreach (var element in checkElement.Items)
            {
                if (element is PredictiveAccessPointGroupElementViewModel accessPointElement)
                {
                    if (accessPointElement.IsChecked.HasValue)
                    {
                        if (accessPointElement.IsChecked.Value)
                        {
                            elements.Add(accessPointElement);

                            continue;
                        }
                    }
                }

                GetCheckedAccessPointGroupElement(element, elements);
            }
        }

        public void UpdateRootElement()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            // Rebuilds the whole tree in three stages: bucket every band by a key from the
            // grouping mode, turn each bucket into a group view model, and map the old highlight
            // onto the new objects.
            var snapshot = m_Snapshot;
            // Keyed by group name, so all bands with the same key share one bucket. The default
            // string comparison is ordinal and case-sensitive, so two SSIDs that differ only in
            // case form two groups.
            var elementGroups = new Dictionary<string, List<PredictiveAccessPointGroupElementViewModel>>();

            if (snapshot != null)
            {
                foreach (var router in snapshot.Routers)
                {
                    foreach (var band in router.Bands)
                    {
                        string name;

                        switch (m_AccessPointGroupingTypeCurrent)
                        {
                            case AccessPointGroupingType.Custom:
                                // Custom: the name of the first snapshot group that contains the
                                // BSSID, or the Ungrouped label.
                                name = GetGroupNameForCustomGroupType(snapshot, band.Bssid);

                                break;
                            case AccessPointGroupingType.BySsid:
                                name = band.Ssid;

                                break;
                            case AccessPointGroupingType.ByVendor:
                                // Vendor: the no-value text is replaced by the unknown text, so
                                // such bands share one Unknown group.
                                name = band.Vendor == Strings.Doc.NoValue ? Strings.Doc.Unknown : band.Vendor;

                                break;
                            case AccessPointGroupingType.ByChannel:
                                // Channel: the channel plus the formatted band type, so the same
                                // channel number on two band types gives two groups.
                                name = string.Format("{0} ({1})", band.Channel, band.Type.Format(Strings.Doc.GHz));

                                break;
                            case AccessPointGroupingType.ByBand:
                                name = band.Type.Format(Strings.Doc.GHz);

                                break;
                            case AccessPointGroupingType.ByPhyTypes:
                                name = PhyTypeHelpers.Format(band.PhyTypes, Strings.Doc.NoValue);

                                break;
                            case AccessPointGroupingType.BySecurityTypes:
                                name = band.Security.Format(Strings.Doc.Unknown);

                                break;
                            case AccessPointGroupingType.ByDevice:
                                // Device: the parent router's alias, which is also the key used
                                // below to find the router for the group.
                                name = band.Parent.Alias;
                                break;
                            default:
                                name = string.Empty;

                                break;
                        }

                        if (!elementGroups.TryGetValue(name, out List<PredictiveAccessPointGroupElementViewModel> list))
                        {
                            // Each list is sized for every band in the snapshot, the most a single
                            // bucket can hold.
                            list = new List<PredictiveAccessPointGroupElementViewModel>(snapshot.RoutersBandsCount);
                            elementGroups.Add(name, list);
                        }

                        // A fresh element is made for every band on every rebuild, so each band
                        // has exactly one element in the new tree.
                        var element = new PredictiveAccessPointGroupElementViewModel(this, band);
                        element.NameViewModel.CanRename = true;
                        list.Add(element);
                    }
                }

                // SSID mode folds every SSID that has a single band into one Ungrouped group.
                // Example: SSID A on two bands, and B and C on one band each, give group A with
                // two bands and Ungrouped with B and C. The emptied B and C buckets are then
                // removed.
                if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.BySsid)
                {
                    string name = Strings.Doc.Ungrouped;

                    if (!elementGroups.TryGetValue(name, out List<PredictiveAccessPointGroupElementViewModel> list))
                    {
                        list = new List<PredictiveAccessPointGroupElementViewModel>(snapshot.RoutersBandsCount);
                        elementGroups.Add(name, list);
                    }

                    // Enumerable.Reverse buffers the entries first, and only the bucket lists
                    // change inside the loop, never the dictionary itself.
                    foreach (var item in elementGroups.Reverse())
                    {
                        if (item.Value.Count == 1)
                        {
                            list.Add(item.Value[0]);
                            item.Value.RemoveAt(0);
                        }
                    }

                    // Empty buckets are collected first and removed afterwards, because a
                    // Dictionary cannot be changed while it is enumerated. This also drops the
                    // Ungrouped bucket when no SSID had a single band.
                    var emptyGroupNames = new List<string>(elementGroups.Count);

                    foreach (var item in elementGroups)
                    {
                        if (item.Value.Count == 0)
                        {
                            emptyGroupNames.Add(item.Key);
                        }
                    }

                    foreach (string item in emptyGroupNames)
                    {
                        elementGroups.Remove(item);
                    }
                }
                else if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.Custom)
                {
                    // Custom mode adds a bucket for every snapshot group, so groups with no bands
                    // still appear. Ungrouped appears only when some BSSID is in no group.
                    foreach (var item in snapshot.AccessPointGroups)
                    {
                        if (!elementGroups.TryGetValue(item.Name, out List<PredictiveAccessPointGroupElementViewModel> list))
                        {
                            list = new List<PredictiveAccessPointGroupElementViewModel>(snapshot.RoutersBandsCount);
                            elementGroups.Add(item.Name, list);
                        }
                    }
                }
            }

            var groups = new List<PredictiveAccessPointGroupViewModel>(elementGroups.Count);

            foreach (var item in elementGroups)
            {
                PredictiveAccessPointGroupViewModel model;

                // In Custom mode every key other than Ungrouped came from a snapshot group name,
                // so First finds a match. Only these groups get a Renamed handler.
                if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.Custom && item.Key != Strings.Doc.Ungrouped)
                {
                    model = new PredictiveAccessPointGroupViewModel(this, snapshot.AccessPointGroups.First(m => m.Name == item.Key), item.Value, true, this);
                    model.NameViewModel.Renamed += NameViewModel_Renamed;
                }
                else if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.ByDevice)
                {
                    // Routers are matched by alias, so two routers sharing an alias share one
                    // group whose prototype is the first of them.
                    model = new PredictiveAccessPointGroupViewModel(this, snapshot.Routers.First(m => m.Alias == item.Key), item.Value, true, this);
                }
                else
                {
                    // Every other mode gets a group built from the key name and the snapshot.
                    model = new PredictiveAccessPointGroupViewModel(this, item.Key, snapshot, item.Value, true, this);
                }

                groups.Add(model);
            }

            // The old highlight points at objects from the tree about to be disposed, so it is
            // mapped to the matching new object by prototype. The field is written directly,
            // without touching HighlightedRouter, BandCurrent or the parent selection.
            switch (m_HighlightedElement)
            {
                case PredictiveAccessPointGroupViewModel g:
                    // A group highlight survives only under Device grouping, matched by router,
                    // and Custom grouping, matched by snapshot group. In every other mode it is
                    // dropped.
                    if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.ByDevice)
                    {
                        var foundRouter = groups.FirstOrDefault(el => el?.RouterPrototype == g.RouterPrototype);

                        if (foundRouter != null)
                        {
                            foundRouter.IsHighlighted = true;
                            m_HighlightedElement = foundRouter;
                        }
                        else
                        {
                            m_HighlightedElement = null;
                            RaisePropertyChangedEvent(() => InfoPanelTypeCurrent);
                        }
                    }
                    else if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.Custom)
                    {
                        var foundGroup = groups.FirstOrDefault(el => el?.GroupPrototype == g.GroupPrototype);

                        if (foundGroup != null)
                        {
                            foundGroup.IsHighlighted = true;
                            m_HighlightedElement = foundGroup;
                        }
                        else
                        {
                            m_HighlightedElement = null;
                            RaisePropertyChangedEvent(() => InfoPanelTypeCurrent);
                        }
                    }
                    else
                    {
                        m_HighlightedElement = null;
                        RaisePropertyChangedEvent(() => InfoPanelTypeCurrent);
                    }

                    break;

                case PredictiveAccessPointGroupElementViewModel e:
                    // A band highlight moves to the new element for the same band. Under Device
                    // grouping, a band that no longer has an element falls back to its router's
                    // group.
                    var foundGroupWithBand = groups.FirstOrDefault(g => g.Items.Any(o => o is PredictiveAccessPointGroupElementViewModel a && a.Prototype == e.Prototype));

                    if (foundGroupWithBand != null)
                    {
                        m_HighlightedElement = foundGroupWithBand.Items.FirstOrDefault(o => o is PredictiveAccessPointGroupElementViewModel a && a.Prototype == e.Prototype);
                        (m_HighlightedElement as PredictiveAccessPointGroupElementViewModel).IsHighlighted = true;
                    }
                    else if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.ByDevice && groups.Any(el => el?.RouterPrototype == e.Prototype.Parent))
                    {
                        m_HighlightedElement = groups.FirstOrDefault(el => el?.RouterPrototype == e.Prototype.Parent);
                        (m_HighlightedElement as PredictiveAccessPointGroupViewModel).IsHighlighted = true;
                    }
                    else
                    {
                        m_HighlightedElement = null;
                    }

                    break;

                default:
                    break;
            }

            // The new root replaces and disposes the old one only after the highlight has been
            // mapped. Unit names and target names are then read from the new tree and the
            // snapshot.
            RootElement = new PredictiveRootElementViewModel(this, groups, this);
            AdjustAccessPointGroupUnitNames();
            UpdateTargetGroupNames();
            // Both notifications are raised on every rebuild, even when the highlighted object did
            // not change.
            RaisePropertyChangedEvent(() => InfoPanelTypeCurrent);
            RaisePropertyChangedEvent(() => HighlightedElement);
        }

        private string GetGroupNameForCustomGroupType(Snapshot snapshot, Mac bssid)
        {
            // The first group that contains the BSSID wins, so a BSSID held by two groups shows
            // only under the one listed first.
            string result = Strings.Doc.Ungrouped;

            foreach (var group in snapshot.AccessPointGroups)
            {
                if (group.Bssids.Contains(bssid))
                {
                    result = group.Name;
                    break;
                }
            }

            return result;
        }

        private void AdjustAccessPointGroupUnitNames()
        {
            // The unit follows the predictive visualization type in the app settings, through its
            // parameter type.
            string unitName = AccessPointParameters.GetParameterTypeUnitName(VisualizationTypeHelpers.GetParameterType(LorlaTo.AppSettings.Default.PredictiveVisualizationTypeCurrent));

            // The explicit type of the loop variable casts every top-level item, so each one must
            // be a group view model.
            foreach (PredictiveAccessPointGroupViewModel element in m_RootElement.Items)
            {
                element.UnitName = unitName;
            }
        }

        private void UpdateTargetGroupNames()
        {
            var snapshotObject = m_Snapshot;

            // Outside Custom mode, or with no snapshot, the previous names are left as they are.
            if (snapshotObject != null && m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.Custom)
            {
                m_TargetGroupNames.Clear();

                foreach (var item in snapshotObject.AccessPointGroups)
                {
                    m_TargetGroupNames.Add(item.Name);
                }

                // Ungrouped is offered last. Moving to it strips the BSSIDs from every group,
                // unless a snapshot group actually carries that name.
                m_TargetGroupNames.Add(Strings.Doc.Ungrouped);
            }
        }

        public void MoveToGroup(Snapshot snapshot, Mac bssid, string target = null)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            // Every group not named target loses the BSSID, and a group named target gains it
            // once. With a null target no group matches, so the BSSID ends up in no group; several
            // groups that share the target name would each get it.
            foreach (var group in snapshot.AccessPointGroups)
            {
                if (group.Name != target)
                {
                    group.Bssids.Remove(bssid);
                }
                else
                {
                    if (!group.Bssids.Contains(bssid))
                    {
                        group.Bssids.Add(bssid);
                    }
                }
            }
        }

        /// <summary>
        /// Moves each BSSID in order. The bssids sequence must not be one of the groups' own Bssids
        /// collections, because those are edited during the loop; GroupRemove copies the list for
        /// this reason.
        /// </summary>
        public void MoveToGroup(Snapshot snapshot, IEnumerable<Mac> bssids, string target = null)
        {
            foreach (var bssid in bssids)
            {
                MoveToGroup(snapshot, bssid, target);
            }
        }

        int IComparer<TreeElementViewModel>.Compare(TreeElementViewModel origin, TreeElementViewModel target)
        {
            int result;

            // Groups compare by name with an alphanumeric, case-insensitive comparer. Only the
            // rule's direction applies to them, not its key.
            if (origin is PredictiveAccessPointGroupViewModel originGroup && target is PredictiveAccessPointGroupViewModel targetGroup)
            {
                result = AlphaNumericStringComparer.IgnoreCaseComparer.Compare(originGroup.NameViewModel.Name, targetGroup.NameViewModel.Name);

                if (m_PredictiveAccessPointSortingRuleCurrent.Direction == SortingDirectionType.Descending)
                {
                    result *= -1;
                }
            }
            else if (origin is PredictiveAccessPointGroupElementViewModel originElement && target is PredictiveAccessPointGroupElementViewModel targetElement)
            {
                // Bands compare by the rule's key. A key without a case here, such as the default
                // ByRssi, gives 0 and falls to the tie-breaks below.
                switch (m_PredictiveAccessPointSortingRuleCurrent.Sort)
                {
                    case AccessPointSortingType.ByBssid:
                        result = StringComparer.CurrentCulture.Compare((string)originElement.Prototype.Bssid, (string)targetElement.Prototype.Bssid);

                        break;
                    case AccessPointSortingType.ByVendor:
                        result = StringComparer.CurrentCulture.Compare(originElement.Prototype.Vendor, targetElement.Prototype.Vendor);

                        break;
                    case AccessPointSortingType.ByChannel:
                        result = originElement.Prototype.Channel.CompareTo(targetElement.Prototype.Channel);

                        break;
                    case AccessPointSortingType.ByPhyTypes:
                        result = originElement.Prototype.Type.CompareTo(targetElement.Prototype.Type);

                        break;
                    case AccessPointSortingType.ByChannelWidth:
                        result = originElement.Prototype.ChannelWidth.CompareTo(targetElement.Prototype.ChannelWidth);

                        break;
                    case AccessPointSortingType.BySecurityTypes:
                        result = originElement.Prototype.Security.CompareTo(targetElement.Prototype.Security);

                        break;
                    default:
                        result = 0;

                        break;
                }

                // ByPhyTypes compares the band Type and breaks ties by Id before the common
                // tie-breaks.
                if (result == 0 && m_PredictiveAccessPointSortingRuleCurrent.Sort == AccessPointSortingType.ByPhyTypes)
                {
                    result = originElement.Prototype.Id.CompareTo(targetElement.Prototype.Id);
                }

                // Remaining ties are broken by SSID, then by BSSID text, both using the current
                // culture.
                if (result == 0)
                {
                    result = StringComparer.CurrentCulture.Compare(originElement.Prototype.Ssid, targetElement.Prototype.Ssid);

                    if (result == 0)
                    {
                        result = StringComparer.CurrentCulture.Compare((string)originElement.Prototype.Bssid, (string)targetElement.Prototype.Bssid);
                    }
                }

                // The direction is applied after the tie-breaks, so descending order reverses them
                // too.
                if (m_PredictiveAccessPointSortingRuleCurrent.Direction == SortingDirectionType.Descending)
                {
                    result *= -1;
                }
            }
            else
            {
                // For mixed or missing items a non-null item counts as 1 and null as 0. Origin
                // null with target set gives -1, both set but of different kinds gives 0, and the
                // direction is not applied.
                result = Convert.ToInt32(origin != null) - Convert.ToInt32(target != null);
            }

            return result;
        }

        private void OnSelectionChanged(EventArgs args)
        {
            SelectionChanged?.Invoke(this, args);
        }

        private void ChannelsViewModel_CanSelect(object sender, CanSelectByOptionEventArgs args)
        {
            // Channel selection is allowed only while a snapshot is set.
            args.IsAllowed = m_Snapshot != null;
        }

        private void ChannelsViewModel_BeginSelect(object sender, EventArgs args)
        {
            // The tree's selection handler is detached for the whole channel selection, so item
            // changes made during it do not each raise SelectionChanged.
            RootElement.ItemSelectionChanged -= RootElement_ItemSelectionChanged;
        }

        /// <summary>
        /// A single SelectionChanged is raised for the channel edits. BeginSelect must have run
        /// first, or the handler is attached twice.
        /// </summary>
        private void ChannelsViewModel_EndSelect(object sender, EventArgs args)
        {
            RootElement.ItemSelectionChanged += RootElement_ItemSelectionChanged;
            OnSelectionChanged(EventArgs.Empty);
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is LorlaTo.AppSettings)
            {
                // Only the two settings that feed this view model are handled; every other
                // property is ignored.
                switch (args.PropertyName)
                {
                    case nameof(LorlaTo.AppSettings.PredictiveVisualizationTypeCurrent):
                        // Only the unit names depend on this setting, so the tree is not rebuilt.
                        AdjustAccessPointGroupUnitNames();

                        break;
                    case nameof(LorlaTo.AppSettings.IsProjectLayoutChecked):
                        RaisePropertyChangedEvent(() => InfoPanelTypeCurrent);

                        break;
                }
            }
        }

        /// <summary>
        /// Selects the router as the map does: under Device grouping the group of the router is
        /// highlighted unless the highlight already belongs to that router; a band id makes that
        /// band the router's current band, which highlights its element.
        /// </summary>
        public void SelectElementByRouter(Router router, int? bandId = null)
        {
            // The router is stored before BandCurrent is written. If the router raises its
            // BandCurrent change, Router_PropertyChanged then treats it as highlighted and moves
            // the highlight to that band's element.
            m_HighlightedRouter = router;

            if (router != null && bandId.HasValue)
            {
                // A band id that is not on the router sets BandCurrent to null.
                router.BandCurrent = router.Bands.FirstOrDefault(o => o.Id == bandId.Value);
            }

            if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.ByDevice)
            {
                if (router != null)
                {
                    // Under Device grouping the highlight is left alone when it already belongs to
                    // this router, and also when it is a non-null item of some other type.
                    switch (m_HighlightedElement)
                    {
                        case PredictiveAccessPointGroupViewModel g:
                            if (g.RouterPrototype == router)
                            {
                                return;
                            }

                            break;

                        case PredictiveAccessPointGroupElementViewModel e:
                            if (e.Prototype.Parent == router)
                            {
                                return;
                            }

                            break;

                        default:
                            if (m_HighlightedElement != null)
                            {
                                return;
                            }

                            break;
                    }

                    // Otherwise the router's group is highlighted through the setter. Null is set
                    // when no group has that router.
                    HighlightedElement = m_RootElement.Items.FirstOrDefault(i =>
                    {
                        return i is PredictiveAccessPointGroupViewModel a && a.RouterPrototype == router;
                    });
                }
                else
                {
                    HighlightedElement = null;
                }
            }
            else
            {
                // In other modes only a band highlight is cleared, and only when it belongs to
                // another router or the router is null. A group highlight is kept.
                if (m_HighlightedElement is PredictiveAccessPointGroupElementViewModel elementView)
                {
                    if (router == null || elementView.Prototype.Parent != router)
                    {
                        HighlightedElement = null;
                    }
                }
            }
        }

        private void Routers_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Router> args)
        {
            if (sender is NotifyingList<Router>)
            {
                // Only the first entry of OldElements and NewElements is handled for each change.
                switch (args.Type)
                {
                    // Replace detaches the old router and its bands exactly as Remove does, then
                    // attaches the new router as Add does.
                    case NotifyingCollectionChangeType.Replace:
                        args.OldElements[0].Element.Bands.Changed -= RouterBands_Changed;
                        args.OldElements[0].Element.PropertyChanged -= Router_PropertyChanged;

                        foreach (var band in args.OldElements[0].Element.Bands)
                        {
                            m_RouterBands.Remove(band);
                            band.PropertyChanged -= RouterBand_PropertyChanged;
                        }

                        args.NewElements[0].Element.Bands.Changed += RouterBands_Changed;
                        args.NewElements[0].Element.PropertyChanged += Router_PropertyChanged;

                        foreach (var band in args.NewElements[0].Element.Bands)
                        {
                            m_RouterBands.Add(band);
                            band.PropertyChanged += RouterBand_PropertyChanged;
                        }

                        // Each case ends the same way: the channels view model is refreshed for
                        // the changed band list, and the tree is rebuilt.
                        m_ChannelsViewModel.Refresh();
                        UpdateRootElement();

                        break;

                    case NotifyingCollectionChangeType.Add:
                        args.NewElements[0].Element.Bands.Changed += RouterBands_Changed;
                        args.NewElements[0].Element.PropertyChanged += Router_PropertyChanged;

                        foreach (var band in args.NewElements[0].Element.Bands)
                        {
                            m_RouterBands.Add(band);
                            band.PropertyChanged += RouterBand_PropertyChanged;
                        }

                        m_ChannelsViewModel.Refresh();
                        UpdateRootElement();

                        break;

                    case NotifyingCollectionChangeType.Remove:
                        args.OldElements[0].Element.Bands.Changed -= RouterBands_Changed;
                        args.OldElements[0].Element.PropertyChanged -= Router_PropertyChanged;

                        foreach (var band in args.OldElements[0].Element.Bands)
                        {
                            m_RouterBands.Remove(band);
                            band.PropertyChanged -= RouterBand_PropertyChanged;
                        }

                        m_ChannelsViewModel.Refresh();
                        UpdateRootElement();

                        break;
                }
            }
        }

        private void RouterBands_Changed(object sender, NotifyingCollectionChangedEventArgs<int, RouterBand> args)
        {
            if (sender is NotifyingList<RouterBand>)
            {
                // Bands added to or removed from an existing router update m_RouterBands and the
                // band handler, then refresh and rebuild as for routers. Replace removes the old
                // band and appends the new one at the end of m_RouterBands.
                switch (args.Type)
                {
                    case NotifyingCollectionChangeType.Add:
                        m_RouterBands.Add(args.NewElements[0].Element);
                        args.NewElements[0].Element.PropertyChanged += RouterBand_PropertyChanged;
                        m_ChannelsViewModel.Refresh();
                        UpdateRootElement();

                        break;
                    case NotifyingCollectionChangeType.Remove:
                        m_RouterBands.Remove(args.OldElements[0].Element);
                        args.OldElements[0].Element.PropertyChanged -= RouterBand_PropertyChanged;
                        m_ChannelsViewModel.Refresh();
                        UpdateRootElement();

                        break;
                    case NotifyingCollectionChangeType.Replace:
                        m_RouterBands.Remove(args.OldElements[0].Element);
                        m_RouterBands.Add(args.NewElements[0].Element);

                        args.OldElements[0].Element.PropertyChanged -= RouterBand_PropertyChanged;
                        args.NewElements[0].Element.PropertyChanged += RouterBand_PropertyChanged;
                        m_ChannelsViewModel.Refresh();
                        UpdateRootElement();

                        break;
                }
            }
        }

        private void RouterBand_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (sender is RouterBand b)
            {
                // A property change rebuilds the tree only when it feeds the current grouping key
                // or sort key. Otherwise the edit is ignored or only refreshes the existing items.
                switch (args.PropertyName)
                {
                    case nameof(RouterBand.Ssid):
                        // The SSID is the group key in SSID mode, so the groups must be rebuilt.
                        // In other modes it is only a sort tie-break, so a refresh is enough.
                        if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.BySsid)
                        {
                            UpdateRootElement();
                            break;
                        }

                        m_RootElement.RefreshItems();
                        break;
                    case nameof(RouterBand.PhyTypes):
                    case nameof(RouterBand.ChannelWidth):
                        // PhyTypes feeds PhyTypes grouping and ChannelWidth feeds the ChannelWidth
                        // sort. A change to either property rebuilds the tree when either
                        // condition holds.
                        if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.ByPhyTypes || m_PredictiveAccessPointSortingRuleCurrent.Sort == AccessPointSortingType.ByChannelWidth)
                        {
                            UpdateRootElement();
                        }

                        break;
                    case nameof(RouterBand.Security):
                        if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.BySecurityTypes || m_PredictiveAccessPointSortingRuleCurrent.Sort == AccessPointSortingType.BySecurityTypes)
                        {
                            UpdateRootElement();
                        }

                        break;
                    case nameof(RouterBand.Channel):
                        // Channel changes always refresh the channels view model, whether or not
                        // the tree is rebuilt.
                        m_ChannelsViewModel.Refresh();

                        if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.ByChannel || m_PredictiveAccessPointSortingRuleCurrent.Sort == AccessPointSortingType.ByChannel)
                        {
                            UpdateRootElement();
                        }

                        break;
                }
            }
        }

        private void Router_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (sender is Router router)
            {
                // Only BandCurrent changes on the highlighted router move the tree highlight;
                // other routers and other properties are ignored.
                if (args.PropertyName == nameof(Router.BandCurrent))
                {
                    if (router == m_HighlightedRouter)
                    {
                        if (router.BandCurrent != null)
                        {
                            // Each band has at most one element in the current tree. The highlight
                            // goes through the setter, which also updates the parent selection.
                            foreach (var item in m_RootElement.Items)
                            {
                                if (item.Items.Any(o => o is PredictiveAccessPointGroupElementViewModel a && a.Prototype == router.BandCurrent))
                                {
                                    HighlightedElement = item.Items.FirstOrDefault(o => o is PredictiveAccessPointGroupElementViewModel a && a.Prototype == router.BandCurrent);
                                }
                            }
                        }
                        else
                        {
                            // When the band is cleared, the highlight moves up to its Device
                            // group. In other modes it is dropped. The field is written directly,
                            // so HighlightedRouter and BandCurrent are not written back.
                            if (m_HighlightedElement is PredictiveAccessPointGroupElementViewModel e)
                            {
                                e.IsHighlighted = false;

                                if (m_AccessPointGroupingTypeCurrent == AccessPointGroupingType.ByDevice)
                                {
                                    foreach (var item in m_RootElement.Items)
                                    {
                                        if (item.Items.Contains(e))
                                        {
                                            if (item is PredictiveAccessPointGroupViewModel g)
                                            {
                                                m_HighlightedElement = item;
                                                g.IsHighlighted = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    m_HighlightedElement = null;
                                }

                                // Raised here because the field was written directly rather than
                                // through the setter.
                                RaisePropertyChangedEvent(() => InfoPanelTypeCurrent);
                                RaisePropertyChangedEvent(() => HighlightedElement);
                            }
                        }
                    }
                }
            }
        }

        private void RootElement_ItemSelectionChanged(object sender, EventArgs args)
        {
            OnSelectionChanged(EventArgs.Empty);
        }

        private void NameViewModel_Renamed(object sender, EventArgs args)
        {
            if (sender is RenamableViewModel)
            {
                // A renamed custom group changes the names offered as move targets.
                UpdateTargetGroupNames();
            }
        }

        public void GroupRemove(PredictiveAccessPointGroupViewModel model)
        {
            if (model != null)
            {
                // A custom group is found by its displayed name, emptied and removed. A device
                // group removes its router instead.
                if (model.GroupPrototype != null)
                {
                    var group = m_Snapshot.AccessPointGroups.FirstOrDefault(o => o.Name == model.NameViewModel.Name);

                    if (group != null)
                    {
                        // The BSSIDs are copied because MoveToGroup edits group.Bssids while the
                        // list is enumerated. With a null target they leave every group before the
                        // group itself is removed.
                        MoveToGroup(m_Snapshot, new List<Mac>(group.Bssids), null);
                        m_Snapshot.AccessPointGroups.Remove(group);
                        UpdateRootElement();
                    }
                }
                else if (model.RouterPrototype != null)
                {
                    if (m_Snapshot?.Routers?.Contains(model.RouterPrototype) == true)
                    {
                        // The router removal is handed to the snapshot's History. The tree is not
                        // rebuilt here, so it is rebuilt only if Routers_Changed receives the
                        // removal.
                        m_Snapshot.History.Do(UndoRedoElementHelper.RemovingRouter(m_Snapshot, model.RouterPrototype));
                        OnSelectionChanged(EventArgs.Empty);
                    }
                }
            }
        }
    }
}
