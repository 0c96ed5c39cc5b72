/*
 * Draws one survey sample point on the map as a spotlight. The whole map is dimmed except a circle
 * 3.2 times the coverage radius wide, centred on the navigator's target rectangle. Inside that
 * circle it paints a grid, a dashed boundary ring, the coverage disc and a fixed-size point
 * marker. Each property setter stores its value and raises the invalidated event only when the
 * value changes. Render takes both the map rectangle and the map-to-screen scale from the
 * navigator, and it keeps a clip pushed from the grid step until its last line.
 */
using System;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Exceptions;

namespace LorlaTo.Controls.Survey
{
    /// <summary>
    /// One survey data point element within the map.
    /// </summary>
    public class MapViewDataPointSampleElement : MapViewElement
    {
        /// <summary>
        /// These are resolved once, when the type is first used. TryFindResource yields null for a
        /// missing key, and the marker discs then paint nothing.
        /// </summary>
        private static readonly Brush s_OutlinePointBrush = (Brush) Application.Current.TryFindResource("Brush_30000000");
        private static readonly Brush s_FillPointBrush = (Brush) Application.Current.TryFindResource("Brush_FFFFFFFF");

        /// <summary>
        /// Gets or sets map overlay brush.
        /// </summary>
        /// <value>Map overlay brush.</value>
        public Brush OverlayBrush
        {
            get
            {
                return m_OverlayBrush;
            }
            set
            {
                // Brushes are compared by reference, so assigning a different instance of the same
                // colour still raises the invalidated event.
                if (!ReferenceEquals(m_OverlayBrush, value))
                {
                    m_OverlayBrush = value;

                    RaiseInvalidatedEvent();
                }
            }
        }

        private Brush m_OverlayBrush;

        /// <summary>
        /// Gets or sets map overlay border brush.
        /// </summary>
        /// <value>Map overlay border rush.</value>
        public Brush OverlayBorderBrush
        {
            get
            {
                return m_OverlayBorderBrush;
            }
            set
            {
                if (!ReferenceEquals(m_OverlayBorderBrush, value))
                {
                    m_OverlayBorderBrush = value;

                    RaiseInvalidatedEvent();
                }
            }
        }

        private Brush m_OverlayBorderBrush;

        /// <summary>
        /// Gets or sets the grid brush.
        /// </summary>
        /// <value>Grid brush.</value>
        public Brush GridBrush
        {
            get
            {
                return m_GridBrush;
            }
            set
            {
                if (!ReferenceEquals(m_GridBrush, value))
                {
                    m_GridBrush = value;

                    RaiseInvalidatedEvent();
                }
            }
        }

        private Brush m_GridBrush;

        /// <summary>
        /// Gets or sets map coverage brush.
        /// </summary>
        /// <value>Map coverage brush.</value>
        public Brush CoverageBrush
        {
            get
            {
                return m_CoverageBrush;
            }
            set
            {
                if (!ReferenceEquals(m_CoverageBrush, value))
                {
                    m_CoverageBrush = value;

                    RaiseInvalidatedEvent();
                }
            }
        }

        private Brush m_CoverageBrush;

        /// <summary>
        /// Gets or sets the active scanning coverage brush.
        /// </summary>
        /// <value>Map coverage brush.</value>
        public Brush ActiveScanCoverageBrush
        {
            get
            {
                return m_ActiveScanCoverageBrush;
            }
            set
            {
                if (!ReferenceEquals(m_ActiveScanCoverageBrush, value))
                {
                    m_ActiveScanCoverageBrush = value;

                    RaiseInvalidatedEvent();
                }
            }
        }

        private Brush m_ActiveScanCoverageBrush;

        public double CoverageRadius
        {
            get
            {
                return m_CoverageRadius;
            }
            set
            {
                // Zero and negative radii are rejected because the radius scales every circle and
                // the grid spacing. A rejected value leaves the previous radius in place.
                if (value <= 0)
                {
                    throw new PropertyAssignmentException(value, nameof(CoverageRadius));
                }
                else
                {
                    if (m_CoverageRadius != value)
                    {
                        m_CoverageRadius = value;

                        RaiseInvalidatedEvent();
                    }
                }
            }
        }

        private double m_CoverageRadius;

        public bool IsActiveScanEnabled
        {
            get
            {
                return m_IsActiveScanEnabled;
            }

            set
            {
                if (m_IsActiveScanEnabled != value)
                {
                    m_IsActiveScanEnabled = value;

                    RaiseInvalidatedEvent();
                }
            }
        }

        private bool m_IsActiveScanEnabled;

        /// <summary>
        /// Initializes new instance of map data point element.
        /// </summary>
        public MapViewDataPointSampleElement()
        {
            // Defaults come from application resources. The grid reuses the overlay brush
            // instance, so a later OverlayBrush assignment leaves the grid colour unchanged.
            m_OverlayBrush = (Brush) Application.Current.TryFindResource("Brush_30000000");
            m_OverlayBorderBrush = (Brush) Application.Current.TryFindResource("Brush_FFBFBFBF");
            m_GridBrush = m_OverlayBrush;
            m_CoverageBrush = (Brush) Application.Current.TryFindResource("Brush_6400C8C8");
            m_ActiveScanCoverageBrush = (Brush) Application.Current.TryFindResource("Brush_64FF3C78");
            m_CoverageRadius = 1.0;
            m_IsActiveScanEnabled = false;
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

            Pen tempPen;

            Point mapPoint,
                  routePointTop,
                  routePointBottom,
                  secondPointTop,
                  secondPointBottom;

            // mapBounds is the full map in screen coordinates and is the area that gets dimmed.
            // mapViewerBounds is the visible area that the grid lines span.
            Rect mapBounds = navigator.GetTargetCoords(navigator.OriginRectangle);
            Rect mapViewerBounds = renderer.GetRenderBounds(navigator);

            // The sample point is the centre of the navigator's target rectangle, so the spotlight
            // follows wherever the navigator is aimed.
            mapPoint = new Point
            {
                X = navigator.TargetRectangle.X + (0.5 * navigator.TargetRectangle.Width),
                Y = navigator.TargetRectangle.Y + (0.5 * navigator.TargetRectangle.Height)
            };

            // The spotlight radius is 3.2 times the coverage radius. With CoverageRadius 1 and
            // navigator.Scale 50 it is 160 screen units.
            var radius = 3.2 * m_CoverageRadius;

            var fullRectGeo = new RectangleGeometry(mapBounds);
            var circleGeo = new EllipseGeometry(mapPoint, radius * navigator.Scale, radius * navigator.Scale);

            // Exclude yields the map minus the disc, so the overlay rectangle drawn under this
            // clip darkens everything except the spotlight.
            var excludeCircle = Geometry.Combine(fullRectGeo, circleGeo, GeometryCombineMode.Exclude, null);

            renderer.Context.PushClip(excludeCircle);
            renderer.Context.DrawRectangle(OverlayBrush, null, mapBounds);
            renderer.Context.Pop();

            fullRectGeo = new RectangleGeometry(mapBounds);
            circleGeo = new EllipseGeometry(mapPoint, radius * navigator.Scale, radius * navigator.Scale);

            // The second clip is the disc itself. It stays pushed until the final Pop, so the
            // grid, the dashed ring and both discs below are all limited to the spotlight.
            var intersectCircle = Geometry.Combine(fullRectGeo, circleGeo, GeometryCombineMode.Intersect, null);

            renderer.Context.PushClip(intersectCircle);

            tempPen = new Pen(m_GridBrush, 1.0)
            {
                DashStyle = DashStyles.Solid,
                StartLineCap = PenLineCap.Flat,
                EndLineCap = PenLineCap.Flat
            };

            double gridInterval;

            // Grid lines sit at half-steps of sqrt(2)·r from the centre. Because radius is 3.2·r,
            // the ratio is 3.2/sqrt(2) ≈ 2.26 whatever r is, and floor(2.26 − 0.5) = 1. The loop
            // therefore runs for index 0 and 1, giving offsets of 0.71·r and 2.12·r.
            var gridRadiusIterations = (int) Math.Floor(radius / (Math.Sqrt(2) * m_CoverageRadius) - 0.5);

            for (var index = 0; index <= gridRadiusIterations; index++)
            {
                // The offset is converted to screen units with the navigator scale. For r = 1 and
                // scale 50 this gives about 35.4 and 106.1, and each iteration draws a pair on
                // both sides of the centre.
                gridInterval = (Math.Sqrt(2) * m_CoverageRadius) * (index + 0.5) * navigator.Scale;

                // The vertical pair runs the full viewer height, and the circular clip trims it to
                // the disc.
                routePointTop = new Point
                {
                    X = mapPoint.X - gridInterval,
                    Y = mapViewerBounds.Top
                };

                routePointBottom = new Point
                {
                    X = mapPoint.X - gridInterval,
                    Y = mapViewerBounds.Bottom
                };

                secondPointTop = new Point
                {
                    X = mapPoint.X + gridInterval,
                    Y = mapViewerBounds.Top
                };

                secondPointBottom = new Point
                {
                    X = mapPoint.X + gridInterval,
                    Y = mapViewerBounds.Bottom
                };

                // Guidelines half a unit past each line's x make WPF snap the one-unit stroke onto
                // whole device pixels, instead of spreading it across two pixel columns.
                var xPositions = new GuidelineSet();
                xPositions.GuidelinesX.Add(routePointTop.X + 0.5);
                xPositions.GuidelinesX.Add(secondPointTop.X + 0.5);

                renderer.Context.PushGuidelineSet(xPositions); // This magic is required to avoid horizontal banding
                renderer.Context.DrawLine(tempPen, routePointTop, routePointBottom);
                renderer.Context.DrawLine(tempPen, secondPointTop, secondPointBottom);
                renderer.Context.Pop();

                // The horizontal pair uses the same offsets and runs across the full viewer width.
                routePointTop = new Point
                {
                    X = mapViewerBounds.Left,
                    Y = mapPoint.Y - gridInterval
                };

                routePointBottom = new Point
                {
                    X = mapViewerBounds.Right,
                    Y = mapPoint.Y - gridInterval
                };

                secondPointTop = new Point
                {
                    X = mapViewerBounds.Left,
                    Y = mapPoint.Y + gridInterval
                };

                secondPointBottom = new Point
                {
                    X = mapViewerBounds.Right,
                    Y = mapPoint.Y + gridInterval
                };

                var yPositions = new GuidelineSet();
                yPositions.GuidelinesY.Add(routePointTop.Y + 0.5);
                yPositions.GuidelinesY.Add(secondPointTop.Y + 0.5);

                renderer.Context.PushGuidelineSet(yPositions); // This magic is required to avoid horizontal banding
                renderer.Context.DrawLine(tempPen, routePointTop, routePointBottom);
                renderer.Context.DrawLine(tempPen, secondPointTop, secondPointBottom);
                renderer.Context.Pop();
            }

            // The ring sits on the clip edge. While the disc clip is active, only the inner half
            // of this 2-unit dashed stroke is visible.
            tempPen = new Pen(m_OverlayBorderBrush, 2.0)
            {
                DashStyle = new DashStyle(new[] {4.0, 3.0}, 0.0),
                DashCap = PenLineCap.Flat
            };

            renderer.Context.DrawEllipse(null, tempPen, mapPoint, radius * navigator.Scale, radius * navigator.Scale);

            // The coverage disc uses the true coverage radius, so it fills 1/3.2 of the spotlight
            // radius. The active-scan flag only swaps its brush.
            renderer.Context.DrawEllipse(IsActiveScanEnabled ? m_ActiveScanCoverageBrush : m_CoverageBrush,
                                         null,
                                         mapPoint,
                                         m_CoverageRadius * navigator.Scale,
                                         m_CoverageRadius * navigator.Scale);

            // The radii 8 and 6 are not multiplied by the scale, so the marker keeps its screen
            // size at any zoom. The outline disc goes first, so the white disc leaves a 2-unit rim
            // around it.
            renderer.Context.DrawEllipse(s_OutlinePointBrush, null, mapPoint, 8.0, 8.0);
            renderer.Context.DrawEllipse(s_FillPointBrush, null, mapPoint, 6.0, 6.0);

            // This matches the disc clip pushed before the grid and must remain the last drawing
            // step.
            renderer.Context.Pop();
        }
    }
}
