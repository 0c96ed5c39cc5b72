/*
 * Wraps one SnapshotBase prototype for display and exposes commands to make it current, rename,
 * duplicate and delete it inside its parent zone view model. The constructor subscribes to the
 * prototype's PropertyChanged and the name view model's Renamed events. Dispose removes both
 * subscriptions and sets a flag that each command here checks before acting. Prototype changes
 * flow into the view: IsCurrent raises IsSnapshotCurrent, and Name is copied into NameViewModel.
 * Names edited in NameViewModel flow back through NameViewModel_Renamed, which applies the
 * Naming.Rule.Max32 rule and sibling uniqueness before writing the prototype. Subclasses supply
 * the appearance type and the edit and details commands.
 */
using System;
using System.Collections.Generic;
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

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Each command getter builds a fresh command through Cmd.Create, where the first delegate is
    /// the action and the second is the can-execute check.
    /// </summary>
    public abstract class SnapshotBaseViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// Set once by Dispose and never cleared; every command in this class tests it both in its
        /// action and in its can-execute delegate.
        /// </summary>
        bool m_IsDisposed;
        readonly ZoneBaseViewModel m_Parent;
        readonly SnapshotBase m_Prototype;
        readonly RenamableViewModel m_NameViewModel;
        Icon m_Icon;
        readonly ZoomSelectorViewModel m_ZoomSelectorViewModel;
        public abstract AppearanceType AppearanceTypeCurrent { get; }

        public ZoneBaseViewModel Parent
        {
            get { return m_Parent; }
        }
        public SnapshotBase Prototype
        {
            get { return m_Prototype; }
        }
        public RenamableViewModel NameViewModel
        {
            get { return m_NameViewModel; }
        }
        public Icon Icon
        {
            get
            {
                return m_Icon;
            }
            set
            {
                // Notifies only when the reference actually changes, so assigning the same icon
                // again raises nothing.
                if (m_Icon != value)
                {
                    m_Icon = value;
                    RaisePropertyChangedEvent("Icon");
                }
            }
        }
        public bool IsSnapshotCurrent
        {
            // Read live from the prototype; bindings learn of changes through the "IsCurrent" case
            // in Prototype_PropertyChanged.
            get { return m_Prototype.IsCurrent; }
        }
        public ICommand SetSnapshotCurrentCommand
        {
            get
            {
                return Cmd.Create
                    (
                        () =>
                        {
                            // The action repeats the can-execute test because that result may be
                            // stale by the time the command runs, for example after disposal.
                            if (
                                (false == m_IsDisposed)
                                    &&
                                (m_Parent.SnapshotCurrent != this)
                                )
                            {
                                m_Parent.SnapshotCurrent = this;
                            }
                        },
                        () =>
                        (
                            (false == m_IsDisposed)
                                &&
                            (m_Parent.SnapshotCurrent != this)
                        )
                    );
            }
        }
        public ICommand RenameCommand
        {
            get
            {
                return Cmd.Create
                    (
                        () =>
                        {
                            if (false == m_IsDisposed)
                            {
                                // The current name seeds the dialog, with the same Max32 rule the
                                // rename handler applies.
                                string name = m_Prototype.Name;
                                var viewModel
                                    = new EditNameViewModel
                                    (
                                        Doc.Caption_RenameSnapshot, // caption.
                                        Doc.Text_NameProperty, // label.
                                        Doc.TextBox_SnapshotName, // hint.
                                        name, // name.
                                        Naming.Rule.Max32
                                    );
                                bool decision
                                    = Root.Default.Router.OpenDialogWindow<EditNameWindow>(viewModel);
                                // A false dialog result, meaning cancel, leaves the name
                                // untouched.
                                if
                                    (
                                    decision
                                    )
                                {
                                    NameViewModel.Name = viewModel.Value;
                                }
                            }
                        },
                        () => (false == m_IsDisposed)
                    );
            }
        }
        public ICommand DuplicateCommand
        {
            get
            {
                return Cmd.Create
                    (
                        () =>
                        {
                            if (false == m_IsDisposed)
                            {
                                // Duplication goes ahead only if InterruptIfEnabled returns true;
                                // otherwise the command does nothing.
                                if (m_Parent.CuttingViewModel.InterruptIfEnabled())
                                {
                                    // The feature check receives the snapshot count the owner
                                    // would have after the copy; for example, 3 existing snapshots
                                    // pass 4.
                                    if
                                        (
                                        Root.Default.Features.SnapshotCreation
                                        (
                                        true, AppearanceTypeCurrent, m_Prototype.Parent.Parent.IsSample,
                                        m_Prototype.Parent.Snapshots.Count + 1
                                        )
                                        )
                                    {
                                        // create copy:
                                        SnapshotBase snapshot
                                            = m_Prototype.Parent.CreateSnapshot
                                            (
                                            m_Prototype,
                                            DocHelper.GetDuplicationPostfix()
                                            );
                                        // The copy is marked completed and then made current on
                                        // the prototype's owner rather than through m_Parent.
                                        snapshot.MarkAsCompleted();
                                        // make copy current:
                                        m_Prototype.Parent.SnapshotCurrent
                                            = snapshot;
                                    }
                                }
                            }
                        },
                        () => (false == m_IsDisposed)
                    );
            }
        }
        public ICommand DeleteCommand
        {
            get
            {
                return Cmd.Create
                    (
                        () =>
                        {
                            if (false == m_IsDisposed)
                            {
                                // At least two snapshots are required, so the last one can never
                                // be deleted. Because && short-circuits, with a single snapshot
                                // InterruptIfEnabled is not even called.
                                if
                                    (
                                    ((1 < m_Prototype.Parent.Snapshots.Count) &&
                                     m_Parent.CuttingViewModel.InterruptIfEnabled())
                                    )
                                {
                                    // prompt to ensure the user wants to delete this:
                                    DgBoxButtonResult decision =
                                        Root.Default.Router.OpenDgBox
                                                (DgBox.GetDeleteSnapshotPromptViewModel
                                                       (m_Prototype.Name)
                                                );
                                    // Only the Left button confirms deletion; any other result
                                    // cancels it.
                                    if (decision == DgBoxButtonResult.Left)
                                    {
                                        // The order matters. The snapshot is removed from the
                                        // collection first, then this view model unsubscribes, and
                                        // only then is the prototype disposed, so no events from
                                        // the disposed prototype reach these handlers.
                                        m_Prototype.Parent.Snapshots.Remove
                                            (m_Prototype);
                                        Dispose();
                                        m_Prototype.Dispose();
                                    }
                                }
                            }
                        },
                        () => ((false == m_IsDisposed) &&
                               (1 < m_Prototype.Parent.Snapshots.Count))
                    );
            }
        }
        public abstract ICommand EditCommand { get; }
        public abstract ICommand OpenDetailsCommand { get; }
        public ZoomSelectorViewModel ZoomSelectorViewModel
        {
            get { return m_ZoomSelectorViewModel; }
        }

        /// <summary>
        /// A null parent or prototype throws ParameterException before any field is set or event
        /// subscribed.
        /// </summary>
        protected SnapshotBaseViewModel
        (
            ZoneBaseViewModel parent,
            SnapshotBase prototype
        )
        {
            // assertions:
            if (null == parent)
            {
                throw new ParameterException("parent", parent);
            }
            if (null == prototype)
            {
                throw new ParameterException("prototype", prototype);
            }
            m_IsDisposed = false;
            m_Parent = parent;
            m_Prototype = prototype;
            // Seeded from the prototype's current name and limited to 32 characters for editing.
            m_NameViewModel = new RenamableViewModel(prototype.Name);
            m_NameViewModel.CanRename = true;
            m_NameViewModel.MaxNameLength = 32;
            m_Icon = null;
            m_ZoomSelectorViewModel = new ZoomSelectorViewModel(null);

            // Both subscriptions must be undone in Dispose; otherwise the prototype keeps this
            // view model reachable and keeps calling into it.
            m_Prototype.PropertyChanged += Prototype_PropertyChanged;
            m_NameViewModel.Renamed += NameViewModel_Renamed;
        }
        public virtual void Dispose()
        {
            // The flag makes Dispose idempotent, so a repeated call does not try to unsubscribe
            // twice.
            if (false == m_IsDisposed)
            {
                m_NameViewModel.Renamed -= NameViewModel_Renamed;
                // unregister from prototype events:
                m_Prototype.PropertyChanged
                    -= Prototype_PropertyChanged;
                m_IsDisposed = true;
            }
        }

        void Prototype_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            // Events from a sender that is not a SnapshotBase are ignored, as are any property
            // names other than the two handled.
            var snapshot = sender as SnapshotBase;
            if (null != snapshot)
            {
                switch (args.PropertyName)
                {
                    case "IsCurrent":
                        {
                            RaisePropertyChangedEvent("IsSnapshotCurrent");
                        }
                        break;

                    case "Name":
                        {
                            // This keeps the editable name in step when the prototype is renamed
                            // elsewhere, including by the rename handler below.
                            NameViewModel.Name = snapshot.Name;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The handler validates in stages: first legal characters and length, then blank input,
        /// then uniqueness among sibling snapshots. The prototype is written only if every stage
        /// leaves the name unchanged.
        /// </summary>
        void NameViewModel_Renamed(object sender, EventArgs args)
        {
            var viewModel = sender as RenamableViewModel;
            if (null != viewModel)
            {
                // If the legal form differs from the typed name, the name view model receives the
                // legal form. This pass then ends without writing to the prototype.
                string actual
                    = Constraints.Naming.GetLegalFrom(viewModel.Name, Naming.Rule.Max32);
                if
                    (
                    false == Constraints.Naming.IsEquals(viewModel.Name, actual)
                    )
                {
                    viewModel.Name = actual;
                }
                else
                {
                    // A blank or whitespace-only name reverts to the prototype's existing name.
                    if (string.IsNullOrWhiteSpace(viewModel.Name))
                    {
                        viewModel.Name = m_Prototype.Name;
                    }
                    else
                    {
                        // makes sure no two snapshots have the same name:
                        actual
                            = Constraints.Naming.Revise
                                (
                                viewModel.Name,
                                m_Prototype.Parent.Snapshots.Select((o) => ((o == m_Prototype) ? null : o.Name)).ToList(),
                                true,
                                null,
                                false,
                                Naming.Rule.Max32
                                );
                        if
                            (
                            false == Constraints.Naming.IsEquals(viewModel.Name, actual)
                            )
                        {
                            // When Revise proposes a different name, the user is shown it. Left
                            // accepts the proposal; any other button restores the prototype's
                            // name.
                            DgBoxButtonResult decision
                                = Root.Default.Router.OpenDgBox
                                    (
                                    DgBox.GetNameAlreadyExistsErrorViewModel(actual)
                                    );
                            if (DgBoxButtonResult.Left == decision)
                            {
                                viewModel.Name = actual;
                            }
                            else
                            {
                                viewModel.Name = m_Prototype.Name;
                            }
                        }
                        else
                        {
                            // The prototype is written, and stamped with the current UTC time
                            // through MarkAsChanged, only when the accepted name really differs
                            // from its present one.
                            if
                                (
                                false == Constraints.Naming.IsEquals(m_Prototype.Name, actual)
                                )
                            {
                                m_Prototype.Name = actual;
                                m_Prototype.MarkAsChanged(DateTime.UtcNow);
                            }
                        }
                    }
                }
            }
        }
    }
}
