/*
 * Enum of zoom presets at fixed percentages, plus a Custom value.
 */
using LorlaTo.Properties;

namespace LorlaTo.ViewModels
{
	public enum ZoomType
	{
		Custom,
		Percentage25,
		Percentage50,
		Percentage100,
		Percentage150,
		Percentage200
	}
}
