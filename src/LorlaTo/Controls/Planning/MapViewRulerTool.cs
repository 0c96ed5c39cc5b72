using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using LorlaTo.Resources.Cursors;
using BaseFramework.Exceptions;
using MathShape = LorlaTo.Controls.MathShape;

namespace LorlaTo.Controls.Planning
{
    /// <summary>
    /// The tool that can be used for site measure in the map view.
    /// </summary>
    public class MapViewRulerTool : MapViewTool, IDisposable
    {
        /// <summary>
        /// Resolved once per type from the current application's resources; if no resource has this
        /// key the brush is null and the ruler pen and size box are drawn with it anyway.
        /// </summary>
        private static readonly Brush s_RulerBrush = (Brush)Application.Current.TryFindResource("Brush_FF177BE5");
        private bool m_IsDisposed;
        /// <summary>
        /// The instance of the planning
        /// </summary>
        private readonly MapViewPlanningElement m_PlanningElement;
        private MapViewRulerElement m_RulerElement;
        private WallConstructor m_Constructor;
        /// <summary>
        /// Divisor that turns the ruler's origin-space length into the real-world figure drawn on
        /// the ruler; while it is zero the label divides by zero and shows infinity or NaN instead
        /// of a number.
        /// </summary>
        private double m_Scale;
        /// <summary>
        /// Tracks Shift only; DoKeyDown never adds a second entry, so a single Remove in DoKeyUp
        /// clears it.
        /// </summary>
        private readonly List<ModifierKeys> m_PressedModifierKeys;
        private readonly MapViewWallJoints m_WallJoints;

        /// <summary>
        /// Gets the ruler element.
        /// </summary>
        public MapViewRulerElement RulerElement { get { return m_RulerElement; } }

        /// <summary>
        /// Gets or sets the scale.
        /// </summary>
        public double Scale
        {
            get { return m_Scale; }
            set { m_Scale = value; }
        }

        /// <summary>
        /// Gets the shape model
        /// </summary>
        public MapViewPlanningElement PlanningElement
        {
            get { return m_PlanningElement; }
        }

        /// <summary>
        /// Occurs when the element has changed.
        /// </summary>
        public event EventHandler RulerChanged;

        /// <summary>
        /// Occurs when the tool has exit.
        /// </summary>
        public event EventHandler Exit;

        /// <summary>
        /// Initializes a new instance of the <see cref="MapViewRulerTool"/> class.
        /// </summary>
        /// <param name="planningElement">The walls element.</param>
        /// <param name="wallJoints">The walls stack.</param>
        public MapViewRulerTool(MapViewPlanningElement planningElement = null, MapViewWallJoints wallJoints = null)
        {
            m_IsDisposed = false;
            m_RulerElement = null;
            m_Constructor = null;
            m_PressedModifierKeys = new List<ModifierKeys>();
            // With no planning element given, a private empty one is made, so Render and Dispose
            // never see a null element.
            m_PlanningElement = planningElement ?? new MapViewPlanningElement();
            m_WallJoints = wallJoints;

            // Forwards the planning element's invalidations so walls redraw under this tool;
            // Dispose unsubscribes, so the element does not keep a disposed tool alive.
            m_PlanningElement.Invalidated += Element_Invalidated;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_Constructor = null;
                m_PressedModifierKeys.Clear();
                m_PlanningElement.Invalidated -= Element_Invalidated;
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Activates the tool, attaching it to specific map view.
        /// </summary>
        /// <param name="control">The map view.</param>
        public override void Activate(MapView control)
        {
            if (control == null)
                throw new ParameterException("control", control);

            control.MouseRightButtonUp += DoMouseRightButtonUp;
        }

        /// <summary>
        /// Deactivates previously activated tool.
        /// </summary>
        /// <param name="control">The map view.</param>
        public override void Deactivate(MapView control)
        {
            if (control == null)
                throw new ParameterException("control", control);

            // After disposal only the mouse handler is detached, so a disposed tool can still be
            // deactivated without touching its cleared state.
            if (!m_IsDisposed)
            {
                //If ruler is constructing--> Constructor=null;
                if (m_Constructor != null)
                {
                    // An unfinished ruler is thrown away when the tool is left; a finished ruler
                    // (no constructor) is kept and shows again on the next activation.
                    m_Constructor = null;
                    m_RulerElement = null;
                }
                m_PressedModifierKeys.Clear();
            }

            control.MouseRightButtonUp -= DoMouseRightButtonUp;
        }

        /// <summary>
        /// Does the mouse right button up event
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="args">Mouse events</param>
        private void DoMouseRightButtonUp(object sender, MouseButtonEventArgs args)
        {
            // If Construct ruler mode-->Cancel the ruler construction mode                
            if (sender is MapView)
            {
                // The first right click cancels an unfinished ruler and stays in the tool; only a
                // right click with nothing under construction raises Exit.
                if (m_Constructor != null)
                {
                    m_Constructor = null;
                    m_RulerElement = null;
                    OnRulerChanged(EventArgs.Empty);
                    RaiseInvalidatedEvent();
                }//If not->Exit from the ruler mode
                else
                {
                    OnExit(EventArgs.Empty);
                }
            }
        }

        ///<inheritdoc />
        public override bool DoKeyDown(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
        {
            if (navigator == null)
                throw new ParameterException("navigator", navigator);
            // Undefined key values are rejected before any state changes.
            if (!Enum.IsDefined(typeof(Key), key))
                throw new ParameterException("key", key);

            bool result = false;
            if (!m_IsDisposed)
            {
                switch (key)
                {
                    case Key.LeftShift:
                    case Key.RightShift:
                        if (!m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                        {
                            m_PressedModifierKeys.Add(ModifierKeys.Shift);
                            // True only when Shift was newly recorded; a repeated key-down while
                            // Shift is held returns false.
                            result = true;
                        }
                        break;
                }
            }
            return result;
        }

        ///<inheritdoc />
        public override bool DoKeyUp(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
        {
            if (navigator == null)
                throw new ParameterException("navigator", navigator);
            if (!Enum.IsDefined(typeof(Key), key))
                throw new ParameterException("key", key);

            bool result = false;
            if (!m_IsDisposed)
            {
                switch (key)
                {
                    case Key.LeftShift:
                    case Key.RightShift:
                        if (m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                        {
                            m_PressedModifierKeys.Remove(ModifierKeys.Shift);
                        }
                        break;
                }
            }
            // Always false, so key-up never reports that it consumed the key.
            return result;
        }

        /// <inheritdoc />
        public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
        {
            if (navigator == null)
                throw new ParameterException("navigator", navigator);

            DragCaptureRequest result = null;
            // A null position, which the visualization tool treats as the pointer leaving the
            // view, leaves nothing to capture here.
            if (!m_IsDisposed && position.HasValue)
            {
                Point point = position.Value;
                var rect = navigator.OriginRectangle;
                //Check our origin mouse point
                Point originPoint = navigator.GetOriginCoords(point);
                //while we are constructing the ruler
                if (m_Constructor != null && m_RulerElement != null)//If Ruler  is under constructing
                {
                    // While a ruler is under construction its free end follows the pointer with no
                    // button held, so the ruler stretches between the two clicks.
                    m_Constructor.End = originPoint;

                    // The end point goes through the same Shift straightening and clipping as a
                    // drag, so the shown ruler stays inside the drawing.
                    DragContinueLocationPoint(originPoint, false, rect);
                   
                    OnRulerChanged(EventArgs.Empty);
                    RaiseInvalidatedEvent();
                    // The second press starts a fresh Creation capture; DragEnd sees m_Constructor
                    // already set and finishes the ruler instead of starting another.
                    result = CreateDragCaptureRequest(AppCursors.PlanningRulerCursor,
                        new WallConstructor(originPoint, originPoint, WallTransformType.Creation));
                }
                //If mouse is pressed over existing ruler element
                else if (m_RulerElement != null)
                {
                    WallConstructor constructor = null;
                    // The end handles are tested before the body so that a press on a handle moves
                    // only that end, even though the handle also lies on the line.
                    if (m_RulerElement.ContainsStartPoint(point))//the begin point of the ruler is pressed
                    {
                        constructor = new WallConstructor(originPoint, m_RulerElement.EndPoint,
                            WallTransformType.LocationBeginPoint);
                    }
                    else if (m_RulerElement.ContainsEndPoint(point))//the end point of the ruler is pressed
                    {
                        constructor = new WallConstructor(m_RulerElement.StartPoint, originPoint,
                            WallTransformType.LocationEndPoint);
                    }
                    else if (m_RulerElement.Contains(point))//The ruler has been clicked
                    {
                        constructor = new WallConstructor(m_RulerElement.StartPoint, m_RulerElement.EndPoint,
                            WallTransformType.Location);
                    }
                    if (constructor != null)
                    {
                        result = CreateDragCaptureRequest(Cursors.SizeAll, constructor);
                    }
                }
                // If the ruler isn't constructing and we are out constructing 
                if (result == null && rect.Contains(originPoint)) // Considers grad capture events for rulers are inside the drawing
                {
                    WallConstructor constructor = new WallConstructor(originPoint, originPoint,
                        WallTransformType.Creation);
                    result = CreateDragCaptureRequest(AppCursors.PlanningRulerCursor, constructor);
                }
            }
            return result;
        }

        /// <inheritdoc />
        protected override void DragBegin(DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            if (request == null)
                throw new ParameterException("request", request);
            if (navigator == null)
                throw new ParameterException("navigator", navigator);

            if (!m_IsDisposed)
            {
                IsBlockingZoom = true;
            }
        }

        /// <summary>
        /// Drags the continue location point.
        /// </summary>
        /// <param name="checkPoint">The check point.</param>
        /// <param name="isCheckStartPoint">if set to <c>true</c> [is check start point].</param>
        /// <param name="cs">The coordinates systems data.</param>
        private void DragContinueLocationPoint(Point checkPoint, bool isCheckStartPoint, Rect cs)
        {
            if (m_PressedModifierKeys.Contains(ModifierKeys.Shift))//straight the wall to the vertical or horizontal position
            {
                // With Shift held the moving end is snapped relative to the end that stays fixed:
                // the end point when the start moves, and the start point when the end moves.
                checkPoint = MathShape.EndPointStraightLine(isCheckStartPoint ? m_RulerElement.EndPoint : m_RulerElement.StartPoint, checkPoint, 0.0);
            }
            // Clipping comes after straightening, so the final point is always inside the drawing
            // even when the straightened point would fall outside it.
            checkPoint = MathShape.ClipPointInRectangle(checkPoint, cs);//Clip the wall by the drawing after transform
            if (isCheckStartPoint)
            {
                m_RulerElement.StartPoint = checkPoint;
            }
            else
            {
                m_RulerElement.EndPoint = checkPoint;
            }
        }

        /// <inheritdoc />
        protected override void DragContinue(DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
        {
            if (request == null)
                throw new ParameterException("request", request);
            if (navigator == null)
                throw new ParameterException("navigator", navigator);

            if (!m_IsDisposed)
            {
                // temporarily modify the shape til mouse release                 
                WallConstructor constructor = request.Context as WallConstructor;
                if (constructor != null)
                {
                    // The drag offset comes in view units; dividing by the zoom turns it into
                    // origin units. At zoom 2, a 10 px move becomes 5 origin units.
                    offset /= navigator.Scale;

                    Rect cs = navigator.OriginRectangle;

                    switch (constructor.Type)
                    {
                        case WallTransformType.Creation:
                            constructor.End += offset;
                            // In Creation mode a drag pans the map rather than drawing, and the
                            // ruler end is set by mouse moves in
                            // GetDragCaptureRequestForMousePosition.
                            request.Pan(offset);
                            break;
                        case WallTransformType.LocationEndPoint:
                            constructor.End += offset;
                            DragContinueLocationPoint(constructor.End, false, cs);
                            break;
                        case WallTransformType.LocationBeginPoint:
                            constructor.Begin += offset;
                            DragContinueLocationPoint(constructor.Begin, true, cs);
                            break;
                        case WallTransformType.Selection:
                        case WallTransformType.Location:
                            constructor.End += offset;
                            constructor.Begin += offset;
                            Point begin = constructor.Begin;
                            Point end = constructor.End;
                            // Both ends move by the same offset, then the segment is clipped to
                            // the drawing, so a ruler dragged past an edge is cut at the edge.
                            MathShape.ClipLineInRectangle(ref begin, ref end, cs);
                            m_RulerElement.StartPoint = begin;
                            m_RulerElement.EndPoint = end;
                            break;
                    }

                    // if under modifying process 
                    if (constructor.Type != WallTransformType.Creation)
                    {
                        request.Cursor = AppCursors.PlanningRulerCursor;
                        OnRulerChanged(EventArgs.Empty);
                        RaiseInvalidatedEvent();
                    }
                }
            }
        }

        /// <inheritdoc />
        protected override void DragEnd(DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            if (request == null)
                throw new ParameterException("request", request);
            if (navigator == null)
                throw new ParameterException("navigator", navigator);

            if (!m_IsDisposed)
            {
                IsBlockingZoom = false;

                // apply modification  
                WallConstructor constructor = request.Context as WallConstructor;
                // A Creation press that was dragged counts as a pan and does not start or finish a
                // ruler; only a press without motion counts as a click.
                if ((constructor != null) && !constructor.IsOffset && (constructor.Type == WallTransformType.Creation))//the ruler is creating 
                {
                    //Creation of the ruler has been started
                    if (m_Constructor == null)
                    {
                        // The first click makes a zero-length ruler at the press point; later
                        // mouse moves stretch its end until the second click.
                        m_RulerElement = new MapViewRulerElement(constructor.Begin);
                        OnRulerChanged(EventArgs.Empty);
                        m_Constructor = constructor;
                        RaiseInvalidatedEvent();
                    }//Creation of the ruler has been finished
                    else
                    {
                        // The second click finishes the ruler; the element stays, so it can then
                        // be moved by its ends or its body.
                        m_Constructor = null;
                    }
                }
            }
        }

        /// <inheritdoc />
        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (renderer == null)
                throw new ParameterException("renderer", renderer);
            if (navigator == null)
                throw new ParameterException("navigator", navigator);
 
            if (!m_IsDisposed)
            {
                List<MapViewElement> walls;
                // Copied to a list because SetWallsCorners gets the list; the planning element's
                // own collection is not passed to it.
                walls = m_PlanningElement.Walls.Elements.ToList();

                if (m_WallJoints != null)
                {
                    MapViewWallJoints.SetWallsCorners(walls, m_WallJoints.WallJoints);
                }

                foreach (MapViewElement element in walls)
                {
                    element.Render(renderer, navigator);
                }

                if (m_RulerElement != null)
                {
                    //Method renders selected ruler
                    m_RulerElement.Render(renderer, navigator);
                    // Average of both DPI axes; a 1 / DPI pen is one device pixel wide. At 150 %
                    // scaling (1.5) the pen is about 0.67 units wide.
                    double sharp = (renderer.DpiScale.DpiScaleX + renderer.DpiScale.DpiScaleY) / 2;
                    double borderDelta = 1.0 / sharp;
                    Pen pen = new Pen(s_RulerBrush, borderDelta);

                    Point ps = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_RulerElement.StartPoint), renderer.DpiScale);
                    Point pe = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_RulerElement.EndPoint), renderer.DpiScale);
                    // The handle size follows the zoom, 5 × scale, limited to the range 5 to 6
                    // units; at zoom 0.5 it is 5 and at zoom 2 it is 6.
                    double size = Math.Max(5, Math.Min(6, 5 * navigator.Scale));
                    // Round the size using the device's pixel density
                    size = Math.Round((size / 2) * renderer.DpiScale.DpiScaleX) / renderer.DpiScale.DpiScaleX;

                    DrawBoxSize(renderer, navigator, ps, pe, s_RulerBrush); 
                    ShapeRenderer.DrawWallCross(renderer, pen, ps, size);//Points which describe begin of the ruler
                    ShapeRenderer.DrawWallCross(renderer, pen, pe, size);// Points which describe end of the ruler
                }
            }
        }

        /// <summary>
        /// Draw ruler size in the center of the ruler
        /// </summary>
        /// <param name="renderer">The renderer.</param>
        /// <param name="navigator">The navigator</param>
        /// <param name="begin">The begin of the ruler</param>
        /// <param name="end">The end of the ruler</param>
        /// <param name="brushBackground">Color of the ruler</param>
        private void DrawBoxSize(MapViewRenderer renderer, MapViewNavigator navigator, Point begin, Point end, Brush brushBackground)
        {
            if (m_RulerElement != null)
            {
                // The origin length is shown in real-world units with one decimal place, formatted
                // with the current culture. A length of 250 at scale 100 shows 2.5.
                string rulerSize = Math.Round(m_RulerElement.Length / m_Scale, 1).ToString();
                ShapeRenderer.DrawBoxSize(renderer, navigator, begin, end, rulerSize, brushBackground, 1);
            }
        }
        private void OnRulerChanged(EventArgs args)
        {
            RulerChanged?.Invoke(this, args);
        }

        private void OnExit(EventArgs args)
        {
            Exit?.Invoke(this, args);
        }

        /// <summary>
        /// Called when [element changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Element_Invalidated(object sender, EventArgs args)
        {
            RaiseInvalidatedEvent();
        }
    }
}
