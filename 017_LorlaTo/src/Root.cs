/*
 * Holds the process-wide Root instance, built once by Init, which owns the Composer container, the
 * dev and shared-directory flags, the entry assembly's version and a shared Random. Init builds
 * the instance first and then runs the configurators in order, so they can already reach
 * Root.Default.IoC to register contracts. The service properties resolve from the container on
 * first read and keep the result, so they must be read only after registration.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using BaseFramework.Core;
using BaseFramework.Core.Composition;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;

using LorlaTo.Core;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Diagnostics;
using LorlaTo.ViewModels;

using IDebug = BaseFramework.Core.Diagnostics.IDebug;

namespace LorlaTo
{
    /// <summary>
    /// Root is a main class which allows to interact with all main components of LorlaTo
    /// </summary>
    public sealed class Root
    {
        #region static data

        /// <summary>
        /// Any parameterless void method fits this delegate, such as BaseConfiguration.Configurate.
        /// Init calls each configurator once, after Root.Default exists.
        /// </summary>
        public delegate void Configurator();

        /// <summary>
        /// Stays null until the first Init call, and later calls leave it unchanged.
        /// </summary>
        private static Root s_Default = null;
        private readonly Composer m_IoC = null;
        private readonly bool m_IsDev;
        private readonly bool m_IsTemporaryDirectoryShared;
        private readonly Version m_AppVersion = null;
        private readonly Random m_Random = null;
        /// <summary>
        /// Caches for the lazily resolved services. Each stays null until its property is first
        /// read and is then reused, so replacing a registration afterwards is not seen through
        /// these properties.
        /// </summary>
        private Router m_Router = null;
        private IDebug m_Debug = null;
        private IProfiler m_Profiler = null;
        private AnalyticManagement m_Analytics = null;
        private KeyActivator m_KeyActivator = null;
        private Features m_Features = null;
        /// <summary>
        /// Set by ShowSampleProjectNotification whether or not it opened the dialog. Only
        /// ResetSampleProjectNotificationUsage clears it.
        /// </summary>
        private bool m_IsSampleProjectNotificationUsed = false;

        #endregion

        #region public properties

        // this class doesn't allow to create its instances from outside
        public static Root Default
        {
            get
            {
                return s_Default;
            }
        }

        public Composer IoC
        {
            get
            {
                return m_IoC;
            }
        }

        public bool IsDev
        {
            get
            {
                return m_IsDev;
            }
        }

        public bool IsTemporaryDirectoryShared
        {
            get
            {
                return m_IsTemporaryDirectoryShared;
            }
        }

        public Version AppVersion
        {
            get
            {
                return m_AppVersion;
            }
        }

        public Random Random
        {
            get
            {
                return m_Random;
            }
        }

        public Router Router
        {
            get
            {
                if (m_Router == null)
                {
                    m_Router = m_IoC.GetOne<Router>();
                }

                return m_Router;
            }
        }

        /// <summary>
        /// Resolves the IDebug interface rather than a concrete type, so it returns whatever the
        /// container binds to IDebug.
        /// </summary>
        public IDebug Debug
        {
            get
            {
                if (m_Debug == null)
                {
                    m_Debug = m_IoC.GetOne<IDebug>();
                }

                return m_Debug;
            }
        }

        public IProfiler Profiler
        {
            get
            {
                if (m_Profiler == null)
                {
                    m_Profiler = m_IoC.GetOne<IProfiler>();
                }

                return m_Profiler;
            }
        }

        public AnalyticManagement Analytics
        {
            get
            {
                if (m_Analytics == null)
                {
                    m_Analytics = m_IoC.GetOne<AnalyticManagement>();
                }

                return m_Analytics;
            }
        }

        public KeyActivator KeyActivator
        {
            get
            {
                if (m_KeyActivator == null)
                {
                    m_KeyActivator = m_IoC.GetOne<KeyActivator>();
                }

                return m_KeyActivator;
            }
        }

        public Features Features
        {
            get
            {
                if (m_Features == null)
                {
                    m_Features = m_IoC.GetOne<Features>();
                }

                return m_Features;
            }
        }

        /// <summary>
        /// Nothing in this class assigns it, so it stays null until set from outside.
        /// </summary>
        public ICommand CheckForUpdatesCommand { get; set; }

        #endregion

        #region constructors

        /// <summary>
        /// Private, so Init is the only way to create the instance.
        /// </summary>
        private Root(bool dev, bool shared)
        {
            // main components

            m_IoC = new Composer();

            // flags

            m_IsDev = dev;
            m_IsTemporaryDirectoryShared = shared;

            // misc

            m_AppVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
            m_Random = new Random();

            // other

            m_Router = null;
            // The services stay unresolved here because the container is still empty.
            // Configurators register contracts only after the constructor returns.
            m_Debug = null;
            m_Profiler = null;
            m_Analytics = null;
            m_KeyActivator = null;
            m_Features = null;
            m_IsSampleProjectNotificationUsed = false;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Initializes <see cref="Root"/> instance.
        /// </summary>
        /// <param name="dev">Is a developer version?</param>
        /// <param name="shared">Is the temporary directory shared between other LorlaTo-like applications (DwellSpot for example)?</param>
        /// <param name="configurators">Configurators which aren't managed by the framework (see <seealso cref="Configurator"/>)</param>
        /// <exception cref="ParameterException">The "configurators" parameter was null or a configurator was null.</exception>
        public static void Init(bool dev, bool shared, params Configurator[] configurators)
        {
            // Validation runs on every call, even after the instance exists. Init(dev, shared)
            // with no configurators passes an empty array and is accepted. Init(dev, shared, null)
            // passes a null array and throws.
            if ((configurators == null) || configurators.Any(o => o == null))
            {
                throw new ParameterException(nameof(configurators), configurators, null);
            }

            // Later calls ignore dev, shared and their configurators. s_Default is assigned before
            // the configurators run, so if one of them throws, the instance remains and a later
            // Init will not retry them.
            if (s_Default == null)
            {
                s_Default = new Root(dev, shared);

                // invoke all configurators

                foreach (Configurator i in configurators)
                {
                    i.Invoke();
                }
            }
        }

        public void ShowSampleProjectNotification()
        {
            if (!m_IsSampleProjectNotificationUsed)
            {
                m_IsSampleProjectNotificationUsed = true;

                // A non-dev build always shows the dialog, while a dev build shows it only when
                // IsSampleProjectNotificationEnabled is set. A suppressed dev notification is not
                // retried until a reset.
                if (!m_IsDev || AppSettings.Default.IsSampleProjectNotificationEnabled)
                {
                    Router.OpenDgBox(DgBox.GetSampleProjectReadOnlyInfoViewModel());
                }
            }
        }

        /// <summary>
        /// Lets the next ShowSampleProjectNotification call evaluate and possibly show the dialog
        /// again.
        /// </summary>
        public void ResetSampleProjectNotificationUsage()
        {
            m_IsSampleProjectNotificationUsed = false;
        }

        #endregion
    }
}
