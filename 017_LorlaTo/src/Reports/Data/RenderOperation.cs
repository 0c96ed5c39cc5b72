namespace LorlaTo.Reports.Data
{
    using System;
    using BaseFramework.Core.Exceptions;

    /// <summary>
    /// Represents an operation of rendering a heat map to an image.
    /// </summary>
    public class RenderOperation
    {
        /// <summary>
        /// Render operation to call.
        /// </summary>
        private readonly Delegate m_Operation;

        /// <summary>
        /// Parameters of a render operation delegate.
        /// </summary>
        private readonly object[] m_Parameters;

        /// <summary>
        /// Creates a new instance of <see cref="RenderOperation"/> class.
        /// </summary>
        /// <param name="operation">
        /// Render operation delegate.
        /// </param>
        /// <param name="parameters">
        /// Parameters of a render operation delegate.
        /// </param>
        public RenderOperation(Delegate operation, params object[] parameters)
        {
            if (operation == null)
            {
                throw new ParameterException("operation", operation);
            }
            
            // The params array may be empty for a delegate with no arguments, but it may not be
            // null.
            if (parameters == null)
            {
                throw new ParameterException("parameters", parameters);
            }

            m_Operation = operation;
            m_Parameters = parameters;
        }

        /// <summary>
        /// Invokes a render operation.
        /// </summary>
        /// <typeparam name="TResult">
        /// Type of a render operation result.
        /// </typeparam>
        /// <returns>
        /// Render operation result object.
        /// </returns>
        public TResult InvokeOperation<TResult>()
        {
            try
            {
                // DynamicInvoke uses late binding. The parameter count and types are checked only
                // at this call, and a mismatch or wrong TResult surfaces as an exception at this
                // point.
                return (TResult)m_Operation.DynamicInvoke(m_Parameters);
            }
            catch (Exception e)
            {
                // Every failure is wrapped in RuntimeException, including the
                // TargetInvocationException that carries the delegate's own error and a failed
                // cast. Callers catch one type.
                throw new RuntimeException(e);
            }
        }
    }
}
