namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Explorer element selection modes.
    /// </summary>
    public enum ExplorerElementSelectionType
    {
        /// <summary>
        /// Selecting unallowed.
        /// </summary>
        None,

        /// <summary>
        /// Allow only single selecting.
        /// </summary>
        Single,

        /// <summary>
        /// Enable single and multi-selecting.
        /// </summary>
        Multiple,

        /// <summary>
        /// Allow only single selecting where Item is not yet imported.
        /// </summary>
        SingleNotImported,

        /// <summary>
        /// Allow only multi-selecting where Item is not yet imported.
        /// </summary>
        MultipleNotImported,
    }
}
