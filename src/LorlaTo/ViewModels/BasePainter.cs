using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BaseFramework.Controls;
using BaseFramework.Exceptions;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Core;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Models;
using LorlaTo.Core.Heatmaps.Render;
using Point = LorlaTo.Core.Heatmaps.Shapes.Point;

namespace LorlaTo.ViewModels
{
    using Visual = System.Windows.Media.Visual; // the namespace LorlaTo.Visual (the Windows Forms screens) would hide it here
    /// <summary>
    /// What the survey and planning painters share: the colours of each visualization, its legend,
    /// the access point markers, and the value ranges read from calculated weights.
    /// </summary>
    public static class BasePainter
    {
        /// <summary>
        /// Size, in pixels, of a zone preview when the caller gives none.
        /// </summary>
        private const int ZONE_PREVIEW_IMAGE_SIZE = 256;

        private const double LEGEND_WIDTH = 400;
        private const double LEGEND_BAR_HEIGHT = 16;
        private const double LEGEND_TEXT_SIZE = 11;

        /// <summary>
        /// One segment of a discrete legend: its colour, its label and what it stands for.
        /// </summary>
        public sealed class LegendSectorParameters
        {
            public Color Color { get; }

            public string Text { get; }

            public object Tag { get; }

            public LegendSectorParameters(Color color, string text, object tag = null)
            {
                Color = color;
                Text = text ?? string.Empty;
                Tag = tag;
            }
        }

        #region Colours

        /// <summary>
        /// The gradient of range heatmaps, from the weakest value to the strongest; reversed for
        /// the values where more is worse.
        /// </summary>
        public static GradientColorPicker GetHeatmapGradientColorPicker(HeatmapGradientType type, bool isReversed = false)
        {
            Color[] colors;
            switch (type)
            {
                case HeatmapGradientType.RedGreen:
                    colors = new[] { Colors.Red, Colors.Yellow, Colors.Lime };
                    break;
                case HeatmapGradientType.BlueRed:
                    colors = new[] { Colors.Blue, Colors.Cyan, Colors.Lime, Colors.Yellow, Colors.Red };
                    break;
                default:
                    colors = new[] { Color.FromRgb(0x8B, 0x00, 0x00), Colors.Red, Colors.Orange, Colors.Yellow, Colors.YellowGreen, Colors.Green };
                    break;
            }

            return new GradientColorPicker(isReversed ? Enumerable.Reverse(colors).ToArray() : colors);
        }

        /// <summary>
        /// Noise and jitter are better the lower they are, so their gradient runs the other way.
        /// </summary>
        public static bool IsReversedGradientType(VisualizationType type)
        {
            return type == VisualizationType.Noise || type == VisualizationType.IperfUdpJitter;
        }

        /// <summary>
        /// One colour per <see cref="RssiType"/>, from Weak to Strong, for the fast (preview)
        /// heatmaps.
        /// </summary>
        public static ColorPicker GetFastRssiColorPicker(HeatmapGradientType type)
        {
            var gradient = GetHeatmapGradientColorPicker(type);
            var count = Enum.GetValues(typeof(RssiType)).Length;

            return new ColorPicker(Enumerable.Range(0, count).Select(i => gradient.GetColorForPercentage((double)i / (count - 1))).ToArray());
        }

        public static LegendSectorParameters[] GetFastRssiLegendSectors(HeatmapGradientType type)
        {
            var picker = GetFastRssiColorPicker(type);

            return Enum.GetValues(typeof(RssiType)).Cast<RssiType>()
                .Select(o => new LegendSectorParameters(picker.GetColorForIndex((int)o), RssiTypeHelpers.GetFormattedRssiType(o), o))
                .ToArray();
        }

        /// <summary>
        /// Coverage by the number of access points heard: each access point's area is laid over
        /// the others with the first colour, so more of them give a deeper colour.
        /// </summary>
        public static ColorPicker GetAccessPointQuantityColorPicker()
        {
            return new ColorPicker(Color.FromArgb(0x50, 0x00, 0x78, 0xD7), Color.FromRgb(0x00, 0x78, 0xD7));
        }

        /// <summary>
        /// Segments for one to five access points (five and more).
        /// </summary>
        public static LegendSectorParameters[] GetAccessPointQuantityLegendSectors()
        {
            var color = GetAccessPointQuantityColorPicker().GetColorForIndex(0);

            return Enumerable.Range(1, 5)
                .Select(count => new LegendSectorParameters(
                    Color.FromArgb((byte)((1 - Math.Pow(1 - color.A / 255.0, count)) * 255 + 0.5), color.R, color.G, color.B),
                    count < 5 ? count.ToString(CultureInfo.CurrentCulture) : count.ToString(CultureInfo.CurrentCulture) + "+",
                    count))
                .ToArray();
        }

        private static readonly BandType[] s_Bands = { BandType.Band24, BandType.Band5, BandType.Band6 };

        public static ColorPicker GetBandColorPicker()
        {
            return new ColorPicker(Colors.DodgerBlue, Colors.Orange, Colors.MediumSeaGreen);
        }

        /// <summary>
        /// The band's colour in <see cref="GetBandColorPicker"/>.
        /// </summary>
        public static Func<BandType, int> GetBandColorIndexer()
        {
            return band => Math.Max(0, Array.IndexOf(s_Bands, band));
        }

        public static LegendSectorParameters[] GetBandLegendSectors()
        {
            var picker = GetBandColorPicker();
            var indexer = GetBandColorIndexer();

            return s_Bands.Select(o => new LegendSectorParameters(picker.GetColorForIndex(indexer(o)), o.Format("GHz"), o)).ToArray();
        }

        private static readonly PhyType[] s_Phys = { PhyType.A_Ofdm, PhyType.B_HrDsss, PhyType.G_Erp, PhyType.N_Ht, PhyType.Ac_Vht, PhyType.Ax_He, PhyType.Be_Eht };

        public static ColorPicker GetPhyColorPicker()
        {
            return new ColorPicker(Colors.SlateGray, Colors.SaddleBrown, Colors.Goldenrod, Colors.DodgerBlue, Colors.MediumSeaGreen, Colors.DarkOrange, Colors.MediumVioletRed);
        }

        /// <summary>
        /// The colour in <see cref="GetPhyColorPicker"/> of the newest standard among the flags.
        /// </summary>
        public static Func<PhyType, int> GetPhyColorIndexer()
        {
            return phys =>
            {
                for (var i = s_Phys.Length - 1; 0 <= i; i--)
                {
                    if (phys.HasFlag(s_Phys[i]))
                        return i;
                }

                return 0;
            };
        }

        public static LegendSectorParameters[] GetPhyLegendSectors()
        {
            var picker = GetPhyColorPicker();
            var indexer = GetPhyColorIndexer();

            return s_Phys.Select(o => new LegendSectorParameters(picker.GetColorForIndex(indexer(o)), PhyTypeHelpers.Format(o), o)).ToArray();
        }

        /// <summary>
        /// Critical, Acceptable and Good, in the order the renderers read them.
        /// </summary>
        public static ColorPicker GetTroubleshootingColorPicker()
        {
            return new ColorPicker(Colors.Red, Colors.Gold, Colors.LimeGreen);
        }

        public static LegendSectorParameters[] GetTroubleshootingLegendSectors()
        {
            var picker = GetTroubleshootingColorPicker();

            return new[] { TroubleshootingRegionType.Critical, TroubleshootingRegionType.Acceptable, TroubleshootingRegionType.Good }
                .Select((o, i) => new LegendSectorParameters(picker.GetColorForIndex(i), o.ToString(), o))
                .ToArray();
        }

        #endregion

        #region Data scales

        /// <summary>
        /// Whether the visualization can be scaled to the values actually measured: the range
        /// visualizations.
        /// </summary>
        public static bool GetIsActualParametersButtonVisible(VisualizationType type)
        {
            return VisualizationTypeUtils.GetIsHideBelowMinimumVisible(type);
        }

        public static bool GetIsActualDataScaleActive(VisualizationType type)
        {
            return GetIsActualParametersButtonVisible(type) && VisualizationTypeUtils.GetDataScaleType(type) == HeatmapDataScaleType.Actual;
        }

        /// <summary>
        /// Whether the planning heatmap of the type is drawn from the raster engine's grids.
        /// </summary>
        public static bool GetIsRasterModeEnabled(VisualizationType type)
        {
            if (!AppSettings.Default.IsRasterMethodEnabled)
                return false;

            switch (type)
            {
                case VisualizationType.Rssi:
                case VisualizationType.Sir:
                case VisualizationType.SecondaryRssi:
                case VisualizationType.AccessPointQuantityCoverage:
                case VisualizationType.BandCoverage:
                case VisualizationType.PhyCoverage:
                case VisualizationType.LowRssi:
                case VisualizationType.LowSir:
                case VisualizationType.LowSecondaryRssi:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A range bound the user sets while the visualization is scaled to the actual values
        /// makes its scale Custom (a bound set under the Default scale does so in AppSettings).
        /// </summary>
        public static void SwitchToCustomDataScaleIfRangeMinMaxChanged(AppSettings settings, string propertyName)
        {
            if (settings == null)
                throw new ParameterException(nameof(settings), settings);

            var type = VisualizationTypeUtils.GetVisualizationTypeForRangeMinMaxPropertyName(propertyName);
            if (type.HasValue && VisualizationTypeUtils.GetDataScaleType(type.Value) == HeatmapDataScaleType.Actual)
            {
                VisualizationTypeUtils.SetDataScaleType(type.Value, HeatmapDataScaleType.Custom);
            }
        }

        /// <summary>
        /// Whether every range bound of the visualization holds its default value, so its Custom
        /// scale draws as the Default one.
        /// </summary>
        public static bool IsCustomValueSameAsDefault(VisualizationType type)
        {
            foreach (var property in typeof(AppSettings).GetProperties())
            {
                if (VisualizationTypeUtils.GetVisualizationTypeForRangeMinMaxPropertyName(property.Name) == type
                    && !Equals(property.GetValue(AppSettings.Default), AppSettings.Default.GetPropertyDefaultValue(property.Name)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Values below it are left out of a position's popup: the start of the legend while
        /// values below the minimum are hidden.
        /// </summary>
        public static double GetPopupThresholdMin(VisualizationType type, double? legendBegin)
        {
            return AppSettings.Default.IsHideBelowMinimum && VisualizationTypeUtils.GetIsHideBelowMinimumVisible(type)
                ? legendBegin ?? VisualizationTypeUtils.GetAppSettingsMinValueFor(type)
                : double.MinValue;
        }

        #endregion

        #region Values

        /// <summary>
        /// Keeps the two greatest values seen; both start at <see cref="double.MinValue"/>.
        /// </summary>
        public static void AccumulateTopTwo(ref double primary, ref double secondary, double value)
        {
            if (primary < value)
            {
                secondary = primary;
                primary = value;
            }
            else if (secondary < value)
            {
                secondary = value;
            }
        }

        /// <summary>
        /// The value the visualization shows: the second greatest for the secondary ones, else the
        /// greatest; null when there is none.
        /// </summary>
        public static double? SelectPrimaryOrSecondary(double primary, double secondary, VisualizationType type)
        {
            var value = type == VisualizationType.SecondaryRssi || type == VisualizationType.LowSecondaryRssi ? secondary : primary;

            return value == double.MinValue ? null : value;
        }

        /// <summary>
        /// The greatest (Primary) or second greatest (Secondary) of the values, or the default
        /// when there are not that many.
        /// </summary>
        public static double GetPrimaryOrSecondaryWeight(IEnumerable<double> values, DeepnessType deepness, double defaultValue)
        {
            var sorted = values.OrderByDescending(o => o).ToList();
            var index = (int)deepness;

            return index < sorted.Count ? sorted[index] : defaultValue;
        }

        /// <summary>
        /// The value the visualization shows at a point for the given access points, or null when
        /// none of them has one.
        /// </summary>
        public static double? GetMaxOrDefault(WgPack weight, IEnumerable<Mac> bssids, VisualizationType type)
        {
            if (weight == null || bssids == null)
                return null;

            var parameter = VisualizationTypeHelpers.GetParameterType(type);
            double primary = double.MinValue;
            double secondary = double.MinValue;
            foreach (var bssid in bssids)
            {
                if (weight[bssid].TryGetParameterValue(parameter, out double value))
                {
                    AccumulateTopTwo(ref primary, ref secondary, value);
                }
            }

            return SelectPrimaryOrSecondary(primary, secondary, type);
        }

        /// <summary>
        /// The least and greatest value the visualization shows over the weights; the
        /// visualization's own range when the weights hold none.
        /// </summary>
        public static (double Min, double Max) GetWeightsValueRange(IReadOnlyDictionary<Point, WgPack> weights, IEnumerable<Mac> bssids, VisualizationType type)
        {
            return GetActualRange(weights, bssids?.ToList(), type)
                   ?? (VisualizationTypeUtils.GetAppSettingsMinValueFor(type), VisualizationTypeUtils.GetAppSettingsMaxValueFor(type));
        }

        /// <summary>
        /// Reads the actual range of the weights when asked (null when they hold no value), so a
        /// legend can take it when the actual scale is chosen.
        /// </summary>
        public static Func<(double Min, double Max)?> GetActualRangeFromWeights(IReadOnlyDictionary<Point, WgPack> weights, IEnumerable<Mac> bssids, VisualizationType type)
        {
            var list = bssids?.ToList();

            return () => GetActualRange(weights, list, type);
        }

        private static (double Min, double Max)? GetActualRange(IReadOnlyDictionary<Point, WgPack> weights, List<Mac> bssids, VisualizationType type)
        {
            (double Min, double Max)? result = null;
            if (weights != null && bssids != null)
            {
                foreach (var pack in weights.Values)
                {
                    var value = GetMaxOrDefault(pack, bssids, type);
                    if (value.HasValue)
                    {
                        result = result.HasValue
                            ? (Math.Min(result.Value.Min, value.Value), Math.Max(result.Value.Max, value.Value))
                            : (value.Value, value.Value);
                    }
                }
            }

            return result;
        }

        #endregion

        #region Images

        /// <summary>
        /// The part of the region where the surfaces (at the given deepness) stay below the
        /// minimum, so it can be hidden.
        /// </summary>
        public static Geometry GetBelowMinimumRegionGeometry(Geometry region, IEnumerable<WeightedTriangulation> surfaces, double minimum, DeepnessType deepness)
        {
            if (region == null)
                throw new ParameterException(nameof(region), region);

            // One step from just below the minimum to it: the renderer's top layer is where the
            // surfaces reach the minimum.
            var size = new Size(Math.Max(0, region.Bounds.Right), Math.Max(0, region.Bounds.Bottom));
            var layers = App.HeatmapRenderer.GetRangeVisualizationLayerSet(
                new RangeVisualizationParameters(minimum - 1, minimum, 1),
                GetHeatmapGradientColorPicker(HeatmapGradientType.Default),
                surfaces,
                deepness,
                size);
            var reached = layers.LastOrDefault(o => o.Tag is double tag && tag == minimum)?.Geometry ?? Geometry.Empty;

            var result = Geometry.Combine(region, reached, GeometryCombineMode.Exclude, null);
            result.Freeze();
            return result;
        }

        /// <summary>
        /// The legend of the visualization as a picture for reports: its gradient between the
        /// range's ends (the actual range when given) or its segments.
        /// </summary>
        public static BitmapSource DrawLegendImageForReport(VisualizationType type, (double Min, double Max)? actualRange = null)
        {
            var visual = ImageManagement.CreateHighQualityDrawingVisual();
            using (var context = visual.RenderOpen())
            {
                context.DrawRectangle(Brushes.White, null, new Rect(0, 0, LEGEND_WIDTH, GetLegendHeight()));
                DrawLegend(context, new System.Windows.Point(0, 0), type, actualRange);
            }

            return Render(visual, LEGEND_WIDTH, GetLegendHeight());
        }

        /// <summary>
        /// The heatmap with its legend below it.
        /// </summary>
        public static BitmapSource DrawLegendImageForHeatmap(BitmapSource heatmap, VisualizationType type, (double Min, double Max)? actualRange = null)
        {
            if (heatmap == null)
                throw new ParameterException(nameof(heatmap), heatmap);

            var width = Math.Max(heatmap.PixelWidth, LEGEND_WIDTH);
            var height = heatmap.PixelHeight + GetLegendHeight();
            var visual = ImageManagement.CreateHighQualityDrawingVisual();
            using (var context = visual.RenderOpen())
            {
                context.DrawRectangle(Brushes.White, null, new Rect(0, 0, width, height));
                context.DrawImage(heatmap, new Rect(0, 0, heatmap.PixelWidth, heatmap.PixelHeight));
                DrawLegend(context, new System.Windows.Point(0, heatmap.PixelHeight), type, actualRange);
            }

            return Render(visual, width, height);
        }

        /// <summary>
        /// The zone's map fitted into a square of the given size.
        /// </summary>
        public static BitmapSource RenderZonePreviewImage(ZoneBase zone, int size = ZONE_PREVIEW_IMAGE_SIZE)
        {
            if (zone == null)
                throw new ParameterException(nameof(zone), zone);

            var image = zone.Map?.Image;
            if (image == null)
                return null;

            return ImageManagement.FitImage(image, size, size);
        }

        /// <summary>
        /// The marker of an access point on the map: a dot of its band's colour, as large as the
        /// marker type asks, ringed when selected.
        /// </summary>
        public static Icon GetAccessPointMarkerIcon(AccessPointMarkerType type, BandType band, bool isSelected = false)
        {
            double diameter;
            switch (type)
            {
                case AccessPointMarkerType.Small:
                    diameter = 12;
                    break;
                case AccessPointMarkerType.Large:
                    diameter = 28;
                    break;
                case AccessPointMarkerType.None:
                    diameter = 1;
                    break;
                default:
                    diameter = 20;
                    break;
            }

            var color = type == AccessPointMarkerType.None ? Colors.Transparent : GetBandColorPicker().GetColorForIndex(GetBandColorIndexer()(band));
            var visual = ImageManagement.CreateHighQualityDrawingVisual();
            using (var context = visual.RenderOpen())
            {
                var radius = diameter / 2;
                var pen = isSelected && type != AccessPointMarkerType.None ? new Pen(Brushes.Black, Math.Max(1, diameter / 8)) : new Pen(Brushes.White, 1);
                context.DrawEllipse(new SolidColorBrush(color), pen, new System.Windows.Point(radius, radius), radius - pen.Thickness / 2, radius - pen.Thickness / 2);
            }

            return new Icon { Source = Render(visual, diameter, diameter), Size = new Size(diameter, diameter) };
        }

        private static double GetLegendHeight() => LEGEND_BAR_HEIGHT + 2 * LEGEND_TEXT_SIZE + 8;

        private static void DrawLegend(DrawingContext context, System.Windows.Point origin, VisualizationType type, (double Min, double Max)? actualRange)
        {
            var bar = new Rect(origin.X + 4, origin.Y + 4, LEGEND_WIDTH - 8, LEGEND_BAR_HEIGHT);
            var textY = bar.Bottom + 2;
            var sectors = GetLegendSectors(type);
            if (sectors != null)
            {
                var width = bar.Width / sectors.Length;
                for (var i = 0; i < sectors.Length; i++)
                {
                    var rect = new Rect(bar.X + i * width, bar.Y, width, bar.Height);
                    context.DrawRectangle(new SolidColorBrush(sectors[i].Color), null, rect);
                    context.DrawText(GetText(sectors[i].Text), new System.Windows.Point(rect.X, textY));
                }
            }
            else
            {
                var picker = GetHeatmapGradientColorPicker(AppSettings.Default.HeatmapGradientTypeCurrent, IsReversedGradientType(type));
                var brush = picker.GetLinearGradientBrush();
                context.DrawRectangle(brush, null, bar);

                var parameter = VisualizationTypeHelpers.GetParameterType(type);
                var begin = actualRange?.Min ?? VisualizationTypeUtils.GetAppSettingsMinValueFor(type);
                var end = actualRange?.Max ?? VisualizationTypeUtils.GetAppSettingsMaxValueFor(type);
                var endText = GetText(AccessPointParameters.GetFormattedParameterValue(parameter, end));
                context.DrawText(GetText(AccessPointParameters.GetFormattedParameterValue(parameter, begin)), new System.Windows.Point(bar.X, textY));
                context.DrawText(endText, new System.Windows.Point(bar.Right - endText.Width, textY));
            }
        }

        private static LegendSectorParameters[] GetLegendSectors(VisualizationType type)
        {
            switch (type)
            {
                case VisualizationType.AccessPointQuantityCoverage:
                    return GetAccessPointQuantityLegendSectors();
                case VisualizationType.BandCoverage:
                    return GetBandLegendSectors();
                case VisualizationType.PhyCoverage:
                    return GetPhyLegendSectors();
                case VisualizationType.LowSnr:
                case VisualizationType.LowRssi:
                case VisualizationType.HighNoise:
                case VisualizationType.LowSir:
                case VisualizationType.LowSecondaryRssi:
                case VisualizationType.LowDownload:
                case VisualizationType.LowUpload:
                    return GetTroubleshootingLegendSectors();
                default:
                    return null;
            }
        }

        private static FormattedText GetText(string text)
        {
            return new FormattedText(text ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), LEGEND_TEXT_SIZE, Brushes.Black, 1.0);
        }

        private static BitmapSource Render(Visual visual, double width, double height)
        {
            var bitmap = new RenderTargetBitmap((int)Math.Ceiling(width), (int)Math.Ceiling(height), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            bitmap.Freeze();
            return bitmap;
        }

        #endregion
    }
}
