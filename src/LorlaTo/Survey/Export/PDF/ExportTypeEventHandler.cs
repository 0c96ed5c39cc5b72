namespace LorlaTo.Survey.Export.PDF
{
    /// <summary>
    /// Represents a method that handles export type events.
    /// </summary>
    /// <param name="sender">
    /// Event raiser
    /// </param>
    /// <param name="args">
    /// Event arguments
    /// </param>
    public delegate void ExportTypeEventHandler(object sender, ExportTypeEventArgs args);
}
