/*
 * Builds the label/value pairs that describe a heatmap's colour scale in an exported report, for
 * one visualization type. GetPropertiesFor picks localized labels from Doc, takes numbers either
 * from the caller's measured range or from the heatmap limits in AppSettings.Default, and formats
 * each through AccessPointParameters using the parameter kind derived from the visualization type.
 * Each pair is tagged Good or Bad to mark which end of the scale is the desirable one.
 */
using System.Collections.Generic;

using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Models.Reports.Data;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// A class to change quickly a project data to correct export one.
    /// </summary>
    public class ProjectExporter
    {
        #region Static section

        /// <summary>
        /// Gets properties list for specific visualization type.
        /// </summary>
        /// <param name="type">The type of visualization. Cannot be Null.</param>
        /// <param name="actualRange">Real range oh values for export.</param>
        /// <returns>Desired list of properties.</returns>
        public static List<Property> GetPropertiesFor(VisualizationType type, (double Min, double Max)? actualRange = null)
        {
            // Capacity is 2 because each case adds one or two entries; a type with no case returns
            // this list empty, not null.
            var list = new List<Property>(2);
            // The parameter kind is resolved once and shared by every formatting call, so values
            // are formatted according to the visualization's measured quantity and not by the case
            // that adds them.
            var parameter = type.GetParameterType();
            // Cases follow three patterns: min/max ranges that accept actualRange, single coverage
            // levels, and critical/acceptable threshold pairs that always read settings.
            switch (type)
            {
                // The minimum is added before the maximum in every range case, so the list order
                // is low end then high end.
                case VisualizationType.Rssi:
                    {
                        // If actualRange is given, both ends come from it; if it is null, both
                        // fall back to the saved heatmap limits. For example, actualRange (-80,
                        // -40) yields a Bad entry for -80 and a Good entry for -40, whatever the
                        // settings hold.
                        list.Add(new Property(Doc.Report_RssiMin, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Min ?? AppSettings.Default.HeatmapRssiMin), PropertyType.Bad));
                        list.Add(new Property(Doc.Report_RssiMax, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Max ?? AppSettings.Default.HeatmapRssiMax), PropertyType.Good));
                    }
                    break;
                // Noise reverses the tagging: the minimum is Good and the maximum Bad, since a
                // higher value here is the worse end.
                case VisualizationType.Noise:
                    {
                        list.Add(new Property(Doc.Report_NoiseMin, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Min ?? AppSettings.Default.HeatmapNoiseMin), PropertyType.Good));
                        list.Add(new Property(Doc.Report_NoiseMax, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Max ?? AppSettings.Default.HeatmapNoiseMax), PropertyType.Bad));
                    }
                    break;
                case VisualizationType.Snr:
                    {
                        list.Add(new Property(Doc.Report_SnrMin, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Min ?? AppSettings.Default.HeatmapSnrMin), PropertyType.Bad));
                        list.Add(new Property(Doc.Report_SnrMax, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Max ?? AppSettings.Default.HeatmapSnrMax), PropertyType.Good));
                    }
                    break;
                case VisualizationType.Sir:
                    {
                        list.Add(new Property(Doc.Report_SirMin, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Min ?? AppSettings.Default.HeatmapSirMin), PropertyType.Bad));
                        list.Add(new Property(Doc.Report_SirMax, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Max ?? AppSettings.Default.HeatmapSirMax), PropertyType.Good));
                    }
                    break;
                case VisualizationType.SecondaryRssi:
                    {
                        list.Add(new Property(Doc.Report_SecondaryRssiMin, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Min ?? AppSettings.Default.HeatmapSecondaryRssiMin), PropertyType.Bad));
                        list.Add(new Property(Doc.Report_SecondaryRssiMax, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Max ?? AppSettings.Default.HeatmapSecondaryRssiMax), PropertyType.Good));
                    }
                    break;
                // Coverage types produce a single Good entry from the configured minimum level and
                // ignore actualRange even when the caller passes one.
                case VisualizationType.AccessPointQuantityCoverage:
                    {
                        list.Add(new Property(Doc.Report_AccessPointQuantityCoverageLevel, AccessPointParameters.GetFormattedParameterValue(parameter, AppSettings.Default.HeatmapAccessPointQuantityMin), PropertyType.Good));
                    }
                    break;
                case VisualizationType.BandCoverage:
                    {
                        list.Add(new Property(Doc.Report_BandCoverageLevel, AccessPointParameters.GetFormattedParameterValue(parameter, AppSettings.Default.HeatmapBandMin), PropertyType.Good));
                    }
                    break;
                case VisualizationType.PhyCoverage:
                    {
                        list.Add(new Property(Doc.Report_PhyCoverageLevel, AccessPointParameters.GetFormattedParameterValue(parameter, AppSettings.Default.HeatmapPhyMin), PropertyType.Good));
                    }
                    break;
                case VisualizationType.Download:
                    {
                        list.Add(new Property(Doc.Report_DownloadMin, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Min ?? AppSettings.Default.HeatmapDownloadMin), PropertyType.Bad));
                        list.Add(new Property(Doc.Report_DownloadMax, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Max ?? AppSettings.Default.HeatmapDownloadMax), PropertyType.Good));
                    }
                    break;
                case VisualizationType.Upload:
                    {
                        list.Add(new Property(Doc.Report_UploadMin, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Min ?? AppSettings.Default.HeatmapUploadMin), PropertyType.Bad));
                        list.Add(new Property(Doc.Report_UploadMax, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Max ?? AppSettings.Default.HeatmapUploadMax), PropertyType.Good));
                    }
                    break;
                case VisualizationType.Transmit:
                    {
                        list.Add(new Property(Doc.Report_TransmitMin, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Min ?? AppSettings.Default.HeatmapTransmitMin), PropertyType.Bad));
                        list.Add(new Property(Doc.Report_TransmitMax, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Max ?? AppSettings.Default.HeatmapTransmitMax), PropertyType.Good));
                    }
                    break;
                case VisualizationType.IperfTcpDownload:
                    {
                        list.Add(new Property(Doc.Report_IperfTcpDownloadMin, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Min ?? AppSettings.Default.HeatmapIperfTcpDownloadMin), PropertyType.Bad));
                        list.Add(new Property(Doc.Report_IperfTcpDownloadMax, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Max ?? AppSettings.Default.HeatmapIperfTcpDownloadMax), PropertyType.Good));
                    }
                    break;
                case VisualizationType.IperfTcpUpload:
                    {
                        list.Add(new Property(Doc.Report_IperfTcpUploadMin, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Min ?? AppSettings.Default.HeatmapIperfTcpUploadMin), PropertyType.Bad));
                        list.Add(new Property(Doc.Report_IperfTcpUploadMax, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Max ?? AppSettings.Default.HeatmapIperfTcpUploadMax), PropertyType.Good));
                    }
                    break;
                case VisualizationType.IperfUdpDownload:
                    {
                        list.Add(new Property(Doc.Report_IperfUdpDownloadMin, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Min ?? AppSettings.Default.HeatmapIperfUdpDownloadMin), PropertyType.Bad));
                        list.Add(new Property(Doc.Report_IperfUdpDownloadMax, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Max ?? AppSettings.Default.HeatmapIperfUdpDownloadMax), PropertyType.Good));
                    }
                    break;
                case VisualizationType.IperfUdpUpload:
                    {
                        list.Add(new Property(Doc.Report_IperfUdpUploadMin, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Min ?? AppSettings.Default.HeatmapIperfUdpUploadMin), PropertyType.Bad));
                        list.Add(new Property(Doc.Report_IperfUdpUploadMax, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Max ?? AppSettings.Default.HeatmapIperfUdpUploadMax), PropertyType.Good));
                    }
                    break;
                // Jitter is tagged like noise, with the low end Good and the high end Bad.
                case VisualizationType.IperfUdpJitter:
                    {
                        list.Add(new Property(Doc.Report_IperfUdpJitterMin, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Min ?? AppSettings.Default.HeatmapIperfUdpJitterMin), PropertyType.Good));
                        list.Add(new Property(Doc.Report_IperfUdpJitterMax, AccessPointParameters.GetFormattedParameterValue(parameter, actualRange?.Max ?? AppSettings.Default.HeatmapIperfUdpJitterMax), PropertyType.Bad));
                    }
                    break;
                // Threshold types ignore actualRange and always report two configured values: the
                // critical level tagged Bad first, then the acceptable level tagged Good.
                case VisualizationType.LowSnr:
                    {
                        list.Add(new Property(Doc.Report_SnrCritical, AccessPointParameters.GetFormattedParameterValue(parameter, AppSettings.Default.HeatmapLowSnrCritical), PropertyType.Bad));
                        list.Add(new Property(Doc.Report_SnrAcceptable, AccessPointParameters.GetFormattedParameterValue(parameter, AppSettings.Default.HeatmapLowSnrAcceptable), PropertyType.Good));
                    }
                    break;
                case VisualizationType.LowRssi:
                    {
                        list.Add(new Property(Doc.Report_RssiCritical, AccessPointParameters.GetFormattedParameterValue(parameter, AppSettings.Default.HeatmapLowRssiCritical), PropertyType.Bad));
                        list.Add(new Property(Doc.Report_RssiAcceptable, AccessPointParameters.GetFormattedParameterValue(parameter, AppSettings.Default.HeatmapLowRssiAcceptable), PropertyType.Good));
                    }
                    break;
                case VisualizationType.HighNoise:
                    {
                        list.Add(new Property(Doc.Report_NoiseCritical, AccessPointParameters.GetFormattedParameterValue(parameter, AppSettings.Default.HeatmapHighNoiseCritical), PropertyType.Bad));
                        list.Add(new Property(Doc.Report_NoiseAcceptable, AccessPointParameters.GetFormattedParameterValue(parameter, AppSettings.Default.HeatmapHighNoiseAcceptable), PropertyType.Good));
                    }
                    break;
                case VisualizationType.LowSir:
                    {
                        list.Add(new Property(Doc.Report_SirCritical, AccessPointParameters.GetFormattedParameterValue(parameter, AppSettings.Default.HeatmapLowSirCritical), PropertyType.Bad));
                        list.Add(new Property(Doc.Report_SirAcceptable, AccessPointParameters.GetFormattedParameterValue(parameter, AppSettings.Default.HeatmapLowSirAcceptable), PropertyType.Good));
                    }
                    break;
                case VisualizationType.LowSecondaryRssi:
                    {
                        list.Add(new Property(Doc.Report_SecondaryRssiCritical, AccessPointParameters.GetFormattedParameterValue(parameter, AppSettings.Default.HeatmapLowSecondaryRssiCritical), PropertyType.Bad));
                        list.Add(new Property(Doc.Report_SecondaryRssiAcceptable, AccessPointParameters.GetFormattedParameterValue(parameter, AppSettings.Default.HeatmapLowSecondaryRssiAcceptable), PropertyType.Good));
                    }
                    break;
                case VisualizationType.LowDownload:
                    {
                        list.Add(new Property(Doc.Report_DownloadCritical, AccessPointParameters.GetFormattedParameterValue(parameter, AppSettings.Default.HeatmapLowDownloadCritical), PropertyType.Bad));
                        list.Add(new Property(Doc.Report_DownloadAcceptable, AccessPointParameters.GetFormattedParameterValue(parameter, AppSettings.Default.HeatmapLowDownloadAcceptable), PropertyType.Good));
                    }
                    break;
                case VisualizationType.LowUpload:
                    {
                        list.Add(new Property(Doc.Report_UploadCritical, AccessPointParameters.GetFormattedParameterValue(parameter, AppSettings.Default.HeatmapLowUploadCritical), PropertyType.Bad));
                        list.Add(new Property(Doc.Report_UploadAcceptable, AccessPointParameters.GetFormattedParameterValue(parameter, AppSettings.Default.HeatmapLowUploadAcceptable), PropertyType.Good));
                    }
                    break;
            }

            // The list is newly built on each call, so callers can change it without affecting
            // later exports.
            return list;
        }

        #endregion
    }
}
