namespace LorlaTo.Resources.Strings {
    public partial class Langs {
        public static global::System.String Bookshelves {
            get {
                return ResourceManager.GetString("Bookshelves", resourceCulture);
            }
        }
        
        public static global::System.String Brick {
            get {
                return ResourceManager.GetString("Brick", resourceCulture);
            }
        }
        
        public static global::System.String BSSID_COLUMN_TOOLTIP {
            get {
                return ResourceManager.GetString("BSSID_COLUMN_TOOLTIP", resourceCulture);
            }
        }
        
        public static global::System.String BUILD_HEATMAP_TOOLBAR_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("BUILD_HEATMAP_TOOLBAR_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String BuildingDefaultName {
            get {
                return ResourceManager.GetString("BuildingDefaultName", resourceCulture);
            }
        }
        
        public static global::System.String Button_AddBuilding {
            get {
                return ResourceManager.GetString("Button_AddBuilding", resourceCulture);
            }
        }
        
        public static global::System.String Button_AddBuildingSub {
            get {
                return ResourceManager.GetString("Button_AddBuildingSub", resourceCulture);
            }
        }
        
        public static global::System.String Button_AddLevel {
            get {
                return ResourceManager.GetString("Button_AddLevel", resourceCulture);
            }
        }
        
        public static global::System.String Button_AddZone {
            get {
                return ResourceManager.GetString("Button_AddZone", resourceCulture);
            }
        }
        
        public static global::System.String Button_AddZoneSub {
            get {
                return ResourceManager.GetString("Button_AddZoneSub", resourceCulture);
            }
        }
        
        public static global::System.String Button_AlignmentMode {
            get {
                return ResourceManager.GetString("Button_AlignmentMode", resourceCulture);
            }
        }
        
        public static global::System.String Button_Create {
            get {
                return ResourceManager.GetString("Button_Create", resourceCulture);
            }
        }
        
        public static global::System.String Button_CreateBuilding {
            get {
                return ResourceManager.GetString("Button_CreateBuilding", resourceCulture);
            }
        }
        
        public static global::System.String Button_CreateZone {
            get {
                return ResourceManager.GetString("Button_CreateZone", resourceCulture);
            }
        }
        
        public static global::System.String Button_Explore {
            get {
                return ResourceManager.GetString("Button_Explore", resourceCulture);
            }
        }
        
        public static global::System.String BUTTON_EXPORT_REPORT_TITLE {
            get {
                return ResourceManager.GetString("BUTTON_EXPORT_REPORT_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String BUTTON_EXPORT_SETUP_EXPORT_TITLE {
            get {
                return ResourceManager.GetString("BUTTON_EXPORT_SETUP_EXPORT_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String Button_KeepLimited {
            get {
                return ResourceManager.GetString("Button_KeepLimited", resourceCulture);
            }
        }
        
        public static global::System.String Button_RaiseHeight {
            get {
                return ResourceManager.GetString("Button_RaiseHeight", resourceCulture);
            }
        }
        
        public static global::System.String Button_SetHeight {
            get {
                return ResourceManager.GetString("Button_SetHeight", resourceCulture);
            }
        }
        
        public static global::System.String Button_ShowBackupFolder {
            get {
                return ResourceManager.GetString("Button_ShowBackupFolder", resourceCulture);
            }
        }
        
        public static global::System.String Button_UpgradeToPro {
            get {
                return ResourceManager.GetString("Button_UpgradeToPro", resourceCulture);
            }
        }
        
        public static global::System.String Button_WorkWithCutouts {
            get {
                return ResourceManager.GetString("Button_WorkWithCutouts", resourceCulture);
            }
        }
        
        public static global::System.String Caption_ActivationSubExpired {
            get {
                return ResourceManager.GetString("Caption_ActivationSubExpired", resourceCulture);
            }
        }
        
        public static global::System.String Caption_ActivationSubNotStarted {
            get {
                return ResourceManager.GetString("Caption_ActivationSubNotStarted", resourceCulture);
            }
        }
        
        public static global::System.String Caption_ActivationSubPastDue {
            get {
                return ResourceManager.GetString("Caption_ActivationSubPastDue", resourceCulture);
            }
        }
        
        public static global::System.String Caption_ActivationSubPaused {
            get {
                return ResourceManager.GetString("Caption_ActivationSubPaused", resourceCulture);
            }
        }
        
        public static global::System.String Caption_MergeZonesToBuilding {
            get {
                return ResourceManager.GetString("Caption_MergeZonesToBuilding", resourceCulture);
            }
        }
        
        public static global::System.String Caption_NewBuilding {
            get {
                return ResourceManager.GetString("Caption_NewBuilding", resourceCulture);
            }
        }
        
        public static global::System.String Caption_NewProject {
            get {
                return ResourceManager.GetString("Caption_NewProject", resourceCulture);
            }
        }
        
        public static global::System.String Caption_RenameBuilding {
            get {
                return ResourceManager.GetString("Caption_RenameBuilding", resourceCulture);
            }
        }
        
        public static global::System.String Caption_SeparateBuilding {
            get {
                return ResourceManager.GetString("Caption_SeparateBuilding", resourceCulture);
            }
        }
        
        public static global::System.String CHANGE_ANTENNA_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("CHANGE_ANTENNA_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String CHANNEL_WIDTH_TOOLTIP {
            get {
                return ResourceManager.GetString("CHANNEL_WIDTH_TOOLTIP", resourceCulture);
            }
        }
        
        public static global::System.String CHECKBOX_GRAPH_AUTOSCROLL {
            get {
                return ResourceManager.GetString("CHECKBOX_GRAPH_AUTOSCROLL", resourceCulture);
            }
        }
        
        public static global::System.String CHECKBOX_GRAPH_SHOW_AVERAGE {
            get {
                return ResourceManager.GetString("CHECKBOX_GRAPH_SHOW_AVERAGE", resourceCulture);
            }
        }
        
        public static global::System.String CheckBox_IsAccessPointListEnabledPredictive {
            get {
                return ResourceManager.GetString("CheckBox_IsAccessPointListEnabledPredictive", resourceCulture);
            }
        }
        
        public static global::System.String CheckBox_IsAccessPointNamesVisiblePredictive {
            get {
                return ResourceManager.GetString("CheckBox_IsAccessPointNamesVisiblePredictive", resourceCulture);
            }
        }
        
        public static global::System.String CheckBox_IsAccessPointSsidsVisible {
            get {
                return ResourceManager.GetString("CheckBox_IsAccessPointSsidsVisible", resourceCulture);
            }
        }
        
        public static global::System.String CheckBox_IsHideBelowMinimum {
            get {
                return ResourceManager.GetString("CheckBox_IsHideBelowMinimum", resourceCulture);
            }
        }
        
        public static global::System.String CheckBox_IsProjectInfoPageEnabled {
            get {
                return ResourceManager.GetString("CheckBox_IsProjectInfoPageEnabled", resourceCulture);
            }
        }
        
        public static global::System.String CheckBox_IsRaysMethodEnabled {
            get {
                return ResourceManager.GetString("CheckBox_IsRaysMethodEnabled", resourceCulture);
            }
        }
        
        public static global::System.String CheckBox_ShowAccessPointIcons {
            get {
                return ResourceManager.GetString("CheckBox_ShowAccessPointIcons", resourceCulture);
            }
        }
        
        public static global::System.String CheckBox_ShowOtherFloorAccessPointIcons {
            get {
                return ResourceManager.GetString("CheckBox_ShowOtherFloorAccessPointIcons", resourceCulture);
            }
        }
        
        public static global::System.String CheckBox_ShowOtherFloorAccessPoints {
            get {
                return ResourceManager.GetString("CheckBox_ShowOtherFloorAccessPoints", resourceCulture);
            }
        }
        
        public static global::System.String CHECKBOX_SIMPLE_EXPORT_INCLUDE_LEGEND_TITLE {
            get {
                return ResourceManager.GetString("CHECKBOX_SIMPLE_EXPORT_INCLUDE_LEGEND_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String CLOSE_CROP_AREA_ALERT_TITLE {
            get {
                return ResourceManager.GetString("CLOSE_CROP_AREA_ALERT_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String CLOSE_CROP_AREA_DISCARD_ALERT_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("CLOSE_CROP_AREA_DISCARD_ALERT_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String COLLAPSE_ALL_MENU_ITEM_TITLE {
            get {
                return ResourceManager.GetString("COLLAPSE_ALL_MENU_ITEM_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String Concrete {
            get {
                return ResourceManager.GetString("Concrete", resourceCulture);
            }
        }
        
        public static global::System.String ConcreteBlocks {
            get {
                return ResourceManager.GetString("ConcreteBlocks", resourceCulture);
            }
        }
        
        public static global::System.String CONFIRM_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("CONFIRM_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String CONTINUE_BUTTON_TITLE_STR {
            get {
                return ResourceManager.GetString("CONTINUE_BUTTON_TITLE_STR", resourceCulture);
            }
        }
        
        public static global::System.String CP_GENERAL {
            get {
                return ResourceManager.GetString("CP_GENERAL", resourceCulture);
            }
        }
        
        public static global::System.String CP_SNAPSHOT {
            get {
                return ResourceManager.GetString("CP_SNAPSHOT", resourceCulture);
            }
        }
        
        public static global::System.String CP_ZONE {
            get {
                return ResourceManager.GetString("CP_ZONE", resourceCulture);
            }
        }
        
        public static global::System.String CROP_AREA_APPLY_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("CROP_AREA_APPLY_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String CsvFormatOptions_Caption_Export {
            get {
                return ResourceManager.GetString("CsvFormatOptions_Caption_Export", resourceCulture);
            }
        }
        
        public static global::System.String CsvFormatOptions_Caption_Import {
            get {
                return ResourceManager.GetString("CsvFormatOptions_Caption_Import", resourceCulture);
            }
        }
        
        public static global::System.String CsvFormatOptions_MenuItem_Auto {
            get {
                return ResourceManager.GetString("CsvFormatOptions_MenuItem_Auto", resourceCulture);
            }
        }
        
        public static global::System.String CsvFormatOptions_MenuItem_Custom {
            get {
                return ResourceManager.GetString("CsvFormatOptions_MenuItem_Custom", resourceCulture);
            }
        }
        
        public static global::System.String CsvFormatOptions_MenuItem_EscapeCharacterDoubleQuote {
            get {
                return ResourceManager.GetString("CsvFormatOptions_MenuItem_EscapeCharacterDoubleQuote", resourceCulture);
            }
        }
        
        public static global::System.String CsvFormatOptions_MenuItem_EscapeCharacterSingleQuote {
            get {
                return ResourceManager.GetString("CsvFormatOptions_MenuItem_EscapeCharacterSingleQuote", resourceCulture);
            }
        }
        
        public static global::System.String CsvFormatOptions_MenuItem_LineDelimiterBoth {
            get {
                return ResourceManager.GetString("CsvFormatOptions_MenuItem_LineDelimiterBoth", resourceCulture);
            }
        }
        
        public static global::System.String CsvFormatOptions_MenuItem_LineDelimiterCaretReturn {
            get {
                return ResourceManager.GetString("CsvFormatOptions_MenuItem_LineDelimiterCaretReturn", resourceCulture);
            }
        }
        
        public static global::System.String CsvFormatOptions_MenuItem_LineDelimiterNewLine {
            get {
                return ResourceManager.GetString("CsvFormatOptions_MenuItem_LineDelimiterNewLine", resourceCulture);
            }
        }
        
        public static global::System.String CsvFormatOptions_MenuItem_ValueDelimiterComma {
            get {
                return ResourceManager.GetString("CsvFormatOptions_MenuItem_ValueDelimiterComma", resourceCulture);
            }
        }
        
        public static global::System.String CsvFormatOptions_MenuItem_ValueDelimiterSemiColon {
            get {
                return ResourceManager.GetString("CsvFormatOptions_MenuItem_ValueDelimiterSemiColon", resourceCulture);
            }
        }
        
        public static global::System.String CsvFormatOptions_MenuItem_ValueDelimiterTabulation {
            get {
                return ResourceManager.GetString("CsvFormatOptions_MenuItem_ValueDelimiterTabulation", resourceCulture);
            }
        }
        
        public static global::System.String CsvFormatOptions_Text_EscapeCharacter {
            get {
                return ResourceManager.GetString("CsvFormatOptions_Text_EscapeCharacter", resourceCulture);
            }
        }
        
        public static global::System.String CsvFormatOptions_Text_Header {
            get {
                return ResourceManager.GetString("CsvFormatOptions_Text_Header", resourceCulture);
            }
        }
        
        public static global::System.String CsvFormatOptions_Text_LineDelimiter {
            get {
                return ResourceManager.GetString("CsvFormatOptions_Text_LineDelimiter", resourceCulture);
            }
        }
        
        public static global::System.String CsvFormatOptions_Text_ValueDelimiter {
            get {
                return ResourceManager.GetString("CsvFormatOptions_Text_ValueDelimiter", resourceCulture);
            }
        }
        
        public static global::System.String CUSTOM_DOOR_MATERIAL_NAME {
            get {
                return ResourceManager.GetString("CUSTOM_DOOR_MATERIAL_NAME", resourceCulture);
            }
        }
        
        public static global::System.String CUSTOM_MATERIAL_PRESET_DEFAULT_NAME {
            get {
                return ResourceManager.GetString("CUSTOM_MATERIAL_PRESET_DEFAULT_NAME", resourceCulture);
            }
        }
        
        public static global::System.String CUSTOM_PRESET_DEFAULT_NAME {
            get {
                return ResourceManager.GetString("CUSTOM_PRESET_DEFAULT_NAME", resourceCulture);
            }
        }
        
        public static global::System.String CUSTOM_RACK_MATERIAL_NAME {
            get {
                return ResourceManager.GetString("CUSTOM_RACK_MATERIAL_NAME", resourceCulture);
            }
        }
        
        public static global::System.String CUSTOM_WALLL_MATERIAL_NAME {
            get {
                return ResourceManager.GetString("CUSTOM_WALLL_MATERIAL_NAME", resourceCulture);
            }
        }
        
        public static global::System.String CUSTOM_WINDOW_MATERIAL_NAME {
            get {
                return ResourceManager.GetString("CUSTOM_WINDOW_MATERIAL_NAME", resourceCulture);
            }
        }
        
        public static global::System.String day {
            get {
                return ResourceManager.GetString("day", resourceCulture);
            }
        }
        
        public static global::System.String DB_STR {
            get {
                return ResourceManager.GetString("DB_STR", resourceCulture);
            }
        }
        
        public static global::System.String DBI_STR {
            get {
                return ResourceManager.GetString("DBI_STR", resourceCulture);
            }
        }
        
        public static global::System.String DBM_STR {
            get {
                return ResourceManager.GetString("DBM_STR", resourceCulture);
            }
        }
        
        public static global::System.String DEFAULT_ANTENNAS_GROUP_NAME {
            get {
                return ResourceManager.GetString("DEFAULT_ANTENNAS_GROUP_NAME", resourceCulture);
            }
        }
        
        public static global::System.String DEFAULT_PROJECT_NAME {
            get {
                return ResourceManager.GetString("DEFAULT_PROJECT_NAME", resourceCulture);
            }
        }
        
        public static global::System.String DEFAULT_ZONE_NAME {
            get {
                return ResourceManager.GetString("DEFAULT_ZONE_NAME", resourceCulture);
            }
        }
        
        public static global::System.String DESCENDING_MENU_ITEM {
            get {
                return ResourceManager.GetString("DESCENDING_MENU_ITEM", resourceCulture);
            }
        }
        
        public static global::System.String DgBox_ActiveScanConnectError_Caption {
            get {
                return ResourceManager.GetString("DgBox_ActiveScanConnectError_Caption", resourceCulture);
            }
        }
        
        public static global::System.String DgBox_ActiveScanConnectError_Confirm {
            get {
                return ResourceManager.GetString("DgBox_ActiveScanConnectError_Confirm", resourceCulture);
            }
        }
        
        public static global::System.String DgBox_ActiveScanConnectError_Message {
            get {
                return ResourceManager.GetString("DgBox_ActiveScanConnectError_Message", resourceCulture);
            }
        }
        
        public static global::System.String DgBox_DeleteWallMaterialPresetPrompt_Explanation {
            get {
                return ResourceManager.GetString("DgBox_DeleteWallMaterialPresetPrompt_Explanation", resourceCulture);
            }
        }
        
        public static global::System.String DgBox_ImportAliasesCsvFormatError_Explanation {
            get {
                return ResourceManager.GetString("DgBox_ImportAliasesCsvFormatError_Explanation", resourceCulture);
            }
        }
        
        public static global::System.String DgBox_NameAlreadyExistsError_Confirm {
            get {
                return ResourceManager.GetString("DgBox_NameAlreadyExistsError_Confirm", resourceCulture);
            }
        }
        
        public static global::System.String DgBox_NameAlreadyExistsError_Ignore {
            get {
                return ResourceManager.GetString("DgBox_NameAlreadyExistsError_Ignore", resourceCulture);
            }
        }
        
        public static global::System.String DgBox_ScanError_SendFeedback {
            get {
                return ResourceManager.GetString("DgBox_ScanError_SendFeedback", resourceCulture);
            }
        }
        
        public static global::System.String DgBox_WlanAccessDeniedError_Confirm {
            get {
                return ResourceManager.GetString("DgBox_WlanAccessDeniedError_Confirm", resourceCulture);
            }
        }
        
        public static global::System.String DgBox_WlanAccessDeniedError_Explanation {
            get {
                return ResourceManager.GetString("DgBox_WlanAccessDeniedError_Explanation", resourceCulture);
            }
        }
        
        public static global::System.String DgBox_WlanAccessDeniedError_Message {
            get {
                return ResourceManager.GetString("DgBox_WlanAccessDeniedError_Message", resourceCulture);
            }
        }
        
        public static global::System.String DgBox_WlanAccessDeniedError_OpenSettings {
            get {
                return ResourceManager.GetString("DgBox_WlanAccessDeniedError_OpenSettings", resourceCulture);
            }
        }
        
        public static global::System.String DgTextEdit_Text_AliasName {
            get {
                return ResourceManager.GetString("DgTextEdit_Text_AliasName", resourceCulture);
            }
        }
        
        public static global::System.String Discover_ChartLabel_Frequency {
            get {
                return ResourceManager.GetString("Discover_ChartLabel_Frequency", resourceCulture);
            }
        }
        
        public static global::System.String Discover_Col_Time_Export {
            get {
                return ResourceManager.GetString("Discover_Col_Time_Export", resourceCulture);
            }
        }
        
        public static global::System.String Discover_Col_Type_Export {
            get {
                return ResourceManager.GetString("Discover_Col_Type_Export", resourceCulture);
            }
        }
        
        public static global::System.String Discover_ComboBox_SortBySsid {
            get {
                return ResourceManager.GetString("Discover_ComboBox_SortBySsid", resourceCulture);
            }
        }
        
        public static global::System.String Discover_DataGridColumn_RecordRssi {
            get {
                return ResourceManager.GetString("Discover_DataGridColumn_RecordRssi", resourceCulture);
            }
        }
        
        public static global::System.String Discover_DataGridColumn_RssiLevel {
            get {
                return ResourceManager.GetString("Discover_DataGridColumn_RssiLevel", resourceCulture);
            }
        }
        
        public static global::System.String DISCOVER_ERASE_OLD_DATA_NEVER {
            get {
                return ResourceManager.GetString("DISCOVER_ERASE_OLD_DATA_NEVER", resourceCulture);
            }
        }
        
        public static global::System.String DISCOVER_ERROR_TITLE {
            get {
                return ResourceManager.GetString("DISCOVER_ERROR_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String DISCOVER_FILTER_BUTTON_DELETE_TITLE {
            get {
                return ResourceManager.GetString("DISCOVER_FILTER_BUTTON_DELETE_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String DISCOVER_FILTER_BUTTON_EDIT_TITLE {
            get {
                return ResourceManager.GetString("DISCOVER_FILTER_BUTTON_EDIT_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String DISCOVER_FILTER_NO_SAVED_SEARCHES {
            get {
                return ResourceManager.GetString("DISCOVER_FILTER_NO_SAVED_SEARCHES", resourceCulture);
            }
        }
        
        public static global::System.String DISCOVER_FILTER_RESET_FILTERS_LABEL {
            get {
                return ResourceManager.GetString("DISCOVER_FILTER_RESET_FILTERS_LABEL", resourceCulture);
            }
        }
        
        public static global::System.String Discover_Filter_Rssi {
            get {
                return ResourceManager.GetString("Discover_Filter_Rssi", resourceCulture);
            }
        }
        
        public static global::System.String DISCOVER_FILTER_SAVED_SEARCHES_LABEL {
            get {
                return ResourceManager.GetString("DISCOVER_FILTER_SAVED_SEARCHES_LABEL", resourceCulture);
            }
        }
        
        public static global::System.String DISCOVER_GRAPH_CHANNELS_LEGEND_STR {
            get {
                return ResourceManager.GetString("DISCOVER_GRAPH_CHANNELS_LEGEND_STR", resourceCulture);
            }
        }
        
        public static global::System.String Discover_Label_AccessPointStatisticParameters {
            get {
                return ResourceManager.GetString("Discover_Label_AccessPointStatisticParameters", resourceCulture);
            }
        }
        
        public static global::System.String Discover_Label_ActivesLegendMark {
            get {
                return ResourceManager.GetString("Discover_Label_ActivesLegendMark", resourceCulture);
            }
        }
        
        public static global::System.String Discover_Label_InactivesLegendMark {
            get {
                return ResourceManager.GetString("Discover_Label_InactivesLegendMark", resourceCulture);
            }
        }
        
        public static global::System.String Discover_Label_LongSelectionStatusFormat {
            get {
                return ResourceManager.GetString("Discover_Label_LongSelectionStatusFormat", resourceCulture);
            }
        }
        
        public static global::System.String Discover_Label_ShortSelectionStatusFormat {
            get {
                return ResourceManager.GetString("Discover_Label_ShortSelectionStatusFormat", resourceCulture);
            }
        }
        
        public static global::System.String Discover_Label_TabularData {
            get {
                return ResourceManager.GetString("Discover_Label_TabularData", resourceCulture);
            }
        }
        
        public static global::System.String DISCOVER_LAST_SEEN_NOW {
            get {
                return ResourceManager.GetString("DISCOVER_LAST_SEEN_NOW", resourceCulture);
            }
        }
        
        public static global::System.String Discover_MenuItem_AddByChannel {
            get {
                return ResourceManager.GetString("Discover_MenuItem_AddByChannel", resourceCulture);
            }
        }
        
        public static global::System.String Discover_MenuItem_SelectByChannel {
            get {
                return ResourceManager.GetString("Discover_MenuItem_SelectByChannel", resourceCulture);
            }
        }
        
        public static global::System.String DISCOVER_NO_NETWORKS_DESC_STR {
            get {
                return ResourceManager.GetString("DISCOVER_NO_NETWORKS_DESC_STR", resourceCulture);
            }
        }
        
        public static global::System.String DISCOVER_NO_NETWORKS_STR {
            get {
                return ResourceManager.GetString("DISCOVER_NO_NETWORKS_STR", resourceCulture);
            }
        }
        
        public static global::System.String Discover_Record_AdapterChangedFormat {
            get {
                return ResourceManager.GetString("Discover_Record_AdapterChangedFormat", resourceCulture);
            }
        }
        
        public static global::System.String Discover_Record_PausedFormat {
            get {
                return ResourceManager.GetString("Discover_Record_PausedFormat", resourceCulture);
            }
        }
        
        public static global::System.String Discover_Record_ResumedFormat {
            get {
                return ResourceManager.GetString("Discover_Record_ResumedFormat", resourceCulture);
            }
        }
        
        public static global::System.String Discover_Record_ScanIntervalChangedFormat {
            get {
                return ResourceManager.GetString("Discover_Record_ScanIntervalChangedFormat", resourceCulture);
            }
        }
        
        public static global::System.String DISCOVER_SEARCHING_STRING {
            get {
                return ResourceManager.GetString("DISCOVER_SEARCHING_STRING", resourceCulture);
            }
        }
        
        public static global::System.String DISCOVER_TABULAR_DATA_AVERAGE_NOISE {
            get {
                return ResourceManager.GetString("DISCOVER_TABULAR_DATA_AVERAGE_NOISE", resourceCulture);
            }
        }
        
        public static global::System.String DISCOVER_TABULAR_DATA_COPY_CLIPBOARD {
            get {
                return ResourceManager.GetString("DISCOVER_TABULAR_DATA_COPY_CLIPBOARD", resourceCulture);
            }
        }
        
        public static global::System.String Discover_Text_EmptyStateByErrorAdapterUnavailableReason {
            get {
                return ResourceManager.GetString("Discover_Text_EmptyStateByErrorAdapterUnavailableReason", resourceCulture);
            }
        }
        
        public static global::System.String Discover_Text_EmptyStateByErrorReasonAdapterDisabled {
            get {
                return ResourceManager.GetString("Discover_Text_EmptyStateByErrorReasonAdapterDisabled", resourceCulture);
            }
        }
        
        public static global::System.String Discover_Text_EmptyStateByErrorReasonServiceDisabled {
            get {
                return ResourceManager.GetString("Discover_Text_EmptyStateByErrorReasonServiceDisabled", resourceCulture);
            }
        }
        
        public static global::System.String Discover_Text_EmptyStateByErrorWlanServiceBlockedReason {
            get {
                return ResourceManager.GetString("Discover_Text_EmptyStateByErrorWlanServiceBlockedReason", resourceCulture);
            }
        }
        
        public static global::System.String Discover_ToolTip_Export {
            get {
                return ResourceManager.GetString("Discover_ToolTip_Export", resourceCulture);
            }
        }
        
        public static global::System.String Discover_ToolTip_Graphs {
            get {
                return ResourceManager.GetString("Discover_ToolTip_Graphs", resourceCulture);
            }
        }
        
        public static global::System.String Discover_ToolTip_StartStopScan {
            get {
                return ResourceManager.GetString("Discover_ToolTip_StartStopScan", resourceCulture);
            }
        }
        
        public static global::System.String Discover_ToolTip_TabularData {
            get {
                return ResourceManager.GetString("Discover_ToolTip_TabularData", resourceCulture);
            }
        }
        
        public static global::System.String DOWNLOAS_SPEED_STR {
            get {
                return ResourceManager.GetString("DOWNLOAS_SPEED_STR", resourceCulture);
            }
        }
        
        public static global::System.String DRAW_MAP_DONE_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("DRAW_MAP_DONE_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String DrywallOrGypsumBoard {
            get {
                return ResourceManager.GetString("DrywallOrGypsumBoard", resourceCulture);
            }
        }
        
        public static global::System.String EarthOrMud {
            get {
                return ResourceManager.GetString("EarthOrMud", resourceCulture);
            }
        }
        
        public static global::System.String EDIT_ZONE_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("EDIT_ZONE_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String EMPTY_PROJECT_SURVEY_MAIN_DESCRIPTION {
            get {
                return ResourceManager.GetString("EMPTY_PROJECT_SURVEY_MAIN_DESCRIPTION", resourceCulture);
            }
        }
        
        public static global::System.String EMPTY_PROJECT_SURVEY_ZONE_SUBTITLE {
            get {
                return ResourceManager.GetString("EMPTY_PROJECT_SURVEY_ZONE_SUBTITLE", resourceCulture);
            }
        }
        
        public static global::System.String ERROR_WHILE_SCANING {
            get {
                return ResourceManager.GetString("ERROR_WHILE_SCANING", resourceCulture);
            }
        }
        
        public static global::System.String EXCLUDE_NETWORK_BUTTON_STR {
            get {
                return ResourceManager.GetString("EXCLUDE_NETWORK_BUTTON_STR", resourceCulture);
            }
        }
        
        public static global::System.String EXPAND_ALL_MENU_ITEM_TITLE {
            get {
                return ResourceManager.GetString("EXPAND_ALL_MENU_ITEM_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_ADVANCED_TITLES_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_ADVANCED_TITLES_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_ADVANCED_VIEW_OPTIONS_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_ADVANCED_VIEW_OPTIONS_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_ADVANCED_VISUALIZATIONS_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_ADVANCED_VISUALIZATIONS_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_ADVANCED_ZONES_AND_SNAPSHOTS_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_ADVANCED_ZONES_AND_SNAPSHOTS_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_DATE_TIME_AT_TABLE {
            get {
                return ResourceManager.GetString("EXPORT_DATE_TIME_AT_TABLE", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_DATES_STR {
            get {
                return ResourceManager.GetString("EXPORT_DATES_STR", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_DESELECT_ALL_MENU_ITEM_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_DESELECT_ALL_MENU_ITEM_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_DURATION_TITLE_STR {
            get {
                return ResourceManager.GetString("EXPORT_DURATION_TITLE_STR", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_ITEM_DESCRIPTION_ADVANCED {
            get {
                return ResourceManager.GetString("EXPORT_ITEM_DESCRIPTION_ADVANCED", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_ITEM_DESCRIPTION_HEATMAP {
            get {
                return ResourceManager.GetString("EXPORT_ITEM_DESCRIPTION_HEATMAP", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_ITEM_DESCRIPTION_QUICK {
            get {
                return ResourceManager.GetString("EXPORT_ITEM_DESCRIPTION_QUICK", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_ITEM_DESCRIPTION_RAW {
            get {
                return ResourceManager.GetString("EXPORT_ITEM_DESCRIPTION_RAW", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_ITEM_TITLE_ADVANCED {
            get {
                return ResourceManager.GetString("EXPORT_ITEM_TITLE_ADVANCED", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_ITEM_TITLE_HEATMAP {
            get {
                return ResourceManager.GetString("EXPORT_ITEM_TITLE_HEATMAP", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_ITEM_TITLE_QUICK {
            get {
                return ResourceManager.GetString("EXPORT_ITEM_TITLE_QUICK", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_ITEM_TITLE_RAW {
            get {
                return ResourceManager.GetString("EXPORT_ITEM_TITLE_RAW", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_PER_APS_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_PER_APS_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_PER_FREQ_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_PER_FREQ_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_PROGRESS_WINDOW_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_PROGRESS_WINDOW_TITLE", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_PROGRESS_WINDOW_TITLE_UNI {
            get {
                return ResourceManager.GetString("EXPORT_PROGRESS_WINDOW_TITLE_UNI", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_PROJECT_ALIASES_MENU_STR {
            get {
                return ResourceManager.GetString("EXPORT_PROJECT_ALIASES_MENU_STR", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_PROJECT_COMPANY {
            get {
                return ResourceManager.GetString("EXPORT_PROJECT_COMPANY", resourceCulture);
            }
        }
        
        public static global::System.String EXPORT_REMAINING_STR {
            get {
                return ResourceManager.GetString("EXPORT_REMAINING_STR", resourceCulture);
            }
        }
    }
}
