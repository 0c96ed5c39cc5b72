/*
 * Names each application feature that KeyActivator.IsFeatureResolved checks against the current
 * license type. Empty is always allowed. Every other member has its own rule there. Some of those
 * rules also need one int or string argument.
 */
namespace LorlaTo.Core.Policies
{
    public enum AppFeatureType
    {
        Empty,
        DiscoverExportPossibility,
        SurveyProjectCreationPossibility,
        SurveyProjectOpeningPosibility,
        SurveyProjectChangePossibility,
        SurveyZoneCreationPossibility,
        SurveySnapshotCreationPossibility,
        SurveySnapshotMergingPosibility,
        SurveyScanPointCreationPossibility,
        SurveyActiveScanPossibility,
        SurveyVisualizationsSwitchingPossibility,
        SurveyNetworkSelectingPossibility,
        SurveyNetworkCustomGroupingPossibility,
        SurveyProjectAutoSavePossibility,
        SurveyGuessRangeCalibrationPossibility,
        SurveyProjectImportPossibility,
        SurveyExportPossibility,
        HiddenNetworksScanPossibility,
        AliasCreationPossibility,
        PreferencesSharingPossibility,
        SurveyMultifloorAccessPointViewingPossibility
    }
}
