using System;

namespace BaseFramework.Modeling.Restoration
{
    /// <summary>
    ///     Defines the instance for undo - redo operation sets.
    /// </summary>
    public interface IUndoRedoElement : IDisposable
    {
        /// <summary>
        ///     Performs the undone operation.
        /// </summary>
        void Do();
        /// <summary>
        ///     Undoes the performed operation.
        /// </summary>
        void Undo();
    }
}
