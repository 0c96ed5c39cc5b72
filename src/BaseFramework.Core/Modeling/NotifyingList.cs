using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using BaseFramework.Core.Exceptions;
using BaseFramework.Modeling;

namespace BaseFramework.Core.Modeling {
    /// <summary>
    /// Represents a collection of objects that can be individually accessed by index.
    /// This class passes notifications to its clients when changes made.
    /// </summary>
    /// <typeparam name="TElement">The type of elements in the <see cref="NotifyingList{T}" />.</typeparam>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class NotifyingList<TElement> : INotifyingCollection<int, TElement>, IList<TElement>, IReadOnlyList<TElement> {
        /// <summary>
        /// Every mutating member raises Changed at most once per call, after the inner list has
        /// changed.
        /// </summary>
        private readonly List<TElement> m_Elements;

        /// <summary>
        /// Occurs when the content of list is changed.
        /// </summary>
        public event NotifyingCollectionChangedEventHandler<int, TElement> Changed;

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyingList{TElement}" /> class that is empty.
        /// </summary>
        public NotifyingList() {
            m_Elements = new List<TElement>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyingList{TElement}" /> class that is empty.
        /// </summary>
        /// <param name="capacity">The number of elements that the new list can initially store.</param>
        /// <exception cref="ParameterException"><paramref name="capacity" /> is less than 0.</exception>
        public NotifyingList(int capacity) {
            if (capacity < 0) {
                throw new ParameterException(nameof(capacity), capacity);
            }
            m_Elements = new List<TElement>(capacity);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyingList{TElement}" /> class that contains
        /// elements copied from the specified collection.
        /// </summary>
        /// <param name="elements">The collection whose elements are copied to the new list.</param>
        /// <exception cref="ParameterException"><paramref name="elements" /> is <see langword="null" />.</exception>
        public NotifyingList(IEnumerable<TElement> elements) {
            if (elements == null) {
                throw new ParameterException(nameof(elements), elements);
            }
            m_Elements = new List<TElement>(elements);
        }

        /// <summary>
        /// Gets a value indicating the number of elements contained in the <see cref="NotifyingList{TElement}" />.
        /// </summary>
        public int Count => m_Elements.Count;

        /// <summary>
        /// Gets or sets the total number of elements the internal data structure can hold
        /// without resizing.
        /// </summary>
        /// <exception cref="PropertyAssignmentException">Attempted to set <see cref="Capacity" /> to a value that is less than <see cref="Count" />.</exception>
        public int Capacity {
            get {
                return m_Elements.Capacity;
            }
            set {
                // A capacity below Count is rejected here, before List<T> can throw its own
                // exception.
                if (value < m_Elements.Count) {
                    throw new PropertyAssignmentException(value, nameof(Capacity));
                }
                m_Elements.Capacity = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="NotifyingList{TElement}" /> is read-only.
        /// </summary>
        public bool IsReadOnly => false;

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <param name="index">The index of the element to get or set.</param>
        /// <exception cref="ParameterException"><paramref name="index" /> is less than 0 or greater than or equal to <see cref="Count" />.</exception>
        public TElement this[int index] {
            get {
                if (index < 0 || m_Elements.Count <= index) {
                    throw new ParameterException(nameof(index), index);
                }
                return m_Elements[index];
            }
            set {
                if (index < 0 || m_Elements.Count <= index) {
                    throw new ParameterException(nameof(index), index);
                }
                // The old value is read before the write so the Replace event can carry both
                // values at the same index.
                NotifyingCollectionChangedEventArgs<int, TElement> e = new NotifyingCollectionChangedEventArgs<int, TElement>(
                    NotifyingCollectionChangeType.Replace,
                    new NotifyingElement<int, TElement>(index, m_Elements[index]),
                    new NotifyingElement<int, TElement>(index, value));
                m_Elements[index] = value;
                OnChanged(e);
            }
        }

        /// <summary>
        /// Copies the elements of the <see cref="NotifyingList{TElement}" /> to an array,
        /// starting at the specified index of the array.
        /// </summary>
        /// <param name="arr">The array that is the destination of the elements.</param>
        /// <param name="index">The zero-based index in <paramref name="arr" /> at which copying begins.</param>
        /// <exception cref="ParameterException"><paramref name="arr" /> is <see langword="null" />.</exception>
        /// <exception cref="ParameterException"><paramref name="index" /> is less than 0 or greater than or equal to
        /// the length of <paramref name="arr" />.</exception>
        public void CopyTo(TElement[] arr, int index) {
            if (arr == null) {
                throw new ParameterException(nameof(arr), arr);
            }
            // An index equal to arr.Length is rejected even when the list is empty and nothing
            // would be copied. Too little room after index is left to List.CopyTo.
            if (index < 0 || arr.Length <= index) {
                throw new ParameterException(nameof(index), index);
            }
            m_Elements.CopyTo(arr, index);
        }

        /// <inheritdoc />
        public IEnumerator<TElement> GetEnumerator() {
            return m_Elements.GetEnumerator();
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator() {
            return m_Elements.GetEnumerator();
        }

        /// <summary>
        /// Determines whether the <see cref="NotifyingList{TElement}" /> contains a specific value.
        /// </summary>
        /// <param name="element">The element to locate in the <see cref="NotifyingList{TElement}" />.</param>
        /// <returns><see langword="true" /> if the <see cref="NotifyingList{TElement}" /> contains the element;
        /// otherwise, <see langword="false" />.</returns>
        public bool Contains(TElement element) {
            return m_Elements.Contains(element);
        }

        /// <summary>
        /// Gets the index of the first occurrence of a value in the <see cref="NotifyingList{TElement}" />.
        /// </summary>
        /// <param name="element">The element to locate in the <see cref="NotifyingList{TElement}" />.</param>
        /// <returns>The index of the first occurrence of item in the <see cref="NotifyingList{TElement}" />,
        /// if found; otherwise, -1.</returns>
        public int IndexOf(TElement element) {
            return m_Elements.IndexOf(element);
        }

        /// <summary>
        /// Gets the index of the last occurrence of a value in the <see cref="NotifyingList{TElement}" />.
        /// </summary>
        /// <param name="element">The element to locate in the <see cref="NotifyingList{TElement}" />.</param>
        /// <returns>The index of the last occurrence of item in the <see cref="NotifyingList{TElement}" />,
        /// if found; otherwise, -1.</returns>
        public int LastIndexOf(TElement element) {
            return m_Elements.LastIndexOf(element);
        }

        /// <summary>
        /// Adds an element to the end of the <see cref="NotifyingList{TElement}" />.
        /// </summary>
        /// <param name="element">The element to add to the <see cref="NotifyingList{TElement}" />.</param>
        public void Add(TElement element) {
            // The new element's index is Count read before the add. For example, with three items
            // the new one is index 3.
            NotifyingCollectionChangedEventArgs<int, TElement> e = new NotifyingCollectionChangedEventArgs<int, TElement>(
                NotifyingCollectionChangeType.Add,
                new NotifyingElement<int, TElement>(m_Elements.Count, element));
            m_Elements.Add(element);
            OnChanged(e);
        }

        /// <summary>
        /// Adds the elements of the specified collection to the end of the <see cref="NotifyingList{TElement}" />.
        /// </summary>
        /// <param name="elements">The collection whose elements should be added to the end of
        /// the <see cref="NotifyingList{TElement}" />.</param>
        /// <exception cref="ParameterException"><paramref name="elements" /> is <see langword="null" />.</exception>
        public void AddRange(IEnumerable<TElement> elements) {
            if (elements == null) {
                throw new ParameterException(nameof(elements), elements);
            }
            NotifyingCollectionChangedEventArgs<int, TElement> e;
            // The input is read once into an array so that a lazy sequence gives the same items
            // for the event as for the count.
            TElement[] insertedElements = elements.ToArray();
            // Empty input raises no event.
            if (0 < insertedElements.Length) {
                e = new NotifyingCollectionChangedEventArgs<int, TElement>(
                    NotifyingCollectionChangeType.Add, GetNewElements(insertedElements, m_Elements.Count));
                // The same array is added, so the event matches the list.
                m_Elements.AddRange(insertedElements);
                OnChanged(e);
            }
        }

        /// <summary>
        /// Inserts an element at the specified index in the <see cref="NotifyingList{TElement}" />.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="element">The element to insert into the <see cref="NotifyingList{TElement}" />.</param>
        /// <exception cref="ParameterException"><paramref name="index" /> is less than 0 or greater than <see cref="Count" />.</exception>
        public void Insert(int index, TElement element) {
            // Index may equal Count, which appends at the end.
            if (index < 0 || m_Elements.Count < index) {
                throw new ParameterException(nameof(index), index);
            }
            NotifyingCollectionChangedEventArgs<int, TElement> e = new NotifyingCollectionChangedEventArgs<int, TElement>(
                NotifyingCollectionChangeType.Add,
                new NotifyingElement<int, TElement>(index, element));
            m_Elements.Insert(index, element);
            OnChanged(e);
        }

        /// <summary>
        /// Inserts the elements of a collection into the <see cref="NotifyingList{TElement}" />.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="elements">The collection whose elements should be inserted into
        /// the <see cref="NotifyingList{TElement}" />.</param>
        /// <exception cref="ParameterException"><paramref name="index" /> is less than 0 or greater than <see cref="Count" />.</exception>
        /// <exception cref="ParameterException"><paramref name="elements" /> is <see langword="null" />.</exception>
        public void InsertRange(int index, IEnumerable<TElement> elements) {
            if (index < 0 || m_Elements.Count < index) {
                throw new ParameterException(nameof(index), index);
            }
            if (elements == null) {
                throw new ParameterException(nameof(elements), elements);
            }
            NotifyingCollectionChangedEventArgs<int, TElement> e;
            TElement[] insertedElements = elements.ToArray();
            if (0 < insertedElements.Length) {
                // The reported indices run on from the insertion point. For example, inserting two
                // items at 1 reports 1 and 2.
                e = new NotifyingCollectionChangedEventArgs<int, TElement>(NotifyingCollectionChangeType.Add, GetNewElements(insertedElements, index));
                // The same array is inserted, like in AddRange.
                m_Elements.InsertRange(index, insertedElements);
                OnChanged(e);
            }
        }

        /// <summary>
        /// Replaces the elemnet at the specified index in the <see cref="NotifyingList{TElement}" />.
        /// </summary>
        /// <param name="index">The zero-based index at which item is replaced.</param>
        /// <param name="element">The element which replaces the element into
        /// the <see cref="NotifyingList{TElement}" />.</param>
        /// <exception cref="ParameterException"><paramref name="index" /> is less than 0 or greater than or equal to <see cref="Count" />.</exception>
        public void Replace(int index, TElement element) {
            if (index < 0 || m_Elements.Count <= index) {
                throw new ParameterException(nameof(index), index);
            }
            NotifyingCollectionChangedEventArgs<int, TElement> e = new NotifyingCollectionChangedEventArgs<int, TElement>(
                NotifyingCollectionChangeType.Replace,
                new NotifyingElement<int, TElement>(index, m_Elements[index]),
                new NotifyingElement<int, TElement>(index, element));
            m_Elements[index] = element;
            OnChanged(e);
        }

        /// <summary>
        /// Replaces a range of elements of a collection in the <see cref="NotifyingList{TElement}" />.
        /// </summary>
        /// <param name="index">The zero-based index at which item is replaced.</param>
        /// <param name="count">The count of elements to be replaced.</param>
        /// <param name="elements">The element which replaces the element into
        /// the <see cref="NotifyingList{TElement}" />.</param>
        /// <exception cref="ParameterException"><paramref name="index" /> is less than 0 or greater than or equal to <see cref="Count" />.</exception>
        /// <exception cref="ParameterException"><paramref name="count" /> is less than 0 or greather than <see cref="Count" />
        /// minus <paramref name="index" />.</exception>
        /// <exception cref="ParameterException"><paramref name="elements" /> is <see langword="null" />.</exception>
        public void ReplaceRange(int index, int count, IEnumerable<TElement> elements) {
            // Index must point at an existing item, so a pure insert at Count is not allowed here.
            if (index < 0 || m_Elements.Count <= index) {
                throw new ParameterException(nameof(index), index);
            }
            // Count is limited to the items that exist from index on. For example, with Count 5
            // and index 3, count may be 0 to 2.
            if (count < 0 || m_Elements.Count < index + count) {
                throw new ParameterException(nameof(count), count);
            }
            if (elements == null) {
                throw new ParameterException(nameof(elements), elements);
            }
            NotifyingCollectionChangedEventArgs<int, TElement> e;
            TElement[] insertedElements = elements.ToArray();
            // Removing and inserting together gives one Replace event. Removing only gives Remove,
            // inserting only gives Add, and doing neither gives no event.
            if (0 < count && 0 < insertedElements.Length) {
                e = new NotifyingCollectionChangedEventArgs<int, TElement>(
                    NotifyingCollectionChangeType.Replace,
                    GetOldElements(index, count),
                    GetNewElements(insertedElements, index));
                // The array read once by ToArray is inserted here.
                m_Elements.RemoveRange(index, count);
                m_Elements.InsertRange(index, insertedElements);
                OnChanged(e);
            } else if (0 < count) {
                e = new NotifyingCollectionChangedEventArgs<int, TElement>(
                    NotifyingCollectionChangeType.Remove,
                    GetOldElements(index, count));
                m_Elements.RemoveRange(index, count);
                OnChanged(e);
            } else if (0 < insertedElements.Length) {
                e = new NotifyingCollectionChangedEventArgs<int, TElement>(
                    NotifyingCollectionChangeType.Add,
                    GetNewElements(insertedElements, index));
                m_Elements.InsertRange(index, insertedElements);
                OnChanged(e);
            }
        }

        /// <summary>
        /// Moves an element from a specific index to a destination index in the <see cref="NotifyingList{TElement}" />.
        /// </summary>
        /// <param name="index">The zero-based index of the element to be moved.</param>
        /// <param name="destination">The zero-based index of the destination.</param>
        /// <exception cref="ParameterException"><paramref name="index" /> is less than 0 or greater than or equal to <see cref="Count" />.</exception>
        /// <exception cref="ParameterException"><paramref name="destination" /> is less than 0 or greater than or equal to <see cref="Count" />.</exception>
        public void Move(int index, int destination) {
            if (index < 0 || m_Elements.Count <= index) {
                throw new ParameterException(nameof(index), index);
            }
            if (destination < 0 || m_Elements.Count <= destination) {
                throw new ParameterException(nameof(destination), destination);
            }
            NotifyingCollectionChangedEventArgs<int, TElement> e;
            TElement temp = m_Elements[index];
            e = new NotifyingCollectionChangedEventArgs<int, TElement>(
                NotifyingCollectionChangeType.Move,
                new NotifyingElement<int, TElement>(index, temp),
                new NotifyingElement<int, TElement>(destination, temp));
            // Items between the two positions are shifted one step toward the old slot, then the
            // moved item goes into the target slot. For example, moving index 1 to 3 in [a,b,c,d]
            // gives [a,c,d,b].
            int sign = Math.Sign(destination - index);
            // When index equals destination, sign is 0 and the loop does not run.
            for (int i = index; i != destination; i += sign) {
                m_Elements[i] = m_Elements[i + sign];
            }
            m_Elements[destination] = temp;
            OnChanged(e);
        }

        /// <summary>
        /// Moves a range of elements from a specific index to a destination index in the <see cref="NotifyingList{TElement}" />.
        /// </summary>
        /// <param name="index">The zero-based index of the element to be moved.</param>
        /// <param name="count">The number of elements to be moved.</param>
        /// <param name="destination">The zero-based index of the destination.</param>
        /// <exception cref="ParameterException"><paramref name="index" /> is less than 0 or greater than or equal to <see cref="Count" />.</exception>
        /// <exception cref="ParameterException"><paramref name="destination" /> is less than 0 or greater than or equal to <see cref="Count" />.</exception>
        /// <exception cref="ParameterException"><paramref name="count" /> is less than 0 or greater than <see cref="Count" /> minus
        /// <paramref name="index" /> or <paramref name="destination" />.</exception>
        public void MoveRange(int index, int count, int destination) {
            if (index < 0 || m_Elements.Count <= index) {
                throw new ParameterException(nameof(index), index);
            }
            if (destination < 0 || m_Elements.Count <= destination) {
                throw new ParameterException(nameof(destination), destination);
            }
            // Both the source and the target block must fit inside the list. For example, with
            // Count 6 and count 2, index and destination may be at most 4.
            if (count < 0 || m_Elements.Count < index + count || m_Elements.Count < destination + count) {
                throw new ParameterException(nameof(count), count);
            }
            if (0 < count) {
                NotifyingCollectionChangedEventArgs<int, TElement> e;
                // The moved block is saved first because the shifting below writes over its slots.
                TElement[] tempArray = new TElement[count];
                for (int i = 0; i < count; i++) {
                    tempArray[i] = m_Elements[index + i];
                }
                e = new NotifyingCollectionChangedEventArgs<int, TElement>(
                    NotifyingCollectionChangeType.Move,
                    GetOldElements(index, count),
                    GetNewElements(tempArray, destination));
                int sign = Math.Sign(destination - index);
                // Moving forward, each slot takes the item count places ahead, working from the
                // front. For example, moving [b,c] from 1 to 3 in [a,b,c,d,e,f] gives
                // [a,d,e,b,c,f].
                if (0 <= sign) {
                    for (int i = index; i != destination; i += sign) {
                        m_Elements[i] = m_Elements[i + sign * count];
                    }
                } else {
                    // Moving backward, the loop works from the end of the source block down to
                    // destination+count, taking the item count places behind.
                    for (int i = index + count - 1; destination + count <= i; i--) {
                        m_Elements[i] = m_Elements[i - count];
                    }
                }
                // The saved block goes in last, into its final slots.
                for (int i = 0; i < count; i++) {
                    m_Elements[destination + i] = tempArray[i];
                }
                OnChanged(e);
            }
        }

        /// <summary>
        /// Removes the element at the specified index of the <see cref="NotifyingList{TElement}" />.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be removed from the collection.</param>
        /// <exception cref="ParameterException"><paramref name="index" /> is less than 0 or greater than or equal to <see cref="Count" />.</exception>
        public void RemoveAt(int index) {
            if (index < 0 || m_Elements.Count <= index) {
                throw new ParameterException(nameof(index), index);
            }
            NotifyingCollectionChangedEventArgs<int, TElement> e = new NotifyingCollectionChangedEventArgs<int, TElement>(
                NotifyingCollectionChangeType.Remove,
                new NotifyingElement<int, TElement>(index, m_Elements[index]));
            m_Elements.RemoveAt(index);
            OnChanged(e);
        }

        /// <summary>
        /// Removes a range of elements from the <see cref="NotifyingList{TElement}" />.
        /// </summary>
        /// <param name="index">The zero-based starting index of the element range to remove.</param>
        /// <param name="count">The number of elements to remove.</param>
        /// <exception cref="ParameterException"><paramref name="index" /> is less than 0 or greater than or equal to <see cref="Count" />.</exception>
        /// <exception cref="ParameterException"><paramref name="count" /> is less than 0 or greater than <see cref="Count" />
        /// minus <paramref name="index" />.</exception>
        public void RemoveRange(int index, int count) {
            if (index < 0 || m_Elements.Count <= index) {
                throw new ParameterException(nameof(index), index);
            }
            if (count < 0 || m_Elements.Count < index + count) {
                throw new ParameterException(nameof(count), count);
            }
            if (0 < count) {
                NotifyingCollectionChangedEventArgs<int, TElement> e = new NotifyingCollectionChangedEventArgs<int, TElement>(
                    NotifyingCollectionChangeType.Remove,
                    GetOldElements(index, count));
                m_Elements.RemoveRange(index, count);
                OnChanged(e);
            }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="NotifyingList{TElement}" />.
        /// </summary>
        /// <param name="element">The object to remove from the <see cref="NotifyingList{TElement}" />.</param>
        /// <returns><see langword="true" /> if element is successfully removed; otherwise, <see langword="false" />.
        /// This method also returns <see langword="false" /> if item was not found
        /// in the <see cref="NotifyingList{TElement}" />.</returns>
        public bool Remove(TElement element) {
            NotifyingCollectionChangedEventArgs<int, TElement> e;
            // Only the first occurrence is found and removed.
            int index = m_Elements.IndexOf(element);
            bool result;
            // The returned bool always matches whether an event was raised.
            if (index != -1) {
                e = new NotifyingCollectionChangedEventArgs<int, TElement>(
                    NotifyingCollectionChangeType.Remove,
                    new NotifyingElement<int, TElement>(index, element));
                m_Elements.RemoveAt(index);
                result = true;
                OnChanged(e);
            } else {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Removes the first occurrences of the elements form the specified collection.
        /// </summary>
        /// <param name="elements">The objects to remove from the <see cref="NotifyingList{TElement}" />.</param>
        /// <returns><see langword="true" /> if element is successfully removed; otherwise, <see langword="false" />.
        /// This method also returns <see langword="false" /> if item was not found
        /// in the <see cref="NotifyingList{TElement}" />.</returns>
        /// <exception cref="ParameterException"><paramref name="elements" /> is <see langword="null" />.</exception>
        public bool RemoveRange(IEnumerable<TElement> elements) {
            if (elements == null) {
                throw new ParameterException(nameof(elements), elements);
            }
            NotifyingCollectionChangedEventArgs<int, TElement> e;
            List<NotifyingElement<int, TElement>> removedElements = new List<NotifyingElement<int, TElement>>();
            int index;
            TElement[] items = elements.ToArray();
            bool[] taken = new bool[m_Elements.Count];
            // Each index is read from the list as it is before anything is removed, so the
            // reported indices are positions before removal. A value given twice reports the
            // next matching index not yet reported.
            foreach (TElement item in items) {
                index = m_Elements.IndexOf(item);
                while (index != -1 && taken[index]) {
                    index = m_Elements.IndexOf(item, index + 1);
                }
                if (index != -1) {
                    taken[index] = true;
                    removedElements.Add(new NotifyingElement<int, TElement>(index, item));
                }
            }
            if (0 < removedElements.Count) {
                e = new NotifyingCollectionChangedEventArgs<int, TElement>(
                    NotifyingCollectionChangeType.Remove, removedElements.ToArray());
                // The array read once above is walked again here; each Remove takes out the first
                // match still in the list.
                foreach (TElement item in items) {
                    m_Elements.Remove(item);
                }
                OnChanged(e);
            }
            return 0 < removedElements.Count;
        }

        /// <summary>
        /// Removes all elements from the <see cref="NotifyingList{TElement}" />.
        /// </summary>
        public void Clear() {
            if (0 < m_Elements.Count) {
                NotifyingCollectionChangedEventArgs<int, TElement> e = new NotifyingCollectionChangedEventArgs<int, TElement>(
                    NotifyingCollectionChangeType.Reset, GetOldElements(0, m_Elements.Count));
                m_Elements.Clear();
                OnChanged(e);
            }
        }

        /// <summary>
        /// This pairs each item with destination plus its offset. For example, two items at
        /// destination 4 get indices 4 and 5.
        /// </summary>
        private NotifyingElement<int, TElement>[] GetNewElements(IReadOnlyList<TElement> elements, int destination) {
            NotifyingElement<int, TElement>[] result = new NotifyingElement<int, TElement>[elements.Count];
            for (int i = 0; i < elements.Count; i++) {
                result[i] = new NotifyingElement<int, TElement>(destination + i, elements[i]);
            }
            return result;
        }

        /// <summary>
        /// This reads the current items, so it must run before the list is changed.
        /// </summary>
        private NotifyingElement<int, TElement>[] GetOldElements(int index, int count) {
            NotifyingElement<int, TElement>[] result = new NotifyingElement<int, TElement>[count];
            for (int i = 0; i < count; i++) {
                result[i] = new NotifyingElement<int, TElement>(index + i, m_Elements[index + i]);
            }
            return result;
        }

        /// <summary>
        /// Raises the <see cref="Changed" /> event.
        /// </summary>
        /// <param name="args"><see cref="NotifyingCollectionChangedEventArgs{TIndex, TElement}" />
        /// that contains the event data.</param>
        protected virtual void OnChanged(NotifyingCollectionChangedEventArgs<int, TElement> args) {
            // Overrides must pass arguments; a null argument is rejected.
            if (args == null) {
                throw new ParameterException(nameof(args), args);
            }
            Changed?.Invoke(this, args);
        }

        private string GetDebuggerDisplay() {
            return string.Format("{0}: has {1} element(s)", nameof(NotifyingList<TElement>), m_Elements.Count);
        }
    }
}
