using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using BaseFramework.Exceptions;

namespace LorlaTo.Controls {
  /// <summary>
  /// Provides point management in chart area to draw polyline.
  /// </summary>
  public class ChartPolylineElement : ChartElement {
    #region Properties
    /// <summary>
    /// Obtains points count.
    /// </summary>
    public int Count {
      get { return this.m_Points.Count; }
    }
    #endregion

    #region Lifecycle
    /// <summary>
    /// Initializes a new <see cref="ChartPolylineElement"/> instance.
    /// </summary>
    public ChartPolylineElement() {
    }
    #endregion

    #region Other
    /// <summary>
    /// Inserts a specified point to keep existing points are arranged in ascending order.
    /// </summary>
    /// <param name="point">Point to insert.</param>
    public void Insert(Point point) {
      lock (this.m_SyncRoot) {
        int index;
        // Appending at the end is the common case for time-ordered data, so a point not below the
        // last one skips the binary search.
        if (this.m_Points.Count == 0 || this.m_PointComparer.Compare(this.m_Points[this.m_Points.Count - 1], point) <= 0)
          index = this.m_Points.Count;
        else {
          index = this.m_Points.BinarySearch(point, this.m_PointComparer);
          // On a hit, the index is moved past every equal point so that equal points keep their
          // insertion order.
          if (index < 0)
            index = ~index;
          else
            while (index < this.m_Points.Count && this.m_PointComparer.Compare(this.m_Points[index], point) == 0)
              index++;
        }
        this.m_Points.Insert(index, point);
      }
      // Raised outside the lock so that handlers can read the points without the lock still being
      // held.
      OnChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Removes points that have been put by <paramref name="x"/>.
    /// </summary>
    /// <param name="x"><see cref="Point.X"/>.</param>
    public void RemoveThroughX(double x) {
      // Binary search for the first point with X greater than x. Every point before it, including
      // those equal to x, is removed in one RemoveRange call.
      int start;
      lock (this.m_SyncRoot) {
        start = 0;
        int end = this.m_Points.Count;
        while (start < end) {
          int center = start + (end - start) / 2;
          if (this.m_Points[center].X <= x)
            start = center + 1;
          else
            end = center;
        }

        if (start != 0)
          this.m_Points.RemoveRange(0, start);
      }
      // No event is raised when nothing was removed, which avoids a redraw for a no-op call.
      if (start != 0)
        OnChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Clears the <see cref="ChartPolylineElement"/>.
    /// </summary>
    public void Reset() {
      lock (this.m_SyncRoot)
        this.m_Points.Clear();
      OnChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Gets a set of points of <br/>
    /// — All points if <paramref name="origin"/> is greater than the greatest point.<br/>
    /// — No points if <paramref name="origin"/> plus <paramref name="length"/> is lower than the lowest point.<br/>
    /// — Otherwise, the maximum equal or lower points that have only one major point,<br/>
    /// and the minimum equal or greater point, and the remainder.
    /// </summary>
    /// <param name="origin">Start value of <see cref="Point.X"/>.</param>
    /// <param name="length">Length range of <see cref="Point.X"/>.</param>
    /// <returns>The set of points.</returns>
    private List<Point> GetExcessRange(double origin, double length) {
      List<Point> excessRange;
      lock (this.m_SyncRoot) {
        int lower;
        // The search keys use only X with a zero Y, so the comparer is expected to order the
        // points by X.
        Point lowerPoint = new Point(origin, 0);
        if (this.m_Points.Count == 0)
          lower = 0;
        else if (this.m_PointComparer.Compare(lowerPoint, this.m_Points[0]) <= 0)
          lower = 0;
        else if (this.m_PointComparer.Compare(this.m_Points[this.m_Points.Count - 1], lowerPoint) < 0)
          lower = this.m_Points.Count;
        else {
          lower = this.m_Points.BinarySearch(lowerPoint, this.m_PointComparer);
          // Steps back one point before the origin, so the line enters the visible range from its
          // left side instead of starting at the first point inside it.
          if (lower < 0) {
            lower = ~lower;
            if (0 < lower)
              lower--;
          }
          else
            while (0 < lower && this.m_PointComparer.Compare(this.m_Points[lower], lowerPoint) == 0)
              lower--;
        }

        int greater;
        Point greaterPoint = new Point(origin + length, 0);
        if (this.m_Points.Count == 0)
          greater = 0;
        else if (this.m_PointComparer.Compare(greaterPoint, this.m_Points[0]) < 0)
          greater = 0;
        else if (this.m_PointComparer.Compare(this.m_Points[this.m_Points.Count - 1], greaterPoint) <= 0)
          greater = this.m_Points.Count;
        else {
          greater = this.m_Points.BinarySearch(greaterPoint, this.m_PointComparer);
          // Steps forward one point past the end of the range, so the line leaves the visible
          // range instead of stopping short of it. For example, with X values 0, 10, 20 and 30,
          // origin 12 and length 5, the range is 10 and 20.
          if (greater < 0) {
            greater = ~greater;
            if (greater < this.m_Points.Count)
              greater++;
          }
          else
            while (greater < this.m_Points.Count && this.m_PointComparer.Compare(this.m_Points[greater], greaterPoint) == 0)
              greater++;
        }

        // Copied under the lock, so the caller works on a snapshot while other threads go on
        // inserting.
        excessRange = this.m_Points.GetRange(lower, greater - lower);
      }
      return excessRange;
    }

    /// <summary>
    /// Gets a geometry for a set of points of <br/>
    /// — All points if <paramref name="origin"/> is greater than the greatest point.<br/>
    /// — No points if <paramref name="origin"/> plus <paramref name="length"/> is lower than the lowest point.<br/>
    /// — Otherwise, the maximum equal or lower points that have only one major point,<br/>
    /// and the minimum equal or greater point, and the remainder.
    /// </summary>
    /// <param name="origin">Start value of <see cref="Point.X"/>.</param>
    /// <param name="length">Length range of <see cref="Point.X"/>.</param>
    /// <param name="transform">Transform to apply to the returned geometry.</param>
    /// <returns>The geometry.</returns>
    /// <exception cref="ArgumentException"><paramref name="length"/> is negative.</exception>
    public PathGeometry GetExcessRangeGeometry(double origin, double length, Transform transform) {
      if (length < 0)
        throw new ParameterException("length", length);

      List<Point> points = GetExcessRange(origin, length);
      PathGeometry geometry = new PathGeometry();
      // An empty range gives an empty geometry. A single point gives a figure with no segment,
      // which draws nothing visible.
      if (points.Count != 0) {
        PathFigure figure = new PathFigure();
        figure.StartPoint = transform.Transform(points[0]);
        if (2 <= points.Count) {
          PolyLineSegment segment = new PolyLineSegment();
          segment.IsStroked = true;
          for (int i = 1; i < points.Count; i++)
            segment.Points.Add(transform.Transform(points[i]));
          figure.Segments.Add(segment);
        }
        geometry.Figures.Add(figure);
      }
      return geometry;
    }
    #endregion
  }
}
