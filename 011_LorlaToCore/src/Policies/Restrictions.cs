/*
 * Decides which product features each LicenseType may use, and raises FeatureBlocked when a check
 * made through UsingFeature fails. UsingFeature validates its arguments, asks IsFeatureResolved,
 * and on a refusal queues the event on a thread-pool task, so the caller gets its answer without
 * waiting for handlers. IsFeatureResolved is a pure lookup: some features are a yes/no per tier,
 * while others also take one int in options, either a count or a mode, and compare it with the
 * tier's ceiling. Free and Beta appear in no rule, so every listed feature is refused for them.
 */
using System;
using System.Threading.Tasks;

using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Policies
{
    /// <summary>
    /// Defines the feature restrictions.
    /// </summary>
    public static class Restrictions
    {

        #region Events

        /// <summary>
        /// Occurs when a feature blocked by license restrictions.
        /// </summary>
        public static event FeatureBlockedEventHandler FeatureBlocked;

        #endregion

        #region Static Methods

        /// <summary>
        /// Determines whether the feature resolved for current license type.
        /// </summary>
        /// <param name="license">The license.</param>
        /// <param name="feature">The feature.</param>
        /// <param name="options">The extra options.</param>
        /// <returns>
        /// <b>true</b> if the feature is resolved; otherwise, <b>false</b>.
        /// </returns>
        /// <exception cref="ParameterException"><paramref name="license"/> is not defined.</exception>
        /// <exception cref="ParameterException"><paramref name="feature"/> is not defined.</exception>
        /// <exception cref="ParameterException"><paramref name="options"/> are <b>null</b>.</exception>
        public static bool UsingFeature(this LicenseType license, FeatureType feature, params object[] options)
        {
            // Validation happens before the check, so invalid input throws to the caller and never
            // raises FeatureBlocked.
            if (!Enum.IsDefined(typeof(LicenseType), license)) throw new ParameterException("license", license);
            if (!Enum.IsDefined(typeof(FeatureType), feature)) throw new ParameterException("feature", feature);
            if (options == null) throw new ParameterException("options", options);

            bool res = IsFeatureResolved(license, feature, options);
            if (!res)
            {
                FeatureBlockedEventArgs e = new FeatureBlockedEventArgs(license, feature, options);
                // Only refusals raise the event, and it is fired asynchronously: handlers run on a
                // pool thread, possibly after this method has returned, and cannot change the
                // result.
                Task.Factory.StartNew(() => OnFeatureBlocked(e));
            }
            return res;
        }

        /// <summary>
        /// Determines whether the feature resolved for current license type.
        /// </summary>
        /// <param name="license">The license.</param>
        /// <param name="feature">The feature.</param>
        /// <param name="options">The extra options.</param>
        /// <returns>
        /// <b>true</b> if the feature is resolved; otherwise, <b>false</b>.
        /// </returns>
        /// <exception cref="ParameterException"><paramref name="license"/> is not defined.</exception>
        /// <exception cref="ParameterException"><paramref name="options"/> are <b>null</b>.</exception>
        public static bool IsFeatureResolved(this LicenseType license, FeatureType feature, params object[] options)
        {
            if (!Enum.IsDefined(typeof(LicenseType), license)) throw new ParameterException("license", license);
            if (options == null) throw new ParameterException("options", options);

            // Free and Beta leave every flag false, so each case below returns false for them
            // unless it throws first.
            bool isHome = license == LicenseType.Home;
            bool isPro = license == LicenseType.Pro;
            bool isProTechnician = license == LicenseType.ProTechnician;
            bool isEnterprise = license == LicenseType.Enterprise;
            bool isEnterpriseTechnician = license == LicenseType.EnterpriseTechnician;

            // Plain checks ignore options. Limited checks require options to hold exactly one
            // boxed int, and any other count or type, such as a long, throws ParameterException
            // even for Enterprise.
            switch (feature)
            {
                case FeatureType.DiscoverExport:
                    return isHome || isPro || isProTechnician || isEnterprise || isEnterpriseTechnician;

                case FeatureType.SurveyProjectCreation:
                    return isHome || isPro || isEnterprise;

                case FeatureType.SurveyProjectView:
                    return isHome || isPro || isProTechnician || isEnterprise || isEnterpriseTechnician;

                case FeatureType.SurveyProjectEdit:
                    return isHome || isPro || isEnterprise;

                case FeatureType.SurveyZoneCreation:
                    // Limits are inclusive: Home may have up to 2 zones and Pro up to 50, so Home
                    // with 3 is refused and Pro with 50 allowed. Enterprise has no limit, and the
                    // technician tiers are refused.
                    if (options.Length == 1 && options[0] is int intZones)
                        return (isHome && intZones <= 2
                             || isPro && intZones <= 50
                             || isEnterprise);
                    else
                        throw new ParameterException("options", options);

                case FeatureType.SurveySnapshotCreation:
                    if (options.Length == 1 && options[0] is int intSnapshots)
                        return (isHome && intSnapshots <= 2
                             || isPro && intSnapshots <= 50
                             || isEnterprise);
                    else
                        throw new ParameterException("options", options);

                // Preview is open to both technician tiers, while creating merged snapshots below
                // is limited to Pro, up to 50, and Enterprise.
                case FeatureType.SurveyMergedSnapshotPreview:
                    return isPro || isProTechnician || isEnterprise || isEnterpriseTechnician;

                case FeatureType.SurveyMergedSnapshotCreation:
                    if (options.Length == 1 && options[0] is int intMergedSnapshots)
                        return (isPro && intMergedSnapshots <= 50
                             || isEnterprise);
                    else
                        throw new ParameterException("options", options);

                // Home is allowed up to 50 data points and Pro up to 500, so Pro with 501 is
                // refused.
                case FeatureType.SurveyDataPointCreation:
                    if (options.Length == 1 && options[0] is int intDataPoints)
                        return (isHome && intDataPoints <= 50
                             || isPro && intDataPoints <= 500
                             || isEnterprise);
                    else
                        throw new ParameterException("options", options);

                case FeatureType.SurveyActiveScan:
                    return isPro || isEnterprise;

                case FeatureType.SurveyVisualizationView:
                    // Only Home is restricted by mode: it may view the WiFi, Frequencies and
                    // Interference visualizations, compared by their int values. Pro, Enterprise
                    // and both technician tiers may view any mode.
                    if (options.Length == 1 && options[0] is int intMode)
                        return ((isHome && (intMode == (int)VisualizationType.WiFi
                                         || intMode == (int)VisualizationType.Frequencies
                                         || intMode == (int)VisualizationType.Interference))
                             || isPro || isProTechnician || isEnterprise || isEnterpriseTechnician);
                    else
                        throw new ParameterException("options", options);

                // Home may check up to 6 access points; the other tiers named here have no count
                // limit.
                case FeatureType.SurveyAccessPointCheck:
                    if (options.Length == 1 && options[0] is int intCount)
                        return ((isHome && intCount <= 6) || isPro || isProTechnician || isEnterprise || isEnterpriseTechnician);
                    else
                        throw new ParameterException("options", options);

                // Home may only use grouping mode None, compared as an int with the GroupType
                // value.
                case FeatureType.SurveyAccessPointGroupingEdit:
                    if (options.Length == 1 && options[0] is int intGroup)
                        return ((isHome && intGroup == (int)GroupType.None)
                             || isPro || isProTechnician || isEnterprise || isEnterpriseTechnician);
                    else
                        throw new ParameterException("options", options);

                case FeatureType.SurveyDataPointRadiusEdit:
                    return isPro || isEnterprise;

                case FeatureType.SurveyDataPointDetailedMarkersUsage:
                    return isPro || isProTechnician || isEnterprise || isEnterpriseTechnician;

                case FeatureType.SurveyProjectCombination:
                    return isPro || isEnterprise;

                case FeatureType.SurveyReportCreation:
                    return isPro || isProTechnician || isEnterprise || isEnterpriseTechnician;

                case FeatureType.SurveyDataExport:
                    return isPro || isProTechnician || isEnterprise || isEnterpriseTechnician;

                case FeatureType.SurveyProjectAliasCreation:
                    return isPro || isProTechnician || isEnterprise || isEnterpriseTechnician;

                case FeatureType.PredictiveProjectCreation:
                    return isPro || isEnterprise;

                case FeatureType.PredictiveProjectView:
                    return isPro || isProTechnician || isEnterprise || isEnterpriseTechnician;

                case FeatureType.PredictiveProjectEdit:
                    return isPro || isEnterprise;

                case FeatureType.PredictiveZoneCreation:
                    if (options.Length == 1 && options[0] is int intPredictiveZones)
                        return (isPro && intPredictiveZones <= 50
                             || isEnterprise);
                    else
                        throw new ParameterException("options", options);

                case FeatureType.PredictiveSnapshotCreation:
                    if (options.Length == 1 && options[0] is int intPredictiveSnapshots)
                        return (isPro && intPredictiveSnapshots <= 50
                             || isEnterprise);
                    else
                        throw new ParameterException("options", options);

                case FeatureType.PredictiveRouterCreation:
                    return isPro || isEnterprise;

                case FeatureType.PredictiveProjectCombination:
                    return isPro || isEnterprise;

                case FeatureType.PredictiveReportCreation:
                    return isPro || isProTechnician || isEnterprise || isEnterpriseTechnician;

                case FeatureType.PredictiveDataExport:
                    return isPro || isProTechnician || isEnterprise || isEnterpriseTechnician;

                case FeatureType.PredictiveProjectAliasCreation:
                    return isPro || isProTechnician || isEnterprise || isEnterpriseTechnician;

                case FeatureType.HiddenNetworksDetection:
                    return isPro || isProTechnician || isEnterprise || isEnterpriseTechnician;

                case FeatureType.AliasCreation:
                    return isPro || isEnterprise;

                case FeatureType.SettingsShare:
                    return isPro || isEnterprise;

                // Any feature value not listed above, defined or not, throws here; only
                // UsingFeature screens undefined values beforehand.
                default:
                    throw new ParameterException("feature", feature);
            }
        }

        /// <summary>
        /// Raises FeatureBlocked with a null sender because the class is static. An exception from
        /// a handler is swallowed so it cannot fault the background task. Invoke stops at the first
        /// throwing handler, so later subscribers miss that notification.
        /// </summary>
        private static void OnFeatureBlocked(FeatureBlockedEventArgs args)
        {
            try
            {
                // The ?. reads the delegate once, so a handler removed concurrently cannot cause a
                // call on null.
                FeatureBlocked?.Invoke(null, args);
            }
            catch (Exception) { }
        }

        #endregion

    }

}
