using System;

namespace BaseFramework.Modeling.Restoration
{
    /// <summary>
    /// Хранит данные, необходимые для выполнения операций отмены и повтора <see cref="IUndoRedoElement"/>.
    /// </summary>
    /// <typeparam name="TObject">Тип этих данных.</typeparam>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public readonly struct UndoRedoPair<TObject> : IEquatable<UndoRedoPair<TObject>>
    {
        /// <summary>
        /// Инициализирует новый экземпляр.
        /// </summary>
        /// <param name="undo">Данные операции отмены.</param>
        /// <param name="redo">Данные операции повтора.</param>
        public UndoRedoPair(TObject undo, TObject redo)
        {
            m_Undo = undo;
            m_Redo = redo;
        }

        /// <summary>
        /// Возвращает данные операции отмены.
        /// </summary>
        /// <value>Данные операции отмены.</value>
        public TObject Undo => m_Undo;

        /// <summary>
        /// Возвращает данные операции повтора.
        /// </summary>
        /// <value>Данные операции повтора.</value>
        public TObject Redo => m_Redo;

        /// <summary>
        /// Выполняет деконструкцию объекта в кортеж.
        /// </summary>
        /// <param name="undo">Данные операции отмены, полученные из текущего экземпляра.</param>
        /// <param name="redo">Данные операции повтора, полученные из текущего экземпляра.</param>
        public void Deconstruct(out TObject undo, out TObject redo)
        {
            undo = m_Undo;
            redo = m_Redo;
        }

        /// <inheritdoc/>
        public override bool Equals(object instance)
        {
            if (instance is UndoRedoPair<TObject> pair)
                return Equals(pair);
            return false;
        }

        /// <inheritdoc/>
        public bool Equals(UndoRedoPair<TObject> instance)
        {
            // The static object.Equals is used, so null fields compare equal, and value-type data
            // is boxed.
            return Equals(m_Undo, instance.m_Undo) && Equals(m_Redo, instance.m_Redo);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return Hashing.Calc(m_Undo, m_Redo);
        }

        /// <summary>
        /// Возвращает отладочную отображаемую строку-представление объекта, используемую в окне отладчика диагностики.
        /// </summary>
        /// <returns>Отладочная отображаемая строка-представление объекта.</returns>
        private string GetDebuggerDisplay()
        {
            return Diagnostics.DebuggerDisplayHelper.GetDebugName(this).AndNamed(nameof(Undo), m_Undo, false,
                true).AndNamed(nameof(Redo), m_Redo, false, true);
        }

        private readonly TObject m_Undo;
        private readonly TObject m_Redo;
    }
}
