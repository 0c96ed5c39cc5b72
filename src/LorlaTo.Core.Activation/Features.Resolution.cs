using System;
using System.Threading.Tasks;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;

namespace LorlaTo.Core.Activation
{
    public partial class Features
    {
        /// <summary>
        /// Resolves a feature against the current license type, read again on every call. Free and
        /// an unknown or expired license match none of the tiers, so only a sample flag opens a
        /// feature for them. A tag of another shape than the public method packs throws.
        /// </summary>
        private bool IsFeatureResolved(bool usage, Feature feature)
        {
            var license = m_KeyActivator.License;
            var type = license.CurrentLicenseType;
            var home = type == LicenseType.Home;
            var pro = type == LicenseType.Pro;
            var proTechnician = type == LicenseType.ProTechnician;
            var enterprise = type == LicenseType.Enterprise;
            var enterpriseTechnician = type == LicenseType.EnterpriseTechnician;
            // Viewing tiers: the technician tiers may look at projects but not change them.
            var viewer = pro || proTechnician || enterprise || enterpriseTechnician;

            var result = (feature.Type, feature.Tag) switch
            {
                (FeatureType.InspectorExport, _) => home || viewer,
                (FeatureType.SurveyProjectCreation, _) => home || pro || enterprise,
                (FeatureType.SurveyProjectView, bool sample) => sample || home || viewer,
                // The counts are totals after the addition; the sample flag does not lift them.
                (FeatureType.SurveyZoneCreation, ValueTuple<bool, int> value) => (home && value.Item2 <= 2) || (pro && value.Item2 <= 50) || enterprise,
                (FeatureType.SurveyZoneEdit, bool sample) => sample || home || pro || enterprise,
                (FeatureType.SurveySnapshotCreation, ValueTuple<bool, int> value) => (home && value.Item2 <= 2) || (pro && value.Item2 <= 50) || enterprise,
                (FeatureType.SurveySnapshotEdit, bool sample) => sample || home || pro || enterprise,
                (FeatureType.SurveyMergedSnapshotCreation, ValueTuple<bool, int> value) => (pro && value.Item2 <= 50) || enterprise,
                (FeatureType.SurveyDataPointCreation, ValueTuple<bool, int> value) => (home && value.Item2 <= 50) || (pro && value.Item2 <= 500) || enterprise,
                (FeatureType.SurveyActiveScan, bool) => pro || enterprise,
                // Home gets the Rssi, Snr and Sir visualizations only.
                (FeatureType.SurveyVisualizationView, ValueTuple<bool, VisualizationType> value) => value.Item1 || (home && (value.Item2 == VisualizationType.Rssi || value.Item2 == VisualizationType.Snr || value.Item2 == VisualizationType.Sir)) || viewer,
                // Home sees up to 6 checked access points.
                (FeatureType.SurveyAccessPointCheck, ValueTuple<bool, int> value) => value.Item1 || (home && value.Item2 <= 6) || viewer,
                (FeatureType.SurveyAccessPointGroupingEdit, ValueTuple<bool, AccessPointGroupingType> value) => value.Item1 || (home && value.Item2 == AccessPointGroupingType.BySsid) || viewer,
                (FeatureType.SurveyDataPointRadiusEdit, bool) => pro || enterprise,
                (FeatureType.SurveyDataPointDetailedMarkersUsage, bool sample) => sample || viewer,
                (FeatureType.SurveyProjectCombination, _) => pro || enterprise,
                (FeatureType.SurveyDataExport, ValueTuple<bool, ProjectExportingType> value) => value.Item1 || viewer,
                (FeatureType.SurveyProjectAliasCreation, bool sample) => sample || viewer,
                // Home has no planning features.
                (FeatureType.PredictiveProjectCreation, _) => pro || enterprise,
                (FeatureType.PredictiveProjectView, bool sample) => sample || viewer,
                (FeatureType.PredictiveZoneCreation, ValueTuple<bool, int> value) => (pro && value.Item2 <= 50) || enterprise,
                (FeatureType.PredictiveZoneEdit, bool sample) => sample || pro || enterprise,
                (FeatureType.PredictiveSnapshotCreation, ValueTuple<bool, int> value) => (pro && value.Item2 <= 50) || enterprise,
                (FeatureType.PredictiveSnapshotEdit, bool sample) => sample || pro || enterprise,
                (FeatureType.PredictiveRouterCreation, bool) => pro || enterprise,
                (FeatureType.PredictiveProjectCombination, _) => pro || enterprise,
                (FeatureType.PredictiveDataExport, ValueTuple<bool, ProjectExportingType> value) => value.Item1 || viewer,
                (FeatureType.PredictiveProjectAliasCreation, bool sample) => sample || viewer,
                (FeatureType.HiddenNetworksDetection, _) => viewer,
                (FeatureType.AliasCreation, _) => pro || enterprise,
                (FeatureType.SettingsShare, _) => pro || enterprise,
                _ => throw new ParameterException(nameof(feature), feature)
            };

            // Only real use that is refused is reported, not checks made to update the UI. Handlers
            // run on a task and may run after this method has returned; ReactivationNeeded follows
            // when the activator asks for a new check.
            if (usage && ! result)
            {
                var blocked = Task.Factory.StartNew(RaiseFeatureBlocked, new FeatureBlockedEventArgs(license, feature));
                if (m_KeyActivator.IsReactivationNeeded)
                {
                    blocked.ContinueWith(task => OnReactivationNeeded(EventArgs.Empty));
                }
            }

            m_Debug?.Log(ImportanceType.Debug, $"{nameof(IsFeatureResolved)}({usage}, {feature.Type}): {result}");
            return result;
        }
    }
}
