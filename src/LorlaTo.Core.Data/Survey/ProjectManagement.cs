using System;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling.Hierarchical;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Projects.Document;
using LorlaTo.Core.Data.Projects.Formatters;
using LorlaTo.Core.Data.Projects.Management;
using LorlaTo.Core.Data.Settings;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Data.Projects.Formatters.V150;
using LorlaTo.Core.Data.Heatmaps.Document;
using LorlaTo.Core.Data.Survey.Document;
using LorlaTo.Core.Data;

namespace LorlaTo.Core.Data.Survey
{
	/// <summary>
	/// Manages projects, related to site.
	/// </summary>
	public class ProjectManagement
		: ProjectManagementBase
	{
		#region Disposable data members.

		/// <summary>
		/// Whether disposed or not.
		/// </summary>
		private bool m_IsDisposed = false;

		#endregion

		#region Properties.

		/// <summary>
		/// Gets or sets <see cref="ProjectBase"/> instance, considered as the current project.
		/// </summary>
		public new Project ProjectCurrent
		{
			get { return base.ProjectCurrent as Project; }
			set { base.ProjectCurrent = value; }
		}

		#endregion

		#region Constructors.

		/// <summary>
		/// Constructs the instance.
		/// </summary>
		/// <param name="formatters">Formatters to save and load projects.</param>
		/// <param name="autosaving">Autosaving folder path.</param>
		public ProjectManagement(IProjectFormatter[] formatters, string autosaving)
			: base(formatters, autosaving)
		{
			this.m_IsDisposed = false;
		}

		#endregion

		#region IDisposable Members.

		/// <summary>
		/// Releases all resources.
		/// </summary>
		public override void Dispose()
		{
			// The flag has nothing of its own to release. Dispose always hands over to the base.
			if (!this.m_IsDisposed)
			{
				this.m_IsDisposed = true;
			}
			base.Dispose();
		}

		#endregion

		/// <summary>
		/// Creates the instance of <see cref="ProjectBase"/>-derived type.
		/// </summary>
		/// <returns></returns>
		protected override ProjectBase CtorProject()
		{
			// These factory overrides are what make the base manager produce Project instances, so
			// the ProjectCurrent cast is able to succeed.
			return new Project(this);
		}

		/// <summary>
		/// Creates the instance of <see cref="ProjectBase"/>-derived type.
		/// Copy-constructor implementation.
		/// </summary>
		/// <param name="prototype">Prototype.</param>
		/// <returns></returns>
		protected override ProjectBase CtorProject(ProjectBase prototype)
		{
			// The cast throws if the prototype is not a Project.
			return new Project(this, (Project)prototype);
		}
	}
}
