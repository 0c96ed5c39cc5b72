namespace LorlaTo.Survey.Export.PDF
{
    /// <summary>
    /// Types of pages
    /// </summary>
    public enum PageType
    {
        /// <summary>
        /// Page of main panel type
        /// </summary>
        Main = 0,

        /// <summary>
        /// Page of advanced export option
        /// </summary>
        AdvancedExport = 10,

        /// <summary>
        /// Page of advanced export details
        /// </summary>
        AdvancedExportOptions = 11,

        /// <summary>
        /// Page of progress type
        /// </summary>
        Progess = 100,
    }
}
