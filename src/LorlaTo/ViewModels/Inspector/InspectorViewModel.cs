/*
 * Drives the inspector page by turning a background scanner's registry of access points and timed
 * records into a filtered, sorted table, RSSI and band charts, and a per-network history. Registry
 * events raised off the UI thread only queue actions, and the scheduler's RegistryUpdated event
 * snapshots that queue with fresh per-access-point state and posts it to the dispatcher. There
 * ApplyRegistryUpdate replays the actions, after which RefreshAccessPoints re-filters, re-sorts
 * and recounts the list. Display, interval and selection settings live in injected settings
 * objects, and most properties here just pass through to them, with change notifications re-raised
 * from the settings handler. Scanning stays off until CompleteActivationInitialization runs, and
 * the first scan result or error replaces the skeleton rows with the real view and picks the
 * empty-state message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using BaseFramework;
using BaseFramework.Controls;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Formats.Csv;
using BaseFramework.Modeling.Scenarios;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Base.Misc;
using LorlaTo.Configuration;
using LorlaTo.Controls;
using LorlaTo.Core.Data.DataParserFormat;
using LorlaTo.Core.Data.Inspector;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Core.Scan;
using LorlaTo.Models;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;
using Csv = BaseFramework.Formats.Csv;
using Dpf = LorlaTo.Core.Data.DataParserFormat;
using InspectorData = LorlaTo.Core.Data.Inspector;
using Strings = LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Inspector
{
    public class InspectorViewModel : MainPageViewModel, IComparer
    {
        /// <summary>
        /// Captured once when the type is first used. Every scroll-bar quantity below is a tick
        /// offset from this instant, so a value of zero means this moment rather than the year one.
        /// </summary>
        public static readonly DateTime OriginTime = DateTime.UtcNow;

        /// <summary>
        /// Number of records handed to the detailed access point per background dispatcher pass
        /// while its history is being filled in.
        /// </summary>
        private const int HISTORY_BATCH_SIZE = 200;

        /// <summary>
        /// Holds column visibility and widths, sorting, chart visibility and the RSSI graph
        /// interval. Its PropertyChanged event is what drives refreshes and re-raised notifications
        /// here.
        /// </summary>
        private readonly IInspectorDisplaySettings m_DisplaySettings;
        /// <summary>
        /// Supplies the scan period and the two forget intervals that ApplyIntervalSettings and the
        /// interval handler push into the scheduler and its registry.
        /// </summary>
        private readonly IInspectorIntervalSettings m_IntervalSettings;
        /// <summary>
        /// Persisted per-BSSID check and pin flags. They are read when access points appear and
        /// written when a pin changes or the application exits with code zero.
        /// </summary>
        private readonly IInspectorAccessPointSelectionSettings m_AccessPointSelectionSettings;
        /// <summary>
        /// Shared application scheduler. It raises its registry and scan events on its own thread,
        /// so handlers below either queue work or marshal to the dispatcher.
        /// </summary>
        private readonly Scheduler m_Scheduler;
        // UI-thread performance: scheduler changes are collected on its own thread and applied here as one batch.
        private readonly List<Action> m_PendingRegistryChanges;
        /// <summary>
        /// Record list of the removal action most recently queued. Consecutive RecordRemoved events
        /// add to it so they become one action, and any other registry event sets it back to null
        /// so later removals start a new batch after it, which keeps the original event order.
        /// </summary>
        private List<InspectorData.Record>? m_PendingRemovedRecords;
        /// <summary>
        /// Records already replayed on the UI thread in insertion order. The first and last entries
        /// give the time span of the scroll bar, and copies of the list seed the detailed history.
        /// </summary>
        private readonly List<InspectorData.Record> m_AppliedRecords;
        /// <summary>
        /// Set by ScanSucceed on the scheduler thread and consumed, together with the error flag,
        /// by the next RegistryUpdated. Even with no queued changes it forces one UI update.
        /// </summary>
        private bool m_IsScanSucceedPending;
        /// <summary>
        /// Set when a ScanErrorRecord is inserted. It tells ApplyRegistryUpdate that the scan cycle
        /// ended in failure.
        /// </summary>
        private bool m_IsScanErrorPending;
        /// <summary>
        /// Either TabularData or Charts. The filter reads it, because only the charts part narrows
        /// the list to one band.
        /// </summary>
        private InspectorPartType m_PartTypeCurrent;
        /// <summary>
        /// Mirror of the scheduler's IsScanEnabled. Scheduler_PropertyChanged writes the field
        /// directly, so changes made in the scheduler do not loop back into it.
        /// </summary>
        private bool m_IsPeriodicScanEnabled;
        /// <summary>
        /// False until CompleteActivationInitialization runs. Until then, turning on periodic
        /// scanning is only remembered and not forwarded to the scheduler.
        /// </summary>
        private bool m_IsActivationInitialized;
        /// <summary>
        /// Filter rule editor. Define supplies its channel and vendor option lists, and its
        /// RuleChanged event re-filters the view.
        /// </summary>
        private readonly AppFilterExplorer m_FilterExplorer;
        /// <summary>
        /// Access point whose record history is shown. Only BeginDetailedHistory assigns it.
        /// </summary>
        private AccessPointViewModel? m_DetailedTarget;
        /// <summary>
        /// Raised each time the detailed target changes. A background history batch carries the
        /// value it was scheduled with and stops as soon as the value has moved on.
        /// </summary>
        private int m_HistoryLoadGeneration;

        /// <summary>
        /// Master list of row view models. Being a plain List, it does not notify the collection
        /// view, so additions and removals appear only after RefreshAccessPoints refreshes the
        /// view.
        /// </summary>
        private readonly List<AccessPointViewModel> m_AccessPoints;
        /// <summary>
        /// Filtered and sorted view over m_AccessPoints. IsSuited is its filter and this object is
        /// its comparer.
        /// </summary>
        private readonly ListCollectionView m_AccessPointsView;
        /// <summary>
        /// Lazily built view of placeholder rows shown until the first scan completes. It is
        /// dropped once IsFirstScanCompleted becomes true.
        /// </summary>
        private ListCollectionView? m_AccessPointsSkeletonView;
        private AccessPointViewModel? m_AccessPointCurrent;
        /// <summary>
        /// Receives the same master list instance, so it sees adds and removes, and it is told the
        /// channel option list after each option rebuild.
        /// </summary>
        private readonly ChannelsViewModel m_ChannelsViewModel;

        /// <summary>
        /// Distinct channel base numbers and vendor names across all access points.
        /// RefreshAccessPoints rebuilds them in place so the references handed to the filter
        /// explorer stay valid.
        /// </summary>
        private readonly List<string> m_ChannelOptions;
        private readonly List<string> m_VendorOptions;
        /// <summary>
        /// True while a batch update or refresh is running. It makes the per-row property handler
        /// and the filter-rule handler ignore changes that the batch itself causes.
        /// </summary>
        private bool m_IsUpdatingAccessPoints;
        /// <summary>
        /// Count of suited rows and of checked suited rows. RefreshAccessPoints recomputes them in
        /// full and the row handler adjusts them by one. IsAllChecked and StatusInfo are derived
        /// from them.
        /// </summary>
        private int m_FilteredAccessPointCount;
        private int m_CheckedAccessPointCount;

        /// <summary>
        /// Chart collections stay empty until a chart property is first read. From then on, access
        /// points added or removed also update the chart collections.
        /// </summary>
        private bool m_AreChartElementsInitialized;
        private readonly InspectorChartElementCollection<ChartPolylineElement> m_RssiNoiseChartElements;
        private ChartPolylineElement? m_RssiNoiseChartElementCurrent;

        /// <summary>
        /// Trapeze elements split by band. Each access point's element goes into at most one of
        /// these, according to its band.
        /// </summary>
        private readonly InspectorChartElementCollection<ChartTrapezeElement> m_Band24ChartElements;
        private readonly InspectorChartElementCollection<ChartTrapezeElement> m_Band5ChartElements;
        private readonly InspectorChartElementCollection<ChartTrapezeElement> m_Band6ChartElements;
        private ChartTrapezeElement? m_BandChartElementCurrent;

        /// <summary>
        /// Times of the first and last applied record, or the current time when no records are
        /// held. They bound the scroll range.
        /// </summary>
        private DateTime m_BeginTime;
        private DateTime m_EndTime;
        private double m_HorizontalScrollBarValue;
        /// <summary>
        /// Viewport size before the latest interval change. It lets the scroll value be shifted so
        /// the right edge of the view stays put when the interval changes.
        /// </summary>
        private double m_LastHorizontalScrollBarViewportSize;

        /// <summary>
        /// Becomes true on the first successful or failed scan result. Before that the skeleton
        /// rows and the searching status are shown.
        /// </summary>
        private bool m_IsFirstScanCompleted;
        /// <summary>
        /// Localized reason for the latest failed scan. A successful scan clears it, and the empty
        /// state shows it only when there are no access points at all.
        /// </summary>
        private string? m_FirstScanError;
        private readonly InspectorEmptyStateViewModel m_EmptyState;
        private bool m_IsEmptyStateVisible;

        /// <summary>
        /// Selected part of the page. Changing it re-runs the filter, since band narrowing applies
        /// only in the charts part.
        /// </summary>
        public InspectorPartType PartTypeCurrent
        {
            get { return m_PartTypeCurrent; }
            set
            {
                // Rejects values that are not named members of the enum, including casts of
                // arbitrary integers.
                if (!Enum.IsDefined(typeof(InspectorPartType), value)) throw new PropertyAssignmentException(value, nameof(PartTypeCurrent));
                if (m_PartTypeCurrent != value)
                {
                    m_PartTypeCurrent = value;
                    RaisePropertyChangedEvent(nameof(PartTypeCurrent));
                    RefreshAccessPoints();

                    if (m_PartTypeCurrent == InspectorPartType.Charts) App.Analytics.ChartsView();
                }
            }
        }

        /// <summary>
        /// Bound to the scan toggle. It is also set by activity changes and by the empty-state
        /// retry command.
        /// </summary>
        public bool IsPeriodicScanEnabled
        {
            get { return m_IsPeriodicScanEnabled; }
            set
            {
                if (m_IsPeriodicScanEnabled != value)
                {
                    m_IsPeriodicScanEnabled = value;
                    RaisePropertyChangedEvent(nameof(IsPeriodicScanEnabled));

                    // Before activation only the field changes. CompleteActivationInitialization
                    // later copies it into the scheduler.
                    if (m_IsActivationInitialized) m_Scheduler.IsScanEnabled = value;
                }
            }
        }

        public AppFilterExplorer FilterExplorer => m_FilterExplorer;

        /// <summary>
        /// Changing the target restarts history loading. Records is re-raised because it reads from
        /// the new target.
        /// </summary>
        public AccessPointViewModel? DetailedTarget
        {
            get { return m_DetailedTarget; }
            set
            {
                if (!ReferenceEquals(m_DetailedTarget, value))
                {
                    // Assigns m_DetailedTarget itself, so the notifications that follow see the
                    // new value.
                    BeginDetailedHistory(value);
                    RaisePropertyChangedEvent(nameof(DetailedTarget));
                    RaisePropertyChangedEvent(nameof(HasDetailedTarget));
                    RaisePropertyChangedEvent(nameof(Records));

                    if (m_DetailedTarget != null) App.Analytics.AccessPointHistoryView();
                }
            }
        }

        public bool HasDetailedTarget => m_DetailedTarget != null;

        /// <summary>
        /// Null when no target is selected. Otherwise it is the target's own read-only collection,
        /// which fills in batches.
        /// </summary>
        public ReadOnlyObservableCollection<RecordViewModel>? Records => m_DetailedTarget?.Records;

        public ICommand SetDetailedTargetCommand => Cmd.Create<AccessPointViewModel>(
            target => { DetailedTarget = target; });

        /// <summary>
        /// Returns the placeholder view before the first scan and the real filtered view after it.
        /// IsFirstScanCompleted raises a change for this property so bindings switch views.
        /// </summary>
        public ListCollectionView AccessPointsView
        {
            get
            {
                if (!m_IsFirstScanCompleted)
                {
                    // Create skeleton list with default items.
                    if (m_AccessPointsSkeletonView == null)
                    {
                        // Eleven empty view models act as loading placeholders. They are not in
                        // m_AccessPoints and are never filtered.
                        var items = new List<AccessPointViewModel>(11);
                        for (int i = 0; i < 11; i++) items.Add(new AccessPointViewModel());

                        // GetDefaultView returns the default view for the list, and the cast
                        // relies on a List producing a ListCollectionView.
                        m_AccessPointsSkeletonView = (ListCollectionView)CollectionViewSource.GetDefaultView(items);
                    }

                    return m_AccessPointsSkeletonView;
                }

                return m_AccessPointsView;
            }
        }

        // Display settings properties.
        public IInspectorDisplaySettings DisplaySettings => m_DisplaySettings;

        // Access point table columns visibility properties.
        public bool IsColSsidVisible
        {
            // This and the similar pass-through properties below store straight into the display
            // settings. Their notifications come back through
            // InspectorDisplaySettings_PropertyChanged, so the setters raise nothing themselves.
            set => m_DisplaySettings.IsColSsidVisible = value;
            get => m_DisplaySettings.IsColSsidVisible;
        }

        public bool IsColBssidVisible
        {
            set => m_DisplaySettings.IsColBssidVisible = value;
            get => m_DisplaySettings.IsColBssidVisible;
        }

        public bool IsColAliasVisible
        {
            set => m_DisplaySettings.IsColAliasVisible = value;
            get => m_DisplaySettings.IsColAliasVisible;
        }

        public bool IsColRssiGraphVisible
        {
            set => m_DisplaySettings.IsColRssiGraphVisible = value;
            get => m_DisplaySettings.IsColRssiGraphVisible;
        }

        public bool IsColChannelVisible
        {
            set => m_DisplaySettings.IsColChannelVisible = value;
            get => m_DisplaySettings.IsColChannelVisible;
        }

        public bool IsColFrequencyVisible
        {
            set => m_DisplaySettings.IsColFrequencyVisible = value;
            get => m_DisplaySettings.IsColFrequencyVisible;
        }

        public bool IsColChannelWidthVisible
        {
            set => m_DisplaySettings.IsColChannelWidthVisible = value;
            get => m_DisplaySettings.IsColChannelWidthVisible;
        }

        public bool IsColBandVisible
        {
            set => m_DisplaySettings.IsColBandVisible = value;
            get => m_DisplaySettings.IsColBandVisible;
        }

        public bool IsColSecurityVisible
        {
            set => m_DisplaySettings.IsColSecurityVisible = value;
            get => m_DisplaySettings.IsColSecurityVisible;
        }

        public bool IsColVendorVisible
        {
            set => m_DisplaySettings.IsColVendorVisible = value;
            get => m_DisplaySettings.IsColVendorVisible;
        }

        public bool IsColTypeVisible
        {
            set => m_DisplaySettings.IsColTypeVisible = value;
            get => m_DisplaySettings.IsColTypeVisible;
        }

        public bool IsColPhyTypesVisible
        {
            set => m_DisplaySettings.IsColPhyTypesVisible = value;
            get => m_DisplaySettings.IsColPhyTypesVisible;
        }

        public bool IsColRssiLevelVisible
        {
            set => m_DisplaySettings.IsColRssiLevelVisible = value;
            get => m_DisplaySettings.IsColRssiLevelVisible;
        }

        public bool IsColRssiVisible
        {
            set => m_DisplaySettings.IsColRssiVisible = value;
            get => m_DisplaySettings.IsColRssiVisible;
        }

        public bool IsColRssiPercentageVisible
        {
            set => m_DisplaySettings.IsColRssiPercentageVisible = value;
            get => m_DisplaySettings.IsColRssiPercentageVisible;
        }

        public bool IsColRssiAverageVisible
        {
            set => m_DisplaySettings.IsColRssiAverageVisible = value;
            get => m_DisplaySettings.IsColRssiAverageVisible;
        }

        public bool IsColRssiMaxVisible
        {
            set => m_DisplaySettings.IsColRssiMaxVisible = value;
            get => m_DisplaySettings.IsColRssiMaxVisible;
        }

        public bool IsColRssiMinVisible
        {
            set => m_DisplaySettings.IsColRssiMinVisible = value;
            get => m_DisplaySettings.IsColRssiMinVisible;
        }

        public bool IsColTimeVisible
        {
            set => m_DisplaySettings.IsColTimeVisible = value;
            get => m_DisplaySettings.IsColTimeVisible;
        }

        public DataGridLength ColSsidWidth
        {
            set => m_DisplaySettings.ColSsidWidth = value;
            get => m_DisplaySettings.ColSsidWidth;
        }

        public DataGridLength ColBssidWidth
        {
            set => m_DisplaySettings.ColBssidWidth = value;
            get => m_DisplaySettings.ColBssidWidth;
        }

        public DataGridLength ColAliasWidth
        {
            set => m_DisplaySettings.ColAliasWidth = value;
            get => m_DisplaySettings.ColAliasWidth;
        }

        public DataGridLength ColRssiGraphWidth
        {
            set => m_DisplaySettings.ColRssiGraphWidth = value;
            get => m_DisplaySettings.ColRssiGraphWidth;
        }

        public DataGridLength ColChannelWidth
        {
            set => m_DisplaySettings.ColChannelWidth = value;
            get => m_DisplaySettings.ColChannelWidth;
        }

        public DataGridLength ColFrequencyWidth
        {
            set => m_DisplaySettings.ColFrequencyWidth = value;
            get => m_DisplaySettings.ColFrequencyWidth;
        }

        public DataGridLength ColChannelWidthWidth
        {
            set => m_DisplaySettings.ColChannelWidthWidth = value;
            get => m_DisplaySettings.ColChannelWidthWidth;
        }

        public DataGridLength ColBandWidth
        {
            set => m_DisplaySettings.ColBandWidth = value;
            get => m_DisplaySettings.ColBandWidth;
        }

        public DataGridLength ColSecurityWidth
        {
            set => m_DisplaySettings.ColSecurityWidth = value;
            get => m_DisplaySettings.ColSecurityWidth;
        }

        public DataGridLength ColVendorWidth
        {
            set => m_DisplaySettings.ColVendorWidth = value;
            get => m_DisplaySettings.ColVendorWidth;
        }

        public DataGridLength ColTypeWidth
        {
            set => m_DisplaySettings.ColTypeWidth = value;
            get => m_DisplaySettings.ColTypeWidth;
        }

        public DataGridLength ColPhyTypesWidth
        {
            set => m_DisplaySettings.ColPhyTypesWidth = value;
            get => m_DisplaySettings.ColPhyTypesWidth;
        }

        public DataGridLength ColRssiLevelWidth
        {
            set => m_DisplaySettings.ColRssiLevelWidth = value;
            get => m_DisplaySettings.ColRssiLevelWidth;
        }

        public DataGridLength ColRssiWidth
        {
            set => m_DisplaySettings.ColRssiWidth = value;
            get => m_DisplaySettings.ColRssiWidth;
        }

        public DataGridLength ColRssiPercentageWidth
        {
            set => m_DisplaySettings.ColRssiPercentageWidth = value;
            get => m_DisplaySettings.ColRssiPercentageWidth;
        }

        public DataGridLength ColRssiAverageWidth
        {
            set => m_DisplaySettings.ColRssiAverageWidth = value;
            get => m_DisplaySettings.ColRssiAverageWidth;
        }

        public DataGridLength ColRssiMaxWidth
        {
            set => m_DisplaySettings.ColRssiMaxWidth = value;
            get => m_DisplaySettings.ColRssiMaxWidth;
        }

        public DataGridLength ColRssiMinWidth
        {
            set => m_DisplaySettings.ColRssiMinWidth = value;
            get => m_DisplaySettings.ColRssiMinWidth;
        }

        public DataGridLength ColTimeWidth
        {
            set => m_DisplaySettings.ColTimeWidth = value;
            get => m_DisplaySettings.ColTimeWidth;
        }

        // Inspector panels columns visibility properties.
        public GridLength InspectorSidePanelWidth
        {
            // The side panel width and the record table widths use the same pass-through pattern,
            // and their changes are re-raised by the settings handler.
            set => m_DisplaySettings.InspectorSidePanelWidth = value;
            get => m_DisplaySettings.InspectorSidePanelWidth;
        }

        public DataGridLength ColRecordTimeWidth
        {
            set => m_DisplaySettings.ColRecordTimeWidth = value;
            get => m_DisplaySettings.ColRecordTimeWidth;
        }

        public DataGridLength ColRecordRssiWidth
        {
            set => m_DisplaySettings.ColRecordRssiWidth = value;
            get => m_DisplaySettings.ColRecordRssiWidth;
        }

        public DataGridLength ColRecordChannelWidth
        {
            set => m_DisplaySettings.ColRecordChannelWidth = value;
            get => m_DisplaySettings.ColRecordChannelWidth;
        }

        public DataGridLength ColRecordSecurityWidth
        {
            set => m_DisplaySettings.ColRecordSecurityWidth = value;
            get => m_DisplaySettings.ColRecordSecurityWidth;
        }

        public DataGridLength ColRecordPhyTypesWidth
        {
            set => m_DisplaySettings.ColRecordPhyTypesWidth = value;
            get => m_DisplaySettings.ColRecordPhyTypesWidth;
        }

        // Sorting properties.
        public SortingRule<InspectorSortingType> InspectorSortingRuleCurrent
        {
            // The whole rule is stored in display settings. A change re-sorts the list and
            // re-raises all four sorting properties.
            set => m_DisplaySettings.InspectorSortingRuleCurrent = value;
            get => m_DisplaySettings.InspectorSortingRuleCurrent;
        }

        public InspectorSortingType InspectorSortingTypeCurrent
        {
            // Builds a new rule that keeps the current direction and replaces only the sort key.
            // The direction setter below does the reverse.
            set => m_DisplaySettings.InspectorSortingRuleCurrent = new SortingRule<InspectorSortingType>(
                value,
                m_DisplaySettings.InspectorSortingRuleCurrent.Direction);
            get => m_DisplaySettings.InspectorSortingRuleCurrent.Sort;
        }

        public SortingDirectionType InspectorSortingDirectionTypeCurrent
        {
            set => m_DisplaySettings.InspectorSortingRuleCurrent = new SortingRule<InspectorSortingType>(
                m_DisplaySettings.InspectorSortingRuleCurrent.Sort,
                value);
            get => m_DisplaySettings.InspectorSortingRuleCurrent.Direction;
        }

        public string InspectorSortingValueCurrent
        {
            get
            {
                // Maps the sort key to a localized column label. Graph, level and raw RSSI all map
                // to the same signal label, and unlisted values give an empty name.
                var sortingTypeName =
                    m_DisplaySettings.InspectorSortingRuleCurrent.Sort switch
                    {
                        InspectorSortingType.Ssid => Strings.Doc.Ssid,
                        InspectorSortingType.Bssid => Strings.Doc.Bssid,
                        InspectorSortingType.Alias => Strings.Doc.Alias,
                        InspectorSortingType.RssiChart => Strings.Doc.Signal,
                        InspectorSortingType.Channel => Strings.Doc.Channel,
                        InspectorSortingType.Frequency => Strings.Doc.Frequency,
                        InspectorSortingType.ChannelWidth => Strings.Doc.ChannelWidth,
                        InspectorSortingType.Band => Strings.Doc.Band,
                        InspectorSortingType.Security => Strings.Doc.SecurityTypes,
                        InspectorSortingType.Vendor => Strings.Doc.Vendor,
                        InspectorSortingType.Type => Strings.Doc.Type,
                        InspectorSortingType.PhyTypes => Strings.Doc.PhyTypes,
                        InspectorSortingType.RssiLevel => Strings.Doc.Signal,
                        InspectorSortingType.Rssi => Strings.Doc.Signal,
                        InspectorSortingType.RssiPercentage => Strings.Doc.SignalPercentage,
                        InspectorSortingType.RssiAverage => Strings.Doc.SignalAverage,
                        InspectorSortingType.RssiMax => Strings.Doc.SignalMax,
                        InspectorSortingType.RssiMin => Strings.Doc.SignalMin,
                        InspectorSortingType.Time => Strings.Doc.LastSeen,
                        _ => string.Empty
                    };
                // Inserts the label into the localized sort-by format for the drop-down button
                // caption.
                return string.Format(Strings.Doc.DropDownButton_SortBy, sortingTypeName);
            }
        }

        // Access point footer properties.
        public AccessPointViewModel? AccessPointCurrent
        {
            // The selected row. When charts exist, selecting it also highlights the matching chart
            // elements.
            get { return m_AccessPointCurrent; }
            set
            {
                if (!ReferenceEquals(m_AccessPointCurrent, value))
                {
                    m_AccessPointCurrent = value;
                    RaisePropertyChangedEvent(nameof(AccessPointCurrent));

                    // The chart setters map the element back to this same access point, and the
                    // reference check in this setter then ends the round trip, so the mutual
                    // assignment does not loop.
                    if (m_AreChartElementsInitialized)
                    {
                        RssiNoiseChartElementCurrent = m_AccessPointCurrent?.ChartPolylineElement;
                        BandChartElementCurrent = m_AccessPointCurrent?.ChartTrapezeElement;
                    }
                }
            }
        }

        /// <summary>
        /// Three-state header checkbox. No checked rows gives false, all suited rows checked gives
        /// true, and otherwise null (indeterminate). With 5 suited and 3 checked it is null, and
        /// with 0 suited and 0 checked it is false.
        /// </summary>
        public bool? IsAllChecked =>
            m_CheckedAccessPointCount == 0
                ? false
                : (m_CheckedAccessPointCount == m_FilteredAccessPointCount ? true : null);

        /// <summary>
        /// Toggles the check mark of the selected row. It is enabled only while a row is selected.
        /// </summary>
        public ICommand CheckCurrentCommand => Cmd.Create(() =>
        {
            var accessPoint = AccessPointCurrent;
            if (accessPoint != null)
            {
                accessPoint.IsChecked = !accessPoint.IsChecked;
            }
        }, () => AccessPointCurrent != null);

        /// <summary>
        /// Acts only on rows that pass the filter. Hidden rows keep their state.
        /// </summary>
        public ICommand CheckAllCommand => Cmd.Create(() =>
        {
            foreach (AccessPointViewModel item in m_AccessPointsView)
            {
                item.IsChecked = true;
            }
        }, () => m_AccessPointsView.Count != 0);

        public ICommand UncheckAllCommand => Cmd.Create(() =>
        {
            foreach (AccessPointViewModel item in m_AccessPointsView)
            {
                item.IsChecked = false;
            }
        }, () => m_AccessPointsView.Count != 0);

        /// <summary>
        /// If any visible row is unchecked, every visible row is checked, and otherwise every
        /// visible row is unchecked. With states (on, off, on) all become on, and with (on, on) all
        /// become off.
        /// </summary>
        public ICommand ToggleAllCommand => Cmd.Create(() =>
        {
            var uncheckedAny = false;
            foreach (AccessPointViewModel item in m_AccessPointsView)
            {
                if (!item.IsChecked)
                {
                    uncheckedAny = true;
                    break;
                }
            }
            foreach (AccessPointViewModel item in m_AccessPointsView)
            {
                item.IsChecked = uncheckedAny;
            }
        }, () => m_AccessPointsView.Count != 0);

        /// <summary>
        /// Flips each visible row individually, so (on, off) becomes (off, on).
        /// </summary>
        public ICommand InvertCheckStateCommand => Cmd.Create(() =>
        {
            foreach (AccessPointViewModel item in m_AccessPointsView)
            {
                item.IsChecked = !item.IsChecked;
            }
        }, () => m_AccessPointsView.Count != 0);

        /// <summary>
        /// Iterates the full list rather than the view. Rows that passed the last filter run become
        /// checked and every other row becomes unchecked.
        /// </summary>
        public ICommand SelectFilterredCommand => Cmd.Create<string>(item =>
        {
            foreach (AccessPointViewModel accessPoint in m_AccessPoints)
            {
                accessPoint.IsChecked = accessPoint.IsSuited;
            }
        });

        public ChannelsViewModel ChannelsViewModel => m_ChannelsViewModel;

        /// <summary>
        /// Copies the selected access point as exportable text with only the currently visible
        /// columns. Any failure is logged instead of shown to the user.
        /// </summary>
        public ICommand CopyCommand => Cmd.Create(() =>
        {
            if (m_AccessPointCurrent?.AccessPointDescription != null)
            {
                try
                {
                    var accessPointDataTypeDescriptions = CreateAccessPointDataTypeDescriptions();
                    var csvData = InspectorData.Exporter.GetExportableDataForAccessPointDescription(
                        m_AccessPointCurrent?.AccessPointDescription,
                        accessPointDataTypeDescriptions,
                        false);
                    // The clipboard is a shared system resource and can throw, which is why this
                    // call sits inside the try block.
                    Clipboard.SetDataObject(csvData);
                }
                catch (Exception e)
                {
                    App.Debug.Log(ImportanceType.Error, e, "Clipboard error.");
                }
            }
        }, () => m_AccessPointCurrent?.AccessPointDescription != null);

        // Rssi noise graph properties.
        public ObservableCollection<ChartPolylineElement> RssiNoiseChartElements
        {
            // Reading any chart collection or selection triggers the one-time population from the
            // access points already held.
            get
            {
                EnsureChartElements();

                return m_RssiNoiseChartElements;
            }
        }

        /// <summary>
        /// Read through EnsureChartElements for the same lazy population. Writes come from chart
        /// clicks.
        /// </summary>
        public ChartElement? RssiNoiseChartElementCurrent
        {
            get
            {
                EnsureChartElements();

                return m_RssiNoiseChartElementCurrent;
            }

            set
            {
                if (!ReferenceEquals(m_RssiNoiseChartElementCurrent, value))
                {
                    // A value that is not a polyline is stored as null.
                    m_RssiNoiseChartElementCurrent = value as ChartPolylineElement;
                    RaisePropertyChangedEvent(nameof(RssiNoiseChartElementCurrent));

                    // Finds the row whose BSSID matches the element's Data, which is compared as a
                    // Mac. If no row matches, the selection is cleared.
                    AccessPointCurrent = m_RssiNoiseChartElementCurrent != null
                        ? m_AccessPoints.FirstOrDefault(o => (Mac)o.Bssid == (Mac)m_RssiNoiseChartElementCurrent.Data)
                        : null;
                }
            }
        }

        // Band graph properties.
        public ObservableCollection<ChartTrapezeElement> Band24ChartElements
        {
            // The 2.4, 5 and 6 GHz collections are each filled lazily on first read, like the RSSI
            // collection.
            get
            {
                EnsureChartElements();

                return m_Band24ChartElements;
            }
        }

        public ObservableCollection<ChartTrapezeElement> Band5ChartElements
        {
            get
            {
                EnsureChartElements();

                return m_Band5ChartElements;
            }
        }

        public ObservableCollection<ChartTrapezeElement> Band6ChartElements
        {
            get
            {
                EnsureChartElements();

                return m_Band6ChartElements;
            }
        }

        /// <summary>
        /// Selection in any band chart. It maps back to a row by BSSID in the same way as the RSSI
        /// chart selection.
        /// </summary>
        public ChartElement? BandChartElementCurrent
        {
            get
            {
                EnsureChartElements();

                return m_BandChartElementCurrent;
            }

            set
            {
                if (!ReferenceEquals(m_BandChartElementCurrent, value))
                {
                    // A value that is not a trapeze element is stored as null.
                    m_BandChartElementCurrent = value as ChartTrapezeElement;
                    RaisePropertyChangedEvent(nameof(BandChartElementCurrent));

                    AccessPointCurrent = m_BandChartElementCurrent != null
                        ? m_AccessPoints.FirstOrDefault(o => (Mac)o.Bssid == (Mac)m_BandChartElementCurrent.Data)
                        : null;
                }
            }
        }

        // Scroll bar properties.
        public InspectorRssiGraphsIntervalType InspectorRssiGraphsIntervalTypeCurrent
        {
            set
            {
                // Validates the enum before storing it. The scroll range and viewport are updated
                // later in the display-settings handler.
                if (!Enum.IsDefined(typeof(InspectorRssiGraphsIntervalType), value))
                    throw new PropertyAssignmentException(value, nameof(
                        InspectorRssiGraphsIntervalTypeCurrent));

                m_DisplaySettings.InspectorRssiGraphsIntervalTypeCurrent = value;
            }
            get => m_DisplaySettings.InspectorRssiGraphsIntervalTypeCurrent;
        }

        public bool IsRssiGraphsAutoscrollEnabled
        {
            // Turning autoscroll on snaps the scroll value to the maximum through the settings
            // handler.
            set => m_DisplaySettings.IsRssiGraphsAutoscrollEnabled = value;
            get => m_DisplaySettings.IsRssiGraphsAutoscrollEnabled;
        }
        public bool IsRssiGraphsVisible
        {
            set => m_DisplaySettings.IsRssiGraphsVisible = value;
            get => m_DisplaySettings.IsRssiGraphsVisible;
        }
        public bool IsBand2GraphsVisible
        {
            set => m_DisplaySettings.IsBand2GraphsVisible = value;
            get => m_DisplaySettings.IsBand2GraphsVisible;
        }
        public bool IsBand5GraphsVisible
        {
            set => m_DisplaySettings.IsBand5GraphsVisible = value;
            get => m_DisplaySettings.IsBand5GraphsVisible;
        }
        public bool IsBand6GraphsVisible
        {
            set => m_DisplaySettings.IsBand6GraphsVisible = value;
            get => m_DisplaySettings.IsBand6GraphsVisible;
        }
        public bool IsBand2GraphsInactiveNetworksVisible
        {
            set => m_DisplaySettings.IsBand2GraphsInactiveNetworksVisible = value;
            get => m_DisplaySettings.IsBand2GraphsInactiveNetworksVisible;
        }
        public bool IsBand5GraphsInactiveNetworksVisible
        {
            set => m_DisplaySettings.IsBand5GraphsInactiveNetworksVisible = value;
            get => m_DisplaySettings.IsBand5GraphsInactiveNetworksVisible;
        }
        public bool IsBand6GraphsInactiveNetworksVisible
        {
            set => m_DisplaySettings.IsBand6GraphsInactiveNetworksVisible = value;
            get => m_DisplaySettings.IsBand6GraphsInactiveNetworksVisible;
        }

        /// <summary>
        /// Scroll positions are tick offsets from OriginTime. For example, a first record 2 minutes
        /// after OriginTime gives a minimum of 1,200,000,000 ticks.
        /// </summary>
        public double HorizontalScrollBarMinimum => (m_BeginTime - OriginTime).Ticks;

        /// <summary>
        /// The last position at which a full viewport still ends at the newest record. With the end
        /// at 10 minutes and a 5-minute interval, the maximum is 5 minutes in ticks. With less data
        /// than one interval, the maximum falls below the minimum.
        /// </summary>
        public double HorizontalScrollBarMaximum =>
            (m_EndTime - OriginTime).Ticks -
            InspectorRssiGraphsIntervalTypeUtils.GetTimeSpan(m_DisplaySettings.InspectorRssiGraphsIntervalTypeCurrent).Ticks;

        /// <summary>
        /// Both user drags and UpdateHorizontalScrollBarValue write here, and only the user path
        /// should turn autoscroll off.
        /// </summary>
        public double HorizontalScrollBarValue
        {
            get { return m_HorizontalScrollBarValue; }
            set
            {
                if (m_HorizontalScrollBarValue != value)
                {
                    m_HorizontalScrollBarValue = value;
                    RaisePropertyChangedEvent(nameof(HorizontalScrollBarValue));

                    // If the user modified the scroll value, we have to disable autoscroll.
                    if (HorizontalScrollBarMinimum < HorizontalScrollBarMaximum &&
                        m_HorizontalScrollBarValue != HorizontalScrollBarMaximum)
                    {
                        // Skipped when the range is degenerate (minimum at or above maximum) or
                        // the value sits exactly at the maximum. Programmatic snapping to the end
                        // therefore keeps autoscroll on.
                        m_DisplaySettings.IsRssiGraphsAutoscrollEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// One graph interval in ticks. The view shows a window of this width starting at the
        /// scroll value.
        /// </summary>
        public double HorizontalScrollBarViewportSize =>
            InspectorRssiGraphsIntervalTypeUtils.GetTimeSpan(
                m_DisplaySettings.InspectorRssiGraphsIntervalTypeCurrent)
                .Ticks;

        /// <summary>
        /// Arrow steps move 15 seconds and page steps move 60 seconds, in the same tick units as
        /// the range.
        /// </summary>
        public double HorizontalScrollBarSmallChange => TimeSpan.FromSeconds(15).Ticks;
        public double HorizontalScrollBarLargeChange => TimeSpan.FromSeconds(60).Ticks;

        /// <summary>
        /// The Boolean parameter chooses the debug data-parser export or the CSV export. Both are
        /// enabled only while some access point is held.
        /// </summary>
        public ICommand ExportCommand => Cmd.Create<bool>(Exp, debug => m_AccessPoints.Count != 0);

        /// <summary>
        /// Sets up state, hooks settings, application and scheduler events, and leaves scanning
        /// disabled. The owner must call CompleteActivationInitialization before any scan can
        /// start.
        /// </summary>
        public InspectorViewModel(MainViewModel parent, IInspectorDisplaySettings displaySettings, IInspectorIntervalSettings intervalSettings, IInspectorAccessPointSelectionSettings accessPointSelectionSettings)
            : base(parent)
        {
            // Each settings object is required, and null is rejected before any field or event
            // hook is set.
            if (displaySettings == null)
                throw new ParameterException(nameof(displaySettings), displaySettings);
            if (intervalSettings == null)
                throw new ParameterException(nameof(intervalSettings), intervalSettings);
            if (accessPointSelectionSettings == null)
                throw new ParameterException(nameof(accessPointSelectionSettings), accessPointSelectionSettings);

            m_DisplaySettings = displaySettings;
            m_IntervalSettings = intervalSettings;
            m_AccessPointSelectionSettings = accessPointSelectionSettings;

            // Create scanning and registry resources.
            m_Scheduler = App.Scheduler;
            // Registry-side buffers start empty. Nothing is replayed until the first
            // RegistryUpdated event.
            m_PendingRegistryChanges = new List<Action>();
            m_PendingRemovedRecords = null;
            m_AppliedRecords = new List<InspectorData.Record>();
            m_PartTypeCurrent = InspectorPartType.TabularData;
            m_IsPeriodicScanEnabled = false;
            m_IsActivationInitialized = false;

            // The view is created once over this list instance. Filter, sort and placeholder
            // settings are applied here and kept for the object's lifetime.
            m_AccessPoints = new List<AccessPointViewModel>();
            m_AccessPointsView = (ListCollectionView)CollectionViewSource.GetDefaultView(m_AccessPoints);
            // IsSuited both decides visibility and records the result on each row, which the
            // counters rely on.
            m_AccessPointsView.Filter = IsSuited;
            // Sorting goes through this class's IComparer implementation, which delegates to the
            // rows' own comparison.
            m_AccessPointsView.CustomSort = this;
            // Hides the new-item placeholder row that editable DataGrid bindings could otherwise
            // add.
            m_AccessPointsView.NewItemPlaceholderPosition = NewItemPlaceholderPosition.None;
            m_AccessPointsSkeletonView = null;

            // Shares the master list, so channel data follows the same additions and removals.
            m_ChannelsViewModel = new ChannelsViewModel(m_AccessPoints);

            m_ChannelOptions = new List<string>();
            m_VendorOptions = new List<string>();
            m_IsUpdatingAccessPoints = false;
            m_FilteredAccessPointCount = 0;
            m_CheckedAccessPointCount = 0;
            // Define is handed over as the provider of option lists for channel and vendor menu
            // entries.
            m_FilterExplorer = new AppFilterExplorer(Define);
            m_AccessPointCurrent = null;

            m_AreChartElementsInitialized = false;
            m_RssiNoiseChartElements = new InspectorChartElementCollection<ChartPolylineElement>();
            m_RssiNoiseChartElementCurrent = null;
            m_Band24ChartElements = new InspectorChartElementCollection<ChartTrapezeElement>();
            m_Band5ChartElements = new InspectorChartElementCollection<ChartTrapezeElement>();
            m_Band6ChartElements = new InspectorChartElementCollection<ChartTrapezeElement>();
            m_BandChartElementCurrent = null;

            // With begin and end equal to OriginTime, the initial minimum is zero and the maximum
            // is minus one viewport.
            m_BeginTime = OriginTime;
            m_EndTime = OriginTime;
            m_HorizontalScrollBarValue = 0;
            // Recorded so the first interval change can shift the scroll value by the difference
            // in viewport size.
            m_LastHorizontalScrollBarViewportSize = HorizontalScrollBarViewportSize;
            m_DetailedTarget = null;
            m_HistoryLoadGeneration = 0;

            m_IsFirstScanCompleted = false;
            m_FirstScanError = null;
            m_EmptyState = new InspectorEmptyStateViewModel();
            m_IsEmptyStateVisible = false;

            // Restore saved per-access-point user selection (pins and checks).
            m_AccessPointSelectionSettings.Initialize();

            // Hook into settings changed events.
            m_FilterExplorer.RuleChanged += FilterExplorer_RuleChanged;
            // Settings changes are raised on whatever thread sets them and are handled inline.
            m_DisplaySettings.PropertyChanged += InspectorDisplaySettings_PropertyChanged;
            m_IntervalSettings.PropertyChanged += InspectorIntervalSettings_PropertyChanged;

            // Hook into application and registry events.
            System.Windows.Application.Current.Exit += Application_Exit;
            // The scheduler and registry handlers below run on the scheduler's thread. They either
            // queue work or marshal to the dispatcher before touching bindable state.
            m_Scheduler.Tick += Scheduler_Tick;
            m_Scheduler.ScanInterrupted += Scheduler_ScanInterrupted;
            m_Scheduler.ScanSucceed += Scheduler_ScanSucceed;
            m_Scheduler.RegistryUpdated += Scheduler_RegistryUpdated;
            m_Scheduler.PropertyChanged += Scheduler_PropertyChanged;
            m_Scheduler.Registry.RecordInserted += Registry_RecordInserted;
            m_Scheduler.Registry.RecordRemoved += Registry_RecordRemoved;
            m_Scheduler.Registry.AccessPointsAdded += Registry_AccessPointsAdded;
            m_Scheduler.Registry.AccessPointsRemoved += Registry_AccessPointsRemoved;

            // Kept off explicitly so no scan starts before activation, regardless of the
            // scheduler's previous state.
            m_Scheduler.IsScanEnabled = false;

            // Initialize periodic scan settings.
            ApplyIntervalSettings();

            // Initialize horizontal scroll bar properties (min, max).
            UpdateHorizontalScrollBarValue(HorizontalScrollBarValue);
        }

        /// <summary>
        /// Runs once. Later calls are ignored, so the hidden-network flag is taken only from the
        /// first call.
        /// </summary>
        public void CompleteActivationInitialization(bool isHiddenIncluded)
        {
            // From here on, IsPeriodicScanEnabled changes are forwarded to the scheduler.
            if (!m_IsActivationInitialized)
            {
                m_IsActivationInitialized = true;
                m_Scheduler.IsHiddenIncluded = isHiddenIncluded;
                m_Scheduler.IsScanEnabled = m_IsPeriodicScanEnabled;
            }
        }

        /// <summary>
        /// Scanning follows page activity: becoming active turns periodic scanning on and becoming
        /// inactive turns it off.
        /// </summary>
        public override void ChangeActivityState(bool active)
        {
            base.ChangeActivityState(active);

            IsPeriodicScanEnabled = active;
        }

        /// <summary>
        /// Column list for exporting and copying access points, in output order. Each entry carries
        /// the current visibility flag, so hidden table columns are marked as hidden in the export.
        /// Level and graph columns have no entry here.
        /// </summary>
        private List<DataTypeDescription<AccessPointDataType>> CreateAccessPointDataTypeDescriptions()
        {
            return new List<DataTypeDescription<AccessPointDataType>>
            {
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Bssid, Strings.Doc.Bssid,        IsColBssidVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Ssid,  Strings.Doc.Ssid,         IsColSsidVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Alias, Strings.Doc.Alias,        IsColAliasVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Vendor, Strings.Doc.Vendor,      IsColVendorVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Type,   Strings.Doc.Type,        IsColTypeVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Channel,      Strings.Doc.Channel,      IsColChannelVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Frequency,    Strings.Doc.Frequency,    IsColFrequencyVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.ChannelWidth, Strings.Doc.ChannelWidth, IsColChannelWidthVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Band,     Strings.Doc.Band,        IsColBandVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.PhyTypes, Strings.Doc.PhyTypes,    IsColPhyTypesVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Security, Strings.Doc.SecurityTypes, IsColSecurityVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Rssi,           Strings.Doc.Signal,           IsColRssiVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.RssiPercentage, Strings.Doc.SignalPercentage, IsColRssiPercentageVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.RssiAverage,    Strings.Doc.SignalAverage,    IsColRssiAverageVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.RssiMin,        Strings.Doc.SignalMin,        IsColRssiMinVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.RssiMax,        Strings.Doc.SignalMax,        IsColRssiMaxVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Time, Strings.Doc.LastSeen, IsColTimeVisible)
            };
        }

        /// <summary>
        /// Record exports always contain all five record columns, independent of any table setting.
        /// </summary>
        private List<DataTypeDescription<RecordDataType>> CreateRecordDataTypeDescriptions()
        {
            // Export all columns regardless of current visibility.
            return new List<DataTypeDescription<RecordDataType>>
            {
                new DataTypeDescription<RecordDataType>(RecordDataType.Time, Strings.Doc.Time, true),
                new DataTypeDescription<RecordDataType>(RecordDataType.Rssi, Strings.Doc.Signal, true),
                new DataTypeDescription<RecordDataType>(RecordDataType.Channel, Strings.Doc.Channel, true),
                new DataTypeDescription<RecordDataType>(RecordDataType.PhyTypes, Strings.Doc.PhyTypes, true),
                new DataTypeDescription<RecordDataType>(RecordDataType.Security, Strings.Doc.SecurityTypes, true)
            };
        }

        /// <summary>
        /// Pushes all three interval settings into the scheduler and registry. It runs in the
        /// constructor, and later changes are applied one at a time by the interval handler.
        /// </summary>
        private void ApplyIntervalSettings()
        {
            m_Scheduler.ScanInterval =
                InspectorPeriodicScanIntervalTypeUtils.GetTimeSpan(
                    m_IntervalSettings.InspectorPeriodicScanIntervalTypeCurrent);

            // Controls how long an access point stays in the registry without being seen, and the
            // next setting does the same for individual records.
            m_Scheduler.Registry.InactiveAccessPointForgetTimeInterval =
                InspectorAccessPointRemovingIntervalTypeUtils.GetTimeSpan(
                    m_IntervalSettings.InspectorAccessPointRemovingIntervalTypeCurrent);

            m_Scheduler.Registry.RecordForgetTimeInterval =
                InspectorRecordRemovingIntervalTypeUtils.GetTimeSpan(
                    m_IntervalSettings.InspectorRecordRemovingIntervalTypeCurrent);
        }
        /// <summary>
        /// Option provider for the filter explorer. Menu names are compared to localized labels,
        /// and unknown names get no options. The returned lists are live, so later rebuilds show
        /// through.
        /// </summary>
        private IEnumerable<object> Define(string name)
        {
            IEnumerable<object> options;
            if (name == Strings.Doc.MenuItem_Channel)
            {
                options = m_ChannelOptions;
            }
            else if (name == Strings.Doc.MenuItem_Vendor)
            {
                options = m_VendorOptions;
            }
            else
            {
                options = Enumerable.Empty<object>();
            }
            return options;
        }

        /// <summary>
        /// Band filter for the list. Outside the charts part every band passes. In charts, only the
        /// first visible band in the order 2.4, 5, 6 GHz is kept, and if none is visible all bands
        /// pass.
        /// </summary>
        private BandType GetVisibleChartBands()
        {
            BandType visible;

            // Example: in charts with only the 5 and 6 GHz graphs visible, the result is 5 GHz
            // alone.
            if (PartTypeCurrent == InspectorPartType.Charts)
            {
                if (m_DisplaySettings.IsBand2GraphsVisible)
                {
                    visible = BandType.Band24;
                }
                else if (m_DisplaySettings.IsBand5GraphsVisible)
                {
                    visible = BandType.Band5;
                }
                else if (m_DisplaySettings.IsBand6GraphsVisible)
                {
                    visible = BandType.Band6;
                }
                else
                {
                    // No band graph visible falls back to all bands rather than hiding every row.
                    visible = BandType.Band24 | BandType.Band5 | BandType.Band6;
                }
            }
            else
            {
                visible = BandType.Band24 | BandType.Band5 | BandType.Band6;
            }

            return visible;
        }

        /// <summary>
        /// Filter callback of the collection view. A row passes when it matches the current filter
        /// rule and its band is in the visible set.
        /// </summary>
        protected bool IsSuited(object instance)
        {
            bool suited;
            if (instance is AccessPointViewModel model)
            {
                var visible = GetVisibleChartBands();
                // Assumes each row has a state with a channel. Placeholder rows never reach this
                // filter because they live in a separate view.
                suited = (model.IsSuitedFor(m_FilterExplorer.RuleCurrent) && visible.HasFlag(model.State!.Channel.Band));
                // Stores the result on the row. The raised change is ignored during
                // RefreshAccessPoints, where the counters are rebuilt anyway.
                model.IsSuited = suited;
            }
            else
            {
                suited = false;
            }

            return suited;
        }

        /// <summary>
        /// IComparer used by the view. Pairs of rows use the rows' own CompareTo, and any other
        /// pair is ordered so that null comes first.
        /// </summary>
        public int Compare(object? origin, object? target)
        {
            if (!(origin is AccessPointViewModel originViewModel) || !(target is AccessPointViewModel targetViewModel))
            {
                // Non-null minus non-null gives 0, null against a value gives -1, a value against
                // null gives 1, and two nulls give 0.
                return Convert.ToInt32(origin != null) - Convert.ToInt32(target != null);
            }

            return originViewModel.CompareTo(targetViewModel);
        }

        /// <summary>
        /// Decides whether an empty state is shown, and which one. It is shown only after the first
        /// scan and only when the filtered view has no rows.
        /// </summary>
        private void UpdateIsEmptyStateVisible()
        {
            // Check if empty state info should be shown.
            if (m_IsFirstScanCompleted && m_AccessPointsView.Count == 0)
            {
                // The error variant needs both an empty master list and a stored scan error.
                // Otherwise the rows exist but are filtered out, or were forgotten over time.
                if (m_AccessPoints.Count == 0 && m_FirstScanError != null)
                {
                    // There are no access points due to first scan error.
                    m_EmptyState.SetForEmptyByError(
                        Strings.Doc.Text_EmptyStateByErrorHeader,
                        string.Format(Strings.Doc.Text_EmptyStateByErrorDescription, m_FirstScanError),
                        Strings.Doc.Button_TryAgain,
                        Cmd.Create(() => IsPeriodicScanEnabled = true));
                }
                else
                {
                    // There are no access points due to filtering or memory cleanings.
                    m_EmptyState.SetForEmptyByFilter(
                        Strings.Doc.Text_EmptyStateByFilterDescription);
                }

                // The empty-state content is set before this flag changes, so the view has the
                // text ready when it becomes visible.
                IsEmptyStateVisible = true;
            }
            else
            {
                IsEmptyStateVisible = false;
            }
        }

        /// <summary>
        /// The start of the scroll range follows the oldest applied record, or the current time
        /// when none are held. The scroll value is re-clamped into the new range.
        /// </summary>
        private void UpdateBeginTime()
        {
            // Relies on m_AppliedRecords staying in insertion order, so index 0 holds the oldest
            // record.
            DateTime value = m_AppliedRecords.Count > 0 ? m_AppliedRecords[0].Time : DateTime.UtcNow;
            if (m_BeginTime != value)
            {
                m_BeginTime = value;
                RaisePropertyChangedEvent(nameof(HorizontalScrollBarMinimum));

                UpdateHorizontalScrollBarValue(value: HorizontalScrollBarValue);
            }
        }

        /// <summary>
        /// The end of the scroll range follows the newest applied record, or the current time, and
        /// it also re-clamps or re-snaps the value.
        /// </summary>
        private void UpdateEndTime()
        {
            DateTime value = m_AppliedRecords.Count > 0 ? m_AppliedRecords[m_AppliedRecords.Count - 1].Time : DateTime.UtcNow;
            if (m_EndTime != value)
            {
                m_EndTime = value;
                RaisePropertyChangedEvent(nameof(HorizontalScrollBarMaximum));

                UpdateHorizontalScrollBarValue(value: HorizontalScrollBarValue);
            }
        }

        /// <summary>
        /// Under autoscroll the value jumps to the maximum. Otherwise the requested value is
        /// clamped into [minimum, maximum]. For example, a request of 7 minutes with range 2 to 5
        /// minutes gives 5 minutes.
        /// </summary>
        private void UpdateHorizontalScrollBarValue(double value)
        {
            // Writing through the property raises the change. At the maximum it also keeps
            // autoscroll on.
            if (m_DisplaySettings.IsRssiGraphsAutoscrollEnabled)
            {
                HorizontalScrollBarValue = HorizontalScrollBarMaximum;
            }
            else
            {
                // When the maximum is below the minimum, the outer Min makes the maximum the
                // result.
                HorizontalScrollBarValue = Math.Min(Math.Max(HorizontalScrollBarMinimum, value),
                    HorizontalScrollBarMaximum);
            }
        }

        /// <summary>
        /// Rule edits re-filter the list. An analytics event is sent when the new rule has slots.
        /// </summary>
        private void FilterExplorer_RuleChanged(object? sender, EventArgs args)
        {
            // Ignored while the view is being refreshed, because option updates during a refresh
            // can raise RuleChanged and would otherwise start a second refresh.
            if (!m_IsUpdatingAccessPoints)
            {
                if (sender is AppFilterExplorer explorer)
                {
                    RefreshAccessPoints();
                    if (explorer.RuleCurrent is { HasSlots: true })
                    {
                        App.Analytics.AccessPointAdvancedFilter();
                    }
                }
            }
        }

        /// <summary>
        /// Single dispatcher for display-settings changes. It refreshes the list where filtering or
        /// sorting depends on the setting, and otherwise re-raises the same-named property so
        /// bindings update.
        /// </summary>
        private void InspectorDisplaySettings_PropertyChanged(
            object? sender, PropertyChangedEventArgs args)
        {
            // A sort change must refresh the view so the comparer runs again. The caption text
            // depends on it as well.
            if (args.PropertyName == nameof(IInspectorDisplaySettings.InspectorSortingRuleCurrent))
            {
                RefreshAccessPoints();
                RaisePropertyChangedEvent(nameof(InspectorSortingRuleCurrent));
                RaisePropertyChangedEvent(nameof(InspectorSortingTypeCurrent));
                RaisePropertyChangedEvent(nameof(InspectorSortingDirectionTypeCurrent));
                RaisePropertyChangedEvent(nameof(InspectorSortingValueCurrent));
            }
            else if (args.PropertyName == nameof(IInspectorDisplaySettings.InspectorRssiGraphsIntervalTypeCurrent))
            {
                // Keeps the right edge of the visible window fixed across an interval change.
                // Going from a 5-minute to a 1-minute interval moves value V to V plus 4 minutes,
                // and V plus 4 minutes plus 1 minute still equals V plus 5 minutes.
                UpdateHorizontalScrollBarValue(
                    value:
                    HorizontalScrollBarValue + m_LastHorizontalScrollBarViewportSize - HorizontalScrollBarViewportSize);

                // Stored after use, so the next change measures its difference from this interval.
                m_LastHorizontalScrollBarViewportSize = HorizontalScrollBarViewportSize;
                RaisePropertyChangedEvent(nameof(InspectorRssiGraphsIntervalTypeCurrent));
                RaisePropertyChangedEvent(nameof(HorizontalScrollBarViewportSize));
                RaisePropertyChangedEvent(nameof(HorizontalScrollBarMaximum));
            }
            else if (args.PropertyName == nameof(IInspectorDisplaySettings.IsRssiGraphsAutoscrollEnabled))
            {
                UpdateHorizontalScrollBarValue(value: HorizontalScrollBarValue);
                RaisePropertyChangedEvent(nameof(IsRssiGraphsAutoscrollEnabled));
            }
            else if (args.PropertyName == nameof(IInspectorDisplaySettings.IsRssiGraphsVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsBand2GraphsVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsBand5GraphsVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsBand6GraphsVisible))
            {
                // Graph visibility changes the band filter in the charts part, so the rows must be
                // filtered again.
                RefreshAccessPoints();
                RaisePropertyChangedEvent(args.PropertyName);
            }
            else if (args.PropertyName == nameof(IInspectorDisplaySettings.InspectorSidePanelWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsBand2GraphsInactiveNetworksVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsBand5GraphsInactiveNetworksVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsBand6GraphsInactiveNetworksVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColSsidVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColBssidVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColAliasVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColRssiGraphVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColChannelVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColFrequencyVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColChannelWidthVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColBandVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColSecurityVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColVendorVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColTypeVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColPhyTypesVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColRssiLevelVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColRssiVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColRssiPercentageVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColRssiAverageVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColRssiMaxVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColRssiMinVisible) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.IsColTimeVisible))
            {
                // Settings that only affect layout are re-raised without touching the list.
                RaisePropertyChangedEvent(args.PropertyName);
            }
            else if (args.PropertyName == nameof(IInspectorDisplaySettings.ColSsidWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColBssidWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColAliasWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColRssiGraphWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColChannelWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColFrequencyWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColChannelWidthWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColBandWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColSecurityWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColVendorWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColTypeWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColPhyTypesWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColRssiLevelWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColRssiWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColRssiPercentageWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColRssiAverageWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColRssiMaxWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColRssiMinWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColTimeWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColRecordTimeWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColRecordRssiWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColRecordChannelWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColRecordSecurityWidth) ||
                     args.PropertyName == nameof(IInspectorDisplaySettings.ColRecordPhyTypesWidth))
            {
                RaisePropertyChangedEvent(args.PropertyName);
            }
        }

        /// <summary>
        /// Pushes one changed interval setting into the scheduler or registry. Other property names
        /// are ignored.
        /// </summary>
        private void InspectorIntervalSettings_PropertyChanged(
            object? sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case nameof(IInspectorIntervalSettings.InspectorPeriodicScanIntervalTypeCurrent):
                    m_Scheduler.ScanInterval = InspectorPeriodicScanIntervalTypeUtils.GetTimeSpan(
                        m_IntervalSettings.InspectorPeriodicScanIntervalTypeCurrent);
                    break;

                case nameof(IInspectorIntervalSettings.InspectorAccessPointRemovingIntervalTypeCurrent):
                    m_Scheduler.Registry.InactiveAccessPointForgetTimeInterval =
                        InspectorAccessPointRemovingIntervalTypeUtils.GetTimeSpan(
                            m_IntervalSettings.InspectorAccessPointRemovingIntervalTypeCurrent);
                    break;

                case nameof(IInspectorIntervalSettings.InspectorRecordRemovingIntervalTypeCurrent):
                    m_Scheduler.Registry.RecordForgetTimeInterval =
                        InspectorRecordRemovingIntervalTypeUtils.GetTimeSpan(
                            m_IntervalSettings.InspectorRecordRemovingIntervalTypeCurrent);
                    break;
            }
        }

        /// <summary>
        /// Saving happens only when the exit code is zero, so a nonzero exit leaves the stored
        /// selection as it was.
        /// </summary>
        private void Application_Exit(object? sender, ExitEventArgs args)
        {
            // Persist the user's per-access-point selection so it is restored
            // on the next launch.
            if (args.ApplicationExitCode == 0)
            {
                SaveAccessPointSelection();
            }
        }

        /// <summary>
        /// Periodic tick that refreshes each row's last-seen time. When raised off the UI thread it
        /// re-posts itself to the dispatcher and returns.
        /// </summary>
        private void Scheduler_Tick(object? sender, EventArgs args)
        {
            // When no application exists, the comparison is false, the conditional BeginInvoke
            // does nothing, and the handler returns without work.
            if (!ReferenceEquals(Thread.CurrentThread, System.Windows.Application.Current?.Dispatcher.Thread))
            {
                System.Windows.Application.Current?.Dispatcher.BeginInvoke(
                    (EventHandler)Scheduler_Tick, sender, args);

                return;
            }

            // Iterates the master list, so hidden rows are updated as well and are current when
            // they reappear.
            foreach (var view in m_AccessPoints)
            {
                view.UpdateLastTime();
            }
        }

        /// <summary>
        /// Maps a scan failure to a localized error for the empty state, then shows a dialog and
        /// stores the user's choice in args.UserDecision.
        /// </summary>
        private void Scheduler_ScanInterrupted(object sender, ScenarioInterruptedEventArgs<UserDecisionType, ScanInterruptedDetails> args)
        {
            // Dialog callback that opens the privacy location.
            bool OpenSettings(object? context)
            {
                App.Navigator.SetPrivacyLocation();
                return false;
            }

            // Invoke blocks the scheduler thread until the dialog is answered, so the decision
            // written into args is in place when the raising code continues.
            if (!ReferenceEquals(Thread.CurrentThread, System.Windows.Application.Current?.Dispatcher.Thread))
            {
                System.Windows.Application.Current?.Dispatcher.Invoke(
                    DispatcherPriority.Normal,
                    (ScenarioInterruptedEventHandler<UserDecisionType, ScanInterruptedDetails>)Scheduler_ScanInterrupted,
                    sender, args);

                return;
            }

            // A failed scan also ends the loading phase, which drops the skeleton rows.
            IsFirstScanCompleted = true;

            string error;
            // Converts the error type into the message for the empty state. Unknown and any
            // unlisted type share the generic reason.
            switch (args.Details.Error)
            {
                case ScanErrorType.ServiceDisabled:
                    error = Strings.Doc.Text_ServiceDisabled;
                    break;
                case ScanErrorType.GeolocationDisabled:
                    error = Strings.Doc.Text_GeolocationDisabled;
                    break;
                case ScanErrorType.NoAdaptersFound:
                    error = Strings.Doc.Text_NoAdaptersFound;
                    break;
                case ScanErrorType.AdapterNotFound:
                    error = Strings.Doc.Text_AdapterNotFound;
                    break;
                case ScanErrorType.AdapterDisabled:
                    error = Strings.Doc.Text_AdapterDisabled;
                    break;
                default:
                    error = Strings.Doc.Text_EmptyStateByErrorReasonUnknown;
                    break;
            }
            // Stored before UpdateIsEmptyStateVisible so the error variant can include it. It is
            // shown only if no access points are held.
            m_FirstScanError = error;
            UpdateIsEmptyStateVisible();

            // For most errors the primary button aborts, the tertiary button confirms and opens a
            // feedback report, and anything else confirms. Geolocation reverses this: only the
            // secondary button confirms, and everything else aborts.
            switch (args.Details.Error)
            {
                case ScanErrorType.Unknown:
                    {
                        // App.Navigator.Alert returns the pressed button, and the nested switch
                        // turns it into the scheduler's decision.
                        switch (App.Navigator.Alert(DgBox.GetScanUnknownErrorViewModel()))
                        {
                            case DgBoxButtonResult.Primary:
                                args.UserDecision = UserDecisionType.Abort;
                                break;
                            case DgBoxButtonResult.Tertiary:
                                args.UserDecision = UserDecisionType.Confirm;
                                App.Navigator.Report(Report.CreateFeedbackReport(App.Version));
                                break;
                            case DgBoxButtonResult.Secondary:
                            case DgBoxButtonResult.Cancel:
                            default:
                                args.UserDecision = UserDecisionType.Confirm;
                                break;
                        }

                        break;
                    }

                case ScanErrorType.ServiceDisabled:
                    {
                        switch (App.Navigator.Alert(DgBox.GetScanServiceDisabledErrorViewModel()))
                        {
                            case DgBoxButtonResult.Primary:
                                args.UserDecision = UserDecisionType.Abort;
                                break;
                            case DgBoxButtonResult.Tertiary:
                                args.UserDecision = UserDecisionType.Confirm;
                                App.Navigator.Report(Report.CreateFeedbackReport(App.Version));
                                break;
                            case DgBoxButtonResult.Secondary:
                            case DgBoxButtonResult.Cancel:
                            default:
                                args.UserDecision = UserDecisionType.Confirm;
                                break;
                        }

                        break;
                    }

                case ScanErrorType.GeolocationDisabled:
                    {
                        // The open-settings callback is attached to this dialog only, for the
                        // location error.
                        switch (App.Navigator.Alert(DgBox.GetScanGeolocationDisabledErrorViewModel(OpenSettings, null)))
                        {
                            case DgBoxButtonResult.Secondary:
                                args.UserDecision = UserDecisionType.Confirm;
                                break;
                            case DgBoxButtonResult.Primary:
                            default:
                                args.UserDecision = UserDecisionType.Abort;
                                break;
                        }

                        break;
                    }

                case ScanErrorType.NoAdaptersFound:
                    {
                        switch (App.Navigator.Alert(DgBox.GetScanNoAdaptersFoundErrorViewModel()))
                        {
                            case DgBoxButtonResult.Primary:
                                args.UserDecision = UserDecisionType.Abort;
                                break;
                            case DgBoxButtonResult.Tertiary:
                                args.UserDecision = UserDecisionType.Confirm;
                                App.Navigator.Report(Report.CreateFeedbackReport(App.Version));
                                break;
                            case DgBoxButtonResult.Secondary:
                            case DgBoxButtonResult.Cancel:
                            default:
                                args.UserDecision = UserDecisionType.Confirm;
                                break;
                        }

                        break;
                    }

                case ScanErrorType.AdapterNotFound:
                    {
                        switch (App.Navigator.Alert(DgBox.GetScanAdapterNotFoundErrorViewModel()))
                        {
                            case DgBoxButtonResult.Primary:
                                args.UserDecision = UserDecisionType.Abort;
                                break;
                            case DgBoxButtonResult.Tertiary:
                                args.UserDecision = UserDecisionType.Confirm;
                                App.Navigator.Report(Report.CreateFeedbackReport(App.Version));
                                break;
                            case DgBoxButtonResult.Secondary:
                            case DgBoxButtonResult.Cancel:
                            default:
                                args.UserDecision = UserDecisionType.Confirm;
                                break;
                        }

                        break;
                    }

                case ScanErrorType.AdapterDisabled:
                    {
                        switch (App.Navigator.Alert(DgBox.GetScanAdapterDisabledErrorViewModel()))
                        {
                            case DgBoxButtonResult.Primary:
                                args.UserDecision = UserDecisionType.Abort;
                                break;
                            case DgBoxButtonResult.Tertiary:
                                args.UserDecision = UserDecisionType.Confirm;
                                App.Navigator.Report(Report.CreateFeedbackReport(App.Version));
                                break;
                            case DgBoxButtonResult.Secondary:
                            case DgBoxButtonResult.Cancel:
                            default:
                                args.UserDecision = UserDecisionType.Confirm;
                                break;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Runs on the scheduler thread. The flag is read and cleared by the next
        /// Scheduler_RegistryUpdated.
        /// </summary>
        private void Scheduler_ScanSucceed(object? sender, EventArgs args)
        {
            // UI-thread performance: refresh views when scanner's results are applied.
            m_IsScanSucceedPending = true;
        }

        /// <summary>
        /// End of a registry update cycle on the scheduler thread. The queued actions, a state
        /// snapshot of every registry access point and both scan flags are moved into local values,
        /// the shared buffers are reset, and one UI-thread update is posted.
        /// </summary>
        private void Scheduler_RegistryUpdated(object? sender, EventArgs args)
        {
            if (m_PendingRegistryChanges.Count > 0 || m_IsScanSucceedPending)
            {
                // Clone per-access-point data on the scheduler thread and apply it on the UI thread.
                var changes = m_PendingRegistryChanges.ToArray();
                // One state snapshot per access point description, taken on the scheduler thread,
                // so the UI thread applies values instead of reading the live registry.
                var states = m_Scheduler.Registry.AccessPointDescriptions.Values.ToDictionary(
                    static o => o,
                    static o => new InspectorAccessPointState(o));
                var succeeded = m_IsScanSucceedPending;
                var failed = m_IsScanErrorPending;

                // Buffers are reset after copying. Removal records therefore start a new batch in
                // the next cycle.
                m_PendingRegistryChanges.Clear();
                m_PendingRemovedRecords = null;
                m_IsScanSucceedPending = false;
                m_IsScanErrorPending = false;

                // Posted asynchronously, so the scheduler does not wait for the UI. Each update
                // carries its own copy of the data.
                System.Windows.Application.Current?.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(
                    () => ApplyRegistryUpdate(changes, states, succeeded, failed)));
            }
        }

        /// <summary>
        /// Replays queued registry changes in order on the UI thread, applies the state snapshots,
        /// refreshes the list and options, and settles the first-scan and empty-state outcome.
        /// </summary>
        private void ApplyRegistryUpdate(Action[] changes, IReadOnlyDictionary<AccessPointDescription, InspectorAccessPointState> states, bool succeeded, bool failed)
        {
            // Row property changes during replay are ignored by the row handler.
            // RefreshAccessPoints afterwards recomputes the counters in full.
            m_IsUpdatingAccessPoints = true;
            try
            {
                foreach (var change in changes)
                {
                    change();
                }

                // Every row must have a snapshot entry. Rows removed in this batch are already
                // gone from the list.
                foreach (var model in m_AccessPoints)
                {
                    model.ApplyState(states[model.AccessPointDescription]);
                    // Pins are OR-ed in again from saved selection on every update, so a pin saved
                    // for a BSSID is never cleared by new state.
                    model.IsPinned |= m_AccessPointSelectionSettings.IsPinned(model.Bssid);
                }
                // Recomputed after the record changes so the scroll range matches the applied
                // records.
                UpdateBeginTime();
                UpdateEndTime();
            }
            finally
            {
                m_IsUpdatingAccessPoints = false;
            }

            // Passing true also rebuilds the channel and vendor options from the updated list.
            RefreshAccessPoints(updateOptions: true);

            if (succeeded || failed)
            {
                // A success clears any stored error. A failure keeps the error text set by
                // Scheduler_ScanInterrupted, or falls back to the generic reason.
                m_FirstScanError = succeeded ? null : (m_FirstScanError ?? Strings.Doc.Text_EmptyStateByErrorReasonUnknown);
                IsFirstScanCompleted = true;
                UpdateIsEmptyStateVisible();
            }

            if (succeeded)
            {
                // After a successful scan, hidden-network scanning follows the feature check.
                m_Scheduler.IsHiddenIncluded = App.Features.HiddenSsidDetection(false);
            }
        }
        /// <summary>
        /// Returns a snapshot of the applied records, so the caller can iterate it while the live
        /// list keeps changing.
        /// </summary>
        internal List<InspectorData.Record> GetRecordsCopy()
        {
            return new List<InspectorData.Record>(m_AppliedRecords);
        }

        /// <summary>
        /// Switches the detailed target and restarts history loading. The generation bump cancels
        /// batches still queued for the previous target.
        /// </summary>
        private void BeginDetailedHistory(AccessPointViewModel? target)
        {
            // Example: batches were scheduled under generation 3. The user picks another row, the
            // value becomes 4, and the pending generation-3 callback does nothing and does not
            // reschedule.
            m_HistoryLoadGeneration++;
            // The previous target drops a partially built history, so it starts cleanly if
            // selected again.
            m_DetailedTarget?.DiscardIncompleteHistory();
            m_DetailedTarget = target;

            if (m_DetailedTarget != null && !m_DetailedTarget.IsHistoryReady)
            {
                // An empty target is prepared with null instead of a copy of all applied records.
                m_DetailedTarget.PrepareHistory(m_DetailedTarget.IsEmpty
                    ? null
                    : GetRecordsCopy());
                // If preparing did not finish the history, the rest is appended in background
                // batches.
                if (!m_DetailedTarget.IsHistoryReady) ScheduleHistoryBatch(m_HistoryLoadGeneration);
            }
        }

        /// <summary>
        /// Queues one history batch at Background priority, so input and rendering run between
        /// batches. Nothing is queued once dispatcher shutdown has begun.
        /// </summary>
        private void ScheduleHistoryBatch(int generation)
        {
            var dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            // Uses the dispatcher of the calling thread.
            if (dispatcher.HasShutdownStarted) return;

            dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(
                () => AppendScheduledHistoryBatch(generation)));
        }

        /// <summary>
        /// Appends up to HISTORY_BATCH_SIZE records to the current target and reschedules while
        /// more remain. A stale generation or a cleared target ends the chain.
        /// </summary>
        private void AppendScheduledHistoryBatch(int generation)
        {
            var hasMore = false;
            // For example, 450 pending records take three passes of 200, 200 and 50, assuming the
            // target reports more records after each of the first two.
            if (generation == m_HistoryLoadGeneration && m_DetailedTarget != null)
            {
                hasMore = m_DetailedTarget.AppendHistoryBatch(HISTORY_BATCH_SIZE);
            }

            if (hasMore) ScheduleHistoryBatch(generation);
        }

        /// <summary>
        /// Reacts to scheduler property changes on the UI thread, re-posting itself when raised
        /// elsewhere.
        /// </summary>
        private void Scheduler_PropertyChanged(object? sender, BaseFramework.Modeling.NotifyingPropertyChangedEventArgs args)
        {
            // When no application exists, the comparison is false and the change is handled
            // inline.
            if (System.Windows.Application.Current?.Dispatcher.CheckAccess() == false)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(
                    () => Scheduler_PropertyChanged(sender, args)));

                return;
            }

            if (sender is Scheduler scheduler)
            {
                switch (args.PropertyName)
                {
                    case nameof(Scheduler.IsScanEnabled):
                        // Writes the field instead of the property, so the value is not pushed
                        // back into the scheduler. Bindings are still notified.
                        m_IsPeriodicScanEnabled = scheduler.IsScanEnabled;
                        RaisePropertyChangedEvent(nameof(IsPeriodicScanEnabled));
                        break;
                    case nameof(Scheduler.ScanInterval):
                        // A new scan interval changes how RSSI points map to time, so every row
                        // recomputes its graph points.
                        foreach (var item in m_AccessPoints)
                        {
                            item.UpdateRssiGraphPoints();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Re-filters and re-sorts the view, recounts suited and checked rows, optionally rebuilds
        /// the channel and vendor options, then updates the empty state, header checkbox and status
        /// line.
        /// </summary>
        private void RefreshAccessPoints(bool updateOptions = false)
        {
            m_IsUpdatingAccessPoints = true;
            try
            {
                // Assigning CustomSort already re-sorts the view, so Refresh is called only when
                // the comparer was still in place, which avoids a second pass.
                if (!ReferenceEquals(m_AccessPointsView.CustomSort, this))
                {
                    m_AccessPointsView.CustomSort = this;
                }
                else
                {
                    m_AccessPointsView.Refresh();
                }
                // The option sets exist only when options are being rebuilt. Otherwise they stay
                // null and the loop skips them.
                HashSet<string>? options_Channels, options_Vendors;
                if (updateOptions)
                {
                    options_Channels = new HashSet<string>();
                    options_Vendors = new HashSet<string>();
                }
                else
                {
                    options_Channels = null;
                    options_Vendors = null;
                }

                // Counts are rebuilt from the IsSuited flags that the filter just wrote. Checked
                // rows are counted only when they are suited.
                m_FilteredAccessPointCount = 0;
                m_CheckedAccessPointCount = 0;
                foreach (var accessPoint in m_AccessPoints)
                {
                    if (accessPoint.IsSuited)
                    {
                        m_FilteredAccessPointCount++;
                        if (accessPoint.IsChecked)
                        {
                            m_CheckedAccessPointCount++;
                        }
                    }

                    if (updateOptions)
                    {
                        // Collects base channel numbers as strings across all rows, including
                        // filtered-out ones, so the filter menu lists every channel present.
                        options_Channels!.Add(accessPoint.State!.Channel.BaseNumber.ToString());
                        // Access points without a vendor name add no vendor option.
                        if (accessPoint.AccessPointDescription.Bssid.VendorName is { } vendor)
                        {
                            options_Vendors!.Add(vendor);
                        }
                    }
                }
                if (updateOptions)
                {
                    // Lists are refilled in place and sorted alphanumerically, ignoring case, so
                    // "2" comes before "11".
                    m_ChannelOptions.Clear();
                    m_ChannelOptions.AddRange(options_Channels!);
                    m_ChannelOptions.Sort(AlphaNumericStringComparer.IgnoreCaseComparer);
                    m_VendorOptions.Clear();
                    m_VendorOptions.AddRange(options_Vendors!);
                    m_VendorOptions.Sort(AlphaNumericStringComparer.IgnoreCaseComparer);
                    m_ChannelsViewModel.Refresh(m_ChannelOptions);
                }

                if (updateOptions)
                {
                    // Called after the option lists are rebuilt so the current rule refreshes its
                    // options. Any RuleChanged it raises is ignored while the update flag is set.
                    m_FilterExplorer.RuleCurrent.UpdateOptions();
                }
            }
            finally
            {
                m_IsUpdatingAccessPoints = false;
            }
            // Runs after the flag is cleared, because it sets bindable properties that must notify
            // normally.
            UpdateIsEmptyStateVisible();
            RaisePropertyChangedEvent(nameof(IsAllChecked));
            RaisePropertyChangedEvent(nameof(StatusInfo));
        }

        /// <summary>
        /// Status line. Before the first scan it shows the searching text. Afterwards it uses the
        /// short form when nothing is filtered out and the long form with checked, suited and total
        /// counts when something is.
        /// </summary>
        public string StatusInfo
        {
            get
            {
                string status;

                if (!m_IsFirstScanCompleted)
                {
                    status = Strings.Doc.Text_SearchingNetworks;
                }
                else
                {
                    var allAccessPointsCount = m_AccessPoints.Count;
                    var filterAccessPointsCount = m_FilteredAccessPointCount;
                    var checkedAccessPointsCount = m_CheckedAccessPointCount;
                    // Example: 12 networks, all suited, 3 checked gives the short form with 3 and
                    // 12. With 8 suited it gives the long form with 3, 8 and 12.
                    status =
                        filterAccessPointsCount == allAccessPointsCount
                            ? string.Format(Strings.Doc.Text_ShortStatus, checkedAccessPointsCount, allAccessPointsCount)
                            : string.Format(Strings.Doc.Text_LongStatus, checkedAccessPointsCount, filterAccessPointsCount, allAccessPointsCount);
                }

                return status;
            }
        }

        /// <summary>
        /// Set only by scan outcomes. It stays true once reached, since no code here sets it back
        /// to false.
        /// </summary>
        public bool IsFirstScanCompleted
        {
            get { return m_IsFirstScanCompleted; }
            private set
            {
                if (m_IsFirstScanCompleted != value)
                {
                    m_IsFirstScanCompleted = value;
                    // Drops the skeleton view so the getter returns the real view from now on.
                    if (value) m_AccessPointsSkeletonView = null;
                    RaisePropertyChangedEvent(nameof(IsFirstScanCompleted));
                    // Bindings must re-read the view because the getter now returns a different
                    // object.
                    RaisePropertyChangedEvent(nameof(AccessPointsView));
                    UpdateIsEmptyStateVisible();
                    RaisePropertyChangedEvent(nameof(StatusInfo));
                }
            }
        }

        public InspectorEmptyStateViewModel EmptyState => m_EmptyState;

        public bool IsEmptyStateVisible
        {
            get { return m_IsEmptyStateVisible; }
            private set
            {
                if (m_IsEmptyStateVisible != value)
                {
                    m_IsEmptyStateVisible = value;
                    RaisePropertyChangedEvent(nameof(IsEmptyStateVisible));
                }
            }
        }

        /// <summary>
        /// One-time population of the chart collections from the current rows, followed by
        /// restoring the chart selection from the selected row.
        /// </summary>
        private void EnsureChartElements()
        {
            if (!m_AreChartElementsInitialized)
            {
                m_AreChartElementsInitialized = true;

                // Later additions go through AddAccessPoints, and removals through
                // RemoveAccessPoints, both of which check the initialized flag.
                AddChartElements(m_AccessPoints);

                // Assigned to the fields directly, then raised, so the property setters do not run
                // their reverse lookup.
                m_RssiNoiseChartElementCurrent = m_AccessPointCurrent?.ChartPolylineElement;
                m_BandChartElementCurrent = m_AccessPointCurrent?.ChartTrapezeElement;
                RaisePropertyChangedEvent(nameof(RssiNoiseChartElementCurrent));
                RaisePropertyChangedEvent(nameof(BandChartElementCurrent));
            }
        }

        /// <summary>
        /// Builds each chart's additions in local lists and adds each list to its collection in one
        /// AddRange call.
        /// </summary>
        private void AddChartElements(IEnumerable<AccessPointViewModel> items)
        {
            var rssiNoiseChartElements = new List<ChartPolylineElement>();
            var band24ChartElements = new List<ChartTrapezeElement>();
            var band5ChartElements = new List<ChartTrapezeElement>();
            var band6ChartElements = new List<ChartTrapezeElement>();

            foreach (var item in items)
            {
                rssiNoiseChartElements.Add(item.ChartPolylineElement);

                // Each trapeze element goes into its band's collection. A band outside the three
                // listed adds no trapeze element, though the polyline is still added.
                switch (item.State!.Channel.Band)
                {
                    case BandType.Band24:
                        band24ChartElements.Add(item.ChartTrapezeElement);
                        break;

                    case BandType.Band5:
                        band5ChartElements.Add(item.ChartTrapezeElement);
                        break;

                    case BandType.Band6:
                        band6ChartElements.Add(item.ChartTrapezeElement);
                        break;
                }
            }

            // One AddRange call per collection instead of one Add call per item.
            m_RssiNoiseChartElements.AddRange(rssiNoiseChartElements);
            m_Band24ChartElements.AddRange(band24ChartElements);
            m_Band5ChartElements.AddRange(band5ChartElements);
            m_Band6ChartElements.AddRange(band6ChartElements);
        }

        /// <summary>
        /// Runs on the scheduler thread and queues the insert for the UI thread. It also notes
        /// whether the record marks a scan error.
        /// </summary>
        private void Registry_RecordInserted(object? sender, InspectorData.RecordEventArgs args)
        {
            // Once set in a cycle, the error flag stays set until Scheduler_RegistryUpdated
            // consumes it.
            m_IsScanErrorPending = m_IsScanErrorPending || (args.Record is InspectorData.ScanErrorRecord);
            // Ends any open removal batch, so removals after this insert form a new action that
            // runs after it.
            m_PendingRemovedRecords = null;
            // The queued action appends the record to the applied list and offers it to every row,
            // including filtered-out ones.
            m_PendingRegistryChanges.Add(
                () =>
                {
                    m_AppliedRecords.Add(args.Record);
                    foreach (var accessPoint in m_AccessPoints)
                    {
                        accessPoint.InsertRecord(args.Record, false);
                    }
                });
        }

        /// <summary>
        /// Coalesces consecutive removals into one queued action. The first removal creates the
        /// list and queues the action, and later ones only add to that list.
        /// </summary>
        private void Registry_RecordRemoved(object? sender, InspectorData.RecordEventArgs args)
        {
            // The queued lambda captures this list, so records added after queuing are still
            // present when the action runs.
            if (m_PendingRemovedRecords == null)
            {
                var records = new List<InspectorData.Record>();
                m_PendingRemovedRecords = records;
                m_PendingRegistryChanges.Add(() => RemoveRecords(records));
            }
            // The list is created and then filled, so RemoveRecords always receives at least one
            // record.
            m_PendingRemovedRecords.Add(args.Record);
        }

        /// <summary>
        /// Removes a batch of records from the applied list by identity and trims each row's
        /// records up to the batch's last time.
        /// </summary>
        private void RemoveRecords(List<InspectorData.Record> records)
        {
            // A hash set makes each RemoveAll membership test constant time instead of a scan of
            // the batch.
            var recordSet = new HashSet<InspectorData.Record>(records);
            // The cut-off is the time of the last record added to the batch, since the batch has
            // at least one entry.
            var time = records[records.Count - 1].Time;
            m_AppliedRecords.RemoveAll(recordSet.Contains);
            foreach (var accessPoint in m_AccessPoints)
            {
                accessPoint.RemoveRecordsThrough(time);
            }
        }

        /// <summary>
        /// Takes state snapshots for the new descriptions at event time on the scheduler thread and
        /// queues their creation as rows.
        /// </summary>
        private void Registry_AccessPointsAdded(object? sender, InspectorData.AccessPointsChangedEventArgs args)
        {
            // Each description maps to its own snapshot, so new rows start with state from the
            // moment they were reported.
            var added = args.Items.ToDictionary(
                static o => o,
                static o => new InspectorAccessPointState(o));
            // Closes any open removal batch, so the event order is kept.
            m_PendingRemovedRecords = null;
            m_PendingRegistryChanges.Add(() => AddAccessPoints(added));
        }

        /// <summary>
        /// Creates row view models on the UI thread, fills in aliases and saved selection,
        /// subscribes to row changes, and adds chart elements if the charts already exist.
        /// </summary>
        private void AddAccessPoints(IReadOnlyDictionary<AccessPointDescription, InspectorAccessPointState> states)
        {
            var items = new List<AccessPointViewModel>();

            foreach (var pair in states)
            {
                // The alias is written onto the description before the row is built, so the row
                // sees it from the start.
                pair.Key.Alias = App.AliasManagement.AliasStorageDefault.Get(pair.Key.Bssid);
                var item = new AccessPointViewModel(this, pair.Key, pair.Value);
                // Restored before subscribing, so the restored check and pin flags do not reach
                // the row handler.
                RestoreAccessPointSelection(item);
                item.PropertyChanged += AccessPointViewModel_PropertyChanged;
                items.Add(item);
            }

            // The list alone does not update the view. RefreshAccessPoints in ApplyRegistryUpdate
            // shows the new rows.
            m_AccessPoints.AddRange(items);

            // Before initialization no chart elements are kept, and EnsureChartElements later adds
            // all rows at once.
            if (m_AreChartElementsInitialized)
            {
                AddChartElements(items);
            }
        }

        // Persist and restore per-access-point user selection (pins and checks).

        private void SaveAccessPointSelection()
        {
            // Writes a BSSID, checked and pinned tuple for each row currently held. Selection of
            // access points no longer in the list is not included in this write.
            m_AccessPointSelectionSettings.Save(m_AccessPoints.Select(static item => (item.Bssid, item.IsChecked, item.IsPinned)).ToArray());
        }

        /// <summary>
        /// Applies saved flags with OR, so saved values can set a check or a pin but never clear
        /// one.
        /// </summary>
        private void RestoreAccessPointSelection(AccessPointViewModel accessPoint)
        {
            accessPoint.IsChecked |= m_AccessPointSelectionSettings.IsChecked(accessPoint.Bssid);
            accessPoint.IsPinned |= m_AccessPointSelectionSettings.IsPinned(accessPoint.Bssid);
        }

        /// <summary>
        /// Queues removal of the given descriptions. The set is built from the event items on the
        /// scheduler thread.
        /// </summary>
        private void Registry_AccessPointsRemoved(object? sender, InspectorData.AccessPointsChangedEventArgs args)
        {
            // A hash set gives constant-time lookups in the filters of RemoveAccessPoints.
            var descriptions = new HashSet<AccessPointDescription>(args.Items);
            m_PendingRemovedRecords = null;
            m_PendingRegistryChanges.Add(() => RemoveAccessPoints(descriptions));
        }

        /// <summary>
        /// Unhooks and disposes the removed rows, clears any selection or detailed target pointing
        /// at them, removes them from the list, and removes their chart elements.
        /// </summary>
        private void RemoveAccessPoints(HashSet<AccessPointDescription> descriptions)
        {
            // The removed rows are collected first, because they are still needed for disposal and
            // chart removal after the list is trimmed.
            var removed = m_AccessPoints.Where(o => descriptions.Contains(o.AccessPointDescription)).ToList();

            // Unsubscribing before disposal keeps the row's final changes from reaching the
            // counters.
            foreach (var item in removed)
            {
                item.PropertyChanged -= AccessPointViewModel_PropertyChanged;
                item.Dispose();
            }

            // Selection and the detailed target are cleared before the rows leave the list, so no
            // binding keeps pointing at a disposed row.
            if (m_AccessPointCurrent != null && descriptions.Contains(m_AccessPointCurrent.AccessPointDescription))
            {
                AccessPointCurrent = null;
            }

            if (m_DetailedTarget != null && descriptions.Contains(m_DetailedTarget.AccessPointDescription))
            {
                DetailedTarget = null;
            }

            // Uses the same membership test as the collection step, so exactly the rows in the
            // removed list leave the master list.
            m_AccessPoints.RemoveAll(o => descriptions.Contains(o.AccessPointDescription));

            if (m_AreChartElementsInitialized)
            {
                // Trapeze elements are passed to all three band collections because each row's
                // element sits in one of them.
                m_RssiNoiseChartElements.RemoveRange(removed.Select(static o => o.ChartPolylineElement));
                m_Band24ChartElements.RemoveRange(removed.Select(static o => o.ChartTrapezeElement));
                m_Band5ChartElements.RemoveRange(removed.Select(static o => o.ChartTrapezeElement));
                m_Band6ChartElements.RemoveRange(removed.Select(static o => o.ChartTrapezeElement));
            }
        }

        /// <summary>
        /// Keeps the counters and the header checkbox in step with single-row edits, without a full
        /// refresh. Pin changes are the exception and cause a save and a full refresh.
        /// </summary>
        private void AccessPointViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs args)
        {
            // UI-thread performance: checkbox click updates counters and status locally instead of
            // rebuilding the complete filtered access-point collection for every checked row.
            if (!m_IsUpdatingAccessPoints && sender is AccessPointViewModel viewModel)
            {
                // A pin is persisted at once, and the list is re-filtered and re-sorted.
                if (args.PropertyName == nameof(AccessPointViewModel.IsPinned))
                {
                    SaveAccessPointSelection();
                    RefreshAccessPoints();
                    return;
                }

                // Example: 5 suited with 2 checked. A checked row that stops being suited leaves 4
                // suited and 1 checked.
                if (args.PropertyName == nameof(AccessPointViewModel.IsSuited))
                {
                    // Assumes each notification reports a real flip. A repeated notification
                    // without a change would shift the count by one.
                    m_FilteredAccessPointCount += viewModel.IsSuited ? 1 : -1;
                    if (viewModel.IsChecked)
                    {
                        m_CheckedAccessPointCount += viewModel.IsSuited ? 1 : -1;
                    }

                    RaisePropertyChangedEvent(nameof(IsAllChecked));
                    RaisePropertyChangedEvent(nameof(StatusInfo));
                    return;
                }

                // Checked changes count only for suited rows, matching how RefreshAccessPoints
                // counts.
                if (args.PropertyName == nameof(AccessPointViewModel.IsChecked))
                {
                    if (viewModel.IsSuited)
                    {
                        m_CheckedAccessPointCount += viewModel.IsChecked ? 1 : -1;
                    }

                    RaisePropertyChangedEvent(nameof(IsAllChecked));
                    RaisePropertyChangedEvent(nameof(StatusInfo));
                }
            }
        }

        /// <summary>
        /// Export entry point. The debug path writes a data-parser file with one entry per held
        /// access point. The normal path writes a CSV folder with a summary of all networks and one
        /// record file per checked network.
        /// </summary>
        private void Exp(bool debug)
        {
            if (debug)
            {
                // Continues only when the user confirms a save path, and cancelling does nothing.
                if (App.Navigator.SavingFileDialog("debug.dpf", new DgFilter("Data Parser Format", "*.dpf"), out var path))
                {
                    try
                    {
                        // Holds the registry's sync root so the registry does not change while
                        // entries are read.
                        lock (m_Scheduler.Registry.SyncRoot)
                        {
                            var database = new Database();
                            database.Version = 1;
                            database.CreationTime = DateTime.UtcNow;
                            database.AdapterName = App.WlanServiceManagement.AdapterServiceManagementCurrent?.AdapterDescription.Description;
                            // Walks the rows in list order and looks up each BSSID in the
                            // registry. Rows no longer in the registry are skipped.
                            foreach (var bssid in m_AccessPoints.Select(o => o.Bssid))
                            {
                                if (m_Scheduler.Registry.AccessPointDescriptions.TryGetValue(bssid, out var accessPointDescription))
                                {
                                    Entry entry = new Entry();
                                    entry.Bssid = accessPointDescription.Bssid.Bytes;
                                    entry.FreqMHz = (int)accessPointDescription.Channel.BaseFrequency;
                                    entry.IeData = accessPointDescription.IeData;
                                    entry.Ssid = accessPointDescription.Ssid;
                                    entry.Vendor = accessPointDescription.Bssid.VendorName ?? string.Empty;
                                    entry.Type = AccessPointTypeHelpers.Format(accessPointDescription.Type);
                                    entry.Channel = accessPointDescription.Channel.GetChannelFormatted();
                                    entry.ChannelWidth = accessPointDescription.Channel.GetWidthFormatted();
                                    entry.Band = BandTypeHelpers.Format(accessPointDescription.Channel.Band);
                                    entry.Phy = PhyTypeHelpers.Format(accessPointDescription.PhyTypes);
                                    entry.Security = SecurityTypeHelpers.Format(accessPointDescription.SecurityTypes);
                                    database.Entries.Add(entry);
                                }
                            }

                            // The primary export. In a dev build an XML twin is written next to it
                            // with the same data.
                            Formatter.Export(path, database, true);
                            if (App.IsDev)
                            {
                                Formatter.Export(path + ".xml", database, false);
                            }
                        }

                        // Shows the written file only after the lock is released and every write
                        // has succeeded.
                        App.Navigator.ExploreFile(path);
                    }
                    catch (Exception e)
                    {
                        App.Debug.Log(ImportanceType.Error, e, "An error occurred while exporting.");
                        App.Navigator.Alert(DgBox.GetExportDataErrorViewModel());
                    }
                }
            }
            else
            {
                // Options for the CSV format dialog, which the user edits before anything is
                // written.
                var options = new CsvFormatOptionsViewModel(false, true, true);
                // The feature check, folder picker and format dialog are evaluated in order, and
                // the first refusal stops the export.
                if (App.Features.DataExport(true) &&
                    App.Navigator.FolderDialog(out var dir) && App.Navigator.Dialog<CsvFormatOptionsWindow>(options))
                {
                    try
                    {
                        // The registry stays locked while the whole set of files is written, so
                        // all files come from the same registry state.
                        lock (m_Scheduler.Registry.SyncRoot)
                        {
                            var bssids = m_AccessPoints.Select(o => o.Bssid);
                            // Both queries are deferred and run inside the lock, when their
                            // results are enumerated.
                            var checkedBssids = m_AccessPoints.Where(o => o.IsChecked).Select(o => o.Bssid);

                            // Creates a new timestamped folder under the chosen directory. The
                            // revised name avoids reusing an existing folder.
                            dir = Utils.GetRevisedDirectoryName(Path.Combine(dir, Utils.GetSafeDirName($"LorlaTo-Export-{DateTime.Now:dd-MM-yyyy-HH-mm-ss}")));
                            Directory.CreateDirectory(dir);

                            var path = Path.Combine(dir, Utils.GetSafeFileName("all_networks.csv"));
                            // The summary file covers every held access point, with the current
                            // visibility flags applied to its columns.
                            var data = InspectorData.Exporter.GetExportableDataForRegistry(m_Scheduler.Registry, bssids, CreateAccessPointDataTypeDescriptions(), true, options.CreateCsvFormatOptions());
                            File.WriteAllText(path, data, Encoding.UTF8);
                            // Each checked access point still in the registry gets its own file
                            // with all record columns.
                            foreach (var bssid in checkedBssids)
                            {
                                if (m_Scheduler.Registry.AccessPointDescriptions.TryGetValue(bssid, out var description))
                                {
                                    // The file name combines SSID and BSSID and is made safe for
                                    // the file system before use.
                                    path = Path.Combine(dir, Utils.GetSafeFileName($"{description.Ssid} - {(string)description.Bssid}.csv"));
                                    data = InspectorData.Exporter.GetExportableDataForAccessPointDescriptionRecords(m_Scheduler.Registry, bssid, CreateRecordDataTypeDescriptions(), true, options.CreateCsvFormatOptions());
                                    File.WriteAllText(path, data, Encoding.UTF8);
                                }
                            }
                        }

                        // Shows the folder only after every file has been written.
                        App.Navigator.ExploreDirectory(dir);
                    }
                    catch (Exception e)
                    {
                        // Any failure during writing is logged and reported with one generic
                        // dialog, and files already written stay in place.
                        App.Debug.Log(ImportanceType.Error, e, "An error occurred while exporting.");
                        App.Navigator.Alert(DgBox.GetExportDataErrorViewModel());
                    }
                }
            }
        }
    }
}
