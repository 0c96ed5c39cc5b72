/*
 * Keeps the network tree in the survey view in step with the current snapshot: its check boxes,
 * aliases and custom groups, and the sidebar settings menu. Tree check events pass through a
 * license gate in BeforeCheck. AfterCheck then spreads the state between group and network nodes
 * and gathers the checked BSSIDs into SetSelectedNetworks, which stores them on the snapshot and
 * redraws the heatmap and overlays. Menu commands build a BSSID list, call SetSelectedNetworks,
 * and then copy the same list back onto the tree with UpdateSelectedNetworksCheckboxes. Group and
 * alias edits change the snapshot directly, set HasChanges, and rebuild or relabel the tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LorlaTo.Controls;
using LorlaTo.Core;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Survey;
using LorlaTo.Diagnostic;
using LorlaTo.Localization;
using LorlaTo.Survey;
using LorlaTo.Visual.Dialogs;

using MenuItem = LorlaTo.Controls.MenuItem;

namespace LorlaTo
{
    public partial class SurveyView : UserControl
    {
        /// <summary>
        /// Before a check change, rejects nodes that have neither a Tag nor children, then counts
        /// how many network nodes would be selected and asks the activator whether that many are
        /// allowed. A node counts if it is the clicked node, if its parent group is the clicked
        /// node, or if it is already checked. The count is worked out the same way for checking and
        /// unchecking. Example: group A has three networks with one checked, and group B has two;
        /// clicking B gives 2 + 1 = 3.
        /// </summary>
        private void NetworksTreeView_BeforeCheck(object sender, TreeViewCancelEventArgs args)
        {
            TreeView tv = (TreeView)sender;
            if (args.Node.Tag == null && args.Node.Nodes.Count == 0)
            {
                args.Cancel = true;
                return;
            }

            int selectedCount = 0;
            foreach (TreeNode parentNode in tv.Nodes)
            {
                bool IsParentNodes = ReferenceEquals(parentNode, args.Node);
                foreach (TreeNode child in parentNode.Nodes)
                {
                    if (IsParentNodes || ReferenceEquals(child, args.Node) || child.Checked)
                    {
                        selectedCount++;
                    }
                }
            }

            // Sample projects skip the feature limit. For other projects, a refusal from the
            // activator cancels the check change.
            if (!m_ProjectManagement.CurrentProject.IsSampleProject &&
                !App.Current.Activator.UsingFeature(AppFeature.SurveyNetworkSelectingPossibility, selectedCount))
            {
                args.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Setting Checked from code raises AfterCheck with TreeViewAction.Unknown. This guard
        /// therefore runs the cascade only for user actions, so the Checked assignments below do
        /// not start another round of propagation and selection rebuilding.
        /// </summary>
        private void NetworksTreeView_AfterCheck(object sender, TreeViewEventArgs args)
        {
            if (args.Action != TreeViewAction.Unknown)
            {
                // A group's new state is copied to each child. The comparison first skips nodes
                // that already match, so they raise no check events.
                foreach (TreeNode child in args.Node.Nodes)
                {
                    if (child.Checked != args.Node.Checked)
                    {
                        child.Checked = args.Node.Checked;
                    }
                }

                // A network's parent group is shown as checked only when every sibling is checked.
                // Unchecking one network therefore unchecks its group.
                if (args.Node.Parent != null)
                {
                    bool allChecked = true;
                    if (args.Node.Parent.Nodes.Count == 0)
                    {
                        allChecked = false;
                    }
                    else
                    {
                        foreach (TreeNode child in args.Node.Parent.Nodes)
                        {
                            if (!child.Checked)
                            {
                                allChecked = false;
                                break;
                            }
                        }
                    }

                    if (args.Node.Parent.Checked != allChecked)
                    {
                        args.Node.Parent.Checked = allChecked;
                    }
                }

                // Rebuilds the whole selection from the tree rather than applying the single
                // change. Only the two levels, group and then network, are walked, and children
                // whose Tag is not an AccessPointSnapshot are ignored.
                List<string> selectedList = new List<string>();
                foreach (TreeNode parent in NetworksTreeView.Nodes)
                {
                    foreach (TreeNode child in parent.Nodes)
                    {
                        if (child.Checked)
                        {
                            AccessPointSnapshot ap = child.Tag as AccessPointSnapshot;
                            if (ap != null)
                            {
                                selectedList.Add(ap.Bssid);
                            }
                        }
                    }
                }

                SetSelectedNetworks(selectedList);
            }
        }

        /// <summary>
        /// Edits the alias for the selected network node, if the alias feature is allowed. The
        /// node's Tag is assumed to be an AccessPointSnapshot. The dialog is prefilled with the
        /// existing alias, or with null when TryGetValue finds none.
        /// </summary>
        private void ChangeAliasItem_Click(object sender, EventArgs args)
        {
            if (App.Current.Activator.UsingFeature(AppFeature.AliasCreationPossibility))
            {
                AccessPointSnapshot ap = (AccessPointSnapshot)NetworksTreeView.SelectedNode.Tag;
                string alias;
                m_ProjectManagement.CurrentSnapshot.AliasList.TryGetValue(ap.Bssid, out alias);
                InlineStringForm form = new InlineStringForm(string.Format(Lang.SRV_TB_CAPT_NEW_ALIAS, ap.Bssid), Lang.SRV_TB_ALIAS)
                {
                    CanBeEmpty = true,
                    Value = alias
                };

                if (form.ShowDialog(ParentForm) == DialogResult.OK)
                {
                    // A blank or whitespace-only entry removes the alias. HasChanges is set only
                    // when an entry was actually removed. Setting alias to null makes the label
                    // below fall back to the SSID or BSSID.
                    alias = form.Value.Trim();
                    if (string.IsNullOrEmpty(alias))
                    {
                        if (m_ProjectManagement.CurrentSnapshot.AliasList.ContainsKey(ap.Bssid))
                        {
                            m_ProjectManagement.CurrentSnapshot.AliasList.Remove(ap.Bssid);
                            m_ProjectManagement.CurrentSnapshot.HasChanges = true;
                        }
                        alias = null;
                    }
                    else if (m_ProjectManagement.CurrentSnapshot.AliasList.ContainsKey(ap.Bssid))
                    {
                        m_ProjectManagement.CurrentSnapshot.AliasList[ap.Bssid] = alias;
                        m_ProjectManagement.CurrentSnapshot.HasChanges = true;
                    }
                    else
                    {
                        m_ProjectManagement.CurrentSnapshot.AliasList.Add(ap.Bssid, alias);
                        m_ProjectManagement.CurrentSnapshot.HasChanges = true;
                    }

                    // Outside SSID grouping, or in the ungrouped group, the label reads "name /
                    // BSSID", where name is the alias or else the revised SSID. Under an SSID
                    // group the parent already shows the SSID, so only the alias or the BSSID is
                    // shown. Example: alias "Lobby" in an SSID group gives "Lobby"; the same alias
                    // under channel grouping gives "Lobby / " followed by the BSSID.
                    NetworksTreeView.SelectedNode.Text = NetworksGroupingType != GroupingType.Ssid ||
                                                         NetworksTreeView.SelectedNode.Parent.Text == Lang.SRV_UNGROUPED_GROUP_NAME
                        ? (alias ?? AccessPointSnapshot.GetRevisedSsid(ap.Ssid)) + " / " + ap.Bssid
                        : alias ?? ap.Bssid;

                    // Redraws the overlay images after the alias change.
                    SurveyWorkView.UpdateOverlayImages();
                }
            }
        }


        /// <summary>
        /// Asks for a new custom group name and repeats until a group is added or the dialog is not
        /// confirmed with OK. Each repeat prefills the dialog with the name typed last.
        /// </summary>
        private void AddCustomGroupItem_Click(object sender, EventArgs args)
        {
            Snapshot snapshot = m_ProjectManagement.CurrentSnapshot;
            List<string> ssidList;
            string name = Lang.SRV_DEFAULT_CUSTOM_GROUP_NAME;
            string fixedName;
            DialogResult dr;
            bool tryAgain;

            do
            {
                tryAgain = true;
                InlineStringForm form = new InlineStringForm(Lang.SRV_TB_CAPT_NEW_CUSTOM_GROUP, Lang.SRV_TB_GROUP_NAME)
                {
                    Value = name
                };
                dr = form.ShowDialog(ParentForm);
                name = form.Value.Trim();

                if (dr == DialogResult.OK)
                {
                    fixedName = name;
                    int pos = 0;
                    // Makes the name unique by adding " (n)" with n counting up from 1. A name
                    // equal to the ungrouped label is also avoided. Example: if "Floor" and "Floor
                    // (1)" exist, the result is "Floor (2)".
                    while (snapshot.CustomGroups.ContainsKey(fixedName) ||
                           fixedName.Equals(Lang.SRV_UNGROUPED_GROUP_NAME))
                    {
                        fixedName = string.Format("{0} ({1})", name, ++pos);
                    }

                    // When the name had to change, the user is asked to accept the suggested name.
                    // Answering No shows the input dialog again.
                    if (name.Equals(fixedName) ||
                        MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Question,
                            Lang.SRV_MB_CAPT_CUSTOM_GROUP_NAME_EXISTS,
                            string.Format(Lang.SRV_MB_CUSTOM_GROUP_NAME_EXISTS, name, fixedName),
                            MsgForm.ButtonsType.YesNo) == DialogResult.Yes)
                    {
                        ssidList = new List<string>();
                        // A new group starts with an empty BSSID list. UpdateTreeView then
                        // rebuilds the tree from the snapshot.
                        snapshot.CustomGroups.Add(fixedName, ssidList);
                        snapshot.HasChanges = true;
                        UpdateTreeView(snapshot);
                        tryAgain = false;
                    }
                }
                else
                {
                    tryAgain = false;
                }
            } while (tryAgain);
        }


        /// <summary>
        /// Renames the custom group whose name is the selected node's text. Cancelling the dialog,
        /// or keeping the same name, ends the loop without changes.
        /// </summary>
        private void RenameCustomGroupItem_Click(object sender, EventArgs args)
        {
            Snapshot snapshot = m_ProjectManagement.CurrentSnapshot;
            List<string> ssidList;
            string currentName = NetworksTreeView.SelectedNode.Text;
            string newName = currentName;
            string fixedName;
            DialogResult dr;
            bool tryAgain;

            do
            {
                tryAgain = true;
                InlineStringForm form = new InlineStringForm(Lang.SRV_TB_CAPT_RENAME_CUSTOM_GROUP, Lang.SRV_TB_GROUP_NAME)
                {
                    Value = newName
                };
                dr = form.ShowDialog(ParentForm);
                newName = form.Value.Trim();

                if (dr == DialogResult.OK && newName != currentName)
                {
                    fixedName = newName;
                    int pos = 0;
                    // Uses the same " (n)" suffix search as group creation. Since currentName is
                    // itself a key, choosing a name equal to another existing group leads to the
                    // suggestion prompt.
                    while (snapshot.CustomGroups.ContainsKey(fixedName) ||
                           fixedName.Equals(Lang.SRV_UNGROUPED_GROUP_NAME))
                    {
                        fixedName = string.Format("{0} ({1})", newName, ++pos);
                    }

                    if (newName.Equals(fixedName) ||
                        MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Question,
                            Lang.SRV_MB_CAPT_CUSTOM_GROUP_NAME_EXISTS,
                            string.Format(Lang.SRV_MB_CUSTOM_GROUP_NAME_EXISTS, newName, fixedName),
                            MsgForm.ButtonsType.YesNo) == DialogResult.Yes)
                    {
                        // Moves the same list object to the new key. It is added before the old
                        // key is removed, so the members stay the same.
                        ssidList = snapshot.CustomGroups[currentName];
                        snapshot.CustomGroups.Add(fixedName, ssidList);
                        snapshot.CustomGroups.Remove(currentName);
                        snapshot.HasChanges = true;
                        UpdateTreeView(snapshot);
                        tryAgain = false;
                    }
                }
                else
                {
                    tryAgain = false;
                }
            } while (tryAgain);
        }


        /// <summary>
        /// Deletes the custom group named by the selected node's text, but only if that group
        /// exists. The BSSIDs it listed then belong to no custom group.
        /// </summary>
        private void RemoveCustomGroupItem_Click(object sender, EventArgs args)
        {
            Snapshot snapshot = m_ProjectManagement.CurrentSnapshot;
            string name = NetworksTreeView.SelectedNode.Text;
            if (snapshot.CustomGroups.ContainsKey(name))
            {
                snapshot.CustomGroups.Remove(name);
                snapshot.HasChanges = true;
                UpdateTreeView(snapshot);
            }
        }


        /// <summary>
        /// Moves the selected network into the custom group named by the clicked menu item's text.
        /// It is first removed from the first group that contains it; the break stops the search
        /// there. If the clicked text names no custom group, the network is only removed.
        /// </summary>
        private void MoveNetworkToGroupMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs args)
        {
            Snapshot snapshot = m_ProjectManagement.CurrentSnapshot;
            List<string> ssidList;
            AccessPointSnapshot apInfo;
            string groupName = args.ClickedItem.Text;
            apInfo = (AccessPointSnapshot)NetworksTreeView.SelectedNode.Tag;
            bool isChanged = false;
            foreach (KeyValuePair<string, List<string>> kvp in snapshot.CustomGroups)
            {
                if (kvp.Value.Contains(apInfo.Bssid))
                {
                    kvp.Value.Remove(apInfo.Bssid);
                    isChanged = true;
                    break;
                }
            }

            if (snapshot.CustomGroups.TryGetValue(groupName, out ssidList))
            {
                ssidList.Add(apInfo.Bssid);
                isChanged = true;
            }

            // The snapshot is marked as changed and the tree is rebuilt only when a list was
            // actually changed.
            if (isChanged)
            {
                snapshot.HasChanges = true;
                UpdateTreeView(snapshot);
            }
        }

        /// <summary>
        /// Builds a new context menu on each click, anchored to the clicked control. It holds the
        /// grouping submenu, select all, deselect all, and two per-channel submenus.
        /// </summary>
        private void buttonSidebarSettings_Click(object sender, EventArgs e)
        {
            Control ctrl = sender as Control;
            var ctMenuStrip = new ContextMenuStrip {ShowImageMargin = false};
            MenuItem itemGrouping = new MenuItem()
                {Text = Lang.SRV_MI_NETWORKS_GROUPING, Padding = new Padding(10, 2, 0, 2)};
            ctMenuStrip.Items.Add(itemGrouping);
            ContextMenuStrip subCtMenuStrip = new ContextMenuStrip {ShowCheckMargin = true, ShowImageMargin = false};
            itemGrouping.DropDown = subCtMenuStrip;
            MenuItem subitem = new MenuItem() {Text = Lang.SRV_MI_GROUP_BY_SSID, Padding = new Padding(0, 2, 0, 2)};
            subitem.Tag = GroupingType.Ssid;
            itemGrouping.DropDownItems.Add(subitem);
            subitem = new MenuItem()
                {Text = Lang.SRV_MI_GROUP_BY_PHY_MODE, Padding = new Padding(0, 2, 0, 2)};
            subitem.Tag = GroupingType.PhyMode;
            itemGrouping.DropDownItems.Add(subitem);
            subitem = new MenuItem() {Text = Lang.SRV_MI_GROUP_BY_CHANNEL, Padding = new Padding(0, 2, 0, 2)};
            subitem.Tag = GroupingType.Channel;
            itemGrouping.DropDownItems.Add(subitem);
            subitem = new MenuItem() {Text = Lang.SRV_MI_GROUP_BY_VENDOR, Padding = new Padding(0, 2, 0, 2)};
            subitem.Tag = GroupingType.Vendor;
            itemGrouping.DropDownItems.Add(subitem);
            subitem = new MenuItem()
                {Text = Lang.SRV_MI_GROUP_BY_SECURITY_MODE, Padding = new Padding(0, 2, 0, 2)};
            subitem.Tag = GroupingType.Security;
            itemGrouping.DropDownItems.Add(subitem);
            subitem = new MenuItem() {Text = Lang.SRV_MI_GROUP_BY_BAND, Padding = new Padding(0, 2, 0, 2)};
            subitem.Tag = GroupingType.FrequencyBand;
            itemGrouping.DropDownItems.Add(subitem);
            subitem = new MenuItem() {Text = Lang.SRV_MI_CUSTOM_GROUPING, Padding = new Padding(0, 2, 0, 2)};
            subitem.Tag = GroupingType.Custom;
            itemGrouping.DropDownItems.Add(subitem);

            // Every dropdown item is a MenuItem tagged with a GroupingType. Each one gets the same
            // handler, and the item matching the current grouping is shown checked.
            foreach (MenuItem item in itemGrouping.DropDownItems)
            {
                item.Click += GroupItem_Click;
                if ((GroupingType)item.Tag == NetworksGroupingType)
                {
                    item.Checked = true;
                }
            }

            itemGrouping = new MenuItem()
                {Text = Lang.SRV_MI_SELECT_ALL_NETWORKS, Padding = new Padding(10, 2, 0, 2)};
            itemGrouping.Click += SelectAllNetworks_ToolStripItem_Click;
            ctMenuStrip.Items.Add(itemGrouping);

            itemGrouping = new MenuItem()
                {Text = Lang.SRV_MI_DESELECT_ALL_NETWORKS, Padding = new Padding(10, 2, 0, 2)};
            itemGrouping.Click += DeselectAllNetworks_ToolStripItem_Click;
            ctMenuStrip.Items.Add(itemGrouping);

            // Collects the distinct channel numbers of all networks in the snapshot and sorts them
            // in ascending order. Example: 11, 1, 6, 1 becomes 1, 6, 11.
            List<int> channelsList = new List<int>();
            foreach (AccessPointSnapshot ap in m_ProjectManagement.CurrentSnapshot.GetFullNetworkList())
            {
                if (!channelsList.Contains(ap.Channel.Number))
                {
                    channelsList.Add(ap.Channel.Number);
                }
            }
            channelsList.Sort();
            var subitemsSel = new List<MenuItem>();
            var subitemsAdd = new List<MenuItem>();
            // Each channel gets two items, one that replaces the selection and one that adds to
            // it. The item text is the channel number, which the click handlers parse back into an
            // int.
            foreach (int channel in channelsList)
            {
                var selectSubitem = new MenuItem()
                    {Text = channel.ToString(), Padding = new Padding(10, 2, 0, 2)};
                selectSubitem.Click += SelectNetworksByChannel_ToolStripItem_Click;
                subitemsSel.Add(selectSubitem);

                var addSubitem = new MenuItem()
                    {Text = channel.ToString(), Padding = new Padding(10, 2, 0, 2)};
                addSubitem.Click += AddNetworksByChannel_ToolStripItem_Click;
                subitemsAdd.Add(addSubitem);
            }

            itemGrouping = new MenuItem()
                {Text = Lang.SRV_MI_NETWORKS_SELECTING_BY_CHANNEL, Padding = new Padding(10, 2, 0, 2)};
            itemGrouping.DropDownItems.AddRange(subitemsSel.ToArray());
            ctMenuStrip.Items.Add(itemGrouping);

            itemGrouping = new MenuItem()
                {Text = Lang.SRV_MI_NETWORKS_ADDING_TO_SELECTED_BY_CHANNEL, Padding = new Padding(10, 2, 0, 2)};
            itemGrouping.DropDownItems.AddRange(subitemsAdd.ToArray());
            ctMenuStrip.Items.Add(itemGrouping);

            // Opens the menu from the control's top-right corner, growing upward and to the left.
            ctMenuStrip.Show(ctrl, new Point(ctrl.Width, 0), ToolStripDropDownDirection.AboveLeft);
        }

        /// <summary>
        /// Selects every network in the snapshot, then mirrors that selection onto the tree's check
        /// boxes.
        /// </summary>
        private void SelectAllNetworks_ToolStripItem_Click(object sender, EventArgs args)
        {
            List<AccessPointSnapshot> fullNetworkList = m_ProjectManagement.CurrentSnapshot.GetFullNetworkList();
            var bssidsList = new List<string>(fullNetworkList.Count);
            foreach (AccessPointSnapshot ap in fullNetworkList)
            {
                bssidsList.Add(ap.Bssid);
            }

            SetSelectedNetworks(bssidsList);
            UpdateSelectedNetworksCheckboxes(bssidsList);
        }


        /// <summary>
        /// An empty list clears both the stored selection and every check box.
        /// </summary>
        private void DeselectAllNetworks_ToolStripItem_Click(object sender, EventArgs args)
        {
            List<string> bssidsList = new List<string>();
            SetSelectedNetworks(bssidsList);
            UpdateSelectedNetworksCheckboxes(bssidsList);
        }


        /// <summary>
        /// Replaces the selection with the networks on the chosen channel. The channel number is
        /// read back from the item text written by channel.ToString().
        /// </summary>
        private void SelectNetworksByChannel_ToolStripItem_Click(object sender, EventArgs args)
        {
            if (sender is MenuItem menuItem)
            {
                int channelNumber = int.Parse(menuItem.Text);

                List<AccessPointSnapshot> fullNetworkList = m_ProjectManagement.CurrentSnapshot.GetFullNetworkList();
                var bssidsList = new List<string>(fullNetworkList.Count);
                foreach (AccessPointSnapshot ap in fullNetworkList)
                {
                    if (ap.Channel.Number == channelNumber)
                    {
                        bssidsList.Add(ap.Bssid);
                    }
                }
                
                SetSelectedNetworks(bssidsList);
                UpdateSelectedNetworksCheckboxes(bssidsList);
            }
        }
        
        
        /// <summary>
        /// Keeps the current SelectedBssids and adds the networks on the chosen channel that are
        /// not already in the list. List.Contains prevents duplicates.
        /// </summary>
        private void AddNetworksByChannel_ToolStripItem_Click(object sender, EventArgs args)
        {
            if (sender is MenuItem menuItem)
            {
                int channelNumber = int.Parse(menuItem.Text);

                List<AccessPointSnapshot> fullNetworkList = m_ProjectManagement.CurrentSnapshot.GetFullNetworkList();
                var bssidsList = new List<string>(fullNetworkList.Count);
                bssidsList.AddRange(m_ProjectManagement.CurrentSnapshot.SelectedBssids);
                foreach (AccessPointSnapshot ap in fullNetworkList)
                {
                    if (ap.Channel.Number == channelNumber && !bssidsList.Contains(ap.Bssid))
                    {
                        bssidsList.Add(ap.Bssid);
                    }
                }
                
                SetSelectedNetworks(bssidsList);
                UpdateSelectedNetworksCheckboxes(bssidsList);
            }
        }


        /// <summary>
        /// Stores the list as the snapshot's selection, then redraws the heatmap and then the
        /// overlays.
        /// </summary>
        private void SetSelectedNetworks(List<string> list)
        {
            m_ProjectManagement.CurrentSnapshot.SelectedBssids = list;
            SurveyWorkView.UpdateHeatmap();
            SurveyWorkView.UpdateOverlayImages();
        }


        /// <summary>
        /// Sets the tree's check boxes to match the given BSSIDs. When called off the UI thread, it
        /// re-invokes itself through InvokeHelper. InvalidOperationException and
        /// NullReferenceException from that call are ignored, so the call then has no effect.
        /// </summary>
        private void UpdateSelectedNetworksCheckboxes(List<string> bssids)
        {
            if (InvokeRequired)
            {
                try
                {
                    InvokeHelper.InvokeOperation(this, new Action<List<string>>(UpdateSelectedNetworksCheckboxes), bssids);
                }
                catch (InvalidOperationException)
                {
                }
                catch (NullReferenceException)
                {
                }
            }
            else
            {
                bool childAllChecked;
                foreach (TreeNode groupNode in NetworksTreeView.Nodes)
                {
                    // A group ends up checked only if all of its network children are in the list.
                    // A group with no network-tagged children stays checked because
                    // childAllChecked is never cleared.
                    childAllChecked = true;
                    foreach (TreeNode apNode in groupNode.Nodes)
                    {
                        AccessPointSnapshot ap = apNode.Tag as AccessPointSnapshot;
                        if (ap != null)
                        {
                            if (bssids.Contains(ap.Bssid))
                            {
                                if (!apNode.Checked)
                                {
                                    apNode.Checked = true;
                                }
                            }
                            else
                            {
                                if (apNode.Checked)
                                {
                                    apNode.Checked = false;
                                }
                                childAllChecked = false;
                            }
                        }
                    }

                    if (groupNode.Checked != childAllChecked)
                    {
                        groupNode.Checked = childAllChecked;
                    }
                }

                // Invalidate asks the tree to repaint after the check changes.
                NetworksTreeView.Invalidate();
            }
        }


        /// <summary>
        /// Switches the tree's grouping to the clicked item's GroupingType, using Ssid when the Tag
        /// is null. The change only happens if the activator allows it.
        /// </summary>
        private void GroupItem_Click(object sender, EventArgs e)
        {
            MenuItem clickedItem = (MenuItem)sender;
            GroupingType groupingType = GroupingType.Ssid;
            if (clickedItem.Tag != null)
            {
                groupingType = (GroupingType)clickedItem.Tag;
            }

            // The enum name is lowercased before it is passed to the activator. Example:
            // GroupingType.PhyMode becomes "phymode".
            string grouping = Enum.GetName(typeof(GroupingType), groupingType).ToLower();
            if (App.Current.Activator.UsingFeature(AppFeature.SurveyNetworkCustomGroupingPossibility, grouping))
            {
                NetworksGroupingType = groupingType;
            }
        }


        /// <summary>
        /// Changes the heatmap visualization type. Sample projects skip the license check. The
        /// button text is updated whenever the change is allowed, but the legend is adjusted and
        /// the tree, heatmap and overlays are redrawn only when the type actually changes.
        /// </summary>
        private void VisualizationType_ContextMenuStrip_ItemClicked(object sender,
            ToolStripItemClickedEventArgs args)
        {
            VisualizationType type = (VisualizationType)args.ClickedItem.Tag;
            if (m_ProjectManagement.CurrentProject.IsSampleProject ||
                App.Current.Activator.UsingFeature(AppFeature.SurveyVisualizationsSwitchingPossibility, type))
            {
                m_VisualizationType_Button.Text = args.ClickedItem.Text;

                if (HeatmapManagement.Default.VisualizationTypeCurrent != type)
                {
                    HeatmapManagement.Default.VisualizationTypeCurrent = type;
                    AdjustLegendPictureBox();

                    NetworksTreeView.Invalidate();
                    SurveyWorkView.UpdateHeatmap();
                    SurveyWorkView.UpdateOverlayImages();
                }
            }
        }
    }
}
