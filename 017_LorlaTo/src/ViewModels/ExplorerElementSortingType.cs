namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Explorer element sorting modes.
    /// </summary>
    public enum ExplorerElementSortingType
    {
        /// <summary>
        /// Name.
        /// </summary>
        Name,

        /// <summary>
        /// Creation time.
        /// </summary>
        CreationTime,

        /// <summary>
        /// Changing time.
        /// </summary>
        ChangingTime,

        /// <summary>
        /// Last Opening time.
        /// </summary>
        LastOpeningTime,

        /// <summary>
        /// Zone count.
        /// </summary>
        ZoneCount,
    }
}
