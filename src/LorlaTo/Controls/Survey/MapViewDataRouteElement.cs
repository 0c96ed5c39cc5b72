/*
 * Draws survey routes on the map and hit-tests them. Each route is a list of named map points.
 * Render first strokes all routes as one geometry, adding a dashed segment from the last stored
 * point to the current survey point. It then draws no markers, small dot markers, or large markers
 * with cached name labels, according to MarkerTypeCurrent. When drawing, RelocationPointPair puts
 * any stored point equal to its first value at its second value. HitTest returns the first route
 * point, or else the current point, that lies within a marker-sized screen distance or a small
 * map-scaled distance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Exceptions;

namespace LorlaTo.Controls.Survey
{
    /// <summary>
    /// Data route element within the map.
    /// </summary>
    public class MapViewDataRouteElement : MapViewElement
    {
        /// <summary>
        /// These are shared by all instances and resolved once from application resources; a
        /// missing key yields null.
        /// </summary>
        private static readonly Brush s_PathBrush = (Brush) Application.Current.TryFindResource("Brush_FF0078D8");
        private static readonly Pen s_PathPen = (Pen) Application.Current.TryFindResource("Pen_FF0078D8_2");
        private static readonly Pen s_PathDashPen = (Pen) Application.Current.TryFindResource("Pen_FF0078D8_2_Dash_2_2");
        private static readonly Brush s_PointCenterBrush = (Brush) Application.Current.TryFindResource("Brush_FFFFFFFF");
        private static readonly Pen s_BorderPen = (Pen) Application.Current.TryFindResource("Pen_30000000_1");

        /// <summary>
        /// The outer list belongs to this element, but the inner route lists are the caller's
        /// instances. Later changes to them show up in the next render and hit test.
        /// </summary>
        private readonly List<List<(Point point, string name)>> m_DataRoutes;
        /// <summary>
        /// This thread-safe cache stores label drawings keyed by text, typeface and DPI factor. The
        /// same name at a different DPI is formatted again rather than reused.
        /// </summary>
        private readonly ConcurrentDictionary<(string Text, Typeface Typeface, double PixelsPerDip), (DrawingGroup Group, Size Size)> m_MarkerLabels;
        /// <summary>
        /// Divisor that turns map-space distances into the units of the 0.01 hit threshold.
        /// </summary>
        private readonly double m_MapScale;

        /// <summary>
        /// Gets or sets value indicating whether route path is visible.
        /// </summary>
        /// <value><c>true</c> if route path is visible, <c>false</c> otherwise.</value>
        /// <process>SurveySetup_REQ_009</process>
        public bool IsPathVisible
        {
            get
            {
                return m_IsPathVisible;
            }
            set
            {
                if (m_IsPathVisible != value)
                {
                    m_IsPathVisible = value;

                    RaiseInvalidatedEvent();
                }
            }
        }

        private bool m_IsPathVisible;

        /// <summary>
        /// Gets or sets type of markers used in rendering.
        /// </summary>
        /// <value>Markers type.</value>
        /// <exception cref="PropertyAssignmentException"><c>value</c> is not supported.</exception>
        public MarkerType MarkerTypeCurrent
        {
            get
            {
                return m_MarkerTypeCurrent;
            }
            set
            {
                // Rejects undefined values such as (MarkerType)7 before anything is stored.
                if (!Enum.IsDefined(typeof(MarkerType), value))
                {
                    throw new PropertyAssignmentException(value, nameof(MarkerTypeCurrent));
                }

                if (m_MarkerTypeCurrent != value)
                {
                    m_MarkerTypeCurrent = value;

                    RaiseInvalidatedEvent();
                }
            }
        }

        private MarkerType m_MarkerTypeCurrent;

        /// <summary>
        /// Gets or sets map coordinate of current survey point.
        /// </summary>
        /// <value>Current survey point's map coordinate.</value>
        public Point? CurrentDataPoint
        {
            get
            {
                return m_CurrentDataPoint;
            }
            set
            {
                // Nullable comparison treats null versus a point as a change, so both setting and
                // clearing the point trigger a redraw.
                if (m_CurrentDataPoint != value)
                {
                    m_CurrentDataPoint = value;

                    RaiseInvalidatedEvent();
                }
            }
        }

        private Point? m_CurrentDataPoint;

        /// <summary>
        /// Gets or sets Relocation point pair init and relocated map coordinate.
        /// </summary>
        /// <value>Relocation point pair init and relocated map coordinate.</value>
        public (Point init, Point relocated)? RelocationPointPair { get; set; }

        /// <summary>
        /// Initializes new instance of data route element.
        /// </summary>
        /// <param name="routes">Routes of points.</param>
        /// <param name="mapScale">The map scale.</param>
        /// <exception cref="ParameterException">
        /// <paramref name="routes"/> is <c>null</c> or contains <c>null</c> routes.
        /// <para>-or-</para>
        /// <paramref name="mapScale"/> is invalid.
        /// </exception>
        public MapViewDataRouteElement(IEnumerable<List<(Point point, string name)>> routes, double mapScale)
        {
            // The sequence is enumerated here and again by the copy below. Null inner routes are
            // rejected up front because every loop in this class iterates the inner lists.
            if (routes == null || routes.Any(o => o == null))
            {
                throw new ParameterException(nameof(routes), routes);
            }

            // Only negative scales are rejected; zero passes.
            if (mapScale < 0)
            {
                throw new ParameterException(nameof(mapScale), mapScale);
            }

            m_DataRoutes = new List<List<(Point point, string name)>>(routes);
            m_MarkerLabels = new ConcurrentDictionary<(string Text, Typeface Typeface, double PixelsPerDip), (DrawingGroup Group, Size Size)>();

            m_IsPathVisible = true;
            m_MarkerTypeCurrent = MarkerType.Simple;
            m_CurrentDataPoint = null;
            RelocationPointPair = null;
            m_MapScale = mapScale;
        }

        /// <summary>
        /// Hit tests map coordinate.
        /// </summary>
        /// <param name="navigator">The navigator.</param>
        /// <param name="origin">The origin.[mm]</param>
        /// <returns>Hit test result type.</returns>
        public HitTestResult HitTest(MapViewNavigator navigator, Point origin)
        {
            // Starts as an empty result with no location, which is what is returned when nothing
            // is hit.
            var hitTestResultType = HitTestResultType.Empty;
            Point? hitTestPoint = null;

            var target = navigator.GetTargetCoords(origin);
            // The screen-space hit radius matches the drawn marker radius: 8 for simple, 16 for
            // detailed, and 1 when markers are hidden.
            var radius = m_MarkerTypeCurrent switch
            {
                MarkerType.Simple => 8,
                MarkerType.Detailed => 16,
                _ => 1,
            };

            // Search for surey point
            foreach (var route in m_DataRoutes)
            {
                // Stored positions are tested here; RelocationPointPair is not consulted. The
                // first match ends both loops, so among overlapping markers the earliest route and
                // point wins.
                foreach (var dataPoint in route)
                {
                    var point = dataPoint.point;
                    if (HitTest(origin, point, target, navigator.GetTargetCoords(point), radius))
                    {
                        hitTestResultType = HitTestResultType.DataPoint;
                        hitTestPoint = point;
                        break;
                    }
                }

                // The inner break only leaves the point loop; this check leaves the route loop as
                // well.
                if (hitTestPoint != null)
                {
                    break;
                }
            }

            // Search for current survey point
            if (hitTestPoint == null)
            {
                // The current point is tested only when no route point matched, so a route point
                // lying under it takes precedence.
                if (m_CurrentDataPoint != null &&
                    HitTest(origin, m_CurrentDataPoint.Value, target, navigator.GetTargetCoords(m_CurrentDataPoint.Value), radius))
                {
                    hitTestResultType = HitTestResultType.CurrentDataPoint;
                    hitTestPoint = m_CurrentDataPoint.Value;
                }
            }

            return new HitTestResult(hitTestResultType, hitTestPoint);
        }

        private bool HitTest(Point origin, Point o, Point target, Point t, double radius)
        {
            // The first test works in map units. With m_MapScale 1000, points 5 units apart give
            // 0.005 < 0.01 and hit at any zoom. Otherwise the screen distance must be below the
            // radius: 10 screen units apart hits with detailed markers (16) but misses with simple
            // ones (8).
            if ((origin - o).Length / m_MapScale < 0.01)
            {
                return true;
            }

            return (target - t).Length < radius;
        }

        public class HitTestResult
        {
            private readonly HitTestResultType m_Type;
            private readonly Point? m_Location;

            /// <summary>
            /// Gets hit test result type.
            /// </summary>
            /// <value>Hit test result type.</value>
            public HitTestResultType Type => m_Type;

            /// <summary>
            /// Gets hit test location.
            /// </summary>
            /// <value>Hit test location or <c>null</c>.</value>
            public Point? Location => m_Location;

            /// <summary>
            /// Initializes new instance of hit test result.
            /// </summary>
            /// <param name="type">Result type.</param>
            /// <param name="location">Hit test location.</param>
            /// <exception cref="ParameterException">
            /// <paramref name="type"/> is invalid.
            /// </exception>
            public HitTestResult(HitTestResultType type, Point? location = null)
            {
                // Undefined enum values are rejected so Type always holds a named kind.
                if (!Enum.IsDefined(typeof(HitTestResultType), type))
                {
                    throw new ParameterException(nameof(type), type);
                }

                m_Type = type;
                m_Location = location;
            }

            /// <summary>
            /// Shared empty result with no location.
            /// </summary>
            public static readonly HitTestResult Default = new(type: HitTestResultType.Empty);
        }

        /// <summary>
        /// Kinds of hit test results.
        /// </summary>
        public enum HitTestResultType
        {
            Empty,
            DataPoint,
            CurrentDataPoint
        }

        /// <summary>
        /// Kinds of existing markers.
        /// </summary>
        public enum MarkerType
        {
            None,
            Simple,
            Detailed
        }

        /// <summary>
        /// Renders element into map.
        /// </summary>
        /// <param name="renderer">The renderer.</param>
        /// <param name="navigator">The navigator.</param>
        /// <exception cref="ParameterException">
        /// <paramref name="renderer"/> or <paramref name="navigator"/> is <c>null</c>.
        /// </exception>
        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (renderer == null)
            {
                throw new ParameterException(nameof(renderer), renderer);
            }

            if (navigator == null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }

            // The path is drawn before the markers so the markers paint over the lines.
            if (IsVisible)
            {
                RenderPath(renderer, navigator);

                switch (m_MarkerTypeCurrent)
                {
                    case MarkerType.None:
                        break;
                    case MarkerType.Simple:
                        RenderSimpleMarkers(renderer, navigator);
                        break;
                    case MarkerType.Detailed:
                        RenderDetailedMarkers(renderer, navigator);
                        break;
                }
            }
        }

        private void RenderPath(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            // A single StreamGeometry holds every route. Each route begins its own unfilled, open
            // figure, so consecutive routes are not joined by a line.
            if (m_IsPathVisible)
            {
                Point? prevDataPoint = null;
                var routeStreamGeometry = new StreamGeometry();

                using (var context = routeStreamGeometry.Open())
                {
                    foreach (var route in m_DataRoutes)
                    {
                        var isStart = true;

                        foreach (var dataPoint in route)
                        {
                            var point = dataPoint.point;
                            // Every stored point exactly equal to the pair's init value is drawn
                            // at the relocated value; a point that differs at all keeps its own
                            // position.
                            var pointView = (RelocationPointPair is { } pair && pair.init == point) ? pair.relocated : point;
                            if (isStart)
                            {
                                context.BeginFigure(navigator.GetTargetCoords(pointView), false, false);
                                isStart = false;
                            }
                            else
                            {
                                context.LineTo(navigator.GetTargetCoords(pointView), true, true);
                            }

                            // After the loops this holds the last point of the last non-empty
                            // route, already relocated. Empty routes add no figure and leave it
                            // unchanged.
                            prevDataPoint = pointView;
                        }
                    }
                }

                // A null brush means the open figures are only stroked, never filled.
                renderer.Context.DrawGeometry(null, s_PathPen, routeStreamGeometry);

                // draw line from last point to current
                if (prevDataPoint != null &&
                    m_CurrentDataPoint != null)
                {
                    // The connector is skipped when every route is empty or there is no current
                    // point.
                    var lastDataPoint = navigator.GetTargetCoords(prevDataPoint.Value);
                    var currentDataPoint = navigator.GetTargetCoords(m_CurrentDataPoint.Value);

                    renderer.Context.DrawLine(s_PathDashPen, lastDataPoint, currentDataPoint);
                }
            }
        }

        private void RenderSimpleMarkers(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            const double surveyPointRadius = 8;
            const double centerPointRadius = 3;
            const double currentPointRadius = 3;

            var mapViewerBounds = renderer.GetRenderBounds(navigator);

            foreach (var route in m_DataRoutes)
            {
                foreach (var dataPoint in route)
                {
                    var unRelP = dataPoint.point;
                    var point = (RelocationPointPair is { } pair && pair.init == unRelP) ? pair.relocated : unRelP;
                    var targetPoint = navigator.GetTargetCoords(point);

                    // Markers whose 16 × 16 bounding square misses the visible bounds are skipped,
                    // which keeps off-screen points out of the drawing.
                    if (mapViewerBounds.IntersectsWith(new Rect(targetPoint.X - surveyPointRadius,
                                                                targetPoint.Y - surveyPointRadius,
                                                                surveyPointRadius * 2,
                                                                surveyPointRadius * 2)))
                    {
                        // The bordered blue disc comes first, and the white 3-unit centre is
                        // painted on top of it.
                        renderer.Context.DrawEllipse(s_PathBrush, s_BorderPen, targetPoint, surveyPointRadius, surveyPointRadius);
                        renderer.Context.DrawEllipse(s_PointCenterBrush, null, targetPoint, centerPointRadius, centerPointRadius);
                    }
                }
            }

            // The current point is drawn without the bounds check, as a 3-unit dot after the route
            // markers so it sits on top.
            if (m_CurrentDataPoint != null)
            {
                var currentPoint = navigator.GetTargetCoords(m_CurrentDataPoint.Value);

                renderer.Context.DrawEllipse(s_PathBrush, s_BorderPen, currentPoint, currentPointRadius, currentPointRadius);
            }
        }

        private void RenderDetailedMarkers(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            const double surveyPointRadius = 16;
            const double currentPointRadius = 3;

            var tempTypeface = renderer.TypefaceDefault;
            // Same family, style and stretch as the renderer's default, but semibold. A new
            // Typeface per call still finds cached keys because Typeface compares by value.
            var typeface = new Typeface(tempTypeface.FontFamily, tempTypeface.Style, FontWeights.SemiBold, tempTypeface.Stretch);

            var mapViewerBounds = renderer.GetRenderBounds(navigator);

            foreach (var route in m_DataRoutes)
            {
                foreach (var dataPoint in route)
                {
                    var unRelP = dataPoint.point;
                    var relP = (RelocationPointPair is { } pair && pair.init == unRelP) ? pair.relocated : unRelP;
                    Point targetPoint = navigator.GetTargetCoords(relP);
                    if (mapViewerBounds.IntersectsWith(new Rect(targetPoint.X - surveyPointRadius,
                                                                targetPoint.Y - surveyPointRadius,
                                                                surveyPointRadius * 2,
                                                                surveyPointRadius * 2)))
                    {
                        renderer.Context.DrawEllipse(s_PathBrush, s_BorderPen, targetPoint, surveyPointRadius, surveyPointRadius);

                        // Get label details, resize and cache
                        var labelDetails = (Text: dataPoint.name,
                                            Typeface: typeface,
                                            PixelsPerDip: renderer.DpiScale.PixelsPerDip);

                        // On a cache miss the name is formatted once at size 12 and stored as a
                        // frozen drawing plus its measured size.
                        if (!m_MarkerLabels.TryGetValue(labelDetails, out var temp))
                        {
                            // The drawing group is frozen below, so its text brush must be frozen
                            // too. GetCurrentValueAsFrozen supplies a frozen copy when the shared
                            // brush is not frozen.
                            var brush = s_PointCenterBrush.IsFrozen ? s_PointCenterBrush : (Brush) s_PointCenterBrush.GetCurrentValueAsFrozen();
                            var formattedText = renderer.GetFormattedText(labelDetails.Text, labelDetails.Typeface, 12, brush);

                            var drawingGroup = new DrawingGroup();
                            using (var context = drawingGroup.Open())
                            {
                                // The text is placed at the origin, since default Point is (0,0),
                                // and the translate below positions it.
                                context.DrawText(formattedText, default);
                            }

                            drawingGroup.Freeze();

                            temp = (drawingGroup, new Size(formattedText.Width, formattedText.Height));
                            // If another thread added the same key first, TryAdd returns false and
                            // this call still draws its own freshly built copy.
                            m_MarkerLabels.TryAdd(labelDetails, temp);
                        }

                        // Draw cached label
                        Point targetPointLabel = new Point(targetPoint.X- 0.5 * temp.Size.Width, targetPoint.Y - 0.5 * temp.Size.Height);
                        // Offsetting the top-left by half the label size centres it on the marker.
                        // For example, a 40 × 16 label at (100, 50) is drawn from (80, 42).
                        renderer.Context.PushTransform(new TranslateTransform(targetPointLabel.X, targetPointLabel.Y));
                        renderer.Context.DrawDrawing(temp.Group);
                        renderer.Context.Pop();
                    }
                }
            }

            // As with simple markers, the current point is a small 3-unit dot drawn last, without
            // the bounds check.
            if (m_CurrentDataPoint != null)
            {
                var currentPoint = navigator.GetTargetCoords(m_CurrentDataPoint.Value);

                renderer.Context.DrawEllipse(s_PathBrush, s_BorderPen, currentPoint, currentPointRadius, currentPointRadius);
            }
        }
    }
}
