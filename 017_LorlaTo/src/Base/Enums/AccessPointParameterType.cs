/*
 * Measurements per access point, from signal and noise levels to throughput and iperf TCP/UDP
 * transfer and jitter.
 */
namespace LorlaTo.Base.Enums
{
    public enum AccessPointParameterType
    {
        Rssi = 0,
        Interference = 1,
        Sir = 2,
        Noise = 3,
        Snr = 4,
        Transmit = 5,
        Download = 6,
        Upload = 7,
        IperfTcpDownload = 8,
        IperfTcpUpload = 9,
        IperfUdpDownload = 10,
        IperfUdpUpload = 11,
        IperfUdpJitter = 12
    }
}
