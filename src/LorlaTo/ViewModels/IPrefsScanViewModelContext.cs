/*
 * Scan preferences callbacks that test an iperf or HTTP connection with the given parameters.
 */
namespace LorlaTo.ViewModels
{
	public interface IPrefsScanViewModelContext
	{
		void TestIperfConnection (string host, ushort port, int? windowSize, int? parallelStreamCount);

		void TestHttpConnection (string uri, int packageSize);
	}
}
