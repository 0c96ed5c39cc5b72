namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Map view modes.
    /// </summary>
    public enum MapType
    {
        /// <summary>
        /// Loading mode.
        /// </summary>
        Load,

        /// <summary>
        /// Drawing mode.
        /// </summary>
        Draw,
    }
}
