/*
 * Lets the user pick, create, move and nudge router markers that live in a MapViewPlanningElement,
 * and draws them with their name labels. GetDragCaptureRequestForMousePosition inspects the
 * pointer and puts a context on the drag request: a tuple of the hit router and a
 * RouterConstructor, a lone RouterConstructor for an empty spot, or null. DragBegin, DragContinue
 * and DragEnd then act on that context type. A drag moves a router and snaps it to the grid on
 * release. A click without movement, or a right-button release, raises OpenContextMenu instead.
 * StepGrid drives arrow-key nudging, snapping and the search for a free spot in
 * GetPointForCopiedRouter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using LorlaTo.Resources.Cursors;
using LorlaTo.Core;
using BaseFramework.Exceptions;
using MathShape = LorlaTo.Controls.MathShape;

namespace LorlaTo.Controls.Planning
{
    public class MapViewRouterTool : MapViewTool, IDisposable
    {
        /// <summary>
        /// Looked up once in the static constructor with TryFindResource, so each stays null when
        /// the resource is absent; the brush fills name labels and the pen outlines them.
        /// </summary>
        private static readonly Brush s_TextBrush;
        private static readonly Pen s_TextPen;

        /// <summary>
        /// Once set, the drag, key and render overrides skip their work, and
        /// GetDragCaptureRequestForMousePosition returns null.
        /// </summary>
        private bool m_IsDisposed;

        private MapViewRouterElement m_SelectedRouterElement;
        private MapViewRouterElement m_HoveredRouterElement;

        private readonly MapViewPlanningElement m_PlanningElement;

        /// <summary>
        /// Starts true and is set false whenever the context menu is requested; every DragBegin
        /// sets it back to true. While false, a press on empty map space gets no RouterConstructor
        /// request, and DragContinue does nothing.
        /// </summary>
        private bool m_IsRouterCreation;
        /// <summary>
        /// Grid step in origin units, used by arrow-key nudging, drop snapping and copy placement;
        /// a value of zero or less turns snapping into plain clamping.
        /// </summary>
        private double m_StepGrid;

        /// <summary>
        /// Last pointer position in origin coordinates, kept only while it lies inside
        /// OriginRectangle; null otherwise, and cleared as soon as a drag moves.
        /// </summary>
        private Point? m_OriginPosition;


        public event EventHandler OriginPositionChanged;
        public event MapViewElementEventHandler SelectedRouterChanged;
        public event EventHandler RouterMoved;
        public event EventHandler OpenContextMenu;


        public MapViewRouterElement SelectedRouterElement
        {
            get => m_SelectedRouterElement;

            // SelectedRouterChanged fires only when the value changes to a non-null element, so
            // clearing the selection is silent; invalidation is raised on every assignment, even
            // an unchanged one.
            set
            {
                if (value != m_SelectedRouterElement)
                {
                    m_SelectedRouterElement = value;

                    if (value != null)
                    {
                        var args = new MapViewElementEventArgs(m_SelectedRouterElement);
                        OnSelectedRouterChanged(args);
                    }
                }
                RaiseInvalidatedEvent();
            }
        }

        public MapViewRouterElement HoveredRouterElement
        {
            get => m_HoveredRouterElement;
            set => m_HoveredRouterElement = value;
        }

        public Point? OriginPosition
        {
            get => m_OriginPosition;

            // Raises OriginPositionChanged only on a real change, including changes to or from
            // null.
            private set
            {
                if (m_OriginPosition == value)
                    return;

                m_OriginPosition = value;
                OnOriginPositionChanged(EventArgs.Empty);
            }
        }

        public bool IsRouterCreation
        {
            get => m_IsRouterCreation;
            set => m_IsRouterCreation = value;
        }

        public double StepGrid
        {
            get => m_StepGrid;
            set => m_StepGrid = value;
        }

        public MapViewPlanningElement PlanningElement => m_PlanningElement;


        /// <summary>
        /// With no element given, the tool builds and owns its own planning element; both
        /// subscriptions made here are removed again in Dispose.
        /// </summary>
        public MapViewRouterTool(MapViewPlanningElement planningElement = null)
        {
            m_IsDisposed            = false;
            m_SelectedRouterElement = null;
            m_HoveredRouterElement  = null;

            m_IsRouterCreation      = true;
            m_StepGrid              = 1;

            m_OriginPosition        = null;

            m_PlanningElement = planningElement ?? new MapViewPlanningElement();
            m_PlanningElement.Invalidated += Element_Invalidated;
            // Any removal from the marker collection clears both selection and hover, whichever
            // marker was removed, and raises no SelectedRouterChanged.
            m_PlanningElement.MarkersElement.Markers.Removed += Routers_Removed;
        }

        /// <summary>
        /// Application.Current is dereferenced here, so the type can only be first touched while a
        /// WPF Application exists.
        /// </summary>
        static MapViewRouterTool()
        {
            s_TextBrush = (Brush)Application.Current.TryFindResource("Brush_FFCC73E1");
            s_TextPen   = (Pen)Application.Current.TryFindResource("Pen_FFFFFFFF_2");
        }


        /// <summary>
        /// Can be called repeatedly; only the first call detaches the handlers, and the planning
        /// element itself is left undisposed.
        /// </summary>
        public void Dispose()
        {
            if (m_IsDisposed)
                return;

            m_SelectedRouterElement = null;
            m_HoveredRouterElement  = null;

            m_PlanningElement.Invalidated -= Element_Invalidated;
            m_PlanningElement.MarkersElement.Markers.Removed -= Routers_Removed;

            m_IsDisposed = true;
        }

        private void Routers_Removed(object sender, MapViewElementEventArgs args)
        {
            m_SelectedRouterElement = null;
            m_HoveredRouterElement  = null;
        }

        private void Element_Invalidated(object sender, EventArgs args)
        {
            RaiseInvalidatedEvent();
        }

        public override void Activate(MapView control)
        {
            if (control == null)
                throw new ParameterException(nameof(control), control);

            control.MouseRightButtonUp += DoMouseRightButtonUp;
        }

        /// <summary>
        /// Clears selection and hover through the fields, so no SelectedRouterChanged or
        /// invalidation is raised.
        /// </summary>
        public override void Deactivate(MapView control)
        {
            if (control == null)
                throw new ParameterException(nameof(control), control);

            m_SelectedRouterElement = null;
            m_HoveredRouterElement  = null;

            control.MouseRightButtonUp -= DoMouseRightButtonUp;
        }

        /// <summary>
        /// The context menu opens only if the last hover update put the pointer inside
        /// OriginRectangle and no drag is running; creation stays off until the next DragBegin.
        /// </summary>
        private void DoMouseRightButtonUp(object sender, MouseButtonEventArgs args)
        {
            if (!(sender is MapView))
                return;

            if (!m_OriginPosition.HasValue)
                return;

            if (IsDrag)
                return;

            m_IsRouterCreation = false;

            OnOpenContextMenu(EventArgs.Empty);
        }

        /// <summary>
        /// Runs on pointer moves: it refreshes OriginPosition, finds the router under the pointer,
        /// and chooses the drag context and cursor. Router hit-testing uses the screen (target)
        /// position, while the new-router check uses the origin position.
        /// </summary>
        public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
        {
            if (navigator == null)
                throw new ParameterException(nameof(navigator), navigator);

            DragCaptureRequest request = null;

            // BaseClass
            base.GetDragCaptureRequestForMousePosition(navigator, position);

            if (!m_IsDisposed)
            {
                if (position != null)
                {
                    var rect = navigator.OriginRectangle;
                    var point = navigator.GetOriginCoords(position.Value);
                    // Converted to origin units before the containment test, so a point outside
                    // the planned area becomes null.
                    OriginPosition = rect.Contains(point) ? point : (Point?) null;
                }
                else
                    OriginPosition = null;

                if (position != null)
                {
                    MapViewRouterElement routerElement = null;
                    var targetPosition = position.Value;
                    var originPosition = navigator.GetOriginCoords(targetPosition);

                    // The first router in collection order that contains the pointer wins, and the
                    // search stops there.
                    foreach (var marker in m_PlanningElement.MarkersElement.Markers)
                    {
                        if (marker is MapViewRouterElement routerElementCycle && routerElementCycle.Contains(targetPosition))
                        {
                            routerElement = routerElementCycle;
                            // The constructor starts at the router's current position;
                            // DragContinue accumulates the drag offset onto it.
                            var routerConstructor = new RouterConstructor(routerElement.Position);

                            request = CreateDragCaptureRequest(Cursors.Hand, new ValueTuple<MapViewRouterElement, RouterConstructor>(routerElement, routerConstructor));
                            break;
                        }
                    }
                    // An empty spot offers router creation only while creation is enabled and the
                    // point lies inside OriginRectangle.
                    if (request == null && routerElement == null && m_IsRouterCreation)
                    {
                        var rect = navigator.OriginRectangle;
                        if (rect.Contains(originPosition))
                        {
                            var routerConstructor = new RouterConstructor(originPosition);
                            request = CreateDragCaptureRequest(AppCursors.PlanningRouterCursor, routerConstructor);
                        }
                    }

                    // Hover is updated only when a position is given, so a null position leaves
                    // the previous hovered router in place.
                    m_HoveredRouterElement = routerElement;
                }
                if (request == null)
                {
                    // The null context makes DragContinue pan the view.
                    request = CreateDragCaptureRequest(Cursors.Arrow, null);
                }
            }
            return request;
        }

        /// <summary>
        /// Arrow keys move the selected router by one StepGrid and then snap and clamp it; for
        /// example, with step 1, pressing Right at (3.4, 2) gives (4.4, 2), which snaps to (4, 2).
        /// The move is neither committed nor reported through RouterMoved. Only a handled arrow key
        /// returns true.
        /// </summary>
        public override bool DoKeyDown(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
        {
            if (navigator == null)
                throw new ParameterException(nameof(navigator), navigator);

            if (!Enum.IsDefined(typeof(Key), key))
                throw new ParameterException(nameof(key), key);

            var handled = false;

            if (!m_IsDisposed)
            {
                // The range Left..Down covers exactly Left, Up, Right and Down in the WPF Key
                // enumeration.
                if (key >= Key.Left && key <= Key.Down)
                {
                    if (m_SelectedRouterElement != null)
                    {
                        var offset = key switch
                        {
                            Key.Up    => new Vector( 0, -m_StepGrid),
                            Key.Down  => new Vector( 0,  m_StepGrid),
                            Key.Left  => new Vector(-m_StepGrid, 0),
                            Key.Right => new Vector( m_StepGrid, 0),
                            _         => new Vector(0, 0),
                        };

                        Point point = m_SelectedRouterElement.Position + offset;

                        point = GetPointDependingOnStep(point, navigator.OriginRectangle);

                        m_SelectedRouterElement.Position = point;
                        handled = true;
                    }
                }
            }
            return handled;
        }

        protected override void DragBegin(DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            if (request == null)
                throw new ParameterException(nameof(request), request);

            if (navigator == null)
                throw new ParameterException(nameof(navigator), navigator);

            // BaseClass
            base.DragBegin(request, navigator, position);

            if (!m_IsDisposed)
            {
                switch (request.Context)
                {
                    case RouterConstructor _:
                        break;
                    // When an existing router is pressed, zoom is blocked and the router is
                    // selected (raising SelectedRouterChanged). It is also marked as the
                    // separating router until DragEnd clears it.
                    case ITuple tuple when tuple.Length is 2 &&
                                           tuple[0] is MapViewRouterElement element &&
                                           tuple[1] is RouterConstructor _:
                        IsBlockingZoom = true;

                        if (m_SelectedRouterElement != element)
                            SelectedRouterElement = element;

                        m_PlanningElement.MarkersElement.SetSeparatingRouter(element.Router);

                        RaiseInvalidatedEvent();
                        break;
                }
                // Creation is re-enabled for every drag, so a drag that follows a context menu
                // works again.
                m_IsRouterCreation = true;
            }
        }

        protected override void DragContinue(DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
        {
            if (request == null)
                throw new ParameterException(nameof(request), request);

            if (navigator == null)
                throw new ParameterException(nameof(navigator), navigator);

            // BaseClass
            base.DragContinue(request, navigator, offset);

            if (!m_IsDisposed)
            {
                // A zero offset is ignored, so the pointer must really move before OriginPosition
                // is cleared; that blocks the right-button context menu for the rest of the drag.
                if (!offset.Equals(default(Vector)))
                {
                    OriginPosition = null;

                    if (m_IsRouterCreation)
                    {
                        if (request.Context is RouterConstructor routerConstructor)
                        {
                            // For a new router the view is moved by the screen offset, and the
                            // constructor center is shifted by the offset divided by Scale; for
                            // example, (20, 0) at Scale 2 shifts it by 10 origin units.
                            navigator.Move(offset);
                            routerConstructor.PointCenter += offset / navigator.Scale;
                        }
                        else if (request.Context is ITuple tuple &&
                                 tuple.Length == 2 && tuple[0] is MapViewRouterElement &&
                                 tuple[1] is RouterConstructor routerConstructor_)
                        {
                            var rect = navigator.OriginRectangle;

                            // The constructor center keeps the unclamped total, so once the
                            // pointer passes an edge, the router stays at the edge until the
                            // pointer comes back.
                            routerConstructor_.PointCenter += offset / navigator.Scale;

                            var point = routerConstructor_.PointCenter;
                            point.X = Math.Max(rect.Left, Math.Min(point.X, rect.Right));
                            point.Y = Math.Max(rect.Top, Math.Min(point.Y, rect.Bottom));

                            // DragBegin has already made the dragged router the selected one, so
                            // the position goes to that element.
                            if (m_SelectedRouterElement != null)
                                m_SelectedRouterElement.Position = point;

                            RaiseInvalidatedEvent();
                            OnRouterMoved(EventArgs.Empty);
                        }
                        else
                        {
                            request.Pan(offset);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Separating-router marking and zoom blocking end for every context. A press on empty
        /// space or on a router with no offset counts as a click and opens the context menu. A
        /// moved router is snapped to the grid only now, then committed and reported.
        /// </summary>
        protected override void DragEnd(DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            if (request == null)
                throw new ParameterException(nameof(request), request);

            if (navigator == null)
                throw new ParameterException(nameof(navigator), navigator);

            // BaseClass
            base.DragEnd(request, navigator, position);

            if (!m_IsDisposed)
            {
                m_PlanningElement.MarkersElement.SetSeparatingRouter(null);

                IsBlockingZoom = false;

                switch (request.Context)
                {
                    case RouterConstructor routerConstructorFirst when !routerConstructorFirst.IsOffset:
                        OnOpenContextMenu(EventArgs.Empty);
                        m_IsRouterCreation = false;
                        RaiseInvalidatedEvent();
                        break;
                    case ITuple tuple when tuple.Length is 2 && tuple[0] is MapViewRouterElement &&
                                           tuple[1] is RouterConstructor routerConstructorTwo:
                        if (!routerConstructorTwo.IsOffset)
                        {
                            m_IsRouterCreation = false;
                            OnOpenContextMenu(EventArgs.Empty);
                        }
                        else
                        {
                            // During the drag the router follows the pointer freely; snapping to
                            // StepGrid happens once, on release, before CommitPosition.
                            m_SelectedRouterElement.Position = GetPointDependingOnStep(m_SelectedRouterElement.Position, navigator.OriginRectangle);
                            m_SelectedRouterElement.CommitPosition();
                            OnRouterMoved(EventArgs.Empty);
                        }
                        RaiseInvalidatedEvent();
                        break;
                }
            }
        }

        /// <summary>
        /// Draw order: the planning element, then every unselected router (marked Moving during a
        /// drag), then the selected router so it lies on top, and finally the name labels above
        /// everything.
        /// </summary>
        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (renderer == null)
                throw new ParameterException(nameof(renderer), renderer);

            if (navigator == null)
                throw new ParameterException(nameof(navigator), navigator);

            // BaseClass
            base.Render(renderer, navigator);

            if (!m_IsDisposed)
            {
                m_PlanningElement.Render(renderer, navigator);

                var visualStateFlags = IsDrag ? MapViewRouterElement.VisualStateFlags.Moving : MapViewRouterElement.VisualStateFlags.None;

                foreach (var routerElement in m_PlanningElement.MarkersElement.Markers.OfType<MapViewRouterElement>())
                {
                    if (routerElement != m_SelectedRouterElement)
                        routerElement.Render(renderer, navigator, visualStateFlags);
                }

                if (m_SelectedRouterElement != null)
                {
                    // The selected router shows as hovered as well only while a drag is running
                    // and the pointer last hit that same router.
                    visualStateFlags = IsDrag && m_HoveredRouterElement == m_SelectedRouterElement ?
                                       MapViewRouterElement.VisualStateFlags.Hovered | MapViewRouterElement.VisualStateFlags.Selected :
                                       MapViewRouterElement.VisualStateFlags.Selected;

                    m_SelectedRouterElement.Render(renderer, navigator, visualStateFlags);
                }
                RenderRouterNames(renderer, navigator);
            }
        }

        /// <summary>
        /// Draws bold 12-point labels centred under each named, checked router whose label anchor
        /// lies inside the render bounds. Each label is an outline drawn with the pen, then filled
        /// text; the outline geometry is cached on the element.
        /// </summary>
        private void RenderRouterNames(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            var rect = renderer.GetRenderBounds(navigator);

            var typefaceDefault = new Typeface(renderer.TypefaceDefault.FontFamily, renderer.TypefaceDefault.Style, FontWeights.Bold,
                                               renderer.TypefaceDefault.Stretch);

            double k = (renderer.DpiScale.DpiScaleX + renderer.DpiScale.DpiScaleY) / 2;
            // Rounds the 15-unit label offset to whole device pixels; at a DPI scale of 1.25, 15 ×
            // 1.25 = 18.75 rounds to 19, giving 15.2 units.
            double offsetPath = Math.Round(15 * k) / k;

            var targetPoints = new Dictionary<MapViewRouterElement, Point>();
            foreach (var element in m_PlanningElement.MarkersElement.Markers)
            {
                if (!(element is MapViewRouterElement routerElement)) continue;

                var targetPoint = navigator.GetTargetCoords(routerElement.Position);
                // Visibility is tested at the point one offsetPath below the marker, not at the
                // marker itself.
                if (rect.Contains(new Point(targetPoint.X, targetPoint.Y + offsetPath)))
                {
                    targetPoints.Add(routerElement, targetPoint);
                }
            }

            foreach (var element in targetPoints)
            {
                if (string.IsNullOrEmpty(element.Key.Name))
                    continue;

                if (!element.Key.IsChecked)
                    continue;

                var targetPoint = element.Value;
                var leftTopPoint = new Point(Math.Round(targetPoint.X), Math.Round(targetPoint.Y));

                var text = renderer.GetFormattedText(element.Key.DisplayName, typefaceDefault, 12, s_TextBrush);
                var textRectangle = new Rect(leftTopPoint.X - 0.5 * text.Width, leftTopPoint.Y + offsetPath + 6, text.Width, text.Height);

                Geometry textNameGeometry;

                // Built once at (0, 0), frozen and stored on the element, then reused while the
                // element's NameGeometry stays non-null; the translate transform below places it.
                if (element.Key.NameGeometry == null)
                {
                    textNameGeometry = text.BuildGeometry(new Point());
                    textNameGeometry.Freeze();
                    element.Key.NameGeometry = textNameGeometry;
                }
                else
                {
                    textNameGeometry = element.Key.NameGeometry;
                }

                // While the selected router is dragged, its label is drawn at half opacity;
                // otherwise full.
                var deltaSelect = element.Key == m_SelectedRouterElement && IsDrag ? 0.5 : 1;

                renderer.Context.PushTransform(new TranslateTransform(textRectangle.X, textRectangle.Y));

                // The outline is drawn 0.08 fainter than the text, inside the pushed translation;
                // both pushes are popped before the text is drawn at its absolute location.
                renderer.Context.PushOpacity(deltaSelect - 0.08);
                renderer.Context.DrawGeometry(null, s_TextPen, textNameGeometry);
                renderer.Context.Pop();

                renderer.Context.Pop();

                if (deltaSelect < 1)
                {
                    renderer.Context.PushOpacity(deltaSelect);
                    renderer.Context.DrawText(text, textRectangle.Location);
                    renderer.Context.Pop();
                }
                else
                {
                    renderer.Context.DrawText(text, textRectangle.Location);
                }
            }
        }

        /// <summary>
        /// Draws a small red dot at every StepGrid multiple from the origin point (0, 0), across
        /// the OriginRectangle size scaled to screen units, skipping dots outside the render
        /// bounds.
        /// </summary>
        private void RenderGrid(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            var origin = navigator.GetTargetCoords(new Point(0, 0));
            double x = origin.X;
            double y = origin.Y;

            while (y < navigator.OriginRectangle.Height * navigator.Scale + origin.Y)
            {
                while (x < navigator.OriginRectangle.Width * navigator.Scale + origin.X)
                {
                    var rect = renderer.GetRenderBounds(navigator);
                    if (rect.Contains(new Point(x, y)))
                        renderer.Context.DrawEllipse(Brushes.Red, null, new Point(x, y), 1, 1);
                    x += m_StepGrid * navigator.Scale;
                }
                x = origin.X;
                y += m_StepGrid * navigator.Scale;
            }
        }

        /// <summary>
        /// Snaps X and Y independently, each within its own edges of the rectangle.
        /// </summary>
        private Point GetPointDependingOnStep(Point point, Rect rect)
        {
            var x = GetValueDependingOnStep(point.X, rect.Left, rect.Right);

            var y = GetValueDependingOnStep(point.Y, rect.Top, rect.Bottom);

            return new Point(x, y);
        }

        /// <summary>
        /// Rounds to the nearest StepGrid multiple, counted from 0 rather than from min, with ties
        /// going down. With step 5: 12 has remainder 2 and becomes 10; 13 has remainder 3 and
        /// becomes 15. A result above max drops to the largest multiple not above max (max 22 gives
        /// 20). A result below min becomes min itself, which may be off-grid.
        /// </summary>
        private double GetValueDependingOnStep(double value, double min, double max)
        {
            double targetValue;

            if (m_StepGrid > 0)
            {
                var div = value % m_StepGrid;

                targetValue = div <= m_StepGrid - div ? value - div : value + m_StepGrid - div;

                if (targetValue > max)
                {
                    targetValue = max - max % m_StepGrid;
                }
                else if (targetValue < min)
                {
                    targetValue = min;
                }
            }
            else
            {
                targetValue = Math.Max(min, Math.Min(value, max));
            }
            return targetValue;
        }

        public Point GetPointForCopiedRouter(MapViewNavigator navigator)
        {
            if (navigator == null)
                throw new ParameterException(nameof(navigator), navigator);

            // Uses the last hover position, or the view centre when the pointer is not over the
            // planned area.
            return GetPointForCopiedRouter(navigator, m_OriginPosition);
        }

        public Point GetPointForCopiedRouter(MapViewNavigator navigator, Point? point)
        {
            if (navigator == null)
                throw new ParameterException(nameof(navigator), navigator);

            var rectTarget = navigator.TargetRectangle;
            // With no point given, the centre of the visible target rectangle is converted to
            // origin coordinates.
            var p = point ?? navigator.GetOriginCoords(rectTarget.Location + new Vector(rectTarget.Width / 2, rectTarget.Height / 2));
            return GetPointForCopiedRouter(navigator, p);
        }

        /// <summary>
        /// Snaps the point and, if a router already sits there, searches the grid for a free spot
        /// inside the rectangle. With StepGrid of zero or less, the clamped point is returned even
        /// if occupied.
        /// </summary>
        public Point GetPointForCopiedRouter(MapViewNavigator navigator, Point point)
        {
            if (navigator == null)
                throw new ParameterException(nameof(navigator), navigator);

            var rect = navigator.OriginRectangle;

            point = GetPointDependingOnStep(point, rect);

            Point p;

            // Existing router positions are rounded with MathShape.GetRoundPoint(…, 3) so that
            // they match the rounded candidate in the loop.
            var collection = (from element in m_PlanningElement.MarkersElement.Markers where element is MapViewRouterElement select MathShape.GetRoundPoint(((MapViewRouterElement)element).Position, 3)).ToList();

            if (collection.Contains(point) && m_StepGrid > 0)
            {
                p = point;
                var x_r = point.X;
                var x_l = point.X;
                // First steps diagonally, then along X only, then Y only. When both are blocked at
                // the edges, it restarts from the original row, further right each time and then
                // further left while X stays above 0. For example, with step 1, if (3, 3) is taken
                // and (4, 4) is free, the result is (4, 4).
                while (collection.Contains(MathShape.GetRoundPoint(p, 3)) || p.X >= rect.Right || p.Y >= rect.Bottom)
                {
                    if (p.X + m_StepGrid < rect.Right && p.Y + m_StepGrid < rect.Bottom)
                    {
                        p.X += m_StepGrid;
                        p.Y += m_StepGrid;
                    }
                    else if (p.X + m_StepGrid < rect.Right)
                    {
                        p.X += m_StepGrid;
                    }
                    else if (p.Y + m_StepGrid < rect.Bottom)
                    {
                        p.Y += m_StepGrid;
                    }
                    else if (x_r + m_StepGrid < rect.Right)
                    {
                        x_r += m_StepGrid;
                        p.X = x_r; p.Y = point.Y;
                    }
                    else if (x_l - m_StepGrid > 0)
                    {
                        x_l -= m_StepGrid;
                        p.X = x_l; p.Y = point.Y;
                    }
                    else
                    {
                        // With no free spot found, the snapped point is returned even though it is
                        // occupied.
                        p = point;
                        break;
                    }
                }
                point = p;
            }
            return point;
        }

        private void OnOriginPositionChanged(EventArgs args)
        {
            OriginPositionChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Throws for null arguments; the SelectedRouterElement setter only ever passes the new
        /// non-null element.
        /// </summary>
        private void OnSelectedRouterChanged(MapViewElementEventArgs args)
        {
            if (args == null)
                throw new ParameterException(nameof(args), args);

            SelectedRouterChanged?.Invoke(this, args);
        }
        private void OnRouterMoved(EventArgs args)
        {
            RouterMoved?.Invoke(this, args);
        }
        private void OnOpenContextMenu(EventArgs args)
        {
            OpenContextMenu?.Invoke(this, args);
        }
    }
}
