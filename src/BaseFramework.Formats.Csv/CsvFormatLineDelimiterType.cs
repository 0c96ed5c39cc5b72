namespace BaseFramework.Formats.Csv
{
    /// <summary>
    /// Defines a type of a line delimiter in a CSV-formatted string.
    /// </summary>
    public enum CsvFormatLineDelimiterType
    {
        /// <summary>
        /// Represents an automatic detection of the current option.
        /// CR LF option will be chosen in case of equal amount of carret return and new line symbols occurs in the content.
        /// CR option will be chosen in case of CR-occurrence is more than the LF-occurrence.
        /// LF option will be chosen in case of LF-occurrence is more than the CR-occurrence.
        /// </summary>
        Auto,
        /// <summary>
        /// Represents a carret return character (CR; 0x0D) as a line delimiter in the current content.
        /// </summary>
        CaretReturn,
        /// <summary>
        /// Represents a new line character (LF; 0x0A) as a line delimiter in the current content.
        /// </summary>
        NewLine,
        /// <summary>
        /// Represents both a carret return character (CR; 0x0D) and a new line character (LF; 0x0A) as a line delimiter.
        /// </summary>
        Both,
        /// <summary>
        /// Represents a custom line delimiter.
        /// </summary>
        Custom,
    }
}
