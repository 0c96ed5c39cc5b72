using System;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Data
{
    /// <summary>
    /// Provides methods related to <see cref="BandType"/> type.
    /// </summary>
    public static class BandTypeUtils
    {
        /// <summary>
        /// Formats the current <see cref="BandType"/> value as short, value-only (number without units) string.
        /// </summary>
        /// <param name="type">Target type value.</param>
        /// <returns>String representation of the BandType value.</returns>
        public static string Format(this BandType type)
        {
            switch (type)
            {
                case BandType.Unknown:
                    return "?";
                case BandType.Band24:
                    return "2.4";
                case BandType.Band5:
                    return "5";
                case BandType.Band6:
                    return "6";
                // An undefined value throws instead of falling back to "?", which is kept for
                // Unknown only.
                default:
                    throw new ParameterException(nameof(type), type);
            }
        }

        /// <summary>
        /// Formats the current <see cref="BandType"/> value as string, including units.
        /// </summary>
        /// <param name="type">Target type value.</param>
        /// <param name="units">Optional units override (default is GHz).</param>
        /// <returns>String representation of the BandType value with units.</returns>
        public static string FormatUnits(this BandType type, string units = null)
        {
            // The number is followed by a space and then the unit, for example Band5 becomes "5
            // GHz". An empty string for units still keeps the trailing space.
            return BandTypeUtils.Format(type) + " " + (units ?? "GHz");
        }
    }
}
