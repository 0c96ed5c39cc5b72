/*
 * Holds one snapshot inside a zone: its identity, timestamps, description, merge flag, optional
 * weights and a notifying list of access point groups. The name is not kept in a field but in the
 * parent zone's SnapshotNameScope, which construction, renaming and disposal update. Change
 * tracking stays off until MarkAsCompleted. After that, MarkAsChanged renews the Id, stamps
 * ChangingTime and forwards the change to the zone while the snapshot is contained. Adding or
 * removing groups and toggling IsMerged feed into MarkAsChanged, so completed snapshots react to
 * edits while ones still being built or copied do not.
 */
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Heatmaps;
using LorlaTo.Core.Heatmaps.Shapes;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using static LorlaTo.Base.Helpers.Constraints;

namespace LorlaTo.Core.Data.Projects
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public abstract class SnapshotBase : Notifying, IDisposable
    {
        private bool m_IsDisposed;
        private readonly ZoneBase m_Parent;
        private bool m_IsContained;
        private bool m_IsCurrent;
        private Guid m_Id;
        private string m_Description;
        private DateTime m_CreationTime;
        private DateTime m_ChangingTime;
        private readonly NotifyingList<AccessPointGroup> m_AccessPointGroups;
        private bool m_IsMerged;
        private bool m_IsCompleted;
        private ReadOnlyDictionary<Point, WgPack> m_Weights;

        #region PARENT MANAGEMENT
        #region DATA

        public ZoneBase Parent => m_Parent;
        /// <summary>
        /// Internal setter; while false, MarkAsChanged stops at this snapshot and does not forward
        /// the change to the parent zone.
        /// </summary>
        public bool IsContained
        {
            get => m_IsContained;
            internal set
            {
                if (m_IsContained != value)
                {
                    m_IsContained = value;
                    RaisePropertyChangedEvent(nameof(IsContained));
                }
            }
        }
        public bool IsCurrent
        {
            get => m_IsCurrent;
            internal set
            {
                if (m_IsCurrent != value)
                {
                    m_IsCurrent = value;
                    RaisePropertyChangedEvent(nameof(IsCurrent));
                }
            }
        }
        #endregion

        #endregion

        public Guid Id
        {
            get => m_Id;
            set
            {
                if (m_Id != value)
                {
                    m_Id = value;
                    RaisePropertyChangedEvent(nameof(Id));
                }
            }
        }

        public StringScope NameScope => m_Parent.SnapshotNameScope;
        /// <exception cref="PropertyAssignmentException"></exception>
        public String Name
        {
            // The name is read from and written to the parent's scope, keyed by this instance.
            get => m_Parent.SnapshotNameScope.Get(this);
            set
            {
                // An illegal value throws before the scope is touched.
                if (!Naming.IsLegal(value, Naming.Rule.Snapshot))
                {
                    throw new PropertyAssignmentException(value, nameof(Name));
                }


                // The scope's own comparison decides whether the value differs, so a name it
                // treats as equal raises no event.
                if (!m_Parent.SnapshotNameScope.IsEquals(this, value))
                {
                    m_Parent.SnapshotNameScope.Set(this, value);
                    RaisePropertyChangedEvent(nameof(Name));
                }
            }
        }

        #region ATTRIBUTES
        /// <exception cref="PropertyAssignmentException"></exception>
        public String Description
        {
            get => m_Description;
            set
            {
                if (!Constraints.IsDescriptionLegal(value))
                {
                    throw new PropertyAssignmentException(value, nameof(Description));
                }


                if (m_Description != value)
                {
                    m_Description = value;
                    RaisePropertyChangedEvent(nameof(Description));
                }
            }
        }

        /// <exception cref="PropertyAssignmentException"></exception>
        public DateTime CreationTime
        {
            get => m_CreationTime;
            set
            {
                // Times must pass Constraints.IsTimeLegal; the same check guards ChangingTime,
                // which MarkAsChanged assigns through its property.
                if (!Constraints.IsTimeLegal(value))
                {
                    throw new PropertyAssignmentException(value, nameof(CreationTime));
                }


                if (m_CreationTime != value)
                {
                    m_CreationTime = value;
                    RaisePropertyChangedEvent(nameof(CreationTime));
                }
            }
        }

        /// <exception cref="PropertyAssignmentException"></exception>
        public DateTime ChangingTime
        {
            get => m_ChangingTime;
            set
            {
                if (!Constraints.IsTimeLegal(value))
                {
                    throw new PropertyAssignmentException(value, nameof(ChangingTime));
                }


                if (m_ChangingTime != value)
                {
                    m_ChangingTime = value;
                    RaisePropertyChangedEvent(nameof(ChangingTime));
                }
            }
        }
        #endregion

        #region ACCESS POINT MANAGEMENT
        #region DATA
        public NotifyingList<AccessPointGroup> AccessPointGroups => m_AccessPointGroups;
        #endregion

        #endregion

        #region MISCELLANEOUS
        #region Settings
        public bool IsMerged
        {
            get => m_IsMerged;
            set
            {
                if (m_IsMerged != value)
                {
                    m_IsMerged = value;
                    RaisePropertyChangedEvent(nameof(IsMerged));
                    // Toggling the flag counts as an edit, but MarkAsChanged only has effect once
                    // the snapshot is completed.
                    MarkAsChanged(DateTime.UtcNow);
                }
            }
        }
        #endregion
        #endregion

        public ReadOnlyDictionary<Point, WgPack> Weights
        {
            // Plain assignment: replacing the weights raises no change event and does not mark the
            // snapshot changed. Both constructors start with null, so copies never take the
            // prototype's weights.
            get => m_Weights;
            set => m_Weights = value;
        }

        /// <exception cref="ParameterException"></exception>
        protected SnapshotBase(ZoneBase parent, string name) : base()
        {
            if (null == parent)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            if (null == name)
            {
                throw new ParameterException(nameof(name), name);
            }


            // One UTC reading feeds both timestamps, so a new snapshot starts with CreationTime
            // equal to ChangingTime.
            DateTime timeUtc = DateTime.UtcNow;

            m_IsDisposed = false;
            m_Parent = parent;
            m_IsContained = false;
            m_IsCurrent = false;
            m_Id = Guid.NewGuid();
            // The name passed in is revised against the strings the scope reports as unavailable
            // for this snapshot, so the stored name may differ from it.
            m_Parent.SnapshotNameScope.Set(this, Naming.Revise(name, m_Parent.SnapshotNameScope.GetIllegalStrings(this), true, null, false, Naming.Rule.Snapshot));
            m_Description = string.Empty;
            m_CreationTime = timeUtc;
            m_ChangingTime = timeUtc;
            m_AccessPointGroups = new NotifyingList<AccessPointGroup>();
            m_IsMerged = false;
            m_IsCompleted = false;
            m_Weights = null;


            // Attached last; groups added later get their IsContained flag set and mark this
            // snapshot changed.
            m_AccessPointGroups.Changed += AccessPointGroups_Changed;
        }

        /// <exception cref="ParameterException"></exception>
        protected SnapshotBase(ZoneBase parent, SnapshotBase prototype, string ending = null) : base()
        {
            if (null == parent)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            if (null == prototype)
            {
                throw new ParameterException(nameof(prototype), prototype);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_IsContained = false;
            m_IsCurrent = false;
            // A copy keeps the prototype's Id and both timestamps; only the name is revised, and
            // the ending is flagged for use only when one is supplied.
            m_Id = prototype.m_Id;
            m_Parent.SnapshotNameScope.Set(this, Naming.Revise(prototype.Name, m_Parent.SnapshotNameScope.GetIllegalStrings(this), true, ending, null != ending, Naming.Rule.Snapshot));
            m_Description = prototype.m_Description;
            m_CreationTime = prototype.m_CreationTime;
            m_ChangingTime = prototype.m_ChangingTime;
            m_AccessPointGroups = new NotifyingList<AccessPointGroup>();
            m_IsMerged = prototype.m_IsMerged;
            // Starting uncompleted means the group additions below reach MarkAsChanged without
            // effect, so the copied Id and ChangingTime survive the copy.
            m_IsCompleted = false;
            m_Weights = null;


            m_AccessPointGroups.Changed += AccessPointGroups_Changed;
            foreach (AccessPointGroup prototypeGroup in prototype.m_AccessPointGroups)
            {
                // Each group is copied with this snapshot as owner and marked completed before it
                // is added; the handler then sets its IsContained flag.
                AccessPointGroup group = new AccessPointGroup(this, prototypeGroup);
                group.MarkAsCompleted();
                m_AccessPointGroups.Add(group);
            }
        }


        public virtual void Dispose()
        {
            if (!m_IsDisposed)
            {
                // The handler is detached first so removing groups does not call MarkAsChanged
                // during teardown. Groups are disposed from the end so RemoveAt indices stay
                // valid, and the name then leaves the parent scope.
                m_AccessPointGroups.Changed -= AccessPointGroups_Changed;
                for (int e = m_AccessPointGroups.Count - 1; 0 <= e; e--)
                {
                    m_AccessPointGroups[e].Dispose();
                    m_AccessPointGroups.RemoveAt(e);
                }

                m_Parent.SnapshotNameScope.Remove(this);
                m_Weights = null;

                m_IsDisposed = true;
            }
        }

        #region SERVICES
        #region ACCESS POINT MANAGEMENT
        public AccessPointGroup CreateAccessPointGroup(string name)
        {
            // The name is revised against the existing group names using brackets, but the group
            // is not added to AccessPointGroups; adding it is left to the caller, which triggers
            // the change handling.
            return new AccessPointGroup(this)
            {
                Name = Naming.Revise(name, m_AccessPointGroups.Select(o => o.Name), useBrackets: true),
            };
        }
        #endregion
        #endregion

        #region MISCELLANEOUS
        #region Settings
        /// <exception cref="PropertyAssignmentException"></exception>
        /// <exception cref="InvalidOperationException"></exception>
        public AccessPointGroup CreateAccessPointGroup(AccessPointGroup prototype, string postfix)
        {
            // Copies the prototype with this snapshot as owner and revises its name with the
            // postfix; like the other overload, the result is not added to the list.
            AccessPointGroup accessPointGroup = new AccessPointGroup(this, prototype);
            accessPointGroup.Name = Naming.Revise(accessPointGroup.Name, m_AccessPointGroups.Select(o => o.Name), true, postfix, true);

            return accessPointGroup;
        }
        #endregion
        #endregion

        public void MarkAsCompleted()
        {
            m_IsCompleted = true;
        }


        public void MarkAsChanged(DateTime time)
        {
            // Nothing happens before MarkAsCompleted. Afterwards the Id is renewed unless the
            // zone's parent reports deferred scan data, and a zone without a parent renews it too.
            // ChangingTime goes through its property, so an illegal time throws, and the change
            // reaches the zone only while this snapshot is contained.
            if (m_IsCompleted)
            {
                // Do not renew ID for scan with delayed processing of data
                if (m_Parent?.Parent == null || !m_Parent.Parent.HasDeferredScanData)
                {
                    Id = Guid.NewGuid();
                }
                ChangingTime = time;
                if (m_IsContained)
                {
                    m_Parent.MarkAsChanged(time);
                }
            }
        }

        /// <summary>
        /// These three Clear methods are empty in this class; subclasses may override each one.
        /// </summary>
        public virtual void ClearClassicHeatmapValues()
        {
            // Stub
        }

        public virtual void ClearRasterHeatmapValues()
        {
            // Stub
        }

        public virtual void ClearRaysHeatmapValues()
        {
            // Stub
        }


        private String GetDebuggerDisplay()
        {
            return this.GetDebugName().AndNamed("Name", Name);
        }


        private void AccessPointGroups_Changed(object sender, NotifyingCollectionChangedEventArgs<int, AccessPointGroup> args)
        {
            if (sender is NotifyingList<AccessPointGroup> _)
            {
                // A Reset skips the IsContained updates, but every list change, Reset included,
                // still marks the snapshot changed.
                if (NotifyingCollectionChangeType.Reset != args.Type)
                {
                    foreach (AccessPointGroup accessPointGroup in args.OldElements)
                    {
                        accessPointGroup.IsContained = false;
                    }

                    foreach (AccessPointGroup accessPointGroup in args.NewElements)
                    {
                        accessPointGroup.IsContained = true;
                    }
                }

                MarkAsChanged(DateTime.UtcNow);
            }
        }
    }
}
