using BaseFramework.Diagnostics;

namespace BaseFramework.Modeling.Scenarios
{
    /// <summary>
    /// Предоставляет данные для событий, представляющие уведомление о старте и обработке сценария.
    /// </summary>
    /// <typeparam name="TDetails">Тип информации, связанной с сценарием.</typeparam>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class ScenarioEventArgs<TDetails> : System.EventArgs where TDetails : class
    {
        /// <summary>
        /// Инициализирует новый экземпляр.
        /// </summary>
        /// <param name="details">Информация сценария или null, если не используется.</param>
        public ScenarioEventArgs(TDetails details = null)
        {
            // Details can be null, and the type adds no validation or copying.
            m_Details = details;
        }

        /// <summary>
        /// Возвращает информацию сценария.
        /// </summary>
        /// <value>Информация сценария или null.</value>
        public TDetails Details => m_Details;

        /// <summary>
        /// Возвращает отладочную отображаемую строку-представление объекта, используемую в окне отладчика диагностики.
        /// </summary>
        /// <returns>Отладочная отображаемая строка-представление объекта.</returns>
        private string GetDebuggerDisplay()
        {
            return DebuggerDisplayHelper.GetDebugName(this);
        }

        private readonly TDetails m_Details;
    }
}
