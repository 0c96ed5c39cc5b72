/*
 * Lets the user choose which report parts, zones, snapshots and visualizations go into a PDF
 * export, and moves those choices between an ExportParameters instance and the controls.
 * SetParameters fills the controls from the parameters. It also rebuilds the zone/snapshot tree,
 * and each node's Tag points at its Zone or Snapshot. GetParameters later writes the control
 * states back into the parameters, and through those Tags into the zones and snapshots. The
 * checkbox and tree handlers keep the per-access-point and per-band options enabled only while
 * their main visualization is ticked, keep zone and snapshot checks consistent, and enable Export
 * only when a zone and a visualization are both selected. The three buttons only raise Canceled,
 * BackRequested or ExportRequested for the hosting code to act on.
 */
using System;
using System.Windows.Forms;

using LorlaTo.Core.Survey;
using LorlaTo.Localization;
using LorlaTo.Survey.Export.PDF.Advanced;

namespace LorlaTo.Survey.Export.PDF
{
	public partial class AdvancedExportOptionsPageControl : UserControl
	{
		/// <summary>
		/// Event raised when the user requests to cancel the export operation.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public event EventHandler Canceled;

		/// <summary>
		/// Event raised when the user requests to go back to the previous page (standard export options).
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public event EventHandler BackRequested;

		/// <summary>
		/// Event raised when the user requests to export the report with the configured options.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public event EventHandler ExportRequested;

		/// <summary>
		/// Builds the controls, then replaces the designer's placeholder captions with localized
		/// strings from Lang. Visualization captions are not set here because SetParameters takes
		/// them from each Visualization's Name.
		/// </summary>
		public AdvancedExportOptionsPageControl()
		{
			// Must run first: every field assigned below is created inside InitializeComponent and
			// is null before it.
			this.InitializeComponent();

			this.TreeViewHeaderLabel.Text         = Lang.SRV_EXP_ZONES_AND_SNAPSHOTS;
			this.VisualizationsHeaderLabel.Text   = Lang.SRV_EXP_VISUALIZATIONS;
			this.PerAccessPointLabel.Text         = Lang.SRV_EXP_PER_ACCESS_POINT;
			this.PerFrequencyLabel.Text           = Lang.SRV_EXP_PER_FREQUENCY_BAND;
			this.IncludesHeaderLabel.Text         = Lang.SRV_EXP_PARTS;
			this.SamplingPointsCheckBox.Text      = Lang.SRV_EXP_CB_INCLUDE_SCAN_POINTS;
			this.ApListCheckBox.Text              = Lang.SRV_EXP_CB_INCLUDE_ACCESS_POINT_LIST;
			this.ApIndicatorsCheckBox.Text        = Lang.SRV_EXP_CB_INCLUDE_ACCESS_POINT_MARKERS;
			this.ApNamesCheckBox.Text             = Lang.SRV_EXP_CB_INCLUDE_ACCESS_POINT_NAMES;
			this.TitlePageCheckBox.Text           = Lang.SRV_EXP_CB_INCLUDE_TITLE_PAGE;
			this.ContentsPageCheckBox.Text        = Lang.SRV_EXP_CB_INCLUDE_CONTENTS_PAGE;
			this.GeneralInfoPageCheckBox.Text     = Lang.SRV_EXP_CB_INCLUDE_GENERAL_INFO_PAGE;
			this.SurveyPathCheckBox.Text          = Lang.SRV_EXP_CB_INCLUDE_SURVEYED_PATH;
			this.CancelButton.Text                = Lang.SRV_EXP_BTN_CANCEL;
			this.BackButton.Text                  = Lang.SRV_EXP_BTN_BACK;
			this.ExportButton.Text                = Lang.SRV_EXP_BTN_ADVANCED_CUSTOM_EXPORT;
		}

		/// <summary>
		/// Retrieves the parameters set by the user and applies them to the instance passed.
		/// </summary>
		/// <param name="ps"><see cref="ExportParameters"/> to which user-selected options should be applied.</param>
		public void GetParameters(ExportParameters ps)
		{
			// The include options map one to one onto ps flags; the access point list, marker and
			// name boxes feed the IsNetwork* properties.
			ps.IsScanPointsEnabled     = this.SamplingPointsCheckBox.Checked;
			ps.IsNetworkListEnabled    = this.ApListCheckBox.Checked;
			ps.IsNetworkMarkersEnabled = this.ApIndicatorsCheckBox.Checked;
			ps.IsNetworkNamesEnabled   = this.ApNamesCheckBox.Checked;
			ps.IsTitlePageEnabled      = this.TitlePageCheckBox.Checked;
			ps.IsContentsPageEnabled   = this.ContentsPageCheckBox.Checked;
			ps.IsGeneralInfoPageEnabled= this.GeneralInfoPageCheckBox.Checked;
			ps.IsScanPathEnabled       = this.SurveyPathCheckBox.Checked;
			// Precondition: the tree must have been built by SetParameters, so every top-level Tag
			// is a Zone and every child Tag a Snapshot. The designer's sample nodes carry no Tag,
			// so calling this before SetParameters would dereference null.
			foreach(TreeNode tn in this.ZonesTreeView.Nodes)
			{
				(tn.Tag as Zone).IsChecked = tn.Checked;
				// Snapshot flags come from each child's own check state, independent of the zone
				// flag; ZonesTreeView_AfterCheck keeps a zone checked whenever the user checks one
				// of its snapshots.
				foreach(TreeNode snapshotNode in tn.Nodes)
				{
					(snapshotNode.Tag as Snapshot).IsChecked = snapshotNode.Checked;
				}
			}
			Visualization v;
			// A lookup that misses leaves that row unread, so only visualization types present in
			// ps.Visualizations receive values. Per-AP and per-band flags are copied even when the
			// main box is unchecked, because the handlers below only disable those boxes and never
			// clear them.
			if(ps.Visualizations.TryGetValue(VisualizationType.Signal, out v))
			{
				v.IsChecked =                this.SignalLevelCheckBox.Checked;
				// The per-access-point column feeds HasPerNetworkImages and the per-band column
				// feeds HasPerFrequencyBandImages, the same way in every block below.
				v.HasPerNetworkImages =      this.SignalLevelPerApCheckBox.Checked;
				v.HasPerFrequencyBandImages= this.SignalLevelPerFreqCheckBox.Checked;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.SignalToInterferenceRatio, out v))
			{
				v.IsChecked =                this.SignalToInterferenceRatioCheckBox.Checked;
				v.HasPerNetworkImages =      this.SignalToInterferenceRatioPerApCheckBox.Checked;
				v.HasPerFrequencyBandImages= this.SignalToInterferenceRatioPerFreqCheckBox.Checked;
			}
			// The HttpsDownload and HttpsUpload types are driven by the download and upload speed
			// rows; the LowHttps* types further down are driven by the low download and upload
			// rate rows.
			if(ps.Visualizations.TryGetValue(VisualizationType.HttpsDownload, out v))
			{
				v.IsChecked =                this.DownloadSpeedCheckBox.Checked;
				v.HasPerNetworkImages =      this.DownloadSpeedPerApCheckBox.Checked;
				v.HasPerFrequencyBandImages= this.DownloadSpeedPerFreqCheckBox.Checked;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.HttpsUpload, out v))
			{
				v.IsChecked =                this.UploadSpeedCheckBox.Checked;
				v.HasPerNetworkImages =      this.UploadSpeedPerApCheckBox.Checked;
				v.HasPerFrequencyBandImages= this.UploadSpeedPerFreqCheckBox.Checked;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.WirelessTransmitRate, out v))
			{
				v.IsChecked =                this.TransmitRateCheckBox.Checked;
				v.HasPerNetworkImages =      this.TransmitRatePerApCheckBox.Checked;
				v.HasPerFrequencyBandImages= this.TransmitRatePerFreqCheckBox.Checked;
			}
			// AccessPointCoverage is driven by the AccessPointsQuantity row.
			if(ps.Visualizations.TryGetValue(VisualizationType.AccessPointCoverage, out v))
			{
				v.IsChecked =                this.AccessPointsQuantityCheckBox.Checked;
				v.HasPerNetworkImages =      this.AccessPointsQuantityPerApCheckBox.Checked;
				v.HasPerFrequencyBandImages= this.AccessPointsQuantityPerFreqCheckBox.Checked;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.BandCoverage, out v))
			{
				v.IsChecked =                this.BandCoverageCheckBox.Checked;
				v.HasPerNetworkImages =      this.BandCoveragePerApCheckBox.Checked;
				v.HasPerFrequencyBandImages= this.BandCoveragePerFreqCheckBox.Checked;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.PhyModeCoverage, out v))
			{
				v.IsChecked =                this.PhyModeCoverageCheckBox.Checked;
				v.HasPerNetworkImages =      this.PhyModeCoveragePerApCheckBox.Checked;
				v.HasPerFrequencyBandImages= this.PhyModeCoveragePerFreqCheckBox.Checked;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.LowSignal, out v))
			{
				v.IsChecked =                this.LowSignalCheckBox.Checked;
				v.HasPerNetworkImages =      this.LowSignalPerApCheckBox.Checked;
				v.HasPerFrequencyBandImages= this.LowSignalPerFreqCheckBox.Checked;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.OverlappingChannels, out v))
			{
				v.IsChecked =                this.OverlappingChannelsCheckBox.Checked;
				v.HasPerNetworkImages =      this.OverlappingChannelsPerApCheckBox.Checked;
				v.HasPerFrequencyBandImages= this.OverlappingChannelsPerFreqCheckBox.Checked;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.LowHttpsDownload, out v))
			{
				v.IsChecked =                this.LowDownloadRateCheckBox.Checked;
				v.HasPerNetworkImages =      this.LowDownloadRatePerApCheckBox.Checked;
				v.HasPerFrequencyBandImages= this.LowDownloadRatePerFreqCheckBox.Checked;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.LowHttpsUpload, out v))
			{
				v.IsChecked =                this.LowUploadRateCheckBox.Checked;
				v.HasPerNetworkImages =      this.LowUploadRatePerApCheckBox.Checked;
				v.HasPerFrequencyBandImages= this.LowUploadRatePerFreqCheckBox.Checked;
			}
		}

		/// <summary>
		/// Applies the supplied parameters to reflect the informaton in the UI controls.
		/// </summary>
		public void SetParameters(ExportParameters ps)
		{
			// Setting Checked raises CheckedChanged only when the value changes, and these include
			// boxes have no handlers, so these lines only copy state.
			this.SamplingPointsCheckBox    .Checked = ps.IsScanPointsEnabled;
			this.ApListCheckBox            .Checked = ps.IsNetworkListEnabled;
			this.ApIndicatorsCheckBox      .Checked = ps.IsNetworkMarkersEnabled;
			this.ApNamesCheckBox           .Checked = ps.IsNetworkNamesEnabled;
			this.TitlePageCheckBox         .Checked = ps.IsTitlePageEnabled;
			this.ContentsPageCheckBox      .Checked = ps.IsContentsPageEnabled;
			this.GeneralInfoPageCheckBox   .Checked = ps.IsGeneralInfoPageEnabled;
			this.SurveyPathCheckBox        .Checked = ps.IsScanPathEnabled;
			// Update the zones and points TreeView:
			this.ZonesTreeView.Nodes.Clear();
			// Rebuilds the tree from ps.Report.Zones, discarding the designer's sample nodes. Each
			// node's Tag keeps the Zone or Snapshot that GetParameters writes back to. An empty
			// Zones collection leaves the tree empty, so AdjustExportButton finds no section and
			// keeps Export disabled.
			foreach(Zone z in ps.Report.Zones)
			{
				var zoneNode = new TreeNode();
				zoneNode.Text = z.Name;
				// Check states are set before the node joins the tree. Any AfterCheck raised while
				// loading has Action Unknown and is ignored, so stored zone and snapshot flags are
				// shown as they are, without cascading.
				zoneNode.Checked = z.IsChecked;
				zoneNode.Tag = z;
				foreach(Snapshot s in z.Snapshots)
				{
					var snapNode = new TreeNode();
					snapNode.Text = s.Name;
					snapNode.Checked = s.IsChecked;
					snapNode.Tag = s;
					zoneNode.Nodes.Add(snapNode);
				}
				this.ZonesTreeView.Nodes.Add(zoneNode);
			}
			// Refresh the captions of visualizations' checkboxes:
			Visualization v;
			// Filling the tree before this point matters: each main checkbox change below runs a
			// CheckedChanged handler that calls AdjustExportButton, which reads the zone nodes to
			// decide whether Export is enabled.
			if(ps.Visualizations.TryGetValue(VisualizationType.Signal, out v))
			{
				// The caption comes from the Visualization's Name and replaces the designer
				// placeholder; a row whose type is missing from the dictionary keeps its
				// placeholder text and unchanged check states.
				this.SignalLevelCheckBox        .Text    = v.Name;
				this.SignalLevelCheckBox        .Checked = v.IsChecked;
				this.SignalLevelPerApCheckBox   .Checked = v.HasPerNetworkImages;
				this.SignalLevelPerFreqCheckBox .Checked = v.HasPerFrequencyBandImages;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.SignalToInterferenceRatio, out v))
			{
				this.SignalToInterferenceRatioCheckBox        .Text    = v.Name;
				this.SignalToInterferenceRatioCheckBox        .Checked = v.IsChecked;
				this.SignalToInterferenceRatioPerApCheckBox   .Checked = v.HasPerNetworkImages;
				this.SignalToInterferenceRatioPerFreqCheckBox .Checked = v.HasPerFrequencyBandImages;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.HttpsDownload, out v))
			{
				this.DownloadSpeedCheckBox        .Text    = v.Name;
				this.DownloadSpeedCheckBox        .Checked = v.IsChecked;
				this.DownloadSpeedPerApCheckBox   .Checked = v.HasPerNetworkImages;
				this.DownloadSpeedPerFreqCheckBox .Checked = v.HasPerFrequencyBandImages;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.HttpsUpload, out v))
			{
				this.UploadSpeedCheckBox        .Text    = v.Name;
				this.UploadSpeedCheckBox        .Checked = v.IsChecked;
				this.UploadSpeedPerApCheckBox   .Checked = v.HasPerNetworkImages;
				this.UploadSpeedPerFreqCheckBox .Checked = v.HasPerFrequencyBandImages;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.WirelessTransmitRate, out v))
			{
				this.TransmitRateCheckBox        .Text    = v.Name;
				this.TransmitRateCheckBox        .Checked = v.IsChecked;
				this.TransmitRatePerApCheckBox   .Checked = v.HasPerNetworkImages;
				this.TransmitRatePerFreqCheckBox .Checked = v.HasPerFrequencyBandImages;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.AccessPointCoverage, out v))
			{
				this.AccessPointsQuantityCheckBox        .Text    = v.Name;
				this.AccessPointsQuantityCheckBox        .Checked = v.IsChecked;
				this.AccessPointsQuantityPerApCheckBox   .Checked = v.HasPerNetworkImages;
				this.AccessPointsQuantityPerFreqCheckBox .Checked = v.HasPerFrequencyBandImages;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.BandCoverage, out v))
			{
				this.BandCoverageCheckBox        .Text    = v.Name;
				this.BandCoverageCheckBox        .Checked = v.IsChecked;
				this.BandCoveragePerApCheckBox   .Checked = v.HasPerNetworkImages;
				this.BandCoveragePerFreqCheckBox .Checked = v.HasPerFrequencyBandImages;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.PhyModeCoverage, out v))
			{
				this.PhyModeCoverageCheckBox        .Text    = v.Name;
				this.PhyModeCoverageCheckBox        .Checked = v.IsChecked;
				this.PhyModeCoveragePerApCheckBox   .Checked = v.HasPerNetworkImages;
				this.PhyModeCoveragePerFreqCheckBox .Checked = v.HasPerFrequencyBandImages;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.LowSignal, out v))
			{
				this.LowSignalCheckBox        .Text    = v.Name;
				this.LowSignalCheckBox        .Checked = v.IsChecked;
				this.LowSignalPerApCheckBox   .Checked = v.HasPerNetworkImages;
				this.LowSignalPerFreqCheckBox .Checked = v.HasPerFrequencyBandImages;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.OverlappingChannels, out v))
			{
				this.OverlappingChannelsCheckBox        .Text    = v.Name;
				this.OverlappingChannelsCheckBox        .Checked = v.IsChecked;
				this.OverlappingChannelsPerApCheckBox   .Checked = v.HasPerNetworkImages;
				this.OverlappingChannelsPerFreqCheckBox .Checked = v.HasPerFrequencyBandImages;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.LowHttpsDownload, out v))
			{
				this.LowDownloadRateCheckBox        .Text    = v.Name;
				this.LowDownloadRateCheckBox        .Checked = v.IsChecked;
				this.LowDownloadRatePerApCheckBox   .Checked = v.HasPerNetworkImages;
				this.LowDownloadRatePerFreqCheckBox .Checked = v.HasPerFrequencyBandImages;
			}
			if(ps.Visualizations.TryGetValue(VisualizationType.LowHttpsUpload, out v))
			{
				this.LowUploadRateCheckBox        .Text    = v.Name;
				this.LowUploadRateCheckBox        .Checked = v.IsChecked;
				this.LowUploadRatePerApCheckBox   .Checked = v.HasPerNetworkImages;
				this.LowUploadRatePerFreqCheckBox .Checked = v.HasPerFrequencyBandImages;
			}
		}

		/// <summary>
		/// (De)activates the 'Export' buton according to the current export parameters to be selected.
		/// </summary>
		private void AdjustExportButton()
		{
			bool anySections = false;
			// Only top-level zone nodes are examined. This is enough because
			// ZonesTreeView_AfterCheck checks a zone whenever the user checks one of its
			// snapshots, and unchecks it when its last checked snapshot is cleared.
			foreach(TreeNode tn in this.ZonesTreeView.Nodes)
			{
				if(tn.Checked)
				{
					anySections = true;
					break;
				}
			}
			// Only the twelve main visualization boxes count; the per-access-point and per-band
			// boxes never enable Export on their own.
			bool anyVisualizations = false;
			anyVisualizations |= this.SignalLevelCheckBox.Checked;
			anyVisualizations |= this.SignalToInterferenceRatioCheckBox.Checked;
			anyVisualizations |= this.AccessPointsQuantityCheckBox.Checked;
			anyVisualizations |= this.BandCoverageCheckBox.Checked;
			anyVisualizations |= this.PhyModeCoverageCheckBox.Checked;
			anyVisualizations |= this.DownloadSpeedCheckBox.Checked;
			anyVisualizations |= this.UploadSpeedCheckBox.Checked;
			anyVisualizations |= this.TransmitRateCheckBox.Checked;
			anyVisualizations |= this.LowSignalCheckBox.Checked;
			anyVisualizations |= this.OverlappingChannelsCheckBox.Checked;
			anyVisualizations |= this.LowDownloadRateCheckBox.Checked;
			anyVisualizations |= this.LowUploadRateCheckBox.Checked;
			// Example: zone A unchecked and zone B checked, with only Low signal ticked, gives
			// true && true, so Export is enabled. Unticking Low signal makes anyVisualizations
			// false and disables the button.
			this.ExportButton.Enabled = anySections && anyVisualizations;
		}

		/// <summary>
		/// Raises the <see cref="Canceled"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected virtual void OnCanceled(EventArgs e)
		{
			// With no subscribers the null-conditional call does nothing; the method is virtual so
			// a derived control can react before or instead of raising.
			this.Canceled?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BackRequested"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected virtual void OnBackRequested(EventArgs e)
		{
			this.BackRequested?.Invoke(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ExportRequested"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected virtual void OnExportRequested(EventArgs e)
		{
			this.ExportRequested?.Invoke(this, e);
		}

		/// <summary>
		/// The page takes no action itself; whatever cancels the export must subscribe to Canceled.
		/// </summary>
		private void CancelButton_Click(object sender, EventArgs e)
		{
			this.OnCanceled(EventArgs.Empty);
		}

		private void BackButton_Click(object sender, EventArgs e)
		{
			this.OnBackRequested(EventArgs.Empty);
		}

		/// <summary>
		/// Selections are not read here; a subscriber to ExportRequested collects them, for example
		/// by calling GetParameters.
		/// </summary>
		private void ExportButton_Click(object sender, EventArgs e)
		{
			this.OnExportRequested(EventArgs.Empty);
		}

		/// <summary>
		/// Keeps the two-level zone/snapshot tree consistent after the user checks a node, then
		/// updates Export.
		/// </summary>
		private void ZonesTreeView_AfterCheck(object sender, TreeViewEventArgs e)
		{
			// Programmatic changes to Checked report TreeViewAction.Unknown. That covers tree
			// loading and the assignments this handler makes itself, which re-enter it. Returning
			// here stops that re-entry from cascading again, so each user click propagates one
			// level down and one level up.
			if(e.Action == TreeViewAction.Unknown)
			{	// we're loading the contents
				return;
			}
			TreeNode selectedNode = e.Node;
			// Check/uncheck all the children
			if(selectedNode.Nodes.Count != 0)
			{
				// Checking or unchecking a zone sets each of its snapshots to the same state;
				// snapshots that already match are skipped.
				foreach(TreeNode childNode in selectedNode.Nodes)
				{
					if(childNode.Checked == selectedNode.Checked)
					{	// no need to update cecks
						continue;
					}
					childNode.Checked = e.Node.Checked;
				}
			}
			// Revise the parent's check state
			if(selectedNode.Parent != null)
			{
				// Checking a snapshot also checks its zone. Because that assignment is
				// programmatic, the zone's other snapshots are not checked along with it.
				if(selectedNode.Checked)
				{
					if(!selectedNode.Parent.Checked)
					{
						selectedNode.Parent.Checked = true;
					}
				}
				else
				{
					// The parent's Nodes include the node just unchecked, but it is already false
					// and does not count. Example: a zone with S1 and S2 checked; unchecking S1
					// finds S2 and keeps the zone checked; unchecking S2 then finds none and
					// unchecks the zone.
					bool anySiblingsChecked = false;
					foreach(TreeNode siblingNode in selectedNode.Parent.Nodes)
					{
						if(siblingNode.Checked)
						{
							anySiblingsChecked = true;
							break;
						}
					}
					if(!anySiblingsChecked)
					{
						selectedNode.Parent.Checked = false;
					}
				}
			}
			// Runs after both propagation steps, so the button sees the final tree whether a zone
			// or a snapshot was clicked.
			this.AdjustExportButton();
		}

		#region Dependency checks between 'General' and 'PerApOrFreq' export options
		/// <summary>
		/// Each handler in this region is wired in the designer only to its row's main checkbox, so
		/// the sender cast yields that CheckBox. The row's per-access-point and per-band boxes stay
		/// enabled only while the main box is ticked, and Export is re-evaluated afterwards.
		/// </summary>
		private void SignalLevelCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if((sender as CheckBox).Checked)
			{
				this.SignalLevelPerApCheckBox.Enabled = true;
				this.SignalLevelPerFreqCheckBox.Enabled = true;
			}
			else
			{
				// Disabling leaves the per-* boxes' Checked values untouched, so they reappear
				// when the main box is ticked again and are still copied by GetParameters.
				this.SignalLevelPerApCheckBox.Enabled = false;
				this.SignalLevelPerFreqCheckBox.Enabled = false;
			}
			this.AdjustExportButton();
		}

		private void SignalToInterferenceRatioCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if((sender as CheckBox).Checked)
			{
				this.SignalToInterferenceRatioPerApCheckBox.Enabled = true;
				this.SignalToInterferenceRatioPerFreqCheckBox.Enabled = true;
			}
			else
			{
				this.SignalToInterferenceRatioPerApCheckBox.Enabled = false;
				this.SignalToInterferenceRatioPerFreqCheckBox.Enabled = false;
			}
			this.AdjustExportButton();
		}

		/// <summary>
		/// Same pattern as the signal level row, for the row that drives the AccessPointCoverage
		/// type.
		/// </summary>
		private void AccessPointsQuantityCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if((sender as CheckBox).Checked)
			{
				this.AccessPointsQuantityPerApCheckBox.Enabled = true;
				this.AccessPointsQuantityPerFreqCheckBox.Enabled = true;
			}
			else
			{
				this.AccessPointsQuantityPerApCheckBox.Enabled = false;
				this.AccessPointsQuantityPerFreqCheckBox.Enabled = false;
			}
			this.AdjustExportButton();
		}

		private void BandCoverageCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if((sender as CheckBox).Checked)
			{
				this.BandCoveragePerApCheckBox.Enabled = true;
				this.BandCoveragePerFreqCheckBox.Enabled = true;
			}
			else
			{
				this.BandCoveragePerApCheckBox.Enabled = false;
				this.BandCoveragePerFreqCheckBox.Enabled = false;
			}
			this.AdjustExportButton();
		}

		private void PhyModeCoverageCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if((sender as CheckBox).Checked)
			{
				this.PhyModeCoveragePerApCheckBox.Enabled = true;
				this.PhyModeCoveragePerFreqCheckBox.Enabled = true;
			}
			else
			{
				this.PhyModeCoveragePerApCheckBox.Enabled = false;
				this.PhyModeCoveragePerFreqCheckBox.Enabled = false;
			}
			this.AdjustExportButton();
		}

		/// <summary>
		/// Same pattern for the download speed row, which drives the HttpsDownload type.
		/// </summary>
		private void DownloadSpeedCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if((sender as CheckBox).Checked)
			{
				this.DownloadSpeedPerApCheckBox.Enabled = true;
				this.DownloadSpeedPerFreqCheckBox.Enabled = true;
			}
			else
			{
				this.DownloadSpeedPerApCheckBox.Enabled = false;
				this.DownloadSpeedPerFreqCheckBox.Enabled = false;
			}
			this.AdjustExportButton();
		}

		private void UploadSpeedCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if((sender as CheckBox).Checked)
			{
				this.UploadSpeedPerApCheckBox.Enabled = true;
				this.UploadSpeedPerFreqCheckBox.Enabled = true;
			}
			else
			{
				this.UploadSpeedPerApCheckBox.Enabled = false;
				this.UploadSpeedPerFreqCheckBox.Enabled = false;
			}
			this.AdjustExportButton();
		}

		private void TransmitRateCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if((sender as CheckBox).Checked)
			{
				this.TransmitRatePerApCheckBox.Enabled = true;
				this.TransmitRatePerFreqCheckBox.Enabled = true;
			}
			else
			{
				this.TransmitRatePerApCheckBox.Enabled = false;
				this.TransmitRatePerFreqCheckBox.Enabled = false;
			}
			this.AdjustExportButton();
		}

		private void LowSignalCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if((sender as CheckBox).Checked)
			{
				this.LowSignalPerApCheckBox.Enabled = true;
				this.LowSignalPerFreqCheckBox.Enabled = true;
			}
			else
			{
				this.LowSignalPerApCheckBox.Enabled = false;
				this.LowSignalPerFreqCheckBox.Enabled = false;
			}
			this.AdjustExportButton();
		}

		private void OverlappingChannelsCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if((sender as CheckBox).Checked)
			{
				this.OverlappingChannelsPerApCheckBox.Enabled = true;
				this.OverlappingChannelsPerFreqCheckBox.Enabled = true;
			}
			else
			{
				this.OverlappingChannelsPerApCheckBox.Enabled = false;
				this.OverlappingChannelsPerFreqCheckBox.Enabled = false;
			}
			this.AdjustExportButton();
		}

		/// <summary>
		/// Same pattern for the low download rate row, which drives the LowHttpsDownload type.
		/// </summary>
		private void LowDownloadRateCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if((sender as CheckBox).Checked)
			{
				this.LowDownloadRatePerApCheckBox.Enabled = true;
				this.LowDownloadRatePerFreqCheckBox.Enabled = true;
			}
			else
			{
				this.LowDownloadRatePerApCheckBox.Enabled = false;
				this.LowDownloadRatePerFreqCheckBox.Enabled = false;
			}
			this.AdjustExportButton();
		}

		private void LowUploadRateCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if((sender as CheckBox).Checked)
			{
				this.LowUploadRatePerApCheckBox.Enabled = true;
				this.LowUploadRatePerFreqCheckBox.Enabled = true;
			}
			else
			{
				this.LowUploadRatePerApCheckBox.Enabled = false;
				this.LowUploadRatePerFreqCheckBox.Enabled = false;
			}
			// Runs on both ticking and unticking, because unticking the last ticked main box must
			// disable Export.
			this.AdjustExportButton();
		}
		#endregion
	}
}
