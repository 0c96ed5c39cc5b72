namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Aliases sorting types.
    /// </summary>
    public enum AliasesSortingType
    {
        /// <summary>
        /// Meta.
        /// </summary>
        Bssid,

        /// <summary>
        /// Meta.
        /// </summary>
        Alias,
    }
}
