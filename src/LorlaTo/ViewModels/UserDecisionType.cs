namespace LorlaTo.ViewModels
{
    /// <summary>
    /// Specifies the decision made by the user.
    /// </summary>
    public enum UserDecisionType
    {
        /// <summary>
        /// Explicit values keep the numbers stable if these values are stored or compared as
        /// integers.
        /// </summary>
        Ok = 0,

        Later = 1,

        Skip = 2
    }
}
