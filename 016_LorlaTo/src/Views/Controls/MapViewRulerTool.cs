/*
 * Lets the user measure a distance on the map by placing and then editing a single ruler, while
 * also drawing the wall elements of a shared element collection. A click that ends a Creation drag
 * with IsOffset false creates a zero-length ruler and stores m_Constructor, which marks placement
 * as in progress. While placement is in progress, GetDragCaptureRequestForMousePosition moves the
 * ruler's end to the cursor, and the next such click clears m_Constructor to fix the ruler. A
 * placed ruler can be dragged by either end or by its body, and holding Shift passes endpoint
 * moves through MathShape.EndPointStraightLine. A right click or Escape cancels placement or
 * raises Exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using LorlaTo.Resources.Cursors;

using BaseFramework.Core.Exceptions;

namespace LorlaTo.Views.Controls
{
    public class MapViewRulerTool : MapViewTool, System.IDisposable
    {
        private bool m_IsDisposed;

        /// <summary>
        /// Either the caller's collection or a new one. Only its MapViewWallElement members are
        /// watched and drawn.
        /// </summary>
        private readonly MapViewPredictiveElementCollection m_Elements;

        /// <summary>
        /// Null when there is no ruler. The Escape key, a right-button cancel and Deactivate during
        /// placement all reset it.
        /// </summary>
        private MapViewRulerElement m_RulerElement;
        /// <summary>
        /// Non-null only between the first and second placement clicks, while the ruler's end
        /// follows the cursor.
        /// </summary>
        private WallConstructor m_Constructor;
        /// <summary>
        /// Used as the divisor for the displayed length, so a length of 250 at scale 100 shows as
        /// 2.5.
        /// </summary>
        private double m_Scale;

        /// <summary>
        /// Used as a set: Shift is added at most once and removed on key-up.
        /// </summary>
        private readonly List<ModifierKeys> m_PressedModifierKeys;

        public event System.EventHandler RulerChanged;
        public event System.EventHandler Exit;

        public MapViewPredictiveElementCollection Elements
        {
            get { return m_Elements; }
        }

        public MapViewRulerElement RulerElement
        {
            get { return m_RulerElement; }
        }

        public double Scale
        {
            get { return m_Scale; }
            set { m_Scale = value; }
        }

        public MapViewRulerTool(MapViewPredictiveElementCollection elements = null)
        {
            m_IsDisposed = false;

            m_Elements = elements ?? new MapViewPredictiveElementCollection();

            m_RulerElement = null;
            m_Constructor = null;

            m_PressedModifierKeys = new List<ModifierKeys>();

            // Only walls added after this point get Element_Invalidated hooked by Elements_Added.
            m_Elements.Added += Elements_Added;
            m_Elements.Removed += Elements_Removed;
        }

        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_Elements.Added -= Elements_Added;
                m_Elements.Removed -= Elements_Removed;

                m_Constructor = null;
                m_PressedModifierKeys.Clear();

                // Unhooks every wall still in the collection. Removing a handler that was never
                // added is a no-op for C# events.
                foreach (MapViewElement element in m_Elements)
                {
                    if (element is MapViewWallElement)
                        element.Invalidated -= Element_Invalidated;
                }

                m_IsDisposed = true;
            }
        }

        public override void Activate(MapView control)
        {
            if (control == null)
                throw new ParameterException("control", control);

            control.MouseRightButtonUp += DoMouseRightButtonUp;
        }

        public override void Deactivate(MapView control)
        {
            if (control == null)
                throw new ParameterException("control", control);

            // Only an unfinished ruler is discarded here, and a fully placed ruler survives
            // deactivation.
            if (!m_IsDisposed)
            {
                if (m_Constructor != null)
                {
                    m_Constructor = null;
                    m_RulerElement = null;
                }

                m_PressedModifierKeys.Clear();
            }

            control.MouseRightButtonUp -= DoMouseRightButtonUp;
        }

        /// <summary>
        /// A right click during placement drops the half-made ruler and stays in the tool. With no
        /// placement in progress it asks to leave the tool.
        /// </summary>
        private void DoMouseRightButtonUp(object sender, MouseButtonEventArgs args)
        {
            if (sender is MapView)
            {
                if (m_Constructor != null)
                {
                    m_Constructor = null;
                    m_RulerElement = null;
                    OnRulerChanged(System.EventArgs.Empty);
                    RaiseInvalidatedEvent();
                }
                else OnExit(System.EventArgs.Empty);
            }
        }

        public override bool DoKeyDown(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
        {
            if (navigator == null)
                throw new ParameterException("navigator", navigator);

            // Key values outside the enum are rejected before any state changes.
            if (!System.Enum.IsDefined(typeof(Key), key))
                throw new ParameterException("key", key);

            bool result = false;
            if (!m_IsDisposed)
            {
                switch (key)
                {
                    case Key.LeftShift:
                    case Key.RightShift:
                        // Repeated key-down events for a held Shift return false after the first
                        // one.
                        if (!m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                        {
                            m_PressedModifierKeys.Add(ModifierKeys.Shift);
                            result = true;
                        }
                        break;

                    // Discards the ruler whether or not it was placed, then raises Exit without
                    // raising RulerChanged.
                    case Key.Escape:
                        m_Constructor = null;
                        m_RulerElement = null;
                        OnExit(System.EventArgs.Empty);
                        result = true;
                        break;
                }
            }
            return result;
        }

        public override bool DoKeyUp(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
        {
            if (navigator == null)
                throw new ParameterException("navigator", navigator);

            if (!System.Enum.IsDefined(typeof(Key), key))
                throw new ParameterException("key", key);

            bool result = false;
            if (!m_IsDisposed)
            {
                switch (key)
                {
                    case Key.LeftShift:
                    case Key.RightShift:
                        // Key-up never reports the key as handled, since result stays false.
                        if (m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                            m_PressedModifierKeys.Remove(ModifierKeys.Shift);
                        break;
                }
            }
            return result;
        }

        private void Elements_Removed(object sender, MapViewElementCollectionEventArgs args)
        {
            // Skips redrawing when a batch contains no walls.
            if (args.Elements.Any(e => e is MapViewWallElement))
            {
                foreach (MapViewElement element in args.Elements)
                {
                    if (element is MapViewWallElement)
                        element.Invalidated -= Element_Invalidated;
                }
                RaiseInvalidatedEvent();
            }
        }

        private void Elements_Added(object sender, MapViewElementCollectionEventArgs args)
        {
            if (args.Elements.Any(e => e is MapViewWallElement))
            {
                foreach (MapViewElement element in args.Elements)
                {
                    if (element is MapViewWallElement)
                        element.Invalidated += Element_Invalidated;
                }
                RaiseInvalidatedEvent();
            }
        }

        private void Element_Invalidated(object sender, System.EventArgs e)
        {
            if (sender is MapViewWallElement)
                RaiseInvalidatedEvent();
        }

        public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
        {
            if (navigator == null)
                throw new ParameterException("navigator", navigator);

            DragCaptureRequest request = null;

            // A null position yields no request.
            if (!m_IsDisposed && position.HasValue)
            {
                Point nPosition = position.Value;
                Rect r = navigator.OriginRectangle;
                // cursorPoint is in origin coordinates for storing points, while nPosition stays
                // in target coordinates because the ruler's hit shapes are built there.
                var cursorPoint = navigator.GetOriginCoords(nPosition);

                // During placement the end point tracks the cursor, clipped to the origin
                // rectangle. The returned fresh Creation constructor lets the next click reach
                // DragEnd and finish placement.
                if (m_Constructor != null && m_RulerElement != null)
                {
                    m_Constructor.End = cursorPoint;
                    DragContinueLocationPoint(cursorPoint, false, r);
                    OnRulerChanged(System.EventArgs.Empty);
                    RaiseInvalidatedEvent();
                    var constructor = new WallConstructor(cursorPoint, cursorPoint, WallTransformType.Creation);
                    request = CreateDragCaptureRequest(AppCursors.PlanningRulerCursor, constructor);
                }
                else if (m_RulerElement != null)
                {
                    WallConstructor constructor = null;
                    // The end handles are tested before the body, because the circles overlap the
                    // widened line and grabbing an end must win.
                    if (m_RulerElement.ContainsStartPoint(nPosition))
                        constructor = new WallConstructor(cursorPoint, m_RulerElement.EndPoint,
                            WallTransformType.LocationBeginPoint);

                    else if (m_RulerElement.ContainsEndPoint(nPosition))
                        constructor = new WallConstructor(m_RulerElement.StartPoint, cursorPoint,
                            WallTransformType.LocationEndPoint);

                    else if (m_RulerElement.Contains(nPosition))
                        constructor = new WallConstructor(m_RulerElement.StartPoint, m_RulerElement.EndPoint,
                            WallTransformType.Location);
                    // A null constructor here means the cursor missed the ruler, and the code
                    // falls through to the creation case below.
                    if (constructor != null)
                        request = CreateDragCaptureRequest(Cursors.SizeAll, constructor);
                }

                // Outside the origin rectangle no new ruler can be started and the method returns
                // null.
                if (request == null && r.Contains(cursorPoint))
                {
                    var constructor = new WallConstructor(cursorPoint, cursorPoint, WallTransformType.Creation);
                    request = CreateDragCaptureRequest(AppCursors.PlanningRulerCursor, constructor);
                }
            }

            return request;
        }

        protected override void DragBegin(DragCaptureRequest request, MapViewNavigator navigator,
            Point position)
        {
            if (request == null)
                throw new ParameterException("request", request);

            if (navigator == null)
                throw new ParameterException("navigator", navigator);
        }

        protected override void DragContinue(DragCaptureRequest request, MapViewNavigator navigator,
            Vector offset)
        {
            if (request == null)
                throw new ParameterException("request", request);

            if (navigator == null)
                throw new ParameterException("navigator", navigator);

            if (!m_IsDisposed)
            {
                if (request.Context is WallConstructor constructor)
                {
                    // Converts a screen delta into origin units, so 20 pixels at scale 2 becomes
                    // 10 units.
                    offset /= navigator.Scale;
                    Rect cs = navigator.OriginRectangle;
                    switch (constructor.Type)
                    {
                        // Dragging a Creation request pans the view through navigator.Move and
                        // leaves the ruler untouched.
                        case WallTransformType.Creation:
                            constructor.End += offset;
                            navigator.Move(offset);
                            break;
                        case WallTransformType.LocationEndPoint:
                            constructor.End += offset;
                            DragContinueLocationPoint(constructor.End, false, cs);
                            break;

                        case WallTransformType.LocationBeginPoint:
                            constructor.Begin += offset;
                            DragContinueLocationPoint(constructor.Begin, true, cs);
                            break;

                        // The whole segment shifts, and ClipLineInRectangle then keeps it inside
                        // the origin rectangle.
                        case WallTransformType.Selection:
                        case WallTransformType.Location:
                            constructor.End += offset;
                            constructor.Begin += offset;
                            Point start = constructor.Begin;
                            Point end = constructor.End;
                            MathShape.ClipLineInRectangle(ref start, ref end, cs);
                            m_RulerElement.StartPoint = start;
                            m_RulerElement.EndPoint = end;
                            break;
                    }

                    // Creation drags only pan, so only edit drags switch the cursor and report a
                    // ruler change.
                    if (constructor.Type != WallTransformType.Creation)
                    {

                        request.Cursor = AppCursors.PlanningRulerCursor;
                        OnRulerChanged(System.EventArgs.Empty);
                        RaiseInvalidatedEvent();
                    }
                }
            }
        }

        protected override void DragEnd(DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            if (request == null)
                throw new ParameterException("request", request);

            if (navigator == null)
                throw new ParameterException("navigator", navigator);

            if (!m_IsDisposed)
            {
                if (request.Context is WallConstructor constructor &&
                    !constructor.IsOffset && constructor.Type == WallTransformType.Creation)
                {
                    // The first qualifying click replaces any existing ruler with a zero-length
                    // one at Begin. The second click only clears m_Constructor, leaving the ruler
                    // where the cursor last moved it and raising no RulerChanged event.
                    if (m_Constructor == null)
                    {
                        m_RulerElement = new MapViewRulerElement(constructor.Begin);
                        OnRulerChanged(System.EventArgs.Empty);
                        m_Constructor = constructor;
                        RaiseInvalidatedEvent();
                    }
                    else
                        m_Constructor = null;
                }
            }
        }

        private void DragContinueLocationPoint(Point checkPoint, bool isCheckStartPoint, Rect cs)
        {
            // With Shift held, the moved end goes through EndPointStraightLine anchored at the
            // opposite end, and the result is then clipped to the rectangle.
            if (m_PressedModifierKeys.Contains(ModifierKeys.Shift))
                checkPoint = MathShape.EndPointStraightLine(isCheckStartPoint ? m_RulerElement.EndPoint : m_RulerElement.StartPoint, checkPoint, 0);

            checkPoint = MathShape.ClipPointInRectangle(checkPoint, cs);

            if (isCheckStartPoint)
                m_RulerElement.StartPoint = checkPoint;

            else
                m_RulerElement.EndPoint = checkPoint;
        }

        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (renderer == null)
                throw new ParameterException("renderer", renderer);

            if (navigator == null)
                throw new ParameterException("navigator", navigator);

            if (!m_IsDisposed)
            {

                // Walls are drawn first so that the ruler and its labels paint over them.
                foreach (MapViewElement element in m_Elements)
                {
                    if (element is MapViewWallElement wallElement)
                        wallElement.Render(renderer, navigator);
                }

                m_RulerElement?.Render(renderer, navigator);

                if (m_RulerElement != null)
                {
                    var dpiAvarange = (renderer.DpiScale.DpiScaleX + renderer.DpiScale.DpiScaleY) / 2;
                    // Unlike the ruler element, this pen width has no cap above a DPI scale of 2.
                    var oneDeviceIndependentPixel = 1 / dpiAvarange;

                    var brush = new SolidColorBrush(Color.FromArgb(255, 23, 123, 229));
                    var selectPen = new Pen(brush, oneDeviceIndependentPixel);

                    var begin = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_RulerElement.StartPoint), renderer.DpiScale);
                    var end = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_RulerElement.EndPoint), renderer.DpiScale);

                    // The cross size is between 5 and 6 depending on scale, halved and snapped to
                    // device pixels. At scale 1 and DPI 1.25, 2.5 × 1.25 = 3.125 rounds to 3,
                    // which gives 2.4.
                    var cs = Math.Max(5, Math.Min(6, 5 * navigator.Scale));
                    cs = Math.Round(cs / 2 * renderer.DpiScale.DpiScaleX) / renderer.DpiScale.DpiScaleX;

                    DrawBoxSize(renderer, navigator, begin, end, brush);
                    ShapeRenderer.DrawWallCross(renderer, selectPen, begin, cs);
                    ShapeRenderer.DrawWallCross(renderer, selectPen, end, cs);
                }
            }
        }

        private void DrawBoxSize(MapViewRenderer renderer, MapViewNavigator navigator, Point begin, Point end, Brush brushBackground)
        {
            if (m_RulerElement != null)
            {
                // Rounds to one decimal place, and ToString formats it with the current culture.
                var length = Math.Round(m_RulerElement.Length / m_Scale, 1);
                var sizeText = length.ToString();
                ShapeRenderer.DrawBoxSize(renderer, navigator, begin, end, sizeText, brushBackground, 1);
            }
        }

        private void OnRulerChanged(System.EventArgs args)
        {
            RulerChanged?.Invoke(this, args);
        }

        private void OnExit(System.EventArgs args)
        {
            Exit?.Invoke(this, args);
        }

    }
}
