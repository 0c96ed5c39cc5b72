/*
 * Defines three access point kinds with fixed integer values, zero through two.
 */
namespace LorlaTo.Core
{
    public enum AccessPointType
    {
        Infrastructure = 0,
        AdHoc = 1,
        Any = 2
    }
}
