namespace LorlaTo.Deployment.Localization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Lang_pt {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Lang_pt() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorlaTo.Deployment.Localization.Lang_pt", typeof(Lang_pt).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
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
        
        public static string E_ACCESS_DENIED {
            get {
                return ResourceManager.GetString("E_ACCESS_DENIED", resourceCulture);
            }
        }
        
        public static string E_CANCEL {
            get {
                return ResourceManager.GetString("E_CANCEL", resourceCulture);
            }
        }
        
        public static string E_DOWNLOAD_FILES_FAIL {
            get {
                return ResourceManager.GetString("E_DOWNLOAD_FILES_FAIL", resourceCulture);
            }
        }
        
        public static string E_DOWNLOAD_MANIFEST_FAIL {
            get {
                return ResourceManager.GetString("E_DOWNLOAD_MANIFEST_FAIL", resourceCulture);
            }
        }
        
        public static string E_DOWNLOAD_OPERATION_TIMEOUT {
            get {
                return ResourceManager.GetString("E_DOWNLOAD_OPERATION_TIMEOUT", resourceCulture);
            }
        }
        
        public static string E_PLATFORM_OBSOLETE {
            get {
                return ResourceManager.GetString("E_PLATFORM_OBSOLETE", resourceCulture);
            }
        }
        
        public static string E_UNKNOWN {
            get {
                return ResourceManager.GetString("E_UNKNOWN", resourceCulture);
            }
        }
        
        public static string E_URI_FORMAT {
            get {
                return ResourceManager.GetString("E_URI_FORMAT", resourceCulture);
            }
        }
        
        public static string E_URI_MISMATCH {
            get {
                return ResourceManager.GetString("E_URI_MISMATCH", resourceCulture);
            }
        }
        
        public static string E_VERIFICATION_FAIL {
            get {
                return ResourceManager.GetString("E_VERIFICATION_FAIL", resourceCulture);
            }
        }

        public static string MW_CANCEL_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("MW_CANCEL_BUTTON_TEXT", resourceCulture);
            }
        }

        public static string MW_COPYRIGHTS_PATTERN {
            get {
                return ResourceManager.GetString("MW_COPYRIGHTS_PATTERN", resourceCulture);
            }
        }

        public static string MW_DEPLOY_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("MW_DEPLOY_BUTTON_TEXT", resourceCulture);
            }
        }

        public static string MW_DEPLOY_QUESTION {
            get {
                return ResourceManager.GetString("MW_DEPLOY_QUESTION", resourceCulture);
            }
        }

        public static string MW_DOWNLOAD_SIZES_PATTERN {
            get {
                return ResourceManager.GetString("MW_DOWNLOAD_SIZES_PATTERN", resourceCulture);
            }
        }

        public static string MW_DOWNLOADING_APPLICATION_INFO {
            get {
                return ResourceManager.GetString("MW_DOWNLOADING_APPLICATION_INFO", resourceCulture);
            }
        }

        public static string MW_DOWNLOADING_DEPLOYMENT_INFO {
            get {
                return ResourceManager.GetString("MW_DOWNLOADING_DEPLOYMENT_INFO", resourceCulture);
            }
        }

        public static string MW_DOWNLOADING_FILES_PATTERN {
            get {
                return ResourceManager.GetString("MW_DOWNLOADING_FILES_PATTERN", resourceCulture);
            }
        }

        public static string MW_EXIT_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("MW_EXIT_BUTTON_TEXT", resourceCulture);
            }
        }

        public static string MW_KB {
            get {
                return ResourceManager.GetString("MW_KB", resourceCulture);
            }
        }

        public static string MW_LAUNCH_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("MW_LAUNCH_BUTTON_TEXT", resourceCulture);
            }
        }

        public static string MW_MB {
            get {
                return ResourceManager.GetString("MW_MB", resourceCulture);
            }
        }

        public static string MW_PREPARE_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("MW_PREPARE_BUTTON_TEXT", resourceCulture);
            }
        }

        public static string MW_PRODUCT_NAME {
            get {
                return ResourceManager.GetString("MW_PRODUCT_NAME", resourceCulture);
            }
        }

        public static string MW_REPORT_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("MW_REPORT_BUTTON_TEXT", resourceCulture);
            }
        }

        public static string MW_VERSION_PATTERN {
            get {
                return ResourceManager.GetString("MW_VERSION_PATTERN", resourceCulture);
            }
        }

        public static string PMT_CANCEL_OPERATION {
            get {
                return ResourceManager.GetString("PMT_CANCEL_OPERATION", resourceCulture);
            }
        }

        public static string PMT_CANCEL_OPERATION_AND_QUIT_INSTALLER {
            get {
                return ResourceManager.GetString("PMT_CANCEL_OPERATION_AND_QUIT_INSTALLER", resourceCulture);
            }
        }
        
        public static string PMT_CAPTION_CANCEL {
            get {
                return ResourceManager.GetString("PMT_CAPTION_CANCEL", resourceCulture);
            }
        }
        
        public static string PMT_CAPTION_CANCEL_AND_QUIT {
            get {
                return ResourceManager.GetString("PMT_CAPTION_CANCEL_AND_QUIT", resourceCulture);
            }
        }

        public static string PMT_NO_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PMT_NO_BUTTON_TEXT", resourceCulture);
            }
        }

        public static string PMT_YES_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PMT_YES_BUTTON_TEXT", resourceCulture);
            }
        }
    }
}
