/*
 * Enum of predictive export project pages, from main through titles.
 */
namespace LorlaTo.ViewModels.Planning
{
	public enum PredictiveExportProjectPageType
	{
		Main,

		ZonesAndSnapshots,

		Visualizations,

		ViewOptions,

		Titles
	}
}
