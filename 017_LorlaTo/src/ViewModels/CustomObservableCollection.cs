/*
 * Keeps every added view model in a master list and exposes a second, visible list that Refresh
 * rebuilds by applying an optional filter predicate and then an optional comparer. Count, the
 * indexer, IndexOf and enumeration all read the visible list, while GetAll copies the master list,
 * hidden elements included. Add, Remove and Clear change both lists at once and raise a
 * CollectionChanged notification for each change. Setting Filter or Sort changes nothing visible
 * until Refresh is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels
{
  public class CustomObservableCollection<TElement> : IEnumerable<TElement>, INotifyCollectionChanged
    where TElement : ViewModel
  {
    /// <summary>
    /// Master list of every added element, in insertion order, whether or not the filter accepts
    /// it.
    /// </summary>
    private readonly List<TElement> m_List;
    /// <summary>
    /// Visible list: the filtered and sorted subset of m_List as of the last Refresh, plus any
    /// elements added since.
    /// </summary>
    private readonly List<TElement> m_Elements;
    private Predicate<TElement> m_Filter;
    private IComparer<TElement> m_Sort;

    public event NotifyCollectionChangedEventHandler CollectionChanged;

    public int Count { get => m_Elements.Count; }

    /// <summary>
    /// Assigning a filter neither rebuilds the visible list nor raises an event; call Refresh
    /// afterwards.
    /// </summary>
    public Predicate<TElement> Filter
    {
      get => m_Filter;
      set => m_Filter = value;

    }

    public IComparer<TElement> Sort
    {
      get => m_Sort;
      set => m_Sort = value;

    }

    public TElement this[int index]
    { get
      {
        // Bounds are checked against the visible list, so an index that is valid in GetAll can
        // still throw here.
        if (index < 0 || m_Elements.Count <= index)
        {
          throw new ParameterException(nameof(index), index);
        }
        return m_Elements[index];
      }
    }

    public CustomObservableCollection()
    {
      m_List = new List<TElement>();
      m_Elements = new List<TElement>();
      m_Filter = null;
      m_Sort = null;
    }

    public CustomObservableCollection(Predicate<TElement> filter, IComparer<TElement> comparer)
    {
      m_List = new List<TElement>();
      m_Elements = new List<TElement>();
      m_Filter = filter;
      m_Sort = comparer;
    }

    public IEnumerator<TElement> GetEnumerator()
    {
      return m_Elements.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return m_Elements.GetEnumerator();
    }

    public int IndexOf(TElement element)
    {
      if (element==null)
      {
        throw new ParameterException(nameof(element), element);
      }

      return m_Elements.IndexOf(element);
    }

    public void Add(TElement element)
    {
      if (element == null)
      {
        throw new ParameterException(nameof(element), element);
      }

      // The element goes into both lists and is reported at its index, so it is visible and
      // indexable as the notification says; the filter and the sort apply at the next Refresh.
      m_List.Add(element);
      m_Elements.Add(element);
      RaiseCollectionChangedEvent(NotifyCollectionChangedAction.Add, element, m_Elements.Count - 1);
    }

    public void Remove(TElement element)
    {
      if (element == null)
      {
        throw new ParameterException(nameof(element), element);
      }

      // An element the filter hides is dropped from m_List only, with no notification.
      var index = m_Elements.IndexOf(element);
      m_List.Remove(element);
      if (index != -1)
      {
        m_Elements.Remove(element);
        RaiseCollectionChangedEvent(NotifyCollectionChangedAction.Remove, element, index);
      }
    }
    public void Clear()
    {
      m_List.Clear();
      m_Elements.Clear();
      RaiseCollectionChangedEvent(NotifyCollectionChangedAction.Reset);
    }

    /// <summary>
    /// Rebuilds the visible list from m_List, filtering first and sorting second: with m_List [c,
    /// a, b], a filter rejecting b and an alphabetical comparer, m_Elements becomes [a, c]. A
    /// single Reset is raised afterwards, since the whole visible list may have been reordered.
    /// </summary>
    public void Refresh()
    {
      m_Elements.Clear();
      if (m_Filter != null)
      {
        foreach (var element in m_List)
        {
          if (m_Filter(element))
          { 
            m_Elements.Add(element);
          }
        }
      }
      else
      {
        m_Elements.AddRange(m_List);
      }

      if (m_Sort!=null)
      {
        m_Elements.Sort(m_Sort);
      }
      RaiseCollectionChangedEvent(NotifyCollectionChangedAction.Reset);
    }
  
    /// <summary>
    /// Returns a new list, so callers can change it without touching this collection; hidden
    /// elements are included.
    /// </summary>
    public List<TElement> GetAll()
    {
      return new List<TElement>(m_List);
    }

    /// <summary>
    /// Picks the event-args constructor from what is given: no element gives action-only args, as
    /// used for Reset; an element with index -1 gives args without a position; otherwise both the
    /// element and its index are reported.
    /// </summary>
    protected void RaiseCollectionChangedEvent(NotifyCollectionChangedAction action, TElement element = null, int index = -1)
    {
      NotifyCollectionChangedEventArgs args;
      if (element == null)
      {
        args = new NotifyCollectionChangedEventArgs(action);
      }
      else if (index == -1)
      {
        args = new NotifyCollectionChangedEventArgs(action, element);
      }
      else
      {
        args = new NotifyCollectionChangedEventArgs(action, element, index);
      }
      OnCollectionChanged(args);
    }

    protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
    {
      if (args == null)
      {
        throw new ParameterException(nameof(args), args);
      }
      CollectionChanged?.Invoke(this, args);
    }
  }
}
