namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Periodic scan interval types.
    /// </summary>
    public enum InspectorPeriodicScanIntervalType
    {
        /// <summary>
        /// Small interval.
        /// </summary>
        Small,

        /// <summary>
        /// Medium interval.
        /// </summary>
        Medium,

        /// <summary>
        /// Large interval.
        /// </summary>
        Large,
    }
}
