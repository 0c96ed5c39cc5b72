/*
 * Kinds of project import error, with Unknown as the zero default.
 */
namespace LorlaTo.Core.Data.Projects
{
    public enum ProjectImportingErrorType
    {
        Unknown,
        LegacyProjectDeserializitionFailure,
        ProjectVersionUnsupported,
        NoProjectImported,
        NoZoneImported
    }
}
