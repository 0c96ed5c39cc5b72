using BaseFramework.Core;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Diagnostics;
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Timers;

namespace LorlaTo.Core.Data.Survey
{
    /// <summary>
    /// Represents any autosave feature
    /// </summary>
    public class AutoSaveSystem : Notifying
    {
		private readonly ProjectManagement  m_ProjectManagement;
		private readonly string             m_FilePath;
		private readonly IDebug             m_Debug;
		private readonly System.Timers.Timer   m_Timer;
		private System.TimeSpan				m_TimeInterval;
		// The context of the thread that created this object, where the project is edited.
		private readonly SynchronizationContext	m_Context;
		// Held while a save runs.
		private readonly object				m_SyncRoot;

		/// <summary>
		/// Gets the current file
		/// </summary>
		public String							FilePath
		{
			get { return this.m_FilePath; }
		}

		/// <summary>
		/// Gets or sets the time interval
		/// </summary>
		public System.TimeSpan					TimeInterval
		{
			get { return this.m_TimeInterval; }
			set
			{
				if (value < System.TimeSpan.Zero)
				{
					throw new PropertyAssignmentException(
						value, "TimeInterval");
				}
				
				if (this.m_TimeInterval != value)
				{
					this.m_TimeInterval = value;
					
					this.RaisePropertyChangedEvent("TimeInterval");
					
					// The timer interval must be positive, so zero is stored as 1 ms and 1 ms
					// doubles as the "off" value. Example: TimeSpan.Zero gives Interval 1 and
					// disables the timer; 5 minutes gives 300000 and enables it.
					this.m_Timer.Interval = Math.Max(1, this.m_TimeInterval.TotalMilliseconds);
					// An interval of exactly 1 ms is therefore never scheduled.
					this.m_Timer.Enabled  = (this.m_Timer.Interval != 1);
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref= "AutoSaveSystem"/> class
		/// </summary>
		/// <param name="management">
		/// Parent project management <see cref="ProjectManagement"/>
		/// </param>
		/// <param name="filepath">
		/// Current file <see cref="FilePath"/>
		/// </param>
		/// <param name="debug">
		/// Debug manager <see cref="IDebug"/>
		/// </param>
		public AutoSaveSystem(ProjectManagement management, string filepath, IDebug debug = null)
		{
			if (management == null)
			{
				throw new ParameterException(
					MethodBase.GetCurrentMethod().GetParameters()[0].Name, management);
			}
			if (filepath == null)
			{
				throw new ParameterException(
					MethodBase.GetCurrentMethod().GetParameters()[1].Name, filepath);
			}
			
			this.m_ProjectManagement = management;
			this.m_FilePath          = filepath;
			this.m_Debug             = debug;
			
			this.m_Timer             = new System.Timers.Timer();
			
			// AutoReset keeps the timer firing every interval until TimeInterval is set back to
			// zero.
			this.m_Timer.AutoReset   = true;
			this.m_Timer.Enabled     = false;
			// Starts disabled at the 1 ms sentinel, matching a zero TimeInterval.
			this.m_Timer.Interval    = 1;
			
			this.m_TimeInterval      = System.TimeSpan.Zero;
			this.m_Timer.Elapsed    += this.Timer_Elapsed;

			// Without a context (no UI thread), saves run on the timer's thread.
			this.m_Context           = SynchronizationContext.Current ?? new SynchronizationContext();
			this.m_SyncRoot          = new object();
		}
	
		/// <summary>
		/// Store the current project
		/// </summary>
		private void StoreCurrentProject()
		{
			Project project = this.m_ProjectManagement.ProjectCurrent;
			
			// Nothing is written unless a project is open and has unsaved changes.
			if (project != null && project.HasChanges)
			{
				try
				{

                    // ReSharper disable once AssignNullToNotNullAttribute
					Directory.CreateDirectory(Path.GetDirectoryName(this.m_FilePath));
						
					// The export works on a copy rather than on the live project.
					Project copy = new Project(project);
					this.m_Debug?.Log(ImportanceType.Debug, "Attempt to autosave project.");
					// The token source is never cancelled, so the export always runs to
					// completion.
					using (var source_cts = new CancellationTokenSource()) 
                    {
						m_ProjectManagement.ExportProject(copy, m_FilePath, source_cts.Token);
					}
					this.m_Debug?.Log(ImportanceType.Debug, "Autosave success.");
				}
				catch (Exception ex)
				{
					this.m_Debug?.Log(ImportanceType.Error, ex);
				}
			}
		}
		
		/// <summary>
		/// Delete all backuped files
		/// </summary>
        public void DeleteBackups()			
        {
            // A missing file is skipped; a failed delete is logged, not thrown.
            try
            {
                if (File.Exists(this.m_FilePath)) 
                {
                    File.Delete(this.m_FilePath);
                }
            }
            catch (Exception ex)
            {
                this.m_Debug?.Log(ImportanceType.Error, ex);
            }
        }
		
		/// <summary>
		/// Handle the timer event
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="args">Event arguments</param>
		private void Timer_Elapsed(object sender, ElapsedEventArgs args)
		{
			// The timer fires on a thread-pool thread. The save runs on the thread that created
			// this object, where the project is edited, so the copy never meets an edit halfway;
			// a tick that comes while a save still runs is skipped.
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
