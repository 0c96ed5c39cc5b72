namespace BaseFramework.Formats.Csv
{
    /// <summary>
    /// Defines a type of a value delimiter in a CSV-formatted string.
    /// </summary>
    public enum CsvFormatValueDelimiterType
    {
        /// <summary>
        /// Represents an automatic detection of the current option.
        /// Always chooses comma option for the current version.
        /// </summary>
        Auto,
        /// <summary>
        /// Represents a comma symbol as a value delimiter.
        /// </summary>
        Comma,
        /// <summary>
        /// Represents a semicoloen symbol as a value delimiter.
        /// </summary>
        SemiColon,
        /// <summary>
        /// Represents a tabulation symbol as a value delimeter.
        /// </summary>
        Tabulation,
        /// <summary>
        /// Represents a custom value delimiter.
        /// </summary>
        Custom,
    }
}
