/*
 * Handles pointer input on the map for survey visualization: it tracks the cursor in drawing
 * coordinates, hit-tests cluster badges and router markers, drags routers inside the drawing with
 * grid snapping on release, and raises events for popups, context menus, selection and moves.
 * GetDragCaptureRequestForMousePosition picks a capture context: a cluster badge hit, a (router,
 * RouterConstructor) tuple, a raw Point, or null. DragBegin, DragContinue and DragEnd then
 * dispatch on that context's type. DoMouseLeftButtonClick consumes the badge press that DragBegin
 * recorded. Selection, popup enabling and the badge press are shared state across these calls, and
 * Invalidated events from the planning element are forwarded through RaiseInvalidatedEvent.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using BaseFramework.Exceptions;
using System.Collections.Generic;
using BaseFramework.Diagnostics;
using LorlaTo.Resources.Cursors;

namespace LorlaTo.Controls.Planning
{
    /// <summary>
    /// The tool that can be used for site survey settings in the map view.
    /// </summary>
    public class MapViewVisualizationTool : MapViewTool, IDisposable
    {
        /// <summary>
        /// Once Dispose sets this, most handlers become no-ops; DragBegin still records the badge
        /// press and DragEnd still releases zoom blocking before checking it.
        /// </summary>
        private bool m_IsDisposed; 
        /// <summary>
        /// Grid step used to snap a dragged router when it is released; zero or a negative value
        /// disables snapping and leaves only clamping to the drawing.
        /// </summary>
        private double m_StepGrid;
        /// <summary>
        /// Cursor position in origin coordinates, or null when the cursor is outside
        /// OriginRectangle, no position was given, or a drag has moved; the context menu needs it
        /// to be non-null.
        /// </summary>
        private Point? m_OriginPosition;
        /// <summary>
        /// Last cursor position in origin coordinates even outside the drawing; it is null only
        /// when no position was supplied.
        /// </summary>
        private Point? m_OriginPositionOutsideMapAllowed;
        /// <summary>
        /// Gates marker and badge hit testing in GetDragCaptureRequestForMousePosition; it is
        /// cleared when a popup is opened on release and set again by DragBegin.
        /// </summary>
        private bool m_IsEnabledOpenPopup;
        /// <summary>
        /// Set by DragBegin when a router is pressed; preferred among overlapping markers, and
        /// moved and committed by DragEnd after a drag.
        /// </summary>
        private MapViewRouterElement m_SelectedRouterElement;
        /// <summary>
        /// Cleared on every capture request, so it reflects only the marker under the latest
        /// position.
        /// </summary>
        private MapViewRouterElement m_HoveredRouterElement;
        /// <summary>
        /// Never null: the constructor falls back to a new element, and its Invalidated event is
        /// forwarded to this tool's invalidation.
        /// </summary>
        private readonly MapViewPlanningElement m_PlanningElement;

        /// <summary>
        /// The cluster badge pressed by the left mouse button; expanded on release without motion.
        /// </summary>
        private MapViewAccessPointClusterBadgeHit m_ClusterBadgePress;

        /// <summary>
        /// Occurs when the origin position has changed.
        /// </summary>
        public event EventHandler OriginPositionChanged;

        /// <summary>
        /// Occur when we need open pop message
        /// </summary>
        public event EventHandler OpenPopup;

        /// <summary>
        /// Occurs when selected router has changed.
        /// </summary>
        public event MapViewElementEventHandler SelectedRouterChanged;

        /// <summary>
        /// Occur when router had moved.
        /// </summary>
        public event EventHandler RouterMoved;

        /// <summary>
        /// Raised on right-button release while the last cursor position was inside the drawing and
        /// no drag is running.
        /// </summary>
        public event EventHandler OpenContextMenu;

        /// <summary>
        /// Gets or sets the selected router.
        /// </summary>
        /// <value>
        /// The selected router.
        /// </value>
        public MapViewRouterElement SelectedRouterElement
        {
            get { return m_SelectedRouterElement; }
            set
            {
                if (value != m_SelectedRouterElement)
                {
                    m_SelectedRouterElement = value;
                }
                // Clearing the selection invalidates even if it was already null; a non-null value
                // does not invalidate, so DragBegin raises the invalidation itself.
                if (value == null)
                {
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets the origin position.
        /// </summary>
        /// <value>
        /// The origin position.
        /// </value>
        public Point? OriginPosition
        {
            get { return m_OriginPosition; }
            private set
            {
                // Nullable comparison treats null equal to null, so repeated out-of-drawing
                // positions raise OriginPositionChanged only once.
                if (m_OriginPosition != value)
                {
                    m_OriginPosition = value;
                    OnOriginPositionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the origin position for out of drawing dimensions 
        ///  @remark Contains the last position
        /// </summary>
        public Point? OriginPositionOutsideMapAllowed
        {
            get { return m_OriginPositionOutsideMapAllowed; }
            private set
            {
                // Unlike OriginPosition, changes here raise no event.
                if (m_OriginPositionOutsideMapAllowed != value)
                {
                    m_OriginPositionOutsideMapAllowed = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [block open popup].
        /// </summary>
        public bool IsEnabledOpenPopup
        {
            get { return m_IsEnabledOpenPopup; }
            set { m_IsEnabledOpenPopup = value; }
        }

        /// <summary>
        /// Gets or sets the step grid.
        /// </summary>
        public double StepGrid
        {
            get { return m_StepGrid; }
            set { m_StepGrid = value; }
        }

        /// <summary>
        /// Gets or sets the hovered router.
        /// </summary>
        public MapViewRouterElement HoveredRouterElement
        {
            get { return m_HoveredRouterElement; }
            set { m_HoveredRouterElement = value; }
        }

        /// <summary>
        /// Gets the shape model
        /// </summary>
        public MapViewPlanningElement PlanningElement
        {
            get { return m_PlanningElement; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MapViewVisualizationTool"/> class.
        /// </summary>
        public MapViewVisualizationTool(MapViewPlanningElement planningElement = null)
        {
            m_IsDisposed = false;
            m_OriginPosition = null;
            // Hit testing of markers and badges starts enabled.
            m_IsEnabledOpenPopup = true;
            m_SelectedRouterElement = null;
            m_HoveredRouterElement = null;
            // With the default step of 1.0, a released router lands on whole coordinate units.
            m_StepGrid = 1.0;

            m_PlanningElement = planningElement ?? new MapViewPlanningElement();

            m_ClusterBadgePress = null;
            // Paired with the unsubscription in Dispose.
            m_PlanningElement.Invalidated += Element_Invalidated;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                if (m_SelectedRouterElement != null)
                {
                    // Clears the drag flag so a router being dragged is not left marked as
                    // dragged.
                    m_SelectedRouterElement.IsDragged = false;
                }

                m_SelectedRouterElement = null;
                m_HoveredRouterElement = null;
                m_ClusterBadgePress = null;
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

            // No disposal check here: selection, hover and badge press are dropped without raising
            // SelectedRouterChanged or an invalidation.
            if (m_SelectedRouterElement != null)
            {
                m_SelectedRouterElement.IsDragged = false;
            }
            m_SelectedRouterElement = null;
            m_HoveredRouterElement = null;
            m_ClusterBadgePress = null;
            // Must mirror the subscription made in Activate, or the handler stays attached to the
            // view.
            control.MouseRightButtonUp -= DoMouseRightButtonUp;
        }

        /// <summary>
        /// Does the mouse right button up event
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="args">Mouse events</param>
        private void DoMouseRightButtonUp(object sender, MouseButtonEventArgs args)
        {
            if (sender is MapView)
            {
                //context menu available only on the drawing area
                if (m_OriginPosition.HasValue && !IsDrag)
                {
                    // OriginPosition is nulled as soon as a drag moves, so a right click after
                    // panning or dragging a router opens no menu.
                    OnOpenContextMenu(EventArgs.Empty);
                }
            }
        }

        /// <inheritdoc />
        public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
        {
            if (navigator == null)
                throw new ParameterException("navigator", navigator);

            DragCaptureRequest result = null;
            if (!m_IsDisposed)
            {
                // Both positions are refreshed before hit testing so listeners see the current
                // cursor even when no capture context is found.
                if (position.HasValue)
                {
                    Rect rect = navigator.OriginRectangle;
                    Point point = navigator.GetOriginCoords(position.Value);
                    // WPF Rect.Contains includes the edges; for rect (0,0,100,100) and point
                    // (120,50), OriginPosition becomes null while the outside value is (120,50).
                    OriginPosition = rect.Contains(point) ? point : (Point?)null;
                    OriginPositionOutsideMapAllowed = point;
                }
                else
                {
                    OriginPosition = null;
                    OriginPositionOutsideMapAllowed = null;
                }
                m_HoveredRouterElement = null;

                // When popups are disabled, hit testing is skipped and the request falls back to
                // an arrow cursor with a null context.
                if (m_IsEnabledOpenPopup && position.HasValue)
                {
                    // Cluster badges take precedence over markers; the hit keeps the raw position,
                    // which DoMouseLeftButtonClick later passes to the zoom.
                    if (PlanningElement.MarkersElement.IsClusterBadge(position.Value))
                    {
                        result = CreateDragCaptureRequest(Cursors.Hand, new MapViewAccessPointClusterBadgeHit(position.Value));
                    }
                    else
                    {
                        List<MapViewRouterElement> markers = PlanningElement.MarkersElement.HitTest(position.Value);
                        Point pointSatMap = navigator.GetOriginCoords(position.Value);
                        MapViewVisualizationElement visualizationElement = m_PlanningElement.VisualizationElement;

                        // Returns null when every hit marker belongs to another floor, which leads
                        // to the next branch.
                        MapViewRouterElement markerElement = ChooseCurrentFloorRouter(markers);
                        if (markerElement != null)
                        {
                            m_HoveredRouterElement = markerElement;
                            RouterConstructor constructor = new RouterConstructor(markerElement.Position);
                            // The constructor starts at the router's position and accumulates drag
                            // offsets; the tuple is what DragBegin, DragContinue and DragEnd
                            // recognise as a router drag.
                            result = CreateDragCaptureRequest(Cursors.Hand, (markerElement, constructor));
                        }
                        else if (0 < markers.Count)
                        {
                            // Only other-floor markers are under the cursor: the selected one is
                            // hovered if present, otherwise the first; the Point context means the
                            // drag pans and a motionless release opens the popup.
                            m_HoveredRouterElement = m_SelectedRouterElement != null && markers.Contains(m_SelectedRouterElement) ? m_SelectedRouterElement : markers[0];
                            result = CreateDragCaptureRequest(Cursors.Hand, position.Value);
                        }
                        else if (visualizationElement == null || visualizationElement.HeatmapRegion.FillContains(pointSatMap))
                        {
                            // Empty area is captured only without a visualization or inside its
                            // heatmap region; the heatmap cursor additionally needs the cursor
                            // inside the drawing.
                            result = CreateDragCaptureRequest(OriginPosition != null && visualizationElement != null ? AppCursors.SurveyHeatmapCursor : Cursors.Arrow, position.Value);
                        }
                    }
                }
                if (result == null)
                {
                    // A null context still pans in DragContinue but neither opens a popup nor
                    // moves anything in DragEnd.
                    result = CreateDragCaptureRequest(Cursors.Arrow, null);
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

            //save when the press occurs
            m_ClusterBadgePress = request.Context as MapViewAccessPointClusterBadgeHit;
            // The badge press is recorded before the disposal check and becomes null for other
            // contexts, so a later click cannot expand a stale badge.
            if (!m_IsDisposed)
            {
                if ((request.Context is ITuple context) && (context.Length == 2))
                {
                    if ((context[0] is MapViewRouterElement routerElement) && (context[1] is RouterConstructor))
                    {
                        // Zooming stays blocked while a router is held; DragEnd releases it.
                        IsBlockingZoom = true;
                        //set selection  
                        SelectedRouterElement = routerElement;
                        // The setter does not invalidate for a non-null router, hence the explicit
                        // event and invalidation here.
                        MapViewElementEventArgs selectTargetArgs = new MapViewElementEventArgs(m_SelectedRouterElement);
                        OnSelectedRouterChanged(selectTargetArgs);
                        RaiseInvalidatedEvent();
                    }
                }
                // Re-enabling here lets hit testing resume on the next capture request after a
                // popup suppressed it.
                m_IsEnabledOpenPopup = true;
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
                // A zero offset is ignored, so a press without motion keeps OriginPosition and
                // does not pan.
                if (!offset.Equals(default(Vector)))
                {

                    // Any movement clears the origin position, raising OriginPositionChanged and
                    // blocking the context menu.
                    OriginPosition = null;

                    // temporarily modify the shape til mouse release       
                    if (request.Context is ITuple context && context.Length == 2)
                    {
                        if (context[0] is MapViewRouterElement routerElement) 
                        {
                            if (context[1] is RouterConstructor constructor) 
                            {
                                Rect cs = navigator.OriginRectangle;

                                // Cleared again in DragEnd, Deactivate or Dispose.
                                routerElement.IsDragged = true;
                                // Screen offsets are divided by the scale; an offset of (20,0) at
                                // scale 2 moves the center 10 units. The unclamped center
                                // accumulates, so the router follows again once the cursor returns
                                // inside.
                                constructor.PointCenter += offset / navigator.Scale;

                                Point point = constructor.PointCenter;

                                // Clamps to the drawing; with cs (0,0,100,50), a center of
                                // (130,-5) places the router at (100,0).
                                point.X = Math.Max(cs.Left, Math.Min(point.X, cs.Right));
                                point.Y = Math.Max(cs.Top, Math.Min(point.Y, cs.Bottom));

                                //keep going inside the coordinates system
                                routerElement.Position = point;
                                RaiseInvalidatedEvent();
                                // Returning skips the pan, so the map stays still under a dragged
                                // router.
                                return;
                            }
                        }
                    }
                    if (request.Context is MapViewAccessPointClusterBadgeHit badgeHit)
                    {
                        // Marks the badge as moved so the following click does not expand it.
                        badgeHit.IsOffset = true;
                    }
                    // Every context other than a router drag pans the view.
                    request.Pan(offset);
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

            // Zoom blocking is released before the disposal check so it cannot stay stuck.
            IsBlockingZoom = false;

            if (!m_IsDisposed)
            {
                // apply modification  
                if ((request.Context is ITuple context) && (context.Length == 2))
                {
                    if (context[0] is MapViewRouterElement routerElement)
                    {
                        if (context[1] is RouterConstructor constructor)
                        {
                            routerElement.IsDragged = false;
                            // A router press without offset counts as a click: the popup opens and
                            // hit testing is suppressed until the next press.
                            if (!constructor.IsOffset)
                            {
                                m_IsEnabledOpenPopup = false;
                                OnOpenPopup(EventArgs.Empty);
                            }
                            else
                            {
                                // m_SelectedRouterElement is the router DragBegin selected from
                                // this same context; it is snapped to the grid and bounds, then
                                // committed.
                                Point outBounds = GetPointDependingOnStep(m_SelectedRouterElement.Position, navigator.OriginRectangle);

                                m_SelectedRouterElement.Position = outBounds;
                                m_SelectedRouterElement.CommitPosition();
                                OnRouterMoved(EventArgs.Empty);
                                RaiseInvalidatedEvent();
                            }
                            // Returning keeps the Point branch below from running for router
                            // contexts.
                            return;
                        }
                    }
                }
                if (request.Context is Point point)
                {
                    // The popup opens only when the release point exactly equals the captured
                    // press point.
                    if (point == position)
                    {
                        m_IsEnabledOpenPopup = false;
                        OnOpenPopup(EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Expands a pressed cluster badge by zooming in,
        /// when it was released without movement.
        /// </summary>
        public override bool DoMouseLeftButtonClick(MapViewNavigator navigator, Point position, bool isDoubleClick)
        {
            if (navigator == null)
                throw new ParameterException("navigator", navigator);

            // The press is read and cleared together, so each badge press can expand at most once,
            // even when a double click is ignored.
            MapViewAccessPointClusterBadgeHit clusterDeleteIconHit = m_ClusterBadgePress;
            m_ClusterBadgePress = null;
            // True only when the badge was pressed, not moved, not double-clicked, and the zoom to
            // split the cluster succeeded.
            return !m_IsDisposed
                && !isDoubleClick
                && clusterDeleteIconHit != null
                && !clusterDeleteIconHit.IsOffset
                && m_PlanningElement.MarkersElement.TryZoomToClusterSplit(navigator, clusterDeleteIconHit.Position);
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
                // Nothing is drawn while OriginRectangle equals default(Rect).
                if (navigator.OriginRectangle != default(Rect))
                {
                    m_PlanningElement.Render(renderer, navigator);
                }
            }
        }

        /// <summary>
        /// Prefer a router on the current floor; markers of other floors are skipped,
        /// and the selected router wins among the remaining ones.
        /// </summary>
        private MapViewRouterElement ChooseCurrentFloorRouter(List<MapViewRouterElement> routers)
        {
            MapViewRouterElement primary = null;
            if (routers != null)
            {
                for (int i = 0; i < routers.Count; i++)
                {
                    MapViewRouterElement element = routers[i];
                    if (IsOtherFloorRouter(element))
                    {
                        continue;
                    }
                    // The first current-floor router becomes primary, but the selected router
                    // replaces it wherever it appears; for [A(other floor), B, C(selected)], the
                    // result is C, and for [B, C] with nothing selected, it is B.
                    if (primary == null || element == m_SelectedRouterElement)
                    {
                        primary = element;
                    }
                }
            }
            return primary;
        }

        private bool IsOtherFloorRouter(MapViewRouterElement routerElement)
        {
            var others = m_PlanningElement.MarkersElement.OtherFloorsMarkers;
            // When there is no other-floors list, no router counts as being on another floor.
            return routerElement != null && others != null && others.Contains(routerElement);
        }

        /// <summary>
        /// Gets the point depending on step.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="rect">The rect.</param>
        /// <returns>The resulting point.</returns>
        private Point GetPointDependingOnStep(Point point, Rect rect)
        {
            // Each axis is snapped and limited independently.
            double x = GetValueDependingOnStep(point.X, rect.Left, rect.Right);
            double y = GetValueDependingOnStep(point.Y, rect.Top, rect.Bottom);
            return new Point(x, y);
        }

        /// <summary>
        /// Gets the final value depending of original value, step and limits.
        /// </summary>
        /// <param name="value">Original value.</param>
        /// <param name="min">Min possible value.</param>
        /// <param name="max">Max possible value.</param>
        /// <returns>The resulting value.</returns>
        private double GetValueDependingOnStep(double value, double min, double max)
        {
            double result;
            if (m_StepGrid > 0)
            {
                // With step 1.0, a value of 3.4 gives corrector 0.4 and snaps down to 3.0, while
                // 3.6 gives corrector 0.6 and snaps up to 4.0; a corrector of exactly half a step
                // rounds down.
                double corrector = value % m_StepGrid;
                result = (corrector <= m_StepGrid - corrector) ? value - corrector : value + m_StepGrid - corrector;

                // Overshooting max falls back to the last step multiple at or below it (max 10.5,
                // step 1 gives 10); undershooting min returns min itself, unsnapped.
                if (result > max)
                    result = max - (max % m_StepGrid);
                else if (result < min)
                    result = min;
            }
            else
            {
                // Without a grid, the value is only clamped into [min, max].
                result = Math.Max(min, Math.Min(value, max));
            }
            return result;
        }

        /// <summary>
        /// Called when [element changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Element_Invalidated(object sender, EventArgs args)
        {
            // Re-raises the planning element's invalidation as this tool's own.
            RaiseInvalidatedEvent();
        }

        private void OnOriginPositionChanged(EventArgs args)
        {
            OriginPositionChanged?.Invoke(this, args);
        }

        private void OnOpenPopup(EventArgs args)
        {
            OpenPopup?.Invoke(this, args);
        }

        private void OnSelectedRouterChanged(MapViewElementEventArgs args)
        {
            // A null argument throws instead of raising the event.
            if (args == null)
                throw new ParameterException("args", args);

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
