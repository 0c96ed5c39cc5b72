/*
 * Models a named group of access point BSSIDs that belongs to a snapshot and reports edits to it.
 * Edits to the BSSID list reach the group's own MarkAsChanged through the list's Changed event.
 * MarkAsChanged passes a timestamp to the parent snapshot only after MarkAsCompleted has been
 * called and IsContained has been set true. Until both flags hold, such as while a group is being
 * built or copied, list changes stay local. Dispose detaches the list handler before emptying the
 * list, so tearing a group down does not mark its parent as changed.
 */
using System;
using System.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Core.Modeling.Hierarchical;
using BaseFramework.Core.Serialization;

namespace LorlaTo.Core.Data.Projects
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class AccessPointGroup : Notifying, IHasParent<SnapshotBase>, IDisposable
    {
        #region Fields
        private bool m_IsDisposed = false;

        private readonly SnapshotBase m_Parent;

        /// <summary>
        /// Set only from within the assembly; while false, BSSID edits are not passed on to the
        /// parent.
        /// </summary>
        private bool m_IsContained = false;
        private string m_Name = "_DEFAULT_ACCESS_POINT_GROUP_NAME_";
        private readonly NotifyingList<Mac> m_Bssids;
        /// <summary>
        /// Stays false until MarkAsCompleted is called, and no member here resets it, so once set,
        /// every later edit made while contained reaches the parent.
        /// </summary>
        private bool m_IsCompleted = false;
        #endregion

        public SnapshotBase Parent
        {
            get
            {
                return m_Parent;
            }
        }
        public bool IsContained
        {
            get
            {
                return m_IsContained;
            }
            internal set
            {
                if (m_IsContained != value)
                {
                    m_IsContained = value;
                    RaisePropertyChangedEvent("IsContained");
                }
            }
        }
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                // Validation runs before the equality check, so an illegal name throws even when
                // it equals the current one. A name change raises PropertyChanged but does not
                // call MarkAsChanged; only BSSID list changes do.
                if (!Constraints.Naming.IsLegal(value, Constraints.Naming.Rule.Common))
                {
                    throw new PropertyAssignmentException(value, "Name");
                }

                if (m_Name != value)
                {
                    m_Name = value;
                    RaisePropertyChangedEvent("Name");
                }
            }
        }
        public NotifyingList<Mac> Bssids
        {
            get
            {
                return m_Bssids;
            }
        }

        public AccessPointGroup(SnapshotBase parent)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            m_IsDisposed = false;

            m_Parent = parent;

            m_IsContained = false;
            m_Name = "_DEFAULT_ACCESS_POINT_GROUP_NAME_";
            m_Bssids = new NotifyingList<Mac>();
            m_IsCompleted = false;

            m_Bssids.Changed += Bssids_Changed;
        }
        public AccessPointGroup(SnapshotBase parent, AccessPointGroup prototype)
        {
            if (parent == null)
            {
                throw new ParameterException("parent", parent);
            }

            if (prototype == null)
            {
                throw new ParameterException("prototype", prototype);
            }

            m_IsDisposed = false;

            m_Parent = parent;

            m_IsContained = false;
            // The name is copied straight from the prototype's field, so the setter's legality
            // check is not applied here.
            m_Name = prototype.m_Name;
            m_Bssids = new NotifyingList<Mac>();
            m_IsCompleted = false;

            // The prototype's BSSIDs are copied before the Changed handler is attached, so the
            // copy raises no change notification; IsContained and IsCompleted start false whatever
            // the prototype's state.
            foreach (var bssid in prototype.m_Bssids)
            {
                m_Bssids.Add(bssid); 
            }

            m_Bssids.Changed += Bssids_Changed;
        }

        public virtual void Dispose()
        {
            if(!m_IsDisposed)
            {
                // Detaching first keeps the removals below from reaching MarkAsChanged. Removing
                // by index from the end empties the list one item at a time, and the flag makes
                // repeated Dispose calls do nothing.
                m_Bssids.Changed -= Bssids_Changed;

                for (var i = m_Bssids.Count - 1; 0 <= i; i--)
                {
                    m_Bssids.RemoveAt(i);
                }

                m_IsDisposed = true;
            }
        }

        public void MarkAsCompleted()
        {
            m_IsCompleted = true;
        }
        public void MarkAsChanged(DateTime time)
        {
            // Example: a completed group that is not yet contained ignores the call; once
            // IsContained becomes true, the next change passes the time to m_Parent.MarkAsChanged.
            if (m_IsCompleted)
            {
                if (m_IsContained)
                {
                    m_Parent.MarkAsChanged(time);
                }
            }
        }

        private void Bssids_Changed(object sender, NotifyingCollectionChangedEventArgs<int, Mac> args)
        {
            // Every kind of list change stamps the current UTC time, not the time the caller made
            // the edit.
            if (sender is NotifyingList<Mac>)
            {
                this.MarkAsChanged(DateTime.UtcNow);
            }
        }

        private string GetDebuggerDisplay()
        {
            return string.Format("{0}: {1} = {2} :: has {3} bssid(s)", "AccessPointGroup", "Name", m_Name, m_Bssids.Count);
        }
    }
}
