/*
 * Lets the user drag out rectangles on the map and adds each finished one to the element
 * collection as one undoable step. As the pointer moves, GetDragCaptureRequestForMousePosition
 * clamps it into the map and hands a RectConstructor to the drag methods. DragBegin starts a
 * zero-size m_Rect, DragContinue stretches it toward the pointer, and DragEnd commits it through
 * CreateElement. Render draws the committed elements, then the pending rectangle or, when idle, a
 * zero-size marker at the cursor. Between Activate and Deactivate, any gain or loss of elements in
 * the collection repaints the tool.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BaseFramework.Exceptions;
using BaseFramework.Modeling.Restoration;
using BaseFramework.Modeling.Restoration.Specials;

namespace LorlaTo.Controls.Survey
{
    public class MapViewPaintRectangleTool : MapViewPaintTool
    {
        private static readonly Brush s_LineBrush;
        /// <summary>
        /// Rectangle being dragged, in origin coordinates, always with non-negative size; null when
        /// no drag is pending.
        /// </summary>
        private Rect? m_Rect;
        /// <summary>
        /// Clamped hover position in origin coordinates, used for the idle marker; cleared when a
        /// drag begins.
        /// </summary>
        private Point? m_CursorPosition;
        private double m_LineThickness;
        private DashStyle m_LineDashStyle;
        private Brush m_LineBrush;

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

        public MapViewPaintRectangleTool(MapViewElementCollection collection, UndoRedoHistory history)
            : base(collection, history)
        {
            m_Rect = default(Rect?);
            m_CursorPosition = default(Point?);
            m_LineThickness = 1;
            m_LineDashStyle = DashStyles.Solid;
            m_LineBrush = s_LineBrush;
        }

        static MapViewPaintRectangleTool()
        {
            s_LineBrush = (Brush)Application.Current.TryFindResource("Brush_FF000000");
        }

        public override void Activate(MapView control)
        {
            if (control == null)
            {
                throw new ParameterException("control", control);
            }
            // Any change to the collection, including ones made outside this tool, triggers a
            // repaint.
            m_Elements.Added += OnElementsChanged;
            m_Elements.Removed += OnElementsChanged;
            RaiseInvalidatedEvent();
        }

        public override void Deactivate(MapView control)
        {
            if (control == null)
            {
                throw new ParameterException("control", control);
            }
            // A rectangle still being dragged is committed before the handlers are removed.
            CreateElement();
            m_Elements.Added -= OnElementsChanged;
            m_Elements.Removed -= OnElementsChanged;
            base.Deactivate(control);
        }

        private void CreateElement()
        {
            if (m_Rect.HasValue)
            {
                // Only a press with no movement is dropped. A drag along one axis gives a
                // zero-height or zero-width rectangle, which is still added: width 30 with height
                // 0 is committed.
                if (m_Rect.Value.Width != 0 || m_Rect.Value.Height != 0)
                {
                    var element = new MapViewPaintRectangleElement();
                    element.LineThickness = m_LineThickness;
                    element.LineDashStyle = m_LineDashStyle;
                    element.LineBrush = m_LineBrush;
                    element.Rect = m_Rect.Value;
                    // The new element is appended at the end of the collection through the
                    // history, so undo removes it.
                    m_History.Do(new ListUndoRedoElement<MapViewElement>(m_Elements, false, true, m_Elements.Count, element));
                }
            }
            // Cleared in every case, so the next drag starts fresh.
            m_Rect = default(Rect?);
            RaiseInvalidatedEvent();
        }

        private void OnElementsChanged(object sender, MapViewElementEventArgs args)
        {
            RaiseInvalidatedEvent();
        }

        public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
        {
            if (navigator == null)
            {
                throw new ParameterException("navigator", navigator);
            }

            DragCaptureRequest result = null;
            if (position.HasValue)
            {
                Point mousePosition = position.Value;
                Rect rect = navigator.OriginRectangle;
                rect.Inflate(-0.5 * m_LineThickness, -0.5 * m_LineThickness);

                // Clamped into the map shrunk by half the stroke. Unlike the polyline tool, a
                // capture is offered even with the pointer outside the map, starting from the
                // nearest point inside it.
                var current = navigator.GetOriginCoords(mousePosition);
                current.X = Math.Max(rect.Left, Math.Min(current.X, rect.Right));
                current.Y = Math.Max(rect.Top, Math.Min(current.Y, rect.Bottom));

                // Begin and End start equal; Begin stays fixed for the whole drag.
                var constructor = new RectConstructor(current, current);
                result = CreateDragCaptureRequest(Cursors.Cross, constructor);
                // Repaints only when the clamped position changes, so pointer moves that clamp to
                // the same point cost nothing.
                if (m_CursorPosition != current)
                {
                    m_CursorPosition = current;
                    RaiseInvalidatedEvent();
                }
            }
            else
            {
                // With the pointer gone, the marker is dropped once.
                if (m_CursorPosition.HasValue)
                {
                    m_CursorPosition = default(Point?);
                    RaiseInvalidatedEvent();
                }
            }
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

            var constructor = request.Context as RectConstructor;
            if (constructor != null)
            {
                // Zoom is held off until DragEnd, as DragContinue converts offsets with the
                // current scale.
                IsBlockingZoom = true;
                m_Rect = new Rect(constructor.Begin, new Size(0, 0));
                // The cursor is cleared so Render shows only the pending rectangle.
                m_CursorPosition = default(Point?);
                RaiseInvalidatedEvent();
            }
        }

        protected override void DragContinue(DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
        {
            if (request == null)
            {
                throw new ParameterException("request", request);
            }
            if (navigator == null)
            {
                throw new ParameterException("navigator", navigator);
            }

            var constructor = request.Context as RectConstructor;
            if (constructor != null)
            {
                Rect rect = navigator.OriginRectangle;
                rect.Inflate(-0.5 * m_LineThickness, -0.5 * m_LineThickness);

                // End accumulates raw offsets divided by the scale and is not itself clamped; only
                // a copy is clamped. After the pointer is pulled past the edge, the corner stays
                // there until the pointer returns inside. At scale 2 a 10-pixel move is 5 units.
                constructor.End += offset / navigator.Scale;
                var begin = constructor.Begin;
                var end = constructor.End;

                end.X = Math.Max(rect.Left, Math.Min(end.X, rect.Right));
                end.Y = Math.Max(rect.Top, Math.Min(end.Y, rect.Bottom));
                // Normalised from the two corners: begin 50,50 and end 30,70 give Rect
                // 30,50,20,20.
                m_Rect = new Rect(Math.Min(begin.X, end.X), Math.Min(begin.Y, end.Y), Math.Abs(end.X - begin.X), Math.Abs(end.Y - begin.Y));
                RaiseInvalidatedEvent();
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

            // Released before the type check, so zoom is unblocked for any context.
            IsBlockingZoom = false;
            var constructor = request.Context as RectConstructor;
            if (constructor != null)
            {
                CreateElement();
            }
        }

        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (renderer == null)
            {
                throw new ParameterException("renderer", renderer);
            }
            if (navigator == null)
            {
                throw new ParameterException("navigator", navigator);
            }
            // The elements are drawn before this method pushes its clip.
            foreach (MapViewElement element in m_Elements)
            {
                element.Render(renderer, navigator);
            }

            RectangleGeometry rectangleGeometry = new RectangleGeometry(navigator.GetTargetCoords(navigator.OriginRectangle));
            RectangleGeometry rectangleGeometry2 = new RectangleGeometry(renderer.GetRenderBounds(navigator));
            Geometry clipGeometry = Geometry.Combine(rectangleGeometry, rectangleGeometry2, GeometryCombineMode.Intersect, null);
            renderer.Context.PushClip(clipGeometry);
            // Same pixel width rule as the elements. Odd widths shift the guidelines half a pixel:
            // width 3 gives offset 0.5.
            double thickness = Math.Max(1, Math.Round(m_LineThickness * navigator.Scale));
            double offset = thickness % 2 == 1 ? 0.5 : 0;

            Rect? currentRect;
            if (m_Rect.HasValue)
            {
                currentRect = new Rect?(navigator.GetTargetCoords(m_Rect.Value));
            }
            else
            {
                // When idle, a zero-size rectangle at the cursor is drawn as the marker.
                if (m_CursorPosition.HasValue)
                {
                    Point current = navigator.GetTargetCoords(m_CursorPosition.Value);
                    currentRect = new Rect?(new Rect(current.X, current.Y, 0, 0));
                }
                else
                {
                    currentRect = default(Rect?);
                }
            }
            if (currentRect.HasValue)
            {
                Pen pen = new Pen(m_LineBrush, thickness);
                pen.DashStyle = m_LineDashStyle;
                // Flat dash caps are used here, while committed elements use square caps.
                pen.DashCap = PenLineCap.Flat;
                pen.LineJoin = PenLineJoin.Round;

                GuidelineSet guidelines = new GuidelineSet();
                guidelines.GuidelinesX.Add(currentRect.Value.Left + offset);
                guidelines.GuidelinesX.Add(currentRect.Value.Right + offset);
                guidelines.GuidelinesY.Add(currentRect.Value.Top + offset);
                guidelines.GuidelinesY.Add(currentRect.Value.Bottom + offset);

                renderer.Context.PushGuidelineSet(guidelines);
                renderer.Context.DrawRectangle(null, pen, currentRect.Value);
                renderer.Context.Pop();
            }
            // Pops the clip pushed above.
            renderer.Context.Pop();
        }

        /// <summary>
        /// Drag context: Begin is the clamped press point and End the accumulated unclamped pointer
        /// position, both in origin coordinates.
        /// </summary>
        private class RectConstructor
        {
            private Point m_Begin;
            private Point m_End;

            public Point Begin
            {
                get { return m_Begin; }
                set { m_Begin = value; }
            }

            public Point End
            {
                get { return m_End; }
                set { m_End = value; }
            }

            public RectConstructor(Point begin, Point end)
            {
                m_Begin = begin;
                m_End = end;
            }
        }
    }
}
