namespace LorlaTo.Core.Data.Concept {

    /// <summary>
    /// The user's choice after a failure: retry, ignore or abort.
    /// </summary>
    public enum UserDecisionType {
        Retry,
        Ignore,
        Abort
    }

}
