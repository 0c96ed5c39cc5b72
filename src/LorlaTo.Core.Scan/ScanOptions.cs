/*
 * Holds the settings for a scan as a Freezable: a per-operation timeout, an attempt count, nested
 * base and active option objects, and a caller context. Every setter refuses changes once the
 * object is frozen. The defaults are a zero timeout, zero attempts, fresh nested objects and no
 * context.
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
  public sealed class ScanOptions : Freezable
  {
    #region Fields

    /// <summary>
    /// Zero is both the default and the lowest value the setter accepts.
    /// </summary>
    private TimeSpan m_OperationTimeOut;
    private int m_AttemptCount;
    private BaseScanOptions m_Base;
    private ActiveScanOptions m_Active;
    private object m_Context;

    #endregion
    #region Properties

    /// <exception cref="PropertyAssignmentException">
    /// value &lt; <see cref="TimeSpan.Zero"/>.
    /// </exception>
    /// <exception cref="ObjectFrozenException">
    /// The object is frozen.
    /// </exception>
    public TimeSpan OperationTimeOut
    {
      get => m_OperationTimeOut;
      set
      {
        if (value < TimeSpan.Zero) throw new PropertyAssignmentException(value, nameof(OperationTimeOut));

        // The value is validated before the frozen check. On a frozen object, an invalid value
        // therefore raises PropertyAssignmentException rather than ObjectFrozenException.
        if (IsFrozen) throw new ObjectFrozenException();

        m_OperationTimeOut = value;
      }
    }
    /// <exception cref="PropertyAssignmentException">
    /// value &lt; 0.
    /// </exception>
    /// <exception cref="ObjectFrozenException">
    /// The object is frozen.
    /// </exception>
    public int AttemptCount
    {
      get => m_AttemptCount;
      set
      {
        if (value < 0) throw new PropertyAssignmentException(value, nameof(AttemptCount));

        if (IsFrozen) throw new ObjectFrozenException();

        m_AttemptCount = value;
      }
    }
    /// <exception cref="PropertyAssignmentException">
    /// value is <b>null</b>.
    /// </exception>
    /// <exception cref="ObjectFrozenException">
    /// The object is frozen.
    /// </exception>
    public BaseScanOptions Base
    {
      get => m_Base;
      set
      {
        // Null is refused here and in Active, so OnFreeze can call Freeze on both nested objects
        // without a null check.
        if (value == null) throw new PropertyAssignmentException(value, nameof(Base));

        if (IsFrozen) throw new ObjectFrozenException();

        m_Base = value;
      }
    }
    /// <exception cref="PropertyAssignmentException">
    /// value is <b>null</b>.
    /// </exception>
    /// <exception cref="ObjectFrozenException">
    /// The object is frozen.
    /// </exception>
    public ActiveScanOptions Active
    {
      get => m_Active;
      set
      {
        if (value == null) throw new PropertyAssignmentException(value, nameof(Active));

        if (IsFrozen) throw new ObjectFrozenException();

        m_Active = value;
      }
    }
    /// <exception cref="ObjectFrozenException">
    /// The object is frozen.
    /// </exception>
    public object Context
    {
      get => m_Context;
      set
      {
        // Context has no value check, so null is accepted. OnFreeze does not freeze it, so the
        // object it refers to can still change after freezing.
        if (IsFrozen) throw new ObjectFrozenException();

        m_Context = value;
      }
    }

    #endregion
    #region Constructors

    /// <verification>[Unverified]</verification>
    public ScanOptions()
    {
      m_OperationTimeOut = TimeSpan.Zero;
      m_AttemptCount = 0;
      m_Base = new BaseScanOptions();
      m_Active = new ActiveScanOptions();
      m_Context = null;
    }

    #endregion
    #region Freezable members

    /// <verification>[Unverified]</verification>
    protected override void OnFreeze()
    {
      // The base freeze runs first, then both nested option objects are frozen. After Freeze
      // returns, neither this object nor what Base and Active return accepts changes.
      base.OnFreeze();

      m_Base.Freeze();
      m_Active.Freeze();
    }
    
    #endregion

    /// <summary>
    /// Only the two scalar settings appear in the debugger text; the nested options and the context
    /// are left out.
    /// </summary>
    private string GetDebuggerDisplay() => DebuggerDisplayHelper.GetDebugName(this)
      .AndNamed(nameof(OperationTimeOut), OperationTimeOut)
      .AndNamed(nameof(AttemptCount), AttemptCount);
  }
}
