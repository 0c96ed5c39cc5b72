/*
 * Presents one group of access point leaves as a tree node with a tri-state check box, a sorted
 * view of its leaves, a renamable name and a unit label for the current visualization. A group
 * either wraps an AccessPointGroup prototype, which allows renaming and removal, or is built from
 * a bare name without one. Checking and unchecking edit the checked BSSID list of the parent's
 * project, and UpdateIsChecked recomputes the group's tri-state value and count from its leaves.
 * The group acts as the comparer of its own collection view, subscribes to the prototype, its name
 * view model and the static app settings, and undoes these subscriptions in Dispose.
 */
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Controls;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.Resources.Strings;
using LorlaTo.Root;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace LorlaTo.ViewModels {
	/// <summary>Group view model.</summary>
	/// <seealso cref="BaseFramework.ViewModels.ViewModel" />
	/// <seealso cref="System.Collections.IComparer" />
	/// <seealso cref="System.IDisposable" />
	public class TreeGroupViewModel : ViewModel, IComparer, IDisposable {
		private bool m_IsDisposed;
		private readonly TreeViewModel m_Parent;
		/// <summary>
		/// Null for a group built from a name only; RemoveCommand, renaming and prototype name
		/// syncing act only when it is set.
		/// </summary>
		private readonly AccessPointGroup m_Prototype;
		private readonly RenamableViewModel m_NameViewModel;
		/// <summary>
		/// Tri-state: true when every leaf is checked, false when none is, null when only some are.
		/// </summary>
		private bool? m_IsChecked;
		private bool m_IsExpanded;
		private bool m_IsEnabled;
		private bool m_IsCurrent;
		/// <summary>
		/// The group owns these leaves and disposes each one in Dispose.
		/// </summary>
		private readonly List<TreeLeafViewModel> m_Leafs;
		private readonly ListCollectionView m_Items;
		private SortingRule<AccessPointSortingType> m_SortingRule;
		private int m_CheckedItemsCount;
		private string m_UnitName;

		/// <summary>Gets the parent.</summary>
		/// <value>The parent.</value>
		public TreeViewModel Parent { get { return m_Parent; } }
		/// <summary>Gets the name view model.</summary>
		/// <value>The name view model.</value>
		public RenamableViewModel NameViewModel { get { return m_NameViewModel; } }
		/// <summary>Gets the is checked.</summary>
		/// <value>The is checked.</value>
		public bool? IsChecked { get { return m_IsChecked; } private set { if (m_IsChecked != value) { m_IsChecked = value; RaisePropertyChangedEvent("IsChecked"); } } }
		/// <summary>Gets or sets the is expanded.</summary>
		/// <value>The is expanded.</value>
		public bool IsExpanded { get { return m_IsExpanded; } set { if (m_IsExpanded != value) { m_IsExpanded = value; RaisePropertyChangedEvent("IsExpanded"); } } }
		/// <summary>Gets the is enabled.</summary>
		/// <value>The is enabled.</value>
		public bool IsEnabled { get { return m_IsEnabled; } private set { if (m_IsEnabled != value) { m_IsEnabled = value; RaisePropertyChangedEvent("IsEnabled"); } } }
		/// <summary>Gets or sets a value indicating whether this instance is current.</summary>
		/// <value><c>true</c> if this instance is current; otherwise, <c>false</c>.</value>
		public bool IsCurrent { get { return m_IsCurrent; } set { if (m_IsCurrent != value) { m_IsCurrent = value; RaisePropertyChangedEvent("IsCurrent"); } } }
		/// <summary>Gets the toggle command.</summary>
		/// <value>The toggle command.</value>
		public ICommand ToggleCommand {
			get {
				return Cmd.Create((() => {
					if (!m_IsDisposed) {
						// A partly checked group (null) counts as unchecked here, so toggling it
						// checks every leaf.
						SetIsChecked(!(m_IsChecked ?? false));
						m_Parent.Current = this;
					}
				}), (() => {
					return !m_IsDisposed;
				}));
			}
		}
		/// <summary>Gets the copy group name command.</summary>
		/// <value>The copy group name command.</value>
		public ICommand CopyGroupNameCommand {
			get {
				return Cmd.Create((() => {
					if (!m_IsDisposed) {
						try {
							// Clipboard access can throw when another process holds the clipboard,
							// so errors are logged rather than raised.
							Clipboard.SetDataObject(m_NameViewModel.Name, false);
						} catch (Exception ex) {
							Default.Debug.Log(BaseFramework.Core.Diagnostics.ImportanceType.Error, ex, "Clipboard error.");
						}
					}
				}), (() => {
					return !m_IsDisposed;
				}));
			}
		}
		/// <summary>Gets the remove command.</summary>
		/// <value>The remove command.</value>
		public ICommand RemoveCommand {
			get {
				return Cmd.Create((() => {
					if (!m_IsDisposed && m_Prototype != null) {
						// The BSSIDs are copied with ToList, so the list handed over does not
						// depend on the group's own collection while they are moved to the null
						// target.
						m_Parent.MoveToGroup(m_Prototype.Bssids.ToList(), null);
						// The group leaves the project only after its BSSIDs have been moved out,
						// and the root element is refreshed afterwards.
						m_Parent.Parent.Prototype.AccessPointGroups.Remove(m_Prototype);
						m_Parent.UpdateRootElement();
					}
				}), (() => {
					return !m_IsDisposed && m_Prototype != null;
				}));
			}
		}
		/// <summary>Gets the leafs.</summary>
		/// <value>The leafs.</value>
		public IEnumerable<TreeLeafViewModel> Leafs { get { return m_Leafs; } }
		/// <summary>Gets the items.</summary>
		/// <value>The items.</value>
		public ListCollectionView Items { get { return m_Items; } }
		/// <summary>Gets or sets the sorting rule.</summary>
		/// <value>The sorting rule.</value>
		public SortingRule<AccessPointSortingType> SortingRule { get { return m_SortingRule; } set { if (m_SortingRule != value) { m_SortingRule = value; RaisePropertyChangedEvent("SortingRule"); m_Items.CustomSort = this; } } }
		/// <summary>Gets the checked items count.</summary>
		/// <value>The checked items count.</value>
		public int CheckedItemsCount { get { return m_CheckedItemsCount; } private set { if (m_CheckedItemsCount != value) { m_CheckedItemsCount = value; RaisePropertyChangedEvent("CheckedItemsCount"); } } }
		/// <summary>Gets the name of the unit.</summary>
		/// <value>The name of the unit.</value>
		public string UnitName { get { return m_UnitName; } private set { if (m_UnitName != value) { m_UnitName = value; RaisePropertyChangedEvent("UnitName"); } } }

		/// <summary>Initializes a new instance of the <see cref="TreeGroupViewModel" /> class.</summary>
		/// <param name="parent">The parent.</param>
		/// <param name="name">The name.</param>
		/// <param name="items">The items.</param>
		/// <param name="rule">The rule.</param>
		/// <exception cref="BaseFramework.Core.Exceptions.ParameterException">parent
		/// or
		/// name
		/// or
		/// items</exception>
		public TreeGroupViewModel(TreeViewModel parent, string name, IEnumerable<TreeLeafViewModel> items, SortingRule<AccessPointSortingType> rule) : base() {
			if (parent == null) {
				throw new ParameterException("parent", parent);
			}
			if (name == null) {
				throw new ParameterException("name", name);
			}
			if (items == null || items.Any((o => {
				return o == null;
			}))) {
				throw new ParameterException("items", items);
			}
			m_IsDisposed = false;
			m_Parent = parent;
			// Without a prototype, CanRename stays unset and no prototype or rename handlers are
			// attached.
			m_Prototype = null;
			m_NameViewModel = new RenamableViewModel(name) {
				HasToolTip = false
			};
			m_IsChecked = false;
			m_IsExpanded = true;
			m_IsEnabled = true;
			m_IsCurrent = false;
			m_Leafs = new List<TreeLeafViewModel>(items);
			// The default view wraps m_Leafs, so sorting happens in the view while the list keeps
			// its order.
			m_Items = (ListCollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(m_Leafs);
			m_SortingRule = rule;
			m_CheckedItemsCount = 0;
			m_UnitName = string.Empty;
			AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
			// Assigning CustomSort makes the view sort the leaves through Compare; the SortingRule
			// setter assigns it again so the new rule is applied.
			m_Items.CustomSort = this;
			UpdateIsChecked();
			UpdateUnitName();
		}

		/// <summary>Initializes a new instance of the <see cref="TreeGroupViewModel" /> class.</summary>
		/// <param name="parent">The parent.</param>
		/// <param name="group">The group.</param>
		/// <param name="items">The items.</param>
		/// <param name="rule">The rule.</param>
		/// <exception cref="BaseFramework.Core.Exceptions.ParameterException">parent
		/// or
		/// group
		/// or
		/// items</exception>
		public TreeGroupViewModel(TreeViewModel parent, AccessPointGroup group, IEnumerable<TreeLeafViewModel> items, SortingRule<AccessPointSortingType> rule) : base() {
			if (parent == null) {
				throw new ParameterException("parent", parent);
			}
			if (group == null) {
				throw new ParameterException("group", group);
			}
			if (items == null || items.Any((o => {
				return o == null;
			}))) {
				throw new ParameterException("items", items);
			}
			m_IsDisposed = false;
			m_Parent = parent;
			// With a prototype present, the name follows the prototype's Name changes, and user
			// renames are validated before they are written back.
			m_Prototype = group;
			m_NameViewModel = new RenamableViewModel(group.Name) {
				CanRename = true,
				HasToolTip = false
			};
			m_IsChecked = false;
			m_IsExpanded = true;
			m_IsEnabled = true;
			m_IsCurrent = false;
			m_Leafs = new List<TreeLeafViewModel>(items);
			m_Items = (ListCollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(m_Leafs);
			m_SortingRule = rule;
			m_CheckedItemsCount = 0;
			m_UnitName = string.Empty;
			m_Prototype.PropertyChanged += Prototype_PropertyChanged;
			m_NameViewModel.Renamed += NameViewModel_Renamed;
			AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
			m_Items.CustomSort = this;
			UpdateIsChecked();
			UpdateUnitName();
		}

		/// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
		public void Dispose() {
			// The flag makes repeated Dispose calls do nothing and disables the commands
			// afterwards.
			if (!m_IsDisposed) {
				// AppSettings.Default is static, and its event would keep this instance reachable
				// until the handler is removed.
				AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
				if (m_Prototype != null) {
					m_NameViewModel.Renamed -= NameViewModel_Renamed;
					m_Prototype.PropertyChanged -= Prototype_PropertyChanged;
				}
				foreach (TreeLeafViewModel item in m_Leafs) {
					item.Dispose();
				}
				m_IsDisposed = true;
			}
		}

		/// <summary>
		/// This method never assigns m_IsChecked; it only adds or removes leaf BSSIDs in the
		/// project's checked list.
		/// </summary>
		private void SetIsChecked(bool state) {
			if (m_IsChecked != state) {
				if (state) {
					// Only BSSIDs of leaves not yet checked are collected, so nothing already in
					// the list is added twice.
					List<Mac> toAdd = m_Leafs.Where((o => {
						return !o.IsChecked;
					})).Select((o => {
						return o.Prototype.Bssid;
					})).ToList();
					// The feature check gets the count the list would reach, for example 3 checked
					// plus 4 to add gives 7; if it refuses, nothing is added.
					if (Default.Features.AccessPointView(true, m_Parent.Parent.Prototype.Parent.Parent.IsSample, m_Parent.Parent.Prototype.CheckedBssids.Count + toAdd.Count)) {
						m_Parent.Parent.Prototype.CheckedBssids.AddRange(toAdd);
					} else {
						// When the check is refused, the value is unchanged but the change event
						// is raised anyway, so a bound check box reads the old state again.
						RaisePropertyChangedEvent("IsChecked");
					}
				} else {
					List<Mac> toRemove = m_Leafs.Where((o => {
						return o.IsChecked;
					})).Select((o => {
						return o.Prototype.Bssid;
					})).ToList();
					m_Parent.Parent.Prototype.CheckedBssids.RemoveRange(toRemove);
				}
			}
		}

		/// <summary>Updates the is checked.</summary>
		public void UpdateIsChecked() {
			// Starting from true means a view with no leaves ends with IsChecked true and a count
			// of zero.
			bool isAllChecked = true;
			bool isSomeChecked = false;
			int checkedCount = 0;
			// This loop walks the collection view rather than m_Leafs.
			foreach (TreeLeafViewModel item in m_Items) {
				isAllChecked &= item.IsChecked;
				isSomeChecked |= item.IsChecked;
				if (item.IsChecked) {
					checkedCount++;
				}
			}
			// For 3 leaves with 1 checked, isAllChecked is false and isSomeChecked is true, giving
			// null with a count of 1.
			IsChecked = isAllChecked ? true : isSomeChecked ? (bool?)null : false;
			CheckedItemsCount = checkedCount;
		}

		/// <summary>Compares the specified origin.</summary>
		/// <param name="origin">The origin.</param>
		/// <param name="target">The target.</param>
		/// <returns></returns>
		public int Compare(object origin, object target) {
			int result;
			TreeLeafViewModel originLeaf = origin as TreeLeafViewModel;
			if (originLeaf != null) {
				TreeLeafViewModel targetLeaf = target as TreeLeafViewModel;
				if (targetLeaf != null) {
					int cmp;
					// Sorting types without a case compare as equal, so their order comes from the
					// SSID and BSSID tie-breaks alone.
					switch (m_SortingRule.Sort) {
					default: {
						cmp = 0;
						break;
					}
					case AccessPointSortingType.Bssid: {
						cmp = StringComparer.CurrentCulture.Compare((string)originLeaf.Prototype.Bssid, (string)targetLeaf.Prototype.Bssid);
						break;
					}
					case AccessPointSortingType.VendorName: {
						cmp = StringComparer.CurrentCulture.Compare(originLeaf.Prototype.Bssid.VendorName, targetLeaf.Prototype.Bssid.VendorName);
						break;
					}
					case AccessPointSortingType.ChannelNumber: {
						cmp = originLeaf.Prototype.Channel.CompareTo(targetLeaf.Prototype.Channel);
						break;
					}
					case AccessPointSortingType.ChannelWidth: {
						cmp = originLeaf.Prototype.Channel.Width.CompareTo(targetLeaf.Prototype.Channel.Width);
						break;
					}
					case AccessPointSortingType.ChannelBand: {
						cmp = originLeaf.Prototype.Channel.Band.CompareTo(targetLeaf.Prototype.Channel.Band);
						break;
					}
					case AccessPointSortingType.ChannelStandard: {
						cmp = originLeaf.Prototype.PhyTypes.CompareTo(targetLeaf.Prototype.PhyTypes);
						break;
					}
					case AccessPointSortingType.ChannelSecurity: {
						cmp = originLeaf.Prototype.SecurityTypes.CompareTo(targetLeaf.Prototype.SecurityTypes);
						break;
					}
					case AccessPointSortingType.SignalLevelMaximum: {
						// The MaxValues lookups for signal level, SNR and SINR each use their own
						// parameter type as the key.
						cmp = originLeaf.Prototype.MaxValues[AccessPointParameterType.SignalLevel].CompareTo(targetLeaf.Prototype.MaxValues[AccessPointParameterType.SignalLevel]);
						break;
					}
					case AccessPointSortingType.SignalToNoiseRatioMaximum: {
						cmp = originLeaf.Prototype.MaxValues[AccessPointParameterType.SignalToNoiseRatio].CompareTo(targetLeaf.Prototype.MaxValues[AccessPointParameterType.SignalToNoiseRatio]);
						break;
					}
					case AccessPointSortingType.SignalToInterferenceAndNoiseRatioMaximum: {
						cmp = originLeaf.Prototype.MaxValues[AccessPointParameterType.SignalToInterferenceAndNoiseRatio].CompareTo(targetLeaf.Prototype.MaxValues[AccessPointParameterType.SignalToInterferenceAndNoiseRatio]);
						break;
					}
					case AccessPointSortingType.Time: {
						cmp = originLeaf.Prototype.Time.CompareTo(targetLeaf.Prototype.Time);
						break;
					}
					}
					result = cmp;
					// Ties are broken by SSID and then by BSSID text, so leaves with equal keys
					// still get a fixed order.
					if (result == 0) {
						result = StringComparer.CurrentCulture.Compare(originLeaf.Prototype.Ssid, targetLeaf.Prototype.Ssid);
						if (result == 0) {
							result = StringComparer.CurrentCulture.Compare((string)originLeaf.Prototype.Bssid, (string)targetLeaf.Prototype.Bssid);
						}
					}
					// Descending negates the whole result, tie-breaks included, so the full order
					// is reversed.
					result = ((m_SortingRule.Direction == SortingDirectionType.Descending) ? -result : result);
					return result;
				}
			}
			// Used when either value is not a leaf: a null origin against a non-null target gives
			// 0 − 1 = −1, so nulls sort first, and two non-leaf values give 0.
			result = (Convert.ToInt32(origin != null) - Convert.ToInt32(target != null));
			return result;
		}

		/// <summary>Updates the is enabled.</summary>
		public void UpdateIsEnabled() {
			// The group is enabled if at least one leaf is enabled, so an empty group is disabled.
			IsEnabled = m_Leafs.Any((o => {
				return o.IsEnabled;
			}));
		}

		private void UpdateUnitName() {
			// The unit follows the parameter type of the current survey visualization, and
			// AppSettings_PropertyChanged calls this again whenever that setting changes.
			UnitName = AccessPointParameters.GetParameterTypeUnitName(AppSettings.Default.SurveyVisualizationTypeCurrent.GetParameterType());
		}

		private void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args) {
			AccessPointGroup item = sender as AccessPointGroup;
			// Only Name changes are copied into the name view model; other prototype properties
			// are ignored here.
			if (item != null && args.PropertyName == "Name") {
				m_NameViewModel.Name = item.Name;
			}
		}

		private void NameViewModel_Renamed(object sender, EventArgs args) {
			RenamableViewModel item = sender as RenamableViewModel;
			if (item != null) {
				// Step one: if the typed name is not legal under the default rule, the legal form
				// replaces it and the handling stops.
				string rv = Naming.GetLegalFrom(item.Name, Naming.Rule.Default);
				if (!Naming.IsEquals(item.Name, rv)) {
					item.Name = rv;
					return;
				}
				// A blank name brings back the prototype's current name.
				if (string.IsNullOrWhiteSpace(item.Name)) {
					item.Name = m_Prototype.Name;
					return;
				}
				// Sibling group names are collected with this group's own entry replaced by null,
				// so keeping the current name is not a clash, and the Ungrouped label is reserved
				// as well.
				rv = Naming.Revise(item.Name, (from o in m_Prototype.Parent.AccessPointGroups
											  select ((o == m_Prototype) ? null : o.Name)).Append(Doc.Ungrouped), true, null, false, Naming.Rule.Default);
				if (!Naming.IsEquals(item.Name, rv)) {
					// On a clash the dialog offers the revised name; choosing the default button
					// accepts it, and any other choice restores the prototype's name.
					if (Default.Router.OpenDgBox(DgBox.GetNameAlreadyExistsErrorViewModel(rv)) == DgBoxButtonResult.Default) {
						item.Name = rv;
						return;
					}
					item.Name = m_Prototype.Name;
					return;
				}
				// The prototype is written and marked as changed with a UTC time only when the
				// accepted name differs from the name it already has.
				if (!Naming.IsEquals(m_Prototype.Name, rv)) {
					m_Prototype.Name = item.Name;
					m_Prototype.MarkAsChanged(DateTime.UtcNow);
				}
			}
		}

		private void AppSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args) {
			// Only a change to the current visualization type affects the unit name.
			if (sender is AppSettings && args.PropertyName == "SurveyVisualizationTypeCurrent") {
				UpdateUnitName();
			}
		}
	}
}
