using System;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Views.Controls
{
    /// <summary>
    /// Класс, описывающий аргументы события для наборов контуров карты обзора.
    /// </summary>
    public class MapViewElementEventArgs : EventArgs
    {
        #region Конструкторы

        /// <summary>
        /// <para>
        /// инициализирует новый экземпляр класса.
        /// </para>
        /// </summary>
        /// <param name="element">
        /// <c>element</c>, устанавливаемое значение для <see cref="Element"/>.
        /// </param>
        public MapViewElementEventArgs(MapViewElement element)
        {
            // Null is rejected, so handlers can rely on Element never being null.
            if (ReferenceEquals(null, element))
                throw new ParameterException("element", element);

            m_Element = element;
        }

        #endregion

        #region Переопределённые методы

        /// <summary>
        /// <para>
        /// Метод, осуществляющий формирование текстового представления объекта, которое включает имя типа
        /// и значения свойств:
        /// <list type="bullet">
        /// <item><see cref="Element"/>;</item>
        /// </list>.
        /// </para>
        /// </summary>
        public override string ToString()
        {
            return string.Format
            (
                "{0}: {1} = {2}",
                nameof(MapViewElementEventArgs),
                "Element",
                m_Element
            );
        }

        #endregion

        #region Свойства

        /// <summary>
        /// Контур карты обзора.
        /// </summary>
        /// <value>Устанавливаемое значение для <c>Element</c></value>.
        public MapViewElement Element
        {
            get
            {
                return m_Element;
            }
        }

        #endregion

        #region Закрытые члены-данные

        private readonly MapViewElement m_Element;

        #endregion
    }
}
