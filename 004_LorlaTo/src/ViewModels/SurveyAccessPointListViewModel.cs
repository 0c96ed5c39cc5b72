/*
 * Turns a survey snapshot's access point descriptions into a two-level tree of group and access
 * point view models for display. Groups are keyed by the chosen grouping mode, and a separate
 * user-defined custom mode has its own groups. UpdateRootElement rebuilds the whole tree and is
 * called whenever the snapshot, the grouping mode or the custom groups change. The class is also
 * the comparer that orders tree elements by the current sorting rule. It keeps the highlighted
 * element in step with the snapshot's current access point description in both directions. It
 * shares a live list of descriptions with a ChannelsViewModel and limits how many access points
 * may be checked through feature checks.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using System.Windows.Input;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Resources.Strings;
using LorlaTo.Core;
using LorlaTo.BaseConfiguration;

namespace LorlaTo.ViewModels
{
	/// <summary>
	/// Passes itself to the root, group and element view models it creates, and supplies the
	/// ordering rule for those elements through the explicit Compare implementation below.
	/// </summary>
	public class SurveyAccessPointListViewModel : BaseFramework.ViewModels.ViewModel, IComparer<TreeElementViewModel>
	{
		#region Variables

		/// <summary>
		/// Source of all tree content; the Snapshot setter attaches and detaches this class's event
		/// handlers whenever it is replaced.
		/// </summary>
		private LorlaTo.Core.Data.Survey.Snapshot m_Snapshot;

		private SurveyRootElementViewModel m_RootElement;

		/// <summary>
		/// An element highlight here is mirrored into the snapshot's AccessPointDescriptionCurrent,
		/// and changes to that property are mirrored back here.
		/// </summary>
		private TreeElementViewModel m_HighlightedElement;

		/// <summary>
		/// Starts as BySsid, and the Snapshot setter falls back to BySsid when the new snapshot
		/// does not resolve the feature for the current mode.
		/// </summary>
		private AccessPointGroupType m_AccessPointGroupTypeCurrent;

		/// <summary>
		/// Only refilled while in Custom mode; the same instance is wrapped by every read of
		/// TargetCustomGroupNames.
		/// </summary>
		private readonly ObservableCollection<string> m_TargetGroupNames;

		/// <summary>
		/// Replaced as a whole when either its sort key or its direction changes, never modified in
		/// place.
		/// </summary>
		private BaseFramework.Controls.SortingRule<SurveyAccessPointSortingType> m_SurveyAccessPointSortingRuleCurrent;

		/// <summary>
		/// The same list instance is handed to the ChannelsViewModel in the constructor, so it is
		/// always cleared and refilled in place and never reassigned.
		/// </summary>
		private readonly List<AccessPointDescription> m_AccessPointDescriptions;
		private readonly ChannelsViewModel m_ChannelsViewModel;

		#endregion

		#region Events

		/// <summary>
		/// Raised when the tree's item selection changes, once at the end of a bulk channel
		/// selection, and after SelectAvailableCommand changes check states.
		/// </summary>
		public event System.EventHandler SelectionChanged;

		#endregion

		#region Properties

		/// <summary>
		/// Order matters in the setter: old handlers and shared data are dropped first, the new
		/// snapshot is wired in, the grouping mode is validated, and only then is the tree rebuilt
		/// and the highlight restored.
		/// </summary>
		public LorlaTo.Core.Data.Survey.Snapshot Snapshot
		{
			get => this.m_Snapshot;
			set
			{
				if (this.m_Snapshot != value)
				{
					if (this.m_Snapshot != null)
					{
						var iOldSnapshot = this.m_Snapshot;
						iOldSnapshot.DataPointsUpdated -= this.Snapshot_DataPointsUpdated;
						((BaseFramework.Core.Notifying)iOldSnapshot).PropertyChanged -=this.Snapshot_PropertyChanged;
						// The list is cleared rather than replaced because the ChannelsViewModel
						// holds a reference to this exact instance.
						this.m_AccessPointDescriptions.Clear();
						this.m_ChannelsViewModel.Snapshot = null;
					}
					this.m_Snapshot = value;
					if (this.m_Snapshot != null)
					{
						this.m_ChannelsViewModel.Snapshot = this.m_Snapshot;
						var iSnapshot = this.m_Snapshot;
						// Copies the descriptions into the shared list so the channels view sees
						// them without getting a new list.
						foreach (var description in iSnapshot.AccessPointDescriptions.Values)
						{
							this.m_AccessPointDescriptions.Add(description);
						}

						((BaseFramework.Core.Notifying)iSnapshot).PropertyChanged += this.Snapshot_PropertyChanged;
						iSnapshot.DataPointsUpdated += this.Snapshot_DataPointsUpdated;
					}

					this.RaisePropertyChangedEvent("Snapshot");
					this.m_ChannelsViewModel.Refresh();
					// BySsid is never re-checked here. Any other mode must be allowed for the new
					// snapshot, otherwise the code falls back to BySsid.
					if (this.AccessPointGroupTypeCurrent != AccessPointGroupType.BySsid)
					{
						// A null snapshot is treated as not a sample when the feature option is
						// built.
						if (!Root.Default.IsFeatureResolved(FeatureOptions.CreateSurveyAccessPointGroupingEdit(this.m_Snapshot?.Parent.Parent.IsSample ?? false, (int)this.AccessPointGroupTypeCurrent)))
						{
							// Writes the field directly instead of using the
							// AccessPointGroupTypeCurrent setter, so the rebuild below runs only
							// once and UsingFeature is not called; both dependent property names
							// are raised by hand.
							this.m_AccessPointGroupTypeCurrent = AccessPointGroupType.BySsid;
							this.RaisePropertyChangedEvent("AccessPointGroupTypeCurrent");
							this.RaisePropertyChangedEvent("AccessPointGroupTypeValue");
						}
					}
					// The rebuild comes after the grouping fallback so the tree is built with the
					// final mode.
					this.UpdateRootElement();
					// The old elements were replaced by the rebuild, so the highlight is looked up
					// again in the new tree; a null snapshot or description leaves nothing
					// highlighted.
					this.UpdateHighlightedElement(this.m_Snapshot?.AccessPointDescriptionCurrent);
				}
			}
		}

		public SurveyRootElementViewModel RootElement
		{
			get => this.m_RootElement;
			// Each new root is subscribed for selection changes. The old one is unsubscribed
			// before it is disposed, so a disposed root cannot raise SelectionChanged.
			private set
			{
				if (this.m_RootElement != value)
				{
					if (this.m_RootElement != null)
					{
						this.m_RootElement.ItemSelectionChanged -= this.RootElement_ItemSelectionChanged;
						this.m_RootElement.Dispose();
					}

					this.m_RootElement = value;

					if (this.m_RootElement != null)
					{
						this.m_RootElement.ItemSelectionChanged += this.RootElement_ItemSelectionChanged;
					}
					this.RaisePropertyChangedEvent("RootElement");
				}
			}
		}

		public TreeElementViewModel HighlightedElement
		{
			get => this.m_HighlightedElement;
			set
			{
				// Null is a valid value and removes the highlight. Assigning the element that is
				// already highlighted does nothing, which also stops a repeat assignment coming
				// back through Snapshot_PropertyChanged.
				if (this.m_HighlightedElement != value) //allow to set null
				{
					switch (this.m_HighlightedElement)
					{
						case SurveyAccessPointGroupViewModel oSurveyAccessPointGroupViewModel:
							oSurveyAccessPointGroupViewModel.IsHighlighted = false;
							break;
						case SurveyAccessPointGroupElementViewModel oSurveyAccessPointGroupElementViewModel:
							oSurveyAccessPointGroupElementViewModel.IsHighlighted = false;
							// Unhighlighting an access point element also clears the current
							// description on that element's own snapshot, which may be an old
							// snapshot after a swap.
							oSurveyAccessPointGroupElementViewModel.Snapshot.AccessPointDescriptionCurrent = null;
							break;
					}
					this.m_HighlightedElement = value;
					switch (this.m_HighlightedElement)
					{
						case SurveyAccessPointGroupViewModel oSurveyAccessPointGroupViewModel:
							oSurveyAccessPointGroupViewModel.IsHighlighted = true;
							break;
						case SurveyAccessPointGroupElementViewModel oSurveyAccessPointGroupElementViewModel:
							oSurveyAccessPointGroupElementViewModel.IsHighlighted = true;
							// An access point highlight pushes the element's Prototype into its
							// snapshot as the current description; group highlights leave the
							// snapshot untouched.
							oSurveyAccessPointGroupElementViewModel.Snapshot.AccessPointDescriptionCurrent = oSurveyAccessPointGroupElementViewModel.Prototype;
							break;
					}

					this.RaisePropertyChangedEvent("HighlightedElement");
				}
			}
		}

		public ICommand ResetHighlightStateCommand
		{
			// A new command object is created on every read. It clears the highlight through the
			// setter, so the snapshot's current description is cleared too.
			get { return BaseFramework.ViewModels.Cmd.Create(()=>this.HighlightedElement = null); }
		}

		public AccessPointGroupType AccessPointGroupTypeCurrent
		{
			get => this.m_AccessPointGroupTypeCurrent;
			set
			{
				//Do not add new enum types without modifying FeatureOptions class
				if (!System.Enum.IsDefined(typeof(AccessPointGroupType), value) || value == AccessPointGroupType.ByChannelWidth)
					throw new BaseFramework.Core.Exceptions.PropertyAssignmentException(value, "AccessPointGroupTypeCurrent");

				// UsingFeature is only consulted when the value actually differs. If it returns
				// false the assignment is silently ignored, and the tree and notifications stay as
				// they were.
				if (this.m_AccessPointGroupTypeCurrent != value &&
					Root.Default.UsingFeature(FeatureOptions.CreateSurveyAccessPointGroupingEdit(this.m_Snapshot?.Parent.Parent.IsSample ?? false, (int)value)))
				{
					this.m_AccessPointGroupTypeCurrent = value;
					this.RaisePropertyChangedEvent("AccessPointGroupTypeCurrent");
					this.RaisePropertyChangedEvent("AccessPointGroupTypeValue");
					this.UpdateRootElement();
				}
			}
		}

		/// <summary>
		/// Builds a label of the form "&lt;group by text&gt; &lt;mode name&gt;"; a mode with no
		/// case here yields the group-by text followed by a single space.
		/// </summary>
		public string AccessPointGroupTypeValue
		{
			get
			{
				var temp = string.Empty;
				switch (this.m_AccessPointGroupTypeCurrent)
				{
					case AccessPointGroupType.Custom:
						temp = Doc.App_AccessPointGroupType_Custom;
						break;
					case AccessPointGroupType.BySsid:
						temp = Doc.App_AccessPointGroupType_BySsid;
						break;
					case AccessPointGroupType.ByVendor:
						temp = Doc.App_AccessPointGroupType_ByVendor;
						break;
					case AccessPointGroupType.ByChannel:
						temp = Doc.App_AccessPointGroupType_ByChannel;
						break;
					case AccessPointGroupType.ByBand:
						temp = Doc.App_AccessPointGroupType_ByBand;
						break;
					case AccessPointGroupType.ByPhyTypes:
						temp = Doc.App_AccessPointGroupType_ByPhyTypes;
						break;
					case AccessPointGroupType.BySecurity:
						temp = Doc.App_AccessPointGroupType_BySecurity;
						break;
				}
				return Doc.App_GroupBy + " " + temp;
			}
		}

		public ICommand AddCustomGroupCommand
		{
			get
			{
				return BaseFramework.ViewModels.Cmd.Create(() =>
				{
					// Uses the snapshot without a null check. The default name is passed through
					// GetRevisedName together with all existing group names, so the new group's
					// name differs from theirs.
					var oAccessPointGroup = new AccessPointGroup(this.m_Snapshot
						, LorlaTo.Core.Data.Helpers.GetRevisedName(DocHelper.GetDefaultUserAccessPointGroupName(), this.m_Snapshot.AccessPointGroups.Select(o => o.Name), false, null, false, 32));
					this.m_Snapshot.AccessPointGroups.Add(oAccessPointGroup);
					// Only in Custom grouping is the new, empty group added to the tree, so only
					// then does the lookup below find it to rename.
					this.UpdateRootElement();
					//we want to make the tile editable only after update the root element
					var oElement = this.m_RootElement.Items.FirstOrDefault(o => o.NameViewModel.Name == oAccessPointGroup.Name);
					if (oElement != null)
						oElement.NameViewModel.IsRenameEnabled = true;
				});
			}
		}

		/// <summary>
		/// Each read builds a new read-only wrapper over the same collection, so bindings still see
		/// later Clear and Add calls.
		/// </summary>
		public ReadOnlyObservableCollection<string> TargetCustomGroupNames { get => new ReadOnlyObservableCollection<string>(this.m_TargetGroupNames); }

		public ICommand MoveCheckedAccessPointsToCustomGroupCommand
		{
			get
			{
				// The command parameter is the target group name. A name that matches no custom
				// group, such as the Ungrouped label, removes the checked BSSIDs from every custom
				// group.
				return BaseFramework.ViewModels.Cmd.Create<string>(target =>
					{
						var oMacs = new List<Mac>(this.m_Snapshot.AccessPointDescriptions.Count);
						// Casts every tree item to the concrete group and element types; an
						// IsChecked of null counts as unchecked.
						foreach (SurveyAccessPointGroupViewModel oSurveyAccessPointGroupViewModel in this.m_RootElement.Items)
							foreach (SurveyAccessPointGroupElementViewModel oSurveyAccessPointGroupElementViewModel in oSurveyAccessPointGroupViewModel.Items)
								if (oSurveyAccessPointGroupElementViewModel.IsChecked.HasValue && oSurveyAccessPointGroupElementViewModel.IsChecked.Value)
									oMacs.Add(oSurveyAccessPointGroupElementViewModel.Prototype.Bssid);

						this.MoveToGroup(oMacs, target);
						// Rebuilt after the move so elements appear under their new groups; this
						// also clears any highlight.
						UpdateRootElement();

					}, target => {
						// The command can run only while at least one element anywhere in the tree
						// is fully checked.
						foreach (SurveyAccessPointGroupViewModel oSurveyAccessPointGroupViewModel in this.m_RootElement.Items)
							foreach (SurveyAccessPointGroupElementViewModel oSurveyAccessPointGroupElementViewModel in oSurveyAccessPointGroupViewModel.Items)
								if (oSurveyAccessPointGroupElementViewModel.IsChecked.HasValue && oSurveyAccessPointGroupElementViewModel.IsChecked.Value)
									return true;

						return false;
					});
			}
		}

		public SurveyAccessPointSortingType SurveyAccessPointSortingTypeCurrent
		{
			get => this.m_SurveyAccessPointSortingRuleCurrent.Sort;
			set
			{
				if (this.m_SurveyAccessPointSortingRuleCurrent.Sort != value)
				{
					// A new rule keeps the current direction and swaps only the sort key; the tree
					// is then asked to refresh its items so Compare sees the new rule.
					this.m_SurveyAccessPointSortingRuleCurrent = new BaseFramework.Controls.SortingRule<SurveyAccessPointSortingType>(value, this.m_SurveyAccessPointSortingRuleCurrent.Direction);
					this.RaisePropertyChangedEvent("SurveyAccessPointSortingTypeCurrent");
					this.RootElement?.RefreshItems();
				}
			}
		}

		public BaseFramework.Controls.SortingDirectionType SurveyAccessPointSortingDirectionTypeCurrent
		{
			get => this.m_SurveyAccessPointSortingRuleCurrent.Direction;
			set
			{
				if (this.m_SurveyAccessPointSortingRuleCurrent.Direction != value)
				{
					// A new rule keeps the current sort key and swaps only the direction; the tree
					// is then asked to refresh its items so Compare sees the new rule.
					this.m_SurveyAccessPointSortingRuleCurrent = new BaseFramework.Controls.SortingRule<SurveyAccessPointSortingType>(this.m_SurveyAccessPointSortingRuleCurrent.Sort, value);
					this.RaisePropertyChangedEvent("SurveyAccessPointSortingDirectionTypeCurrent");
					this.RootElement?.RefreshItems();
				}
			}
		}
		

		public ICommand SelectAvailableCommand
		{
			get
			{
				return BaseFramework.ViewModels.Cmd.Create(() =>
				{					
					// Available
					List<string> profiles;
					// A failure to read profiles is logged as a warning and treated as having no
					// profiles, so only open networks count as available.
					try
					{
						// A missing adapter service also leaves profiles null through the
						// null-conditional call.
						profiles = WlanServiceManagement.AdapterServiceManagementCurrent?.GetProfiles();
					}
					catch (System.Exception oException)
					{
						profiles = null;
						Root.Default.Debug.Log(BaseFramework.Core.Diagnostics.ImportanceType.Warning, oException);
					}
					if (this.m_Snapshot != null)
					{
						var iOldSnapshot = this.m_Snapshot;
						var availableDescriptions = new List<AccessPointDescription>();
						foreach (var oDescription in iOldSnapshot.AccessPointDescriptions.Values)
						{
							// An access point is available when its security type equals Open or
							// when its SSID matches a stored profile name exactly.
							if (oDescription.SecurityTypes == SecurityType.Open || (profiles != null && profiles.Contains(oDescription.Ssid)))
							{
								availableDescriptions.Add(oDescription);
							}
						}

						//validate feature
						if (Root.Default.UsingFeature(FeatureOptions.CreateSurveyAccessPointCheck(iOldSnapshot.Parent.Parent.IsSample, availableDescriptions.Count)))
						{
							// We need to change "uncheck" flag for currect snapshot for NOT EXISTENT access points (Snapshot.SetOrRemoveCheckState method_implementation)
							// but we need to uncheck ONLY existent access points (SetSnapshotCheckStateCommand method_implementation)
							this.RootElement.ItemSelectionChanged -= RootElement_ItemSelectionChanged;

							foreach (var bssidDescription in iOldSnapshot.AccessPointDescriptions.Values)
							{
								// Every description is set checked or unchecked; available ones
								// are checked and all others are unchecked, including ones checked
								// before.
								iOldSnapshot.SetOrRemoveCheckState(bssidDescription.Bssid, availableDescriptions.Contains(bssidDescription));
							}

							this.RootElement.ItemSelectionChanged += RootElement_ItemSelectionChanged;

							this.OnSelectionChanged(System.EventArgs.Empty);
						}
					}
				});
			}
		}

		/// <summary>
		/// The ChannelsViewModel exists for the lifetime of this object and follows whichever
		/// snapshot is current.
		/// </summary>
		public ChannelsViewModel ChannelsViewModel => m_ChannelsViewModel;

		#endregion

		#region Constructor

		/// <summary>
		/// Starts with no snapshot, BySsid grouping and an ascending BySsid sort. Ends with a
		/// rebuild so RootElement is an empty, non-null tree from the start, which the handlers
		/// that use RootElement without a null check depend on.
		/// </summary>
		public SurveyAccessPointListViewModel()
		{
			this.m_Snapshot = null;
			this.m_RootElement = null;
			this.m_HighlightedElement = null;
			this.m_AccessPointGroupTypeCurrent = AccessPointGroupType.BySsid;
			this.m_TargetGroupNames = new ObservableCollection<string>();
			this.m_SurveyAccessPointSortingRuleCurrent = new BaseFramework.Controls.SortingRule<SurveyAccessPointSortingType>(SurveyAccessPointSortingType.BySsid, BaseFramework.Controls.SortingDirectionType.Ascending);
			this.m_AccessPointDescriptions = new List<AccessPointDescription>();
			// The channels view model gets the shared description list and asks this class,
			// through the three events, before and around bulk selections.
			this.m_ChannelsViewModel = new ChannelsViewModel(this.m_AccessPointDescriptions);
			this.m_ChannelsViewModel.CanSelect += this.ChannelsViewModel_CanSelect;
			this.m_ChannelsViewModel.BeginSelect += this.ChannelsViewModel_BeginSelect;
			this.m_ChannelsViewModel.EndSelect += this.ChannelsViewModel_EndSelect;
			// Subscribes to the shared settings instance so group unit names follow the
			// visualization type.
			AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
			this.UpdateRootElement();
		}

		#endregion

		#region Misc

		/// <summary>
		/// Builds a map from group name to element view models, applies mode-specific grouping
		/// rules, converts each entry into a group view model, then replaces the root and refreshes
		/// unit names, move targets and element availability. With no snapshot the result is an
		/// empty tree.
		/// </summary>
		public void UpdateRootElement()
		{
			var oAccessPointGroupViewModels = new Dictionary<string, List<SurveyAccessPointGroupElementViewModel>>();
			if (this.m_Snapshot != null)
			{
				var iSnapshot = this.m_Snapshot;
				// Fill new models

				var checkedCount = 0;
				foreach (var accessPointDescription in iSnapshot.AccessPointDescriptions.Values)
				{
					// The group key depends on the mode. For example, ByChannel gives the
					// channel's base number with the formatted band in parentheses. An unknown
					// band goes to the Unknown group, and all hidden networks share one group in
					// BySsid mode.
					var groupName =             this.m_AccessPointGroupTypeCurrent switch
					{
						AccessPointGroupType.Custom => this.GetGroupNameForCustomGroupType(iSnapshot, accessPointDescription.Bssid),
						AccessPointGroupType.BySsid => accessPointDescription.IsHidden ? Doc.App_AccessPointGroupDefaultName_HiddenSsid : accessPointDescription.Ssid,
						AccessPointGroupType.ByVendor => accessPointDescription.Bssid.VendorName ?? Doc.App_AccessPointGroupDefaultName_UnknownVendor,
						AccessPointGroupType.ByChannel => accessPointDescription.Channel.Band != BandType.Unknown
							? string.Format("{0} ({1})", accessPointDescription.Channel.BaseNumber, accessPointDescription.Channel.Band.Format(Doc.App_GHz))
							: Doc.App_AccessPointGroupDefaultName_Unknown,
						AccessPointGroupType.ByBand => accessPointDescription.Channel.Band != BandType.Unknown
							? accessPointDescription.Channel.Band.Format(Doc.App_GHz)
							: Doc.App_AccessPointGroupDefaultName_Unknown,
						AccessPointGroupType.ByPhyTypes => accessPointDescription.PhyTypes.Format(Doc.App_AccessPointGroupDefaultName_Unknown),
						AccessPointGroupType.BySecurity => accessPointDescription.SecurityTypes.Format(Doc.App_AccessPointGroupDefaultName_Unknown),
						_ => string.Empty,
					};
					// In BySsid mode the group already carries the SSID, so elements show only the
					// BSSID, or a no-value text when the BSSID is default; other modes show "SSID
					// / BSSID", or just the SSID when the BSSID is default.
					var actualName = accessPointDescription.IsHidden ? Doc.App_HiddenSsid : accessPointDescription.Ssid;
					var vmName = this.m_AccessPointGroupTypeCurrent switch
					{
						AccessPointGroupType.Custom or
						AccessPointGroupType.ByVendor or
						AccessPointGroupType.ByChannel or
						AccessPointGroupType.ByBand or
						AccessPointGroupType.ByPhyTypes or
						AccessPointGroupType.BySecurity
							=> accessPointDescription.Bssid.IsDefault ? actualName : string.Format("{0} / {1}", actualName, accessPointDescription.Bssid),
						AccessPointGroupType.BySsid => accessPointDescription.Bssid.IsDefault ? Doc.App_NoValue : accessPointDescription.Bssid.ToString(),
						_ => string.Empty,
					};

					// Groups are created the first time a key is met, with room for every
					// description.
					if (!oAccessPointGroupViewModels.TryGetValue(groupName, out var oAccessPointElementViewModels))
					{
						oAccessPointElementViewModels = new List<SurveyAccessPointGroupElementViewModel>(iSnapshot.AccessPointDescriptions.Count);
						oAccessPointGroupViewModels.Add(groupName, oAccessPointElementViewModels);
					}

					// Checked BSSIDs are accepted in enumeration order while the feature allows
					// one more. For example, if the feature accepts counts up to three and five
					// are checked, the first three are kept and the last two are removed from the
					// snapshot's CheckedBssids for good.
					if (iSnapshot.CheckedBssids.Contains(accessPointDescription.Bssid))
					{
						//check feature
						if (Root.Default.IsFeatureResolved(FeatureOptions.CreateSurveyAccessPointCheck(iSnapshot.Parent.Parent.IsSample, checkedCount + 1)))
						{
							++checkedCount;
						}
						else
						{
							iSnapshot.CheckedBssids.Remove(accessPointDescription.Bssid);
						}
					}

					var iSurveyAccessPointGroupElementViewModel = new SurveyAccessPointGroupElementViewModel(this, vmName, iSnapshot, accessPointDescription.Bssid);
					iSurveyAccessPointGroupElementViewModel.NameViewModel.CanRename = true;
					oAccessPointElementViewModels.Add(iSurveyAccessPointGroupElementViewModel);
				}

				// In BySsid mode, every SSID with a single access point is moved into a shared
				// Ungrouped group. Groups left empty, including Ungrouped if nothing moved, are
				// then dropped.
				if (this.m_AccessPointGroupTypeCurrent == AccessPointGroupType.BySsid)
				{
					// Move single models to ungrouped

					var oGroupName = Doc.App_AccessPointGroupDefaultName_Ungrouped;
					if (!oAccessPointGroupViewModels.TryGetValue(oGroupName, out var oUnGroups))
					{
						oUnGroups = new List<SurveyAccessPointGroupElementViewModel>(iSnapshot.AccessPointDescriptions.Count);
						oAccessPointGroupViewModels.Add(oGroupName, oUnGroups);
					}
					foreach (var temp in oAccessPointGroupViewModels)
					{
						if (temp.Value.Count == 1)
						{
							var oDesc = temp.Value[0].Prototype;
							// The single element is disposed and rebuilt with a "SSID / BSSID"
							// name, because inside Ungrouped the SSID is no longer shown by the
							// group.
							temp.Value[0].Dispose();
							var actualName = oDesc.IsHidden ? Doc.App_HiddenSsid : oDesc.Ssid;
							var oName = oDesc.Bssid.IsDefault ? actualName : string.Format("{0} / {1}", actualName, oDesc.Bssid);
							var iSurveyAccessPointGroupElementViewModel = new SurveyAccessPointGroupElementViewModel(this, oName, iSnapshot, oDesc.Bssid);
							iSurveyAccessPointGroupElementViewModel.NameViewModel.CanRename = true;
							oUnGroups.Add(iSurveyAccessPointGroupElementViewModel);
							temp.Value.RemoveAt(0); //release AccessPointGroupElementViewModel.Prototype reference
						}
					}
					// Keys are collected first and removed afterwards, because removing entries
					// from a Dictionary while enumerating it throws.
					var emptyGroups = new List<string>(oAccessPointGroupViewModels.Count);
					foreach (var temp in oAccessPointGroupViewModels)
					{
						if(temp.Value.Count == 0)
							emptyGroups.Add(temp.Key);
					}
					foreach (var name in emptyGroups)
					{
						oAccessPointGroupViewModels.Remove(name);
					}
				}
				else if (this.m_AccessPointGroupTypeCurrent == AccessPointGroupType.Custom)
				{
					//add new empty custom groups
					foreach (var o in iSnapshot.AccessPointGroups)
						if (!oAccessPointGroupViewModels.TryGetValue(o.Name, out var oAccessPointElementViewModels))
						{
							oAccessPointElementViewModels = new List<SurveyAccessPointGroupElementViewModel>(iSnapshot.AccessPointDescriptions.Count);
							oAccessPointGroupViewModels.Add(o.Name, oAccessPointElementViewModels);
						}
				}
			}

			// Convert to models

			var oSurveyAccessPointGroupViewModels = new List<SurveyAccessPointGroupViewModel>(oAccessPointGroupViewModels.Count);
			foreach (var oAccessPointGroupViewModel in oAccessPointGroupViewModels)
			{
				SurveyAccessPointGroupViewModel oSurveyAccessPointGroupViewModel;
				// Every custom key came from a group name in the snapshot, so First finds a group;
				// only these bound groups can be renamed and removed, and the Ungrouped entry
				// stays a plain named group.
				if (this.m_AccessPointGroupTypeCurrent == AccessPointGroupType.Custom && oAccessPointGroupViewModel.Key != Doc.App_AccessPointGroupDefaultName_Ungrouped)
				{
					oSurveyAccessPointGroupViewModel = new SurveyAccessPointGroupViewModel(this,
						this.m_Snapshot.AccessPointGroups.First(m => m.Name == oAccessPointGroupViewModel.Key), oAccessPointGroupViewModel.Value, this);
					// Renaming a custom group refreshes the list of move targets.
					oSurveyAccessPointGroupViewModel.NameViewModel.PropertyChanged += this.NameViewModel_PropertyChanged;
					oSurveyAccessPointGroupViewModel.RemoveRequested += this.Group_RemoveRequested;
				}
				else
				{
					oSurveyAccessPointGroupViewModel = new SurveyAccessPointGroupViewModel(this, oAccessPointGroupViewModel.Key, oAccessPointGroupViewModel.Value, this);
				}

				oSurveyAccessPointGroupViewModels.Add(oSurveyAccessPointGroupViewModel);
			}

			// Clear highlightings for remove group and access point

			this.HighlightedElement = null;

			// Assigning through the setter disposes the previous root and subscribes the new one.
			this.RootElement = new SurveyRootElementViewModel(this, oSurveyAccessPointGroupViewModels, this);

			// These steps walk the new root's items, so they must run after it is assigned.
			this.AdjustAccessPointGroupUnitNames();
			this.UpdateTargetGroupNames();

			this.UpdateTreeViewElementAvailability();
		}

		/// <summary>
		/// Updates every element for the current visualization type, and each group after its own
		/// elements.
		/// </summary>
		public void UpdateTreeViewElementAvailability()
		{
			var iVisualizationType = LorlaTo.AppSettings.Default.SurveyVisualizationTypeCurrent;
			if (this.m_RootElement != null)
				foreach (SurveyAccessPointGroupViewModel oRootItem in this.m_RootElement.Items)
				{
					foreach (SurveyAccessPointGroupElementViewModel oGroupItem in oRootItem.Items)
					{
						oGroupItem.UpdateTreeViewElementAvailability(iVisualizationType);
					}

					oRootItem.UpdateTreeViewElementAvailability();
				}
		}

		/// <summary>
		/// Counts only elements that are enabled and fully checked; a missing root gives false.
		/// </summary>
		public bool IsAnyAvailableElementChecked()
		{
			if (this.m_RootElement == null)
				return false;

			return this.m_RootElement.Items.Any(group =>
				group.Items.Any(item => item.IsEnabled && item.IsChecked.HasValue && item.IsChecked.Value));
		}

		/// <summary>
		/// Every item in every group is cast to the access point element type before its alias is
		/// updated.
		/// </summary>
		public void UpdateAliases()
		{
			if (this.m_RootElement != null)
				foreach (SurveyAccessPointGroupViewModel oRootItem in this.m_RootElement.Items)
				{
					foreach (var oGroupItem in oRootItem.Items)
					{
						((SurveyAccessPointGroupElementViewModel)oGroupItem).UpdateAlias();
					}
				}
		}

		#endregion

		#region Helper - Custom Groups

		/// <summary>
		/// The first custom group listing the BSSID wins; a BSSID in no custom group falls back to
		/// the Ungrouped label.
		/// </summary>
		private string GetGroupNameForCustomGroupType(LorlaTo.Core.Data.Survey.Snapshot snapshot, Mac bssid)
		{
			var oGroupName = Doc.App_AccessPointGroupDefaultName_Ungrouped;
			foreach (var oCustomGroup in snapshot.AccessPointGroups)
			{
				if (oCustomGroup.Bssids.Contains(bssid))
				{
					oGroupName = oCustomGroup.Name;
					break;
				}
			}

			return oGroupName;
		}

		#endregion

		/// <summary>
		/// Every group gets the unit name of the parameter behind the current visualization type;
		/// this needs a non-null root, which the constructor provides.
		/// </summary>
		private void AdjustAccessPointGroupUnitNames()
		{
			var iParameter = AccessPointParameters.GetParameterTypeUnitName(LorlaTo.AppSettings.Default.SurveyVisualizationTypeCurrent.GetParameterType());

			foreach (SurveyAccessPointGroupViewModel accesspointGroup in this.m_RootElement.Items)
			{
				accesspointGroup.UnitName = iParameter;
			}
		}

		private void UpdateTargetGroupNames()
		{
			var iSnapshot = this.m_Snapshot;
			// Outside Custom mode or without a snapshot, the collection keeps its earlier
			// contents.
			if (iSnapshot != null && this.m_AccessPointGroupTypeCurrent == AccessPointGroupType.Custom)
			{
				this.m_TargetGroupNames.Clear();
				foreach (var oCustomGroup in iSnapshot.AccessPointGroups)
				{
					this.m_TargetGroupNames.Add(oCustomGroup.Name);
				}
				// Ungrouped is always offered last as a target, after the custom group names.
				this.m_TargetGroupNames.Add(Doc.App_AccessPointGroupDefaultName_Ungrouped);
			}
		}

		/// <summary>
		/// Takes the BSSID out of every group not named target and adds it once to each group that
		/// is. For example, a null target or the Ungrouped label matches no group, so the BSSID
		/// ends up in no custom group.
		/// </summary>
		public void MoveToGroup(Mac bssid, string target = null)
		{
			foreach (var oGroup in this.m_Snapshot.AccessPointGroups)
			{
				if (oGroup.Name != target)
				{
					oGroup.Bssids.Remove(bssid);
				}
				else if (!oGroup.Bssids.Contains(bssid))
				{
					oGroup.Bssids.Add(bssid);
				}
			}
		}

		/// <summary>
		/// Applies the single move to each BSSID in turn; this updates only the groups, and the
		/// caller must rebuild the tree.
		/// </summary>
		public void MoveToGroup(IEnumerable<Mac> bssids, string target = null)
		{
			foreach (var oMac in bssids)
				MoveToGroup(oMac, target);
		}

		#region IComparer<TreeElementViewModel> Implementation

		int IComparer<TreeElementViewModel>.Compare(TreeElementViewModel origin, TreeElementViewModel target)
		{
			int retult;

			// Groups are always ordered by name with the case-insensitive alphanumeric comparer,
			// whatever the sort key; only the direction applies.
			if (origin is SurveyAccessPointGroupViewModel oOriginAccessPointGroupViewModel &&
				target is SurveyAccessPointGroupViewModel oTargetAccessPointGroupViewModel)
			{
				retult = LorlaTo.Core.AlphaNumericStringComparer.IgnoreCaseComparer.Compare(oOriginAccessPointGroupViewModel.NameViewModel.Name, oTargetAccessPointGroupViewModel.NameViewModel.Name);
				if (this.m_SurveyAccessPointSortingRuleCurrent.Direction == BaseFramework.Controls.SortingDirectionType.Descending)
				{
					retult *= -1;
				}
			}
			else if (
				origin is SurveyAccessPointGroupElementViewModel oOriginAccessPointViewModel &&
				target is SurveyAccessPointGroupElementViewModel oTargetAccessPointViewModel)
			{
				switch (this.m_SurveyAccessPointSortingRuleCurrent.Sort)
				{
					case SurveyAccessPointSortingType.ByBssid:
						// BSSIDs are compared through their string conversion using the current
						// culture.
						retult = System.StringComparer.CurrentCulture.Compare((string)oOriginAccessPointViewModel.Prototype.Bssid, (string)oTargetAccessPointViewModel.Prototype.Bssid);
						break;
					case SurveyAccessPointSortingType.ByVendor:
						retult = System.StringComparer.CurrentCulture.Compare(oOriginAccessPointViewModel.Prototype.Bssid.VendorName, oTargetAccessPointViewModel.Prototype.Bssid.VendorName);
						break;
					case SurveyAccessPointSortingType.ByChannel:
						retult = oOriginAccessPointViewModel.Prototype.Channel.CompareTo(oTargetAccessPointViewModel.Prototype.Channel);
						break;
					case SurveyAccessPointSortingType.ByChannelWidth:
						retult = oOriginAccessPointViewModel.Prototype.Channel.Width.CompareTo(oTargetAccessPointViewModel.Prototype.Channel.Width);
						break;
					case SurveyAccessPointSortingType.ByBand:
						{
							var oBand = oOriginAccessPointViewModel.Prototype.Channel.Band;
							retult = oBand.CompareTo(oTargetAccessPointViewModel.Prototype.Channel.Band);
						}
						break;
					case SurveyAccessPointSortingType.ByPhyTypes:
						retult = oOriginAccessPointViewModel.Prototype.PhyTypes.CompareTo(oTargetAccessPointViewModel.Prototype.PhyTypes);
						break;
					case SurveyAccessPointSortingType.BySecurity:
						retult = oOriginAccessPointViewModel.Prototype.SecurityTypes.CompareTo(oTargetAccessPointViewModel.Prototype.SecurityTypes);
						break;
					case SurveyAccessPointSortingType.ByRssi:
						// Signal values compare the maximum recorded for each access point, looked
						// up by parameter type in MaxValues.
						retult = oOriginAccessPointViewModel.Prototype.MaxValues[AccessPointParameterType.Rssi].CompareTo(
							oTargetAccessPointViewModel.Prototype.MaxValues[AccessPointParameterType.Rssi]);
						break;
					case SurveyAccessPointSortingType.ByNoise:
						retult = oOriginAccessPointViewModel.Prototype.MaxValues[AccessPointParameterType.Noise].CompareTo(
							oTargetAccessPointViewModel.Prototype.MaxValues[AccessPointParameterType.Noise]);
						break;
					case SurveyAccessPointSortingType.BySnr:
						retult = oOriginAccessPointViewModel.Prototype.MaxValues[AccessPointParameterType.Snr].CompareTo(
							oTargetAccessPointViewModel.Prototype.MaxValues[AccessPointParameterType.Snr]);
						break;
					case SurveyAccessPointSortingType.ByTime:
						retult = oOriginAccessPointViewModel.Prototype.Time.CompareTo(oTargetAccessPointViewModel.Prototype.Time);
						break;
					// A sort key with no case here makes every pair equal, so the SSID and BSSID
					// tie-breaks decide the order.
					default:
						retult = 0;
						break;
				}

				// Ties fall back to SSID and then BSSID, so equal keys still sort in a fixed
				// order.
				if (retult == 0)
				{
					retult = System.StringComparer.CurrentCulture.Compare(oOriginAccessPointViewModel.Prototype.Ssid, oTargetAccessPointViewModel.Prototype.Ssid);
					if (retult == 0)
					{
						retult = System.StringComparer.CurrentCulture.Compare((string)oOriginAccessPointViewModel.Prototype.Bssid, (string)oTargetAccessPointViewModel.Prototype.Bssid);
					}
				}

				// The direction is applied after the tie-breaks, so descending order also reverses
				// the SSID and BSSID ordering.
				if (this.m_SurveyAccessPointSortingRuleCurrent.Direction == BaseFramework.Controls.SortingDirectionType.Descending)
				{
					retult *= -1;
				}
			}
			else
			{
				// Mixed or null pairs: a non-null origin with a null target gives 1 - 0 = 1, so
				// nulls sort first; two nulls or a group paired with an element give 0.
				retult = System.Convert.ToInt32(origin != null) - System.Convert.ToInt32(target != null);
			}

			return retult;
		}

		#endregion

		#region AccessPointDescriptionCurrent Support

		/// <summary>
		/// Finds the first element whose Prototype is the same object as the description, then
		/// highlights it, or clears the highlight when none matches or description is null.
		/// </summary>
		private void UpdateHighlightedElement(AccessPointDescription description = null)
		{
			SurveyAccessPointGroupElementViewModel oFoundAccessPointGroupElementViewModel = null;
			if(description != null)
				foreach (SurveyAccessPointGroupViewModel oAccessPointGroupViewModel in this.m_RootElement.Items)
				{
					foreach (SurveyAccessPointGroupElementViewModel oAccessPointGroupElementViewModel in oAccessPointGroupViewModel.Items)
					{
						if (oAccessPointGroupElementViewModel.Prototype == description)
						{
							oFoundAccessPointGroupElementViewModel = oAccessPointGroupElementViewModel;
							break;
						}
					}

					if (oFoundAccessPointGroupElementViewModel != null)
					{
						break;
					}
				}

			this.HighlightedElement = oFoundAccessPointGroupElementViewModel; //can be null
		}

		#endregion

		#region Event Handling

		private void OnSelectionChanged(System.EventArgs args)
		{
			this.SelectionChanged?.Invoke(this, args);
		}

		private void ChannelsViewModel_CanSelect(object sender, CanSelectByOptionEventArgs args)
		{
			// A bulk channel selection is allowed only with a snapshot loaded and only if the
			// feature accepts the requested count.
			args.IsAllowed = this.m_Snapshot != null
				&& Root.Default.UsingFeature(FeatureOptions.CreateSurveyAccessPointCheck(this.m_Snapshot.Parent.Parent.IsSample, args.Count));
		}

		private void ChannelsViewModel_BeginSelect(object sender, System.EventArgs args)
		{
			// Detaches the tree handler so per-item changes during a bulk selection do not each
			// raise SelectionChanged.
			this.RootElement.ItemSelectionChanged -= RootElement_ItemSelectionChanged;
		}

		private void ChannelsViewModel_EndSelect(object sender, System.EventArgs args)
		{
			// Must follow BeginSelect; otherwise the handler is attached twice and every later
			// selection change raises SelectionChanged twice.
			this.RootElement.ItemSelectionChanged += RootElement_ItemSelectionChanged;
			this.OnSelectionChanged(System.EventArgs.Empty);
		}

		private void AppSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
		{
			if (sender is AppSettings appsettings)
				switch (args.PropertyName)
				{
					// Only the visualization type matters here, because it sets the unit name on
					// each group.
					case "SurveyVisualizationTypeCurrent":
						this.AdjustAccessPointGroupUnitNames();
						break;
				}
		}

		private void Snapshot_PropertyChanged(object sender, BaseFramework.Core.NotifyingPropertyChangedEventArgs args)
		{
			if (sender is LorlaTo.Core.Data.Survey.Snapshot iSnapshot)
				switch (args.PropertyName)
				{
					case "AccessPointDescriptionCurrent":
						// Keeps the tree highlight in step when the current description changes on
						// the snapshot.
						this.UpdateHighlightedElement(iSnapshot.AccessPointDescriptionCurrent);
						break;
				}
		}

		private void Snapshot_DataPointsUpdated(object sender, System.EventArgs args)
		{
			// Refilled in place because the channels view holds this list; the tree itself is not
			// rebuilt on data updates.
			this.m_AccessPointDescriptions.Clear();
			this.m_AccessPointDescriptions.AddRange(this.m_Snapshot.AccessPointDescriptions.Values);
			this.m_ChannelsViewModel.Refresh();
		}

		private void RootElement_ItemSelectionChanged(object sender, System.EventArgs args)
		{
			this.OnSelectionChanged(System.EventArgs.Empty);
		}

		private void NameViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
		{
			// Only a change to a group's Name changes the move targets.
			if (sender is AppEditableNameViewModel && args.PropertyName == "Name")
				this.UpdateTargetGroupNames();
		}

		private void Group_RemoveRequested(object sender, System.EventArgs args)
		{
			if (sender is SurveyAccessPointGroupViewModel oModel)
			{
				//move existing AP to Ungrouped
				var oExistingCustomGroup = this.m_Snapshot.AccessPointGroups.FirstOrDefault(o => o.Name == oModel.NameViewModel.Name);
				if (oExistingCustomGroup != null)
				{
					// Copies the BSSIDs first because MoveToGroup removes them from this same
					// group's collection while the copy is being walked; the null target leaves
					// them in no group.
					MoveToGroup(new List<Mac>(oExistingCustomGroup.Bssids));
					this.m_Snapshot.AccessPointGroups.Remove(oExistingCustomGroup);
					// Rebuilt after removal so the group disappears and its access points show as
					// Ungrouped.
					UpdateRootElement();
				}
			}
		}

		#endregion
	}
}
