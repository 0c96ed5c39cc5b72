/*
 * Maps each survey map type to the access point parameter its values come from and to its display
 * label in the Doc resources. Both methods are switches over all twenty-one members and throw
 * ParameterException for anything else, so a new member needs a case in each. Unlike the
 * predictive enum, this one is numbered from 0, so its default value is Rssi and passes both
 * switches.
 */
using LorlaTo.Core.Data;
using LorlaTo.Core.Exceptions;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Тип карты покрытия.
    /// </summary>
    public enum SurveyVisualizationType
    {
        /// <summary>
        /// Уровень сигнала (RSSI).
        /// </summary>
        Rssi,
        /// <summary>
        /// Уровень шума.
        /// </summary>
        Noise,
        /// <summary>
        /// Отношение сигнал-шум.
        /// </summary>
        Snr,
        /// <summary>
        /// Уровень сигнал-помеха (SIR).
        /// </summary>
        Sir,
        /// <summary>
        /// Покрытие по количеству точек доступа.
        /// </summary>
        AccessPointQuantityCoverage,
        /// <summary>
        /// Покрытие по диапазонам.
        /// </summary>
        BandCoverage,
        /// <summary>
        /// Покрытие по поддерживаемым стандартам.
        /// </summary>
        PhyCoverage,
        /// <summary>
        /// Скорость загрузки (Download).
        /// </summary>
        Download,
        /// <summary>
        /// Скорость отдачи (Upload).
        /// </summary>
        Upload,
        /// <summary>
        /// Скорость передачи.
        /// </summary>
        WirelessTransmitRate,
        /// <summary>
        /// Скорость Iperf TCP Download.
        /// </summary>
        IperfTCPDownload,
        /// <summary>
        /// Скорость Iperf TCP Upload.
        /// </summary>
        IperfTCPUpload,
        /// <summary>
        /// Скорость Iperf UDP Download.
        /// </summary>
        IperfUDPDownload,
        /// <summary>
        /// Iperf UDP Upload.
        /// </summary>
        IperfUDPUpload,
        /// <summary>
        /// Iperf UDP Jitter.
        /// </summary>
        IperfUDPJitter,
        /// <summary>
        /// Проблемы с уровнем сигнала и качеством.
        /// </summary>
        IssuesWithSnr,
        /// <summary>
        /// Низкий уровень сигнала.
        /// </summary>
        LowRssi,
        /// <summary>
        /// Высокий уровень шума.
        /// </summary>
        HighNoise,
        /// <summary>
        /// Перекрывающиеся каналы.
        /// </summary>
        OverlappingChannels,
        /// <summary>
        /// Низкая скорость загрузки (Download).
        /// </summary>
        LowDownload,
        /// <summary>
        /// Низкая скорость отдачи (Upload).
        /// </summary>
        LowUpload,
    }

    public static class SurveyVisualizationTypeUtils
    {
        /// <summary>
        /// The mapping is many-to-one, so a parameter cannot be turned back into a map type. For
        /// example, Rssi, the three coverage maps and LowRssi all give Rssi, and IssuesWithSnr
        /// gives Snr just as Snr does.
        /// </summary>
        public static AccessPointParameterType GetParameterType(SurveyVisualizationType type)
        {
            switch (type)
               {
                // The four basic measurements map onto the parameter of the same name.
                case SurveyVisualizationType.Rssi:
                    return AccessPointParameterType.Rssi;
                case SurveyVisualizationType.Noise:
                    return AccessPointParameterType.Noise;
                case SurveyVisualizationType.Snr:
                    return AccessPointParameterType.Snr;
                case SurveyVisualizationType.Sir:
                    return AccessPointParameterType.Sir;
                // All three coverage maps read Rssi here, exactly as in
                // PredictiveVisualizationTypeUtils.GetParameterType, so the shared members resolve
                // to the same parameter in both map lists.
                case SurveyVisualizationType.AccessPointQuantityCoverage:
                    return AccessPointParameterType.Rssi;
                case SurveyVisualizationType.BandCoverage:
                    return AccessPointParameterType.Rssi;
                case SurveyVisualizationType.PhyCoverage:
                    return AccessPointParameterType.Rssi;
                // The throughput types, Download, Upload, the transmit rate and the five Iperf
                // results, each map one-to-one onto the parameter of the same name.
                case SurveyVisualizationType.Download:
                    return AccessPointParameterType.Download;
                case SurveyVisualizationType.Upload:
                    return AccessPointParameterType.Upload;
                case SurveyVisualizationType.WirelessTransmitRate:
                    return AccessPointParameterType.WirelessTransmitRate;
                // ReSharper disable once StringLiteralTypo
                case SurveyVisualizationType.IperfTCPDownload:
                    return AccessPointParameterType.IperfTCPDownload;
                // ReSharper disable once StringLiteralTypo
                case SurveyVisualizationType.IperfTCPUpload:
                    return AccessPointParameterType.IperfTCPUpload;
                // ReSharper disable once StringLiteralTypo
                case SurveyVisualizationType.IperfUDPDownload:
                    return AccessPointParameterType.IperfUDPDownload;
                // ReSharper disable once StringLiteralTypo
                case SurveyVisualizationType.IperfUDPUpload:
                    return AccessPointParameterType.IperfUDPUpload;
                // ReSharper disable once StringLiteralTypo
                case SurveyVisualizationType.IperfUDPJitter:
                    return AccessPointParameterType.IperfUDPJitter;
                // The remaining types reuse the parameter of the measurement they are named after.
                // IssuesWithSnr reads Snr, LowRssi Rssi, HighNoise Noise, and LowDownload and
                // LowUpload read Download and Upload. OverlappingChannels reads Sir, matching the
                // predictive mapping.
                case SurveyVisualizationType.IssuesWithSnr:
                    return AccessPointParameterType.Snr;
                case SurveyVisualizationType.LowRssi:
                    return AccessPointParameterType.Rssi;
                case SurveyVisualizationType.HighNoise:
                    return AccessPointParameterType.Noise;
                case SurveyVisualizationType.OverlappingChannels:
                    return AccessPointParameterType.Sir;
                case SurveyVisualizationType.LowDownload:
                    return AccessPointParameterType.Download;
                case SurveyVisualizationType.LowUpload:
                    return AccessPointParameterType.Upload;
            }
            // This is reached only for values outside 0..20, such as (SurveyVisualizationType)21
            // cast from an integer.
            throw new ParameterException(nameof(type), type);
        }

        /// <summary>
        /// Unlike GetParameterType, every member returns its own Doc property. The seven members
        /// that also exist in PredictiveVisualizationType use the same property names there, so
        /// both lists show them alike.
        /// </summary>
        public static string Format(SurveyVisualizationType type)
        {
            switch (type)
            {
                case SurveyVisualizationType.Rssi:
                    return Doc.App_VisualizationType_Rssi;
                case SurveyVisualizationType.Noise:
                    return Doc.App_VisualizationType_Noise;
                case SurveyVisualizationType.Snr:
                    return Doc.App_VisualizationType_Snr;
                case SurveyVisualizationType.Sir:
                    return Doc.App_VisualizationType_Sir;
                case SurveyVisualizationType.AccessPointQuantityCoverage:
                    return Doc.App_VisualizationType_AccessPointQuantityCoverage;
                case SurveyVisualizationType.BandCoverage:
                    return Doc.App_VisualizationType_BandCoverage;
                case SurveyVisualizationType.PhyCoverage:
                    return Doc.App_VisualizationType_PhyCoverage;
                case SurveyVisualizationType.Download:
                    return Doc.App_VisualizationType_Download;
                case SurveyVisualizationType.Upload:
                    return Doc.App_VisualizationType_Upload;
                case SurveyVisualizationType.WirelessTransmitRate:
                    return Doc.App_VisualizationType_WirelessTransmitRate;
                case SurveyVisualizationType.IperfTCPDownload:
                    return Doc.App_VisualizationType_IperfTCPDownload;
                case SurveyVisualizationType.IperfTCPUpload:
                    return Doc.App_VisualizationType_IperfTCPUpload;
                case SurveyVisualizationType.IperfUDPDownload:
                    return Doc.App_VisualizationType_IperfUDPDownload;
                case SurveyVisualizationType.IperfUDPUpload:
                    return Doc.App_VisualizationType_IperfUDPUpload;
                case SurveyVisualizationType.IperfUDPJitter:
                    return Doc.App_VisualizationType_IperfUDPJitter;
                case SurveyVisualizationType.IssuesWithSnr:
                    return Doc.App_VisualizationType_IssuesWithSnr;
                case SurveyVisualizationType.LowRssi:
                    return Doc.App_VisualizationType_LowRssi;
                case SurveyVisualizationType.HighNoise:
                    return Doc.App_VisualizationType_HighNoise;
                case SurveyVisualizationType.OverlappingChannels:
                    return Doc.App_VisualizationType_OverlappingChannels;
                case SurveyVisualizationType.LowDownload:
                    return Doc.App_VisualizationType_LowDownload;
                case SurveyVisualizationType.LowUpload:
                    return Doc.App_VisualizationType_LowUpload;
            }
            // This is reached only for values outside 0..20, the same as in GetParameterType.
            throw new ParameterException(nameof(type), type);
        }
    }
}
