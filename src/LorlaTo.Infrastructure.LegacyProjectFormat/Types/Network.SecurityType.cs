/*
 * Lists the security kinds for Network.SecurityType; a new Network holds Unknown, zero, until a
 * value is set or deserialized.
 */
namespace LorlaTo.Infrastructure.LegacyProjectFormat.Types
{
    /// <summary>
    /// Security types
    /// </summary>
    public enum SecurityType
    {
        Unknown = 0,
        Open = 1,
        Wep = 2,
        Wpa = 3,
        Wpa_Personal = 4,
        Wpa2 = 5,
        Wpa2_Personal = 6,
        Wpa3 = 7
    }
}
