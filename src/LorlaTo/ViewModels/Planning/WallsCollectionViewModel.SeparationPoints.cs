/*
 * Builds the list of undo/redo elements that fit a separation wall between two points into the
 * plan. Overlapping walls lying within the segment are marked for removal and their joints are
 * rewritten without them; separation points left with no walls are dropped; and the separation is
 * renamed when points other than its start and end remain. The remaining points are then walked
 * outward from the start. The start and end points get joint entries for the separation, and each
 * point in between splits off a new wall with a higher id and a fresh name, with the separation's
 * former end joint moved onto the piece that reaches endSeparation. Most changes are expressed as
 * elements, but new walls, and walls without a view model in m_Walls, get their endpoints set
 * directly.
 */
using static LorlaTo.Base.Helpers.Constraints;
using BaseFramework.Composition;
using BaseFramework.Extensions;
using BaseFramework.Modeling;
using BaseFramework.Modeling.Restoration;
using BaseFramework.ViewModels;
using LorlaTo.Controls.Planning;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Shapes;
using LorlaTo.Properties;
using LorlaTo.Resources;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Linq;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// Represents a view model for walls collection.
    /// </summary>
    public partial class WallsCollectionViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Joint dictionaries map a wall to the end it joins with: 1 for Begin and 2 for End, as
        /// the checks below pair them. separationPoints maps each point on the segment to a
        /// (begins, ends) pair. Only copies of the passed dictionaries are edited, so the caller's
        /// data stays as it was given.
        /// </summary>
        private List<IUndoRedoElement> UpdateSeparationPoints(Wall separation, Point startSeparation, Point endSeparation, Dictionary<Wall, int> newEndJoints, Dictionary<Wall, (MapViewWallElement, bool)> overlappingWalls, Dictionary<Point, (Dictionary<Wall, int>, Dictionary<Wall, int>)> separationPoints, int maxId)
        {
            // Holds the names already used by prototype walls plus the separation's own name.
            // Every name handed out below is added here so that later calls to Naming.Revise see
            // it.
            var separationWallName = m_Parent.Prototype.Walls.Select(o => o.Name).ToList();
            separationWallName.Add(separation.Name);
            // Undo-Redo
            var list = new List<IUndoRedoElement>();
            // Wall removals are collected here and appended after every other element at the end,
            // so they follow all joint and wall changes in the returned list.
            var undo = new List<IUndoRedoElement>();

            // Only the length is used, and it is the same whichever way the vector points.
            var separationVector = startSeparation - endSeparation;
            var separationLength = separationVector.Length;

            var overlappingWallsWillBeDelete = new HashSet<Wall>();
            // An overlapping wall is removed when AreWallEndpointsInsideSegment accepts it and its
            // flag in overlappingWalls is false. Walls flagged true are kept.
            foreach (var wall in overlappingWalls.Keys)
            {
                if (AreWallEndpointsInsideSegment(wall, startSeparation, endSeparation, separationLength) && !overlappingWalls[wall].Item2)
                {
                    overlappingWallsWillBeDelete.Add(wall);
                }
            }
            var newSeparationPoints = new Dictionary<Point, (Dictionary<Wall, int>, Dictionary<Wall, int>)>();
            var deletedPoints = new HashSet<Point>();
            // Each point gets fresh copies of its begin and end dictionaries, with removed walls
            // dropped from the ends, so the later Add calls leave the caller's dictionaries
            // untouched. Every point is also put in deletedPoints, which stops the removed-wall
            // cleanup below from emitting a second joint update at a separation point.
            foreach (var pair in separationPoints)
            {
                var begins = pair.Value.Item1.ToDictionary(k => k.Key, k => k.Value);
                var ends = pair.Value.Item2.ToDictionary(k => k.Key, k => k.Value);
                foreach (var wall in overlappingWallsWillBeDelete)
                {
                    ends.Remove(wall);
                }
                newSeparationPoints[pair.Key] = (begins, ends);
                deletedPoints.Add(pair.Key);
            }
            separationPoints = newSeparationPoints;
            // Removed walls are stripped from newEndJoints as well. If nothing remains it becomes
            // null, which the later branches read as having no extra joints to attach.
            if (newEndJoints != null) 
            {
                var newEndJointsDictionary = newEndJoints.ToDictionary(k => k.Key, k => k.Value);

                foreach (var wall in overlappingWallsWillBeDelete)
                {
                    newEndJointsDictionary.Remove(wall);
                }
                if (newEndJointsDictionary.Count > 0)
                {
                    newEndJoints = newEndJointsDictionary;
                }
                else 
                {
                    newEndJoints = null;
                }
            }

            // For each removed wall, its Begin joint (1) and End joint (2) are rewritten without
            // any removed wall. This is skipped when the joint already includes the separation.
            // Adding the point to deletedPoints means a joint shared by two removed walls gets
            // only one update.
            foreach (var wall in overlappingWallsWillBeDelete) 
            {
                undo.Add(UndoRedoElementHelper.RemovingWall(m_Parent.Prototype, wall));
                if (!deletedPoints.Contains(wall.Begin) && m_Parent.Prototype.TryGetWallJoint(wall, 1, out var joints))
                {
                    if (!joints.ContainsKey(separation))
                    {
                        // joints1 keeps the joint as it is now and endJoints the filtered version;
                        // UpdatingWallJoint receives the pair.
                        var joints1 = joints.ToDictionary(k => k.Key, k => k.Value);
                        var endJoints = joints.ToDictionary(k => k.Key, k => k.Value);
                        foreach (var wall3 in overlappingWallsWillBeDelete)
                        {
                            endJoints.Remove(wall3);
                        }
                        list.Add(UndoRedoElementHelper.UpdatingWallJoint(m_Parent.Prototype, (joints1, endJoints)));
                    }
                    deletedPoints.Add(wall.Begin);
                }
                if (!deletedPoints.Contains(wall.End) && m_Parent.Prototype.TryGetWallJoint(wall, 2, out var joints2))
                {
                    if (!joints2.ContainsKey(separation))
                    {
                        var joints1 = joints2.ToDictionary(k => k.Key, k => k.Value);
                        var endJoints = joints2.ToDictionary(k => k.Key, k => k.Value);
                        foreach (var wall3 in overlappingWallsWillBeDelete)
                        {
                            endJoints.Remove(wall3);
                        }
                        list.Add(UndoRedoElementHelper.UpdatingWallJoint(m_Parent.Prototype, (joints1, endJoints)));
                    }
                    deletedPoints.Add(wall.End);
                }
            }

            // Separation points other than the segment's start and end (within tolerance 3) whose
            // ends became empty are emitted as joint updates and dropped. They are collected first
            // and removed after the loop, so the dictionary is not changed while being enumerated.
            var deletedPoints2 = new List<Point>();
            foreach (var pair in separationPoints)
            {
                if (pair.Value.Item2.Count == 0 && !IsEqualPoints(pair.Key, startSeparation, 3) && !IsEqualPoints(pair.Key, endSeparation, 3))
                {
                    list.Add(UndoRedoElementHelper.UpdatingWallJoint(m_Parent.Prototype, pair.Value));
                    deletedPoints2.Add(pair.Key);
                }
            }
            foreach (var point in deletedPoints2) 
            {
                separationPoints.Remove(point);
            }
            bool renameSeparation;
            // The separation keeps its name only when at most two points remain and each matches
            // start or end. For example, {start, end} or no points keep it, while {start, P} or
            // any three points rename it.
            if (separationPoints.Count <= 2)
            {
                renameSeparation = false;
                foreach (var point in separationPoints.Keys)
                {
                    if (!IsEqualPoints(point, startSeparation, 3) && !IsEqualPoints(point, endSeparation, 3))
                    {
                        renameSeparation = true;
                    }
                }
            }
            else 
            {
                renameSeparation = true;
            }
            if (renameSeparation) 
            {
                var separationName = Naming.Revise(separation.Name, separationWallName);
                list.Add(UndoRedoElementHelper.ChangingWallProperty(separation, nameof(Wall.Name), separationName));
                separationWallName.Add(separationName);
            }

            // dot compares the requested direction start→end with the separation's Begin→End; dir
            // is true for dot >= 0, perpendicular included. Example: separation Begin (0,0), End
            // (10,0), start (10,0), end (0,0) gives dx = -10, dx2 = 10, dot = -100, so dir is
            // false, beginJoint is 2 and endJoint is 1, meaning the separation's End sits at
            // startSeparation.
            var dx = endSeparation.X - startSeparation.X;
            var dy = endSeparation.Y - startSeparation.Y;
            var dx2 = separation.End.X - separation.Begin.X;
            var dy2 = separation.End.Y - separation.Begin.Y;
            var dot = dx*dx2 + dy*dy2;
            var dir = dot >= 0;
            int beginJoint = dir ? 1 : 2;
            int endJoint = dir ? 2 : 1;

            // Points are walked from nearest to farthest from startSeparation, so each split cuts
            // the piece that currently extends toward endSeparation. The last entry marks where
            // the separation's end joint is handed over.
            var separations = separationPoints.OrderBy(o => (startSeparation - o.Key).Length).ToList();

            var endSeparationPoint = separations.LastOrDefault().Key;

            // Starts as the separation and is replaced by each newly split-off wall, so it always
            // names the latest piece.
            var separationWall = separation;
            foreach (var pair in separations) 
            {
                // At the start point, the separation's begin joint is merged into the point's
                // joint if separationWall is not listed there yet. The joint comes from the
                // separation's existing joint at beginJoint minus removed walls, or is a new joint
                // holding only the separation.
                if (IsEqualPoints(startSeparation, pair.Key, 3)) 
                {
                    list.Add(UndoRedoElementHelper.UpdatingWallJoint(m_Parent.Prototype, pair.Value));
                    if (!pair.Value.Item2.ContainsKey(separationWall))
                    {
                        var oldBeginJoints = pair.Value.Item2.ToDictionary(o => o.Key, o => o.Value);
                        Dictionary<Wall, int> newBeginJoints; 
                        if (m_Parent.Prototype.TryGetWallJoint(separation, beginJoint, out var endJoints1))
                        {
                            newBeginJoints = endJoints1.ToDictionary(o => o.Key, o => o.Value);
                            // removing deleted walls
                            foreach (var wall in newBeginJoints.Keys.Reverse())
                            {
                                if (overlappingWallsWillBeDelete.Contains(wall))
                                {
                                    newBeginJoints.Remove(wall);
                                }
                            }
                        }
                        else
                        {
                            newBeginJoints = new Dictionary<Wall, int>() { { separation, beginJoint } };
                        }
                        list.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype, (oldBeginJoints, newBeginJoints)));
                    }
                }
                else if (IsEqualPoints(endSeparation, pair.Key, 3))
                {
                    list.Add(UndoRedoElementHelper.UpdatingWallJoint(m_Parent.Prototype, pair.Value));
                    if (!pair.Value.Item2.ContainsKey(separationWall))
                    {
                        if (m_Parent.Prototype.TryGetWallJoint(separation, endJoint, out var endJoints1))
                        {
                            var oldNewEndJoints = endJoints1.ToDictionary(o => o.Key, o => o.Value);
                            var oldWallBeginJoints = endJoints1.ToDictionary(o => o.Key, o => o.Value);
                            oldWallBeginJoints.Remove(separation);
                            foreach (var wall in oldWallBeginJoints.Keys.Reverse())
                            {
                                if (overlappingWallsWillBeDelete.Contains(wall) || overlappingWalls.TryGetValue(wall, out var wallData) && wallData.Item2 == (endJoint == 2))
                                {
                                    oldWallBeginJoints.Remove(wall);
                                }
                            }
                            var newWallBeginJoints = oldNewEndJoints.ToDictionary(o => o.Key, o => o.Value);
                            newWallBeginJoints.Remove(separation);
                            var oldBeginJoints = new Dictionary<Wall, int>() { { separation, endJoint } };
                            list.Add(UndoRedoElementHelper.RemovingWallJoint(m_Parent.Prototype, (oldBeginJoints, newWallBeginJoints)));
                            oldBeginJoints = new Dictionary<Wall, int>() { { separationWall, endJoint } };
                            list.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype, (oldBeginJoints, oldWallBeginJoints)));
                        }
                        else 
                        {
                            var oldBeginJoints = pair.Value.Item2.ToDictionary(o => o.Key, o => o.Value);
                            var newBeginJoints = new Dictionary<Wall, int>() { { separationWall, endJoint } };
                            list.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype, (oldBeginJoints, newBeginJoints)));
                        }
                    }
                }
                else 
                {
                    // At an intermediate point a copy of the separation is split off. Its id
                    // exceeds both maxId and the current piece's id, so ids keep rising; for
                    // example, maxId 40 and separation id 12 give 41, then 42. Its far end is set
                    // to endSeparation and it gets a fresh name.
                    var wall = new Wall(m_Parent.Prototype, separation, Math.Max(maxId, separationWall.Id) + 1);
                    if (dir)
                        wall.End = endSeparation;
                    else
                        wall.Begin = endSeparation;
                    var separationName = Naming.Revise(separation.Name, separationWallName);
                    wall.Name = separationName;
                    separationWallName.Add(separationName);
                    list.Add(UndoRedoElementHelper.AddingWall(m_Parent.Prototype, wall));
                    // The current piece is shortened to this point. A wall with a view model in
                    // m_Walls changes through an undoable property change; any other wall is
                    // assigned directly.
                    if (m_Walls.Any(o => o.Data == separationWall))
                    {
                        if (dir)
                            list.Add(UndoRedoElementHelper.ChangingWallProperty(separationWall, nameof(Wall.End), pair.Key));
                        else
                            list.Add(UndoRedoElementHelper.ChangingWallProperty(separationWall, nameof(Wall.Begin), pair.Key));
                    }
                    else if (dir)
                        separationWall.End = pair.Key;
                    else
                        separationWall.Begin = pair.Key;

                    // At the farthest point, the new wall takes over the separation's end joint
                    // with the same filtering as the end-point branch, and newEndJoints entries
                    // are merged in, overwriting matching keys. Without an existing joint,
                    // newEndJoints alone forms the joint with the new wall.
                    if (pair.Key == endSeparationPoint) 
                    {
                        if (m_Parent.Prototype.TryGetWallJoint(separation, endJoint, out var endJoints1))
                        {
                            var oldNewEndJoints = endJoints1.ToDictionary(o => o.Key, o => o.Value);
                            var oldWallBeginJoints = endJoints1.ToDictionary(o => o.Key, o => o.Value);
                            oldWallBeginJoints.Remove(separation);
                            foreach (var wall2 in oldWallBeginJoints.Keys.Reverse())
                            {
                                if (overlappingWallsWillBeDelete.Contains(wall2) || overlappingWalls.TryGetValue(wall2, out var wallData) && wallData.Item2 == (endJoint == 2))
                                {
                                    oldWallBeginJoints.Remove(wall2);
                                }
                            }
                            if (newEndJoints != null) 
                            {
                                foreach (var pair2 in newEndJoints)
                                {
                                    oldWallBeginJoints[pair2.Key] = pair2.Value;
                                }
                            }
                            
                            var newWallBeginJoints = oldNewEndJoints.ToDictionary(o => o.Key, o => o.Value);
                            newWallBeginJoints.Remove(separation);
                            var oldBeginJoints = new Dictionary<Wall, int>() { { separation, endJoint } };
                            list.Add(UndoRedoElementHelper.RemovingWallJoint(m_Parent.Prototype, (oldBeginJoints, newWallBeginJoints)));
                            oldBeginJoints = new Dictionary<Wall, int>() { { wall, endJoint } };
                            list.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype, (oldBeginJoints, oldWallBeginJoints)));
                        }
                        else if (newEndJoints != null)
                        {
                            var newBeginJoints = new Dictionary<Wall, int>() { { wall, endJoint } };
                            var oldBeginJoints = newEndJoints.ToDictionary(o => o.Key, o => o.Value);
                            list.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype, (newBeginJoints, oldBeginJoints)));
                        }
                    }

                    // Both pieces are recorded at this point: the shortened piece by its endJoint
                    // end and the new wall by its beginJoint end. Dictionary.Add throws if either
                    // is already listed here.
                    pair.Value.Item2.Add(separationWall, endJoint);
                    pair.Value.Item2.Add(wall, beginJoint);
                    list.Add(UndoRedoElementHelper.UpdatingWallJoint(m_Parent.Prototype, pair.Value));
                    // The new wall's near end is set only after the elements above were built. The
                    // wall then becomes the piece the next point splits.
                    if (dir)
                        wall.Begin = pair.Key;
                    else
                        wall.End = pair.Key;
                    separationWall = wall;
                }
            }
            // When no split happened, newEndJoints is attached to the separation's own end joint
            // with the same remove-then-add pattern, the separation on both sides. If the
            // separation has no joint at endJoint, a new joint is formed instead.
            if (separationWall == separation)
            {
                if (newEndJoints != null) 
                {
                    if (m_Parent.Prototype.TryGetWallJoint(separation, endJoint, out var endJoints1))
                    {
                        var oldNewEndJoints = endJoints1.ToDictionary(o => o.Key, o => o.Value);
                        var oldWallBeginJoints = endJoints1.ToDictionary(o => o.Key, o => o.Value);
                        oldWallBeginJoints.Remove(separation);
                        foreach (var wall in oldWallBeginJoints.Keys.Reverse())
                        {
                            if (overlappingWallsWillBeDelete.Contains(wall) || overlappingWalls.TryGetValue(wall, out var wallData) && wallData.Item2 == (endJoint == 2))
                            {
                                oldWallBeginJoints.Remove(wall);
                            }
                        }
                        foreach (var pair in newEndJoints)
                        {
                            oldWallBeginJoints[pair.Key] = pair.Value;
                        }
                        var newWallBeginJoints = oldNewEndJoints.ToDictionary(o => o.Key, o => o.Value);
                        newWallBeginJoints.Remove(separation);
                        var oldBeginJoints = new Dictionary<Wall, int>() { { separation, endJoint } };
                        list.Add(UndoRedoElementHelper.RemovingWallJoint(m_Parent.Prototype, (oldBeginJoints, newWallBeginJoints)));
                        oldBeginJoints = new Dictionary<Wall, int>() { { separation, endJoint } };
                        list.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype, (oldBeginJoints, oldWallBeginJoints)));
                    }
                    else
                    {
                        var oldBeginJoints = new Dictionary<Wall, int>() { { separation, endJoint } };
                        var newBeginJoints = newEndJoints.ToDictionary(o => o.Key, o => o.Value);
                        list.Add(UndoRedoElementHelper.AddingWallJoint(m_Parent.Prototype, (oldBeginJoints, newBeginJoints)));
                    }
                }
            }
            // Removals of overlapped walls go last.
            list.AddRange(undo);
            return list;
        }
    }
}
