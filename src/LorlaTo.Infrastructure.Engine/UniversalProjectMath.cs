/*
 * Builds a predicted signal-strength heatmap for a snapshot by driving a native prediction library
 * through an opaque context handle. CalculationHeatmap checks its inputs and picks the checked
 * bands not yet in the snapshot's heatmap. It creates a context sized to the zone plus one step,
 * registers cancellation and adds a floor, walls and settings. It then runs one investigation per
 * checked band: load its two direction charts, start at the band's router position, optimize
 * against the router positions, and copy positive map cells into one result dictionary keyed by
 * point and then BSSID. m_BandCount and m_ProcessedBandCount are reset on each call and feed the
 * progress event raised from the native notification callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using BaseFramework.Core;
using LorlaTo.Core;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Heatmaps;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Diagnostics;
using LorlaTo.Core.Data;

namespace LorlaTo.Infrastructure.Engine
{
	public class UniversalProjectMath : IProjectMath
	{
		public event OperationProgressChangedEventHandler<object> ProgressChanged;

		readonly IDebug m_Debug;
		/// <summary>
		/// Keeping the delegate in a field keeps it reachable for this instance's lifetime while
		/// native code may still call it.
		/// </summary>
		readonly Methods.NotificationHandler m_NotificationHandler;

		/// <summary>
		/// Total bands for the current call; NotificationCallback divides by it to scale progress.
		/// </summary>
		int m_BandCount;
		int m_ProcessedBandCount;

		public UniversalProjectMath(IDebug debug = null)
		{
			this.m_Debug = debug;
			this.m_NotificationHandler = NotificationCallback;

			try
			{
				// A load failure is only logged, so construction still succeeds.
				Core.InteropLoader.Load("Predictive.Interop.DLL");
			}
			catch(Exception ex)
			{
				this.m_Debug?.Log(ImportanceType.Error, ex);
			}
		}

		/// <summary>
		/// The finalizer unloads the native library when the instance is collected.
		/// </summary>
		~UniversalProjectMath()
		{
			Core.InteropLoader.Unload("Predictive.Interop.DLL");
		}

		public string ParseAntenna(string text, string extension)
		{
			StringBuilder sb;
			// The size is passed by reference as the buffer capacity. The method returns null when
			// the native parse returns false or throws.
			int size = 20000;
			sb = new StringBuilder(size);
			string res = null;
			try
			{
				if(Methods.ParseAntenna(text, extension, sb, ref size) == true)
					res = sb.ToString();
			}
			catch(Exception ex)
			{
				m_Debug?.Log(ImportanceType.Error, ex, "An error occurred while parsing antenna.");
				res = null;
			}

			return res;
		}

		public Dictionary<Point, Dictionary<Mac, double>> CalculationHeatmap(Snapshot snapshot, float step, 
			Dictionary<int, WallMaterial> wallMaterials, float maxBlockOptimize, bool callSetWallOptimaze, 
			int pointOptimizeCount, int pointOptimizeGap, int reflectionLevel, int setLfFunc, CancellationToken token, double mapScale)
		{
			if(snapshot == null)
				throw new ParameterException(nameof(snapshot), snapshot);
			if(step <= 0)
				throw new ParameterException(nameof(step), step);
			if(maxBlockOptimize <= 0)
				throw new ParameterException(nameof(maxBlockOptimize), maxBlockOptimize);
			// A reflection level of 0 is allowed and leaves the native default untouched (see the
			// check further down).
			if(reflectionLevel < 0)
				throw new ParameterException(nameof(reflectionLevel), reflectionLevel);

			// Cancellation before any native work returns null rather than throwing.
			if(token.IsCancellationRequested == true)
				return null;

			var context = IntPtr.Zero;

			Dictionary<Point, Dictionary<Mac, double>> res = null;
			var tokReg = default(CancellationTokenRegistration);
			try
			{
				var bands = this.GetNotContainsBandInHeatmap(snapshot, snapshot.HeatmapDataPoints);
				m_BandCount = bands.Count;
				m_ProcessedBandCount = 0;
				var zone = snapshot.Parent;
				// The grid is one step larger in each dimension, so a 10 x 8 zone with step 0.5
				// gives 10.5 x 8.5. Wall and router coordinates are later shifted by half a step
				// to sit inside it.
				context = Methods.CreateContext((float)zone.Width + step, (float)zone.Height + step, step);

				// Disposing the registration in the finally before FreeContext waits for a running
				// cancel callback, so it cannot use a freed context.
				tokReg = token.Register(() => Methods.CancelInvestigate(context));

				if(reflectionLevel > 0)
					Methods.SetReflectionLevel(context, reflectionLevel);

				Methods.SetNotification(context, m_NotificationHandler, 2);

				// The floor height is the tallest router height, but at least 3. An empty router
				// list makes Max throw.
				var floorContext = Methods.AddFloor(context, (float)Math.Max(3, snapshot.Routers.Max(o => o.Height)));

				AddWalls(context, floorContext, step, zone.Walls.ToList(), wallMaterials, token);
				Methods.SetLfFunc(context, setLfFunc);
				Methods.SetPointOptimize(context, pointOptimizeCount, pointOptimizeGap);
				// When the flag is set, wall optimization is switched off by passing false.
				if(callSetWallOptimaze == true)
					Methods.SetWallOptimize(context, false);

				// If cancellation arrived while walls were added, res stays null.
				if(token.IsCancellationRequested == false)
					res = AddRouters(context, floorContext, step, snapshot.Routers.ToList(), bands, maxBlockOptimize, token, mapScale);
			}
			finally
			{
				tokReg.Dispose();
				if(context != IntPtr.Zero)
					Methods.FreeContext(context);
			}

			return res;
		}

		/// <summary>
		/// Collects checked bands of checked routers with a positive model. Only the heatmap's
		/// first point is checked for the BSSID, so a band counts as done if that point's entry
		/// contains it.
		/// </summary>
		List<RouterBand> GetNotContainsBandInHeatmap(Snapshot snapshot, Dictionary<Point, Dictionary<Mac, double>> heatmap)
		{
			var bands = new List<RouterBand>();

			foreach(var router in snapshot.Routers)
			{
				if (router.Model <= 0 || router.IsChecked == false)
					continue;
				foreach (var band in router.Bands)
				{
					if (band.IsChecked == false)
						continue;

					if(heatmap != null && heatmap.Count > 0)
					{
						if (heatmap.FirstOrDefault().Value.ContainsKey(band.Bssid) == true)
							continue;
					}

					bands.Add(band);
				}
			}

			return bands;
		}

		private void AddWalls(IntPtr context, IntPtr floorContext, float step, List<Wall> walls, 
			Dictionary<int, WallMaterial> materials, CancellationToken token)
		{
			if(walls == null)
				throw new ParameterException(nameof(walls), walls);
			foreach(var wall in walls)
			{
				float absorbtion, reflect;
				// Explicit wall values win only when both are non-negative; otherwise the material
				// table supplies them, and -1 marks a missing material.
				if(wall.Absorption >= 0 && wall.Reflection >= 0)
				{
					absorbtion = wall.Absorption;
					reflect = wall.Reflection;
				} 
				else
				{
					WallMaterial wm;
					if(materials.TryGetValue(wall.Material, out wm) == false)
					{
						absorbtion = -1;
						reflect = -1;
					} 
					else
					{
						absorbtion = wm.Absorption;
						reflect = wm.Reflection;
					}
				}
				// Walls without usable values are skipped, and so is a material whose values are
				// exactly -1.
				if(absorbtion != -1 && reflect != -1)
				{
					float width;
					// Types 2 and 3 get a fixed 0.05 width instead of the wall's own width.
					width = (wall.Type == 2 || wall.Type == 3 ? 0.05f : wall.Width);
					Methods.AddWall(context, floorContext,
						(float)wall.Begin.X + step / 2, (float)wall.Begin.Y + step / 2,
						(float)wall.End.X + step / 2, (float)wall.End.Y + step / 2,
						width, width, (float)wall.Bend, absorbtion, reflect);

					// Cancellation is checked only after a wall was actually added.
					if(token.IsCancellationRequested == true)
						return;
				}
			}
		}

		/// <summary>
		/// Runs one investigation per checked band and collects every result into one dictionary,
		/// or returns null on cancellation.
		/// </summary>
		private Dictionary<Point, Dictionary<Mac, double>> AddRouters(IntPtr context, IntPtr floorContext, float step, List<Router> routers, 
			List<RouterBand> bands, float maxBlockOptimize, CancellationToken token, double mapScale)
		{
			if(routers == null)
				throw new ParameterException(nameof(routers), routers);
			if(bands == null)
				throw new ParameterException(nameof(bands), bands);

			Dictionary<Point, Dictionary<Mac, double>> heatmap;

			var ptr = IntPtr.Zero;
			var points = new List<Point>();
			var routerPoints = new float[0];

			heatmap = new Dictionary<Point, Dictionary<Mac, double>>();

			// All routers with a positive model are included here, checked or not, so every band
			// is optimized against the same point set.
			foreach(var router in routers)
			{
				if(router.Model <= 0)
					continue;
				
				points.Add(router.Position);
			}

			routerPoints = new float[points.Count * 2];
			for(int i = 0; i < points.Count; i++)
			{
				// The points are stored as flat x,y pairs with the half-step shift, so a router at
				// (4, 2) with step 1 becomes 4.5, 2.5.
				routerPoints[i * 2] = (float)points[i].X + step / 2;
				routerPoints[i * 2 + 1] = (float)points[i].Y + step / 2;
			}

			foreach(var band in bands)
			{
				if (band.IsChecked == false)
					continue;
				
				// ptr comes back from AddRouter unchanged.
				ptr = AddRouter(context, floorContext, step, band.Bssid, band.Type, band.Parent.Position, band.Parent.Height, band.HorizontalAngle,
				band.VerticalAngle, band.Antenna.Horizontal, band.Antenna.Vertical, ptr, maxBlockOptimize, routerPoints, heatmap, mapScale);
				if(token.IsCancellationRequested == true)
				{
					// Cancellation discards the partial heatmap.
					heatmap = null;
					break;
				}

				m_ProcessedBandCount++;
			}
		

			return heatmap;
		}

		/// <summary>
		/// The finally block clears the native map even if a step throws, so the next band starts
		/// from an empty map.
		/// </summary>
		IntPtr AddRouter(IntPtr context, IntPtr floorContext, float step, Mac bssid, BandType bandType, Point pointCenter, double heightAp, double horizontalAngle,
			double verticalAngle, double[] horizontal, double[] vertical, IntPtr ptr, float maxBlockOptimize, float[] pts, Dictionary<Point, Dictionary<Mac, double>> heatmap,
			double mapScale)
		{
			const float deltaZ = 1;

			try
			{
				var freqValue = GetFrequency(bandType);

				// Radians are converted to truncated degrees and rotated by -90. For example, 0
				// rad gives -90, which wraps to 270, and about 1.5708 rad gives 0.
				var degrees = (int)(57.29577951308232 * horizontalAngle);
				degrees = degrees - 90;
				if(degrees < 0)
					degrees += 360;

				// The vertical angle is not rotated. A negative value wraps once, so -0.5 rad
				// gives -28 and then 332.
				var degreesVertical = (int)(57.29577951308232 * verticalAngle);
				if(degreesVertical < 0)
					degreesVertical += 360;

				AddDirectionChart(context, true, degrees, horizontal);
				AddDirectionChart(context, false, degreesVertical, vertical);

				var x = (float)pointCenter.X + step / 2;
				var y = (float)pointCenter.Y + step / 2;
				const float power = 20;

				// The same floor context fills both floor arguments, with a fixed transmit power
				// of 20 and a deltaZ of 1.
				Methods.StartInvestigate(context, floorContext, floorContext, x, y, (float)heightAp,
					deltaZ, (float)freqValue, power);

				Optimize(context, pts, maxBlockOptimize);

				SetMapForBssid(context, heatmap, bssid, step, mapScale);
			}
			finally
			{
				Methods.ClearMap(context);
			}

			return ptr;
		}

		void AddDirectionChart(IntPtr context, bool bHorzVert, int angle, double[] diagrams)
		{
			var diagramsReal = Array.ConvertAll(diagrams, x => (float)x);
			// The buffer holds 4 bytes per float and is freed after the native call returns.
			var ptr = Marshal.AllocHGlobal(4 * diagramsReal.Length);

			try
			{
				Marshal.Copy(diagramsReal, 0, ptr, diagramsReal.Length);
				Methods.SetDirectionalChart(context, bHorzVert, angle, ptr, diagramsReal.Length);
			}
			finally
			{
				Marshal.FreeHGlobal(ptr);
			}
		}

		void Optimize(IntPtr context, float[] pts, float maxBlockOptimize)
		{
			var ptr = IntPtr.Zero;
			try
			{
				ptr = Marshal.AllocHGlobal(4 * pts.Length);
				Marshal.Copy(pts, 0, ptr, pts.Length);
				// The length is the float count, which is two per router.
				Methods.OptimizeMapPredict(context, maxBlockOptimize, ptr, pts.Length);
			}
			finally
			{
				if(ptr != IntPtr.Zero)
					Marshal.FreeHGlobal(ptr);
			}
		}

		void SetMapForBssid(IntPtr context, Dictionary<Point, Dictionary<Mac, double>> heatmap, Mac bssid, float step, double mapScale)
		{
			var ptr = IntPtr.Zero;
			try
			{
				int width = 0;
				int height = 0;
				ptr = Methods.GetMap(context, ref width, ref height);
				// The map is row-major: the cell at (row, column) is at row * width + column.
				var values = new float[width * height];
				Marshal.Copy(ptr, values, 0, values.Length);
				for(var row = 0; row < height; row++)
				{
					for(var column = 0; column < width; column++)
					{
						double value = values[row * width + column];
						// Only positive values are kept, so cells with zero or negative
						// predictions do not appear in the heatmap.
						if(0 < value)
						{
							// Points are not shifted back by the half step. Column 3, row 2 with
							// step 0.5 and mapScale 2 gives (3, 2).
							var point = new Point(column * step * mapScale, row * step * mapScale);
							Dictionary<Mac, double> signals;
							if(heatmap.TryGetValue(point, out signals) == false)
							{
								signals = new Dictionary<Mac, double>();
								heatmap.Add(point, signals);
							}

							// Add throws if this BSSID already has a value at this point.
							signals.Add(bssid, value);
						}
					}
				}
			}
			finally
			{
				// The map buffer belongs to the native side and is released with FreeMap.
				if(ptr != IntPtr.Zero)
					Methods.FreeMap(context, ptr);
			}
		}

		/// <summary>
		/// Maps the band to its nominal frequency in MHz; any other band value throws.
		/// </summary>
		double GetFrequency(BandType band)
		{
			int freq;
			switch(band)
			{
				case BandType.Band2400:
					freq = 2400;
					break;
				case BandType.Band5000:
					freq = 5000;
					break;
				case BandType.Band6000:
					freq = 6000;
					break;
				default:
					throw new ParameterException(nameof(band), band);
			}

			return freq;
		}

		private void NotificationCallback(int allCount, int curValue, IntPtr i) 
		{
			// Progress is 100 * (finished bands + curValue / allCount) / m_BandCount. With 4
			// bands, 1 finished and 50 of 200 steps done, this gives 100 * 1.25 / 4 = 31.
			var args = new OperationProgressChangedEventArgs<object>(100, (int)(100 * (m_ProcessedBandCount + (double)curValue / allCount) / m_BandCount), null);
			this.OnProgressChanged(args);
		}

		void OnProgressChanged(OperationProgressChangedEventArgs<object> args)
		{
			this.ProgressChanged?.Invoke(this, args);
		}
	}
}
