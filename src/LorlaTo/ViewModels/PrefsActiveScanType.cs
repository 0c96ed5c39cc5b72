/*
 * Defines the two values an active scan type setting can take.
 */
namespace LorlaTo.ViewModels
{
    public enum PrefsActiveScanType
    {
        /// <summary>
        /// Value zero, so an unset or default value is Https.
        /// </summary>
        Https,
        IperfTcpUdp
    }
}
