namespace LorlaTo.Core.Data.Projects
{
   /// <summary>
   /// Error type obtained during project import.
   /// </summary>
   public enum ProjectImportingErrorType
   {
      /// <summary>
      /// Unknown error.
      /// </summary>
      Unknown,

      /// <summary>
      /// Deserialization failed.
      /// </summary>
      LegacyProjectDeserializitionFailure,

      /// <summary>
      /// The project of old version is trying to be imported.
      /// </summary>
      ProjectVersionUnsupported,

      /// <summary>
      /// No project was imported.
      /// </summary>
      NoProjectImported,

      /// <summary>
      /// No zone was imported.
      /// </summary>
      NoZoneImported,
   }
}
