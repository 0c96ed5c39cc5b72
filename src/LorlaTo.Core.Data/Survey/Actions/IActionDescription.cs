/*
 * Contract for reversible, disposable edits that History runs, undoes and redoes.
 */
using System;

namespace LorlaTo.Core.Data.Survey.Actions
{
  public interface IActionDescription : IDisposable
  {
    void Do();

    void Undo();
  }
}
