/*
 * Implements a map-view tool for placing, selecting and moving router markers on a map, and for
 * drawing them with their name labels and optional wall elements. It shares one element collection
 * with its owner and subscribes to each router element's Invalidated event, so any change
 * re-raises the tool's own invalidation. Mouse input goes through
 * GetDragCaptureRequestForMousePosition, then DragBegin, DragContinue and DragEnd. The request
 * context tells the drag methods what is being dragged: a bare RouterConstructor means an empty
 * spot, and a (router, RouterConstructor) tuple means an existing router. A router is "moving"
 * while its PointCenterCur differs from PointCenterEnd; snapping to the StepGrid sets both back to
 * equal.
 */
using LorlaTo.Core;
using LorlaTo.Core.Predictive;
using LorlaTo.Resources.Cursors;
using BaseFramework.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace LorlaTo.Views.Controls
{
  /// <summary>
  /// Holds the selection, hover and creation-mode state shared by the input handlers, Render and
  /// the copy-placement helpers; most public members throw ObjectDisposedException after Dispose.
  /// </summary>
  public class MapViewRouterTool : MapViewTool, IDisposable
  {
    private bool m_IsDisposed;
    private readonly MapViewPredictiveElementCollection m_Elements;
    private MapViewRouterElement m_SelectedRouterElement;
    private MapViewRouterElement m_HoveredRouterElement;
    private bool m_IsRouterCreation;
    private double m_StepGrid;
    private bool m_IsWallsVisible;

    /// <summary>
    /// Pointer position in origin coordinates, recorded on each hit test; it is null when the
    /// pointer is outside the origin rectangle or no position was given.
    /// </summary>
    private Point? m_OriginPosition;

    /// <exception cref="ObjectDisposedException" accessor="get">Object was disposed.</exception>
    public MapViewPredictiveElementCollection Elements
    {
      get
      {
        if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
        return m_Elements;
      }
    }

    /// <summary>
    /// Raised by the SelectedRouterElement setter when the selection changes to a non-null router.
    /// </summary>
    public event MapViewElementEventHandler SelectedRouterChanged;
    /// <summary>
    /// Raised at the end of a move when the selected router is not in Elements.
    /// </summary>
    public event MapViewElementEventHandler CopiedRouter;
    public event EventHandler OpenContextMenu;

    /// <exception cref="ObjectDisposedException" accessor="get">Object was disposed.</exception>
    /// <exception cref="ObjectDisposedException" accessor="set">Object was disposed.</exception>
    public MapViewRouterElement SelectedRouterElement
    {
      get
      {
        if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
        return m_SelectedRouterElement;
      }
      set
      {
        if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
        // Clearing the selection to null raises no SelectedRouterChanged; only a change to a
        // non-null router is reported.
        if (value != m_SelectedRouterElement)
        {
          m_SelectedRouterElement = value;
          if (value != null)
          {
            var eventArgs = new MapViewElementEventArgs(m_SelectedRouterElement);
            OnSelectedRouterChanged(eventArgs);
          }
        }
        // Invalidation is raised on every set, even when the value is unchanged, so the view
        // always redraws.
        RaiseInvalidatedEvent();
      }
    }

    public MapViewRouterElement HoveredRouterElement
    {
      get { return m_HoveredRouterElement; }
      set { m_HoveredRouterElement = value; }
    }

    public Point? OriginPosition
    {
      get { return m_OriginPosition; }
    }
    
    /// <exception cref="ObjectDisposedException" accessor="get">Object was disposed.</exception>
    /// <exception cref="ObjectDisposedException" accessor="set">Object was disposed.</exception>
    public bool IsRouterCreation
    {
      get
      {
        if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
        return m_IsRouterCreation;
      }
      set
      {
        if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
        m_IsRouterCreation = value;
      }
    }

    /// <exception cref="ObjectDisposedException" accessor="get">Object was disposed.</exception>
    /// <exception cref="ObjectDisposedException" accessor="set">Object was disposed.</exception>
    public double StepGrid
    {
      get
      {
        if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
        return m_StepGrid;
      }
      set
      {
        if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");
        m_StepGrid = value;
      }
    }

    public bool IsDrag
    {
      get
      {
        // True only while the selected router's current and committed centres differ; with no
        // selection both sides are null, so it is false.
        return ((m_SelectedRouterElement?.PointCenterCur) !=  (m_SelectedRouterElement?.PointCenterEnd));
      }
    }

    public MapViewRouterTool(MapViewPredictiveElementCollection elements = null)
    {
      m_IsDisposed = false;
      // The given collection may be shared with other owners; a new empty one is made only when
      // none is passed.
      m_Elements = elements ?? new MapViewPredictiveElementCollection();
      // Routers already in the collection are hooked here; routers added later are hooked by
      // Elements_Added.
      foreach (var element in m_Elements.OfType<MapViewRouterElement>())
      {
        element.Invalidated += Element_Invalidated;
      }
      m_Elements.Added += Elements_Added;
      m_Elements.Removed += Elements_Removed;
      m_SelectedRouterElement = null;
      m_HoveredRouterElement = null;
      m_IsRouterCreation = true;
      m_StepGrid = 1;
      m_IsWallsVisible = true;
    }

    public void Dispose()
    {
      if (!m_IsDisposed)
      {
        // Unhooking Added and Removed first means the removals below do not run Elements_Removed
        // against a half-disposed tool.
        m_Elements.Added -= Elements_Added;
        m_Elements.Removed -= Elements_Removed;
        // Walks the elements in reverse order while removing from the same collection; only router
        // elements are disposed and removed, so walls and other elements stay.
        foreach (var element in m_Elements.Reverse())
        {
          var routerElement = element as MapViewRouterElement;
          if (routerElement != null)
          {
            element.Invalidated -= Element_Invalidated;
            routerElement.Dispose();
            m_Elements.Remove(element);
            continue;
          }
        }
        m_SelectedRouterElement = null;
        m_HoveredRouterElement = null;
        m_IsDisposed = true;
      }
    }

    private void Elements_Removed(object sender, MapViewElementCollectionEventArgs args)
    {
      // Any router leaving the collection clears both selection and hover, even when the removed
      // router was neither, so no stale reference survives.
      if (args.Elements.Any(e => e is MapViewRouterElement))
      {
        m_SelectedRouterElement = null;
        m_HoveredRouterElement = null;
        foreach (var element in args.Elements)
        {
          if (element is MapViewRouterElement)
            element.Invalidated -= Element_Invalidated;
        }
        RaiseInvalidatedEvent();
      }
    }

    private void Elements_Added(object sender, MapViewElementCollectionEventArgs args)
    {
      if (args.Elements.Any(e => e is MapViewRouterElement))
      {
        foreach (var element in args.Elements)
        {
          if (element is MapViewRouterElement)
            element.Invalidated += Element_Invalidated;
        }
        RaiseInvalidatedEvent();
      }
    }

    /// <summary>
    /// Forwards a router's own invalidation as the tool's invalidation; other senders are ignored.
    /// </summary>
    private void Element_Invalidated(object sender, EventArgs args)
    {
      if (sender is MapViewRouterElement)
      {
        RaiseInvalidatedEvent();
      }
    }
    
    public override void Activate(MapView control)
    {
      if (control == null) throw new ParameterException("control", control);
      // Right-button release is the only control event the tool hooks; Deactivate must be called
      // with the same control to unhook it.
      control.MouseRightButtonUp += DoMouseRightButtonUp;
    }

    public override void Deactivate(MapView control)
    {
      if (control == null) throw new ParameterException("control", control);
      // Selection and hover are dropped without raising SelectedRouterChanged.
      m_SelectedRouterElement = null;
      m_HoveredRouterElement = null;
      control.MouseRightButtonUp -= DoMouseRightButtonUp;
    }

    private void DoMouseRightButtonUp(object sender, MouseButtonEventArgs args)
    {
      if (sender is MapView && m_OriginPosition.HasValue)
      {
        // The context menu opens only when the pointer was last over the origin area and no router
        // is mid-move; opening it also leaves creation mode.
        if (m_SelectedRouterElement == null || (m_SelectedRouterElement.PointCenterCur == m_SelectedRouterElement.PointCenterEnd))
        {
          m_IsRouterCreation = false;
          OnOpenContextMenu(EventArgs.Empty);          
        }
      }
    }
    
    public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
    {
      if (navigator == null) throw new ParameterException("navigator", navigator);
      DragCaptureRequest dragCaptureRequest = null;
      if (!m_IsDisposed)
      {
        Point originPoint;
        if (position.HasValue)
        {
          // The origin position is refreshed on every hit test, so later right clicks and copy
          // placement use the latest pointer spot inside the map.
          var xO = navigator.OriginRectangle;
          originPoint = navigator.GetOriginCoords(position.Value);
          m_OriginPosition = xO.Contains(originPoint) ? originPoint : new Point?();
        }
        else
        {
          m_OriginPosition = new Point?();
        }

        if (position.HasValue)
        {
          MapViewRouterElement hoveredRouter = null;

          var bPos = position.Value;
          originPoint = navigator.GetOriginCoords(bPos);
          // Router hit testing uses the raw position, not origin coordinates; the first router in
          // collection order that contains it wins.
          foreach (var element in m_Elements)
          {
            var routerElement = element as MapViewRouterElement;
            if (routerElement != null && routerElement.Contains(bPos))
            {
              hoveredRouter = routerElement;
              // The constructor starts at the router's current centre, so drag offsets accumulate
              // from where the router is drawn.
              RouterConstructor context1 = new RouterConstructor(hoveredRouter.PointCenterCur);
              dragCaptureRequest = CreateDragCaptureRequest(Cursors.Hand, (hoveredRouter, context1));        
              break;
            }
          }

          // An empty spot gives a creation drag only in creation mode and only inside the origin
          // rectangle; outside it the arrow cursor with a null context is used.
          if (dragCaptureRequest == null && hoveredRouter == null && m_IsRouterCreation)
          {
            var xO = navigator.OriginRectangle;
            if (xO.Contains(originPoint))
            {
              RouterConstructor context1 = new RouterConstructor(originPoint);
              dragCaptureRequest = CreateDragCaptureRequest(AppCursors.PlanningRouterCursor, context1);
            }
          }
          // Hover is set to null when no router was hit, so leaving a router clears it.
          m_HoveredRouterElement = hoveredRouter;
        }

        // A live tool never returns null for a real request: the arrow-cursor fallback has a null
        // context, which the drag methods ignore. A disposed tool returns null.
        if (dragCaptureRequest == null) {
            dragCaptureRequest = CreateDragCaptureRequest(Cursors.Arrow, null);
        }
      }
      return dragCaptureRequest;
    }

    /// <exception cref="ParameterException">key is not valued from Key enum.</exception>
    /// <exception cref="ParameterException">navigator is null.</exception>
    public override bool DoKeyDown(MapViewNavigator navigator, Key key, ModifierKeys modifiers)
    {
      if (navigator == null) throw new ParameterException("navigator", navigator);
      if (!Enum.IsDefined(typeof(Key), key)) throw new ParameterException("key", key);
      bool isHandled = false;
      if (!m_IsDisposed)
      {
        // Arrow keys are handled only with a selected router; other keys return false so the view
        // can handle them.
        if ((key == Key.Up || key == Key.Down || key == Key.Left || key == Key.Right) && m_SelectedRouterElement != null)
        {
          Vector offset; 
          switch (key)
          {
            case Key.Down:
              offset = new Vector(0, m_StepGrid);
              break;
            case Key.Left:
              offset = new Vector(-m_StepGrid, 0);
              break;
            case Key.Right:
              offset = new Vector(m_StepGrid, 0);
              break;
            case Key.Up:
              offset = new Vector(0, -m_StepGrid);
              break;
            default:
              offset = new Vector(0, 0);
              break;
          }
          // Moves one grid step and snaps, clamped to the origin rectangle. With StepGrid 10 and
          // centre (20,40), Right gives (30,40); at the right edge the clamp leaves the point
          // where it is.
          var pointMove = GetPointDependingOnStep(m_SelectedRouterElement.PointCenterCur + offset, navigator.OriginRectangle);
          // Both centres are set to the same point, so a keyboard move never leaves the router in
          // the moving state.
          if (pointMove != m_SelectedRouterElement.PointCenterEnd)
          {
            m_SelectedRouterElement.PointCenterCur = pointMove;
            m_SelectedRouterElement.PointCenterEnd = pointMove;
            RaiseInvalidatedEvent();
          }
          // The key counts as handled even when snapping or clamping left the router in place.
          isHandled = true;
        }
      }
      return isHandled;
    }

    /// <exception cref="ParameterException">request is null.</exception>
    /// <exception cref="ParameterException">navigator is null.</exception>
    protected override void DragBegin(DragCaptureRequest request, MapViewNavigator navigator, Point position)
    {
      if (request == null) throw new ParameterException("request", request);
      if (navigator == null) throw new ParameterException("navigator", navigator);
      if (!m_IsDisposed)
      {
        // A bare RouterConstructor context needs no setup here; only the tuple form selects the
        // router being grabbed.
        var context1 = request.Context as RouterConstructor;
        if (context1 == null)
        {
          var tuple = request.Context as ITuple;
          if (tuple != null && tuple.Length == 2)
          {
            var router = tuple[0] as MapViewRouterElement;
            if (router != null)
            {
              context1 = tuple[1] as RouterConstructor;
              if (context1 != null)
              {
                // Going through the property raises SelectedRouterChanged only for a different
                // router.
                if (m_SelectedRouterElement != router)
                {
                  SelectedRouterElement = router;
                }
                RaiseInvalidatedEvent();
              }
            }
          }
        }
        // Every drag start turns creation mode back on, which DragContinue needs before it applies
        // any offset.
        m_IsRouterCreation = true;
      }
    }

    /// <exception cref="ParameterException">request is null.</exception>
    /// <exception cref="ParameterException">navigator is null.</exception>
    protected override void DragContinue(DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
    {
      if (request == null) throw new ParameterException("request", request);
      if (navigator == null) throw new ParameterException("navigator", navigator);
      if (!m_IsDisposed)
      {
        var navigatorRect = navigator.OriginRectangle;
        // After DragEnd or a right click has cleared creation mode, later drag moves do nothing
        // until the next DragBegin.
        if (m_IsRouterCreation)
        {
          // A zero offset is skipped, so no pan and no invalidation happen for an empty move.
          if (!(offset.Equals(default(Vector))))
          {
            var routerCons = request.Context as RouterConstructor;
            if (routerCons != null)
            {
              // Dragging empty space pans the map. The constructor's point tracks the same offset
              // converted to origin units by dividing by Scale, for example a 20-pixel drag at
              // scale 2 adds 10.
              navigator.Move(offset);

              routerCons.PointCenter += offset / navigator.Scale;
            }
            else
            {
              var tuple = request.Context as ITuple;
              if (tuple != null && tuple.Length == 2 && tuple[0] is MapViewRouterElement)
              {
                var context2 = tuple[1] as RouterConstructor;
                if (context2 != null)
                {
                  // The accumulated offset is kept unclamped in the constructor, while the drawn
                  // point below is clamped. Dragging past an edge and back therefore needs the
                  // same distance to return.
                  context2.PointCenter += offset / navigator.Scale;
                  var point = context2.PointCenter;
                  // Clamps the point to the origin rectangle on each axis so a router cannot be
                  // dragged off the map.
                  point.X = Math.Max(navigatorRect.Left, Math.Min(point.X, navigatorRect.Right));
                  point.Y = Math.Max(navigatorRect.Top, Math.Min(point.Y, navigatorRect.Bottom));
                  if (m_SelectedRouterElement != null)
                    m_SelectedRouterElement.PointCenterCur = point;
                  RaiseInvalidatedEvent();
                  return;
                }
              }
              // A tuple context without a usable constructor falls back to panning.
              navigator.Move(offset);
            }
          }
        }
      }
    }

    /// <exception cref="ParameterException">request is null.</exception>
    /// <exception cref="ParameterException">navigator is null.</exception>
    protected override void DragEnd(DragCaptureRequest request, MapViewNavigator navigator, Point position)
    {
      if (request == null) throw new ParameterException("request", request);
      if (navigator == null) throw new ParameterException("navigator", navigator);
      if (!m_IsDisposed)
      {
        var context2 = request.Context as RouterConstructor;
        // A creation drag ending with IsOffset false opens the context menu at the clicked spot
        // and leaves creation mode.
        if (context2 != null && context2.IsOffset == false)
        {
          OnOpenContextMenu(EventArgs.Empty);
          m_IsRouterCreation = false;
          RaiseInvalidatedEvent();
          return;
        }

        var tuple = request.Context as ITuple;
        if (tuple != null && tuple.Length == 2 && tuple[0] is MapViewRouterElement)
        {
          var context1 = tuple[1] as RouterConstructor;
          if (context1 != null)
          {
            // The same check for a grabbed router opens its context menu instead of committing a
            // move.
            if (context1.IsOffset == false)
            {
              m_IsRouterCreation = false;
              OnOpenContextMenu(EventArgs.Empty);
              return;
            }
            // Only a router whose current centre differs from the committed one is snapped to the
            // grid and committed.
            if (m_SelectedRouterElement != null && m_SelectedRouterElement.PointCenterCur != m_SelectedRouterElement.PointCenterEnd)
            {
              var pointMove = GetPointDependingOnStep(m_SelectedRouterElement.PointCenterCur, navigator.OriginRectangle);
              m_SelectedRouterElement.PointCenterCur = pointMove;
              m_SelectedRouterElement.PointCenterEnd = pointMove;
              // A moved router that is not in Elements is reported through CopiedRouter instead of
              // being added here; handling it is left to subscribers.
              if (!m_Elements.Contains(m_SelectedRouterElement))
              {
                var eventargs = new MapViewElementEventArgs(m_SelectedRouterElement);
                OnCopiedRouter(eventargs);
              }

              RaiseInvalidatedEvent();
            }
          }
        }
      }
    }

    /// <exception cref="ParameterException">renderer is null.</exception>
    /// <exception cref="ParameterException">navigator is null.</exception>
    public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
    {
      if (renderer == null) throw new ParameterException("renderer", renderer);
      if (navigator == null) throw new ParameterException("navigator", navigator);
      if (!m_IsDisposed)
      {
        // Walls are drawn first so routers and labels paint over them.
        if (m_IsWallsVisible)
        {
          foreach (var el in m_Elements.Where(el => el is MapViewWallElement))
            (el as MapViewWallElement).Render(renderer, navigator);
        }

        // Non-selected routers are drawn first and the selected one last, so it is painted on top.
        foreach (var element in m_Elements.Where(el => el is MapViewRouterElement))
        {
          if (element != m_SelectedRouterElement)
          {
            // While the selected router is moving, the other routers use the NoneMoving state.
            if (m_SelectedRouterElement?.PointCenterCur != m_SelectedRouterElement?.PointCenterEnd)
              ((MapViewRouterElement)element).Render(renderer, navigator, MapViewRouterElement.VisualStateFlags.NoneMoving);
            else
              ((MapViewRouterElement)element).Render(renderer, navigator, MapViewRouterElement.VisualStateFlags.None);
          }
        }
        if (m_SelectedRouterElement != null)
        {
          if (m_SelectedRouterElement.PointCenterCur != m_SelectedRouterElement.PointCenterEnd)
          {
            m_SelectedRouterElement.Render(renderer, navigator, MapViewRouterElement.VisualStateFlags.SelectedMoving);
          }
          else
          {
            m_SelectedRouterElement.Render(renderer, navigator, MapViewRouterElement.VisualStateFlags.Selected);
          }
        }
        RenderRouterNames(renderer, navigator);
      }
    }

    private void RenderRouterNames(MapViewRenderer renderer, MapViewNavigator navigator)
    {
      Brush brush;
      Pen pen;

      var fontTypeface = new Typeface(renderer.TypefaceDefault.FontFamily, renderer.TypefaceDefault.Style, FontWeights.Bold, renderer.TypefaceDefault.Stretch);
      FormattedText formattedText;
      Geometry geometry;

      var existingRectangles = new List<Geometry>();

      // Averages the horizontal and vertical DPI scales. The 15-unit router radius is rounded to
      // whole device pixels, for example at DPI scale 1.25 it is round(18.75) = 19 pixels, or 15.2
      // units.
      var dpiScale = renderer.DpiScale;
      var dpi = (dpiScale.DpiScaleX + dpiScale.DpiScaleY) / 2.0;
      var offsetRouter = System.Math.Round(15 * dpi) / dpi;
      foreach (MapViewRouterElement element in m_Elements.Where(el => el is MapViewRouterElement))
      {
        // Every router, labelled or not, gets a circle of that radius so labels are kept clear of
        // all router markers.
        var pointOnImage = navigator.GetTargetCoords(element.PointCenterCur);
        existingRectangles.Add(new EllipseGeometry(pointOnImage, offsetRouter, offsetRouter));
      }

      foreach (MapViewRouterElement element in m_Elements.Where(el => el is MapViewRouterElement))
      {
        if (!string.IsNullOrEmpty(element.Name) && element.IsChecked == true)
        {
          // Names longer than 32 characters are cut to 31 characters plus an ellipsis, so a label
          // shows at most 32 characters.
          var name = element.Name.Length <= 32 ? element.Name : element.Name.Substring(0, 31) + "…";
          Point pointOnImage = navigator.GetTargetCoords(element.PointCenterCur);
          pointOnImage = new Point(System.Math.Round(pointOnImage.X), System.Math.Round(pointOnImage.Y));
          // The label of the selected router is half transparent while it is being moved.
          byte alpha = (element == m_SelectedRouterElement && m_SelectedRouterElement.PointCenterCur != m_SelectedRouterElement.PointCenterEnd) ? (byte)127 : (byte)255;
          // The outline brush is 20 alpha steps below the fill: 235 normally, 107 while moving.
          brush = new SolidColorBrush(Color.FromArgb((byte)(alpha - 20), 255, 255, 255));
          formattedText = renderer.GetFormattedText(name, fontTypeface, 10, brush);
          // The label is centred under the router, starting the radius plus 6 units below its
          // centre.
          var rect = new Rect(pointOnImage.X - 0.5 * formattedText.Width, pointOnImage.Y + (offsetRouter) + 6, formattedText.Width, formattedText.Height);

          RectangleGeometry rectGeom = new RectangleGeometry(rect);

          bool isIntersect;
          // Each label is pushed below any circle or earlier label it overlaps or contains, then
          // checked again from the start of the list until it is clear.
          do
          {
            isIntersect = false;
            foreach (var rectangle in existingRectangles)
            {
              var inter = rectangle.FillContainsWithDetail(rectGeom);
              if (inter == IntersectionDetail.FullyContains ||
                  inter == IntersectionDetail.FullyInside ||
                  inter == IntersectionDetail.Intersects)
              {
                isIntersect = true;
                // Jumps to one unit below the bounds of the blocking geometry, not by a fixed
                // step, so one move clears that shape.
                rect.Y = rectangle.Bounds.Bottom + 1;
                rectGeom = new RectangleGeometry(rect);
                break;
              }
            }
          } while (isIntersect);
          // Placed labels join the obstacle list, so later labels stack below earlier ones.
          existingRectangles.Add(rectGeom);

          geometry = formattedText.BuildGeometry(rect.Location);
          // Guidelines at the text's top-left edges make WPF snap the glyph geometry to device
          // pixels for sharper text.
          var guidelines = new GuidelineSet();
          guidelines.GuidelinesX.Add(geometry.Bounds.Left);
          guidelines.GuidelinesY.Add(geometry.Bounds.Top);
          renderer.Context.PushGuidelineSet(guidelines);
          // The text is stroked first with a 2-unit pen for a halo, then filled on top; Pop
          // removes the guideline set pushed for this label.
          pen = new Pen(brush, 2.0);
          renderer.Context.DrawGeometry(null, pen, geometry);
          brush = new SolidColorBrush(Color.FromArgb(alpha, (byte)204, (byte)115, (byte)225));
          renderer.Context.DrawGeometry(brush, null, geometry);
          renderer.Context.Pop();
        }
      }
    }

    /// <exception cref="ParameterException">navigator is null.</exception>
    public Point GetPointForCopiedRouter(MapViewNavigator navigator)
    {
      if (navigator == null) throw new ParameterException("navigator", navigator);

      // Uses the last hovered origin position, which may be null when the pointer was outside the
      // map.
      return GetPointForCopiedRouter(navigator, m_OriginPosition);
    }

    /// <exception cref="ParameterException">navigator is null.</exception>
    public Point GetPointForCopiedRouter(MapViewNavigator navigator, Point? point)
    {
      if (navigator == null) throw new ParameterException("navigator", navigator);
      Rect rect = navigator.TargetRectangle;

      // Without a point, the centre of the visible target rectangle is converted to origin
      // coordinates, so the copy lands in the middle of the view.
      var pointOrg = point ?? navigator.GetOriginCoords(rect.Location + new Vector(rect.Width / 2d, rect.Height / 2d));

      return this.GetPointForCopiedRouter(navigator, pointOrg);
    }

    /// <exception cref="ParameterException">navigator is null.</exception>
    public Point GetPointForCopiedRouter(MapViewNavigator navigator, Point point)
    {
      if (navigator == null) throw new ParameterException("navigator", navigator);
      Rect rect = navigator.OriginRectangle;

      // Snaps the requested point to the grid inside the origin rectangle before checking for
      // clashes.
      point = this.GetPointDependingOnStep(point, rect);

      // Router centres are rounded to 3 decimals so near-equal floating-point positions count as
      // taken.
      var routers = m_Elements.Where(el => el is MapViewRouterElement)
                              .Select(el => MathShape.GetRoundPoint(((MapViewRouterElement)el).PointCenterCur, 3))
                              .ToList();
      Point move;
      // With StepGrid 0 no search is possible, so the snapped point is returned even if a router
      // sits there.
      if (m_StepGrid != 0 && routers.Contains(point))
      {
        move = point;
        var xMax = point.X;
        var xMin = point.X;
        // The search also continues while the candidate is on or past the right or bottom edge.
        while (routers.Contains(MathShape.GetRoundPoint(move, 3)) || move.X >= rect.Right || move.Y >= rect.Bottom)
        {
          // Tries diagonal steps first, then rightward, then downward. With step 10 in a 0..100
          // rectangle and (50,50) taken, the first try is (60,60).
          if (move.X + m_StepGrid < rect.Right && move.Y + m_StepGrid < rect.Bottom)
          {
            move.X += m_StepGrid;
            move.Y += m_StepGrid;
          }
          else if (move.X + m_StepGrid < rect.Right)
          {
            move.X += m_StepGrid;
          }
          else if (move.Y + m_StepGrid < rect.Bottom)
          {
            move.Y += m_StepGrid;
          }
          else if (xMax + m_StepGrid < rect.Right)
          {
            // When the corner is reached, restarts from the original row one column further right.
            xMax += m_StepGrid;
            move.X = xMax;
            move.Y = point.Y;
          }
          else if (xMin - m_StepGrid > 0)
          {
            // After the right side runs out, tries columns to the left, keeping X above zero.
            xMin -= m_StepGrid;
            move.X = xMin;
            move.Y = point.Y;
          }
          else
          {
            // With no free spot found, the snapped point is returned even though it clashes.
            move = point;
            break;
          }
        }
        point = move;
      }
      return point;
    }

    /// <exception cref="ObjectDisposedException">Object was disposed.</exception>
    public void RemoveAllRoutersFromCollection()
    {
      if (m_IsDisposed) throw new ObjectDisposedException("Object was disposed.");

      // Each removal fires Removed, so Elements_Removed unhooks the router and clears the
      // selection and hover.
      foreach (var element in m_Elements.Reverse())
      {
        if (element is MapViewRouterElement)
          m_Elements.Remove(element);
      }
    }


    private int GetMaxIdRouterElements()
    {
      // Returns 0 when there are no routers or all Ids are 0 or below.
      int max = 0;
      foreach (var element in m_Elements)
      {
        var routerElement = element as MapViewRouterElement;
        if (routerElement != null)
        {
          if (routerElement.Id > max)
            max = routerElement.Id;
        }
      }
      return max;
    }

    private void RenderGrid(MapViewRenderer renderer, MapViewNavigator navigator)
    {
      // Draws a red dot at each grid node in target coordinates, starting from the map origin and
      // stepping StepGrid times Scale, and skips nodes outside the visible target rectangle.
      var trPoint = navigator.GetTargetCoords(new Point(0, 0));
      var xOff = trPoint.X;
      var yOff = trPoint.Y;
      for (double y = yOff; y < navigator.OriginRectangle.Height * navigator.Scale + trPoint.Y; y += m_StepGrid * navigator.Scale)
      {
        for (double x = xOff; x < navigator.OriginRectangle.Width * navigator.Scale + trPoint.X; x += m_StepGrid * navigator.Scale)
        {
          var p = new Point(x, y);
          if (navigator.TargetRectangle.Contains(p))
            renderer.Context.DrawEllipse(Brushes.Red, null, new Point(x, y), 1, 1);
        }
      }
    }

    /// <summary>
    /// Snaps each axis on its own against the rectangle's bounds.
    /// </summary>
    private Point GetPointDependingOnStep(Point point, Rect rect)
    {
      var X = GetValueDependingOnStep(point.X, rect.Left, rect.Right);
      var Y = GetValueDependingOnStep(point.Y, rect.Top, rect.Bottom);
      return new Point(X, Y);
    }

    private double GetValueDependingOnStep(double value, double min, double max)
    {
      double point;
      // With a step of 0 or less the value is only clamped to [min, max] and not snapped.
      if (m_StepGrid > 0)
      {
        // Rounds to the nearest step multiple, and an exact half rounds down. With step 10, 25
        // gives 20 and 26 gives 30.
        var mod = value % m_StepGrid;
        if (mod <= m_StepGrid - mod)
          point = value - mod;
        else
          point = value + m_StepGrid - mod;
        // Above max, the value becomes the largest multiple at or below max (for max 95 and step
        // 10 that is 90). Below min it becomes min itself, which may not be a multiple.
        if (point > max)
          point = max - max % m_StepGrid;
        else if (point < min)
          point = min;
      }
      else
        point = Math.Max(min, Math.Min(value, max));
      return point;
    }

    private void OnSelectedRouterChanged(MapViewElementEventArgs args)
    {
      // A null argument throws instead of raising the event.
      if (args == null) throw new ParameterException("args", args);

      if (SelectedRouterChanged != null)
      {
        SelectedRouterChanged(this, args);
      }
    }
    private void OnCopiedRouter(MapViewElementEventArgs args)
    {
      if (args == null) throw new ParameterException("args", args);

      if (CopiedRouter != null)
      {
        CopiedRouter(this, args);
      }
    }
    private void OnOpenContextMenu(EventArgs args)
    {
      // This helper accepts any args, including null, and raises OpenContextMenu only when there
      // are subscribers.
      if (OpenContextMenu != null)
        OpenContextMenu(this, args);
    }

    /// <exception cref="ObjectDisposedException" accessor="get">Object was disposed.</exception>
    /// <exception cref="ObjectDisposedException" accessor="set">Object was disposed.</exception>
    public bool IsWallsVisible
    {
      get {
        if (this.m_IsDisposed)
          throw new ObjectDisposedException("Object was disposed.");
        return this.m_IsWallsVisible;
      }
      set {
        if (this.m_IsDisposed)
          throw new ObjectDisposedException("Object was disposed.");
        // Redraws only when visibility actually changes.
        if( this.m_IsWallsVisible != value ) { 
          this.m_IsWallsVisible = value;
          this.RaiseInvalidatedEvent();
        }
      }
    }
  }
}
