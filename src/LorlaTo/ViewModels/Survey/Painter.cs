using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BaseFramework.Controls;
using BaseFramework.Exceptions;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Configuration;
using LorlaTo.Controls;
using LorlaTo.Controls.Survey;
using LorlaTo.Core;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Models;
using LorlaTo.Core.Heatmaps.Render;
using LorlaTo.Core.Heatmaps.Shapes;
using LorlaTo.Core.Scan;
using LorlaTo.Resources.Strings;

using Point = System.Windows.Point;
using Color = System.Windows.Media.Color;
using Segment = LorlaTo.Core.Heatmaps.Shapes.Segment;

namespace LorlaTo.ViewModels.Survey
{
    /// <summary>
    /// Static class with a single responsibility to create UIElements for drawing double-color heat-map.
    /// </summary>
    public static class Painter
    {
        /// <summary>
        /// Creates heat-map options from application settings.
        /// </summary>
        /// <param name="displaySettings">Current display settings.</param>
        /// <returns>Heat-map options.</returns>
        public static HeatmapOptions CreateHeatmapOptions(ISurveyDisplaySettings displaySettings)
        {
            // Display settings are required. All other values come from the application settings
            // default instance.
            if (displaySettings == null)
            {
                throw new ParameterException(nameof(displaySettings), displaySettings);
            }

            // Triangulation and isolines are enabled only in developer builds, whatever the stored
            // settings say.
            AppSettings appSettings = AppSettings.Default;
            // For AccessPointQuantity, Band and Phy, Convert.ToInt32 of the comparison yields 1
            // when the stored minimum equals the lowest possible RSSI value and 0 otherwise. So a
            // minimum sitting exactly on that floor is raised by 0.01 (floor m becomes m + 0.01),
            // and any other minimum is passed through unchanged. The coverage types take only this
            // single threshold, while every range type also gets a maximum and the same step count
            // of 100.
            return new HeatmapOptions
            {
                Rssi = new RangeVisualizationParameters(
                    appSettings.HeatmapRssiMin,
                    appSettings.HeatmapRssiMax, 100),
                Noise = new RangeVisualizationParameters(
                    appSettings.HeatmapNoiseMin,
                    appSettings.HeatmapNoiseMax, 100),
                Snr = new RangeVisualizationParameters(
                    appSettings.HeatmapSnrMin,
                    appSettings.HeatmapSnrMax, 100),
                Sir = new RangeVisualizationParameters(
                    appSettings.HeatmapSirMin,
                    appSettings.HeatmapSirMax, 100),
                SecondaryRssi = new RangeVisualizationParameters(
                    appSettings.HeatmapSecondaryRssiMin,
                    appSettings.HeatmapSecondaryRssiMax, 100),
                AccessPointQuantity = new CoverageVisualizationParameters(
                    appSettings.HeatmapAccessPointQuantityMin + 0.01 * Convert.ToInt32(
                        appSettings.HeatmapAccessPointQuantityMin ==
                        AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi))),
                Band = new CoverageVisualizationParameters(
                    appSettings.HeatmapBandMin + 0.01 * Convert.ToInt32(
                        appSettings.HeatmapBandMin ==
                        AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi))),
                Phy = new CoverageVisualizationParameters(
                    appSettings.HeatmapPhyMin + 0.01 * Convert.ToInt32(
                        appSettings.HeatmapPhyMin == AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi))),
                Download = new RangeVisualizationParameters(
                    appSettings.HeatmapDownloadMin,
                    appSettings.HeatmapDownloadMax, 100),
                Upload = new RangeVisualizationParameters(
                    appSettings.HeatmapUploadMin,
                    appSettings.HeatmapUploadMax, 100),
                Transmit = new RangeVisualizationParameters(
                    appSettings.HeatmapTransmitMin,
                    appSettings.HeatmapTransmitMax, 100),
                IperfTcpDownload = new RangeVisualizationParameters(
                    appSettings.HeatmapIperfTcpDownloadMin,
                    appSettings.HeatmapIperfTcpDownloadMax, 100),
                IperfTcpUpload = new RangeVisualizationParameters(
                    appSettings.HeatmapIperfTcpUploadMin,
                    appSettings.HeatmapIperfTcpUploadMax, 100),
                IperfUdpDownload = new RangeVisualizationParameters(
                    appSettings.HeatmapIperfUdpDownloadMin,
                    appSettings.HeatmapIperfUdpDownloadMax, 100),
                IperfUdpUpload = new RangeVisualizationParameters(
                    appSettings.HeatmapIperfUdpUploadMin,
                    appSettings.HeatmapIperfUdpUploadMax, 100),
                IperfUdpJitter = new RangeVisualizationParameters(
                    appSettings.HeatmapIperfUdpJitterMin,
                    appSettings.HeatmapIperfUdpJitterMax, 100),
                LowSnr = new TroubleshootingVisualizationParameters(
                    appSettings.HeatmapLowSnrAcceptable,
                    appSettings.HeatmapLowSnrCritical),
                LowRssi = new TroubleshootingVisualizationParameters(
                    appSettings.HeatmapLowRssiAcceptable,
                    appSettings.HeatmapLowRssiCritical),
                HighNoise = new TroubleshootingVisualizationParameters(
                    appSettings.HeatmapHighNoiseAcceptable,
                    appSettings.HeatmapHighNoiseCritical),
                LowSir = new TroubleshootingVisualizationParameters(
                    appSettings.HeatmapLowSirAcceptable,
                    appSettings.HeatmapLowSirCritical),
                LowSecondaryRssi = new TroubleshootingVisualizationParameters(
                    appSettings.HeatmapLowSecondaryRssiAcceptable,
                    appSettings.HeatmapLowSecondaryRssiCritical),
                LowDownload = new TroubleshootingVisualizationParameters(
                    appSettings.HeatmapLowDownloadAcceptable,
                    appSettings.HeatmapLowDownloadCritical),
                LowUpload = new TroubleshootingVisualizationParameters(
                    appSettings.HeatmapLowUploadAcceptable,
                    appSettings.HeatmapLowUploadCritical),
                AccessPointDetectionProximity = appSettings.AccessPointDetectionProximity,
                IsMapVisible = displaySettings.IsMapVisible,
                IsInterpolatedRegionVisible = displaySettings.IsInterpolatedRegionVisible,
                IsUnmeasuredRegionVisible = displaySettings.IsUnmeasuredRegionVisible,
                IsHideBelowMinimum = displaySettings.IsHideBelowMinimum,
                IsDataRouteVisible = displaySettings.IsPathVisible,
                DataPointMarkerTypeCurrent = appSettings.SurveyDataPointMarkerTypeCurrent,
                AccessPointMarkerTypeCurrent = appSettings.AccessPointMarkerTypeCurrent,
                IsAccessPointNameVisible = appSettings.IsAccessPointMarkerTitleVisible,
                IsTrimmed = appSettings.IsExportingOnlyMeasuredRegionRequested,
                IsTriangulationVisible = App.IsDev && appSettings.IsTriangulationVisible,
                IsIsolinesVisible = App.IsDev && appSettings.IsIsolinesVisible,
                HeatmapGradientTypeCurrent = appSettings.HeatmapGradientTypeCurrent
            };
        }

        /// <summary>
        /// Updated visualization parameters based on actually measured values (if <see cref="BasePainter.GetIsActualParametersButtonVisible"/>).
        /// </summary>
        /// <param name="options"><see cref="HeatmapOptions"/> instance to update.</param>
        /// <param name="type">Current type of visualization.</param>
        /// <param name="weights">Calculated surface for <paramref name="type"/>.</param>
        /// <param name="bssids">List of visible access points.</param>
        /// <returns>Actually measures values (Min, Max).</returns>
        public static (double Min, double Max)? ApplyActualDataScale(
            HeatmapOptions options, VisualizationType type, IReadOnlyDictionary<Core.Heatmaps.Shapes.Point, WgPack> weights, IEnumerable<Mac> bssids)
        {
            // Null is returned, and options are left untouched, when there is nothing to apply:
            // missing options, missing weights, or a type with no actual-range button.
            if (options == null || weights == null || !BasePainter.GetIsActualParametersButtonVisible(type))
            {
                return null;
            }

            (double min, double max) = BasePainter.GetWeightsValueRange(weights, bssids, type);

            // This mutates the passed options in place. Types without a case keep their configured
            // range, but the measured (min, max) pair is still returned.
            switch (type)
            {
                case VisualizationType.Rssi:
                    options.Rssi = new RangeVisualizationParameters(min, max, 100);
                    break;
                case VisualizationType.Noise:
                    options.Noise = new RangeVisualizationParameters(min, max, 100);
                    break;
                case VisualizationType.Snr:
                    options.Snr = new RangeVisualizationParameters(min, max, 100);
                    break;
                case VisualizationType.Sir:
                    options.Sir = new RangeVisualizationParameters(min, max, 100);
                    break;
                case VisualizationType.SecondaryRssi:
                    options.SecondaryRssi = new RangeVisualizationParameters(min, max, 100);
                    break;
                case VisualizationType.Download:
                    options.Download = new RangeVisualizationParameters(min, max, 100);
                    break;
                case VisualizationType.Upload:
                    options.Upload = new RangeVisualizationParameters(min, max, 100);
                    break;
                case VisualizationType.Transmit:
                    options.Transmit = new RangeVisualizationParameters(min, max, 100);
                    break;
                case VisualizationType.IperfTcpDownload:
                    options.IperfTcpDownload = new RangeVisualizationParameters(min, max, 100);
                    break;
                case VisualizationType.IperfTcpUpload:
                    options.IperfTcpUpload = new RangeVisualizationParameters(min, max, 100);
                    break;
                case VisualizationType.IperfUdpDownload:
                    options.IperfUdpDownload = new RangeVisualizationParameters(min, max, 100);
                    break;
                case VisualizationType.IperfUdpUpload:
                    options.IperfUdpUpload = new RangeVisualizationParameters(min, max, 100);
                    break;
                case VisualizationType.IperfUdpJitter:
                    options.IperfUdpJitter = new RangeVisualizationParameters(min, max, 100);
                    break;
            }

            return (min, max);
        }

        /// <summary>
        /// Returns a visualization element for given settings.
        /// </summary>
        /// <param name="snapshot"><see cref="Snapshot"/> to visualize.</param>
        /// <param name="descriptions">List of access points to visualize (for refreshing markers and other features related to specific access points).</param>
        /// <param name="type">Type of visualization.</param>
        /// <param name="options">Options with several parameters for heat-maps.</param>
        /// <param name="progress">If not null Progress handling object will be filled during the process of creating layer set.</param>
        /// <returns>A <see cref="MapViewVisualizationElement"/> having visualization, colors, bands and grayed-out regions for given settings.</returns>
        public static MapViewVisualizationElement GetVisualizationElement(
            Snapshot snapshot, List<AccessPointDescription> descriptions, VisualizationType type, HeatmapOptions options, Progress progress = null)
        {
            // Arguments are validated up front, so a bad type or a null entry in descriptions
            // fails before any surface is computed.
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            if (descriptions == null || descriptions.Any(o => o == null))
            {
                throw new ParameterException(nameof(descriptions), descriptions);
            }

            // The enum is checked because a cast integer can hold a value the switches below do
            // not handle.
            if (!Enum.IsDefined(typeof(VisualizationType), type))
            {
                throw new ParameterException(nameof(type), type);
            }

            AccessPointParameterType pointParameterType = VisualizationTypeHelpers.GetParameterType(type);

            List<WeightedTriangulation> surfaces = null;
            Dictionary<BandType, List<WeightedTriangulation>> cSurfaces = null;
            Dictionary<PhyType, List<WeightedTriangulation>> dSurfaces = null;
            // The layer set is sized in image pixels, not DIPs, so it matches the map bitmap one
            // to one whatever the bitmap DPI.
            Size mapSize = new Size(snapshot.Parent.Map.Image.PixelWidth, snapshot.Parent.Map.Image.PixelHeight);

            // Only range types get a range parameter object; every other type leaves rvp null, and
            // later branches rely on that.
            RangeVisualizationParameters rvp = type switch
            {
                VisualizationType.Rssi => options.Rssi,
                VisualizationType.Noise => options.Noise,
                VisualizationType.Snr => options.Snr,
                VisualizationType.Sir => options.Sir,
                VisualizationType.SecondaryRssi => options.SecondaryRssi,
                VisualizationType.Download => options.Download,
                VisualizationType.Upload => options.Upload,
                VisualizationType.Transmit => options.Transmit,
                VisualizationType.IperfTcpDownload => options.IperfTcpDownload,
                VisualizationType.IperfTcpUpload => options.IperfTcpUpload,
                VisualizationType.IperfUdpDownload => options.IperfUdpDownload,
                VisualizationType.IperfUdpUpload => options.IperfUdpUpload,
                VisualizationType.IperfUdpJitter => options.IperfUdpJitter,
                _ => null
            };

            switch (type)
            {
                case VisualizationType.Rssi:
                case VisualizationType.Noise:
                case VisualizationType.Snr:
                case VisualizationType.Sir:
                case VisualizationType.SecondaryRssi:
                case VisualizationType.AccessPointQuantityCoverage:
                case VisualizationType.Download:
                case VisualizationType.Upload:
                case VisualizationType.Transmit:
                case VisualizationType.IperfTcpDownload:
                case VisualizationType.IperfTcpUpload:
                case VisualizationType.IperfUdpDownload:
                case VisualizationType.IperfUdpUpload:
                case VisualizationType.IperfUdpJitter:
                case VisualizationType.LowSnr:
                case VisualizationType.LowRssi:
                case VisualizationType.HighNoise:
                case VisualizationType.LowSir:
                case VisualizationType.LowSecondaryRssi:
                case VisualizationType.LowDownload:
                case VisualizationType.LowUpload:
                    // The lighter overload with a minimum weight and a cancellation token is used
                    // only for range types, excluding SecondaryRssi, when hide-below-minimum is
                    // off and the builder reports a relevant minimum. Coverage and troubleshooting
                    // types have a null rvp, so they always take the plain overload. With no
                    // progress object the token is CancellationToken.None, so that call cannot be
                    // cancelled.
                    surfaces = rvp != null && type != VisualizationType.SecondaryRssi && !options.IsHideBelowMinimum &&
                               RangeLayerSetBuilder.TryGetMinimumRelevantWeight(rvp, out double min) ?
                        snapshot.GetSurfacesFor(descriptions, pointParameterType, min, progress?.Token ?? System.Threading.CancellationToken.None) :
                        snapshot.GetSurfacesFor(descriptions, pointParameterType);
                    break;
                // Band and PHY layers need surfaces split per band or PHY type rather than one
                // list, so they use their own snapshot calls.
                case VisualizationType.BandCoverage:
                    cSurfaces = snapshot.GetSurfacesForBandType(descriptions, pointParameterType);
                    break;
                case VisualizationType.PhyCoverage:
                    dSurfaces = snapshot.GetSurfacesForPhyType(descriptions, pointParameterType);
                    break;
                // Any type without a surface strategy is rejected here, before rendering starts.
                default:
                    throw new ParameterException(nameof(type), type);
            }
            CoverageVisualizationParameters cvp = type switch
            {
                VisualizationType.AccessPointQuantityCoverage => options.AccessPointQuantity,
                VisualizationType.BandCoverage => options.Band,
                VisualizationType.PhyCoverage => options.Phy,
                _ => null
            };

            TroubleshootingVisualizationParameters tvp = type switch
            {
                VisualizationType.LowSnr => options.LowSnr,
                VisualizationType.LowRssi => options.LowRssi,
                VisualizationType.HighNoise => options.HighNoise,
                VisualizationType.LowSir => options.LowSir,
                VisualizationType.LowSecondaryRssi => options.LowSecondaryRssi,
                VisualizationType.LowDownload => options.LowDownload,
                VisualizationType.LowUpload => options.LowUpload,
                _ => null
            };

            // Noise and IperfUdpJitter build their colour picker with the extra true argument,
            // unlike the other range types. SecondaryRssi goes straight to the renderer at
            // Secondary deepness instead of through RangeLayerSetBuilder.
            LayerSet layerSet = type switch
            {
                VisualizationType.Rssi or
                    VisualizationType.Snr or
                    VisualizationType.Sir or
                    VisualizationType.Download or
                    VisualizationType.Upload or
                    VisualizationType.Transmit or
                    VisualizationType.IperfTcpDownload or
                    VisualizationType.IperfTcpUpload or
                    VisualizationType.IperfUdpDownload or
                    VisualizationType.IperfUdpUpload => RangeLayerSetBuilder.Build(
                        App.HeatmapRenderer,
                        rvp,
                        BasePainter.GetHeatmapGradientColorPicker(options.HeatmapGradientTypeCurrent),
                        surfaces,
                        DeepnessType.Primary,
                        mapSize,
                        progress),
                VisualizationType.SecondaryRssi => App.HeatmapRenderer.GetRangeVisualizationLayerSet(
                    rvp,
                    BasePainter.GetHeatmapGradientColorPicker(options.HeatmapGradientTypeCurrent),
                    surfaces,
                    DeepnessType.Secondary,
                    mapSize,
                    progress),
                VisualizationType.Noise or
                    VisualizationType.IperfUdpJitter => RangeLayerSetBuilder.Build(
                        App.HeatmapRenderer,
                        rvp,
                        BasePainter.GetHeatmapGradientColorPicker(options.HeatmapGradientTypeCurrent, true),
                        surfaces,
                        DeepnessType.Primary,
                        mapSize,
                        progress),
                VisualizationType.AccessPointQuantityCoverage => App.HeatmapRenderer.GetAccessPointCoverageVisualizationLayerSet(
                    cvp,
                    BasePainter.GetAccessPointQuantityColorPicker(),
                    surfaces,
                    mapSize,
                    progress),
                VisualizationType.BandCoverage => App.HeatmapRenderer.GetCoverageVisualizationLayerSet(
                    cvp,
                    BasePainter.GetBandColorPicker(),
                    BasePainter.GetBandColorIndexer(),
                    cSurfaces,
                    mapSize,
                    progress),
                VisualizationType.PhyCoverage => App.HeatmapRenderer.GetCoverageVisualizationLayerSet(
                    cvp,
                    BasePainter.GetPhyColorPicker(),
                    BasePainter.GetPhyColorIndexer(),
                    dSurfaces,
                    mapSize,
                    progress),
                VisualizationType.LowSnr or
                    VisualizationType.LowRssi or
                    VisualizationType.LowSir or
                    VisualizationType.LowDownload or
                    VisualizationType.LowUpload => App.HeatmapRenderer.GetTroubleshootingVisualizationLayerSet(
                        tvp,
                        BasePainter.GetTroubleshootingColorPicker(),
                        surfaces,
                        DeepnessType.Primary,
                        mapSize,
                        progress),
                VisualizationType.LowSecondaryRssi => App.HeatmapRenderer.GetTroubleshootingVisualizationLayerSet(
                    tvp,
                    BasePainter.GetTroubleshootingColorPicker(), surfaces,
                    DeepnessType.Secondary,
                    mapSize,
                    progress),
                VisualizationType.HighNoise => App.HeatmapRenderer.GetTroubleshootingVisualizationLayerSet(
                    tvp,
                    BasePainter.GetTroubleshootingColorPicker(),
                    surfaces,
                    DeepnessType.Primary,
                    mapSize,
                    progress,
                    true),
                _ => throw new ParameterException(nameof(type), type),
            };
            // A null layer set from the renderer makes the whole element null, so callers must
            // handle that case.
            if (layerSet != null)
            {
                MapViewVisualizationElement element = new MapViewVisualizationElement(layerSet);
                // Cutting polygons are stored in unscaled coordinates and multiplied by MapScale
                // here so they line up with the pixel-sized map used for the layers.
                element.CuttingLayer.Areas =
                    snapshot.Parent.Cuttings.Select(cutting => cutting.Points
                        .Select(o => new Point(o.X * snapshot.Parent.MapScale, o.Y * snapshot.Parent.MapScale))
                        .ToList().AsReadOnly()).ToList().AsReadOnly();
                // The same measured-region geometry is used for graying out and as the base for
                // the below-minimum region.
                Geometry geometry = GetMeasuredRegionGeometry(snapshot, options.IsInterpolatedRegionVisible);
                element.GrayingOutRegion = geometry;
                element.IsGrayingOutEnabled = options.IsUnmeasuredRegionVisible;
                element.IsIsolineBordersVisible = options.IsIsolinesVisible;

                // The below-minimum region exists only for range types, the only ones with a
                // non-null rvp, and uses rvp.Min as its threshold. SecondaryRssi must be measured
                // at Secondary deepness to match the surfaces it was built from.
                if (rvp != null && surfaces != null && options.IsHideBelowMinimum)
                {
                    element.BelowMinimumRegion = BasePainter.GetBelowMinimumRegionGeometry(
                        geometry, surfaces, rvp.Min, type == VisualizationType.SecondaryRssi
                            ? DeepnessType.Secondary
                            : DeepnessType.Primary);
                    element.IsBelowMinimumHidden = true;
                }

                return element;
            }

            return null;
        }

        /// <summary>
        /// Returns a triangulation visualization element for given settings.
        /// </summary>
        /// <param name="snapshot"><see cref="Snapshot"/> to visualize.</param>
        /// <param name="descriptions">List of access points to visualize (for refreshing markers and other features related to specific access points).</param>
        /// <param name="type">Type of visualization.</param>
        /// <param name="options">Options with several parameters for heat-maps.</param>
        /// <returns>A <see cref="MapViewTriangulationElement"/> having visualization, colors, bands and grayed-out regions for given settings.</returns>
        public static MapViewTriangulationElement GetTriangulationElement(
            Snapshot snapshot, List<AccessPointDescription> descriptions, VisualizationType type, HeatmapOptions options)
        {
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            if (descriptions == null || descriptions.Any(o => o == null))
            {
                throw new ParameterException(nameof(descriptions), descriptions);
            }

            if (!Enum.IsDefined(typeof(VisualizationType), type))
            {
                throw new ParameterException(nameof(type), type);
            }

            // Only the first description is drawn; the others are ignored. Options is not
            // null-checked here, so a null options throws when at least one description exists.
            if (descriptions.Count > 0 && options.IsTriangulationVisible)
            {
                WeightedTriangulation surface = snapshot.GetSurfaceFor(
                    descriptions[0].Bssid, VisualizationTypeHelpers.GetParameterType(type));
                return new MapViewTriangulationElement(
                    surface.Triangulation.Points.Select(o => new MapViewTriangulationElement.Dot((Point)o, surface.Weights[o])),
                    surface.Triangulation.Segments.Select(o => new MapViewTriangulationElement.Edge((Point)o.Begin, (Point)o.End)))
                {
                    UseDetailedDots = true
                };
            }

            return null;
        }

        /// <summary>
        /// Returns geometry of region for a given snapshot.
        /// </summary>
        /// <param name="snapshot">Snapshot to process.</param>
        /// <param name="options">Options with several parameters for heat-maps.</param>
        /// <returns>An <see cref="MapViewRegionElement"/> having geometry of measured points for a given snapshot.</returns>
        public static MapViewRegionElement GetMeasuredRegionElement(Snapshot snapshot, HeatmapOptions options)
        {
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            // The region is filled with a translucent colour of alpha 50 out of 255, so the map
            // stays visible underneath.
            return new MapViewRegionElement(
                GetMeasuredRegionGeometry(snapshot, options.IsInterpolatedRegionVisible),
                Color.FromArgb(50, 0, 120, 215))
            {
                IsVisible = true
            };
        }

        /// <summary>
        /// Returns a markers element for given <see cref="Snapshot"/> and list of access points.
        /// </summary>
        /// <param name="snapshot"><see cref="Snapshot"/> to visualize markers for.</param>
        /// <param name="descriptions">List of access points markers to visualize.</param>
        /// <param name="options">Options with several parameters for heat-maps.</param>
        /// <param name="isClusteringOff">Ignore clustering setting and disable it.</param>
        /// <returns>A <see cref="MapViewMarkersElement{AccessPointDescription}"/> having markers for given <see cref="Snapshot"/> and list of access points.</returns>
        public static MapViewMarkersElement<AccessPointDescription> GetMapViewMarkersElement(Snapshot snapshot, List<AccessPointDescription> descriptions, HeatmapOptions options, bool isClusteringOff = false)
        {
            if (descriptions == null || descriptions.Any(o => o == null))
            {
                throw new ParameterException(nameof(descriptions), descriptions);
            }

            // A None marker type yields null instead of an empty element, so callers must
            // accept a null markers element.
            if (options.AccessPointMarkerTypeCurrent == AccessPointMarkerType.None)
            {
                return null;
            }

            List<MapViewMarkersElement<AccessPointDescription>.MarkerElement> markers = new List<MapViewMarkersElement<AccessPointDescription>.MarkerElement>();

            foreach (AccessPointDescription description in OrderSurveyDescriptions(snapshot, descriptions))
            {
                // A marker is shown only when the access point's maximum RSSI is at least the
                // detection proximity. Descriptions with no RSSI maximum recorded are skipped
                // entirely.
                if (description.MaxValues.TryGetValue(AccessPointParameterType.Rssi, out double rssi) &&
                    options.AccessPointDetectionProximity <= rssi)
                {
                    Point location = new Point(description.Position.X, description.Position.Y);
                    MapViewMarkersElement<AccessPointDescription>.IconSet icon =
                        new MapViewMarkersElement<AccessPointDescription>.IconSet(BasePainter.GetAccessPointMarkerIcon(
                            options.AccessPointMarkerTypeCurrent, description.Channel.Band, false),
                            BasePainter.GetAccessPointMarkerIcon(options.AccessPointMarkerTypeCurrent, description.Channel.Band, true));
                    string alias = snapshot.Parent.Parent.AliasStorageDefault.Get(description.Bssid);
                    // Hidden networks have no usable SSID, so their BSSID text is shown as the
                    // label.
                    string ssid = description.IsHidden ? description.Bssid.ToString() : description.Ssid;
                    markers.Add(
                        new MapViewMarkersElement<AccessPointDescription>.MarkerElement(
                            description, location, icon, alias, ssid));
                }
            }

            MapViewMarkersElement<AccessPointDescription> element = new MapViewMarkersElement<AccessPointDescription>(markers)
            {
                IsLabelsVisible = options.IsAccessPointNameVisible,
                IsClusteringForbidden = isClusteringOff
            };

            return element;
        }

        /// <summary>
        /// Returns a route path element for given <see cref="Snapshot"/>.
        /// </summary>
        /// <param name="snapshot"><see cref="Snapshot"/> to visualize.</param>
        /// <param name="descriptions">List of access points to visualize (for refreshing markers and an additional information about data points).</param>
        /// <param name="type">Type of visualization.</param>
        /// <param name="options">Options with several parameters for heat-maps.</param>
        /// <returns>A <see cref="MapViewDataRouteElement"/> having markers for given <see cref="Snapshot"/> and list of access points.</returns>
        public static MapViewDataRouteElement GetMapViewDataRouteElement(Snapshot snapshot, List<AccessPointDescription> descriptions, VisualizationType type, HeatmapOptions options)
        {
            if (descriptions == null || descriptions.Any(o => o == null))
            {
                throw new ParameterException(nameof(descriptions), descriptions);
            }

            Dictionary<int, List<(Point, string)>> registry = new Dictionary<int, List<(Point, string)>>();
            AccessPointParameterType apParameterType = VisualizationTypeHelpers.GetParameterType(type);

            foreach (DataPoint dataPoint in snapshot.DataPoints)
            {
                // Data points are grouped by route number in encounter order, so each route
                // becomes its own polyline.
                if (!registry.TryGetValue(dataPoint.Route, out List<(Point, string)> route))
                {
                    route = new List<(Point, string)>();
                    registry.Add(dataPoint.Route, route);
                }

                Point location = new Point(dataPoint.Position.X, dataPoint.Position.Y);
                string caption;
                // The caption falls back to the no-value text when the snapshot has no weights yet
                // or no maximum exists for the listed BSSIDs at this point.
                if (snapshot.Weights != null &&
                    BasePainter.GetMaxOrDefault(snapshot.Weights[dataPoint.Position], descriptions.Select(o => o.Bssid), type) is double chartParameterValue)
                {
                    caption = AccessPointParameters.GetFormattedParameterValue(apParameterType, chartParameterValue);
                }
                else
                {
                    caption = Doc.NoValue;
                }

                route.Add((location, caption));
            }

            // Route coordinates are passed unscaled together with MapScale, so the route element
            // applies the scale itself.
            MapViewDataRouteElement element = new MapViewDataRouteElement(registry.Values.ToList(),
                snapshot.Parent.MapScale)
            {
                IsPathVisible = options.IsDataRouteVisible,
                MarkerTypeCurrent = (MapViewDataRouteElement.MarkerType)options.DataPointMarkerTypeCurrent
            };

            return element;
        }

        /// <summary>
        /// Gets list of access point descriptions available for visualization provided <see cref="Snapshot"/> boundaries.
        /// </summary>
        /// <param name="snapshot"><see cref="Snapshot"/> to determine available access points.</param>
        /// <param name="type">Type of visualization to determine accessible access points.</param>
        /// <returns>List of access point descriptions available for visualization provided <paramref name="snapshot"/> boundaries.</returns>
        public static List<AccessPointDescription> GetAccessPointDescriptionsForVisualization(
            Snapshot snapshot, VisualizationType type)
        {
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            if (!Enum.IsDefined(typeof(VisualizationType), type))
            {
                throw new ParameterException(nameof(type), type);
            }

            List<AccessPointDescription> descriptions = new List<AccessPointDescription>();
            // The checked BSSIDs are copied into a set so each membership test inside the loop is
            // a hash lookup.
            HashSet<Mac> checkedBssids = new HashSet<Mac>(snapshot.CheckedBssids);
            foreach (KeyValuePair<Mac, AccessPointDescription> pair in snapshot.AccessPointDescriptions)
            {
                // Only access points that are both checked by the user and have data for this
                // visualization are returned.
                if (checkedBssids.Contains(pair.Key) && IsVisualizationAvailableForAccessPointDescription(snapshot, pair.Value, type))
                {
                    descriptions.Add(pair.Value);
                }
            }

            // Sorting is by SSID under the current culture. Equal SSIDs are ordered by the BSSID <
            // operator, so the order is deterministic among same-named networks. Identical BSSIDs
            // compare as 0.
            descriptions.Sort((o, t) =>
            {
                int nameCompResult = StringComparer.CurrentCulture.Compare(o.Ssid, t.Ssid);
                if (nameCompResult == 0)
                {
                    if (o.Bssid < t.Bssid)
                    {
                        nameCompResult = -1;
                    }
                    else if (t.Bssid < o.Bssid)
                    {
                        nameCompResult = 1;
                    }
                    else
                    {
                        nameCompResult = 0;
                    }
                }

                return nameCompResult;
            });

            return descriptions;
        }

        /// <summary>
        /// Gets list of access point descriptions available for display markers on the map provided <see cref="Snapshot"/> boundaries.
        /// </summary>
        /// <param name="snapshot"><see cref="Snapshot"/> to determine available access points.</param>
        /// <param name="type">Type of visualization to determine accessible access points.</param>
        /// <returns>List of access point descriptions available for display markers on the map provided <paramref name="snapshot"/> boundaries.</returns>
        public static List<AccessPointDescription> GetAccessPointDescriptionsForMarkers(Snapshot snapshot, VisualizationType type)
        {
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            // The "is ... or ..." pattern binds tighter than &&, so the fallback needs both a
            // pending calculation and a Sir or LowSir type. While SIR is still being calculated,
            // marker availability is judged by RSSI data instead, so markers do not vanish in the
            // meantime.
            var visualizationType = snapshot.HasPendingVisualizationCalculation &&
                                    type is VisualizationType.Sir or VisualizationType.LowSir
                ? VisualizationType.Rssi
                : type;
            List<AccessPointDescription> descriptions = GetAccessPointDescriptionsForVisualization(snapshot, visualizationType);
            return descriptions;
        }

        /// <summary>
        /// Determines if a given visualization is available for AccessPoints presented in Snapshot.
        /// </summary>
        /// <param name="snapshot">Snapshot to validate available descriptions.</param>
        /// <param name="type">Type of visualization to validate.</param>
        /// <returns>True if a given visualization is available for AccessPoints presented in Snapshot. False otherwise.</returns>
        public static bool IsVisualizationAvailableForAccessPointDescriptions(Snapshot snapshot, VisualizationType type)
        {
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            bool result = false;
            // The loop stops at the first access point that supports the type; a snapshot with no
            // descriptions gives false.
            foreach (AccessPointDescription description in snapshot.AccessPointDescriptions.Values)
            {
                if (IsVisualizationAvailableForAccessPointDescription(snapshot, description, type))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Determines if a given visualization is available for given access point within current snapshot.
        /// </summary>
        /// <param name="snapshot">Snapshot to validate.</param>
        /// <param name="bssid">Description identifier for validation.</param>
        /// <param name="type">Type of visualization to validate.</param>
        /// <returns>True if a given visualization is available for given access point within current snapshot. False otherwise.</returns>
        public static bool IsVisualizationAvailableForAccessPointDescription(Snapshot snapshot, Mac bssid, VisualizationType type)
        {
            // A BSSID missing from the snapshot gives false instead of throwing.
            return snapshot.AccessPointDescriptions.TryGetValue(bssid, out AccessPointDescription ap) && IsVisualizationAvailableForAccessPointDescription(snapshot, ap, type);
        }

        /// <summary>
        /// Determines if a given visualization is available for given access point description within current snapshot.
        /// </summary>
        /// <param name="snapshot">Snapshot to validate.</param>
        /// <param name="ap">Configuration for validation.</param>
        /// <param name="type">Type of visualization to validate.</param>
        /// <returns>True if a given visualization is available for given access point description within current snapshot. False otherwise.</returns>
        public static bool IsVisualizationAvailableForAccessPointDescription(Snapshot snapshot, AccessPointDescription ap, VisualizationType type)
        {
            // A null description is never available. For BandType and PhyType, availability needs
            // a known band or PHY type plus RSSI data, because those layers are derived from RSSI
            // surfaces.
            bool result = ap != null;
            if (result)
            {
                result = type switch
                {
                    VisualizationType.Rssi or
                        VisualizationType.Noise or
                        VisualizationType.Snr or
                        VisualizationType.Sir or
                        VisualizationType.SecondaryRssi or
                        VisualizationType.AccessPointQuantityCoverage or
                        VisualizationType.Download or
                        VisualizationType.Upload or
                        VisualizationType.Transmit or
                        VisualizationType.IperfTcpDownload or
                        VisualizationType.IperfTcpUpload or
                        VisualizationType.IperfUdpDownload or
                        VisualizationType.IperfUdpUpload or
                        VisualizationType.IperfUdpJitter or
                        VisualizationType.LowSnr or
                        VisualizationType.LowRssi or
                        VisualizationType.HighNoise or
                        VisualizationType.LowSir or
                        VisualizationType.LowSecondaryRssi or
                        VisualizationType.LowDownload or
                        VisualizationType.LowUpload => snapshot.HasValuesFor(ap.Bssid, VisualizationTypeHelpers.GetParameterType(type)),
                    VisualizationType.BandCoverage => ap.Channel.Band != BandType.Unknown && snapshot.HasValuesFor(ap.Bssid, AccessPointParameterType.Rssi),
                    VisualizationType.PhyCoverage => ap.PhyTypes != PhyType.Unknown && snapshot.HasValuesFor(ap.Bssid, AccessPointParameterType.Rssi),
                    _ => false
                };
            }

            return result;
        }

        /// <summary>
        /// Returns a bounding box for measured points for a given snapshot.
        /// </summary>
        /// <param name="snapshot">Snapshot to process.</param>
        /// <returns>A bounding box for measured points for a given snapshot.</returns>
        public static Rect? GetMeasuredRect(Snapshot snapshot)
        {
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            Rect? result;
            // With no data points there is nothing to bound, so null is returned. That null is
            // passed on to rendering as "no trimming rectangle".
            if (snapshot.DataPoints.Count > 0)
            {
                double ox, oy, cx, cy, radius;
                radius = snapshot.Parent.DataPointRadius * snapshot.Parent.MapScale;
                ox = double.MaxValue;
                oy = double.MaxValue;
                cx = double.MinValue;
                cy = double.MinValue;
                foreach (DataPoint point in snapshot.DataPoints)
                {
                    // Each point is widened by the data-point radius in map pixels, so the box
                    // covers the drawn circles and not just their centres. For example, points
                    // (10,20) and (50,80) with radius 5 give Rect(5, 15, 50, 70).
                    ox = Math.Min(ox, point.Position.X - radius);
                    oy = Math.Min(oy, point.Position.Y - radius);
                    cx = Math.Max(cx, point.Position.X + radius);
                    cy = Math.Max(cy, point.Position.Y + radius);
                }

                result = new Rect(ox, oy, cx - ox, cy - oy);
            }
            else
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Returns geometry of region for a given snapshot.
        /// </summary>
        /// <param name="snapshot">Snapshot to process.</param>
        /// <param name="isInterpolatedRegionVisible">Setting for extended rendering of measured regions (always trimmed to the map).</param>
        /// <returns>A Geometry having geometry of measured points for a given snapshot.</returns>
        public static Geometry GetMeasuredRegionGeometry(Snapshot snapshot, bool isInterpolatedRegionVisible)
        {
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            // The measured region (envelopes plus data-point circles) is intersected with the map
            // rectangle. Circles and envelopes that stick out past the image edges are clipped, so
            // graying and trimming never reach beyond the map. The result is frozen, so it can be
            // shared across threads and UI elements.
            PathGeometry result = Geometry.Combine(GetMapGeometry(snapshot), GetUnlimitedMeasuredRegionGeometry(snapshot, isInterpolatedRegionVisible), GeometryCombineMode.Intersect, Transform.Identity);
            result.Freeze();
            return result;
        }

        private static Geometry GetMapGeometry(Snapshot snapshot)
        {
            RectangleGeometry result = new RectangleGeometry(new Rect(new Size(snapshot.Parent.Map.Image.PixelWidth, snapshot.Parent.Map.Image.PixelHeight)));
            result.Freeze();
            return result;
        }

        private static Geometry GetUnlimitedMeasuredRegionGeometry(Snapshot snapshot, bool isInterpolatedRegionVisible)
        {
            // Start from an empty geometry, so a snapshot with no envelopes and no data points
            // yields an empty, frozen region.
            Geometry result = Geometry.Empty;
            // Convex envelopes are added only when the interpolated region is requested; otherwise
            // the region is just the union of data-point circles.
            if (isInterpolatedRegionVisible && snapshot.ConvexEnvelopes != null)
            {
                foreach (ReadOnlyCollection<Core.Heatmaps.Shapes.Point> envelope in snapshot.ConvexEnvelopes)
                {
                    Geometry envelopeGeometry = Drawings.CreatePathGeometry(envelope.Select(o => (Point)o), true, FillRule.EvenOdd);
                    result = Geometry.Combine(result, envelopeGeometry, GeometryCombineMode.Union, Transform.Identity);
                }
            }

            if (snapshot.DataPoints.Count > 0)
            {
                // The radius is scaled by MapScale in the same way as in GetMeasuredRect, so the
                // region and the trim rectangle agree.
                double radius = snapshot.Parent.DataPointRadius * snapshot.Parent.MapScale;
                foreach (DataPoint point in snapshot.DataPoints)
                {
                    Geometry geometry = new EllipseGeometry((Point)point.Position, radius, radius);
                    result = Geometry.Combine(result, geometry, GeometryCombineMode.Union, Transform.Identity);
                }
            }

            result.Freeze();
            return result;
        }

        /// <summary>
        /// Returns a visualization with legend image for given settings.
        /// </summary>
        /// <param name="snapshot"><see cref="Snapshot"/> to visualize with access point markers.</param>
        /// <param name="descriptions">List of access points to visualize (for refreshing markers and other features related to specific access points).</param>
        /// <param name="type">Visualization type to apply.</param>
        /// <param name="options">Options with several parameters for heat-maps.</param>
        /// <param name="fit">Size to fit.</param>
        /// <param name="actualRange">Actually measured values (if exists).</param>
        /// <returns>A <see cref="BitmapSource"/> with visualization with a legend.</returns>
        public static BitmapSource GetVisualizationWithLegendImage(
            Snapshot snapshot, List<AccessPointDescription> descriptions, VisualizationType type, HeatmapOptions options, Size? fit = null, (double Min, double Max)? actualRange = null)
        {
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            if (descriptions == null || descriptions.Any(o => o == null))
            {
                throw new ParameterException(nameof(descriptions), descriptions);
            }

            if (!Enum.IsDefined(typeof(VisualizationType), type))
            {
                throw new ParameterException(nameof(type), type);
            }

            if (options == null)
            {
                throw new ParameterException(nameof(options), options);
            }

            // Any failure while drawing the image or the legend is wrapped in a RuntimeException,
            // so callers see a single exception type.
            try
            {
                return BasePainter.DrawLegendImageForHeatmap(GetVisualizationImage(snapshot, descriptions, type, options, fit), type, actualRange);
            }
            catch (Exception ex)
            {
                throw new RuntimeException(ex);
            }
        }

        /// <summary>
        /// Returns a visualization for given settings.
        /// </summary>
        /// <param name="snapshot"><see cref="Snapshot"/> to visualize.</param>
        /// <param name="descriptions">List of access points to visualize (for refreshing markers and other features related to specific access points).</param>
        /// <param name="type">Type of visualization.</param>
        /// <param name="options">Options with several parameters for heat-maps.</param>
        /// <param name="fit">Size to fit.</param>
        /// <returns>A bitmap image having visualization, colors, bands and markers for given settings.</returns>
        public static BitmapSource GetVisualizationImage(Snapshot snapshot, List<AccessPointDescription> descriptions, VisualizationType type, HeatmapOptions options, Size? fit = null)
        {
            if (snapshot == null)
            {
                throw new ParameterException(nameof(snapshot), snapshot);
            }

            if (descriptions == null || descriptions.Any(o => o == null))
            {
                throw new ParameterException(nameof(descriptions), descriptions);
            }

            if (!Enum.IsDefined(typeof(VisualizationType), type))
            {
                throw new ParameterException(nameof(type), type);
            }

            if (options == null)
            {
                throw new ParameterException(nameof(options), options);
            }

            // Failures from element building or rendering are rethrown as RuntimeException. The
            // argument checks above run first, so they still throw ParameterException.
            try
            {
                // This is an off-screen map view used only for rendering; surveying is disabled so
                // it cannot take measurements.
                MapViewSurveyTool mapView = new MapViewSurveyTool { IsSurveyingEnabled = false };
                mapView.SurveyElement.VisualizationElement = GetVisualizationElement(snapshot, descriptions, type, options);
                mapView.SurveyElement.DataRouteElement = GetMapViewDataRouteElement(snapshot, descriptions, type, options);
                // Clustering is forced off for rendered images so every marker appears separately
                // in the export.
                mapView.SurveyElement.MarkersElement = GetMapViewMarkersElement(snapshot, descriptions, options, isClusteringOff: true);
                mapView.SurveyElement.ScanMarkerElement = new MapViewScanMarkerElement();
                // The blank substitute has the same pixel size as the map at 96 DPI, so every
                // overlay computed in map pixels still lines up with it.
                BitmapSource sourceImage = options.IsMapVisible
                    ? snapshot.Parent.Map.Image
                    : Core.ImageManagement.CreateImage(
                        snapshot.Parent.Map.Image.PixelWidth,
                        snapshot.Parent.Map.Image.PixelHeight,
                        Colors.White,
                        96,
                        96);
                // The trimming rectangle is taken only when exporting just the measured region was
                // requested; null means the full map is rendered.
                Rect? measuredRect = options.IsTrimmed ? GetMeasuredRect(snapshot) : null;
                Rect? imageRect;
                if (fit.HasValue)
                {
                    // The larger of the two shrink factors is used, so the image fits inside the
                    // box while keeping its aspect ratio. For example, a 2000x1000 map with a
                    // 500x500 fit gives ratio max(4, 2) = 4 and a 500x250 target. A fit smaller
                    // than the map scales up instead, because the ratio is then below 1.
                    double ratio = Math.Max(sourceImage.PixelWidth / fit.Value.Width, sourceImage.PixelHeight / fit.Value.Height);
                    imageRect = new Rect(0, 0, sourceImage.PixelWidth / ratio, sourceImage.PixelHeight / ratio);
                }
                else
                {
                    imageRect = null;
                }

                return mapView.RenderOnBitmap(sourceImage, measuredRect, imageRect);
            }
            catch (Exception ex)
            {
                throw new RuntimeException(ex);
            }
        }

        /// <summary>
        /// Get sorted by rank (main policy) and ssid (alphabetical order to compare) and bssid (not to identify equals only) collection.
        /// </summary>
        /// <param name="snapshot">Current snapshot with access points and data points with scan results.</param>
        /// <param name="descriptions">List of access points to visualize.</param>
        /// <returns>List of access points with specified order.</returns>
        private static List<AccessPointDescription> OrderSurveyDescriptions(Snapshot snapshot, List<AccessPointDescription> descriptions)
        {
            // Build rank linear projection of the scanning path.
            Dictionary<Mac, int> rank = new Dictionary<Mac, int>();
            // paths collects data points per route, and routes keeps each route number once so
            // they can be sorted.
            Dictionary<int, List<DataPoint>> paths = new Dictionary<int, List<DataPoint>>();
            List<int> routes = new List<int>();
            int number = 0;
            foreach (DataPoint dataPoint in snapshot.DataPoints)
            {
                if (!paths.TryGetValue(dataPoint.Route, out List<DataPoint> route))
                {
                    route = new List<DataPoint>();
                    paths.Add(dataPoint.Route, route);
                    routes.Add(dataPoint.Route);
                }

                route.Add(dataPoint);
            }

            // Route numbers are sorted ascending, so ranks follow route order first and then the
            // walking order of data points within each route. The first data point that sees a
            // BSSID fixes its rank, and later sightings are ignored.
            routes.Sort();

            foreach (int routeNumber in routes)
            {
                List<DataPoint> route = paths[routeNumber];
                foreach (DataPoint stay in route)
                {
                    // Every BSSID seen at this stop gets the next free rank if it has none yet.
                    // The rank number increases across all routes, so ranks are unique.
                    foreach (AccessPointScanResult scanResult in stay.ScanResult.Registry.Values)
                    {
                        if (!rank.ContainsKey(scanResult.Bssid))
                        {
                            rank.Add(scanResult.Bssid, number);
                            ++number;
                        }
                    }
                }
            }

            // OrderBy is a stable sort, so descriptions with equal rank keep their incoming order.
            // Descriptions never seen in any scan result get int.MaxValue and therefore come last.
            return descriptions
                .OrderBy(o => GetSurveyDescriptionRank(rank, o))
                .ToList();
        }

        private static int GetSurveyDescriptionRank(Dictionary<Mac, int> rank, AccessPointDescription description)
        {
            if (!rank.TryGetValue(description.Bssid, out int result))
            {
                // Access points never seen in any scan rank last.
                result = int.MaxValue;
            }

            return result;
        }

        /// <summary>
        /// This is a mutable bag of per-type visualization parameters and display flags. Parameter
        /// objects start null until CreateHeatmapOptions or a caller fills them, and
        /// GetVisualizationElement assumes the one for the requested type is set.
        /// </summary>
        public class HeatmapOptions
        {
            private RangeVisualizationParameters m_Rssi = null;
            private RangeVisualizationParameters m_Noise = null;
            private RangeVisualizationParameters m_Snr = null;
            private RangeVisualizationParameters m_Sir = null;
            private RangeVisualizationParameters m_SecondaryRssi = null;
            private CoverageVisualizationParameters m_AccessPointQuantity = null;
            private CoverageVisualizationParameters m_Band = null;
            private CoverageVisualizationParameters m_Phy = null;
            private RangeVisualizationParameters m_Download = null;
            private RangeVisualizationParameters m_Upload = null;
            private RangeVisualizationParameters m_Transmit = null;
            private RangeVisualizationParameters m_IperfTcpDownload = null;
            private RangeVisualizationParameters m_IperfTcpUpload = null;
            private RangeVisualizationParameters m_IperfUdpDownload = null;
            private RangeVisualizationParameters m_IperfUdpUpload = null;
            private RangeVisualizationParameters m_IperfUdpJitter = null;
            private TroubleshootingVisualizationParameters m_LowSnr = null;
            private TroubleshootingVisualizationParameters m_LowRssi = null;
            private TroubleshootingVisualizationParameters m_HighNoise = null;
            private TroubleshootingVisualizationParameters m_LowSir = null;
            private TroubleshootingVisualizationParameters m_LowSecondaryRssi = null;
            private TroubleshootingVisualizationParameters m_LowDownload = null;
            private TroubleshootingVisualizationParameters m_LowUpload = null;
            private double m_AccessPointDetectionProximity = 0;
            private bool m_IsMapVisible = true;
            private bool m_IsInterpolatedRegionVisible = true;
            private bool m_IsUnmeasuredRegionVisible = true;
            private bool m_IsHideBelowMinimum = false;
            private bool m_IsDataRouteVisible = true;
            private SurveyDataPointMarkerType m_DataPointMarkerTypeCurrent = SurveyDataPointMarkerType.Simple;
            private AccessPointMarkerType m_AccessPointMarkerTypeCurrent = AccessPointMarkerType.Medium;
            private bool m_IsAccessPointNameVisible = true;
            private bool m_IsTrimmed = false;
            private bool m_IsTriangulationVisible = false;
            private bool m_IsIsolinesVisible = false;
            private HeatmapGradientType m_HeatmapGradientTypeCurrent = HeatmapGradientType.Default;

            /// <summary>
            /// Visualization of rssi parameter.
            /// </summary>
            public RangeVisualizationParameters Rssi
            {
                get => m_Rssi;
                set => m_Rssi = value;
            }

            /// <summary>
            /// Visualization of noise parameter.
            /// </summary>
            public RangeVisualizationParameters Noise
            {
                get => m_Noise;
                set => m_Noise = value;
            }

            /// <summary>
            /// Visualization of snr parameter.
            /// </summary>
            public RangeVisualizationParameters Snr
            {
                get => m_Snr;
                set => m_Snr = value;
            }

            /// <summary>
            /// Visualization of sir parameter.
            /// </summary>
            public RangeVisualizationParameters Sir
            {
                get => m_Sir;
                set => m_Sir = value;
            }

            /// <summary>
            /// Visualization of secondary rssi parameter.
            /// </summary>
            public RangeVisualizationParameters SecondaryRssi
            {
                get => m_SecondaryRssi;
                set => m_SecondaryRssi = value;
            }

            /// <summary>
            /// Visualization of access point quantity parameter.
            /// </summary>
            public CoverageVisualizationParameters AccessPointQuantity
            {
                get => m_AccessPointQuantity;
                set => m_AccessPointQuantity = value;
            }

            /// <summary>
            /// Visualization of band parameter.
            /// </summary>
            public CoverageVisualizationParameters Band
            {
                get => m_Band;
                set => m_Band = value;
            }

            /// <summary>
            /// Visualization of phy parameter.
            /// </summary>
            public CoverageVisualizationParameters Phy
            {
                get => m_Phy;
                set => m_Phy = value;
            }

            /// <summary>
            /// Visualization of download parameter.
            /// </summary>
            public RangeVisualizationParameters Download
            {
                get => m_Download;
                set => m_Download = value;
            }

            /// <summary>
            /// Visualization of upload parameter.
            /// </summary>
            public RangeVisualizationParameters Upload
            {
                get => m_Upload;
                set => m_Upload = value;
            }

            /// <summary>
            /// Visualization of transmit rate parameter.
            /// </summary>
            public RangeVisualizationParameters Transmit
            {
                get => m_Transmit;
                set => m_Transmit = value;
            }

            /// <summary>
            /// Visualization of iperf tcp download parameter.
            /// </summary>
            public RangeVisualizationParameters IperfTcpDownload
            {
                get => m_IperfTcpDownload;
                set => m_IperfTcpDownload = value;
            }

            /// <summary>
            /// Visualization of iperf tcp upload parameter.
            /// </summary>
            public RangeVisualizationParameters IperfTcpUpload
            {
                get => m_IperfTcpUpload;
                set => m_IperfTcpUpload = value;
            }

            /// <summary>
            /// Visualization of iperf udp download parameter.
            /// </summary>
            public RangeVisualizationParameters IperfUdpDownload
            {
                get => m_IperfUdpDownload;
                set => m_IperfUdpDownload = value;
            }

            /// <summary>
            /// Visualization of iperf udp upload parameter.
            /// </summary>
            public RangeVisualizationParameters IperfUdpUpload
            {
                get => m_IperfUdpUpload;
                set => m_IperfUdpUpload = value;
            }

            /// <summary>
            /// Visualization of iperf udp jitter parameter.
            /// </summary>
            public RangeVisualizationParameters IperfUdpJitter
            {
                get => m_IperfUdpJitter;
                set => m_IperfUdpJitter = value;
            }

            /// <summary>
            /// Visualization of low snr parameter.
            /// </summary>
            public TroubleshootingVisualizationParameters LowSnr
            {
                get => m_LowSnr;
                set => m_LowSnr = value;
            }

            /// <summary>
            /// Visualization of low rssi parameter.
            /// </summary>
            public TroubleshootingVisualizationParameters LowRssi
            {
                get => m_LowRssi;
                set => m_LowRssi = value;
            }

            /// <summary>
            /// Visualization of high noise parameter.
            /// </summary>
            public TroubleshootingVisualizationParameters HighNoise
            {
                get => m_HighNoise;
                set => m_HighNoise = value;
            }

            /// <summary>
            /// Visualization of low sir parameter.
            /// </summary>
            public TroubleshootingVisualizationParameters LowSir
            {
                get => m_LowSir;
                set => m_LowSir = value;
            }

            /// <summary>
            /// Visualization of low secondary rssi parameter.
            /// </summary>
            public TroubleshootingVisualizationParameters LowSecondaryRssi
            {
                get => m_LowSecondaryRssi;
                set => m_LowSecondaryRssi = value;
            }

            /// <summary>
            /// Visualization of low download parameter.
            /// </summary>
            public TroubleshootingVisualizationParameters LowDownload
            {
                get => m_LowDownload;
                set => m_LowDownload = value;
            }

            /// <summary>
            /// Visualization of low upload parameter.
            /// </summary>
            public TroubleshootingVisualizationParameters LowUpload
            {
                get => m_LowUpload;
                set => m_LowUpload = value;
            }

            /// <summary>
            /// The minimum maximal rssi of an access point at which its marker is displayed.
            /// </summary>
            public double AccessPointDetectionProximity
            {
                get => m_AccessPointDetectionProximity;
                set => m_AccessPointDetectionProximity = value;
            }

            /// <summary>
            /// Gets or sets a value indicating whether desired to show map as a base for visualization (true) or draw visualization on the white.
            /// </summary>
            public bool IsMapVisible
            {
                get => m_IsMapVisible;
                set => m_IsMapVisible = value;
            }

            /// <summary>
            /// Gets or sets a value indicating whether desired to show interpolated region (true) or only measured data points region (false).
            /// </summary>
            public bool IsInterpolatedRegionVisible
            {
                get => m_IsInterpolatedRegionVisible;
                set => m_IsInterpolatedRegionVisible = value;
            }

            /// <summary>
            /// Gets or sets a value indicating whether desired to cover map, which is not measured, by white mask (true) or do not to cover (false).
            /// </summary>
            public bool IsUnmeasuredRegionVisible
            {
                get => m_IsUnmeasuredRegionVisible;
                set => m_IsUnmeasuredRegionVisible = value;
            }

            /// <summary>
            /// Gets or sets a value indicating whether desired to cover map, which below minimum of current dynamic range, by color (true) or draw actual color for actual range with overflows (false).
            /// Do not draw on the base map.
            /// </summary>
            public bool IsHideBelowMinimum
            {
                get => m_IsHideBelowMinimum;
                set => m_IsHideBelowMinimum = value;
            }

            /// <summary>
            /// Gets or sets a value indicating whether desired to show route of measurements.
            /// </summary>
            public bool IsDataRouteVisible
            {
                get => m_IsDataRouteVisible;
                set => m_IsDataRouteVisible = value;
            }

            /// <summary>
            /// Gets or sets type of visualization to display user's points on map measurements.
            /// </summary>
            public SurveyDataPointMarkerType DataPointMarkerTypeCurrent
            {
                get => m_DataPointMarkerTypeCurrent;
                set
                {
                    // Undefined enum values are rejected here, so the later cast to the route
                    // marker type always gets a defined value.
                    if (!Enum.IsDefined(typeof(SurveyDataPointMarkerType), value))
                    {
                        throw new PropertyAssignmentException(value);
                    }

                    m_DataPointMarkerTypeCurrent = value;
                }
            }

            /// <summary>
            /// Gets or sets type of visualization to display map markers for access points (including indicating of point color via circle only, for example).
            /// </summary>
            public AccessPointMarkerType AccessPointMarkerTypeCurrent
            {
                get => m_AccessPointMarkerTypeCurrent;
                set
                {
                    // The value is validated so the Invisible comparison and icon lookups always
                    // see a defined marker type.
                    if (!Enum.IsDefined(typeof(AccessPointMarkerType), value))
                    {
                        throw new PropertyAssignmentException(value);
                    }

                    m_AccessPointMarkerTypeCurrent = value;
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether desired to show access point marker title (ssid or mac address) under marker only (true) or show also description above marker (false).
            /// </summary>
            public bool IsAccessPointNameVisible
            {
                get => m_IsAccessPointNameVisible;
                set => m_IsAccessPointNameVisible = value;
            }

            /// <summary>
            /// Gets or sets a value indicating whether map is cropped to measured rect and transparent along the perimeter or original size with white (false).
            /// </summary>
            public bool IsTrimmed
            {
                get => m_IsTrimmed;
                set => m_IsTrimmed = value;
            }

            /// <summary>
            /// Gets or sets a value indicating whether triangulation points for selected parameter is visible (true) or not visible (false).
            /// </summary>
            public bool IsTriangulationVisible
            {
                get => m_IsTriangulationVisible;
                set => m_IsTriangulationVisible = value;
            }

            /// <summary>
            /// Gets or sets a value indicating whether isoline borders between colors is visible (true) or not visible (false).
            /// </summary>
            public bool IsIsolinesVisible
            {
                get => m_IsIsolinesVisible;
                set => m_IsIsolinesVisible = value;
            }

            /// <summary>
            /// Gets or sets current gradient type.
            /// </summary>
            public HeatmapGradientType HeatmapGradientTypeCurrent
            {
                get => m_HeatmapGradientTypeCurrent;
                set => m_HeatmapGradientTypeCurrent = value;
            }
        }
    }
}
