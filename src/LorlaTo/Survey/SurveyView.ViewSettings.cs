/*
 * Builds and shows a pop-up settings menu for the survey view, then writes each change the user
 * makes straight into the application settings. ButtonViewSettings_Click builds a new menu on
 * every click from the saved settings values. It always has the path toggle and the scan-point
 * marker submenu. In visualization mode it also adds toggles, an access point proximity slider and
 * one threshold slider chosen by the current heatmap visualization type. Each handler reads the
 * edited value, stores it in Settings.Default, saves it and asks m_SurveyWorkView to redraw either
 * the overlay images or the heatmap. Slider handlers look up the current visualization type again
 * when they fire, to decide which setting the value belongs to.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LorlaTo.Controls;
using LorlaTo.Core.Policies;
using LorlaTo.Core.Survey;
using LorlaTo.Localization;
using LorlaTo.Properties;
using Button = LorlaTo.Controls.Button;
using MenuItem = LorlaTo.Controls.MenuItem;
using MenuStrip = LorlaTo.Controls.MenuStrip;

namespace LorlaTo.Survey
{
    public partial class SurveyView : UserControl
    {
        #region ButtonViewSettings_Click

        /// <summary>
        /// Shows the view settings menu above the clicked button. Because the menu is rebuilt on
        /// each click, every check mark and slider position comes from the values saved at that
        /// moment rather than from an earlier menu.
        /// </summary>
        private void ButtonViewSettings_Click(object sender, EventArgs args)
        {
            // Only a LorlaTo Button sender is used, because its Width positions the menu; any
            // other sender leaves the method without showing anything.
            var control = sender as Button;
            if (control != null)
            {
                // Each entry pairs a localized caption with the marker style it selects. The style
                // is later placed in the item's Tag, so the click handler needs no lookup table.
                var scanMarkerSettings =
                    new System.Collections.Generic.List<(string, ScanPointMarkerStyle)>(3)
                    {
                        (Lang.SRV_MI_WITHOUT_MARKERS, ScanPointMarkerStyle.None),
                        (Lang.SRV_MI_SIMPLE_MARKERS,  ScanPointMarkerStyle.Simple),
                        (Lang.SRV_MI_DETAILED_MARKERS,ScanPointMarkerStyle.Detailed)
                    };

                // A check margin with no image margin lets the toggle items show their state as
                // plain check marks.
                var primaryMenu = new MenuStrip { ShowCheckMargin = true, ShowImageMargin = false };

                // Path menu item
                var pathMenu = new MenuItem
                {
                    Text = Lang.SRV_MI_ENABLE_PATHS,
                    Padding = new Padding(10, 2, 0, 2),
                    ShowShortcutKeys = false,
                    Checked = Settings.Default.IsPathVisible,
                };
                // The handler stores the opposite of this item's Checked value, so the item must
                // start out reflecting IsPathVisible, as set above.
                pathMenu.Click += EnablePath_MenuItem_Click;
                primaryMenu.Items.Add(pathMenu);

                // Scan point marker style sub-menu
                var scanMarkerMenu = new ContextMenuStrip { ShowCheckMargin = true, ShowImageMargin = false };
                // One item per marker style. An item is checked when the stored integer
                // ScanPointMarkerType equals the enum cast to int, so the stored value and the
                // enum numbering must stay in step. A stored value that matches no style leaves
                // every item unchecked.
                foreach (var (text, tag) in scanMarkerSettings)
                {
                    var item = new MenuItem
                    {
                        Text = text,
                        Padding = new Padding(10, 2, 0, 2),
                        ShowShortcutKeys = false,
                        Checked = Settings.Default.ScanPointMarkerType == (int)tag,
                        Tag = tag,
                    };
                    item.Click += ChooseScanPointMarkerStyle_MenuItem_Click;
                    scanMarkerMenu.Items.Add(item);
                }
                // CheckOnClick is false because this item only opens the submenu and holds no
                // setting of its own.
                var scanMarkerGroup = new MenuItem
                {
                    Text = Lang.SRV_MI_MARKER_TYPE,
                    Padding = new Padding(10, 2, 0, 2),
                    ShowShortcutKeys = false,
                    CheckOnClick = false,
                    DropDown = scanMarkerMenu
                };
                primaryMenu.Items.Add(scanMarkerGroup);

                // Outside visualization mode the menu ends after the path and marker items. The
                // heatmap-related toggles and sliders below are added only in this mode.
                if (m_SurveyWorkView.Mode == SurveyWorkView.ViewMode.Visualization)
                {
                    // Grayed out menu item
                    var grayingMenu = new MenuItem
                    {
                        Text = Lang.SRV_MI_ENABLE_GRAYED_OUT,
                        Padding = new Padding(10, 2, 0, 2),
                        ShowShortcutKeys = false,
                        Checked = Settings.Default.IsBgGrayedOut,
                    };
                    // Graying changes the heatmap background, so its handler calls UpdateHeatmap
                    // rather than UpdateOverlayImages.
                    grayingMenu.Click += EnableGrayedOut_MenuItem_Click;
                    primaryMenu.Items.Add(grayingMenu);

                    // Access point markers menu item
                    var markersMenu = new MenuItem
                    {
                        Text = Lang.SRV_MI_ENABLE_ACCESS_POINT_MARKERS,
                        Padding = new Padding(10, 2, 0, 2),
                        ShowShortcutKeys = false,
                        Checked = Settings.Default.IsAccessPointMarkersVisible
                    };
                    // Toggles whether access point markers are drawn. The slider added further
                    // down sets the RSSI threshold those markers use.
                    markersMenu.Click += EnableAccessPointMarkers_MenuItem_Click;
                    primaryMenu.Items.Add(markersMenu);

                    // Multifloor menu item
                    var multifloorMenu = new MenuItem
                    {
                        Text = Lang.SRV_MI_ENABLE_MULTIFLOOR,
                        Padding = new Padding(10, 2, 0, 2),
                        ShowShortcutKeys = false,
                        Checked = Settings.Default.IsMultifloorModeEnabled && App.Components.KeyActivator.IsFeatureResolved(AppFeatureType.Multifloor),
                    };
                    // The item shows as checked only when the saved flag is true and KeyActivator
                    // also reports the Multifloor feature as resolved. A saved true value can
                    // therefore appear unchecked if the feature is unavailable.
                    multifloorMenu.Click += EnableMultifloor_MenuItem_Click;
                    primaryMenu.Items.Add(multifloorMenu);

                    // Separator
                    primaryMenu.Items.Add(
                        new MenuSeparator
                        {
                            BackColor = Color.White,
                            ForeColor = Color.WhiteSmoke,
                            Padding = new Padding(26, 1, 26, 6)
                        });

                    // Access point detection proximity menu item
                    var proximity = new SingleTrackBarUserControl
                    {
                        LabelText = Lang.SRV_MI_ACCESS_POINT_DETECTION_PROXIMITY,
                        Units = Lang.GLOB_DBM,
                        Begin = -96,
                        End = -10,
                        Value = Settings.Default.AccessPointMarkersRssiMin,
                    };
                    // ValueFixed is used instead of a per-step change event, so the setting is
                    // saved and the overlay redrawn once the value is fixed, not on every
                    // intermediate position. The range is -96 to -10 dBm.
                    proximity.ValueFixed += AccessPointDetectionProximity_ValueFixed;
                    // ToolStripControlHost lets the user-control slider sit in the menu like a
                    // normal item.
                    primaryMenu.Items.Add(new ToolStripControlHost(proximity));
                    
                    // Separator
                    primaryMenu.Items.Add(
                        new MenuSeparator
                        {
                            BackColor = Color.White,
                            ForeColor = Color.WhiteSmoke,
                            Padding = new Padding(26, 1, 26, 6)
                        });

                    // Adds one threshold control that matches the current heatmap type. A type
                    // with no case here adds nothing after the second separator. Two-ended types
                    // use DoubleTrackBarUserControl and the coverage types use
                    // SingleTrackBarUserControl.
                    switch (HeatmapManagement.Default.VisualizationTypeCurrent)
                    {
                        case VisualizationType.Signal:
                        {
                            // Signal strength bounds. Both ends share the -96 to -10 dBm range and
                            // map to VisualRssiMin and VisualRssiMax.
                            var thresholds = new DoubleTrackBarUserControl
                            {
                                MinLabelText = Lang.SRV_MI_MIN_RSSI,
                                MinUnits = Lang.GLOB_DBM,
                                MinBegin = -96,
                                MinEnd = -10,
                                MinValue = Settings.Default.VisualRssiMin,
                                MaxLabelText = Lang.SRV_MI_MAX_RSSI,
                                MaxUnits = Lang.GLOB_DBM,
                                MaxBegin = -96,
                                MaxEnd = -10,
                                MaxValue = Settings.Default.VisualRssiMax,
                            };
                            // Both min and max events go to shared handlers that use the current
                            // visualization type to pick the setting. Every double-slider case in
                            // this switch is wired the same way.
                            thresholds.MinValueFixed += Visualization_II_MinValueFixed;
                            thresholds.MaxValueFixed += Visualization_II_MaxValueFixed;
                            primaryMenu.Items.Add(new ToolStripControlHost(thresholds));
                        }
                            break;
                        // SIR bounds use a wider, symmetric -96 to 96 dB range, because the ratio
                        // can be negative or positive.
                        case VisualizationType.SignalToInterferenceRatio:
                        {
                            var thresholds = new DoubleTrackBarUserControl
                            {
                                MinLabelText = Lang.SRV_MI_MIN_SIR,
                                MinUnits = Lang.GLOB_DB,
                                MinBegin = -96,
                                MinEnd = 96,
                                MinValue = Settings.Default.VisualSirMin,
                                MaxLabelText = Lang.SRV_MI_MAX_SIR,
                                MaxUnits = Lang.GLOB_DB,
                                MaxBegin = -96,
                                MaxEnd = 96,
                                MaxValue = Settings.Default.VisualSirMax,
                            };
                            thresholds.MinValueFixed += Visualization_II_MinValueFixed;
                            thresholds.MaxValueFixed += Visualization_II_MaxValueFixed;
                            primaryMenu.Items.Add(new ToolStripControlHost(thresholds));
                        }
                            break;
                        case VisualizationType.HttpsDownload:
                        {
                            // The download settings are divided by 1,000,000 for display in the
                            // units shown, and the handlers multiply back. For example, a stored
                            // 50,000,000 appears as 50 on a 0 to 1000 scale, and moving the slider
                            // to 80 stores 80,000,000.
                            var thresholds = new DoubleTrackBarUserControl
                            {
                                MinLabelText = Lang.SRV_MI_MIN_DOWNLOAD_SPEED,
                                MinUnits = Lang.GLOB_MBPS,
                                MinBegin = 0,
                                MinEnd = 1000,
                                MinValue = Settings.Default.VisualDownloadMin / 1000000,
                                MaxLabelText = Lang.SRV_MI_MAX_DOWNLOAD_SPEED,
                                MaxUnits = Lang.GLOB_MBPS,
                                MaxBegin = 0,
                                MaxEnd = 1000,
                                MaxValue = Settings.Default.VisualDownloadMax / 1000000,
                            };
                            thresholds.MinValueFixed += Visualization_II_MinValueFixed;
                            thresholds.MaxValueFixed += Visualization_II_MaxValueFixed;
                            primaryMenu.Items.Add(new ToolStripControlHost(thresholds));
                        }
                            break;
                        case VisualizationType.HttpsUpload:
                        {
                            // Same scaling and 0 to 1000 range as download, but backed by the
                            // upload min and max settings.
                            var thresholds = new DoubleTrackBarUserControl
                            {
                                MinLabelText = Lang.SRV_MI_MIN_UPLOAD_SPEED,
                                MinUnits = Lang.GLOB_MBPS,
                                MinBegin = 0,
                                MinEnd = 1000,
                                MinValue = Settings.Default.VisualUploadMin / 1000000,
                                MaxLabelText = Lang.SRV_MI_MAX_UPLOAD_SPEED,
                                MaxUnits = Lang.GLOB_MBPS,
                                MaxBegin = 0,
                                MaxEnd = 1000,
                                MaxValue = Settings.Default.VisualUploadMax / 1000000,
                            };
                            thresholds.MinValueFixed += Visualization_II_MinValueFixed;
                            thresholds.MaxValueFixed += Visualization_II_MaxValueFixed;
                            primaryMenu.Items.Add(new ToolStripControlHost(thresholds));
                        }
                            break;
                        case VisualizationType.WirelessTransmitRate:
                        {
                            // The transmit rate follows the same scaling by 1,000,000 as the speed
                            // cases, stored in VisualTransmitRateMin and VisualTransmitRateMax.
                            var thresholds = new DoubleTrackBarUserControl
                            {
                                MinLabelText = Lang.SRV_MI_MIN_WIRELESS_TRANSMIT_RATE,
                                MinUnits = Lang.GLOB_MBPS,
                                MinBegin = 0,
                                MinEnd = 1000,
                                MinValue = Settings.Default.VisualTransmitRateMin / 1000000,
                                MaxLabelText = Lang.SRV_MI_MAX_WIRELESS_TRANSMIT_RATE,
                                MaxUnits = Lang.GLOB_MBPS,
                                MaxBegin = 0,
                                MaxEnd = 1000,
                                MaxValue = Settings.Default.VisualTransmitRateMax / 1000000,
                            };
                            thresholds.MinValueFixed += Visualization_II_MinValueFixed;
                            thresholds.MaxValueFixed += Visualization_II_MaxValueFixed;
                            primaryMenu.Items.Add(new ToolStripControlHost(thresholds));
                        }
                            break;
                        case VisualizationType.AccessPointCoverage:
                        {
                            // The coverage types take one RSSI threshold instead of a range. They
                            // share Visualization_I_ValueFixed, which picks
                            // AccessPointCoverageRssi, BandCoverageRssi or PhyModeCoverageRssi by
                            // the current type.
                            var parameter = new SingleTrackBarUserControl
                            {
                                LabelText = Lang.SRV_MI_ACCESS_POINT_QUANTITY_PARAM,
                                Units = Lang.GLOB_DBM,
                                Begin = -96,
                                End = -10,
                                Value = Settings.Default.AccessPointCoverageRssi,
                            };
                            parameter.ValueFixed += Visualization_I_ValueFixed;
                            primaryMenu.Items.Add(new ToolStripControlHost(parameter));
                        }
                            break;
                        case VisualizationType.BandCoverage:
                        {
                            var parameter = new SingleTrackBarUserControl
                            {
                                LabelText = Lang.SRV_MI_BAND_COVERAGE_PARAM,
                                Units = Lang.GLOB_DBM,
                                Begin = -96,
                                End = -10,
                                Value = Settings.Default.BandCoverageRssi,
                            };
                            parameter.ValueFixed += Visualization_I_ValueFixed;
                            primaryMenu.Items.Add(new ToolStripControlHost(parameter));
                        }
                            break;
                        case VisualizationType.PhyModeCoverage:
                        {
                            var parameter = new SingleTrackBarUserControl
                            {
                                LabelText = Lang.SRV_MI_PHY_MODE_COVERAGE_PARAM,
                                Units = Lang.GLOB_DBM,
                                Begin = -96,
                                End = -10,
                                Value = Settings.Default.PhyModeCoverageRssi,
                            };
                            parameter.ValueFixed += Visualization_I_ValueFixed;
                            primaryMenu.Items.Add(new ToolStripControlHost(parameter));
                        }
                            break;
                        case VisualizationType.LowSignal:
                        {
                            // For the low-signal view, the min end edits the critical RSSI and the
                            // max end edits the acceptable RSSI. The handlers keep that same
                            // min-to-critical and max-to-acceptable pairing.
                            var thresholds = new DoubleTrackBarUserControl
                            {
                                MinLabelText = Lang.SRV_MI_CRITICAL_RSSI,
                                MinUnits = Lang.GLOB_DBM,
                                MinBegin = -96,
                                MinEnd = -10,
                                MinValue = Settings.Default.VisualRssiCritical,
                                MaxLabelText = Lang.SRV_MI_ACCEPTABLE_RSSI,
                                MaxUnits = Lang.GLOB_DBM,
                                MaxBegin = -96,
                                MaxEnd = -10,
                                MaxValue = Settings.Default.VisualRssiAcceptable,
                            };
                            thresholds.MinValueFixed += Visualization_II_MinValueFixed;
                            thresholds.MaxValueFixed += Visualization_II_MaxValueFixed;
                            primaryMenu.Items.Add(new ToolStripControlHost(thresholds));
                        }
                            break;
                        case VisualizationType.OverlappingChannels:
                        {
                            // The overlapping-channels view reuses the SIR range. Its min end maps
                            // to VisualSirCritical and its max end to VisualSirAcceptable.
                            var thresholds = new DoubleTrackBarUserControl
                            {
                                MinLabelText = Lang.SRV_MI_CRITICAL_SIR,
                                MinUnits = Lang.GLOB_DB,
                                MinBegin = -96,
                                MinEnd = 96,
                                MinValue = Settings.Default.VisualSirCritical,
                                MaxLabelText = Lang.SRV_MI_ACCEPTABLE_SIR,
                                MaxUnits = Lang.GLOB_DB,
                                MaxBegin = -96,
                                MaxEnd = 96,
                                MaxValue = Settings.Default.VisualSirAcceptable,
                            };
                            thresholds.MinValueFixed += Visualization_II_MinValueFixed;
                            thresholds.MaxValueFixed += Visualization_II_MaxValueFixed;
                            primaryMenu.Items.Add(new ToolStripControlHost(thresholds));
                        }
                            break;
                        case VisualizationType.LowHttpsDownload:
                        {
                            // Critical and acceptable download speeds, scaled by 1,000,000 in the
                            // same way as the HttpsDownload case.
                            var thresholds = new DoubleTrackBarUserControl
                            {
                                MinLabelText = Lang.SRV_MI_CRITICAL_DOWNLOAD_SPEED,
                                MinUnits = Lang.GLOB_MBPS,
                                MinBegin = 0,
                                MinEnd = 1000,
                                MinValue = Settings.Default.VisualDownloadCritical / 1000000,
                                MaxLabelText = Lang.SRV_MI_ACCEPTABLE_DOWNLOAD_SPEED,
                                MaxUnits = Lang.GLOB_MBPS,
                                MaxBegin = 0,
                                MaxEnd = 1000,
                                MaxValue = Settings.Default.VisualDownloadAcceptable / 1000000,
                            };
                            thresholds.MinValueFixed += Visualization_II_MinValueFixed;
                            thresholds.MaxValueFixed += Visualization_II_MaxValueFixed;
                            primaryMenu.Items.Add(new ToolStripControlHost(thresholds));
                        }
                            break;
                        case VisualizationType.LowHttpsUpload:
                        {
                            // Critical and acceptable upload speeds, scaled by 1,000,000 in the
                            // same way as the HttpsUpload case.
                            var thresholds = new DoubleTrackBarUserControl
                            {
                                MinLabelText = Lang.SRV_MI_CRITICAL_UPLOAD_SPEED,
                                MinUnits = Lang.GLOB_MBPS,
                                MinBegin = 0,
                                MinEnd = 1000,
                                MinValue = Settings.Default.VisualUploadCritical / 1000000,
                                MaxLabelText = Lang.SRV_MI_ACCEPTABLE_UPLOAD_SPEED,
                                MaxUnits = Lang.GLOB_MBPS,
                                MaxBegin = 0,
                                MaxEnd = 1000,
                                MaxValue = Settings.Default.VisualUploadAcceptable / 1000000,
                            };
                            thresholds.MinValueFixed += Visualization_II_MinValueFixed;
                            thresholds.MaxValueFixed += Visualization_II_MaxValueFixed;
                            primaryMenu.Items.Add(new ToolStripControlHost(thresholds));
                        }
                            break;
                    }
                }

                // Measuring against an unlimited size lets the hosted slider controls set the menu
                // size, so they are not clipped.
                primaryMenu.Size = primaryMenu.GetPreferredSize(new Size(int.MaxValue, int.MaxValue));
                // The anchor is the button's top-right corner, and AboveLeft opens the menu upward
                // and to the left of it.
                primaryMenu.Show(control, new Point(control.Width, 0), ToolStripDropDownDirection.AboveLeft);
            }
        }

        #endregion

        #region EnablePath_MenuItem_Click

        /// <summary>
        /// Flips path visibility, saves it and redraws the overlays.
        /// </summary>
        private void EnablePath_MenuItem_Click(object sender, EventArgs args)
        {
            if (sender is MenuItem item)
            {
                // Stores the opposite of Checked as read when the handler runs. The item itself is
                // not updated here; the next menu built reads the saved value.
                Settings.Default.IsPathVisible = !item.Checked;
                Settings.Default.Save();

                // Path drawing is part of the overlay, so the heatmap is not recomputed.
                m_SurveyWorkView.UpdateOverlayImages();
            }
        }

        #endregion

        #region ChooseScanPointMarkerStyle_MenuItem_Click

        /// <summary>
        /// Applies the marker style held in the clicked submenu item's Tag.
        /// </summary>
        private void ChooseScanPointMarkerStyle_MenuItem_Click(object sender, EventArgs args)
        {
            if (sender is MenuItem item)
            {
                // Items whose Tag is not a ScanPointMarkerStyle are ignored, so nothing is saved
                // or redrawn.
                if (item.Tag is ScanPointMarkerStyle style)
                {
                    // Saved as an int, the same form ButtonViewSettings_Click compares against
                    // when it sets the check marks.
                    Settings.Default.ScanPointMarkerType = (int)style;
                    Settings.Default.Save();

                    m_SurveyWorkView.UpdateOverlayImages();
                }
            }
        }

        #endregion

        #region EnableGrayedOut_MenuItem_Click

        /// <summary>
        /// Flips the grayed-out background flag from the item's Checked value, saves it and
        /// rebuilds the heatmap.
        /// </summary>
        private void EnableGrayedOut_MenuItem_Click(object sender, EventArgs args)
        {
            if (sender is MenuItem item)
            {
                Settings.Default.IsBgGrayedOut = !item.Checked;
                Settings.Default.Save();

                m_SurveyWorkView.UpdateHeatmap();
            }
        }

        #endregion

        #region EnableAccessPointMarkers_MenuItem_Click

        /// <summary>
        /// Flips access point marker visibility, saves it and redraws only the overlays.
        /// </summary>
        private void EnableAccessPointMarkers_MenuItem_Click(object sender, EventArgs args)
        {
            if (sender is MenuItem item)
            {
                Settings.Default.IsAccessPointMarkersVisible = !item.Checked;
                Settings.Default.Save();

                m_SurveyWorkView.UpdateOverlayImages();
            }
        }

        #endregion

        #region EnableMultifloor_MenuItem_Click

        private void EnableMultifloor_MenuItem_Click(object sender, EventArgs args)
        {
            // The flag changes only when the sender is a MenuItem and
            // KeyActivator.UsingFeature(Multifloor) returns true; otherwise nothing is saved or
            // redrawn.
            if (sender is MenuItem item && App.Components.KeyActivator.UsingFeature(AppFeatureType.Multifloor))
            {
                Settings.Default.IsMultifloorModeEnabled = !item.Checked;
                Settings.Default.Save();

                m_SurveyWorkView.UpdateOverlayImages();
            }
        }

        #endregion

        #region AccessPointDetectionProximity_ValueFixed

        private void AccessPointDetectionProximity_ValueFixed(object sender, EventArgs args)
        {
            if (sender is SingleTrackBarUserControl trackBar)
            {
                // Saves the slider value in dBm as AccessPointMarkersRssiMin, within the -96 to
                // -10 range set on the slider.
                Settings.Default.AccessPointMarkersRssiMin = trackBar.Value;
                Settings.Default.Save();

                m_SurveyWorkView.UpdateOverlayImages();
            }
        }

        #endregion

        #region Visualization_II_MinValueFixed

        /// <summary>
        /// Handles the lower end of any double slider from the settings menu.
        /// </summary>
        private void Visualization_II_MinValueFixed(object sender, EventArgs args)
        {
            if (sender is DoubleTrackBarUserControl trackBar)
            {
                // The target setting is picked by the current visualization type, in the same
                // mapping the menu used to set the initial MinValue. A type missing from this
                // switch changes nothing, though the save and redraw below still run.
                switch (HeatmapManagement.Default.VisualizationTypeCurrent)
                {
                    case VisualizationType.Signal:
                        Settings.Default.VisualRssiMin = trackBar.MinValue;
                        break;
                    case VisualizationType.SignalToInterferenceRatio:
                        Settings.Default.VisualSirMin = trackBar.MinValue;
                        break;
                    case VisualizationType.HttpsDownload:
                        // The slider works in millions, so the value is scaled back up; for
                        // example, 25 is stored as 25,000,000. The upload, transmit rate and
                        // critical speed cases below do the same.
                        Settings.Default.VisualDownloadMin = 1000000 * trackBar.MinValue;
                        break;
                    case VisualizationType.HttpsUpload:
                        Settings.Default.VisualUploadMin = 1000000 * trackBar.MinValue;
                        break;
                    case VisualizationType.WirelessTransmitRate:
                        Settings.Default.VisualTransmitRateMin = 1000000 * trackBar.MinValue;
                        break;
                    case VisualizationType.LowSignal:
                        Settings.Default.VisualRssiCritical = trackBar.MinValue;
                        break;
                    case VisualizationType.OverlappingChannels:
                        Settings.Default.VisualSirCritical = trackBar.MinValue;
                        break;
                    case VisualizationType.LowHttpsDownload:
                        Settings.Default.VisualDownloadCritical = 1000000 * trackBar.MinValue;
                        break;
                    case VisualizationType.LowHttpsUpload:
                        Settings.Default.VisualUploadCritical = 1000000 * trackBar.MinValue;
                        break;
                }
                // Saving after the switch covers every case with one call.
                Settings.Default.Save();

                m_SurveyWorkView.UpdateHeatmap();
                // Called after UpdateHeatmap, since min and max thresholds feed the legend as well
                // as the heatmap.
                AdjustLegendPictureBox();
            }
        }

        #endregion

        #region Visualization_II_MaxValueFixed

        /// <summary>
        /// Mirror of the min handler for the upper end. It uses the same type switch and scaling,
        /// writing the max or acceptable settings.
        /// </summary>
        private void Visualization_II_MaxValueFixed(object sender, EventArgs args)
        {
            if (sender is DoubleTrackBarUserControl trackBar)
            {
                switch (HeatmapManagement.Default.VisualizationTypeCurrent)
                {
                    case VisualizationType.Signal:
                        Settings.Default.VisualRssiMax = trackBar.MaxValue;
                        break;
                    case VisualizationType.SignalToInterferenceRatio:
                        Settings.Default.VisualSirMax = trackBar.MaxValue;
                        break;
                    case VisualizationType.HttpsDownload:
                        Settings.Default.VisualDownloadMax = 1000000 * trackBar.MaxValue;
                        break;
                    case VisualizationType.HttpsUpload:
                        Settings.Default.VisualUploadMax = 1000000 * trackBar.MaxValue;
                        break;
                    case VisualizationType.WirelessTransmitRate:
                        Settings.Default.VisualTransmitRateMax = 1000000 * trackBar.MaxValue;
                        break;
                    case VisualizationType.LowSignal:
                        // For the low-signal and overlapping-channels views, the upper end is the
                        // acceptable threshold, matching how the menu built these sliders.
                        Settings.Default.VisualRssiAcceptable = trackBar.MaxValue;
                        break;
                    case VisualizationType.OverlappingChannels:
                        Settings.Default.VisualSirAcceptable = trackBar.MaxValue;
                        break;
                    case VisualizationType.LowHttpsDownload:
                        Settings.Default.VisualDownloadAcceptable = 1000000 * trackBar.MaxValue;
                        break;
                    case VisualizationType.LowHttpsUpload:
                        Settings.Default.VisualUploadAcceptable = 1000000 * trackBar.MaxValue;
                        break;
                }
                Settings.Default.Save();

                m_SurveyWorkView.UpdateHeatmap();
                AdjustLegendPictureBox();
            }
        }

        #endregion

        #region Visualization_I_ValueFixed

        /// <summary>
        /// Handles the single-threshold coverage views. It writes the RSSI setting for the current
        /// type, saves and rebuilds the heatmap.
        /// </summary>
        private void Visualization_I_ValueFixed(object sender, EventArgs args)
        {
            if (sender is SingleTrackBarUserControl trackBar)
            {
                switch (HeatmapManagement.Default.VisualizationTypeCurrent)
                {
                    case VisualizationType.AccessPointCoverage:
                        Settings.Default.AccessPointCoverageRssi = trackBar.Value;
                        break;
                    case VisualizationType.BandCoverage:
                        Settings.Default.BandCoverageRssi = trackBar.Value;
                        break;
                    case VisualizationType.PhyModeCoverage:
                        Settings.Default.PhyModeCoverageRssi = trackBar.Value;
                        break;
                }
                // Unlike the double-slider handlers, this one does not call
                // AdjustLegendPictureBox.
                Settings.Default.Save();

                m_SurveyWorkView.UpdateHeatmap();
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the components container, when one exists, before base disposal during an
            // explicit Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
