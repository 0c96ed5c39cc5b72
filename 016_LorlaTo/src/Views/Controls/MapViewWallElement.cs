/*
 * Represents one wall-like map element (wall, shelf, door or window) as a start and end point in
 * model coordinates, with a width, an optional bend and per-end outline corners, and draws it
 * through a MapViewRenderer. The change-notifying setters (color, points, width, bend, type,
 * orientations) raise the invalidation event only when the value differs. The corner and
 * stroke-flag setters write silently. Render fills in missing corners through Shaper, maps model
 * points to target coordinates through the navigator and snaps them to device pixels unless
 * dragging. It also rebuilds the outline, end-handle and magnet geometries that the Contains
 * methods hit-test. Those geometries are empty until the first Render, and after Dispose the
 * hit-test and render methods throw ObjectDisposedException.
 */
using BaseFramework.Core.Exceptions;
using LorlaTo.Predictive.Math;
using System;
using System.Windows;
using System.Windows.Media;

namespace LorlaTo.Views.Controls
{
  public class MapViewWallElement : MapViewElement, IDisposable
  {
    #region Private members

    /// <summary>
    /// Set once by Dispose; the hit-test and render methods check it first and throw when it is
    /// true.
    /// </summary>
    bool m_IsDisposed;
    /// <summary>
    /// Assigned only in the constructors; the copy constructor takes it from its own argument
    /// rather than from the prototype, defaulting to -1.
    /// </summary>
    readonly int m_Id;

    /// <summary>
    /// Outline path built by the last Render in target coordinates; Contains and Bounds read it, so
    /// they reflect the view as last rendered, not the current model points.
    /// </summary>
    Geometry m_Geometry;
    Color m_Color;
    WallElementType m_Type;

    Point m_StartPoint;
    Point m_EndPoint;

    /// <summary>
    /// Wall thickness in model units; the first constructor sets 32.
    /// </summary>
    double m_Width;
    /// <summary>
    /// Stored in radians although the Bend setter takes degrees; zero means a straight wall, and
    /// the sign chooses the sweep direction of the side arcs.
    /// </summary>
    double m_Bend;
    /// <summary>
    /// Both start at -1 and are used when drawing a door: the vertical value multiplies the leaf
    /// vector, so its sign picks the side of the wall, and a horizontal value of 1 puts the hinge
    /// at the end point, anything else at the start point.
    /// </summary>
    int m_VerticalOrientation;
    int m_HorizontalOrientation;

    /// <summary>
    /// Outline corners in model coordinates; corner 1 at each end lies on one side of the outline
    /// and corner 2 on the other. Render computes all four through Shaper.GetWallCorners only while
    /// every one of them is still default(Point).
    /// </summary>
    Point m_StartCorner1;
    Point m_StartCorner2;
    Point m_EndCorner1;
    Point m_EndCorner2;
    /// <summary>
    /// Optional extra outline vertices between a corner and the wall point at that end; when null,
    /// the outline runs directly from the corner to the point.
    /// </summary>
    Point? m_StartAdditionalCorner1;
    Point? m_StartAdditionalCorner2;
    Point? m_EndAdditionalCorner1;
    Point? m_EndAdditionalCorner2;

    /// <summary>
    /// Whether the outline segments at each end get the pen; an unstroked segment still bounds the
    /// fill and the hit area.
    /// </summary>
    bool m_IsStrokedStartCorner1;
    bool m_IsStrokedStartCorner2;
    bool m_IsStrokedEndCorner1;
    bool m_IsStrokedEndCorner2;

    /// <summary>
    /// Circular hit areas around the start and end points, rebuilt on each Render.
    /// </summary>
    Geometry m_StartPointGeometry;
    Geometry m_EndPointGeometry;

    /// <summary>
    /// Elliptical hit areas around each end, larger than the handles and rotated along the wall;
    /// read by the two magnet Contains methods.
    /// </summary>
    Geometry m_StartPointMagnetGeometry;
    Geometry m_EndPointMagnetGeometry;

    #endregion

    /// <summary>
    /// Rect.Empty after Dispose, when the geometry is null.
    /// </summary>
    public Rect Bounds
    {
      get { return m_Geometry == null ? Rect.Empty : m_Geometry.Bounds; }
    }

    /// <summary>
    /// Model-space bounds; the straight case uses the rectangle spanned by the two points, which
    /// the Rect constructor normalizes so point order does not matter, and the wall width is not
    /// added.
    /// </summary>
    public Rect BoundsPosition
    {
      get
      {
        if (m_Bend != 0)
        {
          return Shaper.GetBoundsBentWallElement(m_StartPoint, m_EndPoint, m_Bend);
        }

        return new Rect(m_StartPoint, m_EndPoint);
      }
    }

    public Color Color
    {
      get { return m_Color; }
      set
      {
        if (m_Color != value)
        {
          m_Color = value;
          RaiseInvalidatedEvent();
        }
      }
    }

    /// <summary>
    /// Centre of BoundsPosition, so for a bent wall it is the centre of the box from Shaper rather
    /// than the chord midpoint.
    /// </summary>
    public Point Position
    {
      get
      {
        Rect bounds = this.BoundsPosition;
        return new Point((bounds.Left + bounds.Right) / 2, (bounds.Top + bounds.Bottom) / 2);
      }
    }

    /// <summary>
    /// Gets the structure ID.
    /// </summary>
    /// <value>The structure ID.</value>
    public int Id
    {
      get { return m_Id; }
    }

    public Point StartPoint
    {
      get { return m_StartPoint; }
      set
      {
        if (m_StartPoint != value)
        {
          m_StartPoint = value;
          RaiseInvalidatedEvent();
        }
      }
    }

    public Point EndPoint
    {
      get { return m_EndPoint; }
      set
      {
        if (m_EndPoint != value)
        {
          m_EndPoint = value;
          RaiseInvalidatedEvent();
        }
      }
    }

    public double Width
    {
      get { return m_Width; }
      set
      {
        if (m_Width != value)
        {
          m_Width = value;
          RaiseInvalidatedEvent();
        }
      }
    }

    /// <summary>
    /// Curvature in grad
    /// </summary>
    public double Bend
    {
      get { return m_Bend; }
      set
      {
        // Degrees are converted before comparing, so the getter returns radians: setting 90 stores
        // about 1.5708, and reading Bend then returns 1.5708, not 90.
        var radian = value * Math.PI / 180;

        if (m_Bend != radian)
        {
          m_Bend = radian;
          RaiseInvalidatedEvent();
        }
      }
    }

    /// <summary>
    /// Converts the stored radians back to degrees because the overload below expects degrees.
    /// </summary>
    public bool IsCheckBend()
    {
      return IsCheckBend(m_Bend * 180 / Math.PI);
    }

    /// <summary>
    /// Distance / |2 sin(θ/2)| is the radius of an arc with chord Distance and central angle θ, so
    /// a bend passes only when that radius is at least half the wall width. Zero is accepted first,
    /// which also avoids dividing by zero. For Distance 100, width 32 and 60 degrees, the radius is
    /// 100, which passes.
    /// </summary>
    public bool IsCheckBend(double bend)
    {
      return bend == 0 || Distance / Math.Abs(2 * Math.Sin(bend / 2 * Math.PI / 180)) >= m_Width / 2;
    }

    /// <summary>
    /// Replaces an invalid bend with the one whose radius is exactly half the width, where sin(θ/2)
    /// = Distance / Width. For Distance 8, width 32 and 180 degrees, the radius is 4 &lt; 16, so
    /// the bend becomes 2·asin(0.25) ≈ 0.505 rad with the old sign. Failing the check implies
    /// Distance / Width &lt; |sin(θ/2)|, so the asin argument stays below 1. The field is written
    /// directly, so no invalidation event is raised.
    /// </summary>
    public void UpdatedCheckBend()
    {
      if (!IsCheckBend())
      {
        m_Bend = Math.Sign(m_Bend) * 2 * Math.Asin(Distance / m_Width);
      }
    }

    public WallElementType Type
    {
      get { return m_Type; }
      set
      {
        if (m_Type != value)
        {
          m_Type = value;
          RaiseInvalidatedEvent();
        }
      }
    }

    public int VerticalOrientation
    {
      get { return m_VerticalOrientation; }
      set
      {
        if (m_VerticalOrientation != value)
        {
          m_VerticalOrientation = value;
          RaiseInvalidatedEvent();
        }
      }
    }

    public int HorizontalOrientation
    {
      get { return m_HorizontalOrientation; }
      set
      {
        if (m_HorizontalOrientation != value)
        {
          m_HorizontalOrientation = value;
          RaiseInvalidatedEvent();
        }
      }
    }

    /// <summary>
    /// Wall dimension [m]
    /// </summary>
    public double Distance
    {
      // Chord length between the two points, whatever the bend.
      get { return MathShape.LengthLine(m_StartPoint, m_EndPoint); }
    }

    /// <summary>
    /// Wall length [m]
    /// </summary>
    public double Length
    {
      get
      {
        // For a bent wall the length is the arc length, radius times central angle in radians; the
        // absolute value covers negative bends.
        if (m_Bend == 0)
        {
          // Not bend wall
          return MathShape.LengthLine(m_StartPoint, m_EndPoint);
        }

        // Bend wall
        return Math.Abs(Shaper.GetRadiusWallBend(m_StartPoint, m_EndPoint, m_Bend) * m_Bend);
      }
    }

    public double Angle
    {
      // Chord direction from start to end in radians; Render converts it to degrees for WPF
      // transforms.
      get { return MathShape.AngleAxisX(m_StartPoint, m_EndPoint); }
    }

    public bool CheckingStraightWall
    {
      get { return MathShape.CheckingStraightWall(Angle); }
    }

    public bool CheckingRightWall
    {
      get { return MathShape.CheckingRightWall(Angle); }
    }

    /// <summary>
    /// The corner, additional-corner and stroke-flag setters raise no invalidation event; new
    /// values take effect on the next Render.
    /// </summary>
    public Point StartCorner1
    {
      get { return m_StartCorner1; }
      set { m_StartCorner1 = value; }
    }

    public Point StartCorner2
    {
      get { return m_StartCorner2; }
      set { m_StartCorner2 = value; }
    }

    public Point EndCorner1
    {
      get { return m_EndCorner1; }
      set { m_EndCorner1 = value; }
    }

    public Point EndCorner2
    {
      get { return m_EndCorner2; }
      set { m_EndCorner2 = value; }
    }

    public Point? StartAdditionalCorner1
    {
      get { return m_StartAdditionalCorner1; }
      set { m_StartAdditionalCorner1 = value; }
    }

    public Point? StartAdditionalCorner2
    {
      get { return m_StartAdditionalCorner2; }
      set { m_StartAdditionalCorner2 = value; }
    }

    public Point? EndAdditionalCorner1
    {
      get { return m_EndAdditionalCorner1; }
      set { m_EndAdditionalCorner1 = value; }
    }

    public Point? EndAdditionalCorner2
    {
      get { return m_EndAdditionalCorner2; }
      set { m_EndAdditionalCorner2 = value; }
    }

    public bool IsStrokedStartCorner1
    {
      get { return m_IsStrokedStartCorner1; }
      set { m_IsStrokedStartCorner1 = value; }
    }

    public bool IsStrokedStartCorner2
    {
      get { return m_IsStrokedStartCorner2; }
      set { m_IsStrokedStartCorner2 = value; }
    }

    public bool IsStrokedEndCorner1
    {
      get { return m_IsStrokedEndCorner1; }
      set { m_IsStrokedEndCorner1 = value; }
    }

    public bool IsStrokedEndCorner2
    {
      get { return m_IsStrokedEndCorner2; }
      set { m_IsStrokedEndCorner2 = value; }
    }

    /// <summary>
    /// Render styles only the exact values; a combination such as Separation | Overlapping falls to
    /// the default branch and draws like None.
    /// </summary>
    [Flags]
    public enum VisualStateFlags
    {
      None = 0,
      Separation = 1,
      Overlapping = 2,
    }

    /// <summary>
    /// Creates a zero-length element at point, with width 32, dark grey color, both orientations
    /// -1, no bend and empty geometries until the first Render.
    /// </summary>
    public MapViewWallElement(int id, Point point, WallElementType type)
    {
      m_IsDisposed = false;

      m_Id = id;
      this.m_Type = type;
      m_StartPoint = m_EndPoint = point;

      m_Width = 32;

      m_Color = Color.FromArgb(255, 92, 92, 92);

      m_VerticalOrientation = -1;
      m_HorizontalOrientation = -1;

      m_Bend = 0;                  

      m_Geometry = Geometry.Empty;
      m_StartPointGeometry = Geometry.Empty;
      m_EndPointGeometry = Geometry.Empty;
      m_StartPointMagnetGeometry = Geometry.Empty;
      m_EndPointMagnetGeometry = Geometry.Empty;
      m_StartCorner1 = default(Point);
      m_StartCorner2 = default(Point);
      m_EndCorner1 = default(Point);
      m_EndCorner2 = default(Point);
      m_StartAdditionalCorner1 = default(Point?);
      m_StartAdditionalCorner2 = default(Point?);
      m_EndAdditionalCorner1 = default(Point?);
      m_EndAdditionalCorner2 = default(Point?);
      m_IsStrokedStartCorner1 = true;
      m_IsStrokedStartCorner2 = true;
      m_IsStrokedEndCorner1 = true;
      m_IsStrokedEndCorner2 = true;
    }

    /// <summary>
    /// Same defaults as above but with an explicit width and a numeric type; a value that is not a
    /// defined WallElementType becomes Wall instead of throwing.
    /// </summary>
    public MapViewWallElement(int id, Point point, int type, double width)
    {
      m_IsDisposed = false;

      m_Id = id;
      this.m_Type = Enum.IsDefined(typeof(WallElementType), type)
        ? (WallElementType) type
        : WallElementType.Wall;
      m_StartPoint = m_EndPoint = point;

      m_Width = width;

      m_Color = Color.FromArgb(255, 92, 92, 92);

      m_VerticalOrientation = -1;
      m_HorizontalOrientation = -1;

      m_Bend = 0;

      m_Geometry = Geometry.Empty;
      m_StartPointGeometry = Geometry.Empty;
      m_EndPointGeometry = Geometry.Empty;
      m_StartPointMagnetGeometry = Geometry.Empty;
      m_EndPointMagnetGeometry = Geometry.Empty;
      m_StartCorner1 = default(Point);
      m_StartCorner2 = default(Point);
      m_EndCorner1 = default(Point);
      m_EndCorner2 = default(Point);
      m_StartAdditionalCorner1 = default(Point?);
      m_StartAdditionalCorner2 = default(Point?);
      m_EndAdditionalCorner1 = default(Point?);
      m_EndAdditionalCorner2 = default(Point?);
      m_IsStrokedStartCorner1 = true;
      m_IsStrokedStartCorner2 = true;
      m_IsStrokedEndCorner1 = true;
      m_IsStrokedEndCorner2 = true;
    }

    /// <summary>
    /// Copies model data and corners from prototype but not its geometries, so the copy hit-tests
    /// nothing until it is rendered; a null prototype throws ParameterException.
    /// </summary>
    public MapViewWallElement(MapViewWallElement prototype, int id = -1)
    {
      if (prototype == null)
      {
        throw new ParameterException("prototype", prototype, null);
      }

      m_IsDisposed = false;

      m_Id = id;

      m_Type = prototype.m_Type;
      m_StartPoint = prototype.m_StartPoint;
      m_EndPoint = prototype.m_EndPoint;
      m_Width = prototype.m_Width;
      m_VerticalOrientation = prototype.m_VerticalOrientation;
      m_HorizontalOrientation = prototype.m_HorizontalOrientation;
      m_Bend = prototype.m_Bend;
      m_Color = prototype.m_Color;

      m_Geometry = Geometry.Empty;
      m_StartPointGeometry = Geometry.Empty;
      m_EndPointGeometry = Geometry.Empty;
      m_StartPointMagnetGeometry = Geometry.Empty;
      m_EndPointMagnetGeometry = Geometry.Empty;

      m_StartCorner1 = prototype.m_StartCorner1;
      m_StartCorner2 = prototype.m_StartCorner2;
      m_EndCorner1 = prototype.m_EndCorner1;
      m_EndCorner2 = prototype.m_EndCorner2;
      m_StartAdditionalCorner1 = prototype.m_StartAdditionalCorner1;
      m_StartAdditionalCorner2 = prototype.m_StartAdditionalCorner2;
      m_EndAdditionalCorner1 = prototype.m_EndAdditionalCorner1;
      m_EndAdditionalCorner2 = prototype.m_EndAdditionalCorner2;
      m_IsStrokedStartCorner1 = prototype.m_IsStrokedStartCorner1;
      m_IsStrokedStartCorner2 = prototype.m_IsStrokedStartCorner2;
      m_IsStrokedEndCorner1 = prototype.m_IsStrokedEndCorner1;
      m_IsStrokedEndCorner2 = prototype.m_IsStrokedEndCorner2;
    }

    /// <summary>
    /// Repeated calls do nothing. Afterwards Bounds returns Rect.Empty and the Contains and Render
    /// methods throw.
    /// </summary>
    public void Dispose()
    {
      if (!m_IsDisposed)
      {
        m_Geometry = null;
        m_StartPointGeometry = null;
        m_EndPointGeometry = null;
        m_StartPointMagnetGeometry = null;
        m_EndPointMagnetGeometry = null;

        m_IsDisposed = true;
      }
    }

    /// <summary>
    /// Tests against the filled outline from the last Render, so position must be in target
    /// coordinates; before any Render the geometry is empty and the result is false.
    /// </summary>
    public bool Contains(Point position)
    {
      if (m_IsDisposed)
      {
        throw new ObjectDisposedException("Object was disposed.");
      }

      return m_Geometry.FillContains(position);
    }

    public bool ContainsStartPoint(Point position)
    {
      if (m_IsDisposed)
      {
        throw new ObjectDisposedException("Object was disposed.");
      }

      return m_StartPointGeometry.FillContains(position);
    }

    public bool ContainsEndPoint(Point position)
    {
      if (m_IsDisposed)
      {
        throw new ObjectDisposedException("Object was disposed.");
      }

      return m_EndPointGeometry.FillContains(position);
    }

    /// <summary>
    /// Magnet areas are wider than the handles: at scale 1 the handle radius is 7, while the magnet
    /// ellipse has radii 10.5 and 7 plus half the drawn wall thickness.
    /// </summary>
    public bool ContainsStartPointMagnet(Point position)
    {
      if (m_IsDisposed)
      {
        throw new ObjectDisposedException("Object was disposed.");
      }

      return m_StartPointMagnetGeometry.FillContains(position);
    }

    public bool ContainsEndPointMagnet(Point position)
    {
      if (m_IsDisposed)
      {
        throw new ObjectDisposedException("Object was disposed.");
      }

      return m_EndPointMagnetGeometry.FillContains(position);
    }

    /// <summary>
    /// Normal drawing entry: checks arguments, then draws pixel-snapped with no visual state.
    /// </summary>
    public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
    {
      if (m_IsDisposed)
        throw new ObjectDisposedException("Object was disposed.");

      if (renderer == null)
        throw new ParameterException("renderer", renderer, null);

      if (navigator == null)
        throw new ParameterException("navigator", navigator, null);

      this.Render(renderer, navigator, false);
    }

    public void Render(MapViewRenderer renderer, MapViewNavigator navigator, bool isDrag
      , VisualStateFlags state = VisualStateFlags.None)
    {
      if (m_IsDisposed)
      {
        throw new ObjectDisposedException("Object was disposed.");
      }

      if (renderer == null)
      {
        throw new ParameterException("renderer", renderer, null);
      }

      if (navigator == null)
      {
        throw new ParameterException("navigator", navigator, null);
      }

      // Angle is in radians; RotateTransform needs degrees.
      var radian = Angle;
      var angle = radian * 180 / Math.PI;

      // Averages the horizontal and vertical DPI scales into one factor used for all pixel
      // rounding.
      var dpiScaleValue = (renderer.DpiScale.DpiScaleX + renderer.DpiScale.DpiScaleY) / 2;

      // Wall width in target units, rounded to whole device pixels and never below one device
      // pixel. With width 32, scale 0.5 and DPI scale 1.25: 32·0.5·1.25 = 20 device pixels, giving
      // 16. It only sizes the magnet ellipses.
      var strokedThickness = Math.Max(1 / dpiScaleValue, Math.Round(m_Width * navigator.Scale * dpiScaleValue) / dpiScaleValue);
      // Up to DPI scale 2 the pen is exactly one device pixel (scale 1.5 gives 0.667); above that
      // it stays at 1 unit.
      var penThickness = dpiScaleValue <= 2 ? 1 / dpiScaleValue : 1;

      // Half the pen width shifts the guidelines so a one-pixel line is centred on a pixel instead
      // of straddling two.
      var guidelineOffset = penThickness / 2;

      // Corners are not recomputed when points or width change; they are computed here only while
      // all four are still default(Point), and the results stay in the fields.
      if (m_StartCorner1 == default(Point) && m_StartCorner2 == default(Point) &&
          m_EndCorner1 == default(Point) && m_EndCorner2 == default(Point))
      {
        Shaper.GetWallCorners(this, out m_StartCorner1, out m_StartCorner2, out m_EndCorner1, out m_EndCorner2);
      }

      // Clips to the overlap of the navigator's origin area, mapped to target coordinates, and the
      // target rectangle. This is the outermost push and is popped at the end of the method, so
      // every push in between must keep its own Pop.
      var geometry = Geometry.Combine(
        new RectangleGeometry(navigator.GetTargetCoords(navigator.OriginRectangle)),
        new RectangleGeometry(navigator.TargetRectangle),
        GeometryCombineMode.Intersect, null);
      renderer.Context.PushClip(geometry);

      Point startPoint;
      Point endPoint;
      // While dragging, coordinates are not snapped; otherwise they are rounded to the device
      // pixel grid.
      if (isDrag)
      {
        startPoint = navigator.GetTargetCoords(m_StartPoint);
        endPoint = navigator.GetTargetCoords(m_EndPoint);
      }
      else
      {
        startPoint = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_StartPoint), renderer.DpiScale);
        endPoint = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_EndPoint), renderer.DpiScale);
      }

      Brush background;
      Brush brush;
      // Separation and Overlapping both use a faint fill and a half-opaque outline, Overlapping in
      // fixed grey instead of the element color. In the normal state only walls and shelves get a
      // fill, and the outline is fully opaque.
      switch (state)
      {
        case VisualStateFlags.Separation:
          background = new SolidColorBrush(m_Color) {Opacity = 0.05};
          brush = new SolidColorBrush(m_Color) {Opacity = 0.5};
          break;

        case VisualStateFlags.Overlapping:
          background = new SolidColorBrush(Color.FromRgb(128, 128, 128)) {Opacity = 0.05};
          brush = new SolidColorBrush(Color.FromRgb(128, 128, 128)) {Opacity = 0.5};
          break;

        case VisualStateFlags.None:
        default:
          background = m_Type == WallElementType.Wall || m_Type == WallElementType.Shelf
            ? new SolidColorBrush(m_Color) {Opacity = 0.25}
            : null;
          brush = new SolidColorBrush(m_Color);
          break;
      }

      var pen = new Pen(brush, penThickness)
      {
        DashCap = PenLineCap.Square,
        StartLineCap = PenLineCap.Round,
        LineJoin = PenLineJoin.Round,
        EndLineCap = PenLineCap.Round
      };

      // 7·scale clamped to 7..8.4: scale 0.5 gives 7, 1.1 gives 7.7 and 2 gives 8.4.
      var imageSize = Math.Max(7, Math.Min(8.4, 7*navigator.Scale));
      m_StartPointGeometry = new EllipseGeometry(startPoint, imageSize, imageSize);
      m_EndPointGeometry = new EllipseGeometry(endPoint, imageSize, imageSize);
    
      // Each magnet ellipse turns to the wall direction at its own end. On an arc the tangent
      // differs from the chord by half the bend, subtracted at the start and added at the end; a
      // straight wall uses the chord angle at both ends.
      var transform  = new RotateTransform(angle - m_Bend / 2 * 180 / Math.PI, startPoint.X, startPoint.Y);
      m_StartPointMagnetGeometry = new EllipseGeometry(
        startPoint, imageSize*3/2, strokedThickness / 2 + imageSize, transform);
      
      transform = new RotateTransform(angle + m_Bend / 2 * 180 / Math.PI, endPoint.X, endPoint.Y);
      m_EndPointMagnetGeometry = new EllipseGeometry(
        endPoint, imageSize*3/2, strokedThickness / 2 + imageSize, transform);

      // The outline is also kept as m_Geometry for Contains and Bounds.
      var pathGeometry = new PathGeometry();
      var pathFigure = GetStrokeElement(navigator, renderer.DpiScale, isDrag);
      pathGeometry.Figures.Add(pathFigure);

      m_Geometry = pathGeometry;

      // Fill and hatch snap to the vertices without the half-pen offset, since they have no
      // stroke.
      if (background != null)
      {
        var guidelineSet = GetGuidelineSet(navigator, renderer.DpiScale, 0);
        renderer.Context.PushGuidelineSet(guidelineSet);
        renderer.Context.DrawGeometry(background, null, pathGeometry);

        if (m_Type == WallElementType.Shelf)
        {
          // Shelves get a diagonal hatch over the fill, aligned with the wall.
          renderer.Context.DrawGeometry(CreateHatchBrush(pen, radian, startPoint, endPoint), null, pathGeometry);
        }
        renderer.Context.Pop();
      }

      // The outline is drawn after fill and hatch, so it lies on top of them.
      var guidelineSet1 = GetGuidelineSet(navigator, renderer.DpiScale, guidelineOffset);
      renderer.Context.PushGuidelineSet(guidelineSet1);
      renderer.Context.DrawGeometry(null, pen, pathGeometry);
      renderer.Context.Pop();

      // Only doors and windows get interior lines; walls and shelves end here.
      switch (m_Type)
      {
        case WallElementType.Door:
        case WallElementType.Window:
          // Рисуем элементы реального обьекта
          DrawWindowOrDoor(renderer, navigator, pen, guidelineOffset, dpiScaleValue);
          break;
      }
     
      // Pops the clip pushed at the start.
      renderer.Context.Pop();
    }

    /// <summary>
    /// Builds a 10 by 10 unit tile whose line runs from (-5,15) to (15,-5), past the tile corners,
    /// so lines in neighbouring tiles join. The tile is rotated by the wall angle (radians
    /// converted to degrees) and then moved to the chord midpoint, so the pattern follows the wall.
    /// </summary>
    private Brush CreateHatchBrush(Pen pen, double angle, Point begin, Point end)
    {
      var middle = MathShape.MiddleLine(begin, end);
      // Changes the caller's pen in place; Render keeps using this pen for the outline drawn next.
      pen.EndLineCap = PenLineCap.Square;
      pen.StartLineCap = PenLineCap.Square;

      var transformRotate = new RotateTransform(angle*180/Math.PI);
      var transformTranslate = new TranslateTransform(middle.X, middle.Y);
      var transformGroup = new TransformGroup();
      transformGroup.Children.Add(transformRotate);
      transformGroup.Children.Add(transformTranslate);

      var hatchBrush = new DrawingBrush
      {
        TileMode = TileMode.Tile,
        Viewport = new Rect(0, 0, 10, 10),
        ViewportUnits = BrushMappingMode.Absolute,
        AlignmentX = AlignmentX.Center,
        AlignmentY = AlignmentY.Center,
        Transform = transformGroup,
        Drawing = new GeometryDrawing
        {
          Brush = Brushes.Transparent,
          Geometry = new LineGeometry(new Point(-5, 15), new Point(15, -5)),
          Pen = pen
        }
      };

      return hatchBrush;
    }

    /// <summary>
    /// Креирует гуйдлинии для граней стен
    /// </summary>
    private GuidelineSet GetGuidelineSet(MapViewNavigator navigator, DpiScale dpiScale, double offset)
    {
      // Adds one vertical and one horizontal guideline for each outline vertex, walking round the
      // outline from the start point. Each vertex is mapped to target coordinates, rounded to
      // device pixels and shifted by offset. Optional corners are added only when present, giving
      // six to ten entries per axis.
      var guidelineSet = new GuidelineSet();
      var point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_StartPoint), dpiScale);
      guidelineSet.GuidelinesX.Add(point.X + offset);
      guidelineSet.GuidelinesY.Add(point.Y + offset);
      if (m_StartAdditionalCorner1.HasValue)
      {
        point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_StartAdditionalCorner1.Value), dpiScale);
        guidelineSet.GuidelinesX.Add(point.X + offset);
        guidelineSet.GuidelinesY.Add(point.Y + offset);
      }

      point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_StartCorner1), dpiScale);
      guidelineSet.GuidelinesX.Add(point.X + offset);
      guidelineSet.GuidelinesY.Add(point.Y + offset);

      point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_EndCorner1), dpiScale);
      guidelineSet.GuidelinesX.Add(point.X + offset);
      guidelineSet.GuidelinesY.Add(point.Y + offset);
      if (m_EndAdditionalCorner1.HasValue)
      {        
        point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_EndAdditionalCorner1.Value), dpiScale);
        guidelineSet.GuidelinesX.Add(point.X + offset);
        guidelineSet.GuidelinesY.Add(point.Y + offset);
      }

      point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_EndPoint), dpiScale);
      guidelineSet.GuidelinesX.Add(point.X + offset);
      guidelineSet.GuidelinesY.Add(point.Y + offset);
      if (m_EndAdditionalCorner2.HasValue)
      {        
        point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_EndAdditionalCorner2.Value), dpiScale);
        guidelineSet.GuidelinesX.Add(point.X + offset);
        guidelineSet.GuidelinesY.Add(point.Y + offset);
      }

      point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_EndCorner2), dpiScale);
      guidelineSet.GuidelinesX.Add(point.X + offset);
      guidelineSet.GuidelinesY.Add(point.Y + offset);

      point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_StartCorner2), dpiScale);
      guidelineSet.GuidelinesX.Add(point.X + offset);
      guidelineSet.GuidelinesY.Add(point.Y + offset);
      if (m_StartAdditionalCorner2.HasValue)
      {        
        point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_StartAdditionalCorner2.Value), dpiScale);
        guidelineSet.GuidelinesX.Add(point.X + offset);
        guidelineSet.GuidelinesY.Add(point.Y + offset);
      }

      return guidelineSet;
    }

    /// <summary>
    /// Builds one figure starting at EndCorner1: along side 1 to StartCorner1 (a line, or an arc
    /// when bent), across the start through the optional corners and StartPoint to StartCorner2,
    /// back along side 2 to EndCorner2, then across the end through EndPoint to EndCorner1. The
    /// figure is not marked closed, but its last segment returns to its start point.
    /// </summary>
    private PathFigure GetStrokeElement(MapViewNavigator navigator, DpiScale dpiScale, bool isDrag)
    {
      /*
       * m_StartCorner1--------(m_StartAdditionalCorner1)(m_StartPoint)(m_StartAdditionalCorner2)--------m_StartCorner2
       *   \                                                                                              /
       *    )-m_EndCorner1-(m_EndAdditionalCorner1)(m_EndPoint)(m_EndAdditionalCorner2)-m_EndCorner2------(
       */

      double radiusFirstSideArc;
      double radiusSecondSideArc;
      Point arcCenter;
      // Radii are measured in model coordinates from each side's start corner to the arc centre;
      // GetArcSegment uses them only for corner angles, not for the drawn size.
      if (m_Bend != 0)
      {
        arcCenter = Shaper.GetCenterPointWallBend(m_StartPoint, m_EndPoint, m_Bend);
        radiusFirstSideArc = MathShape.LengthLine(m_StartCorner1, arcCenter);
        radiusSecondSideArc = MathShape.LengthLine(m_StartCorner2, arcCenter);
      }
      else
      {
        arcCenter = default(Point);
        radiusFirstSideArc = default(double);
        radiusSecondSideArc = default(double);
      }

      var figure = new PathFigure
      {
        StartPoint = isDrag
          ? navigator.GetTargetCoords(m_EndCorner1)
          : MathShape.GetRoundPoint(navigator.GetTargetCoords(m_EndCorner1), dpiScale)
      };

      LineSegment lineSegment;
      ArcSegment arcSegment;
      if (m_Bend == 0)
      {
        lineSegment = GetLineSegment(navigator, dpiScale, m_StartCorner1, isDrag);
        figure.Segments.Add(lineSegment);
      }
      else
      {
        arcSegment = GetArcSegment(navigator, dpiScale, m_StartCorner1, m_EndCorner1, m_Bend, radiusFirstSideArc, arcCenter
          , true, isDrag);
        figure.Segments.Add(arcSegment);
      }

      if (m_StartAdditionalCorner1.HasValue)
      {
        lineSegment = GetLineSegment(navigator, dpiScale, m_StartAdditionalCorner1.Value, isDrag);
        figure.Segments.Add(lineSegment);        
      }

      // At the start, the segment into StartPoint follows flag 1 and the one into
      // StartAdditionalCorner2 follows flag 2. The segment into StartCorner2 is stroked when that
      // additional corner exists or flag 2 is set.
      lineSegment = GetLineSegment(navigator, dpiScale, m_StartPoint, isDrag, m_IsStrokedStartCorner1);
      figure.Segments.Add(lineSegment);

      if (m_StartAdditionalCorner2.HasValue)
      {
        lineSegment = GetLineSegment(navigator, dpiScale, m_StartAdditionalCorner2.Value, isDrag, m_IsStrokedStartCorner2);
        figure.Segments.Add(lineSegment);
      }

      lineSegment = GetLineSegment(navigator, dpiScale, m_StartCorner2, isDrag,
        m_StartAdditionalCorner2.HasValue || m_IsStrokedStartCorner2);
      figure.Segments.Add(lineSegment);

      if (m_Bend == 0)
      {
        lineSegment = GetLineSegment(navigator, dpiScale, m_EndCorner2, isDrag);
        figure.Segments.Add(lineSegment);
      }
      else
      {
        arcSegment = GetArcSegment(navigator, dpiScale, m_StartCorner2, m_EndCorner2, m_Bend, radiusSecondSideArc, arcCenter
          , false, isDrag);
        figure.Segments.Add(arcSegment);
      }

      if (m_EndAdditionalCorner2.HasValue)
      {
        lineSegment = GetLineSegment(navigator, dpiScale, m_EndAdditionalCorner2.Value, isDrag);
        figure.Segments.Add(lineSegment);
      }

      // The end is crossed from side 2, so the segment into EndPoint follows the end flag 2 and
      // the segments after it the end flag 1. The last segment is stroked when
      // EndAdditionalCorner1 exists or flag 1 is set.
      lineSegment = GetLineSegment(navigator, dpiScale, m_EndPoint, isDrag, m_IsStrokedEndCorner2);
      figure.Segments.Add(lineSegment);

      if (m_EndAdditionalCorner1.HasValue)
      {
        lineSegment = GetLineSegment(navigator, dpiScale, m_EndAdditionalCorner1.Value, isDrag, m_IsStrokedEndCorner1);
        figure.Segments.Add(lineSegment);
      }

      lineSegment = GetLineSegment(navigator, dpiScale, m_EndCorner1, isDrag,
        m_EndAdditionalCorner1.HasValue || m_IsStrokedEndCorner1);
      figure.Segments.Add(lineSegment);

      return figure;
    }

    /// <summary>
    /// Maps one model point to target coordinates, snapped unless dragging; with IsSmoothJoin false
    /// the pen's round line join is applied at each vertex.
    /// </summary>
    private LineSegment GetLineSegment(MapViewNavigator navigator, DpiScale dpiScale, Point point, bool isDrag
      , bool isStroked = true)
    {
      return new LineSegment
      {
        Point = isDrag ? navigator.GetTargetCoords(point) : MathShape.GetRoundPoint(navigator.GetTargetCoords(point), dpiScale),
        IsSmoothJoin = false,
        IsStroked = isStroked
      };
    }

    /// <summary>
    /// The arc ends at startCorner on side 1 and at endCorner on side 2, matching the direction the
    /// outline travels on each side.
    /// </summary>
    private ArcSegment GetArcSegment(MapViewNavigator navigator, DpiScale dpiScale, Point startCorner, Point endCorner
      , double bend, double radius, Point center, bool isFirstSide, bool isDrag)
    {
      Point endCornerFirstSide;
      Point endCornerSecondSide;

      if (isFirstSide)
      {
        // Shaper supplies this side's ends; the two extra angles cover the arc between those ends
        // and the stored corners, negated when IsContainsArcPoint returns true, and they only
        // affect IsLargeArc.
        Shaper.GetWallCornersSide1(this, out endCornerFirstSide, out endCornerSecondSide);
      }
      else
      {
        Shaper.GetWallCornersSide2(this, out endCornerFirstSide, out endCornerSecondSide);
      }

      double angleFirstArc;
      if (endCornerFirstSide != startCorner)
      {
        angleFirstArc = MathShape.AngleArc(startCorner, endCornerFirstSide, radius);
        angleFirstArc *= MathShape.IsContainsArcPoint(endCornerFirstSide, center, bend, startCorner) ? -1 : 1;
      }
      else
      {
        angleFirstArc = 0;
      }

      double angleSecondArc;
      if (endCornerSecondSide != endCorner)
      {
        angleSecondArc = MathShape.AngleArc(endCorner, endCornerSecondSide, radius);
        angleSecondArc *= MathShape.IsContainsArcPoint(endCornerSecondSide, center, -bend, endCorner) ? -1 : 1;
      }
      else
      {
        angleSecondArc = 0;
      }

      var startSecondPoint = isDrag
        ? navigator.GetTargetCoords(startCorner)
        : MathShape.GetRoundPoint(navigator.GetTargetCoords(startCorner), dpiScale);
      var endSecondPoint = isDrag
        ? navigator.GetTargetCoords(endCorner)
        : MathShape.GetRoundPoint(navigator.GetTargetCoords(endCorner), dpiScale);
      // Size is the mean target-space distance of both possibly rounded ends from the centre, so
      // one radius stays close to both snapped ends.
      var linePoint = navigator.GetTargetCoords(center);
      var size = (MathShape.LengthLine(startSecondPoint, linePoint) + MathShape.LengthLine(endSecondPoint, linePoint)) / 2;
      
      var arcSegment = new ArcSegment();
      arcSegment.Point = isFirstSide ? startSecondPoint : endSecondPoint;
      arcSegment.Size = new Size(size, size);
      // The two sides are traversed in opposite directions, so the same bend sign gives opposite
      // sweeps: a positive bend is counterclockwise on side 1 and clockwise on side 2.
      arcSegment.SweepDirection = ((isFirstSide ? bend < 0 : bend > 0) ? SweepDirection.Clockwise : SweepDirection.Counterclockwise);      
      // Large when the total angle exceeds π: a 90 degree bend (1.571) with no corner adjustment
      // gives a small arc, and a 200 degree bend (3.491) gives a large one.
      arcSegment.IsLargeArc = Math.Abs(bend) + angleFirstArc + angleSecondArc > Math.PI;

      return arcSegment;
    }

    /// <summary>
    /// Создает геометрию двери или окна
    /// </summary>
    private void DrawWindowOrDoor(MapViewRenderer renderer, MapViewNavigator navigator, Pen pen, double s
      , double dpiScaleValue)
    {
      // Shaper gives a narrower outline p1..p4 at 3/8 of the wall width; its two sides, p1–p3 and
      // p2–p4, are drawn as the door or window jambs.
      Shaper.GetWallCorners(m_StartPoint, m_EndPoint, m_Width * 3 / 8, m_Bend, out var p1, out var p2, out var p3
                          , out var p4);

      // Each jamb is cut where it crosses the wall's end edge. That edge runs from the additional
      // corner to the corner when the additional corner exists and differs after rounding to 3
      // decimals; otherwise it runs from the wall point to the corner.
      var start = m_StartAdditionalCorner1.HasValue && 
        !Shaper.IsEqualPointsRounding(m_StartAdditionalCorner1.Value, m_StartCorner1, 3)
        ? MathShape.IntersectionTwoLine(p1, p3, m_StartAdditionalCorner1.Value, m_StartCorner1)
        : MathShape.IntersectionTwoLine(p1, p3, m_StartPoint, m_StartCorner1);
      var end = m_EndAdditionalCorner1.HasValue && 
        !Shaper.IsEqualPointsRounding(m_EndAdditionalCorner1.Value, m_EndCorner1, 3)
        ? MathShape.IntersectionTwoLine(p1, p3, m_EndAdditionalCorner1.Value, m_EndCorner1)
        : MathShape.IntersectionTwoLine(p1, p3, m_EndPoint, m_EndCorner1);
      DrawLineWithGuidelines(renderer, navigator, start, end, pen, s);

      start = m_StartAdditionalCorner2.HasValue &&
      !Shaper.IsEqualPointsRounding(m_StartAdditionalCorner2.Value, m_StartCorner2, 3)
        ? MathShape.IntersectionTwoLine(p2, p4, m_StartAdditionalCorner2.Value, m_StartCorner2)
        : MathShape.IntersectionTwoLine(p2, p4, m_StartPoint, m_StartCorner2);
      end = m_EndAdditionalCorner2.HasValue &&
      !Shaper.IsEqualPointsRounding(m_EndAdditionalCorner2.Value, m_EndCorner2, 3)
        ? MathShape.IntersectionTwoLine(p2, p4, m_EndAdditionalCorner2.Value, m_EndCorner2)
        : MathShape.IntersectionTwoLine(p2, p4, m_EndPoint, m_EndCorner2);
      DrawLineWithGuidelines(renderer, navigator, start, end, pen, s);

      if (m_Type == WallElementType.Window)
      {        
        // Windows add two cross lines between the narrow sides at the 7/9 proportion, taken once
        // from each direction. They also add two centreline pieces from each wall point to the 7/9
        // proportion of the chord.
        var proportion = 7.0 / 9;
        start = MathShape.ProportionPoint(p1, p3, proportion);
        end = MathShape.ProportionPoint(p2, p4, proportion);
        DrawLineWithGuidelines(renderer, navigator, start, end, pen, s);

        start = MathShape.ProportionPoint(p3, p1, proportion);
        end = MathShape.ProportionPoint(p4, p2, proportion);
        DrawLineWithGuidelines(renderer, navigator, start, end, pen, s);

        end = MathShape.ProportionPoint(m_StartPoint, m_EndPoint, proportion);
        DrawLineWithGuidelines(renderer, navigator, m_StartPoint, end, pen, s);

        start = MathShape.ProportionPoint(m_EndPoint, m_StartPoint, proportion);
        DrawLineWithGuidelines(renderer, navigator, start, m_EndPoint, pen, s);
      }
      else if (m_Type == WallElementType.Door)
      {
        // Создаем рисунок полотна двери
        var modelAngle = Angle;
        var modelDistance = Distance;
        // The chord direction (cos a, sin a) turned by 90 degrees, scaled by Distance times
        // VerticalOrientation, so the leaf is as long as the door and the sign picks the side. For
        // a chord along the x axis with orientation -1, the vector is (0, -Distance).
        var vector = new Vector(-modelDistance * Math.Sin(modelAngle) * m_VerticalOrientation,
          modelDistance * Math.Cos(modelAngle)* m_VerticalOrientation);

        start = m_HorizontalOrientation == 1 ? m_EndPoint : m_StartPoint;
        end = start + vector;
        DrawLineWithGuidelines(renderer, navigator, start, end, pen, s);

        // The swing arc is built in target coordinates from the leaf tip to the opposite wall
        // point; both lie Distance from the hinge, and the small arc with that radius is used.
        end = MathShape.GetRoundPoint(navigator.GetTargetCoords(end), renderer.DpiScale);
        var figure = new PathFigure
        {
          StartPoint = end
        };

        start = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_HorizontalOrientation == 1 ? m_StartPoint : m_EndPoint),
          renderer.DpiScale);
        // Distance in target units, rounded to whole device pixels like the wall thickness.
        var modelDistanceScaled = Math.Round(modelDistance*navigator.Scale*dpiScaleValue)/dpiScaleValue;
        var arcSegment = new ArcSegment();
        arcSegment.Point = start;
        arcSegment.Size = new Size(modelDistanceScaled, modelDistanceScaled);
        // Equal orientations sweep clockwise, differing ones counterclockwise, which keeps the arc
        // on the leaf side.
        arcSegment.SweepDirection = m_HorizontalOrientation == m_VerticalOrientation
          ? SweepDirection.Clockwise
          : SweepDirection.Counterclockwise;
        arcSegment.IsLargeArc = false;
        figure.Segments.Add(arcSegment);

        var pathGeometry = new PathGeometry();
        pathGeometry.Figures.Add(figure);

        // Guidelines at the arc ends, shifted by s, put the arc on the same pixel grid as the
        // straight door lines.
        var guidelineSet = new GuidelineSet();
        guidelineSet.GuidelinesX.Add(start.X + s);
        guidelineSet.GuidelinesX.Add(end.X + s);
        guidelineSet.GuidelinesY.Add(start.Y + s);
        guidelineSet.GuidelinesY.Add(end.Y + s);

        renderer.Context.PushGuidelineSet(guidelineSet);
        renderer.Context.DrawGeometry(null, pen, pathGeometry);
        renderer.Context.Pop();
      }
    }

    /// <summary>
    /// Takes model points, maps and rounds them, and pushes and pops its own guideline set around
    /// the line, leaving the context as it was. s is the half-pen offset from Render.
    /// </summary>
    private void DrawLineWithGuidelines(MapViewRenderer renderer, MapViewNavigator navigator, 
      Point start, Point end, Pen pen, double s)
    {
      var guidelineSet = new GuidelineSet();
      start = MathShape.GetRoundPoint(navigator.GetTargetCoords(start), renderer.DpiScale);
      end = MathShape.GetRoundPoint(navigator.GetTargetCoords(end), renderer.DpiScale);
      guidelineSet.GuidelinesX.Add(start.X + s);
      guidelineSet.GuidelinesX.Add(end.X + s);
      guidelineSet.GuidelinesY.Add(start.Y + s);
      guidelineSet.GuidelinesY.Add(end.Y + s);

      renderer.Context.PushGuidelineSet(guidelineSet);
      renderer.Context.DrawLine( pen, start, end);
      renderer.Context.Pop();
    }
  }
}
