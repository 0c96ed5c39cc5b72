/*
 * Four possible results: Confirm, Ignore, Abort or Custom, numbered 0 to 3.
 */
namespace LorlaTo.ViewModels
{
    public enum DgBoxButtonResult
    {
        Confirm,
        Ignore,
        Abort,
        Custom
    }
}
