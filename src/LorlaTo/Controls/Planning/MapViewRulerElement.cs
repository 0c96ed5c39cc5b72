/*
 * Models a measuring line between two points in origin coordinates and draws it as a thin line on
 * the map view. Render converts both points to screen coordinates and rebuilds the hit-test
 * geometry used by Contains, ContainsStartPoint, ContainsEndPoint and Bounds. These queries
 * therefore reflect the most recent render, and Length is computed from the points in origin
 * units.
 */
using System;
using System.Windows;
using System.Windows.Media;
using LorlaTo.Core;
using BaseFramework.Exceptions;
using MathShape = LorlaTo.Controls.MathShape;

namespace LorlaTo.Controls.Planning
{
    public class MapViewRulerElement : MapViewElement, IDisposable
    {
        private static readonly Brush s_RulerBrush;

        private bool m_IsDisposed;

        private Point m_StartPoint;
        private Point m_EndPoint;

        /// <summary>
        /// A 10-unit-wide band around the line in screen coordinates; it is Geometry.Empty until
        /// the first Render and is replaced on each Render.
        /// </summary>
        private Geometry m_Geometry;

        /// <summary>
        /// Circles around each end, used only for hit-testing the handles; Render does not draw
        /// them.
        /// </summary>
        private Geometry m_StartPointGeometry;
        private Geometry m_EndPointGeometry;

        public Rect Bounds => m_Geometry?.Bounds ?? Rect.Empty;

        public Point StartPoint
        {
            get => m_StartPoint;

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
            get => m_EndPoint;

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
        /// Measured in origin units straight from the points, so it does not depend on scale or
        /// rendering.
        /// </summary>
        public double Length => MathShape.LengthLine(m_StartPoint, m_EndPoint);

        /// <summary>
        /// Start and end both begin at the given point, so a new ruler has zero length until
        /// EndPoint is moved.
        /// </summary>
        public MapViewRulerElement(Point point)
        {
            m_IsDisposed = false;

            m_StartPoint = point;
            m_EndPoint = point;
            m_Geometry = Geometry.Empty;
            m_StartPointGeometry = Geometry.Empty;
            m_EndPointGeometry = Geometry.Empty;
        }

        static MapViewRulerElement()
        {
            s_RulerBrush = (Brush)Application.Current.TryFindResource("Brush_FF177BE5");
        }

        /// <summary>
        /// After the first call the geometries are released and every query throws
        /// ObjectDisposedException; base.Dispose still runs on each call.
        /// </summary>
        public override void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_Geometry = null;
                m_StartPointGeometry = null;
                m_EndPointGeometry = null;
                m_IsDisposed = true;
            }

            base.Dispose();
        }

        public bool Contains(Point position)
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException("Object was disposed.");

            return m_Geometry.FillContains(position);
        }
        public bool ContainsStartPoint(Point position)
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException("Object was disposed.");

            return m_StartPointGeometry.FillContains(position);
        }

        public bool ContainsEndPoint(Point position)
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException("Object was disposed.");

            return m_EndPointGeometry.FillContains(position);
        }
        
        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException("Object was disposed.");

            if (renderer == null)
                throw new ParameterException(nameof(renderer), renderer);

            if (navigator == null)
                throw new ParameterException(nameof(navigator), navigator);

            var dpiScale = (renderer.DpiScale.DpiScaleX + renderer.DpiScale.DpiScaleY) / 2;
            // Draws the line one device pixel wide up to a DPI scale of 2 (at 1.5 that is about
            // 0.67 units) and one unit wide above it.
            var pixelStepWidth = dpiScale <= 2 ? 1 / dpiScale : 1;

            var startTargetPoint = navigator.GetTargetCoords(m_StartPoint);
            var endTargetPoint = navigator.GetTargetCoords(m_EndPoint);

            var startPoint = MathShape.GetRoundPoint(startTargetPoint, renderer.DpiScale);
            var endPoint = MathShape.GetRoundPoint(endTargetPoint, renderer.DpiScale);

            // Handle radius grows with zoom but stays within 7 to 8.4; Scale 1 gives 7, Scale 1.1
            // gives 7.7, and Scale 2 is capped at 8.4.
            var markerWidth = Math.Max(7, Math.Min(8.4, 7 * navigator.Scale));
            m_StartPointGeometry = new EllipseGeometry(startPoint, markerWidth, markerWidth);
            m_EndPointGeometry = new EllipseGeometry(endPoint, markerWidth, markerWidth);

            var lineGeometry = new LineGeometry(startPoint, endPoint);
            var pen = new Pen(s_RulerBrush, 10);
            // Widened while the pen is still 10 thick, so the clickable band is much wider than
            // the thin line drawn next with the same pen.
            m_Geometry = lineGeometry.GetWidenedPathGeometry(pen);

            pen.Thickness = pixelStepWidth;

            renderer.Context.DrawLine(pen, startPoint, endPoint);
        }
    }
}
