using System.Collections.Generic;

using BaseFramework.Modeling.Restoration;

namespace LorlaTo.Controls {
  /// <summary>
  /// Provides methods allowing committing programming state.
  /// </summary>
  public class CompositeUndoRedoElement : IUndoRedoElement {
    #region Fields
    private readonly List<IUndoRedoElement> m_Elements;
    private bool m_IsDisposed;
    #endregion

    #region Lifecycle
    /// <summary>
    /// The elements are copied, so later changes to the source collection do not affect this group.
    /// </summary>
    public CompositeUndoRedoElement(IEnumerable<IUndoRedoElement> elements) {
      this.m_Elements = new List<IUndoRedoElement>(elements);
      this.m_IsDisposed = false;
    }
    #endregion

    #region Other
    /// <summary>
    /// Reverts the state to the recent committed state.
    /// </summary>
    public void Do() {
      // Redo runs in list order. Undo runs in reverse, so later steps are undone before the steps
      // they depend on.
      if (!this.m_IsDisposed)
        foreach (IUndoRedoElement element in this.m_Elements)
          element.Do();
    }

    /// <summary>
    /// Restores state to value that it had since the latest roll-back.
    /// </summary>
    public void Undo() {
      if (!this.m_IsDisposed)
        for (int i = this.m_Elements.Count - 1; 0 <= i; i--)
          this.m_Elements[i].Undo();
    }

    /// <summary>
    /// Disposes resources of composite undo-redo elements.
    /// </summary>
    public void Dispose() {
      // Guarded so that a second Dispose does not dispose the children twice. After disposal, Do
      // and Undo do nothing.
      if (!this.m_IsDisposed) {
        foreach (IUndoRedoElement element in this.m_Elements)
          element.Dispose();
        this.m_Elements.Clear();
        this.m_IsDisposed = true;
      }
    }
    #endregion
  }
}
