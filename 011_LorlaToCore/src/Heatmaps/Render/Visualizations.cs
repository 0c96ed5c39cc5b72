/*
 * Builds WPF layer sets that color a map rectangle by where heatmap surfaces reach weight
 * thresholds: graded range bands, per-surface coverage, per-key coverage, and three
 * troubleshooting regions. Each public method checks its arguments and starts from a rectangle the
 * size of the map. It then gets threshold regions from GetLayerGeometry or
 * GetHeatmapLayerGeometry, pushes the non-empty ones into a LayerSet with a color, and calls
 * Freeze on the set before returning it. Regions are built bottom-up: isoline points become path
 * figures, spots subtract their holes, spot unions are clipped to the map, and per-surface regions
 * are intersected across combinations of surfaces. Progress is reported and the cancellation token
 * is checked between steps, so cancelling ends a call with an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Core.Exceptions;
using LorlaTo.Core.Extensions;
using LorlaTo.Core.Heatmaps.Render.Gradients;
using LorlaTo.Core.Models.Colors;
using LorlaTo.Core.Models.Colors.Buckets;
using LorlaTo.Core.Models.Design;
using LorlaTo.Core.Models.Hittings;
using LorlaTo.Core.Models.Visualizing.Parameters;

namespace LorlaTo.Core.Heatmaps.Render
{
	public static class Visualizations
	{
		/// <summary>
		/// Produces stacked bands from Min to Max. The first layer covers the whole map at Min with
		/// the 0% color, and each later band is the region reaching a higher weight. Example: Min
		/// -90, Max -30, Count 3 gives weights -70, -50 and -30, with colors at 1/3, 2/3 and 100%.
		/// </summary>
		public static LayerSet GetRangeVisualizationLayerSet(RangeVisualizationParameters parameters, GradientColorPicker picker, IEnumerable<Surface> collection, DeepnessType deepness, Size ms, Progress progress = null)
		{
			if (parameters == null)
			{
				throw new ParameterException(nameof(parameters), parameters);
			}
			if (picker == null)
			{
				throw new ParameterException(nameof(picker), picker);
			}
			if (collection == null || collection.Any(o => o == null))
			{
				throw new ParameterException(nameof(collection), collection);
			}

			var l = new List<Surface>(collection);
			var r = new LayerSet(parameters.Count);
			// Too few surfaces for the requested deepness means no band can form, so a single
			// light-gray map layer is returned.
			if (l.Count < GetMinCountForDeepnessType(deepness))
			{
				progress?.Report(1, 0);
				progress?.Token.ThrowIfCancellationRequested();
				var mg = GetMapGeometry(ms);
				r.PushLayerFrom(mg, Colors.LightGray);
				progress?.Report(1, 1);
				progress?.Token.ThrowIfCancellationRequested();
			}
			else
			{
				progress?.Report(parameters.Count, 0);
				progress?.Token.ThrowIfCancellationRequested();
				var mg = GetMapGeometry(ms);
				var color = picker.GetColorForPercentage(0d);
				r.PushLayerFrom(mg, color, parameters.Min);
				for (var i = 1; i <= parameters.Count; i++)
				{
					// Step i of Count: i=1 with Min -90, Max -30, Count 3 gives -90 + 1*60/3 =
					// -70.
					var weight = parameters.Min + i * (parameters.Max - parameters.Min) / parameters.Count;
					var mg2 = GetLayerGeometry(mg, l, deepness, weight);
					color = picker.GetColorForPercentage(1d * i / parameters.Count);
					if (mg2 == mg)
					{
						r.Pop();
						r.PushLayerFrom(mg2, color, weight);
					}
					else if (!mg2.IsEmpty())
					{
						r.PushLayerFrom(mg2, color, weight);
					}
					progress?.Report(parameters.Count, i);
					progress?.Token.ThrowIfCancellationRequested();
				}
			}
			r.Freeze();
			return r;
		}

		/// <summary>
		/// Gives each surface its own layer: the region where that surface alone reaches
		/// parameters.Value. Every layer gets the color at index 0, so overlaps build up through
		/// stacking rather than through different colors.
		/// </summary>
		public static LayerSet GetAccessPointCoverageVisualizationLayerSet(CoverageVisualizationParameters parameters, ColorPicker picker, IEnumerable<Surface> collection, Size ms, Progress progress = null)
		{
			if (parameters == null)
			{
				throw new ParameterException(nameof(parameters), parameters);
			}
			if (picker == null)
			{
				throw new ParameterException(nameof(picker), picker);
			}
			if (collection == null || collection.Any(o => o == null))
			{
				throw new ParameterException(nameof(collection), collection);
			}

			var mg = GetMapGeometry(ms);
			var l = new List<Surface>(collection);
			var r = new LayerSet(l.Count);
			// With no surfaces the result is one light-gray map layer instead of an empty set.
			if (l.Count == 0)
			{
				progress?.Report(1, 0);
				progress?.Token.ThrowIfCancellationRequested();
				mg = GetMapGeometry(ms);
				r.PushLayerFrom(mg, Colors.LightGray);
				progress?.Report(1, 1);
				progress?.Token.ThrowIfCancellationRequested();
			}
			else
			{
				progress?.Report(l.Count, 0);
				progress?.Token.ThrowIfCancellationRequested();
				for (var i = 0; i < l.Count; i++)
				{
					var mg2 = GetHeatmapLayerGeometry(mg, l[i], parameters.Value);
					if (!mg2.IsEmpty())
					{
						r.PushLayerFrom(mg2, picker.GetColorForIndex(0));
					}
					// Reports i+1, so after the last surface the progress reads Count of Count.
					progress?.Report(l.Count, i + 1);
					progress?.Token.ThrowIfCancellationRequested();
				}
			}
			r.Freeze();
			return r;
		}

		/// <summary>
		/// Draws one layer per dictionary key. Each layer is the union of the key's surfaces where
		/// at least one of them reaches parameters.Value. Its color comes from the picker at the
		/// index that colorIndexer returns for the key, and the key is stored with the layer.
		/// </summary>
		public static LayerSet GetCoverageVisualizationLayerSet<TKey>(CoverageVisualizationParameters parameters, ColorPicker picker, Func<TKey, int> colorIndexer, IReadOnlyDictionary<TKey, List<Surface>> dictionary, Size ms, Progress progress = null) where TKey : Enum
		{
			if (parameters == null)
			{
				throw new ParameterException(nameof(parameters), parameters);
			}
			if (picker == null)
			{
				throw new ParameterException(nameof(picker), picker);
			}
			if (colorIndexer == null)
			{
				throw new ParameterException(nameof(colorIndexer), colorIndexer);
			}
			if (dictionary == null)
			{
				throw new ParameterException(nameof(dictionary), dictionary);
			}

			var mg = GetMapGeometry(ms);
			var l = new List<TKey>(dictionary.Keys);
			// Sorting by the enum comparison fixes the push order of layers no matter how the
			// dictionary enumerates its keys.
			l.Sort((o, t) => o.CompareTo(t));
			var r = new LayerSet(l.Count);
			if (l.Count == 0)
			{
				progress?.Report(1, 0);
				progress?.Token.ThrowIfCancellationRequested();
				mg = GetMapGeometry(ms);
				r.PushLayerFrom(mg, Colors.LightGray);
				progress?.Report(1, 1);
				progress?.Token.ThrowIfCancellationRequested();
			}
			else
			{
				progress?.Report(l.Count, 0);
				progress?.Token.ThrowIfCancellationRequested();
				for (var i = 0; i < l.Count; i++)
				{
					var mg2 = GetLayerGeometry(mg, dictionary[l[i]], DeepnessType.Primary, parameters.Value);
					if (!mg2.IsEmpty())
					{
						r.PushLayerFrom(mg2, picker.GetColorForIndex(colorIndexer(l[i]), 180), l[i]);
					}
					// Reports i, not i+1, so the extra report after the loop is what brings
					// progress to Count of Count.
					progress?.Report(l.Count, i);
					progress?.Token.ThrowIfCancellationRequested();
				}
				progress?.Report(l.Count, l.Count);
				progress?.Token.ThrowIfCancellationRequested();
			}
			r.Freeze();
			return r;
		}

		/// <summary>
		/// Splits the map into three regions with picker colors 0, 1 and 2. Normally the Critical
		/// color covers the area not reaching Critical, the Acceptable color covers the area
		/// reaching Critical but not Acceptable, and the Good color covers the area reaching
		/// Acceptable. With inversion the thresholds trade roles: the Good color covers the area
		/// not reaching Acceptable, and the Critical color covers the area reaching Critical.
		/// </summary>
		public static LayerSet GetTroubleshootingVisualizationLayerSet(TroubleshootingVisualizationParameters parameters, ColorPicker picker, IEnumerable<Surface> collection, DeepnessType deepness, Size ms, Progress progress = null, bool inversion = false)
		{
			if (parameters == null)
			{
				throw new ParameterException(nameof(parameters), parameters);
			}
			if (picker == null)
			{
				throw new ParameterException(nameof(picker), picker);
			}
			if (collection == null || collection.Any(o => o == null))
			{
				throw new ParameterException(nameof(collection), collection);
			}

			var l = new List<Surface>(collection);
			var r = new LayerSet(3);
			var cr = picker.GetColorForIndex(0);
			var cg = picker.GetColorForIndex(1);
			var cb = picker.GetColorForIndex(2);

			if (l.Count < GetMinCountForDeepnessType(deepness))
			{
				progress?.Report(1, 0);
				progress?.Token.ThrowIfCancellationRequested();
				var mg = GetMapGeometry(ms);
				r.PushLayerFrom(mg, Colors.LightGray);
				progress?.Report(1, 1);
				progress?.Token.ThrowIfCancellationRequested();
			}
			else
			{
				progress?.Report(1, 0);
				progress?.Token.ThrowIfCancellationRequested();
				if (inversion)
				{
					var mg = GetMapGeometry(ms);
					var mg1 = GetLayerGeometry(mg, l, deepness, parameters.Acceptable);
					var mg2 = GetLayerGeometry(mg, l, deepness, parameters.Critical);
					// Exclude subtracts the second geometry from the first, so each region is the
					// part of one threshold area that lies outside the next.
					Geometry g = Geometry.Combine(mg, mg1, GeometryCombineMode.Exclude, Transform.Identity);
					if (!g.IsEmpty())
					{
						r.PushLayerFrom(g, cb, TroubleshootingRegionType.Good);
					}
					g = Geometry.Combine(mg1, mg2, GeometryCombineMode.Exclude, Transform.Identity);
					if (!g.IsEmpty())
					{
						r.PushLayerFrom(g, cg, TroubleshootingRegionType.Acceptable);
					}
					g = mg2;
					if (!g.IsEmpty())
					{
						r.PushLayerFrom(g, cr, TroubleshootingRegionType.Critical);
					}
				}
				else
				{
					var mg = GetMapGeometry(ms);
					var mg1 = GetLayerGeometry(mg, l, deepness, parameters.Critical);
					var mg2 = GetLayerGeometry(mg, l, deepness, parameters.Acceptable);
					Geometry g = Geometry.Combine(mg, mg1, GeometryCombineMode.Exclude, Transform.Identity);
					if (!g.IsEmpty())
					{
						r.PushLayerFrom(g, cr, TroubleshootingRegionType.Critical);
					}
					g = Geometry.Combine(mg1, mg2, GeometryCombineMode.Exclude, Transform.Identity);
					if (!g.IsEmpty())
					{
						r.PushLayerFrom(g, cg, TroubleshootingRegionType.Acceptable);
					}
					g = mg2;
					if (!g.IsEmpty())
					{
						r.PushLayerFrom(g, cb, TroubleshootingRegionType.Good);
					}
				}
				progress?.Report(1, 1);
				progress?.Token.ThrowIfCancellationRequested();
			}
			r.Freeze();
			return r;
		}

		/// <summary>
		/// The minimum surface count is the enum's underlying integer plus one. Below it, the range
		/// and troubleshooting methods fall back to a gray map.
		/// </summary>
		private static int GetMinCountForDeepnessType(DeepnessType deepness)
		{
			return (int)deepness + 1;
		}

		/// <summary>
		/// The rectangle runs from the origin to the given width and height, and all regions are
		/// clipped to it.
		/// </summary>
		private static RectangleGeometry GetMapGeometry(Size size)
		{
			return new RectangleGeometry(new Rect(size));
		}

		/// <summary>
		/// Returns the area where at least a deepness-dependent number of surfaces (one to four)
		/// reach the weight. It builds each surface's region, intersects every combination of
		/// distinct surfaces of that size, and unions the results. Example: surfaces A, B and C at
		/// Secondary give A∩B, A∩C and B∩C, so any point covered by two surfaces counts. The number
		/// of combinations grows fast: ten surfaces at Quaternary need 210 intersections.
		/// </summary>
		private static Geometry GetLayerGeometry(Geometry mg, IEnumerable<Surface> collection, DeepnessType deepness, double weight)
		{
			var l0 = new List<Geometry>();
			foreach (var current in collection)
			{
				l0.Add(GetHeatmapLayerGeometry(mg, current, weight));
			}
			List<Geometry> l1;
			switch (deepness)
			{
				case DeepnessType.Primary:
					l1 = l0;
					break;
				case DeepnessType.Secondary:
					l1 = new List<Geometry>();
					for (var i = 0; i < l0.Count; i++)
					{
						for (var j = i + 1; j < l0.Count; j++)
						{
							var mg2 = l0[i];
							mg2 = Geometry.Combine(mg2, l0[j], GeometryCombineMode.Intersect, Transform.Identity);
							l1.Add(mg2);
						}
					}
					break;
				case DeepnessType.Tertiary:
					l1 = new List<Geometry>();
					for (var i = 0; i < l0.Count; i++)
					{
						for (var j = i + 1; j < l0.Count; j++)
						{
							for (var k = j + 1; k < l0.Count; k++)
							{
								var mg2 = l0[i];
								mg2 = Geometry.Combine(mg2, l0[j], GeometryCombineMode.Intersect, Transform.Identity);
								mg2 = Geometry.Combine(mg2, l0[k], GeometryCombineMode.Intersect, Transform.Identity);
								l1.Add(mg2);
							}
						}
					}
					break;
				case DeepnessType.Quaternary:
					l1 = new List<Geometry>();
					for (var i = 0; i < l0.Count; i++)
					{
						for (var j = i + 1; j < l0.Count; j++)
						{
							for (var k = j + 1; k < l0.Count; k++)
							{
								for (var m = k + 1; m < l0.Count; m++)
								{
									var mg2 = l0[i];
									mg2 = Geometry.Combine(mg2, l0[j], GeometryCombineMode.Intersect, Transform.Identity);
									mg2 = Geometry.Combine(mg2, l0[k], GeometryCombineMode.Intersect, Transform.Identity);
									mg2 = Geometry.Combine(mg2, l0[m], GeometryCombineMode.Intersect, Transform.Identity);
									l1.Add(mg2);
								}
							}
						}
					}
					break;
				default:
					// Deepness values beyond the four handled cases are rejected.
					throw new ParameterException(nameof(deepness), deepness);
			}
			// Empty parts are skipped, so only regions with content go through the union.
			var r = Geometry.Empty;
			foreach (var current in l1)
			{
				if (current.IsEmpty())
				{
					continue;
				}
				r = Geometry.Combine(r, current, GeometryCombineMode.Union, Transform.Identity);
			}

			return r;
		}

		/// <summary>
		/// Finds the region where one surface reaches the weight. At or below MinWeight the whole
		/// map geometry itself is returned, and at or above MaxWeight the region is empty.
		/// Otherwise the spot outlines from Engine.GetHeatmapLayer are unioned. Example: MinWeight
		/// -95, MaxWeight -40, weight -60 takes the contour path.
		/// </summary>
		private static Geometry GetHeatmapLayerGeometry(Geometry mg, Surface surface, double weight)
		{
			Geometry mg2;
			if (weight <= surface.MinWeight)
			{
				mg2 = mg;
			}
			else if (surface.MaxWeight <= weight)
			{
				mg2 = Geometry.Empty;
			}
			else
			{
				mg2 = Geometry.Empty;
				var heatmapLayer = Engine.GetHeatmapLayer(surface, weight);
				foreach (var current in heatmapLayer.Spots)
				{
					var mg3 = GetSpotGeometry(current, weight);
					if (mg3.IsEmpty())
					{
						continue;
					}
					mg2 = Geometry.Combine(mg2, mg3, GeometryCombineMode.Union, Transform.Identity);
				}
				// Contours may extend past the map, so the union is clipped to the map rectangle.
				mg2 = Geometry.Combine(mg2, mg, GeometryCombineMode.Intersect, Transform.Identity);
			}
			return mg2;
		}

		/// <summary>
		/// Starts from the spot's outer outline and removes each hole. Spots nested inside a hole
		/// are then added back recursively, which gives islands inside holes to any depth.
		/// </summary>
		private static Geometry GetSpotGeometry(Spot current, double weight)
		{
			var mg = GetPathGeometry(current.Isoline.Points, current.Isoline.IsClosed);
			if (current.HasHoles)
			{
				foreach (var h in current.Holes)
				{
					var mg2 = GetPathGeometry(h.Isoline.Points, h.Isoline.IsClosed);
					if (!mg2.IsEmpty())
					{
						mg = Geometry.Combine(mg, mg2, GeometryCombineMode.Exclude, Transform.Identity);
					}
					if (h.HasSpots)
					{
						foreach (var t in h.Spots)
						{
							var mg3 = GetSpotGeometry(t, weight);
							if (mg3.IsEmpty())
							{
								continue;
							}
							mg = Geometry.Combine(mg, mg3, GeometryCombineMode.Union, Transform.Identity);
						}
					}
				}
			}

			return mg;
		}

		private static PathGeometry GetPathGeometry(IEnumerable<Point> collection, bool closed)
		{
			// The first point starts the figure and each remaining point becomes a stroked line
			// segment, closed if the isoline is closed, with even-odd fill. An empty point list
			// makes First throw.
			return new PathGeometry(new[] {new PathFigure((System.Windows.Point)collection.First(), collection.Skip(1).Select(o => new LineSegment((System.Windows.Point)o, true)), closed)}, FillRule.EvenOdd, Transform.Identity);
		}
	}
}
