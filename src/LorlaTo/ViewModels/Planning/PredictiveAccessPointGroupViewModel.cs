/*
 * Builds the tree node that stands for one grouping of access points in the predictive access
 * point list: a plain named bucket, a router (by-device grouping) or a custom AccessPointGroup,
 * depending on which constructor is used. Highlighting, removal and moving of checked access
 * points are handed to the owning list view model, which does the work and then updates the root
 * element. For router and group nodes, model renames flow into the displayed name, and user
 * renames are checked for legality and uniqueness before being written back to the model. Dispose
 * detaches the handlers the constructors attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using BaseFramework.ViewModels;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.Diagnostics;

using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Planning;

namespace LorlaTo.ViewModels.Planning
{
    public class PredictiveAccessPointGroupViewModel : TreeElementViewModel
    {
        // Private fields

        private bool m_IsDisposed;

        /// <summary>
        /// Owning list view model; it receives highlight, removal and move requests and supplies
        /// the current grouping type for renames.
        /// </summary>
        private readonly PredictiveAccessPointListViewModel m_Main;
        private readonly Snapshot m_Snapshot;
        /// <summary>
        /// At most one of m_Router and m_Group is set, depending on the constructor; both stay null
        /// for the name-based node. The rename handler dereferences m_Router in ByDevice mode and
        /// m_Group in Custom mode, so it assumes the grouping type matches the constructor used.
        /// </summary>
        private readonly Router m_Router;
        private readonly AccessPointGroup m_Group;

        /// <summary>
        /// Starts as an empty string; the setter refuses null.
        /// </summary>
        private string m_UnitName;
        /// <summary>
        /// False for the name-based node and true for router and group nodes; it gates
        /// RemoveCommand.
        /// </summary>
        private bool m_CanRemove;

        // Public properties

        public PredictiveAccessPointListViewModel Main => m_Main;
        public Snapshot Snapshot => m_Snapshot;
        public Router RouterPrototype => m_Router;
        public AccessPointGroup GroupPrototype => m_Group;

        /// <summary>
        /// The command is built through Cmd.Create on every read of the property, and both the
        /// action and the can-execute check test disposal.
        /// </summary>
        public ICommand SetHighlightStateCommand => Cmd.Create(() =>
        {
            if (!m_IsDisposed)
            {
                m_Main.HighlightedElement = this;
            }
        },
        () => !m_IsDisposed);

        /// <summary>
        /// Expands or collapses the node and then highlights it; both steps are skipped while the
        /// node has no children.
        /// </summary>
        public ICommand ToggleAndHighlightCommand => Cmd.Create(() =>
        {
            if (!m_IsDisposed && 0 < Items.Count())
            {
                ToggleCommand.Execute(null);
                SetHighlightStateCommand.Execute(null);
            }
        },
        () => !m_IsDisposed && 0 < Items.Count());

        public string UnitName
        {
            get => m_UnitName;
            // Null is rejected with an exception rather than coerced; assigning the current value
            // raises no change notification.
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, nameof(UnitName));
                }
                else
                {
                    if (m_UnitName != value)
                    {
                        m_UnitName = value;
                        RaisePropertyChangedEvent(nameof(UnitName));
                    }
                }
            }
        }

        /// <summary>
        /// Asks the list to remove this node; the command is only enabled while CanRemove is true.
        /// </summary>
        public ICommand RemoveCommand => Cmd.Create(() =>
        {
            if (!m_IsDisposed && m_CanRemove)
            {
                m_Main.GroupRemove(this);
            }
        },
        () => !m_IsDisposed && m_CanRemove);

        public bool CanRemove
        {
            get => m_CanRemove;
            set
            {
                if (m_CanRemove != value)
                {
                    m_CanRemove = value;
                    RaisePropertyChangedEvent(nameof(CanRemove));
                }
            }
        }

        public ICommand CopyGroupNameCommand => Cmd.Create(() =>
        {
            if (!m_IsDisposed)
            {
                // Clipboard access can fail at run time; the exception is logged at verbose level
                // and swallowed, so the command never throws.
                try { Clipboard.SetDataObject(NameViewModel.Name, false); }
                catch (Exception exc)
                {
                    App.Debug.Log(ImportanceType.Verbose, exc, "Clipboard error.");
                }
            }
        },
        () => !m_IsDisposed);

        /// <summary>
        /// Lists the snapshot's custom group names followed by the Ungrouped label, in that order,
        /// as targets for the move command.
        /// </summary>
        public IEnumerable<string> TargetCustomGroupNames => ((SnapshotBase)m_Snapshot).AccessPointGroups
            .Select(o => o.Name)
            .Append(LorlaTo.Resources.Strings.Doc.Ungrouped);

        /// <summary>
        /// Moves the access points checked in this snapshot into this node's group. For router and
        /// name-based nodes m_Group is null, so a null group name is passed.
        /// </summary>
        public ICommand MoveCheckedAccessPointsToThisGroupCommand => Cmd.Create(() =>
        {
            // The move only happens when the list reports checked access points for this snapshot;
            // the root element is then updated so the tree shows the new grouping.
            if (!m_IsDisposed && m_Main.TryGetCheckedInSnapshot(m_Snapshot, out IEnumerable<Mac> checkedIn))
            {
                m_Main.MoveToGroup(m_Snapshot, checkedIn, m_Group?.Name);
                m_Main.UpdateRootElement();
            }
        },
        () => !m_IsDisposed && m_Main.IsAnyCheckedInSnapshot(m_Snapshot));

        /// <summary>
        /// Same as the move above, but the target group name comes from the command parameter, for
        /// example an entry of TargetCustomGroupNames. The can-execute check ignores the target.
        /// </summary>
        public ICommand MoveCheckedAccessPointsToCustomGroupCommand => Cmd.Create<string>((String target) =>
        {
            if (!m_IsDisposed && m_Main.TryGetCheckedInSnapshot(m_Snapshot, out IEnumerable<Mac> checkedIn))
            {
                m_Main.MoveToGroup(m_Snapshot, checkedIn, target);
                m_Main.UpdateRootElement();
            }
        },
        (String target) => !m_IsDisposed && m_Main.IsAnyCheckedInSnapshot(m_Snapshot));

        // Lifetime management

        public PredictiveAccessPointGroupViewModel(
            PredictiveAccessPointListViewModel main,
            string name, Snapshot snapshot,
            IEnumerable<PredictiveAccessPointGroupElementViewModel> items,
            bool isEnabled = true, IComparer<TreeElementViewModel> comparer = null)
        : base(name, items, isEnabled, comparer)
        {
            if (main == null) { throw new ParameterException(nameof(main), main); }
            if (String.IsNullOrWhiteSpace(name)) { throw new ParameterException(nameof(name), name); }

            // A name-based node has neither router nor group, so it cannot be removed, cannot be
            // renamed here and subscribes to no model events. The snapshot is stored as given
            // without a null check.
            m_IsDisposed = false;
            m_Main = main;
            m_Snapshot = snapshot;
            m_Router = null;
            m_Group = null;
            m_UnitName = string.Empty;
            m_CanRemove = false;

            NameViewModel.HasToolTip = false;
            NameViewModel.MaxNameLength = 32;
        }

        public PredictiveAccessPointGroupViewModel(
            PredictiveAccessPointListViewModel main,
            Router router,
            IEnumerable<PredictiveAccessPointGroupElementViewModel> items,
            bool isEnabled = true, IComparer<TreeElementViewModel> comparer = null)
        : base(router.Alias, items, isEnabled, comparer)
        {
            if (main == null) { throw new ParameterException(nameof(main), main); }
            if (router == null) { throw new ParameterException(nameof(router), router); }

            m_IsDisposed = false;
            m_Main = main;
            // The snapshot is taken from the router's parent rather than passed in.
            m_Snapshot = router.Parent;
            m_Router = router;
            m_Group = null;
            m_UnitName = string.Empty;
            m_CanRemove = true;

            NameViewModel.CanRename = true;
            NameViewModel.HasToolTip = false;
            NameViewModel.MaxNameLength = 32;

            // Keeps the name in sync in both directions: Alias changes update the displayed name,
            // and user renames go back through NameViewModel_Renamed. Dispose removes both
            // subscriptions.
            m_Router.PropertyChanged += Router_PropertyChanged;
            NameViewModel.Renamed += NameViewModel_Renamed;
        }

        public PredictiveAccessPointGroupViewModel(
            PredictiveAccessPointListViewModel main,
            AccessPointGroup group,
            IEnumerable<PredictiveAccessPointGroupElementViewModel> items,
            bool isEnabled = true, IComparer<TreeElementViewModel> comparer = null)
        : base(group.Name, items, isEnabled, comparer)
        {
            if (main == null) { throw new ParameterException(nameof(main), main); }
            if (group == null) { throw new ParameterException(nameof(group), group); }

            m_IsDisposed = false;
            m_Main = main;
            // The snapshot is null when the group's parent is not a Snapshot.
            m_Snapshot = group.Parent as Snapshot;
            m_Router = null;
            m_Group = group;
            m_UnitName = string.Empty;
            m_CanRemove = true;

            NameViewModel.CanRename = true;
            NameViewModel.HasToolTip = false;
            NameViewModel.MaxNameLength = 32;

            m_Group.PropertyChanged += Group_PropertyChanged;
            NameViewModel.Renamed += NameViewModel_Renamed;
        }

        public override void Dispose()
        {
            // The guard makes repeated calls detach handlers only once, while base.Dispose still
            // runs on every call.
            if (!m_IsDisposed)
            {
                NameViewModel.Renamed -= NameViewModel_Renamed;

                if (m_Router != null)
                {
                    m_Router.PropertyChanged -= Router_PropertyChanged;
                }
                if (m_Group != null)
                {
                    m_Group.PropertyChanged -= Group_PropertyChanged;
                }

                m_IsDisposed = true;
            }
            base.Dispose();
        }

        // Obersers

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // Manage the selection state of all internal record child nodes (SelectableViewModel element)

            if (args.PropertyName == "IsChecked")
            {
                // Only a definite checked state is pushed down to each child's prototype. A null
                // state is not propagated, so the children keep their own states; children without
                // a prototype are skipped.
                bool state;
                if (IsChecked.HasValue)
                {
                    state = IsChecked.Value;
                    foreach (var child in Items.OfType<PredictiveAccessPointGroupElementViewModel>())
                    {
                        if (child.Prototype != null)
                        {
                            child.Prototype.IsChecked = state;
                        }
                    }
                }
            }
        }

        // EventHandlers

        private void Router_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (sender is Router router)
            {
                // Only Alias changes are mirrored into the displayed name; other router properties
                // are ignored.
                if (args.PropertyName == "Alias")
                {
                    NameViewModel.Name = router.Alias;
                }
            }
        }

        private void Group_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (sender is AccessPointGroup group)
            {
                // Only Name changes of the group are mirrored into the displayed name.
                if (args.PropertyName == "Name")
                {
                    NameViewModel.Name = group.Name;
                }
            }
        }

        private void NameViewModel_Renamed(object sender, EventArgs args)
        {
            // Change underlying analysis node and verify the rules
            if (sender is RenamableViewModel vm)
            {
                // Chooses the rule set from the list's current grouping type; grouping types other
                // than the two handled cases leave the rename untouched.
                switch (m_Main.AccessPointGroupingTypeCurrent)
                {
                    case AccessPointGroupingType.ByDevice:
                        {
                            // The name is first coerced to a legal form. If that changes it, the
                            // corrected name is written back and nothing else happens in this
                            // call.
                            var valid = Base.Helpers.Constraints.Naming.GetLegalFrom(vm.Name);
                            if (valid != vm.Name)
                            {
                                vm.Name = valid;
                            }
                            else if (String.IsNullOrWhiteSpace(vm.Name))
                            {
                                // A blank name falls back to the router's current alias.
                                vm.Name = m_Router.Alias;
                            }
                            else if (vm.Name != m_Router.Alias)
                            {
                                // Revise compares the typed name with the aliases of the other
                                // routers in the same snapshot. The router's own entry is mapped
                                // to null, so keeping its own alias never counts as a clash; a
                                // returned name that differs from the typed one means a clash.
                                var isCustomAlreadyExisting = Base.Helpers.Constraints.Naming.Revise(
                                    vm.Name, m_Router.Parent.Routers.Select(o => o != m_Router ? o.Alias : null));
                                if (isCustomAlreadyExisting != vm.Name)
                                {
                                    // The user is shown the revised name. A positive answer
                                    // accepts it, and any other answer restores the current alias.
                                    if (App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(isCustomAlreadyExisting)) == DgBoxButtonResult.Positive)
                                    {
                                        // If the revised name equals the router's current alias,
                                        // only the displayed name is reset. Otherwise the alias
                                        // change is recorded through the snapshot's History so it
                                        // can be undone, and the displayed name follows through
                                        // Router_PropertyChanged when the router raises the Alias
                                        // change.
                                        var isRouterWithSameName = m_Router.Alias == isCustomAlreadyExisting;
                                        if (!isRouterWithSameName)
                                        {
                                            if (m_Router.Parent.TryGetRouter(m_Router.Id, out var router))
                                            {
                                                m_Router.Parent.History.Do(UndoRedoElementHelper
                                                    .ChangingRouterProperty(m_Router.Parent, router, nameof(Router.Alias), isCustomAlreadyExisting));
                                            }
                                        }
                                        else
                                        {
                                            vm.Name = isCustomAlreadyExisting;
                                        }
                                    }
                                    else
                                    {
                                        vm.Name = m_Router.Alias;
                                    }
                                }
                                else if (m_Router.Parent.TryGetRouter(m_Router.Id, out var router))
                                {
                                    // No clash: the typed name, equal to the revised name here, is
                                    // recorded as an undoable alias change on the router found by
                                    // Id.
                                    m_Router.Parent.History.Do(UndoRedoElementHelper
                                        .ChangingRouterProperty(m_Router.Parent, router, nameof(Router.Alias), isCustomAlreadyExisting));
                                }
                            }

                            break;
                        }
                    case AccessPointGroupingType.Custom:
                        {
                            // Same legality coercion as for routers; a corrected name is written
                            // back and processing stops.
                            var valid = Base.Helpers.Constraints.Naming.GetLegalFrom(vm.Name);
                            if (valid != vm.Name)
                            {
                                vm.Name = valid;
                            }
                            else if (String.IsNullOrWhiteSpace(vm.Name))
                            {
                                vm.Name = m_Group.Name;
                            }
                            else if (vm.Name != m_Group.Name)
                            {
                                // The clash check covers the names of the other groups in the
                                // parent plus the Ungrouped label, so a custom group cannot take
                                // the name of the ungrouped bucket.
                                var isCustomAlreadyExisting = Base.Helpers.Constraints.Naming.Revise(vm.Name,
                                    m_Group.Parent.AccessPointGroups.Select(o => o != m_Group ? o.Name : null).Concat(new[] { LorlaTo.Resources.Strings.Doc.Ungrouped }));
                                if (isCustomAlreadyExisting != vm.Name)
                                {
                                    if (App.Navigator.Alert(DgBox.GetNameAlreadyExistsErrorViewModel(isCustomAlreadyExisting)) == DgBoxButtonResult.Positive)
                                    {
                                        // A revised name equal to the group's current name only
                                        // resets the display. Otherwise the group is renamed
                                        // directly and stamped with the current UTC time; unlike
                                        // the router branch, no History entry is made.
                                        var isUngroupedWithSameName = m_Group.Name == isCustomAlreadyExisting;
                                        if (!isUngroupedWithSameName)
                                        {
                                            m_Group.Name = isCustomAlreadyExisting;
                                            m_Group.MarkAsChanged(DateTime.UtcNow);
                                        }
                                        else
                                        {
                                            vm.Name = isCustomAlreadyExisting;
                                        }
                                    }
                                    else
                                    {
                                        vm.Name = m_Group.Name;
                                    }
                                }
                                else
                                {
                                    // No clash: the typed name is applied to the group, and the
                                    // change is stamped with the current UTC time.
                                    m_Group.Name = vm.Name;
                                    m_Group.MarkAsChanged(DateTime.UtcNow);
                                }
                            }

                            break;
                        }
                }
            }
        }
    }
}
