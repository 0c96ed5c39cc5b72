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
  public sealed class IperfSpeedTestProviderDebug : IIperfSpeedTestProvider
  {
    #region Fields

    /// <summary>
    /// Simulated iperf provider: waits a fixed delay and returns random speed and, for UDP, random
    /// jitter.
    /// </summary>
    private readonly TimeSpan m_Delay;
    private readonly RandomRange m_RandomRangeSpeed;
    private readonly RandomRange m_RandomRangeJitter;

    #endregion
    #region Constructors

    /// <verification>[Unverified]</verification>
    public IperfSpeedTestProviderDebug(int seed = 0)
    {
      m_Delay = TimeSpan.FromSeconds(1);
      m_RandomRangeSpeed = new RandomRange(0, 100, 80, 10, seed);
      // Jitter uses its own range built with 0, 1000, 100, 10 and the same seed as the speed
      // range.
      m_RandomRangeJitter = new RandomRange(0, 1000, 100, 10, seed);
    }
    /// <exception cref="ParameterException">
    /// <para><paramref name="delay"/> is negative.</para>
    /// <para>-or-</para>
    /// <para><paramref name="rSpeed"/> is <b>null</b>.</para>
    /// <para>-or-</para>
    /// <para><paramref name="rJitter"/> is <b>null</b>.</para>
    /// </exception>
    /// <verification>[Unverified]</verification>
    public IperfSpeedTestProviderDebug(TimeSpan delay, RandomRange rSpeed, RandomRange rJitter)
    {
      if (delay < TimeSpan.Zero) throw new ParameterException(nameof(delay), delay);
      if (rSpeed == null) throw new ParameterException(nameof(rSpeed), rSpeed);
      if (rJitter == null) throw new ParameterException(nameof(rJitter), rJitter);

      m_Delay = delay;
      m_RandomRangeSpeed = rSpeed;
      m_RandomRangeJitter = rJitter;
    }
    
    #endregion
    #region IIperfSpeedTestProvider members

    /// <inheritdoc />
    /// <exception cref="ParameterException">
    /// <para><paramref name="host"/> is <b>null</b>.</para>
    /// <para>-or-</para>
    /// <para><paramref name="port"/> is zero.</para>
    /// <para>-or-</para>
    /// <para><paramref name="duration"/> is less than one second.</para>
    /// <para>-or-</para>
    /// <para><paramref name="window"/> is negative.</para>
    /// <para>-or-</para>
    /// <para><paramref name="parallel"/> is less than 1.</para>
    /// </exception>
    public double RunTcpDownloadSpeedTest(string host, ushort port, TimeSpan duration, int? window, int? parallel, CancellationToken cancel)
    {
      if (host == null) throw new ParameterException(nameof(host), host);
      if (port == 0) throw new ParameterException(nameof(port), port);
      // Durations under one second are rejected, matching the argument checks of the real tests.
      if (duration < TimeSpan.FromSeconds(1)) throw new ParameterException(nameof(duration), duration);
      // Null window or parallel values skip these checks, since lifted comparisons with null are
      // false.
      if (window < 0) throw new ParameterException(nameof(window), window);
      if (parallel < 1) throw new ParameterException(nameof(parallel), parallel);

      // Cancellation is observed only before sleeping; the delay itself cannot be interrupted.
      cancel.ThrowIfCancellationRequested();

      Thread.Sleep(m_Delay);

      // TCP and UDP tests share one speed sequence, so call order decides each returned value.
      return m_RandomRangeSpeed.Next();
    }
    /// <inheritdoc />
    /// <exception cref="ParameterException">
    /// <para><paramref name="host"/> is <b>null</b>.</para>
    /// <para>-or-</para>
    /// <para><paramref name="port"/> is zero.</para>
    /// <para>-or-</para>
    /// <para><paramref name="duration"/> is less than one second.</para>
    /// <para>-or-</para>
    /// <para><paramref name="window"/> is negative.</para>
    /// <para>-or-</para>
    /// <para><paramref name="parallel"/> is less than 1.</para>
    /// </exception>
    public double RunTcpUploadSpeedTest(string host, ushort port, TimeSpan duration, int? window, int? parallel, CancellationToken cancel)
    {
      if (host == null) throw new ParameterException(nameof(host), host);
      if (port == 0) throw new ParameterException(nameof(port), port);
      if (duration < TimeSpan.FromSeconds(1)) throw new ParameterException(nameof(duration), duration);
      if (window < 0) throw new ParameterException(nameof(window), window);
      if (parallel < 1) throw new ParameterException(nameof(parallel), parallel);

      cancel.ThrowIfCancellationRequested();

      Thread.Sleep(m_Delay);

      return m_RandomRangeSpeed.Next();
    }
    /// <inheritdoc />
    /// <exception cref="ParameterException">
    /// <para><paramref name="host"/> is <b>null</b>.</para>
    /// <para>-or-</para>
    /// <para><paramref name="port"/> is zero.</para>
    /// <para>-or-</para>
    /// <para><paramref name="duration"/> is less than one second.</para>
    /// <para>-or-</para>
    /// <para><paramref name="window"/> is negative.</para>
    /// <para>-or-</para>
    /// <para><paramref name="parallel"/> is less than 1.</para>
    /// <para>-or-</para>
    /// <para><paramref name="limit"/> is negative.</para>
    /// </exception>
    public (double SpeedMBits, double Jitter) RunUdpDownloadSpeedTest(string host, ushort port, TimeSpan duration, int? window, int? parallel, double limit, CancellationToken cancel)
    {
      if (host == null) throw new ParameterException(nameof(host), host);
      if (port == 0) throw new ParameterException(nameof(port), port);
      if (duration < TimeSpan.FromSeconds(1)) throw new ParameterException(nameof(duration), duration);
      if (window < 0) throw new ParameterException(nameof(window), window);
      if (parallel < 1) throw new ParameterException(nameof(parallel), parallel);
      // The rate limit is only validated; the result does not depend on it.
      if (limit < 0) throw new ParameterException(nameof(limit), limit);

      cancel.ThrowIfCancellationRequested();

      Thread.Sleep(m_Delay);

      // The tuple pairs the next speed value with the next jitter value.
      return (m_RandomRangeSpeed.Next(), m_RandomRangeJitter.Next());
    }
    /// <inheritdoc />
    /// <exception cref="ParameterException">
    /// <para><paramref name="host"/> is <b>null</b>.</para>
    /// <para>-or-</para>
    /// <para><paramref name="port"/> is zero.</para>
    /// <para>-or-</para>
    /// <para><paramref name="duration"/> is less than one second.</para>
    /// <para>-or-</para>
    /// <para><paramref name="window"/> is negative.</para>
    /// <para>-or-</para>
    /// <para><paramref name="parallel"/> is less than 1.</para>
    /// <para>-or-</para>
    /// <para><paramref name="limit"/> is negative.</para>
    /// </exception>
    public (double SpeedMBits, double Jitter) RunUdpUploadSpeedTest(string host, ushort port, TimeSpan duration, int? window, int? parallel, double limit, CancellationToken cancel)
    {
      if (host == null) throw new ParameterException(nameof(host), host);
      if (port == 0) throw new ParameterException(nameof(port), port);
      if (duration < TimeSpan.FromSeconds(1)) throw new ParameterException(nameof(duration), duration);
      if (window < 0) throw new ParameterException(nameof(window), window);
      if (parallel < 1) throw new ParameterException(nameof(parallel), parallel);
      if (limit < 0) throw new ParameterException(nameof(limit), limit);

      cancel.ThrowIfCancellationRequested();

      Thread.Sleep(m_Delay);

      // Upload draws speed and jitter from the same sequences as download.
      return (m_RandomRangeSpeed.Next(), m_RandomRangeJitter.Next());
    }
    
    #endregion

    private string GetDebuggerDisplay() => DebuggerDisplayHelper.GetDebugName(this);
  }
}
