/*
 * Handles the wall tool's drag gestures and the helpers they use to create walls, hit-test the
 * selection and walk joined walls. DragBegin, DragContinue and DragEnd each branch on the type of
 * request.Context. A WallConstructor means a wall is being drawn. A tuple of
 * GroupSelectedConstructor and a per-id Dictionary of WallConstructor means the selection is being
 * moved, resized or picked. A MultiSelectConstructor means a rubber-band rectangle. The three
 * methods share m_GroupSelectedElement, m_IsMultiSelect, m_MultiSelect, the separation and overlap
 * fields, the auxiliary lines and m_Joints, so state set in one phase is read or reset in a later
 * one. GetDragCaptureRequestForGroupWallElements builds the tuple context that DragBegin and
 * DragContinue later unpack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Core.Exceptions;
using LorlaTo.Views.MapView;

namespace LorlaTo.Views.Controls
{
    public partial class MapViewWallTool : MapViewTool, IDisposable
    {
        /// <summary>
        /// Starts a drag. For the group context it applies click selection at once: Ctrl toggles
        /// the hovered wall, or its whole joined chain when Shift is also held, and a Select-type
        /// request replaces the selection. A Ctrl rubber band copies the constructor into
        /// m_MultiSelect so that DragContinue updates a selection instead of panning.
        /// </summary>
        protected override void DragBegin(MapViewTool.DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            // The argument checks run before the disposed check, so null arguments throw even on a
            // disposed tool.
            if(request == null)
                 throw new ParameterException(nameof(request), request);
            if(navigator == null) 
                throw new ParameterException(nameof(navigator), navigator);

            // After disposal the drag is ignored and m_IsDrag stays unchanged.
            if(m_IsDisposed == true)
                return;

            m_IsDrag = true;

            // Drawing a wall needs no setup here; DragContinue and DragEnd handle it.
            if (request.Context is WallConstructor wallElements)
            {
            }
            else if (request.Context is (GroupSelectedConstructor groupConstructor, Dictionary<int,WallConstructor> elements) contextTuple)
            {
                // Resolves the hovered wall by id, or null when no wall matches. Ids created in
                // this file start at 1, so the id 0 written when nothing is hovered matches no
                // wall made here.
                var el = m_Elements.Any(el => el is MapViewWallElement w && w.Id == groupConstructor.IdHoveredElement) ? 
                    m_Elements.FirstOrDefault(el => el is MapViewWallElement w && w.Id == groupConstructor.IdHoveredElement) as MapViewWallElement : null;
                // Ctrl+drag on a wall edits the selection instead of moving anything.
                if (m_PressedModifierKeys.Contains(ModifierKeys.Control) && el != null)
                {
                    // Ctrl alone toggles only the hovered wall: a selected wall is removed, an
                    // unselected one is added.
                    if (!m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                    {
                        if (m_GroupSelectedElement.Elements.Contains(el))
                            m_GroupSelectedElement.Elements.Remove(el);
                        else
                            m_GroupSelectedElement.Elements.Add(el);
                    }
                    else
                    {
                        // With Ctrl+Shift the whole joined chain is toggled. Whether it is added
                        // or removed depends only on whether the hovered wall itself is currently
                        // selected.
                        var children = GetWallElementJoints(el).ToArray();
                        if (m_GroupSelectedElement.Elements.Contains(el))
                        {
                            // Only chain members that are actually selected are passed for
                            // removal.
                            var existItems = children.Where(o => m_GroupSelectedElement.Elements.Contains(o));
                            m_GroupSelectedElement.Elements.RemoveRange(existItems);
                        }
                        else
                        {
                            // Chain members that are already selected are filtered out, so the
                            // selection gets no duplicates.
                            var newItems = children.Where(o => !m_GroupSelectedElement.Elements.Contains(o));
                            m_GroupSelectedElement.Elements.AddRange(newItems);
                        }
                    }

                    // This flag makes DragContinue skip moving the group for the rest of this
                    // drag. It also makes DragEnd skip its click-selection logic before resetting
                    // the flag.
                    m_IsMultiSelect = true;
                    RaiseInvalidatedEvent();
                }
                else if (groupConstructor.Type == GroupSelectedConstructor.MoveType.Select && el != null)
                {
                    if (!m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                    {
                        m_GroupSelectedElement.Elements.Clear();
                        m_GroupSelectedElement.Elements.Add(el);
                    }
                    else
                    {
                        m_GroupSelectedElement.Elements.Clear();
                        m_GroupSelectedElement.Elements.AddRange(GetWallElementJoints(el).ToArray());
                    }

                    RaiseInvalidatedEvent();
                }
                else if (el != null && elements.Count == 1 &&
                         elements.TryGetValue(el.Id, out var wallConstructor) &&
                         (wallConstructor.Type == WallTransformType.LocationBeginPoint ||
                          wallConstructor.Type == WallTransformType.LocationEndPoint))
                {
                    RaiseInvalidatedEvent();
                }
            }
            else if (request.Context is MultiSelectConstructor multiSelect && m_PressedModifierKeys.Contains(ModifierKeys.Control))
            {
                m_IsMultiSelect = true;
                m_MultiSelect = new MultiSelectConstructor(multiSelect);
            }
        }

        /// <summary>
        /// Applies one step of pointer movement. The offset is in screen units; wall moves divide
        /// it by navigator.Scale to get map units. For example, an offset of (10, 0) at scale 2
        /// moves a wall point by (5, 0).
        /// </summary>
        protected override void DragContinue(MapViewTool.DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
        {
            if(request == null)
                 throw new ParameterException(nameof(request), request);
            if(navigator == null) 
                throw new ParameterException(nameof(navigator), navigator);
                
            if(m_IsDisposed == true)
                return;

            // Origin rectangle used below to keep the rubber-band corner inside the map bounds.
            var rect = navigator.OriginRectangle;
            // While a wall is being drawn, the step pans the navigator and advances the
            // constructor's End by the raw screen offset.
            if (request.Context is WallConstructor wallElements)
            {
                navigator.Move(offset);
                wallElements.End += offset;
                return;
            }

            if (request.Context is (GroupSelectedConstructor groupConstructor,
                Dictionary<int, WallConstructor> elements) contextTuple)
            {
                // A Ctrl selection toggle is already done in DragBegin, so pointer movement must
                // not also move walls.
                if (m_IsMultiSelect)
                    return;

                var isSingleElementMoved = false;
                // A lone selected wall is moved according to its own transform type. Any other
                // selection, or a lone wall missing from the dictionary, is moved as a group
                // below.
                if (m_GroupSelectedElement.Elements.Count == 1)
                {
                    if (m_GroupSelectedElement.Elements.FirstOrDefault() is MapViewWallElement hovered &&
                        elements.TryGetValue(hovered.Id, out var element))
                    {
                        // The group offset is stored in map units so that later code sees the
                        // scaled movement of this step.
                        groupConstructor.Offset = offset / navigator.Scale;

                        // Separation walls and preview joints from the previous step are cleared
                        // before the helper runs, so stale snap targets do not carry into this
                        // step.
                        m_StartSeparationWallElement = null;
                        m_EndSeparationWallElement = null;
                        m_Joints.StartPreviewWallJoint = null;
                        m_Joints.EndPreviewWallJoint = null;

                        // Creation, Selection and Location move the whole wall. The two point
                        // types move only one endpoint and leave the other fixed.
                        switch (element.Type)
                        {
                            case WallTransformType.Creation:
                            case WallTransformType.Selection:
                            case WallTransformType.Location:
                                // The auxiliary guide lines are rebuilt for each step of a
                                // whole-wall move, so the previous step's lines are dropped first.
                                m_AuxiliaryHorizontalLines.Clear();
                                m_AuxiliaryVerticalLines.Clear();
                                DragContinueLocationWallElement(navigator, offset / navigator.Scale, hovered, element, true);
                                break;
                            case WallTransformType.LocationBeginPoint:
                                // Begin accumulates the scaled offsets and is passed as an
                                // absolute point. Two steps of (5, 0) therefore place the start
                                // point 10 units right of where the drag began.
                                element.Begin += offset / navigator.Scale;
                                DragContinueLocationPointWallElement(navigator, element.Begin, hovered, isStartPoint: true);
                                break;
                            case WallTransformType.LocationEndPoint:
                                element.End += offset / navigator.Scale;
                                DragContinueLocationPointWallElement(navigator, element.End, hovered, isStartPoint: false);
                                break;
                        }

                        isSingleElementMoved = true;
                    }
                }

                // The group helper receives the unscaled offset together with the navigator and
                // the per-wall constructors.
                if (!isSingleElementMoved)
                {
                    m_AuxiliaryHorizontalLines.Clear();
                    m_AuxiliaryVerticalLines.Clear();
                    DragContinueLocationGroupWallElements(navigator, offset, elements, groupConstructor);
                }

                // Subscribers are told that wall coordinates changed before the view is asked to
                // redraw.
                OnWallsPointsChanged(EventArgs.Empty);
                RaiseInvalidatedEvent();
                return;
            }

            if (request.Context is MultiSelectConstructor selection)
            {
                // A zero offset changes nothing, so the selection is not re-evaluated and the map
                // is not panned.
                if (!offset.Equals(new Vector()))
                {
                    // The screen-space end is converted to origin coordinates, clipped to the map
                    // rectangle and converted back. This keeps the rubber band from extending past
                    // the map.
                    selection.End += offset;
                    if (m_IsMultiSelect && m_MultiSelect != null)
                    {
                        var point = navigator.GetOriginCoords(selection.End);
                        point = MathShape.ClipPointInRectangle(point, rect);
                        m_MultiSelect.End = navigator.GetTargetCoords(point);

                        // A wall joins the rubber band when either endpoint lies inside it. The
                        // dictionary value records what the band did: true if it added the wall to
                        // the selection, false if it removed an already selected wall. When the
                        // band shrinks so that the wall is no longer inside, the change is
                        // reversed. For example, a selected wall entering the band is deselected
                        // and stored as false; when it leaves, it is selected again.
                        foreach (var element in m_Elements)
                        {
                            if (element is MapViewWallElement w)
                            {
                                if (m_MultiSelect.Contains(navigator.GetTargetCoords(w.StartPoint)) ||
                                    m_MultiSelect.Contains(navigator.GetTargetCoords(w.EndPoint)))
                                {
                                    if (!m_MultiSelect.Elements.ContainsKey(w))
                                    {
                                        if (m_GroupSelectedElement.Elements.Contains(w))
                                        {
                                            m_MultiSelect.Elements.Add(w, false);
                                            m_GroupSelectedElement.Elements.Remove(w);
                                        }
                                        else
                                        {
                                            m_MultiSelect.Elements.Add(w, true);
                                            m_GroupSelectedElement.Elements.Add(w);
                                        }
                                    }
                                }
                                else
                                {
                                    if (m_MultiSelect.Elements.TryGetValue(w, out var success))
                                    {
                                        m_MultiSelect.Elements.Remove(w);

                                        if (!success)
                                            m_GroupSelectedElement.Elements.Add(w);
                                        else
                                        {
                                            m_GroupSelectedElement.Elements.Remove(w);
                                        }
                                    }
                                }
                            }
                        }
                        RaiseInvalidatedEvent();
                    }
                    else
                    {
                        // A rubber band without an active Ctrl selection pans the map instead.
                        navigator.Move(offset);                        
                    }
                }
            }
            else
            {
                // Any other context simply pans the map by the non-zero offset.
                if (!offset.Equals(new Vector()))
                {
                    navigator.Move(offset);
                }
            }
        }

        /// <summary>
        /// Finishes a drag and commits its result. It places or chains new walls, applies click
        /// selection for the group context, ends rubber bands, and resets the per-drag snap and
        /// guide-line state.
        /// </summary>
        protected override void DragEnd(MapViewTool.DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            if(request == null)
                 throw new ParameterException(nameof(request), request);
            if(navigator == null) 
                throw new ParameterException(nameof(navigator), navigator);
                
            if(m_IsDisposed == true)
                return;

            // A drawing drag whose constructor is not flagged IsOffset acts on the current
            // selection by its size. An empty selection starts new walls, one selected wall is the
            // wall being drawn, and several are the square's four walls.
            if (request.Context is WallConstructor wall && !wall.IsOffset)
            {
                // The first click places a new preview wall, or four for WallSquare mode, at the
                // begin point clipped to the map. That wall becomes the only selection and then
                // follows the pointer.
                if (m_GroupSelectedElement.Elements.Count == 0)
                {
                    var pointStart = MathShape.ClipPointInRectangle(wall.Begin, navigator.OriginRectangle);
                    switch (m_WallToolModeType)
                    {
                        case MapViewWallToolModeType.Wall:
                        case MapViewWallToolModeType.WallWithZoning:
                        case MapViewWallToolModeType.WallZone:
                        case MapViewWallToolModeType.WallShelf:
                            AddNewWallElement(pointStart);
                            break;
                        case MapViewWallToolModeType.WallSquare:
                            AddNewSquareWallElements(pointStart);
                            break;
                    }
                    RaiseInvalidatedEvent();
                }
                else if (m_GroupSelectedElement.Elements.Count == 1)
                {
                    // The single selected wall is the preview being drawn, so it stops listening
                    // for invalidation before it is committed or dropped.
                    if (m_GroupSelectedElement.Elements.First() is MapViewWallElement element)
                    {
                        element.Invalidated -= Element_Invalidated;
                        // When a start preview joint exists for a wall, shelf or zone, the
                        // element's start joint entry is removed from m_Joints.
                        if (m_Joints.StartPreviewWallJoint != null && (element.Type == WallElementType.Wall ||
                                                                       element.Type == WallElementType.Shelf ||
                                                                       element.Type == WallElementType.Zone))
                        {
                            m_Joints.RemoveWall(element, JointType.Start);
                        }

                        // A snap onto another wall's end finishes drawing. The wall is committed,
                        // both preview joints are cleared and nothing stays selected, so no
                        // follow-on segment is started.
                        if (m_Joints.EndPreviewWallJoint != null && (element.Type == WallElementType.Wall ||
                                                                     element.Type == WallElementType.Shelf ||
                                                                     element.Type == WallElementType.Zone))
                        {
                            m_Elements.Add(element);
                            m_Joints.EndPreviewWallJoint = null;
                            m_Joints.StartPreviewWallJoint = null;
                            m_GroupSelectedElement.Elements.Clear();
                        }
                        else if (element.Distance >= m_WallMinLength)
                        {
                            // The build counts as continuous for non-shelf walls when overlapping
                            // walls were recorded, or when the start separation wall has an
                            // endpoint on this wall's line. In that case the next segment
                            // continues from the last wall in m_Elements rather than from element.
                            var isContinuousBuild = element.Type != WallElementType.Shelf &&
                                                    (m_OverlappingWallElements.Count > 0 || (m_StartSeparationWallElement != null && 
                                                                                             (MathShape.IsContainsLinePoint(element.StartPoint, element.EndPoint, m_StartSeparationWallElement.StartPoint) ||
                                                                                              MathShape.IsContainsLinePoint(element.StartPoint, element.EndPoint, m_StartSeparationWallElement.EndPoint))));
                            m_Elements.Add(element);
                            if (m_WallToolModeType == MapViewWallToolModeType.Wall && m_EndSeparationWallElement == null)
                            {
                                if (isContinuousBuild)
                                    element = m_Elements.LastOrDefault(o => o is MapViewWallElement) as MapViewWallElement;

                                AddNewWallElement(element.EndPoint, element);
                            }
                            else if (m_GroupSelectedElement.Elements.Count() != 0)
                            {
                                m_GroupSelectedElement.Elements.Clear();
                            }
                        }
                        else
                        {
                            m_Joints.RemoveWall(element, JointType.Start);
                            m_GroupSelectedElement.Elements.Clear();
                            m_Joints.StartPreviewWallJoint = null;
                        }

                        // Separation, overlap and guide-line state belongs to a single drawn
                        // segment and is reset whether the wall was kept or not.
                        m_StartSeparationWallElement = null;
                        m_EndSeparationWallElement = null;
                        m_OverlappingWallElements.Clear();
                        m_AuxiliaryVerticalLines.Clear();
                        m_AuxiliaryHorizontalLines.Clear();
                    }
                }
                else if (m_GroupSelectedElement.Elements.Count > 1)
                {
                    // Each wall of the multi-wall drawing, such as a square, stops following the
                    // pointer.
                    foreach (var element in m_GroupSelectedElement.Elements)
                    {
                        if (element is MapViewWallElement wallElement)
                            wallElement.Invalidated -= Element_Invalidated;
                    }
                    // The walls are committed all or none. If any wall is shorter than the minimum
                    // or already in m_Elements, none of them are added; for example, a square
                    // drawn with a tiny side adds no walls.
                    if (m_GroupSelectedElement.Elements.All(o => o is MapViewWallElement w && w.Distance >= m_WallMinLength && !m_Elements.Contains(w)))
                        m_Elements.AddRange(m_GroupSelectedElement.Elements);
                    m_KeyWallConstructors = null;
                    m_GroupSelectedElement.Elements.Clear();
                    m_AuxiliaryVerticalLines.Clear();
                    m_AuxiliaryHorizontalLines.Clear();
                }
            }
            else if (request.Context is (GroupSelectedConstructor groupSelectedConstructor,
                Dictionary<int, WallConstructor> elements) contextTuple)
            {
                m_AuxiliaryHorizontalLines.Clear();
                m_AuxiliaryVerticalLines.Clear();
                // Resolves the hovered wall from the id stored in the constructor, or null when no
                // wall has that id.
                var hoveredWall = m_Elements.Any(el => el is MapViewWallElement w && w.Id == groupSelectedConstructor.IdHoveredElement) ? 
                    m_Elements.FirstOrDefault(el => el is MapViewWallElement w && w.Id == groupSelectedConstructor.IdHoveredElement) as MapViewWallElement : null;
                WallConstructor wallConstructor = null;

                // When the constructor is flagged IsOffset, a move is reported as completed and
                // the preview joints are cleared; selection is left as it was.
                if (groupSelectedConstructor.IsOffset)
                {
                    OnMoveWallsCompleted(EventArgs.Empty);
                    m_Joints.StartPreviewWallJoint = null;
                    m_Joints.EndPreviewWallJoint = null;
                }
                else if (!m_IsMultiSelect)
                {
                    // A click on empty space clears the selection.
                    if (hoveredWall == null)
                        m_GroupSelectedElement.Elements.Clear();
                    else if (!m_GroupSelectedElement.Elements.Contains(hoveredWall))
                    {
                        // A click on an unselected wall selects only that wall; with Shift it
                        // selects that wall's joined chain.
                        if (!m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                        {
                            m_GroupSelectedElement.Elements.Clear();
                            m_GroupSelectedElement.Elements.Add(hoveredWall);
                        }
                        else
                        {
                            // With Shift, a chain that Exists reports as already present in the
                            // selection collapses to the single hovered wall. Otherwise the whole
                            // chain replaces the selection, so repeated Shift-clicks switch
                            // between the chain and the wall.
                            var children = GetWallElementJoints(hoveredWall).ToArray();
                            if (m_GroupSelectedElement.Elements.Exists(children))
                            {
                                m_GroupSelectedElement.Elements.Clear();
                                m_GroupSelectedElement.Elements.Add(hoveredWall);
                            }
                            else
                            {
                                m_GroupSelectedElement.Elements.Clear();
                                m_GroupSelectedElement.Elements.AddRange(children);
                            }
                        }
                    }
                    else if (groupSelectedConstructor.Type != GroupSelectedConstructor.MoveType.Select)
                    {
                        if (wallConstructor == null || wallConstructor.Type == WallTransformType.Location)
                        {
                            if (!m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                            {
                                m_GroupSelectedElement.Elements.Clear();
                                m_GroupSelectedElement.Elements.Add(hoveredWall);
                            }
                            else
                            {
                                m_GroupSelectedElement.Elements.Clear();
                                m_GroupSelectedElement.Elements.AddRange(GetWallElementJoints(hoveredWall));
                            }
                        }
                    }
                }

                // Per-drag snap and overlap state and the multi-select flag are reset for the next
                // gesture.
                m_StartSeparationWallElement = null;
                m_EndSeparationWallElement = null;
                m_OverlappingWallElements.Clear();
                m_IsMultiSelect = false;
                RaiseInvalidatedEvent();
            }
            else if (request.Context is MultiSelectConstructor multiSelect)
            {
                // A rubber band of zero size is a plain click. It clears a non-empty selection
                // unless a Ctrl rubber band was active.
                if (multiSelect.Begin == multiSelect.End && m_GroupSelectedElement.Elements.Count() != 0)
                {
                    if (!m_IsMultiSelect || m_MultiSelect == null)
                        m_GroupSelectedElement.Elements.Clear();
                }
                // The rubber band always ends here, so a later drag builds a fresh m_MultiSelect.
                m_IsMultiSelect = false;
                m_MultiSelect = null;
                RaiseInvalidatedEvent();
            }

            // Cleared after whichever context branch ran.
            m_IsDrag = false;
        }

        /// <summary>
        /// Creates a preview wall with id one above the current maximum, of the type for the
        /// current mode. For wall, shelf and zone types it links the new wall to another wall's
        /// end. The link uses the explicit joint when one is given, otherwise the start preview
        /// joint found while snapping. The new wall becomes the only selected element and is
        /// redrawn through Element_Invalidated.
        /// </summary>
        private void AddNewWallElement(Point begin, MapViewWallElement joint = null)
        {
            var maxId = GetMaxIdWallElements();
            var wallElementType = GetWallElementType();
            var element = new MapViewWallElement(maxId + 1, begin, wallElementType);
            if (wallElementType == WallElementType.Wall || wallElementType == WallElementType.Shelf || wallElementType == WallElementType.Zone)
            {
                if (joint != null)
                {
                    // Chaining from the previous segment records both a preview and a real joint,
                    // from the previous wall's end to the new wall's start.
                    m_Joints.StartPreviewWallJoint = new PreviewWallJoint(joint, JointType.End, element);
                    m_Joints.AddJoint(joint, JointType.End, element, JointType.Start);
                }
                else if (m_Joints.StartPreviewWallJoint != null)
                {
                    m_Joints.AddJoint(m_Joints.StartPreviewWallJoint.Joint, m_Joints.StartPreviewWallJoint.Type, element, JointType.Start);
                    // The new wall's start snaps to the matched point of the joined wall: its
                    // start for Start, its end for End, or unchanged for None.
                    element.StartPoint = m_Joints.StartPreviewWallJoint.Type switch
                    {
                        JointType.Start => m_Joints.StartPreviewWallJoint.Joint.StartPoint,
                        JointType.End => m_Joints.StartPreviewWallJoint.Joint.EndPoint,
                        JointType.None => element.StartPoint,
                        _ => throw new InvalidOperationException()
                    };
                }
            }
            if (m_GroupSelectedElement.Elements.Count() != 0)
                m_GroupSelectedElement.Elements.Clear();
            m_GroupSelectedElement.Elements.Add(element);
            element.Invalidated += Element_Invalidated;
        }

        /// <summary>
        /// Creates four walls with consecutive ids, all starting at the same point. Each wall's end
        /// is joined to the next wall's start, and the last wraps to index 0, giving the ring
        /// 0→1→2→3→0. All four become the selection.
        /// </summary>
        private void AddNewSquareWallElements(Point begin)
        {
            var maxId = GetMaxIdWallElements() + 1;
            MapViewWallElement el;
            var wallElements = new List<MapViewWallElement>(4);
            for (int i = 0; i < 4; i++)
            {
                el = new MapViewWallElement(maxId + i, begin, WallElementType.Wall);
                el.Invalidated += Element_Invalidated;
                wallElements.Add(el);
            }
            for (int i = 0; i < wallElements.Count; i++)
            {
                m_Joints.AddJoint(wallElements[i], JointType.End, wallElements[(i + 1) == wallElements.Count ? 0 : (i + 1)], JointType.Start);
            }
            if (m_GroupSelectedElement.Elements.Count() != 0)
                m_GroupSelectedElement.Elements.Clear();
            m_GroupSelectedElement.Elements.AddRange(wallElements);
        }

        /// <summary>
        /// Returns the highest wall id in m_Elements, or 0 when there are no walls, so ids assigned
        /// by maxId + 1 start at 1.
        /// </summary>
        private int GetMaxIdWallElements()
        {
            int result = 0;
            foreach (var element in m_Elements)
            {
                if (element is MapViewWallElement wallElement && wallElement.Id > result)
                    result = wallElement.Id;
            }
            return result;
        }

        /// <summary>
        /// Hit-tests position against the selection and the map to choose a drag request. Each
        /// selected wall gets a WallConstructor whose type says which part was hit. With Ctrl only
        /// the wall body counts; otherwise the start point wins over the end point, which wins over
        /// the body. The request becomes a group resize handle, a group move, or a chain selection
        /// of a hovered unselected wall, and null when none applies.
        /// </summary>
        private MapViewTool.DragCaptureRequest GetDragCaptureRequestForGroupWallElements(Point position, out MapViewWallElement hoveredWall)
        {
            MapViewTool.DragCaptureRequest result = null;
            hoveredWall = null;
            WallConstructor element;
            GroupSelectedConstructor groupConstructor;
            MapViewWallElement wall = null;
            var elements = new Dictionary<int, WallConstructor>();

            foreach (var selectedElement in m_GroupSelectedElement.Elements)
            {
                if (selectedElement is MapViewWallElement w)
                {
                    var type = WallTransformType.None;

                    if (m_PressedModifierKeys.Contains(ModifierKeys.Control))
                    {
                        if (w.Contains(position))
                        {
                            type = WallTransformType.Location;
                            // When several selected walls are hit, wall ends up as the last one in
                            // selection order.
                            wall = w;
                        }
                    }
                    else
                    {
                        if (w.ContainsStartPoint(position))
                        {
                            type = WallTransformType.LocationBeginPoint;
                            wall = w;
                        }
                        else if (w.ContainsEndPoint(position))
                        {
                            type = WallTransformType.LocationEndPoint;
                            wall = w;
                        }
                        else if (w.Contains(position))
                        {
                            type = WallTransformType.Location;
                            wall = w;
                        }
                    }

                    element = new WallConstructor(w.StartPoint, w.EndPoint, type);
                    elements.Add(w.Id, element);
                }
            }

            // Unselected walls are searched only when no selected wall was hit or the hit was on a
            // body. This lets an endpoint of another wall take priority over moving the selection.
            if (wall == null || (elements.TryGetValue(wall.Id, out element) && element.Type == WallTransformType.Location))
            {
                foreach (var mapElement in m_Elements)
                {
                    if (mapElement is MapViewWallElement w && !m_GroupSelectedElement.Elements.Contains(w) && w.Contains(position))
                    {
                        // An endpoint hit on an unselected wall wins at once and ends the search.
                        if (w.ContainsStartPoint(position))
                        {
                            hoveredWall = w;
                            break;
                        }
                        else if (w.ContainsEndPoint(position))
                        {
                            hoveredWall = w;
                            break;
                        }
                        else if (wall == null && hoveredWall == null)
                            hoveredWall = w;
                    }
                }
            }

            // Otherwise the hit selected wall counts as hovered, so the group request carries its
            // id.
            if (hoveredWall == null && wall != null)
                hoveredWall = wall;

            // With Ctrl, a request is built only when something is hovered. Without Ctrl, the
            // checks run but may still return null.
            if (!m_PressedModifierKeys.Contains(ModifierKeys.Control) || hoveredWall != null)
            {
                var transformType = GroupSelectedConstructor.MoveType.None;
                var cursor = Cursors.Arrow;

                if (m_GroupSelectedElement.Elements.Count > 1 && !m_PressedModifierKeys.Contains(ModifierKeys.Control))
                {
                    // Resize handles are offered only for a selection of more than one wall with
                    // no curved walls, where a wall's Bend rounded to three decimals must be 0.
                    if (m_GroupSelectedElement.Elements.All(el => el is MapViewWallElement x && (x.Type != WallElementType.Wall || Math.Round(x.Bend, 3) == 0)))
                    {
                        var width = Math.Round(m_GroupSelectedElement.Width, 2);
                        var height = Math.Round(m_GroupSelectedElement.Height, 2);

                        // Corner handles need non-zero width and height. For a degenerate
                        // selection, corners fall back to edges. For example, with height 0 (all
                        // walls on one horizontal line), both the top-left corner and the left
                        // edge give MoveLeft, and the top-right corner gives MoveRight.
                        if (width != 0 && height != 0 && m_GroupSelectedElement.ContainsTopLeft(position))
                        {
                            transformType = GroupSelectedConstructor.MoveType.MoveTopLeft;
                            cursor = Cursors.SizeNWSE;
                        }
                        else if (width != 0 && height != 0 && m_GroupSelectedElement.ContainsTopRight(position))
                        {
                            transformType = GroupSelectedConstructor.MoveType.MoveTopRight;
                            cursor = Cursors.SizeNESW;
                        }
                        else if (width != 0 && height != 0 && m_GroupSelectedElement.ContainsBottomLeft(position))
                        {
                            transformType = GroupSelectedConstructor.MoveType.MoveBottomLeft;
                            cursor = Cursors.SizeNESW;
                        }
                        else if (width != 0 && height != 0 && m_GroupSelectedElement.ContainsBottomRight(position))
                        {
                            transformType = GroupSelectedConstructor.MoveType.MoveBottomRight;
                            cursor = Cursors.SizeNWSE;
                        }
                        else
                            if (height != 0 && (m_GroupSelectedElement.ContainsTop(position) || (width == 0 && m_GroupSelectedElement.ContainsTopLeft(position))))
                        {
                            transformType = GroupSelectedConstructor.MoveType.MoveTop;
                            cursor = Cursors.SizeNS;
                        }
                        else if (height != 0 && (m_GroupSelectedElement.ContainsBottom(position) ||
                                                    (width == 0 && m_GroupSelectedElement.ContainsBottomLeft(position))))
                        {
                            transformType = GroupSelectedConstructor.MoveType.MoveBottom;
                            cursor = Cursors.SizeNS;
                        }
                        else if (width != 0 && (m_GroupSelectedElement.ContainsLeft(position) || (height == 0 && m_GroupSelectedElement.ContainsTopLeft(position))))
                        {
                            transformType = GroupSelectedConstructor.MoveType.MoveLeft;
                            cursor = Cursors.SizeWE;
                        }
                        else if (width != 0 && (m_GroupSelectedElement.ContainsRight(position) ||
                                                    (height == 0 && m_GroupSelectedElement.ContainsTopRight(position))))
                        {
                            transformType = GroupSelectedConstructor.MoveType.MoveRight;
                            cursor = Cursors.SizeWE;
                        }

                        if (transformType != GroupSelectedConstructor.MoveType.None)
                        {
                            groupConstructor = new GroupSelectedConstructor(
                                m_GroupSelectedElement.Bounds,
                                transformType, hoveredWall?.Id ?? 0);

                            // The tuple of the group constructor and the per-id dictionary is the
                            // context that DragBegin, DragContinue and DragEnd unpack.
                            result = CreateDragCaptureRequest(cursor, (groupConstructor, elements));
                        }
                    }
                }

                if (result == null)
                {
                    // A press inside the selection bounds, or on a selected wall, moves the group.
                    // The cursor shows a hand or arrow under Ctrl (toggle mode) and a move cursor
                    // otherwise.
                    if (m_GroupSelectedElement.Contains(position) || m_GroupSelectedElement.Elements.Contains(wall))
                    {
                        transformType = GroupSelectedConstructor.MoveType.Move;
                        cursor = m_PressedModifierKeys.Contains(ModifierKeys.Control)
                            ? hoveredWall != null ? Cursors.Hand : Cursors.Arrow
                            : Cursors.SizeAll;

                        groupConstructor = new GroupSelectedConstructor(
                            m_GroupSelectedElement.Bounds,
                            transformType, hoveredWall?.Id ?? 0);

                        result = CreateDragCaptureRequest(cursor, (groupConstructor, elements));
                    }
                }

                // Failing all else, a hovered unselected wall yields a Select request for its
                // joined chain.
                if (result == null && hoveredWall != null)
                {
                    result = GetDragCaptureRequestHoveredGroupElements(hoveredWall);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a Select request for the hovered wall's joined chain. Every chain member gets a
        /// Selection-type constructor at its current points, the group bounds cover the whole
        /// chain, and the cursor is a hand.
        /// </summary>
        private MapViewTool.DragCaptureRequest GetDragCaptureRequestHoveredGroupElements(MapViewWallElement hoveredWall)
        {
            var elements = new Dictionary<int, WallConstructor>();

            foreach (var element in GetWallElementJoints(hoveredWall).ToArray())
            {
                var constructor = new WallConstructor(
                    element.StartPoint,
                    element.EndPoint, WallTransformType.Selection);
                elements.Add(element.Id, constructor);
            }

            var children = GetWallElementJoints(hoveredWall).ToArray();
            var groupConstructor = new GroupSelectedConstructor(
                Shaper.GetBoundsWallElements(children),
                GroupSelectedConstructor.MoveType.Select, hoveredWall.Id);

            return CreateDragCaptureRequest(Cursors.Hand, (groupConstructor, elements));
        }

        /// <summary>
        /// Collects the given wall and every wall reachable from it through joints, starting from
        /// both its start and its end. The given wall is always first in the list.
        /// </summary>
        private List<MapViewWallElement> GetWallElementJoints(MapViewWallElement element)
        {
            var elements = new List<MapViewWallElement>();
            elements.Add(element);

            if(m_Joints.TryGetValueJoints(element, JointType.Start, out var sjoints))
                GetWallElementJoints(elements, sjoints);

            if (m_Joints.TryGetValueJoints(element, JointType.End, out var ejoints))
                GetWallElementJoints(elements, ejoints);

            return elements;
        }

        /// <summary>
        /// Depth-first walk over joined walls. Each unvisited neighbour is added and the walk
        /// continues from its opposite side: a neighbour stored as Start is followed through its
        /// End joints, and the reverse. The Contains check stops closed rings, such as the four
        /// square walls, from looping forever.
        /// </summary>
        private void GetWallElementJoints(List<MapViewWallElement> elements, Dictionary<MapViewWallElement, JointType> joints)
        {
            JointType ejonit;
            foreach (var joint in joints)
            {
                if (!elements.Contains(joint.Key))
                {
                    elements.Add(joint.Key);
                    ejonit = joint.Value switch
                    {
                        JointType.Start => JointType.End,
                        JointType.End => JointType.Start,
                        _ => JointType.None
                    };
                    if (m_Joints.TryGetValueJoints(joint.Key, ejonit, out var ejoints))
                        GetWallElementJoints(elements, ejoints);
                }
            }
        }
    }
}
