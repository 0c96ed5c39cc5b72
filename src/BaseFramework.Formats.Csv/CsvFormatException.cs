namespace BaseFramework.Formats.Csv
{
    using BaseFramework.Diagnostics;
    using BaseFramework.Exceptions;
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a CSV format error.
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class CsvFormatException : Exception, ISerializable
    {
        /// <summary>
        /// Defines type of error.
        /// </summary>
        private readonly CsvFormatErrorType m_Error;
        /// <summary>
        /// Defines a line where error is occurred.
        /// </summary>
        private readonly int m_Line;
        /// <summary>
        /// Decines a position within a line where error is occurred.
        /// </summary>
        private readonly int m_Position;

        /// <summary>
        /// Gets type of error.
        /// </summary>
        public CsvFormatErrorType Error => m_Error;

        /// <summary>
        /// Gets a line where error is occurred.
        /// </summary>
        public int Line => m_Line;

        /// <summary>
        /// Gets a position within a line where error is occurred.
        /// </summary>
        public int Position => m_Position;

        /// <summary>
        /// Initialized a new instance of CSV format error.
        /// </summary>
        /// <param name="error">An error type.</param>
        /// <param name="line">A line where the error was defined (0 for a first line).</param>
        /// <param name="position">A position within a line where the error was defined (0 for a first position).</param>
        public CsvFormatException(CsvFormatErrorType error, int line, int position)
            : base()
        {
            // The error type must be a named member of the enumeration; a cast integer such as
            // (CsvFormatErrorType)99 is rejected here rather than stored.
            if (!Enum.IsDefined(typeof(CsvFormatErrorType), error))
                throw new ParameterException(nameof(error), error);
            // Line and position are zero-based, so zero is valid and only negative values are
            // refused.
            if (line < 0)
                throw new ParameterException(nameof(line), line);
            if (position < 0)
                throw new ParameterException(nameof(position), position);

            // The three fields are readonly and set only after all checks pass, so a constructed
            // instance never carries an invalid type or a negative coordinate.
            m_Error = error;
            m_Line = line;
            m_Position = position;
        }

        /// <summary>
        /// Initializes a new instance of CSV format error.
        /// </summary>
        /// <param name="error">An error type.</param>
        /// <param name="line">A line where the error was defined (0 for a first line).</param>
        /// <param name="position">A position within a line where the error was defined (0 for a first position).</param>
        /// <param name="message">A description of the error.</param>
        public CsvFormatException(CsvFormatErrorType error, int line, int position, string message)
            : base(message)
        {
            // Same validation as the message-less constructor; the base message is already set by
            // the time this runs.
            if (!Enum.IsDefined(typeof(CsvFormatErrorType), error))
                throw new ParameterException(nameof(error), error);
            if (line < 0)
                throw new ParameterException(nameof(line), line);
            if (position < 0)
                throw new ParameterException(nameof(position), position);

            m_Error = error;
            m_Line = line;
            m_Position = position;
        }

        /// <summary>
        /// Initializes a new instance of CSV format error.
        /// </summary>
        /// <param name="error">An error type.</param>
        /// <param name="line">A line where the error was defined (0 for a first line).</param>
        /// <param name="position">A position within a line where the error was defined (0 for a first position).</param>
        /// <param name="message">A description of the error.</param>
        /// <param name="innerException">An inner exception of the error.</param>
        public CsvFormatException(CsvFormatErrorType error, int line, int position, string message, Exception innerException)
            : base(message, innerException)
        {
            // Same validation as the other constructors; the inner exception is passed to the base
            // unchecked.
            if (!Enum.IsDefined(typeof(CsvFormatErrorType), error))
                throw new ParameterException(nameof(error), error);
            if (line < 0)
                throw new ParameterException(nameof(line), line);
            if (position < 0)
                throw new ParameterException(nameof(position), position);

            m_Error = error;
            m_Line = line;
            m_Position = position;
        }

        /// <summary>
        /// Initializes a new instance of CSV format error.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        protected CsvFormatException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The base constructor has already run with this info, so this check only guards the
            // reads below.
            if (info == null) throw new ParameterException(nameof(info), info);

            // The keys "Error", "Line" and "Position" must match those written in GetObjectData,
            // or deserialization fails on a missing entry.
            m_Error = (CsvFormatErrorType)info.GetValue("Error", typeof(CsvFormatErrorType));
            m_Line = info.GetInt32("Line");
            m_Position = info.GetInt32("Position");
        }

        /// <summary>
        /// Serializes CSV format error.
        /// </summary>
        /// <param name="info">Serialized information.</param>
        /// <param name="context">Streaming context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null) throw new ParameterException(nameof(info), info);

            // Base data is written first so the standard exception fields are present alongside
            // the three values added below.
            base.GetObjectData(info, context);

            // The error type is stored with its enum type so the deserializing constructor can
            // read it back with GetValue and cast it.
            info.AddValue("Error", m_Error, typeof(CsvFormatErrorType));
            info.AddValue("Line", m_Line);
            info.AddValue("Position", m_Position);
        }

        /// <summary>
        /// Gets a debugger display of the current instance.
        /// </summary>
        /// <returns>A string value.</returns>
        private string GetDebuggerDisplay()
        {
            // Shows position as "line:position", both zero-based, followed by the error type and
            // message.
            return DebuggerDisplayHelper.GetDebugName(this)
                .And(string.Format("{0}:{1}", Line, Position))
                .And(Error)
                .And(Message);
        }
    }
}
