using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime;
using System.Windows;
using System.Windows.Threading;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Data.Inspector;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Core.Heatmaps.Render;
using LorlaTo.Core.Installation;
using LorlaTo.Core.Scan;
using LorlaTo.Models;
using LorlaTo.Models.Reports;
using LorlaTo.Resources;
using LorlaTo.Resources.Xml;
using LorlaTo.ViewModels;
using LorlaTo.Base.Services;
using BaseFramework.Composition;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using SpecialFolder = System.Environment.SpecialFolder;

namespace LorlaTo
{
    /// <summary>
    /// App class - entry point when the application is started.
    /// </summary>
    public partial class App
    {
        #region Static members

        public static App Current => Application.Current as App;

        public static bool IsDev => Current.m_IsDev;

        public static string Name => Current.m_Name;

        public static Version Version => Current.m_Version;

        public static Random Random => Current.m_Random;

        public static Composer IoC => (Application.Current as App).m_IoC;

        public static IDebug Debug => IoC.GetOne<IDebug>();

        public static DebugRepositoryListener DebugRepositoryListener => IoC.GetOne<DebugRepositoryListener>();

        public static AnalyticManagement Analytics => IoC.GetOne<AnalyticManagement>();

        public static WlanServiceManagement WlanServiceManagement => IoC.GetOne<WlanServiceManagement>();

        public static ScanManagement ScanManagement => IoC.GetOne<ScanManagement>();

        public static IperfServiceManagement IperfServiceManagement => IoC.GetOne<IperfServiceManagement>();

        public static KeyActivator KeyActivator => IoC.GetOne<KeyActivator>();

        public static Features Features => IoC.GetOne<Features>();

        public static AliasManagement AliasManagement => IoC.GetOne<AliasManagement>();

        public static AliasLoader AliasLoader => IoC.GetOne<AliasLoader>();

        public static VendorsLoader VendorsLoader => IoC.GetOne<VendorsLoader>();

        public static ReportCreator ReportCreator => IoC.GetOne<ReportCreator>();

        public static Scheduler Scheduler => IoC.GetOne<Scheduler>();

        public static Core.Data.Planning.ProjectManagement PlanningProjectManagement => IoC.GetOne<Core.Data.Planning.ProjectManagement>();

        public static IParametersProvider ParametersProvider => IoC.GetOne<IParametersProvider>();

        public static IAntennaParser AntennaParser => IoC.GetOne<IAntennaParser>();

        public static IAntennaFormatter AntennaFormatter => IoC.GetOne<IAntennaFormatter>();

        public static IAntennaProvider AntennaProvider => IoC.GetOne<IAntennaProvider>();

        public static MaterialManagement PlanningMaterialManagement => IoC.GetOne<MaterialManagement>();

        public static Core.Data.Survey.ProjectManagement SurveyProjectManagement => IoC.GetOne<Core.Data.Survey.ProjectManagement>();

        public static DsProtector DsProtector => IoC.GetOne<DsProtector>();

        public static UpdateManagement UpdateManagement => IoC.GetOne<UpdateManagement>();

        public static Navigator Navigator => IoC.GetOne<Navigator>();

        public static HttpSpeedTestManagement HttpSpeedTestManagement => IoC.GetOne<HttpSpeedTestManagement>();

        public static HeatmapRenderer HeatmapRenderer => IoC.GetOne<HeatmapRenderer>();

        public static FastHeatmapRenderer FastHeatmapRenderer => IoC.GetOne<FastHeatmapRenderer>();

        public static RasterHeatmapRenderer RasterHeatmapRenderer => IoC.GetOne<RasterHeatmapRenderer>();

        #endregion

        #region Fields

        readonly bool m_IsDev;

        readonly string m_Name;

        readonly Version m_Version;

        readonly Random m_Random;

        readonly Composer m_IoC;

        bool m_IsUnhandledExceptionOccurred;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        [SuppressMessage("Usage", "S3010:Static fields should not be updated in constructors")]
        public App()
        {
            #region Preparatory operations

#if DEBUG
            bool isDev = true;
#else
            bool isDev = false;
#endif

            Assembly assembly = Assembly.GetEntryAssembly();

            m_IsUnhandledExceptionOccurred = false;
            m_IsDev = isDev;
            m_Name = assembly.GetName().Name;
            m_Version = assembly.GetName().Version;
            m_Random = new Random();
            m_IoC = new Composer();

            if (AppSettings.Default.InitSettingsStorage())
            {
                AppSettings.Default.RepairSomeProperties();
                AppSettings.Default.SetOnceSomeProperties();
                AppSettings.Default.ResetSomeProperties();

                if (Directory.Exists(GetSpecialDirectoryPath(SpecialDirectoryType.RootOld)) &&
                    !Directory.Exists(GetSpecialDirectoryPath(SpecialDirectoryType.Root)))
                {
                    Directory.Move(GetSpecialDirectoryPath(SpecialDirectoryType.RootOld),
                        GetSpecialDirectoryPath(SpecialDirectoryType.Root));
                }

                Configurate();
                SetCulture();

                Debug.Log(ImportanceType.Info, $"LorlaTo version: {m_Version}");
                Debug.Log(ImportanceType.Info, "OS version: " + Environment.OSVersion.VersionString);
                Debug.Log(ImportanceType.Info, $"CLR version: {Environment.Version}");
                Debug.Log(ImportanceType.Info,
                    $"Culture: {nameof(CultureInfo.DefaultThreadCurrentCulture)} = {CultureInfo.DefaultThreadCurrentCulture.Name} :: {nameof(CultureInfo.DefaultThreadCurrentUICulture)} = {CultureInfo.DefaultThreadCurrentUICulture}");

                AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
                SingleInstanceManager.Default.StartupNextInstance += SingleInstanceManager_StartupNextInstance;
                DispatcherUnhandledException += App_DispatcherUnhandledException;
                return;
            }

            Shutdown();
            #endregion
        }

        /// <summary>
        /// Logic to configurate all what is needed to be configurate.
        /// </summary>
        void Configurate()
        {
            CompositionRoot compositionRoot = new CompositionRoot(
                m_IoC,
                GetSpecialDirectoryPath,
                new DispatcherSynchronizationContext(Dispatcher),
                m_IsDev,
                m_Name,
                m_Version,
                AppSettings.Default.AnalyticsClientId
            );

            compositionRoot.Register();
        }

        /// <summary>
        /// Logic to set culture, if it is needed.
        /// </summary>
        void SetCulture()
        {
            if (m_IsDev)
            {
                CultureInfo cultureInfo = AppSettings.Default.AppSpecificCultureTypeCurrent switch
                {
                    AppSpecificCultureType.De_De => CultureInfo.CreateSpecificCulture("de-DE"),
                    AppSpecificCultureType.En_Us => CultureInfo.CreateSpecificCulture("en-US"),
                    AppSpecificCultureType.Es_Es => CultureInfo.CreateSpecificCulture("es-ES"),
                    AppSpecificCultureType.Fr_Fr => CultureInfo.CreateSpecificCulture("fr-FR"),
                    AppSpecificCultureType.Ja_Jp => CultureInfo.CreateSpecificCulture("ja-JP"),
                    AppSpecificCultureType.Pt_Pt => CultureInfo.CreateSpecificCulture("pt-PT"),
                    _ => null,
                };

                if (cultureInfo != null)
                {
                    CultureInfo.CurrentCulture = cultureInfo;
                    CultureInfo.CurrentUICulture = cultureInfo;
                }
            }

            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture;
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture;
        }

        /// <summary>
        /// Get full path corresponding to provided special directory type.
        /// </summary>
        /// <param name="type">Special directory type.</param>
        /// <returns>Full path to the special directory.</returns>
        public static string GetSpecialDirectoryPath(SpecialDirectoryType type)
        {
            string sharedPath = Path.Combine(Environment.GetFolderPath(SpecialFolder.ApplicationData), "Peldatro",
                AppSettings.Default.IsTemporaryDirectoryShared ? "LorlaTo" : "LorlaTo");

            string backupsPath = Path.Combine(Environment.GetFolderPath(SpecialFolder.Personal), $"LorlaTo Backups");

            return type switch
            {
                SpecialDirectoryType.Root => sharedPath,
                SpecialDirectoryType.RootOld => $"{sharedPath} 3",
                SpecialDirectoryType.Temporary => Path.Combine(sharedPath, "Temp"),
                SpecialDirectoryType.Logs => Path.Combine(sharedPath, "Logs"),
                SpecialDirectoryType.Autosaves => Path.Combine(sharedPath, "AutoSaveProjects"),
                SpecialDirectoryType.Updates => Path.Combine(sharedPath, "Updates"),
                SpecialDirectoryType.SurveyProjectCards => Path.Combine(sharedPath, "SurveyProjectCards"),
                SpecialDirectoryType.PlanningProjectCards => Path.Combine(sharedPath, "PredictiveProjectCards"),
                SpecialDirectoryType.Backups => backupsPath,
                SpecialDirectoryType.SurveyBackups => Path.Combine(backupsPath, "SurveyProjects"),
                SpecialDirectoryType.PlanningBackups => Path.Combine(backupsPath, "PlanningProjects"),
                SpecialDirectoryType.PlanningParameters => Path.Combine(sharedPath, "PredictiveParameters"),
                SpecialDirectoryType.Projects => Path.Combine(sharedPath, "Projects"),
                SpecialDirectoryType.WebView => Path.Combine(sharedPath, "WebView"),
                _ => throw new ParameterException(nameof(type), type),
            };
        }

        /// <summary>
        /// Logic to run an application.
        /// </summary>
        /// <param name="args">Arguments.</param>
        protected override void OnStartup(StartupEventArgs args)
        {
            base.OnStartup(args);

            if (DsProtector.CheckFilesForDigitalSignature())
            {
                if (AppSettings.Default.AppRunCount == 1)
                {
                    UpdateManagement.RemoveInstalled();
                }

                if (Navigator.Start())
                {
                    VendorsLoader.Reload();
                    AliasLoader.Reload();
                    Navigator.Main(args.Args);
                    return;
                }

                Shutdown();
                return;
            }

            Navigator.Alert(DgBox.GetAppDsErrorViewModel());
            Shutdown();
        }

        #region Events

        static void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (sender is AppSettings appSettings)
            {
                switch (args.PropertyName)
                {
                    case nameof(AppSettings.IsAnalyticsEnabled):
                    case nameof(AppSettings.IsDevAnalyticsEnabled):
                        Analytics.IsEnabled = IsDev ? appSettings.IsDevAnalyticsEnabled : appSettings.IsAnalyticsEnabled;
                        break;
                }
            }
        }

        void SingleInstanceManager_StartupNextInstance(object sender, Microsoft.VisualBasic.ApplicationServices.StartupNextInstanceEventArgs args)
        {
            if (sender is SingleInstanceManager)
            {
                Window window = MainWindow;
                window?.Activate();
                window?.Focus();
            }
        }

        void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs args)
        {
            if (!m_IsUnhandledExceptionOccurred)
            {
                m_IsUnhandledExceptionOccurred = true;

                Debug.Log(ImportanceType.Error, args.Exception, "An unhandled exception occurred.");
                Navigator.Report(Report.CreateCrashReport(m_Version, args.Exception));
                args.Handled = true;
            }

            Shutdown();
        }

        #endregion
    }
}
