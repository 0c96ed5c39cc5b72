/*
 * Decides whether the current license allows a product feature, and reports refused uses through
 * the FeatureBlocked event. Each public method builds a Feature. It picks the survey or predictive
 * feature type from the appearance, and puts the sample flag, a count or a chosen option into the
 * Tag. It then passes the Feature to IsFeatureResolved, which reads the license type from the
 * KeyActivator on every call, so the next check sees a changed license without rebuilding this
 * object. When a check made with usage set is refused, the event is raised on a background task
 * and the boolean is returned at once.
 */
using System;
using System.Threading.Tasks;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using LorlaTo.Core.Data;

namespace LorlaTo.Core.Activation
{
    public class Features
    {
        #region private fields

        /// <summary>
        /// Source of the current License; it is consulted on every check, never cached here.
        /// </summary>
        private readonly KeyActivator m_KeyActivator;
        private readonly IDebug m_Debug;

        #endregion // private fields

        #region public event FeatureBlockedEventHandler FeatureBlocked

        /// <summary>
        /// Raised only after a check with usage set comes out false. Handlers run on a thread-pool
        /// task with a null sender, so code touching UI state may need to marshal back to its own
        /// thread.
        /// </summary>
        public event FeatureBlockedEventHandler FeatureBlocked;

        #endregion // public event FeatureBlockedEventHandler FeatureBlocked

        #region ctors

        /// <summary>
        /// The activator is required, and null throws ParameterException. debug may be null, in
        /// which case the trace logging in IsFeatureResolved is skipped.
        /// </summary>
        public Features(KeyActivator activator, IDebug debug = null)
        {
            if (activator == null)
            {
                throw new ParameterException("activator", activator);
            }

            m_KeyActivator = activator;
            m_Debug = debug;
        }

        #endregion // ctors

        #region private methods

        /// <summary>
        /// Holds the rule table that maps the feature type and its Tag to a yes or no for the
        /// current license type. usage marks a real attempt rather than a probe: only then does a
        /// refusal raise FeatureBlocked, while the result and the logging stay the same either way.
        /// A license type outside the five tested here, such as Free, sets none of the flags, so it
        /// is granted only where a sample term applies.
        /// </summary>
        private bool IsFeatureResolved(bool usage, Feature feature)
        {
            // The license is read once, so all five flags below come from the same value.
            var license = m_KeyActivator.License;
            var home = license.Type == LicenseType.Home;
            var professional = license.Type == LicenseType.Pro;
            var technician = license.Type == LicenseType.ProTechnician;
            var enterprise = license.Type == LicenseType.Enterprise;
            var enterpriseT = license.Type == LicenseType.EnterpriseTechnician;

            bool result;

            // Many cases carry a when-guard on the Tag's shape. If the Tag doesn't match, for
            // example a bool where a (bool, int) tuple is expected, the case is skipped and the
            // default branch throws, so callers must build the Tag exactly as the public methods
            // below do.
            switch (feature.Type)
            {
                // No guard, so any Tag, including null, is accepted, and all five license types
                // tested here qualify.
                case FeatureType.InspectorExport:
                    result = home || professional || technician || enterprise || enterpriseT;
                    break;
                case FeatureType.SurveyProjectCreation:
                    result = home || professional || enterprise;
                    break;
                // A true sample flag grants the view whatever the license.
                case FeatureType.SurveyProjectView when feature.Tag is bool sample:
                    result = sample || home || professional || technician || enterprise || enterpriseT;
                    break;
                // Item1 of the tuple is not read here; only the count limits the result. For
                // example, Home with count 2 gives true and with count 3 gives false, Pro allows
                // up to 50, Enterprise has no limit, and the technician types are never granted.
                case FeatureType.SurveyZoneCreation when feature.Tag is ValueTuple<bool, int> value && value.Item2 is int count:
                    result = (home && count <= 2) || (professional && count <= 50) || enterprise;
                    break;
                case FeatureType.SurveyZoneEdit when feature.Tag is bool sample:
                    result = sample || home || professional || enterprise;
                    break;
                // Same limits as zone creation: Home up to 2, Pro up to 50, Enterprise unlimited.
                case FeatureType.SurveySnapshotCreation when feature.Tag is ValueTuple<bool, int> value && value.Item2 is int count:
                    result = (home && count <= 2) || (professional && count <= 50) || enterprise;
                    break;
                case FeatureType.SurveySnapshotEdit when feature.Tag is bool sample:
                    result = sample || home || professional || enterprise;
                    break;
                // Home is excluded here; Pro is limited to 50 and Enterprise is unlimited.
                case FeatureType.SurveyMergedSnapshotCreation when feature.Tag is ValueTuple<bool, int> value && value.Item2 is int count:
                    result = (professional && count <= 50) || enterprise;
                    break;
                // Data points have higher limits, Home up to 50 and Pro up to 500, so Pro with
                // count 501 is refused.
                case FeatureType.SurveyDataPointCreation when feature.Tag is ValueTuple<bool, int> value && value.Item2 is int count:
                    result = (home && count <= 50) || (professional && count <= 500) || enterprise;
                    break;
                // The Tag must be a bool to match, but its value is ignored, so a true sample flag
                // doesn't grant this feature.
                case FeatureType.SurveyActiveScan when feature.Tag is bool:
                    result = professional || enterprise;
                    break;
                // Home may use only the Omnidirectional, Heatmap and Tracks visualizations. The
                // other listed license types get every kind, and a true sample flag grants any
                // kind.
                case FeatureType.SurveyVisualizationView when feature.Tag is ValueTuple<bool, VisualizationType> value && value.Item1 is bool sample && value.Item2 is VisualizationType vt:
                    result = sample || (home && (vt == VisualizationType.Omnidirectional || vt == VisualizationType.Heatmap || vt == VisualizationType.Tracks)) ||
                             professional || technician || enterprise || enterpriseT;
                    break;
                // Home sees at most 6: count 6 gives true, and count 7 gives false unless sample
                // is set. The other listed types have no limit.
                case FeatureType.SurveyAccessPointCheck when feature.Tag is ValueTuple<bool, int> value && value.Item1 is bool sample && value.Item2 is int count:
                    result = sample || (home && count <= 6) || professional || technician || enterprise || enterpriseT;
                    break;
                // Home is limited to grouping by SSID; any other grouping needs one of the other
                // listed license types or a sample.
                case FeatureType.SurveyAccessPointGroupingEdit when feature.Tag is ValueTuple<bool, AccessPointGroupingType> value && value.Item1 is bool sample && value.Item2 is AccessPointGroupingType grouping:
                    result = sample || (home && grouping == AccessPointGroupingType.BySsid) || professional || technician || enterprise || enterpriseT;
                    break;
                // As with active scan, the bool Tag is required by the guard but its value does
                // not affect the result.
                case FeatureType.SurveyDataPointRadiusEdit when feature.Tag is bool:
                    result = professional || enterprise;
                    break;
                case FeatureType.SurveyDataPointDetailedMarkersUsage when feature.Tag is bool sample:
                    result = sample || professional || technician || enterprise || enterpriseT;
                    break;
                // No guard on the Tag; only Pro and Enterprise qualify, and no sample term
                // applies.
                case FeatureType.SurveyProjectCombination:
                    result = professional || enterprise;
                    break;
                // The export type in Item2 must be present for the pattern to match, but it does
                // not affect the result.
                case FeatureType.SurveyDataExport when feature.Tag is ValueTuple<bool, ExportProjectType> value && value.Item1 is bool sample:
                    result = sample || professional || technician || enterprise || enterpriseT;
                    break;
                case FeatureType.SurveyProjectAliasCreation when feature.Tag is bool sample:
                    result = sample || professional || technician || enterprise || enterpriseT;
                    break;
                case FeatureType.PredictiveProjectCreation:
                    result = professional || enterprise;
                    break;
                case FeatureType.PredictiveProjectView when feature.Tag is bool sample:
                    result = sample || professional || technician || enterprise || enterpriseT;
                    break;
                // The predictive creation limits exclude Home entirely: Pro up to 50, Enterprise
                // unlimited.
                case FeatureType.PredictiveZoneCreation when feature.Tag is ValueTuple<bool, int> value && value.Item2 is int count:
                    result = (professional && count <= 50) || enterprise;
                    break;
                case FeatureType.PredictiveZoneEdit when feature.Tag is bool sample:
                    result = sample || professional || enterprise;
                    break;
                case FeatureType.PredictiveSnapshotCreation when feature.Tag is ValueTuple<bool, int> value && value.Item2 is int count:
                    result = (professional && count <= 50) || enterprise;
                    break;
                case FeatureType.PredictiveSnapshotEdit when feature.Tag is bool sample:
                    result = sample || professional || enterprise;
                    break;
                // The bool Tag is required, but its value is ignored.
                case FeatureType.PredictiveRouterCreation when feature.Tag is bool:
                    result = professional || enterprise;
                    break;
                case FeatureType.PredictiveProjectCombination:
                    result = professional || enterprise;
                    break;
                case FeatureType.PredictiveDataExport when feature.Tag is ValueTuple<bool, ExportProjectType> value && value.Item1 is bool sample:
                    result = sample || professional || technician || enterprise || enterpriseT;
                    break;
                case FeatureType.PredictiveProjectAliasCreation when feature.Tag is bool sample:
                    result = sample || professional || technician || enterprise || enterpriseT;
                    break;
                // Technician licenses qualify here, unlike most creation features, while Home does
                // not.
                case FeatureType.HiddenNetworksDetection:
                    result = professional || technician || enterprise || enterpriseT;
                    break;
                case FeatureType.AliasCreation:
                    result = professional || enterprise;
                    break;
                case FeatureType.SettingsShare:
                    result = professional || enterprise;
                    break;
                // Reached both for unknown feature types and for known types whose Tag failed the
                // case's guard.
                default:
                    throw new ParameterException("feature", feature);
            }

            // The blocked event is raised on a thread-pool task, so the check returns without
            // waiting for handlers; the event args travel as the task state.
            if (usage && !result)
            {
                // Handlers may still be running after this method has returned, and an exception
                // they throw stays inside the task rather than reaching the caller.
                Task.Factory.StartNew(state => OnFeatureBlocked(state as FeatureBlockedEventArgs),
                                      new FeatureBlockedEventArgs(license, feature));
            }

            // Every check is logged at trace level, granted or refused, when a debug sink was
            // given.
            m_Debug?.Log(ImportanceType.Trace, $"{nameof(IsFeatureResolved)}({usage}, {feature.Type}): {result}");
            return result;
        }

        #endregion // private methods

        #region public methods

        /// <summary>
        /// Survey and Planning select the survey or predictive feature; any other appearance throws
        /// ParameterException before the license is consulted.
        /// </summary>
        public bool ProjectView(bool usage, AppearanceType type, bool sample)
        {
            Feature feature;

            switch (type)
            {
                case AppearanceType.Survey:
                    feature = new Feature(FeatureType.SurveyProjectView, sample);
                    break;
                case AppearanceType.Planning:
                    feature = new Feature(FeatureType.PredictiveProjectView, sample);
                    break;
                default:
                    throw new ParameterException("type", type);
            }

            return IsFeatureResolved(usage, feature);
        }

        /// <summary>
        /// Passes a null Tag, which the unguarded creation cases accept.
        /// </summary>
        public bool ProjectCreation(bool usage, AppearanceType type)
        {
            Feature feature;

            switch (type)
            {
                case AppearanceType.Survey:
                    feature = new Feature(FeatureType.SurveyProjectCreation, null);
                    break;
                case AppearanceType.Planning:
                    feature = new Feature(FeatureType.PredictiveProjectCreation, null);
                    break;
                default:
                    throw new ParameterException("type", type);
            }

            return IsFeatureResolved(usage, feature);
        }

        public bool ProjectCombination(bool usage, AppearanceType type)
        {
            Feature feature;

            switch (type)
            {
                case AppearanceType.Survey:
                    feature = new Feature(FeatureType.SurveyProjectCombination, null);
                    break;
                case AppearanceType.Planning:
                    feature = new Feature(FeatureType.PredictiveProjectCombination, null);
                    break;
                default:
                    throw new ParameterException("type", type);
            }

            return IsFeatureResolved(usage, feature);
        }

        /// <summary>
        /// Packs sample and count into a (bool, int) tuple, the shape the zone-creation guards
        /// expect; the count is compared against the per-license limit.
        /// </summary>
        public bool ZoneCreation(bool usage, AppearanceType type, bool sample, int count)
        {
            Feature feature;

            switch (type)
            {
                case AppearanceType.Survey:
                    feature = new Feature(FeatureType.SurveyZoneCreation, (sample, count));
                    break;
                case AppearanceType.Planning:
                    feature = new Feature(FeatureType.PredictiveZoneCreation, (sample, count));
                    break;
                default:
                    throw new ParameterException("type", type);
            }

            return IsFeatureResolved(usage, feature);
        }

        public bool ZoneEdit(bool usage, AppearanceType type, bool sample)
        {
            Feature feature;

            switch (type)
            {
                case AppearanceType.Survey:
                    feature = new Feature(FeatureType.SurveyZoneEdit, sample);
                    break;
                case AppearanceType.Planning:
                    feature = new Feature(FeatureType.PredictiveZoneEdit, sample);
                    break;
                default:
                    throw new ParameterException("type", type);
            }

            return IsFeatureResolved(usage, feature);
        }

        public bool SnapshotCreation(bool usage, AppearanceType type, bool sample, int count)
        {
            Feature feature;

            switch (type)
            {
                case AppearanceType.Survey:
                    feature = new Feature(FeatureType.SurveySnapshotCreation, (sample, count));
                    break;
                case AppearanceType.Planning:
                    feature = new Feature(FeatureType.PredictiveSnapshotCreation, (sample, count));
                    break;
                default:
                    throw new ParameterException("type", type);
            }

            return IsFeatureResolved(usage, feature);
        }

        /// <summary>
        /// Only Survey is supported, so Planning throws ParameterException just like any other
        /// appearance.
        /// </summary>
        public bool SnapshotCombination(bool usage, AppearanceType type, bool sample, int count)
        {
            Feature feature;

            switch (type)
            {
                case AppearanceType.Survey:
                    feature = new Feature(FeatureType.SurveyMergedSnapshotCreation, (sample, count));
                    break;
                default:
                    throw new ParameterException("type", type);
            }

            return IsFeatureResolved(usage, feature);
        }

        public bool SnapshotEdit(bool usage, AppearanceType type, bool sample)
        {
            Feature feature;

            switch (type)
            {
                case AppearanceType.Survey:
                    feature = new Feature(FeatureType.SurveySnapshotEdit, sample);
                    break;
                case AppearanceType.Planning:
                    feature = new Feature(FeatureType.PredictiveSnapshotEdit, sample);
                    break;
                default:
                    throw new ParameterException("type", type);
            }

            return IsFeatureResolved(usage, feature);
        }

        /// <summary>
        /// This has no appearance argument and always checks the survey feature; the tuple feeds
        /// the 50 and 500 limits.
        /// </summary>
        public bool DataPointCreation(bool usage, bool sample, int count)
        {
            return IsFeatureResolved(usage, new Feature(FeatureType.SurveyDataPointCreation, (sample, count)));
        }

        public bool DataPointRadiusEdit(bool usage, bool sample)
        {
            return IsFeatureResolved(usage, new Feature(FeatureType.SurveyDataPointRadiusEdit, sample));
        }

        public bool DataPointDetailsView(bool usage, bool sample)
        {
            return IsFeatureResolved(usage, new Feature(FeatureType.SurveyDataPointDetailedMarkersUsage, sample));
        }

        public bool HiddenSsidDetection(bool usage)
        {
            return IsFeatureResolved(usage, new Feature(FeatureType.HiddenNetworksDetection, null));
        }

        public bool ActiveScan(bool usage, bool sample)
        {
            return IsFeatureResolved(usage, new Feature(FeatureType.SurveyActiveScan, sample));
        }

        /// <summary>
        /// Tuple of sample and count, checked against the Home limit of 6.
        /// </summary>
        public bool AccessPointView(bool usage, bool sample, int count)
        {
            return IsFeatureResolved(usage, new Feature(FeatureType.SurveyAccessPointCheck, (sample, count)));
        }

        public bool AccessPointGroupingEdit(bool usage, bool sample, AccessPointGroupingType grouping)
        {
            return IsFeatureResolved(usage, new Feature(FeatureType.SurveyAccessPointGroupingEdit, (sample, grouping)));
        }

        public bool RouterCreation(bool usage, bool sample)
        {
            return IsFeatureResolved(usage, new Feature(FeatureType.PredictiveRouterCreation, sample));
        }

        /// <summary>
        /// Only Survey is accepted; the visualization kind decides what Home may see.
        /// </summary>
        public bool VisualizationView(bool usage, AppearanceType type, bool sample, VisualizationType visualization)
        {
            Feature feature;

            switch (type)
            {
                case AppearanceType.Survey:
                    feature = new Feature(FeatureType.SurveyVisualizationView, (sample, visualization));
                    break;
                default:
                    throw new ParameterException("type", type);
            }

            return IsFeatureResolved(usage, feature);
        }

        /// <summary>
        /// This overload checks the general alias feature, limited to Pro or Enterprise. The
        /// overload below checks the per-project alias feature, which also admits technician
        /// licenses and samples.
        /// </summary>
        public bool AliasCreation(bool usage)
        {
            return IsFeatureResolved(usage, new Feature(FeatureType.AliasCreation, null));
        }

        public bool AliasCreation(bool usage, AppearanceType type, bool sample)
        {
            Feature feature;

            switch (type)
            {
                case AppearanceType.Survey:
                    feature = new Feature(FeatureType.SurveyProjectAliasCreation, sample);
                    break;
                case AppearanceType.Planning:
                    feature = new Feature(FeatureType.PredictiveProjectAliasCreation, sample);
                    break;
                default:
                    throw new ParameterException("type", type);
            }

            return IsFeatureResolved(usage, feature);
        }

        /// <summary>
        /// This overload checks the inspector export, open to all five listed license types; the
        /// overload below checks project export by appearance.
        /// </summary>
        public bool DataExport(bool usage)
        {
            return IsFeatureResolved(usage, new Feature(FeatureType.InspectorExport, null));
        }

        public bool DataExport(bool usage, AppearanceType type, bool sample, ExportProjectType export)
        {
            Feature feature;

            switch (type)
            {
                case AppearanceType.Survey:
                    feature = new Feature(FeatureType.SurveyDataExport, (sample, export));
                    break;
                case AppearanceType.Planning:
                    feature = new Feature(FeatureType.PredictiveDataExport, (sample, export));
                    break;
                default:
                    throw new ParameterException("type", type);
            }

            return IsFeatureResolved(usage, feature);
        }

        public bool SettingsSharing(bool usage)
        {
            return IsFeatureResolved(usage, new Feature(FeatureType.SettingsShare, null));
        }

        #endregion // public methods

        #region private methods

        /// <summary>
        /// Invoked with a null sender; with no handler attached, the null-conditional call does
        /// nothing.
        /// </summary>
        private void OnFeatureBlocked(FeatureBlockedEventArgs args)
        {
            FeatureBlocked?.Invoke(null, args);
        }

        #endregion // private methods
    }
}
