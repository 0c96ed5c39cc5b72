namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Specifies how the FileExplorerElement objects should be compared
    /// </summary>
    public enum SortDirectionType
    {
        /// <summary>
        /// Ascending is first, so it is the default value for this type.
        /// </summary>
        Ascending,
        Descending
    }
}
