/*
 * Handles mouse input for the wall tool on a planning map. Double clicks adjust a group selection
 * by whole chains of joined walls. A drag is handled by DragBegin, DragContinue and DragEnd, and
 * the type of request.Context decides what it does: create walls, move or reshape selected walls,
 * or draw a selection box. Shared flags carry the gesture between these calls:
 * m_IsNewWallDragStarting lets the first move create a wall, m_IsWallCreationDragInProgress marks
 * later moves as stretching it, and the release commits it through FinishCreationOfWall or
 * FinishCreationOfWallGroup. New walls stay in m_GroupSelectedElement until they are added to
 * m_PlanningElement.Walls, and m_Joints records which wall ends are connected. Most state changes
 * end with RaiseInvalidatedEvent so the view redraws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using BaseFramework.Exceptions;

using WPFPoint = System.Windows.Point;
using WPFVector = System.Windows.Vector;
using WPFRectangle = System.Windows.Rect;
using System.Windows.Input;
using MathShape = LorlaTo.Controls.MathShape;

namespace LorlaTo.Controls.Planning
{
    public partial class MapViewWallTool : MapViewTool, IDisposable
    {
        /// <summary>
        /// Acts only on double clicks while the tool is not disposed; any other click changes
        /// nothing but still returns true. Without Control, the first selected wall hit under the
        /// cursor decides the action: a hit on its start or end marks that joint as hovered and
        /// raises the remove-joint event, and a hit on its body replaces the selection with the
        /// wall and its joined walls. With Control, the clicked planning wall's chain is added to
        /// the existing selection instead.
        /// </summary>
        public override bool DoMouseLeftButtonClick(MapViewNavigator navigator, System.Windows.Point position, bool isDoubleClick)
        {
            if (navigator == null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }

            if (!m_IsDisposed & isDoubleClick)
            {
                if (!m_PressedModifierKeys.Contains(ModifierKeys.Control))
                {
                    foreach (MapViewElement element in m_GroupSelectedElement?.Aggregation.Elements!)
                    {
                        if (element is MapViewWallElement wall)
                        {
                            // Both ends are tested before the body, so a double click near an end
                            // removes a joint rather than selecting the chain; the start wins when
                            // both ends lie under the cursor.
                            if (wall.ContainsStartPoint(position))
                            {
                                // The joint type and wall are stored in fields before the event is
                                // raised, so handlers of OnRemoveJoint can read which end of which
                                // wall to detach.
                                m_JointTypeHoveredWallElement = JointType.Start;
                                m_HoveredWallElement = wall;
                                OnRemoveJoint(EventArgs.Empty);
                                break;
                            }

                            if (wall.ContainsEndPoint(position))
                            {
                                m_JointTypeHoveredWallElement = JointType.End;
                                m_HoveredWallElement = wall;
                                OnRemoveJoint(EventArgs.Empty);
                                break;
                            }

                            if (wall.Contains(position))
                            {
                                // The selection is replaced while it is being enumerated; the
                                // break that follows ends the loop at once, so the enumerator is
                                // not advanced over the changed collection.
                                m_GroupSelectedElement.Aggregation.Elements.Clear();
                                m_GroupSelectedElement.Aggregation.Elements.AddRange(GetWallElementJoints(wall).ToArray());
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // With Control the search runs over all committed walls, not just the selected
                    // ones, so a double click can add an unselected chain.
                    foreach (MapViewElement element in m_PlanningElement.Walls.Elements)
                    {
                        if (element is MapViewWallElement wall && wall.Contains(position))
                        {
                            m_GroupSelectedElement.Aggregation.Elements.AddRange(
                                GetWallElementJoints(wall).Where(o => !m_GroupSelectedElement.Aggregation.Elements.Contains(o)).ToArray());
                            break;
                        }
                    }
                }

                // Guide lines computed for the previous selection no longer match it, so both
                // lists are emptied before the redraw.
                m_AuxiliaryHorizontalLines.Clear();
                m_AuxiliaryVerticalLines.Clear();
                RaiseInvalidatedEvent();
            }

            return true;
        }

        /// <summary>
        /// Prepares the drag according to request.Context and blocks zooming until DragEnd. For a
        /// WallConstructor, a single wall still being drawn is finished first and a group being
        /// drawn is committed. If no drawing was finished, m_IsNewWallDragStarting is raised so the
        /// next DragContinue creates a wall. A tuple of GroupSelectedConstructor and wall
        /// constructors means a press on existing walls and updates the selection by modifier keys.
        /// A MultiSelectConstructor with Control starts a box selection.
        /// </summary>
        protected override void DragBegin(DragCaptureRequest request, MapViewNavigator navigator, WPFPoint position)
        {
            if (request == null)
            {
                throw new ParameterException(nameof(request), request);
            }

            if (navigator == null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }

            if (!m_IsDisposed)
            {
                // Reset on every press, so a flag left by an earlier gesture cannot make this drag
                // create a wall.
                m_IsNewWallDragStarting = false;
                IsBlockingZoom = true;
                if (request.Context is WallConstructor)
                {
                    if (m_GroupSelectedElement.Count == 1)
                    {
                        var element = m_GroupSelectedElement.Aggregation.Elements.First();
                        if (element is MapViewWallElement wall)
                        {
                            // In Door, Window and Shelf modes a press ends the drawing once the
                            // pending wall reached m_WallMinLength or its end snapped to a joint;
                            // the next line makes an end snap finish it in every mode. Example:
                            // Door mode, m_WallMinLength 10 and wall.Distance 12 gives true; Wall
                            // mode with no end preview gives false, so drawing goes on.
                            m_IsSingleDrawingFinished = (m_WallToolModeType == MapViewWallToolModeType.Door ||
                                                    m_WallToolModeType == MapViewWallToolModeType.Window ||
                                                    m_WallToolModeType == MapViewWallToolModeType.Shelf) && (m_WallMinLength <= wall.Distance || m_Joints.EndPreviewWallJoint != null);
                            m_IsSingleDrawingFinished = m_IsSingleDrawingFinished || m_Joints.EndPreviewWallJoint != null;
                            // The tool stops tracking the wall before it is committed or dropped
                            // by FinishCreationOfWall.
                            wall.Invalidated -= Element_Invalidated;
                            FinishCreationOfWall(wall);
                            // When the wall's end lands on an end of another committed wall and
                            // m_Joints links the two, the outline was closed onto existing walls,
                            // so no further segment is started.
                            if (m_Joints.ContainsJoint(wall, JointType.End) && m_PlanningElement.Walls.Elements.Any(w =>
                                {
                                    if (!w.Equals(wall) && w is MapViewWallElement wallElement 
                                        && (wallElement.EndPoint.Equals(wall.EndPoint) || wallElement.StartPoint.Equals(wall.EndPoint)))
                                    {
                                        return m_Joints.ContainsJoints(wall, wallElement);
                                    }

                                    return false;
                                }))
                            {
                                m_IsSingleDrawingFinished = true;
                            }
                        }
                    }

                    // This is checked after the single-wall branch has run. In Wall mode
                    // FinishCreationOfWall may already have put a continuation wall into the
                    // selection, so Count is 1 and that wall is dragged next.
                    if (1 < m_GroupSelectedElement.Count)
                    {
                        FinishCreationOfWallGroup();
                    }
                    else if (!m_IsSingleDrawingFinished)
                    {
                        // The next DragContinue sees this flag, creates a wall if nothing is
                        // pending, and switches to the in-progress state.
                        m_IsNewWallDragStarting = true;
                        m_IsWallCreationDragInProgress = false;
                    }
                }
                else if (request.Context is ITuple { Length: 2 } t
                         && t[0] is GroupSelectedConstructor groupConstructor
                         && t[1] is Dictionary<int, WallConstructor> wallConstructors)
                {
                    // The wall under the pointer is found by Id among committed walls; it is null
                    // when the press hit empty space.
                    var hoveredWallElement = m_PlanningElement.Walls.Elements.FirstOrDefault(el => el is MapViewWallElement wall && wall.Id == groupConstructor.IdHoveredElement) as MapViewWallElement;
                    // Control toggles the selection instead of moving walls. Without Shift only
                    // the hovered wall is toggled. With Shift the whole joined chain is toggled,
                    // as removed if the hovered wall was selected and otherwise as added without
                    // duplicates. m_IsMultiSelect then stops DragContinue from moving walls and
                    // stops DragEnd from picking the selection again.
                    if (m_PressedModifierKeys.Contains(ModifierKeys.Control) && hoveredWallElement != null)
                    {
                        if (!m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                        {
                            if (m_GroupSelectedElement.Aggregation.Elements.Contains(hoveredWallElement))
                            {
                                m_GroupSelectedElement.Aggregation.Elements.Remove(hoveredWallElement);
                            }
                            else
                            {
                                m_GroupSelectedElement.Aggregation.Elements.Add(hoveredWallElement);
                            }
                        }
                        else
                        {
                            var wallElementJoints = GetWallElementJoints(hoveredWallElement).ToArray();
                            if (m_GroupSelectedElement.Aggregation.Elements.Contains(hoveredWallElement))
                            {
                                m_GroupSelectedElement.Aggregation.Elements.RemoveRange(wallElementJoints
                                    .Where(o => m_GroupSelectedElement.Aggregation.Elements.Contains(o)));
                            }
                            else
                            {
                                m_GroupSelectedElement.Aggregation.Elements.AddRange(wallElementJoints
                                    .Where(o => !m_GroupSelectedElement.Aggregation.Elements.Contains(o)));
                            }
                        }

                        m_IsMultiSelect = true;
                        RaiseInvalidatedEvent();
                    }
                    else if (groupConstructor.Type == GroupSelectedConstructor.MoveType.Select && hoveredWallElement != null)
                    {
                        if (!m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                        {
                            m_GroupSelectedElement.Aggregation.Elements.Clear();
                            m_GroupSelectedElement.Aggregation.Elements.Add(hoveredWallElement);
                        }
                        else
                        {
                            m_GroupSelectedElement.Aggregation.Elements.Clear();
                            m_GroupSelectedElement.Aggregation.Elements.AddRange(GetWallElementJoints(hoveredWallElement).ToArray());
                        }

                        RaiseInvalidatedEvent();
                    }
                    else if (hoveredWallElement != null && wallConstructors.Count == 1 && wallConstructors.TryGetValue(hoveredWallElement.Id, out var wallConstructor))
                    {
                        if (wallConstructor.Type is WallTransformType.LocationBeginPoint or WallTransformType.LocationEndPoint)
                        {
                            RaiseInvalidatedEvent();
                        }
                    }

                }
                else if (request.Context is MultiSelectConstructor hoveredElement)
                {
                    // A box selection is only set up when Control is held.
                    if (m_PressedModifierKeys.Contains(ModifierKeys.Control))
                    {
                        m_IsMultiSelect = true;
                        // The box is a separate copy: the context's End collects raw pointer
                        // offsets, while this copy holds the clipped target-space box tested
                        // against walls.
                        m_MultiSelect = new MultiSelectConstructor(hoveredElement);
                    }
                }
            }
        }

        /// <summary>
        /// Applies each pointer move. When drawing, the first move creates the new wall or square
        /// at the clipped press point, and later moves push the drawn end by offset over scale and
        /// snap it. For a press on existing walls, it moves a single wall, one of its ends, or the
        /// whole selected group, unless Control toggling is active. For a box selection it resizes
        /// the box and flips walls in and out of the selection; any other drag pans the view.
        /// </summary>
        protected override void DragContinue(DragCaptureRequest request, MapViewNavigator navigator, WPFVector offset)
        {
            if (request == null)
            {
                throw new ParameterException(nameof(request), request);
            }

            if (navigator == null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }

            if (!m_IsDisposed)
            {
                // Origin-space rectangle used below to keep the box end inside the map area.
                var window = navigator.OriginRectangle;
                if (request.Context is WallConstructor wcContext)
                {
                    if (m_IsNewWallDragStarting)
                    {
                        // The start is clipped into navigator.OriginRectangle, so a new wall
                        // cannot begin outside it.
                        var begin = MathShape.ClipPointInRectangle(wcContext.Begin, navigator.OriginRectangle);
                        // Walls are created only when nothing is pending; a continuation wall made
                        // by FinishCreationOfWall is kept and stretched instead.
                        if (m_GroupSelectedElement.Count == 0)
                        {
                            switch (m_WallToolModeType)
                            {
                                case MapViewWallToolModeType.Wall:
                                case MapViewWallToolModeType.Door:
                                case MapViewWallToolModeType.Window:
                                case MapViewWallToolModeType.Shelf:
                                    AddNewWallElement(begin);
                                    break;
                                case MapViewWallToolModeType.WallSquare:
                                    AddNewSquareWallElements(begin);
                                    break;
                            }
                        }

                        m_IsNewWallDragStarting = false;
                        m_IsWallCreationDragInProgress = true;
                        RaiseInvalidatedEvent();

                    }
                    else if (m_IsWallCreationDragInProgress && m_GroupSelectedElement.Count != 0)
                    {
                        // The offset is in screen units, and dividing by navigator.Scale turns it
                        // into map units. End accumulates over calls. Example: offset (20, 0) at
                        // Scale 2 moves End by (10, 0).
                        wcContext.End += offset / navigator.Scale;
                        m_AuxiliaryHorizontalLines.Clear();
                        m_AuxiliaryVerticalLines.Clear();
                        // Separations and the end joint preview are cleared on every move, so the
                        // snap calls below recompute them from the current end alone.
                        m_StartSeparationWallElement = null;
                        m_EndSeparationWallElement = null;
                        m_Joints.EndPreviewWallJoint = null;
                        // One selected wall means a plain wall whose end follows the pointer
                        // (false selects the end). Several walls form a square that is reshaped as
                        // a whole, so a points-changed event is raised.
                        if (m_GroupSelectedElement.Count == 1 && m_GroupSelectedElement.Aggregation.Elements.First() is MapViewWallElement element)
                        {
                            DragContinueLocationPointWallElement(navigator, wcContext.End, element, false);
                        }
                        else
                        {
                            DragCapturSquareWallElements(navigator, wcContext.End);
                            OnWallsPointsChanged(EventArgs.Empty);
                        }

                        RaiseInvalidatedEvent();
                    }
                }
                else if (request.Context is ITuple { Length: 2 } t
                         && t[0] is GroupSelectedConstructor groupConstructor
                         && t[1] is Dictionary<int, WallConstructor> wallConstructors)
                {
                    // While Control toggling is active, the drag only changes the selection and
                    // moves no wall.
                    if (!m_IsMultiSelect)
                    {
                        if (m_GroupSelectedElement.Count == 1 && m_GroupSelectedElement.Aggregation.Elements.FirstOrDefault() is MapViewWallElement wall
                            && wallConstructors.TryGetValue(wall.Id, out var wallConstructor))
                        {
                            // Offset holds only this step in map units, not a running total.
                            groupConstructor.Offset = offset / navigator.Scale;
                            m_StartSeparationWallElement = null;
                            m_EndSeparationWallElement = null;
                            m_Joints.StartPreviewWallJoint = null;
                            m_Joints.EndPreviewWallJoint = null;
                            // Creation, Selection and Location move the whole wall by the step.
                            // LocationBeginPoint and LocationEndPoint add the step to the grabbed
                            // end and then snap it; the bool passed tells which end, true for the
                            // start.
                            switch (wallConstructor.Type)
                            {
                                case WallTransformType.Creation:
                                case WallTransformType.Selection:
                                case WallTransformType.Location:
                                    m_AuxiliaryHorizontalLines.Clear();
                                    m_AuxiliaryVerticalLines.Clear();
                                    DragContinueLocationWallElement(navigator, offset / navigator.Scale, wall, wallConstructor, true);
                                    break;
                                case WallTransformType.LocationBeginPoint:
                                    wallConstructor.Begin += offset / navigator.Scale;
                                    DragContinueLocationPointWallElement(navigator, wallConstructor.Begin, wall, true);
                                    break;
                                case WallTransformType.LocationEndPoint:
                                    wallConstructor.End += offset / navigator.Scale;
                                    DragContinueLocationPointWallElement(navigator, wallConstructor.End, wall, false);
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            m_AuxiliaryHorizontalLines.Clear();
                            m_AuxiliaryVerticalLines.Clear();
                            // More than one selected wall, or a single wall without a constructor,
                            // moves the whole group; here the offset is handed over unscaled.
                            DragContinueLocationGroupWallElements(navigator, offset, wallConstructors, groupConstructor);
                        }

                        OnWallsPointsChanged(EventArgs.Empty);
                        RaiseInvalidatedEvent();
                    }
                }
                else if (request.Context is MultiSelectConstructor hoveredWallElement && !offset.Equals(default(WPFVector)))
                {
                    // The raw end is mapped to origin space, clipped to the window and mapped
                    // back, so the box never reaches past the origin rectangle.
                    hoveredWallElement.End += offset;
                    if (m_IsMultiSelect && m_MultiSelect != null)
                    {
                        var end = navigator.GetOriginCoords(hoveredWallElement.End);
                        end = MathShape.ClipPointInRectangle(end, window);
                        m_MultiSelect.End = navigator.GetTargetCoords(end);
                        // Each wall with either end inside the box gets one entry in
                        // m_MultiSelect.Elements, true if entering selected it and false if it
                        // deselected it, and its selection is flipped. When the box shrinks away
                        // from a wall, that entry flips it back and is removed. Example: wall A
                        // was selected before the drag, so the box covering A's start records
                        // false and deselects it, and leaving A re-adds it.
                        foreach (MapViewElement element in m_PlanningElement.Walls.Elements)
                        {
                            if (element is MapViewWallElement wallElement)
                            {
                                if (m_MultiSelect.Contains(navigator.GetTargetCoords(wallElement.StartPoint)) ||
                                    m_MultiSelect.Contains(navigator.GetTargetCoords(wallElement.EndPoint)))
                                {
                                    if (!m_MultiSelect.Elements.ContainsKey(wallElement))
                                    {
                                        if (m_GroupSelectedElement.Aggregation.Elements.Contains(wallElement))
                                        {
                                            m_MultiSelect.Elements.Add(wallElement, false);
                                            m_GroupSelectedElement.Aggregation.Elements.Remove(wallElement);
                                        }
                                        else
                                        {
                                            m_MultiSelect.Elements.Add(wallElement, true);
                                            m_GroupSelectedElement.Aggregation.Elements.Add(wallElement);
                                        }
                                    }
                                }
                                else
                                {
                                    if (m_MultiSelect.Elements.TryGetValue(wallElement, out var isSelect))
                                    {
                                        m_MultiSelect.Elements.Remove(wallElement);
                                        if (!isSelect)
                                        {
                                            m_GroupSelectedElement.Aggregation.Elements.Add(wallElement);
                                        }
                                        else
                                        {
                                            m_GroupSelectedElement.Aggregation.Elements.Remove(wallElement);
                                        }
                                    }
                                }
                            }
                        }

                        RaiseInvalidatedEvent();
                    }
                    else
                    {
                        // Without an active box, the drag pans the view.
                        request.Pan(offset);
                    }
                }
                else if (!offset.Equals(default(Vector)))
                {
                    // Any other context pans the view on non-zero moves.
                    request.Pan(offset);
                }
            }
        }

        /// <summary>
        /// Re-enables zoom and completes the gesture. A creation drag in progress commits the
        /// single wall or the group. Otherwise the release acts as a click. With a WallConstructor
        /// it starts a wall or square at the press point. With a press on existing walls it
        /// finishes a move or adjusts the selection. With a box it ends box mode and clears the
        /// selection on a plain click.
        /// </summary>
        protected override void DragEnd(DragCaptureRequest request, MapViewNavigator navigator, WPFPoint position)
        {
            if (request == null)
            {
                throw new ParameterException(nameof(request), request);
            }

            if (navigator == null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }

            if (!m_IsDisposed)
            {
                IsBlockingZoom = false;
                if (m_IsWallCreationDragInProgress && m_GroupSelectedElement.Count == 1
                    && m_GroupSelectedElement.Aggregation.Elements.First() is MapViewWallElement element)
                {
                    element.Invalidated -= Element_Invalidated;
                    FinishCreationOfWall(element);
                    m_IsWallCreationDragInProgress = false;
                }
                else if (m_IsWallCreationDragInProgress && 0 < m_GroupSelectedElement.Count)
                {
                    FinishCreationOfWallGroup();
                    m_IsWallCreationDragInProgress = false;
                }
                else
                {
                    m_IsNewWallDragStarting = false;
                    m_IsWallCreationDragInProgress = false;
                    // When DragBegin already finished a drawing, this release is consumed once and
                    // the flag cleared, so the same click does not also start a new wall.
                    if (m_IsSingleDrawingFinished)
                    {
                        m_IsSingleDrawingFinished = false;
                        return;
                    }
                    // Drawing by clicks only happens when the constructor reports no offset.
                    if (request.Context is WallConstructor wcContext && !wcContext.IsOffset)
                    {
                        if (m_GroupSelectedElement.Count == 0)
                        {
                            var begin = MathShape.ClipPointInRectangle(wcContext.Begin, navigator.OriginRectangle);
                            switch (m_WallToolModeType)
                            {
                                case MapViewWallToolModeType.Wall:
                                case MapViewWallToolModeType.Door:
                                case MapViewWallToolModeType.Window:
                                case MapViewWallToolModeType.Shelf:
                                    AddNewWallElement(begin);
                                    break;
                                case MapViewWallToolModeType.WallSquare:
                                    // In WallSquare mode a click creates a square and sets
                                    // m_IsWallSquareDrawn. On the next click DragBegin commits
                                    // that square and empties the selection, and this branch then
                                    // only clears the flag, so no new square starts under the same
                                    // click.
                                    if (m_IsWallSquareDrawn)
                                    {
                                        m_IsWallSquareDrawn = false;
                                    }
                                    else
                                    {
                                        AddNewSquareWallElements(begin);
                                        m_IsWallSquareDrawn = true;
                                    }
                                    break;
                            }

                            RaiseInvalidatedEvent();

                        }
                        else if (1 < m_GroupSelectedElement.Count)
                        {
                            FinishCreationOfWallGroup();
                        }
                    }
                    else if (request.Context is ITuple { Length: 2 } t && t[0] is GroupSelectedConstructor groupSelectedConstructor
                             && t[1] is Dictionary<int, WallConstructor>)
                    {
                        m_AuxiliaryHorizontalLines.Clear();
                        m_AuxiliaryVerticalLines.Clear();
                        var hoveredWallElement = m_PlanningElement.Walls.Elements.FirstOrDefault(el => el is MapViewWallElement wall && wall.Id == groupSelectedConstructor.IdHoveredElement) as MapViewWallElement;
                        WallConstructor? wallConstructor = null;
                        // After existing walls were moved, listeners are told the move is complete
                        // and both joint previews are dropped.
                        if (groupSelectedConstructor.IsOffset)
                        {
                            OnMoveWallsCompleted(EventArgs.Empty);
                            m_Joints.StartPreviewWallJoint = null;
                            m_Joints.EndPreviewWallJoint = null;
                        }
                        else if (!m_IsMultiSelect)
                        {
                            // Releasing without a move selects by click: empty space clears the
                            // selection, and an unselected wall becomes the only selection. With
                            // Shift, the whole chain is selected unless all of its walls already
                            // are, in which case the selection narrows to the hovered wall.
                            if (hoveredWallElement == null)
                            {
                                m_GroupSelectedElement.Aggregation.Elements.Clear();
                            }
                            else if (!m_GroupSelectedElement.Aggregation.Elements.Contains(hoveredWallElement))
                            {
                                if (!m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                                {
                                    m_GroupSelectedElement.Aggregation.Elements.Clear();
                                    m_GroupSelectedElement.Aggregation.Elements.Add(hoveredWallElement);
                                }
                                else
                                {
                                    var wallJoints = GetWallElementJoints(hoveredWallElement).ToArray();
                                    if (m_GroupSelectedElement.ContainsAllElements(wallJoints))
                                    {
                                        m_GroupSelectedElement.Aggregation.Elements.Clear();
                                        m_GroupSelectedElement.Aggregation.Elements.Add(hoveredWallElement);
                                    }
                                    else
                                    {
                                        m_GroupSelectedElement.Aggregation.Elements.Clear();
                                        m_GroupSelectedElement.Aggregation.Elements.AddRange(wallJoints);
                                    }

                                }
                            }
                            else if (groupSelectedConstructor.Type != GroupSelectedConstructor.MoveType.Select)
                            {
                                if (wallConstructor == null || wallConstructor.Type == WallTransformType.Location)
                                {
                                    if (!m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                                    {
                                        m_GroupSelectedElement.Aggregation.Elements.Clear();
                                        m_GroupSelectedElement.Aggregation.Elements.Add(hoveredWallElement);
                                    }
                                    else
                                    {
                                        m_GroupSelectedElement.Aggregation.Elements.Clear();
                                        m_GroupSelectedElement.Aggregation.Elements.AddRange(GetWallElementJoints(hoveredWallElement));
                                    }
                                }

                            }
                        }

                        // Snap and overlap state and Control toggling are reset after every press
                        // on walls, so none of it carries into the next gesture.
                        m_StartSeparationWallElement = null;
                        m_EndSeparationWallElement = null;
                        m_OverlappingWallElements.Clear();
                        m_IsMultiSelect = false;
                        RaiseInvalidatedEvent();
                    }
                    else if (request.Context is MultiSelectConstructor hoveredWallElement)
                    {
                        // A box with equal begin and end is a plain click; it clears a non-empty
                        // selection unless a Control box was active.
                        if (hoveredWallElement.Begin == hoveredWallElement.End && m_GroupSelectedElement.Count != 0)
                        {
                            if (!m_IsMultiSelect || m_MultiSelect == null)
                            {
                                m_GroupSelectedElement.Aggregation.Elements.Clear();
                            }
                        }

                        m_IsMultiSelect = false;
                        m_MultiSelect = null;
                        RaiseInvalidatedEvent();
                    }
                }
            }
        }

        /// <summary>
        /// Stops tracking each pending wall. The group is added to the planning walls only if every
        /// member is a wall of at least m_WallMinLength that is not already there; otherwise none
        /// are added. Example: a square with one zero-length side adds no wall. An empty group
        /// passes the check and adds nothing. The selection, key constructors and guide lines are
        /// cleared in every case.
        /// </summary>
        private void FinishCreationOfWallGroup()
        {
            foreach (MapViewElement element in m_GroupSelectedElement.Aggregation.Elements)
            {
                if (element is MapViewWallElement wall)
                {
                    wall.Invalidated -= Element_Invalidated;
                }
            }

            if (m_GroupSelectedElement.Aggregation.Elements.All(o => o is MapViewWallElement wall && wall.Distance >= m_WallMinLength
                                                                     && !m_PlanningElement.Walls.Elements.Contains(wall)))
            {
                m_PlanningElement.Walls.Elements.AddRange(m_GroupSelectedElement.Aggregation.Elements);
            }

            m_KeyWallConstructors = null;
            m_GroupSelectedElement.Aggregation.Elements.Clear();
            m_AuxiliaryVerticalLines.Clear();
            m_AuxiliaryHorizontalLines.Clear();
        }

        /// <summary>
        /// Has three outcomes. If the end snapped to a joint, a Wall, Door or Window is committed
        /// and drawing ends with the selection cleared. Otherwise a wall of at least
        /// m_WallMinLength is committed, and in Wall mode without an end separation a new segment
        /// continues from its end; in other cases the selection is cleared. A shorter wall is
        /// dropped, with its start joint removed. All snap, overlap and guide state is then reset.
        /// </summary>
        private void FinishCreationOfWall(MapViewWallElement wall)
        {
            if (m_Joints.StartPreviewWallJoint != null && wall.Type is WallElementType.Wall or WallElementType.Door or WallElementType.Window)
            {
                m_Joints.RemoveWall(wall, JointType.Start);
            }

            if (m_Joints.EndPreviewWallJoint != null && wall.Type is WallElementType.Wall or WallElementType.Door or WallElementType.Window)
            {
                m_PlanningElement.Walls.Elements.Add(wall);
                m_Joints.EndPreviewWallJoint = null;
                m_Joints.StartPreviewWallJoint = null;
                m_GroupSelectedElement.Aggregation.Elements.Clear();
            }
            else if (wall.Distance >= m_WallMinLength)
            {
                // For anything but a shelf, the flag is set when the wall overlapped other walls
                // or an end of the start separation wall lies on the new wall's line. When it is
                // set, the continuation is anchored to the last wall element in the planning list
                // after the add rather than to this wall.
                var isCreateNewWall = wall.Type != WallElementType.Shelf && (m_OverlappingWallElements.Count > 0
                                                                             || (m_StartSeparationWallElement != null
                                                                                 && (MathShape.IsContainsLinePoint(wall.StartPoint, wall.EndPoint, m_StartSeparationWallElement.StartPoint)
                                                                                     || MathShape.IsContainsLinePoint(wall.StartPoint, wall.EndPoint,
                                                                                         m_StartSeparationWallElement.EndPoint))));
                m_PlanningElement.Walls.Elements.Add(wall);
                // Only plain Wall mode chains segments, and ending on a separation wall stops the
                // chain.
                if (m_WallToolModeType == MapViewWallToolModeType.Wall && m_EndSeparationWallElement == null)
                {
                    if (isCreateNewWall)
                    {
                        wall = m_PlanningElement.Walls.Elements.LastOrDefault(o => o is MapViewWallElement) as MapViewWallElement;
                    }

                    AddNewWallElement(wall!.EndPoint, wall);
                }
                else if (m_GroupSelectedElement.Count != 0)
                {
                    m_GroupSelectedElement.Aggregation.Elements.Clear();
                }
            }
            else
            {
                m_Joints.RemoveWall(wall, JointType.Start);
                m_GroupSelectedElement.Aggregation.Elements.Clear();
                m_Joints.StartPreviewWallJoint = null;
            }

            m_StartSeparationWallElement = null;
            m_EndSeparationWallElement = null;
            m_OverlappingWallElements.Clear();
            m_AuxiliaryVerticalLines.Clear();
            m_AuxiliaryHorizontalLines.Clear();
        }

        /// <summary>
        /// Pending walls in the selection that are not committed, other than joint, are discarded
        /// first, with their joints removed and no longer tracked. A new wall of the mode's type is
        /// then made at begin with the next free Id. For Wall, Door or Window it is linked to
        /// joint's end when continuing a chain, or else to a snapped start preview, whose point it
        /// then takes. The new wall becomes the only selection and is tracked.
        /// </summary>
        private void AddNewWallElement(WPFPoint begin, MapViewWallElement? joint = null)
        {
            foreach (MapViewElement element in m_GroupSelectedElement.Aggregation.Elements)
            {
                if (element is MapViewWallElement wall && wall != joint && !m_PlanningElement.Walls.Elements.Contains(wall))
                {
                    m_Joints.RemoveWall(wall);
                    wall.Invalidated -= Element_Invalidated;
                }
            }

            // Ids continue after the highest among committed and pending walls. Example: committed
            // 3 and 7, pending 8, gives 9; with no walls at all the first Id is 1.
            var maxId = GetMaxIdWallElements();
            var wallType = GetWallElementType();
            var newWall = new MapViewWallElement(maxId + 1, begin, wallType);
            if (wallType == WallElementType.Wall || wallType == WallElementType.Door || wallType == WallElementType.Window)
            {
                if (joint != null)
                {
                    // The start preview records the continuation so that FinishCreationOfWall can
                    // later detach the start joint.
                    m_Joints.StartPreviewWallJoint = new PreviewWallJoint(joint, JointType.End, newWall);
                    m_Joints.AddJoint(joint, JointType.End, newWall, JointType.Start);
                }
                else
                {
                    if (m_Joints.StartPreviewWallJoint != null)
                    {
                        m_Joints.AddJoint(m_Joints.StartPreviewWallJoint.Joint, m_Joints.StartPreviewWallJoint.Type, newWall, JointType.Start);
                        // JointType.None keeps the start at begin; other values move it onto the
                        // joined wall's matching end.
                        newWall.StartPoint = m_Joints.StartPreviewWallJoint.Type switch
                        {
                            JointType.Start => m_Joints.StartPreviewWallJoint.Joint.StartPoint,
                            JointType.End => m_Joints.StartPreviewWallJoint.Joint.EndPoint,
                            JointType.None => newWall.StartPoint,
                            _ => throw new NotImplementedException()
                        };
                    }
                }
            }

            m_GroupSelectedElement.Aggregation.Elements.Clear();
            m_GroupSelectedElement.Aggregation.Elements.Add(newWall);
            newWall.Invalidated += Element_Invalidated;
        }

        /// <summary>
        /// Builds four zero-length walls at begin with consecutive Ids and links them in a ring,
        /// each end joined to the next wall's start and the last to the first. Example: Ids 5 to 8
        /// give 5 to 6, 6 to 7, 7 to 8 and 8 to 5. The four replace the selection, so later moves
        /// reshape them as a square.
        /// </summary>
        private void AddNewSquareWallElements(WPFPoint begin)
        {
            var wallId = GetMaxIdWallElements() + 1;
            var wallSquare = new List<MapViewWallElement>(4);
            for (var i = 0; i < 4; i++)
            {
                var wall = new MapViewWallElement(wallId + i, begin, WallElementType.Wall);
                wall.Invalidated += Element_Invalidated;
                wallSquare.Add(wall);
            }

            for (var i = 0; i < wallSquare.Count; i++)
            {
                m_Joints.AddJoint(wallSquare[i], JointType.End, wallSquare[i + 1 == wallSquare.Count ? 0 : i + 1], JointType.Start);
            }

            m_GroupSelectedElement.Aggregation.Elements.Clear();
            m_GroupSelectedElement.Aggregation.Elements.AddRange(wallSquare);
        }

        /// <summary>
        /// Pending walls are counted too, so Ids given to continuations or squares do not clash
        /// with walls that are not yet committed; the result is 0 when there are no walls.
        /// </summary>
        private int GetMaxIdWallElements()
        {
            var maximalId = 0;
            foreach (MapViewElement element in m_PlanningElement.Walls.Elements)
            {
                if (element is MapViewWallElement wall && maximalId < wall.Id)
                {
                    maximalId = wall.Id;
                }
            }

            foreach (MapViewElement element in m_GroupSelectedElement.Aggregation.Elements)
            {
                if (element is MapViewWallElement wall && maximalId < wall.Id)
                {
                    maximalId = wall.Id;
                }
            }

            return maximalId;
        }

        /// <summary>
        /// Collects each wall keyed in m_Joints.WallJoints that is neither committed nor selected,
        /// once each, and removes its joints in a second loop, so m_Joints is not changed while its
        /// WallJoints are being enumerated.
        /// </summary>
        private void RemoveInactiveWallJoints()
        {
            var deleteWallElement = new List<MapViewWallElement>();
            foreach (var wallJoints in m_Joints.WallJoints)
            {
                foreach (var key in wallJoints.Keys)
                {
                    if (!deleteWallElement.Contains(key) && !m_PlanningElement.Walls.Elements.Contains(key)
                                                         && !m_GroupSelectedElement.Aggregation.Elements.Contains(key))
                    {
                        deleteWallElement.Add(key);
                    }
                }
            }

            foreach (var wall in deleteWallElement)
            {
                m_Joints.RemoveWall(wall);
            }
        }
    }
}
