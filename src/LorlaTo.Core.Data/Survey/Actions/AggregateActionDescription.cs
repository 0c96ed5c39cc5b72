/*
 * Groups several action descriptions into one that acts as a unit. Do runs each member in array
 * order, and Undo runs them in reverse, so every step is reverted only after the steps done after
 * it. Dispose disposes every member once, and Do or Undo called after Dispose throws
 * ObjectDisposedException.
 */
using System;
using System.Diagnostics;
using System.Linq;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Survey.Actions
{
    [DebuggerDisplay("{" + nameof(GetDebuggerDisplay) + "(),nq}")]
    public class AggregateActionDescription : IActionDescription, IDisposable
    {
        private bool m_IsDisposed;
        private IActionDescription[] m_ActionDescriptions;

        /// <summary>
        /// Rejects a null array or any null element, then copies the array so later changes to the
        /// caller's array do not alter the group.
        /// </summary>
        public AggregateActionDescription(params IActionDescription[] actions)
        {
            if ((actions == null) || actions.Any(o => o == null))
            {
                throw new ParameterException(nameof(actions), actions);
            }

            m_IsDisposed = false;
            m_ActionDescriptions = new IActionDescription[actions.Length];
            actions.CopyTo(m_ActionDescriptions, 0);
        }

        public void Dispose()
        {
            // The flag makes repeated Dispose calls harmless; the array is cleared afterwards,
            // which is why Do and Undo check the flag before touching it.
            if (!m_IsDisposed)
            {
                m_IsDisposed = true;

                for (int i = 0; i < m_ActionDescriptions.Length; i++)
                {
                    m_ActionDescriptions[i].Dispose();
                }
                m_ActionDescriptions = null;
            }
        }

        public void Do()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("AggregateActionDescription");
            }

            for (int i = 0; i < m_ActionDescriptions.Length; i++)
            {
                m_ActionDescriptions[i].Do();
            }
        }

        public void Undo()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("AggregateActionDescription");
            }

            //NOTE: Execution should be properly interleaved, this is very IMPORTANT
            for (int i = m_ActionDescriptions.Length - 1; 0 <= i; i--)
            {
                m_ActionDescriptions[i].Undo();
            }
        }

        private string GetDebuggerDisplay()
        {
            var text = nameof(AggregateActionDescription) + ": " + (m_IsDisposed ? "Disposed" : $"{m_ActionDescriptions.Length} action(s)");
            return text;
        }
    }
}
