#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Modeling;
using BaseFramework.Modeling.Restoration;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Heatmaps;

#endregion

namespace LorlaTo.Core.Data.Planning
{
    /// <summary>
    /// Represents all zone element: <see cref="SnapshotBase">snapshots</see>, <see cref="Wall">walls</see>, beauties.
    /// </summary>
    /// <remarks>
    /// Can be <see cref="ProjectBase.IsContained">contained</see> or not. 
    /// <para>Zone contains <see cref="ZoneBase.SnapshotCurrent">current snapshot</see> which can be <see cref="ZoneBase.RecordsContinuation">continuous</see> or not.</para>
    /// Disposable.
    /// </remarks>
    public class Zone : ZoneBase, IDisposable
    {
        #region Private members

        private bool m_IsDisposed;
        private readonly NotifyingList<Wall> m_Walls;
        /// <summary>
        /// Each dictionary is one joint group, mapping every wall in the group to its joint type. A
        /// useful group holds at least two walls.
        /// </summary>
        private readonly NotifyingList<Dictionary<Wall, int>> m_WallJoints;

        private readonly UndoRedoHistory m_History;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets a <see cref="Project"/> that contains this <see cref="Zone"/>.
        /// </summary>
        new public Project Parent
        {
            get { return base.Parent as Project; }
        }

        /// <summary>
        /// Gets or sets the <see cref="SnapshotBase"/> current.
        /// </summary>
        /// <exception cref="ArgumentException"><paramref name="value"/> cannot be null.</exception>
        /// <exception cref="ArgumentException"><paramref name="value"/> cannot be <see cref="SnapshotBase"/>.</exception>
        /// <exception cref="ArgumentException"><paramref name="value"/> cannot format snapshot.</exception>
        public new Snapshot SnapshotCurrent
        {
            get { return base.SnapshotCurrent as Snapshot; }
            set { base.SnapshotCurrent = value; }
        }

        /// <summary>
        /// Gets a <see cref="Wall"/> collection.
        /// </summary>
        public NotifyingList<Wall> Walls
        {
            get { return m_Walls; }
        }

        /// <summary>
        /// Gets a <see cref="Wall"/> joint collection.
        /// </summary>
        public NotifyingList<Dictionary<Wall, int>> WallJoints
        {
            get { return m_WallJoints; }
        }

        /// <summary>
        /// Gets a <see cref="SnapshotBase"/> <see cref="UndoRedoHistory"/>.
        /// </summary>
        public UndoRedoHistory History
        {
            get { return m_History; }
        }

        #endregion

        #region .Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="Zone"/> class.
        /// </summary>
        /// <param name="parent"><see cref="Project"/> that will contain this <see cref="Zone"/>.</param>
        /// <param name="name">The name of <see cref="Zone"/>.</param>
        /// <exception cref="ArgumentException"><paramref name="parent"/> cannot be null.</exception>
        /// <exception cref="ArgumentException"><paramref name="name"/> cannot be null or empty string or consist of whitespace characters.</exception>
        public Zone(Project parent, string name)
            : base(parent, name)
        {
            m_IsDisposed = false;
            
            m_Walls = new NotifyingList<Wall>();
            m_WallJoints = new NotifyingList<Dictionary<Wall, int>>();

            // Undo history capacity is fixed at 10000 entries for every zone.
            m_History = new UndoRedoHistory(10000);

            Snapshots.Changed += Snapshots_Changed;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Zone"/> class.
        /// </summary>
        /// <remarks>Only parameters (<see cref="Walls"/>, <see cref="WallJoints"/> and Snapshots) will be copied from prototype.</remarks>
        /// <param name="parent"><see cref="Project"/> that will contain this <see cref="Zone"/>.</param>
        /// <param name="prototype"><see cref="Zone"/> to copy from.</param>
        /// <param name="ending">The name ending.</param>
        /// <exception cref="ArgumentException"><paramref name="parent"/> cannot be null.</exception>
        /// <exception cref="ArgumentException"><paramref name="prototype"/> cannot be null.</exception>
        public Zone(Project parent, Zone prototype, string ending = null)
            : base(parent, prototype, ending)
        {
            m_IsDisposed = false;
            
            m_Walls = new NotifyingList<Wall>();
            m_WallJoints = new NotifyingList<Dictionary<Wall, int>>();

            m_History = new UndoRedoHistory(10000);

            // Walls are copied before joints and keep the prototype's ids and order. The joint
            // loop below relies on that order to map each prototype wall to its copy by index.
            foreach (var wall in prototype.m_Walls)
            {
                var newWall = new Wall(this, wall, wall.Id);
                m_Walls.Add(newWall);
            }

            foreach (var wallJoints in prototype.m_WallJoints)
            {
                var newJoints = new Dictionary<Wall, int>();
                foreach (var jointsWall in wallJoints)
                {
                    // A joint key that is not among the prototype's walls has no copy and is left
                    // out of the new group.
                    var index = prototype.m_Walls.IndexOf(jointsWall.Key);
                    if (index != -1)
                    {
                        newJoints.Add(m_Walls[index], jointsWall.Value);
                    }
                }
                m_WallJoints.Add(newJoints);
            }

            Snapshots.Changed += Snapshots_Changed;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The flag makes the zone cleanup run only once, but base.Dispose is still called on every
        /// Dispose call.
        /// </summary>
        public override void Dispose()
        {
            if (!m_IsDisposed)
            {
                // Unsubscribe first so that snapshot changes made while the base is disposed no
                // longer trigger antenna statistics updates.
                Snapshots.Changed -= Snapshots_Changed;

                // Walking backwards keeps the not-yet-visited indexes valid while RemoveAt shifts
                // the list.
                for (var i = m_Walls.Count - 1; 0 <= i; i--)
                {
                    m_Walls[i].Dispose();
                    m_Walls.RemoveAt(i);
                }

                for (var i = m_WallJoints.Count - 1; 0 <= i; i--)
                {
                    m_WallJoints.RemoveAt(i);
                }

                m_History.Dispose();

                m_IsDisposed = true;
            }

            base.Dispose();
        }

        public override SnapshotBase CreateSnapshot(string name)
        {
            return new Snapshot(this, name);
        }

        public override SnapshotBase CreateSnapshot(SnapshotBase prototype, string ending = null)
        {
            return new Snapshot(this, (Snapshot)prototype, ending);
        }

        /// <summary>
        /// Linear scan that returns the first wall with a matching Id. It returns false with a null
        /// value when no wall matches.
        /// </summary>
        public bool TryGetWall(int id, out Wall value)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            var isContained = false;
            value = null;

            foreach (var wall in m_Walls)
            {
                if (wall.Id == id)
                {
                    isContained = true;
                    value = wall;
                    break;
                }
            }

            return isContained;
        }

        /// <summary>
        /// Returns the first group in which this wall appears with exactly the given joint type.
        /// </summary>
        public bool TryGetWallJoint(Wall wall, int jointType, out Dictionary<Wall, int> joints)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            joints = null;

            foreach (var wallJoint in m_WallJoints)
            {
                int type;

                if (wallJoint.TryGetValue(wall, out type) && type == jointType)
                {
                    joints = wallJoint;
                    break;
                }
            }

            return joints != null;
        }

        /// <summary>
        /// Merges two groups into one. Matching stored groups are removed first. A key that is not
        /// in Walls but shares an Id with a wall in Walls is replaced by that wall instance. When
        /// both inputs hold the same wall, the value from joints1 wins.
        /// </summary>
        public void AddWallJoint(Dictionary<Wall, int> joints1, Dictionary<Wall, int> joints2)
        {
            var newJoints = new Dictionary<Wall, int>();

            RemoveListJoints(joints1);

            foreach (var joint in joints1)
            {
                if (m_Walls.Contains(joint.Key) || !TryGetWall(joint.Key.Id, out var buf))
                    buf = joint.Key;

                newJoints.Add(buf, joint.Value);
            }

            RemoveListJoints(joints2);

            foreach (var joint in joints2)
            {
                if (m_Walls.Contains(joint.Key) || !TryGetWall(joint.Key.Id, out var buf))
                    buf = joint.Key;

                if (!newJoints.ContainsKey(buf))
                {
                    newJoints.Add(buf, joint.Value);
                }
            }

            // A merged group with fewer than two walls is discarded, and the old groups stay
            // removed.
            if (1 < newJoints.Count)
            {
                m_WallJoints.Add(newJoints);
            }
        }

        /// <summary>
        /// Splits a merged group back into two. It removes the first stored group whose size equals
        /// both parts together and which contains both parts. Each part is then kept only if it
        /// still has two or more existing walls and no stored group already covers it.
        /// </summary>
        public void RemoveWallJoint(Dictionary<Wall, int> joints1, Dictionary<Wall, int> joints2)
        {
            foreach (var wallJoint in m_WallJoints)
            {
                if (wallJoint.Count == joints1.Count + joints2.Count && CheckIsRemoveListJoints(wallJoint, joints1) && CheckIsRemoveListJoints(wallJoint, joints2))
                {
                    m_WallJoints.Remove(wallJoint);
                    break;
                }            
            }

            joints1 = joints1.Where(o => m_Walls.Contains(o.Key)).ToDictionary(o => o.Key, o => o.Value);
            joints2 = joints2.Where(o => m_Walls.Contains(o.Key)).ToDictionary(o => o.Key, o => o.Value);

            if (1 < joints1.Count && !m_WallJoints.Any(o => CheckIsRemoveListJoints(o, joints1)))
            {
                m_WallJoints.Add(joints1);
            }

            if (1 < joints2.Count && !m_WallJoints.Any(o => CheckIsRemoveListJoints(o, joints2)))
            {
                m_WallJoints.Add(joints2);
            }
        }

        /// <summary>
        /// Subset test rather than equality. It returns true when every entry of checkJoints, after
        /// resolving each wall by Id, is in originJoints with the same joint type. An empty
        /// dictionary on either side gives false.
        /// </summary>
        private bool CheckIsRemoveListJoints(Dictionary<Wall, int> originJoints, Dictionary<Wall, int> checkJoints)
        {
            bool isRemoveListJoints;

            if (originJoints.Count == 0 || checkJoints.Count == 0)
                isRemoveListJoints = false;
            else
            {
                isRemoveListJoints = true;

                foreach (var wallJoint in checkJoints)
                {
                    if (m_Walls.Contains(wallJoint.Key) || !TryGetWall(wallJoint.Key.Id, out var buf))
                        buf = wallJoint.Key;

                    int type;

                    if (!originJoints.TryGetValue(buf, out type) || wallJoint.Value != type)
                    {
                        isRemoveListJoints = false;
                        break;
                    }
                }
            }

            return isRemoveListJoints;
        }

        /// <summary>
        /// Any stored group covering these joints is dropped first. The two-wall check runs before
        /// walls outside Walls are filtered out, so the stored group can end up smaller than two.
        /// </summary>
        public void AddWallJoint(Dictionary<Wall, int> joints)
        {
            RemoveListJoints(joints);

            if (1 < joints.Count)
            {
                joints = joints.Where(o => m_Walls.Contains(o.Key)).ToDictionary(o => o.Key, o => o.Value);
                m_WallJoints.Add(joints);
            }
        }

        /// <summary>
        /// A reference match is tried first. Otherwise only the first stored group containing all
        /// given entries is removed.
        /// </summary>
        public void RemoveListJoints(Dictionary<Wall, int> joints)
        {
            if (m_WallJoints.Contains(joints))
            {
                m_WallJoints.Remove(joints);
                return;
            }
            
            foreach (var wallJoint in m_WallJoints)
            {
                if (CheckIsRemoveListJoints(wallJoint, joints))
                {
                    m_WallJoints.Remove(wallJoint);
                    return;
                }   
            }
        }

        /// <summary>
        /// Rescans bands of provided Access Points and updates <see cref="RouterBand.ContainedZones"/> and <see cref="RouterBand.NotContainedZones"/>.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Object is disposed.</exception>
        public void UpdateAntennaStats(IEnumerable<RouterBand> bands, bool contained)
        {
            // A zone that is not contained has no project to update, so the call does nothing.
            if (IsContained)
            {
                Parent.UpdateAntennaStats(bands, contained);
            }
        }

        /// <summary>
        /// Clears heatmap values for all implemented heatmap types, i.e. resets them from Building, or Snapshots.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Object is disposed.</exception>
        public void ClearAllHeatmapValues()
        {
            // When a Building exists it owns the heatmap values, and snapshot values are not
            // cleared here.
            if (Building != null)
            {
                Building.ClearAllHeatmapValues();
            }
            else
            {
                foreach (var snapshot in Snapshots)
                {
                    snapshot.ClearClassicHeatmapValues();
                    snapshot.ClearRasterHeatmapValues();
                    snapshot.ClearRaysHeatmapValues();
                }
            }
        }

        #endregion

        #region Event handling

        private void Snapshots_Changed(object sender, NotifyingCollectionChangedEventArgs<int, SnapshotBase> args)
        {
            // Moves are skipped because they do not change which snapshots the zone holds. Bands
            // of removed snapshots are reported before those of added ones, so a band present in
            // both ends up as contained.
            if (sender is NotifyingList<SnapshotBase> && args.Type != NotifyingCollectionChangeType.Move)
            {
                this.UpdateAntennaStats(args.OldElements.Select(o => o.Element).Cast<Snapshot>().SelectMany(o => o.Routers.SelectMany(a => a.Bands)), false);
                this.UpdateAntennaStats(args.NewElements.Select(o => o.Element).Cast<Snapshot>().SelectMany(o => o.Routers.SelectMany(a => a.Bands)), true);
            }
        }

        #endregion

        /// <summary>
        /// Invalidates a <see cref="ZoneBase.Heatmap"/> and calls an <see cref="ZoneBase.HeatmapInvalidated"/> event.
        /// </summary>
        public override void InvalidateHeatmap()
        {
            // Values are cleared before the event is raised, so handlers already see the reset
            // heatmaps.
            this.ClearAllHeatmapValues();
            this.OnHeatmapInvalidated(EventArgs.Empty);
        }
    }
}
