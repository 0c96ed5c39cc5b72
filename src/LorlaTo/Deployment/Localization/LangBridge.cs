/*
 * Serves localized UI strings picked by the static Culture. Every property passes its own name to
 * GetString, which chooses one resource class by the prefix of Culture.Name and reads that class's
 * static property of the same name through reflection. Culture must be assigned before the first
 * string is read, because GetString reads Culture.Name without a null check. The view models read
 * most texts once in their constructors, so a later change of Culture reaches those texts only in
 * windows created afterwards. Texts built at run time, such as error, prompt and progress
 * messages, follow the change at once.
 */
using System.Reflection;
using System.Globalization;

namespace LorlaTo.Deployment.Localization
{
 internal class LangBridge
 {
   #region properties

   /// <summary>
   /// Decides only which language class GetString reads. It is never passed to those classes' own
   /// Culture properties, so for Lang_de the ResourceManager lookup uses Lang_de.Culture, which
   /// this class never sets.
   /// </summary>
   public static CultureInfo Culture { get; set; }

   #region localizable resources

   #region error messages

   /// <summary>
   /// Each property passes its exact own name as the key. That name must exist as a public static
   /// property on every language class that GetString can choose.
   /// </summary>
   public static string E_ACCESS_DENIED
   {
     get
     {
       return GetString("E_ACCESS_DENIED");
     }
   }

   public static string E_CANCEL
   {
     get
     {
       return GetString("E_CANCEL");
     }
   }

   public static string E_DOWNLOAD_FILES_FAIL
   {
     get
     {
       return GetString("E_DOWNLOAD_FILES_FAIL");
     }
   }

   public static string E_DOWNLOAD_MANIFEST_FAIL
   {
     get
     {
       return GetString("E_DOWNLOAD_MANIFEST_FAIL");
     }
   }

   public static string E_DOWNLOAD_OPERATION_TIMEOUT
   {
     get
     {
       return GetString("E_DOWNLOAD_OPERATION_TIMEOUT");
     }
   }

   public static string E_PLATFORM_OBSOLETE
   {
     get
     {
       return GetString("E_PLATFORM_OBSOLETE");
     }
   }

   public static string E_UNKNOWN
   {
     get
     {
       return GetString("E_UNKNOWN");
     }
   }

   public static string E_URI_FORMAT
   {
     get
     {
       return GetString("E_URI_FORMAT");
     }
   }

   public static string E_URI_MISMATCH
   {
     get
     {
       return GetString("E_URI_MISMATCH");
     }
   }

   public static string E_VERIFICATION_FAIL
   {
     get
     {
       return GetString("E_VERIFICATION_FAIL");
     }
   }

   #endregion

   #region main window

   public static string MW_CANCEL_BUTTON_TEXT
   {
     get
     {
       return GetString("MW_CANCEL_BUTTON_TEXT");
     }
   }

   public static string MW_COPYRIGHTS_PATTERN
   {
     get
     {
       return GetString("MW_COPYRIGHTS_PATTERN");
     }
   }

   public static string MW_DEPLOY_BUTTON_TEXT
   {
     get
     {
       return GetString("MW_DEPLOY_BUTTON_TEXT");
     }
   }

   public static string MW_DEPLOY_QUESTION
   {
     get
     {
       return GetString("MW_DEPLOY_QUESTION");
     }
   }

   public static string MW_DOWNLOAD_SIZES_PATTERN
   {
     get
     {
       return GetString("MW_DOWNLOAD_SIZES_PATTERN");
     }
   }

   public static string MW_DOWNLOADING_APPLICATION_INFO
   {
     get
     {
       return GetString("MW_DOWNLOADING_APPLICATION_INFO");
     }
   }

   public static string MW_DOWNLOADING_DEPLOYMENT_INFO
   {
     get
     {
       return GetString("MW_DOWNLOADING_DEPLOYMENT_INFO");
     }
   }

   public static string MW_DOWNLOADING_FILES_PATTERN
   {
     get
     {
       return GetString("MW_DOWNLOADING_FILES_PATTERN");
     }
   }

   public static string MW_EXIT_BUTTON_TEXT
   {
     get
     {
       return GetString("MW_EXIT_BUTTON_TEXT");
     }
   }

   public static string MW_KB
   {
     get
     {
       return GetString("MW_KB");
     }
   }

   public static string MW_LAUNCH_BUTTON_TEXT
   {
     get
     {
       return GetString("MW_LAUNCH_BUTTON_TEXT");
     }
   }

   public static string MW_MB
   {
     get
     {
       return GetString("MW_MB");
     }
   }

   public static string MW_PREPARE_BUTTON_TEXT
   {
     get
     {
       return GetString("MW_PREPARE_BUTTON_TEXT");
     }
   }

   public static string MW_PRODUCT_NAME
   {
     get
     {
       return GetString("MW_PRODUCT_NAME");
     }
   }

   public static string MW_REPORT_BUTTON_TEXT
   {
     get
     {
       return GetString("MW_REPORT_BUTTON_TEXT");
     }
   }

   public static string MW_VERSION_PATTERN
   {
     get
     {
       return GetString("MW_VERSION_PATTERN");
     }
   }

   #endregion

   #region prompts

   public static string PMT_CANCEL_OPERATION
   {
     get
     {
       return GetString("PMT_CANCEL_OPERATION");
     }
   }

   public static string PMT_CANCEL_OPERATION_AND_QUIT_INSTALLER
   {
     get
     {
       return GetString("PMT_CANCEL_OPERATION_AND_QUIT_INSTALLER");
     }
   }

   public static string PMT_CAPTION_CANCEL
   {
     get
     {
       return GetString("PMT_CAPTION_CANCEL");
     }
   }

   public static string PMT_CAPTION_CANCEL_AND_QUIT
   {
     get
     {
       return GetString("PMT_CAPTION_CANCEL_AND_QUIT");
     }
   }

   public static string PMT_NO_BUTTON_TEXT
   {
     get
     {
       return GetString("PMT_NO_BUTTON_TEXT");
     }
   }

   public static string PMT_YES_BUTTON_TEXT
   {
     get
     {
       return GetString("PMT_YES_BUTTON_TEXT");
     }
   }

   #endregion

   #endregion

   #endregion

   #region methods

   /// <summary>
   /// Chooses the resource class for Culture and returns the value of that class's static property
   /// named by resource.
   /// </summary>
   private static string GetString(string resource)
   {
     System.Type type;

     // Matching is by prefix of the culture name, so both "de" and "de-AT" select Lang_de. The
     // five prefixes do not overlap, so the order of the checks does not change the result.
     if (Culture.Name.StartsWith("es"))
     {
       type = typeof(Lang_es);
     }
     else if (Culture.Name.StartsWith("fr"))
     {
       type = typeof(Lang_fr);
     }
     else if (Culture.Name.StartsWith("de"))
     {
       type = typeof(Lang_de);
     }
     else if (Culture.Name.StartsWith("pt"))
     {
       type = typeof(Lang_pt);
     }
     else if (Culture.Name.StartsWith("ja"))
     {
       type = typeof(Lang_ja);
     }
     else
     {
       // Every other culture falls back to the neutral Lang class, for example "en-US", or the
       // invariant culture whose name is empty.
       type = typeof(LorlaTo.Deployment.Localization.Lang);
     }

     // GetProperty finds a public property by its exact, case-sensitive name on the chosen type.
     PropertyInfo property = type.GetProperty(resource);

     // A null target works because the resource properties are static. For Lang_de the getter
     // calls ResourceManager.GetString with Lang_de's own culture field.
     return (string)property.GetValue(null);
   }

   #endregion
 }
}
