/*
 * Computes where walls go on each drag step on the map. A single wall, or a selected group, is
 * translated; a group can also be resized by a side or corner handle. The result is kept inside
 * the navigator's origin rectangle and then pulled onto nearby walls. For one wall, snapping tries
 * endpoint joints first, then overlap and insertion checks, then face magnetism, and last
 * auxiliary alignment lines; a group uses face magnetism across its walls and then auxiliary
 * lines. Face magnetism pairs the four faces of the dragged wall with the four faces of a parallel
 * or perpendicular straight wall, using nullable per-face flags for disabled, free or already
 * snapped faces. The methods share the tool's joint store, modifier-key set, auxiliary line lists
 * and group selection, and holding Alt skips the joint and magnet steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

namespace LorlaTo.Views.Controls
{
    public partial class MapViewWallTool : MapViewTool, IDisposable
    {
        /// <summary>
        /// Moves or resizes the selected group for one drag step. The pointer offset is divided by
        /// the navigator scale to get model units and copied into newOffset. Clamping, magnetism
        /// and auxiliary lines change only newOffset, and both values are then passed to the group
        /// element.
        /// </summary>
        private void DragContinueLocationGroupWallElements(MapViewNavigator navigator, Vector offset, Dictionary<int, WallConstructor> wallConstructors, GroupSelectedConstructor groupSelectedConstructor)
        {
            // The origin rectangle bounds wall positions in model units; every clamp in this
            // method uses it.
            var dr = navigator.OriginRectangle;
            offset /= navigator.Scale;
            var boundsGroup = default(Rect);
            var isAdjusted = false;

            var newOffset = offset;

            // Only translation is clamped here: the constructor bounds, shifted by the offset,
            // must fit inside dr. Resize types skip this block and pass dr to
            // MoveElementsBySideOrPoint instead.
            if (groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Select ||
                groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Move)
            {
                boundsGroup = groupSelectedConstructor.Bounds;
                boundsGroup.Offset(offset);

                if (!dr.Contains(boundsGroup))
                {
                    if (dr.Left > boundsGroup.Left)
                    {
                        // Each axis is clamped on its own so the group touches the edge it
                        // crossed. Example: dr.Left 0, group Left 10, offset.X -15 gives a shifted
                        // left of -5, so newOffset.X becomes 0 - 10 = -10 and the group stops
                        // flush at the left edge, while Y keeps the pointer value unless it also
                        // overflows.
                        newOffset.X = dr.Left - groupSelectedConstructor.Left;
                        isAdjusted = true;
                    }
                    else if (dr.Right < boundsGroup.Right)
                    {
                        newOffset.X = dr.Right - groupSelectedConstructor.Right;
                        isAdjusted = true;
                    }
                    if (dr.Top > boundsGroup.Top)
                    {
                        newOffset.Y = dr.Top - groupSelectedConstructor.Top;
                        isAdjusted = true;
                    }
                    else if (dr.Bottom < boundsGroup.Bottom)
                    {
                        newOffset.Y = dr.Bottom - groupSelectedConstructor.Bottom;
                        isAdjusted = true;
                    }
                }
            }

            // Magnetism runs only when Alt is not held and the clamp left the offset alone, so a
            // clamped offset is not changed again by a magnet.
            if (!m_PressedModifierKeys.Contains(ModifierKeys.Alt) && !isAdjusted)
            {
                isAdjusted = CheckMagnetGroupWallElements(ref newOffset, navigator, wallConstructors, groupSelectedConstructor);
            }

            // Auxiliary lines use a 5-pixel tolerance converted to model units, and their flag
            // argument is true when the offset was already adjusted or Alt is held. The call sits
            // left of || so it runs even when isAdjusted is already true.
            isAdjusted = CheckAuciliaryLinesForGroupWalls(ref newOffset, groupSelectedConstructor, isAdjusted || m_PressedModifierKeys.Contains(ModifierKeys.Alt), 5d / navigator.Scale) || isAdjusted;
            switch (groupSelectedConstructor.Type)
            {
                case GroupSelectedConstructor.MoveType.Select:
                case GroupSelectedConstructor.MoveType.Move:
                    // For a translation the constructor stores the raw offset, not the snapped
                    // newOffset.
                    m_GroupSelectedElement.MoveElements(wallConstructors, offset, newOffset, dr, m_WallMinLength, m_Joints);
                    groupSelectedConstructor.Offset = offset;
                    break;
                case GroupSelectedConstructor.MoveType.MoveLeft:
                case GroupSelectedConstructor.MoveType.MoveRight:
                case GroupSelectedConstructor.MoveType.MoveTop:
                case GroupSelectedConstructor.MoveType.MoveBottom:
                case GroupSelectedConstructor.MoveType.MoveTopLeft:
                case GroupSelectedConstructor.MoveType.MoveTopRight:
                case GroupSelectedConstructor.MoveType.MoveBottomLeft:
                case GroupSelectedConstructor.MoveType.MoveBottomRight:
                    // Side and corner handles resize the group, with the Shift state passed
                    // through.
                    m_GroupSelectedElement.MoveElementsBySideOrPoint(groupSelectedConstructor, wallConstructors, offset, newOffset, dr, m_PressedModifierKeys.Contains(ModifierKeys.Shift), m_WallMinLength, m_Joints);
                    break;
            }
            // After the move, auxiliary lines are pruned: horizontal lines must lie on the new top
            // or bottom, vertical lines on the new left or right, compared after rounding to three
            // decimals so float noise does not drop a line. Each list is walked over a reversed
            // array copy, so removing items does not disturb the enumeration.
            boundsGroup = m_GroupSelectedElement.Bounds;
            foreach (var top in m_AuxiliaryHorizontalLines.ToArray().Reverse())
            {
                if (Math.Round(top, 3) != Math.Round(boundsGroup.Top, 3) && Math.Round(top, 3) != Math.Round(boundsGroup.Bottom, 3))
                {
                    m_AuxiliaryHorizontalLines.Remove(top);
                }
            }

            foreach (var left in m_AuxiliaryVerticalLines.ToArray().Reverse())
            {
                if (Math.Round(left, 3) != Math.Round(boundsGroup.Right, 3) && Math.Round(left, 3) != Math.Round(boundsGroup.Left, 3))
                {
                    m_AuxiliaryVerticalLines.Remove(left);
                }
            }
        }

        /// <summary>
        /// Computes one drag step for a single wall. The step starts from wallConstructor.Begin/End
        /// plus offset, clamps and snaps into newBegin/newEeng, and writes the result to the wall
        /// and to BeginCurrent/EndCurrent. Begin/End are then advanced by the raw offset only, so
        /// snap corrections from this step do not become the next step's start. With isMouse false,
        /// joint, magnet and auxiliary-line snapping are skipped.
        /// </summary>
        private void DragContinueLocationWallElement(MapViewNavigator navigator, Vector offset, MapViewWallElement wall, WallConstructor wallConstructor, bool isMouse = true)
        {
            PreviewWallJoint startPreviewWallJoint = null;
            PreviewWallJoint endPreviewWallJoint = null;
            var dr = navigator.OriginRectangle;
            var newBegin = wallConstructor.Begin + offset;
            var newEeng = wallConstructor.End + offset;
            var dist = wall.Distance;
            var angle = wall.Angle;
            var isAdjusted = false;

            // Maps of the walls joined at each end; the length, bend and joint checks below take
            // them into account.
            var valueStartJoints = m_Joints.GetValueJoints(wall, JointType.Start);
            var valueEndJoints = m_Joints.GetValueJoints(wall, JointType.End);

            // If begin leaves dr it is clipped, and end is rebuilt from the wall's length and
            // angle (used as radians), so the wall is translated rather than shortened. Example:
            // dist 10, angle 0, begin clipped to (0,5) gives end (10,5). The end check then works
            // the same way in the other direction.
            if (!MathShape.IsContainsRectanglePoint(dr, newBegin))
            {
                newBegin = MathShape.ClipPointInRectangle(newBegin, dr);
                newEeng = new Point(newBegin.X + dist * Math.Cos(angle), newBegin.Y + dist * Math.Sin(angle));
                isAdjusted = true;
            }
            if (!MathShape.IsContainsRectanglePoint(dr, newEeng))
            {
                newEeng = MathShape.ClipPointInRectangle(newEeng, dr);
                newBegin = new Point(newEeng.X - dist * Math.Cos(angle), newEeng.Y - dist * Math.Sin(angle));
                isAdjusted = true;
            }
            // A bent wall bulges past its chord, so its arc bounds are clipped into dr and both
            // ends move by the same vector, bringing the whole arc back inside.
            if (wall.Bend != 0d)
            {
                var boundsWall = Shaper.GetBoundsBentWallElement(newBegin, newEeng, wall.Bend);
                if (!dr.Contains(boundsWall))
                {
                    var boundsWallInDr = MathShape.ClipRectangleInRectangle(boundsWall, dr);
                    var moveWall = boundsWallInDr.Location - boundsWall.Location;
                    newBegin += moveWall;
                    newEeng += moveWall;
                }
            }
            // The bend check runs only if the length check passes. If either fails, the else
            // branch keeps the wall at its current points and sets isAdjusted, which later tells
            // the auxiliary-line step that the position is already fixed.
            var isLengthWallOK = Shaper.CheckLengthWall(newBegin, newEeng, valueStartJoints, valueEndJoints, m_GroupSelectedElement.Elements.ToList(), m_WallMinLength);
            var isBendOK = isLengthWallOK && Shaper.CheckCsIncludeBentWall(newBegin, newEeng, wall.Bend, valueStartJoints, valueEndJoints, m_GroupSelectedElement.Elements.ToList(), dr);
            if (isLengthWallOK && isBendOK)
            {
                // Screen coordinates of the ends, used for pixel-based endpoint magnet hit tests;
                // they are recomputed whenever a joint snap moves the ends.
                var tempNewBeginLocation = navigator.GetTargetCoords(newBegin);
                var tempNewEeng = navigator.GetTargetCoords(newEeng);

                if (isMouse && !m_PressedModifierKeys.Contains(ModifierKeys.Alt))
                {
                    // Joint, overlap and insertion snapping apply only to the three joinable wall
                    // types, and only other walls of those types are candidates.
                    if (wall.Type is WallElementType.Wall or WallElementType.Cubicle or WallElementType.WallPattern)
                    {
                        foreach (var el in m_Elements)
                        {
                            if (el is MapViewWallElement curr && !ReferenceEquals(curr, wall) && curr.Type is WallElementType.Wall or WallElementType.Cubicle or WallElementType.WallPattern)
                            {
                                if (startPreviewWallJoint == null)
                                {
                                    // The start is tried against each candidate until a joint is
                                    // found; a snap shifts both ends by one vector, and auxiliary
                                    // lines are added through the snapped point.
                                    startPreviewWallJoint = GetPreviewWallJointForDraggingWall(ref newBegin, ref newEeng, tempNewBeginLocation, curr,
                                        wall, false, m_Joints.EndPreviewWallJoint, valueStartJoints, valueEndJoints, dr);
                                    if (startPreviewWallJoint != null)
                                    {
                                        m_Joints.StartPreviewWallJoint = startPreviewWallJoint;
                                        m_AuxiliaryVerticalLines.Add(newBegin.X);
                                        m_AuxiliaryHorizontalLines.Add(newBegin.Y);
                                        isAdjusted = true;
                                        tempNewBeginLocation = navigator.GetTargetCoords(newBegin);
                                        tempNewEeng = navigator.GetTargetCoords(newEeng);
                                    }
                                }

                                if (endPreviewWallJoint == null)
                                {
                                    // Once the start is joined, isChanging is true: the end may
                                    // join only an endpoint it already matches to three decimals,
                                    // and it is not moved, so the start snap is kept.
                                    endPreviewWallJoint = GetPreviewWallJointForDraggingWall(ref newEeng, ref newBegin, tempNewEeng, curr,
                                        wall, startPreviewWallJoint != null, m_Joints.StartPreviewWallJoint, valueEndJoints, valueStartJoints, dr);
                                    if (endPreviewWallJoint != null)
                                    {
                                        m_Joints.EndPreviewWallJoint = endPreviewWallJoint;
                                        m_AuxiliaryVerticalLines.Add(newEeng.X);
                                        m_AuxiliaryHorizontalLines.Add(newEeng.Y);
                                        isAdjusted = true;
                                        tempNewBeginLocation = navigator.GetTargetCoords(newBegin);
                                        tempNewEeng = navigator.GetTargetCoords(newEeng);
                                    }
                                }
                            }

                            // Scanning stops when both ends are joined; otherwise later walls may
                            // still supply the missing joint.
                            if (startPreviewWallJoint != null && endPreviewWallJoint != null)
                            {
                                break;
                            }
                        }

                        // Each check is called left of || so it always runs and may still move the
                        // ends after an earlier adjustment. Insertion is tried only for an end
                        // that got no preview joint.
                        isAdjusted = CheckOverlappingWall(ref newBegin, ref newEeng, wall, valueStartJoints, valueEndJoints, startPreviewWallJoint, endPreviewWallJoint, isAdjusted) || isAdjusted;
                        if (startPreviewWallJoint == null)
                        {
                            isAdjusted = CheckInsertionWall(ref newBegin, ref newEeng, wall, endPreviewWallJoint, true, isAdjusted, valueStartJoints, valueEndJoints) || isAdjusted;
                        }
                        if (endPreviewWallJoint == null)
                        {
                            isAdjusted = CheckInsertionWall(ref newEeng, ref newBegin, wall, startPreviewWallJoint, false, isAdjusted, valueEndJoints, valueStartJoints) || isAdjusted;
                        }
                    }

                    // Face magnetism is the last resort, only for a straight wall that no earlier
                    // step adjusted. It starts from the raw offset with a 3-pixel tolerance, and
                    // the result is accepted only if both shifted constructor points stay inside
                    // dr; otherwise the clamped position stands.
                    if (!isAdjusted && wall.Bend == 0d)
                    {
                        var newOffset = offset;
                        var isLateral = false;
                        var isJoin = false;

                        if (CheckMagnetWallElement(ref newOffset, ref isLateral, ref isJoin, newBegin, newEeng, wall, 3d / navigator.Scale) &&
                            MathShape.IsContainsRectanglePoint(dr, wallConstructor.Begin + newOffset) &&
                            MathShape.IsContainsRectanglePoint(dr, wallConstructor.End + newOffset))
                        {
                            newBegin = wallConstructor.Begin + newOffset;
                            newEeng = wallConstructor.End + newOffset;
                            isAdjusted = true;
                        }
                    }
                }
            }
            else
            {
                // Rejected step: the wall keeps its current points.
                newBegin = wall.StartPoint;
                newEeng = wall.EndPoint;
                isAdjusted = true;
            }

            // Auxiliary-line alignment may move the ends after all earlier steps. When it does,
            // insertion is checked again with isAdjusted true, for joinable walls only and only
            // for an end with neither a preview joint nor a separation element.
            if (isMouse)
            {
                if (CheckAuciliaryLinesForWall(ref newBegin, ref newEeng, wall, isAdjusted || m_PressedModifierKeys.Contains(ModifierKeys.Alt), 5d / navigator.Scale))
                {
                    if (wall.Type is WallElementType.Wall or WallElementType.Cubicle or WallElementType.WallPattern)
                    {
                        if (startPreviewWallJoint == null && m_StartSeparationWallElement == null)
                        {
                            CheckInsertionWall(ref newBegin, ref newEeng, wall, endPreviewWallJoint, true, true, valueStartJoints, valueEndJoints);
                        }
                        if (endPreviewWallJoint == null && m_EndSeparationWallElement == null)
                        {
                            CheckInsertionWall(ref newEeng, ref newBegin, wall, startPreviewWallJoint, false, true, valueEndJoints, valueStartJoints);
                        }
                    }
                    isAdjusted = true;
                }
            }

            // The wall and its joints are updated only when an end actually changed.
            if (newBegin != wall.StartPoint || newEeng != wall.EndPoint)
            {
                wallConstructor.BeginCurrent = newBegin;
                wallConstructor.EndCurrent = newEeng;
                wall.StartPoint = wallConstructor.BeginCurrent;
                wall.EndPoint = wallConstructor.EndCurrent;
                if (wall.Type is WallElementType.Wall or WallElementType.Cubicle or WallElementType.WallPattern)
                {
                    m_Joints.UpdatedPointsWallJoints(wall, m_GroupSelectedElement.Elements.ToList());
                }
            }
            // Begin/End advance by the raw offset whether the step was snapped, clamped or
            // rejected.
            wallConstructor.Begin += offset;
            wallConstructor.End += offset;
        }

        /// <summary>
        /// Tests whether checkPoint, one end of the dragged wall, should join an end of current. If
        /// so, it returns the preview joint and moves checkPoint and otherPoint by the same vector
        /// onto that end. Current's start is tried before its end, and an end already joined to
        /// wall is skipped. With isChanging false the test is a magnet hit test on the screen point
        /// targetCheckPoint; with true it needs equality to three decimals and the shift is zero.
        /// The shift is kept only if walls joined at either end keep the minimum length and both
        /// shifted points stay inside cs; otherwise null is returned and the points are left
        /// unchanged.
        /// </summary>
        private PreviewWallJoint GetPreviewWallJointForDraggingWall(ref Point checkPoint, ref Point otherPoint, Point targetCheckPoint, MapViewWallElement current,
            MapViewWallElement wall, bool isChanging, PreviewWallJoint otherPreviewWallJoint, Dictionary<MapViewWallElement, JointType> checkWallJoints, Dictionary<MapViewWallElement, JointType> otherWallJoints, Rect cs)
        {
            var adjusterCheckPoint = new Vector();
            PreviewWallJoint previewWallJoint = null;
            if (!m_Joints.ContainsJoints(current, JointType.Start, wall) && (isChanging ? Shaper.IsEqualPointsRounding(checkPoint, current.StartPoint, 3) : current.ContainsStartPointMagnet(targetCheckPoint)))
            {
                previewWallJoint = new PreviewWallJoint(current, JointType.Start, wall);
                // Vector from the dragged end to current's start; adding it to both ends
                // translates the wall onto the joint.
                adjusterCheckPoint = isChanging ? new Vector() : current.StartPoint - checkPoint;
            }
            else if (!m_Joints.ContainsJoints(current, JointType.End, wall) && (isChanging ? Shaper.IsEqualPointsRounding(checkPoint, current.EndPoint, 3) : current.ContainsEndPointMagnet(targetCheckPoint)))
            {
                previewWallJoint = new PreviewWallJoint(current, JointType.End, wall);
                adjusterCheckPoint = isChanging ? new Vector() : current.EndPoint - checkPoint;
            }
            if (previewWallJoint != null)
            {
                if (Shaper.CheckLengthWallJoints(checkPoint + adjusterCheckPoint, checkWallJoints, m_GroupSelectedElement.Elements.ToList(), m_WallMinLength) &&
                    Shaper.CheckLengthWallJoints(otherPoint + adjusterCheckPoint, otherWallJoints, m_GroupSelectedElement.Elements.ToList(), m_WallMinLength) &&
                        MathShape.IsContainsRectanglePoint(cs, checkPoint + adjusterCheckPoint) &&
                        MathShape.IsContainsRectanglePoint(cs, otherPoint + adjusterCheckPoint))
                {
                    checkPoint += adjusterCheckPoint;
                    otherPoint += adjusterCheckPoint;
                }
                else
                {
                    previewWallJoint = null;
                }
            }

            return previewWallJoint;
        }

        /// <summary>
        /// Snaps the whole group by letting each straight group wall that has a constructor try
        /// face magnetism in turn. Corrections build up in offset, so each wall is tested at the
        /// position already corrected by earlier walls. The lateral and join flags are shared by
        /// all walls, so a direction that has snapped is not snapped again, and the loop stops once
        /// both have. Returns true if either flag ends up set.
        /// </summary>
        private bool CheckMagnetGroupWallElements(ref Vector offset, MapViewNavigator navigator, Dictionary<int, WallConstructor> wallConstructors, GroupSelectedConstructor groupSelectedConstructor)
        {
            var isLateralSides = false;
            var isJoinSides = false;
            WallConstructor wallElementConstructorForLine = null;
            Point begin, end;
            foreach (var element in m_GroupSelectedElement.Elements)
            {
                if (element is MapViewWallElement wall && wall.Bend == 0d && wallConstructors.TryGetValue(wall.Id, out var wallConstructor))
                {
                    // The first wall that snaps becomes the reference, and every wall is tried
                    // until then. After that, a wall is tried only if the rounded angle between
                    // its constructor vector and the reference's passes the 90-degree test.
                    var isAnglesOK = wallElementConstructorForLine == null;
                    if (wallElementConstructorForLine != null)
                    {
                        var angle = Math.Round(Vector.AngleBetween(wallConstructor.End - wallConstructor.Begin, wallElementConstructorForLine.End - wallElementConstructorForLine.Begin));
                        if ((angle % 90d) < 0.1)
                        {
                            // A perpendicular wall's long faces are parallel to the reference's
                            // end faces, so the flags are swapped into this wall's frame and it
                            // becomes the new reference.
                            if (Math.Abs(angle) == 90d)
                            {
                                wallElementConstructorForLine = wallConstructor;
                                (isLateralSides, isJoinSides) = (isJoinSides, isLateralSides);
                            }
                            isAnglesOK = true;
                        }
                    }

                    if (isAnglesOK)
                    {
                        begin = wallConstructor.Begin + offset;
                        end = wallConstructor.End + offset;

                        if (CheckMagnetWallElement(ref offset, ref isLateralSides, ref isJoinSides, begin, end, wall, 3d / navigator.Scale, wallConstructors, groupSelectedConstructor))
                        {
                            if (wallElementConstructorForLine == null)
                            {
                                wallElementConstructorForLine = wallConstructor;
                            }
                        }
                        if (isLateralSides && isJoinSides)
                        {
                            break;
                        }
                    }
                }
            }

            return isLateralSides || isJoinSides;
        }

        /// <summary>
        /// Returns false if moving the group by offset would make any group wall intersect a wall
        /// outside the group, and true otherwise. For resize handles the new points come from
        /// GetParametersMove/GetOffsetPoint, using a copy of the constructor that carries the
        /// candidate offset; for None, Select and Move they are plain translations. A group with no
        /// walls that have constructors returns true.
        /// </summary>
        private bool CheckOffsetIsOverlapWalls(Vector offset, Dictionary<int, WallConstructor> wallConstructors, GroupSelectedConstructor groupConstructor)
        {
            Point newBeginPoint, newEndPoint;
            GroupSelectedConstructor newGroupConstructor;
            double sinValue, cosValue, centerX, centerY, tTop, tBottom, tLeft, tRight;
            bool isRotate;

            if (groupConstructor != null && groupConstructor.Type != GroupSelectedConstructor.MoveType.None &&
                groupConstructor.Type != GroupSelectedConstructor.MoveType.Select && groupConstructor.Type != GroupSelectedConstructor.MoveType.Move)
            {
                newGroupConstructor = new GroupSelectedConstructor(groupConstructor)
                {
                    Offset = offset
                };
                isRotate = true;
                MapViewGroupSelectedElement.GetParametersMove(out sinValue, out cosValue, out centerX, out centerY, out tTop, out tBottom, out tLeft, out tRight, newGroupConstructor, groupConstructor);
            }
            else
            {
                // Placeholder values; the translation branch never reads them.
                sinValue = cosValue = centerX = centerY = tTop = tBottom = tLeft = tRight = 0d;
                isRotate = false;
            }

            foreach (var element in m_GroupSelectedElement.Elements)
            {
                if (element is MapViewWallElement wall && wallConstructors.TryGetValue(wall.Id, out var wallConstructor))
                {
                    if (isRotate)
                    {
                        newBeginPoint = MapViewGroupSelectedElement.GetOffsetPoint(wallConstructor.Begin, sinValue, cosValue, centerX, centerY, tTop, tBottom, tLeft, tRight);
                        newEndPoint = MapViewGroupSelectedElement.GetOffsetPoint(wallConstructor.End, sinValue, cosValue, centerX, centerY, tTop, tBottom, tLeft, tRight);
                    }
                    else
                    {
                        newBeginPoint = wallConstructor.Begin + offset;
                        newEndPoint = wallConstructor.End + offset;
                    }

                    // The candidate wall shape, bend included, is tested against each wall outside
                    // the group, and the first hit ends the check.
                    Shaper.GetWallCorners(newBeginPoint, newEndPoint, wall.Width, wall.Bend, out var sideLeft1, out var sideLeft2, out var sideRight1, out var sideRight2);
                    foreach (var checkWall in m_Elements)
                    {
                        if (checkWall is MapViewWallElement checkWallElement && !m_GroupSelectedElement.Elements.Contains(checkWall))
                        {
                            if (Shaper.IsIntersectWalls(newBeginPoint, newEndPoint, sideLeft1, sideLeft2, sideRight1, sideRight2, wall.Bend, checkWallElement))
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Tries to pull checkWall, placed at begin-end, onto a nearby straight wall and adds the
        /// correction to offset. Its faces come in a fixed order: 0 and 2 are tied to the start and
        /// end joints, 1 and 3 carry the lateral flag. Each face flag means null never snap, false
        /// may snap, true already snapped, and a face at an end with joints starts as null. Group
        /// callers also pass wallConstructors and groupConstructor, which add the resize rules and
        /// the overlap check.
        /// </summary>
        private bool CheckMagnetWallElement(ref Vector offset, ref bool isLateralSides, ref bool isJoinSides, Point begin, Point end, MapViewWallElement checkWall, double magnetValue, Dictionary<int, WallConstructor> wallConstructors = null, GroupSelectedConstructor groupConstructor = null)
        {
            double cosAngle;
            var startJoints = m_Joints.GetValueJoints(checkWall, JointType.Start);
            var endJoints = m_Joints.GetValueJoints(checkWall, JointType.End);

            // The corner rectangle grown by magnetValue on each side is the catch area; only walls
            // it intersects are considered.
            Shaper.GetWallCornersWithBorderWidth(begin, end, checkWall.Width, out var checkSideCorner1, out var checkSideCorner2, out var checkSideCorner3, out var checkSideCorner4, magnetValue);
            Shaper.GetWallCorners(begin, end, checkWall.Width, checkWall.Bend, out var checkSideLeft1, out var checkSideLeft2, out var checkSideRight1, out var checkSideRight2);

            var sidesCheckWall = new[]
            {
                (checkSideLeft1, checkSideLeft2, startJoints == null ? (bool?)isJoinSides : null),
                (checkSideLeft1, checkSideRight1, (bool?)isLateralSides),
                (checkSideRight1, checkSideRight2, endJoints == null ? (bool?)isJoinSides : null),
                (checkSideLeft2, checkSideRight2, (bool?)isLateralSides)
            };

            if (wallConstructors != null && groupConstructor != null)
            {
                if (wallConstructors.TryGetValue(checkWall.Id, out var wallConstructor))
                {
                    CheckMagnetWallSidesWhenResize(sidesCheckWall, wallConstructor, groupConstructor);
                }
            }

            foreach (var element in m_Elements)
            {
                if (element is MapViewWallElement wall)
                {
                    // Candidates exclude the wall itself, group members, bent walls and walls
                    // joined at either end; ?. with != true treats a missing joint map as no
                    // joint.
                    if (wall != checkWall && !m_GroupSelectedElement.Elements.Contains(wall) && wall.Bend == 0d &&
                        startJoints?.ContainsKey(wall) != true && endJoints?.ContainsKey(wall) != true)
                    {
                        // Whole-degree angle between the two walls; CheckMagnetWallSides pairs
                        // faces only at exactly 0, 90, -90 and ±180.
                        cosAngle = Math.Round(Vector.AngleBetween(end - begin, wall.EndPoint - wall.StartPoint));
                        if ((cosAngle) % 90d < 0.1)
                        {
                            if (MathShape.IsIntersectRectangles(checkSideCorner1, checkSideCorner2, checkSideCorner3, checkSideCorner4, wall.StartCorner1, wall.StartCorner2, wall.EndCorner1, wall.EndCorner2))
                            {
                                if (CheckMagnetWallSides(out var newOffset, sidesCheckWall, wall, cosAngle))
                                {
                                    // In group mode the accumulated offset plus this correction
                                    // must not make the group overlap other walls; single-wall
                                    // calls skip this test.
                                    if (!(wallConstructors != null && groupConstructor != null) || CheckOffsetIsOverlapWalls(newOffset + offset, wallConstructors, groupConstructor))
                                    {
                                        offset += newOffset;
                                        // The faces are shifted so later candidates are tested
                                        // from the snapped position. The face marked true by
                                        // GetOffsetMagnetSides sets the flag for its direction:
                                        // even indices are join faces, odd indices are lateral.
                                        for (var i = 0; i < sidesCheckWall.Length; i++)
                                        {
                                            sidesCheckWall[i].Item1 += newOffset;
                                            sidesCheckWall[i].Item2 += newOffset;
                                            if (i % 2 == 0)
                                            {
                                                isJoinSides = isJoinSides || sidesCheckWall[i].Item3 == true;
                                            }
                                            else
                                            {
                                                isLateralSides = isLateralSides || sidesCheckWall[i].Item3 == true;
                                            }
                                        }
                                        if (isLateralSides && isJoinSides)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Flags passed in as true also count, so a true result may come from an earlier snap
            // rather than this call.
            return isLateralSides || isJoinSides;
        }

        /// <summary>
        /// During a group resize, sets to null every face of the wall that is not on a moving edge
        /// of the group, so only faces on the dragged edge can snap. With Shift held, or when the
        /// wall fails the rounded axis-angle test, the list stays empty and all faces are disabled.
        /// For None, Select and Move nothing changes.
        /// </summary>
        private void CheckMagnetWallSidesWhenResize((Point, Point, bool?)[] sidesCheckWall, WallConstructor wallConstructor, GroupSelectedConstructor groupConstructor)
        {
            if (groupConstructor.Type != GroupSelectedConstructor.MoveType.Select && groupConstructor.Type != GroupSelectedConstructor.MoveType.Move && groupConstructor.Type != GroupSelectedConstructor.MoveType.None)
            {
                var wallConstructorVector = wallConstructor.End - wallConstructor.Begin;
                var cosAngle = Math.Round(Vector.AngleBetween(wallConstructorVector, new Vector(1d, 0d)));
                var check = new List<int>(4);
                if (!m_PressedModifierKeys.Contains(ModifierKeys.Shift) && cosAngle % 90 < 0.1)
                {
                    bool beginIsContain = false, endIsContain = false;
                    switch (groupConstructor.Type)
                    {
                        case GroupSelectedConstructor.MoveType.MoveTop:
                        case GroupSelectedConstructor.MoveType.MoveTopLeft:
                        case GroupSelectedConstructor.MoveType.MoveTopRight:
                            beginIsContain = MathShape.IsContainsLinePoint(groupConstructor.TopLeft, groupConstructor.TopRight, wallConstructor.Begin);
                            endIsContain = MathShape.IsContainsLinePoint(groupConstructor.TopLeft, groupConstructor.TopRight, wallConstructor.End);
                            break;
                        case GroupSelectedConstructor.MoveType.MoveBottom:
                        case GroupSelectedConstructor.MoveType.MoveBottomLeft:
                        case GroupSelectedConstructor.MoveType.MoveBottomRight:
                            beginIsContain = MathShape.IsContainsLinePoint(groupConstructor.BottomLeft, groupConstructor.BottomRight, wallConstructor.Begin);
                            endIsContain = MathShape.IsContainsLinePoint(groupConstructor.BottomLeft, groupConstructor.BottomRight, wallConstructor.End);
                            break;
                    }

                    // Both ends on the moving top or bottom edge means the wall runs along it, so
                    // long faces 1 and 3 may snap; with only one end on it, just that end's face
                    // may (0 for begin, 2 for end). Example: MoveTopLeft with a horizontal wall on
                    // the top edge whose begin is also on the left edge yields 1, 3 and 0.
                    if (beginIsContain && endIsContain)
                    {
                        check.Add(1);
                        check.Add(3);
                    }
                    else if (beginIsContain)
                    {
                        check.Add(0);
                    }
                    else if (endIsContain)
                    {
                        check.Add(2);
                    }

                    beginIsContain = false;
                    endIsContain = false;
                    switch (groupConstructor.Type)
                    {
                        case GroupSelectedConstructor.MoveType.MoveLeft:
                        case GroupSelectedConstructor.MoveType.MoveTopLeft:
                        case GroupSelectedConstructor.MoveType.MoveBottomLeft:
                            beginIsContain = MathShape.IsContainsLinePoint(groupConstructor.TopLeft, groupConstructor.BottomLeft, wallConstructor.Begin);
                            endIsContain = MathShape.IsContainsLinePoint(groupConstructor.TopLeft, groupConstructor.BottomLeft, wallConstructor.End);
                            break;
                        case GroupSelectedConstructor.MoveType.MoveRight:
                        case GroupSelectedConstructor.MoveType.MoveTopRight:
                        case GroupSelectedConstructor.MoveType.MoveBottomRight:
                            beginIsContain = MathShape.IsContainsLinePoint(groupConstructor.TopRight, groupConstructor.BottomRight, wallConstructor.Begin);
                            endIsContain = MathShape.IsContainsLinePoint(groupConstructor.TopRight, groupConstructor.BottomRight, wallConstructor.End);
                            break;
                    }

                    if (beginIsContain && endIsContain)
                    {
                        check.Add(1);
                        check.Add(3);
                    }
                    else if (beginIsContain)
                    {
                        check.Add(0);
                    }
                    else if (endIsContain)
                    {
                        check.Add(2);
                    }
                }
                // Faces not listed lose their flag; faces already null stay null, so an end with
                // joints stays excluded.
                for (var index = 0; index < sidesCheckWall.Length; index++)
                {

                    if (!check.Contains(index) && sidesCheckWall[index].Item3 != null)
                    {
                        sidesCheckWall[index].Item3 = null;
                    }
                }
            }
        }

        /// <summary>
        /// Orders the target wall's faces so that sidesWall[i] is the face checked face i would
        /// meet, for the given rounded angle. Example: at 0 degrees the walls point the same way,
        /// so checked face 0 pairs with the target's end face, and the lateral faces pair with
        /// target long faces. A target end face carries whether that end is joined, and long faces
        /// carry false. Any other angle gives no snap.
        /// </summary>
        private bool CheckMagnetWallSides(out Vector offset, (Point, Point, bool?)[] sidesCheckWall, MapViewWallElement wall, double angle)
        {
            var isStartJoin = m_Joints.ContainsJoint(wall, JointType.Start);
            var isEndJoin = m_Joints.ContainsJoint(wall, JointType.End);
            offset = new Vector();

            Shaper.GetWallCorners(wall, out var sideCorner1, out var sideCorner2, out var sideCorner3, out var sideCorner4);
            (Point, Point, bool)[] sidesWall;

            if (angle == 0d)
            {
                sidesWall = new[] { (sideCorner3, sideCorner4, isEndJoin), (sideCorner2, sideCorner4, false), (sideCorner1, sideCorner2, isStartJoin), (sideCorner1, sideCorner3, false) };
            }
            else if (angle == 180d || angle == -180d)
            {
                sidesWall = new[] { (sideCorner1, sideCorner2, isStartJoin), (sideCorner1, sideCorner3, false), (sideCorner3, sideCorner4, isEndJoin), (sideCorner2, sideCorner4, false) };
            }
            else if (angle == 90d)
            {
                sidesWall = new[] { (sideCorner1, sideCorner3, false), (sideCorner3, sideCorner4, isEndJoin), (sideCorner2, sideCorner4, false), (sideCorner1, sideCorner2, isStartJoin) };
            }
            else if (angle == -90d)
            {
                sidesWall = new[] { (sideCorner2, sideCorner4, false), (sideCorner1, sideCorner2, isStartJoin), (sideCorner1, sideCorner3, false), (sideCorner3, sideCorner4, isEndJoin) };
            }
            else
            {
                sidesWall = null;
            }

            return sidesWall != null && GetOffsetMagnetSides(out offset, sidesCheckWall, sidesWall);
        }

        /// <summary>
        /// Computes an offset for each face pair whose segments overlap and picks the shortest. It
        /// accepts it only if the checked face is free (false), the opposite checked face has not
        /// snapped, and the target face is not at a joined end. On success the chosen face is
        /// marked true in sides1, which the caller reads back; otherwise offset is zero.
        /// </summary>
        private bool GetOffsetMagnetSides(out Vector offset, (Point, Point, bool?)[] sides1, (Point, Point, bool)[] sides2)
        {
            var offsetSide = new Dictionary<int, Vector>();
            for (var i = 0; i < sides1.Length && i < sides2.Length; i++)
            {
                if (GetOffsetMagnetTwoSide(out var side, sides1[i].Item1, sides1[i].Item2, sides2[i].Item1, sides2[i].Item2))
                {
                    offsetSide.Add(i, side);
                }
            }

            // index starts at -1, which is never a key, so the first entry enumerated is taken; a
            // later one replaces it only if strictly shorter, so ties keep the earlier one.
            // Example: offsets {1: (0,2), 3: (0,-1.5)} choose 3.
            int index = -1;
            foreach (var side in offsetSide)
            {
                if (offsetSide.TryGetValue(index, out var max) && max.Length <= side.Value.Length)
                {
                    continue;
                }
                index = side.Key;
            }

            // Opposite face of the chosen one: index+2 when in range, else index-2, so 3 maps to
            // 1. A wall already snapped on one face is not snapped on the face opposite it. For an
            // empty dictionary the TryGetValue below fails first, so this value is not used.
            var indexLifting = index + 2 < sides1.Length ? index + 2 : index - 2 >= 0 ? index - 2 : 0;
            if (offsetSide.TryGetValue(index, out offset) && sides1.Length >= index && sides1[index].Item3 != null && sides1[index].Item3 == false &&
                    (sides1.Length < indexLifting || sides1[indexLifting].Item3 == null || sides1[indexLifting].Item3 == false) &&
                    (sides2.Length < index || sides2[index].Item3 == false))
            {
                // CheckMagnetWallElement turns this mark into the lateral or join flag.
                sides1[index].Item3 = true;
                return true;
            }
            offset = new Vector();
            return false;
        }

        /// <summary>
        /// Finds the vector that moves the checked side p11-p12 onto the line of the target side
        /// p21-p22, using the offset from p11 or p12 to its projection on that line.
        /// </summary>
        private bool GetOffsetMagnetTwoSide(out Vector offset, Point p11, Point p12, Point p21, Point p22)
        {
            // Example, taking the projection as the foot of the perpendicular: checked (0,0)-(4,0)
            // and target (1,2)-(5,2) give p1 (0,2) and offset1 (0,2); p1 lies off the target
            // segment, but the shifted side (0,2)-(4,2) contains (1,2), so offset1 is returned.
            var p1 = MathShape.ProjectionPointOnLine(p11, p21, p22);
            var p2 = MathShape.ProjectionPointOnLine(p12, p21, p22);
            var offset1 = p1 - p11;
            var offset2 = p2 - p12;
            // The first projection is used when its foot lies on the target side, or when the
            // shifted checked side covers an end of the target side, i.e. the two segments overlap
            // along their length. Otherwise the second end is tried. With no overlap there is no
            // offset, so faces that are parallel but disjoint never attract.
            var result = MathShape.IsContainsLinePoint(p21, p22, p1) || MathShape.IsContainsLinePoint(p11 + offset1, p12 + offset1, p21) ? offset1 :
                MathShape.IsContainsLinePoint(p21, p22, p2) || MathShape.IsContainsLinePoint(p11 + offset2, p12 + offset2, p22) ? offset2 :
                (Vector?)null;
            // With no overlap, offset is the zero vector and false is returned.
            offset = result.GetValueOrDefault();
            return result.HasValue;
        }
    }
}
