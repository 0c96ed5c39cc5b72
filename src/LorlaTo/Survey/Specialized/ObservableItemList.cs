/*
 * Wraps a List<T> and raises Added after an item enters the list and Removed after one leaves,
 * passing the affected item. An owner such as ListControl can use these events to attach and
 * detach per-item handlers. Add, Insert, Remove, RemoveAt, Clear and the indexer setter each
 * finish the list change before raising the event, so handlers see the updated list. Reading,
 * searching and sorting pass straight to the inner list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace LorlaTo.Survey.Specialized
{
	public sealed class ObservableItemList<T> : IList<T>, IReadOnlyList<T>
	{
		private List<T> m_Items;

		public int Count
		{
			get { return m_Items.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public T this[int index]
		{
			get
			{
				if (index < 0 || m_Items.Count <= index)
					throw new IndexOutOfRangeException("The index value is out range.");

				return m_Items[index];
			}
			// Replacing with a different instance raises Removed for the old item, then Added for
			// the new one; assigning the same reference raises nothing.
			set
			{
				if (index < 0 || m_Items.Count <= index)
					throw new IndexOutOfRangeException("The index value is out range.");

				T removing = m_Items[index];
				if (!object.ReferenceEquals(removing, value))
				{
					m_Items[index] = value;
					ItemEventArgs<T> args = new ItemEventArgs<T>(removing);
					OnRemoved(args);
					args = new ItemEventArgs<T>(value);
					OnAdded(args);
				}
			}
		}

		[Category("Behavior")]
		public event ItemEventHandler<T> Added;

		[Category("Behavior")]
		public event ItemEventHandler<T> Removed;

		public ObservableItemList()
		{
			m_Items = new List<T>();
		}

		/// <summary>
		/// Items copied from a collection raise no Added, since no handler can be attached during
		/// construction.
		/// </summary>
		public ObservableItemList(IEnumerable<T> collection)
		{
			if (collection == null)
				throw new ArgumentNullException("collection", "The parameter value is null.");

			m_Items = new List<T>(collection);
		}

		public ObservableItemList(int capacity)
		{
			if (capacity < 0)
				throw new ArgumentOutOfRangeException("capacity", capacity, "The parameter value is out range.");

			m_Items = new List<T>(capacity);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return m_Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_Items.GetEnumerator();
		}

		public void CopyTo(T[] array, int index)
		{
			if (array == null)
				throw new ArgumentNullException("array", "The parameter value is null.");

			// Requires index + Count <= array.Length; for example, Count 3 into a five-element
			// array allows index 0 to 2.
			if (index < 0 || (array.Length - m_Items.Count) < index)
				throw new ArgumentOutOfRangeException("index", index, "The parameter value is out range.");

			m_Items.CopyTo(array, index);
		}

		public bool Contains(T item)
		{
			return m_Items.Contains(item);
		}

		public int IndexOf(T item)
		{
			return m_Items.IndexOf(item);
		}

		public void Add(T item)
		{
			m_Items.Add(item);
			ItemEventArgs<T> args = new ItemEventArgs<T>(item);
			OnAdded(args);
		}

		public void Insert(int index, T item)
		{
			// An index equal to Count is allowed and appends.
			if (index < 0 || m_Items.Count < index)
				throw new ArgumentOutOfRangeException("index", index, "The parameter value is out range.");

			m_Items.Insert(index, item);
			ItemEventArgs<T> args = new ItemEventArgs<T>(item);
			OnAdded(args);
		}

		public bool Remove(T item)
		{
			// Removed is raised only when an equal item was found; List<T>.Remove takes out only
			// the first match.
			bool removed = m_Items.Remove(item);
			if (removed)
			{
				ItemEventArgs<T> args = new ItemEventArgs<T>(item);
				OnRemoved(args);
			}
			return removed;
		}

		public void RemoveAt(int index)
		{
			if (index < 0 || m_Items.Count <= index)
				throw new ArgumentOutOfRangeException("index", index, "The parameter value is out range.");

			T item = m_Items[index];
			m_Items.RemoveAt(index);
			ItemEventArgs<T> args = new ItemEventArgs<T>(item);
			OnRemoved(args);
		}

		public void Clear()
		{
			// Removes from the end one item at a time, so each item gets its own Removed event and
			// no remaining element shifts; handlers see the count drop by one per event.
			for (int i = m_Items.Count - 1; 0 <= i; i--)
			{
				T item = m_Items[i];
				m_Items.RemoveAt(i);
				ItemEventArgs<T> args = new ItemEventArgs<T>(item);
				OnRemoved(args);
			}
		}

		public T Find(Predicate<T> predicate)
		{
			if (predicate == null)
				throw new ArgumentNullException("predicate", "The parameter value is null.");

			return m_Items.Find(predicate);
		}

		public void Sort(Comparison<T> comparison)
		{
			if (comparison == null)
				throw new ArgumentNullException("comparison", "The parameter value is null.");

			m_Items.Sort(comparison);
		}

		public void Sort(IComparer<T> comparer)
		{
			if (comparer == null)
				throw new ArgumentNullException("comparer", "The parameter value is null.");

			m_Items.Sort(comparer);
		}

		private void OnAdded(ItemEventArgs<T> args)
		{
			ItemEventHandler<T> handler = Added;
			if (handler != null) handler(this, args);
		}

		private void OnRemoved(ItemEventArgs<T> args)
		{
			ItemEventHandler<T> handler = Removed;
			if (handler != null) handler(this, args);
		}

		public override string ToString()
		{
			return string.Format("Count = {0}", m_Items.Count);
		}
	}
}
