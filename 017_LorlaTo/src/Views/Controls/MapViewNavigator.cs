/*
 * Maintains a pan-and-zoom transform between origin space (the map's own coordinates) and target
 * space (the view area), where target = (X, Y) + Scale * origin and Scale = 1.125^zoom. Every
 * navigation call goes through AdjustCoordsTransform, which clamps the zoom, pins a chosen origin
 * point under a chosen target point, then centers or clamps the offset against the target
 * rectangle and padding. The conversion methods read the current X, Y and Scale, so their results
 * change after each navigation. Navigated is raised when the offset, the zoom, a rectangle or the
 * padding actually changes. The rectangle and padding setters do not recompute the transform;
 * Update does that.
 */
using System;
using BaseFramework.Core.Exceptions;
using System.Windows;
using System.Windows.Media;

namespace LorlaTo.Views.Controls
{
    public class MapViewNavigator
    {
        /// <summary>
        /// Target-space position of origin coordinate (0, 0), which is the translation part of the
        /// transform.
        /// </summary>
        private double m_X;
        private double m_Y;
        /// <summary>
        /// Zoom on a log scale where each whole step multiplies m_Scale by 1.125; it is kept in
        /// step with m_Scale only by the constructor and AdjustCoordsTransform.
        /// </summary>
        private double m_Zoom;
        private double m_Scale;
        private Rect m_OriginRectangle;
        private Rect m_TargetRectangle;
        private Thickness m_Padding;

        public event EventHandler Navigated;

        public double X
        {
            get { return m_X; }
            // Asks for origin (0, 0) to land at the new X with the zoom unchanged, so X becomes
            // value unless centering or clamping in AdjustCoordsTransform overrides it.
            set
            {
                var origin = new Point(0, 0);
                var target = new Point(value, m_Y);
                AdjustCoordsTransform(origin, target, m_Zoom);
            }
        }

        public double Y
        {
            get { return m_Y; }
            set
            {
                var origin = new Point(0, 0);
                var target = new Point(m_X, value);
                AdjustCoordsTransform(origin, target, m_Zoom);
            }
        }

        public double Scale
        {
            get { return m_Scale; }
            // Zooms about the center of the target rectangle, keeping the origin point now under
            // the center in place. The requested scale is turned into a zoom and then clamped, so
            // Scale may afterwards differ from value.
            set
            {
                var target = new Point(
                    m_TargetRectangle.X + 0.5 * m_TargetRectangle.Width,
                    m_TargetRectangle.Y + 0.5 * m_TargetRectangle.Height
               );
                var origin = GetOriginCoords(target);
                var zoom = GetZoomForScale(value);
                AdjustCoordsTransform(origin, target, zoom);
            }
        }

        public Rect OriginRectangle
        {
            get { return m_OriginRectangle; }
            // Only stores the value and raises Navigated; the transform is not re-clamped to the
            // new bounds until Update or another navigation call.
            set
            {
                if (m_OriginRectangle != value)
                {
                    m_OriginRectangle = value;
                    OnNavigated(EventArgs.Empty);
                }
            }
        }

        public Rect TargetRectangle
        {
            get { return m_TargetRectangle; }
            set
            {
                if (m_TargetRectangle != value)
                {
                    m_TargetRectangle = value;
                    OnNavigated(EventArgs.Empty);
                }
            }
        }

        public Thickness Padding
        {
            get { return m_Padding; }
            set
            {
                if (m_Padding != value)
                {
                    m_Padding = value;
                    OnNavigated(EventArgs.Empty);
                }
            }
        }

        public MapViewNavigator()
        {
            m_X = 0;
            m_Y = 0;
            m_Zoom = 0;
            // Zoom 0 gives scale 1, so a new navigator maps origin coordinates to identical target
            // coordinates.
            m_Scale = GetScaleForZoom(m_Zoom);
            m_OriginRectangle = new Rect(0, 0, 0, 0);
            m_TargetRectangle = new Rect(0, 0, 0, 0);
            m_Padding = new Thickness(0.0);
        }

        /// <summary>
        /// Inverse of GetTargetCoords(Point): removes the offset, then divides by the scale.
        /// Example: X = 100, Scale = 2 and target.X = 300 give (300 - 100) / 2 = 100.
        /// </summary>
        public Point GetOriginCoords(Point target)
        {
            return new Point((target.X - m_X) / m_Scale, (target.Y - m_Y) / m_Scale);
        }

        /// <summary>
        /// Vectors and sizes are lengths, so only the scale applies and the offset is ignored.
        /// </summary>
        public Vector GetOriginCoords(Vector target)
        {
            return new Vector(target.X / m_Scale, target.Y / m_Scale);
        }

        public Size GetOriginCoords(Size target)
        {
            return new Size(target.Width / m_Scale, target.Height / m_Scale);
        }

        public Rect GetOriginCoords(Rect target)
        {
            return new Rect((target.X - m_X) / m_Scale, (target.Y - m_Y) / m_Scale, target.Width / m_Scale, target.Height / m_Scale);
        }

        public Point GetTargetCoords(Point origin)
        {
            return new Point(m_X + m_Scale * origin.X, m_Y + m_Scale * origin.Y);
        }

        public Vector GetTargetCoords(Vector origin)
        {
            return new Vector(m_Scale * origin.X, m_Scale * origin.Y);
        }

        public Size GetTargetCoords(Size origin)
        {
            return new Size(m_Scale * origin.Width, m_Scale * origin.Height);
        }

        public Rect GetTargetCoords(Rect origin)
        {
            return new Rect(m_X + m_Scale * origin.X, m_Y + m_Scale * origin.Y, m_Scale * origin.Width, m_Scale * origin.Height);
        }

        /// <summary>
        /// Combining with an empty geometry under union yields a new geometry with the same
        /// scale-and-offset matrix that the point overloads use.
        /// </summary>
        public Geometry GetTargetCoords(Geometry origin)
        {
            return Geometry.Combine(origin, Geometry.Empty, GeometryCombineMode.Union,
                new MatrixTransform(m_Scale, 0, 0, m_Scale, m_X, m_Y));
        }

        /// <summary>
        /// Clamps each coordinate into the origin rectangle separately, so a point outside it moves
        /// to the nearest edge or corner.
        /// </summary>
        public Point GetInOriginBounds(Point origin)
        {
            origin.X = Math.Max(m_OriginRectangle.Left, Math.Min(origin.X, m_OriginRectangle.Right));
            origin.Y = Math.Max(m_OriginRectangle.Top, Math.Min(origin.Y, m_OriginRectangle.Bottom));
            return origin;
        }

        public Point GetInTargetBounds(Point target)
        {
            target.X = Math.Max(m_TargetRectangle.Left, Math.Min(target.X, m_TargetRectangle.Right));
            target.Y = Math.Max(m_TargetRectangle.Top, Math.Min(target.Y, m_TargetRectangle.Bottom));
            return target;
        }

        public void Move(Vector offset)
        {
            var origin = new Point(0, 0);
            var target = new Point(m_X + offset.X, m_Y + offset.Y);
            AdjustCoordsTransform(origin, target, m_Zoom);
        }

        public void ZoomIn(int increment = 1)
        {
            var target = new Point(
                m_TargetRectangle.X + 0.5 * m_TargetRectangle.Width,
                m_TargetRectangle.Y + 0.5 * m_TargetRectangle.Height
           );
            ZoomIn(target, increment);
        }

        public void ZoomIn(Point target, int increment = 1)
        {
            if (increment <= 0)
            {
                throw new ParameterException(nameof(increment), increment);
            }
            // Origin point currently under target; AdjustCoordsTransform keeps it under target at
            // the new zoom.
            var origin = GetOriginCoords(target);
            // Floor snaps a fractional zoom onto whole steps: from 2.4, one step in gives
            // floor(3.4) = 3, not 3.4.
            var zoom = Math.Floor(m_Zoom + increment);
            AdjustCoordsTransform(origin, target, zoom);
        }

        public void ZoomOut(int decrement = 1)
        {
            var target = new Point(
                m_TargetRectangle.X + 0.5 * m_TargetRectangle.Width,
                m_TargetRectangle.Y + 0.5 * m_TargetRectangle.Height
           );
            ZoomOut(target, decrement);
        }

        public void ZoomOut(Point target, int decrement = 1)
        {
            if (decrement <= 0)
            {
                throw new ParameterException(nameof(decrement), decrement);
            }
            var origin = GetOriginCoords(target);
            // Ceiling snaps upward: from 2.4, one step out gives ceiling(1.4) = 2, so the first
            // step out from a fractional zoom can be smaller than a full step.
            var zoom = Math.Ceiling(m_Zoom - decrement);
            AdjustCoordsTransform(origin, target, zoom);
        }

        public void ZoomReset(Point target)
        {
            var origin = GetOriginCoords(target);
            var zoom = 0d;
            AdjustCoordsTransform(origin, target, zoom);
        }

        public void Fit()
        {
            Fit(m_OriginRectangle);
        }

        /// <summary>
        /// Centers the rectangle's center in the target rectangle at the largest scale where it
        /// fits both ways; the zoom limits can still stop it from fitting exactly. Example: a
        /// target of 800x600 and a rectangle of 400x100 give min(2, 6) = 2.
        /// </summary>
        public void Fit(Rect rectangle)
        {
            var origin = new Point(rectangle.X + 0.5 * rectangle.Width, rectangle.Y + 0.5 * rectangle.Height);
            var target = new Point(
                m_TargetRectangle.X + 0.5 * m_TargetRectangle.Width,
                m_TargetRectangle.Y + 0.5 * m_TargetRectangle.Height
           );
            // A minimum of 1 keeps the ratios positive when the target rectangle has zero size.
            var targetSize = new Size(Math.Max(1, m_TargetRectangle.Width), Math.Max(1, m_TargetRectangle.Height));
            var scale = Math.Min(targetSize.Width / rectangle.Width, targetSize.Height / rectangle.Height);
            var zoom = GetZoomForScale(scale);
            AdjustCoordsTransform(origin, target, zoom);
        }

        /// <summary>
        /// Re-applies the current X, Y and zoom so the limits, centering and clamping reflect
        /// changed rectangles or padding.
        /// </summary>
        public void Update()
        {
            var origin = new Point(0, 0);
            var target = new Point(m_X, m_Y);
            AdjustCoordsTransform(origin, target, m_Zoom);
        }

        /// <summary>
        /// Pins origin under target at the given zoom, then corrects the offset on each axis so the
        /// content stays within the target rectangle.
        /// </summary>
        private void AdjustCoordsTransform(Point origin, Point target, double zoom)
        {
            var zoomMin = 0.0;
            var zoomMax = 15.0;
            var originSize = m_OriginRectangle.Size;
            // An empty origin rectangle pins the zoom to 0, which is scale 1.
            if (originSize.Width * originSize.Height == 0)
            {
                zoomMin = 0;
                zoomMax = 0;
            }
            else
            {
                var targetSize = new Size(Math.Max(1, m_TargetRectangle.Width), Math.Max(1, m_TargetRectangle.Height));
                var targetSize2 = new Size(Math.Max(1, 0.5 * m_TargetRectangle.Width), Math.Max(1, 0.5 * m_TargetRectangle.Height));
                // Floor for the scale: the larger of two fits, one into half the target width and
                // the full height, the other into the full width and half the height. Example:
                // target 800x600 and origin 1600x600 give max(min(0.25, 1), min(0.5, 0.5)) = 0.5.
                var scale = Math.Max(
                    Math.Min(targetSize2.Width / originSize.Width, targetSize.Height / originSize.Height),
                    Math.Min(targetSize.Width / originSize.Width, targetSize2.Height / originSize.Height)
               );
                zoomMin = GetZoomForScale(scale); // m_Scale >= scale  === m_Zoom >= GetZoomForScale(scale)
                zoomMax = 15;
            }
            // The zoom bounds are applied before the offset is computed, so the offset uses the
            // final scale.
            zoom = Math.Max(zoomMin, Math.Min(zoom, zoomMax));
            var hasChanges = false;
            if (m_Zoom != zoom)
            {
                m_Zoom = zoom;
                m_Scale = GetScaleForZoom(m_Zoom);
                hasChanges = true;
            }
            double x;
            // If the scaled content fits inside the padded width, it is centered in the full
            // target width and the requested target point is ignored on this axis.
            if (m_Scale * originSize.Width <= m_TargetRectangle.Width - m_Padding.Left - m_Padding.Right)
            {
                x = m_TargetRectangle.X + 0.5 * (m_TargetRectangle.Width - m_Scale * originSize.Width);
            }
            else
            {
                // Otherwise x starts at the value that puts origin under target. It is then
                // clamped so the content's left edge sits no further right than the left padding
                // and its right edge no further left than the right padding. Example: a target of
                // 0..800 with no padding and a scaled width of 1000 allows x from -200 to 0.
                x = Math.Max(m_TargetRectangle.Right - m_Padding.Right - m_Scale * originSize.Width,
                    Math.Min(target.X - m_Scale * origin.X, m_TargetRectangle.Left + m_Padding.Left));
            }
            if (m_X != x)
            {
                m_X = x;
                hasChanges = true;
            }
            double y;
            if (m_Scale * originSize.Height <= m_TargetRectangle.Height - m_Padding.Top - m_Padding.Bottom)
            {
                y = m_TargetRectangle.Y + 0.5 * (m_TargetRectangle.Height - m_Scale * originSize.Height);
            }
            else
            {
                y = Math.Max(m_TargetRectangle.Bottom - m_Padding.Bottom - m_Scale * originSize.Height,
                    Math.Min(target.Y - m_Scale * origin.Y, m_TargetRectangle.Top + m_Padding.Top));
            }
            if (m_Y != y)
            {
                m_Y = y;
                hasChanges = true;
            }
            // Navigated is raised at most once per call, and only when the zoom, X or Y changed.
            if (hasChanges)
            {
                OnNavigated(EventArgs.Empty);
            }
        }

        private double GetScaleForZoom(double zoom)
        {
            // The two conversions are inverses: zoom 8 gives a scale of about 2.57, and
            // GetZoomForScale(2.57) gives about 8.
            return 1.0 * Math.Pow(1.125, zoom);
        }

        private double GetZoomForScale(double scale)
        {
            return Math.Log(scale / 1.0, 1.125);
        }

        protected virtual void OnNavigated(EventArgs args)
        {
            if (args == null)
            {
                throw new ParameterException(nameof(args), args);
            }
            Navigated?.Invoke(this, args);
        }
    }
}
