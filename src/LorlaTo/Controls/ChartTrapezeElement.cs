using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using BaseFramework.Exceptions;

namespace LorlaTo.Controls {
  /// <summary>
  /// Provides trapeze collection management in chart area to draw trapezes.
  /// </summary>
  public class ChartTrapezeElement : ChartElement {
    #region Properties
    private string m_Text;
    /// <summary>
    /// Gets or sets a text that the underling trapeze is mapped with. If it is custom, this may help application to find some entitiy.
    /// </summary>
    /// <exception cref="PropertyAssignmentException"><paramref name="value"/> is <b>null</b>.</exception>
    public string Text {
      get {
        return this.m_Text;
      }
      set {
        if (value == null)
          throw new PropertyAssignmentException(value, "Text");
        this.m_Text = value;
      }
    }
    #endregion

    #region Lifecycle
    /// <summary>
    /// Initializes a new <see cref="ChartTrapezeElement"/> instance.
    /// </summary>
    /// <param name="text">String for the <see cref="Text"/> property.</param>
    public ChartTrapezeElement(string text = null) {
      this.m_Text = text ?? string.Empty;
    }
    #endregion

    #region Other
    /// <summary>
    /// Updates a trapeze collection by replacing the old one with the passed.
    /// </summary>
    /// <param name="points">Trapeze collection.</param>
    /// <exception cref="ParameterException"><paramref name="points"/> is <b>null</b>.</exception>
    public void UpdatePoints(IEnumerable<Point> points) {
      if (points == null)
        throw new ParameterException("points", points);

      lock (this.m_SyncRoot) {
        // Clear and AddRange happen under a single lock, so readers never see a half-replaced
        // collection.
        this.m_Points.Clear();
        this.m_Points.AddRange(points);
      }
      OnChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Gets a geometry for a trapeze collection.
    /// </summary>
    /// <param name="rounding">
    /// Width and height of trapeze vertices.
    /// </param>
    /// <returns>The geometry.</returns>
    /// <exception cref="ArgumentException"><paramref name="rounding"/> dimension is negative.</exception>
    public Geometry GetGeometry(Size rounding) {
      if (rounding.Width < 0 || rounding.Height < 0)
        throw new ParameterException("rounding", rounding);

      List<Point> points;
      lock (this.m_SyncRoot)
        points = new List<Point>(this.m_Points);
      PathGeometry geometry = new PathGeometry();
      // Every four consecutive points make one trapeze. A trailing group of fewer than four is
      // ignored.
      for (int i = 0; (i + 3) < points.Count; i += 4)
        geometry.Figures.Add(GetTrapezeFigure(points[i], points[i + 1], points[i + 2], points[i + 3], rounding));
      return geometry;
    }

    /// <summary>
    /// Gets a geometry for a separate trapeze.
    /// </summary>
    /// <param name="a">Point A.</param>
    /// <param name="b">Point B.</param>
    /// <param name="c">Point C.</param>
    /// <param name="d">Point D.</param>
    /// <param name="rounding">
    /// Width and height of trapeze vertices.
    /// </param>
    /// <returns>The geometry.</returns>
    private PathFigure GetTrapezeFigure(Point a, Point b, Point c, Point d, Size rounding) {
      PathFigure figure = new PathFigure() {
        StartPoint = a
      };

      LineSegment line = new LineSegment();
      line.IsStroked = true;
      // k is the fraction of AB that equals rounding.Height. The line stops that far short of B so
      // that the corner can be curved. For example, with AB = 100 and Height = 5, k = 0.05. If A
      // and B coincide, the division is by zero.
      double k = rounding.Height / Math.Sqrt(Math.Pow(a.X - b.X, 2) + Math.Pow(a.Y - b.Y, 2));
      line.Point = new Point(
        b.X + k * (a.X - b.X),
        b.Y + k * (a.Y - b.Y)
      );
      figure.Segments.Add(line);

      QuadraticBezierSegment curve = new QuadraticBezierSegment();
      curve.IsStroked = true;
      // B is the control point, so the corner is rounded between the two cut points on AB and BC.
      curve.Point1 = b;
      k = rounding.Width / Math.Sqrt(Math.Pow(c.X - b.X, 2) + Math.Pow(c.Y - b.Y, 2));
      curve.Point2 = new Point(
        b.X + k * (c.X - b.X),
        b.Y + k * (c.Y - b.Y)
      );
      figure.Segments.Add(curve);

      line = new LineSegment();
      line.IsStroked = true;
      // The top edge is shortened at C by rounding.Width, matching the cut at B.
      k = rounding.Width / Math.Sqrt(Math.Pow(b.X - c.X, 2) + Math.Pow(b.Y - c.Y, 2));
      line.Point = new Point(
        c.X + k * (b.X - c.X),
        c.Y + k * (b.Y - c.Y)
      );
      figure.Segments.Add(line);

      curve = new QuadraticBezierSegment();
      curve.IsStroked = true;
      curve.Point1 = c;
      k = rounding.Height / Math.Sqrt(Math.Pow(d.X - c.X, 2) + Math.Pow(d.Y - c.Y, 2));
      curve.Point2 = new Point(
        c.X + k * (d.X - c.X),
        c.Y + k * (d.Y - c.Y)
      );
      figure.Segments.Add(curve);

      line = new LineSegment();
      line.IsStroked = true;
      // The last edge goes straight to D. Corners A and D stay sharp, and the figure is left open.
      line.Point = d;
      figure.Segments.Add(line);

      return figure;
    }
    #endregion
  }
}
