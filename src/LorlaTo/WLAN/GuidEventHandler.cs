using System;

namespace LorlaTo.WLAN
{
    /// <summary>
    /// Represents the method that is called when an InterfaceArrival event occurs.
    /// </summary>
    public delegate void GuidEventHandler(Object sender, GuidEventArgs args);
}
