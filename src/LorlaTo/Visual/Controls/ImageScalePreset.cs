namespace LorlaTo.Visual.Controls
{
    /// <summary> Floor plan image scale preset. </summary>
    public enum ImageScalePreset
    {
        /// <summary> Custom scale. </summary>
        Custom = 0,

        /// <summary> Base 100% scale. </summary>
        ScaleBase = 100,

        /// <summary> Scale 125% </summary>
        ScalePercentage125 = 125,

        /// <summary> Scale 150% </summary>
        ScalePercentage150 = 150,

        /// <summary> Scale 200% </summary>
        ScalePercentage200 = 200,

        /// <summary> Scale 250% </summary>
        ScalePercentage250 = 250,

        /// <summary> Scale 300% </summary>
        ScalePercentage300 = 300,

        /// <summary> Scale 400% </summary>
        ScalePercentage400 = 400,

        /// <summary> Scale 500% </summary>
        ScalePercentage500 = 500
    }
}
