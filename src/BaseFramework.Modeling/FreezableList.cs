/*
 * Wraps a List so that, once frozen, it can no longer be changed. Null elements are rejected
 * throughout. Indexes outside [0, Count) raise ParameterException instead of the list's own
 * exception. The indexer setter, Add and Remove throw ObjectFrozenException after Freeze, while
 * reads keep working.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace BaseFramework.Modeling
{
    /// <summary>
    ///  凍結可能リストを表します。
    /// </summary>
    /// <typeparam name="TElement">要素の型名</typeparam>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class FreezableList<TElement> : Freezable, IReadOnlyList<TElement>
        where TElement : class
    {
        /// <summary>
        /// Owned by this instance. Only members that check IsFrozen first ever write to it.
        /// </summary>
        private readonly List<TElement> m_Elements;

        /// <summary>
        ///  要素数を取得する。
        /// </summary>
        public int Count
        {
            get { return m_Elements.Count; }
        }

        /// <summary>
        ///  インデックスに対応する要素を取得する。
        /// </summary>
        /// <param name="index">インデックス (要素数未満の正整数値のみ可)</param>
        /// <returns>要素</returns>
        public TElement this[int index]
        {
            get
            {
                // Valid indexes run from 0 to Count − 1. With Count 3, index 3 and index −1 are
                // both rejected.
                if (index < 0 || m_Elements.Count <= index)
                {
                    throw new ParameterException(nameof(index), index);
                }
                else
                {
                    return m_Elements[index];
                }
            }
            set
            {
                // The setter can only replace an existing slot and never appends; Add is the only
                // way to grow the list. Checks run in the order index, value, frozen.
                if (index < 0 || m_Elements.Count <= index)
                {
                    throw new ParameterException(nameof(index), index);
                }
                else if (value is null)
                {
                    throw new PropertyAssignmentException(value, "Item");
                }
                else if (IsFrozen)
                {
                    throw new ObjectFrozenException();
                }
                else
                {
                    m_Elements[index] = value;
                }
            }
        }

        /// <inheritdoc/>
        public FreezableList()
        {
            m_Elements = new List<TElement>();
        }

        /// <inheritdoc/>
        /// <param name="capacity">キャパシティー</param>
        /// <exception cref="ParameterException">指定された数が条件に当て嵌まらない場合</exception>
        public FreezableList(int capacity)
        {
            if (capacity < 0)
            {
                throw new ParameterException(nameof(capacity), capacity);
            }
            
            m_Elements = new List<TElement>(capacity);
        }
        /// <inheritdoc/>
        public FreezableList(IEnumerable<TElement> elements)
        {
            // The source is enumerated twice: once to look for nulls and once to copy it. Any null
            // element rejects the whole source.
            if (elements is null || elements.Any(o => o is null))
            {
                throw new ParameterException(nameof(elements), elements);
            }
            
            // Copies the elements, so later changes to the source do not reach this instance.
            m_Elements = new List<TElement>(elements);
        }

        /// <inheritdoc/>
        public IEnumerator<TElement> GetEnumerator()
        {
            return m_Elements.GetEnumerator();
        }

        /// <inheritdoc/>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)m_Elements).GetEnumerator();
        }

        /// <inheritdoc/>
        public bool Contains(TElement element)
        {
            // A null argument throws rather than returning false.
            if (element is null)
            {
                throw new ParameterException(nameof(element), element);
            }
            
            // Matching uses the element type's default equality.
            return m_Elements.Contains(element);
        }

        /// <summary>
        ///  要素を追加する。
        /// </summary>
        /// <param name="element">要素</param>
        /// <exception cref="ParameterException">指定された引数が条件に当て嵌まらない場合</exception>
        /// <exception cref="ObjectFrozenException">凍結中の場合</exception>
        public void Add(TElement element)
        {
            if (element is null)
            {
                throw new ParameterException(nameof(element), element);
            }
            else if (IsFrozen)
            {
                throw new ObjectFrozenException();
            }

            // Appends at the end, so the new element's index equals the old Count.
            m_Elements.Add(element);
        }

        /// <summary>
        ///  要素を削除する。
        /// </summary>
        /// <param name="element">要素</param>
        /// <returns>実行結果</returns>
        /// <exception cref="ParameterException">指定されたキーが不正な場合</exception>
        /// <exception cref="ObjectFrozenException">凍結中の場合</exception>
        public bool Remove(TElement element)
        {
            if (element is null)
            {
                throw new ParameterException(nameof(element), element);
            }
            else if (IsFrozen)
            {
                throw new ObjectFrozenException();
            }

            // Removes only the first equal occurrence. Returns false when no element matches.
            return m_Elements.Remove(element);
        }
        
        /// <summary>
        ///  文字列に変換する。
        /// </summary>
        /// <returns>文字列</returns>
        private string GetDebuggerDisplay()
        {
            return this.GetDebugName()
                       .And(string.Format("has {0} element(s)", m_Elements.Count));
        }
    }
}
