namespace LorlaTo.Resources.Strings {
    public partial class Langs {
        
        public static string PLANNING_EDIT_AP_WINDOW_TITLE {
            get {
                return ResourceManager.GetString("PLANNING_EDIT_AP_WINDOW_TITLE", resourceCulture);
            }
        }
        
        public static string PlasterAndLathMetal {
            get {
                return ResourceManager.GetString("PlasterAndLathMetal", resourceCulture);
            }
        }
        
        public static string PlasterAndLathWood {
            get {
                return ResourceManager.GetString("PlasterAndLathWood", resourceCulture);
            }
        }
        
        public static string POPUP_ACTIVE_STR {
            get {
                return ResourceManager.GetString("POPUP_ACTIVE_STR", resourceCulture);
            }
        }
        
        public static string POPUP_PASSIVE_STR {
            get {
                return ResourceManager.GetString("POPUP_PASSIVE_STR", resourceCulture);
            }
        }
        
        public static string POWER_WITH_ANTENNA_GAIN_TEMPLATE_WIN {
            get {
                return ResourceManager.GetString("POWER_WITH_ANTENNA_GAIN_TEMPLATE_WIN", resourceCulture);
            }
        }
        
        public static string Predictive_AccessPointGroupType_ByRouter {
            get {
                return ResourceManager.GetString("Predictive_AccessPointGroupType_ByRouter", resourceCulture);
            }
        }
        
        public static string Predictive_Alert_Error_OpeningProjectFailed_FromCards {
            get {
                return ResourceManager.GetString("Predictive_Alert_Error_OpeningProjectFailed_FromCards", resourceCulture);
            }
        }
        
        public static string Predictive_Button_AddRouter {
            get {
                return ResourceManager.GetString("Predictive_Button_AddRouter", resourceCulture);
            }
        }
        
        public static string Predictive_Button_Continue {
            get {
                return ResourceManager.GetString("Predictive_Button_Continue", resourceCulture);
            }
        }
        
        public static string Predictive_Button_ResetEditingLayout {
            get {
                return ResourceManager.GetString("Predictive_Button_ResetEditingLayout", resourceCulture);
            }
        }
        
        public static string Predictive_Caption_AddAccessPoint {
            get {
                return ResourceManager.GetString("Predictive_Caption_AddAccessPoint", resourceCulture);
            }
        }
        
        public static string Predictive_Caption_ChangeAccessPoint {
            get {
                return ResourceManager.GetString("Predictive_Caption_ChangeAccessPoint", resourceCulture);
            }
        }
        
        public static string Predictive_Caption_WaitWindow_OpenProject {
            get {
                return ResourceManager.GetString("Predictive_Caption_WaitWindow_OpenProject", resourceCulture);
            }
        }
        
        public static string PREDICTIVE_CUSTOM_ROUTER_VENDOR_NAME {
            get {
                return ResourceManager.GetString("PREDICTIVE_CUSTOM_ROUTER_VENDOR_NAME", resourceCulture);
            }
        }
        
        public static string Predictive_DefaultNameDoor {
            get {
                return ResourceManager.GetString("Predictive_DefaultNameDoor", resourceCulture);
            }
        }
        
        public static string Predictive_DefaultNameShelf {
            get {
                return ResourceManager.GetString("Predictive_DefaultNameShelf", resourceCulture);
            }
        }
        
        public static string Predictive_DefaultNameWall {
            get {
                return ResourceManager.GetString("Predictive_DefaultNameWall", resourceCulture);
            }
        }
        
        public static string Predictive_DefaultNameWindow {
            get {
                return ResourceManager.GetString("Predictive_DefaultNameWindow", resourceCulture);
            }
        }
        
        public static string Predictive_Export_CheckBox_IsNamesAps {
            get {
                return ResourceManager.GetString("Predictive_Export_CheckBox_IsNamesAps", resourceCulture);
            }
        }
        
        public static string Predictive_Export_CheckBox_IsOpenReport {
            get {
                return ResourceManager.GetString("Predictive_Export_CheckBox_IsOpenReport", resourceCulture);
            }
        }
        
        public static string Predictive_Export_FilterFormat_OnlyHeatmap {
            get {
                return ResourceManager.GetString("Predictive_Export_FilterFormat_OnlyHeatmap", resourceCulture);
            }
        }
        
        public static string Predictive_Export_Label_Customer {
            get {
                return ResourceManager.GetString("Predictive_Export_Label_Customer", resourceCulture);
            }
        }
        
        public static string Predictive_Export_PropertyRssiMin {
            get {
                return ResourceManager.GetString("Predictive_Export_PropertyRssiMin", resourceCulture);
            }
        }
        
        public static string Predictive_Export_RadioButton_QuickExplanation {
            get {
                return ResourceManager.GetString("Predictive_Export_RadioButton_QuickExplanation", resourceCulture);
            }
        }
        
        public static string Predictive_FilterFormat_Project {
            get {
                return ResourceManager.GetString("Predictive_FilterFormat_Project", resourceCulture);
            }
        }
        
        public static string PREDICTIVE_HIDE_ADD_ROUTER_BUTTON_MENU_TITLE {
            get {
                return ResourceManager.GetString("PREDICTIVE_HIDE_ADD_ROUTER_BUTTON_MENU_TITLE", resourceCulture);
            }
        }
        
        public static string Predictive_Label_AddWall {
            get {
                return ResourceManager.GetString("Predictive_Label_AddWall", resourceCulture);
            }
        }
        
        public static string Predictive_Label_AddWallExplanation {
            get {
                return ResourceManager.GetString("Predictive_Label_AddWallExplanation", resourceCulture);
            }
        }
        
        public static string Predictive_Label_ChooseBlank {
            get {
                return ResourceManager.GetString("Predictive_Label_ChooseBlank", resourceCulture);
            }
        }
        
        public static string Predictive_Label_MixedWalls {
            get {
                return ResourceManager.GetString("Predictive_Label_MixedWalls", resourceCulture);
            }
        }
        
        public static string Predictive_Label_NoSelectedWalls {
            get {
                return ResourceManager.GetString("Predictive_Label_NoSelectedWalls", resourceCulture);
            }
        }
        
        public static string Predictive_Label_RouterDirectionDiagram {
            get {
                return ResourceManager.GetString("Predictive_Label_RouterDirectionDiagram", resourceCulture);
            }
        }
        
        public static string Predictive_Label_SnapshotRouters {
            get {
                return ResourceManager.GetString("Predictive_Label_SnapshotRouters", resourceCulture);
            }
        }
        
        public static string Predictive_Label_WallAbsorption {
            get {
                return ResourceManager.GetString("Predictive_Label_WallAbsorption", resourceCulture);
            }
        }
        
        public static string Predictive_Label_WallAngle {
            get {
                return ResourceManager.GetString("Predictive_Label_WallAngle", resourceCulture);
            }
        }
        
        public static string Predictive_Label_WallBend {
            get {
                return ResourceManager.GetString("Predictive_Label_WallBend", resourceCulture);
            }
        }
        
        public static string Predictive_Label_WallDimensions {
            get {
                return ResourceManager.GetString("Predictive_Label_WallDimensions", resourceCulture);
            }
        }
        
        public static string Predictive_Label_WallMaterial {
            get {
                return ResourceManager.GetString("Predictive_Label_WallMaterial", resourceCulture);
            }
        }
        
        public static string Predictive_Label_WallOrientetion {
            get {
                return ResourceManager.GetString("Predictive_Label_WallOrientetion", resourceCulture);
            }
        }
        
        public static string Predictive_Label_WallPosition {
            get {
                return ResourceManager.GetString("Predictive_Label_WallPosition", resourceCulture);
            }
        }
        
        public static string Predictive_Label_WallReflection {
            get {
                return ResourceManager.GetString("Predictive_Label_WallReflection", resourceCulture);
            }
        }
        
        public static string Predictive_MenuItem_ShowAccessPointMarkerTypes {
            get {
                return ResourceManager.GetString("Predictive_MenuItem_ShowAccessPointMarkerTypes", resourceCulture);
            }
        }
        
        public static string Predictive_MenuItem_ShowWalls {
            get {
                return ResourceManager.GetString("Predictive_MenuItem_ShowWalls", resourceCulture);
            }
        }
        
        public static string Predictive_MenuItem_Unjoint {
            get {
                return ResourceManager.GetString("Predictive_MenuItem_Unjoint", resourceCulture);
            }
        }
        
        public static string Predictive_MenuItem_ZoneEdit {
            get {
                return ResourceManager.GetString("Predictive_MenuItem_ZoneEdit", resourceCulture);
            }
        }
        
        public static string Predictive_Message_UpdatedWallMaterialsFile {
            get {
                return ResourceManager.GetString("Predictive_Message_UpdatedWallMaterialsFile", resourceCulture);
            }
        }
        
        public static string Predictive_Message_UpdatedWallMaterialsFileButtonDontChange {
            get {
                return ResourceManager.GetString("Predictive_Message_UpdatedWallMaterialsFileButtonDontChange", resourceCulture);
            }
        }
        
        public static string Predictive_Message_UpdatedWallMaterialsFileTitle {
            get {
                return ResourceManager.GetString("Predictive_Message_UpdatedWallMaterialsFileTitle", resourceCulture);
            }
        }
        
        public static string Predictive_NumberBox_UnitThickness {
            get {
                return ResourceManager.GetString("Predictive_NumberBox_UnitThickness", resourceCulture);
            }
        }
        
        public static string PREDICTIVE_ROUTER_ADD_BAND_HINT {
            get {
                return ResourceManager.GetString("PREDICTIVE_ROUTER_ADD_BAND_HINT", resourceCulture);
            }
        }
        
        public static string PREDICTIVE_ROUTER_ADD_BAND_TITLE {
            get {
                return ResourceManager.GetString("PREDICTIVE_ROUTER_ADD_BAND_TITLE", resourceCulture);
            }
        }
        
        public static string PREDICTIVE_ROUTER_CHANNEL_SIDE_LOWER {
            get {
                return ResourceManager.GetString("PREDICTIVE_ROUTER_CHANNEL_SIDE_LOWER", resourceCulture);
            }
        }
        
        public static string PREDICTIVE_ROUTER_CHANNEL_SIDE_TITLE {
            get {
                return ResourceManager.GetString("PREDICTIVE_ROUTER_CHANNEL_SIDE_TITLE", resourceCulture);
            }
        }
        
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

        public static string PREFS_BACKUP_DESCRIPTION {
            get {
                return ResourceManager.GetString("PREFS_BACKUP_DESCRIPTION", resourceCulture);
            }
        }

        public static string PREFS_BACKUP_ENABLE_CHECKBOX_TITLE {
            get {
                return ResourceManager.GetString("PREFS_BACKUP_ENABLE_CHECKBOX_TITLE", resourceCulture);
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

        public static string PREFS_HEATMAP_PLANNING_DETAIL_LEVEL_TITLE {
            get {
                return ResourceManager.GetString("PREFS_HEATMAP_PLANNING_DETAIL_LEVEL_TITLE", resourceCulture);
            }
        }

        public static string PREFS_HEATMAP_SETTINGS_FOR_TITLE {
            get {
                return ResourceManager.GetString("PREFS_HEATMAP_SETTINGS_FOR_TITLE", resourceCulture);
            }
        }

        public static string PREFS_HEATMAP_SURVEY_AP_DETECTION_TITLE {
            get {
                return ResourceManager.GetString("PREFS_HEATMAP_SURVEY_AP_DETECTION_TITLE", resourceCulture);
            }
        }

        public static string PREFS_SURVEY_AP_MARKERS_SIZE_TITLE {
            get {
                return ResourceManager.GetString("PREFS_SURVEY_AP_MARKERS_SIZE_TITLE", resourceCulture);
            }
        }

        public static string PREFS_SURVEY_DISPLAY_AP_NAMES {
            get {
                return ResourceManager.GetString("PREFS_SURVEY_DISPLAY_AP_NAMES", resourceCulture);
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

        public static string PREFS_SURVEY_SAMPLE_SECTION_HEADER_TITLE_ALL_PROJECTS {
            get {
                return ResourceManager.GetString("PREFS_SURVEY_SAMPLE_SECTION_HEADER_TITLE_ALL_PROJECTS", resourceCulture);
            }
        }

        public static string PREFS_SURVEY_SAMPLE_SECTION_HEADER_TITLE_PLANING_PROJECTS {
            get {
                return ResourceManager.GetString("PREFS_SURVEY_SAMPLE_SECTION_HEADER_TITLE_PLANING_PROJECTS", resourceCulture);
            }
        }

        public static string PREFS_SURVEY_SAMPLE_SECTION_HEADER_TITLE_SURVEY_PROJECTS {
            get {
                return ResourceManager.GetString("PREFS_SURVEY_SAMPLE_SECTION_HEADER_TITLE_SURVEY_PROJECTS", resourceCulture);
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

        public static string PREFS_TOOLBAR_MAP_VIEW_LABEL {
            get {
                return ResourceManager.GetString("PREFS_TOOLBAR_MAP_VIEW_LABEL", resourceCulture);
            }
        }

        public static string PREFS_TOOLBAR_PRIVACY {
            get {
                return ResourceManager.GetString("PREFS_TOOLBAR_PRIVACY", resourceCulture);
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

        public static string PROMO_DISCOUNT_MESSAGE {
            get {
                return ResourceManager.GetString("PROMO_DISCOUNT_MESSAGE", resourceCulture);
            }
        }

        public static string Promo_Text_DescriptionForUnknown {
            get {
                return ResourceManager.GetString("Promo_Text_DescriptionForUnknown", resourceCulture);
            }
        }

        public static string RadioButton_Backup {
            get {
                return ResourceManager.GetString("RadioButton_Backup", resourceCulture);
            }
        }

        public static string RadioButton_BlankCanvas {
            get {
                return ResourceManager.GetString("RadioButton_BlankCanvas", resourceCulture);
            }
        }

        public static string RadioButton_LevelZoneName {
            get {
                return ResourceManager.GetString("RadioButton_LevelZoneName", resourceCulture);
            }
        }

        public static string RadioButton_LoadFromFile {
            get {
                return ResourceManager.GetString("RadioButton_LoadFromFile", resourceCulture);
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

        public static string REMOVE_USED_ANTENNA_ALERT_DESCRIPTION {
            get {
                return ResourceManager.GetString("REMOVE_USED_ANTENNA_ALERT_DESCRIPTION", resourceCulture);
            }
        }

        public static string REMOVE_USED_ANTENNA_ALERT_TITLE {
            get {
                return ResourceManager.GetString("REMOVE_USED_ANTENNA_ALERT_TITLE", resourceCulture);
            }
        }

        public static string RENAME_SNAPSHOT_TITLE {
            get {
                return ResourceManager.GetString("RENAME_SNAPSHOT_TITLE", resourceCulture);
            }
        }

        public static string RENAME_USED_ANTENNA_ALERT_DESCRIPTION {
            get {
                return ResourceManager.GetString("RENAME_USED_ANTENNA_ALERT_DESCRIPTION", resourceCulture);
            }
        }

        public static string RENAME_USED_ANTENNA_ALERT_TITLE {
            get {
                return ResourceManager.GetString("RENAME_USED_ANTENNA_ALERT_TITLE", resourceCulture);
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

        public static string Report_APCountInSnapshot {
            get {
                return ResourceManager.GetString("Report_APCountInSnapshot", resourceCulture);
            }
        }

        public static string Report_BandPower {
            get {
                return ResourceManager.GetString("Report_BandPower", resourceCulture);
            }
        }

        public static string Report_Building {
            get {
                return ResourceManager.GetString("Report_Building", resourceCulture);
            }
        }

        public static string Report_BuildingCount {
            get {
                return ResourceManager.GetString("Report_BuildingCount", resourceCulture);
            }
        }

        public static string Report_BuildingDescription {
            get {
                return ResourceManager.GetString("Report_BuildingDescription", resourceCulture);
            }
        }

        public static string Report_BuildingOtherZone {
            get {
                return ResourceManager.GetString("Report_BuildingOtherZone", resourceCulture);
            }
        }

        public static string Report_Buildings {
            get {
                return ResourceManager.GetString("Report_Buildings", resourceCulture);
            }
        }

        public static string Report_LevelCount {
            get {
                return ResourceManager.GetString("Report_LevelCount", resourceCulture);
            }
        }

        public static string Report_LevelName {
            get {
                return ResourceManager.GetString("Report_LevelName", resourceCulture);
            }
        }

        public static string Report_NetworkCountCurrent {
            get {
                return ResourceManager.GetString("Report_NetworkCountCurrent", resourceCulture);
            }
        }
    }
}
