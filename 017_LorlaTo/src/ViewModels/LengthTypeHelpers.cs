namespace LorlaTo.ViewModels
{
    using System;
    using System.Linq;
    using BaseFramework.Core.Exceptions;

    /// <summary>
    /// Provides methods used to convert <see cref="LengthType"/> values.
    /// </summary>
    public static class LengthTypeHelpers
    {
        /// <summary>
        /// Converts a specific value from one <see cref="LengthType"/> to another.
        /// </summary>
        /// <param name="value">
        /// The double value to be converted.
        /// </param>
        /// <param name="origin">
        /// The <see cref="LengthType"/> value representing the units in which the value passed in the parameter <paramref name="value"/>
        /// is expressed.
        /// </param>
        /// <param name="target">
        /// The <see cref="LengthType"/> value representing the units in which the value passed in the parameter <paramref name="value"/>
        /// should be expressed.
        /// </param>
        /// <returns>
        /// The value of value expressed in the units determined by target.
        /// </returns>
        /// <exception cref="ParameterException">
        /// Thrown when either origin or target are not valid <see cref="LengthType"/> values (they are not declared in the <see cref="LengthType"/>
        /// enumeration).
        /// </exception>
        public static double ConvertLength(this double value, LengthType origin, LengthType target)
        {
            // input arguments
            if (!Enum.IsDefined(typeof(LengthType), origin))
            {
                // Both units are checked before any arithmetic, so an undefined enum value never
                // falls into the meters default below.
                throw new ParameterException(nameof(origin), origin);
            }

            if (!Enum.IsDefined(typeof(LengthType), target))
            {
                throw new ParameterException(nameof(target), target);
            }

            double newValue;
            // When the units are the same, the value comes back unchanged, with no rounding from
            // multiplying and dividing.
            if (origin != target)
            {
                // first convert current value to meters
                double meters;
                // This factor converts one origin unit to meters. Meters uses the default factor
                // of 1.
                switch (origin)
                {
                    case LengthType.Centimeters:
                        meters = 0.01;
                        break;
                    case LengthType.Feet:
                        meters = 0.3048;
                        break;
                    case LengthType.Inches:
                        meters = 0.0254;
                        break;

                    default:
                        meters = 1;
                        break;
                }

                // Example: 10 feet gives 10 * 0.3048 = 3.048 meters.
                newValue = value * meters;

                // now from meters to target
                double divisor;
                // The same factors are reused as divisors to convert meters into the target unit,
                // so the two switches must stay in step.
                switch (target)
                {
                    case LengthType.Centimeters:
                        divisor = 0.01;
                        break;
                    case LengthType.Feet:
                        divisor = 0.3048;
                        break;
                    case LengthType.Inches:
                        divisor = 0.0254;
                        break;

                    default:
                        divisor = 1;
                        break;
                }

                // Continuing the example, 3.048 / 0.0254 = 120 inches. The result can carry small
                // floating-point error.
                newValue = newValue / divisor;
                return newValue;
            }

            return value;
        }

        /// <summary>
        /// Converts a specific value from one <see cref="LengthType"/> to another.
        /// </summary>
        /// <param name="value">
        /// The double value to be converted.
        /// </param>
        /// <param name="origin">
        /// The <see cref="LengthType"/> value representing the units in which the value passed in the parameter <paramref name="value"/>
        /// is expressed.
        /// </param>
        /// <param name="target">
        /// The <see cref="LengthType"/> value representing the units in which the value passed in the parameter <paramref name="value"/>
        /// should be expressed.
        /// </param>
        /// <returns>
        /// The value of value expressed in the units determined by target.
        /// </returns>
        /// <exception cref="ParameterException">
        /// Thrown when either origin or target are not valid <see cref="LengthType"/> values (they are not declared in the <see cref="LengthType"/>
        /// enumeration).
        /// </exception>
        public static double ConvertInversedLength(this double value, LengthType origin, LengthType target)
        {
            // Swaps origin and target, so the value is read as being in target units and is
            // converted back to origin units.
            return ConvertLength(value, target, origin);
        }
    }
}
