using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;

namespace LorlaTo.Base.Services
{
    /// <summary>
    /// Represents an analytical management which allows to send some information about user and the application's data.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class AnalyticManagement : Notifying
    {
        #region Public types

        /// <summary>
        /// Describes how the user closed a promo.
        /// </summary>
        public enum PromoResult
        {
            /// <summary>
            /// User clicked the button to the LorlaTo's web site.
            /// </summary>
            OnWebSite,

            /// <summary>
            /// User clicked the button for a key activation.
            /// </summary>
            OnKeyEnter,

            /// <summary>
            /// User clicked the button to close the promo.
            /// </summary>
            Close
        }

        #endregion

        #region Private strings

        /// <summary>
        /// The "application start" event name constant.
        /// </summary>
        private const string APP_START = "startApp";

        /// <summary>
        /// The "new application start" event name constant.
        /// </summary>
        private const string APP_START_NEW = "startAppNew";

        /// <summary>
        /// The "license activation" event name constant.
        /// </summary>
        private const string APP_LICENSE_ACTIVATION = "activateLicence";

        /// <summary>
        /// The "promo view" event name constant.
        /// </summary>
        private const string PROMO_VIEW = "promoShown";

        /// <summary>
        /// The "key activation" event name constant.
        /// </summary>
        private const string KEY_ACTIVATION = "activationResult";

        /// <summary>
        /// The "project creation begin" event name constant.
        /// </summary>
        private const string PROJECT_CREATION_BEGIN = "wizardNewProject";

        /// <summary>
        /// The "zone creation begin" event name constant.
        /// </summary>
        private const string ZONE_CREATION_BEGIN = "wizardNewZone";

        /// <summary>
        /// The "snapshot creation" event name constant.
        /// </summary>
        private const string SNAPSHOT_CREATION = "addSnapshot";

        /// <summary>
        /// The "zone map load selected" event name constant.
        /// </summary>
        private const string ZONE_MAP_LOAD_SELECT = "wizardAddMap";

        /// <summary>
        /// The "zone map draw select" event name constant.
        /// </summary>
        private const string ZONE_MAP_DRAW_SELECT = "wizardDrawMap";

        /// <summary>
        /// The "zone map drawing end" event name constant.
        /// </summary>
        private const string ZONE_MAP_DRAWING_END = "wizardDrawContinue";

        /// <summary>
        /// The "zone map calibration end" event name constant.
        /// </summary>
        private const string ZONE_MAP_CALIBRATION_END = "wizardCalibrateDone";

        /// <summary>
        /// The "zone creation end" event name constant.
        /// </summary>
        private const string ZONE_CREATION_END = "wizardDone";

        /// <summary>
        /// The "heat-map view" event name constant.
        /// </summary>
        private const string HEATMAP_VIEW = "buildHeatmap";

        /// <summary>
        /// The "heat-map select" event name constant.
        /// </summary>
        private const string HEATMAP_SELECT = "visualizationChanged";

        /// <summary>
        /// The "report creation" event name constant.
        /// </summary>
        private const string REPORT_CREATION = "report";

        /// <summary>
        /// The "project view" event name constant.
        /// </summary>
        private const string PROJECT_VIEW = "openProject";

        /// <summary>
        /// The "project import" event name constant.
        /// </summary>
        private const string PROJECT_IMPORT = "importProject";

        /// <summary>
        /// The "sample project view" event name constant.
        /// </summary>
        private const string SAMPLE_PROJECT_VIEW = "openSampleProject";

        /// <summary>
        /// The "access-point creation begin" event name constant.
        /// </summary>
        private const string ACCESS_POINT_CREATION_BEGIN = "clickToAddRouter";

        /// <summary>
        /// The "access-point creation end" event name constant.
        /// </summary>
        private const string ACCESS_POINT_CREATION_END = "addRouter";

        /// <summary>
        /// The "charts view" event name constant.
        /// </summary>
        private const string CHARTS_VIEW = "inspectorCharts";

        /// <summary>
        /// The "access-point history view" event name constant.
        /// </summary>
        private const string ACCESS_POINT_HISTORY_VIEW = "inspectorNetworkLog";

        /// <summary>
        /// The "access-point advanced filter" event name constant.
        /// </summary>
        private const string ACCESS_POINT_ADVANCED_FILTER = "inspectorAdvancedFilter";

        #endregion

        #region Private parameters

        /// <summary>
        /// The "app version" parameter name constant.
        /// </summary>
        private const string APP_VERSION = "appVersion";

        /// <summary>
        /// The "os version" parameter name constant.
        /// </summary>
        private const string OS_VERSION = "osVersion";

        /// <summary>
        /// The "license name" parameter name constant.
        /// </summary>
        private const string LICENSE_NAME = "licenseName";

        /// <summary>
        /// The "app mode" parameter name constant.
        /// </summary>
        private const string APP_MODE = "appMode";

        /// <summary>
        /// The "app start count" parameter name constant.
        /// </summary>
        private const string START_COUNT = "startCount";

        /// <summary>
        /// The "promo result" parameter name constant.
        /// </summary>
        private const string PROMO_RESULT = "promoResult";

        /// <summary>
        /// The "promo reason" parameter name constant.
        /// </summary>
        private const string PROMO_REASON = "promoReson";

        /// <summary>
        /// The "is calibration changed" parameter name constant.
        /// </summary>
        private const string IS_CALIBRATION_CHANGED = "calibrationChanged";

        /// <summary>
        /// The "active scan" parameter name constant.
        /// </summary>
        private const string ACTIVE_SCAN = "activeScan";

        /// <summary>
        /// The "walls count" parameter name constant.
        /// </summary>
        private const string WALL_COUNT = "mapWalls";

        /// <summary>
        /// The "data point count" parameter name constant.
        /// </summary>
        private const string DATA_POINT_COUNT = "scanPointsNum";

        /// <summary>
        /// The "access-point count" parameter name constant.
        /// </summary>
        private const string ACCESS_POINT_COUNT = "routersNum";

        /// <summary>
        /// The "visualization" parameter name constant.
        /// </summary>
        private const string VISUALIZATION = "visualization";

        /// <summary>
        /// The "report type" parameter name constant.
        /// </summary>
        private const string REPORT_TYPE = "reportType";

        /// <summary>
        /// The "project name" parameter name constant.
        /// </summary>
        private const string PROJECT_NAME = "projectName";

        /// <summary>
        /// The "access-point model identifier" parameter name constant.
        /// </summary>
        private const string ACCESS_POINT_MODEL_ID = "routerModelId";

        /// <summary>
        /// The "survey project count" parameter name constant.
        /// </summary>
        private const string SURVEY_PROJECT_COUNT = "surveyProjects";

        /// <summary>
        /// The "survey project count range" parameter name constant.
        /// </summary>
        private const string SURVEY_PROJECT_COUNT_RANGE = "surveyProjectsRange";

        /// <summary>
        /// The "planning project count" parameter name constant.
        /// </summary>
        private const string PLANNING_PROJECT_COUNT = "planningProjects";

        /// <summary>
        /// The "planning project count range" parameter name constant.
        /// </summary>
        private const string PLANNING_PROJECT_COUNT_RANGE = "planningProjectsRange";

        /// <summary>
        /// The "map area" parameter name constant.
        /// </summary>
        private const string MAP_AREA = "mapAreaInSquareMeters";

        /// <summary>
        /// The "survey map scale" parameter name constant.
        /// </summary>
        private const string SURVEY_MAP_AREA_RANGE = "SurveyMapScale";

        /// <summary>
        /// The "planning map scale" parameter name constant.
        /// </summary>
        private const string PLANNING_MAP_AREA_RANGE = "PlanningMapScale";

        /// <summary>
        /// The "antenna type" parameter name constant.
        /// </summary>
        private const string ANTENNA_TYPE = "antennaType";

        /// <summary>
        /// The "key activation result" parameter name constant.
        /// </summary>
        private const string KEY_ACTIVATION_RESULT = "result";

        #endregion

        #region Private fields

        private bool m_IsDisposed;
        private readonly IAnalyticalServiceProvider m_Provider;

        private Version m_AppVersion;
        private Version m_OsVersion;
        private LicenseType? m_LicenseTypeCurrent;
        private AppearanceType? m_AppearanceTypeCurrent;
        private bool m_IsEnabled;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the current LorlaTo application version.
        /// </summary>
        public Version AppVersion
        {
            get { return m_AppVersion; }
            set
            {
                m_AppVersion = value;
            }
        }

        /// <summary>
        /// Gets or sets the current operating system version.
        /// </summary>
        public Version OsVersion
        {
            get { return m_OsVersion; }
            set
            {
                m_OsVersion = value;
            }
        }

        /// <summary>
        /// Gets or sets the current licensing of the LorlaTo application.
        /// </summary>
        public LicenseType? LicenseTypeCurrent
        {
            get { return m_LicenseTypeCurrent; }
            set
            {
                // Undefined values, such as a cast int, are rejected here so that Send never has
                // to map them. Null clears the license default.
                if (value != null && !Enum.IsDefined(typeof(LicenseType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(LicenseTypeCurrent));
                }

                m_LicenseTypeCurrent = value;
            }
        }

        /// <summary>
        /// Gets or sets the current representational mode of the LorlaTo application.
        /// </summary>
        public AppearanceType? AppearanceTypeCurrent
        {
            get { return m_AppearanceTypeCurrent; }
            set
            {
                // The same validation as LicenseTypeCurrent applies. Null leaves "appMode" out of
                // the defaults.
                if (value != null && !Enum.IsDefined(typeof(AppearanceType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(AppearanceTypeCurrent));
                }

                m_AppearanceTypeCurrent = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether sending a data is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            set
            {
                m_IsEnabled = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalyticManagement" /> class.
        /// </summary>
        /// <param name="provider">The analytical service provider.</param>
        public AnalyticManagement(IAnalyticalServiceProvider provider)
        {
            // A provider is required, because Send and Dispose call it without a null check.
            if (provider == null)
            {
                throw new ParameterException(nameof(provider), provider);
            }

            m_IsDisposed = false;
            // The instance takes ownership of the provider and disposes it in Dispose.
            m_Provider = provider;

            m_AppVersion = null;
            m_OsVersion = null;
            m_LicenseTypeCurrent = null;
            m_AppearanceTypeCurrent = null;
            // Sending starts enabled. The four default values start null and are therefore omitted
            // until they are set.
            m_IsEnabled = true;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the service provider type for displaying.
        /// </summary>
        /// <returns>The representative description of the service provider.</returns>
        private string GetDebuggerDisplay()
        {
            // After disposal the provider is not touched, so the debugger view shows "Disposed".
            return nameof(AnalyticManagement) + ": " +
                            (m_IsDisposed ? "Disposed" : "Provider = " + m_Provider.GetType().Name);
        }

        /// <summary>
        /// Releases all resources used.
        /// </summary>
        public void Dispose()
        {
            // Repeated calls are harmless, and the provider is disposed only once.
            if (!m_IsDisposed)
            {
                m_Provider.Dispose();

                // The flag is set only after the provider's Dispose returns, so if that call
                // throws, a later Dispose will try again.
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Sends the event with its parameters.
        /// </summary>
        /// <param name="name">The name of the event.</param>
        /// <param name="useDefaults">
        /// If it is set as <see langword="true"/>, the common parameters from <see cref="AnalyticManagement"/> will be
        /// appended to the new ones, otherwise - only new parameters will be sent.
        /// </param>
        /// <param name="useReplacements">
        /// If it is set as <see langword="true"/> then all spaces will be replaces with parameters values,
        /// otherwise - values will be sent as-is.
        /// </param>
        /// <param name="pairs">The sequence of parameter's name and value pairs.</param>
        /// <exception cref="ObjectDisposedException">
        /// The object was released by <see cref="Dispose"/>.
        /// </exception>
        private void Send(string name, bool useDefaults, bool useReplacements, params (string name, object value)[] pairs)
        {
            // The disposal check comes before the enabled check, so a disposed instance throws
            // even while sending is switched off.
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException(nameof(AnalyticManagement));
            }

            // When disabled, nothing is built and the provider is never called; the event is
            // dropped rather than queued.
            if (m_IsEnabled)
            {
                // A fresh dictionary per event, so parameters from one call never leak into the
                // next.
                var parameters = new Dictionary<string, object>();

                // The defaults go in first, while the dictionary is still empty, so Add cannot
                // meet a duplicate key here. Each default is left out entirely while its value is
                // still null.
                if (useDefaults)
                {
                    if (m_AppVersion != null)
                    {
                        parameters.Add(APP_VERSION, m_AppVersion.ToString());
                    }

                    if (m_OsVersion != null)
                    {
                        parameters.Add(OS_VERSION, m_OsVersion.ToString());
                    }

                    if (m_LicenseTypeCurrent != null)
                    {
                        // Only defined enum values reach this point, because the property setter
                        // rejects undefined ones. A defined value that GetFrom does not list would
                        // still throw here.
                        parameters.Add(LICENSE_NAME, GetFrom(m_LicenseTypeCurrent.Value));
                    }

                    if (m_AppearanceTypeCurrent != null)
                    {
                        parameters.Add(APP_MODE, GetFrom(m_AppearanceTypeCurrent.Value));
                    }
                }

                // Caller pairs are written with the indexer, not Add, so a pair whose key matches
                // a default (for example "appVersion") replaces the default value instead of
                // throwing. Later duplicate pairs replace earlier ones.
                foreach (var (key, value) in pairs)
                {
                    // Pairs with a null key are skipped silently, because a dictionary cannot hold
                    // a null key.
                    if (key == null)
                    {
                        continue;
                    }

                    parameters[key] = value;
                }

                // The keys are copied to a list first, because assigning to the dictionary while
                // enumerating its live Keys collection would throw InvalidOperationException.
                foreach (var key in new List<string>(parameters.Keys))
                {
                    var value = parameters[key];

                    // A null value is sent as "_" so every parameter carries a non-empty value.
                    if (value == null)
                    {
                        parameters[key] = "_";
                    }
                    else
                    {
                        // Only strings are normalised. Numbers and other boxed values go to the
                        // provider unchanged, so an int count stays an int.
                        if (value is string str)
                        {
                            if (useReplacements)
                            {
                                // Only the space character is replaced. For example "PRO
                                // Technician" becomes "PRO_Technician" when replacements are on,
                                // and stays as-is otherwise.
                                str = str.Replace(' ', '_');
                            }

                            // The empty check runs after the replacement, so an empty string,
                            // including the empty names GetFrom returns for uncollected features,
                            // is sent as "_".
                            if (str == string.Empty)
                            {
                                str = "_";
                            }

                            parameters[key] = str;
                        }
                    }
                }

                // The provider receives the finished dictionary, with the defaults merged in and
                // every null or empty string replaced by "_".
                m_Provider.LogEvent(name, parameters);
            }
        }

        /// <summary>
        /// Sends the "LorlaTo started" event with its parameters.
        /// </summary>
        /// <param name="appRunCount">An amount of LorlaTo's runs counted earlier.</param>
        /// <param name="surveyProjectCount">An amount of LorlaTo's projects of Survey type.</param>
        /// <param name="planningProjectCount"> An amount of LorlaTo's projects of Planning type.</param>
        public void AppStart(int appRunCount, int surveyProjectCount, int planningProjectCount)
        {
            // This sends four events per start. The first carries the raw counts as ints and
            // dash-style ranges, for example 5 projects gives 5 and "4-9".
            Send(APP_START, true, false, (START_COUNT, appRunCount), (SURVEY_PROJECT_COUNT, surveyProjectCount),
                (SURVEY_PROJECT_COUNT_RANGE, GetCountRange(surveyProjectCount)),
                (PLANNING_PROJECT_COUNT, planningProjectCount), (PLANNING_PROJECT_COUNT_RANGE, GetCountRange(planningProjectCount)));
            // The second repeats the data with every value as a string and underscore-style range
            // names. Because replacements are on, spaces in the default values become underscores.
            // For example 5 gives "5" and "4_9".
            Send(APP_START_NEW, true, true, (START_COUNT, appRunCount.ToString()), (SURVEY_PROJECT_COUNT, surveyProjectCount.ToString()),
                (SURVEY_PROJECT_COUNT_RANGE, GetCountRangeName(surveyProjectCount)),
                (PLANNING_PROJECT_COUNT, planningProjectCount.ToString()), (PLANNING_PROJECT_COUNT_RANGE, GetCountRangeName(planningProjectCount)));
            // The last two events carry the range in the event name itself. For example 0 survey
            // projects gives "surveyProjectsRange0", and 12 planning projects gives
            // "planningProjectsRange10more". They hold only the default parameters.
            Send(SURVEY_PROJECT_COUNT_RANGE + GetCountRangeName(surveyProjectCount), true, true);
            Send(PLANNING_PROJECT_COUNT_RANGE + GetCountRangeName(planningProjectCount), true, true);
        }

        /// <summary>
        /// Sends the "LorlaTo license activation" event with its parameters. 
        /// </summary>
        /// <remarks>
        /// User activates a license.
        /// </remarks>
        public void AppLicenseActivation()
        {
            Send(APP_LICENSE_ACTIVATION, true, false);
        }

        /// <summary>
        /// Sends the "LorlaTo promo opened" event with its parameters.
        /// </summary>
        /// <param name="feature">Feature specific representation describing a reason of the promo.</param>
        /// <param name="promo">The reason of promo closing.</param>
        public void PromoView(Feature feature, PromoResult promo)
        {
            // A tag adds detail only when it is a two-item tuple whose first item is a bool and
            // whose second item has the expected enum type. For example a SurveyVisualizationView
            // tag of (true, VisualizationType.Snr) gives "VisualizationChangedSNR". Any other tag
            // shape falls back to the bare feature name.
            var promoReason = (feature.Type, feature.Tag) switch
            {
                (FeatureType.SurveyVisualizationView, ITuple { Length: 2 } tag) => tag[0] is bool && tag[1] is VisualizationType type
                    ? GetFrom(feature.Type) + GetFrom(type) : GetFrom(feature.Type),
                (FeatureType.SurveyDataExport, ITuple { Length: 2 } tag) => tag[0] is bool && tag[1] is ProjectExportingType type
                ? GetFrom(feature.Type) + GetFrom(type) : GetFrom(feature.Type),
                (FeatureType.PredictiveDataExport, ITuple { Length: 2 } tag) => tag[0] is bool && tag[1] is ProjectExportingType type
                ? GetFrom(feature.Type) + GetFrom(type) : GetFrom(feature.Type),
                _ => GetFrom(feature.Type),
            };

            // OnWebSite maps to "1" and OnKeyEnter to "activation". Close, and any value outside
            // the enum, map to "0".
            var result = promo switch
            {
                PromoResult.OnWebSite => "1",
                PromoResult.OnKeyEnter => "activation",
                _ => "0",
            };

            // When the feature is one of the uncollected ones, promoReason is empty here, and Send
            // turns it into "_".
            Send(PROMO_VIEW, true, false, (PROMO_REASON, promoReason), (PROMO_RESULT, result));
        }

        /// <summary>
        /// Sends the "LorlaTo key activation result" event with its parameters. 
        /// </summary>
        public void KeyActivationResult(bool success)
        {
            // The outcome is sent as the string "success" or "error", not as a bool.
            Send(KEY_ACTIVATION, true, false, (KEY_ACTIVATION_RESULT, success ? "success" : "error"));
        }

        /// <summary>
        /// Sends the "LorlaTo project creation begin" event with its parameters.
        /// </summary>
        public void ProjectCreationBegin()
        {
            Send(PROJECT_CREATION_BEGIN, true, false);
        }

        /// <summary>
        /// Sends the "LorlaTo zone creation begin" event with its parameters.
        /// </summary>
        public void ZoneCreationBegin()
        {
            Send(ZONE_CREATION_BEGIN, true, false);
        }

        /// <summary>
        /// Sends the "LorlaTo zone's map select load" event with its parameters.
        /// </summary>
        public void ZoneMapLoadSelect()
        {
            Send(ZONE_MAP_LOAD_SELECT, true, false);
        }

        /// <summary>
        /// Sends the "LorlaTo zone's map select draw" event with its parameters.
        /// </summary>
        public void ZoneMapDrawSelect()
        {
            Send(ZONE_MAP_DRAW_SELECT, true, false);
        }

        /// <summary>
        /// Sends the "LorlaTo zone map drawing end" event with its parameters.
        /// </summary>
        public void ZoneMapDrawingEnd()
        {
            Send(ZONE_MAP_DRAWING_END, true, false);
        }

        /// <summary>
        /// Sends the "LorlaTo zone's map calibration end" event with its parameters.
        /// </summary>
        /// <param name="isCalibrationChanged">Calibration changing flag state.</param>
        public void ZoneMapCalibrationEnd(bool isCalibrationChanged)
        {
            // The flag is sent as the int 1 or 0.
            Send(ZONE_MAP_CALIBRATION_END, true, false, (IS_CALIBRATION_CHANGED, Convert.ToInt32(isCalibrationChanged)));
        }

        /// <summary>
        /// Sends the "LorlaTo zone creation end" event with its parameters.
        /// </summary>
        /// <param name="type">The active scan target type.</param>
        /// <param name="area">The area of a map.</param>
        public void ZoneCreationEnd(ActiveScanTargetType type, int area)
        {
            // ForCurrent is coded as 1 and ForSelected as 2. Every other value is coded as 0.
            var activeScanType = type switch
            {
                ActiveScanTargetType.ForCurrent => 1,
                ActiveScanTargetType.ForSelected => 2,
                _ => 0,
            };

            // This overload reports survey zones: it sends the active-scan code and the survey
            // area range.
            Send(ZONE_CREATION_END, true, false, (ACTIVE_SCAN, activeScanType), (MAP_AREA, area), (SURVEY_MAP_AREA_RANGE, GetSurveyAreaRange(area)));
            // A second event whose name is the area bucket, for example 450 becomes
            // "survey_300_1000m2".
            Send(GetSurveyAreaRangeName(area), true, true);
        }

        /// <summary>
        /// Sends the "LorlaTo zone creation end" event with its parameters.
        /// </summary>
        /// <param name="walls">The amount of walls.</param>
        /// <param name="area">The area of a map.</param>
        public void ZoneCreationEnd(int walls, int area)
        {
            // This overload reports planning zones: it sends the wall count and the planning area
            // range under the same event name as the survey overload.
            Send(ZONE_CREATION_END, true, false, (WALL_COUNT, walls), (MAP_AREA, area),
                (PLANNING_MAP_AREA_RANGE, GetPlanningAreaRange(area)));
            // A second event named by the bucket, for example 3000 becomes "planning_more3000m2".
            Send(GetPlanningAreaRangeName(area), true, true);
        }

        /// <summary>
        /// Sends the "LorlaTo zone's snapshot creation" event with its parameters.
        /// </summary>
        public void SnapshotCreation()
        {
            Send(SNAPSHOT_CREATION, true, false);
        }

        /// <summary>
        /// Sends the "LorlaTo heat-map view" event with its parameters.
        /// </summary>
        /// <param name="dpCount">The amount of data points.</param>
        /// <param name="type">The active scan target type.</param>
        public void HeatmapView(int dpCount, ActiveScanTargetType type)
        {
            // Both HeatmapView overloads send the same event name. They differ only in whether
            // "scanPointsNum" or "routersNum" is present.
            var active = new ValueTuple<string, object>(DATA_POINT_COUNT, dpCount);
            // This uses the same 1, 2 and 0 coding as ZoneCreationEnd.
            var activeScanType = type switch
            {
                ActiveScanTargetType.ForCurrent => 1,
                ActiveScanTargetType.ForSelected => 2,
                _ => 0,
            };

            Send(HEATMAP_VIEW, true, false, active, (ACTIVE_SCAN, activeScanType));
        }

        /// <summary>
        /// Sends the "LorlaTo heat-map view" event with its parameters.
        /// </summary>
        /// <param name="apCount">The amount of access-points.</param>
        public void HeatmapView(int apCount)
        {
            var active = new ValueTuple<string, object>(ACCESS_POINT_COUNT, apCount);
            Send(HEATMAP_VIEW, true, false, active);
        }

        /// <summary>
        /// Sends the "LorlaTo heat-map select" event with its parameters.
        /// </summary>
        /// <param name="type">The type of visibility of a heat-map.</param>
        public void HeatmapSelect(VisualizationType type)
        {
            Send(HEATMAP_SELECT, true, false, (VISUALIZATION, GetFrom(type)));
        }

        /// <summary>
        /// Sends the "LorlaTo report creation" event with its parameters.
        /// </summary>
        /// <param name="type">The type of project exporting.</param>
        public void ReportCreation(ProjectExportingType type)
        {
            Send(REPORT_CREATION, true, false, (REPORT_TYPE, GetFrom(type)));
        }

        /// <summary>
        /// Sends the "LorlaTo project view" event with its parameters.
        /// </summary>
        public void ProjectView()
        {
            Send(PROJECT_VIEW, true, false);
        }

        /// <summary>
        /// Sends the "LorlaTo project import" event with its parameters.
        /// </summary>
        public void ProjectImport()
        {
            Send(PROJECT_IMPORT, true, false);
        }

        /// <summary>
        /// Sends the "LorlaTo project sample view" event with its parameters.
        /// </summary>
        /// <param name="name">The name of a sample project for viewing.</param>
        public void SampleProjectView(string name)
        {
            // A null or empty name is sent as "_", and spaces in it are kept because replacements
            // are off.
            Send(SAMPLE_PROJECT_VIEW, true, false, (PROJECT_NAME, name));
        }

        /// <summary>
        /// Sends the "LorlaTo access-point creation begin" event with its parameters.
        /// </summary>
        public void AccessPointCreationBegin()
        {
            Send(ACCESS_POINT_CREATION_BEGIN, true, false);
        }

        /// <summary>
        /// Sends the "LorlaTo access-point creation end" event with its parameters.
        /// </summary>
        /// <param name="model">The model identifier of access-point.</param>
        /// <param name="hasDirectional">If <see langword="true"/> then the access-point has a directional antenna.</param>
        /// <param name="hasCustom">If <see langword="true"/> then the access-point has a custom antenna.</param>
        public void AccessPointCreationEnd(int model, bool hasDirectional, bool hasCustom)
        {
            // A custom antenna takes precedence over a directional one. With both flags false, the
            // antenna is reported as "omnidirectional".
            var antenna = hasCustom ? "custom" : (hasDirectional ? "directional" : "omnidirectional");

            // The model identifier is sent as an int, not a string.
            Send(ACCESS_POINT_CREATION_END, true, false, (ACCESS_POINT_MODEL_ID, model), (ANTENNA_TYPE, antenna));
        }

        /// <summary>
        /// Sends the "LorlaTo charts view" event with its parameters.
        /// </summary>
        public void ChartsView()
        {
            Send(CHARTS_VIEW, true, false);
        }

        /// <summary>
        /// Sends the "LorlaTo access-point history view" event with its parameters.
        /// </summary>
        public void AccessPointHistoryView()
        {
            Send(ACCESS_POINT_HISTORY_VIEW, true, false);
        }

        /// <summary>
        /// Sends the "LorlaTo access-point advanced filter" event with its parameters.
        /// </summary>
        public void AccessPointAdvancedFilter()
        {
            Send(ACCESS_POINT_ADVANCED_FILTER, true, false);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gets the corresponding value for the specified appearance type.
        /// </summary>
        /// <param name="type">The appearance type.</param>
        /// <returns>A value of the specified type.</returns>
        /// <exception cref="ParameterException">
        /// Unknown or unsupported <see cref="AppearanceType"/> value was passed.
        /// </exception>
        private static string GetFrom(AppearanceType type)
        {
            // Any value other than the three listed throws. Send relies on the setter allowing
            // only defined values through.
            return type switch
            {
                AppearanceType.Inspector => "inspector",
                AppearanceType.Survey => "survey",
                AppearanceType.Planning => "planning",
                _ => throw new ParameterException(nameof(type), type)
            };
        }

        /// <summary>
        /// Gets the corresponding value for the specified license type.
        /// </summary>
        /// <param name="type">The license type.</param>
        /// <returns>A value of the specified type.</returns>
        /// <exception cref="ParameterException">
        /// Unknown or unsupported <see cref="LicenseType"/> value was passed.
        /// </exception>
        private static string GetFrom(LicenseType type)
        {
            return type switch
            {
                LicenseType.Free => "Free",
                LicenseType.Home => "Home",
                LicenseType.Pro => "PRO",
                LicenseType.ProTechnician => "PRO Technician",
                LicenseType.Enterprise => "Enterprise",
                LicenseType.EnterpriseTechnician => "Enterprise Technician",
                _ => throw new ParameterException(nameof(type), type)
            };
        }

        /// <summary>
        /// Gets the corresponding feature type value for LorlaTo analytic events.
        /// </summary>
        /// <param name="type">The feature type.</param>
        /// <returns>The corresponding value for LorlaTo analytic events.</returns>
        /// <exception cref="ParameterException">
        /// Unknown or unsupported <see cref="FeatureType"/> value was passed.
        /// </exception>
        private static string GetFrom(FeatureType type)
        {
            // Features that map to different names here fail the whole call with a
            // ParameterException. Several survey and predictive variants share one name, so the
            // reported reason cannot tell them apart.
            return type switch
            {
                FeatureType.Unknown => "Start",

                // Events that will not be collected in analytics.
                FeatureType.SurveyDataPointRadiusEdit => string.Empty,
                FeatureType.HiddenNetworksDetection => string.Empty,
                FeatureType.SettingsShare => string.Empty,

                FeatureType.InspectorExport => "InspectorExport",

                FeatureType.SurveyProjectCreation => "NewProject",
                FeatureType.PredictiveProjectCreation => "NewProject",

                FeatureType.SurveyProjectView => "OpenProject",
                FeatureType.PredictiveProjectView => "OpenProject",

                FeatureType.SurveyZoneCreation => "AddZone",
                FeatureType.PredictiveZoneCreation => "AddZone",

                FeatureType.SurveyZoneEdit => "EditZone",
                FeatureType.PredictiveZoneEdit => "EditZone",

                FeatureType.SurveySnapshotCreation => "AddSnapshot",
                FeatureType.PredictiveSnapshotCreation => "AddSnapshot",

                FeatureType.SurveySnapshotEdit => "EditSnapshot",
                FeatureType.PredictiveSnapshotEdit => "EditSnapshot",

                FeatureType.SurveyMergedSnapshotCreation => "MergeSnapshot",

                FeatureType.SurveyDataPointCreation => "AddSamplePoint",
                FeatureType.SurveyActiveScan => "EnableActiveScan",
                FeatureType.SurveyVisualizationView => "VisualizationChanged",
                FeatureType.SurveyAccessPointCheck => "SelectMaxNetworks",
                FeatureType.SurveyAccessPointGroupingEdit => "NetworkGrouping",
                FeatureType.SurveyDataPointDetailedMarkersUsage => "DetailedSamplePoint",

                FeatureType.SurveyProjectCombination => "MergeProjects",
                FeatureType.PredictiveProjectCombination => "MergeProjects",

                FeatureType.SurveyDataExport => "Report",
                FeatureType.PredictiveDataExport => "Report",

                FeatureType.SurveyProjectAliasCreation => "Alias",
                FeatureType.PredictiveProjectAliasCreation => "Alias",
                FeatureType.AliasCreation => "Alias",

                FeatureType.PredictiveRouterCreation => "AddRouter",

                _ => throw new ParameterException(nameof(type), type)
            };
        }

        /// <summary>
        /// Gets the corresponding heat-map visibility type value for LorlaTo analytic events.
        /// </summary>
        /// <param name="type">The heat-map visibility type.</param>
        /// <returns>The corresponding value for LorlaTo analytic events.</returns>
        /// <exception cref="ParameterException">
        /// Unknown or unsupported <see cref="VisualizationType"/> value was passed.
        /// </exception>
        private static string GetFrom(VisualizationType type)
        {
            return type switch
            {
                VisualizationType.Rssi => "Signal",
                VisualizationType.Noise => "Noise",
                VisualizationType.Snr => "SNR",
                VisualizationType.Sir => "SIR",
                VisualizationType.SecondaryRssi => "SecondarySignal",
                VisualizationType.AccessPointQuantityCoverage => "QuantityAPS",
                VisualizationType.BandCoverage => "Frequency",
                VisualizationType.PhyCoverage => "PHY",
                VisualizationType.Download => "DownSpeed",
                VisualizationType.Upload => "UpSpeed",
                VisualizationType.Transmit => "TxRate",
                VisualizationType.IperfTcpDownload => "DownSpeedIperfTCP",
                VisualizationType.IperfTcpUpload => "UpSpeedIperfTCP",
                VisualizationType.IperfUdpDownload => "DownSpeedIperfUDP",
                VisualizationType.IperfUdpUpload => "UpSpeedIperfUDP",
                VisualizationType.IperfUdpJitter => "UDPJitter",
                VisualizationType.LowSnr => "TroubleSNR",
                VisualizationType.LowRssi => "TroubleSignal",
                VisualizationType.HighNoise => "TroubleNoise",
                VisualizationType.LowSir => "TroubleSIR",
                VisualizationType.LowSecondaryRssi => "TroubleSecondarySignal",
                VisualizationType.LowDownload => "TroubleDownSpeed",
                VisualizationType.LowUpload => "TroubleUpSpeed",
                _ => throw new ParameterException(nameof(type), type)
            };
        }

        /// <summary>
        /// Gets the corresponding project exporting type value.
        /// </summary>
        /// <param name="type">The project exporting type.</param>
        /// <returns>The corresponding value for LorlaTo analytic events.</returns>
        /// <exception cref="ParameterException">
        /// Unknown or unsupported <see cref="ProjectExportingType"/> value was passed.
        /// </exception>
        private static string GetFrom(ProjectExportingType type)
        {
            return type switch
            {
                ProjectExportingType.Advanced => "Advanced",
                ProjectExportingType.Quick => "Quick",
                ProjectExportingType.OnlyHeatmap => "Heatmap",
                ProjectExportingType.RawData => "CSV",
                _ => throw new ParameterException(nameof(type), type)
            };
        }

        /// <summary>
        /// Gets the range of the specified count as a parameter value.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <returns>The range of the count.</returns>
        private static string GetCountRange(int count)
        {
            // Anything below 4, including negative counts, falls into "0-3".
            return count switch
            {
                < 4 => "0-3",
                < 10 => "4-9",
                _ => "10+"
            };
        }

        /// <summary>
        /// Gets the range of the specified count in a form usable within event names.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <returns>The range of the count.</returns>
        private static string GetCountRangeName(int count)
        {
            // Only an exact 0 gives "0". Negative counts match "< 4" and give "1_3", so this
            // bucketing differs from GetCountRange at the low end.
            return count switch 
            {
                0 => "0",
                < 4 => "1_3",
                < 10 => "4_9",
                _ => "10more"
            };
        }

        /// <summary>
        /// Gets the range of the specified survey map area as a parameter value.
        /// </summary>
        /// <param name="value">The area of a map.</param>
        /// <returns>The range of the area.</returns>
        private static string GetSurveyAreaRange(int value)
        {
            // The lower bound of each bucket is inclusive: exactly 100 gives "survey_100-300m2",
            // and negative areas give the lowest bucket.
            return value switch
            {
                < 100 => "survey_100m2_less",
                >= 100 and < 300 => "survey_100-300m2",
                >= 300 and < 1000 => "survey_300-1000m2",
                >= 1000 and < 3000 => "survey_1000-3000m2",
                _ => "survey_3000+m2"
            };
        }

        /// <summary>
        /// Gets the range of the specified survey map area as an event name.
        /// </summary>
        /// <param name="value">The area of a map.</param>
        /// <returns>The range of the area.</returns>
        private static string GetSurveyAreaRangeName(int value)
        {
            // These names use the same bounds as GetSurveyAreaRange, with "-" and "+" rewritten so
            // they can form an event name. For example 3000 gives "survey_more3000m2".
            return value switch
            {
                < 100 => "survey_100m2_less",
                >= 100 and < 300 => "survey_100_300m2",
                >= 300 and < 1000 => "survey_300_1000m2",
                >= 1000 and < 3000 => "survey_1000_3000m2",
                _ => "survey_more3000m2"
            };
        }

        /// <summary>
        /// Gets the range of the specified planning map area as a parameter value.
        /// </summary>
        /// <param name="value">The area of a map.</param>
        /// <returns>The range of the area.</returns>
        private static string GetPlanningAreaRange(int value)
        {
            // The bounds match the survey buckets, only with the "planning_" prefix. For example
            // 99 gives "planning_100m2_less".
            return value switch
            {
                < 100 => "planning_100m2_less",
                >= 100 and < 300 => "planning_100-300m2",
                >= 300 and < 1000 => "planning_300-1000m2",
                >= 1000 and < 3000 => "planning_1000-3000m2",
                _ => "planning_3000+m2"
            };
        }

        /// <summary>
        /// Gets the range of the specified planning map area as an event name.
        /// </summary>
        /// <param name="value">The area of a map.</param>
        /// <returns>The range of the area.</returns>
        private static string GetPlanningAreaRangeName(int value)
        {
            // This is the event-name form of GetPlanningAreaRange. Keep the two sets of bounds in
            // step.
            return value switch
            {
                < 100 => "planning_100m2_less",
                >= 100 and < 300 => "planning_100_300m2",
                >= 300 and < 1000 => "planning_300_1000m2",
                >= 1000 and < 3000 => "planning_1000_3000m2",
                _ => "planning_more3000m2"
            };
        }

        #endregion
    }
}
