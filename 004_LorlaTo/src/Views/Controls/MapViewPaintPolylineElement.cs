/*
 * A map element that keeps a list of points in origin coordinates and draws them as a polyline, or
 * as a dot when there is only one point. Changes to the points, thickness, dash style or brush
 * raise an invalidation event so the view can redraw. Render maps the points to target
 * coordinates, builds the geometry and pen, and caches both. Contains reuses that cache for hit
 * tests, so it answers false until Render has run and reflects the last rendered state. The Bounds
 * setter rescales every point to fit a new rectangle.
 */
using System;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Controls;
using BaseFramework.Core.Exceptions;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace LorlaTo.Views.Controls
{
    public class MapViewPaintPolylineElement : MapViewSelectableElement
    {
        private Double m_LineThickness;
        private DashStyle m_LineDashStyle;

        private Brush m_LineBrush;

        private readonly ObservableCollection<Point> m_Points;

        private Geometry m_Geometry;
        private Pen m_Pen;

        public override Rect Bounds
        {
            get
            {
                if (m_Points.Count == 0)
                    return Rect.Empty;
                Rect bounds = new Rect();
                bounds.X = m_Points.Min(o => o.X);
                bounds.Y = m_Points.Min(o => o.Y);
                // Width is the largest X offset from the minimum, i.e. max X minus min X; points
                // (2,1) and (6,4) give X=2 and Width=4.
                bounds.Width = m_Points.Max(o => o.X - bounds.X);
                bounds.Height = m_Points.Max(o => o.Y - bounds.Y);
                // The stroke reaches half the thickness past the line on each side, so thickness 2
                // turns width 4 into 6.
                bounds.Inflate(0.5 * m_LineThickness, 0.5 * m_LineThickness);
                return bounds;
            }
            set
            {
                if (m_Points.Count == 0)
                    return;
                Rect bounds = new Rect();
                bounds.X = m_Points.Min(o => o.X);
                bounds.Y = m_Points.Min(o => o.Y);
                bounds.Width = m_Points.Max(o => o.X - bounds.X);
                bounds.Height = m_Points.Max(o => o.Y - bounds.Y);
                // Rect is a struct, so this shrinks only the local copy, removing the stroke
                // margin the getter adds and making it comparable with the raw point bounds.
                value.Inflate(-0.5 * m_LineThickness, -0.5 * m_LineThickness);

                if (bounds != value)
                {
                    for (Int32 i = 0; i < m_Points.Count; ++i)
                    {
                        // Each point is mapped linearly from the old bounds to the new ones; an X
                        // range of 2..6 mapped to 10..18 sends X=4 to 10 + 2*2 = 14. A zero-size
                        // dimension uses factor 0, so every point lands on value.X or value.Y.
                        m_Points[i] = new Point(value.X + (m_Points[i].X - bounds.X) * (bounds.Width == 0 ? 0.0 : value.Width / bounds.Width),
                            value.Y + (m_Points[i].Y - bounds.Y) * (bounds.Height == 0 ? 0.0 : value.Height / bounds.Height));
                    }

                    // Each indexed replacement above already raises invalidation through the
                    // collection handler; this adds one more after all points have moved.
                    RaiseInvalidatedEvent();
                }
            }
        }

        public Double LineThickness
        {
            get { return m_LineThickness; }
            set
            {
                // Zero, negative, NaN and infinite thicknesses are rejected.
                if (value <= 0 || Double.IsNaN(value) || Double.IsInfinity(value))
                    throw new PropertyAssignmentException(value, nameof(LineThickness));

                if (m_LineThickness != value)
                {
                    m_LineThickness = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public DashStyle LineDashStyle
        {
            get { return m_LineDashStyle; }
            set
            {
                if (value == null)
                    throw new PropertyAssignmentException(value, nameof(LineDashStyle));

                // The comparison is by reference, so an equal but distinct DashStyle still
                // invalidates.
                if (!ReferenceEquals(m_LineDashStyle, value))
                {
                    m_LineDashStyle = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public Brush LineBrush
        {
            get { return m_LineBrush; }
            set
            {
                // Unlike LineDashStyle, a null brush is not rejected.
                if (!ReferenceEquals(m_LineBrush, value))
                {
                    m_LineBrush = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public ObservableCollection<Point> Points => m_Points;

        public MapViewPaintPolylineElement()
        {
            m_LineThickness = 1.0;
            m_LineDashStyle = DashStyles.Solid;
            m_LineBrush = Brushes.Black;
            m_Points = new ObservableCollection<Point>();

            m_Geometry = null;
            m_Pen = null;

            m_Points.CollectionChanged += Points_CollectionChanged;
        }

        public override Boolean Contains(Point position)
        {
            // The position must be in target coordinates, because the cached geometry is built in
            // them.
            return m_Geometry?.StrokeContains(m_Pen, position) ?? false;
        }

        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator, VisualStateFlags state)
        {
            if (renderer == null)
                throw new ParameterException(nameof(renderer), renderer);

            if (navigator == null)
                throw new ParameterException(nameof(navigator), navigator);

            // The clip is the overlap of the mapped origin rectangle and the target rectangle, so
            // nothing is drawn outside either of them.
            Geometry originRectangleClip = Geometry.Combine(new RectangleGeometry(navigator.GetTargetCoords(navigator.OriginRectangle)), new RectangleGeometry(navigator.TargetRectangle), GeometryCombineMode.Intersect, null);
            renderer.Context.PushClip(originRectangleClip);

            Geometry geometry;
            if (m_Points.Count == 1)
            {
                // A zero-radius ellipse lets a single point show as a dot through the square caps
                // of the pen.
                geometry = new EllipseGeometry(navigator.GetTargetCoords(m_Points[0]), 0.0, 0.0);
                geometry.Freeze();
            }
            else if (2 <= m_Points.Count)
            {
                geometry = Drawings.CreatePathGeometry(m_Points.Select((o) => navigator.GetTargetCoords(o)), false, FillRule.EvenOdd);
                geometry.Freeze();
            }
            else
            {
                geometry = null;
            }
            m_Geometry = geometry;

            if (geometry != null)
            {
                // The thickness follows the zoom, is rounded, and is at least 1; thickness 1.0 at
                // scale 0.3 rounds to 0, so 1 is used.
                Double lineThickness = Math.Max(1.0, Math.Round(m_LineThickness * navigator.Scale));
                Brush lineBrush;
                // A hovered or selected element is drawn with a fixed blue brush in place of
                // LineBrush.
                if (state.HasFlag(VisualStateFlags.Hovered) || state.HasFlag(VisualStateFlags.Selected))
                {
                    lineBrush = new SolidColorBrush(Color.FromArgb(255, 0, 120, 216));
                }
                else
                {
                    lineBrush = m_LineBrush;
                }
                m_Pen = new Pen(lineBrush, lineThickness) { DashStyle = m_LineDashStyle, DashCap = PenLineCap.Square, StartLineCap = PenLineCap.Square, LineJoin = PenLineJoin.Round, EndLineCap = PenLineCap.Square };
                m_Pen.Freeze();

                renderer.Context.DrawGeometry(null, m_Pen, geometry);
            }

            // This matches the PushClip above and runs even when no geometry was drawn.
            renderer.Context.Pop();
        }

        private void Points_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs args)
        {
            // Any add, remove, replace, move or reset of the points triggers a redraw.
            RaiseInvalidatedEvent();
        }
    }
}
