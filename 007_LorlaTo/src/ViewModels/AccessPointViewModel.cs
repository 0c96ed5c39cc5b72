/*
 * Wraps one access point description from the scheduler's registry as a bindable row for the
 * inspector grid and its charts. The constructor looks up the description by BSSID, builds a
 * polyline element for the RSSI-over-time chart and a trapeze element for the RSSI-over-frequency
 * chart, subscribes to description, alias storage and settings changes, and fills its record list.
 * InsertRecord and RemoveRecord then keep records and chart points in step with scans. The event
 * handlers turn description, alias and setting changes into property notifications and chart color
 * or visibility updates. CompareTo orders rows by pin state and the current sorting rule, and
 * IsSuitedFor tests the access point against a filter rule.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BaseFramework.Controls;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Inspector;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;
using LorlaTo.Views.Controls;
using CoreData= LorlaTo.Core.Data;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Incapsulates a view model of LorlaTo access point on Inspector Window.
    /// </summary>
    public class AccessPointViewModel : ViewModel, IComparable, IComparable<AccessPointViewModel>
    {
        /// <summary>
        /// True only for instances built by the parameterless constructor; then the description,
        /// parent, scheduler and chart elements are null, so the description-based getters check
        /// this flag first and return empty values.
        /// </summary>
        private readonly bool m_IsEmpty;
        private readonly InspectorViewModel m_Parent;
        /// <summary>
        /// Source of the registry that supplies the description and records, and of the scan
        /// interval that sizes the mini graph window.
        /// </summary>
        private readonly Scheduler m_Scheduler;

        private readonly Mac m_Bssid;
        /// <summary>
        /// Shared description from the registry; this view model reads it, writes IsChecked and
        /// Alias into it, and listens to its PropertyChanged.
        /// </summary>
        private readonly AccessPointDescription m_AccessPointDescription;
        private bool m_IsPinned;
        /// <summary>
        /// WPF copy of the description's color, refreshed in the description change handler and
        /// pushed to both chart elements.
        /// </summary>
        private Color m_Color;
        /// <summary>
        /// Created once in the constructor and tagged with the BSSID in Data; points are appended
        /// from the RSSI time diagram or removed one at a time by record time.
        /// </summary>
        private readonly ChartPolylineElement m_ChartPolylineElement;
        private readonly ChartTrapezeElement m_ChartTrapezeElement;
        /// <summary>
        /// Whether the access point passes the current filter; it gates the visibility of both
        /// chart elements and starts as true.
        /// </summary>
        private bool m_IsSuited;
        /// <summary>
        /// Record rows with the most recently inserted first, since both the constructor and
        /// InsertRecord insert at index 0.
        /// </summary>
        private readonly ObservableCollection<RecordViewModel> m_Records;

        #region Properties

        /// <summary>
        /// Gets a value which indicates whether an instance of <see cref="AccessPointViewModel"/> is empty.
        /// </summary>
        public bool IsEmpty { get { return m_IsEmpty; } }

        /// <summary>
        /// Gets a link to <see cref="InspectorViewModel"/> instance.
        /// </summary>
        public InspectorViewModel Parent { get { return m_Parent; } }

        /// <summary>
        /// Gets a BSSID as <see cref="Mac"/>.
        /// </summary>
        public Mac Bssid { get { return m_Bssid; } }

        /// <summary>
        /// Gets SSID as string.
        /// </summary>
        public string Ssid { get { return m_IsEmpty ? string.Empty : m_AccessPointDescription.IsHidden ? Doc.HiddenSsid : m_AccessPointDescription.Ssid; } }

        /// <summary>
        /// Gets a value which indicates whether SSID on this Access Point is hidden.
        /// </summary>
        public bool IsHidden { get { return !m_IsEmpty && m_AccessPointDescription.IsHidden; } }

        /// <summary>
        /// Gets a vendor name.
        /// </summary>
        public string Vendor { get { return m_IsEmpty ? string.Empty : m_AccessPointDescription.Bssid.VendorName ?? Doc.NoValue; } }

        /// <summary>
        /// Gets a network type in human-readable format.
        /// </summary>
        public string Type { get { return m_IsEmpty ? string.Empty : AccessPointTypeHelpers.Format(m_AccessPointDescription.Type); } }

        /// <summary>
        /// Gets an actual RSSI value in human-readable format.
        /// </summary>
        public string Rssi { get { return m_IsEmpty ? string.Empty : m_AccessPointDescription.Rssi == AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi) ? Doc.NoValue : string.Format("{0:#0}", m_AccessPointDescription.Rssi); } }


        /// <summary>
        /// Gets RSSI level.
        /// </summary>
        public double RssiLevel { get { return m_IsEmpty ? 0 : m_AccessPointDescription.RssiPercentage; } }

        /// <summary>
        /// Gets a RssiQuality as percentage value in human-readable format.
        /// </summary>
        public string RssiQualityPercentage { get { return m_IsEmpty ? string.Empty : m_AccessPointDescription.RssiPercentage == default(double) ? Doc.NoValue : string.Format("{0:#0}", 100*m_AccessPointDescription.RssiPercentage); } }

        /// <summary>
        /// Gets a color related to RssiQuality value in human-readable format.
        /// </summary>
        public Color RssiQualityTone 
        { 
            // Picks one of three tones from the RSSI fraction: below 0.2 the first, from 0.2 up to
            // below 0.4 the second, otherwise the third; for example 0.35 gets the second. Empty
            // instances get Transparent.
            get { return m_IsEmpty 
                    ? Colors.Transparent
                    : m_AccessPointDescription.RssiPercentage < 0.2
                        ? Color.FromRgb(255, 89, 81)
                        : m_AccessPointDescription.RssiPercentage < 0.4
                            ? Color.FromRgb(253, 138, 55)
                            : Color.FromRgb(23, 181, 95); 
            }
        }

        /// <summary>
        /// Gets an minimum RSSI value in human-readable format.
        /// </summary>
        public string RssiMin { get { return m_IsEmpty ? string.Empty : string.Format("{0:#0}", m_AccessPointDescription.MinRssi); } }

        /// <summary>
        /// Gets an maximum RSSI value in human-readable format.
        /// </summary>
        public string RssiMax { get { return m_IsEmpty ? string.Empty : string.Format("{0:#0}", m_AccessPointDescription.MaxRssi); } }

        /// <summary>
        /// Gets an average RSSI value in human-readable format.
        /// </summary>
        public string RssiAverage { get { return m_IsEmpty ? string.Empty : string.Format("{0:#0}", m_AccessPointDescription.AverageRssi); } }

        /// <summary>
        /// Gets a channel number as string.
        /// </summary>
        public string Channel { get { return m_IsEmpty ? string.Empty : m_AccessPointDescription.Channel.GetChannelFormatted(); } }

        /// <summary>
        /// Gets a frequency as integer.
        /// </summary>
        public string Frequency { get { return m_IsEmpty ? string.Empty : m_AccessPointDescription.Channel.BaseFrequency.ToString("#0"); } }

        /// <summary>
        /// Gets channel width in human-readable format.
        /// </summary>
        public string ChannelWidth { get { return m_IsEmpty ? string.Empty : m_AccessPointDescription.Channel.GetWidthFormatted(); } }

        /// <summary>
        /// Gets a band in human-readable format.
        /// </summary>
        public string Band { get { return m_IsEmpty ? string.Empty : BandTypeHelpers.Format(m_AccessPointDescription.Channel.Band); } }

        /// <summary>
        /// Gets PhyTypes in human-readable format.
        /// </summary>
        public string PhyTypes { get { return m_IsEmpty ? string.Empty : PhyTypeHelpers.Format(m_AccessPointDescription.PhyTypes, Doc.NoValue); } }

        /// <summary>
        /// Gets a security type in human-readable format.
        /// </summary>
        public string Security { get { return m_IsEmpty ? string.Empty : SecurityTypeHelpers.Format(m_AccessPointDescription.SecurityTypes, Doc.NoValue); } }

        /// <summary>
        /// Gets a value which indicates whether this Access Point is secured.
        /// </summary>
        public bool IsSecured { get { return !m_IsEmpty && m_AccessPointDescription.SecurityTypes != SecurityType.None; } }

        /// <summary>
        /// Gets a value which indicates whether this Access Point present on current moment.
        /// </summary>
        public bool IsPresent { get { return !m_IsEmpty && m_AccessPointDescription.IsPresent; } }

        /// <summary>
        /// Gets a value which indicates whether this Access Point is connected to this PC.
        /// </summary>
        public bool IsConnected { get { return !m_IsEmpty && m_AccessPointDescription.IsConnected; } }

        /// <summary>
        /// Gets a time of Last Presence in human-readable format.
        /// </summary>
        public string LastTime 
        { 
            // Shows the time elapsed since last presence, with both sides in local time; when
            // FormatSmallDuration returns null, the full local timestamp is shown instead. Because
            // the value depends on the clock, it only advances when UpdateLastTime raises a
            // notification.
            get { return m_IsEmpty ? string.Empty : DocHelper.FormatSmallDuration(DateTime.Now - m_AccessPointDescription.LastPresenceTime.ToLocalTime()) ?? m_AccessPointDescription.LastPresenceTime.ToLocalTime().ToString(); }
        }

        /// <summary>
        /// Returns a command of copying Bssid value to a clipboard.
        /// </summary>
        public ICommand CopyBssidToClipboardCommand
        {
            get
            {
                if (m_IsEmpty)
                {
                    // Designer instances get Cmd.Empty instead of a command that would copy the
                    // default BSSID.
                    return Cmd.Empty;
                }
                // A new command is built on each read; the lambda captures this instance and
                // copies the BSSID text when it runs.
                return Cmd.Create(() =>
                {
                    // Clipboard calls can throw, so failures are logged as errors and swallowed
                    // instead of reaching the UI.
                    try
                    {
                        Clipboard.SetDataObject(m_Bssid.ToString());
                    }
                    catch (Exception ex)
                    {
                        Root.Default.Debug.Log(ImportanceType.Error, ex, "An error occurred while copying string to clipboard.");
                    }
                });
            }
        }

        /// <summary>
        /// Gets access to associated AccessPointDescription instance.
        /// </summary>
        public AccessPointDescription AccessPointDescription { get { return m_AccessPointDescription; } }

        /// <summary>
        /// Gets and sets a value which indicates whether this Access Point is pinned to top of grid.
        /// </summary>
        public bool IsPinned
        {
            get { return m_IsPinned; }
            set
            {
                // Only a real change raises IsPinned, which CompareTo checks before anything else.
                if (m_IsPinned != value)
                {
                    m_IsPinned = value;
                    RaisePropertyChangedEvent("IsPinned");
                }
            }
        }

        /// <summary>
        /// Gets or sts a value which indicates whether this Access Point can be displayed on heatmap.
        /// </summary>
        public bool IsChecked
        {
            get { return !m_IsEmpty && m_AccessPointDescription.IsChecked; }
            // Writes go straight to the description; when it raises its IsChecked change, the
            // handler below updates chart visibility and re-raises IsChecked here.
            set { if (!m_IsEmpty) m_AccessPointDescription.IsChecked = value; }
        }

        /// <summary>
        /// Gets a color, which responsive to this Access Point.
        /// </summary>
        public Color Color { get { return m_Color; } }

        /// <summary>
        /// Gets a polyline which responsive to this Access Point RssiGraph points.
        /// </summary>
        public PointCollection RssiGraphPoints
        {
            get
            {
                if (m_IsEmpty)
                {
                    return new PointCollection();
                }

                // The mini graph spans twelve scan intervals; with a 5 s interval that is a 60 s
                // window.
                var interval = TimeSpan.FromTicks(12*m_Scheduler.ScanInterval.Ticks);
                var points = m_AccessPointDescription.RssiTimeDiagram.GetLastPoints(interval);

                // With no points there is no origin to measure from, so an empty collection is
                // returned.
                if (points.Count==0)
                {
                    return new PointCollection();
                }

                // The last point's time is the origin that every other point's age is measured
                // from.
                var origin = points[points.Count-1].Time;
                // x is 1 minus the point's age divided by the window, so the last point sits at 1
                // and a point a full window older at 0; in a 60 s window, a point 15 s older gets
                // 0.75. y is 1 minus the corrected value over 100, so -60 dBm gives 0.4 and the
                // no-reading minimum gives 0.
                return new PointCollection(points.Select(o => new Point(1 - (origin - o.Time).Ticks / (double)interval.Ticks, 1 - CorrectValue(o.Value) / 100)));
            }
        }

        /// <summary>
        /// Gets a reference to ChartElement instance, which responsive to this Access Point.
        /// </summary>
        public ChartPolylineElement ChartPolylineElement { get { return m_ChartPolylineElement; } }

        /// <summary>
        /// Gets a reference to ChartTrapezeElement instance, which responsive to this Access Point.
        /// </summary>
        public ChartTrapezeElement ChartTrapezeElement { get { return m_ChartTrapezeElement; } }

        /// <summary>
        /// Gets and sets a value which indicates whether this Access Point is suiting to rule in Inspector window.
        /// </summary>
        public bool IsSuited
        {
            get { return m_IsSuited; }
            set
            {
                // On change, both chart elements re-evaluate visibility before IsSuited is raised,
                // so the charts follow the filter even if nothing binds to IsSuited.
                if (m_IsSuited!=value)
                {
                    m_IsSuited = value;
                    AdjustChartPolylineElementVisibility();
                    AdjustChartTrapezeElementVisibility();
                    RaisePropertyChangedEvent("IsSuited");
                }
            }
        }

        /// <summary>
        /// Gets and sets a value of Alias, associated with this instance.
        /// </summary>
        public string Alias
        {
            get { return m_IsEmpty ? string.Empty : m_AccessPointDescription.Alias ?? string.Empty; }
            set
            {
                if (!m_IsEmpty)
                {
                    // An empty text box value becomes null, so the storage is given no alias
                    // rather than an empty one.
                    if (value==string.Empty)
                    {
                        value = null;
                    }

                    // The description is not written here; when the storage raises Updated,
                    // AliasStorageDefault_Updated copies the stored value into the description,
                    // and the description's Alias notification then refreshes the alias-related
                    // properties.
                    BaseConfiguration.AliasManagement.AliasStorageDefault.Set(m_Bssid, value);
                }
            }
        }

        /// <summary>
        /// Gets a string with Alias value or Bssid value, if an Alias value is not specified.
        /// </summary>
        public string AliasOrBssid { get { return m_IsEmpty ? string.Empty : m_AccessPointDescription.Alias ?? m_Bssid.ToString(); } }

        /// <summary>
        /// Gets a tool tip summary with AP details as string.
        /// </summary>
        public string Summary
        {
            get
            {
                if (m_IsEmpty)
                {
                    return string.Empty;
                }
                
                // The SSID falls back to the hidden-SSID text and the vendor to the no-value text,
                // the same way as Ssid and Vendor.
                var ssid = m_AccessPointDescription.IsHidden? Doc.HiddenSsid : m_AccessPointDescription.Ssid;
                var bssid = (string)m_AccessPointDescription.Bssid;
                var vendor = m_AccessPointDescription.Bssid.VendorName ?? Doc.NoValue;
                var type = PhyTypeHelpers.Format(m_AccessPointDescription.PhyTypes, Doc.NoValue);
                var security = SecurityTypeHelpers.Format(m_AccessPointDescription.SecurityTypes, Doc.NoValue);
                // Channel text is followed in parentheses by the band, formatted with the GHz unit
                // argument, and then the width with the MHz unit, giving the shape channel (band,
                // width MHz).
                var channel = m_AccessPointDescription.Channel.GetChannelFormatted() + " (" + BandTypeHelpers.Format(m_AccessPointDescription.Channel.Band, Doc.App_GHz) + ", " + m_AccessPointDescription.Channel.GetWidthFormatted() + " " + Doc.App_MHz + ")";
                // Unlike AliasOrBssid, a missing alias shows the no-value text here.
                var alias = m_AccessPointDescription.Alias ?? Doc.NoValue;

                return Utils.GetTextForAccessPointToolTip(ssid, bssid, vendor, type, security, channel, alias);
            }
        }

        /// <summary>
        /// Gets a list of Records associated with this Access Point.
        /// </summary>
        public ReadOnlyObservableCollection<RecordViewModel> Records { get { return new ReadOnlyObservableCollection<RecordViewModel>(m_Records); } }

        /// <summary>
        /// Gets a value which indicates whether this access point has corresponding record in an alias storage.
        /// </summary>
        public bool HasAlias { get { return !m_IsEmpty && BaseConfiguration.AliasManagement.AliasStorageDefault.Has(m_Bssid); } }

        /// <summary>
        /// Gets a command which calls a dialog window to add/edit an Alias.
        /// </summary>
        public ICommand ChangeAliasCommand
        {
            get
            {
                Cmd.Operation operation = () =>
                                              {
                                                  // The caption is chosen when the command runs, not
                                                  // when it is read, so it reflects whether an alias
                                                  // exists at that moment.
                                                  string caption = BaseConfiguration.AliasManagement.AliasStorageDefault.Has(m_Bssid) ? Doc.DgTextEdit_Caption_AliasEdit : Doc.DgTextEdit_Caption_AliasAdd;
                                                  // The dialog starts with the stored alias, or with
                                                  // the default alias text when none is stored.
                                                  var vm = new EditNameViewModel(caption, Doc.DgTextEdit_Text_AliasName, string.Empty, BaseConfiguration.AliasManagement.AliasStorageDefault.Get(m_Bssid) ?? Doc.AliasDefault);
                                                  // Only a confirmed dialog stores vm.Value and
                                                  // switches on the alias column setting.
                                                  if (Root.Default.Router.OpenDialogWindow<EditNameWindow>(vm))
                                                  {
                                                      BaseConfiguration.AliasManagement.AliasStorageDefault.Set(m_Bssid, vm.Value);
                                                      AppSettings.Default.IsColAliasVisible = true;
                                                  }
                                              };
                // The operation is defined before the empty check, but designer instances get
                // Cmd.Empty and never run it.
                return m_IsEmpty ? Cmd.Empty : Cmd.Create(operation);
            }
        }

        /// <summary>
        /// Gets a name of command associated with ChangeAliasCommand.
        /// </summary>
        public string ChangeAliasCommandName { get { return m_IsEmpty ? string.Empty : BaseConfiguration.AliasManagement.AliasStorageDefault.Has(m_Bssid) ? Doc.Inspector_MenuItem_EditAlias : Doc.Inspector_MenuItem_AddAlias; } }

        /// <summary>
        /// Gets a command which removes corresponding record from a storage of aliases.
        /// </summary>
        public ICommand RemoveAliasCommand
        {
            get
            {
                Cmd.Operation operation = () => { BaseConfiguration.AliasManagement.AliasStorageDefault.Forget(m_Bssid); };
                // Forgets the stored alias for this BSSID; designer instances get Cmd.Empty
                // instead.
                return m_IsEmpty ? Cmd.Empty : Cmd.Create(operation);
            }
        }

        /// <summary>
        /// Gets a name of command associated with RemoveAliasCommand.
        /// </summary>
        public string RemoveAliasCommandName { get { return m_IsEmpty ? string.Empty : Doc.Inspector_MenuItem_RemoveAlias; } }

        #endregion

        /// <summary>
        /// Default constructor. Do not to use. It created for WPF Designer.
        /// </summary>
        public AccessPointViewModel()
        {
            // Designer-only state: everything that needs the scheduler stays null, and the record
            // list is still created so Records has something to wrap.
            m_IsEmpty = true;
            m_Parent = null;
            m_Scheduler = null;
            m_Bssid = Mac.Default;
            m_AccessPointDescription = null;
            m_IsPinned = false;
            m_Color = Colors.Transparent;
            m_ChartPolylineElement = null;
            m_ChartTrapezeElement = null;
            // Suited starts as true, matching the real constructor.
            m_IsSuited = true;
            m_Records = new ObservableCollection<RecordViewModel>();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent">parent view model</param>
        /// <param name="bssid">BSSID</param>
        public AccessPointViewModel(InspectorViewModel parent, Mac bssid)
        {
            // A missing parent is rejected before any lookup or event subscription takes place.
            if (parent==null)
            {
                throw new ParameterException("parent", parent);
            }
            
            m_IsEmpty = false;
            m_Parent = parent;
            // The scheduler comes from static configuration, not from the parent.
            m_Scheduler = InspectorConfiguration.Scheduler;
            m_Bssid = bssid;
            m_IsPinned = false;
            // The description is looked up by BSSID in the registry's description collection.
            m_AccessPointDescription = m_Scheduler.Registry.AccessPointDescriptions[m_Bssid];
            m_Records = new ObservableCollection<RecordViewModel>();
            // The description's color channels are copied into a WPF Color here and again on every
            // Color change.
            m_Color = Color.FromArgb(m_AccessPointDescription.Color.Alpha, m_AccessPointDescription.Color.Red, m_AccessPointDescription.Color.Green, m_AccessPointDescription.Color.Blue);
            m_IsSuited = true;

            // Both chart elements start hidden and solid, carry a 3, 2 dash pattern and the BSSID
            // in Data; they need m_Color and the description, so they are built after those fields
            // are set.
            m_ChartPolylineElement = new ChartPolylineElement {Color = m_Color, DashesPattern = new[] {3.0, 2.0}, IsDashed = false, IsVisible = false, Data = m_Bssid};
            // The trapeze element receives the formatted channel text as its constructor argument.
            m_ChartTrapezeElement = new ChartTrapezeElement(m_AccessPointDescription.Channel.GetChannelFormatted()) {Color = m_Color, DashesPattern = new[] { 3.0, 2.0 }, IsDashed = false, IsVisible = false, Data = m_Bssid};
            
            // Subscriptions come after the chart elements exist, because the description and
            // settings handlers update them.
            m_AccessPointDescription.PropertyChanged += AccessPointDescription_PropertyChanged;
            BaseConfiguration.AliasManagement.AliasStorageDefault.Updated += AliasStorageDefault_Updated;
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
            
            // Initial points and visibility are computed from whatever the description already
            // holds, with visibility based on IsChecked, m_IsSuited and presence.
            AdjustChartPolylineElementPoints();
            AdjustChartPolylineElementVisibility();
            AdjustChartTrapezeElementPoints();
            AdjustChartTrapezeElementVisibility();
            
            // Each registry record is inserted at index 0, so the list ends up in reverse registry
            // order, the same order InsertRecord keeps by putting new records first.
            foreach (var item in m_Scheduler.Registry.Records)
            {
                m_Records.Insert(0, new RecordViewModel(item, m_Bssid));
            }
        }

        /// <summary>
        /// Adds a <see cref="Record"/> to a list on view.
        /// </summary>
        /// <param name="record"><see cref="Record"/></param>
        public void InsertRecord(Record record)
        {
            if (record==null)
            {
                throw new ParameterException("record", record);
            }
            
            // The new record goes to the top. The polyline then appends only the diagram points it
            // does not yet hold, and the trapeze points are rebuilt.
            m_Records.Insert(0, new RecordViewModel(record, m_Bssid));
            AdjustChartPolylineElementPoints();
            AdjustChartTrapezeElementPoints();
            // Trapeze visibility is re-evaluated because presence can change with a scan; polyline
            // visibility does not depend on presence.
            AdjustChartTrapezeElementVisibility();
            // Every getter that reads scan-dependent description data is re-raised, since the
            // description handler only relays IsConnected, IsChecked, Color and Alias.
            RaisePropertyChangedEvent("Ssid");
            RaisePropertyChangedEvent("Rssi");
            RaisePropertyChangedEvent("RssiLevel");
            RaisePropertyChangedEvent("RssiQualityPercentage");
            RaisePropertyChangedEvent("RssiQualityTone");
            RaisePropertyChangedEvent("RssiMin");
            RaisePropertyChangedEvent("RssiMax");
            RaisePropertyChangedEvent("RssiAverage");
            RaisePropertyChangedEvent("RssiGraphPoints");
            RaisePropertyChangedEvent("Channel");
            RaisePropertyChangedEvent("Frequency");
            RaisePropertyChangedEvent("ChannelWidth");
            RaisePropertyChangedEvent("Band");
            RaisePropertyChangedEvent("PhyTypes");
            RaisePropertyChangedEvent("Security");
            RaisePropertyChangedEvent("IsSecured");
            RaisePropertyChangedEvent("IsPresent");
            RaisePropertyChangedEvent("LastTime");
            RaisePropertyChangedEvent("Summary");
        }

        /// <summary>
        /// Removes a <see cref="Record"/> from <see cref="Records"/> list.
        /// </summary>
        /// <param name="record"><see cref="Record"/></param>
        public void RemoveRecord(Record record)
        {
            if (record==null)
            {
                throw new ParameterException("record", record);
            }
            
            // Compares each row's Prototype with the record using ==; if none matches,
            // FirstOrDefault yields null and Remove returns false, leaving the list unchanged.
            m_Records.Remove(m_Records.FirstOrDefault(o => o.Prototype==record));
            // The polyline point is found by the same x key AdjustChartPolylineElementPoints uses,
            // the ticks between the record time and the inspector origin; a record 3 s after the
            // origin has x 30,000,000.
            m_ChartPolylineElement.RemoveForX((record.Time - InspectorViewModel.OriginTime).Ticks);
        }

        /// <summary>
        /// Compare this object with target.
        /// </summary>
        /// <param name="target">target object.</param>
        public int CompareTo(object target)
        {
            // Only AccessPointViewModel targets can be compared; anything else, including null,
            // throws instead of returning an order.
            var converted = target as AccessPointViewModel;
            if (converted!=null)
            {
                return CompareTo(converted);
            }

            throw new ParameterException("target", target);
        }

        /// <summary>
        /// Compare this view model with target.
        /// </summary>
        /// <param name="target">target object.</param>
        public int CompareTo(AccessPointViewModel target)
        {
            // A null target counts as smaller, so this instance compares greater.
            if (target==null)
            {
                return 1;
            }

            int result;

            // Comparing target-first puts pinned rows ahead: if this row is pinned and the target
            // is not, false.CompareTo(true) gives -1. This result returns before the direction
            // flip, so pinned rows stay on top in both directions.
            result = target.m_IsPinned.CompareTo(m_IsPinned);
            if (result!=0)
            {
                return result;
            }

            // The sorting rule is read from settings on every call rather than cached.
            switch (AppSettings.Default.InspectorSortingRuleCurrent.Sort)
            {
                case InspectorSortingType.Ssid:
                    result = StringComparer.CurrentCulture.Compare(m_AccessPointDescription.Ssid, target.m_AccessPointDescription.Ssid);
                    break;
                case InspectorSortingType.Bssid:
                    result = StringComparer.CurrentCulture.Compare((string)m_AccessPointDescription.Bssid, (string)target.m_AccessPointDescription.Bssid);
                    break;
                case InspectorSortingType.Alias:
                    // Alias sorting compares stored aliases, which may be null; StringComparer
                    // orders null before any string.
                    result = StringComparer.CurrentCulture.Compare(BaseConfiguration.AliasManagement.AliasStorageDefault.Get(m_AccessPointDescription.Bssid), BaseConfiguration.AliasManagement.AliasStorageDefault.Get(target.m_AccessPointDescription.Bssid));
                    break;
                case InspectorSortingType.Rssi:
                // All four RSSI-based sort types order by the current raw RSSI value.
                case InspectorSortingType.RssiQuality:
                case InspectorSortingType.RssiRate:
                case InspectorSortingType.RssiRateQuality:
                    result = m_AccessPointDescription.Rssi.CompareTo(target.m_AccessPointDescription.Rssi);
                    break;
                case InspectorSortingType.Channel:
                    result = m_AccessPointDescription.Channel.CompareTo(target.m_AccessPointDescription.Channel);
                    break;
                case InspectorSortingType.Frequency:
                    result = m_AccessPointDescription.Channel.BaseFrequency.CompareTo(target.m_AccessPointDescription.Channel.BaseFrequency);
                    break;
                case InspectorSortingType.Width:
                    result = m_AccessPointDescription.Channel.Width.CompareTo(target.m_AccessPointDescription.Channel.Width);
                    break;
                case InspectorSortingType.Band:
                    result = m_AccessPointDescription.Channel.Band.CompareTo(target.m_AccessPointDescription.Channel.Band);
                    break;
                case InspectorSortingType.Security:
                    result = m_AccessPointDescription.SecurityTypes.CompareTo(target.m_AccessPointDescription.SecurityTypes);
                    break;
                case InspectorSortingType.Vendor:
                    result = StringComparer.CurrentCulture.Compare(m_AccessPointDescription.Bssid.VendorName, target.m_AccessPointDescription.Bssid.VendorName);
                    break;
                case InspectorSortingType.Type:
                    result = m_AccessPointDescription.Type.CompareTo(target.m_AccessPointDescription.Type);
                    break;
                case InspectorSortingType.PhyTypes:
                    result = m_AccessPointDescription.PhyTypes.CompareTo(target.m_AccessPointDescription.PhyTypes);
                    break;
                case InspectorSortingType.RssiAverage:
                    result = m_AccessPointDescription.AverageRssi.CompareTo(target.m_AccessPointDescription.AverageRssi);
                    break;
                case InspectorSortingType.RssiMax:
                    result = m_AccessPointDescription.MaxRssi.CompareTo(target.m_AccessPointDescription.MaxRssi);
                    break;
                case InspectorSortingType.RssiMin:
                    result = m_AccessPointDescription.MinRssi.CompareTo(target.m_AccessPointDescription.MinRssi);
                    break;
                case InspectorSortingType.LastTime:
                    // The operands are swapped here, so in the forward direction the most recently
                    // present access points come first.
                    result = target.m_AccessPointDescription.LastPresenceTime.CompareTo(m_AccessPointDescription.LastPresenceTime);
                    break;

                // Unlisted sort types leave the result at 0, so the SSID tie-break decides.
                default:
                    result = 0;
                    break;
            }

            // Ties fall back to SSID order unless the sort is already by SSID, so rows with equal
            // keys are ordered by name.
            if (result == 0 && AppSettings.Default.InspectorSortingRuleCurrent.Sort != InspectorSortingType.Ssid)
            {
                result = StringComparer.CurrentCulture.Compare(m_AccessPointDescription.Ssid, target.m_AccessPointDescription.Ssid);
            }

            // The backward direction negates everything after the pin check, including the SSID
            // tie-break.
            if (AppSettings.Default.InspectorSortingRuleCurrent.Direction==SortingDirectionType.Backward)
            {
                result = result*-1;
            }

            return result;
        }

        /// <summary>
        /// Returns a value which indicates whether this AP suited for rule.
        /// </summary>
        /// <param name="rule">rule</param>
        public bool IsSuitedFor(AppFilterRule rule)
        {
            if (rule==null)
            {
                throw new ParameterException("rule", rule);
            }

            // Text matching is case-insensitive because both sides go through ToLower. An empty
            // filter accepts every access point; otherwise the text must occur in the SSID, the
            // BSSID text or the stored alias.
            var flt = rule.Text.ToLower();
            // A null SSID or alias is treated as empty, so Contains still works.
            var ssid = m_AccessPointDescription.Ssid?.ToLower() ?? string.Empty;
            var bssid = ((string) m_Bssid).ToLower();
            var alias = (BaseConfiguration.AliasManagement.AliasStorageDefault.Get(m_Bssid) ?? string.Empty).ToLower();

            var result = string.Equals(flt, string.Empty) || ssid.Contains(flt) || bssid.Contains(flt) || alias.Contains(flt);

            // Each category part applies only when it is enabled and has at least one enabled
            // option. Within a part any enabled option may match, and a failed part returns false
            // at once, so parts combine as AND and options as OR.
            if (result && rule.BandPart.IsEnabled && rule.BandPart.IsAnyOptionEnabled)
            {
                result = false;
                foreach (var option in rule.BandPart.Options)
                {
                    if (option.IsEnabled && m_AccessPointDescription.Channel.Band.Equals(option.Value))
                    {
                        result = true;
                        break;
                    }
                }

                if (!result)
                {
                    return false;
                }
            }

            if (result && rule.RssiPart.IsEnabled && rule.RssiPart.IsAnyOptionEnabled)
            {
                // The current RSSI is first mapped to its RssiType bucket, and the options are
                // compared with that bucket using Equals.
                var rssiType = RssiTypeHelpers.GetRssiType(m_AccessPointDescription.Rssi);
                result = false;
                foreach (var option in rule.RssiPart.Options)
                {
                    if (option.IsEnabled && Equals(rssiType, option.Value))
                    {
                        result = true;
                        break;
                    }
                }

                if (!result)
                {
                    return false;
                }
            }

            if (result && rule.SecurityPart.IsEnabled && rule.SecurityPart.IsAnyOptionEnabled)
            {
                result = false;
                foreach (var option in rule.SecurityPart.Options)
                {
                    // The security set must equal the option value as a whole, unlike the flag
                    // test used for PhyTypes below.
                    if (option.IsEnabled && Equals(m_AccessPointDescription.SecurityTypes, option.Value))
                    {
                        result = true;
                        break;
                    }
                }

                if (!result)
                {
                    return false;
                }
            }

            if (result && rule.PhyTypesPart.IsEnabled && rule.PhyTypesPart.IsAnyOptionEnabled)
            {
                result = false;
                foreach (var option in rule.PhyTypesPart.Options)
                {
                    // HasFlag passes when the access point reports the option's PHY type, even if
                    // it reports other types as well; an option for one type matches an access
                    // point reporting that type plus another.
                    if (option.IsEnabled && m_AccessPointDescription.PhyTypes.HasFlag((PhyType)option.Value))
                    {
                        result = true;
                        break;
                    }
                }

                if (!result)
                {
                    return false;
                }
            }

            if (result && rule.ChannelPart.IsEnabled && rule.ChannelPart.IsAnyOptionEnabled)
            {
                // Channel options are compared as text with the base channel number, so only
                // string option values can match.
                var channel = m_AccessPointDescription.Channel.BaseNumber.ToString();
                result = false;
                foreach (var option in rule.ChannelPart.Options)
                {
                    if (option.IsEnabled && Equals(channel, option.Value))
                    {
                        result = true;
                        break;
                    }
                }

                if (!result)
                {
                    return false;
                }
            }

            if (result && rule.ChannelWidthPart.IsEnabled && rule.ChannelWidthPart.IsAnyOptionEnabled)
            {
                // Width is compared with Equals, so the option value must have the same type as
                // Channel.Width to match.
                var width = m_AccessPointDescription.Channel.Width;
                result = false;
                foreach (var option in rule.ChannelWidthPart.Options)
                {
                    if (option.IsEnabled && Equals(width, option.Value))
                    {
                        result = true;
                        break;
                    }
                }

                if (!result)
                {
                    return false;
                }
            }

            if (result && rule.VendorPart.IsEnabled && rule.VendorPart.IsAnyOptionEnabled)
            {
                result = false;
                foreach (var option in rule.VendorPart.Options)
                {
                    // The vendor name must equal the option value exactly; a null vendor name only
                    // matches a null option value.
                    if (option.IsEnabled && Equals(m_AccessPointDescription.Bssid.VendorName, option.Value))
                    {
                        result = true;
                        break;
                    }
                }

                if (!result)
                {
                    return false;
                }
            }
            
            // Returns the text test result when no part rejected the access point; a failed text
            // test skips every part and arrives here as false.
            return result;
        }

        private void AdjustChartPolylineElementVisibility()
        {
            // The polyline shows only when the access point is checked for display and passes the
            // filter.
            m_ChartPolylineElement.IsVisible =  m_AccessPointDescription.IsChecked && m_IsSuited;
        }
        
        private void AdjustChartTrapezeElementVisibility()
        {
            // The trapeze also needs the access point to be present, unless the settings ask to
            // show inactive networks for its band. && binds tighter than ||, so each band test
            // pairs with its own setting; an absent 5 GHz access point that is checked and suited
            // shows only when IsBand5GraphsInactiveNetworksVisible is true.
            m_ChartTrapezeElement.IsVisible = m_AccessPointDescription.IsChecked && m_IsSuited && (IsPresent || m_AccessPointDescription.Channel.Band == BandType.Band2GHz && AppSettings.Default.IsBand2GraphsInactiveNetworksVisible || m_AccessPointDescription.Channel.Band == BandType.Band5GHz && AppSettings.Default.IsBand5GraphsInactiveNetworksVisible || m_AccessPointDescription.Channel.Band==BandType.Band6GHz && AppSettings.Default.IsBand6GraphsInactiveNetworksVisible);
        }

        private void AdjustChartPolylineElementPoints()
        {
            // Uses the element's point count as the next index into the diagram, so each call
            // appends only the entries beyond those already copied; with 10 chart points and 12
            // diagram entries, entries 10 and 11 are added.
            while (m_ChartPolylineElement.Count < m_AccessPointDescription.RssiTimeDiagram.Count)
            {
                var item = m_AccessPointDescription.RssiTimeDiagram[m_ChartPolylineElement.Count];
                // x is ticks since the inspector origin and y is the corrected, positive RSSI, so
                // the y value grows as the signal weakens.
                m_ChartPolylineElement.Insert(new Point((item.Time - InspectorViewModel.OriginTime).Ticks, CorrectValue(item.Value)));
            }
        }

        private void AdjustChartTrapezeElementPoints()
        {
            // Capacity 4 is only a starting size; the list holds one point for each frequency
            // diagram point.
            var points = new List<Point>(4);

            foreach (var item in m_AccessPointDescription.RssiFrequencyDiagram.Points)
            {
                points.Add(new Point(item.Frequency, CorrectValue(item.Value)));
            }

            // The whole point set is replaced on every call, unlike the polyline, which only
            // grows.
            m_ChartTrapezeElement.UpdatePoints(points);
            // A dashed outline marks a frequency diagram that is not active.
            m_ChartTrapezeElement.IsDashed = !m_AccessPointDescription.RssiFrequencyDiagram.IsActive;
        }

        private double CorrectValue(double dBm)
        {
            // Turns a dBm value into the positive number both charts plot: -65 becomes 65. The
            // parameter minimum, which Rssi shows as no value, becomes 100, the weakest end.
            return dBm == AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi) ? 100 : -1 * dBm;
        }

        /// <summary>
        /// Provokes the event which refreshes RssiGraphPoint associated with GridControl in InspectorGrid.
        /// </summary>
        public void UpdateRssiGraphPoints()
        {
            // RssiGraphPoints is computed on each read from the recent diagram window, so callers
            // raise this to redraw the mini graph without a new record.
            RaisePropertyChangedEvent("RssiGraphPoints");
        }

        /// <summary>
        /// Provokes the event which refreshes LastTime associated with GridControl in InspectorGrid.
        /// </summary>
        public void UpdateLastTime()
        {
            // LastTime depends on the clock, so callers raise this to refresh the elapsed-time
            // text.
            RaisePropertyChangedEvent("LastTime");
        }

        private void AccessPointDescription_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            // Only AccessPointDescription senders are handled; other senders are ignored.
            var ap = sender as AccessPointDescription;
            if (ap!=null)
            {
                // Only these four properties are relayed; scan-driven values are refreshed by
                // InsertRecord instead.
                switch (args.PropertyName)
                {
                    case "IsConnected":
                        RaisePropertyChangedEvent("IsConnected");
                        break;
                    case "IsChecked":
                        // Chart visibility follows the new checked state before the change is
                        // re-raised to bindings.
                        AdjustChartPolylineElementVisibility();
                        AdjustChartTrapezeElementVisibility();
                        RaisePropertyChangedEvent("IsChecked");
                        break;
                    case "Color":
                        // Reads the color from the sender, which is the description this instance
                        // subscribed to, and pushes it to both chart elements.
                        m_Color = Color.FromArgb(ap.Color.Alpha, ap.Color.Red, ap.Color.Green, ap.Color.Blue);
                        m_ChartPolylineElement.Color = m_Color;
                        m_ChartTrapezeElement.Color = m_Color;
                        RaisePropertyChangedEvent("Color");
                        break;
                    case "Alias":
                        // An alias change affects every alias-derived string, and also Summary,
                        // which includes the alias.
                        RaisePropertyChangedEvent("Alias");
                        RaisePropertyChangedEvent("AliasOrBssid");
                        RaisePropertyChangedEvent("HasAlias");
                        RaisePropertyChangedEvent("ChangeAliasCommandName");
                        RaisePropertyChangedEvent("Summary");
                        break;
                }
            }
        }

        private void AliasStorageDefault_Updated(object sender, EventArgs args)
        {
            var storage = sender as AliasStorage;
            if (storage!=null)
            {
                // The storage's current value for this BSSID is copied into the description on
                // every update, even when a different BSSID changed.
                m_AccessPointDescription.Alias = storage.Get(m_Bssid);
            }
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only the three inactive-network settings matter here, since they feed trapeze
            // visibility; other settings, including the sorting rule, are ignored.
            switch (args.PropertyName)
            {
                case "IsBand2GraphsInactiveNetworksVisible":
                case "IsBand5GraphsInactiveNetworksVisible":
                case "IsBand6GraphsInactiveNetworksVisible":
                    AdjustChartTrapezeElementVisibility();
                    break;
            }
        }
    }
}
