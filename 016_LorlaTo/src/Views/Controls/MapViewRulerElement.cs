/*
 * Models a ruler as a segment with start and end points kept in origin coordinates, and tells
 * listeners when it changes. Each setter raises the invalidation event only when the point
 * actually changes. Render maps both points to target coordinates and rounds them to device
 * pixels. It then rebuilds three hit-test shapes, a circle around each end and a band around the
 * line, and draws a thin line. The Contains methods test against whatever the last Render built,
 * and Dispose drops those shapes so that later calls throw.
 */
using System.Windows;
using System.Windows.Media;

using BaseFramework.Core.Exceptions;

namespace LorlaTo.Views.Controls
{
    public class MapViewRulerElement : MapViewElement, System.IDisposable
    {
        /// <summary>
        /// Once set by Dispose, every hit-test method and Render throw ObjectDisposedException.
        /// </summary>
        private bool m_IsDisposed;
        private Point m_StartPoint;
        private Point m_EndPoint;

        /// <summary>
        /// These three shapes are in target coordinates, as built by the last Render, and until
        /// then they stay Geometry.Empty.
        /// </summary>
        private Geometry m_Geometry;
        private Geometry m_StartPointGeometry;
        private Geometry m_EndPointGeometry;

        public Rect Bounds
        {
            // Falls back to Rect.Empty after Dispose has nulled the geometry.
            get { return m_Geometry?.Bounds ?? Rect.Empty; }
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

        public double Length
        {
            // Measured between the stored origin points, so it does not change with zoom.
            get { return MathShape.LengthLine(m_StartPoint, m_EndPoint); }
        }

        /// <summary>
        /// Starts as a zero-length segment with both ends at the given point.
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

        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_Geometry = null;
                m_StartPointGeometry = null;
                m_EndPointGeometry = null;
                m_IsDisposed = true;
            }
        }

        public bool Contains(Point position)
        {
            if (m_IsDisposed)
                throw new System.ObjectDisposedException("Object was disposed.");

            // The position must be in target coordinates, because the geometry was built from
            // GetTargetCoords points.
            return m_Geometry.FillContains(position);
        }

        public bool ContainsStartPoint(Point position)
        {
            if (m_IsDisposed)
                throw new System.ObjectDisposedException("Object was disposed.");

            return m_StartPointGeometry.FillContains(position);
        }

        public bool ContainsEndPoint(Point position)
        {
            if (m_IsDisposed)
                throw new System.ObjectDisposedException("Object was disposed.");

            return m_EndPointGeometry.FillContains(position);
        }

        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (m_IsDisposed)
                throw new System.ObjectDisposedException("Object was disposed.");

            if (renderer == null)
                throw new ParameterException("renderer", renderer);

            if (navigator == null)
                throw new ParameterException("navigator", navigator);

            // Averages the two DPI scales, so at 1.5 one device pixel is 1/1.5 ≈ 0.667 units.
            // Above 2 it stays at 1 unit instead.
            double dpiAvarange = (renderer.DpiScale.DpiScaleX + renderer.DpiScale.DpiScaleY) / 2,
                   oneDeviceIndependentPixel = dpiAvarange <= 2 ? 1 / dpiAvarange : 1;

            Point nStartPoint = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_StartPoint), renderer.DpiScale);
            Point nEndPoint = MathShape.GetRoundPoint(navigator.GetTargetCoords(m_EndPoint), renderer.DpiScale);

            var brushSelectedOutline = new SolidColorBrush(Color.FromArgb(255, 23, 123, 229));

            // The handle radius is 7 at scale 1 or less, grows with scale, and stops at 8.4 once
            // the scale reaches 1.2.
            double radius = System.Math.Max(7, System.Math.Min(8.4, 7 * navigator.Scale));
            m_StartPointGeometry = new EllipseGeometry(nStartPoint, radius, radius);
            m_EndPointGeometry = new EllipseGeometry(nEndPoint, radius, radius);

            var lineGeometry = new LineGeometry(nStartPoint, nEndPoint);
            var pen = new Pen(brushSelectedOutline, 10.0);

            // This 10-unit-wide band only sets the hit area for Contains and Bounds and is never
            // drawn. The visible line uses the one-pixel pen below.
            m_Geometry = lineGeometry.GetWidenedPathGeometry(pen);

            pen = new Pen(brushSelectedOutline, oneDeviceIndependentPixel);
            renderer.Context.DrawLine(pen, nStartPoint, nEndPoint);
        }

    }
}
