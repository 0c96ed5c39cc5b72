namespace LorlaTo.Resources.Strings {
    using System;
    
    
    public partial class Langs {
        
        /// <summary>
        ///   Looks up a localized string similar to Export report.
        /// </summary>
        public static string EXPORT_REPORT_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_REPORT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select All.
        /// </summary>
        public static string EXPORT_SELECT_ALL_MENU_ITEM_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_SELECT_ALL_MENU_ITEM_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The resulting report will contain survey points with the current group selected, including details and visualizations.
        /// </summary>
        public static string EXPORT_SNAPSHOT_DESCRIPTION {
            get {
                return ResourceManager.GetString("EXPORT_SNAPSHOT_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only the visualizations.
        /// </summary>
        public static string EXPORT_SNAPSHOT_VISAUALIZATIONS {
            get {
                return ResourceManager.GetString("EXPORT_SNAPSHOT_VISAUALIZATIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start survey date and time.
        /// </summary>
        public static string EXPORT_START_DATE_STR {
            get {
                return ResourceManager.GetString("EXPORT_START_DATE_STR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By Survey point.
        /// </summary>
        public static string EXPORT_TITLE_PAGE_BY_SURVEYOR_WIN {
            get {
                return ResourceManager.GetString("EXPORT_TITLE_PAGE_BY_SURVEYOR_WIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Access point..
        /// </summary>
        public static string EXPORT_TITLE_PAGE_COLONTITLE_PREDICTIVE_STRING {
            get {
                return ResourceManager.GetString("EXPORT_TITLE_PAGE_COLONTITLE_PREDICTIVE_STRING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Survey path..
        /// </summary>
        public static string EXPORT_TITLE_PAGE_COLONTITLE_STRING {
            get {
                return ResourceManager.GetString("EXPORT_TITLE_PAGE_COLONTITLE_STRING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More information.
        /// </summary>
        public static string EXPORT_TITLE_PAGE_MORE_INFO_STRING {
            get {
                return ResourceManager.GetString("EXPORT_TITLE_PAGE_MORE_INFO_STRING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site.
        /// </summary>
        public static string EXPORT_TITLE_PAGE_SITE_STRING {
            get {
                return ResourceManager.GetString("EXPORT_TITLE_PAGE_SITE_STRING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only surveyed spots.
        /// </summary>
        public static string EXPORT_WINDOW_CHEBOX_ONLY_SURVEYED_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_WINDOW_CHEBOX_ONLY_SURVEYED_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export PDF report from LorlaTo measurements.
        /// </summary>
        public static string EXPORT_WINDOW_DESCRIPTION {
            get {
                return ResourceManager.GetString("EXPORT_WINDOW_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        public static string EXPORT_WINDOW_TITLE {
            get {
                return ResourceManager.GetString("EXPORT_WINDOW_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The resulting report will contain survey points and an overview heatmap of the current zone, including details and visualizations.
        /// </summary>
        public static string EXPORT_ZONE_DESCRIPTION {
            get {
                return ResourceManager.GetString("EXPORT_ZONE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size.
        /// </summary>
        public static string EXPORT_ZONE_MAP_SIZE {
            get {
                return ResourceManager.GetString("EXPORT_ZONE_MAP_SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ft..
        /// </summary>
        public static string FEETS_ABBREVATION_STRING {
            get {
                return ResourceManager.GetString("FEETS_ABBREVATION_STRING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to feet.
        /// </summary>
        public static string FEETS_UNIT_NAME {
            get {
                return ResourceManager.GetString("FEETS_UNIT_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fiber Cement Panels.
        /// </summary>
        public static string FiberCementPanels {
            get {
                return ResourceManager.GetString("FiberCementPanels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string FILTER_SECURITY_UNKNOWN {
            get {
                return ResourceManager.GetString("FILTER_SECURITY_UNKNOWN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Average.
        /// </summary>
        public static string FILTER_SIGNAL_AVERAGE {
            get {
                return ResourceManager.GetString("FILTER_SIGNAL_AVERAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Good.
        /// </summary>
        public static string FILTER_SIGNAL_GOOD {
            get {
                return ResourceManager.GetString("FILTER_SIGNAL_GOOD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Poor.
        /// </summary>
        public static string FILTER_SIGNAL_POOR {
            get {
                return ResourceManager.GetString("FILTER_SIGNAL_POOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strong.
        /// </summary>
        public static string FILTER_SIGNAL_STRONG {
            get {
                return ResourceManager.GetString("FILTER_SIGNAL_STRONG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weak.
        /// </summary>
        public static string FILTER_SIGNAL_WEAK {
            get {
                return ResourceManager.GetString("FILTER_SIGNAL_WEAK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Any.
        /// </summary>
        public static string FILTER_VALUE_ANY {
            get {
                return ResourceManager.GetString("FILTER_VALUE_ANY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear cached aliases.
        /// </summary>
        public static string FORDET_ALL_ALIASES_ALERT_TITLE {
            get {
                return ResourceManager.GetString("FORDET_ALL_ALIASES_ALERT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This action will remove all previously stored local device aliases. Are you sure you want to proceed?.
        /// </summary>
        public static string FORGET_ALL_ALIAS_WARNING_MESSAGE {
            get {
                return ResourceManager.GetString("FORGET_ALL_ALIAS_WARNING_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frequency.
        /// </summary>
        public static string FREQ_COLUMN_TOOLTIP {
            get {
                return ResourceManager.GetString("FREQ_COLUMN_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Laptop / Mobile information.
        /// </summary>
        public static string GET_INFO_PROJECT_MENU_TITLE {
            get {
                return ResourceManager.GetString("GET_INFO_PROJECT_MENU_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;GHz&quot;.
        /// </summary>
        public static string GHZ_DIM_STR {
            get {
                return ResourceManager.GetString("GHZ_DIM_STR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glass.
        /// </summary>
        public static string Glass {
            get {
                return ResourceManager.GetString("Glass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changing:.
        /// </summary>
        public static string GLOB_CHANGING_TIME {
            get {
                return ResourceManager.GetString("GLOB_CHANGING_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creation:.
        /// </summary>
        public static string GLOB_CREATION_TIME {
            get {
                return ResourceManager.GetString("GLOB_CREATION_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LorlaTo Project file.
        /// </summary>
        public static string Glob_DefaultFileFilterName {
            get {
                return ResourceManager.GetString("Glob_DefaultFileFilterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duration:.
        /// </summary>
        public static string GLOB_DURATION {
            get {
                return ResourceManager.GetString("GLOB_DURATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End:.
        /// </summary>
        public static string GLOB_END_TIME {
            get {
                return ResourceManager.GetString("GLOB_END_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to min.
        /// </summary>
        public static string GLOB_MINUTES {
            get {
                return ResourceManager.GetString("GLOB_MINUTES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project.
        /// </summary>
        public static string GLOB_PROJECT {
            get {
                return ResourceManager.GetString("GLOB_PROJECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Projects.
        /// </summary>
        public static string GLOB_PROJECTS {
            get {
                return ResourceManager.GetString("GLOB_PROJECTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network device.
        /// </summary>
        public static string GLOB_ROUTER {
            get {
                return ResourceManager.GetString("GLOB_ROUTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network devices.
        /// </summary>
        public static string GLOB_ROUTERS {
            get {
                return ResourceManager.GetString("GLOB_ROUTERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Survey point.
        /// </summary>
        public static string GLOB_SAMPLING_POINT {
            get {
                return ResourceManager.GetString("GLOB_SAMPLING_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Survey points.
        /// </summary>
        public static string GLOB_SAMPLING_POINTS {
            get {
                return ResourceManager.GetString("GLOB_SAMPLING_POINTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site.
        /// </summary>
        public static string GLOB_SITE {
            get {
                return ResourceManager.GetString("GLOB_SITE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        public static string GLOB_SNAPSHOT {
            get {
                return ResourceManager.GetString("GLOB_SNAPSHOT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Groups.
        /// </summary>
        public static string GLOB_SNAPSHOTS {
            get {
                return ResourceManager.GetString("GLOB_SNAPSHOTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zone.
        /// </summary>
        public static string GLOB_ZONE {
            get {
                return ResourceManager.GetString("GLOB_ZONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zones.
        /// </summary>
        public static string GLOB_ZONES {
            get {
                return ResourceManager.GetString("GLOB_ZONES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SSID.
        /// </summary>
        public static string GP_COL_ID {
            get {
                return ResourceManager.GetString("GP_COL_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Access points.
        /// </summary>
        public static string GP_COL_ROUTERS {
            get {
                return ResourceManager.GetString("GP_COL_ROUTERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Survey points.
        /// </summary>
        public static string GP_DATAPOINTS {
            get {
                return ResourceManager.GetString("GP_DATAPOINTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string GP_DESCRIPTION {
            get {
                return ResourceManager.GetString("GP_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By Survey point.
        /// </summary>
        public static string GP_SURVEYOR {
            get {
                return ResourceManager.GetString("GP_SURVEYOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zones.
        /// </summary>
        public static string GP_ZONES {
            get {
                return ResourceManager.GetString("GP_ZONES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graph.
        /// </summary>
        public static string GRAPH_COLUMN_TOOLTIP {
            get {
                return ResourceManager.GetString("GRAPH_COLUMN_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group by custom category.
        /// </summary>
        public static string GROUP_BY_CUSTOM_ITEM_TITLE {
            get {
                return ResourceManager.GetString("GROUP_BY_CUSTOM_ITEM_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply to All Zones.
        /// </summary>
        public static string HeatmapSettings_ApplyToAll {
            get {
                return ResourceManager.GetString("HeatmapSettings_ApplyToAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hidden SSID.
        /// </summary>
        public static string HIDDEN_NETWORK_SSID_STR {
            get {
                return ResourceManager.GetString("HIDDEN_NETWORK_SSID_STR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Return to basic view.
        /// </summary>
        public static string HIDE_DETAILED_SWITCH_MENU_ITEM {
            get {
                return ResourceManager.GetString("HIDE_DETAILED_SWITCH_MENU_ITEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More information.
        /// </summary>
        public static string HINT_LINK_TITLE {
            get {
                return ResourceManager.GetString("HINT_LINK_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to add access points.
        /// </summary>
        public static string HINT_PLANNING_ADD_ROUTER {
            get {
                return ResourceManager.GetString("HINT_PLANNING_ADD_ROUTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How to scan.
        /// </summary>
        public static string HINT_SURVEY_SCAN {
            get {
                return ResourceManager.GetString("HINT_SURVEY_SCAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open link...
        /// </summary>
        public static string HTTP_TEST_SETTINGS_ALERT_TITLE {
            get {
                return ResourceManager.GetString("HTTP_TEST_SETTINGS_ALERT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Antenna import failed. Please check that your .ced file contains valid XML.
        /// </summary>
        public static string IMPORT_ANTENNA_ERROR {
            get {
                return ResourceManager.GetString("IMPORT_ANTENNA_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Universal access point preset import failed. Please check that your .zip file contains valid .atpj file.
        /// </summary>
        public static string IMPORT_AP_PRESET_ERROR {
            get {
                return ResourceManager.GetString("IMPORT_AP_PRESET_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Aliases from project.
        /// </summary>
        public static string IMPORT_PROJECT_ALIASES_MENU_STR {
            get {
                return ResourceManager.GetString("IMPORT_PROJECT_ALIASES_MENU_STR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imported from .CED.
        /// </summary>
        public static string IMPORTED_ANTENNAS_GROUP_NAME {
            get {
                return ResourceManager.GetString("IMPORTED_ANTENNAS_GROUP_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invert selection.
        /// </summary>
        public static string INVERT_SELECTION_MENU_ITEM_TITLE {
            get {
                return ResourceManager.GetString("INVERT_SELECTION_MENU_ITEM_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Buffer size (MBytes):.
        /// </summary>
        public static string IPERF_BUFFER_SIZE_TITLE {
            get {
                return ResourceManager.GetString("IPERF_BUFFER_SIZE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The common reasons of it are that port {0} is blocked by your firewall (TCP) or access point (TCP and UDP), the test server is not running, network is overloaded, or its driver or hardware does not support the required test configuration. Try retrying or contacting our support.
        ///
        ///Diagnostics: {1}.
        /// </summary>
        public static string IPERF_ERR_MESSAGE_STR_WIN {
            get {
                return ResourceManager.GetString("IPERF_ERR_MESSAGE_STR_WIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Streams&apos; count:.
        /// </summary>
        public static string IPERF_STREAMS_TITLE {
            get {
                return ResourceManager.GetString("IPERF_STREAMS_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TCP download.
        /// </summary>
        public static string IPERF_TCP_DOWN_NAME {
            get {
                return ResourceManager.GetString("IPERF_TCP_DOWN_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TCP Test download speed, Mbps.
        /// </summary>
        public static string IPERF_TCP_DOWNLOAS_SPEED_STR {
            get {
                return ResourceManager.GetString("IPERF_TCP_DOWNLOAS_SPEED_STR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TCP upload.
        /// </summary>
        public static string IPERF_TCP_UP_NAME {
            get {
                return ResourceManager.GetString("IPERF_TCP_UP_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TCP Test upload speed, Mbps.
        /// </summary>
        public static string IPERF_TCP_UPLOAD_SPEED_STR {
            get {
                return ResourceManager.GetString("IPERF_TCP_UPLOAD_SPEED_STR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TCP Throughput bandwidth download test on port {0} (Mbps).
        /// </summary>
        public static string IPERF_TEST_SETTINGS_ALERT_TEST_DONE_OK {
            get {
                return ResourceManager.GetString("IPERF_TEST_SETTINGS_ALERT_TEST_DONE_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Speed Test...
        /// </summary>
        public static string IPERF_TEST_SETTINGS_ALERT_TITLE {
            get {
                return ResourceManager.GetString("IPERF_TEST_SETTINGS_ALERT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wait till iPerf test will be done.
        /// </summary>
        public static string IPERF_TEST_SETTINGS_ALERT_WAIT_TESTING {
            get {
                return ResourceManager.GetString("IPERF_TEST_SETTINGS_ALERT_WAIT_TESTING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UDP download.
        /// </summary>
        public static string IPERF_UDP_DOWN_NAME {
            get {
                return ResourceManager.GetString("IPERF_UDP_DOWN_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UDP Test download speed, Mbps.
        /// </summary>
        public static string IPERF_UDP_DOWNLOAS_SPEED_STR {
            get {
                return ResourceManager.GetString("IPERF_UDP_DOWNLOAS_SPEED_STR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jitter for UDP Test, ms.
        /// </summary>
        public static string IPERF_UDP_JITTER_STR {
            get {
                return ResourceManager.GetString("IPERF_UDP_JITTER_STR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UDP upload.
        /// </summary>
        public static string IPERF_UDP_UP_NAME {
            get {
                return ResourceManager.GetString("IPERF_UDP_UP_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UDP Test upload speed, Mbps.
        /// </summary>
        public static string IPERF_UDP_UPLOAD_SPEED_STR {
            get {
                return ResourceManager.GetString("IPERF_UDP_UPLOAD_SPEED_STR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Iron.
        /// </summary>
        public static string Iron {
            get {
                return ResourceManager.GetString("Iron", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;kB&quot;.
        /// </summary>
        public static string KB_DIM_STR {
            get {
                return ResourceManager.GetString("KB_DIM_STR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Seen.
        /// </summary>
        public static string LAST_SEEN_COLUMN_TITLE {
            get {
                return ResourceManager.GetString("LAST_SEEN_COLUMN_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Level {0}.
        /// </summary>
        public static string LevelNameDefault {
            get {
                return ResourceManager.GetString("LevelNameDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Free limit of access points scanned was reached. Upgrade to enjoy unlimited access point discovery and scan speed..
        /// </summary>
        public static string LICENCE_OVER_ALERT_MESSAGE {
            get {
                return ResourceManager.GetString("LICENCE_OVER_ALERT_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Free trial.
        /// </summary>
        public static string LICENCE_OVER_ALERT_TITLE {
            get {
                return ResourceManager.GetString("LICENCE_OVER_ALERT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optimize your network together with the experts from our team.
        /// </summary>
        public static string LicenceWindow_Enterprise_Collaboration_Subtitle {
            get {
                return ResourceManager.GetString("LicenceWindow_Enterprise_Collaboration_Subtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collaboration on demand.
        /// </summary>
        public static string LicenceWindow_Enterprise_Collaboration_Title {
            get {
                return ResourceManager.GetString("LicenceWindow_Enterprise_Collaboration_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Get great benefits as a large business or a group of 10+ licenses.
        /// </summary>
        public static string LicenceWindow_Enterprise_Discount_Subtitle {
            get {
                return ResourceManager.GetString("LicenceWindow_Enterprise_Discount_Subtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discounts for enterprise users.
        /// </summary>
        public static string LicenceWindow_Enterprise_Discount_Title {
            get {
                return ResourceManager.GetString("LicenceWindow_Enterprise_Discount_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work without limitations to any of your wireless networks.
        /// </summary>
        public static string LicenceWindow_Enterprise_Limits_Subtitle {
            get {
                return ResourceManager.GetString("LicenceWindow_Enterprise_Limits_Subtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlimited number of access points.
        /// </summary>
        public static string LicenceWindow_Enterprise_Limits_Title {
            get {
                return ResourceManager.GetString("LicenceWindow_Enterprise_Limits_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Share access to projects with your team and work as one.
        /// </summary>
        public static string LicenceWindow_Enterprise_Team_Subtitle {
            get {
                return ResourceManager.GetString("LicenceWindow_Enterprise_Team_Subtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Team collaboration.
        /// </summary>
        public static string LicenceWindow_Enterprise_Team_Title {
            get {
                return ResourceManager.GetString("LicenceWindow_Enterprise_Team_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upgrade Now.
        /// </summary>
        public static string LicenceWindow_Enterprise_Upgrade_Button {
            get {
                return ResourceManager.GetString("LicenceWindow_Enterprise_Upgrade_Button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not found.
        /// </summary>
        public static string Main_MenuItem_AdapterNotFound {
            get {
                return ResourceManager.GetString("Main_MenuItem_AdapterNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Help.
        /// </summary>
        public static string Main_MenuItem_Help {
            get {
                return ResourceManager.GetString("Main_MenuItem_Help", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quit.
        /// </summary>
        public static string Main_MenuItem_Quit {
            get {
                return ResourceManager.GetString("Main_MenuItem_Quit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gives you an overview of the wireless networks&apos; signal strength and normal channel distribution.
        /// </summary>
        public static string Main_RadioButton_DiscoverDescription {
            get {
                return ResourceManager.GetString("Main_RadioButton_DiscoverDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shows modeled signal strength and tip guidelines for installing additional access points..
        /// </summary>
        public static string Main_RadioButton_PlanningDescription {
            get {
                return ResourceManager.GetString("Main_RadioButton_PlanningDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gives you a heatmap of the access points received signal level and survey quality with measurements taken with a live tracking..
        /// </summary>
        public static string Main_RadioButton_SurveyDescription {
            get {
                return ResourceManager.GetString("Main_RadioButton_SurveyDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network adapter.
        /// </summary>
        public static string Main_TopMenu_Adapters {
            get {
                return ResourceManager.GetString("Main_TopMenu_Adapters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write as preferred .npr file.
        /// </summary>
        public static string MAKE_FAVORITE_PROJECT_MENU_TITLE {
            get {
                return ResourceManager.GetString("MAKE_FAVORITE_PROJECT_MENU_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drawing Type.
        /// </summary>
        public static string MAP_TYPE_TITLE_DRAW {
            get {
                return ResourceManager.GetString("MAP_TYPE_TITLE_DRAW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max..
        /// </summary>
        public static string MAX_COLUMN_TITLE {
            get {
                return ResourceManager.GetString("MAX_COLUMN_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum.
        /// </summary>
        public static string MAX_COLUMN_TOOLTIP {
            get {
                return ResourceManager.GetString("MAX_COLUMN_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max download Speed: {0}.
        /// </summary>
        public static string MAX_DOWN_SPEED_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MAX_DOWN_SPEED_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max download (Mbps): {0}.
        /// </summary>
        public static string MAX_IPERF_TCP_DOWN_SPEED_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MAX_IPERF_TCP_DOWN_SPEED_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max upload (Mbps): {0}.
        /// </summary>
        public static string MAX_IPERF_TCP_UP_SPEED_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MAX_IPERF_TCP_UP_SPEED_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max download (Mbps): {0}.
        /// </summary>
        public static string MAX_IPERF_UDP_DOWN_SPEED_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MAX_IPERF_UDP_DOWN_SPEED_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max Jitter, ms.
        /// </summary>
        public static string MAX_IPERF_UDP_JITTER_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("MAX_IPERF_UDP_JITTER_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max: Jitter: {0}.
        /// </summary>
        public static string MAX_IPERF_UDP_JITTER_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MAX_IPERF_UDP_JITTER_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max: Jitter, ms: {0}.
        /// </summary>
        public static string MAX_IPERF_UDP_UP_SPEED_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MAX_IPERF_UDP_UP_SPEED_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max, dBm.
        /// </summary>
        public static string MAX_NOISE_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("MAX_NOISE_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max. noise, dBm:{0}.
        /// </summary>
        public static string MAX_NOISE_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MAX_NOISE_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max, %.
        /// </summary>
        public static string MAX_SECONDARY_SIGNAL_CAPTION_PDF {
            get {
                return ResourceManager.GetString("MAX_SECONDARY_SIGNAL_CAPTION_PDF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max. Secondary signal, %: {0}.
        /// </summary>
        public static string MAX_SECONDARY_SIGNAL_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MAX_SECONDARY_SIGNAL_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max, dBm.
        /// </summary>
        public static string MAX_SIR_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("MAX_SIR_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max SIR, dBm: {0}.
        /// </summary>
        public static string MAX_SIR_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MAX_SIR_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max, dBm.
        /// </summary>
        public static string MAX_SNR_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("MAX_SNR_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max SNR, dBm: {0}.
        /// </summary>
        public static string MAX_SNR_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MAX_SNR_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max, Mbps.
        /// </summary>
        public static string MAX_TX_RATE_VALUE_CAPTION_PDF {
            get {
                return ResourceManager.GetString("MAX_TX_RATE_VALUE_CAPTION_PDF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max. TX Rate, Mbps: {0}.
        /// </summary>
        public static string MAX_TX_RATE_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MAX_TX_RATE_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max upload speed: {0}.
        /// </summary>
        public static string MAX_UP_SPEED_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MAX_UP_SPEED_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max: {0}.
        /// </summary>
        public static string MAX_VALUE_CAPTION_TEMPLATE {
            get {
                return ResourceManager.GetString("MAX_VALUE_CAPTION_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mbps.
        /// </summary>
        public static string MBPS_STR {
            get {
                return ResourceManager.GetString("MBPS_STR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Channel width.
        /// </summary>
        public static string MENU_DISCOVER_FILTER_TYPE_CHANNEL_WIDTH {
            get {
                return ResourceManager.GetString("MENU_DISCOVER_FILTER_TYPE_CHANNEL_WIDTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mode.
        /// </summary>
        public static string MENU_DISCOVER_FILTER_TYPE_MODE {
            get {
                return ResourceManager.GetString("MENU_DISCOVER_FILTER_TYPE_MODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set SSID name alias.
        /// </summary>
        public static string MENU_ITEM_ADD_ALIAS_TITLE {
            get {
                return ResourceManager.GetString("MENU_ITEM_ADD_ALIAS_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add network device.
        /// </summary>
        public static string MENU_ITEM_ADD_ROUTER {
            get {
                return ResourceManager.GetString("MENU_ITEM_ADD_ROUTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add group.
        /// </summary>
        public static string MENU_ITEM_ADD_SNAPHOT_TITLE {
            get {
                return ResourceManager.GetString("MENU_ITEM_ADD_SNAPHOT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add zone.
        /// </summary>
        public static string MENU_ITEM_ADD_ZONE_TITLE {
            get {
                return ResourceManager.GetString("MENU_ITEM_ADD_ZONE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string MENU_ITEM_CANCEL_SCAN {
            get {
                return ResourceManager.GetString("MENU_ITEM_CANCEL_SCAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy group name.
        /// </summary>
        public static string MENU_ITEM_COPY_GROUP_NAME {
            get {
                return ResourceManager.GetString("MENU_ITEM_COPY_GROUP_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy name and MAC.
        /// </summary>
        public static string MENU_ITEM_COPY_NET_NAME_AND_MAC {
            get {
                return ResourceManager.GetString("MENU_ITEM_COPY_NET_NAME_AND_MAC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy network device name.
        /// </summary>
        public static string MENU_ITEM_COPY_ROUTER_NAME {
            get {
                return ResourceManager.GetString("MENU_ITEM_COPY_ROUTER_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show details.
        /// </summary>
        public static string MENU_ITEM_DISCOVER_SHOW_DETAILS {
            get {
                return ResourceManager.GetString("MENU_ITEM_DISCOVER_SHOW_DETAILS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate.
        /// </summary>
        public static string MENU_ITEM_DUPLICATE_TITLE {
            get {
                return ResourceManager.GetString("MENU_ITEM_DUPLICATE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        public static string MENU_ITEM_EDIT {
            get {
                return ResourceManager.GetString("MENU_ITEM_EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit name alias.
        /// </summary>
        public static string MENU_ITEM_EDIT_AP_ALIAS {
            get {
                return ResourceManager.GetString("MENU_ITEM_EDIT_AP_ALIAS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy.
        /// </summary>
        public static string MENU_ITEM_EDIT_COPY {
            get {
                return ResourceManager.GetString("MENU_ITEM_EDIT_COPY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string MENU_ITEM_EDIT_DELETE {
            get {
                return ResourceManager.GetString("MENU_ITEM_EDIT_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paste.
        /// </summary>
        public static string MENU_ITEM_EDIT_PASTE {
            get {
                return ResourceManager.GetString("MENU_ITEM_EDIT_PASTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit network device.
        /// </summary>
        public static string MENU_ITEM_EDIT_ROUTER {
            get {
                return ResourceManager.GetString("MENU_ITEM_EDIT_ROUTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide hint.
        /// </summary>
        public static string MENU_ITEM_HIDE_HINT {
            get {
                return ResourceManager.GetString("MENU_ITEM_HIDE_HINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge with another group.
        /// </summary>
        public static string MENU_ITEM_MERGE_SNAPHOTS_TITLE {
            get {
                return ResourceManager.GetString("MENU_ITEM_MERGE_SNAPHOTS_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move to another group&apos;s zone.
        /// </summary>
        public static string MENU_ITEM_MOVE_SELECTED_TO_GROUP_TITLE {
            get {
                return ResourceManager.GetString("MENU_ITEM_MOVE_SELECTED_TO_GROUP_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move to this group’s zone.
        /// </summary>
        public static string MENU_ITEM_MOVE_SELECTED_TO_THIS_GROUP_TITLE {
            get {
                return ResourceManager.GetString("MENU_ITEM_MOVE_SELECTED_TO_THIS_GROUP_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove this custom group.
        /// </summary>
        public static string MENU_ITEM_REMOVE_CUSTOM_GROUP_TITLE {
            get {
                return ResourceManager.GetString("MENU_ITEM_REMOVE_CUSTOM_GROUP_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename this custom group.
        /// </summary>
        public static string MENU_ITEM_RENAME_CUSTOM_GROUP_TITLE {
            get {
                return ResourceManager.GetString("MENU_ITEM_RENAME_CUSTOM_GROUP_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename.
        /// </summary>
        public static string MENU_ITEM_RENAME_TITLE {
            get {
                return ResourceManager.GetString("MENU_ITEM_RENAME_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scan now.
        /// </summary>
        public static string MENU_ITEM_SCAN {
            get {
                return ResourceManager.GetString("MENU_ITEM_SCAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show hint.
        /// </summary>
        public static string MENU_ITEM_SHOW_HINT {
            get {
                return ResourceManager.GetString("MENU_ITEM_SHOW_HINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add group.
        /// </summary>
        public static string MENU_ITEM_SURVEY_ADD_GROUP {
            get {
                return ResourceManager.GetString("MENU_ITEM_SURVEY_ADD_GROUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply Aliases.
        /// </summary>
        public static string MENU_ITEM_SURVEY_PROJECT_APPLY_ALIASES {
            get {
                return ResourceManager.GetString("MENU_ITEM_SURVEY_PROJECT_APPLY_ALIASES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Crop Area.
        /// </summary>
        public static string MENU_ITEM_SURVEY_TOGGLE_EDIT_CROP_AREA {
            get {
                return ResourceManager.GetString("MENU_ITEM_SURVEY_TOGGLE_EDIT_CROP_AREA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show path.
        /// </summary>
        public static string MENU_ITEM_SURVEY_TOGGLE_PATH {
            get {
                return ResourceManager.GetString("MENU_ITEM_SURVEY_TOGGLE_PATH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show detailed.
        /// </summary>
        public static string MENU_ITEM_SURVEY_TOGGLE_SAMPLING_POINTS_DETAILED {
            get {
                return ResourceManager.GetString("MENU_ITEM_SURVEY_TOGGLE_SAMPLING_POINTS_DETAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show simple.
        /// </summary>
        public static string MENU_ITEM_SURVEY_TOGGLE_SAMPLING_POINTS_SIMPLE {
            get {
                return ResourceManager.GetString("MENU_ITEM_SURVEY_TOGGLE_SAMPLING_POINTS_SIMPLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export project to .NSS file.
        /// </summary>
        public static string MENU_PROJECT_EXPORT_TITLE {
            get {
                return ResourceManager.GetString("MENU_PROJECT_EXPORT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import project from .NSS file.
        /// </summary>
        public static string MENU_PROJECT_IMPORT_TITLE {
            get {
                return ResourceManager.GetString("MENU_PROJECT_IMPORT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Building.
        /// </summary>
        public static string MenuItem_AddBuilding {
            get {
                return ResourceManager.GetString("MenuItem_AddBuilding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Existing Zones....
        /// </summary>
        public static string MenuItem_AddExistingZonesToBuilding {
            get {
                return ResourceManager.GetString("MenuItem_AddExistingZonesToBuilding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Level.
        /// </summary>
        public static string MenuItem_AddLevel {
            get {
                return ResourceManager.GetString("MenuItem_AddLevel", resourceCulture);
            }
        }
    }
}
