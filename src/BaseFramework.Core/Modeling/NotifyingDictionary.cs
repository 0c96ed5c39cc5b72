using System;
using System.Collections;
using System.Collections.Generic;

using BaseFramework.Core.Exceptions;
using BaseFramework.Modeling;

namespace BaseFramework.Core.Modeling {
    /// <summary>
    /// Represents a collection of key/value pairs that are organized based on the hash code of the key.
    /// This class passes notifications to its clients when changes made.
    /// </summary>
    /// <typeparam name="TKey">The type of keys in the <see cref="NotifyingDictionary{TKey, TElement}" />.</typeparam>
    /// <typeparam name="TElement">The type of elements in the <see cref="NotifyingDictionary{TKey, TElement}" />.</typeparam>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class NotifyingDictionary<TKey, TElement> : INotifyingCollection<TKey, TElement>, IReadOnlyDictionary<TKey, TElement> {
        /// <summary>
        /// All reads and writes go through this inner dictionary, and every mutating member raises
        /// Changed only after the change to it has succeeded.
        /// </summary>
        private readonly Dictionary<TKey, TElement> m_Elements;

        /// <summary>
        /// Occurs when the content of dictionary is changed.
        /// </summary>
        public event NotifyingCollectionChangedEventHandler<TKey, TElement> Changed;

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyingDictionary{TKey, TElement}" /> class that is empty.
        /// </summary>
        public NotifyingDictionary() {
            m_Elements = new Dictionary<TKey, TElement>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyingDictionary{TKey, TElement}" /> class that is empty.
        /// </summary>
        /// <param name="capacity">The initial number of elements that the <see cref="NotifyingDictionary{TKey, TElement}" />
        /// can contain.</param>
        /// <exception cref="ParameterException"><paramref name="capacity" /> is less than 0.</exception>
        public NotifyingDictionary(int capacity) {
            // A negative capacity is turned into a ParameterException here, so callers never see
            // the framework's own exception for it.
            if (capacity < 0) {
                throw new ParameterException(nameof(capacity), capacity);
            }
            m_Elements = new Dictionary<TKey, TElement>(capacity);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyingDictionary{TKey, TElement}" /> class that is empty
        /// and uses the specified equality comparer for the keys.
        /// </summary>
        /// <param name="comparer">The equality comparer to use when comparing keys.</param>
        /// <exception cref="ParameterException"><paramref name="comparer" /> is <see langword="null" />.</exception>
        public NotifyingDictionary(IEqualityComparer<TKey> comparer) {
            // The null check runs first so that no inner dictionary is ever built without a
            // comparer.
            if (comparer == null) {
                throw new ParameterException(nameof(comparer), comparer);
            }
            m_Elements = new Dictionary<TKey, TElement>(comparer);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyingDictionary{TKey, TElement}" /> class that contains
        /// elements copied from the specified <see cref="IDictionary{TKey, TValue}" />.
        /// </summary>
        /// <param name="elements">The <see cref="IDictionary{TKey, TValue}" /> whose elements are copied to
        /// the new <see cref="NotifyingDictionary{TKey, TElement}" />.</param>
        /// <exception cref="ParameterException"><paramref name="elements" /> is <see langword="null" />.</exception>
        public NotifyingDictionary(IDictionary<TKey, TElement> elements) {
            if (elements == null) {
                throw new ParameterException(nameof(elements), elements);
            }
            // The source is copied, so later changes to it are not reflected here, and the copy
            // itself raises no Changed event.
            m_Elements = new Dictionary<TKey, TElement>(elements);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyingDictionary{TKey, TElement}" /> class that is empty
        /// and uses the specified equality comparer for the keys.
        /// </summary>
        /// <param name="capacity">The initial number of elements that the <see cref="NotifyingDictionary{TKey, TElement}" />
        /// can contain.</param>
        /// <param name="comparer">The equality comparer to use when comparing keys.</param>
        /// <exception cref="ParameterException"><paramref name="capacity" /> is less than 0.</exception>
        /// <exception cref="ParameterException"><paramref name="comparer" /> is <see langword="null" />.</exception>
        public NotifyingDictionary(int capacity, IEqualityComparer<TKey> comparer) {
            // Capacity is checked before comparer, so when both are bad the exception names
            // capacity.
            if (capacity < 0) {
                throw new ParameterException(nameof(capacity), capacity);
            }
            if (comparer == null) {
                throw new ParameterException(nameof(comparer), comparer);
            }
            m_Elements = new Dictionary<TKey, TElement>(capacity, comparer);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyingDictionary{TKey, TElement}" /> class that contains
        /// elements copied from the specified <see cref="IDictionary{TKey, TElement}" />
        /// and uses the specified equality comparer for the keys.
        /// </summary>
        /// <param name="elements">The <see cref="IDictionary{TKey, TValue}" /> whose elements are copied to
        /// the new <see cref="NotifyingDictionary{TKey, TElement}" />.</param>
        /// <param name="comparer">The equality comparer to use when comparing keys.</param>
        /// <exception cref="ParameterException"><paramref name="elements" /> is <see langword="null" />.</exception>
        /// <exception cref="ParameterException"><paramref name="comparer" /> is <see langword="null" />.</exception>
        public NotifyingDictionary(IDictionary<TKey, TElement> elements, IEqualityComparer<TKey> comparer) {
            // Elements is checked before comparer, so when both are bad the exception names
            // elements.
            if (elements == null) {
                throw new ParameterException(nameof(elements), elements);
            }
            if (comparer == null) {
                throw new ParameterException(nameof(comparer), comparer);
            }
            m_Elements = new Dictionary<TKey, TElement>(elements, comparer);
        }

        /// <summary>
        /// Gets a value indicating the number of key/value pairs contained in the <see cref="NotifyingDictionary{TKey, TElement}" />.
        /// </summary>
        public int Count => m_Elements.Count;

        /// <summary>
        /// Gets or sets the element associated with the specified key in the <see cref="NotifyingDictionary{TKey, TElement}" />.
        /// </summary>
        /// <param name="key">The key of the element to get or set.</param>
        public TElement this[TKey key] {
            get {
                // Null keys are rejected with a ParameterException before the inner dictionary is
                // reached.
                if (key == null) {
                    throw new ParameterException(nameof(key), key);
                }
                return m_Elements[key];
            }
            set {
                if (key == null) {
                    throw new ParameterException(nameof(key), key);
                }
                // The event arguments are built before the write, because after it the old element
                // can no longer be read.
                NotifyingCollectionChangedEventArgs<TKey, TElement> e;
                // An existing key gives Replace with the old and new pair; a missing key gives Add
                // with only the new pair.
                if (m_Elements.TryGetValue(key, out TElement element)) {
                    e = new NotifyingCollectionChangedEventArgs<TKey, TElement>(
                        NotifyingCollectionChangeType.Replace,
                        new NotifyingElement<TKey, TElement>(key, element),
                        new NotifyingElement<TKey, TElement>(key, value));
                } else {
                    e = new NotifyingCollectionChangedEventArgs<TKey, TElement>(
                        NotifyingCollectionChangeType.Add,
                        new NotifyingElement<TKey, TElement>(key, value));
                }
                // The event is raised only after the write, so handlers already see the new value.
                m_Elements[key] = value;
                OnChanged(e);
            }
        }

        /// <summary>
        /// Gets a <see cref="IEnumerable{T}" /> for the <see cref="IDictionary{TKey, TElement}.Keys" />.
        /// </summary>
        public IEnumerable<TKey> Keys => m_Elements.Keys;

        /// <summary>
        /// Gets a <see cref="IEnumerable{T}" /> for the <see cref="IDictionary{TKey, TElement}.Values" />.
        /// </summary>
        public IEnumerable<TElement> Values => m_Elements.Values;

        /// <inheritdoc />
        public IEnumerator<KeyValuePair<TKey, TElement>> GetEnumerator() {
            // This yields key/value pairs; the IEnumerable<TElement> form below yields only the
            // values.
            return m_Elements.GetEnumerator();
        }

        /// <inheritdoc />
        IEnumerator<TElement> IEnumerable<TElement>.GetEnumerator() {
            // The values come out in the inner dictionary's enumeration order, the same order as
            // the pairs.
            foreach (KeyValuePair<TKey, TElement> item in m_Elements) {
                yield return item.Value;
            }
            yield break;
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator() {
            return m_Elements.GetEnumerator();
        }

        /// <summary>
        /// Determines whether the <see cref="NotifyingDictionary{TKey, TElement}" /> contains the specified key.
        /// </summary>
        /// <param name="key">The key to locate in the <see cref="NotifyingDictionary{TKey, TElement}" /></param>
        /// <returns><see langword="true" /> if the <see cref="NotifyingDictionary{TKey, TElement}" /> contains
        /// an element with the specified key; otherwise, <see langword="false" />.</returns>
        public bool ContainsKey(TKey key) {
            if (key == null) {
                throw new ParameterException(nameof(key), key);
            }
            // For a missing key this returns false and raises no event.
            return m_Elements.ContainsKey(key);
        }

        /// <summary>
        /// Determines whether the <see cref="NotifyingDictionary{TKey, TElement}" /> contains the specific element.
        /// </summary>
        /// <param name="element">The element to locate in the <see cref="NotifyingDictionary{TKey, TElement}" /></param>
        /// <returns><see langword="true" /> if the <see cref="NotifyingDictionary{TKey, TElement}" /> contains
        /// the specified element; otherwise, <see langword="false" />.</returns>
        public bool ContainsValue(TElement element) {
            // No null check is done, because a null element is a valid value to search for.
            return m_Elements.ContainsValue(element);
        }

        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key of the value to get.</param>
        /// <param name="value">When this method returns, contains the value associated with the specified key,
        /// if the key is found; otherwise, the default value for the type of the value parameter.
        /// This parameter is passed uninitialized.</param>
        /// <returns><see langword="true" /> if the <see cref="NotifyingDictionary{TKey, TElement}" /> contains
        /// an element with the specified key; otherwise,<see langword="false" />.</returns>
        public bool TryGetValue(TKey key, out TElement value) {
            if (key == null) {
                throw new ParameterException(nameof(key), key);
            }
            // For a missing key this returns false and leaves value at its default, like
            // Dictionary.
            return m_Elements.TryGetValue(key, out value);
        }

        /// <summary>
        /// Adds the specified key and value to the <see cref="NotifyingDictionary{TKey, TElement}" />.
        /// </summary>
        /// <param name="key">The key of the element to add.</param>
        /// <param name="element">The value of the element to add.</param>
        public void Add(TKey key, TElement element) {
            if (key == null) {
                throw new ParameterException(nameof(key), key);
            }
            // The arguments are built first, but the event is raised only if Add does not throw. A
            // duplicate key throws before any notification.
            NotifyingCollectionChangedEventArgs<TKey, TElement> e = new NotifyingCollectionChangedEventArgs<TKey, TElement>(
                NotifyingCollectionChangeType.Add,
                new NotifyingElement<TKey, TElement>(key, element));
            m_Elements.Add(key, element);
            OnChanged(e);
        }

        /// <summary>
        /// Removes the value with the specified key from the <see cref="NotifyingDictionary{TKey, TElement}" />.
        /// </summary>
        /// <param name="key">The key of the element to remove.</param>
        /// <returns><see langword="true" /> if the key was found and the element was successfully removed;
        /// otherwise, <see langword="false" />.</returns>
        public bool Remove(TKey key) {
            if (key == null) {
                throw new ParameterException(nameof(key), key);
            }
            NotifyingCollectionChangedEventArgs<TKey, TElement> e;
            bool result;
            // A lookup is needed first so the Remove event can carry the element being removed.
            if (m_Elements.TryGetValue(key, out TElement element)) {
                e = new NotifyingCollectionChangedEventArgs<TKey, TElement>(
                    NotifyingCollectionChangeType.Remove,
                    new NotifyingElement<TKey, TElement>(key, element));
                result = m_Elements.Remove(key);
                // Changed is raised only when the inner Remove reports success. A missing key
                // returns false and raises nothing.
                if (result) {
                    OnChanged(e);
                }
            } else {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Removes all elements from the <see cref="NotifyingDictionary{TKey, TElement}" />.
        /// </summary>
        public void Clear() {
            // An empty dictionary raises no Reset event at all.
            if (0 < m_Elements.Count) {
                NotifyingCollectionChangedEventArgs<TKey, TElement> e;
                // Every pair is copied before Clear, so the Reset event still lists what was
                // removed. For example, three entries give an array of three.
                NotifyingElement<TKey, TElement>[] oldElements = new NotifyingElement<TKey, TElement>[m_Elements.Count];
                int index = 0;
                foreach (KeyValuePair<TKey, TElement> item in m_Elements) {
                    oldElements[index++] = new NotifyingElement<TKey, TElement>(item.Key, item.Value);
                }
                e = new NotifyingCollectionChangedEventArgs<TKey, TElement>(NotifyingCollectionChangeType.Reset, oldElements);
                // Clear happens before notification, so handlers see an empty dictionary.
                m_Elements.Clear();
                OnChanged(e);
            }
        }

        /// <summary>
        /// Raises the <see cref="Changed" /> event.
        /// </summary>
        /// <param name="args"><see cref="NotifyingCollectionChangedEventArgs{TIndex, TElement}" /> that contains the event data.</param>
        protected virtual void OnChanged(NotifyingCollectionChangedEventArgs<TKey, TElement> args) {
            // Overrides must pass arguments; a null argument is rejected before any handler runs.
            if (args == null) {
                throw new ParameterException(nameof(args), args);
            }
            // The null-conditional call means nothing happens when there are no subscribers.
            Changed?.Invoke(this, args);
        }

        private string GetDebuggerDisplay() {
            return string.Format("{0}: has {1} element(s)", nameof(NotifyingDictionary<TKey, TElement>), m_Elements.Count);
        }
    }
}
