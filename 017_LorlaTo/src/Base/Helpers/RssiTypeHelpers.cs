using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;

namespace LorlaTo.Base.Helpers
{
    /// <summary>
    /// Provides a methods to work with <see cref="RssiType"/>.
    /// </summary>
    public static class RssiTypeHelpers
    {
        /// <summary>
        /// The top of the Strong range, used only for display.
        /// </summary>
        private const double ABSOLUTE = -10;
        public const double STRONG = -55;
        public const double GOOD = -67;
        public const double AVERAGE = -78;
        public const double POOR = -89;
        public const double WEAK = -95;

        /// <summary>
        /// Gets the <see cref="RssiType"/> that corresponds to the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The predefined signal range type.</returns>
        public static RssiType GetRssiType(this double value)
        {
            // The checks go from weakest to strongest, and each boundary belongs to the higher
            // band. For example, -67 is Good and -67.1 is Average. Values below -95 are still
            // Weak.
            if (value < POOR)
            {
                return RssiType.Weak;
            }

            if (value < AVERAGE)
            {
                return RssiType.Poor;
            }

            if (value < GOOD)
            {
                return RssiType.Average;
            }

            if (value < STRONG)
            {
                return RssiType.Good;
            }

            return RssiType.Strong;
        }

        /// <summary>
        /// Returns the string that describes the value range of the specified <see cref="RssiType"/> along with the unit names.
        /// </summary>
        /// <param name="type">The <see cref="RssiType"/>.</param>
        /// <returns>The string that represents the value range of the specified type.</returns>
        /// <exception cref="ParameterException">Invalid <see cref="RssiType"/>.</exception>
        public static string GetFormattedRssiType(RssiType type)
        {
            switch (type)
            {
                case RssiType.Weak:
                    // The range text uses the current culture's number format.
                    return $"{WEAK} dBm .. {POOR} dBm";
                case RssiType.Poor:
                    return $"{POOR} dBm .. {AVERAGE} dBm";
                case RssiType.Average:
                    return $"{AVERAGE} dBm .. {GOOD} dBm";
                case RssiType.Good:
                    return $"{GOOD} dBm .. {STRONG} dBm";
                case RssiType.Strong:
                    return $"{STRONG} dBm .. {ABSOLUTE} dBm";
                default:
                    throw new ParameterException(nameof(type), type);
            }
        }
    }
}
