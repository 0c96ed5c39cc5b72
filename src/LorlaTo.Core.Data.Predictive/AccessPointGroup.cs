using System;
using BaseFramework.Core;
using BaseFramework.Core.Exceptions;
using LorlaTo.Core;

namespace LorlaTo.Core.Data.Predictive
{
    /// <summary>
    /// This class represents the group of access points in the system.
    /// </summary>
    /// <seealso cref="BaseFramework.Core.Notifying" />
    /// <seealso cref="IHasParent{Snapshot}" />
    /// <seealso cref="IDisposable" />
    public class AccessPointGroup : Notifying, IHasParent<Snapshot>, IDisposable
    {
        /// <summary>
        /// A value indicating whether this instance is disposed.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// The parent snapshot.
        /// </summary>
        private Snapshot m_Parent;

        /// <summary>
        /// The name.
        /// </summary>
        private string m_Name;

        /// <summary>
        /// The collection of BSSIDs.
        /// </summary>
        private ObservableList<Mac> m_Bssids;

        /// <summary>
        /// Gets the parent snapshot.
        /// </summary>
        /// <value>
        /// The parent snapshot.
        /// </value>
        public Snapshot Parent
        {
            get
            {
                return this.m_Parent;
            }
        }

        /// <summary>
        /// Gets or sets the access point group name.
        /// </summary>
        /// <value>
        /// The access point group name.
        /// </value>
        /// <exception cref="PropertyAssignmentException"> not a valid name for access point group</exception>
        public string Name
        {
            get => this.m_Name;
            set
            {
                // The same rule and 32 limit as the constructor applies here, so a rename can
                // never hold a name the constructor would reject; the check runs before the
                // equality test, so even reassigning the current value must pass it.
                if (!Helpers.IsNameValid(Helpers.EntityType.AccessPointGroup, value, 32))
                {
                    throw new PropertyAssignmentException(value, nameof(Name));
                }

                // Raises PropertyChanged only on a real change, so setting the same name again
                // notifies no listener.
                if (this.m_Name != value)
                {
                    this.m_Name = value;
                    this.RaisePropertyChangedEvent(nameof(Name));
                }
            }
        }

        /// <summary>
        /// Gets the collection of BSSIDs.
        /// </summary>
        /// <value>
        /// The collection of BSSIDs.
        /// </value>
        public ObservableList<Mac> Bssids
        {
            get
            {
                return this.m_Bssids;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessPointGroup"/> class.
        /// </summary>
        /// <param name="parent">The parent snapshot.</param>
        /// <param name="name">The name. If not specified, it will be equal to "ACCESS_POINT_GROUP_NAME".</param>
        /// <exception cref="ParameterException"> Specified parameter was not valid! or
        /// name - Specified parameter was not valid!</exception>
        public AccessPointGroup(Snapshot parent, string name = null)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            // A null name skips validation and takes the default below; any other value, including
            // an empty string, must pass the name check.
            if (name != null)
            {
                if (!Helpers.IsNameValid(Helpers.EntityType.AccessPointGroup, name, 32))
                {
                    throw new ParameterException(nameof(name), name);
                }
            }

            this.m_IsDisposed = false;
            this.m_Parent = parent;
            // The default is assigned directly and never goes through the name check.
            this.m_Name = name ?? "ACCESS_POINT_GROUP_NAME";
            this.m_Bssids = new ObservableList<Mac>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessPointGroup"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="prototype">The access point group to copy</param>
        /// <exception cref="ParameterException">Specified parameter was not valid!</exception>
        public AccessPointGroup(Snapshot parent, AccessPointGroup prototype)
        {
            if (parent == null)
            {
                throw new ParameterException(nameof(parent), parent);
            }

            if (prototype == null)
            {
                throw new ParameterException(nameof(prototype), prototype);
            }

            this.m_IsDisposed = false;
            this.m_Parent = parent;
            // The prototype's name was already validated when it was set, so it is taken without
            // another check.
            this.m_Name = prototype.m_Name;
            // A new list is built so that later edits to this group's BSSIDs never change the
            // prototype's list; the Mac items themselves are added as they are.
            this.m_Bssids = new ObservableList<Mac>();

            foreach (var bssid in prototype.m_Bssids)
            {
                this.m_Bssids.Add(bssid);
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose can run more than once; after the first call Parent and Bssids return null,
            // so callers must not use the group afterwards.
            if (!this.m_IsDisposed)
            {
                this.m_Parent = null;
                this.m_Bssids = null;
                this.m_IsDisposed = true;
            }
        }
    }
}
