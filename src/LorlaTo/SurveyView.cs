/*
 * Hosts the survey workspace: owns one ProjectManagement instance, shares it with the embedded
 * SurveyWorkView, and wires both objects' change events to this control. A four-state mode (Empty,
 * SurveySettings, Calibration, Work) decides which panels are visible, and every assignment to
 * ViewMode re-applies that layout through AdjustControlsFor. Creating, opening or loading a
 * project always starts with TryCloseProject, which may ask to save and can veto the switch. The
 * loaders hand their result to SetProject, which selects the first zone and snapshot and enters
 * Work mode. The constructor also scales tree and splitter sizes to screen DPI, sets localized
 * texts, and tags buttons and menu items with the unit, sample or visualization value they stand
 * for.
 */
namespace LorlaTo
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Linq;
    using System.ComponentModel;
    using System.Windows.Forms;
    using LorlaTo.Controls;
    using LorlaTo.Core;
    using LorlaTo.Core.Exceptions;
    using LorlaTo.Core.MapObjects;
    using LorlaTo.Core.Common;
    using LorlaTo.Core.Survey;
    using LorlaTo.Localization;
    using LorlaTo.Properties;
    using LorlaTo.Survey;
    using LorlaTo.Survey.Objects;
    using LorlaTo.Visual.Dialogs;
    using NSForms = LorlaTo.Visual;
    using NSEvent = LorlaTo.Core.Events;
    using LorlaTo.Visual.Controls;
    using System.ComponentModel.Design;
    using System.Text;

    /// <summary>
    /// Main survey (work) view
    /// </summary>
    public partial class SurveyView : UserControl
    {

        #region Type

        /// <summary>
        /// Indicates how view and networks behave themselfs.
        /// Views state machine is: Empty->(Settings)->Work
        /// </summary>
        public enum Mode
        {
            /// <summary>
            /// View behave like there is no any project, empty page offer to proceed to a work
            /// </summary>
            Empty,

            /// <summary>
            /// Survey settings takes user input
            /// </summary>
            SurveySettings,

            /// <summary>
            /// Calibration require user input
            /// </summary>
            Calibration,

            /// <summary>
            /// Work view, showing some additional UI and working with networks/snapshot bands
            /// </summary>
            Work,
        }


        /// <summary>
        /// Grouping types avaliable to show networks in the view
        /// </summary>
        public enum GroupingType
        {
            /// <summary>
            /// Only SSID.
            /// </summary>
            Ssid,

            /// <summary>
            /// SSID and BSSID.
            /// </summary>
            SsidWithBssid,
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Raised through OnHasSurveyChanged, which tolerates having no subscribers.
        /// </summary>
        public event EventHandler HasSurveyChanged;
        /// <summary>
        /// Raised by the CanExport setter, and only when the value actually changes.
        /// </summary>
        public event EventHandler CanExportChanged;
        /// <summary>
        /// Has no backing delegate here: add and remove go straight to
        /// SurveyWorkView.IsBusyChanged, so handlers receive whatever sender the work view passes,
        /// not this control.
        /// </summary>
        public event EventHandler IsWorkViewBusyChanged
        {
            add { SurveyWorkView.IsBusyChanged += value; }
            remove { SurveyWorkView.IsBusyChanged -= value; }
        }
        /// <summary>
        /// Forwards subscriptions to SurveyWorkView.ModeChanged in the same way; the constructor
        /// also attaches this control's own SurveyWorkView_ModeChanged to that event.
        /// </summary>
        public event EventHandler WorkModeChanged
        {
            add { SurveyWorkView.ModeChanged += value; }
            remove { SurveyWorkView.ModeChanged -= value; }
        }

        #endregion

        #region Fields

        // Supported projects
        private readonly ProjectManagement m_ProjectManagement;

        // Networks tree
        private GroupingType m_GroupingType;
        /// <summary>
        /// Current layout state; outside the constructor it is written only through the ViewMode
        /// setter, so that the visibility changes are applied together with it.
        /// </summary>
        private Mode m_ViewMode;
        /// <summary>
        /// Gates TryCloseProject: while false, closing returns true at once without a busy check or
        /// a save prompt.
        /// </summary>
        private bool m_HasSurvey;
        /// <summary>
        /// Backing value for CanExport; starts false in the constructor.
        /// </summary>
        private bool m_CanExport;

        #endregion

        #region Controls

        /// <summary>
        /// Designer-managed container for components such as the tooltip, context menus and the
        /// file dialog.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private LorlaTo.Controls.CustomSplitContainer splitContainer1;
        private LorlaTo.Controls.ToggleButton m_StopResume_Button;
        private LorlaTo.Controls.LorlaToTreeView NetworksTreeView;
        /// <summary>
        /// Public field, so callers can reach the work view directly; IsWorkViewBusy, WorkMode and
        /// the forwarding events all read from this instance.
        /// </summary>
        public SurveyWorkView SurveyWorkView;
        private LorlaTo.Controls.BorderedPanel footerPanel;
        private LorlaTo.Visual.Controls.ImageBox m_Legend_ImageBox;
        private LorlaTo.Visual.Controls.ImageButton m_OpenProject_Button;
        private LorlaTo.Visual.Controls.ImageButton m_Undo_Button;
        private LorlaTo.Controls.BorderedPanel footerPanelSurveySettings;
        private System.Windows.Forms.NumericUpDown m_CalibrationNumericUpDown;
        private LorlaTo.Controls.Label m_CalibrationLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private LorlaTo.Controls.BorderedPanel sidebarFooterPanel;
        private LorlaTo.Controls.BorderedPanel panelSidebarBackground;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private LorlaTo.Controls.BorderedPanel panelFooterBackground;
        private LorlaTo.Controls.BorderedPanel panelWorkSurveyBackground;
        private LorlaTo.Controls.ProgressView ProgressView;
        private LorlaTo.Controls.BorderedPanel sidebarFooterWorkView;
        private LorlaTo.Controls.Button m_ButtonViewSettings;
        private LorlaTo.Controls.Button buttonSidebarSettings;
        private LorlaTo.Controls.Label m_RecentProjects_Label;
        private LorlaTo.Visual.Controls.ImageButton m_SurveySettingsContinue_Button;
        private LorlaTo.Visual.Controls.ImageButton m_SurveySettingsBack_Button;
        private LorlaTo.Controls.Label m_ClickToScan_Label;
        private LorlaTo.Controls.Label m_NoNetworks_Label;
        private System.Windows.Forms.TableLayoutPanel InnerLayout;
        private LorlaTo.Controls.Separator SurveySeparator;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private LorlaTo.Visual.Controls.ImageButton m_CreateProject_Button;
        private LorlaTo.Controls.Button m_VisualizationType_Button;
        /// <summary>
        /// Holds the visualization menu items; each leaf item carries its VisualizationType in Tag,
        /// set in the constructor.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip m_VisualizationType_ContextMenuStrip;
        private LorlaTo.Survey.ZoneCreationPageControl ZoneCreationPage;
        private System.Windows.Forms.ContextMenuStrip ZoneListMenuStrip;
        private LorlaTo.Controls.Button ZoneListButton;
        private System.Windows.Forms.TableLayoutPanel SnapshotsWorkViewLayout;
        private LorlaTo.Controls.SnapshotListControl m_SnapshotListControl;
        private System.Windows.Forms.OpenFileDialog m_Project_OpenFileDialog;
        /// <summary>
        /// Panel with the create/open buttons, the two sample-project buttons and the ten
        /// recent-project slots; visible in every mode except Work.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel m_RecentProjectsLayout_TableLayoutPanel;
        private LorlaTo.Visual.Controls.ImageButton m_OpenSampleProject_0_Button;
        private LorlaTo.Visual.Controls.ImageButton m_OpenSampleProject_1_Button;
        private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_9_Button;
        private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_8_Button;
        private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_7_Button;
        private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_6_Button;
        private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_5_Button;
        private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_4_Button;
        private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_3_Button;
        private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_2_Button;
        private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_1_Button;
        /// <summary>
        /// The ten recent slots are filled by AdjustOpenRecentProjectButtons in index order, slot 0
        /// for the first entry of Settings.Default.RecentFiles.
        /// </summary>
        private LorlaTo.Visual.Controls.ImageButton m_OpenRecentProject_0_Button;
        private System.Windows.Forms.ToolTip m_RecentProjects_ToolTip;
        private LorlaTo.Controls.MenuItem m_Passive_MenuItem;
        private LorlaTo.Controls.MenuItem m_Signal_MenuItem;
        private LorlaTo.Controls.MenuItem m_Sir_MenuItem;
        private LorlaTo.Controls.MenuItem m_AccessPointQuantity_MenuItem;
        private LorlaTo.Controls.MenuItem m_BandCoverage_MenuItem;
        private LorlaTo.Controls.MenuItem m_PhyModeCoverage_MenuItem;
        private LorlaTo.Controls.MenuItem m_Active_MenuItem;
        private LorlaTo.Controls.MenuItem m_DownloadSpeed_MenuItem;
        private LorlaTo.Controls.MenuItem m_UploadSpeed_MenuItem;
        private LorlaTo.Controls.MenuItem m_WirelessTransmitRate_MenuItem;
        private LorlaTo.Controls.MenuItem m_Troubleshootings_MenuItem;
        private LorlaTo.Controls.MenuItem m_LowSignal_MenuItem;
        private LorlaTo.Controls.MenuItem m_OverlappingChannels_MenuItem;
        private LorlaTo.Controls.MenuItem m_LowDownloadSpeed_MenuItem;
        private LorlaTo.Controls.MenuItem m_LowUploadSpeed_MenuItem;
        /// <summary>
        /// Its Tag holds the MapUnitType currently used for the calibration length, kept in step
        /// with its Text by the constructor and Settings_PropertyChanged.
        /// </summary>
        private LorlaTo.Controls.Button m_CalibrationUnits_Button;
        private System.Windows.Forms.ContextMenuStrip m_CalibrationUnits_ContextMenuStrip;
        private LorlaTo.Controls.MenuItem m_Meters_MenuItem;
        private LorlaTo.Controls.MenuItem m_Feet_MenuItem;
        private System.Windows.Forms.FlowLayoutPanel m_NoNetworks_FlowLayoutPanel;
        private LorlaTo.Visual.Controls.ImageBox m_LeftLegendIcon_ImageBox;
        private LorlaTo.Visual.Controls.ImageBox m_RightLegendIcon_ImageBox;
        private LorlaTo.Controls.MenuStrip m_SnapshotContext_MenuStrip;
        private LorlaTo.Controls.MenuItem m_RenameSnapshot_MenuItem;
        private LorlaTo.Controls.MenuItem m_ChangeSnapshotDescription_MenuItem;
        private LorlaTo.Controls.MenuSeparator m_SnapshotContext_0_MenuSeparator;
        private LorlaTo.Controls.MenuItem m_RemoveSnapshot_MenuItem;
        private LorlaTo.Controls.MenuStrip m_NewSnapshot_MenuStrip;
        private LorlaTo.Controls.MenuItem m_AddSnapshot_MenuItem;
        private LorlaTo.Controls.MenuItem m_MergeSnapshots_MenuItem;

        #endregion

        #region Properties

        /// <summary>
        /// The setter rebuilds the networks tree for the current snapshot only when the grouping
        /// really changes, so assigning the same value costs nothing.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GroupingType NetworksGroupingType
        {
            get { return m_GroupingType; }
            set
            {
                if (m_GroupingType != value)
                {
                    m_GroupingType = value;
                    UpdateTreeView(m_ProjectManagement.CurrentSnapshot, null);
                }
            }
        }

        /// <summary>
        /// Gets project control object
        /// </summary>
        [Browsable(false)]
        public ProjectManagement ProjectManagement
        {
            get { return m_ProjectManagement; }
        }

        /// <summary>
        /// Read-only; nothing in this control's public surface sets it.
        /// </summary>
        public bool HasSurvey
        {
            get { return m_HasSurvey; }
        }

        /// <summary>
        /// Hidden from the designer; setting an unchanged value raises no CanExportChanged.
        /// </summary>
        [Browsable(false)]
        public bool CanExport
        {
            get { return m_CanExport; }
            set
            {
                if (m_CanExport != value)
                {
                    m_CanExport = value;
                    OnCanExportChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Read live from the work view each time, no cached copy.
        /// </summary>
        public bool IsWorkViewBusy
        {
            get { return SurveyWorkView.IsBusy; }
        }

        /// <summary>
        /// Unlike the other setters there is no equality check, so assigning the current mode again
        /// re-applies the whole layout and, for Empty and SurveySettings, refreshes the
        /// recent-project buttons.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(Mode.Empty)]
        public Mode ViewMode
        {
            get { return m_ViewMode; }
            set
            {
                m_ViewMode = value;
                AdjustControlsFor(m_ViewMode);
            }
        }

        /// <summary>
        /// Mode of the inner work view, a separate enum from this control's Mode.
        /// </summary>
        public SurveyWorkView.ViewMode WorkMode
        {
            get { return SurveyWorkView.Mode; }
        }
        #endregion

        /// <summary>
        /// Order matters: ProjectManagement and its project/zone events are set up before
        /// InitializeComponent, while everything touching SurveyWorkView waits until
        /// InitializeComponent has created the designer controls.
        /// </summary>
        public SurveyView()
        {
            m_CanExport = false;
            m_GroupingType = GroupingType.Ssid;
            m_ProjectManagement = new ProjectManagement();
            m_ProjectManagement.CurrentProjectChanged += ProjectManagement_CurrentProjectChanged;
            m_ProjectManagement.CurrentZoneChanging += ProjectManagement_CurrentZoneChanging;
            m_ProjectManagement.CurrentZoneChanged += ProjectManagement_CurrentZoneChanged;
            // Written to the field, not the property, because the controls AdjustControlsFor
            // touches do not exist yet; the property assignment further down applies the layout.
            m_ViewMode = Mode.Empty;

            // Setup view for performance
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            // Creates and lays out all designer controls; no control field may be used before this
            // call.
            InitializeComponent();

            // The work view shares this same ProjectManagement instance, so project, zone and
            // snapshot selections made here are the ones it displays.
            SurveyWorkView.ProjectManagement = m_ProjectManagement;
            m_ProjectManagement.CurrentSnapshotChanged += ProjectManagement_CurrentSnapshotChanged;
            SurveyWorkView.DataChanged += SurveyWorkView_DataChanged;
            SurveyWorkView.CalibrationPointsChanged += SurveyWorkView_CalibrationPointsChanged;
            SurveyWorkView.ProgressChanged += SurveyWorkView_ProgressChanged;
            SurveyWorkView.ModeChanged += SurveyWorkView_ModeChanged;
            SurveyWorkView.IsBusyChanged += SurveyWorkView_IsBusyChanged;
            SurveyWorkView.HighlightedBssidChanged += SurveyWorkView_HighlightedBssidChanged;

            // A temporary Graphics supplies the screen DPI; the using block releases it once
            // scaling is done.
            using (Graphics g = this.CreateGraphics())
            {
                // Design values assume 96 DPI and are scaled linearly with truncation: at 144 DPI
                // the item height 18 becomes 144*18/96 = 27, at 120 DPI it becomes 22.5, truncated
                // to 22.
                NetworksTreeView.ItemHeight = (int)(g.DpiY * 18 / 96);  // Original value while design: 18
                NetworksTreeView.Indent = (int)(g.DpiY * 16 / 96);      // Original value while design: 16

                // Fixing view limits
                splitContainer1.Panel1MinSize = (int)(g.DpiX * splitContainer1.Panel1MinSize / 96);
                // Both splitter minimums are treated as 96-DPI designer values and scaled once
                // with DpiX, e.g. 200 becomes 300 at 144 DPI; running this scaling a second time
                // would enlarge them again.
                splitContainer1.Panel2MinSize = (int)(g.DpiX * splitContainer1.Panel2MinSize / 96);
            }

            // Also called again by SetProject after a project is loaded.
            AdjustLegendPictureBox();

            #region Localization

            // Goes through the property so the Empty layout is applied now that the controls
            // exist, including the first fill of the recent-project buttons.
            ViewMode = Mode.Empty;

            ProgressView.Caption = Lang.SRV_SPIN_WORKING;
            ProgressView.Message = Lang.SRV_SPIN_REBUILDING_VISUALIZATION;

            m_CreateProject_Button.Text = Lang.SRV_BTN_CREATE_NEW_PROJECT;
            m_OpenProject_Button.Text = Lang.SRV_BTN_OPEN_SAVED_PROJECT;

            m_RecentProjects_Label.Text = Lang.SRV_RECENT_PROJECTS;
            // The inner format puts the product name into the localized description, and the outer
            // one appends a single pattern entry matching both .netspw and .netspu files.
            m_Project_OpenFileDialog.Filter = String.Format("{0}|*.netspw;*.netspu", string.Format(Lang.GLOB_SURVEY_PROJECT_FILE_FILTER, Lang.GLOB_PRODUCT_NAME));

            m_OpenSampleProject_0_Button.Text = Lang.SRV_FIRST_SAMPLE_PROJECT_NAME;
            m_OpenSampleProject_1_Button.Text = Lang.SRV_SECOND_SAMPLE_PROJECT_NAME;

            m_SurveySettingsBack_Button.Text = Lang.SRV_BTN_BACK;
            m_SurveySettingsContinue_Button.Text = Lang.SRV_BTN_CONTINUE;

            // Any ViewUnits value other than Meters shows feet; the Tag set below follows the same
            // rule.
            m_CalibrationUnits_Button.Text = (Settings.Default.ViewUnits == ViewUnits.Meters) ? Lang.GLOB_METERS : Lang.GLOB_FEET;
            m_Meters_MenuItem.Text = Lang.GLOB_METERS;
            m_Feet_MenuItem.Text = Lang.GLOB_FEET;

            m_NoNetworks_Label.Text = Lang.SRV_NO_NETWORKS;
            m_ClickToScan_Label.Text = Lang.SRV_STARTING_HINT;

            // The stop/resume toggle starts with the Resume caption.
            m_StopResume_Button.Text = Lang.SRV_BTN_RESUME;

            m_Undo_Button.Text = Lang.SRV_BTN_UNDO;

            // Visualization types
            m_VisualizationType_Button.Text = Lang.SRV_CMB_RSSI;
            m_Passive_MenuItem.Text = Lang.SRV_CMB_PASSIVE_VISUALIZATIONS;
            m_Signal_MenuItem.Text = Lang.SRV_CMB_RSSI;
            m_Sir_MenuItem.Text = Lang.SRV_CMB_SIR;
            m_AccessPointQuantity_MenuItem.Text = Lang.SRV_CMB_ACCESS_POINTS_QUANTITY;
            m_BandCoverage_MenuItem.Text = Lang.SRV_CMB_BAND_COVERAGE;
            m_PhyModeCoverage_MenuItem.Text = Lang.SRV_CMB_PHY_MODE_COVERAGE;
            m_Active_MenuItem.Text = Lang.SRV_CMB_ACTIVE_VISUALIZATIONS;
            m_DownloadSpeed_MenuItem.Text = Lang.SRV_CMB_DOWNLOAD_SPEED;
            m_UploadSpeed_MenuItem.Text = Lang.SRV_CMB_UPLOAD_SPEED;
            m_WirelessTransmitRate_MenuItem.Text = Lang.SRV_CMB_WIRELESS_TRANSMIT_RATE;
            m_Troubleshootings_MenuItem.Text = Lang.SRV_CMB_TROUBLESHOOTING_VISUALIZATIONS;
            m_LowSignal_MenuItem.Text = Lang.SRV_CMB_LOW_RSSI;
            m_OverlappingChannels_MenuItem.Text = Lang.SRV_CMB_OVERLAPPING_CHANNELS;
            m_LowDownloadSpeed_MenuItem.Text = Lang.SRV_CMB_LOW_DOWNLOAD_SPEED;
            m_LowUploadSpeed_MenuItem.Text = Lang.SRV_CMB_LOW_UPLOAD_SPEED;

            m_RenameSnapshot_MenuItem.Text = Lang.SRV_MI_RENAME_SNAPSHOT;
            m_ChangeSnapshotDescription_MenuItem.Text = Lang.SRV_MI_DESCRIBE_SNAPSHOT;
            m_RemoveSnapshot_MenuItem.Text = Lang.SRV_MI_REMOVE_SNAPSHOT;
            m_AddSnapshot_MenuItem.Text = Lang.SRV_MI_ADD_SNAPSHOT;
            m_MergeSnapshots_MenuItem.Text = Lang.SRV_MI_MERGE_SNAPSHOTS;

            #endregion

            #region Prepare bindings

            // Each sample button's Tag carries the SampleProjectType it stands for.
            m_OpenSampleProject_0_Button.Tag = SampleProjectType.HomeOfficeAndFamilySpace;
            m_OpenSampleProject_1_Button.Tag = SampleProjectType.SingleFamilyHouse;

            m_CalibrationUnits_Button.Tag = (Settings.Default.ViewUnits == ViewUnits.Meters) ? MapUnitType.Meters : MapUnitType.Feet;
            m_Meters_MenuItem.Tag = MapUnitType.Meters;
            m_Feet_MenuItem.Tag = MapUnitType.Feet;

            // Only leaf items get a VisualizationType; the group headers (Passive, Active,
            // Troubleshootings) keep no Tag.
            m_Signal_MenuItem.Tag = VisualizationType.Signal;
            m_Sir_MenuItem.Tag = VisualizationType.SignalToInterferenceRatio;
            m_AccessPointQuantity_MenuItem.Tag = VisualizationType.AccessPointCoverage;
            m_BandCoverage_MenuItem.Tag = VisualizationType.BandCoverage;
            m_PhyModeCoverage_MenuItem.Tag = VisualizationType.PhyModeCoverage;

            m_DownloadSpeed_MenuItem.Tag = VisualizationType.HttpsDownload;
            m_UploadSpeed_MenuItem.Tag = VisualizationType.HttpsUpload;
            m_WirelessTransmitRate_MenuItem.Tag = VisualizationType.WirelessTransmitRate;

            m_LowSignal_MenuItem.Tag = VisualizationType.LowSignal;
            m_OverlappingChannels_MenuItem.Tag = VisualizationType.OverlappingChannels;
            m_LowDownloadSpeed_MenuItem.Tag = VisualizationType.LowHttpsDownload;
            m_LowUploadSpeed_MenuItem.Tag = VisualizationType.LowHttpsUpload;

            // Subscribes to the static settings object so a later change of view units reaches the
            // calibration controls.
            Settings.Default.PropertyChanged += Settings_PropertyChanged;

            #endregion
        }

        /// <summary>
        /// Reacts only to ViewUnits changes coming from a Settings sender. It relabels and retags
        /// the units button and converts the current calibration number so it keeps describing the
        /// same physical length; the conversion assumes the previous units were the other of the
        /// two. NumericUpDown.Value throws when given a value outside its Minimum..Maximum range,
        /// so the converted number must fit that range.
        /// </summary>
        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            var settings = sender as Settings;
            if (settings == null)
                return;

            if (args.PropertyName == nameof(Settings.Default.ViewUnits))
            {
                if (settings.ViewUnits == ViewUnits.Meters)
                {
                    m_CalibrationUnits_Button.Tag = MapUnitType.Meters;
                    m_CalibrationUnits_Button.Text = Lang.GLOB_METERS;
                    m_CalibrationNumericUpDown.Value = (decimal)MapUnitTypeExtension.Convert((double)m_CalibrationNumericUpDown.Value, MapUnitType.Feet, MapUnitType.Meters);
                }
                else
                {
                    m_CalibrationUnits_Button.Tag = MapUnitType.Feet;
                    m_CalibrationUnits_Button.Text = Lang.GLOB_FEET;
                    m_CalibrationNumericUpDown.Value = (decimal)MapUnitTypeExtension.Convert((double)m_CalibrationNumericUpDown.Value, MapUnitType.Meters, MapUnitType.Feet);
                }
            }
        }

        /// <summary>
        /// Each case sets the visibility of the main panel groups for one mode, but not every
        /// control is touched in every case: Work leaves the calibration controls and Continue
        /// button as they were and only hides footerPanelSurveySettings. An undefined mode falls to
        /// default and changes nothing.
        /// </summary>
        private void AdjustControlsFor(Mode mode)
        {
            switch (mode)
            {
                case Mode.Empty:
                    // Refreshes the recent-project list, since this panel is shown in Empty mode.
                    AdjustOpenRecentProjectButtons();

                    footerPanel.Hide();
                    NetworksTreeView.Hide();
                    m_RecentProjectsLayout_TableLayoutPanel.Show();

                    SnapshotsWorkViewLayout.Hide();
                    m_SnapshotListControl.Enabled = false;

                    ZoneCreationPage.Hide();

                    footerPanelSurveySettings.Show();
                    m_CalibrationLabel.Hide();
                    m_CalibrationNumericUpDown.Hide();
                    m_CalibrationUnits_Button.Hide();
                    m_SurveySettingsBack_Button.Hide();
                    m_SurveySettingsContinue_Button.Hide();

                    sidebarFooterPanel.Show();
                    sidebarFooterWorkView.Hide();

                    break;

                case Mode.SurveySettings:
                    AdjustOpenRecentProjectButtons();

                    ZoneCreationPage.Show();

                    // Back is shown only when the page is in ForZone appearance; TryCreateProject
                    // sets ForProject, so a brand-new project offers no Back here. Appearance must
                    // therefore be set before switching to this mode.
                    m_SurveySettingsBack_Button.Visible = ZoneCreationPage.Appearance == Survey.ZoneCreationPageControl.AppearanceType.ForZone;

                    footerPanel.Hide();
                    NetworksTreeView.Hide();
                    m_RecentProjectsLayout_TableLayoutPanel.Show();

                    SnapshotsWorkViewLayout.Hide();
                    // The snapshot list stays disabled outside Work mode.
                    m_SnapshotListControl.Enabled = false;

                    footerPanelSurveySettings.Show();
                    m_CalibrationLabel.Hide();
                    m_CalibrationNumericUpDown.Hide();
                    m_CalibrationUnits_Button.Hide();
                    m_SurveySettingsContinue_Button.Enabled = true;
                    m_SurveySettingsContinue_Button.Show();

                    sidebarFooterPanel.Show();
                    sidebarFooterWorkView.Hide();

                    break;

                // Calibration does not refresh the recent-project buttons, although their panel
                // stays shown.
                case Mode.Calibration:
                    footerPanel.Hide();
                    NetworksTreeView.Hide();
                    m_RecentProjectsLayout_TableLayoutPanel.Show();

                    // The work view layout is shown so the map is visible for calibration, while
                    // the snapshot list beneath stays disabled.
                    SnapshotsWorkViewLayout.Show();
                    m_SnapshotListControl.Enabled = false;

                    ZoneCreationPage.Hide();

                    m_CalibrationLabel.Show();
                    m_CalibrationNumericUpDown.Show();
                    m_CalibrationUnits_Button.Show();
                    // Continue starts disabled in Calibration; nothing in this method enables it
                    // again.
                    m_SurveySettingsContinue_Button.Enabled = false;
                    m_SurveySettingsContinue_Button.Show();
                    footerPanelSurveySettings.Show();

                    sidebarFooterPanel.Show();
                    sidebarFooterWorkView.Hide();

                    m_SurveySettingsBack_Button.Show();

                    break;

                // The only mode that shows the networks tree and footer, hides the recent-project
                // panel and enables the snapshot list.
                case Mode.Work:
                    footerPanel.Show();
                    NetworksTreeView.Show();
                    m_RecentProjectsLayout_TableLayoutPanel.Hide();

                    SnapshotsWorkViewLayout.Show();
                    m_SnapshotListControl.Enabled = true;

                    ZoneCreationPage.Hide();

                    footerPanelSurveySettings.Hide();

                    sidebarFooterPanel.Show();
                    sidebarFooterWorkView.Show();

                    m_SurveySettingsBack_Button.Hide();

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Base runs first so KeyDown subscribers see the key before the zoom and undo shortcuts.
        /// Only Ctrl combinations are handled, with both main-keyboard and numpad variants for
        /// plus, minus and zero; the event is never marked as handled.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs args)
        {
            base.OnKeyDown(args);

            if (args.Control)
            {
                switch (args.KeyCode)
                {
                    case Keys.Add:
                    case Keys.Oemplus:
                        SurveyWorkView.ZoomIn();
                        break;

                    case Keys.Subtract:
                    case Keys.OemMinus:
                        SurveyWorkView.ZoomOut();
                        break;

                    case Keys.D0:
                    case Keys.NumPad0:
                        SurveyWorkView.ZoomFit();
                        break;

                    // Ctrl+Z calls Undo whatever the current view mode.
                    case Keys.Z:
                        SurveyWorkView.Undo();
                        break;
                }
            }
        }

        /// <summary>
        /// The null-conditional invoke means raising with no subscribers is a no-op.
        /// </summary>
        private void OnHasSurveyChanged(EventArgs args)
        {
            HasSurveyChanged?.Invoke(this, args);
        }

        private void OnCanExportChanged(EventArgs args)
        {
            CanExportChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Passing false does nothing. On activation the recent list is refreshed only in Empty and
        /// SurveySettings, and the tree is always rebuilt for the current snapshot.
        /// </summary>
        public void Activate(bool state)
        {
            if (state == true)
            {
                if (m_ViewMode == Mode.Empty || m_ViewMode == Mode.SurveySettings)
                    AdjustOpenRecentProjectButtons();

                UpdateTreeView(m_ProjectManagement.CurrentSnapshot, null);
            }
        }

        /// <summary>
        /// Rebuilds the heatmap first, then the overlay images, the same order SetProject uses.
        /// </summary>
        public void PerformSettingsChanged()
        {
            SurveyWorkView.UpdateHeatmap();
            SurveyWorkView.UpdateOverlayImages();
        }

        /// <summary>
        /// Maps RecentFiles entry i to slot i, for at most ten slots; entries past the tenth are
        /// ignored. A missing file hides its slot without shifting later entries up, so with three
        /// entries where the second was deleted, slots 0 and 2 are shown and slots 1 and 3 to 9 are
        /// hidden. When RecentFiles is null, the buttons keep whatever state they had.
        /// </summary>
        public void AdjustOpenRecentProjectButtons()
        {
            if (Settings.Default.RecentFiles != null)
            {
                var allButons = new ImageButton[] { m_OpenRecentProject_0_Button, m_OpenRecentProject_1_Button, m_OpenRecentProject_2_Button, m_OpenRecentProject_3_Button, m_OpenRecentProject_4_Button,m_OpenRecentProject_5_Button, m_OpenRecentProject_6_Button, m_OpenRecentProject_7_Button, m_OpenRecentProject_8_Button, m_OpenRecentProject_9_Button };
                var listCount = allButons.Length;

                ImageButton button;
                string recentFile;
                for (var id = 0; id < listCount; id++)
                {
                    button = allButons[id];

                    if (id < Settings.Default.RecentFiles.Count)
                    {
                        recentFile = Settings.Default.RecentFiles[id];

                        // File.Exists returns false rather than throwing for a null or malformed
                        // path, so such entries just hide their slot.
                        if (File.Exists(recentFile))
                        {
                            button.Visible = true;

                            // Text shows only the file name; the full path goes into Tag and the
                            // tooltip, and hidden slots keep their old Text and Tag.
                            button.Text = Path.GetFileName(recentFile);
                            button.Tag = recentFile;
                            m_RecentProjects_ToolTip.SetToolTip(button, recentFile);
                        }
                        else
                        {
                            button.Visible = false;
                        }
                    }
                    else
                    {
                        button.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing if closing the current project was refused. Appearance is set before
        /// ViewMode because AdjustControlsFor reads it to decide whether Back is visible.
        /// </summary>
        public void TryCreateProject()
        {
            if (TryCloseProject())
            {
                m_ProjectManagement.CurrentProject = new Survey.Project();
                ZoneCreationPage.Reset();
                ZoneCreationPage.Appearance = Survey.ZoneCreationPageControl.AppearanceType.ForProject;
                ZoneCreationPage.ZoneName = Lang.SRV_DEFAULT_ZONE_NAME;

                ViewMode = Mode.SurveySettings;
            }
        }

        /// <summary>
        /// Returns true when there is nothing to close. A busy work view blocks closing without any
        /// message. The save prompt appears only for a project with changes and when the activator
        /// allows the project-change feature; Yes closes only if the save succeeds, Cancel keeps
        /// the project, and any other answer closes it without saving. A successful close clears
        /// the current project and returns the view to Empty mode.
        /// </summary>
        public bool TryCloseProject()
        {
            if (m_HasSurvey)
            {
                var closeIt = true;

                if (SurveyWorkView.IsBusy)
                {
                    closeIt = false;
                }
                else if (m_ProjectManagement.CurrentProject != null && m_ProjectManagement.CurrentProject.HasChanges &&
                         App.Current.Activator.UsingFeature(Core.Activation.AppFeature.SurveyProjectChangePossibility))
                {
                    var result = MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Question, Lang.SRV_MB_CAPT_PROJECT_HAS_CHANGES, Lang.SRV_MB_PROJECT_HAS_CHANGES, MsgForm.ButtonsType.YesNoCancel, false);
                    switch (result)
                    {
                        case DialogResult.Yes:
                            closeIt = Save(false);
                            break;

                        case DialogResult.Cancel:
                            closeIt = false;
                            break;
                    }
                }

                if (closeIt)
                {
                    m_ProjectManagement.CurrentProject = null;
                    ViewMode = Mode.Empty;
                }

                return closeIt;
            }

            return true;
        }

        /// <summary>
        /// FileName is read even on cancel, but it is used only when the dialog returns OK.
        /// </summary>
        public void OpenProject()
        {
            var result = m_Project_OpenFileDialog.ShowDialog();
            var name = m_Project_OpenFileDialog.FileName;

            if (result == DialogResult.OK)
            {
                TryLoadProjectFromFile(name);
            }
        }

        /// <summary>
        /// A null path throws before any prompt; an empty path is not rejected here. If the
        /// previous project was closed but the new one fails to load, the view stays in Empty mode
        /// with no project, and SetProject shows the error. Only successfully loaded files go into
        /// the recent list, and only when addToRecent is true.
        /// </summary>
        public void TryLoadProjectFromFile(string filepath, bool addToRecent = true)
        {
            if (filepath == null)
                throw new ParameterException(nameof(filepath), filepath, null);

            if (TryCloseProject())
            {
                // ReadProject runs inside a modal wait dialog; a null result stands for a file
                // that could not be read.
                var project = WaitForm.ShowDialogFor<Survey.Project>(ParentForm, Lang.SRV_SPIN_WAIT, Lang.SRV_SPIN_PROJECT_LOADING, new Func<string, Survey.Project>(ProjectManagement.ReadProject), filepath);
                SetProject(project);

                if (project != null && addToRecent)
                {
                    ProjectManagement.AddRecentProjectFile(filepath);
                }
            }
        }

        /// <summary>
        /// Enum.IsDefined rejects integers cast to the enum that match no named member. Sample
        /// projects are never added to the recent-file list.
        /// </summary>
        public void TryLoadProjectFromData(SampleProjectType type)
        {
            if (!Enum.IsDefined(typeof(SampleProjectType), type))
                throw new ParameterException(nameof(type), type, null);

            if (TryCloseProject())
            {
                var project = WaitForm.ShowDialogFor<Survey.Project>(ParentForm, Lang.SRV_SPIN_WAIT, Lang.SRV_SPIN_PROJECT_LOADING, new Func<SampleProjectType, Survey.Project>(ProjectManagement.ReadProject), type);
                SetProject(project);
            }
        }

        /// <summary>
        /// Requires at least one zone in the project and one snapshot in its first zone, since
        /// index 0 is read directly. Project, zone and snapshot are selected before switching to
        /// Work, so the work layout appears with data already chosen; the heatmap is rebuilt before
        /// ZoomFit. On null only an error dialog is shown, and the current project is left as it
        /// is.
        /// </summary>
        private void SetProject(Survey.Project project)
        {
            if (project != null)
            {
                m_ProjectManagement.CurrentProject = project;
                m_ProjectManagement.CurrentZone = m_ProjectManagement.CurrentProject.Zones[0];
                m_ProjectManagement.CurrentSnapshot = m_ProjectManagement.CurrentZone.Snapshots[0];

                ViewMode = Mode.Work;
                AdjustVisualizationTypeButton();
                AdjustLegendPictureBox();
                NetworksTreeView.Invalidate();
                SurveyWorkView.UpdateHeatmap();
                SurveyWorkView.UpdateOverlayImages();
                SurveyWorkView.ZoomFit();
            }
            else
            {
                MsgForm.ShowDialog(ParentForm, MsgForm.IconType.Error, Lang.SRV_MB_CAPT_FILE_NOT_SUPPORTED, Lang.SRV_MB_FILE_NOT_SUPPORTED, MsgForm.ButtonsType.Ok, false);
            }
        }
    }
}
