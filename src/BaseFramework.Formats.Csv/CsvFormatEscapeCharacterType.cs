namespace BaseFramework.Formats.Csv
{
    /// <summary>
    /// Defines a type of escape character in CSV-formatted string.
    /// </summary>
    public enum CsvFormatEscapeCharacterType
    {
        /// <summary>
        /// Represents an automatic detection of escape character. Double-quotes symbol currently.
        /// </summary>
        Auto,
        /// <summary>
        /// Represents a double-quotes symbol as an escape character.
        /// </summary>
        DoubleQuotes,
        /// <summary>
        /// Represents a single-quote symbol as an escape character.
        /// </summary>
        SingleQuote,
        /// <summary>
        /// Represents a custom symbol or set of symbols as an escape character.
        /// </summary>
        Custom,
    }
}
