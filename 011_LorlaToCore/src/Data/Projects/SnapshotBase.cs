using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Core.Modeling.Hierarchical;
using LorlaTo.Core.Data.ConstraintProcessors;
using System;
using System.Diagnostics;
using System.Linq;

namespace LorlaTo.Core.Data.Projects
{
    /// <summary>
    /// The class of snapshots, which describe particular measurment states
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public abstract class SnapshotBase : Notifying, IHasParent<ZoneBase>, IDisposable
    {
        /// <summary>
        /// Indicates whether this object was disposed
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// The parent object if this object is contained in any hierarchical collection or null
        /// </summary>
        private readonly ZoneBase m_Parent;

        /// <summary>
        /// Gets the parent object if this object is contained in any hierarchical collection or null
        /// </summary>
        public ZoneBase Parent => m_Parent;

        /// <summary>
        /// Indicates whether this object is in any hierarchical collection or not
        /// </summary>
        private bool m_IsContained;

        /// <summary>
        /// Gets a boolean value which indicates whether this object is in any hierarchical collection or not.
        /// Setter raises the <see cref="Notifying.PropertyChanged"/> event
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

        /// <summary>
        /// Indicates whether this object is marked as current or not
        /// </summary>
        private bool m_IsCurrent;

        /// <summary>
        /// Gets a boolean value which indicates whether this object is marked as current or not.
        /// Setter raises the <see cref="Notifying.PropertyChanged"/> event
        /// </summary>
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

        /// <summary>
        /// Snapshot's Id
        /// </summary>
        private Guid m_Id;

        /// <summary>
        /// Gets or sets snapshot's Id.
        /// Setter raises the <see cref="Notifying.PropertyChanged"/> event
        /// </summary>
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

        /// <summary>
        /// Snapshot's name
        /// </summary>
        private string m_Name;

        /// <summary>
        /// Gets or sets snapshot's name.
        /// Setter raises the <see cref="Notifying.PropertyChanged"/> event. Throws exception if value is illegal
        /// </summary>
        public string Name
        {
            get => m_Name;

            set
            {
                // Names are checked against the snapshot naming rule, so an illegal name leaves
                // the old value in place.
                if (!Constraints.Naming.IsLegal(value, Constraints.Naming.Rule.Snapshot))
                    throw new PropertyAssignmentException(value, nameof(Name));

                if (m_Name != value)
                {
                    m_Name = value;
                    RaisePropertyChangedEvent(nameof(Name));
                }
            }
        }

        /// <summary>
        /// Snapshot's description
        /// </summary>
        private string m_Description;

        /// <summary>
        /// Gets or sets snapshot's description.
        /// Setter raises the <see cref="Notifying.PropertyChanged"/> event. Throws exception if value is illegal
        /// </summary>
        public string Description
        {
            get => m_Description;

            set
            {
                if (!Constraints.IsDescriptionLegal(value))
                    throw new PropertyAssignmentException(value, nameof(Description));

                if (m_Description != value)
                {
                    m_Description = value;
                    RaisePropertyChangedEvent(nameof(Description));
                }
            }
        }

        /// <summary>
        /// Snapshot's creation time
        /// </summary>
        private DateTime m_CreationTime;

        /// <summary>
        /// Gets or sets snapshot's creation time.
        /// Setter raises the <see cref="Notifying.PropertyChanged"/> event
        /// </summary>
        public DateTime CreationTime
        {
            get => m_CreationTime;

            set
            {
                // Times outside the legal range are rejected before any change is recorded.
                if (!Constraints.IsTimeLegal(value))
                    throw new PropertyAssignmentException(value, nameof(CreationTime));

                if (m_CreationTime != value)
                {
                    m_CreationTime = value;
                    RaisePropertyChangedEvent(nameof(CreationTime));
                }
            }
        }

        /// <summary>
        /// Snapshot's changing time
        /// </summary>
        private DateTime m_ChangingTime;

        /// <summary>
        /// Gets or sets snapshot's changing time.
        /// Setter raises the <see cref="Notifying.PropertyChanged"/> event
        /// </summary>
        public DateTime ChangingTime
        {
            get => m_ChangingTime;

            set
            {
                if (!Constraints.IsTimeLegal(value))
                    throw new PropertyAssignmentException(value, nameof(ChangingTime));

                if (m_ChangingTime != value)
                {
                    m_ChangingTime = value;
                    RaisePropertyChangedEvent(nameof(ChangingTime));
                }
            }
        }

        /// <summary>
        /// The hierarchical list of snapshot's access point groups
        /// </summary>
        private readonly NotifyingList<AccessPointGroup, SnapshotBase> m_AccessPointGroups;

        /// <summary>
        /// Gets the hierarchical list of snapshot's access point groups
        /// </summary>
        public NotifyingList<AccessPointGroup, SnapshotBase> AccessPointGroups => m_AccessPointGroups;

        /// <summary>
        /// Returns a flag which indicates whether this object have been completed.
        /// Changing methods notify changes only of completed objects.
        /// This flag couldn't be pulled back to unlocked state
        /// </summary>
        private bool m_IsCompleted;

        /// <summary>
        /// Loads new snapshot with default properties
        /// and assigned parent zone
        /// </summary>
        /// <param name="parent">This snapshot's parent zone</param>
        /// <exception cref="ParameterException">Parameter is null</exception>
        protected SnapshotBase(ZoneBase parent)
        {
            if (parent == null)
                throw new ParameterException(nameof(parent), parent);

            var timestamp = DateTime.UtcNow;

            m_IsDisposed = false;
            m_Parent = parent;
            m_IsContained = false;
            m_IsCurrent = false;
            m_Id = Guid.NewGuid();
            // This placeholder name bypasses the Name setter's check; callers are expected to
            // replace it.
            m_Name = "_DEFAULT_SNAPSHOT_NAME_";
            m_Description = String.Empty;
            m_CreationTime = timestamp;
            m_ChangingTime = timestamp;
            m_AccessPointGroups = new NotifyingList<AccessPointGroup, SnapshotBase>(this);
            m_IsCompleted = false;

            m_AccessPointGroups.Changed += AccessPointGroups_Changed;
        }

        /// <summary>
        /// Loads new snapshot as a copy of specified.
        /// Also creates a copy all the access point groups from specified snapshot.
        /// </summary>
        /// <param name="parent">Specifies the parent for loaded snapshot</param>
        /// <param name="prototype">A snapshot to copy</param>
        protected SnapshotBase(ZoneBase parent, SnapshotBase prototype)
        {
            if (parent == null)
                throw new ParameterException(nameof(parent), parent);

            if (prototype == null)
                throw new ParameterException(nameof(prototype), prototype);

            m_IsDisposed = false;
            m_Parent = parent;
            m_IsContained = false;
            m_IsCurrent = false;
            // The copy keeps the prototype's Id and times, so the copy identifies the same
            // snapshot state until it is changed.
            m_Id = prototype.m_Id;
            m_Name = prototype.m_Name;
            m_Description = prototype.m_Description;
            m_CreationTime = prototype.m_CreationTime;
            m_ChangingTime = prototype.m_ChangingTime;
            m_AccessPointGroups = new NotifyingList<AccessPointGroup, SnapshotBase>(this);
            m_IsCompleted = false;

            m_AccessPointGroups.Changed += AccessPointGroups_Changed;

            foreach (var child in prototype.m_AccessPointGroups)
            {
                // Each group copy is completed before it is added, so its later edits notify
                // changes.
                var group = new AccessPointGroup(this, child);
                group.MarkAsCompleted();
                m_AccessPointGroups.Add(group);
            }
        }

        /// <summary>
        /// Clears all the snapshot
        /// </summary>
        public virtual void Dispose()
        {
            if (!m_IsDisposed)
            {
                // The handler is unsubscribed first, so removing the groups neither changes the Id
                // nor marks the parent as changed.
                m_AccessPointGroups.Changed -= AccessPointGroups_Changed;

                /// The list is cleared backwards, so collection's changing events can control execution process
                for (int i = m_AccessPointGroups.Count - 1; 0 <= i; --i)
                {
                    m_AccessPointGroups[i].Dispose();
                    m_AccessPointGroups.RemoveAt(i);
                }

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Creates a new access point group, which has no difference to autogenerated groups
        /// </summary>
        /// <param name="name">The name of the new group</param>
        /// <returns>Creates a group</returns>
        public AccessPointGroup CreateAccessPointGroup(string name)
        {
            var group = new AccessPointGroup(this);
            // The name is revised against the existing group names, so the new group's name stays
            // unique within this snapshot.
            group.Name = Constraints.Naming.Revise(name, m_AccessPointGroups.Select(o => o.Name), true, null, false, Constraints.Naming.Rule.Common);
            m_AccessPointGroups.Add(group);

            return group;
        }

        /// <summary>
        /// Creates a new access point, prototyped by specified group
        /// </summary>
        /// <param name="prototype">The group, considered as a group template</param>
        /// <param name="postfix">Postfix, which can be added in cause of name collision</param>
        /// <returns>Creates a group</returns>
        public AccessPointGroup CreateAccessPointGroup(AccessPointGroup prototype, string postfix)
        {
            var group = new AccessPointGroup(this, prototype);
            group.Name = Constraints.Naming.Revise(group.Name, m_AccessPointGroups.Select(o => o.Name), true, postfix, true, Constraints.Naming.Rule.Common);
            m_AccessPointGroups.Add(group);

            return group;
        }

        /// <summary>
        /// This object have been marked as completed.
        /// Changing methods will notify changes only of completed objects.
        /// This flag couldn't be pulled back to unlocked state
        /// </summary>
        public void MarkAsCompleted()
        {
            m_IsCompleted = true;
        }

        /// <summary>
        /// Marks a snapshot as changed. Changing time is set to specified UTC time
        /// </summary>
        /// <param name="time">Specifies a changing time, when the action is performed</param>
        public void MarkAsChanged(DateTime time)
        {
            // An uncompleted snapshot ignores changes, so filling it in during construction or
            // copying has no effect on its Id or times.
            if (m_IsCompleted)
            {
                // A new Id is drawn on every change, so an Id identifies one exact state of the
                // snapshot.
                Id = Guid.NewGuid();
                ChangingTime = time;

                // The change is passed up to the parent zone only while this snapshot sits in a
                // collection.
                if (m_IsContained)
                    m_Parent.MarkAsChanged(time);
            }
        }

        /// <summary>
        /// This outstanding method can return a short debugger-friendly description of the object
        /// </summary>
        /// <returns>A short description for debugger</returns>
        private string GetDebuggerDisplay()
        {
            return $"{nameof(SnapshotBase)}: Name = " + m_Name;
        }

        private void AccessPointGroups_Changed(object sender, NotifyingCollectionChangedEventArgs<int, AccessPointGroup> args)
        {
            if (sender is NotifyingList<AccessPointGroup, SnapshotBase>)
            {
                // Reset events skip the IsContained update but still mark the snapshot as changed.
                if (args.Type != NotifyingCollectionChangeType.Reset)
                {
                    foreach (var element in args.OldElements)
                        ((AccessPointGroup)element).IsContained = false;

                    foreach (var element in args.NewElements)
                        ((AccessPointGroup)element).IsContained = true;
                }

                MarkAsChanged(DateTime.UtcNow);
            }
        }
    }
}
