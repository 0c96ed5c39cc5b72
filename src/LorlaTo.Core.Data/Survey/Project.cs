using System;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling.Hierarchical;
using LorlaTo.Core.Data.Heatmaps;
using LorlaTo.Core.Data.Projects.Formatters;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Spectrum;
using LorlaTo.Core.Data.Projects.Formatters.V150;
using LorlaTo.Core.Data.Heatmaps.Document;
using LorlaTo.Core.Data.Projects.Document;

namespace LorlaTo.Core.Data.Survey
{
	/// <summary>
	/// Provides a project.
	/// </summary>
	public class Project
		: ProjectBase
	{
		#region Disposable data members.

		/// <summary>
		/// Whether disposed or not.
		/// </summary>
		private bool m_IsDisposed = false;

		/// <summary>
		/// Contains default aliases (all <see cref="Zone"/>s shares).
		/// </summary>
		private readonly AliasStorage m_AliasStorageDefault;

		#endregion

		#region Properties.

		/// <summary>
		/// Gets a parent.
		/// </summary>
		public new ProjectManagement Parent
		{
			// This returns null if the base parent is not a ProjectManagement.
			get { return base.Parent as ProjectManagement; }
		}

		/// <summary>
		/// Gets or sets <see cref="ZoneBase"/> instance, considered as the current zone.
		/// </summary>
		public new Zone ZoneCurrent
		{
			// This returns null if the current zone is not a Zone. The setter accepts any Zone and
			// passes it to the base.
			get { return base.ZoneCurrent as Zone; }
			set { base.ZoneCurrent = value; }
		}

		/// <summary>
		/// Gets access to <see cref="AliasStorageDefault"/>.
		/// </summary>
		public AliasStorage AliasStorageDefault
		{
			get { return this.m_AliasStorageDefault; }
		}

		#endregion

		#region Constructors.

		/// <summary>
		/// Constructs the instance.
		/// </summary>
		/// <param name="parent">Parent, must not be null.</param>
		public Project(ProjectManagement parent)
			: base(parent)
		{
			this.m_IsDisposed = false;
			this.m_AliasStorageDefault = new AliasStorage();
			// Any alias change marks the project as changed, so alias edits made through the undo
			// elements also count as unsaved changes.
			this.m_AliasStorageDefault.Updated += AliasStorageDefault_Updated;
		}

		/// <summary>
		/// Constructs the instance.
		/// </summary>
		/// <param name="parent">Parent, must not be null.</param>
		/// <param name="prototype">Prototype, must not be null.</param>
		public Project(ProjectManagement parent, Project prototype)
			: base(parent, prototype)
		{
			this.m_IsDisposed = false;
			// The alias storage is built from the prototype's storage, so the copy gets its own
			// storage object with the same aliases.
			this.m_AliasStorageDefault = new AliasStorage(prototype.m_AliasStorageDefault);
			// The subscription is attached to the new storage, so edits to the copy mark only the
			// copy as changed.
			this.m_AliasStorageDefault.Updated += AliasStorageDefault_Updated;
		}

		#endregion

		#region IDisposable Members.

		/// <summary>
		/// Releases all resources.
		/// </summary>
		public override void Dispose()
		{
			if (!this.m_IsDisposed)
			{
				// Unsubscribing once, guarded by the flag, keeps repeated Dispose calls from
				// removing the handler twice. The base Dispose still runs each time.
				this.m_AliasStorageDefault.Updated -= AliasStorageDefault_Updated;
				this.m_IsDisposed = true;
			}
			base.Dispose();
		}

		#endregion

		/// <summary>
		/// Creates the instance of <see cref="ZoneBase"/>-derived type.
		/// </summary>
		/// <returns></returns>
		protected override ZoneBase CtorZone()
		{
			return new Zone(this);
		}

		/// <summary>
		/// Creates the instance of <see cref="ZoneBase"/>-derived type.
		/// Copy-constructor implementation.
		/// </summary>
		/// <param name="prototype">Prototype.</param>
		/// <returns></returns>
		protected override ZoneBase CtorZone(ZoneBase prototype)
		{
			// The cast throws if the prototype is not a Zone. Projects only create Zone instances
			// through CtorZone.
			return new Zone(this, (Zone)prototype);
		}

		#region AliasStorageDefault event handlers.

		/// <summary>
		/// Handles a update event, provided by default <see cref="AliasStorage"/>.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Event arguments.</param>
		private void AliasStorageDefault_Updated(object sender, EventArgs args)
		{
			// The UTC time is passed so the change stamp does not depend on the local time zone.
			this.MarkAsChanged(DateTime.UtcNow);
		}

		#endregion
	}
}
