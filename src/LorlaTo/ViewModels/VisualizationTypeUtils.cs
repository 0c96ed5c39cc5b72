/*
 * Maps each heatmap visualization kind to its display label, its saved range bounds, its saved
 * data-scale mode and the names of its export flags, and maps setting property names back to a
 * kind. Every per-kind method is a switch over the same 23 enum members listed in the class's
 * array. A member left out of a switch reaches the default branch, which throws ParameterException
 * in the value-returning and setter methods and returns null or false in the name lookups. The
 * data-scale getter and setter read and write AppSettings.Default directly, and that object is the
 * only state they share. ApplyDataScaleTypeToAllVisualizations reads one kind's mode through the
 * getter and writes it to every listed kind through the setter, between BeginTransaction and
 * Commit.
 */
using BaseFramework.Exceptions;
using LorlaTo.Base.Enums;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Holds no mutable state of its own; Format and GetDataScaleType are extension methods and can
    /// be called as type.Format() on a VisualizationType value, while the other methods take the
    /// kind as an ordinary argument.
    /// </summary>
    public static class VisualizationTypeUtils
    {
        /// <summary>
        /// Lists the 23 kinds that ApplyDataScaleTypeToAllVisualizations walks, and their order is
        /// the order in which that method writes settings. A kind missing from this array is never
        /// touched by the bulk copy, even if every switch below handles it, so a new enum member
        /// needs an entry here as well as a case in each switch.
        /// </summary>
        private static readonly VisualizationType[] s_AllVisualizationTypes =
            {
                VisualizationType.Rssi,
                VisualizationType.Noise,
                VisualizationType.Snr,
                VisualizationType.Sir,
                VisualizationType.SecondaryRssi,
                VisualizationType.AccessPointQuantityCoverage,
                VisualizationType.BandCoverage,
                VisualizationType.PhyCoverage,
                VisualizationType.Download,
                VisualizationType.Upload,
                VisualizationType.Transmit,
                VisualizationType.IperfTcpDownload,
                VisualizationType.IperfTcpUpload,
                VisualizationType.IperfUdpDownload,
                VisualizationType.IperfUdpUpload,
                VisualizationType.IperfUdpJitter,
                VisualizationType.LowSnr,
                VisualizationType.LowRssi,
                VisualizationType.HighNoise,
                VisualizationType.LowSir,
                VisualizationType.LowSecondaryRssi,
                VisualizationType.LowDownload,
                VisualizationType.LowUpload
            };

        /// <summary>
        /// Returns the label for a kind by reading the matching property of the Doc resource class.
        /// No text is built here, so changing the wording means editing the resource, not this
        /// switch.
        /// </summary>
        public static string Format(this VisualizationType type)
        {
            switch (type)
            {
                case VisualizationType.Rssi:
                    return Doc.VisualizationRssi;
                case VisualizationType.Noise:
                    return Doc.VisualizationNoise;
                case VisualizationType.Snr:
                    return Doc.VisualizationSnr;
                case VisualizationType.Sir:
                    return Doc.VisualizationSir;
                case VisualizationType.SecondaryRssi:
                    return Doc.VisualizationSecondaryRssi;
                case VisualizationType.AccessPointQuantityCoverage:
                    return Doc.VisualizationAccessPointQuantityCoverage;
                case VisualizationType.BandCoverage:
                    return Doc.VisualizationBandCoverage;
                case VisualizationType.PhyCoverage:
                    return Doc.VisualizationPhyCoverage;
                case VisualizationType.Download:
                    return Doc.VisualizationDownload;
                case VisualizationType.Upload:
                    return Doc.VisualizationUpload;
                case VisualizationType.Transmit:
                    return Doc.VisualizationTransmit;
                case VisualizationType.IperfTcpDownload:
                    return Doc.VisualizationIperfTcpDownload;
                case VisualizationType.IperfTcpUpload:
                    return Doc.VisualizationIperfTcpUpload;
                case VisualizationType.IperfUdpDownload:
                    return Doc.VisualizationIperfUdpDownload;
                case VisualizationType.IperfUdpUpload:
                    return Doc.VisualizationIperfUdpUpload;
                case VisualizationType.IperfUdpJitter:
                    return Doc.VisualizationIperfUdpJitter;
                case VisualizationType.LowSnr:
                    return Doc.VisualizationLowSnr;
                case VisualizationType.LowRssi:
                    return Doc.VisualizationLowRssi;
                case VisualizationType.HighNoise:
                    return Doc.VisualizationHighNoise;
                case VisualizationType.LowSir:
                    return Doc.VisualizationLowSir;
                case VisualizationType.LowSecondaryRssi:
                    return Doc.VisualizationLowSecondaryRssi;
                case VisualizationType.LowDownload:
                    return Doc.VisualizationLowDownload;
                case VisualizationType.LowUpload:
                    return Doc.VisualizationLowUpload;
                default:
                    // Reached by any value outside the 23 handled members, for example an integer
                    // cast to VisualizationType; the exception is given the parameter name and the
                    // offending value.
                    throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// Returns the lower bound of the saved range for a kind. The 16 measured and coverage
        /// kinds return a Min setting, while the seven Low/High kinds return their Critical
        /// setting, which GetAppSettingsMaxValueFor pairs with the Acceptable setting.
        /// </summary>
        public static double GetAppSettingsMinValueFor(VisualizationType type)
        {
            switch (type)
            {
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
                case VisualizationType.AccessPointQuantityCoverage:
                    return AppSettings.Default.HeatmapAccessPointQuantityMin;
                case VisualizationType.BandCoverage:
                    return AppSettings.Default.HeatmapBandMin;
                case VisualizationType.PhyCoverage:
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
                case VisualizationType.LowSnr:
                    // From here down, the bound returned is the Critical setting. For example,
                    // LowSnr yields HeatmapLowSnrCritical here, and GetAppSettingsMaxValueFor
                    // yields HeatmapLowSnrAcceptable.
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
                default:
                    // An unknown kind throws rather than returning a default bound, so a caller
                    // never receives a range that belongs to no kind.
                    throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// Returns the upper bound of the saved range for a kind, case by case alongside
        /// GetAppSettingsMinValueFor. It uses Max settings for the measured kinds and Acceptable
        /// settings for the seven Low/High kinds.
        /// </summary>
        public static double GetAppSettingsMaxValueFor(VisualizationType type)
        {
            switch (type)
            {
                case VisualizationType.Rssi:
                    return AppSettings.Default.HeatmapRssiMax;
                case VisualizationType.Noise:
                    return AppSettings.Default.HeatmapNoiseMax;
                case VisualizationType.Snr:
                    return AppSettings.Default.HeatmapSnrMax;
                case VisualizationType.Sir:
                    return AppSettings.Default.HeatmapSirMax;
                case VisualizationType.SecondaryRssi:
                    return AppSettings.Default.HeatmapSecondaryRssiMax;
                case VisualizationType.AccessPointQuantityCoverage:
                    // For the three coverage kinds this returns the same Min setting that
                    // GetAppSettingsMinValueFor returns, so both bounds read one value for them.
                    // GetVisualizationTypeForRangeMinMaxPropertyName likewise lists only their Min
                    // names.
                    return AppSettings.Default.HeatmapAccessPointQuantityMin;
                case VisualizationType.BandCoverage:
                    return AppSettings.Default.HeatmapBandMin;
                case VisualizationType.PhyCoverage:
                    return AppSettings.Default.HeatmapPhyMin;
                case VisualizationType.Download:
                    return AppSettings.Default.HeatmapDownloadMax;
                case VisualizationType.Upload:
                    return AppSettings.Default.HeatmapUploadMax;
                case VisualizationType.Transmit:
                    return AppSettings.Default.HeatmapTransmitMax;
                case VisualizationType.IperfTcpDownload:
                    return AppSettings.Default.HeatmapIperfTcpDownloadMax;
                case VisualizationType.IperfTcpUpload:
                    return AppSettings.Default.HeatmapIperfTcpUploadMax;
                case VisualizationType.IperfUdpDownload:
                    return AppSettings.Default.HeatmapIperfUdpDownloadMax;
                case VisualizationType.IperfUdpUpload:
                    return AppSettings.Default.HeatmapIperfUdpUploadMax;
                case VisualizationType.IperfUdpJitter:
                    return AppSettings.Default.HeatmapIperfUdpJitterMax;
                case VisualizationType.LowSnr:
                    // Acceptable side of each Low/High pair. Whether this value is numerically
                    // above or below the Critical value depends on the saved settings, not on this
                    // code.
                    return AppSettings.Default.HeatmapLowSnrAcceptable;
                case VisualizationType.LowRssi:
                    return AppSettings.Default.HeatmapLowRssiAcceptable;
                case VisualizationType.HighNoise:
                    return AppSettings.Default.HeatmapHighNoiseAcceptable;
                case VisualizationType.LowSir:
                    return AppSettings.Default.HeatmapLowSirAcceptable;
                case VisualizationType.LowSecondaryRssi:
                    return AppSettings.Default.HeatmapLowSecondaryRssiAcceptable;
                case VisualizationType.LowDownload:
                    return AppSettings.Default.HeatmapLowDownloadAcceptable;
                case VisualizationType.LowUpload:
                    return AppSettings.Default.HeatmapLowUploadAcceptable;
                default:
                    // Same failure as the min getter, so asking for either bound of an unknown
                    // kind throws.
                    throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// Reads the saved data-scale mode for a kind from that kind's own ...Current setting. Each
        /// kind keeps an independent setting until ApplyDataScaleTypeToAllVisualizations overwrites
        /// them in bulk.
        /// </summary>
        public static HeatmapDataScaleType GetDataScaleType(this VisualizationType type)
        {
            switch (type)
            {
                case VisualizationType.Rssi:
                    return AppSettings.Default.HeatmapDataScaleTypeRssiCurrent;
                case VisualizationType.Noise:
                    return AppSettings.Default.HeatmapDataScaleTypeNoiseCurrent;
                case VisualizationType.Snr:
                    return AppSettings.Default.HeatmapDataScaleTypeSnrCurrent;
                case VisualizationType.Sir:
                    return AppSettings.Default.HeatmapDataScaleTypeSirCurrent;
                case VisualizationType.SecondaryRssi:
                    return AppSettings.Default.HeatmapDataScaleTypeSecondaryRssiCurrent;
                case VisualizationType.AccessPointQuantityCoverage:
                    return AppSettings.Default.HeatmapDataScaleTypeAccessPointQuantityCurrent;
                case VisualizationType.BandCoverage:
                    return AppSettings.Default.HeatmapDataScaleTypeBandCurrent;
                case VisualizationType.PhyCoverage:
                    return AppSettings.Default.HeatmapDataScaleTypePhyCurrent;
                case VisualizationType.Download:
                    return AppSettings.Default.HeatmapDataScaleTypeDownloadCurrent;
                case VisualizationType.Upload:
                    return AppSettings.Default.HeatmapDataScaleTypeUploadCurrent;
                case VisualizationType.Transmit:
                    return AppSettings.Default.HeatmapDataScaleTypeTransmitCurrent;
                case VisualizationType.IperfTcpDownload:
                    return AppSettings.Default.HeatmapDataScaleTypeIperfTcpDownloadCurrent;
                case VisualizationType.IperfTcpUpload:
                    return AppSettings.Default.HeatmapDataScaleTypeIperfTcpUploadCurrent;
                case VisualizationType.IperfUdpDownload:
                    return AppSettings.Default.HeatmapDataScaleTypeIperfUdpDownloadCurrent;
                case VisualizationType.IperfUdpUpload:
                    return AppSettings.Default.HeatmapDataScaleTypeIperfUdpUploadCurrent;
                case VisualizationType.IperfUdpJitter:
                    return AppSettings.Default.HeatmapDataScaleTypeIperfUdpJitterCurrent;
                case VisualizationType.LowSnr:
                    return AppSettings.Default.HeatmapDataScaleTypeLowSnrCurrent;
                case VisualizationType.LowRssi:
                    return AppSettings.Default.HeatmapDataScaleTypeLowRssiCurrent;
                case VisualizationType.HighNoise:
                    return AppSettings.Default.HeatmapDataScaleTypeHighNoiseCurrent;
                case VisualizationType.LowSir:
                    return AppSettings.Default.HeatmapDataScaleTypeLowSirCurrent;
                case VisualizationType.LowSecondaryRssi:
                    return AppSettings.Default.HeatmapDataScaleTypeLowSecondaryRssiCurrent;
                case VisualizationType.LowDownload:
                    return AppSettings.Default.HeatmapDataScaleTypeLowDownloadCurrent;
                case VisualizationType.LowUpload:
                    return AppSettings.Default.HeatmapDataScaleTypeLowUploadCurrent;
                default:
                    // GetDataScaleTypeCurrentValue and ApplyDataScaleTypeToAllVisualizations call
                    // this getter, and GetIsActualDescriptionVisible does when its first check
                    // passes, so an unknown kind makes them throw from here.
                    throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// Writes a data-scale mode into the kind's ...Current setting, the same property
        /// GetDataScaleType reads. Calling GetDataScaleType for that kind afterwards returns the
        /// new value. Nothing here begins or commits a transaction on AppSettings.
        /// </summary>
        public static void SetDataScaleType(VisualizationType type, HeatmapDataScaleType value)
        {
            switch (type)
            {
                case VisualizationType.Rssi:
                    AppSettings.Default.HeatmapDataScaleTypeRssiCurrent = value;
                    break;
                case VisualizationType.Noise:
                    AppSettings.Default.HeatmapDataScaleTypeNoiseCurrent = value;
                    break;
                case VisualizationType.Snr:
                    AppSettings.Default.HeatmapDataScaleTypeSnrCurrent = value;
                    break;
                case VisualizationType.Sir:
                    AppSettings.Default.HeatmapDataScaleTypeSirCurrent = value;
                    break;
                case VisualizationType.SecondaryRssi:
                    AppSettings.Default.HeatmapDataScaleTypeSecondaryRssiCurrent = value;
                    break;
                case VisualizationType.AccessPointQuantityCoverage:
                    AppSettings.Default.HeatmapDataScaleTypeAccessPointQuantityCurrent = value;
                    break;
                case VisualizationType.BandCoverage:
                    AppSettings.Default.HeatmapDataScaleTypeBandCurrent = value;
                    break;
                case VisualizationType.PhyCoverage:
                    AppSettings.Default.HeatmapDataScaleTypePhyCurrent = value;
                    break;
                case VisualizationType.Download:
                    AppSettings.Default.HeatmapDataScaleTypeDownloadCurrent = value;
                    break;
                case VisualizationType.Upload:
                    AppSettings.Default.HeatmapDataScaleTypeUploadCurrent = value;
                    break;
                case VisualizationType.Transmit:
                    AppSettings.Default.HeatmapDataScaleTypeTransmitCurrent = value;
                    break;
                case VisualizationType.IperfTcpDownload:
                    AppSettings.Default.HeatmapDataScaleTypeIperfTcpDownloadCurrent = value;
                    break;
                case VisualizationType.IperfTcpUpload:
                    AppSettings.Default.HeatmapDataScaleTypeIperfTcpUploadCurrent = value;
                    break;
                case VisualizationType.IperfUdpDownload:
                    AppSettings.Default.HeatmapDataScaleTypeIperfUdpDownloadCurrent = value;
                    break;
                case VisualizationType.IperfUdpUpload:
                    AppSettings.Default.HeatmapDataScaleTypeIperfUdpUploadCurrent = value;
                    break;
                case VisualizationType.IperfUdpJitter:
                    AppSettings.Default.HeatmapDataScaleTypeIperfUdpJitterCurrent = value;
                    break;
                case VisualizationType.LowSnr:
                    AppSettings.Default.HeatmapDataScaleTypeLowSnrCurrent = value;
                    break;
                case VisualizationType.LowRssi:
                    AppSettings.Default.HeatmapDataScaleTypeLowRssiCurrent = value;
                    break;
                case VisualizationType.HighNoise:
                    AppSettings.Default.HeatmapDataScaleTypeHighNoiseCurrent = value;
                    break;
                case VisualizationType.LowSir:
                    AppSettings.Default.HeatmapDataScaleTypeLowSirCurrent = value;
                    break;
                case VisualizationType.LowSecondaryRssi:
                    AppSettings.Default.HeatmapDataScaleTypeLowSecondaryRssiCurrent = value;
                    break;
                case VisualizationType.LowDownload:
                    AppSettings.Default.HeatmapDataScaleTypeLowDownloadCurrent = value;
                    break;
                case VisualizationType.LowUpload:
                    AppSettings.Default.HeatmapDataScaleTypeLowUploadCurrent = value;
                    break;
                default:
                    // As with the getters, an unknown kind throws, and no setting has been changed
                    // before the throw.
                    throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// Copies one kind's data-scale mode onto every kind in the array. The source kind is in
        /// the array too, so it is rewritten with its own value whenever it passes the filter.
        /// </summary>
        public static void ApplyDataScaleTypeToAllVisualizations(VisualizationType source)
        {
            // Read once before the loop, so writing the source's own setting during the loop
            // cannot change the value being copied to the kinds after it.
            HeatmapDataScaleType value = GetDataScaleType(source);
            // The loop's writes sit between BeginTransaction and Commit on AppSettings.Default.
            // Every member of the array has a case in SetDataScaleType, so no write in the loop
            // reaches its throwing default.
            AppSettings.Default.BeginTransaction();
            foreach (VisualizationType type in s_AllVisualizationTypes)
            {
                // Actual is copied only to kinds whose painter shows the actual-parameters button;
                // any other mode is copied to every kind. For example, copying Actual from Rssi
                // leaves a kind's setting unchanged when
                // BasePainter.GetIsActualParametersButtonVisible returns false for it, while
                // copying Custom writes Custom to all 23.
                if (value != HeatmapDataScaleType.Actual ||
                    BasePainter.GetIsActualParametersButtonVisible(type))
                {
                    SetDataScaleType(type, value);
                }
            }
            // Commit is reached even when nothing was written, for example when Actual is copied
            // and no kind shows the button.
            AppSettings.Default.Commit();
        }

        /// <summary>
        /// True exactly when the name is one of the 23 ...Current data-scale setting names. Null,
        /// or any other string including a differently cased one, gives false, because the string
        /// switch below is ordinal and sends null to its default.
        /// </summary>
        public static bool IsDataScaleTypePropertyName(string propertyName)
        {
            // Delegates to the lookup below instead of keeping a second list of names, so the two
            // cannot disagree.
            return GetVisualizationTypeForDataScaleTypePropertyName(propertyName) != null;
        }

        /// <summary>
        /// Reverse of GetDataScaleType: maps a setting property name to the kind that owns it. The
        /// literals match the property names read in GetDataScaleType, so if one of those settings
        /// is renamed without changing its literal here, the lookup returns null for it.
        /// </summary>
        public static VisualizationType? GetVisualizationTypeForDataScaleTypePropertyName(string propertyName)
        {
            switch (propertyName)
            {
                case "HeatmapDataScaleTypeRssiCurrent":
                    return VisualizationType.Rssi;
                case "HeatmapDataScaleTypeNoiseCurrent":
                    return VisualizationType.Noise;
                case "HeatmapDataScaleTypeSnrCurrent":
                    return VisualizationType.Snr;
                case "HeatmapDataScaleTypeSirCurrent":
                    return VisualizationType.Sir;
                case "HeatmapDataScaleTypeSecondaryRssiCurrent":
                    return VisualizationType.SecondaryRssi;
                case "HeatmapDataScaleTypeAccessPointQuantityCurrent":
                    // The coverage kinds use setting names without the word Coverage, so the names
                    // do not follow the enum member names one to one.
                    return VisualizationType.AccessPointQuantityCoverage;
                case "HeatmapDataScaleTypeBandCurrent":
                    return VisualizationType.BandCoverage;
                case "HeatmapDataScaleTypePhyCurrent":
                    return VisualizationType.PhyCoverage;
                case "HeatmapDataScaleTypeDownloadCurrent":
                    return VisualizationType.Download;
                case "HeatmapDataScaleTypeUploadCurrent":
                    return VisualizationType.Upload;
                case "HeatmapDataScaleTypeTransmitCurrent":
                    return VisualizationType.Transmit;
                case "HeatmapDataScaleTypeIperfTcpDownloadCurrent":
                    return VisualizationType.IperfTcpDownload;
                case "HeatmapDataScaleTypeIperfTcpUploadCurrent":
                    return VisualizationType.IperfTcpUpload;
                case "HeatmapDataScaleTypeIperfUdpDownloadCurrent":
                    return VisualizationType.IperfUdpDownload;
                case "HeatmapDataScaleTypeIperfUdpUploadCurrent":
                    return VisualizationType.IperfUdpUpload;
                case "HeatmapDataScaleTypeIperfUdpJitterCurrent":
                    return VisualizationType.IperfUdpJitter;
                case "HeatmapDataScaleTypeLowSnrCurrent":
                    return VisualizationType.LowSnr;
                case "HeatmapDataScaleTypeLowRssiCurrent":
                    return VisualizationType.LowRssi;
                case "HeatmapDataScaleTypeHighNoiseCurrent":
                    return VisualizationType.HighNoise;
                case "HeatmapDataScaleTypeLowSirCurrent":
                    return VisualizationType.LowSir;
                case "HeatmapDataScaleTypeLowSecondaryRssiCurrent":
                    return VisualizationType.LowSecondaryRssi;
                case "HeatmapDataScaleTypeLowDownloadCurrent":
                    return VisualizationType.LowDownload;
                case "HeatmapDataScaleTypeLowUploadCurrent":
                    return VisualizationType.LowUpload;
                default:
                    // Returns null rather than throwing, so callers can pass any property name and
                    // test the result.
                    return null;
            }
        }

        /// <summary>
        /// Maps a range-bound setting name to its kind. Both bounds of a pair map to the same kind,
        /// so the result tells which kind changed but not which bound.
        /// </summary>
        public static VisualizationType? GetVisualizationTypeForRangeMinMaxPropertyName(string propertyName)
        {
            switch (propertyName)
            {
                case "HeatmapRssiMin":
                case "HeatmapRssiMax":
                    return VisualizationType.Rssi;
                case "HeatmapNoiseMin":
                case "HeatmapNoiseMax":
                    return VisualizationType.Noise;
                case "HeatmapSnrMin":
                case "HeatmapSnrMax":
                    return VisualizationType.Snr;
                case "HeatmapSirMin":
                case "HeatmapSirMax":
                    return VisualizationType.Sir;
                case "HeatmapSecondaryRssiMin":
                case "HeatmapSecondaryRssiMax":
                    return VisualizationType.SecondaryRssi;
                // Only Min names are listed for the three coverage kinds, matching
                // GetAppSettingsMaxValueFor, which also reads their Min settings. Any other name
                // for these kinds falls through to null.
                case "HeatmapAccessPointQuantityMin":
                    return VisualizationType.AccessPointQuantityCoverage;
                case "HeatmapBandMin":
                    return VisualizationType.BandCoverage;
                case "HeatmapPhyMin":
                    return VisualizationType.PhyCoverage;
                case "HeatmapDownloadMin":
                case "HeatmapDownloadMax":
                    return VisualizationType.Download;
                case "HeatmapUploadMin":
                case "HeatmapUploadMax":
                    return VisualizationType.Upload;
                case "HeatmapTransmitMin":
                case "HeatmapTransmitMax":
                    return VisualizationType.Transmit;
                case "HeatmapIperfTcpDownloadMin":
                case "HeatmapIperfTcpDownloadMax":
                    return VisualizationType.IperfTcpDownload;
                case "HeatmapIperfTcpUploadMin":
                case "HeatmapIperfTcpUploadMax":
                    return VisualizationType.IperfTcpUpload;
                case "HeatmapIperfUdpDownloadMin":
                case "HeatmapIperfUdpDownloadMax":
                    return VisualizationType.IperfUdpDownload;
                case "HeatmapIperfUdpUploadMin":
                case "HeatmapIperfUdpUploadMax":
                    return VisualizationType.IperfUdpUpload;
                case "HeatmapIperfUdpJitterMin":
                case "HeatmapIperfUdpJitterMax":
                    return VisualizationType.IperfUdpJitter;
                // For the Low/High kinds the pair is Acceptable and Critical, the same two
                // settings the min and max getters read. The order of the two labels inside a case
                // group does not matter.
                case "HeatmapLowSnrAcceptable":
                case "HeatmapLowSnrCritical":
                    return VisualizationType.LowSnr;
                case "HeatmapLowRssiAcceptable":
                case "HeatmapLowRssiCritical":
                    return VisualizationType.LowRssi;
                case "HeatmapHighNoiseAcceptable":
                case "HeatmapHighNoiseCritical":
                    return VisualizationType.HighNoise;
                case "HeatmapLowSirAcceptable":
                case "HeatmapLowSirCritical":
                    return VisualizationType.LowSir;
                case "HeatmapLowSecondaryRssiCritical":
                case "HeatmapLowSecondaryRssiAcceptable":
                    return VisualizationType.LowSecondaryRssi;
                case "HeatmapLowDownloadCritical":
                case "HeatmapLowDownloadAcceptable":
                    return VisualizationType.LowDownload;
                case "HeatmapLowUploadAcceptable":
                case "HeatmapLowUploadCritical":
                    return VisualizationType.LowUpload;
                default:
                    // Any name that is not a range-bound setting, null included, returns null.
                    return null;
            }
        }

        /// <summary>
        /// Turns the kind's saved data-scale mode into the label of the matching menu item.
        /// </summary>
        public static string GetDataScaleTypeCurrentValue(VisualizationType type)
        {
            // Reads the mode through GetDataScaleType, so an unknown kind throws here before any
            // label is chosen.
            switch (GetDataScaleType(type))
            {
                case HeatmapDataScaleType.Actual:
                    return Doc.MenuItem_DataScaleActual;
                case HeatmapDataScaleType.Custom:
                    return Doc.MenuItem_DataScaleCustom;
                default:
                    // Every mode other than Actual and Custom falls here. A further
                    // HeatmapDataScaleType member would therefore show the Default label without
                    // any error.
                    return Doc.MenuItem_DataScaleDefault;
            }
        }

        /// <summary>
        /// Delegates to BasePainter.GetIsActualParametersButtonVisible, the same check
        /// ApplyDataScaleTypeToAllVisualizations uses to decide whether Actual may be copied to a
        /// kind, so the menu option and the bulk copy agree.
        /// </summary>
        public static bool GetIsActualDataScaleOptionVisible(VisualizationType type)
        {
            return BasePainter.GetIsActualParametersButtonVisible(type);
        }

        /// <summary>
        /// True for the 13 measured kinds listed. The three coverage kinds and the seven Low/High
        /// kinds return false, as does any value outside the enum, since this default branch
        /// returns instead of throwing.
        /// </summary>
        public static bool GetIsHideBelowMinimumVisible(VisualizationType type)
        {
            switch (type)
            {
                case VisualizationType.Rssi:
                case VisualizationType.Noise:
                case VisualizationType.Snr:
                case VisualizationType.Sir:
                case VisualizationType.SecondaryRssi:
                case VisualizationType.Download:
                case VisualizationType.Upload:
                case VisualizationType.Transmit:
                case VisualizationType.IperfTcpDownload:
                case VisualizationType.IperfTcpUpload:
                case VisualizationType.IperfUdpDownload:
                case VisualizationType.IperfUdpUpload:
                case VisualizationType.IperfUdpJitter:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True only when the Actual option is available for the kind and Actual is its saved mode.
        /// Because &amp;&amp; stops at the first false operand, the mode is not read when the
        /// option is hidden.
        /// </summary>
        public static bool GetIsActualDescriptionVisible(VisualizationType type)
        {
            return GetIsActualDataScaleOptionVisible(type) && GetDataScaleType(type) == HeatmapDataScaleType.Actual;
        }

        /// <summary>
        /// Returns the name of the checked-for-export flag for a kind, built as IsExport, then a
        /// kind part, then Checked. The coverage kinds use AccessPointQuantity, Band and Phy as the
        /// kind part, as the data-scale setting names do.
        /// </summary>
        public static string GetIsCheckedParameterNameFor(VisualizationType type)
        {
            switch (type)
            {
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
                case VisualizationType.AccessPointQuantityCoverage:
                    return "IsExportAccessPointQuantityChecked";
                case VisualizationType.BandCoverage:
                    return "IsExportBandChecked";
                case VisualizationType.PhyCoverage:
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
                default:
                    // Unlike the name lookups above, an unknown kind throws here instead of
                    // returning null.
                    throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// Uses the same kind parts as GetIsCheckedParameterNameFor, with PerAccessPointRequested
        /// as the suffix. For every kind, the three export names share the prefix IsExport followed
        /// by the same kind part.
        /// </summary>
        public static string GetIsPerAccessPointRequestedParameterNameFor(VisualizationType type)
        {
            switch (type)
            {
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
                case VisualizationType.AccessPointQuantityCoverage:
                    return "IsExportAccessPointQuantityPerAccessPointRequested";
                case VisualizationType.BandCoverage:
                    return "IsExportBandPerAccessPointRequested";
                case VisualizationType.PhyCoverage:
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
                default:
                    // Same failure as the other export-name methods, so all three reject the same
                    // set of values.
                    throw new ParameterException("type", type);
            }
        }

        /// <summary>
        /// Third export name per kind, with PerFrequencyBandRequested as the suffix; as with the
        /// other two methods, each of the 23 kinds gets its own literal.
        /// </summary>
        public static string GetIsPerFrequencyBandRequestedParameterNameFor(VisualizationType type)
        {
            switch (type)
            {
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
                case VisualizationType.AccessPointQuantityCoverage:
                    return "IsExportAccessPointQuantityPerFrequencyBandRequested";
                case VisualizationType.BandCoverage:
                    return "IsExportBandPerFrequencyBandRequested";
                case VisualizationType.PhyCoverage:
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
                case VisualizationType.LowUpload:
                    return "IsExportLowUploadPerFrequencyBandRequested";
                default:
                    // Throws for any value outside the 23 members, as the other two export-name
                    // methods do.
                    throw new ParameterException("type", type);
            }
        }
    }
}
