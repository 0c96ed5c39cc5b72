/*
 * Keys for sorting access points by identifying fields, radio attributes, signal measurements or
 * time.
 */
namespace LorlaTo.Base.Enums
{
    public enum AccessPointSortingType
    {
        BySsid = 0,
        ByBssid = 1,
        ByVendor = 2,
        ByChannel = 3,
        ByChannelWidth = 4,
        ByBand = 5,
        ByPhyTypes = 6,
        BySecurityTypes = 7,
        ByRssi = 8,
        ByNoise = 9,
        BySnr = 10,
        ByTime = 11
    }
}
