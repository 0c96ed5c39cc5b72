/*
 * Keeps the log of scanner records and one AccessPointDescription per BSSID seen, and raises
 * events as either changes. It works as an open/closed session: WriteResumed opens it, WritePaused
 * closes it, and the other Write methods throw StateException while it is closed. A Resumed
 * record, and any adapter or interval change, is held back as a deferred record and only added, in
 * a fixed order, just before the next scan result or scan error, so a session with no scan leaves
 * no trace. ForgetRecordsIfNeeded trims old records and stale access points. The class takes no
 * lock itself; callers such as Scheduler lock SyncRoot around each call.
 */
namespace LorlaTo.Core.Data.Inspector
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using BaseFramework.Core.Exceptions;
    using BaseFramework.Core.Modeling;
    using Scan;

    public class Registry : Notifying
    {
        /// <summary>
        /// Exposed only for callers to lock on; none of the methods below take it.
        /// </summary>
        private readonly object m_SyncRoot;
        /// <summary>
        /// Records in insertion order; ForgetRecordsIfNeeded relies on the oldest being at the
        /// front.
        /// </summary>
        private readonly List<Record> m_Records;

        /// <summary>
        /// One description per BSSID, created the first time a scan result lists that BSSID and
        /// dropped by ForgetRecordsIfNeeded.
        /// </summary>
        private readonly Dictionary<Mac, AccessPointDescription> m_AccessPointDescriptions;

        private bool m_IsOpen;
        private TimeSpan m_InactiveAccessPointForgetTimeInterval;
        private TimeSpan m_RecordForgetTimeInterval;

        /// <summary>
        /// Pending records not yet in m_Records, at most one of each kind; WriteScanResult or
        /// WriteScanError flushes them and WritePaused discards them.
        /// </summary>
        private ResumedRecord m_DeferredResumedRecord;
        private AdapterChangedRecord m_DeferredAdapterChangedRecord;
        private ScanIntervalChangedRecord m_DeferredScanIntervalChangedRecord;

        public event RecordEventHandler RecordInserted;
        public event RecordEventHandler RecordRemoved;
        public event AccessPointsChangedEventHandler AccessPointsAdded;
        public event AccessPointsChangedEventHandler AccessPointsRemoved;

        public object SyncRoot => this.m_SyncRoot;

        /// <summary>
        /// ReadOnlyCollection wraps the live list rather than copying it, so enumerate it while
        /// holding SyncRoot.
        /// </summary>
        public ReadOnlyCollection<Record> Records => new ReadOnlyCollection<Record>(this.m_Records);

        /// <summary>
        /// The dictionary is wrapped, not copied, so later additions and removals show through.
        /// </summary>
        public ReadOnlyDictionary<Mac, AccessPointDescription> AccessPointDescriptions => new ReadOnlyDictionary<Mac, AccessPointDescription>(this.m_AccessPointDescriptions);

        public bool IsOpen => this.m_IsOpen;

        /// <summary>
        /// Zero turns off forgetting of inactive access points; negative values throw, and
        /// PropertyChanged is raised only on an actual change.
        /// </summary>
        public TimeSpan InactiveAccessPointForgetTimeInterval
        {
            get => this.m_InactiveAccessPointForgetTimeInterval;
            set
            {
                if (value < TimeSpan.Zero)
                {
                    throw new PropertyAssignmentException(value, nameof(this.InactiveAccessPointForgetTimeInterval));
                }
                if (this.m_InactiveAccessPointForgetTimeInterval != value)
                {
                    this.m_InactiveAccessPointForgetTimeInterval = value;
                    this.RaisePropertyChangedEvent(nameof(this.InactiveAccessPointForgetTimeInterval));
                }
            }
        }

        /// <summary>
        /// Zero keeps records forever; any positive value is the age after which
        /// ForgetRecordsIfNeeded drops them.
        /// </summary>
        public TimeSpan RecordForgetTimeInterval
        {
            get => this.m_RecordForgetTimeInterval;
            set
            {
                if (value < TimeSpan.Zero)
                {
                    throw new PropertyAssignmentException(value, nameof(this.RecordForgetTimeInterval));
                }
                if (this.m_RecordForgetTimeInterval != value)
                {
                    this.m_RecordForgetTimeInterval = value;
                    this.RaisePropertyChangedEvent(nameof(this.RecordForgetTimeInterval));
                }
            }
        }

        public Registry()
        {
            this.m_SyncRoot = new object();
            this.m_Records = new List<Record>(500);
            this.m_AccessPointDescriptions = new Dictionary<Mac, AccessPointDescription>(50);
            this.m_IsOpen = false;
            this.m_InactiveAccessPointForgetTimeInterval = TimeSpan.Zero;
            this.m_RecordForgetTimeInterval = TimeSpan.Zero;
            this.m_DeferredResumedRecord = null;
            this.m_DeferredAdapterChangedRecord = null;
            this.m_DeferredScanIntervalChangedRecord = null;
        }

        /// <summary>
        /// Appends the record, registers any BSSID in a scan result not seen before, then lets
        /// every description, new or old, update itself from the record. RecordInserted fires
        /// before AccessPointsAdded, and both run synchronously on the caller's thread.
        /// </summary>
        private void AddRecord(
            Record record)
        {
            this.m_Records.Add(record);

            var addedItems = new List<AccessPointDescription>();

            // Non-scan records and empty scan results add no descriptions but are still passed to
            // UpdateParameters below.
            if ((record as ScanResultRecord) is ScanResultRecord result && result.Result.Registry.Count > 0)
            {
                foreach (var snapshot in result.Result.Registry.Values)
                {
                    if (!this.m_AccessPointDescriptions.ContainsKey(snapshot.Bssid))
                    {
                        var description = new AccessPointDescription(snapshot.Bssid);
                        this.m_AccessPointDescriptions.Add(snapshot.Bssid, description);
                        addedItems.Add(description);
                    }
                }
            }
            // Includes the descriptions just added, so a new access point takes its parameters
            // from the same record that created it.
            foreach (var description in this.m_AccessPointDescriptions.Values)
            {
                description.UpdateParameters(record);
            }

            this.RaiseRecordInsertedEvent(record);
            if (addedItems.Count > 0)
            {
                this.RaiseAccessPointsAddedEvent(addedItems);
            }
        }

        /// <summary>
        /// Drops records older than RecordForgetTimeInterval and access points unseen for
        /// InactiveAccessPointForgetTimeInterval, both measured against one DateTime.UtcNow.
        /// Example: with a 10-minute record interval and records at now-15, now-12 and now-5
        /// minutes, the first two are dropped and the loop stops at now-5. Removals are collected
        /// first and applied after the loops, because the collections can't change while they are
        /// enumerated.
        /// </summary>
        public void ForgetRecordsIfNeeded()
        {
            var removedRecords = new List<Record>();
            var removedAccessPoints = new List<AccessPointDescription>();

            var now = DateTime.UtcNow;

            if (this.m_RecordForgetTimeInterval != TimeSpan.Zero)
            {
                foreach (var record in this.m_Records)
                {
                    // The first record that is still young enough ends the loop, so only a leading
                    // run of old records is ever forgotten.
                    if (now - record.Time < this.m_RecordForgetTimeInterval)
                    {
                        break;
                    }
                    foreach (var description in this.m_AccessPointDescriptions.Values)
                    {
                        // An access point last seen in this record has no later presence, so it is
                        // removed whole; any other loses only its RSSI point at this record's
                        // time.
                        if (record.Time == description.LastPresenceTime)
                        {
                            if (!removedAccessPoints.Contains(description))
                            {
                                removedAccessPoints.Add(description);
                            }
                        }
                        else
                        {
                            description.RssiTimeDiagram.RemoveAt(record.Time);
                        }
                    }
                    removedRecords.Add(record);
                }
            }

            if (this.m_InactiveAccessPointForgetTimeInterval != TimeSpan.Zero)
            {
                foreach (var description in this.m_AccessPointDescriptions.Values)
                {
                    // Example: with a 5-minute interval, an access point last present 6 minutes
                    // ago qualifies, since 5 <= 6; one seen 4 minutes ago stays.
                    if (this.m_InactiveAccessPointForgetTimeInterval <= now - description.LastPresenceTime)
                    {
                        if (!removedAccessPoints.Contains(description))
                        {
                            removedAccessPoints.Add(description);
                        }
                    }
                }
            }

            // AccessPointsRemoved fires once with the whole list, before any RecordRemoved event.
            if (removedAccessPoints.Count > 0)
            {
                foreach (var description in removedAccessPoints)
                {
                    this.m_AccessPointDescriptions.Remove(description.Bssid);
                }
                this.RaiseAccessPointsRemovedEvent(removedAccessPoints);
            }

            if (removedRecords.Count > 0)
            {
                // Each removal raises its own RecordRemoved event, oldest first.
                foreach (var record in removedRecords)
                {
                    this.m_Records.Remove(record);
                    this.RaiseRecordRemovedEvent(record);
                }
            }
        }

        /// <summary>
        /// Opens a session. The Resumed record is only held, not added, so if the next call is
        /// WritePaused the session leaves no record at all. Throws StateException if the session is
        /// already open and ParameterException for a non-positive interval.
        /// </summary>
        public void WriteResumed(
            AdapterDescription description,
            TimeSpan interval)
        {
            if (interval <= TimeSpan.Zero)
            {
                throw new ParameterException(nameof(interval), interval);
            }
            if (this.m_IsOpen)
            {
                throw new StateException();
            }

            this.m_DeferredResumedRecord = new ResumedRecord(DateTime.UtcNow, description, interval);
            this.m_IsOpen = true;
        }

        /// <summary>
        /// While the Resumed record is still pending, the change is folded into it with a fresh
        /// time instead of adding a separate record; otherwise only the latest adapter change is
        /// kept until the next scan.
        /// </summary>
        public void WriteAdapterChanged(
            AdapterDescription description)
        {
            if (!this.m_IsOpen)
            {
                throw new StateException();
            }

            if (this.m_DeferredResumedRecord != null)
            {
                this.m_DeferredResumedRecord = new ResumedRecord(
                    DateTime.UtcNow,
                    description,
                    this.m_DeferredResumedRecord.ScanInterval);
                return;
            }
            this.m_DeferredAdapterChangedRecord = new AdapterChangedRecord(DateTime.UtcNow, description);
        }

        public void WriteScanIntervalChanged(
            TimeSpan interval)
        {
            if (interval <= TimeSpan.Zero)
            {
                throw new ParameterException(nameof(interval), interval);
            }
            if (!this.m_IsOpen)
            {
                throw new StateException();
            }

            // Same folding as WriteAdapterChanged: the pending Resumed record is rebuilt with the
            // new interval and keeps its adapter description.
            if (this.m_DeferredResumedRecord != null)
            {
                this.m_DeferredResumedRecord = new ResumedRecord(
                    DateTime.UtcNow,
                    this.m_DeferredResumedRecord.AdapterDescription,
                    interval);
                return;
            }
            this.m_DeferredScanIntervalChangedRecord = new ScanIntervalChangedRecord(DateTime.UtcNow, interval);
        }

        /// <summary>
        /// Closes the session. A Paused record is added only when a scan has already flushed the
        /// Resumed record; any deferred changes still pending are discarded either way.
        /// </summary>
        public void WritePaused()
        {
            if (!this.m_IsOpen)
            {
                throw new StateException();
            }

            if (this.m_DeferredResumedRecord == null)
            {
                var record = new PausedRecord(DateTime.UtcNow);
                this.AddRecord(record);
            }

            this.m_DeferredResumedRecord = null;
            this.m_DeferredAdapterChangedRecord = null;
            this.m_DeferredScanIntervalChangedRecord = null;

            this.m_IsOpen = false;
        }

        /// <summary>
        /// Flushes pending records in the fixed order Resumed, AdapterChanged, ScanIntervalChanged
        /// before adding the new ScanResultRecord. Example: WriteResumed, WriteScanIntervalChanged,
        /// WriteScanResult yields just two records, a Resumed record carrying the new interval and
        /// the scan result.
        /// </summary>
        public void WriteScanResult(
            ScanResult result)
        {
            if (result == null)
            {
                throw new ParameterException(nameof(result), result);
            }
            if (!this.m_IsOpen)
            {
                throw new StateException();
            }

            if (this.m_DeferredResumedRecord != null)
            {
                this.AddRecord(this.m_DeferredResumedRecord);
                this.m_DeferredResumedRecord = null;
            }

            if (this.m_DeferredAdapterChangedRecord != null)
            {
                this.AddRecord(this.m_DeferredAdapterChangedRecord);
                this.m_DeferredAdapterChangedRecord = null;
            }

            if (this.m_DeferredScanIntervalChangedRecord != null)
            {
                this.AddRecord(this.m_DeferredScanIntervalChangedRecord);
                this.m_DeferredScanIntervalChangedRecord = null;
            }

            var record = new ScanResultRecord(DateTime.UtcNow, result);
            this.AddRecord(record);
        }

        /// <summary>
        /// Same flushing as WriteScanResult, ending with a ScanErrorRecord instead.
        /// </summary>
        public void WriteScanError()
        {
            if (!this.m_IsOpen)
            {
                throw new StateException();
            }

            if (this.m_DeferredResumedRecord != null)
            {
                this.AddRecord(this.m_DeferredResumedRecord);
                this.m_DeferredResumedRecord = null;
            }

            if (this.m_DeferredAdapterChangedRecord != null)
            {
                this.AddRecord(this.m_DeferredAdapterChangedRecord);
                this.m_DeferredAdapterChangedRecord = null;
            }

            if (this.m_DeferredScanIntervalChangedRecord != null)
            {
                this.AddRecord(this.m_DeferredScanIntervalChangedRecord);
                this.m_DeferredScanIntervalChangedRecord = null;
            }

            var record = new ScanErrorRecord(DateTime.UtcNow);
            this.AddRecord(record);
        }

        /// <summary>
        /// The Raise methods build the event arguments and call the virtual On methods, which
        /// subclasses can override; each On method throws for null arguments and invokes its event
        /// only if it has subscribers.
        /// </summary>
        protected void RaiseRecordInsertedEvent(Record record)
        {
            var args = new RecordEventArgs(record);
            this.OnRecordInserted(args);
        }

        protected virtual void OnRecordInserted(RecordEventArgs args)
        {
            if (args == null)
            {
                throw new ParameterException(nameof(args), args);
            }
            this.RecordInserted?.Invoke(this, args);
        }

        protected void RaiseRecordRemovedEvent(Record record)
        {
            var args = new RecordEventArgs(record);
            this.OnRecordRemoved(args);
        }

        protected virtual void OnRecordRemoved(RecordEventArgs args)
        {
            if (args == null)
            {
                throw new ParameterException(nameof(args), args);
            }
            this.RecordRemoved?.Invoke(this, args);
        }

        protected void RaiseAccessPointsAddedEvent(IEnumerable<AccessPointDescription> items)
        {
            var args = new AccessPointsChangedEventArgs(items);
            this.OnAccessPointsAdded(args);
        }

        protected virtual void OnAccessPointsAdded(AccessPointsChangedEventArgs args)
        {
            if (args == null)
            {
                throw new ParameterException(nameof(args), args);
            }
            this.AccessPointsAdded?.Invoke(this, args);
        }

        protected void RaiseAccessPointsRemovedEvent(IEnumerable<AccessPointDescription> items)
        {
            var args = new AccessPointsChangedEventArgs(items);
            this.OnAccessPointsRemoved(args);
        }

        protected virtual void OnAccessPointsRemoved(AccessPointsChangedEventArgs args)
        {
            if (args == null)
            {
                throw new ParameterException(nameof(args), args);
            }
            this.AccessPointsRemoved?.Invoke(this, args);
        }
    }
}
