namespace LorlaTo.Resources.Strings
{
    public partial class Langs {
        
        public static string Text_MaterialProperty {
            get {
                return ResourceManager.GetString("Text_MaterialProperty", resourceCulture);
            }
        }
        
        public static string Text_MergeZonesToBuilding {
            get {
                return ResourceManager.GetString("Text_MergeZonesToBuilding", resourceCulture);
            }
        }
        
        public static string Text_NextBilling {
            get {
                return ResourceManager.GetString("Text_NextBilling", resourceCulture);
            }
        }
        
        public static string Text_NoResultsFoundFor {
            get {
                return ResourceManager.GetString("Text_NoResultsFoundFor", resourceCulture);
            }
        }
        
        public static string Text_OpeningProjects {
            get {
                return ResourceManager.GetString("Text_OpeningProjects", resourceCulture);
            }
        }
        
        public static string Text_OverlapAbsorption {
            get {
                return ResourceManager.GetString("Text_OverlapAbsorption", resourceCulture);
            }
        }
        
        public static string Text_OverlapAbsorptionProperty {
            get {
                return ResourceManager.GetString("Text_OverlapAbsorptionProperty", resourceCulture);
            }
        }
        
        public static string Text_OverlapCutout {
            get {
                return ResourceManager.GetString("Text_OverlapCutout", resourceCulture);
            }
        }
        
        public static string Text_OverlapNameProperty {
            get {
                return ResourceManager.GetString("Text_OverlapNameProperty", resourceCulture);
            }
        }
        
        public static string Text_OverlapReflectionProperty {
            get {
                return ResourceManager.GetString("Text_OverlapReflectionProperty", resourceCulture);
            }
        }
        
        public static string Text_OverlapSettings {
            get {
                return ResourceManager.GetString("Text_OverlapSettings", resourceCulture);
            }
        }
        
        public static string Text_OverlapThicknessProperty {
            get {
                return ResourceManager.GetString("Text_OverlapThicknessProperty", resourceCulture);
            }
        }
        
        public static string Text_PlanDescription {
            get {
                return ResourceManager.GetString("Text_PlanDescription", resourceCulture);
            }
        }
        
        public static string Text_PlanHeader {
            get {
                return ResourceManager.GetString("Text_PlanHeader", resourceCulture);
            }
        }
        
        public static string Text_PopupDefaultAntennaHint {
            get {
                return ResourceManager.GetString("Text_PopupDefaultAntennaHint", resourceCulture);
            }
        }
        
        public static string Text_PreviewMode {
            get {
                return ResourceManager.GetString("Text_PreviewMode", resourceCulture);
            }
        }
        
        public static string Text_PreviewModeHint {
            get {
                return ResourceManager.GetString("Text_PreviewModeHint", resourceCulture);
            }
        }
        
        public static string Text_RasterPrecise {
            get {
                return ResourceManager.GetString("Text_RasterPrecise", resourceCulture);
            }
        }
        
        public static string Text_RasterRough {
            get {
                return ResourceManager.GetString("Text_RasterRough", resourceCulture);
            }
        }
        
        public static string Text_ReportDescription {
            get {
                return ResourceManager.GetString("Text_ReportDescription", resourceCulture);
            }
        }
        
        public static string Text_ReportHeader {
            get {
                return ResourceManager.GetString("Text_ReportHeader", resourceCulture);
            }
        }
        
        public static string Text_RouterAntennaHorizontalAngleWithUnit {
            get {
                return ResourceManager.GetString("Text_RouterAntennaHorizontalAngleWithUnit", resourceCulture);
            }
        }
        
        public static string Text_RouterAntennaVerticalAngleWithUnit {
            get {
                return ResourceManager.GetString("Text_RouterAntennaVerticalAngleWithUnit", resourceCulture);
            }
        }
        
        public static string Text_RouterHeightWarning {
            get {
                return ResourceManager.GetString("Text_RouterHeightWarning", resourceCulture);
            }
        }
        
        public static string Text_SidePanelDescription {
            get {
                return ResourceManager.GetString("Text_SidePanelDescription", resourceCulture);
            }
        }
        
        public static string Text_SidePanelDescriptionSurvey {
            get {
                return ResourceManager.GetString("Text_SidePanelDescriptionSurvey", resourceCulture);
            }
        }
        
        public static string Text_SidePanelHeader {
            get {
                return ResourceManager.GetString("Text_SidePanelHeader", resourceCulture);
            }
        }
        
        public static string Text_SignalRangeAverage {
            get {
                return ResourceManager.GetString("Text_SignalRangeAverage", resourceCulture);
            }
        }
        
        public static string Text_SignalRangeGood {
            get {
                return ResourceManager.GetString("Text_SignalRangeGood", resourceCulture);
            }
        }
        
        public static string Text_SignalRangePoor {
            get {
                return ResourceManager.GetString("Text_SignalRangePoor", resourceCulture);
            }
        }
        
        public static string Text_SignalRangeStrong {
            get {
                return ResourceManager.GetString("Text_SignalRangeStrong", resourceCulture);
            }
        }
        
        public static string Text_SignalRangeWeak {
            get {
                return ResourceManager.GetString("Text_SignalRangeWeak", resourceCulture);
            }
        }
        
        public static string Text_Since {
            get {
                return ResourceManager.GetString("Text_Since", resourceCulture);
            }
        }
        
        public static string Text_SnapshotNameProperty {
            get {
                return ResourceManager.GetString("Text_SnapshotNameProperty", resourceCulture);
            }
        }
        
        public static string Text_SourceBuildingsAndZones {
            get {
                return ResourceManager.GetString("Text_SourceBuildingsAndZones", resourceCulture);
            }
        }
        
        public static string Text_Subscription {
            get {
                return ResourceManager.GetString("Text_Subscription", resourceCulture);
            }
        }
        
        public static string Text_SurveyDescription {
            get {
                return ResourceManager.GetString("Text_SurveyDescription", resourceCulture);
            }
        }
        
        public static string Text_SurveyHeader {
            get {
                return ResourceManager.GetString("Text_SurveyHeader", resourceCulture);
            }
        }
        
        public static string Text_ThirdPartyLibs {
            get {
                return ResourceManager.GetString("Text_ThirdPartyLibs", resourceCulture);
            }
        }
        
        public static string Text_WaitForActivation {
            get {
                return ResourceManager.GetString("Text_WaitForActivation", resourceCulture);
            }
        }
        
        public static string Text_WhatIsInTheReport {
            get {
                return ResourceManager.GetString("Text_WhatIsInTheReport", resourceCulture);
            }
        }
        
        public static string Text_WhatsShownInHeatmap {
            get {
                return ResourceManager.GetString("Text_WhatsShownInHeatmap", resourceCulture);
            }
        }
        
        public static string Text_Width {
            get {
                return ResourceManager.GetString("Text_Width", resourceCulture);
            }
        }
        
        public static string Text_ZoneDimensions {
            get {
                return ResourceManager.GetString("Text_ZoneDimensions", resourceCulture);
            }
        }
        
        public static string Text_ZoneHeightProperty {
            get {
                return ResourceManager.GetString("Text_ZoneHeightProperty", resourceCulture);
            }
        }
        
        public static string Text_ZoneHeightWarning {
            get {
                return ResourceManager.GetString("Text_ZoneHeightWarning", resourceCulture);
            }
        }
        
        public static string Text_ZoneSettings {
            get {
                return ResourceManager.GetString("Text_ZoneSettings", resourceCulture);
            }
        }
        
        public static string Thermoblock {
            get {
                return ResourceManager.GetString("Thermoblock", resourceCulture);
            }
        }

        public static string Tiles {
            get {
                return ResourceManager.GetString("Tiles", resourceCulture);
            }
        }
        
        public static string TITLES_MODE_NAME {
            get {
                return ResourceManager.GetString("TITLES_MODE_NAME", resourceCulture);
            }
        }
        
        public static string TOOLBAR_HELP_MENU_ITEM_SEND_FEEDBACK {
            get {
                return ResourceManager.GetString("TOOLBAR_HELP_MENU_ITEM_SEND_FEEDBACK", resourceCulture);
            }
        }
        
        public static string ToolTip_AddEditCutouts {
            get {
                return ResourceManager.GetString("ToolTip_AddEditCutouts", resourceCulture);
            }
        }
        
        public static string ToolTip_Align_Levels {
            get {
                return ResourceManager.GetString("ToolTip_Align_Levels", resourceCulture);
            }
        }
        
        public static string ToolTip_AlignBottom {
            get {
                return ResourceManager.GetString("ToolTip_AlignBottom", resourceCulture);
            }
        }
        
        public static string ToolTip_AlignCenter {
            get {
                return ResourceManager.GetString("ToolTip_AlignCenter", resourceCulture);
            }
        }
        
        public static string ToolTip_AlignLeft {
            get {
                return ResourceManager.GetString("ToolTip_AlignLeft", resourceCulture);
            }
        }
        
        public static string ToolTip_AlignMiddle {
            get {
                return ResourceManager.GetString("ToolTip_AlignMiddle", resourceCulture);
            }
        }
        
        public static string ToolTip_AlignRight {
            get {
                return ResourceManager.GetString("ToolTip_AlignRight", resourceCulture);
            }
        }
        
        public static string ToolTip_AlignTop {
            get {
                return ResourceManager.GetString("ToolTip_AlignTop", resourceCulture);
            }
        }
        
        public static string ToolTip_CurrentBuilding {
            get {
                return ResourceManager.GetString("ToolTip_CurrentBuilding", resourceCulture);
            }
        }
        
        public static string ToolTip_DrawCustomArea {
            get {
                return ResourceManager.GetString("ToolTip_DrawCustomArea", resourceCulture);
            }
        }
        
        public static string ToolTip_DrawRectangularArea {
            get {
                return ResourceManager.GetString("ToolTip_DrawRectangularArea", resourceCulture);
            }
        }
        
        public static string ToolTip_ExportNoAccessPoints {
            get {
                return ResourceManager.GetString("ToolTip_ExportNoAccessPoints", resourceCulture);
            }
        }
        
        public static string ToolTip_MoveArea {
            get {
                return ResourceManager.GetString("ToolTip_MoveArea", resourceCulture);
            }
        }
        
        public static string ToolTip_MoveFloorDown {
            get {
                return ResourceManager.GetString("ToolTip_MoveFloorDown", resourceCulture);
            }
        }
        
        public static string ToolTip_MoveFloorUp {
            get {
                return ResourceManager.GetString("ToolTip_MoveFloorUp", resourceCulture);
            }
        }
        
        public static string TOOLTIP_PLANNING_DRAW_RACK {
            get {
                return ResourceManager.GetString("TOOLTIP_PLANNING_DRAW_RACK", resourceCulture);
            }
        }
        
        public static string TOOLTIP_PLANNING_DRAW_RULLER {
            get {
                return ResourceManager.GetString("TOOLTIP_PLANNING_DRAW_RULLER", resourceCulture);
            }
        }
        
        public static string TOOLTIP_PLANNING_DRAW_WALL_RECT {
            get {
                return ResourceManager.GetString("TOOLTIP_PLANNING_DRAW_WALL_RECT", resourceCulture);
            }
        }
        
        public static string ToolTip_SnapshotCurrent {
            get {
                return ResourceManager.GetString("ToolTip_SnapshotCurrent", resourceCulture);
            }
        }
        
        public static string TP_APP_PREDICTIVE_DESCRIPTION_WIN {
            get {
                return ResourceManager.GetString("TP_APP_PREDICTIVE_DESCRIPTION_WIN", resourceCulture);
            }
        }
        
        public static string TP_APP_SURVEY_DESCRIPTION_WIN {
            get {
                return ResourceManager.GetString("TP_APP_SURVEY_DESCRIPTION_WIN", resourceCulture);
            }
        }
        
        public static string TROUBLE_DESCR_DOWN_SPEED_STR {
            get {
                return ResourceManager.GetString("TROUBLE_DESCR_DOWN_SPEED_STR", resourceCulture);
            }
        }
        
        public static string TROUBLE_DESCR_NOISE_STR {
            get {
                return ResourceManager.GetString("TROUBLE_DESCR_NOISE_STR", resourceCulture);
            }
        }
        
        public static string TROUBLE_DESCR_RSSI_SECONDARY_STR {
            get {
                return ResourceManager.GetString("TROUBLE_DESCR_RSSI_SECONDARY_STR", resourceCulture);
            }
        }
        
        public static string TROUBLE_DESCR_RSSI_STR {
            get {
                return ResourceManager.GetString("TROUBLE_DESCR_RSSI_STR", resourceCulture);
            }
        }
        
        public static string TROUBLE_DESCR_SIR_STR {
            get {
                return ResourceManager.GetString("TROUBLE_DESCR_SIR_STR", resourceCulture);
            }
        }
        
        public static string TROUBLE_DESCR_SNR_STR {
            get {
                return ResourceManager.GetString("TROUBLE_DESCR_SNR_STR", resourceCulture);
            }
        }
        
        public static string TROUBLE_DESCR_UP_SPEED_STR {
            get {
                return ResourceManager.GetString("TROUBLE_DESCR_UP_SPEED_STR", resourceCulture);
            }
        }
        
        public static string TROUBLE_DOWN_SPEED_STR {
            get {
                return ResourceManager.GetString("TROUBLE_DOWN_SPEED_STR", resourceCulture);
            }
        }
        
        public static string TROUBLE_DOWNLOAD_CRITICAL_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("TROUBLE_DOWNLOAD_CRITICAL_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string TROUBLE_DOWNLOAD_CRITICAL_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("TROUBLE_DOWNLOAD_CRITICAL_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string TROUBLE_DOWNLOAD_GOOD_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("TROUBLE_DOWNLOAD_GOOD_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string TROUBLE_DOWNLOAD_GOOD_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("TROUBLE_DOWNLOAD_GOOD_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string TROUBLE_NAME_STR {
            get {
                return ResourceManager.GetString("TROUBLE_NAME_STR", resourceCulture);
            }
        }
        
        public static string TROUBLE_NOISE_CRITICAL_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("TROUBLE_NOISE_CRITICAL_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string TROUBLE_NOISE_CRITICAL_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("TROUBLE_NOISE_CRITICAL_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string TROUBLE_NOISE_GOOD_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("TROUBLE_NOISE_GOOD_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string TROUBLE_NOISE_GOOD_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("TROUBLE_NOISE_GOOD_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string TROUBLE_NOISE_STR {
            get {
                return ResourceManager.GetString("TROUBLE_NOISE_STR", resourceCulture);
            }
        }
        
        public static string TROUBLE_RSSI_CRITICAL_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("TROUBLE_RSSI_CRITICAL_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string TROUBLE_RSSI_CRITICAL_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("TROUBLE_RSSI_CRITICAL_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string TROUBLE_RSSI_GOOD_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("TROUBLE_RSSI_GOOD_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string TROUBLE_RSSI_GOOD_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("TROUBLE_RSSI_GOOD_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }

        public static string TROUBLE_RSSI_SECONDARY_CRITICAL_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("TROUBLE_RSSI_SECONDARY_CRITICAL_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string TROUBLE_RSSI_SECONDARY_CRITICAL_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("TROUBLE_RSSI_SECONDARY_CRITICAL_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string TROUBLE_RSSI_SECONDARY_GOOD_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("TROUBLE_RSSI_SECONDARY_GOOD_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string TROUBLE_RSSI_SECONDARY_GOOD_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("TROUBLE_RSSI_SECONDARY_GOOD_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string TROUBLE_RSSI_SECONDARY_STR {
            get {
                return ResourceManager.GetString("TROUBLE_RSSI_SECONDARY_STR", resourceCulture);
            }
        }
        
        public static string TROUBLE_RSSI_STR {
            get {
                return ResourceManager.GetString("TROUBLE_RSSI_STR", resourceCulture);
            }
        }
        
        public static string TROUBLE_SIR_CRITICAL_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("TROUBLE_SIR_CRITICAL_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string TROUBLE_SIR_CRITICAL_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("TROUBLE_SIR_CRITICAL_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string TROUBLE_SIR_GOOD_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("TROUBLE_SIR_GOOD_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string TROUBLE_SIR_GOOD_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("TROUBLE_SIR_GOOD_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string TROUBLE_SIR_STR {
            get {
                return ResourceManager.GetString("TROUBLE_SIR_STR", resourceCulture);
            }
        }
        
        public static string TROUBLE_SNR_CRITICAL_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("TROUBLE_SNR_CRITICAL_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string TROUBLE_SNR_CRITICAL_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("TROUBLE_SNR_CRITICAL_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string TROUBLE_SNR_GOOD_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("TROUBLE_SNR_GOOD_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string TROUBLE_SNR_GOOD_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("TROUBLE_SNR_GOOD_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string TROUBLE_SNR_STR {
            get {
                return ResourceManager.GetString("TROUBLE_SNR_STR", resourceCulture);
            }
        }

        public static string TROUBLE_UP_SPEED_STR {
            get {
                return ResourceManager.GetString("TROUBLE_UP_SPEED_STR", resourceCulture);
            }
        }
        
        public static string TROUBLE_UPLOAD_CRITICAL_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("TROUBLE_UPLOAD_CRITICAL_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string TROUBLE_UPLOAD_CRITICAL_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("TROUBLE_UPLOAD_CRITICAL_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string TROUBLE_UPLOAD_GOOD_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("TROUBLE_UPLOAD_GOOD_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        public static string TROUBLE_UPLOAD_GOOD_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("TROUBLE_UPLOAD_GOOD_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        public static string TX_RATE_STR {
            get {
                return ResourceManager.GetString("TX_RATE_STR", resourceCulture);
            }
        }

        public static string UNGROUPED_GROUP_NAME {
            get {
                return ResourceManager.GetString("UNGROUPED_GROUP_NAME", resourceCulture);
            }
        }
        
        public static string UNKNOWN_ERROR_SAVING_PROJECT {
            get {
                return ResourceManager.GetString("UNKNOWN_ERROR_SAVING_PROJECT", resourceCulture);
            }
        }
        
        public static string UNSUPPORTED_PROJECT_FILE {
            get {
                return ResourceManager.GetString("UNSUPPORTED_PROJECT_FILE", resourceCulture);
            }
        }
        
        public static string UNSUPPORTED_VERSION_ALERT_MESSAGE {
            get {
                return ResourceManager.GetString("UNSUPPORTED_VERSION_ALERT_MESSAGE", resourceCulture);
            }
        }
        
        public static string UNSUPPORTED_VERSION_ALERT_TITLE {
            get {
                return ResourceManager.GetString("UNSUPPORTED_VERSION_ALERT_TITLE", resourceCulture);
            }
        }
        
        public static string Upd_Button_Later {
            get {
                return ResourceManager.GetString("Upd_Button_Later", resourceCulture);
            }
        }
        
        public static string Upd_Button_Skip {
            get {
                return ResourceManager.GetString("Upd_Button_Skip", resourceCulture);
            }
        }
        
        public static string Upd_Button_Update {
            get {
                return ResourceManager.GetString("Upd_Button_Update", resourceCulture);
            }
        }
        
        public static string Upd_Caption {
            get {
                return ResourceManager.GetString("Upd_Caption", resourceCulture);
            }
        }
        
        public static string Upd_CheckBox_IsAutodownloadEnabled {
            get {
                return ResourceManager.GetString("Upd_CheckBox_IsAutodownloadEnabled", resourceCulture);
            }
        }
        
        public static string UPDATE_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("UPDATE_BUTTON_TITLE", resourceCulture);
            }
        }

        public static string Update_Text_PackageAvailableHeaderFormat {
            get {
                return ResourceManager.GetString("Update_Text_PackageAvailableHeaderFormat", resourceCulture);
            }
        }
        
        public static string Update_Text_PackageAvailablePromptFormat {
            get {
                return ResourceManager.GetString("Update_Text_PackageAvailablePromptFormat", resourceCulture);
            }
        }
        
        public static string Update_Text_PackageReadyHeaderFormat {
            get {
                return ResourceManager.GetString("Update_Text_PackageReadyHeaderFormat", resourceCulture);
            }
        }
        
        public static string Update_Text_PackageReadyPromptFormat {
            get {
                return ResourceManager.GetString("Update_Text_PackageReadyPromptFormat", resourceCulture);
            }
        }
        
        public static string UPGRADE_PRO_LICENSE_MENU_ITEM_TITLE {
            get {
                return ResourceManager.GetString("UPGRADE_PRO_LICENSE_MENU_ITEM_TITLE", resourceCulture);
            }
        }
        
        public static string UPLOAD_SPEED_STR {
            get {
                return ResourceManager.GetString("UPLOAD_SPEED_STR", resourceCulture);
            }
        }
        
        public static string USED_ANTENNAS_COUNT_TEMPLATE_WIN {
            get {
                return ResourceManager.GetString("USED_ANTENNAS_COUNT_TEMPLATE_WIN", resourceCulture);
            }
        }
        
        public static string VIEW_OPTIONS_MODE_NAME {
            get {
                return ResourceManager.GetString("VIEW_OPTIONS_MODE_NAME", resourceCulture);
            }
        }
        
        public static string VinylSiding {
            get {
                return ResourceManager.GetString("VinylSiding", resourceCulture);
            }
        }
        
        public static string VISUALIZATIONS_MODE_NAME {
            get {
                return ResourceManager.GetString("VISUALIZATIONS_MODE_NAME", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_APS_COUNT {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_APS_COUNT", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_DOWN_SPEED {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_DOWN_SPEED", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_FREQ_COV {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_FREQ_COV", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_IPERF_TCP_DOWN_SPEED {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_IPERF_TCP_DOWN_SPEED", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_IPERF_TCP_UPLOAD_SPEED {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_IPERF_TCP_UPLOAD_SPEED", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_IPERF_UDP_DOWN_SPEED {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_IPERF_UDP_DOWN_SPEED", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_IPERF_UDP_UPLOAD_SPEED {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_IPERF_UDP_UPLOAD_SPEED", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_NO_SELECTION {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_NO_SELECTION", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_NOISE {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_NOISE", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_PHY_MODE {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_PHY_MODE", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_RSSI {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_RSSI", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_RSSI_PLANNING {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_RSSI_PLANNING", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_RSSI_SECONDARY {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_RSSI_SECONDARY", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_SIR {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_SIR", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_SIR_PLANING {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_SIR_PLANING", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_SNR {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_SNR", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_TX_RATE {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_TX_RATE", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_UDP_JITTER {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_UDP_JITTER", resourceCulture);
            }
        }
        
        public static string VISUALIZE_HINT_UPLOAD_SPEED {
            get {
                return ResourceManager.GetString("VISUALIZE_HINT_UPLOAD_SPEED", resourceCulture);
            }
        }
        
        public static string VP_COL_BSSID {
            get {
                return ResourceManager.GetString("VP_COL_BSSID", resourceCulture);
            }
        }
        
        public static string VP_COL_CHANNEL {
            get {
                return ResourceManager.GetString("VP_COL_CHANNEL", resourceCulture);
            }
        }
        
        public static string VP_COL_MAX_DOWNLOAD {
            get {
                return ResourceManager.GetString("VP_COL_MAX_DOWNLOAD", resourceCulture);
            }
        }
        
        public static string VP_COL_MAX_IPERF_JITTER {
            get {
                return ResourceManager.GetString("VP_COL_MAX_IPERF_JITTER", resourceCulture);
            }
        }
        
        public static string VP_COL_MAX_IPERF_TCP_DOWNLOAD {
            get {
                return ResourceManager.GetString("VP_COL_MAX_IPERF_TCP_DOWNLOAD", resourceCulture);
            }
        }
        
        public static string VP_COL_MAX_IPERF_TCP_UPLOAD {
            get {
                return ResourceManager.GetString("VP_COL_MAX_IPERF_TCP_UPLOAD", resourceCulture);
            }
        }
        
        public static string VP_COL_MAX_IPERF_UDP_DOWNLOAD {
            get {
                return ResourceManager.GetString("VP_COL_MAX_IPERF_UDP_DOWNLOAD", resourceCulture);
            }
        }
        
        public static string VP_COL_MAX_IPERF_UDP_UPLOAD {
            get {
                return ResourceManager.GetString("VP_COL_MAX_IPERF_UDP_UPLOAD", resourceCulture);
            }
        }
        
        public static string VP_COL_MAX_RSSI {
            get {
                return ResourceManager.GetString("VP_COL_MAX_RSSI", resourceCulture);
            }
        }
        
        public static string VP_COL_MAX_SIR {
            get {
                return ResourceManager.GetString("VP_COL_MAX_SIR", resourceCulture);
            }
        }
        
        public static string VP_COL_MAX_SNR {
            get {
                return ResourceManager.GetString("VP_COL_MAX_SNR", resourceCulture);
            }
        }
        
        public static string VP_COL_PHY {
            get {
                return ResourceManager.GetString("VP_COL_PHY", resourceCulture);
            }
        }
        
        public static string VP_COL_SECURITY {
            get {
                return ResourceManager.GetString("VP_COL_SECURITY", resourceCulture);
            }
        }
        
        public static string VP_COL_VENDOR {
            get {
                return ResourceManager.GetString("VP_COL_VENDOR", resourceCulture);
            }
        }
        
        public static string VP_EXTERNAL_IMAGES {
            get {
                return ResourceManager.GetString("VP_EXTERNAL_IMAGES", resourceCulture);
            }
        }
        
        public static string VP_HEADER {
            get {
                return ResourceManager.GetString("VP_HEADER", resourceCulture);
            }
        }
        
        public static string VP_HEADER_SINGLE {
            get {
                return ResourceManager.GetString("VP_HEADER_SINGLE", resourceCulture);
            }
        }
    }
}
