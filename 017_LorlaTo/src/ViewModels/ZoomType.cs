namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Map scaling modes.
    /// </summary>
    public enum ZoomType
    {
        /// <summary>
        /// Custom.
        /// </summary>
        Custom,

        /// <summary>
        /// 25%.
        /// </summary>
        Percentage25,

        /// <summary>
        /// 50%.
        /// </summary>
        Percentage50,

        /// <summary>
        /// 100%.
        /// </summary>
        Percentage100,

        /// <summary>
        /// 150%.
        /// </summary>
        Percentage150,

        /// <summary>
        /// 200%.
        /// </summary>
        Percentage200,
    }
}
