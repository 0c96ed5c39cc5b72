namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Preferences page types.
    /// </summary>
    public enum PreferencesPageType
    {
        /// <summary>
        /// Inspector.
        /// </summary>
        Inspector,

        /// <summary>
        /// Survey.
        /// </summary>
        Survey,

        /// <summary>
        /// Heatmap.
        /// </summary>
        Heatmap,

        /// <summary>
        /// Aliases.
        /// </summary>
        Aliases,

        /// <summary>
        /// ActiveScan.
        /// </summary>
        ActiveScan,

        /// <summary>
        /// Privacy.
        /// </summary>
        Privacy,

        /// <summary>
        /// SharedSettings.
        /// </summary>
        SharedSettings,

        /// <summary>
        /// Development.
        /// </summary>
        Development,
    }
}
