namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Record removing interval types.
    /// </summary>
    public enum InspectorRecordRemovingIntervalType
    {
        /// <summary>
        /// Never (rationale: to see past situation).
        /// </summary>
        Never,

        /// <summary>
        /// Small interval (rationale: to see current situation).
        /// </summary>
        Small,

        /// <summary>
        /// Large interval.
        /// </summary>
        Large,
    }
}
