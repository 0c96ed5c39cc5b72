namespace PDF
{
    /// <summary>
    /// Observes a report being built: the layouts call it once per finished page, and
    /// <see cref="Reporter"/> once more when the report is done.
    /// </summary>
    public interface IProgressReporter
    {
        /// <summary>
        /// Called when a page is finished (false) or the whole report is built (true).
        /// </summary>
        void OnProgress(bool completed);
    }
}
