/*
 * Models one plan element of type Wall, Shelf, Window or Door as a straight or bent band between
 * two model points, and draws it through a MapViewRenderer. Property setters store model values
 * and raise the base invalidation event. Render converts the element to target coordinates through
 * the navigator, computes corner points with Shaper while none are set, builds a closed outline,
 * and keeps that outline and several hit-test ellipses for the Contains methods. Called without a
 * navigator, the same outline builder gives a model-space contour that HasContourCrossings tests
 * for self-intersection, using line and arc routines and a four-entry cache. After Dispose the
 * stored geometries are gone, and Render and the hit tests throw.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Exceptions;
using MathShape = LorlaTo.Controls.MathShape;

namespace LorlaTo.Controls.Planning
{
    /// <summary>
    /// Wall element visual on plan.
    /// </summary>
    /// <seealso cref="LorlaTo.Controls.Planning.MapViewElement" />
    /// <seealso cref="System.IDisposable" />
    public class MapViewWallElement : MapViewElement, IDisposable
    {
        #region Constants

        /// <summary>
        /// Lengths and offsets below this count as zero in the contour crossing tests. It drops
        /// near-zero edges, trims the ends of segments, and rejects near-tangent contacts. It is
        /// squared where it is compared with squared lengths.
        /// </summary>
        private const double CONTOUR_TOLERANCE = 0.0000001;

        #endregion

        #region Static members

        /// <summary>
        /// Gray brush from the application resources, used for the Overlapping visual state.
        /// TryFindResource returns null for a missing key, so a missing resource leaves this null.
        /// </summary>
        private static readonly Brush s_OverlapBrush;
        /// <summary>
        /// Fill brush of the hatch tile drawing that CreateHatchBrush builds for shelves.
        /// </summary>
        private static readonly Brush s_TransparentBrush;

        #endregion

        #region Instance members

        /// <summary>
        /// Caches HasContourCrossings results, keyed by every field that moves the contour: axis
        /// points, width, bend and all eight corner points, with the last five in an inner tuple.
        /// It never holds more than four entries, and it is cleared all at once when full instead
        /// of dropping single entries. Stroke flags are not in the key, and the crossing test does
        /// not read them either.
        /// </summary>
        private readonly Dictionary<(
            Point m_StartPoint,
            Point m_EndPoint,
            double m_Width,
            double m_Bend,
            Point m_StartCorner1,
            Point m_StartCorner2,
            Point m_EndCorner1,
            (Point m_EndCorner2,
            Point? m_StartAdditionalCorner1,
            Point? m_StartAdditionalCorner2,
            Point? m_EndAdditionalCorner1,
            Point? m_EndAdditionalCorner2)
        ), bool> m_ContourChecks = new Dictionary<(
            Point m_StartPoint,
            Point m_EndPoint,
            double m_Width,
            double m_Bend,
            Point m_StartCorner1,
            Point m_StartCorner2,
            Point m_EndCorner1,
            (Point m_EndCorner2,
            Point? m_StartAdditionalCorner1,
            Point? m_StartAdditionalCorner2,
            Point? m_EndAdditionalCorner1,
            Point? m_EndAdditionalCorner2)
        ), bool>();

        /// <summary>
        /// Set once by Dispose; from then on Render and every Contains method throw
        /// ObjectDisposedException.
        /// </summary>
        private bool m_IsDisposed = false;
        private readonly int m_Id;
        /// <summary>
        /// Outline from the latest Render, in target coordinates. Bounds, Contains and the fill and
        /// stroke passes read it. It starts as Geometry.Empty, so hit tests return false until the
        /// first Render.
        /// </summary>
        private Geometry m_Geometry;
        private SolidColorBrush m_Brush;
        private WallElementType m_Type;
        private Point m_StartPoint;
        private Point m_EndPoint;
        /// <summary>
        /// Wall thickness in model units: 32 from the first constructor, the given width from the
        /// second, and the prototype's width in the copy constructor.
        /// </summary>
        private double m_Width;
        /// <summary>
        /// Stored in radians, although the Bend setter takes degrees. Zero means a straight wall.
        /// The sign decides the sweep direction of both long sides in GetArcSegment.
        /// </summary>
        private double m_Bend;

        /// <summary>
        /// Door orientation. The constructors set it to -1. VerticalOrientation multiplies the door
        /// leaf vector, so its sign picks the side. HorizontalOrientation is only compared with 1
        /// to choose the hinge end.
        /// </summary>
        private int m_VerticalOrientation;
        private int m_HorizontalOrientation;

        /// <summary>
        /// Corners of the two long sides, in model coordinates. Render asks Shaper for them only
        /// while all four equal (0,0), so corners set through the properties are kept as given.
        /// </summary>
        private Point m_StartCorner1;
        private Point m_StartCorner2;
        private Point m_EndCorner1;
        private Point m_EndCorner2;

        /// <summary>
        /// Optional extra outline vertices at each end, placed between a corner and the axis end
        /// point. Null leaves them out of the outline, the guidelines and the window or door end
        /// lines.
        /// </summary>
        private Point? m_StartAdditionalCorner1;
        private Point? m_StartAdditionalCorner2;
        private Point? m_EndAdditionalCorner1;
        private Point? m_EndAdditionalCorner2;

        /// <summary>
        /// Passed as IsStroked to the end-cap edges in GetStrokeElement. False leaves that edge
        /// undrawn by the pen but still part of the filled and hit-tested area.
        /// </summary>
        private bool m_IsStrokedStartCorner1 = true;
        private bool m_IsStrokedStartCorner2 = true;
        private bool m_IsStrokedEndCorner1 = true;
        private bool m_IsStrokedEndCorner2 = true;

        private bool m_IsHoverBegin = false;
        private bool m_IsHoverEnd = false;

        /// <summary>
        /// Hit areas from the latest Render, in target coordinates: a circle around each axis end
        /// point, and a larger rotated ellipse (the magnet) around each.
        /// </summary>
        private Geometry m_StartPointGeometry;
        private Geometry m_EndPointGeometry;
        private Geometry m_StartPointMagnetGeometry;
        private Geometry m_EndPointMagnetGeometry;

        #endregion

        #region Class members

        /// <summary>
        /// Gets the bound rectangle.
        /// </summary>
        /// <value>
        /// The bound rectangle.
        /// </value>
        public Rect Bounds
        {
            // Target-space bounds of the last rendered outline. It is Rect.Empty before the first
            // Render, because the geometry is Geometry.Empty, and after Dispose, because the
            // geometry is null.
            get { return m_Geometry?.Bounds ?? Rect.Empty; }
        }

        /// <summary>
        /// Обертывающий прямоугольник элемента стены
        /// </summary>
        public Rect BoundsPosition
        {
            get
            {
                // Model-space box. For a bent wall Shaper computes it from the arc. The straight
                // branch spans only the two axis points and ignores width: axis (0,0) to (10,5)
                // gives a 10 by 5 rectangle whatever the width.
                if (m_Bend != 0)
                {
                    return Shaper.GetBoundsBentWallElement(m_StartPoint, m_EndPoint, m_Bend);
                }
                else
                {
                    return new Rect(m_StartPoint, m_EndPoint);
                }
            }
        }

        /// <summary>
        /// Brush.
        /// </summary>
        public SolidColorBrush Brush
        {
            get => m_Brush;
            set
            {
                if (m_Brush != value)
                {
                    m_Brush = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Position.
        /// </summary>
        public Point Position
        {
            get
            {
                // Centre of BoundsPosition. For a bent wall this is the centre of the arc's box,
                // not the midpoint of the chord.
                var r = BoundsPosition;
                return new Point((r.Left + r.Right) / 2, (r.Top + r.Bottom) / 2);
            }
        }

        /// <summary>
        /// Идентификатор Wall
        /// </summary>
        public int Id
        {
            get { return m_Id; }
        }

        /// <summary>
        /// Позиция первой точки Wall.
        /// </summary>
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

        /// <summary>
        /// Позиция второй точки Wall.
        /// </summary>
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

        /// <summary>
        /// Толщина Wall.
        /// </summary>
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
        /// Дуга между позицией первой и второй точки
        /// </summary>
        public double Bend
        {
            get { return m_Bend; }
            set
            {
                // Converts degrees to radians before comparing, so the getter returns radians.
                // Setting the same angle twice raises only one invalidation. Example: 90 is stored
                // as about 1.5708.
                var bend = value * Math.PI / 180;
                if (m_Bend != bend)
                {
                    m_Bend = bend;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Проверяет изгиб на невыступание точек начала и конца за ширину допустимой зоны изгиба
        /// </summary>
        public bool IsCheckBend()
        {
            // Converts the stored radians back to degrees, because the overload below expects
            // degrees.
            return IsCheckBend(m_Bend * 180 / Math.PI);
        }

        /// <summary>
        /// Проверяет изгиб на невыступание точек начала и конца за ширину допустимой зоны изгиба
        /// </summary>
        /// <param name="bend">Значение изгиба</param>
        public bool IsCheckBend(double bend)
        {
            // Zero bend is a straight wall and always passes. This also avoids dividing by sin(0).
            if (bend == 0)
            {
                return true;
            }
            else
            {
                // Distance / |2·sin(bend/2)| is the radius of the circular arc whose chord is the
                // axis and whose central angle is the bend. The check passes while that radius is
                // at least half the width. Example with width 32: distance 100 and bend 60° give
                // sin 30° = 0.5, so the radius is 100 ≥ 16 and the check passes. Distance 10 and
                // bend 180° give radius 5 < 16, so it fails.
                return Distance / Math.Abs(2 * Math.Sin(bend / 2 * Math.PI / 180)) >= Width / 2;
            }
        }

        /// <summary>
        /// Проверяет значение bend и если оно выходит за ширину допустимой зоны такого изгиба, то делает изгиб равным ширине допустимой зоны 
        /// </summary>
        public void UpdatedCheckBend()
        {
            if (!IsCheckBend())
            {
                // Picks the bend whose arc radius is exactly Width/2. Solving
                // Distance/(2·sin(θ/2)) = Width/2 gives θ = 2·asin(Distance/Width), and the old
                // sign is kept. This runs only after a failed check, so for a positive width
                // Distance/Width is below 1 and Asin is defined. Example: distance 10, width 32
                // gives 2·asin(0.3125) ≈ 0.636 rad (about 36.4°), radius 16. It writes the radians
                // field directly, skipping the setter's conversion and its invalidation event.
                m_Bend = Math.Sign(m_Bend) * 2 * Math.Asin(Distance / Width);
            }
        }

        /// <summary>
        /// Wall's type.
        /// </summary>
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

        /// <summary>
        /// Only DrawWindowOrDoor reads this, as the sign and factor of the door leaf vector;
        /// changing it invalidates the element.
        /// </summary>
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

        /// <summary>
        /// Only compared with 1: a value of 1 puts the door hinge at EndPoint, any other value puts
        /// it at StartPoint.
        /// </summary>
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
        /// Расстояние между двумя точками
        /// </summary>
        public double Distance
        {
            get
            {
                // Straight chord between the axis points, also for bent walls; Length gives the
                // distance along the arc.
                return MathShape.LengthLine(m_StartPoint, m_EndPoint);
            }
        }

        /// <summary>
        /// Длина стены
        /// </summary>
        public double Length
        {
            get
            {
                if (m_Bend != 0)
                {
                    // Arc length r·|θ| with the bend in radians. Example: if Shaper gives radius
                    // 50 for a bend of π, the result is about 157.1, while Distance is 100.
                    return Math.Abs(Shaper.GetRadiusWallBend(m_StartPoint, m_EndPoint, m_Bend) * m_Bend);
                }
                else
                {
                    return MathShape.LengthLine(m_StartPoint, m_EndPoint);
                }
            }
        }

        /// <summary>
        ///  Угол между осью абсцисс и отрезком
        /// </summary>
        public double Angle
        {
            get
            {
                // In radians: Render converts it to degrees for its transforms, and
                // DrawWindowOrDoor passes it straight to Sin and Cos.
                return MathShape.AngleAxisX(m_StartPoint, m_EndPoint);
            }
        }

        /// <summary>
        /// Является стеной выставленной строго горизонтально или вертикально
        /// </summary>
        public bool CheckingStraightWall
        {
            get
            {
                return MathShape.CheckingStraightWall(Angle);
            }
        }

        public bool CheckingRightWall
        {
            get
            {
                return MathShape.CheckingRightWall(Angle);
            }
        }

        /// <summary>
        /// Координаты дополнительных точек на первом краю стены 
        /// для построений расставки стен стальтой как представлено еа рисунках №1,5,7,9
        /// </summary>
        public Point StartCorner1
        {
            get
            {
                return m_StartCorner1;
            }
            set
            {
                // The corner setters here and below store the value without raising the
                // invalidated event. The contour cache key includes every corner, so a changed
                // corner gets a fresh crossing check.
                m_StartCorner1 = value;
            }
        }

        public Point StartCorner2
        {
            get
            {
                return m_StartCorner2;
            }
            set
            {
                m_StartCorner2 = value;
            }
        }

        public Point EndCorner1
        {
            get
            {
                return m_EndCorner1;
            }
            set
            {
                m_EndCorner1 = value;
            }
        }

        public Point EndCorner2
        {
            get
            {
                return m_EndCorner2;
            }
            set
            {
                m_EndCorner2 = value;
            }
        }

        /// <summary>
        /// Координаты дополнительных точек на первом краю стены для построений расставки стен стальтой как представлено еа рисунках №12 ,16
        /// </summary>
        public Point? StartAdditionalCorner1
        {
            get
            {
                return m_StartAdditionalCorner1;
            }
            set
            {
                m_StartAdditionalCorner1 = value;
            }
        }

        public Point? StartAdditionalCorner2
        {
            get
            {
                return m_StartAdditionalCorner2;
            }
            set
            {
                m_StartAdditionalCorner2 = value;
            }
        }

        public Point? EndAdditionalCorner1
        {
            get
            {
                return m_EndAdditionalCorner1;
            }
            set
            {
                m_EndAdditionalCorner1 = value;
            }
        }

        public Point? EndAdditionalCorner2
        {
            get
            {
                return m_EndAdditionalCorner2;
            }
            set
            {
                m_EndAdditionalCorner2 = value;
            }
        }

        /// <summary>
        /// Состояние содержания курсора мыши на начале стены
        /// </summary>
        public bool IsHoverBegin
        {
            get => m_IsHoverBegin;
            set
            {
                if (m_IsHoverBegin != value)
                {
                    m_IsHoverBegin = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Состояние содержания курсора мыши на конце стены
        /// </summary>
        public bool IsHoverEnd
        {
            get => m_IsHoverEnd;
            set
            {
                if (m_IsHoverEnd != value)
                {
                    m_IsHoverEnd = value;
                    RaiseInvalidatedEvent();
                }
            }
        }
        /// <summary>
        /// The four stroke flags are plain stored values without invalidation. GetStrokeElement
        /// reads them on the next outline build.
        /// </summary>
        public bool IsStrokedStartCorner1
        {
            get
            {
                return m_IsStrokedStartCorner1;
            }
            set
            {
                m_IsStrokedStartCorner1 = value;
            }
        }

        public bool IsStrokedStartCorner2
        {
            get
            {
                return m_IsStrokedStartCorner2;
            }
            set
            {
                m_IsStrokedStartCorner2 = value;
            }
        }

        public bool IsStrokedEndCorner1
        {
            get
            {
                return m_IsStrokedEndCorner1;
            }
            set
            {
                m_IsStrokedEndCorner1 = value;
            }
        }

        public bool IsStrokedEndCorner2
        {
            get
            {
                return m_IsStrokedEndCorner2;
            }
            set
            {
                m_IsStrokedEndCorner2 = value;
            }
        }

        /// <summary>
        /// Inits a new instance of the <see cref="MapViewWallElement"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="point">The position.</param>
        /// <param name="type">The type.</param>
        public MapViewWallElement(int id, Point point, WallElementType type)
        {
            // Start and end coincide at the given point, so a new wall has zero length until
            // EndPoint is set. Corners stay at (0,0), so the first Render computes them.
            m_IsDisposed = false;
            m_Id = id;
            m_Type = type;
            m_StartPoint = point;
            m_EndPoint = point;
            m_Width = 32;
            m_Brush = null;
            m_VerticalOrientation = -1;
            m_HorizontalOrientation = -1;
            m_Bend = 0;
            m_Geometry = Geometry.Empty;
            m_StartPointGeometry = Geometry.Empty;
            m_EndPointGeometry = Geometry.Empty;
            m_StartPointMagnetGeometry = Geometry.Empty;
            m_EndPointMagnetGeometry = Geometry.Empty;
            m_StartCorner1 = default;
            m_StartCorner2 = default;
            m_EndCorner1 = default;
            m_EndCorner2 = default;
            m_StartAdditionalCorner1 = default;
            m_StartAdditionalCorner2 = default;
            m_EndAdditionalCorner1 = default;
            m_EndAdditionalCorner2 = default;
            m_IsStrokedStartCorner1 = true;
            m_IsStrokedStartCorner2 = true;
            m_IsStrokedEndCorner1 = true;
            m_IsStrokedEndCorner2 = true;
            m_IsHoverBegin = false;
            m_IsHoverEnd = false;
        }

        /// <summary>
        /// Inits a new instance of the <see cref="MapViewWallElement"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="point">The position.</param>
        /// <param name="type">The type.</param>
        /// <param name="width">The width.</param>
        public MapViewWallElement(int id, Point point, int type, double width)
        {
            m_IsDisposed = false;
            m_Id = id;
            // An integer type that is not a WallElementType value falls back to Wall instead of
            // throwing.
            m_Type = Enum.IsDefined(typeof(WallElementType), type) ? (WallElementType)type : WallElementType.Wall;
            m_StartPoint = point;
            m_EndPoint = point;
            m_Width = width;
            m_Brush = null;
            m_VerticalOrientation = -1;
            m_HorizontalOrientation = -1;
            m_Bend = 0;
            m_Geometry = Geometry.Empty;
            m_StartPointGeometry = Geometry.Empty;
            m_EndPointGeometry = Geometry.Empty;
            m_StartPointMagnetGeometry = Geometry.Empty;
            m_EndPointMagnetGeometry = Geometry.Empty;
            m_StartCorner1 = default;
            m_StartCorner2 = default;
            m_EndCorner1 = default;
            m_EndCorner2 = default;
            m_StartAdditionalCorner1 = default;
            m_StartAdditionalCorner2 = default;
            m_EndAdditionalCorner1 = default;
            m_EndAdditionalCorner2 = default;
            m_IsStrokedStartCorner1 = true;
            m_IsStrokedStartCorner2 = true;
            m_IsStrokedEndCorner1 = true;
            m_IsStrokedEndCorner2 = true;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public MapViewWallElement(MapViewWallElement prototype, int id = -1)
        {
            if (prototype == null)
            {
                throw new ParameterException(nameof(prototype), prototype);
            }

            m_IsDisposed = false;
            // The id is not copied: the copy gets the given id, or -1 by default.
            m_Id = id;
            m_Type = prototype.m_Type;
            m_StartPoint = prototype.m_StartPoint;
            m_EndPoint = prototype.m_EndPoint;
            m_Width = prototype.m_Width;
            m_VerticalOrientation = prototype.m_VerticalOrientation;
            m_HorizontalOrientation = prototype.m_HorizontalOrientation;
            m_Bend = prototype.m_Bend;
            // SolidColorBrush is a reference type, so the copy and the prototype hold the same
            // brush object.
            m_Brush = prototype.m_Brush;
            // Rendered and hit-test geometries start empty, so the copy hit-tests as nothing until
            // it is rendered. Hover flags and the contour cache are not copied either.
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

        static MapViewWallElement()
        {
            // Runs once, before first use of the type, and needs Application.Current. Failed
            // lookups give null brushes.
            s_OverlapBrush = (Brush)Application.Current.TryFindResource("Brush_FF808080");
            s_TransparentBrush = (Brush)Application.Current.TryFindResource("Brush_00FFFFFF");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Releases the geometries and cached data of this instance.
        /// </summary>
        public override void Dispose()
        {
            // The geometries are dropped by setting them to null and the cache is emptied.
            // base.Dispose still runs on every call, including repeated ones.
            if (!m_IsDisposed)
            {
                m_Geometry = null;
                m_StartPointGeometry = null;
                m_EndPointGeometry = null;
                m_StartPointMagnetGeometry = null;
                m_EndPointMagnetGeometry = null;
                m_ContourChecks.Clear();
                m_IsDisposed = true;
            }
            base.Dispose();
        }

        /// <summary>
        /// Determines whether this instance contains the specified position.
        /// </summary>
        /// <param name="position">Targed position.</param>
        /// <returns>true if this instance contains the specified position, otherwise false.</returns>
        public bool Contains(Point position)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            // Tests against the outline of the last Render, so the position must be in the same
            // target coordinates. It returns false before the first Render.
            return m_Geometry.FillContains(position);
        }

        /// <summary>
        /// Determines whether this instance contains the specified position on start point.
        /// </summary>
        /// <param name="position">Targed position.</param>
        /// <returns>true if this instance contains the specified position, otherwise false.</returns>
        public bool ContainsStartPoint(Point position)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            // Start handle circle: radius 7 to 8.4 target units around the rendered start point,
            // rebuilt on every Render.
            return m_StartPointGeometry.FillContains(position);
        }

        /// <summary>
        /// Determines whether this instance contains the specified position on end point.
        /// </summary>
        /// <param name="position">Targed position.</param>
        /// <returns>true if this instance contains the specified position, otherwise false.</returns>
        public bool ContainsEndPoint(Point position)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            return m_EndPointGeometry.FillContains(position);
        }

        /// <summary>
        /// Determines whether this instance contains the specified position on Start Point Magnet.
        /// </summary>
        /// <param name="position">Targed position.</param>
        /// <returns>true if this instance contains the specified position, otherwise false.</returns>
        public bool ContainsStartPointMagnet(Point position)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            // Magnet ellipse around the start point. It is larger than the handle circle and
            // turned with the wall, so a point can hit it without hitting the handle.
            return m_StartPointMagnetGeometry.FillContains(position);
        }

        /// <summary>
        /// Determines whether this instance contains the specified position on End Point Magnet.
        /// </summary>
        /// <param name="position">Targed position.</param>
        /// <returns>true if this instance contains the specified position, otherwise false.</returns>
        public bool ContainsEndPointMagnet(Point position)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            return m_EndPointMagnetGeometry.FillContains(position);
        }

        /// <summary>
        /// Renders this instance using the specified renderer.
        /// </summary>
        /// <param name="renderer">The renderer.</param>
        /// <param name="navigator">The navigator.</param>
        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            if (renderer == null)
            {
                throw new ParameterException(nameof(renderer), renderer);
            }
            if (navigator == null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }
            // Renders as not dragged, with no special state, clipped to the visible area, and at
            // stroke scale 1.
            Render(renderer, navigator, false, VisualStateFlags.None);
        }

        public void Render(MapViewRenderer renderer, MapViewNavigator navigator, bool isClipContext, double scaleProportion = 1.0)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            if (renderer == null)
            {
                throw new ParameterException(nameof(renderer), renderer);
            }
            if (navigator == null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }
            // Same as the override, but the caller chooses clipping and the stroke scale
            // proportion.
            Render(renderer, navigator, false, VisualStateFlags.None, isClipContext, scaleProportion);
        }

        /// <summary>
        /// Renders this instance in the specified visual state.
        /// </summary>
        /// <param name="renderer">The renderer.</param>
        /// <param name="navigator">The navigator.</param>
        /// <param name="isDrag">Whether the element is being dragged.</param>
        /// <param name="state">The visual state.</param>
        /// <param name="isClipContext">Whether to clip to the visible area.</param>
        /// <param name="scaleProportion">The stroke scale proportion.</param>
        public void Render(MapViewRenderer renderer, MapViewNavigator navigator, bool isDrag, VisualStateFlags state, bool isClipContext = true, double scaleProportion = 1.0)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            if (renderer == null)
            {
                throw new ParameterException(nameof(renderer), renderer);
            }
            if (navigator == null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }

            var angle = Angle;
            var angleDegrees = angle * 180 / Math.PI;
            // Average of the horizontal and vertical DPI scale, used to snap lengths to whole
            // device pixels.
            var dpiScaleValue = (renderer.DpiScale.DpiScaleX + renderer.DpiScale.DpiScaleY) / 2;
            // Wall width in target units, rounded to whole device pixels, at least one device
            // pixel. Example: width 32, navigator scale 0.5, DPI 1.25 give 20 pixels, so the
            // result is 20/1.25 = 16. Only the magnet ellipses use it.
            var width = Math.Max(1 / dpiScaleValue, Math.Round(m_Width * navigator.Scale * dpiScaleValue) / dpiScaleValue);
            // Pen thickness is one device pixel when the DPI scale is 2 or less, otherwise one
            // target unit, then divided by scaleProportion. Example: DPI 1.5 gives 0.667 units;
            // DPI 3 gives 1 unit, which is 3 pixels.
            var thickness = (dpiScaleValue <= 2 ? 1 / dpiScaleValue : 1) / scaleProportion;
            var halfThickness = thickness / 2;

            // Fills in the corners from the current axis and width, with Shaper writing straight
            // into the fields. Once any corner is non-zero, later Renders reuse the stored corners
            // as they are.
            if (m_StartCorner1 == default(Point)
                && m_StartCorner2 == default(Point)
                && m_EndCorner1 == default(Point)
                && m_EndCorner2 == default(Point))
            {
                Shaper.GetWallCorners(this, out m_StartCorner1, out m_StartCorner2, out m_EndCorner1, out m_EndCorner2);
            }

            if (isClipContext)
            {
                // Clip is the navigator's origin rectangle in target coordinates, intersected with
                // the render bounds. It is the first push and is popped last.
                var clip = Rect.Intersect(navigator.GetTargetCoords(navigator.OriginRectangle), renderer.GetRenderBounds(navigator));
                renderer.Context.PushClip(new RectangleGeometry(clip));
            }

            Point start;
            Point end;
            // While dragging, the axis points are transformed without pixel rounding.
            // GetStrokeElement receives the same flag, so the outline matches the handles.
            if (isDrag)
            {
                start = navigator.GetTargetCoords(m_StartPoint);
                end = navigator.GetTargetCoords(m_EndPoint);
            }
            else
            {
                start = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_StartPoint), renderer.DpiScale);
                end = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_EndPoint), renderer.DpiScale);
            }

            Brush brush;
            double fillOpacity;
            double strokeOpacity;
            // State is a flags enum but is matched by equality, so a combined value such as
            // Separation|Overlapping takes the default branch. Both named states draw a 0.05 fill
            // and a half-opacity stroke; Overlapping swaps in the gray brush. The default branch
            // fills only Wall and Shelf, at 0.25; other types get no fill pass.
            switch (state)
            {
                case VisualStateFlags.Separation:
                    brush = m_Brush;
                    fillOpacity = 0.05;
                    strokeOpacity = 0.5;
                    break;
                case VisualStateFlags.Overlapping:
                    brush = s_OverlapBrush;
                    fillOpacity = 0.05;
                    strokeOpacity = 0.5;
                    break;
                default:
                    brush = m_Brush;
                    fillOpacity = m_Type == WallElementType.Wall || m_Type == WallElementType.Shelf ? 0.25 : 0;
                    strokeOpacity = 1;
                    break;
            }

            // One pen draws the outline, the shelf hatch and the window or door lines. For
            // shelves, CreateHatchBrush changes its line caps to Square before the outline is
            // stroked.
            var pen = new Pen(brush, thickness)
            {
                DashCap = PenLineCap.Square,
                StartLineCap = PenLineCap.Round,
                LineJoin = PenLineJoin.Round,
                EndLineCap = PenLineCap.Round
            };

            // Handle radius follows the zoom: 7·scale clamped to the range 7 to 8.4. Example:
            // scale 0.5 gives 7, 1.1 gives 7.7, 2 gives 8.4.
            var radius = Math.Max(7, Math.Min(8.4, 7 * navigator.Scale));
            m_StartPointGeometry = new EllipseGeometry(start, radius, radius);
            m_EndPointGeometry = new EllipseGeometry(end, radius, radius);

            // Magnet ellipses are 1.5·radius along the wall and half the snapped width plus the
            // radius across it. Each is turned to the axis angle shifted by half the bend, in
            // opposite senses at the two ends. Example: angle 0, bend 0, radius 7, width 16 give a
            // 10.5 by 15 ellipse aligned with the X axis.
            var rotate = new RotateTransform(angleDegrees - m_Bend / 2 * 180 / Math.PI, start.X, start.Y);
            m_StartPointMagnetGeometry = new EllipseGeometry(start, radius * 3 / 2, width / 2 + radius, rotate);
            rotate = new RotateTransform(angleDegrees + m_Bend / 2 * 180 / Math.PI, end.X, end.Y);
            m_EndPointMagnetGeometry = new EllipseGeometry(end, radius * 3 / 2, width / 2 + radius, rotate);

            var geometry = new PathGeometry();
            geometry.Figures.Add(GetStrokeElement(navigator, renderer.DpiScale, isDrag));
            // The outline is stored before any drawing, so hit tests made after this call match
            // what is on screen.
            m_Geometry = geometry;

            if (m_Type == WallElementType.Shelf)
            {
                // The hatch is drawn first and with no pen, so the fill and stroke that follow
                // paint over it.
                renderer.Context.DrawGeometry(CreateHatchBrush(pen, angle, start, end), null, geometry);
            }

            if (fillOpacity != 0)
            {
                // Opacity, then guidelines, are pushed and then popped in reverse order.
                // Guidelines with zero offset snap the fill to the outline vertices.
                renderer.Context.PushOpacity(fillOpacity);
                renderer.Context.PushGuidelineSet(GetGuidelineSet(navigator, renderer.DpiScale, 0));
                renderer.Context.DrawGeometry(brush, null, geometry);
                renderer.Context.Pop();
                renderer.Context.Pop();
            }

            // Only the guideline set is popped right after the stroke. The stroke opacity stays
            // pushed, so window and door lines draw at the same opacity, and it is popped after
            // them.
            renderer.Context.PushOpacity(strokeOpacity);
            renderer.Context.PushGuidelineSet(GetGuidelineSet(navigator, renderer.DpiScale, halfThickness));
            renderer.Context.DrawGeometry(null, pen, geometry);
            renderer.Context.Pop();

            if (m_Type == WallElementType.Window || m_Type == WallElementType.Door)
            {
                DrawWindowOrDoor(renderer, navigator, pen, halfThickness, dpiScaleValue);
            }

            // Pops the stroke opacity. When clipping, the next Pop removes the clip pushed at the
            // start; any new push in between must be popped before here.
            renderer.Context.Pop();
            if (isClipContext)
            {
                renderer.Context.Pop();
            }
        }

        /// <summary>
        /// Flags that indicate visual state of the wall element
        /// </summary>
        [Flags]
        public enum VisualStateFlags
        {
            /// <summary>
            /// Default state: Render draws with the element's own brush, full stroke opacity and
            /// type-dependent fill.
            /// </summary>
            None = 0,
            Separation = 1,
            Overlapping = 2,
        }

        /// <summary>
        /// Возвращает кисть для заполнения стены
        /// </summary>
        private Brush CreateHatchBrush(Pen pen, double angle, Point begin, Point end)
        {
            // Midpoint of the rendered axis; the tile transform moves the pattern origin there.
            var middle = MathShape.MiddleLine(begin, end);

            // Changes the caller's pen, which Render goes on to use for the outline and any
            // further lines.
            pen.EndLineCap = PenLineCap.Square;
            pen.StartLineCap = PenLineCap.Square;

            // The rotation, in degrees converted from the radian angle, comes first in the group,
            // so the pattern turns about its own origin and is then moved to the midpoint.
            RotateTransform rotate = new RotateTransform(angle * 180 / Math.PI);
            TranslateTransform translate = new TranslateTransform(middle.X, middle.Y);

            TransformGroup transformGroup = new TransformGroup();
            transformGroup.Children.Add(rotate);
            transformGroup.Children.Add(translate);

            // 10 by 10 tile in absolute target units, so stripe spacing on screen stays the same
            // at any zoom. The diagonal stripe uses the shared pen.
            var brush = new DrawingBrush
            {
                TileMode = TileMode.Tile,
                Viewport = new Rect(0, 0, 10, 10),
                ViewportUnits = BrushMappingMode.Absolute,
                AlignmentX = AlignmentX.Center,
                AlignmentY = AlignmentY.Center,
                Transform = transformGroup,
                Drawing = new GeometryDrawing
                {
                    Brush = s_TransparentBrush,
                    Geometry = new LineGeometry(new Point(-5, 15), new Point(15, -5)),
                    Pen = pen
                }
            };

            return brush;
        }

        /// <summary>
        /// Возвращает набор направляющих линий
        /// </summary>
        /// <param name="navigator">Навигатор для расчета</param>
        /// <param name="dpiScale">Текущий масштаб DPI экрана</param>
        /// <param name="s">Наружная ширина пера в пикселах (линия может быть согнута в любую сторону, а сам GuidelineSet центруется относительно Pen.Thickness)</param>
        private GuidelineSet GetGuidelineSet(MapViewNavigator navigator, DpiScale dpiScale, double s)
        {
            // One X and one Y guideline for each axis end point, each corner and each extra corner
            // that is present. Each is snapped to device pixels and shifted by s, also while
            // dragging. Corners are read as stored; missing ones are not computed here.
            GuidelineSet set = new GuidelineSet();

            Point point;
            point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_StartPoint), dpiScale);
            set.GuidelinesX.Add(point.X + s);
            set.GuidelinesY.Add(point.Y + s);
            if (m_StartAdditionalCorner1.HasValue)
            {
                point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_StartAdditionalCorner1.Value), dpiScale);
                set.GuidelinesX.Add(point.X + s);
                set.GuidelinesY.Add(point.Y + s);
            }
            point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_StartCorner1), dpiScale);
            set.GuidelinesX.Add(point.X + s);
            set.GuidelinesY.Add(point.Y + s);
            point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_EndCorner1), dpiScale);
            set.GuidelinesX.Add(point.X + s);
            set.GuidelinesY.Add(point.Y + s);
            if (m_EndAdditionalCorner1.HasValue)
            {
                point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_EndAdditionalCorner1.Value), dpiScale);
                set.GuidelinesX.Add(point.X + s);
                set.GuidelinesY.Add(point.Y + s);
            }
            point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_EndPoint), dpiScale);
            set.GuidelinesX.Add(point.X + s);
            set.GuidelinesY.Add(point.Y + s);
            if (m_EndAdditionalCorner2.HasValue)
            {
                point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_EndAdditionalCorner2.Value), dpiScale);
                set.GuidelinesX.Add(point.X + s);
                set.GuidelinesY.Add(point.Y + s);
            }
            point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_EndCorner2), dpiScale);
            set.GuidelinesX.Add(point.X + s);
            set.GuidelinesY.Add(point.Y + s);
            point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_StartCorner2), dpiScale);
            set.GuidelinesX.Add(point.X + s);
            set.GuidelinesY.Add(point.Y + s);
            if (m_StartAdditionalCorner2.HasValue)
            {
                point = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_StartAdditionalCorner2.Value), dpiScale);
                set.GuidelinesX.Add(point.X + s);
                set.GuidelinesY.Add(point.Y + s);
            }

            return set;
        }

        /// <summary>
        /// Model-space contour. A null navigator makes GetContourPoint and GetArcSegment skip every
        /// transform and rounding step, so the isDrag value has no effect. Corners must already be
        /// set, since only Render fills in missing ones.
        /// </summary>
        internal PathFigure GetContour()
        {
            return GetStrokeElement(null, default, isDrag: true);
        }

        internal bool HasContourCrossings()
        {
            // Key made of the same fields as the cache type, in the same nesting, so equal states
            // hit the same entry.
            var check = (
                m_StartPoint,
                m_EndPoint,
                m_Width,
                m_Bend,
                m_StartCorner1,
                m_StartCorner2,
                m_EndCorner1,
                (
                    m_EndCorner2,
                    m_StartAdditionalCorner1,
                    m_StartAdditionalCorner2,
                    m_EndAdditionalCorner1,
                    m_EndAdditionalCorner2
                )
            );
            // On a miss the contour is rebuilt and tested; on a hit the stored answer is returned
            // without any geometry work.
            if (!m_ContourChecks.TryGetValue(check, out var crossings))
            {
                crossings = HasContourCrossings(GetContour());
                // When four results are stored, the cache is emptied before the new one is added,
                // so it never grows past four.
                if (m_ContourChecks.Count == 4)
                {
                    m_ContourChecks.Clear();
                }
                m_ContourChecks.Add(check, crossings);
            }
            return crossings;
        }

        private static bool HasContourCrossings(PathFigure figure)
        {
            // Each kept edge is stored as (start, end, center, radius, angle). Lines have radius 0
            // with a default center and angle, and later code tells lines from arcs by that zero
            // radius.
            var segments = new List<(
                // start, end, center, radius, angle
                Point,
                Point,
                Point,
                double,
                double
            )>();

            // cache contour segments
            var start = figure.StartPoint;
            // Handles only ArcSegment and LineSegment; any other segment type fails the cast. No
            // closing edge is added, because the last segment of GetStrokeElement returns to the
            // start vertex.
            foreach (var s in figure.Segments)
            {
                var arcSegment = s as ArcSegment;
                var end = arcSegment != null ? arcSegment.Point : ((LineSegment)s).Point;
                // Edges shorter than the tolerance, such as one between an extra corner and a
                // corner at the same spot, are dropped. This also keeps zero-length chords out of
                // GetContourArc, where their direction would be undefined.
                if (CONTOUR_TOLERANCE < (end - start).Length)
                {
                    // An arc whose radius is not positive is treated as a straight edge.
                    segments.Add(arcSegment == null || !(0 < arcSegment.Size.Width)
                        ? (start, end, default, 0, 0)
                        : GetContourArc(start, arcSegment));
                }

                // The start point advances even past a dropped edge, so the next edge begins at
                // this end point.
                start = end;
            }

            // determine contour crossings
            var hasCrossings = false;
            // Tests every unordered pair once and stops at the first crossing. Neighbouring edges
            // share a vertex, but IsInsideContourSegment excludes points within the tolerance of
            // segment ends, so shared vertices never count.
            for (var i = 0; i < segments.Count && !hasCrossings; ++i)
            {
                for (var j = i + 1; j < segments.Count && !hasCrossings; ++j)
                {
                    hasCrossings = ContourSegmentsCross(segments[i], segments[j]);
                }
            }

            return hasCrossings;
        }

        private static (
            // start, end, center, radius, angle
            Point,
            Point,
            Point,
            double,
            double
        ) GetContourArc(Point start, ArcSegment arc)
        {
            // Rebuilds the circle of the ArcSegment. A radius smaller than half the chord is
            // raised to half the chord, so a center always exists, and then it lies on the chord
            // midpoint.
            var vector = arc.Point - start;
            var dist = Math.Max(arc.Size.Width, vector.Length / 2);
            // Distance from the chord midpoint to the center, by Pythagoras: offset² = r² −
            // (chord/2)². Max(0, …) absorbs small negative rounding results.
            var offset = Math.Sqrt(Math.Max(0, (dist * dist) - (vector.LengthSquared / 4)));
            var direction = new Vector(-vector.Y, vector.X) / vector.Length;

            // The center lies along the left normal (−y, x) of the chord, flipped when Clockwise
            // equals IsLargeArc. This picks one of the two circles through both end points.
            var center = start
                + (vector / 2)
                + (direction * offset * (arc.SweepDirection == SweepDirection.Clockwise
                    == arc.IsLargeArc ? -1 : 1));
            // Signed start-to-end angle around the center, in radians. AngleBetween gives degrees
            // from −180 to 180, so the result is wrapped positive for Clockwise and negative for
            // Counterclockwise, and large arcs can exceed π. Example: (0,0) to (10,0) with radius
            // 5 gives center (5,0) and 180°, which stays π for Clockwise and becomes −π for
            // Counterclockwise.
            var angle = (Vector.AngleBetween(start - center, arc.Point - center) * Math.PI / 180);
            if (arc.SweepDirection == SweepDirection.Clockwise
                && angle < 0)
            {
                angle += 2 * Math.PI;
            }
            else if (arc.SweepDirection == SweepDirection.Counterclockwise
                && 0 < angle)
            {
                angle -= 2 * Math.PI;
            }

            // The stored radius is the possibly enlarged dist, not the segment's own Size.Width.
            return (start, arc.Point, center, dist, angle);
        }

        private static bool ContourSegmentsCross(
            // start, end, center, radius, angle
            (Point, Point, Point, double, double) first,
            (Point, Point, Point, double, double) second
        )
        {
            // Stays false for parallel lines, tangent contacts, nested or concentric circles, and
            // points at segment ends.
            var crossing = false;
            var v = first.Item2 - first.Item1;
            var u = second.Item2 - second.Item1;
            if (first.Item4 == 0
                && second.Item4 == 0)
            {
                // line x line
                var cross = Vector.CrossProduct(v, u);
                // Skips near-parallel pairs. The threshold scales with both lengths, so it does
                // not depend on units. Collinear overlapping edges therefore never report a
                // crossing.
                if (1e-12 * v.Length * u.Length < Math.Abs(cross))
                {
                    // t = cross(q − p, u) / cross(v, u) places the intersection along the first
                    // edge. Both edges must then hold it strictly inside.
                    var point = first.Item1 + v * (
                        Vector.CrossProduct(second.Item1 - first.Item1, u) / cross
                    );
                    crossing = IsInsideContourSegment(first, point)
                        && IsInsideContourSegment(second, point);
                }
            }
            else if (first.Item4 == 0
                || second.Item4 == 0)
            {
                // line x arc
                if (first.Item4 != 0)
                {
                    (first, second) = (second, first);
                    // After the swap, first is the line and second is the arc. v is recomputed for
                    // the line; u is not used in this branch.
                    v = first.Item2 - first.Item1;
                }
                // a is the line parameter of the foot of the perpendicular from the center (p +
                // a·v). r is the squared radius minus the squared distance from the center to the
                // line; above the squared tolerance, the line meets the circle at a ± s.
                var w = first.Item1 - second.Item3;
                var a = -Vector.Multiply(w, v) / v.LengthSquared;
                var r = second.Item4 * second.Item4 - (w + (a * v)).LengthSquared;
                if (CONTOUR_TOLERANCE * CONTOUR_TOLERANCE < r)
                {
                    // Example: line (0,0) to (10,0) and circle center (5,3), radius 5. Then a =
                    // 0.5, r = 25 − 9 = 16 and s = √(16/100) = 0.4, giving points (1,0) and (9,0).
                    var s = Math.Sqrt(r / v.LengthSquared);
                    var point = first.Item1 + v * (a - s);
                    crossing = IsInsideContourSegment(first, point)
                        && IsInsideContourSegment(second, point);
                    point = first.Item1 + v * (a + s);
                    crossing = crossing
                        || IsInsideContourSegment(first, point)
                        && IsInsideContourSegment(second, point);
                }
            }
            else
            {
                // arc x arc
                var w = second.Item3 - first.Item3;
                var d = w.Length;
                // Requires two proper intersection points. The centers must be farther apart than
                // the radius difference, which rules out nested and concentric circles, and closer
                // than the radius sum, which rules out separate circles. The tolerance margin on
                // each side ignores tangency.
                if (Math.Abs(first.Item4 - second.Item4) + CONTOUR_TOLERANCE < d
                    && d < first.Item4 + second.Item4 - CONTOUR_TOLERANCE)
                {
                    // a is the distance from the first center along the center line to the common
                    // chord, and √(r1² − a²) is half of that chord. Example: radii 5 and 5 with
                    // centers (0,0) and (6,0) give a = 3, half chord 4, and points (3,4) and
                    // (3,−4).
                    var a = (
                        (first.Item4 * first.Item4)
                        - (second.Item4 * second.Item4)
                        + (d * d)
                    ) / (2 * d);
                    var r = first.Item4 * first.Item4 - a * a;
                    var offset = new Vector(-w.Y, w.X) / d * Math.Sqrt(Math.Max(0, r));
                    var point = first.Item3 + w * (a / d) + offset;
                    // Both candidate points are checked; a crossing needs one that lies inside
                    // both arcs.
                    crossing = IsInsideContourSegment(first, point)
                        && IsInsideContourSegment(second, point);
                    point = first.Item3 + w * (a / d) - offset;
                    crossing = crossing
                        || IsInsideContourSegment(first, point)
                        && IsInsideContourSegment(second, point);
                }
            }

            return crossing;
        }

        /// <summary>
        /// Callers pass points already on the segment's line or circle. This only checks that the
        /// point lies strictly between the ends, keeping a tolerance margin from each.
        /// </summary>
        private static bool IsInsideContourSegment(
            // start, end, center, radius, angle
            (Point, Point, Point, double, double) segment,
            Point point)
        {
            double angle, length;
            bool inside;
            if (segment.Item4 == 0)
            {
                // line
                length = (segment.Item2 - segment.Item1).Length;
                // For a line, angle holds the projection of point − start onto the edge direction,
                // which is the distance along the edge. Example: with an edge of length 10, a
                // projection of 10 is the shared end and counts as outside.
                angle = Vector.Multiply(point - segment.Item1, segment.Item2 - segment.Item1) / length;
                inside = CONTOUR_TOLERANCE < angle && angle < length - CONTOUR_TOLERANCE;
            }
            else
            {
                // arc
                angle = (
                    Vector.AngleBetween(segment.Item1 - segment.Item3, point - segment.Item3)
                    * Math.PI / 180
                    * Math.Sign(segment.Item5)
                );
                if (angle < 0)
                {
                    angle += 2 * Math.PI;
                }
                inside = CONTOUR_TOLERANCE < angle * segment.Item4
                    && angle * segment.Item4 < Math.Abs(segment.Item5) * segment.Item4 - CONTOUR_TOLERANCE;
            }
            return inside;
        }

        /// <summary>
        /// A null navigator returns model coordinates unchanged. Otherwise the point goes to target
        /// coordinates, snapped to device pixels unless dragging.
        /// </summary>
        private static Point GetContourPoint(
            MapViewNavigator navigator,
            DpiScale dpiScale,
            Point point,
            bool isDrag)
        {
            if (navigator == null)
            {
                return point;
            }
            else if (!isDrag)
            {
                return MathShape.GetRoundPoint(navigator.GetTargetCoords(point), dpiScale);
            }
            else
            {
                return navigator.GetTargetCoords(point);
            }
        }

        /// <summary>
        /// Builds the closed outline. It starts at EndCorner1 and follows the first long side, a
        /// line or an arc, to StartCorner1. It crosses the start end through the optional extra
        /// corner, StartPoint and the second extra corner to StartCorner2, follows the second side
        /// to EndCorner2, and crosses the far end through EndPoint back to EndCorner1.
        /// </summary>
        private PathFigure GetStrokeElement(MapViewNavigator navigator, DpiScale dpiScale, bool isDrag)
        {
            Point center;
            double radius1;
            double radius2;
            if (m_Bend != 0)
            {
                // Center and side radii in model units. radius1 and radius2 only feed the angle
                // corrections in GetArcSegment; the drawn radius is recomputed there in target
                // units.
                center = Shaper.GetCenterPointWallBend(m_StartPoint, m_EndPoint, m_Bend);
                radius1 = MathShape.LengthLine(m_StartCorner1, center);
                radius2 = MathShape.LengthLine(m_StartCorner2, center);
            }
            else
            {
                center = default;
                radius1 = default;
                radius2 = default;
            }

            PathFigure f = new PathFigure();
            f.StartPoint = GetContourPoint(navigator, dpiScale, m_EndCorner1, isDrag);

            LineSegment segment;
            if (m_Bend == 0)
            {
                segment = GetLineSegment(navigator, dpiScale, m_StartCorner1, isDrag);
                f.Segments.Add(segment);
            }
            else
            {
                var arcSegment = GetArcSegment(navigator, dpiScale, m_StartCorner1, m_EndCorner1, m_Bend, radius1, center, isFirstSide: true, isDrag);
                f.Segments.Add(arcSegment);
            }

            if (m_StartAdditionalCorner1 != null)
            {
                segment = GetLineSegment(navigator, dpiScale, m_StartAdditionalCorner1.Value, isDrag);
                f.Segments.Add(segment);
            }

            // The cap edge into StartPoint takes its stroke flag from StartCorner1's flag.
            segment = GetLineSegment(navigator, dpiScale, m_StartPoint, isDrag, m_IsStrokedStartCorner1);
            f.Segments.Add(segment);

            if (m_StartAdditionalCorner2 != null)
            {
                segment = GetLineSegment(navigator, dpiScale, m_StartAdditionalCorner2.Value, isDrag, m_IsStrokedStartCorner2);
                f.Segments.Add(segment);
            }

            // With a second extra corner this edge is always stroked, and StartCorner2's flag goes
            // to the edge before it instead. The far end follows the same pattern.
            segment = GetLineSegment(navigator, dpiScale, m_StartCorner2, isDrag, m_StartAdditionalCorner2 != null || m_IsStrokedStartCorner2);
            f.Segments.Add(segment);

            if (m_Bend == 0)
            {
                segment = GetLineSegment(navigator, dpiScale, m_EndCorner2, isDrag);
                f.Segments.Add(segment);
            }
            else
            {
                var arcSegment = GetArcSegment(navigator, dpiScale, m_StartCorner2, m_EndCorner2, m_Bend, radius2, center, isFirstSide: false, isDrag);
                f.Segments.Add(arcSegment);
            }

            if (m_EndAdditionalCorner2 != null)
            {
                segment = GetLineSegment(navigator, dpiScale, m_EndAdditionalCorner2.Value, isDrag);
                f.Segments.Add(segment);
            }

            segment = GetLineSegment(navigator, dpiScale, m_EndPoint, isDrag, m_IsStrokedEndCorner2);
            f.Segments.Add(segment);

            if (m_EndAdditionalCorner1 != null)
            {
                segment = GetLineSegment(navigator, dpiScale, m_EndAdditionalCorner1.Value, isDrag, m_IsStrokedEndCorner1);
                f.Segments.Add(segment);
            }

            // The last edge returns to the start vertex, closing the shape with a real segment;
            // IsClosed is left unset.
            segment = GetLineSegment(navigator, dpiScale, m_EndCorner1, isDrag, m_EndAdditionalCorner1 != null || m_IsStrokedEndCorner1);
            f.Segments.Add(segment);

            return f;
        }

        /// <summary>
        /// Возвращает линию стены
        /// </summary>
        /// <param name="navigator">Навигатор</param>
        /// <param name="point">Координата точки</param>
        /// <param name="isDrag">Перетаскивание</param>
        /// <param name="isStroked">Край точки</param>
        private LineSegment GetLineSegment(MapViewNavigator navigator, DpiScale dpiScale, Point point, bool isDrag, bool isStroked = true)
        {
            // IsSmoothJoin false makes the pen draw this vertex as a corner join.
            LineSegment line = new LineSegment()
            {
                Point = GetContourPoint(navigator, dpiScale, point, isDrag),
                IsSmoothJoin = false,
                IsStroked = isStroked,
            };

            return line;
        }

        private ArcSegment GetArcSegment(MapViewNavigator navigator, DpiScale dpiScale, Point startCorner, Point endCorner, double bend, double radius, Point center, bool isFirstSide, bool isDrag)
        {
            // c1 adds up signed angular differences between the given corners and the side points
            // Shaper reports for this side. Each is measured with MathShape.AngleArc at this
            // radius and negated when IsContainsArcPoint holds; the end-corner test passes the
            // negated bend. Added to |bend|, c1 gives the sweep that decides IsLargeArc.
            double c1;
            if (isFirstSide)
            {
                Shaper.GetWallCornersSide1(this, out var side1Point, out var side2Point);
                if (side1Point != startCorner)
                {
                    var angle1 = MathShape.AngleArc(startCorner, side1Point, radius);
                    angle1 *= MathShape.IsContainsArcPoint(side1Point, center, bend, startCorner) ? -1 : 1;
                    c1 = angle1;
                }
                else
                {
                    c1 = 0;
                }

                if (side2Point != endCorner)
                {
                    var angle2 = MathShape.AngleArc(endCorner, side2Point, radius);
                    angle2 *= MathShape.IsContainsArcPoint(side2Point, center, -bend, endCorner) ? -1 : 1;
                    c1 += angle2;
                }
            }
            else
            {
                // Same correction for the second side, using Shaper's points for that side.
                Shaper.GetWallCornersSide2(this, out var side1Point, out var side2Point);
                if (side1Point != startCorner)
                {
                    var angle1 = MathShape.AngleArc(startCorner, side1Point, radius);
                    angle1 *= MathShape.IsContainsArcPoint(side1Point, center, bend, startCorner) ? -1 : 1;
                    c1 = angle1;
                }
                else
                {
                    c1 = 0;
                }

                if (side2Point != endCorner)
                {
                    var angle2 = MathShape.AngleArc(endCorner, side2Point, radius);
                    angle2 *= MathShape.IsContainsArcPoint(side2Point, center, -bend, endCorner) ? -1 : 1;
                    c1 += angle2;
                }
            }

            var s = GetContourPoint(navigator, dpiScale, startCorner, isDrag);
            var e = GetContourPoint(navigator, dpiScale, endCorner, isDrag);
            // The center is transformed without rounding, unlike the corners.
            var c2 = navigator == null ? center : navigator.GetTargetCoords(center);
            // The drawn radius averages the distances from both ends to the center, so snapping
            // one end moves it only half as far. Example: distances 100.4 and 99.6 give 100.
            var d = (MathShape.LengthLine(s, c2) + MathShape.LengthLine(e, c2)) / 2;

            // The first side ends at its start corner and the second at its end corner, matching
            // the direction GetStrokeElement walks, so the sweep flips between the two sides. The
            // 0.002 margin makes sweeps just under π count as large arcs.
            return new ArcSegment()
            {
                Point = isFirstSide ? s : e,
                Size = new Size(d, d),
                SweepDirection = (isFirstSide ? bend < 0 : bend > 0) ? SweepDirection.Clockwise : SweepDirection.Counterclockwise,
                IsLargeArc = (Math.Abs(bend) + c1) >= Math.PI - 0.002
            };
        }

        /// <summary>
        /// Отрисовка окна и двери.
        /// </summary>
        private void DrawWindowOrDoor(MapViewRenderer renderer, MapViewNavigator navigator, Pen pen, double s, double dpiScaleValue)
        {
            // Second set of corner points from a band 3/8 as wide as the wall (12 for width 32).
            // The inner lines run along sp–scp and ep–ecp.
            Shaper.GetWallCorners(m_StartPoint, m_EndPoint, m_Width * 3 / 8, m_Bend, out var sp, out var ep, out var scp, out var ecp);

            // Вычерчиваем окно.
            Point addPoint1;
            Point addPoint2;
            // Each end of the inner line is where the sp–scp line meets that end's cap edge. The
            // cap edge runs from the extra corner to the corner when one exists and differs after
            // rounding to 3 decimals, otherwise from the axis end point to the corner, so the line
            // stops at the drawn cap.
            if (m_StartAdditionalCorner1 != null && !Shaper.IsEqualPointsRounding(m_StartAdditionalCorner1.Value, m_StartCorner1, 3))
            {
                addPoint1 = MathShape.IntersectionTwoLine(sp, scp, m_StartAdditionalCorner1.Value, m_StartCorner1);
            }
            else
            {
                addPoint1 = MathShape.IntersectionTwoLine(sp, scp, m_StartPoint, m_StartCorner1);
            }

            if (m_EndAdditionalCorner1 != null && !Shaper.IsEqualPointsRounding(m_EndAdditionalCorner1.Value, m_EndCorner1, 3))
            {
                addPoint2 = MathShape.IntersectionTwoLine(sp, scp, m_EndAdditionalCorner1.Value, m_EndCorner1);
            }
            else
            {
                addPoint2 = MathShape.IntersectionTwoLine(sp, scp, m_EndPoint, m_EndCorner1);
            }

            DrawLineWithGuidelines(renderer, navigator, addPoint1, addPoint2, pen, s);

            // Same construction for the second side, using ep–ecp and the second corners.
            if (m_StartAdditionalCorner2 != null && !Shaper.IsEqualPointsRounding(m_StartAdditionalCorner2.Value, m_StartCorner2, 3))
            {
                addPoint1 = MathShape.IntersectionTwoLine(ep, ecp, m_StartAdditionalCorner2.Value, m_StartCorner2);
            }
            else
            {
                addPoint1 = MathShape.IntersectionTwoLine(ep, ecp, m_StartPoint, m_StartCorner2);
            }

            if (m_EndAdditionalCorner2 != null && !Shaper.IsEqualPointsRounding(m_EndAdditionalCorner2.Value, m_EndCorner2, 3))
            {
                addPoint2 = MathShape.IntersectionTwoLine(ep, ecp, m_EndAdditionalCorner2.Value, m_EndCorner2);
            }
            else
            {
                addPoint2 = MathShape.IntersectionTwoLine(ep, ecp, m_EndPoint, m_EndCorner2);
            }

            DrawLineWithGuidelines(renderer, navigator, addPoint1, addPoint2, pen, s);

            if (m_Type == WallElementType.Window)
            {
                // A window adds two more lines between the 7/9 proportion points of sp–scp and
                // ep–ecp, taken from each direction. It also adds two axis lines, one from each
                // end point to its 7/9 proportion point.
                double temp = (7 / 9.0);
                addPoint1 = MathShape.ProportionPoint(sp, scp, temp);
                addPoint2 = MathShape.ProportionPoint(ep, ecp, temp);
                DrawLineWithGuidelines(renderer, navigator, addPoint1, addPoint2, pen, s);

                addPoint1 = MathShape.ProportionPoint(scp, sp, temp);
                addPoint2 = MathShape.ProportionPoint(ecp, ep, temp);

                DrawLineWithGuidelines(renderer, navigator, addPoint1, addPoint2, pen, s);

                addPoint2 = MathShape.ProportionPoint(m_StartPoint, m_EndPoint, temp);
                DrawLineWithGuidelines(renderer, navigator, m_StartPoint, addPoint2, pen, s);

                addPoint1 = MathShape.ProportionPoint(m_EndPoint, m_StartPoint, temp);
                DrawLineWithGuidelines(renderer, navigator, addPoint1, m_EndPoint, pen, s);
            }
            else if (m_Type == WallElementType.Door)
            {
                var angle = Angle;
                var distance = Distance;
                // Door leaf vector: perpendicular to the axis, as long as the axis, with its side
                // set by VerticalOrientation. Example: axis (0,0) to (100,0), angle 0 and
                // VerticalOrientation −1 give (0, −100).
                var coordsHelper = new Vector(-distance * Math.Sin(angle) * m_VerticalOrientation,
                    distance * Math.Cos(angle) * m_VerticalOrientation);
                // The hinge is at EndPoint when HorizontalOrientation is 1, otherwise at
                // StartPoint.
                addPoint1 = m_HorizontalOrientation == 1 ? m_EndPoint : m_StartPoint;

                addPoint2 = addPoint1 + coordsHelper;
                DrawLineWithGuidelines(renderer, navigator, addPoint1, addPoint2, pen, s);

                // The swing arc is built directly in snapped target coordinates, from the leaf tip
                // to the far axis end. Example continued: hinge (0,0), tip (0,−100), arc to
                // (100,0); both orientations −1 give Clockwise, a quarter circle.
                addPoint2 = MathShape.GetRoundPoint(navigator.GetTargetCoords(addPoint2), renderer.DpiScale);
                var figure = new PathFigure
                {
                    StartPoint = addPoint2,
                };

                addPoint1 = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_HorizontalOrientation == 1 ? m_StartPoint : m_EndPoint), renderer.DpiScale);

                // Radius is the axis length in target units, rounded to whole device pixels.
                // Example: length 100, scale 0.5, DPI 1.25 give 62.5, which Math.Round rounds to
                // the even 62, so the radius is 49.6.
                var temp = Math.Round(distance * navigator.Scale * dpiScaleValue) / dpiScaleValue;
                var seg = new ArcSegment
                {
                    Point = addPoint1,
                    Size = new Size(temp, temp),
                    SweepDirection = m_HorizontalOrientation == m_VerticalOrientation ? SweepDirection.Clockwise : SweepDirection.Counterclockwise,
                    IsLargeArc = false
                };

                figure.Segments.Add(seg);

                var geom = new PathGeometry();
                geom.Figures.Add(figure);

                // Guidelines at both arc ends, offset by s like the straight lines.
                var gls = new GuidelineSet();
                gls.GuidelinesX.Add(addPoint1.X + s);
                gls.GuidelinesX.Add(addPoint2.X + s);
                gls.GuidelinesY.Add(addPoint1.Y + s);
                gls.GuidelinesY.Add(addPoint2.Y + s);

                renderer.Context.PushGuidelineSet(gls);
                renderer.Context.DrawGeometry(null, pen, geom);
                renderer.Context.Pop();
            }
        }

        /// <summary>
        /// Takes model points, converts and snaps both ends, and draws a single line inside its own
        /// guideline set, popped right after.
        /// </summary>
        private void DrawLineWithGuidelines(MapViewRenderer renderer, MapViewNavigator navigator, Point start, Point end, Pen pen, double s)
        {
            GuidelineSet set = new GuidelineSet();

            start = MathShape.GetRoundPoint(navigator.GetTargetCoords(start), renderer.DpiScale);
            end = MathShape.GetRoundPoint(navigator.GetTargetCoords(end), renderer.DpiScale);

            set.GuidelinesX.Add(start.X + s);
            set.GuidelinesX.Add(end.X + s);
            set.GuidelinesY.Add(start.Y + s);
            set.GuidelinesY.Add(end.Y + s);

            renderer.Context.PushGuidelineSet(set);
            renderer.Context.DrawLine(pen, start, end);
            renderer.Context.Pop();
        }
        #endregion
    }
}
