using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Scan;

using BaseFramework.Diagnostics;
using LorlaTo.Base.Entities;

using System;

namespace LorlaTo.Core.Data.Survey
{
    /// <summary>
    /// Represents a base for projects that hold "survey-like" data.
    /// </summary>
    public class Project : ProjectBase
    {
        #region Private fields

        private bool m_IsDisposed;

        /// <summary>
        /// Each project owns its own default alias storage; changes to it are reported as project
        /// changes through the Updated handler.
        /// </summary>
        private readonly AliasStorage m_AliasStorageDefault;

        #endregion //Private fields

        #region Properties

        /// <summary>
        /// Gets the reference to the parent, <see cref="ProjectManagement"/>.
        /// </summary>
        public ProjectManagement Parent
        {
            // Cast with "as" returns null if the base parent is some other management type rather
            // than throwing.
            get { return base.Parent as ProjectManagement; }
        }

        /// <summary>
        /// Gets or sets the current data group.
        /// </summary>
        public Zone ZoneCurrent
        {
            get { return base.ZoneCurrent as Zone; }
            // Any ZoneBase can be assigned through the base, in which case this getter yields null
            // for zones that are not Zone.
            set { base.ZoneCurrent = value; }
        }

        /// <summary>
        /// Gets the default aliases storage.
        /// </summary>
        public AliasStorage AliasStorageDefault
        {
            get { return m_AliasStorageDefault; }
        }

        #endregion //Properties

        #region Constructor

        /// <summary>
        /// Creates a new instance of <see cref="Project"/> using project name only.
        /// </summary>
        /// <param name="parent">Reference to the parent management.</param>
        /// <param name="card">Reference to card to hold db changes.</param>
        /// <param name="name">The name of the project.</param>
        public Project(ProjectManagement parent, Projects.Card card, string name)
            : base(parent, card, name)
        {
            m_IsDisposed = false;

            m_AliasStorageDefault = new AliasStorage();
            // Subscribing here ties alias edits to the project's change tracking; the subscription
            // is removed in Dispose so the storage does not keep this project alive.
            m_AliasStorageDefault.Updated += AliasStorageDefault_Updated;
        }

        /// <summary>
        /// Creates a new instance of <see cref="Project"/> by copying another <see cref="Project"/>.
        /// </summary>
        /// <param name="parent">Reference to the parent management.</param>
        /// <param name="card">Reference to card to hold db changes.</param>
        /// <param name="prototype">An instance of <see cref="Project"/> to be cloned.</param>
        /// <param name="ending">The ending to be appended to the project name (<see cref="ProjectBase.Name"/>) of copied one. Defaults to null.</param>
        public Project(ProjectManagement parent, Projects.Card card, Project prototype, string ending = null)
            : base(parent, card, prototype, ending)
        {
            m_IsDisposed = false;

            // The copy gets its own storage built from the prototype's, so later alias edits in
            // either project do not fire the other's handler.
            m_AliasStorageDefault = new AliasStorage(prototype.m_AliasStorageDefault);
            m_AliasStorageDefault.Updated += AliasStorageDefault_Updated;
        }

        #endregion //Constructor

        #region IDisposable

        /// <summary>
        /// Disposes of this instance of <see cref="Project"/>.
        /// </summary>
        public override void Dispose()
        {
            // The guard keeps the handler from being detached twice, while base.Dispose still runs
            // on every call.
            if(!m_IsDisposed)
            {
                m_AliasStorageDefault.Updated -= AliasStorageDefault_Updated;

                m_IsDisposed = true;
            }

            base.Dispose();
        }

        #endregion //IDisposable

        #region Create

        /// <summary>
        /// Creates a new data group instance.
        /// </summary>
        /// <param name="name">The name of the data group.</param>
        /// <returns>A created data group.</returns>
        public override Projects.ZoneBase CreateZone(string name)
        {
            return new Zone(this, name);
        }

        /// <summary>
        /// Makes a copy of a given zone.
        /// </summary>
        /// <param name="prototype">The prototype for the copy.</param>
        /// <param name="ending">The data group name ending for the copy, defaults to null.</param>
        /// <returns>A created copy.</returns>
        public override Projects.ZoneBase CreateZone(Projects.ZoneBase prototype, string ending = null)
        {
            // Explicit cast throws InvalidCastException if a zone of another ZoneBase type is
            // passed.
            return new Zone(this, (Zone)prototype, ending);
        }

        #endregion //Create

        #region Handlers

        private void AliasStorageDefault_Updated(object sender, EventArgs args)
        {
            // Timestamp is taken in UTC so change times do not depend on the machine's time zone.
            MarkAsChanged(DateTime.UtcNow);
        }

        #endregion //Handlers
    }
}
