/*
 * A control that draws a function given as points in a unit square, scaled to its actual size with
 * Y pointing up. OnRender joins the points into one closed figure and closes it along the right
 * edge and the bottom. It fills the figure with a faint tint of Tone under a one-pixel Tone
 * outline.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LorlaTo.Controls {
  public class DiscreteFunctionGraph : Control {
    public static readonly DependencyProperty ToneProperty;
    public static readonly DependencyProperty PointsProperty;

    public Color Tone {
      get {
        return (Color)GetValue(DiscreteFunctionGraph.ToneProperty);
      }
      set {
        SetValue(DiscreteFunctionGraph.ToneProperty, value);
      }
    }
    public PointCollection Points {
      get {
        return (PointCollection)GetValue(DiscreteFunctionGraph.PointsProperty);
      }
      set {
        SetValue(DiscreteFunctionGraph.PointsProperty, value);
      }
    }

    static DiscreteFunctionGraph() {
      FrameworkPropertyMetadata metadata;
      // The default style is looked up by this type as its key.
      metadata = new FrameworkPropertyMetadata(typeof(DiscreteFunctionGraph));
      DefaultStyleKeyProperty.OverrideMetadata(typeof(DiscreteFunctionGraph), metadata);

      // Both properties redraw the control when they change. Tone defaults to black, and Points
      // defaults to null, which draws nothing.
      metadata = new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender);
      DiscreteFunctionGraph.ToneProperty = DependencyProperty.Register("Tone", typeof(Color), typeof(DiscreteFunctionGraph), metadata);

      metadata = new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender);
      DiscreteFunctionGraph.PointsProperty = DependencyProperty.Register("Points", typeof(PointCollection), typeof(DiscreteFunctionGraph), metadata);
    }

    private Point ConvertToCoords(Point point) {
      // Maps unit coordinates to whole pixels, with Y flipped. Example: with ActualWidth 200 and
      // ActualHeight 100, (0.25, 0.3) becomes (50, 70).
      return new Point(Math.Round(point.X * ActualWidth), Math.Round(ActualHeight - point.Y * ActualHeight));
    }

    protected override void OnRender(DrawingContext context) {
      base.OnRender(context);

      PointCollection points = Points;
      if (points != null && points.Count != 0) {
        var list = new System.Collections.Generic.List<Point>(points);
        PathGeometry geometry = new PathGeometry();

        PathFigure figure = new PathFigure();
        figure.StartPoint = ConvertToCoords(list[0]);
        // IsClosed makes the figure return to the first point after the last segment added below.
        figure.IsClosed = true;

        for (int i = 1; i < list.Count; i++) {
          LineSegment line = new LineSegment();
          line.Point = ConvertToCoords(list[i]);
          line.IsSmoothJoin = true;
          line.IsStroked = true;
          figure.Segments.Add(line);
        }
        
        // If the data stops short of X = 1, a stroked flat line carries the last value to the
        // right edge.
        if (list[list.Count - 1].X != 1) {
          LineSegment line = new LineSegment();
          line.Point = ConvertToCoords(new Point(1, list[list.Count - 1].Y));
          line.IsSmoothJoin = false;
          line.IsStroked = true;
          figure.Segments.Add(line);
        }
        // The edges down to (1, 0) and along the bottom to (0, 0) are not stroked. The area along
        // the border is filled but not outlined.
        if (list[list.Count - 1].Y != 0) {
          LineSegment line = new LineSegment();
          line.Point = ConvertToCoords(new Point(1, 0));
          line.IsSmoothJoin = false;
          line.IsStroked = false;
          figure.Segments.Add(line);
        }
        {
          LineSegment line = new LineSegment();
          line.Point = ConvertToCoords(new Point(0, 0));
          line.IsSmoothJoin = false;
          line.IsStroked = false;
          figure.Segments.Add(line);
        }
        // If the data starts right of X = 0 with a nonzero value, an unstroked edge rises to (0,
        // first Y). The closing edge then runs flat to the first point.
        if (list[0].X != 0) {
          if (list[0].Y != 0) {
            LineSegment line = new LineSegment();
            line.Point = ConvertToCoords(new Point(0, list[0].Y));
            line.IsSmoothJoin = false;
            line.IsStroked = false;
            figure.Segments.Add(line);
          }
        }

        geometry.Figures.Add(figure);

        Color tone = Tone;
        Pen pen = new Pen(new SolidColorBrush(tone), 1);
        // The fill uses Tone with alpha 32 out of 255, a faint tint under the opaque outline.
        SolidColorBrush brush = new SolidColorBrush(Color.FromArgb(32, tone.R, tone.G, tone.B));
        context.DrawGeometry(brush, pen, geometry);
      }
    }
  }
}
