using System;
using System.Threading;
using BaseFramework.Diagnostics;
using LorlaTo.Core.Scan;

namespace LorlaTo.Infrastructure.IperfServices
{
    /// <summary>
    /// Tells the iperf3 version and checks iperf3 servers through <see cref="IperfManagement"/>, in
    /// the given directory.
    /// </summary>
    public class IperfServiceProvider : IIperfServiceProvider
    {
        private readonly IperfManagement m_Iperf;
        private readonly IDebug m_Debug;

        public IperfServiceProvider(string directory, IDebug debug = null)
        {
            m_Iperf = new IperfManagement(debug, directory);
            m_Debug = debug;
        }

        /// <summary>
        /// An empty string when iperf3 can't be run, so the version is asked again next time.
        /// </summary>
        public string GetIperfVersion()
        {
            try
            {
                return m_Iperf.GetVersion();
            }
            catch (Exception e)
            {
                m_Debug?.Log(ImportanceType.Error, e);

                return string.Empty;
            }
        }

        /// <summary>
        /// An empty string when the server answered, else the error to show.
        /// </summary>
        public string RunTestConnection(string host, ushort port, TimeSpan duration, int? window, int? parallel, CancellationToken cancel)
        {
            cancel.ThrowIfCancellationRequested();

            return m_Iperf.RunConnectionTest(host, port, duration, IperfSpeedTestProvider.GetParameters(window, parallel));
        }
    }
}
