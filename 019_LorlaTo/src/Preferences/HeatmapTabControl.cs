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
        /// Entry order defines the visualization indices 0..7 used by all switch statements.
        /// </summary>
        private readonly List<string> m_VisualizationList;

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

            this.InitializeComponent();

            this.m_Common_GroupBox.Text = Lang.PREF_HM_COMMON_SETTINGS;
            this.m_AccessPointsDetection_Label.Text = Lang.PREF_HM_ACCESS_POINT_DETECTION_PROXIMITY;
            this.m_VisualizationType_Label.Text = Lang.PREF_HM_VISUALIZATION_TYPE;
            this.m_Visualization_GroupBox.Text = Lang.PREF_HM_VISUALIZATION_SETTINGS;
            this.m_Reset_Button.Text = Lang.PREF_HM_BTN_RESET;

            // Replaces the designer's fixed item list with localized names. Their order must stay
            // the same as the index cases in every handler below.
            this.m_VisualizationType_ComboBox.Items.Clear();
            this.m_VisualizationType_ComboBox.Items.AddRange(m_VisualizationList.ToArray());

            this.Reload();
        }

        public void Reload()
        {
            // Access point detection uses a fixed -96..-10 dBm range, independent of the selected
            // heatmap type.
            this.SetValueIntoTrackBar(this.m_AccessPointsDetection_TrackBar, -96, -10, Properties.Settings.Default.AccessPointMarkersRssiMin);
            // The label is written from the stored setting after the trackbar is moved. It
            // therefore shows the exact value instead of the truncated round trip that the
            // ValueChanged handler writes.
            this.m_AccessPointsDetectionValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, Properties.Settings.Default.AccessPointMarkersRssiMin, Lang.GLOB_DBM);

            // SelectedIndexChanged fires only when the index actually changes. When index 0 is
            // already selected, the fields are filled here. Otherwise setting index 0 raises the
            // event, which fills them. Either way Reload always leaves Signal level selected.
            if (this.m_VisualizationType_ComboBox.SelectedIndex == 0)
            {
                this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_RSSI;
                this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, -10, Properties.Settings.Default.VisualRssiMin);
                this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, Properties.Settings.Default.VisualRssiMin, Lang.GLOB_DBM);

                this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_RSSI;
                this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, -96, -10, Properties.Settings.Default.VisualRssiMax);
                this.m_SecondParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, Properties.Settings.Default.VisualRssiMax, Lang.GLOB_DBM);
            }
            else
            {
                // Also reached from the constructor, where Items.Clear left SelectedIndex at -1.
                this.m_VisualizationType_ComboBox.SelectedIndex = 0;
            }
        }

        private void SetValueIntoTrackBar(TrackBar control, Int32 min, Int32 max, Int32 value)
        {
            // Maps a setting in [min, max] linearly onto the trackbar's Minimum..Maximum (0..100
            // from the designer). The Int64 cast matters for speeds: 1000000000 * 100 would
            // overflow Int32. Integer division truncates, so -40 dBm on -96..-10 gives (56 * 100)
            // / 86 = 65. The value is not clamped, and max must differ from min.
            control.Value = (Int32)(control.Minimum + (((Int64)value - min) * (control.Maximum - control.Minimum) / (max - min)));
        }

        private Int32 GetValueFromTrackBar(TrackBar control, Int32 min, Int32 max)
        {
            // Inverse of SetValueIntoTrackBar, also truncating. Step 65 on -96..-10 gives -96 +
            // 6500 / 86... precisely -96 + (65 * 86) / 100 = -41, so a stored -40 reads back as
            // -41 if saved unchanged. For speeds each step is 10000000, and step 100 gives
            // 1000000000.
            return (Int32)(min + (((Int64)control.Value - control.Minimum) * (max - min) / (control.Maximum - control.Minimum)));
        }

        #region Common group box event handlers

        /// <summary>
        /// Fires while dragging and only updates the label. Persisting waits for ValueFixed.
        /// </summary>
        private void AccessPointsDetection_TrackBar_ValueChanged(object sender, EventArgs e)
        {
            TrackBar control = (TrackBar)sender;
            Int32 value = this.GetValueFromTrackBar(control, -96, -10);
            this.m_AccessPointsDetectionValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, value, Lang.GLOB_DBM);
        }

        /// <summary>
        /// Stores the value in dBm and saves settings immediately on every fixed change.
        /// </summary>
        private void AccessPointsDetection_TrackBar_ValueFixed(object sender, EventArgs e)
        {
            TrackBar control = (TrackBar)sender;
            Int32 value = this.GetValueFromTrackBar(control, -96, -10);
            Properties.Settings.Default.AccessPointMarkersRssiMin = value;
			Properties.Settings.Default.Save();
        }

        #endregion Common group box event handlers

        #region Visualization group box event handlers

        private void VisualizationType_ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var index = (sender as ComboBox).SelectedIndex;
            bool isSecondParamVisible = false;

            switch (index)
            {
                case 0: // Signal level
                {
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_RSSI;
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, -10, Properties.Settings.Default.VisualRssiMin);
                    // Written after the trackbar so it overwrites the round-tripped text from
                    // FirstParam_TrackBar_ValueChanged with the stored value.
                    this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, Properties.Settings.Default.VisualRssiMin, Lang.GLOB_DBM);

                    this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_RSSI;
                    this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, -96, -10, Properties.Settings.Default.VisualRssiMax);
                    this.m_SecondParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, Properties.Settings.Default.VisualRssiMax, Lang.GLOB_DBM);

                    isSecondParamVisible = true;
                    break;
                }
                case 1: // Signal-to-interference ratio
                {
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_SIR;
                    // SIR uses a symmetric -96..96 dB range, so each trackbar step is 1.92 dB.
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, 96, Properties.Settings.Default.VisualSirMin);
                    this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, Properties.Settings.Default.VisualSirMin, Lang.GLOB_DB);

                    this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_SIR;
                    this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, -96, 96, Properties.Settings.Default.VisualSirMax);
                    this.m_SecondParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, Properties.Settings.Default.VisualSirMax, Lang.GLOB_DB);

                    isSecondParamVisible = true;
                    break;
                }
                case 2: // Quantity of access points
                {
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_ACCESS_POINT_QUANTITY_PARAM;
                    // Quantity, band and phy-mode coverage each use a single dBm threshold on the
                    // same -96..-10 range as signal level.
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, -10, Properties.Settings.Default.AccessPointCoverageRssi);
                    this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, Properties.Settings.Default.AccessPointCoverageRssi, Lang.GLOB_DBM);

                    // Single-value types leave the second trackbar and its setting untouched and
                    // only hide them.
                    isSecondParamVisible = false;
                    break;
                }
                case 3: // Frequency band coverage
                {
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_BAND_COVERAGE_PARAM;
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, -10, Properties.Settings.Default.BandCoverageRssi);
                    this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, Properties.Settings.Default.BandCoverageRssi, Lang.GLOB_DBM);

                    isSecondParamVisible = false;
                    break;
                }
                case 4: // Phy mode coverage
                {
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_PHY_MODE_COVERAGE_PARAM;
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, -10, Properties.Settings.Default.PhyModeCoverageRssi);
                    this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, Properties.Settings.Default.PhyModeCoverageRssi, Lang.GLOB_DBM);
                    
                    isSecondParamVisible = false;
                    break;
                }
                case 5: // Download speed
                {
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_DOWNLOAD_SPEED;
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, 0, 1000000000, Properties.Settings.Default.VisualDownloadMin);
                    // Speeds are stored unscaled and shown in whole Mbps by integer division, so
                    // 10000000 shows as 10 and anything under 1000000 shows as 0.
                    this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, Properties.Settings.Default.VisualDownloadMin / 1000000, Lang.GLOB_MBPS);

                    this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_DOWNLOAD_SPEED;
                    this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, 0, 1000000000, Properties.Settings.Default.VisualDownloadMax);
                    this.m_SecondParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, Properties.Settings.Default.VisualDownloadMax / 1000000, Lang.GLOB_MBPS);

                    isSecondParamVisible = true;
                    break;
                }
                case 6: // Upload speed
                {
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_UPLOAD_SPEED;
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, 0, 1000000000, Properties.Settings.Default.VisualUploadMin);
                    this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, Properties.Settings.Default.VisualUploadMin / 1000000, Lang.GLOB_MBPS);

                    this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_UPLOAD_SPEED;
                    this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, 0, 1000000000, Properties.Settings.Default.VisualUploadMax);
                    this.m_SecondParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, Properties.Settings.Default.VisualUploadMax / 1000000, Lang.GLOB_MBPS);

                    isSecondParamVisible = true;
                    break;
                }
                case 7: // Wireless transmit rate
                {
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_WIRELESS_TRANSMIT_RATE;
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, 0, 1000000000, Properties.Settings.Default.VisualTransmitRateMin);
                    this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, Properties.Settings.Default.VisualTransmitRateMin / 1000000, Lang.GLOB_MBPS);

                    this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_WIRELESS_TRANSMIT_RATE;
                    this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, 0, 1000000000, Properties.Settings.Default.VisualTransmitRateMax);
                    this.m_SecondParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, Properties.Settings.Default.VisualTransmitRateMax / 1000000, Lang.GLOB_MBPS);

                    isSecondParamVisible = true;
                    break;
                }
                default:
                {
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_RSSI;
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, -10, Properties.Settings.Default.VisualRssiMin);
                    this.m_FirstParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, Properties.Settings.Default.VisualRssiMin, Lang.GLOB_DBM);

                    this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_RSSI;
                    this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, -96, -10, Properties.Settings.Default.VisualRssiMax);
                    this.m_SecondParamValue_Label.Text = String.Format(Lang.PREF_HM_VALUE_FORMAT, Properties.Settings.Default.VisualRssiMax, Lang.GLOB_DBM);

                    isSecondParamVisible = true;
                    break;
                }
            }

            // Visibility is applied only after both trackbars are set. The clamping in the
            // ValueChanged handlers reads this visibility.
            this.m_SecondParam_Label.Visible = isSecondParamVisible;
            this.m_SecondParam_TrackBar.Visible = isSecondParamVisible;
            this.m_SecondParamValue_Label.Visible = isSecondParamVisible;
        }

        private void FirstParam_TrackBar_ValueChanged(object sender, EventArgs e)
        {
            TrackBar control = sender as TrackBar;

            // While a second value is shown, the first is kept at least one trackbar step below
            // it.
            if (this.m_SecondParam_TrackBar.Visible == true)
            {
                Int32 secondParamValue = this.m_SecondParam_TrackBar.Value - 1;
                if (secondParamValue < control.Value) control.Value = secondParamValue;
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
                    // Same scale as the ValueChanged label text: the setting divided by 1000000,
                    // truncated.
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

        private void FirstParam_TrackBar_ValueFixed(object sender, EventArgs e)
        {
            TrackBar control = sender as TrackBar;

            Int32 index = this.m_VisualizationType_ComboBox.SelectedIndex;
            switch (index)
            {
                // Default shares the Signal level branch, so an unselected index (-1) writes
                // VisualRssiMin.
                case 0: // Signal level
                default:
                    Properties.Settings.Default.VisualRssiMin = this.GetValueFromTrackBar(control, -96, -10);
                    break;
                case 1: // SIR
                    Properties.Settings.Default.VisualSirMin = this.GetValueFromTrackBar(control, -96, 96);
                    break;
                case 2: // Quantity of access points
                    Properties.Settings.Default.AccessPointCoverageRssi = this.GetValueFromTrackBar(control, -96, -10);
                    break;
                case 3: // Frequency band coverage
                    Properties.Settings.Default.BandCoverageRssi = this.GetValueFromTrackBar(control, -96, -10);
                    break;
                case 4: // Phy mode coverage
                    Properties.Settings.Default.PhyModeCoverageRssi = this.GetValueFromTrackBar(control, -96, -10);
                    break;
                case 5: // Download speed
                    Properties.Settings.Default.VisualDownloadMin = this.GetValueFromTrackBar(control, 0, 1000000000);
                    break;
                case 6: // Upload speed
                    Properties.Settings.Default.VisualUploadMin = this.GetValueFromTrackBar(control, 0, 1000000000);
                    break;
                case 7: // Wireless transmit rate
                    Properties.Settings.Default.VisualTransmitRateMin = this.GetValueFromTrackBar(control, 0, 1000000000);
                    break;
            }

			// Each fixed change is saved at once. No separate apply step exists.
			Properties.Settings.Default.Save();
        }

        private void SecondParam_TrackBar_ValueChanged(object sender, EventArgs e)
        {
            TrackBar control = sender as TrackBar;

            // The first trackbar is never hidden, so the second is always kept at least one step
            // above it.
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
		/// Indices 2 to 4 have no case of their own and fall to default. The second trackbar is
		/// hidden for those types.
		/// </summary>
		private void SecondParam_TrackBar_ValueFixed(object sender, EventArgs e)
		{
            TrackBar control = sender as TrackBar;

			Int32 index = this.m_VisualizationType_ComboBox.SelectedIndex;
			switch (index)
			{
				case 0: // Signal level
				default:
					Properties.Settings.Default.VisualRssiMax = this.GetValueFromTrackBar(control, -96, -10);
					break;
				case 1: // SIR
					Properties.Settings.Default.VisualSirMax = this.GetValueFromTrackBar(control, -96, 96);
					break;
				case 5: // Download speed
					Properties.Settings.Default.VisualDownloadMax = this.GetValueFromTrackBar(control, 0, 1000000000);
					break;
				case 6: // Upload speed
					Properties.Settings.Default.VisualUploadMax = this.GetValueFromTrackBar(control, 0, 1000000000);
					break;
				case 7: // Wireless transmit rate
					Properties.Settings.Default.VisualTransmitRateMax = this.GetValueFromTrackBar(control, 0, 1000000000);
					break;
			}

			Properties.Settings.Default.Save();
		}

		#endregion Visualization group box event handlers

		#region Reset button event handler

		/// <summary>
		/// Restores every heatmap setting, including types not currently shown, then saves.
		/// </summary>
		private void Reset_Button_Click(object sender, EventArgs e)
        {
            // On the -96..-10 scale this puts the detection trackbar at step 65.
            Properties.Settings.Default.AccessPointMarkersRssiMin = -40;

            Properties.Settings.Default.VisualRssiMin = -96;
            Properties.Settings.Default.VisualRssiMax = -10;
            Properties.Settings.Default.VisualSirMin = -96;
            Properties.Settings.Default.VisualSirMax = 96;
            // The three coverage types share one default threshold but are stored separately.
            Properties.Settings.Default.AccessPointCoverageRssi = -70;
            Properties.Settings.Default.BandCoverageRssi = -70;
            Properties.Settings.Default.PhyModeCoverageRssi = -70;
            Properties.Settings.Default.VisualDownloadMin = 0;
            // Speed defaults are stored unscaled: 10000000 shows as 10 Mbps and sits at trackbar
            // step 1.
            Properties.Settings.Default.VisualDownloadMax = 10000000;
            Properties.Settings.Default.VisualUploadMin = 0;
            Properties.Settings.Default.VisualUploadMax = 10000000;
			Properties.Settings.Default.VisualTransmitRateMin = 0;
			Properties.Settings.Default.VisualTransmitRateMax = 10000000;
			Properties.Settings.Default.Save();
            // Saving comes first, so Reload reads the restored values. Reload also switches the
            // view back to Signal level.
            this.Reload();
        }

        #endregion Reset button event handler
    }
}
