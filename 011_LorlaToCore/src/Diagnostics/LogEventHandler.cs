using System;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Core.Diagnostics
{
    /// <summary>
    /// Represents the method that will handle the Logged event of LorlaTo.Core.Diagnostics.Debugger object.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="args">An System.EventArgs object that contains the event data.</param>
    /// <include file="Documentation/Comments.xml" path="Comments/Delegates/*" />
    public delegate void LogEventHandler(object sender, LogEventArgs args);

    /// <summary>
    /// Represents additional data to log event messages.
    /// </summary>
    public sealed class LogEventArgs : EventArgs
    {
        /// <summary>
        /// String representation of the log record.
        /// </summary>
        private readonly string m_FormattedRecord;

        /// <summary>
        /// String representation of the log record.
        /// </summary>
        public string FormattedRecord
        {
            get { return m_FormattedRecord; }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="LogEventArgs"/> class.
        /// </summary>
        /// <param name="formatted">String representation of the log record.</param>
        /// <exception cref="LorlaTo.Core.Exceptions.ParameterException">If param formatted is null.</exception>
        /// <include file="Documentation/Comments.xml" path="Comments/Constructors/*" />
        public LogEventArgs(string formatted)
        {
            // A null text is rejected here, so FormattedRecord is never null for subscribers.
            if (formatted == null)
                throw new ParameterException("formatted", formatted);
            m_FormattedRecord = formatted;
        }

        /// <summary>
        /// Returns a string, representing the instance.
        /// </summary>
        /// <returns>A string that represents the instance.</returns>
        /// <include file="Documentation/Comments.xml" path="Comments/SpecializedToString/*" />
        public override string ToString()
        {
            return "LogEventArgs: " + m_FormattedRecord;
        }
    }
}
