/*
 * Drives periodic WLAN scans and feeds their outcome into an owned Registry. A one-second timer
 * checks whether the scan interval has passed and, if the scan timer is on, queues Scan; it also
 * trims old records and raises Tick. Property setters and adapter changes don't touch the Registry
 * directly but enqueue ChangeTimerEnabled, ChangeTimerInterval or ChangeAdapterGuid, which write
 * matching records under the Registry's SyncRoot. Scan runs a scan to completion, records the
 * result or an error, updates IsConnected flags and turns scanning off on failure. Interruptions
 * of scans tagged "Inspector" are passed on to ScanInterrupted subscribers, and newly seen access
 * points get a colour and a checked flag from saved profiles.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using BaseFramework.Core;
using BaseFramework.Core.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using LorlaTo.Core.Data.Scan;

namespace LorlaTo.Core.Data.Inspector
{
    public class Scheduler : Notifying, IDisposable
    {
        private bool m_IsDisposed;
        private readonly ScanManagement m_ScanManagement;
        private readonly Registry m_Registry;
        private readonly WlanServiceManagement m_WlanServiceManagement;
        private readonly IDebug m_Debug;
        private readonly object m_SyncRoot;
        /// <summary>
        /// Work that touches the Registry or runs a scan is handed to this queue rather than run on
        /// the caller's thread.
        /// </summary>
        private readonly QueueThread m_Cmds;
        /// <summary>
        /// Fires every second (Interval 1000 ms) to decide on scans and trim the Registry, whatever
        /// ScanInterval is.
        /// </summary>
        private readonly System.Timers.Timer m_Timer;

        /// <summary>
        /// Copies of IsScanEnabled and ScanInterval that change only inside queued
        /// ChangeTimerEnabled and ChangeTimerInterval calls; Timer_Elapsed reads these rather than
        /// the public values.
        /// </summary>
        private bool m_IsScanTimerEnabled;
        private TimeSpan m_IsScanTimerInterval;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first tick with the scan timer enabled finds the
        /// interval elapsed and queues a scan.
        /// </summary>
        private DateTime m_LastScanTime;

        private bool m_IsScanEnabled;
        private TimeSpan m_ScanInterval;

        private bool m_IsHiddenIncluded;

        public event EventHandler Tick;
        public event OperationInterruptedEventHandler<ScanInterruptedDetails> ScanInterrupted;
        public event EventHandler ScanSucceed;

        public Registry Registry => this.m_Registry;

        /// <summary>
        /// Enqueues ChangeTimerEnabled with the adapter manager and interval current at the time of
        /// the change, then, when enabling, a scan right away, so the Resumed record is queued
        /// ahead of the first scan.
        /// </summary>
        public bool IsScanEnabled
        {
            get => this.m_IsScanEnabled;
            set
            {
                if (this.m_IsScanEnabled != value)
                {
                    this.m_IsScanEnabled = value;
                    this.m_Cmds.Enqueue(new Action<bool, AdapterServiceManagement, TimeSpan>(this.ChangeTimerEnabled),
                                        value,
                                        this.m_WlanServiceManagement.AdapterServiceManagementCurrent,
                                        this.m_ScanInterval);
                    if (value)
                    {
                        this.TryEnqueueScan();
                    }
                    this.RaisePropertyChangedEvent(nameof(this.IsScanEnabled));
                }
            }
        }

        /// <summary>
        /// Must be positive; the new value reaches m_IsScanTimerInterval and the Registry only when
        /// the queued ChangeTimerInterval runs.
        /// </summary>
        public TimeSpan ScanInterval
        {
            get => this.m_ScanInterval;
            set
            {
                if (value <= TimeSpan.Zero)
                {
                    throw new PropertyAssignmentException(value, nameof(this.ScanInterval));
                }
                if (this.m_ScanInterval != value)
                {
                    this.m_ScanInterval = value;
                    this.m_Cmds.Enqueue(new Action<TimeSpan>(this.ChangeTimerInterval), value);
                    this.RaisePropertyChangedEvent(nameof(this.ScanInterval));
                }
            }
        }

        /// <summary>
        /// Read at the start of each Scan, so a change affects the next scan, not one already
        /// running.
        /// </summary>
        public bool IsHiddenIncluded
        {
            get => this.m_IsHiddenIncluded;
            set => this.m_IsHiddenIncluded = value;
        }

        /// <summary>
        /// All three arguments are required. The Scheduler creates and owns its Registry and starts
        /// the one-second timer at once, though no scan runs until IsScanEnabled is set.
        /// </summary>
        public Scheduler(
            ScanManagement management,
            WlanServiceManagement wlan,
            IDebug debug)
        {
            if (management == null)
            {
                throw new ParameterException(nameof(management), management);
            }
            if (wlan == null)
            {
                throw new ParameterException(nameof(wlan), wlan);
            }
            if (debug == null)
            {
                throw new ParameterException(nameof(debug), debug);
            }

            this.m_IsDisposed = false;
            this.m_ScanManagement = management;
            this.m_Registry = new Registry();
            this.m_WlanServiceManagement = wlan;
            this.m_Debug = debug;
            this.m_SyncRoot = new object();
            this.m_Cmds = new QueueThread("SchedulerThread");
            this.m_Timer = new System.Timers.Timer();

            this.m_Timer.Interval = 1000.0; // Every second.
            this.m_IsScanTimerEnabled = false;
            this.m_IsScanTimerInterval = TimeSpan.FromSeconds(10.0);
            this.m_LastScanTime = DateTime.MinValue.ToUniversalTime();
            this.m_IsScanEnabled = false;
            this.m_ScanInterval = new TimeSpan(0, 0, 10);

            this.m_IsHiddenIncluded = false;

            this.m_ScanManagement.ScanInterrupted += this.ScanManagement_ScanInterrupted;
            this.m_WlanServiceManagement.PropertyChanged += this.WlanServicesManagement_PropertyChanged;
            this.m_Registry.AccessPointsAdded += this.Registry_AccessPointsAdded;
            this.m_Timer.Elapsed += this.Timer_Elapsed;

            this.m_Timer.Start();
        }

        /// <summary>
        /// Stops the command thread before the timer, after detaching from the scan and WLAN
        /// events.
        /// </summary>
        public void Dispose()
        {
            // A second Dispose call does nothing.
            if (!this.m_IsDisposed)
            {
                this.m_ScanManagement.ScanInterrupted -= this.ScanManagement_ScanInterrupted;
                this.m_WlanServiceManagement.PropertyChanged -= this.WlanServicesManagement_PropertyChanged;
                this.m_Cmds.Dispose();
                this.m_Timer.Dispose();

                this.m_IsDisposed = true;
            }
        }

        /// <summary>
        /// The enabled flag only sets m_IsScanTimerEnabled; which record is written depends on the
        /// Registry state: an open session is closed with WritePaused, a closed one is opened with
        /// WriteResumed using the adapter description, or its default when no adapter manager was
        /// captured.
        /// </summary>
        private void ChangeTimerEnabled(
            bool enabled,
            AdapterServiceManagement management,
            TimeSpan interval)
        {
            this.m_IsScanTimerEnabled = enabled;

            lock (this.m_Registry.SyncRoot)
            {
                if (this.m_Registry.IsOpen)
                {
                    this.m_Registry.WritePaused();
                    return;
                }

                var description = management?.AdapterDescription ?? default(AdapterDescription);

                this.m_Registry.WriteResumed(description, interval);
            }
        }

        /// <summary>
        /// Only an open session records adapter changes; while it is closed nothing is written, and
        /// the next Resumed record carries the adapter captured when IsScanEnabled changed.
        /// </summary>
        private void ChangeAdapterGuid(
            AdapterServiceManagement management)
        {
            lock (this.m_Registry.SyncRoot)
            {
                if (this.m_Registry.IsOpen)
                {
                    var description = management?.AdapterDescription ?? default(AdapterDescription);

                    this.m_Registry.WriteAdapterChanged(description);
                }
            }
        }

        /// <summary>
        /// Updates the timer interval even while the session is closed, but only writes a
        /// ScanIntervalChanged entry while it is open.
        /// </summary>
        private void ChangeTimerInterval(
            TimeSpan interval)
        {
            this.m_IsScanTimerInterval = interval;

            lock (this.m_Registry.SyncRoot)
            {
                if (this.m_Registry.IsOpen)
                {
                    this.m_Registry.WriteScanIntervalChanged(interval);
                }
            }
        }

        /// <summary>
        /// Monitor.TryEnter returns at once; if another thread holds m_SyncRoot because a Scan is
        /// running, the request is dropped instead of queueing a second scan behind it.
        /// </summary>
        private void TryEnqueueScan()
        {
            if (Monitor.TryEnter(this.m_SyncRoot))
            {
                try
                {
                    this.m_Cmds.Enqueue(new Action(this.Scan));
                }
                finally
                {
                    Monitor.Exit(this.m_SyncRoot);
                }
            }
        }

        /// <summary>
        /// Holds m_SyncRoot for the whole scan, including the blocking task.Wait(), which is what
        /// makes TryEnqueueScan skip requests meanwhile. A null result is written as a scan error
        /// and turns IsScanEnabled off, which queues a ChangeTimerEnabled call if scanning was on.
        /// </summary>
        private void Scan()
        {
            lock (this.m_SyncRoot)
            {
                // Context "Inspector" must match the string ScanManagement_ScanInterrupted checks,
                // or interruptions of these scans are not forwarded.
                var options = new ScanOptions
                {
                    OperationTimeOut = TimeSpan.FromMinutes(5.0),
                    AttemptCount = 3,
                    Base =
                    {
                        ProbeCount = 1,
                        IsHiddenIncluded = this.m_IsHiddenIncluded
                    },
                    Context = "Inspector"
                };
                var task = this.m_ScanManagement.DoScan(options);

                task.Wait();

                var result = task.Result;

                AdapterConnectionStateDescription connection;

                // A failing or missing connection query leaves connection null, and then the
                // IsConnected flags stay as they were.
                try
                {
                    connection = this.m_WlanServiceManagement.AdapterServiceManagementCurrent?.GetAdapterConnectionStateDescription();
                }
                catch (Exception)
                {
                    connection = null;
                }

                lock (this.m_Registry.SyncRoot)
                {
                    // A result arriving after the session closed is not recorded, though
                    // ScanSucceed is still raised below.
                    if (this.m_Registry.IsOpen)
                    {
                        if (result != null)
                        {
                            this.m_Registry.WriteScanResult(result);
                        }
                        else
                        {
                            this.m_Registry.WriteScanError();
                        }
                    }

                    if (connection != null)
                    {
                        foreach (var description in this.m_Registry.AccessPointDescriptions.Values)
                        {
                            // Example: when connected to BSSID A, description A gets true and
                            // every other one false; when not connected, all become false.
                            description.IsConnected = connection.IsConnected && connection.Bssid == description.Bssid;
                        }
                    }
                }

                if (result != null)
                {
                    this.RaiseScanSucceedEvent();
                }
                else
                {
                    this.IsScanEnabled = false;
                }
            }

            // Set after the lock is released and also after a failed scan, so the next timed scan
            // waits a full interval either way.
            this.m_LastScanTime = DateTime.UtcNow;
        }

        private void OnTick(
            EventArgs args)
        {
            var handler = this.Tick;

            handler?.Invoke(this, args);
        }

        /// <summary>
        /// Returns the decision as left by ScanInterrupted handlers, starting from the one passed
        /// in.
        /// </summary>
        protected UserDecisionType RaiseScanInterruptedEvent(
            UserDecisionType decision,
            ScanInterruptedDetails details)
        {
            var args = new OperationInterruptedEventArgs<ScanInterruptedDetails>(decision, details);

            this.OnScanInterrupted(args);
            return args.UserDecision;
        }

        protected virtual void OnScanInterrupted(OperationInterruptedEventArgs<ScanInterruptedDetails> args)
        {
            if (args == null)
            {
                throw new ParameterException(nameof(args), args);
            }

            this.ScanInterrupted?.Invoke(this, args);
        }

        protected void RaiseScanSucceedEvent()
        {
            this.OnScanSucceed(EventArgs.Empty);
        }

        protected virtual void OnScanSucceed(EventArgs args)
        {
            if (args == null)
            {
                throw new ParameterException(nameof(args), args);
            }

            this.ScanSucceed?.Invoke(this, args);
        }

        private void ScanManagement_ScanInterrupted(
            object sender,
            OperationInterruptedEventArgs<ScanInterruptedDetails> args)
        {
            // Interruptions of scans started elsewhere carry a different Context and are left
            // untouched.
            if (args.Details.Context is string text && text == "Inspector")
            {
                args.UserDecision = this.RaiseScanInterruptedEvent(args.UserDecision, args.Details);
            }
        }

        private void WlanServicesManagement_PropertyChanged(
            object sender,
            NotifyingPropertyChangedEventArgs args)
        {
            // Reacts only when AdapterServiceManagementCurrent changes to a non-null value; the
            // change is queued like the other Registry writes.
            if (sender is WlanServiceManagement wlan &&
                args.PropertyName == nameof(wlan.AdapterServiceManagementCurrent) &&
                wlan.AdapterServiceManagementCurrent != null)
            {
                this.m_Cmds.Enqueue(new Action<AdapterServiceManagement>(this.ChangeAdapterGuid),
                                    wlan.AdapterServiceManagementCurrent);
            }
        }

        /// <summary>
        /// Runs synchronously inside Registry.AddRecord, on the thread doing the write. New
        /// descriptions whose SSID matches a saved profile become checked (one already checked
        /// stays checked), and each takes the next colour from ColorSampler. Exceptions are logged,
        /// not propagated, so they don't break the WriteScanResult call that raised the event.
        /// </summary>
        private void Registry_AccessPointsAdded(
            object sender,
            AccessPointsChangedEventArgs args)
        {
            try
            {
                var profiles = this.m_WlanServiceManagement.AdapterServiceManagementCurrent?.GetProfiles() ??
                               new List<string>(0);

                foreach (var description in args.Items)
                {
                    description.IsChecked |= profiles.Contains(description.Ssid);
                    description.Color = ColorSampler.GetNextColor();
                }
            }
            catch (Exception exception)
            {
                this.m_Debug.Log(ImportanceType.Normal, exception);
            }
        }

        /// <summary>
        /// Queues a scan once m_IsScanTimerInterval has passed since m_LastScanTime, for example
        /// with 10 s and the last scan ending 10.4 s ago; then trims the Registry under its lock
        /// and raises Tick, whether or not a scan was queued.
        /// </summary>
        private void Timer_Elapsed(
            object sender,
            ElapsedEventArgs args)
        {
            if (this.m_IsScanTimerEnabled &&
                this.m_IsScanTimerInterval <= DateTime.UtcNow - this.m_LastScanTime)
            {
                this.TryEnqueueScan();
            }

            lock (this.m_Registry.SyncRoot)
            {
                this.m_Registry.ForgetRecordsIfNeeded();
            }

            this.OnTick(EventArgs.Empty);
        }
    }
}
