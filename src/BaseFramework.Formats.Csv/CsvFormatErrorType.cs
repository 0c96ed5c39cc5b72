namespace BaseFramework.Formats.Csv
{
    /// <summary>
    /// Defines a type of CSV formatter error.
    /// </summary>
    public enum CsvFormatErrorType
    {
        /// <summary>
        /// Defines a situation when Csv formatter have not detected any data in the text document.
        /// </summary>
        NoCsvDataDetected,
        /// <summary>
        /// Represents a situation when parsed table cannot be represented as a rectangle table.
        /// </summary>
        TableSizeMismatch,
        /// <summary>
        /// Represents a situation when an unexpected character appeared over the document content.
        /// </summary>
        UnexpectedCharacterFound,
        /// <summary>
        /// Represents a situation when there are no required symbols at the end of the content.
        /// </summary>
        UnexpectedDocumentEnd,
    }
}
