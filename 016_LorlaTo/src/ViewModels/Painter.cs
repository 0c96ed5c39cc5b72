/*
 * Turns a snapshot's measured or predicted signal data into heatmap pictures, and supplies default
 * values for map drawing elements. GetHeatmap computes per-point path data once, using a grid step
 * from GetDefaultStepMap. It turns that data into per-BSSID RSSI and interference boxes and caches
 * both, plus a Delaunay triangulation, on the snapshot. GetVisualizationElement then builds one
 * Surface per BSSID, optionally grouped by band or PHY, and hands them to the layer builders with
 * thresholds from AppSettings. The image methods combine that element with wall and router marker
 * elements and render them onto the zone map, or onto a white canvas of the same pixel size. The
 * remaining methods are standalone lookups for drawing-element widths, materials, colors, icons
 * and channel widths.
 */
namespace LorlaTo.ViewModels
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;

	using BaseFramework.Core.Exceptions;

	using LorlaTo.Core;
	using LorlaTo.Core.Data;
	using LorlaTo.Core.Data.Predictive;
	using LorlaTo.Core.Heatmaps;
	using LorlaTo.Core.Heatmaps.Render;
	using LorlaTo.Views.Controls;

	using PredictiveConfiguration;

	using Reports.Data;

	using Point = LorlaTo.Core.Heatmaps.Point;

	public static class Painter
	{
		/// <summary>
		/// Target number of grid cells across the zone area; the starting step is the square root
		/// of area divided by this count.
		/// </summary>
		private const int DEFAULT_BLOCKS_COUNT = 15000;
		/// <summary>
		/// Upper limit on grid cells; a step that would produce more cells than this is enlarged to
		/// fit.
		/// </summary>
		private const int MAX_BLOCKS_COUNT = 7000000;
		/// <summary>
		/// Lower limit on the grid step, applied after walls have pulled the step down.
		/// </summary>
		private const float MIN_STEP_HEATMAP = 0.01f;
		/// <summary>
		/// Limit on how many cells, at twice the step, the largest bent wall may span; see the last
		/// adjustment in GetDefaultStepMap.
		/// </summary>
		private const int MAX_BLOCKS_FOR_BENT_WALL = 300;

		/// <summary>
		/// Picks the heatmap grid step so that it is no coarser than thin walls, doors and windows,
		/// while keeping the cell count bounded. Example: a 30 x 20 zone has an area of 600, so the
		/// start is sqrt(600/15000) = 0.2. A door lowers it to 0.05, giving 600/0.0025 = 240000
		/// cells. Then coef = round(sqrt(240000)*0.04) = 20 and maxBoxOptimized = 0.05*20 = 1.0.
		/// </summary>
		public static float GetDefaultStepMap(Zone zone, out float maxBoxOptimized,
			out bool callSetWallOptimaze)
		{
			float result;
			float maxValue;
			float square;
			float step;
			float scaleThickness;
			int coef;

			scaleThickness = 3;

			double segmentsTotalLength = 0;

			square = (float)(zone.Width * zone.Height);
			double maxBentWallSize = 0;
			// Starting step rounded to two decimals; walls below can only lower it, before the
			// clamps further down.
			result = (float)Math.Round(Math.Sqrt(square / DEFAULT_BLOCKS_COUNT), 2);
			foreach (Wall wall in zone.Walls)
			{
				// Every element type adds its length here, including doors and windows; the total
				// only drives callSetWallOptimaze.
				segmentsTotalLength += Math.Sqrt(Math.Pow(wall.Begin.X - wall.End.X, 2) +
						Math.Pow(wall.Begin.Y - wall.End.Y, 2));
				// Doors and windows force a step of 0.05; other elements use a third of their
				// width, so a 0.3-wide wall gives 0.1.
				step =
					(float)
						Math.Round(
							(wall.Type == (int) MapDrawingElementType.Door ||
							wall.Type == (int) MapDrawingElementType.Window) ? 0.05f
								: wall.Width / scaleThickness, 2);

				if (step < result)
				{
					result = step;
				}

				// Only bent elements of Wall type count here, and the size is width times chord
				// length, so a 0.3 x 10 bent wall gives 3.
				var segmentsLength = wall.Type == (int) MapDrawingElementType.Wall && wall.Bend != 0
					? wall.Width * (wall.End - wall.Begin).Length
					: 0;

				if (segmentsLength > maxBentWallSize)
				{
					maxBentWallSize = segmentsLength;
				}
			}

			if (result < MIN_STEP_HEATMAP)
			{
				result = MIN_STEP_HEATMAP;
			}

			maxValue = square / (result * result);

			// Example: an area of 100000 at step 0.1 gives 10,000,000 cells, so the step becomes
			// round(sqrt(100000/7000000), 2) = 0.12, which gives about 6.94 million cells.
			if (maxValue > MAX_BLOCKS_COUNT)
			{
				result = (float)Math.Max(Math.Round(Math.Sqrt(square / MAX_BLOCKS_COUNT), 2), 0.01f);

				maxValue = square / (result * result);
			}

			// Example: a bent-wall size of 300 at step 0.1 gives 300/0.2 = 1500 > 300, so the step
			// becomes 300/600 = 0.5. maxValue is not recomputed here, so coef below still uses the
			// earlier cell count.
			if (maxBentWallSize / (result * 2) > MAX_BLOCKS_FOR_BENT_WALL)
			{
				result = (float)maxBentWallSize / (MAX_BLOCKS_FOR_BENT_WALL * 2);
			}

			coef = (int)Math.Round(Math.Sqrt(maxValue) * 0.04);

			maxBoxOptimized = result * coef;

			// True when the wall length measured in steps exceeds 2000, e.g. a total of 120 at
			// step 0.05 gives 2400.
			callSetWallOptimaze = segmentsTotalLength / result > 2000;

			return result;
		}

		/// <summary>
		/// Builds the visualization element for one snapshot and caches intermediate results on it.
		/// HeatmapPointWeights, once set, skips the whole calculation; Triangulation, once set, is
		/// reused. If a report heatmap is given, per-access-point summary rows are also added to
		/// it.
		/// </summary>
		private static MapViewVisualizationElement GetHeatmap(Snapshot snapshot, VisualizationType type,
			List<Mac> keys, HeatmapBase heatmap)
		{
			if (snapshot == null)
			{
				throw new ParameterException(nameof(snapshot), snapshot);
			}

			Dictionary<Point, Dictionary<Mac, double>> heatmapDataPoints;

			if (snapshot.HeatmapPointWeights == null)
			{
				var step = GetDefaultStepMap(snapshot.Parent, out var boxSizeOptimized, out bool callOptimaze);
				var heatmapCancellationTokenSource = new CancellationTokenSource();

				// The token comes from a source created just above and kept only in this method.
				heatmapDataPoints = ProjectManagement.CalculationHeatmap(snapshot, step,
					ParametersProvider.WallMaterials,
					boxSizeOptimized,
					callOptimaze,
					heatmapCancellationTokenSource.Token);

				if (heatmapDataPoints != null && heatmapDataPoints.Count > 0)
				{
					// New results are merged into the existing data only for points already
					// present, and only for MACs not yet recorded there. Points that exist only in
					// the new result are not added.
					if (snapshot.HeatmapDataPoints != null)
					{
						foreach (var dataPointAdd in heatmapDataPoints)
						{
							if (snapshot.HeatmapDataPoints.TryGetValue(dataPointAdd.Key,
								out var dataItemAdd))
							{
								foreach (var itemAdd in dataPointAdd.Value)
								{
									if (!dataItemAdd.ContainsKey(itemAdd.Key))
									{
										dataItemAdd.Add(itemAdd.Key, itemAdd.Value);
									}
								}
							}
						}
					}
					else
					{
						snapshot.HeatmapDataPoints = heatmapDataPoints;
					}

					// Weights below are derived from the merged dictionary on the snapshot, not
					// from the raw new result.
					heatmapDataPoints = snapshot.HeatmapDataPoints;
				}

				if (heatmapDataPoints != null)
				{
					snapshot.HeatmapPointWeights = GetHeatmapPointWeights(snapshot, heatmapDataPoints);
				}
			}

			var weights = snapshot.HeatmapPointWeights;

			// A null key list means every checked band of every router whose Model is above zero.
			keys ??= GetCheckedBssids(snapshot);

			if (heatmap != null)
			{
				AddRoutersToReportHeatmap(snapshot, keys, type, weights, heatmap);
			}

			// The triangulation is built over the weighted points only once per snapshot and then
			// reused for every visualization type.
			snapshot.Triangulation ??= GetDelaunayTriangulation(weights.Keys.ToList());
			var element = GetVisualizationElement(snapshot, snapshot.Triangulation, weights, type, keys);

			return element;
		}

		/// <summary>
		/// Collects BSSIDs in router order, then band order. Routers with Model 0 or below are
		/// skipped even when their bands are checked.
		/// </summary>
		public static List<Mac> GetCheckedBssids(Snapshot snapshot)
		{
			var keys = new List<Mac>();
			foreach (Router router in snapshot.Routers)
			{
				if (router.Model > 0)
				{
					foreach (RouterBand band in router.Bands)
					{
						if (band.IsChecked)
						{
							keys.Add(band.Bssid);
						}
					}
				}
			}

			return keys;
		}

		/// <summary>
		/// Adds one AccessPoint summary to the report heatmap for each key that resolves to a band
		/// on the snapshot; keys with no matching band are skipped silently.
		/// </summary>
		private static void AddRoutersToReportHeatmap(Snapshot snapshot, List<Mac> keys, VisualizationType type,
			Dictionary<Point, WgPack> weights, HeatmapBase heatmap)
		{
			var param = type.GetParameterType();
			foreach (var key in keys)
			{
				if (snapshot.TryGetBand(key, out RouterBand band))
				{
					// SSIDs longer than 32 characters are cut to 31 characters plus an ellipsis,
					// so a 40-character SSID becomes 32 characters. An empty Mode shows the
					// NoValue text.
					var accessPoint = new AccessPoint(heatmap)
					{
						Bssid = (string)band.Bssid,
						Security = band.Security.Format(Resources.Strings.Doc.NoValue),
						Ssid = (band.Ssid.Length <= 32) ? band.Ssid : band.Ssid.Substring(0, 31) + "…",
						Channel = band.ChannelStruct.GetChannelAndBandFormatted(Resources.Strings.Doc.App_GHz),
						Phy =
							band.Mode != string.Empty ? band.Mode : Resources.Strings.Doc.NoValue,
						Vendor = band.Vendor,
						MaxValue = AccessPointParameters.GetFormattedParameterValue(param,
							Math.Round(GetMaxWeight(snapshot, weights, key, param), 2)),
					};

					heatmap.Add(accessPoint);
				}
			}
		}

		/// <summary>
		/// Returns the peak value of the given parameter for one BSSID. For RSSI it uses the band's
		/// own transmit power and antenna gain rather than measured points; a band that cannot be
		/// found gives the RSSI minimum. For other parameters it scans every weight pack, starting
		/// from the parameter's minimum. For example, interference values -80, -70 and -75 give
		/// -70.
		/// </summary>
		private static double GetMaxWeight(Snapshot snapshot, Dictionary<Point, WgPack> weights, Mac key,
			AccessPointParameterType type)
		{
			double result;
			double value;
			if (type == AccessPointParameterType.RSSI)
			{
				if (!snapshot.TryGetBand(key, out RouterBand band))
				{
					result = AccessPointParameters.GetMinValue(AccessPointParameterType.RSSI);
				}
				else
				{
					result = band.TransmitPower + band.Antenna?.Gain ?? 0;
				}
			}
			else
			{
				result = AccessPointParameters.GetMinValue(type);
				foreach (WgPack pack in weights.Values)
				{
					value = pack[key][type];
					if (result < value)
					{
						result = value;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Any exception from building the triangulation, including cancellation through the token,
		/// is swallowed and turned into a null result. Callers then get a null triangulation
		/// instead of an error.
		/// </summary>
		public static ITriangulation GetDelaunayTriangulation(List<Point> points, CancellationToken? token = null)
		{
			try
			{
				return new DelaunayTriangulation(points, token);
			}
			catch
			{
				// ignored
				return null;
			}
		}

		/// <summary>
		/// Builds the layered heatmap for one visualization type. The first switch groups surfaces:
		/// one per BSSID for most types, by band for BandCoverage and by PHY for PhyCoverage. The
		/// second switch reads the matching thresholds from AppSettings. The final switch passes
		/// both to the layer builder with the matching color picker. Types not listed in all three
		/// switches raise ParameterException.
		/// </summary>
		public static MapViewVisualizationElement GetVisualizationElement(Snapshot snapshot,
		ITriangulation triangulation,
		Dictionary<Point, WgPack> heatmapPointWeights,
		VisualizationType type,
		List<Mac> keys = null,
		Progress progress = null)
		{
			if (snapshot == null)
			{
				throw new ParameterException(nameof(snapshot), snapshot);
			}

			if (!Enum.IsDefined(typeof(VisualizationType), type))
			{
				throw new ParameterException(nameof(type), type);
			}

			RangeVisualizationParameters rangeParameters = null;
			CoverageVisualizationParameters coverageVisualizationParameters = null;
			TroubleshootingVisualizationParameters troubleshootingVisualizationParameters = null;
			List<Surface> surfaces = null;
			Dictionary<BandType, List<Surface>> surfacesBand = null;
			Dictionary<PhyType, List<Surface>> surfacesPhy = null;
			MapViewVisualizationElement mapViewVisualizationElement;
			// The output size is in map pixels, i.e. zone size in units times MapScale, the same
			// scale applied to the cutting points below.
			Size size = new(snapshot.Parent.Width * snapshot.Parent.MapScale,
				snapshot.Parent.Height * snapshot.Parent.MapScale);
			AccessPointParameterType modelType = type.GetParameterType();
			keys ??= GetCheckedBssids(snapshot);

			switch (type)
			{
				case VisualizationType.RssiRadio:
					{
						surfaces = GetSurfaces(keys, triangulation, heatmapPointWeights, modelType);
						break;
					}

				case VisualizationType.RssiRadioSecond:
					{
						surfaces = GetSurfaces(keys, triangulation, heatmapPointWeights, modelType);
						break;
					}
				case VisualizationType.SignalToInterference:
					{
						surfaces = GetSurfaces(keys, triangulation, heatmapPointWeights, modelType);
						break;
					}

				case VisualizationType.AcessPointCoverage:
					{
						surfaces = GetSurfaces(keys, triangulation, heatmapPointWeights, modelType);
						break;
					}

				case VisualizationType.BandCoverage:
					{
						surfacesBand = GetSurfacesForBand(snapshot, keys, triangulation, heatmapPointWeights,
							modelType);
						break;
					}

				case VisualizationType.PhyCoverage:
					{
						surfacesPhy = GetSurfacesForPhy(snapshot, keys, triangulation, heatmapPointWeights,
							modelType);
						break;
					}

				case VisualizationType.WeakSignalLevel:
				case VisualizationType.LowSirValues:
				case VisualizationType.SecondLevelBadLevel:
				{
					surfaces = GetSurfaces(keys, triangulation, heatmapPointWeights, modelType);
					break;
				}

				default:
					throw new ParameterException(nameof(type), type);
			}

			switch (type)
			{
				case VisualizationType.RssiRadio:
					{
						rangeParameters = new RangeVisualizationParameters(AppSettings.Default.HeatmapRssiMin,
							AppSettings.Default.HeatmapRssiMax);
						break;
					}

				case VisualizationType.SignalToInterference:
					{
						rangeParameters = new RangeVisualizationParameters(AppSettings.Default.HeatmapSirMin,
							AppSettings.Default.HeatmapSirMax);
						break;
					}
				case VisualizationType.RssiRadioSecond:
					{
						rangeParameters = new RangeVisualizationParameters(
							AppSettings.Default.HeatmapSecondaryRssiMin,
							AppSettings.Default.HeatmapSecondaryRssiMax);
						break;
					}

				case VisualizationType.AcessPointCoverage:
					{
						coverageVisualizationParameters = new CoverageVisualizationParameters(
							AppSettings.Default.HeatmapAccessPointQuantityMin);
						break;
					}

				case VisualizationType.BandCoverage:
					{
						coverageVisualizationParameters =
							new CoverageVisualizationParameters(AppSettings.Default.HeatmapBandMin);
						break;
					}

				case VisualizationType.PhyCoverage:
					{
						coverageVisualizationParameters =
							new CoverageVisualizationParameters(AppSettings.Default.HeatmapPhyMin);
						break;
					}

				case VisualizationType.WeakSignalLevel:
					{
						troubleshootingVisualizationParameters = new TroubleshootingVisualizationParameters(
							AppSettings.Default.HeatmapLowRssiAcceptable,
							AppSettings.Default.HeatmapLowRssiCritical);
						break;
					}

				case VisualizationType.LowSirValues:
					{
						troubleshootingVisualizationParameters = new TroubleshootingVisualizationParameters(
							AppSettings.Default.HeatmapLowSirAcceptable,
							AppSettings.Default.HeatmapLowSirCritical);
						break;
					}

				case VisualizationType.SecondLevelBadLevel:
					{
						troubleshootingVisualizationParameters = new TroubleshootingVisualizationParameters(
							AppSettings.Default.HeatmapLowSecondaryRssiAcceptable,
							AppSettings.Default.HeatmapLowSecondaryRssiCritical);
						break;
					}

				default:
					throw new ParameterException(nameof(type), type);
			}

			// The secondary RSSI types use linear deepness; primary RSSI, SIR and the weak-signal
			// and low-SIR troubleshooting types use logarithmic deepness.
			LayerSet set = type switch
			{
				VisualizationType.RssiRadio or
					VisualizationType.SignalToInterference
					=> Visualizations.GetRangeVisualizationLayerSet(rangeParameters,
							BasePainter.GetHeatmapGradientColorPicker(AppSettings.Default.HeatmapGradientTypeCurrent)
							, surfaces, DeepnessType.Logarithmic, size, progress),
				VisualizationType.RssiRadioSecond
					=> Visualizations.GetRangeVisualizationLayerSet(rangeParameters,
							BasePainter.GetHeatmapGradientColorPicker(AppSettings.Default.HeatmapGradientTypeCurrent)
							, surfaces, DeepnessType.Linear, size, progress),
				VisualizationType.AcessPointCoverage => Visualizations.GetAccessPointCoverageVisualizationLayerSet(
						coverageVisualizationParameters, BasePainter.GetAccessPointQuantityColorPicker(), surfaces,
						size, progress),
				VisualizationType.BandCoverage => Visualizations.GetCoverageVisualizationLayerSet(
						coverageVisualizationParameters, BasePainter.GetBandColorPicker(),
						BasePainter.GetBandColorIndexer(), surfacesBand, size, progress),
				VisualizationType.PhyCoverage => Visualizations.GetCoverageVisualizationLayerSet(
						coverageVisualizationParameters, BasePainter.GetPhyColorPicker(), BasePainter.GetPhyColorIndexer(),
						surfacesPhy, size, progress),
				VisualizationType.WeakSignalLevel => Visualizations.GetTroubleshootingVisualizationLayerSet(
						troubleshootingVisualizationParameters, BasePainter.GetTroubleshootingColorPicker(),
						surfaces, DeepnessType.Logarithmic, size, progress, false),
				VisualizationType.LowSirValues
					=> Visualizations.GetTroubleshootingVisualizationLayerSet(troubleshootingVisualizationParameters,
							BasePainter.GetTroubleshootingColorPicker(), surfaces, DeepnessType.Logarithmic, size,
							progress, false),
				VisualizationType.SecondLevelBadLevel
					=> Visualizations.GetTroubleshootingVisualizationLayerSet(troubleshootingVisualizationParameters,
							BasePainter.GetTroubleshootingColorPicker(), surfaces, DeepnessType.Linear, size, progress,
							false),

				_ => throw new ParameterException(nameof(type), type),
			};

			// A null layer set yields a null element; otherwise the zone's cutting polygon is
			// converted to pixel coordinates so that drawing can be clipped to it.
			if (set != null)
			{
				mapViewVisualizationElement = new MapViewVisualizationElement(set)
				{
					CuttingPoints =
						snapshot.Parent.Cutting.Points
							.Select(o => new System.Windows.Point(o.X * snapshot.Parent.MapScale,
								o.Y * snapshot.Parent.MapScale)).ToList()
							.AsReadOnly(),
					IsIsolineBordersVisible = false,
				};
			}
			else
			{
				mapViewVisualizationElement = null;
			}

			return mapViewVisualizationElement;
		}

		/// <summary>
		/// Converts a triangulation into drawable dots and edges for display; a null triangulation
		/// gives a null element.
		/// </summary>
		public static MapViewTriangulationElement GetTriangulationElement(ITriangulation triangulation)
		{
			MapViewTriangulationElement mapViewTriangulationElement = null;
			if (triangulation != null)
			{
				IEnumerable<MapViewTriangulationElement.Dot> dots = triangulation.Points.Select(
				o => new MapViewTriangulationElement.Dot((System.Windows.Point)o));
				IEnumerable<MapViewTriangulationElement.Edge> edges = triangulation.Segments.Select(o =>
						new MapViewTriangulationElement.Edge((System.Windows.Point)o.Begin,
							(System.Windows.Point)o.End));

				mapViewTriangulationElement = new MapViewTriangulationElement(dots, edges)
				{ UseDetailedDots = false };
			}

			return mapViewTriangulationElement;
		}

		/// <summary>
		/// Creates one Surface per key, in key order. The extra arguments are given in the order
		/// GetWeightPoint reads them: parameter type, then MAC, then weights.
		/// </summary>
		private static List<Surface> GetSurfaces(List<Mac> keys, ITriangulation triangulation,
			Dictionary<Point, WgPack> heatmapPointWeights,
			AccessPointParameterType type)
		{
			var surfaces = new List<Surface>();
			foreach (var key in keys)
			{
				var surface = new Surface(triangulation,
					GetWeightPoint, type, key, heatmapPointWeights);
				surfaces.Add(surface);
			}

			return surfaces;
		}

		/// <summary>
		/// Groups surfaces into three fixed band buckets that are always present, even when empty.
		/// Bands of any other type, and keys with no matching band, are dropped.
		/// </summary>
		private static Dictionary<BandType, List<Surface>> GetSurfacesForBand(Snapshot snapshot,
			List<Mac> keys,
			ITriangulation triangulation, Dictionary<Point, WgPack> heatmapPointWeights,
			AccessPointParameterType type)
		{
			var result = new Dictionary<BandType, List<Surface>>();
			result.Add(BandType._2_4GHz, new List<Surface>());
			result.Add(BandType._5GHz, new List<Surface>());
			result.Add(BandType._6GHz, new List<Surface>());

			foreach (var key in keys)
			{
				if (snapshot.TryGetBand(key, out RouterBand band))
				{
					if (result.TryGetValue(band.Type, out var list))
					{
						var surfaceBand = new Surface(triangulation,
							GetWeightPoint, type, key, heatmapPointWeights);
						list.Add(surfaceBand);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Groups surfaces by every PHY listed in the band's Mode, split on '/'. For example
		/// "a/n/ac" adds the same Surface instance to the A, N and AC lists. Matching is exact and
		/// case-sensitive; unknown tokens map to None, which has no bucket, so they are dropped.
		/// </summary>
		private static Dictionary<PhyType, List<Surface>> GetSurfacesForPhy(Snapshot snapshot,
			List<Mac> keys,
			ITriangulation triangulation, Dictionary<Point, WgPack> heatmapPointWeights,
			AccessPointParameterType type)
		{
			var result = new Dictionary<PhyType, List<Surface>>();
			result.Add(PhyType.A, new List<Surface>());
			result.Add(PhyType.B, new List<Surface>());
			result.Add(PhyType.G, new List<Surface>());
			result.Add(PhyType.N, new List<Surface>());
			result.Add(PhyType.AC, new List<Surface>());
			result.Add(PhyType.AX, new List<Surface>());
			result.Add(PhyType.BE, new List<Surface>());

			foreach (var key in keys)
			{
				if (snapshot.TryGetBand(key, out RouterBand band))
				{
					var surfaceBand = new Surface(triangulation,
						GetWeightPoint, type, key, heatmapPointWeights);

					foreach (var phyTypeString in new List<string>(band.Mode.Split('/')))
					{
						PhyType phyType = phyTypeString switch
						{
							"a" => PhyType.A,
							"b" => PhyType.B,
							"g" => PhyType.G,
							"n" => PhyType.N,
							"ac" => PhyType.AC,
							"ax" => PhyType.AX,
							"be" => PhyType.BE,
							_ => PhyType.None,
						};

						if (result.TryGetValue(phyType, out var list))
						{
							list.Add(surfaceBand);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Turns per-point path values into per-BSSID RSSI and interference boxes. Only checked
		/// bands are used. RSSI is transmit power plus antenna gain minus the stored value. For
		/// example, 20 + 3 - 80 = -57, which is kept only if it is above the RSSI minimum. Every
		/// input point gets an entry, even when its pack ends up empty.
		/// </summary>
		public static Dictionary<Point, WgPack> GetHeatmapPointWeights(Snapshot snapshot,
			Dictionary<Point, Dictionary<Mac, double>> dataPoints)
		{
			var result = new Dictionary<Point, WgPack>();

			foreach (var dataPoint in dataPoints)
			{
				var dataItems = new Dictionary<RouterBand, double>();
				foreach (var item in dataPoint.Value)
				{
					if (snapshot.TryGetBand(item.Key, out RouterBand band) && band.IsChecked)
					{
						var value = band.TransmitPower + (band.Antenna?.Gain ?? 0) - item.Value;
						if (value > AccessPointParameters.GetMinValue(AccessPointParameterType.RSSI))
						{
							dataItems.Add(band, value);
						}
					}
				}

				var pack = new WgPack(10);
				foreach (var dataItem in dataItems)
				{
					// Interference for a band is the strongest RSSI among the other kept bands
					// whose channels intersect its own, starting from the interference minimum.
					// For example, A at -57, B at -65 on an overlapping channel and C at -50 on a
					// separate channel give A an interference of -65.
					double interference = AccessPointParameters
						.GetMinValue(AccessPointParameterType.Interference);

					foreach (var dataItemSelect in dataItems)
					{
						// COMMENT if dataItem.Key == dataItemSelect.Key, dataItemSelect.Value interference from itself
						if (!ReferenceEquals(dataItem.Key, dataItemSelect.Key) &&
							Channel.IsIntersects(dataItem.Key.ChannelStruct, dataItemSelect.Key.ChannelStruct) &&
							interference < dataItemSelect.Value)
						{
							interference = dataItemSelect.Value;
						}
					}

					var box = new WgBox()
					{
						Rssi = dataItem.Value,
						Interference = interference,
					};

					pack[dataItem.Key.Bssid] = box;
				}

				result.Add(dataPoint.Key, pack);
			}

			return result;
		}

		/// <summary>
		/// Callback used by each Surface to sample a point. With no parameter type it returns 0;
		/// with a type but no MAC, no weights or no pack at this point, it returns that type's
		/// minimum. Otherwise it reads the stored value.
		/// </summary>
		private static double GetWeightPoint(Point point, params object[] parameters)
		{
			double result = 0;
			if (parameters.Length >= 1)
			{
				object parameter = parameters[0];
				if (parameter is AccessPointParameterType type)
				{
					result = AccessPointParameters.GetMinValue(type);

					if (parameters.Length >= 3)
					{
						parameter = parameters[1];
						if (parameter is Mac mac)
						{
							if(parameters[2] is Dictionary<Point, WgPack> weights && weights.TryGetValue(point, out var pack))
							{
								result = pack[mac][type];
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Renders a snapshot's heatmap, optionally with walls and router markers, onto the zone
		/// map or onto a blank white canvas of the zone's pixel size. Argument checks run before
		/// the try block and surface as ParameterException. Anything thrown later, including from
		/// the heatmap calculation, is wrapped in RuntimeException.
		/// </summary>
		public static BitmapSource GetVisualizationImage(Snapshot snapshot, ProjectViewModel projectViewModel,
		VisualizationType type,
		List<Mac> keys,
		AccessPointMarkerType markerType, bool isNameMarker,
		Size? fit = null,
		HeatmapBase heatmap = null)
		{
			if (snapshot == null)
			{
				throw new ParameterException(nameof(snapshot), snapshot);
			}

			if (!Enum.IsDefined(typeof(AccessPointMarkerType), markerType))
			{
				throw new ParameterException(nameof(markerType), markerType);
			}

			BitmapSource result = null;
			try
			{
				ZoneViewModel zoneViewModel =
					projectViewModel.Zones.FirstOrDefault(z => ReferenceEquals(z.Prototype, snapshot.Parent));
				SnapshotViewModel snapshotViewModel =
					zoneViewModel.Snapshots.FirstOrDefault(s => ReferenceEquals(s.Prototype, snapshot));
				MapViewAggregationTool tool = new MapViewAggregationTool();
				if (AppSettings.Default.IsWallsVisible)
				{
					// Only wall elements are copied from the zone's wall tool; whether they are
					// drawn depends on the IsWallsVisible setting.
					tool.Elements.AddRange(zoneViewModel.MapViewWallTool.Elements.Where(el => el is MapViewWallElement));
				}

				// Elements are added in drawing order: walls, then the heatmap, then markers.
				tool.Elements.Add(GetHeatmap(snapshot, type, keys, heatmap));
				if (markerType != AccessPointMarkerType.None)
				{
					tool.Elements.Add(GetMapViewDataRouterElements(snapshotViewModel, keys, markerType,
						isNameMarker));
				}

				BitmapSource image = AppSettings.Default.IsMapVisible ?
					ImageWithWhiteBackground(zoneViewModel.Prototype.Map.Image) : ImageManagement.CreateImage(
					(int)(snapshot.Parent.Width * snapshot.Parent.MapScale),
					(int)(snapshot.Parent.Height * snapshot.Parent.MapScale),
					Colors.White);

				Rect? fitRect = null;

				// The scale is the larger of the width and height ratios, so the whole image fits
				// inside the requested size with its aspect ratio kept. For example, a 2000 x 1000
				// image with a 500 x 500 fit gives scale 4 and a 500 x 250 rectangle.
				if (fit.HasValue)
				{
					var scale = Math.Max(image.PixelWidth / fit.Value.Width,
						image.PixelHeight / fit.Value.Height);

					fitRect = new Rect(0,0, image.PixelWidth / scale, image.PixelHeight / scale);
				}

				result = tool.RenderOnBitmap(image, null, fitRect);
			}
			catch (Exception ex)
			{
				throw new RuntimeException(ex);
			}

			return result;
		}

		/// <summary>
		/// Adds the legend for the visualization type to the image from GetVisualizationImage.
		/// Exceptions from that call are already RuntimeException and are wrapped once more here.
		/// </summary>
		public static BitmapSource GetVisualizationWithLegendImage(Snapshot snapshot,
			ProjectViewModel projectViewModel,
			VisualizationType type,
			List<Mac> keys, AccessPointMarkerType markerType, bool isNameMarker, Size? fit = null)
		{
			if (snapshot == null)
			{
				throw new ParameterException(nameof(snapshot), snapshot);
			}

			if (projectViewModel == null)
			{
				throw new ParameterException(nameof(projectViewModel), projectViewModel);
			}

			BitmapSource result;
			try
			{
				result =
					BasePainter.DrawLegendImageForHeatmap(
						GetVisualizationImage(snapshot, projectViewModel, type, keys, markerType, isNameMarker,
							fit),
						type);
			}
			catch (Exception ex)
			{
				throw new RuntimeException(ex);
			}

			return result;
		}

		/// <summary>
		/// Builds router markers for the checked routers. When keys are given, a router is skipped
		/// unless at least one of its bands is in keys, and only checked bands in keys become
		/// access-point markers. A router can therefore appear with an empty marker list when its
		/// matching bands are all unchecked.
		/// </summary>
		public static MapViewMarkersElement GetMapViewDataRouterElements(SnapshotViewModel snapshot, List<Mac> keys,
			AccessPointMarkerType markerType, bool isNameMarker)
		{
			var routerElements = new List<MapViewElement>(snapshot.Routers.Count);

			foreach (var router in snapshot.Routers)
			{
				if (router.MapViewElement.IsChecked)
				{
					if (keys != null)
					{
						if (!router.Data.Bands.Any(o => keys.Contains(o.Bssid)))
						{
							continue;
						}
					}

					var routerElement =
						new MapViewRouterElement(router.MapViewElement, router.MapViewElement.Id);
					// The access-point list is cleared first, so that only the bands selected
					// below appear under this router.
					routerElement.AccessPointElements.Clear();

					// LINQ OrderBy is stable, so the second OrderBy gives the final order: by band
					// type, with ties kept in Id order.
					foreach (var band in router.Data.Bands.OrderBy(o => o.Id).OrderBy(o => o.Type))
					{
						if (band.IsChecked)
						{
							if (keys == null || keys.Contains(band.Bssid))
							{
								var mapViewAccessPointElement =
									new MapViewAccessPointElement(band.Id)
									{
										Name = band.Ssid,
										Marker = BasePainter.GetAccessPointMarkerIcon(markerType, band.Type),
									};

								routerElement.AccessPointElements.Add(mapViewAccessPointElement);
							}
						}
					}

					routerElements.Add(routerElement);
				}
			}

			return new MapViewMarkersElement(routerElements) { IsLabelsVisible = isNameMarker };
		}

		/// <summary>
		/// Renders the zone map, or a white canvas when the map is hidden, with wall elements drawn
		/// on top only when the zone has walls. Failures are wrapped in RuntimeException.
		/// </summary>
		public static BitmapSource GetMapImage(ZoneViewModel zoneViewModel)
		{
			if (zoneViewModel == null)
			{
				throw new ParameterException(nameof(zoneViewModel), zoneViewModel);
			}

			BitmapSource result;
			try
			{
				BitmapSource image = AppSettings.Default.IsMapVisible ?
					ImageWithWhiteBackground(zoneViewModel.Prototype.Map.Image) : ImageManagement.CreateImage(
					(int)(zoneViewModel.Prototype.Width * zoneViewModel.Prototype.MapScale),
					(int)(zoneViewModel.Prototype.Height * zoneViewModel.Prototype.MapScale),
					Colors.White);

				if (zoneViewModel.Walls.Count > 0)
				{
					MapViewAggregationTool tool = new MapViewAggregationTool();
					foreach (MapViewElement element in zoneViewModel.MapViewWallTool.Elements)
					{
						if (element is MapViewWallElement wall)
						{
							// Each wall element is copied into a new element for this render
							// rather than reusing the one from the zone tool.
							tool.Elements.Add(new MapViewWallElement(wall));
						}
					}

					result = tool.RenderOnBitmap(image);
				}
				else
				{
					result = image;
				}
			}
			catch (Exception ex)
			{
				throw new RuntimeException(ex);
			}

			return result;
		}

		/// <summary>
		/// Flattens an image onto an opaque white canvas of the same pixel size and DPI, so
		/// transparent areas render white in exports.
		/// </summary>
		public static BitmapSource ImageWithWhiteBackground(BitmapSource image)
		{
			BitmapSource background;
			int width = image.PixelWidth;
			int height = image.PixelHeight;
			background = ImageManagement.CreateImage(width, height, Colors.White);
			RenderTargetBitmap rtb = new RenderTargetBitmap(width, height, image.DpiX, image.DpiY,
				PixelFormats.Pbgra32);
			DrawingVisual drawingVisual = new DrawingVisual();
			using (DrawingContext context = drawingVisual.RenderOpen())
			{
				context.DrawImage(background, new Rect(0, 0, width, height));
				context.DrawImage(image, new Rect(0, 0, width, height));
			}

			rtb.Render(drawingVisual);

			return rtb;
		}

		/// <summary>
		/// Checked routers get the normal light icon; unchecked ones get the no-connect variant.
		/// </summary>
		public static BaseFramework.Controls.Icon GetRouterMarkerIcon(bool isChecked)
		{
			return isChecked ? GetLightRouterMarkerIcon() : GetLightRouterMarkerNoConnectIcon();
		}

		public static BaseFramework.Controls.Icon GetLightRouterMarkerIcon()
		{
			// TryFindResource gives null when the key is missing, and the `as` cast gives null for
			// a resource of another type; callers must allow for a null icon.
			return Application.Current.TryFindResource("PredictiveNetworkLightIconKey") as
				BaseFramework.Controls.Icon;
		}

		public static BaseFramework.Controls.Icon GetDarkRouterMarkerIcon()
		{
			return Application.Current.TryFindResource("AppNetworkIconKey") as BaseFramework.Controls.Icon;
		}

		public static BaseFramework.Controls.Icon GetLightRouterMarkerNoConnectIcon()
		{
			return Application.Current.TryFindResource("PredictiveNetworkLightNoConnectIconKey") as
				BaseFramework.Controls.Icon;
		}

		/// <summary>
		/// Default thickness per drawing element type from AppSettings; any other type value gives
		/// 0.
		/// </summary>
		public static double GetDefaultDrawingElementWidth(int type)
		{
			double result = type switch
			{
				(int) MapDrawingElementType.Wall => AppSettings.Default.WallThickness,
				(int) MapDrawingElementType.Door => AppSettings.Default.DoorThickness,
				(int) MapDrawingElementType.Window => AppSettings.Default.WindowThickness,
				(int) MapDrawingElementType.Shelf => AppSettings.Default.ShelfThickness,
				_ => 0,
			};

			return result;
		}

		/// <summary>
		/// Default material id per drawing element type from AppSettings; any other type value
		/// gives 0.
		/// </summary>
		public static int GetDefaultDrawingElementMaterial(int type)
		{
			int result = type switch
			{
				(int) MapDrawingElementType.Wall => AppSettings.Default.WallMaterial,
				(int) MapDrawingElementType.Door => AppSettings.Default.DoorMaterial,
				(int) MapDrawingElementType.Window => AppSettings.Default.WindowMaterial,
				(int) MapDrawingElementType.Shelf => AppSettings.Default.ShelfMaterial,
				_ => 0,
			};

			return result;
		}

		/// <summary>
		/// Default custom absorption per element type, narrowed from double to float; any other
		/// type value gives 0.
		/// </summary>
		public static float GetDefaultCustomMaterialAbsorption(int type)
		{
			double result = type switch
			{
				(int) MapDrawingElementType.Wall => AppSettings.Default.WallCustomMaterialAbsorption,
				(int) MapDrawingElementType.Door => AppSettings.Default.DoorCustomMaterialAbsorption,
				(int) MapDrawingElementType.Window => AppSettings.Default.WindowCustomMaterialAbsorption,
				(int) MapDrawingElementType.Shelf => AppSettings.Default.ShelfCustomMaterialAbsorption,
				_ => 0,
			};

			return (float)result;
		}

		/// <summary>
		/// Default custom reflection per element type, narrowed from double to float; any other
		/// type value gives 0.
		/// </summary>
		public static float GetDefaultCustomMaterialReflection(int type)
		{
			double result = type switch
			{
				(int) MapDrawingElementType.Wall => AppSettings.Default.WallCustomMaterialReflection,
				(int) MapDrawingElementType.Door => AppSettings.Default.DoorCustomMaterialReflection,
				(int) MapDrawingElementType.Window => AppSettings.Default.WindowCustomMaterialReflection,
				(int) MapDrawingElementType.Shelf => AppSettings.Default.ShelfCustomMaterialReflection,
				_ => 0,
			};

			return (float)result;
		}

		/// <summary>
		/// Keeps the requested material if the list for this element type contains it; otherwise
		/// falls back to the first material in that list. A missing or empty list gives 0.
		/// </summary>
		private static int GetMaterialWall(int type, int material,
			Dictionary<int, List<WallMaterialViewModel>> materials)
		{
			if (materials.TryGetValue(type, out var listMaterials))
			{
				if (listMaterials.Count > 0)
				{
					if (listMaterials.Any(o => o.Id == material))
					{
						return material;
					}

					return listMaterials.FirstOrDefault().Id;
				}
			}

			return 0;
		}

		/// <summary>
		/// Ignores whether parsing succeeded; an empty or unparsable string yields the same
		/// fallback color as unknown element types.
		/// </summary>
		public static Color GetDrawingElementColor(string colorString)
		{
			TryGetConvertDrawingElementColor(colorString, out Color color);

			return color;
		}

		/// <summary>
		/// Parses the string with WPF's ColorConverter, e.g. named colors or hex strings. An empty
		/// string or a parse exception gives false and the fixed fallback color, so the out value
		/// is always assigned.
		/// </summary>
		public static bool TryGetConvertDrawingElementColor(string colorString, out Color color)
		{
			bool result = false;
			if (!string.IsNullOrEmpty(colorString))
			{
				try
				{
					color = (Color)ColorConverter.ConvertFromString(colorString);
					result = true;
				}
				catch
				{
					color = Color.FromArgb(0xFF, 0x5C, 0x5C, 0x5C);
				}
			}
			else
			{
				color = Color.FromArgb(0xFF, 0x5C, 0x5C, 0x5C);
			}

			return result;
		}

		/// <summary>
		/// Reads each element type's color string from AppSettings; unknown types get the fallback
		/// color directly, without parsing.
		/// </summary>
		public static Color GetDefaultDrawingElementColor(int type)
		{
			Color result = type switch
			{
				(int) MapDrawingElementType.Wall => GetDrawingElementColor(AppSettings.Default.WallColor),
				(int) MapDrawingElementType.Door => GetDrawingElementColor(AppSettings.Default.DoorColor),
				(int) MapDrawingElementType.Window => GetDrawingElementColor(AppSettings.Default.WindowColor),
				(int) MapDrawingElementType.Shelf => GetDrawingElementColor(AppSettings.Default.ShelfColor),
				_ => Color.FromArgb(0xFF, 0x5C, 0x5C, 0x5C),
			};

			return result;
		}

		/// <summary>
		/// Returns a new seven-color palette list on each call; its first entry equals the fallback
		/// color used elsewhere in this class.
		/// </summary>
		public static List<Color> GetColorsDrawingElement()
		{
			var colors = new List<Color>(7)
			{
				Color.FromArgb(0xFF, 0x5C, 0x5C, 0x5C),
				Color.FromArgb(0xFF, 0xFF, 0x3B, 0x30),
				Color.FromArgb(0xFF, 0xFF, 0xB6, 0x00),
				Color.FromArgb(0xFF, 0x08, 0xA9, 0x35),
				Color.FromArgb(0xFF, 0x32, 0x5E, 0xFB),
				Color.FromArgb(0xFF, 0x77, 0x25, 0xFE),
				Color.FromArgb(0xFF, 0xC7, 0x2D, 0xFC),
			};

			return colors;
		}

		/// <summary>
		/// Returns false and a reduced width when the channel and width pair is one of the listed
		/// combinations; otherwise it returns true and the width unchanged. For example, 2.4 GHz
		/// channel 14 at 40 becomes 20, 5 GHz channel 140 at 160 becomes 80, and 6 GHz channel 233
		/// at 80 becomes 20. Band types other than these three always pass.
		/// </summary>
		public static bool CheckChannelWidth(BandType type, int channel, int width, out int newWidth)
		{
			bool result = true;
			newWidth = width;
			switch (type)
			{
				case BandType._2_4GHz:
					if (channel == 14 && width == 40)
					{
						result = false;
						newWidth = 20;
					}

					break;
				case BandType._5GHz:
					if ((channel == 132 || channel == 136 || channel == 140 || channel == 144) &&
						width == 160)
					{
						result = false;
						newWidth = 80;
					}

					break;
				case BandType._6GHz:
					if ((channel == 225 || channel == 229) &&
						(width == 80 || width == 160))
					{
						result = false;
						newWidth = 40;
					}
					else if (channel == 233 && (width == 40 || width == 80 || width == 160))
					{
						result = false;
						newWidth = 20;
					}

					break;
			}

			return result;
		}

		/// <summary>
		///     Method to check if visualization can be generated from heatmap using current Snapshot
		///     parameters or not.
		/// </summary>
		/// <param name="snapshot">Current snapshot to generate heatmap.</param>
		/// <param name="targets">List of target of current generation.</param>
		/// <param name="type">Type of heatmap data to draw.</param>
		/// <returns> Result of heatmap generation availability. </returns>
		public static bool IsVisualizationAvailableForSnapshot(Snapshot snapshot, IEnumerable<Mac> targets,
			VisualizationType type)
		{
			// The switch has only a default branch, so every type, snapshot and target list
			// returns true.
			switch (type)
			{
				default:
					return true; // for all the availability saved in heatmap
			}
		}

		/// <summary>
		///  Method to check if visualization can be generated from heatmap using current Access Point Bend
		///		parameters or not.
		/// </summary>
		/// <param name="routerBand">Receiver Access point to get its data (TX Power, Antenna, etc.).</param>
		/// <param name="type">Type of heatmap data to draw.</param>
		/// <returns> Result of heatmap generation availability. </returns>
		public static bool IsVisualizationAvailableForRouterBand(RouterBand routerBand, VisualizationType type)
		{
			// As above, every band and type returns true.
			switch (type)
			{
				default:
					return true; // for all the availability saved in heatmap
			}
		}
	}
}
