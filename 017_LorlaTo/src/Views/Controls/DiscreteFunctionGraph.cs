/*
 * Draws a filled area chart of a piecewise-linear function whose points are given as fractions of
 * the control's size. OnRender joins the points with stroked lines, closes the shape down to the
 * bottom edge, and fills it with a faint tint of Tone. Every point goes through ConvertToCoords,
 * which reads ActualWidth and ActualHeight, so the shape scales with the control. Tone and Points
 * are both registered with AffectsRender, so setting either one redraws the chart.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace LorlaTo.Views.Controls
{
    public class DiscreteFunctionGraph : System.Windows.Controls.Control
    {
        static DiscreteFunctionGraph()
        {
            var md = new FrameworkPropertyMetadata(typeof (DiscreteFunctionGraph));
            DefaultStyleKeyProperty.OverrideMetadata(typeof (DiscreteFunctionGraph), md);

            // Tone defaults to black and is used for both the outline pen and the translucent
            // fill.
            md = new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender);
            ToneProperty = DependencyProperty.Register("Tone", typeof (Color), typeof (DiscreteFunctionGraph), md);

            md = new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender);
            PointsProperty = DependencyProperty.Register("Points", typeof (PointCollection), typeof (DiscreteFunctionGraph), md);
        }

        public static readonly DependencyProperty ToneProperty;
        public static readonly DependencyProperty PointsProperty;

        public Color Tone
        {
            get { return (Color)GetValue(ToneProperty); }
            set { SetValue(ToneProperty, value); }
        }

        public PointCollection Points
        {
            get { return (PointCollection)GetValue(PointsProperty); }
            set { SetValue(PointsProperty, value); }
        }

        /// <summary>
        /// Maps a unit-square point to pixels, flipping Y so that 0 is the bottom edge and rounding
        /// to whole pixels; e.g. (0.2, 0.5) in a 100x50 control gives (20, 25). Values outside 0..1
        /// land outside the control.
        /// </summary>
        private Point ConvertToCoords(Point point)
        {
            return new Point(System.Math.Round(point.X*ActualWidth), System.Math.Round(ActualHeight - point.Y*ActualHeight));
        }

        protected override void OnRender(DrawingContext context)
        {
            base.OnRender(context);

            if (Points != null && Points.Count > 0)
            {
                // The first point becomes StartPoint and the rest become stroked segments in
                // collection order, not in X order.
                var points = new List<Point>(Points);

                var geometry = new PathGeometry();
                var figure = new PathFigure {StartPoint = ConvertToCoords(points[0]), IsClosed = true};

                for (var i = 1; i < points.Count; i++)
                {
                    var segment = new LineSegment();
                    segment.Point = ConvertToCoords(points[i]);
                    segment.IsSmoothJoin = true;
                    segment.IsStroked = true;
                    figure.Segments.Add(segment);
                }

                // If the data stops short of the right edge, the last value is carried flat to X =
                // 1 as a stroked line.
                if (points.Last().X != 1)
                {
                    var segment = new LineSegment();
                    segment.Point = ConvertToCoords(new Point(1.0, points.Last().Y));
                    segment.IsSmoothJoin = false;
                    segment.IsStroked = true;
                    figure.Segments.Add(segment);
                }

                // The segments down to the bottom corners and back toward the first point are
                // unstroked, so they only bound the fill. Continuing the 100x50 example with last
                // point (0.6, 0.8), the figure goes to (100, 10), then (100, 50), then (0, 50).
                if (points.Last().Y != 0)
                {
                    var segment = new LineSegment();
                    segment.Point = ConvertToCoords(new Point(1, 0));
                    segment.IsSmoothJoin = false;
                    segment.IsStroked = false;
                    figure.Segments.Add(segment);
                }

                {
                    var segment = new LineSegment();
                    segment.Point = ConvertToCoords(new Point(0, 0));
                    segment.IsSmoothJoin = false;
                    segment.IsStroked = false;
                    figure.Segments.Add(segment);
                }

                // When the data starts away from the left edge at a nonzero height, the lower-left
                // corner climbs to the first point's height at X = 0 before IsClosed joins it to
                // the start, e.g. (0, 25) then back to (20, 25).
                if (points[0].X != 0)
                {
                    if (points[0].Y != 0)
                    {
                        var segment = new LineSegment();
                        segment.Point = ConvertToCoords(new Point(0, points[0].Y));
                        segment.IsSmoothJoin = false;
                        segment.IsStroked = false;
                        figure.Segments.Add(segment);
                    }
                }

                geometry.Figures.Add(figure);

                var tone = Tone;
                var pen = new Pen(new SolidColorBrush(tone), 1d);
                // The fill reuses the tone's RGB at alpha 32 of 255, so the area is a faint tint
                // under the fully opaque 1-pixel outline.
                var brush = new SolidColorBrush(Color.FromArgb(32, tone.R, tone.G, tone.B));
                context.DrawGeometry(brush, pen, geometry);
            }
        }
    }
}
