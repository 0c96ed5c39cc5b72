using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;


namespace LorlaTo.Models.Reports.Data
{
	/// <summary>
	/// Describes data in a Snapshot object.
	/// </summary>
	public class Snapshot : IDisposable
	{
		private bool m_IsDisposed;

		private Zone m_Parent;
		private int m_Mark;

		private bool m_IsCurrent;
		private string m_Name;
		private string m_Description;
		private readonly List<Heatmap> m_Heatmaps;
		private readonly List<RenderOperation> m_RenderOperations;

		private int m_WorkElementCount;
		private int m_WorkElementCountSeenOnOtherFloors;

		private DateTime m_BeginTime;
		private DateTime m_EndTime;
		private DateTime m_CreationTime;
		private DateTime m_ChangingTime;

		/// <summary>
		/// Gets the zone that contains the snapshot.
		/// </summary>
		public Zone Parent
		{
			// The parent is dropped on Dispose, so reading it afterwards throws instead of
			// returning null.
			get { return m_Parent ?? throw new ObjectDisposedException("Snapshot"); }
		}


		/// <summary>
		/// Gets the 1-index-based position of the snapshot in its parent, or -1 if it has not yet been added to its parent's collection.
		/// </summary>
		public int Mark
		{
			get
			{
				// The position is found on first read and then kept, so a later change to the
				// parent's list does not move it; if this snapshot is not in the list, it stays -1
				// and is searched again on each read.
				if (m_Mark == -1) // has not been calculated yet.
				{
					int i = 0;
					foreach (Snapshot snapshot in m_Parent.Snapshots)
					{
						i++;
						if (snapshot == this)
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
		/// Indicates whether the snapshot is the currently selected one at the time of report creation.
		/// </summary>
		public bool IsCurrent
		{
			get { return m_IsCurrent; }
			set { m_IsCurrent = value; }
		}


		/// <summary>
		/// Gets or sets the name of the snapshot.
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
		/// Gets or sets the textual description of the snapshot.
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
		/// Gets an enumerable collection of heatmaps in the snapshot.
		/// </summary>
		public IEnumerable<Heatmap> Heatmaps
		{
			// A read-only wrapper over the live list: callers cannot add, but they see heatmaps
			// added later.
			get { return new ReadOnlyCollection<Heatmap>(m_Heatmaps); }
		}


		/// <summary>
		/// Gets the number of heatmaps in the snapshot.
		/// </summary>
		public int HeatmapCount
		{
			get { return m_Heatmaps.Count; }
		}


		public IEnumerable<RenderOperation> RenderOperations
		{
			get { return new ReadOnlyCollection<RenderOperation>(m_RenderOperations); }
		}


		public int RenderOperationCount
		{
			get { return m_RenderOperations.Count; }
		}


		/// <summary>
		/// Gets or sets number of unique APs, found on the current floor at the time of snapshot creation.
		/// </summary>
		public int WorkElementCount
		{
			get { return m_WorkElementCount; }
			set
			{
				if (value < 0)
				{
					throw new PropertyAssignmentException(value);
				}
				m_WorkElementCount = value;
			}
		}


		/// <summary>
		/// Gets or sets number of unique APs, found on other floors at the time of snapshot creation.
		/// </summary>
		public int WorkElementCountSeenOnOtherFloors
		{
			get { return m_WorkElementCountSeenOnOtherFloors; }
			set
			{
				if (value < 0)
				{
					throw new PropertyAssignmentException(value);
				}
				m_WorkElementCountSeenOnOtherFloors = value;
			}
		}


		/// <summary>
		/// Gets number of unique APs, found on the current floor at the time of report creation. It is non-zero only if this snapshot is current.
		/// </summary>
		public int WorkElementCountCurrent
		{
			// Zero unless this snapshot is current, so summing it over a zone counts only the
			// current snapshot.
			get { return IsCurrent ? m_WorkElementCount : 0; }
		}


		/// <summary>
		/// Gets or sets measurement start timestamp.
		/// </summary>
		public DateTime BeginTime
		{
			get { return m_BeginTime; }
			set { m_BeginTime = value; }
		}


		/// <summary>
		/// Gets or sets measurement end timestamp.
		/// </summary>
		public DateTime EndTime
		{
			get { return m_EndTime; }
			set { m_EndTime = value; }
		}


		/// <summary>
		/// Gets timestamp duration.
		/// </summary>
		public TimeSpan Duration
		{
			// With the default begin and end values this spans almost the whole DateTime range; a
			// real duration needs both set.
			get { return m_EndTime - m_BeginTime; }
		}


		/// <summary>
		/// Gets or sets the date and time when the snapshot was created.
		/// </summary>
		public DateTime CreationTime
		{
			get { return m_CreationTime; }
			set { m_CreationTime = value; }
		}


		/// <summary>
		/// Gets or sets the date and time when the snapshot was last changed.
		/// </summary>
		public DateTime ChangingTime
		{
			get { return m_ChangingTime; }
			set { m_ChangingTime = value; }
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="Snapshot"/> class with the specified parent zone.
		/// </summary>
		/// 
		/// <param name="parent">The zone that contains the snapshot.</param>
		public Snapshot (Zone parent)
		{
			if (parent == null)
			{
				throw new ParameterException("parent", parent);
			}

			m_IsDisposed = false;

			m_Parent = parent;
			m_Mark = -1;

			m_IsCurrent = false;
			m_Name = string.Empty;
			m_Description = string.Empty;
			m_Heatmaps = new List<Heatmap>();
			m_RenderOperations = new List<RenderOperation>();
			m_WorkElementCount = 0;
			m_WorkElementCountSeenOnOtherFloors = 0;

			// Begin and end start at opposite extremes, so "not set" differs from a zero-length
			// measurement.
			m_BeginTime = DateTime.MinValue;
			m_EndTime = DateTime.MaxValue;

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


				// Heatmaps are owned and disposed here; render operations are only removed from
				// the list, not disposed, so their temp image files stay until they are disposed
				// elsewhere.
				foreach (Heatmap heatmap in m_Heatmaps)
				{
					heatmap.Dispose();
				}
				m_Heatmaps.Clear();

				m_RenderOperations.Clear();

				m_Parent = null;
			}
		}


		/// <summary>
		/// Adds a <see cref="Heatmap"/> object to the snapshot.
		/// </summary>
		/// 
		/// <param name="heatmap">The heatmap to add to the snapshot.</param>
		public void Add (Heatmap heatmap)
		{
			// The heatmap must already have this snapshot as its parent, so parent and list cannot
			// disagree.
			if (heatmap == null || heatmap.Parent != this)
			{
				throw new ParameterException("heatmap", heatmap);
			}

			this.m_Heatmaps.Add(heatmap);
		}


		/// <summary>
		/// Adds a <see cref="RenderOperation"/> object to the snapshot.
		/// </summary>
		/// 
		/// <param name="operation">The render operation to add to the snapshot.</param>
		public void Add (RenderOperation operation)
		{
			if (operation == null)
			{
				throw new ParameterException("operation", operation);
			}

			this.m_RenderOperations.Add(operation);
		}


		/// <summary>
		/// Returns a textual representation of the object.
		/// </summary>
		/// 
		/// <returns>The textual representation that describes the object.</returns>
		public override string ToString ()
		{
			return DebuggerDisplayHelper.GetDebugName(this)
				.And(string.Format("{0}.{1}", m_Parent.Mark, m_Mark))
				.And(m_Name)
				.And(string.Format("{0} heatmap(s)", m_Heatmaps.Count));
		}
	}
}
