/*
 * Defines three kinds of map view element: a filled region, an animated scan marker, and an
 * abstract base for elements that can be hit-tested and drawn in hover or selection states. The
 * region and the marker convert map-space geometry or positions to screen space through the
 * navigator and draw into the renderer's context only while IsVisible. The scan marker works as a
 * small state machine. Start builds all its geometry, pens and brushes, and Flip swaps between a
 * red and a blue face. Interrupt or Complete plays an exit animation and arms a three-second timer
 * whose handler, on the UI thread, clears the state and raises the invalidated event.
 */
using BaseFramework.Composition;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Base;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace LorlaTo.Controls.Survey
{
    /// <summary>
    /// Fills a map-space geometry with a single colour. The geometry is kept as given and converted
    /// to screen coordinates on each Render, so a change of navigator view needs no rebuild here.
    /// </summary>
    public class MapViewRegionElement : MapViewElement
    {

        private readonly Geometry m_Region;
        /// <summary>
        /// Frozen in the constructor, so the brush is unmodifiable and can be used by every draw
        /// call, including from other threads.
        /// </summary>
        private readonly SolidColorBrush m_Brush;

        public Geometry Region { get { return m_Region; } }

        public MapViewRegionElement(Geometry region, Color color)
        {
            // A null region is rejected up front; the colour needs no check because Color is a
            // value type.
            if (region == null)
            {
                throw new ParameterException("region", region);
            }

            m_Region = region;
            m_Brush = new SolidColorBrush(color);
            m_Brush.Freeze();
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

            if (IsVisible)
            {
                // No outline pen is passed, so only the fill is drawn; GetTargetCoords maps the
                // stored geometry to screen coordinates for this frame.
                renderer.Context.DrawGeometry(m_Brush, null, navigator.GetTargetCoords(m_Region));
            }
        }

    }

    /// <summary>
    /// Pin-shaped marker that animates at one map point. Everything is drawn around the origin and
    /// Render translates it to the point, so all geometry below is in local coordinates, with the
    /// pin's circle centred at (CENTER_X, CENTER_Y).
    /// </summary>
    public class MapViewScanMarkerElement : MapViewElement
    {
        /// <summary>
        /// Local drawing sizes. The circle is centred 45 units along +Y before the start transform
        /// flips Y, and the triangle tip lies at 45 - 30 - 10 = 5.
        /// </summary>
        private const int OUTER_CIRCLE_RADIUS = 30;
        private const int INNER_CIRCLE_RADIUS = 25;
        private const int MEDIATOR_LENGTH = 10;
        private const int MEDIATOR_MARGIN = 5;
        private const int CENTER_X = 0;
        private const int CENTER_Y = 45;

        /// <summary>
        /// Shared brushes, pens and colours looked up once by resource key when the type is first
        /// used. Application.Current must exist at that point. The Color entries must also be
        /// present, because unboxing a missing (null) result throws.
        /// </summary>
        private static readonly Brush s_RedMarkerFaceBrush;
        private static readonly Brush s_RedMarkerDarkBrush;
        private static readonly Pen s_RedMarkerDarkPen;
        private static readonly Pen s_RedMarkerLightPen;
        private static readonly Color s_RedMarkerLightColor;

        private static readonly Brush s_BlueMarkerFaceBrush;
        private static readonly Pen s_BlueMarkerDarkPen;
        private static readonly Color s_BlueMarkerLightColor;
        private static readonly Color s_BlueMarkerLightTransparentColor;

        /// <summary>
        /// Drives the delayed clean-up after Interrupt or Complete. As a System.Timers timer it
        /// raises Elapsed on a thread-pool thread, which Timer_Elapsed handles by marshalling the
        /// call.
        /// </summary>
        private readonly Timer m_Timer;
        /// <summary>
        /// Map-space position of the active marker. Null means nothing is shown, and Render,
        /// Interrupt, Complete and Flip test it before touching the other fields.
        /// </summary>
        private Point? m_Position;
        /// <summary>
        /// Outer animated transform that gives the pin its entry, interrupt-exit or complete-exit
        /// motion; each of those calls replaces it as a whole.
        /// </summary>
        private Transform m_MarkerTransform;
        /// <summary>
        /// Horizontal scale of each face. At rest exactly one face is at full width, and Flip
        /// animates one face to zero and the other back to one.
        /// </summary>
        private Transform m_RedMarkerScaleTransform;
        private Transform m_BlueMarkerScaleTransform;
        /// <summary>
        /// True while the blue face is the one showing; Flip toggles it, and Start and Reset clear
        /// it.
        /// </summary>
        private bool m_IsFlipped;
        private Geometry m_MarkerGeometry;
        private Geometry m_LightningGeometry;
        private Geometry m_SpinnerGeometry;
        private Pen[] m_RedMarkerPens;
        private Geometry[] m_RedMarkerArcs;
        private Brush[] m_BlueMarkerBrushes;
        private Pen m_BlueMarkerPen;
        /// <summary>
        /// Set between an exit call and the timer's clean-up. It blocks further Interrupt, Complete
        /// and Flip calls, turns on the fade in Render, and lets a stale timer tick be ignored
        /// after Start has restarted the marker.
        /// </summary>
        private bool m_IsPendingEnd;

        public MapViewScanMarkerElement()
        {
            // The 3000 ms interval is longer than both the two-second interrupt animation and the
            // half-second complete animation, so each exit plays out before Reset clears the
            // marker.
            this.m_Timer = new Timer();
            this.m_Timer.Interval = 3000;
            this.m_Position = null;
            this.m_MarkerTransform = null;
            this.m_RedMarkerScaleTransform = null;
            this.m_BlueMarkerScaleTransform = null;
            this.m_IsFlipped = false;
            this.m_MarkerGeometry = null;
            this.m_LightningGeometry = null;
            this.m_SpinnerGeometry = null;
            this.m_RedMarkerPens = null;
            this.m_RedMarkerArcs = null;
            this.m_BlueMarkerBrushes = null;
            this.m_BlueMarkerPen = null;
            this.m_IsPendingEnd = false;
            this.m_Timer.Elapsed += Timer_Elapsed;
        }

        static MapViewScanMarkerElement()
        {
            s_RedMarkerFaceBrush = (Brush)System.Windows.Application.Current.TryFindResource("Brush_FFF0503C");
            s_RedMarkerDarkBrush = (Brush)System.Windows.Application.Current.TryFindResource("Brush_FFE63228");
            s_RedMarkerDarkPen = (Pen)System.Windows.Application.Current.TryFindResource("Pen_FFE63228_2");
            s_RedMarkerLightPen = (Pen)System.Windows.Application.Current.TryFindResource("Pen_FFFFFFFF_2");
            s_RedMarkerLightColor = (Color)System.Windows.Application.Current.TryFindResource("Col_FFFFFFFF");

            s_BlueMarkerFaceBrush = (Brush)System.Windows.Application.Current.TryFindResource("Brush_FF0078D8");
            s_BlueMarkerDarkPen = (Pen)System.Windows.Application.Current.TryFindResource("Pen_FF46A0FF_2");
            s_BlueMarkerLightColor = (Color)System.Windows.Application.Current.TryFindResource("Col_FFFFFFFF");
            s_BlueMarkerLightTransparentColor = (Color)System.Windows.Application.Current.TryFindResource("Col_00FFFFFF");
        }

        /// <summary>
        /// Shows a fresh marker at the given map point. If a previous marker is still ending, its
        /// timer is stopped and its state reset first, so the old clean-up cannot later wipe the
        /// new marker. Every animated object is rebuilt here, so all animations restart from time
        /// zero.
        /// </summary>
        public void Start(Point position)
        {
            if (this.m_IsPendingEnd)
            {
                this.m_IsPendingEnd = false;
                this.m_Timer.Stop();
                this.Reset();
            }
            this.m_Position = position;
            this.m_MarkerTransform = this.CreateStartAnimatedMarkerTransform();
            this.m_RedMarkerScaleTransform = new ScaleTransform(1.0, 1.0);
            // The blue face starts at zero width, so only the red face is visible until the first
            // Flip.
            this.m_BlueMarkerScaleTransform = new ScaleTransform(0.0, 1.0);
            this.m_IsFlipped = false;
            this.m_MarkerGeometry = CreateMarkerGeometry();
            this.m_LightningGeometry = CreateLightningGeometry();
            // The spinner is a 3π/4 arc of the inner circle, running from π/2 to 5π/4. Both ends
            // orbit counterclockwise once every two seconds, so the arc turns without changing its
            // length.
            this.m_SpinnerGeometry = this.CreateSpinnerAnimatedGeometry(new Point(CENTER_X, CENTER_Y), INNER_CIRCLE_RADIUS, (Math.PI / 2), (5.0 * Math.PI / 4), SweepDirection.Counterclockwise, TimeSpan.FromSeconds(2));
            this.m_RedMarkerPens = new Pen[3];
            // Each pen's arc turns light at its delay (0.5, 1 or 1.5 s) and goes back to dark when
            // the two-second cycle restarts, so the three arcs light up in turn from the innermost
            // outward.
            m_RedMarkerPens[0] = this.CreateRedMarkerCenterArcsAnimatedPen(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(0.5));
            m_RedMarkerPens[1] = this.CreateRedMarkerCenterArcsAnimatedPen(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(1));
            m_RedMarkerPens[2] = this.CreateRedMarkerCenterArcsAnimatedPen(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(1.5));
            this.m_RedMarkerArcs = new Geometry[3];
            // Three concentric arcs around (0, 35) with radii 2.5, 8.5 and 14.5. Each spans π/4 to
            // 3π/4, a quarter turn drawn clockwise through π/2, which is the +Y side before the
            // start flip.
            this.m_RedMarkerArcs[0] = this.GetArcGeometry(new Point(0, 35), 5.0 / 2.0, Math.PI / 4, 3 * Math.PI / 4);
            this.m_RedMarkerArcs[1] = this.GetArcGeometry(new Point(0, 35), 17.0 / 2.0, Math.PI / 4, (3 * Math.PI) / 4);
            this.m_RedMarkerArcs[2] = this.GetArcGeometry(new Point(0, 35), 29.0 / 2.0, Math.PI / 4, 3 * (Math.PI / 4));
            this.m_BlueMarkerBrushes = new Brush[2];
            // Two radial highlights that orbit counterclockwise every two seconds, starting from
            // angle 7π/8. The first runs on the inner circle's radius of 25 and paints the spinner
            // pen; the second runs on radius 12 with a 30-unit falloff and fills the lightning
            // shape.
            this.m_BlueMarkerBrushes[0] = this.CreateBlueMarkerAnimatedBrush(new Point(CENTER_X, CENTER_Y), INNER_CIRCLE_RADIUS, (1 - (1.0 / 8)) * Math.PI, SweepDirection.Counterclockwise, s_BlueMarkerLightColor, s_BlueMarkerLightTransparentColor, 50 * Math.Sin((3 * Math.PI) / 16), TimeSpan.FromSeconds(2));
            this.m_BlueMarkerBrushes[1] = this.CreateBlueMarkerAnimatedBrush(new Point(CENTER_X, CENTER_Y), 12, (1 - (1.0 / 8)) * Math.PI, SweepDirection.Counterclockwise, s_BlueMarkerLightColor, s_BlueMarkerLightTransparentColor, 30, TimeSpan.FromSeconds(2));
            this.m_BlueMarkerPen = new Pen(this.m_BlueMarkerBrushes[0], 2);
            RaiseInvalidatedEvent();
        }

        /// <summary>
        /// Swaps in the spin-and-fall exit transform and arms the clean-up timer. The call is
        /// ignored when no marker is shown or one is already ending, so repeated calls cannot
        /// restart the timer.
        /// </summary>
        public void Interrupt()
        {
            if (m_Position.HasValue && !this.m_IsPendingEnd)
            {
                this.m_MarkerTransform = this.CreateInterruptAnimatedMarkerTransform();
                RaiseInvalidatedEvent();
                this.m_IsPendingEnd = true;
                this.m_Timer.Start();
            }
        }

        /// <summary>
        /// Same flow as Interrupt but with the shrink-to-nothing exit. Whichever of the two is
        /// called first takes effect, and the other is ignored until the marker is gone or
        /// restarted.
        /// </summary>
        public void Complete()
        {
            if (m_Position.HasValue && !this.m_IsPendingEnd)
            {
                this.m_MarkerTransform = this.CreateCompleteAnimatedMarkerTransform();
                RaiseInvalidatedEvent();
                this.m_IsPendingEnd = true;
                this.m_Timer.Start();
            }
        }

        /// <summary>
        /// Switches between the red and the blue face. With m_IsFlipped false, red gets first =
        /// true (shrinks from 1 to 0 in 0.15 s) and blue gets first = false (grows from 0 to 1
        /// after a 0.15 s wait), so the faces swap like a turning card. The next call reverses the
        /// roles.
        /// </summary>
        public void Flip()
        {
            if (m_Position.HasValue && !this.m_IsPendingEnd)
            {
                this.m_RedMarkerScaleTransform = this.CreateFlipAnimatedMarkerTransform(!m_IsFlipped);
                this.m_BlueMarkerScaleTransform = this.CreateFlipAnimatedMarkerTransform(m_IsFlipped);
                this.m_IsFlipped = !m_IsFlipped;
                RaiseInvalidatedEvent();
            }
        }

        /// <summary>
        /// Drops every per-marker object so Render draws nothing. m_IsPendingEnd is not touched
        /// here, so both callers clear it themselves before calling.
        /// </summary>
        private void Reset()
        {
            this.m_Position = null;
            this.m_MarkerTransform = null;
            this.m_RedMarkerScaleTransform = null;
            this.m_BlueMarkerScaleTransform = null;
            this.m_IsFlipped = false;
            this.m_MarkerGeometry = null;
            this.m_LightningGeometry = null;
            this.m_SpinnerGeometry = null;
            this.m_RedMarkerPens = null;
            this.m_RedMarkerArcs = null;
            this.m_BlueMarkerBrushes = null;
            this.m_BlueMarkerPen = null;
        }

        /// <summary>
        /// Draws the marker translated to the screen position of m_Position. While the marker is
        /// ending, an opacity layer fades both faces out. That push is conditional, so the matching
        /// pop repeats the same test to keep the context stack balanced. Red is drawn before blue,
        /// and at rest one of the two has zero width.
        /// </summary>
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

            base.Render(renderer, navigator);

            if (IsVisible)
            {
                Point targetPoint;
                if (m_Position.HasValue)
                {
                    targetPoint = navigator.GetTargetCoords(m_Position.GetValueOrDefault());
                    renderer.Context.PushTransform(new TranslateTransform(targetPoint.X, targetPoint.Y));

                    if (this.m_IsPendingEnd)
                    {
                        // A new clock is created on each Render, so the fade runs from 1 to 0 over
                        // 0.25 s counted from that render.
                        renderer.Context.PushOpacity(1, this.CreateFadeAnimation().CreateClock());
                    }
                    renderer.Context.DrawDrawing(this.GetRedMarkerDrawing());
                    renderer.Context.DrawDrawing(this.GetBlueMarkerDrawing());
                    if (this.m_IsPendingEnd)
                    {
                        renderer.Context.Pop();
                    }
                    renderer.Context.Pop();
                }
            }
        }

        /// <summary>
        /// Builds the red face as a fresh drawing on each call. It reads fields that only Start
        /// sets, so it needs an active marker. The face-scale transform is pushed inside the marker
        /// transform, so the horizontal flip happens about the pin's own axis (x = 0) before the
        /// entry or exit motion is applied.
        /// </summary>
        public DrawingGroup GetRedMarkerDrawing()
        {
            DrawingVisual visual = new DrawingVisual();
            DrawingContext context = visual.RenderOpen();

            context.PushTransform(this.m_MarkerTransform);
            context.PushTransform(this.m_RedMarkerScaleTransform);
            context.DrawGeometry(s_RedMarkerFaceBrush, null, this.m_MarkerGeometry);
            context.DrawEllipse(null, s_RedMarkerDarkPen, new Point(CENTER_X, CENTER_Y), INNER_CIRCLE_RADIUS, INNER_CIRCLE_RADIUS);
            context.DrawGeometry(null, s_RedMarkerLightPen, this.m_SpinnerGeometry);
            context.DrawGeometry(null, this.m_RedMarkerPens[0], this.m_RedMarkerArcs[0]);
            context.DrawGeometry(null, this.m_RedMarkerPens[1], this.m_RedMarkerArcs[1]);
            context.DrawGeometry(null, this.m_RedMarkerPens[2], this.m_RedMarkerArcs[2]);
            context.Pop();
            context.Pop();

            context.Close();

            return visual.Drawing;
        }

        /// <summary>
        /// Mirrors the red face in the blue colours. In place of the three pulsing arcs, the first
        /// animated highlight brush strokes the spinner and the second fills the lightning shape.
        /// </summary>
        public DrawingGroup GetBlueMarkerDrawing()
        {
            DrawingVisual visual = new DrawingVisual();
            DrawingContext context = visual.RenderOpen();

            context.PushTransform(this.m_MarkerTransform);
            context.PushTransform(this.m_BlueMarkerScaleTransform);
            context.DrawGeometry(s_BlueMarkerFaceBrush, null, this.m_MarkerGeometry);
            context.DrawEllipse(null, s_BlueMarkerDarkPen, new Point(CENTER_X, CENTER_Y), INNER_CIRCLE_RADIUS, INNER_CIRCLE_RADIUS);
            context.DrawGeometry(null, this.m_BlueMarkerPen, this.m_SpinnerGeometry);
            context.DrawGeometry(this.m_BlueMarkerBrushes[1], null, this.m_LightningGeometry);
            context.Pop();
            context.Pop();

            context.Close();

            return visual.Drawing;
        }

        /// <summary>
        /// Builds the pin outline. A triangle with its tip at (0, 5) and base corners at (±20, 45)
        /// is unioned with the radius-30 circle centred at (0, 45), so the tip sticks out of the
        /// circle toward the origin.
        /// </summary>
        private Geometry CreateMarkerGeometry()
        {
            StreamGeometry triangle = new StreamGeometry();
            StreamGeometryContext triangleContext = triangle.Open();
            triangleContext.BeginFigure(new Point(CENTER_X, CENTER_Y - OUTER_CIRCLE_RADIUS - MEDIATOR_LENGTH), true, true);
            triangleContext.LineTo(new Point(20, 45), false, false);
            triangleContext.LineTo(new Point(-20, 45), false, false);
            triangleContext.Close();

            EllipseGeometry ellipse = new EllipseGeometry(new Point(CENTER_X, CENTER_Y), OUTER_CIRCLE_RADIUS, OUTER_CIRCLE_RADIUS);

            return Geometry.Combine(triangle, ellipse, GeometryCombineMode.Union, Transform.Identity);
        }

        /// <summary>
        /// Builds an open arc of the given radius from beginAngle to endAngle, in radians with +Y
        /// pointing down as in WPF, always swept clockwise. IsLargeArc uses the span modulo 2π: π/4
        /// to 3π/4 gives π/2, a small arc, while a span over π picks the large arc. If endAngle is
        /// below beginAngle the C# remainder is negative, so the small arc is chosen.
        /// </summary>
        private PathGeometry GetArcGeometry(Point center, double radius, double beginAngle, double endAngle)
        {
            PathFigure figue = new PathFigure();

            figue.StartPoint = new Point(center.X + radius * Math.Cos(beginAngle), center.Y + radius * Math.Sin(beginAngle));
            figue.IsClosed = false;

            ArcSegment segment = new ArcSegment();
            segment.Point = new Point(center.X + radius * Math.Cos(endAngle), center.Y + radius * Math.Sin(endAngle));
            segment.Size = new Size(radius, radius);
            segment.RotationAngle = 0.0;
            segment.IsLargeArc = (Math.PI < (endAngle - beginAngle) % (2.0 * Math.PI));
            segment.SweepDirection = SweepDirection.Clockwise;
            segment.IsStroked = true;

            figue.Segments.Add(segment);

            PathGeometry geometry = new PathGeometry();
            geometry.Figures.Add(figue);
            return geometry;
        }

        /// <summary>
        /// Closed six-point zigzag around (0, 45), reaching 7 units sideways and 12 units along Y.
        /// The figure is filled and never stroked.
        /// </summary>
        private Geometry CreateLightningGeometry()
        {
            StreamGeometry lightning = new StreamGeometry();
            StreamGeometryContext lightningContext = lightning.Open();
            lightningContext.BeginFigure(new Point(CENTER_X - 1, CENTER_Y - 12), true, true);
            lightningContext.LineTo(new Point(CENTER_X - 1, CENTER_Y - 2), false, false);
            lightningContext.LineTo(new Point(CENTER_X - 7, CENTER_Y - 2), false, false);
            lightningContext.LineTo(new Point(CENTER_X + 1, CENTER_Y + 12), false, false);
            lightningContext.LineTo(new Point(CENTER_X + 1, CENTER_Y + 2), false, false);
            lightningContext.LineTo(new Point(CENTER_X + 7, CENTER_Y + 2), false, false);
            lightningContext.Close();

            return lightning;
        }

        /// <summary>
        /// Entry animation: the Y scale goes from 0 to -1 in one second with an elastic ease-out.
        /// The pin springs open and overshoots, then settles flipped with its circle centre at y =
        /// -45.
        /// </summary>
        private Transform CreateStartAnimatedMarkerTransform()
        {
            DoubleAnimation yScaleAnimation = new DoubleAnimation();
            yScaleAnimation.From = 0.0;
            yScaleAnimation.To = -1.0;
            yScaleAnimation.Duration = TimeSpan.FromSeconds(1);
            ElasticEase yScaleEase = new ElasticEase();
            yScaleEase.EasingMode = EasingMode.EaseOut;
            yScaleAnimation.EasingFunction = yScaleEase;

            ScaleTransform newTransform = new ScaleTransform();
            newTransform.BeginAnimation(ScaleTransform.ScaleYProperty, yScaleAnimation);

            return newTransform;
        }

        /// <summary>
        /// Interrupt exit, applied in this order: the Y flip the entry ended on, then a rotation
        /// about the origin to 720 degrees (two turns), then a move along Y to 5000 units. The
        /// rotation and the move both take two seconds with a quadratic ease-in, so the pin spins
        /// and speeds away. Only To is set, so both animations start from their base value of 0.
        /// </summary>
        private Transform CreateInterruptAnimatedMarkerTransform()
        {
            ScaleTransform scaleTransform = new ScaleTransform(1, -1);

            DoubleAnimation rotationAnimation = new DoubleAnimation();
            rotationAnimation.To = 360 * 2;
            rotationAnimation.Duration = TimeSpan.FromSeconds(2);
            QuadraticEase rotationEase = new QuadraticEase();
            rotationEase.EasingMode = EasingMode.EaseIn;
            rotationAnimation.EasingFunction = rotationEase;
            RotateTransform rotateTransform = new RotateTransform();
            rotateTransform.BeginAnimation(RotateTransform.AngleProperty, rotationAnimation);

            DoubleAnimation yAnimation = new DoubleAnimation();
            yAnimation.To = 1000 * 5;
            yAnimation.Duration = TimeSpan.FromSeconds(2);
            QuadraticEase yEase = new QuadraticEase();
            yEase.EasingMode = EasingMode.EaseIn;
            yAnimation.EasingFunction = yEase;
            TranslateTransform yTransform = new TranslateTransform();
            yTransform.BeginAnimation(TranslateTransform.YProperty, yAnimation);

            return new TransformGroup()
            {
                Children = { scaleTransform, rotateTransform, yTransform }
            };
        }

        /// <summary>
        /// Complete exit: starts from the settled (1, -1) scale and animates both axes to 0 in half
        /// a second with a quintic ease-out, so the pin collapses into the origin.
        /// </summary>
        private Transform CreateCompleteAnimatedMarkerTransform()
        {
            DoubleAnimation animation = new DoubleAnimation();
            animation.To = 0;
            animation.Duration = TimeSpan.FromSeconds(0.5);
            QuinticEase ease = new QuinticEase();
            ease.EasingMode = EasingMode.EaseOut;
            animation.EasingFunction = ease;

            ScaleTransform scaleTransform = new ScaleTransform(1, -1);
            scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, animation);
            scaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, animation);
            return scaleTransform;
        }

        /// <summary>
        /// Builds one half of a flip. With first = true, X shrinks from 1 to 0 over 0.15 s with a
        /// circle ease-in, starting at once. With first = false, it waits 0.15 s, then grows X from
        /// 0 to 1 with an ease-out. The base X scale equals the animation's start value, so the
        /// waiting face stays hidden during its delay.
        /// </summary>
        private Transform CreateFlipAnimatedMarkerTransform(bool first)
        {
            DoubleAnimation marginAnimation = new DoubleAnimation();
            marginAnimation.BeginTime = first ? TimeSpan.Zero : TimeSpan.FromSeconds(0.15);
            marginAnimation.From = first ? 1.0 : 0.0;
            marginAnimation.To = first ? 0.0 : 1.0;
            marginAnimation.Duration = TimeSpan.FromSeconds(0.15);
            CircleEase circleEase = new CircleEase();
            circleEase.EasingMode = first ? EasingMode.EaseIn : EasingMode.EaseOut;
            marginAnimation.EasingFunction = circleEase;

            ScaleTransform newTransform = new ScaleTransform(first ? 1 : 0, 1.0);
            newTransform.BeginAnimation(ScaleTransform.ScaleXProperty, marginAnimation);
            return newTransform;
        }

        private DoubleAnimation CreateFadeAnimation()
        {
            return new DoubleAnimation()
            {
                From = 1.0,
                To = 0.0,
                Duration = TimeSpan.FromSeconds(0.25)
            };
        }

        /// <summary>
        /// Builds the arc around the origin, then animates its start point and end point along full
        /// circles of the same radius. Each endpoint starts at its own angle and both move in the
        /// same direction with the same period, so the arc rotates as a rigid piece. The final
        /// translate moves the whole result to center.
        /// </summary>
        private Geometry CreateSpinnerAnimatedGeometry(Point center, double radius, double beginAngle, double endAngle, SweepDirection direction, TimeSpan duration)
        {
            PathGeometry arc = this.GetArcGeometry(new Point(), radius, beginAngle, endAngle);

            PointAnimationUsingPath animation = this.CreateSpinnerAnimation(new Point(), radius, beginAngle, direction, duration);
            arc.Figures[0].BeginAnimation(PathFigure.StartPointProperty, animation);

            animation = this.CreateSpinnerAnimation(new Point(), radius, endAngle, direction, duration);
            ArcSegment segment = (ArcSegment)arc.Figures[0].Segments[0];
            segment.BeginAnimation(ArcSegment.PointProperty, animation);

            arc.Transform = new TranslateTransform(center.X, center.Y);

            return arc;
        }

        /// <summary>
        /// Returns an endlessly repeating point animation along a closed circle that starts and
        /// ends at the given angle. The circle is built as two half-circle arcs (angle to angle +
        /// π, then back), so the moving point makes one full turn per duration.
        /// </summary>
        private PointAnimationUsingPath CreateSpinnerAnimation(Point center, double radius, double angle, SweepDirection direction, TimeSpan duration)
        {
            PathFigure figure = new PathFigure();
            figure.StartPoint = new Point(center.X + radius * Math.Cos(angle), center.Y + radius * Math.Sin(angle));
            figure.IsClosed = true;

            ArcSegment segment = new ArcSegment();
            segment.Point = new Point(center.X + radius * Math.Cos(angle + Math.PI), center.Y + radius * Math.Sin(angle + Math.PI));
            segment.Size = new Size(radius, radius);
            segment.RotationAngle = 0.0;
            segment.IsLargeArc = true;
            segment.SweepDirection = direction;
            segment.IsStroked = true;

            figure.Segments.Add(segment);

            segment = new ArcSegment();
            segment.Point = new Point(center.X + radius * Math.Cos(angle), center.Y + radius * Math.Sin(angle));
            segment.Size = new Size(radius, radius);
            segment.RotationAngle = 0.0;
            segment.IsLargeArc = true;
            segment.SweepDirection = direction;
            segment.IsStroked = true;

            figure.Segments.Add(segment);

            PathGeometry geometry = new PathGeometry();
            geometry.Figures.Add(figure);

            PointAnimationUsingPath animation = new PointAnimationUsingPath();
            animation.RepeatBehavior = RepeatBehavior.Forever;
            animation.PathGeometry = geometry;
            animation.Duration = duration;

            return animation;
        }

        /// <summary>
        /// Colour animation with a single discrete key frame. From time zero until the delay the
        /// brush keeps its dark base colour; at the delay it jumps to the light colour, and it
        /// falls back to dark when the cycle restarts. The shared dark brush is cloned so each pen
        /// animates its own copy.
        /// </summary>
        private Pen CreateRedMarkerCenterArcsAnimatedPen(TimeSpan duration, TimeSpan delay)
        {
            ColorAnimationUsingKeyFrames animation = new ColorAnimationUsingKeyFrames();
            animation.Duration = new Duration(duration);
            animation.RepeatBehavior = RepeatBehavior.Forever;
            animation.KeyFrames.Add(
                new DiscreteColorKeyFrame(
                    s_RedMarkerLightColor,
                    KeyTime.FromTimeSpan(delay)));

            Pen pen = new Pen(s_RedMarkerDarkBrush.Clone(), 3);
            pen.Brush.BeginAnimation(SolidColorBrush.ColorProperty, animation);
            return pen;
        }

        /// <summary>
        /// Radial highlight in absolute units: the begin colour at the centre fades to the end
        /// colour at distance. The centre and the gradient origin share one orbit animation around
        /// the origin, so the spot circles at the given radius, and the brush transform then moves
        /// that orbit to center.
        /// </summary>
        private RadialGradientBrush CreateBlueMarkerAnimatedBrush(
            Point center,
            double radius,
            double angle,
            SweepDirection direction,
            Color begin, Color end,
            double distance,
            TimeSpan duration)
        {
            RadialGradientBrush brush = new RadialGradientBrush();
            brush.MappingMode = BrushMappingMode.Absolute;
            brush.RadiusX = distance;
            brush.RadiusY = distance;
            brush.Center = new Point(radius * Math.Cos(angle), radius * Math.Sin(angle));
            brush.GradientOrigin = brush.Center;
            brush.GradientStops.Add(new GradientStop(begin, 0.0));
            brush.GradientStops.Add(new GradientStop(end, 1.0));

            PointAnimationUsingPath animation = this.CreateSpinnerAnimation(new Point(), radius, angle, direction, duration);
            brush.BeginAnimation(RadialGradientBrush.CenterProperty, animation);
            brush.BeginAnimation(RadialGradientBrush.GradientOriginProperty, animation);

            brush.Transform = new TranslateTransform(center.X, center.Y);

            return brush;
        }

        /// <summary>
        /// Clean-up after an exit animation. When called on a timer thread it re-enters itself
        /// through the dispatcher, so fields and animated objects are touched only on the UI
        /// thread. With no current application the thread test compares against null, the invoke is
        /// skipped and nothing happens. The m_IsPendingEnd check drops a tick that arrives after
        /// Start has already restarted the marker.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs args)
        {
            if (System.Threading.Thread.CurrentThread != System.Windows.Application.Current?.Dispatcher.Thread)
            {
                System.Windows.Application.Current?.Dispatcher.Invoke(new ElapsedEventHandler(Timer_Elapsed), sender, args);
                return;
            }

            Timer timer = sender as Timer;
            if (timer != null && m_IsPendingEnd)
            {
                this.m_IsPendingEnd = false;
                // Stopped here because the timer would otherwise keep firing every 3000 ms.
                timer.Stop();
                this.Reset();
                RaiseInvalidatedEvent();
            }
        }

    }

    /// <summary>
    /// Base class for elements the map view can hit-test and draw with hover and selection styling,
    /// chosen by the VisualStateFlags value passed to the three-argument Render.
    /// </summary>
    public abstract class MapViewSelectableElement : MapViewElement
    {

        /// <summary>
        /// Bit flags, so Hovered | Selected (value 3) describes an element that is both hovered and
        /// selected.
        /// </summary>
        [Flags()]
        public enum VisualStateFlags : int
        {
            None = 0x00,
            Hovered = 0x01,
            Selected = 0x02
        }

        public abstract Rect Bounds { get; set; }

        protected MapViewSelectableElement() :
            base()
        {
        }

        /// <summary>
        /// Hit test at a position. The default reports no hit, so an element never matches unless a
        /// subclass overrides this.
        /// </summary>
        public virtual bool Contains(Point position)
        {
            return false;
        }

        /// <summary>
        /// Sealed, so the two-argument render always means the None state; subclasses draw by
        /// overriding the three-argument overload.
        /// </summary>
        public sealed override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            Render(renderer, navigator, VisualStateFlags.None);
        }

        /// <summary>
        /// Only checks the arguments. Overrides that call this base version get the same null
        /// checks before they draw.
        /// </summary>
        public virtual void Render(MapViewRenderer renderer, MapViewNavigator navigator, VisualStateFlags state)
        {
            if (renderer == null)
            {
                throw new ParameterException("renderer", renderer);
            }

            if (navigator == null)
            {
                throw new ParameterException("navigator", navigator);
            }
        }
    }

}
