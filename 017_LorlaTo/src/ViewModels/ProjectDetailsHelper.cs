/*
 * Opens the details dialog for one project and writes the edits made there back to the project
 * file and to the start page explorer. OpenWindowFor checks its arguments, stores the start page
 * and the project manager in static fields, builds a tree of project, zone and snapshot view
 * models from the Project data, and shows the dialog. The static fields are cleared once the
 * dialog call returns. Each view model keeps its data object in Tag and has its change events
 * wired to the handlers below. A name or description handler saves through UpdateProject inside a
 * wait window. Only when that save is neither cancelled nor failed does it copy the new value and
 * one shared UTC time stamp onto the data objects and view models, then refresh the explorer
 * entry, while pinning goes straight to the explorer element without a save.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Core.Exceptions;
using BaseFramework.ViewModels;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Cards;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Projects.Constraints;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Provides helper methods to manage project details.
    /// </summary>
    public static class ProjectDetailsHelper
    {
        /// <summary>
        /// Start page that OpenWindowFor sets for the length of one dialog. The handlers read it to
        /// find and refresh explorer entries, so they work only while the dialog call has not yet
        /// returned.
        /// </summary>
        private static StartPageViewModel s_StartPage;
        /// <summary>
        /// Project manager whose UpdateProject method every save handler calls. It is set and
        /// cleared together with s_StartPage.
        /// </summary>
        private static ProjectManagementBase s_ProjectManagement;

        #region Methods

        /// <summary>
        /// Requests start of the project details form.
        /// </summary>
        /// <param name="appearance">The appearance variant.</param>
        /// <param name="instance">The <see cref="Project"/> instance to process.</param>
        /// <param name="page">The <see cref="StartPageViewModel"/> instance to process.</param>
        /// <param name="management">The <see cref="ProjectManagementBase"/> instance to process.</param>
        /// <exception cref="ParameterException">The <paramref name="appearance"/> is out of range of the <see cref="AppearanceType"/> values.</exception>
        /// <exception cref="ParameterException">The <paramref name="instance"/> is <see langword="null"/>.</exception>
        /// <exception cref="ParameterException">The <paramref name="page"/> is <see langword="null"/>.</exception>
        /// <exception cref="ParameterException">The <paramref name="management"/> is <see langword="null"/>.</exception>
        public static void OpenWindowFor(AppearanceType appearance, Project instance, StartPageViewModel page, ProjectManagementBase management)
        {
            if (!Enum.IsDefined(typeof(AppearanceType), appearance))
            {
                throw new ParameterException("appearance", appearance);
            }
            if (instance == null)
            {
                throw new ParameterException("instance", instance);
            }
            if (page == null)
            {
                throw new ParameterException("page", page);
            }
            if (management == null)
            {
                throw new ParameterException("management", management);
            }

            // Both fields are stored before the view models are built, because the handlers wired
            // in CreateProject read them whenever the dialog raises a change request.
            s_StartPage = page;
            s_ProjectManagement = management;

            // Maps every other explorer entry to its name, compared without regard to case.
            // Entries are dropped by name, not by identity: for a project named Alpha, entries
            // Alpha, alpha and Beta leave only Beta in the scope, so the project's own name is
            // absent from it.
            StringScope scope = new StringScope(s_StartPage.ExplorerElements.GetAll()
                .Where(o => !string.Equals(o.Name, instance.Name, StringComparison.InvariantCultureIgnoreCase))
                .ToDictionary(o => (object) o, o => o.Name),
                StringComparison.InvariantCultureIgnoreCase);
            // The dialog opens on the project tab, and the whole zone and snapshot tree is built
            // here, before the window is shown.
            ProjectDetailsViewModel project = CreateProject(instance, scope, appearance, ProjectDetailsTabType.Project);
            Root.Default.Router.OpenDialogWindow<Views.ProjectDetailsWindow>(project);
            // The view model is disposed once the dialog call returns, and only after that are the
            // static fields reset to null.
            project.Dispose();
            s_ProjectManagement = null;
            s_StartPage = null;
        }

        private static ProjectDetailsViewModel CreateProject(Project x, StringScope scope, AppearanceType appearance, ProjectDetailsTabType tab)
        {
            ProjectDetailsViewModel project = new ProjectDetailsViewModel(scope, appearance, tab);

            project.Name = x.Name;
            project.Description = x.Description;
            // Times are shown in UTC, and the handlers stamp their changes with DateTime.UtcNow,
            // so displayed and newly written times share one basis.
            project.CreationTime = x.CreationTime.ToUniversalTime();
            project.ChangingTime = x.ChangingTime.ToUniversalTime();
            project.LastOpeningTime = x.LastOpeningTime.ToUniversalTime();
            // A file path that starts with an asterisk marks a sample project. Its path is
            // withheld from the view model, and its texts cannot be changed at any level, because
            // zones and snapshots copy this flag from their parents.
            project.IsSample = x.FilePath.StartsWith("*");
            if (project.IsSample) project.FilePath = null;
            else project.FilePath = x.FilePath;
            project.IsPinned = x.IsFavorite;

            project.CanChangeName = !project.IsSample;
            project.CanChangeDescription = !project.IsSample;
            project.IsPinningAvailable = true;
            // Tag keeps the Project data object so each handler can find what to update. A handler
            // does nothing when the sender or its Tag is not of the expected type.
            project.Tag = x;

            project.NameChangeRequested += Project_NameChangeRequested;
            project.DescriptionChangeRequested += Project_DescriptionChangeRequested;
            project.PinningChangeRequested += Project_PinningChangeRequested;

            // Zones are built only after IsSample is set, because CreateZone reads that flag
            // through the parent to decide whether zone texts can change.
            foreach (Zone zone in x.Zones)
            {
                project.ZoneDetailsViewModels.Add(CreateZone(zone, project));
            }

            return project;
        }

        private static ZoneDetailsViewModel CreateZone(Zone x, ProjectDetailsViewModel parent)
        {
            ZoneDetailsViewModel zone = new ZoneDetailsViewModel(parent);

            zone.Name = x.Name;
            zone.Description = x.Description;
            zone.CreationTime = x.CreationTime.ToUniversalTime();
            zone.ChangingTime = x.ChangingTime.ToUniversalTime();
            // The as cast yields null when the slot image is not an ImageSource, which leaves the
            // preview empty instead of throwing.
            zone.MapImagePreview = x.Slot.Image as ImageSource;
            // A zero dimension means no known size: a map of 640 by 0 gives Size.Empty, while 640
            // by 480 gives that size.
            zone.MapSize = x.MapWidth != 0 && x.MapHeight != 0 ? new Size(x.MapWidth, x.MapHeight) : Size.Empty;

            zone.CanChangeName = !zone.Parent.IsSample;
            zone.CanChangeDescription = !zone.Parent.IsSample;
            zone.IsCommandsAvailable = false;
            // A zone starts expanded only when the data project has exactly one zone. Here
            // x.Parent is the Project, not the view model.
            zone.IsExpanded = x.Parent.Zones.Count == 1;
            zone.IsSnapshotsExpanded = true;
            zone.Tag = x;

            zone.NameChangeRequested += Zone_NameChangeRequested;
            zone.DescriptionChangeRequested += Zone_DescriptionChangeRequested;

            foreach (Snapshot snapshot in x.Snapshots)
            {
                zone.SnapshotDetailsViewModels.Add(CreateSnapshot(snapshot, zone));
            }

            return zone;
        }

        private static SnapshotDetailsViewModel CreateSnapshot(Snapshot x, ZoneDetailsViewModel parent)
        {
            SnapshotDetailsViewModel snapshot = new SnapshotDetailsViewModel(parent)
            {
                Name = x.Name,
                Description = x.Description,
                CreationTime = x.CreationTime.ToUniversalTime(),
                ChangingTime = x.ChangingTime.ToUniversalTime(),
                BeginTime = x.BeginTime.ToUniversalTime(),
                EndTime = x.EndTime.ToUniversalTime(),
                DataPointCount = x.DataPointCount,
                AccessPointCount = x.AccessPointCount,
                IsMerged = x.IsMerged
            };

            snapshot.CanChangeName = !snapshot.Parent.Parent.IsSample;
            snapshot.CanChangeDescription = !snapshot.Parent.Parent.IsSample;
            snapshot.IsCommandsAvailable = false;
            // A snapshot starts expanded only when the project has one zone and that zone has one
            // snapshot. With two zones, every snapshot starts collapsed.
            snapshot.IsExpanded = x.Parent.Parent.Zones.Count == 1 && x.Parent.Snapshots.Count == 1;
            snapshot.Tag = x;

            snapshot.NameChangeRequested += Snapshot_NameChangeRequested;
            snapshot.DescriptionChangeRequested += Snapshot_DescriptionChangeRequested;

            return snapshot;
        }

        #endregion
        #region Handlers

        /// <summary>
        /// The update is keyed by the name stored on disk (x.Name), because the view model already
        /// holds the new name. The data object is updated only after the save succeeds.
        /// </summary>
        private static void Project_NameChangeRequested(object sender, EventArgs args)
        {
            if (sender is ProjectDetailsViewModel proj && proj.Tag is Project x)
            {
                string nameCurrent      = x.Name;
                // One UTC time stamp is shared by the saved part, the in-memory objects and the
                // view models, so all of them show the same change time.
                DateTime dateTime       = DateTime.UtcNow;
                // A fresh token source is made for each save. Its token is the last argument
                // passed to UpdateProject, so a cancel in the wait window can reach the running
                // save.
                CancellationTokenSource cancel = new CancellationTokenSource();
                ProjectManagementBase.UpdateProjectDelegate del = new ProjectManagementBase.UpdateProjectDelegate(s_ProjectManagement.UpdateProject);
                UpdatingPart projectPart = new UpdatingPart(nameCurrent, new UpdatingInfo(
                    proj.Name,
                    proj.Description,
                    dateTime,
                    Guid.NewGuid()));

                // The argument array passes the project file path twice, then the project part, no
                // zone or snapshot part, and the token. This is the same order the zone and
                // snapshot handlers use.
                WaitResult wait = Root.Default.Router.OpenWaitWindow(Doc.Wait_Caption_Default, string.Format(Doc.Wait_Text_SavingProjectFormat, proj.Name),
                    string.Empty, true, cancel, del, new object[] { proj.FilePath, proj.FilePath, projectPart, null, null, cancel.Token });
                if (wait.IsOperationCancelled || wait.IsOperationFailed) return;
                // The in-memory project and the explorer entry are changed only after the save
                // succeeds, so a cancelled or failed save leaves them as they are on disk.
                x.Name              = proj.Name;
                x.ChangingTime      = dateTime;
                s_StartPage.UpdateExplorerElement(x);
                proj.ChangingTime = dateTime;
            }
        }

        private static void Project_DescriptionChangeRequested(object sender, EventArgs args)
        {
            // Mirrors the name handler but copies only the description back. The project part
            // still carries both the current name and the edited description.
            if (sender is ProjectDetailsViewModel proj && proj.Tag is Project x)
            {
                string nameCurrent      = x.Name;
                DateTime dateTime       = DateTime.UtcNow;
                CancellationTokenSource cancel = new CancellationTokenSource();
                ProjectManagementBase.UpdateProjectDelegate del = new ProjectManagementBase.UpdateProjectDelegate(s_ProjectManagement.UpdateProject);
                UpdatingPart projectPart = new UpdatingPart(nameCurrent, new UpdatingInfo(
                    proj.Name,
                    proj.Description,
                    dateTime,
                    Guid.NewGuid()));

                WaitResult wait = Root.Default.Router.OpenWaitWindow(Doc.Wait_Caption_Default, string.Format(Doc.Wait_Text_SavingProjectFormat, proj.Name),
                    string.Empty, true, cancel, del, new object[] { proj.FilePath, proj.FilePath, projectPart, null, null, cancel.Token });
                if (wait.IsOperationCancelled || wait.IsOperationFailed) return;
                x.Description       = proj.Description;
                x.ChangingTime      = dateTime;
                s_StartPage.UpdateExplorerElement(x);
                proj.ChangingTime = dateTime;
            }
        }

        private static void Project_PinningChangeRequested(object sender, EventArgs args)
        {
            if (sender is ProjectDetailsViewModel proj && proj.Tag is Project x)
            {
                // Pinning needs no save and is set on the explorer element found by the data
                // object's path. For a sample project, the view model's FilePath is null, but
                // x.FilePath still holds the original value.
                s_StartPage.FindElement(x.FilePath).IsFavorite = proj.IsPinned;
            }
        }

        private static void Zone_NameChangeRequested(object sender, EventArgs args)
        {
            if (sender is ZoneDetailsViewModel zone && zone.Tag is Zone x)
            {
                string nameOld          = x.Name;
                DateTime dateTime       = DateTime.UtcNow;
                CancellationTokenSource cancel = new CancellationTokenSource();
                ProjectManagementBase.UpdateProjectDelegate del = new ProjectManagementBase.UpdateProjectDelegate(s_ProjectManagement.UpdateProject);
                // The project part uses the parent view model's name both as key and as new name,
                // so it restates the project unchanged apart from the new time. The zone part is
                // keyed by the stored name x.Name and carries the edited name.
                UpdatingPart projectPart = new UpdatingPart(zone.Parent.Name, new UpdatingInfo(
                    zone.Parent.Name,
                    zone.Parent.Description,
                    dateTime,
                    Guid.NewGuid()));
                UpdatingPart zonePart = new UpdatingPart(nameOld, new UpdatingInfo(
                    zone.Name,
                    zone.Description,
                    dateTime,
                    Guid.NewGuid()));

                WaitResult wait = Root.Default.Router.OpenWaitWindow(Doc.Wait_Caption_Default, string.Format(Doc.Wait_Text_SavingProjectFormat, zone.Parent.Name),
                    string.Empty, true, cancel, del, new object[] { zone.Parent.FilePath, zone.Parent.FilePath, projectPart, zonePart, null, cancel.Token });
                if (wait.IsOperationCancelled || wait.IsOperationFailed) return;
                // On success, the change time goes to both the project and the zone, in data and
                // view models alike. The explorer entry of the owning project is then refreshed.
                x.Parent.ChangingTime   = dateTime;
                x.Name                  = zone.Name;
                x.ChangingTime          = dateTime;
                s_StartPage.UpdateExplorerElement(x.Parent);
                zone.ChangingTime   = dateTime;
                zone.Parent.ChangingTime    = dateTime;
            }
        }

        private static void Zone_DescriptionChangeRequested(object sender, EventArgs args)
        {
            // Builds the same two parts as the zone name handler. On success, only the description
            // and the time stamps are copied back.
            if (sender is ZoneDetailsViewModel zone && zone.Tag is Zone x)
            {
                string nameOld          = x.Name;
                DateTime dateTime       = DateTime.UtcNow;
                CancellationTokenSource cancel = new CancellationTokenSource();
                ProjectManagementBase.UpdateProjectDelegate del = new ProjectManagementBase.UpdateProjectDelegate(s_ProjectManagement.UpdateProject);
                UpdatingPart projectPart = new UpdatingPart(zone.Parent.Name, new UpdatingInfo(
                    zone.Parent.Name,
                    zone.Parent.Description,
                    dateTime,
                    Guid.NewGuid()));
                UpdatingPart zonePart = new UpdatingPart(nameOld, new UpdatingInfo(
                    zone.Name,
                    zone.Description,
                    dateTime,
                    Guid.NewGuid()));

                WaitResult wait = Root.Default.Router.OpenWaitWindow(Doc.Wait_Caption_Default, string.Format(Doc.Wait_Text_SavingProjectFormat, zone.Parent.Name),
                    string.Empty, true, cancel, del, new object[] { zone.Parent.FilePath, zone.Parent.FilePath, projectPart, zonePart, null, cancel.Token });
                if (wait.IsOperationCancelled || wait.IsOperationFailed) return;
                x.Parent.ChangingTime   = dateTime;
                x.Description           = zone.Description;
                x.ChangingTime          = dateTime;
                s_StartPage.UpdateExplorerElement(x.Parent);
                zone.ChangingTime   = dateTime;
                zone.Parent.ChangingTime    = dateTime;
            }
        }

        private static void Snapshot_NameChangeRequested(object sender, EventArgs args)
        {
            if (sender is SnapshotDetailsViewModel snapshot && snapshot.Tag is Snapshot x)
            {
                string nameOld          = x.Name;
                DateTime dateTime       = DateTime.UtcNow;
                CancellationTokenSource cancel = new CancellationTokenSource();
                ProjectManagementBase.UpdateProjectDelegate del = new ProjectManagementBase.UpdateProjectDelegate(s_ProjectManagement.UpdateProject);
                // Three nested parts are sent. The project and zone parts are restated under their
                // view model names, and the snapshot part is keyed by its stored name x.Name and
                // carries the edited values.
                UpdatingPart projectPart = new UpdatingPart(snapshot.Parent.Parent.Name, new UpdatingInfo(
                    snapshot.Parent.Parent.Name,
                    snapshot.Parent.Parent.Description,
                    dateTime,
                    Guid.NewGuid()));
                UpdatingPart zonePart = new UpdatingPart(snapshot.Parent.Name, new UpdatingInfo(
                    snapshot.Parent.Name,
                    snapshot.Parent.Description,
                    dateTime,
                    Guid.NewGuid()));
                UpdatingPart snapshotPart = new UpdatingPart(nameOld, new UpdatingInfo(
                    snapshot.Name,
                    snapshot.Description,
                    dateTime,
                    Guid.NewGuid()));

                WaitResult wait = Root.Default.Router.OpenWaitWindow(Doc.Wait_Caption_Default, string.Format(Doc.Wait_Text_SavingProjectFormat, snapshot.Parent.Parent.Name),
                    string.Empty, true, cancel, del, new object[] { snapshot.Parent.Parent.FilePath, snapshot.Parent.Parent.FilePath, projectPart,
                                                                     zonePart, snapshotPart, cancel.Token });
                if (wait.IsOperationCancelled || wait.IsOperationFailed) return;
                // The time stamp is pushed up through zone and project, in both the data tree and
                // the view model tree, so every level shows the time of the edit.
                x.Parent.Parent.ChangingTime    = dateTime;
                x.Parent.ChangingTime   = dateTime;
                x.Name                  = snapshot.Name;
                x.ChangingTime          = dateTime;
                s_StartPage.UpdateExplorerElement(x.Parent.Parent);
                snapshot.ChangingTime   = dateTime;
                snapshot.Parent.ChangingTime    = dateTime;
                snapshot.Parent.Parent.ChangingTime     = dateTime;
            }
        }

        private static void Snapshot_DescriptionChangeRequested(object sender, EventArgs args)
        {
            // Sends the same three parts as the snapshot name handler. On success, only the
            // description and the time stamps at every level change.
            if (sender is SnapshotDetailsViewModel snapshot && snapshot.Tag is Snapshot x)
            {
                string nameOld          = x.Name;
                DateTime dateTime       = DateTime.UtcNow;
                CancellationTokenSource cancel = new CancellationTokenSource();
                ProjectManagementBase.UpdateProjectDelegate del = new ProjectManagementBase.UpdateProjectDelegate(s_ProjectManagement.UpdateProject);
                UpdatingPart projectPart = new UpdatingPart(snapshot.Parent.Parent.Name, new UpdatingInfo(
                    snapshot.Parent.Parent.Name,
                    snapshot.Parent.Parent.Description,
                    dateTime,
                    Guid.NewGuid()));
                UpdatingPart zonePart = new UpdatingPart(snapshot.Parent.Name, new UpdatingInfo(
                    snapshot.Parent.Name,
                    snapshot.Parent.Description,
                    dateTime,
                    Guid.NewGuid()));
                UpdatingPart snapshotPart = new UpdatingPart(nameOld, new UpdatingInfo(
                    snapshot.Name,
                    snapshot.Description,
                    dateTime,
                    Guid.NewGuid()));

                WaitResult wait = Root.Default.Router.OpenWaitWindow(Doc.Wait_Caption_Default, string.Format(Doc.Wait_Text_SavingProjectFormat, snapshot.Parent.Parent.Name),
                    string.Empty, true, cancel, del, new object[] { snapshot.Parent.Parent.FilePath, snapshot.Parent.Parent.FilePath, projectPart,
                                                                     zonePart, snapshotPart, cancel.Token });
                if (wait.IsOperationCancelled || wait.IsOperationFailed) return;
                x.Parent.Parent.ChangingTime    = dateTime;
                x.Parent.ChangingTime   = dateTime;
                x.Description           = snapshot.Description;
                x.ChangingTime          = dateTime;
                s_StartPage.UpdateExplorerElement(x.Parent.Parent);
                snapshot.ChangingTime   = dateTime;
                snapshot.Parent.ChangingTime    = dateTime;
                snapshot.Parent.Parent.ChangingTime     = dateTime;
            }
        }
        #endregion
    }
}
