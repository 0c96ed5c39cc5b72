/*
 * Gives derived types a one-way freeze flag. Freeze sets IsFrozen and then calls the virtual
 * OnFreeze hook. Nothing in this class clears the flag again. Derived collections read IsFrozen
 * before each mutation and refuse changes once it is set.
 */
using System.Diagnostics;

using BaseFramework.Diagnostics;

namespace BaseFramework.Modeling
{
    /// <summary>
    ///  凍結可能を表します。
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public abstract class Freezable : IFreezable
    {
        private bool m_IsFrozen; // 凍結フラグ

        /// <summary>
        ///  新しいインスタンスを初期化する。
        /// </summary>
        protected Freezable()
        {
            m_IsFrozen = false;
        }

        /// <inheritdoc/>
        public bool IsFrozen
        {
            get { return m_IsFrozen; }
        }

        /// <inheritdoc/>
        public void Freeze()
        {
            // The flag is set before the hook runs, so OnFreeze already sees IsFrozen as true.
            // Calling Freeze again runs OnFreeze again.
            m_IsFrozen = true;
            OnFreeze();
        }

        /// <summary>
        ///  凍結時の処理を実行する。
        /// </summary>
        protected virtual void OnFreeze()
        {
        }

        /// <summary>
        ///  デバッガ表示文字列を取得する。
        /// </summary>
        /// <returns>文字列</returns>
        private string GetDebuggerDisplay()
        {
            return this.GetDebugName()
                       .AndNamed(nameof(IsFrozen), IsFrozen);
        }
    }
}
