/*
 * What a map visualization shows: a measured quantity, access point count or band/PHY coverage, or
 * a Low/High variant of a measure. NoVisualization (23) stands for none.
 */
namespace LorlaTo.Base.Enums
{
    public enum VisualizationType
    {
        Rssi = 0,
        Noise = 1,
        Snr = 2,
        Sir = 3,
        SecondaryRssi = 4,
        AccessPointQuantityCoverage = 5,
        BandCoverage = 6,
        PhyCoverage = 7,
        Download = 8,
        Upload = 9,
        Transmit = 10,
        IperfTcpDownload = 11,
        IperfTcpUpload = 12,
        IperfUdpDownload = 13,
        IperfUdpUpload = 14,
        IperfUdpJitter = 15,
        LowSnr = 16,
        LowRssi = 17,
        HighNoise = 18,
        LowSir = 19,
        LowSecondaryRssi = 20,
        LowDownload = 21,
        LowUpload = 22,
        NoVisualization = 23
    }
}
