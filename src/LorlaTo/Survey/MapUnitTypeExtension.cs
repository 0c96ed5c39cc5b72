using LorlaTo.Core.Exceptions;
using System;

namespace LorlaTo.Survey
{
	/// <summary>
	/// <see cref="MapUnitType"/> extension methods are implemented there.
	/// </summary>
	public static class MapUnitTypeExtension
	{
		/// <summary>
		/// Convert a certain amount of longitudinal units from one to another units system.
		/// </summary>
		/// <param name="value">Amount of units in origin units system.</param>
		/// <param name="origin">At the moment us foot is supported.</param>
		/// <param name="target">At the moment uk metre is supported.</param>
		/// <returns>Equal metric amount represented in target units system.</returns>
		/// <exception cref="ParameterException">
		/// <para>If <paramref name="origin"/> is not a member of <see cref="MapUnitType"/> enum;</para>
		/// <para>If <paramref name="target"/> is not a member of <see cref="MapUnitType"/> enum.</para>
		/// </exception>
		public static double Convert(double value, MapUnitType origin, MapUnitType target)
		{
			if (!Enum.IsDefined(typeof(MapUnitType), origin))
			{
				throw new ParameterException(nameof(origin), origin);
			}

			if (!Enum.IsDefined(typeof(MapUnitType), target))
			{
				throw new ParameterException(nameof(target), target);
			}

			// Returning the input unchanged for equal units spares a multiply-and-divide round
			// trip that could alter the last digits of a double.
			if (origin == target)
			{
				return value;
			}

			// By this point origin differs from target, so the direction is taken from target
			// alone. A target other than Meters or Feet falls through and value is returned as
			// given.
			switch (target)
			{
				case MapUnitType.Meters:
					{
						// One foot is 0.3048 m, so 10 ft gives 3.048 m.
						value *= 0.3048;
						break;
					}

				case MapUnitType.Feet:
					{
						// Dividing by the same factor: 3 m gives about 9.843 ft.
						value /= 0.3048;
						break;
					}
			}

			return value;
		}

		/// <summary>
		/// Determine what a mapdrawer type assigned by user has for default block 
		/// diameter what in fact is length of a certain enclosed polygonal shape's side measured in 
		/// meters or feet. This is not the length of the diagonal. Rough approximation.
		/// </summary>
		/// <param name="preset">Predefined map layout type.</param>
		/// <param name="unit">Map units type (respectively for GPS mode).</param>
		/// <returns>
		/// Supposed diameter of a certain enclosed polygonal shape's side measured in 
		/// meters or feet.
		/// </returns>
		/// <exception cref="ParameterException">
		/// <para>If <paramref name="unit"/> is not a member of <see cref="MapUnitType"/> enum;</para>
		/// <para>If <paramref name="preset"/> is not a member of <see cref="BluePrintPresetType"/> enum.</para>
		/// </exception>
		public static double GetGuessAreaDiameterFromPreset(this BluePrintPresetType preset, MapUnitType unit)
		{
			if (!Enum.IsDefined(typeof(BluePrintPresetType), preset))
			{
				throw new ParameterException(nameof(preset), preset);
			}

			if (!Enum.IsDefined(typeof(MapUnitType), unit))
			{
				throw new ParameterException(nameof(unit), unit);
			}

			double metricDiameterMeter;

			switch (preset)
			{
				case BluePrintPresetType.ClosedOfficeSpaceOrAppartment:
				// The default label shares this branch, so a defined preset with no case of its
				// own also gets the smallest size of 3 m.
				default:
					metricDiameterMeter = 3;

					break;

				case BluePrintPresetType.OfficeWithPrivacyWalls:
					metricDiameterMeter = 5;

					break;

				case BluePrintPresetType.LargeOpenIndoorArea:
					metricDiameterMeter = 12;

					break;

				case BluePrintPresetType.OutdoorRestrainedUrbanArea:
					metricDiameterMeter = 15;

					break;

				case BluePrintPresetType.OutdoorAreaWithMediumHousingDensity:
					metricDiameterMeter = 30;

					break;

				case BluePrintPresetType.LargeOpenOutdoorArea:
					metricDiameterMeter = 60;

					break;
			}

			// The preset sizes are kept in metres and converted only at the end. For example,
			// LargeOpenOutdoorArea is 60 m, which is about 196.85 ft.
			double result = Convert(metricDiameterMeter, MapUnitType.Meters, unit);

			return result;
		}
	}
}
