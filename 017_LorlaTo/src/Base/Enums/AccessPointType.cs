/*
 * Network mode of an access point, with Any as zero.
 */
namespace LorlaTo.Base.Enums
{
    public enum AccessPointType
    {
        Any = 0,
        Infrastructure = 1,
        AdHoc = 2
    }
}
