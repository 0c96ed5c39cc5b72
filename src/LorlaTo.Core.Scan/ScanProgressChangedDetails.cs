/*
 * Pairs a ScanProgress with a caller-supplied context object for one progress notification. Both
 * are fixed at construction and exposed read-only.
 */
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using System.Diagnostics;

namespace LorlaTo.Core.Scan
{
  /// <verification>[Unverified]</verification>
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public sealed class ScanProgressChangedDetails
  {
    #region Fields

    private readonly ScanProgress m_Progress;
    private readonly object m_Context;

    #endregion
    #region Properties

    /// <verification>[Unverified]</verification>
    public ScanProgress Progress => m_Progress;
    /// <verification>[Unverified]</verification>
    public object Context => m_Context;

    #endregion
    #region Constructors

    /// <exception cref="ParameterException">
    /// progress is <b>null</b>.
    /// </exception>
    /// <verification>[Unverified]</verification>
    public ScanProgressChangedDetails(ScanProgress progress, object context)
    {
      // Progress must not be null, but context may be. The progress reference is stored as given,
      // so it stays unchanged only if the caller passes a frozen instance, such as one from
      // AsFrozen.
      if (progress == null) throw new ParameterException(nameof(progress), progress);

      m_Progress = progress;
      m_Context = context;
    }

    #endregion

    private string GetDebuggerDisplay() => DebuggerDisplayHelper.GetDebugName(this);
  }
}
