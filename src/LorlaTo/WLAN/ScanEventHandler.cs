using System;

namespace LorlaTo.WLAN
{
    /// <summary>
    /// Represents the method that is called when a Wi-Fi scan event occurs.
    /// </summary>
    public delegate void ScanEventHandler(Object sender, ScanEventArgs args);
}
