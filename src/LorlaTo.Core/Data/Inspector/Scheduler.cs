/*
 * Drives periodic Wi-Fi scans for the inspector and writes their outcomes, pauses, resumes,
 * adapter changes and interval changes into a Registry. A one-second timer runs from construction
 * on. While scanning is on, each tick may queue a scan once the interval has passed since the last
 * one; every tick also queues at most one housekeeping step and raises Tick. Scans and registry
 * writes run as commands on the AsyncCommandsQueue, while the property setters and the
 * adapter-change handler just update fields and enqueue work. Registry changes happen under the
 * registry's SyncRoot and are followed by RegistryUpdated, and a failed scan turns scanning off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using BaseFramework.Threads;
using LorlaTo.Core.Scan;
using BaseFramework.Diagnostics;
using BaseFramework.Modeling.Scenarios;

namespace LorlaTo.Core.Data.Inspector
{
    public class Scheduler : Notifying, IDisposable
    {
        private bool m_IsDisposed;

        private readonly ScanManagement m_ScanManagement;
        private readonly Registry m_Registry;
        private readonly WlanServiceManagement m_WlanServiceManagement;
        private readonly IDebug m_Debug;

        /// <summary>
        /// Held for the whole of a scan inside a queued command; TryEnqueueScan only queues a scan
        /// when it can take this lock, so requests made while a scan runs are skipped.
        /// </summary>
        private readonly object m_SyncRoot;
        private readonly AsyncCommandsQueue m_Cmds;
        private readonly System.Timers.Timer m_Timer;
        /// <summary>
        /// Profile names from the adapter, refreshed by each scan and compared with the SSIDs of
        /// newly added access points.
        /// </summary>
        private HashSet<string> m_ScanProfiles;
        /// <summary>
        /// Holds 1 while a ProcessTick is queued or running and 0 otherwise; it is swapped with
        /// Interlocked, so timer ticks on different threads queue at most one.
        /// </summary>
        private int m_IsTickQueued;
        /// <summary>
        /// Set only by ChangeTimerEnabled inside a queued command, and read by the timer to decide
        /// whether to scan.
        /// </summary>
        private bool m_IsScanTimerEnabled;
        /// <summary>
        /// Set only by ChangeTimerInterval inside a queued command; it starts at ten seconds like
        /// m_ScanInterval.
        /// </summary>
        private TimeSpan m_IsScanTimerInterval;
        /// <summary>
        /// Time the last scan finished, in UTC; it starts at the minimum so the first timer check
        /// after enabling always passes.
        /// </summary>
        private DateTime m_LastScanTime;
        private bool m_IsScanEnabled;
        private TimeSpan m_ScanInterval;
        private bool m_IsHiddenIncluded;

        public event ScenarioInterruptedEventHandler<UserDecisionType, ScanInterruptedDetails> ScanInterrupted;

        public event EventHandler Tick;
        public event EventHandler ScanSucceed;

        public event EventHandler RegistryUpdated;

        public Registry Registry
        {
            get
            {
                return m_Registry;
            }
        }

        public bool IsScanEnabled
        {
            get
            {
                return m_IsScanEnabled;
            }
            set
            {
                if (m_IsScanEnabled != value)
                {
                    m_IsScanEnabled = value;
                    // The adapter and interval are captured now, so the command records the values
                    // in effect when scanning was switched.
                    m_Cmds.Enqueue(new Action<bool, AdapterServiceManagement, TimeSpan>(ChangeTimerEnabled), 
                        value, m_WlanServiceManagement.AdapterServiceManagementCurrent, m_ScanInterval);
                    if (value)
                    {
                        // Turning scanning on queues one scan at once rather than waiting for the
                        // timer.
                        TryEnqueueScan();
                    }
                    RaisePropertyChangedEvent("IsScanEnabled");
                }
            }
        }

        public TimeSpan ScanInterval
        {
            get
            {
                return m_ScanInterval;
            }
            set
            {
                // Zero or negative intervals throw before any state changes.
                if (TimeSpan.Zero >= value)
                {
                    throw new PropertyAssignmentException(value, "ScanInterval");
                }
                if (m_ScanInterval != value)
                {
                    m_ScanInterval = value;
                    // The timer's copy is updated by a queued command, after any commands already
                    // waiting.
                    m_Cmds.Enqueue(new Action<TimeSpan>(ChangeTimerInterval), value);
                    RaisePropertyChangedEvent("ScanInterval");
                }
            }
        }

        public bool IsHiddenIncluded
        {
            get
            {
                return m_IsHiddenIncluded;
            }
            set
            {
                m_IsHiddenIncluded = value;
            }
        }

        public Scheduler(ScanManagement management, WlanServiceManagement wlan, IDebug debug)
        {
            if (null == management)
            {
                throw new ParameterException("management", management);
            }
            if (null == wlan)
            {
                throw new ParameterException("wlan", wlan);
            }
            if (null == debug)
            {
                throw new ParameterException("debug", debug);
            }
            m_IsDisposed = false;
            m_ScanManagement = management;
            m_Registry = new Registry();
            m_WlanServiceManagement = wlan;
            m_Debug = debug;
            m_SyncRoot = new object();
            m_Cmds = new AsyncCommandsQueue("SchedulerThread");
            m_Timer = new System.Timers.Timer();
            m_ScanProfiles = new HashSet<string>(StringComparer.Ordinal);
            // The timer fires every second regardless of ScanInterval; on each tick the scan
            // interval is checked against the last scan time.
            m_Timer.Interval = 1000;
            m_IsScanTimerEnabled = false;
            m_IsScanTimerInterval = TimeSpan.FromSeconds(10);
            m_LastScanTime = DateTime.MinValue.ToUniversalTime();
            m_IsScanEnabled = false;
            m_ScanInterval = new TimeSpan(0, 0, 10);
            m_IsHiddenIncluded = false;
            m_ScanManagement.ScanInterrupted += ScanManagement_ScanInterrupted;
            m_WlanServiceManagement.PropertyChanged += WlanServicesManagement_PropertyChanged;
            m_Registry.AccessPointsAdded += Registry_AccessPointsAdded;
            m_Timer.Elapsed += Timer_Elapsed;
            // Started last, after every handler is attached, so the first tick sees a fully built
            // object.
            m_Timer.Start();
        }

        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_ScanManagement.ScanInterrupted -= ScanManagement_ScanInterrupted;
                m_WlanServiceManagement.PropertyChanged -= WlanServicesManagement_PropertyChanged;
                m_Cmds.Dispose();
                m_Timer.Dispose();
                // Once set, this flag keeps any late timer tick from queuing housekeeping.
                m_IsDisposed = true;
            }
        }

        private void ChangeTimerEnabled(bool enabled, AdapterServiceManagement management, TimeSpan interval)
        {
            // The one-second timer runs from the constructor on, so housekeeping goes on while
            // scanning is paused; only the flag changes here.
            m_IsScanTimerEnabled = enabled;
            // If the registry is open, a pause is written. Otherwise a resume is written with the
            // captured interval and the captured adapter description, or its default when no
            // adapter was current.
            lock (m_Registry.SyncRoot)
            {
                if (m_Registry.IsOpen)
                {
                    m_Registry.WritePaused();
                }
                else
                {
                    m_Registry.WriteResumed(null != management ? management.AdapterDescription : default(AdapterDescription), interval);
                }
                if (null != RegistryUpdated)
                {
                    RegistryUpdated(this, EventArgs.Empty);
                }
            }
        }

        private void ChangeAdapterGuid(AdapterServiceManagement management)
        {
            lock (m_Registry.SyncRoot)
            {
                if (m_Registry.IsOpen)
                {
                    // Only an open registry records the adapter change, but listeners are told of
                    // an update either way.
                    m_Registry.WriteAdapterChanged(null != management ? management.AdapterDescription : default(AdapterDescription));
                }
                if (null != RegistryUpdated)
                {
                    RegistryUpdated(this, EventArgs.Empty);
                }
            }
        }

        private void ChangeTimerInterval(TimeSpan interval)
        {
            m_IsScanTimerInterval = interval;
            lock (m_Registry.SyncRoot)
            {
                if (m_Registry.IsOpen)
                {
                    m_Registry.WriteScanIntervalChanged(interval);
                }
                if (null != RegistryUpdated)
                {
                    RegistryUpdated(this, EventArgs.Empty);
                }
            }
        }

        private void TryEnqueueScan()
        {
            // TryEnter is used instead of lock: while a scan holds the lock, the request is
            // dropped instead of blocking the timer or a property setter.
            if (Monitor.TryEnter(m_SyncRoot))
            {
                try
                {
                    m_Cmds.Enqueue(new Action(Scan));
                }
                finally
                {
                    Monitor.Exit(m_SyncRoot);
                }
            }
        }

        private void Scan()
        {
            lock (m_SyncRoot)
            {
                var options = new ScanOptions();
                // Sets a five-minute timeout and three attempts; the Inspector context lets
                // ScanManagement_ScanInterrupted recognise this scheduler's scans.
                options.OperationTimeOut = TimeSpan.FromMinutes(5);
                options.AttemptCount = 3;
                options.Base.ProbeCount = 1;
                options.Base.IsHiddenIncluded = m_IsHiddenIncluded;
                options.Context = "Inspector";
                ScanResult result;
                try
                {
                    // Waits synchronously for the scan; a cancellation becomes a null result,
                    // which is treated as a scan error.
                    result = m_ScanManagement.DoScan(options).GetAwaiter().GetResult();
                }
                catch (OperationCanceledException)
                {
                    result = null;
                }
                AdapterConnectionStateDescription connectionState;
                var management = m_WlanServiceManagement.AdapterServiceManagementCurrent;
                try
                {
                    connectionState = (null != management ? management.GetAdapterConnectionStateDescription() : null);
                }
                catch (Exception)
                {
                    connectionState = null;
                }
                // Profiles are fetched only when the result holds a BSSID not yet in the registry,
                // and they are stored before the result is written.
                m_ScanProfiles = GetProfilesForNewAccessPoints(result, management);
                // If the current adapter changed during the scan, the connection state and
                // profiles belong to the old adapter and are discarded.
                if (management != m_WlanServiceManagement.AdapterServiceManagementCurrent)
                {
                    connectionState = null;
                    m_ScanProfiles.Clear();
                }
                lock (m_Registry.SyncRoot)
                {
                    if (m_Registry.IsOpen)
                    {
                        if (null != result)
                        {
                            m_Registry.WriteScanResult(result);
                        }
                        else
                        {
                            m_Registry.WriteScanError();
                        }
                    }
                    if (null != connectionState)
                    {
                        foreach (var o in m_Registry.AccessPointDescriptions.Values)
                        {
                            // Only descriptions whose BSSID matches the connected access point are
                            // marked; every one is cleared when the adapter is not connected.
                            o.IsConnected =
                                connectionState.IsConnected &&
                                o.Bssid == connectionState.Bssid;
                        }
                    }
                    if (null != result)
                    {
                        RaiseScanSucceedEvent();
                    }
                    if (null != RegistryUpdated)
                    {
                        RegistryUpdated(this, EventArgs.Empty);
                    }
                }
                if (null == result)
                {
                    // A failed scan switches scanning off, which queues ChangeTimerEnabled. The
                    // setter runs inside this lock, and no new scan is queued because the value is
                    // false.
                    IsScanEnabled = false;
                }
            }
            // Set after the lock is released, so the next interval is measured from the end of
            // this scan.
            m_LastScanTime = DateTime.UtcNow;
        }

        private void OnTick(EventArgs args)
        {
            var tickEvent = Tick;
            if (null != tickEvent)
            {
                tickEvent(this, args);
            }
        }

        protected UserDecisionType RaiseScanInterruptedEvent(UserDecisionType decision, ScanInterruptedDetails details)
        {
            var args = new ScenarioInterruptedEventArgs<UserDecisionType, ScanInterruptedDetails>(decision, details);
            OnScanInterrupted(args);
            return args.UserDecision;
        }

        protected virtual void OnScanInterrupted(ScenarioInterruptedEventArgs<UserDecisionType, ScanInterruptedDetails> args)
        {
            if (null == args)
            {
                throw new ParameterException("args", args);
            }
            var scanInterrupted = ScanInterrupted;
            if (null != scanInterrupted)
            {
                scanInterrupted(this, args);
            }
        }

        protected void RaiseScanSucceedEvent()
        {
            OnScanSucceed(EventArgs.Empty);
        }

        protected virtual void OnScanSucceed(EventArgs args)
        {
            if (null == args)
            {
                throw new ParameterException("args", args);
            }
            var scanInterrupted = ScanSucceed;
            if (null != scanInterrupted)
            {
                scanInterrupted(this, args);
            }
        }

        private void ScanManagement_ScanInterrupted(object sender, ScenarioInterruptedEventArgs<UserDecisionType, ScanInterruptedDetails> args)
        {
            var context = args.Details.Context as string;
            if (null != context && context == "Inspector")
            {
                // Only interruptions of scans started with the Inspector context reach
                // subscribers, and their decision is written back into the original arguments.
                args.UserDecision = RaiseScanInterruptedEvent(args.UserDecision, args.Details);
            }
        }

        private void WlanServicesManagement_PropertyChanged(object sender, NotifyingPropertyChangedEventArgs args)
        {
            var management = sender as WlanServiceManagement;
            if (null != management && 
                args.PropertyName == "AdapterServiceManagementCurrent" && 
                null != management.AdapterServiceManagementCurrent)
            {
                // A change to no adapter is ignored; any other adapter change is recorded by a
                // queued command.
                m_Cmds.Enqueue(new Action<AdapterServiceManagement>(ChangeAdapterGuid), management.AdapterServiceManagementCurrent);
            }
        }

        private void Registry_AccessPointsAdded(object sender, AccessPointsChangedEventArgs args)
        {
            foreach(var item in args.Items)
            {
                // The |= keeps an access point that is already checked, and a match with the
                // latest scan's profiles checks it. Each new access point also takes the next
                // sampler colour.
                item.IsChecked |= m_ScanProfiles.Contains(item.Ssid);
                item.Color = ColorSampler.GetNextColor();
            }
        }

        private HashSet<string> GetProfilesForNewAccessPoints(ScanResult result, AdapterServiceManagement adapter)
        {
            bool hasNewAccessPoints;
            HashSet<string> profiles = new HashSet<string>(StringComparer.Ordinal);
            lock (m_Registry.SyncRoot)
            {
                // A null result, or one holding only known BSSIDs, skips the profile query.
                hasNewAccessPoints = (null != result) && result.Registry.Keys.Any(o => false == m_Registry.AccessPointDescriptions.ContainsKey(o));
            }
            if (hasNewAccessPoints && null != adapter)
            {
                try
                {
                    profiles.UnionWith(adapter.GetProfiles() ?? new List<string>());
                }
                catch (Exception e)
                {
                    // A failing profile query is logged as a warning and yields an empty set, so
                    // the scan still completes.
                    m_Debug.Log(ImportanceType.Warning, e);
                }
            }
            return profiles;
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs args)
        {
            // With a 10 s interval and a scan that finished 9.5 s ago, this tick queues nothing;
            // the tick a second later queues the scan.
            if (m_IsScanTimerEnabled)
            {
                if (m_IsScanTimerInterval <= DateTime.UtcNow - m_LastScanTime)
                {
                    TryEnqueueScan();
                }
            }
            // The compare-exchange lets only the tick that flips the flag from 0 to 1 queue
            // ProcessTick.
            if (!m_IsDisposed && 0 == Interlocked.CompareExchange(ref m_IsTickQueued, 1, 0))
            {
                m_Cmds.Enqueue(new Action(ProcessTick));
            }
            OnTick(EventArgs.Empty);
        }

        private void ProcessTick()
        {
            try
            {
                lock (m_Registry.SyncRoot)
                {
                    m_Registry.ForgetRecordsIfNeeded();
                    if (null != RegistryUpdated)
                    {
                        RegistryUpdated(this, EventArgs.Empty);
                    }
                }
            }
            finally
            {
                // Reset in finally so an exception in the registry does not stop later ticks from
                // queuing housekeeping.
                Interlocked.Exchange(ref m_IsTickQueued, 0);
            }
        }
    }
}
