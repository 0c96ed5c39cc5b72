using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;
using System;

namespace LorlaTo.Base.Helpers
{
    /// <summary>
    /// Provides a methods to work with specific parameters of <see cref="AccessPointParameterType"/>.
    /// </summary>
    public static class AccessPointParameters
    {
        /// <summary>
        /// Returns the a minimal achievable value of the specified <see cref="AccessPointParameterType"/>.
        /// </summary>
        /// <param name="type">The <see cref="AccessPointParameterType"/>.</param>
        /// <returns>The value.</returns>
        /// <exception cref="ParameterException">Invalid <see cref="AccessPointParameterType"/>.</exception>
        public static double GetMinValue(this AccessPointParameterType type)
        {
            // The min, max and default tables must cover the same members. A type missing from any
            // of them throws ParameterException in GetPercentage and Normalize.
            switch (type)
            {
                case AccessPointParameterType.Rssi:
                case AccessPointParameterType.Interference:
                case AccessPointParameterType.Noise:
                    // Power-like values share a dBm scale from -96 to -10.
                    return -96;
                case AccessPointParameterType.Sir:
                case AccessPointParameterType.Snr:
                case AccessPointParameterType.Transmit:
                case AccessPointParameterType.Download:
                case AccessPointParameterType.Upload:
                case AccessPointParameterType.IperfTcpDownload:
                case AccessPointParameterType.IperfTcpUpload:
                case AccessPointParameterType.IperfUdpDownload:
                case AccessPointParameterType.IperfUdpUpload:
                case AccessPointParameterType.IperfUdpJitter:
                    // Ratios, throughputs and jitter all start at zero.
                    return 0;
                default:
                    throw new ParameterException(nameof(type), type);
            }
        }

        /// <summary>
        /// Returns the a maximal achievable value of the specified <see cref="AccessPointParameterType"/>.
        /// </summary>
        /// <param name="type">The <see cref="AccessPointParameterType"/>.</param>
        /// <returns>The value.</returns>
        /// <exception cref="ParameterException">Invalid <see cref="AccessPointParameterType"/>.</exception>
        public static double GetMaxValue(this AccessPointParameterType type)
        {
            switch (type)
            {
                case AccessPointParameterType.Rssi:
                case AccessPointParameterType.Interference:
                case AccessPointParameterType.Noise:
                    return -10;
                case AccessPointParameterType.Sir:
                case AccessPointParameterType.Snr:
                    // 86 is the width of the dBm range: -10 minus -96.
                    return 86;
                case AccessPointParameterType.Transmit:
                case AccessPointParameterType.Download:
                case AccessPointParameterType.Upload:
                case AccessPointParameterType.IperfTcpDownload:
                case AccessPointParameterType.IperfTcpUpload:
                case AccessPointParameterType.IperfUdpDownload:
                case AccessPointParameterType.IperfUdpUpload:
                    // Throughput ranges up to 10000 Mbps.
                    return 10000;
                case AccessPointParameterType.IperfUdpJitter:
                    return 100;
                default:
                    throw new ParameterException(nameof(type), type);
            }
        }

        /// <summary>
        /// Returns the default value of the specified <see cref="AccessPointParameterType"/>.
        /// </summary>
        /// <param name="type">The <see cref="AccessPointParameterType"/>.</param>
        /// <returns>The value.</returns>
        /// <exception cref="ParameterException">Invalid <see cref="AccessPointParameterType"/>.</exception>
        public static double GetDefaultValue(AccessPointParameterType type)
        {
            switch (type)
            {
                case AccessPointParameterType.Rssi:
                case AccessPointParameterType.Interference:
                case AccessPointParameterType.Noise:
                    // The default for power-like values is the floor of the range, not zero.
                    return -96;
                case AccessPointParameterType.Sir:
                case AccessPointParameterType.Snr:
                case AccessPointParameterType.Transmit:
                case AccessPointParameterType.Download:
                case AccessPointParameterType.Upload:
                case AccessPointParameterType.IperfTcpDownload:
                case AccessPointParameterType.IperfTcpUpload:
                case AccessPointParameterType.IperfUdpDownload:
                case AccessPointParameterType.IperfUdpUpload:
                case AccessPointParameterType.IperfUdpJitter:
                    return 0;
                default:
                    throw new ParameterException(nameof(type), type);
            }
        }

        /// <summary>
        /// Normalizes the specified value according to the boundaries of the specified parameter type.
        /// </summary>
        /// <param name="type">The <see cref="AccessPointParameterType"/>.</param>
        /// <param name="value">The value to normalize.</param>
        /// <returns>The normalized (clamped) value.</returns>
        public static double Normalize(AccessPointParameterType type, double value)
        {
            // Clamps the value to the type's range. A NaN input passes through Math.Min and
            // Math.Max unchanged.
            return Math.Max(GetMinValue(type), Math.Min(value, GetMaxValue(type)));
        }

        /// <summary>
        /// Returns the percentage (a value between 0 and 1, inclusively) of the specified value within the boundaries of the specified parameter type.
        /// </summary>
        /// <param name="type">The <see cref="AccessPointParameterType"/>.</param>
        /// <param name="value">The value.</param>
        /// <returns>The percentage.</returns>
        public static double GetPercentage(AccessPointParameterType type, double value)
        {
            // Maps the value linearly into 0..1. For example, RSSI -53 gives (-53+96)/86 = 0.5.
            return (Normalize(type, value) - GetMinValue(type)) / (GetMaxValue(type) - GetMinValue(type));
        }

        /// <summary>
        /// Returns the unit name of the specified <see cref="AccessPointParameterType"/>.
        /// </summary>
        /// <param name="type">The <see cref="AccessPointParameterType"/>.</param>
        /// <returns>The unit name.</returns>
        /// <exception cref="ParameterException">Invalid <see cref="AccessPointParameterType"/>.</exception>
        public static string GetParameterTypeUnitName(AccessPointParameterType type)
        {
            switch (type)
            {
                case AccessPointParameterType.Rssi:
                case AccessPointParameterType.Interference:
                case AccessPointParameterType.Noise:
                    return "dBm";
                case AccessPointParameterType.Sir:
                case AccessPointParameterType.Snr:
                    return "dB";
                case AccessPointParameterType.Transmit:
                case AccessPointParameterType.Download:
                case AccessPointParameterType.Upload:
                case AccessPointParameterType.IperfTcpDownload:
                case AccessPointParameterType.IperfTcpUpload:
                case AccessPointParameterType.IperfUdpDownload:
                case AccessPointParameterType.IperfUdpUpload:
                    return "Mbps";
                case AccessPointParameterType.IperfUdpJitter:
                    return "ms";
                default:
                    throw new ParameterException(nameof(type), type);
            }
        }

        /// <summary>
        /// Gets the formatted value and units of the specified parameter type.
        /// </summary>
        /// <param name="type">The <see cref="AccessPointParameterType"/>.</param>
        /// <param name="value">The value.</param>
        /// <param name="units">Indicates whether to append the unit name.</param>
        /// <param name="mandatoryAfterDot">The mandatory count of digits after the dot to display in the result.</param>
        /// <returns>The formatted string.</returns>
        /// <exception cref="ParameterException">Invalid <see cref="AccessPointParameterType"/>.</exception>
        public static string GetFormattedParameterValue(this AccessPointParameterType type, double value, bool units = true,
            int mandatoryAfterDot = 0)
        {
            // With zero or fewer mandatory digits, the value is rounded to a whole number.
            // Otherwise it is fixed-point, for example F2 gives "3.14". Both use the current
            // culture.
            var format = mandatoryAfterDot <= 0 ? "#0" : $"F{mandatoryAfterDot}";

            // Asking for the unit calls GetParameterTypeUnitName, so an unsupported type throws
            // only when units is true.
            return !units ? value.ToString(format) : $"{value.ToString(format)} {GetParameterTypeUnitName(type)}";
        }
    }
}
