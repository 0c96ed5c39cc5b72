namespace LorlaTo.Resources.Strings {
    public partial class Langs {
        
        public static string Report_NetworkCountCurrentOther {
            get {
                return ResourceManager.GetString("Report_NetworkCountCurrentOther", resourceCulture);
            }
        }
        
        public static string Report_OtherZones {
            get {
                return ResourceManager.GetString("Report_OtherZones", resourceCulture);
            }
        }
        
        public static string Report_RouterCountCurrent {
            get {
                return ResourceManager.GetString("Report_RouterCountCurrent", resourceCulture);
            }
        }
        
        public static string Report_RouterCountCurrentTable {
            get {
                return ResourceManager.GetString("Report_RouterCountCurrentTable", resourceCulture);
            }
        }
        
        public static string Report_RouterCountOther {
            get {
                return ResourceManager.GetString("Report_RouterCountOther", resourceCulture);
            }
        }
        
        public static string Report_RouterCountOtherTable {
            get {
                return ResourceManager.GetString("Report_RouterCountOtherTable", resourceCulture);
            }
        }
        
        public static string Report_RouterName {
            get {
                return ResourceManager.GetString("Report_RouterName", resourceCulture);
            }
        }
        
        public static string Report_Snapshot {
            get {
                return ResourceManager.GetString("Report_Snapshot", resourceCulture);
            }
        }
        
        public static string Report_SnapshotCount {
            get {
                return ResourceManager.GetString("Report_SnapshotCount", resourceCulture);
            }
        }
        
        public static string Report_SurveyDates {
            get {
                return ResourceManager.GetString("Report_SurveyDates", resourceCulture);
            }
        }
        
        public static string Report_Visualization {
            get {
                return ResourceManager.GetString("Report_Visualization", resourceCulture);
            }
        }
        
        public static string Report_Zone {
            get {
                return ResourceManager.GetString("Report_Zone", resourceCulture);
            }
        }
        
        public static string Report_ZonesLevels {
            get {
                return ResourceManager.GetString("Report_ZonesLevels", resourceCulture);
            }
        }
        
        public static string Reporter_Button_Cancel {
            get {
                return ResourceManager.GetString("Reporter_Button_Cancel", resourceCulture);
            }
        }
        
        public static string Reporter_Button_Post {
            get {
                return ResourceManager.GetString("Reporter_Button_Post", resourceCulture);
            }
        }
        
        public static string Reporter_Button_PostingToServer {
            get {
                return ResourceManager.GetString("Reporter_Button_PostingToServer", resourceCulture);
            }
        }
        
        public static string Reporter_Button_PreparingToPost {
            get {
                return ResourceManager.GetString("Reporter_Button_PreparingToPost", resourceCulture);
            }
        }
        
        public static string Reporter_Caption_Crash {
            get {
                return ResourceManager.GetString("Reporter_Caption_Crash", resourceCulture);
            }
        }
        
        public static string Reporter_Caption_Feedback {
            get {
                return ResourceManager.GetString("Reporter_Caption_Feedback", resourceCulture);
            }
        }
        
        public static string Reporter_Label_Comment {
            get {
                return ResourceManager.GetString("Reporter_Label_Comment", resourceCulture);
            }
        }
        
        public static string Reporter_Label_Crash {
            get {
                return ResourceManager.GetString("Reporter_Label_Crash", resourceCulture);
            }
        }
        
        public static string Reporter_Label_Email {
            get {
                return ResourceManager.GetString("Reporter_Label_Email", resourceCulture);
            }
        }
        
        public static string Reporter_Label_Feedback {
            get {
                return ResourceManager.GetString("Reporter_Label_Feedback", resourceCulture);
            }
        }
        
        public static string Reporter_RadioButton_General {
            get {
                return ResourceManager.GetString("Reporter_RadioButton_General", resourceCulture);
            }
        }
        
        public static string RESTORE_ALERT_BUTTON_STR {
            get {
                return ResourceManager.GetString("RESTORE_ALERT_BUTTON_STR", resourceCulture);
            }
        }
        
        public static string RESTORE_AUTOSAVE_ALERT_CAPTION {
            get {
                return ResourceManager.GetString("RESTORE_AUTOSAVE_ALERT_CAPTION", resourceCulture);
            }
        }
        
        public static string RESTORE_AUTOSAVE_ALERT_DESCRIPTION {
            get {
                return ResourceManager.GetString("RESTORE_AUTOSAVE_ALERT_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string RESTORE_KEY_LINK_TITLE {
            get {
                return ResourceManager.GetString("RESTORE_KEY_LINK_TITLE", resourceCulture);
            }
        }
        
        public static string RESTORE_KEY_STR_WIN {
            get {
                return ResourceManager.GetString("RESTORE_KEY_STR_WIN", resourceCulture);
            }
        }
        
        public static string RetailShelving {
            get {
                return ResourceManager.GetString("RetailShelving", resourceCulture);
            }
        }
        
        public static string ROUTER_SETTINGS_ANTENNA_CHOSE_BACK_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("ROUTER_SETTINGS_ANTENNA_CHOSE_BACK_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static string ROUTER_SETTINGS_ANTENNA_CHOSE_TITLE {
            get {
                return ResourceManager.GetString("ROUTER_SETTINGS_ANTENNA_CHOSE_TITLE", resourceCulture);
            }
        }
        
        public static string ROUTER_SETTINGS_ANTENNA_SWITCH_TITLE {
            get {
                return ResourceManager.GetString("ROUTER_SETTINGS_ANTENNA_SWITCH_TITLE", resourceCulture);
            }
        }
        
        public static string ROUTER_SETTINGS_AP_NAME {
            get {
                return ResourceManager.GetString("ROUTER_SETTINGS_AP_NAME", resourceCulture);
            }
        }
        
        public static string ROUTER_SETTINGS_AP_SWITCH_TITLE {
            get {
                return ResourceManager.GetString("ROUTER_SETTINGS_AP_SWITCH_TITLE", resourceCulture);
            }
        }
        
        public static string ROUTER_SETTINGS_BUTTON_ADD_ROUTER_TITLE {
            get {
                return ResourceManager.GetString("ROUTER_SETTINGS_BUTTON_ADD_ROUTER_TITLE", resourceCulture);
            }
        }
        
        public static string ROUTER_SETTINGS_BUTTON_APPLY_CHANGES_TITLE {
            get {
                return ResourceManager.GetString("ROUTER_SETTINGS_BUTTON_APPLY_CHANGES_TITLE", resourceCulture);
            }
        }
        
        public static string ROUTER_SETTINGS_HELP_STRING {
            get {
                return ResourceManager.GetString("ROUTER_SETTINGS_HELP_STRING", resourceCulture);
            }
        }
        
        public static string ROUTER_SETTINGS_NOT_FOUND_ADD_LINK_STR {
            get {
                return ResourceManager.GetString("ROUTER_SETTINGS_NOT_FOUND_ADD_LINK_STR", resourceCulture);
            }
        }
        
        public static string ROUTER_SETTINGS_NOT_FOUND_ADD_MODEL_TEMPLATE_WIN {
            get {
                return ResourceManager.GetString("ROUTER_SETTINGS_NOT_FOUND_ADD_MODEL_TEMPLATE_WIN", resourceCulture);
            }
        }
        
        public static string ROUTER_SETTINGS_NOT_FOUND_PRESET_TEMPLATE_WIN {
            get {
                return ResourceManager.GetString("ROUTER_SETTINGS_NOT_FOUND_PRESET_TEMPLATE_WIN", resourceCulture);
            }
        }
        
        public static string ROUTER_SETTINGS_SORT_AZ {
            get {
                return ResourceManager.GetString("ROUTER_SETTINGS_SORT_AZ", resourceCulture);
            }
        }
        
        public static string ROUTER_SETTINGS_SORT_RECENTS {
            get {
                return ResourceManager.GetString("ROUTER_SETTINGS_SORT_RECENTS", resourceCulture);
            }
        }
        
        public static string ROUTER_SETTINGS_SORT_ZA {
            get {
                return ResourceManager.GetString("ROUTER_SETTINGS_SORT_ZA", resourceCulture);
            }
        }
        
        public static string RSSI_NAME_STR {
            get {
                return ResourceManager.GetString("RSSI_NAME_STR", resourceCulture);
            }
        }
        
        public static string RSSI_SECONDARY_NAME_STR {
            get {
                return ResourceManager.GetString("RSSI_SECONDARY_NAME_STR", resourceCulture);
            }
        }
        
        public static string SAMPLE_CHANGE_ALERT_DESCRIPTION {
            get {
                return ResourceManager.GetString("SAMPLE_CHANGE_ALERT_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SAMPLE_CHANGE_ALERT_TITLE {
            get {
                return ResourceManager.GetString("SAMPLE_CHANGE_ALERT_TITLE", resourceCulture);
            }
        }
        
        public static string SEARCH_PLACEHOLDER {
            get {
                return ResourceManager.GetString("SEARCH_PLACEHOLDER", resourceCulture);
            }
        }
        
        public static string SEC_DIM_STR {
            get {
                return ResourceManager.GetString("SEC_DIM_STR", resourceCulture);
            }
        }
        
        public static string SELECT_ALL_VISIBLE_MENU_ITEM_TITLE {
            get {
                return ResourceManager.GetString("SELECT_ALL_VISIBLE_MENU_ITEM_TITLE", resourceCulture);
            }
        }
        
        public static string SELECT_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("SELECT_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static string SELECTED_NETWORKS_STRING_TEMPLATE_WIN {
            get {
                return ResourceManager.GetString("SELECTED_NETWORKS_STRING_TEMPLATE_WIN", resourceCulture);
            }
        }
        
        public static string SHOW_DETAILED_SWITCH_MENU_ITEM {
            get {
                return ResourceManager.GetString("SHOW_DETAILED_SWITCH_MENU_ITEM", resourceCulture);
            }
        }
        
        public static string SIGNAL_COLUMN_TOOLTIP {
            get {
                return ResourceManager.GetString("SIGNAL_COLUMN_TOOLTIP", resourceCulture);
            }
        }
        
        public static string SIGNAL_PERC_COLUMN_TITLE {
            get {
                return ResourceManager.GetString("SIGNAL_PERC_COLUMN_TITLE", resourceCulture);
            }
        }
        
        public static string SIR_NAME_STR {
            get {
                return ResourceManager.GetString("SIR_NAME_STR", resourceCulture);
            }
        }
        
        public static string SKIP_ALL_TESTS_BUTTON_STR {
            get {
                return ResourceManager.GetString("SKIP_ALL_TESTS_BUTTON_STR", resourceCulture);
            }
        }
        
        public static string SKIP_BUTTON_STR {
            get {
                return ResourceManager.GetString("SKIP_BUTTON_STR", resourceCulture);
            }
        }
        
        public static string SMALL_IMAGE_ALERT_MESSAGE {
            get {
                return ResourceManager.GetString("SMALL_IMAGE_ALERT_MESSAGE", resourceCulture);
            }
        }
        
        public static string SMALL_IMAGE_ALERT_TITLE {
            get {
                return ResourceManager.GetString("SMALL_IMAGE_ALERT_TITLE", resourceCulture);
            }
        }
        
        public static string SnapshotCombination_Button_Merge {
            get {
                return ResourceManager.GetString("SnapshotCombination_Button_Merge", resourceCulture);
            }
        }
        
        public static string SnapshotCombination_Caption {
            get {
                return ResourceManager.GetString("SnapshotCombination_Caption", resourceCulture);
            }
        }
        
        public static string SnapshotCombination_Placeholder_Name {
            get {
                return ResourceManager.GetString("SnapshotCombination_Placeholder_Name", resourceCulture);
            }
        }
        
        public static string SnapshotCombination_Text_Name {
            get {
                return ResourceManager.GetString("SnapshotCombination_Text_Name", resourceCulture);
            }
        }
        
        public static string SNR_NAME_STR {
            get {
                return ResourceManager.GetString("SNR_NAME_STR", resourceCulture);
            }
        }
        
        public static string SSID_COLUMN_TITLE {
            get {
                return ResourceManager.GetString("SSID_COLUMN_TITLE", resourceCulture);
            }
        }
        
        public static string Stone {
            get {
                return ResourceManager.GetString("Stone", resourceCulture);
            }
        }
        
        public static string Stucco {
            get {
                return ResourceManager.GetString("Stucco", resourceCulture);
            }
        }
        
        public static string Survey_AccessPointMarkerType_Large {
            get {
                return ResourceManager.GetString("Survey_AccessPointMarkerType_Large", resourceCulture);
            }
        }
        
        public static string Survey_AccessPointMarkerType_Medium {
            get {
                return ResourceManager.GetString("Survey_AccessPointMarkerType_Medium", resourceCulture);
            }
        }
        
        public static string Survey_AccessPointMarkerType_Small {
            get {
                return ResourceManager.GetString("Survey_AccessPointMarkerType_Small", resourceCulture);
            }
        }
        
        public static string Survey_AccessPointSortType_BySnr {
            get {
                return ResourceManager.GetString("Survey_AccessPointSortType_BySnr", resourceCulture);
            }
        }
        
        public static string Survey_ActiveScanEnableType_ForCheckedFormat {
            get {
                return ResourceManager.GetString("Survey_ActiveScanEnableType_ForCheckedFormat", resourceCulture);
            }
        }
        
        public static string Survey_Button_DrawMap {
            get {
                return ResourceManager.GetString("Survey_Button_DrawMap", resourceCulture);
            }
        }
        
        public static string Survey_Button_EditSnapshot {
            get {
                return ResourceManager.GetString("Survey_Button_EditSnapshot", resourceCulture);
            }
        }
        
        public static string Survey_Button_Previous {
            get {
                return ResourceManager.GetString("Survey_Button_Previous", resourceCulture);
            }
        }
        
        public static string Survey_Button_StartScan {
            get {
                return ResourceManager.GetString("Survey_Button_StartScan", resourceCulture);
            }
        }
        
        public static string SURVEY_CANT_CALCULATE_ALERT_MESSAGE {
            get {
                return ResourceManager.GetString("SURVEY_CANT_CALCULATE_ALERT_MESSAGE", resourceCulture);
            }
        }
        
        public static string Survey_CopyPostfix {
            get {
                return ResourceManager.GetString("Survey_CopyPostfix", resourceCulture);
            }
        }
        
        public static string Survey_DataPointRadiusType_Tiny {
            get {
                return ResourceManager.GetString("Survey_DataPointRadiusType_Tiny", resourceCulture);
            }
        }
        
        public static string Survey_DataPointRadiusType_VeryLarge {
            get {
                return ResourceManager.GetString("Survey_DataPointRadiusType_VeryLarge", resourceCulture);
            }
        }
        
        public static string Survey_DataPointRadiusTypeDescription_Extra {
            get {
                return ResourceManager.GetString("Survey_DataPointRadiusTypeDescription_Extra", resourceCulture);
            }
        }
        
        public static string Survey_DataPointRadiusTypeDescription_Large {
            get {
                return ResourceManager.GetString("Survey_DataPointRadiusTypeDescription_Large", resourceCulture);
            }
        }
        
        public static string Survey_DataPointRadiusTypeDescription_Medium {
            get {
                return ResourceManager.GetString("Survey_DataPointRadiusTypeDescription_Medium", resourceCulture);
            }
        }
        
        public static string Survey_DataPointRadiusTypeDescription_Small {
            get {
                return ResourceManager.GetString("Survey_DataPointRadiusTypeDescription_Small", resourceCulture);
            }
        }
        
        public static string Survey_DataPointRadiusTypeDescription_Tiny {
            get {
                return ResourceManager.GetString("Survey_DataPointRadiusTypeDescription_Tiny", resourceCulture);
            }
        }
        
        public static string Survey_DataPointRadiusTypeDescriptionFormat {
            get {
                return ResourceManager.GetString("Survey_DataPointRadiusTypeDescriptionFormat", resourceCulture);
            }
        }
        
        public static string Survey_DefaultCustomGroupName {
            get {
                return ResourceManager.GetString("Survey_DefaultCustomGroupName", resourceCulture);
            }
        }
        
        public static string Survey_ExplorerElementSortType_DateCreated {
            get {
                return ResourceManager.GetString("Survey_ExplorerElementSortType_DateCreated", resourceCulture);
            }
        }
        
        public static string Survey_ExplorerElementSortType_ZoneCount {
            get {
                return ResourceManager.GetString("Survey_ExplorerElementSortType_ZoneCount", resourceCulture);
            }
        }
        
        public static string Survey_MenuItem_IsInterpolatedRegionVisible {
            get {
                return ResourceManager.GetString("Survey_MenuItem_IsInterpolatedRegionVisible", resourceCulture);
            }
        }
        
        public static string Survey_MenuItem_MoveAccessPointToGroup {
            get {
                return ResourceManager.GetString("Survey_MenuItem_MoveAccessPointToGroup", resourceCulture);
            }
        }
        
        public static string Survey_MenuItem_RemoveAlias {
            get {
                return ResourceManager.GetString("Survey_MenuItem_RemoveAlias", resourceCulture);
            }
        }
        
        public static string Survey_MenuItem_SelectAllNetworks {
            get {
                return ResourceManager.GetString("Survey_MenuItem_SelectAllNetworks", resourceCulture);
            }
        }
        
        public static string Survey_MenuItem_SelectAvailableNetworks {
            get {
                return ResourceManager.GetString("Survey_MenuItem_SelectAvailableNetworks", resourceCulture);
            }
        }
        
        public static string Survey_MergedPostfix {
            get {
                return ResourceManager.GetString("Survey_MergedPostfix", resourceCulture);
            }
        }
        
        public static string Survey_MergedProjectDefaultName {
            get {
                return ResourceManager.GetString("Survey_MergedProjectDefaultName", resourceCulture);
            }
        }
        
        public static string SURVEY_NETWORKS_GROUP_BY_TEMPLATE {
            get {
                return ResourceManager.GetString("SURVEY_NETWORKS_GROUP_BY_TEMPLATE", resourceCulture);
            }
        }
        
        public static string SURVEY_NEW_ZONE_BLANK_SIZE_LENGTH_MARKER {
            get {
                return ResourceManager.GetString("SURVEY_NEW_ZONE_BLANK_SIZE_LENGTH_MARKER", resourceCulture);
            }
        }
        
        public static string Survey_Property_IperfTCPUploadMin {
            get {
                return ResourceManager.GetString("Survey_Property_IperfTCPUploadMin", resourceCulture);
            }
        }
        
        public static string Survey_Property_IperfUDPUploadMin {
            get {
                return ResourceManager.GetString("Survey_Property_IperfUDPUploadMin", resourceCulture);
            }
        }
        
        public static string Survey_Property_UploadMax {
            get {
                return ResourceManager.GetString("Survey_Property_UploadMax", resourceCulture);
            }
        }
        
        public static string Survey_Property_UploadMin {
            get {
                return ResourceManager.GetString("Survey_Property_UploadMin", resourceCulture);
            }
        }
        
        public static string Survey_RadioButton_CalibrationToolLine {
            get {
                return ResourceManager.GetString("Survey_RadioButton_CalibrationToolLine", resourceCulture);
            }
        }
        
        public static string SURVEY_SIDEBAR_INFO_GROUP_NUUMBER_OF_NETWORKS {
            get {
                return ResourceManager.GetString("SURVEY_SIDEBAR_INFO_GROUP_NUUMBER_OF_NETWORKS", resourceCulture);
            }
        }
        
        public static string SURVEY_SIDEBAR_INFO_GROUP_NUUMBER_OF_SELECTED_NETWORKS {
            get {
                return ResourceManager.GetString("SURVEY_SIDEBAR_INFO_GROUP_NUUMBER_OF_SELECTED_NETWORKS", resourceCulture);
            }
        }
        
        public static string SURVEY_SIDEBAR_INFO_GROUP_TITLE {
            get {
                return ResourceManager.GetString("SURVEY_SIDEBAR_INFO_GROUP_TITLE", resourceCulture);
            }
        }
        
        public static string SURVEY_SIDEBAR_INFO_NETWORK_ALIAS {
            get {
                return ResourceManager.GetString("SURVEY_SIDEBAR_INFO_NETWORK_ALIAS", resourceCulture);
            }
        }
        
        public static string SURVEY_SIDEBAR_INFO_NETWORK_BSSID {
            get {
                return ResourceManager.GetString("SURVEY_SIDEBAR_INFO_NETWORK_BSSID", resourceCulture);
            }
        }
        
        public static string SURVEY_SIDEBAR_INFO_NETWORK_CHANNEL {
            get {
                return ResourceManager.GetString("SURVEY_SIDEBAR_INFO_NETWORK_CHANNEL", resourceCulture);
            }
        }
        
        public static string SURVEY_SIDEBAR_INFO_NETWORK_PHY {
            get {
                return ResourceManager.GetString("SURVEY_SIDEBAR_INFO_NETWORK_PHY", resourceCulture);
            }
        }
        
        public static string SURVEY_SIDEBAR_INFO_NETWORK_SECURITY {
            get {
                return ResourceManager.GetString("SURVEY_SIDEBAR_INFO_NETWORK_SECURITY", resourceCulture);
            }
        }
        
        public static string SURVEY_SIDEBAR_INFO_NETWORK_SSID {
            get {
                return ResourceManager.GetString("SURVEY_SIDEBAR_INFO_NETWORK_SSID", resourceCulture);
            }
        }
        
        public static string SURVEY_SIDEBAR_INFO_NETWORK_VENDOR {
            get {
                return ResourceManager.GetString("SURVEY_SIDEBAR_INFO_NETWORK_VENDOR", resourceCulture);
            }
        }
        
        public static string SURVEY_SIDEBAR_INFO_NETWORKS_TITLE {
            get {
                return ResourceManager.GetString("SURVEY_SIDEBAR_INFO_NETWORKS_TITLE", resourceCulture);
            }
        }
        
        public static string SURVEY_SIDEBAR_INFO_ROUTER_MODEL_NAME {
            get {
                return ResourceManager.GetString("SURVEY_SIDEBAR_INFO_ROUTER_MODEL_NAME", resourceCulture);
            }
        }
        
        public static string SURVEY_SIDEBAR_INFO_ROUTER_POWER {
            get {
                return ResourceManager.GetString("SURVEY_SIDEBAR_INFO_ROUTER_POWER", resourceCulture);
            }
        }
        
        public static string SURVEY_SIDEBAR_INFO_SURVEY_DESCRIPTION_PLACEHOLDER {
            get {
                return ResourceManager.GetString("SURVEY_SIDEBAR_INFO_SURVEY_DESCRIPTION_PLACEHOLDER", resourceCulture);
            }
        }
        
        public static string SURVEY_SIDEBAR_SWITCH_BUTTON_NETWORKS_TITLE {
            get {
                return ResourceManager.GetString("SURVEY_SIDEBAR_SWITCH_BUTTON_NETWORKS_TITLE", resourceCulture);
            }
        }
        
        public static string SURVEY_START_SCREEN_SORT_BY_DATE_MODIFIED {
            get {
                return ResourceManager.GetString("SURVEY_START_SCREEN_SORT_BY_DATE_MODIFIED", resourceCulture);
            }
        }
        
        public static string SURVEY_START_SCREEN_SORT_BY_DATE_OPENED {
            get {
                return ResourceManager.GetString("SURVEY_START_SCREEN_SORT_BY_DATE_OPENED", resourceCulture);
            }
        }
        
        public static string Survey_Text_ChooseTreeViewItem {
            get {
                return ResourceManager.GetString("Survey_Text_ChooseTreeViewItem", resourceCulture);
            }
        }
        
        public static string Survey_Text_ProjectName {
            get {
                return ResourceManager.GetString("Survey_Text_ProjectName", resourceCulture);
            }
        }
        
        public static string Survey_Text_Value {
            get {
                return ResourceManager.GetString("Survey_Text_Value", resourceCulture);
            }
        }
        
        public static string Survey_Text_ZoneName {
            get {
                return ResourceManager.GetString("Survey_Text_ZoneName", resourceCulture);
            }
        }
        
        public static string Survey_ToolTip_CancelScan {
            get {
                return ResourceManager.GetString("Survey_ToolTip_CancelScan", resourceCulture);
            }
        }
        
        public static string Survey_ToolTip_CreateProject {
            get {
                return ResourceManager.GetString("Survey_ToolTip_CreateProject", resourceCulture);
            }
        }
        
        public static string Survey_ToolTip_EditSnapshot {
            get {
                return ResourceManager.GetString("Survey_ToolTip_EditSnapshot", resourceCulture);
            }
        }
        
        public static string Survey_VisualizationType_BandCoverage {
            get {
                return ResourceManager.GetString("Survey_VisualizationType_BandCoverage", resourceCulture);
            }
        }
        
        public static string SurveyDetails_Caption {
            get {
                return ResourceManager.GetString("SurveyDetails_Caption", resourceCulture);
            }
        }
        
        public static string SurveyDetails_Text_LastOpenningTime {
            get {
                return ResourceManager.GetString("SurveyDetails_Text_LastOpenningTime", resourceCulture);
            }
        }
        
        public static string SurveyDetails_Text_ProjectName {
            get {
                return ResourceManager.GetString("SurveyDetails_Text_ProjectName", resourceCulture);
            }
        }
        
        public static string SurveyDetails_Text_SnapshotBeginTime {
            get {
                return ResourceManager.GetString("SurveyDetails_Text_SnapshotBeginTime", resourceCulture);
            }
        }
        
        public static string SurveyDetails_Text_SnapshotEndTime {
            get {
                return ResourceManager.GetString("SurveyDetails_Text_SnapshotEndTime", resourceCulture);
            }
        }
        
        public static string SurveyDetails_Text_ZoneCount {
            get {
                return ResourceManager.GetString("SurveyDetails_Text_ZoneCount", resourceCulture);
            }
        }
        
        public static string SurveyExport_Text_Description {
            get {
                return ResourceManager.GetString("SurveyExport_Text_Description", resourceCulture);
            }
        }
        
        public static string SurveyPopup_CheckBox_IsCustomPositionEnabled {
            get {
                return ResourceManager.GetString("SurveyPopup_CheckBox_IsCustomPositionEnabled", resourceCulture);
            }
        }
        
        public static string SurveyPopup_Text_AccessPointHeader {
            get {
                return ResourceManager.GetString("SurveyPopup_Text_AccessPointHeader", resourceCulture);
            }
        }
        
        public static string SurveyProjectCombination_Caption {
            get {
                return ResourceManager.GetString("SurveyProjectCombination_Caption", resourceCulture);
            }
        }
        
        public static string Text_AccessPointClusterBadge {
            get {
                return ResourceManager.GetString("Text_AccessPointClusterBadge", resourceCulture);
            }
        }
        
        public static string Text_AccessPointCount {
            get {
                return ResourceManager.GetString("Text_AccessPointCount", resourceCulture);
            }
        }
        
        public static string Text_AdvancedExportFinalizing {
            get {
                return ResourceManager.GetString("Text_AdvancedExportFinalizing", resourceCulture);
            }
        }
        
        public static string Text_AlignLevels {
            get {
                return ResourceManager.GetString("Text_AlignLevels", resourceCulture);
            }
        }
        
        public static string Text_AlignLevelsHint {
            get {
                return ResourceManager.GetString("Text_AlignLevelsHint", resourceCulture);
            }
        }
        
        public static string Text_AreaMap {
            get {
                return ResourceManager.GetString("Text_AreaMap", resourceCulture);
            }
        }
        
        public static string Text_BuildingName {
            get {
                return ResourceManager.GetString("Text_BuildingName", resourceCulture);
            }
        }
        
        public static string Text_BuildingNameProperty {
            get {
                return ResourceManager.GetString("Text_BuildingNameProperty", resourceCulture);
            }
        }
        
        public static string Text_BuildingsProperty {
            get {
                return ResourceManager.GetString("Text_BuildingsProperty", resourceCulture);
            }
        }
        
        public static string Text_BuildingsZonesSnapshots {
            get {
                return ResourceManager.GetString("Text_BuildingsZonesSnapshots", resourceCulture);
            }
        }
        
        public static string Text_BuildingsZonesSnapshotsHeader {
            get {
                return ResourceManager.GetString("Text_BuildingsZonesSnapshotsHeader", resourceCulture);
            }
        }
        
        public static string Text_CrossPlatform {
            get {
                return ResourceManager.GetString("Text_CrossPlatform", resourceCulture);
            }
        }
        
        public static string Text_DataScale {
            get {
                return ResourceManager.GetString("Text_DataScale", resourceCulture);
            }
        }
        
        public static string Text_DataScaleActualDescription {
            get {
                return ResourceManager.GetString("Text_DataScaleActualDescription", resourceCulture);
            }
        }
        
        public static string Text_DataScaleActualWarning {
            get {
                return ResourceManager.GetString("Text_DataScaleActualWarning", resourceCulture);
            }
        }
        
        public static string Text_DestinationBuildingsAndZones {
            get {
                return ResourceManager.GetString("Text_DestinationBuildingsAndZones", resourceCulture);
            }
        }
        
        public static string Text_DiscoverDescription {
            get {
                return ResourceManager.GetString("Text_DiscoverDescription", resourceCulture);
            }
        }
        
        public static string Text_DiscoverHeader {
            get {
                return ResourceManager.GetString("Text_DiscoverHeader", resourceCulture);
            }
        }
        
        public static string Text_EmptyName {
            get {
                return ResourceManager.GetString("Text_EmptyName", resourceCulture);
            }
        }
        
        public static string Text_EmptyStateAddBuildingDescription {
            get {
                return ResourceManager.GetString("Text_EmptyStateAddBuildingDescription", resourceCulture);
            }
        }
        
        public static string Text_EmptyStateAddBuildingTitle {
            get {
                return ResourceManager.GetString("Text_EmptyStateAddBuildingTitle", resourceCulture);
            }
        }
        
        public static string Text_EmptyStateAddZoneDescription {
            get {
                return ResourceManager.GetString("Text_EmptyStateAddZoneDescription", resourceCulture);
            }
        }
        
        public static string Text_EmptyStateAddZoneTitle {
            get {
                return ResourceManager.GetString("Text_EmptyStateAddZoneTitle", resourceCulture);
            }
        }
        
        public static string Text_EmptyStateDescription {
            get {
                return ResourceManager.GetString("Text_EmptyStateDescription", resourceCulture);
            }
        }
        
        public static string Text_EmptyStateHeader {
            get {
                return ResourceManager.GetString("Text_EmptyStateHeader", resourceCulture);
            }
        }
        
        public static string Text_EmptyStateHintBold {
            get {
                return ResourceManager.GetString("Text_EmptyStateHintBold", resourceCulture);
            }
        }
        
        public static string Text_EmptyStateHintPrefix {
            get {
                return ResourceManager.GetString("Text_EmptyStateHintPrefix", resourceCulture);
            }
        }
        
        public static string Text_EmptyStateHintSuffix {
            get {
                return ResourceManager.GetString("Text_EmptyStateHintSuffix", resourceCulture);
            }
        }
        
        public static string Text_FloorCutoutsHint {
            get {
                return ResourceManager.GetString("Text_FloorCutoutsHint", resourceCulture);
            }
        }
        
        public static string Text_Header {
            get {
                return ResourceManager.GetString("Text_Header", resourceCulture);
            }
        }
        
        public static string Text_HeatmapColor {
            get {
                return ResourceManager.GetString("Text_HeatmapColor", resourceCulture);
            }
        }
        
        public static string Text_HeatmapDetailLevel {
            get {
                return ResourceManager.GetString("Text_HeatmapDetailLevel", resourceCulture);
            }
        }
        
        public static string Text_Heatmaps {
            get {
                return ResourceManager.GetString("Text_Heatmaps", resourceCulture);
            }
        }
        
        public static string Text_Height {
            get {
                return ResourceManager.GetString("Text_Height", resourceCulture);
            }
        }
        
        public static string Text_IllegalDescription {
            get {
                return ResourceManager.GetString("Text_IllegalDescription", resourceCulture);
            }
        }
        
        public static string Text_IllegalName {
            get {
                return ResourceManager.GetString("Text_IllegalName", resourceCulture);
            }
        }
        
        public static string Text_InvalidZoneHeight {
            get {
                return ResourceManager.GetString("Text_InvalidZoneHeight", resourceCulture);
            }
        }
        
        public static string Text_Length {
            get {
                return ResourceManager.GetString("Text_Length", resourceCulture);
            }
        }
        
        public static string Text_LevelsProperty {
            get {
                return ResourceManager.GetString("Text_LevelsProperty", resourceCulture);
            }
        }
    }
}
