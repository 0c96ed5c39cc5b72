namespace LorlaTo.Deployment.Models
{
    /// <summary>
    /// Represents ErrorReport type.
    /// </summary>
    public enum ErrorReportType
    {
        /// <summary>
        /// Crash error report.
        /// </summary>
        Crash = 0,

        /// <summary>
        /// User's preferences.
        /// </summary>
        Feedback = 1,
    }
}
