/*
 * Counts calls separately for each calling member and returns a true or false answer set by a
 * chosen behavior. The static Count checks its arguments. It then finds the Counter stored under
 * the caller's name in a shared static dictionary, creating one if none exists, and advances it.
 * Reset empties that dictionary, so every caller starts again from zero.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using BaseFramework.Exceptions;
using BaseFramework.Extensions;

namespace BaseFramework.Diagnostics;

[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public sealed class Counter
{
    private readonly Behavior m_Behavior;
    private int m_I;

    private Counter(Behavior behavior)
    {
        m_Behavior = behavior;
        m_I = 0;
    }

    private bool Count(int amount)
    {
        // m_I is incremented before each comparison, so the first call for a caller sees 1.
        switch (m_Behavior)
        {
            case Behavior.TrueOnEquals:
                // With amount 3, calls give false, false, true, false, false, true, because only
                // the 3rd and 6th values divide evenly.
                return ++m_I % amount == 0;
            case Behavior.FalseOnEquals:
                return ++m_I % amount != 0;
            case Behavior.TrueFalseSwitch:
                // With amount 2, calls give true, true, then false on every later call.
                return ++m_I <= amount;
            case Behavior.FalseTrueSwitch:
                // With amount 2, the first call gives false and every later call gives true.
                return amount <= ++m_I;
            default:
                return false;
        }
    }

    public static bool Count(int amount, Behavior behavior,
        [CallerMemberName] string? caller = "CallerMethod")
    {
        if (amount <= 0)
            throw new ParameterException(nameof(amount), amount);

        if ( !behavior.IsDefined() )
            throw new ParameterException(nameof(behavior), behavior);

        if (caller == null)
            throw new ParameterException(nameof(caller), caller);

        // The behavior is fixed when the counter is created. A later call from the same caller
        // with a different behavior still uses the first one.
        if (!s_Counters.TryGetValue(caller, out var counter))
        {
            counter = new Counter(behavior);
            s_Counters.Add(caller, counter);
        }

        return counter.Count(amount);
    }

    public static void Reset()
    {
        s_Counters.Clear();
    }

    private string GetDebuggerDisplay()
    {
        return this.GetDebugName()
            .And(m_Behavior)
            .And(m_I);
    }

    public enum Behavior
    {
        TrueOnEquals,
        FalseOnEquals,
        TrueFalseSwitch,
        FalseTrueSwitch
    }

    private static readonly Dictionary<string, Counter> s_Counters = new();
}
