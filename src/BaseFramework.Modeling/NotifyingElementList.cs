/*
 * Read-only, fixed-size list of NotifyingElement values that carries the data of a change event.
 * The constructor copies the given array, so later changes to the caller's array are not seen. The
 * indexer rejects positions outside [0, Count) with ParameterException. Contains searches by
 * element alone and ignores the index.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace BaseFramework.Modeling
{
    /// <summary>
    ///  通知要素リストを表します。
    /// </summary>
    /// <typeparam name="TIndex">インデックスの型名</typeparam>
    /// <typeparam name="TElement">要素の型名</typeparam>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class NotifyingElementList<TIndex, TElement> : IReadOnlyList<NotifyingElement<TIndex, TElement>>
    {
        /// <summary>
        /// Private copy of the elements. It is never written after construction.
        /// </summary>
        private readonly NotifyingElement<TIndex, TElement>[] m_Elements;

        /// <summary>
        ///  要素数を取得する。
        /// </summary>
        public int Count
        {
            get { return m_Elements.Length; }
        }

        /// <inheritdoc/>
        /// <exception cref="ParameterException">指定された引数が条件に当て嵌まらない場合</exception>
        public NotifyingElement<TIndex, TElement> this[int index]
        {
            get
            {
                // With Count 2, index 2 and index −1 are both rejected.
                if (index < 0 || m_Elements.Length <= index)
                {
                    throw new ParameterException(nameof(index), index);
                }
                else
                {
                    return m_Elements[index];
                }
            }
        }

        /// <inheritdoc/>
        public NotifyingElementList(params NotifyingElement<TIndex, TElement>[] elements)
        {
            if (elements is null)
            {
                throw new ParameterException(nameof(elements), elements);
            }
            
            // Copies into a new array, so the caller's array can change later without affecting
            // this list. Passing no arguments to params gives an empty list.
            m_Elements = new NotifyingElement<TIndex, TElement>[elements.Length];
            elements.CopyTo(m_Elements, 0);
        }

        /// <inheritdoc/>
        public IEnumerator<NotifyingElement<TIndex, TElement>> GetEnumerator()
        {
            // The generic enumerator yields the structs one by one from the private copy.
            foreach (var element in m_Elements)
            {
                yield return element;
            }
        }

        /// <inheritdoc/>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator comes straight from the array and yields boxed elements.
            return m_Elements.GetEnumerator();
        }

        /// <inheritdoc/>
        public bool Contains(TElement element)
        {
            var result = false;
            foreach (var value in m_Elements)
            {
                // Compares only the Element part with static object.Equals, so a null argument
                // matches an entry whose element is null. The loop stops at the first match.
                if (Equals(value.Element, element))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        ///  デバッガ表示文字列を取得する。
        /// </summary>
        /// <returns>文字列</returns>
        private string GetDebuggerDisplay()
        {
            return this.GetDebugName()
                       .And(string.Format("has {0} element(s)", m_Elements.Length));
        }
    }
}
