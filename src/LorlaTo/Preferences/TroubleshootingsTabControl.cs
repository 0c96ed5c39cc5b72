/*
 * Edits the critical and acceptable heatmap thresholds for four views (RSSI, SIR, download and
 * upload speed) stored in AppSettings. The combo box picks the view, and its SelectedIndexChanged
 * handler maps the two stored values onto two 0..100 sliders through SetValueIntoTrackBar. While a
 * slider moves, its ValueChanged handler keeps critical below acceptable and shows the value read
 * back through GetValueFromTrackBar. Its ValueFixed handler writes that value into the setting and
 * saves. Every handler reads the combo's SelectedIndex to choose the view, and Reload, called by
 * the constructor and by Reset, brings the combo back to the RSSI view.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using LorlaTo.Localization;
using LorlaTo.Properties;



namespace LorlaTo.Preferences
{
    /**
     * @ingroup gui_pref_vis
     * @brief Preferences UserControl - Troubleshootings Tab
     */
    public class TroubleshootingsTabControl : UserControl
    {
        /// <summary>
        /// Display names for the views. Their order is the combo index that every switch below maps
        /// to RSSI (0), SIR (1), download (2) and upload (3).
        /// </summary>
        private List<string> m_VisualizationList;

        /// <summary>
        /// InitializeComponent never assigns this field, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel                 m_InnerLayout_TableLayoutPanel;
        private ComboBox                         m_VisualizationType_ComboBox;
        private LorlaTo.Controls.Label           m_VisualizationType_Label;
        private LorlaTo.Controls.Label           m_FirstParam_Label;
        /// <summary>
        /// Critical slider, on the designer's 0..100 range.
        /// </summary>
        private LorlaTo.Controls.TrackBar        m_FirstParam_TrackBar;
        private LorlaTo.Controls.Label           m_SecondParam_Label;
        /// <summary>
        /// Acceptable slider, also 0..100. The designer starts it at 100 while the critical slider
        /// starts at 0.
        /// </summary>
        private LorlaTo.Controls.TrackBar        m_SecondParam_TrackBar;
        private LorlaTo.Controls.Button          m_Reset_Button;
        /// <summary>
        /// Shows the critical value with its unit. Both value labels are rewritten by the view
        /// switch and by the ValueChanged handlers.
        /// </summary>
        private LorlaTo.Controls.Label           m_FirstParamValue_Label;
        private LorlaTo.Controls.Label           m_SecondParamValue_Label;
        private GroupBox                         m_Visualization_GroupBox;
        private TableLayoutPanel                 m_Visualization_TableLayoutPanel;



        /** Default Constructor. */
        public TroubleshootingsTabControl()
        {
            // Filled before InitializeComponent, yet it reaches the combo box only after the
            // designer items have been built.
            m_VisualizationList                      = new List<string>(4) {   Lang.PREF_TRSH_CMB_LOW_RSSI,
                                                                               Lang.PREF_TRSH_CMB_OVERLAPPING_CHANNELS,
                                                                               Lang.PREF_TRSH_CMB_LOW_DOWNLOAD_SPEED,
                                                                               Lang.PREF_TRSH_CMB_LOW_UPLOAD_SPEED };

            // Creates every control and attaches the handlers. The localized texts below must
            // follow it, because the control fields are null until it runs.
            InitializeComponent();

            // Replaces the English texts the designer set.
            m_VisualizationType_Label.Text           = Lang.PREF_TRSH_VISUALIZATION_TYPE;
            m_Visualization_GroupBox.Text            = Lang.PREF_TRSH_VISUALIZATION_SETTINGS;
            m_Reset_Button.Text                      = Lang.PREF_TRSH_BTN_RESET;

            // Drops the English names the designer added, so the localized list is the only item
            // set and its order matches the switch cases.
            m_VisualizationType_ComboBox.Items.Clear();
            // Items added here raise no SelectedIndexChanged, so no thresholds are loaded until
            // Reload runs.
            m_VisualizationType_ComboBox.Items.AddRange(m_VisualizationList.ToArray());

            // After the refill no item is selected, so Reload takes its else branch. Selecting
            // index 0 then loads the RSSI values through the SelectedIndexChanged handler.
            Reload();
        }



        /// <summary>
        /// Shows the RSSI view with its stored thresholds. When index 0 is already selected,
        /// assigning it again would raise no SelectedIndexChanged, so that case loads the values
        /// directly. Otherwise selecting index 0 lets the handler do it.
        /// </summary>
        public void Reload()
        {
            // SelectedIndex is -1 when the combo has no selection, as it is right after the refill
            // in the constructor.
            if (m_VisualizationType_ComboBox.SelectedIndex == 0)
            {
                // Same steps as case 0 of the SelectedIndexChanged handler. A change to either
                // copy has to be made in both, or the two paths into the RSSI view will differ.
                m_SecondParam_TrackBar.Value         = m_SecondParam_TrackBar.Maximum;
                m_FirstParam_Label.Text              = Lang.PREF_TRSH_CRITICAL_RSSI;
                // The stored default of -70 dBm gives position 100 * 26 / 86 = 30.
                SetValueIntoTrackBar(m_FirstParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapLowRssiCritical);
                m_FirstParamValue_Label.Text         = string.Format(Lang.PREF_TRSH_VALUE_FORMAT, (int)AppSettings.Default.HeatmapLowRssiCritical, Lang.GLOB_DBM);

                m_SecondParam_Label.Text             = Lang.PREF_TRSH_ACCEPTABLE_RSSI;
                // The stored default of -40 dBm gives 100 * 56 / 86 = 65, which is above the
                // critical position, as the slider rule needs.
                SetValueIntoTrackBar(m_SecondParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapLowRssiAcceptable);
                m_SecondParamValue_Label.Text        = string.Format(Lang.PREF_TRSH_VALUE_FORMAT, (int)AppSettings.Default.HeatmapLowRssiAcceptable, Lang.GLOB_DBM);
            }
            else
            {
                // Assigning a new index raises SelectedIndexChanged, and its handler then loads
                // the RSSI values.
                m_VisualizationType_ComboBox.SelectedIndex = 0;
            }
        }



        /// <summary>
        /// Maps a setting in min..max onto the slider's Minimum..Maximum. The long cast keeps the
        /// product from overflowing int for the 0..1,000,000,000 ranges, since 100 * 1,000,000,000
        /// needs 64 bits. Integer division truncates: -70 dBm in -96..-10 on a 0..100 slider gives
        /// 100 * 26 / 86 = 30. max must differ from min.
        /// </summary>
        private void SetValueIntoTrackBar(TrackBar control, int min, int max, int value)
        {
            control.Value                            = (int)(control.Minimum + (control.Maximum - control.Minimum) * ((long)value - min) / (max - min));
        }
        /// <summary>
        /// Inverse of SetValueIntoTrackBar, and lossy: position 30 in -96..-10 gives -96 + 86 * 30
        /// / 100 = -71, not the -70 that produced it. Maximum must differ from Minimum.
        /// </summary>
        private int GetValueFromTrackBar(TrackBar control, int min, int max)
        {
            // The product can reach 1,000,000,000 * 100 for the speed views, so the long cast is
            // needed here as well. The result stays between min and max, so it fits back into int.
            return (int)(min + (max - min) * ((long)control.Value - control.Minimum) / (control.Maximum - control.Minimum));
        }



        #region Methods. Events. Async.

        //
        // Events


        // on select visualization type
        private void VisualizationType_ComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The acceptable slider is parked at its maximum first, so its position from the
            // previous view cannot hold the critical slider down while the new values are set.
            m_SecondParam_TrackBar.Value             = m_SecondParam_TrackBar.Maximum;

            // Index -1 and any other unknown index fall through to the RSSI case.
            switch (((ComboBox)sender).SelectedIndex)
            {
                // RSSI
                case 0:
                default:
                {
                    m_FirstParam_Label.Text          = Lang.PREF_TRSH_CRITICAL_RSSI;
                    // Setting a slider can raise its ValueChanged handler, which rewrites the
                    // value label from the rounded position. The label is written afterwards so it
                    // shows the stored setting.
                    SetValueIntoTrackBar(m_FirstParam_TrackBar,  -96, -10, (int)AppSettings.Default.HeatmapLowRssiCritical);
                    m_FirstParamValue_Label.Text     = string.Format(Lang.PREF_TRSH_VALUE_FORMAT, (int)AppSettings.Default.HeatmapLowRssiCritical, Lang.GLOB_DBM);

                    m_SecondParam_Label.Text         = Lang.PREF_TRSH_ACCEPTABLE_RSSI;
                    SetValueIntoTrackBar(m_SecondParam_TrackBar, -96, -10, (int)AppSettings.Default.HeatmapLowRssiAcceptable);
                    m_SecondParamValue_Label.Text    = string.Format(Lang.PREF_TRSH_VALUE_FORMAT, (int)AppSettings.Default.HeatmapLowRssiAcceptable, Lang.GLOB_DBM);
                } break;

                // SIR
                case 1:
                {
                    m_FirstParam_Label.Text          = Lang.PREF_TRSH_CRITICAL_SIR;
                    // SIR covers 192 dB over 100 steps, so each step is 1.92 dB. The reset value
                    // of 10 dB gives 100 * 106 / 192 = 55.
                    SetValueIntoTrackBar(m_FirstParam_TrackBar,  -96, 96, (int)AppSettings.Default.HeatmapLowSirCritical);
                    m_FirstParamValue_Label.Text     = string.Format(Lang.PREF_TRSH_VALUE_FORMAT, (int)AppSettings.Default.HeatmapLowSirCritical, Lang.GLOB_DB);

                    m_SecondParam_Label.Text         = Lang.PREF_TRSH_ACCEPTABLE_SIR;
                    // The reset value of 40 dB gives 100 * 136 / 192 = 70, above the critical 55.
                    SetValueIntoTrackBar(m_SecondParam_TrackBar, -96, 96, (int)AppSettings.Default.HeatmapLowSirAcceptable);
                    m_SecondParamValue_Label.Text    = string.Format(Lang.PREF_TRSH_VALUE_FORMAT, (int)AppSettings.Default.HeatmapLowSirAcceptable, Lang.GLOB_DB);
                } break;

                // Download
                case 2:
                {
                    m_FirstParam_Label.Text          = Lang.PREF_TRSH_CRITICAL_DOWNLOAD_SPEED;
                    // With a 0..100 slider each step is 10,000,000 bps, so the 1,000,000 bps
                    // default sits at position 0.
                    SetValueIntoTrackBar(m_FirstParam_TrackBar, 0, 1000000000, (int)(AppSettings.Default.HeatmapLowDownloadCritical * 1000000));
                    // The setting is in Mbps, as the label shows it.
                    m_FirstParamValue_Label.Text     = string.Format(Lang.PREF_TRSH_VALUE_FORMAT, AppSettings.Default.HeatmapLowDownloadCritical, Lang.GLOB_MBPS);

                    m_SecondParam_Label.Text         = Lang.PREF_TRSH_ACCEPTABLE_DOWNLOAD_SPEED;
                    // The 10 Mbps reset value gives 10,000,000 bps, which is position 1, one step
                    // above the critical position 0.
                    SetValueIntoTrackBar(m_SecondParam_TrackBar, 0, 1000000000, (int)(AppSettings.Default.HeatmapLowDownloadAcceptable * 1000000));
                    m_SecondParamValue_Label.Text    = string.Format(Lang.PREF_TRSH_VALUE_FORMAT, AppSettings.Default.HeatmapLowDownloadAcceptable, Lang.GLOB_MBPS);
                } break;

                // Upload
                case 3:
                {
                    m_FirstParam_Label.Text          = Lang.PREF_TRSH_CRITICAL_UPLOAD_SPEED;
                    // Upload uses the same bps scaling and slider range as download.
                    SetValueIntoTrackBar(m_FirstParam_TrackBar, 0, 1000000000, (int)(AppSettings.Default.HeatmapLowUploadCritical * 1000000));
                    m_FirstParamValue_Label.Text     = string.Format(Lang.PREF_TRSH_VALUE_FORMAT, AppSettings.Default.HeatmapLowUploadCritical, Lang.GLOB_MBPS);

                    m_SecondParam_Label.Text         = Lang.PREF_TRSH_ACCEPTABLE_UPLOAD_SPEED;
                    SetValueIntoTrackBar(m_SecondParam_TrackBar, 0, 1000000000, (int)(AppSettings.Default.HeatmapLowUploadAcceptable * 1000000));
                    m_SecondParamValue_Label.Text    = string.Format(Lang.PREF_TRSH_VALUE_FORMAT, AppSettings.Default.HeatmapLowUploadAcceptable, Lang.GLOB_MBPS);
                } break;
            }
        }



        //
        // Events. First Param


        // on changing first [critical] param
        private void FirstParam_TrackBar_ValueChanged(object sender, System.EventArgs e)
        {
            // Only the label follows the slider here. The setting is stored when ValueFixed is
            // raised.
            var trackBar                             = (TrackBar)sender;

            // Keeps the critical slider at least one step below the acceptable one, so critical
            // never reaches or passes acceptable.
            if (m_SecondParam_TrackBar.Visible)
            {
                // With the acceptable slider at 65, the critical slider is capped at 64.
                int secondParamMin                   = m_SecondParam_TrackBar.Value - 1;
                if (secondParamMin < trackBar.Value)
                {
                    // Assigning Value inside this handler raises ValueChanged again. The nested
                    // call sees a value that already satisfies the rule and writes the label, and
                    // this outer call then writes the same label again.
                    trackBar.Value                   = secondParamMin;
                }
            }

            // Every branch of the switch assigns both paramType and paramValue before the label is
            // written.
            var  paramType                           = "";
            int paramValue;

            // The view comes from the combo box rather than from the slider, so both sliders are
            // always read with the ranges of the same view.
            switch (m_VisualizationType_ComboBox.SelectedIndex)
            {
                // RSSI
                case 0:
                default:
                {
                    paramType                        = Lang.GLOB_DBM;
                    // Position 30 reads back as -96 + 86 * 30 / 100 = -71 dBm.
                    paramValue                       = GetValueFromTrackBar(trackBar,  -96, -10);
                } break;

                // SIR
                case 1:
                {
                    paramType                        = Lang.GLOB_DB;
                    paramValue                       = GetValueFromTrackBar(trackBar,  -96, 96);
                } break;

                // Download
                case 2:
                {
                    paramType                        = Lang.GLOB_MBPS;
                    // Position 35 gives 350,000,000 bps, displayed as 350 Mbps.
                    paramValue                       = GetValueFromTrackBar(trackBar, 0, 1000000000) / 1000000;
                } break;

                // Upload
                case 3:
                {
                    paramType                        = Lang.GLOB_MBPS;
                    // Integer division drops fractions, so a 0.5 Mbps step would show as 0. On a
                    // 0..100 slider every position is a whole number of Mbps.
                    paramValue                       = GetValueFromTrackBar(trackBar, 0, 1000000000) / 1000000;
                } break;
            }

            m_FirstParamValue_Label.Text         = string.Format(Lang.PREF_TRSH_VALUE_FORMAT, paramValue, paramType);
        }


        // on fix value in first [critical] param
        private void FirstParam_TrackBar_ValueFixed(object sender, System.EventArgs e)
        {
            // Stores the released position in the setting of the selected view. Values pass
            // through GetValueFromTrackBar, so they land on slider steps.
            var trackBar                             = (TrackBar)sender;

            // Unknown indexes, -1 included, fall to the RSSI setting, as in the ValueChanged
            // handler.
            switch (m_VisualizationType_ComboBox.SelectedIndex)
            {
                // RSSI
                case 0: default: AppSettings.Default.HeatmapLowRssiCritical = GetValueFromTrackBar(trackBar, -96, -10); break;
                // SIR
                case 1: AppSettings.Default.HeatmapLowSirCritical = GetValueFromTrackBar(trackBar, -96, 96); break;
                // Download
                case 2: AppSettings.Default.HeatmapLowDownloadCritical = GetValueFromTrackBar(trackBar, 0, 1000000000) / 1000000.0; break;
                // Upload
                case 3: AppSettings.Default.HeatmapLowUploadCritical = GetValueFromTrackBar(trackBar, 0, 1000000000) / 1000000.0; break;
            }

            // Each release is written at once rather than when the tab is left.
            Settings.Default.Save();
        }



        //
        // Events. Second Param


        // on changing second [acceptable] param
        private void SecondParam_TrackBar_ValueChanged(object sender, System.EventArgs e)
        {
            // The same slider raises both ValueChanged and ValueFixed, and each handler casts the
            // sender back to TrackBar.
            var trackBar                             = (TrackBar)sender;

            // Visible is false while the control or its parent is hidden, and the clamp is skipped
            // then.
            if (m_FirstParam_TrackBar.Visible)
            {
                // Mirror of the first slider's rule: acceptable stays at least one step above
                // critical. The variable here is a lower bound for this slider.
                int secondParamMin                   = m_FirstParam_TrackBar.Value + 1;
                // With the critical slider at 30, the acceptable slider cannot go below 31.
                if (trackBar.Value < secondParamMin)
                {
                    // As in the first handler, this assignment raises ValueChanged again before
                    // the label below is written.
                    trackBar.Value                   = secondParamMin;
                }
            }

            var  paramType                           = "";
            int paramValue;

            // Uses the same view mapping as FirstParam_TrackBar_ValueChanged, so the two value
            // labels always show the same unit.
            switch (m_VisualizationType_ComboBox.SelectedIndex)
            {
                // RSSI
                case 0:
                default:
                {
                    paramType                        = Lang.GLOB_DBM;
                    // Position 65 reads back as -96 + 86 * 65 / 100 = -41 dBm. A stored -40
                    // therefore turns into -41 once the slider is released without moving.
                    paramValue                       = GetValueFromTrackBar(trackBar,  -96, -10);
                } break;

                // SIR
                case 1:
                {
                    paramType                        = Lang.GLOB_DB;
                    paramValue                       = GetValueFromTrackBar(trackBar,  -96, 96);
                } break;

                // Download
                case 2:
                {
                    paramType                        = Lang.GLOB_MBPS;
                    // Position 1 reads back as 10,000,000 bps and is shown as 10 Mbps.
                    paramValue                       = GetValueFromTrackBar(trackBar, 0, 1000000000) / 1000000;
                } break;

                // Upload
                case 3:
                {
                    paramType                        = Lang.GLOB_MBPS;
                    paramValue                       = GetValueFromTrackBar(trackBar, 0, 1000000000) / 1000000;
                } break;
            }

            m_SecondParamValue_Label.Text        = string.Format(Lang.PREF_TRSH_VALUE_FORMAT, paramValue, paramType);
        }


        // on fix value in second [acceptable] param
        private void SecondParam_TrackBar_ValueFixed(object sender, System.EventArgs e)
        {
            // The stored value is read from the slider position, so it depends on the clamp
            // applied in ValueChanged.
            var trackBar                             = (TrackBar)sender;

            // Each case writes only the acceptable setting of its own view and leaves the other
            // three views untouched.
            switch (m_VisualizationType_ComboBox.SelectedIndex)
            {
                // RSSI
                case 0: default: AppSettings.Default.HeatmapLowRssiAcceptable = GetValueFromTrackBar(trackBar, -96, -10); break;
                // SIR
                case 1: AppSettings.Default.HeatmapLowSirAcceptable = GetValueFromTrackBar(trackBar, -96, 96); break;
                // Download
                case 2: AppSettings.Default.HeatmapLowDownloadAcceptable = GetValueFromTrackBar(trackBar, 0, 1000000000) / 1000000.0; break;
                // Upload
                case 3: AppSettings.Default.HeatmapLowUploadAcceptable = GetValueFromTrackBar(trackBar, 0, 1000000000) / 1000000.0; break;
            }

            // Saves the setting at once, in the same way as the critical slider's ValueFixed
            // handler.
            Settings.Default.Save();
        }



        //
        // Event. Reset Button
        //

        private void Reset_Button_Click(object sender, System.EventArgs e)
        {
            // Restores all four views, not only the one shown. Each critical value stays below its
            // acceptable one: -70 < -40 dBm, 10 < 40 dB, 1 < 10 Mbps.
            AppSettings.Default.HeatmapLowRssiCritical        = -70;
            // -40 dBm sits at slider position 65, above the 30 of -70 dBm.
            AppSettings.Default.HeatmapLowRssiAcceptable      = -40;

            // On the SIR slider these sit at positions 55 and 70.
            AppSettings.Default.HeatmapLowSirCritical         =  10;
            AppSettings.Default.HeatmapLowSirAcceptable       =  40;

            // 1 Mbps maps to position 0 and 10 Mbps to position 1, one step apart.
            AppSettings.Default.HeatmapLowDownloadCritical    =   1;
            AppSettings.Default.HeatmapLowDownloadAcceptable  =  10;

            // Same values as download, so upload starts with the same slider positions.
            AppSettings.Default.HeatmapLowUploadCritical      =   1;
            AppSettings.Default.HeatmapLowUploadAcceptable    =  10;

            // A single Save covers all eight values.
            Settings.Default.Save();

            // Reload switches the combo back to the signal-level view when another is selected.
            Reload();
        }

        #endregion



        #region Component Designer generated code

        /// <summary>
        /// Child controls are disposed by the base UserControl, since components stays null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The check keeps the finalizer path, where disposing is false, from touching managed
            // objects.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Sets both sliders to the 0..100 range that every position example in this class relies
        /// on. It also adds English combo items, which the constructor replaces with the localized
        /// list. The combo's DropDownList style limits selection to those items, so the index is -1
        /// or 0..3. SelectedIndexChanged is attached after the items are added, and the same order
        /// holds for each slider's ValueChanged after its Value is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_InnerLayout_TableLayoutPanel = new TableLayoutPanel();
            this.m_VisualizationType_ComboBox = new ComboBox();
            this.m_VisualizationType_Label = new LorlaTo.Controls.Label();
            this.m_Reset_Button = new LorlaTo.Controls.Button();
            this.m_Visualization_GroupBox = new GroupBox();
            this.m_Visualization_TableLayoutPanel = new TableLayoutPanel();
            this.m_FirstParam_Label = new LorlaTo.Controls.Label();
            this.m_FirstParam_TrackBar = new LorlaTo.Controls.TrackBar();
            this.m_SecondParam_TrackBar = new LorlaTo.Controls.TrackBar();
            this.m_SecondParamValue_Label = new LorlaTo.Controls.Label();
            this.m_SecondParam_Label = new LorlaTo.Controls.Label();
            this.m_FirstParamValue_Label = new LorlaTo.Controls.Label();
            this.m_InnerLayout_TableLayoutPanel.SuspendLayout();
            this.m_Visualization_GroupBox.SuspendLayout();
            this.m_Visualization_TableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_FirstParam_TrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_SecondParam_TrackBar)).BeginInit();
            this.SuspendLayout();
            //
            // m_InnerLayout_TableLayoutPanel
            //
            this.m_InnerLayout_TableLayoutPanel.ColumnCount = 1;
            this.m_InnerLayout_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_VisualizationType_ComboBox, 0, 1);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_VisualizationType_Label, 0, 0);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Reset_Button, 0, 4);
            this.m_InnerLayout_TableLayoutPanel.Controls.Add(this.m_Visualization_GroupBox, 0, 2);
            this.m_InnerLayout_TableLayoutPanel.Dock = DockStyle.Fill;
            this.m_InnerLayout_TableLayoutPanel.Location = new Point(20, 20);
            this.m_InnerLayout_TableLayoutPanel.Name = "m_InnerLayout_TableLayoutPanel";
            this.m_InnerLayout_TableLayoutPanel.RowCount = 5;
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.m_InnerLayout_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_InnerLayout_TableLayoutPanel.Size = new Size(560, 340);
            this.m_InnerLayout_TableLayoutPanel.TabIndex = 0;
            //
            // m_VisualizationType_ComboBox
            //
            this.m_VisualizationType_ComboBox.BackColor = Color.White;
            this.m_VisualizationType_ComboBox.Dock = DockStyle.Left;
            this.m_VisualizationType_ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_VisualizationType_ComboBox.ForeColor = Color.Black;
            this.m_VisualizationType_ComboBox.FormattingEnabled = true;
            this.m_VisualizationType_ComboBox.Items.AddRange(new object[] {
                "Low signal level",
                "Overlapping channels (SIR)",
                "Low download rate",
                "Low upload rate"});
            this.m_VisualizationType_ComboBox.Location = new Point(5, 30);
            this.m_VisualizationType_ComboBox.Margin = new Padding(5, 5, 5, 15);
            this.m_VisualizationType_ComboBox.Name = "m_VisualizationType_ComboBox";
            this.m_VisualizationType_ComboBox.Size = new Size(300, 23);
            this.m_VisualizationType_ComboBox.TabIndex = 1;
            this.m_VisualizationType_ComboBox.SelectedIndexChanged += new System.EventHandler(this.VisualizationType_ComboBox_SelectedIndexChanged);
            //
            // m_VisualizationType_Label
            //
            this.m_VisualizationType_Label.AutoSize = true;
            this.m_VisualizationType_Label.Dock = DockStyle.Fill;
            this.m_VisualizationType_Label.Location = new Point(5, 5);
            this.m_VisualizationType_Label.Margin = new Padding(5);
            this.m_VisualizationType_Label.Name = "m_VisualizationType_Label";
            this.m_VisualizationType_Label.Size = new Size(550, 15);
            this.m_VisualizationType_Label.TabIndex = 0;
            this.m_VisualizationType_Label.Text = "Critical presets for:";
            //
            // m_Reset_Button
            //
            this.m_Reset_Button.BackColor = Color.FromArgb(235, 235, 235);
            this.m_Reset_Button.BackColorOnDisabled = Color.FromArgb(235, 235, 235);
            this.m_Reset_Button.BackColorOnFocus = Color.FromArgb(205, 220, 235);
            this.m_Reset_Button.BackColorOnMouseDown = Color.FromArgb(205, 230, 255);
            this.m_Reset_Button.BackColorOnMouseHover = Color.FromArgb(185, 210, 235);
            this.m_Reset_Button.BorderColor = Color.FromArgb(230, 230, 230);
            this.m_Reset_Button.BorderColorOnDisabled = Color.FromArgb(235, 235, 235);
            this.m_Reset_Button.BorderColorOnFocus = Color.FromArgb(185, 200, 215);
            this.m_Reset_Button.BorderColorOnFocusCues = Color.FromArgb(0, 50, 180);
            this.m_Reset_Button.BorderColorOnMouseDown = Color.FromArgb(200, 225, 250);
            this.m_Reset_Button.BorderColorOnMouseHover = Color.FromArgb(180, 205, 230);
            this.m_Reset_Button.Font = new Font("Segoe UI Semibold", 9F);
            this.m_Reset_Button.ForeColor = Color.Black;
            this.m_Reset_Button.ForeColorOnDisabled = Color.FromArgb(180, 180, 180);
            this.m_Reset_Button.ForeColorOnFocus = Color.FromArgb(0, 0, 0);
            this.m_Reset_Button.ForeColorOnMouseDown = Color.FromArgb(0, 0, 0);
            this.m_Reset_Button.ForeColorOnMouseHover = Color.FromArgb(0, 0, 0);
            this.m_Reset_Button.Location = new Point(5, 312);
            this.m_Reset_Button.Margin = new Padding(5);
            this.m_Reset_Button.Menu = null;
            this.m_Reset_Button.Name = "m_Reset_Button";
            this.m_Reset_Button.PictureTextSpace = 2;
            this.m_Reset_Button.Size = new Size(250, 23);
            this.m_Reset_Button.TabIndex = 3;
            this.m_Reset_Button.Text = "Reset all heatmap defaults settings";
            this.m_Reset_Button.Click += new System.EventHandler(this.Reset_Button_Click);
            //
            // m_Visualization_GroupBox
            //
            this.m_Visualization_GroupBox.AutoSize = true;
            this.m_Visualization_GroupBox.Controls.Add(this.m_Visualization_TableLayoutPanel);
            this.m_Visualization_GroupBox.Dock = DockStyle.Fill;
            this.m_Visualization_GroupBox.Location = new Point(3, 71);
            this.m_Visualization_GroupBox.Name = "m_Visualization_GroupBox";
            this.m_Visualization_GroupBox.Size = new Size(554, 178);
            this.m_Visualization_GroupBox.TabIndex = 2;
            this.m_Visualization_GroupBox.TabStop = false;
            this.m_Visualization_GroupBox.Text = "Critical presets";
            //
            // m_Visualization_TableLayoutPanel
            //
            this.m_Visualization_TableLayoutPanel.AutoSize = true;
            this.m_Visualization_TableLayoutPanel.ColumnCount = 2;
            this.m_Visualization_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.m_Visualization_TableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.m_Visualization_TableLayoutPanel.Controls.Add(this.m_FirstParam_Label, 0, 0);
            this.m_Visualization_TableLayoutPanel.Controls.Add(this.m_FirstParam_TrackBar, 0, 1);
            this.m_Visualization_TableLayoutPanel.Controls.Add(this.m_SecondParam_TrackBar, 0, 3);
            this.m_Visualization_TableLayoutPanel.Controls.Add(this.m_SecondParamValue_Label, 1, 3);
            this.m_Visualization_TableLayoutPanel.Controls.Add(this.m_SecondParam_Label, 0, 2);
            this.m_Visualization_TableLayoutPanel.Controls.Add(this.m_FirstParamValue_Label, 1, 1);
            this.m_Visualization_TableLayoutPanel.Dock = DockStyle.Fill;
            this.m_Visualization_TableLayoutPanel.Location = new Point(3, 19);
            this.m_Visualization_TableLayoutPanel.Margin = new Padding(0);
            this.m_Visualization_TableLayoutPanel.Name = "m_Visualization_TableLayoutPanel";
            this.m_Visualization_TableLayoutPanel.RowCount = 4;
            this.m_Visualization_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_Visualization_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_Visualization_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_Visualization_TableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_Visualization_TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.m_Visualization_TableLayoutPanel.Size = new Size(548, 156);
            this.m_Visualization_TableLayoutPanel.TabIndex = 0;
            //
            // m_FirstParam_Label
            //
            this.m_FirstParam_Label.AutoSize = true;
            this.m_Visualization_TableLayoutPanel.SetColumnSpan(this.m_FirstParam_Label, 2);
            this.m_FirstParam_Label.Dock = DockStyle.Fill;
            this.m_FirstParam_Label.Location = new Point(15, 5);
            this.m_FirstParam_Label.Margin = new Padding(15, 5, 15, 5);
            this.m_FirstParam_Label.Name = "m_FirstParam_Label";
            this.m_FirstParam_Label.Size = new Size(518, 15);
            this.m_FirstParam_Label.TabIndex = 0;
            this.m_FirstParam_Label.Text = "Min:";
            //
            // m_FirstParam_TrackBar
            //
            this.m_FirstParam_TrackBar.Dock = DockStyle.Fill;
            this.m_FirstParam_TrackBar.Location = new Point(15, 30);
            this.m_FirstParam_TrackBar.Margin = new Padding(15, 5, 5, 3);
            this.m_FirstParam_TrackBar.Maximum = 100;
            this.m_FirstParam_TrackBar.Name = "m_FirstParam_TrackBar";
            this.m_FirstParam_TrackBar.Size = new Size(408, 45);
            this.m_FirstParam_TrackBar.TabIndex = 1;
            this.m_FirstParam_TrackBar.TickFrequency = 25;
            this.m_FirstParam_TrackBar.TickStyle = TickStyle.Both;
            this.m_FirstParam_TrackBar.ValueFixed += new System.EventHandler(this.FirstParam_TrackBar_ValueFixed);
            this.m_FirstParam_TrackBar.ValueChanged += new System.EventHandler(this.FirstParam_TrackBar_ValueChanged);
            //
            // m_SecondParam_TrackBar
            //
            this.m_SecondParam_TrackBar.Dock = DockStyle.Fill;
            this.m_SecondParam_TrackBar.Location = new Point(15, 108);
            this.m_SecondParam_TrackBar.Margin = new Padding(15, 5, 5, 3);
            this.m_SecondParam_TrackBar.Maximum = 100;
            this.m_SecondParam_TrackBar.Name = "m_SecondParam_TrackBar";
            this.m_SecondParam_TrackBar.Size = new Size(408, 45);
            this.m_SecondParam_TrackBar.TabIndex = 4;
            this.m_SecondParam_TrackBar.TickFrequency = 25;
            this.m_SecondParam_TrackBar.TickStyle = TickStyle.Both;
            this.m_SecondParam_TrackBar.Value = 100;
            this.m_SecondParam_TrackBar.ValueFixed += new System.EventHandler(this.SecondParam_TrackBar_ValueFixed);
            this.m_SecondParam_TrackBar.ValueChanged += new System.EventHandler(this.SecondParam_TrackBar_ValueChanged);
            //
            // m_SecondParamValue_Label
            //
            this.m_SecondParamValue_Label.Dock = DockStyle.Fill;
            this.m_SecondParamValue_Label.Location = new Point(433, 106);
            this.m_SecondParamValue_Label.Margin = new Padding(5, 3, 15, 5);
            this.m_SecondParamValue_Label.Name = "m_SecondParamValue_Label";
            this.m_SecondParamValue_Label.Size = new Size(100, 45);
            this.m_SecondParamValue_Label.TabIndex = 5;
            this.m_SecondParamValue_Label.Text = "0 dBm";
            this.m_SecondParamValue_Label.TextAlign = ContentAlignment.MiddleLeft;
            //
            // m_SecondParam_Label
            //
            this.m_SecondParam_Label.AutoSize = true;
            this.m_Visualization_TableLayoutPanel.SetColumnSpan(this.m_SecondParam_Label, 2);
            this.m_SecondParam_Label.Dock = DockStyle.Fill;
            this.m_SecondParam_Label.Location = new Point(15, 83);
            this.m_SecondParam_Label.Margin = new Padding(15, 5, 15, 5);
            this.m_SecondParam_Label.Name = "m_SecondParam_Label";
            this.m_SecondParam_Label.Size = new Size(518, 15);
            this.m_SecondParam_Label.TabIndex = 3;
            this.m_SecondParam_Label.Text = "Max:";
            //
            // m_FirstParamValue_Label
            //
            this.m_FirstParamValue_Label.Dock = DockStyle.Fill;
            this.m_FirstParamValue_Label.Location = new Point(433, 28);
            this.m_FirstParamValue_Label.Margin = new Padding(5, 3, 15, 5);
            this.m_FirstParamValue_Label.Name = "m_FirstParamValue_Label";
            this.m_FirstParamValue_Label.Size = new Size(100, 45);
            this.m_FirstParamValue_Label.TabIndex = 2;
            this.m_FirstParamValue_Label.Text = "0 dBm";
            this.m_FirstParamValue_Label.TextAlign = ContentAlignment.MiddleLeft;
            //
            // TroubleshootingsTabControl
            //
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.Controls.Add(this.m_InnerLayout_TableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.ForeColor = Color.Black;
            this.MinimumSize = new Size(400, 380);
            this.Name = "TroubleshootingsTabControl";
            this.Padding = new Padding(20);
            this.Size = new Size(600, 380);
            this.m_InnerLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_InnerLayout_TableLayoutPanel.PerformLayout();
            this.m_Visualization_GroupBox.ResumeLayout(false);
            this.m_Visualization_GroupBox.PerformLayout();
            this.m_Visualization_TableLayoutPanel.ResumeLayout(false);
            this.m_Visualization_TableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_FirstParam_TrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_SecondParam_TrackBar)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
