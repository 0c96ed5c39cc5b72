/*
 * Exposes a group of application settings for a development preferences view by reading and
 * writing AppSettings.Default directly, keeping no copy of its own. The setters raise no change
 * events themselves. Instead, the constructor subscribes to the settings object's PropertyChanged,
 * and the handler re-raises each change under this view model's property name, so a change made
 * from anywhere reaches bound views. Dispose detaches that subscription; until then the shared
 * settings object holds the handler and, through it, this instance.
 */
using System;
using System.ComponentModel;
using BaseConfiguration;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
    public class DevelopmentPreferencesViewModel : ViewModel, IDisposable
    {
        private bool m_IsDisposed;

        public AppSpecificCultureType AppSpecificCultureTypeCurrent
        {
            get { return AppSettings.Default.AppSpecificCultureTypeCurrent; }
            set { AppSettings.Default.AppSpecificCultureTypeCurrent = value; }
        }

        public string AppSpecificCultureTypeCurrentName
        {
            get
            {
                // Reads the setting again on every call. A culture value that has no case gives an
                // empty string.
                switch (AppSettings.Default.AppSpecificCultureTypeCurrent)
                {
                    case AppSpecificCultureType.Auto: return LorlaTo.Resources.Strings.Doc.Pref_MenuItem_Auto;
                    case AppSpecificCultureType.De_De: return LorlaTo.Resources.Strings.Doc.Pref_MenuItem_DeDe;
                    case AppSpecificCultureType.En_Us: return LorlaTo.Resources.Strings.Doc.Pref_MenuItem_EnUs;
                    case AppSpecificCultureType.Es_Es: return LorlaTo.Resources.Strings.Doc.Pref_MenuItem_EsEs;
                    case AppSpecificCultureType.Fr_Fr: return LorlaTo.Resources.Strings.Doc.Pref_MenuItem_FrFr;
                    case AppSpecificCultureType.Ja_Jp: return LorlaTo.Resources.Strings.Doc.Pref_MenuItem_JaJp;
                    case AppSpecificCultureType.Pt_Pt: return LorlaTo.Resources.Strings.Doc.Pref_MenuItem_PtPt;
                    default:
                        break;
                }
                return string.Empty;
            }
        }

        public bool IsStartWindowAlwaysShowEnabled
        {
            get { return AppSettings.Default.IsStartWindowAlwaysShowEnabled; }
            set { AppSettings.Default.IsStartWindowAlwaysShowEnabled = value; }
        }

        /// <summary>
        /// Forwards to a setting with a different name, IsDevAnalyticsEnabled. The change handler
        /// maps that name back to this property.
        /// </summary>
        public bool IsBetaAnalyticsEnabled
        {
            get { return AppSettings.Default.IsDevAnalyticsEnabled; }
            set { AppSettings.Default.IsDevAnalyticsEnabled = value; }
        }

        public bool IsTemporaryDirectoryShared
        {
            get { return AppSettings.Default.IsTemporaryDirectoryShared; }
            set { AppSettings.Default.IsTemporaryDirectoryShared = value; }
        }

        public bool IsSampleProjectNotificationEnabled
        {
            get { return AppSettings.Default.IsSampleProjectNotificationEnabled; }
            set { AppSettings.Default.IsSampleProjectNotificationEnabled = value; }
        }

        public bool IsNoWallsNotificationEnabled
        {
			get { return AppSettings.Default.IsNoWallsNotificationEnabled; }
			set { AppSettings.Default.IsNoWallsNotificationEnabled = value; }
		}

		public bool IsTriangulationVisible
        {
            get { return AppSettings.Default.IsTriangulationVisible; }
            set { AppSettings.Default.IsTriangulationVisible = value; }
        }

        public bool IsIsolinesVisible
        {
            get { return AppSettings.Default.IsIsolinesVisible; }
            set { AppSettings.Default.IsIsolinesVisible = value; }
        }

        /// <summary>
        /// Replaces line breaks with spaces, then trims both ends. For example, "a\nb\n" becomes "a
        /// b".
        /// </summary>
        public string IperfVersion => IperfServiceManagement.IperfVersion.Replace('\n', ' ').Trim();

        public DevelopmentPreferencesViewModel()
        {
            m_IsDisposed = false;
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
        }

        /// <summary>
        /// m_IsDisposed makes repeated calls no-ops, so the handler is removed at most once.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;
                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
            }
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Events whose sender is not an AppSettings are ignored.
            AppSettings settings = sender as AppSettings;

            if (settings != null)
                switch (args.PropertyName)
                {
                    // Also refreshes the display name, which is derived from the same setting.
                    case "AppSpecificCultureTypeCurrent":
                        RaisePropertyChangedEvent("AppSpecificCultureTypeCurrent");
                        RaisePropertyChangedEvent("AppSpecificCultureTypeCurrentName");
                        break;
                    case "IsStartWindowAlwaysShowEnabled":
                        RaisePropertyChangedEvent("IsStartWindowAlwaysShowEnabled");
                        break;
                    // Raised under IsBetaAnalyticsEnabled, the name this class exposes for the
                    // setting.
                    case "IsDevAnalyticsEnabled":
                        RaisePropertyChangedEvent("IsBetaAnalyticsEnabled");
                        break;
                    case "IsTemporaryDirectoryShared":
                        RaisePropertyChangedEvent("IsTemporaryDirectoryShared");
                        break;
                    case "IsSampleProjectNotificationEnabled":
                        RaisePropertyChangedEvent("IsSampleProjectNotificationEnabled");
                        break;
                    case "IsNoWallsNotificationEnabled":
                        RaisePropertyChangedEvent("IsNoWallsNotificationEnabled");
                        break;
                    case "IsTriangulationVisible":
                        RaisePropertyChangedEvent("IsTriangulationVisible");
                        break;
                    case "IsIsolinesVisible":
                        RaisePropertyChangedEvent("IsIsolinesVisible");
                        break;
                    // Changes to settings not exposed here are ignored.
                    default:
                        break;
                }
        }
    }
}
