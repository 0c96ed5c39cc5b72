/*
 * A map tool that draws walls, visualization elements, router markers and an optional
 * triangulation overlay, and lets the user drag router markers or pan the map. It mirrors a shared
 * element collection: its Added and Removed handlers keep the markers element's router list in
 * step with the collection and subscribe to visualization elements, so their invalidations become
 * a redraw of the tool. Pointer handling starts in GetDragCaptureRequestForMousePosition, which
 * picks a drag context: a router paired with a RouterConstructor, a screen point, or null.
 * DragBegin, DragContinue and DragEnd then act on that context: they select, move and snap a
 * router, pan the map, or open a popup. Once disposed, the guarded properties throw
 * ObjectDisposedException and the drag and render methods do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Core.Exceptions;
using LorlaTo.Common;
using LorlaTo.Resources.Cursors;

namespace LorlaTo.Views.Controls;

public class MapViewVisualizationTool : MapViewTool, IDisposable
{
    private bool m_IsDisposed;
    /// <summary>
    /// Shared element collection, either passed in or created here; the tool subscribes to its
    /// Added and Removed events and, on Dispose, removes its router and visualization elements from
    /// it.
    /// </summary>
    private readonly MapViewPredictiveElementCollection m_Elements;
    private MapViewTriangulationElement m_TriangulationElement;
    /// <summary>
    /// Grid spacing in origin coordinates used to snap a dropped router; zero or negative turns
    /// snapping off and leaves only clamping to the origin rectangle.
    /// </summary>
    private double m_StepGrid;
    /// <summary>
    /// Pointer position in origin coordinates from the last hit-test, or null when there was no
    /// position or it fell outside the origin rectangle; a non-null value is what lets a
    /// right-click open the context menu.
    /// </summary>
    private Point? m_OriginPosition;
    private bool m_IsWallsVisible;
    /// <summary>
    /// Cleared whenever a popup is raised, which stops marker and heatmap hit-testing from
    /// producing drag contexts until DragBegin sets it again.
    /// </summary>
    private bool m_IsEnabledOpenPopup;

    private readonly MapViewMarkersElement m_MarkersElement;
    private MapViewRouterElement m_SelectedRouterElement;
    private MapViewRouterElement m_HoveredRouterElement;

    public event EventHandler OriginPositionChanged;
    public event EventHandler OpenPopup;
    public event MapViewElementEventHandler SelectedRouterChanged;
    public event EventHandler MoveRouterCompleted;
    public event EventHandler OpenContextMenu;

    public MapViewPredictiveElementCollection Elements
    {
        get
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            else
            {
                return m_Elements;
            }
        }
    }

    public MapViewTriangulationElement TriangulationElement
    {
        get => m_TriangulationElement;
        set => m_TriangulationElement = value;
    }

    public MapViewMarkersElement MarkersElement
    {
        get
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            else
            {
                return m_MarkersElement;
            }
        }
    }

    public MapViewRouterElement SelectedRouterElement
    {
        get
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            else
            {
                return m_SelectedRouterElement;
            }
        }
        set
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            // Assigning a router raises neither SelectedRouterChanged nor an invalidation;
            // DragBegin raises both itself, and only clearing to null repaints here.
            if (value != m_SelectedRouterElement)
            {
                m_SelectedRouterElement = value;
            }

            if (value is null)
            {
                RaiseInvalidatedEvent();
            }
        }
    }

    public Point? OriginPosition
    {
        get
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            else
            {
                return m_OriginPosition;
            }
        }
        private set
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            if (m_OriginPosition != value)
            {
                m_OriginPosition = value;
                OnOriginPositionChanged(EventArgs.Empty);
            }
        }
    }

    public bool IsWallsVisible
    {
        get
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            else
            {
                return m_IsWallsVisible;
            }
        }
        set
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            if (m_IsWallsVisible != value)
            {
                m_IsWallsVisible = value;
                RaiseInvalidatedEvent();
            }
        }
    }

    public bool IsEnabledOpenPopup
    {
        get
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            else
            {
                return m_IsEnabledOpenPopup;
            }
        }
        set
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            m_IsEnabledOpenPopup = value;
        }
    }

    public double StepGrid
    {
        get
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            else
            {
                return m_StepGrid;
            }
        }
        set
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }

            m_StepGrid = value;
        }
    }

    /// <summary>
    /// True while the selected router's live center differs from its committed end point; with no
    /// selection both sides are null, so it is false.
    /// </summary>
    public bool IsDrag =>
        m_SelectedRouterElement?.PointCenterCur != m_SelectedRouterElement?.PointCenterEnd;

    public MapViewRouterElement HoveredRouterElement
    {
        get => m_HoveredRouterElement;
        set => m_HoveredRouterElement = value;
    }

    public MapViewVisualizationTool(MapViewPredictiveElementCollection elements = null)
    {
        m_IsDisposed = false;
        m_OriginPosition = null;

        m_Elements = elements ?? new MapViewPredictiveElementCollection();
        m_TriangulationElement = null;

        m_IsWallsVisible = true;
        m_IsEnabledOpenPopup = true;

        // Seeds the markers with the routers already in the collection; routers added later arrive
        // through Elements_Added, whose Contains check keeps these from being added twice.
        m_MarkersElement = new MapViewMarkersElement(m_Elements.Where(o => o is MapViewRouterElement).ToList());
        m_SelectedRouterElement = null;
        m_HoveredRouterElement = null;
        m_StepGrid = 1.0d;

        // Subscribed only after seeding, so the initial routers are not handled a second time.
        m_Elements.Added += Elements_Added;
        m_Elements.Removed += Elements_Removed;
        m_MarkersElement.Invalidated += Element_Invalidated;
    }

    public void Dispose()
    {
        if (!m_IsDisposed)
        {
            // Handlers are detached before the removals below, so those removals do not call back
            // into Elements_Removed on this tool.
            m_Elements.Added -= Elements_Added;
            m_Elements.Removed -= Elements_Removed;
            m_MarkersElement.Invalidated -= Element_Invalidated;

            m_MarkersElement.Dispose();

            m_SelectedRouterElement = null;
            m_HoveredRouterElement = null;

            foreach (var element in m_Elements.Reverse())
            {
                if (element is MapViewRouterElement or MapViewVisualizationElement)
                {
                    element.Invalidated -= Element_Invalidated;
                    m_Elements.Remove(element);
                }
            }
            m_IsDisposed = true;
        }
    }

    public override void Activate(MapView control)
    {
        if (control is null)
        {
            throw new ParameterException("control", control);
        }

        // Only the right-button release is hooked here; Deactivate must detach the same handler.
        control.MouseRightButtonUp += DoMouseRightButtonUp;
    }

    public override void Deactivate(MapView control)
    {
        if (control is null)
        {
            throw new ParameterException("control", control);
        }

        // Fields are cleared directly rather than through the setter, so deactivation raises no
        // invalidation.
        m_SelectedRouterElement = null;
        m_HoveredRouterElement = null;
        control.MouseRightButtonUp -= DoMouseRightButtonUp;
    }

    private void DoMouseRightButtonUp(object sender, MouseButtonEventArgs args)
    {
        // The menu opens only if the last hit-test left the pointer inside the origin rectangle.
        if (sender is MapView && m_OriginPosition is not null)
        {
            OnOpenContextMenu(EventArgs.Empty);
        }
    }

    public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
    {
        if (navigator is null)
        {
            throw new ParameterException("navigator", navigator);
        }

        DragCaptureRequest request = null;

        if (!m_IsDisposed)
        {
            // Only the first visualization element is used; its heatmap region limits where a
            // click or pan context can start.
            var originElement = m_Elements.OfType<MapViewVisualizationElement>().FirstOrDefault();
            // Goes through the property setter, so OriginPositionChanged fires whenever the point
            // moves or enters or leaves the origin rectangle.
            OriginPosition = position is null ? null : navigator.OriginRectangle.Contains(navigator.GetOriginCoords(position.Value)) ? navigator.GetOriginCoords(position.Value) : null;
            m_HoveredRouterElement = null;

            if (m_IsEnabledOpenPopup && position.HasValue)
            {
                List<MapViewRouterElement> elements = MarkersElement.HitTest(position.Value);
                var point = navigator.GetOriginCoords(position.Value);
                // The first marker hit becomes the drag target, but if the selected router is
                // among the hits it is the one reported as hovered.
                var element = elements?.Count > 0 ? elements.FirstOrDefault() : null;
                if (element is not null)
                {
                    // The constructor starts at the router's current center and accumulates drag
                    // offsets from there in DragContinue.
                    var ctlConstructor = new RouterConstructor(element.PointCenterCur);
                    request = CreateDragCaptureRequest(AppCursors.SurveyHeatmapCursor, (element, ctlConstructor));
                    m_HoveredRouterElement = m_SelectedRouterElement is not null && elements.Contains(m_SelectedRouterElement) ? m_SelectedRouterElement : element;
                }
                else if (originElement is null || originElement.HeatmapRegion.FillContains(point))
                {
                    request = CreateDragCaptureRequest(OriginPosition.HasValue && originElement is not null ? AppCursors.SurveyHeatmapCursor : Cursors.Arrow, (position.Value));
                }
            }

            // A null context still yields a request, which DragContinue treats as a pan and
            // DragEnd ignores; a disposed tool returns null instead.
            if (request is null)
            {
                request = CreateDragCaptureRequest(Cursors.Arrow, null);
            }
        }
        return request;
    }

    protected override void DragBegin(DragCaptureRequest request, MapViewNavigator navigator, System.Windows.Point position)
    {
        if (request is null)
        {
            throw new ParameterException("request", request);
        }

        if (navigator is null)
        {
            throw new ParameterException("navigator", navigator);
        }

        if (!m_IsDisposed)
        {
            // Matches the tuple context built in GetDragCaptureRequestForMousePosition when a
            // marker was under the pointer.
            if (request.Context is (MapViewRouterElement routerElement, RouterConstructor))
            {
                SelectedRouterElement = routerElement;
                var args = new MapViewElementEventArgs(m_SelectedRouterElement);
                OnSelectedRouterChanged(args);
                RaiseInvalidatedEvent();
            }

            // Re-enables hit-testing that an earlier popup turned off.
            m_IsEnabledOpenPopup = true;
        }
    }

    protected override void DragContinue(DragCaptureRequest request, MapViewNavigator navigator, System.Windows.Vector offset)
    {
        if (request is null)
        {
            throw new ParameterException("request", request);
        }

        if (navigator is null)
        {
            throw new ParameterException("navigator", navigator);
        }

        if (!m_IsDisposed)
        {
            // A zero offset would move nothing, so it is skipped before any router update or pan.
            if (!offset.Equals(default))
            {
                if (request.Context is (MapViewRouterElement routerElement, RouterConstructor routerConctructor))
                {
                    var rect = navigator.OriginRectangle;

                    // Screen offsets are divided by the scale to get origin units: a 20 pixel drag
                    // at Scale 2 moves the accumulated center by 10.
                    routerConctructor.PointCenter += offset / navigator.Scale;
                    var newPoint = routerConctructor.PointCenter;

                    // Only the displayed center is clamped, while the constructor keeps the
                    // unclamped sum; for a rectangle from 0 to 100, an X of 112 is shown at 100.
                    newPoint.X = Math.Max(rect.Left, Math.Min(newPoint.X, rect.Right));
                    newPoint.Y = Math.Max(rect.Top, Math.Min(newPoint.Y, rect.Bottom));

                    routerElement.PointCenterCur = newPoint;
                    RaiseInvalidatedEvent();
                }
                else
                {
                    // Any context other than a router drag, whether a point or null, pans the map.
                    navigator.Move(offset);
                }
            }
        }
    }

    protected override void DragEnd(DragCaptureRequest request, MapViewNavigator navigator, Point position)
    {
        if (request is null)
        {
            throw new ParameterException("request", request);
        }

        if (navigator is null)
        {
            throw new ParameterException("navigator", navigator);
        }

        if (!m_IsDisposed)
        {
            if (request.Context is (MapViewRouterElement, RouterConstructor routerConstructor))
            {
                // When the constructor reports no offset, the gesture counts as a click on the
                // marker and opens the popup instead of moving it.
                if (!routerConstructor.IsOffset)
                {
                    m_IsEnabledOpenPopup = false;
                    OnOpenPopup(EventArgs.Empty);
                }
                else if (m_SelectedRouterElement is not null && m_SelectedRouterElement.PointCenterCur != m_SelectedRouterElement.PointCenterEnd)
                {
                    var point = GetPointDependingOnStep(m_SelectedRouterElement.PointCenterCur, navigator.OriginRectangle);
                    m_SelectedRouterElement.PointCenterCur = point;
                    m_SelectedRouterElement.PointCenterEnd = point;
                    OnMoveRouterCompleted(EventArgs.Empty);
                    RaiseInvalidatedEvent();
                }
            }
            else if (request.Context is Point pt && pt == position)
            {
                m_IsEnabledOpenPopup = false;
                OnOpenPopup(EventArgs.Empty);
            }
        }
    }

    public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
    {
        if (renderer is null)
        {
            throw new ParameterException("renderer", renderer);
        }

        if (navigator is null)
        {
            throw new ParameterException("navigator", navigator);
        }

        if (!m_IsDisposed)
        {
            // A default origin rectangle means there is no map extent yet, so nothing is drawn.
            if (navigator.OriginRectangle != default)
            {
                // Draw order sets layering: walls, then visualizations, then markers, then
                // triangulation on top.
                if (m_IsWallsVisible)
                {
                    foreach (var element in m_Elements.Where(el => el is MapViewWallElement))
                    {
                        (element as MapViewWallElement).Render(renderer, navigator);
                    }
                }

                foreach (var element in m_Elements.Where(el => el is MapViewVisualizationElement))
                {
                    (element as MapViewVisualizationElement).Render(renderer, navigator);
                }

                m_MarkersElement.Render(renderer, navigator);
                m_TriangulationElement?.Render(renderer, navigator);
            }
        }
    }

    public void RemoveVisualizationFromCollection()
    {
        if (m_IsDisposed)
        {
            throw new ObjectDisposedException("Object was disposed.");
        }

        // Walks backwards so removing an entry does not shift the indices still to be visited.
        for (int i = m_Elements.Count - 1; i >= 0; i--)
        {
            if (m_Elements[i] is MapViewVisualizationElement)
            {
                m_Elements.Remove(m_Elements[i]);
            }
        }
    }

    /// <summary>
    /// Snaps each axis on its own against the matching bounds of the rectangle.
    /// </summary>
    private Point GetPointDependingOnStep(Point point, Rect rect)
    {
        var x = GetValueDependingOnStep(point.X, rect.Left, rect.Right);
        var y = GetValueDependingOnStep(point.Y, rect.Top, rect.Bottom);

        return new Point(x, y);
    }

    /// <summary>
    /// Rounds to the nearest multiple of the step, with ties going down, then limits the result.
    /// For step 2 and value 7.3 the remainder is 1.3 and 1.3 &lt;= 0.7 is false, so the result is
    /// 8. With max 7.5 this becomes 7.5 - 1.5 = 6, the last multiple under max. A result below min
    /// is set to min itself, which need not lie on the grid.
    /// </summary>
    private double GetValueDependingOnStep(double value, double min, double max)
    {
        double result;
        if (m_StepGrid > 0)
        {
            var remainder = value % m_StepGrid;
            result = remainder <= m_StepGrid - remainder ? value - remainder : value + m_StepGrid - remainder;

            if (result > max)
            {
                result = max - max % m_StepGrid;
            }
            else if (result < min)
            {
                result = min;
            }
        }
        else
        {
            // With no usable step the value is only clamped between min and max.
            result = Math.Max(min, Math.Min(value, max));
        }

        return result;
    }

    private void Elements_Removed(object sender, MapViewElementCollectionEventArgs args)
    {
        // Batches holding only other element types, such as walls, cause no work and no repaint.
        if (args.Elements.Any(o => o is MapViewRouterElement or MapViewVisualizationElement))
        {
            foreach (var element in args.Elements)
            {
                if (element is MapViewVisualizationElement)
                {
                    element.Invalidated -= Element_Invalidated;
                }

                if (element is MapViewRouterElement routerElement && m_MarkersElement.Markers.Contains(routerElement))
                {
                    // Drops the removed router from the markers so it is no longer drawn or
                    // hit-tested.
                    m_MarkersElement.Markers.Remove(routerElement);
                }
            }

            // Raised once per batch rather than once per element.
            RaiseInvalidatedEvent();
        }
    }

    private void Elements_Added(object sender, MapViewElementCollectionEventArgs args)
    {
        if (args.Elements.Any(o => o is MapViewRouterElement or MapViewVisualizationElement))
        {
            foreach (var element in args.Elements)
            {
                if (element is MapViewVisualizationElement)
                {
                    element.Invalidated += Element_Invalidated;
                }

                // The Contains check keeps routers seeded by the constructor from being added
                // twice.
                if (element is MapViewRouterElement routerElement && !m_MarkersElement.Markers.Contains(routerElement))
                {
                    m_MarkersElement.Markers.Add(routerElement);
                }
            }

            RaiseInvalidatedEvent();
        }
    }

    private void Element_Invalidated(object sender, EventArgs args)
    {
        // Only visualization elements and the markers element are forwarded as tool invalidations;
        // other senders are ignored.
        if (sender is MapViewVisualizationElement or MapViewMarkersElement)
        {
            RaiseInvalidatedEvent();
        }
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
        if (args is null)
        {
            // DragBegin always passes arguments built from the selected router, so a null here
            // means an invalid call.
            throw new ParameterException("args", args);
        }

        SelectedRouterChanged?.Invoke(this, args);
    }

    private void OnMoveRouterCompleted(EventArgs args)
    {
        MoveRouterCompleted?.Invoke(this, args);
    }

    private void OnOpenContextMenu(EventArgs args)
    {
        OpenContextMenu?.Invoke(this, args);
    }
}
