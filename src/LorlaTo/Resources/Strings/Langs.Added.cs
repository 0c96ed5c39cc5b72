/*
 * Exposes localized texts as static read-only properties. Each one passes a single fixed key and
 * resourceCulture to ResourceManager.GetString and returns what comes back. Nothing is cached, so
 * every read runs a fresh lookup. The text therefore follows whatever resourceCulture holds at
 * that moment, and the getters can be read in any order. Because every getter reads the same
 * resourceCulture, whatever sets it switches the language of all of them at once.
 */
namespace LorlaTo.Resources.Strings {
    // The keys Doc reads that 017's Langs has and 019's lacks (the promo texts, the wait, welcome
    // and zoom texts) and year, which Doc reads beside day and month.
    public partial class Langs {
        /// <summary>
        /// The string literal, not the property name, is the key being looked up. Renaming the
        /// property leaves the lookup unchanged, while editing the literal points the getter at a
        /// different entry in the resources.
        /// </summary>
        public static string NEW_PROMO_MESSAGE_FEATURE_AUTOSAVE {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_FEATURE_AUTOSAVE", resourceCulture);
            }
        }
        
        /// <summary>
        /// A caller that stores the returned string keeps the text of the culture in force when it
        /// read it. Only reading the property again after resourceCulture changes gives the new
        /// text.
        /// </summary>
        public static string PROMO_BUTTON_GET_LICENCE_TITLE {
            get {
                return ResourceManager.GetString("PROMO_BUTTON_GET_LICENCE_TITLE", resourceCulture);
            }
        }
        
        public static string PROMO_DISCOUNT_UPGRADE_BUTTON_TITLE {
            get {
                return ResourceManager.GetString("PROMO_DISCOUNT_UPGRADE_BUTTON_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each promoted feature has a title key and a description key, read by separate getters. A
        /// screen showing both makes two independent lookups, and either entry can be edited in the
        /// resources on its own.
        /// </summary>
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
        
        /// <summary>
        /// The literal is passed unchanged as the key, so its spelling, PLANING here, must match
        /// the resource entry character for character for the lookup to reach it.
        /// </summary>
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
        
        /// <summary>
        /// Mixed-case keys such as Promo_Caption go through the same lookup as the upper-case ones.
        /// The literal is passed as written, so its casing is part of the key the getter asks for.
        /// </summary>
        public static string Promo_Caption {
            get {
                return ResourceManager.GetString("Promo_Caption", resourceCulture);
            }
        }
        
        public static string Promo_Text_HeaderForUnknown {
            get {
                return ResourceManager.GetString("Promo_Text_HeaderForUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        /// The welcome texts are read one key per getter. A window that shows several of them
        /// performs one lookup for each, every time it reads them.
        /// </summary>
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
        
        /// <summary>
        /// The getter hands back the stored template unfilled. Any values put into it are supplied
        /// by the code that reads this property, not here.
        /// </summary>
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
        
        /// <summary>
        /// The wait caption and the wait texts below it are separate keys, each looked up on its
        /// own. Nothing here ties a caption to its texts, so each can be changed in the resources
        /// without the others.
        /// </summary>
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
        
        /// <summary>
        /// WarehouseShelving and Wood follow the same pattern as the texts around them: one key,
        /// identical to the property name, looked up against resourceCulture on every read.
        /// </summary>
        public static string WarehouseShelving {
            get {
                return ResourceManager.GetString("WarehouseShelving", resourceCulture);
            }
        }
        
        public static string Wood {
            get {
                return ResourceManager.GetString("Wood", resourceCulture);
            }
        }
        
        public static string ZONES_AND_SNAPSHOT_MODE_NAME {
            get {
                return ResourceManager.GetString("ZONES_AND_SNAPSHOT_MODE_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        /// OUTDOR is part of the stored key. As with every getter here, changing the literal would
        /// make the lookup ask for a different entry than the one the resources hold.
        /// </summary>
        public static string ZONE_TYPE_OUTDOR_MEDIUM_HOUSING {
            get {
                return ResourceManager.GetString("ZONE_TYPE_OUTDOR_MEDIUM_HOUSING", resourceCulture);
            }
        }
        
        public static string ZOOM_POPUP_FIT {
            get {
                return ResourceManager.GetString("ZOOM_POPUP_FIT", resourceCulture);
            }
        }
        
        /// <summary>
        /// Unlike most keys here, year is all lower case, and the getter asks for it exactly so. It
        /// shares resourceCulture with the other getters, so if they are read at the same moment it
        /// comes back in the same language as them.
        /// </summary>
        public static string year {
            get {
                return ResourceManager.GetString("year", resourceCulture);
            }
        }
    }
}
