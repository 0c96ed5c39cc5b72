/*
 * Enum choosing between HTTPS test preferences and iperf TCP/UDP scan preferences.
 */
namespace LorlaTo.ViewModels
{
	public enum PrefsScanType
	{
		Https,
		IperfTcpUdp
	}
}
