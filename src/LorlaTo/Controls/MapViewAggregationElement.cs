/*
 * Keeps an ordered list of child map elements and acts as one element: it hooks each child's
 * Invalidated event and re-raises it as its own, and it also raises Invalidated whenever the list
 * itself changes. The list's Changed event moves the child hooks as items are added, removed or
 * replaced, so edits made through Elements need no further upkeep. Render draws the children in
 * list order when this element is visible, and Dispose unhooks and disposes them once.
 */
using System;
using System.Collections.Generic;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;

namespace LorlaTo.Controls {

/// <summary>
/// Composite element; it forwards child invalidation and disposes its children.
/// </summary>
public sealed class MapViewAggregationElement : MapViewElement {

  /// <summary>
  /// Guards the child unhooking and disposal so they run only on the first Dispose call.
  /// </summary>
  private bool m_IsDisposed;

  private readonly NotifyingList<MapViewElement> m_Elements;

  public NotifyingList<MapViewElement> Elements {
    get {
      return m_Elements;
    }
  }

  public MapViewAggregationElement() {
    m_IsDisposed = false;
    m_Elements = new NotifyingList<MapViewElement>();
    m_Elements.Changed += Elements_Changed;
  }

  public MapViewAggregationElement(IEnumerable<MapViewElement> elements) {
    if (elements == null) {
      throw new ParameterException("elements", elements);
    }

    m_IsDisposed = false;
    // The initial children are copied in before Changed is hooked, so the loop below hooks them by
    // hand and no invalidation is raised for them.
    m_Elements = new NotifyingList<MapViewElement>(elements);

    // Null entries are allowed and skipped here, in Render and in Dispose.
    foreach (MapViewElement mapViewElement in m_Elements) {
      if (mapViewElement != null) {
        mapViewElement.Invalidated += Element_Invalidated;
      }
    }

    m_Elements.Changed += Elements_Changed;
  }

  public override void Dispose() {
    if (!m_IsDisposed) {
      // Unhooked first so that list edits made after disposal no longer hook children or raise
      // invalidation.
      m_Elements.Changed -= Elements_Changed;

      foreach (MapViewElement mapViewElement in m_Elements) {
        if (mapViewElement != null) {
          mapViewElement.Invalidated -= Element_Invalidated;
          mapViewElement.Dispose();
        }
      }

      m_IsDisposed = true;
    }

    // base.Dispose runs on every call, even when this element was already disposed.
    base.Dispose();
  }

  public override void Render(MapViewRenderer renderer, MapViewNavigator navigator) {
    if (renderer == null) {
      throw new ParameterException("renderer", renderer);
    }

    if (navigator == null) {
      throw new ParameterException("navigator", navigator);
    }

    if (IsVisible) {
      // Children render in list order, so later entries draw over earlier ones.
      foreach (MapViewElement element in m_Elements) {
        element?.Render(renderer, navigator);
      }
    }
  }

  private void Elements_Changed(object sender, NotifyingCollectionChangedEventArgs<int, MapViewElement> args) {
    if (sender is NotifyingList<MapViewElement>) {
      // A move changes no handlers, but invalidation is still raised.
      if (args.Type != NotifyingCollectionChangeType.Move) {
        foreach (NotifyingElement<int, MapViewElement> item in args.OldElements) {
          MapViewElement mapViewElement = (MapViewElement)item;

          if (mapViewElement != null) {
            mapViewElement.Invalidated -= Element_Invalidated;
          }
        }

        foreach (NotifyingElement<int, MapViewElement> newItem in args.NewElements) {
          MapViewElement newElement = (MapViewElement)newItem;

          if (newElement != null) {
            newElement.Invalidated += Element_Invalidated;
          }
        }
      }

      RaiseInvalidatedEvent();
    }
  }

  private void Element_Invalidated(object sender, EventArgs args) {
    RaiseInvalidatedEvent();
  }

}

}
