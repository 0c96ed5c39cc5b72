/*
 * Two import purposes, with Full as the zero default.
 */
namespace LorlaTo.Core.Data.Projects
{
    public enum ProjectImportPurposeType
    {
        Full,
        Details
    }
}
