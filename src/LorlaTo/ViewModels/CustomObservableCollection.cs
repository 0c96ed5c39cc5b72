using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
	/// <summary>
	/// Represents the custom implementation of the observable collection of elements. 
	/// </summary>
	/// <typeparam name="TElement">
	/// The type of elements in the nested collection.
	/// </typeparam>
	/// <seealso cref="IEnumerable{TElement}" />
	/// <seealso cref="INotifyCollectionChanged" />
	public class CustomObservableCollection<TElement> :
		IEnumerable<TElement>, INotifyCollectionChanged
		where TElement : ViewModel
	{

		/// <summary>
		/// The custom inner list of elements that filter and sort functions could be fitted to.
		/// </summary>
		private readonly List<TElement> m_List;
		
		/// <summary>
		/// The custom collection of elements that represents the custom observable collection of elements.
		/// </summary>
		private readonly List<TElement> m_Elements;

		/// <summary>
		/// The current filter function which to apply to the elements.
		/// </summary>
		private Predicate<TElement> m_Filter;

		/// <summary>
		/// The current sorting comparer which to apply to the elements.
		/// </summary>
		private IComparer<TElement> m_Sort;


		/// <summary>
		/// Occurs when change that reflects a change to a collection occurs.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged;


		/// <summary>
		/// Gets the number of elements in the collection.
		/// </summary>
		public int Count => m_Elements.Count;

		/// <summary>
		/// Gets or sets the filter function to be applied to elements.
		/// </summary>
		public Predicate<TElement> Filter { get => m_Filter; set => m_Filter = value; }

		/// <summary>
		/// Gets or sets the sorting function to be applied to elements.
		/// </summary>
		public IComparer<TElement> Sort { get => m_Sort; set => m_Sort = value; }

		/// <summary>
		/// Gets the element at the specified index.
		/// </summary>
		/// <param name="index">
		/// The index of the element to be retrieved.
		/// </param>
		/// <returns>
		/// The read-only element retrieved by the passed index.
		/// </returns>
		public TElement this[int index]
		{
			get
			{
				// The index is checked against the visible, filtered and sorted list, not against
				// every element that was added.
				if ((index < 0) || (Count <= index))
					throw new ParameterException(nameof(index), index);
				return m_Elements[index];
			}
		}

		
		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="CustomObservableCollection{TElement}"/> class.
		/// </summary>
		public CustomObservableCollection()
		{
			// Two lists are kept: m_List holds every element that was added, and m_Elements holds
			// only what the last Refresh let through, in sorted order.
			m_List = new List<TElement>();
			m_Elements = new List<TElement>();
			
			m_Filter = null;
			m_Sort = null;
		}
		
		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="CustomObservableCollection{TElement}"/> class.
		/// and with the specified filter function and comparer.
		/// </summary>
		/// <param name="filter">
		/// The filter function which to apply to the elements.
		/// </param>
		/// <param name="comparer">
		/// The comparer which to apply to the elements.
		/// </param>
		public CustomObservableCollection(Predicate<TElement> filter, IComparer<TElement> comparer)
		{
			m_List = new List<TElement>();
			m_Elements = new List<TElement>();
			
			m_Filter = filter;
			m_Sort = comparer;
		}

		/// <summary>
		/// Returns an enumerator that iterates through the elements.
		/// </summary>
		/// <returns>
		/// An enumerator that can be used to iterate through the elements.
		/// </returns>
		public IEnumerator<TElement> GetEnumerator()
		{
			return m_Elements.GetEnumerator();
		}

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns>
		/// An <see cref="IEnumerator" /> object that can be used to iterate through the collection.
		/// </returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable)m_Elements).GetEnumerator();
		}

		/// <summary>
		/// Finds and returns the index of the specified element in the collection.
		/// </summary>
		/// <param name="element">
		/// The element whose index must be found.
		/// </param>
		/// <returns>
		/// The index of the element would be found in the collection.
		/// <para>
		/// Otherwise, <i>-1</i> if the passed element is not found amongst elements of the collection.
		/// </para>
		/// </returns>
		public int IndexOf(TElement element)
		{
			if (element == null)
				throw new ParameterException(nameof(element), element);
			
			int value = m_Elements.IndexOf(element);
			return value;
		}

		/// <summary>
		/// Appends an element to the end of the collection.
		/// </summary>
		/// <param name="element">
		/// The element to be added to the end of the collection.
		/// </param>
		public void Add(TElement element)
		{
			if (element == null)
				throw new ParameterException(nameof(element), element);
			
			// The new element goes into both lists and is reported at its index, so enumeration,
			// Count and the indexer match what listeners are told; the filter and the sort apply
			// at the next Refresh.
			m_List.Add(element);
			m_Elements.Add(element);
			
			RaiseCollectionChangedEvent(NotifyCollectionChangedAction.Add, element, m_Elements.Count - 1);
		}
		
		/// <summary>
		/// Removes the element from the collection.
		/// </summary>
		/// <param name="element">
		/// The element to be removed from the collection.
		/// </param>
		public void Remove(TElement element)
		{
			if (element == null)
				throw new ParameterException(nameof(element), element);
			
			// The index is looked up in the visible list before anything is removed, because the
			// Remove event has to report that position.
			int index = m_Elements.IndexOf(element);
			m_List.Remove(element);
			// An element that was added but filtered out, or not yet refreshed, has index -1, so
			// it is dropped from the full list only and no event is raised.
			if (index != -1)
			{
				// Only the first matching entry is removed from each list, so an element added
				// twice leaves one copy behind.
				m_Elements.Remove(element);
			
				RaiseCollectionChangedEvent(NotifyCollectionChangedAction.Remove, element, index);
			}
		}
		
		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		public void Clear()
		{
			m_List.Clear();
			m_Elements.Clear();
			
			// Reset is raised even if the collection was already empty.
			RaiseCollectionChangedEvent(NotifyCollectionChangedAction.Reset);
		}

		/// <summary>
		/// Refreshes collection of elements according to current filter function and comparer.
		/// </summary>
		public void Refresh()
		{
			// The visible list is rebuilt from the full list every time, so a change to Filter or
			// Sort has no effect until Refresh runs.
			m_Elements.Clear();
			
			if (m_Filter != null)
			{
				foreach (TElement element in m_List)
				{
					if (m_Filter(element))
						m_Elements.Add(element);
				}
			}
			else
			{
				// With no filter, every element is kept, duplicates included, in the order it was
				// added.
				m_Elements.AddRange(m_List);
			}
			
			// List.Sort is not stable, so elements the comparer rates as equal may change their
			// relative order on each refresh.
			if (m_Sort != null)
				m_Elements.Sort(m_Sort);
			
			// A single Reset stands for the whole rebuild, because the rows that moved are not
			// tracked one by one.
			RaiseCollectionChangedEvent(NotifyCollectionChangedAction.Reset);
		}


		/// <summary>
		/// Gets all elements.
		/// </summary>
		/// <returns>
		/// The list of all elements.
		/// </returns>
		public List<TElement> GetAll()
		{
			// Returns a copy of every element added, including those the filter hides, so changes
			// to the returned list do not touch this collection.
			return new List<TElement>(m_List);
		}

		/// <summary>
		/// Raises the particular collection changed event.
		/// </summary>
		/// <param name="action">
		/// The action caused the event.
		/// </param>
		/// <param name="element">
		/// The element caused the event.
		/// </param>
		/// <param name="index">
		/// The index of the element in the collection.
		/// </param>
		protected void RaiseCollectionChangedEvent(NotifyCollectionChangedAction action, TElement element = default(TElement), int index = -1)
		{
			NotifyCollectionChangedEventArgs args;
			// A null element makes the args a plain Reset-style notice with no item. Add and
			// Remove always pass a non-null element, so they never take this branch.
			if (element == null)
			{
				args = new NotifyCollectionChangedEventArgs(action);
			}
			else
			{
				// The default index of -1 marks the event as carrying no position.
				if (index == -1)
				{
					args = new NotifyCollectionChangedEventArgs(action, element);
				}
				else
				{
					args = new NotifyCollectionChangedEventArgs(action, element, index);
				}
			}
			OnCollectionChanged(args);
		}

		/// <summary>
		/// Raises the CollectionChanged event with the provided arguments.
		/// </summary>
		/// <param name="args">
		/// The event arguments.
		/// </param>
		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
		{
			if (args == null)
				throw new ParameterException(nameof(args), args);
			
			CollectionChanged?.Invoke(this, args);
		}
	}
}
