namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Project details tab types. Do not change the order.
    /// </summary>
    public enum ProjectDetailsTabType
    {
        /// <summary>
        /// Project.
        /// </summary>
        Project,

        /// <summary>
        /// Zones.
        /// </summary>
        Zones,

        /// <summary>
        /// Snapshots.
        /// </summary>
        Snapshots,
    }
}
