/*
 * Wraps a Dictionary so that, once frozen, it can no longer be changed. Null keys and null
 * elements are rejected throughout. The indexer setter, Set and Remove throw ObjectFrozenException
 * after Freeze, while lookups and enumeration keep working. The class constraint on TElement is
 * what gives the element null checks their meaning.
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
    ///  凍結可能辞書を表します。
    /// </summary>
    /// <typeparam name="TKey">キーの型名</typeparam>
    /// <typeparam name="TElement">要素の型名</typeparam>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class FreezableDictionary<TKey, TElement> : Freezable, IReadOnlyDictionary<TKey, TElement>
        where TElement : class
    {
        /// <summary>
        /// Owned by this instance. Only members that check IsFrozen first ever write to it.
        /// </summary>
        private readonly Dictionary<TKey, TElement> m_Elements;

        /// <summary>
        ///  要素数を取得する。
        /// </summary>
        public int Count
        {
            get { return m_Elements.Count; }
        }

        /// <inheritdoc/>
        public IEnumerable<TKey> Keys
        {
            // Returns the inner dictionary's own key collection, not a copy, so it reflects later
            // changes made before freezing.
            get { return m_Elements.Keys; }
        }

        /// <summary>
        ///  要素の値リストを取得する。
        /// </summary>
        public IEnumerable<TElement> Values
        {
            get { return m_Elements.Values; }
        }

        /// <summary>
        ///  キーに対応する要素を取得する。
        /// </summary>
        /// <param name="key">キー</param>
        /// <returns>要素</returns>
        public TElement this[TKey key]
        {
            get
            {
                if (key is null)
                {
                    throw new ParameterException(nameof(key), key);
                }
                else
                {
                    // A key that is not present lets Dictionary throw its KeyNotFoundException.
                    // TryGetValue is the non-throwing lookup.
                    return m_Elements[key];
                }
            }
            set
            {
                // Checks run in the order key, value, frozen. A null argument is therefore
                // reported as such even on a frozen instance.
                if (key is null)
                {
                    throw new ParameterException(nameof(key), key);
                }
                else if (value is null)
                {
                    // "Item" is the name the indexer has as a property.
                    throw new PropertyAssignmentException(value, "Item");
                }
                else if (IsFrozen)
                {
                    throw new ObjectFrozenException();
                }
                else
                {
                    // Adds the key if it is new and overwrites it otherwise.
                    m_Elements[key] = value;
                }
            }
        }

        /// <inheritdoc/>
        public FreezableDictionary()
        {
            m_Elements = new Dictionary<TKey, TElement>();
        }

        /// <inheritdoc/>
        /// <param name="capacity">キャパシティー</param>
        /// <exception cref="ParameterException">指定された数が条件に当て嵌まらない場合</exception>
        public FreezableDictionary(int capacity)
        {
            // A negative capacity is rejected here with ParameterException, before Dictionary sees
            // it.
            if (capacity < 0)
            {
                throw new ParameterException(nameof(capacity), capacity);
            }
            
            m_Elements = new Dictionary<TKey, TElement>(capacity);
        }
        /// <inheritdoc/>
        public FreezableDictionary(IDictionary<TKey, TElement> elements)
        {
            // Every value is scanned for null before anything is copied. One null value rejects
            // the whole source.
            if (elements is null || elements.Values.Any(o => o is null))
            {
                throw new ParameterException(nameof(elements), elements);
            }
            
            // Copies the pairs, so later changes to the source dictionary do not reach this
            // instance.
            m_Elements = new Dictionary<TKey, TElement>(elements);
        }

        /// <inheritdoc/>
        public IEnumerator<KeyValuePair<TKey, TElement>> GetEnumerator()
        {
            return m_Elements.GetEnumerator();
        }

        /// <inheritdoc/>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)m_Elements).GetEnumerator();
        }

        /// <inheritdoc/>
        /// <param name="key">キー</param>
        /// <returns>実行結果</returns>
        /// <exception cref="ParameterException">指定されたキーが不正な場合</exception>
        public bool ContainsKey(TKey key)
        {
            if (key is null)
            {
                throw new ParameterException(nameof(key), key);
            }
            
            return m_Elements.ContainsKey(key);
        }

        /// <inheritdoc/>
        public bool TryGetValue(TKey key, out TElement element)
        {
            if (key is null)
            {
                throw new ParameterException(nameof(key), key);
            }

            // A null key throws instead of returning false. A missing key returns false and sets
            // element to null.
            return m_Elements.TryGetValue(key, out element);
        }

        /// <inheritdoc/>
        /// <param name="key">キー</param>
        /// <exception cref="ParameterException">指定された引数が条件に当て嵌まらない場合</exception>
        /// <exception cref="ObjectFrozenException">凍結中の場合</exception>
        public void Set(TKey key, TElement element)
        {
            // Does the same as the indexer setter, but a null element is reported with
            // ParameterException rather than PropertyAssignmentException.
            if (key is null)
            {
                throw new ParameterException(nameof(key), key);
            }
            else if (element is null)
            {
                throw new ParameterException(nameof(element), element);
            }
            else if (IsFrozen)
            {
                throw new ObjectFrozenException();
            }

            m_Elements[key] = element;
        }

        /// <inheritdoc/>
        /// <param name="key">キー</param>
        /// <returns>実行結果</returns>
        /// <exception cref="ParameterException">指定されたキーが不正な場合</exception>
        /// <exception cref="ObjectFrozenException">凍結中の場合</exception>
        public bool Remove(TKey key)
        {
            // The frozen check does not depend on the key being present. Removing an absent key
            // from a frozen instance still throws.
            if (key is null)
            {
                throw new ParameterException(nameof(key), key);
            }
            else if (IsFrozen)
            {
                throw new ObjectFrozenException();
            }

            // Returns false when the key was not present.
            return m_Elements.Remove(key);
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
