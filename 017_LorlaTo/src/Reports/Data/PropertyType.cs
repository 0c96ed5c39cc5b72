namespace LorlaTo.Reports.Data
{
    /// <summary>
    /// Property type.
    /// </summary>
    public enum PropertyType
    {
        /// <summary>
        /// Value-type is good.
        /// </summary>
        Good,

        /// <summary>
        /// Value-type is bad.
        /// </summary>
        Bad,
    }
}
