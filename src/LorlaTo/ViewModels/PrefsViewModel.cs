using System;

using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Configuration;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Provides a collection of view models providing access to specific preferences pages.
    /// </summary>
    public class PrefsViewModel : ViewModel, IDisposable
    {
        private bool m_IsDisposed;
        private PrefsType m_TypeCurrent;
        private readonly bool m_IsDevelopmentPageVisible;
        private readonly PrefsInspectorViewModel m_Inspector;
        private readonly PrefsMapViewViewModel m_MapView;
        private readonly PrefsHeatmapViewModel m_Heatmap;
        private readonly PrefsAliasesViewModel m_Aliases;
        private readonly PrefsScanViewModel m_Scan;
        private readonly PrefsBackupViewModel m_Backup;
        private readonly PrefsPrivacyViewModel m_Privacy;
        private readonly PrefsDevelopmentViewModel m_Development;

        /// <summary>
        /// Sets or gets current preferences page type. Must be one of <see cref="PrefsType"/> values.
        /// </summary>
        public PrefsType TypeCurrent
        {
            get { return m_TypeCurrent; }
            set
            {
                if (!Enum.IsDefined(typeof(PrefsType), value)) throw new PropertyAssignmentException(value, nameof(TypeCurrent));
                // Page switches are refused after disposal because the subordinate pages are
                // already disposed.
                if (m_IsDisposed) throw new ObjectDisposedException(nameof(PrefsViewModel));
                if (m_TypeCurrent != value)
                {
                    m_TypeCurrent = value;
                    RaisePropertyChangedEvent(nameof(TypeCurrent));
                }
            }
        }

        /// <summary>
        /// Provides a collection of view models providing access to inspector preferences page.
        /// </summary>
        public PrefsInspectorViewModel Inspector
        {
            get { return m_Inspector; }
        }

        /// <summary>
        /// Provides a collection of view models providing access to map view preferences page.
        /// </summary>
        public PrefsMapViewViewModel MapView
        {
            get { return m_MapView; }
        }

        /// <summary>
        /// Provides a collection of view models providing access to heatmap preferences page.
        /// </summary>
        public PrefsHeatmapViewModel Heatmap
        {
            get { return m_Heatmap; }
        }

        /// <summary>
        /// Provides a collection of view models providing access to aliases preferences page.
        /// </summary>
        public PrefsAliasesViewModel Aliases
        {
            get { return m_Aliases; }
        }

        /// <summary>
        /// Provides a collection of view models providing access to scan preferences page.
        /// </summary>
        public PrefsScanViewModel Scan
        {
            get { return m_Scan; }
        }

        /// <summary>
        /// Provides a collection of view models providing access to backup preferences page.
        /// </summary>
        public PrefsBackupViewModel Backup
        {
            get { return m_Backup; }
        }

        /// <summary>
        /// Provides a collection of view models providing access to privacy preferences page.
        /// </summary>
        public PrefsPrivacyViewModel Privacy
        {
            get { return m_Privacy; }
        }

        /// <summary>
        /// Provides a collection of view models providing access to development preferences page.
        /// </summary>
        public PrefsDevelopmentViewModel Development
        {
            get { return m_Development; }
        }

        /// <summary>
        /// Provides whether the preferences page for the developers should be visible to the user.
        /// </summary>
        public bool IsDevelopmentPageVisible
        {
            get { return m_IsDevelopmentPageVisible; }
        }

        /// <summary>
        /// Constructs a preferences view model collection.
        /// </summary>
        public PrefsViewModel(
            bool isDevelopmentPageVisible,
            PrefsInspectorViewModel inspector,
            PrefsMapViewViewModel mapView,
            PrefsHeatmapViewModel heatmap,
            PrefsAliasesViewModel aliases,
            PrefsScanViewModel scan,
            PrefsBackupViewModel backup,
            PrefsPrivacyViewModel privacy,
            PrefsDevelopmentViewModel development
            )
        {
            if (inspector == null) throw new ParameterException(nameof(inspector), inspector, null);
            if (mapView == null) throw new ParameterException(nameof(mapView), mapView, null);
            if (heatmap == null) throw new ParameterException(nameof(heatmap), heatmap, null);
            if (aliases == null) throw new ParameterException(nameof(aliases), aliases, null);
            if (scan == null) throw new ParameterException(nameof(scan), scan, null);
            if (backup == null) throw new ParameterException(nameof(backup), backup, null);
            if (privacy == null) throw new ParameterException(nameof(privacy), privacy, null);
            if (development == null) throw new ParameterException(nameof(development), development, null);

            m_IsDisposed = false;
            // The inspector page is always selected first.
            m_TypeCurrent = PrefsType.Inspector;
            m_IsDevelopmentPageVisible = isDevelopmentPageVisible;
            m_Inspector = inspector;
            m_MapView = mapView;
            m_Heatmap = heatmap;
            m_Aliases = aliases;
            m_Scan = scan;
            m_Backup = backup;
            m_Privacy = privacy;
            m_Development = development;
        }

        /// <summary>
        /// Releases all the subordinate view models instances.
        /// </summary>
        public void Dispose()
        {
            // Every page is disposed in one pass; repeated calls do nothing.
            if (!m_IsDisposed)
            {
                m_Inspector.Dispose();
                m_MapView.Dispose();
                m_Heatmap.Dispose();
                m_Aliases.Dispose();
                // This removes the scan page's subscription to the shared survey settings.
                m_Scan.Dispose();
                m_Backup.Dispose();
                m_Privacy.Dispose();
                m_Development.Dispose();

                m_IsDisposed = true;
            }
        }
    }
}
