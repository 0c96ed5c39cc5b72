using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BaseFramework.Core.Exceptions;
using BaseFramework.Modeling.Restoration;
using LorlaTo.Base.Entities;
using LorlaTo.Core.Data;
using LorlaTo.Core.Data.Survey;

namespace LorlaTo.Core.Data.Survey
{
	/// <summary>
	/// Provides 'change snapshot check states' undo redo.
	/// </summary>
	[System.Diagnostics.DebuggerDisplayAttribute("{GetDebuggerDisplay(),nq}")]
	public class ChangeSnapshotCheckedBssidsUndoRedoElement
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
		/// Changed checks with origin and target values.
		/// </summary>
		private Dictionary<Mac, OriginTargetPair<bool>> m_CheckStates;

		#endregion

		/// <summary>
		/// Constructs the instance.
		/// </summary>
		/// <param name="snapshot">Parent snapshot (must not be null).</param>
		/// <param name="values">Changed check states.</param>
		public ChangeSnapshotCheckedBssidsUndoRedoElement(Snapshot snapshot, ReadOnlyDictionary<Mac, bool> values)
		{
			if (snapshot == null)
			{
				throw new ParameterException("snapshot", snapshot);
			}
			if (values == null)
			{
				throw new ParameterException("values", values);
			}
			this.m_IsDisposed = false;
			this.m_Snapshot = snapshot;
			this.m_CheckStates = new Dictionary<Mac, OriginTargetPair<bool>>(values.Count);
			foreach (KeyValuePair<Mac, bool> kv in values)
			{
				// The origin starts as false and is replaced in Do. Undo before any Do would set
				// every listed BSSID to false.
				this.m_CheckStates.Add(kv.Key, new OriginTargetPair<bool>(false, kv.Value));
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
				// Do and Undo check the disposed flag first, so clearing the references here
				// cannot lead to a null dereference inside them.
				this.m_CheckStates = null;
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
				throw new System.ObjectDisposedException("ChangeSnapshotCheckedBssidsUndoRedoElement");
			}
			foreach (KeyValuePair<Mac, OriginTargetPair<bool>> element in this.m_CheckStates)
			{
				// The current state is captured just before overwriting it, so redo followed by
				// undo returns to the state seen at that moment, not at construction.
				element.Value.Origin = m_Snapshot.GetCheckStateOrDefault(element.Key);
				// Which method is used to set or remove a check state matters because the snapshot
				// may store only some of them, so an absent entry reads as the default.
				m_Snapshot.SetOrRemoveCheckState(element.Key, element.Value.Target);
			}
		}

		/// <summary>
		/// Undoes a restoration.
		/// </summary>
		public void Undo()
		{
			if (this.m_IsDisposed)
			{
				throw new System.ObjectDisposedException("ChangeSnapshotCheckedBssidsUndoRedoElement");
			}
			foreach (KeyValuePair<Mac, OriginTargetPair<bool>> element in this.m_CheckStates)
			{
				// Undo replays the captured origins. This goes through the same set-or-remove
				// path, so restoring a default value may remove an entry instead of storing it.
				m_Snapshot.SetOrRemoveCheckState(element.Key, element.Value.Origin);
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
				"ChangeSnapshotCheckedBssidsUndoRedoElement",
				": ",
				this.m_IsDisposed ? "Disposed" : string.Format("{0} value(s)", this.m_CheckStates.Count)
			);
		}
	}
}
