/*
 * Dictionary that raises Changed after each mutation, describing it with
 * NotifyingCollectionChangedEventArgs indexed by key. The indexer setter raises Replace or Add,
 * and Add raises Add. Remove raises Remove only when a key was actually removed. Clear raises one
 * Reset holding every former pair, and nothing when already empty. Args are always built before
 * the mutation, so they capture the old values. The event is raised after it, so handlers see the
 * updated dictionary. Keys are checked for null, but elements are not, so null values are allowed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace BaseFramework.Modeling
{
    /// <summary>
    ///  通知辞書を表します。
    /// </summary>
    /// <typeparam name="TKey">キーの型名</typeparam>
    /// <typeparam name="TElement">要素の型名</typeparam>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class NotifyingDictionary<TKey, TElement> : INotifyingCollection<TKey, TElement>, IReadOnlyDictionary<TKey, TElement>
    {
        /// <summary>
        /// Owned by this instance. Every mutating member writes through it and then calls
        /// OnChanged.
        /// </summary>
        private readonly Dictionary<TKey, TElement> m_Elements;

        /// <summary>
        ///  コレクション変更イベントを取得または設定する。
        /// </summary>
        public event NotifyingCollectionChangedEventHandler<TKey, TElement> Changed; // protected 化不可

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
            // Returns the inner dictionary's live key collection, not a copy.
            get { return m_Elements.Keys; }
        }

        /// <inheritdoc/>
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
                    return m_Elements[key];
                }
            }
            set
            {
                if (key is null)
                {
                    throw new ParameterException(nameof(key), key);
                }

                // Looks up the key before writing, to choose between Add and Replace and to
                // capture the old value. If "a" holds x and is set to y, the args are Replace with
                // old (a, x) and new (a, y). Assigning the same value again still raises Replace.
                var args = m_Elements.TryGetValue(key, out var oldElement)
                         ? new NotifyingCollectionChangedEventArgs<TKey, TElement>(NotifyingCollectionChangeType.Replace, new NotifyingElement<TKey, TElement>(key, oldElement), new NotifyingElement<TKey, TElement>(key, value))
                         : new NotifyingCollectionChangedEventArgs<TKey, TElement>(NotifyingCollectionChangeType.Add    , new NotifyingElement<TKey, TElement>(key, value));
                // The write comes before the event, so handlers reading the dictionary see the new
                // value.
                m_Elements[key] = value;
                OnChanged(args);
            }
        }

        /// <inheritdoc/>
        public NotifyingDictionary()
        {
            m_Elements = new Dictionary<TKey, TElement>();
        }

        /// <inheritdoc/>
        /// <param name="capacity">キャパシティー</param>
        /// <exception cref="ParameterException">指定された引数が条件に当て嵌まらない場合</exception>
        public NotifyingDictionary(int capacity)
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
        /// <param name="comparer">キーの比較</param>
        /// <exception cref="ParameterException">指定された引数が条件に当て嵌まらない場合</exception>
        public NotifyingDictionary(IEqualityComparer<TKey> comparer)
        {
            if (comparer is null)
            {
                throw new ParameterException(nameof(comparer), comparer);
            }
            
            m_Elements = new Dictionary<TKey, TElement>(comparer);
        }
        /// <inheritdoc/>
        /// <param name="elements">要素群</param>
        /// <exception cref="ParameterException">指定された引数が条件に当て嵌まらない場合</exception>
        public NotifyingDictionary(IDictionary<TKey, TElement> elements)
        {
            if (elements is null)
            {
                throw new ParameterException(nameof(elements), elements);
            }
            
            // Copies the pairs, so later changes to the source do not reach this dictionary. No
            // Changed event is raised for this initial content.
            m_Elements = new Dictionary<TKey, TElement>(elements);
        }
        /// <inheritdoc/>
        /// <param name="capacity">キャパシティー</param>
        /// <param name="comparer">キーの比較</param>
        /// <exception cref="ParameterException">指定された引数が条件に当て嵌まらない場合</exception>
        public NotifyingDictionary(int capacity, IEqualityComparer<TKey> comparer)
        {
            if (capacity < 0)
            {
                throw new ParameterException(nameof(capacity), capacity);
            }
            if (comparer is null)
            {
                throw new ParameterException(nameof(comparer), comparer);
            }
            
            m_Elements = new Dictionary<TKey, TElement>(capacity, comparer);
        }
        /// <inheritdoc/>
        /// <param name="elements">要素群</param>
        /// <param name="comparer">キーの比較</param>
        /// <exception cref="ParameterException">指定された引数が条件に当て嵌まらない場合</exception>
        public NotifyingDictionary(IDictionary<TKey, TElement> elements, IEqualityComparer<TKey> comparer)
        {
            if (elements is null)
            {
                throw new ParameterException(nameof(elements), elements);
            }
            if (comparer is null)
            {
                throw new ParameterException(nameof(comparer), comparer);
            }

            // If two source keys are equal under the given comparer, the Dictionary constructor
            // throws.
            m_Elements = new Dictionary<TKey, TElement>(elements, comparer);
        }

        /// <inheritdoc/>
        public IEnumerator<KeyValuePair<TKey, TElement>> GetEnumerator()
        {
            return m_Elements.GetEnumerator();
        }

        /// <inheritdoc/>
        IEnumerator<TElement> IEnumerable<TElement>.GetEnumerator()
        {
            // Enumerating through IEnumerable<TElement> yields only the values, in the
            // dictionary's own order. The public GetEnumerator yields key/value pairs.
            foreach (var element in m_Elements)
            {
                yield return element.Value;
            }
        }

        /// <inheritdoc/>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Non-generic enumeration yields boxed KeyValuePair items, not bare values.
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
        public bool ContainsValue(TElement element)
        {
            // There is no null check here, since null values may be stored and searched for.
            return m_Elements.ContainsValue(element);
        }

        /// <inheritdoc/>
        /// <param name="key">キー</param>
        /// <param name="value">要素</param>
        /// <returns>実行結果</returns>
        /// <exception cref="ParameterException">指定された引数が条件に当て嵌まらない場合</exception>
        public bool TryGetValue(TKey key, out TElement value)
        {
            if (key is null)
            {
                throw new ParameterException(nameof(key), key);
            }

            return m_Elements.TryGetValue(key, out value);
        }

        /// <inheritdoc/>
        /// <param name="key">キー</param>
        /// <param name="element">要素</param>
        /// <exception cref="ParameterException">指定された引数が条件に当て嵌まらない場合</exception>
        public void Add(TKey key, TElement element)
        {
            if (key is null)
            {
                throw new ParameterException(nameof(key), key);
            }

            // The args are built first. If the key already exists, Dictionary.Add throws and no
            // event is raised.
            var args = new NotifyingCollectionChangedEventArgs<TKey, TElement>(NotifyingCollectionChangeType.Add, new NotifyingElement<TKey, TElement>(key, element));
            m_Elements.Add(key, element);
            OnChanged(args);
        }

        /// <inheritdoc/>
        /// <param name="key">キー</param>
        /// <returns>実行結果</returns>
        /// <exception cref="ParameterException">指定されたキーが不正な場合</exception>
        public bool Remove(TKey key)
        {
            if (key is null)
            {
                throw new ParameterException(nameof(key), key);
            }

            bool result;
            // The stored element is fetched first so the Remove args can carry the removed pair.
            // An absent key returns false and raises nothing.
            if (m_Elements.TryGetValue(key, out var element))
            {
                var args = new NotifyingCollectionChangedEventArgs<TKey, TElement>(NotifyingCollectionChangeType.Remove, new NotifyingElement<TKey, TElement>(key, element));
                result = m_Elements.Remove(key);
                // The event is raised only when the inner Remove reports that it removed the key.
                if (result)
                {
                    OnChanged(args);
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <inheritdoc/>
        public void Clear()
        {
            // Clearing an empty dictionary raises no event.
            if (m_Elements.Count != 0)
            {
                // Snapshots every pair before clearing. With two entries, the Reset args hold both
                // pairs in OldElements and none in NewElements.
                var elements = new NotifyingElement<TKey, TElement>[m_Elements.Count];
                var index    = 0;
                foreach (var element in m_Elements)
                {
                    elements[index++] = new NotifyingElement<TKey, TElement>(element.Key, element.Value);
                }
                var args = new NotifyingCollectionChangedEventArgs<TKey, TElement>(NotifyingCollectionChangeType.Reset, elements);
                // Clears after the snapshot and before the event, so handlers see an empty
                // dictionary.
                m_Elements.Clear();
                OnChanged(args);
            }
        }

        /// <summary>
        ///  通知コレクション変更イベントを発生させる。
        /// </summary>
        /// <param name="args">発生引数</param>
        /// <exception cref="ParameterException">指定された引数が条件に当て嵌まらない場合</exception>
        protected virtual void OnChanged(NotifyingCollectionChangedEventArgs<TKey, TElement> args)
        {
            // Virtual so a derived class can act on each change. An override that does not call
            // the base stops Changed from being raised.
            if (args is null)
            {
                throw new ParameterException(nameof(args), args);
            }

            Changed?.Invoke(this, args);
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
