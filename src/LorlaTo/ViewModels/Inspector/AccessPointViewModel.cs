/*
 * Presents one access point as a bindable inspector row. Getters format the current
 * InspectorAccessPointState and AccessPointDescription for display. ApplyState swaps in a new
 * state, refreshes the chart elements and raises change notifications for every derived property.
 * The parameterless constructor builds an empty placeholder: its getters return empty text, zero
 * or transparent, and its commands are Cmd.Empty. History rows load in steps: PrepareHistory
 * queues records, AppendHistoryBatch turns them into rows batch by batch, and RemoveRecordsThrough
 * trims by time, including records still queued. Description changes are re-dispatched to the UI
 * thread, and Dispose detaches the handlers the constructor attached.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Controls;
using LorlaTo.Core.Data.Inspector;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;
using BaseFramework.Controls;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using Application = System.Windows.Application;
using Point = System.Windows.Point;

namespace LorlaTo.ViewModels.Inspector
{
	public class AccessPointViewModel : ViewModel, IComparable, IComparable<AccessPointViewModel>, IDisposable
	{
		#region Fields

		/// <summary>
		/// Set once by Dispose. The event handlers check it because an event can still arrive after
		/// the handlers are detached.
		/// </summary>
		private bool m_IsDisposed;

		/// <summary>
		/// True only for the parameterless constructor. In that case m_State and
		/// m_AccessPointDescription are null, so most getters test this flag before touching them.
		/// </summary>
		private readonly bool m_IsEmpty;
		private readonly InspectorViewModel m_Parent;
		private readonly Scheduler m_Scheduler;

		private readonly Mac m_Bssid;
		private readonly AccessPointDescription m_AccessPointDescription;
		private InspectorAccessPointState m_State;

		/// <summary>
		/// Version of the RSSI time diagram already copied into the polyline, so
		/// AdjustChartPolylineElementPoints only adds points newer than this.
		/// </summary>
		private long m_ChartTimeDiagramVersion;

		private bool m_IsPinned;
		private Color m_Color;
		/// <summary>
		/// Frozen cache built lazily by RssiGraphPoints. It is set back to null whenever the state
		/// or history changes, so the next read rebuilds it.
		/// </summary>
		private PointCollection m_RssiGraphPoints;

		private string m_BssidText;

		/// <summary>
		/// Together with m_PhyTypesCulture, remembers which flags and culture produced
		/// m_PhyTypesText, so the text is only reformatted when one of them changes.
		/// </summary>
		private PhyType m_FormattedPhyTypes;
		private string m_PhyTypesText;
		private CultureInfo m_PhyTypesCulture;

		/// <summary>
		/// Cache key for m_SecurityText, used the same way as the PhyTypes cache fields.
		/// </summary>
		private SecurityType m_FormattedSecurityTypes;
		private string m_SecurityText;
		private CultureInfo m_SecurityCulture;

		private ChartPolylineElement m_ChartPolylineElement;
		private ChartTrapezeElement m_ChartTrapezeElement;
		/// <summary>
		/// Result of the external filter. It is combined with IsChecked to decide whether the chart
		/// elements are visible.
		/// </summary>
		private bool m_IsSuited;

		private InspectorRecordCollection m_Records;
		private ReadOnlyObservableCollection<RecordViewModel> m_RecordsView;
		/// <summary>
		/// Records still waiting to become RecordViewModels. m_PendingHistoryIndex points at the
		/// next one and walks backward until it reaches -1.
		/// </summary>
		private List<Record> m_PendingHistoryRecords;
		private int m_PendingHistoryIndex;
		/// <summary>
		/// While history is still loading, queued records at or before this time are skipped, so a
		/// trim made mid-load also applies to them.
		/// </summary>
		private DateTime m_HistoryTrimTime;
		private bool m_IsHistoryReady;

		#endregion // Fields
		#region Properties

		public bool IsEmpty
		{
			get { return m_IsEmpty; }
		}

		public InspectorViewModel Parent
		{
			get { return m_Parent; }
		}

		public Mac Bssid
		{
			get { return m_Bssid; }
		}

		public string Ssid
		{
			get
			{
				if (m_IsEmpty)
				{
					return String.Empty;
				}

				// A hidden network shows the localized placeholder instead of whatever SSID the
				// state holds.
				if (m_State.IsHidden)
				{
					return Doc.HiddenSsid;
				}

				return m_State.Ssid;
			}
		}

		public bool IsHidden
		{
			get { return !m_IsEmpty && m_State.IsHidden; }
		}

		public string Vendor
		{
			get { return m_IsEmpty ? String.Empty : m_AccessPointDescription.Bssid.VendorName ?? Doc.NoValue; }
		}

		public string Type
		{
			get { return m_IsEmpty ? String.Empty : m_State.Type.Format(); }
		}

		public string Rssi
		{
			get
			{
				if (m_IsEmpty)
				{
					return String.Empty;
				}

				// The minimum RSSI from AccessPointParameters means there is no reading and shows
				// as Doc.NoValue. Other values are formatted with no decimals, so -67.4 displays
				// as "-67".
				return m_State.Rssi != AccessPointParameters.GetMinValue( AccessPointParameterType.Rssi ) ?
					String.Format("{0:#0}", m_State.Rssi) : Doc.NoValue;
			}
		}

		public double RssiLevel
		{
			get { return m_IsEmpty ? 0.0 : m_State.RssiPercentage; }
		}

		public string RssiQualityPercentage
		{
			get
			{
				if (m_IsEmpty)
				{
					return String.Empty;
				}

				// RssiPercentage is treated as a fraction: 0.73 displays as "73". Exactly zero
				// displays as Doc.NoValue.
				return m_State.RssiPercentage != 0
					? String.Format("{0:#0}", 100 * m_State.RssiPercentage)
					: Doc.NoValue;
			}
		}

		public Color RssiQualityTone
		{
			get
			{
				if (m_IsEmpty)
				{
					return Colors.Transparent;
				}

				// Three fixed tones are chosen by threshold: below 0.2, below 0.4, and everything
				// from 0.4 upward.
				if (m_State.RssiPercentage < 0.2)
				{
					return Color.FromRgb(0xFF, 0x59, 0x51);
				}
				if (m_State.RssiPercentage < 0.4)
				{
					return Color.FromRgb(0xFD, 0x8A, 0x37);
				}

				return Color.FromRgb(0x17, 0xB5, 0x5F);
			}
		}

		public string RssiMin
		{
			get { return m_IsEmpty ? String.Empty : String.Format("{0:#0}", m_State.MinRssi); }
		}

		public string RssiMax
		{
			get { return m_IsEmpty ? String.Empty : String.Format("{0:#0}", m_State.MaxRssi); }
		}

		public string RssiAverage
		{
			get { return m_IsEmpty ? String.Empty : String.Format("{0:#0}", m_State.AverageRssi); }
		}

		public string Channel
		{
			get { return m_IsEmpty ? String.Empty : m_State.Channel.GetChannelFormatted(); }
		}

		public string Frequency
		{
			get { return m_IsEmpty ? String.Empty : m_State.Channel.BaseFrequency.ToString("#0"); }
		}

		public string ChannelWidth
		{
			get { return m_IsEmpty ? String.Empty : m_State.Channel.GetWidthFormatted(); }
		}

		public string Band
		{
			get { return m_IsEmpty ? String.Empty : m_State.Channel.Band.Format(); }
		}

		public string PhyTypes
		{
			get
			{
				// Lazy caching is not thread safe, so it should not be executed, if this view model is empty
				//
				if (!m_IsEmpty)
				{
					// The text is rebuilt when nothing is cached yet, when the flags changed, or
					// when CurrentUICulture is a different object. The culture check compares
					// references, not culture names.
					if (m_PhyTypesText == null ||
						m_FormattedPhyTypes != m_State.PhyTypes ||
						!ReferenceEquals(m_PhyTypesCulture, CultureInfo.CurrentUICulture))
					{
						m_FormattedPhyTypes = m_State.PhyTypes;
						m_PhyTypesCulture = CultureInfo.CurrentUICulture;
						m_PhyTypesText = m_FormattedPhyTypes.Format(Doc.NoValue);
					}
				}

				return m_IsEmpty ? String.Empty : m_PhyTypesText;
			}
		}

		public string Security
		{
			get
			{
				// Lazy caching is not thread safe, so it should not be executed, if this view model is empty
				//
				if (!m_IsEmpty)
				{
					// Same cache rule as PhyTypes, keyed on the security flags and the UI culture
					// object.
					if (m_SecurityText == null ||
						m_FormattedSecurityTypes != m_State.SecurityTypes ||
						!ReferenceEquals(m_SecurityCulture, CultureInfo.CurrentUICulture))
					{
						m_FormattedSecurityTypes = m_State.SecurityTypes;
						m_SecurityCulture = CultureInfo.CurrentUICulture;
						m_SecurityText = m_FormattedSecurityTypes.Format(Doc.NoValue);
					}
				}

				return m_IsEmpty ? String.Empty : m_SecurityText;
			}
		}

		public bool IsSecured
		{
			get { return !m_IsEmpty && m_State.SecurityTypes != SecurityType.Open; }
		}

		public bool IsPresent
		{
			get { return !m_IsEmpty && m_State.IsPresent; }
		}

		public bool IsConnected
		{
			get { return !m_IsEmpty && m_State.IsConnected; }
		}

		public string LastTime
		{
			get
			{
				if (m_IsEmpty)
				{
					return String.Empty;
				}

				// Shows the time elapsed since the last presence (converted to local time). When
				// FormatSmallDuration returns null, the full local timestamp is shown instead.
				return
					DocHelper.FormatSmallDuration( DateTime.Now - m_State.LastPresenceTime.ToLocalTime() ) ??
					m_State.LastPresenceTime.ToLocalTime().ToString();
			}
		}

		public ICommand CopyBssidToClipboardCommand
		{
			get
			{
				// Each read creates a new command. A clipboard failure is logged and not rethrown.
				return m_IsEmpty ? Cmd.Empty : Cmd.Create(() =>
				{
					try
					{
						Clipboard.SetDataObject(m_Bssid.ToString());
					}
					catch (Exception exception)
					{
						App.Debug.Log(ImportanceType.Error, exception, "An error occurred while copying string to clipboard.");
					}
				});
			}
		}

		public ICommand TogglePinCommand
		{
			get { return m_IsEmpty ? Cmd.Empty : Cmd.Create(() => IsPinned = !IsPinned); }
		}

		public AccessPointDescription AccessPointDescription
		{
			get { return m_AccessPointDescription; }
		}

		internal InspectorAccessPointState State
		{
			get { return m_State; }
		}

		public bool IsPinned
		{
			get { return m_IsPinned; }
			set
			{
				if (m_IsPinned != value)
				{
					m_IsPinned = value;
					RaisePropertyChangedEvent("IsPinned");
				}
			}
		}

		public bool IsChecked
		{
			// The value lives on the description. The setter writes there, and the "IsChecked"
			// notification is raised by AccessPointDescription_PropertyChanged, which also updates
			// chart visibility.
			get { return !m_IsEmpty && m_AccessPointDescription.IsChecked; }
			set
			{
				if (!m_IsEmpty)
				{
					m_AccessPointDescription.IsChecked = value;
				}
			}
		}

		public Color Color
		{
			get { return m_Color; }
		}

		public PointCollection RssiGraphPoints
		{
			get
			{
				// Rebuilt only after ApplyState, RemoveRecordsThrough or UpdateRssiGraphPoints has
				// cleared the cache.
				if (m_RssiGraphPoints == null)
				{
					PointCollection value;
					if (m_IsEmpty)
					{
						value = new PointCollection();
					}
					else
					{
						// The window spans 12 scan intervals. X is 1 minus the point's age
						// relative to the newest point, divided by the window: the newest point
						// gets x=1 and a point one full window older gets x=0. Y is 1 -
						// CorrectValue/100, so -60 dBm gives y=0.4 and the minimum RSSI gives y=0.
						TimeSpan diagramTimeInterval = TimeSpan.FromTicks(12 * m_Scheduler.ScanInterval.Ticks);
						var points = m_AccessPointDescription.RssiTimeDiagram.GetLastPoints(diagramTimeInterval, m_State.TimeDiagramVersion);

						value = new PointCollection(points.Count);
						if (points.Count != 0)
						{
							DateTime baseTime = points[points.Count - 1].Time;
							foreach (TimePoint point in points)
							{
								value.Add(
									new Point(
										1.0 - (double)(baseTime - point.Time).Ticks / (double)diagramTimeInterval.Ticks,
										1.0 - CorrectValue(point.Value) / 100.0
									)
								);
							}
						}
					}
					// Freezing makes the WPF collection read-only, so the cached instance can be
					// shared between bindings.
					value.Freeze();
					m_RssiGraphPoints = value;
				}
				return m_RssiGraphPoints;
			}
		}

		public ChartPolylineElement ChartPolylineElement
		{
			get
			{
				// Both chart elements are created on first access, not in the constructor.
				EnsureChartElements();

				return m_ChartPolylineElement;
			}
		}

		public ChartTrapezeElement ChartTrapezeElement
		{
			get
			{
				EnsureChartElements();

				return m_ChartTrapezeElement;
			}
		}

		public bool IsSuited
		{
			get { return m_IsSuited; }
			set
			{
				if (m_IsSuited != value)
				{
					m_IsSuited = value;

					// A change to IsSuited updates the visibility of both chart elements before
					// listeners are notified.
					AdjustChartPolylineElementVisibility();
					AdjustChartTrapezeElementVisibility();

					RaisePropertyChangedEvent("IsSuited");
				}
			}
		}

		public string Alias
		{
			get { return m_IsEmpty ? String.Empty : m_AccessPointDescription.Alias ?? String.Empty; }
			set
			{ 
				if (!m_IsEmpty)
				{
					// An empty string is passed to the alias storage as null rather than as empty
					// text.
					if (value == String.Empty)
						value = null;
					App.AliasManagement.AliasStorageDefault.Set(m_Bssid, value);
				}
			}
		}

		public string AliasOrBssid
		{
			get
			{
				// The BSSID text is built and cached only when there is no alias, and then reused
				// on later reads.
				if (!m_IsEmpty && (m_AccessPointDescription.Alias == null && m_BssidText == null))
				{
					m_BssidText = m_Bssid.ToString();
				}

				return m_IsEmpty ? String.Empty : m_AccessPointDescription.Alias ?? m_BssidText;
			}
		}

		public string Summary
		{
			get
			{
				if (m_IsEmpty)
				{
					return String.Empty;
				}

				string ssid = m_State.IsHidden ? Doc.HiddenSsid : m_State.Ssid;
				string bssid = (string)m_AccessPointDescription.Bssid;

				string vendor = m_AccessPointDescription.Bssid.VendorName ?? Doc.NoValue;
				string type = m_State.PhyTypes.Format(Doc.NoValue);

				string security = m_State.SecurityTypes.Format(Doc.NoValue);
				string channel = m_State.Channel.GetChannelFormatted() + " (" +
					m_State.Channel.Band.Format(Doc.GHz) + ", " +
					m_State.Channel.GetWidthFormatted() + " " + Doc.MHz + ")";

				string alias = m_AccessPointDescription.Alias ?? Doc.NoValue;

				return Utils.GetTextForAccessPointToolTip(ssid, bssid, vendor, type, security, channel, alias);
			}
		}

		public ReadOnlyObservableCollection<RecordViewModel> Records
		{
			get { return m_RecordsView; }
		}

		internal bool IsHistoryReady
		{
			get { return m_IsHistoryReady; }
		}

		public bool HasAlias
		{
			get { return !m_IsEmpty && App.AliasManagement.AliasStorageDefault.Has(m_Bssid); }
		}

		public ICommand ChangeAliasCommand
		{
			get
			{
				return m_IsEmpty ? Cmd.Empty : Cmd.Create(() =>
				{
					// Holds the edit caption when an alias already exists and the add caption
					// otherwise; it is shown as the dialog message.
					string mac = App.AliasManagement.AliasStorageDefault.Has(m_Bssid) ? Doc.Caption_EditAlias : Doc.Caption_AddAlias;
					string label = Doc.Text_AliasName;
					string text = App.AliasManagement.AliasStorageDefault.Get(m_Bssid) ?? Doc.AliasDefault;

					var model = new EditNameViewModel(Doc.Caption_Default, label, string.Empty, text, Naming.Rule.Common);
					model.Message = mac;

					// Note: show window only if enabled by license and dialog was accepted
					//
					if (App.Features.AliasCreation(true) && App.Navigator.Dialog<EditNameWindow>(model))
					{
						// The alias is stored only after the dialog is accepted, and the alias
						// column is then made visible so the new value can be seen.
						App.AliasManagement.AliasStorageDefault.Set(m_Bssid, model.Value);
						
						ShowAliasColumn();
					}
				});
			}
		}

		public string ChangeAliasCommandName
		{
			get
			{
				return m_IsEmpty ? String.Empty :
					App.AliasManagement.AliasStorageDefault.Has(m_Bssid) ? Doc.MenuItem_EditAlias : Doc.MenuItem_AddAlias;
			}
		}

		public ICommand RemoveAliasCommand
		{
			get
			{
				return m_IsEmpty ? Cmd.Empty : Cmd.Create(
					() => App.AliasManagement.AliasStorageDefault.Forget(m_Bssid));
			}
		}

		public string RemoveAliasCommandName
		{
			get { return m_IsEmpty ? String.Empty : Doc.MenuItem_RemoveAlias; }
		}

		#endregion // Properties
		#region Constructors

		/// <summary>
		/// Builds the empty placeholder. m_State stays null, so code that reads it must check
		/// m_IsEmpty first.
		/// </summary>
		public AccessPointViewModel()
		{
			m_IsDisposed = false;
			m_IsEmpty = true;
			m_Parent = null;
			m_Scheduler = null;
			m_Bssid = Mac.Default;
			m_AccessPointDescription = null;
			m_IsPinned = false;
			m_Color = Colors.Transparent;
			m_ChartPolylineElement = null;
			m_ChartTrapezeElement = null;
			m_IsSuited = true;
			m_Records = null;
			m_RecordsView = null;
			m_PendingHistoryRecords = null;
			m_PendingHistoryIndex = -1;
			m_HistoryTrimTime = DateTime.MinValue;
			m_IsHistoryReady = false;
		}

		/// <summary>
		/// description must not be null because it is dereferenced immediately; only parent is
		/// checked explicitly.
		/// </summary>
		internal AccessPointViewModel(InspectorViewModel parent, AccessPointDescription description, InspectorAccessPointState state)
		{
			if (parent == null)
			{
				throw new ParameterException("parent", parent);
			}

			m_IsDisposed = false;

			m_IsEmpty = false;
			m_Parent = parent;
			m_Scheduler = App.Scheduler;
			m_Bssid = description.Bssid;
			m_IsPinned = false;

			m_AccessPointDescription = description;
			// When no state is supplied, one is built from the description.
			m_State = state ?? new InspectorAccessPointState(description);

			m_Records = null;
			m_RecordsView = null;
			m_PendingHistoryRecords = null;
			m_PendingHistoryIndex = -1;
			m_HistoryTrimTime = DateTime.MinValue;
			m_IsHistoryReady = false;

			// Copies the description colour channel by channel into a WPF Color.
			m_Color = Color.FromArgb(
				m_AccessPointDescription.Color.Alpha,
				m_AccessPointDescription.Color.Red,
				m_AccessPointDescription.Color.Green,
				m_AccessPointDescription.Color.Blue
				);

			m_IsSuited = true;
			m_ChartPolylineElement = null;
			m_ChartTrapezeElement = null;


			// Subscribe to events that were populating property updates to the UI
			//
			((Notifying)m_AccessPointDescription).PropertyChanged += AccessPointDescription_PropertyChanged;
			// These three subscriptions keep this object referenced by the description, the alias
			// storage and the parent until Dispose detaches them.
			App.AliasManagement.AliasStorageDefault.Updated += AliasStorageDefault_Updated;

			m_Parent.PropertyChanged += InspectorViewModel_PropertyChanged;
		}

		public void Dispose()
		{
			// Note: This method is not reentrance
			//
			if (!m_IsDisposed)
			{
				m_IsDisposed = true;

				// Note: Empty view model initially have these event handlers unsubscribed
				//
				if (!m_IsEmpty)
				{
					((Notifying)m_AccessPointDescription).PropertyChanged -= AccessPointDescription_PropertyChanged;
					App.AliasManagement.AliasStorageDefault.Updated -= AliasStorageDefault_Updated;
					m_Parent.PropertyChanged -= InspectorViewModel_PropertyChanged;
				}
			}
		}

		#endregion // Constructors
		#region Methods

		public void InsertRecord(Record record)
		{
			InsertRecord(record, true);
		}

		/// <summary>
		/// When updateState is false, the caller is expected to call ApplyState itself.
		/// </summary>
		internal void InsertRecord(Record record, bool updateState)
		{
			if (record == null)
			{
				throw new ParameterException("record", record);
			}

			// Note: This method is intentionally not thread safe, so call it on UI thread only. This is not a problem
			// because this method is not reentrance
			//
			if (m_Records != null)
			{
				// A row is only added when history rows exist, and it is skipped when the newest
				// row already wraps the same record instance, so repeated inserts do not duplicate
				// it.
				if (m_Records.Count == 0 || m_Records[0].Prototype != record)
				{
					m_Records.Insert(0, new RecordViewModel(record, m_Bssid));
				}
			}

			if (updateState)
			{
				// The new state is rebuilt from the description, which carries the latest data for
				// this BSSID.
				ApplyState(new InspectorAccessPointState(m_AccessPointDescription));
			}
		}

		internal void ApplyState(InspectorAccessPointState state)
		{
			// Clearing the graph cache and topping up the polyline before notifying ensures
			// bindings read values derived from the new state. Trapeze visibility is recomputed
			// because IsPresent can change with the state.
			m_State = state;
			m_RssiGraphPoints = null;

			AdjustChartPolylineElementPoints();
			AdjustChartTrapezeElementPoints();
			AdjustChartTrapezeElementVisibility();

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
			RaisePropertyChangedEvent("IsConnected");
			RaisePropertyChangedEvent("LastTime");
			RaisePropertyChangedEvent("Summary");
		}

		public void RemoveRecordsThrough(DateTime time)
		{
			// Note: This method is intentionally not thread safe, so call it on UI thread only. This is not a problem
			// because this method is not reentrance
			//
			m_RssiGraphPoints = null;
			// The trim time only moves forward, and only while queued history remains, so later
			// batches skip the trimmed records.
			if (m_PendingHistoryRecords != null && m_HistoryTrimTime < time)
			{
				m_HistoryTrimTime = time;
			}

			m_Records?.RemoveThrough(time);
			// The polyline X axis is ticks since InspectorViewModel.OriginTime, the same scale
			// AdjustChartPolylineElementPoints uses when inserting points.
			m_ChartPolylineElement?.RemoveThroughX((time - InspectorViewModel.OriginTime).Ticks);

			RaisePropertyChangedEvent("RssiGraphPoints");
		}

		public int CompareTo(object target)
		{
			AccessPointViewModel casted = target as AccessPointViewModel;
			if (casted != null)
			{
				return CompareTo(casted);
			}

			throw new ParameterException("target", target);
		}

		/// <summary>
		/// Orders rows by pin state, then by the parent's current sorting rule, with SSID as the
		/// tie-breaker.
		/// </summary>
		public int CompareTo(AccessPointViewModel target)
		{
			int compare;
			if (target != null)
			{
				// Always put pinners above all
				//
				compare = target.m_IsPinned.CompareTo(m_IsPinned);
				if (compare == 0)
				{
					SortingRule<InspectorSortingType> sortingRule = m_Parent.InspectorSortingRuleCurrent;

					switch (sortingRule.Sort)
					{
					case InspectorSortingType.Ssid:
						compare = StringComparer.CurrentCulture.Compare(m_State.Ssid, target.m_State.Ssid);
						break;
					case InspectorSortingType.Bssid:
						compare = StringComparer.CurrentCulture.Compare((string)m_AccessPointDescription.Bssid, (string)target.m_AccessPointDescription.Bssid);
						break;
					case InspectorSortingType.Alias:
						// Aliases are looked up on each comparison; a missing alias is a null
						// string, which the culture comparer orders before any text.
						compare = StringComparer.CurrentCulture.Compare(
							App.AliasManagement.AliasStorageDefault.Get(m_AccessPointDescription.Bssid),
							App.AliasManagement.AliasStorageDefault.Get(target.m_AccessPointDescription.Bssid));
						break;
					// All four RSSI-based sort types order by the raw RSSI value.
					case InspectorSortingType.RssiChart:
					case InspectorSortingType.RssiLevel:
					case InspectorSortingType.Rssi:
					case InspectorSortingType.RssiPercentage:
						compare = m_State.Rssi.CompareTo(target.m_State.Rssi);
						break;
					case InspectorSortingType.Channel:
						compare = m_State.Channel.CompareTo(target.m_State.Channel);
						break;
					case InspectorSortingType.Frequency:
						compare = m_State.Channel.BaseFrequency.CompareTo(target.m_State.Channel.BaseFrequency);
						break;
					case InspectorSortingType.ChannelWidth:
						compare = m_State.Channel.Width.CompareTo(target.m_State.Channel.Width);
						break;
					case InspectorSortingType.Band:
						compare = m_State.Channel.Band.CompareTo(target.m_State.Channel.Band);
						break;
					case InspectorSortingType.Security:
						compare = m_State.SecurityTypes.CompareTo(target.m_State.SecurityTypes);
						break;
					case InspectorSortingType.Vendor:
						compare = StringComparer.CurrentCulture.Compare(m_AccessPointDescription.Bssid.VendorName, target.m_AccessPointDescription.Bssid.VendorName);
						break;
					case InspectorSortingType.Type:
						compare = m_State.Type.CompareTo(target.m_State.Type);
						break;
					case InspectorSortingType.PhyTypes:
						compare = m_State.PhyTypes.CompareTo(target.m_State.PhyTypes);
						break;
					case InspectorSortingType.RssiAverage:
						compare = m_State.AverageRssi.CompareTo(target.m_State.AverageRssi);
						break;
					case InspectorSortingType.RssiMax:
						compare = m_State.MaxRssi.CompareTo(target.m_State.MaxRssi);
						break;
					case InspectorSortingType.RssiMin:
						compare = m_State.MinRssi.CompareTo(target.m_State.MinRssi);
						break;
					case InspectorSortingType.Time:
						// The operands are reversed, so in ascending order the most recently seen
						// network comes first.
						compare = target.m_State.LastPresenceTime.CompareTo(m_State.LastPresenceTime);
						break;
					default:
						compare = 0;
						break;
					}

					// Fall back to sorting by SSID as the secondary sorting rule
					//
					if (compare == 0 && sortingRule.Sort != InspectorSortingType.Ssid)
					{
						compare = StringComparer.CurrentCulture.Compare(m_State.Ssid, target.m_State.Ssid);
					}

					if (sortingRule.Direction == SortingDirectionType.Descending)
					{
						compare = -compare;
					}
				}
			}
			else
			{
				// A null target makes this row compare as greater.
				compare = 1;
			}

			return compare;
		}

		/// <summary>
		/// Each enabled part that has at least one enabled option must match (AND), while the
		/// options within one part only need one match (OR). Once a part fails, the later parts are
		/// skipped.
		/// </summary>
		public bool IsSuitedFor(AppFilterRule rule)
		{
			if (rule == null)
			{
				throw new ParameterException("rule", rule);
			}

			// Search by BSSID, SSID and alias match for lowercased string values
			//
			string text = rule.Text.ToLower();
			string ssid = (m_State.Ssid ?? String.Empty).ToLower();
			string bssid = ((string)m_Bssid).ToLower();
			string alias = (App.AliasManagement.AliasStorageDefault.Get(m_Bssid) ?? String.Empty).ToLower();

			bool hasSatisfiedOption = String.Equals(text, String.Empty) || ssid.Contains(text) ||
				bssid.Contains(text) || alias.Contains(text);

			// Check the part groups only while all previous conditions are satisfied
			//
			string channel;
			RssiType levelType;
			double width;
			if (hasSatisfiedOption && rule.BandPart.IsEnabled && rule.BandPart.IsAnyOptionEnabled)
			{
				hasSatisfiedOption = false;
				foreach (AppFilterRulePartOption option in rule.BandPart.Options)
				{
					if (option.IsEnabled && m_State.Channel.Band.Equals(option.Value))
					{
						hasSatisfiedOption = true;
						break;
					}
				}
			}

			if (hasSatisfiedOption && rule.RssiPart.IsEnabled && rule.RssiPart.IsAnyOptionEnabled)
			{
				// The raw RSSI is mapped to a level type, which is then compared with each option.
				levelType = m_State.Rssi.GetRssiType();

				hasSatisfiedOption = false;
				foreach (AppFilterRulePartOption option in rule.RssiPart.Options)
				{
					if (option.IsEnabled && Equals(levelType, option.Value))
					{
						hasSatisfiedOption = true;
						break;
					}
				}
			}

			if (hasSatisfiedOption && rule.SecurityPart.IsEnabled && rule.SecurityPart.IsAnyOptionEnabled)
			{
				hasSatisfiedOption = false;
				foreach (AppFilterRulePartOption option in rule.SecurityPart.Options)
				{
					if (option.IsEnabled && Equals(m_State.SecurityTypes, option.Value))
					{
						hasSatisfiedOption = true;
						break;
					}
				}
			}

			if (hasSatisfiedOption && rule.PhyTypesPart.IsEnabled && rule.PhyTypesPart.IsAnyOptionEnabled)
			{
				hasSatisfiedOption = false;
				foreach (AppFilterRulePartOption option in rule.PhyTypesPart.Options)
				{
					// Matches when the state's flags include every bit of the option, so a network
					// reporting several PHY types passes if any one enabled option is among them.
					if (option.IsEnabled && m_State.PhyTypes.HasFlag((PhyType)option.Value))
					{
						hasSatisfiedOption = true;
						break;
					}
				}
			}
			
			if (hasSatisfiedOption && rule.ChannelPart.IsEnabled && rule.ChannelPart.IsAnyOptionEnabled)
			{
				// The channel is compared as the string form of its base number, so a channel
				// option matches only when its value is an equal string.
				channel = m_State.Channel.BaseNumber.ToString();

				hasSatisfiedOption = false;
				foreach (AppFilterRulePartOption option in rule.ChannelPart.Options)
				{
					if (option.IsEnabled && Equals(channel, option.Value))
					{
						hasSatisfiedOption = true;
						break;
					}
				}
			}

			if (hasSatisfiedOption && rule.ChannelWidthPart.IsEnabled && rule.ChannelWidthPart.IsAnyOptionEnabled)
			{
				// The width is boxed as a double, so an option matches only when its value is a
				// boxed double with the same value.
				width = m_State.Channel.Width;

				hasSatisfiedOption = false;
				foreach (AppFilterRulePartOption option in rule.ChannelWidthPart.Options)
				{
					if (option.IsEnabled && Equals(width, option.Value))
					{
						hasSatisfiedOption = true;
						break;
					}
				}
			}

			if (hasSatisfiedOption && rule.VendorPart.IsEnabled && rule.VendorPart.IsAnyOptionEnabled)
			{
				hasSatisfiedOption = false;
				foreach (AppFilterRulePartOption option in rule.VendorPart.Options)
				{
					if (option.IsEnabled && Equals(m_AccessPointDescription.Bssid.VendorName, option.Value))
					{
						hasSatisfiedOption = true;
						break;
					}
				}
			}

			return hasSatisfiedOption;
		}

		/// <summary>
		/// Does nothing once a records view exists. After DiscardIncompleteHistory clears the view,
		/// a later call starts over.
		/// </summary>
		internal void PrepareHistory(List<Record> records)
		{
			if (m_RecordsView == null)
			{
				// We only allow empty list of history records for the empty view model
				//
				if (!m_IsEmpty && records == null)
				{
					throw new ParameterException("records", records);
				}

				m_Records = new InspectorRecordCollection();
				m_RecordsView = new ReadOnlyObservableCollection<RecordViewModel>(m_Records);

				// m_IsEmpty is tested first, so the empty model never reads Count on a null list.
				// An empty list is ready immediately.
				if (m_IsEmpty || records.Count == 0)
				{
					m_IsHistoryReady = true;
				}
				else
				{
					m_PendingHistoryRecords = records;
					// Loading starts from the last element and walks backward through the list.
					m_PendingHistoryIndex = records.Count - 1;
					m_HistoryTrimTime = DateTime.MinValue;
				}
			}
		}

		/// <summary>
		/// Moves up to batchSize queued records into the collection and returns true while any
		/// remain. For example, with 5 queued records and a batch of 2, the calls take indices 4
		/// and 3, then 2 and 1, then 0; the third call returns false and marks history ready.
		/// Skipped records still count toward the batch. A non-positive batchSize, or history that
		/// is already ready, returns false with no change.
		/// </summary>
		internal bool AppendHistoryBatch(int batchSize)
		{
			var viewModels = new List<RecordViewModel>();
			var hasMore = false;

			if (!m_IsHistoryReady && m_Records != null && m_PendingHistoryRecords != null && 0 < batchSize)
			{
				for (int count = 0; count < batchSize && 0 <= m_PendingHistoryIndex; count++)
				{
					var record = m_PendingHistoryRecords[m_PendingHistoryIndex];
					m_PendingHistoryIndex--;

					if (m_HistoryTrimTime < record.Time)
					{
						viewModels.Add(new RecordViewModel(record, m_Bssid));
					}
				}

				if (0 < viewModels.Count)
				{
					// The rows are added in one AddRange call rather than one at a time.
					m_Records.AddRange(viewModels);
				}

				hasMore = 0 <= m_PendingHistoryIndex;
				if (!hasMore)
				{
					m_PendingHistoryRecords = null;
					m_PendingHistoryIndex = -1;
					m_IsHistoryReady = true;
				}
			}

			return hasMore;
		}

		/// <summary>
		/// Dropping the collection makes Records return null until PrepareHistory runs again.
		/// History that was already completed is kept.
		/// </summary>
		internal void DiscardIncompleteHistory()
		{
			// Note: We always reset the history, unless it was completed previously
			//
			if (!m_IsHistoryReady)
			{
				m_Records = null;
				m_RecordsView = null;
				m_PendingHistoryRecords = null;
				m_PendingHistoryIndex = -1;
				m_HistoryTrimTime = DateTime.MinValue;
			}
		}

		private void ShowAliasColumn()
		{
			m_Parent.IsColAliasVisible = true;
		}

		private void EnsureChartElements()
		{
			// Note: We should not create chart elements for the Empty model
			//
			if (!m_IsEmpty && m_ChartPolylineElement == null)
			{
				m_ChartPolylineElement = new ChartPolylineElement();
				m_ChartPolylineElement.Color = m_Color;
				m_ChartPolylineElement.DashesPattern = new[] { 3.0, 2.0 };
				m_ChartPolylineElement.Data = m_Bssid;
				AdjustChartPolylineElementPoints();

				m_ChartTrapezeElement = new ChartTrapezeElement(m_State.Channel.GetChannelFormatted());
				m_ChartTrapezeElement.Color = m_Color;
				m_ChartTrapezeElement.DashesPattern = new[] { 3.0, 2.0 };
				m_ChartTrapezeElement.Data = m_Bssid;

				AdjustChartPolylineElementVisibility();
				AdjustChartTrapezeElementPoints();
				AdjustChartTrapezeElementVisibility();
			}
		}

		private void AdjustChartPolylineElementVisibility()
		{
			if (m_ChartPolylineElement != null)
			{
				m_ChartPolylineElement.IsVisible = m_AccessPointDescription.IsChecked && m_IsSuited;
			}
		}

		private void AdjustChartTrapezeElementVisibility()
		{
			if (m_ChartTrapezeElement != null)
			{
				// The trapeze is shown only when the row is checked and suited, and either the
				// network is present or the parent flag for its band allows inactive networks to
				// be drawn.
				m_ChartTrapezeElement.IsVisible = m_AccessPointDescription.IsChecked && m_IsSuited && (
					IsPresent ||
					m_State.Channel.Band == BandType.Band24 && m_Parent.IsBand2GraphsInactiveNetworksVisible ||
					m_State.Channel.Band == BandType.Band5 && m_Parent.IsBand5GraphsInactiveNetworksVisible ||
					m_State.Channel.Band == BandType.Band6 && m_Parent.IsBand6GraphsInactiveNetworksVisible);
			}
		}

		private void AdjustChartPolylineElementPoints()
		{
			if (m_ChartPolylineElement != null)
			{
				// Copies only the diagram points between the last copied version and the state's
				// version, then records that version so the next call continues from there.
				var points = m_AccessPointDescription.RssiTimeDiagram.GetPointsCopy(m_ChartTimeDiagramVersion, m_State.TimeDiagramVersion);
				foreach (var point in points)
				{
					m_ChartPolylineElement.Insert(new Point((point.Time - InspectorViewModel.OriginTime).Ticks, CorrectValue(point.Value)));
				}

				m_ChartTimeDiagramVersion = m_State.TimeDiagramVersion;
			}
		}

		private void AdjustChartTrapezeElementPoints()
		{
			if (m_ChartTrapezeElement != null)
			{
				var points = new List<Point>(4);
				foreach (var point in m_State.FrequencyPoints)
				{
					points.Add(new Point(point.Frequency, CorrectValue(point.Value)));
				}

				m_ChartTrapezeElement.UpdatePoints(points);
				// The trapeze is drawn dashed while the state's frequency diagram is inactive.
				m_ChartTrapezeElement.IsDashed = !m_State.IsFrequencyDiagramActive;
			}
		}

		/// <summary>
		/// Negates the dBm value so that stronger signals sit higher on the axis: -70 becomes 70.
		/// The minimum RSSI, which means no reading, maps to 100.
		/// </summary>
		private double CorrectValue(double dBm)
		{
			// Note: We have to invert the axis value to place higher values upside the axis
			// In case of minimal value we place it at the fixed bottom value
			//
			return 	dBm != AccessPointParameters.GetMinValue( AccessPointParameterType.Rssi ) ?
				-dBm : 100.0;
		}

		/// <summary>
		/// Clears the graph cache and notifies, so bindings rebuild the points from the current
		/// diagram and scan interval.
		/// </summary>
		public void UpdateRssiGraphPoints()
		{
			m_RssiGraphPoints = null;
			RaisePropertyChangedEvent("RssiGraphPoints");
		}

		/// <summary>
		/// Only notifies. LastTime is computed on every read, so a new notification refreshes the
		/// elapsed time shown.
		/// </summary>
		public void UpdateLastTime()
		{
			RaisePropertyChangedEvent("LastTime");
		}

		private void AccessPointDescription_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
		{
			// "IsConnected" changes are ignored, as are all events after Dispose.
			if (m_IsDisposed || args.PropertyName == "IsConnected")
			{
				return;
			}

			// Note: Description is updated from inspector (non-UI) thread, so we have to pass the handling
			// to the UI thread
			//
			if (Application.Current?.Dispatcher.CheckAccess() == false)
			{
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
					(Action)(() => AccessPointDescription_PropertyChanged(sender, args)));
				return;
			}

			var description = sender as AccessPointDescription;
			if (description != null)
			{
				switch (args.PropertyName)
				{
				case "IsChecked":
					AdjustChartPolylineElementVisibility();
					AdjustChartTrapezeElementVisibility();

					RaisePropertyChangedEvent("IsChecked");
					break;
				case "Color":
					// The new colour is pushed to any chart elements that already exist before the
					// change is announced.
					m_Color = Color.FromArgb(
						description.Color.Alpha,
						description.Color.Red,
						description.Color.Green,
						description.Color.Blue);

					if (m_ChartPolylineElement != null)
					{
						m_ChartPolylineElement.Color = m_Color;
					}

					if (m_ChartTrapezeElement != null)
					{
						m_ChartTrapezeElement.Color = m_Color;
					}

					RaisePropertyChangedEvent("Color");
					break;
				// An alias change affects every property built from the alias, so all of them are
				// notified.
				case "Alias":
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
			// Note: This event handler shouldn't run for disposed object, since it unsubscribes on Dispose
			//
			if (!m_IsDisposed)
			{
				var storage = sender as AliasStorage;
				if (storage != null)
				{
					// Writes the stored alias for this BSSID onto the description, which is where
					// the alias getters read it from.
					m_AccessPointDescription.Alias = storage.Get(m_Bssid);
				}
			}
		}

		private void InspectorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// Note: An event may still be delivered to a disposed view model, so this event handler should check
			// this condition every time.
			//
			if (!m_IsDisposed)
			{
				// Only the per-band visibility flags for inactive networks affect this row, and
				// only through trapeze visibility.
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

		#endregion // Methods
	}
}
