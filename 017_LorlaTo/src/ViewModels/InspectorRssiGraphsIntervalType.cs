namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Rssi graphics interval types.
    /// </summary>
    public enum InspectorRssiGraphsIntervalType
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
