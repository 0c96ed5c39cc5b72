/*
 * Lists the network kinds a Network stores, with Any as its default.
 */
namespace LorlaTo.Infrastructure.LegacyProjectFormat.Types
{
    /// <summary>
    /// Network Types
    /// </summary>
    public enum NetworkType
    {
        Any = 0,
        Infrastructure = 1,
        AdHoc = 2
    }
}
