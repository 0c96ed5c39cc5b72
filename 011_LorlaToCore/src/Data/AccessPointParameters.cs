/*
 * Supplies a fixed lower bound, upper bound, default value and unit label for each
 * AccessPointParameterType, and builds clamping, 0-to-1 scaling and text formatting on top of
 * those tables. Normalize and GetPercentage call GetMinValue and GetMaxValue on every call, so
 * each type's maximum must stay above its minimum. Every switch throws ParameterException for a
 * type it does not list, so a new enum member must be added to all four switches before the
 * lookups, and the helpers built on them, accept it.
 */
using System;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data
{
    public static class AccessPointParameters
    {
        #region Min/Max

        /// <summary>
        /// Math.Log10(1) is 0, so Rssi, Interference and Noise evaluate to -96, Sir and Snr
        /// evaluate to 0, and the rate and jitter types evaluate to 0.
        /// </summary>
        public static double GetMinValue(AccessPointParameterType type)
        {
            switch (type)
            {
                case (AccessPointParameterType.Rssi):
                    return Math.Log10(1)*20 - 96;

                case (AccessPointParameterType.Interference):
                    return Math.Log10(1)*20 - 96;

                case (AccessPointParameterType.Sir):
                    return Math.Log10(1)*20;

                case (AccessPointParameterType.Noise):
                    return Math.Log10(1)*20 - 96;

                case (AccessPointParameterType.Snr):
                    return Math.Log10(1)*20;

                case (AccessPointParameterType.Transmit):
                    return Math.Log10(1);

                case (AccessPointParameterType.Download):
                    return Math.Log10(1);

                case (AccessPointParameterType.Upload):
                    return Math.Log10(1);

                case (AccessPointParameterType.IperfTcpDownload):
                    return Math.Log10(1);

                case (AccessPointParameterType.IperfTcpUpload):
                    return Math.Log10(1);

                case (AccessPointParameterType.IperfUdpDownload):
                    return Math.Log10(1);

                case (AccessPointParameterType.IperfUdpUpload):
                    return Math.Log10(1);

                case (AccessPointParameterType.IperfUdpJitter):
                    return Math.Log10(1);
                
                default:
                    throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// These upper bounds pair with GetMinValue. Rssi, Interference and Noise span -96 to -10,
        /// a width of 86. Sir and Snr span 0 to 86, the rate types span 0 to 10000, and
        /// IperfUdpJitter spans 0 to 100.
        /// </summary>
        public static double GetMaxValue(AccessPointParameterType type)
        {
            switch (type)
            {
                case (AccessPointParameterType.Rssi):
                    return -10;

                case (AccessPointParameterType.Interference):
                    return -10;

                case (AccessPointParameterType.Sir):
                    return 86;

                case (AccessPointParameterType.Noise):
                    return -10;

                case (AccessPointParameterType.Snr):
                    return 86;

                case (AccessPointParameterType.Transmit):
                    return 10000;

                case (AccessPointParameterType.Download):
                    return 10000;

                case (AccessPointParameterType.Upload):
                    return 10000;
          
                case (AccessPointParameterType.IperfTcpDownload):
                    return 10000;

                case (AccessPointParameterType.IperfTcpUpload):
                    return 10000;

                case (AccessPointParameterType.IperfUdpDownload):
                    return 10000;

                case (AccessPointParameterType.IperfUdpUpload):
                    return 10000;

                case (AccessPointParameterType.IperfUdpJitter):
                    return 100;

                default:
                    throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// Each default evaluates to the same number as that type's minimum from GetMinValue,
        /// either -96 or 0. A parameter left at its default therefore sits at the bottom of its
        /// range, and GetPercentage of a default is 0.
        /// </summary>
        public static double GetDefaultValue(AccessPointParameterType type)
        {
            switch (type)
            {
                case (AccessPointParameterType.Rssi):
                    return Math.Log10(1)*20 - 96;

                case (AccessPointParameterType.Interference):
                    return Math.Log10(1)*20 - 96;

                case (AccessPointParameterType.Sir):
                    return Math.Log10(1)*20;

                case (AccessPointParameterType.Noise):
                    return Math.Log10(1)*20 - 96;

                case (AccessPointParameterType.Snr):
                    return Math.Log10(1)*20;

                case (AccessPointParameterType.Transmit):
                    return 0;

                case (AccessPointParameterType.Download):
                    return 0;

                case (AccessPointParameterType.Upload):
                    return 0;

                case (AccessPointParameterType.IperfTcpDownload):
                    return 0;

                case (AccessPointParameterType.IperfTcpUpload):
                    return 0;

                case (AccessPointParameterType.IperfUdpDownload):
                    return 0;

                case (AccessPointParameterType.IperfUdpUpload):
                    return 0;

                case (AccessPointParameterType.IperfUdpJitter):
                    return 0;

                default:
                    throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// Clamps value into [min, max] for the type: Math.Min caps it at the maximum, then
        /// Math.Max lifts it to the minimum. For Rssi, -120 becomes -96 and -5 becomes -10, while
        /// values inside the range pass through unchanged.
        /// </summary>
        public static double Normalize(AccessPointParameterType type, double value)
        {
            return Math.Max(GetMinValue(type), Math.Min(value, GetMaxValue(type)));
        }

        /// <summary>
        /// Returns a fraction from 0 to 1, not 0 to 100, by clamping first and then scaling
        /// linearly. For Rssi, -53 gives (-53 + 96) / (-10 + 96) = 43 / 86 = 0.5. For Download,
        /// 2500 gives 2500 / 10000 = 0.25. Any value past either bound gives exactly 0 or 1.
        /// </summary>
        public static double GetPercentage(AccessPointParameterType type, double value)
        {
            var normalized = Normalize(type, value);
            return (normalized - GetMinValue(type))/(GetMaxValue(type) - GetMinValue(type));
        }

        #endregion

        #region Measurement

        /// <summary>
        /// The unit label follows the same grouping as the ranges: dBm for Rssi, Interference and
        /// Noise, dB for Sir and Snr, Mbps for all rate types, and ms for IperfUdpJitter.
        /// </summary>
        public static string GetParameterTypeUnitName(AccessPointParameterType type)
        {
            switch (type)
            {
                case (AccessPointParameterType.Rssi):
                    return "dBm";

                case (AccessPointParameterType.Interference):
                    return "dBm";

                case (AccessPointParameterType.Sir):
                    return "dB";

                case (AccessPointParameterType.Noise):
                    return "dBm";

                case (AccessPointParameterType.Snr):
                    return "dB";

                case (AccessPointParameterType.Transmit):
                    return "Mbps";

                case (AccessPointParameterType.Download):
                    return "Mbps";

                case (AccessPointParameterType.Upload):
                    return "Mbps";

                case (AccessPointParameterType.IperfTcpDownload):
                    return "Mbps";

                case (AccessPointParameterType.IperfTcpUpload):
                    return "Mbps";

                case (AccessPointParameterType.IperfUdpDownload):
                    return "Mbps";

                case (AccessPointParameterType.IperfUdpUpload):
                    return "Mbps";

                case (AccessPointParameterType.IperfUdpJitter):
                    return "ms";

                default:
                    throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// The "#0" pattern rounds to a whole number with no decimals, so -53.6 with units becomes
        /// "-54 dBm". When units is false the unit lookup is skipped, so an unlisted type does not
        /// throw on that path.
        /// </summary>
        public static string GetFormattedParameterValue(AccessPointParameterType type, double value, bool units = true)
        {
            if (!units)
            {
                return value.ToString("#0");
            }
            return string.Format("{0:#0} {1}", value, GetParameterTypeUnitName(type));
        }

        #endregion
    }
}
