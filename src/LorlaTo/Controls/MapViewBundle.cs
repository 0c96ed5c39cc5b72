/*
 * Pairs a map source other than the default with a navigator, and sizes the navigator's origin
 * rectangle to the map image's pixel dimensions.
 */
using System.Windows;
using BaseFramework.Exceptions;
using LorlaTo.Core.Data;

namespace LorlaTo.Controls {

public sealed class MapViewBundle {

  private readonly MapSource m_MapSource;

  private readonly MapViewNavigator m_Navigator;

  public MapSource MapSource {
    get {
      return m_MapSource;
    }
  }
  public MapViewNavigator Navigator {
    get {
      return m_Navigator;
    }
  }

  /// <summary>
  /// When no navigator is passed, a new one is created. A passed-in navigator has its
  /// OriginRectangle overwritten.
  /// </summary>
  public MapViewBundle(MapSource ms, MapViewNavigator navigator = null) {
    if (ms == null || ms == MapSource.Default) {
      throw new ParameterException("ms", ms);
    }

    m_MapSource = ms;
    m_Navigator = navigator ?? new MapViewNavigator();
    m_Navigator.OriginRectangle = new Rect(0.0, 0.0, m_MapSource.Image.PixelWidth, m_MapSource.Image.PixelHeight);
  }
}

}
