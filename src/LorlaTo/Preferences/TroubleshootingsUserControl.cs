/*
 * Edits pairs of heatmap thresholds, a critical and an acceptable value, for four visualization
 * types through two sliders that run over the slider's own 0 to 100 range. Picking an item from
 * the button's menu stores its type in the button's Tag and loads both stored values into the
 * sliders through a linear mapping. Every slider handler unboxes that Tag to choose the value
 * range and the unit. ValueChanged only refreshes the value labels and keeps the first slider
 * below the second. ValueFixed writes the value back into AppSettings and saves. Reset writes
 * fixed defaults and then reloads the view.
 */
using System;
using System.Windows.Forms;
using LorlaTo.Core.Exceptions;
using LorlaTo.Base.Enums;
using LorlaTo.Localization;
using LorlaTo.Properties;

namespace LorlaTo.Preferences
{
    /// <summary>
    ///     Represents a troubleshootings settings layout.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public partial class TroubleshootingsUserControl : UserControl
    {
        /// <summary>
        /// The menu items are tagged before Reload runs, because Reload's simulated click is
        /// handled by ItemClicked, which reads those tags.
        /// </summary>
        public TroubleshootingsUserControl()
        {
            InitializeComponent();

            // Every item in the strip needs one of these tags. ItemClicked unboxes the Tag, and
            // GetTroubleshootingsOptionName throws for any other value.
            m_LowSignal_MenuItem.Tag = VisualizationType.LowRssi;
            m_OverlappingChannels_MenuItem.Tag = VisualizationType.LowSir;
            m_LowDownloadRate_MenuItem.Tag = VisualizationType.LowDownload;
            m_LowUploadRate_MenuItem.Tag = VisualizationType.LowUpload;

            m_Troubleshootings_GroupBox.Text = Lang.PREF_TRSH_VISUALIZATION_SETTINGS;
            m_Troubleshootings_Label.Text = Lang.PREF_TRSH_VISUALIZATION_TYPE;

            m_LowSignal_MenuItem.Text = GetTroubleshootingsOptionName(VisualizationType.LowRssi);
            m_OverlappingChannels_MenuItem.Text = GetTroubleshootingsOptionName(VisualizationType.LowSir);
            m_LowDownloadRate_MenuItem.Text = GetTroubleshootingsOptionName(VisualizationType.LowDownload);
            m_LowUploadRate_MenuItem.Text = GetTroubleshootingsOptionName(VisualizationType.LowUpload);

            m_Reset_Button.Text = Lang.PREF_TRSH_BTN_RESET;

            Reload();
        }

        public void Reload()
        {
            // Selects the low-signal option as if the user had clicked it. The strip's ItemClicked
            // handler then sets the button, the captions and both sliders for that type.
            m_LowSignal_MenuItem.PerformClick();
        }

        /// <summary>
        /// Gives the localized menu text for one of the four handled types. Any other value throws
        /// ParameterException.
        /// </summary>
        private string GetTroubleshootingsOptionName(VisualizationType value)
        {
            switch (value)
            {
                case VisualizationType.LowRssi:
                    return Lang.PREF_TRSH_CMB_LOW_RSSI;
                case VisualizationType.LowSir:
                    return Lang.PREF_TRSH_CMB_OVERLAPPING_CHANNELS;
                case VisualizationType.LowDownload:
                    return Lang.PREF_TRSH_CMB_LOW_DOWNLOAD_SPEED;
                case VisualizationType.LowUpload:
                    return Lang.PREF_TRSH_CMB_LOW_UPLOAD_SPEED;
                default:
                    throw new ParameterException("value", value, null);
            }
        }

        /// <summary>
        /// Maps value from the range [min, max] onto the slider's Minimum to Maximum. The long cast
        /// keeps the product from overflowing: for speeds, 100 * 1,000,000,000 needs 64 bits.
        /// Integer division truncates, so RSSI -70 on [-96, -10] gives 100 * 26 / 86 = 30.
        /// </summary>
        private void SetValueIntoTrackBar(TrackBar control, int min, int max, int value)
        {
            control.Value = (int) (control.Minimum + (control.Maximum - control.Minimum)*
                                   ((long) value - min)/
                                   (max - min));
        }

        /// <summary>
        /// Inverse of SetValueIntoTrackBar, and it also truncates. Slider 30 on [-96, -10] gives
        /// -96 + 86 * 30 / 100 = -96 + 25 = -71. A stored value can therefore come back one unit
        /// lower after a round trip.
        /// </summary>
        private int GetValueFromTrackBar(TrackBar control, int min, int max)
        {
            return (int) (min + (max - min)*((long) control.Value - control.Minimum)/
                          (control.Maximum - control.Minimum));
        }

        /// <summary>
        /// Switches the view to the clicked type. Captions come from Lang. Slider positions come
        /// from the stored AppSettings values, and the value labels show those stored values
        /// exactly.
        /// </summary>
        private void Troubleshootings_ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs args)
        {
            var type = (VisualizationType) args.ClickedItem.Tag;

            m_Troubleshootings_Button.Text = GetTroubleshootingsOptionName(type);
            // The Tag is set before any slider value changes below, because the ValueChanged
            // handlers raised by those changes unbox it.
            m_Troubleshootings_Button.Tag = type;

            // Opening both sliders to their extremes first means the cross-clamping in the
            // ValueChanged handlers cannot hold a new value back against the previous type's
            // position of the other slider.
            m_FirstParam_TrackBar.Value = m_FirstParam_TrackBar.Minimum;
            m_SecondParam_TrackBar.Value = m_SecondParam_TrackBar.Maximum;

            switch (type)
            {
                case VisualizationType.LowSir:
                {
                    m_FirstParam_Label.Text = Lang.PREF_TRSH_CRITICAL_SIR;
                    // SIR uses [-96, 96], so one slider step is 1.92 dB. The reset value 10 lands
                    // on 100 * 106 / 192 = 55.
                    SetValueIntoTrackBar(m_FirstParam_TrackBar, -96, 96, (int)AppSettings.Default.HeatmapLowSirCritical);
                    // Overwrites whatever ValueChanged wrote from the truncated slider position
                    // with the exact stored value.
                    m_FirstParamValue_Label.Text = string.Format(Lang.PREF_TRSH_VALUE_FORMAT,
                        (int)AppSettings.Default.HeatmapLowSirCritical, Lang.GLOB_DB);

                    m_SecondParam_Label.Text = Lang.PREF_TRSH_ACCEPTABLE_SIR;
                    SetValueIntoTrackBar(m_SecondParam_TrackBar, -96, 96, (int)AppSettings.Default.HeatmapLowSirAcceptable);
                    m_SecondParamValue_Label.Text = string.Format(Lang.PREF_TRSH_VALUE_FORMAT,
                        (int)AppSettings.Default.HeatmapLowSirAcceptable, Lang.GLOB_DB);
                    break;
                }

                case VisualizationType.LowDownload:
                {
                    m_FirstParam_Label.Text = Lang.PREF_TRSH_CRITICAL_DOWNLOAD_SPEED;
                    // The stored Mbps value is scaled to bit/s on [0, 1,000,000,000], so each
                    // slider step is 10 Mbps. 10 Mbps maps to step 1, and 1 Mbps maps to step 0.
                    SetValueIntoTrackBar(m_FirstParam_TrackBar, 0, 1000000000,
                        (int)(AppSettings.Default.HeatmapLowDownloadCritical * 1000000));
                    // The stored speed is in Mbps, as the label shows it; the slider works in
                    // bit/s.
                    m_FirstParamValue_Label.Text = string.Format(Lang.PREF_TRSH_VALUE_FORMAT,
                        AppSettings.Default.HeatmapLowDownloadCritical, Lang.GLOB_MBPS);

                    m_SecondParam_Label.Text = Lang.PREF_TRSH_ACCEPTABLE_DOWNLOAD_SPEED;
                    SetValueIntoTrackBar(m_SecondParam_TrackBar, 0, 1000000000,
                        (int)(AppSettings.Default.HeatmapLowDownloadAcceptable * 1000000));
                    m_SecondParamValue_Label.Text = string.Format(Lang.PREF_TRSH_VALUE_FORMAT,
                        AppSettings.Default.HeatmapLowDownloadAcceptable, Lang.GLOB_MBPS);
                    break;
                }

                case VisualizationType.LowUpload:
                {
                    m_FirstParam_Label.Text = Lang.PREF_TRSH_CRITICAL_UPLOAD_SPEED;
                    SetValueIntoTrackBar(m_FirstParam_TrackBar, 0, 1000000000, (int)(AppSettings.Default.HeatmapLowUploadCritical * 1000000));
                    m_FirstParamValue_Label.Text = string.Format(Lang.PREF_TRSH_VALUE_FORMAT,
                        AppSettings.Default.HeatmapLowUploadCritical, Lang.GLOB_MBPS);

                    m_SecondParam_Label.Text = Lang.PREF_TRSH_ACCEPTABLE_UPLOAD_SPEED;
                    SetValueIntoTrackBar(m_SecondParam_TrackBar, 0, 1000000000,
                        (int)(AppSettings.Default.HeatmapLowUploadAcceptable * 1000000));
                    m_SecondParamValue_Label.Text = string.Format(Lang.PREF_TRSH_VALUE_FORMAT,
                        AppSettings.Default.HeatmapLowUploadAcceptable, Lang.GLOB_MBPS);
                    break;
                }

                // Handles LowRssi, and any other tag, on the [-96, -10] dBm range.
                default:
                {
                    m_FirstParam_Label.Text = Lang.PREF_TRSH_CRITICAL_RSSI;
                    SetValueIntoTrackBar(m_FirstParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapLowRssiCritical);
                    m_FirstParamValue_Label.Text = string.Format(Lang.PREF_TRSH_VALUE_FORMAT,
                        (int)AppSettings.Default.HeatmapLowRssiCritical, Lang.GLOB_DBM);

                    m_SecondParam_Label.Text = Lang.PREF_TRSH_ACCEPTABLE_RSSI;
                    SetValueIntoTrackBar(m_SecondParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapLowRssiAcceptable);
                    m_SecondParamValue_Label.Text = string.Format(Lang.PREF_TRSH_VALUE_FORMAT,
                        (int)AppSettings.Default.HeatmapLowRssiAcceptable, Lang.GLOB_DBM);
                    break;
                }
            }
        }

        private void FirstParam_TrackBar_ValueChanged(object sender, EventArgs args)
        {
            var track = sender as TrackBar;
            if (track != null)
            {
                // Visible is false while the control is not shown, for example during
                // construction, so no clamping happens then.
                if (m_SecondParam_TrackBar.Visible)
                {
                    // Keeps the first slider at least one step below the second. With the second
                    // slider at 70, dragging the first to 75 sets it to 69.
                    int max = m_SecondParam_TrackBar.Value - 1;
                    if (max < track.Value)
                    {
                        track.Value = max;
                    }
                }

                string suffix;
                int value;

                // Unboxes the Tag set in ItemClicked. The range chosen here must match the one
                // used in ItemClicked and in ValueFixed.
                switch ((VisualizationType) m_Troubleshootings_Button.Tag)
                {
                    case VisualizationType.LowSir:
                        suffix = Lang.GLOB_DB;
                        value = GetValueFromTrackBar(track, -96, 96);
                        break;

                    case VisualizationType.LowDownload:
                    case VisualizationType.LowUpload:
                        suffix = Lang.GLOB_MBPS;
                        // Integer division gives whole Mbps: step 1 gives 10,000,000 bit/s, which
                        // shows as 10.
                        value = GetValueFromTrackBar(track, 0, 1000000000)/1000000;
                        break;

                    default:
                        suffix = Lang.GLOB_DBM;
                        value = GetValueFromTrackBar(track, -96, -10);
                        break;
                }

                m_FirstParamValue_Label.Text = string.Format(Lang.PREF_TRSH_VALUE_FORMAT, value, suffix);
            }
        }

        /// <summary>
        /// Runs on ValueFixed rather than on every ValueChanged, so settings are written once per
        /// fixed value and not on each intermediate slider position. It stores the first slider's
        /// value as the critical threshold of the current type, then calls Settings.Default.Save().
        /// </summary>
        private void FirstParam_TrackBar_ValueFixed(object sender, EventArgs args)
        {
            var track = sender as TrackBar;
            if (track != null)
            {
                switch ((VisualizationType) m_Troubleshootings_Button.Tag)
                {
                    case VisualizationType.LowSir:
                        AppSettings.Default.HeatmapLowSirCritical = GetValueFromTrackBar(track, -96, 96);
                        break;

                    case VisualizationType.LowDownload:
                        // Dividing by a double keeps the stored setting in Mbps. Slider step 3
                        // stores 30,000,000 / 1,000,000.0 = 30.
                        AppSettings.Default.HeatmapLowDownloadCritical = GetValueFromTrackBar(track, 0, 1000000000) / 1000000.0;
                        break;

                    case VisualizationType.LowUpload:
                        AppSettings.Default.HeatmapLowUploadCritical = GetValueFromTrackBar(track, 0, 1000000000) / 1000000.0;
                        break;

                    default:
                        AppSettings.Default.HeatmapLowRssiCritical = GetValueFromTrackBar(track, -96, -10);
                        break;
                }

                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Mirror of the first slider's handler. This slider is held at least one step above the
        /// first, and its label shows the acceptable value.
        /// </summary>
        private void SecondParam_TrackBar_ValueChanged(object sender, EventArgs args)
        {
            var track = sender as TrackBar;
            if (track != null)
            {
                if (m_FirstParam_TrackBar.Visible)
                {
                    // With the first slider at 30, dragging this one down to 20 sets it to 31.
                    int min = m_FirstParam_TrackBar.Value + 1;
                    if (track.Value < min)
                    {
                        track.Value = min;
                    }
                }

                string suffix;
                int value;

                switch ((VisualizationType) m_Troubleshootings_Button.Tag)
                {
                    case VisualizationType.LowSir:
                        suffix = Lang.GLOB_DB;
                        value = GetValueFromTrackBar(track, -96, 96);
                        break;

                    case VisualizationType.LowDownload:
                    case VisualizationType.LowUpload:
                        suffix = Lang.GLOB_MBPS;
                        value = GetValueFromTrackBar(track, 0, 1000000000)/1000000;
                        break;

                    default:
                        suffix = Lang.GLOB_DBM;
                        value = GetValueFromTrackBar(track, -96, -10);
                        break;
                }

                m_SecondParamValue_Label.Text = string.Format(Lang.PREF_TRSH_VALUE_FORMAT, value, suffix);
            }
        }

        /// <summary>
        /// Stores this slider's value as the acceptable threshold of the current type, using the
        /// same ranges as ItemClicked, then saves.
        /// </summary>
        private void SecondParam_TrackBar_ValueFixed(object sender, EventArgs args)
        {
            var track = sender as TrackBar;
            if (track != null)
            {
                switch ((VisualizationType) m_Troubleshootings_Button.Tag)
                {
                    case VisualizationType.LowSir:
                        AppSettings.Default.HeatmapLowSirAcceptable = GetValueFromTrackBar(track, -96, 96);
                        break;

                    case VisualizationType.LowDownload:
                        AppSettings.Default.HeatmapLowDownloadAcceptable = GetValueFromTrackBar(track, 0, 1000000000) / 1000000.0;
                        break;

                    case VisualizationType.LowUpload:
                        AppSettings.Default.HeatmapLowUploadAcceptable = GetValueFromTrackBar(track, 0, 1000000000) / 1000000.0;
                        break;

                    default:
                        AppSettings.Default.HeatmapLowRssiAcceptable = GetValueFromTrackBar(track, -96, -10);
                        break;
                }

                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Writes fixed defaults for all four types, not only the one being shown. The RSSI and SIR
        /// values are whole units, and the speeds are in Mbps.
        /// </summary>
        private void Reset_Button_Click(object sender, EventArgs args)
        {
            AppSettings.Default.HeatmapLowRssiCritical = -70;
            AppSettings.Default.HeatmapLowRssiAcceptable = -40;
            AppSettings.Default.HeatmapLowSirCritical = 10;
            AppSettings.Default.HeatmapLowSirAcceptable = 40;
            AppSettings.Default.HeatmapLowDownloadCritical = 1;
            AppSettings.Default.HeatmapLowDownloadAcceptable = 10;
            AppSettings.Default.HeatmapLowUploadCritical = 1;
            AppSettings.Default.HeatmapLowUploadAcceptable = 10;
            Settings.Default.Save();

            // Reload shows the low-signal view again whichever type was selected before. Its
            // sliders and labels are rebuilt from the values just written.
            Reload();
        }
    }
}
