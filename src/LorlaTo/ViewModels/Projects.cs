/*
 * Saves, renames and duplicates project files and keeps an optional backup copy of each in a
 * per-type backup directory. Each operation picks the Survey or Planning project management object
 * from the card's type, runs the file work (Rename and Duplicate through App.Navigator.Wait with a
 * cancellation source), and on success updates the Card under its SyncRoot lock. Backups are named
 * after the project, so they are deleted and recreated whenever the project is saved or renamed.
 * File copy and delete errors are logged and swallowed, so callers continue even when a backup
 * step fails.
 */
using System;
using System.IO;
using System.Threading;

using BaseFramework;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

using LorlaTo.Base.Enums;
using static LorlaTo.Base.Helpers.Constraints;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Resources.Projects;
using LorlaTo.Resources.Strings;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// A class to manipulate LorlaTo projects.
    /// </summary>
    public static class Projects
    {
        #region Static section

        /// <summary>
        /// Saves project to file.
        /// </summary>
        /// <param name="project">Project to save.</param>
        /// <param name="filepath">File path to project.</param>
        /// <param name="token">Token that indicates if the operation must be cancelled.</param>
        public static void Save(ProjectBase project, string filepath, CancellationToken token)
        {
            // The project is written first, so the backup below copies the freshly saved file.
            GetProjectManagement(project.Card).ExportProject(project, filepath, token);
            // The backup is copied from filepath, the file just written, not from the card's
            // stored path.
            UpdateBackup(project, filepath);
        }

        /// <summary>
        /// Regenerates backup for the project.
        /// </summary>
        /// <param name="project">A desired project.</param>
        /// <param name="filepath">Desired project path.</param>
        public static void UpdateBackup(ProjectBase project, string filepath)
        {
            // With backups disabled, the existing backup file and both BackupFilePath values are
            // left untouched.
            if (AppSettings.Default.IsBackupsEnabled)
            {
                // Backup
                DeleteFile(project.BackupFilePath);
                // The backup path depends on the current name, so the previous backup, which may
                // carry an older name, is deleted before the new one is made.
                var pathForBackup = GenerateFilePathForBackup(project.Card.Type, project.Name);
                DuplicateFile(filepath, pathForBackup);

                // The project and its card both hold the backup path; only the card write is
                // guarded by its lock.
                project.BackupFilePath = pathForBackup;
                lock (project.Card.SyncRoot)
                {
                    project.Card.BackupFilePath = pathForBackup;
                }
            }
        }

        /// <summary>
        /// Renames project.
        /// </summary>
        /// <param name="card">Target project's card.</param>
        /// <param name="oldName">Old project's name.</param>
        /// <param name="newName">New project's name.</param>
        public static void Rename(Card card, string oldName, string newName)
        {
            // Assigned only in the backup branch below.
            string PathForBackup;

            // One timestamp is captured so the value written into the file and the card's
            // ChangingTime are the same.
            var projectMetadataUpdateTime = DateTime.UtcNow;
            // The source is passed to the wait dialog, and its token is passed into UpdateProject,
            // so the operation can be cancelled.
            var cancellationSource = new CancellationTokenSource();
            // The arguments array must match the Action's parameter order; the card's own path is
            // both source and target, so the project file is rewritten in place with the new name.
            var result = App.Navigator.Wait(
                caption: Doc.Caption_WaitDefault,
                message: string.Format(Doc.Text_SavingProjectFormat, newName),
                description: string.Empty,
                indeterminate: true,
                cts: cancellationSource,
                operation: new Action<string, string, string, string, DateTime, Guid, CancellationToken>(GetProjectManagement(card).UpdateProject),
                arguments: new object[] { card.FilePath, card.FilePath, oldName, newName, projectMetadataUpdateTime, Guid.NewGuid(), cancellationSource.Token }
            );

            // The card keeps its old name and time if the update failed or was cancelled.
            if (!result.IsOperationFailed && !result.IsOperationCancelled)
            {
                lock (card.SyncRoot)
                {
                    card.Name = newName;
                    card.ChangingTime = projectMetadataUpdateTime;
                }

                // Backup
                if (AppSettings.Default.IsBackupsEnabled)
                {
                    // A card that has no recorded backup path may still have a backup named after
                    // the old name, so that generated path is deleted instead.
                    DeleteFile(string.IsNullOrEmpty(card.BackupFilePath) ? GenerateFilePathForBackup(card.Type, oldName) : card.BackupFilePath);
                    // card.Name now holds newName, so the new backup is named after it.
                    PathForBackup = GenerateFilePathForBackup(card.Type, card.Name);
                    DuplicateFile(card.FilePath, PathForBackup);
                    lock (card.SyncRoot)
                    {
                        card.BackupFilePath = PathForBackup;
                    }
                }
            }
        }

        /// <summary>
        /// Duplicates project.
        /// </summary>
        /// <param name="card">Target project's card.</param>
        /// <returns>Deuplicated project's card.</returns>
        public static Card Duplicate(Card card)
        {
            // Runs inside the wait dialog and writes a copy of the project l to target under
            // newName with a new time and Guid.
            void Do(Card l, string target, string newName, DateTime time, Guid guid, CancellationToken token)
            {
                string filepath;
                // A sample project is first extracted to a file, and that path is used as the copy
                // source instead of the card's path.
                if (AppSampleProjects.TryExtractSampleProject(l.Type, l.FilePath, out var sampleRef, App.Debug)) filepath = sampleRef.FilePath;
                else filepath = l.FilePath;

                // The source and target paths differ here, so the original file is read and the
                // copy is written to target.
                GetProjectManagement(l).UpdateProject(filepath, target, l.Name, newName, time, guid, token);
                // Delete temporary file.
                sampleRef?.Dispose();
            }

            string path;


            Card newCard = null;


            // "Create path" part
            path = GenerateFilePathForProject(card.Type);


            // The new name is revised against every name already in this type's card scope, adding
            // the duplication postfix at once, so the copy never reuses an existing project name.
            var newName = Naming.Revise(card.Name,
                illegalNames: GetProjectManagement(card).CardManagement.NameScope.GetAllStrings(),
                useBrackets: true,
                postfix: DocHelper.GetDuplicationPostfix(),
                usePostfixImmediately: true,
                rule: Naming.Rule.Project
            );

            // "Duplicate project file" part
            var projectFileUpdateTime = DateTime.UtcNow;
            // A new Guid for the copy's file, unlike the original's.
            var guid = Guid.NewGuid();
            var cancellationSource = new CancellationTokenSource();

            // The operation is the local Do, so extraction, copying and cleanup all run under the
            // wait dialog and its cancellation token.
            var result = App.Navigator.Wait(
                caption: Doc.Caption_WaitDefault,
                message: string.Format(Doc.Text_SavingProjectFormat, newName),
                description: string.Empty,
                indeterminate: true,
                cts: cancellationSource,
                operation: new Action<Card, string, string, DateTime, Guid, CancellationToken>(Do),
                arguments: new object[] { card, path, newName, projectFileUpdateTime, guid, cancellationSource.Token }
            );

            // A failure shows an error dialog; a cancellation returns null silently; only success
            // creates a card.
            if (result.IsOperationFailed) App.Navigator.Alert(DgBox.GetDuplicateProjectErrorViewModel());
            else
            if (!result.IsOperationCancelled)
            {
                // The card is copied from the original, then given its own path, name and time;
                // the backup path is cleared and the favourite and sample flags are reset, so the
                // copy is an ordinary project.
                newCard = new Card(card)
                {
                    Name = newName,
                    FilePath = path,
                    BackupFilePath = string.Empty,
                    ChangingTime = projectFileUpdateTime,
                    IsFavorite = false,
                    IsSample = false,
                };
                // Registering the card in the manager's Cards collection makes the duplicate known
                // alongside the other projects.
                GetProjectManagement(newCard).CardManagement.Cards.Add(newCard);

                // Backup part.
                if (AppSettings.Default.IsBackupsEnabled)
                {
                    // A backup is made straight away so the duplicate has one even before its
                    // first save.
                    var backupPath = GenerateFilePathForBackup(newCard.Type, newCard.Name);
                    DuplicateFile(newCard.FilePath, backupPath);
                    lock (newCard.SyncRoot)
                    {
                        newCard.BackupFilePath = backupPath;
                    }
                }
            }

            return newCard;
        }

        /// <summary>
        /// Every public operation routes through here, so adding a project type means adding it
        /// here and to both path generators.
        /// </summary>
        private static ProjectManagementBase GetProjectManagement(Card card)
        {
            switch (card.Type)
            {
                case AppearanceType.Survey: return App.SurveyProjectManagement;
                case AppearanceType.Planning: return App.PlanningProjectManagement;
                // Only Survey and Planning projects are supported; any other type throws.
                default: throw new ParameterException(nameof(card), card);
            }
        }

        /// <summary>
        /// Generates file path for a project.
        /// </summary>
        /// <param name="appearance">Desired project's type.</param>
        /// <returns>File path of a desired type.</returns>
        public static string GenerateFilePathForProject(AppearanceType appearance)
        {
            // A random name is drawn until no file exists at that path, so an existing project
            // file is never overwritten.
            string filepath;
            do
            {
                var extension = appearance switch
                {
                    AppearanceType.Survey => ".netspu",
                    AppearanceType.Planning => ".netspp",
                    _ => throw new ParameterException(nameof(appearance), appearance),
                };
                // The result looks like Projects directory plus "Project_" plus 32 random
                // characters plus ".netspu" for a Survey project.
                filepath = Path.Combine(App.GetSpecialDirectoryPath(SpecialDirectoryType.Projects), $"Project_{Hashing.GetRandomString(32)}{extension}");
            }
            while (File.Exists(filepath));

            return filepath;
        }

        /// <summary>
        /// Generates file path for a backup.
        /// </summary>
        /// <param name="appearance">Desired project's type.</param>
        /// <param name="name">Project's name.</param>
        /// <returns>File path of a desired type.</returns>
        private static string GenerateFilePathForBackup(AppearanceType appearance, string name)
        {
            // A null name is rejected before any path is built.
            if (name == null)
                throw new ParameterException(nameof(name), name);

            // Survey and Planning backups go to separate directories, and any other type throws.
            var type = appearance switch
            {
                AppearanceType.Survey => SpecialDirectoryType.SurveyBackups,
                AppearanceType.Planning => SpecialDirectoryType.PlanningBackups,
                _ => throw new ParameterException(nameof(appearance), appearance),
            };

            var extension = appearance switch
            {
                AppearanceType.Survey => ".netspu",
                AppearanceType.Planning => ".netspp",
                _ => throw new ParameterException(nameof(appearance), appearance),
            };

            // The name and suffix pass through Utils.GetSafeFileName before the path is joined, so
            // project names are not used unchanged as file names.
            return Path.Combine(App.GetSpecialDirectoryPath(type), Utils.GetSafeFileName(name + "_backup" + extension));
        }

        /// <summary>
        /// Duplicates file.
        /// </summary>
        /// <param name="origin">Origin file path.</param>
        /// <param name="target">Target file path.</param>
        public static void DuplicateFile(string origin, string target)
        {
            // Any failure is logged and swallowed, so the callers store the target as the backup
            // path even if the copy did not happen.
            try
            {
                // File.Copy does not create folders, so the target's directory is created first.
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                // overwrite is true so an existing backup with the same name is replaced.
                File.Copy(origin, target, overwrite: true);
            }
            catch (Exception ex)
            {
                App.Debug.Log(ImportanceType.Warning, ex, "An error occurred while duplicating the project file.");
            }
        }

        /// <summary>
        /// Deletes file.
        /// </summary>
        /// <param name="filepath">File path.</param>
        public static void DeleteFile(string filepath)
        {
            // Like DuplicateFile, errors are logged as warnings and not rethrown.
            try
            {
                // File.Exists returns false for a null or empty path, so a card with no backup
                // path deletes nothing.
                if (File.Exists(filepath)) File.Delete(filepath);
            }
            catch (Exception ex)
            {
                App.Debug.Log(ImportanceType.Warning, ex, "An error occurred while deleting the project file.");
            }
        }

        #endregion
    }
}
