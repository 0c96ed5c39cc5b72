namespace LorlaTo.Core.Policies
{
	/// <summary>
	/// The values are explicit, so the numbers stay fixed even if members are reordered. Never
	/// reuse or renumber an existing value.
	/// </summary>
	public enum FeatureType
	{
		/// <summary>
		/// Zero is the default and stands for no specific feature.
		/// </summary>
		Unknown = 0,

		DiscoverExport = 1,

		//survey project creation
		SurveyProjectCreation = 2,

		//opening survey project
		SurveyProjectView = 3,

		SurveyProjectEdit = 4,

		//creating zone in survey project
		SurveyZoneCreation = 5,

		//creating snapshot in zone
		SurveySnapshotCreation = 6,

		//switching to preview merged snapshot layer
		SurveyMergedSnapshotPreview = 7,

		//creating merged snapshot to survey data
		SurveyMergedSnapshotCreation = 8,

		//creating data points in survey zone
		SurveyDataPointCreation = 9,

		//starting active scan from survey data point editor
		SurveyActiveScan = 10,

		/// <summary>
		/// Members 11 to 19 cover the remaining survey project features.
		/// </summary>
		SurveyVisualizationView = 11,

		SurveyAccessPointCheck = 12,

		SurveyAccessPointGroupingEdit = 13,

		SurveyDataPointRadiusEdit = 14,

		SurveyDataPointDetailedMarkersUsage = 15,

		SurveyProjectCombination = 16,

		SurveyReportCreation = 17,

		SurveyDataExport = 18,

		SurveyProjectAliasCreation = 19,

		/// <summary>
		/// Members 20 to 29 mirror the survey features for predictive projects.
		/// </summary>
		PredictiveProjectCreation = 20,

		PredictiveProjectView = 21,

		PredictiveProjectEdit = 22,

		PredictiveZoneCreation = 23,

		PredictiveSnapshotCreation = 24,

		PredictiveRouterCreation = 25,

		PredictiveProjectCombination = 26,

		PredictiveReportCreation = 27,

		PredictiveDataExport = 28,

		PredictiveProjectAliasCreation = 29,

		/// <summary>
		/// The members from 30 onward are not tied to a project kind.
		/// </summary>
		HiddenNetworksDetection = 30,

		AliasCreation = 31,

		SettingsShare = 32,
	}
}
