/*
 * Event data carrying a single value of any type, set once in the constructor and read through
 * Instance; the debugger shows that value next to the object's debug name.
 */
using System;
using System.Diagnostics;
using BaseFramework.Diagnostics;

namespace LorlaTo.Core
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class ObjectEventArgs<T> : EventArgs
    {
        #region Properties

        private readonly T m_Instance;
        public T Instance => m_Instance;

        #endregion

        #region Constructors

        /// <summary>
        /// The instance is not checked, so it may be null or default.
        /// </summary>
        public ObjectEventArgs(T instance)
        {
            m_Instance = instance;
        }

        #endregion

        #region Debugging

        private string GetDebuggerDisplay()
        {
            return this.GetDebugName().AndNamed(nameof(Instance), m_Instance);
        }

        #endregion
    }
}
