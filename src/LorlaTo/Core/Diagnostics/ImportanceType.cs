namespace LorlaTo.Core.Diagnostics
{
    /// <summary>
    /// An enumeration that specifies possible importance levels for log messages.
    /// </summary>
    public enum ImportanceType
    {
        /// <summary>
        /// Fatal is zero and each later level is less severe, so a higher number means lower
        /// importance.
        /// </summary>
        Fatal = 0,

        Error,

        Warning,

        Info,

        Verbose,

        Debug
    }
}
