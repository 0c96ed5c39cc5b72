namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Length types.
    /// </summary>
    public enum LengthType
    {
        /// <summary>
        /// Meters.
        /// </summary>
        Meters,

        /// <summary>
        /// Centimeters.
        /// </summary>
        Centimeters,

        /// <summary>
        /// Feet.
        /// </summary>
        Feet,

        /// <summary>
        /// Inches.
        /// </summary>
        Inches,
    }
}
