/*
 * Keeps the snapshot elements of a survey zone in step with the zone's current snapshot. Selecting
 * elements, through Select or by toggling IsSelected, drives UpdateRequestedSnapshot: no selection
 * clears the current snapshot, one makes that snapshot current, and two or more create a hidden
 * combined Snapshot that becomes current and is held as temporary. MergeSnapshots turns that
 * temporary snapshot into a visible, named one. m_IsUpdatingSuspend stops element notifications
 * from re-entering the update while this class sets flags itself, and a change to the zone's
 * SnapshotCurrent is mirrored back as a single selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Exceptions;
using LorlaTo.Core.Policies;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    public class SurveySnapshotSelectorViewModel : ViewModel, IDisposable
    {
        #region Fields

        private SurveyZone m_Parent;
        private ObservableCollection<SurveySnapshotElementViewModel> m_Elements;

        /// <summary>
        /// This is true while this class itself changes IsSelected on elements, so
        /// Element_PropertyChanged skips those notifications and the update runs at most once per
        /// operation.
        /// </summary>
        private bool      m_IsUpdatingSuspend;
        /// <summary>
        /// Holds the hidden combined snapshot built for a multiple selection, or null when there is
        /// none. It is removed from the zone on the next selection change unless MergeSnapshots has
        /// released it.
        /// </summary>
        private Snapshot  m_TmSnapshot;

        #endregion

        #region Properties

        public SurveyZone Parent
        {
            get
            {
                return m_Parent;
            }
        }

        public ObservableCollection<SurveySnapshotElementViewModel> Elements
        {
            get
            {
                return m_Elements;
            }
        }

        public bool CanMergeSnapshots
        {
            get
            {
                return m_TmSnapshot != null;
            }
        }

        /// <summary>
        /// A new command object is built on each read. Both its condition and its operation require
        /// a temporary snapshot.
        /// </summary>
        public ICommand MergeSnapshots
        {
            get
            {
                var cmd = new Cmd.Operation(() =>
                {
                    // Root.UsingFeature receives the zone's snapshot count. If it returns false,
                    // nothing changes and the temporary snapshot stays hidden.
                    if ((m_TmSnapshot != null) && Root.UsingFeature(FeatureType.EditSnapshotGroup, m_TmSnapshot.Parent.SnapshotCount))
                    {
                        // Names the merged snapshot from the default name for the current count,
                        // with the merging postfix. The name is revised against the other snapshot
                        // names, and this snapshot is excluded by mapping it to null.
                        m_TmSnapshot.Name
                            = Helpers.GetRevisedName(DocHelper.GetDefaultSnapshotName(m_TmSnapshot.Parent.SnapshotCount), m_TmSnapshot.Parent.Snapshots.Select(o => (o != m_TmSnapshot) ? o.Name : null), true, DocHelper.GetMergingPostfix(), 32);
                        m_TmSnapshot.IsVisible = true;

                        // Flags are set under suspension so the element handlers do not call
                        // UpdateRequestedSnapshot, which would remove m_TmSnapshot from the zone
                        // while it is still being kept.
                        m_IsUpdatingSuspend = true;

                        foreach (var element in m_Elements)
                        {
                            element.IsSelected = element.Snapshot.Prototype == m_TmSnapshot;
                        }

                        m_IsUpdatingSuspend = false;

                        // Clearing the reference keeps the merged snapshot in the zone, because
                        // later updates only remove the snapshot held here.
                        m_TmSnapshot = null;
                        RaisePropertyChangedEvent("CanMergeSnapshots");
                        Cmd.RaiseCanExecuteChangedEvent();
                    }
                });

                var cnd = new Cmd.Condition(() =>
                {
                    return (m_TmSnapshot != null);
                });

                return Cmd.Create(cmd, cnd);
            }
        }

        #endregion

        #region Constructors & Destructor

        public SurveySnapshotSelectorViewModel(SurveyZone parent)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            m_Parent   = parent;
            m_Elements = new ObservableCollection<SurveySnapshotElementViewModel>();

            m_IsUpdatingSuspend = false;
            m_TmSnapshot        = null;

            // Both subscriptions are removed in Dispose.
            m_Parent.Prototype.PropertyChanged += Prototype_PropertyChanged;
            m_Elements.CollectionChanged       += Elements_CollectionChanged;
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            // Each element is disposed but left in the collection, and the collection reference is
            // then dropped.
            foreach (var element in m_Elements)
            {
                element.Dispose();
            }

            m_Parent.Prototype.PropertyChanged -= Prototype_PropertyChanged;
            m_Elements.CollectionChanged       -= Elements_CollectionChanged;

            m_Parent   = null;
            m_Elements = null;
            m_TmSnapshot = null;
        }

        #endregion

        #region Methods

        public void Select(SurveySnapshotElementViewModel element)
        {
            // Only elements already in Elements can be selected; null or any foreign element
            // throws.
            if ((element == null) || !m_Elements.Contains(element))
            {
                throw new ParameterException("element", element);
            }

            m_IsUpdatingSuspend = true;

            // greq records whether any flag actually changed, so reselecting the only selected
            // element does no work.
            var greq = false;

            foreach (var e in m_Elements)
            {
                if ((e != element) && e.IsSelected)
                {
                    e.IsSelected = false;
                    greq         = true;
                }
            }

            if (!element.IsSelected)
            {
                element.IsSelected = true;
                greq               = true;
            }

            if (greq)
            {
                // The update runs once here, after every flag is set, because the element handlers
                // are suspended.
                UpdateRequestedSnapshot();
            }

            m_IsUpdatingSuspend = false;
        }

        #endregion

        #region Private routine

        /// <summary>
        /// Collects the selected elements in collection order and maps their count to the zone's
        /// current snapshot. For example, with elements A and B selected, a new hidden Snapshot
        /// built from their prototypes is named from "A, B" revised against the existing names. It
        /// is then added to the zone and made current, and only after that is any earlier temporary
        /// snapshot removed.
        /// </summary>
        private void UpdateRequestedSnapshot()
        {
            var sel = new List<SurveySnapshot>(m_Elements.Count);

            foreach (var e in m_Elements)
            {
                if (e.IsSelected)
                {
                    sel.Add(e.Snapshot);
                }
            }

            if (sel.Count == 0)
            {
                // With nothing selected the zone has no current snapshot, and any pending
                // temporary snapshot is discarded.
                m_Parent.Prototype.SnapshotCurrent = null;

                if (m_TmSnapshot != null)
                {
                    m_TmSnapshot.Parent.Snapshots.Remove(m_TmSnapshot);
                    m_TmSnapshot = null;
                    RaisePropertyChangedEvent("CanMergeSnapshots");
                    Cmd.RaiseCanExecuteChangedEvent();
                }

                return;
            }

            if (sel.Count == 1)
            {
                // A single selection uses that snapshot's own prototype directly, so no combined
                // snapshot is needed.
                m_Parent.Prototype.SnapshotCurrent = sel[0].Prototype;

                if (m_TmSnapshot != null)
                {
                    m_TmSnapshot.Parent.Snapshots.Remove(m_TmSnapshot);
                    m_TmSnapshot = null;
                    RaisePropertyChangedEvent("CanMergeSnapshots");
                    Cmd.RaiseCanExecuteChangedEvent();
                }

                return;
            }

            var snapshot = new Snapshot(m_Parent.Prototype, sel.Select(o => o.Prototype).ToArray());

            snapshot.Name       = Helpers.GetRevisedName(string.Join(", ", sel.Select(o => o.Prototype.Name)), m_Parent.Prototype.Snapshots.Select(o => o.Name), true, null, 32);
            // The snapshot stays hidden until MergeSnapshots makes it visible.
            snapshot.IsVisible = false;

            m_Parent.Prototype.Snapshots.Add(snapshot);
            m_Parent.Prototype.SnapshotCurrent = snapshot;

            // By this point the zone's current snapshot is already the new one, so removing the
            // old temporary snapshot does not touch the current one.
            if (m_TmSnapshot != null)
            {
                m_TmSnapshot.Parent.Snapshots.Remove(m_TmSnapshot);
                m_TmSnapshot = null;
            }

            m_TmSnapshot = snapshot;
            RaisePropertyChangedEvent("CanMergeSnapshots");
            Cmd.RaiseCanExecuteChangedEvent();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Hooks Element_PropertyChanged on added elements and unhooks removed ones. The requested
        /// snapshot is recomputed only when a selected element was added or removed.
        /// </summary>
        private void Elements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            var req = false;

            if (args.OldItems != null)
            {
                foreach (SurveySnapshotElementViewModel e in args.OldItems)
                {
                    if (e.IsSelected)
                    {
                        req = true;
                    }

                    e.PropertyChanged -= Element_PropertyChanged;
                }
            }

            if (args.NewItems != null)
            {
                foreach (SurveySnapshotElementViewModel e in args.NewItems)
                {
                    if (e.IsSelected)
                    {
                        req = true;
                    }

                    e.PropertyChanged += Element_PropertyChanged;
                }
            }

            if (req)
            {
                UpdateRequestedSnapshot();
            }
        }

        private void Element_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            var el = sender as SurveySnapshotElementViewModel;

            if ((el                    != null) &&
                (args.PropertyName     == "IsSelected") &&
                (m_IsUpdatingSuspend == false))
            {
                // Turning on a second selection is undone unless the project is a sample one or
                // the merging feature is allowed. The revert raises IsSelected again; that call
                // passes this check and runs UpdateRequestedSnapshot with the reduced selection,
                // and the return here avoids a second update.
                if (el.IsSelected &&
                    (m_Elements.Count(o => o.IsSelected) >= 2) &&
                    !m_Parent.Parent.IsSampleProject &&
                    !Root.UsingFeature(FeatureType.HeatmapSnapshotsMerging))
                {
                    el.IsSelected = false;
                    return;
                }

                UpdateRequestedSnapshot();
            }
        }

        /// <summary>
        /// When the zone's current snapshot changes, the first element whose prototype is that
        /// snapshot and is visible gets selected alone. A hidden current snapshot, such as the
        /// temporary combined one, selects nothing, so the multiple selection that produced it is
        /// kept.
        /// </summary>
        private void Prototype_PropertyChanged(object sender, Core.PropertyChangedEventArgs args)
        {
            var zone = sender as Zone;

            if ((zone != null) && (args.PropertyName == "SnapshotCurrent"))
            {
                foreach (var element in m_Elements)
                {
                    if ((element.Snapshot.Prototype == zone.SnapshotCurrent) && element.Snapshot.Prototype.IsVisible)
                    {
                        element.SelectOnlyOne();
                        break;
                    }
                }
            }
        }

        #endregion
    }
}
