/*
 * Wraps one edit of a snapshot's data point list as an undoable action: a replacement when origin
 * and target are both given, a removal when only origin is given, an append when only target is
 * given, and nothing when both are null. The constructor fixes origin's list position once, and Do
 * and Undo both work at that position. Undo reverses what Do did, so it is meant to follow Do.
 */
using BaseFramework.Core.Exceptions;
using System;
using System.Diagnostics;
using System.Globalization;

namespace LorlaTo.Core.Data.Survey.Actions
{
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public sealed class ChangeDataPointActionDescription : IActionDescription, IDisposable
  {
    private bool m_IsDisposed;
    private Snapshot m_Snapshot;
    private DataPoint m_OriginDataPoint;
    private DataPoint m_TargetDataPoint;
    private int m_Index;

    public ChangeDataPointActionDescription(Snapshot snapshot, DataPoint origin, DataPoint target)
    {
      if (snapshot == null)
        throw new ParameterException("snapshot", snapshot);
      this.m_IsDisposed = false;
      this.m_Snapshot = snapshot;
      this.m_OriginDataPoint = origin;
      this.m_TargetDataPoint = target;
      // The append path never reads the index, so 0 is only a filler when origin is null; IndexOf
      // gives -1 when origin is not in the list, and the next check rejects that.
      this.m_Index = origin != null ? snapshot.DataPoints.IndexOf(origin) : 0;
      if (this.m_Index == -1)
        throw new ParameterException("origin", origin);
    }

    public void Dispose()
    {
      if (this.m_IsDisposed)
        return;
      // Once the references are dropped, Do and Undo throw ObjectDisposedException instead of
      // touching the snapshot.
      this.m_IsDisposed = true;
      this.m_Snapshot = null;
      this.m_OriginDataPoint = null;
      this.m_TargetDataPoint = null;
      this.m_Index = 0;
    }

    public void Do()
    {
      if (this.m_IsDisposed)
        throw new ObjectDisposedException("ChangeDataPointActionDescription");
      if (this.m_OriginDataPoint != null && this.m_TargetDataPoint != null)
        this.m_Snapshot.DataPoints[this.m_Index] = this.m_TargetDataPoint;
      else if (this.m_OriginDataPoint != null)
        this.m_Snapshot.DataPoints.RemoveAt(this.m_Index);
      else
      {
        if (this.m_TargetDataPoint == null)
          return;
        this.m_Snapshot.DataPoints.Add(this.m_TargetDataPoint);
      }
    }

    public void Undo()
    {
      if (this.m_IsDisposed)
        throw new ObjectDisposedException("ChangeDataPointActionDescription");
      if (this.m_OriginDataPoint != null && this.m_TargetDataPoint != null)
        this.m_Snapshot.DataPoints[this.m_Index] = this.m_OriginDataPoint;
      else if (this.m_OriginDataPoint != null)
        this.m_Snapshot.DataPoints.Insert(this.m_Index, this.m_OriginDataPoint);
      else
      {
        if (this.m_TargetDataPoint == null)
          return;
        // Removes the last element, the slot Do appended the target to, so this relies on nothing
        // having been appended after it.
        this.m_Snapshot.DataPoints.RemoveAt(this.m_Snapshot.DataPoints.Count - 1);
      }
    }

    [DebuggerHidden]
    private string GetDebuggerDisplay()
    {
      return string.Format((IFormatProvider) CultureInfo.InvariantCulture, "{0}: {1}", new object[2]
      {
        nameof (ChangeDataPointActionDescription),
        this.m_IsDisposed ? (object) "Disposed" : (object) string.Format((IFormatProvider) CultureInfo.InvariantCulture, "Origin = {0} :: Target = {1}", this.m_OriginDataPoint, this.m_TargetDataPoint)
      });
    }
  }
}
