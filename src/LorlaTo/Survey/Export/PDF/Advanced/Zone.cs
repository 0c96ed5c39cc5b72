/*
 * Holds one zone of a report for the PDF export: descriptive text, a map size with its units
 * string, and the snapshots recorded in it. Start time, end time, total time and point count are
 * recomputed from the snapshots on every read. Report.Add sets ParentReport and Mark, and Add here
 * does the same for snapshots.
 */
using LorlaTo.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace LorlaTo.Survey.Export.PDF.Advanced
{
	// Holds everything related to the selected Zone.
	// Contains zone name and mark with a list of Snapshots if appropriate.
	public class Zone
	{
		private Report m_ParentReport;
		private bool m_IsChecked;
		private object m_Tag;
		private readonly List<Snapshot> m_ZoneSnapshots;
		private string m_Mark;
		private string m_Name;
		private string m_Description;
		private SizeF m_MapSize;
		private string m_SizeUnits;

		public Report ParentReport
		{
			get { return m_ParentReport; }
			set { m_ParentReport = value; }
		}
		public bool IsChecked
		{
			get { return m_IsChecked; }
			set { m_IsChecked = value; }
		}
		public object Tag
		{
			get { return m_Tag; }
			set { m_Tag = value; }
		}
		public string Mark
		{
			get { return m_Mark; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(Mark)); m_Mark = value; }
		}
		public string Name
		{
			get { return m_Name; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(Name)); m_Name = value; }
		}
		public string Description
		{
			get { return m_Description; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(Description)); m_Description = value; }
		}

		public SizeF MapSize
		{
			get { return m_MapSize; }
			// The size is not checked; the default is SizeF.Empty, which is 0 by 0.
			set { m_MapSize = value; }
		}
		public string SizeUnits
		{
			get { return m_SizeUnits; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(SizeUnits)); m_SizeUnits = value; }
		}

		/// <summary>
		/// Earliest snapshot start, or DateTime.MinValue when there are no snapshots. A new
		/// Snapshot starts at MinValue, so one whose start was never set makes this MinValue.
		/// </summary>
		public DateTime StartTime
		{ get { if (m_ZoneSnapshots.Count == 0) return DateTime.MinValue; DateTime minStartTime = DateTime.MaxValue; foreach (var s in m_ZoneSnapshots) if (s.StartTime < minStartTime) minStartTime = s.StartTime; return minStartTime; } }
		/// <summary>
		/// Latest snapshot end, or DateTime.MaxValue when there are no snapshots; snapshot ends
		/// that were never set are also MaxValue.
		/// </summary>
		public DateTime EndTime
		{ get { if (m_ZoneSnapshots.Count == 0) return DateTime.MaxValue; DateTime maxEndTime = DateTime.MinValue; foreach (var s in m_ZoneSnapshots) if (maxEndTime < s.EndTime) maxEndTime = s.EndTime; return maxEndTime; } }
		public TimeSpan TotalTime
		{ get { return EndTime - StartTime; } }

		public int SnapshotCount
		{ get { return m_ZoneSnapshots.Count; } }
		/// <summary>
		/// Each snapshot holds at least 3 points, so a zone with two snapshots reports at least 6.
		/// </summary>
		public int PointCount
		{ get { var count = 0; foreach (var s in m_ZoneSnapshots) count += s.PointCount; return count; } }

		public IReadOnlyList<Snapshot> Snapshots
		{ get { return m_ZoneSnapshots; } }

		public Zone()
		{
			m_ParentReport = null;
			m_ZoneSnapshots = new List<Snapshot>();
			m_Mark = "0";
			m_Name = "ZONE_NAME";
			m_Description = "ZONE_DESCRIPTION";
			m_MapSize = SizeF.Empty;
			m_SizeUnits = "SIZE_UNITS";
		}

		// Adding a snapshot to the list of snapshots in the Zone object.
		public void Add(Snapshot snapshot)
		{
			// Refuses null and any snapshot whose ParentZone is already set.
			if (snapshot == null || snapshot.ParentZone != null)
				throw new ParameterException(nameof(snapshot), snapshot);

			m_ZoneSnapshots.Add(snapshot);
			snapshot.ParentZone = this;
			// Set after the append, so the first snapshot becomes "1".
			snapshot.Mark = m_ZoneSnapshots.Count.ToString();
		}
	}
}
