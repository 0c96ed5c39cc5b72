using System;

namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Represents result of the operation that user confirmed to wait.
    /// </summary>
    public class WaitResult
    {
        /// <summary>
        /// Holds whatever the awaited operation produced. It is untyped, so callers must cast it,
        /// and it may be null when the operation was cancelled or failed.
        /// </summary>
        private readonly object m_Result;

        /// <summary>
        /// Gets result of the operation that user confirmed to wait.
        /// </summary>
        public object Result => this.m_Result;

        /// <summary>
        /// Cancelled and failed are two separate flags. The constructor does not stop both from
        /// being true, so callers should check each flag on its own.
        /// </summary>
        private readonly bool m_IsOperationCancelled;

        /// <summary>
        /// Gets a value indicting whether the operation is cancelled or not
        /// </summary>
        public bool IsOperationCancelled => this.m_IsOperationCancelled;

        private readonly bool m_IsOperationFailed;

        /// <summary>
        /// Gets a value indicting whether the operation is failed or not
        /// </summary>
        public bool IsOperationFailed => this.m_IsOperationFailed;

        /// <summary>
        /// Set only when a caller passes an exception. A result marked as failed can still have
        /// null here, because the exception parameter defaults to null.
        /// </summary>
        private readonly Exception m_OperationFailureDetails;

        /// <summary>
        /// Gets details of operation failure.
        /// </summary>
        public Exception OperationFailureDetails => this.m_OperationFailureDetails;

        /// <summary>
        /// Initializes a new instance of the WaitResult class.
        /// </summary>
        /// <param name="result">Result of the operation that user confirmed to wait.</param>
        /// <param name="cancelled">Value indicting whether the operation is cancelled or not.</param>
        /// <param name="failed">Value indicting whether the operation is failed or not.</param>
        /// <param name="exception">Details of operation failure.</param>
        public WaitResult(object result, bool cancelled, bool failed, Exception exception = null)
        {
            // Stores the arguments as given, with no check between them. All fields are readonly,
            // so the outcome cannot change after the object is built.
            this.m_Result = result;
            this.m_IsOperationCancelled = cancelled;
            this.m_IsOperationFailed = failed;
            this.m_OperationFailureDetails = exception;
        }
    }
}
