/*
 * Keeps the application's open projects in one notifying list, tracks which one is current, and
 * routes file import, export and rename to a formatter chosen by file extension. Subclasses supply
 * project creation through the two abstract CreateProject overloads, which CombineProjects and the
 * autosave copy path both call. A handler on the project list keeps each project's IsContained
 * flag and the current project consistent as projects are added or removed. An autosave component
 * receives this instance as its source during construction. It reaches the current project,
 * project copies and export through the explicit interface members at the end.
 */
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Base.Entities;
using LorlaTo.Base.Enums;
using LorlaTo.Base.Helpers;
using LorlaTo.Core.Scan;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using static LorlaTo.Base.Helpers.Constraints;

namespace LorlaTo.Core.Data.Projects
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public abstract class ProjectManagementBase : Notifying, IDisposable, IProjectAutosaveSource
    {
        private bool m_IsDisposed;
        private readonly AppearanceType m_AppearanceType;
        private readonly List<IProjectFormatter> m_Formatters;
        private readonly NotifyingList<ProjectBase> m_Projects;
        /// <summary>
        /// Scope of project names compared case-insensitively under the invariant culture, so
        /// "Site" and "SITE" count as the same name; the constructor hands the same instance to the
        /// card manager.
        /// </summary>
        private readonly StringScope m_ProjectNameScope;
        private ProjectBase m_ProjectCurrent;
        private readonly CardManagement m_CardManagement;
        private readonly IProjectAutosave m_Autosave;

        #region PARENT MANAGEMENT
        #region SERVICES
        /// <summary>
        /// Implemented by subclasses; CombineProjects uses this overload to build the empty target
        /// project on a new card.
        /// </summary>
        public abstract ProjectBase CreateProject(Card card, string name);
        /// <summary>
        /// Copy overload; the autosave source calls it to clone a project onto a fresh card of the
        /// same type, leaving ending null.
        /// </summary>
        public abstract ProjectBase CreateProject(Card card, ProjectBase prototype, string ending = null);
        #endregion
        #endregion

        /// <summary>
        /// Wrapped read-only so callers cannot change the formatter set fixed at construction.
        /// </summary>
        public IEnumerable<IProjectFormatter> Formatters => m_Formatters.AsReadOnly();
        public NotifyingList<ProjectBase> Projects => m_Projects;

        public StringScope ProjectNameScope => m_ProjectNameScope;
        public ProjectBase ProjectCurrent
        {
            get => m_ProjectCurrent;
            set
            {
                // Null is accepted only while the list is empty, and a non-null value must already
                // be in the list; anything else throws. On a real change the old project loses
                // IsCurrent before the new one gains it, and one ProjectCurrent notification
                // follows.
                if ((null == value && 0 != m_Projects.Count) || (null != value && !m_Projects.Contains(value)))
                {
                    throw new PropertyAssignmentException(value, nameof(ProjectCurrent));
                }

                if (!ReferenceEquals(m_ProjectCurrent, value))
                {
                    if (null != m_ProjectCurrent)
                    {
                        m_ProjectCurrent.IsCurrent = false;
                    }
                    m_ProjectCurrent = value;
                    if (null != m_ProjectCurrent)
                    {
                        m_ProjectCurrent.IsCurrent = true;
                    }
                    RaisePropertyChangedEvent(nameof(ProjectCurrent));
                }
            }
        }

        public CardManagement CardManagement => m_CardManagement;
        public string AutosavingFilePath => m_Autosave.FilePath;
        /// <exception cref="PropertyAssignmentException"></exception>
        public TimeSpan AutosavingTimeInterval
        {
            get => m_Autosave.TimeInterval;
            set
            {
                // Negative spans are rejected and zero is accepted; the value itself lives in the
                // autosave component, and the event fires only when it differs.
                if (value < TimeSpan.Zero)
                {
                    throw new PropertyAssignmentException(value, nameof(AutosavingTimeInterval));
                }

                if (m_Autosave.TimeInterval != value)
                {
                    m_Autosave.TimeInterval = value;
                    RaisePropertyChangedEvent(nameof(AutosavingTimeInterval));
                }
            }
        }


        /// <exception cref="ParameterException"></exception>
        protected ProjectManagementBase(AppearanceType appearance, IEnumerable<IProjectFormatter> formatters, string cards, IProjectAutosave autosave,
            IDebug debug = null) : base()
        {
            // Every argument except debug is checked before any field is set or handler attached.
            // The formatter sequence must hold no null entries and is copied into a private list.
            if (!Enum.IsDefined(typeof(AppearanceType), appearance))
            {
                throw new ParameterException(nameof(appearance), appearance);
            }

            if (null == formatters || formatters.Any(o => null == o))
            {
                throw new ParameterException(nameof(formatters), formatters);
            }

            if (null == cards )
            {
                throw new ParameterException(nameof(cards), cards);
            }

            if (null == autosave)
            {
                throw new ParameterException(nameof(autosave), autosave);
            }

            m_IsDisposed = false;
            m_AppearanceType = appearance;
            m_Formatters = new List<IProjectFormatter>(formatters);
            m_Projects = new NotifyingList<ProjectBase>();
            m_ProjectNameScope = new StringScope(StringComparison.InvariantCultureIgnoreCase);
            m_ProjectCurrent = null;
            // The card manager receives the very scope instance kept in m_ProjectNameScope, not a
            // copy.
            m_CardManagement = new CardManagement(appearance, cards, m_ProjectNameScope, debug);
            m_Autosave = autosave;

            m_Projects.Changed += Projects_Changed;
            // Runs last, after every field is assigned and the list handler attached, because the
            // autosave component is handed this instance as its source.
            m_Autosave.Initialize(this);
        }


        public virtual void Dispose()
        {
            // Guarded by a flag so repeated calls do nothing. The list handler is detached first
            // so the removals below do not reselect a current project through the ProjectCurrent
            // setter; the current reference is cleared directly afterwards instead.
            if (!m_IsDisposed)
            {
                m_Projects.Changed -= Projects_Changed;
                m_Autosave.Dispose();
                // Walks backwards so RemoveAt never shifts an index still to be visited; each
                // project is disposed before it leaves the list.
                for (int p = m_Projects.Count - 1; 0 <= p; p--)
                {
                    m_Projects[p].Dispose();
                    m_Projects.RemoveAt(p);
                }
                m_ProjectCurrent = null;

                m_IsDisposed = true;
            }
        }


        protected IProjectFormatter GetProjectFormatterOrThrowException(string filepath)
        {
            // Path.GetExtension keeps the leading dot, and the match ignores case under the
            // current culture: for "plan.XYZ" a formatter whose FileExtension is ".xyz" matches.
            // The first match in construction order wins. With no match, First throws
            // InvalidOperationException, which the public callers wrap in RuntimeException.
            string extension = Path.GetExtension(filepath);

            return m_Formatters.First(o => string.Equals(o.FileExtension, extension, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <exception cref="ParameterException"></exception>
        /// <exception cref="ProjectImportingException"></exception>
        /// <exception cref="RuntimeException"></exception>
        /// <exception cref="OperationCanceledException"></exception>
        public ProjectBase ImportProject(string filepath, Card card, CancellationToken? token = null, ProjectImportPurposeType purpose = ProjectImportPurposeType.Full, System.IProgress<double> progress = null)
        {
            if (null == filepath)
            {
                throw new ParameterException(nameof(filepath), filepath);
            }

            if (null == card)
            {
                throw new ParameterException(nameof(card), card);
            }

            if (!Enum.IsDefined(typeof(ProjectImportPurposeType), purpose))
            {
                throw new ParameterException(nameof(purpose), purpose);
            }

            ProjectBase project;
            // Cancellation and ProjectImportingException pass through unchanged; any other
            // failure, including a missing formatter, is wrapped in RuntimeException.
            try
            {
                token?.ThrowIfCancellationRequested();
                project = GetProjectFormatterOrThrowException(filepath).ImportProject(filepath, this, card, token, purpose, progress);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ProjectImportingException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new RuntimeException("An error occurred while performing the operation.", ex);
            }

            // The zone to reopen comes from the card. If the card names none and the project has
            // buildings, the last floor of the first building is used: for one building with
            // floors F1, F2 and an empty LastZoneName, zoneName becomes "F2". The name can still
            // be null or empty when neither source gives one, and it is passed on regardless.
            var zoneName = card.LastZoneName;
            if (string.IsNullOrEmpty(zoneName) && project.Buildings.Count > 0)
            {
                var firstBuilding = project.Buildings[0];
                var lastFloor = firstBuilding.Floors.LastOrDefault();
                if (lastFloor != null)
                {
                    zoneName = lastFloor.Name;
                }
            }

            // The current zone is restored before the snapshots, both from the same card.
            project.TryRestoreZoneCurrentByName(zoneName);
            project.TryRestoreSnapshotsFromCard(card);

            return project;
        }

        /// <exception cref="ParameterException"></exception>
        /// <exception cref="RuntimeException"></exception>
        /// <exception cref="OperationCanceledException"></exception>
        public void ExportProject(ProjectBase project, string filepath, CancellationToken? token = null)
        {
            if (null == project)
            {
                throw new ParameterException(nameof(project), project);
            }

            if (null == filepath)
            {
                throw new ParameterException(nameof(filepath), filepath);
            }

            // Unlike import, a RuntimeException from the formatter passes through as is rather
            // than being wrapped again; other exceptions are wrapped.
            try
            {
                token?.ThrowIfCancellationRequested();
                GetProjectFormatterOrThrowException(filepath).ExportProject(project, filepath, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (RuntimeException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new RuntimeException("An error occurred while performing the operation.", ex);
            }
        }

        /// <exception cref="ParameterException"></exception>
        /// <exception cref="RuntimeException"></exception>
        /// <exception cref="OperationCanceledException"></exception>
        public ProjectBase CombineProjects(string name,
            IEnumerable<(ProjectBase Project, IEnumerable<string> BuldingNames, IEnumerable<string> ZoneNames)> elements, bool merging, CancellationToken token)
        {
            if (null == name)
            {
                throw new ParameterException(nameof(name), name);
            }

            if (null == elements)
            {
                throw new ParameterException(nameof(elements), elements);
            }

            try
            {
                token.ThrowIfCancellationRequested();
                // An empty elements sequence returns null rather than an empty project. The
                // sequence is enumerated several times (Any, the loop, the final Select), so it
                // must yield the same items each time.
                if (elements.Any())
                {
                    ProjectBase combined = CreateProject(new Card(m_AppearanceType), name);
                    // Maps each copied source building to its copy, so zone copies made later in
                    // the loop can be redirected to the copy.
                    Dictionary<Building, Building> buildingCopies = new Dictionary<Building, Building>();
                    foreach ((ProjectBase Project, IEnumerable<string> BuldingNames, IEnumerable<string> ZoneNames) element in elements)
                    {
                        ProjectBase source = element.Project;
                        IEnumerable<string> buldingNames = element.BuldingNames;
                        IEnumerable<string> zoneNames = element.ZoneNames;

                        foreach (var building in source.Buildings)
                        {
                            // Only buildings whose names are listed are copied, each renamed
                            // against the strings the combined project's building scope reports as
                            // unavailable. The same source building copied twice, for example one
                            // project listed in two elements with the same building name, makes
                            // Dictionary.Add throw, which surfaces as RuntimeException.
                            if (buldingNames.Contains(building.Name))
                            {
                                var buildingCopy = new Building(combined, building);
                                buildingCopy.Name = Naming.Revise(buildingCopy.Name, combined.BuildingNameScope.GetIllegalStrings(buildingCopy), true, null, true, Naming.Rule.Building);
                                buildingCopy.MarkAsCompleted();
                                combined.Buildings.Add(buildingCopy);
                                buildingCopies.Add(building, buildingCopy);
                            }
                        }

                        foreach (ZoneBase z in source.Zones)
                        {
                            if (zoneNames.Contains(z.Name))
                            {
                                ZoneBase zoneCopy;
                                // When merging, a zone already in the combined project with the
                                // same MapId and Name and no building takes copies of this zone's
                                // snapshots, and continue skips adding a zone copy. Example: two
                                // sources that each hold a zone "Hall" on map M1 with no building
                                // end up as one "Hall" carrying the snapshots of both. Zones with
                                // a building, or without a match, are copied as in the non-merging
                                // branch.
                                if (merging)
                                {
                                    ZoneBase existingZone = combined.Zones.FirstOrDefault(o => o.MapId == z.MapId && o.Name == z.Name);
                                    if (existingZone != null && existingZone.Building == null)
                                    {
                                        foreach (SnapshotBase snapshot in z.Snapshots)
                                        {
                                            SnapshotBase snapshotCopy = existingZone.CreateSnapshot(snapshot);
                                            snapshotCopy.MarkAsCompleted();
                                            existingZone.Snapshots.Add(snapshotCopy);
                                        }

                                        continue;
                                    }
                                    else
                                    {
                                        zoneCopy = combined.CreateZone(z);
                                        // If the copy's building is one of the source buildings
                                        // copied above, it is swapped for that copy; any other
                                        // building reference is left as it is.
                                        if (zoneCopy.Building != null && buildingCopies.TryGetValue(zoneCopy.Building, out Building buildingCopy))
                                        {
                                            zoneCopy.Building = buildingCopy;
                                        }

                                        zoneCopy.MarkAsCompleted();
                                        combined.Zones.Add(zoneCopy);
                                    }
                                }
                                else
                                {
                                    zoneCopy = combined.CreateZone(z);
                                    if (zoneCopy.Building != null && buildingCopies.TryGetValue(zoneCopy.Building, out Building buildingCopy))
                                    {
                                        zoneCopy.Building = buildingCopy;
                                    }

                                    zoneCopy.MarkAsCompleted();
                                    combined.Zones.Add(zoneCopy);
                                }

                            }

                        }
                    }
                    // The hook runs once after all elements, with every source project. Only then
                    // is the combined project marked completed and stamped with the current UTC
                    // time.
                    ProjectsCombinationPostscript(combined, elements.Select(o => o.Project));
                    combined.MarkAsCompleted();
                    combined.MarkAsChanged(DateTime.UtcNow);
                    return combined;
                }
                else
                {
                    return null;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ProjectImportingException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new RuntimeException("An error occurred while performing the operation.", ex);
            }
        }

        /// <summary>
        /// Empty in this class; main is the new project and projects lists the sources in element
        /// order, so a project can appear more than once.
        /// </summary>
        protected virtual void ProjectsCombinationPostscript(ProjectBase main, IEnumerable<ProjectBase> projects)
        {
        }

        /// <exception cref="ParameterException"></exception>
        /// <exception cref="RuntimeException"></exception>
        /// <exception cref="OperationCanceledException"></exception>
        public void UpdateProject(string origin, string target, string oldName, string newName, DateTime time, Guid guid, CancellationToken token)
        {
            if (null == origin)
            {
                throw new ParameterException(nameof(origin), origin);
            }

            if (null == target)
            {
                throw new ParameterException(nameof(target), target);
            }

            try
            {
                token.ThrowIfCancellationRequested();
                // The formatter is chosen by the origin path's extension, not the target's;
                // renaming, with both names, the time and the guid, is left to that formatter.
                GetProjectFormatterOrThrowException(origin).RenameProject(origin, target, oldName, newName, time, guid, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (RuntimeException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new RuntimeException("An error occurred while performing the operation.", ex);
            }
        }

        public void UpdateBackup()
        {
            m_Autosave.UpdateBackup();
        }

        public void DeleteBackup()
        {
            m_Autosave.DeleteBackup();
        }


        private String GetDebuggerDisplay()
        {
            return this.GetDebugName().And($"has {m_Projects.Count} project(s)");
        }


        /// <summary>
        /// Reset notifications are ignored. Otherwise removed projects lose IsContained and added
        /// ones gain it. The current project is kept if it survived; if it was removed, the first
        /// added project takes over, else the first project in the list. Example: [A, B] with A
        /// current, A removed: no new elements, so B becomes current. Adding C to [B] with B
        /// current keeps B.
        /// </summary>
        private void Projects_Changed(object sender, NotifyingCollectionChangedEventArgs<int, ProjectBase> args)
        {
            if (sender is NotifyingList<ProjectBase> projects && NotifyingCollectionChangeType.Reset != args.Type)
            {
                ProjectBase current = m_ProjectCurrent;

                foreach (ProjectBase project in args.OldElements)
                {
                    project.IsContained = false;
                    if (project == current)
                    {
                        current = null;
                    }
                }

                foreach (ProjectBase project in args.NewElements)
                {
                    project.IsContained = true;
                    if (null == current)
                    {
                        current = project;
                    }
                }

                if (null == current && 0 != projects.Count)
                {
                    current = projects[0];
                }

                // Going through the property validates the choice and moves the IsCurrent flags;
                // an empty list leaves current null, which the setter accepts at count zero.
                ProjectCurrent = current;
            }
        }


        ProjectBase IProjectAutosaveSource.ProjectCurrent => ProjectCurrent;
        ProjectBase IProjectAutosaveSource.CreateProjectCopy(ProjectBase project) => CreateProject(new Card(project.Card.Type), project);
        /// <summary>
        /// The token is passed on as a non-null nullable, so ExportProject checks it for
        /// cancellation.
        /// </summary>
        void IProjectAutosaveSource.ExportProjectCopy(ProjectBase project, string filepath, CancellationToken cancellationToken) => ExportProject(project, filepath, cancellationToken);
    }
}
