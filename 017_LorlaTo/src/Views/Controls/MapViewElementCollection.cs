/*
 * Keeps an ordered list of map view elements and reports each membership change through Added and
 * Removed, one event per element. Null elements are rejected, and the indexer range-checks with
 * ParameterException instead of the list's own exception. Replacing an element through the indexer
 * is reported as a removal followed by an addition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Views.Controls
{
    /// <summary>
    /// Набор элементов карты обзора.
    /// </summary>
    public class MapViewElementCollection : IReadOnlyList<MapViewElement>
    {
        /// <summary>
        /// <para>
        /// инициализирует новый экземпляр класса.
        /// </para>
        /// </summary>
        public MapViewElementCollection()
        {
            // Initial capacity only; the list grows past 50 as needed.
            m_Elements = new List<MapViewElement>(DEFAULT_ELEMENTS_COUNT);
        }

        public event MapViewElementEventHandler Added;

        public event MapViewElementEventHandler Removed;

        #region Методы

        public IEnumerator<MapViewElement> GetEnumerator()
        {
            return m_Elements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Elements.GetEnumerator();
        }

        /// <summary>
        /// A null argument throws here and in IndexOf instead of yielding false or -1.
        /// </summary>
        public bool Contains(MapViewElement element)
        {
            if (ReferenceEquals(element, null))
                throw new ParameterException("element", element);

            return m_Elements.Contains(element);
        }

        public int IndexOf(MapViewElement element)
        {
            if (ReferenceEquals(element, null))
                throw new ParameterException("element", element);

            return m_Elements.IndexOf(element);
        }

        public void Add(MapViewElement element)
        {
            if (ReferenceEquals(element, null))
                throw new ParameterException("element", element);

            m_Elements.Add(element);

            MapViewElementEventArgs args = new MapViewElementEventArgs(element);
            OnAdded(args);
        }

        public void AddRange(IEnumerable<MapViewElement> collection)
        {
            if (collection == null)
                throw new ParameterException("collection", collection);

            // Every element is checked before any is added, so a null anywhere leaves the
            // collection unchanged. The sequence is enumerated twice, so a lazily produced
            // sequence is produced twice.
            foreach (MapViewElement element in collection)
            {
                if (element == null)
                    throw new ParameterException("collection", collection);
            }

            foreach (MapViewElement element in collection)
            {
                // Added is raised right after each element is stored, so handlers already find it
                // in the collection.
                m_Elements.Add(element);

                var args = new MapViewElementEventArgs(element);
                OnAdded(args);
            }
        }

        public bool Remove(MapViewElement element)
        {
            if (element == null)
                throw new ParameterException("element", element);

            // List.Remove removes only the first occurrence of a duplicate, and Removed is raised
            // only when something was removed.
            bool Result = m_Elements.Remove(element);
            if (Result)
            {
                MapViewElementEventArgs args = new MapViewElementEventArgs(element);
                OnRemoved(args);
            }

            return Result;
        }

        public void Clear()
        {
            // Empties from the last index down, removing each element before raising Removed for
            // it. Handlers therefore see the elements in reverse order, with the element already
            // gone.
            for (int i = m_Elements.Count - 1; 0 <= i; i--)
            {
                var element = m_Elements[i];
                m_Elements.RemoveAt(i);

                var args = new MapViewElementEventArgs(element);
                OnRemoved(args);
            }
        }

        protected virtual void OnAdded(MapViewElementEventArgs args)
        {
            if (ReferenceEquals(null, args))
                throw new ParameterException("args", args);

            // With no subscribers nothing is invoked.
            Added?.Invoke(this, args);
        }

        protected virtual void OnRemoved(MapViewElementEventArgs args)
        {
            if (ReferenceEquals(null, args))
                throw new ParameterException("args", args);

            Removed?.Invoke(this, args);
        }

        #endregion

        #region Свойства

        public MapViewElement this[int index]
        {
            get
            {
                if (index < 0 || m_Elements.Count <= index)
                    throw new ParameterException("index", index);

                return m_Elements[index];
            }

            set
            {
                if (index < 0 || m_Elements.Count <= index)
                    throw new ParameterException("index", index);

                if (value == null)
                    throw new PropertyAssignmentException(value, "Item");

                MapViewElementEventArgs args;

                // Removed fires while the old element is still stored, then Added after the new
                // one has replaced it; Count never changes.
                args = new MapViewElementEventArgs(m_Elements[index]);
                OnRemoved(args);

                m_Elements[index] = value;

                args = new MapViewElementEventArgs(value);
                OnAdded(args);
            }
        }

        public int Count
        {
            get
            {
                return m_Elements.Count;
            }
        }

        #endregion

        #region Закрытые члены-данные

        private const int DEFAULT_ELEMENTS_COUNT = 50;

        private readonly List<MapViewElement> m_Elements;

        #endregion
    }
}
