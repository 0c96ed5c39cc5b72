/*
 * Lists the error kinds a scan can report, Unknown first.
 */
namespace LorlaTo.Core.Data.Discover
{
    public enum ScanErrorType
    {
        Unknown,
        NoAdapterFound
    }
}
