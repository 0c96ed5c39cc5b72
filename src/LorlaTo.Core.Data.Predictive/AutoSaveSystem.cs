using System;
using System.IO;
using System.Threading;
using BaseFramework.Core;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using LorlaTo.Core;

namespace LorlaTo.Core.Data.Predictive
{
    /// <summary>
    /// This class allows to perform automatic saving of the project.
    /// </summary>
    /// <seealso cref="BaseFramework.Core.Notifying" />
    public class AutoSaveSystem : Notifying
    {
        /// <summary>
        /// The project management logic.
        /// </summary>
        private readonly ProjectManagement m_ProjectManagement;

        /// <summary>
        /// The file path.
        /// </summary>
        private readonly string m_FilePath;

        /// <summary>
        /// The debug interface.
        /// </summary>
        private readonly IDebug m_Debug;

        /// <summary>
        /// The internal timer.
        /// </summary>
        private readonly System.Timers.Timer m_Timer;

        /// <summary>
        /// The time interval between two saves.
        /// </summary>
        private TimeSpan m_TimeInterval;

        /// <summary>
        /// The context of the thread that created this object, where the project is edited.
        /// </summary>
        private readonly SynchronizationContext m_Context;

        /// <summary>
        /// Held while a save runs.
        /// </summary>
        private readonly object m_SyncRoot;

        /// <summary>
        /// Gets the file path.
        /// </summary>
        /// <value>
        /// The file path.
        /// </value>
        public string FilePath
        {
            get
            {
                return this.m_FilePath;
            }
        }

        /// <summary>
        /// Gets or sets the time interval between two saves.
        /// </summary>
        /// <value>
        /// The time interval.
        /// </value>
        /// <exception cref="PropertyAssignmentException"> non-negative TimeSpan expected</exception>
        public TimeSpan TimeInterval
        {
            get => this.m_TimeInterval;
            set
            {
                if (value < TimeSpan.Zero)
                {
                    throw new PropertyAssignmentException(value, nameof(TimeInterval));
                }

                // Assigning the current value does nothing, so it neither restarts nor re-enables
                // the timer.
                if (this.m_TimeInterval != value)
                {
                    this.m_TimeInterval = value;
                    this.RaisePropertyChangedEvent(nameof(TimeInterval));
                    // The timer interval must be greater than zero, so a zero TimeSpan is stored
                    // as 1 ms, for example TimeSpan.Zero gives 1 and 5 minutes gives 300000.
                    this.m_Timer.Interval = Math.Max(1, this.m_TimeInterval.TotalMilliseconds);
                    // An interval of 1 marks "autosave off": TimeSpan.Zero stops the timer, while
                    // any interval of more than 1 ms starts it, with AutoReset keeping it firing.
                    this.m_Timer.Enabled = this.m_Timer.Interval != 1;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoSaveSystem"/> class.
        /// </summary>
        /// <param name="management">The project management logic.</param>
        /// <param name="filepath">The file path.</param>
        /// <param name="debug">The debug interface.</param>
        /// <exception cref="ParameterException">
        /// parameter - non-null management expected or
        /// filepath - non-null file path expected
        /// </exception>
        public AutoSaveSystem(ProjectManagement management, string filepath, IDebug debug = null)
        {
            if (management == null)
            {
                throw new ParameterException(nameof(management), management);
            }

            if (filepath == null)
            {
                throw new ParameterException(nameof(filepath), filepath);
            }

            this.m_ProjectManagement = management;
            this.m_FilePath = filepath;
            this.m_Debug = debug;

            // The timer starts disabled with interval 1 and TimeInterval zero, matching the off
            // state that the TimeInterval setter uses; autosave begins only once a positive
            // interval is set.
            this.m_Timer = new System.Timers.Timer();
            this.m_Timer.AutoReset = true;
            this.m_Timer.Enabled = false;
            this.m_Timer.Interval = 1;
            this.m_TimeInterval = TimeSpan.Zero;
            this.m_Timer.Elapsed += this.Timer_Elapsed;

            // Without a context (no UI thread), saves run on the timer's thread.
            this.m_Context = SynchronizationContext.Current ?? new SynchronizationContext();
            this.m_SyncRoot = new object();
        }

        /// <summary>
        /// Stores the current project.
        /// </summary>
        private void StoreCurrentProject()
        {
            var origin = this.m_ProjectManagement.ProjectCurrent;
            // Saving happens only when a project is open and has unsaved changes; otherwise the
            // tick does nothing.
            if (origin != null
                && origin.HasChanges)
            {
                // Create the copy of the project and export it.
                try
                {
                    // The backup folder is created on each save so that the export does not fail
                    // when the folder is missing; CreateDirectory does nothing if it already
                    // exists.
                    Directory.CreateDirectory(Path.GetDirectoryName(this.m_FilePath));

                    // The export works on a copy built from the open project rather than on the
                    // open project itself.
                    var project = new Project(origin);

                    this.m_Debug?.Log(ImportanceType.Service, "Attempt to autosave project.");

                    // The token comes from a new source that is never cancelled, so an autosave
                    // export runs to completion.
                    CancellationTokenSource tokenSource = new CancellationTokenSource();
                    this.m_ProjectManagement.ExportProject(project, this.m_FilePath, tokenSource.Token);

                    this.m_Debug?.Log(ImportanceType.Service, "Autosave success.");
                }
                catch (Exception exc)
                {
                    this.m_Debug?.Log(ImportanceType.Warning, exc);
                }
            }
        }

        /// <summary>
        /// Deletes the backups (removes the file).
        /// </summary>
        public void DeleteBackups()
        {
            try
            {
                // Deleting a missing backup is a no-op; I/O or access errors are logged, not
                // thrown.
                if (File.Exists(this.m_FilePath))
                {
                    File.Delete(this.m_FilePath);
                }
            }
            catch (Exception exc)
            {
                this.m_Debug?.Log(ImportanceType.Warning, exc);
            }
        }

        /// <summary>
        /// Handles the Elapsed event of the m_Timer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="System.Timers.ElapsedEventArgs"/> instance containing the event data.</param>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs args)
        {
            // Runs on a thread-pool thread each time the timer fires. The save itself runs on the
            // thread that created this object, where the project is edited, so the copy never
            // meets an edit halfway; a tick that comes while a save still runs is skipped.
            if (Monitor.TryEnter(this.m_SyncRoot))
            {
                try
                {
                    this.m_Context.Send(state => this.StoreCurrentProject(), null);
                }
                finally
                {
                    Monitor.Exit(this.m_SyncRoot);
                }
            }
        }
    }
}
