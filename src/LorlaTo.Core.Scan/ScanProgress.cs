/*
 * Records the state of an active scan: whether it has begun, the SSID being handled and the speed
 * test type in progress. It is a Freezable whose setters refuse changes once frozen. AsFrozen
 * copies the three values into a new instance and freezes that copy. A caller can publish the copy
 * as a snapshot while this instance keeps being updated.
 */
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using System;
using System.Diagnostics;

namespace LorlaTo.Core.Scan
{
  /// <verification>[Unverified]</verification>
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public class ScanProgress : Freezable
  {
    #region Fields

    private bool m_IsActiveScanBegins;
    private string m_ActiveScanSsidCurrent;
    private ActiveScanSpeedTestType? m_ActiveScanTestTypeCurrent;

    #endregion
    #region Properties

    /// <verification>[Unverified]</verification>
    public bool IsActiveScanBegins
    {
      get => m_IsActiveScanBegins;
      set
      {
        if (IsFrozen) throw new ObjectFrozenException();

        m_IsActiveScanBegins = value;
      }
    }
    /// <verification>[Unverified]</verification>
    public string ActiveScanSsidCurrent
    {
      get => m_ActiveScanSsidCurrent;
      set
      {
        if (IsFrozen) throw new ObjectFrozenException();

        m_ActiveScanSsidCurrent = value;
      }
    }
    /// <exception cref="PropertyAssignmentException">
    /// value specifies unsupported value.
    /// </exception>
    /// <verification>[Unverified]</verification>
    public ActiveScanSpeedTestType? ActiveScanTestTypeCurrent
    {
      get => m_ActiveScanTestTypeCurrent;
      set
      {
        // Null means no current test and is accepted. A non-null value must be a defined member of
        // ActiveScanSpeedTestType, so an integer cast to the enum outside its members fails,
        // before the frozen check.
        if (value.HasValue && !Enum.IsDefined(typeof(ActiveScanSpeedTestType), value))
        {
          throw new PropertyAssignmentException(value, nameof(ActiveScanTestTypeCurrent));
        }
        
        if (IsFrozen) throw new ObjectFrozenException();

        m_ActiveScanTestTypeCurrent = value;
      }
    }

    #endregion
    #region Constructors

    /// <verification>[Unverified]</verification>
    public ScanProgress()
    {
      m_IsActiveScanBegins = false;
      m_ActiveScanSsidCurrent = null;
      m_ActiveScanTestTypeCurrent = null;
    }

    #endregion
    #region Public methods

    /// <verification>[Unverified]</verification>
    public ScanProgress AsFrozen()
    {
      // The copy is filled through the public setters while it is still unfrozen, which reruns the
      // enum check. This works even when the source instance is itself frozen.
      var o = new ScanProgress()
      {
        IsActiveScanBegins = m_IsActiveScanBegins,
        ActiveScanSsidCurrent = m_ActiveScanSsidCurrent,
        ActiveScanTestTypeCurrent = m_ActiveScanTestTypeCurrent
      };

      // Freezing happens after the values are set; freezing first would make the initializer's
      // setters throw.
      o.Freeze();

      return o;
    }

    #endregion

    private string GetDebuggerDisplay() => DebuggerDisplayHelper.GetDebugName(this)
      .AndNamed(nameof(IsActiveScanBegins), IsActiveScanBegins)
      .AndNamed(nameof(ActiveScanSsidCurrent), ActiveScanSsidCurrent)
      .AndNamed(nameof(ActiveScanTestTypeCurrent), ActiveScanTestTypeCurrent);
  }
}
