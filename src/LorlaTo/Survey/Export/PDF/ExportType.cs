namespace LorlaTo.Survey.Export.PDF
{
    /// <summary>
    /// Defines possible export report types.
    /// </summary>
    public enum ExportType
    {
        /// <summary>
        /// Advanced type
        /// </summary>
        Advanced = 0,

        /// <summary>
        /// Quick type
        /// </summary>
        Quick = 1,

        /// <summary>
        /// Heat map only
        /// </summary>
        HeatmapOnly = 2,

        /// <summary>
        /// CSV data type
        /// </summary>
        CsvData = 3
    }
}
