namespace LorlaTo.Resources.Strings {
    public partial class Langs {
        
        public static string MenuItem_AddNewZoneToBuilding {
            get {
                return ResourceManager.GetString("MenuItem_AddNewZoneToBuilding", resourceCulture);
            }
        }
        
        public static string MenuItem_AlignWithLowerFloor {
            get {
                return ResourceManager.GetString("MenuItem_AlignWithLowerFloor", resourceCulture);
            }
        }
        
        public static string MenuItem_AlignWithUpperFloor {
            get {
                return ResourceManager.GetString("MenuItem_AlignWithUpperFloor", resourceCulture);
            }
        }
        
        public static string MenuItem_CreateAutoSnapshot {
            get {
                return ResourceManager.GetString("MenuItem_CreateAutoSnapshot", resourceCulture);
            }
        }
        
        public static string MenuItem_CreateLevel {
            get {
                return ResourceManager.GetString("MenuItem_CreateLevel", resourceCulture);
            }
        }
        
        public static string MenuItem_CreateNewBuilding {
            get {
                return ResourceManager.GetString("MenuItem_CreateNewBuilding", resourceCulture);
            }
        }
        
        public static string MenuItem_DataScaleActual {
            get {
                return ResourceManager.GetString("MenuItem_DataScaleActual", resourceCulture);
            }
        }
        
        public static string MenuItem_DataScaleCustom {
            get {
                return ResourceManager.GetString("MenuItem_DataScaleCustom", resourceCulture);
            }
        }
        
        public static string MenuItem_DataScaleDefault {
            get {
                return ResourceManager.GetString("MenuItem_DataScaleDefault", resourceCulture);
            }
        }
        
        public static string MenuItem_DetachLevel {
            get {
                return ResourceManager.GetString("MenuItem_DetachLevel", resourceCulture);
            }
        }
        
        public static string MenuItem_DisplayApFromCurrentLevel {
            get {
                return ResourceManager.GetString("MenuItem_DisplayApFromCurrentLevel", resourceCulture);
            }
        }
        
        public static string MenuItem_DisplayApFromOtherLevels {
            get {
                return ResourceManager.GetString("MenuItem_DisplayApFromOtherLevels", resourceCulture);
            }
        }
        
        public static string MenuItem_DisplayApIcon {
            get {
                return ResourceManager.GetString("MenuItem_DisplayApIcon", resourceCulture);
            }
        }
        
        public static string MenuItem_DownLevelInBuilding {
            get {
                return ResourceManager.GetString("MenuItem_DownLevelInBuilding", resourceCulture);
            }
        }
        
        public static string MenuItem_GenericNetworkAdapter {
            get {
                return ResourceManager.GetString("MenuItem_GenericNetworkAdapter", resourceCulture);
            }
        }
        
        public static string MenuItem_MoveExisting {
            get {
                return ResourceManager.GetString("MenuItem_MoveExisting", resourceCulture);
            }
        }
        
        public static string MenuItem_MoveZoneToBuilding {
            get {
                return ResourceManager.GetString("MenuItem_MoveZoneToBuilding", resourceCulture);
            }
        }
        
        public static string MenuItem_RemoveObject {
            get {
                return ResourceManager.GetString("MenuItem_RemoveObject", resourceCulture);
            }
        }
        
        public static string MenuItem_SeparateBuilding {
            get {
                return ResourceManager.GetString("MenuItem_SeparateBuilding", resourceCulture);
            }
        }
        
        public static string MenuItem_ShowPanelInfo {
            get {
                return ResourceManager.GetString("MenuItem_ShowPanelInfo", resourceCulture);
            }
        }
        
        public static string MenuItem_UpLevelInBuilding {
            get {
                return ResourceManager.GetString("MenuItem_UpLevelInBuilding", resourceCulture);
            }
        }
        
        public static string MenuItem_WorkWithCutouts {
            get {
                return ResourceManager.GetString("MenuItem_WorkWithCutouts", resourceCulture);
            }
        }
        
        public static string MenuItem_ZoneHeaderFormat {
            get {
                return ResourceManager.GetString("MenuItem_ZoneHeaderFormat", resourceCulture);
            }
        }
        
        public static string MERGE_PROJECT_DESTINATION_ZONES_TITLE {
            get {
                return ResourceManager.GetString("MERGE_PROJECT_DESTINATION_ZONES_TITLE", resourceCulture);
            }
        }
        
        public static string MERGE_PROJECT_MERGE_SIMILAR_CHECKBOX_TITLE {
            get {
                return ResourceManager.GetString("MERGE_PROJECT_MERGE_SIMILAR_CHECKBOX_TITLE", resourceCulture);
            }
        }
        
        public static string MERGE_PROJECT_SOURCE_ZONES_TITLE {
            get {
                return ResourceManager.GetString("MERGE_PROJECT_SOURCE_ZONES_TITLE", resourceCulture);
            }
        }
        
        public static string MERGE_PROJECTS_BUTTON_TITLE_WIN {
            get {
                return ResourceManager.GetString("MERGE_PROJECTS_BUTTON_TITLE_WIN", resourceCulture);
            }
        }
        
        public static string MERGE_SNAPSHOTS_AREADY_MRGED_HINT {
            get {
                return ResourceManager.GetString("MERGE_SNAPSHOTS_AREADY_MRGED_HINT", resourceCulture);
            }
        }
        
        public static string MERGE_SNAPSHOTS_CANT_MERGE_BUTTON_HINT {
            get {
                return ResourceManager.GetString("MERGE_SNAPSHOTS_CANT_MERGE_BUTTON_HINT", resourceCulture);
            }
        }
        
        public static string MERGE_SNAPSHOTS_NO_DATA_POINT_HINT {
            get {
                return ResourceManager.GetString("MERGE_SNAPSHOTS_NO_DATA_POINT_HINT", resourceCulture);
            }
        }
        
        public static string MERGED_PROJECT_NAME_TITLE {
            get {
                return ResourceManager.GetString("MERGED_PROJECT_NAME_TITLE", resourceCulture);
            }
        }
        
        public static string METER_ABBREVATION_STRING {
            get {
                return ResourceManager.GetString("METER_ABBREVATION_STRING", resourceCulture);
            }
        }
        
        public static string METERS_UNIT_NAME {
            get {
                return ResourceManager.GetString("METERS_UNIT_NAME", resourceCulture);
            }
        }
        
        public static string MHZ_DIM_STR {
            get {
                return ResourceManager.GetString("MHZ_DIM_STR", resourceCulture);
            }
        }
        
        public static string MIN_COLUMN_TITLE {
            get {
                return ResourceManager.GetString("MIN_COLUMN_TITLE", resourceCulture);
            }
        }
        
        public static string MIN_COLUMN_TOOLTIP {
            get {
                return ResourceManager.GetString("MIN_COLUMN_TOOLTIP", resourceCulture);
            }
        }
        
        public static string MIN_DOWN_SPEED_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("MIN_DOWN_SPEED_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string MIN_DOWN_SPEED_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MIN_DOWN_SPEED_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string MIN_IPERF_TCP_DOWN_SPEED_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("MIN_IPERF_TCP_DOWN_SPEED_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string MIN_IPERF_TCP_DOWN_SPEED_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MIN_IPERF_TCP_DOWN_SPEED_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string MIN_IPERF_TCP_UP_SPEED_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MIN_IPERF_TCP_UP_SPEED_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string MIN_IPERF_UDP_DOWN_SPEED_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("MIN_IPERF_UDP_DOWN_SPEED_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string MIN_IPERF_UDP_DOWN_SPEED_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MIN_IPERF_UDP_DOWN_SPEED_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string MIN_IPERF_UDP_JITTER_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("MIN_IPERF_UDP_JITTER_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string MIN_IPERF_UDP_JITTER_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MIN_IPERF_UDP_JITTER_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string MIN_IPERF_UDP_UP_SPEED_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MIN_IPERF_UDP_UP_SPEED_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string MIN_NOISE_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("MIN_NOISE_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string MIN_NOISE_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MIN_NOISE_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string MIN_SECONDARY_SIGNAL_CAPTION_PDF {
            get {
                return ResourceManager.GetString("MIN_SECONDARY_SIGNAL_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string MIN_SECONDARY_SIGNAL_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MIN_SECONDARY_SIGNAL_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string MIN_SHOW_AP_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MIN_SHOW_AP_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string MIN_SIR_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("MIN_SIR_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string MIN_SIR_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MIN_SIR_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string MIN_SNR_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("MIN_SNR_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string MIN_SNR_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MIN_SNR_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string MIN_TX_RATE_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("MIN_TX_RATE_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string MIN_TX_RATE_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MIN_TX_RATE_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string MIN_UP_SPEED_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MIN_UP_SPEED_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string MIN_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MIN_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string MODE_NAME_PLANNING {
            get {
                return ResourceManager.GetString("MODE_NAME_PLANNING", resourceCulture);
            }
        }
        
        public static string MODE_PHY_COV_NAME_STR {
            get {
                return ResourceManager.GetString("MODE_PHY_COV_NAME_STR", resourceCulture);
            }
        }
        
        public static string month {
            get {
                return ResourceManager.GetString("month", resourceCulture);
            }
        }
        
        public static string MORE_INFO_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("MORE_INFO_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static string MS_DIM_STR {
            get {
                return ResourceManager.GetString("MS_DIM_STR", resourceCulture);
            }
        }
        
        public static string msg001 {
            get {
                return ResourceManager.GetString("msg001", resourceCulture);
            }
        }
        
        public static string msg002 {
            get {
                return ResourceManager.GetString("msg002", resourceCulture);
            }
        }
        
        public static string msg003 {
            get {
                return ResourceManager.GetString("msg003", resourceCulture);
            }
        }
        
        public static string msg006 {
            get {
                return ResourceManager.GetString("msg006", resourceCulture);
            }
        }
        
        public static string msg010 {
            get {
                return ResourceManager.GetString("msg010", resourceCulture);
            }
        }
        
        public static string msg015 {
            get {
                return ResourceManager.GetString("msg015", resourceCulture);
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
        
        public static string msg022 {
            get {
                return ResourceManager.GetString("msg022", resourceCulture);
            }
        }
        
        public static string msg024 {
            get {
                return ResourceManager.GetString("msg024", resourceCulture);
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
        
        public static string MsgBox_Text_ValueInvalidOrExists {
            get {
                return ResourceManager.GetString("MsgBox_Text_ValueInvalidOrExists", resourceCulture);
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
        
        public static string NEW_PROMO_MESSAGE_MAX_DATA_POINTS_ENTERPRISE {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_MAX_DATA_POINTS_ENTERPRISE", resourceCulture);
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
        
        public static string NEW_PROMO_MESSAGE_MAX_SNAPSHOTS_ENTERPRISE {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_MAX_SNAPSHOTS_ENTERPRISE", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_MAX_ZONES {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_MAX_ZONES", resourceCulture);
            }
        }
        
        public static string NEW_PROMO_MESSAGE_MAX_ZONES_ENTERPRISE {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_MAX_ZONES_ENTERPRISE", resourceCulture);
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
        
        public static string NEW_ZONE_WIZARD_BUILD_LAYOUT_TOOLBAR_TITLE {
            get {
                return ResourceManager.GetString("NEW_ZONE_WIZARD_BUILD_LAYOUT_TOOLBAR_TITLE", resourceCulture);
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
        
        public static string OverlapDefaultName {
            get {
                return ResourceManager.GetString("OverlapDefaultName", resourceCulture);
            }
        }
        
        public static string PER_AP_DISABLED_HINT {
            get {
                return ResourceManager.GetString("PER_AP_DISABLED_HINT", resourceCulture);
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
    }
}
