/*
 * Callback signature for events that carry a WlanNetworkEventArgs payload.
 */
namespace LorlaTo.Survey
{
    public delegate void WlanNetworkEventHandler(object sender, WlanNetworkEventArgs args);
}
