using System.Collections;
using System.Collections.Generic;
using System.Linq;

using BaseFramework.Core.Exceptions;
using BaseFramework.Modeling;

namespace BaseFramework.Core.Modeling {
    /// <summary>
    /// Represents a collection of key/value pairs that are organized based on the hash code of the key.
    /// This class can freeze the content.
    /// </summary>
    /// <typeparam name="TKey">The type of keys in the <see cref="FreezableDictionary{TKey, TElement}" />.</typeparam>
    /// <typeparam name="TElement">The type of elements in the <see cref="FreezableDictionary{TKey, TElement}" />.</typeparam>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class FreezableDictionary<TKey, TElement> : Freezable, IReadOnlyDictionary<TKey, TElement> where TElement : class {
        /// <summary>
        /// The TElement : class constraint plus the null checks keep null values out of this
        /// dictionary.
        /// </summary>
        private readonly Dictionary<TKey, TElement> m_Elements;

        /// <summary>
        /// Initializes a new instance of the <see cref="FreezableDictionary{TKey, TElement}" /> class that is empty.
        /// </summary>
        public FreezableDictionary() {
            m_Elements = new Dictionary<TKey, TElement>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FreezableDictionary{TKey, TElement}" /> class that is empty.
        /// </summary>
        /// <param name="capacity">The initial number of elements that the <see cref="FreezableDictionary{TKey, TElement}" />
        /// can contain.</param>
        /// <exception cref="ParameterException"><paramref name="capacity" /> is less than 0.</exception>
        public FreezableDictionary(int capacity) {
            if (capacity < 0) {
                throw new ParameterException(nameof(capacity), capacity);
            }
            m_Elements = new Dictionary<TKey, TElement>(capacity);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FreezableDictionary{TKey, TElement}" /> class that contains
        /// elements copied from the specified <see cref="IDictionary{TKey, TElement}" />.
        /// </summary>
        /// <param name="elements">The <see cref="IDictionary{TKey, TElement}" /> whose elements are copied to
        /// the new <see cref="FreezableDictionary{TKey, TElement}" />.</param>
        /// <exception cref="ParameterException"><paramref name="elements" /> is <see langword="null" /> or contains <see langword="null" />.</exception>
        public FreezableDictionary(IDictionary<TKey, TElement> elements) {
            // Null values are rejected in the source as well, so the rule holds from the start.
            if (elements == null || elements.Values.Any(o => o == null)) {
                throw new ParameterException(nameof(elements), elements);
            }
            m_Elements = new Dictionary<TKey, TElement>(elements);
        }

        /// <summary>
        /// Gets the number of elements contained in the <see cref="FreezableDictionary{TKey, TElement}" />.
        /// </summary>
        public int Count => m_Elements.Count;

        /// <summary>
        /// Gets a collection containing the keys in the <see cref="FreezableDictionary{TKey, TElement}" />.
        /// </summary>
        public IEnumerable<TKey> Keys => m_Elements.Keys;

        /// <summary>
        /// Gets a collection containing the elements in the <see cref="FreezableDictionary{TKey, TElement}" />.
        /// </summary>
        public IEnumerable<TElement> Values => m_Elements.Values;

        /// <summary>
        /// Gets or sets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key of the element to get or set.</param>
        /// <exception cref="ParameterException"><paramref name="key" /> is <see langword="null" />.</exception>
        /// <exception cref="PropertyAssignmentException"><paramref name="value" /> is <see langword="null" />.</exception>
        /// <exception cref="ObjectFrozenException"><see cref="FreezableDictionary{TKey, TElement}" /> has been frozen.</exception>
        public TElement this[TKey key] {
            get {
                if (key == null) {
                    throw new ParameterException(nameof(key), key);
                }
                return m_Elements[key];
            }
            set {
                // On a frozen dictionary, a null key or null value is still reported by its own
                // exception before ObjectFrozenException.
                if (key == null) {
                    throw new ParameterException(nameof(key), key);
                }
                if (value == null) {
                    throw new PropertyAssignmentException(value, "Item");
                }
                // Writes are blocked when frozen, but reads and the elements themselves stay
                // reachable.
                if (IsFrozen) {
                    throw new ObjectFrozenException();
                }
                m_Elements[key] = value;
            }
        }

        /// <inheritdoc />
        public IEnumerator<KeyValuePair<TKey, TElement>> GetEnumerator() {
            return m_Elements.GetEnumerator();
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator() {
            return m_Elements.GetEnumerator();
        }

        /// <summary>
        /// Determines whether the <see cref="FreezableDictionary{TKey, TElement}" /> contains the specified key.
        /// </summary>
        /// <param name="key">The key to locate in the <see cref="FreezableDictionary{TKey, TElement}" />.</param>
        /// <returns><see langword="true" /> if the <see cref="FreezableDictionary{TKey, TElement}" /> contains
        /// an element with the specified key; otherwise, <see langword="false" />.</returns>
        /// <exception cref="ParameterException"><paramref name="key" /> is <see langword="null" />.</exception>
        public bool ContainsKey(TKey key) {
            if (key == null) {
                throw new ParameterException(nameof(key), key);
            }
            return m_Elements.ContainsKey(key);
        }

        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key of the element to get.</param>
        /// <param name="element">When this method returns, contains the element associated with the specified key, if the key is found;
        /// otherwise, the default value for the type of the <paramref name="element" /> parameter.
        /// This parameter is passed uninitialized.</param>
        /// <returns><see langword="true" /> if the <see cref="FreezableDictionary{TKey, TElement}" /> contains
        /// an element with the specified key; otherwise, <see langword="false" />.</returns>
        /// <exception cref="ParameterException"><paramref name="key" /> is <see langword="null" />.</exception>
        public bool TryGetValue(TKey key, out TElement element) {
            if (key == null) {
                throw new ParameterException(nameof(key), key);
            }
            return m_Elements.TryGetValue(key, out element);
        }

        /// <summary>
        /// Sets the specified element and its associated key into the <see cref="FreezableDictionary{TKey, TElement}" />.
        /// </summary>
        /// <param name="key">The key of the element to set.</param>
        /// <param name="element">The element to add.</param>
        /// <exception cref="ParameterException"><paramref name="key" /> is <see langword="null" />.</exception>
        /// <exception cref="ParameterException"><paramref name="element" /> is <see langword="null" />.</exception>
        /// <exception cref="ObjectFrozenException"><see cref="FreezableDictionary{TKey, TElement}" /> has been frozen.</exception>
        public void Set(TKey key, TElement element) {
            if (key == null) {
                throw new ParameterException(nameof(key), key);
            }
            // This uses ParameterException, while the indexer uses PropertyAssignmentException for
            // the same null.
            if (element == null) {
                throw new ParameterException(nameof(element), element);
            }
            if (IsFrozen) {
                throw new ObjectFrozenException();
            }
            // This adds a new key or overwrites an existing one, without ever throwing for a
            // duplicate.
            m_Elements[key] = element;
        }

        /// <summary>
        /// Removes the value with the specified key from the <see cref="FreezableDictionary{TKey, TElement}" />.
        /// </summary>
        /// <param name="key">The key of the element to remove.</param>
        /// <returns><see langword="true" /> if the key was found and the element was successfully removed;
        /// otherwise, <see langword="false" />.</returns>
        /// <exception cref="ParameterException"><paramref name="key" /> is <see langword="null" />.</exception>
        /// <exception cref="ObjectFrozenException"><see cref="FreezableDictionary{TKey, TElement}" /> has been frozen.</exception>
        public bool Remove(TKey key) {
            if (key == null) {
                throw new ParameterException(nameof(key), key);
            }
            // Once frozen, Remove throws even for a key that is not present.
            if (IsFrozen) {
                throw new ObjectFrozenException();
            }
            return m_Elements.Remove(key);
        }

        private string GetDebuggerDisplay() {
            return string.Format("{0}: has {1} element(s)", nameof(FreezableDictionary<TKey, TElement>), m_Elements.Count);
        }
    }
}
