using System;
using BaseFramework.Diagnostics;

namespace BaseFramework.Modeling.Scenarios
{
    /// <summary>
    /// Предоставляет данные для события <see cref="ScenarioRunner.ScenarioInterrupted"/>.
    /// </summary>
    /// <typeparam name="TEnum">Перечисление типа, указывающего действие, которое может выполнить пользователь во время приостановки сценария.</typeparam>
    /// <typeparam name="TDetails">Тип информации, связанной с нарушенным сценарием.</typeparam>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class ScenarioInterruptedEventArgs<TEnum, TDetails> : EventArgs where TEnum : Enum where TDetails : class
    {
        /// <summary>
        /// Инициализирует новый экземпляр.
        /// </summary>
        /// <param name="decision">Действие пользователя.</param>
        /// <param name="details">Информация нарушенного сценария или null, если не используется.</param>
        /// <exception cref="Exceptions.ParameterException"><paramref name="decision"/> не определён.</exception>
        public ScenarioInterruptedEventArgs(TEnum decision, TDetails details = null)
        {
            // The decision must be a named member of TEnum. Enum.IsDefined rejects combined flag
            // values that have no name of their own.
            if (!Enum.IsDefined(typeof(TEnum), decision))
                throw new Exceptions.ParameterException(nameof(decision), decision);
            m_UserDecision = decision;
            // By default the decision is not remembered; a handler has to set IsRememberNeeded
            // explicitly.
            m_IsRememberNeeded = false;
            m_Details = details;
        }

        /// <summary>
        /// Возвращает или задаёт действие пользователя.
        /// </summary>
        /// <value>Действие пользователя.</value>
        public TEnum UserDecision
        {
            get
            {
                return m_UserDecision;
            }
            // The setter has no IsDefined check, unlike the constructor, so a handler can store
            // any value of TEnum.
            set
            {
                m_UserDecision = value;
            }
        }

        /// <summary>
        /// Возвращает или задаёт признак запоминания действия пользователя для нарушенного сценария.
        /// </summary>
        /// <value>Значение false, если такое запоминание не нужно (попутно отменяется любое ранее сделанное запоминание), или true в противном случае.</value>
        public bool IsRememberNeeded
        {
            get
            {
                return m_IsRememberNeeded;
            }
            // Per its documented meaning, setting false also clears any decision remembered
            // earlier for this scenario.
            set
            {
                m_IsRememberNeeded = value;
            }
        }

        /// <summary>
        /// Возвращает информацию нарушенного сценария.
        /// </summary>
        /// <value>Информация нарушенного сценария или null.</value>
        public TDetails Details => m_Details;

        /// <summary>
        /// Возвращает отладочную отображаемую строку-представление объекта, используемую в окне отладчика диагностики.
        /// </summary>
        /// <returns>Отладочная отображаемая строка-представление объекта.</returns>
        private string GetDebuggerDisplay()
        {
            return DebuggerDisplayHelper.GetDebugName(this).AndNamed(nameof(UserDecision), m_UserDecision, false,
                true).AndNamed(nameof(IsRememberNeeded), m_IsRememberNeeded, false, true);
        }

        private TEnum m_UserDecision;
        private bool m_IsRememberNeeded;
        private readonly TDetails m_Details;
    }
}
