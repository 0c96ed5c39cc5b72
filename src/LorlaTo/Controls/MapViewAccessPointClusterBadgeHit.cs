/*
 * Holds a screen position for a cluster badge and a mutable IsOffset flag. Only the flag can
 * change after construction, and it starts as false.
 */
using System.Windows;

namespace LorlaTo.Controls {

internal sealed class MapViewAccessPointClusterBadgeHit {

  private readonly Point m_Position;

  private bool m_IsOffset;

  public Point Position {
    get {
      return m_Position;
    }
  }
  public bool IsOffset {
    get {
      return m_IsOffset;
    }
    set {
      m_IsOffset = value;
    }
  }

  public MapViewAccessPointClusterBadgeHit(Point position) {
    m_Position = position;
    m_IsOffset = false;
  }

}

}
