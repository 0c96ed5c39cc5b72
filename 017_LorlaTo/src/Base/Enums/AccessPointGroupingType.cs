/*
 * Choices for grouping access points, either by one shared attribute or Custom (zero).
 */
namespace LorlaTo.Base.Enums
{
    public enum AccessPointGroupingType
    {
        Custom = 0,
        BySsid = 1,
        ByVendor = 2,
        ByChannel = 3,
        ByBand = 4,
        ByPhyTypes = 5,
        BySecurityTypes = 6,
        ByDevice = 7
    }
}
