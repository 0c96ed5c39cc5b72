namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Access point marker types.
    /// </summary>
    public enum AccessPointMarkerType
    {
        /// <summary>
        /// Hiden.
        /// </summary>
        None,

        /// <summary>
        /// Small.
        /// </summary>
        Small,

        /// <summary>
        /// Medium.
        /// </summary>
        Medium,

        /// <summary>
        /// Large.
        /// </summary>
        Large,
    }
}
