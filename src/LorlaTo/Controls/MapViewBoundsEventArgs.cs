/*
 * Event data with no values; raising the event is itself the whole signal.
 */
using System;

namespace LorlaTo.Controls {

internal sealed class MapViewBoundsEventArgs : EventArgs {

  public MapViewBoundsEventArgs() {
  }

}

}
