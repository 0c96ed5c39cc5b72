using System;
using System.Linq;

namespace BaseFramework.Modeling.Restoration
{
    /// <summary>
    /// Реализует операции отмены и повтора для составного действия, включающего заданные
    /// <see cref="IUndoRedoElement"/>.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class AggregateUndoRedoElement : IUndoRedoElement
    {
        /// <summary>
        /// Инициализирует новый экземпляр.
        /// </summary>
        /// <param name="elements">Отменяемые и повторяемые элементы.</param>
        /// <exception cref="Exceptions.ParameterException"><paramref name="elements"/> равен null.
        /// <para>-или-</para>
        /// <paramref name="elements"/> включает null.</exception>
        public AggregateUndoRedoElement(params IUndoRedoElement[] elements)
        {
            // The array is copied, so later changes to the caller's array do not affect this
            // instance.
            if ((elements == null) || elements.Any(o => o == null))
                throw new Exceptions.ParameterException(nameof(elements), elements);
            m_IsDisposed = false;
            m_UndoRedoElements = new IUndoRedoElement[elements.Length];
            elements.CopyTo(m_UndoRedoElements, 0);
        }

        /// <summary>
        /// Освобождает текущий экземпляр и его подчинённые элементы.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                // Disposing this instance also disposes every child, so the same child must not be
                // shared with another owner.
                for (int k = 0; k < m_UndoRedoElements.Length; k++)
                    m_UndoRedoElements[k].Dispose();
                m_UndoRedoElements = null;
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Выполняет повтор заданного действия в последовательном порядке, сначала подчиненных элементов.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Состояние объекта отмечено как удалённое.</exception>
        public void Do()
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException(nameof(AggregateUndoRedoElement));
            // Children are redone in the given order and undone in reverse order, so each child's
            // undo sees the state its own redo left.
            for (int k = 0; k < m_UndoRedoElements.Length; k++)
                m_UndoRedoElements[k].Do();
        }

        /// <summary>
        /// Выполняет отмену заданного действия в обратном последовательному порядке, сначала подчиненных элементов.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Состояние объекта отмечено как удалённое.</exception>
        public void Undo()
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException(nameof(AggregateUndoRedoElement));
            // If a child throws, the remaining children are not undone.
            for (int k = m_UndoRedoElements.Length - 1; 0 <= k; k--)
                m_UndoRedoElements[k].Undo();
        }

        /// <summary>
        /// Возвращает отладочную отображаемую строку-представление объекта, используемую в окне отладчика диагностики.
        /// </summary>
        /// <returns>Отладочная отображаемая строка-представление объекта.</returns>
        private string GetDebuggerDisplay()
        {
            return Diagnostics.DebuggerDisplayHelper.GetDebugName(this).And(
                m_IsDisposed ? "Disposed" : string.Format("{0} action(s)", m_UndoRedoElements.Length), false, true);
        }

        private bool m_IsDisposed;
        private IUndoRedoElement[] m_UndoRedoElements;
    }

    /// <summary>
    /// Реализует базовые операции отмены и повтора для заданного типа делегата.
    /// </summary>
    /// <typeparam name="TDelegate">Тип делегата.</typeparam>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class GenericUndoRedoElement<TDelegate> : IUndoRedoElement where TDelegate : Delegate
    {
        /// <summary>
        /// Инициализирует новый экземпляр.
        /// </summary>
        /// <param name="undo">Делегат отмены.</param>
        /// <param name="redo">Делегат повтора.</param>
        /// <param name="params">Параметры, передаваемые обоим делегатам.</param>
        public GenericUndoRedoElement(TDelegate undo, TDelegate redo, params object[] @params)
        {
            m_Undo = undo;
            m_Redo = redo;
            m_Params = @params;
        }

        /// <summary>
        /// Освобождает текущий экземпляр.
        /// </summary>
        public void Dispose()
        {
            if (!m_IsDisposed)
            {
                // After disposal, Do and Undo throw ObjectDisposedException instead of failing on
                // a null delegate.
                m_Undo = null;
                m_Redo = null;
                m_Params = null;
                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Выполняет повтор заданного действия.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Состояние объекта отмечено как удалённое.</exception>
        public void Do()
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException(nameof(GenericUndoRedoElement<TDelegate>));
            // Redo and undo get the same parameter array. Errors come back wrapped in
            // TargetInvocationException by DynamicInvoke.
            m_Redo.DynamicInvoke(m_Params);
        }

        /// <summary>
        /// Выполняет отмену заданного действия.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Состояние объекта отмечено как удалённое.</exception>
        public void Undo()
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException(nameof(GenericUndoRedoElement<TDelegate>));
            m_Undo.DynamicInvoke(m_Params);
        }

        /// <summary>
        /// Возвращает отладочную отображаемую строку-представление объекта, используемую в окне отладчика диагностики.
        /// </summary>
        /// <returns>Отладочная отображаемая строка-представление объекта.</returns>
        private string GetDebuggerDisplay()
        {
            return Diagnostics.DebuggerDisplayHelper.GetDebugName(this).And(m_IsDisposed ? "Disposed" : string.Empty,
                false, true);
        }

        private bool m_IsDisposed;
        private TDelegate m_Undo;
        private TDelegate m_Redo;
        private object[] m_Params;
    }
}
