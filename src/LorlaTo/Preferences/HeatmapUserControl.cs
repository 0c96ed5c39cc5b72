/*
 * Edits heatmap preferences with three sliders: one for access-point detection proximity and a
 * pair that every visualization type reuses for its minimum and, where present, maximum threshold.
 * The constructor tags each menu item with its VisualizationType, localizes texts and calls
 * Reload, which positions the proximity slider and clicks the Signal item. Choosing an item stores
 * its type in the heatmap button's Tag, the shared state every pair handler reads to pick range,
 * units and setting. ValueChanged handlers refresh labels and keep the first slider below the
 * second; ValueFixed handlers convert positions back and save. Reset writes defaults, saves and
 * reloads.
 */
using LorlaTo.Core.Exceptions;
using LorlaTo.Base.Enums;
using LorlaTo.Localization;
using LorlaTo.Properties;
using System;
using System.Windows.Forms;
namespace LorlaTo.Preferences
{
    /// <summary>
    /// Heatmap settings tab.
    /// </summary>
    public partial class HeatmapUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HeatmapUserControl"/> class.
        /// </summary>
        public HeatmapUserControl()
        {
            // Tags must be set before Reload runs, because Reload clicks a menu item and
            // Heatmap_ContextMenuStrip_ItemClicked unboxes the item's Tag as a VisualizationType.
            this.InitializeComponent();

            // Each Tag is a boxed VisualizationType and must name the same type as the text given
            // to that item below, because the button caption and the settings being edited both
            // come from the Tag, not from the item text.
            this.m_Rssi_MenuItem.Tag = VisualizationType.Rssi;
            this.m_Sir_MenuItem.Tag = VisualizationType.Sir;
            this.m_AccessPointQuantity_MenuItem.Tag = VisualizationType.AccessPointQuantityCoverage;
            this.m_BandCoverage_MenuItem.Tag = VisualizationType.BandCoverage;
            this.m_PhyCoverage_MenuItem.Tag = VisualizationType.PhyCoverage;
            this.m_HttpDownload_MenuItem.Tag = VisualizationType.Download;
            this.m_HttpUpload_MenuItem.Tag = VisualizationType.Upload;
            this.m_TransmitRate_MenuItem.Tag = VisualizationType.Transmit;

            // These localized strings replace the English texts assigned in InitializeComponent,
            // so they must be set after it runs.
            this.m_Common_GroupBox.Text = Lang.PREF_HM_COMMON_SETTINGS;
            this.m_AccessPointsDetection_Label.Text = Lang.PREF_HM_ACCESS_POINT_DETECTION_PROXIMITY;

            this.m_Heatmap_GroupBox.Text = Lang.PREF_HM_VISUALIZATION_SETTINGS;
            this.m_Heatmap_Label.Text = Lang.PREF_HM_VISUALIZATION_TYPE;
            // GetHeatmapOptionName throws for a type it has no case for, so every tagged item
            // needs a matching case there or construction fails.
            this.m_Rssi_MenuItem.Text = this.GetHeatmapOptionName(VisualizationType.Rssi);
            this.m_Sir_MenuItem.Text = this.GetHeatmapOptionName(VisualizationType.Sir);
            this.m_AccessPointQuantity_MenuItem.Text = this.GetHeatmapOptionName(VisualizationType.AccessPointQuantityCoverage);
            this.m_BandCoverage_MenuItem.Text = this.GetHeatmapOptionName(VisualizationType.BandCoverage);
            this.m_PhyCoverage_MenuItem.Text = this.GetHeatmapOptionName(VisualizationType.PhyCoverage);
            this.m_HttpDownload_MenuItem.Text = this.GetHeatmapOptionName(VisualizationType.Download);
            this.m_HttpUpload_MenuItem.Text = this.GetHeatmapOptionName(VisualizationType.Upload);
            this.m_TransmitRate_MenuItem.Text = this.GetHeatmapOptionName(VisualizationType.Transmit);
                        
            this.m_Reset_Button.Text = Lang.PREF_HM_BTN_RESET;

            // Reload leaves the Signal view selected, so the page always opens on it.
            this.Reload();
        }

        /// <summary>
        /// Reloads values from settings.
        /// </summary>
        public void Reload()
        {
            // The slider works in its own positions (Minimum..Maximum), while the setting is in
            // dBm within -96..-10. The stored value must stay in that range, or the mapped
            // position falls outside the slider and the TrackBar.Value setter throws
            // ArgumentOutOfRangeException.
            this.SetValueIntoTrackBar(this.m_AccessPointsDetection_TrackBar, -96, -10, (int)AppSettings.Default.AccessPointDetectionProximity);
            // If the position changed, the slider's ValueChanged handler has already written the
            // read-back value; this line overwrites it with the stored one. A stored -40 maps to
            // position 65, which reads back as -96 + 86 * 65 / 100 = -41, yet the label shows -40.
            this.m_AccessPointsDetectionValue_Label.Text = string.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.AccessPointDetectionProximity, Lang.GLOB_DBM);
            // PerformClick is used instead of calling the handler directly, so the Signal view is
            // set up through the same ItemClicked path a user click takes.
            this.m_Rssi_MenuItem.PerformClick();
        }

        /// <summary>
        /// Converts <see cref="VisualizationType"/> value into a string with its name.
        /// </summary>
        /// <param name="value"><see cref="VisualizationType"/> value for which its name and description should be shown.</param>
        /// <exception cref="ParameterException"/>
        /// <returns>A string containing name and description of passed <see cref="VisualizationType"/> value.</returns>
        private string GetHeatmapOptionName(VisualizationType value)
        {
            string result;

            // Only the eight types listed here have a name; any other value throws, so a new
            // VisualizationType needs a case here as well as in the handlers below.
            switch (value)
            {
                case VisualizationType.Rssi:
                    result = Lang.PREF_HM_CMB_RSSI;
                    break;
                case VisualizationType.Sir:
                    result = Lang.PREF_HM_CMB_SIR;
                    break;
                case VisualizationType.AccessPointQuantityCoverage:
                    result = Lang.PREF_HM_CMB_ACCESS_POINT_QUANTITY;
                    break;
                case VisualizationType.BandCoverage:
                    result = Lang.PREF_HM_CMB_BAND_COVERAGE;
                    break;
                case VisualizationType.PhyCoverage:
                    result = Lang.PREF_HM_CMB_PHY_MODE_COVERAGE;
                    break;
                case VisualizationType.Download:
                    result = Lang.PREF_HM_CMB_DOWNLOAD_SPEED;
                    break;
                case VisualizationType.Upload:
                    result = Lang.PREF_HM_CMB_UPLOAD_SPEED;
                    break;
                case VisualizationType.Transmit:
                    result = Lang.PREF_HM_CMB_WIRELESS_TRANSMIT_RATE;
                    break;
                default:
                    // Any other value, including an undefined integer cast to the enum, ends here
                    // with a ParameterException that nothing in this class catches.
                    throw new ParameterException("value", value, null);
            }

            return result;
        }

        /// <summary>
        /// Maps a value linearly from min..max onto the slider's Minimum..Maximum, truncating by
        /// integer division. For example, -40 in -96..-10 on a 0..100 slider gives 100 * 56 / 86 =
        /// 65. The long casts matter for the speed range 0..1,000,000,000, where 100 *
        /// 1,000,000,000 would overflow int. max must differ from min.
        /// </summary>
        private void SetValueIntoTrackBar(System.Windows.Forms.TrackBar control, int min, int max, int value)
        {
            // (Maximum - Minimum) is int, but multiplying by the long difference makes the product
            // long, so the division runs in long and truncates toward zero before the cast back to
            // int. A value below min yields a position below Minimum: -100 in -96..-10 on 0..100
            // gives -400 / 86 = -4. On the speed range 10,000,000 gives 100 * 10,000,000 /
            // 1,000,000,000 = 1.
            control.Value = (int)(control.Minimum + (control.Maximum - control.Minimum) * ((long)value - (long)min) / (max - min));
        }

        /// <summary>
        /// This is the inverse of SetValueIntoTrackBar, also truncated. Position 50 in -96..-10
        /// gives -96 + 86 * 50 / 100 = -53. On the speed range, each position is 10,000,000, so
        /// position 1 reads 10,000,000.
        /// </summary>
        private int GetValueFromTrackBar(System.Windows.Forms.TrackBar control, int min, int max)
        {
            // Both mappings truncate, so a round trip can move by one unit: -40 goes to position
            // 65 and comes back as -41, and SIR position 1 in -96..96 reads -96 + 192 / 100 = -95.
            // Speeds come back unchanged only at multiples of 10 Mbps; a stored 15 Mbps becomes
            // position 1 and reads back 10,000,000.
            return (int)(min + (max - min) * ((long)control.Value - (long)control.Minimum) / (control.Maximum - control.Minimum));
        }

        /// <summary>
        /// Runs whenever the proximity slider's position changes, including when Reload moves it.
        /// The as cast yields null for a sender that is not a TrackBar, and the handler then does
        /// nothing.
        /// </summary>
        private void AccessPointsDetection_TrackBar_ValueChanged(object sender, EventArgs args)
        {
            System.Windows.Forms.TrackBar control = sender as System.Windows.Forms.TrackBar;

            if (control != null)
            {
                // The label follows the slider on every change, but the setting is written only in
                // the ValueFixed handler.
                this.m_AccessPointsDetectionValue_Label.Text = string.Format(Lang.PREF_HM_VALUE_FORMAT, this.GetValueFromTrackBar(control, -96, -10), Lang.GLOB_DBM);
            }
        }

        /// <summary>
        /// Converts the final position back to dBm before storing, so the saved proximity is a
        /// value the slider can reach and lies within -96..-10; position 65 saves -41.
        /// </summary>
        private void AccessPointsDetection_TrackBar_ValueFixed(object sender, EventArgs args)
        {
            System.Windows.Forms.TrackBar control = sender as System.Windows.Forms.TrackBar;

            if (control != null)
            {
                // Save is called on each write so the value persists at once, with no OK step.
                AppSettings.Default.AccessPointDetectionProximity = this.GetValueFromTrackBar(control, -96, -10);
                // Each ValueFixed handler and Reset follow their writes with this same
                // Settings.Default.Save call.
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Rebuilds the threshold area for the clicked view in four steps: caption and Tag, both
        /// sliders to their extremes, stored values loaded with the view's range and units, then
        /// the second slider shown or hidden. Five of the eight types have two thresholds; the
        /// access point quantity, band and PHY coverage views have only the first.
        /// </summary>
        private void Heatmap_ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs args)
        {
            // Every menu item carries a VisualizationType Tag from the constructor. An item
            // without one would throw here.
            VisualizationType value = (VisualizationType)args.ClickedItem.Tag;
            // The caption comes from the same lookup as the menu text, so the button shows the
            // chosen item's localized name instead of its designer text.
            this.m_Heatmap_Button.Text = this.GetHeatmapOptionName(value);
            // The button's Tag must be set before the sliders move below, since their ValueChanged
            // handlers read it to pick units and range.
            this.m_Heatmap_Button.Tag = value;

            // The first slider goes to Minimum and the second to Maximum before stored values are
            // loaded. Otherwise the first < second check in the ValueChanged handlers would clamp
            // the new values against the previous view's positions. For example, a stored first
            // value of 50 would be cut to 9 if the second slider still sat at 10.
            this.m_FirstParam_TrackBar.Value = this.m_FirstParam_TrackBar.Minimum;
            this.m_SecondParam_TrackBar.Value = this.m_SecondParam_TrackBar.Maximum;

            // Every case, including the default that shares the Signal branch, assigns this before
            // the visibility step below.
            bool showSecondParam;

            switch (value)
            {
                // An unknown type falls back to the Signal layout instead of throwing.
                default:
                case VisualizationType.Rssi:
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_RSSI;
                    // The label line after each slider write replaces whatever text
                    // FirstParam_TrackBar_ValueChanged produced, so the stored value is shown
                    // unrounded: a stored -40 shows -40 although the slider reads back -41.
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapRssiMin);
                    this.m_FirstParamValue_Label.Text = string.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.HeatmapRssiMin, Lang.GLOB_DBM);

                    this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_RSSI;
                    this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapRssiMax);
                    this.m_SecondParamValue_Label.Text = string.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.HeatmapRssiMax, Lang.GLOB_DBM);
                    showSecondParam = true;
                    break;
                case VisualizationType.Sir:
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_SIR;
                    // SIR spreads 192 dB over the same 100 positions, so one position is 1.92 dB:
                    // 0 dB sits at position 50 and -96..96 fills the whole slider.
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, 96, (int)AppSettings.Default.HeatmapSirMin);
                    this.m_FirstParamValue_Label.Text = string.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.HeatmapSirMin, Lang.GLOB_DB);

                    this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_SIR;
                    this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, -96, 96, (int)AppSettings.Default.HeatmapSirMax);
                    this.m_SecondParamValue_Label.Text = string.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.HeatmapSirMax, Lang.GLOB_DB);
                    showSecondParam = true;
                    break;
                case VisualizationType.AccessPointQuantityCoverage:
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_ACCESS_POINT_QUANTITY_PARAM;
                    // The three coverage views use a single dBm threshold on the first slider
                    // only; their second slider is left at Maximum from the reset above and hidden
                    // afterwards.
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapAccessPointQuantityMin);
                    this.m_FirstParamValue_Label.Text = string.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.HeatmapAccessPointQuantityMin, Lang.GLOB_DBM);
                    showSecondParam = false;
                    break;
                case VisualizationType.BandCoverage:
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_BAND_COVERAGE_PARAM;
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapBandMin);
                    this.m_FirstParamValue_Label.Text = string.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.HeatmapBandMin, Lang.GLOB_DBM);
                    showSecondParam = false;
                    break;
                case VisualizationType.PhyCoverage:
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_PHY_MODE_COVERAGE_PARAM;
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapPhyMin);
                    this.m_FirstParamValue_Label.Text = string.Format(Lang.PREF_HM_VALUE_FORMAT, (int)AppSettings.Default.HeatmapPhyMin, Lang.GLOB_DBM);
                    showSecondParam = false;
                    break;
                case VisualizationType.Download:
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_DOWNLOAD_SPEED;
                    // The stored Mbps value is scaled to bit/s before mapping, so 10 Mbps lands on
                    // position 1 of 100. The label shows the stored value itself, so a stored 15
                    // Mbps is shown as 15 while the slider sits at the same position as 10 Mbps.
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, 0, 1000000000, (int)(AppSettings.Default.HeatmapDownloadMin * 1000000));
                    // Speeds are stored in Mbps, as the label shows them; the slider works in
                    // bit/s, so 10 Mbps sits at 10,000,000.
                    this.m_FirstParamValue_Label.Text = string.Format(Lang.PREF_HM_VALUE_FORMAT, AppSettings.Default.HeatmapDownloadMin, Lang.GLOB_MBPS);

                    this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_DOWNLOAD_SPEED;
                    this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, 0, 1000000000, (int)(AppSettings.Default.HeatmapDownloadMax * 1000000));
                    this.m_SecondParamValue_Label.Text = string.Format(Lang.PREF_HM_VALUE_FORMAT, AppSettings.Default.HeatmapDownloadMax, Lang.GLOB_MBPS);
                    showSecondParam = true;
                    break;
                // Upload and transmit rate repeat the download scaling with their own settings,
                // each with its own min and max pair.
                case VisualizationType.Upload:                    
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_UPLOAD_SPEED;
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, 0, 1000000000, (int)(AppSettings.Default.HeatmapUploadMin * 1000000));
                    this.m_FirstParamValue_Label.Text = string.Format(Lang.PREF_HM_VALUE_FORMAT, AppSettings.Default.HeatmapUploadMin, Lang.GLOB_MBPS);

                    this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_UPLOAD_SPEED;
                    this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, 0, 1000000000, (int)(AppSettings.Default.HeatmapUploadMax * 1000000));
                    this.m_SecondParamValue_Label.Text = string.Format(Lang.PREF_HM_VALUE_FORMAT, AppSettings.Default.HeatmapUploadMax, Lang.GLOB_MBPS);
                    showSecondParam = true;
                    break;
                case VisualizationType.Transmit:
                    this.m_FirstParam_Label.Text = Lang.PREF_HM_MIN_WIRELESS_TRANSMIT_RATE;
                    this.SetValueIntoTrackBar(this.m_FirstParam_TrackBar, 0, 1000000000, (int)(AppSettings.Default.HeatmapTransmitMin * 1000000));
                    this.m_FirstParamValue_Label.Text = string.Format(Lang.PREF_HM_VALUE_FORMAT, AppSettings.Default.HeatmapTransmitMin, Lang.GLOB_MBPS);

                    this.m_SecondParam_Label.Text = Lang.PREF_HM_MAX_WIRELESS_TRANSMIT_RATE;
                    this.SetValueIntoTrackBar(this.m_SecondParam_TrackBar, 0, 1000000000, (int)(AppSettings.Default.HeatmapTransmitMax * 1000000));
                    this.m_SecondParamValue_Label.Text = string.Format(Lang.PREF_HM_VALUE_FORMAT, AppSettings.Default.HeatmapTransmitMax, Lang.GLOB_MBPS);
                    showSecondParam = true;
                    break;
            }

            // Visibility is set last. While the switch above runs, the ValueChanged checks still
            // see the previous view's visibility.
            this.m_SecondParam_Label.Visible = showSecondParam;
            // This trackbar's visibility is what FirstParam_TrackBar_ValueChanged tests; hiding it
            // lifts the clamp, so a single-threshold view can use every position up to Maximum.
            this.m_SecondParam_TrackBar.Visible = showSecondParam;
            this.m_SecondParamValue_Label.Visible = showSecondParam;
        }

        /// <summary>
        /// Keeps the first slider at least one position below the second while both are shown, then
        /// writes the first threshold's label in the current view's units. Reading the button's Tag
        /// needs it to hold a VisualizationType already; Heatmap_ContextMenuStrip_ItemClicked sets
        /// it before moving this slider.
        /// </summary>
        private void FirstParam_TrackBar_ValueChanged(object sender, EventArgs args)
        {
            System.Windows.Forms.TrackBar control = sender as System.Windows.Forms.TrackBar;

            if (control != null)
            {
                // Correcting value of first track bar
                if (this.m_SecondParam_TrackBar.Visible)
                {
                    int correctedValue = this.m_SecondParam_TrackBar.Value - 1;
                    if (correctedValue < control.Value)
                    {
                        // Assigning Value re-enters this handler once with the corrected position,
                        // which then passes the check; with the second slider at 65, a drag to 70
                        // is pulled back to 64.
                        control.Value = correctedValue;
                    }
                }

                string unitsName;
                int value;

                // Units and range must match the cases in Heatmap_ContextMenuStrip_ItemClicked, or
                // the label would disagree with what gets saved.
                switch ((VisualizationType)this.m_Heatmap_Button.Tag)
                {
                    case VisualizationType.Rssi:
                        unitsName = Lang.GLOB_DBM;
                        value = this.GetValueFromTrackBar(control, -96, -10);
                        break;
                    case VisualizationType.Sir:
                        unitsName = Lang.GLOB_DB;
                        value = this.GetValueFromTrackBar(control, -96, 96);
                        break;
                    // The three coverage views and any unknown type are read on the Signal dBm
                    // range, matching how the menu handler loads them.
                    case VisualizationType.AccessPointQuantityCoverage:
                    case VisualizationType.BandCoverage:
                    case VisualizationType.PhyCoverage:
                    default:
                        unitsName = Lang.GLOB_DBM;
                        value = this.GetValueFromTrackBar(control, -96, -10);
                        break;
                    case VisualizationType.Download:                    
                    case VisualizationType.Upload:
                    case VisualizationType.Transmit:
                        // All three speed views share bit/s slider positions and the Mbps unit on
                        // the label.
                        unitsName = Lang.GLOB_MBPS;
                        // The display is truncated to whole Mbps. Position 37 gives 370,000,000,
                        // shown as 370.
                        value = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000;
                        break;
                }

                this.m_FirstParamValue_Label.Text = string.Format(Lang.PREF_HM_VALUE_FORMAT, value, unitsName);
            }
        }

        /// <summary>
        /// Saves the first slider's final position into the minimum setting of whichever view the
        /// button's Tag names, converting with the range that view was loaded with.
        /// </summary>
        private void FirstParam_TrackBar_ValueFixed(object sender, EventArgs args)
        {
            System.Windows.Forms.TrackBar control = sender as System.Windows.Forms.TrackBar;

            if (control != null)
            {
                // Each view writes only its own setting. Which one is chosen follows the button's
                // Tag, not the slider that raised the event.
                switch ((VisualizationType)this.m_Heatmap_Button.Tag)
                {
                    default:
                    case VisualizationType.Rssi:
                        AppSettings.Default.HeatmapRssiMin = this.GetValueFromTrackBar(control, -96, -10);
                        break;
                    case VisualizationType.Sir:
                        AppSettings.Default.HeatmapSirMin = this.GetValueFromTrackBar(control, -96, 96);
                        break;
                    case VisualizationType.AccessPointQuantityCoverage:
                        AppSettings.Default.HeatmapAccessPointQuantityMin = this.GetValueFromTrackBar(control, -96, -10);
                        break;
                    case VisualizationType.BandCoverage:
                        AppSettings.Default.HeatmapBandMin = this.GetValueFromTrackBar(control, -96, -10);
                        break;
                    case VisualizationType.PhyCoverage:
                        AppSettings.Default.HeatmapPhyMin = this.GetValueFromTrackBar(control, -96, -10);
                        break;
                    case VisualizationType.Download:                    
                        // Dividing by 1000000.0 gives a double in Mbps; as every position maps to
                        // a multiple of 10,000,000 bit/s, the saved speed is a multiple of 10,
                        // e.g. position 37 saves 370.0.
                        AppSettings.Default.HeatmapDownloadMin = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000.0;
                        break;
                    case VisualizationType.Upload:
                        AppSettings.Default.HeatmapUploadMin = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000.0;
                        break;
                    case VisualizationType.Transmit:
                        AppSettings.Default.HeatmapTransmitMin = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000.0;
                        break;
                }
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Mirror of FirstParam_TrackBar_ValueChanged: keeps the second slider at least one
        /// position above the first, then labels it in the current view's units. Nothing in this
        /// class hides the first slider, so the test below is false only when the slider is not
        /// displayed at all.
        /// </summary>
        private void SecondParam_TrackBar_ValueChanged(object sender, EventArgs args)
        {
            System.Windows.Forms.TrackBar control = sender as System.Windows.Forms.TrackBar;

            if (control != null)
            {
                // Correcting value of second track bar
                if (this.m_FirstParam_TrackBar.Visible)
                {
                    int correctedValue = this.m_FirstParam_TrackBar.Value + 1;
                    if (control.Value < correctedValue)
                    {
                        // With the first slider at 30, dragging the second to 20 sets it to 31;
                        // the assignment re-enters this handler once.
                        control.Value = correctedValue;
                    }
                }

                string unitsName;
                int value;

                // The single-threshold coverage views hide this slider, so they have no case here
                // and would fall to the Signal mapping.
                switch ((VisualizationType)this.m_Heatmap_Button.Tag)
                {
                    default:
                    case VisualizationType.Rssi:
                        unitsName = Lang.GLOB_DBM;
                        value = this.GetValueFromTrackBar(control, -96, -10);
                        break;
                    case VisualizationType.Sir:
                        unitsName = Lang.GLOB_DB;
                        value = this.GetValueFromTrackBar(control, -96, 96);
                        break;
                    case VisualizationType.Download:                    
                    case VisualizationType.Upload:
                    case VisualizationType.Transmit:
                        unitsName = Lang.GLOB_MBPS;
                        // Integer division gives whole Mbps for the label, while the ValueFixed
                        // handler divides by 1000000.0 and saves a double.
                        value = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000;
                        break;
                }

                this.m_SecondParamValue_Label.Text = string.Format(Lang.PREF_HM_VALUE_FORMAT, value, unitsName);
            }
        }

        /// <summary>
        /// Saves the second slider's final position into the maximum setting of the view the
        /// button's Tag names; the coverage views hide this slider and have no maximum setting.
        /// </summary>
        private void SecondParam_TrackBar_ValueFixed(object sender, EventArgs args)
        {
            System.Windows.Forms.TrackBar control = sender as System.Windows.Forms.TrackBar;

            if (control != null)
            {
                // Only the two-threshold views have a maximum setting. Anything else falls to
                // VisualRssiMax.
                switch ((VisualizationType)this.m_Heatmap_Button.Tag)
                {
                    default:
                    case VisualizationType.Rssi:
                        AppSettings.Default.HeatmapRssiMax = this.GetValueFromTrackBar(control, -96, -10);
                        break;
                    case VisualizationType.Sir:
                        AppSettings.Default.HeatmapSirMax = this.GetValueFromTrackBar(control, -96, 96);
                        break;
                    case VisualizationType.Download:                    
                        AppSettings.Default.HeatmapDownloadMax = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000.0;
                        break;
                    case VisualizationType.Upload:
                        AppSettings.Default.HeatmapUploadMax = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000.0;
                        break;
                    case VisualizationType.Transmit:
                        AppSettings.Default.HeatmapTransmitMax = this.GetValueFromTrackBar(control, 0, 1000000000) / 1000000.0;
                        break;
                }

                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Writes all fourteen settings this page edits, whichever view is open, then saves once.
        /// </summary>
        private void Reset_Button_Click(object sender, EventArgs args)
        {
            // Every default lies inside its slider's range, and each minimum sits below its
            // maximum. On the speed range, 10,000,000 is slider position 1 and 0 is position 0, so
            // the one-position gap holds.
            AppSettings.Default.AccessPointDetectionProximity = -40;
            // The Signal and SIR pairs reset to the ends of their ranges, so their sliders land on
            // positions 0 and 100.
            AppSettings.Default.HeatmapRssiMin = -96;
            AppSettings.Default.HeatmapRssiMax = -10;
            AppSettings.Default.HeatmapSirMin = -96;
            AppSettings.Default.HeatmapSirMax = 96;
            // On the coverage views' slider, -70 dBm lands at position 100 * 26 / 86 = 30.
            AppSettings.Default.HeatmapAccessPointQuantityMin = -70;
            AppSettings.Default.HeatmapBandMin = -70;
            AppSettings.Default.HeatmapPhyMin = -70;
            AppSettings.Default.HeatmapDownloadMin = 0;
            AppSettings.Default.HeatmapDownloadMax = 10;
            AppSettings.Default.HeatmapUploadMin = 0;
            AppSettings.Default.HeatmapUploadMax = 10;
            AppSettings.Default.HeatmapTransmitMin = 0;
            AppSettings.Default.HeatmapTransmitMax = 10;

            // Reload runs after Save, so the sliders and labels show the restored values, with the
            // view switched back to Signal.
            Settings.Default.Save();

            // Reload maps the restored -40 proximity to position 65 and labels it -40.
            this.Reload();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The context menu strip was created with this components container, so disposing the
            // container also disposes the menu.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_InnerLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_Heatmap_Button = new LorlaTo.Controls.Button();
            this.m_Heatmap_ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_Rssi_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_Sir_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_AccessPointQuantity_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_BandCoverage_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_PhyCoverage_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_HttpDownload_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_HttpUpload_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_TransmitRate_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_Heatmap_Label = new LorlaTo.Controls.Label();
            this.m_Reset_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_Common_GroupBox = new System.Windows.Forms.GroupBox();
            this.m_Common_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_AccessPointsDetection_Label = new LorlaTo.Controls.Label();
            this.m_AccessPointsDetectionValue_Label = new LorlaTo.Controls.Label();
            this.m_AccessPointsDetection_TrackBar = new LorlaTo.Controls.TrackBar();
            this.m_Heatmap_GroupBox = new System.Windows.Forms.GroupBox();
            this.m_Heatmap_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_FirstParam_Label = new LorlaTo.Controls.Label();
            this.m_FirstParamValue_Label = new LorlaTo.Controls.Label();
            this.m_SecondParam_TrackBar = new LorlaTo.Controls.TrackBar();
            this.m_SecondParamValue_Label = new LorlaTo.Controls.Label();
            this.m_FirstParam_TrackBar = new LorlaTo.Controls.TrackBar();
            this.m_SecondParam_Label = new LorlaTo.Controls.Label();
            this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
            this.m_Heatmap_ContextMenuStrip.SuspendLayout();
            this.m_Common_GroupBox.SuspendLayout();
            this.m_Common_TableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_AccessPointsDetection_TrackBar)).BeginInit();
            this.m_Heatmap_GroupBox.SuspendLayout();
            this.m_Heatmap_TableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_SecondParam_TrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_FirstParam_TrackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // m_InnerLayout_TableLayoutPanel
            // 
            this.m_InnerLayout_TableLayoutPanel.ColumnCount = 1;
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Reset_Button, 0, 2);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Common_GroupBox, 0, 0);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Heatmap_GroupBox, 0, 1);
            this.m_InnerLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_InnerLayout_TableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
            this.m_InnerLayout_TableLayoutPanel.RowCount = 3;
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout_TableLayoutPanel.Size = new System.Drawing.Size(770, 470);
            this.m_InnerLayout_TableLayoutPanel.TabIndex = 2;
            // 
            // m_Heatmap_Button
            // 
            this.m_Heatmap_Button.AutoEllipsis = true;
            this.m_Heatmap_Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.m_Heatmap_Button.BackColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.m_Heatmap_Button.BackColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.m_Heatmap_Button.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.m_Heatmap_Button.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.m_Heatmap_Button.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(205)))), ((int)(((byte)(205)))));
            this.m_Heatmap_Button.BorderColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.m_Heatmap_Button.BorderColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(205)))), ((int)(((byte)(205)))));
            this.m_Heatmap_Button.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_Heatmap_Button.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(205)))), ((int)(((byte)(205)))));
            this.m_Heatmap_Button.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(205)))), ((int)(((byte)(205)))));
            this.m_Heatmap_TableLayoutPanel.SetColumnSpan(this.m_Heatmap_Button, 2);
            this.m_Heatmap_Button.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_Heatmap_Button.ForeColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.m_Heatmap_Button.ForeColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_Heatmap_Button.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_Heatmap_Button.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_Heatmap_Button.IsMenuShowingOnClick = true;
            this.m_Heatmap_Button.Location = new System.Drawing.Point(10, 35);
            this.m_Heatmap_Button.Margin = new System.Windows.Forms.Padding(10, 5, 10, 10);
            this.m_Heatmap_Button.Menu = this.m_Heatmap_ContextMenuStrip;
            this.m_Heatmap_Button.Name = "m_Heatmap_Button";
            this.m_Heatmap_Button.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.m_Heatmap_Button.PictureTextSpace = 2;
            this.m_Heatmap_Button.Size = new System.Drawing.Size(200, 35);
            this.m_Heatmap_Button.TabIndex = 8;
            this.m_Heatmap_Button.Text = "Signal";
            this.m_Heatmap_Button.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_Heatmap_ContextMenuStrip
            // 
            this.m_Heatmap_ContextMenuStrip.BackColor = System.Drawing.Color.White;
            this.m_Heatmap_ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_Rssi_MenuItem,
            this.m_Sir_MenuItem,
            this.m_AccessPointQuantity_MenuItem,
            this.m_BandCoverage_MenuItem,
            this.m_PhyCoverage_MenuItem,
            this.m_HttpDownload_MenuItem,
            this.m_HttpUpload_MenuItem,
            this.m_TransmitRate_MenuItem});
            this.m_Heatmap_ContextMenuStrip.MinimumSize = new System.Drawing.Size(200, 0);
            this.m_Heatmap_ContextMenuStrip.Name = "IntervalMenuStrip";
            this.m_Heatmap_ContextMenuStrip.ShowImageMargin = false;
            this.m_Heatmap_ContextMenuStrip.Size = new System.Drawing.Size(200, 244);
            this.m_Heatmap_ContextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.Heatmap_ContextMenuStrip_ItemClicked);
            // 
            // m_Rssi_MenuItem
            // 
            this.m_Rssi_MenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.m_Rssi_MenuItem.Name = "m_Rssi_MenuItem";
            this.m_Rssi_MenuItem.Padding = new System.Windows.Forms.Padding(10, 6, 10, 6);
            this.m_Rssi_MenuItem.Size = new System.Drawing.Size(200, 30);
            this.m_Rssi_MenuItem.Text = "Signal level";
            // 
            // m_Sir_MenuItem
            // 
            this.m_Sir_MenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.m_Sir_MenuItem.Name = "m_Sir_MenuItem";
            this.m_Sir_MenuItem.Padding = new System.Windows.Forms.Padding(10, 6, 10, 6);
            this.m_Sir_MenuItem.Size = new System.Drawing.Size(200, 30);
            this.m_Sir_MenuItem.Text = "Signal-to-interference ratio";
            // 
            // m_AccessPointQuantity_MenuItem
            // 
            this.m_AccessPointQuantity_MenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.m_AccessPointQuantity_MenuItem.Name = "m_AccessPointQuantity_MenuItem";
            this.m_AccessPointQuantity_MenuItem.Padding = new System.Windows.Forms.Padding(10, 6, 10, 6);
            this.m_AccessPointQuantity_MenuItem.Size = new System.Drawing.Size(200, 30);
            this.m_AccessPointQuantity_MenuItem.Text = "Quantity of access points";
            // 
            // m_BandCoverage_MenuItem
            // 
            this.m_BandCoverage_MenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.m_BandCoverage_MenuItem.Name = "m_BandCoverage_MenuItem";
            this.m_BandCoverage_MenuItem.Padding = new System.Windows.Forms.Padding(10, 6, 10, 6);
            this.m_BandCoverage_MenuItem.Size = new System.Drawing.Size(200, 30);
            this.m_BandCoverage_MenuItem.Text = "Frequency band coverage";
            // 
            // m_PhyCoverage_MenuItem
            // 
            this.m_PhyCoverage_MenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.m_PhyCoverage_MenuItem.Name = "m_PhyCoverage_MenuItem";
            this.m_PhyCoverage_MenuItem.Padding = new System.Windows.Forms.Padding(10, 6, 10, 6);
            this.m_PhyCoverage_MenuItem.Size = new System.Drawing.Size(200, 30);
            this.m_PhyCoverage_MenuItem.Text = "Phy mode coverage";
            // 
            // m_HttpDownload_MenuItem
            // 
            this.m_HttpDownload_MenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.m_HttpDownload_MenuItem.Name = "m_HttpDownload_MenuItem";
            this.m_HttpDownload_MenuItem.Padding = new System.Windows.Forms.Padding(10, 6, 10, 6);
            this.m_HttpDownload_MenuItem.Size = new System.Drawing.Size(200, 30);
            this.m_HttpDownload_MenuItem.Text = "Download speed";
            // 
            // m_HttpUpload_MenuItem
            // 
            this.m_HttpUpload_MenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.m_HttpUpload_MenuItem.Name = "m_HttpUpload_MenuItem";
            this.m_HttpUpload_MenuItem.Padding = new System.Windows.Forms.Padding(10, 6, 10, 6);
            this.m_HttpUpload_MenuItem.Size = new System.Drawing.Size(200, 30);
            this.m_HttpUpload_MenuItem.Text = "Upload speed";
            // 
            // m_TransmitRate_MenuItem
            // 
            this.m_TransmitRate_MenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.m_TransmitRate_MenuItem.Name = "m_TransmitRate_MenuItem";
            this.m_TransmitRate_MenuItem.Padding = new System.Windows.Forms.Padding(10, 6, 10, 6);
            this.m_TransmitRate_MenuItem.Size = new System.Drawing.Size(200, 30);
            this.m_TransmitRate_MenuItem.Text = "Wireless transmit rate";
            // 
            // m_Heatmap_Label
            // 
            this.m_Heatmap_Label.AutoSize = true;
            this.m_Heatmap_TableLayoutPanel.SetColumnSpan(this.m_Heatmap_Label, 2);
            this.m_Heatmap_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Heatmap_Label.Location = new System.Drawing.Point(10, 10);
            this.m_Heatmap_Label.Margin = new System.Windows.Forms.Padding(10, 10, 10, 5);
            this.m_Heatmap_Label.Name = "m_Heatmap_Label";
            this.m_Heatmap_Label.Size = new System.Drawing.Size(740, 15);
            this.m_Heatmap_Label.TabIndex = 1;
            this.m_Heatmap_Label.Text = "Heatmap settings for:";
            // 
            // m_Reset_Button
            // 
            this.m_Reset_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_Reset_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            this.m_Reset_Button.Location = new System.Drawing.Point(0, 435);
            this.m_Reset_Button.Margin = new System.Windows.Forms.Padding(0, 10, 5, 0);
            this.m_Reset_Button.Name = "m_Reset_Button";
            this.m_Reset_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_Reset_Button.Size = new System.Drawing.Size(240, 35);
            this.m_Reset_Button.TabIndex = 4;
            this.m_Reset_Button.Text = "Reset all heatmap defaults settings";
            this.m_Reset_Button.Click += new System.EventHandler(this.Reset_Button_Click);
            // 
            // m_Common_GroupBox
            // 
            this.m_Common_GroupBox.AutoSize = true;
            this.m_Common_GroupBox.Controls.Add(this.m_Common_TableLayoutPanel);
            this.m_Common_GroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Common_GroupBox.Location = new System.Drawing.Point(0, 0);
            this.m_Common_GroupBox.Margin = new System.Windows.Forms.Padding(0);
            this.m_Common_GroupBox.Name = "m_Common_GroupBox";
            this.m_Common_GroupBox.Padding = new System.Windows.Forms.Padding(5);
            this.m_Common_GroupBox.Size = new System.Drawing.Size(770, 111);
            this.m_Common_GroupBox.TabIndex = 0;
            this.m_Common_GroupBox.TabStop = false;
            this.m_Common_GroupBox.Text = "Common settings";
            // 
            // m_Common_TableLayoutPanel
            // 
            this.m_Common_TableLayoutPanel.AutoSize = true;
            this.m_Common_TableLayoutPanel.ColumnCount = 2;
            this.m_Common_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_Common_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_Common_TableLayoutPanel.Controls.Add(this.m_AccessPointsDetection_Label, 0, 0);
            this.m_Common_TableLayoutPanel.Controls.Add(this.m_AccessPointsDetectionValue_Label, 1, 1);
            this.m_Common_TableLayoutPanel.Controls.Add(this.m_AccessPointsDetection_TrackBar, 0, 1);
            this.m_Common_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Common_TableLayoutPanel.Location = new System.Drawing.Point(5, 21);
            this.m_Common_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_Common_TableLayoutPanel.Name = "m_Common_TableLayoutPanel";
            this.m_Common_TableLayoutPanel.RowCount = 2;
            this.m_Common_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Common_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Common_TableLayoutPanel.Size = new System.Drawing.Size(760, 85);
            this.m_Common_TableLayoutPanel.TabIndex = 0;
            // 
            // m_AccessPointsDetection_Label
            // 
            this.m_AccessPointsDetection_Label.AutoSize = true;
            this.m_Common_TableLayoutPanel.SetColumnSpan(this.m_AccessPointsDetection_Label, 2);
            this.m_AccessPointsDetection_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_AccessPointsDetection_Label.Location = new System.Drawing.Point(10, 10);
            this.m_AccessPointsDetection_Label.Margin = new System.Windows.Forms.Padding(10, 10, 10, 5);
            this.m_AccessPointsDetection_Label.Name = "m_AccessPointsDetection_Label";
            this.m_AccessPointsDetection_Label.Size = new System.Drawing.Size(740, 15);
            this.m_AccessPointsDetection_Label.TabIndex = 0;
            this.m_AccessPointsDetection_Label.Text = "AP detection proximity:";
            // 
            // m_AccessPointsDetectionValue_Label
            // 
            this.m_AccessPointsDetectionValue_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_AccessPointsDetectionValue_Label.Location = new System.Drawing.Point(655, 35);
            this.m_AccessPointsDetectionValue_Label.Margin = new System.Windows.Forms.Padding(5);
            this.m_AccessPointsDetectionValue_Label.Name = "m_AccessPointsDetectionValue_Label";
            this.m_AccessPointsDetectionValue_Label.Size = new System.Drawing.Size(100, 45);
            this.m_AccessPointsDetectionValue_Label.TabIndex = 2;
            this.m_AccessPointsDetectionValue_Label.Text = "0 dBm";
            this.m_AccessPointsDetectionValue_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_AccessPointsDetection_TrackBar
            // 
            this.m_AccessPointsDetection_TrackBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_AccessPointsDetection_TrackBar.Location = new System.Drawing.Point(5, 35);
            this.m_AccessPointsDetection_TrackBar.Margin = new System.Windows.Forms.Padding(5);
            this.m_AccessPointsDetection_TrackBar.Maximum = 100;
            this.m_AccessPointsDetection_TrackBar.Name = "m_AccessPointsDetection_TrackBar";
            this.m_AccessPointsDetection_TrackBar.Size = new System.Drawing.Size(640, 45);
            this.m_AccessPointsDetection_TrackBar.TabIndex = 1;
            this.m_AccessPointsDetection_TrackBar.TickFrequency = 10;
            this.m_AccessPointsDetection_TrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.m_AccessPointsDetection_TrackBar.ValueFixed += new System.EventHandler(this.AccessPointsDetection_TrackBar_ValueFixed);
            this.m_AccessPointsDetection_TrackBar.ValueChanged += new System.EventHandler(this.AccessPointsDetection_TrackBar_ValueChanged);
            // 
            // m_Heatmap_GroupBox
            // 
            this.m_Heatmap_GroupBox.Controls.Add(this.m_Heatmap_TableLayoutPanel);
            this.m_Heatmap_GroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Heatmap_GroupBox.Location = new System.Drawing.Point(0, 121);
            this.m_Heatmap_GroupBox.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.m_Heatmap_GroupBox.Name = "m_Heatmap_GroupBox";
            this.m_Heatmap_GroupBox.Padding = new System.Windows.Forms.Padding(5);
            this.m_Heatmap_GroupBox.Size = new System.Drawing.Size(770, 304);
            this.m_Heatmap_GroupBox.TabIndex = 3;
            this.m_Heatmap_GroupBox.TabStop = false;
            this.m_Heatmap_GroupBox.Text = "Heatmap settings";
            // 
            // m_Heatmap_TableLayoutPanel
            // 
            this.m_Heatmap_TableLayoutPanel.ColumnCount = 2;
            this.m_Heatmap_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_Heatmap_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_Heatmap_TableLayoutPanel.Controls.Add(this.m_Heatmap_Label, 0, 0);
            this.m_Heatmap_TableLayoutPanel.Controls.Add(this.m_Heatmap_Button, 0, 1);
            this.m_Heatmap_TableLayoutPanel.Controls.Add(this.m_FirstParam_Label, 0, 2);
            this.m_Heatmap_TableLayoutPanel.Controls.Add(this.m_FirstParamValue_Label, 1, 3);
            this.m_Heatmap_TableLayoutPanel.Controls.Add(this.m_SecondParam_TrackBar, 0, 5);
            this.m_Heatmap_TableLayoutPanel.Controls.Add(this.m_SecondParamValue_Label, 1, 5);
            this.m_Heatmap_TableLayoutPanel.Controls.Add(this.m_FirstParam_TrackBar, 0, 3);
            this.m_Heatmap_TableLayoutPanel.Controls.Add(this.m_SecondParam_Label, 0, 4);
            this.m_Heatmap_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Heatmap_TableLayoutPanel.Location = new System.Drawing.Point(5, 21);
            this.m_Heatmap_TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_Heatmap_TableLayoutPanel.Name = "m_Heatmap_TableLayoutPanel";
            this.m_Heatmap_TableLayoutPanel.RowCount = 7;
            this.m_Heatmap_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Heatmap_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Heatmap_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Heatmap_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Heatmap_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Heatmap_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_Heatmap_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_Heatmap_TableLayoutPanel.Size = new System.Drawing.Size(760, 278);
            this.m_Heatmap_TableLayoutPanel.TabIndex = 0;
            // 
            // m_FirstParam_Label
            // 
            this.m_FirstParam_Label.AutoSize = true;
            this.m_Heatmap_TableLayoutPanel.SetColumnSpan(this.m_FirstParam_Label, 2);
            this.m_FirstParam_Label.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_FirstParam_Label.Location = new System.Drawing.Point(10, 90);
            this.m_FirstParam_Label.Margin = new System.Windows.Forms.Padding(10, 10, 10, 5);
            this.m_FirstParam_Label.Name = "m_FirstParam_Label";
            this.m_FirstParam_Label.Size = new System.Drawing.Size(740, 15);
            this.m_FirstParam_Label.TabIndex = 0;
            this.m_FirstParam_Label.Text = "Min:";
            // 
            // m_FirstParamValue_Label
            // 
            this.m_FirstParamValue_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_FirstParamValue_Label.Location = new System.Drawing.Point(655, 115);
            this.m_FirstParamValue_Label.Margin = new System.Windows.Forms.Padding(5);
            this.m_FirstParamValue_Label.Name = "m_FirstParamValue_Label";
            this.m_FirstParamValue_Label.Size = new System.Drawing.Size(100, 45);
            this.m_FirstParamValue_Label.TabIndex = 2;
            this.m_FirstParamValue_Label.Text = "0 dBm";
            this.m_FirstParamValue_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_SecondParam_TrackBar
            // 
            this.m_SecondParam_TrackBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SecondParam_TrackBar.Location = new System.Drawing.Point(5, 200);
            this.m_SecondParam_TrackBar.Margin = new System.Windows.Forms.Padding(5);
            this.m_SecondParam_TrackBar.Maximum = 100;
            this.m_SecondParam_TrackBar.Name = "m_SecondParam_TrackBar";
            this.m_SecondParam_TrackBar.Size = new System.Drawing.Size(640, 45);
            this.m_SecondParam_TrackBar.TabIndex = 4;
            this.m_SecondParam_TrackBar.TickFrequency = 10;
            this.m_SecondParam_TrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.m_SecondParam_TrackBar.Value = 100;
            this.m_SecondParam_TrackBar.ValueFixed += new System.EventHandler(this.SecondParam_TrackBar_ValueFixed);
            this.m_SecondParam_TrackBar.ValueChanged += new System.EventHandler(this.SecondParam_TrackBar_ValueChanged);
            // 
            // m_SecondParamValue_Label
            // 
            this.m_SecondParamValue_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SecondParamValue_Label.Location = new System.Drawing.Point(655, 200);
            this.m_SecondParamValue_Label.Margin = new System.Windows.Forms.Padding(5);
            this.m_SecondParamValue_Label.Name = "m_SecondParamValue_Label";
            this.m_SecondParamValue_Label.Size = new System.Drawing.Size(100, 45);
            this.m_SecondParamValue_Label.TabIndex = 5;
            this.m_SecondParamValue_Label.Text = "0 dBm";
            this.m_SecondParamValue_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_FirstParam_TrackBar
            // 
            this.m_FirstParam_TrackBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_FirstParam_TrackBar.Location = new System.Drawing.Point(5, 115);
            this.m_FirstParam_TrackBar.Margin = new System.Windows.Forms.Padding(5);
            this.m_FirstParam_TrackBar.Maximum = 100;
            this.m_FirstParam_TrackBar.Name = "m_FirstParam_TrackBar";
            this.m_FirstParam_TrackBar.Size = new System.Drawing.Size(640, 45);
            this.m_FirstParam_TrackBar.TabIndex = 1;
            this.m_FirstParam_TrackBar.TickFrequency = 10;
            this.m_FirstParam_TrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.m_FirstParam_TrackBar.ValueFixed += new System.EventHandler(this.FirstParam_TrackBar_ValueFixed);
            this.m_FirstParam_TrackBar.ValueChanged += new System.EventHandler(this.FirstParam_TrackBar_ValueChanged);
            // 
            // m_SecondParam_Label
            // 
            this.m_SecondParam_Label.AutoSize = true;
            this.m_Heatmap_TableLayoutPanel.SetColumnSpan(this.m_SecondParam_Label, 2);
            this.m_SecondParam_Label.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_SecondParam_Label.Location = new System.Drawing.Point(10, 175);
            this.m_SecondParam_Label.Margin = new System.Windows.Forms.Padding(10, 10, 10, 5);
            this.m_SecondParam_Label.Name = "m_SecondParam_Label";
            this.m_SecondParam_Label.Size = new System.Drawing.Size(740, 15);
            this.m_SecondParam_Label.TabIndex = 3;
            this.m_SecondParam_Label.Text = "Max:";
            // 
            // HeatmapUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "HeatmapUserControl";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(780, 480);
            this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_InnerLayout_TableLayoutPanel.PerformLayout();
            this.m_Heatmap_ContextMenuStrip.ResumeLayout(false);
            this.m_Common_GroupBox.ResumeLayout(false);
            this.m_Common_GroupBox.PerformLayout();
            this.m_Common_TableLayoutPanel.ResumeLayout(false);
            this.m_Common_TableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_AccessPointsDetection_TrackBar)).EndInit();
            this.m_Heatmap_GroupBox.ResumeLayout(false);
            this.m_Heatmap_TableLayoutPanel.ResumeLayout(false);
            this.m_Heatmap_TableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_SecondParam_TrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_FirstParam_TrackBar)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
