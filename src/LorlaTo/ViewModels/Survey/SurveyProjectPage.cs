/*
 * Adapts one survey ProjectViewModel for display as a page and forwards its changes. The Project
 * setter moves four subscriptions from the old project to the new one: the prototype's property
 * changes, zone collection changes, zone creation requests and focus requests. Those handlers turn
 * project-level changes into change notifications for this page's derived properties. They also
 * re-raise the two requests as this page's own events, so listeners bind to the page and never
 * resubscribe when the project is swapped.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Input;
using BaseFramework.Modeling;
using LorlaTo.Base;
using LorlaTo.Base.Enums;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.ViewModels.Survey
{
    /// <summary>
    /// Represents a survey project.
    /// </summary>
    public class SurveyProjectPage : BaseFramework.ViewModels.ViewModel
    {
        #region Private Fields

        /// <summary>
        /// Set once by the constructor and exposed through Parent; the constructor does not check
        /// it for null.
        /// </summary>
        private readonly SurveyViewModel m_Parent;
        /// <summary>
        /// Null until Project is assigned, so every derived property below uses null-conditional
        /// access.
        /// </summary>
        private ProjectViewModel m_Project;

        #endregion

        #region Events

        /// <summary>
        /// Re-raised with this page as sender and EventArgs.Empty, so the project's original
        /// arguments are not passed on.
        /// </summary>
        public event EventHandler ZoneCreationRequested;
        public event EventHandler RequestFocus;

        #endregion

        #region Public Properties

        /// <summary>
        /// Get a parent of this page.
        /// </summary>
        public SurveyViewModel Parent
        {
            get { return m_Parent; }
        }

        public ProjectViewModel Project
        {
            get { return m_Project; }
            set
            {
                // Assigning the same instance again does nothing, so handlers are never attached
                // twice.
                if (m_Project != value)
                {
                    // Detaching before replacing keeps a discarded project from still raising
                    // notifications on this page.
                    if (m_Project != null)
                    {
                        m_Project.ZoneCreationRequested -= Project_ZoneCreationRequested;
                        ((Notifying)m_Project.Prototype).PropertyChanged -= Project_PropertyChanged;
                        m_Project.Zones.CollectionChanged -= ProjectZones_CollectionChanged;
                        m_Project.RequestFocus -= Project_RequestFocus;
                    }

                    m_Project = value;

                    if (m_Project != null)
                    {
                        ((Notifying)m_Project.Prototype).PropertyChanged += Project_PropertyChanged;
                        m_Project.ZoneCreationRequested += Project_ZoneCreationRequested;
                        m_Project.Zones.CollectionChanged += ProjectZones_CollectionChanged;
                        m_Project.RequestFocus += Project_RequestFocus;
                    }

                    RaisePropertyChangedEvent(nameof(Project));

                    // Every value derived from the project may differ for the new one, including
                    // null, so all of them are re-announced.
                    RaisePropertyChangedEvent(nameof(ProjectName));
                    RaisePropertyChangedEvent(nameof(HasChanges));
                    RaisePropertyChangedEvent(nameof(IsProjectEmpty));

                    RaisePropertyChangedEvent(nameof(CreateZoneCommand));
                }
            }
        }

        public string ProjectName
        {
            // Null when there is no project or no prototype.
            get { return m_Project?.Prototype?.Name; }
        }

        public bool HasChanges
        {
            // The comparison with true maps a missing project or prototype to false.
            get { return m_Project?.Prototype?.HasChanges == true; }
        }

        public bool IsProjectEmpty
        {
            // The comparison with false maps a missing project to true, so a page with no project
            // counts as empty.
            get { return m_Project?.IsProjectEmpty != false; }
        }

        public ICommand CreateZoneCommand
        {
            // Null while no project is set, which leaves a bound command with nothing to execute.
            get { return m_Project?.CreateZoneCommand; }
        }

        public AppearanceType AppearanceTypeCurrent
        {
            get { return AppearanceType.Survey; }
        }

        #endregion

        #region Ctors

        /// <summary>
        /// Instantiates a new instance of the <see cref="SurveyProjectPage"/> class with specified parameters.
        /// </summary>
        public SurveyProjectPage(SurveyViewModel parent)
        {
            m_Parent = parent;
            // A new page starts without a project; the handlers are attached only when the setter
            // runs.
            m_Project = default;
        }

        #endregion

        #region Private Methods

        private void OnZoneCreationRequested(EventArgs args)
        {
            ZoneCreationRequested?.Invoke(this, args);
        }

        private void OnRequestFocus(EventArgs args)
        {
            RequestFocus?.Invoke(this, args);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Zone creation was requested in current project.
        /// </summary>
        private void Project_ZoneCreationRequested(object sender, EventArgs args)
        {
            OnZoneCreationRequested(EventArgs.Empty);
        }

        /// <summary>
        /// A survey project property was changed.
        /// </summary>
        private void Project_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            // Notifications from senders that are not ProjectBase instances are ignored.
            if (sender is LorlaTo.Core.Data.Projects.ProjectBase project == true)
            {
                switch (args.PropertyName)
                {
                    // Names other than Name and HasChanges fall through with no notification.
                    case (nameof(LorlaTo.Core.Data.Projects.ProjectBase.Name)):
                    {
                        RaisePropertyChangedEvent(nameof(ProjectName));
                        return;
                    }

                    case nameof(LorlaTo.Core.Data.Projects.ProjectBase.HasChanges):
                    {
                        RaisePropertyChangedEvent(nameof(HasChanges));
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Zones of current project were changed.
        /// </summary>
        private void ProjectZones_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Any add, remove, replace or reset is handled the same way, because emptiness is
            // re-read from the project through the getter.
            RaisePropertyChangedEvent(nameof(IsProjectEmpty));
        }

        private void Project_RequestFocus(object sender, EventArgs args)
        {
            OnRequestFocus(EventArgs.Empty);
        }

        #endregion
    }
}
