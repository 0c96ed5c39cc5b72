/*
 * Decides what a mouse press over wall elements will drag, then applies each drag step to the
 * walls. A press over a group selection yields a capture request whose payload pairs a
 * GroupSelectedConstructor with a WallConstructor per wall id. A press over a wall outside the
 * group yields a request for that wall and every wall reachable through its joints. During a drag,
 * group steps are clipped to the navigator's origin rectangle, snapped to nearby walls and
 * auxiliary lines, then handed to m_GroupSelectedElement; single-wall steps are clipped and
 * snapped to joint previews, auxiliary lines, axes and insertion points before the wall and its
 * joints are updated. The methods share m_GroupSelectedElement, m_Joints, m_PlanningElement, the
 * auxiliary line lists and m_PressedModifierKeys, so the modifiers held at press time and at each
 * step decide which snapping runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using MathShape = LorlaTo.Controls.MathShape;

namespace LorlaTo.Controls.Planning
{
    /// <summary>
    /// Wall MapView tool.
    /// </summary>
    public partial class MapViewWallTool : MapViewTool, IDisposable
    {
        /// <summary>
        /// Gets the drag capture request for group WallElements.
        /// </summary>
        /// <param name="position">Current position of the mouse.</param>
        /// <returns>Drag capture request object.</returns>
        private DragCaptureRequest GetDragCaptureRequestForGroupWallElements(Point position, out MapViewWallElement hoveredWall)
        {
            // The result is null when Control is held and no wall lies under the pointer. It is
            // also null when the pointer is on no resize handle, outside the group's area, and on
            // neither a group wall nor any other wall.
            DragCaptureRequest request = null;
            hoveredWall = null;
            // Holds one constructor per group wall keyed by Id, including walls not under the
            // pointer, whose transform type stays None. Dictionary.Add throws if two group walls
            // share an Id.
            Dictionary<int, WallConstructor> wallConstructors = new Dictionary<int, WallConstructor>();
            // Ends up as the last group wall that matched in the loop, because each later match
            // overwrites the earlier one.
            MapViewWallElement checkedWall = null;
            foreach (MapViewWallElement element in m_GroupSelectedElement.Aggregation.Elements.OfType<MapViewWallElement>())
            {
                WallTransformType wtt = WallTransformType.None;
                // Hover markers are cleared on every group wall first, so only a wall whose
                // endpoint is hit on this press shows one.
                element.IsHoverBegin = false;
                element.IsHoverEnd = false;
                // With Control held only the wall body counts, so endpoints cannot be grabbed.
                // Otherwise the start point is tested before the end point, and both before the
                // body; the first that matches sets the transform type.
                if (m_PressedModifierKeys.Contains(ModifierKeys.Control))
                {
                    if (element.Contains(position))
                    {
                        wtt = WallTransformType.Location;
                        checkedWall = element;
                    }
                }
                else if (element.ContainsStartPoint(position))
                {
                    wtt = WallTransformType.LocationBeginPoint;
                    checkedWall = element;
                    element.IsHoverBegin = true;
                }
                else if (element.ContainsEndPoint(position))
                {
                    wtt = WallTransformType.LocationEndPoint;
                    checkedWall = element;
                    element.IsHoverEnd = true;
                }
                else if (element.Contains(position))
                {
                    wtt = WallTransformType.Location;
                    checkedWall = element;
                }

                // Records the wall's points at press time together with how the wall was hit.
                WallConstructor wc = new WallConstructor(element.StartPoint, element.EndPoint, wtt);
                wallConstructors.Add(element.Id, wc);
            }

            // Walls outside the group are searched only when no group wall was hit, or when the
            // hit was on a group wall's body. A grabbed group endpoint therefore takes priority
            // over any outside wall.
            if (checkedWall == null || (wallConstructors.TryGetValue(checkedWall.Id, out WallConstructor checkedConstructor) && checkedConstructor.Type == WallTransformType.Location))
            {
                foreach (MapViewWallElement element in m_PlanningElement.Walls.Elements.OfType<MapViewWallElement>())
                {
                    // An outside wall under the pointer ends the search at once if the hit is on
                    // its start or end point. A body hit is kept only when no group wall was hit
                    // and no earlier outside wall was found, so the first body hit is kept unless
                    // a later wall's endpoint hit replaces it.
                    if (!m_GroupSelectedElement.Aggregation.Elements.Contains(element) && element.Contains(position))
                    {
                        if (element.ContainsStartPoint(position))
                        {
                            hoveredWall = element;
                            break;
                        }

                        if (element.ContainsEndPoint(position))
                        {
                            hoveredWall = element;
                            break;
                        }

                        if (checkedWall == null && hoveredWall == null)
                        {
                            hoveredWall = element;
                        }
                    }
                }
            }

            // When no outside wall qualifies, the hit group wall becomes the hovered one, so
            // hoveredWall stays null only if no wall at all was hit.
            if (hoveredWall == null && checkedWall != null)
            {
                hoveredWall = checkedWall;
            }

            // Without Control a request is always attempted; with Control one is built only when
            // some wall lies under the pointer.
            if (!m_PressedModifierKeys.Contains(ModifierKeys.Control) || hoveredWall != null)
            {
                GroupSelectedConstructor.MoveType mt = GroupSelectedConstructor.MoveType.None;
                Cursor cursor = Cursors.Arrow;
                // Resize handles are offered only for a multi-element group without Control. Every
                // element must also be a wall element that is either not of type Wall or has a
                // bend of zero to three decimals, so one bent wall disables resizing for the whole
                // group.
                if (m_GroupSelectedElement.Count > 1 && !m_PressedModifierKeys.Contains(ModifierKeys.Control))
                {
                    if (m_GroupSelectedElement.Aggregation.Elements.All(el => el is MapViewWallElement me && (me.Type != WallElementType.Wall || Math.Round(me.Bend, 3) == 0)))
                    {
                        // Rounded to two decimals, so a group lying along a single line counts as
                        // zero-size in that direction, and corner handles need both sizes nonzero.
                        // Example: walls all on one horizontal line give height 0, so a press on
                        // the top-left handle skips MoveTopLeft and MoveTop and becomes MoveLeft.
                        double width = Math.Round(m_GroupSelectedElement.Width, 2);
                        double height = Math.Round(m_GroupSelectedElement.Height, 2);
                        if (width != 0 && height != 0 && m_GroupSelectedElement.ContainsTopLeft(position))
                        {
                            mt = GroupSelectedConstructor.MoveType.MoveTopLeft;
                            cursor = Cursors.SizeNWSE;
                        }
                        else if (width != 0 && height != 0 && m_GroupSelectedElement.ContainsTopRight(position))
                        {
                            mt = GroupSelectedConstructor.MoveType.MoveTopRight;
                            cursor = Cursors.SizeNESW;
                        }
                        else if (width != 0 && height != 0 && m_GroupSelectedElement.ContainsBottomLeft(position))
                        {
                            mt = GroupSelectedConstructor.MoveType.MoveBottomLeft;
                            cursor = Cursors.SizeNESW;
                        }
                        else if (width != 0 && height != 0 && m_GroupSelectedElement.ContainsBottomRight(position))
                        {
                            mt = GroupSelectedConstructor.MoveType.MoveBottomRight;
                            cursor = Cursors.SizeNWSE;
                        }
                        else if (height != 0 && (m_GroupSelectedElement.ContainsTop(position) || (width == 0 && m_GroupSelectedElement.ContainsTopLeft(position))))
                        {
                            mt = GroupSelectedConstructor.MoveType.MoveTop;
                            cursor = Cursors.SizeNS;
                        }
                        else if (height != 0 && (m_GroupSelectedElement.ContainsBottom(position) || (width == 0 && m_GroupSelectedElement.ContainsBottomLeft(position))))
                        {
                            mt = GroupSelectedConstructor.MoveType.MoveBottom;
                            cursor = Cursors.SizeNS;
                        }
                        else if (width != 0 && (m_GroupSelectedElement.ContainsLeft(position) || (height == 0 && m_GroupSelectedElement.ContainsTopLeft(position))))
                        {
                            mt = GroupSelectedConstructor.MoveType.MoveLeft;
                            cursor = Cursors.SizeWE;
                        }
                        else if (width != 0 && (m_GroupSelectedElement.ContainsRight(position) || (height == 0 && m_GroupSelectedElement.ContainsTopRight(position))))
                        {
                            mt = GroupSelectedConstructor.MoveType.MoveRight;
                            cursor = Cursors.SizeWE;
                        }

                        // The request carries the group constructor and the per-wall constructors
                        // as one tuple payload, with hoveredWall's Id, or 0 when no wall is
                        // hovered.
                        if (mt != GroupSelectedConstructor.MoveType.None)
                        {
                            GroupSelectedConstructor constructor = new GroupSelectedConstructor(m_GroupSelectedElement.Bounds, mt, hoveredWall?.Id ?? 0);
                            request = CreateDragCaptureRequest(cursor, (constructor, wallConstructors));
                        }
                    }
                }

                // Falls back to a whole-group move, which is the only group path left when Control
                // is held.
                if (request == null)
                {
                    // A move starts when the pointer is inside the group's area or when the hit
                    // wall belongs to the group.
                    if (m_GroupSelectedElement.Contains(position) || m_GroupSelectedElement.Aggregation.Elements.Contains(checkedWall))
                    {
                        mt = GroupSelectedConstructor.MoveType.Move;
                        // Without Control the move shows SizeAll; with Control the cursor is Hand
                        // when a wall is hovered.
                        cursor = m_PressedModifierKeys.Contains(ModifierKeys.Control) ? hoveredWall != null ? Cursors.Hand : Cursors.Arrow : Cursors.SizeAll;
                        GroupSelectedConstructor constructor = new GroupSelectedConstructor(m_GroupSelectedElement.Bounds, mt, hoveredWall?.Id ?? 0);
                        request = CreateDragCaptureRequest(cursor, (constructor, wallConstructors));
                    }
                    else if (hoveredWall != null)
                    {
                        // The pointer is over an outside wall only, so the press selects that
                        // wall's joined chain instead of moving the group.
                        request = GetDragCaptureRequestHoveredGroupElements(hoveredWall);
                    }
                }
            }

            return request;
        }

        /// <summary>
        /// Gets the drag capture request for hovered group elements.
        /// </summary>
        /// <param name="hoveredWall">Hovered wall element.</param>
        /// <returns>Drag capture request object.</returns>
        private DragCaptureRequest GetDragCaptureRequestHoveredGroupElements(MapViewWallElement hoveredWall)
        {
            // Collects the hovered wall plus every wall reachable through joints, marks them all
            // as Selection, and frames them with their combined bounds under MoveType.Select.
            Dictionary<int, WallConstructor> wallConstructors = new Dictionary<int, WallConstructor>();
            MapViewWallElement[] elements = GetWallElementJoints(hoveredWall).ToArray();
            foreach (MapViewWallElement element in elements)
            {
                // Keeps Dictionary.Add from throwing if an Id appears twice in the joint list.
                if (!wallConstructors.ContainsKey(element.Id))
                {
                    WallConstructor wc = new WallConstructor(element.StartPoint, element.EndPoint, WallTransformType.Selection);
                    wallConstructors.Add(element.Id, wc);
                }
            }

            // hoveredWall must not be null here, because its Id is read directly.
            GroupSelectedConstructor constructor = new GroupSelectedConstructor(Shaper.GetBoundsWallElements(elements), GroupSelectedConstructor.MoveType.Select, hoveredWall.Id);
            return CreateDragCaptureRequest(Cursors.Hand, (constructor, wallConstructors));
        }

        /// <summary>
        /// Gets the collection of joints of the wall element.
        /// </summary>
        /// <param name="element">MapViewWallElement element.</param>
        /// <returns>The collection of joints of the wall element.</returns>
        private List<MapViewWallElement> GetWallElementJoints(MapViewWallElement element)
        {
            // The start element is seeded first, so the recursive walk treats it as already
            // visited and never adds it again.
            List<MapViewWallElement> elements = new List<MapViewWallElement>
            {
                element
            };

            // Both ends are followed, so the result spans the chain in both directions from the
            // element. The order is the element, then the walls reached from its start, then those
            // reached from its end, each depth first.
            if (m_Joints.TryGetValueJoints(element, JointType.Start, out Dictionary<MapViewWallElement, JointType> startJoints))
            {
                GetWallElementJoints(elements, startJoints);
            }

            if (m_Joints.TryGetValueJoints(element, JointType.End, out Dictionary<MapViewWallElement, JointType> endJoints))
            {
                GetWallElementJoints(elements, endJoints);
            }

            return elements;
        }

        /// <summary>
        /// Gets the collection of joints of the wall element.
        /// </summary>
        /// <param name="elements">List of wall-elements joints.</param>
        /// <param name="joints">Collection of the specified wall-element joints.</param>
        private void GetWallElementJoints(List<MapViewWallElement> elements, Dictionary<MapViewWallElement, JointType> joints)
        {
            // Depth-first walk over one joint set that appends each unvisited joined wall and
            // recurses from it.
            foreach (KeyValuePair<MapViewWallElement, JointType> joint in joints)
            {
                bool isContains = false;
                // Membership is tested by reference or by Id. This visited check is what stops the
                // recursion on closed loops of walls.
                foreach (MapViewWallElement element in elements)
                {
                    if (element == joint.Key || element.Id == joint.Key.Id)
                    {
                        isContains = true;
                        break;
                    }
                }

                // Only walls present in the planning walls or in the group selection are added, so
                // a joint to any other element ends the walk there.
                if (!isContains && (m_PlanningElement.Walls.Elements.Contains(joint.Key) || m_GroupSelectedElement.Aggregation.Elements.Contains(joint.Key)))
                {
                    elements.Add(joint.Key);
                    // The walk continues from the far end of the joined wall: a joint at its Start
                    // leads to its End joints, and an End joint leads to its Start joints.
                    // Example: A's end meets B's start, so B's End joints are searched next. A
                    // None joint type searches None.
                    JointType searchJoint = joint.Value == JointType.Start ? JointType.End : joint.Value == JointType.End ? JointType.Start : JointType.None;
                    if (m_Joints.TryGetValueJoints(joint.Key, searchJoint, out Dictionary<MapViewWallElement, JointType> objJoints))
                    {
                        GetWallElementJoints(elements, objJoints);
                    }
                }
            }
        }

        /// <summary>
        /// Continue dragging group-wall-elements.
        /// </summary>
        /// <param name="navigator">MapViewNavigator.</param>
        /// <param name="offset">Offset.</param>
        /// <param name="wallConstructors">Wall-element constructors by wall id.</param>
        /// <param name="groupSelectedConstructor">Transformation constructor.</param>
        private void DragContinueLocationGroupWallElements(MapViewNavigator navigator, Vector offset, Dictionary<int, WallConstructor> wallConstructors, GroupSelectedConstructor groupSelectedConstructor)
        {
            // The navigator's origin rectangle is the limit that a moved group may not leave.
            Rect border = navigator.OriginRectangle;
            // Divides by Scale so the step matches the origin rectangle's units. Example: a move
            // of 20 at Scale 2 becomes 10.
            offset /= navigator.Scale;
            Vector checkOffset = offset;
            var isClippedOrInMagnetZone = false;
            // Only plain moves and selections are clipped here; resize types receive the border
            // inside MoveElementsBySideOrPoint instead.
            if (groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Select || groupSelectedConstructor.Type == GroupSelectedConstructor.MoveType.Move)
            {
                var checkingRect = groupSelectedConstructor.Bounds;
                checkingRect.Offset(offset);
                if (!border.Contains(checkingRect))
                {
                    // checkOffset is recomputed so the violating edge lands exactly on the border,
                    // measured from the constructor's edges. Example: a constructor Left of 5, a
                    // border Left of 0 and an offset X of -8 give a checkingRect Left of -3, so
                    // checkOffset.X becomes 0 - 5 = -5.
                    if (border.Left > checkingRect.Left)
                    {
                        checkOffset.X = border.Left - groupSelectedConstructor.Left;
                        isClippedOrInMagnetZone = true;
                    }
                    else if (border.Right < checkingRect.Right)
                    {
                        checkOffset.X = border.Right - groupSelectedConstructor.Right;
                        isClippedOrInMagnetZone = true;
                    }

                    if (border.Top > checkingRect.Top)
                    {
                        checkOffset.Y = border.Top - groupSelectedConstructor.Top;
                        isClippedOrInMagnetZone = true;
                    }
                    else if (border.Bottom < checkingRect.Bottom)
                    {
                        checkOffset.Y = border.Bottom - groupSelectedConstructor.Bottom;
                        isClippedOrInMagnetZone = true;
                    }
                }
            }

            // Magnet snapping to other walls is skipped while Alt is held or once the step has
            // been clipped, so a snap never overrides a clip.
            if (!m_PressedModifierKeys.Contains(ModifierKeys.Alt) && !isClippedOrInMagnetZone)
            {
                isClippedOrInMagnetZone = CheckMagnetGroupWallElements(ref checkOffset, navigator, wallConstructors, groupSelectedConstructor);
            }

            // Auxiliary-line snapping always runs and is told whether the step was already clipped
            // or magnetised or Alt is held; its result is OR-ed into the flag. The threshold is a
            // fixed constant divided by Scale, so it stays the same distance in the navigator's
            // terms.
            isClippedOrInMagnetZone |= CheckAuciliaryLinesForGroupWalls(ref checkOffset, groupSelectedConstructor, isClippedOrInMagnetZone || m_PressedModifierKeys.Contains(ModifierKeys.Alt), WALL_AUXILIARY_LINE_MAGNET / navigator.Scale);
            switch (groupSelectedConstructor.Type)
            {
                case GroupSelectedConstructor.MoveType.Select:
                case GroupSelectedConstructor.MoveType.Move:
                    // Both the raw offset and the clipped or snapped checkOffset are passed on.
                    // The raw offset is stored on the constructor for move and select types only.
                    m_GroupSelectedElement.MoveElements(wallConstructors, offset, checkOffset, border, m_WallMinLength, m_Joints);
                    groupSelectedConstructor.Offset = offset;
                    break;
                case GroupSelectedConstructor.MoveType.MoveTop:
                case GroupSelectedConstructor.MoveType.MoveLeft:
                case GroupSelectedConstructor.MoveType.MoveRight:
                case GroupSelectedConstructor.MoveType.MoveBottom:
                case GroupSelectedConstructor.MoveType.MoveTopLeft:
                case GroupSelectedConstructor.MoveType.MoveTopRight:
                case GroupSelectedConstructor.MoveType.MoveBottomLeft:
                case GroupSelectedConstructor.MoveType.MoveBottomRight:
                    // Resize types also pass the Shift state to MoveElementsBySideOrPoint.
                    m_GroupSelectedElement.MoveElementsBySideOrPoint(groupSelectedConstructor, wallConstructors, offset, checkOffset, border, m_PressedModifierKeys.Contains(ModifierKeys.Shift), m_WallMinLength, m_Joints);
                    break;
            }

            // Auxiliary lines that no longer match, to three decimals, an edge of the updated
            // group bounds are dropped. Iterating a reversed array copy lets the live lists be
            // edited during the loop.
            Rect bounds = m_GroupSelectedElement.Bounds;
            foreach (double horizontalLine in Enumerable.Reverse(m_AuxiliaryHorizontalLines.ToArray()))
            {
                if (Math.Round(horizontalLine, 3) != Math.Round(bounds.Top, 3) && Math.Round(horizontalLine, 3) != Math.Round(bounds.Bottom, 3))
                {
                    m_AuxiliaryHorizontalLines.Remove(horizontalLine);
                }
            }

            foreach (double verticalLine in Enumerable.Reverse(m_AuxiliaryVerticalLines.ToArray()))
            {
                if (Math.Round(verticalLine, 3) != Math.Round(bounds.Right, 3) && Math.Round(verticalLine, 3) != Math.Round(bounds.Left, 3))
                {
                    m_AuxiliaryVerticalLines.Remove(verticalLine);
                }
            }
        }

        /// <summary>
        /// Continue dragging wall-element.
        /// </summary>
        /// <param name="navigator">MapViewNavigator.</param>
        /// <param name="offset">Offset.</param>
        /// <param name="wall">The wall-element to be moved.</param>
        /// <param name="wallConstructor">Wall-element constructor.</param>
        /// <param name="isMouse">Whether the drag is driven by the mouse.</param>
        private void DragContinueLocationWallElement(MapViewNavigator navigator, Vector offset, MapViewWallElement wall, WallConstructor wallConstructor, bool isMouse = true)
        {
            // The dragged wall's new points come from the constructor's accumulated position plus
            // this step's offset. They are then clipped and snapped, and written back only if they
            // differ from the wall's current points.
            PreviewWallJoint startPreviewJoint = null, endPreviewJoint = null;
            Rect border = navigator.OriginRectangle;
            Dictionary<MapViewWallElement, JointType> startJoints = m_Joints.GetValueJoints(wall, JointType.Start);
            Dictionary<MapViewWallElement, JointType> endJoints = m_Joints.GetValueJoints(wall, JointType.End);
            // The constructor's Begin and End take on the raw offset at the end of this method, so
            // a snap made in one step is not carried into the next; each step snaps again from the
            // unsnapped position.
            Point beginPoint = wallConstructor.Begin + offset;
            Point endPoint = wallConstructor.End + offset;
            double distance = wall.Distance;
            double angle = wall.Angle;
            bool isClippedOrInMagnetZone = false;
            // Clipping one end moves the other end so the wall keeps its length and its angle in
            // radians. Example: a distance of 10, an angle of 0 and a clipped begin of (0, 5) give
            // an end of (10, 5).
            if (!MathShape.IsContainsRectanglePoint(border, beginPoint))
            {
                beginPoint = MathShape.ClipPointInRectangle(beginPoint, border);
                endPoint = new Point(beginPoint.X + distance * Math.Cos(angle), beginPoint.Y + distance * Math.Sin(angle));
                isClippedOrInMagnetZone = true;
            }

            // The end is checked after the begin, so when both are outside, the end's clip decides
            // the final position.
            if (!MathShape.IsContainsRectanglePoint(border, endPoint))
            {
                endPoint = MathShape.ClipPointInRectangle(endPoint, border);
                beginPoint = new Point(endPoint.X - distance * Math.Cos(angle), endPoint.Y - distance * Math.Sin(angle));
                isClippedOrInMagnetZone = true;
            }

            // For a bent wall the bounds from the bend are tested, and both points are shifted
            // together by the amount the clip moved the rectangle's location.
            if (wall.Bend != 0)
            {
                Rect bentRect = Shaper.GetBoundsBentWallElement(beginPoint, endPoint, wall.Bend);
                if (!border.Contains(bentRect))
                {
                    var clippedRect = MathShape.ClipRectangleInRectangle(bentRect, border);
                    var addOffset = clippedRect.Location - bentRect.Location;
                    beginPoint += addOffset;
                    endPoint += addOffset;
                    isClippedOrInMagnetZone = true;
                }
            }

            // If the new points fail the length check against joined walls and the minimum length,
            // or the bent-wall border check, the step is rejected and the wall keeps its current
            // points.
            if (Shaper.CheckLengthWall(beginPoint, endPoint, startJoints, endJoints, m_GroupSelectedElement.Aggregation.Elements.ToList(), m_WallMinLength)
                && Shaper.CheckCsIncludeBentWall(beginPoint, endPoint, wall.Bend, startJoints, endJoints, m_GroupSelectedElement.Aggregation.Elements.ToList(), border))
            {
                // Magnet tests compare in target coordinates, so these are refreshed whenever a
                // snap moves the points.
                Point beginTargetCoords = navigator.GetTargetCoords(beginPoint);
                Point endTargetCoords = navigator.GetTargetCoords(endPoint);
                // Joint previews are sought only for mouse drags without Alt, and only among
                // walls, doors and windows.
                if (isMouse && !m_PressedModifierKeys.Contains(ModifierKeys.Alt))
                {
                    switch (wall.Type)
                    {
                        case WallElementType.Wall:
                        case WallElementType.Door:
                        case WallElementType.Window:
                            foreach (MapViewWallElement checkWall in m_PlanningElement.Walls.Elements.OfType<MapViewWallElement>())
                            {
                                if (checkWall != null && checkWall != wall)
                                {
                                    switch (checkWall.Type)
                                    {
                                        case WallElementType.Wall:
                                        case WallElementType.Door:
                                        case WallElementType.Window:
                                            // Each end takes the first candidate wall that yields
                                            // a preview, and stops searching once it has one.
                                            if (startPreviewJoint == null)
                                            {
                                                // A successful snap translates both points, adds
                                                // auxiliary lines through the snapped begin point
                                                // and marks the step as snapped.
                                                startPreviewJoint = GetPreviewWallJointForDraggingWall(ref beginPoint, ref endPoint, beginTargetCoords, checkWall, wall, false, m_Joints.EndPreviewWallJoint, startJoints, endJoints, border);
                                                if (startPreviewJoint != null)
                                                {
                                                    m_Joints.StartPreviewWallJoint = startPreviewJoint;
                                                    m_AuxiliaryVerticalLines.Add(beginPoint.X);
                                                    m_AuxiliaryHorizontalLines.Add(beginPoint.Y);
                                                    isClippedOrInMagnetZone = true;
                                                    beginTargetCoords = navigator.GetTargetCoords(beginPoint);
                                                    endTargetCoords = navigator.GetTargetCoords(endPoint);
                                                }
                                            }

                                            if (endPreviewJoint == null)
                                            {
                                                // Passing startPreviewJoint != null as isChanging
                                                // means that once the begin has snapped, the end can
                                                // only join an endpoint it already touches. No
                                                // further shift is applied that would pull the begin
                                                // off its joint.
                                                endPreviewJoint = GetPreviewWallJointForDraggingWall(ref endPoint, ref beginPoint, endTargetCoords, checkWall, wall, startPreviewJoint != null, m_Joints.StartPreviewWallJoint, endJoints, startJoints, border);
                                                if (endPreviewJoint != null)
                                                {
                                                    m_Joints.EndPreviewWallJoint = endPreviewJoint;
                                                    m_AuxiliaryVerticalLines.Add(endPoint.X);
                                                    m_AuxiliaryHorizontalLines.Add(endPoint.Y);
                                                    isClippedOrInMagnetZone = true;
                                                    beginTargetCoords = navigator.GetTargetCoords(beginPoint);
                                                    endTargetCoords = navigator.GetTargetCoords(endPoint);
                                                }
                                            }

                                            break;
                                    }
                                }

                                // The scan ends as soon as both ends have a preview.
                                if (startPreviewJoint != null && endPreviewJoint != null)
                                {
                                    break;
                                }
                            }

                            break;
                    }
                }

                if (isMouse)
                {
                    // When the auxiliary-line snap moved the wall, each end that has no preview
                    // joint and no separation element is still tried for insertion, using the
                    // magnet border width in origin units.
                    if (CheckAuciliaryLinesForWall(ref beginPoint, ref endPoint, wall, isClippedOrInMagnetZone || m_PressedModifierKeys.Contains(ModifierKeys.Alt), WALL_AUXILIARY_LINE_MAGNET / navigator.Scale))
                    {
                        switch (wall.Type)
                        {
                            case WallElementType.Wall:
                            case WallElementType.Door:
                            case WallElementType.Window:
                                if (startPreviewJoint == null && m_StartSeparationWallElement == null)
                                {
                                    CheckInsertionWall(ref beginPoint, ref endPoint, wall, endPreviewJoint, true, true, startJoints, endJoints, WALL_MAGNET_BORDER_WIDTH / navigator.Scale);
                                }

                                if (endPreviewJoint == null && m_EndSeparationWallElement == null)
                                {
                                    CheckInsertionWall(ref endPoint, ref beginPoint, wall, startPreviewJoint, false, true, endJoints, startJoints, WALL_MAGNET_BORDER_WIDTH / navigator.Scale);
                                }

                                break;
                        }

                        isClippedOrInMagnetZone = true;
                    }
                }

                if (isMouse && !m_PressedModifierKeys.Contains(ModifierKeys.Alt))
                {
                    switch (wall.Type)
                    {
                        case WallElementType.Wall:
                        case WallElementType.Door:
                        case WallElementType.Window:
                            // Axis snapping applies to straight walls only, with a threshold of 3
                            // divided by Scale.
                            if (wall.Bend == 0 && SnapAxisToEndpoints(ref beginPoint, ref endPoint, wall, startJoints, endJoints, 3 / navigator.Scale, isClippedOrInMagnetZone))
                            {
                                isClippedOrInMagnetZone = true;
                            }

                            // Overlap handling is for bent walls only and runs only when nothing
                            // has snapped yet.
                            if (!isClippedOrInMagnetZone && wall.Bend != 0)
                            {
                                isClippedOrInMagnetZone = CheckOverlappingWall(ref beginPoint, ref endPoint, wall, startJoints, endJoints, startPreviewJoint, endPreviewJoint, isClippedOrInMagnetZone) || isClippedOrInMagnetZone;
                            }

                            // Insertion into other walls is tried last, only for ends without a
                            // preview joint and only if no earlier step snapped. Each result is
                            // OR-ed in, so a later failure does not clear an earlier success.
                            if (!isClippedOrInMagnetZone)
                            {
                                if (startPreviewJoint == null)
                                {
                                    isClippedOrInMagnetZone = CheckInsertionWall(ref beginPoint, ref endPoint, wall, endPreviewJoint, true, isClippedOrInMagnetZone, startJoints, endJoints, WALL_MAGNET_BORDER_WIDTH / navigator.Scale) || isClippedOrInMagnetZone;
                                }

                                if (endPreviewJoint == null)
                                {
                                    isClippedOrInMagnetZone = CheckInsertionWall(ref endPoint, ref beginPoint, wall, startPreviewJoint, false, isClippedOrInMagnetZone, endJoints, startJoints, WALL_MAGNET_BORDER_WIDTH / navigator.Scale) || isClippedOrInMagnetZone;
                                }
                            }

                            break;
                    }
                }
            }
            else
            {
                // On a rejected step the wall stays where it is, but the constructor still
                // advances by the offset below, so the next step starts from the pointer's
                // position.
                beginPoint = wall.StartPoint;
                endPoint = wall.EndPoint;
                isClippedOrInMagnetZone = true;
            }

            // The wall and its joints are touched only when a point actually changed, so idle
            // steps do not rewrite joints.
            if (beginPoint != wall.StartPoint || endPoint != wall.EndPoint)
            {
                wallConstructor.BeginCurrent = beginPoint;
                wallConstructor.EndCurrent = endPoint;
                wall.StartPoint = wallConstructor.BeginCurrent;
                wall.EndPoint = wallConstructor.EndCurrent;
                switch (wall.Type)
                {
                    case WallElementType.Wall:
                    case WallElementType.Door:
                    case WallElementType.Window:
                        // Joined walls are updated to follow the moved endpoints, with the group
                        // elements passed along to the update.
                        m_Joints.UpdatedPointsWallJoints(wall, m_GroupSelectedElement.Aggregation.Elements.ToList());
                        break;
                }
            }

            wallConstructor.Begin += offset;
            wallConstructor.End += offset;
        }

        /// <summary>
        /// Tries to join checkPoint to current's start, then to its end. It skips an end that is
        /// already joined to wall, and skips both ends when IsWallFullyCoveredBy(current, wall)
        /// holds. Without isChanging, a magnet hit in target coordinates shifts both points by the
        /// gap; for example, checkPoint (10, 10) near a start point of (10.4, 9.8) moves both
        /// points by (0.4, -0.2). With isChanging only an exact match to three decimals counts, and
        /// nothing moves. The shifted points must keep joined walls long enough and stay inside cs;
        /// otherwise null is returned and the points are untouched.
        /// </summary>
        private PreviewWallJoint GetPreviewWallJointForDraggingWall(ref Point checkPoint, ref Point otherPoint, Point targetCheckPoint, MapViewWallElement current, MapViewWallElement wall, bool isChanging, PreviewWallJoint otherPreviewWallJoint, Dictionary<MapViewWallElement, JointType> checkWallJoints, Dictionary<MapViewWallElement, JointType> otherWallJoints, Rect cs)
        {
            var vector = new Vector();
            PreviewWallJoint res = null;
            if (!IsWallFullyCoveredBy(current, wall) && !m_Joints.ContainsJoints(current, JointType.Start, wall))
            {
                bool isMagnetContain = isChanging ? Shaper.IsEqualPointsRounding(checkPoint, current.StartPoint, 3) : current.ContainsStartPointMagnet(targetCheckPoint);
                if (isMagnetContain)
                {
                    res = new PreviewWallJoint(current, JointType.Start, wall);
                    vector = !isChanging ? current.StartPoint - checkPoint : new Vector();
                }
            }

            if (res == null && !IsWallFullyCoveredBy(current, wall) && !m_Joints.ContainsJoints(current, JointType.End, wall))
            {
                bool isMagnetContain = isChanging ? Shaper.IsEqualPointsRounding(checkPoint, current.EndPoint, 3) : current.ContainsEndPointMagnet(targetCheckPoint);
                if (isMagnetContain)
                {
                    res = new PreviewWallJoint(current, JointType.End, wall);
                    vector = !isChanging ? current.EndPoint - checkPoint : new Vector();
                }
            }

            if (res != null)
            {
                if (Shaper.CheckLengthWallJoints(checkPoint + vector, checkWallJoints, m_GroupSelectedElement.Aggregation.Elements.ToList(), m_WallMinLength)
                    && Shaper.CheckLengthWallJoints(otherPoint + vector, otherWallJoints, m_GroupSelectedElement.Aggregation.Elements.ToList(), m_WallMinLength)
                    && MathShape.IsContainsRectanglePoint(cs, checkPoint + vector)
                    && MathShape.IsContainsRectanglePoint(cs, otherPoint + vector))
                {
                    checkPoint = checkPoint + vector;
                    otherPoint = otherPoint + vector;
                }
                else
                {
                    res = null;
                }
            }

            return res;
        }

        /// <summary>
        /// Snaps the group's offset to nearby walls, trying each straight group wall that has a
        /// constructor, and returns whether any side snapped. The first such wall is always tried;
        /// later ones are tried when their whole-degree angle to the reference wall passes the
        /// 90-degree test, as 0, 90 or 180 do. On a turn of 90 degrees the reference becomes that
        /// wall and the two flags swap, so they stay relative to the new reference. Otherwise the
        /// reference is the first wall whose snap succeeded, and the loop stops once both flags are
        /// set.
        /// </summary>
        private bool CheckMagnetGroupWallElements(ref Vector offset, MapViewNavigator navigator, Dictionary<int, WallConstructor> wallConstructors, GroupSelectedConstructor groupSelectedConstructor)
        {
            bool isLateralSides = false, isJoinSides = false;
            WallConstructor wc0 = null;
            foreach (MapViewElement element in m_GroupSelectedElement.Aggregation.Elements)
            {
                if (element is MapViewWallElement me && me.Bend == 0 && wallConstructors.TryGetValue(me.Id, out WallConstructor wc))
                {
                    bool check = wc0 == null;
                    if (wc0 != null)
                    {
                        var angle = Math.Round(Vector.AngleBetween(wc.End - wc.Begin, wc0.End - wc0.Begin));
                        if (angle % 90 < 0.1)
                        {
                            if (Math.Abs(angle) == 90)
                            {
                                wc0 = wc;
                                (isJoinSides, isLateralSides) = (isLateralSides, isJoinSides);
                            }

                            check = true;
                        }
                    }

                    if (check)
                    {
                        // Points are tested at the offset accumulated so far, so each wall sees
                        // the snaps made for earlier walls.
                        Point beginPoint = wc.Begin + offset;
                        Point endPoint = wc.End + offset;
                        // Arguments bind by position: isJoinSides here fills the callee's
                        // isLateralSides parameter, and isLateralSides fills its isJoinSides.
                        if (CheckMagnetWallElement(ref offset, ref isJoinSides, ref isLateralSides, beginPoint, endPoint, me, WALL_MAGNET_BORDER_WIDTH / navigator.Scale, wallConstructors, groupSelectedConstructor) && wc0 == null)
                        {
                            wc0 = wc;
                        }

                        if (isJoinSides && isLateralSides)
                        {
                            break;
                        }
                    }
                }
            }

            return isJoinSides || isLateralSides;
        }

        /// <summary>
        /// Returns true when the tentative offset leaves every group wall clear of all walls
        /// outside the group, and false at the first intersection, so true means there is no
        /// overlap. Resize types map each point through GetParametersMove and GetOffsetPoint on a
        /// copy of the constructor that carries the offset, which leaves the original unchanged.
        /// Other types translate the points directly.
        /// </summary>
        private bool CheckOffsetIsOverlapWalls(Vector offset, Dictionary<int, WallConstructor> wallConstructors, GroupSelectedConstructor groupConstructor)
        {
            GroupSelectedConstructor checkConstructor;
            double checkWidth, checkHeight, leftOffset, topOffset, rightOffset, bottomOffset, ratioWidth, ratioHeight;
            bool isChecked = false;
            if (groupConstructor != null && groupConstructor.Type != GroupSelectedConstructor.MoveType.None && groupConstructor.Type != GroupSelectedConstructor.MoveType.Select && groupConstructor.Type != GroupSelectedConstructor.MoveType.Move)
            {
                checkConstructor = new GroupSelectedConstructor(groupConstructor);
                checkConstructor.Offset = offset;
                isChecked = true;
                MapViewGroupSelectedElement.GetParametersMove(out checkWidth, out checkHeight, out leftOffset, out topOffset, out rightOffset, out bottomOffset, out ratioWidth, out ratioHeight, checkConstructor, groupConstructor);
            }
            else
            {
                // These values are read only when isChecked is set; they are zeroed to satisfy
                // definite assignment.
                checkHeight = checkWidth = leftOffset = topOffset = rightOffset = bottomOffset = ratioWidth = ratioHeight = 0d;
            }

            foreach (MapViewElement element in m_GroupSelectedElement.Aggregation.Elements)
            {
                if (element is MapViewWallElement me && wallConstructors.TryGetValue(me.Id, out WallConstructor wc))
                {
                    Point beginPoint, endPoint;
                    if (isChecked)
                    {
                        beginPoint = MapViewGroupSelectedElement.GetOffsetPoint(wc.Begin, checkWidth, checkHeight, leftOffset, topOffset, rightOffset, bottomOffset, ratioWidth, ratioHeight);
                        endPoint = MapViewGroupSelectedElement.GetOffsetPoint(wc.End, checkWidth, checkHeight, leftOffset, topOffset, rightOffset, bottomOffset, ratioWidth, ratioHeight);
                    }
                    else
                    {
                        beginPoint = wc.Begin + offset;
                        endPoint = wc.End + offset;
                    }

                    Point beginBent, endBent, widthBent, bodyBent;
                    // Corners are computed from the wall's width and bend and passed with the bend
                    // to the intersection test.
                    Shaper.GetWallCorners(beginPoint, endPoint, me.Width, me.Bend, out beginBent, out endBent, out widthBent, out bodyBent);
                    foreach (MapViewElement cw in m_PlanningElement.Walls.Elements)
                    {
                        if (cw is MapViewWallElement mew && !m_GroupSelectedElement.Aggregation.Elements.Contains(mew) && Shaper.IsIntersectWalls(beginPoint, endPoint, beginBent, endBent, widthBent, bodyBent, me.Bend, mew))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Snaps one wall to nearby straight walls outside the group and adds the correction to
        /// offset. Edge pairs at indices 0 and 2 raise isJoinSides, and those at 1 and 3 raise
        /// isLateralSides. Returns true if either flag is set, including a flag that was already
        /// true on entry.
        /// </summary>
        private bool CheckMagnetWallElement(ref Vector offset, ref bool isLateralSides, ref bool isJoinSides, Point begin, Point end, MapViewWallElement checkWall, double magnetValue, Dictionary<int, WallConstructor> wallConstructors = null, GroupSelectedConstructor groupConstructor = null)
        {
            var startJoints = m_Joints.GetValueJoints(checkWall, JointType.Start);
            var endJoints = m_Joints.GetValueJoints(checkWall, JointType.End);
            // The magnet rectangle is the wall widened by magnetValue, while the edge pairs below
            // use the bent corners.
            Shaper.GetWallCornersWithBorderWidth(begin, end, checkWall.Width, out Point checkWallCorner1, out Point checkWallCorner2, out Point checkWallCorner3, out Point checkWallCorner4, magnetValue);
            Shaper.GetWallCorners(begin, end, checkWall.Width, checkWall.Bend, out Point checkBentWallCorner1, out Point checkBentWallCorner2, out Point checkBentWallCorner3, out Point checkBentWallCorner4);
            (Point Begin, Point End, bool? IsSideCheckPoints)[] checkPoints = new(Point, Point, bool?)[]
            {
                (checkBentWallCorner1, checkBentWallCorner2, startJoints != null ? (bool?)null : isJoinSides),
                (checkBentWallCorner1, checkBentWallCorner3, isLateralSides),
                (checkBentWallCorner3, checkBentWallCorner4, endJoints != null ? (bool?)null : isJoinSides),
                (checkBentWallCorner2, checkBentWallCorner4, isLateralSides),
            };
            // An end that has joints carries a null marker, so it can never raise isJoinSides.
            // During a group resize the same array is also given to
            // CheckMagnetWallSidesWhenResize.
            if (groupConstructor != null && wallConstructors != null && wallConstructors.TryGetValue(checkWall.Id, out WallConstructor wc))
            {
                CheckMagnetWallSidesWhenResize(checkPoints, wc, groupConstructor);
            }

            foreach (MapViewElement element in m_PlanningElement.Walls.Elements)
            {
                // Candidates are other straight walls outside the group that are not joined to
                // this wall at either end; a null joint set counts as no joint.
                if (element is MapViewWallElement me && me != checkWall && !m_GroupSelectedElement.Aggregation.Elements.Contains(me) && me.Bend == 0
                    && startJoints?.ContainsKey(me) != true && endJoints?.ContainsKey(me) != true)
                {
                    double angle = Math.Round(Vector.AngleBetween(end - begin, me.EndPoint - me.StartPoint));
                    // A candidate must pass the 90-degree test, overlap the widened rectangle and
                    // yield an offset from CheckMagnetWallSides, which shares the checkPoints
                    // array.
                    if (angle % 90 < 0.1 && MathShape.IsIntersectRectangles(checkWallCorner1, checkWallCorner2, checkWallCorner3, checkWallCorner4, me.StartCorner1, me.StartCorner2, me.EndCorner1, me.EndCorner2)
                        && CheckMagnetWallSides(out Vector newOffset, checkPoints, me, angle))
                    {
                        // For group drags the combined offset is kept only if it creates no
                        // overlap with outside walls; single-wall calls skip this check.
                        if (wallConstructors == null || groupConstructor == null || (CheckOffsetIsOverlapWalls(newOffset + offset, wallConstructors, groupConstructor)))
                        {
                            // An accepted snap shifts every edge pair, so later candidates are
                            // tested against the snapped position. Flags are then raised from each
                            // entry's marker.
                            offset += newOffset;
                            for (int i = 0; i < checkPoints.Length; i++)
                            {
                                checkPoints[i].Begin += newOffset;
                                checkPoints[i].End += newOffset;
                                if (i % 2 == 0)
                                {
                                    isJoinSides = isJoinSides || (checkPoints[i].IsSideCheckPoints != null && (bool)checkPoints[i].IsSideCheckPoints);
                                }
                                else
                                {
                                    isLateralSides = isLateralSides || (checkPoints[i].IsSideCheckPoints != null && (bool)checkPoints[i].IsSideCheckPoints);
                                }
                            }

                            // Once both kinds of side have snapped, the scan stops.
                            if (isLateralSides && isJoinSides)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return isLateralSides | isJoinSides;
        }
    }
}
