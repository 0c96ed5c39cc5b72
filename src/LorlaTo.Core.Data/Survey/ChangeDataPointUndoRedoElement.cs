using System;
using System.Diagnostics;
using BaseFramework.Core.Exceptions;
using BaseFramework.Modeling.Restoration;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Survey;

namespace LorlaTo.Core.Data.Survey
{
	/// <summary>
	/// Provides 'change data point' undo redo.
	/// </summary>
	[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public sealed class ChangeDataPointUndoRedoElement
		: IUndoRedoElement
	{
		#region Disposable data members.

		/// <summary>
		/// Whether disposed or not.
		/// </summary>
		private bool m_IsDisposed;

		/// <summary>
		/// Parent snapshot.
		/// </summary>
		private Snapshot m_Snapshot;

		/// <summary>
		/// Origin one.
		/// </summary>
		private DataPoint m_OriginDataPoint;

		/// <summary>
		/// Target one.
		/// </summary>
		private DataPoint m_TargetDataPoint;

		/// <summary>
		/// Index of replaced point in the list.
		/// </summary>
		private int m_Index;

		#endregion

		/// <summary>
		/// Constructs the instance.
		/// </summary>
		/// <param name="snapshot">Snapshot.</param>
		/// <param name="origin">Origin data point.</param>
		/// <param name="target">Target data point.</param>
		/// <remarks>
		/// If origin is null, it means that the data point has been created, so undo will remove the target.
		/// If target is null, it means that the data point has been removed,
		/// so undo will create the origin in the same position.
		/// </remarks>
		public ChangeDataPointUndoRedoElement(Snapshot snapshot, DataPoint origin, DataPoint target)
		{
			if (snapshot == null)
			{
				throw new ParameterException("snapshot", snapshot);
			}
			m_IsDisposed = false;
			m_Snapshot = snapshot;
			m_OriginDataPoint = origin;
			m_TargetDataPoint = target;
			// An index is needed only when an origin exists, for replacement or removal. For a
			// pure addition the 0 is a placeholder that Do and Undo never use.
			m_Index = (origin != null) ? snapshot.DataPoints.IndexOf(origin) : 0;
			// An origin that is not in the snapshot's list gives -1 from IndexOf and is rejected
			// here, so the stored index is always valid when construction finishes.
			if (m_Index == -1)
			{
				throw new BaseFramework.Core.Exceptions.ParameterException("origin", origin);
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Releases all resources.
		/// </summary>
		public void Dispose()
		{
			if (!this.m_IsDisposed)
			{
				this.m_IsDisposed = true;
				this.m_Snapshot = null;
				this.m_OriginDataPoint = null;
				this.m_TargetDataPoint = null;
				this.m_Index = 0;
			}
		}

		#endregion

		#region IUndoRedoElement Members

		/// <summary>
		/// Does a restoration.
		/// </summary>
		public void Do()
		{
			if (this.m_IsDisposed)
			{
				throw new System.ObjectDisposedException("ChangeDataPointUndoRedoElement");
			}
			if (m_OriginDataPoint != null && m_TargetDataPoint != null)
			{
				// Replacement keeps the point at the same list position.
				m_Snapshot.DataPoints[m_Index] = m_TargetDataPoint;
			}
			else
			{
				if (m_OriginDataPoint != null)
				{
					// This removes by the index captured at construction, so the list must not
					// have been reordered since. Otherwise a different point is removed.
					m_Snapshot.DataPoints.RemoveAt(m_Index);
				}
				else
				{
					if (m_TargetDataPoint != null)
					{
						// A new point is appended at the end, and Undo relies on this by removing
						// the last item.
						m_Snapshot.DataPoints.Add(m_TargetDataPoint);
					}
				}
			}
		}

		/// <summary>
		/// Undoes a restoration.
		/// </summary>
		public void Undo()
		{
			if (this.m_IsDisposed)
			{
				throw new System.ObjectDisposedException("ChangeDataPointUndoRedoElement");
			}
			if (m_OriginDataPoint != null && m_TargetDataPoint != null)
			{
				m_Snapshot.DataPoints[m_Index] = m_OriginDataPoint;
			}
			else
			{
				if (m_OriginDataPoint != null)
				{
					// Inserting at the original index puts a removed point back at the same
					// position it had.
					m_Snapshot.DataPoints.Insert(m_Index, m_OriginDataPoint);
				}
				else
				{
					if (m_TargetDataPoint != null)
					{
						// This assumes the added point is still last. Any later append without an
						// undo in between would remove the wrong point.
						m_Snapshot.DataPoints.RemoveAt(m_Snapshot.DataPoints.Count - 1);
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Provides a debug info.
		/// </summary>
		/// <returns>Debug output.</returns>
		private string GetDebuggerDisplay()
		{
			return string.Concat
			(
				"ChangeDataPointUndoRedoElement",
				": ",
				this.m_IsDisposed ? "Disposed" : string.Format("Origin = {0} :: Target = {1}", m_OriginDataPoint, m_TargetDataPoint)
			);
		}
	}
}
