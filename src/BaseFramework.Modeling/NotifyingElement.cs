/*
 * Immutable value pairing an index (a key or position) with an element, as carried in change event
 * args. Equality requires both parts to match, and the hash code combines both. ToString shows
 * only the element, and an explicit cast extracts the element. A default instance holds the
 * default index and element.
 */
using System;
using System.Diagnostics;

using BaseFramework.Diagnostics;

namespace BaseFramework.Modeling
{
    /// <summary>
    ///  通知要素を表します。
    /// </summary>
    /// <typeparam name="TIndex">インデックスの型名</typeparam>
    /// <typeparam name="TElement">要素の型名</typeparam>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public readonly struct NotifyingElement<TIndex, TElement> : IEquatable<NotifyingElement<TIndex, TElement>>
    {
        private readonly TIndex   m_Index;
        private readonly TElement m_Element;

        /// <summary>
        ///  インデックスを取得する。
        /// </summary>
        public TIndex Index
        {
            get { return m_Index; }
        }

        /// <summary>
        ///  要素を取得する。
        /// </summary>
        public TElement Element
        {
            get { return m_Element; }
        }

        /// <inheritdoc/>
        /// <param name="index">インデックス</param>
        /// <param name="element">要素</param>
        public NotifyingElement(TIndex index, TElement element)
        {
            m_Index   = index;
            m_Element = element;
        }

        /// <inheritdoc/>
        public override bool Equals(object instance)
        {
            // Only a boxed NotifyingElement with the same type arguments can compare equal. Any
            // other object, including null, gives false.
            return instance is NotifyingElement<TIndex, TElement> element
                && Equals(element);
        }

        /// <inheritdoc/>
        public bool Equals(NotifyingElement<TIndex, TElement> instance)
        {
            // Static object.Equals treats two nulls as equal and one null as unequal, so null
            // elements compare without throwing. Value-type parts are boxed for the call.
            return Equals(m_Index, instance.m_Index)
                && Equals(m_Element, instance.m_Element);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Both parts feed the hash, matching Equals, which compares both.
            return Hashing.Calc(m_Index, m_Element);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            // A null element yields an empty string instead of throwing.
            return m_Element?.ToString() ?? string.Empty;
        }

        /// <summary>
        ///  デバッガ表示文字列を取得する。
        /// </summary>
        /// <returns>文字列</returns>
        private string GetDebuggerDisplay()
        {
            return this.GetDebugName()
                       .AndNamed(nameof(Index), m_Index)
                       .AndNamed(nameof(Element), m_Element);
        }

        /// <summary>
        ///  同値性について評価する。
        /// </summary>
        /// <param name="origin">評価基準</param>
        /// <param name="target">評価対象</param>
        /// <returns>実行結果</returns>
        public static bool operator ==(NotifyingElement<TIndex, TElement> origin, NotifyingElement<TIndex, TElement> target)
        {
            // Works as value equality through Equals, not reference identity.
            return origin.Equals(target);
        }
        /// <summary>
        ///  不同値性について評価する。
        /// </summary>
        /// <param name="origin">評価基準</param>
        /// <param name="target">評価対象</param>
        /// <returns>実行結果</returns>
        public static bool operator !=(NotifyingElement<TIndex, TElement> origin, NotifyingElement<TIndex, TElement> target)
        {
            return !origin.Equals(target);
        }
        /// <summary>
        ///  キャストした値を取得する。
        /// </summary>
        /// <param name="instance">インスタンス</param>
        public static explicit operator TElement(NotifyingElement<TIndex, TElement> instance)
        {
            // Drops the index and returns the element alone.
            return instance.m_Element;
        }
    }
}
