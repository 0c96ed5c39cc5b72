namespace LorlaTo.Core.Data.Predictive {
    using System;
    using BaseFramework.Core.Modeling;
    using BaseFramework.Core.Exceptions;

    /// <summary>
    /// Action description.
    /// </summary>
    public class ZoneActionDescription : IDisposable {

        #region Private members

        /// <summary>
        /// Is disposed flag.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Action type.
        /// </summary>
        private readonly ZoneActionType m_Type;

        /// <summary>
        /// Misc value for giving an info about the action.
        /// </summary>
        private object m_Tag;

        #endregion

        #region Public and internal members

        /// <summary>
        /// Gets the action type.
        /// </summary>
        public ZoneActionType Type { get { if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); } return m_Type; } }

        /// <summary>
        /// Gets a tag
        /// </summary>
        public object Tag { get { if (m_IsDisposed) { throw new ObjectDisposedException("Object was disposed."); } return m_Tag; } }

        #endregion


        #region Construction and destruction

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="type">Action type.</param>
        /// <param name="tag">Tag.</param>
        public ZoneActionDescription(ZoneActionType type, object tag = null) {
            // A cast integer with no matching enum member is rejected, not stored.
            if (Enum.IsDefined(typeof(ZoneActionType), type) == false) { throw new ParameterException("type", type); }
            m_IsDisposed = false;
            m_Type = type;
            m_Tag = tag;
        }

        /// <summary>
        /// Disposes actions.
        /// </summary>
        public void Dispose() {
            // Only the tag is released. The type stays set, but both getters throw once disposed.
            if (m_IsDisposed == false) {
                m_Tag = null;
                m_IsDisposed = true;
            }
        }

        #endregion

    }
}
