using System;
using System.Diagnostics;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Base.Entities;
using static LorlaTo.Base.Helpers.Constraints;

#pragma warning disable CA1001

namespace LorlaTo.Core.Data.Projects
{
    /// <summary>
    /// Defines an arbitrary group of Wi-Fi Access Points.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class AccessPointGroup : Notifying, IDisposable
    {
        private readonly SnapshotBase m_Parent;
        private bool m_IsDisposed;
        private bool m_IsContained;
        private string m_Name;
        private readonly NotifyingList<Mac> m_Bssids;
        private bool m_IsCompleted;

        /// <summary>
        /// Gets a snapshot the group belongs to.
        /// </summary>
        public SnapshotBase Parent => m_Parent;

        /// <summary>
        /// Gets a value indicating whether a group is registered within its parent snapshot.
        /// </summary>
        public bool IsContained
        {
            get => m_IsContained;
            internal set
            {
                if (m_IsContained != value)
                {
                    m_IsContained = value;
                    RaisePropertyChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets a group's name value.
        /// </summary>
        public string Name
        {
            get => m_Name;
            set
            {
                // Illegal names throw. The name change raises a notification but does not call
                // MarkAsChanged, so renaming alone does not stamp the parent.
                if (Naming.IsLegal(value, Naming.Rule.Common))
                {
                    if (m_Name != value)
                    {
                        m_Name = value;
                        RaisePropertyChangedEvent();
                    }
                }
                else
                {
                    throw new PropertyAssignmentException(value);
                }
            }
        }

        /// <summary>
        /// Gets a list of BSSIDs composing the group.
        /// </summary>
        public NotifyingList<Mac> Bssids => m_Bssids;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessPointGroup"/> class.
        /// </summary>
        /// <param name="parent"><see cref="SnapshotBase"/> within which the group is defined.</param>
        public AccessPointGroup(SnapshotBase parent)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_IsContained = false;
            // Placeholder name; it is expected to be replaced through Name.
            m_Name = "_DEFAULT_ACCESS_POINT_GROUP_NAME_";
            m_Bssids = new NotifyingList<Mac>();
            m_IsCompleted = false;
            m_Bssids.Changed += Bssids_Changed;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessPointGroup"/> class by cloning a prototype.
        /// </summary>
        /// <param name="parent"><see cref="SnapshotBase"/> within which the cloned group will be defined.</param>
        /// <param name="prototype">Prototype group which state will be copied in a created instance.</param>
        public AccessPointGroup(SnapshotBase parent, AccessPointGroup prototype)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            if (prototype == null)
            {
                throw new ParameterException(nameof(prototype), prototype);
            }

            m_IsDisposed = false;
            m_Parent = parent;
            m_IsContained = false;
            m_Name = prototype.m_Name;
            m_Bssids = new NotifyingList<Mac>();
            m_IsCompleted = false;
            // BSSIDs are copied before the Changed handler is attached, so cloning does not
            // trigger MarkAsChanged.
            foreach (var bss in prototype.m_Bssids)
            {
                m_Bssids.Add(bss);
            }

            m_Bssids.Changed += Bssids_Changed;
        }

        /// <summary>
        /// Disposes the Access Point Group after all actions are done.
        /// Its BSSID list is cleared and the resources are relesed.
        /// Any other action with the group will fail.
        /// </summary>
        public virtual void Dispose()
        {
            if (!m_IsDisposed)
            {
                // The handler is detached first so that emptying the list does not report changes
                // to the parent.
                m_Bssids.Changed -= Bssids_Changed;
                // Removing from the end keeps the remaining indices valid during removal.
                for (var i = m_Bssids.Count - 1; 0 <= i; i--)
                {
                    m_Bssids.RemoveAt(i);
                }

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Marks a moment when group creation is completed.
        /// After the call to this method, it signals the group about its state being changed and entitles it to take measures against that.
        /// </summary>
        public void MarkAsCompleted()
        {
            m_IsCompleted = true;
        }

        /// <summary>
        /// Marks the group as changed changed at the specified time.
        /// Calling this signal the group about its state being changed and entitles it to take measures against that.
        /// </summary>
        public void MarkAsChanged(DateTime time)
        {
            // Both conditions are needed: an incomplete group is still being built, and an
            // uncontained group is not yet part of the snapshot.
            if (m_IsCompleted && m_IsContained)
            {
                m_Parent.MarkAsChanged(time);
            }
        }

        private string GetDebuggerDisplay()
        {
            return DebuggerDisplayHelper.GetDebugName(this).AndNamed("Name", m_Name).And($"has {m_Bssids.Count} bssid(s)");
        }

        private void Bssids_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Mac> args)
        {
            if (sender is NotifyingList<Mac>)
            {
                MarkAsChanged(DateTime.UtcNow);
            }
        }
    }
}
