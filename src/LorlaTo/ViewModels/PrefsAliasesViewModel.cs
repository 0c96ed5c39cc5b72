/*
 * Mirrors an AliasStorage, read as pairs of a Mac key and a String alias, as a list of
 * AliasViewModel items for editing. Add, Remove, Clear and Import first change the storage and
 * then bring the list in line, while the context supplies user prompts, import, export and the
 * start of in-place editing. Changing AliasesSortingRuleCurrent reorders the existing list through
 * this class's own Compare.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using BaseFramework.Controls;
using BaseFramework.Exceptions;
using BaseFramework.ViewModels;
using static BaseFramework.ViewModels.Cmd;
using LorlaTo.Base.Entities;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
  public class PrefsAliasesViewModel : ViewModel, IComparer<AliasViewModel>, IDisposable
  {
    private Boolean m_IsDisposed;
    private readonly AliasStorage m_Storage;
    private readonly IPrefsAliasesViewModelContext m_Context;
    private readonly ObservableCollection<AliasViewModel> m_Aliases;
    private AliasViewModel m_AliasCurrent;
    private SortingRule<AliasesSortingType> m_AliasesSortingRuleCurrent;

    public ReadOnlyObservableCollection<AliasViewModel> Aliases => new ReadOnlyObservableCollection<AliasViewModel>(m_Aliases);
    public AliasViewModel AliasCurrent
    {
      get { return m_AliasCurrent; }
      set
      {
        if (!Object.ReferenceEquals(m_AliasCurrent, value))
        {
          m_AliasCurrent = value;
          RaisePropertyChangedEvent(nameof(AliasCurrent));
        }
      }
    }
    public SortingRule<AliasesSortingType> AliasesSortingRuleCurrent
    {
      get { return m_AliasesSortingRuleCurrent; }
      set
      {
        if (m_AliasesSortingRuleCurrent != value)
        {
          m_AliasesSortingRuleCurrent = value;
          RaisePropertyChangedEvent(nameof(AliasesSortingRuleCurrent));
          // Items are written back slot by slot, so bound views keep the same collection instance
          // and see replacements rather than a new list.
          ReSortCollection();
        }
      }
    }

    /// <summary>
    /// The command parameter is the control passed to BeginEdit, and the command has no can-execute
    /// condition.
    /// </summary>
    public ICommand AddCommand => Cmd.Create<Object>(AddCommandExecute, null);

    public ICommand RemoveCommand
    {
      get
      {
        Operation execute = delegate ()
        {
          if (m_AliasCurrent != null)
          {
            // The storage entry is removed before the list item, keyed by the alias's Bssid.
            m_Storage.Forget(m_AliasCurrent.Bssid);

            m_Aliases.Remove(m_AliasCurrent);
            // When aliases remain, the selection moves to the first one.
            if (m_Aliases.Count > 0)
            {
              AliasCurrent = m_Aliases[0];
            }
          }
        };
        Condition canExecute = () => m_AliasCurrent != null;
        return Cmd.Create(execute, canExecute);
      }
    }
    public ICommand ClearCommand
    {
      get
      {
        Operation execute = delegate ()
        {
          // Needs both a non-empty storage and the user's confirmation from the context. Only then
          // are storage, list and selection all cleared.
          if (m_Storage.Count > 0 && m_Context.ConfirmClear())
          {
            m_Storage.Reset();

            m_Aliases.Clear();
            AliasCurrent = null;
          }
        };
        Condition canExecute = () => m_Storage.Count > 0;
        return Cmd.Create(execute, canExecute);
      }
    }
    public ICommand ImportCommand
    {
      get
      {
        Operation execute = delegate ()
        {
          AliasStorage imports = m_Context.ImportAliases();
          // A null result from the context leaves storage and list unchanged. Otherwise the list
          // is rebuilt from the updated storage and its first item is selected.
          if (imports != null)
          {
            m_Storage.Set(imports);
            Reload(m_Storage);
          }
        };
        return Cmd.Create(execute, null);
      }
    }
    public ICommand ExportCommand
    {
      get
      {
        Operation execute = delegate ()
        {
          if (m_Storage.Count > 0)
          {
            m_Context.ExportAliases(m_Storage);
          }
        };
        Condition canExecute = () => m_Storage.Count > 0;
        return Cmd.Create(execute, canExecute);
      }
    }

    public PrefsAliasesViewModel(AliasStorage aliasStorage, IPrefsAliasesViewModelContext context)
      : base()
    {
      if (aliasStorage == null)
        throw new ParameterException(nameof(aliasStorage), aliasStorage);
      if (context == null)
        throw new ParameterException(nameof(context), context);

      m_IsDisposed = false;
      m_Storage = aliasStorage;
      m_Context = context;
      m_Aliases = new ObservableCollection<AliasViewModel>();
      m_AliasCurrent = null;
      m_AliasesSortingRuleCurrent = new SortingRule<AliasesSortingType>(AliasesSortingType.Alias, SortingDirectionType.Ascending);

      Reload(aliasStorage);
    }

    public void Dispose()
    {
      if (!m_IsDisposed)
      {
        m_IsDisposed = true;
      }
    }

    private void Reload(AliasStorage storage)
    {
      m_Aliases.Clear();
      foreach (KeyValuePair<Mac, String> pair in storage)
      {
        m_Aliases.Add(new AliasViewModel(pair.Key, pair.Value, m_Storage, m_Context));
      }
      if (m_Aliases.Count > 0)
      {
        // Set through the property, so an AliasCurrent change is raised here.
        AliasCurrent = m_Aliases[0];
      }
    }

    public int Compare(AliasViewModel origin, AliasViewModel target)
    {
      Int32 result;
      // Ties and unlisted sort types give 0, and the descending rule only flips the sign of a
      // result between two non-null items.
      if (origin != null && target != null)
      {
        switch (m_AliasesSortingRuleCurrent.Sort)
        {
          case AliasesSortingType.Bssid: result = origin.BssidValue.CompareTo(target.BssidValue); break;
          case AliasesSortingType.Alias: result = origin.Alias.CompareTo(target.Alias); break;
          default: result = 0; break;
        }
        if (m_AliasesSortingRuleCurrent.Direction == SortingDirectionType.Descending)
        {
          result *= -1;
        }
      }
      else
      {
        // Nulls sort first in both directions: a null origin against a non-null target gives 0 - 1
        // = -1, the reverse gives 1, and two nulls give 0.
        result = Convert.ToInt32(origin != null) - Convert.ToInt32(target != null);
      }
      return result;
    }

    private void ReSortCollection()
    {
      List<AliasViewModel> list = new List<AliasViewModel>(m_Aliases);
      list.Sort(this);
      for (int i = 0; i < list.Count; i++)
      {
        m_Aliases[i] = list[i];
      }
    }

    private void AddCommandExecute(Object control)
    {
      // The context is asked first, and creation also needs a free Bssid from the storage; if
      // either fails, nothing is added.
      if (m_Context.RequestAliasCreation() && m_Storage.TryGetFreeBssid(out Mac freeBssid))
      {
        String defalt = Doc.AliasDefault;
        m_Storage.Set(freeBssid, defalt);
        AliasViewModel alias = new AliasViewModel(freeBssid, defalt, m_Storage, m_Context);
        // Appended at the end without re-sorting, selected, then handed to the context so editing
        // starts on the given control.
        m_Aliases.Add(alias);
        AliasCurrent = alias;
        m_Context.BeginEdit(control, alias);
      }
    }

  }
}
