/*
 * Builds a time series of points for one BSSID, one record at a time. Scan results that contain
 * the BSSID add a value point. Results without it, scan errors and pauses drop the curve to the
 * subclass's floor value. Subclasses decide how a snapshot maps to a value and what the floor is.
 * A single lock guards every list access. GetLastPoints uses binary search, so records must arrive
 * in non-decreasing time order.
 */
using System;
using System.Collections.Generic;

using BaseFramework.Core.Exceptions;

using LorlaTo.Core.Data.Scan;
namespace LorlaTo.Core.Data.Inspector {
	public abstract class TimeDiagram {
		public int Count {
			get { return m_Points.Count; }
		}
		public TimePoint this[int index] {
			get {
				if (index < 0 || m_Points.Count <= index) {
					throw new ParameterException("index", index);
				}
				return m_Points[index];
			}
		}
		protected TimeDiagram(Mac bssid) {
			m_Bssid = bssid;
			m_SyncRoot = new object();
			m_Points = new List<TimePoint>(500);
			// Starts deferred, so the first value point gets a floor point at the same time and
			// the curve rises from the floor.
			m_IsDeferred = true;
		}
		public void UpdateDiagram(Record record) {
			if (record == null) {
				throw new ParameterException("record", record);
			}

			DateTime time = record.Time;
			double value;
			double minValue = GetMinValue();

			lock (m_SyncRoot) {
				switch (record) {
					case ScanResultRecord scanRecord when scanRecord.Result.Registry.TryGetValue(m_Bssid, out AccessPointScanResult snapshot): {
							value = GetValue(snapshot);

							// If the value equals the floor, no extra point is added.
							if (m_IsDeferred) {
								m_IsDeferred = false;

								// Add BottomValue point with DateTime of the corrent Record
								if (value != minValue) {
									m_Points.Add(new TimePoint(time, minValue));
								}
							}

							// Add Value point
							m_Points.Add(new TimePoint(time, value));
							break;
						}
					case ScanResultRecord _:
					case ScanErrorRecord _:
					case PausedRecord _: {
							// Dropping to the floor takes two points: one at the previous point's
							// time, which gives a vertical drop, and one at this record's time,
							// which continues flat along the floor.
							if (m_Points.Count != 0) {
								TimePoint last = m_Points[m_Points.Count - 1];
								if (last.Value != minValue) {
									// Add BottomValue point with DateTime of the last point
									m_Points.Add(new TimePoint(last.Time, minValue));
								}
							}
							// Add BottomValue point with DateTime of the corrent Record
							m_Points.Add(new TimePoint(time, minValue));

							// A pause leaves the flag unchanged; the ResumedRecord that follows
							// sets it.
							if (!(record is PausedRecord)) {
								m_IsDeferred = true;
							}
							break;
						}
					case ResumedRecord _:
						m_IsDeferred = true;
						break;
				}
			}
		}
		public List<TimePoint> GetLastPoints(TimeSpan interval) {
			if (interval <= TimeSpan.Zero) {
				throw new ParameterException("interval", interval);
			}

			List<TimePoint> result;
			lock (m_SyncRoot) {
				if (m_Points.Count != 0) {
					DateTime lastTime = m_Points[m_Points.Count - 1].Time;

					// Left border must include border entity
					TimePoint key = new TimePoint(lastTime - interval, 0);
					// Worked example: with times 0, 10, 20, 30 and an interval of 15, the key 15
					// is not found and returns ~2. That gives index 1 (time 10), so the segment
					// crossing into the window is kept.
					int index = m_Points.BinarySearch(key);
					if (index < 0) {
						index = ~index - 1;
						index = Math.Max(0, index);
					}
					else {
						// Don't forget to include nearby entities
						while (0 < index && m_Points[index - 1].Time == key.Time) {
							index--;
						}
					}

					// Right border must not include border entity
					key = new TimePoint(lastTime, 0);
					int count = m_Points.BinarySearch(key);
					if (count < 0) {
						count = Math.Min(~count + 1, m_Points.Count);
					}
					else {
						count++;
						// Don't forget to include nearby entities
						while (count < m_Points.Count && m_Points[count].Time == key.Time) {
							count++;
						}
					}
					count -= index;

					result = m_Points.GetRange(index, count);
				}
				else {
					result = new List<TimePoint>();
				}
			}
			return result;
		}
		public int RemoveAt(DateTime time) {
			int count;
			lock (m_SyncRoot) {
				// Removes every point whose time matches exactly and returns how many were
				// removed.
				count = m_Points.RemoveAll(o => o.Time == time);
			}

			return count;
		}

		/// <summary>
		/// Maps a snapshot of this BSSID to the plotted value.
		/// </summary>
		protected abstract double GetValue(AccessPointScanResult snapshot);
		/// <summary>
		/// The floor value used for gaps, errors and pauses.
		/// </summary>
		protected abstract double GetMinValue();

		#region Private
		readonly Mac m_Bssid;
		readonly object m_SyncRoot;
		readonly List<TimePoint> m_Points;
		bool m_IsDeferred;
		#endregion Private
	}
}
