using BaseFramework.Core.Exceptions;
using LorlaTo.Models.Wireless.Enums;
using System;
using System.Collections.Generic;


namespace LorlaTo.Views.Controls
{
    /// <summary>
    /// The <see cref="MapViewPredictiveElementCollection"/> class represents a read only collection of elements contains on a map.
    /// </summary>
    public class MapViewPredictiveElementCollection
        : IReadOnlyList<MapViewElement>
    {
        // Array to store items
        private readonly List<MapViewElement> m_Elements;

        /// <summary>
        /// The event notifies subscribers about adding elements in the <see cref="MapViewPredictiveElementCollection"/> by the <see cref="MapViewPredictiveElementCollection.AddRange"/>.
        /// </summary>
        public event MapViewElementCollectionEventHandler Added;

        /// <summary>
        /// The event notifies subscribers about removing elements from the <see cref="MapViewPredictiveElementCollection"/> by the <see cref="MapViewPredictiveElementCollection.RemoveRange(IEnumerable{MapViewElement})"/>.
        /// </summary>
        public event MapViewElementCollectionEventHandler Removed;

        /// <summary>
        /// The <see cref="MapViewPredictiveElementCollection.Count"/> property returns the number of elements in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return m_Elements.Count;
            }
        }

        /// <summary>
        /// The <see cref="MapViewElementCollection.Item"/> property returns the element of the collection by index.
        /// </summary>
        /// <param name="index">
        /// Index of returning element. Index should be equal or more 0 and less than <see cref="MapViewElementCollection.Count"/> property.
        /// </param>
        /// <exception cref="ParameterException">
        /// <paramref name="index"/> is an invalid index.
        /// </exception>
        public MapViewElement this[int index]
        {
            get
            {
                // The indexer throws ParameterException where List<T> would throw
                // ArgumentOutOfRangeException.
                if (((index < 0) || (m_Elements.Count <= index)))
                {
                    throw new ParameterException(nameof(index), index);
                }

                return m_Elements[index];
            }
            set
            {
                // Index and value are both checked before any event is raised, so a failed
                // assignment changes nothing and notifies no one.
                if (((index < 0) || (m_Elements.Count <= index)))
                {
                    throw new ParameterException(nameof(index), index);
                }
                if (value is null)
                {
                    throw new PropertyAssignmentException(value, "Item");
                }

                // Removed fires while the old element is still in the list, and Added fires after
                // the new one is stored, so listeners see each state in that order.
                var eventArgs = new MapViewElementCollectionEventArgs(new List<MapViewElement>() { m_Elements[index] });
                OnRemoved(eventArgs);
                m_Elements[index] = value;
                eventArgs = new MapViewElementCollectionEventArgs(new List<MapViewElement>() { value });
                OnAdded(eventArgs);
            }
        }

        /// <summary>
        /// Initializes a new instance of the MapViewPredictiveElementCollection class.
        /// </summary>
        public MapViewPredictiveElementCollection()
        {
            // The 50 is only a starting capacity; the list still grows past it.
            m_Elements = new List<MapViewElement>(50);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        public IEnumerator<MapViewElement> GetEnumerator()
        {
            return m_Elements.GetEnumerator();
        }

        #region Compatibility with Framework

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_Elements.GetEnumerator();
        }

        #endregion
        #region Searching

        /// <summary>
        /// Determines whether an element is in the <see cref="MapViewPredictiveElementCollection"/>.
        /// </summary>
        /// <param name="element">
        /// The element to locate in the <see cref="MapViewPredictiveElementCollection"/>.
        /// </param>
        public bool Contains(MapViewElement element)
        {
            return m_Elements.Contains(element);
        }

        /// <summary>
        /// Determines whether the collection contains all the given <see cref="MapViewElement"/> elements.
        /// </summary>
        /// <param name="elements">
        /// The <see cref="MapViewElement"/> elements.
        /// </param>
        /// <exception cref="ParameterException">
        /// <paramref name="elements"/> is <see langword="null"/>.
        /// </exception>
        public bool ContainsAll(MapViewPredictiveElementCollection elements)
        {
            // Elements of the argument that are null are looked up like any other value; an empty
            // argument returns true.
            if (elements is null)
            {
                throw new ParameterException(nameof(elements), elements);
            }

            bool result = true;
            foreach (MapViewElement element in elements)
            {
                if (!m_Elements.Contains(element))
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Determines whether the collection contains any of the given <see cref="MapViewElement"/> elements.
        /// </summary>
        /// <param name="elements">
        /// The <see cref="MapViewElement"/> elements.
        /// </param>
        /// <exception cref="ParameterException">
        /// <paramref name="elements"/> is <see langword="null"/>.
        /// </exception>
        public bool Exists(MapViewElement[] elements)
        {
            // An empty array returns false.
            if (elements is null)
            {
                throw new ParameterException(nameof(elements), elements);
            }

            bool result = false;
            foreach (MapViewElement element in elements)
            {
                if (m_Elements.Contains(element))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Searches for the specified <see cref="MapViewElement"/> and returns the zero-based index of the first occurrence within the entire <see cref="MapViewPredictiveElementCollection"/>.
        /// </summary>
        /// <param name="element">
        /// The <see cref="MapViewElement"/> to locate.
        /// </param>
        /// <exception cref="ParameterException">
        /// <paramref name="element"/> is <see langword="null"/>.
        /// </exception>
        public int IndexOf(MapViewElement element)
        {
            if (element is null)
            {
                throw new ParameterException(nameof(element), element);
            }

            return m_Elements.IndexOf(element);
        }

        /// <summary>
        /// Searches for the specified <see cref="MapViewElement"/> and returns the zero-based index of the first occurrence within the range of elements in the <see cref="MapViewPredictiveElementCollection"/> that starts at the specified index and contains the specified number of elements.
        /// </summary>
        /// <param name="element">
        /// The <see cref="MapViewElement"/> to locate.
        /// </param>
        /// <exception cref="ParameterException">
        /// <paramref name="element"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="index"/> is negative or greater than or equal to <see cref="Count"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="count"/> is negative or length of the range from <paramref name="index"/> to the end of the collection exceeds <see cref="Count"/>.
        /// </exception>
        public int IndexOf(MapViewElement element, int index, int count)
        {
            if (element is null)
            {
                throw new ParameterException(nameof(element), element);
            }

            // Range checks are left to List<T>, which throws ArgumentOutOfRangeException rather
            // than ParameterException.
            return m_Elements.IndexOf(element, index, count);
        }

        #endregion
        #region Adding

        /// <summary>
        /// Adds a <see cref="MapViewElement"/> to the <see cref="MapViewPredictiveElementCollection"/>.
        /// </summary>
        /// <param name="element">
        /// The <see cref="MapViewElement"/> to be added to the end of the <see cref="MapViewPredictiveElementCollection"/>.
        /// </param>
        /// <exception cref="ParameterException">
        /// <paramref name="element"/> is <see langword="null"/>.
        /// </exception>
        public void Add(MapViewElement element)
        {
            if (element is null)
            {
                throw new ParameterException(nameof(element), element);
            }

            m_Elements.Add(element);
            var eventArgs = new MapViewElementCollectionEventArgs(new List<MapViewElement>() { element });
            OnAdded(eventArgs);
        }

        /// <summary>
        /// Adds the elements of a collection to the <see cref="MapViewPredictiveElementCollection"/>.
        /// </summary>
        /// <param name="collection">
        /// The collection whose elements should be added to the end of the <see cref="MapViewPredictiveElementCollection"/>.
        /// </param>
        /// <exception cref="ParameterException">
        /// <paramref name="collection"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ParameterException">
        /// <paramref name="collection"/> contains <see langword="null"/> element.
        /// </exception>
        public void AddRange(IEnumerable<MapViewElement> collection)
        {
            if (collection is null)
            {
                throw new ParameterException(nameof(collection), collection);
            }
            // The whole input is scanned for nulls before anything is added, so a null makes the
            // call fail with the collection unchanged. The input is enumerated twice, so it has to
            // yield the same items each time.
            foreach (MapViewElement item in collection)
            {
                if (item is null)
                {
                    throw new ParameterException(nameof(collection), collection);
                }
            }

            var addedCollection = new List<MapViewElement>();
            foreach (MapViewElement element in collection)
            {
                m_Elements.Add(element);
                addedCollection.Add(element);
            }

            // One Added event carries the whole batch, and it is raised even when the input was
            // empty.
            var eventArgs = new MapViewElementCollectionEventArgs(addedCollection);
            OnAdded(eventArgs);
        }

        #endregion
        #region Insertion

        /// <summary>
        /// Inserts an <see cref="MapViewElement"/> into the <see cref="MapViewPredictiveElementCollection"/> at the specified index.
        /// </summary>
        /// <param name="index">
        /// The zero-based index at which element should be inserted.
        /// </param>
        /// <param name="element">
        /// The <see cref="MapViewElement"/> to insert.
        /// </param>
        /// <exception cref="ParameterException">
        /// <paramref name="index"/> is less than 0.
        /// </exception>
        /// <exception cref="ParameterException">
        /// <paramref name="index"/> is greater than <see cref="Count"/>.
        /// </exception>
        /// <exception cref="ParameterException">
        /// <paramref name="element"/> is <see langword="null"/>.
        /// </exception>
        public void Insert(int index, MapViewElement element)
        {
            if (element is null)
            {
                throw new ParameterException(nameof(element), element);
            }
            // An index equal to Count is allowed and appends to the end.
            if ((index < 0) || (m_Elements.Count < index))
            {
                throw new ParameterException(nameof(index), index);
            }

            m_Elements.Insert(index, element);
            var eventArgs = new MapViewElementCollectionEventArgs(new List<MapViewElement>() { element });
            OnAdded(eventArgs);
        }

        #endregion
        #region Removing

        /// <summary>
        /// Removes the specified <see cref="MapViewElement"/> from the <see cref="MapViewPredictiveElementCollection"/>.
        /// </summary>
        /// <param name="element">
        /// The <see cref="MapViewElement"/> to remove.
        /// </param>
        /// <exception cref="ParameterException">
        /// <paramref name="element"/> is <see langword="null"/>.
        /// </exception>
        public bool Remove(MapViewElement element)
        {
            if (element is null)
            {
                throw new ParameterException(nameof(element), element);
            }

            // Removed is raised only when the element was present; only the first occurrence is
            // removed.
            bool result = m_Elements.Remove(element);
            if (result)
            {
                var eventArgs = new MapViewElementCollectionEventArgs(new List<MapViewElement>() { element });
                OnRemoved(eventArgs);
            }

            return result;
        }

        /// <summary>
        /// Removes a range of elements from the <see cref="MapViewPredictiveElementCollection"/>.
        /// </summary>
        /// <param name="collection">
        /// The collection containing the elements to remove.
        /// </param>
        /// <exception cref="ParameterException">
        /// <paramref name="collection"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ParameterException">
        /// <paramref name="collection"/> contains <see langword="null"/> element.
        /// </exception>
        public void RemoveRange(IEnumerable<MapViewElement> collection)
        {
            if (collection is null)
            {
                throw new ParameterException(nameof(collection), collection);
            }
            // Nulls are rejected before anything is removed, so the call is all or nothing with
            // respect to null input.
            foreach (MapViewElement item in collection)
            {
                if (item is null)
                {
                    throw new ParameterException(nameof(collection), collection);
                }
            }

            var removedCollection = new List<MapViewElement>();
            foreach (MapViewElement element in collection)
            {
                // Items not found are left out of the event arguments; a duplicate in the input
                // removes one more occurrence each time it appears.
                if (m_Elements.Remove(element))
                {
                    removedCollection.Add(element);
                }
            }

            // Removed is raised even when nothing matched, with an empty list.
            var eventArgs = new MapViewElementCollectionEventArgs(removedCollection);
            OnRemoved(eventArgs);
        }

        /// <summary>
        /// Removes all element from the <see cref="MapViewPredictiveElementCollection"/>.
        /// </summary>
        public void Clear()
        {
            MapViewElement element;
            MapViewElementCollectionEventArgs args;
            var list = new List<MapViewElement>();
            // Elements are removed from the end, so the event lists them in reverse order.
            for (int index = (m_Elements.Count - 1); 0 <= index; index--)
            {
                element = m_Elements[index];
                m_Elements.RemoveAt(index);
                list.Add(element);
            }
            args = new MapViewElementCollectionEventArgs(list);
            // One Removed event carries every cleared element, and it is raised even when the
            // collection was already empty.
            OnRemoved(args);
        }
        #endregion
        #region Events

        /// <summary>
        /// Raises the <see cref="MapViewPredictiveElementCollection.Added"/> event.
        /// </summary>
        /// <param name="args">
        /// A <see cref="MapViewElementCollectionEventArgs"/> that represents the event arguments.
        /// </param>
        /// <exception cref="ParameterException">
        /// <paramref name="args"/> is <see langword="null"/>.
        /// </exception>
        protected virtual void OnAdded(MapViewElementCollectionEventArgs args)
        {
            if (args is null)
            {
                throw new ParameterException(nameof(args), args);
            }

            // Handlers run synchronously, after the list has already been changed.
            Added?.Invoke(this, args);
        }

        /// <summary>
        /// Raises the <see cref="MapViewPredictiveElementCollection.Removed"/> event.
        /// </summary>
        /// <param name="args">
        /// A <see cref="MapViewElementCollectionEventArgs"/> that represents the event arguments.
        /// </param>
        /// <exception cref="ParameterException">
        /// <paramref name="args"/> is <see langword="null"/>.
        /// </exception>
        protected virtual void OnRemoved(MapViewElementCollectionEventArgs args)
        {
            if (args is null)
            {
                throw new ParameterException(nameof(args), args);
            }

            Removed?.Invoke(this, args);
        }

        #endregion
    }
}
