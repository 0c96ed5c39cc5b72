/*
 * Registers the application's services, view-model factories and settings wrappers in a Composer
 * container. The constructor only checks and stores the host values, and Register must be called
 * afterwards. Register runs nine private steps in a fixed order. Each step binds an implementation
 * to interfaces or to its own type, with constructor arguments given either as fixed objects
 * (paths from the directory delegate, the version, AppSettings.Default) or as types for the
 * container to resolve. Many arguments are lambdas that look up Navigator, activation or
 * speed-test services each time they run, so services that Navigator itself depends on can still
 * call back into it. GetWindowsCountryId reads the Windows region through a kernel32 call to fill
 * in the analytics parameters.
 */
using System;
using System.Text;
using System.Threading;
using BaseFramework.Composition;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Services;
using LorlaTo.Configuration;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Data.Inspector;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Heatmaps.Models;
using LorlaTo.Core.Heatmaps.Render;
using LorlaTo.Core.Installation;
using LorlaTo.Core.Scan;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Infrastructure;
using LorlaTo.Infrastructure.Activation;
using LorlaTo.Infrastructure.Analytics;
using LorlaTo.Infrastructure.Configuration;
using LorlaTo.Infrastructure.IeDataParser;
using LorlaTo.Infrastructure.IperfServices;
using LorlaTo.Infrastructure.JsonServices;
using LorlaTo.Infrastructure.LegacyProjectFormat;
using LorlaTo.Infrastructure.Preferences;
using LorlaTo.Infrastructure.Reporting;
using LorlaTo.Infrastructure.UniversalProjectFormat;
using LorlaTo.Infrastructure.WiFi;
using LorlaTo.Models;
using LorlaTo.Models.Reports;
using LorlaTo.Resources.Strings;
using LorlaTo.Resources.Xml;
using LorlaTo.UseCases.Activation;
using LorlaTo.UseCases.Diagnostics;
using LorlaTo.UseCases.Projects;
using LorlaTo.ViewModels;
using LorlaTo.Infrastructure.Engine;
using LorlaTo.Views;

namespace LorlaTo
{
    /// <summary>
    /// Holds no registrations of its own. Every binding goes into the supplied Composer, so the
    /// container's state is whatever Register builds up.
    /// </summary>
    public sealed class CompositionRoot
    {
        /// <summary>
        /// The container each step registers into. The lambdas below also capture it and resolve
        /// from it whenever they are invoked, which can be long after Register has returned.
        /// </summary>
        private readonly Composer m_IoC;

        /// <summary>
        /// Maps a SpecialDirectoryType to a folder path. It is called while Register runs, so each
        /// path handed to a constructor is the value the delegate returned at that moment and is
        /// not looked up again.
        /// </summary>
        private readonly Func<SpecialDirectoryType, string> m_GetSpecialDirectoryPath;

        /// <summary>
        /// Passed to both ProjectAutosave instances, the one built in RegisterPlanning and the one
        /// built in RegisterSurvey.
        /// </summary>
        private readonly SynchronizationContext m_SynchronizationContext;

        /// <summary>
        /// Forwarded to the analytics provider, the activation view-model context and the
        /// preferences factory.
        /// </summary>
        private readonly bool m_IsDev;

        /// <summary>
        /// Used only as a constructor argument of UpdateManagement.
        /// </summary>
        private readonly string m_Name;

        private readonly Version m_Version;

        /// <summary>
        /// Read only once, when the analytics parameters are built in
        /// RegisterAnalyticsAndReporting.
        /// </summary>
        private readonly string m_AnalyticsClientId;

        /// <summary>
        /// All reference parameters are required; isDev is a plain flag and needs no check.
        /// </summary>
        public CompositionRoot(
            Composer ioc,
            Func<SpecialDirectoryType, string> getSpecialDirectoryPath,
            SynchronizationContext synchronizationContext,
            bool isDev,
            string name,
            Version version,
            string analyticsClientId)
        {
            // Each check throws ParameterException with the parameter name and its null value
            // before any field is assigned.
            if (ioc == null)
            {
                throw new ParameterException("ioc", ioc);
            }

            if (getSpecialDirectoryPath == null)
            {
                throw new ParameterException("getSpecialDirectoryPath", getSpecialDirectoryPath);
            }

            if (synchronizationContext == null)
            {
                throw new ParameterException("synchronizationContext", synchronizationContext);
            }

            if (name == null)
            {
                throw new ParameterException("name", name);
            }

            if (version == null)
            {
                throw new ParameterException("version", version);
            }

            if (analyticsClientId == null)
            {
                throw new ParameterException("analyticsClientId", analyticsClientId);
            }

            // Assignment happens only after every check has passed, so a constructed instance
            // never holds a null reference argument.
            m_IoC = ioc;
            m_GetSpecialDirectoryPath = getSpecialDirectoryPath;
            m_SynchronizationContext = synchronizationContext;
            m_IsDev = isDev;
            m_Name = name;
            m_Version = version;
            m_AnalyticsClientId = analyticsClientId;
        }

        /// <summary>
        /// Order matters: diagnostics come first because later steps call GetOne&lt;IDebug&gt;
        /// directly while registering, and shared services must exist before planning and
        /// navigation read them eagerly.
        /// </summary>
        public void Register()
        {
            RegisterDiagnostics();
            RegisterAnalyticsAndReporting();
            RegisterScanning();
            RegisterActivation();
            // RegisterSharedServices must come before RegisterInstallationAndNavigation, because
            // the preferences factory registration reads AliasManagement.AliasStorageDefault
            // through GetOne while it registers.
            RegisterSharedServices();
            RegisterPlanning();
            RegisterSurvey();
            RegisterInstallationAndNavigation();
            RegisterHeatmaps();
        }

        /// <summary>
        /// Builds the Debugger with ImportanceType.Info and gives it two listeners: a repository
        /// listener over the Logs directory and a console listener. TypeCtorParameterMany hands the
        /// Debugger all IDebugListener registrations.
        /// </summary>
        private void RegisterDiagnostics()
        {
            // Debugger is exposed both as itself and as IDebug so ReporterContext can take the
            // concrete instance while other services use the interface; it collects every
            // registered IDebugListener.
            m_IoC
                .GetTypeSupplier<Debugger>(true)
                .For<Debugger>()
                .For<IDebug>()
                .ObjectCtorParameter(ImportanceType.Info)
                .TypeCtorParameterMany<IDebugListener>()
                .Register();

            // Registered as itself too, so reports can attach this listener's log files from the
            // Logs directory.
            m_IoC
                .GetTypeSupplier<DebugRepositoryListener>(true)
                .For<DebugRepositoryListener>()
                .For<IDebugListener>()
                .ObjectCtorParameter(m_GetSpecialDirectoryPath(SpecialDirectoryType.Logs))
                .ObjectCtorParameter("ns")
                .Register();

            // Registered only under IDebugListener. In this file that set is consumed by the
            // Debugger alone.
            m_IoC.RegisterTypeSupplierFor<ConsoleListener, IDebugListener>(true);
        }

        /// <summary>
        /// Prepares the analytics provider and the feedback-report chain: transport, Reporter,
        /// ReporterContext and the reporter view-model factory that Navigator later receives.
        /// </summary>
        private void RegisterAnalyticsAndReporting()
        {
            // Built once, during registration. The country from GetWindowsCountryId may be null,
            // and the UI culture name is read now, so a culture change later in the session does
            // not reach these parameters.
            var analyticsApiParams = ApiParams.CreateSpecial(
                m_AnalyticsClientId,
                "LorlaTo",
                m_Version.ToString(4),
                string.Empty,
                "win",
                GetWindowsCountryId(),
                System.Globalization.CultureInfo.CurrentUICulture.Name);

            // The dev flag is passed through so development builds can be told apart in analytics.
            m_IoC
                .GetTypeSupplier<GoogleAnalyticsServiceProvider>(true)
                .For<IAnalyticalServiceProvider>()
                .ObjectCtorParameter(analyticsApiParams)
                .ObjectCtorParameter(m_IsDev)
                .TypeCtorParameterOne<IDebug>(false)
                .Register();

            // Registered under its own concrete type, which is how ActivationInteraction asks for
            // it.
            m_IoC.RegisterTypeSupplierFor<AnalyticManagement, AnalyticManagement>(true);

            // Reporter below asks for IReportTransport, and that request resolves to this class.
            m_IoC.RegisterTypeSupplierFor<HttpReportTransport, IReportTransport>(true);

            // Reporter is exposed as itself and as IReportSender; feedback reports go to the fixed
            // submit address from Refs over the registered HTTP transport.
            m_IoC
                .GetTypeSupplier<UseCases.Diagnostics.Reporter>(true)
                .For<UseCases.Diagnostics.Reporter>()
                .For<IReportSender>()
                .TypeCtorParameterOne<IReportTransport>(true)
                .ObjectCtorParameter(new Uri(Refs.FeedbackReportSubmit))
                .Register();

            m_IoC
                .GetTypeSupplier<ReporterContext>(true)
                .For<IReporterContext>()
                .TypeCtorParameterOne<Debugger>(true)
                .TypeCtorParameterOne<DebugRepositoryListener>(true)
                .Register();

            // Combines the sender and the context. Navigator receives this factory through
            // IReporterViewModelFactory.
            m_IoC
                .GetTypeSupplier<ReporterViewModelFactory>(true)
                .For<IReporterViewModelFactory>()
                .TypeCtorParameterOne<IReportSender>(true)
                .TypeCtorParameterOne<IReporterContext>(true)
                .Register();
        }

        /// <summary>
        /// Registers the WLAN, HTTP speed-test and iperf services. Providers sit behind interfaces,
        /// while the management classes are registered under their own types. The preferences
        /// lambdas later resolve IperfServiceManagement and HttpSpeedTestManagement by those
        /// concrete types.
        /// </summary>
        private void RegisterScanning()
        {
            m_IoC.RegisterTypeSupplierFor<IeDataParserClient, IIeDataParser>(true);
            m_IoC.RegisterTypeSupplierFor<WlanServiceProvider, IWlanServiceProvider>(true);
            m_IoC.RegisterTypeSupplierFor<WlanServiceManagement, WlanServiceManagement>(true);
            m_IoC.RegisterTypeSupplierFor<HttpSpeedTestProvider, IHttpSpeedTestProvider>(true);
            m_IoC.RegisterTypeSupplierFor<HttpSpeedTestManagement, HttpSpeedTestManagement>(true);

            // Both iperf services work out of the Temporary directory.
            m_IoC
                .GetTypeSupplier<IperfSpeedTestProvider>(true)
                .For<IIperfSpeedTestProvider>()
                .ObjectCtorParameter(m_GetSpecialDirectoryPath(SpecialDirectoryType.Temporary))
                .Register();

            m_IoC.RegisterTypeSupplierFor<ScanManagement, ScanManagement>(true);

            // Unlike IperfSpeedTestProvider above, this provider also receives IDebug.
            m_IoC
                .GetTypeSupplier<IperfServiceProvider>(true)
                .For<IIperfServiceProvider>()
                .ObjectCtorParameter(m_GetSpecialDirectoryPath(SpecialDirectoryType.Temporary))
                .TypeCtorParameterOne<IDebug>(false)
                .Register();

            m_IoC.RegisterTypeSupplierFor<IperfServiceManagement, IperfServiceManagement>(true);
        }

        /// <summary>
        /// Builds the activation graph. A key client and KeyActivator feed a shared
        /// ActivationEngine. Key, offline and lifecycle front ends sit on top of the engine, and
        /// view-model contexts reach those front ends through lambdas.
        /// </summary>
        private void RegisterActivation()
        {
            // Besides the fixed strings, the client receives the Root directory joined with
            // LorlaTo.act, the same path that ActivationLifecycle gets as its second file path.
            m_IoC
                .GetTypeSupplier<KeyActivatorClient>(true)
                .For<IKeyActivatorClient>()
                .ObjectCtorParameter("YOUR-ACTIVATION-SERVICE-KEY")
                .ObjectCtorParameter(System.IO.Path.Combine(m_GetSpecialDirectoryPath(SpecialDirectoryType.Root), "LorlaTo.act"))
                .ObjectCtorParameter("{00000000-0000-0000-0000-000000000000}")
                .ObjectCtorParameter(string.Empty)
                .TypeCtorParameterOne<IDebug>(false)
                .Register();
            // Registered under its own type so that ActivationEngine and the view-model context
            // lambdas resolve the same KeyActivator instance.
            m_IoC.RegisterTypeSupplierFor<KeyActivator, KeyActivator>(true);
            // Features is later taken by Navigator and queried by the preferences lambdas on each
            // call.
            m_IoC.RegisterTypeSupplierFor<Features, Features>(true);

            // One ActivationEngine instance serves three interfaces, so key, offline and lifecycle
            // activation share state.
            m_IoC
                .GetTypeSupplier<ActivationEngine>(true)
                .For<IKeyActivationEngine>()
                .For<IOfflineActivationEngine>()
                .For<IActivationLifecycleEngine>()
                .TypeCtorParameterOne<KeyActivator>(true)
                .TypeCtorParameterOne<IDebug>(false)
                .Register();
            // Navigator is resolved inside the lambda, at call time, because Navigator itself
            // depends on IActivationLifecycle; resolving it here would create a construction
            // cycle.
            m_IoC
                .GetTypeSupplier<ActivationLifecycleInteraction>(true)
                .For<IActivationLifecycleInteraction>()
                .ObjectCtorParameter<Func<DgBoxViewModel, DgBoxButtonResult>>(model => m_IoC.GetOne<Navigator>(true).Alert(model))
                .Register();
            // Gets two activation file paths: one in a fixed subfolder of the user's
            // ApplicationData folder and one in the Root directory. The clock is a delegate, so
            // each call reads the current UTC time rather than a time fixed at registration.
            m_IoC
                .GetTypeSupplier<ActivationLifecycle>(true)
                .For<IActivationLifecycle>()
                .TypeCtorParameterOne<IActivationLifecycleEngine>(true)
                .TypeCtorParameterOne<IActivationLifecycleInteraction>(true)
                .ObjectCtorParameter(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Peldatro", "LorlaTo", "LorlaTo.act"))
                .ObjectCtorParameter(System.IO.Path.Combine(m_GetSpecialDirectoryPath(SpecialDirectoryType.Root), "LorlaTo.act"))
                .TypeCtorParameterOne<IDebug>(false)
                .ObjectCtorParameter<Func<DateTime>>(() => DateTime.UtcNow)
                .Register();

            // Resolved lazily because OfflineActivation depends on the interaction, which depends
            // on the factory built from this context; an eager lookup would loop.
            m_IoC
                .GetTypeSupplier<ActivationOfflineViewModelContext>(true)
                .For<IActivationOfflineViewModelContext>()
                .ObjectCtorParameter<Func<Key, System.Threading.Tasks.Task>>(key => m_IoC.GetOne<IOfflineActivation>(true).SaveRequest(key))
                .ObjectCtorParameter<Func<System.Threading.Tasks.Task<bool>>>(() => m_IoC.GetOne<IOfflineActivation>(true).ActivateUsingResponse())
                .Register();
            // The offline activation view-model factory wraps the context above;
            // ActivationInteraction takes it as a constructor argument.
            m_IoC
                .GetTypeSupplier<ActivationOfflineViewModelFactory>(true)
                .For<IActivationOfflineViewModelFactory>()
                .TypeCtorParameterOne<IActivationOfflineViewModelContext>(true)
                .Register();
            // Offline activation storage, handed to OfflineActivation below as
            // IOfflineActivationStorage.
            m_IoC.RegisterTypeSupplierFor<FileOfflineActivationStorage, IOfflineActivationStorage>(true);

            // One ActivationInteraction instance serves both key and offline activation
            // interfaces.
            m_IoC
                .GetTypeSupplier<ActivationInteraction>(true)
                .For<IKeyActivationInteraction>()
                .For<IOfflineActivationInteraction>()
                .TypeCtorParameterOne<Navigator>(true)
                .TypeCtorParameterOne<AnalyticManagement>(true)
                .TypeCtorParameterOne<IActivationOfflineViewModelFactory>(true)
                .Register();
            // Combines the offline engine, interaction and storage. The two offline context
            // lambdas reach this registration through IOfflineActivation.
            m_IoC
                .GetTypeSupplier<OfflineActivation>(true)
                .For<IOfflineActivation>()
                .TypeCtorParameterOne<IOfflineActivationEngine>(true)
                .TypeCtorParameterOne<IOfflineActivationInteraction>(true)
                .TypeCtorParameterOne<IOfflineActivationStorage>(true)
                .TypeCtorParameterOne<IDebug>(false)
                .Register();
            // The activate delegate of IActivationViewModelContext resolves this registration
            // through IKeyActivation.
            m_IoC
                .GetTypeSupplier<KeyActivation>(true)
                .For<IKeyActivation>()
                .TypeCtorParameterOne<IKeyActivationEngine>(true)
                .TypeCtorParameterOne<IKeyActivationInteraction>(true)
                .Register();

            // Each delegate resolves its service on every call, so this context can be built
            // before KeyActivator, IKeyActivation or Navigator, and always reaches the registered
            // single instance.
            m_IoC
                .GetTypeSupplier<ActivationViewModelContext>(true)
                .For<IActivationViewModelContext>()
                .ObjectCtorParameter(m_IsDev)
                .ObjectCtorParameter<Func<Key, System.Threading.Tasks.Task<KeyInfo>>>(key => m_IoC.GetOne<KeyActivator>(true).GetKeyInfo(key))
                .ObjectCtorParameter<Func<KeyInfo, bool>>(info => m_IoC.GetOne<KeyActivator>(true).IsKeyLegacyPaid(info))
                .ObjectCtorParameter<Func<Key, System.Threading.Tasks.Task<bool>>>(key => m_IoC.GetOne<IKeyActivation>(true).Activate(key))
                .ObjectCtorParameter<Func<DgBoxViewModel, DgBoxButtonResult>>(model => m_IoC.GetOne<Navigator>(true).Alert(model))
                .ObjectCtorParameter<Action<Uri>>(uri => m_IoC.GetOne<Navigator>(true).Browse(uri))
                .Register();
            // Navigator takes this factory as IActivationViewModelFactory.
            m_IoC
                .GetTypeSupplier<ActivationViewModelFactory>(true)
                .For<IActivationViewModelFactory>()
                .TypeCtorParameterOne<IActivationViewModelContext>(true)
                .Register();
        }

        /// <summary>
        /// All five services are registered under their own concrete types with no explicit
        /// constructor arguments.
        /// </summary>
        private void RegisterSharedServices()
        {
            m_IoC.RegisterTypeSupplierFor<AliasManagement, AliasManagement>(true);
            m_IoC.RegisterTypeSupplierFor<AliasLoader, AliasLoader>(true);
            m_IoC.RegisterTypeSupplierFor<VendorsLoader, VendorsLoader>(true);
            m_IoC.RegisterTypeSupplierFor<ReportCreator, ReportCreator>(true);
            m_IoC.RegisterTypeSupplierFor<Scheduler, Scheduler>(true);
        }

        /// <summary>
        /// The ProjectAutosave passed here is constructed immediately while this method runs, not
        /// when ProjectManagement is resolved. Its file is Project.netspp in the Autosaves
        /// directory, and its IDebug comes from an eager GetOne.
        /// </summary>
        private void RegisterPlanning()
        {
            // Planning and survey each get their own ProjectManagement with separate project card
            // folders and separate autosave files, distinguished by the .netspp and .netspu
            // extensions.
            m_IoC
                .GetTypeSupplier<Core.Data.Planning.ProjectManagement>(true)
                .For<Core.Data.Planning.ProjectManagement>()
                .TypeCtorParameterMany<IProjectFormatter>()
                .ObjectCtorParameter(m_GetSpecialDirectoryPath(SpecialDirectoryType.PlanningProjectCards))
                .ObjectCtorParameter(new ProjectAutosave(new FileProjectBackupStorage(), m_SynchronizationContext,
                    System.IO.Path.Combine(m_GetSpecialDirectoryPath(SpecialDirectoryType.Autosaves), "Project.netspp"), m_IoC.GetOne<IDebug>(true)))
                .TypeCtorParameterOne<IClassicPlanningEngine>(true)
                .TypeCtorParameterOne<IRasterPlanningEngine>(true)
                .TypeCtorParameterOne<IRaysPlanningEngine>(true)
                .TypeCtorParameterOne<IParametersProvider>(true)
                .TypeCtorParameterOne<IDebug>(false)
                .Register();
            // Registered under IProjectFormatter, so it joins the formatter set that both
            // ProjectManagement classes receive through TypeCtorParameterMany.
            m_IoC
                .GetTypeSupplier<PlanningUniversalProjectFormatter>(true)
                .For<IProjectFormatter>()
                .TypeCtorParameterOne<IAntennaFormatter>(true)
                .TypeCtorParameterOne<IAntennaProvider>(true)
                .ObjectCtorParameter(m_GetSpecialDirectoryPath(SpecialDirectoryType.Temporary))
                .ObjectCtorParameter(m_Version)
                .Register();

            // These three engines fill the classic, raster and rays engine parameters of the
            // planning ProjectManagement.
            m_IoC.RegisterTypeSupplierFor<ClassicPlanningEngine, IClassicPlanningEngine>(true);
            m_IoC.RegisterTypeSupplierFor<RasterPlanningEngine, IRasterPlanningEngine>(true);
            m_IoC.RegisterTypeSupplierFor<RaysPlanningEngine, IRaysPlanningEngine>(true);
            // The parameters provider receives the application version as its only explicit
            // argument.
            m_IoC.GetTypeSupplier<ParametersProvider>(true)
                .For<IParametersProvider>()
                .ObjectCtorParameter(m_Version)
                .Register();
            m_IoC.RegisterTypeSupplierFor<AntennaParser, IAntennaParser>(true);
            // JsonAntennaFormatter and AntennaProvider supply the two antenna interfaces that
            // PlanningUniversalProjectFormatter asks for.
            m_IoC.RegisterTypeSupplierFor<JsonAntennaFormatter, IAntennaFormatter>(true);
            m_IoC.RegisterTypeSupplierFor<AntennaProvider, IAntennaProvider>(true);

            // IMaterialFormatter resolves to JsonMaterialFormatter, registered next with the
            // application version.
            m_IoC
                .GetTypeSupplier<MaterialManagement>(true)
                .For<MaterialManagement>()
                .TypeCtorParameterOne<IMaterialFormatter>(true)
                .Register();
            m_IoC
                .GetTypeSupplier<JsonMaterialFormatter>(true)
                .For<IMaterialFormatter>()
                .ObjectCtorParameter(m_Version)
                .Register();
        }

        /// <summary>
        /// Follows the planning setup but uses SurveyProjectCards and a Project.netspu autosave,
        /// and receives no planning engines. Its autosave is also constructed right away and needs
        /// IDebug to be resolvable at this point.
        /// </summary>
        private void RegisterSurvey()
        {
            // Receives every registered IProjectFormatter, including the survey universal and
            // legacy formatters registered just below; the planning formatter registered earlier
            // is also in that set.
            m_IoC
                .GetTypeSupplier<Core.Data.Survey.ProjectManagement>(true)
                .For<Core.Data.Survey.ProjectManagement>()
                .TypeCtorParameterMany<IProjectFormatter>()
                .ObjectCtorParameter(m_GetSpecialDirectoryPath(SpecialDirectoryType.SurveyProjectCards))
                .ObjectCtorParameter(new ProjectAutosave(new FileProjectBackupStorage(), m_SynchronizationContext,
                    System.IO.Path.Combine(m_GetSpecialDirectoryPath(SpecialDirectoryType.Autosaves), "Project.netspu"), m_IoC.GetOne<IDebug>(true)))
                .TypeCtorParameterOne<IDebug>(false)
                .Register();
            // Registered with false, unlike most entries, so a new formatter instance is supplied
            // on each resolution.
            m_IoC
                .GetTypeSupplier<SurveyUniversalProjectFormatter>(false)
                .For<IProjectFormatter>()
                .ObjectCtorParameter(m_GetSpecialDirectoryPath(SpecialDirectoryType.Temporary))
                .ObjectCtorParameter(m_Version)
                .Register();
            // Also non-shared; it joins the IProjectFormatter set so older project files can still
            // be opened.
            m_IoC.RegisterTypeSupplierFor<LegacyProjectFormatter, IProjectFormatter>(false);
        }

        /// <summary>
        /// Registers the update manager, the About and preferences pieces, the settings wrappers
        /// and, last, Navigator. Most delegates here resolve Navigator only when they are called,
        /// because the objects that hold them are Navigator's own constructor arguments.
        /// </summary>
        private void RegisterInstallationAndNavigation()
        {
            // DsProtector is registered under its own type with no explicit arguments.
            m_IoC.RegisterTypeSupplierFor<DsProtector, DsProtector>(true);
            // The update manager takes the manifest address, app name and version, the Updates
            // download folder and a PEM public key for checking downloaded packages.
            m_IoC
                .GetTypeSupplierFor<UpdateManagement, UpdateManagement>(true)
                .ObjectCtorParameter(new Uri(Refs.UpdateManifest))
                .ObjectCtorParameter(m_Name)
                .ObjectCtorParameter(m_Version)
                .ObjectCtorParameter(0U)
                .ObjectCtorParameter(m_GetSpecialDirectoryPath(SpecialDirectoryType.Updates))
                .ObjectCtorParameter("-----BEGIN PUBLIC KEY-----\r\nMIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQDa4+Jp5VtNdz5IkNj4ZjaQwCQV\r\nzMeUsBcpCDXtMXHebG54Yc7MrY0rJKGV/SEGes/TFRaQ14uVwclJwQ3KQbEyM9Lt\r\n7O+mg437JQAcsuQw6PvOYFh6LOe8nIn3Yjwg4VXefLHapEEyJSL9qjJPzrzMJcP6\r\n8QgjYMqN7yjzbmuUMQIDAQAB\r\n-----END PUBLIC KEY-----")
                .TypeCtorParameterOne<IDebug>(false)
                .Register();
            // Browse and OpenActivation go through Navigator at call time, because
            // AboutViewModelFactory is itself a Navigator constructor argument.
            m_IoC
                .GetTypeSupplier<AboutViewModelFactory>(true)
                .For<IAboutViewModelFactory>()
                .ObjectCtorParameter(m_Version)
                .ObjectCtorParameter<Action<Uri>>(uri => m_IoC.GetOne<Navigator>(true).Browse(uri))
                .ObjectCtorParameter<Action<License>>(license => m_IoC.GetOne<Navigator>(true).OpenActivation(license))
                .Register();
            // The backup directory wrapper takes the Backups path fixed at registration and opens
            // folders through Navigator when asked.
            m_IoC
                .GetTypeSupplier<PrefsBackupDirectory>(true)
                .For<IPrefsBackupDirectory>()
                .ObjectCtorParameter(m_GetSpecialDirectoryPath(SpecialDirectoryType.Backups))
                .ObjectCtorParameter<Action<string>>(path => m_IoC.GetOne<Navigator>(true).ExploreDirectory(path))
                .TypeCtorParameterOne<IDebug>(false)
                .Register();
            // Every settings wrapper shares AppSettings.Default, so changes made through one are
            // visible through the others and through direct AppSettings access below.
            m_IoC
                .GetTypeSupplier<BackupSettings>(true)
                .For<IBackupSettings>()
                .ObjectCtorParameter(AppSettings.Default)
                .Register();
            m_IoC
                .GetTypeSupplier<InspectorIntervalSettings>(true)
                .For<IInspectorIntervalSettings>()
                .ObjectCtorParameter(AppSettings.Default)
                .Register();
            m_IoC
                .GetTypeSupplier<InspectorDisplaySettings>(true)
                .For<IInspectorDisplaySettings>()
                .ObjectCtorParameter(AppSettings.Default)
                .Register();
            m_IoC
                .GetTypeSupplier<PrivacySettings>(true)
                .For<IPrivacySettings>()
                .ObjectCtorParameter(AppSettings.Default)
                .Register();
            m_IoC
                .GetTypeSupplier<InspectorAccessPointSelectionSettings>(true)
                .For<IInspectorAccessPointSelectionSettings>()
                .ObjectCtorParameter(AppSettings.Default)
                .Register();
            // ISurveyDisplaySettings is consumed by Navigator, while ISurveyScanSettings goes to
            // both SurveyScanOptionsFactory and the preferences factory.
            m_IoC
                .GetTypeSupplier<SurveyDisplaySettings>(true)
                .For<ISurveyDisplaySettings>()
                .ObjectCtorParameter(AppSettings.Default)
                .Register();
            m_IoC
                .GetTypeSupplier<SurveyScanSettings>(true)
                .For<ISurveyScanSettings>()
                .ObjectCtorParameter(AppSettings.Default)
                .Register();

            // These delegates let preferences run iperf and HTTP speed tests behind a wait dialog
            // with a cancellation source, without depending on Navigator or the test services
            // directly.
            m_IoC
                .GetTypeSupplier<PrefsScanViewModelContext>(true)
                .For<IPrefsScanViewModelContext>()
                .ObjectCtorParameter<Func<string, string, string, bool, CancellationTokenSource, Delegate, object[], WaitResult>>((caption, message, description, indeterminate, cts, operation, arguments) =>
                    m_IoC.GetOne<Navigator>(true).Wait(caption, message, description, indeterminate, cts, operation, arguments))
                .ObjectCtorParameter<Func<string, ushort, TimeSpan, int?, int?, CancellationToken, string>>((host, port, duration, windowSize, parallelStreamCount, token) =>
                    m_IoC.GetOne<IperfServiceManagement>(true).DoTestConnection(host, port, duration, windowSize, parallelStreamCount, token))
                .ObjectCtorParameter<Func<string, int, CancellationToken, double>>((uri, packageSize, token) => m_IoC.GetOne<HttpSpeedTestManagement>(true).DoRunDownloadSpeedTest(uri, packageSize, token))
                .ObjectCtorParameter<Func<DgBoxViewModel, DgBoxButtonResult>>(model => m_IoC.GetOne<Navigator>(true).Alert(model))
                .Register();
            // The alias-creation check calls Features.AliasCreation(true) on each invocation, so
            // the answer can change while the application is running.
            m_IoC
                .GetTypeSupplier<PrefsAliasesViewModelContext>(true)
                .For<IPrefsAliasesViewModelContext>()
                .ObjectCtorParameter<Func<bool>>(() => m_IoC.GetOne<Features>(true).AliasCreation(true))
                .ObjectCtorParameter<Func<DgFilter, string>>(filter =>
                {
                   // A cancelled dialog is reported to the view model as null rather than an empty
                   // path.
                   return !m_IoC.GetOne<Navigator>(true).OpeningFileDialog(filter, out var path) ? null : path; 
                })
                .ObjectCtorParameter<Func<CsvFormatOptionsViewModel, bool>>(model => m_IoC.GetOne<Navigator>(true).Dialog<CsvFormatOptionsWindow>(model))
                .ObjectCtorParameter<Func<string, DgFilter, string>>((name, filter) =>
                {
                    // Same convention as the open dialog: null means the user cancelled saving.
                    return !m_IoC.GetOne<Navigator>(true).SavingFileDialog(name, filter, out var path) ? null : path; 
                })
                .ObjectCtorParameter<Action<string>>(filepath => m_IoC.GetOne<Navigator>(true).ExploreFile(filepath))
                .ObjectCtorParameter<Func<DgBoxViewModel, DgBoxButtonResult>>(model => m_IoC.GetOne<Navigator>(true).Alert(model))
                .TypeCtorParameterOne<IDebug>(false)
                .Register();
            // AliasStorageDefault is read once, here, through an eager GetOne, so the factory
            // keeps the value current at registration. The Features and iperf-version lambdas, by
            // contrast, are evaluated on each call.
            m_IoC
                .GetTypeSupplier<PrefsViewModelFactory>(true)
                .For<IPrefsViewModelFactory>()
                .ObjectCtorParameter(m_IsDev)
                .TypeCtorParameterOne<IInspectorIntervalSettings>(true)
                .ObjectCtorParameter(m_IoC.GetOne<AliasManagement>(true).AliasStorageDefault)
                .TypeCtorParameterOne<IPrefsAliasesViewModelContext>(true)
                .ObjectCtorParameter<Func<VisualizationType, bool>>(value => m_IoC.GetOne<Features>(true).VisualizationView(true, AppearanceType.Survey, false, value))
                .ObjectCtorParameter<Func<bool>>(() => m_IoC.GetOne<Features>(true).DataPointDetailsView(true, false))
                .ObjectCtorParameter<Func<string>>(() => m_IoC.GetOne<IperfServiceManagement>(true).IperfVersion)
                .TypeCtorParameterOne<IPrefsScanViewModelContext>(true)
                .TypeCtorParameterOne<IPrefsBackupDirectory>(true)
                .TypeCtorParameterOne<IBackupSettings>(true)
                .TypeCtorParameterOne<IPrivacySettings>(true)
                .TypeCtorParameterOne<ISurveyScanSettings>(true)
                .Register();
            m_IoC
                .GetTypeSupplier<UpdatePromptViewModelFactory>(true)
                .For<IUpdatePromptViewModelFactory>()
                .ObjectCtorParameter(m_Version)
                .ObjectCtorParameter<Func<bool>>(() => AppSettings.Default.IsAutoDownloadUpdateEnabled)
                .ObjectCtorParameter<Action<bool>>(value =>
                {
                    // Turning auto-download on or off clears any previously skipped package
                    // version first, so a changed preference re-offers versions the user had
                    // skipped.
                    AppSettings.Default.ResetPropertyValue(nameof(AppSettings.Default.SkipPackageVersion));
                    // This assignment comes after the reset, so the skipped version is cleared
                    // whether the preference turns on or off.
                    AppSettings.Default.IsAutoDownloadUpdateEnabled = value;
                })
                .ObjectCtorParameter<Action<Version>>(version => { AppSettings.Default.SkipPackageVersion = version.ToString(4); })
                .Register();
            // Registered under its own type; Navigator takes it directly as a constructor
            // argument.
            m_IoC
                .GetTypeSupplier<SurveyScanOptionsFactory>(true)
                .For<SurveyScanOptionsFactory>()
                .TypeCtorParameterOne<ISurveyScanSettings>(true)
                .Register();
            // Navigator is registered last among UI services because it takes most of the
            // factories and settings above; its own dependents reach it only through lambdas.
            m_IoC
                .GetTypeSupplier<Navigator>(true)
                .For<Navigator>()
                .TypeCtorParameterOne<Features>(true)
                .TypeCtorParameterOne<IActivationLifecycle>(true)
                .TypeCtorParameterOne<IAboutViewModelFactory>(true)
                .TypeCtorParameterOne<IActivationViewModelFactory>(true)
                .TypeCtorParameterOne<IPrefsViewModelFactory>(true)
                .TypeCtorParameterOne<IReporterViewModelFactory>(true)
                .TypeCtorParameterOne<IUpdatePromptViewModelFactory>(true)
                .TypeCtorParameterOne<IInspectorDisplaySettings>(true)
                .TypeCtorParameterOne<IInspectorIntervalSettings>(true)
                .TypeCtorParameterOne<IInspectorAccessPointSelectionSettings>(true)
                .TypeCtorParameterOne<SurveyScanOptionsFactory>(true)
                .TypeCtorParameterOne<ISurveyDisplaySettings>(true)
                .TypeCtorParameterOne<IDebug>(false)
                .Register();
        }

        /// <summary>
        /// The isoline builder and the three heatmap renderers are registered under their own types
        /// with no explicit arguments.
        /// </summary>
        private void RegisterHeatmaps()
        {
            m_IoC.RegisterTypeSupplierFor<IsolineBuilder, IsolineBuilder>(true);
            m_IoC.RegisterTypeSupplierFor<HeatmapRenderer, HeatmapRenderer>(true);
            m_IoC.RegisterTypeSupplierFor<FastHeatmapRenderer, FastHeatmapRenderer>(true);
            m_IoC.RegisterTypeSupplierFor<RasterHeatmapRenderer, RasterHeatmapRenderer>(true);
        }

        /// <summary>
        /// ExactSpelling with CharSet.Unicode binds to the export named exactly
        /// GetUserDefaultGeoName, which fills a UTF-16 buffer whose size is given in characters.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern int GetUserDefaultGeoName(StringBuilder geoName, int geoNameCount);

        /// <summary>
        /// Reads the user's Windows region as an ISO country code for analytics, returning null
        /// when it is unavailable or not a plain two-letter code.
        /// </summary>
        private static string GetWindowsCountryId()
        {
            // Room for a two-letter code plus terminator with slack; a longer geo name makes the
            // call fail and falls through to the empty result.
            const int MaximalIsoCodeLength = 4;
            // The capacity doubles as the count passed to the API. For example, a region of "DE"
            // makes the call return 3 and the buffer hold "DE", which passes every check. A
            // three-digit region such as "419" has length 3 and gives null.
            var buffer = new StringBuilder(MaximalIsoCodeLength);
            // The API returns the number of characters written including the terminator, or 0 on
            // failure, so any positive result means the buffer holds a usable string.
            var result = GetUserDefaultGeoName(buffer, buffer.Capacity) > 0 ? buffer.ToString() : string.Empty;

            // Accepts only two uppercase ASCII letters other than "XX"; anything else (an error,
            // an empty buffer, a numeric region code) yields null rather than an empty string, so
            // the analytics parameters get no country value at all.
            return result.Length == 2 && result != "XX" && 'A' <= result[0] && result[0] <= 'Z' && 'A' <= result[1] && result[1] <= 'Z'
                       ? result
                       : null;
        }
    }
}
