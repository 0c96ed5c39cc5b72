/*
 * Draws one or more data routes on a map view as a line through their points plus a marker at each
 * point, and works out which point lies under a given screen position. The routes are fixed at
 * construction. Changing path visibility, marker style or the current data point raises the
 * invalidation event so the view redraws. Render draws the path first and then the markers chosen
 * by MarkerTypeCurrent, converting map points to screen coordinates through the navigator. A
 * relocation pair lets one stored point be drawn at another position without altering the stored
 * routes. Hit testing still uses the stored positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Views.Controls
{
    public class MapViewDataRouteElement : MapViewElement
    {
        #region Static members

        /// <summary>
        /// Drawing resources shared by all instances; the static constructor fills them once.
        /// </summary>
        private static readonly Brush s_PathBrush;
        private static readonly Pen s_PathPen;
        private static readonly Pen s_PathDashPen;
        private static readonly Brush s_PointCenterBrush;
        private static readonly Pen s_BorderPen;

        #endregion

        #region Private data

        /// <summary>
        /// Each inner list is one ordered route; a point's title is printed only by detailed
        /// markers. The outer list is a new list, but it holds the caller's inner lists.
        /// </summary>
        private readonly List<List<(Point Point, string Title)>> m_DataRoutes;
        private bool m_IsPathVisible;
        private MarkerType m_MarkerTypeCurrent;
        private Point? m_CurrentDataPoint;
        /// <summary>
        /// Any route point equal to the first item is drawn at the second item. This affects only
        /// drawing, never hit testing.
        /// </summary>
        private (Point, Point)? m_RelocationPointPair;
        /// <summary>
        /// Used as the divisor in the private HitTest. The constructor rejects negative values but
        /// accepts zero.
        /// </summary>
        private readonly double m_MapScale;

        #endregion

        #region Public members

        public bool IsPathVisible
        {
            get
            {
                return m_IsPathVisible;
            }
            set
            {
                // Raises the invalidation event only on a real change, so setting the same value
                // never triggers a redraw.
                if (m_IsPathVisible != value)
                {
                    m_IsPathVisible = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public MarkerType MarkerTypeCurrent
        {
            get
            {
                return m_MarkerTypeCurrent;
            }
            set
            {
                // Checked before the equality test, so a cast value such as (MarkerType)5 throws
                // even if nothing would change.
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

        public Point? CurrentDataPoint
        {
            get
            {
                return m_CurrentDataPoint;
            }
            set
            {
                if (m_CurrentDataPoint != value)
                {
                    m_CurrentDataPoint = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Unlike the other properties, the setter raises no invalidation event, so the caller must
        /// request a redraw itself after changing it.
        /// </summary>
        public (Point,Point)? RelocationPointPair
        {
            get
            {
                return m_RelocationPointPair;
            }

            set
            {
                m_RelocationPointPair = value;
            }
        }

        /// <summary>
        /// Rejects a null route sequence, any null route within it, and a negative scale. Empty
        /// routes are allowed and simply draw nothing.
        /// </summary>
        public MapViewDataRouteElement(IEnumerable<List<(Point, string)>> routes, double mapScale)
        {
            if (routes is null || routes.Any(o => o is null))
            {
                throw new ParameterException(nameof(routes), routes);
            }

            if (mapScale < 0)
            {
                throw new ParameterException(nameof(mapScale), mapScale);
            }

            m_DataRoutes = new List<List<(Point, string Title)>>(routes);
            m_IsPathVisible = true;
            m_MarkerTypeCurrent = MarkerType.Simple;
            m_CurrentDataPoint = null;
            m_RelocationPointPair = null;
            m_MapScale = mapScale; 
        }

        #endregion

        /// <summary>
        /// Runs once, on first use of the type, so Application.Current must exist by then.
        /// Resources are found by key in the application's resource tree.
        /// </summary>
        static MapViewDataRouteElement()
        {
            s_PathBrush = (Brush)Application.Current.TryFindResource("Brush_FF0078D8");
            s_PathPen = (Pen)Application.Current.TryFindResource("Pen_FF0078D8_2");
            s_PathDashPen = (Pen)Application.Current.TryFindResource("Pen_FF0078D8_2_Dash_2_2");
            s_PointCenterBrush = (Brush)Application.Current.TryFindResource("Brush_FFFFFFFF");
            s_BorderPen = (Pen)Application.Current.TryFindResource("Pen_30000000_1");
        }

        /// <summary>
        /// Scans routes in order and returns the first stored point hit. The current data point is
        /// tested only when no route point matched, so route points take priority over it.
        /// </summary>
        public HitTestResult HitTest(MapViewNavigator navigator, Point origin)
        {
            HitTestResultType type = HitTestResultType.Empty;
            Point? location = null;
            Point target = navigator.GetTargetCoords(origin);
            // The pixel radius equals the outer marker radius drawn for that style: 8 for Simple
            // and 16 for Detailed. With no markers (None), a click must land within 1 pixel.
            double radius = m_MarkerTypeCurrent switch
            {
                MarkerType.Simple => 8,
                MarkerType.Detailed => 16,
                _ => 1,
            };
            foreach (var route in m_DataRoutes)
            {
                foreach (var (Point, Title) in route)
                {
                    // The stored position is used, not a relocated one, so a point being drawn
                    // elsewhere is still hit at its original place.
                    Point point = Point;
                    if (HitTest(origin, point, target, navigator.GetTargetCoords(point), radius))
                    {
                        type = HitTestResultType.DataPoint;
                        location = point;
                        break;
                    }
                }

                if (location != null)
                {
                    break;
                }
            }

            if (location is null && m_CurrentDataPoint.HasValue && HitTest(origin, m_CurrentDataPoint.Value, target, navigator.GetTargetCoords(m_CurrentDataPoint.Value), radius))
            {
                type = HitTestResultType.CurrentDataPoint;
                location = m_CurrentDataPoint.Value;
            }

            return new HitTestResult(type, location);
        }

        /// <summary>
        /// Two-stage test. If the map distance divided by the scale is under 0.01, it is a hit
        /// whatever the pixel distance. Otherwise the screen distance must be below the radius.
        /// With scale 100, a map distance of 0.5 gives 0.005 and a hit. A map distance of 5 gives
        /// 0.05, so the pixel test decides.
        /// </summary>
        private bool HitTest(Point origin, Point o, Point target, Point t, double radius)
        {
            if ((origin - o).Length / m_MapScale >= 0.01)
            {
                return (target - t).Length < radius;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Throws on a null renderer or navigator even when the element is hidden.
        /// </summary>
        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (renderer is null)
            {
                throw new ParameterException(nameof(renderer), renderer);
            }

            if (navigator is null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }

            if (IsVisible)
            {
                // The path is drawn before the markers so the markers cover the line ends.
                RenderPath(renderer, navigator);
                switch (m_MarkerTypeCurrent)
                {
                    case MarkerType.None:
                        // No markers: only the path and its dashed link are drawn.
                        return;

                    case MarkerType.Simple:
                        RenderSimpleMarkers(renderer, navigator);
                        break;

                    case MarkerType.Detailed:
                        RenderDetailedMarkers(renderer, navigator);
                        break;
                }
            }
        }

        /// <summary>
        /// All routes go into one StreamGeometry. Each route starts its own unfilled, open figure,
        /// so separate routes are never joined by a line. A route with a single point adds a figure
        /// with no segments.
        /// </summary>
        private void RenderPath(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (m_IsPathVisible)
            {
                var pathGeometry = new StreamGeometry();
                StreamGeometryContext pathContext = pathGeometry.Open();
                // After the loop this holds the last point of the last non-empty route, already
                // relocated if it matched the pair.
                Point? lastP = null;
                foreach (var route in m_DataRoutes)
                {
                    bool first = true;
                    foreach (var (Point, Title) in route)
                    {
                        Point point;
                        if (m_RelocationPointPair.HasValue)
                        {
                            var (sourcePoint, targetPoint) = m_RelocationPointPair.Value;
                            if (sourcePoint == Point)
                            {
                                point = targetPoint;
                            }
                            else
                            {
                                point = Point;
                            }
                        }
                        else
                        {
                            point = Point;
                        }

                        if (first)
                        {
                            // The figure is neither filled nor closed, so the last point is not
                            // linked back to the first.
                            pathContext.BeginFigure(navigator.GetTargetCoords(point), false, false);
                            first = false;
                        }
                        else
                        {
                            pathContext.LineTo(navigator.GetTargetCoords(point), isStroked: true, isSmoothJoin: true);
                        }

                        lastP = point;
                    }
                }

                // The context must be closed before the geometry is drawn, or the figures would
                // not be committed.
                pathContext.Close();
                renderer.Context.DrawGeometry(null, s_PathPen, pathGeometry);

                // Draws a dashed link from the end of the routes to the current data point. It is
                // skipped when every route is empty or there is no current point.
                if (lastP.HasValue && m_CurrentDataPoint.HasValue)
                {
                    var pp1 = navigator.GetTargetCoords(lastP.Value);
                    var pp2 = navigator.GetTargetCoords(m_CurrentDataPoint.Value);
                    renderer.Context.DrawLine(s_PathDashPen, pp1, pp2);
                }
            }
        }

        /// <summary>
        /// Each point gets a blue disc of radius 8 with a border and a white centre of radius 3.
        /// The current data point is a small bordered blue dot of radius 3 drawn last, on top.
        /// </summary>
        private void RenderSimpleMarkers(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            double radiusBorder = 8;
            double radiusCenter = 3;
            double radiusCurrent = 3;

            foreach (var route in m_DataRoutes)
            {
                foreach (var (Point, Title) in route)
                {
                    var point = Point;
                    Point targetPoint;
                    // This repeats the same relocation substitution as RenderPath, so markers and
                    // line stay aligned.
                    if (m_RelocationPointPair.HasValue)
                    {
                        var (sourcePoint, actualtargetPoint) = m_RelocationPointPair.Value;
                        if (sourcePoint == point)
                        {
                            targetPoint = actualtargetPoint;
                        }
                        else
                        {
                            targetPoint = point;
                        }
                    }
                    else
                    {
                        targetPoint = point;
                    }

                    var coord = navigator.GetTargetCoords(targetPoint);
                    renderer.Context.DrawEllipse(s_PathBrush, s_BorderPen, coord, radiusBorder, radiusBorder);
                    renderer.Context.DrawEllipse(s_PointCenterBrush, null, coord, radiusCenter, radiusCenter);
                }
            }

            if (m_CurrentDataPoint.HasValue)
            {
                var coord = navigator.GetTargetCoords(m_CurrentDataPoint.Value);
                renderer.Context.DrawEllipse(s_PathBrush, s_BorderPen, coord, radiusCurrent, radiusCurrent);
            }
        }

        /// <summary>
        /// Each point gets a bordered disc of radius 16 with its title written inside in semibold
        /// white 12-unit text. The current data point is drawn as in simple mode.
        /// </summary>
        private void RenderDetailedMarkers(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            double radiusBorder = 16;
            double radiusCurrent = 3;
            double fontsize = 12;
            var typeface = renderer.TypefaceDefault;
            // Keeps the renderer's default family, style and stretch, changing only the weight.
            typeface = new Typeface(typeface.FontFamily, typeface.Style, FontWeights.SemiBold, typeface.Stretch);
            foreach (var route in m_DataRoutes)
            {
                foreach (var (Point, Title) in route)
                {
                    var point = Point;
                    var title = Title;
                    Point targetPoint;
                    if (m_RelocationPointPair.HasValue)
                    {
                        var (sourcePoint, actualTargetPoint) = m_RelocationPointPair.Value;
                        if (sourcePoint == point)
                        {
                            targetPoint = actualTargetPoint;
                        }
                        else
                        {
                            targetPoint = point;
                        }
                    }
                    else
                    {
                        targetPoint = point;
                    }

                    var coord = navigator.GetTargetCoords(targetPoint);
                    renderer.Context.DrawEllipse(s_PathBrush, s_BorderPen, coord, radiusBorder, radiusBorder);
                    var ft = renderer.GetFormattedText(title, typeface, fontsize, s_PointCenterBrush);
                    // Centres the text on the marker. For text 40 wide and 16 high at (100,100),
                    // it is drawn from (80,92).
                    var pt = new Point(coord.X - ft.Width * 0.5, coord.Y - ft.Height * 0.5);
                    renderer.Context.DrawText(ft, pt);
                }
            }

            if (m_CurrentDataPoint.HasValue)
            {
                var coord = navigator.GetTargetCoords(m_CurrentDataPoint.Value);
                renderer.Context.DrawEllipse(s_PathBrush, s_BorderPen, coord, radiusCurrent, radiusCurrent);
            }
        }

        #region Nested types

        /// <summary>
        /// Immutable result of a hit test. Location is null when the type is Empty.
        /// </summary>
        public class HitTestResult
        {
            private readonly HitTestResultType m_Type;
            private readonly Point? m_Location;

            public HitTestResultType Type => m_Type;

            public Point? Location => m_Location;

            /// <summary>
            /// Shared empty result, equal in content to a miss returned by HitTest.
            /// </summary>
            public static readonly HitTestResult Default = new HitTestResult(HitTestResultType.Empty, null);

            public HitTestResult(HitTestResultType type, Point? location = null)
            {
                // Rejects undefined enum values, so a result always carries one of the three
                // defined types.
                if (!Enum.IsDefined(typeof(HitTestResultType), type))
                {
                    throw new ParameterException(nameof(type), type);
                }

                m_Type = type;
                m_Location = location;
            }
        }

        public enum MarkerType
        {
            None,
            Simple,
            Detailed
        }

        public enum HitTestResultType
        {
            Empty,
            DataPoint,
            CurrentDataPoint
        }

        #endregion
    }
}
