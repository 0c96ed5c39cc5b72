namespace LorlaTo.Core.Data.Predictive {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BaseFramework.Core.Modeling;
    using BaseFramework.Core.Modeling.Hierarchical;
    using LorlaTo.Core.Data.Projects;

    /// <summary>
    /// <see cref="Zone"/> class.
    /// </summary>
    public class Zone : ZoneBase, IHasParent<Project>, IDisposable {

        #region Private members

        /// <summary>
        /// Is Disposed flag
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Container for walls.
        /// </summary>
        private readonly BaseFramework.Core.Modeling.Hierarchical.NotifyingList<Wall, Zone> m_Walls;

        /// <summary>
        /// Container for wall joints.
        /// </summary>
        private readonly BaseFramework.Core.Modeling.NotifyingList<Dictionary<Wall, int>> m_WallJoints;

        /// <summary>
        /// Zone width in meters.
        /// </summary>
        private double m_Width;

        /// <summary>
        /// Zone height in meters.
        /// </summary>
        private double m_Height;

        /// <summary>
        /// Action history.
        /// </summary>
        private ZoneActionHistory m_ActionHistory;

        #endregion

        #region Public and internal members

        /// <summary>
        /// Gets the parent project
        /// </summary>
        public new Project Parent { get { return base.Parent as Project; } }

        /// <summary>
        /// Gets or sets the current parameters snapshot
        /// </summary>
        public new Snapshot SnapshotCurrent {
            // Returns null when the base snapshot is not a Snapshot, because the cast uses "as"
            // and not a hard cast.
            get { return base.SnapshotCurrent as Snapshot; }
            set { base.SnapshotCurrent = value; }
        }

        /// <summary>
        /// Gets walls container.
        /// </summary>
        public BaseFramework.Core.Modeling.Hierarchical.NotifyingList<Wall, Zone> Walls { get { return m_Walls; } }

        /// <summary>
        /// Gets wall joints container.
        /// </summary>
        public BaseFramework.Core.Modeling.NotifyingList<Dictionary<Wall, int>> WallJoints { get { return m_WallJoints; } }

        /// <summary>
        /// Gets or sets zone width in meters.
        /// </summary>
        public double Width { get { return m_Width; } set { m_Width = value; } }

        /// <summary>
        /// Gets or sets zone height in meters.
        /// </summary>
        public double Height { get { return m_Height; } set { m_Height = value; } }

        /// <summary>
        /// Gets the action history.
        /// </summary>
        public ZoneActionHistory ActionHistory {
            get {
                // Dispose sets the history to null, so this guard makes late access throw instead
                // of handing back null.
                if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
                return m_ActionHistory;
            }
        }

        #endregion

        #region Construction and destruction

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="parent">Parent project.</param>
        public Zone(Project parent)
            : base(parent) {
            m_IsDisposed = false;
            // Walls take this zone as their owner, while joints are a plain list that knows no
            // parent.
            m_Walls = new BaseFramework.Core.Modeling.Hierarchical.NotifyingList<Wall, Zone>(this);
            m_WallJoints = new BaseFramework.Core.Modeling.NotifyingList<Dictionary<Wall, int>>();
            m_Width = 0.0;
            m_Height = 0.0;
            m_ActionHistory = new ZoneActionHistory(this);
            // Subscribe last, after every field is set, so a snapshot change can never reach a
            // half-built zone.
            Snapshots.Changed += Snapshots_Changed;
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="parent">Parent project.</param>
        /// <param name="prototype">Prototype to copy.</param>
        public Zone(Project parent, Zone prototype)
            : base(parent, prototype) {
            m_IsDisposed = false;
            m_Walls = new BaseFramework.Core.Modeling.Hierarchical.NotifyingList<Wall, Zone>(this);
            m_WallJoints = new BaseFramework.Core.Modeling.NotifyingList<Dictionary<Wall, int>>();
            // Width and height are doubles and get copied by value.
            m_Width = prototype.m_Width;
            m_Height = prototype.m_Height;
            m_ActionHistory = new ZoneActionHistory(this);
            // Each wall is rebuilt against the new zone and keeps the prototype's Id, so lookups
            // by Id still work on the copy.
            foreach (var o in prototype.m_Walls) {
                var m = new Wall(this, o, o.Id);
                m_Walls.Add(m);
            }
            // Joints point at Wall instances. Each key is mapped by its index in the prototype
            // list to the copied wall at the same index, so this loop must run after all walls are
            // copied.
            foreach (var joints in prototype.m_WallJoints) {
                var dic = new Dictionary<Wall, int>();
                foreach (var joint in joints) {
                    var i = prototype.m_Walls.IndexOf(joint.Key);
                    // A joint whose wall is not in the prototype's list is dropped. The dictionary
                    // is still added, even when it ends up empty.
                    if (i != -1) { dic.Add(m_Walls[i], joint.Value); }
                }
                m_WallJoints.Add(dic);
            }
            Snapshots.Changed += Snapshots_Changed;
        }

        /// <summary>
        /// Disposes <see cref="Zone"/> and all data associated with it.
        /// </summary>
        public override void Dispose() {
            // Repeat calls skip the cleanup but still reach base.Dispose.
            if (m_IsDisposed == false) {
                // uninit
                Snapshots.Changed -= Snapshots_Changed;

                // Walk backwards, so RemoveAt never shifts an item that has not been visited yet.
                // Each wall is disposed before it is removed.
                for (var i = m_Walls.Count - 1; 0 <= i; i--) {
                    m_Walls[i].Dispose();
                    m_Walls.RemoveAt(i);
                }
                for (var i = m_WallJoints.Count - 1; 0 <= i; i--) {
                    m_WallJoints.RemoveAt(i);
                }
                // The null check covers a history that is already gone.
                if (m_ActionHistory != null) { m_ActionHistory.Dispose(); }
                m_ActionHistory = null;
                m_IsDisposed = true;
            }
            // call base
            base.Dispose();
        }

        #endregion

        #region Protected attributes methods

        /// <summary>
        /// ZoneBase specific constructors for new snapshot.
        /// </summary>
        protected override SnapshotBase CtorSnapshot() {
            return new Snapshot(this);
        }

        /// <summary>
        /// ZoneBase specific constructors for copying snapshot.
        /// </summary>
        protected override SnapshotBase CtorSnapshot(SnapshotBase prototype) {
            // The hard cast throws if the prototype was made by another zone type.
            return new Snapshot(this, (Snapshot)prototype);
        }

        #endregion

        #region Public and internal methods

        /// <summary>
        /// Returns a wall.
        /// </summary>
        /// <param name="id">Wall Id</param>
        /// <param name="value">Wall</param>
        /// <returns>True if there is such a wall in the zone, false otherwise.</returns>
        public bool TryGetWall(int id, out Wall value) {
            // Linear scan that returns the first wall with a matching Id. If the Id is repeated,
            // later matches are never returned.
            if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
            var result = false;
            value = null;
            foreach (var o in m_Walls) {
                if (o.Id == id) {
                    result = true;
                    value = o;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns a wall joins dictionary.
        /// </summary>
        /// <param name="wall">Wall instance</param>
        /// <param name="jointType">Joint type.</param>
        /// <param name="joints">Wall joins if such a wall exists in any join at the specified joint type, null otherwise.</param>
        /// <returns>True if there are joins for the wall at the specified joint type, false otherwise.</returns>
        public bool TryGetWallJoint(Wall wall, int jointType, out Dictionary<Wall, int> joints) {
            // The wall must be present and its value must equal jointType. The first matching
            // dictionary wins.
            if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); }
            joints = null;
            foreach (var join in m_WallJoints) {
                int joint;
                if (join.TryGetValue(wall, out joint) && joint == jointType) {
                    joints = join;
                    break;
                }
            }
            // The result is false only when no dictionary matched, because a match always sets
            // joints to a non-null dictionary.
            return joints != null;
        }

        /// <summary>
        /// Updates project antenna stats.
        /// </summary>
        /// <param name="bands">Bands.</param>
        /// <param name="contained">Is contained.</param>
        public void UpdateAntennaStats(IEnumerable<RouterBand> bands, Boolean contained) {
            // The project is told only while the zone is contained. Otherwise the call does
            // nothing.
            if (IsContained) { Parent.UpdateAntennaStats(bands, contained); }
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Handling changed snapshots.
        /// </summary>
        private void Snapshots_Changed(Object sender, NotifyingCollectionChangedEventArgs<int, SnapshotBase> args) {
            var l = sender as BaseFramework.Core.Modeling.Hierarchical.NotifyingList<SnapshotBase, ZoneBase>;
            // Plain additions are ignored. Removals and other changes take the old snapshots'
            // bands out of the stats, then add the new snapshots' bands.
            if (l != null && args.Type != NotifyingCollectionChangeType.Add) {
                // Old bands must go first, so a replaced snapshot is not counted twice. Every
                // element is cast to Snapshot, which throws on any other type.
                UpdateAntennaStats(args.OldElements.Select(o => o.Element).Cast<Snapshot>().SelectMany(o => o.Routers.SelectMany(x => x.Bands)), false);
                UpdateAntennaStats(args.NewElements.Select(o => o.Element).Cast<Snapshot>().SelectMany(o => o.Routers.SelectMany(x => x.Bands)), true);
            }
        }

        #endregion
    }
}
