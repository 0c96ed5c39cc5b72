/*
 * Records a batch of alias assignments for a project, keyed by Mac, as one undoable action. The
 * constructor copies the requested values and leaves each origin null. Do reads each key's current
 * alias just before overwriting it, so Undo can write those values back, and a later Do refreshes
 * them.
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
  public class ChangeProjectAliasesActionDescription : IActionDescription, IDisposable
  {
    private bool m_IsDisposed = false;
    private Project m_Project = null;
    private Dictionary<Mac, OriginTargetPair<string>> m_Aliases = null;

    public ChangeProjectAliasesActionDescription(Project project, ReadOnlyDictionary<Mac, string> values)
    {
      if (project == null)
        throw new ParameterException("project", project);
      if (values == null)
        throw new ParameterException("values", values);
      m_Project = project;
      // Copying into a private dictionary means later changes to the collection behind the
      // caller's read-only view do not alter this action.
      m_Aliases = new Dictionary<Mac, OriginTargetPair<string>>(values.Count);
      foreach (KeyValuePair<Mac, string> keyValuePair in values)
        m_Aliases.Add(keyValuePair.Key, new OriginTargetPair<string>((string) null, keyValuePair.Value));
    }

    public void Dispose()
    {
      if (m_IsDisposed)
        return;
      m_IsDisposed = true;
      m_Project = null;
      m_Aliases = (Dictionary<Mac, OriginTargetPair<string>>) null;
    }

    public void Do()
    {
      if (m_IsDisposed)
        throw new ObjectDisposedException("ChangeProjectAliasesActionDescription");
      foreach (KeyValuePair<Mac, OriginTargetPair<string>> alias in m_Aliases)
      {
        // Captured at each Do rather than in the constructor, so the origin reflects the project
        // state at that moment.
        alias.Value.Origin = m_Project.GetAliasOrDefault(alias.Key);
        m_Project.SetOrRemoveAlias(alias.Key, alias.Value.Target);
      }
    }

    public void Undo()
    {
      if (m_IsDisposed)
        throw new ObjectDisposedException("ChangeProjectAliasesActionDescription");
      // Writes back each captured origin; until Do has run, every origin is still null.
      foreach (KeyValuePair<Mac, OriginTargetPair<string>> alias in m_Aliases)
        m_Project.SetOrRemoveAlias(alias.Key, alias.Value.Origin);
    }

    [DebuggerHidden]
    private string GetDebuggerDisplay()
    {
      return string.Format((IFormatProvider) CultureInfo.InvariantCulture, "{0}: {1}", new object[2]
      {
        nameof (ChangeProjectAliasesActionDescription),
        m_IsDisposed ? (object) "Disposed" : (object) string.Format((IFormatProvider) CultureInfo.InvariantCulture, "{0} value(s)", m_Aliases.Count)
      });
    }
  }
}
