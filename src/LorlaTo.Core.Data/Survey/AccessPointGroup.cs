using System;
using System.Reflection;

using BaseFramework.Core;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data.Survey
{
	/// <summary>
	/// Represents a group of access points
	/// </summary>
	public class AccessPointGroup : Notifying, IHasParent<Snapshot>, IDisposable
	{
		private bool m_IsDisposed;

		private Snapshot            m_Parent;
		private string              m_Name;
		private ObservableList<Mac> m_Bssids;
		
		/// <summary>
		/// Gets the parent snapshot
		/// </summary>
		public Snapshot Parent
		{
			get { return this.m_Parent; }
		}
		
		/// <summary>
		/// Gets or Sets group name
		/// </summary>
		public string	Name
		{
			get { return this.m_Name; }
			set
			{
				// Name length is capped at 32 symbols, the same limit the constructor enforces.
				if (!Helpers.IsNameValid(Helpers.EntityType.AccessGroup, value, 32))
				{
					throw new PropertyAssignmentException(
						value, "Name");
				}
				
				// Validation runs before the equality check, so an invalid name throws even when
				// it equals the current one; only a real change raises "Name".
				if (this.m_Name != value)
				{
					this.m_Name = value;
					
					this.RaisePropertyChangedEvent("Name");
				}
			}
		}
		
		/// <summary>
		/// Gets Bssid list
		/// </summary>
		public ObservableList<Mac> Bssids
		{
			get { return this.m_Bssids; }
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="AccessPointGroup"/> class
		/// </summary>
		/// <param name="parent">Parent snapshot <see cref="Data.Survey.Snapshot"/></param>
		/// <param name="name">Group name. It is limited to 32 symbols</param>
		/// <exception cref="ParameterException">
		/// <paramref name="parent" /> is null (Nothing in Visual Basic).
		/// </exception>
		/// <exception cref="ParameterException">
		/// <paramref name="name" /> is not a valid group name.
		/// </exception>
		public AccessPointGroup(Snapshot parent, string name = null)
		{
			if (parent == null)
				throw new ParameterException(MethodBase.GetCurrentMethod().GetParameters()[0].Name, parent);
			if (name != null && !Helpers.IsNameValid(Helpers.EntityType.AccessGroup, name, 32))
				throw new ParameterException(MethodBase.GetCurrentMethod().GetParameters()[1].Name, name);
			
			this.m_IsDisposed  = false;
			this.m_Parent       = parent;
			// A null name is allowed here and falls back to the default placeholder instead of
			// failing validation.
			this.m_Name         = name ?? "ACCESS_POINT_GROUP_NAME";
			this.m_Bssids       = new ObservableList<Mac>();
		}

		/// <summary>
		/// Copy constructor: the new group belongs to the given parent, not the prototype's parent.
		/// </summary>
		public AccessPointGroup(Snapshot parent, AccessPointGroup prototype)
		{
			if (parent == null)
				throw new ParameterException(MethodBase.GetCurrentMethod().GetParameters()[0].Name, parent);
			if (prototype == null)
				throw new ParameterException(MethodBase.GetCurrentMethod().GetParameters()[1].Name, prototype);
			
			this.m_IsDisposed  = false;
			this.m_Parent       = parent;
			// The prototype's name is copied without revalidation.
			this.m_Name         = prototype.m_Name;
			this.m_Bssids       = new ObservableList<Mac>();
			
			
			// The prototype's Mac entries are added to a new list, so adding or removing in either
			// group never changes the other's list.
			foreach (var item in prototype.m_Bssids)
			{
				this.m_Bssids.Add(item);
			}
		}

		#region IDisposable members
		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing,
		/// or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// Repeated calls are harmless; only the first clears the references.
			if (!this.m_IsDisposed)
			{
				// After disposal Parent and Bssids return null, and ToString throws because it
				// reads the list count.
				this.m_Parent      = null;
				this.m_Bssids      = null;
				this.m_IsDisposed = true;
			}
		}
		#endregion
		
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return string.Format("{0}: {1} :: {2} access point(s)", "AccessPointGroup", m_Name, this.m_Bssids.Count);
		}
	}
}
