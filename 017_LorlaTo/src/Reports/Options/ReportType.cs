namespace LorlaTo.Reports.Options
{
    /// <summary>
    /// Report type.
    /// </summary>
    public enum ReportType
    {
        /// <summary>
        /// Survey report.
        /// </summary>
        Survey,

        /// <summary>
        /// Planning report.
        /// </summary>
        Planning,
    }
}
