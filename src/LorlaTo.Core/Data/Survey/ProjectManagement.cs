using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Scan;

using BaseFramework.Diagnostics;

using System;
using LorlaTo.Base.Enums;

namespace LorlaTo.Core.Data.Survey
{
    /// <summary>
    /// Represents a base class for project management.
    /// </summary>
    public class ProjectManagement : ProjectManagementBase
    {
        #region Private fields

        /// <summary>
        /// Tracks disposal so repeated Dispose calls set the flag only once; base disposal still
        /// runs each time.
        /// </summary>
        private bool m_IsDisposed;

        #endregion //Private fields

        #region Properties

        /// <summary>
        /// Gets or sets the current project.
        /// </summary>
        public Project ProjectCurrent
        {
            get { return base.ProjectCurrent as Project; }
            set { base.ProjectCurrent = value; }
        }

        #endregion //Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of <see cref="ProjectManagement"/>.
        /// </summary>
        /// <param name="formatters">Supported project data formatters.</param>
        /// <param name="cards">File pattern for cards.</param>
        /// <param name="autosave">Autosaver.</param>
        /// <param name="debug">Optional debug output. Defaults to null.</param>
        public ProjectManagement(IProjectFormatter[] formatters, string cards, IProjectAutosave autosave, IDebug debug = null) 
            : base(AppearanceType.Survey, formatters, cards, autosave, debug)
        {
            m_IsDisposed = false;
        }

        #endregion //Constructor

        #region IDisposable

        /// <summary>
        /// Disposes of sources.
        /// </summary>
        public override void Dispose()
        {
            if(!m_IsDisposed)
            {
                m_IsDisposed = true;
            }

            // Base disposal runs unconditionally, so repeated Dispose calls reach the base each
            // time.
            base.Dispose();
        }

        #endregion //IDisposable

        #region Create
        /// <summary>
        /// Creates new empty project.
        /// </summary>
        /// <param name="card">Attached card to be bound with project.</param>
        /// <param name="name">The name of created project.</param>
        /// <returns>A created data source.</returns>
        public override ProjectBase CreateProject(Projects.Card card, string name)
        {
            // Factory override ensures projects created by this manager are survey Project
            // instances, which ProjectCurrent and Project.Parent cast back to.
            return new Project(this, card, name);
        }

        /// <summary>
        /// Creates new project that is a copy of a given project.
        /// </summary>
        /// <param name="card">Attached card to be bound with project.</param>
        /// <param name="prototype">The prototype to be copied.</param>
        /// <param name="ending">Data source name ending. Defaults to null.</param>
        /// <returns>A created data source.</returns>
        public override ProjectBase CreateProject(Projects.Card card, Projects.ProjectBase prototype, string ending = null)
        {
            // Explicit cast throws InvalidCastException if the prototype is not a survey Project.
            return new Project(this, card, (Project)prototype, ending);
        }

        #endregion //Create
    }
}
