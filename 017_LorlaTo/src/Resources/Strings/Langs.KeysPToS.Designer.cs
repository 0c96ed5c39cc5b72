namespace LorlaTo.Resources.Strings {
    public partial class Langs {
        
        public static string PREDICTIVE_ROUTER_CHANNEL_SIDE_UPPER {
            get {
                return ResourceManager.GetString("PREDICTIVE_ROUTER_CHANNEL_SIDE_UPPER", resourceCulture);
            }
        }
        
        public static string PREDICTIVE_ROUTER_CHANNEL_WIDTH_TITLE {
            get {
                return ResourceManager.GetString("PREDICTIVE_ROUTER_CHANNEL_WIDTH_TITLE", resourceCulture);
            }
        }
        
        public static string PREDICTIVE_ROUTER_DEFAULT_NAME {
            get {
                return ResourceManager.GetString("PREDICTIVE_ROUTER_DEFAULT_NAME", resourceCulture);
            }
        }
        
        public static string PREDICTIVE_ROUTER_DELETE {
            get {
                return ResourceManager.GetString("PREDICTIVE_ROUTER_DELETE", resourceCulture);
            }
        }
        
        public static string PREDICTIVE_ROUTER_DELETE_BAND_TITLE {
            get {
                return ResourceManager.GetString("PREDICTIVE_ROUTER_DELETE_BAND_TITLE", resourceCulture);
            }
        }
        
        public static string PREDICTIVE_ROUTER_RESET {
            get {
                return ResourceManager.GetString("PREDICTIVE_ROUTER_RESET", resourceCulture);
            }
        }
        
        public static string PREDICTIVE_ROUTER_TRANSMIT_POWER {
            get {
                return ResourceManager.GetString("PREDICTIVE_ROUTER_TRANSMIT_POWER", resourceCulture);
            }
        }
        
        public static string PREDICTIVE_SHOW_ADD_ROUTER_BUTTON_MENU_TITLE {
            get {
                return ResourceManager.GetString("PREDICTIVE_SHOW_ADD_ROUTER_BUTTON_MENU_TITLE", resourceCulture);
            }
        }
        
        public static string Predictive_TextBlock_Color {
            get {
                return ResourceManager.GetString("Predictive_TextBlock_Color", resourceCulture);
            }
        }
        
        public static string Predictive_TextBoxPlacholder_RouterModelSearch {
            get {
                return ResourceManager.GetString("Predictive_TextBoxPlacholder_RouterModelSearch", resourceCulture);
            }
        }
        
        public static string Predictive_TextBoxPlacholder_RouterVendorSearch {
            get {
                return ResourceManager.GetString("Predictive_TextBoxPlacholder_RouterVendorSearch", resourceCulture);
            }
        }
        
        public static string Predictive_ToolTip_CreateProject {
            get {
                return ResourceManager.GetString("Predictive_ToolTip_CreateProject", resourceCulture);
            }
        }
        
        public static string Predictive_ToolTip_DoorsTool {
            get {
                return ResourceManager.GetString("Predictive_ToolTip_DoorsTool", resourceCulture);
            }
        }
        
        public static string Predictive_ToolTip_EditSnapshot {
            get {
                return ResourceManager.GetString("Predictive_ToolTip_EditSnapshot", resourceCulture);
            }
        }
        
        public static string Predictive_ToolTip_EditZone {
            get {
                return ResourceManager.GetString("Predictive_ToolTip_EditZone", resourceCulture);
            }
        }
        
        public static string Predictive_ToolTip_Redo {
            get {
                return ResourceManager.GetString("Predictive_ToolTip_Redo", resourceCulture);
            }
        }
        
        public static string Predictive_ToolTip_SelectionTool {
            get {
                return ResourceManager.GetString("Predictive_ToolTip_SelectionTool", resourceCulture);
            }
        }
        
        public static string Predictive_ToolTip_Undo {
            get {
                return ResourceManager.GetString("Predictive_ToolTip_Undo", resourceCulture);
            }
        }
        
        public static string Predictive_ToolTip_WallsTool {
            get {
                return ResourceManager.GetString("Predictive_ToolTip_WallsTool", resourceCulture);
            }
        }
        
        public static string Predictive_ToolTip_WindowsTool {
            get {
                return ResourceManager.GetString("Predictive_ToolTip_WindowsTool", resourceCulture);
            }
        }
        
        public static string Predictive_Unit_ShortCentimeter {
            get {
                return ResourceManager.GetString("Predictive_Unit_ShortCentimeter", resourceCulture);
            }
        }
        
        public static string Predictive_Unit_ShortInch {
            get {
                return ResourceManager.GetString("Predictive_Unit_ShortInch", resourceCulture);
            }
        }
        
        public static string Predictive_Value_Rssi {
            get {
                return ResourceManager.GetString("Predictive_Value_Rssi", resourceCulture);
            }
        }
        
        public static string Predictive_Wizard_RadioButton_MeasureSquare {
            get {
                return ResourceManager.GetString("Predictive_Wizard_RadioButton_MeasureSquare", resourceCulture);
            }
        }
        
        public static string Pref_AliasDefault {
            get {
                return ResourceManager.GetString("Pref_AliasDefault", resourceCulture);
            }
        }
        
        public static string Pref_Button_ActiveScanReset {
            get {
                return ResourceManager.GetString("Pref_Button_ActiveScanReset", resourceCulture);
            }
        }
        
        public static string Pref_Button_IperfConnectionTest {
            get {
                return ResourceManager.GetString("Pref_Button_IperfConnectionTest", resourceCulture);
            }
        }
        
        public static string Pref_Caption {
            get {
                return ResourceManager.GetString("Pref_Caption", resourceCulture);
            }
        }
        
        public static string Pref_CheckBox_IsHttpTestEnabled {
            get {
                return ResourceManager.GetString("Pref_CheckBox_IsHttpTestEnabled", resourceCulture);
            }
        }
        
        public static string Pref_CheckBox_IsIperfTcpTestEnabled {
            get {
                return ResourceManager.GetString("Pref_CheckBox_IsIperfTcpTestEnabled", resourceCulture);
            }
        }
        
        public static string Pref_CheckBox_IsIperfUdpTestEnabled {
            get {
                return ResourceManager.GetString("Pref_CheckBox_IsIperfUdpTestEnabled", resourceCulture);
            }
        }
        
        public static string Pref_CheckBox_IsSoundNotificationEnabled {
            get {
                return ResourceManager.GetString("Pref_CheckBox_IsSoundNotificationEnabled", resourceCulture);
            }
        }
        
        public static string Pref_CheckBox_UseTcpSpeed {
            get {
                return ResourceManager.GetString("Pref_CheckBox_UseTcpSpeed", resourceCulture);
            }
        }
        
        public static string Pref_RadioButton_ActiveScan {
            get {
                return ResourceManager.GetString("Pref_RadioButton_ActiveScan", resourceCulture);
            }
        }
        
        public static string Pref_RadioButton_Http {
            get {
                return ResourceManager.GetString("Pref_RadioButton_Http", resourceCulture);
            }
        }
        
        public static string Pref_RadioButton_Iperf {
            get {
                return ResourceManager.GetString("Pref_RadioButton_Iperf", resourceCulture);
            }
        }
        
        public static string Pref_RadioButton_SharedSettings {
            get {
                return ResourceManager.GetString("Pref_RadioButton_SharedSettings", resourceCulture);
            }
        }
        
        public static string Pref_Text_ClearInactiveNetworks {
            get {
                return ResourceManager.GetString("Pref_Text_ClearInactiveNetworks", resourceCulture);
            }
        }
        
        public static string Pref_Text_HttpDownloadPackageSize {
            get {
                return ResourceManager.GetString("Pref_Text_HttpDownloadPackageSize", resourceCulture);
            }
        }
        
        public static string Pref_Text_HttpDownloadUrl {
            get {
                return ResourceManager.GetString("Pref_Text_HttpDownloadUrl", resourceCulture);
            }
        }
        
        public static string Pref_Text_HttpUploadPackageSize {
            get {
                return ResourceManager.GetString("Pref_Text_HttpUploadPackageSize", resourceCulture);
            }
        }
        
        public static string Pref_Text_HttpUploadUrl {
            get {
                return ResourceManager.GetString("Pref_Text_HttpUploadUrl", resourceCulture);
            }
        }
        
        public static string Pref_Text_IperfServerPort {
            get {
                return ResourceManager.GetString("Pref_Text_IperfServerPort", resourceCulture);
            }
        }
        
        public static string Pref_Text_IperfServerUrl {
            get {
                return ResourceManager.GetString("Pref_Text_IperfServerUrl", resourceCulture);
            }
        }
        
        public static string PREFS_ACTIVE_SCAN_DELAY_TITLE {
            get {
                return ResourceManager.GetString("PREFS_ACTIVE_SCAN_DELAY_TITLE", resourceCulture);
            }
        }
        
        public static string PREFS_ACTIVE_SCAN_IPERF_DURATION {
            get {
                return ResourceManager.GetString("PREFS_ACTIVE_SCAN_IPERF_DURATION", resourceCulture);
            }
        }
        
        public static string PREFS_ALIASES_FORGET_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("PREFS_ALIASES_FORGET_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static string PREFS_ALIASES_IMPORT_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("PREFS_ALIASES_IMPORT_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static string PREFS_ALISES_LORLATO_WIDE_ALIASES_TITLE {
            get {
                return ResourceManager.GetString("PREFS_ALISES_LORLATO_WIDE_ALIASES_TITLE", resourceCulture);
            }
        }
        
        public static string PREFS_DISCOVER_EARSE_OLD_DATA {
            get {
                return ResourceManager.GetString("PREFS_DISCOVER_EARSE_OLD_DATA", resourceCulture);
            }
        }
        
        public static string PREFS_DISCOVER_SCAN_INTERVAL_TITLE {
            get {
                return ResourceManager.GetString("PREFS_DISCOVER_SCAN_INTERVAL_TITLE", resourceCulture);
            }
        }
        
        public static string PREFS_ENABLE_ANALITICS_CHECKBOX_TITLE {
            get {
                return ResourceManager.GetString("PREFS_ENABLE_ANALITICS_CHECKBOX_TITLE", resourceCulture);
            }
        }
        
        public static string PREFS_ENABLE_ANALITICS_DESCRIPTION {
            get {
                return ResourceManager.GetString("PREFS_ENABLE_ANALITICS_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string PREFS_HEATMAP_GRADIENT_TITLE {
            get {
                return ResourceManager.GetString("PREFS_HEATMAP_GRADIENT_TITLE", resourceCulture);
            }
        }
        
        public static string PREFS_HEATMAP_RESET_SETTINGS_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("PREFS_HEATMAP_RESET_SETTINGS_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static string PREFS_HEATMAP_SETTINGS_FOR_TITLE {
            get {
                return ResourceManager.GetString("PREFS_HEATMAP_SETTINGS_FOR_TITLE", resourceCulture);
            }
        }
        
        public static string PREFS_SURVEY_AP_MARKERS_SIZE_TITLE {
            get {
                return ResourceManager.GetString("PREFS_SURVEY_AP_MARKERS_SIZE_TITLE", resourceCulture);
            }
        }
        
        public static string PREFS_SURVEY_GREY_UNMESURED {
            get {
                return ResourceManager.GetString("PREFS_SURVEY_GREY_UNMESURED", resourceCulture);
            }
        }
        
        public static string PREFS_SURVEY_NUMBER_OF_MES_IN_SAMPLE_TITLE {
            get {
                return ResourceManager.GetString("PREFS_SURVEY_NUMBER_OF_MES_IN_SAMPLE_TITLE", resourceCulture);
            }
        }
        
        public static string PREFS_SURVEY_SAMPLE_INDICATOR_TYPE_TITLE {
            get {
                return ResourceManager.GetString("PREFS_SURVEY_SAMPLE_INDICATOR_TYPE_TITLE", resourceCulture);
            }
        }
        
        public static string PREFS_SURVEY_SHOW_AP_TITLES {
            get {
                return ResourceManager.GetString("PREFS_SURVEY_SHOW_AP_TITLES", resourceCulture);
            }
        }
        
        public static string PREFS_SURVEY_SHOW_MAP {
            get {
                return ResourceManager.GetString("PREFS_SURVEY_SHOW_MAP", resourceCulture);
            }
        }
        
        public static string PREFS_SURVEY_SHOW_PATH {
            get {
                return ResourceManager.GetString("PREFS_SURVEY_SHOW_PATH", resourceCulture);
            }
        }
        
        public static string PREFS_TOOLBAR_ALIASES_LABEL {
            get {
                return ResourceManager.GetString("PREFS_TOOLBAR_ALIASES_LABEL", resourceCulture);
            }
        }
        
        public static string PREFS_TOOLBAR_HEATMAP_LABEL {
            get {
                return ResourceManager.GetString("PREFS_TOOLBAR_HEATMAP_LABEL", resourceCulture);
            }
        }
        
        public static string PREFS_TOOLBAR_PRIVACY {
            get {
                return ResourceManager.GetString("PREFS_TOOLBAR_PRIVACY", resourceCulture);
            }
        }
        
        public static string PROJECT_ANTENNAS_GROUP_NAME {
            get {
                return ResourceManager.GetString("PROJECT_ANTENNAS_GROUP_NAME", resourceCulture);
            }
        }
        
        public static string PROJECT_INFO_WINDOW_DETAILS_PROJECT_CREATED_TITLE {
            get {
                return ResourceManager.GetString("PROJECT_INFO_WINDOW_DETAILS_PROJECT_CREATED_TITLE", resourceCulture);
            }
        }
        
        public static string PROJECT_INFO_WINDOW_DETAILS_PROJECT_LOCATION_TITLE {
            get {
                return ResourceManager.GetString("PROJECT_INFO_WINDOW_DETAILS_PROJECT_LOCATION_TITLE", resourceCulture);
            }
        }
        
        public static string PROJECT_INFO_WINDOW_DETAILS_PROJECT_MODIFIED_TITLE {
            get {
                return ResourceManager.GetString("PROJECT_INFO_WINDOW_DETAILS_PROJECT_MODIFIED_TITLE", resourceCulture);
            }
        }
        
        public static string PROJECT_INFO_WINDOW_DETAILS_PROJECT_SIZE_TITLE {
            get {
                return ResourceManager.GetString("PROJECT_INFO_WINDOW_DETAILS_PROJECT_SIZE_TITLE", resourceCulture);
            }
        }
        
        public static string PROJECT_INFO_WINDOW_SNAPSHOTS_DURATION_TITLE {
            get {
                return ResourceManager.GetString("PROJECT_INFO_WINDOW_SNAPSHOTS_DURATION_TITLE", resourceCulture);
            }
        }
        
        public static string PROJECT_INFO_WINDOW_SNAPSHOTS_POINTS_TITLE {
            get {
                return ResourceManager.GetString("PROJECT_INFO_WINDOW_SNAPSHOTS_POINTS_TITLE", resourceCulture);
            }
        }
        
        public static string PROJECT_INFO_WINDOW_VIEW_SWITCH_DETAILS_TITLE {
            get {
                return ResourceManager.GetString("PROJECT_INFO_WINDOW_VIEW_SWITCH_DETAILS_TITLE", resourceCulture);
            }
        }
        
        public static string PROJECT_INFO_WINDOW_VIEW_SWITCH_SNAPSHOTS_TITLE {
            get {
                return ResourceManager.GetString("PROJECT_INFO_WINDOW_VIEW_SWITCH_SNAPSHOTS_TITLE", resourceCulture);
            }
        }
        
        public static string ProjectCreation_Caption_Zone {
            get {
                return ResourceManager.GetString("ProjectCreation_Caption_Zone", resourceCulture);
            }
        }
        
        public static string ProjectCreation_Text_InvalidCanvasHeight {
            get {
                return ResourceManager.GetString("ProjectCreation_Text_InvalidCanvasHeight", resourceCulture);
            }
        }
        
        public static string ProjectCreation_Text_InvalidCanvasWidth {
            get {
                return ResourceManager.GetString("ProjectCreation_Text_InvalidCanvasWidth", resourceCulture);
            }
        }
        
        public static string ProjectCreation_Text_InvalidZoneName {
            get {
                return ResourceManager.GetString("ProjectCreation_Text_InvalidZoneName", resourceCulture);
            }
        }
        
        public static string ProjectCreation_Text_ZoneName {
            get {
                return ResourceManager.GetString("ProjectCreation_Text_ZoneName", resourceCulture);
            }
        }
        
        public static string ProjectCreation_TextBoxPlaceholder_ProjectName {
            get {
                return ResourceManager.GetString("ProjectCreation_TextBoxPlaceholder_ProjectName", resourceCulture);
            }
        }
        
        public static string ProjectCreation_TextBoxPlaceholder_ZoneName {
            get {
                return ResourceManager.GetString("ProjectCreation_TextBoxPlaceholder_ZoneName", resourceCulture);
            }
        }
        
        public static string ProjectDetails_RadioButton_Project {
            get {
                return ResourceManager.GetString("ProjectDetails_RadioButton_Project", resourceCulture);
            }
        }
        
        public static string ProjectDetails_Text_SnapshotCount {
            get {
                return ResourceManager.GetString("ProjectDetails_Text_SnapshotCount", resourceCulture);
            }
        }
        
        public static string PROMO_BUTTON_ENTER_CODE_TITLE {
            get {
                return ResourceManager.GetString("PROMO_BUTTON_ENTER_CODE_TITLE", resourceCulture);
            }
        }
        
        public static string PROMO_BUTTON_GET_LICENCE_TITLE {
            get {
                return ResourceManager.GetString("PROMO_BUTTON_GET_LICENCE_TITLE", resourceCulture);
            }
        }
        
        public static string Promo_Caption {
            get {
                return ResourceManager.GetString("Promo_Caption", resourceCulture);
            }
        }
        
        public static string PROMO_DISCOUNT_MESSAGE {
            get {
                return ResourceManager.GetString("PROMO_DISCOUNT_MESSAGE", resourceCulture);
            }
        }
        
        public static string PROMO_DISCOUNT_UPGRADE_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("PROMO_DISCOUNT_UPGRADE_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static string PROMO_FEATURE_ACTIVE_SCAN_DESCRIPTION {
            get {
                return ResourceManager.GetString("PROMO_FEATURE_ACTIVE_SCAN_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string PROMO_FEATURE_ACTIVE_SCAN_TITLE {
            get {
                return ResourceManager.GetString("PROMO_FEATURE_ACTIVE_SCAN_TITLE", resourceCulture);
            }
        }
        
        public static string PROMO_FEATURE_COMPLEXITY_DESCRIPTION {
            get {
                return ResourceManager.GetString("PROMO_FEATURE_COMPLEXITY_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string PROMO_FEATURE_COMPLEXITY_TITLE {
            get {
                return ResourceManager.GetString("PROMO_FEATURE_COMPLEXITY_TITLE", resourceCulture);
            }
        }
        
        public static string PROMO_FEATURE_HEATMAPS_DESCRIPTION {
            get {
                return ResourceManager.GetString("PROMO_FEATURE_HEATMAPS_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string PROMO_FEATURE_HEATMAPS_TITLE {
            get {
                return ResourceManager.GetString("PROMO_FEATURE_HEATMAPS_TITLE", resourceCulture);
            }
        }
        
        public static string PROMO_FEATURE_LARGE_DESCRIPTION {
            get {
                return ResourceManager.GetString("PROMO_FEATURE_LARGE_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string PROMO_FEATURE_LARGE_TITLE {
            get {
                return ResourceManager.GetString("PROMO_FEATURE_LARGE_TITLE", resourceCulture);
            }
        }
        
        public static string PROMO_FEATURE_PLANING_DESCRIPTION {
            get {
                return ResourceManager.GetString("PROMO_FEATURE_PLANING_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string PROMO_FEATURE_PLANING_TITLE {
            get {
                return ResourceManager.GetString("PROMO_FEATURE_PLANING_TITLE", resourceCulture);
            }
        }
        
        public static string PROMO_FEATURE_SURVEY_DESCRIPTION {
            get {
                return ResourceManager.GetString("PROMO_FEATURE_SURVEY_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string PROMO_FEATURE_SURVEY_TITLE {
            get {
                return ResourceManager.GetString("PROMO_FEATURE_SURVEY_TITLE", resourceCulture);
            }
        }
        
        public static string PROMO_FEATURE_TECHNICIAN_DESCRIPTION {
            get {
                return ResourceManager.GetString("PROMO_FEATURE_TECHNICIAN_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string PROMO_FEATURE_TECHNICIAN_TITLE {
            get {
                return ResourceManager.GetString("PROMO_FEATURE_TECHNICIAN_TITLE", resourceCulture);
            }
        }
        
        public static string PROMO_FEATURE_UNLIMITED_DESCRIPTION {
            get {
                return ResourceManager.GetString("PROMO_FEATURE_UNLIMITED_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string PROMO_FEATURE_UNLIMITED_TITLE {
            get {
                return ResourceManager.GetString("PROMO_FEATURE_UNLIMITED_TITLE", resourceCulture);
            }
        }
        
        public static string PROMO_FEATURE_USERS_DESCRIPTION {
            get {
                return ResourceManager.GetString("PROMO_FEATURE_USERS_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string PROMO_FEATURE_USERS_TITLE {
            get {
                return ResourceManager.GetString("PROMO_FEATURE_USERS_TITLE", resourceCulture);
            }
        }
        
        public static string Promo_Text_DescriptionForUnknown {
            get {
                return ResourceManager.GetString("Promo_Text_DescriptionForUnknown", resourceCulture);
            }
        }
        
        public static string Promo_Text_HeaderForUnknown {
            get {
                return ResourceManager.GetString("Promo_Text_HeaderForUnknown", resourceCulture);
            }
        }
        
        public static string REDIRECT_INFO_TEXT {
            get {
                return ResourceManager.GetString("REDIRECT_INFO_TEXT", resourceCulture);
            }
        }
        
        public static string REDIRECT_MESSAGE_STR_WIN {
            get {
                return ResourceManager.GetString("REDIRECT_MESSAGE_STR_WIN", resourceCulture);
            }
        }
        
        public static string RELOCATE_POINT_ITEM_TITLE {
            get {
                return ResourceManager.GetString("RELOCATE_POINT_ITEM_TITLE", resourceCulture);
            }
        }
        
        public static string REMOVE_ANTENNA_ALERT_TITLE {
            get {
                return ResourceManager.GetString("REMOVE_ANTENNA_ALERT_TITLE", resourceCulture);
            }
        }
        
        public static string REMOVE_POINT_ITEM_TITLE {
            get {
                return ResourceManager.GetString("REMOVE_POINT_ITEM_TITLE", resourceCulture);
            }
        }
        
        public static string REMOVE_SURVEY_ALERT_BUTTON_STR {
            get {
                return ResourceManager.GetString("REMOVE_SURVEY_ALERT_BUTTON_STR", resourceCulture);
            }
        }
        
        public static string RENAME_SNAPSHOT_TITLE {
            get {
                return ResourceManager.GetString("RENAME_SNAPSHOT_TITLE", resourceCulture);
            }
        }
        
        public static string RENAME_ZONE_TITLE {
            get {
                return ResourceManager.GetString("RENAME_ZONE_TITLE", resourceCulture);
            }
        }
        
        public static string Rep_RadioButton_Log {
            get {
                return ResourceManager.GetString("Rep_RadioButton_Log", resourceCulture);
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
        
        public static string ROUTER_MODEL_TITLE {
            get {
                return ResourceManager.GetString("ROUTER_MODEL_TITLE", resourceCulture);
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
        
        public static string SAME_ANTENNA_EXIST_TITLE {
            get {
                return ResourceManager.GetString("SAME_ANTENNA_EXIST_TITLE", resourceCulture);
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
    }
}
