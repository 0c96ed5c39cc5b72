namespace LorlaTo.Reports.Data
{
    using System;
    using System.Collections.Generic;
    using BaseFramework.Core.Exceptions;

    /// <summary>
    /// Represents a snapshot of snapshot collection.
    /// </summary>
    public class Snapshot : IDisposable
    {
        /// <summary>
        /// True if Snapshot has been disposed.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Parent zone.
        /// </summary>
        private Zone m_Parent;

        /// <summary>
        /// Snapshot mark.
        /// </summary>
        private int m_Mark;

        /// <summary>
        /// Snapshot name.
        /// </summary>
        private string m_Name;

        /// <summary>
        /// Snapshot description.
        /// </summary>
        private string m_Description;

        /// <summary>
        /// List of heatmaps.
        /// </summary>
        private readonly List<Heatmap> m_Heatmaps;

        /// <summary>
        /// List of render operations.
        /// </summary>
        private readonly List<RenderOperation> m_RenderOperations;

        /// <summary>
        /// Quantity of work elements selected in this snapshot.
        /// </summary>
        private int m_WorkElementCount;

        /// <summary>
        /// Snapshot begin time.
        /// </summary>
        private DateTime m_BeginTime;

        /// <summary>
        /// Snapshot end time.
        /// </summary>
        private DateTime m_EndTime;

        #region Properties

        /// <summary>
        /// Parent zone.
        /// </summary>
        public Zone Parent
        {
            get
            {
                if (m_Parent == null)
                {
                    throw new ObjectDisposedException(nameof(Snapshot));
                }

                return m_Parent;
            }
        }

        /// <summary>
        /// Snapshot mark.
        /// </summary>
        public int Mark
        {
            get
            {
                // The mark is the 1-based position in the parent zone's snapshot list, computed
                // once and cached. It remains -1 until this snapshot has been added to the zone.
                if (m_Mark == -1)
                {
                    int tmp = 0;

                    foreach (Snapshot snapshot in m_Parent.Snapshots)
                    {
                        tmp++;

                        if (ReferenceEquals(snapshot, this))
                        {
                            m_Mark = tmp;
                            break;
                        }
                    }
                }

                return m_Mark;
            }
        }

        /// <summary>
        /// Snapshot name.
        /// </summary>
        public string Name
        {
            get => m_Name;
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Name");
                }

                m_Name = value;
            }
        }

        /// <summary>
        /// Snapshot description.
        /// </summary>
        public string Description
        {
            get => m_Description; 
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "Description");
                }

                m_Description = value;
            }
        }

        /// <summary>
        /// List of heatmaps.
        /// </summary>
        public IEnumerable<Heatmap> Heatmaps => m_Heatmaps.AsReadOnly();

        /// <summary>
        /// Quantity of heatmaps attached to a snapshot.
        /// </summary>
        public int HeatmapCount => m_Heatmaps.Count;

        /// <summary>
        /// List of render operations.
        /// </summary>
        public IEnumerable<RenderOperation> RenderOperations => m_RenderOperations.AsReadOnly();

        /// <summary>
        /// Quantity of render operations performed on a snapshot.
        /// </summary>
        public int RenderOperationCount => m_RenderOperations.Count;

        /// <summary>
        /// Quantity of work elements selected in this snapshot.
        /// </summary>
        public int WorkElementCount
        {
            get => m_WorkElementCount; 
            set
            {
                // Zero is allowed, because a snapshot may have no selected work elements. The
                // project sums these counts.
                if (value < 0)
                {
                    throw new PropertyAssignmentException(value, "WorkElementCount");
                }

                m_WorkElementCount = value;
            }
        }

        /// <summary>
        /// Snapshot begin time.
        /// </summary>
        public DateTime BeginTime
        {
            get => m_BeginTime;
            set => m_BeginTime = value;
        }

        /// <summary>
        /// Snapshot end time.
        /// </summary>
        public DateTime EndTime
        {
            get => m_EndTime;
            set => m_EndTime = value;
        }

        /// <summary>
        /// Returns a difference between snapshot end time stamp and snapshot begin time stamp.
        /// </summary>
        public TimeSpan Duration => m_EndTime - m_BeginTime;

        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="Snapshot"/> class.
        /// </summary>
        /// <param name="parent">
        /// Parent zone.
        /// </param>
        public Snapshot(Zone parent)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_Mark = -1;
            m_Name = string.Empty;
            m_Description = string.Empty;
            m_Heatmaps = new List<Heatmap>();
            m_RenderOperations = new List<RenderOperation>();
            m_WorkElementCount = 0;
            // The defaults make Duration equal to MaxValue minus MinValue, the largest span, until
            // real times are set. Project.Duration is built from these same values.
            m_BeginTime = DateTime.MinValue;
            m_EndTime = DateTime.MaxValue;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (m_IsDisposed == false)
            {
                m_IsDisposed = true;

                // Heatmaps are disposed first, and each one disposes its own access points. The
                // render operations hold no resources, so they are only cleared.
                foreach (Heatmap heatmap in m_Heatmaps)
                {
                    heatmap.Dispose();
                }

                m_Heatmaps.Clear();
                m_RenderOperations.Clear();
                // Clearing the parent link makes Parent throw ObjectDisposedException afterwards.
                m_Parent = null;
            }
        }

        /// <summary>
        /// Adds a new heatmap to a snapshot.
        /// </summary>
        /// <param name="heatmap">
        /// Heatmap to add.
        /// </param>
        public void Add(Heatmap heatmap)
        {
            // The heatmap must have been created for this snapshot. The Parent read throws if that
            // heatmap was disposed.
            if (heatmap == null || ReferenceEquals(heatmap.Parent, this) == false)
            {
                throw new ParameterException("heatmap", heatmap);
            }

            m_Heatmaps.Add(heatmap);
        }

        /// <summary>
        /// Adds a render operation to a snapshot.
        /// </summary>
        /// <param name="operation">
        /// Operation to add.
        /// </param>
        public void Add(RenderOperation operation)
        {
            if (operation == null)
            {
                throw new ParameterException("operation", operation);
            }
            
            // Render operations are stored in insertion order and are not linked to a particular
            // heatmap here.
            m_RenderOperations.Add(operation);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // The label reads zone.snapshot, for example "1.2". It uses the raw parent field and
            // cached mark.
            return $"{nameof(Snapshot)}: {m_Parent.Mark}.{m_Mark} :: {m_Name} :: {m_Heatmaps.Count} heatmap(s)";
        }
    }
}
