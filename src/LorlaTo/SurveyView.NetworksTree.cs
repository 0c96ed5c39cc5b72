/*
 * Drives the network tree beside the survey map and the scale calibration controls. UpdateTreeView
 * rebuilds the tree from a snapshot, grouped as GetGroups decides, and keeps the selection and
 * collapsed groups across the rebuild. Hovering the map or receiving new scan data writes readings
 * into the network objects held in node tags, and NetworksTreeView_DrawNode paints each row from
 * those objects. The code shares m_ProjectManagement.CurrentSnapshot, NetworksGroupingType and the
 * ViewUnits setting. MouseDown selects the row under the pointer before MouseClick builds the
 * right-click menu from that selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using LorlaTo.Localization;
using LorlaTo.Survey;
using LorlaTo.Survey.II;

namespace LorlaTo {
	public partial class SurveyView : UserControl {
		//-------------------------------

		private void SurveyWorkView_HoveredMapPositionChanged(object sender, EventArgs args) {
			// Hover readings are used only in visualization mode. When the pointer leaves the map,
			// no position is reported and null is passed on, so every row falls back to the -96
			// and zero readings.
			Point? p = SurveyWorkView.HoveredMapPosition;
			if (p.HasValue) {
				if (SurveyWorkView.Mode == SurveyWorkView.ViewMode.Visualization) {
					if (m_ProjectManagement.CurrentSnapshot != null) {
						// The region is built at scale 1.0 so it can be tested against the raw map
						// point. Points outside the surveyed area give null readings, and the
						// snapshot is not asked for a value there.
						var region = App.Current.Painter.GetSurveyedRegion(m_ProjectManagement.CurrentSnapshot, 1.0);
						Core.WlanScanResult rs;
						if (region.IsVisible(p.Value) == true) {
							Vector position = new Vector(p.Value.X, p.Value.Y);
							rs = m_ProjectManagement.CurrentSnapshot.GetValueForLocation(position);
						} else {
							rs = null;
						}
						UpdateNetworksTreeView(rs);
						// The phy-mode legend is refreshed only while that visualization is shown.
						if (Core.Survey.HeatmapManagement.Default.VisualizationTypeCurrent == Core.Survey.VisualizationType.PhyModeCoverage) {
							UpdatePhyModeLegend(rs);
						}
					} else {
						;
					}
				} else {
					;
				}
			} else {
				if (SurveyWorkView.Mode == SurveyWorkView.ViewMode.Visualization) {
					UpdateNetworksTreeView(null);
					if (Core.Survey.HeatmapManagement.Default.VisualizationTypeCurrent == Core.Survey.VisualizationType.PhyModeCoverage) {
						UpdatePhyModeLegend(null);
					}
				} else {
					;
				}
			}
		}

		//-------------------------------

		public void SurveyWorkView_DataChanged(object sender, DataChangedEventArgs args) {
			// The event may arrive on a worker thread. The same handler is re-invoked with the
			// same arguments through InvokeHelper, so the tree and buttons are touched only on the
			// UI thread.
			if (InvokeRequired == true) {
				InvokeHelper.InvokeOperation(this, new DataChangedEventHandler(SurveyWorkView_DataChanged), new object[] { sender, args });
			} else {
				// The cast needs args.Data to be a WlanScanResult or null; any other type throws
				// InvalidCastException. The result is passed on so that ungrouped networks pick up
				// its fresh RSSI.
				Core.WlanScanResult wlanScanResult = (Core.WlanScanResult)args.Data;
				UpdateTreeView(m_ProjectManagement.CurrentSnapshot, wlanScanResult);
				AdjustStopResumeButton();
				AdjustUndoButton();
			}
		}

		/// <summary>
		/// Shows how many calibration points are placed. Once both exist, it derives the real
		/// length of the marked line and enables Continue.
		/// </summary>
		private void SurveyWorkView_CalibrationPointsChanged(object sender, CalibrationPointsChangedEventArgs args) {
			if (args.Begin.HasValue == true && args.End.HasValue == true) {
				m_CalibrationLabel.Text = String.Format(Lang.SRV_CALLIBRATION_POINT_COUNT_FORMAT, 2);
				m_CalibrationLabel.ForeColor = Color.Green;

				Point begin = args.Begin.Value;
				Point end = args.End.Value;
				// The pixel distance is divided by PixelsPerMeter to get meters. For example,
				// points (0,0) and (300,400) are 500 px apart, which at 50 px/m gives 10 m, or
				// about 32.8 ft when feet are shown.
				var distance = Math.Sqrt(Math.Pow(begin.X - end.X, 2) + Math.Pow(begin.Y - end.Y, 2)) / m_ProjectManagement.CurrentSnapshot.PixelsPerMeter;
				if (Properties.Settings.Default.ViewUnits != (int)MapUnitType.Meters) {
					distance = distance.Convert(MapUnitType.Meters, MapUnitType.Feet);
				}
				// Assigning Value raises ValueChanged when the value differs. That handler
				// converts back to meters and rescales the snapshot.
				m_CalibrationNumericUpDown.Value = (decimal)distance;

				m_SurveySettingsContinue_Button.Enabled = true;
			} else if (args.Begin.HasValue == true && args.End.HasValue == false) {
				// A Begin point with no End point means one point is placed, so Continue stays
				// disabled.
				m_CalibrationLabel.Text = String.Format(Lang.SRV_CALLIBRATION_POINT_COUNT_FORMAT, 1);
				m_CalibrationLabel.ForeColor = Color.Red;
				m_SurveySettingsContinue_Button.Enabled = false;
			} else if (args.Begin.HasValue == false && args.End.HasValue == false) {
				// An End point without a Begin point matches no branch, so the label and button
				// keep their previous state.
				m_CalibrationLabel.Text = String.Format(Lang.SRV_CALLIBRATION_POINT_COUNT_FORMAT, 0);
				m_CalibrationLabel.ForeColor = Color.Red;
				m_SurveySettingsContinue_Button.Enabled = false;
			}
		}

		/// <summary>
		/// Turns the typed length back into meters and applies it as the snapshot scale.
		/// </summary>
		private void CalibrationNumericUpDown_ValueChanged(object sender, EventArgs args) {
			double v = (double)m_CalibrationNumericUpDown.Value;
			if (Properties.Settings.Default.ViewUnits != (int)MapUnitType.Meters) {
				v = v.Convert(MapUnitType.Feet, MapUnitType.Meters);
			}
			// Zero and negative lengths are ignored and never reach AdjustScaleForSnapshot.
			if (0.0 < v) {
				SurveyWorkView.AdjustScaleForSnapshot(v);
			}
		}

		/// <summary>
		/// Switches the calibration length between meters and feet without changing the physical
		/// length it stands for.
		/// </summary>
		private void CalibrationUnits_ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs args) {
			// The button's Tag holds the unit currently shown, and each menu item's Tag holds the
			// unit it selects.
			MapUnitType from = (MapUnitType)m_CalibrationUnits_Button.Tag;
			MapUnitType to = (MapUnitType)args.ClickedItem.Tag;
			if (from != to) {
				// The setting is stored before the value is converted. The ValueChanged that the
				// assignment raises then reads the new unit and still yields the same meters. Any
				// unit other than meters is stored as feet.
				Properties.Settings.Default.ViewUnits = (int)(to == MapUnitType.Meters ? MapUnitType.Meters : MapUnitType.Feet);
				m_CalibrationNumericUpDown.Value = (decimal)((double)m_CalibrationNumericUpDown.Value).Convert(from, to);
			}
		}

		/// <summary>
		/// Copies readings for the hovered location into the network object tagged on each
		/// second-level node, then repaints so DrawNode shows them.
		/// </summary>
		private void UpdateNetworksTreeView(Core.WlanScanResult rs) {
			foreach (TreeNode g in NetworksTreeView.Nodes) {
				foreach (TreeNode s in g.Nodes) {
					object tag = s.Tag;
					Core.AccessPointSnapshot network = tag as Core.AccessPointSnapshot;
					if (network != null) {
						// Networks are matched by BSSID. SingleOrDefault throws if the scan result
						// holds the same BSSID twice.
						var value = rs != null ? rs.Networks.Where((n) => String.Equals(n.Bssid, network.Bssid)).SingleOrDefault() : null;
						if (value != null) {
							network.Rssi = value.Rssi;
							network.MaxInteferenceRssi = value.MaxInteferenceRssi;
							network.HttpDownloadBitsPerSec = value.HttpDownloadBitsPerSec;
							network.HttpUploadBitsPerSec = value.HttpUploadBitsPerSec;
							network.TransmitRateBitsPerSec = value.TransmitRateBitsPerSec;
						} else {
							// A network missing from the result, or a null result, is shown as -96
							// RSSI and zero throughput.
							network.Rssi = -96.0;
							network.MaxInteferenceRssi = -96.0;
							network.HttpDownloadBitsPerSec = 0;
							network.HttpUploadBitsPerSec = 0;
							network.TransmitRateBitsPerSec = 0;
						}
					} else {
						;
					}
				}
			}
			// Only the tag objects changed, so an invalidate is enough and no rebuild is needed.
			NetworksTreeView.Invalidate();
		}

		/// <summary>
		/// A group node ends up checked only when it has at least one child and every child is
		/// checked. For example, a group with children checked, checked, unchecked becomes
		/// unchecked, and an empty custom group is always unchecked.
		/// </summary>
		private void CheckParentsIfAllSubsChecked() {
			foreach (TreeNode g in NetworksTreeView.Nodes) {
				Boolean c = true;
				if (g.Nodes.Count == 0) {
					c = false;
				} else {
					foreach (TreeNode s in g.Nodes) {
						if (s.Checked == false) {
							c = false;
							break;
						}
					}
				}
				// Checked is assigned only when it differs from the computed state.
				if (g.Checked != c) {
					g.Checked = c;
				}
			}
		}

		//-------------------------------

		public static String GetTooltipTextFor(Core.AccessPointSnapshot network) {
			// Builds the row tooltip, one AppendLine per field.
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(String.Format(Lang.SRV_TIP_SSID_FORMAT, Core.AccessPointSnapshot.GetRevisedSsid(network.Ssid)));
			sb.AppendLine(String.Format(Lang.SRV_TIP_BSSID_FORMAT, network.Bssid));
			sb.AppendLine(String.Format(Lang.SRV_TIP_CHANNEL_FORMAT, network.Channel.Number));
			sb.AppendLine(String.Format(Lang.SRV_TIP_SECURITY_MODE_FORMAT, Core.AccessPointSnapshot.ConvertSecurityTypeToString(network.Security)));
			sb.AppendLine(String.Format(Lang.SRV_TIP_PHY_MODE_FORMAT, Core.AccessPointSnapshot.ConvertPhyTypesToString(network.PhyTypes)));
			// The vendor line is added only when the BSSID maps to a short vendor name. It is the
			// last line and has no trailing newline.
			String shortName = Vendors.Current.GetShortVendorNameFrom(network.Bssid);
			if (shortName != null) {
				sb.Append(String.Format(Lang.SRV_TIP_VENDOR_FORMAT, shortName));
			} else {
				;
			}
			return sb.ToString();
		}

		//-------------------------------

		private void UpdateTreeView(Survey.Snapshot snapshot, Core.WlanScanResult rs = null) {
			// Rebuilds the whole tree and restores what the user had selected and collapsed. A
			// null snapshot only clears the nodes.
			if (snapshot != null) {
				// Save selected node
				var oldSelectedNode = NetworksTreeView.SelectedNode;
				// Network rows are identified by BSSID and group rows by their text. The selection
				// can then be found again on the freshly created nodes.
				String selectedTreeNodeIdentifier;
				if (oldSelectedNode != null) {
					if (oldSelectedNode.Tag is Core.AccessPointSnapshot) {
						var oldSelectedNetwork = (Core.AccessPointSnapshot)oldSelectedNode.Tag;
						selectedTreeNodeIdentifier = oldSelectedNetwork.Bssid;
					} else {
						selectedTreeNodeIdentifier = oldSelectedNode.Text;
					}
				} else {
					selectedTreeNodeIdentifier = null;
				}

				// Save expand state
				List<String> expandedTreeNodeIdentifiers = new List<String>();
				// This list collects the names of collapsed groups. Later, any group not in it is
				// expanded, so new groups open by default and collapsed ones stay collapsed.
				foreach (TreeNode oldRootNode in NetworksTreeView.Nodes) {
					if (oldRootNode.IsExpanded == false) {
						expandedTreeNodeIdentifiers.Add(oldRootNode.Text);
					} else {
						;
					}
				}

				List<Core.AccessPointSnapshot> ungroupedGroup = new List<Core.AccessPointSnapshot>();
				// The groups are ordered by AlphaNumericComparer, and that order becomes the order
				// of the root nodes.
				SortedDictionary<string, List<Core.AccessPointSnapshot>> groups = GetGroups(snapshot);
				// BeginUpdate and EndUpdate bracket the clear and refill so the tree repaints
				// once.
				NetworksTreeView.BeginUpdate();
				NetworksTreeView.Nodes.Clear();
				foreach (String groupName in groups.Keys) {
					List<Core.AccessPointSnapshot> group;
					// The lookup always succeeds because the loop walks the dictionary's own keys.
					if (groups.TryGetValue(groupName, out group) == true) {
						// In SSID grouping, a named SSID with a single access point gets no group
						// of its own. For example, "Guest" with one BSSID moves under the
						// ungrouped node while "Office" with three stays a group. Hidden networks
						// always keep their group.
						if (NetworksGroupingType == GroupingType.Ssid && groupName.Equals(Lang.SRV_HIDDEN_NETWORKS_GROUP_NAME) == false && group.Count == 1) {
							ungroupedGroup.Add(group.First());
						} else {
							var rootNode = NetworksTreeView.Nodes.Add(groupName);
							rootNode.NodeFont = new Font("Segoe UI", 8.0f, FontStyle.Bold);
							rootNode.ForeColor = Color.DarkGray;
							// A group row that was selected before the rebuild is remembered so it
							// can be reselected.
							if (groupName == selectedTreeNodeIdentifier) {
								oldSelectedNode = rootNode;
							} else {
								;
							}
							foreach (var network in group) {
								String alias;
								snapshot.AliasList.TryGetValue(network.Bssid, out alias);
								String nodeText;
								if (alias != null) {
									// In SSID grouping the group name already shows the SSID, so a
									// row shows just the alias or BSSID. Other groupings show
									// "name / BSSID".
									nodeText = NetworksGroupingType == GroupingType.Ssid ? alias : String.Format("{0} / {1}", alias, network.Bssid);
								} else {
									nodeText = NetworksGroupingType == GroupingType.Ssid ? network.Bssid : String.Format("{0} / {1}", Core.AccessPointSnapshot.GetRevisedSsid(network.Ssid), network.Bssid);
								}
								var networkNode = rootNode.Nodes.Add(nodeText);
								networkNode.Tag = network;
								networkNode.NodeFont = new Font("Segoe UI Semibold", 8.0f);
								networkNode.ToolTipText = GetTooltipTextFor(network);
								// The check state is taken from the current snapshot's selected
								// BSSIDs, not from the snapshot passed in.
								Boolean isChecked = m_ProjectManagement.CurrentSnapshot.SelectedBssids.Contains(network.Bssid);
								if (networkNode.Checked != isChecked) {
									networkNode.Checked = isChecked;
								}
								if (network.Bssid == selectedTreeNodeIdentifier) {
									oldSelectedNode = networkNode;
								} else {
									;
								}
							}
							// Groups absent from the collapsed list are expanded.
							if (expandedTreeNodeIdentifiers.Contains(groupName) == false) {
								rootNode.Expand();
							}
						}
					} else {
						;
					}
				}

				// The ungrouped node is added after all sorted groups, so it is always the last
				// root.
				if (0 < ungroupedGroup.Count) {
					var rootNode = NetworksTreeView.Nodes.Add(Lang.SRV_UNGROUPED_GROUP_NAME);
					rootNode.NodeFont = new Font("Segoe UI", 8.0f, FontStyle.Bold);
					rootNode.ForeColor = Color.DarkGray;
					if (Lang.SRV_UNGROUPED_GROUP_NAME == selectedTreeNodeIdentifier) {
						oldSelectedNode = rootNode;
					} else {
						;
					}
					foreach (var network in ungroupedGroup) {
						// Only these ungrouped rows take RSSI from the new scan result here.
						// Grouped rows are refreshed by UpdateNetworksTreeView.
						if (rs != null) {
							var newNetwork = rs.Networks.Where((n) => String.Equals(n.Bssid, network.Bssid)).SingleOrDefault();
							if (newNetwork != null) {
								network.Rssi = newNetwork.Rssi;
							} else {
								;
							}
						} else {
							;
						}
						String alias;
						snapshot.AliasList.TryGetValue(network.Bssid, out alias);
						String nodeText;
						if (alias != null) {
							// Ungrouped rows always show "alias / BSSID" or "SSID / BSSID",
							// because no group name carries the SSID.
							nodeText = String.Format("{0} / {1}", alias, network.Bssid);
						} else {
							nodeText = String.Format("{0} / {1}", Core.AccessPointSnapshot.GetRevisedSsid(network.Ssid), network.Bssid);
						}
						var networkNode = rootNode.Nodes.Add(nodeText);
						networkNode.Tag = network;
						networkNode.NodeFont = new Font("Segoe UI Semibold", 8.0f);
						networkNode.ToolTipText = GetTooltipTextFor(network);
						Boolean isChecked = m_ProjectManagement.CurrentSnapshot.SelectedBssids.Contains(network.Bssid);
						if (networkNode.Checked != isChecked) {
							networkNode.Checked = isChecked;
						}
						if (network.Bssid == selectedTreeNodeIdentifier) {
							oldSelectedNode = networkNode;
						} else {
							;
						}
					}
					if (expandedTreeNodeIdentifiers.Contains(Lang.SRV_UNGROUPED_GROUP_NAME) == false) {
						rootNode.Expand();
					} else {
						;
					}
				} else {
					;
				}

				// Restore selected node
				if (oldSelectedNode != null) {
					// If the old selection no longer exists, the tree keeps whatever selection it
					// has after the rebuild.
					NetworksTreeView.SelectedNode = oldSelectedNode;
				} else {
					;
				}
				// The empty-state panel shows when no group was produced.
				m_NoNetworks_FlowLayoutPanel.Visible = NetworksTreeView.Nodes.Count == 0;
				NetworksTreeView.EndUpdate();
				// This runs after EndUpdate, once every child's check state is set.
				CheckParentsIfAllSubsChecked();
			} else {
				NetworksTreeView.Nodes.Clear();
			}
		}

		/// <summary>
		/// Maps each network to a group name under the current grouping type.
		/// </summary>
		private SortedDictionary<string, List<Core.AccessPointSnapshot>> GetGroups(Survey.Snapshot snapshot) {
			// In custom grouping, every defined custom group is added first, so groups with no
			// networks still appear as empty root nodes.
			SortedDictionary<string, List<Core.AccessPointSnapshot>> groups = new SortedDictionary<string, List<Core.AccessPointSnapshot>>(new AlphaNumericComparer());
			if (NetworksGroupingType == GroupingType.Custom) {
				foreach (KeyValuePair<string, List<string>> pair in snapshot.CustomGroups) {
					List<Core.AccessPointSnapshot> group = new List<Core.AccessPointSnapshot>();
					groups.Add(pair.Key, group);
				}
			} else {
				;
			}

			foreach (var network in snapshot.GetFullNetworkList()) {
				String name;
				switch (NetworksGroupingType) {
					case GroupingType.PhyMode:
						name = Core.AccessPointSnapshot.ConvertPhyTypesToString(network.PhyTypes);
						break;
					case GroupingType.Channel:
						name = network.Channel.Number.ToString();
						break;
					case GroupingType.Vendor:
						name = Vendors.Current.GetShortVendorNameFrom(network.Bssid);
						break;
					case GroupingType.Security:
						name = Core.AccessPointSnapshot.ConvertSecurityTypeToString(network.Security);
						break;
					case GroupingType.FrequencyBand:
						// Any band other than 2.4 GHz is labelled 5 GHz.
						name = String.Format(Lang.SRV_LEGEND_BAND_FORMAT, network.Channel.Band == Core.FrequencyBand.TwoDotFourHz ? 2.4 : (double)5.0, Lang.GLOB_GHZ);
						break;
					case GroupingType.Custom:
						// A network in no custom group gets the default pair, whose Key is null,
						// and so it lands in the ungrouped group. A BSSID listed in two custom
						// groups makes SingleOrDefault throw.
						name = snapshot.CustomGroups.Where((o) => o.Value.Contains(network.Bssid)).SingleOrDefault().Key;
						break;
					case GroupingType.Ssid:
					default:
						name = network.Ssid;
						break;
				}
				// A null or empty name falls back by grouping type: hidden networks for SSID,
				// unknown vendor for Vendor, and the ungrouped name for the rest.
				if (String.IsNullOrEmpty(name) == true) {
					switch (NetworksGroupingType) {
						case GroupingType.Ssid:
							name = Lang.SRV_HIDDEN_NETWORKS_GROUP_NAME;
							break;
						case GroupingType.Vendor:
							name = Lang.SRV_UNKNOWN_VENDOR_NETWORKS_GROUP_NAME;
							break;
						default:
							name = Lang.SRV_UNGROUPED_GROUP_NAME;
							break;
					}
				} else {
					;
				}
				List<Core.AccessPointSnapshot> group;
				// Groups are created lazily the first time a name is seen.
				if (groups.TryGetValue(name, out group) == false) {
					group = new List<Core.AccessPointSnapshot>();
					groups.Add(name, group);
				} else {
					;
				}
				group.Add(network);
			}

			return groups;
		}

		/// <summary>
		/// Highlights the chosen network on the map, or clears the highlight when a group row is
		/// chosen.
		/// </summary>
		private void NetworksTreeView_AfterSelect(object sender, TreeViewEventArgs args) {
			Core.AccessPointSnapshot network = args.Node.Tag as Core.AccessPointSnapshot;
			if (network != null) {
				SurveyWorkView.HighlightedBssid = network.Bssid;
			} else {
				SurveyWorkView.HighlightedBssid = null;
			}
		}

		/// <summary>
		/// Builds a fresh context menu on each right-click. Each item's enabled state is read from
		/// the selection that MouseDown has just set.
		/// </summary>
		private void NetworksTreeView_MouseClick(object sender, MouseEventArgs args) {
			if (args.Button == MouseButtons.Right) {
				ContextMenuStrip mainMenu = new ContextMenuStrip();
				mainMenu.ShowImageMargin = false;
				mainMenu.ShowCheckMargin = false;

				Controls.MenuItem changeAliasItem = new Controls.MenuItem();
				changeAliasItem.Padding = new Padding(10, 2, 0, 2);
				changeAliasItem.Text = Lang.SRV_CMI_CHANGE_ALIAS;
				// An alias can be changed only when a network row is selected.
				changeAliasItem.Enabled = NetworksTreeView.SelectedNode != null && NetworksTreeView.SelectedNode.Tag is Core.AccessPointSnapshot;
				changeAliasItem.Click += ChangeAliasItem_Click;
				mainMenu.Items.Add(changeAliasItem);

				Controls.MenuItem addCustomGroupItem = new Controls.MenuItem();
				addCustomGroupItem.Padding = new Padding(10, 2, 0, 2);
				addCustomGroupItem.Text = Lang.SRV_CMI_CREATE_CUSTOM_GROUP;
				addCustomGroupItem.Enabled = NetworksGroupingType == GroupingType.Custom;
				addCustomGroupItem.Click += AddCustomGroupItem_Click;
				mainMenu.Items.Add(addCustomGroupItem);

				Controls.MenuItem renameCustomGroupItem = new Controls.MenuItem();
				renameCustomGroupItem.Padding = new Padding(10, 2, 0, 2);
				renameCustomGroupItem.Text = Lang.SRV_CMI_RENAME_CUSTOM_GROUP;
				// Renaming applies only to a custom group row, where Tag is null, and never to the
				// ungrouped row.
				renameCustomGroupItem.Enabled = NetworksGroupingType == GroupingType.Custom && NetworksTreeView.SelectedNode != null && NetworksTreeView.SelectedNode.Tag == null && NetworksTreeView.SelectedNode.Text != Lang.SRV_UNGROUPED_GROUP_NAME;
				renameCustomGroupItem.Click += RenameCustomGroupItem_Click;
				mainMenu.Items.Add(renameCustomGroupItem);

				Controls.MenuItem removeCustomGroupItem = new Controls.MenuItem();
				removeCustomGroupItem.Padding = new Padding(10, 2, 0, 2);
				removeCustomGroupItem.Text = Lang.SRV_CMI_REMOVE_CUSTOM_GROUP;
				removeCustomGroupItem.Enabled = NetworksGroupingType == GroupingType.Custom && NetworksTreeView.SelectedNode != null && NetworksTreeView.SelectedNode.Tag == null && NetworksTreeView.SelectedNode.Text != Lang.SRV_UNGROUPED_GROUP_NAME;
				removeCustomGroupItem.Click += RemoveCustomGroupItem_Click;
				mainMenu.Items.Add(removeCustomGroupItem);

				Controls.MenuItem moveNetworkToGroupMenu = new Controls.MenuItem();
				moveNetworkToGroupMenu.Padding = new Padding(10, 2, 0, 2);
				moveNetworkToGroupMenu.Text = Lang.SRV_CMI_MOVE_TO_CUSTOM_GROUP;

				ContextMenuStrip availableCustomGroupsMenu = new ContextMenuStrip();
				availableCustomGroupsMenu.ShowImageMargin = false;
				availableCustomGroupsMenu.ShowCheckMargin = false;
				// One handler serves every target. The first entry moves a network back to
				// ungrouped, and the rest are the custom groups in dictionary order.
				availableCustomGroupsMenu.ItemClicked += MoveNetworkToGroupMenu_ItemClicked;

				Controls.MenuItem ungroupedMenuItem = new Controls.MenuItem();
				ungroupedMenuItem.Padding = new Padding(10, 2, 0, 2);
				ungroupedMenuItem.Text = Lang.SRV_UNGROUPED_GROUP_NAME;
				availableCustomGroupsMenu.Items.Add(ungroupedMenuItem);

				foreach (KeyValuePair<string, List<string>> pair in m_ProjectManagement.CurrentSnapshot.CustomGroups) {
					var customGroupMenuItem = new Controls.MenuItem();
					customGroupMenuItem.Padding = new Padding(10, 2, 0, 2);
					customGroupMenuItem.Text = pair.Key;
					availableCustomGroupsMenu.Items.Add(customGroupMenuItem);
				}

				// Moving a network needs custom grouping and a selected network row.
				moveNetworkToGroupMenu.Enabled = NetworksGroupingType == GroupingType.Custom && NetworksTreeView.SelectedNode != null && NetworksTreeView.SelectedNode.Tag is Core.AccessPointSnapshot;
				moveNetworkToGroupMenu.DropDown = availableCustomGroupsMenu;
				mainMenu.Items.Add(moveNetworkToGroupMenu);

				// The menu opens only if at least one item is enabled. Every item added is a
				// Controls.MenuItem, so the cast holds.
				Boolean isAnyEnabled = false;
				foreach (var item in mainMenu.Items) {
					if (((Controls.MenuItem)item).Enabled == true) {
						isAnyEnabled = true;
						break;
					}
				}
				if (isAnyEnabled == true) {
					mainMenu.Show(sender as Control, args.Location);
				} else {
					;
				}
			} else {
				;
			}
		}

		/// <summary>
		/// Owner-draws a row in three parts: a highlight across the full width, an icon plus the
		/// node text, and a right-hand column holding the current visualization value.
		/// </summary>
		private void NetworksTreeView_DrawNode(object sender, DrawTreeNodeEventArgs args) {
			System.Drawing.Graphics graphics = args.Graphics;

			// The scale is relative to 96 DPI. At 144 DPI, for example, it is 1.5, so the 42 px
			// value column becomes 63 px.
			PointF dpiScale = new PointF(graphics.DpiX / 96, graphics.DpiY / 96);

			// The vertical scroll bar width is added when the bar is visible, so the value column
			// stays clear of it.
			Int32 scrollbarWidth = (int)(42 * dpiScale.X);
			if (NetworksTreeView.VisibleScrollbars.HasFlag(ScrollBars.Vertical) == true) {
				scrollbarWidth += SystemInformation.VerticalScrollBarWidth;
			}

			// Only network rows reserve room for an icon.
			Int32 iconWidth = args.Node.Tag is Core.AccessPointSnapshot ? (int)(16 * dpiScale.X) : 0;
			Int32 iconPadding = (int)(4 * dpiScale.X);

			Rectangle nameTextBounds = new Rectangle(args.Bounds.X, args.Bounds.Y, NetworksTreeView.Width - args.Bounds.X, args.Bounds.Height);
			Rectangle valueTextBounds = new Rectangle(args.Bounds.X + iconWidth, args.Bounds.Y, NetworksTreeView.Width - args.Bounds.X - scrollbarWidth - iconWidth, args.Bounds.Height);
			Rectangle rightmostColumnBounds = new Rectangle(NetworksTreeView.Width - scrollbarWidth, args.Bounds.Y, scrollbarWidth, args.Bounds.Height);
			// The icon box is inset by the padding. At 96 DPI it is 12 px wide and 4 px shorter
			// than the row.
			Rectangle imageBounds = new Rectangle(args.Bounds.X + iconPadding, args.Bounds.Y + iconPadding / 2, iconWidth - iconPadding, args.Bounds.Height - iconPadding);

			if (args.State.HasFlag(TreeNodeStates.Selected) == true || args.State.HasFlag(TreeNodeStates.Focused) == true) {
				using (var b = new SolidBrush(Color.FromArgb(255, 100, 153, 203))) {
					graphics.FillRectangle(b, nameTextBounds);
				}
			}
			Core.AccessPointSnapshot network = args.Node.Tag as Core.AccessPointSnapshot;
			if (network != null) {
				if (m_ProjectManagement.CurrentSnapshot != null) {
					var scanPointCount = m_ProjectManagement.CurrentSnapshot.ScanPointCount;
					// Coverage is the share of scan points where the network was found. For
					// example, 3 of 8 gives 0.375 and a red icon, while 6 of 8 gives 0.75 and a
					// green one. With zero scan points the division gives NaN or infinity, neither
					// comparison holds, and the icon is green.
					var coverage = (double)network.FoundCount / (double)scanPointCount;
					// Any security type other than Unknown gets the padlock variant.
					var isSecured = network.Security != Core.SecurityType.Unknown;
					// At 1.5 times 96 DPI and above, the 24x24 images are used instead of the
					// 12x12 ones.
					var hasHighQuality = 1.5f <= dpiScale.X;
					Image icon;
					if (coverage < 0.5) {
						icon = isSecured == true ? (hasHighQuality == true ? Properties.Resources.Srv_Network_Red_Secured_24x24 : Properties.Resources.Srv_Network_Red_Secured_12x12) : (hasHighQuality == true ? Properties.Resources.Srv_Network_Red_24x24 : Properties.Resources.Srv_Network_Red_12x12);
					} else if (coverage < 0.75) {
						icon = isSecured == true ? (hasHighQuality == true ? Properties.Resources.Srv_Network_Yellow_Secured_24x24 : Properties.Resources.Srv_Network_Yellow_Secured_12x12) : (hasHighQuality == true ? Properties.Resources.Srv_Network_Yellow_24x24 : Properties.Resources.Srv_Network_Yellow_12x12);
					} else {
						icon = isSecured == true ? (hasHighQuality == true ? Properties.Resources.Srv_Network_Green_Secured_24x24 : Properties.Resources.Srv_Network_Green_Secured_12x12) : (hasHighQuality == true ? Properties.Resources.Srv_Network_Green_24x24 : Properties.Resources.Srv_Network_Green_12x12);
					}

					// The icon is scaled by the smaller ratio to keep its aspect and then centred.
					// For example, a 12x12 icon in a 12x16 box keeps scale 1 and is offset 2 px
					// down.
					var scale = (Single)Math.Min((Single)imageBounds.Width / (Single)icon.Width, (Single)imageBounds.Height / (Single)icon.Height);
					Size resizedIconSize = new Size((Int32)((Single)icon.Width * scale), (Int32)((Single)icon.Height * scale));
					Rectangle iconRect = new Rectangle(imageBounds.X + (imageBounds.Width - resizedIconSize.Width) / 2, imageBounds.Y + (imageBounds.Height - resizedIconSize.Height) / 2, resizedIconSize.Width, resizedIconSize.Height);
					graphics.DrawImage(icon, iconRect);
				} else {
					;
				}
			} else {
				;
			}

			String value;
			if (network != null) {
				// Network rows show their own formatted value, and group rows show the default
				// value.
				value = Core.Survey.HeatmapManagement.Default.GetFormattedCurrentValue(network);
			} else {
				value = Core.Survey.HeatmapManagement.Default.GetFormattedDefaultValue();
			}

			// Rows with an alias are drawn bold.
			var isCustomized = network != null && m_ProjectManagement.CurrentSnapshot != null && m_ProjectManagement.CurrentSnapshot.AliasList.ContainsKey(network.Bssid);
			using (SolidBrush textBrush = new SolidBrush(args.Node.IsSelected == false ? Color.FromArgb(255, 60, 60, 60) : Color.White)) {
				using (Font customizedFont = new Font(args.Node.NodeFont, FontStyle.Bold)) {
					using (StringFormat format = new StringFormat()) {
						format.Alignment = StringAlignment.Near;
						format.LineAlignment = StringAlignment.Center;
						format.FormatFlags = StringFormatFlags.NoWrap;
						// The value is drawn before trimming is set, so it is never ellipsized.
						graphics.DrawString(value, args.Node.NodeFont, textBrush, rightmostColumnBounds, format);
						// Only the node text, drawn next, is cut with an ellipsis when it reaches
						// the value column.
						format.Trimming = StringTrimming.EllipsisCharacter;
						graphics.DrawString(args.Node.Text, isCustomized == true ? customizedFont : args.Node.NodeFont, textBrush, valueTextBounds, format);
					}
				}
			}

			// This stops the default drawing from painting over the custom row.
			args.DrawDefault = false;
		}

		/// <summary>
		/// Widens hit-testing for selection to the full row from the node's left edge, so a click
		/// on the value column selects the row. Clicks to the left of the node, such as on the
		/// indent, do not select it here.
		/// </summary>
		private void NetworksTreeView_MouseDown(object sender, MouseEventArgs args) {
			TreeNode node = NetworksTreeView.GetNodeAt(args.Location);
			Rectangle bounds;
			if (node != null) {
				bounds = new Rectangle(node.Bounds.X, node.Bounds.Y, NetworksTreeView.Width - node.Bounds.X, node.Bounds.Height);
			} else {
				bounds = Rectangle.Empty;
			}
			if (bounds.Contains(args.Location) == true) {
				NetworksTreeView.SelectedNode = node;
			} else {
				;
			}
		}
	}
}
