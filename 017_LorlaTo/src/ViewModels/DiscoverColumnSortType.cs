/*
 * Nineteen sort keys from Ssid to Time, numbered 0 to 18 in declaration order.
 */
namespace LorlaTo.ViewModels
{
    public enum DiscoverColumnSortType
    {
        Ssid,
        Bssid,
        Alias,
        RssiChart,
        Channel,
        Frequency,
        ChannelWidth,
        Band,
        Security,
        Vendor,
        Type,
        PhyTypes,
        RssiLevel,
        Rssi,
        RssiPercentage,
        RssiAverage,
        RssiMax,
        RssiMin,
        Time
    }
}
