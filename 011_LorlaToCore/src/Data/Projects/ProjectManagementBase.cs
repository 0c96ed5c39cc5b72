using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Core.Modeling.Hierarchical;
using LorlaTo.Core.Data.ConstraintProcessors;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;

namespace LorlaTo.Core.Data.Projects
{
    /// <summary>
    /// The base class to manage projects
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public abstract class ProjectManagementBase : Notifying, IDisposable
    {
        /// <summary>
        /// Indicates whether this object was disposed
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// The list of formatters, delegated by this object
        /// </summary>
        private readonly List<IProjectFormatter> m_Formatters;

        /// <summary>
        /// The hierarchical list of projects, containing in this object
        /// </summary>
        private readonly NotifyingList<ProjectBase, ProjectManagementBase> m_Projects;

        /// <summary>
        /// Project marked as current right now or null if not selected
        /// </summary>
        private ProjectBase m_ProjectCurrent;

        /// <summary>
        /// Path to backup project file
        /// </summary>
        private readonly string m_AutosavingFilePath;

        /// <summary>
        /// Data collection period of backup project file
        /// </summary>
        private TimeSpan m_AutosavingTimeInterval;

        /// <summary>
        /// Gets formatters, delegated by this object.
        /// </summary>
        public IEnumerable<IProjectFormatter> Formatters => m_Formatters.AsReadOnly();

        /// <summary>
        /// Returns the hierarchical list of projects, containing in this object
        /// </summary>
        public NotifyingList<ProjectBase, ProjectManagementBase> Projects => m_Projects;

        /// <summary>
        /// Gets or sets project marked as current or null.
        /// Setter raises the <see cref="Notifying.PropertyChanged"/> event
        /// </summary>
        public ProjectBase ProjectCurrent
        {
            get => m_ProjectCurrent;

            set
            {
                // The current project must be a member of the list, and null is accepted only
                // while the list is empty, so an empty list is the one state with no current
                // project.
                if ((value == null && m_Projects.Count != 0) || (value != null && !m_Projects.Contains(value)))
                    throw new PropertyAssignmentException(value, "ProjectCurrent");

                // Only a real change flips the IsCurrent flags and raises the event, so
                // reassigning the same project is silent.
                if (m_ProjectCurrent != value)
                {
                    // The old project is cleared before the new one is set, so at most one project
                    // ever reports IsCurrent as true.
                    if (m_ProjectCurrent != null)
                        m_ProjectCurrent.IsCurrent = false;

                    m_ProjectCurrent = value;

                    if (m_ProjectCurrent != null)
                        m_ProjectCurrent.IsCurrent = true;

                    RaisePropertyChangedEvent(nameof(ProjectCurrent));
                }
            }
        }

        /// <summary>
        /// Gets path to backup project file.
        /// </summary>
        public string AutosavingFilePath => m_AutosavingFilePath;

        /// <summary>
        /// Gets or sets data collection period of backup project file.
        /// Setter raises the <see cref="Notifying.PropertyChanged"/> event. Throws exception if value is negative
        /// </summary>
        public TimeSpan AutosavingTimeInterval
        {
            get => m_AutosavingTimeInterval;

            set
            {
                // A negative interval is rejected, and zero is accepted as the value that switches
                // autosaving off.
                if (value < TimeSpan.Zero)
                    throw new PropertyAssignmentException(value, "AutosavingTimeInterval");

                if (m_AutosavingTimeInterval != value)
                {
                    m_AutosavingTimeInterval = value;
                    RaisePropertyChangedEvent(nameof(AutosavingTimeInterval));

                    /// m_AutosavingTimer.Interval can't be zero, so a zero interval disables the timer instead
                    if (m_AutosavingTimer != null)
                    {
                        m_AutosavingTimer.Interval = Math.Max(1, m_AutosavingTimeInterval.TotalMilliseconds);
                        // One millisecond is the sentinel for a zero interval, so a request for
                        // exactly 1 ms also leaves the timer disabled.
                        m_AutosavingTimer.Enabled = m_AutosavingTimer.Interval != 1;
                    }
                }
            }
        }

        /// <summary>
        /// This timer is used to control the process of backup project file updating
        /// </summary>
        private readonly System.Timers.Timer m_AutosavingTimer;

        /// <summary>
        /// The context of the thread that created this object, where the projects are edited
        /// </summary>
        private readonly SynchronizationContext m_AutosavingContext;

        /// <summary>
        /// Held while a timer tick updates the backup
        /// </summary>
        private readonly object m_AutosavingSyncRoot;

        /// <summary>
        /// The method to construct a new project
        /// </summary>
        /// <returns>Constructed project</returns>
        protected abstract ProjectBase CtorProject();

        /// <summary>
        /// The method to construct a copy of the specified project
        /// </summary>
        /// <param name="prototype">Project to copy</param>
        /// <returns>Copied project</returns>
        protected abstract ProjectBase CtorProject(ProjectBase prototype);

        /// <summary>
        /// Loads new project management, delegating the specified formatters,
        /// and sets the path to the backup project file
        /// </summary>
        /// <param name="formatters">The list of formatters to be delegated</param>
        /// <param name="autosaving">Path to backup project file</param>
        /// <exception cref="ParameterException">Parameter is null</exception>
        protected ProjectManagementBase(IEnumerable<IProjectFormatter> formatters, string autosaving)
        {
            // A null formatter is rejected here, so later formatter lookups never have to check
            // elements for null.
            if (formatters == null || formatters.Any(o => o == null))
                throw new ParameterException(nameof(formatters), formatters);

            if (autosaving == null)
                throw new ParameterException(nameof(autosaving), autosaving);

            m_IsDisposed = false;
            m_Formatters = new List<IProjectFormatter>(formatters);
            m_Projects = new NotifyingList<ProjectBase, ProjectManagementBase>(this);
            m_ProjectCurrent = null;
            m_AutosavingFilePath = autosaving;
            m_AutosavingTimeInterval = TimeSpan.Zero;
            m_AutosavingTimer = new System.Timers.Timer();

            // The timer starts disabled with the 1 ms sentinel interval, which matches the zero
            // autosaving interval set above.
            m_AutosavingTimer.AutoReset = true;
            m_AutosavingTimer.Enabled = false;
            m_AutosavingTimer.Interval = 1;
            // Without a context (no UI thread), backups are updated on the timer's thread.
            m_AutosavingContext = SynchronizationContext.Current ?? new SynchronizationContext();
            m_AutosavingSyncRoot = new object();

            // The handler is subscribed before any project is added, so IsContained and the
            // current project stay in step from the first insertion.
            m_Projects.Changed += Projects_Changed;
            m_AutosavingTimer.Elapsed += AutosavingTimer_Elapsed;
        }

        /// <summary>
        /// Loads new project management as a copy of specified.
        /// Also creates a copy all the projets from specified package.
        /// </summary>
        /// <param name="prototype">A project management to copy</param>
        protected ProjectManagementBase(ProjectManagementBase prototype)
        {
            if (prototype == null)
                throw new ParameterException(nameof(prototype), prototype);

            m_IsDisposed = false;
            // This copy has no autosaving path or timer, because neither field is assigned in this
            // constructor.
            m_Formatters = new List<IProjectFormatter>(prototype.m_Formatters);
            m_Projects = new NotifyingList<ProjectBase, ProjectManagementBase>(this);
            m_ProjectCurrent = null;

            m_Projects.Changed += Projects_Changed;

            // Each added project goes through Projects_Changed, which makes the first copy
            // current; the check below then moves the current mark onto the copy of the
            // prototype's current project.
            foreach (var child in prototype.m_Projects)
            {
                var project = CtorProject(child);
                // Each copy is marked completed before it is added, so later edits to it notify
                // changes.
                project.MarkAsCompleted();
                m_Projects.Add(project);

                if (child == prototype.m_ProjectCurrent)
                    ProjectCurrent = project;
            }
        }

        /// <summary>
        /// Clears all the management
        /// </summary>
        public virtual void Dispose()
        {
            if (!m_IsDisposed)
            {
                // The null check covers instances made by the copy constructor, which never
                // creates a timer.
                if (m_AutosavingTimer != null)
                    m_AutosavingTimer.Elapsed -= AutosavingTimer_Elapsed;
                // The handler is unsubscribed first, so removing projects one by one does not keep
                // reselecting a current project.
                m_Projects.Changed -= Projects_Changed;

                // Removing from the end keeps the remaining indexes valid while the list shrinks.
                for (int i = m_Projects.Count - 1; 0 <= i; --i)
                {
                    m_Projects[i].Dispose();
                    m_Projects.RemoveAt(i);
                }

                m_ProjectCurrent = null;
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// A delegate which is used to update the specified project from another specified one
        /// </summary>
        /// <param name="origin">A path to main component, where data is from</param>
        /// <param name="target">A path to companion component, which is wanted to be updated</param>
        /// <param name="project">Updating settings to project component</param>
        /// <param name="zone">Updating settings to all the zone components</param>
        /// <param name="snapshot">Updating settings to all the snapshot components</param>
        /// <param name="token">A token for forced operation stopping. May be null, if it is of no need</param>
        /// <exception cref="ParameterException">Parameter is null</exception>
        /// <exception cref="OperationCanceledException">token was canceled before method exit</exception>
        /// <exception cref="ProjectUpdatingException">The origin is a different project than target</exception>
        /// <exception cref="RuntimeException">The exception that occurs when an unpredictable problem occurs while executing the method</exception>
        public delegate void UpdateProjectDelegate(string origin, string target, UpdatingPart? project, UpdatingPart? zone, UpdatingPart? snapshot, CancellationToken? token);

        /// <summary>
        /// Creates a new project, which has no difference to autogenerated projects
        /// </summary>
        /// <param name="name">The name of the new project</param>
        /// <returns>Creates a project</returns>
        public ProjectBase CreateProject(string name)
        {
            var project = CtorProject();
            // The name is revised against the names already in the list, so adding the project
            // keeps project names unique.
            project.Name = Constraints.Naming.Revise(name, m_Projects.Select(o => o.Name), true, null, false, Constraints.Naming.Rule.Project);
            m_Projects.Add(project);

            return project;
        }

        /// <summary>
        /// Creates a new project, prototyped by specified project
        /// </summary>
        /// <param name="prototype">The project, considered as a project template</param>
        /// <param name="postfix">Postfix, which can be added in cause of name collision</param>
        /// <returns>Creates a project</returns>
        public ProjectBase CreateProject(ProjectBase prototype, string postfix)
        {
            var project = CtorProject(prototype);
            // For a copy, the postfix is used to resolve a clash with an existing name.
            project.Name = Constraints.Naming.Revise(project.Name, m_Projects.Select(o => o.Name), true, postfix, true, Constraints.Naming.Rule.Project);
            m_Projects.Add(project);

            return project;
        }

        /// <summary>
        /// Finds a first formatter from delegated formatters, which extension is same as extension
        /// of the specified path to file. Throws an exception, when it is no one.
        /// The specified path isn't checked to be correct and legal, so it may throw
        /// arguments-related exceptions.
        /// </summary>
        /// <param name="filepath">File path to find project formatter</param>
        /// <returns>Returns corresponding project formatter</returns>
        protected IProjectFormatter GetProjectFormatterOrThrowException(string filepath)
        {
            /// Throws exception, if there is an extension mismatch
            var extension = Path.GetExtension(filepath);
            // First throws InvalidOperationException when no formatter matches; the public callers
            // wrap it in RuntimeException. The extension comparison ignores case.
            return m_Formatters.First(o => String.Equals(o.FileExtension, extension, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Imports a project exported by one of the delegated formatters
        /// </summary>
        /// <param name="filepath">The path to exported project file. Throws a project-importing exception,
        /// if any problem occurred while importing and exported file contents are corrupted or inconsistent</param>
        /// <param name="token">A token for forced operation stopping. May be null, if it is of no need</param>
        /// <returns>Imported project</returns>
        /// <exception cref="ParameterException">Parameter is null</exception>
        /// <exception cref="OperationCanceledException">token was canceled before method exit</exception>
        /// <exception cref="RuntimeException">The exception that occurs when an unpredictable problem occurs while executing the method</exception>
        public ProjectBase ImportProject(string filepath, CancellationToken? token = null)
        {
            if (filepath == null)
                throw new ParameterException(nameof(filepath), filepath);

            try
            {
                /// Throws operation-canceled exception
                token?.ThrowIfCancellationRequested();

                // The null argument means no type-specific import parameters, unlike
                // CombineProjects, which passes them per file.
                return GetProjectFormatterOrThrowException(filepath).ImportProject(filepath, this, null, token);
            }
            catch (OperationCanceledException) { throw; }
            catch (ProjectImportingException) { throw; }
            catch (Exception e) { throw new RuntimeException("An error occurred while performing the operation.", e); }
        }

        /// <summary>
        /// Exports the specified project to a project file
        /// </summary>
        /// <param name="project">The project to be exported as a file</param>
        /// <param name="filepath">The path to exported project file</param>
        /// <param name="token">A token for forced operation stopping. May be null, if it is of no need</param>
        /// <exception cref="ParameterException">Parameter is null</exception>
        /// <exception cref="OperationCanceledException">token was canceled before method exit</exception>
        /// <exception cref="RuntimeException">The exception that occurs when an unpredictable problem occurs while executing the method</exception>
        public void ExportProject(ProjectBase project, string filepath, CancellationToken? token = null)
        {
            if (project == null)
                throw new ParameterException(nameof(project), project);

            if (filepath == null)
                throw new ParameterException(nameof(filepath), filepath);

            try
            {
                /// Throws operation-canceled exception
                token?.ThrowIfCancellationRequested();
                GetProjectFormatterOrThrowException(filepath).ExportProject(project, filepath, token);
            }
            catch (OperationCanceledException) { throw; }
            catch (RuntimeException) { throw; }
            catch (Exception e) { throw new RuntimeException("An error occurred while performing the operation.", e); }
        }

        /// <summary>
        /// Combines all the specified projects into the one new project and returns it.
        /// The new project will have copies of all the zones of the original ones
        /// </summary>
        /// <param name="name">The name of the combined project</param>
        /// <param name="elements">Projects to be combined. Every project is determined by a pair of its path and specific import parameters, applicable to its type</param>
        /// <param name="merging">Specifies, whether zones with the same map and name are combined as one zone,
        /// containing the snapshots of all of them</param>
        /// <param name="token">A token for forced operation stopping. May be null, if it is of no need</param>
        /// <returns>Returns combination result</returns>
        /// <exception cref="ParameterException">Parameter is null</exception>
        /// <exception cref="OperationCanceledException">token was canceled before method exit</exception>
        /// <exception cref="RuntimeException">The exception that occurs when an unpredictable problem occurs while executing the method</exception>
        public ProjectBase CombineProjects(string name, IEnumerable<(string, IEnumerable<string>)> elements, bool merging, CancellationToken? token = null)
        {
            if (name == null)
                throw new ParameterException(nameof(name), name);

            if (elements == null)
                throw new ParameterException(nameof(elements), elements);

            try
            {
                /// Throws operation-canceled exception
                token?.ThrowIfCancellationRequested();

                var projects = new List<ProjectBase>();

                // All files are imported before any merging, so one failed or cancelled import
                // leaves nothing half combined.
                foreach (var child in elements)
                {
                    var filepath = child.Item1;
                    var args = child.Item2;

                    // These imported projects are never added to m_Projects, and the combined
                    // project is returned without being added either.
                    projects.Add(GetProjectFormatterOrThrowException(filepath).ImportProject(filepath, this, args, token));
                }

                /// Throws operation-canceled exception
                token?.ThrowIfCancellationRequested();

                // An empty set of elements yields null rather than an empty project.
                if (projects.Count != 0)
                {
                    var comprehensive = CtorProject();
                    comprehensive.Name = name;

                    foreach (var project in projects)
                        foreach (var z in project.Zones)
                        {
                            // With merging on, a zone whose MapId and Name match a zone already
                            // copied receives that zone's snapshots instead of producing a second
                            // zone.
                            if (merging)
                            {
                                var zone = comprehensive.Zones.FirstOrDefault(o => o.MapId == z.MapId && o.Name == z.Name);

                                if (zone != null)
                                {
                                    foreach (var s in z.Snapshots)
                                        zone.CreateSnapshot(s, null).MarkAsCompleted();

                                    continue;
                                }
                            }

                            // The zone copy is marked completed after creation, so later edits to
                            // it notify changes.
                            comprehensive.CreateZone(z, null).MarkAsCompleted();
                        }

                    ProjectsCombinationPostscript(comprehensive, projects);
                    // The project is completed before MarkAsChanged, because changes are recorded
                    // only on completed objects.
                    comprehensive.MarkAsCompleted();
                    comprehensive.MarkAsChanged(DateTime.UtcNow);
                    return comprehensive;
                }
                else
                    return null;
            }
            catch (OperationCanceledException) { throw; }
            catch (ProjectImportingException) { throw; }
            catch (Exception e) { throw new RuntimeException("An error occurred while performing the operation.", e); }
        }

        /// <summary>
        /// Overrides this method to do extra actions with the source project at the end of its generation on projects combination
        /// </summary>
        /// <param name="main">The original project for merging</param>
        /// <param name="projects">Projects to be combined</param>
        protected virtual void ProjectsCombinationPostscript(ProjectBase main, IEnumerable<ProjectBase> projects) { }

        /// <summary>
        /// Copies a file of an exported project to another place, using the formatter,
        /// delegated by this project management for the extension of the source file
        /// </summary>
        /// <param name="origin">A path to the main component, which is to be copied (absolute or relative to project directory)</param>
        /// <param name="target">A path to the target component, which is to be restored (absolute or relative to project directory)</param>
        /// <param name="token">A token for forced operation stopping. May be null, if it is of no need</param>
        /// <exception cref="ParameterException">Parameter is null</exception>
        /// <exception cref="OperationCanceledException">token was canceled before method exit</exception>
        /// <exception cref="RuntimeException">The exception that occurs when an unpredictable problem occurs while executing the method</exception>
        public void CopyProject(string origin, string target, CancellationToken? token)
        {
            if (origin == null)
                throw new ParameterException(nameof(origin), origin);

            if (target == null)
                throw new ParameterException(nameof(target), target);

            /// Throws operation-canceled exception
            token?.ThrowIfCancellationRequested();

            // Cancellation is checked only before the try, so an OperationCanceledException raised
            // by the formatter is wrapped in RuntimeException here.
            try { GetProjectFormatterOrThrowException(origin).CopyProject(origin, target, token); }
            catch (RuntimeException) { throw; }
            catch (Exception e) { throw new RuntimeException("An error occurred while performing the operation.", e); }
        }

        /// <summary>
        /// Updates a file of a copied project to its current state. The origin and the target leading
        /// must contain the same project files, or else <see cref="ProjectUpdatingException"/> will be thrown
        /// </summary>
        /// <param name="origin">A path to main component, where data should be from</param>
        /// <param name="target">A path to companion component, which is wanted to be updated</param>
        /// <param name="project">Updating settings to project component or null if there is no need to update it</param>
        /// <param name="zone">Updating settings to all the zone components or null if there is no need to update them</param>
        /// <param name="snapshot">Updating settings to all the snapshot components or null if there is no need to update them</param>
        /// <param name="token">A token for forced operation stopping. May be null, if it is of no need</param>
        /// <exception cref="ParameterException">Parameter is null</exception>
        /// <exception cref="OperationCanceledException">token was canceled before method exit</exception>
        /// <exception cref="ProjectUpdatingException">The origin is a different project than target</exception>
        /// <exception cref="RuntimeException">The exception that occurs when an unpredictable problem occurs while executing the method</exception>
        public void UpdateProject(string origin, string target, UpdatingPart? project, UpdatingPart? zone, UpdatingPart? snapshot, CancellationToken? token)
        {
            if (origin == null)
                throw new ParameterException(nameof(origin), origin);

            if (target == null)
                throw new ParameterException(nameof(target), target);

            /// Throws operation-canceled exception
            token?.ThrowIfCancellationRequested();

            try { GetProjectFormatterOrThrowException(origin).UpdateProject(origin, target, project, zone, snapshot, token); }
            catch (RuntimeException) { throw; }
            catch (Exception e) { throw new RuntimeException("An error occurred while performing the operation.", e); }
        }

        /// <summary>
        /// Exports the current project to the default backup project file
        /// </summary>
        public void UpdateBackup()
        {
            // The field is read once into a local, so the project checked is the one copied.
            var project = m_ProjectCurrent;

            // Nothing is written when the current project has no unsaved changes.
            if (project != null && project.HasChanges)
            {
                try
                {
                    /// Suppose to create autosaving directory tree, if it doesn't exist
                    var source = Path.GetDirectoryName(m_AutosavingFilePath);
                    // CreateDirectory does nothing when the directory already exists.
                    Directory.CreateDirectory(source);

                    /// It's a good way to create a copy of current project,
                    /// so there will be no one beside a formatter, who tries to get it
                    var copy = CtorProject(project);
                    copy.MarkAsCompleted();

                    var cancel = new CancellationTokenSource();
                    ExportProject(copy, m_AutosavingFilePath, cancel.Token);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Deletes the default backup project file, if it exists
        /// </summary>
        public void DeleteBackup()
        {
            try
            {
                if (File.Exists(m_AutosavingFilePath))
                    File.Delete(m_AutosavingFilePath);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// This outstanding method can return a short debugger-friendly description of the object
        /// </summary>
        /// <returns>A short description for debugger</returns>
        private string GetDebuggerDisplay()
        {
            return $"{nameof(ProjectManagementBase)}: has {m_Projects.Count} project(s)";
        }

        /// <summary>
        /// Updates ProjectCurrent, Project.IsContained and Project.IsCurrent
        /// for all this object's projects in cause of any changes in the project collection
        /// </summary>
        /// <param name="sender">Project collection</param>
        /// <param name="args">Project collection events</param>
        private void Projects_Changed(object sender, NotifyingCollectionChangedEventArgs<int, ProjectBase> args)
        {
            // Reset events are ignored: they carry no element lists, so IsContained and the
            // current project are not updated for them.
            if (sender is NotifyingList<ProjectBase, ProjectManagementBase> collection && args.Type != NotifyingCollectionChangeType.Reset)
            {
                var project = m_ProjectCurrent;

                foreach (var child in args.OldElements)
                {
                    var element = (ProjectBase)child;
                    element.IsContained = false;

                    // Removing the current project clears the selection so a replacement can be
                    // chosen below.
                    if (element == project)
                        project = null;
                }

                foreach (var child in args.NewElements)
                {
                    var element = (ProjectBase)child;
                    element.IsContained = true;

                    // When nothing is current, the first newly added project becomes current.
                    if (project == null)
                        project = element;
                }

                // When the selection was lost and nothing was added, the first remaining project
                // becomes current; with an empty list the current project becomes null.
                if (project == null && collection.Count != 0)
                    project = collection[0];

                ProjectCurrent = project;
            }
        }

        /// <summary>
        /// This runs on a timer thread, not the UI thread. The backup is updated on the thread that
        /// created this object, where the projects are edited, and a tick that comes while the
        /// last one still updates it is skipped.
        /// </summary>
        private void AutosavingTimer_Elapsed(object sender, ElapsedEventArgs args)
        {
            if (Monitor.TryEnter(m_AutosavingSyncRoot))
            {
                try
                {
                    m_AutosavingContext.Send(state => UpdateBackup(), null);
                }
                finally
                {
                    Monitor.Exit(m_AutosavingSyncRoot);
                }
            }
        }
    }
}
