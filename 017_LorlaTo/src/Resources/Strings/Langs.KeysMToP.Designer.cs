namespace LorlaTo.Resources.Strings {
    public partial class Langs {
        
        public static string msg014 {
            get {
                return ResourceManager.GetString("msg014", resourceCulture);
            }
        }
        
        public static string msg015 {
            get {
                return ResourceManager.GetString("msg015", resourceCulture);
            }
        }
        
        public static string msg016 {
            get {
                return ResourceManager.GetString("msg016", resourceCulture);
            }
        }
        
        public static string msg017 {
            get {
                return ResourceManager.GetString("msg017", resourceCulture);
            }
        }
        
        public static string msg018 {
            get {
                return ResourceManager.GetString("msg018", resourceCulture);
            }
        }
        
        public static string msg019 {
            get {
                return ResourceManager.GetString("msg019", resourceCulture);
            }
        }
        
        public static string msg020 {
            get {
                return ResourceManager.GetString("msg020", resourceCulture);
            }
        }
        
        public static string msg021 {
            get {
                return ResourceManager.GetString("msg021", resourceCulture);
            }
        }
        
        public static string msg022 {
            get {
                return ResourceManager.GetString("msg022", resourceCulture);
            }
        }
        
        public static string msg023 {
            get {
                return ResourceManager.GetString("msg023", resourceCulture);
            }
        }
        
        public static string msg024 {
            get {
                return ResourceManager.GetString("msg024", resourceCulture);
            }
        }
        
        public static string msg025 {
            get {
                return ResourceManager.GetString("msg025", resourceCulture);
            }
        }
        
        public static string msg026 {
            get {
                return ResourceManager.GetString("msg026", resourceCulture);
            }
        }
        
        public static string msg027 {
            get {
                return ResourceManager.GetString("msg027", resourceCulture);
            }
        }
        
        public static string msg028 {
            get {
                return ResourceManager.GetString("msg028", resourceCulture);
            }
        }
        
        public static string MsgBox_Caption_RemoveProjectCards {
            get {
                return ResourceManager.GetString("MsgBox_Caption_RemoveProjectCards", resourceCulture);
            }
        }
        
        public static string MsgBox_Caption_Success {
            get {
                return ResourceManager.GetString("MsgBox_Caption_Success", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_ActivationByKey_MaxHids {
            get {
                return ResourceManager.GetString("MsgBox_Text_ActivationByKey_MaxHids", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_ActivationByKey_Reactivate_1 {
            get {
                return ResourceManager.GetString("MsgBox_Text_ActivationByKey_Reactivate_1", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_ActivationByKey_Reactivate_7 {
            get {
                return ResourceManager.GetString("MsgBox_Text_ActivationByKey_Reactivate_7", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_ActivationOnStartupFailed {
            get {
                return ResourceManager.GetString("MsgBox_Text_ActivationOnStartupFailed", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_AliasExportFail {
            get {
                return ResourceManager.GetString("MsgBox_Text_AliasExportFail", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_AliasImportFail {
            get {
                return ResourceManager.GetString("MsgBox_Text_AliasImportFail", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_CheckForUpdatesDigitalSignatureError {
            get {
                return ResourceManager.GetString("MsgBox_Text_CheckForUpdatesDigitalSignatureError", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_CheckForUpdatesGeneralError {
            get {
                return ResourceManager.GetString("MsgBox_Text_CheckForUpdatesGeneralError", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_DebugModeUpdateDisabled {
            get {
                return ResourceManager.GetString("MsgBox_Text_DebugModeUpdateDisabled", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_DuplicatingProjectError {
            get {
                return ResourceManager.GetString("MsgBox_Text_DuplicatingProjectError", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_ExportGeneralError {
            get {
                return ResourceManager.GetString("MsgBox_Text_ExportGeneralError", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_ExportingProjectError {
            get {
                return ResourceManager.GetString("MsgBox_Text_ExportingProjectError", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_IperfTestFailedFormat {
            get {
                return ResourceManager.GetString("MsgBox_Text_IperfTestFailedFormat", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_NameConflictFormat {
            get {
                return ResourceManager.GetString("MsgBox_Text_NameConflictFormat", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_NoUpdatesFormat {
            get {
                return ResourceManager.GetString("MsgBox_Text_NoUpdatesFormat", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_OpeningImageFileError {
            get {
                return ResourceManager.GetString("MsgBox_Text_OpeningImageFileError", resourceCulture);
            }
        }

        public static string MsgBox_Text_PackageDownloadFailed {
            get {
                return ResourceManager.GetString("MsgBox_Text_PackageDownloadFailed", resourceCulture);
            }
        }

        public static string MsgBox_Text_PackageReady {
            get {
                return ResourceManager.GetString("MsgBox_Text_PackageReady", resourceCulture);
            }
        }

        public static string MsgBox_Text_RemoveProjectCards {
            get {
                return ResourceManager.GetString("MsgBox_Text_RemoveProjectCards", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_RemoveSnapshot {
            get {
                return ResourceManager.GetString("MsgBox_Text_RemoveSnapshot", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_RemoveSnapshotDescription {
            get {
                return ResourceManager.GetString("MsgBox_Text_RemoveSnapshotDescription", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_RemoveZone {
            get {
                return ResourceManager.GetString("MsgBox_Text_RemoveZone", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_RemoveZoneDescription {
            get {
                return ResourceManager.GetString("MsgBox_Text_RemoveZoneDescription", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_SaveChanges {
            get {
                return ResourceManager.GetString("MsgBox_Text_SaveChanges", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_SavingImageError {
            get {
                return ResourceManager.GetString("MsgBox_Text_SavingImageError", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_SavingProjectError {
            get {
                return ResourceManager.GetString("MsgBox_Text_SavingProjectError", resourceCulture);
            }
        }
       
        public static string MsgBox_Text_ScanFailed {
            get {
                return ResourceManager.GetString("MsgBox_Text_ScanFailed", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_SnapshotNameConflictFormat {
            get {
                return ResourceManager.GetString("MsgBox_Text_SnapshotNameConflictFormat", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_ValueInvalidOrExists {
            get {
                return ResourceManager.GetString("MsgBox_Text_ValueInvalidOrExists", resourceCulture);
            }
        }
        
        public static string MsgBox_Text_ZoneNameConflictFormat {
            get {
                return ResourceManager.GetString("MsgBox_Text_ZoneNameConflictFormat", resourceCulture);
            }
        }
        
        public static string NEW_ABOUT_FREE_EDITION {
            get {
                return ResourceManager.GetString("NEW_ABOUT_FREE_EDITION", resourceCulture);
            }
        }
        
        public static string NEW_ABOUT_HOME_EDITION {
            get {
                return ResourceManager.GetString("NEW_ABOUT_HOME_EDITION", resourceCulture);
            }
        }
        
        public static string NEW_ABOUT_PRO_EDITION {
            get {
                return ResourceManager.GetString("NEW_ABOUT_PRO_EDITION", resourceCulture);
            }
        }
        
        public static string NEW_MATERIAL_PRESET_CREATE_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("NEW_MATERIAL_PRESET_CREATE_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static string NEW_MATERIAL_PRESET_CREATE_TITLE {
            get {
                return ResourceManager.GetString("NEW_MATERIAL_PRESET_CREATE_TITLE", resourceCulture);
            }
        }
        
        public static string NEW_PRESET_CREATE_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("NEW_PRESET_CREATE_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static string NEW_PRESET_CREATE_TITLE {
            get {
                return ResourceManager.GetString("NEW_PRESET_CREATE_TITLE", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_ACTIVE_SCAN {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_ACTIVE_SCAN", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_ADV_EXPORT {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_ADV_EXPORT", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_CROSS_PROJ_IMPORT {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_CROSS_PROJ_IMPORT", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_DISCOVER_EXPORT {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_DISCOVER_EXPORT", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_FEATURE_ALIAS {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_FEATURE_ALIAS", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_FEATURE_AUTOSAVE {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_FEATURE_AUTOSAVE", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_FEATURE_DETAILED_SAMPLE_POINT {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_FEATURE_DETAILED_SAMPLE_POINT", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_FEATURE_EXPORT {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_FEATURE_EXPORT", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_FEATURE_NETWORK_GROUP {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_FEATURE_NETWORK_GROUP", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_FEATURE_SCAN_HIDDEN {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_FEATURE_SCAN_HIDDEN", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_MAX_APS_TEMPLATE {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_MAX_APS_TEMPLATE", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_MAX_DATA_POINTS {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_MAX_DATA_POINTS", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_MAX_ROUTERS {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_MAX_ROUTERS", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_MAX_SNAPSHOTS {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_MAX_SNAPSHOTS", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_MAX_ZONES {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_MAX_ZONES", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_MERGE_SNAPSHOTS {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_MERGE_SNAPSHOTS", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_PLANNING {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_PLANNING", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_SURVEY {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_SURVEY", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_VISUALIZATION {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_VISUALIZATION", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_NOT_FREE_DEFAULT_MESSAGE {
            get {
                return ResourceManager.GetString("NEW_PROMO_NOT_FREE_DEFAULT_MESSAGE", resourceCulture);
            }
        }
        
        public static string NEW_SURVEY_START_SCREEN_ITEM_STR {
            get {
                return ResourceManager.GetString("NEW_SURVEY_START_SCREEN_ITEM_STR", resourceCulture);
            }
        }
        
        public static string NEW_ZONE_WIZARD_ACTIEV_SCAN_DESCRIPTION {
            get {
                return ResourceManager.GetString("NEW_ZONE_WIZARD_ACTIEV_SCAN_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string NEW_ZONE_WIZARD_CALIBRATION_DESCRIPTION {
            get {
                return ResourceManager.GetString("NEW_ZONE_WIZARD_CALIBRATION_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string NEW_ZONE_WIZARD_CALIBRATION_TITLE {
            get {
                return ResourceManager.GetString("NEW_ZONE_WIZARD_CALIBRATION_TITLE", resourceCulture);
            }
        }
        
        public static string NEW_ZONE_WIZARD_CONTINUE_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("NEW_ZONE_WIZARD_CONTINUE_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static string NEW_ZONE_WIZARD_DATAPOINT_DESCRIPTION {
            get {
                return ResourceManager.GetString("NEW_ZONE_WIZARD_DATAPOINT_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string NEW_ZONE_WIZARD_DATAPOINT_POINT_RADIUS_EXTRA {
            get {
                return ResourceManager.GetString("NEW_ZONE_WIZARD_DATAPOINT_POINT_RADIUS_EXTRA", resourceCulture);
            }
        }
        
        public static string NEW_ZONE_WIZARD_DATAPOINT_TITLE {
            get {
                return ResourceManager.GetString("NEW_ZONE_WIZARD_DATAPOINT_TITLE", resourceCulture);
            }
        }
        
        public static string NEW_ZONE_WIZARD_DRAW_DESCRIPTION {
            get {
                return ResourceManager.GetString("NEW_ZONE_WIZARD_DRAW_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string NEW_ZONE_WIZARD_DRAW_TITLE {
            get {
                return ResourceManager.GetString("NEW_ZONE_WIZARD_DRAW_TITLE", resourceCulture);
            }
        }
        
        public static string NO_NETWORKS_INFO {
            get {
                return ResourceManager.GetString("NO_NETWORKS_INFO", resourceCulture);
            }
        }
        
        public static string NO_WALLS_ALERT_BUTTON_ADD_WALLS {
            get {
                return ResourceManager.GetString("NO_WALLS_ALERT_BUTTON_ADD_WALLS", resourceCulture);
            }
        }
        
        public static string NO_WALLS_ALERT_BUTTON_PROCEED {
            get {
                return ResourceManager.GetString("NO_WALLS_ALERT_BUTTON_PROCEED", resourceCulture);
            }
        }
        
        public static string NO_WALLS_ALERT_DESCRIPTION {
            get {
                return ResourceManager.GetString("NO_WALLS_ALERT_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string NO_WALLS_ALERT_TITLE {
            get {
                return ResourceManager.GetString("NO_WALLS_ALERT_TITLE", resourceCulture);
            }
        }
        
        public static string NOISE_NAME_STR {
            get {
                return ResourceManager.GetString("NOISE_NAME_STR", resourceCulture);
            }
        }
        
        public static string NOT_NOW_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("NOT_NOW_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static string NUM_PROJECTS_MENU_TITLE_PART {
            get {
                return ResourceManager.GetString("NUM_PROJECTS_MENU_TITLE_PART", resourceCulture);
            }
        }
        
        public static string OfficeShelving {
            get {
                return ResourceManager.GetString("OfficeShelving", resourceCulture);
            }
        }

        public static string OK_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("OK_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static string OPEN_PROJECT_MENU_TITLE {
            get {
                return ResourceManager.GetString("OPEN_PROJECT_MENU_TITLE", resourceCulture);
            }
        }
        
        public static string PLANING_CANT_CALCULATE_ALERT_MESSAGE {
            get {
                return ResourceManager.GetString("PLANING_CANT_CALCULATE_ALERT_MESSAGE", resourceCulture);
            }
        }
        
        public static string Planning_Button_EditSnapshot {
            get {
                return ResourceManager.GetString("Planning_Button_EditSnapshot", resourceCulture);
            }
        }
        
        public static string PLANNING_EDIT_AP_BUTTON_CHANGE_MODEL {
            get {
                return ResourceManager.GetString("PLANNING_EDIT_AP_BUTTON_CHANGE_MODEL", resourceCulture);
            }
        }
        
        public static string PLANNING_EDIT_AP_BUTTON_SAVE_AS_TEMPLATE {
            get {
                return ResourceManager.GetString("PLANNING_EDIT_AP_BUTTON_SAVE_AS_TEMPLATE", resourceCulture);
            }
        }

        public static string PLANNING_EDIT_AP_SETTINGS_MODEL_TILTE {
            get {
                return ResourceManager.GetString("PLANNING_EDIT_AP_SETTINGS_MODEL_TILTE", resourceCulture);
            }
        }

        public static string PLANNING_EDIT_AP_TYPE_CUSTOM {
            get {
                return ResourceManager.GetString("PLANNING_EDIT_AP_TYPE_CUSTOM", resourceCulture);
            }
        }

        public static string PLANNING_EDIT_AP_TYPE_LIST {
            get {
                return ResourceManager.GetString("PLANNING_EDIT_AP_TYPE_LIST", resourceCulture);
            }
        }

        public static string PLANNING_EDIT_AP_TYPE_TITLE {
            get {
                return ResourceManager.GetString("PLANNING_EDIT_AP_TYPE_TITLE", resourceCulture);
            }
        }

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
        
        public static string PREDICTIVE_BLANK_MAP_TITLE {
            get {
                return ResourceManager.GetString("PREDICTIVE_BLANK_MAP_TITLE", resourceCulture);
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
        
        public static string Predictive_Button_ContinuePlanning {
            get {
                return ResourceManager.GetString("Predictive_Button_ContinuePlanning", resourceCulture);
            }
        }
        
        public static string Predictive_Button_ResetEditingLayout {
            get {
                return ResourceManager.GetString("Predictive_Button_ResetEditingLayout", resourceCulture);
            }
        }
        
        public static string Predictive_Button_Start {
            get {
                return ResourceManager.GetString("Predictive_Button_Start", resourceCulture);
            }
        }
        
        public static string Predictive_Button_StartPlanning {
            get {
                return ResourceManager.GetString("Predictive_Button_StartPlanning", resourceCulture);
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
        
        public static string Predictive_DefaultNameRouterModel {
            get {
                return ResourceManager.GetString("Predictive_DefaultNameRouterModel", resourceCulture);
            }
        }
        
        public static string Predictive_DefaultNameRouterVendor {
            get {
                return ResourceManager.GetString("Predictive_DefaultNameRouterVendor", resourceCulture);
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
        
        public static string Predictive_Label_NotFoundRouterModel {
            get {
                return ResourceManager.GetString("Predictive_Label_NotFoundRouterModel", resourceCulture);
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
        
        public static string Predictive_Label_WarningEditingLayout {
            get {
                return ResourceManager.GetString("Predictive_Label_WarningEditingLayout", resourceCulture);
            }
        }
        
        public static string Predictive_MenuItem_RouterDisable {
            get {
                return ResourceManager.GetString("Predictive_MenuItem_RouterDisable", resourceCulture);
            }
        }
        
        public static string Predictive_MenuItem_RouterEnable {
            get {
                return ResourceManager.GetString("Predictive_MenuItem_RouterEnable", resourceCulture);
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
        
        public static string Predictive_RadioButtno_RouterDirectionDiagramType {
            get {
                return ResourceManager.GetString("Predictive_RadioButtno_RouterDirectionDiagramType", resourceCulture);
            }
        }
        
        public static string Predictive_RadioButtnon_RouterCircularDiagramType {
            get {
                return ResourceManager.GetString("Predictive_RadioButtnon_RouterCircularDiagramType", resourceCulture);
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
        
        public static string PREDICTIVE_ROUTER_BANDS_TITLE {
            get {
                return ResourceManager.GetString("PREDICTIVE_ROUTER_BANDS_TITLE", resourceCulture);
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
    }
}
