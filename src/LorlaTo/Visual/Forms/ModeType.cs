namespace LorlaTo.Visual.Forms
{
    /// <summary> Operation mode. </summary>
    public enum ModeType
    {
        /// <summary> Discover mode. </summary>
        Discover = 0,

        /// <summary> Survey mode. </summary>
        Survey = 1
    }
}
