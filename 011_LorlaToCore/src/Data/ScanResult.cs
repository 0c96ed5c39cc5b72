/*
 * Holds the access point snapshots from one scan, keyed by BSSID, with a shared empty Default
 * instance. Callers only see a read-only view. A static helper recomputes each snapshot's
 * interference from the other snapshots it overlaps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Data
{
	public sealed class ScanResult
	{
		public static readonly ScanResult Default = new ScanResult();

		/// <summary>
		/// Read-only wrapper over a dictionary that only the constructors can reach, so the
		/// contents are fixed once construction ends.
		/// </summary>
		private readonly ReadOnlyDictionary<Mac, AccessPointSnapshot> m_Snapshots;

		public IReadOnlyDictionary<Mac, AccessPointSnapshot> Snapshots => m_Snapshots;

		public bool IsEmpty => m_Snapshots.Count == 0;

		private ScanResult()
		{
			var item = new Dictionary<Mac, AccessPointSnapshot>(0);
			m_Snapshots = new ReadOnlyDictionary<Mac, AccessPointSnapshot>(item);
		}

		public ScanResult(AccessPointSnapshot snapshot)
		{
			if (snapshot == null)
			{
				throw new ParameterException("snapshot", snapshot);
			}
			var value = new Dictionary<Mac, AccessPointSnapshot>(1);
			// The wrapper is a view of the live dictionary, so an entry added after wrapping still
			// shows up through it.
			m_Snapshots = new ReadOnlyDictionary<Mac, AccessPointSnapshot>(value);
			value.Add(snapshot.Bssid, snapshot);
		}

		public ScanResult(IReadOnlyCollection<AccessPointSnapshot> snapshots)
		{
			if (snapshots == null)
			{
				throw new ParameterException("snapshots", snapshots);
			}
			var value = new Dictionary<Mac, AccessPointSnapshot>(snapshots.Count);
			m_Snapshots = new ReadOnlyDictionary<Mac, AccessPointSnapshot>(value);
			foreach (var snapshot in snapshots)
			{
				if (snapshot == null)
				{
					throw new ParameterException("snapshots", snapshots);
				}
				// When BSSIDs repeat, the first snapshot is kept and later ones are dropped. A
				// null element throws.
				if (!value.ContainsKey(snapshot.Bssid))
				{
					value.Add(snapshot.Bssid, snapshot);
				}
			}
		}

		public override string ToString()
		{
			return $"{"ScanResult"}: {m_Snapshots.Count} access point snapshot(s)";
		}

		public static List<AccessPointSnapshot> RecalculateInterferenceValues(IReadOnlyCollection<AccessPointSnapshot> collection)
		{
			if (collection == null || collection.Any(o => o == null))
			{
				throw new ParameterException("collection", collection);
			}
			var result = new List<AccessPointSnapshot>(collection.Count);
			foreach (var snapshot in collection)
			{
				// Interference becomes the highest RSSI among other snapshots from different
				// devices on intersecting channels, or the parameter minimum if there are none.
				// For example, A at -40 and B at -70 on a shared channel give A -70 and B -40,
				// assuming the minimum is lower.
				var interference = AccessPointParameters.GetMinValue(AccessPointParameterType.Interference);
				foreach (var otherSnapshot in collection)
				{
					if (otherSnapshot != snapshot && !Mac.IsSameDevice(otherSnapshot.Bssid, snapshot.Bssid) && Channel.IsIntersects(otherSnapshot.Channel, snapshot.Channel) && interference < otherSnapshot.Rssi)
					{
						interference = otherSnapshot.Rssi;
					}
				}
				// Builds a new snapshot that copies every other field. Each pair is checked in
				// both directions, so the cost grows with the square of the count.
				var item = new AccessPointSnapshot(snapshot.Bssid, snapshot.Ssid, snapshot.Type, snapshot.Channel, snapshot.PhyTypes, snapshot.Security, snapshot.Rssi, interference, snapshot.Noise, snapshot.IeData);
				result.Add(item);
			}
			return result;
		}
	}
}
