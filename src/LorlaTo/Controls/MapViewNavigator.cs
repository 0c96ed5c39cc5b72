using System;
using System.Windows;
using System.Windows.Media;

using BaseFramework.Exceptions;

namespace LorlaTo.Controls;

/// <summary>
/// <para><see cref="MapViewNavigator" /> represents a navigator that is used to control the values of a view inside a
/// <see cref="MapView" /> object.</para>
/// </summary>
public class MapViewNavigator
{
   /// <summary>
   /// <para>Specifies the zoom level at maximum.</para>
   /// </summary>
   public const double MAX_ZOOM = 15.0;

   /// <summary>
   /// <para>Specifies the zoom factor per step on zoom level.</para>
   /// </summary>
   public const double ZOOM_FACTOR = 1.125;

   private double m_X;
   private double m_Y;
   private double m_Zoom;
   private double m_Scale;

   private Rect m_OriginRectangle;
   private Rect m_TargetRectangle;

   private Rect m_FitRectangle;
   private Thickness m_Padding;

   public event EventHandler Navigated;

   internal event EventHandler<MapViewZoomEventArgs> ZoomChanging;

   /// <summary>
   /// <para>Gets or sets the x-coordinate of the view that should be aligned to the left edge of the target rectangle.
   /// Use the values of <see cref="OriginRectangle" /> and <see cref="TargetRectangle" /> to determine what scalar
   /// values are desired for these properties.</para>
   /// </summary>
   public double X
   {
      get => m_X;
      set => AdjustCoordsTransform(new Point(0.0, 0.0), new Point(value, m_Y), m_Zoom, null);
   }

   /// <summary>
   /// <para>Gets or sets the y-coordinate of the view that should be aligned to the top edge of the target rectangle.
   /// Use the values of <see cref="OriginRectangle" /> and <see cref="TargetRectangle" /> to determine what scalar
   /// values are desired for these properties.</para>
   /// </summary>
   public double Y
   {
      get => m_Y;
      set => AdjustCoordsTransform(new Point(0.0, 0.0), new Point(m_X, value), m_Zoom, null);
   }

   /// <summary>
   /// <para>Gets the zoom level. A zoom level of zero represents the initial level, a level of 1.0 represents a zoom
   /// level that is scaled to by a factor of 1.125, etc. Use the <see cref="ZoomIn" />, <see cref="ZoomOut" />, and
   /// <see cref="ZoomReset" /> methods to change this value.</para>
   /// </summary>
   public double Zoom => m_Zoom;

   /// <summary>
   /// A small tolerance covers floating-point error in zoom levels computed with logarithms.
   /// </summary>
   public bool IsMaximumZoom => MAX_ZOOM - m_Zoom <= 0.0000001;

   public double Scale
   {
      get => m_Scale;
      set
      {
         // Setting Scale zooms about the centre of the target rectangle. For example, 1.125² =
         // 1.265625 maps to zoom 2, then it is clamped like any zoom.
         Point target = new(m_TargetRectangle.X + 0.5 * m_TargetRectangle.Width,
                            m_TargetRectangle.Y + 0.5 * m_TargetRectangle.Height);

         double zoom = GetZoomForScale(value);
         RequestZoom(null, target, zoom);
      }
   }

   /// <summary>
   /// <para>Gets or sets the rectangle in origin space that is observed by the navigator. This property drives the
   /// <see cref="GetOriginCoords(Point)" />, <see cref="GetOriginCoords(Size)" />,
   /// <see cref="GetOriginCoords(Vector)" />, and <see cref="GetOriginCoords(Rect)" /> methods.</para>
   /// </summary>
   public Rect OriginRectangle
   {
      get => m_OriginRectangle;
      set
      {
         if (m_OriginRectangle != value)
         {
            m_OriginRectangle = value;
            // A new origin rectangle also resets the fit rectangle, which sets the zoom and offset
            // limits.
            m_FitRectangle = value;

            OnNavigated(EventArgs.Empty);
         }
      }
   }

   /// <summary>
   /// <para>Gets or sets the rectangle in target space that acts as a viewport to the navigated space. This property
   /// defines the rendering area used by the renderer and drives the <see cref="GetTargetCoords(Point)" />,
   /// <see cref="GetTargetCoords(Size)" />, <see cref="GetTargetCoords(Vector)" />, and
   /// <see cref="GetTargetCoords(Rect)" /> methods.</para>
   /// </summary>
   public Rect TargetRectangle
   {
      get => m_TargetRectangle;
      set
      {
         if (m_TargetRectangle != value)
         {
            m_TargetRectangle = value;

            OnNavigated(EventArgs.Empty);
         }
      }
   }

   /// <summary>
   /// <para>Gets or sets the rectangle in origin space that should be shown in the target rectangle when calling
   /// <see cref="Fit()" />.</para>
   /// </summary>
   public Rect FitRectangle
   {
      get => m_FitRectangle;
      set
      {
         if (m_FitRectangle != value)
         {
            m_FitRectangle = value;

            // Bounds notice so listeners know the fit area, and with it the limits, changed.
            OnNavigated(new MapViewBoundsEventArgs());
         }
      }
   }

   /// <summary>
   /// <para>Gets or sets the padding of the target rectangle. The padding defines the area on the outer borders of the
   /// target rectangle to be ignored when calculating offset bounds.</para>
   /// </summary>
   public Thickness Padding
   {
      get => m_Padding;
      set
      {
         if (m_Padding != value)
         {
            m_Padding = value;

            OnNavigated(EventArgs.Empty);
         }
      }
   }

   public Rect OffsetBounds
   {
      get
      {
         GetOffsetBounds(m_FitRectangle.X, m_FitRectangle.Width,
                         m_TargetRectangle.X, m_TargetRectangle.Width,
                         m_Padding.Left, m_Padding.Right,
                         out double left, out double right);

         GetOffsetBounds(m_FitRectangle.Y, m_FitRectangle.Height,
                         m_TargetRectangle.Y, m_TargetRectangle.Height,
                         m_Padding.Top, m_Padding.Bottom,
                         out double top, out double bottom);

         // Width and height are kept at zero or above. When the content is smaller than the view
         // the bounds are one point, so the offset is fixed.
         return new Rect(left, top, Math.Max(0.0, right - left), Math.Max(0.0, bottom - top));
      }
   }

   /// <summary>
   /// <para>Initializes a new instance of the <see cref="MapViewNavigator" /> class.</para>
   /// </summary>
   public MapViewNavigator()
   {
      m_X = 0.0;
      m_Y = 0.0;
      m_Zoom = 0.0;
      // Zoom 0 gives scale 1.125⁰ = 1, so origin and target units start equal.
      m_Scale = GetScaleForZoom(m_Zoom);

      m_OriginRectangle = new Rect(0.0, 0.0, 0.0, 0.0);
      m_TargetRectangle = new Rect(0.0, 0.0, 0.0, 0.0);

      m_FitRectangle = new Rect(0.0, 0.0, 0.0, 0.0);
      m_Padding = new Thickness(0.0);
   }

   /// <summary>
   /// <para>Gets the scalar value(s) obtained by transforming specified value(s) from target space to origin space using
   /// <see cref="X" />, <see cref="Y" />, and <see cref="Zoom" />.</para>
   /// </summary>
   /// <param name="target">
   /// <para>A <see cref="Point" />, <see cref="Size" />, <see cref="Vector" />, or <see cref="Rect" /> expressed in the
   /// target coordinate system.</para>
   /// </param>
   /// <returns>
   /// <para>The value or values expressed relative to the origin coordinate system.</para>
   /// </returns>
   public Point GetOriginCoords(Point target)
   {
      // Inverse of GetTargetCoords: target = offset + scale × origin. With scale 0 the result is
      // infinite or NaN.
      Point origin = new((target.X - m_X) / m_Scale,
                         (target.Y - m_Y) / m_Scale);

      return origin;
   }

   /// <summary>
   /// Vectors and sizes have no position, so only the scale applies, not X and Y.
   /// </summary>
   public Vector GetOriginCoords(Vector target)
   {
      Vector origin = new(target.X / m_Scale,
                          target.Y / m_Scale);

      return origin;
   }

   public Size GetOriginCoords(Size target)
   {
      Size origin = new(target.Width / m_Scale,
                        target.Height / m_Scale);

      return origin;
   }

   public Rect GetOriginCoords(Rect target)
   {
      Rect origin = new((target.X - m_X) / m_Scale,
                        (target.Y - m_Y) / m_Scale,
                        target.Width / m_Scale,
                        target.Height / m_Scale);

      return origin;
   }

   /// <summary>
   /// <para>Gets the scalar value(s) obtained by transforming specified value(s) from origin space to target space using
   /// <see cref="X" />, <see cref="Y" />, and <see cref="Zoom" />.</para>
   /// </summary>
   /// <param name="origin">
   /// <para>A <see cref="Point" />, <see cref="Size" />, <see cref="Vector" />, or <see cref="Rect" /> expressed in the
   /// origin coordinate system.</para>
   /// </param>
   /// <returns>
   /// <para>The value or values expressed relative to the target coordinate system.</para>
   /// </returns>
   public Point GetTargetCoords(Point origin)
   {
      Point target = new(m_X + m_Scale * origin.X,
                         m_Y + m_Scale * origin.Y);

      return target;
   }

   public Vector GetTargetCoords(Vector origin)
   {
      Vector target = new(m_Scale * origin.X,
                          m_Scale * origin.Y);

      return target;
   }

   public Size GetTargetCoords(Size origin)
   {
      Size target = new(m_Scale * origin.Width,
                        m_Scale * origin.Height);

      return target;
   }

   public Rect GetTargetCoords(Rect origin)
   {
      Rect target = new(m_X + m_Scale * origin.X,
                        m_Y + m_Scale * origin.Y,
                        m_Scale * origin.Width,
                        m_Scale * origin.Height);

      return target;
   }

   public Geometry GetTargetCoords(Geometry origin)
   {
      // Combining with an empty geometry under the transform gives a transformed, flattened copy
      // rather than changing the input.
      Geometry target = Geometry.Combine(origin,
                                         Geometry.Empty,
                                         GeometryCombineMode.Union,
                                         new MatrixTransform(m_Scale, 0.0, 0.0, m_Scale, m_X, m_Y));

      return target;
   }

   /// <summary>
   /// <para>Gets the scalar value(s) obtained by aligning the specified origin value(s) to the origin rectangle bounds.
   /// </para>
   /// </summary>
   /// <param name="origin">
   /// <para>A <see cref="Point" />, <see cref="Size" />, <see cref="Vector" />, or <see cref="Rect" /> expressed in the
   /// origin coordinate system.</para>
   /// </param>
   /// <returns>
   /// <para>The value or values expressed relative to the origin rectangle.</para>
   /// </returns>
   public Point GetInOriginBounds(Point origin)
   {
      origin.X = Math.Max(m_OriginRectangle.Left, Math.Min(origin.X, m_OriginRectangle.Right));
      origin.Y = Math.Max(m_OriginRectangle.Top, Math.Min(origin.Y, m_OriginRectangle.Bottom));

      return origin;
   }

   /// <summary>
   /// <para>Gets the scalar value(s) obtained by aligning the specified target value(s) to the target rectangle bounds.
   /// </para>
   /// </summary>
   /// <param name="target">
   /// <para>A <see cref="Point" />, <see cref="Size" />, <see cref="Vector" />, or <see cref="Rect" /> expressed in the
   /// target coordinate system.</para>
   /// </param>
   /// <returns>
   /// <para>The value or values expressed relative to the target rectangle bounds.</para>
   /// </returns>
   public Point GetInTargetBounds(Point target)
   {
      target.X = Math.Max(m_TargetRectangle.Left, Math.Min(target.X, m_TargetRectangle.Right));
      target.Y = Math.Max(m_TargetRectangle.Top, Math.Min(target.Y, m_TargetRectangle.Bottom));

      return target;
   }

   /// <summary>
   /// <para>Gets the <see cref="MatrixTransform" /> that can be used to transform coordinates back and forth from
   /// origin space to target space according to <see cref="X" />, <see cref="Y" />, and <see cref="Zoom" />.</para>
   /// </summary>
   /// <returns>
   /// <para>An instance of <see cref="MatrixTransform" />.</para>
   /// </returns>
   public MatrixTransform GetMatrixTransform()
   {
      return new MatrixTransform(m_Scale, 0.0, 0.0, m_Scale, m_X, m_Y);
   }

   /// <summary>
   /// <para>Moves the current transform by the specified offset.</para>
   /// </summary>
   /// <param name="offset">
   /// <para>The offset to move the current transform, specified relative to the target coordinate space.</para>
   /// </param>
   public void Move(Vector offset)
   {
      // A zero move is dropped so it raises no Navigated notice.
      if (offset == default)
         return;

      Point origin = new(0.0, 0.0);
      // Anchoring origin (0,0) at the moved offset turns the shift into a new X and Y, which are
      // then clamped.
      Point target = new(m_X + offset.X,
                         m_Y + offset.Y);

      AdjustCoordsTransform(origin, target, m_Zoom, new MapViewMoveEventArgs(offset));
   }

   public void ZoomIn(int increment = 1)
   {
      Point target = new(m_TargetRectangle.X + 0.5 * m_TargetRectangle.Width,
                         m_TargetRectangle.Y + 0.5 * m_TargetRectangle.Height);

      ZoomIn(target, increment);
   }

   /// <summary>
   /// <para>Increases the zoom level.</para>
   /// </summary>
   /// <param name="target">
   /// <para>The point in target space to stay fixed as defined by the magnification.</para>
   /// </param>
   /// <param name="increment">
   /// <para>The increment to apply to the current zoom level.</para>
   /// </param>
   /// <exception cref="ParameterException">
   /// <para><paramref name="increment" /> is less than one.</para>
   /// </exception>
   /// <remarks>
   /// <para>When zooming in on a point in target space, that point is mapped to the same point in origin space as
   /// defined by the current <see cref="X" />, <see cref="Y" />, and <see cref="Zoom" />.</para>
   /// <para>Special cases exist at the extrema of zoom levels (positive or negative). If the origin rectangle is much
   /// larger than the target, you will see presentation at the end of either axis. If the origin rectangle is much
   /// smaller than the target, the presentation will be centered.</para>
   /// </remarks>
   public void ZoomIn(Point target, int increment = 1)
   {
      if (increment <= 0)
         throw new ParameterException(nameof(increment), increment);

      // Floor snaps a fractional level to whole steps: from 2.4 with increment 1, 3.4 becomes 3,
      // so the step here is only 0.6.
      double zoom = Math.Floor(m_Zoom + increment);
      RequestZoom(null, target, zoom);
   }

   /// <summary>
   /// <para>Decreases the zoom level. The decrement will actually be one less than the specified value if the current
   /// zoom level is a non-integral value.</para>
   /// </summary>
   public void ZoomOut(int decrement = 1)
   {
      Point target = new(m_TargetRectangle.X + 0.5 * m_TargetRectangle.Width,
                         m_TargetRectangle.Y + 0.5 * m_TargetRectangle.Height);

      ZoomOut(target, decrement);
   }

   /// <summary>
   /// <para>Decreases the zoom level.</para>
   /// </summary>
   /// <param name="target">
   /// <para>The point in target space to stay fixed as defined by the magnification.</para>
   /// </param>
   /// <param name="decrement">
   /// <para>The decrement to reduce the current zoom level.</para>
   /// </param>
   /// <exception cref="ParameterException">
   /// <para><paramref name="decrement" /> is less than one.</para>
   /// </exception>
   /// <remarks>
   /// <para>When zooming out on a point in target space, that point is mapped to the same point in origin space as
   /// defined by the current <see cref="X" />, <see cref="Y" />, and <see cref="Zoom" />.</para>
   /// <para>Special cases exist at the extrema of zoom levels (positive or negative). If the origin rectangle is much
   /// larger than the target, you will see presentation at the end of either axis. If the origin rectangle is much
   /// smaller than the target, the presentation will be centered.</para>
   /// </remarks>
   public void ZoomOut(Point target, int decrement = 1)
   {
      if (decrement <= 0)
         throw new ParameterException(nameof(decrement), decrement);

      // Ceiling mirrors ZoomIn: from 2.4 with decrement 1, 1.4 becomes 2.
      double zoom = Math.Ceiling(m_Zoom - decrement);
      RequestZoom(null, target, zoom);
   }

   /// <summary>
   /// <para>Resets the zoom level.</para>
   /// </summary>
   /// <param name="target">
   /// <para>The point in target space to stay fixed as defined by the magnification.</para>
   /// </param>
   public void ZoomReset(Point target)
   {
      RequestZoom(null, target, 0.0);
   }

   /// <summary>
   /// <para>Navigates to a specified zoom level.</para>
   /// </summary>
   /// <param name="target">
   /// <para>The point in target space to stay fixed as defined by the magnification.</para>
   /// </param>
   /// <param name="zoom">
   /// <para>The zoom level.</para>
   /// </param>
   /// <remarks>
   /// <para>When zooming in on a point in target space, that point is mapped to the same point in origin space as
   /// defined by the current <see cref="X" />, <see cref="Y" />, and <see cref="Zoom" />.</para>
   /// <para>Special cases exist at the extrema of zoom levels (positive or negative). If the origin rectangle is much
   /// larger than the target, you will see presentation at the end of either axis. If the origin rectangle is much
   /// smaller than the target, the presentation will be centered.</para>
   /// </remarks>
   public void ZoomAt(Point target, double zoom)
   {
      RequestZoom(null, target, zoom);
   }

   /// <summary>
   /// <para>Updates properties <see cref="X" />, <see cref="Y" />, and <see cref="Zoom" /> to reflect <paramref
   /// name="zoom" /> in the areas of <paramref name="origin" /> and <paramref name="target" />.</para>
   /// </summary>
   /// <param name="origin">
   /// <para>The point in origin space to stay fixed as zoom is applied.</para>
   /// </param>
   /// <param name="target">
   /// <para>The point in target space to stay fixed as zoom is applied.</para>
   /// </param>
   /// <param name="zoom">
   /// <para>The zoom level as an absolute value.</para>
   /// </param>
   /// <remarks>
   /// <para>This method is intended to be used by renderers controlled by a navigator and owns a <see
   /// cref="DrawingContext" />.</para>
   /// </remarks>
   public void ZoomTo(Point origin, Point target, double zoom)
   {
      RequestZoom(origin, target, zoom);
   }

   /// <summary>
   /// <para>Updates properties <see cref="X" />, <see cref="Y" />, and <see cref="Zoom" /> to reflect the current <see
   /// cref="FitRectangle" /> in the target rectangle.</para>
   /// </summary>
   public void Fit()
   {
      Fit(m_FitRectangle);
   }

   /// <summary>
   /// <para>Updates properties <see cref="X" />, <see cref="Y" />, and <see cref="Zoom" /> to reflect the specified
   /// rectangle in the target rectangle.</para>
   /// </summary>
   /// <param name="rectangle">
   /// <para>The <see cref="Rect" /> in origin space to fit inside target rectangle.</para>
   /// </param>
   public void Fit(Rect rectangle)
   {
      Point origin = new(rectangle.X + 0.5 * rectangle.Width,
                         rectangle.Y + 0.5 * rectangle.Height);

      Point target = new(m_TargetRectangle.X + 0.5 * m_TargetRectangle.Width,
                         m_TargetRectangle.Y + 0.5 * m_TargetRectangle.Height);

      // Sizes below 1 are lifted to 1 so an empty target still gives a finite scale.
      Size size = new(Math.Max(1.0, m_TargetRectangle.Width), Math.Max(1.0, m_TargetRectangle.Height));
      // Uses the tighter axis so the whole rectangle fits. An empty rectangle gives infinity,
      // which ConstrainZoom then limits.
      double scale = Math.Min(size.Width / rectangle.Width, size.Height / rectangle.Height);
      double zoom = GetZoomForScale(scale);

      RequestZoom(origin, target, zoom);
   }

   /// <summary>
   /// <para>Updates properties <see cref="X" />, <see cref="Y" />, and <see cref="Zoom" /> to restore a navigation
   /// state adjusted to including <see cref="OriginRectangle" /> when it is reduced in size while zoomed in to reduce
   /// overflowed space.</para>
   /// </summary>
   public void Update()
   {
      Point origin = new(0.0, 0.0);
      Point target = new(m_X, m_Y);

      // Reapplies the current offset so it is clamped again after the rectangles change.
      AdjustCoordsTransform(origin, target, m_Zoom);
   }

   internal void CopyFrom(MapViewNavigator navigator)
   {
      m_X = navigator.m_X;
      m_Y = navigator.m_Y;
      m_Zoom = navigator.m_Zoom;
      m_Scale = navigator.m_Scale;

      m_OriginRectangle = navigator.m_OriginRectangle;
      m_TargetRectangle = navigator.m_TargetRectangle;

      m_FitRectangle = navigator.m_FitRectangle;
      m_Padding = navigator.m_Padding;

      OnNavigated(EventArgs.Empty);
   }

   internal void SetView(double zoom, double x, double y)
   {
      AdjustCoordsTransform(new Point(0.0, 0.0), new Point(x, y), zoom);
   }

   /// <summary>
   /// With no origin point, the origin under the target point stays fixed. Listeners may cancel, or
   /// set a different origin through the arguments.
   /// </summary>
   private void RequestZoom(Point? origin, Point target, double zoom)
   {
      // Constrain calculated zoom level to a request-dependent range.
      zoom = ConstrainZoom(zoom);

      // Request zoom level change.
      MapViewZoomEventArgs args = new(origin ?? GetOriginCoords(target), target, origin != null);
      ZoomChanging?.Invoke(this, args);

      if (args.Cancel)
         return;

      // Update navigation state accordingly.
      if (origin != null || zoom != m_Zoom)
         AdjustCoordsTransform(args.Origin, target, zoom, args);
      else
         SetView(zoom, m_X, m_Y);
   }

   private double ConstrainZoom(double zoom)
   {
      double limitFit, limitMax;

      Rect fitRectangle = m_FitRectangle;
      // With no fit area both limits are 0, so zoom is held at level 0 (scale 1).
      if (fitRectangle.Width * fitRectangle.Height == 0.0)
      {
         limitFit = 0.0;
         limitMax = 0.0;
      }
      else
      {
         Size size = new(Math.Max(1.0, m_TargetRectangle.Width), Math.Max(1.0, m_TargetRectangle.Height));
         Size fitSize = new(Math.Max(1.0, 0.5 * m_TargetRectangle.Width), Math.Max(1.0, 0.5 * m_TargetRectangle.Height));

         // Fit only zooms out to half of the smallest dimension to prevent high zooming into target.
         double scale = Math.Max(Math.Min(fitSize.Width / fitRectangle.Width, size.Height / fitRectangle.Height),
                                 Math.Min(size.Width / fitRectangle.Width, fitSize.Height / fitRectangle.Height));

         limitFit = GetZoomForScale(scale);
         limitMax = MAX_ZOOM;
      }

      // The lower limit wins when it is above MAX_ZOOM, so tiny fit rectangles cannot zoom past it
      // into the maximum.
      return Math.Max(limitFit, Math.Min(zoom, limitMax));
   }

   private void AdjustCoordsTransform(Point origin, Point target, double zoom, EventArgs args = null)
   {
      // Check if navigation state (e.g. "X", "Y", and "Zoom") have changed.
      bool isChanged = false;

      // Get bounds limited by value of zoom parameter.
      Rect originBounds = m_FitRectangle;

      // Calculate constrained zoom level.
      zoom = ConstrainZoom(zoom);
      if (m_Zoom != zoom)
      {
         m_Zoom = zoom;
         // The scale must be updated before the offset bounds, which depend on it.
         m_Scale = GetScaleForZoom(m_Zoom);

         isChanged = true;
      }

      // Calculate constrained navigation state X.
      GetOffsetBounds(originBounds.X, originBounds.Width,
                      m_TargetRectangle.X, m_TargetRectangle.Width,
                      m_Padding.Left, m_Padding.Right,
                      out double lowerX, out double upperX);

      // Offset that keeps origin at target (x = target − scale·origin), clamped to the allowed
      // range.
      double x = Math.Max(lowerX, Math.Min(target.X - m_Scale * origin.X, upperX));
      if (m_X != x)
      {
         m_X = x;

         isChanged = true;
      }

      // Calculate constrained navigation state Y.
      GetOffsetBounds(originBounds.Y, originBounds.Height,
                      m_TargetRectangle.Y, m_TargetRectangle.Height,
                      m_Padding.Top, m_Padding.Bottom,
                      out double lowerY, out double upperY);

      double y = Math.Max(lowerY, Math.Min(target.Y - m_Scale * origin.Y, upperY));
      if (m_Y != y)
      {
         m_Y = y;

         isChanged = true;
      }

      // Raise event if navigation state has changed.
      if (isChanged || args is MapViewMoveEventArgs)
         OnNavigated(args ?? EventArgs.Empty);
   }

   private void GetOffsetBounds(double originStart, double originLength,
                                double targetStart, double targetLength,
                                double paddingStart, double paddingEnd,
                                out double minimum, out double maximum)
   {
      // Content that fits inside the padded target is centred, with min = max. Otherwise the
      // offset may range between aligning its far edge and its near edge with the padded edges.
      if (m_Scale * originLength <= targetLength - paddingStart - paddingEnd)
      {
         minimum = maximum = targetStart + 0.5 * targetLength - m_Scale * (originStart + 0.5 * originLength);
      }
      else
      {
         minimum = targetStart + targetLength - paddingEnd - m_Scale * (originStart + originLength);
         maximum = targetStart + paddingStart - m_Scale * originStart;
      }
   }

   private double GetZoomForScale(double scale)
   {
      // The inverse of GetScaleForZoom: a scale of 1.125³ gives zoom 3. Zero or negative scales
      // give −infinity or NaN.
      return Math.Log(scale / 1.0, ZOOM_FACTOR);
   }

   protected virtual void OnNavigated(EventArgs args)
   {
      if (args == null)
         throw new ParameterException(nameof(args), args);

      Navigated?.Invoke(this, args);
   }

   public static double GetScaleForZoom(double zoom)
   {
      return Math.Pow(ZOOM_FACTOR, zoom);
   }
}
