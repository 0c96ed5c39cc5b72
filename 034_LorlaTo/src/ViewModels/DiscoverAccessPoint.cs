using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using BaseFramework.Controls;
using BaseFramework.Core;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;

using LorlaTo.BaseConfiguration.AliasManagement;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Discover;
using LorlaTo.Resources.Strings;
using LorlaTo.Root;
using LorlaTo.Views;
using LorlaTo.Views.Controls;

namespace LorlaTo.ViewModels;

/// <summary>
///     Represents the view model for an access point in the Discover view.
/// </summary>
public class DiscoverAccessPoint : ViewModel, IComparable, IComparable<DiscoverAccessPoint>
{
    #region Static members

    /// <summary>
    /// This is the fixed zero for the X values of the time chart, which are stored as ticks since
    /// this moment. Inserting and removing a point both rely on it, so changing it makes points no
    /// longer match.
    /// </summary>
    private static readonly DateTime s_OriginTime = new(2019, 1, 1);

    #endregion

    #region Public members

    /// <summary>
    ///     Checks whether the Model has a description or not.
    /// </summary>
    /// <value>true if yes, false otherwise.</value>
    public bool IsEmpty => m_IsEmpty;

    /// <summary>
    ///     Gets the parent DiscoverViewModel.
    /// </summary>
    /// <value>The parent DiscoverViewModel.</value>
    public DiscoverViewModel Parent => m_Parent;

    /// <summary>
    ///     Gets the access point MAC address.
    /// </summary>
    /// <value>The access point MAC address.</value>
    public Mac Bssid => m_Bssid;

    /// <summary>
    ///     Gets the access point SSID.
    /// </summary>
    /// <value>The access point SSID.</value>
    public string Ssid => m_IsEmpty ? string.Empty :
                          m_AccessPointDescription.IsHidden ? Doc.App_HiddenSsid :
                          m_AccessPointDescription.Ssid;

    /// <summary>
    ///     Checks whether the access point's SSID is hidden or not.
    /// </summary>
    /// <value>true if yes, false otherwise.</value>
    public bool IsHidden => !m_IsEmpty && m_AccessPointDescription.IsHidden;

    /// <summary>
    ///     Gets the access point device vendor.
    /// </summary>
    /// <value>The access point device vendor if known, or an empty string.</value>
    public string Vendor => m_IsEmpty ? string.Empty : m_AccessPointDescription.Bssid.VendorName ?? Doc.App_NoValue;

    /// <summary>
    ///     Gets the access point type.
    /// </summary>
    /// <value>The access point type.</value>
    public string Type => m_IsEmpty ? string.Empty : AccessPointTypeHelpers.Format(m_AccessPointDescription.Type);

    /// <summary>
    ///     Gets the access point signal strength level.
    /// </summary>
    /// <value>A string representation of the access point signal strength level.</value>
    /// <description>This property cannot be used to assign a new value.</description>
    public string Rssi =>
        m_IsEmpty ? string.Empty :
        m_AccessPointDescription.Rssi == AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi) ? Doc.App_NoValue :
        $"{m_AccessPointDescription.Rssi:#0}";

    /// <summary>
    /// Gets the RSSI level.
    /// </summary>
    /// <value>The RSSI level.</value>
    public double RssiLevel => m_IsEmpty ? 0 : m_AccessPointDescription.RssiPercentage;

    /// <summary>
    ///     Gets the access point quality level.
    /// </summary>
    /// <value>A string representation of the access point quality level.</value>
    /// <description>This property cannot be used to assign a new value.</description>
    public string RssiQualityPercentage =>
        m_IsEmpty ? string.Empty :
        m_AccessPointDescription.RssiPercentage == 0 ? Doc.App_NoValue :
        $"{100 * m_AccessPointDescription.RssiPercentage:#0}";

    /// <summary>
    ///     Gets the access point quality tone.
    /// </summary>
    /// <value>The access point quality tone (red for 'low', yellow for 'medium' and green for 'high').</value>
    public Color RssiQualityTone =>
        m_IsEmpty ? Colors.Transparent :
        m_AccessPointDescription.RssiPercentage < 0.20 ? Color.FromRgb(0xff, 0x59, 0x51) :
        m_AccessPointDescription.RssiPercentage < 0.40 ? Color.FromRgb(0xfd, 0x8a, 0x37) :
        Color.FromRgb(0x17, 0xb5, 0x5f);

    /// <summary>
    ///     Gets the access point minimum signal strength level.
    /// </summary>
    /// <value>A string representation of the access point minimum signal strength level.</value>
    /// <description>This property cannot be used to assign a new value.</description>
    public string RssiMin => m_IsEmpty ? string.Empty : $"{m_AccessPointDescription.MinRssi:#0}";

    /// <summary>
    ///     Gets the access point maximum signal strength level.
    /// </summary>
    /// <value>A string representation of the access point maximum signal strength level.</value>
    /// <description>This property cannot be used to assign a new value.</description>
    public string RssiMax => m_IsEmpty ? string.Empty : $"{m_AccessPointDescription.MaxRssi:#0}";

    /// <summary>
    ///     Gets the average signal strength level.
    /// </summary>
    /// <value>A string representation of the access point average signal strength level.</value>
    /// <description>This property cannot be used to assign a new value.</description>
    public string RssiAverage => m_IsEmpty ? string.Empty : $"{m_AccessPointDescription.AverageRssi:#0}";

    /// <summary>
    ///     Gets the access point channel.
    /// </summary>
    /// <value>
    ///     The access point channel.
    /// </value>
    public string Channel => m_IsEmpty ? string.Empty : m_AccessPointDescription.Channel.GetChannelFormatted();

    /// <summary>
    ///     Gets the access point frequency.
    /// </summary>
    /// <value>
    ///     The access point frequency.
    /// </value>
    public string Frequency => m_IsEmpty ? string.Empty : $"{m_AccessPointDescription.Channel.BaseFrequency:#0}";

    /// <summary>
    ///     Gets the access point channel width.
    /// </summary>
    /// <value>The access point channel width.</value>
    public string ChannelWidth => m_IsEmpty ? string.Empty : m_AccessPointDescription.Channel.GetWidthFormatted();

    /// <summary>
    ///     Gets the wireless band, the access point operates at.
    /// </summary>
    /// <value>The band at which the access point operates.</value>
    public string Band => m_IsEmpty ? string.Empty : BandTypeHelpers.Format(m_AccessPointDescription.Channel.Band);

    /// <summary>
    ///     Gets the access point supported communication standards.
    /// </summary>
    /// <value>The access point communication standards.</value>
    public string PhyTypes => m_IsEmpty ? string.Empty : PhyTypeHelpers.Format(m_AccessPointDescription.PhyTypes, Doc.App_NoValue);

    /// <summary>
    ///     Gets the access point security type.
    /// </summary>
    /// <value>A string representation of the access point security type.</value>
    public string Security => m_IsEmpty ? string.Empty : SecurityTypeHelpers.Format(m_AccessPointDescription.Security, Doc.App_NoValue);

    /// <summary>
    ///     Checks whether the access point is secured or not.
    /// </summary>
    /// <value>true if yes, false otherwise.</value>
    public bool IsSecured => !m_IsEmpty && m_AccessPointDescription.Security != SecurityType.None;

    /// <summary>
    ///     Gets whether access point is present in the air or not.
    /// </summary>
    /// <value>true, if is present in the air, false otherwise.</value>
    public bool IsPresent => !m_IsEmpty && m_AccessPointDescription.IsPresent;

    /// <summary>
    ///     Gets whether the user is connected to the access point or not.
    /// </summary>
    /// <value>true, if it's connected, otherwise false.</value>
    public bool IsConnected => !m_IsEmpty && m_AccessPointDescription.IsConnected;

    /// <summary>
    ///     Gets the last presence time of the access point.
    /// </summary>
    /// <value>The last presence time of the access point</value>
    public string LastTime => m_IsEmpty ? string.Empty : DocHelper.FormatSmallDuration(DateTime.Now - m_AccessPointDescription.LastPresenceTime.ToLocalTime()) ?? m_AccessPointDescription.LastPresenceTime.ToLocalTime().ToString();

    /// <summary>
    ///     Gets the copy BSSID to clipboard command.
    /// </summary>
    /// <value>
    ///     The copy BSSID to clipboard command.
    /// </value>
    public ICommand CopyBssidToClipboardCommand
    {
        get
        {
            var operation = new Operation(() =>
            {
                try
                {
                    Clipboard.SetDataObject(m_Bssid.ToString());
                }
                catch (Exception exception)
                {
                    // Clipboard access can fail while another process holds the clipboard open.
                    // The failure is only logged so the command never throws into the UI.
                    Default.Debug.Log(ImportanceType.Warning, exception, "An error occurred while copying string to clipboard.");
                }
            });

            // An empty instance gets the empty command, so copy, edit and remove actions are inert
            // for it. The same rule holds for the other commands.
            return m_IsEmpty ? Cmd.Empty : Cmd.Create(operation);
        }
    }

    /// <summary>
    ///     Gets the access point description.
    /// </summary>
    /// <value>The access point description.</value>
    public IAccessPointDescription AccessPointDescription => m_AccessPointDescription;

    /// <summary>
    ///     Gets or sets whether the access point is pinned or not.
    /// </summary>
    /// <value>true if pinned, false otherwise.</value>
    public bool IsPinned
    {
        get => m_IsPinned;
        set
        {
            if (m_IsPinned != value)
            {
                m_IsPinned = value;
                RaisePropertyChangedEvent(nameof(IsPinned));
            }
        }
    }

    /// <summary>
    ///     Gets or sets whether the access point is checked or not.
    /// </summary>
    /// <value>true if checked, false otherwise.</value>
    public bool IsChecked
    {
        get => !m_IsEmpty && m_AccessPointDescription.IsChecked;
        set
        {
            if (!m_IsEmpty)
            {
                m_AccessPointDescription.IsChecked = value;
            }
        }
    }

    /// <summary>
    ///     Gets the color of the access point in the current session
    /// </summary>
    /// <value>The color of the access point in the current session.</value>
    public Color Color => m_Color;

    /// <summary>
    ///     Gets the points for the rssi indicator.
    /// </summary>
    /// <value>The rssi indicator points</value>
    public PointCollection RssiGraphPoints
    {
        get
        {
            if (m_IsEmpty)
            {
                // Return an empty point collection.
                return new PointCollection();
            }

            // The sparkline spans twelve scan intervals: with a 5 s scan interval it shows the
            // last 60 s of signal history.
            TimeSpan interval = TimeSpan.FromTicks(m_Scheduler.ScanInterval.Ticks * 12);
            List<TimePoint> lastPoints = m_AccessPointDescription.RssiTimeDiagram.GetLastPoints(interval);

            if (lastPoints.Count == 0)
            {
                return new PointCollection();
            }

            // X is measured back from the newest point, so that point sits at x = 1 and one a full
            // interval older at x = 0. Example: with a 60 s window, a point 15 s older than the
            // newest one lands at x = 0.75.
            DateTime origin = lastPoints[lastPoints.Count - 1].Time;
            IEnumerable<Point> points = lastPoints.Select(o => new Point(
                                                                1 - (double)(origin - o.Time).Ticks / interval.Ticks,
                                                                1 - CorrectValue(o.Value) / 100));
            return new PointCollection(points);
        }
    }

    /// <summary>
    ///     Gets the diagram of the last access point signal strength changes.
    /// </summary>
    /// <value>The last access point signal strength changes.</value>
    public ChartPolylineElement ChartPolylineElement => m_ChartPolylineElement;

    /// <summary>
    ///     Gets the diagram of the access point signal strength over frequency.
    /// </summary>
    /// <value>The access point signal strength over frequency.</value>
    public ChartTrapezeElement ChartTrapezeElement => m_ChartTrapezeElement;

    /// <summary>
    ///     Gets or sets whether access point confirms filter terms or not.
    /// </summary>
    /// <value>true if confirms, false otherwise.</value>
    public bool IsSuited
    {
        get => m_IsSuited;
        set
        {
            if (m_IsSuited != value)
            {
                m_IsSuited = value;
                AdjustChartPolylineElementVisibility();
                AdjustChartTrapezeElementVisibility();
                RaisePropertyChangedEvent(nameof(IsSuited));
            }
        }
    }

    /// <summary>
    ///     Gets or sets the alias for the current access point.
    /// </summary>
    /// <value>The alias for the current access point.</value>
    public string Alias
    {
        get => m_IsEmpty ? string.Empty : m_AccessPointDescription.Alias ?? string.Empty;
        set
        {
            if (!m_IsEmpty)
            {
                // An empty alias is saved as null so that the storage forgets it rather than
                // keeping an empty entry. This agrees with the ChangeAliasCommand dialog.
                if (value == string.Empty)
                {
                    value = null;
                }

                // The description is not written here. The storage raises Updated, and
                // AliasStorageDefault_Updated then copies the value into the description, which in
                // turn raises the Alias notifications.
                AliasStorageDefault.Set(m_Bssid, value);
            }
        }
    }

    /// <summary>
    /// Gets the records.
    /// </summary>
    /// <value>The records.</value>
    public ReadOnlyObservableCollection<RecordViewModel> Records => new(m_Records);

    /// <summary>
    ///     Checks whether the access point has an alias or not.
    /// </summary>
    /// <value>true if yes, false otherwise.</value>
    public bool HasAlias => !m_IsEmpty && AliasStorageDefault.Has(m_Bssid);

    /// <summary>
    ///     Gets the change specific access point alias command.
    /// </summary>
    /// <value>
    ///     The change specific access point alias command.
    /// </value>
    public ICommand ChangeAliasCommand
    {
        get
        {
            var operation = new Operation(() =>
            {
                var title = AliasStorageDefault.Has(m_Bssid) ? Doc.DgTextEdit_Caption_AliasEdit : Doc.DgTextEdit_Caption_AliasAdd;
                var message = Doc.DgTextEdit_Text_AliasName;
                var value = AliasStorageDefault.Get(m_Bssid) ?? string.Empty;
                var editor = new TextEditorViewModel(title, message, string.Empty, value, 32);
                if (Default.Router.OpenDialogWindow<TextEditorWindow>(editor))
                {
                    // The editor is limited to 32 characters. Only a confirmed dialog changes
                    // anything, and clearing the text removes the alias.
                    value = editor.Value == string.Empty ? null : editor.Value;
                    AliasStorageDefault.Set(m_Bssid, value);
                }
            });

            return m_IsEmpty ? Cmd.Empty : Cmd.Create(operation);
        }
    }

    /// <summary>
    /// Gets the change alias command name.
    /// </summary>
    /// <value>The change alias command name.</value>
    public string ChangeAliasCommandName => m_IsEmpty ? string.Empty : !AliasStorageDefault.Has(m_Bssid) ? Doc.Discover_MenuItem_AddAlias : Doc.Discover_MenuItem_EditAlias;

    /// <summary>
    ///     Gets the remove specific access point alias command.
    /// </summary>
    /// <value>
    ///     The remove specific access point alias command.
    /// </value>
    public ICommand RemoveAliasCommand
    {
        get
        {
            var operation = new Operation(() => AliasStorageDefault.Forget(m_Bssid));

            return m_IsEmpty ? Cmd.Empty : Cmd.Create(operation);
        }
    }

    /// <summary>
    /// Gets the remove alias command name.
    /// </summary>
    /// <value>The remove alias command name.</value>
    public string RemoveAliasCommandName => m_IsEmpty ? string.Empty : Doc.Discover_MenuItem_RemoveAlias;

    #endregion

    #region Public methods

    /// <summary>
    ///     Empty-description constructor.
    /// </summary>
    public DiscoverAccessPoint()
    {
        // An empty instance has no description, scheduler or chart elements, so every public
        // member checks m_IsEmpty before touching them.
        m_IsEmpty = true;
        m_Bssid = Mac.Default;
        m_Color = Colors.Transparent;
        // Empty instances count as suited, so a filter never hides them.
        m_IsSuited = true;
        m_Records = new ObservableCollection<RecordViewModel>();
    }

    /// <summary>
    ///     Constructor.
    /// </summary>
    /// <param name="parent">Parent DiscoverViewModel.</param>
    /// <param name="bssid">The MAC addrress of the access point.</param>
    public DiscoverAccessPoint(DiscoverViewModel parent, Mac bssid)
    {
        if (parent is null)
        {
            throw new ParameterException(nameof(parent), parent);
        }

        // Fill description.
        m_IsEmpty = false;
        m_Parent = parent;
        m_Scheduler = DiscoverConfiguration.Scheduler;
        m_Bssid = bssid;
        m_IsPinned = false;

        // The registry must already hold a description for this BSSID, since the view model reads
        // it straight from there and does not check for a missing entry.
        m_AccessPointDescription = m_Scheduler.Registry.AccessPointDescriptions[m_Bssid];

        m_Records = new ObservableCollection<RecordViewModel>();

        m_Color = Color.FromArgb(m_AccessPointDescription.Color.Alpha,
                                 m_AccessPointDescription.Color.Red,
                                 m_AccessPointDescription.Color.Green,
                                 m_AccessPointDescription.Color.Blue);

        m_IsSuited = true;

        // Construct 'ChartPolylineElement'.
        m_ChartPolylineElement = new ChartPolylineElement
        {
            Color = m_Color,
            DashesPattern = new[] { 3.0, 2.0 },
            IsDashed = false,
            IsVisible = false,
            Data = m_Bssid
        };

        // Construct 'ChartTrapezeElement'.
        m_ChartTrapezeElement = new ChartTrapezeElement(m_AccessPointDescription.Channel.GetChannelFormatted())
        {
            Color = m_Color,
            DashesPattern = new[] { 3.0, 2.0 },
            IsDashed = false,
            IsVisible = false,
            Data = m_Bssid
        };

        // Connect.
        m_Parent.Timer.Tick += Timer_Tick;
        // These subscriptions to long-lived sources are never removed in the code shown, so each
        // instance stays referenced by those sources after it is created.
        m_AccessPointDescription.PropertyChanged += AccessPointDescription_PropertyChanged;
        AliasStorageDefault.Updated += AliasStorageDefault_Updated;
        AppSettings.Default.PropertyChanged += AppSettings_Default_PropertyChanged;
        m_Scheduler.PropertyChanged += Scheduler_PropertyChanged;
        m_Scheduler.Registry.RecordInserted += Registry_RecordInserted;

        // Initial adjustments.
        AdjustChartPolylineElementPoints();
        // The initial points are filled before visibility is set, so the charts start with the
        // history gathered so far.
        AdjustChartPolylineElementVisibility();
        AdjustChartTrapezeElementPoints();
        AdjustChartTrapezeElementVisibility();
    }

    /// <summary>
    ///     Adds the specified record into all internal collections of the instance.
    /// </summary>
    /// <param name="record">The record to add.</param>
    public void AddRecord(Record record)
    {
        if (record is null)
        {
            throw new ParameterException(nameof(record), record);
        }

        // Records are inserted at the front, so the newest record is listed first.
        m_Records.Insert(0, new RecordViewModel(record, m_Bssid));
    }

    /// <summary>
    ///     Removes the specified record from all internal collections of the instance.
    /// </summary>
    /// <param name="record">The record to remove.</param>
    public void RemoveRecord(Record record)
    {
        if (record is null)
        {
            throw new ParameterException(nameof(record), record);
        }

        // If no view model matches, Remove receives null and simply returns false.
        _ = m_Records.Remove(m_Records.FirstOrDefault(o => o.Prototype == record));

        // This uses the same origin offset as AdjustChartPolylineElementPoints, so the removed X
        // matches the X that was inserted for this record's time.
        m_ChartPolylineElement.RemoveForX((record.Time - s_OriginTime).Ticks);
    }

    /// <summary>
    ///     Compares the current instance with a target and returns an integer that indicates whether
    ///     the current instance precedes, follows, or occurs in the same position in the sort order as the target.
    /// </summary>
    /// <param name="target">An object to compare with this instance.</param>
    /// <returns>A value that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the target.</returns>
    public int CompareTo(object target)
    {
        // Any object that is not a DiscoverAccessPoint throws, including null. The typed overload,
        // by contrast, ranks null below this instance.
        return target is DiscoverAccessPoint accessPoint ? CompareTo(accessPoint) :
               throw new ParameterException(nameof(target), target);
    }

    /// <summary>
    ///     Compares the current instance with a target and returns an integer that indicates whether
    ///     the current instance precedes, follows, or occurs in the same position in the sort order as the target.
    /// </summary>
    /// <param name="target">An object to compare with this instance.</param>
    /// <returns>A value that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the target.</returns>
    public int CompareTo(DiscoverAccessPoint target)
    {
        if (target is null)
        {
            return 1;
        }

        // The arguments are reversed, so pinned items sort before unpinned ones. This check runs
        // before the sort rule and before the direction is applied, so pinned items stay first
        // even in descending order.
        int result = target.m_IsPinned.CompareTo(m_IsPinned);
        if (result != 0)
        {
            return result;
        }

        result = AppSettings.Default.InspectorSortingRuleCurrent.Sort switch
        {
            InspectorSortingType.SsidAlpha => StringComparer.CurrentCulture.Compare(
                m_AccessPointDescription.Ssid,
                target.m_AccessPointDescription.Ssid),
            InspectorSortingType.Bssid => StringComparer.CurrentCulture.Compare(
                (string)m_AccessPointDescription.Bssid,
                (string)target.m_AccessPointDescription.Bssid),
            InspectorSortingType.Alias => StringComparer.CurrentCulture.Compare(
                AliasStorageDefault.Get(m_AccessPointDescription.Bssid),
                AliasStorageDefault.Get(target.m_AccessPointDescription.Bssid)),
            InspectorSortingType.Rssi or InspectorSortingType.RssiGraph or InspectorSortingType.RssiQualityGraph or
                InspectorSortingType.RssiQualityGraphPercentage => m_AccessPointDescription.Rssi.CompareTo(target.m_AccessPointDescription.Rssi),
            InspectorSortingType.Channel => m_AccessPointDescription.Channel.CompareTo(target.m_AccessPointDescription.Channel),
            InspectorSortingType.Frequency => m_AccessPointDescription.Channel.BaseFrequency.CompareTo(target.m_AccessPointDescription.Channel.BaseFrequency),
            InspectorSortingType.ChannelWidth => m_AccessPointDescription.Channel.Width.CompareTo(target.m_AccessPointDescription.Channel.Width),
            InspectorSortingType.Band => m_AccessPointDescription.Channel.Band.CompareTo(target.m_AccessPointDescription.Channel.Band),
            InspectorSortingType.Security => m_AccessPointDescription.Security.CompareTo(target.m_AccessPointDescription.Security),
            InspectorSortingType.Vendor => StringComparer.CurrentCulture.Compare(
                m_AccessPointDescription.Bssid.VendorName,
                target.m_AccessPointDescription.Bssid.VendorName),
            InspectorSortingType.Type => m_AccessPointDescription.Type.CompareTo(target.m_AccessPointDescription.Type),
            InspectorSortingType.PhyTypes => m_AccessPointDescription.PhyTypes.CompareTo(target.m_AccessPointDescription.PhyTypes),
            InspectorSortingType.RssiAverage => m_AccessPointDescription.AverageRssi.CompareTo(target.m_AccessPointDescription.AverageRssi),
            InspectorSortingType.RssiMax => m_AccessPointDescription.MaxRssi.CompareTo(target.m_AccessPointDescription.MaxRssi),
            InspectorSortingType.RssiMin => m_AccessPointDescription.MinRssi.CompareTo(target.m_AccessPointDescription.MinRssi),
            InspectorSortingType.LastTime => target.m_AccessPointDescription.LastPresenceTime.CompareTo(m_AccessPointDescription.LastPresenceTime),
            _ => 0
        };

        // A tie on the chosen key falls back to the SSID, which keeps the order stable between
        // refreshes. Under the SSID sort this fallback would only repeat the same comparison, so
        // it is skipped.
        if (result == 0)
        {
            if (AppSettings.Default.InspectorSortingRuleCurrent.Sort != InspectorSortingType.SsidAlpha)
            {
                result = StringComparer.CurrentCulture.Compare(
                    m_AccessPointDescription.Ssid,
                    target.m_AccessPointDescription.Ssid);
            }
        }

        // The direction flip comes after the pin check has already returned, so it reverses only
        // the sort rule and the SSID fallback, never the pinned group.
        if (AppSettings.Default.InspectorSortingRuleCurrent.Direction == SortingDirectionType.Desc)
        {
            result *= -1;
        }

        return result;
    }

    /// <summary>
    ///     Checks whether the Model conforms to the rule or not.
    /// </summary>
    /// <param name="rule">The rule to check instance for conforming to.</param>
    /// <returns>true if conforms, false otherwise.</returns>
    public bool IsSuitedFor(AppFilterRule rule)
    {
        if (rule is null)
        {
            throw new ParameterException(nameof(rule), rule);
        }

        // Matching ignores case because every field is lowered first. An empty filter text matches
        // every access point. A missing SSID or alias counts as empty text, so it matches only an
        // empty filter.
        var filterText = rule.Text.ToLower();
        var ssid = m_AccessPointDescription.Ssid?.ToLower() ?? string.Empty;
        var bssid = ((string)m_Bssid).ToLower();
        var alias = (AliasStorageDefault.Get(m_Bssid) ?? string.Empty).ToLower();
        var result = string.Equals(filterText, string.Empty) || ssid.Contains(filterText) || bssid.Contains(filterText) || alias.Contains(filterText);

        // Each part narrows the result only when that part is enabled and has at least one enabled
        // option. Within a part one matching option is enough (OR); across parts every part must
        // match (AND). Once result is false, all later parts are skipped.
        if (result && rule.BandPart.IsEnabled && rule.BandPart.IsAnyOptionEnabled)
        {
            result = false;
            foreach (AppFilterRulePartOption option in rule.BandPart.Options)
            {
                if (option.IsEnabled && m_AccessPointDescription.Channel.Band.Equals(option.Value))
                {
                    result = true;
                    break;
                }
            }
        }

        if (result && rule.RssiPart.IsEnabled && rule.RssiPart.IsAnyOptionEnabled)
        {
            var rssiType = RssiTypeHelpers.GetRssiType(m_AccessPointDescription.Rssi);
            result = false;
            foreach (AppFilterRulePartOption option in rule.RssiPart.Options)
            {
                if (option.IsEnabled && Equals(rssiType, option.Value))
                {
                    result = true;
                    break;
                }
            }
        }

        if (result && rule.SecurityPart.IsEnabled && rule.SecurityPart.IsAnyOptionEnabled)
        {
            result = false;
            foreach (AppFilterRulePartOption option in rule.SecurityPart.Options)
            {
                if (option.IsEnabled && Equals(m_AccessPointDescription.Security, option.Value))
                {
                    result = true;
                    break;
                }
            }
        }

        if (result && rule.PhyTypesPart.IsEnabled && rule.PhyTypesPart.IsAnyOptionEnabled)
        {
            result = false;
            foreach (AppFilterRulePartOption option in rule.PhyTypesPart.Options)
            {
                // Options are tested as flags, so an access point matches if it supports any one
                // of the selected standards.
                if (option.IsEnabled && m_AccessPointDescription.PhyTypes.HasFlag((PhyType)option.Value))
                {
                    result = true;
                    break;
                }
            }
        }

        if (result && rule.ChannelPart.IsEnabled && rule.ChannelPart.IsAnyOptionEnabled)
        {
            // The channel is compared as the string form of its base number, so the option values
            // must be strings, such as "36", and not numbers.
            var channelString = m_AccessPointDescription.Channel.BaseNumber.ToString();
            result = false;
            foreach (AppFilterRulePartOption option in rule.ChannelPart.Options)
            {
                if (option.IsEnabled && Equals(channelString, option.Value))
                {
                    result = true;
                    break;
                }
            }
        }

        if (result && rule.ChannelWidthPart.IsEnabled && rule.ChannelWidthPart.IsAnyOptionEnabled)
        {
            var channelWidth = m_AccessPointDescription.Channel.Width;
            result = false;
            foreach (AppFilterRulePartOption option in rule.ChannelWidthPart.Options)
            {
                if (option.IsEnabled && Equals(channelWidth, option.Value))
                {
                    result = true;
                    break;
                }
            }
        }

        if (result && rule.VendorPart.IsEnabled && rule.VendorPart.IsAnyOptionEnabled)
        {
            result = false;
            foreach (AppFilterRulePartOption option in rule.VendorPart.Options)
            {
                if (option.IsEnabled && Equals(m_AccessPointDescription.Bssid.VendorName, option.Value))
                {
                    result = true;
                    break;
                }
            }
        }

        return result;
    }

    #endregion

    #region Private members

    // Fields
    private readonly bool m_IsEmpty;                                    // Whether Model is empty or not.
    private readonly DiscoverViewModel m_Parent;                        // The parent DiscoverViewModel.
    private readonly Scheduler m_Scheduler;                             // The Scheduler.
    private readonly Mac m_Bssid;                                       // The access point MAC address.

    private bool m_IsPinned;                                            // Whether the access point is pinned or not.

    // - Properties
    // - - Color
    private Color m_Color;                                              // Improves performance.
    private readonly ChartPolylineElement m_ChartPolylineElement;       // The ChartPolylineElement.
    private readonly ChartTrapezeElement m_ChartTrapezeElement;         // The ChartTrapezeElement.

    // - - Filter
    private readonly IAccessPointDescription m_AccessPointDescription;  // The access point description.

    private bool m_IsSuited;                                            // Whether or not access point confirms filter terms.

    // - Collections
    private readonly ObservableCollection<RecordViewModel> m_Records;

    // Event handlers
    private void Timer_Tick(object sender, EventArgs args)
    {
        // The tick only refreshes the relative "last seen" text. No data is read here.
        RaisePropertyChangedEvent(nameof(LastTime));
    }

    private void AccessPointDescription_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
    {
        if (sender is not IAccessPointDescription)
        {
            return;
        }

        switch (args.PropertyName)
        {
            // The description's property names are matched through this class's nameof values, so
            // these names must stay the same as the description's own property names.
            case nameof(IsChecked):
                AdjustChartPolylineElementVisibility();
                AdjustChartTrapezeElementVisibility();
                RaisePropertyChangedEvent(nameof(IsChecked));
                break;

            // The cached color is rebuilt from the description's color parts and passed on to both
            // chart elements, so the lists and charts keep the same color.
            case nameof(Color):
                IAccessPointDescription model = (IAccessPointDescription)sender;
                m_Color = Color.FromArgb(model.Color.Alpha, model.Color.Red, model.Color.Green, model.Color.Blue);
                m_ChartPolylineElement.Color = m_Color;
                m_ChartTrapezeElement.Color = m_Color;
                RaisePropertyChangedEvent(nameof(Color));
                break;
            case nameof(Alias):
                RaisePropertyChangedEvent(nameof(Alias));
                RaisePropertyChangedEvent(nameof(HasAlias));
                RaisePropertyChangedEvent(nameof(ChangeAliasCommandName));
                break;
            case nameof(IsConnected):
                RaisePropertyChangedEvent(nameof(IsConnected));
                break;
        }
    }

    private void AliasStorageDefault_Updated(object sender, EventArgs args)
    {
        if (sender is AliasStorage storage)
        {
            // Every instance reacts to every storage update and re-reads only its own BSSID.
            // Setting the description's Alias then leads back to the Alias case in
            // AccessPointDescription_PropertyChanged.
            m_AccessPointDescription.Alias = storage.Get(m_Bssid);
        }
    }

    private void AppSettings_Default_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
        switch (args.PropertyName)
        {
            case nameof(AppSettings.IsBand2GraphsInactiveNetworksVisible):
            case nameof(AppSettings.IsBand5GraphsInactiveNetworksVisible):
            case nameof(AppSettings.IsBand6GraphsInactiveNetworksVisible):
                AdjustChartTrapezeElementVisibility();
                break;
        }
    }

    private void Scheduler_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
    {
        // A change in scan interval changes the sparkline window, so the points are raised again.
        if (sender is Scheduler && args.PropertyName == nameof(Scheduler.ScanInterval))
        {
            RaisePropertyChangedEvent(nameof(RssiGraphPoints));
        }
    }

    private void Registry_RecordInserted(object sender, RecordAddedEventArgs args)
    {
        // Insert related chart points if possible.
        AdjustChartPolylineElementPoints();
        AdjustChartTrapezeElementPoints();
        AdjustChartTrapezeElementVisibility();

        RaisePropertyChangedEvent(nameof(Ssid));
        RaisePropertyChangedEvent(nameof(Rssi));
        RaisePropertyChangedEvent(nameof(RssiLevel));
        RaisePropertyChangedEvent(nameof(RssiQualityPercentage));
        RaisePropertyChangedEvent(nameof(RssiQualityTone));
        RaisePropertyChangedEvent(nameof(RssiMin));
        RaisePropertyChangedEvent(nameof(RssiMax));
        RaisePropertyChangedEvent(nameof(RssiAverage));
        RaisePropertyChangedEvent(nameof(RssiGraphPoints));
        RaisePropertyChangedEvent(nameof(Channel));
        RaisePropertyChangedEvent(nameof(Frequency));
        RaisePropertyChangedEvent(nameof(ChannelWidth));
        RaisePropertyChangedEvent(nameof(Band));
        RaisePropertyChangedEvent(nameof(PhyTypes));
        RaisePropertyChangedEvent(nameof(Security));
        RaisePropertyChangedEvent(nameof(IsSecured));
        RaisePropertyChangedEvent(nameof(IsPresent));
        RaisePropertyChangedEvent(nameof(LastTime));
    }

    // Private helpers
    private void AdjustChartPolylineElementVisibility()
    {
        m_ChartPolylineElement.IsVisible = m_AccessPointDescription.IsChecked && m_IsSuited;
    }

    private void AdjustChartTrapezeElementVisibility()
    {
        // The frequency chart shows an absent access point only if the setting for its band allows
        // inactive networks. Both charts also require the item to be checked and to pass the
        // filter.
        m_ChartTrapezeElement.IsVisible = m_AccessPointDescription.IsChecked && m_IsSuited &&
                                          (IsPresent ||
                                           m_AccessPointDescription.Channel.Band == BandType.B2_4GHz && AppSettings.Default.IsBand2GraphsInactiveNetworksVisible ||
                                           m_AccessPointDescription.Channel.Band == BandType.B5GHz && AppSettings.Default.IsBand5GraphsInactiveNetworksVisible ||
                                           m_AccessPointDescription.Channel.Band == BandType.B6GHz && AppSettings.Default.IsBand6GraphsInactiveNetworksVisible);
    }

    private void AdjustChartPolylineElementPoints()
    {
        // Only points not yet copied are appended. This relies on the chart count never being
        // larger than the diagram count and on the diagram only growing at its end; the loop does
        // nothing when both counts are equal.
        while (m_ChartPolylineElement.Count < m_AccessPointDescription.RssiTimeDiagram.Count)
        {
            var point = m_AccessPointDescription.RssiTimeDiagram[m_ChartPolylineElement.Count];
            // X is the tick count since the fixed origin time, so it grows steadily. RemoveRecord
            // uses the same formula to locate and remove a point, so the two must stay in step.
            m_ChartPolylineElement.Insert(new Point((point.Time - s_OriginTime).Ticks, CorrectValue(point.Value)));
        }
    }

    private void AdjustChartTrapezeElementPoints()
    {
        var points = new List<Point>(4);
        foreach (FrequencyPoint point in m_AccessPointDescription.RssiFrequencyDiagram.Points)
        {
            points.Add(new Point(point.Frequency, CorrectValue(point.Value)));
        }

        // Update points.
        m_ChartTrapezeElement.UpdatePoints(points);
        // A dashed outline marks a frequency diagram that is no longer active.
        m_ChartTrapezeElement.IsDashed = !m_AccessPointDescription.RssiFrequencyDiagram.IsActive;
    }

    private double CorrectValue(double dBm)
    {
        // The minimum RSSI value marks "no signal"; mapping it to 100 puts it at the bottom of
        // every chart. Any other dBm reading is negated so that stronger signals give smaller
        // numbers: -40 dBm becomes 40, and in the sparkline that is y = 1 - 40/100 = 0.6.
        return dBm == AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi) ? 100 : -dBm;
    }

    #endregion
}
