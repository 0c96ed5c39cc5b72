/*
 * Turns settings and snapshots into heatmap images and display strings. The current visualization
 * type is stored as an int in Settings.Default. GetHeatmapImage pairs that type, or an explicit
 * one, with a set of Mac keys and builds a parameter object from Settings.Default thresholds, then
 * hands it to Painter.RenderHeatmapImage. The two formatting methods read the same current type,
 * so a value and its unit label always match the same mode. A single instance is shared through
 * the lazily created Default property.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;

using LorlaTo.App.Components;
using LorlaTo.Core.Data;
using LorlaTo.Core.Exceptions;
using LorlaTo.Localization;
using LorlaTo.Properties;

namespace LorlaTo.Core.Survey
{
    public class HeatmapManagement
    {
        #region Static fields and constants

        private static readonly object s_InitSyncRoot = new object();

        /// <summary>
        /// Starts as null and is filled once by the Default getter under s_InitSyncRoot.
        /// </summary>
        private static HeatmapManagement s_Default;

        #endregion

        #region Properties

        /// <summary>
        /// Uses double-checked locking: the unlocked null test skips the lock once the instance
        /// exists, and the second test inside the lock stops two threads that both passed the first
        /// test from creating two instances. If the constructor throws, the error is logged and
        /// null is returned, and the next call tries again.
        /// </summary>
        public static HeatmapManagement Default
        {
            get
            {
                if (s_Default == null)
                {
                    try
                    {
                        Monitor.Enter(s_InitSyncRoot);
                        if (s_Default == null)
                        {
                            s_Default = new HeatmapManagement();
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.Log(ImportanceType.Error, e);
                    }
                    finally
                    {
                        Monitor.Exit(s_InitSyncRoot);
                    }
                }

                return s_Default;
            }
        }

        /// <summary>
        /// Reads the int stored in settings and casts it back to the enum. The setter rejects
        /// undefined values with PropertyAssignmentException. It writes and saves settings only
        /// when the value actually changes, so assigning the same type twice causes no disk write.
        /// </summary>
        public VisualizationType VisualizationTypeCurrent
        {
            get
            {
                return (VisualizationType) Settings.Default.Visualization;
            }
            set
            {
                if (!Enum.IsDefined(typeof(VisualizationType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(VisualizationTypeCurrent));
                }

                if (Settings.Default.Visualization != (int) value)
                {
                    Settings.Default.Visualization = (int) value;
                    Settings.Default.Save();
                }
            }
        }

        #endregion

        #region Heatmap management

        /// <summary>
        /// Renders with the current visualization type and the snapshot's own SelectedBssids as
        /// keys. It passes 2 as the scale argument, and the overload below uses the same value.
        /// </summary>
        public Image GetHeatmapImage(Snapshot snapshot)
        {
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            int heatmapScale = 2;
            return Painter.RenderHeatmapImage(snapshot.MapSize, snapshot, GetVisualizationParameters(VisualizationTypeCurrent, snapshot.SelectedBssids), heatmapScale);
        }

        /// <summary>
        /// Renders with an explicit type and key set instead of the stored ones. An empty key set
        /// passes the checks and is forwarded unchanged.
        /// </summary>
        public Image GetHeatmapImage(Snapshot snapshot, VisualizationType type, IEnumerable<Mac> keys)
        {
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            if (!Enum.IsDefined(typeof(VisualizationType), type))
            {
                throw new ParameterException(nameof(type), type);
            }

            if (keys == null)
            {
                throw new ParameterException(nameof(keys), keys);
            }

            int heatmapScale = 2;
            return Painter.RenderHeatmapImage(snapshot.MapSize, snapshot, GetVisualizationParameters(type, keys), heatmapScale);
        }

        #endregion

        #region Heatmap details management

        /// <summary>
        /// Maps a visualization type to one of three parameter shapes. Range types get a min, a max
        /// and a final step-like value. Coverage types get a single RSSI threshold. Troubleshooting
        /// types get a critical and an acceptable threshold. All of them carry the grayed-out
        /// background setting. The checks repeat those of the public overload because the first
        /// GetHeatmapImage calls this without validating the stored type.
        /// </summary>
        private VisualizationParameters GetVisualizationParameters(VisualizationType type, IEnumerable<Mac> keys)
        {
            if (!Enum.IsDefined(typeof(VisualizationType), type))
            {
                throw new ParameterException(nameof(type), type);
            }

            if (keys == null)
            {
                throw new ParameterException(nameof(keys), keys);
            }

            switch (type)
            {
                // For signal and SIR, the settings' min and max are passed as they are, and the
                // last argument is fixed at 1.
                case VisualizationType.Signal:
                    return new RangeVisualizationParameters(type, keys,
                                                             Settings.Default.IsBgGrayedOut,
                                                             Settings.Default.VisualRssiMin,
                                                             Settings.Default.VisualRssiMax,
                                                             1);
                case VisualizationType.SignalToInterferenceRatio:
                    return new RangeVisualizationParameters(type, keys,
                                                             Settings.Default.IsBgGrayedOut,
                                                             Settings.Default.VisualSirMin,
                                                             Settings.Default.VisualSirMax,
                                                             1);
                // Download, upload and transmit settings are divided by 1,000,000 to match the
                // Mbps label used in GetFormattedDefaultValue. The last argument is the span
                // divided by 100,000,000, which is one hundredth of the span in those units. For
                // example, min 0 and max 200,000,000 give 0, 200 and 2.
                case VisualizationType.HttpsDownload:
                    return new RangeVisualizationParameters(type, keys,
                                                             Settings.Default.IsBgGrayedOut,
                                                             Settings.Default.VisualDownloadMin / 1000000,
                                                             Settings.Default.VisualDownloadMax / 1000000,
                                                             (Settings.Default.VisualDownloadMax - Settings.Default.VisualDownloadMin) / 100000000);
                case VisualizationType.HttpsUpload:
                    return new RangeVisualizationParameters(type, keys,
                                                             Settings.Default.IsBgGrayedOut,
                                                             Settings.Default.VisualUploadMin / 1000000,
                                                             Settings.Default.VisualUploadMax / 1000000,
                                                             (Settings.Default.VisualUploadMax - Settings.Default.VisualUploadMin) / 100000000);
                case VisualizationType.WirelessTransmitRate:
                    return new RangeVisualizationParameters(type, keys,
                                                             Settings.Default.IsBgGrayedOut,
                                                             Settings.Default.VisualTransmitRateMin / 1000000,
                                                             Settings.Default.VisualTransmitRateMax / 1000000,
                                                             (Settings.Default.VisualTransmitRateMax - Settings.Default.VisualTransmitRateMin) / 100000000);
                case VisualizationType.AccessPointCoverage:
                    return new CoverageVisualizationParameters(type, keys,
                                                                Settings.Default.IsBgGrayedOut,
                                                                Settings.Default.AccessPointCoverageRssi);
                case VisualizationType.BandCoverage:
                    return new CoverageVisualizationParameters(type, keys,
                                                                Settings.Default.IsBgGrayedOut,
                                                                Settings.Default.BandCoverageRssi);
                case VisualizationType.PhyModeCoverage:
                    return new CoverageVisualizationParameters(type, keys,
                                                                Settings.Default.IsBgGrayedOut,
                                                                Settings.Default.PhyModeCoverageRssi);
                case VisualizationType.LowSignal:
                    return new TroubleshootingVisualizationParameters(type, keys,
                                                                       Settings.Default.IsBgGrayedOut,
                                                                       Settings.Default.VisualRssiCritical,
                                                                       Settings.Default.VisualRssiAcceptable);
                case VisualizationType.OverlappingChannels:
                    return new TroubleshootingVisualizationParameters(type, keys,
                                                                       Settings.Default.IsBgGrayedOut,
                                                                       Settings.Default.VisualSirCritical,
                                                                       Settings.Default.VisualSirAcceptable);
                // Only the HTTPS troubleshooting thresholds are scaled by 1,000,000. The signal
                // and SIR thresholds above are passed unscaled.
                case VisualizationType.LowHttpsDownload:
                    return new TroubleshootingVisualizationParameters(type, keys,
                                                                       Settings.Default.IsBgGrayedOut,
                                                                       Settings.Default.VisualDownloadCritical / 1000000,
                                                                       Settings.Default.VisualDownloadAcceptable / 1000000);
                case VisualizationType.LowHttpsUpload:
                    return new TroubleshootingVisualizationParameters(type, keys,
                                                                       Settings.Default.IsBgGrayedOut,
                                                                       Settings.Default.VisualUploadCritical / 1000000,
                                                                       Settings.Default.VisualUploadAcceptable / 1000000);
                // Any defined type without a case above ends up here and throws RuntimeException.
                default:
                    throw new RuntimeException("An error occurred.");
            }
        }

        /// <summary>
        /// Formats the value of the network that matches the current visualization type. An Rssi or
        /// Sir of exactly -96, or a zero rate, is shown as "-". Otherwise signal values use no
        /// decimals, and rates are divided by 1,000,000 and shown with two decimals: 54,000,000
        /// becomes "54.00". Formatting follows the current culture, so the decimal separator can
        /// differ.
        /// </summary>
        public string GetFormattedCurrentValue(AccessPointSnapshot network)
        {
            if (network == null)
            {
                throw new ParameterException(nameof(network), network);
            }

            string result;
            switch (VisualizationTypeCurrent)
            {
                case VisualizationType.Signal:
                    result = network.Rssi == -96 ? "-" : network.Rssi.ToString("F0");
                    break;
                case VisualizationType.SignalToInterferenceRatio:
                case VisualizationType.OverlappingChannels:
                    result = network.Sir == -96 ? "-" : network.Sir.ToString("F0");
                    break;
                case VisualizationType.HttpsDownload:
                case VisualizationType.LowHttpsDownload:
                    result = network.HttpDownloadBitsPerSec == 0 ? "-" : (network.HttpDownloadBitsPerSec / 1000000).ToString("F2");
                    break;
                case VisualizationType.HttpsUpload:
                case VisualizationType.LowHttpsUpload:
                    result = network.HttpUploadBitsPerSec == 0 ? "-" : (network.HttpUploadBitsPerSec / 1000000).ToString("F2");
                    break;
                case VisualizationType.WirelessTransmitRate:
                    result = network.TransmitRateBitsPerSec == 0 ? "-" : (network.TransmitRateBitsPerSec / 1000000).ToString("F2");
                    break;
                // LowSignal and the three coverage types have no case of their own, so they land
                // here and show RSSI.
                default:
                    result = network.Rssi == -96 ? "-" : network.Rssi.ToString("F0");
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns the localized unit label that matches the value GetFormattedCurrentValue shows
        /// for the same type: dBm for signal and coverage, dB for SIR, Mbps for rates. Unlisted
        /// types fall back to dBm.
        /// </summary>
        public string GetFormattedDefaultValue()
        {
            string result;
            switch (VisualizationTypeCurrent)
            {
                case VisualizationType.Signal:
                case VisualizationType.LowSignal:
                case VisualizationType.AccessPointCoverage:
                case VisualizationType.BandCoverage:
                case VisualizationType.PhyModeCoverage:
                    result = Lang.GLOB_DBM;
                    break;
                case VisualizationType.SignalToInterferenceRatio:
                case VisualizationType.OverlappingChannels:
                    result = Lang.GLOB_DB;
                    break;
                case VisualizationType.HttpsDownload:
                case VisualizationType.HttpsUpload:
                case VisualizationType.WirelessTransmitRate:
                case VisualizationType.LowHttpsDownload:
                case VisualizationType.LowHttpsUpload:
                    result = Lang.GLOB_MBPS;
                    break;
                default:
                    result = Lang.GLOB_DBM;
                    break;
            }

            return result;
        }

        #endregion
    }
}
