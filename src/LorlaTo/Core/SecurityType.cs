namespace LorlaTo.Core
{
    /// <summary>
    /// An enumeration that specifies the security type of a network.
    /// </summary>
    public enum SecurityType
    {
        /// <summary>
        /// The Personal variants are separate members from plain Wpa and Wpa2; Unknown covers
        /// anything unmatched.
        /// </summary>
        Open,
        Wep,
        Wpa_Personal,
        Wpa2_Personal,
        Wpa,
        Wpa2,
        Wpa3,
        Unknown
    }
}
