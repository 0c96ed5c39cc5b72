/*
 * Exercises ProjectAutosave over a file backup storage: creating, finding and deleting a backup
 * file, refusing a negative interval, and checking that timer ticks never read the project at the
 * same time when each read outlasts the interval.
 */
using System;
using System.IO;
using System.Threading;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Core.Data.Projects;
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
                // The backup is written straight into the Autosaves subfolder, so the folder has
                // to be prepared before File.WriteAllText runs.
                storage.PrepareDirectory(filepath);
                File.WriteAllText(filepath, "project");
                Assert.True(storage.Exists(filepath));

                Assert.Throws<PropertyAssignmentException>(() => autosave.TimeInterval = TimeSpan.FromSeconds(-1));
                autosave.DeleteBackup();
                Assert.False(storage.Exists(filepath));
                // a missing backup is skipped
                autosave.DeleteBackup();
            }
            finally
            {
                // A recursive delete removes the random temp folder together with its Autosaves
                // subfolder.
                Directory.Delete(directory, true);
            }
        }

        /// <summary>
        /// Each read of the current project takes longer than the autosave interval.
        /// </summary>
        private sealed class SlowSource : IProjectAutosaveSource
        {
            /// <summary>
            /// The count of reads in progress is updated with Interlocked so that reads on
            /// different threads are each counted.
            /// </summary>
            private int m_Running;

            public int MostAtOnce { get; private set; }

            public int Reads { get; private set; }

            public ProjectBase ProjectCurrent
            {
                get
                {
                    // Keeps the highest count of reads in progress; a value of 2 would mean that a
                    // tick started a read while the previous one was still sleeping.
                    MostAtOnce = Math.Max(MostAtOnce, Interlocked.Increment(ref m_Running));
                    // Fifty milliseconds is longer than the 20 ms interval the test sets, so each
                    // tick arrives while a read is still running.
                    Thread.Sleep(50);
                    Reads++;
                    Interlocked.Decrement(ref m_Running);
                    return null;
                }
            }

            public ProjectBase CreateProjectCopy(ProjectBase project) => project;

            public void ExportProjectCopy(ProjectBase project, string filepath, CancellationToken cancellationToken) { }
        }

        [Fact]
        public void ATickThatComesWhileTheLastStillSavesIsSkipped()
        {
            var source = new SlowSource();
            using (var autosave = new ProjectAutosave(new FileProjectBackupStorage(), new SynchronizationContext(), "Project.netspu"))
            {
                autosave.Initialize(source);
                autosave.TimeInterval = TimeSpan.FromMilliseconds(20);
                // Polls every 100 ms until five reads have happened, giving up after about 10
                // seconds.
                for (int i = 0; i < 100 && source.Reads < 5; i++)
                    Thread.Sleep(100);
                // The zero interval and the 200 ms wait give a read that is already running time
                // to end before disposal.
                autosave.TimeInterval = TimeSpan.Zero;
                Thread.Sleep(200);
            }

            Assert.Equal(1, source.MostAtOnce);
        }
    }
}
