/*
 * Snaps walls and wall endpoints being moved on the map view onto auxiliary lines, which are the X
 * and Y coordinates of other walls' endpoints, and picks a joint target when a single endpoint is
 * dragged. Group moves, whole-wall moves and single-point drags each have an entry method. Each
 * one scans m_Elements and asks per-axis helpers whether a candidate coordinate lies within a
 * magnet tolerance, then shifts the ref point or offset when it does. Every successful snap
 * records its coordinate in the shared lists m_AuxiliaryVerticalLines and
 * m_AuxiliaryHorizontalLines, and later checks read those lists, so they carry state between calls
 * during one move. Joint maps from m_Joints keep a wall from snapping to endpoints attached to it,
 * and Shaper length checks against m_WallMinLength can veto a snap.
 */
using LorlaTo.Core.Predictive.Design;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace LorlaTo.Views.Controls
{
    public partial class MapViewWallTool : MapViewTool, IDisposable
    {
        #region CheckAuciliaryLines

        /// <summary>
        /// Collects the directions of the walls joined at the moving point and hands them, with
        /// both points and m_WallMinLength, to MathShape.EndPointRightLine, whose result is
        /// returned unchanged. When otherJoints is null or empty, the angle list stays empty and
        /// MathShape still receives a valid list.
        /// </summary>
        private Point GetEndPointRightLine(Point checkPoint, Point otherPoint, MapViewWallElement wall, Dictionary<MapViewWallElement, JointType> otherJoints)
        {
            double angle;
            List<double> angles = new List<double>();
            if (otherJoints != null && otherJoints.Count != 0)
            {
                foreach (KeyValuePair<MapViewWallElement, JointType> element in otherJoints)
                {
                    // The wall being edited can appear in the joint map of its own endpoint, and
                    // its own angle must not be offered as a constraint.
                    if (element.Key == wall)
                    {
                        continue;
                    }

                    // A neighbour joined by its start contributes its Angle property. A neighbour
                    // joined by its end gets its angle computed from its EndPoint toward its
                    // StartPoint. Any other joint type adds nothing.
                    switch (element.Value)
                    {
                        case JointType.Start:
                            angle = element.Key.Angle;
                            break;
                        case JointType.End:
                            angle = MathShape.AngleAxisX(element.Key.EndPoint, element.Key.StartPoint);
                            break;
                        default:
                            continue;
                    }
                    // Keeps an angle only if its remainder after division by π/2 is below 0.01,
                    // and only once. For example, π/2 leaves a remainder of 0 and is kept, while
                    // π/4 ≈ 0.785 leaves 0.785 and is skipped.
                    if ((angle % (Math.PI / 2)) < 0.01 && !angles.Contains(angle))
                    {
                        angles.Add(angle);
                    }
                }
            }
            return MathShape.EndPointRightLine(otherPoint, checkPoint, m_WallMinLength, angles);
        }

        /// <summary>
        /// Adjusts the group's drag offset so that an edge of the group bounds lines up with an
        /// endpoint of a wall outside the group, and returns true if any edge snapped. offset is
        /// updated in place and each snapped edge coordinate is appended to the auxiliary line
        /// lists, so the caller should apply the returned offset rather than the original one.
        /// </summary>
        private bool CheckAuciliaryLinesForGroupWalls(ref Vector offset, GroupSelectedConstructor groupSelectedConstructor, bool isChanging, double wallAuxiliaryLineMagnet)
        {
            Rect bounds = groupSelectedConstructor.Bounds;
            // Each edge flag has three states. null means the move type does not involve this
            // edge. false means the edge may still snap. true means it has snapped. Selecting or
            // moving the whole group enables all four edges, while a resize handle enables only
            // the edges it drags; MoveTopLeft, for example, enables left and top.
            bool? isAuxiliaryVerticalLeftLine = groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Select ||
                groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Move ||
                groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveLeft ||
                groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveTopLeft ||
                groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveBottomLeft ? (bool?)false : null;

            bool? isAuxiliaryVerticalRightLine;
            // With zero width the left and right edges are the same coordinate, so when the left
            // edge is already a candidate the right one is disabled and the snap is not tried
            // twice.
            if (isAuxiliaryVerticalLeftLine.HasValue && bounds.Width == 0)
            {
                isAuxiliaryVerticalRightLine = null;
            }
            else
            {
                isAuxiliaryVerticalRightLine = groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Select ||
                    groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Move ||
                    groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveRight ||
                    groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveTopRight ||
                    groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveBottomRight ? (bool?)false : null;
            }

            bool? isAuxiliaryHorizontalTopLine = groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Select ||
                groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Move ||
                groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveTop ||
                groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveTopLeft ||
                groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveTopRight ? (bool?)false : null;

            bool? isAuxiliaryHorizontalBottomLine;
            // Same reasoning as for zero width: a zero-height bounds would make top and bottom one
            // line, so bottom is dropped when top is already a candidate.
            if (isAuxiliaryHorizontalTopLine.HasValue && bounds.Height == 0)
            {
                isAuxiliaryHorizontalBottomLine = null;
            }
            else
            {
                isAuxiliaryHorizontalBottomLine = groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Select ||
                    groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Move ||
                    groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveBottom ||
                    groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveBottomLeft ||
                    groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.MoveBottomRight ? (bool?)false : null;
            }

            // These lists gather walls outside the selection that are joined to a selected wall. A
            // wall joined by its Start goes into the first list and one joined by its End into the
            // second. The loop below then ignores those joined endpoints as snap targets.
            List<MapViewWallElement> exceptionIsAuxiliaryVerticalLeftLineForWalls = new List<MapViewWallElement>();
            List<MapViewWallElement> exceptionIsAuxiliaryVerticalRightLineForWalls = new List<MapViewWallElement>();
            foreach (MapViewElement element in m_GroupSelectedElement.Elements)
            {
                if (element is MapViewWallElement wall)
                {
                    if (m_Joints.TryGetValueJoints(wall, JointType.Start, out Dictionary<MapViewWallElement, JointType> startJoints))
                    {
                        foreach (KeyValuePair<MapViewWallElement, JointType> item in startJoints)
                        {
                            // Only walls that are not themselves part of the selection matter,
                            // because selected walls move with the group and cannot serve as fixed
                            // references.
                            if (!m_GroupSelectedElement.Elements.Contains(item.Key))
                            {
                                switch (item.Value)
                                {
                                    case JointType.Start:
                                        exceptionIsAuxiliaryVerticalLeftLineForWalls.Add(item.Key);
                                        break;
                                    case JointType.End:
                                        exceptionIsAuxiliaryVerticalRightLineForWalls.Add(item.Key);
                                        break;
                                }
                            }
                        }
                    }
                    if (m_Joints.TryGetValueJoints(wall, JointType.End, out Dictionary<MapViewWallElement, JointType> endJoints))
                    {
                        foreach (KeyValuePair<MapViewWallElement, JointType> item in endJoints)
                        {
                            if (!m_GroupSelectedElement.Elements.Contains(item.Key))
                            {
                                switch (item.Value)
                                {
                                    case JointType.Start:
                                        exceptionIsAuxiliaryVerticalLeftLineForWalls.Add(item.Key);
                                        break;
                                    case JointType.End:
                                        exceptionIsAuxiliaryVerticalRightLineForWalls.Add(item.Key);
                                        break;
                                }
                            }
                        }
                    }
                }
            }

            // Scans every wall outside the group. The first wall found within range of an edge
            // fixes that edge, and later walls can only fix edges that are still false.
            foreach (MapViewElement element in m_Elements)
            {
                if (element is MapViewWallElement wall && !m_GroupSelectedElement.Elements.Contains(wall))
                {
                    // A wall joined to the group at both ends has no free endpoint left to align
                    // with, so it is skipped entirely.
                    if (exceptionIsAuxiliaryVerticalLeftLineForWalls.Contains(wall) && exceptionIsAuxiliaryVerticalRightLineForWalls.Contains(wall))
                    {
                        continue;
                    }

                    // Once the opposite edge has snapped, this edge's tolerance drops to zero. It
                    // can then only register an exact match and cannot pull the offset away from
                    // the snap already made.
                    bool isChanging1 = isChanging ||
                        (isAuxiliaryVerticalRightLine.HasValue && isAuxiliaryVerticalRightLine.Value);
                    if ((isAuxiliaryVerticalLeftLine.HasValue && !isAuxiliaryVerticalLeftLine.Value))
                    {
                        // The left edge is tested first against the wall's StartPoint.X, unless
                        // that end is joined to the group, and then against its EndPoint.X, unless
                        // that end is joined. The out value is the distance to add to the offset.
                        if ((!exceptionIsAuxiliaryVerticalLeftLineForWalls.Contains(wall) && CheckValueToAuxiliaryLineForGroupWalls(bounds.Left + offset.X,
                            wall.StartPoint.X, isChanging1, out double xLeft, wallAuxiliaryLineMagnet)) ||
                            (!exceptionIsAuxiliaryVerticalRightLineForWalls.Contains(wall) && CheckValueToAuxiliaryLineForGroupWalls(bounds.Left + offset.X,
                            wall.EndPoint.X, isChanging1, out xLeft, wallAuxiliaryLineMagnet)))
                        {
                            // Example: with bounds.Left 100, offset.X 2, magnet 5 and a wall start
                            // at X 104, the distance 104 − 102 = 2 is within range. offset.X
                            // becomes 4, and 104 is recorded as a vertical line.
                            offset.X += xLeft;
                            isAuxiliaryVerticalLeftLine = true;
                            m_AuxiliaryVerticalLines.Add(bounds.Left + offset.X);
                        }
                    }
                    bool isChanging2 = isChanging ||
                        (isAuxiliaryVerticalLeftLine.HasValue && isAuxiliaryVerticalLeftLine.Value);
                    if ((isAuxiliaryVerticalRightLine.HasValue && !isAuxiliaryVerticalRightLine.Value))
                    {
                        if ((!exceptionIsAuxiliaryVerticalLeftLineForWalls.Contains(wall) && CheckValueToAuxiliaryLineForGroupWalls(bounds.Right + offset.X,
                            wall.StartPoint.X, isChanging2, out double xRight, wallAuxiliaryLineMagnet)) ||
                            (!exceptionIsAuxiliaryVerticalRightLineForWalls.Contains(wall) && CheckValueToAuxiliaryLineForGroupWalls(bounds.Right + offset.X,
                            wall.EndPoint.X, isChanging2, out xRight, wallAuxiliaryLineMagnet)))
                        {
                            offset.X += xRight;
                            isAuxiliaryVerticalRightLine = true;
                            m_AuxiliaryVerticalLines.Add(bounds.Right + offset.X);
                        }
                    }

                    // The horizontal edges reuse the same Start and End exception lists, applied
                    // here to the wall's StartPoint.Y and EndPoint.Y.
                    bool isChanging3 = isChanging ||
                        (isAuxiliaryHorizontalBottomLine.HasValue && isAuxiliaryHorizontalBottomLine.Value);
                    if ((isAuxiliaryHorizontalTopLine.HasValue && !isAuxiliaryHorizontalTopLine.Value))
                    {
                        if ((!exceptionIsAuxiliaryVerticalLeftLineForWalls.Contains(wall) && CheckValueToAuxiliaryLineForGroupWalls(bounds.Top + offset.Y,
                            wall.StartPoint.Y, isChanging3, out double yTop, wallAuxiliaryLineMagnet)) ||
                            (!exceptionIsAuxiliaryVerticalRightLineForWalls.Contains(wall) && CheckValueToAuxiliaryLineForGroupWalls(bounds.Top + offset.Y,
                            wall.EndPoint.Y, isChanging3, out yTop, wallAuxiliaryLineMagnet)))
                        {
                            offset.Y += yTop;
                            isAuxiliaryHorizontalTopLine = true;
                            m_AuxiliaryHorizontalLines.Add(bounds.Top + offset.Y);
                        }
                    }
                    bool isChanging4 = isChanging ||
                        (isAuxiliaryHorizontalTopLine.HasValue && isAuxiliaryHorizontalTopLine.Value);
                    if ((isAuxiliaryHorizontalBottomLine.HasValue && !isAuxiliaryHorizontalBottomLine.Value))
                    {
                        if ((!exceptionIsAuxiliaryVerticalLeftLineForWalls.Contains(wall) && CheckValueToAuxiliaryLineForGroupWalls(bounds.Bottom + offset.Y,
                            wall.StartPoint.Y, isChanging4, out double yBottom, wallAuxiliaryLineMagnet)) ||
                            (!exceptionIsAuxiliaryVerticalRightLineForWalls.Contains(wall) && CheckValueToAuxiliaryLineForGroupWalls(bounds.Bottom + offset.Y,
                            wall.EndPoint.Y, isChanging4, out yBottom, wallAuxiliaryLineMagnet)))
                        {
                            offset.Y += yBottom;
                            isAuxiliaryHorizontalBottomLine = true;
                            m_AuxiliaryHorizontalLines.Add(bounds.Bottom + offset.Y);
                        }
                    }

                    // Stops scanning once every edge is either not involved (null) or already
                    // snapped (true), because nothing further could change the offset.
                    if ((!isAuxiliaryVerticalLeftLine.HasValue || isAuxiliaryVerticalLeftLine.Value) &&
                        (!isAuxiliaryVerticalRightLine.HasValue || isAuxiliaryVerticalRightLine.Value) &&
                        (!isAuxiliaryHorizontalTopLine.HasValue || isAuxiliaryHorizontalTopLine.Value) &&
                        (!isAuxiliaryHorizontalBottomLine.HasValue || isAuxiliaryHorizontalBottomLine.Value))
                    {
                        break;
                    }
                }
            }

            // True when at least one edge snapped. Edges that were never involved do not count.
            return (isAuxiliaryVerticalLeftLine.HasValue && isAuxiliaryVerticalLeftLine.Value) ||
                (isAuxiliaryVerticalRightLine.HasValue && isAuxiliaryVerticalRightLine.Value) ||
                (isAuxiliaryHorizontalTopLine.HasValue && isAuxiliaryHorizontalTopLine.Value) ||
                (isAuxiliaryHorizontalBottomLine.HasValue && isAuxiliaryHorizontalBottomLine.Value);
        }

        /// <summary>
        /// Returns true and sets offset to checkValueX − mainValueX when the two values differ by
        /// no more than the tolerance after rounding to three decimals. Example: main 102, check
        /// 104, magnet 5 gives offset 2 and true. With isChanging set, the tolerance is 0, so only
        /// a rounded difference of exactly 0 passes and the offset is then near zero.
        /// </summary>
        private bool CheckValueToAuxiliaryLineForGroupWalls(double mainValueX, double checkValueX, bool isChanging, out double offset, double wallAuxiliaryLineMagnet)
        {
            bool isCheck = false;
            offset = 0;
            // Rounding to three decimals absorbs floating-point noise, which matters most when the
            // tolerance is zero.
            if (Math.Round(Math.Abs(checkValueX - mainValueX), 3) <= (isChanging ? 0 : wallAuxiliaryLineMagnet))
            {
                offset += checkValueX - mainValueX;
                isCheck = true;
            }

            return isCheck;
        }

        /// <summary>
        /// Translates a whole wall, given by begin and end, so that one endpoint lines up with
        /// other walls' endpoint coordinates on each axis, and returns true if any axis is aligned.
        /// Both points are always moved by the same offset, so the wall keeps its length and
        /// direction.
        /// </summary>
        private bool CheckAuciliaryLinesForWall(ref Point begin, ref Point end, MapViewWallElement wall, bool isChanging, double wallAuxiliaryLineMagnet)
        {
            // Coordinates already in the auxiliary lists count as aligned from the start, so state
            // left by earlier checks in the same move stops those axes from snapping again.
            // Despite its name, isAuxiliaryVerticalLeftLine tracks end.X, and the horizontal pair
            // tracks begin.Y and end.Y.
            bool isAuxiliaryVerticalLine = m_AuxiliaryVerticalLines.Contains(begin.X);
            bool isAuxiliaryVerticalLeftLine = m_AuxiliaryVerticalLines.Contains(end.X);

            bool isAuxiliaryHorizontalTopLine = m_AuxiliaryHorizontalLines.Contains(begin.Y);
            bool isAuxiliaryHorizontalBottomLine = m_AuxiliaryHorizontalLines.Contains(end.Y);

            JointType jointType;
            // Either map may be null when that endpoint has no joints, so every lookup below
            // checks for null first.
            Dictionary<MapViewWallElement, JointType> beginJoints = m_Joints.GetValueJoints(wall, JointType.Start);
            Dictionary<MapViewWallElement, JointType> endJoints = m_Joints.GetValueJoints(wall, JointType.End);
            foreach (MapViewElement element in m_Elements)
            {
                if (element is MapViewWallElement wallNoCheckJoints && wallNoCheckJoints != wall)
                {
                    // A wall joined to both endpoints of this wall offers no free endpoint to
                    // align with.
                    if ((beginJoints != null && endJoints != null) &&
                        (beginJoints.ContainsKey(wallNoCheckJoints) && endJoints.ContainsKey(wallNoCheckJoints)))
                    {
                        continue;
                    }
                    // jointType says which end of the other wall is attached to this wall, looking
                    // first in the begin map and then in the end map. It is None when the walls
                    // are not joined.
                    if (beginJoints == null || !beginJoints.TryGetValue(wallNoCheckJoints, out jointType))
                    {
                        if (endJoints == null || !endJoints.TryGetValue(wallNoCheckJoints, out jointType))
                        {
                            jointType = JointType.None;
                        }
                    }
                    if (!isAuxiliaryVerticalLine)
                    {
                        // For an unjoined wall both of its endpoints are candidates. For a wall
                        // joined by its Start only its EndPoint is tried, and for one joined by
                        // its End only its StartPoint, because the joined end sits on this wall.
                        switch (jointType)
                        {
                            case JointType.None:
                                isAuxiliaryVerticalLine = CheckValueToAuxiliaryVerticalLineForWall(ref begin, ref end, beginJoints, endJoints,
                                    wallNoCheckJoints.StartPoint.X, isChanging | isAuxiliaryVerticalLeftLine, wallAuxiliaryLineMagnet) ||
                                    CheckValueToAuxiliaryVerticalLineForWall(ref begin, ref end, beginJoints, endJoints,
                                    wallNoCheckJoints.EndPoint.X, isChanging | isAuxiliaryVerticalLeftLine, wallAuxiliaryLineMagnet);
                                break;
                            case JointType.Start:
                                isAuxiliaryVerticalLine = CheckValueToAuxiliaryVerticalLineForWall(ref begin, ref end, beginJoints, endJoints,
                                    wallNoCheckJoints.EndPoint.X, isChanging | isAuxiliaryVerticalLeftLine, wallAuxiliaryLineMagnet);
                                break;
                            case JointType.End:
                                isAuxiliaryVerticalLine = CheckValueToAuxiliaryVerticalLineForWall(ref begin, ref end, beginJoints, endJoints,
                                    wallNoCheckJoints.StartPoint.X, isChanging | isAuxiliaryVerticalLeftLine, wallAuxiliaryLineMagnet);
                                break;
                        }
                    }
                    // When begin.X and end.X already match after rounding, the wall is vertical
                    // and aligning begin has aligned end as well, so the end check is skipped.
                    if (!isAuxiliaryVerticalLeftLine && Math.Round(begin.X, 3) != Math.Round(end.X, 3))
                    {
                        switch (jointType)
                        {
                            case JointType.None:
                                // Passing end and begin swapped, with their joint maps swapped
                                // too, lets the same helper snap the end point while still moving
                                // begin by the same amount.
                                isAuxiliaryVerticalLeftLine = CheckValueToAuxiliaryVerticalLineForWall(ref end, ref begin, endJoints, beginJoints,
                                    wallNoCheckJoints.StartPoint.X, isChanging | isAuxiliaryVerticalLine, wallAuxiliaryLineMagnet) ||
                                    CheckValueToAuxiliaryVerticalLineForWall(ref end, ref begin, endJoints, beginJoints,
                                    wallNoCheckJoints.EndPoint.X, isChanging | isAuxiliaryVerticalLine, wallAuxiliaryLineMagnet);
                                break;
                            case JointType.Start:
                                isAuxiliaryVerticalLeftLine = CheckValueToAuxiliaryVerticalLineForWall(ref end, ref begin, endJoints, beginJoints,
                                    wallNoCheckJoints.EndPoint.X, isChanging | isAuxiliaryVerticalLine, wallAuxiliaryLineMagnet);
                                break;
                            case JointType.End:
                                isAuxiliaryVerticalLeftLine = CheckValueToAuxiliaryVerticalLineForWall(ref end, ref begin, endJoints, beginJoints,
                                    wallNoCheckJoints.StartPoint.X, isChanging | isAuxiliaryVerticalLine, wallAuxiliaryLineMagnet);
                                break;
                        }
                    }
                    // The horizontal checks follow the same pattern on Y, with the tolerance
                    // dropping to zero once the opposite endpoint has already aligned.
                    if (!isAuxiliaryHorizontalTopLine)
                    {
                        switch (jointType)
                        {
                            case JointType.None:
                                isAuxiliaryHorizontalTopLine = CheckValueToAuxiliaryHorizontalLineForWall(ref begin, ref end, beginJoints, endJoints,
                                    wallNoCheckJoints.StartPoint.Y, isChanging | isAuxiliaryHorizontalBottomLine, wallAuxiliaryLineMagnet) ||
                                    CheckValueToAuxiliaryHorizontalLineForWall(ref begin, ref end, beginJoints, endJoints,
                                    wallNoCheckJoints.EndPoint.Y, isChanging | isAuxiliaryHorizontalBottomLine, wallAuxiliaryLineMagnet);
                                break;
                            case JointType.Start:
                                isAuxiliaryHorizontalTopLine = CheckValueToAuxiliaryHorizontalLineForWall(ref begin, ref end, beginJoints, endJoints,
                                    wallNoCheckJoints.EndPoint.Y, isChanging | isAuxiliaryHorizontalBottomLine, wallAuxiliaryLineMagnet);
                                break;
                            case JointType.End:
                                isAuxiliaryHorizontalTopLine = CheckValueToAuxiliaryHorizontalLineForWall(ref begin, ref end, beginJoints, endJoints,
                                    wallNoCheckJoints.StartPoint.Y, isChanging | isAuxiliaryHorizontalBottomLine, wallAuxiliaryLineMagnet);
                                break;
                        }
                    }
                    if (!isAuxiliaryHorizontalBottomLine && Math.Round(begin.Y, 3) != Math.Round(end.Y, 3))
                    {
                        switch (jointType)
                        {
                            case JointType.None:
                                isAuxiliaryHorizontalBottomLine = CheckValueToAuxiliaryHorizontalLineForWall(ref end, ref begin, endJoints, beginJoints,
                                    wallNoCheckJoints.StartPoint.Y, isChanging | isAuxiliaryHorizontalTopLine, wallAuxiliaryLineMagnet) ||
                                    CheckValueToAuxiliaryHorizontalLineForWall(ref end, ref begin, endJoints, beginJoints,
                                    wallNoCheckJoints.EndPoint.Y, isChanging | isAuxiliaryHorizontalTopLine, wallAuxiliaryLineMagnet);
                                break;
                            case JointType.Start:
                                isAuxiliaryHorizontalBottomLine = CheckValueToAuxiliaryHorizontalLineForWall(ref end, ref begin, endJoints, beginJoints,
                                    wallNoCheckJoints.EndPoint.Y, isChanging | isAuxiliaryHorizontalTopLine, wallAuxiliaryLineMagnet);
                                break;
                            case JointType.End:
                                isAuxiliaryHorizontalBottomLine = CheckValueToAuxiliaryHorizontalLineForWall(ref end, ref begin, endJoints, beginJoints,
                                    wallNoCheckJoints.StartPoint.Y, isChanging | isAuxiliaryHorizontalTopLine, wallAuxiliaryLineMagnet);
                                break;
                        }
                    }
                    // Stops once both axes are settled. An axis counts as settled when both
                    // endpoints aligned, or when one aligned and the wall is parallel to that
                    // axis.
                    if ((isAuxiliaryVerticalLine && (isAuxiliaryVerticalLeftLine || Math.Round(begin.X, 3) == Math.Round(end.X, 3))) &&
                        isAuxiliaryHorizontalTopLine && (isAuxiliaryHorizontalBottomLine || Math.Round(begin.Y, 3) == Math.Round(end.Y, 3)))
                    {
                        break;
                    }
                }
            }
            // True when any of the four endpoint-axis flags is set, including flags that were
            // already set on entry from the existing auxiliary lines.
            return isAuxiliaryVerticalLine || isAuxiliaryVerticalLeftLine || isAuxiliaryHorizontalTopLine || isAuxiliaryHorizontalBottomLine;
        }

        /// <summary>
        /// Moves checkPoint and otherPoint together horizontally so that checkPoint.X equals
        /// checkValueX, when the gap is within tolerance. Both shifted endpoints must pass
        /// Shaper.CheckLengthWallJoints against their joint maps, the selected group elements and
        /// m_WallMinLength. Example: checkPoint.X 48, checkValueX 50, magnet 5 shifts both points
        /// by +2 and records a vertical line at 50.
        /// </summary>
        private bool CheckValueToAuxiliaryVerticalLineForWall(ref Point checkPoint, ref Point otherPoint, Dictionary<MapViewWallElement, JointType> checkWallJoints,
            Dictionary<MapViewWallElement, JointType> otherWallJoints, double checkValueX, bool isChanging, double wallAuxiliaryLineMagnet)
        {
            bool isCheck = false;
            Vector offset = new Vector();
            // isChanging makes the tolerance zero, so the points move only when they are already
            // aligned after rounding.
            if (Math.Round(Math.Abs(checkPoint.X - checkValueX), 3) <= (isChanging ? 0 : wallAuxiliaryLineMagnet))
            {
                offset.X = checkValueX - checkPoint.X;
                // The length test runs for both endpoints, because the translation moves each of
                // them and either could bring a joined wall below the minimum length.
                if (Shaper.CheckLengthWallJoints(checkPoint + offset, checkWallJoints, m_GroupSelectedElement.Elements.ToList(), m_WallMinLength) &&
                    Shaper.CheckLengthWallJoints(otherPoint + offset, otherWallJoints, m_GroupSelectedElement.Elements.ToList(), m_WallMinLength))
                {
                    // The coordinate is added only once, since CheckAuciliaryLinesForWall uses
                    // Contains on this list to decide which endpoints count as already aligned.
                    if (!m_AuxiliaryVerticalLines.Contains((checkPoint + offset).X))
                    {
                        m_AuxiliaryVerticalLines.Add((checkPoint + offset).X);
                    }
                    // Both points receive the same offset, which keeps the wall's shape. On
                    // rejection neither ref point is touched.
                    checkPoint += offset;
                    otherPoint += offset;
                    isCheck = true;
                }
            }

            return isCheck;
        }

        /// <summary>
        /// Horizontal counterpart of the vertical helper. It shifts both points by checkValueY −
        /// checkPoint.Y, subject to the same length checks, and records the Y value in
        /// m_AuxiliaryHorizontalLines only once.
        /// </summary>
        private bool CheckValueToAuxiliaryHorizontalLineForWall(ref Point checkPoint, ref Point otherPoint, Dictionary<MapViewWallElement, JointType> checkWallJoints,
            Dictionary<MapViewWallElement, JointType> otherWallJoints, double checkValueY, bool isChanging, double wallAuxiliaryLineMagnet)
        {
            bool isCheck = false;
            Vector offset = new Vector();
            if (Math.Round(Math.Abs(checkPoint.Y - checkValueY), 3) <= (isChanging ? 0 : wallAuxiliaryLineMagnet))
            {
                offset.Y = checkValueY - checkPoint.Y;
                if (Shaper.CheckLengthWallJoints(checkPoint + offset, checkWallJoints, m_GroupSelectedElement.Elements.ToList(), m_WallMinLength) &&
                    Shaper.CheckLengthWallJoints(otherPoint + offset, otherWallJoints, m_GroupSelectedElement.Elements.ToList(), m_WallMinLength))
                {
                    if (!m_AuxiliaryHorizontalLines.Contains((checkPoint + offset).Y))
                    {
                        m_AuxiliaryHorizontalLines.Add((checkPoint + offset).Y);
                    }
                    checkPoint += offset;
                    otherPoint += offset;
                    isCheck = true;
                }
            }

            return isCheck;
        }

        /// <summary>
        /// Snaps a single dragged endpoint while the wall's other end stays fixed, and returns true
        /// if either axis aligned. It first tries the fixed end's own X and Y, which would make the
        /// wall vertical or horizontal, and then the endpoints of every other wall. wall is
        /// excluded, and the parameter isChangingOld switches the helpers to record-only mode.
        /// </summary>
        private bool CheckAuciliaryLinesForPoint(ref Point checkPoint, Point otherPoint, MapViewWallElement wall, Dictionary<MapViewWallElement, JointType> checkWallJoints, bool isStraight, bool isChangingOld, double wallAuxiliaryLineMagnet)
        {
            bool isVerticalLine = false;
            bool isHorizontalLine = false;

            // Aligning with otherPoint comes first, so axis-parallel placement wins over matches
            // with other walls.
            isVerticalLine = CheckValueToAuxiliaryVerticalLineForPoint(ref checkPoint, otherPoint, checkWallJoints, isStraight, isChangingOld, otherPoint.X, wallAuxiliaryLineMagnet);
            isHorizontalLine = CheckValueToAuxiliaryHorizontalLineForPoint(ref checkPoint, otherPoint, checkWallJoints, isStraight, isChangingOld, otherPoint.Y, wallAuxiliaryLineMagnet);
            foreach (MapViewElement element in m_Elements)
            {
                if (element is MapViewWallElement wallTest && wallTest != wall)
                {
                    if (!isVerticalLine)
                    {
                        // A wall joined to the dragged point by its Start moves with that point,
                        // so its StartPoint.X is not a fixed target. The same holds for a wall
                        // joined by its End and its EndPoint.X in the next check.
                        if (checkWallJoints == null || !checkWallJoints.TryGetValue(wallTest, out JointType typeJoint) || typeJoint != JointType.Start)
                        {
                            isVerticalLine = CheckValueToAuxiliaryVerticalLineForPoint(ref checkPoint, otherPoint, checkWallJoints, isStraight,
                                isChangingOld, wallTest.StartPoint.X, wallAuxiliaryLineMagnet);
                        }
                        if (!isVerticalLine)
                        {
                            if (checkWallJoints == null || !checkWallJoints.TryGetValue(wallTest, out typeJoint) || typeJoint != JointType.End)
                            {
                                isVerticalLine = CheckValueToAuxiliaryVerticalLineForPoint(ref checkPoint, otherPoint, checkWallJoints, isStraight,
                                isChangingOld, wallTest.EndPoint.X, wallAuxiliaryLineMagnet);
                            }
                        }
                    }
                    if (!isHorizontalLine)
                    {
                        if (checkWallJoints == null || !checkWallJoints.TryGetValue(wallTest, out JointType typeJoint) || typeJoint != JointType.Start)
                        {
                            isHorizontalLine = CheckValueToAuxiliaryHorizontalLineForPoint(ref checkPoint, otherPoint, checkWallJoints, isStraight,
                                isChangingOld, wallTest.StartPoint.Y, wallAuxiliaryLineMagnet);
                        }
                        if (!isHorizontalLine)
                        {
                            if (checkWallJoints == null || !checkWallJoints.TryGetValue(wallTest, out typeJoint) || typeJoint != JointType.End)
                            {
                                isHorizontalLine = CheckValueToAuxiliaryHorizontalLineForPoint(ref checkPoint, otherPoint, checkWallJoints, isStraight,
                                isChangingOld, wallTest.EndPoint.Y, wallAuxiliaryLineMagnet);
                            }
                        }
                    }
                    // The scan ends as soon as both axes have snapped. Otherwise it continues
                    // until every wall has been tried.
                    if (isVerticalLine && isHorizontalLine)
                    {
                        break;
                    }
                }
            }
            return isVerticalLine || isHorizontalLine;
        }

        /// <summary>
        /// Snaps a free point, one not attached to any wall, to the nearest endpoint coordinates on
        /// each axis. Every wall in m_Elements is a candidate, and on each axis the first wall
        /// within the magnet wins. Unlike the other checks, the comparison is not rounded, there is
        /// no length validation, and the point may end up with X and Y taken from different walls.
        /// </summary>
        private bool CheckAuciliaryLinesForPoint(ref Point checkPoint, double wallAuxiliaryLineMagnet)
        {
            bool isHorizontalLine = false;
            bool isVerticalLine = false;
            foreach (MapViewElement element in m_Elements)
            {
                if (element is MapViewWallElement wall)
                {
                    if (!isVerticalLine)
                    {
                        // StartPoint is tried before EndPoint on each axis. A match records the
                        // wall's coordinate as the line, then moves the point onto it.
                        if (Math.Abs(checkPoint.X - wall.StartPoint.X) <= wallAuxiliaryLineMagnet)
                        {
                            m_AuxiliaryVerticalLines.Add(wall.StartPoint.X);
                            checkPoint.X = wall.StartPoint.X;
                            isVerticalLine = true;
                        }
                        if (!isVerticalLine)
                        {
                            if (Math.Abs(checkPoint.X - wall.EndPoint.X) <= wallAuxiliaryLineMagnet)
                            {
                                m_AuxiliaryVerticalLines.Add(wall.EndPoint.X);
                                checkPoint.X = wall.EndPoint.X;
                                isVerticalLine = true;
                            }
                        }
                    }
                    if (!isHorizontalLine)
                    {
                        if (Math.Abs(checkPoint.Y - wall.StartPoint.Y) <= wallAuxiliaryLineMagnet)
                        {
                            m_AuxiliaryHorizontalLines.Add(wall.StartPoint.Y);
                            checkPoint.Y = wall.StartPoint.Y;
                            isHorizontalLine = true;
                        }
                        if (!isHorizontalLine)
                        {
                            if (Math.Abs(checkPoint.Y - wall.EndPoint.Y) <= wallAuxiliaryLineMagnet)
                            {
                                m_AuxiliaryHorizontalLines.Add(wall.EndPoint.Y);
                                checkPoint.Y = wall.EndPoint.Y;
                                isHorizontalLine = true;
                            }
                        }
                    }
                    // Stops once both coordinates are fixed, since later walls could not change
                    // anything.
                    if (isVerticalLine && isHorizontalLine)
                    {
                        break;
                    }
                }
            }
            return isVerticalLine || isHorizontalLine;
        }

        /// <summary>
        /// Tests one candidate X for a dragged endpoint. With isChangingOld set, it only records
        /// checkPoint.X as a line when the point is within a fixed 0.5 of the candidate, and leaves
        /// the point in place. Otherwise it moves the point within the magnet, as long as
        /// Shaper.CheckLengthWall accepts the resulting wall against the joints, the group elements
        /// and m_WallMinLength.
        /// </summary>
        private bool CheckValueToAuxiliaryVerticalLineForPoint(ref Point checkPoint, Point otherPoint, Dictionary<MapViewWallElement, JointType> checkWallJoints,
            bool isStraight, bool isChangingOld, double checkValueX, double wallAuxiliaryLineMagnet)
        {
            bool isCheck = false;
            if (isChangingOld)
            {
                if (Math.Abs(checkPoint.X - checkValueX) <= 0.5)
                {
                    m_AuxiliaryVerticalLines.Add(checkPoint.X);
                    isCheck = true;
                }
            }
            else
            {
                if (Math.Abs(checkPoint.X - checkValueX) <= wallAuxiliaryLineMagnet)
                {
                    // In free mode, or when the point is already on the candidate X after
                    // rounding, only X changes. In straight mode with a mismatch, changing X alone
                    // would bend the wall off its locked direction, so the other branch slides the
                    // point along the wall instead.
                    if (!isStraight || Math.Round(checkPoint.X, 3) == Math.Round(checkValueX, 3))
                    {
                        Point newPoint = new Point(checkValueX, checkPoint.Y);
                        if (Shaper.CheckLengthWall(newPoint, otherPoint, checkWallJoints, m_GroupSelectedElement.Elements.ToList(), m_WallMinLength))
                        {
                            m_AuxiliaryVerticalLines.Add(checkValueX);
                            checkPoint.X = checkValueX;
                            isCheck = true;
                        }
                    }
                    else
                    {
                        // The point moves along the line through otherPoint and checkPoint to
                        // where it meets the vertical x = checkValueX, given by two points on it.
                        // Example: otherPoint (0,0), checkPoint (98,49), checkValueX 100 gives
                        // (100,50), which lies about 2.24 away and passes with a magnet of 5.
                        Point newPoint = MathShape.IntersectionTwoLine(otherPoint, checkPoint, new Point(checkValueX, 0), new Point(checkValueX, 1));
                        if (MathShape.LengthLine(checkPoint, newPoint) <= wallAuxiliaryLineMagnet)
                        {
                            // When a horizontal line has already been recorded, the slid point
                            // must keep the Y of the first one. Otherwise the slide would break
                            // the horizontal snap made earlier.
                            if (m_AuxiliaryHorizontalLines.Count == 0 || Math.Round(newPoint.Y, 3) == Math.Round(m_AuxiliaryHorizontalLines.First(), 3))
                            {
                                if (Shaper.CheckLengthWall(newPoint, otherPoint, checkWallJoints, m_GroupSelectedElement.Elements.ToList(), m_WallMinLength))
                                {
                                    m_AuxiliaryVerticalLines.Add(newPoint.X);
                                    checkPoint = newPoint;
                                    isCheck = true;
                                }
                            }
                        }
                    }
                }
            }

            return isCheck;
        }

        /// <summary>
        /// Horizontal counterpart of the vertical point helper. It works on Y, slides along the
        /// wall to meet y = checkValueY in straight mode, and there requires the new X to match the
        /// first recorded vertical line, if there is one.
        /// </summary>
        private bool CheckValueToAuxiliaryHorizontalLineForPoint(ref Point checkPoint, Point otherPoint, Dictionary<MapViewWallElement, JointType> checkWallJoints,
            bool isStraight, bool isChangingOld, double checkValueY, double wallAuxiliaryLineMagnet)
        {
            bool isCheck = false;
            if (isChangingOld)
            {
                if (Math.Abs(checkPoint.Y - checkValueY) <= 0.5)
                {
                    m_AuxiliaryHorizontalLines.Add(checkPoint.Y);
                    isCheck = true;
                }
            }
            else
            {
                if (Math.Abs(checkPoint.Y - checkValueY) <= wallAuxiliaryLineMagnet)
                {
                    if (!isStraight || Math.Round(checkPoint.Y, 3) == Math.Round(checkValueY, 3))
                    {
                        Point newPoint = new Point(checkPoint.X, checkValueY);
                        if (Shaper.CheckLengthWall(newPoint, otherPoint, checkWallJoints, m_GroupSelectedElement.Elements.ToList(), m_WallMinLength))
                        {
                            m_AuxiliaryHorizontalLines.Add(checkValueY);
                            checkPoint.Y = checkValueY;
                            isCheck = true;
                        }
                    }
                    else
                    {
                        Point newPoint = MathShape.IntersectionTwoLine(otherPoint, checkPoint, new Point(0, checkValueY), new Point(1, checkValueY));
                        if (MathShape.LengthLine(checkPoint, newPoint) <= wallAuxiliaryLineMagnet)
                        {
                            if (m_AuxiliaryVerticalLines.Count == 0 || Math.Round(newPoint.X, 3) == Math.Round(m_AuxiliaryVerticalLines.First(), 3))
                            {
                                if (Shaper.CheckLengthWall(newPoint, otherPoint, checkWallJoints, m_GroupSelectedElement.Elements.ToList(), m_WallMinLength))
                                {
                                    m_AuxiliaryHorizontalLines.Add(newPoint.Y);
                                    checkPoint = newPoint;
                                    isCheck = true;
                                }
                            }
                        }
                    }
                }
            }

            return isCheck;
        }

        #endregion
        /// <summary>
        /// Looks for another wall endpoint that the dragged point should join, and returns a
        /// PreviewWallJoint naming that wall, which of its ends, and selectWall. It returns null
        /// when none qualifies. The first match in m_Elements order wins, and a wall's start is
        /// tried before its end.
        /// </summary>
        private PreviewWallJoint GetPreviewWallJointForDraggingOnePoint(Point targetCheckPoint, Point originOtherPoint, MapViewWallElement selectWall, 
            Dictionary<MapViewWallElement, JointType> checkWallJoints, Dictionary<MapViewWallElement, JointType> otherWallJoints, PreviewWallJoint otherPreviewWallJoint)
        {
            PreviewWallJoint target = null;
            foreach (MapViewElement element in m_Elements)
            {
                // Only Normal, Window and Door walls can take a joint, and the selected wall never
                // joins itself.
                if (element is MapViewWallElement wall && wall != selectWall &&
                    (wall.Type == WallElementType.Normal || wall.Type == WallElementType.Window || wall.Type == WallElementType.Door))
                {
                    // A candidate end must be within its magnet of the target, must not already be
                    // joined to selectWall at that end, and must leave the wall from
                    // originOtherPoint to it long enough according to Shaper.CheckLengthWall.
                    if (wall.ContainsStartPointMagnet(targetCheckPoint) && !m_Joints.ContainsJoints(wall, JointType.Start, selectWall) &&
                        Shaper.CheckLengthWall(wall.StartPoint, originOtherPoint, checkWallJoints, m_GroupSelectedElement.Elements.ToList(), m_WallMinLength))
                    {
                        // The first two clauses hold when straight drawing is off: either the
                        // straight-without-Shift setting is on and Shift inverts it, or the
                        // setting is off and Shift is not held. In straight mode the join is
                        // accepted only when MathShape.CheckingStraightWall accepts the angle from
                        // the candidate end to originOtherPoint.
                        if ((m_IsDrawStraightWallWithoutShift && m_PressedModifierKeys.Contains(ModifierKeys.Shift)) ||
                            (!m_IsDrawStraightWallWithoutShift && !m_PressedModifierKeys.Contains(ModifierKeys.Shift)) ||
                            MathShape.CheckingStraightWall(MathShape.AngleAxisX(wall.StartPoint, originOtherPoint)))
                        {
                            target = new PreviewWallJoint(wall, JointType.Start, selectWall);
                            break;
                        }
                    }

                    // The end is checked with the same rules as the start. It is reached only when
                    // the start did not match, because a start match breaks out of the loop.
                    if (wall.ContainsEndPointMagnet(targetCheckPoint) && !m_Joints.ContainsJoints(wall, JointType.End, selectWall) && 
                        Shaper.CheckLengthWall(wall.EndPoint, originOtherPoint, checkWallJoints, m_GroupSelectedElement.Elements.ToList(), m_WallMinLength))
                    {
                        if ((m_IsDrawStraightWallWithoutShift && m_PressedModifierKeys.Contains(ModifierKeys.Shift)) ||
                            (!m_IsDrawStraightWallWithoutShift && !m_PressedModifierKeys.Contains(ModifierKeys.Shift)) ||
                            MathShape.CheckingStraightWall(MathShape.AngleAxisX(wall.EndPoint, originOtherPoint)))
                        {
                            target = new PreviewWallJoint(wall, JointType.End, selectWall);
                            break;
                        }
                    }
                }
            }
            return target;
        }
    }
}
