/*
 * Holds an editable display name together with its rename switches, tooltip and styling flags for
 * binding, and raises Renamed after each actual name change. Enabling rename mode is gated by
 * CanRename for the command and by CanRenamePostDelegate as the final check. ToolTipText falls
 * back to the name until an explicit text is set.
 */
using System;
using System.Windows.Input;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;

namespace LorlaTo.ViewModels;

/// <summary>
/// Defines a view model that is used as a model and controller for a renamable UI component.
/// </summary>
public class RenamableViewModel : ViewModel
{
    #region FIELDS

    private string m_Name;
    private bool m_CanRename;
    /// <summary>
    /// Consulted only when IsRenameEnabled is switched on; the constructor's default always allows
    /// it.
    /// </summary>
    private Func<bool> m_CanRenamePostDelegate;
    private bool m_IsRenameEnabled;
    private int m_MaxNameLength;
    private bool m_IsBold;
    private string? m_ToolTipText;
    private bool m_HasToolTip;

    #endregion
    #region PROPERTIES

    public event EventHandler? Renamed;
    public string Name
    {
        get => m_Name;
        set
        {
            if (value is null) throw new PropertyAssignmentException(value, nameof(Name));

            if (m_Name != value)
            {
                m_Name = value;
                RaisePropertyChangedEvent(nameof(Name));
                // ToolTipText reads through to the name while no explicit text is set, so its
                // binding must be refreshed as well.
                if(m_ToolTipText is null) RaisePropertyChangedEvent(nameof(ToolTipText));
                // Raised after the new value is stored. A handler may assign Name again, as
                // ProjectBaseViewModel does, and the inequality check ends the recursion once the
                // value stops changing.
                OnRenamed(EventArgs.Empty);
            }
        }
    }

    public bool CanRename
    {
        get => m_CanRename;
        set
        {
            if (m_CanRename != value)
            {
                m_CanRename = value;
                RaisePropertyChangedEvent(nameof(CanRename));
            }
        }
    }

    public Func<bool> CanRenamePostDelegate
    {
        get => m_CanRenamePostDelegate;
        set
        {
            if (value is null) throw new PropertyAssignmentException(value, nameof(CanRenamePostDelegate));
            
            if (m_CanRenamePostDelegate != value)
            {
                m_CanRenamePostDelegate = value;
                RaisePropertyChangedEvent(nameof(CanRenamePostDelegate));
            }
        }
    }

    public bool IsRenameEnabled
    {
        get => m_IsRenameEnabled;
        set
        {
            if (m_IsRenameEnabled != value)
            {
                // Turning rename mode off is always accepted. Turning it on requires the delegate
                // to return true; otherwise the assignment is ignored without notification.
                if (!value || m_CanRenamePostDelegate()) // Allows renaming only after a certain condition
                {
                    m_IsRenameEnabled = value;
                    RaisePropertyChangedEvent(nameof(IsRenameEnabled));
                }
            }
        }
    }

    /// <summary>
    /// The action checks m_CanRename again because it can be executed without the predicate being
    /// consulted first.
    /// </summary>
    public ICommand SetRenameEnabledCommand => Cmd.Create(
        () => { if (m_CanRename) IsRenameEnabled = true; },
        () => m_CanRename);

    public int MaxNameLength
    {
        get => m_MaxNameLength;
        set
        {
            if(m_MaxNameLength != value)
            {
                // Stored and announced only; the Name setter does not enforce it. The
                // constructor's int.MaxValue default leaves the length unbounded.
                m_MaxNameLength = value;
                RaisePropertyChangedEvent(nameof(MaxNameLength));
            }
        }
    }

    public bool IsBold
    {
        get => m_IsBold;
        set
        {
            if (m_IsBold != value)
            {
                m_IsBold = value;
                RaisePropertyChangedEvent(nameof(IsBold));
            }
        }
    }

    public string ToolTipText
    {
        // A null explicit text means the tooltip shows the current name.
        get => m_ToolTipText ?? m_Name;
        set
        {
            if (m_ToolTipText != value)
            {
                m_ToolTipText = value;
                RaisePropertyChangedEvent(nameof(ToolTipText));
            }
        }
    }
    public bool HasToolTip
    {
        get => m_HasToolTip;
        set
        {
            if (m_HasToolTip != value)
            {
                m_HasToolTip = value;
                RaisePropertyChangedEvent(nameof(HasToolTip));
            }
        }
    }

    #endregion
    #region CONSTRUCTORS

    public RenamableViewModel(string name)
    {
        if (name is null) throw new ParameterException(nameof(name), name);

        m_Name = name;
        m_CanRename = false;
        m_CanRenamePostDelegate = () => true;
        m_IsRenameEnabled = false;
        m_MaxNameLength = int.MaxValue;
        m_IsBold = false;
        m_ToolTipText = null;
        m_HasToolTip = true;
    }

    #endregion
    #region RAISE METHODS

    private void OnRenamed(EventArgs args) => Renamed?.Invoke(this, args);
        
    #endregion
}
