/*
 * Names the kinds of analytic events that IAnalyticManagement.LogEvent records, grouped into
 * regions by feature area.
 */
namespace LorlaTo.Core
{
	/// <summary>
	/// AnalyticEventType enumeration
	/// </summary>
	public enum AnalyticEventType
	{
		#region General
		/// <summary>
		/// Members take implicit values by position starting at zero, so AppStart is 0 and
		/// PromoView is 2; inserting or reordering a member shifts every later value.
		/// </summary>
		AppStart,
		AppLicenseActivation,
		PromoView,

		#endregion

		#region Project

		ProjectCreationBegin,

		ZoneCreationBegin,

		ZoneMapLoadSelect,
		ZoneMapDrawSelect,
		ZoneMapDrawingEnd,
		ZoneMapCalibrationEnd,
		ZoneCreationEnd,
		SnapshotCreation,

		#endregion

		#region Heatmap

		HeatmapView,
		HeatmapSelect,

		#endregion

		#region Report

		ReportCreation,

		#endregion

		#region Open project and SampleProject

		ProjectView,
		ProjectImport,
		SampleProjectView,

		#endregion

		#region Acces point

		AccessPointCreationBegin,

		AccessPointCreationEnd,

		#endregion

		#region Charts

		ChartsView,

		#endregion

		#region AccessPointHistory

		AccessPointHistoryView,
		AccessPointAdvancedFilter,

		#endregion
	}
}
