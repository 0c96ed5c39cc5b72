using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace BaseFramework.Modeling
{
    /// <summary>
    /// Представляет собой данные события <see cref="INotifyingPropertyChanged.PropertyChanged"/>.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class NotifyingPropertyChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Инициализирует новый экземпляр с заданным именем свойства.
        /// </summary>
        /// <param name="name">Имя изменившегося свойства.</param>
        public NotifyingPropertyChangedEventArgs(string name)
        {
            // A null name is rejected; an empty name is accepted.
            if (name == null)
                throw new Exceptions.ParameterException(nameof(name), name);
            m_PropertyName = name;
        }

        /// <summary>
        /// Возвращает имя изменившегося свойства.
        /// </summary>
        /// <value>Имя изменившегося свойства.</value>
        public string PropertyName => m_PropertyName;

        /// <summary>
        /// Возвращает отладочную отображаемую строку-представление объекта, используемую в окне отладчика диагностики.
        /// </summary>
        /// <returns>Отладочная отображаемая строка-представление объекта.</returns>
        private string GetDebuggerDisplay()
        {
            return Diagnostics.DebuggerDisplayHelper.GetDebugName(this).AndNamed(nameof(PropertyName), PropertyName, false,
                true);
        }

        private readonly string m_PropertyName;
    }

    // Исключение, сигнализирующее, что попытка модификации состояния объекта недопустима в связи с тем, что состояние
    // объекта заморожено.
    /// <summary>
    /// Представляет <see cref="System.Exception"/>, сигнализирующее, что попытка модификации состояния объекта недопустима в связи с тем, что состояние
    /// объекта заморожено.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class ObjectFrozenException : Exception
    {
        /// <summary>
        /// Инициализирует новый экземпляр.
        /// </summary>
        /// <param name="message">Описание <see cref="System.Exception"/> или значение null.</param>
        /// <param name="innerException">Внутреннее <see cref="System.Exception"/> или значение null.</param>
        public ObjectFrozenException(string message = null, Exception innerException = null)
            : base(message ?? "The object is frozen.", innerException)
        { }

        /// <summary>
        /// Инициализирует новый экземпляр.
        /// </summary>
        /// <param name="info">Содержит сведения <see cref="T:System.Runtime.Serialization.SerializationInfo" />, необходимые для сериализации или десериализации.</param>
        /// <param name="context">Содержит сведения <see cref="T:System.Runtime.Serialization.StreamingContext" />, необходимые для сериализации или десериализации.</param>
        protected ObjectFrozenException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
                throw new Exceptions.ParameterException(nameof(info), info);
        }

        /// <summary>
        /// Возвращает данные сериализации для <see cref="System.Exception"/>и дополнительные сведения о создателе <see cref="System.Exception"/>.
        /// </summary>
        /// <param name="info">Объект, предназначенный для хранения сериализованных данных об объекте.</param>
        /// <param name="context">Информация о контексте источника и назначения для этой сериализации.</param>
        /// <exception cref="Exceptions.ParameterException"><paramref name="info"/> равно null.</exception>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new Exceptions.ParameterException(nameof(info), info);
            // The type adds no fields of its own, so the base data is all that is serialized.
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Возвращает отладочную отображаемую строку-представление объекта, используемую в окне отладчика диагностики.
        /// </summary>
        /// <returns>Отладочная отображаемая строка-представление объекта.</returns>
        private string GetDebuggerDisplay()
        {
            return Diagnostics.DebuggerDisplayHelper.GetDebugName(this);
        }
    }
}
