namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Survey datapoint marker tipes.
    /// </summary>
    public enum SurveyDataPointMarkerType
    {
        /// <summary>
        /// Hiden.
        /// </summary>
        None,

        /// <summary>
        /// Simple.
        /// </summary>
        Simple,

        /// <summary>
        /// Detailed.
        /// </summary>
        Detailed,
    }
}
