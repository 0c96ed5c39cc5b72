/*
 * Implements IHttpSpeedTestProvider without any network traffic. Each call validates its
 * arguments, checks cancellation once, blocks the calling thread for a fixed delay and returns the
 * next value of a RandomRange, using neither host nor byte count beyond the checks. Download and
 * upload behave the same.
 */
using System;
using System.Diagnostics;
using System.Threading;
using BaseFramework.Core;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Scan
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class HttpSpeedTestProviderDebug : IHttpSpeedTestProvider
    {
        /// <summary>
        /// The default waits one second per test; seed is passed through to RandomRange.
        /// </summary>
        public HttpSpeedTestProviderDebug(int seed = 0)
        {
            m_Delay = TimeSpan.FromSeconds(1.0);
            m_RandomRangeSpeed = new RandomRange(0.0, 100.0, 80.0, 10, seed);
        }

        public HttpSpeedTestProviderDebug(TimeSpan delay, RandomRange rSpeed)
        {
            // A zero delay is allowed and returns at once; only negative delays throw.
            if (delay < TimeSpan.Zero)
                throw new ParameterException(nameof(delay), delay);
            if (rSpeed == null)
                throw new ParameterException(nameof(rSpeed), rSpeed);

            m_Delay = delay;
            m_RandomRangeSpeed = rSpeed;
        }

        public double RunDownloadSpeedTest(string host, int bytes, CancellationToken cancel)
        {
            if (host == null)
                throw new ParameterException(nameof(host), host);
            if (bytes < 0)
                throw new ParameterException(nameof(bytes), bytes);
            cancel.ThrowIfCancellationRequested();

            // Cancellation is checked only before the sleep, so a token cancelled during it is not
            // noticed and a value is still returned.
            Thread.Sleep(m_Delay);
            return m_RandomRangeSpeed.Next();
        }

        public double RunUploadSpeedTest(string host, int bytes, CancellationToken cancel)
        {
            if (host == null)
                throw new ParameterException(nameof(host), host);
            if (bytes < 0)
                throw new ParameterException(nameof(bytes), bytes);
            cancel.ThrowIfCancellationRequested();

            Thread.Sleep(m_Delay);
            return m_RandomRangeSpeed.Next();
        }

        private readonly TimeSpan m_Delay;
        private readonly RandomRange m_RandomRangeSpeed;

        private string GetDebuggerDisplay() { return nameof(HttpSpeedTestProviderDebug); }
    }
}
