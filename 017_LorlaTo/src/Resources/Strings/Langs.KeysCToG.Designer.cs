namespace LorlaTo.Resources.Strings {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Этот класс был автоматически создан при помощи StronglyTypedResourceBuilder
    // класс с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или заново постройте свой VS-проект.
    public partial class Langs {
        
        public static string CLOSE_CROP_AREA_ALERT_TITLE {
            get {
                return Langs.ResourceManager.GetString("CLOSE_CROP_AREA_ALERT_TITLE", Langs.resourceCulture);
            }
        }

        public static string CLOSE_CROP_AREA_DISCARD_ALERT_BUTTON_TITLE {
            get {
                return Langs.ResourceManager.GetString("CLOSE_CROP_AREA_DISCARD_ALERT_BUTTON_TITLE", Langs.resourceCulture);
            }
        }

        public static string COLLAPSE_ALL_MENU_ITEM_TITLE {
            get {
                return Langs.ResourceManager.GetString("COLLAPSE_ALL_MENU_ITEM_TITLE", Langs.resourceCulture);
            }
        }

        public static string Concrete {
            get {
                return Langs.ResourceManager.GetString("Concrete", Langs.resourceCulture);
            }
        }

        public static string ConcreteBlocks {
            get {
                return Langs.ResourceManager.GetString("ConcreteBlocks", Langs.resourceCulture);
            }
        }

        public static string CONFIRM_BUTTON_TITLE {
            get {
                return Langs.ResourceManager.GetString("CONFIRM_BUTTON_TITLE", Langs.resourceCulture);
            }
        }

        public static string CONTINUE_BUTTON_TITLE_STR {
            get {
                return Langs.ResourceManager.GetString("CONTINUE_BUTTON_TITLE_STR", Langs.resourceCulture);
            }
        }

        public static string CP_GENERAL {
            get {
                return Langs.ResourceManager.GetString("CP_GENERAL", Langs.resourceCulture);
            }
        }
        
        public static string CP_SNAPSHOT {
            get {
                return Langs.ResourceManager.GetString("CP_SNAPSHOT", Langs.resourceCulture);
            }
        }

        public static string CP_ZONE {
            get {
                return Langs.ResourceManager.GetString("CP_ZONE", Langs.resourceCulture);
            }
        }

        public static string CROP_AREA_APPLY_BUTTON_TITLE {
            get {
                return Langs.ResourceManager.GetString("CROP_AREA_APPLY_BUTTON_TITLE", Langs.resourceCulture);
            }
        }

        public static string CsvFormatOptions_Caption_Export {
            get {
                return Langs.ResourceManager.GetString("CsvFormatOptions_Caption_Export", Langs.resourceCulture);
            }
        }

        public static string CsvFormatOptions_Caption_Import {
            get {
                return Langs.ResourceManager.GetString("CsvFormatOptions_Caption_Import", Langs.resourceCulture);
            }
        }

        public static string CsvFormatOptions_MenuItem_Auto {
            get {
                return Langs.ResourceManager.GetString("CsvFormatOptions_MenuItem_Auto", Langs.resourceCulture);
            }
        }

        public static string CsvFormatOptions_MenuItem_Custom {
            get {
                return Langs.ResourceManager.GetString("CsvFormatOptions_MenuItem_Custom", Langs.resourceCulture);
            }
        }

        public static string CsvFormatOptions_MenuItem_EscapeCharacterDoubleQuote {
            get {
                return Langs.ResourceManager.GetString("CsvFormatOptions_MenuItem_EscapeCharacterDoubleQuote", Langs.resourceCulture);
            }
        }

        public static string CsvFormatOptions_MenuItem_EscapeCharacterSingleQuote {
            get {
                return Langs.ResourceManager.GetString("CsvFormatOptions_MenuItem_EscapeCharacterSingleQuote", Langs.resourceCulture);
            }
        }

        public static string CsvFormatOptions_MenuItem_LineDelimiterBoth {
            get {
                return Langs.ResourceManager.GetString("CsvFormatOptions_MenuItem_LineDelimiterBoth", Langs.resourceCulture);
            }
        }

        public static string CsvFormatOptions_MenuItem_LineDelimiterCaretReturn {
            get {
                return Langs.ResourceManager.GetString("CsvFormatOptions_MenuItem_LineDelimiterCaretReturn", Langs.resourceCulture);
            }
        }

        public static string CsvFormatOptions_MenuItem_LineDelimiterNewLine {
            get {
                return Langs.ResourceManager.GetString("CsvFormatOptions_MenuItem_LineDelimiterNewLine", Langs.resourceCulture);
            }
        }

        public static string CsvFormatOptions_MenuItem_ValueDelimiterComma {
            get {
                return Langs.ResourceManager.GetString("CsvFormatOptions_MenuItem_ValueDelimiterComma", Langs.resourceCulture);
            }
        }

        public static string CsvFormatOptions_MenuItem_ValueDelimiterSemiColon {
            get {
                return Langs.ResourceManager.GetString("CsvFormatOptions_MenuItem_ValueDelimiterSemiColon", Langs.resourceCulture);
            }
        }

        public static string CsvFormatOptions_MenuItem_ValueDelimiterTabulation {
            get {
                return Langs.ResourceManager.GetString("CsvFormatOptions_MenuItem_ValueDelimiterTabulation", Langs.resourceCulture);
            }
        }

        public static string CsvFormatOptions_Text_EscapeCharacter {
            get {
                return Langs.ResourceManager.GetString("CsvFormatOptions_Text_EscapeCharacter", Langs.resourceCulture);
            }
        }

        public static string CsvFormatOptions_Text_Header {
            get {
                return Langs.ResourceManager.GetString("CsvFormatOptions_Text_Header", Langs.resourceCulture);
            }
        }

        public static string CsvFormatOptions_Text_LineDelimiter {
            get {
                return Langs.ResourceManager.GetString("CsvFormatOptions_Text_LineDelimiter", Langs.resourceCulture);
            }
        }

        public static string CsvFormatOptions_Text_ValueDelimiter {
            get {
                return Langs.ResourceManager.GetString("CsvFormatOptions_Text_ValueDelimiter", Langs.resourceCulture);
            }
        }

        public static string CUSTOM_DOOR_MATERIAL_NAME {
            get {
                return Langs.ResourceManager.GetString("CUSTOM_DOOR_MATERIAL_NAME", Langs.resourceCulture);
            }
        }

        public static string CUSTOM_MATERIAL_PRESET_DEFAULT_NAME {
            get {
                return Langs.ResourceManager.GetString("CUSTOM_MATERIAL_PRESET_DEFAULT_NAME", Langs.resourceCulture);
            }
        }

        public static string CUSTOM_PRESET_DEFAULT_NAME {
            get {
                return Langs.ResourceManager.GetString("CUSTOM_PRESET_DEFAULT_NAME", Langs.resourceCulture);
            }
        }

        public static string CUSTOM_RACK_MATERIAL_NAME {
            get {
                return Langs.ResourceManager.GetString("CUSTOM_RACK_MATERIAL_NAME", Langs.resourceCulture);
            }
        }

        public static string CUSTOM_WALLL_MATERIAL_NAME {
            get {
                return Langs.ResourceManager.GetString("CUSTOM_WALLL_MATERIAL_NAME", Langs.resourceCulture);
            }
        }

        public static string CUSTOM_WINDOW_MATERIAL_NAME {
            get {
                return Langs.ResourceManager.GetString("CUSTOM_WINDOW_MATERIAL_NAME", Langs.resourceCulture);
            }
        }

        public static string DB_STR {
            get {
                return Langs.ResourceManager.GetString("DB_STR", Langs.resourceCulture);
            }
        }
        
        public static string DBI_STR {
            get {
                return Langs.ResourceManager.GetString("DBI_STR", Langs.resourceCulture);
            }
        }
        
        public static string DBM_STR {
            get {
                return Langs.ResourceManager.GetString("DBM_STR", Langs.resourceCulture);
            }
        }

        public static string DEFAULT_ANTENNAS_GROUP_NAME {
            get {
                return Langs.ResourceManager.GetString("DEFAULT_ANTENNAS_GROUP_NAME", Langs.resourceCulture);
            }
        }

        public static string DEFAULT_PROJECT_NAME {
            get {
                return Langs.ResourceManager.GetString("DEFAULT_PROJECT_NAME", Langs.resourceCulture);
            }
        }

        public static string DEFAULT_ZONE_NAME {
            get {
                return Langs.ResourceManager.GetString("DEFAULT_ZONE_NAME", Langs.resourceCulture);
            }
        }

        public static string DESCENDING_MENU_ITEM {
            get {
                return Langs.ResourceManager.GetString("DESCENDING_MENU_ITEM", Langs.resourceCulture);
            }
        }

        public static string DgBox_ActiveScanConnectError_Caption {
            get {
                return Langs.ResourceManager.GetString("DgBox_ActiveScanConnectError_Caption", Langs.resourceCulture);
            }
        }

        public static string DgBox_ActiveScanConnectError_Confirm {
            get {
                return Langs.ResourceManager.GetString("DgBox_ActiveScanConnectError_Confirm", Langs.resourceCulture);
            }
        }

        public static string DgBox_ActiveScanConnectError_Message {
            get {
                return Langs.ResourceManager.GetString("DgBox_ActiveScanConnectError_Message", Langs.resourceCulture);
            }
        }

        public static string DgBox_DeleteWallMaterialPresetPrompt_Explanation {
            get {
                return Langs.ResourceManager.GetString("DgBox_DeleteWallMaterialPresetPrompt_Explanation", Langs.resourceCulture);
            }
        }

        public static string DgBox_ImportAliasesCsvFormatError_Explanation {
            get {
                return Langs.ResourceManager.GetString("DgBox_ImportAliasesCsvFormatError_Explanation", Langs.resourceCulture);
            }
        }

        public static string DgBox_NameAlreadyExistsError_Confirm {
            get {
                return Langs.ResourceManager.GetString("DgBox_NameAlreadyExistsError_Confirm", Langs.resourceCulture);
            }
        }

        public static string DgBox_NameAlreadyExistsError_Ignore {
            get {
                return Langs.ResourceManager.GetString("DgBox_NameAlreadyExistsError_Ignore", Langs.resourceCulture);
            }
        }

        public static string DgBox_ScanError_SendFeedback {
            get {
                return Langs.ResourceManager.GetString("DgBox_ScanError_SendFeedback", Langs.resourceCulture);
            }
        }

        public static string DgBox_WlanAccessDeniedError_Confirm {
            get {
                return Langs.ResourceManager.GetString("DgBox_WlanAccessDeniedError_Confirm", Langs.resourceCulture);
            }
        }

        public static string DgBox_WlanAccessDeniedError_Explanation {
            get {
                return Langs.ResourceManager.GetString("DgBox_WlanAccessDeniedError_Explanation", Langs.resourceCulture);
            }
        }

        public static string DgBox_WlanAccessDeniedError_Message {
            get {
                return Langs.ResourceManager.GetString("DgBox_WlanAccessDeniedError_Message", Langs.resourceCulture);
            }
        }

        public static string DgBox_WlanAccessDeniedError_OpenSettings {
            get {
                return Langs.ResourceManager.GetString("DgBox_WlanAccessDeniedError_OpenSettings", Langs.resourceCulture);
            }
        }

        public static string DgTextEdit_Text_AliasName {
            get {
                return Langs.ResourceManager.GetString("DgTextEdit_Text_AliasName", Langs.resourceCulture);
            }
        }

        public static string Discover_ChartLabel_Frequency {
            get {
                return Langs.ResourceManager.GetString("Discover_ChartLabel_Frequency", Langs.resourceCulture);
            }
        }

        public static string Discover_Col_Time_Export {
            get {
                return Langs.ResourceManager.GetString("Discover_Col_Time_Export", Langs.resourceCulture);
            }
        }

        public static string Discover_Col_Type_Export {
            get {
                return Langs.ResourceManager.GetString("Discover_Col_Type_Export", Langs.resourceCulture);
            }
        }

        public static string Discover_ComboBox_SortBySsid {
            get {
                return Langs.ResourceManager.GetString("Discover_ComboBox_SortBySsid", Langs.resourceCulture);
            }
        }

        public static string Discover_DataGridColumn_RecordRssi {
            get {
                return Langs.ResourceManager.GetString("Discover_DataGridColumn_RecordRssi", Langs.resourceCulture);
            }
        }

        public static string Discover_DataGridColumn_RssiLevel {
            get {
                return Langs.ResourceManager.GetString("Discover_DataGridColumn_RssiLevel", Langs.resourceCulture);
            }
        }

        public static string DISCOVER_ERASE_OLD_DATA_NEVER {
            get {
                return Langs.ResourceManager.GetString("DISCOVER_ERASE_OLD_DATA_NEVER", Langs.resourceCulture);
            }
        }

        public static string DISCOVER_ERROR_TITLE {
            get {
                return Langs.ResourceManager.GetString("DISCOVER_ERROR_TITLE", Langs.resourceCulture);
            }
        }

        public static string DISCOVER_FILTER_BUTTON_DELETE_TITLE {
            get {
                return Langs.ResourceManager.GetString("DISCOVER_FILTER_BUTTON_DELETE_TITLE", Langs.resourceCulture);
            }
        }

        public static string DISCOVER_FILTER_BUTTON_EDIT_TITLE {
            get {
                return Langs.ResourceManager.GetString("DISCOVER_FILTER_BUTTON_EDIT_TITLE", Langs.resourceCulture);
            }
        }

        public static string DISCOVER_FILTER_NO_SAVED_SEARCHES {
            get {
                return Langs.ResourceManager.GetString("DISCOVER_FILTER_NO_SAVED_SEARCHES", Langs.resourceCulture);
            }
        }

        public static string DISCOVER_FILTER_RESET_FILTERS_LABEL {
            get {
                return Langs.ResourceManager.GetString("DISCOVER_FILTER_RESET_FILTERS_LABEL", Langs.resourceCulture);
            }
        }

        public static string Discover_Filter_Rssi {
            get {
                return Langs.ResourceManager.GetString("Discover_Filter_Rssi", Langs.resourceCulture);
            }
        }

        public static string DISCOVER_FILTER_SAVED_SEARCHES_LABEL {
            get {
                return Langs.ResourceManager.GetString("DISCOVER_FILTER_SAVED_SEARCHES_LABEL", Langs.resourceCulture);
            }
        }

        public static string DISCOVER_GRAPH_CHANNELS_LEGEND_STR {
            get {
                return Langs.ResourceManager.GetString("DISCOVER_GRAPH_CHANNELS_LEGEND_STR", Langs.resourceCulture);
            }
        }

        public static string Discover_Label_AccessPointStatisticParameters {
            get {
                return Langs.ResourceManager.GetString("Discover_Label_AccessPointStatisticParameters", Langs.resourceCulture);
            }
        }

        public static string Discover_Label_ActivesLegendMark {
            get {
                return Langs.ResourceManager.GetString("Discover_Label_ActivesLegendMark", Langs.resourceCulture);
            }
        }

        public static string Discover_Label_InactivesLegendMark {
            get {
                return Langs.ResourceManager.GetString("Discover_Label_InactivesLegendMark", Langs.resourceCulture);
            }
        }

        public static string Discover_Label_LongSelectionStatusFormat {
            get {
                return Langs.ResourceManager.GetString("Discover_Label_LongSelectionStatusFormat", Langs.resourceCulture);
            }
        }

        public static string Discover_Label_ShortSelectionStatusFormat {
            get {
                return Langs.ResourceManager.GetString("Discover_Label_ShortSelectionStatusFormat", Langs.resourceCulture);
            }
        }

        public static string Discover_Label_TabularData {
            get {
                return Langs.ResourceManager.GetString("Discover_Label_TabularData", Langs.resourceCulture);
            }
        }

        public static string DISCOVER_LAST_SEEN_NOW {
            get {
                return Langs.ResourceManager.GetString("DISCOVER_LAST_SEEN_NOW", Langs.resourceCulture);
            }
        }

        public static string Discover_MenuItem_AddByChannel {
            get {
                return Langs.ResourceManager.GetString("Discover_MenuItem_AddByChannel", Langs.resourceCulture);
            }
        }

        public static string Discover_MenuItem_SelectByChannel {
            get {
                return Langs.ResourceManager.GetString("Discover_MenuItem_SelectByChannel", Langs.resourceCulture);
            }
        }

        public static string DISCOVER_NO_NETWORKS_DESC_STR {
            get {
                return Langs.ResourceManager.GetString("DISCOVER_NO_NETWORKS_DESC_STR", Langs.resourceCulture);
            }
        }

        public static string DISCOVER_NO_NETWORKS_STR {
            get {
                return Langs.ResourceManager.GetString("DISCOVER_NO_NETWORKS_STR", Langs.resourceCulture);
            }
        }

        public static string Discover_Record_AdapterChangedFormat {
            get {
                return Langs.ResourceManager.GetString("Discover_Record_AdapterChangedFormat", Langs.resourceCulture);
            }
        }

        public static string Discover_Record_PausedFormat {
            get {
                return Langs.ResourceManager.GetString("Discover_Record_PausedFormat", Langs.resourceCulture);
            }
        }

        public static string Discover_Record_ResumedFormat {
            get {
                return Langs.ResourceManager.GetString("Discover_Record_ResumedFormat", Langs.resourceCulture);
            }
        }

        public static string Discover_Record_ScanIntervalChangedFormat {
            get {
                return Langs.ResourceManager.GetString("Discover_Record_ScanIntervalChangedFormat", Langs.resourceCulture);
            }
        }

        public static string DISCOVER_SEARCHING_STRING {
            get {
                return Langs.ResourceManager.GetString("DISCOVER_SEARCHING_STRING", Langs.resourceCulture);
            }
        }

        public static string DISCOVER_TABULAR_DATA_AVERAGE_NOISE {
            get {
                return Langs.ResourceManager.GetString("DISCOVER_TABULAR_DATA_AVERAGE_NOISE", Langs.resourceCulture);
            }
        }

        public static string DISCOVER_TABULAR_DATA_COPY_CLIPBOARD {
            get {
                return Langs.ResourceManager.GetString("DISCOVER_TABULAR_DATA_COPY_CLIPBOARD", Langs.resourceCulture);
            }
        }

        public static string Discover_Text_EmptyStateByErrorAdapterUnavailableReason {
            get {
                return Langs.ResourceManager.GetString("Discover_Text_EmptyStateByErrorAdapterUnavailableReason", Langs.resourceCulture);
            }
        }

        public static string Discover_Text_EmptyStateByErrorReasonAdapterDisabled {
            get {
                return Langs.ResourceManager.GetString("Discover_Text_EmptyStateByErrorReasonAdapterDisabled", Langs.resourceCulture);
            }
        }

        public static string Discover_Text_EmptyStateByErrorReasonServiceDisabled {
            get {
                return Langs.ResourceManager.GetString("Discover_Text_EmptyStateByErrorReasonServiceDisabled", Langs.resourceCulture);
            }
        }

        public static string Discover_Text_EmptyStateByErrorWlanServiceBlockedReason {
            get {
                return Langs.ResourceManager.GetString("Discover_Text_EmptyStateByErrorWlanServiceBlockedReason", Langs.resourceCulture);
            }
        }

        public static string Discover_ToolTip_Export {
            get {
                return Langs.ResourceManager.GetString("Discover_ToolTip_Export", Langs.resourceCulture);
            }
        }

        public static string Discover_ToolTip_Graphs {
            get {
                return Langs.ResourceManager.GetString("Discover_ToolTip_Graphs", Langs.resourceCulture);
            }
        }

        public static string Discover_ToolTip_StartStopScan {
            get {
                return Langs.ResourceManager.GetString("Discover_ToolTip_StartStopScan", Langs.resourceCulture);
            }
        }

        public static string Discover_ToolTip_TabularData {
            get {
                return Langs.ResourceManager.GetString("Discover_ToolTip_TabularData", Langs.resourceCulture);
            }
        }

        public static string DOWNLOAS_SPEED_STR {
            get {
                return Langs.ResourceManager.GetString("DOWNLOAS_SPEED_STR", Langs.resourceCulture);
            }
        }

        public static string DRAW_MAP_DONE_BUTTON_TITLE {
            get {
                return Langs.ResourceManager.GetString("DRAW_MAP_DONE_BUTTON_TITLE", Langs.resourceCulture);
            }
        }

        public static string DrywallOrGypsumBoard {
            get {
                return Langs.ResourceManager.GetString("DrywallOrGypsumBoard", Langs.resourceCulture);
            }
        }

        public static string EarthOrMud {
            get {
                return Langs.ResourceManager.GetString("EarthOrMud", Langs.resourceCulture);
            }
        }

        public static string EDIT_ZONE_BUTTON_TITLE {
            get {
                return Langs.ResourceManager.GetString("EDIT_ZONE_BUTTON_TITLE", Langs.resourceCulture);
            }
        }

        public static string ERROR_WHILE_SCANING {
            get {
                return Langs.ResourceManager.GetString("ERROR_WHILE_SCANING", Langs.resourceCulture);
            }
        }

        public static string EXCLUDE_NETWORK_BUTTON_STR {
            get {
                return Langs.ResourceManager.GetString("EXCLUDE_NETWORK_BUTTON_STR", Langs.resourceCulture);
            }
        }

        public static string EXPAND_ALL_MENU_ITEM_TITLE {
            get {
                return Langs.ResourceManager.GetString("EXPAND_ALL_MENU_ITEM_TITLE", Langs.resourceCulture);
            }
        }

        public static string EXPORT_ADVANCED_VIEW_OPTIONS_TITLE {
            get {
                return Langs.ResourceManager.GetString("EXPORT_ADVANCED_VIEW_OPTIONS_TITLE", Langs.resourceCulture);
            }
        }

        public static string EXPORT_ADVANCED_VISUALIZATIONS_TITLE {
            get {
                return Langs.ResourceManager.GetString("EXPORT_ADVANCED_VISUALIZATIONS_TITLE", Langs.resourceCulture);
            }
        }

        public static string EXPORT_ADVANCED_ZONES_AND_SNAPSHOTS_TITLE {
            get {
                return Langs.ResourceManager.GetString("EXPORT_ADVANCED_ZONES_AND_SNAPSHOTS_TITLE", Langs.resourceCulture);
            }
        }

        public static string EXPORT_DATE_TIME_AT_TABLE {
            get {
                return Langs.ResourceManager.GetString("EXPORT_DATE_TIME_AT_TABLE", Langs.resourceCulture);
            }
        }

        public static string EXPORT_DATES_STR {
            get {
                return Langs.ResourceManager.GetString("EXPORT_DATES_STR", Langs.resourceCulture);
            }
        }

        public static string EXPORT_DESELECT_ALL_MENU_ITEM_TITLE {
            get {
                return Langs.ResourceManager.GetString("EXPORT_DESELECT_ALL_MENU_ITEM_TITLE", Langs.resourceCulture);
            }
        }

        public static string EXPORT_DURATION_TITLE_STR {
            get {
                return Langs.ResourceManager.GetString("EXPORT_DURATION_TITLE_STR", Langs.resourceCulture);
            }
        }

        public static string EXPORT_ITEM_DESCRIPTION_ADVANCED {
            get {
                return Langs.ResourceManager.GetString("EXPORT_ITEM_DESCRIPTION_ADVANCED", Langs.resourceCulture);
            }
        }

        public static string EXPORT_ITEM_DESCRIPTION_HEATMAP {
            get {
                return Langs.ResourceManager.GetString("EXPORT_ITEM_DESCRIPTION_HEATMAP", Langs.resourceCulture);
            }
        }

        public static string EXPORT_ITEM_DESCRIPTION_QUICK {
            get {
                return Langs.ResourceManager.GetString("EXPORT_ITEM_DESCRIPTION_QUICK", Langs.resourceCulture);
            }
        }

        public static string EXPORT_ITEM_DESCRIPTION_RAW {
            get {
                return Langs.ResourceManager.GetString("EXPORT_ITEM_DESCRIPTION_RAW", Langs.resourceCulture);
            }
        }

        public static string EXPORT_ITEM_TITLE_ADVANCED {
            get {
                return Langs.ResourceManager.GetString("EXPORT_ITEM_TITLE_ADVANCED", Langs.resourceCulture);
            }
        }

        public static string EXPORT_ITEM_TITLE_HEATMAP {
            get {
                return Langs.ResourceManager.GetString("EXPORT_ITEM_TITLE_HEATMAP", Langs.resourceCulture);
            }
        }

        public static string EXPORT_ITEM_TITLE_QUICK {
            get {
                return Langs.ResourceManager.GetString("EXPORT_ITEM_TITLE_QUICK", Langs.resourceCulture);
            }
        }

        public static string EXPORT_ITEM_TITLE_RAW {
            get {
                return Langs.ResourceManager.GetString("EXPORT_ITEM_TITLE_RAW", Langs.resourceCulture);
            }
        }

        public static string EXPORT_LOGO_REPLACE_IMAGE_BUTTON_TITLE {
            get {
                return Langs.ResourceManager.GetString("EXPORT_LOGO_REPLACE_IMAGE_BUTTON_TITLE", Langs.resourceCulture);
            }
        }

        public static string EXPORT_PER_APS_TITLE {
            get {
                return Langs.ResourceManager.GetString("EXPORT_PER_APS_TITLE", Langs.resourceCulture);
            }
        }

        public static string EXPORT_PER_FREQ_TITLE {
            get {
                return Langs.ResourceManager.GetString("EXPORT_PER_FREQ_TITLE", Langs.resourceCulture);
            }
        }

        public static string EXPORT_PROGRESS_WINDOW_TITLE {
            get {
                return Langs.ResourceManager.GetString("EXPORT_PROGRESS_WINDOW_TITLE", Langs.resourceCulture);
            }
        }

        public static string EXPORT_PROGRESS_WINDOW_TITLE_UNI {
            get {
                return Langs.ResourceManager.GetString("EXPORT_PROGRESS_WINDOW_TITLE_UNI", Langs.resourceCulture);
            }
        }

        public static string EXPORT_PROJECT_ALIASES_MENU_STR {
            get {
                return Langs.ResourceManager.GetString("EXPORT_PROJECT_ALIASES_MENU_STR", Langs.resourceCulture);
            }
        }

        public static string EXPORT_PROJECT_COMPANY {
            get {
                return Langs.ResourceManager.GetString("EXPORT_PROJECT_COMPANY", Langs.resourceCulture);
            }
        }

        public static string EXPORT_REMAINING_STR {
            get {
                return Langs.ResourceManager.GetString("EXPORT_REMAINING_STR", Langs.resourceCulture);
            }
        }

        public static string EXPORT_REPORT_TITLE {
            get {
                return Langs.ResourceManager.GetString("EXPORT_REPORT_TITLE", Langs.resourceCulture);
            }
        }

        public static string EXPORT_SELECT_ALL_MENU_ITEM_TITLE {
            get {
                return Langs.ResourceManager.GetString("EXPORT_SELECT_ALL_MENU_ITEM_TITLE", Langs.resourceCulture);
            }
        }

        public static string EXPORT_SNAPSHOT_DESCRIPTION {
            get {
                return Langs.ResourceManager.GetString("EXPORT_SNAPSHOT_DESCRIPTION", Langs.resourceCulture);
            }
        }

        public static string EXPORT_SNAPSHOT_VISAUALIZATIONS {
            get {
                return Langs.ResourceManager.GetString("EXPORT_SNAPSHOT_VISAUALIZATIONS", Langs.resourceCulture);
            }
        }

        public static string EXPORT_START_DATE_STR {
            get {
                return Langs.ResourceManager.GetString("EXPORT_START_DATE_STR", Langs.resourceCulture);
            }
        }

        public static string EXPORT_TITLE_PAGE_BY_SURVEYOR_WIN {
            get {
                return Langs.ResourceManager.GetString("EXPORT_TITLE_PAGE_BY_SURVEYOR_WIN", Langs.resourceCulture);
            }
        }

        public static string EXPORT_TITLE_PAGE_COLONTITLE_PREDICTIVE_STRING {
            get {
                return Langs.ResourceManager.GetString("EXPORT_TITLE_PAGE_COLONTITLE_PREDICTIVE_STRING", Langs.resourceCulture);
            }
        }

        public static string EXPORT_TITLE_PAGE_COLONTITLE_STRING {
            get {
                return Langs.ResourceManager.GetString("EXPORT_TITLE_PAGE_COLONTITLE_STRING", Langs.resourceCulture);
            }
        }

        public static string EXPORT_TITLE_PAGE_MORE_INFO_STRING {
            get {
                return Langs.ResourceManager.GetString("EXPORT_TITLE_PAGE_MORE_INFO_STRING", Langs.resourceCulture);
            }
        }

        public static string EXPORT_TITLE_PAGE_SITE_STRING {
            get {
                return Langs.ResourceManager.GetString("EXPORT_TITLE_PAGE_SITE_STRING", Langs.resourceCulture);
            }
        }

        public static string EXPORT_WINDOW_CHEBOX_ONLY_SURVEYED_TITLE {
            get {
                return Langs.ResourceManager.GetString("EXPORT_WINDOW_CHEBOX_ONLY_SURVEYED_TITLE", Langs.resourceCulture);
            }
        }

        public static string EXPORT_WINDOW_DESCRIPTION {
            get {
                return Langs.ResourceManager.GetString("EXPORT_WINDOW_DESCRIPTION", Langs.resourceCulture);
            }
        }

        public static string EXPORT_WINDOW_TITLE {
            get {
                return Langs.ResourceManager.GetString("EXPORT_WINDOW_TITLE", Langs.resourceCulture);
            }
        }

        public static string EXPORT_ZONE_DESCRIPTION {
            get {
                return Langs.ResourceManager.GetString("EXPORT_ZONE_DESCRIPTION", Langs.resourceCulture);
            }
        }

        public static string EXPORT_ZONE_MAP_SIZE {
            get {
                return Langs.ResourceManager.GetString("EXPORT_ZONE_MAP_SIZE", Langs.resourceCulture);
            }
        }

        public static string FEETS_ABBREVATION_STRING {
            get {
                return Langs.ResourceManager.GetString("FEETS_ABBREVATION_STRING", Langs.resourceCulture);
            }
        }

        public static string FEETS_UNIT_NAME {
            get {
                return Langs.ResourceManager.GetString("FEETS_UNIT_NAME", Langs.resourceCulture);
            }
        }

        public static string FiberCementPanels {
            get {
                return Langs.ResourceManager.GetString("FiberCementPanels", Langs.resourceCulture);
            }
        }

        public static string FILTER_SECURITY_UNKNOWN {
            get {
                return Langs.ResourceManager.GetString("FILTER_SECURITY_UNKNOWN", Langs.resourceCulture);
            }
        }

        public static string FILTER_SIGNAL_AVERAGE {
            get {
                return Langs.ResourceManager.GetString("FILTER_SIGNAL_AVERAGE", Langs.resourceCulture);
            }
        }

        public static string FILTER_SIGNAL_GOOD {
            get {
                return Langs.ResourceManager.GetString("FILTER_SIGNAL_GOOD", Langs.resourceCulture);
            }
        }

        public static string FILTER_SIGNAL_POOR {
            get {
                return Langs.ResourceManager.GetString("FILTER_SIGNAL_POOR", Langs.resourceCulture);
            }
        }

        public static string FILTER_SIGNAL_STRONG {
            get {
                return Langs.ResourceManager.GetString("FILTER_SIGNAL_STRONG", Langs.resourceCulture);
            }
        }

        public static string FILTER_SIGNAL_WEAK {
            get {
                return Langs.ResourceManager.GetString("FILTER_SIGNAL_WEAK", Langs.resourceCulture);
            }
        }

        public static string FILTER_VALUE_ANY {
            get {
                return Langs.ResourceManager.GetString("FILTER_VALUE_ANY", Langs.resourceCulture);
            }
        }

        public static string FORDET_ALL_ALIASES_ALERT_TITLE {
            get {
                return Langs.ResourceManager.GetString("FORDET_ALL_ALIASES_ALERT_TITLE", Langs.resourceCulture);
            }
        }

        public static string FORGET_ALL_ALIAS_WARNING_MESSAGE {
            get {
                return Langs.ResourceManager.GetString("FORGET_ALL_ALIAS_WARNING_MESSAGE", Langs.resourceCulture);
            }
        }

        public static string FREQ_COLUMN_TOOLTIP {
            get {
                return Langs.ResourceManager.GetString("FREQ_COLUMN_TOOLTIP", Langs.resourceCulture);
            }
        }

        public static string GET_INFO_PROJECT_MENU_TITLE {
            get {
                return Langs.ResourceManager.GetString("GET_INFO_PROJECT_MENU_TITLE", Langs.resourceCulture);
            }
        }

        public static string GHZ_DIM_STR {
            get {
                return Langs.ResourceManager.GetString("GHZ_DIM_STR", Langs.resourceCulture);
            }
        }

        public static string Glass {
            get {
                return Langs.ResourceManager.GetString("Glass", Langs.resourceCulture);
            }
        }

        public static string GLOB_CHANGING_TIME {
            get {
                return Langs.ResourceManager.GetString("GLOB_CHANGING_TIME", Langs.resourceCulture);
            }
        }

        public static string GLOB_CREATION_TIME {
            get {
                return Langs.ResourceManager.GetString("GLOB_CREATION_TIME", Langs.resourceCulture);
            }
        }

        public static string Glob_DefaultFileFilterName {
            get {
                return Langs.ResourceManager.GetString("Glob_DefaultFileFilterName", Langs.resourceCulture);
            }
        }

        public static string GLOB_DURATION {
            get {
                return Langs.ResourceManager.GetString("GLOB_DURATION", Langs.resourceCulture);
            }
        }

        public static string GLOB_END_TIME {
            get {
                return Langs.ResourceManager.GetString("GLOB_END_TIME", Langs.resourceCulture);
            }
        }

        public static string GLOB_MINUTES {
            get {
                return Langs.ResourceManager.GetString("GLOB_MINUTES", Langs.resourceCulture);
            }
        }

        public static string GLOB_PROJECT {
            get {
                return Langs.ResourceManager.GetString("GLOB_PROJECT", Langs.resourceCulture);
            }
        }
        
        public static string GLOB_PROJECTS {
            get {
                return Langs.ResourceManager.GetString("GLOB_PROJECTS", Langs.resourceCulture);
            }
        }

        public static string GLOB_ROUTER {
            get {
                return Langs.ResourceManager.GetString("GLOB_ROUTER", Langs.resourceCulture);
            }
        }

        public static string GLOB_ROUTERS {
            get {
                return Langs.ResourceManager.GetString("GLOB_ROUTERS", Langs.resourceCulture);
            }
        }

        public static string GLOB_SAMPLING_POINT {
            get {
                return Langs.ResourceManager.GetString("GLOB_SAMPLING_POINT", Langs.resourceCulture);
            }
        }

        public static string GLOB_SAMPLING_POINTS {
            get {
                return Langs.ResourceManager.GetString("GLOB_SAMPLING_POINTS", Langs.resourceCulture);
            }
        }

        public static string GLOB_SITE {
            get {
                return Langs.ResourceManager.GetString("GLOB_SITE", Langs.resourceCulture);
            }
        }

        public static string GLOB_SNAPSHOT {
            get {
                return Langs.ResourceManager.GetString("GLOB_SNAPSHOT", Langs.resourceCulture);
            }
        }

        public static string GLOB_SNAPSHOTS {
            get {
                return Langs.ResourceManager.GetString("GLOB_SNAPSHOTS", Langs.resourceCulture);
            }
        }

        public static string GLOB_ZONE {
            get {
                return Langs.ResourceManager.GetString("GLOB_ZONE", Langs.resourceCulture);
            }
        }
    }
}
