/*
 * Enum of calibration measures: line, square or canvas.
 */
namespace LorlaTo.ViewModels.Planning
{
	public enum CalibratingMeasureType
	{
		Line,

		Square,

		Canvas
	}
}
