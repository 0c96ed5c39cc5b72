/*
 * Keeps the survey screen's side panels in step with the project, zone and snapshot held by
 * App.Components.ProjectManagement: the zone menu, the snapshot list, the stop/resume and undo
 * buttons, the visualization type menu, the legend and the networks tree. UpdateTreeView rebuilds
 * the tree from GetGroups, keeping the selection and the collapsed groups, and then sets the group
 * checkboxes from their children. UpdateNetworksTreeView and UpdateSelectedNetworksCheckboxes
 * change values and checks on the existing nodes without rebuilding them. Project-management
 * events drive most of these refreshes: a zone change moves the rename subscription, rebuilds the
 * zone and snapshot lists and picks the first snapshot, and a snapshot change switches the work
 * view's mode. Button handlers open or create projects and step back through the settings and
 * calibration modes, and Control key shortcuts send zoom and undo to the work view.
 */
namespace LorlaTo.Survey
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Linq;
  using System.Media;
  using System.Text;
  using System.Windows.Forms;
  using Core;
  using Core.Configuration;
  using Core.Data;
  using Core.Data.Wifi;
  using Core.Diagnostics;
  using Core.Exceptions;
  using Core.Policies;
  using Core.Surveillance;
  using Core.Survey;
  using Infrastructure.WlanService;
  using Controls;
  using Data.Serialization;
  using Localization;
  using Properties;
  using Visual.Controls;
  using Visual.Geometry;
  using Win32.Native.WlanService;
  using MenuItem = LorlaTo.Controls.MenuItem;

  public partial class SurveyView : UserControl
  {
    /// <summary>
    /// Rebuilds the zone drop-down on each call: one item per zone in project order, then a
    /// separator, then the fixed add-zone and import-project items, so those two always end the
    /// menu. With no current project the menu is left empty and the button text is cleared.
    /// </summary>
    private void AdjustZoneListControls()
    {
      Project activeProject = App.Components.ProjectManagement.CurrentProject;
      if (activeProject == null)
      {
        m_ZoneListMenuStrip.Items.Clear();
        m_ZoneListButton.Text = string.Empty;
        return;
      }

      // Clearing first keeps items from piling up, because this runs again on every project
      // change, zone change and zone rename.
      m_ZoneListMenuStrip.Items.Clear();
      foreach (Zone zone in activeProject.Zones)
      {
        var zoneMenuItem = new MenuItem();
        zoneMenuItem.Text = zone.Name;

        zoneMenuItem.Padding = new Padding(10, 2, 10, 2);
        m_ZoneListMenuStrip.Items.Add(zoneMenuItem);
      }

      var separator = new MenuSeparator();
      separator.Padding = new Padding(8, 1, 1, 1);
      separator.BackColor = Color.White;
      separator.ForeColor = Color.FromArgb(230, 230, 230);
      m_ZoneListMenuStrip.Items.Add(separator);

      var zoneMenuAdd = new MenuItem();
      zoneMenuAdd.Text = Lang.SRV_MI_ADD_ZONE;
      zoneMenuAdd.Padding = new Padding(10, 2, 10, 2);
      m_ZoneListMenuStrip.Items.Add(zoneMenuAdd);

      var zoneMenuImport = new MenuItem();
      zoneMenuImport.Text = Lang.SRV_MI_IMPORT_PROJECT;
      zoneMenuImport.Padding = new Padding(10, 2, 10, 2);
      m_ZoneListMenuStrip.Items.Add(zoneMenuImport);

      // With a project but no current zone, the null-conditional leaves the button text null.
      m_ZoneListButton.Text = App.Components.ProjectManagement.CurrentZone?.Name;
    }

    /// <summary>
    /// The list is reset and refilled in the zone's snapshot order, so list index i matches
    /// Snapshots[i]. ProjectManagement_CurrentSnapshotChanged relies on this when it sets
    /// ItemIndexCurrent from IndexOf.
    /// </summary>
    private void AdjustSnapshotListControl()
    {
      m_SnapshotListControl.Reset();

      Zone activeZone = App.Components.ProjectManagement.CurrentZone;
      if (activeZone != null)
      {
        foreach (Snapshot snapshot in activeZone.Snapshots)
        {
          m_SnapshotListControl.Add(snapshot.Name);
        }
      }

      // Runs even with no current zone, where a count of 0 disables all four menu items.
      AdjustSnapshotListControlMenuItems();
    }

    /// <summary>
    /// Rename and description need at least one snapshot, while remove and merge need at least two.
    /// With exactly one snapshot, rename is enabled and remove is disabled, so the last snapshot
    /// cannot be removed from this menu.
    /// </summary>
    private void AdjustSnapshotListControlMenuItems()
    {
      int snapshotCount = m_SnapshotListControl.Count;
      m_RenameSnapshot_MenuItem.Enabled = 0 < snapshotCount;
      m_ChangeSnapshotDescription_MenuItem.Enabled = 0 < snapshotCount;
      m_RemoveSnapshot_MenuItem.Enabled = 1 < snapshotCount;
      m_MergeSnapshots_MenuItem.Enabled = 1 < snapshotCount;
    }

    private void AdjustStopResumeButton()
    {
      // When called from a worker thread, the method re-enters itself on the button's UI thread
      // through Invoke and returns.
      if (m_StopResume_Button.InvokeRequired == true)
      {
        m_StopResume_Button.Invoke(new Action(AdjustStopResumeButton));
        return;
      }

      // Needs a current snapshot that is not read-only. In Visualization mode it also needs the
      // work view to be idle and the snapshot to be calculable. In any other mode those two checks
      // are skipped: in Scan mode a busy view still leaves the button enabled.
      m_StopResume_Button.Enabled = App.Components.ProjectManagement.CurrentSnapshot != null && !App.Components.ProjectManagement.CurrentSnapshot.IsReadOnly && (m_SurveyWorkView.Mode == SurveyWorkView.ViewMode.Visualization ? !m_SurveyWorkView.IsBusy && App.Components.ProjectManagement.CurrentSnapshot.IsCalculable : true);

    }

    private void AdjustUndoButton()
    {
      // Undo is possible while the view is busy or once the snapshot holds at least one scan
      // point.
      m_Undo_Button.Enabled = App.Components.ProjectManagement.CurrentSnapshot != null && (m_SurveyWorkView.IsBusy || App.Components.ProjectManagement.CurrentSnapshot.ScanPointCount != 0);
    }

    /// <summary>
    /// Picks the visualization type to show, labels the button to match, and sets the enabled state
    /// of eight menu items. When forIOS is false, a current project must exist, because its
    /// IsSampleProject is read.
    /// </summary>
    private void AdjustVisualizationTypeButton(bool forIOS = false)
    {
      VisualizationType type = HeatmapManagement.Default.VisualizationTypeCurrent;
      // The stored type falls back to Signal when the key activator does not resolve it, unless
      // this is a sample project. The fallback is written back, so later readers see Signal too.
      if (!forIOS && !App.Components.ProjectManagement.CurrentProject.IsSampleProject && !App.Components.KeyActivator.IsFeatureResolved(AppFeatureType.VisualizationType, (int)type))
      {
        type = VisualizationType.Signal;
        HeatmapManagement.Default.VisualizationTypeCurrent = type;
      }
      if(forIOS)
      {
        // For iOS the type is always forced to HttpsDownload, whatever was stored before.
        type = VisualizationType.HttpsDownload;
        HeatmapManagement.Default.VisualizationTypeCurrent = type;
      }
      // The foreach casts every strip item to MenuItem. Only items whose Tag is a
      // VisualizationType equal to the chosen type give the button its text, so with no matching
      // item the old text stays.
      foreach (MenuItem item in m_VisualizationType_ContextMenuStrip.Items)
      {
        if (item.Tag is VisualizationType)
        {
          var typeItem = (VisualizationType)item.Tag;
          if (typeItem == type)
          {
            m_VisualizationType_Button.Text = item.Text;
          }
        }
      }

      // For iOS the eight listed items are disabled and the method returns early. The normal path
      // below re-enables all eight, so switching back undoes this.
      if(forIOS)
      {
        m_Signal_MenuItem.Enabled = false;
        m_Sir_MenuItem.Enabled = false;
        m_AccessPointQuantity_MenuItem.Enabled = false;
        m_BandCoverage_MenuItem.Enabled = false;
        m_PhyModeCoverage_MenuItem.Enabled = false;
        m_WirelessTransmitRate_MenuItem.Enabled = false;
        m_LowSignal_MenuItem.Enabled = false;
        m_OverlappingChannels_MenuItem.Enabled = false;
        return;
      }

      m_Signal_MenuItem.Enabled = true;
      m_Sir_MenuItem.Enabled = true;
      m_AccessPointQuantity_MenuItem.Enabled = true;
      m_BandCoverage_MenuItem.Enabled = true;
      m_PhyModeCoverage_MenuItem.Enabled = true;
      m_WirelessTransmitRate_MenuItem.Enabled = true;
      m_LowSignal_MenuItem.Enabled = true;
      m_OverlappingChannels_MenuItem.Enabled = true;
    }

    private void AdjustLegendPictureBox()
    {
      // Only runs while App.Current exists. It replaces the first image variant with a legend
      // sized to the box, then invalidates the box so the new image is painted.
      if (App.Current != null)
      {
        m_Legend_ImageBox.Image.Variants[0].Image = App.Components.Painter.GetLegendImage(m_Legend_ImageBox.ClientSize, HeatmapManagement.Default.VisualizationTypeCurrent);
        m_Legend_ImageBox.Invalidate();
      }
    }

    /// <summary>
    /// Builds a PHY-mode legend from the distinct PHY type names of the networks in result. Only
    /// networks selected in the current snapshot and with Rssi at or above
    /// Settings.PhyModeCoverageRssi count. With a threshold of -70, a selected network at -65 adds
    /// its types and one at -80 adds nothing. Names keep first-seen order, and a null result gives
    /// an empty legend.
    /// </summary>
    private void UpdatePhyModeLegend(ScanResult result)
    {
      if (App.Current != null)
      {
        var legendItems = new List<string>(5);
        if (result != null)
        {
          foreach (AccessPointSnapshot snapshot in result.Networks)
          {
            // When result is not null, CurrentSnapshot must be set, because its SelectedBssids is
            // read for each network.
            if (App.Components.ProjectManagement.CurrentSnapshot.SelectedBssids.Contains(snapshot.Bssid) && Settings.Default.PhyModeCoverageRssi <= snapshot.Rssi)
            {
              foreach (PhyType phyType in snapshot.PhyTypes)
              {
                string phyTypeText = LorlaTo.Core.Data.Utils.ConvertPhyTypeToString(phyType);
                if (!legendItems.Contains(phyTypeText))
                {
                  legendItems.Add(phyTypeText);
                }
              }
            }
          }
        }

        m_Legend_ImageBox.Image.Variants[0].Image = App.Components.Painter.GetLegendImage(m_Legend_ImageBox.ClientSize, VisualizationType.PhyModeCoverage, legendItems.ToArray());
        m_Legend_ImageBox.Invalidate();
      }
    }

    /// <summary>
    /// Refreshes readings in place on the AccessPointSnapshot objects tagged on second-level nodes,
    /// without rebuilding the tree. Group nodes have no such tag and are skipped.
    /// </summary>
    private void UpdateNetworksTreeView(ScanResult rs)
    {
      foreach (TreeNode node in m_NetworksTreeView.Nodes)
      {
        foreach (TreeNode childNode in node.Nodes)
        {
          object tag = childNode.Tag;
          var item = tag as AccessPointSnapshot;
          if (item != null)
          {
            // SingleOrDefault throws InvalidOperationException if the scan lists one BSSID more
            // than once. When rs is null, every network takes the reset branch below.
            var network = rs?.Networks.Where(accessPoint => accessPoint.Bssid == item.Bssid).SingleOrDefault();
            if (network != null)
            {
              item.Rssi = network.Rssi;
              item.MaxInteferenceRssi = network.MaxInteferenceRssi;
              item.HttpDownloadBitsPerSec = network.HttpDownloadBitsPerSec;
              item.HttpUploadBitsPerSec = network.HttpUploadBitsPerSec;
              item.TransmitRateBitsPerSec = network.TransmitRateBitsPerSec;
            }
            else
            {
              // A network missing from the scan gets -96 and zero rates, so readings from an
              // earlier scan do not linger on it.
              item.Rssi = -96d;
              item.MaxInteferenceRssi = -96d;
              item.HttpDownloadBitsPerSec = 0;
              item.HttpUploadBitsPerSec = 0;
              item.TransmitRateBitsPerSec = 0;
            }
          }
        }
      }

      m_NetworksTreeView.Invalidate();
    }

    /// <summary>
    /// Fully rebuilds the tree for snapshot. A null snapshot only clears the nodes and leaves the
    /// no-networks panel as it was.
    /// </summary>
    private void UpdateTreeView(Snapshot snapshot, ScanResult rs = null)
    {
      if (snapshot == null)
      {
        m_NetworksTreeView.Nodes.Clear();
        return;
      }

      SortedDictionary<string, List<AccessPointSnapshot>> groups;

      var ungroupedNetworks = new List<AccessPointSnapshot>();

      AccessPointSnapshot network;
      List<string> collapsedGroupNames = new List<string>();
      TreeNode node = m_NetworksTreeView.SelectedNode;

      // The selection is remembered as the BSSID text for a network node or as the node text for a
      // group node, so it can be found again after the nodes are recreated.
      string selectedNodeText = node != null ? (node.Tag is AccessPointSnapshot ? ((AccessPointSnapshot)node.Tag).Bssid.ToString() : node.Text) : null;

      // Collapsed group names are saved before the clear. Only those names are left collapsed
      // afterwards, so any group that is new in this rebuild opens expanded.
      foreach (TreeNode parent in m_NetworksTreeView.Nodes)
      {
        if (parent.IsExpanded == false)
        {
          collapsedGroupNames.Add(parent.Text);
        }
      }

      groups = GetGroups(snapshot);   // формирует группы по порядку очерёдности групп

      // BeginUpdate and EndUpdate hold back repainting while every node is removed and added
      // again.
      m_NetworksTreeView.BeginUpdate();
      m_NetworksTreeView.Nodes.Clear();

      TreeNode subnodeExists = null;
      TreeNode subnode;
      string text;
      string key; 
      bool newChecked;

      foreach (string grName in groups.Keys)
      {
        List<AccessPointSnapshot> group;
        if (groups.TryGetValue(grName, out group))
        {
          // In SSID grouping, any single-member group other than hidden networks is moved to a
          // shared ungrouped list. With SSID A on two access points and B on one, A gets its own
          // group and B's access point goes under the ungrouped group.
          if (m_GroupingType == GroupingType.Ssid && !grName.Equals(Lang.SRV_HIDDEN_NETWORKS_GROUP_NAME) && group.Count == 1)
          {
            ungroupedNetworks.Add(group[0]);
          }
          else
          {
            node = m_NetworksTreeView.Nodes.Add(grName);
            node.NodeFont = new Font("Segoe UI", 8f, FontStyle.Bold);
            node.ForeColor = Color.DarkGray;

            if (grName == selectedNodeText)
            {
              subnodeExists = node;
            }

            foreach (AccessPointSnapshot item in group)
            {
              // TryGetValue sets key to null when there is no alias, so no alias carries over from
              // the previous item.
              snapshot.AliasList.TryGetValue(item.Bssid, out key);
              string subnodeName;
              if (key != null)
              {
                // In SSID grouping the header already shows the SSID, so a node shows only its
                // alias or BSSID. Other groupings show "name / BSSID".
                subnodeName = m_GroupingType == GroupingType.Ssid ? key : string.Format("{0} / {1}", key, item.Bssid);
              }
              else
              {
                subnodeName = m_GroupingType == GroupingType.Ssid ? item.Bssid.ToString() : string.Format("{0} / {1}", LorlaTo.Localization.Utils.GetRevisedSsid(item.Ssid), item.Bssid);
              }
              subnode = node.Nodes.Add(subnodeName);
              subnode.Tag = item;
              subnode.NodeFont = new Font("Segoe UI Semibold", 8f);
              subnode.ToolTipText = GetTooltipTextFor(item);

              // The check state comes from the current snapshot's SelectedBssids, not from the
              // snapshot parameter. It is assigned only when it differs from the node's current
              // state.
              newChecked = App.Components.ProjectManagement.CurrentSnapshot.SelectedBssids.Contains(item.Bssid);
              if (subnode.Checked != newChecked)
              {
                subnode.Checked = newChecked;
              }

              if (item.Bssid.ToString() == selectedNodeText)
              {
                subnodeExists = subnode;
              }
            }

            if (collapsedGroupNames.Contains(grName) == false)
            {
              node.Expand();
            }
          }
        }
      }

      // The ungrouped node is added after all sorted groups, so it always comes last, whatever its
      // name.
      if (0 < ungroupedNetworks.Count)
      {
        node = m_NetworksTreeView.Nodes.Add(Lang.SRV_UNGROUPED_GROUP_NAME);
        node.NodeFont = new Font("Segoe UI", 8f, FontStyle.Bold);
        node.ForeColor = Color.DarkGray;
        if (Lang.SRV_UNGROUPED_GROUP_NAME == selectedNodeText)
        {
          subnodeExists = node;
        }

        foreach (AccessPointSnapshot ungroupedNetwork in ungroupedNetworks)
        {
          // Only ungrouped networks get their Rssi refreshed from rs here; grouped networks keep
          // the values they already had.
          if (rs != null)
          {
            network = rs.Networks.Where(scanned => scanned.Bssid == ungroupedNetwork.Bssid).SingleOrDefault();
            if (network != null)
            {
              ungroupedNetwork.Rssi = network.Rssi;
            }
          }

          snapshot.AliasList.TryGetValue(ungroupedNetwork.Bssid, out key);
          if (key != null)
          {
            text = string.Format("{0} / {1}", key, ungroupedNetwork.Bssid);
          }
          else
          {
            text = string.Format("{0} / {1}", LorlaTo.Localization.Utils.GetRevisedSsid(ungroupedNetwork.Ssid), ungroupedNetwork.Bssid);
          }

          subnode = node.Nodes.Add(text);
          subnode.Tag = ungroupedNetwork;
          subnode.NodeFont = new Font("Segoe UI Semibold", 8f);
          subnode.ToolTipText = GetTooltipTextFor(ungroupedNetwork);

          newChecked = App.Components.ProjectManagement.CurrentSnapshot.SelectedBssids.Contains(ungroupedNetwork.Bssid);
          if (subnode.Checked != newChecked)
          {
            subnode.Checked = newChecked;
          }

          if (ungroupedNetwork.Bssid.ToString() == selectedNodeText)
          {
            subnodeExists = subnode;
          }
        }

        if (collapsedGroupNames.Contains(Lang.SRV_UNGROUPED_GROUP_NAME) == false)
        {
          node.Expand();
        }
      }

      // The selection is restored only if a node with the same key was rebuilt. Otherwise the tree
      // is left with whatever selection remains after the clear.
      if (subnodeExists != null)
      {
        m_NetworksTreeView.SelectedNode = subnodeExists;
      }

      m_NoNetworks_FlowLayoutPanel.Visible = m_NetworksTreeView.Nodes.Count == 0;

      m_NetworksTreeView.EndUpdate();

      // Runs after EndUpdate, once every child's check state is final, to derive the group checks
      // from them.
      CheckParentsIfAllSubsChecked();
    }

    /// <summary>
    /// Maps group names to their access points. Keys use
    /// AlphaNumericStringComparer.IgnoreCaseComparer, so names differing only in case share one
    /// group and the tree order follows that comparer. In Custom mode every custom group is added
    /// up front, so empty ones still appear.
    /// </summary>
    private SortedDictionary<string, List<AccessPointSnapshot>> GetGroups(Snapshot snapshot)
    {
      var sortedDictionary = new SortedDictionary<string, List<AccessPointSnapshot>>(AlphaNumericStringComparer.IgnoreCaseComparer);
      if (m_GroupingType == GroupingType.Custom)
      {
        foreach (KeyValuePair<string, List<Mac>> customGroup in snapshot.CustomGroups)
        {
          List<AccessPointSnapshot> value = new List<AccessPointSnapshot>();
          sortedDictionary.Add(customGroup.Key, value);
        }
      }

      List<AccessPointSnapshot> group;
      string key;

      foreach (AccessPointSnapshot accessPoint in snapshot.GetFullNetworkList())
      {
        string text;
        switch (m_GroupingType)
        {
          case GroupingType.PhyMode:
            text = LorlaTo.Core.Data.Utils.ConvertPhyTypesToString(accessPoint.PhyTypes);
            break;
          case GroupingType.Channel:
            text = accessPoint.Channel.Number.ToString();
            break;
          case GroupingType.Vendor:
            text = accessPoint.Bssid.VendorName;
            break;
          case GroupingType.Security:
            text = LorlaTo.Core.Data.Utils.ConvertSecurityTypeToString(accessPoint.Security);
            break;
          case GroupingType.FrequencyBand:
            // Any band other than Is2GhzBand is labelled 5.0.
            text = string.Format(Lang.SRV_LEGEND_BAND_FORMAT, accessPoint.Channel.Band == BandType.Is2GhzBand ? 2.4 : 5.0, Lang.GLOB_GHZ);
            break;
          case GroupingType.Custom:
            // SingleOrDefault throws if a BSSID sits in more than one custom group. A BSSID in no
            // custom group gets a default pair whose Key is null, which falls through to the
            // ungrouped name below.
            text = snapshot.CustomGroups.SingleOrDefault((KeyValuePair<string, List<Mac>> o) => o.Value.Contains(accessPoint.Bssid)).Key;
            break;
          default:
            text = accessPoint.Ssid;
            break;
        }
        key = text;
        // An empty key gets a fallback name: hidden networks for SSID, unknown vendor for Vendor,
        // and ungrouped for every other type, including unassigned custom members.
        if (string.IsNullOrEmpty(key))
        {
          switch (m_GroupingType)
          {
            case GroupingType.Ssid:
              text = Lang.SRV_HIDDEN_NETWORKS_GROUP_NAME;
              break;
            case GroupingType.Vendor:
              text = Lang.SRV_UNKNOWN_VENDOR_NETWORKS_GROUP_NAME;
              break;
            default:
              text = Lang.SRV_UNGROUPED_GROUP_NAME;
              break;
          }
          key = text;
        }
        if (!sortedDictionary.TryGetValue(key, out group))
        {
          group = new List<AccessPointSnapshot>();
          sortedDictionary.Add(key, group);
        }
        group.Add(accessPoint);
      }
      return sortedDictionary;
    }

    /// <summary>
    /// A group is checked only if it has at least one child and every child is checked. A group
    /// with no children is always unchecked.
    /// </summary>
    private void CheckParentsIfAllSubsChecked()
    {
      bool newChecked;

      foreach (TreeNode parent in m_NetworksTreeView.Nodes)
      {
        newChecked = true;

        if (parent.Nodes.Count == 0)
        {
          newChecked = false;
        }
        else
        {
          foreach (object child in parent.Nodes)
          {
            if (((TreeNode)child).Checked == false)
            {
              newChecked = false;
              break;
            }
          }
        }

        if (parent.Checked != newChecked)
        {
          parent.Checked = newChecked;
        }
      }
    }

    private void SetSelectedNetworks(List<Mac> list)
    {
      // The given list is assigned as the selection, and then the heatmap and the overlay images
      // are redrawn to match it.
      App.Components.ProjectManagement.CurrentSnapshot.SelectedBssids = list;

      m_SurveyWorkView.UpdateHeatmap();
      m_SurveyWorkView.UpdateOverlayImages();
    }

    /// <summary>
    /// Off the UI thread, the call is sent back to this control's thread. On the UI thread, it sets
    /// each network node's check from bssids and recomputes the group checks in the same pass. Here
    /// a group with no network children ends up checked, because newChecked starts true.
    /// </summary>
    private void UpdateSelectedNetworksCheckboxes(List<Mac> bssids)
    {
      if (this.InvokeRequired == true)
      {
        try
        {
          InvokeHelper.InvokeOperation(this, new Action<List<Mac>>(UpdateSelectedNetworksCheckboxes), bssids);
        }
        catch (System.InvalidOperationException)
        {

        }
        catch (System.NullReferenceException)
        {

        }
      }
      else
      {
        bool newChecked;
        foreach (TreeNode parent in m_NetworksTreeView.Nodes)
        {
          newChecked = true;

          foreach (TreeNode child in parent.Nodes)
          {
            var network = child.Tag as AccessPointSnapshot;
            if (network != null)
            {
              if (bssids.Contains(network.Bssid))
              {
                if (child.Checked == false)
                {
                  child.Checked = true;
                }
              }
              else
              {
                if (child.Checked == true)
                {
                  child.Checked = false;
                }

                newChecked = false;
              }
            }
          }

          if (parent.Checked != newChecked)
          {
            parent.Checked = newChecked;
          }
        }

        m_NetworksTreeView.Invalidate();
      }
    }

    /// <summary>
    /// Builds one line each for SSID, BSSID, channel, security and PHY mode. The vendor line is
    /// added last, without a trailing newline, and only when a vendor name is known.
    /// </summary>
    private static String GetTooltipTextFor(AccessPointSnapshot network)
    {
      var sb = new StringBuilder();

      sb.AppendLine(string.Format(Lang.SRV_TIP_SSID_FORMAT, LorlaTo.Localization.Utils.GetRevisedSsid(network.Ssid)));
      sb.AppendLine(string.Format(Lang.SRV_TIP_BSSID_FORMAT, network.Bssid));
      sb.AppendLine(string.Format(Lang.SRV_TIP_CHANNEL_FORMAT, network.Channel.Number));
      sb.AppendLine(string.Format(Lang.SRV_TIP_SECURITY_MODE_FORMAT, LorlaTo.Core.Data.Utils.ConvertSecurityTypeToString(network.Security)));
      sb.AppendLine(string.Format(Lang.SRV_TIP_PHY_MODE_FORMAT, LorlaTo.Core.Data.Utils.ConvertPhyTypesToString(network.PhyTypes)));

      string vendor = network.Bssid.VendorName;
      if (vendor != null)
      {
        sb.Append(string.Format(Lang.SRV_TIP_VENDOR_FORMAT, vendor));
      }

      return sb.ToString();
    }

    protected override void OnKeyDown(KeyEventArgs args)
    {
      if (args == null)
      {
        // Null arguments are rejected with ParameterException before the base handler runs.
        throw new ParameterException("args", args, null);
      }

      // The base call comes first, so the control's usual KeyDown handling runs before the
      // shortcuts.
      base.OnKeyDown(args);

      if (args.Control)
      {
        // Both the numpad keys and the main-keyboard keys work with Control: plus zooms in, minus
        // zooms out, 0 zooms to fit, and Z undoes.
        switch (args.KeyCode)
        {
          case Keys.Add:
          case Keys.Oemplus:
            m_SurveyWorkView.ZoomIn();
            break;
          case Keys.Subtract:
          case Keys.OemMinus:
            m_SurveyWorkView.ZoomOut();
            break;
          case Keys.D0:
          case Keys.NumPad0:
            m_SurveyWorkView.ZoomFit();
            break;
          case Keys.Z:
            m_SurveyWorkView.Undo();
            break;
          default:
            // No operations.
            break;
        }
      }
    }

    /// <summary>
    /// Occurs when the property <see cref="HasSurvey"/> changes its own value. 
    /// </summary>
    /// <param name="args"> The <see cref="EventArgs"/> instance containing the event data. </param>
    private void OnHasSurveyChanged(EventArgs args)
    {
      if (HasSurveyChanged != null)
      {
        HasSurveyChanged(this, args);
      }
    }

    private void OnCanExportChanged(EventArgs args)
    {
      // The event is raised only when it has subscribers.
      if(CanExportChanged != null)
      {
        CanExportChanged(this, args);
      }
    }

    /// <summary>
    /// On a ViewUnits change, the calibration value is converted so it keeps the same physical
    /// length: 10 meters becomes about 32.8 feet. This assumes the old value was in the other unit,
    /// and any value other than Meters is treated as feet. A RecentFiles change rebuilds the
    /// recent-project buttons.
    /// </summary>
    private void Settings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
      var settings = sender as Settings;
      if (settings != null)
      {
        var name = args.PropertyName;
        if (name == "ViewUnits")
        {
          if (settings.ViewUnits == (int)MapUnitType.Meters)
          {
            m_CalibrationUnits_Button.Tag = MapUnitType.Meters;
            m_CalibrationUnits_Button.Text = Lang.GLOB_METERS;
            m_CalibrationNumericUpDown.Value = (decimal)((double)m_CalibrationNumericUpDown.Value).Convert(MapUnitType.Feet, MapUnitType.Meters);
          }
          else
          {
            m_CalibrationUnits_Button.Tag = MapUnitType.Feet;
            m_CalibrationUnits_Button.Text = Lang.GLOB_FEET;
            m_CalibrationNumericUpDown.Value = (decimal)((double)m_CalibrationNumericUpDown.Value).Convert(MapUnitType.Meters, MapUnitType.Feet);
          }
        }
        else if (name == "RecentFiles")
        {
          AdjustOpenRecentProjectButtons();
        }
      }
    }

    private void ProjectManagement_CurrentProjectChanged(object sender, EventArgs args)
    {
      AdjustZoneListControls();
    }

    /// <summary>
    /// Unsubscribes from the outgoing zone before the switch. Together with the Changed handler
    /// this keeps exactly one zone subscribed, so renaming an old zone no longer rebuilds the menu.
    /// </summary>
    private void ProjectManagement_CurrentZoneChanging(object sender, EventArgs args)
    {
      if (App.Components.ProjectManagement.CurrentZone != null)
      {
        App.Components.ProjectManagement.CurrentZone.PropertyChanged -= CurrentZone_PropertyChanged;
      }
    }

    private void ProjectManagement_CurrentZoneChanged(object sender, EventArgs args)
    {
      if (App.Components.ProjectManagement.CurrentZone != null)
      {
        // The new zone is subscribed so that renaming it refreshes the zone menu.
        App.Components.ProjectManagement.CurrentZone.PropertyChanged += CurrentZone_PropertyChanged;
      }

      AdjustZoneListControls();
      AdjustSnapshotListControl();

      // The first snapshot becomes current when the zone has any. Otherwise the current snapshot
      // is left as it was.
      if (App.Components.ProjectManagement.CurrentZone != null && App.Components.ProjectManagement.CurrentZone.Snapshots.Count != 0)
      {
        App.Components.ProjectManagement.CurrentSnapshot = App.Components.ProjectManagement.CurrentZone.Snapshots[0];
      }
    }

    private void CurrentZone_PropertyChanged(object sender, LorlaTo.Core.PropertyChangedEventArgs args)
    {
      // Only a Name change on a Zone rebuilds the zone menu; other properties are ignored.
      if (sender is Zone && args.PropertyName == "Name")
      {
        AdjustZoneListControls();
      }
    }

    private void ProjectManagement_CurrentSnapshotChanged(object sender, EventArgs args)
    {
      // A calculable snapshot opens in Visualization mode. Any other snapshot opens in Scan mode
      // and refreshes the stop/resume button.
      if (App.Components.ProjectManagement.CurrentSnapshot != null)
      {
        if (App.Components.ProjectManagement.CurrentSnapshot.IsCalculable)
        {
          m_SurveyWorkView.Mode = SurveyWorkView.ViewMode.Visualization;
        }
        else
        {
          m_SurveyWorkView.Mode = SurveyWorkView.ViewMode.Scan;
          AdjustStopResumeButton();
        }

        // CurrentZone must be set whenever a snapshot is current. IndexOf gives -1 if the snapshot
        // is not in that zone.
        m_SnapshotListControl.ItemIndexCurrent = App.Components.ProjectManagement.CurrentZone.Snapshots.IndexOf(App.Components.ProjectManagement.CurrentSnapshot);
      }
      else
      {
        m_SnapshotListControl.ItemIndexCurrent = -1;
      }

      // HasSurvey follows whether any snapshot is current.
      HasSurvey = App.Components.ProjectManagement.CurrentSnapshot != null;
    }

    private void CreateProject_Button_Click(object sender, EventArgs args)
    {
      // A project is created only when KeyActivator.UsingFeature returns true for the Project
      // feature.
      if (App.Components.KeyActivator.UsingFeature(AppFeatureType.Project))
      {
        TryCreateProject();
      }
    }

    private void OpenProject_Button_Click(object sender, EventArgs args)
    {
      OpenProject();
    }

    private void OpenSampleProject_Button_Click(object sender, EventArgs args)
    {
      // Senders that are not an ImageButton, or whose Tag is not a SampleProjectType, are ignored.
      var button = sender as ImageButton;
      if (button != null)
      {
        var type = button.Tag;
        if (type is SampleProjectType)
        {
          var sampleProjectType = (SampleProjectType)type;
          TryLoadProjectFromData(sampleProjectType);
        }
      }
    }

    private void OpenRecentProject_Button_Click(object sender, EventArgs args)
    {
      var button = sender as ImageButton;
      if (button != null)
      {
        // The recent file path comes from the button's Tag. Buttons without a string Tag do
        // nothing.
        var file = button.Tag as string;
        if (file != null)
        {
          TryLoadProjectFromFile(file, true);
        }
      }
    }

    private void SurveySettingsBack_Button_Click(object sender, EventArgs args)
    {
      // Leaving survey settings restores the work view's mode using the same calculable test as a
      // snapshot change, then returns to Work. CurrentSnapshot must be set here.
      if (m_ViewMode == Mode.SurveySettings)
      {
        if (App.Components.ProjectManagement.CurrentSnapshot.IsCalculable)
        {
          m_SurveyWorkView.Mode = SurveyWorkView.ViewMode.Visualization;
        }
        else
        {
          m_SurveyWorkView.Mode = SurveyWorkView.ViewMode.Scan;
          AdjustStopResumeButton();
        }

        m_ViewMode = Mode.Work;
        AdjustControlsForViewMode();
      }
      else if (m_ViewMode == Mode.Calibration)
      {
        // Backing out of calibration discards the current zone and marks the project as changed.
        // The first remaining zone becomes current, or none if no zones remain, and the view
        // returns to survey settings. Any other mode does nothing.
        App.Components.ProjectManagement.CurrentProject.Zones.Remove(App.Components.ProjectManagement.CurrentZone);
        App.Components.ProjectManagement.CurrentProject.HasChanges = true;
        if (App.Components.ProjectManagement.CurrentProject.Zones.Count == 0)
        {
          App.Components.ProjectManagement.CurrentZone = null;
        }
        else
        {
          App.Components.ProjectManagement.CurrentZone = App.Components.ProjectManagement.CurrentProject.Zones[0];
        }

        m_ViewMode = Mode.SurveySettings;
        AdjustControlsForViewMode();
      }
    }
  }
}
