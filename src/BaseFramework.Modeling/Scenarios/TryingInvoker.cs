using System;
using System.Collections.Generic;
using System.Reflection;
using BaseFramework.Diagnostics;

namespace BaseFramework.Modeling.Scenarios
{
    /// <summary>
    /// Представляет механизм выполнения операции, требующей нескольких попыток.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class TryingInvoker
    {
        /// <summary>
        /// Инициализирует новый экземпляр.
        /// </summary>
        /// <param name="attempts">Количество попыток выполнения операции.</param>
        /// <param name="debug"><see cref="IDebug"/> для отладки или null, если не используется.</param>
        /// <param name="importance">Важность отладочных сообщений.</param>
        /// <exception cref="Exceptions.ParameterException"><paramref name="attempts"/> отрицательное.
        /// <para>-или-</para>
        /// <paramref name="importance"/> не определена.</exception>
        public TryingInvoker(int attempts, IDebug debug = null, ImportanceType importance = ImportanceType.Debug)
        {
            // Zero attempts are allowed.
            if (attempts < 0)
                throw new Exceptions.ParameterException(nameof(attempts), attempts);
            if (!Enum.IsDefined(typeof(ImportanceType), importance))
                throw new Exceptions.ParameterException(nameof(importance), importance);
            m_AttemptCount = attempts;
            m_Debug = debug;
            m_Importance = importance;
        }

        /// <summary>
        /// Возвращает и задаёт количество попыток выполнения операции.
        /// </summary>
        /// <value>Количество попыток выполнения операции.</value>
        /// <exception cref="Exceptions.PropertyAssignmentException">Свойство присваивается отрицательное значение.</exception>
        public int AttemptCount
        {
            get
            {
                return m_AttemptCount;
            }
            set
            {
                if (value < 0)
                    throw new Exceptions.PropertyAssignmentException(value, nameof(AttemptCount));
                m_AttemptCount = value;
            }
        }

        /// <summary>
        /// Выполняет операцию с несколькими попытками с заданными параметрами.
        /// </summary>
        /// <typeparam name="TResult">Тип возвращаемого значения операции.</typeparam>
        /// <param name="operation">Операция.</param>
        /// <param name="arguments">Параметры операции.</param>
        /// <returns>Результат выполнения операции.</returns>
        /// <exception cref="Exceptions.ParameterException"><paramref name="operation"/> равен null.
        /// <para>-или-</para>
        /// <paramref name="arguments"/> равен null.</exception>
        /// <exception cref="AggregateException">Все попытки выполнения операции завершились ошибками.</exception>
        /// <exception cref="OperationCanceledException">Операция была отменена.</exception>
        public TResult InvokeOperation<TResult>(Delegate operation, params object[] arguments)
        {
            if (operation == null)
                throw new Exceptions.ParameterException(nameof(operation), operation);
            if (arguments == null)
                throw new Exceptions.ParameterException(nameof(arguments), arguments);
            TResult res = default;
            // Each failed attempt adds one entry. The call fails only when every attempt failed,
            // which is the case when the list holds AttemptCount entries.
            List<Exception> list = new List<Exception>(AttemptCount);
            int k;
            // AttemptCount is read on every pass, so changing it from another thread while the
            // loop runs changes how many attempts are made.
            for (k = 0; k < AttemptCount; k++)
            {
                try
                {
                    m_Debug?.Log(m_Importance, string.Format("{0}: Attempt {1} to perform the operation.",
                        nameof(TryingInvoker), k + 1));
                    // DynamicInvoke wraps exceptions from the operation in
                    // TargetInvocationException, and the cast throws if the result is not a
                    // TResult. Both land in the general catch below and count as failed attempts.
                    res = (TResult)operation.DynamicInvoke(arguments);
                    m_Debug?.Log(m_Importance, $"{nameof(TryingInvoker)}: The operation has been successfully completed.");
                }
                catch (TargetInvocationException ex) when (ex.InnerException is OperationCanceledException ex0)
                {
                    throw new OperationCanceledException($"{nameof(TryingInvoker)}: The operation was canceled.", ex, ex0.CancellationToken);
                }
                catch (Exception ex)
                {
                    m_Debug?.Log(ImportanceType.Warning, ex,
                        $"{nameof(TryingInvoker)}: An error occurred while performing the operation.");
                    // The unwrapped inner exception is stored, so the aggregate holds the
                    // operation's own errors rather than the reflection wrapper.
                    list.Add(ex.InnerException ?? ex);
                    continue;
                }
                break;
            }
            // With AttemptCount 0 the list is empty and its count equals 0, so an
            // AggregateException with no inner errors is thrown and the operation is never run.
            if (list.Count != AttemptCount)
                return res;
            throw new AggregateException(list);
        }

        /// <summary>
        /// Возвращает отладочную отображаемую строку-представление объекта, используемую в окне отладчика диагностики.
        /// </summary>
        /// <returns>Отладочная отображаемая строка-представление объекта.</returns>
        private string GetDebuggerDisplay()
        {
            return DebuggerDisplayHelper.GetDebugName(this).AndNamed(nameof(AttemptCount), m_AttemptCount, false, true);
        }

        private readonly IDebug m_Debug;
        private readonly ImportanceType m_Importance;
        private int m_AttemptCount;
    }
}
