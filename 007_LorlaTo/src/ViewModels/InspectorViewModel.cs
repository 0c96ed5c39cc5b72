/*
 * Drives the inspector page. It subscribes to a scan scheduler and its registry, and mirrors every
 * access point description the registry reports into an AccessPointViewModel. Those view models
 * sit in one plain list, which a filtered, custom-sorted ListCollectionView presents. The same
 * instances feed their chart elements into one RSSI collection and three per-band collections.
 * Registry and scheduler handlers move onto the dispatcher thread before touching these
 * collections, and every list change is followed by an explicit view Refresh. Settings changes
 * arrive through AppSettings.PropertyChanged and are pushed into the scheduler or used to
 * re-filter, re-sort or re-clamp the time scroll bar, whose range is measured in ticks from
 * OriginTime. On a zero exit code, checked and pinned states are written back to settings. Export
 * writes a debug file or CSV files while holding the registry's SyncRoot lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using BaseFramework.Common.Helpers;
using BaseFramework.Core;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Formats.Csv;
using BaseFramework.Core.Modeling;
using BaseFramework.Controls;
using BaseFramework.ViewModels;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.DataParserFormat;
using LorlaTo.Core.Data.Inspector;
using LorlaTo.Core.Data.Mapper;
using LorlaTo.Core.Data.Scan;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Views.Controls;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// A view model for inspector mode.
    /// </summary>
    public class InspectorViewModel : MainPageViewModel, IComparer
    {
        /// <summary>
        /// Defines an origin of time.
        /// </summary>
        public static readonly DateTime OriginTime = DateTime.UtcNow;

        #region Fields

        /// <summary>
        /// Defines <see cref="Scheduler"/>.
        /// </summary>
        private readonly Scheduler m_Scheduler;

        /// <summary>
        /// Defines <see cref="PartTypeCurrent"/>.
        /// </summary>
        private InspectorPartType m_PartTypeCurrent;

        /// <summary>
        /// Defines <see cref="IsPeriodicScanEnabled"/>.
        /// </summary>
        private bool m_IsPeriodicScanEnabled;

        /// <summary>
        /// Defines <see cref="FilterExplorer"/>.
        /// </summary>
        private readonly AppFilterExplorer m_FilterExplorer;

        /// <summary>
        /// Defines <see cref="DetailedTarget"/>.
        /// </summary>
        private AccessPointViewModel m_DetailedTarget;

        /// <summary>
        /// Defines <see cref="AccessPointsView"/>.
        /// </summary>
        private readonly List<AccessPointViewModel> m_AccessPoints;

        /// <summary>
        /// Defines <see cref="AccessPointsView"/>.
        /// </summary>
        private readonly ListCollectionView m_AccessPointsView;

        /// <summary>
        /// Defines <see cref="AccessPointCurrent"/>.
        /// </summary>
        private AccessPointViewModel m_AccessPointCurrent;

        /// <summary>
        /// Defines <see cref="ChannelsViewModel"/>.
        /// </summary>
        private readonly ChannelsViewModel m_ChannelsViewModel;

        /// <summary>
        /// Defines <see cref="RssiNoiseChartElements"/>.
        /// </summary>
        private readonly ObservableCollection<ChartPolylineElement> m_RssiNoiseChartElements;

        /// <summary>
        /// Defines <see cref="RssiNoiseChartElementCurrent"/>.
        /// </summary>
        private ChartPolylineElement m_RssiNoiseChartElementCurrent;

        /// <summary>
        /// Defines <see cref="Band24ChartElements"/>.
        /// </summary>
        private readonly ObservableCollection<ChartTrapezeElement> m_Band24ChartElements;

        /// <summary>
        /// Defines <see cref="Band5ChartElements"/>.
        /// </summary>
        private readonly ObservableCollection<ChartTrapezeElement> m_Band5ChartElements;

        /// <summary>
        /// Defines <see cref="Band6ChartElements"/>.
        /// </summary>
        private readonly ObservableCollection<ChartTrapezeElement> m_Band6ChartElements;

        /// <summary>
        /// Defines <see cref="BandChartElementCurrent"/>.
        /// </summary>
        private ChartTrapezeElement m_BandChartElementCurrent;

        /// <summary>
        /// Defines <see cref="BeginTime"/>.
        /// </summary>
        private DateTime m_BeginTime;

        /// <summary>
        /// Defines <see cref="EndTime"/>.
        /// </summary>
        private DateTime m_EndTime;

        /// <summary>
        /// Defines <see cref="HorizontalScrollBarValue"/>.
        /// </summary>
        private double m_HorizontalScrollBarValue;

        /// <summary>
        /// Defines <see cref="HorizontalScrollBarViewportSize"/>.
        /// </summary>
        private double m_LastHorizontalScrollBarViewportSize;

        /// <summary>
        /// Defines <see cref="IsFirstScanCompleted"/>.
        /// </summary>
        private bool m_IsFirstScanCompleted;

        /// <summary>
        /// Defines <see cref="FirstScanError"/>.
        /// </summary>
        private string m_FirstScanError;

        /// <summary>
        /// Defines <see cref="EmptyState"/>.
        /// </summary>
        private readonly InspectorEmptyStateViewModel m_EmptyState;

        /// <summary>
        /// Defines <see cref="IsEmptyStateVisible"/>.
        /// </summary>
        private bool m_IsEmptyStateVisible;

        #endregion

        /// <summary>
        /// Initializes a new instance of <see cref="InspectorViewModel"/>.
        /// </summary>
        public InspectorViewModel()
        {
            // The scheduler comes from configuration rather than being built here. Every event
            // subscription and interval assignment below attaches to it and to its Registry, so
            // the instance must be ready before this constructor runs.
            m_Scheduler = InspectorConfiguration.Scheduler;

            // Tabular mode is the starting page. IsSuited only narrows by band in Charts mode, so
            // the first filter pass lets every band through.
            m_PartTypeCurrent = InspectorPartType.TabularData;

            // Kept in step with m_Scheduler.IsScanEnabled, which is also set false further down.
            // Later scheduler-side changes flow back in through Scheduler_PropertyChanged.
            m_IsPeriodicScanEnabled = false;

            // This list is the single store of access point view models. It raises no
            // collection-change notifications, so every add or remove must be followed by
            // m_AccessPointsView.Refresh(), as the registry handlers do.
            m_AccessPoints = new List<AccessPointViewModel>();

            // For an IList source WPF's default view is a ListCollectionView, which the cast
            // relies on. The same view object is returned for later GetDefaultView calls on this
            // list.
            m_AccessPointsView = (ListCollectionView)CollectionViewSource.GetDefaultView(m_AccessPoints);
            // IsSuited both decides visibility and stores the verdict on each item. StatusInfo and
            // SelectFilterredCommand later read that stored IsSuited, so they reflect the most
            // recent Refresh.
            m_AccessPointsView.Filter = IsSuited;
            // Setting CustomSort makes the view order items through Compare below, which delegates
            // to AccessPointViewModel.CompareTo. A custom IComparer is used in place of
            // SortDescriptions.
            m_AccessPointsView.CustomSort = this;
            m_AccessPointsView.NewItemPlaceholderPosition = NewItemPlaceholderPosition.None;

            // The channels view model receives this same list instance, so it sees additions and
            // removals. The registry handlers call its Refresh after each batch.
            m_ChannelsViewModel = new ChannelsViewModel(m_AccessPoints);

            // Define is handed in as a callback so the filter explorer can ask for option values,
            // such as channels or vendors, built from the current registry contents.
            m_FilterExplorer = new AppFilterExplorer(Define);

            m_AccessPointCurrent = null;

            m_RssiNoiseChartElements = new ObservableCollection<ChartPolylineElement>();
            m_RssiNoiseChartElementCurrent = null;

            m_Band24ChartElements = new ObservableCollection<ChartTrapezeElement>();
            m_Band5ChartElements = new ObservableCollection<ChartTrapezeElement>();
            m_Band6ChartElements = new ObservableCollection<ChartTrapezeElement>();
            m_BandChartElementCurrent = null;

            // Begin and end both start at OriginTime, so HorizontalScrollBarMinimum is 0 and
            // HorizontalScrollBarMaximum is minus one viewport until records arrive.
            m_BeginTime = OriginTime;
            m_EndTime = OriginTime;
            m_HorizontalScrollBarValue = 0;
            // Remembers the viewport width so that, when the graph interval setting changes,
            // AppSettings_PropertyChanged can shift the scroll value by the difference between old
            // and new widths.
            m_LastHorizontalScrollBarViewportSize = HorizontalScrollBarViewportSize;

            m_DetailedTarget = null;

            // Until a scan succeeds or is interrupted, AccessPointsView serves placeholders and
            // StatusInfo shows the searching text.
            m_IsFirstScanCompleted = false;
            m_FirstScanError = null;
            m_EmptyState = new InspectorEmptyStateViewModel();
            m_IsEmptyStateVisible = false;

            // Application_Exit and Registry_AccessPointsAdded call Contains, Add and Remove on
            // these collections, so a missing stored value is replaced with an empty collection
            // first.
            if (AppSettings.Default.CheckedNetworks == null)
            {
                AppSettings.Default.CheckedNetworks = new StringCollection();
            }

            if (AppSettings.Default.PinnedNetworks == null)
            {
                AppSettings.Default.PinnedNetworks = new StringCollection();
            }

            // A rule change re-runs the view filter and updates the empty state and the status
            // text.
            m_FilterExplorer.RuleChanged += FilterExplorer_RuleChanged;

            // Settings changes are routed through AppSettings_PropertyChanged. This covers scan
            // interval, forget intervals, graph interval, autoscroll, sorting and band visibility.
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;

            // Application.Current must exist when the view model is built. The Exit handler
            // persists checked and pinned networks.
            Application.Current.Exit += Application_Exit;

            // Every scheduler and registry handler subscribed here may be raised off the UI
            // thread, and each re-dispatches itself to the dispatcher thread.
            // Scheduler_PropertyChanged is the exception.
            m_Scheduler.Tick += Scheduler_Tick;
            m_Scheduler.ScanInterrupted += Scheduler_ScanInterrupted;
            m_Scheduler.ScanSucceed += Scheduler_ScanSucceed;
            ((Notifying)m_Scheduler).PropertyChanged += Scheduler_PropertyChanged;

            m_Scheduler.Registry.RecordInserted += Registry_RecordInserted;
            m_Scheduler.Registry.RecordRemoved += Registry_RecordRemoved;
            m_Scheduler.Registry.AccessPointsAdded += Registry_AccessPointsAdded;
            m_Scheduler.Registry.AccessPointsRemoved += Registry_AccessPointsRemoved;

            // Scanning stays off until IsPeriodicScanEnabled is set true, for example by the empty
            // state's try-again command.
            m_Scheduler.IsScanEnabled = false;
            // The scan and forget intervals are read once here. Later changes are reapplied in
            // AppSettings_PropertyChanged.
            m_Scheduler.ScanInterval = InspectorPeriodicScanIntervalTypeUtils.GetTimeSpan(AppSettings.Default.InspectorPeriodicScanIntervalTypeCurrent);
            m_Scheduler.Registry.InactiveAccessPointForgetTimeInterval = InspectorAccessPointRemovingIntervalTypeUtils.GetTimeSpan(AppSettings.Default.InspectorAccessPointRemovingIntervalTypeCurrent);
            m_Scheduler.Registry.RecordForgetTimeInterval = InspectorRecordRemovingIntervalTypeUtils.GetTimeSpan(AppSettings.Default.InspectorRecordRemovingIntervalTypeCurrent);

            // Runs the first clamp. With begin equal to end and a viewport of V ticks, Math.Max(0,
            // 0) is 0 and Math.Min(0, -V) is -V, so the value starts at -V. The same result
            // follows when autoscroll is on.
            UpdateHorizontalScrollBarValue(HorizontalScrollBarValue);
        }

        #region Properties

        /// <summary>
        /// Gets or sets a part type for the main part of Main Window.
        /// </summary>
        /// <exception cref="PropertyAssignmentException"><paramref name="value"/> is an undefined value.</exception>
        public InspectorPartType PartTypeCurrent
        {
            get
            {
                return m_PartTypeCurrent;
            }
            set
            {
                // Casting an arbitrary integer to the enum would otherwise pass, so undefined
                // values are rejected with PropertyAssignmentException.
                if (!Enum.IsDefined(typeof(InspectorPartType), value))
                {
                    throw new PropertyAssignmentException(value);
                }
                if (m_PartTypeCurrent != value)
                {
                    m_PartTypeCurrent = value;
                    RaisePropertyChangedEvent(nameof(PartTypeCurrent));

                    // The band mask in IsSuited depends on whether the Charts part is current, so
                    // switching parts must re-run the filter.
                    m_AccessPointsView.Refresh();

                    // Re-filtering can make the visible set empty or non-empty, so the empty state
                    // and the status counts are recomputed.
                    UpdateIsEmptyStateVisible();
                    RaisePropertyChangedEvent(nameof(StatusInfo));

                    if (m_PartTypeCurrent == InspectorPartType.Charts)
                    {
                        // The analytics call fires only on a transition into Charts, because the
                        // equality guard above skips re-assignments of the same value.
                        Root.Default.Analytics.ChartsView();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating periodic scan is enabled.
        /// </summary>
        public bool IsPeriodicScanEnabled
        {
            get
            {
                return m_IsPeriodicScanEnabled;
            }
            set
            {
                if (m_IsPeriodicScanEnabled != value)
                {
                    m_IsPeriodicScanEnabled = value;
                    RaisePropertyChangedEvent(nameof(IsPeriodicScanEnabled));

                    // Pushing the value into the scheduler may raise its IsScanEnabled property
                    // change. Scheduler_PropertyChanged then writes the same value back, and the
                    // equality guard above ends that loop.
                    m_Scheduler.IsScanEnabled = value;
                }
            }
        }

        /// <summary>
        /// Gets a filter explorer.
        /// </summary>
        public AppFilterExplorer FilterExplorer
        {
            get
            {
                return m_FilterExplorer;
            }
        }

        /// <summary>
        /// Gets or sets a target for detailed information.
        /// </summary>
        public AccessPointViewModel DetailedTarget
        {
            get
            {
                return m_DetailedTarget;
            }
            set
            {
                if (m_DetailedTarget != value)
                {
                    m_DetailedTarget = value;
                    RaisePropertyChangedEvent(nameof(DetailedTarget));
                    RaisePropertyChangedEvent(nameof(HasDetailedTarget));

                    // Records is derived from the detailed target, so bindings to it are told to
                    // re-read whenever the target changes.
                    RaisePropertyChangedEvent(nameof(Records));

                    if (m_DetailedTarget != null)
                    {
                        // Analytics are reported only when a target is opened, not when it is
                        // cleared to null.
                        Root.Default.Analytics.AccessPointHistoryView();
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value, indicating whether <see cref="DetailedTarget"/> is non-null.
        /// </summary>
        public bool HasDetailedTarget
        {
            get
            {
                return m_DetailedTarget != null;
            }
        }

        /// <summary>
        /// Gets a value, indicating list of all records associated with registered AP.
        /// </summary>
        public ReadOnlyObservableCollection<RecordViewModel> Records
        {
            get
            {
                // Returns null when no target is selected, so bindings see no collection rather
                // than an empty one.
                return m_DetailedTarget?.Records;
            }
        }

        /// <summary>
        /// Gets a command for toggling the <see cref="DetailedTarget"/>.
        /// </summary>
        public ICommand SetDetailedTargetCommand
        {
            get
            {
                // The command parameter becomes the new target. Passing null clears the detailed
                // view through the same setter.
                return Cmd.Create<AccessPointViewModel>(target =>
                {
                    DetailedTarget = target;
                });
            }
        }

        /// <summary>
        /// Gets a view of the access point viewmodels.
        /// </summary>
        public ListCollectionView AccessPointsView
        {
            get
            {
                // Before the first scan finishes, bindings receive a fresh view over 11 empty view
                // models. These are not in m_AccessPoints and have no handlers. Commands and
                // counts always use m_AccessPointsView, so they ignore the placeholders.
                if (!m_IsFirstScanCompleted)
                {
                    var placeholders = new List<AccessPointViewModel>(11);
                    for (var i = 0; i < 11; i++)
                    {
                        placeholders.Add(new AccessPointViewModel());
                    }
                    // Each get builds a new list and view, so the placeholder view is not cached.
                    // The IsFirstScanCompleted setter raises this property's change to switch
                    // bindings to the real view.
                    return (ListCollectionView)CollectionViewSource.GetDefaultView(placeholders);
                }
                return m_AccessPointsView;
            }
        }

        /// <summary>
        /// Gets or sets a current record type for sorting.
        /// </summary>
        public SortingRule<InspectorSortingType> InspectorSortingRuleCurrent
        {
            get
            {
                // The rule lives only in settings. Changes reach this class through
                // AppSettings_PropertyChanged, which refreshes the view and raises change
                // notifications for all four sorting properties.
                return AppSettings.Default.InspectorSortingRuleCurrent;
            }
            set
            {
                AppSettings.Default.InspectorSortingRuleCurrent = value;
            }
        }

        /// <summary>
        /// Gets or sets a current record type for sorting.
        /// </summary>
        public InspectorSortingType InspectorSortingTypeCurrent
        {
            get
            {
                return AppSettings.Default.InspectorSortingRuleCurrent.Sort;
            }
            set
            {
                // Builds a new rule that keeps the current direction. This replaces the stored
                // value instead of altering the existing rule object.
                AppSettings.Default.InspectorSortingRuleCurrent = new SortingRule<InspectorSortingType>(value, AppSettings.Default.InspectorSortingRuleCurrent.Direction);
            }
        }

        /// <summary>
        /// Gets or sets a current sorting direction type for sorting.
        /// </summary>
        public SortingDirectionType InspectorSortingDirectionTypeCurrent
        {
            get
            {
                return AppSettings.Default.InspectorSortingRuleCurrent.Direction;
            }
            set
            {
                // Mirrors the type setter: a new rule keeps the current sort type and takes only
                // the new direction.
                AppSettings.Default.InspectorSortingRuleCurrent = new SortingRule<InspectorSortingType>(AppSettings.Default.InspectorSortingRuleCurrent.Sort, value);
            }
        }

        /// <summary>
        /// Gets a current sorting value.
        /// </summary>
        public string InspectorSortingValueCurrent
        {
            get
            {
                // Maps the sort type to its column label. Signal, RssiDbm and Rssi all share the
                // Signal label, and a type not listed yields an empty string inside the format.
                var sortingType =
                    AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.Ssid
                        ? LorlaTo.Resources.Strings.Doc.Ssid
                        : AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.Bssid
                            ? LorlaTo.Resources.Strings.Doc.Bssid
                            : AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.Alias
                                ? LorlaTo.Resources.Strings.Doc.Alias
                                : AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.Signal
                                    ? LorlaTo.Resources.Strings.Doc.Signal
                                    : AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.Channel
                                        ? LorlaTo.Resources.Strings.Doc.Channel
                                        : AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.Frequency
                                            ? LorlaTo.Resources.Strings.Doc.Frequency
                                            : AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.ChannelWidth
                                                ? LorlaTo.Resources.Strings.Doc.ChannelWidth
                                                : AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.Band
                                                    ? LorlaTo.Resources.Strings.Doc.Band
                                                    : AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.SecurityTypes
                                                        ? LorlaTo.Resources.Strings.Doc.SecurityTypes
                                                        : AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.Vendor
                                                            ? LorlaTo.Resources.Strings.Doc.Vendor
                                                            : AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.Type
                                                                ? LorlaTo.Resources.Strings.Doc.Type
                                                                : AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.PhyTypes
                                                                    ? LorlaTo.Resources.Strings.Doc.PhyTypes
                                                                    : AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.RssiDbm
                                                                        ? LorlaTo.Resources.Strings.Doc.Signal
                                                                        : AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.Rssi
                                                                            ? LorlaTo.Resources.Strings.Doc.Signal
                                                                            : AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.RssiPercentage
                                                                                ? LorlaTo.Resources.Strings.Doc.SignalPercentage
                                                                                : AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.RssiAverage
                                                                                    ? LorlaTo.Resources.Strings.Doc.SignalAverage
                                                                                    : AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.RssiMax
                                                                                        ? LorlaTo.Resources.Strings.Doc.SignalMax
                                                                                        : AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.RssiMin
                                                                                            ? LorlaTo.Resources.Strings.Doc.SignalMin
                                                                                            : AppSettings.Default.InspectorSortingRuleCurrent.Sort == InspectorSortingType.Time
                                                                                                ? LorlaTo.Resources.Strings.Doc.LastSeen
                                                                                                : string.Empty;
                // The chosen label is inserted into the localized "sort by" format used by the
                // drop-down button.
                return string.Format(LorlaTo.Resources.Strings.Doc.DropDownButton_SortBy, sortingType);
            }
        }

        /// <summary>
        /// Gets or sets an AP target.
        /// </summary>
        public AccessPointViewModel AccessPointCurrent
        {
            get
            {
                return m_AccessPointCurrent;
            }
            set
            {
                if (m_AccessPointCurrent != value)
                {
                    m_AccessPointCurrent = value;
                    RaisePropertyChangedEvent(nameof(AccessPointCurrent));

                    // Keeps both chart selections pointing at this access point's elements. Their
                    // setters look the access point up again by BSSID and assign it back; since
                    // that is the same instance, the guard above stops the recursion.
                    RssiNoiseChartElementCurrent = m_AccessPointCurrent?.ChartPolylineElement;
                    BandChartElementCurrent = m_AccessPointCurrent?.ChartTrapezeElement;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether all access points is checked by user.
        /// </summary>
        public bool? IsAllChecked
        {
            get
            {
                // Counts checked items among the visible, filtered ones only. For example, 0 of 4
                // gives false, 4 of 4 gives true and 2 of 4 gives null. An empty view also gives
                // false.
                var detected = m_AccessPointsView.Cast<AccessPointViewModel>().Count(o => o.IsChecked);
                return detected == 0 ? (bool?)false : detected == m_AccessPointsView.Count ? true : (bool?)null;
            }
        }

        /// <summary>
        /// Gets a command for checking one current access point.
        /// </summary>
        public ICommand CheckCurrentCommand
        {
            get
            {
                return Cmd.Create(() =>
                {
                    // Reads the current item once so the toggle acts on a single instance even if
                    // the selection changes meanwhile.
                    var ap = AccessPointCurrent;
                    if (ap != null)
                    {
                        ap.IsChecked = !ap.IsChecked;
                    }
                }, () =>
                {
                    return AccessPointCurrent != null;
                });
            }
        }

        /// <summary>
        /// Gets a command for checking all access points.
        /// </summary>
        public ICommand CheckAllCommand
        {
            get
            {
                return Cmd.Create(() =>
                {
                    // Only items passing the current filter are checked, so hidden access points
                    // keep their previous state.
                    foreach (AccessPointViewModel ap in m_AccessPointsView)
                    {
                        ap.IsChecked = true;
                    }
                }, () =>
                {
                    // Disabled when the filtered view shows nothing, which also covers the case
                    // where every access point is filtered out.
                    return m_AccessPointsView.Count > 0;
                });
            }
        }

        /// <summary>
        /// Gets a command for unchecking all access points.
        /// </summary>
        public ICommand UncheckAllCommand
        {
            get
            {
                return Cmd.Create(() =>
                {
                    foreach (AccessPointViewModel ap in m_AccessPointsView)
                    {
                        ap.IsChecked = false;
                    }
                }, () =>
                {
                    return m_AccessPointsView.Count > 0;
                });
            }
        }

        /// <summary>
        /// Gets a command for toggling all access points.
        /// </summary>
        public ICommand ToggleAllCommand
        {
            get
            {
                return Cmd.Create(() =>
                {
                    // The first loop only looks for any unchecked visible item. With 3 visible and
                    // 2 checked, the flag is true and all three become checked; with all 3
                    // checked, all become unchecked.
                    var isAnyUnchecked = false;
                    foreach (AccessPointViewModel ap in m_AccessPointsView)
                    {
                        if (!ap.IsChecked)
                        {
                            isAnyUnchecked = true;
                            break;
                        }
                    }
                    foreach (AccessPointViewModel ap in m_AccessPointsView)
                    {
                        ap.IsChecked = isAnyUnchecked;
                    }
                }, () =>
                {
                    return m_AccessPointsView.Count > 0;
                });
            }
        }

        /// <summary>
        /// Gets a command for inverting check state.
        /// </summary>
        public ICommand InvertCheckStateCommand
        {
            get
            {
                return Cmd.Create(() =>
                {
                    // Flips each visible item on its own, so 2 checked of 3 becomes 1 checked of
                    // 3. Hidden items are left alone.
                    foreach (AccessPointViewModel ap in m_AccessPointsView)
                    {
                        ap.IsChecked = !ap.IsChecked;
                    }
                }, () =>
                {
                    return m_AccessPointsView.Count > 0;
                });
            }
        }

        /// <summary>
        /// Gets a command for select access which fits to filter.
        /// </summary>
        public ICommand SelectFilterredCommand
        {
            get
            {
                return Cmd.Create<string>((item) =>
                {
                    // Walks the whole list, not the view, and copies the stored filter verdict
                    // into the check state. Filtered-out access points therefore become unchecked,
                    // and the result depends on the last Refresh.
                    foreach (AccessPointViewModel ap in m_AccessPoints)
                    {
                        ap.IsChecked = ap.IsSuited;
                    }
                });
            }
        }

        /// <summary>
        /// Gets a channels view model.
        /// </summary>
        public ChannelsViewModel ChannelsViewModel
        {
            get
            {
                return m_ChannelsViewModel;
            }
        }

        /// <summary>
        /// Gets a command for Copy message by selected access point
        /// </summary>
        public ICommand CopyCommand
        {
            get
            {
                return Cmd.Create(() =>
                {
                    // Only acts when a current access point with a description exists, matching
                    // the can-execute check below.
                    if (m_AccessPointCurrent?.AccessPointDescription != null)
                    {
                        try
                        {
                            // The clipboard text uses the same column descriptions as CSV export,
                            // so it follows the user's column visibility settings.
                            Clipboard.SetDataObject(Exporter.GetExportableDataForAccessPointDescription(m_AccessPointCurrent?.AccessPointDescription, CreateAccessPointDataTypeDescriptions()));
                        }
                        catch (Exception error)
                        {
                            // Clipboard failures are logged and swallowed, so the command never
                            // throws to the UI.
                            Root.Default.Debug.Log(ImportanceType.Error, error, "Clipboard error.");
                        }
                    }
                }, () =>
                {
                    return m_AccessPointCurrent?.AccessPointDescription != null;
                });
            }
        }

        /// <summary>
        /// Gets a chart elements for RSSI noise graph.
        /// </summary>
        public ObservableCollection<ChartPolylineElement> RssiNoiseChartElements
        {
            get
            {
                return m_RssiNoiseChartElements;
            }
        }

        /// <summary>
        /// Gets or sets a current chart element for RSSI noise graph.
        /// </summary>
        public ChartElement RssiNoiseChartElementCurrent
        {
            get
            {
                return m_RssiNoiseChartElementCurrent;
            }
            set
            {
                if (m_RssiNoiseChartElementCurrent != value)
                {
                    // Values that are not polyline elements are stored as null, which then clears
                    // AccessPointCurrent below.
                    m_RssiNoiseChartElementCurrent = value as ChartPolylineElement;
                    RaisePropertyChangedEvent(nameof(RssiNoiseChartElementCurrent));

                    // The element's Data is expected to hold the access point's Mac. The access
                    // point is found by BSSID in the full list, so the selection can land on an
                    // item the view currently hides.
                    AccessPointCurrent = m_RssiNoiseChartElementCurrent != null
                                         ? m_AccessPoints.FirstOrDefault(o => o.Bssid == (Mac)m_RssiNoiseChartElementCurrent.Data)
                                         : null;
                }
            }
        }

        /// <summary>
        /// Gets a chart elements for 2.4 GHz.
        /// </summary>
        public ObservableCollection<ChartTrapezeElement> Band24ChartElements
        {
            get
            {
                return m_Band24ChartElements;
            }
        }

        /// <summary>
        /// Gets a chart elements for 5 GHz.
        /// </summary>
        public ObservableCollection<ChartTrapezeElement> Band5ChartElements
        {
            get
            {
                return m_Band5ChartElements;
            }
        }

        /// <summary>
        /// Gets a chart elements for 6 GHz.
        /// </summary>
        public ObservableCollection<ChartTrapezeElement> Band6ChartElements
        {
            get
            {
                return m_Band6ChartElements;
            }
        }

        /// <summary>
        /// Gets or sets a current chart element for bands.
        /// </summary>
        public ChartElement BandChartElementCurrent
        {
            get
            {
                return m_BandChartElementCurrent;
            }
            set
            {
                if (m_BandChartElementCurrent != value)
                {
                    // Same pattern as the RSSI selection: non-trapeze values become null. Setting
                    // AccessPointCurrent then also updates the RSSI selection to the same access
                    // point.
                    m_BandChartElementCurrent = value as ChartTrapezeElement;
                    RaisePropertyChangedEvent(nameof(BandChartElementCurrent));

                    AccessPointCurrent = m_BandChartElementCurrent != null
                                         ? m_AccessPoints.FirstOrDefault(o => o.Bssid == (Mac)m_BandChartElementCurrent.Data)
                                         : null;
                }
            }
        }

        /// <summary>
        /// Gets or sets a current RSSI graphs interval type.
        /// </summary>
        /// <exception cref="PropertyAssignmentException"><paramref name="value"/> is an undefined value.</exception>
        public InspectorRssiGraphsIntervalType InspectorRssiGraphsIntervalTypeCurrent
        {
            get
            {
                return AppSettings.Default.InspectorRssiGraphsIntervalTypeCurrent;
            }
            set
            {
                // Undefined enum values are rejected before reaching settings. A valid value
                // raises the settings change that re-clamps the scroll bar.
                if (!Enum.IsDefined(typeof(InspectorRssiGraphsIntervalType), value))
                {
                    throw new PropertyAssignmentException(value);
                }
                AppSettings.Default.InspectorRssiGraphsIntervalTypeCurrent = value;
            }
        }

        /// <summary>
        /// Gets a minimum for horizontal scroll bar.
        /// </summary>
        public double HorizontalScrollBarMinimum
        {
            get
            {
                // Ticks from the origin to the earliest record. For example, a first record two
                // minutes after OriginTime gives 1,200,000,000 ticks.
                return (m_BeginTime - OriginTime).Ticks;
            }
        }

        /// <summary>
        /// Gets a maximum for horizontal scroll bar.
        /// </summary>
        public double HorizontalScrollBarMaximum
        {
            get
            {
                // The latest record's offset minus one viewport, so a value at the maximum shows
                // the newest interval window. For example, an end at 10 minutes with an interval
                // of 5 minutes gives 3,000,000,000 ticks. When records span less than one
                // interval, the maximum falls below the minimum.
                return (m_EndTime - OriginTime).Ticks - InspectorRssiGraphsIntervalTypeUtils.GetTimeSpan(AppSettings.Default.InspectorRssiGraphsIntervalTypeCurrent).Ticks;
            }
        }

        /// <summary>
        /// Gets or sets a value for horizontal scroll bar.
        /// </summary>
        public double HorizontalScrollBarValue
        {
            get
            {
                return m_HorizontalScrollBarValue;
            }
            set
            {
                if (m_HorizontalScrollBarValue != value)
                {
                    m_HorizontalScrollBarValue = value;
                    RaisePropertyChangedEvent(nameof(HorizontalScrollBarValue));

                    // Moving away from the maximum while a real range exists turns autoscroll off
                    // in settings. When the span is shorter than one viewport, or the value sits
                    // at the maximum, autoscroll is left unchanged.
                    if (HorizontalScrollBarMinimum < HorizontalScrollBarMaximum && m_HorizontalScrollBarValue != HorizontalScrollBarMaximum)
                    {
                        // This write raises IsRssiGraphsAutoscrollEnabled in
                        // AppSettings_PropertyChanged, which re-clamps the current value with
                        // autoscroll now off.
                        AppSettings.Default.IsRssiGraphsAutoscrollEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a viewport size for horizontal scroll bar.
        /// </summary>
        public double HorizontalScrollBarViewportSize
        {
            get
            {
                // The viewport equals the selected graph interval in ticks, so the thumb spans
                // exactly one visible time window.
                return (double)InspectorRssiGraphsIntervalTypeUtils.GetTimeSpan(AppSettings.Default.InspectorRssiGraphsIntervalTypeCurrent).Ticks;
            }
        }

        /// <summary>
        /// Gets a small change for horizontal scroll bar.
        /// </summary>
        public double HorizontalScrollBarSmallChange
        {
            get
            {
                // 15 seconds is 150,000,000 ticks per arrow step.
                return TimeSpan.FromSeconds(15).Ticks;
            }
        }

        /// <summary>
        /// Gets a large change for horizontal scroll bar.
        /// </summary>
        public double HorizontalScrollBarLargeChange
        {
            get
            {
                // 60 seconds is 600,000,000 ticks per page step.
                return TimeSpan.FromSeconds(60).Ticks;
            }
        }

        /// <summary>
        /// Gets a command for exporting data from inspector scanning result.
        /// </summary>
        public ICommand ExportCommand
        {
            get
            {
                // The bool parameter picks debug export (true) or CSV export (false). Both are
                // disabled while no access points are known.
                return Cmd.Create<bool>(Export, debug =>
                {
                    return m_AccessPoints.Count != 0;
                });
            }
        }

        /// <summary>
        /// Gets a string that describes the status of main page.
        /// </summary>
        public string StatusInfo
        {
            get
            {
                // Before any scan result, the status shows searching text instead of counts.
                if (!m_IsFirstScanCompleted)
                {
                    return LorlaTo.Resources.Strings.Doc.Inspector_Text_SearchingNetworks;
                }
                var total = m_AccessPoints.Count;
                // Uses the IsSuited verdicts stored by the last filter pass. For example, total 10
                // with all suited and 3 checked gives the short form (3, 10). Total 10 with 6
                // suited and 2 of them checked gives the long form (2, 6, 10).
                var suited = m_AccessPoints.Count(o => o.IsSuited);
                var suitedAndChecked = m_AccessPoints.Count(o => o.IsSuited && o.IsChecked);
                return suited == total
                       ? string.Format(LorlaTo.Resources.Strings.Doc.Inspector_Text_ShortStatus, suitedAndChecked, total)
                       : string.Format(LorlaTo.Resources.Strings.Doc.Inspector_Text_LongStatus, suitedAndChecked, suited, total);
            }
        }

        /// <summary>
        /// Gets a value indicating whether first scan is completed.
        /// </summary>
        public bool IsFirstScanCompleted
        {
            get
            {
                return m_IsFirstScanCompleted;
            }
            private set
            {
                if (m_IsFirstScanCompleted != value)
                {
                    m_IsFirstScanCompleted = value;
                    RaisePropertyChangedEvent(nameof(IsFirstScanCompleted));

                    // Tells bindings to swap from the placeholder view to the real view. The shown
                    // code only ever moves this flag from false to true.
                    RaisePropertyChangedEvent(nameof(AccessPointsView));

                    // The empty state depends on this flag, so it is recomputed together with the
                    // status text.
                    UpdateIsEmptyStateVisible();
                    RaisePropertyChangedEvent(nameof(StatusInfo));
                }
            }
        }

        /// <summary>
        /// Gets an empty state view model.
        /// </summary>
        public InspectorEmptyStateViewModel EmptyState
        {
            get
            {
                return m_EmptyState;
            }
        }

        /// <summary>
        /// Gets a value indicating whether empty state must be visible.
        /// </summary>
        public bool IsEmptyStateVisible
        {
            get
            {
                return m_IsEmptyStateVisible;
            }
            private set
            {
                if (m_IsEmptyStateVisible != value)
                {
                    // Set only through UpdateIsEmptyStateVisible, which decides both the content
                    // and the visibility of the empty state.
                    m_IsEmptyStateVisible = value;
                    RaisePropertyChangedEvent(nameof(IsEmptyStateVisible));
                }
            }
        }

        #endregion

        /// <summary>
        /// Defines format descriptions for access point data type.
        /// </summary>
        private List<DataTypeDescription<AccessPointDataType>> CreateAccessPointDataTypeDescriptions()
        {
            // Pairs each access point column with its label and a visibility flag from settings.
            // Copy and the all-networks CSV both use it, so exported columns follow the on-screen
            // column choices.
            return new List<DataTypeDescription<AccessPointDataType>>(16)
            {
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Bssid, LorlaTo.Resources.Strings.Doc.Bssid, AppSettings.Default.IsColBssidVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Ssid, LorlaTo.Resources.Strings.Doc.Ssid, AppSettings.Default.IsColSsidVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Alias, LorlaTo.Resources.Strings.Doc.Alias, AppSettings.Default.IsColAliasVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Vendor, LorlaTo.Resources.Strings.Doc.Vendor, AppSettings.Default.IsColVendorVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Type, LorlaTo.Resources.Strings.Doc.Type, AppSettings.Default.IsColTypeVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Channel, LorlaTo.Resources.Strings.Doc.Channel, AppSettings.Default.IsColChannelVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Frequency, LorlaTo.Resources.Strings.Doc.Frequency, AppSettings.Default.IsColFrequencyVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.ChannelWidth, LorlaTo.Resources.Strings.Doc.ChannelWidth, AppSettings.Default.IsColChannelWidthVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Band, LorlaTo.Resources.Strings.Doc.Band, AppSettings.Default.IsColBandVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.PhyTypes, LorlaTo.Resources.Strings.Doc.PhyTypes, AppSettings.Default.IsColPhyTypesVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.SecurityTypes, LorlaTo.Resources.Strings.Doc.SecurityTypes, AppSettings.Default.IsColSecurityVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.RssiDbm, LorlaTo.Resources.Strings.Doc.Signal, AppSettings.Default.IsColRssiVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.RssiPercentage, LorlaTo.Resources.Strings.Doc.SignalPercentage, AppSettings.Default.IsColRssiPercentageVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.RssiAverage, LorlaTo.Resources.Strings.Doc.SignalAverage, AppSettings.Default.IsColRssiAverageVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.RssiMin, LorlaTo.Resources.Strings.Doc.SignalMin, AppSettings.Default.IsColRssiMinVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.RssiMax, LorlaTo.Resources.Strings.Doc.SignalMax, AppSettings.Default.IsColRssiMaxVisible),
                new DataTypeDescription<AccessPointDataType>(AccessPointDataType.Time, LorlaTo.Resources.Strings.Doc.LastSeen, AppSettings.Default.IsColTimeVisible)
            };
        }

        /// <summary>
        /// Defines format descriptions for record data type.
        /// </summary>
        private List<DataTypeDescription<RecordDataType>> CreateRecordDataTypeDescriptions()
        {
            // Columns for per-network record exports. All are always included, whatever the column
            // visibility settings say.
            return new List<DataTypeDescription<RecordDataType>>(5)
            {
                new DataTypeDescription<RecordDataType>(RecordDataType.Time, LorlaTo.Resources.Strings.Doc.Time, true),
                new DataTypeDescription<RecordDataType>(RecordDataType.Rssi, LorlaTo.Resources.Strings.Doc.Signal, true),
                new DataTypeDescription<RecordDataType>(RecordDataType.Channel, LorlaTo.Resources.Strings.Doc.Channel, true),
                new DataTypeDescription<RecordDataType>(RecordDataType.PhyTypes, LorlaTo.Resources.Strings.Doc.PhyTypes, true),
                new DataTypeDescription<RecordDataType>(RecordDataType.SecurityTypes, LorlaTo.Resources.Strings.Doc.SecurityTypes, true)
            };
        }

        /// <summary>
        /// Defines a settings items enumeration
        /// </summary>
        /// <param name="name">Defines a filter name</param>
        /// <returns>An option</returns>
        private IEnumerable<object> Define(string name)
        {
            // Returns the distinct option values for the named filter. Any name other than the
            // channel or vendor filter gets an empty list.
            var result = new List<object>();

            if (name == LorlaTo.Resources.Strings.Doc.Filter_Channel)
            {
                // Collects each channel base number as text. List.Contains keeps one entry per
                // value, so two networks on channel 6 yield a single "6".
                foreach (var o in m_Scheduler.Registry.AccessPointDescriptions.Values)
                {
                    var options = o.Channel.BaseNumber.ToString();
                    if (options != null && !result.Contains(options))
                    {
                        result.Add(options);
                    }
                }
            }
            else if (name == LorlaTo.Resources.Strings.Doc.Filter_Vendor)
            {
                foreach (var o in m_Scheduler.Registry.AccessPointDescriptions.Values)
                {
                    // Vendor names may be null for unknown prefixes; those are skipped rather than
                    // offered as an option.
                    var options = o.Bssid.VendorName;
                    if (options != null && !result.Contains(options))
                    {
                        result.Add(options);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a value indicating whether data suits to appropriate type.
        /// </summary>
        /// <param name="instance">The data.</param>
        /// <returns>A value of <see cref="bool"/> type.</returns>
        protected bool IsSuited(object instance)
        {
            if (instance is AccessPointViewModel o)
            {
                // In Charts mode, the mask is the first enabled band in the order 2.4, 5, 6 GHz,
                // or All if none is enabled. For example, 2.4 off with 5 and 6 on shows only 5
                // GHz. Other parts always use All.
                BandType mask =
                    m_PartTypeCurrent == InspectorPartType.Charts
                    ? AppSettings.Default.IsBand2GraphsVisible
                        ? BandType.Band2400MHz
                        : AppSettings.Default.IsBand5GraphsVisible
                            ? BandType.Band5150MHz
                            : AppSettings.Default.IsBand6GraphsVisible
                                ? BandType.Band5925MHz
                                : BandType.All
                    : BandType.All;
                // The assignment stores the verdict on the item as well as returning it. An access
                // point must pass both the current filter rule and the band mask.
                return o.IsSuited = o.IsSuitedFor(m_FilterExplorer.RuleCurrent) && mask.HasFlag(o.AccessPointDescription.Channel.Band);
            }
            // Anything that is not an access point view model is hidden.
            return false;
        }

        /// <summary>
        /// Returns 0 if the two given objects have the same logical criterion value.
        /// Returns less than 0 if the first specified object is <see cref="SortingDirectionType.Ascending"/> the second.
        /// Returns greater than 0 if the first specified object is <see cref="SortingDirectionType.Descending"/> the second.
        /// </summary>
        /// <param name="origin">The first comparand.</param>
        /// <param name="target">The second comparand.</param>
        /// <returns>A value of <see cref="int"/> type that represents a difference of the two given objects.</returns>
        public int Compare(object origin, object target)
        {
            if (origin is AccessPointViewModel first && target is AccessPointViewModel second)
            {
                // Ordering between access points, including the current sorting rule, lives in
                // AccessPointViewModel.CompareTo.
                return first.CompareTo(second);
            }
            // Fallback for other objects puts nulls first. Null against non-null gives 0 - 1 = -1,
            // non-null against null gives 1, and two non-null non-access-point objects compare
            // equal.
            return Convert.ToInt32(origin != null) - Convert.ToInt32(target != null);
        }

        #region Common operations

        private void UpdateIsEmptyStateVisible()
        {
            // The empty state is shown only after the first scan and only when nothing passes the
            // filter.
            if (m_IsFirstScanCompleted && m_AccessPointsView.Count == 0)
            {
                // The error variant needs both an empty list and a recorded scan error. If access
                // points exist but are all filtered out, the filter message is shown instead.
                if (m_AccessPoints.Count == 0 && m_FirstScanError != null)
                {
                    m_EmptyState.SetForEmptyByError(LorlaTo.Resources.Strings.Doc.Inspector_Text_EmptyStateByErrorHeader, string.Format(LorlaTo.Resources.Strings.Doc.Inspector_Text_EmptyStateByErrorDescription, m_FirstScanError), LorlaTo.Resources.Strings.Doc.Button_TryAgain, Cmd.Create(() =>
                    {
                        // Try-again re-enables periodic scanning, which also switches the
                        // scheduler on through the IsPeriodicScanEnabled setter.
                        IsPeriodicScanEnabled = true;
                    }));
                }
                else
                {
                    m_EmptyState.SetForEmptyByFilter(LorlaTo.Resources.Strings.Doc.Inspector_Text_EmptyStateByFilterDescription);
                }
                IsEmptyStateVisible = true;
            }
            else
            {
                IsEmptyStateVisible = false;
            }
        }

        private void UpdateBeginTime()
        {
            // Treats the first registry record as the earliest. With no records, it uses the
            // current time, so minimum and maximum stay one viewport apart near now.
            var value = m_Scheduler.Registry.Records.Count > 0 ? m_Scheduler.Registry.Records[0].Time : DateTime.UtcNow;
            if (m_BeginTime != value)
            {
                m_BeginTime = value;
                RaisePropertyChangedEvent(nameof(HorizontalScrollBarMinimum));
                // The minimum moved, so the current value is re-clamped or, with autoscroll on,
                // pinned to the maximum.
                UpdateHorizontalScrollBarValue(HorizontalScrollBarValue);
            }
        }

        private void UpdateEndTime()
        {
            // Treats the last registry record as the newest. Its time sets the right edge of the
            // scroll range.
            var value = m_Scheduler.Registry.Records.Count > 0 ? m_Scheduler.Registry.Records[m_Scheduler.Registry.Records.Count - 1].Time : DateTime.UtcNow;
            if (m_EndTime != value)
            {
                m_EndTime = value;
                RaisePropertyChangedEvent(nameof(HorizontalScrollBarMaximum));
                UpdateHorizontalScrollBarValue(HorizontalScrollBarValue);
            }
        }

        private void UpdateHorizontalScrollBarValue(double value)
        {
            if (AppSettings.Default.IsRssiGraphsAutoscrollEnabled)
            {
                // With autoscroll on, the requested value is ignored and the view follows the
                // newest window. Because the value then equals the maximum, the setter does not
                // turn autoscroll off.
                HorizontalScrollBarValue = HorizontalScrollBarMaximum;
            }
            else
            {
                // Clamps into range. For example, minimum 0, maximum 3e9 and a request of 4e9
                // gives 3e9. If the minimum exceeds the maximum, Math.Min makes the maximum win.
                HorizontalScrollBarValue = Math.Min(Math.Max(HorizontalScrollBarMinimum, value), HorizontalScrollBarMaximum);
            }
        }

        #endregion

        #region Handlers

        private void FilterExplorer_RuleChanged(object sender, EventArgs args)
        {
            if (sender is AppFilterExplorer o)
            {
                // The filter rule feeds IsSuited, so the view is refreshed and the derived check
                // and status values are re-raised.
                m_AccessPointsView.Refresh();

                UpdateIsEmptyStateVisible();
                RaisePropertyChangedEvent(nameof(IsAllChecked));
                RaisePropertyChangedEvent(nameof(StatusInfo));

                // Analytics are reported only for rules that have slots; a rule change to null or
                // to one without slots is not reported.
                if (o.RuleCurrent != null && o.RuleCurrent.HasSlots)
                {
                    Root.Default.Analytics.AccessPointAdvancedFilter();
                }
            }
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is AppSettings o)
            {
                switch (args.PropertyName)
                {
                    case nameof(AppSettings.InspectorPeriodicScanIntervalTypeCurrent):
                        // Pushes the new scan interval into the scheduler. That raises its
                        // ScanInterval property change, which rebuilds each access point's RSSI
                        // graph points.
                        m_Scheduler.ScanInterval = InspectorPeriodicScanIntervalTypeUtils.GetTimeSpan(o.InspectorPeriodicScanIntervalTypeCurrent);
                        break;
                    case nameof(AppSettings.InspectorRssiGraphsIntervalTypeCurrent):
                        // Keeps the window's right edge fixed when the viewport changes. For
                        // example, at value V, going from a 5-minute to a 10-minute viewport gives
                        // V minus 5 minutes of ticks. The result is clamped before the new width
                        // is stored.
                        UpdateHorizontalScrollBarValue(HorizontalScrollBarValue + m_LastHorizontalScrollBarViewportSize - HorizontalScrollBarViewportSize);
                        m_LastHorizontalScrollBarViewportSize = HorizontalScrollBarViewportSize;
                        RaisePropertyChangedEvent(nameof(InspectorRssiGraphsIntervalTypeCurrent));
                        RaisePropertyChangedEvent(nameof(HorizontalScrollBarViewportSize));
                        // The maximum subtracts the viewport, so it changes with the interval and
                        // must be re-read by bindings.
                        RaisePropertyChangedEvent(nameof(HorizontalScrollBarMaximum));
                        break;
                    case nameof(AppSettings.IsRssiGraphsAutoscrollEnabled):
                        // Enabling autoscroll jumps to the maximum; disabling it only re-clamps
                        // the current value.
                        UpdateHorizontalScrollBarValue(HorizontalScrollBarValue);
                        break;
                    case nameof(AppSettings.InspectorAccessPointRemovingIntervalTypeCurrent):
                        m_Scheduler.Registry.InactiveAccessPointForgetTimeInterval = InspectorAccessPointRemovingIntervalTypeUtils.GetTimeSpan(o.InspectorAccessPointRemovingIntervalTypeCurrent);
                        break;
                    case nameof(AppSettings.InspectorRecordRemovingIntervalTypeCurrent):
                        m_Scheduler.Registry.RecordForgetTimeInterval = InspectorRecordRemovingIntervalTypeUtils.GetTimeSpan(o.InspectorRecordRemovingIntervalTypeCurrent);
                        break;
                    case nameof(AppSettings.InspectorSortingRuleCurrent):
                        {
                            // Refresh re-applies CustomSort under the new rule, and the four
                            // derived sorting properties are re-raised together.
                            m_AccessPointsView.Refresh();
                            RaisePropertyChangedEvent(nameof(InspectorSortingRuleCurrent));
                            RaisePropertyChangedEvent(nameof(InspectorSortingTypeCurrent));
                            RaisePropertyChangedEvent(nameof(InspectorSortingDirectionTypeCurrent));
                            RaisePropertyChangedEvent(nameof(InspectorSortingValueCurrent));
                            break;
                        }
                    case nameof(AppSettings.IsRssiGraphsVisible):
                    case nameof(AppSettings.IsBand2GraphsVisible):
                    case nameof(AppSettings.IsBand5GraphsVisible):
                    case nameof(AppSettings.IsBand6GraphsVisible):
                        {
                            // Band visibility flags change the mask in IsSuited, so the view is
                            // re-filtered. The RSSI graph flag triggers the same refresh.
                            m_AccessPointsView.Refresh();

                            UpdateIsEmptyStateVisible();
                            RaisePropertyChangedEvent(nameof(IsAllChecked));
                            RaisePropertyChangedEvent(nameof(StatusInfo));
                            break;
                        }
                }
            }
        }

        private void Application_Exit(object sender, ExitEventArgs args)
        {
            // State is persisted only on a zero exit code; any other exit code leaves the stored
            // collections untouched.
            if (args.ApplicationExitCode == 0)
            {
                // The transaction groups all collection edits below into one commit.
                AppSettings.Default.BeginTransaction();

                // Syncs each known access point's check state into the stored BSSID set. Networks
                // no longer in the list keep whatever was stored for them before.
                foreach (AccessPointViewModel accessPoint in m_AccessPoints)
                {
                    var bssid = accessPoint.Bssid.ToString();
                    var isStoredChecked = AppSettings.Default.CheckedNetworks.Contains(bssid);
                    if (accessPoint.IsChecked)
                    {
                        if (!isStoredChecked)
                        {
                            AppSettings.Default.CheckedNetworks.Add(bssid);
                        }
                    }
                    else
                    {
                        if (isStoredChecked)
                        {
                            AppSettings.Default.CheckedNetworks.Remove(bssid);
                        }
                    }
                }

                // Same sync for pinned state, keyed by the BSSID string also used when restoring
                // state in Registry_AccessPointsAdded.
                foreach (AccessPointViewModel accessPoint in m_AccessPoints)
                {
                    var bssid = accessPoint.Bssid.ToString();
                    var isStoredPinned = AppSettings.Default.PinnedNetworks.Contains(bssid);
                    if (accessPoint.IsPinned)
                    {
                        if (!isStoredPinned)
                        {
                            AppSettings.Default.PinnedNetworks.Add(bssid);
                        }
                    }
                    else
                    {
                        if (isStoredPinned)
                        {
                            AppSettings.Default.PinnedNetworks.Remove(bssid);
                        }
                    }
                }

                AppSettings.Default.Commit();
            }
        }

        private void Scheduler_Tick(object sender, EventArgs args)
        {
            // Re-posts itself to the UI thread without blocking the caller. If there is no
            // Application, the null-conditional call does nothing and the tick is dropped.
            if (!object.Equals(Thread.CurrentThread, Application.Current?.Dispatcher.Thread))
            {
                Application.Current?.Dispatcher.BeginInvoke(new EventHandler(Scheduler_Tick), sender, args);
                return;
            }

            foreach (AccessPointViewModel o in m_AccessPoints)
            {
                // Each access point refreshes its last-seen time on every tick.
                o.UpdateLastTime();
            }
        }

        private void Scheduler_ScanInterrupted(object sender, OperationInterruptedEventArgs<ScanInterruptedDetails> args)
        {
            // Passed to the geolocation dialog; it opens the privacy location settings page and
            // returns false to the dialog.
            bool OpenSettings(object context)
            {
                Root.Default.Router.OpenSettingsPrivacyLocation();
                return false;
            }

            if (!object.Equals(Thread.CurrentThread, Application.Current?.Dispatcher.Thread))
            {
                // Invoke blocks until the UI thread has run the handler. The UserDecision written
                // into args below is therefore set before the raising call returns.
                Application.Current?.Dispatcher.Invoke(new OperationInterruptedEventHandler<ScanInterruptedDetails>(Scheduler_ScanInterrupted), sender, args);
                return;
            }

            // An interrupted scan also ends the waiting phase, so the real, possibly empty, view
            // replaces the placeholders and the error empty state can appear.
            IsFirstScanCompleted = true;

            // Maps each known error to its message. Any other value, including Unknown, uses the
            // generic unknown-reason text.
            m_FirstScanError=
                args.Details.Error == ScanErrorType.ServiceDisabled
                ? LorlaTo.Resources.Strings.Doc.Text_ServiceDisabled
                : args.Details.Error == ScanErrorType.GeolocationDisabled
                    ? LorlaTo.Resources.Strings.Doc.Text_GeolocationDisabled
                    : args.Details.Error == ScanErrorType.NoAdaptersFound
                        ? LorlaTo.Resources.Strings.Doc.Text_NoAdaptersFound
                        : args.Details.Error == ScanErrorType.AdapterNotFound
                            ? LorlaTo.Resources.Strings.Doc.Text_AdapterNotFound
                            : args.Details.Error == ScanErrorType.AdapterDisabled
                                ? LorlaTo.Resources.Strings.Doc.Text_AdapterDisabled
                                : LorlaTo.Resources.Strings.Doc.Inspector_Text_EmptyStateByErrorReasonUnknown;
            // Runs before the dialog so the empty state already shows the error while the modal
            // box is open.
            UpdateIsEmptyStateVisible();

            switch (args.Details.Error)
            {
                case ScanErrorType.Unknown:
                    {
                        // Ok cancels the scan operation. Cancel suppresses further notification
                        // and opens the feedback reporter. Any other dialog result only suppresses
                        // notification.
                        switch (Root.Default.Router.OpenDgBox(DgBox.GetScanUnknownErrorViewModel()))
                        {
                            case DgBoxButtonResult.Ok:
                                args.UserDecision = UserDecisionType.CancelOperation;
                                break;
                            case DgBoxButtonResult.Cancel:
                                args.UserDecision = UserDecisionType.SupressNotification;
                                Root.Default.Router.OpenReporterWindow(Report.CreateFeedbackReport(Root.Default.AppVersion));
                                break;
                            default:
                                args.UserDecision = UserDecisionType.SupressNotification;
                                break;
                        }
                        break;
                    }
                case ScanErrorType.ServiceDisabled:
                    {
                        switch (Root.Default.Router.OpenDgBox(DgBox.GetScanServiceDisabledErrorViewModel()))
                        {
                            case DgBoxButtonResult.Ok:
                                args.UserDecision = UserDecisionType.CancelOperation;
                                break;
                            case DgBoxButtonResult.Cancel:
                                args.UserDecision = UserDecisionType.SupressNotification;
                                Root.Default.Router.OpenReporterWindow(Report.CreateFeedbackReport(Root.Default.AppVersion));
                                break;
                            default:
                                args.UserDecision = UserDecisionType.SupressNotification;
                                break;
                        }
                        break;
                    }
                case ScanErrorType.GeolocationDisabled:
                    {
                        // Here Yes suppresses further notification and every other result cancels
                        // the operation. The dialog gets OpenSettings to reach the location
                        // settings.
                        switch (Root.Default.Router.OpenDgBox(DgBox.GetScanGeolocationDisabledErrorViewModel(OpenSettings)))
                        {
                            case DgBoxButtonResult.Yes:
                                args.UserDecision = UserDecisionType.SupressNotification;
                                break;
                            default:
                                args.UserDecision = UserDecisionType.CancelOperation;
                                break;
                        }
                        break;
                    }
                case ScanErrorType.NoAdaptersFound:
                    {
                        // Same three-way handling as the unknown error: Ok cancels, Cancel reports
                        // feedback and suppresses, and anything else suppresses.
                        switch (Root.Default.Router.OpenDgBox(DgBox.GetScanNoAdaptersFoundErrorViewModel()))
                        {
                            case DgBoxButtonResult.Ok:
                                args.UserDecision = UserDecisionType.CancelOperation;
                                break;
                            case DgBoxButtonResult.Cancel:
                                args.UserDecision = UserDecisionType.SupressNotification;
                                Root.Default.Router.OpenReporterWindow(Report.CreateFeedbackReport(Root.Default.AppVersion));
                                break;
                            default:
                                args.UserDecision = UserDecisionType.SupressNotification;
                                break;
                        }
                        break;
                    }
                case ScanErrorType.AdapterNotFound:
                    {
                        switch (Root.Default.Router.OpenDgBox(DgBox.GetScanAdapterNotFoundErrorViewModel()))
                        {
                            case DgBoxButtonResult.Ok:
                                args.UserDecision = UserDecisionType.CancelOperation;
                                break;
                            case DgBoxButtonResult.Cancel:
                                args.UserDecision = UserDecisionType.SupressNotification;
                                Root.Default.Router.OpenReporterWindow(Report.CreateFeedbackReport(Root.Default.AppVersion));
                                break;
                            default:
                                args.UserDecision = UserDecisionType.SupressNotification;
                                break;
                        }
                        break;
                    }
                case ScanErrorType.AdapterDisabled:
                    {
                        switch (Root.Default.Router.OpenDgBox(DgBox.GetScanAdapterDisabledErrorViewModel()))
                        {
                            case DgBoxButtonResult.Ok:
                                args.UserDecision = UserDecisionType.CancelOperation;
                                break;
                            case DgBoxButtonResult.Cancel:
                                args.UserDecision = UserDecisionType.SupressNotification;
                                Root.Default.Router.OpenReporterWindow(Report.CreateFeedbackReport(Root.Default.AppVersion));
                                break;
                            default:
                                args.UserDecision = UserDecisionType.SupressNotification;
                                break;
                        }
                        break;
                    }
            }
        }

        private void Scheduler_ScanSucceed(object sender, EventArgs args)
        {
            if (!object.Equals(Thread.CurrentThread, Application.Current?.Dispatcher.Thread))
            {
                Application.Current?.Dispatcher.Invoke(new EventHandler(Scheduler_ScanSucceed), sender, args);
                return;
            }

            // Only a Scheduler sender counts. A success clears any earlier error so a later empty
            // list shows the filter message instead.
            if (sender is Scheduler o)
            {
                IsFirstScanCompleted = true;
                m_FirstScanError = null;
                UpdateIsEmptyStateVisible();

                // Hidden network inclusion is re-read from the feature check after every
                // successful scan, so a change in that check takes effect on the next scan.
                o.IsHiddenIncluded = Root.Default.Features.HiddenSsidDetection(false);
            }
        }

        private void Scheduler_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (sender is Scheduler o)
            {
                switch (args.PropertyName)
                {
                    case nameof(Scheduler.IsScanEnabled):
                        // Mirrors scheduler-side changes into the page toggle. The setter's guard
                        // prevents writing the same value back to the scheduler again.
                        IsPeriodicScanEnabled = o.IsScanEnabled;
                        break;
                    case nameof(Scheduler.ScanInterval):
                        // The graph points depend on the scan interval, so each access point
                        // rebuilds them when it changes.
                        foreach (AccessPointViewModel o2 in m_AccessPoints)
                        {
                            o2.UpdateRssiGraphPoints();
                        }
                        break;
                }
            }
        }

        private void Registry_RecordInserted(object sender, RecordEventArgs args)
        {
            if (!object.Equals(Thread.CurrentThread, Application.Current?.Dispatcher.Thread))
            {
                Application.Current?.Dispatcher.Invoke(new RecordEventHandler(Registry_RecordInserted), sender, args);
                return;
            }

            // The time bounds are updated first so the scroll range already covers the new record
            // when access points add it.
            UpdateBeginTime();
            UpdateEndTime();

            // The record is offered to every access point view model; none are skipped here.
            foreach (AccessPointViewModel accessPoint in m_AccessPoints)
            {
                accessPoint.InsertRecord(args.Record);
            }
        }

        private void Registry_RecordRemoved(object sender, RecordEventArgs args)
        {
            if (!object.Equals(Thread.CurrentThread, Application.Current?.Dispatcher.Thread))
            {
                Application.Current?.Dispatcher.Invoke(new RecordEventHandler(Registry_RecordRemoved), sender, args);
                return;
            }

            // After removal, the earliest or latest record may change, shrinking the scroll range.
            UpdateBeginTime();
            UpdateEndTime();

            foreach (AccessPointViewModel accessPoint in m_AccessPoints)
            {
                accessPoint.RemoveRecord(args.Record);
            }
        }

        private void Registry_AccessPointsAdded(object sender, AccessPointsChangedEventArgs args)
        {
            if (!object.Equals(Thread.CurrentThread, Application.Current?.Dispatcher.Thread))
            {
                Application.Current?.Dispatcher.Invoke(new AccessPointsChangedEventHandler(Registry_AccessPointsAdded), sender, args);
                return;
            }

            foreach (AccessPointDescription description in args.Items)
            {
                // Loads the stored alias into the description before the view model is created
                // from its BSSID.
                description.Alias = BaseConfiguration.AliasManagement.AliasStorageDefault.Get(description.Bssid);

                var accessPoint = new AccessPointViewModel(this, description.Bssid);
                // Restores persisted check and pin states by BSSID string. The OR keeps any state
                // the new view model already has.
                accessPoint.IsChecked = accessPoint.IsChecked || AppSettings.Default.CheckedNetworks.Contains(description.Bssid.ToString());
                accessPoint.IsPinned = accessPoint.IsPinned || AppSettings.Default.PinnedNetworks.Contains(description.Bssid.ToString());
                // Sets an initial filter verdict so status counts are right even before the
                // Refresh below re-runs the filter.
                accessPoint.IsSuited = accessPoint.IsSuitedFor(m_FilterExplorer.RuleCurrent);
                // This subscription is removed again in Registry_AccessPointsRemoved.
                accessPoint.PropertyChanged += AccessPointViewModel_PropertyChanged;
                m_AccessPoints.Add(accessPoint);

                m_RssiNoiseChartElements.Add(accessPoint.ChartPolylineElement);

                // The trapeze element joins the chart matching its band; access points on any
                // other band get no band chart entry.
                switch (description.Channel.Band)
                {
                    case BandType.Band2400MHz:
                        m_Band24ChartElements.Add(accessPoint.ChartTrapezeElement);
                        break;
                    case BandType.Band5150MHz:
                        m_Band5ChartElements.Add(accessPoint.ChartTrapezeElement);
                        break;
                    case BandType.Band5925MHz:
                        m_Band6ChartElements.Add(accessPoint.ChartTrapezeElement);
                        break;
                }
            }

            // The plain list changed, so the view must re-read it. The channels, filter options,
            // empty state and counts are updated after the whole batch.
            m_AccessPointsView.Refresh();

            m_ChannelsViewModel.Refresh();

            m_FilterExplorer.RuleCurrent.UpdateOptions();

            UpdateIsEmptyStateVisible();
            RaisePropertyChangedEvent(nameof(IsAllChecked));
            RaisePropertyChangedEvent(nameof(StatusInfo));
        }

        private void Registry_AccessPointsRemoved(object sender, AccessPointsChangedEventArgs args)
        {
            if (!object.Equals(Thread.CurrentThread, Application.Current?.Dispatcher.Thread))
            {
                Application.Current?.Dispatcher.Invoke(new AccessPointsChangedEventHandler(Registry_AccessPointsRemoved), sender, args);
                return;
            }

            foreach (AccessPointDescription description in args.Items)
            {
                // Relies on each removed description having been added earlier, so a view model
                // with that BSSID is in the list.
                AccessPointViewModel accessPoint = m_AccessPoints.FirstOrDefault(o => o.Bssid == description.Bssid);
                accessPoint.PropertyChanged -= AccessPointViewModel_PropertyChanged;
                m_AccessPoints.Remove(accessPoint);

                m_RssiNoiseChartElements.Remove(accessPoint.ChartPolylineElement);

                // Uses the view model's own description band to find the chart collection,
                // mirroring how it was added.
                switch (accessPoint.AccessPointDescription.Channel.Band)
                {
                    case BandType.Band2400MHz:
                        m_Band24ChartElements.Remove(accessPoint.ChartTrapezeElement);
                        break;
                    case BandType.Band5150MHz:
                        m_Band5ChartElements.Remove(accessPoint.ChartTrapezeElement);
                        break;
                    case BandType.Band5925MHz:
                        m_Band6ChartElements.Remove(accessPoint.ChartTrapezeElement);
                        break;
                }
            }

            // Same post-batch updates as on addition, so counts and filter options no longer
            // include removed networks.
            m_AccessPointsView.Refresh();

            m_ChannelsViewModel.Refresh();

            m_FilterExplorer.RuleCurrent.UpdateOptions();

            UpdateIsEmptyStateVisible();
            RaisePropertyChangedEvent(nameof(IsAllChecked));
            RaisePropertyChangedEvent(nameof(StatusInfo));
        }

        private void AccessPointViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case nameof(AccessPointViewModel.IsPinned):
                    // Pin changes re-run filter and sort through a full view refresh.
                    m_AccessPointsView.Refresh();
                    break;
                case nameof(AccessPointViewModel.IsChecked):
                    // A check change alters the tri-state header value and the checked count in
                    // the status text.
                    RaisePropertyChangedEvent(nameof(IsAllChecked));
                    RaisePropertyChangedEvent(nameof(StatusInfo));
                    break;
                default:
                    break;
            }
        }

        #endregion

        private void Export(bool debug)
        {
            if (debug)
            {
                // Debug export asks for one save path, defaulting to debug.dpf. Cancelling the
                // dialog skips everything.
                if (Root.Default.Router.OpenFileSavingBrowserDialog("debug.dpf", new DgFilter("Data Parser Format", "*.dpf"), out var path))
                {
                    try
                    {
                        // Holds the registry's SyncRoot lock while reading descriptions, so the
                        // snapshot is built in one locked pass.
                        lock (m_Scheduler.Registry.SyncRoot)
                        {
                            var database = new Database()
                            {
                                Version = 1,
                                CreationTime = DateTime.UtcNow,
                                AdapterName = BaseConfiguration.WlanServiceManagement.AdapterServiceManagementCurrent?.AdapterDescription.Description
                            };
                            // Only BSSIDs still in the list and still present in the registry are
                            // written.
                            foreach (Mac bssid in m_AccessPoints.Select(o => o.Bssid))
                            {
                                if (m_Scheduler.Registry.AccessPointDescriptions.TryGetValue(bssid, out AccessPointDescription info))
                                {
                                    var entry = new Entry()
                                    {
                                        Bssid = info.Bssid.Bytes,
                                        FreqMHz = (int)info.Channel.BaseFrequency,
                                        IeData = info.IeData,
                                        Ssid = info.Ssid,
                                        Vendor = info.Bssid.VendorName ?? string.Empty,
                                        Type = info.Type.Format(),
                                        Channel = info.Channel.GetChannelFormatted(),
                                        ChannelWidth = info.Channel.GetWidthFormatted(),
                                        Band = info.Channel.Band.Format(),
                                        Phy = info.PhyTypes.Format(string.Empty),
                                        Security = info.SecurityTypes.Format(string.Empty),
                                    };
                                    database.Entries.Add(entry);
                                }
                            }
                            Formatter.Export(path, database, true);
                            // Development runs also write an XML copy next to the chosen file.
                            if (Root.Default.IsDev)
                            {
                                Formatter.Export($"{path}.xml", database);
                            }
                        }
                        // The explorer opens after the lock is released and only if writing
                        // succeeded.
                        Root.Default.Router.OpenExplorerForFile(path);
                    }
                    catch (Exception error)
                    {
                        // Any failure is logged and reported with an export-error dialog rather
                        // than thrown.
                        Root.Default.Debug.Log(ImportanceType.Error, error, "An error occurred while exporting.");
                        Root.Default.Router.OpenDgBox(DgBox.GetExportDataErrorViewModel());
                    }
                }
            }
            else
            {
                // The CSV options dialog is shown without the tabular view choice.
                var csvOptions = new CsvFormatOptionsViewModel(allowTabularDataView: false);
                // Short-circuits in order: feature gate, folder picker, then options dialog. Any
                // refusal or cancel exports nothing.
                if (Root.Default.Features.DataExport(true) && Root.Default.Router.OpenFolderBrowserDialog(out var baseFolderPath) && Root.Default.Router.OpenDialogWindow<Views.CsvFormatOptionsWindow>(csvOptions))
                {
                    try
                    {
                        lock (m_Scheduler.Registry.SyncRoot)
                        {
                            // These queries run lazily inside the lock. "complete" covers every
                            // known access point and "filterred" only the checked ones, whether
                            // visible or not.
                            IEnumerable<Mac> complete = m_AccessPoints.Select(o => o.Bssid);
                            IEnumerable<Mac> filterred = m_AccessPoints.Where(o => o.IsChecked).Select(o => o.Bssid);

                            // Export folder names carry the local date and time. They are passed
                            // through Utils helpers before use, and the directory is then created.
                            baseFolderPath = Utils.GetRevisedDirectoryName(Path.Combine(baseFolderPath, Utils.GetSafeDirName(string.Format("LorlaTo-Export-{0:dd-MM-yyyy-HH-mm-ss}", DateTime.Now))));
                            Directory.CreateDirectory(baseFolderPath);

                            var filePath = Path.Combine(baseFolderPath, Utils.GetSafeFileName("all_networks.csv"));
                            // One file lists all networks with the visible-column descriptions and
                            // the chosen CSV options.
                            var fileData = Exporter.GetExportableDataForRegistry(m_Scheduler.Registry, complete, CreateAccessPointDataTypeDescriptions(), true, csvOptions.CreateCsvFormatOptions());
                            File.WriteAllText(filePath, fileData, Encoding.UTF8);

                            // Each checked access point still in the registry gets its own record
                            // file, named from its SSID and BSSID text.
                            foreach (Mac bssid in filterred)
                            {
                                if (m_Scheduler.Registry.AccessPointDescriptions.TryGetValue(bssid, out AccessPointDescription description))
                                {
                                    filePath = Path.Combine(baseFolderPath, Utils.GetSafeFileName($"{description.Ssid} - {(string)description.Bssid}.csv"));
                                    fileData = Exporter.GetExportableDataForAccessPointDescriptionRecords(m_Scheduler.Registry, bssid, CreateRecordDataTypeDescriptions(), true, csvOptions.CreateCsvFormatOptions());
                                    File.WriteAllText(filePath, fileData, Encoding.UTF8);
                                }
                            }
                        }
                        // Opens the export folder only after all files were written without an
                        // exception.
                        Root.Default.Router.OpenExplorerForDirectory(baseFolderPath);
                    }
                    catch (Exception error)
                    {
                        Root.Default.Debug.Log(ImportanceType.Error, error, "An error occurred while exporting.");
                        Root.Default.Router.OpenDgBox(DgBox.GetExportDataErrorViewModel());
                    }
                }
            }
        }
    }
}
