/*
 * Holds a cutting edge's points in an observable collection, built from a sequence or from one
 * point. The collection instance never changes, but callers can edit its contents through Points.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

using BaseFramework.Exceptions;

namespace LorlaTo.Controls {
  /// <summary>
  /// Contains points of cutting edge.
  /// </summary>
  public class CuttingArea {
    private readonly ObservableCollection<Point> m_Points;

    public ObservableCollection<Point> Points {
      get {
        return this.m_Points;
      }
    }

    /// <summary>
    /// A null sequence is rejected; otherwise the points are copied into the new collection.
    /// </summary>
    public CuttingArea(IEnumerable<Point> points) {
      if (points == null)
        throw new ParameterException("points", points);

      this.m_Points = new ObservableCollection<Point>(points);
    }

    public CuttingArea(Point point) {
      this.m_Points = new ObservableCollection<Point>();
      this.m_Points.Add(point);
    }
  }
}
