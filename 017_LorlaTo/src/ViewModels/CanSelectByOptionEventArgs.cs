/*
 * Event data that carries a count that cannot be negative and a permission flag that starts true,
 * so a handler can refuse by setting IsAllowed to false.
 */
using System;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.ViewModels
{
    public class CanSelectByOptionEventArgs : EventArgs
    {
        private readonly int m_Count;
        private bool m_IsAllowed;

        public int Count => m_Count;
        public bool IsAllowed { get { return m_IsAllowed; } set { m_IsAllowed = value; } }

        public CanSelectByOptionEventArgs(int count)
        {
            // A negative count is rejected with ParameterException before any field is set.
            if (count < 0)
                throw new ParameterException("count", count);
            m_Count = count;
            m_IsAllowed = true;
        }
    }
}
