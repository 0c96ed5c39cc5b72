using System;
using System.IO;
using System.Threading;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Infrastructure;
using LorlaTo.UseCases.Projects;
using Xunit;

namespace LorlaTo.Tests.UseCases
{
    public class ProjectAutosaveTests
    {
        [Fact]
        public void BackupIsKeptInItsFolderUntilDeleted()
        {
            var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var filepath = Path.Combine(directory, "Autosaves", "Project.netspu");
            var storage = new FileProjectBackupStorage();
            try
            {
                // as CompositionRoot joins them
                using var autosave = new ProjectAutosave(storage, new SynchronizationContext(), filepath, new Debugger(ImportanceType.Info));
                // PrepareDirectory creates the Autosaves folder. Without it, WriteAllText would
                // throw DirectoryNotFoundException.
                storage.PrepareDirectory(filepath);
                File.WriteAllText(filepath, "project");
                Assert.True(storage.Exists(filepath));

                // A negative interval is refused when it is assigned.
                Assert.Throws<PropertyAssignmentException>(() => autosave.TimeInterval = TimeSpan.FromSeconds(-1));
                autosave.DeleteBackup();
                Assert.False(storage.Exists(filepath));
                // a missing backup is skipped
                autosave.DeleteBackup();
            }
            finally
            {
                // The autosave is disposed at the end of the try block, before this runs. The
                // folder is removed even when an assertion fails.
                Directory.Delete(directory, true);
            }
        }
    }
}
