using BaseFramework.Diagnostics;

namespace BaseFramework.Modeling.Scenarios
{
    /// <summary>
    /// Представляет данные для события <see cref="ScenarioRunner.ProgressChanged"/>.
    /// </summary>
    /// <typeparam name="TDetails">Тип информации, связанной с сценарием.</typeparam>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class ScenarioProgressChangedEventArgs<TDetails> : System.EventArgs where TDetails : class
    {
        /// <summary>
        /// Инициализирует новый экземпляр.
        /// </summary>
        /// <param name="total">Общее количество работы.</param>
        /// <param name="done">Количество выполненной работы.</param>
        /// <param name="details">Информация сценария или null, если не используется.</param>
        /// <exception cref="Exceptions.ParameterException"><paramref name="total"/> отрицательное.
        /// <para>-или-</para>
        /// <paramref name="done"/> отрицательное или больше, чем <paramref name="total"/>.</exception>
        public ScenarioProgressChangedEventArgs(int total, int done, TDetails details = null)
        {
            // Total may be 0, and done must lie in the range 0 to total.
            if (total < 0)
                throw new Exceptions.ParameterException(nameof(total), total);
            if ((done < 0) || (total < done))
                throw new Exceptions.ParameterException(nameof(done), done);
            m_Total = total;
            m_Done = done;
            // This is a fraction, not a percentage: 3 of 12 gives 0.25. With total 0 and done 0 it
            // gives NaN.
            m_ProgressPercentage = (double)m_Done / (double)m_Total;
            m_Details = details;
        }

        /// <summary>
        /// Возвращает общее количество работы.
        /// </summary>
        /// <value>Общее количество работы.</value>
        public int Total => m_Total;

        /// <summary>
        /// Возвращает количество выполненной работы.
        /// </summary>
        /// <value>Количество выполненной работы.</value>
        public int Done => m_Done;

        /// <summary>
        /// Возвращает прогресс в процентах, как число в диапазоне [0, 1].
        /// </summary>
        /// <value>Прогресс в процентах.</value>
        public double ProgressPercentage => m_ProgressPercentage;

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
            return DebuggerDisplayHelper.GetDebugName(this).And(
                string.Format("{0} / {1} ({2:#0.##} %)", Done, Total, ProgressPercentage), false, true);
        }

        private readonly int m_Total;
        private readonly int m_Done;
        private readonly double m_ProgressPercentage;
        private readonly TDetails m_Details;
    }
}
