namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Access point removing interval types.
    /// </summary>
    public enum InspectorAccessPointRemovingIntervalType
    {
        /// <summary>
        /// Never (rationale: to see all detectable access points).
        /// </summary>
        Never,

        /// <summary>
        /// Small interval (for example: in case of frequent access point changing).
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
