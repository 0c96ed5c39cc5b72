/*
 * Holds the settings objects, contexts and callbacks that the preferences pages need, taken once
 * in the constructor, and builds a complete preferences collection from them on each Create call.
 * Every call builds a new set of page view models over the same shared settings and context
 * instances. The caller owns the returned PrefsViewModel and disposes it, which disposes every
 * page. This matters because the scan page subscribes to the shared survey scan settings and stays
 * subscribed until it is disposed.
 */
using System;

using BaseFramework.Exceptions;
using LorlaTo.Configuration;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Create new <see cref="PrefsViewModel"/> with all subordinate view models.
    /// </summary>
    public sealed class PrefsViewModelFactory : IPrefsViewModelFactory
    {
        /// <summary>
        /// Passed unchanged to each created collection, where it only controls whether the
        /// development page is shown. Unlike every other dependency, it has no validation.
        /// </summary>
        private readonly bool m_IsDevelopmentPageVisible;
        private readonly IInspectorIntervalSettings m_InspectorIntervalSettings;
        private readonly AliasStorage m_AliasStorage;
        private readonly IPrefsAliasesViewModelContext m_AliasesContext;
        /// <summary>
        /// These three delegates are handed to the heatmap, map view and development pages. The
        /// factory itself never invokes them.
        /// </summary>
        private readonly Func<VisualizationType, bool> m_RequestVisualization;
        private readonly Func<bool> m_RequestDetailedDataPointMarker;
        private readonly Func<string> m_GetIperfVersion;
        /// <summary>
        /// The same context instance is given to every scan page this factory creates, so
        /// connection tests from any of them run through one shared object.
        /// </summary>
        private readonly IPrefsScanViewModelContext m_ScanContext;
        private readonly IPrefsBackupDirectory m_BackupDirectory;
        private readonly IBackupSettings m_BackupSettings;
        private readonly IPrivacySettings m_PrivacySettings;
        /// <summary>
        /// Shared by every scan page created here. Each page attaches a PropertyChanged handler to
        /// it and detaches it only in Dispose, so a collection that is never disposed keeps its
        /// scan page reachable from these settings.
        /// </summary>
        private readonly ISurveyScanSettings m_SurveyScanSettings;

        /// <summary>
        /// Constructs a preferences view model collection factory.
        /// </summary>
        public PrefsViewModelFactory(
            bool isDevelopmentPageVisible,
            IInspectorIntervalSettings inspectorIntervalSettings,
            AliasStorage aliasStorage,
            IPrefsAliasesViewModelContext aliasesContext,
            Func<VisualizationType, bool> requestVisualization,
            Func<bool> requestDetailedDataPointMarker,
            Func<string> getIperfVersion,
            IPrefsScanViewModelContext scanContext,
            IPrefsBackupDirectory backupDirectory,
            IBackupSettings backupSettings,
            IPrivacySettings privacySettings,
            ISurveyScanSettings surveyScanSettings)
        {
            // Each reference dependency is checked before any field is assigned, so a null
            // argument throws ParameterException and no factory is built.
            if (inspectorIntervalSettings == null) throw new ParameterException(nameof(inspectorIntervalSettings), inspectorIntervalSettings, null);
            if (aliasStorage == null) throw new ParameterException(nameof(aliasStorage), aliasStorage, null);
            if (aliasesContext == null) throw new ParameterException(nameof(aliasesContext), aliasesContext, null);
            if (requestVisualization == null) throw new ParameterException(nameof(requestVisualization), requestVisualization, null);
            if (requestDetailedDataPointMarker == null) throw new ParameterException(nameof(requestDetailedDataPointMarker), requestDetailedDataPointMarker, null);
            if (getIperfVersion == null) throw new ParameterException(nameof(getIperfVersion), getIperfVersion, null);
            if (scanContext == null) throw new ParameterException(nameof(scanContext), scanContext, null);
            if (backupDirectory == null) throw new ParameterException(nameof(backupDirectory), backupDirectory, null);
            if (backupSettings == null) throw new ParameterException(nameof(backupSettings), backupSettings, null);
            if (privacySettings == null) throw new ParameterException(nameof(privacySettings), privacySettings, null);
            if (surveyScanSettings == null) throw new ParameterException(nameof(surveyScanSettings), surveyScanSettings, null);

            m_IsDevelopmentPageVisible = isDevelopmentPageVisible;
            m_InspectorIntervalSettings = inspectorIntervalSettings;
            m_AliasStorage = aliasStorage;
            m_AliasesContext = aliasesContext;
            m_RequestVisualization = requestVisualization;
            m_RequestDetailedDataPointMarker = requestDetailedDataPointMarker;
            m_GetIperfVersion = getIperfVersion;
            m_ScanContext = scanContext;
            m_BackupDirectory = backupDirectory;
            m_BackupSettings = backupSettings;
            m_PrivacySettings = privacySettings;
            m_SurveyScanSettings = surveyScanSettings;
        }

        /// <summary>
        /// Creates a new collection of <see cref="PrefsViewModel"/> and it subordinate view models instances.
        /// </summary>
        public PrefsViewModel Create()
        {
            // Builds the eight pages in the order the PrefsViewModel constructor takes them. The
            // pages are created before that constructor runs, so if it threw, the new scan page
            // would stay subscribed to the shared settings without an owner.
            return new PrefsViewModel(
                m_IsDevelopmentPageVisible,
                new PrefsInspectorViewModel(m_InspectorIntervalSettings),
                new PrefsMapViewViewModel(m_RequestDetailedDataPointMarker),
                new PrefsHeatmapViewModel(m_RequestVisualization),
                new PrefsAliasesViewModel(m_AliasStorage, m_AliasesContext),
                new PrefsScanViewModel(m_ScanContext, m_SurveyScanSettings),
                new PrefsBackupViewModel(m_BackupDirectory, m_BackupSettings),
                new PrefsPrivacyViewModel(m_PrivacySettings),
                new PrefsDevelopmentViewModel(m_GetIperfVersion)
                );
        }
    }
}
