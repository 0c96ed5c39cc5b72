/*
 * Snaps walls to neighbouring walls and finds overlaps while walls are resized through a group
 * selection, dragged by one endpoint, or checked as a whole segment. During a group resize,
 * CheckMagnetWallSidesWhenResize decides which entries of a side array may still snap.
 * CheckMagnetWallSides then builds the wall's four sides for an axis angle and hands both arrays
 * to GetOffsetMagnetSides, which takes the shortest side-to-side offset from
 * GetOffsetMagnetTwoSide and, when the flags allow, marks that side as snapped.
 * DragContinueLocationPointWallElement runs a fixed chain for a dragged endpoint: clip and
 * validate, joint preview, straight-wall, insertion, axis or magnet snap, auxiliary lines and
 * bent-wall overlap, and then it writes the point and refreshes joints. The recursive
 * CheckOverlapping helpers pull a point or segment onto collinear walls, and their wrappers
 * publish the hits by replacing m_OverlappingWallElements, which SnapAxisToEndpoints instead
 * clears and refills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using MathShape = LorlaTo.Controls.MathShape;

namespace LorlaTo.Controls.Planning
{
    /// <summary>
    /// MapViewWallTool.
    /// </summary>
    public partial class MapViewWallTool : MapViewTool, IDisposable
    {
        /// <summary>
        /// CheckMagnetWallSidesWhenResize.
        /// </summary>
        /// <param name="sidesCheckWall">sidesCheckWall.</param>
        /// <param name="wallConstructor">wallConstructor.</param>
        /// <param name="groupConstructor">groupConstructor.</param>
        private void CheckMagnetWallSidesWhenResize((Point, Point, bool?)[] sidesCheckWall, WallConstructor wallConstructor, GroupSelectedConstructor groupConstructor)
        {
            // Only resize handles reach the pruning below; for Select, Move and None the side
            // flags are left exactly as the caller passed them.
            if ((groupConstructor.Type != GroupSelectedConstructor.MoveType.Select) && (groupConstructor.Type != GroupSelectedConstructor.MoveType.Move)
                && (groupConstructor.Type != GroupSelectedConstructor.MoveType.None))
            {
                bool inContainerBegin, inContainerEnd;
                // Holds the indexes of sidesCheckWall that stay eligible; every index missing here
                // has its flag cleared at the end, so an empty list disables all sides.
                List<int> sidesChecks = new List<int>(4);

                // Edge pruning runs only with Shift up and when the rounded angle between the wall
                // and the X axis, taken modulo 90, is below 0.1; a wall along the X axis gives 0
                // and one at a right angle gives ±90, both leaving 0 after % 90. Otherwise
                // sidesChecks stays empty and every side is cleared.
                if (!m_PressedModifierKeys.Contains(ModifierKeys.Shift) &&
                    (Math.Round(Vector.AngleBetween(wallConstructor.End - wallConstructor.Begin, new Vector(1, 0))) % 90) < 0.1)
                {
                    // The flags are reset before each switch, so a handle that matches no case
                    // there (MoveLeft in this first switch, for example) adds nothing.
                    inContainerBegin = false;
                    inContainerEnd = false;
                    switch (groupConstructor.Type)
                    {
                        case GroupSelectedConstructor.MoveType.MoveTop:
                        case GroupSelectedConstructor.MoveType.MoveTopLeft:
                        case GroupSelectedConstructor.MoveType.MoveTopRight:
                            // A wall end counts only when it lies on the top edge of the group
                            // rectangle, and only top handles test that edge; bottom handles test
                            // the bottom edge instead.
                            inContainerBegin = MathShape.IsContainsLinePoint(groupConstructor.TopLeft, groupConstructor.TopRight, wallConstructor.Begin);
                            inContainerEnd = MathShape.IsContainsLinePoint(groupConstructor.TopLeft, groupConstructor.TopRight, wallConstructor.End);
                            break;
                        case GroupSelectedConstructor.MoveType.MoveBottom:
                        case GroupSelectedConstructor.MoveType.MoveBottomLeft:
                        case GroupSelectedConstructor.MoveType.MoveBottomRight:
                            inContainerBegin = MathShape.IsContainsLinePoint(groupConstructor.BottomLeft, groupConstructor.BottomRight, wallConstructor.Begin);
                            inContainerEnd = MathShape.IsContainsLinePoint(groupConstructor.BottomLeft, groupConstructor.BottomRight, wallConstructor.End);
                            break;
                    }

                    // Both ends on the moving edge means the wall lies along it, so indexes 1 and
                    // 3 stay eligible; a single end on the edge keeps index 0 for Begin or index 2
                    // for End.
                    if (inContainerBegin && inContainerEnd)
                    {
                        sidesChecks.Add(1);
                        sidesChecks.Add(3);
                    }
                    else
                    {
                        if (inContainerBegin)
                        {
                            sidesChecks.Add(0);
                        }
                        else if (inContainerEnd)
                        {
                            sidesChecks.Add(2);
                        }
                    }

                    // Second pass for the vertical edges. Corner handles such as MoveTopLeft fall
                    // into both switches and can add the same index twice, which the Contains test
                    // below tolerates.
                    inContainerBegin = false;
                    inContainerEnd = false;
                    switch (groupConstructor.Type)
                    {
                        case GroupSelectedConstructor.MoveType.MoveLeft:
                        case GroupSelectedConstructor.MoveType.MoveTopLeft:
                        case GroupSelectedConstructor.MoveType.MoveBottomLeft:
                            inContainerBegin = MathShape.IsContainsLinePoint(groupConstructor.TopLeft, groupConstructor.BottomLeft, wallConstructor.Begin);
                            inContainerEnd = MathShape.IsContainsLinePoint(groupConstructor.TopLeft, groupConstructor.BottomLeft, wallConstructor.End);
                            break;
                        case GroupSelectedConstructor.MoveType.MoveRight:
                        case GroupSelectedConstructor.MoveType.MoveTopRight:
                        case GroupSelectedConstructor.MoveType.MoveBottomRight:
                            inContainerBegin = MathShape.IsContainsLinePoint(groupConstructor.TopRight, groupConstructor.BottomRight, wallConstructor.Begin);
                            inContainerEnd = MathShape.IsContainsLinePoint(groupConstructor.TopRight, groupConstructor.BottomRight, wallConstructor.End);
                            break;
                    }

                    if (inContainerBegin && inContainerEnd)
                    {
                        sidesChecks.Add(1);
                        sidesChecks.Add(3);
                    }
                    else
                    {
                        if (inContainerBegin)
                        {
                            sidesChecks.Add(0);
                        }
                        else if (inContainerEnd)
                        {
                            sidesChecks.Add(2);
                        }
                    }
                }

                // Array elements of a value tuple are variables, so this assignment changes the
                // caller's array in place; a null flag is later refused by GetOffsetMagnetSides.
                for (int i = 0; i < sidesCheckWall.Length; i++)
                {
                    if (!sidesChecks.Contains(i) && sidesCheckWall[i].Item3.HasValue)
                    {
                        sidesCheckWall[i].Item3 = null;
                    }
                }
            }
        }

        /// <summary>
        /// CheckMagnetWallSides.
        /// </summary>
        /// <param name="offset">offset.</param>
        /// <param name="sidesCheckWall">sidesCheckWall.</param>
        /// <param name="wall">wall.</param>
        /// <param name="angle">angle.</param>
        /// <returns>Return.</returns>
        private bool CheckMagnetWallSides(out Vector offset, (Point, Point, bool?)[] sidesCheckWall, MapViewWallElement wall, double angle)
        {
            // Joint presence at each end becomes the flag of the matching short side, and
            // GetOffsetMagnetSides will not snap to a wall side whose flag is true.
            bool startJointsForWall = m_Joints.ContainsJoint(wall, JointType.Start);
            bool endJointsForWall = m_Joints.ContainsJoint(wall, JointType.End);
            // The out parameter must be set for the path that returns false without calling
            // GetOffsetMagnetSides.
            offset = default;

            // The corners feed the angle switch below. Only exactly 0, ±180, 90 and -90 produce
            // sides, each listing the same four corner pairs in a different rotation, with the two
            // long sides always flagged false; any other angle yields null.
            Shaper.GetWallCorners(wall, out Point topLeft, out Point bottomLeft, out Point topRight, out Point bottomRight);

            (Point, Point, bool)[] sidesWall = angle switch
            {
                0 => new (Point, Point, bool)[] { (topRight, bottomRight, endJointsForWall), (bottomLeft, bottomRight, false), (topLeft, bottomLeft, startJointsForWall), (topLeft, topRight, false) },
                180 or -180
                    => new (Point, Point, bool)[] { (topLeft, bottomLeft, startJointsForWall), (topLeft, topRight, false), (topRight, bottomRight, endJointsForWall), (bottomLeft, bottomRight, false) },
                90 => new (Point, Point, bool)[] { (topLeft, topRight, false), (topRight, bottomRight, endJointsForWall), (bottomLeft, bottomRight, false), (topLeft, bottomLeft, startJointsForWall) },
                -90
                    => new (Point, Point, bool)[] { (bottomLeft, bottomRight, false), (topLeft, bottomLeft, startJointsForWall), (topLeft, topRight, false), (topRight, bottomRight, endJointsForWall) },
                _ => null,
            };

            // Sides are matched to sidesCheckWall purely by index, so the rotation chosen above
            // decides which checked side each wall side meets; for angle 0 the end side sits at
            // index 0, and for 180 the start side does.
            return (sidesWall != null) && GetOffsetMagnetSides(out offset, sidesCheckWall, sidesWall);
        }

        /// <summary>
        /// GetOffsetMagnetSides.
        /// </summary>
        /// <param name="offset">offsetLink.</param>
        /// <param name="sides1">sides1.</param>
        /// <param name="sides2">sides2.</param>
        /// <returns>Return.</returns>
        private bool GetOffsetMagnetSides(out Vector offset, (Point, Point, bool?)[] sides1, (Point, Point, bool)[] sides2)
        {
            bool isSnapped;
            // Maps a side index to the offset that would align the two sides; an index is absent
            // when GetOffsetMagnetTwoSide finds no overlap for that pair.
            Dictionary<int, Vector> offsets = new Dictionary<int, Vector>();
            // Pairs are taken only up to the shorter array, so extra entries in either one are
            // ignored.
            for (int i = 0; (i < sides1.Length) && (i < sides2.Length); i++)
            {
                if (GetOffsetMagnetTwoSide(out Vector offsetTwoSide, sides1[i].Item1, sides1[i].Item2, sides2[i].Item1, sides2[i].Item2))
                {
                    offsets.Add(i, offsetTwoSide);
                }
            }

            // maxOffset ends as the key of the shortest offset, or -1 when there is none. The -1
            // seed is never a key, so the first pair is taken unconditionally; later pairs replace
            // it only when strictly shorter, so ties keep the pair enumerated first.
            var maxOffset = -1;
            foreach (KeyValuePair<int, Vector> pair in offsets)
            {
                if (offsets.TryGetValue(maxOffset, out Vector vector))
                {
                    if (vector.Length <= pair.Value.Length)
                    {
                        continue;
                    }
                }

                maxOffset = pair.Key;
            }

            // secondSide is the index two places on. With four sides, 0 gives 2 and 1 gives 3,
            // while 2 and 3 fall through to 0 because maxOffset - 2 is never greater than the
            // length. For -1 it is 1, but that is not read because the lookup below fails.
            var secondSide = (maxOffset + 2 < sides1.Length) ? maxOffset + 2 : (maxOffset - 2 > sides1.Length) ? maxOffset - 2 : 0;
            // A snap needs three things: the chosen checked side is enabled and not yet snapped
            // (false, not null or true), the side at secondSide is not already snapped, and the
            // wall side at that index carries no joint. Every other path resets offset to zero and
            // reports no snap.
            if (offsets.TryGetValue(maxOffset, out offset))
            {
                if ((sides1.Length >= maxOffset) && sides1[maxOffset].Item3.HasValue && !sides1[maxOffset].Item3.Value)
                {
                    // Blocks snapping to a side when the side two places on was snapped earlier
                    // with the same array; for example, index 0 is refused once index 2 holds
                    // true.
                    if ((sides1.Length < secondSide) || !sides1[secondSide].Item3.HasValue || !sides1[secondSide].Item3.Value)
                    {
                        if ((sides2.Length < maxOffset) || !sides2[maxOffset].Item3)
                        {
                            // Marks the side as used in the caller's array, so a later call with
                            // the same array cannot snap it again, and secondSide tests can see
                            // it.
                            sides1[maxOffset].Item3 = true;
                            isSnapped = true;
                        }
                        else
                        {
                            offset = default;
                            isSnapped = false;
                        }
                    }
                    else
                    {
                        offset = default;
                        isSnapped = false;
                    }
                }
                else
                {
                    offset = default;
                    isSnapped = false;
                }
            }
            else
            {
                offset = default;
                isSnapped = false;
            }

            return isSnapped;
        }

        /// <summary>
        /// GetOffsetMagnetTwoSide.
        /// </summary>
        /// <param name="offset">offsetLink.</param>
        /// <param name="p11">p11.</param>
        /// <param name="p12">p12.</param>
        /// <param name="p21">p21.</param>
        /// <param name="p22">p22.</param>
        /// <returns>Return.</returns>
        private bool GetOffsetMagnetTwoSide(out Vector offset, Point p11, Point p12, Point p21, Point p22)
        {
            // Each endpoint of the first segment is projected onto the line of the second segment.
            // An offset exists only when a projection falls on the second segment itself, or an
            // endpoint of the second segment falls on the first segment after it is shifted. The
            // first endpoint's offset is tried before the second's.
            Point projection1 = MathShape.ProjectionPointOnLine(p11, p21, p22);
            Point projection2 = MathShape.ProjectionPointOnLine(p12, p21, p22);
            // Each shift moves an endpoint of the first segment perpendicularly onto the second
            // segment's line; when the segments are parallel, applying one shift to both endpoints
            // slides the whole first segment onto that line.
            Vector shift1 = projection1 - p11;
            Vector shift2 = projection2 - p12;

            Vector? newOffset;
            // With p11 (0,0), p12 (10,0), p21 (2,3) and p22 (8,3), projection1 is (0,3), which is
            // outside the second segment. The first segment shifted by (0,3) runs from (0,3) to
            // (10,3) and contains p21, so the offset is (0,3).
            if (MathShape.IsContainsLinePoint(p21, p22, projection1) || MathShape.IsContainsLinePoint(p11 + shift1, p12 + shift1, p21))
            {
                newOffset = shift1;
            }
            else if (MathShape.IsContainsLinePoint(p21, p22, projection2) || MathShape.IsContainsLinePoint(p11 + shift2, p12 + shift2, p22))
            {
                // The fallback tests p22, not p21, against the segment shifted by shift2.
                newOffset = shift2;
            }
            else
            {
                newOffset = default;
            }

            // newOffset is null when nothing overlapped, so offset becomes the zero vector and
            // false is returned.
            offset = newOffset.GetValueOrDefault();
            return newOffset.HasValue;
        }

        /// <summary>
        /// SnapAxisToEndpoints.
        /// </summary>
        /// <param name="begin">begin.</param>
        /// <param name="end">end.</param>
        /// <param name="draggedWall">draggedWall.</param>
        /// <param name="startJoints">startJoints.</param>
        /// <param name="endJoints">endJoints.</param>
        /// <param name="magnetValue">magnetValue.</param>
        /// <param name="isAlreadyChanging">isAlreadyChanging.</param>
        /// <returns>Return.</returns>
        private bool SnapAxisToEndpoints(
            ref Point begin, ref Point end, MapViewWallElement draggedWall,
            Dictionary<MapViewWallElement, JointType> startJoints,
            Dictionary<MapViewWallElement, JointType> endJoints,
            double magnetValue,
            bool isAlreadyChanging)
        {
            bool hasChange = false;
            // Emptied on every call, so after the loop the list holds only walls with an endpoint
            // within magnetValue of this axis.
            m_OverlappingWallElements.Clear();

            foreach (MapViewElement element in m_PlanningElement.Walls.Elements)
            {
                // Only other walls, doors and windows count. Walls joined at either end of the
                // dragged wall are skipped, so they are never snap targets here.
                if (element is MapViewWallElement otherWall && otherWall != draggedWall && otherWall.Type is WallElementType.Wall or WallElementType.Door or WallElementType.Window)
                {
                    if (startJoints != null && startJoints.ContainsKey(otherWall))
                    {
                        continue;
                    }

                    if (endJoints != null && endJoints.ContainsKey(otherWall))
                    {
                        continue;
                    }

                    Point[] points = new Point[2] { otherWall.StartPoint, otherWall.EndPoint };
                    foreach (Point endpoint in points)
                    {
                        // Each endpoint of the other wall is dropped perpendicularly onto the
                        // infinite line through begin and end. It is kept only if the foot lands
                        // on the segment or within 1 unit of either end, which admits endpoints
                        // just past the wall's ends.
                        var projection = MathShape.ProjectionPointOnLine(endpoint, begin, end);

                        bool isProjectionOnCurrentWall = MathShape.IsContainsLinePoint(begin, end, projection)
                                                            || MathShape.LengthLine(projection, begin) < 1
                                                            || MathShape.LengthLine(projection, end) < 1;

                        if (!isProjectionOnCurrentWall)
                        {
                            continue;
                        }

                        // Take begin (0,0), end (100,0), an endpoint at (50,2) and magnetValue 3.
                        // The foot is (50,0) and the gap of 2 is below 3, so the offset (0,2)
                        // moves the axis to (0,2)-(100,2).
                        double distanceToOriginal = MathShape.LengthLine(endpoint, projection);

                        if (distanceToOriginal < magnetValue)
                        {
                            if (!m_OverlappingWallElements.Contains(otherWall))
                            {
                                m_OverlappingWallElements.Add(otherWall);
                            }

                            // Only the first qualifying endpoint moves the axis, and none does
                            // when the caller says the point already changed. Later endpoints are
                            // tested against the shifted line and are only recorded as
                            // overlapping.
                            if (!isAlreadyChanging && !hasChange)
                            {
                                Vector offset = endpoint - projection;

                                begin += offset;
                                end += offset;

                                hasChange = true;
                            }
                        }
                    }
                }
            }
            // Reports whether begin and end were shifted; the overlap list is filled even when
            // false is returned.
            return hasChange;
        }

        /// <summary>
        /// DragContinueLocationPointWallElement.
        /// </summary>
        /// <param name="navigator">navigator.</param>
        /// <param name="checkPoint">checkPoint.</param>
        /// <param name="wall">wall.</param>
        /// <param name="isCheckStartPoint">isCheckStartPoint.</param>
        private void DragContinueLocationPointWallElement(MapViewNavigator navigator, Point checkPoint, MapViewWallElement wall, bool isCheckStartPoint)
        {
            // fixedEnd is the end that is not being dragged. checkPointEnd receives the joints at
            // the dragged end and checkPointBegin those at the fixed end, and every helper below
            // takes them in that order.
            Point fixedEnd;
            Dictionary<MapViewWallElement, JointType> checkPointBegin, checkPointEnd;
            PreviewWallJoint previewWallJoint;
            if (isCheckStartPoint)
            {
                fixedEnd = wall.EndPoint;
                checkPointEnd = m_Joints.GetValueJoints(wall, JointType.Start);
                checkPointBegin = m_Joints.GetValueJoints(wall, JointType.End);
            }
            else
            {
                fixedEnd = wall.StartPoint;
                checkPointEnd = m_Joints.GetValueJoints(wall, JointType.End);
                checkPointBegin = m_Joints.GetValueJoints(wall, JointType.Start);
            }

            // The dragged point is first kept inside the navigator's origin rectangle, and the
            // same rectangle bounds the bent-wall check below.
            var rect = navigator.OriginRectangle;
            checkPoint = MathShape.ClipPointInRectangle(checkPoint, rect);
            // Guide lines are rebuilt on each drag step, so only guides found in this step remain.
            m_AuxiliaryHorizontalLines.Clear();
            m_AuxiliaryVerticalLines.Clear();

            // When CheckLengthWall, given m_WallMinLength, or CheckCsIncludeBentWall rejects the
            // new position, nothing is written and the wall keeps its previous points for this
            // step. The bent-wall bounds are built in start-to-end order, so the dragged point
            // takes the start slot only when the start is dragged.
            if (Shaper.CheckLengthWall(checkPoint, fixedEnd, checkPointEnd, m_GroupSelectedElement.Aggregation.Elements.ToList(), m_WallMinLength))
            {
                if (Shaper.CheckCsIncludeBentWall(
                    checkPoint,
                    wall.Bend,
                    Shaper.GetBoundsBentWallElement(isCheckStartPoint ? checkPoint : fixedEnd, isCheckStartPoint ? fixedEnd : checkPoint, wall.Bend),
                    checkPointEnd,
                    m_GroupSelectedElement.Aggregation.Elements.ToList(),
                    rect))
                {
                    // target keeps the unsnapped position for the joint preview, while checkPoint
                    // may be changed by the straight-wall snap just after.
                    var target = navigator.GetTargetCoords(checkPoint);
                    // The modifier test is a toggle. With m_IsDrawStraightWallWithoutShift set,
                    // straight snapping runs here when Shift is up; otherwise it runs when Shift
                    // is down. The && skips CheckStraightWall entirely when the toggle does not
                    // apply.
                    bool checkStraightWall = (m_IsDrawStraightWallWithoutShift
                        ? !m_PressedModifierKeys.Contains(ModifierKeys.Shift)
                        : m_PressedModifierKeys.Contains(ModifierKeys.Shift)) && CheckStraightWall(ref checkPoint, fixedEnd, wall, checkPointEnd, checkPointBegin, WALL_STRAIGHT_MAGNET / navigator.Scale);

                    bool isChangingOld = false;

                    if (!m_PressedModifierKeys.Contains(ModifierKeys.Alt))
                    {
                        if (wall.Type is WallElementType.Wall or WallElementType.Door or WallElementType.Window)
                        {
                            // The joint preview is looked up together with the preview already
                            // held by the opposite end. On success the result is stored for the
                            // dragged end.
                            previewWallJoint = GetPreviewWallJointForDraggingOnePoint(target, fixedEnd, wall, checkPointEnd, checkPointBegin, isCheckStartPoint ? m_Joints.EndPreviewWallJoint : m_Joints.StartPreviewWallJoint);
                            if (previewWallJoint != null)
                            {
                                if (isCheckStartPoint)
                                {
                                    m_Joints.StartPreviewWallJoint = previewWallJoint;
                                }
                                else
                                {
                                    m_Joints.EndPreviewWallJoint = previewWallJoint;
                                }

                                // The preview type picks the joined wall's start or end point. Any
                                // other type leaves checkPoint unchanged, but the guides are still
                                // added and the change flag is still set.
                                checkPoint = previewWallJoint.Type switch
                                {
                                    JointType.Start => previewWallJoint.Joint.StartPoint,
                                    JointType.End => previewWallJoint.Joint.EndPoint,
                                    _ => checkPoint,
                                };
                                // A joint snap draws one vertical and one horizontal guide through
                                // the snapped point and counts as a change, which skips the axis
                                // and magnet snaps.
                                m_AuxiliaryVerticalLines.Add(checkPoint.X);
                                m_AuxiliaryHorizontalLines.Add(checkPoint.Y);
                                isChangingOld = true;
                            }
                        }
                        else
                        {
                            previewWallJoint = null;
                        }

                        // The remaining snaps run only when no joint preview was found.
                        if (previewWallJoint == null)
                        {
                            // This condition is the exact complement of the one before the joint
                            // lookup, so on this path CheckStraightWall runs once per step: here,
                            // only when it did not run earlier.
                            if (m_IsDrawStraightWallWithoutShift
                            ? m_PressedModifierKeys.Contains(ModifierKeys.Shift)
                            : !m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                            {
                                checkStraightWall = CheckStraightWall(ref checkPoint, fixedEnd, wall, checkPointEnd, checkPointBegin, WALL_STRAIGHT_MAGNET / navigator.Scale);
                            }

                            if (wall.Type is WallElementType.Wall or WallElementType.Door or WallElementType.Window)
                            {
                                // Insertion is tested for both ends. The second call may move
                                // fixedEnd, but only through the local copy. Each
                                // call is told whether an earlier snap already changed the point.
                                isChangingOld = CheckInsertionWallPoint(ref checkPoint, fixedEnd, wall, isCheckStartPoint, checkPointEnd, checkPointBegin, isChangingOld || checkStraightWall, false, WALL_MAGNET_BORDER_WIDTH / navigator.Scale) || isChangingOld;
                                isChangingOld = CheckInsertionWallPoint(ref fixedEnd, checkPoint, wall, !isCheckStartPoint, checkPointBegin, checkPointEnd, isChangingOld || checkStraightWall, true, WALL_MAGNET_BORDER_WIDTH / navigator.Scale) || isChangingOld;
                            }

                            // Axis and magnet snapping run only if no earlier step moved the
                            // point.
                            if (!isChangingOld)
                            {
                                // Straight walls snap their whole axis to nearby endpoints with a
                                // reach of 3 / navigator.Scale; bent walls use
                                // CheckMagnetWallPoint instead.
                                if (wall.Bend == 0)
                                {
                                    // SnapAxisToEndpoints works in wall order, so the dragged
                                    // point and fixedEnd are put back into start and end positions
                                    // before the call.
                                    var snapStart = isCheckStartPoint ? checkPoint : fixedEnd;
                                    var snapEnd = isCheckStartPoint ? fixedEnd : checkPoint;

                                    if (SnapAxisToEndpoints(ref snapStart, ref snapEnd, wall, checkPointEnd, checkPointBegin, 3d / navigator.Scale, isChangingOld))
                                    {
                                        // Only the dragged end takes the shifted position.
                                        // fixedEnd keeps its value, so the wall turns about its
                                        // fixed end instead of moving parallel.
                                        checkPoint = isCheckStartPoint ? snapStart : snapEnd;
                                        isChangingOld = true;
                                    }
                                }
                                else
                                {
                                    // For bent walls, CheckMagnetWallPoint's result replaces the
                                    // change flag, which is false on this path anyway.
                                    isChangingOld = CheckMagnetWallPoint(ref checkPoint, fixedEnd, navigator, wall, checkPointEnd, rect);
                                }
                            }

                            // The auxiliary-line check runs after all other snaps and is told
                            // whether the point already changed; its result becomes the final
                            // change flag.
                            isChangingOld = CheckAuciliaryLinesForPoint(ref checkPoint, fixedEnd, wall, checkPointEnd, checkStraightWall, isChangingOld, WALL_AUXILIARY_LINE_MAGNET / navigator.Scale);
                        }

                        if (wall.Type is WallElementType.Wall or WallElementType.Door or WallElementType.Window)
                        {
                            // Overlap through joints is checked here only for bent walls; straight
                            // walls rely on the list that SnapAxisToEndpoints fills when it runs.
                            if (wall.Bend != 0d)
                            {
                                // The preview joint found above, possibly null, tells the overlap
                                // check which wall the dragged end snapped to.
                                isChangingOld = CheckOverlappingWallPoint(ref checkPoint, fixedEnd, wall, checkPointEnd, checkPointBegin, previewWallJoint, isChangingOld || checkStraightWall) || isChangingOld;
                            }
                        }
                    }
                    else
                    {
                        // With Alt held, every snap except auxiliary lines is skipped, and that
                        // check is told the point already changed. Its result is not needed
                        // because no later step reads a change flag.
                        CheckAuciliaryLinesForPoint(ref checkPoint, fixedEnd, wall, checkPointEnd, checkStraightWall, true, WALL_AUXILIARY_LINE_MAGNET / navigator.Scale);
                    }

                    // Only the dragged end is written back to the wall.
                    if (isCheckStartPoint)
                    {
                        wall.StartPoint = checkPoint;
                    }
                    else
                    {
                        wall.EndPoint = checkPoint;
                    }

                    // UpdatedCheckBend is called for plain walls only, after the new point is in
                    // place.
                    if (wall.Type == WallElementType.Wall)
                    {
                        wall.UpdatedCheckBend();
                    }

                    if (wall.Type is WallElementType.Wall or WallElementType.Door or WallElementType.Window)
                    {
                        // Joints at the dragged end are refreshed last, against the current group
                        // selection, so they follow the written point.
                        m_Joints.UpdatedPointWallJoints(wall, isCheckStartPoint ? JointType.Start : JointType.End, m_GroupSelectedElement.Aggregation.Elements.ToList());
                    }
                }
            }
        }

        /// <summary>
        /// Collects the walls overlapped when one point moves, replaces m_OverlappingWallElements
        /// with them and returns whether any were found. Straight walls use the recursive
        /// CheckOverlapping. A bent wall records the wall its preview joint snaps to when that wall
        /// is also joined at the other end; otherwise it records the first wall joined at the same
        /// preview end that is joined at the other end.
        /// </summary>
        private bool CheckOverlappingWallPoint(ref Point checkPoint, Point otherPoint, MapViewWallElement checkElement, Dictionary<MapViewWallElement, JointType> checkWallJoints, Dictionary<MapViewWallElement, JointType> otherWallJoints, PreviewWallJoint previewWallJoint, bool isChangingOld)
        {
            List<MapViewWallElement> overlappingWalls = new List<MapViewWallElement>();

            if (checkElement.Bend == 0)
            {
                CheckOverlapping(ref checkPoint, otherPoint, checkElement, overlappingWalls, checkWallJoints, otherWallJoints, isChangingOld);
            }
            else if (previewWallJoint != null && otherWallJoints != null)
            {
                if (otherWallJoints.ContainsKey(previewWallJoint.Joint))
                {
                    overlappingWalls.Add(previewWallJoint.Joint);
                }
                else if (m_Joints.TryGetValueJoints(previewWallJoint.Joint, previewWallJoint.Type, out var valueJoints) && valueJoints.Any(o => otherWallJoints.ContainsKey(o.Key)))
                {
                    // FirstOrDefault repeats the Any predicate, so it finds the same match; only
                    // one wall is recorded even when several qualify.
                    overlappingWalls.Add(valueJoints.FirstOrDefault(o => otherWallJoints.ContainsKey(o.Key)).Key);
                }
            }

            // The field is replaced with the new list rather than cleared, so a reference taken
            // earlier keeps its old content.
            m_OverlappingWallElements = overlappingWalls;
            return m_OverlappingWallElements.Count > 0;
        }

#pragma warning disable S107 // Methods should not have too many parameters
        /// <summary>
        /// Pulls checkPoint onto walls lying along the check wall. Each accepted wall moves
        /// checkPoint to its projection, joins overlappingElements and restarts the scan from the
        /// first wall with the new point. The list excludes that wall from later rounds, so the
        /// depth is bounded by the number of walls, and the method ends when a round accepts
        /// nothing.
        /// </summary>
        private void CheckOverlapping(ref Point checkPoint, Point otherPoint, MapViewWallElement checkElement, List<MapViewWallElement> overlappingElements, Dictionary<MapViewWallElement, JointType> checkWallJoints, Dictionary<MapViewWallElement, JointType> otherWallJoints, bool isChangingOld)
#pragma warning restore S107 // Methods should not have too many parameters
        {
            JointType pointType;
            // The rectangle comes from the current checkPoint, otherPoint, width and bend, so each
            // recursive round builds one from the moved point.
            Shaper.GetWallCorners(checkPoint, otherPoint, checkElement.Width, checkElement.Bend, out Point topLeft, out Point bottomLeft, out Point topRight, out Point bottomRight);

            foreach (var element in m_PlanningElement.Walls.Elements)
            {
                if (element is not MapViewWallElement insertion || element == checkElement)
                {
                    continue;
                }

                if (insertion.Type is not WallElementType.Wall && insertion.Type is not WallElementType.Door && insertion.Type is not WallElementType.Window)
                {
                    continue;
                }

                if (overlappingElements.Contains(insertion))
                {
                    continue;
                }

                // Walls joined to both the checked end and the other end are skipped; a wall
                // joined to only one end stays a candidate.
                if (checkWallJoints != null && otherWallJoints != null && checkWallJoints.ContainsKey(insertion) && otherWallJoints.ContainsKey(insertion))
                {
                    continue;
                }

                // pointType says which end of the candidate is joined to the checked end; it is
                // None when the candidate is not joined or no joints were given.
                if (checkWallJoints == null || !checkWallJoints.TryGetValue(insertion, out pointType))
                {
                    pointType = JointType.None;
                }

                // If the wall has no length it is likely to be the wall that was just created by the user, so we skip it.
                if (Shaper.IsEqualPointsRounding(insertion.StartPoint, insertion.EndPoint, 3))
                {
                    continue;
                }

                bool pointsInContainer;

                // The first round, with no change yet and an empty list, needs each end of the
                // candidate either inside the wall's rectangle or equal to otherPoint to three
                // decimals.
                if (!isChangingOld && overlappingElements.Count <= 0)
                {
                    if ((Shaper.IsEqualPointsRounding(otherPoint, insertion.StartPoint, 3) || MathShape.IsContainsRectanglePoint(topLeft, bottomLeft, topRight, bottomRight, insertion.StartPoint)) &&
                        (Shaper.IsEqualPointsRounding(otherPoint, insertion.EndPoint, 3) || MathShape.IsContainsRectanglePoint(topLeft, bottomLeft, topRight, bottomRight, insertion.EndPoint)))
                    {
                        // The lines must be nearly parallel in either direction: an absolute angle
                        // of 3 or 178 degrees passes, while 90 does not.
                        double angleToCheck = Math.Abs(Vector.AngleBetween(otherPoint - checkPoint, insertion.StartPoint - insertion.EndPoint));
                        pointsInContainer = angleToCheck <= 5 || angleToCheck >= 175;
                    }
                    else
                    {
                        pointsInContainer = false;
                    }
                }
                else
                {
                    // Magnet the point to the other line only when they are on the same line or when it was dragging and changing.
                    pointsInContainer = (MathShape.IsContainsLinePoint(checkPoint, otherPoint, insertion.StartPoint) || pointType == JointType.Start) &&
                    (MathShape.IsContainsLinePoint(checkPoint, otherPoint, insertion.EndPoint) || pointType == JointType.End);
                }

                // GetInsertionPoint must also yield a projection that leaves no piece shorter than
                // m_WallMinLength.
                if (pointsInContainer && GetInsertionPoint(checkPoint, otherPoint, insertion, insertion.StartPoint, insertion.EndPoint, checkWallJoints, out Point projection))
                {
                    // Dragging points near end points of any of the check walls should not be permitted. This insertion point should instead be magnetized to this wall.
                    bool isInsertionPointCloseToCheckWallEndPoints = false;
                    // Walls accepted in earlier rounds veto this projection when it lands within
                    // m_WallMinLength of one of their ends. The exceptions are an end that is
                    // joined here and an end the projection matches to three decimals.
                    foreach (MapViewWallElement overlappingInsertion in overlappingElements)
                    {
                        if (checkWallJoints == null || !checkWallJoints.TryGetValue(overlappingInsertion, out pointType))
                        {
                            pointType = JointType.None;
                        }

                        if ((MathShape.LengthLine(overlappingInsertion.StartPoint, projection) < m_WallMinLength && pointType != JointType.Start && !Shaper.IsEqualPointsRounding(overlappingInsertion.StartPoint, projection, 3)) ||
                            (MathShape.LengthLine(overlappingInsertion.EndPoint, projection) < m_WallMinLength && pointType != JointType.End && !Shaper.IsEqualPointsRounding(overlappingInsertion.EndPoint, projection, 3)))
                        {
                            isInsertionPointCloseToCheckWallEndPoints = true;
                            break;
                        }
                    }

                    if (!isInsertionPointCloseToCheckWallEndPoints)
                    {
                        // The point moves before the recursion, so the next round tests the
                        // remaining walls against the moved point and its new rectangle.
                        checkPoint = projection;
                        overlappingElements.Add(insertion);
                        CheckOverlapping(ref checkPoint, otherPoint, checkElement, overlappingElements, checkWallJoints, otherWallJoints, isChangingOld);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Tests whether checkPoint can be projected onto the candidate's line without leaving a
        /// piece shorter than m_WallMinLength, depending on which side of the candidate otherPoint
        /// lies. Returns false with a default projection when neither end of the candidate lies
        /// between otherPoint and the candidate's other end.
        /// </summary>
        private bool GetInsertionPoint(Point checkPoint, Point otherPoint, MapViewWallElement insertion, Point insertionBegin, Point insertionEnd, Dictionary<MapViewWallElement, JointType> checkWallJoints, out Point projection)
        {
            bool hasInsertionPoint = false;
            projection = default;

            if (checkWallJoints == null || !checkWallJoints.TryGetValue(insertion, out var pointType))
            {
                pointType = JointType.None;
            }

            // If the point is on the original's line, then calculate the point for the insertion (maintains original's direction).
            bool isContainsLinePointSide1 = MathShape.IsContainsLinePoint(otherPoint, insertionBegin, insertionEnd);
            bool isContainsLinePointSide2 = MathShape.IsContainsLinePoint(otherPoint, insertionEnd, insertionBegin);
            // Side1 holds when insertionEnd lies on the segment from otherPoint to insertionBegin;
            // Side2 holds when insertionBegin lies between otherPoint and insertionEnd. Side1 wins
            // when both hold.
            if (isContainsLinePointSide1)
            {
                // Take otherPoint (0,0), insertionEnd (30,0), insertionBegin (50,0) and checkPoint
                // (55,1). The projection is (55,0), so the gaps are 30 and 5. If m_WallMinLength
                // were 10, the second test would fail unless the points matched to two decimals or
                // the candidate were joined at Start.
                projection = MathShape.ProjectionPointOnLine(checkPoint, insertionBegin, insertionEnd);

                // Projections should not create wall length shorter than the minimum either (they would be likely act as a child wall).
                if ((MathShape.LengthLine(otherPoint, insertionEnd) >= m_WallMinLength || Shaper.IsEqualPointsRounding(otherPoint, insertionEnd, 2) || pointType == JointType.End) &&
                                        (MathShape.LengthLine(projection, insertionBegin) >= m_WallMinLength || Shaper.IsEqualPointsRounding(projection, insertionBegin, 2) || pointType == JointType.Start))
                {
                    hasInsertionPoint = true;
                }
            }
            else if (isContainsLinePointSide2)
            {
                // Mirror of the branch above with the candidate's ends swapped. The gaps from
                // otherPoint to insertionBegin and from the projection to insertionEnd must each
                // reach m_WallMinLength, be zero to two decimals, or sit at a joined end.
                projection = MathShape.ProjectionPointOnLine(checkPoint, insertionBegin, insertionEnd);

                // Projections should not create wall length shorter than the minimum either (they would be likely act as a child wall).
                if ((MathShape.LengthLine(otherPoint, insertionBegin) >= m_WallMinLength || Shaper.IsEqualPointsRounding(otherPoint, insertionBegin, 2) || pointType == JointType.Start)
                                        && (MathShape.LengthLine(projection, insertionEnd) >= m_WallMinLength || Shaper.IsEqualPointsRounding(projection, insertionEnd, 2) || pointType == JointType.End))
                {
                    hasInsertionPoint = true;
                }
            }

            return hasInsertionPoint;
        }

        /// <summary>
        /// CheckOverlappingWall.
        /// </summary>
        /// <param name="begin">begin.</param>
        /// <param name="end">end.</param>
        /// <param name="checkElement">checkElement.</param>
        /// <param name="startJoints">startJoints.</param>
        /// <param name="endJoints">endJoints.</param>
        /// <param name="startPreviewWallJoint">startPreviewWallJoint.</param>
        /// <param name="endPreviewWallJoint">endPreviewWallJoint.</param>
        /// <param name="isChangingOld">isChangingOld.</param>
        /// <returns>Return.</returns>
        private bool CheckOverlappingWall(ref Point begin, ref Point end, MapViewWallElement checkElement,
            Dictionary<MapViewWallElement, JointType> startJoints, Dictionary<MapViewWallElement, JointType> endJoints,
            PreviewWallJoint startPreviewWallJoint, PreviewWallJoint endPreviewWallJoint, bool isChangingOld)
        {
            // Two-point counterpart of CheckOverlappingWallPoint. Straight walls run the recursive
            // segment version, while a bent wall records one wall joined to both of its ends,
            // directly or through a preview joint.
            List<MapViewWallElement> overlappingWalls = new List<MapViewWallElement>();
            if (checkElement.Bend == 0)
            {
                CheckOverlapping(ref begin, ref end, checkElement, overlappingWalls, startJoints, endJoints, isChangingOld);
            }
            else
            {
                // For a bent wall, each end's joint set comes from the real joints when given.
                // Otherwise it comes from the walls joined at the preview joint's end, falling
                // back to a one-entry set holding just the preview target; with neither, that end
                // has no set.
                Dictionary<MapViewWallElement, JointType> startDictionary;
                if (startJoints != null)
                {
                    startDictionary = startJoints;
                }
                else if (startPreviewWallJoint != null)
                {
                    if (!m_Joints.TryGetValueJoints(startPreviewWallJoint.Joint, startPreviewWallJoint.Type, out startDictionary))
                    {
                        startDictionary = new Dictionary<MapViewWallElement, JointType>();
                        startDictionary.Add(startPreviewWallJoint.Joint, startPreviewWallJoint.Type);
                    }
                }
                else
                {
                    startDictionary = null;
                }

                Dictionary<MapViewWallElement, JointType> endDictionary;
                if (endJoints != null)
                {
                    endDictionary = endJoints;
                }
                else if (endPreviewWallJoint != null)
                {
                    if (!m_Joints.TryGetValueJoints(endPreviewWallJoint.Joint, endPreviewWallJoint.Type, out endDictionary))
                    {
                        endDictionary = new Dictionary<MapViewWallElement, JointType>();
                        endDictionary.Add(endPreviewWallJoint.Joint, endPreviewWallJoint.Type);
                    }
                }
                else
                {
                    endDictionary = null;
                }

                // A wall present in both sets, other than the checked wall, is joined at both ends
                // and so overlaps it; only the first one found is recorded.
                if (startDictionary != null && endDictionary != null && startDictionary.Any(o => endDictionary.ContainsKey(o.Key) && o.Key != checkElement))
                {
                    overlappingWalls.Add(startDictionary.FirstOrDefault(o => endDictionary.ContainsKey(o.Key) && o.Key != checkElement).Key);
                }
            }

            // As in the single-point wrapper, the field gets a fresh list, and the result says
            // whether it has any entry.
            m_OverlappingWallElements = overlappingWalls;
            return m_OverlappingWallElements.Count > 0;
        }

#pragma warning disable S107 // Methods should not have too many parameters
        /// <summary>
        /// Segment version of the recursion: begin and end move together onto each accepted wall's
        /// projections, and the scan restarts with the new segment and a longer list.
        /// overlappingWalls lets each wall be accepted once, which bounds the depth by the wall
        /// count.
        /// </summary>
        private void CheckOverlapping(ref Point begin, ref Point end, MapViewWallElement checkElement, List<MapViewWallElement> overlappingWalls, Dictionary<MapViewWallElement, JointType> startJoints, Dictionary<MapViewWallElement, JointType> endJoints, bool isChangingOld)
#pragma warning restore S107 // Methods should not have too many parameters
        {
            JointType pointTypeUndone, pointTypeDone;
            Shaper.GetWallCorners(begin, end, checkElement.Width, checkElement.Bend, out Point topLeft, out Point bottomLeft, out Point topRight, out Point bottomRight);

            foreach (MapViewElement element in m_PlanningElement.Walls.Elements)
            {
                if ((element is MapViewWallElement wall) && (wall != checkElement) && (wall.Type is WallElementType.Wall or WallElementType.Door or WallElementType.Window))
                {
                    // A wall joined at both ends is skipped only when both joint sets are given;
                    // if either set is null, every wall not yet accepted is a candidate.
                    if (!overlappingWalls.Contains(wall) &&
                        ((startJoints == null) || (endJoints == null) || !startJoints.ContainsKey(wall) || !endJoints.ContainsKey(wall)))
                    {
                        // pointTypeUndone is the end of the candidate that is joined, and
                        // pointTypeDone is the end of the checked segment that holds that joint.
                        // It is Start when the candidate is found in startJoints and End when it
                        // is found only in endJoints.
                        if ((startJoints != null) && startJoints.TryGetValue(wall, out pointTypeUndone))
                        {
                            pointTypeDone = JointType.Start;
                        }
                        else if ((endJoints != null) && endJoints.TryGetValue(wall, out pointTypeUndone))
                        {
                            pointTypeDone = JointType.End;
                        }
                        else
                        {
                            pointTypeDone = JointType.None;
                            pointTypeUndone = JointType.None;
                        }

                        bool pointsInContainer;
                        // The first round needs each candidate end either joined or inside the
                        // segment's rectangle, and the two lines parallel.
                        if (!isChangingOld && overlappingWalls.Count <= 0)
                        {
                            if ((pointTypeUndone == JointType.Start || MathShape.IsContainsRectanglePoint(topLeft, bottomLeft, topRight, bottomRight, wall.StartPoint))
                                && (pointTypeUndone == JointType.End || MathShape.IsContainsRectanglePoint(topLeft, bottomLeft, topRight, bottomRight, wall.EndPoint)))
                            {
                                pointsInContainer = MathShape.AreLinesParallel(begin, end, wall.StartPoint, wall.EndPoint);
                            }
                            else
                            {
                                pointsInContainer = false;
                            }
                        }
                        else
                        {
                            // Magnet the point to the other line only when they are on the same line or when it was dragging and changing.
                            pointsInContainer = (pointTypeUndone == JointType.Start || MathShape.IsContainsLinePoint(begin, end, wall.StartPoint))
                                                && (pointTypeUndone == JointType.End || MathShape.IsContainsLinePoint(begin, end, wall.EndPoint));
                        }

                        // Both projections come from GetInsertionPoints, and the candidate is used
                        // only when that call returns true.
                        if (pointsInContainer && GetInsertionPoints(begin, end, wall.StartPoint, wall.EndPoint, pointTypeDone, pointTypeUndone, out Point beginProjection, out Point endProjection))
                        {
                            // Dragging points near end points of any of the check walls should not be permitted. This insertion point should instead be magnetized to this wall.
                            bool isInsertionPointCloseToCheckWallEndPoints = false;
                            // Each projection is checked against both ends of every wall already
                            // accepted, giving four distance tests per wall, with the same joint
                            // and three-decimal exceptions as the single-point version.
                            foreach (MapViewWallElement overlappedWall in overlappingWalls)
                            {
                                // The joint type comes from startJoints first and from endJoints
                                // only when the start lookup fails; the && short-circuit keeps the
                                // first value found.
                                if ((startJoints == null || !startJoints.TryGetValue(overlappedWall, out pointTypeUndone))
                                    && (endJoints == null || !endJoints.TryGetValue(overlappedWall, out pointTypeUndone)))
                                {
                                    pointTypeUndone = JointType.None;
                                }

                                if ((MathShape.LengthLine(overlappedWall.StartPoint, beginProjection) < m_WallMinLength && pointTypeUndone != JointType.Start && !Shaper.IsEqualPointsRounding(overlappedWall.StartPoint, beginProjection, 3)) ||
                                    (MathShape.LengthLine(overlappedWall.EndPoint, beginProjection) < m_WallMinLength && pointTypeUndone != JointType.End && !Shaper.IsEqualPointsRounding(overlappedWall.EndPoint, beginProjection, 3)) ||
                                    (MathShape.LengthLine(overlappedWall.StartPoint, endProjection) < m_WallMinLength && pointTypeUndone != JointType.Start && !Shaper.IsEqualPointsRounding(overlappedWall.StartPoint, endProjection, 3)) ||
                                    (MathShape.LengthLine(overlappedWall.EndPoint, endProjection) < m_WallMinLength && pointTypeUndone != JointType.End && !Shaper.IsEqualPointsRounding(overlappedWall.EndPoint, endProjection, 3)))
                                {
                                    isInsertionPointCloseToCheckWallEndPoints = true;
                                    break;
                                }
                            }

                            if (!isInsertionPointCloseToCheckWallEndPoints)
                            {
                                // Both ends move before the recursion, so the next round's
                                // rectangle and collinearity tests use the shifted segment.
                                begin = beginProjection;
                                end = endProjection;
                                overlappingWalls.Add(wall);
                                CheckOverlapping(ref begin, ref end, checkElement, overlappingWalls, startJoints, endJoints, isChangingOld);
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
