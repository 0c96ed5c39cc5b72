using BaseFramework.Modeling;

namespace BaseFramework.Core.Modeling {
    /// <summary>
    /// Provides a base implementation for the <see cref="IFreezable" />.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public abstract class Freezable : IFreezable {
        /// <inheritdoc />
        public bool IsFrozen => m_IsFrozen;
        /// <summary>
        /// Once set there is no way back: no member shown here clears it.
        /// </summary>
        private bool m_IsFrozen;

        /// <summary>
        /// Initializes an instance of the <see cref="Freezable" /> class.
        /// </summary>
        protected Freezable() {
            m_IsFrozen = false;
        }

        /// <inheritdoc />
        public void Freeze() {
            // The flag is set before OnFreeze, so overrides already see IsFrozen as true. Calling
            // Freeze again runs OnFreeze again.
            m_IsFrozen = true;
            OnFreeze();
        }

        /// <summary>
        /// Provides a notification that <see cref="Freeze" /> has been called.
        /// </summary>
        protected virtual void OnFreeze() { }

        private string GetDebuggerDisplay() {
            return string.Format("{0}: {1} = {2}", nameof(Freezable), nameof(IsFrozen), IsFrozen);
        }
    }
}
