/*
 * Keeps one zone's planning state: its routers, an undo/redo history and three caches of heatmap
 * results (classic point data with a triangulated surface, raster grids, and ray region geometry).
 * Adding or removing routers goes through Routers_Changed, which sets each router's containment
 * flag, passes band statistics up to the parent zone and raises count notifications. The router
 * and band property postscripts decide which cached heatmap values become stale and drop them,
 * sometimes on every floor of the parent's building. The position lookups read signal values from
 * whichever cache is filled, and the raster lookup only has SIR after CalculateSir has run on the
 * current grids.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

using BaseFramework.Modeling;
using BaseFramework.Modeling.Restoration;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Models;
using LorlaTo.Core.Heatmaps.Render;
using LorlaTo.Core.Heatmaps.Shapes;

using Point = LorlaTo.Core.Heatmaps.Shapes.Point;

namespace LorlaTo.Core.Data.Planning
{
	public class Snapshot : SnapshotBase, IDisposable
	{
		/// <summary>
		/// Set at the end of the first Dispose; the lookup and calculation methods check it and
		/// throw ObjectDisposedException.
		/// </summary>
		private bool m_IsDisposed;

		private readonly NotifyingList<Router> m_Routers;
		private readonly UndoRedoHistory m_History;
		private ITriangulation m_Triangulation;

		private HeatmapEngine.RectangularSurface m_RectangularSurface;

		private ClassicHeatmap m_HeatmapDataPoints;
		private RasterHeatmap m_HeatmapDataGrids;
		private bool m_SirCalculated;
		private bool m_IsHeatmapModified;
		private RaysHeatmap m_RaysHeatmapCache;
		/// <summary>
		/// Together with m_DeferredRouterCount, lets RouterCount report a count set by
		/// SetDeferredRouterCount instead of the real list size.
		/// </summary>
		private bool m_IsRouterCountDeferred;
		private int m_DeferredRouterCount;

		public new Zone Parent
		{
			get { return base.Parent as Zone; }
		}

		public NotifyingList<Router> Routers
		{
			get { return m_Routers; }
		}

		public int RouterCount
		{
			get
			{
				// Nothing in this class clears the deferred flag once it is set, so this instance
				// keeps reporting the deferred value from then on.
				if (m_IsRouterCountDeferred)
				{
					return m_DeferredRouterCount;
				}
				return m_Routers.Count;
			}
		}

		/// <summary>
		/// Virtualization layer: Sets a deferred router count for virtual mode display.
		/// When set, RouterCount returns this value instead of m_Routers.Count.
		/// </summary>
		public void SetDeferredRouterCount(int count)
		{
			m_IsRouterCountDeferred = true;
			m_DeferredRouterCount = count;
			RaisePropertyChangedEvent("RouterCount");
		}

		public UndoRedoHistory History
		{
			get { return m_History; }
		}

		public ITriangulation Triangulation
		{
			get { return m_Triangulation; }
			set { m_Triangulation = value; }
		}

		/// <summary>
		/// Sums band counts and skips Custom routers. Example: two standard routers with 2 and 3
		/// bands plus one Custom router with 1 band gives 5.
		/// </summary>
		public int RoutersBandsCount
		{
			get
			{
				int count = 0;

				foreach (var router in m_Routers)
				{
					if (router.Model != RouterModel.Custom)
					{
						count += router.Bands.Count;
					}
				}

				return count;
			}
		}

		public int RoutersBandsCountInBuilding
		{
			get
			{
				var count = 0;

				// Inside a building, this snapshot's own bands are counted only through its
				// floor's SnapshotCurrent, so a snapshot that is not current adds nothing here.
				if (Parent.Building != null)
				{
					foreach (Zone floor in Parent.Building.Floors)
					{
						count += floor.SnapshotCurrent.RoutersBandsCount;
					}
				}
				else
				{
					count = RoutersBandsCount;
				}

				return count;
			}
		}

		public int CheckedRoutersCount
		{
			get
			{
				var count = 0;

				foreach (var router in m_Routers)
				{
					if (router.Model != RouterModel.Custom && router.IsChecked)
					{
						count++;
					}
				}

				return count;
			}
		}

		public bool IsAnyChecked
		{
			get
			{
				var isAnyChecked = false;

				foreach (var router in m_Routers)
				{
					// Unlike CheckedRoutersCount, this test uses the model's enum value being
					// above zero rather than comparing against Custom.
					if (router.Model > 0 && router.IsChecked)
					{
						isAnyChecked = true;
						break;
					}
				}

				return isAnyChecked;
			}
		}

		public bool IsAnyAccessPointInBuildingChecked
		{
			get
			{
				var isAnyChecked = IsAnyChecked;

				if (!isAnyChecked && Parent.Building != null)
				{
					//check all floors
					foreach (var floor in Parent.Building.Floors)
					{
						var cFloor = floor as Zone;
						// The null-conditional comparison treats a floor without a current
						// snapshot as having nothing checked.
						if (cFloor.SnapshotCurrent?.IsAnyChecked == true)
						{
							isAnyChecked = true;
							break;
						}
					}
				}

				return isAnyChecked;
			}
		}

		public bool IsExistsRouters
		{
			get
			{
				//first check routers of the floor
				var isAnyExists = m_Routers.Count > 0;

				if (!isAnyExists && Parent.Building != null)
				{
					//check all floors
					foreach (var floor in Parent.Building.Floors)
					{
						var cFloor = floor as Zone;
						// A null SnapshotCurrent makes the lifted comparison false, so that floor
						// is skipped.
						if (cFloor.SnapshotCurrent?.Routers.Count > 0)
						{
							isAnyExists = true;
							break;
						}
					}
				}

				return isAnyExists;
			}
		}

		public ClassicHeatmap HeatmapDataPoints
		{
			get { return m_HeatmapDataPoints; }
			set { m_HeatmapDataPoints = value; }
		}

		public RasterHeatmap HeatmapDataGrids
		{
			get { return m_HeatmapDataGrids; }
			// Replacing the grids clears the SIR and modified flags, so CalculateSir has to run
			// again before SIR values are read.
			set
			{
				m_HeatmapDataGrids = value;
				m_SirCalculated = false;
				m_IsHeatmapModified = false;
			}
		}

		public bool IsSirCalculated
		{
			get { return m_SirCalculated; }
		}

		public bool IsHeatmapModified
		{
			get { return m_IsHeatmapModified; }
		}

		public RaysHeatmap RaysHeatmapCache
		{
			get { return m_RaysHeatmapCache; }
			set { m_RaysHeatmapCache = value; }
		}

		public Snapshot(Zone parent, string name)
			: base(parent, name)
		{
			m_IsDisposed = false;
			m_Triangulation = null;

			m_Routers = new NotifyingList<Router>();
			m_History = new UndoRedoHistory(10000);

			m_RectangularSurface = null;

			m_HeatmapDataPoints = null;
			m_HeatmapDataGrids = null;
			m_RaysHeatmapCache = null;

			m_IsHeatmapModified = false;
			m_SirCalculated = false;

			m_IsRouterCountDeferred = false;
			m_DeferredRouterCount = 0;

			// Subscribed last, so building the empty list does not fire containment or statistics
			// updates.
			m_Routers.Changed += Routers_Changed;
		}

		public Snapshot(Zone parent, Snapshot prototype, string ending = null)
			: base(parent, prototype, ending)
		{
			m_IsDisposed = false;
			m_Triangulation = null;

			m_Routers = new NotifyingList<Router>();
			m_History = new UndoRedoHistory(10000);

			m_RectangularSurface = null;

			m_HeatmapDataPoints = null;
			m_HeatmapDataGrids = null;

			m_RaysHeatmapCache = null;

			m_IsHeatmapModified = false;
			m_SirCalculated = false;

			// Copy deferred router count for virtual mode
			m_IsRouterCountDeferred = prototype.m_IsRouterCountDeferred;
			m_DeferredRouterCount = prototype.m_DeferredRouterCount;

			foreach (var router in prototype.m_Routers)
			{
				// Copies are numbered from 1 in the prototype's order.
				var copy = new Router(this, router, m_Routers.Count + 1);
				m_Routers.Add(copy);
			}

			// The subscription comes after the copies are added, so Routers_Changed does not run
			// for them. Their IsContained flag and the parent's antenna statistics are not touched
			// by this constructor.
			m_Routers.Changed += Routers_Changed;
		}

		public override void Dispose()
		{
			if (!m_IsDisposed)
			{
				// Unsubscribing first keeps the removals below from setting containment flags and
				// updating parent statistics.
				m_Routers.Changed -= Routers_Changed;

				// Removing from the end keeps the remaining indexes valid while the list shrinks.
				for (var i = m_Routers.Count - 1; 0 <= i; i--)
				{
					m_Routers[i].Dispose();
					m_Routers.RemoveAt(i);
				}

				m_History.Dispose();
				m_Triangulation = null;

				m_RectangularSurface = null;

				m_HeatmapDataPoints = null;
				m_HeatmapDataGrids = null;

				m_IsDisposed = true;
			}

			// Runs on every call, including repeated calls after this instance is already
			// disposed.
			base.Dispose();
		}

		public bool TryGetBand(int id, out RouterBand band)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

			band = null;

			// Linear search where the first matching band wins. The inner break only leaves the
			// band loop, so the outer null check is what ends the search.
			foreach (var router in m_Routers)
			{
				foreach (var b in router.Bands)
				{
					if (b.Id == id)
					{
						band = b;
						break;
					}
				}

				if (band != null)
				{
					break;
				}
			}

			return band != null;
		}

		public bool TryGetRouter(int id, out Router router)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

			router = null;

			foreach (var r in m_Routers)
			{
				if (r.Id == id)
				{
					router = r;
					break;
				}
			}

			return router != null;
		}

		public bool TryGetRouter(string alias, out Router router)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

			router = null;

			foreach (var r in m_Routers)
			{
				// Uses ordinal string equality, so the alias must match exactly, including case.
				if (r.Alias == alias)
				{
					router = r;
					break;
				}
			}

			return router != null;
		}

		public void ChangingRouterPropertyPostscript(Router router, string property)
		{
			// Moving a router clears classic data on every floor as well as the router's own
			// values. Height and Model changes clear only the router's values, passing true. Both
			// cases stamp the snapshot as changed with the UTC time, and any other property has no
			// effect.
			switch (property)
			{
				case "Position":
					ClearClassicHeatmapValuesForMultifloor(); //using both last simulated method and clear, otherwise there can conversion issues
					router.ClearAllHeatmapValuesForRouter();
					MarkAsChanged(DateTime.UtcNow);
					break;

				case "Height":
				case "Model":
					router.ClearAllHeatmapValuesForRouter(true);
					MarkAsChanged(DateTime.UtcNow);
					break;

				default:
					break;
			}
		}

		public void ChangingBandPropertyPostscript(RouterBand band, string property)
		{
			// Radio settings clear only the band's own values, passing true. Antenna and angle
			// changes also clear classic data on all floors, and Amendment and PhyTypes have no
			// effect.
			switch (property)
			{
				case "TransmitPower":
				case "Channel":
				case "ChannelWidth":
				case "Is24ChannelSideUpper":
					band.ClearAllHeatmapValuesForAccessPoint(true);
					break;

				case "Antenna":
				case "VerticalAngle":
				case "HorizontalAngle":
					ClearClassicHeatmapValuesForMultifloor();
					band.ClearAllHeatmapValuesForAccessPoint();
					break;

				case "Amendment":
				case "PhyTypes":
				default:
					break;
			}
		}

		public void RecreateRectangularSurface(ReadOnlyDictionary<Point, WgPack> weights, ITriangulation triangulation)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }

			List<Mac> bssids;
			// Without a building, only this snapshot's checked bands are collected. Inside a
			// building, checked bands from every floor's current snapshot are gathered, including
			// this floor's.
			if (Parent.Building == null)
			{
				//Single floor
				bssids = m_Routers
					.SelectMany(o => o.Bands)
					.Where(o => o.IsChecked)
					.Select(o => o.Bssid)
					.ToList();
			}
			else
			{
				//get bssids from all floors
				bssids = new List<Mac>();
				//Collect checked bands from all floors
				foreach (var floor in Parent.Building.Floors)
				{
					var cFloor = floor as Zone;
					if (cFloor.SnapshotCurrent != null)
					{
						bssids.AddRange(cFloor.SnapshotCurrent.Routers
							.SelectMany(o => o.Bands)
							.Where(o => o.IsChecked)
							.Select(o => o.Bssid)
							.ToList());
					}
				}
			}

			// When either argument is null, the existing surface is kept unchanged and the
			// collected BSSIDs are not used.
			if (weights != null && triangulation != null)
			{
				m_RectangularSurface = new HeatmapEngine.RectangularSurface(new ReadOnlyCollection<Mac>(bssids), new ReadOnlyDictionary<Point, WgPack>(weights), triangulation);
			}
		}

		public bool TryGetClassicValuesForPosition(Point position, out WgPack pack)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Snapshot"); }

			pack = null;

			var found = false;
			// Returns false until RecreateRectangularSurface has built a surface, including after
			// ClearClassicHeatmapValues.
			if (m_RectangularSurface != null)
			{
				found = HeatmapEngine.TryGetWeightForPosition(m_RectangularSurface, position, out pack);
			}

			return found;
		}

		public bool TryGetRasterValuesForPosition(Point position, out WgPack pack)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Snapshot"); }

			pack = null;
			if (m_HeatmapDataGrids != null)
			{
				// Converts map coordinates to grid cells by dividing by the map scale and the grid
				// step, then rounding. Example: X 300 with scale 10 gives 30, and a step of 2
				// gives column 15.
				var scaledPoint = new Point(position.X / Parent.MapScale, position.Y / Parent.MapScale);
				var gridStep = m_HeatmapDataGrids.Step;
				var gridBoxX = (int)Math.Round(scaledPoint.X / gridStep);
				var gridBoxY = (int)Math.Round(scaledPoint.Y / gridStep);

				var rawDataMinThreshold = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi);
				var sirMinThreshold = AccessPointParameters.GetMinValue(AccessPointParameterType.Sir);
				// Bounds come from the first grid only: dimension 1 is the column (X) count and
				// dimension 0 the row (Y) count, so every grid is indexed as if it had that size.
				if (m_HeatmapDataGrids.Count != 0 &&
					0 <= gridBoxX && 0 <= gridBoxY &&
					gridBoxX < m_HeatmapDataGrids.Values.First().GetLength(1) &&
					gridBoxY < m_HeatmapDataGrids.Values.First().GetLength(0))
				{
					pack = new WgPack(10);

					double rss, sir;
					WgBox box = null;
					foreach (var accessPoint in m_HeatmapDataGrids.Keys)
					{
						box = new WgBox();

						rss = Math.Round(m_HeatmapDataGrids[accessPoint][gridBoxY, gridBoxX][AccessPointParameterType.Rssi]);
						sir = Math.Round(m_HeatmapDataGrids[accessPoint][gridBoxY, gridBoxX][AccessPointParameterType.Sir]);

						// Rounded values below the parameter minimums are left out of the box.
						// Example: if the RSSI minimum is -100, a rounded -101 is omitted while
						// -100 is kept.
						if (rawDataMinThreshold <= rss)
						{
							box[AccessPointParameterType.Rssi] = rss;
						}

						if (sirMinThreshold <= sir)
						{
							box[AccessPointParameterType.Snr] = rss - sir; //since SNR is calculate as RSS - SIR
						}

						// Every band in the grids gets an entry, even when both values fell below
						// their thresholds and the box is empty.
						pack[accessPoint.Bssid] = box;
					}
				}
			}

			// False when there are no grids, the grid collection is empty, or the point falls
			// outside the grid.
			return pack != null;
		}

		public bool TryGetRaysValuesForPosition(Point position, out WgPack pack)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Snapshot"); }

			pack = null;

			if (RaysHeatmapCache != null)
			{
				pack = new WgPack(10);
				foreach (var heatmap in RaysHeatmapCache)
				{
					// A band whose regions do not contain the point is reported at the RSSI
					// minimum.
					var weight = AccessPointParameters.GetMinValue(AccessPointParameterType.Rssi);
					//go in a back order, since the smallest and most local regions are higher in the list
					for (int i = heatmap.Value.Count - 1; 0 <= i; i--)
					{
						if (heatmap.Value[i].Geometry.FillContains((System.Windows.Point)position))
						{
							weight = heatmap.Value[i].Weight;
							break;
						}
					}
					var box = new WgBox();
					box[AccessPointParameterType.Rssi] = weight;

					pack[heatmap.Key.Bssid] = box;
				}
			}

			// Always true while the rays cache exists, even when it holds no bands.
			return pack != null;
		}

		public void UpdateAntennaStats(IEnumerable<RouterBand> bands, bool contained)
		{
			// Statistics are forwarded only while this snapshot is contained in its parent.
			if (IsContained)
			{
				Parent.UpdateAntennaStats(bands, contained);
			}
		}

		public void ResetSirCalculated()
		{
			m_SirCalculated = false;
		}

		public void ResetRasterHeatmapModified()
		{
			// Sets the modified flag to true; it is reset to false only when new grids are
			// assigned through HeatmapDataGrids.
			m_IsHeatmapModified = true;
		}

		public void CalculateSir(Progress progress = null)
		{
			if (m_IsDisposed) { throw new ObjectDisposedException("Snapshot"); }

			if (m_HeatmapDataGrids != null && m_HeatmapDataGrids.Count != 0)
			{
				// All grids are walked with the first grid's dimensions.
				var maxX = m_HeatmapDataGrids.Values.First().GetLength(1);
				var maxY = m_HeatmapDataGrids.Values.First().GetLength(0);

				var currentProgress = 0;
				progress?.Report(m_HeatmapDataGrids.Count, currentProgress);
				progress?.Token.ThrowIfCancellationRequested();

				foreach (var grid in m_HeatmapDataGrids)
				{
					// Interferers are other checked bands in the grids that sit on a different
					// router, belong to a current snapshot, and have overlapping channels. The
					// query is lazy and is enumerated again for each use.
					var filter = m_HeatmapDataGrids.Keys.Where(band => band.IsChecked && band.Parent.Parent.IsCurrent && band.Parent != grid.Key.Parent && Channel.IsIntersects(grid.Key.ChannelStruct, band.ChannelStruct));

					if (filter.Count() != 0)
					{
						var intersectingGrids = m_HeatmapDataGrids.FilteredByBands(filter);

						for (var i = 0; i < maxY; i++)
						{
							for (var j = 0; j < maxX; j++)
							{
								// SIR in each cell is the band's RSSI minus the strongest
								// interfering RSSI in that cell. Example: RSSI -50 against
								// interferers at -70 and -65 gives 15.
								grid.Value[i, j][AccessPointParameterType.Sir] = grid.Value[i, j][AccessPointParameterType.Rssi] - intersectingGrids.Max(el => el.Value[i, j][AccessPointParameterType.Rssi]);
							}
						}

					}
					else
					{
						var min = AccessPointParameters.GetMinValue(AccessPointParameterType.Snr);
						for (var i = 0; i < maxY; i++)
						{
							for (var j = 0; j < maxX; j++)
							{
								// With no interferer, SIR is measured against the SNR minimum
								// instead.
								grid.Value[i, j][AccessPointParameterType.Sir] = grid.Value[i, j][AccessPointParameterType.Rssi] - min;
							}
						}
					}

					currentProgress++;
					progress?.Report(m_HeatmapDataGrids.Count, currentProgress);
					// A cancellation here leaves earlier grids updated and m_SirCalculated false.
					progress?.Token.ThrowIfCancellationRequested();
				}

				m_SirCalculated = true;
			}
		}

		private void Routers_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Router> args)
		{
			// Replace changes are ignored entirely. Old elements are handled before new ones, so a
			// router that appears in both lists ends up contained.
			if (sender is NotifyingList<Router> && args.Type != NotifyingCollectionChangeType.Replace)
			{
				foreach (var router in args.OldElements)
				{
					router.Element.IsContained = false;
				}

				foreach (var router in args.NewElements)
				{
					router.Element.IsContained = true;
				}

				UpdateAntennaStats(args.OldElements.Select(o => o.Element).SelectMany(o => o.Bands), false);
				UpdateAntennaStats(args.NewElements.Select(o => o.Element).SelectMany(o => o.Bands), true);

				// RouterCount is raised only when the number of elements changes, and this happens
				// even while a deferred count is shown.
				if (args.OldElements.Count != args.NewElements.Count)
				{
					RaisePropertyChangedEvent("RouterCount");
				}

				//both cases
				RaisePropertyChangedEvent("RoutersBandsCountInBuilding");
			}
		}

		public void ClearClassicHeatmapValuesForMultifloor()
		{
			ClearClassicHeatmapValues();

			//also clear classic in other floors (needed, because of interactions)
			if (Parent.Building != null)
			{
				//check all floors
				foreach (var floor in Parent.Building.Floors)
				{
					var cFloor = floor as Zone;
					// Every snapshot on every other floor is cleared, not only the current one.
					// Floors are compared by reference.
					if (cFloor != Parent)
					{
						foreach (var snapshot in cFloor.Snapshots)
						{
							(snapshot as Snapshot).ClearClassicHeatmapValues();
						}
					}
				}
			}
		}

		public override void ClearClassicHeatmapValues()
		{
			base.ClearClassicHeatmapValues();

			m_HeatmapDataPoints = null;
			// Dropping the triangulation and surface makes TryGetClassicValuesForPosition return
			// false until the surface is rebuilt.
			m_Triangulation = null;
			m_RectangularSurface = null;

			Weights = null;
		}

		public void ClearRasterHeatmapValuesForMultifloor()
		{
			ClearRasterHeatmapValues();

			//also clear raster in other floors (needed, because of interactions)
			if (Parent.Building != null)
			{
				//check all floors
				foreach (var floor in Parent.Building.Floors)
				{
					var cFloor = floor as Zone;
					if (cFloor != Parent)
					{
						foreach (var snapshot in cFloor.Snapshots)
						{
							(snapshot as Snapshot).ClearRasterHeatmapValues();
						}
					}
				}
			}
		}

		public override void ClearRasterHeatmapValues()
		{
			base.ClearRasterHeatmapValues();

			m_HeatmapDataGrids = null;
			// Only the SIR flag is reset; IsHeatmapModified keeps its value.
			m_SirCalculated = false;

			Weights = null;
		}

		public override void ClearRaysHeatmapValues()
		{
			base.ClearRaysHeatmapValues();

			m_RaysHeatmapCache = null;
			Weights = null;
		}

		public void ClearClassicHeatmapValuesForAccessPoint(Mac bssid)
		{
			if (m_HeatmapDataPoints != null)
			{
				foreach (var collection in m_HeatmapDataPoints)
				{
					// Collections that lack the BSSID are skipped, so later collections are
					// still cleaned.
					if (!collection.Value.ContainsKey(bssid))
					{
						continue;
					}

					collection.Value.Remove(bssid);

					// If any collection becomes empty, all point data is discarded and the
					// remaining collections are not visited.
					if (collection.Value.Count == 0)
					{
						m_HeatmapDataPoints = null;
						break;
					}
				}

				// Weights is cleared whenever point data existed, even if the BSSID was not found
				// in any collection.
				Weights = null;
			}
		}

		public void ClearRasterHeatmapValuesForAccessPoint(RouterBand accessPoint)
		{
			if (m_HeatmapDataGrids != null && m_HeatmapDataGrids.ContainsKey(accessPoint))
			{
				m_HeatmapDataGrids.Remove(accessPoint);

				// Other grids may have used this band as an interferer, so their SIR is no longer
				// valid and the grids count as modified.
				ResetSirCalculated();
				ResetRasterHeatmapModified();
			}
		}

		public void ClearRaysHeatmapValuesForAccessPoint(RouterBand accessPoint)
		{
			if (m_RaysHeatmapCache != null)
			{
				m_RaysHeatmapCache.Remove(accessPoint);
				// Weights is cleared whenever the cache exists, whether or not the band was
				// present.
				Weights = null;
			}
		}

		public void ClearRaysHeatmapValuesForRouter(Router router)
		{
			// Clears the rays data for each of the router's bands in turn.
			foreach (var band in router.Bands)
			{
				ClearRaysHeatmapValuesForAccessPoint(band);
			}
		}
	}
}
