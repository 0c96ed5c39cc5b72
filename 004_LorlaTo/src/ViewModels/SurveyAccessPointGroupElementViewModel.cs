/*
 * Tree-leaf view model for one access point in a survey snapshot, keyed by its BSSID and backed by
 * the snapshot's AccessPointDescription. Its display name doubles as an editable alias. The
 * constructor and UpdateAlias load the alias from the shared alias storage, and
 * NameViewModel_PropertyChanged writes user edits back or forgets the alias. The check state is
 * copied into the snapshot through OnPropertyChanged and gated by CanSetCheckState, while the
 * commands pass highlighting and group moves to the owning list view model. Dispose detaches the
 * event subscriptions made in the constructor.
 */
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Survey;
using LorlaTo.ViewModels;
using System;
using System.Windows;
using System.Windows.Input;

namespace LorlaTo.ViewModels
{
	public class SurveyAccessPointGroupElementViewModel : TreeElementViewModel, IDisposable
	{
		public SurveyAccessPointListViewModel Main
		{
			get { return m_Main; }
		}
		public Snapshot Snapshot
		{
			get { return m_Snapshot; }
		}

		public AccessPointDescription Prototype
		{
			get { return m_Prototype; }
		}

		public bool IsHighlighted
		{
			get { return m_IsHighlighted; }
			set
			{
				if (m_IsHighlighted != value)
				{
					m_IsHighlighted = value;
					RaisePropertyChangedEvent("IsHighlighted");
				}
			}
		}

		public ICommand SetHighlightStateCommand
		{
			get
			{
				return Cmd.Create
					(
						() =>
						{
							// The owning list receives this element as its highlighted element.
							m_Main.HighlightedElement = this;
						}
					);
			}
		}

		public ICommand ToggleAndHighlightCommand
		{
			get
			{
				return Cmd.Create
					(
						() =>
						{
							// Toggles the check state first and highlights second, so one click
							// does both.
							ToggleCommand.Execute(null);
							SetHighlightStateCommand.Execute(null);
						}
					);
			}
		}

		public bool IsSecured
		{
			// Any security type other than Open counts as secured.
			get { return m_Prototype.SecurityTypes != SecurityType.Open; }
		}

		public string Value
		{
			get { return m_Value; }
			set
			{
				if (m_Value != value)
				{
					m_Value = value;
					RaisePropertyChangedEvent("Value");
				}
			}
		}

		public ICommand RemoveAliasCommand
		{
			get
			{
				return Cmd.Create
					(
						() =>
						{
							// Restoring the original name fires NameViewModel_PropertyChanged,
							// which forgets the stored alias. The command can run only while an
							// alias is shown.
							NameViewModel.Name = m_OriginName;
						},
						() => { return NameViewModel.Name != m_OriginName; }
					);
			}
		}

		public ICommand MoveAccessPointToCustomGroupCommand
		{
			get
			{
				// The command parameter is the target group name. After the move the list rebuilds
				// its root element so the tree shows the new grouping.
				return Cmd.Create<string>
					(
						(string target) =>
						{
							m_Main.MoveToGroup(m_Bssid, target);
							m_Main.UpdateRootElement();
						}
					);
			}
		}

		public ICommand CopySsidBssidCommand
		{
			get
			{
				return Cmd.Create
					(
						() =>
						{
							try
							{
								// Copies text such as "MyNet / <bssid>". A clipboard failure is
								// logged rather than thrown.
								Clipboard.SetDataObject(string.Format("{0} / {1}", m_Prototype.Ssid, m_Prototype.Bssid), false);
							}
							catch (Exception exception)
							{
								Root.Default.Debug.Log(BaseFramework.Core.Diagnostics.ImportanceType.Normal, exception, "Clipboard error.");
							}
						}
					);
			}
		}

		public string Ssid
		{
			get { return m_Prototype.IsHidden ? Resources.Strings.Doc.App_HiddenSsid : m_Prototype.Ssid; }
		}

		public string Bssid
		{
			// A default MAC means no BSSID is known, so the placeholder text is shown.
			get { return m_Prototype.Bssid == Mac.Default ? Resources.Strings.Doc.App_NoValue : m_Prototype.Bssid.ToString(); }
		}

		public string Alias
		{
			get { return m_Snapshot.Parent.Parent.AliasStorageDefault.Get(m_Bssid) ?? Resources.Strings.Doc.App_NoValue; }
		}

		public string Vendor
		{
			// Vendor, PhyTypes, Security and ChannelInfo all fall back to the placeholder when the
			// platform is Noname or the BSSID is the default MAC.
			get { return m_Snapshot.Parent.Parent.Platform == PlatformType.Noname || m_Prototype.Bssid == Mac.Default ? Resources.Strings.Doc.App_NoValue : m_Prototype.Bssid.VendorName; }
		}

		public string PhyTypes
		{
			get { return m_Snapshot.Parent.Parent.Platform == PlatformType.Noname || m_Prototype.Bssid == Mac.Default ? Resources.Strings.Doc.App_NoValue : PhyTypeHelpers.Format(m_Prototype.PhyTypes, Resources.Strings.Doc.App_NoValue); }
		}

		public string Security
		{
			get { return m_Snapshot.Parent.Parent.Platform == PlatformType.Noname || m_Prototype.Bssid == Mac.Default ? Resources.Strings.Doc.App_NoValue : SecurityTypeHelpers.Format(m_Prototype.SecurityTypes, Resources.Strings.Doc.App_NoValue); }
		}

		public string ChannelInfo
		{
			get { return m_Snapshot.Parent.Parent.Platform == PlatformType.Noname || m_Prototype.Bssid == Mac.Default ? Resources.Strings.Doc.App_NoValue : m_Prototype.Channel.GetChannelFormatted() + " (" + BandTypeHelpers.Format(m_Prototype.Channel.Band, Resources.Strings.Doc.App_GHz) + ", " + m_Prototype.Channel.GetWidthFormatted() + " " + Resources.Strings.Doc.App_MHz + ")"; }
		}

		/// <summary>
		/// The initial check state comes from whether the snapshot's CheckedBssids already holds
		/// this BSSID.
		/// </summary>
		public SurveyAccessPointGroupElementViewModel(SurveyAccessPointListViewModel main, string name, Snapshot snapshot, Mac bssid) : base(name, snapshot.CheckedBssids.Contains(bssid))
		{
			if (main == null)
			{
				throw new ParameterException("main", main);
			}
			if (snapshot == null)
			{
				throw new ParameterException("snapshot", snapshot);
			}

			m_IsDisposed = false;

			m_Main = main;
			// The name passed in is kept as the fallback that clearing an alias returns to.
			m_OriginName = name;
			m_Snapshot = snapshot;
			m_Bssid = bssid;
			m_Prototype = m_Snapshot.AccessPointDescriptions[m_Bssid];
			m_IsHighlighted = false;
			m_Value = Resources.Strings.Doc.App_NoValue;

			string alias;
			// The stored alias is applied before the PropertyChanged handler is attached, so
			// loading it does not write it back to storage.
			if (m_Snapshot.Parent.Parent.AliasStorageDefault.TryGet(m_Bssid, out alias))
			{
				NameViewModel.Name = alias;
				NameViewModel.IsBold = true;
			}
			NameViewModel.MaxNameLength = 32;
			// Renaming is allowed only when the alias-creation feature is available, and that
			// depends on whether the project is a sample.
			NameViewModel.CanRenamePostDelegate = (() => Root.Default.UsingFeature(FeatureOptions.CreateSurveyProjectAliasCreation(m_Snapshot.Parent.Parent.IsSample)));

			NameViewModel.ToolTipText = GetTextForToolTip();

			NameViewModel.PropertyChanged += NameViewModel_PropertyChanged;
			m_Snapshot.CheckedBssids.Changed += CheckedBssids_Changed;
		}

		/// <summary>
		/// Repeated calls do nothing once the flag is set.
		/// </summary>
		public void Dispose()
		{
			if (!m_IsDisposed)
			{
				m_IsDisposed = true;

				NameViewModel.PropertyChanged -= NameViewModel_PropertyChanged;
				m_Snapshot.CheckedBssids.Changed -= CheckedBssids_Changed;

				m_Main = null;
				m_Prototype = null;
			}
		}

		public void UpdateAlias()
		{
			// The handler is detached while the stored alias is applied, so this refresh does not
			// write it back to storage. If no alias is stored, the current name is left unchanged.
			NameViewModel.PropertyChanged -= NameViewModel_PropertyChanged;

			string alias;
			if (m_Snapshot.Parent.Parent.AliasStorageDefault.TryGet(m_Bssid, out alias))
			{
				NameViewModel.Name = alias;
				NameViewModel.IsBold = true;
			}

			RaisePropertyChangedEvent("Alias");

			NameViewModel.ToolTipText = GetTextForToolTip();

			NameViewModel.PropertyChanged += NameViewModel_PropertyChanged;
		}

		protected override bool CanSetCheckState(bool state)
		{
			// Checking asks the feature gate with the current checked count plus one. For example,
			// with 4 BSSIDs checked it asks about 5. Unchecking is always allowed.
			if (state)
			{
				bool isSample = m_Main.Snapshot?.Parent.Parent.IsSample ?? false;
				return Root.Default.UsingFeature(FeatureOptions.CreateSurveyAccessPointCheck(isSample, m_Main.Snapshot.CheckedBssids.Count + 1));
			}
			else
			{
				return true;
			}
		}

		private string GetTextForToolTip()
		{
			string ssid = m_Prototype.IsHidden ? Resources.Strings.Doc.App_HiddenSsid : m_Prototype.Ssid;
			string bssid = m_Prototype.Bssid == Mac.Default ? Resources.Strings.Doc.App_NoValue : m_Prototype.Bssid.ToString();
			string vendor = (m_Snapshot.Parent.Parent.Platform == PlatformType.Noname) || (m_Prototype.Bssid == Mac.Default) ? Resources.Strings.Doc.App_NoValue : m_Prototype.Bssid.VendorName;
			string phy = m_Snapshot.Parent.Parent.Platform == PlatformType.Noname || m_Prototype.Bssid == Mac.Default ? Resources.Strings.Doc.App_NoValue : PhyTypeHelpers.Format(m_Prototype.PhyTypes, Resources.Strings.Doc.App_NoValue);
			string security = m_Snapshot.Parent.Parent.Platform == PlatformType.Noname || m_Prototype.Bssid == Mac.Default ? Resources.Strings.Doc.App_NoValue : SecurityTypeHelpers.Format(m_Prototype.SecurityTypes, Resources.Strings.Doc.App_NoValue);
			string channelInfo = m_Snapshot.Parent.Parent.Platform == PlatformType.Noname || m_Prototype.Bssid == Mac.Default ? Resources.Strings.Doc.App_NoValue : m_Prototype.Channel.GetChannelFormatted() + " (" + BandTypeHelpers.Format(m_Prototype.Channel.Band, Resources.Strings.Doc.App_GHz) + ", " + m_Prototype.Channel.GetWidthFormatted() + " " + Resources.Strings.Doc.App_MHz + ")";
			// The alias may be null here, unlike the Alias property, which substitutes the
			// placeholder.
			string alias = m_Snapshot.Parent.Parent.AliasStorageDefault.Get(m_Prototype.Bssid);

			return Utils.GetTextForAccessPointToolTip(ssid, bssid, vendor, phy, security, channelInfo, alias);
		}

		public void UpdateTreeViewElementAvailability(VisualizationType type)
		{
			// The element is enabled only when the chosen visualization can be drawn for this
			// access point.
			IsEnabled = Painter.IsVisualizationAvailableForAccessPointDescription(m_Snapshot, m_Bssid, type);
		}

		protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
		{
			base.OnPropertyChanged(args);

			if (args.PropertyName == "IsChecked")
			{
				// An indeterminate (null) check state is stored as unchecked.
				m_Snapshot.SetOrRemoveCheckState(m_Bssid, IsChecked.HasValue && IsChecked.Value);
			}
		}

		private void NameViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
		{
			var nameViewModel = sender as AppEditableNameViewModel;

			if (nameViewModel != null)
			{
				if (args.PropertyName == "Name")
				{
					// A blank name, or one equal to the original, counts as removing the alias.
					// The name is reset, the bold styling is cleared and the stored alias is
					// forgotten.
					if (string.IsNullOrWhiteSpace(nameViewModel.Name) || (nameViewModel.Name == m_OriginName))
					{
						nameViewModel.Name = m_OriginName;
						nameViewModel.IsBold = false;
						m_Snapshot.Parent.Parent.AliasStorageDefault.Forget(m_Bssid);
					}
					else if (nameViewModel.Name != m_Snapshot.Parent.Parent.AliasStorageDefault.Get(m_Bssid))
					{
						nameViewModel.IsBold = true;
						m_Snapshot.Parent.Parent.AliasStorageDefault.Set(m_Bssid, nameViewModel.Name);
					}
					RaisePropertyChangedEvent("Alias");
					// The tooltip is rebuilt because it includes the alias.
					NameViewModel.ToolTipText = GetTextForToolTip();
				}
			}
		}

		private void CheckedBssids_Changed(object sender, ObservableOperationEventArgs<Mac> args)
		{
		}

		private bool m_IsDisposed;

		private SurveyAccessPointListViewModel m_Main;
		private string m_OriginName;
		private Snapshot m_Snapshot;
		private Mac m_Bssid;
		private AccessPointDescription m_Prototype;
		private bool m_IsHighlighted;
		private string m_Value;
	}
}
