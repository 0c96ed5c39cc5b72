/*
 * Converts length values between LengthType units by scaling into a common base unit and then out
 * of the target unit; an undefined origin or target throws ParameterException.
 */
using BaseFramework.Exceptions;

namespace LorlaTo.ViewModels
{
    public static class LengthTypeHelpers
    {
        public static double ConvertLength(this double value, LengthType origin, LengthType target)
        {
            if (!LengthType.IsDefined(typeof(LengthType), origin))
            {
                throw new ParameterException(nameof(origin), origin);
            }
            if (!LengthType.IsDefined(typeof(LengthType), target))
            {
                throw new ParameterException(nameof(target), target);
            }

            if (origin != target)
            {
                // Example: 10 feet to inches gives 10 × 0.3048 = 3.048, then 3.048 / 0.0254 = 120.
                // Any defined unit other than centimeters, feet or inches uses factor 1.
                value *= origin == LengthType.Centimeters ? 0.01 : origin == LengthType.Feet ? 0.3048 : origin == LengthType.Inches ? 0.0254 : 1;
                value /= target == LengthType.Centimeters ? 0.01 : target == LengthType.Feet ? 0.3048 : target == LengthType.Inches ? 0.0254 : 1;
            }

            return value;
        }
        /// <summary>
        /// Swaps the units to convert quantities per unit of length. Example: 1 per foot becomes
        /// 0.0254 / 0.3048 ≈ 0.083 per inch.
        /// </summary>
        public static double ConvertInversedLength(this double value, LengthType origin, LengthType target)
        {
            return ConvertLength(value, target, origin);
        }
    }
}
