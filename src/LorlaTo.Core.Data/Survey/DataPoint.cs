using System;
using BaseFramework.Core.Exceptions;
using BaseFramework.Core.Modeling;
using BaseFramework.Core.Modeling.Hierarchical;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Scan;
using LorlaTo.Core.Data.Projects;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Heatmaps;

namespace LorlaTo.Core.Data.Survey
{
	/// <summary>
	/// Provides a container for user position and scan result.
	/// </summary>
	public class DataPoint
		: Notifying,
		  IHasParent<Snapshot>,
		  IDisposable
	{
		#region Data members.

		/// <summary>
		/// Parent.
		/// </summary>
		private Snapshot m_Parent;

		/// <summary>
		/// Route, related to the point.
		/// </summary>
		private readonly int m_Route;

		/// <summary>
		/// Position, when scan was initialized.
		/// </summary>
		private readonly Point m_Position;

		/// <summary>
		/// Time, when scan was initialized.
		/// </summary>
		private readonly DateTime m_Time;

		/// <summary>
		/// Result of scan.
		/// </summary>
		private readonly ScanResult m_ScanResult;

		#endregion

		#region Properties.

		/// <summary>
		/// Gets a parent.
		/// </summary>
		public Snapshot Parent
		{
			get { return this.m_Parent; }
		}

		/// <summary>
		/// Gets a route, related to the point.
		/// </summary>
		public int Route
		{
			get { return this.m_Route; }
		}

		/// <summary>
		/// Gets a position, when scan was initialized.
		/// </summary>
		public Point Position
		{
			get { return this.m_Position; }
		}

		/// <summary>
		/// Gets a time, when scan was initialized.
		/// </summary>
		public DateTime Time
		{
			get { return this.m_Time; }
		}

		/// <summary>
		/// Gets a result of scan.
		/// </summary>
		public ScanResult ScanResult
		{
			get { return this.m_ScanResult; }
		}

		#endregion

		#region Constructors.

		/// <summary>
		/// Constructs the instance.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="route">Route identifier.</param>
		/// <param name="position">Position, when scan was initialized.</param>
		/// <param name="time">Time, when scan was initialized.</param>
		/// <param name="result">Result of scan.</param>
		public DataPoint(Snapshot parent, Int32 route, Point position, DateTime time, ScanResult result)
		{
			// All arguments are checked before assignment, so an instance never exists with a null
			// parent or result, or a negative route.
			if (parent == null)
			{
				throw new ParameterException("parent", parent);
			}
			// Route zero is allowed, and only negative values are rejected.
			if ((route < 0))
			{
				throw new ParameterException("route", route);
			}
			// The time must pass the shared legality check. The copy constructor skips this
			// because the prototype already passed it.
			if (!Constraints.IsTimeLegal(time))
			{
				throw new ParameterException("time", time);
			}
			if (result == null)
			{
				throw new ParameterException("result", result);
			}
			this.m_Parent = parent;
			this.m_Route = route;
			this.m_Position = position;
			this.m_Time = time;
			this.m_ScanResult = result;
		}

		/// <summary>
		/// Copy-constructor.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="prototype">Prototype.</param>
		public DataPoint(Snapshot parent, DataPoint prototype)
		{
			if (parent == null)
			{
				throw new ParameterException("parent", parent);
			}
			if (prototype == null)
			{
				throw new ParameterException("prototype", prototype);
			}
			this.m_Parent = parent;
			this.m_Route = prototype.m_Route;
			this.m_Position = prototype.m_Position;
			this.m_Time = prototype.m_Time;
			// The scan result reference is shared with the prototype rather than copied, so both
			// points refer to the same result object.
			this.m_ScanResult = prototype.m_ScanResult;
		}

		#endregion

		#region IDisposable Members.

		/// <summary>
		/// Releases all resources.
		/// </summary>
		public void Dispose()
		{
			// Only the parent link is cleared. Route, position, time and result stay readable
			// after Dispose, which has no disposed flag and may be called more than once.
			this.m_Parent = null;
		}

		#endregion

		/// <summary>
		/// Provides a string representation.
		/// </summary>
		/// <returns>String representation.</returns>
		public override string ToString()
		{
			return string.Format("{0}: {1} :: {2} :: {3}", "DataPoint", this.m_Route, this.m_Position, this.m_Time);
		}
	}
}
