/*
 * Keeps a sorted list of distinct option strings, one for each value that GetOptionForElement
 * returns across the elements, and offers two commands that check elements by option.
 * SelectByOptionCommand makes the checked set exactly the elements with the chosen option.
 * AddToSelectionByOptionCommand only checks more elements. Each run asks CanSelect subscribers
 * first, with the number of elements that would end up checked. If they allow it, it raises
 * BeginSelect, then passes every needed change to SetCheckStateForElements in one call, then
 * raises EndSelect.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Base.Misc;

namespace LorlaTo.ViewModels
{
  public abstract class OptionsViewModel<TElement> : ViewModel where TElement : class
  {
    /// <summary>
    /// Enumerated again on every Refresh and every command run, so commands act on the current
    /// contents, while Options changes only when Refresh runs.
    /// </summary>
    private readonly IEnumerable<TElement> m_Elements;
    private readonly ObservableCollection<string> m_Options;

    protected abstract string GetOptionForElement(TElement element);
    protected abstract bool GetCheckStateForElement(TElement element);
    protected abstract void SetCheckStateForElements(IList<TElement> olds, IList<TElement> news);
    
    public event CanSelectByOptionEventHandler CanSelect;
    public event EventHandler BeginSelect;
    public event EventHandler EndSelect;
    
    public ReadOnlyObservableCollection<string> Options => new ReadOnlyObservableCollection<string>(m_Options);

    public ICommand SelectByOptionCommand
    {
      get
      {
        Operation<string> execute = delegate (string option)
        {
          // The count is the number of elements carrying the option, e.g. options A, B, A with "A"
          // chosen gives 2. If a handler refuses, nothing is changed and neither BeginSelect nor
          // EndSelect is raised.
          if (RaiseCanSelectEvent(m_Elements.Count((TElement element) => string.Equals(GetOptionForElement(element), option))))
          {
            RaiseBeginSelectEvent();

            List<TElement> olds = new List<TElement>();
            List<TElement> news = new List<TElement>();
            foreach (TElement element in m_Elements)
            {
              bool isElementEqualsOption = string.Equals(GetOptionForElement(element), option);
              // Only elements in the wrong state are collected: checked elements with another
              // option go to olds and unchecked elements with this option go to news.
              if (GetCheckStateForElement(element) != isElementEqualsOption)
              {
                if (isElementEqualsOption)
                {
                  news.Add(element);
                }
                else
                {
                  olds.Add(element);
                }
              }
            }
            // With nothing to change the abstract setter is skipped, but BeginSelect and EndSelect
            // are still raised as a pair.
            if (olds.Count > 0 || news.Count > 0)
            {
              SetCheckStateForElements(olds, news);
            }

            RaiseEndSelectEvent();
          }
        };
        // Enabled only for options present in the last Refresh result, so an option added to the
        // elements since then is refused until Refresh runs again.
        Condition<string> canExecute = (string option) => m_Options.Contains(option);
        return Cmd.Create(execute, canExecute);
      }
    }

    public ICommand AddToSelectionByOptionCommand
    {
      get
      {
        Operation<string> execute = delegate (string option)
        {
          // This count is the checked set after adding: elements already checked plus those
          // carrying the option, with each element counted once.
          if (RaiseCanSelectEvent(m_Elements.Count((TElement element) => GetCheckStateForElement(element) || string.Equals(GetOptionForElement(element), option))))
          {
            RaiseBeginSelectEvent();

            List<TElement> olds = new List<TElement>();
            List<TElement> news = new List<TElement>();
            foreach (TElement element in m_Elements)
            {
              bool isElementEqualsOption = string.Equals(GetOptionForElement(element), option);
              // True only for unchecked elements with the option, so olds stays empty and no
              // element is ever unchecked by this command.
              if (isElementEqualsOption && GetCheckStateForElement(element) != isElementEqualsOption)
              {
                news.Add(element);
              }
            }
            if (news.Count > 0)
            {
              SetCheckStateForElements(olds, news);
            }

            RaiseEndSelectEvent();
          }
        };
        Condition<string> canExecute = (string option) => m_Options.Contains(option);
        return Cmd.Create(execute, canExecute);
      }
    }

    protected OptionsViewModel(IEnumerable<TElement> collection)
      : base()
    {
      if (collection == null)
        throw new ParameterException("collection", collection);

      this.m_Elements = collection;
      this.m_Options = new ObservableCollection<string>();

      // Refresh calls the abstract GetOptionForElement during base construction, before a derived
      // constructor body has run, so overrides must not rely on state set there.
      Refresh();
    }

    public void Refresh()
    {
      m_Options.Clear();
      foreach (TElement element in m_Elements)
      {
        string option = GetOptionForElement(element);
        // Contains uses case-sensitive default string equality, so "abc" and "ABC" are both kept
        // even though the sort ignores case.
        if (!m_Options.Contains(option))
        {
          int i = 0;
          for (; i < m_Options.Count; i++)
          {
            // Insertion sort: the new option goes before the first entry it compares less than or
            // equal to, so the list stays ordered by this comparer, and each Insert raises its own
            // collection change.
            if (AlphaNumericStringComparer.IgnoreCaseComparer.Compare(option, m_Options[i]) <= 0)
            {
              break;
            }
          }
          m_Options.Insert(i, option);
        }
      }
    }

    protected bool RaiseCanSelectEvent(int count)
    {
      CanSelectByOptionEventArgs args = new CanSelectByOptionEventArgs(count);
      OnCanSelect(args);
      return args.IsAllowed;
    }
    protected virtual void OnCanSelect(CanSelectByOptionEventArgs args)
    {
      if (args == null) throw new ParameterException("args", args);
      // With no subscribers the args are left as constructed, so RaiseCanSelectEvent returns their
      // default IsAllowed.
      if (CanSelect != null) CanSelect(this, args);
    }

    protected void RaiseBeginSelectEvent()
    {
      OnBeginSelect(EventArgs.Empty);
    }
    protected virtual void OnBeginSelect(EventArgs args)
    {
      if (args == null) throw new ParameterException("args", args);
      if (BeginSelect != null) BeginSelect(this, args);
    }

    protected void RaiseEndSelectEvent()
    {
      OnEndSelect(EventArgs.Empty);
    }
    protected virtual void OnEndSelect(EventArgs args)
    {
      if (args == null) throw new ParameterException("args", args);
      if (EndSelect != null) EndSelect(this, args);
    }
  }
}
