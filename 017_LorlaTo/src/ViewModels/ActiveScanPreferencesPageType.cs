namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Active scan preferences page type.
    /// </summary>
    public enum ActiveScanPreferencesPageType
    {
        /// <summary>
        /// Meta.
        /// </summary>
        Https,

        /// <summary>
        /// Meta.
        /// </summary>
        IperfTcpUdp,
    }
}
