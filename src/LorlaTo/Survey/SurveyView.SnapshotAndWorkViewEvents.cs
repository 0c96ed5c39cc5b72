/*
 * Handles the survey view's UI events: stepping from settings through calibration to scanning,
 * managing the current project's zones and snapshots, switching between scanning and
 * visualization, and custom-drawing the networks tree. The handlers read and write shared state in
 * App.Components.ProjectManagement (current project, zone and snapshot). They keep m_ViewMode,
 * m_SurveyWorkView.Mode and the visible controls in step, calling the Adjust* helpers after each
 * change. Editing actions are gated by KeyActivator.UsingFeature, and a handler returns without
 * changes when that check fails. Work-view events that arrive off the UI thread are re-posted
 * through InvokeHelper before they touch controls, and positions in the snapshot list control are
 * used directly as indexes into CurrentZone.Snapshots, so both lists must stay in the same order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LorlaTo.Controls;
using LorlaTo.Core.Base;
using LorlaTo.Core.Data;
using LorlaTo.Core.Policies;
using LorlaTo.Core.Survey;
using LorlaTo.Survey.II;
using LorlaTo.Localization;
using LorlaTo.Visual.Controls;
using LorlaTo.Visual.Controls.CheckList;
using LorlaTo.Visual.Dialogs;

namespace LorlaTo.Survey
{
	/// <summary>
	/// User Control for creating surveys.
	/// </summary>
	public partial class SurveyView : UserControl
	{
		/// <summary>
		/// Select event handlers for UI controls.
		/// </summary>
		private void SurveySettingsContinue_Button_Click(object sender, EventArgs args)
		{
			// View mode handling
			if (m_ViewMode == Mode.SurveySettings)
			{
				// Only the blank-map branch changes this to Work, because GetBlankImage reports
				// its scale through guessPixelsPerMeter, so that map needs no calibration.
				Mode nextViewMode = Mode.Calibration;
				Image map = null;
				double guessPixelsPerMeter = 0; // only for the blank image
				// createMap records that a map image was obtained; checkMap then records whether
				// the user accepted the zone name.
				bool createMap = false;
				bool checkMap = false;

				if (m_ZoneCreationPage.CurrentMapSourceType == MapSourceType.LocalFile) // User image
				{
					if (m_ZoneCreationPage.MapImage != null)
					{
						nextViewMode = Mode.Calibration;
						map = m_ZoneCreationPage.MapImage;
						createMap = true;
					}
					else
					{
						// With no file loaded, the browse dialog opens instead; createMap stays
						// false, so nothing else happens on this click.
						m_ZoneCreationPage.PerformBrowseMapFile();
					}
				}
				else if (m_ZoneCreationPage.CurrentMapSourceType == MapSourceType.Sample)
				{
					nextViewMode = Mode.Calibration;
					map = LorlaTo.Properties.Resources.Srv_SampleMap_3468x2400;
					createMap = true;
				}
				else if (m_ZoneCreationPage.CurrentMapSourceType == MapSourceType.Blank)
				{
					nextViewMode = Mode.Work;
					map = m_ZoneCreationPage.GetBlankImage(out guessPixelsPerMeter);
					createMap = true;
				}

				if (createMap)
				{
					// When the revised name differs from the typed one, the user is asked whether
					// to go on under the revised name.
					string zoneName = App.Components.ProjectManagement.CurrentProject.GetRevisedName(m_ZoneCreationPage.ZoneName);
					checkMap = true;
					if (!m_ZoneCreationPage.ZoneName.Equals(zoneName))
					{
						var message = string.Format(Lang.SRV_MB_ZONE_NAME_EXISTS, m_ZoneCreationPage.ZoneName, zoneName);
						var userAgreement = MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Question, Lang.SRV_MB_CAPT_ZONE_NAME_EXISTS, message, MsgForm.ButtonsType.YesNo);
						// Answering No abandons creation: no zone is added and the view stays in
						// SurveySettings.
						if (userAgreement == DialogResult.No)
						{
							checkMap = false;
						}
					}

					if (checkMap)
					{
						// The project name is taken from the page only when it is shown in its
						// Project appearance.
						if (m_ZoneCreationPage.Appearance == ZoneCreationPageControl.AppearanceType.Project)
						{
							App.Components.ProjectManagement.CurrentProject.Name = m_ZoneCreationPage.ProjectName;
						}

						Core.Survey.Zone newZone = new Core.Survey.Zone();
						newZone.Name = zoneName;
						Snapshot newSnapshot = new Snapshot(map);
						newSnapshot.Name = DateTime.Now.ToString("D");
						// PixelsPerMeter is read here before the blank-map override below, which
						// rescales the diameter to the blank map's scale.
						newSnapshot.GuessAreaDiameter = (float)(newSnapshot.PixelsPerMeter * m_ZoneCreationPage.CurrentBluePrintPreset.GetGuessAreaDiameterFromPreset(MapUnitType.Meters));
						// The preset diameter converted above uses the snapshot's initial scale,
						// e.g. 50 px/m and a 10 m preset give 500 px.
						if (nextViewMode == Mode.Work)
						{
							newSnapshot.PixelsPerMeter = (float)guessPixelsPerMeter;
						}
						newZone.Snapshots.Add(newSnapshot);

						App.Components.ProjectManagement.CurrentProject.Zones.Add(newZone);
						// Keeps Zones ordered by name with string.CompareTo, a culture-sensitive
						// comparison; ZoneListMenuStrip_ItemClicked maps menu positions onto this
						// list.
						App.Components.ProjectManagement.CurrentProject.Zones.Sort((x, y) => x.Name.CompareTo(y.Name));
						App.Components.ProjectManagement.CurrentProject.HasChanges   = true;
						App.Components.ProjectManagement.CurrentZone                 = newZone;
						App.Components.ProjectManagement.CurrentSnapshot             = newSnapshot;

						// The work-view mode is set before m_ViewMode so that
						// AdjustControlsForViewMode sees both already updated.
						m_SurveyWorkView.Mode = (nextViewMode == Mode.Work ? SurveyWorkView.ViewMode.Scan : SurveyWorkView.ViewMode.Calibration);
						m_ViewMode = nextViewMode;
						AdjustControlsForViewMode();

						// A map taller than it is wide prompts for rotation: OK and Yes call
						// RotateMapImage without and with true, and any other result leaves the
						// map unchanged. After a rotation the canvas size and zoom are recomputed
						// to fit the rotated image.
						if (newSnapshot.MapSize.Width < newSnapshot.MapSize.Height)
						{
							var rotationQuestionForm = new RotateQuestionForm();
							var rezult = rotationQuestionForm.ShowDialog();
							if (rezult == DialogResult.OK)
							{
								newSnapshot.RotateMapImage();
								m_SurveyWorkView.UpdateCanvasSize();
								m_SurveyWorkView.ZoomFit();
							}
							else if (rezult == DialogResult.Yes)
							{
								newSnapshot.RotateMapImage(true);
								m_SurveyWorkView.UpdateCanvasSize();
								m_SurveyWorkView.ZoomFit();
							}
						}
					}
				}
			}
			else if (m_ViewMode == Mode.Calibration)
			{
				// Calibration is finished by this click; scanning starts with the scale the
				// calibration handlers set on the snapshot.
				m_SurveyWorkView.Mode = SurveyWorkView.ViewMode.Scan;
				m_ViewMode = Mode.Work;
				AdjustControlsForViewMode();
			}
		}

		/// <summary>
		/// One handler serves both the action items and the zone items. Add-zone and import-project
		/// are recognised by their localized text, and any other item is treated as a zone chosen
		/// by its position in the menu, so zone items must sit first and in the same order as
		/// CurrentProject.Zones.
		/// </summary>
		private void ZoneListMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs args)
		{
			// the only one handler for two state
			if (App.Components.ProjectManagement.CurrentProject == null)
			{
				return;
			}
			LorlaTo.Controls.MenuItem mi = args.ClickedItem as LorlaTo.Controls.MenuItem;

			if (mi != null)
			{
				if (mi.Text == Lang.SRV_MI_ADD_ZONE)
				{
					// ZonesCreation is checked against the count after adding, e.g. a project with
					// 3 zones is checked with 4.
					if (App.Components.KeyActivator.UsingFeature(AppFeatureType.SurveyResultModification) && App.Components.KeyActivator.UsingFeature(AppFeatureType.ZonesCreation, App.Components.ProjectManagement.CurrentProject.Zones.Count + 1))
					{
						CreateZone();
					}
				}
				else if (mi.Text == Lang.SRV_MI_IMPORT_PROJECT)
				{
					if (App.Components.KeyActivator.UsingFeature(AppFeatureType.ImportProject))
					{
						ImportSurveyProjectForm frm = new ImportSurveyProjectForm();
						if (frm.ShowDialog(ParentForm) == DialogResult.OK)
						{
							// The zone list is rebuilt only after an accepted import, which may
							// have added zones.
							AdjustZoneListControls();
						}
					}
				}
				else
				{
					m_ZoneListButton.Text = mi.Text;
					App.Components.ProjectManagement.CurrentZone = App.Components.ProjectManagement.CurrentProject.Zones[m_ZoneListMenuStrip.Items.IndexOf(mi)];
				}
			}
		}

		/// <summary>
		/// Renames the snapshot at the list's current index and then updates that list entry, so
		/// the list text and the model stay equal; the dialog is asked for a non-empty value, which
		/// is trimmed before it is stored.
		/// </summary>
		private void RenameSnapshot_MenuItem_Click(object sender, EventArgs args)
		{
			if (!App.Components.KeyActivator.UsingFeature(AppFeatureType.SurveyResultModification))
			{
				return;
			}
			int currentIndex = m_SnapshotListControl.ItemIndexCurrent;
			Snapshot snap = App.Components.ProjectManagement.CurrentZone.Snapshots[currentIndex];

			InlineStringForm frm = new InlineStringForm(Lang.SRV_TB_CAPT_RENAME_SNAPSHOT, Lang.SRV_TB_SNAPSHOT_NAME);
			frm.Value = snap.Name;
			frm.CanBeEmpty = false;
			if (frm.ShowDialog(ParentForm) == DialogResult.OK)
			{
				snap.Name = frm.Value.Trim();
				m_SnapshotListControl.ChangeName(currentIndex, snap.Name);
			}
		}

		/// <summary>
		/// Edits the description of the selected snapshot; an empty value is accepted, and the list
		/// is left alone because it shows only names.
		/// </summary>
		private void ChangeSnapshotDescription_MenuItem_Click(object sender, EventArgs args)
		{
			if (!App.Components.KeyActivator.UsingFeature(AppFeatureType.SurveyResultModification))
			{
				return;
			}
			int currentIndex = m_SnapshotListControl.ItemIndexCurrent;
			Snapshot snap = App.Components.ProjectManagement.CurrentZone.Snapshots[currentIndex];

			MultilineStringForm frm = new MultilineStringForm(Lang.SRV_TB_CAPT_DESCRIBE_SNAPSHOT, Lang.SRV_TB_SNAPSHOT_DESCRIPTION);
			frm.Value = snap.Description;
			frm.CanBeEmpty = true;
			if (frm.ShowDialog(ParentForm) == DialogResult.OK)
			{
				snap.Description = frm.Value;
			}
		}

		/// <summary>
		/// Removes the selected snapshot but never the last one, so a zone keeps at least one. The
		/// count check runs before the feature check, and afterwards the selection always moves to
		/// index 0, whichever snapshot was removed.
		/// </summary>
		private void RemoveSnapshot_MenuItem_Click(object sender, EventArgs args)
		{
			if (App.Components.ProjectManagement.CurrentZone.Snapshots.Count <= 1)
			{
				return;
			}
			if (!App.Components.KeyActivator.UsingFeature(AppFeatureType.SurveyResultModification))
			{
				return;
			}
			int currentIndex = m_SnapshotListControl.ItemIndexCurrent;
			App.Components.ProjectManagement.CurrentZone.Snapshots.RemoveAt(currentIndex);
			App.Components.ProjectManagement.CurrentZone.HasChanges = true;
			m_SnapshotListControl.RemoveAt(currentIndex);
			m_SnapshotListControl.ItemIndexCurrent = 0;
			AdjustSnapshotListControlMenuItems();
		}

		/// <summary>
		/// Appends an empty snapshot built from the current snapshot's map image, scale and
		/// guess-area diameter, so it needs no new calibration. SnapshotCreation is checked against
		/// the count after adding, and the new entry becomes the selected one.
		/// </summary>
		private void AddSnapshot_MenuItem_Click(object sender, EventArgs args)
		{
			if (App.Components.ProjectManagement.CurrentSnapshot is null)
			{
				return;
			}
			if (!App.Components.KeyActivator.UsingFeature(AppFeatureType.SurveyResultModification))
			{
				return;
			}
			if (!App.Components.KeyActivator.UsingFeature(AppFeatureType.SnapshotCreation, App.Components.ProjectManagement.CurrentZone.Snapshots.Count + 1))
			{
				return;
			}
			Snapshot srcSnapshot = App.Components.ProjectManagement.CurrentSnapshot;
			Snapshot newSnapshot = new Snapshot(srcSnapshot.MapImage);
			newSnapshot.Name = App.Components.ProjectManagement.CurrentZone.GetRevisedName(DateTime.Now.ToString("D"));
			newSnapshot.PixelsPerMeter = srcSnapshot.PixelsPerMeter;
			newSnapshot.GuessAreaDiameter = srcSnapshot.GuessAreaDiameter;
			App.Components.ProjectManagement.CurrentZone.Snapshots.Add(newSnapshot);
			App.Components.ProjectManagement.CurrentZone.HasChanges = true;
			m_SnapshotListControl.Add(newSnapshot.Name);
			m_SnapshotListControl.ItemIndexCurrent = m_SnapshotListControl.Count - 1;
			AdjustSnapshotListControlMenuItems();
		}

		/// <summary>
		/// Lists every snapshot of the zone; those whose IsCalculable is false are shown disabled,
		/// with the insufficient-scan-points text added to the name. On OK, a new snapshot is built
		/// from the checked snapshots, every BSSID in its full network list is selected, and the
		/// result is appended and selected.
		/// </summary>
		private void MergeSnapshots_MenuItem_Click(object sender, EventArgs args)
		{
			if (!App.Components.KeyActivator.UsingFeature(AppFeatureType.SnapshotMerging))
			{
				return;
			}
			SnapshotSelectorForm frm = new SnapshotSelectorForm();
			foreach (Snapshot snap in App.Components.ProjectManagement.CurrentZone.Snapshots)
			{
				Item item = new Item(snap.IsCalculable ? snap.Name : string.Format(Lang.SRV_MRG_NAME_FORMAT, snap.Name, Lang.SRV_MRG_INSUFFICIENT_SCAN_POINTS), snap);
				item.IsEnabled = snap.IsCalculable;
				frm.Items.Add(item);
			}
			if (frm.ShowDialog(ParentForm) == DialogResult.OK)
			{
				// Each item's Tag holds its source Snapshot, set when the items were built above.
				Snapshot newSnapshot = new Snapshot(frm.Items.Where(o => o.IsChecked).Select(o => o.Tag as Snapshot));
				newSnapshot.Name = App.Components.ProjectManagement.CurrentZone.GetRevisedName(Lang.SRV_DEFAULT_MERGED_SNAPSHOT_NAME);
				newSnapshot.SelectedBssids = new System.Collections.Generic.List<Mac>(newSnapshot.GetFullNetworkList().Select(o => o.Bssid));
				App.Components.ProjectManagement.CurrentZone.Snapshots.Add(newSnapshot);
				App.Components.ProjectManagement.CurrentZone.HasChanges = true;
				m_SnapshotListControl.Add(newSnapshot.Name);
				m_SnapshotListControl.ItemIndexCurrent = m_SnapshotListControl.Count - 1;
				AdjustSnapshotListControlMenuItems();
			}
		}

		/// <summary>
		/// An index of -1 means no selection and clears CurrentSnapshot; any other index is read
		/// from CurrentZone.Snapshots at the same position.
		/// </summary>
		private void SnapshotListControl_ItemIndexCurrentChanged(object sender, EventArgs args)
		{
			SnapshotListControl s = sender as SnapshotListControl;
			if (s != null)
			{
				if (s.ItemIndexCurrent == -1)
				{
					App.Components.ProjectManagement.CurrentSnapshot = null;
				}
				else
				{
					App.Components.ProjectManagement.CurrentSnapshot = App.Components.ProjectManagement.CurrentZone.Snapshots[s.ItemIndexCurrent];
					AdjustStopResumeButton();
				}
			}
		}

		/// <summary>
		/// Only a change from untoggled to toggled (resuming the scan) needs the modification
		/// feature; cancelling keeps the current state, and stopping is always allowed.
		/// </summary>
		private void StopResume_Button_ToggledChanging(object sender, CancelEventArgs args)
		{
			if (m_StopResume_Button.IsToggled == false && !App.Components.KeyActivator.UsingFeature(AppFeatureType.SurveyResultModification))
			{
				args.Cancel = true;
			}
		}

		/// <summary>
		/// Toggled means scanning and untoggled means visualization; before visualization starts,
		/// at least one network is made checked when possible.
		/// </summary>
		private void StopResume_Button_ToggledChanged(object sender, EventArgs args)
		{
			if (m_StopResume_Button.IsToggled)
			{
				m_SurveyWorkView.Mode = SurveyWorkView.ViewMode.Scan;
			}
			else
			{
				// visualize stays true only when nothing is checked: group nodes are tested
				// through their children, and childless top-level nodes by their own check.
				bool visualize = true;
				foreach (TreeNode node in m_NetworksTreeView.Nodes)
				{
					if (0 < node.Nodes.Count)
					{
						foreach (TreeNode subNode in node.Nodes)
						{
							if (subNode.Checked)
							{
								visualize = false;
								break;
							}
						}
						if (!visualize)
						{
							break;
						}
					}
					else if (node.Checked)
					{
						visualize = false;
						break;
					}
				}
				// When nothing is checked, the first network of the first group is checked through
				// PerformCheck; if that group has no children, nothing is checked.
				if (visualize && 0 < m_NetworksTreeView.Nodes.Count && 0 < m_NetworksTreeView.Nodes[0].Nodes.Count)
				{
					m_NetworksTreeView.PerformCheck(m_NetworksTreeView.Nodes[0].Nodes[0]);
				}
				m_SurveyWorkView.Mode = SurveyWorkView.ViewMode.Visualization;
			}
		}

		private void Undo_Button_Click(object sender, EventArgs args)
		{
			m_SurveyWorkView.Undo();
		}

		/// <summary>
		/// Puts the buttons, legend, progress view and CanExport in line with the work view's mode.
		/// Calibration only hides the progress view and disables export, leaving the other controls
		/// as they were.
		/// </summary>
		private void SurveyWorkView_ModeChanged(object sender, EventArgs args)
		{
			switch (m_SurveyWorkView.Mode)
			{
				case SurveyWorkView.ViewMode.Scan:
					m_VisualizationType_Button.Visible = false;
					m_StopResume_Button.IsToggled = true;
					m_StopResume_Button.Text = Lang.SRV_BTN_STOP;
					m_Undo_Button.Visible = true;
					m_Legend_ImageBox.Visible = false;
					m_RightLegendIcon_ImageBox.Visible = false;
					m_LeftLegendIcon_ImageBox.Visible = false;
					AdjustStopResumeButton();
					m_ProgressView.Hide();
					CanExport = false;
					break;
				case SurveyWorkView.ViewMode.Visualization:
					m_VisualizationType_Button.Visible  = true;
					m_StopResume_Button.IsToggled = false;
					m_StopResume_Button.Text = Lang.SRV_BTN_RESUME;
					m_Undo_Button.Visible = false;
					m_Legend_ImageBox.Visible = true;
					m_RightLegendIcon_ImageBox.Visible = true;
					m_LeftLegendIcon_ImageBox.Visible = true;
					AdjustStopResumeButton();
					// The visualization-type button is set up from the project's IsFromIOS flag.
					AdjustVisualizationTypeButton(App.Components.ProjectManagement.CurrentProject.IsFromIOS);
					CanExport = true;
					break;
				case SurveyWorkView.ViewMode.Calibration:
					m_ProgressView.Hide();
					CanExport = false;
					break;
			}
		}

		/// <summary>
		/// While the work view is busy, switching zone or snapshot is disabled. Once it is idle, an
		/// expired auto-save backup is refreshed, so backups are never written in the middle of
		/// work.
		/// </summary>
		private void SurveyWorkView_IsBusyChanged(object sender, EventArgs args)
		{
			if (InvokeRequired)
				InvokeHelper.InvokeOperation(this, new EventHandler(SurveyWorkView_IsBusyChanged), new object[] { sender, args });
			else
			{
				bool busy = m_SurveyWorkView.IsBusy;
				AdjustStopResumeButton();
				m_ZoneListButton.Enabled = !busy;
				m_SnapshotListControl.Enabled = !busy;
				if (!busy && App.Components.ProjectManagement.AutoSave.IsBackupExpired)
				{
					App.Components.ProjectManagement.AutoSave.UpdateBackup();
				}
			}
		}

		/// <summary>
		/// A value of 0 shows the progress view and brings it to the front, 100 hides it, and
		/// values in between only update the percentage.
		/// </summary>
		private void SurveyWorkView_ProgressChanged(object sender, ProgressChangedEventArgs args)
		{
			if (InvokeRequired)
				InvokeHelper.InvokeOperation(this, new ProgressChangedEventHandler(SurveyWorkView_ProgressChanged), new object[] { sender, args });
			else
			{
				m_ProgressView.ProgressPercentage = args.ProgressPercentage;
				if (args.ProgressPercentage == 0)
				{
					m_ProgressView.Show();
					m_ProgressView.BringToFront();
				}
				else if (args.ProgressPercentage == 100)
				{
					m_ProgressView.Hide();
				}
			}
		}

		/// <summary>
		/// Moves the tree selection to the network highlighted on the map. This happens only when a
		/// network node is already selected and its BSSID differs, so a highlight that matches the
		/// selection causes no reselection, and a group node or empty selection is left alone. Only
		/// second-level nodes are searched.
		/// </summary>
		private void SurveyWorkView_HighlightedBssidChanged(object sender, EventArgs args)
		{
			Mac? bssid = m_SurveyWorkView.HighlightedBssid;
			if (bssid.HasValue == true)
			{
				AccessPointSnapshot network = m_NetworksTreeView.SelectedNode?.Tag as AccessPointSnapshot;
				if (network != null && network.Bssid != bssid)
				{
					bool bssidFound = false;
					foreach (TreeNode node in m_NetworksTreeView.Nodes)
					{
						foreach (TreeNode sunNode in node.Nodes)
						{
							AccessPointSnapshot netw = sunNode.Tag as AccessPointSnapshot;
							if (netw != null && netw.Bssid == bssid)
							{
								m_NetworksTreeView.SelectedNode = sunNode;
								bssidFound = true;
								break;
							}
						}
						if (bssidFound)
						{
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// In visualization, a hovered point inside the surveyed region fills the tree with that
		/// location's values; a point outside it passes null. When the pointer leaves the map, the
		/// tree is cleared as well. The PHY-mode legend is updated only while that visualization
		/// type is current.
		/// </summary>
		private void SurveyWorkView_HoveredMapPositionChanged(object sender, EventArgs args)
		{
			Point? point = m_SurveyWorkView.HoveredMapPosition;
			if (point.HasValue == true)
			{
				if (m_SurveyWorkView.Mode == SurveyWorkView.ViewMode.Visualization && App.Components.ProjectManagement.CurrentSnapshot != null)
				{
					ScanResult scan;
					if (App.Components.Painter.GetSurveyedRegion(App.Components.ProjectManagement.CurrentSnapshot).IsVisible(point.Value) == true)
					{
						Vector vector = new Vector(point.Value.X, point.Value.Y);
						scan = App.Components.ProjectManagement.CurrentSnapshot.GetValueForLocation(vector);
					}
					else
					{
						scan = null;
					}
					UpdateNetworksTreeView(scan);
					if (HeatmapManagement.Default.VisualizationTypeCurrent == VisualizationType.PhyModeCoverage)
					{
						UpdatePhyModeLegend(scan);
					}
				}
			}
			else if (m_SurveyWorkView.Mode == SurveyWorkView.ViewMode.Visualization)
			{
				UpdateNetworksTreeView(null);
				if (HeatmapManagement.Default.VisualizationTypeCurrent == VisualizationType.PhyModeCoverage)
				{
					UpdatePhyModeLegend(null);
				}
			}
		}

		/// <summary>
		/// args.Data must be a ScanResult, because it is cast directly before the tree and the undo
		/// and stop/resume buttons are refreshed.
		/// </summary>
		private void SurveyWorkView_DataChanged(object sender, DataChangedEventArgs args)
		{
			if (InvokeRequired)
				InvokeHelper.InvokeOperation(this, new DataChangedEventHandler(SurveyWorkView_DataChanged), new object[] { sender, args });
			else
			{
				UpdateTreeView(App.Components.ProjectManagement.CurrentSnapshot, (ScanResult)args.Data);
				AdjustStopResumeButton();
				AdjustUndoButton();
			}
		}


		/// <summary>
		/// Shows how many calibration points are set and enables Continue only when both exist.
		/// With two points, the pixel distance divided by PixelsPerMeter gives meters, e.g. (0,0)
		/// and (300,400) are 500 px apart, which is 10 m at 50 px/m. A Begin of null with an End
		/// set matches no branch and leaves the UI unchanged.
		/// </summary>
		private void SurveyWorkView_CalibrationPointsChanged(object sender, CalibrationPointsChangedEventArgs args)
		{
			if (args.Begin != null && args.End != null)
			{
				m_CalibrationLabel.Text = string.Format(Lang.SRV_CALLIBRATION_POINT_COUNT_FORMAT, 2);
				m_CalibrationLabel.ForeColor = Color.Green;

				Point point1 = args.Begin.Value;
				Point point2 = args.End.Value;
				double distanceInMeters = Math.Sqrt(Math.Pow((point1.X - point2.X), 2) + Math.Pow((point1.Y - point2.Y), 2)) / App.Components.ProjectManagement.CurrentSnapshot.PixelsPerMeter;

				if (LorlaTo.Properties.Settings.Default.ViewUnits != (int)MapUnitType.Meters)
				{
					distanceInMeters = distanceInMeters.Convert(MapUnitType.Meters, MapUnitType.Feet);
				}
				// The value must lie within the control's Minimum and Maximum, or NumericUpDown
				// throws. A changed value raises ValueChanged, which passes this distance on to
				// AdjustScaleForSnapshot.
				m_CalibrationNumericUpDown.Value = (decimal)distanceInMeters;
				m_SurveySettingsContinue_Button.Enabled = true;
			}
			else if (args.Begin != null && args.End == null)
			{
				m_CalibrationLabel.Text = string.Format(Lang.SRV_CALLIBRATION_POINT_COUNT_FORMAT, 1);
				m_CalibrationLabel.ForeColor = Color.Red;
				m_SurveySettingsContinue_Button.Enabled = false;
			}
			else if (args.Begin == null && args.End == null)
			{
				m_CalibrationLabel.Text = string.Format(Lang.SRV_CALLIBRATION_POINT_COUNT_FORMAT, 0);
				m_CalibrationLabel.ForeColor = Color.Red;
				m_SurveySettingsContinue_Button.Enabled = false;
			}
		}

		/// <summary>
		/// The entered distance is converted to meters when feet are shown; zero or negative values
		/// are ignored, so the scale is never set to zero.
		/// </summary>
		private void CalibrationNumericUpDown_ValueChanged(object sender, EventArgs args)
		{
			double value = (double)m_CalibrationNumericUpDown.Value;
			if (LorlaTo.Properties.Settings.Default.ViewUnits != (int)MapUnitType.Meters)
			{
				value = value.Convert(MapUnitType.Feet, MapUnitType.Meters);
			}
			if (0.0 < value) // we do not allow set zero scale
			{
				m_SurveyWorkView.AdjustScaleForSnapshot(value);
			}
		}

		/// <summary>
		/// Stores the chosen units and converts the displayed number, e.g. 10 m becomes about 32.8
		/// ft. The resulting ValueChanged converts it back to meters, so the snapshot scale is
		/// unchanged.
		/// </summary>
		private void CalibrationUnits_ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs args)
		{
			MapUnitType oldUnits = (MapUnitType)m_CalibrationUnits_Button.Tag;
			MapUnitType newUnits = (MapUnitType)args.ClickedItem.Tag;
			if (oldUnits != newUnits)
			{
				LorlaTo.Properties.Settings.Default.ViewUnits = (newUnits == MapUnitType.Meters) ? (int)MapUnitType.Meters : (int)MapUnitType.Feet;
				m_CalibrationNumericUpDown.Value = (decimal)((double)m_CalibrationNumericUpDown.Value).Convert(oldUnits, newUnits);
			}
		}

		/// <summary>
		/// Owner-draws a tree node with three areas: a left icon area (network nodes only), the
		/// node text in the middle and the current value in a right column. Sizes are scaled by DPI
		/// relative to 96, e.g. at 144 DPI the factor is 1.5, giving a 63 px right column (plus the
		/// scrollbar width when a vertical scrollbar shows), a 24 px icon margin and 24x24 icons.
		/// </summary>
		private void NetworksTreeView_DrawNode(object sender, DrawTreeNodeEventArgs args)
		{
			Graphics g = args.Graphics;
			const float defaultDpi = 96f;
			PointF deviceDPI = new PointF(g.DpiX / defaultDpi, g.DpiY / defaultDpi); // X - horizontal factor, Y - vertical factor
			int rightMargin = (int)(42f * deviceDPI.X);
			if (m_NetworksTreeView.VisibleScrollbars.HasFlag(ScrollBars.Vertical))
			{
				rightMargin += SystemInformation.VerticalScrollBarWidth;
			}
			int leftMargin = args.Node.Tag is AccessPointSnapshot ? (int)(16f * deviceDPI.X) : 0;
			int sub = (int)(4f * deviceDPI.X);
			Rectangle fullBounds = new Rectangle(args.Bounds.X, args.Bounds.Y, m_NetworksTreeView.Width - args.Bounds.X, args.Bounds.Height);
			Rectangle middleBounds = new Rectangle(args.Bounds.X + leftMargin, args.Bounds.Y, m_NetworksTreeView.Width - args.Bounds.X - rightMargin - leftMargin, args.Bounds.Height);
			Rectangle rightBounds = new Rectangle(m_NetworksTreeView.Width - rightMargin, args.Bounds.Y, rightMargin, args.Bounds.Height);
			Rectangle iconBounds = new Rectangle(args.Bounds.X + sub, args.Bounds.Y + sub / 2, leftMargin - sub, args.Bounds.Height - sub);

			// The background is filled for a focused node as well as a selected one, while the
			// text colour below follows IsSelected only.
			if (args.State.HasFlag(TreeNodeStates.Selected) || args.State.HasFlag(TreeNodeStates.Focused))
			{
				using (var backBrush = new SolidBrush(Color.FromArgb(0xFF, 0x64, 0x99, 0xCB)))
				{
					g.FillRectangle(backBrush, fullBounds);
				}
			}

			AccessPointSnapshot net = args.Node.Tag as AccessPointSnapshot;

			if (net != null && App.Components.ProjectManagement.CurrentSnapshot != null)
			{
				Image icon;
				Size sizeIcon;
				int scanPointCount = App.Components.ProjectManagement.CurrentSnapshot.ScanPointCount;
				// The icon colour depends on the share of scan points where the network was found:
				// below 0.5 red, below 0.75 yellow, otherwise green, e.g. 6 of 10 gives 0.6 and
				// yellow. With zero scan points the division gives Infinity or NaN, and both fall
				// through to green.
				double ratio = (double)net.FoundCount / (double)scanPointCount;
				bool isSecured = (net.Security != SecurityType.OpenSystem);
				bool picture24 = (deviceDPI.X >= 1.5f);
				if (ratio < 0.5)
				{
					icon = isSecured ? (picture24 ? Properties.Resources.Srv_Network_Red_Secured_24x24 : Properties.Resources.Srv_Network_Red_Secured_12x12) : (picture24 ? Properties.Resources.Srv_Network_Red_24x24 : Properties.Resources.Srv_Network_Red_12x12);
				}
				else if (ratio < 0.75)
				{
					icon = isSecured ? (picture24 ? Properties.Resources.Srv_Network_Yellow_Secured_24x24 : Properties.Resources.Srv_Network_Yellow_Secured_12x12) : (picture24 ? Properties.Resources.Srv_Network_Yellow_24x24 : Properties.Resources.Srv_Network_Yellow_12x12);
				}
				else
				{
					icon = isSecured ? (picture24 ? Properties.Resources.Srv_Network_Green_Secured_24x24 : Properties.Resources.Srv_Network_Green_Secured_12x12) : (picture24 ? Properties.Resources.Srv_Network_Green_24x24 : Properties.Resources.Srv_Network_Green_12x12);
				}
				// Scale icon to fit our rectangle, but without deformation
				float scale = Math.Min((float)iconBounds.Width / icon.Width, (float)iconBounds.Height / icon.Height);
				sizeIcon = new Size((int)(icon.Width * scale), (int)(icon.Height * scale));
				iconBounds = new Rectangle(iconBounds.X + ((iconBounds.Width - sizeIcon.Width) / 2), iconBounds.Y + ((iconBounds.Height - sizeIcon.Height) / 2), sizeIcon.Width, sizeIcon.Height);
				g.DrawImage(icon, iconBounds);
			}

			// Group nodes show the heatmap's default value text, and network nodes show their
			// current value. Names with an alias entry for their BSSID are drawn in bold.
			string s1 = net != null ? HeatmapManagement.Default.GetFormattedCurrentValue(net) : HeatmapManagement.Default.GetFormattedDefaultValue();
			bool isKnown = net != null && App.Components.ProjectManagement.CurrentSnapshot != null && App.Components.ProjectManagement.CurrentSnapshot.AliasList.ContainsKey(net.Bssid) == true;
			using (var fontBrush = new SolidBrush(args.Node.IsSelected ? Color.White : Color.FromArgb(0xFF, 0x3C, 0x3C, 0x3C)))
			using (var boldFont = new Font(args.Node.NodeFont, FontStyle.Bold))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Near;
				format.LineAlignment = StringAlignment.Center;
				format.FormatFlags = StringFormatFlags.NoWrap;
				g.DrawString(s1, args.Node.NodeFont, fontBrush, rightBounds, format);
				// Ellipsis trimming is set only after the value is drawn, so the node text can be
				// shortened with an ellipsis but the right-hand value is not.
				format.Trimming = StringTrimming.EllipsisCharacter;
				g.DrawString(args.Node.Text, (isKnown ? boldFont : args.Node.NodeFont), fontBrush, middleBounds, format);
				args.DrawDefault = false;
			}
		}

		/// <summary>
		/// Group nodes carry no AccessPointSnapshot, so selecting one sets the highlight to null.
		/// </summary>
		private void NetworksTreeView_AfterSelect(object sender, TreeViewEventArgs args)
		{
			m_SurveyWorkView.HighlightedBssid = (args.Node.Tag as AccessPointSnapshot)?.Bssid;
		}
	}
}
