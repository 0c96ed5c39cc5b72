/*
 * Keeps track of which wall ends meet, and uses that to reshape wall outlines where they meet.
 * Each list entry is one joint: a dictionary from each wall at that joint to the end (Start or
 * End) that sits there. AddJoint creates or merges these groups, RemoveWall takes an end out and
 * drops a group once it has one member or none, and the lookups return the first group that holds
 * a given wall end. UpdatedPointWallJoints moves joined ends to follow an edited wall. The static
 * SetWallsCorners resets every wall to its plain corners, cuts corners between neighbours in each
 * group ordered by direction, and then rolls back cuts that made a watched wall's contour cross.
 * After Dispose, every other public instance member throws ObjectDisposedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LorlaTo.Core;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Scan;
using MathShape = LorlaTo.Controls.MathShape;

namespace LorlaTo.Controls.Planning
{
    /// <summary>
    /// Instances own the mutable joint list and the preview joints. The static members work on
    /// whatever list of groups is passed in and share no state with any instance.
    /// </summary>
    public class MapViewWallJoints : IDisposable
    {
        /// <summary>
        /// Compared with joint angles in radians. A joint below this angle goes to the extra-point
        /// construction in GetWallJointCorners instead of side intersection, except a zero angle
        /// next to a bent wall.
        /// </summary>
        private const double ANGLE_LINE_JOIN = 1.2217304763960306455758008234673; //70

        /// <summary>
        /// Set only by Dispose. Every public member checks it before touching state.
        /// </summary>
        private bool m_IsDisposed;
        /// <summary>
        /// Each dictionary is one joint: the walls meeting there and which end of each. A wall is a
        /// dictionary key, so it can be in a group with one end only; its other end may belong to
        /// another group.
        /// </summary>
        private readonly List<Dictionary<MapViewWallElement, JointType>> m_WallJoints;
        private PreviewWallJoint m_StartPreviewWallJoint;
        /// <summary>
        /// Read by AddEndPreviewWallJoint, which joins a wall's End to the wall and end this object
        /// names.
        /// </summary>
        private PreviewWallJoint m_EndPreviewWallJoint;

        /// <summary>
        /// Returns the live list, not a copy, so any change a caller makes goes straight into this
        /// object's joint state.
        /// </summary>
        public List<Dictionary<MapViewWallElement, JointType>> WallJoints
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }
                return m_WallJoints;
            }
        }

        public PreviewWallJoint StartPreviewWallJoint
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }
                return m_StartPreviewWallJoint;
            }
            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }
                m_StartPreviewWallJoint = value;
            }
        }

        public PreviewWallJoint EndPreviewWallJoint
        {
            get
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }
                return m_EndPreviewWallJoint;
            }
            set
            {
                if (m_IsDisposed)
                {
                    throw new ObjectDisposedException("Object was disposed.");
                }
                m_EndPreviewWallJoint = value;
            }
        }

        public MapViewWallJoints()
        {
            m_IsDisposed = false;
            m_WallJoints = new List<Dictionary<MapViewWallElement, JointType>>();
            m_StartPreviewWallJoint = null;
            m_EndPreviewWallJoint = null;
        }

        /// <summary>
        /// Clears every group before clearing the list, so anyone still holding a group or the list
        /// from WallJoints sees it empty. A second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                foreach (Dictionary<MapViewWallElement, JointType> joints in m_WallJoints)
                {
                    joints.Clear();
                }
                m_WallJoints.Clear();
                m_StartPreviewWallJoint = null;
                m_EndPreviewWallJoint = null;
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Removes one wall end from the first group that holds it. A group left with one member or
        /// none is dropped, because a joint needs two ends. For example, {A:Start, B:End} minus
        /// A:Start leaves {B:End}, and that group goes.
        /// </summary>
        public void RemoveWall(MapViewWallElement wall, JointType jointType)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            foreach (Dictionary<MapViewWallElement, JointType> joints in m_WallJoints)
            {
                JointType joint;
                // TryGetValue alone is not enough here: the wall may be in this group with its
                // other end, which must stay.
                if (joints.TryGetValue(wall, out joint) && joint == jointType)
                {
                    joints.Remove(wall);
                    if (joints.Count <= 1)
                    {
                        // Returning right after removing from m_WallJoints keeps the foreach from
                        // advancing over a changed list, which would throw.
                        m_WallJoints.Remove(joints);
                        return;
                    }
                    // The lookups here all treat the first group holding a wall end as its only
                    // one, so the search stops there.
                    break;
                }
            }
        }

        /// <summary>
        /// Detaches both ends. Each call can drop a group that falls to one member.
        /// </summary>
        public void RemoveWall(MapViewWallElement wall)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            RemoveWall(wall, JointType.Start);
            RemoveWall(wall, JointType.End);
        }

        /// <summary>
        /// Does nothing when no end preview is set or wall is null.
        /// </summary>
        public void AddEndPreviewWallJoint(MapViewWallElement wall)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            if ((m_EndPreviewWallJoint != null) && (wall != null))
            {
                AddJoint(wall, JointType.End, m_EndPreviewWallJoint.Joint, m_EndPreviewWallJoint.Type);
            }
        }

        /// <summary>
        /// Records that two wall ends meet, in four cases. If neither end is in a group, a new
        /// two-member group is made. If one is already in a group, the other is pulled into it. If
        /// they are in different groups, the second group is merged into the first and removed from
        /// the list. If both are in the same group, nothing changes.
        /// </summary>
        public void AddJoint(MapViewWallElement wall1, JointType jointType1, MapViewWallElement wall2, JointType jointType2)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            Dictionary<MapViewWallElement, JointType> wallJoints1 = GetValueJoints(wall1, jointType1);
            Dictionary<MapViewWallElement, JointType> wallJoints2 = GetValueJoints(wall2, jointType2);
            // наименьший случай
            if ((wallJoints1 == null) && (wallJoints2 == null))
            {
                wallJoints1 = new Dictionary<MapViewWallElement, JointType>();
                wallJoints1.Add(wall1, jointType1);
                wallJoints1.Add(wall2, jointType2);
                m_WallJoints.Add(wallJoints1);
            }
            else if (wallJoints1 == null)
            {
                // If wall1 is already a key here with its other end, it is not added, and wall1's
                // jointType1 end stays in no group.
                if (!wallJoints2.ContainsKey(wall1))
                {
                    wallJoints2.Add(wall1, jointType1);
                }
            }
            else if (wallJoints2 == null)
            {
                if (!wallJoints1.ContainsKey(wall2))
                {
                    wallJoints1.Add(wall2, jointType2);
                }
            }
            else if (wallJoints1 != wallJoints2)
            {
                // Удаляем второй цепочки и перезаписываем в первую
                m_WallJoints.Remove(wallJoints2);
                // A wall that is already a key in wallJoints1 keeps its existing entry, and the
                // entry for it from wallJoints2 is dropped.
                foreach (KeyValuePair<MapViewWallElement, JointType> joints in wallJoints2)
                {
                    if (!wallJoints1.ContainsKey(joints.Key))
                    {
                        wallJoints1.Add(joints.Key, joints.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Collects unique (wall, end) pairs reached one joint further along from the given groups;
        /// null arguments are skipped. For each checkJoints entry it takes the group at the same
        /// wall's opposite end, then for each member of that group looks at the member's opposite
        /// end. For each otherJoints entry it adds the members of the group at that wall's opposite
        /// end.
        /// </summary>
        public List<(MapViewWallElement wall, JointType)> GetCanNotJoints(Dictionary<MapViewWallElement, JointType> checkJoints,
                                                                          Dictionary<MapViewWallElement, JointType> otherJoints)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            List<(MapViewWallElement wall, JointType)> cantNotJoinsList = new List<(MapViewWallElement wall, JointType)>();
            Dictionary<MapViewWallElement, JointType> wallJoints;
            Dictionary<MapViewWallElement, JointType> wallEndJoints;
            if (checkJoints != null)
            {
                // Исключаем концы всех соединений, к которым мы будем присоединять в checkJoints
                foreach (KeyValuePair<MapViewWallElement, JointType> checkJoint in checkJoints)
                {
                    // An entry (A, Start) looks at the group holding A's End, and (A, End) at the
                    // group holding A's Start. Entries with any other end value, or whose opposite
                    // end is free, add nothing.
                    switch (checkJoint.Value)
                    {
                        case JointType.Start:
                            if (!TryGetValueJoints(checkJoint.Key, JointType.End, out wallJoints))
                            {
                                continue;
                            }
                            break;
                        case JointType.End:
                            if (!TryGetValueJoints(checkJoint.Key, JointType.Start, out wallJoints))
                            {
                                continue;
                            }
                            break;
                        default:
                            continue;
                    }
                    foreach (KeyValuePair<MapViewWallElement, JointType> joint in wallJoints)
                    {
                        JointType jointType;
                        switch (joint.Value)
                        {
                            case JointType.Start:
                                jointType = JointType.End;
                                break;
                            case JointType.End:
                                jointType = JointType.Start;
                                break;
                            default:
                                jointType = JointType.None;
                                break;
                        }
                        // Example: A's End group is {A:End, B:Start}. For B the code looks at B's
                        // End. If that end is in {B:End, C:Start}, both pairs are added; otherwise
                        // (B, End) alone is added.
                        if (TryGetValueJoints(joint.Key, jointType, out wallEndJoints))
                        {
                            foreach (KeyValuePair<MapViewWallElement, JointType> wallEndJoint in wallEndJoints)
                            {
                                // List.Contains keeps the result free of repeats, at a cost linear
                                // in the list size for each addition.
                                if (!cantNotJoinsList.Contains((wallEndJoint.Key, wallEndJoint.Value)))
                                {
                                    cantNotJoinsList.Add((wallEndJoint.Key, wallEndJoint.Value));
                                }
                            }
                        }
                        else if (!cantNotJoinsList.Contains((joint.Key, jointType)))
                        {
                            // The member's opposite end is in no group, so that free end itself is
                            // listed.
                            cantNotJoinsList.Add((joint.Key, jointType));
                        }
                    }
                }
            }

            if (otherJoints != null)
            {
                // Объединяем начала всех соединений, к которым мы будем присоединять в otherJoints
                foreach (KeyValuePair<MapViewWallElement, JointType> otherJoint in otherJoints)
                {
                    switch (otherJoint.Value)
                    {
                        case JointType.Start:
                            if (!TryGetValueJoints(otherJoint.Key, JointType.End, out wallJoints))
                            {
                                continue;
                            }
                            break;
                        case JointType.End:
                            if (!TryGetValueJoints(otherJoint.Key, JointType.Start, out wallJoints))
                            {
                                continue;
                            }
                            break;
                        default:
                            continue;
                    }
                    // Unlike the checkJoints pass, members are listed with the end they have in
                    // the group, not the opposite one, and no further hop is taken.
                    foreach (KeyValuePair<MapViewWallElement, JointType> joint in wallJoints)
                    {
                        if (!cantNotJoinsList.Contains((joint.Key, joint.Value)))
                        {
                            cantNotJoinsList.Add((joint.Key, joint.Value));
                        }
                    }
                }
            }
            return cantNotJoinsList;
        }

        /// <summary>
        /// Returns the walls joined at the far end of each wall in checkJoints, skipping
        /// checkElement's own entry. For an entry (B, Start) it adds the other walls in the group
        /// at B's End. A wall reached through several entries is added once per entry.
        /// </summary>
        public List<MapViewWallElement> GetCanNotJointsForInsertion(MapViewWallElement checkElement,
                                                                    Dictionary<MapViewWallElement, JointType> checkJoints)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            List<MapViewWallElement> cantNotJoinsList = new List<MapViewWallElement>();
            if (checkJoints != null)
            {
                // Исключаем концы всех соединений, к которым мы будем присоединять в checkJoints
                foreach (KeyValuePair<MapViewWallElement, JointType> joint1 in checkJoints)
                {
                    if (joint1.Key == checkElement)
                    {
                        continue;
                    }
                    JointType jointType2;
                    switch (joint1.Value)
                    {
                        case JointType.Start:
                            jointType2 = JointType.End;
                            break;
                        case JointType.End:
                            jointType2 = JointType.Start;
                            break;
                        default:
                            // A None entry looks up None, which matches only group entries stored
                            // with that value.
                            jointType2 = JointType.None;
                            break;
                    }
                    if (TryGetValueJoints(joint1.Key, jointType2, out Dictionary<MapViewWallElement, JointType> joints2))
                    {
                        // Leaves out joint1.Key itself, which is always in the group found for it
                        // because the lookup matched on that key.
                        cantNotJoinsList.AddRange(((IEnumerable<MapViewWallElement>)joints2.Keys).Where((o => o != joint1.Key)));
                    }
                }
            }
            return cantNotJoinsList;
        }

        /// <summary>
        /// Returns the first group that holds wall with exactly this end, or null. Unlike
        /// TryGetValueJoints it does not check for a null wall, and Dictionary.TryGetValue throws
        /// ArgumentNullException for a null key once any group exists.
        /// </summary>
        public Dictionary<MapViewWallElement, JointType> GetValueJoints(MapViewWallElement wall, JointType jointType)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            Dictionary<MapViewWallElement, JointType> result = null;
            foreach (Dictionary<MapViewWallElement, JointType> joints in m_WallJoints)
            {
                JointType joint;
                if (joints.TryGetValue(wall, out joint) && joint == jointType)
                {
                    result = joints;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Same search as GetValueJoints, but a null wall gives false with wallJoints set to null.
        /// </summary>
        public bool TryGetValueJoints(MapViewWallElement wall, JointType jointType, out Dictionary<MapViewWallElement, JointType> wallJoints)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            wallJoints = null;
            if (wall != null)
            {
                foreach (Dictionary<MapViewWallElement, JointType> joints in m_WallJoints)
                {
                    JointType joint;
                    if (joints.TryGetValue(wall, out joint) && joint == jointType)
                    {
                        wallJoints = joints;
                        break;
                    }
                }
            }
            return wallJoints != null;
        }

        /// <summary>
        /// Uses the same match rule as GetValueJoints: the wall must be in a group with exactly
        /// this end.
        /// </summary>
        public bool ContainsJoint(MapViewWallElement wall, JointType jointType)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            bool contains = false;
            foreach (Dictionary<MapViewWallElement, JointType> joints in m_WallJoints)
            {
                JointType joint;
                if (joints.TryGetValue(wall, out joint) && joint == jointType)
                {
                    contains = true;
                    break;
                }
            }
            return contains;
        }

        /// <summary>
        /// True when wall2 is in the group at either end of wall1, whichever of its own ends wall2
        /// has there.
        /// </summary>
        public bool ContainsJoints(MapViewWallElement wall1, MapViewWallElement wall2)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            return (TryGetValueJoints(wall1, JointType.Start, out Dictionary<MapViewWallElement, JointType> wallJoints1) && wallJoints1.ContainsKey(wall2)) ||
                   (TryGetValueJoints(wall1, JointType.End, out Dictionary<MapViewWallElement, JointType> wallJoints2) && wallJoints2.ContainsKey(wall2));
        }

        /// <summary>
        /// Only the group at wall1's jointType1 end is checked.
        /// </summary>
        public bool ContainsJoints(MapViewWallElement wall1, JointType jointType1, MapViewWallElement wall2)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            return TryGetValueJoints(wall1, jointType1, out Dictionary<MapViewWallElement, JointType> wallJoints) && wallJoints.ContainsKey(wall2);
        }

        /// <summary>
        /// Propagates the position of both ends of wall to every wall joined at them.
        /// </summary>
        public void UpdatedPointsWallJoints(MapViewWallElement wall, List<MapViewElement> selectedWalls)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            UpdatedPointWallJoints(wall, JointType.Start, selectedWalls);
            UpdatedPointWallJoints(wall, JointType.End, selectedWalls);
        }

        /// <summary>
        /// After an end of wall has moved, copies its new position onto the matching end of every
        /// other wall in that end's group, then has each moved wall recheck its bend. Walls in
        /// selectedWalls are left alone, and so is wall itself. Nothing happens if the end is in no
        /// group.
        /// </summary>
        public void UpdatedPointWallJoints(MapViewWallElement wall, JointType jointType, List<MapViewElement> selectedWalls)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            if (TryGetValueJoints(wall, jointType, out Dictionary<MapViewWallElement, JointType> wallJoints))
            {
                Point newPoint;
                switch (jointType)
                {
                    case JointType.Start:
                        newPoint = wall.StartPoint;
                        break;
                    case JointType.End:
                        newPoint = wall.EndPoint;
                        break;
                    default:
                        newPoint = new Point();
                        break;
                }
                foreach (KeyValuePair<MapViewWallElement, JointType> joint in wallJoints)
                {
                    // Обновляем точки только связанных стен
                    if (!selectedWalls.Contains(joint.Key) && (joint.Key != wall))
                    {
                        switch (joint.Value)
                        {
                            case JointType.Start:
                                joint.Key.StartPoint = newPoint;
                                break;
                            case JointType.End:
                                joint.Key.EndPoint = newPoint;
                                break;
                            default:
                                // A member stored with any other end is neither moved nor
                                // rechecked.
                                continue;
                        }
                        // Runs only for a wall whose point was just written.
                        joint.Key.UpdatedCheckBend();
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds every wall's corner points from scratch, ignoring elements that are not
        /// MapViewWallElement. The first pass resets added corners and stroke flags, stores the
        /// plain corners, and notes which walls were sound before any joint work. Each adjustable
        /// group is then processed in angular order, and the last step undoes joints that broke a
        /// sound wall.
        /// </summary>
        public static void SetWallsCorners(List<MapViewElement> elements, List<Dictionary<MapViewWallElement, JointType>> listWallJoints)
        {
            HashSet<MapViewWallElement> validBodies = new HashSet<MapViewWallElement>();
            List<(MapViewWallElement wall1, JointType joint1, MapViewWallElement wall2, JointType joint2)> appliedJoints =
                new List<(MapViewWallElement wall1, JointType joint1, MapViewWallElement wall2, JointType joint2)>();

            foreach (MapViewElement element in elements)
            {
                if (element is MapViewWallElement wall)
                {
                    // Extra corners and strokes from a previous run are cleared, so a wall that
                    // joins nothing ends up with its plain outline.
                    wall.StartAdditionalCorner1 = null;
                    wall.StartAdditionalCorner2 = null;
                    wall.EndAdditionalCorner1 = null;
                    wall.EndAdditionalCorner2 = null;
                    wall.IsStrokedStartCorner1 = true;
                    wall.IsStrokedStartCorner2 = true;
                    wall.IsStrokedEndCorner1 = true;
                    wall.IsStrokedEndCorner2 = true;

                    // These plain corners are the same values RestoreJointSide recomputes later to
                    // undo a joint.
                    Shaper.GetWallCorners(wall, out Point startCorner1, out Point startCorner2, out Point endCorner1, out Point endCorner2);

                    // Сохраняем рассчитанные углы во вспомогательные свойства
                    wall.StartCorner1 = startCorner1;
                    wall.StartCorner2 = startCorner2;
                    wall.EndCorner1 = endCorner1;
                    wall.EndCorner2 = endCorner2;

                    // Запоминаем ранее нормальные тела: дистанция > 0 и ширина > 0 и углы не перескакивают
                    if ((wall.Distance > 0) && (wall.Width > 0) && !wall.HasContourCrossings())
                    {
                        // Only walls that have length and width and did not cross before joining
                        // are watched by RestoreIntersectingContours. A wall that already crossed
                        // is never a reason for a rollback.
                        validBodies.Add(wall);
                    }
                }
            }

            // Groups around degenerate walls that must keep their plain ends are skipped entirely.
            HashSet<Dictionary<MapViewWallElement, JointType>> unadjustedJoints = GetUnadjustedJoints(listWallJoints);
            foreach (Dictionary<MapViewWallElement, JointType> joints in listWallJoints.Where(group => !unadjustedJoints.Contains(group)))
            {
                // Members are sorted by direction angle. Walls with zero or negative Distance are
                // absent, so they never get a cut corner here.
                List<(double angle, MapViewWallElement wall, JointType joint)> angleJoints = GetAngleJoints(joints);
                int wallCounts = angleJoints.Count;
                for (int i = 0; i < wallCounts; i++)
                {
                    double angle;

                    MapViewWallElement wall1 = angleJoints[i].wall;
                    JointType joint1 = angleJoints[i].joint;

                    // Each member is paired with its next neighbour, and the last with the first.
                    // A group of two gives the pairs (0,1) and (1,0), so each wall has both of its
                    // corners at that end handled.
                    int j = (i == wallCounts - 1) ? 0 : i + 1;
                    MapViewWallElement wall2 = angleJoints[j].wall;
                    JointType joint2 = angleJoints[j].joint;

                    Point checkPointWall1;
                    Point otherPointWall1;
                    Point checkCornerWall1;
                    Point otherCornerWall1;
                    double bendWall1;
                    // wall1 is taken as the first wall and wall2 as the second, which fixes which
                    // side's corner each one contributes; see GetParametersWallJoint.
                    GetParametersWallJoint(out Vector vectorWall1, out checkPointWall1, out otherPointWall1,
                                           out checkCornerWall1, out otherCornerWall1, out bendWall1,
                                           wall1, joint1, isFirst: true);

                    Point checkPointWall2;
                    Point otherPointWall2;
                    Point checkCornerWall2;
                    Point otherCornerWall2;
                    double bendWall2;
                    GetParametersWallJoint(out Vector vectorWall2, out checkPointWall2, out otherPointWall2,
                                           out checkCornerWall2, out otherCornerWall2, out bendWall2,
                                           wall2, joint2, isFirst: false);

                    // Vector.AngleBetween gives signed degrees in (-180, 180]. This converts them
                    // to radians and shifts the result into [0, 2π); for example, -90 becomes -π/2
                    // and then 3π/2.
                    angle = Vector.AngleBetween(vectorWall1, vectorWall2) * Math.PI / 180;
                    if (angle < 0)
                    {
                        angle += 2 * Math.PI;
                    }
                    // On false nothing is written, so both walls keep the plain corners from the
                    // first pass for this pair.
                    if (GetWallJointCorners(out Point newCornerWall1, out Point? newAdditionalCornerWall1,
                                            out Point newCornerWall2, out Point? newAdditionalCornerWall2,
                                            checkPointWall1, otherPointWall1, checkCornerWall1, otherCornerWall1,
                                            checkPointWall2, otherPointWall2, checkCornerWall2, otherCornerWall2,
                                            wall1.Width, wall2.Width, bendWall1, bendWall2, angle))
                    {
                        // При корректном изменении углов запоминаем какие стены изменены
                        appliedJoints.Add((wall1, joint1, wall2, joint2));

                        // The corner written matches the side GetParametersWallJoint used for a
                        // first wall: corner 1 at Start and corner 2 at End. The second wall gets
                        // the opposite side.
                        switch (joint1)
                        {
                            case JointType.Start:
                                wall1.StartCorner1 = newCornerWall1;
                                wall1.StartAdditionalCorner1 = newAdditionalCornerWall1;
                                break;
                            case JointType.End:
                                wall1.EndCorner2 = newCornerWall1;
                                wall1.EndAdditionalCorner2 = newAdditionalCornerWall1;
                                break;
                        }
                        switch (joint2)
                        {
                            case JointType.Start:
                                wall2.StartCorner2 = newCornerWall2;
                                wall2.StartAdditionalCorner2 = newAdditionalCornerWall2;
                                break;
                            case JointType.End:
                                wall2.EndCorner1 = newCornerWall2;
                                wall2.EndAdditionalCorner1 = newAdditionalCornerWall2;
                                break;
                        }

                        // Strokes are set only for joints whose corners actually changed.
                        ApplyJointStroke(wall1, joint1, wall2, joint2);
                    }
                }
            }

            // Runs after all groups are processed, since a wall's contour depends on the cuts at
            // both of its ends.
            RestoreIntersectingContours(appliedJoints, validBodies);
        }

        /// <summary> Проверяет сквозные тела (не вырожденные в ширину) на перескок контура и откатывает
        /// изменения соответствующих соединений, возвращая углы в контур. Итерационная. </summary>
        private static void RestoreIntersectingContours(List<(MapViewWallElement wall1, JointType joint1,
                                                               MapViewWallElement wall2, JointType joint2)> appliedJoints,
                                                        HashSet<MapViewWallElement> validBodies)
        {
            // Each pass finds which watched walls now cross, marks every applied joint touching
            // one of them, re-derives the strokes and rolls marked joints back. Passes repeat
            // while a pass marks a new joint. Marks are never cleared, so the loop ends after at
            // most appliedJoints.Count + 1 passes.
            HashSet<MapViewWallElement> intersectingWalls;
            HashSet<int> restoredIndices = new HashSet<int>();
            bool changed;
            do
            {
                // Recomputed on every pass, because the previous pass's rollbacks change wall
                // corners.
                intersectingWalls = new HashSet<MapViewWallElement>(validBodies.Where(wall => wall.HasContourCrossings()));
                // Откат у вырожденных в ширину тел (плоские углы) может спровоцировать перескок у сквозных тел
                if (intersectingWalls.Any(IsDegenerateWall))
                {
                    // When a degenerate wall is among the crossing walls, only degenerate walls
                    // are handled in this pass. The others are checked again in the next pass,
                    // after those rollbacks.
                    intersectingWalls.RemoveWhere(wall => !IsDegenerateWall(wall));
                }
                changed = false;
                // Углы уже проверенных и неизмененных тел больше проверять не нужно: улучшение одной стены
                // может создать перескок у другой, с которой соединение уже было осмотрено.
                for (int i = 0; i < appliedJoints.Count; i++)
                {
                    // Joints already restored are skipped, so changed becomes true only when a new
                    // joint is marked.
                    if (!restoredIndices.Contains(i) &&
                        (intersectingWalls.Contains(appliedJoints[i].wall1) || intersectingWalls.Contains(appliedJoints[i].wall2)))
                    {
                        restoredIndices.Add(i);
                        changed = true;
                    }
                }
                if (changed)
                {
                    // Сначала убираем флаги со всех стыков, изменения которых просчитаны (корректировки и перенос из пакета),
                    // чтобы пересчет штрихов для каждой стены последующих стыков видел полный набор своих изменений
                    foreach ((MapViewWallElement wall1, JointType joint1, MapViewWallElement wall2, JointType joint2) in appliedJoints)
                    {
                        SetJointEndStrokedCaps(wall1, joint1, true);
                        SetJointEndStrokedCaps(wall2, joint2, true);
                    }
                    // Restored joints keep the stroked ends set just above. RestoreJointSide below
                    // also strokes their rolled-back side.
                    for (int i = 0; i < appliedJoints.Count; i++)
                    {
                        if (!restoredIndices.Contains(i))
                        {
                            ApplyJointStroke(appliedJoints[i].wall1, appliedJoints[i].joint1,
                                             appliedJoints[i].wall2, appliedJoints[i].joint2);
                        }
                    }

                    // Откатываем скорректированные боковые углы в контур тела (обычно на того, у кого боковой угол загнулся)
                    foreach (int index in restoredIndices)
                    {
                        // Every marked joint is rolled back again, not only the new ones.
                        // RestoreJointSide recomputes the plain corner each time, so repeating it
                        // gives the same values.
                        RestoreJointSide(appliedJoints[index].wall1, appliedJoints[index].joint1, isFirst: true);
                        RestoreJointSide(appliedJoints[index].wall2, appliedJoints[index].joint2, isFirst: false);
                    }
                }
            } while (changed);
        }

        /// <summary>
        /// Puts back the plain corner of one side at one end, clears its extra corner and strokes
        /// it. It uses the same mapping as SetWallsCorners: first means corner 1 at Start and
        /// corner 2 at End.
        /// </summary>
        private static void RestoreJointSide(MapViewWallElement wall, JointType end, bool isFirst)
        {
            Shaper.GetWallCorners(wall, out Point startCorner1, out Point startCorner2, out Point endCorner1, out Point endCorner2);
            if (end == JointType.Start)
            {
                if (isFirst)
                {
                    wall.StartCorner1 = startCorner1;
                    wall.StartAdditionalCorner1 = null;
                    wall.IsStrokedStartCorner1 = true;
                }
                else
                {
                    wall.StartCorner2 = startCorner2;
                    wall.StartAdditionalCorner2 = null;
                    wall.IsStrokedStartCorner2 = true;
                }
            }
            else if (end == JointType.End)
            {
                if (isFirst)
                {
                    wall.EndCorner2 = endCorner2;
                    wall.EndAdditionalCorner2 = null;
                    wall.IsStrokedEndCorner2 = true;
                }
                else
                {
                    wall.EndCorner1 = endCorner1;
                    wall.EndAdditionalCorner1 = null;
                    wall.IsStrokedEndCorner1 = true;
                }
            }
        }

        /// <summary>
        /// Finds groups to leave unadjusted. Each (wall, end) maps to its group only when the group
        /// is adjustable and that end appears in no other group; otherwise it maps to null. For a
        /// degenerate wall whose two ends both map to groups, both groups are excluded if either
        /// shows an unbounded side intersection.
        /// </summary>
        private static HashSet<Dictionary<MapViewWallElement, JointType>> GetUnadjustedJoints(List<Dictionary<MapViewWallElement, JointType>> listWallJoints)
        {
            Dictionary<(MapViewWallElement wall, JointType end), Dictionary<MapViewWallElement, JointType>> joinedByEnds =
                new Dictionary<(MapViewWallElement wall, JointType end), Dictionary<MapViewWallElement, JointType>>();
            HashSet<Dictionary<MapViewWallElement, JointType>> unadjustedJoints = new HashSet<Dictionary<MapViewWallElement, JointType>>();

            bool isAdjustable;

            foreach (Dictionary<MapViewWallElement, JointType> group in listWallJoints)
            {
                // Adjustable means exactly two members, both of type Wall, straight (Bend 0), and
                // with positive Width and Distance.
                isAdjustable = (group.Count == 2) && group.Keys.All(wall => (wall.Type == WallElementType.Wall) && (wall.Bend == 0) && (wall.Width > 0) && (wall.Distance > 0));
                foreach (KeyValuePair<MapViewWallElement, JointType> joint in group)
                {
                    // A second sighting of the same end, or a group that is not adjustable, makes
                    // the entry null, and it stays null for any later sighting.
                    if (joinedByEnds.ContainsKey((joint.Key, joint.Value)) || !isAdjustable)
                    {
                        joinedByEnds[(joint.Key, joint.Value)] = null;
                    }
                    else
                    {
                        joinedByEnds.Add((joint.Key, joint.Value), group);
                    }
                }
            }

            foreach (KeyValuePair<(MapViewWallElement wall, JointType end), Dictionary<MapViewWallElement, JointType>> joinedByEnd in joinedByEnds)
            {
                // Only Start keys are used, so each wall is examined once, with its End looked up
                // alongside.
                if (joinedByEnd.Key.end != JointType.Start || joinedByEnd.Value == null || !IsDegenerateWall(joinedByEnd.Key.wall) ||
                    !joinedByEnds.TryGetValue((joinedByEnd.Key.wall, JointType.End), out Dictionary<MapViewWallElement, JointType> otherValue) ||
                    otherValue == null)
                {
                    continue;
                }

                // Both groups are excluded together, so the degenerate wall keeps plain corners at
                // both ends.
                if (HasUnboundedSideIntersection(joinedByEnd.Value) || HasUnboundedSideIntersection(otherValue))
                {
                    unadjustedJoints.Add(joinedByEnd.Value);
                    unadjustedJoints.Add(otherValue);
                }
            }
            return unadjustedJoints;
        }

        /// <summary>
        /// True when some pair of angular neighbours is at least 3π/2 (270 degrees) apart and
        /// IntersectionTwoLineHavePoint finds no crossing of their side lines. The loop stops at
        /// the first such pair.
        /// </summary>
        private static bool HasUnboundedSideIntersection(Dictionary<MapViewWallElement, JointType> group)
        {
            List<(double angle, MapViewWallElement wall, JointType joint)> angleJoints = GetAngleJoints(group);
            bool result = false;
            for (int i = 0; i < angleJoints.Count && !result; i++)
            {
                (double angle, MapViewWallElement wall, JointType joint) joint1 = angleJoints[i];
                (double angle, MapViewWallElement wall, JointType joint) joint2 = angleJoints[(i + 1) % angleJoints.Count];
                // Same first/second roles and wrap-around pairing as in SetWallsCorners, written
                // with % instead of a conditional.
                GetParametersWallJoint(out Vector vectorWall1, out Point checkPointWall1, out Point otherPointWall1,
                                       out Point checkCornerWallWall1, out Point otherCornerWallWall1, out double bendWall1,
                                       joint1.wall, joint1.joint, isFirst: true);
                GetParametersWallJoint(out Vector vectorWall2, out Point checkPointWall2, out Point otherPointWall2,
                                       out Point checkCornerWallWall2, out Point otherCornerWallWall2, out double bendWall2,
                                       joint2.wall, joint2.joint, isFirst: false);
                double angle = Vector.AngleBetween(vectorWall1, vectorWall2) * Math.PI / 180;
                if (angle < 0)
                {
                    angle += 2 * Math.PI;
                }
                // The wrap pair (last, first) is included, so a group of two is tested in both
                // orders.
                result = (angle >= 3 * Math.PI / 2) &&
                         !MathShape.IntersectionTwoLineHavePoint(checkCornerWallWall1, otherCornerWallWall1, checkCornerWallWall2, otherCornerWallWall2);
            }
            return result;
        }

        /// <summary>
        /// Describes one wall as seen from the joint at jointType. checkPoint is the joined end and
        /// otherPoint the far end; checkCorner and otherCorner are the chosen side's corners at
        /// those ends. bend has its sign flipped when seen from End. vector leaves checkCorner
        /// along the side, following the arc tangent when the wall is bent.
        /// </summary>
        private static void GetParametersWallJoint(out Vector vector, out Point checkPoint, out Point otherPoint, out Point checkCorner,
                                                   out Point otherCorner, out double bend,
                                                   MapViewWallElement wall, JointType jointType, bool isFirst)
        {
            // любой вектор со всеми возможными значениями bend (+Pi/-Pi)
            double bendXXX = wall.Bend;
            bendXXX = bendXXX == Math.PI ? bendXXX - 0.002 : bendXXX == -Math.PI ? bendXXX + 0.002 : bendXXX;
            switch (jointType)
            {
                case JointType.Start:
                    checkPoint = wall.StartPoint;
                    otherPoint = wall.EndPoint;
                    bend = wall.Bend;
                    // Exactly ±π is pulled 0.002 toward zero, so the tangent is taken for a bend
                    // strictly inside (-π, π). The value is negated because the tangent below
                    // passes otherPoint before checkPoint, which at Start reverses the wall's own
                    // direction.
                    bendXXX = -(bend == Math.PI ? bend - 0.002 : bend == -Math.PI ? bend + 0.002 : bend);
                    if (isFirst)
                    {
                        Shaper.GetWallCornersSide1(wall, out checkCorner, out otherCorner);
                    }
                    else
                    {
                        Shaper.GetWallCornersSide2(wall, out checkCorner, out otherCorner);
                    }
                    break;
                case JointType.End:
                    checkPoint = wall.EndPoint;
                    otherPoint = wall.StartPoint;
                    bend = -wall.Bend;
                    // Since bend already holds the negated wall bend, this value equals the wall's
                    // own bend, nudged the same way at ±π.
                    bendXXX = -bend == Math.PI ? -bend - 0.002 : -bend == -Math.PI ? -bend + 0.002 : -bend;
                    if (isFirst)
                    {
                        // The out arguments are swapped relative to the Start case, so that
                        // checkCorner is still the corner at the joined end.
                        Shaper.GetWallCornersSide2(wall, out otherCorner, out checkCorner);
                    }
                    else
                    {
                        Shaper.GetWallCornersSide1(wall, out otherCorner, out checkCorner);
                    }
                    break;
                default:
                    checkPoint = new Point();
                    otherPoint = new Point();
                    bend = 0;
                    checkCorner = new Point();
                    otherCorner = new Point();
                    break;
            }
            if (bendXXX != 0)
            {
                // The tangent point at checkCorner on the arc whose centre comes from the wall's
                // two end points; the vector is taken from checkCorner.
                Point vectorPoint = MathShape.TangentPoint(Shaper.GetCenterPointWallBend(otherPoint, checkPoint, bendXXX), bendXXX, checkCorner);
                vector = vectorPoint - checkCorner;
            }
            else
            {
                // For a straight wall the vector runs along the side from the joined end to the
                // far end.
                vector = otherCorner - checkCorner;
            }
        }

        /// <summary>
        /// Decides each wall's new corner for one pair of neighbouring sides. It returns false when
        /// the sides cannot meet or a reflex angle has no construction; the origin points and nulls
        /// set first are then ignored by the caller. Otherwise it fills the corners, adding an
        /// extra corner when the cut needs two points.
        /// </summary>
        private static bool GetWallJointCorners(out Point newCornerWall1, out Point? newAdditionalCornerWall1, out Point newCornerWall2, out Point? newAdditionalCornerWall2,
                                                Point checkPointWall1, Point otherPointWall1, Point checkCornerWall1, Point otherCornerWall1,
                                                Point checkPointWall2, Point otherPointWall2, Point checkCornerWall2, Point otherCornerWall2,
                                                double widthWall1, double widthWall2, double bendWall1, double bendWall2, double angle)
        {
            newCornerWall1 = new Point();
            newCornerWall2 = new Point();
            newAdditionalCornerWall1 = null;
            newAdditionalCornerWall2 = null;

            bool result = true;

            // A wall whose end points are closer than its width counts as very short. Then only
            // the no-common-area test below can reject the joint.
            bool linesAreVeryShort = (MathShape.LengthLine(checkPointWall1, otherPointWall1) < widthWall1) || (MathShape.LengthLine(checkPointWall2, otherPointWall2) < widthWall2);

            Point centerPointWall1 = Shaper.GetCenterPointWallBend(checkPointWall1, otherPointWall1, bendWall1);
            // The distance from the side corner to the arc centre, used as that side's radius.
            double radiusWall1 = MathShape.LengthLine(checkCornerWall1, centerPointWall1);
            Point centerPointWall2 = Shaper.GetCenterPointWallBend(checkPointWall2, otherPointWall2, bendWall2);
            double radiusWall2 = MathShape.LengthLine(checkCornerWall2, centerPointWall2);

            // Замкнутые дуги одинакового диаметра и одинакового центра и одной точки соединения отображаются без углов
            bool bendWallsAreClosedArcs = (Math.Abs(Math.Abs(bendWall1) - Math.PI) <= 0.01) &&
                                          (Math.Abs(Math.Abs(bendWall2) - Math.PI) <= 0.01) &&
                                          Shaper.IsEqualPointsRounding(checkPointWall1, checkPointWall2, 3) &&
                                          Shaper.IsEqualPointsRounding(otherPointWall1, otherPointWall2, 3);

            // Проверяем пересечения линий длины стен у разных соединений
            bool jointsSidesWallsHaveNoCommonArea = angle >= 3 * Math.PI / 2 &&
                                                    !Shaper.IntersectionWallsSidesHavePoint(checkPointWall1, checkCornerWall1, otherCornerWall1,
                                                                                            checkPointWall2, checkCornerWall2, otherCornerWall2,
                                                                                            bendWall1, bendWall2,
                                                                                            centerPointWall1, centerPointWall2, radiusWall1, radiusWall2);
            // Checks whether the far-end edge of wall1 crosses the joined-end edge of wall2; the
            // next line is the mirror check.
            bool sideWall1IntersectionSidesLineWall2 = MathShape.IntersectionTwoLineHavePoint(otherPointWall1, otherCornerWall1, checkPointWall2, checkCornerWall2);
            bool sideWall2IntersectionSidesLineWall1 = MathShape.IntersectionTwoLineHavePoint(otherPointWall2, otherCornerWall2, checkPointWall1, checkCornerWall1);

            bool tooLargeAngleBetweenSides = (linesAreVeryShort) ? (jointsSidesWallsHaveNoCommonArea) :
                                             ((jointsSidesWallsHaveNoCommonArea) || sideWall1IntersectionSidesLineWall2 || sideWall2IntersectionSidesLineWall1);

            // Cases are tried in order. Matching closed arcs keep their corners, and a rejected
            // angle fails. Unequal widths use the different-width construction, and an equal-width
            // join that is nearly straight keeps its corners. A narrow angle or sides that do not
            // cross use extra points, and anything else intersects the sides.
            if (bendWallsAreClosedArcs)
            {
                newCornerWall1 = checkCornerWall1;
                newCornerWall2 = checkCornerWall2;
            }
            else if (tooLargeAngleBetweenSides)
            {
                // The output corners stay at their defaults, and SetWallsCorners writes nothing
                // for this pair.
                result = false;
            }
            else if ((widthWall1 != widthWall2) && ((Math.Abs(angle - Math.PI) <= 0.01) ||
                                                    (angle > Math.PI / 2 + Math.Asin(Math.Min(widthWall1, widthWall2) / Math.Max(widthWall1, widthWall2))) &&
                                                    Shaper.CheckSidesWallsForDifferentWidths(checkPointWall1, checkCornerWall1, otherCornerWall1,
                                                                                             checkPointWall2, checkCornerWall2, otherCornerWall2,
                                                                                             widthWall1, widthWall2, bendWall1, bendWall2,
                                                                                             centerPointWall1, centerPointWall2, radiusWall1, radiusWall2)))
            {
                // Точки пересечения сторон активного угла стены имеют приоритет над трапецием
                Shaper.GetIntersectionCornersWallsForDifferentWidths(out newCornerWall1, out newAdditionalCornerWall1,
                                                                     out newCornerWall2, out newAdditionalCornerWall2,
                                                                     checkPointWall1, checkCornerWall1, otherCornerWall1,
                                                                     checkPointWall2, checkCornerWall2, otherCornerWall2,
                                                                     widthWall1, widthWall2, bendWall1, bendWall2,
                                                                     centerPointWall1, centerPointWall2, radiusWall1, radiusWall2);
            }
            else if (Math.Abs(angle - Math.PI) <= 0.01)
            {
                // A nearly straight join gets here only with equal widths; with unequal widths it
                // took the branch above. That branch also takes sharper angles above π/2 +
                // asin(min/max) when CheckSidesWallsForDifferentWidths agrees. For example, widths
                // 10 and 20 give π/2 + π/6 = 2π/3.
                newCornerWall1 = checkCornerWall1;
                newCornerWall2 = checkCornerWall2;
            }
            else if ((angle < (ANGLE_LINE_JOIN) && (angle != 0 || (bendWall1 == 0 && bendWall2 == 0))) ||
                     !Shaper.IsIntersectionWallsSides(checkPointWall1, checkCornerWall1, otherCornerWall1,
                                                      checkPointWall2, checkCornerWall2, otherCornerWall2,
                                                      bendWall1, bendWall2,
                                                      centerPointWall1, centerPointWall2, radiusWall1, radiusWall2, angle))
            {
                // Нет явного пересечения сторон стен: прямо-флэт, параллель (зигзаг) или продление (дополнительная точка)
                if (angle > Math.PI)
                {
                    // Reached when the angle is below ANGLE_LINE_JOIN (zero only if both walls are
                    // straight) or IsIntersectionWallsSides finds no crossing. A reflex angle
                    // above π has no extra-point construction here and fails.
                    result = false;
                }
                else
                {
                    // Only the two side corners and the widths are passed, so bends play no part
                    // in this construction.
                    Shaper.GetIntersectionCornersWallsWithAdditionalPoints(out newCornerWall1, out newAdditionalCornerWall1,
                                                                           out newCornerWall2, out newAdditionalCornerWall2,
                                                                           checkCornerWall1, checkCornerWall2, widthWall1, widthWall2);
                }
            }
            else
            {
                // Как правило изгиб и (или) недостаточный угол - трапеция или угол-трапеция
                result = Shaper.GetIntersectionCornersWalls(out newCornerWall1, out newCornerWall2,
                                                            checkPointWall1, checkCornerWall1, otherCornerWall1,
                                                            checkPointWall2, checkCornerWall2, otherCornerWall2,
                                                            bendWall1, bendWall2,
                                                            centerPointWall1, centerPointWall2, radiusWall1, radiusWall2, angle);
            }
            // In the last branch this is whatever GetIntersectionCornersWalls returned.
            return result;
        }

        /// <summary>
        /// A wall shorter than it is wide. Null counts as not degenerate.
        /// </summary>
        private static bool IsDegenerateWall(MapViewWallElement wall)
        {
            return (wall != null) && (wall.Distance < wall.Width);
        }

        /// <summary>
        /// Sets strokes after a successful cut between first's side (1 at Start, 2 at End) and
        /// second's opposite side. First's corner is stroked only when either wall is not of type
        /// Wall, and second's corner is never stroked. If either wall is degenerate, both joined
        /// ends lose all their corner strokes.
        /// </summary>
        private static void ApplyJointStroke(MapViewWallElement first, JointType firstEnd, MapViewWallElement second, JointType secondEnd)
        {
            if (firstEnd == JointType.Start)
            {
                first.IsStrokedStartCorner1 = (first.Type != WallElementType.Wall) || (second.Type != WallElementType.Wall);
            }
            else if (firstEnd == JointType.End)
            {
                first.IsStrokedEndCorner2 = (first.Type != WallElementType.Wall) || (second.Type != WallElementType.Wall);
            }
            if (secondEnd == JointType.Start)
            {
                second.IsStrokedStartCorner2 = false;
            }
            else if (secondEnd == JointType.End)
            {
                second.IsStrokedEndCorner1 = false;
            }
            if (IsDegenerateWall(first) || IsDegenerateWall(second))
            {
                SetJointEndStrokedCaps(first, firstEnd, false);
                SetJointEndStrokedCaps(second, secondEnd, false);
            }
        }

        /// <summary>
        /// Sets both corner strokes at one end. A None end changes nothing.
        /// </summary>
        private static void SetJointEndStrokedCaps(MapViewWallElement wall, JointType jointType, bool isStroked)
        {
            switch (jointType)
            {
                case JointType.Start:
                    wall.IsStrokedStartCorner1 = isStroked;
                    wall.IsStrokedStartCorner2 = isStroked;
                    break;
                case JointType.End:
                    wall.IsStrokedEndCorner1 = isStroked;
                    wall.IsStrokedEndCorner2 = isStroked;
                    break;
            }
        }
        /// <summary>
        /// Returns each group member with positive Distance and its direction angle in degrees,
        /// sorted ascending. The direction points from the joined end into the wall, along the arc
        /// tangent when the wall is bent. The angle is Vector.AngleBetween from that vector to the
        /// x axis, shifted into [0, 360); for example, vector (0, 1) gives -90, stored as 270.
        /// </summary>
        private static List<(double angle, MapViewWallElement wall, JointType joint)> GetAngleJoints(Dictionary<MapViewWallElement,
                                                                                                                JointType> joints)
        {
            List<(double angle, MapViewWallElement wall, JointType joint)> result = new List<(double angle, MapViewWallElement wall, JointType joint)>();
            double angle;
            double bend;
            Vector vector;
            foreach (KeyValuePair<MapViewWallElement, JointType> joint in joints)
            {
                // A zero-length wall has no direction and is left out of the order.
                if (joint.Key.Distance > 0)
                {
                    bend = joint.Key.Bend;
                    // любой вектор со всеми возможными значениями bend (+Pi/-Pi)
                    bend = bend == Math.PI ? bend - 0.002 : bend == -Math.PI ? bend + 0.002 : bend;
                    switch (joint.Value)
                    {
                        case JointType.Start:
                            if (bend != 0)
                            {
                                // At Start the tangent uses the negated bend and at End the bend
                                // itself, matching GetParametersWallJoint.
                                vector = MathShape.TangentPoint(Shaper.GetCenterPointWallBend(joint.Key.StartPoint, joint.Key.EndPoint, bend),
                                                            -bend, joint.Key.StartPoint) - joint.Key.StartPoint;
                            }
                            else
                            {
                                vector = joint.Key.EndPoint - joint.Key.StartPoint;
                            }
                            break;
                        case JointType.End:
                            if (bend != 0)
                            {
                                vector = MathShape.TangentPoint(Shaper.GetCenterPointWallBend(joint.Key.StartPoint, joint.Key.EndPoint, bend),
                                                            bend, joint.Key.EndPoint) - joint.Key.EndPoint;
                            }
                            else
                            {
                                vector = joint.Key.StartPoint - joint.Key.EndPoint;
                            }
                            break;
                        default:
                            vector = new Vector();
                            break;
                    }
                    angle = Vector.AngleBetween(vector, new Vector(1, 0));

                    if (angle < 0)
                    {
                        angle += 360;
                    }
                    if (!result.Any(a => (a.wall == joint.Key) && (a.joint == joint.Value)))
                    {
                        result.Add((angle, joint.Key, joint.Value));
                    }
                }
            }

            // The ascending angle order decides which members SetWallsCorners and
            // HasUnboundedSideIntersection treat as neighbours.
            result.Sort((a, b) => a.angle.CompareTo(b.angle));
            return result;
        }
    }
}
