/*
 * Features that a Feature can name. Unknown (zero) is the type Feature.Default carries. The other
 * members cover inspector export, survey and predictive project work, hidden network detection,
 * aliases and settings sharing.
 */
namespace LorlaTo.Base.Enums
{
    public enum FeatureType
    {
        /// <summary>
        /// Each member has an explicit number, so reordering the list does not change the value of
        /// any name.
        /// </summary>
        Unknown = 0,
        InspectorExport = 1,
        SurveyProjectCreation = 2,
        SurveyProjectView = 3,
        SurveyZoneCreation = 4,
        SurveyZoneEdit = 5,
        SurveySnapshotCreation = 6,
        SurveySnapshotEdit = 7,
        SurveyMergedSnapshotCreation = 8,
        SurveyDataPointCreation = 9,
        SurveyActiveScan = 10,
        SurveyVisualizationView = 11,
        SurveyAccessPointCheck = 12,
        SurveyAccessPointGroupingEdit = 13,
        SurveyDataPointRadiusEdit = 14,
        SurveyDataPointDetailedMarkersUsage = 15,
        SurveyProjectCombination = 16,
        SurveyDataExport = 17,
        SurveyProjectAliasCreation = 18,
        PredictiveProjectCreation = 19,
        PredictiveProjectView = 20,
        PredictiveZoneCreation = 21,
        PredictiveZoneEdit = 22,
        PredictiveSnapshotCreation = 23,
        PredictiveSnapshotEdit = 24,
        PredictiveRouterCreation = 25,
        PredictiveProjectCombination = 26,
        PredictiveDataExport = 27,
        PredictiveProjectAliasCreation = 28,
        HiddenNetworksDetection = 29,
        AliasCreation = 30,
        SettingsShare = 31
    }
}
