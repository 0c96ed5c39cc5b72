using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using BaseFramework.Controls;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.Resources.Strings;
using LorlaTo.Views;

namespace LorlaTo.ViewModels;


/// <summary>
///         Represents a view model (UI state) of zone base model.
/// </summary>
public abstract class ZoneBaseViewModel
        : ViewModel
        , IDisposable
{
///<summary> Initializes a new instance of <see cref="ZoneBaseViewModel"/> class for specified prototype and its parent. </summary>
protected ZoneBaseViewModel( ProjectBaseViewModel parent, ZoneBase prototype )
        {
// Both arguments are required; the constructor subscribes to events on the prototype and reads it
// right away.
if( ReferenceEquals( parent, null ) )
        throw new ParameterException( nameof(parent), parent );
if( ReferenceEquals( prototype, null ) )
        throw new ParameterException( nameof(prototype), prototype );
        
        m_IsDisposed             = false;
        m_Parent                 = parent;
        m_Prototype              = prototype;
        m_NameViewModel          = new RenamableViewModel( prototype.Name );
        
        m_NameViewModel.CanRename = true;
        // Zone names are limited to 32 characters in the rename editor.
        m_NameViewModel.MaxNameLength = 32;
        
        m_Icon                   = null;
        
        m_SnapshotCurrent        = null;
        
        m_CuttingViewModel       = new CuttingViewModel( this );
        
        m_Prototype.PropertyChanged += Prototype_PropertyChanged;
        m_NameViewModel.Renamed     += NameViewModel_Renamed;
        
        // This subscribes to a static settings object, which would keep this instance alive;
        // Dispose must run to unhook it.
        AppSettings.Default.PropertyChanged += AppSettings_PropertyChanged;
        }
        
/// <summary>
///         The parent view model (the UI state) of the project base model.
/// </summary>
public            ProjectBaseViewModel               Parent                    => m_Parent;
/// <summary>
///         The zone prototype base model.
/// </summary>
public            ZoneBase                           Prototype                 => m_Prototype;
/// <summary>
///         The renaming view model (the UI state), that is bound to the zone prototype name.
/// </summary>
public            RenamableViewModel                 NameViewModel             => m_NameViewModel;
///<summary>
///         A small badge.
/// </summary>
public            Icon                               Icon
                {
                get { return m_Icon; }
                set
                {
if( !ReferenceEquals( m_Icon, value ) )
        {
        m_Icon = value;
        RaisePropertyChangedEvent( nameof(Icon) );
        }
                }
                }
///<summary>
///         Gets a value that indicates whether this instance represents the zone that project displays now.
/// </summary>
public            bool                               IsZoneCurrent             => m_Prototype.IsCurrent;
/// <summary>
///         Gets the action routine that sets this instance as the zone that project displays now.
/// </summary>
public ICommand SetZoneCurrentCommand
                {
                get
                {
return Cmd.Create
       (
       () =>
               {
// This is a no-op when disposed or already current, which matches the CanExecute condition below.
if( !m_IsDisposed && !ReferenceEquals( m_Parent.ZoneCurrent, this ) )
        m_Parent.ZoneCurrent = this;
               },
       () =>
               {
return !m_IsDisposed && !ReferenceEquals( m_Parent.ZoneCurrent, this );
               }
       );
                }
                }
/// <summary>
///         Gets the action routine that renames the zone prototype (Shows a dialog).
/// </summary>
public ICommand RenameCommand
                {
                get
                {
return Cmd.Create
       (
       () =>
               {
if( !m_IsDisposed )
        {
        var viewModel = new EditNameViewModel
                                        (
                                        Doc.Caption_RenameZone,
                                        Doc.Text_NameProperty,
                                        Doc.TextBox_ZoneName,
                                        m_Prototype.Name,
                                        Naming.Rule.Zone
                                        );
        // The new value goes through the renaming view model, not straight to the prototype, so
        // the Renamed handler validates it before it is stored.
        if( Root.Default.Router.OpenDialogWindow<EditNameWindow>( viewModel ) )
                NameViewModel.Name = viewModel.Value;
        }
               },
       () =>
               {
return !m_IsDisposed;
               }
       );
                }
                }
/// <summary>
///         Gets the action routine that duplicates the zone prototype (Shows the cut mode confirmation dialog).
/// </summary>
public ICommand DuplicateCommand
                {
                get
                {
return Cmd.Create
       (
       () =>
               {
// The checks short-circuit in order: the cut mode is interrupted first, and only then is zone
// creation checked against the count the project would have after the copy.
if( !m_IsDisposed && m_CuttingViewModel.InterruptIfEnabled() && Root.Default.Features.ZoneCreation( true, AppearanceTypeCurrent, m_Prototype.Parent.IsSample, m_Prototype.Parent.Zones.Count + 1 ) )
        {
        ZoneBase clone = m_Prototype.Parent.CreateZone( m_Prototype, DocHelper.GetDuplicationPostfix() );
        // The clone is marked completed and made current, so the view switches to the copy.
        clone.MarkAsCompleted();
        m_Prototype.Parent.ZoneCurrent = clone;
        }
               },
       () =>
               {
return !m_IsDisposed;
               }
       );
                }
                }
/// <summary>
///         Gets the action routine that deletes the zone prototype (Shows the cut mode confirmation dialog).
/// </summary>
public ICommand DeleteCommand
                {
                get
                {
return Cmd.Create
       (
       () =>
               {
// A project always keeps at least one zone; the cut mode interruption and the confirmation dialog
// only run when a deletion is allowed.
if
(
                                        !m_IsDisposed
&&
1 < m_Prototype.Parent.Zones.Count
&&
m_CuttingViewModel.InterruptIfEnabled()
&&
Root.Default.Router.OpenDgBox( DgBox.GetDeleteZonePromptViewModel( m_Prototype.Name ) ) == DgBoxButtonResult.Ok
)
        {
        // The zone is taken out of the project before teardown. This view model is disposed before
        // the prototype so that its handlers are detached and do not react to the prototype's own
        // disposal.
        m_Prototype.Parent.Zones.Remove( m_Prototype );
        Dispose();
        m_Prototype.Dispose();
        }
               },
       () =>
               {
return !m_IsDisposed && 1 < m_Prototype.Parent.Zones.Count;
               }
       );
                }
                }
/// <summary>
///         The snapshot view model (UI state) of the snapshot prototype from which reference survey is computed.
/// </summary>
public            SnapshotBaseViewModel              SnapshotCurrent
                {
                get { return m_SnapshotCurrent; }
                set
                {
// When the cutting check declines, the field is left unchanged, but the event is still raised so a
// bound selector that already moved reads the old snapshot back and reverts.
if( !m_CuttingViewModel.InterruptIfEnabled() )
        {
        RaisePropertyChangedEvent( nameof(SnapshotCurrent) );
        return;
        }
if( !ReferenceEquals( m_SnapshotCurrent, value ) )
        {
        // The hooks see the outgoing snapshot before the swap and the incoming one after it; both
        // may be null.
        ChangingSnapshotCurrentPreamble( m_SnapshotCurrent );
        m_SnapshotCurrent = value;
        // A null snapshot clears the prototype's current snapshot too.
        m_Prototype.SnapshotCurrent = m_SnapshotCurrent?.Prototype;
        ChangingSnapshotCurrentPostscript( m_SnapshotCurrent );
        RaisePropertyChangedEvent( nameof(SnapshotCurrent) );
        }
                }
                }
/// <summary>
///         Gets the scale factor ( 1 : f ).
/// </summary>
public            double                             Scale                     => 1.0 / LengthTypeHelpers.ConvertLength( 1.0 / m_Prototype.MapScale, LengthType.Meters, AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet );
/// <summary>
///         Gets the length unit symbol (Meter or Foot).
/// </summary>
public            string                             UnitName                  => DocHelper.GetLengthTypeTinyName( AppSettings.Default.IsMetric ? LengthType.Meters : LengthType.Feet );
/// <summary>
///         Gets a view model that holds the facade to the zone-bound cutting feature.
/// </summary>
public            CuttingViewModel                   CuttingViewModel          => m_CuttingViewModel;
/// <summary>
///         Gets the type of appearance that the zone prototype has.
/// </summary>
public abstract   AppearanceType                     AppearanceTypeCurrent     { get; }
/// <summary>
///         Gets a command to edit the zone prototype.
/// </summary>
public abstract   ICommand                           EditCommand               { get; }
/// <summary>
///         Gets a command to open the zone prototype details.
/// </summary>
public abstract   ICommand                           OpenDetailsCommand        { get; }
/// <summary>
///         Abstract. Gets a collection of view models for all snapshot prototypes existing in the zone prototype.
/// </summary>
public abstract   IEnumerable<ViewModel>             SnapshotSelectorItems     { get; }
/// <summary>
///         Abstract. Gets a command to edit the visual zone survey cutting.
/// </summary>
public abstract   ICommand                           EditCuttingCommand        { get; }
///<summary> Disposes a view model. Call this method after use. </summary>
public virtual    void                               Dispose()
        {
// Dispose is idempotent. Event handlers are detached before the flag is set, so a second call does
// nothing and no longer unsubscribes.
if( !m_IsDisposed )
        {
        AppSettings.Default.PropertyChanged -= AppSettings_PropertyChanged;
        
        m_NameViewModel.Renamed -= NameViewModel_Renamed;
        m_Prototype.PropertyChanged -= Prototype_PropertyChanged;
        
        m_SnapshotCurrent = null;
        
        m_CuttingViewModel.Dispose();
        
        m_IsDisposed = true;
        }
        }

/// <summary>
///         A hook that is called before <see cref="SnapshotCurrent"/> changes.
/// </summary>
/// <remarks>
///         Please, don't rethrow any exceptions.
/// </remarks>
public virtual    void ChangingSnapshotCurrentPreamble( SnapshotBaseViewModel instance ) { }
/// <summary>
///         A hook that is called after <see cref="SnapshotCurrent"/> changes.
/// </summary>
/// <remarks>
///         Please, don't rethrow any exceptions.
/// </remarks>
public virtual    void ChangingSnapshotCurrentPostscript( SnapshotBaseViewModel instance ) { }


/// <summary>
/// This forwards prototype changes into this view model's own properties; only IsCurrent, Name and
/// MapScale affect what it exposes, and other property names are ignored.
/// </summary>
private void Prototype_PropertyChanged( object sender, NotifyingPropertyChangedEventArgs args )
        {
if( sender is ZoneBase zone )
        {
        switch( args.PropertyName )
                {
                case "IsCurrent":
                        {
                        RaisePropertyChangedEvent( nameof(IsZoneCurrent) );
                        }
                        break;

                case "Name":
                        {
                        // This pushes a name set on the model back into the renaming view model so
                        // the bound text follows edits made elsewhere.
                        NameViewModel.Name = zone.Name;
                        }
                        break;

                case "MapScale":
                        {
                        RaisePropertyChangedEvent( nameof(Scale) );
                        }
                        break;
                }
        }
        }
private void NameViewModel_Renamed( object sender, EventArgs args )
        {
if( sender is RenamableViewModel viewModel )
        {
// The first pass replaces characters or length that the zone rule rejects; assigning the corrected
// name raises Renamed again, so the later checks run on that second pass.
var legal = Naming.GetLegalFrom( viewModel.Name, Naming.Rule.Zone );
if( !Naming.IsEquals( viewModel.Name, legal ) )
        viewModel.Name = legal;
else
        {
        // An empty or blank name is never stored; the text reverts to the current prototype name.
        if( string.IsNullOrWhiteSpace(viewModel.Name) )
                viewModel.Name = m_Prototype.Name;
        else
                {
                // This checks the name against sibling zones. This zone is mapped to null rather
                // than dropped, so its own current name does not count as a clash when it is
                // entered unchanged.
                legal = Naming.Revise
                       (
                       viewModel.Name,
                       m_Prototype.Parent.Zones.Select( o => o != m_Prototype ? o.Name : null ).ToList(),
                       true,
                       null,
                       false,
                       Naming.Rule.Zone
                       );
                if( !Naming.IsEquals( viewModel.Name, legal ) )
                        {
                        // When the name is taken, the user may accept the revised name (which
                        // raises Renamed again and is stored on that pass) or cancel, which
                        // restores the prototype name.
                        if( Root.Default.Router.OpenDgBox( DgBox.GetNameAlreadyExistsErrorViewModel(legal) ) == DgBoxButtonResult.Ok )
                                viewModel.Name = legal;
                        else
                                viewModel.Name = m_Prototype.Name;
                        }
                else
if( !Naming.IsEquals( m_Prototype.Name, legal ) )
        {
        // Only a legal, unique and actually different name reaches the model, and the change is
        // stamped in UTC.
        m_Prototype.Name = legal;
        m_Prototype.MarkAsChanged( DateTime.UtcNow );
        }
                }
        }
        }
        }
private void AppSettings_PropertyChanged( object sender, PropertyChangedEventArgs args )
        {
// Switching units changes both the displayed scale factor and the unit symbol.
if( sender is AppSettings && args.PropertyName == nameof(AppSettings.IsMetric) )
        {
        RaisePropertyChangedEvent( nameof(Scale) );
        RaisePropertyChangedEvent( nameof(UnitName) );
        }
        }



private bool                          m_IsDisposed;
private readonly ProjectBaseViewModel m_Parent;
private readonly ZoneBase             m_Prototype;
private readonly RenamableViewModel   m_NameViewModel;

private                    Icon       m_Icon;
private readonly           CuttingViewModel           m_CuttingViewModel;
private                    SnapshotBaseViewModel      m_SnapshotCurrent;
}
