namespace LorlaTo.Reports.Data
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using BaseFramework.Core.Exceptions;

    /// <summary>
    /// Container of surveys.
    /// </summary>
    public class Zone : IDisposable
    {
        #region Section: Variables

        /// <summary>
        /// Status of disposal.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// The underlying property exposed by the <see cref="Parent"/>.
        /// <para>Gets the parent of this element.</para>
        /// </summary>
        private Project m_Parent;

        /// <summary>
        /// The underlying property exposed by the <see cref="Mark"/>.
        /// <para>Gets a unique number by which this element is identified.</para>
        /// </summary>
        private int m_Mark;

        /// <summary>
        /// The underlying property exposed by the <see cref="Name"/>.
        /// <para>Gets or sets the name of this element.</para>
        /// </summary>
        private string m_Name;

        /// <summary>
        /// The underlying property exposed by the <see cref="Description"/>.
        /// <para>Gets or sets the description of this element.</para>
        /// </summary>
        private string m_Description;

        /// <summary>
        /// The underlying property exposed by the <see cref="MapWidth"/>.
        /// <para>Gets or sets width of the map represented by this element.</para>
        /// </summary>
        private double m_MapWidth;

        /// <summary>
        /// The underlying property exposed by the <see cref="MapHeight"/>.
        /// <para>Gets or sets height of the map represented by this element.</para>
        /// </summary>
        private double m_MapHeight;

        /// <summary>
        /// The underlying property exposed by the <see cref="MapUnits"/>.
        /// <para>Gets or sets measurement units of the map represented by this element.</para>
        /// </summary>
        private string m_MapUnits;

        /// <summary>
        /// The underlying property exposed by the <see cref="Snapshots"/>.
        /// <para>Gets the collection of snapshots this element contains.</para>
        /// </summary>
        private readonly List<Snapshot> m_Snapshots;

        #endregion


        /// <summary>
        /// Gets the parent of this element.
        /// </summary>
        /// <exception cref="ObjectDisposedException">This element has been disposed.</exception>
        public Project Parent
        {
            get
            {
                // A null parent is the disposed state, because Dispose clears it; the parent is
                // set once in the constructor and never reassigned otherwise.
                if (this.m_Parent is null) { throw new ObjectDisposedException(nameof(Zone)); }
                return this.m_Parent;
            }
        }

        /// <summary>
        /// Gets a unique number by which this element is identified.
        /// </summary>
        public int Mark
        {
            get
            {
                // The mark is computed lazily as the one-based position of this zone in the
                // parent's zone list, then cached; -1 means not yet computed.
                if (this.m_Mark == -1)
                {
                    var index = 0;
                    // Uses the field rather than Parent, so reading Mark after disposal fails on
                    // the null field instead of raising ObjectDisposedException.
                    foreach (var zone in this.m_Parent.Zones)
                    {
                        // Counting starts at one: the first zone gets mark 1, the third gets mark
                        // 3.
                        index++;
                        if (zone == this)
                        {
                            // If this zone is not found in the parent's list, the mark stays -1
                            // and the search repeats on every read.
                            this.m_Mark = index;
                            break;
                        }
                    }
                }

                return this.m_Mark;
            }
        }

        /// <summary>
        /// Gets or sets the name of this element.
        /// </summary>
        /// <exception cref="PropertyAssignmentException">The value being assigned is null.</exception>
        public string Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                if (value is null) { throw new PropertyAssignmentException(value, nameof(Name)); }
                this.m_Name = value;
            }
        }

        /// <summary>
        /// Gets or sets the description of this element.
        /// </summary>
        /// <exception cref="PropertyAssignmentException">The value being assigned is null.</exception>
        public string Description
        {
            get
            {
                return this.m_Description;
            }
            set
            {
                if (value is null) { throw new PropertyAssignmentException(value, nameof(Description)); }
                this.m_Description = value;
            }
        }

        /// <summary>
        /// Gets or sets width of the map represented by this element.
        /// </summary>
        /// <exception cref="PropertyAssignmentException">The value being assigned is negative.</exception>
        public double MapWidth
        {
            get
            {
                return this.m_MapWidth;
            }
            set
            {
                if (value < 0.0) { throw new PropertyAssignmentException(value, nameof(MapWidth)); }
                this.m_MapWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets height of the map represented by this element.
        /// </summary>
        /// <exception cref="PropertyAssignmentException">The value being assigned is negative.</exception>
        public double MapHeight
        {
            get
            {
                return this.m_MapHeight;
            }
            set
            {
                if (value < 0.0) { throw new PropertyAssignmentException(value, nameof(MapHeight)); }
                this.m_MapHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets measurement units of the map represented by this element.
        /// </summary>
        /// <exception cref="PropertyAssignmentException">The value being assigned is null.</exception>
        public string MapUnits
        {
            get
            {
                return this.m_MapUnits;
            }
            set
            {
                if (value is null) { throw new PropertyAssignmentException(value, nameof(MapUnits)); }
                this.m_MapUnits = value;
            }
        }

        /// <summary>
        /// Gets the collection of snapshots this element contains.
        /// </summary>
        public IEnumerable<Snapshot> Snapshots
        {
            get { return new ReadOnlyCollection<Snapshot>(this.m_Snapshots); }
        }

        /// <summary>
        /// Gets number of snapshots this element contains.
        /// </summary>
        public int SnapshotCount
        {
            get { return this.m_Snapshots.Count; }
        }

        /// <summary>
        /// Gets total number of heatmaps this element contains.
        /// </summary>
        public int HeatmapCount
        {
            get
            {
                // The empty check returns 0 directly; Sum over an empty sequence would also give
                // 0.
                return this.m_Snapshots.Count == 0 ? 0 : this.m_Snapshots.Sum(o => o.HeatmapCount);
            }
        }

        /// <summary>
        /// Gets total number of render operations this element contains.
        /// </summary>
        public int RenderOperationCount
        {
            get
            {
                return this.m_Snapshots.Count == 0 ? 0 : this.m_Snapshots.Sum(o => o.RenderOperationCount);
            }
        }

        /// <summary>
        /// Gets total number of work elements this element contains.
        /// </summary>
        public int WorkElementCount
        {
            get
            {
                return this.m_Snapshots.Count == 0 ? 0 : this.m_Snapshots.Sum(o => o.WorkElementCount);
            }
        }

        /// <summary>
        /// Gets earliest date and time.
        /// </summary>
        public DateTime BeginTime
        {
            // With no snapshots the begin time is DateTime.MinValue, so an empty zone sorts before
            // any real zone by begin time.
            get { return this.m_Snapshots.Count == 0 ? DateTime.MinValue : this.m_Snapshots.Min(o => o.BeginTime); }
        }

        /// <summary>
        /// Gets the latest date and time.
        /// </summary>
        public DateTime EndTime
        {
            // With no snapshots the end time is DateTime.MaxValue, which is not consistent with
            // Duration returning zero for the same case.
            get { return this.m_Snapshots.Count == 0 ? DateTime.MaxValue : this.m_Snapshots.Max(o => o.EndTime); }
        }

        /// <summary>
        /// Gets the time span between <see cref="BeginTime"/> and <see cref="EndTime"/>.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                // Duration is recomputed from the snapshots rather than from BeginTime and
                // EndTime, so an empty zone gives zero instead of MaxValue minus MinValue.
                return this.m_Snapshots.Count == 0 ? TimeSpan.Zero : this.m_Snapshots.Max(o => o.EndTime) - this.m_Snapshots.Min(o => o.BeginTime);
            }
        }

        /// <summary>
        /// Constructs an object of type <see cref="Zone"/> with specific parameters.
        /// </summary>
        /// <param name="parent">Parent of this element.</param>
        public Zone(Project parent)
        {
            if (parent is null) { throw new ParameterException(nameof(parent), parent); }

            this.m_IsDisposed = false;

            this.m_Parent = parent;
            // -1 marks the position as not yet computed; see Mark.
            this.m_Mark = -1;
            this.m_Name = string.Empty;
            this.m_Description = string.Empty;
            this.m_MapWidth = 0.0;
            this.m_MapHeight = 0.0;
            this.m_MapUnits = string.Empty;
            this.m_Snapshots = new List<Snapshot>();
        }

        /// <summary>
        /// Performs tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Repeated calls are ignored, so snapshots are disposed only once.
            if (this.m_IsDisposed)
            {
                return;
            }

            // The flag is set before the snapshots are disposed, so a reentrant call during
            // disposal returns at once.
            this.m_IsDisposed = true;

            foreach (var element in this.m_Snapshots)
            {
                element.Dispose();
            }

            // After this the zone holds no snapshots, so the totals read 0 and the time range
            // falls back to its empty defaults.
            this.m_Snapshots.Clear();
            this.m_Parent = null;
        }

        /// <summary>
        /// Adds the specified element to this element.
        /// </summary>
        /// <param name="snapshot">Element to add.</param>
        /// <exception cref="ParameterException">The parameter is null.</exception>
        /// <exception cref="ParameterException">Element's <see cref="Snapshot.Parent"/> doesn't reference to this element.</exception>
        public void Add(Snapshot snapshot)
        {
            // A snapshot must already name this zone as its parent before it is added; the same
            // snapshot may still be added twice.
            if (snapshot is null || snapshot.Parent != this) { throw new ParameterException(nameof(snapshot), snapshot); }
            this.m_Snapshots.Add(snapshot);
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents the current <see cref="object"/>.
        /// </summary>
        /// <returns>A <see cref="string"/> that represents the current <see cref="object"/>.</returns>
        public override string ToString()
        {
            // Reads the cached field, so this shows -1 until Mark has been read at least once.
            return $@"{nameof(Zone)}: {m_Mark} :: {m_Name} :: {m_Snapshots.Count} snapshot(s)";
        }
    }
}
