/*
 * Two-member enum with the values Good and Bad.
 */
namespace LorlaTo.Core.Data.Reports
{
    public enum PropertyType
    {
        Good,
        Bad
    }
}
