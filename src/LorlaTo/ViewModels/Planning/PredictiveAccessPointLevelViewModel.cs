/*
 * Builds the tree level for one snapshot, whose children are group nodes. It totals networks and
 * checked networks across those groups, forwards highlight and move commands to the owning list
 * view model, and relabels itself when the snapshot's parent zone is renamed. It listens to each
 * child group so that changes in its checked count are re-announced as a change of the level's
 * checked total, and Dispose detaches from the zone and the groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using BaseFramework.ViewModels;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Planning;
using BaseFramework.Diagnostics;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels.Planning
{
    public class PredictiveAccessPointLevelViewModel : TreeElementViewModel
    {
        // Private fields

        private bool m_IsDisposed;
        private readonly PredictiveAccessPointListViewModel m_Main;
        private readonly Snapshot m_Snapshot;

        // Public properties

        public PredictiveAccessPointListViewModel Main => m_Main;
        public Snapshot Snapshot => m_Snapshot;

        /// <summary>
        /// Both totals are recomputed on every read, for example groups holding 3 and 5 networks
        /// give 8.
        /// </summary>
        public int TotalNetworksCount => Items.Sum(group => group.Items.Count);
        public int TotalCheckedNetworksCount => Items.Sum(group => group.CheckedItemsCount);

        public ICommand SetHighlightStateCommand => Cmd.Create(() =>
        {
            if (!m_IsDisposed)
            {
                m_Main.HighlightedElement = this;
            }
        },
        () => !m_IsDisposed);

        public ICommand ToggleAndHighlightCommand => Cmd.Create(() =>
        {
            if (!m_IsDisposed && 0 < Items.Count())
            {
                ToggleCommand.Execute(null);
                SetHighlightStateCommand.Execute(null);
            }
        },
        () => !m_IsDisposed && 0 < Items.Count());

        /// <summary>
        /// Lists the snapshot's custom group names followed by the Ungrouped label, in that order.
        /// </summary>
        public IEnumerable<string> TargetCustomGroupNames => ((SnapshotBase)m_Snapshot).AccessPointGroups
            .Select(o => o.Name)
            .Append(LorlaTo.Resources.Strings.Doc.Ungrouped);

        /// <summary>
        /// Unlike group nodes, a level offers no "move to this group" command; the target name
        /// always comes from the command parameter.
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

        public PredictiveAccessPointLevelViewModel(
            PredictiveAccessPointListViewModel main,
            string name, Snapshot snapshot,
            IEnumerable<PredictiveAccessPointGroupViewModel> items,
            bool isEnabled = true, IComparer<TreeElementViewModel> comparer = null)
        : base(name, items, isEnabled, comparer)
        {
            if (main == null) { throw new ParameterException(nameof(main), main); }
            if (String.IsNullOrWhiteSpace(name)) { throw new ParameterException(nameof(name), name); }

            m_IsDisposed = false;
            m_Main = main;
            m_Snapshot = snapshot;

            // Level names are fixed and cannot be renamed, unlike router and group nodes.
            NameViewModel.HasToolTip = false;
            NameViewModel.CanRename = false;
            NameViewModel.MaxNameLength = 32;

            ((Notifying)m_Snapshot.Parent).PropertyChanged += Zone_PropertyChanged;

            // Each child group is subscribed so that changes in its checked count bubble up to
            // this level's total.
            foreach (var item in items)
            {
                item.PropertyChanged += Group_PropertyChanged;
            }
        }

        public override void Dispose()
        {
            if (!m_IsDisposed)
            {
                ((Notifying)m_Snapshot.Parent).PropertyChanged -= Zone_PropertyChanged;

                // Only children that are group nodes are unsubscribed, matching the element type
                // subscribed in the constructor.
                foreach (var item in Items)
                {
                    if (item is PredictiveAccessPointGroupViewModel group)
                    {
                        group.PropertyChanged -= Group_PropertyChanged;
                    }
                }

                m_IsDisposed = true;
            }
            base.Dispose();
        }

        // EventHandlers

        private void Zone_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            if (sender is ZoneBase zone && args.PropertyName == "Name")
            {
                // The label is the floor text from LevelNameDefault followed by the zone name in
                // parentheses. Only a zone Name change triggers this; the floor number is read at
                // that moment.
                NameViewModel.Name = string.Format(Doc.LevelNameDefault, zone.Floor) + " (" + zone.Name + ")";
            }
        }

        private void Group_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // CheckedItemsCount is the shared base property name of the child groups. Its change
            // is re-raised under TotalCheckedNetworksCount so that bindings to the total refresh.
            if (e.PropertyName == nameof(CheckedItemsCount))
            {
                RaisePropertyChangedEvent(nameof(TotalCheckedNetworksCount));
            }
        }
    }
}
