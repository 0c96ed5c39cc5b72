namespace LorlaTo.Core.Activation
{
   /// <summary>
   /// Application's features to be blocked.
   /// </summary>
   public enum FeatureType
   {
      /// <summary>
      /// Unknown feature, could occur if was introduced in a newer
      /// version of the app. Should be excluded from the access.
      /// </summary>
      Unknown,

      /// <summary>
      /// Export of measurements from the Inspector using CSV
      /// </summary>
      InspectorExport,

      /// <summary>
      /// Feature for project creation
      /// </summary>
      SurveyProjectCreation,

      /// <summary>
      /// Feature for project view accessibility
      /// </summary>
      SurveyProjectView,

      /// <summary>
      /// Feature for zone creation
      /// </summary>
      SurveyZoneCreation,

      /// <summary>
      /// Feature for zone edit
      /// </summary>
      SurveyZoneEdit,

      /// <summary>
      /// Feature for snapshot creation
      /// </summary>
      SurveySnapshotCreation,

      /// <summary>
      /// Feature for snapshot edit
      /// </summary>
      SurveySnapshotEdit,

      /// <summary>
      /// Feature for merged snapshot creation
      /// </summary>
      SurveyMergedSnapshotCreation,

      /// <summary>
      /// Feature for data point creation
      /// </summary>
      SurveyDataPointCreation,

      /// <summary>
      /// Feature for active scan accessibility
      /// </summary>
      SurveyActiveScan,

      /// <summary>
      /// Feature for network visualization view accessibility
      /// </summary>
      SurveyVisualizationView,

      /// <summary>
      /// Feature for connecting to access point in the survey
      /// </summary>
      SurveyAccessPointCheck,

      /// <summary>
      /// Feature for grouping APs in the survey
      /// </summary>
      SurveyAccessPointGroupingEdit,

      /// <summary>
      /// Feature for datapoint radius change in the survey
      /// </summary>
      SurveyDataPointRadiusEdit,

      /// <summary>
      /// Feature for detailed datapoint markers in the survey
      /// </summary>
      SurveyDataPointDetailedMarkersUsage,

      /// <summary>
      /// Feature to have option for project combination
      /// </summary>
      SurveyProjectCombination,

      /// <summary>
      /// Feature precise data export
      /// </summary>
      SurveyDataExport,

      /// <summary>
      /// Feature for alias creation during project creation process
      /// </summary>
      SurveyProjectAliasCreation,

      /// <summary>
      /// Feature for project creation
      /// </summary>
      PredictiveProjectCreation,

      /// <summary>
      /// Feature for project view accessibility
      /// </summary>
      PredictiveProjectView,

      /// <summary>
      /// Feature for zone creation
      /// </summary>
      PredictiveZoneCreation,

      /// <summary>
      /// Feature for zone edit
      /// </summary>
      PredictiveZoneEdit,

      /// <summary>
      /// Feature for snapshot creation
      /// </summary>
      PredictiveSnapshotCreation,

      /// <summary>
      /// Feature for snapshot edit
      /// </summary>
      PredictiveSnapshotEdit,

      /// <summary>
      /// Feature for Wi-Fi router creation
      /// </summary>
      PredictiveRouterCreation,

      /// <summary>
      /// Feature for common project creation
      /// </summary>
      PredictiveProjectCombination,

      /// <summary>
      /// Feature for precise data export
      /// </summary>
      PredictiveDataExport,

      /// <summary>
      /// Feature for alias creation during project creation process
      /// </summary>
      PredictiveProjectAliasCreation,

      /// <summary>
      /// Feature for hidden networks detection
      /// </summary>
      HiddenNetworksDetection,

      /// <summary>
      /// Feature for alias edit
      /// </summary>
      AliasCreation,

      /// <summary>
      /// Feature for reset settings copy & share
      /// </summary>
      SettingsShare,
   }
}
