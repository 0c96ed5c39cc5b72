#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace LorlaTo.Survey
{
    public partial class SurveyView : UserControl
    {
        #region Component Designer generated code

        /// <summary>
        /// Initializes the designer-generated elements for a survey view.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            LorlaTo.Visual.Controls.ImageVariant imageVariant1 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant2 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant3 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant4 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant5 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant6 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant7 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant8 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant9 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant10 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant11 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant12 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant13 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant14 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant15 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant16 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant17 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant18 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant19 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant20 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant21 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant22 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant23 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant24 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant25 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant26 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant27 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant28 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant29 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant30 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant31 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant32 = new LorlaTo.Visual.Controls.ImageVariant();
            LorlaTo.Visual.Controls.ImageVariant imageVariant33 = new LorlaTo.Visual.Controls.ImageVariant();
            this.m_InnerLayout = new System.Windows.Forms.TableLayoutPanel();
            this.m_SurveySeparator = new LorlaTo.Controls.Separator();
            this.m_SplitContainer = new LorlaTo.Controls.CustomSplitContainer();
            this.m_TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_SidebarFooterPanel = new LorlaTo.Controls.BorderedPanel();
            this.m_SidebarFooterWorkView = new LorlaTo.Controls.BorderedPanel();
            this.m_TableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.m_ButtonSidebarSettings = new LorlaTo.Controls.Button();
            this.m_ZoneListButton = new LorlaTo.Controls.Button();
            this.m_ZoneListMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_PanelSidebarBackground = new LorlaTo.Controls.BorderedPanel();
            this.m_RecentProjectsLayout_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_OpenRecentProject_9_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_OpenRecentProject_8_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_OpenRecentProject_7_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_OpenRecentProject_6_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_OpenRecentProject_5_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_OpenRecentProject_4_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_OpenRecentProject_3_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_OpenRecentProject_2_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_OpenRecentProject_1_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_OpenRecentProject_0_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_OpenSampleProject_1_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_OpenSampleProject_0_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_CreateProject_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_RecentProjects_Label = new LorlaTo.Controls.Label();
            this.m_OpenProject_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_NetworksTreeView = new LorlaTo.Controls.LorlaToTreeView();
            this.m_NoNetworks_FlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_NoNetworks_Label = new LorlaTo.Controls.Label();
            this.m_ClickToScan_Label = new LorlaTo.Controls.Label();
            this.m_TableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.m_PanelFooterBackground = new LorlaTo.Controls.BorderedPanel();
            this.m_FooterPanel = new LorlaTo.Controls.BorderedPanel();
            this.m_TableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.m_StopResume_Button = new LorlaTo.Controls.ToggleButton();
            this.m_Legend_ImageBox = new LorlaTo.Visual.Controls.ImageBox();
            this.m_Undo_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_ButtonViewSettings = new LorlaTo.Controls.Button();
            this.m_VisualizationType_Button = new LorlaTo.Controls.Button();
            this.m_VisualizationType_ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_Passive_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_Signal_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_Sir_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_AccessPointQuantity_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_BandCoverage_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_PhyModeCoverage_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_Active_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_DownloadSpeed_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_UploadSpeed_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_WirelessTransmitRate_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_Troubleshootings_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_LowSignal_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_OverlappingChannels_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_LowDownloadSpeed_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_LowUploadSpeed_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_LeftLegendIcon_ImageBox = new LorlaTo.Visual.Controls.ImageBox();
            this.m_RightLegendIcon_ImageBox = new LorlaTo.Visual.Controls.ImageBox();
            this.m_FooterPanelSurveySettings = new LorlaTo.Controls.BorderedPanel();
            this.m_TableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.m_CalibrationUnits_Button = new LorlaTo.Controls.Button();
            this.m_CalibrationUnits_ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_Meters_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_Feet_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_SurveySettingsBack_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_CalibrationNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.m_CalibrationLabel = new LorlaTo.Controls.Label();
            this.m_SurveySettingsContinue_Button = new LorlaTo.Visual.Controls.ImageButton();
            this.m_PanelWorkSurveyBackground = new LorlaTo.Controls.BorderedPanel();
            this.m_ZoneCreationPage = new LorlaTo.Survey.ZoneCreationPageControl();
            this.m_SnapshotsWorkViewLayout = new System.Windows.Forms.TableLayoutPanel();
            this.m_SnapshotListControl = new LorlaTo.Controls.SnapshotListControl();
            this.m_NewSnapshot_MenuStrip = new LorlaTo.Controls.MenuStrip(this.components);
            this.m_AddSnapshot_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_MergeSnapshots_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_SnapshotContext_MenuStrip = new LorlaTo.Controls.MenuStrip(this.components);
            this.m_RenameSnapshot_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_ChangeSnapshotDescription_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_SnapshotContext_0_MenuSeparator = new LorlaTo.Controls.MenuSeparator();
            this.m_RemoveSnapshot_MenuItem = new LorlaTo.Controls.MenuItem();
            this.m_SurveyWorkView = new LorlaTo.Survey.SurveyWorkView();
            this.m_ProgressView = new LorlaTo.Controls.ProgressView();
            this.m_RecentProjects_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_InnerLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_SplitContainer)).BeginInit();
            this.m_SplitContainer.Panel1.SuspendLayout();
            this.m_SplitContainer.Panel2.SuspendLayout();
            this.m_SplitContainer.SuspendLayout();
            this.m_TableLayoutPanel1.SuspendLayout();
            this.m_SidebarFooterPanel.SuspendLayout();
            this.m_SidebarFooterWorkView.SuspendLayout();
            this.m_TableLayoutPanel5.SuspendLayout();
            this.m_PanelSidebarBackground.SuspendLayout();
            this.m_RecentProjectsLayout_TableLayoutPanel.SuspendLayout();
            this.m_NetworksTreeView.SuspendLayout();
            this.m_NoNetworks_FlowLayoutPanel.SuspendLayout();
            this.m_TableLayoutPanel2.SuspendLayout();
            this.m_PanelFooterBackground.SuspendLayout();
            this.m_FooterPanel.SuspendLayout();
            this.m_TableLayoutPanel4.SuspendLayout();
            this.m_VisualizationType_ContextMenuStrip.SuspendLayout();
            this.m_FooterPanelSurveySettings.SuspendLayout();
            this.m_TableLayoutPanel3.SuspendLayout();
            this.m_CalibrationUnits_ContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_CalibrationNumericUpDown)).BeginInit();
            this.m_PanelWorkSurveyBackground.SuspendLayout();
            this.m_SnapshotsWorkViewLayout.SuspendLayout();
            this.m_NewSnapshot_MenuStrip.SuspendLayout();
            this.m_SnapshotContext_MenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_InnerLayout
            // 
            this.m_InnerLayout.ColumnCount = 1;
            this.m_InnerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_InnerLayout.Controls.Add(this.m_SurveySeparator, 0, 0);
            this.m_InnerLayout.Controls.Add(this.m_SplitContainer, 0, 1);
            this.m_InnerLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_InnerLayout.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.m_InnerLayout.Location = new System.Drawing.Point(0, 0);
            this.m_InnerLayout.Margin = new System.Windows.Forms.Padding(0);
            this.m_InnerLayout.Name = "m_InnerLayout";
            this.m_InnerLayout.RowCount = 2;
            this.m_InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_InnerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_InnerLayout.Size = new System.Drawing.Size(900, 522);
            this.m_InnerLayout.TabIndex = 1;
            // 
            // m_SurveySeparator
            // 
            this.m_SurveySeparator.DashPattern = new float[] {
        3F,
        1F};
            this.m_SurveySeparator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SurveySeparator.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.m_SurveySeparator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(170)))));
            this.m_SurveySeparator.Location = new System.Drawing.Point(0, 0);
            this.m_SurveySeparator.Margin = new System.Windows.Forms.Padding(0);
            this.m_SurveySeparator.MinimumSize = new System.Drawing.Size(1, 1);
            this.m_SurveySeparator.Name = "m_SurveySeparator";
            this.m_SurveySeparator.Size = new System.Drawing.Size(900, 1);
            this.m_SurveySeparator.TabIndex = 0;
            // 
            // m_SplitContainer
            // 
            this.m_SplitContainer.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.m_SplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SplitContainer.Location = new System.Drawing.Point(0, 1);
            this.m_SplitContainer.Margin = new System.Windows.Forms.Padding(0);
            this.m_SplitContainer.Name = "m_SplitContainer";
            // 
            // m_SplitContainer.Panel1
            // 
            this.m_SplitContainer.Panel1.AutoScroll = true;
            this.m_SplitContainer.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.m_SplitContainer.Panel1.Controls.Add(this.m_TableLayoutPanel1);
            this.m_SplitContainer.Panel1MinSize = 260;
            // 
            // m_SplitContainer.Panel2
            // 
            this.m_SplitContainer.Panel2.BackgroundImage = global::LorlaTo.Properties.Resources.Srv_WorkBackground_670x516;
            this.m_SplitContainer.Panel2.Controls.Add(this.m_TableLayoutPanel2);
            this.m_SplitContainer.Panel2MinSize = 620;
            this.m_SplitContainer.Size = new System.Drawing.Size(900, 521);
            this.m_SplitContainer.SplitterDistance = 260;
            this.m_SplitContainer.SplitterWidth = 2;
            this.m_SplitContainer.TabIndex = 0;
            // 
            // m_TableLayoutPanel1
            // 
            this.m_TableLayoutPanel1.ColumnCount = 1;
            this.m_TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_TableLayoutPanel1.Controls.Add(this.m_SidebarFooterPanel, 0, 1);
            this.m_TableLayoutPanel1.Controls.Add(this.m_PanelSidebarBackground, 0, 0);
            this.m_TableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TableLayoutPanel1.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.m_TableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.m_TableLayoutPanel1.Name = "m_TableLayoutPanel1";
            this.m_TableLayoutPanel1.RowCount = 2;
            this.m_TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 47F));
            this.m_TableLayoutPanel1.Size = new System.Drawing.Size(260, 521);
            this.m_TableLayoutPanel1.TabIndex = 0;
            // 
            // m_SidebarFooterPanel
            // 
            this.m_SidebarFooterPanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_SidebarFooterPanel.Borders = LorlaTo.Controls.BorderedPanel.Side.Top;
            this.m_SidebarFooterPanel.Controls.Add(this.m_SidebarFooterWorkView);
            this.m_SidebarFooterPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SidebarFooterPanel.Location = new System.Drawing.Point(0, 474);
            this.m_SidebarFooterPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_SidebarFooterPanel.Name = "m_SidebarFooterPanel";
            this.m_SidebarFooterPanel.Size = new System.Drawing.Size(260, 47);
            this.m_SidebarFooterPanel.TabIndex = 1;
            // 
            // m_SidebarFooterWorkView
            // 
            this.m_SidebarFooterWorkView.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_SidebarFooterWorkView.Borders = LorlaTo.Controls.BorderedPanel.Side.All;
            this.m_SidebarFooterWorkView.Controls.Add(this.m_TableLayoutPanel5);
            this.m_SidebarFooterWorkView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SidebarFooterWorkView.Location = new System.Drawing.Point(0, 0);
            this.m_SidebarFooterWorkView.Margin = new System.Windows.Forms.Padding(0);
            this.m_SidebarFooterWorkView.Name = "m_SidebarFooterWorkView";
            this.m_SidebarFooterWorkView.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.m_SidebarFooterWorkView.Size = new System.Drawing.Size(260, 47);
            this.m_SidebarFooterWorkView.TabIndex = 2;
            // 
            // m_TableLayoutPanel5
            // 
            this.m_TableLayoutPanel5.ColumnCount = 3;
            this.m_TableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_TableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_TableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_TableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_TableLayoutPanel5.Controls.Add(this.m_ButtonSidebarSettings, 2, 0);
            this.m_TableLayoutPanel5.Controls.Add(this.m_ZoneListButton, 0, 0);
            this.m_TableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TableLayoutPanel5.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.m_TableLayoutPanel5.Location = new System.Drawing.Point(0, 1);
            this.m_TableLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
            this.m_TableLayoutPanel5.Name = "m_TableLayoutPanel5";
            this.m_TableLayoutPanel5.RowCount = 1;
            this.m_TableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_TableLayoutPanel5.Size = new System.Drawing.Size(260, 46);
            this.m_TableLayoutPanel5.TabIndex = 5;
            // 
            // m_ButtonSidebarSettings
            // 
            this.m_ButtonSidebarSettings.AutoSize = true;
            this.m_ButtonSidebarSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_ButtonSidebarSettings.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_ButtonSidebarSettings.BackColorOnDisabled = System.Drawing.SystemColors.ControlLightLight;
            this.m_ButtonSidebarSettings.BackColorOnFocus = System.Drawing.Color.Transparent;
            this.m_ButtonSidebarSettings.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(230)))), ((int)(((byte)(255)))));
            this.m_ButtonSidebarSettings.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(210)))), ((int)(((byte)(235)))));
            this.m_ButtonSidebarSettings.BorderColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_ButtonSidebarSettings.BorderColorOnDisabled = System.Drawing.Color.Transparent;
            this.m_ButtonSidebarSettings.BorderColorOnFocus = System.Drawing.Color.Transparent;
            this.m_ButtonSidebarSettings.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_ButtonSidebarSettings.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(225)))), ((int)(((byte)(250)))));
            this.m_ButtonSidebarSettings.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(205)))), ((int)(((byte)(230)))));
            this.m_ButtonSidebarSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ButtonSidebarSettings.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.m_ButtonSidebarSettings.ForeColor = System.Drawing.Color.Black;
            this.m_ButtonSidebarSettings.ForeColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.m_ButtonSidebarSettings.ForeColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_ButtonSidebarSettings.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_ButtonSidebarSettings.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            imageVariant1.Image = global::LorlaTo.Properties.Resources.Btn_Options_42x32;
            imageVariant2.Image = global::LorlaTo.Properties.Resources.Btn_Options_84x64;
            imageVariant2.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_ButtonSidebarSettings.Image.Variants.Add(imageVariant1);
            this.m_ButtonSidebarSettings.Image.Variants.Add(imageVariant2);
            this.m_ButtonSidebarSettings.Location = new System.Drawing.Point(198, 1);
            this.m_ButtonSidebarSettings.Margin = new System.Windows.Forms.Padding(1);
            this.m_ButtonSidebarSettings.Menu = null;
            this.m_ButtonSidebarSettings.Name = "m_ButtonSidebarSettings";
            this.m_ButtonSidebarSettings.Padding = new System.Windows.Forms.Padding(8, 3, 5, 2);
            this.m_ButtonSidebarSettings.PictureTextSpace = 0;
            this.m_ButtonSidebarSettings.Size = new System.Drawing.Size(61, 44);
            this.m_ButtonSidebarSettings.TabIndex = 4;
            this.m_ButtonSidebarSettings.Text = " ";
            this.m_ButtonSidebarSettings.Click += new System.EventHandler(this.ButtonSidebarSettings_Click);
            // 
            // m_ZoneListButton
            // 
            this.m_ZoneListButton.AutoEllipsis = true;
            this.m_ZoneListButton.BackColor = System.Drawing.Color.White;
            this.m_ZoneListButton.BackColorOnDisabled = System.Drawing.Color.White;
            this.m_ZoneListButton.BackColorOnFocus = System.Drawing.Color.Transparent;
            this.m_ZoneListButton.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(230)))), ((int)(((byte)(255)))));
            this.m_ZoneListButton.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(210)))), ((int)(((byte)(235)))));
            this.m_ZoneListButton.BorderColor = System.Drawing.Color.Transparent;
            this.m_ZoneListButton.BorderColorOnDisabled = System.Drawing.Color.Transparent;
            this.m_ZoneListButton.BorderColorOnFocus = System.Drawing.Color.Transparent;
            this.m_ZoneListButton.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_ZoneListButton.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(225)))), ((int)(((byte)(250)))));
            this.m_ZoneListButton.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(205)))), ((int)(((byte)(230)))));
            this.m_ZoneListButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ZoneListButton.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.m_ZoneListButton.ForeColor = System.Drawing.Color.Black;
            this.m_ZoneListButton.ForeColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.m_ZoneListButton.ForeColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_ZoneListButton.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_ZoneListButton.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_ZoneListButton.IsMenuShowingOnClick = true;
            this.m_ZoneListButton.Location = new System.Drawing.Point(1, 1);
            this.m_ZoneListButton.Margin = new System.Windows.Forms.Padding(1);
            this.m_ZoneListButton.Menu = this.m_ZoneListMenuStrip;
            this.m_ZoneListButton.Name = "m_ZoneListButton";
            this.m_ZoneListButton.Padding = new System.Windows.Forms.Padding(8, 3, 2, 2);
            this.m_ZoneListButton.PictureTextSpace = 2;
            this.m_ZoneListButton.Size = new System.Drawing.Size(150, 44);
            this.m_ZoneListButton.TabIndex = 7;
            this.m_ZoneListButton.Text = "New zone";
            this.m_ZoneListButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_ZoneListMenuStrip
            // 
            this.m_ZoneListMenuStrip.Name = "ZoneListMenuStrip";
            this.m_ZoneListMenuStrip.ShowImageMargin = false;
            this.m_ZoneListMenuStrip.Size = new System.Drawing.Size(36, 4);
            this.m_ZoneListMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ZoneListMenuStrip_ItemClicked);
            // 
            // m_PanelSidebarBackground
            // 
            this.m_PanelSidebarBackground.Controls.Add(this.m_RecentProjectsLayout_TableLayoutPanel);
            this.m_PanelSidebarBackground.Controls.Add(this.m_NetworksTreeView);
            this.m_PanelSidebarBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_PanelSidebarBackground.Location = new System.Drawing.Point(0, 0);
            this.m_PanelSidebarBackground.Margin = new System.Windows.Forms.Padding(0);
            this.m_PanelSidebarBackground.Name = "m_PanelSidebarBackground";
            this.m_PanelSidebarBackground.Size = new System.Drawing.Size(260, 474);
            this.m_PanelSidebarBackground.TabIndex = 2;
            // 
            // m_RecentProjectsLayout_TableLayoutPanel
            // 
            this.m_RecentProjectsLayout_TableLayoutPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_RecentProjectsLayout_TableLayoutPanel.ColumnCount = 1;
            this.m_RecentProjectsLayout_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_RecentProjectsLayout_TableLayoutPanel.Controls.Add(this.m_OpenRecentProject_9_Button, 0, 14);
            this.m_RecentProjectsLayout_TableLayoutPanel.Controls.Add(this.m_OpenRecentProject_8_Button, 0, 13);
            this.m_RecentProjectsLayout_TableLayoutPanel.Controls.Add(this.m_OpenRecentProject_7_Button, 0, 12);
            this.m_RecentProjectsLayout_TableLayoutPanel.Controls.Add(this.m_OpenRecentProject_6_Button, 0, 11);
            this.m_RecentProjectsLayout_TableLayoutPanel.Controls.Add(this.m_OpenRecentProject_5_Button, 0, 10);
            this.m_RecentProjectsLayout_TableLayoutPanel.Controls.Add(this.m_OpenRecentProject_4_Button, 0, 9);
            this.m_RecentProjectsLayout_TableLayoutPanel.Controls.Add(this.m_OpenRecentProject_3_Button, 0, 8);
            this.m_RecentProjectsLayout_TableLayoutPanel.Controls.Add(this.m_OpenRecentProject_2_Button, 0, 7);
            this.m_RecentProjectsLayout_TableLayoutPanel.Controls.Add(this.m_OpenRecentProject_1_Button, 0, 6);
            this.m_RecentProjectsLayout_TableLayoutPanel.Controls.Add(this.m_OpenRecentProject_0_Button, 0, 5);
            this.m_RecentProjectsLayout_TableLayoutPanel.Controls.Add(this.m_OpenSampleProject_1_Button, 0, 4);
            this.m_RecentProjectsLayout_TableLayoutPanel.Controls.Add(this.m_OpenSampleProject_0_Button, 0, 3);
            this.m_RecentProjectsLayout_TableLayoutPanel.Controls.Add(this.m_CreateProject_Button, 0, 0);
            this.m_RecentProjectsLayout_TableLayoutPanel.Controls.Add(this.m_RecentProjects_Label, 0, 2);
            this.m_RecentProjectsLayout_TableLayoutPanel.Controls.Add(this.m_OpenProject_Button, 0, 1);
            this.m_RecentProjectsLayout_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_RecentProjectsLayout_TableLayoutPanel.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.m_RecentProjectsLayout_TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_RecentProjectsLayout_TableLayoutPanel.Name = "m_RecentProjectsLayout_TableLayoutPanel";
            this.m_RecentProjectsLayout_TableLayoutPanel.RowCount = 16;
            this.m_RecentProjectsLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_RecentProjectsLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_RecentProjectsLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_RecentProjectsLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_RecentProjectsLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_RecentProjectsLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_RecentProjectsLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_RecentProjectsLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_RecentProjectsLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_RecentProjectsLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_RecentProjectsLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_RecentProjectsLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_RecentProjectsLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_RecentProjectsLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_RecentProjectsLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_RecentProjectsLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_RecentProjectsLayout_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_RecentProjectsLayout_TableLayoutPanel.Size = new System.Drawing.Size(260, 474);
            this.m_RecentProjectsLayout_TableLayoutPanel.TabIndex = 4;
            // 
            // m_OpenRecentProject_9_Button
            // 
            this.m_OpenRecentProject_9_Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_9_Button.BackColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_9_Button.BackColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_9_Button.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_9_Button.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_9_Button.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_9_Button.BorderColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_9_Button.BorderColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_9_Button.BorderColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_9_Button.BorderColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_9_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_OpenRecentProject_9_Button.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_OpenRecentProject_9_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_OpenRecentProject_9_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Underline);
            this.m_OpenRecentProject_9_Button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(255)))));
            this.m_OpenRecentProject_9_Button.Location = new System.Drawing.Point(40, 394);
            this.m_OpenRecentProject_9_Button.Margin = new System.Windows.Forms.Padding(40, 0, 40, 0);
            this.m_OpenRecentProject_9_Button.Name = "m_OpenRecentProject_9_Button";
            this.m_OpenRecentProject_9_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_OpenRecentProject_9_Button.Size = new System.Drawing.Size(180, 20);
            this.m_OpenRecentProject_9_Button.TabIndex = 14;
            this.m_OpenRecentProject_9_Button.Text = "Recent project";
            this.m_OpenRecentProject_9_Button.Visible = false;
            this.m_OpenRecentProject_9_Button.Click += new System.EventHandler(this.OpenRecentProject_Button_Click);
            // 
            // m_OpenRecentProject_8_Button
            // 
            this.m_OpenRecentProject_8_Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_8_Button.BackColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_8_Button.BackColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_8_Button.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_8_Button.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_8_Button.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_8_Button.BorderColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_8_Button.BorderColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_8_Button.BorderColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_8_Button.BorderColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_8_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_OpenRecentProject_8_Button.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_OpenRecentProject_8_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_OpenRecentProject_8_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Underline);
            this.m_OpenRecentProject_8_Button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(255)))));
            this.m_OpenRecentProject_8_Button.Location = new System.Drawing.Point(40, 374);
            this.m_OpenRecentProject_8_Button.Margin = new System.Windows.Forms.Padding(40, 0, 40, 0);
            this.m_OpenRecentProject_8_Button.Name = "m_OpenRecentProject_8_Button";
            this.m_OpenRecentProject_8_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_OpenRecentProject_8_Button.Size = new System.Drawing.Size(180, 20);
            this.m_OpenRecentProject_8_Button.TabIndex = 13;
            this.m_OpenRecentProject_8_Button.Text = "Recent project";
            this.m_OpenRecentProject_8_Button.Visible = false;
            this.m_OpenRecentProject_8_Button.Click += new System.EventHandler(this.OpenRecentProject_Button_Click);
            // 
            // m_OpenRecentProject_7_Button
            // 
            this.m_OpenRecentProject_7_Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_7_Button.BackColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_7_Button.BackColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_7_Button.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_7_Button.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_7_Button.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_7_Button.BorderColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_7_Button.BorderColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_7_Button.BorderColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_7_Button.BorderColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_7_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_OpenRecentProject_7_Button.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_OpenRecentProject_7_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_OpenRecentProject_7_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Underline);
            this.m_OpenRecentProject_7_Button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(255)))));
            this.m_OpenRecentProject_7_Button.Location = new System.Drawing.Point(40, 354);
            this.m_OpenRecentProject_7_Button.Margin = new System.Windows.Forms.Padding(40, 0, 40, 0);
            this.m_OpenRecentProject_7_Button.Name = "m_OpenRecentProject_7_Button";
            this.m_OpenRecentProject_7_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_OpenRecentProject_7_Button.Size = new System.Drawing.Size(180, 20);
            this.m_OpenRecentProject_7_Button.TabIndex = 12;
            this.m_OpenRecentProject_7_Button.Text = "Recent project";
            this.m_OpenRecentProject_7_Button.Visible = false;
            this.m_OpenRecentProject_7_Button.Click += new System.EventHandler(this.OpenRecentProject_Button_Click);
            // 
            // m_OpenRecentProject_6_Button
            // 
            this.m_OpenRecentProject_6_Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_6_Button.BackColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_6_Button.BackColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_6_Button.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_6_Button.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_6_Button.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_6_Button.BorderColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_6_Button.BorderColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_6_Button.BorderColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_6_Button.BorderColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_6_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_OpenRecentProject_6_Button.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_OpenRecentProject_6_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_OpenRecentProject_6_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Underline);
            this.m_OpenRecentProject_6_Button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(255)))));
            this.m_OpenRecentProject_6_Button.Location = new System.Drawing.Point(40, 334);
            this.m_OpenRecentProject_6_Button.Margin = new System.Windows.Forms.Padding(40, 0, 40, 0);
            this.m_OpenRecentProject_6_Button.Name = "m_OpenRecentProject_6_Button";
            this.m_OpenRecentProject_6_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_OpenRecentProject_6_Button.Size = new System.Drawing.Size(180, 20);
            this.m_OpenRecentProject_6_Button.TabIndex = 11;
            this.m_OpenRecentProject_6_Button.Text = "Recent project";
            this.m_OpenRecentProject_6_Button.Visible = false;
            this.m_OpenRecentProject_6_Button.Click += new System.EventHandler(this.OpenRecentProject_Button_Click);
            // 
            // m_OpenRecentProject_5_Button
            // 
            this.m_OpenRecentProject_5_Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_5_Button.BackColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_5_Button.BackColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_5_Button.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_5_Button.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_5_Button.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_5_Button.BorderColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_5_Button.BorderColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_5_Button.BorderColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_5_Button.BorderColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_5_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_OpenRecentProject_5_Button.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_OpenRecentProject_5_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_OpenRecentProject_5_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Underline);
            this.m_OpenRecentProject_5_Button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(255)))));
            this.m_OpenRecentProject_5_Button.Location = new System.Drawing.Point(40, 314);
            this.m_OpenRecentProject_5_Button.Margin = new System.Windows.Forms.Padding(40, 0, 40, 0);
            this.m_OpenRecentProject_5_Button.Name = "m_OpenRecentProject_5_Button";
            this.m_OpenRecentProject_5_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_OpenRecentProject_5_Button.Size = new System.Drawing.Size(180, 20);
            this.m_OpenRecentProject_5_Button.TabIndex = 10;
            this.m_OpenRecentProject_5_Button.Text = "Recent project";
            this.m_OpenRecentProject_5_Button.Visible = false;
            this.m_OpenRecentProject_5_Button.Click += new System.EventHandler(this.OpenRecentProject_Button_Click);
            // 
            // m_OpenRecentProject_4_Button
            // 
            this.m_OpenRecentProject_4_Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_4_Button.BackColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_4_Button.BackColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_4_Button.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_4_Button.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_4_Button.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_4_Button.BorderColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_4_Button.BorderColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_4_Button.BorderColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_4_Button.BorderColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_4_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_OpenRecentProject_4_Button.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_OpenRecentProject_4_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_OpenRecentProject_4_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Underline);
            this.m_OpenRecentProject_4_Button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(255)))));
            this.m_OpenRecentProject_4_Button.Location = new System.Drawing.Point(40, 294);
            this.m_OpenRecentProject_4_Button.Margin = new System.Windows.Forms.Padding(40, 0, 40, 0);
            this.m_OpenRecentProject_4_Button.Name = "m_OpenRecentProject_4_Button";
            this.m_OpenRecentProject_4_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_OpenRecentProject_4_Button.Size = new System.Drawing.Size(180, 20);
            this.m_OpenRecentProject_4_Button.TabIndex = 9;
            this.m_OpenRecentProject_4_Button.Text = "Recent project";
            this.m_OpenRecentProject_4_Button.Visible = false;
            this.m_OpenRecentProject_4_Button.Click += new System.EventHandler(this.OpenRecentProject_Button_Click);
            // 
            // m_OpenRecentProject_3_Button
            // 
            this.m_OpenRecentProject_3_Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_3_Button.BackColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_3_Button.BackColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_3_Button.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_3_Button.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_3_Button.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_3_Button.BorderColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_3_Button.BorderColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_3_Button.BorderColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_3_Button.BorderColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_3_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_OpenRecentProject_3_Button.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_OpenRecentProject_3_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_OpenRecentProject_3_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Underline);
            this.m_OpenRecentProject_3_Button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(255)))));
            this.m_OpenRecentProject_3_Button.Location = new System.Drawing.Point(40, 274);
            this.m_OpenRecentProject_3_Button.Margin = new System.Windows.Forms.Padding(40, 0, 40, 0);
            this.m_OpenRecentProject_3_Button.Name = "m_OpenRecentProject_3_Button";
            this.m_OpenRecentProject_3_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_OpenRecentProject_3_Button.Size = new System.Drawing.Size(180, 20);
            this.m_OpenRecentProject_3_Button.TabIndex = 8;
            this.m_OpenRecentProject_3_Button.Text = "Recent project";
            this.m_OpenRecentProject_3_Button.Visible = false;
            this.m_OpenRecentProject_3_Button.Click += new System.EventHandler(this.OpenRecentProject_Button_Click);
            // 
            // m_OpenRecentProject_2_Button
            // 
            this.m_OpenRecentProject_2_Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_2_Button.BackColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_2_Button.BackColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_2_Button.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_2_Button.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_2_Button.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_2_Button.BorderColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_2_Button.BorderColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_2_Button.BorderColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_2_Button.BorderColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_2_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_OpenRecentProject_2_Button.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_OpenRecentProject_2_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_OpenRecentProject_2_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Underline);
            this.m_OpenRecentProject_2_Button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(255)))));
            this.m_OpenRecentProject_2_Button.Location = new System.Drawing.Point(40, 254);
            this.m_OpenRecentProject_2_Button.Margin = new System.Windows.Forms.Padding(40, 0, 40, 0);
            this.m_OpenRecentProject_2_Button.Name = "m_OpenRecentProject_2_Button";
            this.m_OpenRecentProject_2_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_OpenRecentProject_2_Button.Size = new System.Drawing.Size(180, 20);
            this.m_OpenRecentProject_2_Button.TabIndex = 7;
            this.m_OpenRecentProject_2_Button.Text = "Recent project";
            this.m_OpenRecentProject_2_Button.Visible = false;
            this.m_OpenRecentProject_2_Button.Click += new System.EventHandler(this.OpenRecentProject_Button_Click);
            // 
            // m_OpenRecentProject_1_Button
            // 
            this.m_OpenRecentProject_1_Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_1_Button.BackColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_1_Button.BackColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_1_Button.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_1_Button.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_1_Button.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_1_Button.BorderColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_1_Button.BorderColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_1_Button.BorderColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_1_Button.BorderColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_1_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_OpenRecentProject_1_Button.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_OpenRecentProject_1_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_OpenRecentProject_1_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Underline);
            this.m_OpenRecentProject_1_Button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(255)))));
            this.m_OpenRecentProject_1_Button.Location = new System.Drawing.Point(40, 234);
            this.m_OpenRecentProject_1_Button.Margin = new System.Windows.Forms.Padding(40, 0, 40, 0);
            this.m_OpenRecentProject_1_Button.Name = "m_OpenRecentProject_1_Button";
            this.m_OpenRecentProject_1_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_OpenRecentProject_1_Button.Size = new System.Drawing.Size(180, 20);
            this.m_OpenRecentProject_1_Button.TabIndex = 6;
            this.m_OpenRecentProject_1_Button.Text = "Recent project";
            this.m_OpenRecentProject_1_Button.Visible = false;
            this.m_OpenRecentProject_1_Button.Click += new System.EventHandler(this.OpenRecentProject_Button_Click);
            // 
            // m_OpenRecentProject_0_Button
            // 
            this.m_OpenRecentProject_0_Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_0_Button.BackColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_0_Button.BackColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_0_Button.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_0_Button.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_0_Button.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_0_Button.BorderColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_0_Button.BorderColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_0_Button.BorderColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_0_Button.BorderColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenRecentProject_0_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_OpenRecentProject_0_Button.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_OpenRecentProject_0_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_OpenRecentProject_0_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Underline);
            this.m_OpenRecentProject_0_Button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(255)))));
            this.m_OpenRecentProject_0_Button.Location = new System.Drawing.Point(40, 214);
            this.m_OpenRecentProject_0_Button.Margin = new System.Windows.Forms.Padding(40, 0, 40, 0);
            this.m_OpenRecentProject_0_Button.Name = "m_OpenRecentProject_0_Button";
            this.m_OpenRecentProject_0_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_OpenRecentProject_0_Button.Size = new System.Drawing.Size(180, 20);
            this.m_OpenRecentProject_0_Button.TabIndex = 5;
            this.m_OpenRecentProject_0_Button.Text = "Recent project";
            this.m_OpenRecentProject_0_Button.Visible = false;
            this.m_OpenRecentProject_0_Button.Click += new System.EventHandler(this.OpenRecentProject_Button_Click);
            // 
            // m_OpenSampleProject_1_Button
            // 
            this.m_OpenSampleProject_1_Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_1_Button.BackColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_1_Button.BackColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_1_Button.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_1_Button.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_1_Button.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_1_Button.BorderColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_1_Button.BorderColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_1_Button.BorderColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_1_Button.BorderColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_1_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_OpenSampleProject_1_Button.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_OpenSampleProject_1_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_OpenSampleProject_1_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Underline);
            this.m_OpenSampleProject_1_Button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(255)))));
            this.m_OpenSampleProject_1_Button.Location = new System.Drawing.Point(40, 184);
            this.m_OpenSampleProject_1_Button.Margin = new System.Windows.Forms.Padding(40, 0, 40, 10);
            this.m_OpenSampleProject_1_Button.Name = "m_OpenSampleProject_1_Button";
            this.m_OpenSampleProject_1_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_OpenSampleProject_1_Button.Size = new System.Drawing.Size(180, 20);
            this.m_OpenSampleProject_1_Button.TabIndex = 4;
            this.m_OpenSampleProject_1_Button.Text = "Single family house";
            this.m_OpenSampleProject_1_Button.Click += new System.EventHandler(this.OpenSampleProject_Button_Click);
            // 
            // m_OpenSampleProject_0_Button
            // 
            this.m_OpenSampleProject_0_Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_0_Button.BackColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_0_Button.BackColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_0_Button.BackColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_0_Button.BackColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_0_Button.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_0_Button.BorderColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_0_Button.BorderColor_Focused = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_0_Button.BorderColor_Hovered = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_0_Button.BorderColor_Pressed = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_OpenSampleProject_0_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_OpenSampleProject_0_Button.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_OpenSampleProject_0_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_OpenSampleProject_0_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Underline);
            this.m_OpenSampleProject_0_Button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(255)))));
            this.m_OpenSampleProject_0_Button.Location = new System.Drawing.Point(40, 164);
            this.m_OpenSampleProject_0_Button.Margin = new System.Windows.Forms.Padding(40, 10, 40, 0);
            this.m_OpenSampleProject_0_Button.Name = "m_OpenSampleProject_0_Button";
            this.m_OpenSampleProject_0_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_OpenSampleProject_0_Button.Size = new System.Drawing.Size(180, 20);
            this.m_OpenSampleProject_0_Button.TabIndex = 0;
            this.m_OpenSampleProject_0_Button.Text = "Home office and family space";
            this.m_OpenSampleProject_0_Button.Click += new System.EventHandler(this.OpenSampleProject_Button_Click);
            // 
            // m_CreateProject_Button
            // 
            this.m_CreateProject_Button.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_CreateProject_Button.BackColor_Disabled = System.Drawing.SystemColors.ControlLightLight;
            this.m_CreateProject_Button.BackColor_Focused = System.Drawing.SystemColors.ControlLightLight;
            this.m_CreateProject_Button.BackColor_Hovered = System.Drawing.SystemColors.GradientInactiveCaption;
            this.m_CreateProject_Button.BackColor_Pressed = System.Drawing.SystemColors.ActiveBorder;
            this.m_CreateProject_Button.BorderColor = System.Drawing.Color.LightGray;
            this.m_CreateProject_Button.BorderColor_Disabled = System.Drawing.Color.LightGray;
            this.m_CreateProject_Button.BorderColor_Focused = System.Drawing.Color.DarkGray;
            this.m_CreateProject_Button.BorderColor_Hovered = System.Drawing.Color.LightGray;
            this.m_CreateProject_Button.BorderColor_Pressed = System.Drawing.Color.LightGray;
            this.m_CreateProject_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_CreateProject_Button.FocusCuesColor = System.Drawing.Color.DarkGray;
            this.m_CreateProject_Button.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.m_CreateProject_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 12F);
            this.m_CreateProject_Button.ForeColor = System.Drawing.Color.Black;
            this.m_CreateProject_Button.Location = new System.Drawing.Point(40, 20);
            this.m_CreateProject_Button.Margin = new System.Windows.Forms.Padding(40, 20, 40, 5);
            this.m_CreateProject_Button.Name = "m_CreateProject_Button";
            this.m_CreateProject_Button.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.m_CreateProject_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_CreateProject_Button.Size = new System.Drawing.Size(180, 40);
            this.m_CreateProject_Button.TabIndex = 3;
            this.m_CreateProject_Button.Text = "Start new survey";
            this.m_CreateProject_Button.Click += new System.EventHandler(this.CreateProject_Button_Click);
            // 
            // m_RecentProjects_Label
            // 
            this.m_RecentProjects_Label.AutoSize = true;
            this.m_RecentProjects_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_RecentProjects_Label.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
            this.m_RecentProjects_Label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.m_RecentProjects_Label.Location = new System.Drawing.Point(40, 135);
            this.m_RecentProjects_Label.Margin = new System.Windows.Forms.Padding(40, 20, 40, 0);
            this.m_RecentProjects_Label.Name = "m_RecentProjects_Label";
            this.m_RecentProjects_Label.Size = new System.Drawing.Size(180, 19);
            this.m_RecentProjects_Label.TabIndex = 0;
            this.m_RecentProjects_Label.Text = "Recent projects:";
            this.m_RecentProjects_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_OpenProject_Button
            // 
            this.m_OpenProject_Button.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_OpenProject_Button.BackColor_Disabled = System.Drawing.SystemColors.ControlLightLight;
            this.m_OpenProject_Button.BackColor_Focused = System.Drawing.SystemColors.ControlLightLight;
            this.m_OpenProject_Button.BackColor_Hovered = System.Drawing.SystemColors.GradientInactiveCaption;
            this.m_OpenProject_Button.BackColor_Pressed = System.Drawing.SystemColors.ActiveBorder;
            this.m_OpenProject_Button.BorderColor = System.Drawing.Color.LightGray;
            this.m_OpenProject_Button.BorderColor_Disabled = System.Drawing.Color.LightGray;
            this.m_OpenProject_Button.BorderColor_Focused = System.Drawing.Color.DarkGray;
            this.m_OpenProject_Button.BorderColor_Hovered = System.Drawing.Color.LightGray;
            this.m_OpenProject_Button.BorderColor_Pressed = System.Drawing.Color.LightGray;
            this.m_OpenProject_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_OpenProject_Button.FocusCuesColor = System.Drawing.Color.DarkGray;
            this.m_OpenProject_Button.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.m_OpenProject_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 12F);
            this.m_OpenProject_Button.ForeColor = System.Drawing.Color.Black;
            this.m_OpenProject_Button.Location = new System.Drawing.Point(40, 70);
            this.m_OpenProject_Button.Margin = new System.Windows.Forms.Padding(40, 5, 40, 5);
            this.m_OpenProject_Button.Name = "m_OpenProject_Button";
            this.m_OpenProject_Button.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.m_OpenProject_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_OpenProject_Button.Size = new System.Drawing.Size(180, 40);
            this.m_OpenProject_Button.TabIndex = 1;
            this.m_OpenProject_Button.Text = "Open a saved project";
            this.m_OpenProject_Button.Click += new System.EventHandler(this.OpenProject_Button_Click);
            // 
            // m_NetworksTreeView
            // 
            this.m_NetworksTreeView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(240)))), ((int)(((byte)(245)))));
            this.m_NetworksTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_NetworksTreeView.CheckBoxes = true;
            this.m_NetworksTreeView.Controls.Add(this.m_NoNetworks_FlowLayoutPanel);
            this.m_NetworksTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_NetworksTreeView.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.m_NetworksTreeView.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F);
            this.m_NetworksTreeView.HideSelection = false;
            this.m_NetworksTreeView.Indent = 15;
            this.m_NetworksTreeView.ItemHeight = 18;
            this.m_NetworksTreeView.Location = new System.Drawing.Point(0, 0);
            this.m_NetworksTreeView.Margin = new System.Windows.Forms.Padding(0);
            this.m_NetworksTreeView.Name = "m_NetworksTreeView";
            this.m_NetworksTreeView.ShowLines = false;
            this.m_NetworksTreeView.ShowNodeToolTips = true;
            this.m_NetworksTreeView.Size = new System.Drawing.Size(260, 474);
            this.m_NetworksTreeView.TabIndex = 0;
            this.m_NetworksTreeView.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.NetworksTreeView_BeforeCheck);
            this.m_NetworksTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.NetworksTreeView_AfterCheck);
            this.m_NetworksTreeView.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.NetworksTreeView_DrawNode);
            this.m_NetworksTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.NetworksTreeView_AfterSelect);
            this.m_NetworksTreeView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NetworksTreeView_MouseClick);
            this.m_NetworksTreeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.NetworksTreeView_MouseDown);
            // 
            // m_NoNetworks_FlowLayoutPanel
            // 
            this.m_NoNetworks_FlowLayoutPanel.Controls.Add(this.m_NoNetworks_Label);
            this.m_NoNetworks_FlowLayoutPanel.Controls.Add(this.m_ClickToScan_Label);
            this.m_NoNetworks_FlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_NoNetworks_FlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.m_NoNetworks_FlowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_NoNetworks_FlowLayoutPanel.Name = "m_NoNetworks_FlowLayoutPanel";
            this.m_NoNetworks_FlowLayoutPanel.Size = new System.Drawing.Size(260, 474);
            this.m_NoNetworks_FlowLayoutPanel.TabIndex = 5;
            this.m_NoNetworks_FlowLayoutPanel.WrapContents = false;
            // 
            // m_NoNetworks_Label
            // 
            this.m_NoNetworks_Label.AutoSize = true;
            this.m_NoNetworks_Label.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.m_NoNetworks_Label.Location = new System.Drawing.Point(10, 10);
            this.m_NoNetworks_Label.Margin = new System.Windows.Forms.Padding(10, 10, 10, 0);
            this.m_NoNetworks_Label.Name = "m_NoNetworks_Label";
            this.m_NoNetworks_Label.Size = new System.Drawing.Size(170, 19);
            this.m_NoNetworks_Label.TabIndex = 0;
            this.m_NoNetworks_Label.Text = "No networks detected yet.";
            // 
            // m_ClickToScan_Label
            // 
            this.m_ClickToScan_Label.AutoSize = true;
            this.m_ClickToScan_Label.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.m_ClickToScan_Label.Location = new System.Drawing.Point(10, 29);
            this.m_ClickToScan_Label.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.m_ClickToScan_Label.Name = "m_ClickToScan_Label";
            this.m_ClickToScan_Label.Size = new System.Drawing.Size(222, 19);
            this.m_ClickToScan_Label.TabIndex = 0;
            this.m_ClickToScan_Label.Text = "Click on the map to start scanning.";
            // 
            // m_TableLayoutPanel2
            // 
            this.m_TableLayoutPanel2.ColumnCount = 1;
            this.m_TableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_TableLayoutPanel2.Controls.Add(this.m_PanelFooterBackground, 0, 1);
            this.m_TableLayoutPanel2.Controls.Add(this.m_PanelWorkSurveyBackground, 0, 0);
            this.m_TableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.m_TableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.m_TableLayoutPanel2.Name = "m_TableLayoutPanel2";
            this.m_TableLayoutPanel2.RowCount = 2;
            this.m_TableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_TableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 47F));
            this.m_TableLayoutPanel2.Size = new System.Drawing.Size(638, 521);
            this.m_TableLayoutPanel2.TabIndex = 0;
            // 
            // m_PanelFooterBackground
            // 
            this.m_PanelFooterBackground.Borders = LorlaTo.Controls.BorderedPanel.Side.Top;
            this.m_PanelFooterBackground.Controls.Add(this.m_FooterPanel);
            this.m_PanelFooterBackground.Controls.Add(this.m_FooterPanelSurveySettings);
            this.m_PanelFooterBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_PanelFooterBackground.Location = new System.Drawing.Point(0, 474);
            this.m_PanelFooterBackground.Margin = new System.Windows.Forms.Padding(0);
            this.m_PanelFooterBackground.Name = "m_PanelFooterBackground";
            this.m_PanelFooterBackground.Size = new System.Drawing.Size(638, 47);
            this.m_PanelFooterBackground.TabIndex = 0;
            // 
            // m_FooterPanel
            // 
            this.m_FooterPanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_FooterPanel.Borders = LorlaTo.Controls.BorderedPanel.Side.Top;
            this.m_FooterPanel.Controls.Add(this.m_TableLayoutPanel4);
            this.m_FooterPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_FooterPanel.Location = new System.Drawing.Point(0, 0);
            this.m_FooterPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_FooterPanel.Name = "m_FooterPanel";
            this.m_FooterPanel.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.m_FooterPanel.Size = new System.Drawing.Size(638, 47);
            this.m_FooterPanel.TabIndex = 3;
            // 
            // m_TableLayoutPanel4
            // 
            this.m_TableLayoutPanel4.ColumnCount = 10;
            this.m_TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 90F));
            this.m_TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 5F));
            this.m_TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 5F));
            this.m_TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_TableLayoutPanel4.Controls.Add(this.m_StopResume_Button, 0, 0);
            this.m_TableLayoutPanel4.Controls.Add(this.m_Legend_ImageBox, 6, 1);
            this.m_TableLayoutPanel4.Controls.Add(this.m_Undo_Button, 1, 0);
            this.m_TableLayoutPanel4.Controls.Add(this.m_ButtonViewSettings, 9, 0);
            this.m_TableLayoutPanel4.Controls.Add(this.m_VisualizationType_Button, 3, 0);
            this.m_TableLayoutPanel4.Controls.Add(this.m_LeftLegendIcon_ImageBox, 7, 2);
            this.m_TableLayoutPanel4.Controls.Add(this.m_RightLegendIcon_ImageBox, 5, 2);
            this.m_TableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TableLayoutPanel4.Location = new System.Drawing.Point(0, 1);
            this.m_TableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.m_TableLayoutPanel4.Name = "m_TableLayoutPanel4";
            this.m_TableLayoutPanel4.RowCount = 5;
            this.m_TableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_TableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_TableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_TableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_TableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_TableLayoutPanel4.Size = new System.Drawing.Size(638, 46);
            this.m_TableLayoutPanel4.TabIndex = 6;
            // 
            // m_StopResume_Button
            // 
            this.m_StopResume_Button.AutoSize = true;
            this.m_StopResume_Button.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_StopResume_Button.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_StopResume_Button.BackColorOnDisabled = System.Drawing.SystemColors.ControlLightLight;
            this.m_StopResume_Button.BackColorOnFocus = System.Drawing.Color.Transparent;
            this.m_StopResume_Button.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(230)))), ((int)(((byte)(255)))));
            this.m_StopResume_Button.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(210)))), ((int)(((byte)(235)))));
            this.m_StopResume_Button.BackColorOnToggled = System.Drawing.SystemColors.ControlLightLight;
            this.m_StopResume_Button.BorderColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_StopResume_Button.BorderColorOnDisabled = System.Drawing.Color.Transparent;
            this.m_StopResume_Button.BorderColorOnFocus = System.Drawing.Color.Transparent;
            this.m_StopResume_Button.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_StopResume_Button.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(225)))), ((int)(((byte)(250)))));
            this.m_StopResume_Button.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(205)))), ((int)(((byte)(230)))));
            this.m_StopResume_Button.BorderColorOnToggled = System.Drawing.SystemColors.ControlLightLight;
            this.m_StopResume_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_StopResume_Button.Font = new System.Drawing.Font("Segoe UI", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Regular | System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.m_StopResume_Button.ForeColor = System.Drawing.Color.Black;
            this.m_StopResume_Button.ForeColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.m_StopResume_Button.ForeColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_StopResume_Button.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_StopResume_Button.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_StopResume_Button.ForeColorOnToggled = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            imageVariant3.Image = global::LorlaTo.Properties.Resources.Btn_Resume_24x24;
            imageVariant4.Image = global::LorlaTo.Properties.Resources.Btn_Resume_30x30;
            imageVariant4.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125;
            imageVariant5.Image = global::LorlaTo.Properties.Resources.Btn_Resume_36x36;
            imageVariant5.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
            imageVariant6.Image = global::LorlaTo.Properties.Resources.Btn_Resume_48x48;
            imageVariant6.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_StopResume_Button.Image.Variants.Add(imageVariant3);
            this.m_StopResume_Button.Image.Variants.Add(imageVariant4);
            this.m_StopResume_Button.Image.Variants.Add(imageVariant5);
            this.m_StopResume_Button.Image.Variants.Add(imageVariant6);
            this.m_StopResume_Button.IsToggled = false;
            this.m_StopResume_Button.Location = new System.Drawing.Point(1, 1);
            this.m_StopResume_Button.Margin = new System.Windows.Forms.Padding(1);
            this.m_StopResume_Button.Menu = null;
            this.m_StopResume_Button.Name = "m_StopResume_Button";
            this.m_StopResume_Button.Padding = new System.Windows.Forms.Padding(8, 3, 10, 2);
            this.m_StopResume_Button.PictureTextSpace = 5;
            this.m_TableLayoutPanel4.SetRowSpan(this.m_StopResume_Button, 5);
            this.m_StopResume_Button.Size = new System.Drawing.Size(131, 44);
            this.m_StopResume_Button.TabIndex = 1;
            this.m_StopResume_Button.Text = "RESUME SCAN";
            this.m_StopResume_Button.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            imageVariant7.Image = global::LorlaTo.Properties.Resources.Btn_Pause_24x24;
            imageVariant8.Image = global::LorlaTo.Properties.Resources.Btn_Pause_30x30;
            imageVariant8.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125;
            imageVariant9.Image = global::LorlaTo.Properties.Resources.Btn_Pause_36x36;
            imageVariant9.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
            imageVariant10.Image = global::LorlaTo.Properties.Resources.Btn_Pause_48x48;
            imageVariant10.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_StopResume_Button.ToggledImage.Variants.Add(imageVariant7);
            this.m_StopResume_Button.ToggledImage.Variants.Add(imageVariant8);
            this.m_StopResume_Button.ToggledImage.Variants.Add(imageVariant9);
            this.m_StopResume_Button.ToggledImage.Variants.Add(imageVariant10);
            this.m_StopResume_Button.IsToggledChanging += new System.ComponentModel.CancelEventHandler(this.StopResume_Button_ToggledChanging);
            this.m_StopResume_Button.IsToggledChanged += new System.EventHandler(this.StopResume_Button_ToggledChanged);
            // 
            // m_Legend_ImageBox
            // 
            this.m_Legend_ImageBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.m_Legend_ImageBox.Bordered = true;
            this.m_Legend_ImageBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Legend_ImageBox.Fit = false;
            this.m_Legend_ImageBox.Image.Variants.Add(imageVariant11);
            this.m_Legend_ImageBox.Location = new System.Drawing.Point(398, 8);
            this.m_Legend_ImageBox.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.m_Legend_ImageBox.Name = "m_Legend_ImageBox";
            this.m_TableLayoutPanel4.SetRowSpan(this.m_Legend_ImageBox, 3);
            this.m_Legend_ImageBox.Size = new System.Drawing.Size(160, 29);
            this.m_Legend_ImageBox.TabIndex = 2;
            this.m_Legend_ImageBox.TabStop = false;
            // 
            // m_Undo_Button
            // 
            this.m_Undo_Button.AutoSize = true;
            this.m_Undo_Button.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_Undo_Button.BackColor_Disabled = System.Drawing.SystemColors.ControlLightLight;
            this.m_Undo_Button.BackColor_Focused = System.Drawing.Color.Transparent;
            this.m_Undo_Button.BorderColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_Undo_Button.BorderColor_Disabled = System.Drawing.Color.Transparent;
            this.m_Undo_Button.BorderColor_Focused = System.Drawing.Color.Transparent;
            this.m_Undo_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Undo_Button.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_Undo_Button.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.m_Undo_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.m_Undo_Button.ForeColor = System.Drawing.Color.Black;
            this.m_Undo_Button.ForeColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            imageVariant12.Image = global::LorlaTo.Properties.Resources.Btn_Undo_24x24;
            imageVariant13.Image = global::LorlaTo.Properties.Resources.Btn_Undo_30x30;
            imageVariant13.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125;
            imageVariant14.Image = global::LorlaTo.Properties.Resources.Btn_Undo_36x36;
            imageVariant14.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
            imageVariant15.Image = global::LorlaTo.Properties.Resources.Btn_Undo_48x48;
            imageVariant15.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_Undo_Button.Image.Variants.Add(imageVariant12);
            this.m_Undo_Button.Image.Variants.Add(imageVariant13);
            this.m_Undo_Button.Image.Variants.Add(imageVariant14);
            this.m_Undo_Button.Image.Variants.Add(imageVariant15);
            this.m_Undo_Button.Location = new System.Drawing.Point(134, 1);
            this.m_Undo_Button.Margin = new System.Windows.Forms.Padding(1);
            this.m_Undo_Button.MinimumSize = new System.Drawing.Size(160, 44);
            this.m_Undo_Button.Name = "m_Undo_Button";
            this.m_Undo_Button.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.m_Undo_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_TableLayoutPanel4.SetRowSpan(this.m_Undo_Button, 5);
            this.m_Undo_Button.Size = new System.Drawing.Size(160, 44);
            this.m_Undo_Button.TabIndex = 2;
            this.m_Undo_Button.Text = "UNDO LAST POINT";
            this.m_Undo_Button.Click += new System.EventHandler(this.Undo_Button_Click);
            // 
            // m_ButtonViewSettings
            // 
            this.m_ButtonViewSettings.AutoSize = true;
            this.m_ButtonViewSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_ButtonViewSettings.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_ButtonViewSettings.BackColorOnDisabled = System.Drawing.SystemColors.ControlLightLight;
            this.m_ButtonViewSettings.BackColorOnFocus = System.Drawing.Color.Transparent;
            this.m_ButtonViewSettings.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(230)))), ((int)(((byte)(255)))));
            this.m_ButtonViewSettings.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(210)))), ((int)(((byte)(235)))));
            this.m_ButtonViewSettings.BorderColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_ButtonViewSettings.BorderColorOnDisabled = System.Drawing.Color.Transparent;
            this.m_ButtonViewSettings.BorderColorOnFocus = System.Drawing.Color.Transparent;
            this.m_ButtonViewSettings.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_ButtonViewSettings.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(225)))), ((int)(((byte)(250)))));
            this.m_ButtonViewSettings.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(205)))), ((int)(((byte)(230)))));
            this.m_ButtonViewSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ButtonViewSettings.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.m_ButtonViewSettings.ForeColor = System.Drawing.Color.Black;
            this.m_ButtonViewSettings.ForeColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.m_ButtonViewSettings.ForeColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_ButtonViewSettings.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_ButtonViewSettings.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            imageVariant16.Image = global::LorlaTo.Properties.Resources.Btn_MapPrefs_42x32;
            imageVariant17.Image = global::LorlaTo.Properties.Resources.Btn_MapPrefs_84x64;
            imageVariant17.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_ButtonViewSettings.Image.Variants.Add(imageVariant16);
            this.m_ButtonViewSettings.Image.Variants.Add(imageVariant17);
            this.m_ButtonViewSettings.Location = new System.Drawing.Point(578, 1);
            this.m_ButtonViewSettings.Margin = new System.Windows.Forms.Padding(5, 1, 1, 1);
            this.m_ButtonViewSettings.Menu = null;
            this.m_ButtonViewSettings.Name = "m_ButtonViewSettings";
            this.m_ButtonViewSettings.Padding = new System.Windows.Forms.Padding(8, 3, 5, 2);
            this.m_ButtonViewSettings.PictureTextSpace = 0;
            this.m_TableLayoutPanel4.SetRowSpan(this.m_ButtonViewSettings, 5);
            this.m_ButtonViewSettings.Size = new System.Drawing.Size(61, 44);
            this.m_ButtonViewSettings.TabIndex = 3;
            this.m_ButtonViewSettings.Text = " ";
            this.m_ButtonViewSettings.Click += new System.EventHandler(this.ButtonViewSettings_Click);
            // 
            // m_VisualizationType_Button
            // 
            this.m_VisualizationType_Button.AutoEllipsis = true;
            this.m_VisualizationType_Button.BackColor = System.Drawing.Color.White;
            this.m_VisualizationType_Button.BackColorOnDisabled = System.Drawing.Color.White;
            this.m_VisualizationType_Button.BackColorOnFocus = System.Drawing.Color.Transparent;
            this.m_VisualizationType_Button.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(230)))), ((int)(((byte)(255)))));
            this.m_VisualizationType_Button.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(210)))), ((int)(((byte)(235)))));
            this.m_VisualizationType_Button.BorderColor = System.Drawing.Color.Transparent;
            this.m_VisualizationType_Button.BorderColorOnDisabled = System.Drawing.Color.Transparent;
            this.m_VisualizationType_Button.BorderColorOnFocus = System.Drawing.Color.Transparent;
            this.m_VisualizationType_Button.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_VisualizationType_Button.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(225)))), ((int)(((byte)(250)))));
            this.m_VisualizationType_Button.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(205)))), ((int)(((byte)(230)))));
            this.m_VisualizationType_Button.CausesValidation = false;
            this.m_VisualizationType_Button.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_VisualizationType_Button.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.m_VisualizationType_Button.ForeColor = System.Drawing.Color.Black;
            this.m_VisualizationType_Button.ForeColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.m_VisualizationType_Button.ForeColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_VisualizationType_Button.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_VisualizationType_Button.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_VisualizationType_Button.IsMenuShowingOnClick = true;
            this.m_VisualizationType_Button.Location = new System.Drawing.Point(178, 1);
            this.m_VisualizationType_Button.Margin = new System.Windows.Forms.Padding(5, 1, 5, 1);
            this.m_VisualizationType_Button.Menu = this.m_VisualizationType_ContextMenuStrip;
            this.m_VisualizationType_Button.Name = "m_VisualizationType_Button";
            this.m_VisualizationType_Button.Padding = new System.Windows.Forms.Padding(2, 3, 2, 2);
            this.m_VisualizationType_Button.PictureTextSpace = 2;
            this.m_TableLayoutPanel4.SetRowSpan(this.m_VisualizationType_Button, 5);
            this.m_VisualizationType_Button.Size = new System.Drawing.Size(200, 44);
            this.m_VisualizationType_Button.TabIndex = 6;
            this.m_VisualizationType_Button.Text = "_SIGNAL_LEVEL_";
            // 
            // m_VisualizationType_ContextMenuStrip
            // 
            this.m_VisualizationType_ContextMenuStrip.BackColor = System.Drawing.Color.White;
            this.m_VisualizationType_ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_Passive_MenuItem,
            this.m_Signal_MenuItem,
            this.m_Sir_MenuItem,
            this.m_AccessPointQuantity_MenuItem,
            this.m_BandCoverage_MenuItem,
            this.m_PhyModeCoverage_MenuItem,
            this.m_Active_MenuItem,
            this.m_DownloadSpeed_MenuItem,
            this.m_UploadSpeed_MenuItem,
            this.m_WirelessTransmitRate_MenuItem,
            this.m_Troubleshootings_MenuItem,
            this.m_LowSignal_MenuItem,
            this.m_OverlappingChannels_MenuItem,
            this.m_LowDownloadSpeed_MenuItem,
            this.m_LowUploadSpeed_MenuItem});
            this.m_VisualizationType_ContextMenuStrip.Name = "IntervalMenuStrip";
            this.m_VisualizationType_ContextMenuStrip.ShowImageMargin = false;
            this.m_VisualizationType_ContextMenuStrip.Size = new System.Drawing.Size(192, 334);
            this.m_VisualizationType_ContextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.VisualizationType_ContextMenuStrip_ItemClicked);
            // 
            // m_Passive_MenuItem
            // 
            this.m_Passive_MenuItem.Enabled = false;
            this.m_Passive_MenuItem.Name = "m_Passive_MenuItem";
            this.m_Passive_MenuItem.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2);
            this.m_Passive_MenuItem.Size = new System.Drawing.Size(192, 22);
            this.m_Passive_MenuItem.Text = "Passive";
            // 
            // m_Signal_MenuItem
            // 
            this.m_Signal_MenuItem.Name = "m_Signal_MenuItem";
            this.m_Signal_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 10, 2);
            this.m_Signal_MenuItem.Size = new System.Drawing.Size(192, 22);
            this.m_Signal_MenuItem.Text = "Signal";
            // 
            // m_Sir_MenuItem
            // 
            this.m_Sir_MenuItem.Name = "m_Sir_MenuItem";
            this.m_Sir_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 10, 2);
            this.m_Sir_MenuItem.Size = new System.Drawing.Size(192, 22);
            this.m_Sir_MenuItem.Text = "Signal to interference";
            // 
            // m_AccessPointQuantity_MenuItem
            // 
            this.m_AccessPointQuantity_MenuItem.Name = "m_AccessPointQuantity_MenuItem";
            this.m_AccessPointQuantity_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 10, 2);
            this.m_AccessPointQuantity_MenuItem.Size = new System.Drawing.Size(192, 22);
            this.m_AccessPointQuantity_MenuItem.Text = "Access point quantity";
            // 
            // m_BandCoverage_MenuItem
            // 
            this.m_BandCoverage_MenuItem.Name = "m_BandCoverage_MenuItem";
            this.m_BandCoverage_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 10, 2);
            this.m_BandCoverage_MenuItem.Size = new System.Drawing.Size(192, 22);
            this.m_BandCoverage_MenuItem.Text = "Band coverage";
            // 
            // m_PhyModeCoverage_MenuItem
            // 
            this.m_PhyModeCoverage_MenuItem.Name = "m_PhyModeCoverage_MenuItem";
            this.m_PhyModeCoverage_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 10, 2);
            this.m_PhyModeCoverage_MenuItem.Size = new System.Drawing.Size(192, 22);
            this.m_PhyModeCoverage_MenuItem.Text = "PHY mode coverage";
            // 
            // m_Active_MenuItem
            // 
            this.m_Active_MenuItem.Enabled = false;
            this.m_Active_MenuItem.Name = "m_Active_MenuItem";
            this.m_Active_MenuItem.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2);
            this.m_Active_MenuItem.Size = new System.Drawing.Size(192, 22);
            this.m_Active_MenuItem.Text = "Active";
            // 
            // m_DownloadSpeed_MenuItem
            // 
            this.m_DownloadSpeed_MenuItem.Name = "m_DownloadSpeed_MenuItem";
            this.m_DownloadSpeed_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 10, 2);
            this.m_DownloadSpeed_MenuItem.Size = new System.Drawing.Size(192, 22);
            this.m_DownloadSpeed_MenuItem.Text = "Download speed";
            // 
            // m_UploadSpeed_MenuItem
            // 
            this.m_UploadSpeed_MenuItem.Name = "m_UploadSpeed_MenuItem";
            this.m_UploadSpeed_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 10, 2);
            this.m_UploadSpeed_MenuItem.Size = new System.Drawing.Size(192, 22);
            this.m_UploadSpeed_MenuItem.Text = "Upload speed";
            // 
            // m_WirelessTransmitRate_MenuItem
            // 
            this.m_WirelessTransmitRate_MenuItem.Name = "m_WirelessTransmitRate_MenuItem";
            this.m_WirelessTransmitRate_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 10, 2);
            this.m_WirelessTransmitRate_MenuItem.Size = new System.Drawing.Size(192, 22);
            this.m_WirelessTransmitRate_MenuItem.Text = "Wireless transmit rate";
            // 
            // m_Troubleshootings_MenuItem
            // 
            this.m_Troubleshootings_MenuItem.Enabled = false;
            this.m_Troubleshootings_MenuItem.Name = "m_Troubleshootings_MenuItem";
            this.m_Troubleshootings_MenuItem.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2);
            this.m_Troubleshootings_MenuItem.Size = new System.Drawing.Size(192, 22);
            this.m_Troubleshootings_MenuItem.Text = "Troubleshootings";
            // 
            // m_LowSignal_MenuItem
            // 
            this.m_LowSignal_MenuItem.Name = "m_LowSignal_MenuItem";
            this.m_LowSignal_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 10, 2);
            this.m_LowSignal_MenuItem.Size = new System.Drawing.Size(192, 22);
            this.m_LowSignal_MenuItem.Text = "Low signal level";
            // 
            // m_OverlappingChannels_MenuItem
            // 
            this.m_OverlappingChannels_MenuItem.Name = "m_OverlappingChannels_MenuItem";
            this.m_OverlappingChannels_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 10, 2);
            this.m_OverlappingChannels_MenuItem.Size = new System.Drawing.Size(192, 22);
            this.m_OverlappingChannels_MenuItem.Text = "Overlapping channels (SIR)";
            // 
            // m_LowDownloadSpeed_MenuItem
            // 
            this.m_LowDownloadSpeed_MenuItem.Name = "m_LowDownloadSpeed_MenuItem";
            this.m_LowDownloadSpeed_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 10, 2);
            this.m_LowDownloadSpeed_MenuItem.Size = new System.Drawing.Size(192, 22);
            this.m_LowDownloadSpeed_MenuItem.Text = "Low download speed";
            // 
            // m_LowUploadSpeed_MenuItem
            // 
            this.m_LowUploadSpeed_MenuItem.Name = "m_LowUploadSpeed_MenuItem";
            this.m_LowUploadSpeed_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 10, 2);
            this.m_LowUploadSpeed_MenuItem.Size = new System.Drawing.Size(192, 22);
            this.m_LowUploadSpeed_MenuItem.Text = "Low upload speed";
            // 
            // m_LeftLegendIcon_ImageBox
            // 
            imageVariant18.Image = global::LorlaTo.Properties.Resources.Srv_Good_16x16;
            imageVariant19.Image = global::LorlaTo.Properties.Resources.Srv_Good_20x20;
            imageVariant19.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125;
            imageVariant20.Image = global::LorlaTo.Properties.Resources.Srv_Good_24x24;
            imageVariant20.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
            imageVariant21.Image = global::LorlaTo.Properties.Resources.Srv_Good_32x32;
            imageVariant21.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_LeftLegendIcon_ImageBox.Image.Variants.Add(imageVariant18);
            this.m_LeftLegendIcon_ImageBox.Image.Variants.Add(imageVariant19);
            this.m_LeftLegendIcon_ImageBox.Image.Variants.Add(imageVariant20);
            this.m_LeftLegendIcon_ImageBox.Image.Variants.Add(imageVariant21);
            this.m_LeftLegendIcon_ImageBox.Location = new System.Drawing.Point(563, 14);
            this.m_LeftLegendIcon_ImageBox.Margin = new System.Windows.Forms.Padding(0);
            this.m_LeftLegendIcon_ImageBox.Name = "m_LeftLegendIcon_ImageBox";
            this.m_LeftLegendIcon_ImageBox.Size = new System.Drawing.Size(16, 16);
            this.m_LeftLegendIcon_ImageBox.TabIndex = 7;
            // 
            // m_RightLegendIcon_ImageBox
            // 
            imageVariant22.Image = global::LorlaTo.Properties.Resources.Srv_Bad_16x16;
            imageVariant23.Image = global::LorlaTo.Properties.Resources.Srv_Bad_20x20;
            imageVariant23.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125;
            imageVariant24.Image = global::LorlaTo.Properties.Resources.Srv_Bad_24x24;
            imageVariant24.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
            imageVariant25.Image = global::LorlaTo.Properties.Resources.Srv_Bad_32x32;
            imageVariant25.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_RightLegendIcon_ImageBox.Image.Variants.Add(imageVariant22);
            this.m_RightLegendIcon_ImageBox.Image.Variants.Add(imageVariant23);
            this.m_RightLegendIcon_ImageBox.Image.Variants.Add(imageVariant24);
            this.m_RightLegendIcon_ImageBox.Image.Variants.Add(imageVariant25);
            this.m_RightLegendIcon_ImageBox.Location = new System.Drawing.Point(377, 14);
            this.m_RightLegendIcon_ImageBox.Margin = new System.Windows.Forms.Padding(0);
            this.m_RightLegendIcon_ImageBox.Name = "m_RightLegendIcon_ImageBox";
            this.m_RightLegendIcon_ImageBox.Size = new System.Drawing.Size(16, 16);
            this.m_RightLegendIcon_ImageBox.TabIndex = 8;
            // 
            // m_FooterPanelSurveySettings
            // 
            this.m_FooterPanelSurveySettings.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_FooterPanelSurveySettings.Borders = LorlaTo.Controls.BorderedPanel.Side.Top;
            this.m_FooterPanelSurveySettings.Controls.Add(this.m_TableLayoutPanel3);
            this.m_FooterPanelSurveySettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_FooterPanelSurveySettings.Location = new System.Drawing.Point(0, 0);
            this.m_FooterPanelSurveySettings.Margin = new System.Windows.Forms.Padding(0);
            this.m_FooterPanelSurveySettings.Name = "m_FooterPanelSurveySettings";
            this.m_FooterPanelSurveySettings.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.m_FooterPanelSurveySettings.Size = new System.Drawing.Size(638, 47);
            this.m_FooterPanelSurveySettings.TabIndex = 7;
            // 
            // m_TableLayoutPanel3
            // 
            this.m_TableLayoutPanel3.ColumnCount = 7;
            this.m_TableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_TableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_TableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_TableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_TableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_TableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_TableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_TableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_TableLayoutPanel3.Controls.Add(this.m_CalibrationUnits_Button, 4, 0);
            this.m_TableLayoutPanel3.Controls.Add(this.m_SurveySettingsBack_Button, 0, 0);
            this.m_TableLayoutPanel3.Controls.Add(this.m_CalibrationNumericUpDown, 3, 1);
            this.m_TableLayoutPanel3.Controls.Add(this.m_CalibrationLabel, 2, 1);
            this.m_TableLayoutPanel3.Controls.Add(this.m_SurveySettingsContinue_Button, 6, 0);
            this.m_TableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TableLayoutPanel3.Location = new System.Drawing.Point(0, 1);
            this.m_TableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.m_TableLayoutPanel3.Name = "m_TableLayoutPanel3";
            this.m_TableLayoutPanel3.RowCount = 3;
            this.m_TableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_TableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_TableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_TableLayoutPanel3.Size = new System.Drawing.Size(638, 46);
            this.m_TableLayoutPanel3.TabIndex = 11;
            // 
            // m_CalibrationUnits_Button
            // 
            this.m_CalibrationUnits_Button.AutoEllipsis = true;
            this.m_CalibrationUnits_Button.BackColor = System.Drawing.Color.White;
            this.m_CalibrationUnits_Button.BackColorOnDisabled = System.Drawing.Color.White;
            this.m_CalibrationUnits_Button.BackColorOnFocus = System.Drawing.Color.Transparent;
            this.m_CalibrationUnits_Button.BackColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(230)))), ((int)(((byte)(255)))));
            this.m_CalibrationUnits_Button.BackColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(210)))), ((int)(((byte)(235)))));
            this.m_CalibrationUnits_Button.BorderColor = System.Drawing.Color.Transparent;
            this.m_CalibrationUnits_Button.BorderColorOnDisabled = System.Drawing.Color.Transparent;
            this.m_CalibrationUnits_Button.BorderColorOnFocus = System.Drawing.Color.Transparent;
            this.m_CalibrationUnits_Button.BorderColorOnFocusCues = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_CalibrationUnits_Button.BorderColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(225)))), ((int)(((byte)(250)))));
            this.m_CalibrationUnits_Button.BorderColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(205)))), ((int)(((byte)(230)))));
            this.m_CalibrationUnits_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_CalibrationUnits_Button.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.m_CalibrationUnits_Button.ForeColor = System.Drawing.Color.Black;
            this.m_CalibrationUnits_Button.ForeColorOnDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.m_CalibrationUnits_Button.ForeColorOnFocus = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_CalibrationUnits_Button.ForeColorOnMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_CalibrationUnits_Button.ForeColorOnMouseHover = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_CalibrationUnits_Button.IsMenuShowingOnClick = true;
            this.m_CalibrationUnits_Button.Location = new System.Drawing.Point(374, 1);
            this.m_CalibrationUnits_Button.Margin = new System.Windows.Forms.Padding(1);
            this.m_CalibrationUnits_Button.Menu = this.m_CalibrationUnits_ContextMenuStrip;
            this.m_CalibrationUnits_Button.Name = "m_CalibrationUnits_Button";
            this.m_CalibrationUnits_Button.Padding = new System.Windows.Forms.Padding(8, 3, 2, 2);
            this.m_CalibrationUnits_Button.PictureTextSpace = 2;
            this.m_TableLayoutPanel3.SetRowSpan(this.m_CalibrationUnits_Button, 3);
            this.m_CalibrationUnits_Button.Size = new System.Drawing.Size(90, 44);
            this.m_CalibrationUnits_Button.TabIndex = 12;
            this.m_CalibrationUnits_Button.Text = "Meters";
            this.m_CalibrationUnits_Button.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_CalibrationUnits_ContextMenuStrip
            // 
            this.m_CalibrationUnits_ContextMenuStrip.BackColor = System.Drawing.Color.White;
            this.m_CalibrationUnits_ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_Meters_MenuItem,
            this.m_Feet_MenuItem});
            this.m_CalibrationUnits_ContextMenuStrip.Name = "m_CalibrationUnits_ContextMenuStrip";
            this.m_CalibrationUnits_ContextMenuStrip.ShowImageMargin = false;
            this.m_CalibrationUnits_ContextMenuStrip.Size = new System.Drawing.Size(86, 48);
            this.m_CalibrationUnits_ContextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.CalibrationUnits_ContextMenuStrip_ItemClicked);
            // 
            // m_Meters_MenuItem
            // 
            this.m_Meters_MenuItem.Name = "m_Meters_MenuItem";
            this.m_Meters_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 10, 2);
            this.m_Meters_MenuItem.Size = new System.Drawing.Size(86, 22);
            this.m_Meters_MenuItem.Text = "Meters";
            // 
            // m_Feet_MenuItem
            // 
            this.m_Feet_MenuItem.Name = "m_Feet_MenuItem";
            this.m_Feet_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 10, 2);
            this.m_Feet_MenuItem.Size = new System.Drawing.Size(86, 22);
            this.m_Feet_MenuItem.Text = "Feet";
            // 
            // m_SurveySettingsBack_Button
            // 
            this.m_SurveySettingsBack_Button.AutoSize = true;
            this.m_SurveySettingsBack_Button.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_SurveySettingsBack_Button.BackColor_Disabled = System.Drawing.SystemColors.ControlLightLight;
            this.m_SurveySettingsBack_Button.BackColor_Focused = System.Drawing.Color.Transparent;
            this.m_SurveySettingsBack_Button.BorderColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_SurveySettingsBack_Button.BorderColor_Disabled = System.Drawing.Color.Transparent;
            this.m_SurveySettingsBack_Button.BorderColor_Focused = System.Drawing.Color.Transparent;
            this.m_SurveySettingsBack_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SurveySettingsBack_Button.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_SurveySettingsBack_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_SurveySettingsBack_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            this.m_SurveySettingsBack_Button.ForeColor = System.Drawing.Color.Black;
            this.m_SurveySettingsBack_Button.ForeColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            imageVariant26.Image = global::LorlaTo.Properties.Resources.Btn_Back_24x24;
            imageVariant27.Image = global::LorlaTo.Properties.Resources.Btn_Back_30x30;
            imageVariant27.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125;
            imageVariant28.Image = global::LorlaTo.Properties.Resources.Btn_Back_36x36;
            imageVariant28.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
            imageVariant29.Image = global::LorlaTo.Properties.Resources.Btn_Back_48x48;
            imageVariant29.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_SurveySettingsBack_Button.Image.Variants.Add(imageVariant26);
            this.m_SurveySettingsBack_Button.Image.Variants.Add(imageVariant27);
            this.m_SurveySettingsBack_Button.Image.Variants.Add(imageVariant28);
            this.m_SurveySettingsBack_Button.Image.Variants.Add(imageVariant29);
            this.m_SurveySettingsBack_Button.Location = new System.Drawing.Point(1, 1);
            this.m_SurveySettingsBack_Button.Margin = new System.Windows.Forms.Padding(1);
            this.m_SurveySettingsBack_Button.MinimumSize = new System.Drawing.Size(80, 44);
            this.m_SurveySettingsBack_Button.Name = "m_SurveySettingsBack_Button";
            this.m_SurveySettingsBack_Button.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.m_SurveySettingsBack_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_TableLayoutPanel3.SetRowSpan(this.m_SurveySettingsBack_Button, 3);
            this.m_SurveySettingsBack_Button.Size = new System.Drawing.Size(80, 44);
            this.m_SurveySettingsBack_Button.TabIndex = 10;
            this.m_SurveySettingsBack_Button.Text = "BACK";
            this.m_SurveySettingsBack_Button.Click += new System.EventHandler(this.SurveySettingsBack_Button_Click);
            // 
            // m_CalibrationNumericUpDown
            // 
            this.m_CalibrationNumericUpDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_CalibrationNumericUpDown.DecimalPlaces = 2;
            this.m_CalibrationNumericUpDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_CalibrationNumericUpDown.Font = new System.Drawing.Font("Segoe UI Semibold", 10F);
            this.m_CalibrationNumericUpDown.Location = new System.Drawing.Point(303, 10);
            this.m_CalibrationNumericUpDown.Margin = new System.Windows.Forms.Padding(0);
            this.m_CalibrationNumericUpDown.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.m_CalibrationNumericUpDown.Name = "m_CalibrationNumericUpDown";
            this.m_CalibrationNumericUpDown.Size = new System.Drawing.Size(70, 25);
            this.m_CalibrationNumericUpDown.TabIndex = 8;
            this.m_CalibrationNumericUpDown.ValueChanged += new System.EventHandler(this.CalibrationNumericUpDown_ValueChanged);
            // 
            // m_CalibrationLabel
            // 
            this.m_CalibrationLabel.AutoSize = true;
            this.m_CalibrationLabel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_CalibrationLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_CalibrationLabel.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Regular | System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.m_CalibrationLabel.ForeColor = System.Drawing.Color.Green;
            this.m_CalibrationLabel.Location = new System.Drawing.Point(132, 10);
            this.m_CalibrationLabel.Margin = new System.Windows.Forms.Padding(0);
            this.m_CalibrationLabel.Name = "m_CalibrationLabel";
            this.m_CalibrationLabel.Size = new System.Drawing.Size(171, 25);
            this.m_CalibrationLabel.TabIndex = 10;
            this.m_CalibrationLabel.Text = "0 of 2 required points specified";
            this.m_CalibrationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_SurveySettingsContinue_Button
            // 
            this.m_SurveySettingsContinue_Button.AutoSize = true;
            this.m_SurveySettingsContinue_Button.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_SurveySettingsContinue_Button.BackColor_Disabled = System.Drawing.SystemColors.ControlLightLight;
            this.m_SurveySettingsContinue_Button.BackColor_Focused = System.Drawing.Color.Transparent;
            this.m_SurveySettingsContinue_Button.BorderColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_SurveySettingsContinue_Button.BorderColor_Disabled = System.Drawing.Color.Transparent;
            this.m_SurveySettingsContinue_Button.BorderColor_Focused = System.Drawing.Color.Transparent;
            this.m_SurveySettingsContinue_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SurveySettingsContinue_Button.FocusCuesColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(50)))), ((int)(((byte)(180)))));
            this.m_SurveySettingsContinue_Button.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.m_SurveySettingsContinue_Button.Font_Hovered = new System.Drawing.Font("Segoe UI", 9F);
            this.m_SurveySettingsContinue_Button.ForeColor = System.Drawing.Color.Black;
            this.m_SurveySettingsContinue_Button.ForeColor_Disabled = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            imageVariant30.Image = global::LorlaTo.Properties.Resources.Btn_Next_24x24;
            imageVariant31.Image = global::LorlaTo.Properties.Resources.Btn_Next_30x30;
            imageVariant31.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage125;
            imageVariant32.Image = global::LorlaTo.Properties.Resources.Btn_Next_36x36;
            imageVariant32.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage150;
            imageVariant33.Image = global::LorlaTo.Properties.Resources.Btn_Next_48x48;
            imageVariant33.ScalePreset = LorlaTo.Visual.Controls.ImageScalePreset.ScalePercentage200;
            this.m_SurveySettingsContinue_Button.Image.Variants.Add(imageVariant30);
            this.m_SurveySettingsContinue_Button.Image.Variants.Add(imageVariant31);
            this.m_SurveySettingsContinue_Button.Image.Variants.Add(imageVariant32);
            this.m_SurveySettingsContinue_Button.Image.Variants.Add(imageVariant33);
            this.m_SurveySettingsContinue_Button.Location = new System.Drawing.Point(516, 1);
            this.m_SurveySettingsContinue_Button.Margin = new System.Windows.Forms.Padding(1);
            this.m_SurveySettingsContinue_Button.MinimumSize = new System.Drawing.Size(120, 44);
            this.m_SurveySettingsContinue_Button.Name = "m_SurveySettingsContinue_Button";
            this.m_SurveySettingsContinue_Button.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.m_SurveySettingsContinue_Button.PrimaryAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_TableLayoutPanel3.SetRowSpan(this.m_SurveySettingsContinue_Button, 3);
            this.m_SurveySettingsContinue_Button.Size = new System.Drawing.Size(121, 44);
            this.m_SurveySettingsContinue_Button.TabIndex = 6;
            this.m_SurveySettingsContinue_Button.Text = "CONTINUE";
            this.m_SurveySettingsContinue_Button.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.m_SurveySettingsContinue_Button.Click += new System.EventHandler(this.SurveySettingsContinue_Button_Click);
            // 
            // m_PanelWorkSurveyBackground
            // 
            this.m_PanelWorkSurveyBackground.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(246)))), ((int)(((byte)(248)))));
            this.m_PanelWorkSurveyBackground.Controls.Add(this.m_ZoneCreationPage);
            this.m_PanelWorkSurveyBackground.Controls.Add(this.m_SnapshotsWorkViewLayout);
            this.m_PanelWorkSurveyBackground.Controls.Add(this.m_ProgressView);
            this.m_PanelWorkSurveyBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_PanelWorkSurveyBackground.Location = new System.Drawing.Point(0, 0);
            this.m_PanelWorkSurveyBackground.Margin = new System.Windows.Forms.Padding(0);
            this.m_PanelWorkSurveyBackground.Name = "m_PanelWorkSurveyBackground";
            this.m_PanelWorkSurveyBackground.Size = new System.Drawing.Size(638, 474);
            this.m_PanelWorkSurveyBackground.TabIndex = 1;
            // 
            // m_ZoneCreationPage
            // 
            this.m_ZoneCreationPage.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.m_ZoneCreationPage.BackColor = System.Drawing.Color.White;
            this.m_ZoneCreationPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ZoneCreationPage.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.m_ZoneCreationPage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.m_ZoneCreationPage.Location = new System.Drawing.Point(0, 0);
            this.m_ZoneCreationPage.Margin = new System.Windows.Forms.Padding(0);
            this.m_ZoneCreationPage.MinimumSize = new System.Drawing.Size(600, 400);
            this.m_ZoneCreationPage.Name = "m_ZoneCreationPage";
            this.m_ZoneCreationPage.Size = new System.Drawing.Size(638, 474);
            this.m_ZoneCreationPage.TabIndex = 6;
            this.m_ZoneCreationPage.Visible = false;
            // 
            // m_SnapshotsWorkViewLayout
            // 
            this.m_SnapshotsWorkViewLayout.ColumnCount = 1;
            this.m_SnapshotsWorkViewLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_SnapshotsWorkViewLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_SnapshotsWorkViewLayout.Controls.Add(this.m_SnapshotListControl, 0, 0);
            this.m_SnapshotsWorkViewLayout.Controls.Add(this.m_SurveyWorkView, 0, 1);
            this.m_SnapshotsWorkViewLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SnapshotsWorkViewLayout.Location = new System.Drawing.Point(0, 0);
            this.m_SnapshotsWorkViewLayout.Name = "m_SnapshotsWorkViewLayout";
            this.m_SnapshotsWorkViewLayout.RowCount = 2;
            this.m_SnapshotsWorkViewLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.m_SnapshotsWorkViewLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_SnapshotsWorkViewLayout.Size = new System.Drawing.Size(638, 474);
            this.m_SnapshotsWorkViewLayout.TabIndex = 7;
            // 
            // m_SnapshotListControl
            // 
            this.m_SnapshotListControl.BackColor = System.Drawing.Color.White;
            this.m_SnapshotListControl.ButtonMenuStrip = this.m_NewSnapshot_MenuStrip;
            this.m_SnapshotListControl.CausesValidation = false;
            this.m_SnapshotListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SnapshotListControl.Font = new System.Drawing.Font("Segoe UI Semibold", 9F);
            this.m_SnapshotListControl.ForeColor = System.Drawing.Color.Black;
            this.m_SnapshotListControl.ItemContextMenuStrip = this.m_SnapshotContext_MenuStrip;
            this.m_SnapshotListControl.Location = new System.Drawing.Point(0, 0);
            this.m_SnapshotListControl.Margin = new System.Windows.Forms.Padding(0);
            this.m_SnapshotListControl.MinimumSize = new System.Drawing.Size(72, 0);
            this.m_SnapshotListControl.Name = "m_SnapshotListControl";
            this.m_SnapshotListControl.Size = new System.Drawing.Size(638, 26);
            this.m_SnapshotListControl.TabIndex = 0;
            this.m_SnapshotListControl.ItemIndexCurrentChanged += new System.EventHandler(this.SnapshotListControl_ItemIndexCurrentChanged);
            // 
            // m_NewSnapshot_MenuStrip
            // 
            this.m_NewSnapshot_MenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_AddSnapshot_MenuItem,
            this.m_MergeSnapshots_MenuItem});
            this.m_NewSnapshot_MenuStrip.Name = "m_NewSnapshot_MenuStrip";
            this.m_NewSnapshot_MenuStrip.ShowImageMargin = false;
            this.m_NewSnapshot_MenuStrip.Size = new System.Drawing.Size(156, 48);
            // 
            // m_AddSnapshot_MenuItem
            // 
            this.m_AddSnapshot_MenuItem.Name = "m_AddSnapshot_MenuItem";
            this.m_AddSnapshot_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.m_AddSnapshot_MenuItem.Size = new System.Drawing.Size(156, 22);
            this.m_AddSnapshot_MenuItem.Text = "Add new";
            this.m_AddSnapshot_MenuItem.Click += new System.EventHandler(this.AddSnapshot_MenuItem_Click);
            // 
            // m_MergeSnapshots_MenuItem
            // 
            this.m_MergeSnapshots_MenuItem.Enabled = false;
            this.m_MergeSnapshots_MenuItem.Name = "m_MergeSnapshots_MenuItem";
            this.m_MergeSnapshots_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.m_MergeSnapshots_MenuItem.Size = new System.Drawing.Size(156, 22);
            this.m_MergeSnapshots_MenuItem.Text = "Merge...";
            this.m_MergeSnapshots_MenuItem.Click += new System.EventHandler(this.MergeSnapshots_MenuItem_Click);
            // 
            // m_SnapshotContext_MenuStrip
            // 
            this.m_SnapshotContext_MenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_RenameSnapshot_MenuItem,
            this.m_ChangeSnapshotDescription_MenuItem,
            this.m_SnapshotContext_0_MenuSeparator,
            this.m_RemoveSnapshot_MenuItem});
            this.m_SnapshotContext_MenuStrip.Name = "m_SnapshotContext_MenuStrip";
            this.m_SnapshotContext_MenuStrip.ShowImageMargin = false;
            this.m_SnapshotContext_MenuStrip.Size = new System.Drawing.Size(162, 73);
            // 
            // m_RenameSnapshot_MenuItem
            // 
            this.m_RenameSnapshot_MenuItem.Enabled = false;
            this.m_RenameSnapshot_MenuItem.Name = "m_RenameSnapshot_MenuItem";
            this.m_RenameSnapshot_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.m_RenameSnapshot_MenuItem.Size = new System.Drawing.Size(162, 22);
            this.m_RenameSnapshot_MenuItem.Text = "Rename...";
            this.m_RenameSnapshot_MenuItem.Click += new System.EventHandler(this.RenameSnapshot_MenuItem_Click);
            // 
            // m_ChangeSnapshotDescription_MenuItem
            // 
            this.m_ChangeSnapshotDescription_MenuItem.Enabled = false;
            this.m_ChangeSnapshotDescription_MenuItem.Name = "m_ChangeSnapshotDescription_MenuItem";
            this.m_ChangeSnapshotDescription_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.m_ChangeSnapshotDescription_MenuItem.Size = new System.Drawing.Size(162, 22);
            this.m_ChangeSnapshotDescription_MenuItem.Text = "Change description...";
            this.m_ChangeSnapshotDescription_MenuItem.Click += new System.EventHandler(this.ChangeSnapshotDescription_MenuItem_Click);
            // 
            // m_SnapshotContext_0_MenuSeparator
            // 
            this.m_SnapshotContext_0_MenuSeparator.BackColor = System.Drawing.Color.White;
            this.m_SnapshotContext_0_MenuSeparator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.m_SnapshotContext_0_MenuSeparator.Name = "m_SnapshotContext_0_MenuSeparator";
            this.m_SnapshotContext_0_MenuSeparator.Padding = new System.Windows.Forms.Padding(8, 1, 1, 1);
            this.m_SnapshotContext_0_MenuSeparator.Size = new System.Drawing.Size(158, 3);
            // 
            // m_RemoveSnapshot_MenuItem
            // 
            this.m_RemoveSnapshot_MenuItem.Enabled = false;
            this.m_RemoveSnapshot_MenuItem.Name = "m_RemoveSnapshot_MenuItem";
            this.m_RemoveSnapshot_MenuItem.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
            this.m_RemoveSnapshot_MenuItem.Size = new System.Drawing.Size(162, 22);
            this.m_RemoveSnapshot_MenuItem.Text = "Remove";
            this.m_RemoveSnapshot_MenuItem.Click += new System.EventHandler(this.RemoveSnapshot_MenuItem_Click);
            // 
            // m_SurveyWorkView
            // 
            this.m_SurveyWorkView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_SurveyWorkView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SurveyWorkView.HighlightedBssid = null;
            this.m_SurveyWorkView.Location = new System.Drawing.Point(0, 26);
            this.m_SurveyWorkView.Margin = new System.Windows.Forms.Padding(0);
            this.m_SurveyWorkView.Name = "m_SurveyWorkView";
            this.m_SurveyWorkView.Size = new System.Drawing.Size(638, 448);
            this.m_SurveyWorkView.TabIndex = 0;
            this.m_SurveyWorkView.HoveredMapPositionChanged += new System.EventHandler(this.SurveyWorkView_HoveredMapPositionChanged);
            this.m_SurveyWorkView.ModeChanged += new System.EventHandler(this.SurveyWorkView_ModeChanged);
            this.m_SurveyWorkView.DataChanged += new LorlaTo.Survey.DataChangedEventHandler(this.SurveyWorkView_DataChanged);
            this.m_SurveyWorkView.IsBusyChanged += new System.EventHandler(this.SurveyWorkView_IsBusyChanged);
            this.m_SurveyWorkView.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.SurveyWorkView_ProgressChanged);
            this.m_SurveyWorkView.HighlightedBssidChanged += new System.EventHandler(this.SurveyWorkView_HighlightedBssidChanged);
            this.m_SurveyWorkView.CalibrationPointsChanged += new LorlaTo.Survey.CalibrationPointsChangedEventHandler(this.SurveyWorkView_CalibrationPointsChanged);
            // 
            // m_ProgressView
            // 
            this.m_ProgressView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ProgressView.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_ProgressView.Caption = "Caption";
            this.m_ProgressView.Location = new System.Drawing.Point(424, 20);
            this.m_ProgressView.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.m_ProgressView.Message = "Message";
            this.m_ProgressView.Name = "m_ProgressView";
            this.m_ProgressView.ProgressPercentage = 0;
            this.m_ProgressView.Size = new System.Drawing.Size(195, 105);
            this.m_ProgressView.TabIndex = 6;
            this.m_ProgressView.Visible = false;
            // 
            // SurveyView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_InnerLayout);
            this.Name = "SurveyView";
            this.Size = new System.Drawing.Size(900, 522);
            this.m_InnerLayout.ResumeLayout(false);
            this.m_SplitContainer.Panel1.ResumeLayout(false);
            this.m_SplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_SplitContainer)).EndInit();
            this.m_SplitContainer.ResumeLayout(false);
            this.m_TableLayoutPanel1.ResumeLayout(false);
            this.m_SidebarFooterPanel.ResumeLayout(false);
            this.m_SidebarFooterWorkView.ResumeLayout(false);
            this.m_TableLayoutPanel5.ResumeLayout(false);
            this.m_TableLayoutPanel5.PerformLayout();
            this.m_PanelSidebarBackground.ResumeLayout(false);
            this.m_RecentProjectsLayout_TableLayoutPanel.ResumeLayout(false);
            this.m_RecentProjectsLayout_TableLayoutPanel.PerformLayout();
            this.m_NetworksTreeView.ResumeLayout(false);
            this.m_NoNetworks_FlowLayoutPanel.ResumeLayout(false);
            this.m_NoNetworks_FlowLayoutPanel.PerformLayout();
            this.m_TableLayoutPanel2.ResumeLayout(false);
            this.m_PanelFooterBackground.ResumeLayout(false);
            this.m_FooterPanel.ResumeLayout(false);
            this.m_TableLayoutPanel4.ResumeLayout(false);
            this.m_TableLayoutPanel4.PerformLayout();
            this.m_VisualizationType_ContextMenuStrip.ResumeLayout(false);
            this.m_FooterPanelSurveySettings.ResumeLayout(false);
            this.m_TableLayoutPanel3.ResumeLayout(false);
            this.m_TableLayoutPanel3.PerformLayout();
            this.m_CalibrationUnits_ContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_CalibrationNumericUpDown)).EndInit();
            this.m_PanelWorkSurveyBackground.ResumeLayout(false);
            this.m_SnapshotsWorkViewLayout.ResumeLayout(false);
            this.m_NewSnapshot_MenuStrip.ResumeLayout(false);
            this.m_SnapshotContext_MenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
