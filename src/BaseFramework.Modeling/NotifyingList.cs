/*
 * Wraps a List<TElement> and raises Changed after each change of its content, with event args that
 * describe the change as index–element pairs. Each mutating method first checks its arguments. It
 * then builds the event args from the list as it stands before the change: old values come from
 * GetOldElements and new ones from GetNewElements. Only after applying the change to the backing
 * list does it call OnChanged, so handlers see the updated list together with a record of what was
 * replaced or removed. Range calls with nothing to add, remove or move, Remove of an absent
 * element, and Clear on an empty list raise no event.
 */
using System.Collections.Generic;
using System.Linq;

namespace BaseFramework.Modeling
{
    /// <summary>
    /// Представляет собой динамическую строго типизированную коллекцию элементов, доступ к которым осуществляется по индексу и которая оповещает об
    /// изменениях своего состояния.
    /// Элементы могут быть равны друг другу, в том числе null.
    /// </summary>
    /// <typeparam name="TElement">Тип элементов коллекции.</typeparam>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class NotifyingList<TElement> : INotifyingCollection<int, TElement>, IList<TElement>, IReadOnlyList<TElement>
    {
        /// <summary>
        /// Инициализирует новый пустой экземпляр типа.
        /// </summary>
        public NotifyingList()
        {
            m_Elements = new List<TElement>();
        }

        /// <summary>
        /// Инициализирует новый экземпляр с заданной ёмкостью.
        /// </summary>
        /// <param name="capacity">Начальная ёмкость.</param>
        /// <exception cref="Exceptions.ParameterException">Параметр <paramref name="capacity"/> отрицательный.</exception>
        public NotifyingList(int capacity)
        {
            // A negative capacity is rejected here and reported with the framework's
            // ParameterException type.
            if (capacity < 0)
                throw new Exceptions.ParameterException(nameof(capacity), capacity);
            m_Elements = new List<TElement>(capacity);
        }

        /// <summary>
        /// Инициализирует новый экземпляр, включающий элементы, скопированные из заданной коллекции.
        /// </summary>
        /// <param name="elements">Коллекция, элементы которой копируются.</param>
        /// <exception cref="Exceptions.ParameterException">Параметр <paramref name="elements"/> равен null.</exception>
        public NotifyingList(IEnumerable<TElement> elements)
        {
            if (elements == null)
                throw new Exceptions.ParameterException(nameof(elements), elements);
            // The input is copied into a new list, and no Changed event is raised for these
            // initial elements.
            m_Elements = new List<TElement>(elements);
        }

        /// <inheritdoc/>
        public event NotifyingCollectionChangedEventHandler<int, TElement> Changed;

        /// <summary>
        /// Возвращает актуальное количество элементов коллекции.
        /// </summary>
        public int Count => m_Elements.Count;

        /// <summary>
        /// Возвращает и задаёт ёмкость.
        /// </summary>
        /// <value>Текущая ёмкость.</value>
        /// <exception cref="Exceptions.PropertyAssignmentException">Свойство присваивается значение, меньшее, чем
        /// <see cref="Count"/>.</exception>
        public int Capacity
        {
            get
            {
                return m_Elements.Capacity;
            }
            set
            {
                // A capacity equal to Count is allowed; anything smaller would drop elements, so
                // it is rejected before it reaches the list. Changing capacity raises no event.
                if (value < m_Elements.Count)
                    throw new Exceptions.PropertyAssignmentException(value, nameof(Capacity));
                m_Elements.Capacity = value;
            }
        }

        /// <summary>
        /// Возвращает значение true для коллекций, предназначенных только для чтения, и значение false для коллекций, допускающих чтение и запись.
        /// </summary>
        /// <value>Значение true для коллекций, предназначенных только для чтения, и значение false для коллекций, допускающих чтение и запись.</value>
        public bool IsReadOnly => false;

        /// <summary>
        /// Возвращает или задаёт элемент в этой коллекции по указанному индексу.
        /// </summary>
        /// <param name="index">Индекс элемента, который требуется возвратить.</param>
        /// <returns>Элемент по указанному индексу в этой коллекции.</returns>
        /// <exception cref="Exceptions.ParameterException">Параметр <paramref name="index"/> находится вне диапазона допустимых значений.</exception>
        public TElement this[int index]
        {
            get
            {
                // The range is checked here so callers get ParameterException rather than the
                // backing list's own exception; valid indices are 0 to Count - 1.
                if ((index < 0) || (m_Elements.Count <= index))
                    throw new Exceptions.ParameterException(nameof(index), index);
                return m_Elements[index];
            }
            set
            {
                if ((index < 0) || (m_Elements.Count <= index))
                    throw new Exceptions.ParameterException(nameof(index), index);
                // The old value must be read before the assignment below, or the Replace args
                // would report the new value twice.
                NotifyingCollectionChangedEventArgs<int, TElement> args = new NotifyingCollectionChangedEventArgs<int, TElement>(
                    NotifyingCollectionChangeType.Replace, new NotifyingElement<int, TElement>(index, m_Elements[index]),
                    new NotifyingElement<int, TElement>(index, value));
                m_Elements[index] = value;
                OnChanged(args);
            }
        }

        /// <inheritdoc/>
        public void CopyTo(TElement[] arr, int index)
        {
            if (arr == null)
                throw new Exceptions.ParameterException(nameof(arr), arr);
            // index must fall inside arr, so an empty target array throws even when this list is
            // empty. Whether enough room follows index is left to List.CopyTo.
            if ((index < 0) || (arr.Length <= index))
                throw new Exceptions.ParameterException(nameof(index), index);
            m_Elements.CopyTo(arr, index);
        }

        /// <inheritdoc/>
        public IEnumerator<TElement> GetEnumerator()
        {
            return m_Elements.GetEnumerator();
        }

        /// <summary>
        /// The explicit non-generic enumerator is taken straight from the backing list, like the
        /// generic one.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)m_Elements).GetEnumerator();
        }

        /// <inheritdoc/>
        public bool Contains(TElement element)
        {
            return m_Elements.Contains(element);
        }

        /// <inheritdoc/>
        public int IndexOf(TElement element)
        {
            return m_Elements.IndexOf(element);
        }

        /// <inheritdoc/>
        public int LastIndexOf(TElement element)
        {
            return m_Elements.LastIndexOf(element);
        }

        /// <inheritdoc/>
        public void Add(TElement element)
        {
            // The new element's index is the current Count, taken before the add; adding x to a
            // list of 3 reports (3, x).
            NotifyingCollectionChangedEventArgs<int, TElement> args = new NotifyingCollectionChangedEventArgs<int, TElement>(
                NotifyingCollectionChangeType.Add, new NotifyingElement<int, TElement>(m_Elements.Count, element));
            m_Elements.Add(element);
            OnChanged(args);
        }

        /// <inheritdoc/>
        public void AddRange(IEnumerable<TElement> elements)
        {
            if (elements == null)
                throw new Exceptions.ParameterException(nameof(elements), elements);
            NotifyingCollectionChangedEventArgs<int, TElement> args;
            // The input is enumerated exactly once into an array, so a lazy sequence, or this list
            // itself, cannot yield different items for the event and for the insertion.
            TElement[] arr = elements.ToArray();
            if (arr.Length != 0)
            {
                args = new NotifyingCollectionChangedEventArgs<int, TElement>(NotifyingCollectionChangeType.Add,
                    GetNewElements(arr, m_Elements.Count));
                // The same array is added, so the event matches the list.
                m_Elements.AddRange(arr);
                OnChanged(args);
            }
        }

        /// <inheritdoc/>
        public void Insert(int index, TElement element)
        {
            // Unlike the indexer, index may equal Count, which appends at the end.
            if ((index < 0) || (m_Elements.Count < index))
                throw new Exceptions.ParameterException(nameof(index), index);
            NotifyingCollectionChangedEventArgs<int, TElement> args = new NotifyingCollectionChangedEventArgs<int, TElement>(
                NotifyingCollectionChangeType.Add, new NotifyingElement<int, TElement>(index, element));
            m_Elements.Insert(index, element);
            OnChanged(args);
        }

        /// <inheritdoc/>
        public void InsertRange(int index, IEnumerable<TElement> elements)
        {
            // index may equal Count here too. An empty input passes the checks but raises no
            // event.
            if ((index < 0) || (m_Elements.Count < index))
                throw new Exceptions.ParameterException(nameof(index), index);
            if (elements == null)
                throw new Exceptions.ParameterException(nameof(elements), elements);
            NotifyingCollectionChangedEventArgs<int, TElement> args;
            TElement[] arr = elements.ToArray();
            if (arr.Length != 0)
            {
                args = new NotifyingCollectionChangedEventArgs<int, TElement>(NotifyingCollectionChangeType.Add,
                    GetNewElements(arr, index));
                // The same array is inserted, as in AddRange.
                m_Elements.InsertRange(index, arr);
                OnChanged(args);
            }
        }

        /// <inheritdoc/>
        public void Replace(int index, TElement element)
        {
            // Same effect and event as the indexer setter, exposed as a method.
            if ((index < 0) || (m_Elements.Count <= index))
                throw new Exceptions.ParameterException(nameof(index), index);
            NotifyingCollectionChangedEventArgs<int, TElement> args = new NotifyingCollectionChangedEventArgs<int, TElement>(
                NotifyingCollectionChangeType.Replace, new NotifyingElement<int, TElement>(index, m_Elements[index]),
                new NotifyingElement<int, TElement>(index, element));
            m_Elements[index] = element;
            OnChanged(args);
        }

        /// <inheritdoc/>
        public void ReplaceRange(int index, int count, IEnumerable<TElement> elements)
        {
            // index must name an existing element, so on an empty list this call throws even with
            // count 0. index + count may reach Count but not exceed it.
            if ((index < 0) || (m_Elements.Count <= index))
                throw new Exceptions.ParameterException(nameof(index), index);
            if ((count < 0) || (m_Elements.Count < index + count))
                throw new Exceptions.ParameterException(nameof(count), count);
            if (elements == null)
                throw new Exceptions.ParameterException(nameof(elements), elements);
            NotifyingCollectionChangedEventArgs<int, TElement> args;
            TElement[] arr = elements.ToArray();
            // Four cases are handled. Both sides non-empty gives one Replace event. Only old
            // elements gives Remove, only new elements gives Add, and neither gives no event. For
            // example, index 1, count 2 and three new items reports old (1,·),(2,·) and new
            // (1,·),(2,·),(3,·).
            if ((count != 0) && (arr.Length != 0))
            {
                args = new NotifyingCollectionChangedEventArgs<int, TElement>(NotifyingCollectionChangeType.Replace,
                    GetOldElements(index, count), GetNewElements(arr, index));
                // The old range is removed before insertion so that the new items start exactly at
                // index.
                m_Elements.RemoveRange(index, count);
                m_Elements.InsertRange(index, arr);
                OnChanged(args);
            }
            else if (count != 0)
            {
                args = new NotifyingCollectionChangedEventArgs<int, TElement>(NotifyingCollectionChangeType.Remove,
                    GetOldElements(index, count));
                m_Elements.RemoveRange(index, count);
                OnChanged(args);
            }
            else if (arr.Length != 0)
            {
                args = new NotifyingCollectionChangedEventArgs<int, TElement>(NotifyingCollectionChangeType.Add,
                    GetNewElements(arr, index));
                m_Elements.InsertRange(index, arr);
                OnChanged(args);
            }
        }

        /// <inheritdoc/>
        public void Move(int index, int destination)
        {
            // Both positions must name existing elements; destination is the element's final index
            // after the move.
            if ((index < 0) || (m_Elements.Count <= index))
                throw new Exceptions.ParameterException(nameof(index), index);
            if ((destination < 0) || (m_Elements.Count <= destination))
                throw new Exceptions.ParameterException(nameof(destination), destination);
            NotifyingCollectionChangedEventArgs<int, TElement> args;
            // The moved element is saved first because the shift loop below overwrites its slot.
            TElement el = m_Elements[index];
            args = new NotifyingCollectionChangedEventArgs<int, TElement>(NotifyingCollectionChangeType.Move,
                new NotifyingElement<int, TElement>(index, el), new NotifyingElement<int, TElement>(destination, el));
            // n is +1 when moving towards the end and -1 towards the start. Moving index 1 to 3 in
            // [a,b,c,d] shifts c and d down one place, then writes b at 3, giving [a,c,d,b]. When
            // index equals destination, nothing shifts but the Move event is still raised.
            int n = System.Math.Sign(destination - index);
            for (int k = index; k != destination; k += n)
                m_Elements[k] = m_Elements[k + n];
            m_Elements[destination] = el;
            OnChanged(args);
        }

        /// <inheritdoc/>
        public void MoveRange(int index, int count, int destination)
        {
            if ((index < 0) || (m_Elements.Count <= index))
                throw new Exceptions.ParameterException(nameof(index), index);
            if ((destination < 0) || (m_Elements.Count <= destination))
                throw new Exceptions.ParameterException(nameof(destination), destination);
            // The block must fit both where it starts and where it lands: index + count and
            // destination + count may not exceed Count.
            if ((count < 0) || (m_Elements.Count < index + count) || (m_Elements.Count < destination + count))
                throw new Exceptions.ParameterException(nameof(count), count);
            if (count != 0)
            {
                NotifyingCollectionChangedEventArgs<int, TElement> args;
                // The block is copied aside because the shift below overwrites part of its
                // original slots.
                TElement[] arr = new TElement[count];
                for (int k = 0; k < count; k++)
                    arr[k] = m_Elements[index + k];
                args = new NotifyingCollectionChangedEventArgs<int, TElement>(NotifyingCollectionChangeType.Move,
                    GetOldElements(index, count), GetNewElements(arr, destination));
                // Each step moves one element that lies between the two positions to the opposite
                // side of the block. Forward, the element after the block slides left; backward,
                // the element before it slides right. With [a,b,c,d,e], index 1, count 2 and
                // destination 3, d and e shift to 1 and 2, then b and c are written at 3 and 4,
                // giving [a,d,e,b,c].
                int n = System.Math.Sign(destination - index);
                for (int k = index; k != destination; k += n)
                {
                    if (0 < n)
                        m_Elements[k] = m_Elements[k + count];
                    else
                        m_Elements[k + count - 1] = m_Elements[k - 1];
                }
                for (int k = 0; k < count; k++)
                    m_Elements[destination + k] = arr[k];
                OnChanged(args);
            }
        }

        /// <inheritdoc/>
        public void RemoveAt(int index)
        {
            // The removed value is captured before RemoveAt so the event can report it.
            if ((index < 0) || (m_Elements.Count <= index))
                throw new Exceptions.ParameterException(nameof(index), index);
            NotifyingCollectionChangedEventArgs<int, TElement> args = new NotifyingCollectionChangedEventArgs<int, TElement>(
                NotifyingCollectionChangeType.Remove, new NotifyingElement<int, TElement>(index, m_Elements[index]));
            m_Elements.RemoveAt(index);
            OnChanged(args);
        }

        /// <inheritdoc/>
        public void RemoveRange(int index, int count)
        {
            if ((index < 0) || (m_Elements.Count <= index))
                throw new Exceptions.ParameterException(nameof(index), index);
            if ((count < 0) || (m_Elements.Count < index + count))
                throw new Exceptions.ParameterException(nameof(count), count);
            // An empty range passes validation but raises no event; GetOldElements runs before
            // removal because it reads current slots.
            if (count != 0)
            {
                NotifyingCollectionChangedEventArgs<int, TElement> args = new NotifyingCollectionChangedEventArgs<int, TElement>(
                    NotifyingCollectionChangeType.Remove, GetOldElements(index, count));
                m_Elements.RemoveRange(index, count);
                OnChanged(args);
            }
        }

        /// <inheritdoc/>
        public bool Remove(TElement element)
        {
            NotifyingCollectionChangedEventArgs<int, TElement> args;
            // Only the first match is removed. Its index goes into the event, together with the
            // argument passed, which compares equal to the stored item.
            int i = m_Elements.IndexOf(element);
            bool res;
            if (i != -1)
            {
                args = new NotifyingCollectionChangedEventArgs<int, TElement>(NotifyingCollectionChangeType.Remove,
                    new NotifyingElement<int, TElement>(i, element));
                m_Elements.RemoveAt(i);
                res = true;
                OnChanged(args);
            }
            else
                res = false;
            return res;
        }

        /// <inheritdoc/>
        public bool RemoveRange(IEnumerable<TElement> elements)
        {
            if (elements == null)
                throw new Exceptions.ParameterException(nameof(elements), elements);
            NotifyingCollectionChangedEventArgs<int, TElement> args;
            List<NotifyingElement<int, TElement>> list = new List<NotifyingElement<int, TElement>>();
            int i;
            TElement[] arr = elements.ToArray();
            // taken is indexed by position in the list before the call and marks positions already
            // reported. For [a,b,a] and input [a,a], the first a reports 0 and the second skips 0
            // and reports 2.
            bool[] taken = new bool[m_Elements.Count];
            // Each element is looked up in the list before any removal, so the reported indices
            // refer to the list before the call. A duplicate input reports the next matching
            // index not yet reported.
            foreach (TElement el in arr)
            {
                i = m_Elements.IndexOf(el);
                while ((i != -1) && taken[i])
                    i = m_Elements.IndexOf(el, i + 1);
                if (i != -1)
                {
                    taken[i] = true;
                    list.Add(new NotifyingElement<int, TElement>(i, el));
                }
            }
            if (list.Count != 0)
            {
                args = new NotifyingCollectionChangedEventArgs<int, TElement>(NotifyingCollectionChangeType.Remove,
                    list.ToArray());
                // Removal goes one item at a time, each taking the first current match, over the
                // array read above.
                foreach (TElement el in arr)
                    m_Elements.Remove(el);
                OnChanged(args);
            }
            // The result is true when at least one input item matched an element.
            return 0 < list.Count;
        }

        /// <inheritdoc/>
        public void Clear()
        {
            // Clear reports Reset and lists every element with its former index; an empty list
            // raises nothing.
            if (m_Elements.Count != 0)
            {
                NotifyingCollectionChangedEventArgs<int, TElement> args = new NotifyingCollectionChangedEventArgs<int, TElement>(
                    NotifyingCollectionChangeType.Reset, GetOldElements(0, m_Elements.Count));
                m_Elements.Clear();
                OnChanged(args);
            }
        }

        /// <summary>
        /// Pairs each item with consecutive indices from destination. Items [x,y] with destination
        /// 3 give (3,x),(4,y). It does not read the backing list.
        /// </summary>
        private NotifyingElement<int, TElement>[] GetNewElements(IReadOnlyList<TElement> elements, int destination)
        {
            NotifyingElement<int, TElement>[] arr = new NotifyingElement<int, TElement>[elements.Count];
            for (int k = 0; k < elements.Count; k++)
                arr[k] = new NotifyingElement<int, TElement>(destination + k, elements[k]);
            return arr;
        }

        /// <summary>
        /// Reads the backing list, so callers must use it before changing that range. index 2 and
        /// count 2 give (2, item at 2), (3, item at 3).
        /// </summary>
        private NotifyingElement<int, TElement>[] GetOldElements(int index, int count)
        {
            NotifyingElement<int, TElement>[] arr = new NotifyingElement<int, TElement>[count];
            for (int k = 0; k < count; k++)
                arr[k] = new NotifyingElement<int, TElement>(index + k, m_Elements[index + k]);
            return arr;
        }

        /// <summary>
        /// Вызывает событие <see cref="Changed"/>.
        /// </summary>
        /// <param name="args">Параметры события.</param>
        /// <exception cref="Exceptions.ParameterException"><paramref name="args"/> равен null.</exception>
        protected virtual void OnChanged(NotifyingCollectionChangedEventArgs<int, TElement> args)
        {
            // Changed is invoked only when there are subscribers. Derived classes can override
            // this to act on each change, and any args passed must not be null.
            if (args == null)
                throw new Exceptions.ParameterException(nameof(args), args);
            Changed?.Invoke(this, args);
        }

        /// <summary>
        /// Возвращает отладочную отображаемую строку-представление объекта, используемую в окне отладчика диагностики.
        /// </summary>
        /// <returns>Отладочная отображаемая строка-представление объекта.</returns>
        private string GetDebuggerDisplay()
        {
            // Shows the debug name followed by the current element count.
            return Diagnostics.DebuggerDisplayHelper.GetDebugName(this).And(
                string.Format("has {0} element(s)", m_Elements.Count), false, true);
        }

        /// <summary>
        /// The backing store. Every content change in this class goes through it, followed by
        /// exactly one OnChanged call when the change is not empty.
        /// </summary>
        private readonly List<TElement> m_Elements;
    }
}
