namespace LorlaTo.Views.Controls
{
    /// <summary>
    /// MapView cutting tool types.
    /// </summary>
    public enum CuttingToolType
    {
        /// <summary>
        /// Hand.
        /// </summary>
        Hand,

        /// <summary>
        /// Polyline.
        /// </summary>
        Polyline,
    }
}
