/*
 * Delegate for events that carry an ExportModeEventArgs.
 */
namespace LorlaTo.Survey.Export.PDF
{
    public delegate void ExportModeEventHandler(object sender, ExportModeEventArgs e);
}
