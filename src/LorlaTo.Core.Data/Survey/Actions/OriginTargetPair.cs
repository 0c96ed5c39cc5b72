/*
 * Keeps the value before a change together with the value it changes to. In the alias and
 * check-state actions, Target is set at construction and Origin is overwritten on each Do, so Undo
 * restores whatever Origin held at the last Do.
 */
using BaseFramework.Core.Exceptions;
using System;
using System.Diagnostics;
using System.Globalization;

namespace LorlaTo.Core.Data.Survey.Actions
{
  /// <summary>
  /// Mutable pair of the value before a change and the value it changes to; the action classes
  /// overwrite Origin during Do.
  /// </summary>
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public class OriginTargetPair<TValue>
  {
    private TValue m_Origin;
    private TValue m_Target;

    public TValue Origin
    {
      get
      {
        return this.m_Origin;
      }
      set
      {
        this.m_Origin = value;
      }
    }

    public TValue Target
    {
      get
      {
        return this.m_Target;
      }
      set
      {
        this.m_Target = value;
      }
    }

    /// <summary>
    /// Both values start at default, e.g. null for string and false for bool.
    /// </summary>
    public OriginTargetPair()
    {
      this.m_Origin = default (TValue);
      this.m_Target = default (TValue);
    }

    public OriginTargetPair(TValue origin, TValue target)
    {
      this.m_Origin = origin;
      this.m_Target = target;
    }

    [DebuggerHidden]
    private string GetDebuggerDisplay()
    {
      // A bool pair with origin false and target true shows "OriginTargetPair: Origin = False ::
      // Target = True", and a null value shows as empty.
      return string.Format((IFormatProvider) CultureInfo.InvariantCulture, "{0}: {1} = {2} :: {3} = {4}", new object[5]
      {
        "OriginTargetPair",
        "Origin",
        this.Origin,
        "Target",
        this.Target
      });
    }
  }
}
