/*
 * Enum of length units: meters, centimeters, feet or inches.
 */
namespace LorlaTo.ViewModels
{
	public enum LengthType
	{
		Meters,

		Centimeters,

		Feet,

		Inches
	}
}
