/*
 * Keeps the survey visualization options (visualization type, heatmap gradient, marker types and
 * visibility toggles) in one view model and stores them in two places: the snapshot's
 * ISurveyDisplaySettings and the global AppSettings.Default. Setters check the enum value and
 * write to the store without raising notifications themselves; the store's PropertyChanged events
 * come back through the handlers at the end, which raise the matching view-model notifications.
 * Choosing a visualization type goes through the canSelectVisualization delegate, and a project
 * switch re-checks both the visualization type and the data point marker type. The constructor
 * subscribes to three events that Dispose removes, and the parameter editor list is rebuilt each
 * time the visualization type changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Configuration;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Heatmaps;

namespace LorlaTo.ViewModels.Survey
{
    /// <summary>
    /// The base class receives the Survey appearance type and a factory that builds the actual
    /// value range for a given visualization type from the parent snapshot.
    /// </summary>
    public class SurveyVisualizationParameters : VisualizationParametersViewModel
    {
        /// <summary>
        /// Guards Dispose so the three event handlers are removed only once, however often Dispose
        /// is called.
        /// </summary>
        private bool m_IsDisposed;
        private readonly SnapshotViewModel m_Parent;
        private readonly ISurveyDisplaySettings m_DisplaySettings;
        /// <summary>
        /// Called with the candidate type and a flag: true when the user sets
        /// VisualizationTypeCurrent, false when the type is re-checked after a project change.
        /// </summary>
        private readonly Func<VisualizationType, bool, bool> m_CanSelectVisualization;
        /// <summary>
        /// Invoked before a new type is stored, and only when the owning object three levels up
        /// from the snapshot prototype is a sample.
        /// </summary>
        private readonly Action<VisualizationType> m_ReportSampleSelection;
        /// <summary>
        /// Supplies the editors for a visualization type; UpdateParameterValueEditors copies its
        /// result into m_ParameterValueEditors.
        /// </summary>
        private readonly Func<VisualizationType, List<AppParameterValueEditor>> m_GetParameterValueEditors;
        /// <summary>
        /// Nothing in this class writes to this map; it is exposed through Visualizations and only
        /// read by the command's can-execute check.
        /// </summary>
        private readonly Dictionary<VisualizationType, bool> m_Visualizations;
        private readonly AppParameterValueEditor m_AccessPointDetectionProximityEditor;
        /// <summary>
        /// Backing list for ParameterValueEditors; it is cleared and refilled in place, so bound
        /// views keep following the same instance.
        /// </summary>
        private readonly ObservableCollection<AppParameterValueEditor> m_ParameterValueEditors;

        /// <summary>
        /// Gets the snapshot viewmodel.
        /// </summary>
        public SnapshotViewModel Parent { get { return m_Parent; } }

        /// <summary>
        /// Gets and sets the type of visualization.
        /// </summary>
        public VisualizationType VisualizationTypeCurrent
        {
            get { return m_DisplaySettings.SurveyVisualizationTypeCurrent; }
            set
            {
                // Enum.IsDefined rejects integers cast to the enum that match no named member, so
                // a bad value fails before it reaches the store.
                if (!Enum.IsDefined(typeof(VisualizationType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(VisualizationTypeCurrent));
                }
                // Assigning the current value, or a value the delegate refuses, changes nothing
                // and throws nothing; the change notification comes later from
                // SurveyDisplaySettings_PropertyChanged once the store raises it.
                if (m_DisplaySettings.SurveyVisualizationTypeCurrent != value && m_CanSelectVisualization.Invoke(value, true))
                {
                    // The sample report runs before the store is written, so it happens before any
                    // handler reacts to the new type.
                    if (m_Parent.Prototype.Parent.Parent.IsSample)
                    {
                        m_ReportSampleSelection.Invoke(value);
                    }
                    m_DisplaySettings.SurveyVisualizationTypeCurrent = value;
                }
            }
        }

        /// <summary>
        /// Gets visualization type value string.
        /// </summary>
        public string VisualizationTypeValue { get { return VisualizationTypeUtils.Format(m_DisplaySettings.SurveyVisualizationTypeCurrent); } }

        /// <summary>
        /// Gets the ChooseVisualizationCommand value.
        /// </summary>
        public System.Windows.Input.ICommand ChooseVisualizationCommand
        {
            get
            {
                // A new command is built on every get; only the can-execute delegate carries
                // logic.
                return Cmd.Create<VisualizationType>(
                    type =>
                        {
                        },
                    type => {
                        bool isVisualizationTypeDisabled;
                        // A type missing from the map can execute; a type present can execute only
                        // if its stored value is true. For example, an empty map enables every
                        // type, while an entry set to false disables that one type.
                        return !m_Visualizations.TryGetValue(type, out isVisualizationTypeDisabled) || isVisualizationTypeDisabled;
                        });
            }
        }

        /// <summary>
        /// Gets Visualizations value.
        /// </summary>
        public Dictionary<VisualizationType, bool> Visualizations { get { return m_Visualizations; } }

        /// <summary>
        /// Gets and sets the type of heatmap type.
        /// </summary>
        public HeatmapGradientType HeatmapGradientTypeCurrent
        {
            // Stored in global settings, so every instance of this class shares one gradient type.
            get { return AppSettings.Default.HeatmapGradientTypeCurrent; }
            set
            {
                if (!Enum.IsDefined(typeof(HeatmapGradientType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(HeatmapGradientTypeCurrent));
                }
                AppSettings.Default.HeatmapGradientTypeCurrent = value;
            }
        }

        /// <summary>
        /// Gets CanChangeHeatmapGradientTypeCurrent value.
        /// </summary>
        public bool CanChangeHeatmapGradientTypeCurrent
        {
            // True only for visualization types that the extension method marks as range-gradient
            // types; SurveyDisplaySettings_PropertyChanged raises this again whenever the type
            // changes.
            get { return m_DisplaySettings.SurveyVisualizationTypeCurrent.IsVisualizationTypeForRangeVisualizationGradient(); }
        }

        /// <summary>
        /// Gets the access point detection proximity editor.
        /// </summary>
        public AppParameterValueEditor AccessPointDetectionProximityEditor { get { return m_AccessPointDetectionProximityEditor; } }

        /// <summary>
        /// Gets a read-only collection of the application parameter value editors.
        /// </summary>
        public ReadOnlyObservableCollection<AppParameterValueEditor> ParameterValueEditors
        {
            // Each get wraps the same backing list in a new read-only view, so additions and
            // removals still reach the binding.
            get { return new ReadOnlyObservableCollection<AppParameterValueEditor>(m_ParameterValueEditors); }
        }

        /// <summary>
        /// Gets and sets IsMapVisible value
        /// </summary>
        public bool IsMapVisible
        {
            // Plain pass-through; the change notification arrives through
            // SurveyDisplaySettings_PropertyChanged.
            get { return m_DisplaySettings.IsMapVisible; }
            set { m_DisplaySettings.IsMapVisible = value; }
        }

        /// <summary>
        /// Gets and sets IsPathVisible value.
        /// </summary>
        public bool IsPathVisible
        {
            get { return m_DisplaySettings.IsPathVisible; }
            set { m_DisplaySettings.IsPathVisible = value; }
        }

        /// <summary>
        /// Gets and sets the current data point marker type.
        /// </summary>
        public SurveyDataPointMarkerType DataPointMarkerTypeCurrent
        {
            get { return AppSettings.Default.SurveyDataPointMarkerTypeCurrent; }
            set
            {
                if (!Enum.IsDefined(typeof(SurveyDataPointMarkerType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(DataPointMarkerTypeCurrent));
                }
                // A Detailed marker can be refused by the feature check, with the loud flag set to
                // true; a refusal leaves the old marker type in place without an exception.
                if (AppSettings.Default.SurveyDataPointMarkerTypeCurrent != value && IsDataPointMarkerTypeResolved(value, true))
                {
                    AppSettings.Default.SurveyDataPointMarkerTypeCurrent = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets IsUnmeasuredRegionVisible value
        /// </summary>
        public bool IsUnmeasuredRegionVisible
        {
            get { return m_DisplaySettings.IsUnmeasuredRegionVisible; }
            set { m_DisplaySettings.IsUnmeasuredRegionVisible = value; }
        }

        /// <summary>
        /// Gets and sets IsInterpolatedRegionVisible value
        /// </summary>
        public bool IsInterpolatedRegionVisible
        {
            get { return m_DisplaySettings.IsInterpolatedRegionVisible; }
            set { m_DisplaySettings.IsInterpolatedRegionVisible = value; }
        }

        /// <summary>
        /// Gets and sets IsHideBelowMinimum value
        /// </summary>
        public bool IsHideBelowMinimum
        {
            get { return m_DisplaySettings.IsHideBelowMinimum; }
            set { m_DisplaySettings.IsHideBelowMinimum = value; }
        }

        /// <summary>
        /// Gets IsHideBelowMinimumVisible value.
        /// </summary>
        public bool IsHideBelowMinimumVisible
        {
            // Depends on the visualization type, so it is raised again whenever the display
            // settings report a type change.
            get { return VisualizationTypeUtils.GetIsHideBelowMinimumVisible(VisualizationTypeCurrent); }
        }

        /// <summary>
        /// Gets and sets the type of access piont markers.
        /// </summary>
        public AccessPointMarkerType AccessPointMarkerTypeCurrent
        {
            get { return AppSettings.Default.AccessPointMarkerTypeCurrent; }
            set
            {
                if (!Enum.IsDefined(typeof(AccessPointMarkerType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(AccessPointMarkerTypeCurrent));
                }
                AppSettings.Default.AccessPointMarkerTypeCurrent = value;
            }
        }

        /// <summary>
        /// Gets and sets access point marker title visibility .
        /// </summary>
        public bool IsAccessPointMarkerTitleVisible
        {
            get { return AppSettings.Default.IsAccessPointMarkerTitleVisible; }
            set { AppSettings.Default.IsAccessPointMarkerTitleVisible = value; }
        }

        /// <summary>
        /// Gets the current visualization type for the data scale and average value calculation.
        /// </summary>
        protected override VisualizationType DataScaleVisualizationTypeCurrent
        {
            // Gives the base class the same type source as VisualizationTypeCurrent, so the data
            // scale follows the selected visualization.
            get { return m_DisplaySettings.SurveyVisualizationTypeCurrent; }
        }

        /// <summary>
        /// Creates a new instance of the SurveyVisualizationParameters class.
        /// </summary>
        public SurveyVisualizationParameters(SnapshotViewModel parent, ISurveyDisplaySettings displaySettings,
            Func<VisualizationType, bool, bool> canSelectVisualization, Action<VisualizationType> reportSampleSelection,
            Func<VisualizationType, List<AppParameterValueEditor>> getParameterValueEditors)
            : base(AppearanceType.Survey, type => GetActualRange(parent, type))
        {
            // The base constructor has already run with a range factory that captures parent;
            // GetActualRange uses null-conditional access, so a null parent yields no range
            // instead of failing there.
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }
            if (displaySettings == null)
            {
                throw new ParameterException("displaySettings", displaySettings);
            }
            if (canSelectVisualization == null)
            {
                throw new ParameterException("canSelectVisualization", canSelectVisualization);
            }
            if (reportSampleSelection == null)
            {
                throw new ParameterException("reportSampleSelection", reportSampleSelection);
            }
            if (getParameterValueEditors == null)
            {
                throw new ParameterException("getParameterValueEditors", getParameterValueEditors);
            }
                            
            // Fields are set only after every argument has been checked, so a failed construction
            // never subscribes to any event.
            m_IsDisposed = false;
            m_Parent = parent;
            m_DisplaySettings = displaySettings;
            m_CanSelectVisualization = canSelectVisualization;
            m_ReportSampleSelection = reportSampleSelection;
            m_GetParameterValueEditors = getParameterValueEditors;
            m_Visualizations = new Dictionary<VisualizationType, bool>();
            m_AccessPointDetectionProximityEditor = AppParameterValueEditors.GetAccessPointDetectionProximityEditor();
            m_ParameterValueEditors = new ObservableCollection<AppParameterValueEditor>();

            // These subscriptions to long-lived objects keep this instance reachable and notified
            // until Dispose removes them.
            App.SurveyProjectManagement.PropertyChanged += ProjectManagement_PropertyChanged;
            AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
            m_DisplaySettings.PropertyChanged += SurveyDisplaySettings_PropertyChanged;

            // Fills the editor list for the starting type, because the display settings handler
            // only runs on later changes.
            UpdateParameterValueEditors();
        }

        /// <summary>
        /// Releases all unmanaged and optionally managed resources.
        /// </summary>
        public override void Dispose()
        {
            if (!m_IsDisposed)
            {
                // Unsubscribes in the reverse order of subscription and then marks the instance
                // disposed.
                m_DisplaySettings.PropertyChanged -= SurveyDisplaySettings_PropertyChanged;
                AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
                App.SurveyProjectManagement.PropertyChanged -= ProjectManagement_PropertyChanged;
                m_IsDisposed = true;
            }
            // The base Dispose runs on every call, including repeated ones.
            base.Dispose();
        }

        /// <summary>
        /// Builds the range delegate for the base class: it returns null when the snapshot has no
        /// prototype or weights, otherwise BasePainter computes the range from the weights limited
        /// to the BSSIDs of the access points chosen for this type.
        /// </summary>
        private static Func<(double minRssi, double maxRssi)?> GetActualRange(SnapshotViewModel parent, VisualizationType type)
        {
            var weights = parent?.Prototype?.Weights;
            if (weights == null)
            {
                return null;
            }
            return BasePainter.GetActualRangeFromWeights(weights,
                Painter.GetAccessPointDescriptionsForVisualization(parent.Prototype, type).Select(o => o.Bssid).ToList(), type);
        }

        private void UpdateParameterValueEditors()
        {
            // Clearing before adding raises a reset and then one add per editor on the observable
            // collection.
            m_ParameterValueEditors.Clear();
            foreach (var editor in m_GetParameterValueEditors.Invoke(m_DisplaySettings.SurveyVisualizationTypeCurrent))
            {
                m_ParameterValueEditors.Add(editor);
            }
        }

        private void EnsureVisualizationTypeResolved()
        {
            // Passes false as the second argument because this check is automatic rather than a
            // user choice, then falls back to Rssi. The store's change event then rebuilds the
            // editors and raises the dependent properties.
            if (!m_CanSelectVisualization.Invoke(m_DisplaySettings.SurveyVisualizationTypeCurrent, false))
            {
                m_DisplaySettings.SurveyVisualizationTypeCurrent = VisualizationType.Rssi;
            }
        }

        private bool IsDataPointMarkerTypeResolved(SurveyDataPointMarkerType type, bool loud)
        {
            Project project = App.SurveyProjectManagement.ProjectCurrent;
            // True when no project is open, or when the type is not Detailed; otherwise the
            // feature check decides, using the project's sample flag. For example, Simple always
            // passes, while Detailed with an open project depends on DataPointDetailsView.
            return project == null || type != SurveyDataPointMarkerType.Detailed || App.Features.DataPointDetailsView(loud, project.IsSample);
        }

        private void ProjectManagement_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            // Reacts only to a change of the current project on a ProjectManagement sender; other
            // properties are ignored.
            if (sender is ProjectManagement && args.PropertyName == "ProjectCurrent")
            {
                // The visualization type is resolved first and the marker type second; each
                // fallback works on its own store.
                EnsureVisualizationTypeResolved();
                if (!IsDataPointMarkerTypeResolved(AppSettings.Default.SurveyDataPointMarkerTypeCurrent, false))
                {
                    // Falls back to Simple, which always passes the check; this write raises an
                    // AppSettings change that in turn re-raises DataPointMarkerTypeCurrent.
                    AppSettings.Default.SurveyDataPointMarkerTypeCurrent = SurveyDataPointMarkerType.Simple;
                }
            }
        }

        private void AppSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (sender is AppSettings appSettings)
            {
                // Runs for every AppSettings change, before any notifications are raised, so the
                // data scale switch happens before views read the new values.
                BasePainter.SwitchToCustomDataScaleIfRangeMinMaxChanged(appSettings, args.PropertyName);
                switch (args.PropertyName)
                {
                    case "HeatmapGradientTypeCurrent":
                        RaisePropertyChangedEvent(nameof(HeatmapGradientTypeCurrent));
                        break;
                    case "SurveyDataPointMarkerTypeCurrent":
                        RaisePropertyChangedEvent(nameof(DataPointMarkerTypeCurrent));
                        break;
                    case "AccessPointMarkerTypeCurrent":
                        RaisePropertyChangedEvent(nameof(AccessPointMarkerTypeCurrent));
                        break;
                    case "IsAccessPointMarkerTitleVisible":
                        RaisePropertyChangedEvent(nameof(IsAccessPointMarkerTitleVisible));
                        break;
                }
                // A data scale setting exists per visualization type, so the properties are raised
                // only when the changed setting belongs to the current type; a null or different
                // type raises nothing.
                if (VisualizationTypeUtils.IsDataScaleTypePropertyName(args.PropertyName))
                {
                    VisualizationType? type = VisualizationTypeUtils.GetVisualizationTypeForDataScaleTypePropertyName(args.PropertyName);
                    if (type == DataScaleVisualizationTypeCurrent)
                    {
                        RaisePropertyChangedEvent(nameof(DataScaleTypeCurrent));
                        RaisePropertyChangedEvent(nameof(DataScaleTypeCurrentValue));
                        RaisePropertyChangedEvent(nameof(IsActualDescriptionVisible));
                    }
                }
            }
        }

        private void SurveyDisplaySettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case "SurveyVisualizationTypeCurrent":
                    // The editors are rebuilt before any notification is raised, so views that
                    // react to the type change already see the new editors.
                    UpdateParameterValueEditors();
                    RaisePropertyChangedEvent(nameof(VisualizationTypeCurrent));
                    RaisePropertyChangedEvent(nameof(VisualizationTypeValue));
                    RaisePropertyChangedEvent(nameof(CanChangeHeatmapGradientTypeCurrent));
                    // Several of these properties belong to the base class and depend on the data
                    // scale type, which now comes from the new visualization type.
                    RaisePropertyChangedEvent(nameof(IsActualDataScaleOptionVisible));
                    RaisePropertyChangedEvent(nameof(IsActualDescriptionVisible));
                    RaisePropertyChangedEvent(nameof(IsHideBelowMinimumVisible));
                    RaisePropertyChangedEvent(nameof(DataScaleTypeCurrent));
                    RaisePropertyChangedEvent(nameof(DataScaleTypeCurrentValue));
                    break;
                case "IsMapVisible":
                    RaisePropertyChangedEvent(nameof(IsMapVisible));
                    break;
                case "IsPathVisible":
                    RaisePropertyChangedEvent(nameof(IsPathVisible));
                    break;
                case "IsUnmeasuredRegionVisible":
                    RaisePropertyChangedEvent(nameof(IsUnmeasuredRegionVisible));
                    break;
                case "IsInterpolatedRegionVisible":
                    RaisePropertyChangedEvent(nameof(IsInterpolatedRegionVisible));
                    break;
                case "IsHideBelowMinimum":
                    RaisePropertyChangedEvent(nameof(IsHideBelowMinimum));
                    break;
            }
        }
    }
}
