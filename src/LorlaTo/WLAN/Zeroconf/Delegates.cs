using System;

using LorlaTo.WLAN.Auxiliary;

namespace LorlaTo.WLAN.Zeroconf
{
    /// <summary>
    /// The notification is passed by reference, so the callback reads the structure that native
    /// code supplies.
    /// </summary>
    internal delegate void WlanNotificationCallback(ref WlanNotification notification, IntPtr context);

    /// <summary>
    /// Represents the method that is called when a WiFi notification event occurs.
    /// </summary>
    internal delegate void WlanNotificationHandler(Guid guid, WlanNotificationSource source, UInt32 code, Object data);
}
