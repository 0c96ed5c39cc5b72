namespace LorlaTo.Resources.Strings {
    // The keys of the promo texts that Doc takes from 017's Doc (PromoViewModel reads them).
    public partial class Langs {
        public static string NEW_PROMO_MESSAGE_FEATURE_AUTOSAVE {
            get {
                return ResourceManager.GetString("NEW_PROMO_MESSAGE_FEATURE_AUTOSAVE", resourceCulture);
            }
        }
        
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
    }
}
