using System;
using BaseFramework.Core.Modeling;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Defines the view-model that presents the current project in navigation tree.
    /// </summary>
    public class SurveyProjectPage : ViewModel
    {
        /// <summary>
        /// The parent is fixed at construction and is never replaced, while the project can be
        /// swapped at any time through the Project setter.
        /// </summary>
        private readonly SurveyViewModel m_Parent;
        private ProjectViewModel m_Project;

        /// <summary>
        /// Occurs when requesting to create a new zone.
        /// </summary>
        public event EventHandler ZoneCreationRequested;


        /// <summary>
        /// Gets the parent of this view-model.
        /// </summary>
        public SurveyViewModel Parent
        {
            get
            {
                return m_Parent;
            }
        }

        /// <summary>
        /// Gets or sets the project view-model contained in this view-model.
        /// </summary>
        public ProjectViewModel Project
        {
            get
            {
                return m_Project;
            }
            set
            {
                if (m_Project != value)
                {
                    if (m_Project != null)
                    {
                        // Handlers come off the old project before the field is replaced, so a
                        // project that has been swapped out can no longer raise events through
                        // this page.
                        m_Project.ZoneCreationRequested -= Project_ZoneCreationRequested;
                        m_Project.Prototype.PropertyChanged -= Project_PropertyChanged;
                    }

                    m_Project = value;

                    if (m_Project != null)
                    {
                        // The handler is attached to the prototype rather than to the view-model,
                        // because Name and HasChanges are read from the prototype.
                        m_Project.Prototype.PropertyChanged += Project_PropertyChanged;
                        m_Project.ZoneCreationRequested += Project_ZoneCreationRequested;
                    }

                    // ProjectName and HasChanges are derived from the project, so a swap has to
                    // refresh all three bindings, even when the new value is null.
                    RaisePropertyChangedEvent("Project");
                    RaisePropertyChangedEvent("ProjectName");
                    RaisePropertyChangedEvent("HasChanges");
                }
            }
        }

        /// <summary>
        /// Gets the name of current project or <c>null</c> if there is no project.
        /// </summary>
        public string ProjectName
        {
            get
            {
                var projectVm = m_Project;
                // A null project gives null; the "?? null" part adds nothing to the result.
                return projectVm?.Prototype.Name ?? null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether there are changes that are not saved.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                var projectVm = m_Project;
                // With no project there is nothing to save, so the answer is false.
                return projectVm != null ? projectVm.Prototype.HasChanges : false;
            }
        }


        /// <summary>
        /// Initializes a new instance of <see cref="SurveyProjectPage"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public SurveyProjectPage(SurveyViewModel parent)
        {
            m_Parent = parent;
            m_Project = null;
        }

        /// <summary>
        /// Raises the <see cref="ZoneCreationRequested"/> event.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        private void OnZoneCreationRequested(EventArgs args)
        {
            ZoneCreationRequested?.Invoke(this, args);
        }

        private void Project_ZoneCreationRequested(object sender, EventArgs args)
        {
            // The event is raised again with this page as the sender, so subscribers never see the
            // project view-model as the source.
            OnZoneCreationRequested(EventArgs.Empty);
        }

        private void Project_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            // Only notifications from a ProjectBase sender are forwarded; any other property name
            // is ignored.
            if (sender is ProjectBase)
            {
                switch (args.PropertyName)
                {
                    case "Name":
                        RaisePropertyChangedEvent("ProjectName");
                        break;

                    case "HasChanges":
                        RaisePropertyChangedEvent("HasChanges");
                        break;
                }
            }
        }
    }
}
