/*
 * Keeps two linked lists of reversible actions, one to undo and one to redo, and moves each action
 * between them as Do, Undo and Redo run. Do runs a new action, appends it, drops the oldest entry
 * past MaxLength and empties the redo list. Undo moves the newest entry to the front of the redo
 * list, and Redo moves it back. CanUndo and CanRedo raise change events only when their list
 * becomes empty or non-empty. A failing action is rethrown wrapped in RuntimeException.
 */
using BaseFramework.Core;
using BaseFramework.Core.Exceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace LorlaTo.Core.Data.Survey.Actions
{
  [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public sealed class History : ComponentBase
  {
    /// <summary>
    /// Oldest action first; Last is the one Undo reverses next.
    /// </summary>
    private readonly LinkedList<IActionDescription> m_UndoList;
    /// <summary>
    /// First is the one Redo reapplies next; Undo pushes to the front, so this list runs in reverse
    /// order of undoing.
    /// </summary>
    private readonly LinkedList<IActionDescription> m_RedoList;
    private int m_MaxLength;
    private bool m_CanUndo;
    private bool m_CanRedo;
    public const int MAX_LENGTH_DEFAULT = 100;

    public int MaxLength
    {
      get
      {
        return this.m_MaxLength;
      }
      set
      {
        if (value <= 0)
          throw new PropertyAssignmentException(value, nameof (MaxLength));
        if (this.m_MaxLength == value)
          return;
        this.m_MaxLength = value;
        this.RaisePropertyChangedEvent(nameof (MaxLength));
        // Shrinking trims the oldest undo entries until both lists together fit or the undo list is
        // empty. Redo entries are never trimmed here.
        while (this.m_MaxLength < this.m_UndoList.Count + this.m_RedoList.Count && this.m_UndoList.Count > 0)
          this.m_UndoList.RemoveFirst();
        if (this.m_UndoList.Count == 0)
          this.CanUndo = false;
      }
    }

    public bool CanUndo
    {
      get
      {
        return this.m_CanUndo;
      }
      private set
      {
        if (this.m_CanUndo == value)
          return;
        this.m_CanUndo = value;
        this.RaisePropertyChangedEvent(nameof (CanUndo));
      }
    }

    public bool CanRedo
    {
      get
      {
        return this.m_CanRedo;
      }
      private set
      {
        if (this.m_CanRedo == value)
          return;
        this.m_CanRedo = value;
        this.RaisePropertyChangedEvent(nameof (CanRedo));
      }
    }

    /// <summary>
    /// Fields are set directly, so construction raises no change events; non-positive lengths are
    /// rejected here just as the MaxLength setter rejects them.
    /// </summary>
    public History(int maxLength = 100)
    {
      if (maxLength <= 0)
        throw new ParameterException(nameof (maxLength), maxLength);
      this.m_UndoList = new LinkedList<IActionDescription>();
      this.m_RedoList = new LinkedList<IActionDescription>();
      this.m_MaxLength = maxLength;
      this.m_CanUndo = false;
      this.m_CanRedo = false;
    }

    public void Do(IActionDescription element)
    {
      if (element == null)
        throw new ParameterException(nameof (element), element);
      try
      {
        // The action runs before it is recorded, so one that throws never enters the undo list.
        element.Do();
        this.m_UndoList.AddLast(element);
        // A count of 1 cannot exceed MaxLength, which is at least 1, so trimming is only checked
        // otherwise. Example: MaxLength 2 with two entries; a third Do makes the count 3, and the
        // oldest entry is dropped.
        if (this.m_UndoList.Count == 1)
          this.CanUndo = true;
        else if (this.m_MaxLength < this.m_UndoList.Count)
          this.m_UndoList.RemoveFirst();
        // A new action discards everything that could be redone, so the redo list is emptied.
        if (this.m_RedoList.Count == 0)
          return;
        this.m_RedoList.Clear();
        this.CanRedo = false;
      }
      catch (System.Exception ex)
      {
        throw new BaseFramework.Core.Exceptions.RuntimeException("An error occurred while performing operation.", ex);
      }
    }

    public void Undo()
    {
      try
      {
        if (this.m_UndoList.Count == 0)
          return;
        IActionDescription element = this.m_UndoList.Last.Value;
        // The action is undone before it is moved, so if it throws it stays in the undo list.
        element.Undo();
        this.m_UndoList.RemoveLast();
        if (this.m_UndoList.Count == 0)
          this.CanUndo = false;
        this.m_RedoList.AddFirst(element);
        if (this.m_RedoList.Count != 1)
          return;
        this.CanRedo = true;
      }
      catch (System.Exception ex)
      {
        throw new BaseFramework.Core.Exceptions.RuntimeException("An error occurred while performing operation.", ex);
      }
    }

    public void Redo()
    {
      try
      {
        if (this.m_RedoList.Count == 0)
          return;
        IActionDescription element = this.m_RedoList.First.Value;
        // Reapplied before it is moved, so if it throws it stays at the front of the redo list.
        element.Do();
        this.m_RedoList.RemoveFirst();
        if (this.m_RedoList.Count == 0)
          this.CanRedo = false;
        this.m_UndoList.AddLast(element);
        if (this.m_UndoList.Count != 1)
          return;
        this.CanUndo = true;
      }
      catch (System.Exception ex)
      {
        throw new BaseFramework.Core.Exceptions.RuntimeException("An error occurred while performing operation.", ex);
      }
    }

    public void Reset()
    {
      // Each list is cleared, and its flag reset, only if it held entries, so empty lists raise no
      // change events.
      if (this.m_UndoList.Count != 0)
      {
        this.m_UndoList.Clear();
        this.CanUndo = false;
      }
      if (this.m_RedoList.Count == 0)
        return;
      this.m_RedoList.Clear();
      this.CanRedo = false;
    }

    [DebuggerHidden]
    private string GetDebuggerDisplay()
    {
      return string.Format((IFormatProvider) CultureInfo.InvariantCulture, "{0}: {1} + {2} action(s).", new object[3]
      {
        nameof (History),
        this.m_UndoList.Count,
        this.m_RedoList.Count
      });
    }
  }
}
