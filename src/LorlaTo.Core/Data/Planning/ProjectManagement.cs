using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling.Scenarios;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Shapes;

namespace LorlaTo.Core.Data.Planning
{
	/// <summary>
	/// Planning-type project manager: creates Project instances, merges combined projects and
	/// passes heatmap work to the classic, raster and rays engines.
	/// </summary>
	public class ProjectManagement : ProjectManagementBase
	{
		/// <summary>
		/// <c>true</c> if object was disposed; otherwise, <c>false</c>.
		/// </summary>
		private bool m_IsDisposed;

		/// <summary>
		/// A reference to an object responsible for all calculations related
		/// to classic heatmaps.
		/// </summary>
		private readonly IClassicPlanningEngine m_ClassicPlanningEngine;

		/// <summary>
		/// A reference to an object responsible for all raster calculations.
		/// </summary>
		private readonly IRasterPlanningEngine m_RasterPlanningEngine;

		/// <summary>
		/// A reference to an object responsible for all calculations related
		/// to rays heatmaps.
		/// </summary>
		private readonly IRaysPlanningEngine m_RaysPlanningEngine;

		/// <summary>
		/// A reference to an object providing data needed for "Planning" project
		/// management.
		/// </summary>
		private readonly IParametersProvider m_ParamsProvider;

		/// <summary>
		/// A buffer object used to store object are to be pasted somewhere.
		/// </summary>
		private object m_ObjectBuffer;

		/// <summary>
		/// A sort type of the router models listbox.
		/// </summary>
		private int m_RouterModelListSortType;

		/// <summary>
		/// A sort type of the Router/Antenna listbox.
		/// </summary>
		private int m_RouterAntennaListSortType;

		/// <summary>
		/// Occurs when progress of any of the planning engines changed.
		/// </summary>
		public event ScenarioProgressChangedEventHandler<object> ProgressChanged;

		/// <summary>
		/// Gets a project that is currently open. Is
		/// <c>null</c> is there is no project that is open.
		/// </summary>
		public new Project ProjectCurrent
		{
			get { return base.ProjectCurrent as Project; }
			set { base.ProjectCurrent = value; }
		}

		/// <summary>
		/// Gets or sets the buffer object used to store object are to be pasted
		/// somewhere.
		/// </summary>
		public object ObjectBuffer
		{
			get { return m_ObjectBuffer; }
			set { m_ObjectBuffer = value; }
		}

		/// <summary>
		/// Sets sorting of router models list
		/// </summary>
		public int RouterModelsListSortType
		{
			get { return m_RouterModelListSortType; }
			set { m_RouterModelListSortType = value; }
		}

		/// <summary>
		/// Sets sorting of router antennas list
		/// </summary>
		public int RouterAntennaListSortType
		{
			get { return m_RouterAntennaListSortType; }
			set { m_RouterAntennaListSortType = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:LorlaTo.Core.Data.Planning.ProjectManagement"/> class.
		/// </summary>
		/// <param name="formatters">An array containing instances of all module that provides
		/// import/export functionality.</param>
		/// <param name="cards">It is a folder used to save new file.</param>
		/// <param name="autosave">An object responsible for autosave functionality.</param>
		/// <param name="classic">A reference to an object responsible for all calculations
		/// related to heatmaps.</param>
		/// <param name="rays">A reference to an object responsible for all calculations
		/// related to rays heatmaps.</param>
		/// <param name="paramsProvider">A reference to an object providing data
		/// needed for "Planning" project management.</param>
		/// <param name="debug">Reference to an object for debug. Set to <c>null</c>
		/// to disable it.</param>
		public ProjectManagement(IProjectFormatter[] formatters, string cards,
			IProjectAutosave autosave, IClassicPlanningEngine classic, IRasterPlanningEngine raster,
			IRaysPlanningEngine rays, IParametersProvider paramsProvider, IDebug debug = null) :
			base(AppearanceType.Planning, formatters, cards, autosave, debug)
		{
			// The raster engine is not checked here, yet its ProgressChanged is subscribed below,
			// so a null raster engine throws NullReferenceException there.
			if (classic == null)
				throw new ParameterException("classic", classic);
			if (rays == null)
				throw new ParameterException("rays", rays);
			if (paramsProvider == null)
				throw new ParameterException("paramsProvider", paramsProvider);

			m_IsDisposed = false;

			m_ClassicPlanningEngine = classic;
			m_RasterPlanningEngine = raster;
			m_RaysPlanningEngine = rays;
			m_ParamsProvider = paramsProvider;
			m_ObjectBuffer = null;
			// Both list sort types start at 1.
			m_RouterModelListSortType = 1;
			m_RouterAntennaListSortType = 1;

			// All three engines report through the same handler, which forwards to ProgressChanged
			// with this manager as sender.
			m_ClassicPlanningEngine.ProgressChanged += PlanningEngine_ProgressChanged;
			m_RasterPlanningEngine.ProgressChanged += PlanningEngine_ProgressChanged;
			m_RaysPlanningEngine.ProgressChanged += PlanningEngine_ProgressChanged;
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing,
		/// releasing, or resetting unmanaged resources.
		/// </summary>
		public override void Dispose()
		{
			if (!m_IsDisposed)
			{
				// Unsubscription happens only on the first Dispose so repeated calls can't
				// unbalance the handlers.
				m_RaysPlanningEngine.ProgressChanged -= PlanningEngine_ProgressChanged;
				m_RasterPlanningEngine.ProgressChanged -= PlanningEngine_ProgressChanged;
				m_ClassicPlanningEngine.ProgressChanged -= PlanningEngine_ProgressChanged;

				m_IsDisposed = true;
			}

			base.Dispose();
		}

		/// <summary>
		/// <para>
		/// Creates an instance of <see cref="ProjectBase"/> as a child of this object.
		/// </para>
		/// <para>The object returned must be further updated - see
		/// <see cref="ProjectBase.Card"/> and <see cref="ProjectBase.Folder"/>.
		/// </para></summary>
		/// <param name="card">Will be used to fill
		/// <see cref="ProjectBase.Card"/> in created instance of
		/// <see cref="ProjectBase"/>.</param>
		/// <param name="name">Name new object will have.</param>
		/// <returns>Created instance of <see cref="ProjectBase"/>.</returns>
		public override ProjectBase CreateProject(Card card, string name)
		{
			return new Project(this, card, name);
		}

		/// <summary>
		/// <para>
		/// Creates an instance of <see cref="ProjectBase"/> as a child of this
		/// object. As a prototype instance of <see cref="ProjectBase"/> is
		/// supposed.
		/// </para>
		/// <para>
		/// The object returned must be further updated - see
		/// <see cref="ProjectBase.Card"/> and <see cref="ProjectBase.Folder"/>.
		/// </para>
		/// </summary>
		/// <param name="card">Will be used to fill
		/// <see cref="ProjectBase.Card"/> in created instance of
		/// <see cref="ProjectBase"/>.</param>
		/// <param name="prototype">Will be cloned as a new instance of
		/// <see cref="ProjectBase"/> created.</param>
		/// <param name="ending">Optional. Name of every created prototype instance
		/// will ends with this string.</param>
		/// <returns>Created instance of <see cref="ProjectBase"/>.</returns>
		public override ProjectBase CreateProject(Card card, ProjectBase prototype, string ending = null)
		{
			return new Project(this, card, (Project)prototype, ending);
		}

		/// <summary>
		/// Called by <see cref="ProjectsCombination"/> when a number of projects
		/// has been combined into one so if any members was disposed it is too late
		/// for them to process events, but it is still ok to step in just after
		/// combination.
		/// </summary>
		/// <param name="main">The main project (that was first added) instance to
		/// combine remaining ones into it.</param>
		/// <param name="projects">Other projects (excluding one represented by
		/// "prototype" parameter) being combined.</param>
		protected override void ProjectsCombinationPostscript(ProjectBase main, IEnumerable<ProjectBase> projects)
		{
			// The cast assumes main is a Project; any other ProjectBase makes mainProject null and
			// the next line throws.
			Project mainProject = main as Project;

			// Each database is taken from whichever of the other projects has the highest version;
			// the main project's own database is not part of the comparison, and if none of them
			// has one it becomes null.
			mainProject.WallMaterialsJSON = GetMaxVersionJsonFile(projects.Cast<Project>().Where(o => o.WallMaterialsJSON != null).Select(o => o.WallMaterialsJSON));
			mainProject.RouterModelsJSON = GetMaxVersionJsonFile(projects.Cast<Project>().Where(o => o.RouterModelsJSON != null).Select(o => o.RouterModelsJSON));

			// Every antenna of the merged projects goes through TryAddRevised, which renames
			// clashing names or reuses an equal antenna already in the main project.
			foreach (var antenna in projects.Cast<Project>().SelectMany(o => o.Antennas))
			{
				mainProject.TryAddRevised(antenna);
			}

			// After the merge two entries may still be equal under IsSame; the later one (i) is
			// removed and its bands are moved onto the earlier one (j).
			for (int i = 0; i < mainProject.Antennas.Count; i++)
			{
				for (int j = 0; j < i; j++)
				{
					if (Antenna.IsSame(mainProject.Antennas[j], mainProject.Antennas[i]))
					{
						foreach (var band in mainProject.Zones.SelectMany(o => o.Snapshots.Cast<Snapshot>().SelectMany(b => b.Routers.SelectMany(a => a.Bands))))
						{
							if (band.Antenna == mainProject.Antennas[i])
							{
								band.Antenna = mainProject.Antennas[j];
							}
						}

						// i is decremented so that after RemoveAt the element now at index i is
						// examined next; the inner loop then stops because j is no longer below i.
						mainProject.Antennas.RemoveAt(i--);
					}
				}
			}
		}

		private byte[] GetMaxVersionJsonFile(IEnumerable<byte[]> jsons)
		{
			// When the sequence is empty the result is null.
			var retVal = default(byte[]);
			var maxVersion = default(Version);
			foreach (var json in jsons)
			{
				var version = m_ParamsProvider.GetVersionFile(json);
				// A strictly greater version is required to replace, so among equal versions the
				// first one found is kept.
				if (maxVersion == null || maxVersion < version)
				{
					maxVersion = version;
					retVal = json;
				}
			}
			return retVal;
		}


		/// <summary>
		/// Calculates a piece of a different heatmap at once. The parameter
		/// allows to limit _maxBlockOptimize multiplier.
		/// </summary>
		/// <param name="snapshot">
		/// Snapshot used to get an access points and walls for calculation.
		/// </param>
		/// <param name="step">
		/// A step value in meters used as size of calculation mesh.
		/// </param>
		/// <param name="maxBlockOptimize">
		/// A multiplier passed to the calculation engine.
		/// </param>
		/// <param name="token"></param>
		/// <returns>
		/// An object containing calculated heatmaps.
		/// </returns>
		public ClassicHeatmap CalculationHeatmap(Snapshot snapshot, double step, double maxBlockOptimize, CancellationToken token)
		{
			if (snapshot == null)
				throw new ParameterException("snapshot", snapshot);
			// A zero or negative step would give no usable mesh, so it is rejected before reaching
			// the engine.
			if (step <= 0)
				throw new ParameterException("step", step);

			return m_ClassicPlanningEngine.CalcClassicHeatmap(snapshot, step, maxBlockOptimize, token);
		}

		/// <summary>
		/// Calculates a piece of raster at once.
		/// </summary>
		/// <param name="snapshot">
		/// Snapshot used to get an access points and walls for calculation.
		/// </param>
		/// <param name="step">
		/// A step value in meters used as size of calculation mesh.
		/// </param>
		/// <param name="multiplier">
		/// A multiplier that is number of times step is bigger in separeted mesh
		/// </param>
		/// <param name="token"></param>
		/// <returns>
		/// An object containing calculated heatmaps.
		/// </returns>
		public RasterHeatmap CalculationHeatmapRaster(Snapshot snapshot, double step, int multiplier, CancellationToken token)
		{
			if (snapshot == null)
				throw new ParameterException("snapshot", snapshot);
			if (step <= 0)
				throw new ParameterException("step", step);

			// The multiplier is not validated here and goes to the engine as given.
			return m_RasterPlanningEngine.CalcRasterHeatmap(snapshot, step, multiplier, token);
		}

		/// <summary>
		/// Checks if calculation must be big.
		/// </summary>
		/// <param name="snapshot">
		/// Snapshot used to get an access points and walls for calculation.
		/// </param>
		/// <param name="step">
		/// A step value in meters used as size of calculation mesh.
		/// </param>
		/// <returns>
		/// A boolean that says true if the calculation is gonna be long and uses
		/// a lot of memory
		/// </returns>
		public bool CheckIfheatmapIsBigRaster(Snapshot snapshot, double step)
		{
			if (snapshot == null)
				throw new ParameterException("snapshot", snapshot);
			if (step <= 0)
				throw new ParameterException("step", step);

			return m_RasterPlanningEngine.CheckIfCalcIsBig(snapshot, step);
		}

		/// <summary>
		/// Only the snapshot is checked; band goes to the raster engine unchecked, including null.
		/// </summary>
		public bool CheckRouterFloorValidityForSnapshot(Snapshot snapshot, RouterBand band)
		{
			if (snapshot == null)
				throw new ParameterException("snapshot", snapshot);
			return m_RasterPlanningEngine.CheckRouterFloorValidityForSnapshot(snapshot, band);
		}

		/// <summary>
		/// Checks if raster calculation has too little influence on power level ans its physically
		/// legal mesh size under the limit of routers visible at one place, so only one
		/// channel per AP model is needed.
		/// </summary>
		/// <param name="snapshot">
		/// Snapshot used to get an access points and walls for calculation.
		/// </param>
		/// <returns>
		/// A boolean that says true if the calculation hasWeakImpactForCalcOptimization
		/// </returns>
		public bool CheckIfCalcHasLotsOfLessInfluentialBands(Snapshot snapshot)
		{
			if (snapshot == null)
				throw new ParameterException("snapshot", snapshot);
			return m_RasterPlanningEngine.CheckIfCalcHasLotsOfLessInfluentialBands(snapshot);
		}

		/// <summary>
		/// Sets if next raster calculation uses rough computational resolution
		/// </summary>
		/// <param name="ifRough">Bool, so if rough calculations are set on or off</param>
		public void SetIfNextRasterCalcRough(bool ifRough)
		{
			// This only sets a flag on the engine; it affects the next raster calculation, not one
			// already running.
			m_RasterPlanningEngine.SetIfNextCalcIsRough(ifRough);
		}

		/// <summary>
		/// Sets if next raster calculation uses only c.a. 1/5 of bands
		/// </summary>
		/// <param name="ifRough">Bool, so if calculations should use one model per band only</param>
		public void SetIfNextRasterCalcUsesOnly24Bands(bool ifRough)
		{
			m_RasterPlanningEngine.SetIfNextCalcUsesOnlySomeBands(ifRough);
		}

		/// <summary>
		/// Calculates a piece of a different heatmap at once.
		/// </summary>
		/// <param name="snapshot">
		/// Snapshot used to get an access points and walls for calculation.
		/// </param>
		/// <param name="weights">
		/// </param>
		/// <param name="step">
		/// A step value in meters used as size of calculation mesh.
		/// </param>
		/// <param name="rayCount">
		/// The total number of rays.
		/// </param>
		/// <param name="token"></param>
		/// <returns>
		/// An object containing calculated heatmaps.
		/// </returns>
		public RaysHeatmap CalcRaysHeatmap(Snapshot snapshot, double[] weights, double step, int rayCount, CancellationToken token)
		{
			if (snapshot == null)
				throw new ParameterException("snapshot", snapshot);
			if (weights == null)
				throw new ParameterException("weights", weights);
			if (step <= 0)
				throw new ParameterException("step", step);
			// rayCount must be positive; weights must not be null but its length is not checked.
			if (rayCount <= 0)
				throw new ParameterException("rayCount", rayCount);

			return m_RaysPlanningEngine.CalcRaysHeatmap(snapshot, weights, step, rayCount, token);
		}

		/// <summary>
		/// Calculates the best router positions for the band in the background.
		/// </summary>
		/// <param name="snapshot">
		/// Snapshot used to get an access points and walls for calculation.
		/// </param>
		/// <param name="step">
		/// A step value in meters used as size of calculation mesh.
		/// </param>
		/// <param name="band"></param>
		/// <param name="weight">
		/// </param>
		/// <param name="token"></param>
		/// <returns>
		/// A task giving the calculated points, or <c>null</c> if the calculation failed.
		/// </returns>
		public Task<List<Point>> CalcBestRoutersAsync(Snapshot snapshot, double step, RouterBand band, double weight, CancellationToken token)
		{
			// The arguments are passed as a value tuple through the task state rather than
			// captured; the pattern match checks the arity and the type of every element, and if
			// it fails the task returns null.
			return Task.Factory.StartNew(state =>
			{
				List<Point> retVal = null;

				if (state is ITuple tuple && tuple.Length == 5 &&
					tuple[0] is Snapshot snapshotArg &&
					tuple[1] is double stepArg &&
					tuple[2] is RouterBand bandArg &&
					tuple[3] is double weightArg &&
					tuple[4] is CancellationToken tokenArg)
					try
					{
						// Cancellation and any other failure are swallowed, so the task finishes
						// normally with null instead of faulting; callers must check for null.
						retVal = m_ClassicPlanningEngine.CalcBestRouters(snapshotArg, stepArg, bandArg, weightArg, tokenArg);
					}
					catch (OperationCanceledException) { }
					catch (Exception) { }

				// The token is also passed to StartNew, so if it is already cancelled before the
				// task starts, the task is cancelled rather than returning null.
				return retVal;
			}, (snapshot, step, band, weight, token), token);
		}


		/// <summary>
		/// Called when at least one of <see cref="IScenario"/>
		/// objects passed (or synchronization context) progress changed.
		/// </summary>
		/// <param name="sender">Object containing event handler.</param>
		/// <param name="args">Event parameters.</param>
		private void PlanningEngine_ProgressChanged(object sender, ScenarioProgressChangedEventArgs<object> args)
		{
			// Progress is raised on whatever thread the engine reports from; subscribers handle
			// any needed marshalling.
			ProgressChanged?.Invoke(this, args);
		}
	}
}
