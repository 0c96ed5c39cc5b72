/*
 * Declares the option sets used by the view models: access point grouping, appearance and page
 * modes, discovery intervals, and map units. Members are numbered from zero in declaration order.
 */
namespace LorlaTo.ViewModels
{
    public enum AccessPointGroupType
    {
        Custom,
        BySsid,
        ByVendor,
        ByChannel,
        ByBand,
        ByPhyTypes,
        BySecurity,
        ByDevice
    }

    public enum AppearanceType
    {
        Survey,
        Predictive
    }

    public enum DiscoverAccessPointRemovingIntervalType
    {
        /// <summary>
        /// Never is zero, so an unset field of this type means Never.
        /// </summary>
        Never,
        Small,
        Medium,
        Large
    }

    public enum DiscoverPeriodicScanIntervalType
    {
        Small,
        Medium,
        Large
    }

    public enum DiscoverRecordRemovingIntervalType
    {
        Never,
        Small,
        Large
    }

    public enum DiscoverRssiGraphsIntervalType
    {
        Small,
        Medium,
        Large
    }

    public enum MainPageType
    {
        Discover,
        Survey,
        Predictive
    }

    public enum MapUnitType
    {
        /// <summary>
        /// Default is zero, so an unset MapUnitType field is Default, not Meters.
        /// </summary>
        Default,
        Meters,
        Feet
    }
}
