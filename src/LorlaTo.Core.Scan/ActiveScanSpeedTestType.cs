/*
 * Lists six speed-test kinds: HTTP or iPerf TCP/UDP, download and upload.
 */
namespace LorlaTo.Core.Scan
{
    public enum ActiveScanSpeedTestType
    {
        HttpDownload,
        HttpUpload,
        IperfTcpDownload,
        IperfTcpUpload,
        IperfUdpDownload,
        IperfUdpUpload
    }
}
