/*
 * Manages predictive projects. It needs a project-math service for heatmaps, antenna parsing and
 * progress reporting, and a parameters provider that reads versions from JSON blobs. Progress
 * events from the math service are re-raised as this manager's own ProgressChanged, and the
 * factory overrides make the base create Project instances. When projects are combined, the newest
 * JSON blobs are kept and the antenna catalogues are merged through TryAddRevised. Remaining
 * duplicates are then collapsed and their bands repointed.
 */
using BaseFramework.Core;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling.Hierarchical;
using LorlaTo.Core.Data.Predictive;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Projects.Snapshots;
using LorlaTo.Core.Heatmaps;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace LorlaTo.Core.Data.Predictive
{
    public class ProjectManagement : ProjectManagementBase
    {
        #region Fields

        private bool m_IsDisposed;

        private readonly IProjectMath m_ProjectMath;
        private readonly IParametersProvider m_ParamsProvider;

        private object m_ObjectBuffer;

        private int m_RouterModelListSortType;
        private int m_RouterAntennaListSortType;

        #endregion Fields

        #region Events

        public event OperationProgressChangedEventHandler<object> ProgressChanged;

        #endregion Events

        #region Properties

        public new Project ProjectCurrent
        {
            get
            {
                return base.ProjectCurrent as Project;
            }
            set
            {
                base.ProjectCurrent = value;
            }
        }

        public object ObjectBuffer { get { return m_ObjectBuffer; } set { m_ObjectBuffer = value; } }

        public int RouterModelsListSortType
        {
            get
            {
                return m_RouterModelListSortType;
            }
            set
            {
                m_RouterModelListSortType = value;
            }
        }

        public int RouterAntennaListSortType
        {
            get
            {
                return m_RouterAntennaListSortType;
            }
            set
            {
                m_RouterAntennaListSortType = value;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Both services are required; a null argument throws ParameterException before any
        /// subscription is made.
        /// </summary>
        public ProjectManagement(IProjectFormatter[] formatters, string autosaving, IProjectMath math, IParametersProvider paramsProvider)
            : base(formatters, autosaving)
        {
            if (math == null)
                throw new ParameterException(nameof(math), math);
            if (paramsProvider == null)
                throw new ParameterException(nameof(paramsProvider), paramsProvider);

            m_IsDisposed = false;
            m_ProjectMath = math;
            m_ParamsProvider = paramsProvider;
            m_ObjectBuffer = null;
            m_RouterModelListSortType = 1;
            m_RouterAntennaListSortType = 1;

            // connect to events
            m_ProjectMath.ProgressChanged += ProjectMath_ProgressChanged;
        }

        #endregion Constructors

        #region Methods

        public override void Dispose()
        {
            if (m_IsDisposed == false)
            {
                // disconnect from events
                m_ProjectMath.ProgressChanged -= ProjectMath_ProgressChanged;

                m_IsDisposed = true;
            }
            base.Dispose();
        }

        protected override ProjectBase CtorProject()
        {
            return new Project(this);
        }

        protected override ProjectBase CtorProject(ProjectBase prototype)
        {
            return new Project(this, (Project)prototype);
        }

        /// <summary>
        /// The main project must be a Project, or main2 is null and the first assignment throws.
        /// Antenna objects from the other projects are added themselves, not copies, and may be
        /// renamed by TryAddRevised. The pairwise pass then keeps the first of any identical
        /// antennas. Example: for [A, B, A2] where A2 is identical to A, bands using A2 are
        /// switched to A and A2 is removed.
        /// </summary>
        protected override void ProjectsCombinationPostscript(ProjectBase main, IEnumerable<ProjectBase> projects)
        {
            var main2 = main as Project;
            main2.WallMaterialsJSON = GetMaxVersionJsonFile(from o in projects.Cast<Project>() where o.WallMaterialsJSON != null select o.WallMaterialsJSON);
            main2.RouterModelsJSON = GetMaxVersionJsonFile(from o in projects.Cast<Project>() where o.RouterModelsJSON != null select o.RouterModelsJSON);

            foreach (var antenna in from o in projects.Cast<Project>() from a in o.Antennas select a)
                main2.TryAddRevised(antenna);

            for (var i = 0; i < main2.Antennas.Count; i++)
            {
                for (var ii = 0; ii < i; ii++)
                {
                    if (Antenna.IsSame(main2.Antennas[ii], main2.Antennas[i]))
                    {
                        // Every band in every zone's snapshots that points at the later duplicate
                        // is repointed to the earlier one before the duplicate is removed.
                        foreach (var band in 
                            from o in main2.Zones 
                            from oo in o.Snapshots 
                            from y in ((Snapshot)oo).Routers 
                            from x in y.Bands 
                            select x)
                            if (band.Antenna == main2.Antennas[i])
                                band.Antenna = main2.Antennas[ii];
                        // RemoveAt(i--) steps the index back so that the element shifting into
                        // slot i is examined after the outer increment.
                        main2.Antennas.RemoveAt(i--);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the blob whose version from the parameters provider is highest, or null when
        /// there are none; on equal versions the first one seen is kept.
        /// </summary>
        private byte[] GetMaxVersionJsonFile(IEnumerable<byte[]> jsons)
        {
            byte[] result = null;
            System.Version max = null;
            foreach (var iter in jsons)
            {
                var version = m_ParamsProvider.GetVersionFile(iter);
                if (max == null || max < version)
                {
                    max = version;
                    result = iter;
                }
            }
            return result;
        }

        public Dictionary<Point, Dictionary<Mac, double>> CalculationHeatmap(Snapshot snapshot, float step,
            Dictionary<int, WallMaterial> wallMaterials, float maxBlockOptimize, bool callSetWallOptimaze,
            CancellationToken token, int pointOptimizeCount = 3, int pointOptimizeGap = 4, 
            int reflection = 1, int setLfFunc = 2 )
        {
            if (snapshot == null)
                throw new ParameterException(nameof(snapshot), snapshot);
            // Zero and negative steps are rejected; the map scale is taken from the snapshot's
            // parent.
            if (step <= 0)
                throw new ParameterException(nameof(step), step);

            return m_ProjectMath.CalculationHeatmap(snapshot, step, wallMaterials, maxBlockOptimize, callSetWallOptimaze,
                pointOptimizeCount, pointOptimizeGap, reflection, setLfFunc, token, snapshot.Parent.MapScale);
        }

        public string ParseAntenna(string text, string extension)
        {
            return m_ProjectMath.ParseAntenna(text, extension);
        }

        /// <summary>
        /// Re-raises the event with this manager as the sender; nothing happens when there are no
        /// subscribers.
        /// </summary>
        private void ProjectMath_ProgressChanged(object sender, OperationProgressChangedEventArgs<object> args)
        {
            ProgressChanged?.Invoke(this, args);
        }

        #endregion Methods
    }
}
