using System;
using System.Threading;

using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Provides a mechanism for the preferences scan page-specific operations.
    /// </summary>
    public sealed class PrefsScanViewModelContext : IPrefsScanViewModelContext
    {
        private readonly Func<string, string, string, bool, CancellationTokenSource, Delegate, object[], WaitResult> m_Wait;
        private readonly Func<string, ushort, TimeSpan, int?, int?, CancellationToken, string> m_TestIperfConnection;
        private readonly Func<string, int, CancellationToken, double> m_RunHttpDownloadSpeedTest;
        private readonly Func<DgBoxViewModel, DgBoxButtonResult> m_Alert;

        /// <summary>
        /// Constructs a preferences scan page-specific operations provider.
        /// </summary>
        public PrefsScanViewModelContext(
            Func<string, string, string, bool, CancellationTokenSource, Delegate, object[], WaitResult> wait,
            Func<string, ushort, TimeSpan, int?, int?, CancellationToken, string> testIperfConnection,
            Func<string, int, CancellationToken, double> runHttpDownloadSpeedTest,
            Func<DgBoxViewModel, DgBoxButtonResult> alert)
        {
            if (wait == null) throw new ParameterException(nameof(wait), wait, null);
            if (testIperfConnection == null) throw new ParameterException(nameof(testIperfConnection), testIperfConnection, null);
            if (runHttpDownloadSpeedTest == null) throw new ParameterException(nameof(runHttpDownloadSpeedTest), runHttpDownloadSpeedTest, null);
            if (alert == null) throw new ParameterException(nameof(alert), alert, null);

            m_Wait = wait;
            m_TestIperfConnection = testIperfConnection;
            m_RunHttpDownloadSpeedTest = runHttpDownloadSpeedTest;
            m_Alert = alert;
        }

        /// <summary>
        /// Checks the connection to iPerf server.
        /// </summary>
        /// <param name="host">Host for iPerf server.</param>
        /// <param name="port">Port for iPerf server.</param>
        /// <param name="windowSize">The TCP window size for iPerf tests, in bytes.</param>
        /// <param name="parallelStreamCount">The number of parallel client threads to run for iPerf tests.</param>
        public void TestIperfConnection(string host, ushort port, int? windowSize, int? parallelStreamCount)
        {
            // A new token source per run, handed both to the wait dialog for cancellation and to
            // the test through its argument list.
            CancellationTokenSource waitForTestCancellationSource = new CancellationTokenSource();
            // The arguments array must match the order and types of the test delegate: host, port,
            // a one-second timeout, window size, stream count, token.
            WaitResult result = m_Wait(Doc.Caption_IperfTest, Doc.Text_IperfTest, string.Empty, true, waitForTestCancellationSource, m_TestIperfConnection, new object[] { host, port, TimeSpan.FromSeconds(1), windowSize, parallelStreamCount, waitForTestCancellationSource.Token });

            // A non-string result, including null from a cancelled or failed wait, shows no alert
            // at all.
            string testResult = result.Result as string;
            if (testResult != null)
            {
                // An empty string means success; any other text is the error message shown to the
                // user.
                if (string.Empty == testResult)
                {
                    m_Alert(DgBox.GetIperfTestInfoViewModel());
                }
                else
                {
                    m_Alert(DgBox.GetIperfTestErrorViewModel(testResult));
                }
            }
        }

        /// <summary>
        /// Checks the connection to http server and runs download speed test.
        /// </summary>
        /// <param name="uri">Url HTTP server to connect.</param>
        /// <param name="packageSize">The amount of external data that will be downloaded to measure connection speed.</param>
        public void TestHttpConnection(string uri, int packageSize)
        {
            CancellationTokenSource waitForTestCancellationSource = new CancellationTokenSource();
            // Argument order must match the download test delegate: URI, package size, token.
            WaitResult result = m_Wait(Doc.Caption_HttpTest, Doc.Text_HttpTest, string.Empty, true, waitForTestCancellationSource, m_RunHttpDownloadSpeedTest, new object[] { uri, packageSize, waitForTestCancellationSource.Token });
            // Here any failure shows its exception message; any other outcome, including
            // cancellation, reports success.
            if (result.IsOperationFailed)
            {
                // The error dialog built for iPerf failures is reused for the HTTP test.
                m_Alert(DgBox.GetIperfTestErrorViewModel(result.OperationFailureDetails.Message));
            }
            else
            {
                m_Alert(DgBox.GetHttpTestInfoViewModel());
            }
        }
    }
}
