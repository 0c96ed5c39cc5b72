/*
 * Registers the application's services in the container held by Root.Default and exposes them
 * through static properties. Configurate must run after Root.Init has created Root.Default, for
 * example as one of its configurators, because every registration and every property goes through
 * Root.Default.IoC. Each property resolves from the container on every read and does not cache,
 * unlike the lazy fields in Root. Configurate also subscribes to AppSettings changes, so toggling
 * either analytics setting re-applies the analytics switch through UpdateAnalyticsEnabled.
 */
using System.ComponentModel;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Principal;

using BaseFramework.Core.Composition;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;

using LorlaTo.Core;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Cards;
using LorlaTo.Core.Data.Scan;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Infrastructure.Activation;
using LorlaTo.Infrastructure.Analytics;
using LorlaTo.Infrastructure.IeDataParser;
using LorlaTo.Infrastructure.IperfServices;
using LorlaTo.Infrastructure.WiFi;
using LorlaTo.ViewModels;

namespace LorlaTo
{
    /// <summary>
    /// The specialized framework build configuration for SpotStumbler
    /// </summary>
    public static class BaseConfiguration
    {
        #region various static properties

        /// <summary>
        /// Resolved anew from the container each time it is read. If Root.Init has not run yet,
        /// Root.Default is null and reading this or any other property here throws a
        /// NullReferenceException.
        /// </summary>
        public static Debugger Debugger
        {
            get
            {
                return Root.Default.IoC.GetOne<Debugger>();
            }
        }

        /// <summary>
        /// Resolves the concrete Profiler type. Configurate registers Profiler for both Profiler
        /// and IProfiler.
        /// </summary>
        public static Profiler Profiler
        {
            get
            {
                return Root.Default.IoC.GetOne<Profiler>();
            }
        }

        /// <summary>
        /// UpdateAnalyticsEnabled sets IsEnabled through this property, so AnalyticManagement is
        /// resolved from the container each time the switch is applied.
        /// </summary>
        public static AnalyticManagement Analytics
        {
            get
            {
                return Root.Default.IoC.GetOne<AnalyticManagement>();
            }
        }

        public static Reporter Reporter
        {
            get
            {
                return Root.Default.IoC.GetOne<Reporter>();
            }
        }

        /// <summary>
        /// Resolved by its concrete type, which is how Configurate registers it. The provider it
        /// works with is bound separately to IWlanServiceProvider.
        /// </summary>
        public static WlanServiceManagement WlanServiceManagement
        {
            get
            {
                return Root.Default.IoC.GetOne<WlanServiceManagement>();
            }
        }

        public static ScanManagement ScanManagement
        {
            get
            {
                return Root.Default.IoC.GetOne<ScanManagement>();
            }
        }

        public static IperfServiceManagement IperfServiceManagement
        {
            get
            {
                return Root.Default.IoC.GetOne<IperfServiceManagement>();
            }
        }

        public static KeyActivator KeyActivator
        {
            get
            {
                return Root.Default.IoC.GetOne<KeyActivator>();
            }
        }

        /// <summary>
        /// Root.Features resolves the same type but caches the result in its own field, while this
        /// property asks the container on every read.
        /// </summary>
        public static Features Features
        {
            get
            {
                return Root.Default.IoC.GetOne<Features>();
            }
        }

        public static AliasManagement AliasManagement
        {
            get
            {
                return Root.Default.IoC.GetOne<AliasManagement>();
            }
        }

        public static AliasLoader AliasLoader
        {
            get
            {
                return Root.Default.IoC.GetOne<AliasLoader>();
            }
        }

        public static StorageManagement StorageManagement
        {
            get
            {
                return Root.Default.IoC.GetOne<StorageManagement>();
            }
        }

        /// <summary>
        /// Both this property and its registration name the type as Resources.Xml.VendorsLoader, so
        /// the two must change together.
        /// </summary>
        public static Resources.Xml.VendorsLoader VendorsLoader
        {
            get
            {
                return Root.Default.IoC.GetOne<Resources.Xml.VendorsLoader>();
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Configurates all components of the specialized framework build for SpotStumbler
        /// </summary>
        public static void Configurate()
        {
            #region configuration of BaseFramework

            // Debugger configuration

            Root.Default.IoC.GetTypeContract<Debugger>().
                For<Debugger>().
                For<IDebug>().
                ObjectCtorParameter(Paths.GetSpecialDirectoryPath(Paths.SpecialDirectoryType.Logs)).
                ObjectCtorParameter("ns").
                Register();

            // Profiler configuration

            Root.Default.IoC.GetTypeContract<Profiler>().
                For<Profiler>().
                For<IProfiler>().
                Register();

            // Analytics - we are using Google Analytics

            Root.Default.IoC.GetTypeContract<GoogleAnalyticsServiceProvider>().
                For<IAnalyticalServiceProvider>().
                ObjectCtorParameter("ANALYTICS-MEASUREMENT-ID").
                ObjectCtorParameter("ANALYTICS-API-SECRET").
                ObjectCtorParameter(AppSettings.Default.AnalyticsClientId).
                ObjectCtorParameter("ANALYTICS-STREAM-ID").
                ObjectCtorParameter("2").
                ObjectCtorParameter("LorlaTo").
                ObjectCtorParameter(Root.Default.AppVersion.ToString(4)).
                ObjectCtorParameter(string.Empty). // no API key for this protocol
                ObjectCtorParameter("win").
                ObjectCtorParameter(Root.Default.IsDev).
                TypeCtorParameterOne<IDebug>().
                Register();

            // Analytics manager
            Root.Default.IoC.RegisterTypeContractFor<AnalyticManagement, AnalyticManagement>();

            // Reporter
            Root.Default.IoC.RegisterTypeContractFor<Reporter, Reporter>();

            #endregion

            #region configuration of LorlaTo.CoreAPI

            // Scan service provider - .NET dependent version is used
            Root.Default.IoC.RegisterTypeContractFor<IIeDataParser, IeDataParserClient>();
            // The scan path is bound interface-to-implementation. Code that resolves IIeDataParser
            // or IWlanServiceProvider gets IeDataParserClient or WlanServiceProvider.
            Root.Default.IoC.RegisterTypeContractFor<IWlanServiceProvider, WlanServiceProvider>();
            // Registered under its own concrete type, which is the type the WlanServiceManagement
            // property asks the container for.
            Root.Default.IoC.RegisterTypeContractFor<WlanServiceManagement, WlanServiceManagement>();

            // Bandwidth service provider
            Root.Default.IoC.RegisterTypeContractFor<IHttpSpeedTestProvider, HttpSpeedTestProvider>();
            // Paths.GetSpecialDirectoryPath is evaluated once, when Configurate runs, and the
            // resulting string is stored as a fixed constructor argument. A later change to that
            // location is not seen by this contract. The iperf service provider below receives its
            // temporary path the same way.
            Root.Default.IoC.GetTypeContract<IperfSpeedTestProvider>().
                For<IIperfSpeedTestProvider>().
                ObjectCtorParameter(Paths.GetSpecialDirectoryPath(Paths.SpecialDirectoryType.Temporary)).
                Register();

            // Scan management
            Root.Default.IoC.RegisterTypeContractFor<ScanManagement, ScanManagement>();

            // Iperf service provider
            Root.Default.IoC.GetTypeContract<IperfServiceProvider>().
                For<IIperfServiceProvider>().
                ObjectCtorParameter(Paths.GetSpecialDirectoryPath(Paths.SpecialDirectoryType.Temporary)).
                TypeCtorParameterOne<IDebug>().
                Register();

            // Iperf service management
            Root.Default.IoC.RegisterTypeContractFor<IperfServiceManagement, IperfServiceManagement>();

            #endregion

            #region configuration of ActivationAPI

            // The activation state file is stored as LorlaTo.act in the root special directory,
            // next to the product key passed here.
            Root.Default.IoC.GetTypeContract<KeyActivatorClient>().
                For<IKeyActivatorClient>().
                ObjectCtorParameter("ACTIVATION-PRODUCT-KEY").
                ObjectCtorParameter(Path.Combine(Paths.GetSpecialDirectoryPath(Paths.SpecialDirectoryType.Root), "LorlaTo.act")).
                ObjectCtorParameter("{00000000-0000-0000-0000-000000000000}").
                TypeCtorParameterOne<IDebug>().
                Register();

            // Registered under its own concrete type, matching the KeyActivator properties here
            // and in Root that resolve it by that type.
            Root.Default.IoC.RegisterTypeContractFor<KeyActivator, KeyActivator>();

            #endregion

            #region various

            // These five are registered under their own concrete types to match the static
            // properties above that resolve them.
            Root.Default.IoC.RegisterTypeContractFor<Features, Features>();
            Root.Default.IoC.RegisterTypeContractFor<AliasManagement, AliasManagement>();
            Root.Default.IoC.RegisterTypeContractFor<AliasLoader, AliasLoader>();
            Root.Default.IoC.RegisterTypeContractFor<StorageManagement, StorageManagement>();
            Root.Default.IoC.RegisterTypeContractFor<Resources.Xml.VendorsLoader, Resources.Xml.VendorsLoader>();
            // Subscribed last, after AnalyticManagement is registered, so the handler can already
            // resolve Analytics. Each call of Configurate adds one more subscription, and
            // Configurate does not apply the current settings itself.
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;

            #endregion
        }

        /// <summary>
        /// Chooses the flag that matches the build. When Root.Default.IsDev is true it copies
        /// IsDevAnalyticsEnabled, otherwise IsAnalyticsEnabled. For example, a dev build with
        /// IsDevAnalyticsEnabled false turns analytics off even when IsAnalyticsEnabled is true.
        /// Configurate only wires this method to setting changes, so the initial value takes effect
        /// only when something calls it directly.
        /// </summary>
        public static void UpdateAnalyticsEnabled()
        {
            Analytics.IsEnabled = Root.Default.IsDev ?
                AppSettings.Default.IsDevAnalyticsEnabled :
                AppSettings.Default.IsAnalyticsEnabled;
        }

        // Handling of App Settings changes
        private static void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Ignores notifications from any sender that is not an AppSettings instance.
            if (sender is AppSettings)
            {
                switch (args.PropertyName)
                {
                    // Both labels share one body, so a change to either flag re-evaluates the
                    // switch through UpdateAnalyticsEnabled. Any other property name leaves the
                    // switch without doing anything.
                    case nameof(AppSettings.IsAnalyticsEnabled):
                    case nameof(AppSettings.IsDevAnalyticsEnabled):
                        {
                            UpdateAnalyticsEnabled();

                            break;
                        }
                }
            }
        }

        #endregion
    }
}
