namespace LorlaTo.Core.Activation
{
    /// <summary>
    /// Defines possible Application features.
    /// </summary>
    public enum AppFeature
    {
        //No feature is defined (empty marker)
        Empty = 0,

        //Application Discover: export to file
        DiscoverExportPossibility,

        //Application Survey: project creation
        SurveyProjectCreationPossibility,

        //Application Survey: project opening
        SurveyProjectOpeningPosibility,

        //Application Survey: project change
        SurveyProjectChangePossibility,

        //Application Survey: zone creation
        SurveyZoneCreationPossibility,

        //Application Survey: snapshot creation
        SurveySnapshotCreationPossibility,

        //Application Survey: snapshot merging
        SurveySnapshotMergingPosibility,

        //Application Survey: scan point creation
        SurveyScanPointCreationPossibility,

        //Application Survey: active scan possibility
        SurveyActiveScanPossibility,

        //Application Survey: visualizations possibility
        SurveyVisualizationsSwitchingPossibility,

        //Application Survey: network selecting possibility
        SurveyNetworkSelectingPossibility,

        //Application Survey: network custom grouping possibility
        SurveyNetworkCustomGroupingPossibility,

        //Application Survey: auto-save possibility
        SurveyProjectAutoSavePossibility,

        //Application Survey: guess-range calibration possiblity
        SurveyGuessRangeCalibrationPossibility,

        //Application Survey: import project possibility
        SurveyProjectImportPossibility,

        //Application Survey: export report to file possibility
        SurveyExportPossibility,

        //Discover: scan for hidden networks possibility
        HiddenNetworksScanPossibility,

        //Application Survey: AP alias creation possibility
        AliasCreationPossibility,

        //Application: Preferences: Sharing possibility
        PreferencesSharingPossiblility,
    }
}
