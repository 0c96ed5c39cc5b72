/*
 * Lets the user hover, select, move, resize and delete painted map elements, and records each
 * finished change in the undo history. While the pointer moves,
 * GetDragCaptureRequestForMousePosition first hit-tests the handles of the selected element and
 * then the topmost hovered element, and returns a request whose Context says what a drag will
 * change. DragBegin, DragContinue and DragEnd then read that Context to select the element, edit
 * it live, and push one undo step holding the value captured at the start and the value at the
 * end. Hover and selection live in two fields that are cleared when their element leaves the
 * collection; Render uses them to draw selected elements last, with round handles on their points
 * or corners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BaseFramework.Exceptions;
using BaseFramework.Modeling.Restoration;
using BaseFramework.Modeling.Restoration.Specials;

namespace LorlaTo.Controls.Survey
{
    public class MapViewPaintSelectionTool: MapViewPaintTool
    {
        /// <summary>
        /// Resolved once, when the type is first used; TryFindResource yields null for a missing
        /// key and the as cast yields null for a resource of another type, so each of these brushes
        /// and pens may be null.
        /// </summary>
        private static readonly Brush s_SelectedBaseBrush = Application.Current.TryFindResource("Brush_FF0078D8") as Brush;
        private static readonly Brush s_SelectedInnerBrush = Application.Current.TryFindResource("Brush_FFFFFFFF") as Brush;
        /// <summary>
        /// Shares the same instance as the inner handle brush rather than looking up a resource of
        /// its own.
        /// </summary>
        private static readonly Brush s_BackgroundBrush = s_SelectedInnerBrush;
        private static readonly Pen s_BorderPen = Application.Current.TryFindResource("Pen_FFD0D0D0_1") as Pen;
        private static readonly Brush s_ForegroundBrush = Application.Current.TryFindResource("Brush_FF000000") as Brush;

        /// <summary>
        /// Hit tolerance in control pixels around a rectangle's border: the pointer counts as on an
        /// edge when it is within this distance on either side.
        /// </summary>
        private const double FRAME = 5.0;
        /// <summary>
        /// Smallest width and height, in element coordinates, that a resize may produce (10 units).
        /// </summary>
        private const double EDGE_MIN = FRAME + FRAME;

        /// <summary>
        /// Says which parts of a rectangle a drag changes; DragContinue uses it to decide which
        /// coordinates of RectConstructor.End move and how the result is clamped.
        /// </summary>
        private enum RectTransformType
        {
            Creation,
            Location,
            Size,
            Width,
            Height
        }

        /// <summary>
        /// Holds one rectangle drag as two corners: Begin is the anchor opposite the grabbed corner
        /// and End is the grabbed corner. Being a class, the same instance inside the request
        /// Context keeps the accumulated, unclamped drag position from one DragContinue call to the
        /// next.
        /// </summary>
        private class RectConstructor
        {
            /// <summary>
            /// Only changes for a Location drag, where both corners move together.
            /// </summary>
            private Point m_Begin;
            public Point Begin { get => m_Begin; set => m_Begin = value; }

            /// <summary>
            /// The corner that follows the pointer; for Width or Height only its X or Y moves.
            /// </summary>
            private Point m_End;
            public Point End { get => m_End; set => m_End = value; }

            private readonly RectTransformType m_Type;
            public RectTransformType Type => m_Type;

            public RectConstructor(Point begin, Point end, RectTransformType type)
            {
                // Rejects numeric values that are not named members of the enum, since such a
                // value would match no case in DragContinue.
                if (Enum.IsDefined(typeof(RectTransformType), type) == false) throw new ParameterException(nameof(type), type);

                m_Begin = begin;
                m_End = end;
                m_Type = type;
            }
        }

        /// <summary>
        /// Topmost selectable element under the pointer, or null; kept so Render can draw it in the
        /// hovered state.
        /// </summary>
        private MapViewSelectableElement m_HoveredElement;
        /// <summary>
        /// Element whose handles are hit-tested first and drawn on top; set by DragBegin and
        /// cleared by an empty-area click, Delete, Deactivate or its removal from the collection.
        /// </summary>
        private MapViewSelectableElement m_SelectedElement;

        /// <summary>
        /// Gets the currently selected element.
        /// </summary>
        public MapViewSelectableElement SelectedElement
        {
            get => m_SelectedElement;
            internal set
            {
                // Assigns only on a real change and raises no invalidation, so callers that set it
                // must redraw themselves.
                if (m_SelectedElement != value)
                {
                    m_SelectedElement = value;
                }
            }
        }
        
        /// <summary>
        /// Compared with the element's final bounds in DragEnd; equal values mean nothing changed
        /// and no undo step is recorded.
        /// </summary>
        private Rect m_OriginalRect;            // stores original position and size of rectangle element during transformation.
        private Point m_OriginalPoint;          // stores original point of polyline element during transformation.

        /// <summary>
        /// Creates new instance of <see cref="MapViewPaintSelectionTool"/> class.
        /// </summary>
        /// <param name="collection">Initial set of elements.</param>
        public MapViewPaintSelectionTool(MapViewElementCollection collection, UndoRedoHistory history): base(collection, history)
        {
            // Both start empty so nothing is hovered or selected until the first pointer move or
            // drag.
            m_HoveredElement = null;
            m_SelectedElement = null;
            m_OriginalRect = new Rect();
        }

        /// <summary>
        /// Activates the tool.
        /// </summary>
        /// <param name="control">MapView that is being activated.</param>
        public override void Activate(MapView control)
        {
            // The control is only checked for null; the subscriptions below go to the tool's own
            // element collection.
            if (control == null) throw new ParameterException(nameof(control), control);

            // Additions and removals, including those done by undo and redo, must reach
            // OnElementsChanged so hover and selection never point at an element that has left the
            // collection.
            m_Elements.Added += OnElementsChanged;
            m_Elements.Removed += OnElementsChanged;

            // Forces a redraw so the elements appear with this tool's rendering.
            RaiseInvalidatedEvent();
        }

        /// <summary>
        /// Deactivates the tool.
        /// </summary>
        /// <param name="control">MapView that is being deactivated.</param>
        public override void Deactivate(MapView control)
        {
            if (control == null) throw new ParameterException(nameof(control), control);

            // Clearing both fields means a later Activate starts with no element highlighted.
            m_HoveredElement = null;
            m_SelectedElement = null;
            
            // Must mirror the subscriptions made in Activate so the collection stops calling this
            // tool once it is inactive.
            m_Elements.Added -= OnElementsChanged;
            m_Elements.Removed -= OnElementsChanged;
        }

        /// <summary>
        /// Called as the pointer moves; a null position means the pointer has left the control. The
        /// selected element's handles win over anything else, even an element drawn above it, and
        /// otherwise a hovered element yields a Hand request whose Context is the element itself,
        /// which DragBegin turns into a plain selection. Returns null when nothing can be dragged.
        /// </summary>
        public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
        {
            if (navigator == null) throw new ParameterException(nameof(navigator), navigator);

            DragCaptureRequest request = null;
            
            if (position != null)
            {
                Point p = position.Value;
                
                // first, check if current element is under cursor
                request = GetDragCaptureRequestForElement(m_SelectedElement, navigator, p);
                
                // then, check elements for elements under cursor
                MapViewSelectableElement hoveredElement = GetHoveredElementForPosition(p);

                // Redraws only when the hovered element really changes, not on every pointer move.
                if (m_HoveredElement != hoveredElement)
                {
                    m_HoveredElement = hoveredElement;
                    RaiseInvalidatedEvent();
                }

                // finally, if no drag capture request is returned for selected element
                // and some other element is under cursor, it can be moved
                if (request == null && hoveredElement != null)
                {
                    // The element itself as Context means DragBegin selects it and DragContinue
                    // finds no tuple, so this drag changes nothing.
                    request = CreateDragCaptureRequest(Cursors.Hand, hoveredElement);
                }
            }
            else if (m_HoveredElement != null)
            {
                // Pointer has left the control, so any hover highlight is dropped and redrawn
                // once.
                m_HoveredElement = null;
                RaiseInvalidatedEvent();
            }

            return request;
        }

        /// <summary>
        /// Picks the handle hit test for the element's type; types without handles and null give no
        /// request.
        /// </summary>
        private DragCaptureRequest GetDragCaptureRequestForElement(MapViewSelectableElement element, MapViewNavigator navigator, Point position)
        {
            return element switch
            {
                MapViewPaintPolylineElement polyline => GetDragCaptureRequestForPolylineElement(polyline, navigator, position),
                MapViewPaintRectangleElement rectangle => GetDragCaptureRequestForRectangleElement(rectangle, navigator, position),
                MapViewPaintTextElement textrect => GetDragCaptureRequestForTextElement(textrect, navigator, position),
                _ => null
            };
        }

        /// <summary>
        /// Compares the pointer with each vertex in control coordinates and returns a SizeAll
        /// request for the first vertex in range, with Context (element, index). The radius matches
        /// the outer handle circle drawn in Render: for LineThickness 2, Scale 0.5 gives (1 + 7) *
        /// 0.5 = 4, raised to the floor of 7, while Scale 2 gives 16.
        /// </summary>
        private DragCaptureRequest GetDragCaptureRequestForPolylineElement(MapViewPaintPolylineElement element, MapViewNavigator navigator, Point position)
        {
            DragCaptureRequest request = null;
            for (int pointIndex = 0; pointIndex < element.Points.Count; pointIndex++)
            {
                if ((position - navigator.GetTargetCoords(element.Points[pointIndex])).Length <= Math.Max(7.0, ((0.5 * element.LineThickness + 7.0) * navigator.Scale)))
                {
                    // this polyline is selected and done is under cursor, now we need to set point coordinates
                    request = CreateDragCaptureRequest(Cursors.SizeAll, (element, pointIndex));
                    // Where handles overlap, the vertex with the lowest index is the one picked.
                    break;
                }
            }
            return request;
        }

        /// <summary>
        /// Hit-tests the rectangle's corners, edges and inside, and returns a request whose
        /// RectConstructor holds the anchor and grabbed corner in element coordinates plus the kind
        /// of transform. The left edge is tested before the right and the top before the bottom, so
        /// on a rectangle narrower or shorter than 2 * FRAME pixels the left and top sides win.
        /// </summary>
        private DragCaptureRequest GetDragCaptureRequestForRectangleElement(MapViewPaintRectangleElement element, MapViewNavigator navigator, Point position)
        {
            DragCaptureRequest request = null;

            RectConstructor constructor;

            // set up our rectangles
            Rect bounds = element.Rect;
            // The edge tests are done in control pixels so FRAME stays the same size at any zoom,
            // while the constructor keeps element coordinates from bounds.
            Rect controlBounds = navigator.GetTargetCoords(bounds);
          
            // Pointer must lie inside the bounds grown by FRAME on every side; outside that box no
            // request is returned.
            if ((controlBounds.Left - FRAME <= position.X) && (position.X <= controlBounds.Right + FRAME) && (controlBounds.Top - FRAME <= position.Y) && (position.Y <= controlBounds.Bottom + FRAME))
            {
                if (Math.Abs(controlBounds.Left - position.X) <= FRAME) // close to left border
                {
                    if (Math.Abs(controlBounds.Top - position.Y) <= FRAME) // close to top border
                    {
                        // Grabbing the top-left corner anchors the bottom-right one, so both width
                        // and height change around that fixed corner.
                        constructor = new RectConstructor(bounds.BottomRight, bounds.TopLeft, RectTransformType.Size);
                        request = CreateDragCaptureRequest(Cursors.SizeNWSE, (element, constructor));
                    }
                    else if (Math.Abs(controlBounds.Bottom - position.Y) <= FRAME) // close to bottom border
                    {
                        constructor = new RectConstructor(bounds.TopRight, bounds.BottomLeft, RectTransformType.Size);
                        request = CreateDragCaptureRequest(Cursors.SizeNESW, (element, constructor));
                    }
                    else // close to left border, does not close to top or bottom
                    {
                        // For a left-edge drag the grabbed corner is bottom-left; only its X
                        // moves, so the right edge stays fixed.
                        constructor = new RectConstructor(bounds.TopRight, bounds.BottomLeft, RectTransformType.Width);
                        request = CreateDragCaptureRequest(Cursors.SizeWE, (element, constructor));
                    }
                }
                else if (Math.Abs(controlBounds.Right - position.X) <= FRAME) // close to right border
                {
                    if (Math.Abs(controlBounds.Top - position.Y) <= FRAME) // close to top border
                    {
                        constructor = new RectConstructor(bounds.BottomLeft, bounds.TopRight, RectTransformType.Size);
                        request = CreateDragCaptureRequest(Cursors.SizeNESW, (element, constructor));
                    }
                    else if (Math.Abs(controlBounds.Bottom - position.Y) <= FRAME) // close to bottom border
                    {
                        constructor = new RectConstructor(bounds.TopLeft, bounds.BottomRight, RectTransformType.Size);
                        request = CreateDragCaptureRequest(Cursors.SizeNWSE, (element, constructor));
                    }
                    else // close to right border, does not close to top or bottom
                    {
                        constructor = new RectConstructor(bounds.TopLeft, bounds.BottomRight, RectTransformType.Width);
                        request = CreateDragCaptureRequest(Cursors.SizeWE, (element, constructor));
                    }
                }
                else if (Math.Abs(controlBounds.Top - position.Y) <= FRAME) // close to top border, does not close to left or right
                {
                    // Top edge: the grabbed corner is top-right and only its Y moves, so the
                    // bottom edge stays fixed.
                    constructor = new RectConstructor(bounds.BottomLeft, bounds.TopRight, RectTransformType.Height);
                    request = CreateDragCaptureRequest(Cursors.SizeNS, (element, constructor));
                }
                else if (Math.Abs(controlBounds.Bottom - position.Y) <= FRAME) // close to bottom border, does not close to left or right
                {
                    constructor = new RectConstructor(bounds.TopLeft, bounds.BottomRight, RectTransformType.Height);
                    request = CreateDragCaptureRequest(Cursors.SizeNS, (element, constructor));
                }
                else if (element.Contains(position)) // not close to any border, position cursor in the middle
                {
                    // Location moves both corners by the same amount, keeping the size.
                    constructor = new RectConstructor(bounds.TopLeft, bounds.BottomRight, RectTransformType.Location);
                    request = CreateDragCaptureRequest(Cursors.SizeAll, (element, constructor));
                }
            }
            
            return request;
        }
        
        /// <summary>
        /// Same corner, edge and inside rules as for rectangles, applied to the text element's
        /// Bounds, with the same Context shape typed to the text element.
        /// </summary>
        private DragCaptureRequest GetDragCaptureRequestForTextElement(MapViewPaintTextElement element, MapViewNavigator navigator, Point position)
        {
            DragCaptureRequest request = null;

            RectConstructor constructor;

            // set up our rectangles
            Rect bounds = element.Bounds;
            // Edge tests run on control pixels, while the constructor stores the
            // element-coordinate corners.
            Rect controlBounds = navigator.GetTargetCoords(bounds);

            if ((controlBounds.Left - FRAME <= position.X) && (position.X <= controlBounds.Right + FRAME) && (controlBounds.Top - FRAME <= position.Y) && (position.Y <= controlBounds.Bottom + FRAME))
            {
                if (Math.Abs(controlBounds.Left - position.X) <= FRAME) // close to left border
                {
                    if (Math.Abs(controlBounds.Top - position.Y) <= FRAME) // close to top border
                    {
                        constructor = new RectConstructor(bounds.BottomRight, bounds.TopLeft, RectTransformType.Size);
                        request = CreateDragCaptureRequest(Cursors.SizeNWSE, (element, constructor));
                    }
                    else if (Math.Abs(controlBounds.Bottom - position.Y) <= FRAME) // close to bottom border
                    {
                        constructor = new RectConstructor(bounds.TopRight, bounds.BottomLeft, RectTransformType.Size);
                        request = CreateDragCaptureRequest(Cursors.SizeNESW, (element, constructor));
                    }
                    else // close to left border, does not close to top or bottom
                    {
                        constructor = new RectConstructor(bounds.TopRight, bounds.BottomLeft, RectTransformType.Width);
                        request = CreateDragCaptureRequest(Cursors.SizeWE, (element, constructor));
                    }
                }
                else if (Math.Abs(controlBounds.Right - position.X) <= FRAME) // close to right border
                {
                    if (Math.Abs(controlBounds.Top - position.Y) <= FRAME) // close to top border
                    {
                        constructor = new RectConstructor(bounds.BottomLeft, bounds.TopRight, RectTransformType.Size);
                        request = CreateDragCaptureRequest(Cursors.SizeNESW, (element, constructor));
                    }
                    else if (Math.Abs(controlBounds.Bottom - position.Y) <= FRAME) // close to bottom border
                    {
                        constructor = new RectConstructor(bounds.TopLeft, bounds.BottomRight, RectTransformType.Size);
                        request = CreateDragCaptureRequest(Cursors.SizeNWSE, (element, constructor));
                    }
                    else // close to right border, does not close to top or bottom
                    {
                        constructor = new RectConstructor(bounds.TopLeft, bounds.BottomRight, RectTransformType.Width);
                        request = CreateDragCaptureRequest(Cursors.SizeWE, (element, constructor));
                    }
                }
                else if (Math.Abs(controlBounds.Top - position.Y) <= FRAME) // close to top border, does not close to left or right
                {
                    constructor = new RectConstructor(bounds.BottomLeft, bounds.TopRight, RectTransformType.Height);
                    request = CreateDragCaptureRequest(Cursors.SizeNS, (element, constructor));
                }
                else if (Math.Abs(controlBounds.Bottom - position.Y) <= FRAME) // close to bottom border, does not close to left or right
                {
                    constructor = new RectConstructor(bounds.TopLeft, bounds.BottomRight, RectTransformType.Height);
                    request = CreateDragCaptureRequest(Cursors.SizeNS, (element, constructor));
                }
                else if (element.Contains(position)) // not close to any border, position cursor in the middle
                {
                    constructor = new RectConstructor(bounds.TopLeft, bounds.BottomRight, RectTransformType.Location);
                    request = CreateDragCaptureRequest(Cursors.SizeAll, (element, constructor));
                }
            }

            return request;
        }

        /// <summary>
        /// Walks the collection from the last element to the first, so the element drawn on top by
        /// Render's in-order pass is found first; elements that are not selectable are skipped.
        /// </summary>
        private MapViewSelectableElement GetHoveredElementForPosition(Point position)
        {
            MapViewSelectableElement hoveredElement = null;
            for (int elementIndex = m_Elements.Count - 1; 0 <= elementIndex; elementIndex--)
            {
                MapViewSelectableElement element = m_Elements[elementIndex] as MapViewSelectableElement;

                if ((element != null) && element.Contains(position))
                {
                    hoveredElement = element;
                    break;
                }
            }

            return hoveredElement;
        }

        /// <summary>
        /// Recognises the four Context shapes built by the hit tests; for each it blocks zoom for
        /// the duration of the drag, selects the element, records the starting value that DragEnd
        /// compares against, and redraws.
        /// </summary>
        protected override void DragBegin(DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            if (request == null) throw new ParameterException(nameof(request), request);
            if (navigator == null) throw new ParameterException(nameof(navigator), navigator);

            if (request.Context is MapViewSelectableElement element)
            {
                // Stays true until DragEnd resets it.
                IsBlockingZoom = true;
                m_SelectedElement = element;
                CaptureOriginalState(element);
                RaiseInvalidatedEvent();
            }
            else if (request.Context is ValueTuple<MapViewPaintRectangleElement, RectConstructor> rectangleContext)
            {
                IsBlockingZoom = true;
                m_SelectedElement = rectangleContext.Item1;
                CaptureOriginalState(rectangleContext.Item1);
                RaiseInvalidatedEvent();
            }
            else if (request.Context is ValueTuple<MapViewPaintTextElement, RectConstructor> textrectContext)
            {
                IsBlockingZoom = true;
                m_SelectedElement = textrectContext.Item1;
                CaptureOriginalState(textrectContext.Item1);
                RaiseInvalidatedEvent();
            }
            else if (request.Context is ValueTuple<MapViewPaintPolylineElement, int> pointCaptureRequest)
            {
                IsBlockingZoom = true;
                m_SelectedElement = pointCaptureRequest.Item1;
                // Polylines record only the dragged vertex, not a rectangle, so DragEnd must take
                // the point branch for them.
                m_OriginalPoint = pointCaptureRequest.Item1.Points[pointCaptureRequest.Item2];
                RaiseInvalidatedEvent();
            }
        }

        /// <summary>
        /// Captures the original state of element for undo/redo purposes.
        /// </summary>
        /// <param name="element">Element to capture state for.</param>
        private void CaptureOriginalState(MapViewSelectableElement element)
        {
            // Elements that are neither rectangle nor text leave m_OriginalRect as it was.
            if (element is MapViewPaintRectangleElement rectangle)
            {
                m_OriginalRect = rectangle.Rect;
            }
            else if (element is MapViewPaintTextElement textRect)
            {
                m_OriginalRect = textRect.Bounds;
            }
        }

        /// <summary>
        /// Applies one pointer step to the element being dragged. The offset is in control pixels
        /// and is divided by Scale before being added to stored positions; since every call adds to
        /// what earlier calls left, each offset acts as the step since the previous call. Results
        /// are kept inside navigator.OriginRectangle.
        /// </summary>
        protected override void DragContinue(DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
        {
            if (request == null) throw new ParameterException(nameof(request), request);
            if (navigator == null) throw new ParameterException(nameof(navigator), navigator);

            Rect originRect = navigator.OriginRectangle;

            // Polyline vertex drag: the point is updated and the method returns before the
            // rectangle checks.
            if (request.Context is ITuple context && context.Length == 2)
            {
                if (context[0] is MapViewPaintPolylineElement polyline && context[1] is int pointIndex)
                {
                    // Shrinks the allowed area by half the line thickness so the stroke around a
                    // vertex stays inside; for an area 0..1000 and thickness 4 the vertex is held
                    // to 2..998.
                    originRect.Inflate(-0.5 * polyline.LineThickness, -0.5 * polyline.LineThickness);

                    Point point = polyline.Points[pointIndex];
                    // Point is a value type, so the moved copy is stored back into the list below.
                    point += offset / navigator.Scale;
                    // Clamps each coordinate separately, so a vertex pushed past a side slides
                    // along it.
                    point.X = Math.Max(originRect.Left, Math.Min(point.X, originRect.Right));
                    point.Y = Math.Max(originRect.Top, Math.Min(point.Y, originRect.Bottom));

                    polyline.Points[pointIndex] = point;
                    RaiseInvalidatedEvent();
                    return;
                }
            }
            
            // Rectangle drag: the constructor keeps the raw, unclamped corners, while clamping is
            // done on local copies, so dragging back from beyond a limit resumes smoothly.
            if (request.Context is ITuple rectangleContext && rectangleContext.Length == 2)
            {
                if (rectangleContext[0] is MapViewPaintRectangleElement rectangle && rectangleContext[1] is RectConstructor constructor)
                {
                    Point begin, end;
                    Rect result;

                    // does transform
                    switch (constructor.Type)
                    {
                        // Creation has no case here, so such a constructor leaves both corners
                        // unchanged.
                        case RectTransformType.Location:
                            constructor.Begin += offset / navigator.Scale;
                            constructor.End += offset / navigator.Scale;
                            break;

                        case RectTransformType.Size:
                            constructor.End += offset / navigator.Scale;
                            break;

                        case RectTransformType.Width:
                            constructor.End = new Point(constructor.End.X + offset.X / navigator.Scale, constructor.End.Y);
                            break;

                        case RectTransformType.Height:
                            constructor.End = new Point(constructor.End.X, constructor.End.Y + offset.Y / navigator.Scale);
                            break;
                    }

                    // clean up and range rect
                    begin = constructor.Begin;
                    // Copies of the corners; only these copies are clamped, never the constructor.
                    end = constructor.End;

                    switch (constructor.Type)
                    {
                        case RectTransformType.Size:
                            // Math.Sign(2 * Math.Sign(d) + 1) is -1 for a negative d and +1 for
                            // zero or positive, so End keeps its side of Begin (zero counts as
                            // positive) at least EDGE_MIN away, then is clamped to the area. With
                            // Begin.X 100: End.X 96 becomes 90, End.X 100 becomes 110, End.X 300
                            // stays 300.
                            end.X = Math.Max(originRect.Left, Math.Min(begin.X + Math.Sign(2 * Math.Sign(end.X - begin.X) + 1) * Math.Max(Math.Abs(end.X - begin.X), EDGE_MIN), originRect.Right));
                            end.Y = Math.Max(originRect.Top, Math.Min(begin.Y + Math.Sign(2 * Math.Sign(end.Y - begin.Y) + 1) * Math.Max(Math.Abs(end.Y - begin.Y), EDGE_MIN), originRect.Bottom));
                            break;

                        case RectTransformType.Width:
                            end.X = Math.Max(originRect.Left, Math.Min(begin.X + Math.Sign(2 * Math.Sign(end.X - begin.X) + 1) * Math.Max(Math.Abs(end.X - begin.X), EDGE_MIN), originRect.Right));
                            break;

                        case RectTransformType.Height:
                            end.Y = Math.Max(originRect.Top, Math.Min(begin.Y + Math.Sign(2 * Math.Sign(end.Y - begin.Y) + 1) * Math.Max(Math.Abs(end.Y - begin.Y), EDGE_MIN), originRect.Bottom));
                            break;
                    }

                    // Location drags skip the adjustment above; their size comes straight from the
                    // corners and the clamp below only shifts the position.
                    result = new Rect();
                    // The minimum is applied again because clamping End to a border can shrink the
                    // gap below EDGE_MIN; Begin.X 995 with End.X held at 1000 gives width 10
                    // rather than 5.
                    result.Width = Math.Max(EDGE_MIN, Math.Abs(end.X - begin.X));
                    result.Height = Math.Max(EDGE_MIN, Math.Abs(end.Y - begin.Y));
                    // Keeps the whole rectangle inside the area by pulling its left side back to
                    // at most Right - Width; with an area 0..1000, width 200 and left 900, X
                    // becomes 800, and in the example above X becomes 990.
                    result.X = Math.Max(originRect.Left, Math.Min(Math.Min(begin.X, end.X), originRect.Right - result.Width));
                    result.Y = Math.Max(originRect.Top, Math.Min(Math.Min(begin.Y, end.Y), originRect.Bottom - result.Height));
                    // The live edit is applied directly; DragEnd records it for undo once the drag
                    // ends.
                    rectangle.Rect = result;
                    RaiseInvalidatedEvent();

                    // The cursor follows the raw corners, not the clamped ones, so it reflects
                    // where the pointer really is relative to the anchor.
                    begin = constructor.Begin;
                    end = constructor.End;
                    if (constructor.Type == RectTransformType.Size)
                    {
                        // Once the grabbed corner crosses the anchor diagonally, the cursor flips;
                        // with anchor (200, 200) and corner (250, 150) the signs are +1 and -1, so
                        // the product is negative and NESW is chosen. A zero difference gives
                        // NWSE.
                        request.Cursor = Math.Sign(end.X - begin.X) * Math.Sign(end.Y - begin.Y) < 0 ? Cursors.SizeNESW : Cursors.SizeNWSE;
                    }
                    return;
                }
            }

            // Text drag: same transform, clamping and cursor rules as the rectangle branch,
            // written to Bounds instead of Rect.
            if (request.Context is ITuple textRectContext && textRectContext.Length == 2)
            {
                if (textRectContext[0] is MapViewPaintTextElement textRect && textRectContext[1] is RectConstructor constructor)
                {
                    Point begin, end;
                    Rect result;

                    // does transform
                    switch (constructor.Type)
                    {
                        case RectTransformType.Location:
                            constructor.Begin += offset / navigator.Scale;
                            constructor.End += offset / navigator.Scale;
                            break;

                        case RectTransformType.Size:
                            constructor.End += offset / navigator.Scale;
                            break;

                        case RectTransformType.Width:
                            constructor.End = new Point(constructor.End.X + offset.X / navigator.Scale, constructor.End.Y);
                            break;

                        case RectTransformType.Height:
                            constructor.End = new Point(constructor.End.X, constructor.End.Y + offset.Y / navigator.Scale);
                            break;
                    }

                    // clean up and range rect
                    begin = constructor.Begin;
                    end = constructor.End;

                    switch (constructor.Type)
                    {
                        case RectTransformType.Size:
                            // Zero or positive differences push End at least EDGE_MIN to the
                            // positive side of Begin; negative ones push it to the negative side.
                            end.X = Math.Max(originRect.Left, Math.Min(begin.X + Math.Sign(2 * Math.Sign(end.X - begin.X) + 1) * Math.Max(Math.Abs(end.X - begin.X), EDGE_MIN), originRect.Right));
                            end.Y = Math.Max(originRect.Top, Math.Min(begin.Y + Math.Sign(2 * Math.Sign(end.Y - begin.Y) + 1) * Math.Max(Math.Abs(end.Y - begin.Y), EDGE_MIN), originRect.Bottom));
                            break;

                        case RectTransformType.Width:
                            end.X = Math.Max(originRect.Left, Math.Min(begin.X + Math.Sign(2 * Math.Sign(end.X - begin.X) + 1) * Math.Max(Math.Abs(end.X - begin.X), EDGE_MIN), originRect.Right));
                            break;

                        case RectTransformType.Height:
                            end.Y = Math.Max(originRect.Top, Math.Min(begin.Y + Math.Sign(2 * Math.Sign(end.Y - begin.Y) + 1) * Math.Max(Math.Abs(end.Y - begin.Y), EDGE_MIN), originRect.Bottom));
                            break;
                    }

                    result = new Rect();
                    result.Width = Math.Max(EDGE_MIN, Math.Abs(end.X - begin.X));
                    result.Height = Math.Max(EDGE_MIN, Math.Abs(end.Y - begin.Y));
                    result.X = Math.Max(originRect.Left, Math.Min(Math.Min(begin.X, end.X), originRect.Right - result.Width));
                    result.Y = Math.Max(originRect.Top, Math.Min(Math.Min(begin.Y, end.Y), originRect.Bottom - result.Height));
                    // Applied live, like the rectangle case; the undo step is recorded in DragEnd.
                    textRect.Bounds = result;
                    RaiseInvalidatedEvent();

                    begin = constructor.Begin;
                    end = constructor.End;
                    if (constructor.Type == RectTransformType.Size)
                    {
                        // Flips between the two diagonal cursors as the grabbed corner crosses the
                        // anchor.
                        request.Cursor = Math.Sign(end.X - begin.X) * Math.Sign(end.Y - begin.Y) < 0 ? Cursors.SizeNESW : Cursors.SizeNWSE;
                    }
                }
            }
        }

        /// <summary>
        /// Ends the drag and hands one undo step to the history when the dragged value differs from
        /// the one captured in DragBegin. A drag that only selected an element leaves its bounds
        /// equal to the captured ones, so no step is recorded for it.
        /// </summary>
        protected override void DragEnd(DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            if (request == null) throw new ParameterException(nameof(request), request);

            // Re-enables zoom, which DragBegin blocked.
            IsBlockingZoom = false;

            Rect resultRect;
            resultRect = new Rect();

            // Kept in a local so the undo closures below stay bound to this element even after the
            // selection changes.
            MapViewSelectableElement elementToTransform = m_SelectedElement;

            if (elementToTransform != null)
            {
                // Vertex drags are detected by their Context shape; every other drag falls to the
                // rectangle branch.
                if (request.Context is ValueTuple<MapViewPaintPolylineElement, int> pointContext)
                {
                    MapViewPaintPolylineElement polyline = pointContext.Item1;
                    int index = pointContext.Item2;

                    Point newPoint = polyline.Points[index];
                    // A click on a vertex without movement leaves the point equal to the captured
                    // one and records nothing.
                    if (newPoint != m_OriginalPoint)
                    {
                        // The setter writes into the same list slot, so undo and redo restore the
                        // vertex by index.
                        m_History.Do(new PropertyUndoRedoElement<Point>(
                            p => { polyline.Points[index] = p; }, m_OriginalPoint, newPoint,
                            RaiseInvalidatedEvent
                        ));
                    }
                }
                else
                {
                    // determine element type and get rect
                    if (elementToTransform is MapViewPaintRectangleElement rectangle)
                    {
                        resultRect = rectangle.Rect;
                    }
                    else if (elementToTransform is MapViewPaintTextElement textRect)
                    {
                        resultRect = textRect.Bounds;
                    }

                    // An all-zero Rect means the element has no rect or bounds of its own, as with
                    // a polyline selected by a plain drag; such elements and unchanged bounds
                    // record nothing.
                    if ((resultRect != new Rect()) && (resultRect != m_OriginalRect))
                    {
                        m_History.Do(new PropertyUndoRedoElement<Rect>(
                            (r) => { 
                                if (elementToTransform is MapViewPaintRectangleElement rectangleToModify)
                                {
                                    rectangleToModify.Rect = r;
                                }
                                else if (elementToTransform is MapViewPaintTextElement textRectToModify)
                                {
                                    textRectToModify.Bounds = r;
                                }
                            }, m_OriginalRect, resultRect,
                            RaiseInvalidatedEvent));
                    }
                }
            }
            
        }

        /// <summary>
        /// Updates changing in elements collection.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Details about event.</param>
        private void OnElementsChanged(object sender, MapViewElementEventArgs args)
        {
            // Drops hover or selection whose element is no longer in the collection, as after
            // Delete or an undo that removes it, so Render and the hit tests never use it.
            if (m_SelectedElement != null && m_Elements.IndexOf(m_SelectedElement) < 0) m_SelectedElement = null;
            if (m_HoveredElement != null && m_Elements.IndexOf(m_HoveredElement) < 0) m_HoveredElement = null;
            RaiseInvalidatedEvent();
        }

        /// <summary>
        /// A click returns true, and clears the selection, only when it lands on neither a handle
        /// of the selected element nor any selectable element; clicks on elements leave selection
        /// to the drag methods and return false.
        /// </summary>
        public override bool DoMouseLeftButtonClick(MapViewNavigator navigator, Point position, bool isDoubleClick)
        {
            if (navigator == null) throw new ParameterException(nameof(navigator), navigator);
            bool tooluseApplied = false;
            // check if mouse released on empty area
            DragCaptureRequest request = GetDragCaptureRequestForElement(m_SelectedElement, navigator, position);
            MapViewSelectableElement hoveredElement = GetHoveredElementForPosition(position);
            // Both checks use the same hit tests as the pointer-move path, so a click on an
            // element's handle is never treated as empty.
            if ((request == null) && (hoveredElement == null))
            {
                // deselect if clicked on the empty area
                // mark as used
                tooluseApplied = true;
                // Deselecting here also means the next pointer move finds no handles to test.
                m_SelectedElement = null;
                RaiseInvalidatedEvent();
            }
            return tooluseApplied;
        }

        public override bool DoKeyDown(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
        {
            if (navigator == null) throw new ParameterException(nameof(navigator), navigator);
            // Values that are not named members of Key are rejected before the switch.
            if (Enum.IsDefined(typeof(Key), key) == false) throw new ParameterException(nameof(key), key);

            bool applied = false;
            switch (key)
            {
                case Key.Delete:
                    if (m_SelectedElement != null)
                    {
                        applied = true;
                        // Passes the collection, the selected element and its current index to the
                        // history as one list step, so undo can put the element back at the same
                        // position.
                        m_History.Do(new ListUndoRedoElement<MapViewElement>(m_Elements, true, false, m_Elements.IndexOf(m_SelectedElement), m_SelectedElement));
                        // Both fields are cleared at once so Render and the hit tests stop using
                        // the deleted element.
                        m_HoveredElement = null;
                        m_SelectedElement = null;
                        RaiseInvalidatedEvent();
                    }
                    break;
            }

            return applied;
        }

        /// <summary>
        /// Validates its arguments like DoKeyDown but handles no key, so it returns false.
        /// </summary>
        public override bool DoKeyUp(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
        {
            if (navigator == null) throw new ParameterException(nameof(navigator), navigator);
            if (Enum.IsDefined(typeof(Key), key) == false) throw new ParameterException(nameof(key), key);

            bool applied = false;

            return applied;
        }

        /// <summary>
        /// Draws in three layers so state is visible and the selected element is on top: ordinary
        /// elements in collection order, then the hovered element if not selected, then the
        /// selected one with its handles.
        /// </summary>
        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (renderer == null) throw new ParameterException(nameof(renderer), renderer);
            if (navigator == null) throw new ParameterException(nameof(navigator), navigator);

            // draw all elements that are neither hovered nor selected
            foreach (MapViewElement element in m_Elements)
                if (element != m_HoveredElement && element != m_SelectedElement)
                    element.Render(renderer, navigator);

            // draw hovered element if it exist and not selected
            if (m_HoveredElement != null && m_HoveredElement != m_SelectedElement)
                m_HoveredElement.Render(renderer, navigator, MapViewSelectableElement.VisualStateFlags.Hovered);

            // draw selected element if it exist
            if (m_SelectedElement != null)
            {
                // An element that is both selected and hovered is drawn once with both flags.
                if (m_SelectedElement == m_HoveredElement)
                    m_SelectedElement.Render(renderer, navigator, MapViewSelectableElement.VisualStateFlags.Hovered | MapViewSelectableElement.VisualStateFlags.Selected);
                else
                    m_SelectedElement.Render(renderer, navigator, MapViewSelectableElement.VisualStateFlags.Selected);

                // Collects the points that get handles: every vertex of a polyline, or the four
                // corners of a rectangle or text element.
                List<Point> points = new List<Point>();
                // Text elements keep this default, so their handle sizes use a thickness of 1.
                double lineThickness = 1;

                switch (m_SelectedElement)
                {
                    case MapViewPaintPolylineElement polyline:
                        points.AddRange(polyline.Points);
                        lineThickness = polyline.LineThickness;
                        break;
                    case MapViewPaintRectangleElement rectangle:
                        points.Add(rectangle.Rect.TopLeft);
                        points.Add(rectangle.Rect.TopRight);
                        points.Add(rectangle.Rect.BottomLeft);
                        points.Add(rectangle.Rect.BottomRight);
                        lineThickness = rectangle.LineThickness;
                        break;
                    case MapViewPaintTextElement textRect:
                        points.Add(textRect.Bounds.TopLeft);
                        points.Add(textRect.Bounds.TopRight);
                        points.Add(textRect.Bounds.BottomLeft);
                        points.Add(textRect.Bounds.BottomRight);
                        break;
                }

                // The outer handle radius matches the polyline hit radius; for thickness 2 at
                // Scale 1 the three circles have radii 8, 7 and 5, forming a blue ring around a
                // blue dot.
                double radius = Math.Max(7.0, ((0.5 * lineThickness + 7.0) * navigator.Scale));
                foreach (Point position in points)
                {
                    // Each layer is drawn for every point before the next layer starts, so
                    // overlapping handles merge instead of one ring cutting across another's
                    // centre.
                    renderer.Context.DrawEllipse(s_SelectedBaseBrush, null, navigator.GetTargetCoords(position), radius, radius);
                }
                // White middle circle, drawn over all outer circles.
                radius = Math.Max(6.0, ((0.5 * lineThickness + 6.0) * navigator.Scale));
                foreach (Point position in points)
                {
                    renderer.Context.DrawEllipse(s_SelectedInnerBrush, null, navigator.GetTargetCoords(position), radius, radius);
                }
                // Blue core drawn last so it shows inside each white circle.
                radius = Math.Max(4.0, ((0.5 * lineThickness + 4.0) * navigator.Scale));
                foreach (Point position in points)
                {
                    renderer.Context.DrawEllipse(s_SelectedBaseBrush, null, navigator.GetTargetCoords(position), radius, radius);
                }
            }
        }
    }
}
