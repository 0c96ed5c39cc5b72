/*
 * Keeps a backup copy of the open project, saved on a timer or on demand. Each timer tick, and
 * each UpdateBackup call, reads the project through the source on the synchronization context and
 * copies it there if it has unsaved changes. It then exports the copy to the fixed backup path on
 * the calling thread. Initialize must supply a source before the first save runs, and TimeInterval
 * must be set positive before ticks start. Save and delete errors are logged through the optional
 * debug sink and never thrown.
 */
using System;
using System.Threading;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using JetBrains.Annotations;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.UseCases.Projects
{
    /// <summary>
    /// ProjectAutosave
    /// </summary>
    public sealed class ProjectAutosave : IProjectAutosave
    {
        [NotNull]
        private readonly IProjectBackupStorage m_Storage;

        /// <summary>
        /// Send on this context blocks the saving thread until the project has been read and copied
        /// there.
        /// </summary>
        [NotNull]
        private readonly SynchronizationContext m_SynchronizationContext;

        [NotNull]
        private readonly string m_FilePath;

        [CanBeNull]
        private readonly IDebug m_Debug;

        /// <summary>
        /// With AutoReset on, Elapsed fires repeatedly on a thread-pool thread, not on the
        /// synchronization context.
        /// </summary>
        [NotNull]
        private readonly System.Timers.Timer m_Timer;

        /// <summary>
        /// Held while a tick saves.
        /// </summary>
        [NotNull]
        private readonly object m_SyncRoot;

        /// <summary>
        /// Null until Initialize is called; a later Initialize call replaces it for the saves that
        /// follow.
        /// </summary>
        private IProjectAutosaveSource m_Source;

        private TimeSpan m_TimeInterval;

        public ProjectAutosave([NotNull] IProjectBackupStorage storage
                             , [NotNull] SynchronizationContext synchronizationContext
                             , [NotNull] string filepath
                             , [CanBeNull] IDebug debug = null)
        {
            if (storage == null)
            {
                throw new ParameterException("storage", storage);
            }

            if (synchronizationContext == null)
            {
                throw new ParameterException("synchronizationContext", synchronizationContext);
            }

            if (filepath == null)
            {
                throw new ParameterException("filepath", filepath);
            }

            m_Storage = storage;
            m_SynchronizationContext = synchronizationContext;
            m_FilePath = filepath;
            m_Debug = debug;

            // The timer starts off: interval 1 ms marks "autosave off", as a zero TimeInterval.
            m_Timer = new System.Timers.Timer();
            m_Timer.AutoReset = true;
            m_Timer.Enabled = false;
            m_Timer.Interval = 1;
            m_TimeInterval = TimeSpan.Zero;
            m_Timer.Elapsed += Timer_Elapsed;
            m_SyncRoot = new object();
        }

        public string FilePath
        {
            get { return m_FilePath; }
        }

        /// <summary>
        /// Zero stops autosave; any positive interval starts it.
        /// </summary>
        public TimeSpan TimeInterval
        {
            get { return m_TimeInterval; }
            set
            {
                // A negative value is rejected before any state changes, so the timer keeps its
                // old interval.
                if (value < TimeSpan.Zero)
                {
                    throw new PropertyAssignmentException(value, nameof(TimeInterval));
                }

                if (m_TimeInterval != value)
                {
                    m_TimeInterval = value;
                    // Intervals under 1 ms are raised to 1 ms, which the next line reads as off.
                    // For example, 0.4 ms gives Interval 1 and no ticks, while 5 minutes gives
                    // 300000 and a running timer.
                    m_Timer.Interval = Math.Max(1, m_TimeInterval.TotalMilliseconds);
                    m_Timer.Enabled = m_Timer.Interval != 1;
                }
            }
        }

        public void Initialize(IProjectAutosaveSource source)
        {
            if (source == null)
            {
                throw new ParameterException("source", source);
            }

            m_Source = source;
        }

        public void UpdateBackup()
        {
            // Runs on the caller's thread and does not take the tick lock.
            StoreCurrentProject();
        }

        /// <summary>
        /// A missing backup is skipped; a failed delete is logged, not thrown.
        /// </summary>
        public void DeleteBackup()
        {
            try
            {
                if (m_Storage.Exists(m_FilePath))
                {
                    m_Storage.Delete(m_FilePath);
                }
            }
            catch (Exception ex)
            {
                m_Debug?.Log(ImportanceType.Error, ex);
            }
        }

        /// <summary>
        /// The backup file is left in place; only DeleteBackup removes it.
        /// </summary>
        public void Dispose()
        {
            m_Timer.Elapsed -= Timer_Elapsed;
            m_Timer.Dispose();
        }

        /// <summary>
        /// Nothing is written unless a project is open and has unsaved changes. The copy is made on
        /// the synchronization context (where the project is changed), the export works on the copy.
        /// </summary>
        private void StoreCurrentProject()
        {
            try
            {
                ProjectBase copy = null;
                // The copy variable is filled inside the delegate. Send waits for the delegate to
                // finish, so copy is set before the check below.
                m_SynchronizationContext.Send(state =>
                {
                    var project = m_Source.ProjectCurrent;
                    if (project != null && project.HasChanges)
                    {
                        copy = m_Source.CreateProjectCopy(project);
                    }
                }, null);

                if (copy != null)
                {
                    m_Storage.PrepareDirectory(m_FilePath);
                    m_Debug?.Log(ImportanceType.Debug, "Attempt to autosave project.");
                    // With CancellationToken.None, the export runs to its end even if the object
                    // is disposed meanwhile.
                    m_Source.ExportProjectCopy(copy, m_FilePath, CancellationToken.None);
                    m_Debug?.Log(ImportanceType.Debug, "Autosave success.");
                }
            }
            catch (Exception ex)
            {
                m_Debug?.Log(ImportanceType.Error, ex);
            }
        }

        /// <summary>
        /// A tick that comes while the previous one still exports is skipped, so two exports never
        /// write the backup at once.
        /// </summary>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs args)
        {
            // TryEnter returns false at once when another tick holds the lock, so this tick does
            // not wait for it.
            if (Monitor.TryEnter(m_SyncRoot))
            {
                try
                {
                    StoreCurrentProject();
                }
                finally
                {
                    Monitor.Exit(m_SyncRoot);
                }
            }
        }
    }
}
