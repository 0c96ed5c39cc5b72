/*
 * Shows and edits heatmap preferences: an access-point detection threshold, plus a minimum and
 * usually a maximum for whichever of eight visualization types is picked in the combo box, each
 * held in a trackbar whose position is linearly mapped to and from a real range by
 * SetValueIntoTrackBar and GetValueFromTrackBar. Values go from AppSettings.Default into the
 * trackbars through Reload and the combo box handler. They come back on each trackbar's ValueFixed
 * event, which stores the converted value and then calls Properties.Settings.Default.Save.
 * ValueChanged handlers only refresh the value labels and keep the first trackbar at least one
 * step below the second. The combo box index is the shared key: five switch statements and Reload
 * repeat the same index-to-range and index-to-setting mapping, so they must change together, and
 * Reset_Button_Click restores fixed defaults through the same Reload path.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorlaTo.Localization;

#endregion

namespace LorlaTo.Preferences
{
    public partial class HeatmapTabControl : UserControl
    {
        /// <summary>
        /// Localized combo box entries; their order fixes what each SelectedIndex means, and every
        /// switch in this class assumes 0 is signal level through 7 is wireless transmit rate.
        /// </summary>
        private readonly List<string> m_VisualizationList;

        /// <summary>
        /// The list is built first, then the designer controls, then the localized texts, and
        /// Reload runs last so the controls it writes to already exist.
        /// </summary>
        public HeatmapTabControl()
        {
            m_VisualizationList = new List<string>(8)
                {                    
                    Lang.PREF_HM_CMB_RSSI,
                    Lang.PREF_HM_CMB_SIR,
                    Lang.PREF_HM_CMB_ACCESS_POINT_QUANTITY,
                    Lang.PREF_HM_CMB_BAND_COVERAGE, 
                    Lang.PREF_HM_CMB_PHY_MODE_COVERAGE,
                    Lang.PREF_HM_CMB_DOWNLOAD_SPEED,
                    Lang.PREF_HM_CMB_UPLOAD_SPEED,
                    Lang.PREF_HM_CMB_WIRELESS_TRANSMIT_RATE, 
                };

            // Must run before any of the assignments below, since they dereference the controls it
            // creates.
            this.InitializeComponent();

            this.m_Common_GroupBox.Text = Lang.PREF_HM_COMMON_SETTINGS;
            this.m_AccessPointsDetection_Label.Text = Lang.PREF_HM_ACCESS_POINT_DETECTION_PROXIMITY;
            this.m_VisualizationType_Label.Text = Lang.PREF_HM_VISUALIZATION_TYPE;
            this.m_Visualization_GroupBox.Text = Lang.PREF_HM_VISUALIZATION_SETTINGS;
            this.m_Reset_Button.Text = Lang.PREF_HM_BTN_RESET;

            // Replaces the designer's English items with the localized list; keep the list in the
            // same order as the switch cases, or the labels and the stored settings would no
            // longer match.
            this.m_VisualizationType_ComboBox.Items.Clear();
            this.m_VisualizationType_ComboBox.Items.AddRange(m_VisualizationList.ToArray());

            // The combo box has no selection at this point, so Reload takes its else branch and
            // loads the first visualization type through the SelectedIndexChanged handler.
            this.Reload();
        }

        /// <summary>
        /// Pushes the stored settings into the controls; it is called on construction and after a
        /// reset, and it leaves the combo box on index 0.
        /// </summary>
        public void Reload()
        {
            // The threshold is mapped from the -96..-10 dBm range onto the trackbar; with a 0..100
            // trackbar, -40 dBm gives (56 * 100) / 86 = 65 after integer division.
            this.SetValueIntoTrackBar(this.m_AccessPointsDetection_TrackBar, -96, -10, (int)AppSettings.Default.AccessPointDetectionProximity);
            // Written after the trackbar so the label shows the exact stored value, even if
            // setting Value raised ValueChanged and that handler wrote the re-derived one (65
            // reads back as -41).
            this.m_AccessPointsDetectionValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.AccessPointDetectionProximity, Lang.GLOB_DBM);

            // Setting SelectedIndex to the value it already has raises no SelectedIndexChanged, so
            // index 0 has to be loaded here directly.
            if (this.m_VisualizationType_ComboBox.SelectedIndex == 0)
            {
                this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_RSSI;
                this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapRssiMin);
                this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.HeatmapRssiMin, Lang.GLOB_DBM);

                this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_RSSI;
                this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapRssiMax);
                this.m_SecondParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.HeatmapRssiMax, Lang.GLOB_DBM);
            }
            else
            {
                // Any other index, including -1 on first load, is changed to 0, which raises
                // SelectedIndexChanged and loads the signal level values there.
                this.m_VisualizationType_ComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Maps value from [min, max] linearly onto [Minimum, Maximum], truncating toward the lower
        /// step. The product is taken in Int64 because speed ranges reach 1000000000, and
        /// multiplying by a 100-step span would overflow Int32.
        /// </summary>
        private void SetValueIntoTrackBar(TrackBar control, Int32 min, Int32 max, Int32 value)
        {
            control.Value = (Int32)(control.Minimum + (((Int64)value - min) * (control.Maximum - control.Minimum) / (max - min)));
        }

        /// <summary>
        /// Inverse of SetValueIntoTrackBar, also truncating: on a 0..100 trackbar, position 65 in
        /// -96..-10 gives -96 + 5590 / 100 = -41, so a value does not always survive a round trip
        /// unchanged.
        /// </summary>
        private Int32 GetValueFromTrackBar(TrackBar control, Int32 min, Int32 max)
        {
            return (Int32)(min + (((Int64)control.Value - control.Minimum) * (max - min) / (control.Maximum - control.Minimum)));
        }

        #region Common group box event handlers

        /// <summary>
        /// Only the label follows the drag here; nothing is stored until ValueFixed.
        /// </summary>
        private void AccessPointsDetection_TrackBar_ValueChanged(object sender, EventArgs e)
        {
            TrackBar control = (TrackBar)sender;
            Int32 value = this.GetValueFromTrackBar(control, -96, -10);
            this.m_AccessPointsDetectionValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, value, Lang.GLOB_DBM);
        }

        /// <summary>
        /// Stores the converted threshold, then saves the settings file.
        /// </summary>
        private void AccessPointsDetection_TrackBar_ValueFixed(object sender, EventArgs e)
        {
            TrackBar control = (TrackBar)sender;
            Int32 value = this.GetValueFromTrackBar(control, -96, -10);
            AppSettings.Default.AccessPointDetectionProximity = value;
			Properties.Settings.Default.Save();
        }

        #endregion Common group box event handlers

        #region Visualization group box event handlers

        /// <summary>
        /// Loads labels, trackbar positions and value texts for the chosen type, then shows or
        /// hides the second row depending on whether that type has a maximum.
        /// </summary>
        private void VisualizationType_ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var index = (sender as ComboBox).SelectedIndex;
            bool isSecondParamVisible = false;

            // Hidden while the new type's values are loaded, so the first trackbar is not clamped
            // against the previous type's second trackbar.
            this.m_SecondParam_TrackBar.Visible = false;

            // Each case uses the same range and unit that the ValueChanged and ValueFixed handlers
            // use for that index; a mismatch would store a different value than the one shown.
            switch (index)
            {
                case 0: // Signal level
                {
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_RSSI;
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapRssiMin);
                    this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.HeatmapRssiMin, Lang.GLOB_DBM);

                    this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_RSSI;
                    this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapRssiMax);
                    this.m_SecondParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.HeatmapRssiMax, Lang.GLOB_DBM);

                    isSecondParamVisible = true;
                    break;
                }
                case 1: // Signal-to-interference ratio
                {
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_SIR;
                    // Signal-to-interference uses -96..96 dB, so on a 0..100 trackbar each step is
                    // about 1.92 dB.
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, 96, (int)AppSettings.Default.HeatmapSirMin);
                    this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.HeatmapSirMin, Lang.GLOB_DB);

                    this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_SIR;
                    this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, -96, 96, (int)AppSettings.Default.HeatmapSirMax);
                    this.m_SecondParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.HeatmapSirMax, Lang.GLOB_DB);

                    isSecondParamVisible = true;
                    break;
                }
                case 2: // Quantity of access points
                {
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_ACCESS_POINT_QUANTITY_PARAM;
                    // Indices 2 to 4 have a single threshold in dBm and set only the first
                    // trackbar, so isSecondParamVisible stays false and the second row is hidden
                    // below.
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapAccessPointQuantityMin);
                    this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.HeatmapAccessPointQuantityMin, Lang.GLOB_DBM);

                    isSecondParamVisible = false;
                    break;
                }
                case 3: // Frequency band coverage
                {
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_BAND_COVERAGE_PARAM;
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapBandMin);
                    this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.HeatmapBandMin, Lang.GLOB_DBM);

                    isSecondParamVisible = false;
                    break;
                }
                case 4: // Phy mode coverage
                {
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_PHY_MODE_COVERAGE_PARAM;
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapPhyMin);
                    this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.HeatmapPhyMin, Lang.GLOB_DBM);
                    
                    isSecondParamVisible = false;
                    break;
                }
                case 5: // Download speed
                {
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_DOWNLOAD_SPEED;
                    // Speeds are stored in Mbps and converted to bits per second for the
                    // 0..1000000000 range; with a 0..100 trackbar, 10 Mbps becomes 10000000 and
                    // lands on position 1, so each step is 10 Mbps.
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, 0, 1000000000, (int)(AppSettings.Default.HeatmapDownloadMin * 1000000));
                    // The label shows the stored Mbps value as is, not the truncated trackbar
                    // position.
                    this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, AppSettings.Default.HeatmapDownloadMin, Lang.GLOB_MBPS);

                    this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_DOWNLOAD_SPEED;
                    this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, 0, 1000000000, (int)(AppSettings.Default.HeatmapDownloadMax * 1000000));
                    this.m_SecondParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, AppSettings.Default.HeatmapDownloadMax, Lang.GLOB_MBPS);

                    isSecondParamVisible = true;
                    break;
                }
                case 6: // Upload speed
                {
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_UPLOAD_SPEED;
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, 0, 1000000000, (int)(AppSettings.Default.HeatmapUploadMin * 1000000));
                    this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, AppSettings.Default.HeatmapUploadMin, Lang.GLOB_MBPS);

                    this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_UPLOAD_SPEED;
                    this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, 0, 1000000000, (int)(AppSettings.Default.HeatmapUploadMax * 1000000));
                    this.m_SecondParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, AppSettings.Default.HeatmapUploadMax, Lang.GLOB_MBPS);

                    isSecondParamVisible = true;
                    break;
                }
                case 7: // Wireless transmit rate
                {
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_WIRELESS_TRANSMIT_RATE;
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, 0, 1000000000, (int)(AppSettings.Default.HeatmapTransmitMin * 1000000));
                    this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, AppSettings.Default.HeatmapTransmitMin, Lang.GLOB_MBPS);

                    this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_WIRELESS_TRANSMIT_RATE;
                    this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, 0, 1000000000, (int)(AppSettings.Default.HeatmapTransmitMax * 1000000));
                    this.m_SecondParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, AppSettings.Default.HeatmapTransmitMax, Lang.GLOB_MBPS);

                    isSecondParamVisible = true;
                    break;
                }
                // Reached only for an index outside 0..7, and loads the same values as signal
                // level.
                default:
                {
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_RSSI;
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapRssiMin);
                    this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.HeatmapRssiMin, Lang.GLOB_DBM);

                    this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_RSSI;
                    this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapRssiMax);
                    this.m_SecondParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.HeatmapRssiMax, Lang.GLOB_DBM);

                    isSecondParamVisible = true;
                    break;
                }
            }

            // Set last, after both trackbars hold their new values, so the clamp in
            // FirstParam_TrackBar_ValueChanged only checks against the second trackbar once it has
            // been reloaded.
            this.m_SecondParam_Label.Visible = isSecondParamVisible;
            this.m_SecondParam_TrackBar.Visible = isSecondParamVisible;
            this.m_SecondParamValue_Label.Visible = isSecondParamVisible;
        }

        /// <summary>
        /// Keeps the first trackbar below the second and writes its converted value into its label,
        /// scaled and with the unit chosen by the combo box index.
        /// </summary>
        private void FirstParam_TrackBar_ValueChanged(object sender, EventArgs e)
        {
            TrackBar control = sender as TrackBar;

            // The clamp applies only while the second row is shown; with the second trackbar at
            // 50, dragging the first to 60 sets it back to 49.
            if (this.m_SecondParam_TrackBar.Visible == true)
            {
                Int32 secondParamValue = this.m_SecondParam_TrackBar.Value - 1;
                if (secondParamValue < control.Value) control.Value = secondParamValue;
            }

            Int32 value;
            String format;
            Int32 index = this.m_VisualizationType_ComboBox.SelectedIndex;
            // Index-to-range mapping, repeated from SelectedIndexChanged; default covers -1 and
            // any other unexpected index as signal level.
            switch (index)
            {
                case 0: // Signal level
                    format = Lang.GLOB_DBM;
                    value = this.GetValueFromTrackBar(control, -96, -10);
                    break;
                case 1: // SIR
                    format = Lang.GLOB_DB;
                    value = this.GetValueFromTrackBar(control, -96, 96);
                    break;
                case 2: // Quantity of access points
                    format = Lang.GLOB_DBM;
                    value = this.GetValueFromTrackBar(control, -96, -10);
                    break;
                case 3: // Frequency band coverage
                    format = Lang.GLOB_DBM;
                    value = this.GetValueFromTrackBar(control, -96, -10);
                    break;
                case 4: // Phy mode coverage
					format = Lang.GLOB_DBM;
                    value = this.GetValueFromTrackBar(control, -96, -10);
                    break;
                case 5: // Download speed
                    format = Lang.GLOB_MBPS;
                    // Integer division gives whole Mbps for the label: position 3 on a 0..100
                    // trackbar is 30000000 bits per second, shown as 30.
                    value = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000;
                    break;
                case 6: // Upload speed
                    format = Lang.GLOB_MBPS;
                    value = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000;
                    break;
                case 7: // Wireless transmit rate
                    format = Lang.GLOB_MBPS;
                    value = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000;
                    break;
                default:
                    format = Lang.GLOB_DBM;
                    value = this.GetValueFromTrackBar(control, -96, -10);
                    break;
            }

            this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, value, format);
        }

        /// <summary>
        /// Writes the first trackbar's converted value into the setting for the current type, then
        /// saves; ValueChanged has already applied the clamp to the position.
        /// </summary>
        private void FirstParam_TrackBar_ValueFixed(object sender, EventArgs e)
        {
            TrackBar control = sender as TrackBar;

            Int32 index = this.m_VisualizationType_ComboBox.SelectedIndex;
            switch (index)
            {
                case 0: // Signal level
                // Default shares the signal level case, so any index outside 1..7 updates
                // HeatmapRssiMin.
                default:
                    AppSettings.Default.HeatmapRssiMin = this.GetValueFromTrackBar(control, -96, -10);
                    break;
                case 1: // SIR
                    AppSettings.Default.HeatmapSirMin = this.GetValueFromTrackBar(control, -96, 96);
                    break;
                case 2: // Quantity of access points
                    AppSettings.Default.HeatmapAccessPointQuantityMin = this.GetValueFromTrackBar(control, -96, -10);
                    break;
                case 3: // Frequency band coverage
                    AppSettings.Default.HeatmapBandMin = this.GetValueFromTrackBar(control, -96, -10);
                    break;
                case 4: // Phy mode coverage
                    AppSettings.Default.HeatmapPhyMin = this.GetValueFromTrackBar(control, -96, -10);
                    break;
                case 5: // Download speed
                    // Division by 1000000.0 keeps the stored value a double in Mbps: position 3
                    // stores 30.0.
                    AppSettings.Default.HeatmapDownloadMin = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000.0;
                    break;
                case 6: // Upload speed
                    AppSettings.Default.HeatmapUploadMin = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000.0;
                    break;
                case 7: // Wireless transmit rate
                    AppSettings.Default.HeatmapTransmitMin = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000.0;
                    break;
            }

			Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Mirror of FirstParam_TrackBar_ValueChanged, keeping the second trackbar above the first
        /// and refreshing its label.
        /// </summary>
        private void SecondParam_TrackBar_ValueChanged(object sender, EventArgs e)
        {
            TrackBar control = sender as TrackBar;

            // With the first trackbar at 49, dragging the second down to 40 sets it back to 50.
            if (this.m_FirstParam_TrackBar.Visible == true)
            {
                Int32 firstParamValue = this.m_FirstParam_TrackBar.Value + 1;
                if (control.Value < firstParamValue) control.Value = firstParamValue;
            }

            Int32 value;
            String format;
            Int32 index = this.m_VisualizationType_ComboBox.SelectedIndex;
            switch (index)
            {
                case 0: // Signal level
                    format = Lang.GLOB_DBM;
                    value = this.GetValueFromTrackBar(control, -96, -10);
                    break;
                case 1: // SIR
                    format = Lang.GLOB_DB;
                    value = this.GetValueFromTrackBar(control, -96, 96);
                    break;
                case 2: // Quantity of access points
                    format = Lang.GLOB_DBM;
                    value = this.GetValueFromTrackBar(control, -96, -10);
                    break;
                case 3: // Frequency band coverage
                    format = Lang.GLOB_DBM;
                    value = this.GetValueFromTrackBar(control, -96, -10);
                    break;
                case 4: // Phy mode coverage
					format = Lang.GLOB_DBM;
                    value = this.GetValueFromTrackBar(control, -96, -10);
                    break;
                case 5: // Download speed
                    format = Lang.GLOB_MBPS;
                    value = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000;
                    break;
                case 6: // Upload speed
                    format = Lang.GLOB_MBPS;
                    value = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000;
                    break;
                case 7: // Wireless transmit rate
                    format = Lang.GLOB_MBPS;
                    value = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000;
                    break;
                default:
                    format = Lang.GLOB_DBM;
                    value = this.GetValueFromTrackBar(control, -96, -10);
                    break;
            }

            this.m_SecondParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, value, format);
        }

		/// <summary>
		/// Stores the maximum for types that have one, then saves.
		/// </summary>
		private void SecondParam_TrackBar_ValueFixed(object sender, EventArgs e)
		{
            TrackBar control = sender as TrackBar;

			Int32 index = this.m_VisualizationType_ComboBox.SelectedIndex;
			switch (index)
			{
				case 0: // Signal level
				// Default shares the signal level case, so every index without its own case, 2 to
				// 4 included, updates HeatmapRssiMax.
				default:
					AppSettings.Default.HeatmapRssiMax = this.GetValueFromTrackBar(control, -96, -10);
					break;
				case 1: // SIR
					AppSettings.Default.HeatmapSirMax = this.GetValueFromTrackBar(control, -96, 96);
					break;
				case 5: // Download speed
					AppSettings.Default.HeatmapDownloadMax = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000.0;
					break;
				case 6: // Upload speed
					AppSettings.Default.HeatmapUploadMax = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000.0;
					break;
				case 7: // Wireless transmit rate
					AppSettings.Default.HeatmapTransmitMax = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000.0;
					break;
			}

			Properties.Settings.Default.Save();
		}

		#endregion Visualization group box event handlers

		#region Reset button event handler

		/// <summary>
		/// Restores fixed defaults for every heatmap setting, saves them and reloads the controls,
		/// which also switches the combo box back to signal level.
		/// </summary>
		private void Reset_Button_Click(object sender, EventArgs e)
        {
            // Lies inside the -96..-10 dBm range used by the threshold trackbar, so Reload can map
            // it onto a position.
            AppSettings.Default.AccessPointDetectionProximity = -40;

            AppSettings.Default.HeatmapRssiMin = -96;
            AppSettings.Default.HeatmapRssiMax = -10;
            AppSettings.Default.HeatmapSirMin = -96;
            AppSettings.Default.HeatmapSirMax = 96;
            AppSettings.Default.HeatmapAccessPointQuantityMin = -70;
            AppSettings.Default.HeatmapBandMin = -70;
            AppSettings.Default.HeatmapPhyMin = -70;
            AppSettings.Default.HeatmapDownloadMin = 0;
            AppSettings.Default.HeatmapDownloadMax = 10;
            AppSettings.Default.HeatmapUploadMin = 0;
            AppSettings.Default.HeatmapUploadMax = 10;
			AppSettings.Default.HeatmapTransmitMin = 0;
			AppSettings.Default.HeatmapTransmitMax = 10;
			// Saved before Reload, so the file already holds the defaults when the controls are
			// refreshed from AppSettings.Default.
			Properties.Settings.Default.Save();
            // Reload reads AppSettings.Default again, so every trackbar and label shows the
            // defaults just written.
            this.Reload();
        }

        #endregion Reset button event handler
    }
}
