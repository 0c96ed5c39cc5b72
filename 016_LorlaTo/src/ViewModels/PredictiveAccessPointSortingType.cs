/*
 * Names the seven fields by which predictive access point lists can be ordered.
 */
namespace LorlaTo.ViewModels
{
    public enum PredictiveAccessPointSortingType
    {
        BySsid,
        ByBssid,
        ByVendor,
        ByChannel,
        ByBand,
        ByPhyTypes,
        BySecurity
    }
}
