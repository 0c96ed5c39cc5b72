using System;
using System.Collections;
using System.Collections.Specialized;

namespace BaseFramework.Controls
{
    /// <summary>
    /// The items of a ReorderableListBox: the source's items followed by one EndingItem, so that an
    /// item can be dropped after the last one. Moves go to the source list.
    /// </summary>
    public class ReorderableItemCollection : IEnumerable, INotifyCollectionChanged
    {
        /// <summary>
        /// Stands after the last item; dropping before it appends.
        /// </summary>
        public sealed class EndingItem
        {
        }

        private readonly IEnumerable m_Source;
        private readonly EndingItem m_EndingItem = new EndingItem();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public ReorderableItemCollection(IEnumerable source)
        {
            m_Source = source;
            if (source is INotifyCollectionChanged notifying)
                notifying.CollectionChanged += (sender, args) => CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public IEnumerator GetEnumerator()
        {
            if (m_Source != null)
            {
                foreach (Object item in m_Source)
                    yield return item;
            }
            yield return m_EndingItem;
        }

        /// <summary>
        /// Moves the item to stand before the other one.
        /// </summary>
        public void Move(Object item, Object before)
        {
            if (ReferenceEquals(item, before))
                return;

            Remove(item);
            Insert(item, before);
        }

        public void Remove(Object item)
        {
            (m_Source as IList)?.Remove(item);
        }

        /// <summary>
        /// Inserts the item before the other one, or at the end when that is the ending item.
        /// </summary>
        public void Insert(Object item, Object before)
        {
            if (m_Source is IList list)
            {
                int index = before is EndingItem ? list.Count : list.IndexOf(before);
                list.Insert(index < 0 ? list.Count : index, item);
            }
        }
    }
}
