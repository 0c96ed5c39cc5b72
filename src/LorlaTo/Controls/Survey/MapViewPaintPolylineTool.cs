/*
 * Lets the user draw a polyline on the map one segment per drag: each press-drag-release adds a
 * vertex, and a single right click, Escape or deactivation finishes the line.
 * GetDragCaptureRequestForMousePosition tracks the cursor and hands a LineConstructor to the drag
 * methods. DragBegin creates the in-progress element in m_CurrentElement with its first point, and
 * DragContinue moves the pending point. DragEnd commits the point through m_History, and the
 * element enters m_Elements only with its second point, in the same undoable step. Render draws
 * the collection plus a rubber-band line from the last vertex to the cursor.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BaseFramework.Exceptions;
using BaseFramework.Modeling.Restoration;
using BaseFramework.Modeling.Restoration.Specials;

namespace LorlaTo.Controls.Survey
{
    public class MapViewPaintPolylineTool : MapViewPaintTool
    {
        /// <summary>
        /// Default stroke brush, read once per type by resource key; TryFindResource yields null
        /// when the key is missing.
        /// </summary>
        private static readonly Brush s_LineBrush;
        /// <summary>
        /// Rubber-band end in target coordinates. Null hides the rubber band and also makes Escape
        /// do nothing.
        /// </summary>
        private Point? m_CursorPosition;
        private double m_LineThickness;
        private DashStyle m_LineDashStyle;
        private Brush m_LineBrush;

        /// <summary>
        /// True here; m_CursorPosition is stored in target coordinates, which depend on the current
        /// scale.
        /// </summary>
        internal override bool IsPointerUpdateRequiredDuringZoom
        {
            get { return true; }
        }

        public double LineThickness
        {
            get { return m_LineThickness; }
            set
            {
                if (value <= 0 || double.IsNaN(value) || double.IsInfinity(value))
                {
                    throw new PropertyAssignmentException(value, "LineThickness");
                }
                if (m_LineThickness != value)
                {
                    m_LineThickness = value;

                    // A width change also goes to the line being drawn, so the whole in-progress
                    // line takes the new width; finished lines are separate elements and keep
                    // theirs.
                    var element = m_CurrentElement as MapViewPaintPolylineElement;
                    if (element != null)
                    {
                        element.LineThickness = value;
                    }
                    RaiseInvalidatedEvent();
                }
            }
        }

        public DashStyle LineDashStyle
        {
            get { return m_LineDashStyle; }
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "LineDashStyle");
                }
                if (m_LineDashStyle != value)
                {
                    // Unlike LineThickness, the dash style and brush reach only lines started
                    // later, when DragBegin copies them into the new element.
                    m_LineDashStyle = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public Brush LineBrush
        {
            get { return m_LineBrush; }
            set
            {
                if (m_LineBrush != value)
                {
                    m_LineBrush = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public MapViewPaintPolylineTool(MapViewElementCollection collection, UndoRedoHistory history)
            : base(collection, history)
        {
            m_CursorPosition = default(Point?);
            m_LineThickness = 1;
            m_LineDashStyle = DashStyles.Solid;
            m_LineBrush = s_LineBrush;
        }

        /// <summary>
        /// Runs on first use of the type and needs Application.Current to exist at that point.
        /// </summary>
        static MapViewPaintPolylineTool()
        {
            s_LineBrush = (Brush)Application.Current.TryFindResource("Brush_FF000000");
        }

        public override void Deactivate(MapView control)
        {
            if (control == null)
            {
                throw new ParameterException("control", control);
            }
            // Leaving the tool finishes the current line, so a half-drawn line does not carry over
            // to the next activation.
            CreateElement();
        }

        /// <summary>
        /// Finishes the current polyline. A line with fewer than two points was never added to the
        /// collection or the history, so it is simply discarded rather than leaving a lone point.
        /// </summary>
        private void CreateElement()
        {
            ResetCurrentElement();
            RaiseInvalidatedEvent();
        }

        public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
        {
            if (navigator == null)
            {
                throw new ParameterException("navigator", navigator);
            }

            DragCaptureRequest result = null;
            // Cleared first, so any path below that sets no cursor also hides the rubber band.
            m_CursorPosition = default(Point?);
            if (position.HasValue)
            {
                // The point is converted to origin coordinates and then clamped into the origin
                // rectangle shrunk by half the stroke, so the stroke of a vertex stays inside the
                // map. Example: origin 0,0 to 100,100 with thickness 4 gives 2..98 on both axes,
                // so x = -5 becomes 2.
                Point current = navigator.GetOriginCoords(position.Value);
                Rect rect = navigator.OriginRectangle;

                // The inside test uses the unshrunk rectangle and the unclamped point. Outside the
                // map the rubber band still follows the clamped position, but no drag is offered.
                bool isInside = rect.Contains(current);
                rect.Inflate(-0.5 * m_LineThickness, -0.5 * m_LineThickness);
                // Shrinking by more than the rectangle's size makes it Empty (a stroke wider than
                // the map); then neither a cursor nor a capture is set.
                if (!rect.IsEmpty)
                {
                    current.X = Math.Max(rect.Left, Math.Min(current.X, rect.Right));
                    current.Y = Math.Max(rect.Top, Math.Min(current.Y, rect.Bottom));
                    m_CursorPosition = navigator.GetTargetCoords(current);

                    if (isInside)
                    {
                        // The clamped origin point seeds the constructor that DragBegin,
                        // DragContinue and DragEnd share.
                        result = CreateDragCaptureRequest(Cursors.Pen, new LineConstructor(current));
                    }
                }
            }
            RaiseInvalidatedEvent();
            return result;
        }

        protected override void DragBegin(DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            if (request == null)
            {
                throw new ParameterException("request", request);
            }
            if (navigator == null)
            {
                throw new ParameterException("navigator", navigator);
            }

            var constructor = request.Context as LineConstructor;
            if (constructor != null)
            {
                // Zoom is held off during the drag because DragContinue converts offsets with the
                // current scale; DragEnd releases it.
                IsBlockingZoom = true;
                // Only the first drag creates the element. Later drags supply just a new end
                // vertex, and the point where they start is not stored.
                if (m_CurrentElement == null)
                {
                    // The element is not yet in m_Elements or the history; with a single point it
                    // lives only as m_CurrentElement.
                    var element = new MapViewPaintPolylineElement();
                    element.LineThickness = m_LineThickness;
                    element.LineDashStyle = m_LineDashStyle;
                    element.LineBrush = m_LineBrush;
                    element.Points.Add(constructor.Current);
                    m_CurrentElement = element;
                }
                RaiseInvalidatedEvent();
            }
        }

        protected override void DragContinue(DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
        {
            if (request != null && navigator != null)
            {
                var constructor = request.Context as LineConstructor;
                if (constructor != null)
                {
                    Rect rect = navigator.OriginRectangle;
                    rect.Inflate(-0.5 * m_LineThickness, -0.5 * m_LineThickness);

                    // Offsets arrive in target pixels and are divided by the scale; at scale 2 a
                    // 10-pixel move shifts the point 5 origin units. The clamped point is written
                    // back, so pulling past the edge holds the point at the edge.
                    constructor.Current += offset / navigator.Scale;
                    var current = constructor.Current;

                    current.X = Math.Max(rect.Left, Math.Min(current.X, rect.Right));
                    current.Y = Math.Max(rect.Top, Math.Min(current.Y, rect.Bottom));
                    constructor.Current = current;

                    m_CursorPosition = navigator.GetTargetCoords(current);
                    RaiseInvalidatedEvent();
                }
            }
        }

        protected override void DragEnd(DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            if (request == null)
            {
                throw new ParameterException("request", request);
            }
            if (navigator == null)
            {
                throw new ParameterException("navigator", navigator);
            }

            // Released before the context check, so zoom is unblocked whatever the context is.
            IsBlockingZoom = false;

            var constructor = request.Context as LineConstructor;
            if (constructor != null)
            {
                var element = m_CurrentElement as MapViewPaintPolylineElement;
                if (element != null)
                {
                    var end = constructor.Current;
                    // A release on the last vertex adds nothing; object.Equals compares the boxed
                    // Points by value.
                    if (!(0 < element.Points.Count && object.Equals(element.Points[element.Points.Count - 1], end)))
                    {
                        // On the second point, the element is appended to the collection and gets
                        // point index 1 in one composite step. A single undo therefore takes the
                        // line back out of the view together with that point.
                        if (element.Points.Count == 1)
                        {
                            var list = new List<IUndoRedoElement>();
                            list.Add(new ListUndoRedoElement<MapViewElement>(m_Elements, false, true, m_Elements.Count, element));
                            list.Add(new ListUndoRedoElement<Point>(element.Points, false, true, 1, end));
                            m_History.Do(new CompositeUndoRedoElement(list));
                        }
                        else
                        {
                            // Each later point is appended as its own undo step.
                            m_History.Do(new ListUndoRedoElement<Point>(element.Points, false, true, element.Points.Count, end));
                        }
                    }
                }
            }
        }

        public override bool DoMouseRightButtonClick(MapViewNavigator navigator, Point position, bool isDoubleClick)
        {
            if (navigator == null)
            {
                throw new ParameterException("navigator", navigator);
            }
            bool result = false;
            // A double click is not consumed; a single right click finishes the line and reports
            // it as handled.
            if (!isDoubleClick)
            {
                CreateElement();
                result = true;
            }
            return result;
        }

        public override bool DoKeyDown(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
        {
            if (navigator == null)
            {
                throw new ParameterException("navigator", navigator);
            }
            if (!Enum.IsDefined(typeof(Key), key))
            {
                throw new ParameterException("key", key);
            }

            bool result = false;
            // Escape finishes the line only while a cursor position is tracked; the method still
            // returns false.
            if (key == Key.Escape && m_CursorPosition.HasValue)
            {
                CreateElement();
            }
            return result;
        }

        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            Pen pen;
            Point start;
            double thickness;
            MapViewPaintPolylineElement element;
            // Clips to the overlap of the map and the render area, so the elements and the rubber
            // band stay inside the visible map.
            Geometry geometry = Geometry.Combine(
                new RectangleGeometry(navigator.GetTargetCoords(navigator.OriginRectangle)),
                new RectangleGeometry(renderer.GetRenderBounds(navigator)),
                GeometryCombineMode.Intersect,
                null);
            renderer.Context.PushClip(geometry);

            // The current line is drawn here only once it has joined m_Elements; with one point,
            // only the rubber band shows.
            foreach (MapViewElement element2 in m_Elements)
            {
                element2.Render(renderer, navigator);
            }
            element = m_CurrentElement as MapViewPaintPolylineElement;
            if (element != null && m_CursorPosition.HasValue && 0 < element.Points.Count)
            {
                // The pixel width is rounded and at least 1. Thickness 1 at scale 0.3 rounds to 0
                // and is raised to 1; at scale 2.6 it becomes 3.
                thickness = Math.Max(1, Math.Round(m_LineThickness * navigator.Scale));
                pen = new Pen(m_LineBrush, thickness);
                pen.LineJoin = PenLineJoin.Round;

                // The last vertex is converted to target coordinates to match m_CursorPosition,
                // which is already stored in them.
                start = navigator.GetTargetCoords(element.Points[element.Points.Count - 1]);
                renderer.Context.DrawLine(pen, start, m_CursorPosition.Value);
            }
            renderer.Context.Pop();
        }

        /// <summary>
        /// Mutable holder for the pending vertex in origin coordinates; it is passed as the drag
        /// context and moved by DragContinue.
        /// </summary>
        private class LineConstructor
        {
            private Point m_Current;

            public Point Current
            {
                get { return m_Current; }
                set { m_Current = value; }
            }

            public LineConstructor(Point current)
            {
                m_Current = current;
            }
        }
    }
}
