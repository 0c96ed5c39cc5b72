using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;

namespace LorlaTo.Base.Helpers
{
    /// <summary>
    /// Provides a methods to work with <see cref="BandType"/>.
    /// </summary>
    public static class BandTypeHelpers
    {
        /// <summary>
        /// Returns the string similar to real-life description of the specified <see cref="BandType"/>.
        /// </summary>
        /// <param name="type">The <see cref="BandType"/>.</param>
        /// <returns>The string formatted value.</returns>
        /// <exception cref="ParameterException">Invalid <see cref="BandType"/>.</exception>
        public static string Format(this BandType type)
        {
            switch (type)
            {
                // Unknown formats as "?" instead of throwing. Only values outside the enum throw.
                case BandType.Unknown:
                    return "?";
                case BandType.Band24:
                    return "2.4";
                case BandType.Band5:
                    return "5";
                case BandType.Band6:
                    return "6";
                default:
                    throw new ParameterException(nameof(type), type);
            }
        }

        /// <summary>
        /// Returns the string similar to real-life description of the specified <see cref="BandType"/> with
        /// the specified unit name.
        /// </summary>
        /// <param name="type">The <see cref="BandType"/>.</param>
        /// <param name="units">The unit name.</param>
        /// <returns>The string formatted value.</returns>
        /// <exception cref="ParameterException">Invalid <see cref="BandType"/>.</exception>
        public static string Format(this BandType type, string units)
        {
            // Joins the band text and unit with a space, for example "2.4 GHz" when units is
            // "GHz". An undefined band throws before the units are added.
            return type.Format() + " " + units;
        }
    }
}
