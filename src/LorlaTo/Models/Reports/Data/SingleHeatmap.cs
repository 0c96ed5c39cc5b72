using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;


namespace LorlaTo.Models.Reports.Data
{
	/// <summary>
	/// Defines heatmap data usage for a single floor map report.
	/// </summary>
	public class SingleHeatmap : HeatmapBase
	{
		/// <summary>
		/// All three names start as empty strings and their setters reject null, so readers never
		/// see null.
		/// </summary>
		private string m_ProjectName;
		private string m_ZoneName;
		private string m_SnapshotName;


		/// <summary>
		/// Gets or sets the name of the project to print.
		/// </summary>
		public string ProjectName
		{
			get { return m_ProjectName; }
			set
			{
				if (value == null)
				{
					throw new PropertyAssignmentException(value);
				}
				m_ProjectName = value;
			}
		}


		/// <summary>
		/// Gets or sets the name of the zone to print.
		/// </summary>
		public string ZoneName
		{
			get { return m_ZoneName; }
			set
			{
				if (value == null)
				{
					throw new PropertyAssignmentException(value);
				}
				m_ZoneName = value;
			}
		}


		/// <summary>
		/// Gets or sets the name of the snapshot to print.
		/// </summary>
		public string SnapshotName
		{
			get { return m_SnapshotName; }
			set
			{
				if (value == null)
				{
					throw new PropertyAssignmentException(value);
				}
				m_SnapshotName = value;
			}
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="SingleHeatmap"/> class.
		/// </summary>
		public SingleHeatmap ()
		{
			m_ProjectName = string.Empty;
			m_ZoneName = string.Empty;
			m_SnapshotName = string.Empty;
		}


		/// <summary>
		/// Returns a textual representation of the object.
		/// </summary>
		/// 
		/// <returns>The textual representation that describes the object.</returns>
		public override string ToString()
		{
			// Name and AccessPointCount come from the base class.
			return DebuggerDisplayHelper.GetDebugName(this)
				.And(Name)
				.And(AccessPointCount + @" access point(s)");
		}
	}
}
