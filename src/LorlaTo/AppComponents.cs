/*
 * Builds every shared service of the application once, in a fixed order, and hands them out
 * through read-only properties. The constructor first makes sure the per-user application-data
 * folder exists. It then creates and configures the debugger and passes that same instance into
 * nearly every other component, so they all write to one log. Nothing is created lazily: once
 * construction returns, every property is set.
 */
using System;
using System.IO;
using System.Windows.Forms;
using LorlaTo.Core;
using LorlaTo.Core.Data;
using LorlaTo.Core.Deployment;
using LorlaTo.Core.Diagnostics;
using LorlaTo.Core.Exceptions;
using LorlaTo.Core.Policies;
using LorlaTo.Core.Survey;
using LorlaTo.Infrastructure;
using LorlaTo.Preferences;
using LorlaTo.Survey;
using LorlaTo.Survey.Active;

namespace LorlaTo {
    /// <summary>
    /// Type that aggregates all needed components for this specific application.
    /// </summary>
    public class AppComponents {
        public Debugger Debug {
            get { return m_Debug; }
        }

        public ProjectManagement ProjectManagement {
            get { return m_ProjectManagement; }
        }

        public VendorsLoader VendorsLoader {
            get { return m_VendorsLoader; }
        }

        public AliasRepository AliasRepository {
            get { return m_AliasRepository; }
        }

        public KeyActivator KeyActivator {
            get { return m_KeyActivator; }
        }

        public Painter Painter {
            get { return m_Painter; }
        }

        public Updater Updater {
            get { return m_Updater; }
        }

        public Browser Browser {
            get { return m_Browser; }
        }

        public DsProtector DsProtector {
            get { return m_DsProtector; }
        }

        public AppConfigComponent AppConfigComponent {
            get { return m_AppConfigComponent; }
        }

        public NetworkListProvider NetworkListProvider {
            get { return m_NetworkListProvider; }
        }

        public SurveyScanner SurveyScanner {
            get { return m_SurveyScanner; }
        }

        /// <summary>
        /// The fields are readonly and assigned only in the constructor, so each property returns
        /// the same instance for the whole lifetime of this object.
        /// </summary>
        private readonly Debugger m_Debug;
        private readonly ProjectManagement m_ProjectManagement;
        private readonly VendorsLoader m_VendorsLoader;
        private readonly AliasRepository m_AliasRepository;
        private readonly KeyActivator m_KeyActivator;
        private readonly Painter m_Painter;
        private readonly Updater m_Updater;
        private readonly Browser m_Browser;
        private readonly DsProtector m_DsProtector;
        private readonly AppConfigComponent m_AppConfigComponent;
        private readonly NetworkListProvider m_NetworkListProvider;
        private readonly SurveyScanner m_SurveyScanner;

        /// <summary>
        /// The class constructor.
        /// </summary>
        /// <param name="version">The application version. Cannot be null.</param>
        /// <exception cref="ParameterException"></exception>
        public AppComponents(Version version) {
            // The null check comes before any folder is created or log entry written, so a bad
            // call leaves no trace on disk.
            if (version == null) {
                throw new ParameterException("version", version);
            }

            // Directory.CreateDirectory also creates missing parent folders and does nothing if
            // the folder already exists. It runs before the debugger is built, and the debugger is
            // given a Logs folder beneath this one.
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Peldatro", "LorlaTo"));
            m_Debug = new Debugger(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Peldatro", "LorlaTo", "Logs"), "ns");
            // The repository is initialised and the level is set before the first Log call, which
            // records the version passed in.
            m_Debug.InitRepository();
            m_Debug.Level = ImportanceType.Information;
            m_Debug.Log(ImportanceType.Information, string.Format("Application version: {0}", version));
            // The debugger has to exist before this point because every component from here on
            // receives it, except Painter and Updater. Updater is given null instead.
            m_ProjectManagement = new ProjectManagement(m_Debug);
            m_VendorsLoader = new VendorsLoader(m_Debug);
            m_AliasRepository = new AliasRepository(m_Debug);
            // The client is given a relative path made of two folder names plus the file name.
            // Unlike the log folder, it is not combined with the application-data directory here.
            m_KeyActivator = new KeyActivator(new KeyActivatorClient(Path.Combine("Peldatro", "LorlaTo"), "LorlaTo.act"), m_Debug);
            m_Painter = new Painter();
            m_Updater = new Updater(null);
            m_Browser = new Browser(m_Debug);
            m_DsProtector = new DsProtector(m_Debug);
            m_AppConfigComponent = new AppConfigComponent(m_Debug);
            m_NetworkListProvider = new NetworkListProvider(m_Debug);
            // The scanner and the ActiveMeasurements it wraps share the same debugger.
            m_SurveyScanner = new SurveyScanner(new ActiveMeasurements(m_Debug), m_Debug);
        }
    }
}
