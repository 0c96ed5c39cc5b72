/*
 * View model for the predictive visualization's display settings, which live in the shared
 * AppSettings.Default singleton, so this class keeps almost no state of its own. Setters check
 * enum values and reject use after disposal, then write straight into AppSettings. Getters read
 * the values back from AppSettings. The constructor subscribes to AppSettings.PropertyChanged, and
 * the handler re-raises matching notifications under this class's property names and rebuilds the
 * editor list when the visualization type changes. Dispose must be called to remove that
 * subscription.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.ViewModels
{
    public class PredictiveVisualizationParameters : VisualizationParametersViewModel
    {
        /// <summary>
        /// Set only by Dispose; setters check it, getters do not.
        /// </summary>
        private bool m_IsDisposed;
        /// <summary>
        /// Editors for the current predictive visualization type, refilled in place by
        /// UpdateParameterValueEditors; null after Dispose.
        /// </summary>
        private ObservableCollection<AppParameterValueEditor> m_ParameterValueEditors;

        public VisualizationType VisualizationTypeCurrent
        {
            get
            {
                return AppSettings.Default.PredictiveVisualizationTypeCurrent;
            }
            set
            {
                // Enum.IsDefined rejects cast integers outside the enum, such as
                // (VisualizationType)999, before anything is tracked or stored.
                if (!Enum.IsDefined(typeof(VisualizationType), value))
                    throw new PropertyAssignmentException(value, "VisualizationTypeCurrent");

                if (m_IsDisposed)
                    throw new ObjectDisposedException("PredictiveVisualizationParameters");

                // check if it is a sample project since sample projects are not tracked
                if (!PredictiveConfiguration.ProjectManagement.ProjectCurrent.IsSample)
                    Root.Default.Analytics.HeatmapSelect(value);

                // The setter raises no change notification itself; notifications for this property
                // are raised only in AppSettings_PropertyChanged.
                AppSettings.Default.PredictiveVisualizationTypeCurrent = value;
            }
        }

        public string VisualizationTypeValue
        {
            get
            {
                // Derived read-only text, re-raised by the handler whenever the visualization type
                // changes.
                return VisualizationTypeUtils.Format(AppSettings.Default.PredictiveVisualizationTypeCurrent);
            }
        }

        public HeatmapGradientType HeatmapGradientTypeCurrent
        {
            get
            {
                return AppSettings.Default.HeatmapGradientTypeCurrent;
            }
            set
            {
                if (!Enum.IsDefined(typeof(HeatmapGradientType), value))
                    throw new PropertyAssignmentException(value, "HeatmapGradientTypeCurrent");

                if (m_IsDisposed)
                    throw new ObjectDisposedException("PredictiveVisualizationParameters");

                AppSettings.Default.HeatmapGradientTypeCurrent = value;
            }
        }

        public bool CanChangeHeatmapGradientTypeCurrent
        {
            get
            {
                // Depends on the visualization type rather than the gradient type, so the handler
                // re-raises it on visualization type changes.
                return Core.Data.VisualizationTypeHelpers.IsVisualizationTypeForRangeVisualizationGradient(AppSettings.Default.PredictiveVisualizationTypeCurrent);
            }
        }

        public bool IsMapVisible
        {
            get
            {
                return AppSettings.Default.IsMapVisible;
            }
            set
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("PredictiveVisualizationParameters");

                // Any bool is valid, so only the disposal check applies.
                AppSettings.Default.IsMapVisible = value;
            }
        }

        public bool IsWallsVisible
        {
            get
            {
                return AppSettings.Default.IsWallsVisible;
            }
            set
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("PredictiveVisualizationParameters");

                AppSettings.Default.IsWallsVisible = value;
            }
        }

        public AccessPointMarkerType AccessPointMarkerTypeCurrent
        {
            get
            {
                return AppSettings.Default.AccessPointMarkerTypeCurrent;
            }
            set
            {
                if (!Enum.IsDefined(typeof(AccessPointMarkerType), value))
                    throw new PropertyAssignmentException(value, "AccessPointMarkerTypeCurrent");

                if (m_IsDisposed)
                    throw new ObjectDisposedException("PredictiveVisualizationParameters");

                AppSettings.Default.AccessPointMarkerTypeCurrent = value;
            }
        }

        public bool IsAccessPointMarkerTitleVisible
        {
            get
            {
                return AppSettings.Default.IsAccessPointMarkerTitleVisible;
            }
            set
            {
                if (m_IsDisposed)
                    throw new ObjectDisposedException("PredictiveVisualizationParameters");

                AppSettings.Default.IsAccessPointMarkerTitleVisible = value;
            }
        }

        public ReadOnlyObservableCollection<AppParameterValueEditor> ParameterValueEditors
        {
            // Each get returns a new read-only wrapper over the same inner collection, so callers
            // see later refills but cannot add or remove editors.
            get { return new ReadOnlyObservableCollection<AppParameterValueEditor>(m_ParameterValueEditors); }
        }

        public ICommand ResetSettingsCmd
        {
            get
            {
                return
                    Cmd.Create(
                        () =>
                        {
                            // The reset runs inside one transaction, and HeatmapResetSettingsFlag
                            // is true only while the gradient and parameter values are being
                            // restored; it is cleared again before Commit.
                            AppSettings.Default.BeginTransaction();
                            AppSettings.Default.HeatmapResetSettingsFlag = true;
                            // default(HeatmapGradientType) is the enum's zero value.
                            AppSettings.Default.HeatmapGradientTypeCurrent = default(HeatmapGradientType);
                            AppParameterValueEditors.ResetParameterValues();
                            AppSettings.Default.HeatmapResetSettingsFlag = false;
                            AppSettings.Default.Commit();
                        },
                        null);
            }
        }

        public PredictiveVisualizationParameters()
            : base(AppearanceType.Predictive)
        {
            m_IsDisposed = false;
            m_ParameterValueEditors = new ObservableCollection<AppParameterValueEditor>();
            // Subscribing to the app-wide singleton keeps this instance reachable until Dispose
            // removes the handler.
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
            UpdateParameterValueEditors();
        }

        public override void Dispose()
        {
            // Repeated Dispose calls skip this cleanup, but base.Dispose still runs on every call.
            if (!m_IsDisposed)
            {
                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
                m_ParameterValueEditors.Clear();
                m_ParameterValueEditors = null;
                m_IsDisposed = true;
            }

            base.Dispose();
        }

        /// <summary>
        /// The method updates <see cref="m_ParameterValueEditors"/>.
        /// </summary>
        private void UpdateParameterValueEditors()
        {
            // Clear and re-add instead of assigning a new collection, so the collection wrapped by
            // ParameterValueEditors stays the same and bound views get change notifications.
            m_ParameterValueEditors.Clear();
            foreach (AppParameterValueEditor editor in AppParameterValueEditors.GetParameterValueEditorsForVisualization(AppSettings.Default.PredictiveVisualizationTypeCurrent))
                m_ParameterValueEditors.Add(editor);
        }

        private void AppSettings_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Events from any other sender, and property names not listed below, are ignored.
            if (sender is AppSettings)
            {
                switch (args.PropertyName)
                {
                    case "PredictiveVisualizationTypeCurrent":
                        // Editors are rebuilt before the notifications, so views reacting to
                        // VisualizationTypeCurrent already see the matching editor list.
                        UpdateParameterValueEditors();
                        RaisePropertyChangedEvent("VisualizationTypeCurrent");
                        RaisePropertyChangedEvent("VisualizationTypeValue");
                        // For example, switching to a type without a range gradient turns this
                        // false, and the UI gets notified to update it.
                        RaisePropertyChangedEvent("CanChangeHeatmapGradientTypeCurrent");
                        break;
                    case "HeatmapGradientTypeCurrent":
                        RaisePropertyChangedEvent("HeatmapGradientTypeCurrent");
                        break;
                    case "IsMapVisible":
                        RaisePropertyChangedEvent("IsMapVisible");
                        break;
                    case "IsWallsVisible":
                        RaisePropertyChangedEvent("IsWallsVisible");
                        break;
                    case "AccessPointMarkerTypeCurrent":
                        RaisePropertyChangedEvent("AccessPointMarkerTypeCurrent");
                        break;
                    case "IsAccessPointMarkerTitleVisible":
                        RaisePropertyChangedEvent("IsAccessPointMarkerTitleVisible");
                        break;
                }
            }
        }
    }
}
