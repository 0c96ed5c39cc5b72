/*
 * Composite map tool that renders each element in its collection, in collection order. It raises
 * its own Invalidated event whenever an element is added or removed, or when a contained element
 * invalidates itself. Handlers are attached on add and detached on remove, so removed elements
 * stop triggering redraws.
 */
using System;
using BaseFramework.Exceptions;

namespace LorlaTo.Controls {

public class MapViewAggregationTool : MapViewTool {

  private readonly MapViewElementCollection m_Elements;

  public MapViewElementCollection Elements {
    get {
      return m_Elements;
    }
  }

  public MapViewAggregationTool() {
    m_Elements = new MapViewElementCollection();
    m_Elements.Added += Elements_Added;
    m_Elements.Removed += Elements_Removed;
  }

  /// <summary>
  /// Both arguments are checked before any element draws.
  /// </summary>
  public override void Render(MapViewRenderer renderer, MapViewNavigator navigator) {
    if (renderer == null) {
      throw new ParameterException("renderer", renderer);
    }

    if (navigator == null) {
      throw new ParameterException("navigator", navigator);
    }

    foreach (MapViewElement element in m_Elements) {
      element.Render(renderer, navigator);
    }
  }

  private void Elements_Added(object sender, MapViewElementEventArgs args) {
    RaiseInvalidatedEvent();
    args.Element.Invalidated += Element_Invalidated;
  }

  private void Elements_Removed(object sender, MapViewElementEventArgs args) {
    RaiseInvalidatedEvent();
    args.Element.Invalidated -= Element_Invalidated;
  }

  private void Element_Invalidated(object sender, EventArgs args) {
    RaiseInvalidatedEvent();
  }

}

}
