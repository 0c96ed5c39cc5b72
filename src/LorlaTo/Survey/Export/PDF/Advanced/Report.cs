/*
 * Top of the PDF export tree: a Report owns Zones, each Zone owns Snapshots, and each Snapshot
 * owns Heatmaps and Networks. Its time span and counts are recomputed on every read by walking the
 * zones, which in turn walk their snapshots. Nothing is cached, so the results reflect later
 * edits.
 */
using LorlaTo.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace LorlaTo.Survey.Export.PDF.Advanced
{
	// Holds everything related to the exported Report.
	// Contains the zones together with the report's descriptive attributes.
	public class Report
	{
		private readonly List<Zone> m_ReportZones = new List<Zone>();
		/// <summary>
		/// String fields start with fixed non-null text, and their setters reject null, so the
		/// getters never return null.
		/// </summary>
		private string m_Name = "REPORT_NAME";
		private string m_Description = "REPORT_DESCRIPTION";
		/// <summary>
		/// The only unchecked reference field besides Tag: null is accepted and is the default.
		/// </summary>
		private Image m_Logo = null;
		private string m_SurveyorsName = "REPORT_SURVEYOR'S_NAME";
		private string m_CompanyName = "REPORT_COMPANY_NAME";
		private string m_CustomerName = "REPORT_CUSTOMER_NAME";
		private string m_Location = "REPORT_LOCATION";
		private string m_Date = "EXPORT_DATE";
		private string m_ApplicationName = "APPLICATION_NAME";
		private object m_Tag = null;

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

		public Image Logo
		{
			get { return m_Logo; }
			set { m_Logo = value; }
		}

		public string SurveyorsName
		{
			get { return m_SurveyorsName; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(SurveyorsName)); m_SurveyorsName = value; }
		}
		public string CompanyName
		{
			get { return m_CompanyName; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(CompanyName)); m_CompanyName = value; }
		}
		public string CustomerName
		{
			get { return m_CustomerName; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(CustomerName)); m_CustomerName = value; }
		}
		public string Location
		{
			get { return m_Location; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(Location)); m_Location = value; }
		}
		public string Date
		{
			get { return m_Date; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(Date)); m_Date = value; }
		}
		public string ApplicationName
		{
			get { return m_ApplicationName; }
			set { if (value == null) throw new PropertyAssignmentException(value, nameof(ApplicationName)); m_ApplicationName = value; }
		}

		/// <summary>
		/// Earliest zone start, or DateTime.MinValue when there are no zones. An empty zone itself
		/// reports MinValue and so drags this result to MinValue. For example, zones starting at
		/// 9:00 and 9:30 give 9:00.
		/// </summary>
		public DateTime StartTime
		{ get { if (m_ReportZones.Count == 0) return DateTime.MinValue; DateTime minStartTime = DateTime.MaxValue; foreach (var z in m_ReportZones) if (z.StartTime < minStartTime) minStartTime = z.StartTime; return minStartTime; } }
		/// <summary>
		/// Latest zone end, or DateTime.MaxValue when there are no zones. For example, zones ending
		/// at 10:00 and 11:00 give 11:00.
		/// </summary>
		public DateTime EndTime
		{ get { if (m_ReportZones.Count == 0) return DateTime.MaxValue; DateTime maxEndTime = DateTime.MinValue; foreach (var z in m_ReportZones) if (maxEndTime < z.EndTime) maxEndTime = z.EndTime; return maxEndTime; } }
		/// <summary>
		/// With no zones this is MaxValue minus MinValue, the largest span the two bounds allow,
		/// rather than zero.
		/// </summary>
		public TimeSpan TotalTime
		{ get { return EndTime - StartTime; } }

		public int ZoneCount
		{ get { return m_ReportZones.Count; } }
		/// <summary>
		/// Sums every zone's snapshot count, so each read makes one pass over the zones.
		/// </summary>
		public int SnapshotCount
		{ get { var count = 0; foreach (var z in m_ReportZones) count += z.SnapshotCount; return count; } }
		public int PointCount
		{ get { var count = 0; foreach (var z in m_ReportZones) count += z.PointCount; return count; } }

		public IReadOnlyList<Zone> Zones
		{ get { return m_ReportZones; } }

		public object Tag
		{
			get
			{
				return m_Tag;
			}
			set
			{
				m_Tag = value;
			}
		}

		public Report()
		{
		}

		// Adding a zone to the list of zones in the Report object.
		public void Add(Zone zone)
		{
			// Refuses a zone that is already owned by any report, including this one, so Add never
			// lists a zone twice.
			if (zone == null || zone.ParentReport != null)
				throw new ParameterException(nameof(zone), zone);

			m_ReportZones.Add(zone);
			zone.ParentReport = this;
			// Set after the append so that Count includes the new zone: the first zone becomes "1"
			// and the second "2".
			zone.Mark = m_ReportZones.Count.ToString();
		}
	}
}
