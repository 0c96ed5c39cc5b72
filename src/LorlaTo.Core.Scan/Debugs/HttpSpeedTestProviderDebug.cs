/*
 * Simulates an HTTP speed test without touching the network. Each test method checks its arguments
 * and a cancellation that has already been requested, blocks the calling thread for a fixed delay,
 * and then returns the next value from a RandomRange. The parameterless constructor uses a
 * one-second delay and a range built from fixed numbers plus the caller's seed. The other
 * constructor takes both the delay and the range from the caller.
 */
using System.Diagnostics;
using System.Threading;
using System;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework;

namespace LorlaTo.Core.Scan.Debugs
{
  /// <threadsafety static="false" instance="true" />
  /// <verification>[Unverified]</verification>
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public sealed class HttpSpeedTestProviderDebug : IHttpSpeedTestProvider
  {
    #region Fields

    private readonly TimeSpan m_Delay;
    private readonly RandomRange m_RandomRangeSpeed;

    #endregion
    #region Constructors

    /// <verification>[Unverified]</verification>
    public HttpSpeedTestProviderDebug(int seed = 0)
    {
      m_Delay = TimeSpan.FromSeconds(1);
      m_RandomRangeSpeed = new RandomRange(0, 100, 80, 10, seed);
    }
    /// <exception cref="ParameterException">
    /// <para><paramref name="delay"/> is negative.</para>
    /// <para>-or-</para>
    /// <para><paramref name="rSpeed"/> is <b>null</b>.</para>
    /// </exception>
    /// <verification>[Unverified]</verification>
    public HttpSpeedTestProviderDebug(TimeSpan delay, RandomRange rSpeed)
    {
      // Only negative spans are rejected, so Thread.Sleep never receives a negative span from
      // here; zero is accepted.
      if (delay < TimeSpan.Zero) throw new ParameterException(nameof(delay), delay);
      if (rSpeed == null) throw new ParameterException(nameof(rSpeed), rSpeed);

      m_Delay = delay;
      m_RandomRangeSpeed = rSpeed;
    }
    
    #endregion
    #region IHttpSpeedTestProvider members

    /// <inheritdoc />
    /// <exception cref="ParameterException">
    /// <para><paramref name="host"/> is <b>null</b>.</para>
    /// <para>-or-</para>
    /// <para><paramref name="bytes"/> is negative.</para>
    /// </exception>
    public double RunDownloadSpeedTest(string host, int bytes, CancellationToken cancel)
    {
      if (host == null) throw new ParameterException(nameof(host), host);
      if (bytes < 0) throw new ParameterException(nameof(bytes), bytes);

      // Cancellation is checked once, before the sleep. A token cancelled during the delay does
      // not interrupt it, and the method still returns a value.
      cancel.ThrowIfCancellationRequested();

      // With a zero delay from the second constructor, this only yields the thread instead of
      // waiting.
      Thread.Sleep(m_Delay);

      return m_RandomRangeSpeed.Next();
    }
    /// <inheritdoc />
    /// <exception cref="ParameterException">
    /// <para><paramref name="host"/> is <b>null</b>.</para>
    /// <para>-or-</para>
    /// <para><paramref name="bytes"/> is negative.</para>
    /// </exception>
    public double RunUploadSpeedTest(string host, int bytes, CancellationToken cancel)
    {
      if (host == null) throw new ParameterException(nameof(host), host);
      if (bytes < 0) throw new ParameterException(nameof(bytes), bytes);

      cancel.ThrowIfCancellationRequested();

      Thread.Sleep(m_Delay);

      // Upload and download draw from the same m_RandomRangeSpeed instance, so interleaved calls
      // split one sequence of values between them.
      return m_RandomRangeSpeed.Next();
    }
    
    #endregion

    private string GetDebuggerDisplay() => DebuggerDisplayHelper.GetDebugName(this);
  }
}
