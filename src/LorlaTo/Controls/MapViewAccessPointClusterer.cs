/*
 * Groups access-point markers on screen into clusters and helps zoom into a cluster. Group puts
 * screen centres into a grid of radius-sized cells and adds each point to the group of its nearest
 * earlier point within that radius; GroupWithoutClustering makes one group per item instead. The
 * footprint, cluster-hit and label-placement types carry what drawing produces: map origins and
 * sizes, icon and badge rectangles for hit tests, and stacked label rectangles. TryZoomBadge finds
 * the clicked badge, and FindSplitZoom searches for the zoom at which that cluster's footprints
 * regroup into more than one cluster.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace LorlaTo.Controls {

internal static class MapViewAccessPointClusterer {

  /// <summary>
  /// Amount added above the split zoom found by bisection, and also the step size of the forward
  /// scan that confirms it, in zoom units.
  /// </summary>
  private const double SPLIT_ZOOM_MARGIN = 0.05;

  /// <summary>
  /// Extra grouping radius used only in split tests, so markers count as apart only when they are
  /// separated by this margin as well.
  /// </summary>
  private const double SPLIT_GAP = 2.0;

  private const double CLUSTER_HIT_MARGIN = 1.0;

  /// <summary>
  /// Fixed badge size assumed by FitClusterTarget to keep the badge on screen; it is not measured
  /// from the text.
  /// </summary>
  private const double CLUSTER_BADGE_HALF_WIDTH = 40.0;

  private const double CLUSTER_BADGE_HEIGHT = 20.0;

  /// <summary>
  /// Minimum grouping radius in pixels. Larger icons raise it through CLUSTER_RADIUS_ICON_FACTOR.
  /// </summary>
  private const double CLUSTER_RADIUS_FLOOR = 32.0;

  private const double CLUSTER_RADIUS_ICON_FACTOR = 1.25;

  public static Rect CreateIconRect(Point target, double iconWidth, double iconHeight) {
    return new Rect(target.X - 0.5 * iconWidth, target.Y - 0.5 * iconHeight, iconWidth, iconHeight);
  }

  /// <summary>
  /// Centres the label under the icon, GAP below the icon's bottom edge, which is the same spacing
  /// the badge drawing uses.
  /// </summary>
  public static Rect CreateLabelRect(Point target, double iconHeight, double labelWidth, double labelHeight) {
    return new Rect(target.X - 0.5 * labelWidth, target.Y + 0.5 * iconHeight + MapViewAccessPointClusterBadge.GAP, labelWidth, labelHeight);
  }

  /// <summary>
  /// A label with zero width or height is left out, so it cannot stretch the union toward the
  /// label's position.
  /// </summary>
  public static Rect CreateMemberRect(Rect iconRect, Rect labelRect) {
    Rect rect = iconRect;

    if (0.0 < labelRect.Width && 0.0 < labelRect.Height) {
      rect = Rect.Union(rect, labelRect);
    }

    return rect;
  }

  /// <summary>
  /// Clamps a cluster centre so that the icon and the badge below it stay inside the viewport; 18
  /// is half of ICON_SIZE. Example: in a viewport 0..400 wide, x = 10 is raised to 40. In a
  /// viewport 0..300 high, y is capped at 300 - 1 - 24 - 20 = 255. If an axis is too small for both
  /// limits, the centre goes to the middle of that axis. Results are rounded to whole pixels.
  /// </summary>
  public static Point FitClusterTarget(Point target, Rect viewport) {
    double iconHalf = 18.0;
    double badgeOffset = iconHalf + MapViewAccessPointClusterBadge.GAP;
    double minX = viewport.Left + CLUSTER_BADGE_HALF_WIDTH;
    double maxX = viewport.Right - CLUSTER_BADGE_HALF_WIDTH;
    double minY = viewport.Top + iconHalf;
    double maxY = viewport.Bottom - CLUSTER_HIT_MARGIN - badgeOffset - CLUSTER_BADGE_HEIGHT;
    double x = target.X;
    double y = target.Y;

    if (minX <= maxX) {
      if (x < minX) {
        x = minX;
      } else {
        if (maxX < x) {
          x = maxX;
        }
      }
    } else {
      x = viewport.Left + 0.5 * viewport.Width;
    }

    if (minY <= maxY) {
      if (y < minY) {
        y = minY;
      } else {
        if (maxY < y) {
          y = maxY;
        }
      }
    } else {
      y = viewport.Top + 0.5 * viewport.Height;
    }

    return new Point(Math.Round(x), Math.Round(y));
  }

  /// <summary>
  /// Counts the distinct keys among the group's indices, so repeated keys count once. Every value
  /// in group must be a valid index into keys.
  /// </summary>
  public static int CountRepresented<TKey>(IList<TKey> keys, IList<int> group) where TKey : class {
    HashSet<TKey> hashSet = new HashSet<TKey>();
    int i;
    int index;

    for (i = 0; i < group.Count; i++) {
      index = group[i];
      hashSet.Add(keys[index]);
    }

    return hashSet.Count;
  }

  /// <summary>
  /// Averages origins over the first entry of each distinct key, so repeated keys do not weight the
  /// mean. Example: keys A, A, B with origins (0,0), (10,0) and (4,4) average (0,0) and (4,4) to
  /// (2,2). An empty group yields (0,0).
  /// </summary>
  public static Point GetRepresentedOrigin<TKey>(IList<Point> origins, IList<TKey> keys, IList<int> group) where TKey : class {
    double sumX = 0.0;
    double sumY = 0.0;
    int i;
    int index;
    int represented = 0;
    TKey item;
    HashSet<TKey> hashSet = new HashSet<TKey>();
    Point result = default(Point);

    for (i = 0; i < group.Count; i++) {
      index = group[i];
      item = keys[index];

      if (hashSet.Add(item)) {
        sumX += origins[index].X;
        sumY += origins[index].Y;
        represented++;
      }
    }

    if (0 < represented) {
      result = new Point(sumX / represented, sumY / represented);
    }

    return result;
  }

  /// <summary>
  /// Returns lists of indices into the parallel input lists; every list must have at least
  /// centers.Count entries. Items whose key equals separatingKey never cluster and are all placed
  /// together in one group appended at the end.
  /// </summary>
  public static List<List<int>> Group<TKey>(IList<Point> centers, IList<double> iconWidths, IList<double> iconHeights, IList<TKey> keys, TKey separatingKey = null, double radiusPadding = 0.0) where TKey : class {
    int count = centers.Count;
    List<List<int>> groups = new List<List<int>>();
    List<int> separated = new List<int>();
    Dictionary<ValueTuple<double, double>, List<int>> cells = new Dictionary<ValueTuple<double, double>, List<int>>(count);
    Dictionary<Point, int> groupByPoint = new Dictionary<Point, int>();
    int[] groupOf = new int[count];
    // The shared radius is the largest per-item radius and is never below the floor, so one large
    // icon widens grouping for every item. Example: 20- and 40-pixel icons give max(32, 25, 50) =
    // 50.
    double radius = CLUSTER_RADIUS_FLOOR;
    int i = 0;

    for (; i < count; i++) {
      radius = Math.Max(radius, GetRadius(iconWidths[i], iconHeights[i]));
    }

    radius += radiusPadding;
    i = 0;

    for (; i < count; i++) {
      if (separatingKey != null && EqualityComparer<TKey>.Default.Equals(keys[i], separatingKey)) {
        separated.Add(i);
      } else {
        Point point = centers[i];
        // Only finite points enter groupByPoint. A point exactly equal to an earlier one joins
        // that point's group directly and is not added to any cell.
        bool isFinite = 0.0 <= radius && !double.IsNaN(point.X) && !double.IsNaN(point.Y) && !double.IsInfinity(point.X) && !double.IsInfinity(point.Y);
        int groupIndex;

        if (isFinite && groupByPoint.TryGetValue(point, out groupIndex)) {
          groups[groupIndex].Add(i);
        } else {
          int bestGroup = -1;
          double bestDistance = double.PositiveInfinity;
          bool done = false;
          // Cells are one radius wide, so any earlier point within radius lies in the 3x3 block of
          // cells around this one.
          double cellX = Math.Floor(point.X / radius);
          double cellY = Math.Floor(point.Y / radius);
          Point other;
          List<int> cell;

          for (int j = -1; j <= 1 && !done; j++) {
            for (int k = -1; k <= 1 && !done; k++) {
              List<int> neighbors;

              if (cells.TryGetValue(new ValueTuple<double, double>(cellX + j, cellY + k), out neighbors)) {
                foreach (int neighbor in neighbors) {
                  other = centers[neighbor];
                  groupIndex = groupOf[neighbor];
                  double dx = point.X - other.X;
                  double dy = point.Y - other.Y;
                  double distance = Math.Sqrt(dx * dx + dy * dy);

                  // Grouping is greedy in input order and measured to single earlier points, not
                  // to group centres, so a chain of close points can form a group wider than the
                  // radius. A tie in distance goes to the lower group index.
                  if (distance <= radius && (distance < bestDistance || (distance == bestDistance && groupIndex < bestGroup))) {
                    bestDistance = distance;
                    bestGroup = groupIndex;

                    // Stopping here cannot change the result. When group 0 is the only group,
                    // every candidate is in group 0. At distance zero in group 0, no later
                    // candidate can be closer, and ties already favour index 0.
                    if (bestGroup == 0 && (groups.Count == 1 || bestDistance == 0.0)) {
                      done = true;

                      break;
                    }
                  }
                }
              }
            }
          }

          // No earlier point within radius, so a new group is started.
          if (bestGroup < 0) {
            groups.Add(new List<int>());
            bestGroup = groups.Count - 1;
          }

          groups[bestGroup].Add(i);
          groupOf[i] = bestGroup;

          // groupOf is read only for indices stored in cells, so the entries left unset for points
          // that took the exact-match shortcut are never used.
          if (isFinite) {
            groupByPoint.Add(point, bestGroup);
          }

          if (!cells.TryGetValue(new ValueTuple<double, double>(cellX, cellY), out cell)) {
            cell = new List<int>();
            cells.Add(new ValueTuple<double, double>(cellX, cellY), cell);
          }

          cell.Add(i);
        }
      }
    }

    if (0 < separated.Count) {
      groups.Add(separated);
    }

    return groups;
  }

  /// <summary>
  /// Makes one single-item group per index in input order, then one single-item group per separated
  /// index at the end. Unlike Group, separated items are not merged into one group.
  /// </summary>
  public static List<List<int>> GroupWithoutClustering<TKey>(IList<TKey> keys, TKey separatingKey = null) where TKey : class {
    int i;
    List<List<int>> groups = new List<List<int>>();
    List<int> item;
    List<int> separated = new List<int>();

    for (i = 0; i < keys.Count; i++) {
      if (separatingKey != null && EqualityComparer<TKey>.Default.Equals(keys[i], separatingKey)) {
        separated.Add(i);
      } else {
        item = new List<int>();
        item.Add(i);
        groups.Add(item);
      }
    }

    foreach (int index in separated) {
      item = new List<int>();
      item.Add(index);
      groups.Add(item);
    }

    return groups;
  }

  /// <summary>
  /// True when any cluster's non-empty badge contains the position; a null list gives false.
  /// </summary>
  public static bool IsBadge(IList<MapViewAccessPointClusterHit> clusters, Point position) {
    bool result = false;

    if (clusters != null) {
      foreach (MapViewAccessPointClusterHit cluster in clusters) {
        if (cluster.ContainsBadge(position)) {
          result = true;

          break;
        }
      }
    }

    return result;
  }

  /// <summary>
  /// Uses the first cluster whose badge contains the position. Passes the mean of that cluster's
  /// footprint origins, the centre of the target rectangle and the split zoom to navigator.ZoomTo.
  /// Returns false and leaves the view unchanged when no badge is hit.
  /// </summary>
  public static bool TryZoomBadge(IList<MapViewAccessPointClusterHit> clusters, MapViewNavigator navigator, Point position) {
    bool result = false;
    MapViewAccessPointClusterHit found = null;

    if (clusters != null) {
      foreach (MapViewAccessPointClusterHit cluster in clusters) {
        if (cluster.ContainsBadge(position)) {
          found = cluster;

          break;
        }
      }
    }

    if (found != null) {
      double zoom = FindSplitZoom(navigator, found.Footprints);
      Rect targetRectangle = navigator.TargetRectangle;
      Point center = new Point(targetRectangle.X + 0.5 * targetRectangle.Width, targetRectangle.Y + 0.5 * targetRectangle.Height);
      navigator.ZoomTo(GetFootprintsCenter(found.Footprints), center, zoom);
      result = true;
    }

    return result;
  }

  /// <summary>
  /// Zoom 15 is the ceiling. If the footprints are still one cluster at 15, 15 is returned at once.
  /// Otherwise, 24 bisection steps between the current zoom and 15 narrow down the lowest zoom that
  /// splits; this assumes that a split persists as the zoom rises. The result is raised by
  /// SPLIT_ZOOM_MARGIN, then stepped up by the same margin, at most 40 times, until a split is
  /// confirmed; failing that, the result is 15.
  /// </summary>
  public static double FindSplitZoom(MapViewNavigator navigator, IList<MapViewAccessPointFootprint> footprints) {
    Rect targetRectangle = navigator.TargetRectangle;
    Point footprintsCenter = GetFootprintsCenter(footprints);
    // Footprints are projected around their mean origin onto the centre of the target rectangle,
    // so only their relative spacing at each scale matters.
    Point anchor = new Point(targetRectangle.X + 0.5 * targetRectangle.Width, targetRectangle.Y + 0.5 * targetRectangle.Height);
    double low = navigator.Zoom;
    double high = 15.0;
    double splitZoom = 15.0;
    double scaleForZoom = MapViewNavigator.GetScaleForZoom(high);
    bool split = IsSplit(footprints, anchor, footprintsCenter, scaleForZoom);

    if (split) {
      int i = 0;

      for (; i < 24; i++) {
        double zoom = 0.5 * (low + high);
        scaleForZoom = MapViewNavigator.GetScaleForZoom(zoom);

        if (IsSplit(footprints, anchor, footprintsCenter, scaleForZoom)) {
          high = zoom;
        } else {
          low = zoom;
        }
      }

      splitZoom = Math.Min(15.0, high + SPLIT_ZOOM_MARGIN);
      split = false;
      i = 0;

      for (; i < 40 && (splitZoom < 15.0 && !split); i++) {
        scaleForZoom = MapViewNavigator.GetScaleForZoom(splitZoom);
        split = IsSplit(footprints, anchor, footprintsCenter, scaleForZoom);

        if (!split) {
          splitZoom = Math.Min(15.0, splitZoom + SPLIT_ZOOM_MARGIN);
        }
      }

      if (!split) {
        splitZoom = 15.0;
      }
    }

    return splitZoom;
  }

  /// <summary>
  /// Mean of the footprint origins; (0,0) when the list is null or empty.
  /// </summary>
  private static Point GetFootprintsCenter(IList<MapViewAccessPointFootprint> footprints) {
    double sumX = 0.0;
    double sumY = 0.0;
    int count = 0;
    Point result = default(Point);

    if (footprints != null) {
      foreach (MapViewAccessPointFootprint footprint in footprints) {
        sumX += footprint.Origin.X;
        sumY += footprint.Origin.Y;
        count++;
      }
    }

    if (0 < count) {
      result = new Point(sumX / count, sumY / count);
    }

    return result;
  }

  /// <summary>
  /// Example: a 30x20 icon gives max(32, 30 * 1.25) = 37.5.
  /// </summary>
  private static double GetRadius(double iconWidth, double iconHeight) {
    double val = Math.Max(iconWidth, iconHeight);

    return Math.Max(CLUSTER_RADIUS_FLOOR, val * CLUSTER_RADIUS_ICON_FACTOR);
  }

  /// <summary>
  /// Projects each origin into pixels around anchor at the given scale, rounding as drawing does.
  /// The keys are index strings, so each footprint is its own key and none is separated.
  /// </summary>
  private static void BuildSamples(IList<MapViewAccessPointFootprint> footprints, Point anchor, Point mapAnchor, double scale, List<Point> centers, List<double> iconWidths, List<double> iconHeights, List<string> keys) {
    centers.Clear();
    iconWidths.Clear();
    iconHeights.Clear();
    keys.Clear();
    Point point;
    int index = 0;

    if (footprints != null) {
      foreach (MapViewAccessPointFootprint footprint in footprints) {
        point = new Point(Math.Round(anchor.X + scale * (footprint.Origin.X - mapAnchor.X)), Math.Round(anchor.Y + scale * (footprint.Origin.Y - mapAnchor.Y)));
        centers.Add(point);
        iconWidths.Add(footprint.IconWidth);
        iconHeights.Add(footprint.IconHeight);
        keys.Add(index.ToString());
        index++;
      }
    }
  }

  /// <summary>
  /// True when, at this scale, the footprints form more than one group. Because SPLIT_GAP widens
  /// the radius, markers that nearly touch still count as one group.
  /// </summary>
  private static bool IsSplit(IList<MapViewAccessPointFootprint> footprints, Point anchor, Point mapAnchor, double scale) {
    List<Point> centers = new List<Point>();
    List<double> iconWidths = new List<double>();
    List<double> iconHeights = new List<double>();
    List<string> keys = new List<string>();
    BuildSamples(footprints, anchor, mapAnchor, scale, centers, iconWidths, iconHeights, keys);
    List<List<int>> groups = Group(centers, iconWidths, iconHeights, keys, null, SPLIT_GAP);

    return 1 < groups.Count;
  }

}

/// <summary>
/// Snapshot of a drawn cluster, used for hit tests and badge zooming. The footprints list reference
/// is kept as passed in.
/// </summary>
internal sealed class MapViewAccessPointClusterHit {

  private readonly Rect m_IconBounds;

  private readonly Rect m_BadgeBounds;

  private readonly List<MapViewAccessPointFootprint> m_Footprints;

  public Rect IconBounds {
    get {
      return m_IconBounds;
    }
  }
  public Rect BadgeBounds {
    get {
      return m_BadgeBounds;
    }
  }
  public List<MapViewAccessPointFootprint> Footprints {
    get {
      return m_Footprints;
    }
  }

  public MapViewAccessPointClusterHit(Rect iconBounds, Rect badgeBounds, List<MapViewAccessPointFootprint> footprints) {
    m_IconBounds = iconBounds;
    m_BadgeBounds = badgeBounds;
    m_Footprints = footprints;
  }

  public bool ContainsIcon(Point position) {
    return m_IconBounds.Contains(position);
  }

  /// <summary>
  /// A badge rectangle with no width or height never hits, so a cluster drawn without a badge
  /// cannot be zoomed by clicking.
  /// </summary>
  public bool ContainsBadge(Point position) {
    if (0.0 < m_BadgeBounds.Width && 0.0 < m_BadgeBounds.Height) {
      return m_BadgeBounds.Contains(position);
    }

    return false;
  }

}

internal struct MapViewAccessPointFootprint {

  private readonly Point m_Origin;

  private readonly double m_IconWidth;

  private readonly double m_IconHeight;

  private readonly double m_LabelWidth;

  private readonly double m_LabelHeight;

  public Point Origin {
    get {
      return m_Origin;
    }
  }
  public double IconWidth {
    get {
      return m_IconWidth;
    }
  }
  public double IconHeight {
    get {
      return m_IconHeight;
    }
  }
  public double LabelWidth {
    get {
      return m_LabelWidth;
    }
  }
  public double LabelHeight {
    get {
      return m_LabelHeight;
    }
  }

  public MapViewAccessPointFootprint(Point origin, double iconWidth, double iconHeight, double labelWidth, double labelHeight) {
    m_Origin = origin;
    m_IconWidth = iconWidth;
    m_IconHeight = iconHeight;
    m_LabelWidth = labelWidth;
    m_LabelHeight = labelHeight;
  }

}

internal sealed class MapViewAccessPointLabelPlacement {

  private const double STACK_GAP = 1.0;

  private readonly List<Rect> m_Placed;

  public MapViewAccessPointLabelPlacement() {
    m_Placed = new List<Rect>();
  }

  /// <summary>
  /// Starts the label GAP below the icon. Scanning placed labels in Top order, it pushes the label
  /// below each one that overlaps horizontally and reaches its top; touching edges count as
  /// overlap. The scan stops at the first label that starts below the candidate's bottom. Example:
  /// a label 10 high at top 50, against a placed label spanning 45..58, moves to 59.
  /// </summary>
  public Rect PlaceBelowIcon(Point iconCenter, double iconHeight, double labelWidth, double labelHeight) {
    double left = iconCenter.X - 0.5 * labelWidth;
    double right = left + labelWidth;
    double top = iconCenter.Y + 0.5 * iconHeight + MapViewAccessPointClusterBadge.GAP;
    int i = 0;
    bool searching = true;

    while (searching && i < m_Placed.Count) {
      Rect other = m_Placed[i];

      if (top + labelHeight < other.Top) {
        searching = false;
      } else {
        if (other.Left <= right && left <= other.Right && top <= other.Bottom) {
          top = other.Bottom + STACK_GAP;
        }

        i++;
      }
    }

    Rect rect = new Rect(left, top, labelWidth, labelHeight);
    m_Placed.Insert(GetInsertIndex(rect.Top), rect);

    return rect;
  }

  /// <summary>
  /// Binary search for the first index whose Top is greater than top. This keeps m_Placed sorted
  /// and keeps labels with equal tops in insertion order.
  /// </summary>
  private int GetInsertIndex(double top) {
    int low = 0;
    int high = m_Placed.Count;

    while (low < high) {
      int middle = low + (high - low) / 2;

      if (m_Placed[middle].Top <= top) {
        low = middle + 1;
      } else {
        high = middle;
      }
    }

    return low;
  }

}

}
