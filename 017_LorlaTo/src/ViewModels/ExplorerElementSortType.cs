namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Specifies the rules of comparing FileExplorerElement objects
    /// </summary>
    public enum ExplorerElementSortType
    {
        /// <summary>
        /// Explicit values fix each sort rule's number, so renumbering changes what any stored
        /// value means.
        /// </summary>
        Name = 0,
        CreationTime = 1,
        ChangingTime = 2,
        LastOpeningTime = 3,
        ZoneCount = 4,
    }
}
