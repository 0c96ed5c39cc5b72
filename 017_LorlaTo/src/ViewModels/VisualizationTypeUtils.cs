/*
 * Maps each VisualizationType value to one of four things: its display text from the Doc string
 * resources, the lower bound of its heatmap colour range from AppSettings.Default, or one of three
 * export option names built as plain strings. All five methods are independent static switches
 * over the same 23 enum members, so none of them depends on another or on call order, and the
 * class keeps no state. Each method throws ParameterException for a value it has no case for. A
 * new VisualizationType member therefore needs a case in every method here, or whichever method
 * lacks it throws at run time for that member.
 */
using LorlaTo.Core.Data;
using LorlaTo.Resources.Strings;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// class of Utils for VisualizationType Enumeration
    /// </summary>
    public static class VisualizationTypeUtils
    {
        /// <summary>
        /// Returns the text shown for a visualization type. Most resource keys are
        /// App_VisualizationType_ followed by the member name, so Snr gives
        /// App_VisualizationType_Snr. AccessPointQuantity, Band and Phy instead use keys ending in
        /// Coverage.
        /// </summary>
        public static string Format(VisualizationType type)
        {
            // Any value without a case reaches the default branch and throws. This includes a
            // member added to the enum later and an integer cast to VisualizationType that matches
            // no member.
            switch (type)
            {
                case VisualizationType.Rssi:
                    return Doc.App_VisualizationType_Rssi;
                case VisualizationType.Noise:
                    return Doc.App_VisualizationType_Noise;
                case VisualizationType.Snr:
                    return Doc.App_VisualizationType_Snr;
                case VisualizationType.Sir:
                    return Doc.App_VisualizationType_Sir;
                case VisualizationType.SecondaryRssi:
                    return Doc.App_VisualizationType_SecondaryRssi;
                // This case and the next two break the member-name pattern: they read keys with a
                // Coverage suffix, for example Band gives App_VisualizationType_BandCoverage.
                case VisualizationType.AccessPointQuantity:
                    return Doc.App_VisualizationType_AccessPointQuantityCoverage;
                case VisualizationType.Band:
                    return Doc.App_VisualizationType_BandCoverage;
                case VisualizationType.Phy:
                    return Doc.App_VisualizationType_PhyCoverage;
                case VisualizationType.Download:
                    return Doc.App_VisualizationType_Download;
                case VisualizationType.Upload:
                    return Doc.App_VisualizationType_Upload;
                case VisualizationType.Transmit:
                    return Doc.App_VisualizationType_Transmit;
                case VisualizationType.IperfTcpDownload:
                    return Doc.App_VisualizationType_IperfTcpDownload;
                case VisualizationType.IperfTcpUpload:
                    return Doc.App_VisualizationType_IperfTcpUpload;
                case VisualizationType.IperfUdpDownload:
                    return Doc.App_VisualizationType_IperfUdpDownload;
                case VisualizationType.IperfUdpUpload:
                    return Doc.App_VisualizationType_IperfUdpUpload;
                case VisualizationType.IperfUdpJitter:
                    return Doc.App_VisualizationType_IperfUdpJitter;
                // The Low and High types from here down use keys named exactly after their
                // members, like the signal and throughput types above.
                case VisualizationType.LowSnr:
                    return Doc.App_VisualizationType_LowSnr;
                case VisualizationType.LowRssi:
                    return Doc.App_VisualizationType_LowRssi;
                case VisualizationType.HighNoise:
                    return Doc.App_VisualizationType_HighNoise;
                case VisualizationType.LowSir:
                    return Doc.App_VisualizationType_LowSir;
                case VisualizationType.LowSecondaryRssi:
                    return Doc.App_VisualizationType_LowSecondaryRssi;
                case VisualizationType.LowDownload:
                    return Doc.App_VisualizationType_LowDownload;
                case VisualizationType.LowUpload:
                    return Doc.App_VisualizationType_LowUpload;
                // Reaching this branch means a method has no case for the value. The exception
                // carries the parameter name "type" and the offending value, and null as its third
                // argument.
                default:
                    throw new ParameterException("type", type, null);
            }
        }

        /// <summary>
        /// Returns default visualization value for min range (coloring).
        /// </summary>
        public static double GetAppSettingsMinValueFor(VisualizationType type)
        {
            // Reads the matching property of AppSettings.Default each time it is called, so the
            // value comes from the settings object at call time and this class keeps no copy.
            switch (type)
            {
                // For the plain measurement types in this first group, the setting read is named
                // Heatmap + member name + Min. For example, Noise reads HeatmapNoiseMin.
                case VisualizationType.Rssi:
                    return AppSettings.Default.HeatmapRssiMin;
                case VisualizationType.Noise:
                    return AppSettings.Default.HeatmapNoiseMin;
                case VisualizationType.Snr:
                    return AppSettings.Default.HeatmapSnrMin;
                case VisualizationType.Sir:
                    return AppSettings.Default.HeatmapSirMin;
                case VisualizationType.SecondaryRssi:
                    return AppSettings.Default.HeatmapSecondaryRssiMin;
                case VisualizationType.AccessPointQuantity:
                    return AppSettings.Default.HeatmapAccessPointQuantityMin;
                case VisualizationType.Band:
                    return AppSettings.Default.HeatmapBandMin;
                case VisualizationType.Phy:
                    return AppSettings.Default.HeatmapPhyMin;
                case VisualizationType.Download:
                    return AppSettings.Default.HeatmapDownloadMin;
                case VisualizationType.Upload:
                    return AppSettings.Default.HeatmapUploadMin;
                case VisualizationType.Transmit:
                    return AppSettings.Default.HeatmapTransmitMin;
                case VisualizationType.IperfTcpDownload:
                    return AppSettings.Default.HeatmapIperfTcpDownloadMin;
                case VisualizationType.IperfTcpUpload:
                    return AppSettings.Default.HeatmapIperfTcpUploadMin;
                case VisualizationType.IperfUdpDownload:
                    return AppSettings.Default.HeatmapIperfUdpDownloadMin;
                case VisualizationType.IperfUdpUpload:
                    return AppSettings.Default.HeatmapIperfUdpUploadMin;
                case VisualizationType.IperfUdpJitter:
                    return AppSettings.Default.HeatmapIperfUdpJitterMin;
                // For the seven threshold types from here on (LowSnr, LowRssi, HighNoise, LowSir,
                // LowSecondaryRssi, LowDownload, LowUpload), the lower bound comes from a setting
                // named with a Critical suffix rather than Min. For example, LowRssi reads
                // HeatmapLowRssiCritical.
                case VisualizationType.LowSnr:
                    return AppSettings.Default.HeatmapLowSnrCritical;
                case VisualizationType.LowRssi:
                    return AppSettings.Default.HeatmapLowRssiCritical;
                case VisualizationType.HighNoise:
                    return AppSettings.Default.HeatmapHighNoiseCritical;
                case VisualizationType.LowSir:
                    return AppSettings.Default.HeatmapLowSirCritical;
                case VisualizationType.LowSecondaryRssi:
                    return AppSettings.Default.HeatmapLowSecondaryRssiCritical;
                case VisualizationType.LowDownload:
                    return AppSettings.Default.HeatmapLowDownloadCritical;
                case VisualizationType.LowUpload:
                    return AppSettings.Default.HeatmapLowUploadCritical;
                // As in Format, an unmapped value throws here rather than falling back to a
                // default number.
                default:
                    throw new ParameterException("type", type, null);
            }
        }
        /// <summary>
        /// Builds nothing at run time: each case returns a fixed literal of the form IsExport +
        /// member name + Checked. For example, IperfUdpJitter gives
        /// "IsExportIperfUdpJitterChecked". The compiler does not link these literals to any
        /// member, so renaming whatever they name leaves them unchanged and no build error points
        /// at them.
        /// </summary>
        public static string GetIsCheckedParameterNameFor(VisualizationType type)
        {
            switch (type)
            {
                // Unlike Format, every case in this method follows the member-name pattern,
                // including AccessPointQuantity, Band and Phy, which have no Coverage suffix here.
                case VisualizationType.Rssi:
                    return "IsExportRssiChecked";
                case VisualizationType.Noise:
                    return "IsExportNoiseChecked";
                case VisualizationType.Snr:
                    return "IsExportSnrChecked";
                case VisualizationType.Sir:
                    return "IsExportSirChecked";
                case VisualizationType.SecondaryRssi:
                    return "IsExportSecondaryRssiChecked";
                case VisualizationType.AccessPointQuantity:
                    return "IsExportAccessPointQuantityChecked";
                case VisualizationType.Band:
                    return "IsExportBandChecked";
                case VisualizationType.Phy:
                    return "IsExportPhyChecked";
                case VisualizationType.Download:
                    return "IsExportDownloadChecked";
                case VisualizationType.Upload:
                    return "IsExportUploadChecked";
                case VisualizationType.Transmit:
                    return "IsExportTransmitChecked";
                case VisualizationType.IperfTcpDownload:
                    return "IsExportIperfTcpDownloadChecked";
                case VisualizationType.IperfTcpUpload:
                    return "IsExportIperfTcpUploadChecked";
                case VisualizationType.IperfUdpDownload:
                    return "IsExportIperfUdpDownloadChecked";
                case VisualizationType.IperfUdpUpload:
                    return "IsExportIperfUdpUploadChecked";
                case VisualizationType.IperfUdpJitter:
                    return "IsExportIperfUdpJitterChecked";
                case VisualizationType.LowSnr:
                    return "IsExportLowSnrChecked";
                case VisualizationType.LowRssi:
                    return "IsExportLowRssiChecked";
                case VisualizationType.HighNoise:
                    return "IsExportHighNoiseChecked";
                case VisualizationType.LowSir:
                    return "IsExportLowSirChecked";
                case VisualizationType.LowSecondaryRssi:
                    return "IsExportLowSecondaryRssiChecked";
                case VisualizationType.LowDownload:
                    return "IsExportLowDownloadChecked";
                case VisualizationType.LowUpload:
                    return "IsExportLowUploadChecked";
                // A value missing from this switch throws. The caller gets no name back in that
                // case, not even an empty one.
                default:
                    throw new ParameterException("type", type, null);
            }
        }

        /// <summary>
        /// Returns a fixed literal of the form IsExport + member name + PerAccessPointRequested.
        /// For example, Download gives "IsExportDownloadPerAccessPointRequested". The case list and
        /// its order match GetIsCheckedParameterNameFor, so the two methods give names for the same
        /// 23 types.
        /// </summary>
        public static string GetIsPerAccessPointRequestedParameterNameFor(VisualizationType type)
        {
            switch (type)
            {
                // Every case here, from Rssi down to LowUpload, follows the same pattern with no
                // exceptions. A new type's name can be written by substituting its member name.
                case VisualizationType.Rssi:
                    return "IsExportRssiPerAccessPointRequested";
                case VisualizationType.Noise:
                    return "IsExportNoisePerAccessPointRequested";
                case VisualizationType.Snr:
                    return "IsExportSnrPerAccessPointRequested";
                case VisualizationType.Sir:
                    return "IsExportSirPerAccessPointRequested";
                case VisualizationType.SecondaryRssi:
                    return "IsExportSecondaryRssiPerAccessPointRequested";
                case VisualizationType.AccessPointQuantity:
                    return "IsExportAccessPointQuantityPerAccessPointRequested";
                case VisualizationType.Band:
                    return "IsExportBandPerAccessPointRequested";
                case VisualizationType.Phy:
                    return "IsExportPhyPerAccessPointRequested";
                case VisualizationType.Download:
                    return "IsExportDownloadPerAccessPointRequested";
                case VisualizationType.Upload:
                    return "IsExportUploadPerAccessPointRequested";
                case VisualizationType.Transmit:
                    return "IsExportTransmitPerAccessPointRequested";
                case VisualizationType.IperfTcpDownload:
                    return "IsExportIperfTcpDownloadPerAccessPointRequested";
                case VisualizationType.IperfTcpUpload:
                    return "IsExportIperfTcpUploadPerAccessPointRequested";
                case VisualizationType.IperfUdpDownload:
                    return "IsExportIperfUdpDownloadPerAccessPointRequested";
                case VisualizationType.IperfUdpUpload:
                    return "IsExportIperfUdpUploadPerAccessPointRequested";
                case VisualizationType.IperfUdpJitter:
                    return "IsExportIperfUdpJitterPerAccessPointRequested";
                case VisualizationType.LowSnr:
                    return "IsExportLowSnrPerAccessPointRequested";
                case VisualizationType.LowRssi:
                    return "IsExportLowRssiPerAccessPointRequested";
                case VisualizationType.HighNoise:
                    return "IsExportHighNoisePerAccessPointRequested";
                case VisualizationType.LowSir:
                    return "IsExportLowSirPerAccessPointRequested";
                case VisualizationType.LowSecondaryRssi:
                    return "IsExportLowSecondaryRssiPerAccessPointRequested";
                case VisualizationType.LowDownload:
                    return "IsExportLowDownloadPerAccessPointRequested";
                case VisualizationType.LowUpload:
                    return "IsExportLowUploadPerAccessPointRequested";
                // Same failure rule as the other methods: any value not listed above throws
                // ParameterException with "type" and the value.
                default:
                    throw new ParameterException("type", type, null);
            }
        }

        /// <summary>
        /// Returns a fixed literal of the form IsExport + member name + PerFrequencyBandRequested.
        /// For example, Band gives "IsExportBandPerFrequencyBandRequested". The three name methods
        /// differ only in this suffix, so a type's Checked, PerAccessPointRequested and
        /// PerFrequencyBandRequested names share the same IsExport + member prefix.
        /// </summary>
        public static string GetIsPerFrequencyBandRequestedParameterNameFor(VisualizationType type)
        {
            switch (type)
            {
                // Keep this case list in step with the two name methods above and with Format and
                // GetAppSettingsMinValueFor. A type handled in one but not another throws only
                // when the missing method is reached.
                case VisualizationType.Rssi:
                    return "IsExportRssiPerFrequencyBandRequested";
                case VisualizationType.Noise:
                    return "IsExportNoisePerFrequencyBandRequested";
                case VisualizationType.Snr:
                    return "IsExportSnrPerFrequencyBandRequested";
                case VisualizationType.Sir:
                    return "IsExportSirPerFrequencyBandRequested";
                case VisualizationType.SecondaryRssi:
                    return "IsExportSecondaryRssiPerFrequencyBandRequested";
                case VisualizationType.AccessPointQuantity:
                    return "IsExportAccessPointQuantityPerFrequencyBandRequested";
                case VisualizationType.Band:
                    return "IsExportBandPerFrequencyBandRequested";
                case VisualizationType.Phy:
                    return "IsExportPhyPerFrequencyBandRequested";
                case VisualizationType.Download:
                    return "IsExportDownloadPerFrequencyBandRequested";
                case VisualizationType.Upload:
                    return "IsExportUploadPerFrequencyBandRequested";
                case VisualizationType.Transmit:
                    return "IsExportTransmitPerFrequencyBandRequested";
                case VisualizationType.IperfTcpDownload:
                    return "IsExportIperfTcpDownloadPerFrequencyBandRequested";
                case VisualizationType.IperfTcpUpload:
                    return "IsExportIperfTcpUploadPerFrequencyBandRequested";
                case VisualizationType.IperfUdpDownload:
                    return "IsExportIperfUdpDownloadPerFrequencyBandRequested";
                case VisualizationType.IperfUdpUpload:
                    return "IsExportIperfUdpUploadPerFrequencyBandRequested";
                case VisualizationType.IperfUdpJitter:
                    return "IsExportIperfUdpJitterPerFrequencyBandRequested";
                case VisualizationType.LowSnr:
                    return "IsExportLowSnrPerFrequencyBandRequested";
                case VisualizationType.LowRssi:
                    return "IsExportLowRssiPerFrequencyBandRequested";
                case VisualizationType.HighNoise:
                    return "IsExportHighNoisePerFrequencyBandRequested";
                case VisualizationType.LowSir:
                    return "IsExportLowSirPerFrequencyBandRequested";
                case VisualizationType.LowSecondaryRssi:
                    return "IsExportLowSecondaryRssiPerFrequencyBandRequested";
                case VisualizationType.LowDownload:
                    return "IsExportLowDownloadPerFrequencyBandRequested";
                // LowUpload is the last handled member in every method, so a member placed after
                // it in the enum reaches the default branch unless a case is added here too.
                case VisualizationType.LowUpload:
                    return "IsExportLowUploadPerFrequencyBandRequested";
                // An unmapped value throws instead of returning a name, so a caller looping over
                // all enum values stops at the first one without a case.
                default:
                    throw new ParameterException("type", type, null);
            }
        }
    }
}
