namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Some heatmap gradient types.
    /// </summary>
    public enum HeatmapGradientType
    {
        /// <summary>
        /// Meta.
        /// </summary>
        Default,

        /// <summary>
        /// Meta.
        /// </summary>
        RedGreen,

        /// <summary>
        /// This member has no doc comment, unlike the other gradient types in this enum.
        /// </summary>
        BlueRed,
    }
}
