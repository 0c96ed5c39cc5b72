namespace BaseFramework.Formats.Csv
{
    using BaseFramework.Diagnostics;
    using BaseFramework.Exceptions;
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Represents a set of CSV format options.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public sealed class CsvFormatOptions
    {
        /// <summary>
        /// Defines a type of line delimiter.
        /// </summary>
        private CsvFormatLineDelimiterType m_LineDelimiterType;
        /// <summary>
        /// Defines a custom line delimiter.
        /// </summary>
        private string m_CustomLineDelimiter;
        /// <summary>
        /// Defines a type of value delimiter.
        /// </summary>
        private CsvFormatValueDelimiterType m_ValueDelimiterType;
        /// <summary>
        /// Defines a custom value delimiter.
        /// </summary>
        private string m_CustomValueDelimiter;
        /// <summary>
        /// Defines a type of escape character.
        /// </summary>
        private CsvFormatEscapeCharacterType m_EscapeCharacterType;
        /// <summary>
        /// Defines a custom escape character.
        /// </summary>
        private string m_CustomEscapeCharacter;

        /// <summary>
        /// Gets or sets a type of line delimiter.
        /// </summary>
        /// <exception cref="PropertyAssignmentException">Value is not defined in the enumeration.</exception>
        /// <remarks>Default value is CsvFormatLineDelimiterType.Auto.</remarks>
        public CsvFormatLineDelimiterType LineDelimiterType
        {
            get
            {
                return m_LineDelimiterType;
            }
            set
            {
                // Only named enumeration members are accepted, so the parser's switch never
                // reaches its default branch through this setter.
                if (!Enum.IsDefined(typeof(CsvFormatLineDelimiterType), value))
                    throw new PropertyAssignmentException(value, nameof(LineDelimiterType));

                // Assigning Custom does not check CustomLineDelimiter; a null or empty custom
                // value is only rejected when Parse or Format runs.
                m_LineDelimiterType = value;
            }
        }

        /// <summary>
        /// Gets or sets a custom line delimiter.
        /// </summary>
        /// <remarks>Default value is NULL.</remarks>
        public string CustomLineDelimiter
        {
            get
            {
                return m_CustomLineDelimiter;
            }
            set
            {
                // No validation here; null or empty is accepted and fails later only if
                // LineDelimiterType is Custom.
                m_CustomLineDelimiter = value;
            }
        }

        /// <summary>
        /// Gets or sets a type of value delimiter.
        /// </summary>
        /// <exception cref="PropertyAssignmentException">Value is not defined in the enumeration.</exception>
        /// <remarks>Default value is CsvFormatValueDelimiterType.Auto.</remarks>
        public CsvFormatValueDelimiterType ValueDelimiterType
        {
            get
            {
                return m_ValueDelimiterType;
            }
            set
            {
                // Only named enumeration members are accepted.
                if (!Enum.IsDefined(typeof(CsvFormatValueDelimiterType), value))
                    throw new PropertyAssignmentException(value, nameof(ValueDelimiterType));

                // As with the line delimiter, Custom with an empty CustomValueDelimiter is
                // rejected later by Parse or Format, not here.
                m_ValueDelimiterType = value;
            }
        }

        /// <summary>
        /// Gets or sets a custom value delimiter.
        /// </summary>
        /// <remarks>Default value is NULL.</remarks>
        public string CustomValueDelimiter
        {
            get
            {
                return m_CustomValueDelimiter;
            }
            set
            {
                // Any string is accepted here, including multi-character strings, which the parser
                // matches as a whole.
                m_CustomValueDelimiter = value;
            }
        }

        /// <summary>
        /// Gets or sets a type of escape character.
        /// </summary>
        /// <exception cref="PropertyAssignmentException">Value is not defined in the enumeration.</exception>
        /// <remarks>Default value is CsvFormatEscapeCharacterType.Auto.</remarks>
        public CsvFormatEscapeCharacterType EscapeCharacterType
        {
            get
            {
                return m_EscapeCharacterType;
            }
            set
            {
                // Only named enumeration members are accepted.
                if (!Enum.IsDefined(typeof(CsvFormatEscapeCharacterType), value))
                    throw new PropertyAssignmentException(value, nameof(EscapeCharacterType));

                m_EscapeCharacterType = value;
            }
        }

        /// <summary>
        /// Gets or sets a custom escape character.
        /// </summary>
        /// <remarks>Default value is NULL.</remarks>
        public string CustomEscapeCharacter
        {
            get
            {
                return m_CustomEscapeCharacter;
            }
            set
            {
                // A multi-character escape is allowed; the formatter doubles the whole string to
                // escape it inside values.
                m_CustomEscapeCharacter = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of CSV format options.
        /// </summary>
        public CsvFormatOptions()
        {
            // Every kind defaults to Auto and every custom value to null, so a default instance
            // never needs a custom value.
            m_LineDelimiterType = CsvFormatLineDelimiterType.Auto;
            m_CustomLineDelimiter = null;
            m_ValueDelimiterType = CsvFormatValueDelimiterType.Auto;
            m_CustomValueDelimiter = null;
            m_EscapeCharacterType = CsvFormatEscapeCharacterType.Auto;
            m_CustomEscapeCharacter = null;
        }

        /// <summary>
        /// Gets a debugger display of the current instance.
        /// </summary>
        /// <returns>A string value.</returns>
        private string GetDebuggerDisplay()
        {
            // Custom values are not shown, only the three kinds.
            return DebuggerDisplayHelper.GetDebugName(this)
                .AndNamed("LineDelimiterType", m_LineDelimiterType)
                .AndNamed("ValueDelimiterType", m_ValueDelimiterType)
                .AndNamed("EscapeCharacterType", m_EscapeCharacterType);
        }
    }
}
