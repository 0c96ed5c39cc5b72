/*
 * Enum choosing a heatmap data scale: default, actual or custom.
 */
namespace LorlaTo.ViewModels
{
	public enum HeatmapDataScaleType
	{
		Default,

		Actual,

		Custom
	}
}
