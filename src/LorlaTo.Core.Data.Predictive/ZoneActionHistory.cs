/*
 * Records edits to a zone's walls and wall joints as groups of action descriptions and replays
 * them backwards or forwards for undo and redo. AddActions, AddRangeWall and RemoveRangeWall apply
 * a group to the parent zone, push it onto the end of the undo list and clear the redo list. Undo
 * moves the newest group to the front of the redo list and applies its inverse, and Redo moves it
 * back and reapplies it. Wall joints are dictionaries that map each wall to an endpoint number,
 * and the private joint helpers match them across wall instances by Id, so replay still finds
 * joints after walls were removed and re-added. A breakpoint pair of lists holds a snapshot of
 * both histories that can later replace them, and after Dispose each public method and property
 * declared here, other than Dispose, throws ObjectDisposedException.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;

#endregion

namespace LorlaTo.Core.Data.Predictive
{
    /// <summary>
    /// Undo/Redo stack for zone object.
    /// </summary>
    public class ZoneActionHistory : Notifying, IDisposable
    {
        /// <summary>
        /// Is disposed
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Zone owner of stack
        /// </summary>
        private Zone m_Parent;

        /// <summary>
        /// Collection of action groups that can be undone.
        /// </summary>
        private LinkedList<List<ZoneActionDescription>> m_UndoList;

        /// <summary>
        /// Collection of action groups that can be redone.
        /// </summary>
        private LinkedList<List<ZoneActionDescription>> m_RedoList;

        /// <summary>
        /// Represented possibility to undo
        /// </summary>
        private bool m_CanUndo;

        /// <summary>
        /// Represented possibility to redo
        /// </summary>
        private bool m_CanRedo;

        /// <summary>
        /// Breakpoint undo to which the data on the existing map or added through the action will be saved.
        /// </summary>
        private LinkedList<List<ZoneActionDescription>> m_BreakPointUndoList;

        /// <summary>
        /// Breakpoint redo to which the data on the existing map or added through the action will be saved.
        /// </summary>
        private LinkedList<List<ZoneActionDescription>> m_BreakPointRedoList;

        /// <summary>
        /// Max count
        /// </summary>
        public const int ACTION_COUNT_MAX = 1000;

        /// <summary>
        /// Owner of stack
        /// </summary>
        public Zone Parent
        {
            get
            {
                if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
                return m_Parent;
            }
        }

        /// <summary>
        /// True if undo can be performed
        /// </summary>
        public bool CanUndo
        {
            get
            {
                if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
                return m_CanUndo;
            }
            // Only an actual change of value raises the CanUndo notification; writing m_CanUndo
            // directly, as the constructor and Clear do, raises none.
            private set
            {
                if (m_CanUndo != value)
                {
                    m_CanUndo = value;
                    RaisePropertyChangedEvent("CanUndo");
                }
            }
        }

        /// <summary>
        /// True if redo can be performed
        /// </summary>
        public bool CanRedo
        {
            get
            {
                if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
                return m_CanRedo;
            }
            private set
            {
                if (m_CanRedo != value)
                {
                    m_CanRedo = value;
                    RaisePropertyChangedEvent("CanRedo");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the ZoneActionHistory class.
        /// </summary>
        /// <param name="parent">Owner of the wall stack.</param>
        public ZoneActionHistory(Zone parent)
        {
            // A null owner is rejected with ParameterException because every replay step reads and
            // edits m_Parent's Walls and WallJoints.
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_UndoList = new LinkedList<List<ZoneActionDescription>>();
            m_RedoList = new LinkedList<List<ZoneActionDescription>>();
            m_CanUndo = false;
            m_CanRedo = false;
            // The breakpoint lists start empty, so calling ClearToBreakPointList before any
            // UpdateBreakPointList empties both the undo and the redo history.
            m_BreakPointUndoList = new LinkedList<List<ZoneActionDescription>>();
            m_BreakPointRedoList = new LinkedList<List<ZoneActionDescription>>();
        }

        /// <summary>
        /// Dispose object
        /// </summary>
        public void Dispose()
        {
            // A second call finds m_IsDisposed already set and does nothing.
            if (!m_IsDisposed)
            {
                m_Parent = null;
                // Each of the four lists is drained from its newest group backwards: every
                // description in the group is disposed, the group is cleared and unlinked, and the
                // list reference is nulled at the end.
                while (m_UndoList?.Count > 0)
                {
                    foreach (var action in m_UndoList.Last.Value)
                    {
                        action.Dispose();
                    }

                    m_UndoList.Last.Value.Clear();
                    m_UndoList.RemoveLast();
                }

                m_UndoList = null;
                while (m_RedoList?.Count > 0)
                {
                    foreach (var action in m_RedoList.Last.Value)
                    {
                        action.Dispose();
                    }

                    m_RedoList.Last.Value.Clear();
                    m_RedoList.RemoveLast();
                }

                m_RedoList = null;
                while (m_BreakPointUndoList?.Count > 0)
                {
                    foreach (var action in m_BreakPointUndoList.Last.Value)
                    {
                        action.Dispose();
                    }

                    m_BreakPointUndoList.Last.Value.Clear();
                    m_BreakPointUndoList.RemoveLast();
                }

                m_BreakPointUndoList = null;
                while (m_BreakPointRedoList?.Count > 0)
                {
                    foreach (var action in m_BreakPointRedoList.Last.Value)
                    {
                        action.Dispose();
                    }

                    m_BreakPointRedoList.Last.Value.Clear();
                    m_BreakPointRedoList.RemoveLast();
                }

                m_BreakPointRedoList = null;
                // The flag is set only after all lists are released; from then on the guarded
                // members throw ObjectDisposedException.
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Undo previous action
        /// </summary>
        public void Undo()
        {
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
            // Undo with an empty history is a silent no-op rather than an error.
            if (m_UndoList.Count == 0) return;

            // The newest group sits at the end of the undo list, since every Add method appends
            // with AddLast.
            var action = m_UndoList.Last.Value;

            m_UndoList.RemoveLast();
            // Putting the group at the front keeps the redo list ordered so that Redo always takes
            // the group undone most recently from First.
            m_RedoList.AddFirst(action);
            // The flags change only on edge transitions: undoing the only group takes the undo
            // count from 1 to 0 and clears CanUndo, and the redo count going from 0 to 1 sets
            // CanRedo.
            if (m_UndoList.Count == 0)
            {
                CanUndo = false;
            }

            if (m_RedoList.Count == 1)
            {
                CanRedo = true;
            }

            // Undo replays a group sorted by action type, so wall additions are undone before
            // removals, property changes and joint actions (joints are rebuilt against the restored
            // walls); within one type, later steps are undone before earlier ones. Redo replays in
            // the recorded order.
            foreach (var item in Enumerable.Reverse(action).OrderBy(o => o.Type))
            {
                switch (item.Type)
                {
                    case ZoneActionType.AddingWall:
                        // Undoing an addition removes the recorded instance and then also the wall
                        // TryGetWall returns for the same Id, which covers the case where the zone
                        // holds a different object carrying that Id.
                        if (item.Tag is Wall wall)
                        {
                            if (m_Parent.Walls.Contains(wall))
                                m_Parent.Walls.Remove(wall);
                            if (m_Parent.TryGetWall(wall.Id, out var other))
                                m_Parent.Walls.Remove(other);
                        }

                        break;
                    case ZoneActionType.RemovingWall:
                        // The same Wall object that was removed is added back, so later groups
                        // that refer to it by reference or by Id match it again.
                        if (item.Tag is Wall wall1)
                            m_Parent.Walls.Add(wall1);
                        break;
                    case ZoneActionType.ChangingPropertyWall:
                        // Property changes are undone by writing OldValue back through reflection;
                        // if no wall with the recorded Id exists, the change is skipped.
                        if (item.Tag is ZoneActionChangeProperty changeProp)
                            UpdateOldProperty(changeProp);
                        break;
                    case ZoneActionType.AddingWallJoint:
                        // Joint tags are two-element tuples of endpoint dictionaries, read through
                        // ITuple; a tag of any other shape is skipped without error, but the group
                        // still moves between the lists.
                        if (item.Tag is ITuple tupleAddAny && tupleAddAny.Length == 2)
                        {
                            if (tupleAddAny[0] is Dictionary<Wall, int> jointAdd1
                                && tupleAddAny[1] is Dictionary<Wall, int> jointAdd2)
                            {
                                // An AddingWallJoint merged two joints into one, so undoing it
                                // splits the merged joint back into its two parts.
                                RemoveWallJoint(jointAdd1, jointAdd2);
                            }
                        }

                        break;
                    case ZoneActionType.RemovingWallJoint:
                        if (item.Tag is ITuple tupleRmvAny && tupleRmvAny.Length == 2)
                        {
                            if (tupleRmvAny[0] is Dictionary<Wall, int> jointRmv1 &&
                                tupleRmvAny[1] is Dictionary<Wall, int> jointRmv2)
                            {
                                // Undoing a removal merges the removed walls' ends back with the
                                // remaining ones. Example: removing wall A from joint {A:1, B:2,
                                // C:1} recorded ({A:1}, {B:2, C:1}); A is re-added first because
                                // RemovingWall sorts before RemovingWallJoint, then AddWallJoint
                                // drops the reduced joint {B:2, C:1} and stores {A:1, B:2, C:1}
                                // again.
                                AddWallJoint(jointRmv1, jointRmv2);

                                break;
                            }
                        }

                        // A single-dictionary tag describes a whole joint that was removed, so
                        // undo stores it again through the one-argument AddWallJoint.
                        if (item.Tag is Dictionary<Wall, int> jointRmv0)
                        {
                            AddWallJoint(jointRmv0);
                        }

                        break;
                    case ZoneActionType.UpdatingWallJoint:
                        if (item.Tag is ITuple tupleUpdAny && tupleUpdAny.Length == 2)
                        {
                            if (tupleUpdAny[0] is Dictionary<Wall, int> jointUpd1
                                && tupleUpdAny[1] is Dictionary<Wall, int> jointUpd2)
                            {
                                // An update tag is (old joint, new joint); undo drops the new one
                                // and restores the old one, which is stored only when it links at
                                // least two wall ends.
                                RemoveListJoints(jointUpd2);
                                if (jointUpd1.Count > 1)
                                {
                                    m_Parent.WallJoints.Add(jointUpd1);
                                }
                            }
                        }

                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Redo previous action.
        /// </summary>
        public void Redo()
        {
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
            // Redo with an empty redo list is a silent no-op.
            if (m_RedoList.Count <= 0) return;

            // First holds the group undone most recently.
            var action = m_RedoList.First.Value;

            m_RedoList.RemoveFirst();
            m_UndoList.AddLast(action);
            if (m_RedoList.Count == 0)
            {
                CanRedo = false;
            }

            // Moving a group back onto an empty undo list is the only case that turns CanUndo on
            // here.
            if (m_UndoList.Count == 1)
            {
                CanUndo = true;
            }

            // Redo replays the group in its recorded order, the order in which AddActions first
            // applied it.
            foreach (var item in action)
            {
                switch (item.Type)
                {
                    case ZoneActionType.AddingWall:
                        if (item.Tag is Wall wall)
                            m_Parent.Walls.Add(wall);
                        break;
                    case ZoneActionType.RemovingWall:
                        // Removing on redo mirrors undoing an addition: the recorded instance and
                        // the wall found by its Id are both taken out.
                        if (item.Tag is Wall wall1)
                        {
                            if (m_Parent.Walls.Contains(wall1))
                                m_Parent.Walls.Remove(wall1);
                            if (m_Parent.TryGetWall(wall1.Id, out var other))
                                m_Parent.Walls.Remove(other);
                        }

                        break;
                    case ZoneActionType.ChangingPropertyWall:
                        if (item.Tag is ZoneActionChangeProperty changeProp)
                            UpdateNewProperty(changeProp);
                        break;
                    case ZoneActionType.AddingWallJoint:
                        if (item.Tag is ITuple tupleAddAny && tupleAddAny.Length == 2)
                        {
                            if (tupleAddAny[0] is Dictionary<Wall, int> jointAdd1
                                && tupleAddAny[1] is Dictionary<Wall, int> jointAdd2)
                            {
                                // Redo of a joint addition merges the two recorded parts into a
                                // single joint, mapping each wall to the zone's current instance
                                // with the same Id where needed.
                                AddWallJoint(jointAdd1, jointAdd2);
                            }
                        }

                        break;
                    case ZoneActionType.RemovingWallJoint:
                        if (item.Tag is ITuple tupleRmvAny && tupleRmvAny.Length == 2)
                        {
                            if (tupleRmvAny[0] is Dictionary<Wall, int> jointRmv0 &&
                                tupleRmvAny[1] is Dictionary<Wall, int> jointRmv1)
                            {
                                // Redo of a removal splits the joint again. In the {A:1, B:2, C:1}
                                // example, A has already been removed by the earlier RemovingWall
                                // item, so the combined joint is dropped, {A:1} copies to an empty
                                // dictionary and is ignored, and {B:2, C:1} is stored as the
                                // remaining joint.
                                RemoveWallJoint(jointRmv0, jointRmv1);

                                break;
                            }
                        }

                        if (item.Tag is Dictionary<Wall, int> jointRmv)
                        {
                            RemoveListJoints(jointRmv);
                        }

                        break;
                    case ZoneActionType.UpdatingWallJoint:
                        if (item.Tag is ITuple tupleUpdAny && tupleUpdAny.Length == 2)
                        {
                            if (tupleUpdAny[0] is Dictionary<Wall, int> jointUpd1
                                && tupleUpdAny[1] is Dictionary<Wall, int> jointUpd2)
                            {
                                // An update is redone by dropping the old joint and storing the
                                // new dictionary object itself, provided it links at least two
                                // wall ends.
                                RemoveListJoints(jointUpd1);
                                if (jointUpd2.Count > 1)
                                {
                                    m_Parent.WallJoints.Add(jointUpd2);
                                }
                            }
                        }

                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Push to collection new range of walls.
        /// </summary>
        /// <param name="walls">Walls for added.</param>
        public void AddRangeWall(List<Wall> walls)
        {
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
            // A null or empty list is rejected with ParameterException before anything in the zone
            // changes.
            if (walls == null || walls.Count == 0)
            {
                throw new ParameterException("walls", walls);
            }

            // Walls are added to the zone in one step and only AddingWall items are recorded; no
            // joint entries are made, so undoing this group removes the walls but touches no
            // joints.
            m_Parent.Walls.AddRange(walls);

            var listActions = new List<ZoneActionDescription>();
            ZoneActionDescription action;
            foreach (var wall in walls)
            {
                action = new ZoneActionDescription(ZoneActionType.AddingWall, wall);
                listActions.Add(action);
            }

            // The whole range is one group, so a single Undo removes all of these walls together.
            m_UndoList.AddLast(listActions);
            if (m_UndoList.Count == 1)
            {
                // CanUndo is switched on only when the list goes from empty to one group; with
                // more groups it is already true.
                CanUndo = true;
            }
            else if (m_UndoList.Count > ACTION_COUNT_MAX)
            {
                // The list holds at most ACTION_COUNT_MAX groups: with 1000 stored, pushing one
                // more gives 1001 and the oldest is dropped, so the newest 1000 stay undoable.
                m_UndoList.RemoveFirst();
            }

            // Any new edit discards the redo history, since redoing those groups would replay them
            // on top of a different zone state.
            if (m_RedoList.Count > 0)
            {
                m_RedoList.Clear();
                CanRedo = false;
            }
        }

        /// <summary>
        /// Push to collection new range of walls.
        /// </summary>
        /// <param name="walls">Walls for removed.</param>
        public void RemoveRangeWall(List<Wall> walls)
        {
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
            if (walls == null || walls.Count == 0)
            {
                throw new ParameterException("walls", walls);
            }

            // Removal is not applied here; the group is built first, then applied and recorded by
            // AddActions, and every RemovingWall item comes before the joint items.
            var listActions = new List<ZoneActionDescription>();

            ZoneActionDescription action;
            foreach (var wall in walls)
            {
                // Walls not currently in the zone get no RemovingWall item, because AddActions
                // throws ParameterException when asked to remove a wall the zone does not contain.
                if (m_Parent.Walls.Contains(wall))
                {
                    action = new ZoneActionDescription(ZoneActionType.RemovingWall, wall);
                    listActions.Add(action);
                }
            }

            // Tracks (wall, endpoint) pairs already captured in a recorded joint, so a joint
            // shared by several removed walls is recorded once. For example, with A and B both
            // removed and meeting at {A:1, B:2}, processing A's end 1 records the joint and marks
            // (A,1) and (B,2), so B's end 2 is skipped.
            var listWallJoinAdded = new List<(Wall, int)>();
            foreach (var wall in walls)
            {
                // Endpoints are numbered 1 and 2, and each end of a wall may belong to its own
                // joint, so both ends are checked.
                if (!listWallJoinAdded.Contains((wall, 1))
                    && m_Parent.TryGetWallJoint(wall, 1, out var wallJoint1))
                {
                    var joints1 = new Dictionary<Wall, int>();
                    var joints2 = new Dictionary<Wall, int>();
                    foreach (var wallJointKey in wallJoint1)
                    {
                        // Each joint is split into the entries of walls being removed and the
                        // entries of walls that stay; this pair is what Undo merges back and Redo
                        // splits apart.
                        if (walls.Contains(wallJointKey.Key))
                        {
                            joints1.Add(wallJointKey.Key, wallJointKey.Value);
                            listWallJoinAdded.Add((wallJointKey.Key, wallJointKey.Value));
                        }
                        else
                        {
                            joints2.Add(wallJointKey.Key, wallJointKey.Value);
                        }
                    }

                    action = new ZoneActionDescription(ZoneActionType.RemovingWallJoint, (joints1, joints2));
                    listActions.Add(action);
                }

                if (!listWallJoinAdded.Contains((wall, 2))
                    && m_Parent.TryGetWallJoint(wall, 2, out var wallJoint2))
                {
                    var joints1 = new Dictionary<Wall, int>();
                    var joints2 = new Dictionary<Wall, int>();
                    foreach (var wallJointKey in wallJoint2)
                    {
                        if (walls.Contains(wallJointKey.Key))
                        {
                            joints1.Add(wallJointKey.Key, wallJointKey.Value);
                            listWallJoinAdded.Add((wallJointKey.Key, wallJointKey.Value));
                        }
                        else
                        {
                            joints2.Add(wallJointKey.Key, wallJointKey.Value);
                        }
                    }

                    action = new ZoneActionDescription(ZoneActionType.RemovingWallJoint, (joints1, joints2));
                    listActions.Add(action);
                }
            }

            // If the loops produce no items, the list is empty and AddActions throws
            // ParameterException.
            AddActions(listActions);
        }

        /// <summary>
        /// Push to collection with new ZoneActionDescription.
        /// </summary>
        /// <param name="action">Action for added.</param>
        public void AddAction(ZoneActionDescription action)
        {
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
            if (action == null)
            {
                throw new ParameterException("action", action);
            }

            // A single action is wrapped in a one-item group, so it is applied, capped and undone
            // exactly like a batch.
            var listActions = new List<ZoneActionDescription>() { action };
            AddActions(listActions);
        }

        /// <summary>
        /// Push to collection with new ZoneActionDescription.
        /// </summary>
        /// <param name="actions">Action for added.</param>
        public void AddActions(List<ZoneActionDescription> actions)
        {
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
            if (actions == null || actions.Count == 0)
            {
                throw new ParameterException("actions", actions);
            }

            // Items are applied in list order before the group is recorded, so a later item sees
            // the zone as changed by the earlier ones.
            foreach (var action in actions)
            {
                switch (action.Type)
                {
                    case ZoneActionType.AddingWall:
                        if (action.Tag is Wall wallAdd)
                        {
                            if (wallAdd is null)
                            {
                                throw new ParameterException("actions", actions);
                            }

                            m_Parent.Walls.Add(wallAdd);
                        }

                        break;
                    case ZoneActionType.RemovingWall:
                        if (action.Tag is Wall wallRmv)
                        {
                            // A removal requires the wall to be in the zone; throwing here leaves
                            // the items already applied in this loop in place and records nothing.
                            if (wallRmv is null || !m_Parent.Walls.Contains(wallRmv))
                            {
                                throw new ParameterException("actions", actions);
                            }

                            m_Parent.Walls.Remove(wallRmv);
                        }

                        break;
                    case ZoneActionType.ChangingPropertyWall:
                        // Property changes apply NewValue; the same item later drives
                        // UpdateOldProperty on undo.
                        if (action.Tag is ZoneActionChangeProperty changeProp)
                            UpdateNewProperty(changeProp);
                        break;
                    case ZoneActionType.AddingWallJoint:
                        if (action.Tag is ITuple tupleAddAny && tupleAddAny.Length == 2)
                        {
                            if (tupleAddAny[0] is Dictionary<Wall, int> jointAdd1
                                && tupleAddAny[1] is Dictionary<Wall, int> jointAdd2)
                            {
                                if (jointAdd1 is null || jointAdd2 is null)
                                {
                                    throw new ParameterException("actions", actions);
                                }

                                AddWallJoint(jointAdd1, jointAdd2);
                            }
                        }

                        break;
                    case ZoneActionType.RemovingWallJoint:
                        if (action.Tag is ITuple tupleRmvAny && tupleRmvAny.Length == 2)
                        {
                            if (tupleRmvAny[0] is Dictionary<Wall, int> jointRmv0 &&
                                tupleRmvAny[1] is Dictionary<Wall, int> jointRmv1)
                            {
                                if (jointRmv0 is null || jointRmv1 is null)
                                {
                                    throw new ParameterException("actions", actions);
                                }

                                RemoveWallJoint(jointRmv0, jointRmv1);

                                break;
                            }
                        }

                        // A tag that is a single dictionary names a whole joint to remove; it is
                        // matched against WallJoints by reference or by its contained entries.
                        if (action.Tag is Dictionary<Wall, int> jointRmv)
                        {
                            if (jointRmv is null)
                            {
                                throw new ParameterException("actions", actions);
                            }

                            RemoveListJoints(jointRmv);
                        }

                        break;
                    case ZoneActionType.UpdatingWallJoint:
                        if (action.Tag is ITuple tupleUpdAny && tupleUpdAny.Length == 2)
                        {
                            if (tupleUpdAny[0] is Dictionary<Wall, int> jointUpd1
                                && tupleUpdAny[1] is Dictionary<Wall, int> jointUpd2)
                            {
                                // For updates the first tuple element is the joint being replaced
                                // and the second its replacement, which is stored only if it links
                                // two or more wall ends.
                                RemoveListJoints(jointUpd1);
                                if (jointUpd2.Count > 1)
                                {
                                    m_Parent.WallJoints.Add(jointUpd2);
                                }
                            }
                        }

                        break;
                    default:
                        break;
                }
            }

            // The caller's list object itself becomes the recorded group, so changing it after
            // this call changes what Undo and Redo replay.
            m_UndoList.AddLast(actions);
            if (m_UndoList.Count == 1)
            {
                CanUndo = true;
            }
            else if (m_UndoList.Count > ACTION_COUNT_MAX)
            {
                m_UndoList.RemoveFirst();
            }

            if (m_RedoList.Count > 0)
            {
                m_RedoList.Clear();
                CanRedo = false;
            }
        }

        /// <summary>
        /// AddWallJoint type
        /// </summary>
        /// <param name="joints">joints</param>
        private void AddWallJoint(Dictionary<Wall, int> joints)
        {
            // after undo or redo remove joints with the some endpoint ID.
            RemoveListJoints(joints);

            // The earlier RemoveListJoints drops a stored joint that already holds these entries,
            // so the joint does not appear twice; a joint needs at least two wall ends, and the
            // stored copy keeps only walls now present in the zone.
            if (joints.Count > 1)
            {
                joints = CopyWallJoints(joints);

                // after undo or redo add list joints
                m_Parent.WallJoints.Add(joints);
            }
        }

        /// <summary>
        /// AddWallJoint type
        /// </summary>
        /// <param name="joints1">joints1</param>
        /// <param name="joints2">joints2</param>
        private void AddWallJoint(Dictionary<Wall, int> joints1,
            Dictionary<Wall, int> joints2)
        {
            // Builds a fresh merged dictionary, so neither recorded dictionary is itself placed in
            // WallJoints.
            var dict = new Dictionary<Wall, int>();

            // after undo or redo remove joints with the some endpoint ID.
            RemoveListJoints(joints1);

            foreach (var joint1 in joints1)
            {
                // A recorded wall that is not the zone's own instance is replaced by the zone's
                // wall with the same Id, so the stored joint refers to walls actually in Walls;
                // otherwise the recorded key is kept.
                if (!m_Parent.Walls.Contains(joint1.Key)
                    && m_Parent.TryGetWall(joint1.Key.Id, out var compareWall))
                {
                    dict.Add(compareWall, joint1.Value);
                }
                else
                {
                    dict.Add(joint1.Key, joint1.Value);
                }
            }

            // after undo or redo remove joints with the some endpoint ID.
            RemoveListJoints(joints2);

            foreach (var joint2 in joints2)
            {
                // Entries from joints2 are skipped when their wall is already in the merged joint,
                // so a wall present in both parts keeps its joints1 endpoint.
                if (!m_Parent.Walls.Contains(joint2.Key)
                    && m_Parent.TryGetWall(joint2.Key.Id, out var compareWall))
                {
                    if (!dict.ContainsKey(compareWall))
                        dict.Add(compareWall, joint2.Value);
                }
                else
                {
                    if (!dict.ContainsKey(joint2.Key))
                        dict.Add(joint2.Key, joint2.Value);
                }
            }

            // A merged joint with one entry or none is not stored.
            if (dict.Count > 1)
            {
                // after undo or redo add list joints
                m_Parent.WallJoints.Add(dict);
            }
        }

        /// <summary>
        /// RemoveWallJoint type from undo list
        /// </summary>
        /// <param name="joints1">joints1</param>
        /// <param name="joints2">joints2</param>
        private void RemoveWallJoint(Dictionary<Wall, int> joints1, Dictionary<Wall, int> joints2)
        {
            // after undo or redo remove joints with the some endpoint ID.
            RemoveListJoints(joints1, joints2);

            // Copying drops walls that are no longer in the zone, so after a redo the removed
            // walls vanish from the parts and only the remaining walls are kept together.
            joints1 = CopyWallJoints(joints1);
            joints2 = CopyWallJoints(joints2);

            // after undo or redo add list joints
            if (joints1.Count > 1 && !IsContainsListJoints(joints1))
            {
                // A part is stored only if it still links two ends and no stored joint already
                // contains all its entries, which keeps the same joint from being stored twice.
                m_Parent.WallJoints.Add(joints1);
            }

            if (joints2.Count > 1 && !IsContainsListJoints(joints2))
            {
                m_Parent.WallJoints.Add(joints2);
            }
        }

        /// <summary>
        /// Remove both joints from WallJoints list after undo or redo
        /// if both joints have the same endpoint ID.
        /// </summary>
        /// <param name="joints1">joints1</param>
        /// <param name="joints2">joints2</param>
        private void RemoveListJoints(Dictionary<Wall, int> joints1, Dictionary<Wall, int> joints2)
        {
            foreach (var joints in m_Parent.WallJoints)
            {
                // The size check makes this an exact match: the joint must have exactly as many
                // entries as both parts together and contain every entry of each part.
                if (joints.Count != joints1.Count + joints2.Count ||
                    !CheckIsRemoveListJoints(joints, joints1) ||
                    !CheckIsRemoveListJoints(joints, joints2))
                    continue;
                m_Parent.WallJoints.Remove(joints);
                // Only the first match is removed, and leaving the loop at once avoids enumerating
                // WallJoints further after it changed.
                break;
            }
        }

        /// <summary>
        /// Remove joints from WallJoints list after undo or redo
        /// if they have the same endpoint ID.
        /// </summary>
        /// <param name="originJoints">originJoints</param>
        /// <param name="checkJoints">checkJoints</param>
        private bool CheckIsRemoveListJoints(Dictionary<Wall, int> originJoints, Dictionary<Wall, int> checkJoints)
        {
            var localCheck = true;
            // Checks whether every entry of checkJoints appears in originJoints with the same
            // endpoint number, so it is a subset test; an empty dictionary on either side never
            // matches.
            if (originJoints.Count == 0 || checkJoints.Count == 0)
                localCheck = false;
            else
            {
                foreach (var checkJoint in checkJoints)
                {
                    // Each recorded wall is mapped to the zone's current wall with the same Id
                    // when the recorded object is not in Walls; if it is in Walls, or no such wall
                    // exists, the recorded object is used as the key.
                    if (m_Parent.Walls.Contains(checkJoint.Key)
                        || !m_Parent.TryGetWall(checkJoint.Key.Id, out var compareWall))
                    {
                        compareWall = checkJoint.Key;
                    }

                    // A missing wall or a different endpoint, for example {A:1} checked against a
                    // joint holding A:2, fails the whole check.
                    if (!(originJoints.TryGetValue(compareWall, out var outVal) &&
                          checkJoint.Value == outVal))
                    {
                        localCheck = false;
                        break;
                    }
                }
            }

            return localCheck;
        }

        /// <summary>
        /// Search and remove joints from WallJoints list after undo or redo
        /// </summary>
        /// <param name="joints">joints</param>
        private bool IsContainsListJoints(Dictionary<Wall, int> joints)
        {
            var localCheck = false;
            // Returns true as soon as any stored joint contains all entries of joints; nothing is
            // removed here.
            foreach (var originJoints in m_Parent.WallJoints)
            {
                if (CheckIsRemoveListJoints(originJoints, joints))
                {
                    localCheck = true;
                    break;
                }
            }

            return localCheck;
        }

        /// <summary>
        /// Removes at most one joint: the same dictionary object if WallJoints holds it, otherwise
        /// the first stored joint that contains all of its entries, which may be larger than
        /// joints.
        /// </summary>
        private void RemoveListJoints(Dictionary<Wall, int> joints)
        {
            if (m_Parent.WallJoints.Contains(joints))
            {
                m_Parent.WallJoints.Remove(joints);
            }
            else
            {
                foreach (var originJoints in m_Parent.WallJoints)
                {
                    if (!CheckIsRemoveListJoints(originJoints, joints))
                        continue;
                    m_Parent.WallJoints.Remove(originJoints);
                    break;
                }
            }
        }

        /// <summary>
        /// Create copy walls joint
        /// </summary>
        /// <param name="joints">joints</param>
        private Dictionary<Wall, int> CopyWallJoints(Dictionary<Wall, int> joints)
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException("Object was disposed.");
            var dict = new Dictionary<Wall, int>();
            // Walls absent from the zone are dropped, so the copy can be smaller than the input,
            // or empty.
            foreach (var wall in joints)
            {
                if (m_Parent.Walls.Contains(wall.Key))
                {
                    dict.Add(wall.Key, wall.Value);
                }
            }

            return dict;
        }

        /// <summary>
        /// Clear stack
        /// </summary>
        public void Clear()
        {
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");

            // Only the undo and redo histories are emptied; the groups are not disposed, and the
            // breakpoint lists keep their snapshot.
            m_UndoList.Clear();

            m_RedoList.Clear();
            m_CanUndo = false;
            m_CanRedo = false;
        }

        /// <summary>
        /// Update new property of wall
        /// </summary>
        /// <param name="action">Action change property of wall</param>
        private void UpdateNewProperty(ZoneActionChangeProperty action)
        {
            // A change for a wall Id the zone no longer holds is skipped without error.
            if (!m_Parent.TryGetWall(action.Id, out var findWall))
                return;

            // PropertyName must name a public instance property of Wall, otherwise GetProperty
            // returns null and the next call throws; the stored value must also be assignable to
            // that property's type.
            var propInfo = typeof(Wall).GetProperty(action.PropertyName);
            propInfo.SetValue(findWall, action.NewValue);
        }

        /// <summary>
        /// Update old property of wall
        /// </summary>
        /// <param name="action">Action change property of wall</param>
        private void UpdateOldProperty(ZoneActionChangeProperty action)
        {
            if (!m_Parent.TryGetWall(action.Id, out var findWall))
                return;

            var propInfo = typeof(Wall).GetProperty(action.PropertyName);
            propInfo.SetValue(findWall, action.OldValue);
        }

        /// <summary>
        /// Function is used for the deep copying undo or redo LinkedLists
        /// </summary>
        /// <param name="prototypeLinkedList">Linked list that needs to be edited.</param>
        private LinkedList<List<ZoneActionDescription>> CopyActionsLinkedList(
            LinkedList<List<ZoneActionDescription>> prototypeLinkedList)
        {
            // Builds a new linked list and a new list per group, so later pushes, pops and trims
            // on one side leave the other unchanged; the items are added as they are, not cloned.
            var linkedList = new LinkedList<List<ZoneActionDescription>>();
            foreach (var zoneActionDescriptions in prototypeLinkedList)
            {
                var zoneActionDescriptionsDeepCopy = new List<ZoneActionDescription>();
                foreach (var zoneActionsDescription in zoneActionDescriptions)
                {
                    zoneActionDescriptionsDeepCopy.Add(zoneActionsDescription);
                }

                linkedList.AddLast(zoneActionDescriptionsDeepCopy);
            }

            return linkedList;
        }

        /// <summary>
        /// Updates the map state to which it will be possible to roll back using the ClearToBreakPointList function.
        /// </summary>
        public void UpdateBreakPointList()
        {
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
            // Takes a snapshot of both histories as they are now; the zone's walls and joints are
            // not recorded.
            m_BreakPointUndoList = CopyActionsLinkedList(m_UndoList);
            m_BreakPointRedoList = CopyActionsLinkedList(m_RedoList);
        }

        /// <summary>
        /// Return to the breakpoint set earlier using the UpdateBreakPointList function.
        /// </summary>
        public void ClearToBreakPointList()
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException("Object was disposed.");

            // Restores copies rather than the snapshot lists themselves, so the same breakpoint
            // can be returned to more than once; only the history changes, and the zone's walls
            // and joints stay as they are.
            m_UndoList = CopyActionsLinkedList(m_BreakPointUndoList);
            m_RedoList = CopyActionsLinkedList(m_BreakPointRedoList);
            // Going through the property setters raises the change notifications whenever the
            // restored lists differ in emptiness from before.
            CanUndo = m_UndoList.Count > 0;
            CanRedo = m_RedoList.Count > 0;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");

            return "ZoneActionHistory";
        }
    }
}
