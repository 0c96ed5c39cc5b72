using System;

using BaseFramework.Core;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.IoC;
using BaseFramework.ViewModels;

using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Installation;
using Strings = LorlaTo.Resources.Strings;

namespace LorlaTo
{
    /// <summary>
    /// Static access point for the application's business services, backed by the shared IoC
    /// container; Configurate must run before any property here is read.
    /// </summary>
    public static class AppConfiguration
    {
        /// <summary>
        /// This property provides access to object that can execute DS instructions
        /// </summary>
        public static DsProtector DsProtector
        {
            // Resolves through the container on every read, so whether the same instance comes
            // back depends on how the type was registered.
            get { return Root.Default.IoC.GetOne<DsProtector>(true); }
        }

        /// <summary>
        /// This property provides access to object that is responsible for update checking and related operations
        /// </summary>
        public static UpdateManagement UpdateManagement
        {
            get { return Root.Default.IoC.GetOne<UpdateManagement>(true); }
        }

        /// <summary>
        /// This property provides access to object that is responsible for update downloading process
        /// </summary>
        public static Downloader UpdateDownloader
        {
            get { return Root.Default.IoC.GetOne<Downloader>(true); }
        }

        /// <summary>
        /// This method will configurate application's business logic.
        /// </summary>
        public static void Configurate()
        {
            // inner
            Root.Default.IoC.RegisterTypeContractFor<DsProtector,            DsProtector>           (true);
            
            // The constructor parameters are positional, so their order must match an
            // UpdateManagement constructor; reordering or dropping one changes which constructor
            // binds or fails registration.
            Root.Default.IoC.GetTypeContractFor<UpdateManagement, UpdateManagement>(true)
                            .ObjectCtorParameter<Uri>    (new Uri(Strings.Refs.UpdateManifest))
                            .ObjectCtorParameter<string> ("LorlaTo")
                            .ObjectCtorParameter<Version>(Root.Default.AppVersion)
                            .ObjectCtorParameter<uint>   (0)
                            .ObjectCtorParameter<string> (Paths.GetSpecialDirectoryPath(Paths.SpecialDirectoryType.RoamingApplicationData))
                            .ObjectCtorParameter<string> ("-----BEGIN PUBLIC KEY-----\r\nMIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQDa4+Jp5VtNdz5IkNj4ZjaQwCQV\r\nzMeUsBcpCDXtMXHebG54Yc7MrY0rJKGV/SEGes/TFRaQ14uVwclJwQ3KQbEyM9Lt\r\n7O+mg437JQAcsuQw6PvOYFh6LOe8nIn3Yjwg4VXefLHapEEyJSL9qjJPzrzMJcP6\r\n8QgjYMqN7yjzbmuUMQIDAQAB\r\n-----END PUBLIC KEY-----")
                            .TypeCtorParameterOne<IDebug>(false)
                            .Register();
            // Registered after UpdateManagement; the getter resolves it lazily, so nothing here
            // depends on that order.
            Root.Default.IoC.RegisterTypeContractFor<Downloader,             Downloader>            (true);

            // Requests for Router resolve to AppRouter, which the promo commands reach through
            // Root.Default.Router.
            Root.Default.IoC.RegisterTypeContractFor<Router,             AppRouter>            (true);
        } // Configurate
    }
}
