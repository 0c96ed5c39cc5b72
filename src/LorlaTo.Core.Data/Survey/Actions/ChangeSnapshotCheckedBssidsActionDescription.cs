/*
 * Records a batch of check-state changes for a snapshot, keyed by Mac, as one undoable action. The
 * constructor copies the requested states and sets each origin to false. Do reads each key's
 * current state through GetCheckStateOrDefault just before setting or removing it. Undo passes
 * those captured states back to SetOrRemoveCheckState.
 */
using BaseFramework.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;

namespace LorlaTo.Core.Data.Survey.Actions
{
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public class ChangeSnapshotCheckedBssidsActionDescription : IActionDescription, IDisposable
  {
    private bool m_IsDisposed = false;
    private Snapshot m_Snapshot;
    private Dictionary<Mac, OriginTargetPair<bool>> m_CheckStates;

    public ChangeSnapshotCheckedBssidsActionDescription(
      Snapshot snapshot,
      ReadOnlyDictionary<Mac, bool> values)
    {
      if (snapshot == null)
        throw new ParameterException("snapshot", snapshot);
      if (values == null)
        throw new ParameterException("values", values);
      m_IsDisposed = false;
      m_Snapshot = snapshot;
      m_CheckStates = new Dictionary<Mac, OriginTargetPair<bool>>(values.Count);
      // false is only an initial origin; Do overwrites it before Undo reads it, as long as Do runs
      // first.
      foreach (KeyValuePair<Mac, bool> keyValuePair in values)
        m_CheckStates.Add(keyValuePair.Key, new OriginTargetPair<bool>(false, keyValuePair.Value));
    }

    public void Dispose()
    {
      if (m_IsDisposed)
        return;
      // After disposal the references are dropped, and Do and Undo throw ObjectDisposedException.
      m_IsDisposed = true;
      m_Snapshot = null;
      m_CheckStates = (Dictionary<Mac, OriginTargetPair<bool>>) null;
    }

    public void Do()
    {
      if (m_IsDisposed)
        throw new ObjectDisposedException("ChangeSnapshotCheckedBssidsActionDescription");
      foreach (KeyValuePair<Mac, OriginTargetPair<bool>> checkState in m_CheckStates)
      {
        // Read on every Do call, so running Do again after Undo records the state as it is at that
        // moment.
        checkState.Value.Origin = m_Snapshot.GetCheckStateOrDefault(checkState.Key);
        m_Snapshot.SetOrRemoveCheckState(checkState.Key, checkState.Value.Target);
      }
    }

    public void Undo()
    {
      if (m_IsDisposed)
        throw new ObjectDisposedException("ChangeSnapshotCheckedBssidsActionDescription");
      foreach (KeyValuePair<Mac, OriginTargetPair<bool>> checkState in m_CheckStates)
        m_Snapshot.SetOrRemoveCheckState(checkState.Key, checkState.Value.Origin);
    }

    [DebuggerHidden]
    private string GetDebuggerDisplay()
    {
      return string.Format((IFormatProvider) CultureInfo.InvariantCulture, "{0}: {1}", new object[2]
      {
        nameof (ChangeSnapshotCheckedBssidsActionDescription),
        m_IsDisposed ? (object) "Disposed" : (object) string.Format((IFormatProvider) CultureInfo.InvariantCulture, "{0} value(s)", m_CheckStates.Count)
      });
    }
  }
}
