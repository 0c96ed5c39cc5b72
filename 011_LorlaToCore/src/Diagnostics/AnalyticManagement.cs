/*
 * Turns application events into named analytics records and passes each one, with a dictionary of
 * string-keyed parameters, to an IAnalyticalServiceProvider supplied at construction. Every public
 * logging method funnels into the private Send, which checks disposal, drops the event when
 * logging is disabled, optionally adds the stored app version, OS version, license and appearance
 * as default parameters, merges the caller's pairs, and normalises null, empty and (optionally)
 * space-containing string values before calling LogEvent. Several methods send two shapes of the
 * same event, one with raw values and one with underscore-only labels or with a range bucket
 * folded into the event name. The GetFrom overloads map enums to the fixed labels used in those
 * records and throw for values they do not map. Dispose disposes the provider, after which every
 * logging call throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Scan;

namespace LorlaTo.Core.Diagnostics
{
    /// <summary>
    /// The debugger shows the text returned by GetDebuggerDisplay; nq drops the surrounding quotes.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class AnalyticManagement : Notifying
    {
        #region Nested Types

        #region Constants

        /// <summary>
        /// Event names passed to the provider as the first argument of LogEvent; overloads such as
        /// the two ZoneCreationEnd and two HeatmapView methods share one name and differ only in
        /// their parameters.
        /// </summary>
        private const string APP_START = "startApp";
        private const string APP_START_NEW = "startAppNew";
        private const string APP_LICENSE_ACTIVATION = "activateLicence";
        private const string PROMO_VIEW = "promoShown";
        private const string PROJECT_CREATION_BEGIN = "wizardNewProject";
        private const string ZONE_CREATION_BEGIN = "wizardNewZone";
        private const string SNAPSHOT_CREATION = "addSnapshot";
        private const string ZONE_MAP_LOAD_SELECT = "wizardAddMap";
        private const string ZONE_MAP_DRAW_SELECT = "wizardDrawMap";
        private const string ZONE_MAP_DRAWING_END = "wizardDrawContinue";
        private const string ZONE_MAP_CALIBRATION_END = "wizardCalibrateDone";
        private const string ZONE_CREATION_END = "wizardDone";
        private const string HEATMAP_VIEW = "buildHeatmap";
        private const string HEATMAP_SELECT = "visualizationChanged";
        private const string REPORT_CREATION = "report";
        private const string PROJECT_VIEW = "openProject";
        private const string PROJECT_IMPORT = "importProject";
        private const string SAMPLE_PROJECT_VIEW = "openSampleProject";
        private const string ACCESS_POINT_CREATION_BEGIN = "clickToAddRouter";
        private const string ACCESS_POINT_CREATION_END = "addRouter";
        private const string CHARTS_VIEW = "inspectorCharts";
        private const string ACCESS_POINT_HISTORY_VIEW = "inspectorNetworkLog";
        private const string ACCESS_POINT_ADVANCED_FILTER = "inspectorAdvancedFilter";

        /// <summary>
        /// Parameter keys used in the dictionary sent with each event; SURVEY_PROJECT_COUNT_RANGE
        /// and PLANNING_PROJECT_COUNT_RANGE also serve as prefixes of event names in AppStart.
        /// </summary>
        private const string APP_VERSION = "appVersion";
        private const string OS_VERSION = "osVersion";
        private const string LICENSE_NAME = "licenseName";
        private const string APP_MODE = "appMode";
        private const string START_COUNT = "startCount";
        private const string PROMO_RESULT = "promoResult";
        private const string PROMO_REASON = "promoReson";
        private const string IS_CALIBRATION_CHANGED = "calibrationChanged";
        private const string ACTIVE_SCAN = "activeScan";
        private const string WALL_COUNT = "mapWalls";
        private const string DATA_POINT_COUNT = "scanPointsNum";
        private const string ACCESS_POINT_COUNT = "routersNum";
        private const string VISUALIZATION = "visualization";
        private const string REPORT_TYPE = "reportType";
        private const string PROJECT_NAME = "projectName";
        private const string ACCESS_POINT_MODEL_ID = "routerModelId";
        private const string SURVEY_PROJECT_COUNT = "surveyProjects";
        private const string SURVEY_PROJECT_COUNT_RANGE = "surveyProjectsRange";
        private const string PLANNING_PROJECT_COUNT = "planningProjects";
        private const string PLANNING_PROJECT_COUNT_RANGE = "planningProjectsRange";
        private const string MAP_AREA = "mapAreaInSquareMeters";
        private const string SURVEY_MAP_AREA_RANGE = "SurveyMapScale";
        private const string PLANNING_MAP_AREA_RANGE = "PlanningMapScale";
        private const string ANTENNA_TYPE = "antennaType";

        #endregion

        #endregion

        #region Private Fields

        /// <summary>
        /// Set once by Dispose; Send checks it before anything else, so after disposal every
        /// logging method throws ObjectDisposedException.
        /// </summary>
        private Boolean m_IsDisposed;
        /// <summary>
        /// Owned by this instance: Dispose disposes it, and it is never replaced since the field is
        /// readonly.
        /// </summary>
        private readonly IAnalyticalServiceProvider m_Provider;
        private Version m_AppVersion;
        private Version m_OsVersion;
        /// <summary>
        /// When null, Send omits the licenseName default instead of sending a placeholder.
        /// </summary>
        private LicenseType? m_LicenseTypeCurrent;
        private AppearanceType? m_AppearanceTypeCurrent;
        /// <summary>
        /// Only gates sending; a disabled instance still throws from Send once disposed.
        /// </summary>
        private Boolean m_IsEnabled;

        #endregion

        #region Public Properties

        /// <summary>
        ///     <para>Gets or sets application version.</para>
        ///     <para>Default value is <c>null</c>.</para>
        /// </summary>
        /// <value>The application version.</value>
        public Version AppVersion
        {
            get
            {
                return m_AppVersion;
            }
            set
            {
                m_AppVersion = value;
            }
        }

        /// <summary>
        ///     <para>Gets or sets operating system version.</para>
        ///     <para>Default value is <c>null</c>.</para>
        /// </summary>
        /// <value>The operating system version.</value>
        public Version OsVersion
        {
            get
            {
                return m_OsVersion;
            }
            set
            {
                m_OsVersion = value;
            }
        }

        /// <summary>
        ///     <para>Gets or sets currently loaded license type.</para>
        ///     <para>Default value is <c>null</c>.</para>
        /// </summary>
        /// <value>The license type.</value>
        /// <exception cref="PropertyAssignmentException">Specified value is not defined in the enumeration.</exception>
        public LicenseType? LicenseTypeCurrent
        {
            get
            {
                return m_LicenseTypeCurrent;
            }
            set
            {
                // Null is accepted and means "no license"; a cast integer outside the enumeration
                // is rejected here, so Send never sees an undefined value from this property.
                if (value.HasValue && !Enum.IsDefined(typeof(LicenseType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(LicenseTypeCurrent));
                }
                m_LicenseTypeCurrent = value;
            }
        }

        /// <summary>
        ///     <para>Gets or sets application appearance type.</para>
        ///     <para>Default value is <c>null</c>.</para>
        /// </summary>
        /// <value>The appearance.</value>
        /// <exception cref="PropertyAssignmentException">Specified value is not defined in the enumeration.</exception>
        public AppearanceType? AppearanceTypeCurrent
        {
            get
            {
                return m_AppearanceTypeCurrent;
            }
            set
            {
                // Same rule as the license setter: null clears the appMode default, undefined enum
                // values are rejected before they can reach GetFrom.
                if (value.HasValue && !Enum.IsDefined(typeof(AppearanceType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(AppearanceTypeCurrent));
                }
                m_AppearanceTypeCurrent = value;
            }
        }

        /// <summary>
        ///     <para>Gets or sets whether the logging to analytic is enabled or not.</para>
        ///     <para>Default value is <c>true</c>.</para>
        /// </summary>
        /// <value><c>true</c> if analytic logging enabled; otherwise, <c>false</c>.</value>
        public Boolean IsEnabled
        {
            get
            {
                return m_IsEnabled;
            }
            // Can be toggled at any time; events logged while false are dropped, not queued.
            set
            {
                m_IsEnabled = value;
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Starts enabled with no defaults set, so until the version, license and appearance
        /// properties are assigned, events carry only their own pairs.
        /// </summary>
        public AnalyticManagement(IAnalyticalServiceProvider provider)
        {
            // A null provider is rejected up front because Send and Dispose call it without
            // further checks.
            if (provider == null)
            {
                throw new ParameterException("provider", provider);
            }
            m_IsDisposed = false;
            m_Provider = provider;
            m_AppVersion = null;
            m_OsVersion = null;
            m_LicenseTypeCurrent = null;
            m_AppearanceTypeCurrent = null;
            m_IsEnabled = true;
        }

        /// <summary>
        /// Repeated calls are harmless: only the first disposes the provider and sets the flag.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_Provider.Dispose();
                m_IsDisposed = true;
            }
        }

        #endregion

        #region Service Methods

        /// <summary>
        /// Builds the parameter dictionary for one event and hands it to the provider. The order
        /// matters: defaults go in first, then the caller's pairs, which are written through the
        /// indexer so a pair with a default's key overwrites it instead of throwing. Afterwards
        /// every value is normalised: null becomes "_", a string has spaces turned into underscores
        /// when useReplacements is true, and an empty string becomes "_". Non-string values such as
        /// Int32 counts pass through unchanged. With useDefaults false and no pairs, the provider
        /// receives an empty dictionary.
        /// </summary>
        private void Send(String name, Boolean useDefaults, Boolean useReplacements, params (String key, Object value)[] pairs)
        {
            // Checked even when logging is disabled, so a disposed instance fails loudly on every
            // call.
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(AnalyticManagement));
            }
            // ReSharper disable once ConvertIfStatementToSwitchStatement
            if (m_IsEnabled)
            {
                // A fresh dictionary per call; nothing is shared between events.
                var argument = new Dictionary<String, Object>();

                // ----- Defaults -----

                if (useDefaults)
                {
                    // Each default is added only when set, so a missing version or license leaves
                    // the key absent rather than mapped to "_".
                    if (m_AppVersion != null)
                    {
                        argument.Add(APP_VERSION, m_AppVersion.ToString());
                    }
                    if (m_OsVersion != null)
                    {
                        argument.Add(OS_VERSION, m_OsVersion.ToString());
                    }
                    // GetFrom throws for a value it does not map, and that exception leaves Send
                    // before LogEvent is reached.
                    if (m_LicenseTypeCurrent.HasValue)
                    {
                        argument.Add(LICENSE_NAME, GetFrom(m_LicenseTypeCurrent.Value));
                    }
                    if (m_AppearanceTypeCurrent.HasValue)
                    {
                        argument.Add(APP_MODE, GetFrom(m_AppearanceTypeCurrent.Value));
                    }
                }

                // ----- Pairs -----

                foreach ((var key, var value) in pairs)
                {
                    // Pairs with a null key are skipped silently; later pairs with the same key
                    // overwrite earlier ones.
                    if (key != null)
                    {
                        argument[key] = value;
                    }
                }

                // ----- Replacement -----

                foreach (var key in new List<String>(argument.Keys))
                {
                    // Iterating a copy of the keys lets the loop reassign values without
                    // enumerating the dictionary it is changing. Null values are replaced by "_",
                    // e.g. SampleProjectView(null) sends projectName = "_".
                    if (argument[key] == null)
                    {
                        argument[key] = "_";
                    }
                    else if (argument[key] is String text)
                    {
                        // Applied after the defaults are merged, so with replacements on the
                        // license "PRO Technician" is sent as "PRO_Technician"; with replacements
                        // off it keeps its space.
                        if (useReplacements)
                        {
                            text = text.Replace(' ', '_');
                        }
                        // Runs after the replacement so both a genuinely empty string and one that
                        // was empty to begin with end up as "_"; GetFrom(FeatureType) returns
                        // empty for several features and they reach the provider as "_".
                        if (text == String.Empty)
                        {
                            text = "_";
                        }
                        argument[key] = text;
                    }
                }

                // ----- Sending -----

                m_Provider.LogEvent(name, argument);
            }
        }

        #endregion

        #region Logging Methods

        /// <summary>
        /// Sends four events per start. The first carries Int32 counts and hyphenated ranges
        /// without replacements; the second carries the same counts as strings, underscore ranges
        /// and underscored defaults; the last two are parameterless events whose names embed the
        /// range bucket.
        /// </summary>
        public void AppStart(Int32 appRunCount, Int32 surveyProjectCount, Int32 planningProjectCount)
        {
            // Buckets a project count for the first event: 2 gives "0-3", 5 gives "4-9", 12 gives
            // "10+". Any value below 4, including 0, lands in "0-3".
            static String GetRange(int count)
            {
                switch (count)
                {
                    case < 4:
                        return "0-3";
                    case < 10:
                        return "4-9";
                    default:
                        return "10+";
                }
            }

            // Underscore-only buckets for the second event and the bucket-named events: 0 gives
            // "0", 2 gives "1_3", 5 gives "4_9", 12 gives "10more". Zero is matched before "< 4",
            // so it gets its own bucket.
            static String GetRange2(int count)
            {
                switch (count)
                {
                    case 0:
                        return "0";
                    case < 4:
                        return "1_3";
                    case < 10:
                        return "4_9";
                    default:
                        return "10more";
                }
            }

            // Counts are boxed Int32 values here, so the replacement step leaves them alone.
            Send(APP_START, true, false, (START_COUNT, appRunCount),
                (SURVEY_PROJECT_COUNT, surveyProjectCount), (SURVEY_PROJECT_COUNT_RANGE, GetRange(surveyProjectCount)),
                (PLANNING_PROJECT_COUNT, planningProjectCount), (PLANNING_PROJECT_COUNT_RANGE, GetRange(planningProjectCount)));

            // Counts are converted to strings so this event carries only string values, and
            // useReplacements true also underscores the default license name.
            Send(APP_START_NEW, true, true, (START_COUNT, appRunCount.ToString()),
                (SURVEY_PROJECT_COUNT, surveyProjectCount.ToString()), (SURVEY_PROJECT_COUNT_RANGE, GetRange2(surveyProjectCount)),
                (PLANNING_PROJECT_COUNT, planningProjectCount.ToString()), (PLANNING_PROJECT_COUNT_RANGE, GetRange2(planningProjectCount)));

            // With surveyProjectCount 5 this sends an event named "surveyProjects" + "Range" +
            // "4_9", i.e. SURVEY_PROJECT_COUNT_RANGE followed by the bucket, with no defaults and
            // no parameters.
            Send(SURVEY_PROJECT_COUNT_RANGE + GetRange2(surveyProjectCount), false, true);
            Send(PLANNING_PROJECT_COUNT_RANGE + GetRange2(planningProjectCount), false, true);
        }

        /// <summary>
        /// Parameterless apart from the defaults, which include the license name if
        /// LicenseTypeCurrent has already been set.
        /// </summary>
        public void AppLicenseActivation()
        {
            Send(APP_LICENSE_ACTIVATION, true, false);
        }

        /// <summary>
        /// Records a promotion shown for a feature, with promoResult 1 when promoted and 0
        /// otherwise. The reason label comes from GetFrom(FeatureType), optionally followed by a
        /// detail label taken from feature.Tag.
        /// </summary>
        public void PromoView(Feature feature, Boolean promoted)
        {
            // For a visualization feature whose Tag is a two-element tuple of (Boolean,
            // VisualizationType), the visualization label is appended, e.g. "VisualizationChanged"
            // + "SNR" gives "VisualizationChangedSNR". Either export type with a (Boolean,
            // ExportProjectType) tuple gives e.g. "Report" + "CSV" = "ReportCSV". The when clause
            // applies to both export values. Any other Tag shape, including null, falls to the
            // plain feature label.
            String reason = feature.Type switch
            {
                FeatureType.SurveyVisualizationView when feature.Tag is ITuple { Length: 2 } t && t[0] is Boolean && t[1] is VisualizationType t2 => GetFrom(feature.Type) + GetFrom(t2),
                FeatureType.SurveyDataExport or FeatureType.PredictiveDataExport when feature.Tag is ITuple { Length: 2 } t && t[0] is Boolean && t[1] is ExportProjectType t2 => GetFrom(feature.Type) + GetFrom(t2),
                _ => GetFrom(feature.Type)
            };
            // Replacements are off here, so a reason label is sent with its spaces; empty labels
            // still become "_".
            Send(PROMO_VIEW, true, false, (PROMO_REASON, reason), (PROMO_RESULT, Convert.ToInt32(promoted)));
        }

        #region Survey

        /// <summary>
        /// The following wizard steps send only the defaults, so their records differ solely by
        /// event name.
        /// </summary>
        public void ProjectCreationBegin()
        {
            Send(PROJECT_CREATION_BEGIN, true, false);
        }

        public void ZoneCreationBegin()
        {
            Send(ZONE_CREATION_BEGIN, true, false);
        }

        public void ZoneMapLoadSelect()
        {
            Send(ZONE_MAP_LOAD_SELECT, true, false);
        }

        public void ZoneMapDrawSelect()
        {
            Send(ZONE_MAP_DRAW_SELECT, true, false);
        }

        public void ZoneMapDrawingEnd()
        {
            Send(ZONE_MAP_DRAWING_END, true, false);
        }

        /// <summary>
        /// Boolean is sent as 1 or 0 so the value is a number rather than a string.
        /// </summary>
        public void ZoneMapCalibrationEnd(Boolean isCalibrationChanged)
        {
            Send(ZONE_MAP_CALIBRATION_END, true, false, (IS_CALIBRATION_CHANGED, Convert.ToInt32(isCalibrationChanged)));
        }

        /// <summary>
        /// Survey variant of zone completion, chosen by the ActiveScanTargetType argument. It sends
        /// "wizardDone" with activeScan, the raw area and a hyphenated bucket, then a second
        /// parameterless event named after the underscore bucket.
        /// </summary>
        public void ZoneCreationEnd(ActiveScanTargetType type, Int32 area)
        {
            // Hyphenated area bucket: 250 gives "survey_100-300m2", 3000 gives "survey_3000+m2".
            // Each boundary belongs to the higher bucket because the tests use strict less-than.
            static String GetRange(int value)
            {
                switch (value)
                {
                    case < 100:
                        return "survey_100m2_less";
                    case < 300:
                        return "survey_100-300m2";
                    case < 1000:
                        return "survey_300-1000m2";
                    case < 3000:
                        return "survey_1000-3000m2";
                    default:
                        return "survey_3000+m2";
                }
            }

            // Same boundaries as GetRange with underscore-only names, used as an event name: 250
            // gives "survey_100_300m2", 5000 gives "survey_more3000m2".
            static String GetRange2(int value)
            {
                switch (value)
                {
                    case < 100:
                        return "survey_100m2_less";
                    case < 300:
                        return "survey_100_300m2";
                    case < 1000:
                        return "survey_300_1000m2";
                    case < 3000:
                        return "survey_1000_3000m2";
                    default:
                        return "survey_more3000m2";
                }
            }

            // Encodes the scan target as 1 for ForCurrent, 2 for ForSelected and 0 for every other
            // value.
            var activeScan = type switch
            {
                ActiveScanTargetType.ForCurrent => 1,
                ActiveScanTargetType.ForSelected => 2,
                _ => 0,
            };

            Send(ZONE_CREATION_END, true, false, (ACTIVE_SCAN, activeScan), (MAP_AREA, area), (SURVEY_MAP_AREA_RANGE, GetRange(area)));
            // No defaults and no pairs, so the provider receives the bucket as the event name with
            // an empty dictionary.
            Send(GetRange2(area), false, true);
        }

        #endregion

        #region Planning

        /// <summary>
        /// Planning variant of zone completion, selected over the survey overload because the first
        /// argument is an Int32 wall count. It sends the same "wizardDone" name with mapWalls
        /// instead of activeScan, plus planning-prefixed area buckets under the same boundaries as
        /// the survey overload.
        /// </summary>
        public void ZoneCreationEnd(Int32 walls, Int32 area)
        {
            static String GetRange(int value)
            {
                switch (value)
                {
                    case < 100:
                        return "planning_100m2_less";
                    case < 300:
                        return "planning_100-300m2";
                    case < 1000:
                        return "planning_300-1000m2";
                    case < 3000:
                        return "planning_1000-3000m2";
                    default:
                        return "planning_3000+m2";
                }
            }

            static String GetRange2(int value)
            {
                switch (value)
                {
                    case < 100:
                        return "planning_100m2_less";
                    case < 300:
                        return "planning_100_300m2";
                    case < 1000:
                        return "planning_300_1000m2";
                    case < 3000:
                        return "planning_1000_3000m2";
                    default:
                        return "planning_more3000m2";
                }
            }
            // A planning area of 1200 is sent as "planning_1000-3000m2" here and as the event name
            // "planning_1000_3000m2" on the next line.
            Send(ZONE_CREATION_END, true, false, (WALL_COUNT, walls), (MAP_AREA, area), (PLANNING_MAP_AREA_RANGE, GetRange(area)));
            Send(GetRange2(area), false, true);
        }

        #endregion

        #region Common

        /// <summary>
        /// Shared by survey and planning; only the defaults, including appMode when set, tell the
        /// two apart.
        /// </summary>
        public void SnapshotCreation()
        {
            Send(SNAPSHOT_CREATION, true, false);
        }

        #endregion

        #region Survey

        /// <summary>
        /// Survey variant of the heatmap event, carrying the data point count and the same 1, 2 or
        /// 0 encoding of the scan target that ZoneCreationEnd uses.
        /// </summary>
        public void HeatmapView(Int32 dpCount, ActiveScanTargetType type)
        {
            // The tuple is typed as (String, Object) to match the element type of Send's params
            // array.
            var key = (DATA_POINT_COUNT, (Object)dpCount);
            var activeScan = type switch
            {
                ActiveScanTargetType.ForCurrent => 1,
                ActiveScanTargetType.ForSelected => 2,
                _ => 0,
            };
            Send(HEATMAP_VIEW, true, false, key, (ACTIVE_SCAN, activeScan));
        }

        #endregion

        #region Planning

        /// <summary>
        /// Planning variant: same "buildHeatmap" name, with the access point count instead of the
        /// data point count and scan target.
        /// </summary>
        public void HeatmapView(Int32 apCount)
        {
            Send(HEATMAP_VIEW, true, false, (ACCESS_POINT_COUNT, apCount));
        }

        #endregion

        #region Common

        /// <summary>
        /// GetFrom throws for a visualization it does not map, so such a call fails instead of
        /// sending.
        /// </summary>
        public void HeatmapSelect(VisualizationType type)
        {
            Send(HEATMAP_SELECT, true, false, (VISUALIZATION, GetFrom(type)));
        }

        /// <summary>
        /// Report type is sent as a short label, e.g. RawData as "CSV".
        /// </summary>
        public void ReportCreation(ExportProjectType type)
        {
            Send(REPORT_CREATION, true, false, (REPORT_TYPE, GetFrom(type)));
        }

        public void ProjectView()
        {
            Send(PROJECT_VIEW, true, false);
        }

        public void ProjectImport()
        {
            Send(PROJECT_IMPORT, true, false);
        }

        /// <summary>
        /// The name is sent as given, spaces included, because replacements are off; null or empty
        /// names become "_".
        /// </summary>
        public void SampleProjectView(String name)
        {
            Send(SAMPLE_PROJECT_VIEW, true, false, (PROJECT_NAME, name));
        }

        public void AccessPointCreationBegin()
        {
            Send(ACCESS_POINT_CREATION_BEGIN, true, false);
        }

        /// <summary>
        /// Sends the model id as an Int32 together with a single antenna label.
        /// </summary>
        public void AccessPointCreationEnd(Int32 model, Boolean hasDirectional, Boolean hasCustom)
        {
            // Custom wins over directional: both flags true give "custom", only hasDirectional
            // gives "directional", neither gives "omnidirectional".
            var type = hasCustom ? "custom" : hasDirectional ? "directional" : "omnidirectional";
            Send(ACCESS_POINT_CREATION_END, true, false, (ACCESS_POINT_MODEL_ID, model), (ANTENNA_TYPE, type));
        }

        /// <summary>
        /// The three inspector events below carry only the defaults.
        /// </summary>
        public void ChartsView()
        {
            Send(CHARTS_VIEW, true, false);
        }

        public void AccessPointHistoryView()
        {
            Send(ACCESS_POINT_HISTORY_VIEW, true, false);
        }

        public void AccessPointAdvancedFilter()
        {
            Send(ACCESS_POINT_ADVANCED_FILTER, true, false);
        }

        #endregion

        #endregion

        #region Utility

        /// <summary>
        /// Produces the appMode default from the appearance type; any value not listed throws
        /// ParameterException, which propagates out of Send and the logging call.
        /// </summary>
        private static String GetFrom(AppearanceType type)
        {
            switch (type)
            {
                case AppearanceType.Inspector:
                    {
                        return "inspector";
                    }
                case AppearanceType.Survey:
                    {
                        return "survey";
                    }
                case AppearanceType.Planning:
                    {
                        return "planning";
                    }
                default:
                    {
                        throw new ParameterException(nameof(type), type);
                    }
            }
        }

        /// <summary>
        /// Produces the licenseName default. Two labels contain spaces, so their sent form depends
        /// on useReplacements, e.g. "Enterprise Technician" or "Enterprise_Technician".
        /// </summary>
        private static String GetFrom(LicenseType type)
        {
            switch (type)
            {
                case LicenseType.Free:
                    {
                        return "Free";
                    }
                case LicenseType.Home:
                    {
                        return "Home";
                    }
                case LicenseType.Pro:
                    {
                        return "PRO";
                    }
                case LicenseType.ProTechnician:
                    {
                        return "PRO Technician";
                    }
                case LicenseType.Enterprise:
                    {
                        return "Enterprise";
                    }
                case LicenseType.EnterpriseTechnician:
                    {
                        return "Enterprise Technician";
                    }
                default:
                    {
                        throw new ParameterException(nameof(type), type);
                    }
            }
        }

        /// <summary>
        /// Maps a feature to the promo reason label. Survey and predictive variants of the same
        /// action share one label, so the reason alone does not tell them apart. Unmapped features
        /// throw.
        /// </summary>
        private static String GetFrom(FeatureType type)
        {
            switch (type)
            {
                // The Unknown feature is reported under the label "Start".
                case FeatureType.Unknown:
                    {
                        return "Start";
                    }
                case FeatureType.InspectorExport:
                    {
                        return "InspectorExport";
                    }
                // These three features yield an empty label, which Send turns into "_" when it is
                // the whole reason.
                case FeatureType.SurveyDataPointRadiusEdit:
                case FeatureType.HiddenNetworksDetection:
                case FeatureType.SettingsShare:
                    {
                        return String.Empty;
                    }
                case FeatureType.SurveyProjectCreation:
                case FeatureType.PredictiveProjectCreation:
                    {
                        return "NewProject";
                    }
                case FeatureType.SurveyProjectView:
                case FeatureType.PredictiveProjectView:
                    {
                        return "OpenProject";
                    }
                case FeatureType.SurveyZoneCreation:
                case FeatureType.PredictiveZoneCreation:
                    {
                        return "AddZone";
                    }
                case FeatureType.SurveyZoneEdit:
                case FeatureType.PredictiveZoneEdit:
                    {
                        return "EditZone";
                    }
                case FeatureType.SurveySnapshotCreation:
                case FeatureType.PredictiveSnapshotCreation:
                    {
                        return "AddSnapshot";
                    }
                case FeatureType.SurveySnapshotEdit:
                case FeatureType.PredictiveSnapshotEdit:
                    {
                        return "EditSnapshot";
                    }
                case FeatureType.SurveyMergedSnapshotCreation:
                    {
                        return "MergeSnapshot";
                    }
                case FeatureType.SurveyDataPointCreation:
                    {
                        return "AddSamplePoint";
                    }
                case FeatureType.SurveyActiveScan:
                    {
                        return "EnableActiveScan";
                    }
                case FeatureType.SurveyVisualizationView:
                    {
                        return "VisualizationChanged";
                    }
                case FeatureType.SurveyAccessPointCheck:
                    {
                        return "SelectMaxNetworks";
                    }
                case FeatureType.SurveyAccessPointGroupingEdit:
                    {
                        return "NetworkGrouping";
                    }
                case FeatureType.SurveyDataPointDetailedMarkersUsage:
                    {
                        return "DetailedSamplePoint";
                    }
                case FeatureType.SurveyProjectCombination:
                case FeatureType.PredictiveProjectCombination:
                    {
                        return "MergeProjects";
                    }
                case FeatureType.SurveyDataExport:
                case FeatureType.PredictiveDataExport:
                    {
                        return "Report";
                    }
                case FeatureType.SurveyProjectAliasCreation:
                case FeatureType.PredictiveProjectAliasCreation:
                case FeatureType.AliasCreation:
                    {
                        return "Alias";
                    }
                case FeatureType.PredictiveRouterCreation:
                    {
                        return "AddRouter";
                    }
                default:
                    {
                        throw new ParameterException(nameof(type), type);
                    }
            }
        }

        /// <summary>
        /// Labels for the visualizations used by HeatmapSelect and by the reason suffix in
        /// PromoView; the Low, High and other trouble variants carry a "Trouble" prefix. Unmapped
        /// values throw.
        /// </summary>
        private static String GetFrom(VisualizationType type)
        {
            switch (type)
            {
                case VisualizationType.Rssi:
                    { 
                        return "Signal";
                    }
                case VisualizationType.Noise:
                    {
                        return "Noise";
                    }
                case VisualizationType.Snr:
                    {
                        return "SNR";
                    }
                case VisualizationType.Sir:
                    {
                        return "SIR";
                    }
                case VisualizationType.SecondaryRssi:
                    {
                        return "SecondarySignal";
                    }
                case VisualizationType.AccessPointQuantityCoverage:
                    {
                        return "QuantityAPS";
                    }
                case VisualizationType.BandCoverage:
                    {
                        return "Frequency";
                    }
                case VisualizationType.PhyCoverage:
                    {
                        return "PHY";
                    }
                case VisualizationType.Download:
                    {
                        return "DownSpeed";
                    }
                case VisualizationType.Upload:
                    {
                        return "UpSpeed";
                    }
                case VisualizationType.Transmit:
                    {
                        return "TxRate";
                    }
                case VisualizationType.IperfTcpDownload:
                    {
                        return "DownSpeedIperfTCP";
                    }
                case VisualizationType.IperfTcpUpload:
                    {
                        return "UpSpeedIperfTCP";
                    }
                case VisualizationType.IperfUdpDownload:
                    {
                        return "DownSpeedIperfUDP";
                    }
                case VisualizationType.IperfUdpUpload:
                    {
                        return "UpSpeedIperfUDP";
                    }
                case VisualizationType.IperfUdpJitter:
                    {
                        return "UDPJitter";
                    }
                case VisualizationType.LowSnr:
                    {
                        return "TroubleSNR";
                    }
                case VisualizationType.LowRssi:
                    {
                        return "TroubleSignal";
                    }
                case VisualizationType.HighNoise:
                    {
                        return "TroubleNoise";
                    }
                case VisualizationType.LowSir:
                    {
                        return "TroubleSIR";
                    }
                case VisualizationType.LowSecondaryRssi:
                    {
                        return "TroubleSecondarySignal";
                    }
                case VisualizationType.LowDownload:
                    {
                        return "TroubleDownSpeed";
                    }
                case VisualizationType.LowUpload:
                    {
                        return "TroubleUpSpeed";
                    }
                default:
                    {
                        throw new ParameterException(nameof(type), type);
                    }
            }
        }

        /// <summary>
        /// Labels for report types used by ReportCreation and by the reason suffix in PromoView;
        /// unmapped values throw.
        /// </summary>
        private static String GetFrom(ExportProjectType type)
        {
            switch (type)
            {
                case ExportProjectType.Advanced:
                    {
                        return "Advanced";
                    }
                case ExportProjectType.Quick:
                    {
                        return "Quick";
                    }
                case ExportProjectType.OnlyHeatmap:
                    {
                        return "Heatmap";
                    }
                case ExportProjectType.RawData:
                    {
                        return "CSV";
                    }
                default:
                    {
                        throw new ParameterException(nameof(type), type);
                    }
            }
        }

        #endregion

        #region Override Methods

        #region System.Object

        /// <summary>
        /// Shows the provider's runtime type name until disposal, then only "Disposed".
        /// </summary>
        private String GetDebuggerDisplay()
        {
            return nameof(AnalyticManagement) +
                   ": " +
                   (m_IsDisposed ? "Disposed" : "Provider = " + m_Provider.GetType().Name);
        }

        #endregion

        #endregion
    }
}
