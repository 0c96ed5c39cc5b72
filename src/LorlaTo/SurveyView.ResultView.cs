/*
 * Builds a view-settings drop-down menu, anchored to a button, from the values currently stored in
 * Settings.Default. When the user changes a value, the handlers write it back, save the settings
 * at once and ask SurveyWorkView to redraw either the overlay images or the heatmap. Menu items
 * are told apart only by comparing their text with the same localized strings used to build them,
 * so the build code and the click handlers must stay in step. The track bars offered, and the
 * settings they write, both follow HeatmapManagement.Default.VisualizationTypeCurrent. The legend
 * helpers redraw the legend image box from App.Current.Painter.
 */
namespace LorlaTo
{
	using LorlaTo.Controls;
	using LorlaTo.Core;
	using LorlaTo.Core.Survey;
	using LorlaTo.Localization;
	using LorlaTo.Properties;
	using LorlaTo.Survey;
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;

	partial class SurveyView
	{
		#region ButtonViewSettings Click Event - Initialization And Handlers

		/// <summary>
		/// Rebuilds the whole menu, its submenu and its hosted controls on every click, and
		/// subscribes the handlers to these new objects, so nothing from an earlier click is
		/// reused. The method does nothing unless the sender is a Controls.Button.
		/// </summary>
		private void ButtonViewSettings_Click(object sender, EventArgs args)
		{
			Controls.Button button = sender as Controls.Button;
			if (button != null)
			{
				// The top-level strip shows a check margin and no image margin, so each item's
				// Checked state is visible. Its checkable items are handled by Menu_ItemClicked.
				Controls.MenuStrip strip = new Controls.MenuStrip();
				strip.ShowImageMargin = false;
				strip.ShowCheckMargin = true;
				strip.ItemClicked += Menu_ItemClicked;

				// The marker-type submenu has its own ItemClicked handler because its three items
				// write a single numeric setting rather than toggling booleans.
				ContextMenuStrip context = new ContextMenuStrip();
				context.ShowImageMargin = false;
				context.ShowCheckMargin = true;
				context.ItemClicked += Submenu_ItemClicked;

				Controls.MenuItem item = new Controls.MenuItem();
				item.Text = Lang.SRV_MI_ENABLE_PATHS;
				item.Padding = new Padding(10, 2, 0, 2);
				item.ShowShortcutKeys = false;
				// Checked mirrors the stored flag. Menu_ItemClicked stores the negation of Checked
				// as it reads it when the click arrives.
				item.Checked = Settings.Default.IsPathVisible;
				strip.Items.Add(item);

				item = new Controls.MenuItem();
				item.Text = Lang.SRV_MI_MARKER_TYPE;
				item.Padding = new Padding(10, 2, 0, 2);
				item.ShowShortcutKeys = false;
				// The parent of the marker submenu is not checkable, and Menu_ItemClicked has no
				// branch for its text, so clicking it changes no setting.
				item.CheckOnClick = false;
				item.DropDown = context;
				strip.Items.Add(item);

				item = new Controls.MenuItem();
				item.Text = Lang.SRV_MI_WITHOUT_MARKERS;
				item.Padding = new Padding(10, 2, 0, 2);
				item.ShowShortcutKeys = false;
				// Each of the three marker items is checked only when ScanPointMarkerType equals
				// its index: 0, 1 or 2. Submenu_ItemClicked writes back these same numbers. If the
				// setting holds any other value, none of the three is checked.
				item.Checked = (Settings.Default.ScanPointMarkerType == 0);
				context.Items.Add(item);

				item = new Controls.MenuItem();
				item.Text = Lang.SRV_MI_SIMPLE_MARKERS;
				item.Padding = new Padding(10, 2, 0, 2);
				item.ShowShortcutKeys = false;
				item.Checked = (Settings.Default.ScanPointMarkerType == 1);
				context.Items.Add(item);

				item = new Controls.MenuItem();
				item.Text = Lang.SRV_MI_DETAILED_MARKERS;
				item.Padding = new Padding(10, 2, 0, 2);
				item.ShowShortcutKeys = false;
				item.Checked = (Settings.Default.ScanPointMarkerType == 2);
				context.Items.Add(item);

				// The items added below appear only in Visualization mode. In any other mode the
				// menu holds just the paths toggle and the marker-type submenu.
				if (SurveyWorkView.Mode == SurveyWorkView.ViewMode.Visualization)
				{
					item = new Controls.MenuItem();
					item.Text = Lang.SRV_MI_ENABLE_GRAYED_OUT;
					item.Padding = new Padding(10, 2, 0, 2);
					item.ShowShortcutKeys = false;
					item.Checked = Settings.Default.IsBgGrayedOut;
					strip.Items.Add(item);

					item = new Controls.MenuItem();
					item.Text = Lang.SRV_MI_ENABLE_ACCESS_POINT_MARKERS;
					item.Padding = new Padding(10, 2, 0, 2);
					item.ShowShortcutKeys = false;
					item.Checked = Settings.Default.IsAccessPointMarkersVisible;
					strip.Items.Add(item);

					item = new Controls.MenuItem();
					item.Text = Lang.SRV_MI_ENABLE_MULTIFLOOR;
					item.Padding = new Padding(10, 2, 0, 2);
					item.ShowShortcutKeys = false;
					item.Checked = Settings.Default.IsMultifloorModeEnabled;
					strip.Items.Add(item);

					MenuSeparator separator = new MenuSeparator();
					separator.BackColor = Color.White;
					separator.ForeColor = Color.WhiteSmoke;
					separator.Padding = new Padding(26, 1, 26, 6);
					strip.Items.Add(separator);

					// The proximity threshold runs from -96 to -10 dBm.
					// AccessPointDetectionProximity_ValueFixed copies the value into
					// AccessPointMarkersRssiMin.
					var proximityTrackBar = new Survey.SingleTrackBarUserControl();
					proximityTrackBar.LabelText = Lang.SRV_MI_ACCESS_POINT_DETECTION_PROXIMITY;
					proximityTrackBar.Units = Lang.GLOB_DBM;
					proximityTrackBar.Begin = -96;
					proximityTrackBar.End = -10;
					proximityTrackBar.Value = Settings.Default.AccessPointMarkersRssiMin;
					proximityTrackBar.ValueFixed += AccessPointDetectionProximity_ValueFixed;
					strip.Items.Add(new ToolStripControlHost(proximityTrackBar));

					separator = new MenuSeparator();
					separator.BackColor = Color.White;
					separator.ForeColor = Color.WhiteSmoke;
					separator.Padding = new Padding(26, 1, 26, 6);
					strip.Items.Add(separator);

					Survey.DoubleTrackBarUserControl rangeTrackBar;
					// Adds at most one threshold control, chosen by the current visualization
					// type, and adds none for a type that is not listed here. The handlers look
					// the type up again when a value is fixed instead of remembering it here, so
					// their switches must list the same cases.
					switch (HeatmapManagement.Default.VisualizationTypeCurrent)
					{
						// Min and max bars share one span, -96 to -10 dBm, and start from
						// VisualRssiMin and VisualRssiMax.
						case VisualizationType.Signal:
							rangeTrackBar = new Survey.DoubleTrackBarUserControl();
							rangeTrackBar.MinLabelText = Lang.SRV_MI_MIN_RSSI;
							rangeTrackBar.MinUnits = Lang.GLOB_DBM;
							rangeTrackBar.MinBegin = -96;
							rangeTrackBar.MinEnd = -10;
							rangeTrackBar.MinValue = Settings.Default.VisualRssiMin;
							rangeTrackBar.MaxLabelText = Lang.SRV_MI_MAX_RSSI;
							rangeTrackBar.MaxUnits = Lang.GLOB_DBM;
							rangeTrackBar.MaxBegin = -96;
							rangeTrackBar.MaxEnd = -10;
							rangeTrackBar.MaxValue = Settings.Default.VisualRssiMax;
							rangeTrackBar.MinValueFixed += Visualization_II_MinValueFixed;
							rangeTrackBar.MaxValueFixed += Visualization_II_MaxValueFixed;
							strip.Items.Add(new ToolStripControlHost(rangeTrackBar));
							break;

						// Signal-to-interference thresholds use a span of -96 to 96 dB, which
						// includes positive values, unlike the RSSI bars.
						case VisualizationType.SignalToInterferenceRatio:
							rangeTrackBar = new Survey.DoubleTrackBarUserControl();
							rangeTrackBar.MinLabelText = Lang.SRV_MI_MIN_SIR;
							rangeTrackBar.MinUnits = Lang.GLOB_DB;
							rangeTrackBar.MinBegin = -96;
							rangeTrackBar.MinEnd = 96;
							rangeTrackBar.MinValue = Settings.Default.VisualSirMin;
							rangeTrackBar.MaxLabelText = Lang.SRV_MI_MAX_SIR;
							rangeTrackBar.MaxUnits = Lang.GLOB_DB;
							rangeTrackBar.MaxBegin = -96;
							rangeTrackBar.MaxEnd = 96;
							rangeTrackBar.MaxValue = Settings.Default.VisualSirMax;
							rangeTrackBar.MinValueFixed += Visualization_II_MinValueFixed;
							rangeTrackBar.MaxValueFixed += Visualization_II_MaxValueFixed;
							strip.Items.Add(new ToolStripControlHost(rangeTrackBar));
							break;

						case VisualizationType.HttpsDownload:
							rangeTrackBar = new Survey.DoubleTrackBarUserControl();
							rangeTrackBar.MinLabelText = Lang.SRV_MI_MIN_DOWNLOAD_SPEED;
							rangeTrackBar.MinUnits = Lang.GLOB_MBPS;
							rangeTrackBar.MinBegin = 0;
							rangeTrackBar.MinEnd = 1000;
							// The stored throughput is divided by 1000000 for display against the
							// Mbps label. For example, a stored 250000000 shows as 250. The
							// handlers multiply by 1000000 on the way back.
							rangeTrackBar.MinValue = Settings.Default.VisualDownloadMin / 1000000;
							rangeTrackBar.MaxLabelText = Lang.SRV_MI_MAX_DOWNLOAD_SPEED;
							rangeTrackBar.MaxUnits = Lang.GLOB_MBPS;
							rangeTrackBar.MaxBegin = 0;
							rangeTrackBar.MaxEnd = 1000;
							rangeTrackBar.MaxValue = Settings.Default.VisualDownloadMax / 1000000;
							rangeTrackBar.MinValueFixed += Visualization_II_MinValueFixed;
							rangeTrackBar.MaxValueFixed += Visualization_II_MaxValueFixed;
							strip.Items.Add(new ToolStripControlHost(rangeTrackBar));
							break;

						case VisualizationType.HttpsUpload:
							rangeTrackBar = new Survey.DoubleTrackBarUserControl();
							rangeTrackBar.MinLabelText = Lang.SRV_MI_MIN_UPLOAD_SPEED;
							rangeTrackBar.MinUnits = Lang.GLOB_MBPS;
							rangeTrackBar.MinBegin = 0;
							rangeTrackBar.MinEnd = 1000;
							rangeTrackBar.MinValue = Settings.Default.VisualUploadMin / 1000000;
							rangeTrackBar.MaxLabelText = Lang.SRV_MI_MAX_UPLOAD_SPEED;
							rangeTrackBar.MaxUnits = Lang.GLOB_MBPS;
							rangeTrackBar.MaxBegin = 0;
							rangeTrackBar.MaxEnd = 1000;
							rangeTrackBar.MaxValue = Settings.Default.VisualUploadMax / 1000000;
							rangeTrackBar.MinValueFixed += Visualization_II_MinValueFixed;
							rangeTrackBar.MaxValueFixed += Visualization_II_MaxValueFixed;
							strip.Items.Add(new ToolStripControlHost(rangeTrackBar));
							break;

						case VisualizationType.WirelessTransmitRate:
							rangeTrackBar = new Survey.DoubleTrackBarUserControl();
							rangeTrackBar.MinLabelText = Lang.SRV_MI_MIN_WIRELESS_TRANSMIT_RATE;
							rangeTrackBar.MinUnits = Lang.GLOB_MBPS;
							rangeTrackBar.MinBegin = 0;
							rangeTrackBar.MinEnd = 1000;
							rangeTrackBar.MinValue = Settings.Default.VisualTransmitRateMin / 1000000;
							rangeTrackBar.MaxLabelText = Lang.SRV_MI_MAX_WIRELESS_TRANSMIT_RATE;
							rangeTrackBar.MaxUnits = Lang.GLOB_MBPS;
							rangeTrackBar.MaxBegin = 0;
							rangeTrackBar.MaxEnd = 1000;
							rangeTrackBar.MaxValue = Settings.Default.VisualTransmitRateMax / 1000000;
							rangeTrackBar.MinValueFixed += Visualization_II_MinValueFixed;
							rangeTrackBar.MaxValueFixed += Visualization_II_MaxValueFixed;
							strip.Items.Add(new ToolStripControlHost(rangeTrackBar));
							break;

						// The coverage types take a single RSSI threshold, which
						// Visualization_I_ValueFixed handles. That handler does not refresh the
						// legend.
						case VisualizationType.AccessPointCoverage:
							var accessPointCoverageTrackBar = new Survey.SingleTrackBarUserControl();
							accessPointCoverageTrackBar.LabelText = Lang.SRV_MI_ACCESS_POINT_QUANTITY_PARAM;
							accessPointCoverageTrackBar.Units = Lang.GLOB_DBM;
							accessPointCoverageTrackBar.Begin = -96;
							accessPointCoverageTrackBar.End = -10;
							accessPointCoverageTrackBar.Value = Settings.Default.AccessPointCoverageRssi;
							accessPointCoverageTrackBar.ValueFixed += Visualization_I_ValueFixed;
							strip.Items.Add(new ToolStripControlHost(accessPointCoverageTrackBar));
							break;

						case VisualizationType.PhyModeCoverage:
							var phyModeCoverageTrackBar = new Survey.SingleTrackBarUserControl();
							phyModeCoverageTrackBar.LabelText = Lang.SRV_MI_PHY_MODE_COVERAGE_PARAM;
							phyModeCoverageTrackBar.Units = Lang.GLOB_DBM;
							phyModeCoverageTrackBar.Begin = -96;
							phyModeCoverageTrackBar.End = -10;
							phyModeCoverageTrackBar.Value = Settings.Default.PhyModeCoverageRssi;
							phyModeCoverageTrackBar.ValueFixed += Visualization_I_ValueFixed;
							strip.Items.Add(new ToolStripControlHost(phyModeCoverageTrackBar));
							break;

						case VisualizationType.BandCoverage:
							var bandCoverageTrackBar = new Survey.SingleTrackBarUserControl();
							bandCoverageTrackBar.LabelText = Lang.SRV_MI_BAND_COVERAGE_PARAM;
							bandCoverageTrackBar.Units = Lang.GLOB_DBM;
							bandCoverageTrackBar.Begin = -96;
							bandCoverageTrackBar.End = -10;
							bandCoverageTrackBar.Value = Settings.Default.BandCoverageRssi;
							bandCoverageTrackBar.ValueFixed += Visualization_I_ValueFixed;
							strip.Items.Add(new ToolStripControlHost(bandCoverageTrackBar));
							break;

						// LowSignal reuses the min/max pair with other meanings: the min bar is
						// the critical level and the max bar is the acceptable level. The
						// Visualization_II handlers map them to VisualRssiCritical and
						// VisualRssiAcceptable.
						case VisualizationType.LowSignal:
							rangeTrackBar = new Survey.DoubleTrackBarUserControl();
							rangeTrackBar.MinLabelText = Lang.SRV_MI_CRITICAL_RSSI;
							rangeTrackBar.MinUnits = Lang.GLOB_DBM;
							rangeTrackBar.MinBegin = -96;
							rangeTrackBar.MinEnd = -10;
							rangeTrackBar.MinValue = Settings.Default.VisualRssiCritical;
							rangeTrackBar.MaxLabelText = Lang.SRV_MI_ACCEPTABLE_RSSI;
							rangeTrackBar.MaxUnits = Lang.GLOB_DBM;
							rangeTrackBar.MaxBegin = -96;
							rangeTrackBar.MaxEnd = -10;
							rangeTrackBar.MaxValue = Settings.Default.VisualRssiAcceptable;
							rangeTrackBar.MinValueFixed += Visualization_II_MinValueFixed;
							rangeTrackBar.MaxValueFixed += Visualization_II_MaxValueFixed;
							strip.Items.Add(new ToolStripControlHost(rangeTrackBar));
							break;

						// As with LowSignal, the lower bar holds the critical value and the upper
						// bar the acceptable value, here in dB over the -96 to 96 span.
						case VisualizationType.OverlappingChannels:
							rangeTrackBar = new Survey.DoubleTrackBarUserControl();
							rangeTrackBar.MinLabelText = Lang.SRV_MI_CRITICAL_SIR;
							rangeTrackBar.MinUnits = Lang.GLOB_DB;
							rangeTrackBar.MinBegin = -96;
							rangeTrackBar.MinEnd = 96;
							rangeTrackBar.MinValue = Settings.Default.VisualSirCritical;
							rangeTrackBar.MaxLabelText = Lang.SRV_MI_ACCEPTABLE_SIR;
							rangeTrackBar.MaxUnits = Lang.GLOB_DB;
							rangeTrackBar.MaxBegin = -96;
							rangeTrackBar.MaxEnd = 96;
							rangeTrackBar.MaxValue = Settings.Default.VisualSirAcceptable;
							rangeTrackBar.MinValueFixed += Visualization_II_MinValueFixed;
							rangeTrackBar.MaxValueFixed += Visualization_II_MaxValueFixed;
							strip.Items.Add(new ToolStripControlHost(rangeTrackBar));
							break;

						// The critical and acceptable download speeds use the same 1000000 scaling
						// as HttpsDownload.
						case VisualizationType.LowHttpsDownload:
							rangeTrackBar = new Survey.DoubleTrackBarUserControl();
							rangeTrackBar.MinLabelText = Lang.SRV_MI_CRITICAL_DOWNLOAD_SPEED;
							rangeTrackBar.MinUnits = Lang.GLOB_MBPS;
							rangeTrackBar.MinBegin = 0;
							rangeTrackBar.MinEnd = 1000;
							rangeTrackBar.MinValue = Settings.Default.VisualDownloadCritical / 1000000;
							rangeTrackBar.MaxLabelText = Lang.SRV_MI_ACCEPTABLE_DOWNLOAD_SPEED;
							rangeTrackBar.MaxUnits = Lang.GLOB_MBPS;
							rangeTrackBar.MaxBegin = 0;
							rangeTrackBar.MaxEnd = 1000;
							rangeTrackBar.MaxValue = Settings.Default.VisualDownloadAcceptable / 1000000;
							rangeTrackBar.MinValueFixed += Visualization_II_MinValueFixed;
							rangeTrackBar.MaxValueFixed += Visualization_II_MaxValueFixed;
							strip.Items.Add(new ToolStripControlHost(rangeTrackBar));
							break;

						case VisualizationType.LowHttpsUpload:
							rangeTrackBar = new Survey.DoubleTrackBarUserControl();
							rangeTrackBar.MinLabelText = Lang.SRV_MI_CRITICAL_UPLOAD_SPEED;
							rangeTrackBar.MinUnits = Lang.GLOB_MBPS;
							rangeTrackBar.MinBegin = 0;
							rangeTrackBar.MinEnd = 1000;
							rangeTrackBar.MinValue = Settings.Default.VisualUploadCritical / 1000000;
							rangeTrackBar.MaxLabelText = Lang.SRV_MI_ACCEPTABLE_UPLOAD_SPEED;
							rangeTrackBar.MaxUnits = Lang.GLOB_MBPS;
							rangeTrackBar.MaxBegin = 0;
							rangeTrackBar.MaxEnd = 1000;
							rangeTrackBar.MaxValue = Settings.Default.VisualUploadAcceptable / 1000000;
							rangeTrackBar.MinValueFixed += Visualization_II_MinValueFixed;
							rangeTrackBar.MaxValueFixed += Visualization_II_MaxValueFixed;
							strip.Items.Add(new ToolStripControlHost(rangeTrackBar));
							break;
					}
				}

				// Asking for the preferred size with unbounded limits lets the strip grow to fit
				// every item, including the hosted track bars, before it is shown.
				strip.Size = strip.GetPreferredSize(new Size(int.MaxValue, int.MaxValue));
				// Anchors the menu at the button's top-right corner, at (button.Width, 0), and
				// opens it upward and to the left.
				strip.Show(button, new Point(button.Width, 0), ToolStripDropDownDirection.AboveLeft);
			}
		}

		/// <summary>
		/// Finds the clicked item by comparing its text with the localized strings. The as-cast
		/// skips any clicked item that is not a ToolStripMenuItem, such as the hosted track bars.
		/// The paths, access point marker and multifloor toggles redraw the overlay images. The
		/// grayed-out toggle redraws the heatmap instead.
		/// </summary>
		private void Menu_ItemClicked(object sender, ToolStripItemClickedEventArgs args)
		{
			var item = args.ClickedItem as ToolStripMenuItem;
			if (item != null)
			{
				if (item.Text == Lang.SRV_MI_ENABLE_PATHS)
				{
					// The setting is saved before the redraw, so the new state persists even if
					// the menu is closed straight away.
					Settings.Default.IsPathVisible = !item.Checked;
					Settings.Default.Save();

					SurveyWorkView.UpdateOverlayImages();
				}
				else if (item.Text == Lang.SRV_MI_ENABLE_ACCESS_POINT_MARKERS)
				{
					Settings.Default.IsAccessPointMarkersVisible = !item.Checked;
					Settings.Default.Save();

					SurveyWorkView.UpdateOverlayImages();
				}
				else if (item.Text == Lang.SRV_MI_ENABLE_GRAYED_OUT)
				{
					Settings.Default.IsBgGrayedOut = !item.Checked;
					Settings.Default.Save();

					SurveyWorkView.UpdateHeatmap();
				}
				else if (item.Text == Lang.SRV_MI_ENABLE_MULTIFLOOR)
				{
					Settings.Default.IsMultifloorModeEnabled = !item.Checked;
					Settings.Default.Save();

					SurveyWorkView.UpdateOverlayImages();
				}
			}
		}

		/// <summary>
		/// Writes the marker index that matches the one used to check these items when the menu is
		/// built (0 none, 1 simple, 2 detailed), saves it, and redraws only the overlays.
		/// </summary>
		private void Submenu_ItemClicked(object sender, ToolStripItemClickedEventArgs args)
		{
			var item = args.ClickedItem as ToolStripMenuItem;
			if (item != null)
			{
				if (item.Text == Lang.SRV_MI_WITHOUT_MARKERS)
				{
					Settings.Default.ScanPointMarkerType = 0;
					Settings.Default.Save();

					SurveyWorkView.UpdateOverlayImages();
				}
				else if (item.Text == Lang.SRV_MI_SIMPLE_MARKERS)
				{
					Settings.Default.ScanPointMarkerType = 1;
					Settings.Default.Save();

					SurveyWorkView.UpdateOverlayImages();
				}
				else if (item.Text == Lang.SRV_MI_DETAILED_MARKERS)
				{
					Settings.Default.ScanPointMarkerType = 2;
					Settings.Default.Save();

					SurveyWorkView.UpdateOverlayImages();
				}
			}
		}

		#endregion ButtonViewSettings Click Event - Initialization And Handlers

		#region AccesPointProximity TrackBarUserControl - Event Handlers

		/// <summary>
		/// Stores the fixed proximity value, saves it and redraws the overlays. The heatmap and
		/// legend are left as they are.
		/// </summary>
		private void AccessPointDetectionProximity_ValueFixed(object sender, EventArgs args)
		{
			var trackbar = sender as Survey.SingleTrackBarUserControl;
			if (trackbar != null)
			{
				Settings.Default.AccessPointMarkersRssiMin = trackbar.Value;
				Settings.Default.Save();

				SurveyWorkView.UpdateOverlayImages();
			}
		}

		#endregion AccesPointProximity TrackBarUserControl - Event Handlers

		#region Visualization I TrackBarUserControl - Event Handlers

		/// <summary>
		/// Writes the lower bar's value to whichever setting the current visualization type uses.
		/// For a type without a case, no value is written, but the settings are still saved and the
		/// heatmap and legend are still redrawn. The legend is refreshed because it is drawn from
		/// these range settings.
		/// </summary>
		private void Visualization_II_MinValueFixed(object sender, EventArgs args)
		{
			var trackbar = sender as Survey.DoubleTrackBarUserControl;
			if (trackbar != null)
			{
				switch (HeatmapManagement.Default.VisualizationTypeCurrent)
				{
					case VisualizationType.Signal: Settings.Default.VisualRssiMin = trackbar.MinValue; break;
					case VisualizationType.SignalToInterferenceRatio: Settings.Default.VisualSirMin = trackbar.MinValue; break;
					// Converts Mbps back to the stored scale. For example, 250 on the bar is
					// stored as 250000000.
					case VisualizationType.HttpsDownload: Settings.Default.VisualDownloadMin = 1000000 * trackbar.MinValue; break;
					case VisualizationType.HttpsUpload: Settings.Default.VisualUploadMin = 1000000 * trackbar.MinValue; break;
					case VisualizationType.WirelessTransmitRate: Settings.Default.VisualTransmitRateMin = 1000000 * trackbar.MinValue; break;

					case VisualizationType.LowSignal: Settings.Default.VisualRssiCritical = trackbar.MinValue; break;
					case VisualizationType.OverlappingChannels: Settings.Default.VisualSirCritical = trackbar.MinValue; break;
					case VisualizationType.LowHttpsDownload: Settings.Default.VisualDownloadCritical = 1000000 * trackbar.MinValue; break;
					case VisualizationType.LowHttpsUpload: Settings.Default.VisualUploadCritical = 1000000 * trackbar.MinValue; break;
				}
				Settings.Default.Save();

				SurveyWorkView.UpdateHeatmap();
				AdjustLegendPictureBox();
			}
		}

		/// <summary>
		/// Mirror of the lower-bound handler for the upper bar. For the Low* and
		/// OverlappingChannels types the upper bar stands for the acceptable level rather than a
		/// maximum.
		/// </summary>
		private void Visualization_II_MaxValueFixed(object sender, EventArgs args)
		{
			var trackbar = sender as Survey.DoubleTrackBarUserControl;
			if (trackbar != null)
			{
				switch (HeatmapManagement.Default.VisualizationTypeCurrent)
				{
					case VisualizationType.Signal: Settings.Default.VisualRssiMax = trackbar.MaxValue; break;
					case VisualizationType.SignalToInterferenceRatio: Settings.Default.VisualSirMax = trackbar.MaxValue; break;
					case VisualizationType.HttpsDownload: Settings.Default.VisualDownloadMax = 1000000 * trackbar.MaxValue; break;
					case VisualizationType.HttpsUpload: Settings.Default.VisualUploadMax = 1000000 * trackbar.MaxValue; break;
					case VisualizationType.WirelessTransmitRate: Settings.Default.VisualTransmitRateMax = 1000000 * trackbar.MaxValue; break;

					case VisualizationType.LowSignal: Settings.Default.VisualRssiAcceptable = trackbar.MaxValue; break;
					case VisualizationType.OverlappingChannels: Settings.Default.VisualSirAcceptable = trackbar.MaxValue; break;
					case VisualizationType.LowHttpsDownload: Settings.Default.VisualDownloadAcceptable = 1000000 * trackbar.MaxValue; break;
					case VisualizationType.LowHttpsUpload: Settings.Default.VisualUploadAcceptable = 1000000 * trackbar.MaxValue; break;
				}
				Settings.Default.Save();

				SurveyWorkView.UpdateHeatmap();
				AdjustLegendPictureBox();
			}
		}

		/// <summary>
		/// Handles the single-threshold coverage types. It saves the threshold and redraws the
		/// heatmap, but does not call AdjustLegendPictureBox.
		/// </summary>
		private void Visualization_I_ValueFixed(object sender, EventArgs args)
		{
			var trackbar = sender as Survey.SingleTrackBarUserControl;
			if (trackbar != null)
			{
				switch (HeatmapManagement.Default.VisualizationTypeCurrent)
				{
					case VisualizationType.AccessPointCoverage: Settings.Default.AccessPointCoverageRssi = trackbar.Value; break;
					case VisualizationType.PhyModeCoverage: Settings.Default.PhyModeCoverageRssi = trackbar.Value; break;
					case VisualizationType.BandCoverage: Settings.Default.BandCoverageRssi = trackbar.Value; break;
				}
				Settings.Default.Save();

				SurveyWorkView.UpdateHeatmap();
			}
		}

		#endregion Visualization I TrackBarUserControl - Event Handlers

		#region Legend

		/// <summary>
		/// Replaces the first image variant of the legend box with one sized to its client area for
		/// the current visualization type, using an empty label list, then invalidates the box so
		/// it repaints. Does nothing when App.Current is null.
		/// </summary>
		private void AdjustLegendPictureBox()
		{
			if (App.Current != null)
			{
				this.m_Legend_ImageBox.Image.Variants[0].Image = App.Current.Painter
					.GetLegendImage(this.m_Legend_ImageBox.ClientSize, HeatmapManagement.Default.VisualizationTypeCurrent, new string[0]);
				this.m_Legend_ImageBox.Invalidate();
			}
		}

		/// <summary>
		/// Draws the PhyModeCoverage legend with one label per distinct PHY type. The labels come
		/// from networks whose BSSID is among the snapshot's selected BSSIDs and whose Rssi is at
		/// least PhyModeCoverageRssi. For example, with the threshold at -70, an access point at
		/// -65 contributes its types and one at -75 does not. A null result yields an empty label
		/// list.
		/// </summary>
		private void UpdatePhyModeLegend(WlanScanResult result)
		{
			if (App.Current != null)
			{
				// The capacity of 5 is only an initial size; the list grows past it if more types
				// are found.
				List<string> phyTypesList = new List<string>(5);

				if (result != null)
				{
					foreach (var accessPoint in result.Networks)
					{
						if (m_ProjectManagement.CurrentSnapshot.SelectedBssids.Contains(accessPoint.Bssid) &&
							Settings.Default.PhyModeCoverageRssi <= accessPoint.Rssi)
						{
							foreach (var phyType in accessPoint.PhyTypes)
							{
								string phyTypeString = AccessPointSnapshot.ConvertPhyTypeToString(phyType);
								// The Contains check keeps each type string once, in the order it
								// is first met.
								if (!phyTypesList.Contains(phyTypeString))
								{
									phyTypesList.Add(phyTypeString);
								}
							}
						}
					}
				}

				this.m_Legend_ImageBox.Image.Variants[0].Image = App.Current.Painter
					.GetLegendImage(this.m_Legend_ImageBox.ClientSize, VisualizationType.PhyModeCoverage, phyTypesList.ToArray());
				this.m_Legend_ImageBox.Invalidate();
			}
		}

		#endregion Legend

		/// <summary>
		/// Disposes the components container only on an explicit dispose, not during finalization,
		/// and then lets the base class release its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
