namespace LorlaTo.Resources.Strings {
    // Ýòîò êëàññ ñãåíåðèðîâàí àâòîìàòè÷åñêè êëàññîì StronglyTypedResourceBuilder
    // ñ ïîìîùüþ òàêèõ èíñòðóìåíòîâ, êàê ResGen èëè Visual Studio.
    // ×òîáû äîáàâèòü èëè óäàëèòü ÷ëåí, îòðåäàêòèðóéòå ôàéë .ResX è çàïóñòèòå ResGen
    // ñíîâà ñ îïöèåé /str èëè ïåðåñîçäàéòå ïðîåêò VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    public partial class Langs {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Langs() {
        }
        
        /// <summary>
        ///   Âîçâðàùàåò êýøèðîâàííûé ýêçåìïëÿð ResourceManager, èñïîëüçóåìûé ýòèì êëàññîì.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorlaTo.Resources.Strings.Langs", typeof(Langs).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Ïåðåîïðåäåëÿåò ñâîéñòâî CurrentUICulture òåêóùåãî ïîòîêà äëÿ âñåõ
        ///   ïîèñêîâ ðåñóðñîâ ñ ïîìîùüþ ýòîãî êëàññà ðåñóðñà.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string About_Caption {
            get {
                return ResourceManager.GetString("About_Caption", resourceCulture);
            }
        }
        
        public static string ABOUT_EXPIRED_24_H {
            get {
                return ResourceManager.GetString("ABOUT_EXPIRED_24_H", resourceCulture);
            }
        }
        
        public static string About_Text_CopyrightsFormat {
            get {
                return ResourceManager.GetString("About_Text_CopyrightsFormat", resourceCulture);
            }
        }
        
        public static string About_Text_LicenseDaysLimitFormat {
            get {
                return ResourceManager.GetString("About_Text_LicenseDaysLimitFormat", resourceCulture);
            }
        }
        
        public static string About_Text_VersionFormat {
            get {
                return ResourceManager.GetString("About_Text_VersionFormat", resourceCulture);
            }
        }
        
        public static string ABOUT_VISIT_SITE_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("ABOUT_VISIT_SITE_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static string ACTIVATE_SNAPSHOT_MENU_TITLE {
            get {
                return ResourceManager.GetString("ACTIVATE_SNAPSHOT_MENU_TITLE", resourceCulture);
            }
        }
        
        public static string Activation_Button_ResetActivations {
            get {
                return ResourceManager.GetString("Activation_Button_ResetActivations", resourceCulture);
            }
        }
        
        public static string Activation_Button_Upgrade {
            get {
                return ResourceManager.GetString("Activation_Button_Upgrade", resourceCulture);
            }
        }
        
        public static string Activation_Caption {
            get {
                return ResourceManager.GetString("Activation_Caption", resourceCulture);
            }
        }
        
        public static string Activation_Text_ActivationCodeDescription {
            get {
                return ResourceManager.GetString("Activation_Text_ActivationCodeDescription", resourceCulture);
            }
        }
        
        public static string Activation_Text_EnterActivationCode {
            get {
                return ResourceManager.GetString("Activation_Text_EnterActivationCode", resourceCulture);
            }
        }
        
        public static string Activation_Text_OfflineHeader {
            get {
                return ResourceManager.GetString("Activation_Text_OfflineHeader", resourceCulture);
            }
        }
        
        public static string Activation_Text_OfflineManualFormat {
            get {
                return ResourceManager.GetString("Activation_Text_OfflineManualFormat", resourceCulture);
            }
        }
        
        public static string ACTIVATION_WINDOW_ACTIVATE_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("ACTIVATION_WINDOW_ACTIVATE_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static string ActivationSuccess_Text_DescriptionEnterprise {
            get {
                return ResourceManager.GetString("ActivationSuccess_Text_DescriptionEnterprise", resourceCulture);
            }
        }
        
        public static string ActivationSuccess_Text_DescriptionHome {
            get {
                return ResourceManager.GetString("ActivationSuccess_Text_DescriptionHome", resourceCulture);
            }
        }
        
        public static string ActivationSuccess_Text_DescriptionPro {
            get {
                return ResourceManager.GetString("ActivationSuccess_Text_DescriptionPro", resourceCulture);
            }
        }
        
        public static string ActivationSuccess_Text_Header {
            get {
                return ResourceManager.GetString("ActivationSuccess_Text_Header", resourceCulture);
            }
        }
        
        public static string ActivationSuccess_Text_MessageFormat {
            get {
                return ResourceManager.GetString("ActivationSuccess_Text_MessageFormat", resourceCulture);
            }
        }
        
        public static string ActivationSuccess_Text_SeeMore_URL_Text {
            get {
                return ResourceManager.GetString("ActivationSuccess_Text_SeeMore_URL_Text", resourceCulture);
            }
        }
        
        public static string ACTIVE_SCAN_CONFIGURE_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("ACTIVE_SCAN_CONFIGURE_BUTTON_TITLE", resourceCulture);
            }
        }
        
        public static string ACTIVE_SCAN_DISABLED {
            get {
                return ResourceManager.GetString("ACTIVE_SCAN_DISABLED", resourceCulture);
            }
        }
        
        public static string ACTIVE_SCAN_DISABLED_ALERT_MESSAGE {
            get {
                return ResourceManager.GetString("ACTIVE_SCAN_DISABLED_ALERT_MESSAGE", resourceCulture);
            }
        }
        
        public static string ACTIVE_SCAN_DISABLED_ALERT_TITLE {
            get {
                return ResourceManager.GetString("ACTIVE_SCAN_DISABLED_ALERT_TITLE", resourceCulture);
            }
        }
        
        public static string ACTIVE_SCAN_ENABLE_CONNECTED {
            get {
                return ResourceManager.GetString("ACTIVE_SCAN_ENABLE_CONNECTED", resourceCulture);
            }
        }
        
        public static string ACTIVE_SCAN_ENABLE_SELECTED {
            get {
                return ResourceManager.GetString("ACTIVE_SCAN_ENABLE_SELECTED", resourceCulture);
            }
        }
        
        public static string ACTIVE_SCAN_NETWORKS_SELECT_WINDOW_TITLE {
            get {
                return ResourceManager.GetString("ACTIVE_SCAN_NETWORKS_SELECT_WINDOW_TITLE", resourceCulture);
            }
        }
        
        public static string ACTIVE_SCAN_POPUP_PREFIX {
            get {
                return ResourceManager.GetString("ACTIVE_SCAN_POPUP_PREFIX", resourceCulture);
            }
        }
        
        public static string ActSel_Caption {
            get {
                return ResourceManager.GetString("ActSel_Caption", resourceCulture);
            }
        }
        
        public static string ADVANCED_EXPORT_BUILDING_TITLE {
            get {
                return ResourceManager.GetString("ADVANCED_EXPORT_BUILDING_TITLE", resourceCulture);
            }
        }
        
        public static string ADVANCED_EXPORT_CONTENTS_TITLE {
            get {
                return ResourceManager.GetString("ADVANCED_EXPORT_CONTENTS_TITLE", resourceCulture);
            }
        }
        
        public static string ADVANCED_EXPORT_LEVEL_TITLE {
            get {
                return ResourceManager.GetString("ADVANCED_EXPORT_LEVEL_TITLE", resourceCulture);
            }
        }
        
        public static string ADVANCED_EXPORT_OPTIONS_APS_INDICATOR {
            get {
                return ResourceManager.GetString("ADVANCED_EXPORT_OPTIONS_APS_INDICATOR", resourceCulture);
            }
        }
        
        public static string ADVANCED_EXPORT_OPTIONS_APS_LIST_CHECKBOX {
            get {
                return ResourceManager.GetString("ADVANCED_EXPORT_OPTIONS_APS_LIST_CHECKBOX", resourceCulture);
            }
        }
        
        public static string ADVANCED_EXPORT_OPTIONS_APS_SECTION {
            get {
                return ResourceManager.GetString("ADVANCED_EXPORT_OPTIONS_APS_SECTION", resourceCulture);
            }
        }
        
        public static string ADVANCED_EXPORT_OPTIONS_GENERAL {
            get {
                return ResourceManager.GetString("ADVANCED_EXPORT_OPTIONS_GENERAL", resourceCulture);
            }
        }
        
        public static string ADVANCED_EXPORT_OPTIONS_TITLE_PAGE_CHECKBOX {
            get {
                return ResourceManager.GetString("ADVANCED_EXPORT_OPTIONS_TITLE_PAGE_CHECKBOX", resourceCulture);
            }
        }
        
        public static string ADVANCED_EXPORT_PROJECT_TITLE {
            get {
                return ResourceManager.GetString("ADVANCED_EXPORT_PROJECT_TITLE", resourceCulture);
            }
        }
        
        public static string ADVANCED_EXPORT_WINDOW_TITLES_COMPANY {
            get {
                return ResourceManager.GetString("ADVANCED_EXPORT_WINDOW_TITLES_COMPANY", resourceCulture);
            }
        }
        
        public static string ADVANCED_EXPORT_WINDOW_TITLES_DATE {
            get {
                return ResourceManager.GetString("ADVANCED_EXPORT_WINDOW_TITLES_DATE", resourceCulture);
            }
        }
        
        public static string ADVANCED_EXPORT_WINDOW_TITLES_LOGO {
            get {
                return ResourceManager.GetString("ADVANCED_EXPORT_WINDOW_TITLES_LOGO", resourceCulture);
            }
        }
        
        public static string ADVANCED_EXPORT_ZONE_TITLE {
            get {
                return ResourceManager.GetString("ADVANCED_EXPORT_ZONE_TITLE", resourceCulture);
            }
        }
        
        public static string Alert_ActivationSubExpired {
            get {
                return ResourceManager.GetString("Alert_ActivationSubExpired", resourceCulture);
            }
        }
        
        public static string Alert_ActivationSubNotStarted {
            get {
                return ResourceManager.GetString("Alert_ActivationSubNotStarted", resourceCulture);
            }
        }
        
        public static string Alert_ActivationSubPastDue {
            get {
                return ResourceManager.GetString("Alert_ActivationSubPastDue", resourceCulture);
            }
        }
        
        public static string Alert_ActivationSubPaused {
            get {
                return ResourceManager.GetString("Alert_ActivationSubPaused", resourceCulture);
            }
        }
        
        public static string Alert_AlignLevelsChange {
            get {
                return ResourceManager.GetString("Alert_AlignLevelsChange", resourceCulture);
            }
        }
        
        public static string Alert_AntennaSavingFailed {
            get {
                return ResourceManager.GetString("Alert_AntennaSavingFailed", resourceCulture);
            }
        }
        
        public static string Alert_ChangeRouterHeight {
            get {
                return ResourceManager.GetString("Alert_ChangeRouterHeight", resourceCulture);
            }
        }
        
        public static string Alert_ChangeZoneHeight {
            get {
                return ResourceManager.GetString("Alert_ChangeZoneHeight", resourceCulture);
            }
        }
        
        public static string Alert_DeleteBuilding {
            get {
                return ResourceManager.GetString("Alert_DeleteBuilding", resourceCulture);
            }
        }
        
        public static string Alert_DeleteBuildingSub {
            get {
                return ResourceManager.GetString("Alert_DeleteBuildingSub", resourceCulture);
            }
        }
        
        public static string Alert_DeleteFloor {
            get {
                return ResourceManager.GetString("Alert_DeleteFloor", resourceCulture);
            }
        }
        
        public static string Alert_DeleteFloorSub {
            get {
                return ResourceManager.GetString("Alert_DeleteFloorSub", resourceCulture);
            }
        }
        
        public static string Alert_DeleteZonesMore {
            get {
                return ResourceManager.GetString("Alert_DeleteZonesMore", resourceCulture);
            }
        }
        
        public static string Alert_Error_DigitalSignatureNotFoundFormat {
            get {
                return ResourceManager.GetString("Alert_Error_DigitalSignatureNotFoundFormat", resourceCulture);
            }
        }
        
        public static string Alert_Error_ExportingFailed {
            get {
                return ResourceManager.GetString("Alert_Error_ExportingFailed", resourceCulture);
            }
        }
        
        public static string Alert_ExitFloorCutouts {
            get {
                return ResourceManager.GetString("Alert_ExitFloorCutouts", resourceCulture);
            }
        }
        
        public static string Alert_HeatmapsForBuildingBlockedInfo {
            get {
                return ResourceManager.GetString("Alert_HeatmapsForBuildingBlockedInfo", resourceCulture);
            }
        }
        
        public static string ALERT_MATERIAL_REMOVE_PRESET_TITLE {
            get {
                return ResourceManager.GetString("ALERT_MATERIAL_REMOVE_PRESET_TITLE", resourceCulture);
            }
        }
        
        public static string Alert_MergeZonesInBuildingBlockedInfo {
            get {
                return ResourceManager.GetString("Alert_MergeZonesInBuildingBlockedInfo", resourceCulture);
            }
        }
        
        public static string ALERT_MODEL_TO_CUSTOM_INFO_TEMPLATE {
            get {
                return ResourceManager.GetString("ALERT_MODEL_TO_CUSTOM_INFO_TEMPLATE", resourceCulture);
            }
        }
        
        public static string ALERT_MODEL_TO_CUSTOM_TEMPLATE {
            get {
                return ResourceManager.GetString("ALERT_MODEL_TO_CUSTOM_TEMPLATE", resourceCulture);
            }
        }
        
        public static string ALERT_NAME_IS_TAKEN_REPLACE_BUTTON {
            get {
                return ResourceManager.GetString("ALERT_NAME_IS_TAKEN_REPLACE_BUTTON", resourceCulture);
            }
        }
        
        public static string ALERT_OLD_VERSION_KEY_BUTTON_UPGRADE {
            get {
                return ResourceManager.GetString("ALERT_OLD_VERSION_KEY_BUTTON_UPGRADE", resourceCulture);
            }
        }
        
        public static string ALERT_OLD_VERSION_KEY_DESCTIPTION {
            get {
                return ResourceManager.GetString("ALERT_OLD_VERSION_KEY_DESCTIPTION", resourceCulture);
            }
        }
        
        public static string ALERT_OLD_VERSION_KEY_TITLE {
            get {
                return ResourceManager.GetString("ALERT_OLD_VERSION_KEY_TITLE", resourceCulture);
            }
        }
        
        public static string ALERT_REMOVE_PRESET_INFO_TEMPLATE_WIN {
            get {
                return ResourceManager.GetString("ALERT_REMOVE_PRESET_INFO_TEMPLATE_WIN", resourceCulture);
            }
        }
        
        public static string ALERT_REMOVE_PRESET_TITLE {
            get {
                return ResourceManager.GetString("ALERT_REMOVE_PRESET_TITLE", resourceCulture);
            }
        }
        
        public static string Alert_ResetAlignLevels {
            get {
                return ResourceManager.GetString("Alert_ResetAlignLevels", resourceCulture);
            }
        }
        
        public static string ALERT_SAME_SETTINGS_PRESET_INFO_TEMPLATE_WIN {
            get {
                return ResourceManager.GetString("ALERT_SAME_SETTINGS_PRESET_INFO_TEMPLATE_WIN", resourceCulture);
            }
        }
        
        public static string ALERT_SAME_SETTINGS_WARNING {
            get {
                return ResourceManager.GetString("ALERT_SAME_SETTINGS_WARNING", resourceCulture);
            }
        }
        
        public static string Alert_SeparateBuilding {
            get {
                return ResourceManager.GetString("Alert_SeparateBuilding", resourceCulture);
            }
        }
        
        public static string Aluminium {
            get {
                return ResourceManager.GetString("Aluminium", resourceCulture);
            }
        }
        
        public static string ANTENNA_GAIN_TITLE {
            get {
                return ResourceManager.GetString("ANTENNA_GAIN_TITLE", resourceCulture);
            }
        }
        
        public static string ANTENNA_HORIZONTAL_ANGLE_TITLE {
            get {
                return ResourceManager.GetString("ANTENNA_HORIZONTAL_ANGLE_TITLE", resourceCulture);
            }
        }
        
        public static string ANTENNA_MODEL_NAME_PLACEHOLDER {
            get {
                return ResourceManager.GetString("ANTENNA_MODEL_NAME_PLACEHOLDER", resourceCulture);
            }
        }
        
        public static string ANTENNA_MODEL_NAME_TITLE {
            get {
                return ResourceManager.GetString("ANTENNA_MODEL_NAME_TITLE", resourceCulture);
            }
        }
        
        public static string ANTENNA_NAME_WINDOW_TITLE {
            get {
                return ResourceManager.GetString("ANTENNA_NAME_WINDOW_TITLE", resourceCulture);
            }
        }
        
        public static string ANTENNA_VENDOR_NAME_PLACEHOLDER {
            get {
                return ResourceManager.GetString("ANTENNA_VENDOR_NAME_PLACEHOLDER", resourceCulture);
            }
        }
        
        public static string ANTENNA_VENDOR_NAME_TITLE {
            get {
                return ResourceManager.GetString("ANTENNA_VENDOR_NAME_TITLE", resourceCulture);
            }
        }
        
        public static string ANTENNA_VERTICAL_ANGLE_TITLE {
            get {
                return ResourceManager.GetString("ANTENNA_VERTICAL_ANGLE_TITLE", resourceCulture);
            }
        }
        
        public static string AP_ALIAS_STR {
            get {
                return ResourceManager.GetString("AP_ALIAS_STR", resourceCulture);
            }
        }
        
        public static string AP_HEIGHT_TITLE {
            get {
                return ResourceManager.GetString("AP_HEIGHT_TITLE", resourceCulture);
            }
        }
        
        public static string App_B {
            get {
                return ResourceManager.GetString("App_B", resourceCulture);
            }
        }
        
        public static string App_Button_AddFilter {
            get {
                return ResourceManager.GetString("App_Button_AddFilter", resourceCulture);
            }
        }
        
        public static string App_Button_AddImage {
            get {
                return ResourceManager.GetString("App_Button_AddImage", resourceCulture);
            }
        }
        
        public static string App_Button_Back {
            get {
                return ResourceManager.GetString("App_Button_Back", resourceCulture);
            }
        }
        
        public static string App_Button_Export {
            get {
                return ResourceManager.GetString("App_Button_Export", resourceCulture);
            }
        }
        
        public static string App_Button_Next {
            get {
                return ResourceManager.GetString("App_Button_Next", resourceCulture);
            }
        }
        
        public static string App_Button_OtherFilters {
            get {
                return ResourceManager.GetString("App_Button_OtherFilters", resourceCulture);
            }
        }
        
        public static string App_Discover {
            get {
                return ResourceManager.GetString("App_Discover", resourceCulture);
            }
        }
        
        public static string App_EB {
            get {
                return ResourceManager.GetString("App_EB", resourceCulture);
            }
        }
        
        public static string App_FileFilter_ActivationFile {
            get {
                return ResourceManager.GetString("App_FileFilter_ActivationFile", resourceCulture);
            }
        }
        
        public static string App_FileFilter_ActivationInformation {
            get {
                return ResourceManager.GetString("App_FileFilter_ActivationInformation", resourceCulture);
            }
        }
        
        public static string App_FileFilter_PortableDocumentFormat {
            get {
                return ResourceManager.GetString("App_FileFilter_PortableDocumentFormat", resourceCulture);
            }
        }
        
        public static string App_FileFilter_RouterAntenna {
            get {
                return ResourceManager.GetString("App_FileFilter_RouterAntenna", resourceCulture);
            }
        }
        
        public static string App_FileFilter_RouterModelPresets {
            get {
                return ResourceManager.GetString("App_FileFilter_RouterModelPresets", resourceCulture);
            }
        }
        
        public static string App_FileFilter_SupportedFileTypes {
            get {
                return ResourceManager.GetString("App_FileFilter_SupportedFileTypes", resourceCulture);
            }
        }
        
        public static string App_FileFilter_SurveyProjects {
            get {
                return ResourceManager.GetString("App_FileFilter_SurveyProjects", resourceCulture);
            }
        }
        
        public static string App_FilterByBand {
            get {
                return ResourceManager.GetString("App_FilterByBand", resourceCulture);
            }
        }
        
        public static string App_FilterNoValue {
            get {
                return ResourceManager.GetString("App_FilterNoValue", resourceCulture);
            }
        }
        
        public static string App_FilterShortTagFormat {
            get {
                return ResourceManager.GetString("App_FilterShortTagFormat", resourceCulture);
            }
        }
        
        public static string App_GB {
            get {
                return ResourceManager.GetString("App_GB", resourceCulture);
            }
        }
        
        public static string App_Hour {
            get {
                return ResourceManager.GetString("App_Hour", resourceCulture);
            }
        }
        
        public static string App_Hour_Long {
            get {
                return ResourceManager.GetString("App_Hour_Long", resourceCulture);
            }
        }
        
        public static string App_HoursShort {
            get {
                return ResourceManager.GetString("App_HoursShort", resourceCulture);
            }
        }
        
        public static string App_LicenseType_Enterprise {
            get {
                return ResourceManager.GetString("App_LicenseType_Enterprise", resourceCulture);
            }
        }
        
        public static string App_LicenseType_EnterpriseTech {
            get {
                return ResourceManager.GetString("App_LicenseType_EnterpriseTech", resourceCulture);
            }
        }
        
        public static string App_LicenseType_ProTech {
            get {
                return ResourceManager.GetString("App_LicenseType_ProTech", resourceCulture);
            }
        }
        
        public static string App_MB {
            get {
                return ResourceManager.GetString("App_MB", resourceCulture);
            }
        }
        
        public static string App_MenuItem_About {
            get {
                return ResourceManager.GetString("App_MenuItem_About", resourceCulture);
            }
        }
        
        public static string App_MenuItem_AdapterUnavailableFormat {
            get {
                return ResourceManager.GetString("App_MenuItem_AdapterUnavailableFormat", resourceCulture);
            }
        }
        
        public static string App_MenuItem_AutoSwitchAdapter {
            get {
                return ResourceManager.GetString("App_MenuItem_AutoSwitchAdapter", resourceCulture);
            }
        }
        
        public static string App_MenuItem_CheckForUpdates {
            get {
                return ResourceManager.GetString("App_MenuItem_CheckForUpdates", resourceCulture);
            }
        }
        
        public static string App_MenuItem_File {
            get {
                return ResourceManager.GetString("App_MenuItem_File", resourceCulture);
            }
        }
        
        public static string App_MenuItem_FileClose {
            get {
                return ResourceManager.GetString("App_MenuItem_FileClose", resourceCulture);
            }
        }
        
        public static string App_MenuItem_FileCreate {
            get {
                return ResourceManager.GetString("App_MenuItem_FileCreate", resourceCulture);
            }
        }
        
        public static string App_MenuItem_FileExportMap {
            get {
                return ResourceManager.GetString("App_MenuItem_FileExportMap", resourceCulture);
            }
        }
        
        public static string App_MenuItem_FileOpenProjectDetails {
            get {
                return ResourceManager.GetString("App_MenuItem_FileOpenProjectDetails", resourceCulture);
            }
        }
        
        public static string App_MenuItem_FitMeasuredRegionToView {
            get {
                return ResourceManager.GetString("App_MenuItem_FitMeasuredRegionToView", resourceCulture);
            }
        }
        
        public static string App_MenuItem_MergeProjects {
            get {
                return ResourceManager.GetString("App_MenuItem_MergeProjects", resourceCulture);
            }
        }
        
        public static string App_MenuItem_RemoveProjects {
            get {
                return ResourceManager.GetString("App_MenuItem_RemoveProjects", resourceCulture);
            }
        }
        
        public static string App_MenuItem_Unfavorite {
            get {
                return ResourceManager.GetString("App_MenuItem_Unfavorite", resourceCulture);
            }
        }
        
        public static string App_Name {
            get {
                return ResourceManager.GetString("App_Name", resourceCulture);
            }
        }
        
        public static string APP_OF {
            get {
                return ResourceManager.GetString("APP_OF", resourceCulture);
            }
        }
        
        public static string App_PB {
            get {
                return ResourceManager.GetString("App_PB", resourceCulture);
            }
        }
        
        public static string App_SecondsShort {
            get {
                return ResourceManager.GetString("App_SecondsShort", resourceCulture);
            }
        }
        
        public static string App_SortValueFormat {
            get {
                return ResourceManager.GetString("App_SortValueFormat", resourceCulture);
            }
        }
        
        public static string App_Survey {
            get {
                return ResourceManager.GetString("App_Survey", resourceCulture);
            }
        }
        
        public static string App_TB {
            get {
                return ResourceManager.GetString("App_TB", resourceCulture);
            }
        }
        
        public static string App_Text_ChooseFilter {
            get {
                return ResourceManager.GetString("App_Text_ChooseFilter", resourceCulture);
            }
        }
        
        public static string App_Text_Day_Ago {
            get {
                return ResourceManager.GetString("App_Text_Day_Ago", resourceCulture);
            }
        }
        
        public static string App_Text_Days_Ago {
            get {
                return ResourceManager.GetString("App_Text_Days_Ago", resourceCulture);
            }
        }
        
        public static string App_Text_FilterListSelectionFormat {
            get {
                return ResourceManager.GetString("App_Text_FilterListSelectionFormat", resourceCulture);
            }
        }
        
        public static string App_Text_HoursAgo {
            get {
                return ResourceManager.GetString("App_Text_HoursAgo", resourceCulture);
            }
        }
        
        public static string App_Text_HoursMinutesAgo {
            get {
                return ResourceManager.GetString("App_Text_HoursMinutesAgo", resourceCulture);
            }
        }
        
        public static string App_Text_HoursMinutesSecondsAgo {
            get {
                return ResourceManager.GetString("App_Text_HoursMinutesSecondsAgo", resourceCulture);
            }
        }
        
        public static string App_Text_HoursSecondsAgo {
            get {
                return ResourceManager.GetString("App_Text_HoursSecondsAgo", resourceCulture);
            }
        }
        
        public static string App_Text_MinutesAgo {
            get {
                return ResourceManager.GetString("App_Text_MinutesAgo", resourceCulture);
            }
        }
        
        public static string App_Text_MinutesSecondsAgo {
            get {
                return ResourceManager.GetString("App_Text_MinutesSecondsAgo", resourceCulture);
            }
        }
        
        public static string App_Text_Month_Ago {
            get {
                return ResourceManager.GetString("App_Text_Month_Ago", resourceCulture);
            }
        }
        
        public static string App_Text_Months_Ago {
            get {
                return ResourceManager.GetString("App_Text_Months_Ago", resourceCulture);
            }
        }
        
        public static string App_Text_NameAlreadyExistsError {
            get {
                return ResourceManager.GetString("App_Text_NameAlreadyExistsError", resourceCulture);
            }
        }
        
        public static string App_Text_NoSelection {
            get {
                return ResourceManager.GetString("App_Text_NoSelection", resourceCulture);
            }
        }
        
        public static string App_Text_SecondsAgo {
            get {
                return ResourceManager.GetString("App_Text_SecondsAgo", resourceCulture);
            }
        }
        
        public static string App_Text_Today {
            get {
                return ResourceManager.GetString("App_Text_Today", resourceCulture);
            }
        }
        
        public static string App_Text_Week_Ago {
            get {
                return ResourceManager.GetString("App_Text_Week_Ago", resourceCulture);
            }
        }
        
        public static string App_Text_Weeks_Ago {
            get {
                return ResourceManager.GetString("App_Text_Weeks_Ago", resourceCulture);
            }
        }
        
        public static string App_Text_Year_Ago {
            get {
                return ResourceManager.GetString("App_Text_Year_Ago", resourceCulture);
            }
        }
        
        public static string App_Text_Years_Ago {
            get {
                return ResourceManager.GetString("App_Text_Years_Ago", resourceCulture);
            }
        }
        
        public static string App_ToolTip_BackToProjects {
            get {
                return ResourceManager.GetString("App_ToolTip_BackToProjects", resourceCulture);
            }
        }
        
        public static string App_ToolTip_CurrentSnapshot {
            get {
                return ResourceManager.GetString("App_ToolTip_CurrentSnapshot", resourceCulture);
            }
        }
        
        public static string App_ToolTip_CurrentVisualization {
            get {
                return ResourceManager.GetString("App_ToolTip_CurrentVisualization", resourceCulture);
            }
        }
        
        public static string App_ToolTip_CurrentZone {
            get {
                return ResourceManager.GetString("App_ToolTip_CurrentZone", resourceCulture);
            }
        }
        
        public static string App_ToolTip_ExportReport {
            get {
                return ResourceManager.GetString("App_ToolTip_ExportReport", resourceCulture);
            }
        }
        
        public static string App_ToolTip_HeatmapSettings {
            get {
                return ResourceManager.GetString("App_ToolTip_HeatmapSettings", resourceCulture);
            }
        }
        
        public static string App_ToolTip_InfoPanel {
            get {
                return ResourceManager.GetString("App_ToolTip_InfoPanel", resourceCulture);
            }
        }
        
        public static string App_ToolTip_Networks {
            get {
                return ResourceManager.GetString("App_ToolTip_Networks", resourceCulture);
            }
        }
        
        public static string App_ToolTip_NextToHeatmaps {
            get {
                return ResourceManager.GetString("App_ToolTip_NextToHeatmaps", resourceCulture);
            }
        }
        
        public static string App_ToolTip_PaintExport {
            get {
                return ResourceManager.GetString("App_ToolTip_PaintExport", resourceCulture);
            }
        }
        
        public static string App_ToolTip_PaintSettings {
            get {
                return ResourceManager.GetString("App_ToolTip_PaintSettings", resourceCulture);
            }
        }
        
        public static string App_ToolTip_PaintToolHand {
            get {
                return ResourceManager.GetString("App_ToolTip_PaintToolHand", resourceCulture);
            }
        }
        
        public static string App_ToolTip_PaintToolPolyline {
            get {
                return ResourceManager.GetString("App_ToolTip_PaintToolPolyline", resourceCulture);
            }
        }
        
        public static string App_ToolTip_PaintToolRectangle {
            get {
                return ResourceManager.GetString("App_ToolTip_PaintToolRectangle", resourceCulture);
            }
        }
        
        public static string App_ToolTip_PaintToolText {
            get {
                return ResourceManager.GetString("App_ToolTip_PaintToolText", resourceCulture);
            }
        }
        
        public static string App_ToolTip_SidePanel {
            get {
                return ResourceManager.GetString("App_ToolTip_SidePanel", resourceCulture);
            }
        }
        
        public static string App_ToolTip_ZoneAndSnapshots {
            get {
                return ResourceManager.GetString("App_ToolTip_ZoneAndSnapshots", resourceCulture);
            }
        }
        
        public static string App_YB {
            get {
                return ResourceManager.GetString("App_YB", resourceCulture);
            }
        }
        
        public static string App_ZB {
            get {
                return ResourceManager.GetString("App_ZB", resourceCulture);
            }
        }
        
        public static string AppMessage_Button_No {
            get {
                return ResourceManager.GetString("AppMessage_Button_No", resourceCulture);
            }
        }
        
        public static string AppMessage_Button_Yes {
            get {
                return ResourceManager.GetString("AppMessage_Button_Yes", resourceCulture);
            }
        }
        
        public static string AppMessageBox_Caption_UnsavedFirstZone {
            get {
                return ResourceManager.GetString("AppMessageBox_Caption_UnsavedFirstZone", resourceCulture);
            }
        }
        
        public static string AppMessageBox_Text_DeleteSampleProject {
            get {
                return ResourceManager.GetString("AppMessageBox_Text_DeleteSampleProject", resourceCulture);
            }
        }
        
        public static string AppMessageBox_Text_UnsavedFirstZone {
            get {
                return ResourceManager.GetString("AppMessageBox_Text_UnsavedFirstZone", resourceCulture);
            }
        }
        
        public static string APS_COUNT_STR {
            get {
                return ResourceManager.GetString("APS_COUNT_STR", resourceCulture);
            }
        }
        
        public static string ASCENDING_MENU_ITEM {
            get {
                return ResourceManager.GetString("ASCENDING_MENU_ITEM", resourceCulture);
            }
        }
        
        public static string ASPECT_RATIO_IMAGE_ALERT_MESSAGE {
            get {
                return ResourceManager.GetString("ASPECT_RATIO_IMAGE_ALERT_MESSAGE", resourceCulture);
            }
        }
        
        public static string ASPECT_RATIO_IMAGE_ALERT_TITLE {
            get {
                return ResourceManager.GetString("ASPECT_RATIO_IMAGE_ALERT_TITLE", resourceCulture);
            }
        }
        
        public static string AVG_COLUMN_TITLE {
            get {
                return ResourceManager.GetString("AVG_COLUMN_TITLE", resourceCulture);
            }
        }
        
        public static string AVG_COLUMN_TOOLTIP {
            get {
                return ResourceManager.GetString("AVG_COLUMN_TOOLTIP", resourceCulture);
            }
        }
        
        public static string Bamboo {
            get {
                return ResourceManager.GetString("Bamboo", resourceCulture);
            }
        }
    }
}
