/*
 * Answers iperf service calls without running anything. The version is a fixed text, and a test
 * connection returns empty output.
 */
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using System;
using System.Diagnostics;
using System.Threading;

namespace LorlaTo.Core.Scan.Debugs
{
  /// <threadsafety static="false" instance="true" />
  /// <verification>[Unverified]</verification>
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public sealed class IperfServiceProviderDebug : IIperfServiceProvider
  {
    #region Constructors

    /// <verification>[Unverified]</verification>
    public IperfServiceProviderDebug()
    {
    }
    
    #endregion
    #region IIperfServiceProvider members

    /// <inheritdoc />
    /// <verification>[Unverified]</verification>
    public string GetIperfVersion() => "Debug";
    /// <inheritdoc />
    /// <verification>[Unverified]</verification>
    public string RunTestConnection(string host, ushort port, TimeSpan duration, int? window, int? parallel, CancellationToken cancel)
    {
      // Arguments are not checked here. Only a token that is already cancelled makes this throw;
      // otherwise the empty string comes back at once.
      cancel.ThrowIfCancellationRequested();
      return string.Empty;
    }
    
    #endregion

    private string GetDebuggerDisplay() => DebuggerDisplayHelper.GetDebugName(this);
  }
}
