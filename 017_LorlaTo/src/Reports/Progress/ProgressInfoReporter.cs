namespace LorlaTo.Reports.Progress
{
    /// <summary>
    /// ProgressInfoReporter signature wrapper.
    /// </summary>
    public delegate void ProgressInfoReporter(ProgressInfo progress);
}
