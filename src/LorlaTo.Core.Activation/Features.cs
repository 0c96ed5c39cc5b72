using System;
using System.Linq;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;

namespace LorlaTo.Core.Activation
{
    /// <summary>
    /// Determines whether a feature is available for use.
    /// </summary>
    public partial class Features
    {
        private readonly KeyActivator m_KeyActivator;
        private readonly IDebug m_Debug;

        /// <summary>
        /// Occurs when a feature is blocked. ReactivationNeeded may occur afterwards.
        /// </summary>
        public event FeatureBlockedEventHandler FeatureBlocked;

        /// <summary>
        /// Occurs when license status possibly changed, or when the period of availability elapsed.
        /// </summary>
        public event EventHandler ReactivationNeeded;

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public Features(KeyActivator activator, IDebug debug = null)
        {
            // The activator is required; debug may be null.
            if (activator == null)
                throw new ParameterException(nameof(activator), activator);

            m_KeyActivator = activator;
            m_Debug = debug;
        }

        /// <summary>
        /// Raised to indicate that a feature is blocked. Can be queued to dispatcher/synchronization context.
        /// </summary>
        private void OnFeatureBlocked(FeatureBlockedEventArgs args)
        {
            // The event is raised with a null sender, so handlers must not rely on sender.
            FeatureBlocked?.Invoke(null, args);
        }

        /// <summary>
        /// Raised to indicate that request to reactivate is needed. Can be queued to dispatcher/synchronization context.
        /// </summary>
        private void OnReactivationNeeded(EventArgs args)
        {
            ReactivationNeeded?.Invoke(null, args);
        }

        /// <summary>
        /// Raises <see cref="FeatureBlocked"/> from a queued state object.
        /// </summary>
        private void RaiseFeatureBlocked(object state)
        {
            // The state is cast with "as", so a state object of any other type reaches handlers as
            // null args.
            OnFeatureBlocked(state as FeatureBlockedEventArgs);
        }

        /// <summary>
        /// Determines whether Project View is available for use.
        /// </summary>
        public bool ProjectView(bool usage, AppearanceType type, bool sample)
        {
            // Every typed check maps AppearanceType to its survey or planning FeatureType. Any
            // other value throws ParameterException instead of returning false.
            var value = type switch
            {
                AppearanceType.Survey => new Feature(FeatureType.SurveyProjectView, sample),
                AppearanceType.Planning => new Feature(FeatureType.PredictiveProjectView, sample),
                _ => throw new ParameterException(nameof(type), type)
            };
            return IsFeatureResolved(usage, value);
        }

        /// <summary>
        /// Determines whether Project Creation is available for use.
        /// </summary>
        public bool ProjectCreation(bool usage, AppearanceType type)
        {
            var value = type switch
            {
                AppearanceType.Survey => new Feature(FeatureType.SurveyProjectCreation),
                AppearanceType.Planning => new Feature(FeatureType.PredictiveProjectCreation),
                _ => throw new ParameterException(nameof(type), type)
            };
            return IsFeatureResolved(usage, value);
        }

        /// <summary>
        /// Determines whether Project Combination is available for use.
        /// </summary>
        public bool ProjectCombination(bool usage, AppearanceType type)
        {
            var value = type switch
            {
                AppearanceType.Survey => new Feature(FeatureType.SurveyProjectCombination),
                AppearanceType.Planning => new Feature(FeatureType.PredictiveProjectCombination),
                _ => throw new ParameterException(nameof(type), type)
            };
            return IsFeatureResolved(usage, value);
        }

        /// <summary>
        /// Determines whether Zone Creation is available for use.
        /// </summary>
        public bool ZoneCreation(bool usage, AppearanceType type, bool sample, int count)
        {
            // The (sample, count) tuple travels with the feature, so the decision can depend on
            // the current count as well as on the sample flag.
            var value = type switch
            {
                AppearanceType.Survey => new Feature(FeatureType.SurveyZoneCreation, (sample, count)),
                AppearanceType.Planning => new Feature(FeatureType.PredictiveZoneCreation, (sample, count)),
                _ => throw new ParameterException(nameof(type), type)
            };
            return IsFeatureResolved(usage, value);
        }

        /// <summary>
        /// Determines whether Zone Edit is available for use.
        /// </summary>
        public bool ZoneEdit(bool usage, AppearanceType type, bool sample)
        {
            var value = type switch
            {
                AppearanceType.Survey => new Feature(FeatureType.SurveyZoneEdit, sample),
                AppearanceType.Planning => new Feature(FeatureType.PredictiveZoneEdit, sample),
                _ => throw new ParameterException(nameof(type), type)
            };
            return IsFeatureResolved(usage, value);
        }

        /// <summary>
        /// Determines whether Snapshot Creation is available for use.
        /// </summary>
        public bool SnapshotCreation(bool usage, AppearanceType type, bool sample, int count)
        {
            var value = type switch
            {
                AppearanceType.Survey => new Feature(FeatureType.SurveySnapshotCreation, (sample, count)),
                AppearanceType.Planning => new Feature(FeatureType.PredictiveSnapshotCreation, (sample, count)),
                _ => throw new ParameterException(nameof(type), type)
            };
            return IsFeatureResolved(usage, value);
        }

        /// <summary>
        /// Determines whether Snapshot Combination is available for use.
        /// </summary>
        public bool SnapshotCombination(bool usage, AppearanceType type, bool sample, int count)
        {
            // Snapshot combination has only a survey form, so Planning throws ParameterException
            // here.
            var value = type switch
            {
                AppearanceType.Survey => new Feature(FeatureType.SurveyMergedSnapshotCreation, (sample, count)),
                _ => throw new ParameterException(nameof(type), type),
            };
            return IsFeatureResolved(usage, value);
        }

        /// <summary>
        /// Determines whether Snapshot Edit is available for use.
        /// </summary>
        public bool SnapshotEdit(bool usage, AppearanceType type, bool sample)
        {
            var value = type switch
            {
                AppearanceType.Survey => new Feature(FeatureType.SurveySnapshotEdit, sample),
                AppearanceType.Planning => new Feature(FeatureType.PredictiveSnapshotEdit, sample),
                _ => throw new ParameterException(nameof(type), type)
            };
            return IsFeatureResolved(usage, value);
        }

        /// <summary>
        /// Determines whether DataPoint Creation is available for use.
        /// </summary>
        public bool DataPointCreation(bool usage, bool sample, int count)
        {
            // Data point features have no survey or planning split.
            return IsFeatureResolved(usage, new Feature(FeatureType.SurveyDataPointCreation, (sample, count)));
        }

        /// <summary>
        /// Determines whether DataPoint Radius Edit is available for use.
        /// </summary>
        public bool DataPointRadiusEdit(bool usage, bool sample)
        {
            return IsFeatureResolved(usage, new Feature(FeatureType.SurveyDataPointRadiusEdit, sample));
        }

        /// <summary>
        /// Determines whether DataPoint Details are available for use.
        /// </summary>
        public bool DataPointDetailsView(bool usage, bool sample)
        {
            // The details view is checked as the SurveyDataPointDetailedMarkersUsage feature.
            return IsFeatureResolved(usage, new Feature(FeatureType.SurveyDataPointDetailedMarkersUsage, sample));
        }

        /// <summary>
        /// Determines whether hidden SSID detection is available for use.
        /// </summary>
        public bool HiddenSsidDetection(bool usage)
        {
            return IsFeatureResolved(usage, new Feature(FeatureType.HiddenNetworksDetection));
        }

        /// <summary>
        /// Determines whether Active scanning is available for use.
        /// </summary>
        public bool ActiveScan(bool usage, bool sample)
        {
            return IsFeatureResolved(usage, new Feature(FeatureType.SurveyActiveScan, sample));
        }

        /// <summary>
        /// Determines whether Access Point Details are available for use.
        /// </summary>
        public bool AccessPointView(bool usage, bool sample, int count)
        {
            return IsFeatureResolved(usage, new Feature(FeatureType.SurveyAccessPointCheck, (sample, count)));
        }

        /// <summary>
        /// Determines whether Access Point Grouping edit is available for use.
        /// </summary>
        public bool AccessPointGroupingEdit(bool usage, bool sample, AccessPointGroupingType grouping)
        {
            // The grouping type travels with the sample flag, so each grouping can be resolved on
            // its own.
            return IsFeatureResolved(usage, new Feature(FeatureType.SurveyAccessPointGroupingEdit, (sample, grouping)));
        }

        /// <summary>
        /// Determines whether Router Creation is available for use.
        /// </summary>
        public bool RouterCreation(bool usage, bool sample)
        {
            return IsFeatureResolved(usage, new Feature(FeatureType.PredictiveRouterCreation, sample));
        }

        /// <summary>
        /// Determines whether Visualization View is available for use.
        /// </summary>
        public bool VisualizationView(bool usage, AppearanceType type, bool sample, VisualizationType visualization)
        {
            // Visualization view has only a survey form, so Planning throws ParameterException
            // here.
            var value = type switch
            {
                AppearanceType.Survey => new Feature(FeatureType.SurveyVisualizationView, (sample, visualization)),
                _ => throw new ParameterException(nameof(type), type)
            };
            return IsFeatureResolved(usage, value);
        }

        /// <summary>
        /// Determines whether Alias Creation is available for use.
        /// </summary>
        public bool AliasCreation(bool usage)
        {
            return IsFeatureResolved(usage, new Feature(FeatureType.AliasCreation));
        }

        /// <summary>
        /// Determines whether Alias Creation is available for use.
        /// </summary>
        public bool AliasCreation(bool usage, AppearanceType type, bool sample)
        {
            // This overload checks the project alias feature types, while the parameterless
            // overload checks AliasCreation.
            var value = type switch
            {
                AppearanceType.Survey => new Feature(FeatureType.SurveyProjectAliasCreation, sample),
                AppearanceType.Planning => new Feature(FeatureType.PredictiveProjectAliasCreation, sample),
                _ => throw new ParameterException(nameof(type), type)
            };
            return IsFeatureResolved(usage, value);
        }

        /// <summary>
        /// Determines whether data export is available for use.
        /// </summary>
        public bool DataExport(bool usage)
        {
            // The parameterless overload checks the general DataExport feature. The typed overload
            // checks per-project export together with the export format.
            return IsFeatureResolved(usage, new Feature(FeatureType.InspectorExport));
        }

        /// <summary>
        /// Determines whether data export is available for use.
        /// </summary>
        public bool DataExport(bool usage, AppearanceType type, bool sample, ProjectExportingType export)
        {
            var value = type switch
            {
                AppearanceType.Survey => new Feature(FeatureType.SurveyDataExport, (sample, export)),
                AppearanceType.Planning => new Feature(FeatureType.PredictiveDataExport, (sample, export)),
                _ => throw new ParameterException(nameof(type), type)
            };
            return IsFeatureResolved(usage, value);
        }

        /// <summary>
        /// Determines whether settings sharing is available for use.
        /// </summary>
        public bool SettingsSharing(bool usage)
        {
            return IsFeatureResolved(usage, new Feature(FeatureType.SettingsShare));
        }
    }
}
