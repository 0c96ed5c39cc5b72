namespace BaseFramework.Modeling.Scenarios
{
    /// <summary>
    ///     Identifies what user decided.
    /// </summary>
    public enum UserDecisionType
    {
        /// <summary>
        ///     The user confirmed something.
        /// </summary>
        Confirm,
        /// <summary>
        ///     The user ignored something.
        /// </summary>
        Ignore,
        /// <summary>
        ///     The user aborted something.
        /// </summary>
        Abort,
    }
}
