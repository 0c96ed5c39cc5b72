/*
 * Holds one survey snapshot of a zone for the PDF export, with its own heatmaps and networks, each
 * numbered by the Add overloads. The time setters keep StartTime no later than EndTime. Zone reads
 * these times and PointCount to build its totals.
 */
using LorlaTo.Core.Exceptions;
using System;
using System.Collections.Generic;

namespace LorlaTo.Survey.Export.PDF.Advanced
{
	// Holds everything related to the selected Snapshot.
	// Contains snapshot name and mark with a list of Heatmaps if appropriate.
	public class Snapshot
	{
		private Zone m_ParentZone;
		private bool m_IsChecked;
		private object m_Tag;
		private readonly List<Heatmap> m_SnapshotHeatmaps;
		private readonly List<Network> m_SnapshotNetworks;
		private string m_Mark;
		private string m_Name;
		private string m_Description;
		private DateTime m_StartTime;
		private DateTime m_EndTime;
		private int m_PointCount;

		public Zone ParentZone
		{
			get { return m_ParentZone; }
			set { m_ParentZone = value; }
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

		public DateTime StartTime
		{
			get { return m_StartTime; }
			// Pushes EndTime forward when needed. With a start of 10:00 and an end of 12:00,
			// setting 13:00 makes both 13:00 and TotalTime zero.
			set { m_StartTime = value; if (m_EndTime < m_StartTime) m_EndTime = m_StartTime; }
		}
		public DateTime EndTime
		{
			get { return m_EndTime; }
			// Follows the mirror rule: setting 9:00 against a start of 10:00 pulls StartTime back
			// to 9:00. The defaults of MinValue and MaxValue let either bound be set first without
			// moving the other.
			set { m_EndTime = value; if (m_EndTime < m_StartTime) m_StartTime = m_EndTime; }
		}

		public int PointCount
		{
			get { return m_PointCount; }
			// Values below 3 throw, which matches the default of 3; Zone.PointCount sums this
			// field.
			set { if (value < 3) throw new PropertyAssignmentException(value, nameof(PointCount)); m_PointCount = value; }
		}

		public TimeSpan TotalTime
		{ get { return EndTime - StartTime; } }

		public IReadOnlyList<Heatmap> Heatmaps
		{ get { return m_SnapshotHeatmaps; } }
		public IReadOnlyList<Network> Networks
		{ get { return m_SnapshotNetworks; } }

		public Snapshot()
		{
			m_ParentZone = null;
			m_SnapshotHeatmaps = new List<Heatmap>();
			m_SnapshotNetworks = new List<Network>();
			m_Mark = "0";
			m_Name = "SNAPSHOT_NAME";
			m_Description = "SNAPSHOT_DESCRIPTION";
			m_StartTime = DateTime.MinValue;
			m_EndTime = DateTime.MaxValue;
			m_PointCount = 3;
		}

		// Adding a heatmap to the list of heatmaps in the Snapshot object.
		public void Add(Heatmap heatmap)
		{
			// Refuses null and any heatmap whose ParentSnapshot is already set.
			if (heatmap == null || heatmap.ParentSnapshot != null)
				throw new ParameterException(nameof(heatmap), heatmap);

			m_SnapshotHeatmaps.Add(heatmap);
			heatmap.ParentSnapshot = this;
			// Numbered after the append, starting from "1". Heatmaps and networks are counted
			// separately, so both can have Mark "1".
			heatmap.Mark = m_SnapshotHeatmaps.Count.ToString();
		}
		public void Add(Network network)
		{
			if (network == null || network.ParentSnapshot != null)
				throw new ParameterException(nameof(network), network);

			m_SnapshotNetworks.Add(network);
			network.ParentSnapshot = this;
			network.Mark = m_SnapshotNetworks.Count.ToString();
		}
	}
}
