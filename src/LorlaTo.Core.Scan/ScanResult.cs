/*
 * Collects per-access-point scan results keyed by Mac in a FreezableDictionary, which callers fill
 * through Registry. Freezing a ScanResult freezes the dictionary and then each entry stored in it.
 */
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Base.Entities;
using System.Diagnostics;

namespace LorlaTo.Core.Scan
{
  /// <verification>[Unverified]</verification>
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public sealed class ScanResult : Freezable
  {
    #region Fields

    private readonly FreezableDictionary<Mac, AccessPointScanResult> m_Registry;

    #endregion
    #region Properties

    /// <verification>[Unverified]</verification>
    public FreezableDictionary<Mac, AccessPointScanResult> Registry => m_Registry;

    #endregion
    #region Constructors

    /// <verification>[Unverified]</verification>
    public ScanResult()
    {
      m_Registry = new FreezableDictionary<Mac, AccessPointScanResult>();
    }
    /// <exception cref="ParameterException">
    /// capacity is negative.
    /// </exception>
    /// <verification>[Unverified]</verification>
    public ScanResult(int capacity)
    {
      // Zero is a valid capacity; only negative values are rejected before the dictionary is
      // created.
      if (capacity < 0) throw new ParameterException(nameof(capacity), capacity);

      m_Registry = new FreezableDictionary<Mac, AccessPointScanResult>(capacity);
    }

    #endregion
    #region Freezable members

    /// <verification>[Unverified]</verification>
    protected override void OnFreeze()
    {
      base.OnFreeze();

      // The dictionary is frozen before the loop, so the set of entries is fixed before their
      // values are frozen one by one.
      m_Registry.Freeze();

      foreach (var pairKeyValue in m_Registry)
      {
        // Every AccessPointScanResult value is frozen too. A value reached through Registry can
        // then no longer be changed through its setters.
        pairKeyValue.Value.Freeze();
      }
    }
    
    #endregion

    private string GetDebuggerDisplay() => DebuggerDisplayHelper.GetDebugName(this)
      .And($"has {m_Registry.Count} element(s)");
  }
}
