/*
 * Enum of heatmap colour gradients: default, red-green or blue-red.
 */
namespace LorlaTo.ViewModels
{
	public enum HeatmapGradientType
	{
		Default,

		RedGreen,

		BlueRed
	}
}
