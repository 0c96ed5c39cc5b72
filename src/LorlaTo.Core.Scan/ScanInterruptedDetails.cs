namespace LorlaTo.Core.Scan
{
    using System;
    using System.Diagnostics;
    using BaseFramework.Diagnostics;
    using BaseFramework.Exceptions;

    /// <summary>
    /// <para>Provides the details for an interrupted scan.</para>
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class ScanInterruptedDetails
    {
        /// <summary>
        /// All fields are readonly, so an instance never changes after construction.
        /// </summary>
        private readonly ScanErrorType m_Error;
        private readonly string m_Message;
        private readonly ScanProgress m_Progress;
        private readonly object m_Context;

        /// <summary>
        /// <para>Gets the error type of the scan interruption.</para>
        /// </summary>
        public ScanErrorType Error
        {
            get
            {
                return this.m_Error;
            }
        }

        /// <summary>
        /// <para>Gets the error message of the scan interruption.</para>
        /// </summary>
        public string Message
        {
            get
            {
                return this.m_Message;
            }
        }

        /// <summary>
        /// <para>Gets the progress details.</para>
        /// </summary>
        public ScanProgress Progress
        {
            get
            {
                return this.m_Progress;
            }
        }

        /// <summary>
        /// <para>Gets the context of the scan.</para>
        /// </summary>
        public object Context
        {
            get
            {
                return this.m_Context;
            }
        }

        /// <summary>
        /// <para>Initializes a new instance of the <see cref="ScanInterruptedDetails" /> class.</para>
        /// </summary>
        /// <param name="error">The error type of the scan interruption.</param>
        /// <param name="message">The error message of the scan interruption.</param>
        /// <param name="progress">The progress of the scan.</param>
        /// <param name="context">The context of the scan.</param>
        /// <exception cref="ParameterException">
        /// <para>Argument <paramref name="error" /> is invalid.</para>
        /// <para>Argument <paramref name="message" /> is null.</para>
        /// <para>Argument <paramref name="progress" /> is null.</para>
        /// </exception>
        public ScanInterruptedDetails(ScanErrorType error, string message, ScanProgress progress, object context)
        {
            // Enum.IsDefined rejects a value cast from an int that matches no named member.
            if (!Enum.IsDefined(typeof (ScanErrorType), error))
                throw new ParameterException(nameof (error), error);
            // Message must be non-null, though an empty string is accepted.
            if (null == message)
                throw new ParameterException(nameof (message), message);
            if (progress == null)
                throw new ParameterException(nameof (progress), progress);

            this.m_Error = error;
            this.m_Message = message;
            this.m_Progress = progress;
            // Context is the only argument allowed to be null.
            this.m_Context = context;
        }


        private string GetDebuggerDisplay()
        {
            return (string) DebuggerDisplayHelper.GetDebugName(this).AndNamed(nameof (Error), this.Error, false, true).AndNamed(nameof (Message), this.Message, false, true);
        }
    }
}
