using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;


namespace LorlaTo.Models.Reports.Data
{
	/// <summary>
	/// Describes data in a Zone object.
	/// </summary>
	public class Zone : IDisposable
	{
		private bool m_IsDisposed;

		private Building m_Parent;
		private int m_Mark;

		private string m_Name;
		private string m_Description;
		private double m_MapWidth;
		private double m_MapHeight;
		private string m_MapUnits;
		private readonly List<Snapshot> m_Snapshots;

		private DateTime m_CreationTime;
		private DateTime m_ChangingTime;

		/// <summary>
		/// Gets the building that contains the zone.
		/// </summary>
		public Building Parent
		{
			get { return m_Parent ?? throw new ObjectDisposedException("Zone"); }
		}


		/// <summary>
		/// Gets the 1-index-based position of the zone in its parent, or -1 if it has not yet been added to its parent's collection.
		/// </summary>
		public int Mark
		{
			get
			{
				// Found lazily and kept, like Snapshot.Mark; stays -1 and is searched again while
				// the zone is not in its building's list.
				if (m_Mark == -1) // has not been calculated yet.
				{
					int i = 0;
					foreach (Zone zone in m_Parent.Zones)
					{
						i++;
						if (zone == this)
						{
							m_Mark = i;
							break;
						}
					}
				}

				return m_Mark;
			}
		}


		/// <summary>
		/// Gets or sets the name of the zone.
		/// </summary>
		public string Name
		{
			get { return m_Name; }
			set
			{
				if (value == null)
				{
					throw new PropertyAssignmentException(value);
				}
				m_Name = value;
			}
		}


		/// <summary>
		/// Gets or sets the textual description of the zone.
		/// </summary>
		public string Description
		{
			get { return m_Description; }
			set
			{
				if (value == null)
				{
					throw new PropertyAssignmentException(value);
				}
				m_Description = value;
			}
		}


		/// <summary>
		/// Gets or sets zone map width.
		/// </summary>
		public double MapWidth
		{
			get { return m_MapWidth; }
			set
			{
				if (value < 0)
				{
					throw new PropertyAssignmentException(value);
				}
				m_MapWidth = value;
			}
		}


		/// <summary>
		/// Gets or sets zone map height.
		/// </summary>
		public double MapHeight
		{
			get { return m_MapHeight; }
			set
			{
				if (value < 0)
				{
					throw new PropertyAssignmentException(value);
				}
				m_MapHeight = value;
			}
		}


		/// <summary>
		/// Gets or sets zone map distance units.
		/// </summary>
		public string MapUnits
		{
			get { return m_MapUnits; }
			set
			{
				if (value == null)
				{
					throw new PropertyAssignmentException(value);
				}
				m_MapUnits = value;
			}
		}


		/// <summary>
		/// Gets an enumerable collection of snapshots in the zone.
		/// </summary>
		public IEnumerable<Snapshot> Snapshots
		{
			get { return new ReadOnlyCollection<Snapshot>(m_Snapshots); }
		}


		/// <summary>
		/// Gets the number of snapshots in the zone.
		/// </summary>
		public int SnapshotCount
		{
			get { return m_Snapshots.Count; }
		}


		/// <summary>
		/// Gets the number of heatmaps in the zone.
		/// </summary>
		public int HeatmapCount
		{
			// The empty check matches Sum's own result of 0; each count sums over every snapshot,
			// e.g. two snapshots with 3 and 4 heatmaps give 7.
			get { return m_Snapshots.Count == 0 ? 0 : m_Snapshots.Sum((o) => { return o.HeatmapCount; }); }
		}


		public int RenderOperationCount
		{
			get { return m_Snapshots.Count == 0 ? 0 : m_Snapshots.Sum((o) => { return o.RenderOperationCount; }); }
		}


		/// <summary>
		/// Gets number of unique APs, found on the current floor at the time of snapshot creation.
		/// </summary>
		public int WorkElementCount
		{
			get
			{
				// Summed per snapshot, so an AP seen in several snapshots is counted once for
				// each.
				return m_Snapshots.Count == 0 ? 0 : m_Snapshots.Sum((o) => { return o.WorkElementCount; });
			}
		}


		/// <summary>
		/// Gets number of unique APs, found on other floors at the time of snapshot creation.
		/// </summary>
		public int WorkElementCountOtherFloors
		{
			get
			{
				return m_Snapshots.Count == 0 ? 0 : m_Snapshots.Sum((o) => { return o.WorkElementCountSeenOnOtherFloors; });
			}
		}


		/// <summary>
		/// Gets number of unique APs, found on the current floor at the time of report creation.
		/// </summary>
		public int WorkElementCountCurrent
		{
			get
			{
				// Only current snapshots add to this, so it normally equals the current snapshot's
				// count or 0.
				return m_Snapshots.Count == 0 ? 0 : m_Snapshots.Sum((o) => { return o.WorkElementCountCurrent; });
			}
		}


		/// <summary>
		/// Gets or sets the date and time when the zone was created.
		/// </summary>
		public DateTime CreationTime
		{
			get { return m_CreationTime; }
			set { m_CreationTime = value; }
		}


		/// <summary>
		/// Gets or sets the date and time when the zone was last changed.
		/// </summary>
		public DateTime ChangingTime
		{
			get { return m_ChangingTime; }
			set { m_ChangingTime = value; }
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="Zone"/> class with the specified parent building.
		/// </summary>
		/// 
		/// <param name="parent">The building that contains the zone.</param>
		public Zone (Building parent)
		{
			if (parent == null)
			{
				throw new ParameterException("parent", parent);
			}

			m_IsDisposed = false;

			m_Parent = parent;
			m_Mark = -1;
			m_Name = string.Empty;
			m_Description = string.Empty;
			m_MapWidth = 0;
			m_MapHeight = 0;
			m_MapUnits = string.Empty;
			m_Snapshots = new List<Snapshot>();

			m_CreationTime = DateTime.MinValue;
			m_ChangingTime = DateTime.MinValue;
		}


		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose ()
		{
			if (!m_IsDisposed)
			{
				m_IsDisposed = true;


				// Disposing each snapshot cascades to its heatmaps before the list is cleared and
				// the parent link dropped.
				foreach (Snapshot snapshot in m_Snapshots)
				{
					snapshot.Dispose();
				}
				m_Snapshots.Clear();

				m_Parent = null;
			}
		}


		/// <summary>
		/// Adds a <see cref="Snapshot"/> object to the zone.
		/// </summary>
		/// 
		/// <param name="snapshot">The snapshot to add to the zone.</param>
		public void Add (Snapshot snapshot)
		{
			// Reading snapshot.Parent throws if that snapshot was disposed, before the parent
			// check runs.
			if (snapshot == null || snapshot.Parent != this)
			{
				throw new ParameterException("snapshot", snapshot);
			}

			this.m_Snapshots.Add(snapshot);
		}


		/// <summary>
		/// Returns a textual representation of the object.
		/// </summary>
		/// 
		/// <returns>The textual representation that describes the object.</returns>
		public override string ToString ()
		{
			return DebuggerDisplayHelper.GetDebugName(this)
				.And(m_Mark)
				.And(m_Name)
				.And(string.Format("{0} snapshot(s)", m_Snapshots.Count));
		}
	}
}
