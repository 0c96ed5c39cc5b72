/*
 * Lists the visualization types each mode offers, maps each type to the access point parameter it
 * uses, and tells whether a type uses a range gradient. The three lookups are independent static
 * functions over the same enum. The predictive list is a subset of the survey list, and every type
 * in the survey list is mapped by GetParameterType.
 */
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data
{
    public static class VisualizationTypeHelpers
    {
        /// <summary>
        /// Returns a new 23-entry array on each call, so a caller may change it without affecting
        /// later calls.
        /// </summary>
        public static VisualizationType[] GetSurveyVisualizationTypes()
        {
            return new VisualizationType[]
                   {
                       VisualizationType.Rssi, VisualizationType.Noise, VisualizationType.Snr, VisualizationType.Sir, VisualizationType.SecondaryRssi,
                       VisualizationType.AccessPointQuantityCoverage, VisualizationType.BandCoverage, VisualizationType.PhyCoverage, VisualizationType.Download, VisualizationType.Upload,
                       VisualizationType.Transmit, VisualizationType.IperfTcpDownload, VisualizationType.IperfTcpUpload, VisualizationType.IperfUdpDownload, VisualizationType.IperfUdpUpload,
                       VisualizationType.IperfUdpJitter, VisualizationType.LowSnr, VisualizationType.LowRssi, VisualizationType.HighNoise, VisualizationType.LowSir,
                       VisualizationType.LowSecondaryRssi, VisualizationType.LowDownload, VisualizationType.LowUpload
                   };
        }

        /// <summary>
        /// Nine entries, all of them also in the survey list, in a new array on each call.
        /// </summary>
        public static VisualizationType[] GetPredictiveVisualizationTypes()
        {
            return new VisualizationType[]
                   {
                       VisualizationType.Rssi, VisualizationType.Sir, VisualizationType.SecondaryRssi, VisualizationType.AccessPointQuantityCoverage, VisualizationType.BandCoverage,
                       VisualizationType.PhyCoverage, VisualizationType.LowRssi, VisualizationType.LowSir, VisualizationType.LowSecondaryRssi
                   };
        }

        /// <summary>
        /// Several types share one parameter. SecondaryRssi, AccessPointQuantityCoverage,
        /// BandCoverage, PhyCoverage, LowRssi and LowSecondaryRssi all map to Rssi. Each Low or
        /// High variant maps to the same parameter as its base type, for example LowSnr to Snr and
        /// HighNoise to Noise.
        /// </summary>
        public static AccessPointParameterType GetParameterType(VisualizationType type)
        {
            switch (type)
            {
                case VisualizationType.Rssi                      : return AccessPointParameterType.Rssi;
                case VisualizationType.Noise                     : return AccessPointParameterType.Noise;
                case VisualizationType.Snr                       : return AccessPointParameterType.Snr;
                case VisualizationType.Sir                       : return AccessPointParameterType.Sir;
                case VisualizationType.SecondaryRssi             : return AccessPointParameterType.Rssi;
                case VisualizationType.AccessPointQuantityCoverage: return AccessPointParameterType.Rssi;
                case VisualizationType.BandCoverage              : return AccessPointParameterType.Rssi;
                case VisualizationType.PhyCoverage               : return AccessPointParameterType.Rssi;
                case VisualizationType.Download                  : return AccessPointParameterType.Download;
                case VisualizationType.Upload                    : return AccessPointParameterType.Upload;
                case VisualizationType.Transmit                  : return AccessPointParameterType.Transmit;
                case VisualizationType.IperfTcpDownload          : return AccessPointParameterType.IperfTcpDownload;
                case VisualizationType.IperfTcpUpload            : return AccessPointParameterType.IperfTcpUpload;
                case VisualizationType.IperfUdpDownload          : return AccessPointParameterType.IperfUdpDownload;
                case VisualizationType.IperfUdpUpload            : return AccessPointParameterType.IperfUdpUpload;
                case VisualizationType.IperfUdpJitter            : return AccessPointParameterType.IperfUdpJitter;
                case VisualizationType.LowSnr                    : return AccessPointParameterType.Snr;
                case VisualizationType.LowRssi                   : return AccessPointParameterType.Rssi;
                case VisualizationType.HighNoise                 : return AccessPointParameterType.Noise;
                case VisualizationType.LowSir                    : return AccessPointParameterType.Sir;
                case VisualizationType.LowSecondaryRssi          : return AccessPointParameterType.Rssi;
                case VisualizationType.LowDownload               : return AccessPointParameterType.Download;
                case VisualizationType.LowUpload                 : return AccessPointParameterType.Upload;
                // Any enum value not listed above raises ParameterException instead of returning a
                // fallback.
                default                                          : throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// True for 13 survey types: Rssi, Noise, Snr, Sir, SecondaryRssi, Download, Upload,
        /// Transmit and the five iperf types. False for the three coverage types, the seven Low or
        /// High types and any other value. Unlike GetParameterType, it never throws.
        /// </summary>
        public static bool IsVisualizationTypeForRangeVisualizationGradient(VisualizationType type)
        {
            switch (type)
            {
                case VisualizationType.Rssi                      :
                case VisualizationType.Noise                     :
                case VisualizationType.Snr                       :
                case VisualizationType.Sir                       :
                case VisualizationType.SecondaryRssi             :
                case VisualizationType.Download                  :
                case VisualizationType.Upload                    :
                case VisualizationType.Transmit                  :
                case VisualizationType.IperfTcpDownload          :
                case VisualizationType.IperfTcpUpload            :
                case VisualizationType.IperfUdpDownload          :
                case VisualizationType.IperfUdpUpload            :
                case VisualizationType.IperfUdpJitter            : return true;
                default                                          : return false;
            }
        }
    }
}
