/*
 * Keeps an append-only log of inspector records and a dictionary of access point descriptions
 * keyed by BSSID, and exposes both through live read-only views. Writing happens in sessions.
 * WriteResumed opens a session; adapter changes, interval changes, scan results and errors may
 * follow; WritePaused closes it. Each call that comes out of that order throws StateException. The
 * resumed, adapter-change and interval-change records are held back and appended only when the
 * next scan result or error arrives, so a session without scans leaves no records. Every appended
 * record is passed to all descriptions and raises events, and ForgetRecordsIfNeeded trims old
 * records and idle access points.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BaseFramework;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Base.Entities;
using LorlaTo.Core.Scan;

namespace LorlaTo.Core.Data.Inspector
{
	/// <summary>
	/// Class containing a sequence of records and a registry of access point descriptions.
	/// </summary>
	[DebuggerDisplay("{Debugger,nq}")]
	public class Registry : Notifying
	{
		/// <summary>
		/// The same lock is handed out through SyncRoot. Inside this class it guards only changes
		/// to and copies of m_Records, not the dictionary.
		/// </summary>
		private readonly object m_SyncRoot;
		private readonly List<Record> m_Records;
		/// <summary>
		/// Wraps the live list rather than a copy, so it shows later appends and removals.
		/// GetRecordsCopy gives a snapshot instead.
		/// </summary>
		private readonly ReadOnlyCollection<Record> m_RecordsView;
		private readonly Dictionary<Mac, AccessPointDescription> m_AccessPointDescriptions;
		private readonly ReadOnlyDictionary<Mac, AccessPointDescription> m_AccessPointDescriptionsView;
		private bool m_IsOpen;
		/// <summary>
		/// A value of zero turns this kind of forgetting off in ForgetRecordsIfNeeded.
		/// </summary>
		private TimeSpan m_InactiveAccessPointForgetTimeInterval;
	    private TimeSpan m_RecordForgetTimeInterval;
		/// <summary>
		/// At most one record of each deferred kind is pending at a time. A pending resumed record
		/// excludes the other two, because the change methods rewrite it instead of deferring their
		/// own record.
		/// </summary>
		private ResumedRecord m_DeferredResumedRecord;
		private AdapterChangedRecord m_DeferredAdapterChangedRecord;
		private ScanIntervalChangedRecord m_DeferredScanIntervalChangedRecord;

		/// <summary>
		/// Gets synchronization object.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return m_SyncRoot;
			}
		}

		/// <summary>
		/// Gets a readonly collection of records.
		/// </summary>
		public ReadOnlyCollection<Record> Records
		{
			get
			{
				return m_RecordsView;
			}
		}

		/// <summary>
		/// Gets a registry of access points as a readonly dictionary indexed with <see cref="Mac"/>.
		/// </summary>
		public ReadOnlyDictionary<Mac, AccessPointDescription> AccessPointDescriptions
		{
			get
			{
				return m_AccessPointDescriptionsView;
			}
		}

		/// <summary>
		/// Gets value indicating whether the registry is open for writing.
		/// </summary>
		/// <remarks>
		/// To open the registry for writing, call the <see cref="WriteResumed">WriteResumed</see> method.
		/// To reset the flag, call the <see cref="WritePaused">WritePaused</see> method.
		/// </remarks>
		public bool IsOpen {
			get {
				return m_IsOpen;
			}
		}

		/// <summary>
		/// Gets or sets a time interval after which access points are forgoten from this registry when they have been
		/// inactive.
		/// </summary>
		/// <exception cref="PropertyAssignmentException">Cannot assign a value to the property.</exception>
		public TimeSpan InactiveAccessPointForgetTimeInterval {
			get {
				return m_InactiveAccessPointForgetTimeInterval;
			}

			set {
				// Negative intervals are rejected. Zero is allowed and means never forget.
				if (value < TimeSpan.Zero) {
					throw new PropertyAssignmentException(value, nameof(InactiveAccessPointForgetTimeInterval));
				}

				// The property change event is raised only when the value actually changes.
				if (m_InactiveAccessPointForgetTimeInterval != value) {
					m_InactiveAccessPointForgetTimeInterval = value;
					RaisePropertyChangedEvent(nameof(InactiveAccessPointForgetTimeInterval));
				}
			}
		}

		/// <summary>
		/// Gets or sets a time interval after which records and access points are forgoten from this registry.
		/// </summary>
		/// <exception cref="PropertyAssignmentException">Cannot assign a value to the property.</exception>
		public TimeSpan RecordForgetTimeInterval {
			get {
				return m_RecordForgetTimeInterval;
			}

			set {
				if (value < TimeSpan.Zero) {
					throw new PropertyAssignmentException(value, nameof(RecordForgetTimeInterval));
				}

				if (m_RecordForgetTimeInterval != value) {
					m_RecordForgetTimeInterval = value;
					RaisePropertyChangedEvent(nameof(RecordForgetTimeInterval));
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Registry"/> class.
		/// </summary>
		public Registry()
		{
			m_SyncRoot = new object();
			m_Records = new List<Record>(500);
			m_RecordsView = new ReadOnlyCollection<Record>(m_Records);
			m_AccessPointDescriptions = new Dictionary<Mac, AccessPointDescription>(50);
			m_AccessPointDescriptionsView = new ReadOnlyDictionary<Mac, AccessPointDescription>(
				m_AccessPointDescriptions);
			m_IsOpen = false;
			m_InactiveAccessPointForgetTimeInterval = TimeSpan.Zero;
			m_RecordForgetTimeInterval = TimeSpan.Zero;
			m_DeferredResumedRecord = null;
			m_DeferredAdapterChangedRecord = null;
			m_DeferredScanIntervalChangedRecord = null;
		}

		/// <summary>
		/// Gets a copy of the sequence of records.
		/// </summary>
		/// <returns>Returns a list containing a copy of the sequence of records.</returns>
		public List<Record> GetRecordsCopy()
		{
			List<Record> records;

			lock (m_SyncRoot) {
				// Copying under the lock gives the caller a list that later writes cannot alter.
				records = new List<Record>(m_Records);
			}

			return records;
		}

		private void AddRecord(Record record)
		{
			// add the record to the sequence of records.
			lock (m_SyncRoot) {
				// ForgetRecordsIfNeeded stops at the first record younger than its interval, so it
				// relies on appends coming in time order.
				m_Records.Add(record);
			}

			// update access point descriptions.
			List<AccessPointDescription> addedAccessPoints = new List<AccessPointDescription>();
			AccessPointDescription description;

            // Only a scan result with at least one entry can add descriptions. A BSSID that is
            // already known keeps its existing description.
            if (record is ScanResultRecord scanResultRecord && (scanResultRecord.Result.Registry.Count != 0)) {
				foreach (AccessPointScanResult vapResult in scanResultRecord.Result.Registry.Values) {
					if (!m_AccessPointDescriptions.ContainsKey(vapResult.Bssid)) {
						description = new AccessPointDescription(vapResult.Bssid);
						m_AccessPointDescriptions.Add(vapResult.Bssid, description);
						addedAccessPoints.Add(description);
					}
				}
			}

			// Every description, including the ones just created, receives every record of any
			// kind, not only the scan results that name it.
			foreach (AccessPointDescription apDescription in m_AccessPointDescriptions.Values) {
				apDescription.UpdateParameters(record);
			}

			// raise events.
			RaiseRecordInsertedEvent(record);
			if (addedAccessPoints.Count != 0) {
				RaiseAccessPointsAddedEvent(addedAccessPoints);
			}
		}

		/// <summary>
		/// Forgets records and access point descriptions if necessary according to the values
		/// of <see cref="InactiveAccessPointForgetTimeInterval">InactiveAccessPointForgetTimeInterval</see>
		/// and <see cref="RecordForgetTimeInterval">RecordForgetTimeInterval</see> properties.
		/// </summary>
		public void ForgetRecordsIfNeeded()
		{
			List<Record> recordsToRemove = new List<Record>();
			List<AccessPointDescription> accessPointsToRemove = new List<AccessPointDescription>();
			HashSet<AccessPointDescription> accessPointsToRemoveSet = new HashSet<AccessPointDescription>();
			// A single now value is used for both passes, so they agree on record and access point
			// ages.
			DateTime currentTime = DateTime.UtcNow;

			// choose records and access points to forget according to the value of RecordForgetTimeInterval.
			if (m_RecordForgetTimeInterval != TimeSpan.Zero) {
				// Walks from the oldest record and stops at the first one younger than the
				// interval, so only a leading run is chosen. Example: with a 10 minute interval
				// and records aged 15, 12, 8 and 20 minutes, the first two are chosen and the 20
				// minute record stays.
				foreach (Record item in m_Records) {
					if ((currentTime - item.Time) < m_RecordForgetTimeInterval) {
						break;
					}

					recordsToRemove.Add(item);
				}

				if (recordsToRemove.Count != 0) {
					// This is the time of the newest chosen record. An access point last seen at
					// or before it is dropped entirely. The others only have their RSSI diagram
					// trimmed through that time, so no diagram keeps data older than the remaining
					// records.
					DateTime borderTime = recordsToRemove[recordsToRemove.Count - 1].Time;

					foreach (AccessPointDescription description in m_AccessPointDescriptions.Values) {
						if (description.LastPresenceTime <= borderTime) {
							// The set stops the second pass from listing a description that this
							// pass already chose.
							if (accessPointsToRemoveSet.Add(description)) {
								accessPointsToRemove.Add(description);
							}
						} else {
							description.RssiTimeDiagram.RemoveThrough(borderTime);
						}
					}
				}
			}

			// choose access points to forget accroding to the value of InactiveAccessPointForgetTimeInterval.
			if (m_InactiveAccessPointForgetTimeInterval != TimeSpan.Zero) {
				foreach (AccessPointDescription description in m_AccessPointDescriptions.Values) {
					// The access point is chosen when the time since it was last seen reaches the
					// interval. Example: a 5 minute interval and a last presence 7 minutes ago
					// select it.
					if ((m_InactiveAccessPointForgetTimeInterval <= (currentTime - description.LastPresenceTime))
						&& accessPointsToRemoveSet.Add(description))
					{
						accessPointsToRemove.Add(description);
					}
				}
			}

			// remove chosen access point descriptions.
			if (accessPointsToRemove.Count != 0) {
				// Descriptions are removed before any record, and AccessPointsRemoved fires once
				// with the whole batch, before any RecordRemoved.
				foreach (AccessPointDescription description in accessPointsToRemove) {
					m_AccessPointDescriptions.Remove(description.Bssid);
				}

				RaiseAccessPointsRemovedEvent(accessPointsToRemove);
			}

			// remove chosen records.
			if (recordsToRemove.Count != 0) {
				lock (m_SyncRoot) {
					// RemoveRange from index 0 matches the chosen records because they are exactly
					// the leading run of the list.
					m_Records.RemoveRange(0, recordsToRemove.Count);
				}

				// raise events.
				foreach (Record record in recordsToRemove) {
					// One RecordRemoved event fires per record, oldest first, after the list has
					// already been shortened.
					RaiseRecordRemovedEvent(record);
				}
			}
		}

		/// <summary>
		/// Performs bookkeeping for a media update request. Call this method to indicate that a new series of scan
		/// records are going to be added.
		/// </summary>
		/// <param name="description">Description for a network adapter.</param>
		/// <param name="interval">Scan interval.</param>
		/// <exception cref="ParameterException"><paramref name="interval"/> has an invalid value.</exception>
		/// <exception cref="StateException">The registry is open for writing. To reset the open flag, call the
		/// <see cref="WritePaused">WritePaused method</see>.</exception>
		public void WriteResumed(AdapterDescription description, TimeSpan interval)
		{
			// The interval must be strictly positive. The description is passed on without a
			// check.
			if (interval <= TimeSpan.Zero) {
				throw new ParameterException(nameof(interval), interval);
			}

			// A session that is already open must be closed with WritePaused before it can be
			// opened again.
			if (m_IsOpen) {
				throw new StateException();
			}

			// The resumed record is only deferred here; it is appended by the first
			// WriteScanResult or WriteScanError.
			m_DeferredResumedRecord = new ResumedRecord(DateTime.UtcNow, description, interval);
			m_IsOpen = true;
		}

		/// <summary>
		/// Performs bookkeeping for a adapter update request. Call this method to indicate that the adapter the scan
		/// is deviced by ahs been changed.
		/// </summary>
		/// <param name="description">Description for a network adapter.</param>
		/// <exception cref="StateException">The registry is not open for writing. To set the open flag, call the
		/// <see cref="WriteResumed">WriteResumed method</see>.</exception>
		public void WriteAdapterChanged(AdapterDescription description)
		{
			if (!m_IsOpen) {
				throw new StateException();
			}

			// if a Resumed record is deferred, a new one with new paramaters will be created and deferred. else, the
			// AdapterChangedRecord will be created instead.
			if (m_DeferredResumedRecord != null) {
				// Keeps the pending scan interval and takes a new timestamp, so the eventual start
				// record shows the latest settings.
				m_DeferredResumedRecord = new ResumedRecord(DateTime.UtcNow, description,
					m_DeferredResumedRecord.ScanInterval);
			} else {
				// Overwrites any adapter change still pending, so several changes between two
				// scans leave only the last one.
				m_DeferredAdapterChangedRecord = new AdapterChangedRecord(DateTime.UtcNow, description);
			}
		}

		/// <summary>
		/// Performs bookkeeping for a scan interval update request. Call this method to indicate that the scan interval
		/// has been changed.
		/// </summary>
		/// <param name="interval">New scan interval setting.</param>
		/// <exception cref="ParameterException"><paramref name="interval"/> has an invalid value.</exception>
		/// <exception cref="StateException">The registry is not open for writing. To set the open flag, call the
		/// <see cref="WriteResumed">WriteResumed method</see>.</exception>
		public void WriteScanIntervalChanged(TimeSpan interval)
		{
			if (interval <= TimeSpan.Zero) {
				throw new ParameterException(nameof(interval), interval);
			}

			if (!m_IsOpen) {
				throw new StateException();
			}

			// if a Resumed record is deferred, a new one with new paramaters will be created and deferred. else, the
			// ScanIntervalChangedRecord will be created instead.
			if (m_DeferredResumedRecord != null) {
				m_DeferredResumedRecord = new ResumedRecord(DateTime.UtcNow,
					m_DeferredResumedRecord.AdapterDescription, interval);
			} else {
				// Overwrites any interval change still pending, so only the latest interval before
				// the next scan is recorded.
				m_DeferredScanIntervalChangedRecord = new ScanIntervalChangedRecord(DateTime.UtcNow, interval);
			}
		}

		/// <summary>
		/// Performs bookkeeping for a media update request. Call this method to indicate that no series of scan records
		/// are going to to be added.
		/// </summary>
		/// <exception cref="StateException">The registry is not open for writing. To set the open flag, call the
		/// <see cref="WriteResumed">WriteResumed method</see>.</exception>
		public void WritePaused()
		{
			if (!m_IsOpen) {
				throw new StateException();
			}

			// if a Resumed record is deferred, disgard it. else, create a PausedRecord.
			if (m_DeferredResumedRecord == null) {
				PausedRecord record = new PausedRecord(DateTime.UtcNow);
				AddRecord(record);
			}

			// reset deferred records.
			m_DeferredResumedRecord = null;
			// Adapter and interval changes still pending are discarded together with the session.
			m_DeferredAdapterChangedRecord = null;
			m_DeferredScanIntervalChangedRecord = null;
			m_IsOpen = false;
		}

		/// <summary>
		/// Performs bookkeeping for a scan result update request. Call this method to indicate that a new scan result
		/// record is going to to be added.
		/// </summary>
		/// <param name="result">Result of a scan.</param>
		/// <exception cref="ParameterException"><paramref name="result"/> is <b>null</b>.</exception>
		/// <exception cref="StateException">The registry is not open for writing. To set the open flag, call the
		/// <see cref="WriteResumed">WriteResumed method</see>.</exception>
		public void WriteScanResult(ScanResult result)
		{
			// The null check comes before the state check, so a null result throws
			// ParameterException even when the registry is closed.
			if (result == null) {
				throw new ParameterException(nameof(result), result);
			}

			if (!m_IsOpen) {
				throw new StateException();
			}

			// add deferred records if any.
			if (m_DeferredResumedRecord != null) {
				// Pending records are flushed in a fixed order (resumed, adapter change, interval
				// change), each before the scan record that triggered the flush. Each is cleared
				// right after it is appended, so it cannot be appended twice.
				AddRecord(m_DeferredResumedRecord);
				m_DeferredResumedRecord = null;
			}

			if (m_DeferredAdapterChangedRecord != null) {
				AddRecord(m_DeferredAdapterChangedRecord);
				m_DeferredAdapterChangedRecord = null;
			}

			if (m_DeferredScanIntervalChangedRecord != null) {
				AddRecord(m_DeferredScanIntervalChangedRecord);
				m_DeferredScanIntervalChangedRecord = null;
			}

			// The timestamp of the scan record is taken after the flush, so it is later than every
			// deferred record appended before it.
			ScanResultRecord record = new ScanResultRecord(DateTime.UtcNow, result);
			AddRecord(record);
		}

		/// <summary>
		/// Performs bookkeeping for a scan error update request. Call this method to indicate that a new scan error
		/// record is going to to be added.
		/// </summary>
		/// <exception cref="StateException">The registry is not open for writing. To set the open flag, call the
		/// <see cref="WriteResumed">WriteResumed method</see>.</exception>
		public void WriteScanError()
		{
			if (!m_IsOpen) {
				throw new StateException();
			}

			// add deferred records if any.
			if (m_DeferredResumedRecord != null) {
				// Same flush as in WriteScanResult, so an error can also be the first record of a
				// session.
				AddRecord(m_DeferredResumedRecord);
				m_DeferredResumedRecord = null;
			}

			if (m_DeferredAdapterChangedRecord != null) {
				AddRecord(m_DeferredAdapterChangedRecord);
				m_DeferredAdapterChangedRecord = null;
			}

			if (m_DeferredScanIntervalChangedRecord != null) {
				AddRecord(m_DeferredScanIntervalChangedRecord);
				m_DeferredScanIntervalChangedRecord = null;
			}

			ScanErrorRecord record = new ScanErrorRecord(DateTime.UtcNow);
			AddRecord(record);
		}

		/// <summary>
		/// Raises the <see cref="RecordInserted">RecordInserted</see> event.
		/// </summary>
		/// <param name="record">Record item being inserted.</param>
		protected void RaiseRecordInsertedEvent(Record record)
		{
			RecordEventArgs args = new RecordEventArgs(record);
			OnRecordInserted(args);
		}

		/// <summary>
		/// Raises the <see cref="RecordRemoved">RecordRemoved</see> event.
		/// </summary>
		/// <param name="record">Record item being removed.</param>
		protected void RaiseRecordRemovedEvent(Record record)
		{
			RecordEventArgs args = new RecordEventArgs(record);
			OnRecordRemoved(args);
		}

		/// <summary>
		/// Raises the <see cref="AccessPointsAdded">AccessPointsAdded</see> event.
		/// </summary>
		/// <param name="items">Collection of access point descriptions.</param>
		protected void RaiseAccessPointsAddedEvent(IEnumerable<AccessPointDescription> items)
		{
			AccessPointsChangedEventArgs args = new AccessPointsChangedEventArgs(items);
			OnAccessPointsAdded(args);
		}

		/// <summary>
		/// Raises the <see cref="AccessPointsRemoved">AccessPointsRemoved</see> event.
		/// </summary>
		/// <param name="items">Collection of access point descriptions.</param>
		protected void RaiseAccessPointsRemovedEvent(IEnumerable<AccessPointDescription> items)
		{
			AccessPointsChangedEventArgs args = new AccessPointsChangedEventArgs(items);
			OnAccessPointsRemoved(args);
		}

		/// <summary>
		/// Called when a record insertion occurrs.
		/// </summary>
		/// <param name="args">Event information.</param>
		/// <exception cref="ParameterException"><paramref name="args"/> is <b>null</b>.</exception>
		protected virtual void OnRecordInserted(RecordEventArgs args)
		{
			if (args == null) {
				throw new ParameterException(nameof(args), args);
			}

			// With no subscribers, the null-conditional call does nothing. An override that skips
			// the base call suppresses the event.
			RecordInserted?.Invoke(this, args);
		}

		/// <summary>
		/// Called when a record removal occurrs.
		/// </summary>
		/// <param name="args">Event information.</param>
		/// <exception cref="ParameterException"><paramref name="args"/> is <b>null</b>.</exception>
		protected virtual void OnRecordRemoved(RecordEventArgs args)
		{
			if (args == null) {
				throw new ParameterException(nameof(args), args);
			}

			RecordRemoved?.Invoke(this, args);
		}

		/// <summary>
		/// Called when an access point addition occurrs.
		/// </summary>
		/// <param name="args">Event information.</param>
		/// <exception cref="ParameterException"><paramref name="args"/> is <b>null</b>.</exception>
		protected virtual void OnAccessPointsAdded(AccessPointsChangedEventArgs args)
		{
			if (args == null) {
				throw new ParameterException(nameof(args), args);
			}

			AccessPointsAdded?.Invoke(this, args);
		}

		/// <summary>
		/// Called when an access point removal occurrs.
		/// </summary>
		/// <param name="args">Event information.</param>
		/// <exception cref="ParameterException"><paramref name="args"/> is <b>null</b>.</exception>
		protected virtual void OnAccessPointsRemoved(AccessPointsChangedEventArgs args)
		{
			if (args == null) {
				throw new ParameterException(nameof(args), args);
			}

			AccessPointsRemoved?.Invoke(this, args);
		}

		/// <summary>
		/// Occurrs when a record is being inserted into the registry.
		/// </summary>
		public event RecordEventHandler RecordInserted;

		/// <summary>
		/// Occurrs when a record is being removed from the registry.
		/// </summary>
		public event RecordEventHandler RecordRemoved;

		/// <summary>
		/// Occurrs when a collection of access point descriptions is being added to the registry.
		/// </summary>
		public event AccessPointsChangedEventHandler AccessPointsAdded;

		/// <summary>
		/// Occurrs when a collection of access point descriptions is being removed from the registry.
		/// </summary>
		public event AccessPointsChangedEventHandler AccessPointsRemoved;
	}
}
