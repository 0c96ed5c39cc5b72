namespace LorlaTo.Core.Data.Predictive
{
    /// <summary>
    /// Type of changed snapshot element.
    /// </summary>
    public enum SnapshotActionChangeElementType
    {
        /// <summary>
        /// Values start at 1, so the default 0 is not a valid element type.
        /// </summary>
        Router = 1,
        Band = 2
    }
}
