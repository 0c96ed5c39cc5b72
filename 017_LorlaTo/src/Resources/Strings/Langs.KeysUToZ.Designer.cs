namespace LorlaTo.Resources.Strings {
    public partial class Langs {
        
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
        
        public static string VP_COL_SSID {
            get {
                return ResourceManager.GetString("VP_COL_SSID", resourceCulture);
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
        
        public static string Wait_Caption_AppUpdate {
            get {
                return ResourceManager.GetString("Wait_Caption_AppUpdate", resourceCulture);
            }
        }
        
        public static string Wait_Description_AppUpdateDownloadFormat {
            get {
                return ResourceManager.GetString("Wait_Description_AppUpdateDownloadFormat", resourceCulture);
            }
        }
        
        public static string Wait_Text_AdvancedExport {
            get {
                return ResourceManager.GetString("Wait_Text_AdvancedExport", resourceCulture);
            }
        }
        
        public static string Wait_Text_AdvancedExportProgressFormat {
            get {
                return ResourceManager.GetString("Wait_Text_AdvancedExportProgressFormat", resourceCulture);
            }
        }
        
        public static string Wait_Text_AppUpdateDownloadFormat {
            get {
                return ResourceManager.GetString("Wait_Text_AppUpdateDownloadFormat", resourceCulture);
            }
        }
        
        public static string Wait_Text_CheckingForUpdates {
            get {
                return ResourceManager.GetString("Wait_Text_CheckingForUpdates", resourceCulture);
            }
        }
        
        public static string Wait_Text_CreatingMergedProjectFormat {
            get {
                return ResourceManager.GetString("Wait_Text_CreatingMergedProjectFormat", resourceCulture);
            }
        }
        
        public static string Wait_Text_LoadingImage {
            get {
                return ResourceManager.GetString("Wait_Text_LoadingImage", resourceCulture);
            }
        }
        
        public static string Wait_Text_OpeningProject {
            get {
                return ResourceManager.GetString("Wait_Text_OpeningProject", resourceCulture);
            }
        }
        
        public static string Wait_Text_SavingProject {
            get {
                return ResourceManager.GetString("Wait_Text_SavingProject", resourceCulture);
            }
        }
        
        public static string Wait_Text_SavingZoneMap {
            get {
                return ResourceManager.GetString("Wait_Text_SavingZoneMap", resourceCulture);
            }
        }
        
        public static string WarehouseShelving {
            get {
                return ResourceManager.GetString("WarehouseShelving", resourceCulture);
            }
        }
        
        public static string WELCOME_WINDOW_BUTTON_START_TITLE {
            get {
                return ResourceManager.GetString("WELCOME_WINDOW_BUTTON_START_TITLE", resourceCulture);
            }
        }
        
        public static string WELCOME_WINDOW_EULA_STR {
            get {
                return ResourceManager.GetString("WELCOME_WINDOW_EULA_STR", resourceCulture);
            }
        }
        
        public static string WELCOME_WINDOW_EULA_TEMPLATE_STR_WIN {
            get {
                return ResourceManager.GetString("WELCOME_WINDOW_EULA_TEMPLATE_STR_WIN", resourceCulture);
            }
        }
        
        public static string WELCOME_WINDOW_PRIVACY_STR {
            get {
                return ResourceManager.GetString("WELCOME_WINDOW_PRIVACY_STR", resourceCulture);
            }
        }
        
        public static string WELCOME_WINDOW_SUBTITLE {
            get {
                return ResourceManager.GetString("WELCOME_WINDOW_SUBTITLE", resourceCulture);
            }
        }
        
        public static string WELCOME_WINDOW_TITLE {
            get {
                return ResourceManager.GetString("WELCOME_WINDOW_TITLE", resourceCulture);
            }
        }
        
        public static string Wood {
            get {
                return ResourceManager.GetString("Wood", resourceCulture);
            }
        }
        
        public static string ZONE_TYPE_OUTDOR_MEDIUM_HOUSING {
            get {
                return ResourceManager.GetString("ZONE_TYPE_OUTDOR_MEDIUM_HOUSING", resourceCulture);
            }
        }
        
        public static string ZONES_AND_SNAPSHOT_MODE_NAME {
            get {
                return ResourceManager.GetString("ZONES_AND_SNAPSHOT_MODE_NAME", resourceCulture);
            }
        }
        
        public static string ZOOM_POPUP_FIT {
            get {
                return ResourceManager.GetString("ZOOM_POPUP_FIT", resourceCulture);
            }
        }
        
        public static string ZP_COL_NAME {
            get {
                return ResourceManager.GetString("ZP_COL_NAME", resourceCulture);
            }
        }
    }
}
