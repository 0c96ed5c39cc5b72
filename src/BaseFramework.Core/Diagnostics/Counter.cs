/*
 * Keeps one counter per calling member name in a static dictionary and answers a yes/no question
 * each time that member calls Count. The counter for a name is created on the first call, using
 * the behavior passed then. Each later call from that name reuses it, adds one to its running
 * total and compares the total with the amount passed in that call. The result depends on the
 * behavior chosen: true on every amount-th call, false on every amount-th call, true for the first
 * amount calls, or false for the first amount calls.
 */
using BaseFramework.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace BaseFramework.Core.Diagnostics
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class Counter
    {
        public enum Behavior
        {
            TrueOnEquals,
            FalseOnEquals,
            TrueFalseSwitch,
            FalseTrueSwitch
        }

        private static readonly Dictionary<string, Counter> s_Counters = new Dictionary<string, Counter>();
        private Behavior m_Behavior;
        private int m_I;
        private Counter(Behavior behavior)
        {
            m_Behavior = behavior;
            m_I = 0;
        }

        /// <summary>
        /// m_I is incremented before every comparison, so the first call sees 1. With TrueOnEquals
        /// and amount 3 the results run false, false, true, false, false, true. With
        /// TrueFalseSwitch and amount 2 they run true, true, false, false and so on, and
        /// FalseTrueSwitch gives the reverse.
        /// </summary>
        private bool Count(int amount)
        {
            switch (m_Behavior)
            {
                case Behavior.TrueOnEquals: return ++m_I % amount == 0;
                case Behavior.FalseOnEquals: return ++m_I % amount != 0;
                case Behavior.TrueFalseSwitch: return ++m_I <= amount;
                case Behavior.FalseTrueSwitch: return amount < ++m_I;
                default: return false;
            }
        }
        private string GetDebuggerDisplay()
        {
            return $"{nameof(Counter)}: {m_Behavior} :: {m_I}";
        }

        public static bool Count(int amount, Behavior behavior, [CallerMemberName] string caller = "CallerMethod")
        {
            if (amount <= 0) throw new ParameterException(nameof(amount), amount);
            if (!Enum.IsDefined(typeof(Behavior), behavior)) throw new ParameterException(nameof(behavior), behavior);
            if (caller == null) throw new ParameterException(nameof(caller), caller);
            // The key is the caller's member name, so separate methods with the same name share
            // one counter. The behavior argument is read only when the counter is created, and
            // later calls keep the first behavior even if they pass another.
            if (!s_Counters.TryGetValue(caller, out var counter))
            {
                counter = new Counter(behavior);
                s_Counters.Add(caller, counter);
            }
            return counter.Count(amount);
        }
    }
}
