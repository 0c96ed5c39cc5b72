using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels;

/// <summary>
/// Defines ViewModels that act as a "Static Type Proxies (STPs)" to the ProjectBase Domain Objects Layer Prototype
/// regarding its inherited classes. 
/// </summary>
public abstract class ProjectBaseViewModel : ViewModel, IDisposable
{
    #region FIELDS

    private bool m_IsDisposed;

    private readonly ProjectBase m_Prototype;
    private readonly RenamableViewModel m_NameViewModel;

    #endregion
    #region COMMONLYUSED PROXIES

    private ZoneBaseViewModel? m_ZoneCurrent;

    public ProjectBase Prototype => m_Prototype;
    public RenamableViewModel NameViewModel => m_NameViewModel;

    /// <summary>
    /// If the current zone hadn't any pending changes, establishes it by changing a corresponding Domain Object prototype value, 
    /// otherwise interrupts.
    /// </summary>
    public ZoneBaseViewModel? ZoneCurrent
    {
        get => m_ZoneCurrent;
        set
        {
            // The setter runs only when no zone is current yet, or when the current zone's cutting
            // view model reports it may be left; otherwise the old zone stays and the event below
            // is raised so a bound selector snaps back to it.
            if (m_ZoneCurrent is null || m_ZoneCurrent.CuttingViewModel.InterruptIfEnabled())
            {
                // Reassigning the same instance does nothing, so the preamble and postscript hooks
                // never run for a no-op change.
                if (!ReferenceEquals(m_ZoneCurrent, value))
                {
                    // The preamble still sees the outgoing zone in the field, and the prototype is
                    // updated before the postscript, so subclasses can rely on both values being
                    // in step when the postscript runs.
                    ChangingZoneCurrentPreamble(m_ZoneCurrent);
                    m_ZoneCurrent = value;
                    // A null zone clears the prototype's current zone as well.
                    m_Prototype.ZoneCurrent = m_ZoneCurrent?.Prototype;
                    ChangingZoneCurrentPostscript(m_ZoneCurrent);

                    RaisePropertyChangedEvent(nameof(ZoneCurrent));
                }
            }
            else RaisePropertyChangedEvent(nameof(ZoneCurrent));
        }
    }

    #endregion
    #region MAPVIEW CONTEXTMENU

    private bool m_IsMapViewContextMenuVisible;
    private Point m_MapViewContextMenuPosition;
    private object? m_MapViewContextMenuElement;

    /// <summary>
    /// Gets or sets a value indicating whether the ContextMenu within MapView should be visible to a user.
    /// </summary>
    /// <remarks>
    /// Used as a ContextMenu Control IsOpen property ViewModel counterpart.
    /// </remarks>
    public bool IsMapViewContextMenuVisible
    {
        get => m_IsMapViewContextMenuVisible;
        set
        {
            if (m_IsMapViewContextMenuVisible != value)
            {
                m_IsMapViewContextMenuVisible = value;
                RaisePropertyChangedEvent(nameof(IsMapViewContextMenuVisible));
            }
        }
    }

    /// <summary>
    /// Gets or sets the position of the ContextMenu's origin within MapView's coordinate space.
    /// </summary>
    /// <remarks>
    /// Used as a ContextMenu Control PlacementRectangle position property ViewModel counterpart.
    /// </remarks>
    public Point MapViewContextMenuPosition
    {
        get => m_MapViewContextMenuPosition;
        set
        {
            if (m_MapViewContextMenuPosition != value)
            {
                m_MapViewContextMenuPosition = value;
                RaisePropertyChangedEvent(nameof(MapViewContextMenuPosition));
            }
        }
    }

    /// <summary>
    /// Gets or sets a MapView element on which the ContextMenu Property populating would be performed.
    /// </summary>
    /// <remarks>
    /// Any ProjectBase subclass may examine this property and change the populating content to be appropriate
    /// </remarks>
    public object? MapViewContextMenuElement
    {
        get => m_MapViewContextMenuElement;
        set
        {
            if (m_MapViewContextMenuElement != value)
            {
                m_MapViewContextMenuElement = value;
                RaisePropertyChangedEvent(nameof(MapViewContextMenuElement));
            }
        }
    }

    #endregion
    #region *** MVVM ***

    public abstract AppearanceType AppearanceTypeCurrent { get; }
    public abstract IEnumerable<ViewModel> ZoneSelectorItems { get; }

    #endregion
    #region CONSTRUCTORS

    /// <summary>
    /// Base Constructor
    /// </summary>
    protected ProjectBaseViewModel(ProjectBase prototype)
    {
        // A project view model cannot exist without a prototype; the name view model below reads
        // its name.
        if (prototype is null) throw new ParameterException(nameof(prototype), prototype);

        m_IsDisposed = false;

        m_Prototype = prototype;
        // Project names are capped at 32 characters for the editor, and renaming is allowed from
        // the start.
        m_NameViewModel = new RenamableViewModel(prototype.Name)
        {
            CanRename = true,
            MaxNameLength = 32
        };

        m_ZoneCurrent = null;

        m_IsMapViewContextMenuVisible = false;
        m_MapViewContextMenuPosition = default;
        m_MapViewContextMenuElement = null;

        ((Notifying)m_Prototype).PropertyChanged += Prototype_PropertyChanged;
        // Subscriptions made here are undone in Dispose; a view model that is never disposed stays
        // referenced by the prototype.
        m_NameViewModel.Renamed += NameViewModel_Renamed;
    }

    #endregion
    #region DISPOSABLE

    public virtual void Dispose()
    {
        if (!m_IsDisposed)
        {
            m_NameViewModel.Renamed -= NameViewModel_Renamed;

            ((Notifying)m_Prototype).PropertyChanged -= Prototype_PropertyChanged;

            // Allow zone viewmodel to garbage collect
            m_ZoneCurrent = null;

            m_IsDisposed = true;
        }
    }

    #endregion
    #region ABSTRACT CHILD INTERACTION DELEGATES

    // As ProjectBaseViewModel does not know about its children (ProjectSurvey, ProjectLayout) we provide
    // this proxy to the child to ZoneCurrent changing its responsibilities

    public virtual void ChangingZoneCurrentPreamble(ZoneBaseViewModel? instance) { }
    public virtual void ChangingZoneCurrentPostscript(ZoneBaseViewModel? instance) { }

    #endregion
    #region OTHER EVENT HANDLERS

    /// <summary>
    /// Keeps the editable label in sync when the project name changes elsewhere; setting the label
    /// raises Renamed, which then finds the name unchanged and stops.
    /// </summary>
    private void Prototype_PropertyChanged(object? sender, NotifyingPropertyChangedEventArgs args)
    {
        var instance = sender as ProjectBase;

        if (instance is not null && args.PropertyName == nameof(ProjectBase.Name))
        {
            NameViewModel.Name = instance.Name;
        }
    }

    /// <summary>
    /// Revises the name value of project.
    /// </summary>
    private void NameViewModel_Renamed(object? sender, EventArgs args)
    {
        // Each branch that corrects the label sets Name again, which raises Renamed once more; the
        // prototype is only written when the name is legal, non-blank and unique.
        if (sender is RenamableViewModel viewModel)
        {
            // Correct any illegal chars, if found
            var legalName = Naming.GetLegalFrom(viewModel.Name, Naming.Rule.Compact);

            // Illegal characters are replaced first and the corrected name comes back through this
            // handler for the remaining checks.
            if (!Naming.IsEquals(viewModel.Name, legalName))
            {
                viewModel.Name = legalName;
            }
            else
            {
                // Prevent the name from being empty
                if (string.IsNullOrWhiteSpace(viewModel.Name))
                {
                    // A blank name is reverted to the stored project name rather than saved.
                    viewModel.Name = m_Prototype.Name;
                }
                else
                {
                    // Revise the name if the same already exists
                    legalName = Naming.Revise(viewModel.Name,
                            m_Prototype.Parent!.Projects.Select(n => n != m_Prototype ? n.Name : null).ToList(), true, null, false, Naming.Rule.Compact);
                    if (!Naming.IsEquals(viewModel.Name, legalName))
                    {
                        // On a clash the user chooses between the suggested unique name and
                        // keeping the current project name.
                        if (Root.Default.Router.OpenDgBox(DgBox.GetNameAlreadyExistsErrorViewModel(legalName)) == DgBoxButtonResult.Affirmative)
                        {
                            viewModel.Name = legalName;
                        }
                        else
                        {
                            viewModel.Name = m_Prototype.Name;
                        }
                    }
                    else
                    {
                        // Only a real change is written and stamped with a UTC change time, so a
                        // revert through this path does not mark the project as changed.
                        if (!Naming.IsEquals(m_Prototype.Name, legalName))
                        {
                            m_Prototype.Name = legalName;
                            m_Prototype.MarkAsChanged(DateTime.UtcNow);
                        }
                    }
                }
            }
        }
    }

    #endregion
}
