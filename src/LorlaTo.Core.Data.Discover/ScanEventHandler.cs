/*
 * Delegate signature for handlers that receive scan events with ScanEventArgs.
 */
namespace LorlaTo.Core.Data.Discover
{
    public delegate void ScanEventHandler(object sender, ScanEventArgs args);
}
