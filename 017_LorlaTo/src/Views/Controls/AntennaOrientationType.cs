namespace LorlaTo.Views.Controls
{
    /// <summary>
    /// Antenna orientation types.
    /// </summary>
    public enum AntennaOrientationType
    {
        /// <summary>
        /// Meta.
        /// </summary>
        Horizontal,

        /// <summary>
        /// Meta.
        /// </summary>
        Vertical,
    }
}
