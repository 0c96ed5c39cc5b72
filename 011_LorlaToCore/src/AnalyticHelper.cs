using BaseFramework.Core.Exceptions;
using LorlaTo.Core.Activation;
using LorlaTo.Core.Data;

namespace LorlaTo.Core
{
    /// <summary>
    /// Various helper methods to work with analytics
    /// </summary>
    public static class AnalyticHelper
    {
        /// <summary>
        /// Name of the parameter that contains application version
        /// </summary>
        public static readonly string AppVersion = "appVersion";

        /// <summary>
        /// Name of the parameter that contains operating system version
        /// </summary>
        public static readonly string OsVersion = "osVersion";

        /// <summary>
        /// Name of the parameter that contains activated license name
        /// </summary>
        public static readonly string LicenseName = "licenseName";

        /// <summary>
        /// Name of the parameter that contains current application mode
        /// </summary>
        public static readonly string AppMode = "appMode";

        /// <summary>
        /// Name of the parameter that contains total application starts count
        /// </summary>
        public static readonly string StartCount = "startCount";

        /// <summary>
        /// Name of the parameter that contains result of the upgrade promo usage
        /// </summary>
        public static readonly string PromoResult = "promoResult";

        /// <summary>
        /// Name of the parameter that contains reason of the upgrade promo usage
        /// </summary>
        public static readonly string PromoReason = "promoReson";

        /// <summary>
        /// Name of the parameter that contains information whether calibration is skipped or not
        /// </summary>
        public static readonly string IsCalibrationChanged = "calibrationChanged";

        /// <summary>
        /// Name of the parameter that contains information whether active scanning is on or off
        /// </summary>
        public static readonly string ActiveScan = "activeScan";

        /// <summary>
        /// Name of the parameter that contains number of walls on current floor
        /// </summary>
        public static readonly string WallCount = "mapWalls";

        /// <summary>
        /// Name of the parameter that contains number of data points on the map
        /// </summary>
        public static readonly string DataPointCount = "scanPointsNum";

        /// <summary>
        /// Name of the parameter that contains number of access points on the map
        /// </summary>
        public static readonly string AccessPointCount = "routersNum";

        /// <summary>
        /// Name of the parameter that contains selected heatmap visualization
        /// </summary>
        public static readonly string Visualization = "visualization";

        /// <summary>
        /// Name of the parameter that contains current report type
        /// </summary>
        public static readonly string ReportType = "reportType";

        /// <summary>
        /// Name of the parameter that contains current project name
        /// </summary>
        public static readonly string ProjectName = "projectName";

        /// <summary>
        /// Name of the parameter that contains access point model id
        /// </summary>
        public static readonly string AccessPointModelId = "routerModelId";

        /// <summary>
        /// Gets name of the event that corresponds to event type
        /// </summary>
        /// <param name="type">Event type to extract name from</param>
        /// <returns>Name of the event as expected by analytic systems</returns>
        public static string GetEventNameFor(AnalyticEventType type)
        {
            switch (type)
            {
                // Event names must match what the analytics side expects character for character.
                // Changing one sends a different event name, and that name is not matched with the
                // earlier one.
                case AnalyticEventType.AppStart:
                    return "startApp";
                case AnalyticEventType.AppLicenseActivation:
                    return "activateLicence";
                case AnalyticEventType.PromoView:
                    return "promoShown";
                case AnalyticEventType.ProjectCreationBegin:
                    return "wizardNewProject";
                case AnalyticEventType.ZoneCreationBegin:
                    return "wizardNewZone";
                case AnalyticEventType.SnapshotCreation:
                    return "addSnapshot";
                case AnalyticEventType.ZoneMapLoadSelect:
                    return "wizardAddMap";
                case AnalyticEventType.ZoneMapDrawSelect:
                    return "wizardDrawMap";
                case AnalyticEventType.ZoneMapDrawingEnd:
                    return "wizardDrawContinue";
                case AnalyticEventType.ZoneMapCalibrationEnd:
                    return "wizardCalibrateDone";
                case AnalyticEventType.ZoneCreationEnd:
                    return "wizardDone";
                case AnalyticEventType.HeatmapView:
                    return "buildHeatmap";
                case AnalyticEventType.HeatmapSelect:
                    return "visualizationChanged";
                case AnalyticEventType.ReportCreation:
                    return "report";
                case AnalyticEventType.ProjectView:
                    return "openProject";
                case AnalyticEventType.ProjectImport:
                    return "importProject";
                case AnalyticEventType.SampleProjectView:
                    return "openSampleProject";
                case AnalyticEventType.AccessPointCreationBegin:
                    return "clickToAddRouter";
                case AnalyticEventType.AccessPointCreationEnd:
                    return "addRouter";
                case AnalyticEventType.ChartsView:
                    return "inspectorCharts";
                case AnalyticEventType.AccessPointHistoryView:
                    return "inspectorNetworkLog";
                case AnalyticEventType.AccessPointAdvancedFilter:
                    return "inspectorAdvancedFilter";
            }

            // Any value without a case above ends here, including an integer cast to the enum or a
            // member that has no case yet. Every new AnalyticEventType member needs its own case
            // here, or logging that event throws a ParameterException.
            throw new ParameterException(nameof(type), type);
        }

        /// <summary>
        /// Gets string value which represent scan result type for analytics
        /// </summary>
        /// <param name="type">Scanning type</param>
        /// <returns>string represented the scanning type for analytics purpose</returns>
        public static string GetValueFor(AppearanceType type)
        {
            switch (type)
            {
                // Mode names are all lower case, unlike the capitalized license, feature and
                // visualization names.
                case AppearanceType.Inspector:
                    return "inspector";
                case AppearanceType.Survey:
                    return "survey";
                case AppearanceType.Planning:
                    return "planning";
            }

            // An AppearanceType value without a case above throws here rather than returning a
            // default mode name.
            throw new ParameterException(nameof(type), type);
        }

        /// <summary>
        /// Gets string value which represents license type for analytics
        /// </summary>
        /// <param name="type">License type for which we want to get string value</param>
        /// <returns>string representing license type for analytics purpose</returns>
        public static string GetValueFor(LicenseType type)
        {
            switch (type)
            {
                // The sent text differs from the enum names in case and spacing: Pro becomes "PRO"
                // and ProTechnician becomes "PRO Technician". Keep the text exactly as it is.
                case LicenseType.Free:
                    return "Free";
                case LicenseType.Home:
                    return "Home";
                case LicenseType.Pro:
                    return "PRO";
                case LicenseType.ProTechnician:
                    return "PRO Technician";
                case LicenseType.Enterprise:
                    return "Enterprise";
                case LicenseType.EnterpriseTechnician:
                    return "Enterprise Technician";
            }

            // A license tier without a case above throws here, so a new LicenseType member must be
            // added to this switch before it can be reported.
            throw new ParameterException(nameof(type), type);
        }

        /// <summary>
        /// Gets string value which represents feature type for analytics
        /// </summary>
        /// <param name="type">Feature type for which we want to get string value</param>
        /// <returns>string representing feature type for analytics purpose</returns>
        public static string GetValueFor(FeatureType type)
        {
            switch (type)
            {
                // Unknown is reported as "Start" rather than being rejected, so it always has a
                // name.
                case FeatureType.Unknown:
                    return "Start";
                // These three features have no analytics name. They yield an empty string instead
                // of reaching the exception below, so the caller gets a value back and not an
                // error.
                case FeatureType.SurveyDataPointRadiusEdit:
                case FeatureType.HiddenNetworksDetection:
                case FeatureType.SettingsShare:
                    return string.Empty;
                case FeatureType.InspectorExport:
                    return "InspectorExport";
                // From here on, the survey and predictive variants share one name. The returned
                // value alone does not tell which mode the feature was used in.
                case FeatureType.SurveyProjectCreation:
                case FeatureType.PredictiveProjectCreation:
                    return "NewProject";
                case FeatureType.SurveyProjectView:
                case FeatureType.PredictiveProjectView:
                    return "OpenProject";
                case FeatureType.SurveyZoneCreation:
                case FeatureType.PredictiveZoneCreation:
                    return "AddZone";
                case FeatureType.SurveyZoneEdit:
                case FeatureType.PredictiveZoneEdit:
                    return "EditZone";
                case FeatureType.SurveySnapshotCreation:
                case FeatureType.PredictiveSnapshotCreation:
                    return "AddSnapshot";
                case FeatureType.SurveySnapshotEdit:
                case FeatureType.PredictiveSnapshotEdit:
                    return "EditSnapshot";
                case FeatureType.SurveyMergedSnapshotCreation:
                    return "MergeSnapshot";
                case FeatureType.SurveyDataPointCreation:
                    return "AddSamplePoint";
                case FeatureType.SurveyActiveScan:
                    return "EnableActiveScan";
                case FeatureType.SurveyVisualizationView:
                    return "VisualizationChanged";
                case FeatureType.SurveyAccessPointCheck:
                    return "SelectMaxNetworks";
                case FeatureType.SurveyAccessPointGroupingEdit:
                    return "NetworkGrouping";
                case FeatureType.SurveyDataPointDetailedMarkersUsage:
                    return "DetailedSamplePoint";
                case FeatureType.SurveyProjectCombination:
                case FeatureType.PredictiveProjectCombination:
                    return "MergeProjects";
                case FeatureType.SurveyDataExport:
                case FeatureType.PredictiveDataExport:
                    return "Report";
                case FeatureType.SurveyProjectAliasCreation:
                case FeatureType.PredictiveProjectAliasCreation:
                // AliasCreation shares "Alias" with both project alias variants, so all three are
                // counted under one name.
                case FeatureType.AliasCreation:
                    return "Alias";
                case FeatureType.PredictiveRouterCreation:
                    return "AddRouter";
            }

            // Only FeatureType values listed above, including those mapped to an empty string,
            // avoid this exception.
            throw new ParameterException(nameof(type), type);
        }

        /// <summary>
        /// Gets string value which represents Visualization type for analytics
        /// </summary>
        /// <param name="type">Visualization type for which we want to get string value</param>
        /// <returns>string representing Visualization type for analytics purpose</returns>
        public static string GetValueFor(VisualizationType type)
        {
            switch (type)
            {
                // Several names differ from their enum names: Rssi is sent as "Signal" and
                // BandCoverage as "Frequency". The Low and High trouble views get a "Trouble"
                // prefix, so LowRssi becomes "TroubleSignal".
                case VisualizationType.Rssi:
                    return "Signal";
                case VisualizationType.Noise:
                    return "Noise";
                case VisualizationType.Snr:
                    return "SNR";
                case VisualizationType.Sir:
                    return "SIR";
                case VisualizationType.SecondaryRssi:
                    return "SecondarySignal";
                case VisualizationType.AccessPointQuantityCoverage:
                    return "QuantityAPS";
                case VisualizationType.BandCoverage:
                    return "Frequency";
                case VisualizationType.PhyCoverage:
                    return "PHY";
                case VisualizationType.Download:
                    return "DownSpeed";
                case VisualizationType.Upload:
                    return "UpSpeed";
                case VisualizationType.Transmit:
                    return "TxRate";
                // Each iperf name combines direction, tool and protocol, so IperfTcpDownload
                // becomes "DownSpeedIperfTCP". A new iperf view should follow the same pattern.
                case VisualizationType.IperfTcpDownload:
                    return "DownSpeedIperfTCP";
                case VisualizationType.IperfTcpUpload:
                    return "UpSpeedIperfTCP";
                case VisualizationType.IperfUdpDownload:
                    return "DownSpeedIperfUDP";
                case VisualizationType.IperfUdpUpload:
                    return "UpSpeedIperfUDP";
                case VisualizationType.IperfUdpJitter:
                    return "UDPJitter";
                case VisualizationType.LowSnr:
                    return "TroubleSNR";
                case VisualizationType.LowRssi:
                    return "TroubleSignal";
                case VisualizationType.HighNoise:
                    return "TroubleNoise";
                case VisualizationType.LowSir:
                    return "TroubleSIR";
                case VisualizationType.LowSecondaryRssi:
                    return "TroubleSecondarySignal";
                case VisualizationType.LowDownload:
                    return "TroubleDownSpeed";
                case VisualizationType.LowUpload:
                    return "TroubleUpSpeed";
            }

            // A heatmap view without a case throws here, so a new VisualizationType member cannot
            // be reported until it gets a name.
            throw new ParameterException(nameof(type), type);
        }

        /// <summary>
        /// Gets string value which represents project export formats for analytics purpose
        /// </summary>
        /// <param name="type">Project export format for which we want to get string value</param>
        /// <returns>string representing project export format for analytics purpose</returns>
        public static string GetValueFor(ExportProjectType type)
        {
            switch (type)
            {
                case ExportProjectType.Advanced:
                    return "Advanced";
                case ExportProjectType.Quick:
                    return "Quick";
                // OnlyHeatmap is shortened to "Heatmap".
                case ExportProjectType.OnlyHeatmap:
                    return "Heatmap";
                // Raw data export is reported by its file format, "CSV", and not by its enum name.
                case ExportProjectType.RawData:
                    return "CSV";
            }

            // An export format without a case above throws here rather than being sent under a
            // default name.
            throw new ParameterException(nameof(type), type);
        }
    }
}
