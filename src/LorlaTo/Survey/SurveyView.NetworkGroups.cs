/*
 * Drives the survey-mode networks tree and its menus: tree checkboxes, the right-click menu on
 * tree nodes, the sidebar settings menu and the visualization-type menu. Network nodes carry an
 * AccessPointSnapshot in Tag, while group nodes have a null Tag and hold the network nodes as
 * children. Checkbox changes and bulk menu commands both end in SetSelectedNetworks, and the menu
 * commands also call UpdateSelectedNetworksCheckboxes to sync the tree. Custom-group and alias
 * edits change CurrentSnapshot in place, set HasChanges and then rebuild or retitle the tree. Paid
 * features are gated through KeyActivator.UsingFeature, and sample projects bypass some of those
 * gates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LorlaTo.Controls;
using LorlaTo.Core.Data;
using LorlaTo.Core.Policies;
using LorlaTo.Core.Survey;
using LorlaTo.Layout;
using LorlaTo.Localization;
using LorlaTo.Visual.Dialogs;
using MenuItem = LorlaTo.Controls.MenuItem;

namespace LorlaTo.Survey
{
	/// <summary>
	/// One of panels in survey mode.
	/// </summary>
	public partial class SurveyView : UserControl
	{
		/// <summary>
		/// Vetoes a checkbox change before it happens, either because the node cannot be checked or
		/// because the licensed network-count limit would be exceeded.
		/// </summary>
		private void NetworksTreeView_BeforeCheck(object sender, TreeViewCancelEventArgs args)
		{
			TreeView tv = sender as TreeView;
			if (tv != null)
			{
				// A node with no network and no children is an empty group, so checking it would
				// select nothing and is refused.
				if (args.Node.Tag == null && args.Node.Nodes.Count == 0)
				{
					args.Cancel = true;
					return;
				}

				// Counts the networks that would be checked: every child of the node being toggled
				// if it is a group, the toggled network itself, and every network already checked.
				// For example, toggling a group of 3 while 2 other networks are checked gives 5.
				// The count is taken the same way whether the node is being checked or unchecked.
				int requestedSelectedNegworksCount = 0;
				foreach (TreeNode group in tv.Nodes)
				{
					foreach (TreeNode node in group.Nodes)
					{
						if (group == args.Node || node == args.Node || node.Checked)
						{
							requestedSelectedNegworksCount++;
						}
					}
				}

				// Sample projects skip the limit. Otherwise UsingFeature decides whether the count
				// is allowed, and a false result cancels the change so the checkbox keeps its old
				// state.
				if (!App.Components.ProjectManagement.CurrentProject.IsSampleProject && !App.Components.KeyActivator.UsingFeature(AppFeatureType.NetworksSelectionCount, requestedSelectedNegworksCount))
				{
					args.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Only user-driven changes are handled here. WinForms raises AfterCheck with
		/// TreeViewAction.Unknown when Checked is set from code, so the cascading assignments below
		/// do not re-enter this logic.
		/// </summary>
		private void NetworksTreeView_AfterCheck(object sender, TreeViewEventArgs args)
		{
			if (args.Action != TreeViewAction.Unknown)
			{
				// A toggled group pushes its state down to every child network.
				foreach (TreeNode node in args.Node.Nodes)
				{
					if (node.Checked != args.Node.Checked)
					{
						node.Checked = args.Node.Checked;
					}
				}

				// The parent group ends up checked only when all of its children are checked.
				// Unchecking one network therefore unchecks its group, and checking the last
				// unchecked one checks it.
				if (args.Node.Parent != null)
				{
					bool areAllChildrenChecked = true;
					if (args.Node.Parent.Nodes.Count == 0)
					{
						areAllChildrenChecked = false;
					}
					else
					{
						foreach (TreeNode node in args.Node.Parent.Nodes)
						{
							if (!node.Checked)
							{
								areAllChildrenChecked = false;
								break;
							}
						}
					}
					if (args.Node.Parent.Checked != areAllChildrenChecked)
					{
						args.Node.Parent.Checked = areAllChildrenChecked;
					}
				}

				// The whole selection is rebuilt from every checked network node rather than
				// patched with the one change. Group nodes add nothing because only
				// AccessPointSnapshot tags are collected.
				List<Mac> selectedNetworks = new List<Mac>();
				foreach (TreeNode group in m_NetworksTreeView.Nodes)
				{
					foreach (TreeNode node in group.Nodes)
					{
						if (node.Checked)
						{
							AccessPointSnapshot ap = node.Tag as AccessPointSnapshot;
							if (ap != null)
							{
								selectedNetworks.Add(ap.Bssid);
							}
						}
					}
				}
				SetSelectedNetworks(selectedNetworks);
			}
		}

		/// <summary>
		/// Selects the node under the pointer on any button press. The hit area runs from the
		/// node's left edge to the full width of the tree, so clicking to the right of the text
		/// also selects the row. MouseDown fires before MouseClick, so the context menu built there
		/// sees the row that was clicked as SelectedNode.
		/// </summary>
		private void NetworksTreeView_MouseDown(object sender, MouseEventArgs args)
		{
			TreeNode node = m_NetworksTreeView.GetNodeAt(args.Location);
			// When no node is hit, the empty rectangle contains no point and the selection is left
			// unchanged.
			Rectangle boundsRect = node != null ? new Rectangle(node.Bounds.X, node.Bounds.Y, m_NetworksTreeView.Width - node.Bounds.X, node.Bounds.Height) : Rectangle.Empty;
			if (boundsRect.Contains(args.Location))
			{
				m_NetworksTreeView.SelectedNode = node;
			}
		}

		/// <summary>
		/// On right-click, builds a new context menu each time, with item enabled states derived
		/// from the current grouping type and SelectedNode.
		/// </summary>
		private void NetworksTreeView_MouseClick(object sender, MouseEventArgs args)
		{
			Control control = sender as Control;
			if (control != null && args.Button == MouseButtons.Right)
			{
				Dictionary<string, List<Mac>> customGroups = App.Components.ProjectManagement.CurrentSnapshot.CustomGroups;
				// The ungrouped entry is added first, so it heads the move-to submenu, followed by
				// the custom group names in dictionary order.
				List<string> customGroupNames = new List<string>(customGroups.Count + 1);
				// Always have UNGROUPED group
				customGroupNames.Add(Lang.SRV_UNGROUPED_GROUP_NAME);
				foreach (KeyValuePair<string, List<Mac>> customGroup in customGroups)
				{
					customGroupNames.Add(customGroup.Key);
				}

				// Menu
				ContextMenuStrip menu = new ContextMenuStrip();
				menu.ShowCheckMargin = false;
				menu.ShowImageMargin = false;

				MenuItem menuItem = new MenuItem();
				menuItem.Text = Lang.SRV_CMI_CHANGE_ALIAS;
				menuItem.Padding = new Padding(10, 2, 0, 2);
				// Changing an alias needs a selected network node, not a group node.
				menuItem.Enabled = m_NetworksTreeView.SelectedNode != null && m_NetworksTreeView.SelectedNode.Tag is AccessPointSnapshot;
				menuItem.Click += ChangeAlias_MenuItem_Click;
				menu.Items.Add(menuItem);
				menuItem = new MenuItem();
				menuItem.Text = Lang.SRV_CMI_CREATE_CUSTOM_GROUP;
				menuItem.Padding = new Padding(10, 2, 0, 2);
				menuItem.Enabled = m_GroupingType == GroupingType.Custom;
				menuItem.Click += AddCustomGroup_MenuItem_Click;
				menu.Items.Add(menuItem);
				menuItem = new MenuItem();
				menuItem.Text = Lang.SRV_CMI_RENAME_CUSTOM_GROUP;
				menuItem.Padding = new Padding(10, 2, 0, 2);
				// Renaming applies only to a group node under custom grouping. The ungrouped group
				// is excluded because its label is not a key in CustomGroups.
				menuItem.Enabled = m_GroupingType == GroupingType.Custom && m_NetworksTreeView.SelectedNode != null && m_NetworksTreeView.SelectedNode.Tag == null && m_NetworksTreeView.SelectedNode.Text != Lang.SRV_UNGROUPED_GROUP_NAME;
				menuItem.Click += RenameCustomGroup_MenuItem_Click;
				menu.Items.Add(menuItem);
				menuItem = new MenuItem();
				menuItem.Text = Lang.SRV_CMI_REMOVE_CUSTOM_GROUP;
				menuItem.Padding = new Padding(10, 2, 0, 2);
				menuItem.Enabled = m_GroupingType == GroupingType.Custom && m_NetworksTreeView.SelectedNode != null && m_NetworksTreeView.SelectedNode.Tag == null && m_NetworksTreeView.SelectedNode.Text != Lang.SRV_UNGROUPED_GROUP_NAME;
				menuItem.Click += RemoveCustomGroup_MenuItem_Click;
				menu.Items.Add(menuItem);
				// Sub-menu
				ContextMenuStrip customGroupMenu = new ContextMenuStrip();
				customGroupMenu.ShowImageMargin = false;
				customGroupMenu.ShowCheckMargin = false;
				foreach (string groupName in customGroupNames)
				{
					MenuItem customGroupMenuItem = new MenuItem();
					customGroupMenuItem.Text = groupName;
					customGroupMenuItem.Padding = new Padding(10, 2, 0, 2);
					// The group name travels in Tag to MoveNetworkToGroup_MenuItem_Click. The
					// ungrouped name is not a dictionary key, so choosing it only removes the
					// network from its current group.
					customGroupMenuItem.Tag = groupName;
					customGroupMenuItem.Click += MoveNetworkToGroup_MenuItem_Click;
					customGroupMenu.Items.Add(customGroupMenuItem);
				}

				menuItem = new MenuItem();
				menuItem.Text = Lang.SRV_CMI_MOVE_TO_CUSTOM_GROUP;
				menuItem.Padding = new Padding(10, 2, 0, 2);
				menuItem.Enabled = m_GroupingType == GroupingType.Custom && m_NetworksTreeView.SelectedNode != null && m_NetworksTreeView.SelectedNode.Tag is AccessPointSnapshot;
				menuItem.DropDown = customGroupMenu;
				menu.Items.Add(menuItem);

				// The menu appears only if at least one top-level item is enabled. For example,
				// with no selected node and a non-custom grouping, nothing is shown.
				bool showMenu = false;
				foreach (MenuItem mi in menu.Items)
				{
					if (mi.Enabled)
					{
						showMenu = true;
						break;
					}
				}
				if (showMenu)
				{
					menu.Show(control, args.Location);
				}
			}
		}

		/// <summary>
		/// Requires the alias feature and a selected network node. The cast relies on the menu item
		/// being enabled only for AccessPointSnapshot nodes.
		/// </summary>
		private void ChangeAlias_MenuItem_Click(object sender, EventArgs args)
		{
			MenuItem mi = sender as MenuItem;
			if (mi != null && App.Components.KeyActivator.UsingFeature(AppFeatureType.MenuChangeAlias))
			{
				AccessPointSnapshot ap = (AccessPointSnapshot)m_NetworksTreeView.SelectedNode.Tag;

				string oldValue;
				// It is possible that there is no aliased value for this AP, so no need to process result
				App.Components.ProjectManagement.CurrentSnapshot.AliasList.TryGetValue(ap.Bssid, out oldValue);

				InlineStringForm inputForm = new InlineStringForm(String.Format(Lang.SRV_TB_CAPT_NEW_ALIAS, ap.Bssid), Lang.SRV_TB_ALIAS);
				inputForm.CanBeEmpty = true;
				inputForm.Value = oldValue;

				if (inputForm.ShowDialog(this.ParentForm) == DialogResult.OK)
				{
					// The entered alias is trimmed. An empty result removes any stored alias, a
					// changed value overwrites the existing one, and a new value adds an entry.
					// Each real change marks the snapshot as changed.
					string alias = inputForm.Value.Trim();

					// Remove alias if empty
					if (String.IsNullOrEmpty(alias))
					{
						// Remove alias from list if present
						if (App.Components.ProjectManagement.CurrentSnapshot.AliasList.ContainsKey(ap.Bssid))
						{
							App.Components.ProjectManagement.CurrentSnapshot.AliasList.Remove(ap.Bssid);
							App.Components.ProjectManagement.CurrentSnapshot.HasChanges = true;
						}
						// Setting alias to null makes the title code below fall back to the SSID
						// or BSSID.
						alias = null;
					}
					// Change alias in list if present
					else if (App.Components.ProjectManagement.CurrentSnapshot.AliasList.ContainsKey(ap.Bssid))
					{
						App.Components.ProjectManagement.CurrentSnapshot.AliasList[ap.Bssid] = alias;
						App.Components.ProjectManagement.CurrentSnapshot.HasChanges = true;
					}
					// Add alias to list if not present
					else
					{
						App.Components.ProjectManagement.CurrentSnapshot.AliasList.Add(ap.Bssid, alias);
						App.Components.ProjectManagement.CurrentSnapshot.HasChanges = true;
					}

					// Change title
					TreeNode node = m_NetworksTreeView.SelectedNode;
					string title;
					// Under SSID grouping, a network inside a real SSID group shows only its alias
					// or BSSID, because the group already names the SSID. Everywhere else the
					// title is the alias, or the revised SSID, followed by " / " and the BSSID.
					// For example, alias "Lobby" gives "Lobby / " plus the BSSID.
					if (m_GroupingType == GroupingType.Ssid && m_NetworksTreeView.SelectedNode.Parent.Text != Lang.SRV_UNGROUPED_GROUP_NAME)
					{
						title = alias ?? ap.Bssid.ToString();
					}
					else
					{
						title = (alias ?? Localization.Utils.GetRevisedSsid(ap.Ssid)) + " / " + ap.Bssid;
					}
					node.Text = title;

					// Overlay images are refreshed after the alias change.
					m_SurveyWorkView.UpdateOverlayImages();
				}
			}
		}

		/// <summary>
		/// Asks for a new custom group name and keeps reopening the dialog until a group is added
		/// or the dialog is not confirmed with OK.
		/// </summary>
		private void AddCustomGroup_MenuItem_Click(object sender, EventArgs args)
		{
			MenuItem mi = sender as MenuItem;
			if (mi != null)
			{
				Snapshot snapshot = App.Components.ProjectManagement.CurrentSnapshot;
				List<Mac> list;
				DialogResult ret;

				string groupname = Lang.SRV_DEFAULT_CUSTOM_GROUP_NAME;
				bool askNextName;
				do
				{
					askNextName = true;

					InlineStringForm inputForm = new InlineStringForm(Lang.SRV_TB_CAPT_NEW_CUSTOM_GROUP, Lang.SRV_TB_GROUP_NAME);
					inputForm.Value = groupname;
					ret = inputForm.ShowDialog(this.ParentForm);
					groupname = inputForm.Value.Trim();

					if (ret == DialogResult.OK)
					{
						string groupnaneNext = groupname;
						int group_name_count_suffix = 0;
						// Finds the first free name by appending " (n)". For example, if "Group"
						// and "Group (1)" both exist, the result is "Group (2)". The ungrouped
						// label is treated as taken, so it can never become a key.
						while (snapshot.CustomGroups.ContainsKey(groupnaneNext) || groupnaneNext.Equals(Lang.SRV_UNGROUPED_GROUP_NAME))
						{
							groupnaneNext = $"{groupname} ({++group_name_count_suffix})";
						}

						// A free name is used at once. If a suffix was needed, the user confirms
						// the suffixed name; answering No reopens the dialog with the trimmed name
						// they typed.
						if (groupname.Equals(groupnaneNext) || MsgForm.ShowDialog(this.ParentForm, MsgForm.IconType.Question, Lang.SRV_MB_CAPT_CUSTOM_GROUP_NAME_EXISTS, String.Format(Lang.SRV_MB_CUSTOM_GROUP_NAME_EXISTS, groupname, groupnaneNext), MsgForm.ButtonsType.YesNo, false) == DialogResult.Yes)
						{
							list = new List<Mac>();
							snapshot.CustomGroups.Add(groupnaneNext, list);
							snapshot.HasChanges = true;
							// The tree is rebuilt so the new, empty group appears.
							UpdateTreeView(snapshot, null);
							askNextName = false;

						}
					}
					else
					{
						askNextName = false;
					}
				} while (askNextName);
			}
		}

		/// <summary>
		/// Renames the selected custom group. Cancelling the dialog, or keeping the old name, ends
		/// the loop without any change.
		/// </summary>
		private void RenameCustomGroup_MenuItem_Click(object sender, EventArgs args)
		{
			MenuItem mi = sender as MenuItem;
			if (mi != null)
			{

				Snapshot snapshot = App.Components.ProjectManagement.CurrentSnapshot;
				List<Mac> list;
				DialogResult ret;

				string groupname_old = m_NetworksTreeView.SelectedNode.Text;
				string groupname = groupname_old;
				bool askNextName;
				do
				{
					askNextName = true;
					InlineStringForm inputForm = new InlineStringForm(Lang.SRV_TB_CAPT_RENAME_CUSTOM_GROUP, Lang.SRV_TB_GROUP_NAME);
					inputForm.Value = groupname;
					ret = inputForm.ShowDialog(this.ParentForm);

					groupname = inputForm.Value.Trim();

					if (ret == DialogResult.OK && groupname != groupname_old)
					{
						string groupnaneNext = groupname;
						int group_name_count_suffix = 0;
						// Name clashes are resolved the same way as in
						// AddCustomGroup_MenuItem_Click, with " (n)" suffixes and the ungrouped
						// label reserved.
						while (snapshot.CustomGroups.ContainsKey(groupnaneNext) || groupnaneNext.Equals(Lang.SRV_UNGROUPED_GROUP_NAME))
						{
							groupnaneNext = $"{groupname} ({++group_name_count_suffix})";
						}

						if (groupname.Equals(groupnaneNext) || MsgForm.ShowDialog(this.ParentForm, MsgForm.IconType.Question, Lang.SRV_MB_CAPT_CUSTOM_GROUP_NAME_EXISTS, String.Format(Lang.SRV_MB_CUSTOM_GROUP_NAME_EXISTS, groupname, groupnaneNext), MsgForm.ButtonsType.YesNo, false) == DialogResult.Yes)
						{
							// The existing member list is moved to the new key, so group
							// membership is kept. The new key is known to be absent, so Add
							// succeeds, and only then is the old key removed.
							list = snapshot.CustomGroups[groupname_old];
							snapshot.CustomGroups.Add(groupnaneNext, list);
							snapshot.CustomGroups.Remove(groupname_old);
							snapshot.HasChanges = true;
							UpdateTreeView(snapshot, null);
							askNextName = false;
						}
					}
					else
					{
						askNextName = false;
					}
				} while (askNextName);
			}
		}

		/// <summary>
		/// Deletes the selected custom group's entry from CustomGroups. The ContainsKey guard makes
		/// this a no-op for labels that are not custom group keys.
		/// </summary>
		private void RemoveCustomGroup_MenuItem_Click(object sender, EventArgs args)
		{
			MenuItem mi = sender as MenuItem;
			if (mi != null)
			{
				Snapshot snapshot = App.Components.ProjectManagement.CurrentSnapshot;
				string groupname = m_NetworksTreeView.SelectedNode.Text;

				if (snapshot.CustomGroups.ContainsKey(groupname))
				{
					snapshot.CustomGroups.Remove(groupname);
					snapshot.HasChanges = true;
					UpdateTreeView(snapshot, null);
				}
			}
		}

		/// <summary>
		/// Moves the selected network into the group named by the clicked item. The cast relies on
		/// the move item being enabled only for network nodes.
		/// </summary>
		private void MoveNetworkToGroup_MenuItem_Click(object sender, EventArgs args)
		{
			MenuItem mi = sender as MenuItem;
			if (mi != null)
			{
				string groupname = mi.Tag as string;
				if (groupname != null)
				{
					Snapshot snapshot = App.Components.ProjectManagement.CurrentSnapshot;
					AccessPointSnapshot ap = (AccessPointSnapshot)m_NetworksTreeView.SelectedNode.Tag;
					bool treeviewUpdateRequired = false;

					// Remove from old group
					foreach (KeyValuePair<string, List<Mac>> item in snapshot.CustomGroups)
					{
						if (item.Value.Contains(ap.Bssid))
						{
							item.Value.Remove(ap.Bssid);
							treeviewUpdateRequired = true;
							break;
						}
					}

					// Move to new group
					List<Mac> selectedNetworks;
					// The target is added to only when it is a custom group key. Choosing the
					// ungrouped entry therefore leaves the network outside every group.
					if (snapshot.CustomGroups.TryGetValue(groupname, out selectedNetworks))
					{
						selectedNetworks.Add(ap.Bssid);
						treeviewUpdateRequired = true;
					}

					// The move sets snapshot.HasChanges, like the other custom-group
					// edits.
					if (treeviewUpdateRequired)
					{
						snapshot.HasChanges = true;
						UpdateTreeView(snapshot, null);
					}
				}
			}
		}

		/// <summary>
		/// Builds the sidebar settings menu with grouping choices, select and deselect all, and
		/// per-channel selection submenus, then shows it.
		/// </summary>
		private void ButtonSidebarSettings_Click(object sender, EventArgs args)
		{
			Control control = sender as Control;
			if (control != null)
			{
				List<(string, GroupingType)> sidebarGroupingOptions = new List<(string, GroupingType)>(7)
				{
					(Lang.SRV_MI_GROUP_BY_SSID, GroupingType.Ssid),
					(Lang.SRV_MI_GROUP_BY_PHY_MODE, GroupingType.PhyMode),
					(Lang.SRV_MI_GROUP_BY_CHANNEL, GroupingType.Channel),
					(Lang.SRV_MI_GROUP_BY_VENDOR, GroupingType.Vendor),
					(Lang.SRV_MI_GROUP_BY_SECURITY_MODE, GroupingType.Security),
					(Lang.SRV_MI_GROUP_BY_BAND, GroupingType.FrequencyBand),
					(Lang.SRV_MI_CUSTOM_GROUPING, GroupingType.Custom),
				};

				// Prepare channels list sorted by growing order
				List<int> networksChannelsList;
				// Collects distinct channel numbers and sorts them in ascending order. For
				// example, networks on 11, 1, 6 and 1 give 1, 6, 11. Both channel submenus use
				// this list, so only channels that actually occur are offered.
				List<AccessPointSnapshot> networks = App.Components.ProjectManagement.CurrentSnapshot.GetFullNetworkList();
				networksChannelsList = new List<int>(networks.Count);
				foreach (AccessPointSnapshot ap in networks)
				{
					if (!networksChannelsList.Contains(ap.Channel.Number))
					{
						networksChannelsList.Add(ap.Channel.Number);
					}
				}
				networksChannelsList.Sort();

				// Create sidebar menu
				ContextMenuStrip mainMenu = new ContextMenuStrip();
				mainMenu.ShowCheckMargin = false;
				mainMenu.ShowImageMargin = false;

				// Create submenu - available grouping types
				ContextMenuStrip groupingSubmenu = new ContextMenuStrip();
				groupingSubmenu.ShowCheckMargin = true;
				groupingSubmenu.ShowImageMargin = false;
				foreach ((string name, GroupingType groupingType) in sidebarGroupingOptions)
				{
					MenuItem groupingSubMenuItem = new MenuItem();
					groupingSubMenuItem.Text = name;
					groupingSubMenuItem.Padding = new Padding(0, 2, 0, 2);
					groupingSubMenuItem.Tag = groupingType;
					// The active grouping type is shown with a check mark, which is why this
					// submenu keeps its check margin.
					groupingSubMenuItem.Checked = groupingType == m_GroupingType;
					groupingSubMenuItem.Click += GroupBy_MenuItem_Click;
					groupingSubmenu.Items.Add(groupingSubMenuItem);
				}

				// Create submenu - grouping types
				MenuItem groupingMenuItem = new MenuItem();
				groupingMenuItem.Text = Lang.SRV_MI_NETWORKS_GROUPING;
				groupingMenuItem.Padding = new Padding(10, 2, 0, 2);
				groupingMenuItem.DropDown = groupingSubmenu;
				mainMenu.Items.Add(groupingMenuItem);

				// Add other controls to the main menu

				MenuItem menuItem = new MenuItem();
				menuItem.Text = Lang.SRV_MI_SELECT_ALL_NETWORKS;
				menuItem.Padding = new Padding(10, 2, 0, 2);
				menuItem.Click += SelectAllNetworks_MenuItem_Click;
				mainMenu.Items.Add(menuItem);

				menuItem = new MenuItem();
				menuItem.Text = Lang.SRV_MI_DESELECT_ALL_NETWORKS;
				menuItem.Padding = new Padding(10, 2, 0, 2);
				menuItem.Click += DeselectAllNetworks_MenuItem_Click;
				mainMenu.Items.Add(menuItem);

				// Prepare submenu - create networks selection by channel
				ContextMenuStrip selectChannelSubmenu = new ContextMenuStrip();
				selectChannelSubmenu.ShowCheckMargin = false;
				selectChannelSubmenu.ShowImageMargin = false;
				foreach (int channelNo in networksChannelsList)
				{
					MenuItem channelMenuItem = new MenuItem();
					channelMenuItem.Text = channelNo.ToString();
					channelMenuItem.Padding = new Padding(10, 2, 0, 2);
					// The channel number travels in Tag to the click handler, which checks that it
					// is an int before using it.
					channelMenuItem.Tag = channelNo;
					channelMenuItem.Click += SelectNetworksByChannel_MenuItem_Click;
					selectChannelSubmenu.Items.Add(channelMenuItem);
				}

				// Create submenu - networks selection by channel
				menuItem = new MenuItem();
				menuItem.Text = Lang.SRV_MI_NETWORKS_SELECTING_BY_CHANNEL;
				menuItem.Padding = new Padding(10, 2, 0, 2);
				menuItem.DropDown = selectChannelSubmenu;
				mainMenu.Items.Add(menuItem);

				// Prepare submenu - create networks addition to selection menu
				ContextMenuStrip addChannelSubmenu = new ContextMenuStrip();
				addChannelSubmenu.ShowCheckMargin = false;
				addChannelSubmenu.ShowImageMargin = false;
				foreach (int channelNo in networksChannelsList)
				{
					MenuItem channelMenuItem = new MenuItem();
					channelMenuItem.Text = channelNo.ToString();
					channelMenuItem.Padding = new Padding(10, 2, 0, 2);
					channelMenuItem.Tag = channelNo;
					channelMenuItem.Click += AddNetworksByChannel_MenuItem_Click;
					addChannelSubmenu.Items.Add(channelMenuItem);
				}

				// Create submenu - networks addition to selection menu
				menuItem = new MenuItem();
				menuItem.Text = Lang.SRV_MI_NETWORKS_ADDING_TO_SELECTED_BY_CHANNEL;
				menuItem.Padding = new Padding(10, 2, 0, 2);
				menuItem.DropDown = addChannelSubmenu;
				mainMenu.Items.Add(menuItem);

				// The menu is anchored at the control's top-right corner and opens upward and to
				// the left.
				mainMenu.Show(control, new Point(control.Width, 0), ToolStripDropDownDirection.AboveLeft);
			}
		}

		/// <summary>
		/// Switches the tree grouping. The feature key is the lowercased enum name, for example
		/// FrequencyBand gives "frequencyband". UsingFeature is called even when the chosen type is
		/// already active, and the tree is rebuilt only when the type actually changes.
		/// </summary>
		private void GroupBy_MenuItem_Click(object sender, EventArgs args)
		{
			MenuItem mi = sender as MenuItem;
			if (mi != null)
			{
				object tag = mi.Tag;
				if (tag is GroupingType)
				{
					GroupingType groupByType = (GroupingType)tag;
					string featureKey = Enum.GetName(typeof(GroupingType), groupByType).ToLower();
					if (App.Components.KeyActivator.UsingFeature(AppFeatureType.MenuNetworksGroupBy, featureKey) && m_GroupingType != groupByType)
					{
						m_GroupingType = groupByType;
						UpdateTreeView(App.Components.ProjectManagement.CurrentSnapshot, null);
					}
				}
			}
		}

		/// <summary>
		/// Selects every network in the snapshot, then updates the checkboxes to match. Changing
		/// the checkboxes from code does not run the AfterCheck logic, so both calls are needed.
		/// </summary>
		private void SelectAllNetworks_MenuItem_Click(object sender, EventArgs args)
		{
			MenuItem mi = sender as MenuItem;
			if (mi != null)
			{
				List<AccessPointSnapshot> networks = App.Components.ProjectManagement.CurrentSnapshot.GetFullNetworkList();
				List<Mac> selectedNetworks = new List<Mac>(networks.Count);
				foreach (AccessPointSnapshot ap in networks)
				{
					selectedNetworks.Add(ap.Bssid);
				}
				SetSelectedNetworks(selectedNetworks);
				UpdateSelectedNetworksCheckboxes(selectedNetworks);
			}
		}

		private void DeselectAllNetworks_MenuItem_Click(object sender, EventArgs args)
		{
			MenuItem mi = sender as MenuItem;
			if (mi != null)
			{
				// An empty list clears the selection and unchecks every node.
				List<Mac> selectedNetworks = new List<Mac>();
				SetSelectedNetworks(selectedNetworks);
				UpdateSelectedNetworksCheckboxes(selectedNetworks);
			}
		}

		/// <summary>
		/// Replaces the whole selection with the networks on the chosen channel, so networks on
		/// other channels become deselected.
		/// </summary>
		private void SelectNetworksByChannel_MenuItem_Click(object sender, EventArgs args)
		{
			MenuItem mi = sender as MenuItem;
			if (mi != null)
			{
				object tag = mi.Tag;
				if (tag is int)
				{
					int channel = (int)tag;
					List<AccessPointSnapshot> networks = App.Components.ProjectManagement.CurrentSnapshot.GetFullNetworkList();
					List<Mac> selectedNetworks = new List<Mac>(networks.Count);
					foreach (AccessPointSnapshot ap in networks)
					{
						if (ap.Channel.Number == channel)
						{
							selectedNetworks.Add(ap.Bssid);
						}
					}
					SetSelectedNetworks(selectedNetworks);
					UpdateSelectedNetworksCheckboxes(selectedNetworks);
				}
			}
		}

		private void AddNetworksByChannel_MenuItem_Click(object sender, EventArgs args)
		{
			MenuItem mi = sender as MenuItem;
			if (mi != null)
			{
				object tag = mi.Tag;
				if (tag is int)
				{
					int channel = (int)tag;
					List<AccessPointSnapshot> networks = App.Components.ProjectManagement.CurrentSnapshot.GetFullNetworkList();
					List<Mac> selectedNetworks = new List<Mac>(networks.Count);
					// Starts from the current selection and appends the networks on the chosen
					// channel that are not already in it. This extends the selection without
					// creating duplicates.
					selectedNetworks.AddRange(App.Components.ProjectManagement.CurrentSnapshot.SelectedBssids);
					foreach (AccessPointSnapshot ap in networks)
					{
						if (ap.Channel.Number == channel && !selectedNetworks.Contains(ap.Bssid))
						{
							selectedNetworks.Add(ap.Bssid);
						}
					}
					SetSelectedNetworks(selectedNetworks);
					UpdateSelectedNetworksCheckboxes(selectedNetworks);
				}
			}
		}

		/// <summary>
		/// Applies the visualization type stored in the clicked item's Tag. Sample projects skip
		/// the feature gate.
		/// </summary>
		private void VisualizationType_ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs args)
		{
			VisualizationType setVisualizationType = (VisualizationType)args.ClickedItem.Tag;
			if (App.Components.ProjectManagement.CurrentProject.IsSampleProject || App.Components.KeyActivator.UsingFeature(AppFeatureType.MenuVisualizationType, (int)setVisualizationType))
			{
				// The button caption is updated even when the type is unchanged. The legend, the
				// tree repaint, the heatmap and the overlays are refreshed only when the type
				// actually changes.
				m_VisualizationType_Button.Text = args.ClickedItem.Text;
				if (HeatmapManagement.Default.VisualizationTypeCurrent != setVisualizationType)
				{
					HeatmapManagement.Default.VisualizationTypeCurrent = setVisualizationType;
					AdjustLegendPictureBox();
					m_NetworksTreeView.Invalidate();
					m_SurveyWorkView.UpdateHeatmap();
					m_SurveyWorkView.UpdateOverlayImages();
				}
			}
		}
	}
}
