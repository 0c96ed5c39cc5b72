namespace LorlaTo.Survey
{
    /// <summary>
    /// Defines types for organizing the auto save interval.
    /// </summary>
    public enum AutoSaveIntervalType
    {
        /// <summary>
        /// Disables the auto save functionality.
        /// </summary>
        Disable,
        /// <summary>
        /// Defines automatic saving at a short time interval.
        /// </summary>
        ShortTimeInterval,
        /// <summary>
        /// Defines automatic saving at a regular time interval.
        /// </summary>
        RegularTimeInterval,
        /// <summary>
        /// Defines automatic saving at a long time interval.
        /// </summary>
        LongTimeInterval,
    }
}
