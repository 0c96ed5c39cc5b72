/*
 * Derives a sorted list of distinct option strings from a live sequence of elements and offers
 * commands that check elements by their option. Subclasses supply the abstract members that map an
 * element to its option and read or write its check state. Each command first raises CanSelect
 * with the number of elements that would end up checked. Only if the args come back allowed does
 * it raise BeginSelect, make one batched SetCheckStateForElements call and raise EndSelect.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;

using LorlaTo.Core;

namespace LorlaTo.ViewModels
{
  public abstract class OptionsViewModel<TElement> : ViewModel where TElement : class
  {
    /// <summary>
    /// Held by reference and enumerated again on every Refresh and command run, so later changes to
    /// the source show up there.
    /// </summary>
    private readonly IEnumerable<TElement> m_Elements;
    private readonly ObservableCollection<string> m_Options;

    public event CanSelectByOptionEventHandler CanSelect;
    public event EventHandler BeginSelect;
    public event EventHandler EndSelect;

    /// <summary>
    /// A new read-only wrapper is created on each get, over the same underlying options.
    /// </summary>
    public ReadOnlyObservableCollection<string> Options { get { return new ReadOnlyObservableCollection<string>(m_Options); } }

    /// <summary>
    /// Replaces the selection: elements whose option matches are checked and all others are
    /// unchecked. A new command is built on each access, and it can run only for an option
    /// currently in Options.
    /// </summary>
    public ICommand SelectByOptionCommand
    {
      get
      {
        var operation = new Cmd.Operation<string>(option =>
        {
          var count = m_Elements.Count(element => string.Equals(GetOptionForElement(element), option));
          if (RaiseCanSelectEvent(count))
          {
            RaiseBeginSelectEvent();
            // olds collects checked elements that don't match and must be unchecked, news collects
            // unchecked elements that match and must be checked; elements already in the right
            // state are left out.
            var olds = new List<TElement>();
            var news = new List<TElement>();
            foreach (var element in m_Elements)
            {
              var state = string.Equals(GetOptionForElement(element), option);
              if (GetCheckStateForElement(element) != state)
              {
                if (state)
                {
                  news.Add(element);
                }
                else
                {
                  olds.Add(element);
                }
              }
            }
            if (olds.Count != 0 || news.Count != 0)
            {
              SetCheckStateForElements(olds, news);
            }
            RaiseEndSelectEvent();
          }
        });
        var condition = new Cmd.Condition<string>(option => m_Options.Contains(option));
        return Cmd.Create(operation, condition);
      }
    }

    /// <summary>
    /// Extends the selection: the count passed to CanSelect covers elements already checked plus
    /// those matching the option, and olds stays empty so nothing is unchecked.
    /// </summary>
    public ICommand AddToSelectionByOptionCommand
    {
      get
      {
        var operation = new Cmd.Operation<string>(option =>
        {
          var count = m_Elements.Count(element => GetCheckStateForElement(element) || string.Equals(GetOptionForElement(element), option));
          if (RaiseCanSelectEvent(count))
          {
            RaiseBeginSelectEvent();
            var olds = new List<TElement>();
            var news = new List<TElement>();
            foreach (var element in m_Elements)
            {
              var state = string.Equals(GetOptionForElement(element), option);
              if (state && GetCheckStateForElement(element) != state)
              {
                news.Add(element);
              }
            }
            if (news.Count != 0)
            {
              SetCheckStateForElements(olds, news);
            }
            RaiseEndSelectEvent();
          }
        });
        var condition = new Cmd.Condition<string>(option => m_Options.Contains(option));
        return Cmd.Create(operation, condition);
      }
    }

    /// <summary>
    /// Refresh runs here and calls the abstract GetOptionForElement before any derived constructor
    /// body has run.
    /// </summary>
    protected OptionsViewModel(IEnumerable<TElement> collection)
    {
      if (collection == null)
      {
        throw new ParameterException(nameof(collection), collection);
      }
      m_Elements = collection;
      m_Options = new ObservableCollection<string>();
      Refresh();
    }

    /// <summary>
    /// Rebuilds Options as an insertion sort: each new option goes before the first existing one
    /// that AlphaNumericStringComparer.IgnoreCaseComparer ranks equal or higher. With [A, C] and
    /// item B, if B ranks after A and before C, it is inserted at index 1. Duplicates are checked
    /// with Contains, which uses default case-sensitive string equality, so options differing only
    /// in case are both kept.
    /// </summary>
    public void Refresh()
    {
      m_Options.Clear();
      foreach (var element in m_Elements)
      {
        var item = GetOptionForElement(element);
        if (!m_Options.Contains(item))
        {
          var index = 0;
          for (var i = 0; i < m_Options.Count; i++)
          {
            if (0 >= AlphaNumericStringComparer.IgnoreCaseComparer.Compare(item, m_Options[i]))
            {
              break;
            }
            index++;
          }
          m_Options.Insert(index, item);
        }
      }
    }

    protected bool RaiseCanSelectEvent(int count)
    {
      var args = new CanSelectByOptionEventArgs(count);
      OnCanSelect(args);
      return args.IsAllowed;
    }

    protected virtual void OnCanSelect(CanSelectByOptionEventArgs args)
    {
      if (args == null)
      {
        throw new ParameterException(nameof(args), args);
      }
      CanSelect?.Invoke(this, args);
    }

    protected void RaiseBeginSelectEvent()
    {
      OnBeginSelect(EventArgs.Empty);
    }

    protected virtual void OnBeginSelect(EventArgs args)
    {
      if (args == null)
      {
        throw new ParameterException(nameof(args), args);
      }
      BeginSelect?.Invoke(this, args);
    }

    protected void RaiseEndSelectEvent()
    {
      OnEndSelect(EventArgs.Empty);
    }

    protected virtual void OnEndSelect(EventArgs args)
    {
      if (args == null)
      {
        throw new ParameterException(nameof(args), args);
      }
      EndSelect?.Invoke(this, args);
    }

    protected abstract string GetOptionForElement(TElement element);

    protected abstract bool GetCheckStateForElement(TElement element);

    protected abstract void SetCheckStateForElements(IList<TElement> olds, IList<TElement> news);
  }
}
