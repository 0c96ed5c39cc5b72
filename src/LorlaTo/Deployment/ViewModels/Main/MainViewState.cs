namespace LorlaTo.Deployment.ViewModels.Main
{
    /// <summary>
    /// Represents a view model state.
    /// </summary>
    public enum MainViewState
    {
        /// <summary>
        /// Represents Empty state.
        /// </summary>
        Empty,

        /// <summary>
        /// Represents Preparation state.
        /// </summary>
        Preparation,

        /// <summary>
        /// Represents Confirmation state.
        /// </summary>
        Confirmation,

        /// <summary>
        /// Represents Deployment state.
        /// </summary>
        Deployment,

        /// <summary>
        /// Represents Succeed state.
        /// </summary>
        Succeed,

        /// <summary>
        /// Represents Aborted state.
        /// </summary>
        Aborted
    }
}
